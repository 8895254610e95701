/*
 * Serves named bitmaps and icons packed into one data file, indexed by a text file that gives each
 * image's name, kind, byte offset and length. The constructor reads only the index into a bitmap
 * list and an icon list. An image's bytes are read from the data file on its first request,
 * decoded through a MemoryStream and cached in its entry. Name lookups are case-insensitive linear
 * searches, and GetBitmap and GetIcon fall back to a 4x4 red-cross bitmap, or its icon, when no
 * image can be had.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PC_calvetraPLOTSTreeIndex
{
    /// <summary>
    /// Every image read reopens the data file whose path the constructor worked out, with one open
    /// per read.
    /// </summary>
    public class ButtonBitmapStore
    {
        /// <summary>
        /// Blank until setdefaultbitmap draws the red cross into it; returned for unknown names and
        /// for entries that cannot be decoded.
        /// </summary>
        protected System.Drawing.Bitmap defaultimg = new System.Drawing.Bitmap(4, 4);
        /// <summary>
        /// Made from defaultimg's icon handle in setdefaultbitmap, so it is null until that runs.
        /// </summary>
        protected System.Drawing.Icon defaulticon;
        /// <summary>
        /// Positions in these lists are the indices that GetIndex and GetIconIndex hand to the
        /// index-based getters.
        /// </summary>
        private List<SingleBitmap> imagestore = new List<SingleBitmap>();
        private List<SingleIcon> iconstore = new List<SingleIcon>();
        /// <summary>
        /// Full path of the .bmc data file, set by LoadIndicesOnly; every image read opens this
        /// file.
        /// </summary>
        private string inbbitmapName = "";
        private bool isBitmapstore = true;

        /// <summary>
        /// setdefaultbitmap runs first so the fallbacks exist even when the index file is missing,
        /// in which case the store stays empty. A malformed offset or length line makes Int64.Parse
        /// throw out of the constructor.
        /// </summary>
        public ButtonBitmapStore(string filebitmapName)
        {
            isBitmapstore = true;
            setdefaultbitmap();
            LoadIndicesOnly(filebitmapName);
        }

        /// <summary>
        /// An unknown name gives index -1, which the index overload turns into the default bitmap.
        /// </summary>
        public System.Drawing.Bitmap GetBitmap(string bitmapName)
        {
            return (GetBitmap(GetIndex(bitmapName)));
        }
        /// <summary>
        /// Unlike GetBitmap, an entry not yet decoded is decoded fresh on each call and never
        /// cached, so repeated calls make new Bitmap objects. If the data file is missing or
        /// decoding fails, this returns null rather than the default.
        /// </summary>
        public System.Drawing.Bitmap GetBitmapTemp(string bitmapName)
        {
            int index = GetIndex(bitmapName);
            if ((index >= 0) && (index < imagestore.Count))
            {
                SingleBitmap bms = imagestore[index];
                if (bms != null)
                {
                    if (bms.isOK)
                    {
                        if (bms.bitmapimage != null)
                            return (bms.GetBitmapImage());
                    }
                    else
                    {
                        return (LoadBitmapTemporary(bms));
                    }
                }
            }
            return (defaultimg);
        }
        /// <summary>
        /// Returns the raw, undecoded bytes of the entry, with bytesize set to the length taken
        /// from the index. An unknown name or a missing data file gives null with bytesize 0; a
        /// failed seek or read gives null with bytesize already set.
        /// </summary>
        public byte[] GetBitmapBuffer(string bitmapname, out long bytesize)
        {
            bytesize = 0;
            int index = GetIndex(bitmapname);
            if ((index >= 0) && (index < imagestore.Count))
            {
                SingleBitmap bms = imagestore[index];
                if (bms != null)
                {
                    string fname = inbbitmapName;
                    if (File.Exists(fname))
                    {
                        FileStream fsb = new FileStream(fname, FileMode.Open, FileAccess.Read, FileShare.Read);
                        BinaryReader binread = new BinaryReader(fsb);
                        bytesize = bms.BitmapFileLength;
                        byte[] imgbuffer = readasbytebuffer(bms.BitmapFileIndex, bms.BitmapFileLength, ref binread);
                        binread.Close();
                        fsb.Close();
                        return (imgbuffer);
                    }
                }
            }
            return (null);
        }
        /// <summary>
        /// A trailing ".ico" in any letter case is dropped first, so "Save.ICO" and "save" find the
        /// same entry.
        /// </summary>
        public System.Drawing.Icon GetIcon(string iconName)
        {
            if (iconName.ToLower().EndsWith(".ico"))
                iconName = iconName.Substring(0, iconName.Length - 4);
            return (GetIcon(GetIconIndex(iconName)));

        }
        /// <summary>
        /// Same steps as GetBitmap(int): decode on first use, cache the result, and return
        /// defaulticon on a bad index or a failed decode.
        /// </summary>
        private System.Drawing.Icon GetIcon(int index)
        {
            if ((index >= 0) && (index < iconstore.Count))
            {
                SingleIcon ics = iconstore[index];
                if (ics != null)
                {
                    if (ics.isOK)
                    {
                        if (ics.iconimage != null)
                            return (ics.GetIconImage());
                    }
                    else
                    {
                        // On success the decoded icon is stored in the list entry, so later calls
                        // take the isOK branch.
                        if (LoadOneItem(ref ics, index))
                            return (ics.GetIconImage());
                    }
                }
            }
            return (defaulticon);
        }
        /// <summary>
        /// An entry marked isOK that holds no image falls through to the default bitmap.
        /// </summary>
        private System.Drawing.Bitmap GetBitmap(int index)
        {
            if ((index >= 0) && (index < imagestore.Count))
            {
                SingleBitmap bms = imagestore[index];
                if (bms != null)
                {
                    if (bms.isOK)
                    {
                        if (bms.bitmapimage != null)
                            return (bms.GetBitmapImage());
                    }
                    else
                    {
                        // The image is decoded once and cached. A failed decode leaves isOK false,
                        // so the next call tries the file again.
                        if (LoadOneItem(ref bms, index))
                            if (bms.bitmapimage != null)
                                return (bms.GetBitmapImage());
                    }
                }
            }
            return (defaultimg);
        }
        private string GetName(int index)
        {
            if ((index >= 0) && (index < imagestore.Count))
            {
                SingleBitmap bms = imagestore[index];
                if (bms != null)
                    return (bms.bitmapName);
            }
            return ("");
        }
        /// <summary>
        /// Returns the first case-insensitive match, so with duplicate names the later entries are
        /// never reached; returns -1 when nothing matches.
        /// </summary>
        private int GetIndex(string bitmapName)
        {
            int found = -1;
            int itemp = 0;
            foreach (SingleBitmap enl in imagestore)
            {
                if (enl.bitmapName.ToLower() == bitmapName.ToLower())
                {
                    found = itemp;
                    break;
                }
                itemp++;
            }
            return (found);
        }
        /// <summary>
        /// Searches only icon records, so a name listed as a bitmap is not found here.
        /// </summary>
        private int GetIconIndex(string iconName)
        {
            int found = -1;
            int itemp = 0;
            foreach (SingleIcon enl in iconstore)
            {
                if (enl.iconName.ToLower() == iconName.ToLower())
                {
                    found = itemp;
                    break;
                }
                itemp++;
            }
            return (found);
        }
        /// <summary>
        /// Goes through GetBitmap, so it may load and cache the image. An unknown index yields the
        /// default image's 4x4 size.
        /// </summary>
        private System.Drawing.Size GetSize(int index)
        {
            System.Drawing.Bitmap bim = GetBitmap(index);
            if (bim != null)
                return (bim.Size);
            return (new System.Drawing.Size(0, 0));
        }
        private System.Drawing.Size GetSize(string bitmapName)
        {
            return (GetSize(GetIndex(bitmapName)));
        }
        /// <summary>
        /// Any exception from Path.GetDirectoryName becomes "" instead of propagating, and
        /// LoadIndicesOnly treats "" as "use the image directory".
        /// </summary>
        private string GetDirectoryName(string fname)
        {
            if (fname == null)
                return ("");
            if (fname == "")
                return ("");
            try
            {
                return (Path.GetDirectoryName(fname));
            }
            catch { return ("");}
        }
        private string GetFileNameWithoutExtension(string fname)
        {
            if (fname == null)
                return ("");
            if (fname == "")
                return ("");
            try
            {
                return (Path.GetFileNameWithoutExtension(fname));
            }
            catch { return (""); }
        }
        /// <summary>
        /// Opens, reads and closes the data file on each call, and stores nothing in bms.
        /// </summary>
        private System.Drawing.Bitmap LoadBitmapTemporary(SingleBitmap bms)
        {
            System.Drawing.Bitmap bim = null;
            string fname = inbbitmapName;
            if (File.Exists(fname))
            {
                FileStream fsb = new FileStream(fname, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader binread = new BinaryReader(fsb);
                readoneitem(bms.BitmapFileIndex, bms.BitmapFileLength, ref binread, ref bim);
                binread.Close();
                fsb.Close();
            }
            return (bim);
        }
        /// <summary>
        /// The updated entry is put back at the same list position, so every index from GetIndex
        /// stays valid.
        /// </summary>
        private bool LoadOneItem(ref SingleBitmap bms, int index)
        {
            bool answ = false;
            string fname = inbbitmapName;
            if (File.Exists(fname))
            {
                FileStream fsb = new FileStream(fname, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader binread = new BinaryReader(fsb);
                System.Drawing.Bitmap bim = null;
                if (readoneitem(bms.BitmapFileIndex, bms.BitmapFileLength, ref binread, ref bim))
                    if (bim != null)
                    {
                        bms.bitmapimage = bim;
                        bms.isOK = true;
                        imagestore.RemoveAt(index);
                        imagestore.Insert(index, bms);
                        answ = true;
                    }
                binread.Close();
                fsb.Close();
            }
            return (answ);

        }
        private bool LoadOneItem(ref SingleIcon ics, int index)
        {
            bool answ = false;
            string fname = inbbitmapName;
            if (File.Exists(fname))
            {
                FileStream fsb = new FileStream(fname, FileMode.Open, FileAccess.Read, FileShare.Read);
                BinaryReader binread = new BinaryReader(fsb);
                System.Drawing.Icon ic = null;
                if (readoneitem(ics.IconFileIndex, ics.IconFileLength, ref binread, ref ic))
                    if (ic != null)
                    {
                        ics.iconimage = ic;
                        ics.isOK = true;
                        iconstore.RemoveAt(index);
                        iconstore.Insert(index, ics);
                        answ = true;
                    }
                binread.Close();
                fsb.Close();
            }
            return (answ);
        }
        /// <summary>
        /// Turns the given name into two sibling paths that differ only in extension:
        /// "C:\data\buttons.png" gives the index file "C:\data\buttons.bmi" and the data file
        /// "C:\data\buttons.bmc". A bare name such as "buttons" has no directory and is placed
        /// under globalls.ImageDir(). Returns false, leaving the lists empty, when the .bmi file
        /// does not exist.
        /// </summary>
        private bool LoadIndicesOnly(string filebitmapName)
        {
            bool isicons = true;
            imagestore.Clear();
            string directname = GetDirectoryName(filebitmapName);
            if (directname == "")
                directname = globalls.ImageDir();
            string fname = directname + "\\" + GetFileNameWithoutExtension(filebitmapName) + ".bmi";
            inbbitmapName = directname + "\\" + GetFileNameWithoutExtension(filebitmapName) + ".bmc";

            if (File.Exists(fname))
            {
                isicons = true;
            }

            if (File.Exists(fname))
            {
                StreamReader sr = new StreamReader(fname);
                bool isicon = false;
                // Each record spans four lines: the name, the kind ("I" for an icon, anything else
                // for a bitmap), the start offset and the byte length in the data file. An
                // incomplete last record makes ReadLine return null, and Parse then throws.
                while (!sr.EndOfStream)
                {
                    string bmname = sr.ReadLine();
                    string bmkind;
                    if (isicons)
                    {
                        bmkind = sr.ReadLine();
                        if (bmkind == "I")
                            isicon = true;
                        else
                            isicon = false;
                    }
                    else isicon = false;
                    long findex = Int64.Parse(sr.ReadLine());
                    long flength = Int64.Parse(sr.ReadLine());
                    if (isicon)
                    {
                        SingleIcon ics = new SingleIcon(bmname, findex, flength);
                        iconstore.Add(ics);
                    }
                    else
                    {
                        SingleBitmap bms = new SingleBitmap(bmname, findex, flength);
                        imagestore.Add(bms);
                    }
                }
                sr.Close();
                return (true);
            }
            return (false);
        }
        /// <summary>
        /// Draws a white 4x4 image with red diagonals from (0,0) to (3,3) and from (0,3) to (3,0),
        /// forming an X, then takes an icon from its handle.
        /// </summary>
        private void setdefaultbitmap()
        {
            System.Drawing.Graphics gt = System.Drawing.Graphics.FromImage(defaultimg);
            System.Drawing.Pen rpen = new System.Drawing.Pen(System.Drawing.Color.Red);
            gt.Clear(System.Drawing.Color.White);
            gt.DrawLine(rpen, 0, 0, 3, 3);
            gt.DrawLine(rpen, 0, 3, 3, 0);
            defaulticon = System.Drawing.Icon.FromHandle(defaultimg.GetHicon());
        }
        /// <summary>
        /// The stream wraps bb itself, so bytes written into bb later are what the stream yields.
        /// On failure it returns false with a null stream.
        /// </summary>
        private bool openmemoryreadwrite(byte[] bb, ref MemoryStream msreadwrite)
        {
            try
            {
                msreadwrite = new MemoryStream(bb, true);
            }
            catch
            {
                msreadwrite = null;
                return false;
            }
            return (true);
        }
        /// <summary>
        /// Seeks to filepos from the start of the file and fills a new array of byteCount bytes.
        /// Any exception, such as a negative size or a bad seek, yields null.
        /// </summary>
        private byte[] readasbytebuffer(long filepos, long byteCount, ref BinaryReader binread)
        {
            try
            {
                MemoryStream ms = null;
                byte[] ba = new byte[byteCount];
                openmemoryreadwrite(ba, ref ms);
                binread.BaseStream.Seek(filepos, SeekOrigin.Begin);
                binread.Read(ba, 0, (int)byteCount);
                return (ba);
            }
            catch
            {
            }
            return (null);
        }

        /// <summary>
        /// The MemoryStream is created over ba before the read fills it; this works because the
        /// stream shares that array, and the bitmap is then decoded from those bytes. Any failure
        /// in the seek, the read or the decode returns false and leaves image unchanged.
        /// </summary>
        private bool readoneitem(long filepos, long byteCount, ref BinaryReader binread, 
            ref System.Drawing.Bitmap image)
        {
            try
            {
                MemoryStream ms = null;
                byte[] ba = new byte[byteCount];
                openmemoryreadwrite(ba, ref ms);
                binread.BaseStream.Seek(filepos, SeekOrigin.Begin);
                binread.Read(ba, 0, (int)byteCount);
                System.Drawing.Bitmap bim = new System.Drawing.Bitmap(ms);
                image = bim;
                return (true);
            }
            catch
            {
            }
            return (false);
        }
        /// <summary>
        /// Same steps as the bitmap overload, with the bytes decoded by the Icon stream
        /// constructor.
        /// </summary>
        private bool readoneitem(long filepos, long byteCount, ref BinaryReader binread,
            ref System.Drawing.Icon icon)
        {
            try
            {
                MemoryStream ms = null;
                byte[] ba = new byte[byteCount];
                openmemoryreadwrite(ba, ref ms);
                binread.BaseStream.Seek(filepos, SeekOrigin.Begin);
                binread.Read(ba, 0, (int)byteCount);
                System.Drawing.Icon ic = new System.Drawing.Icon(ms);
                icon = ic;
                return (true);
            }
            catch
            {
            }
            return (false);
        }

    }

    /// <summary>
    /// One bitmap entry, built either undecoded from an offset and length by LoadIndicesOnly or
    /// already decoded by the image constructor, which sets isOK.
    /// </summary>
    public class SingleBitmap
    {
        public System.Drawing.Bitmap bitmapimage;
        /// <summary>
        /// True once bitmapimage holds a decoded image; the store decodes only entries where this
        /// is false.
        /// </summary>
        public bool isOK;
        public string bitmapName;
        private long startIndex;
        private long byteCount;
        public SingleBitmap(string name, ref System.Drawing.Bitmap theimg)
        {
            bitmapName = name;
            bitmapimage = theimg;
            isOK = true;
        }
        public SingleBitmap(string name, long startindex, long bytecount)
        {
            bitmapName = name;
            startIndex = startindex;
            byteCount = bytecount;
            isOK = false;
        }
        public System.Drawing.Bitmap GetBitmapImage()
        {
            return (bitmapimage);
        }
        public System.Int64 BitmapFileIndex
        {
            set
            {
                startIndex = value;
            }
            get
            {
                return (startIndex);
            }
        }
        public System.Int64 BitmapFileLength
        {
            set
            {
                byteCount = value;
            }
            get
            {
                return (byteCount);
            }
        }
    }

    /// <summary>
    /// Icon counterpart of SingleBitmap, with the same offset, length and isOK rules.
    /// </summary>
    public class SingleIcon
    {
        public System.Drawing.Icon iconimage;
        public bool isOK;
        public string iconName;
        private long startIndex;
        private long byteCount;
        public SingleIcon(string name, ref System.Drawing.Icon theicon)
        {
            iconName = name;
            iconimage = theicon;
            isOK = true;
        }
        public SingleIcon(string name, long startindex, long bytecount)
        {
            iconName = name;
            startIndex = startindex;
            byteCount = bytecount;
            isOK = false;
        }
        public System.Drawing.Icon GetIconImage()
        {
            return (iconimage);
        }
        public System.Int64 IconFileIndex
        {
            set
            {
                startIndex = value;
            }
            get
            {
                return (startIndex);
            }
        }
        public System.Int64 IconFileLength
        {
            set
            {
                byteCount = value;
            }
            get
            {
                return (byteCount);
            }
        }

    }

}
