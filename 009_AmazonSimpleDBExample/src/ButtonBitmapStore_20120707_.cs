/*
 * Serves small button images and icons packed together in one data file, and reads each one from
 * disk only when it is first asked for. The constructor resolves the text index (.bmi) and data
 * (.bmc) paths, then fills two lists with unloaded entries that each hold a record name, a byte
 * offset and a byte length. A lookup turns a case-insensitive name into a list position. It then
 * either returns the cached image or opens the data file, seeks to the offset, decodes that many
 * bytes and, for GetBitmap and GetIcon, caches the result in the entry. A miss or a read failure
 * falls back to the store's default bitmap or icon, and STORES holds two shared instances for
 * other classes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace GISRecorder2
{
    /// <summary>
    /// One instance is built per packed file; the constructor flag only decides which default is
    /// prepared, while the index can fill both the bitmap and the icon list.
    /// </summary>
    public class ButtonBitmapStore
    {
        //
        //  Class centralizes control-button graphics using list with single SingleBitmap instances
        //  For small bitmaps (25x25) is most useful
        //

        protected Icon defaulticon;

        /// <summary>
        /// Entries keep index-file order, and a list position is the handle shared by GetIndex,
        /// GetBitmap(int) and LoadOneItem.
        /// </summary>
        private List<SingleBitmap> imagestore = new List<SingleBitmap>();
        private List<SingleIcon> iconstore = new List<SingleIcon>();

        /// <summary>
        /// The red cross is drawn by setdefaultbitmap only for bitmap stores; in an icon store this
        /// 4x4 bitmap is left unpainted.
        /// </summary>
        protected Bitmap defaultimg  = new Bitmap(4,4);                    //small red X
        /// <summary>
        /// Full path of the .bmc data file, set by LoadIndicesOnly and opened anew for every single
        /// read.
        /// </summary>
        private string inbbitmapName = "";
        private bool isBitmapstore = true;


        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="filebitmapName"></param>
        public ButtonBitmapStore(string filebitmapName, bool isBitmapStore)
        {
            isBitmapstore = isBitmapStore;
            if (isBitmapstore)
            {
                setdefaultbitmap();
            }
            else
            {
                FileStream fs = null;
                try
                {
                    // The first try leaves defaulticon null on any failure; the second try closes
                    // the stream and swallows the error raised when opening failed and fs is still
                    // null.
                    fs = new FileStream(@global.IconDir() + "\\default.ICO", FileMode.Open, FileAccess.Read);
                    defaulticon = new Icon(fs);
                }
                catch { }
                try
                {
                    fs.Close();
                }
                catch { }
            }
            // Runs after the defaults are ready; it only reads the index, so no image data is
            // decoded until a lookup asks for it.
            LoadIndicesOnly(filebitmapName);
        }

        //
        //  Get interface.  May call one-bitmap reader if not yet loaded
        //
        public Bitmap GetBitmap(string bitmapName)
        {
            // An unknown name gives index -1, which GetBitmap(int) turns into defaultimg.
            return GetBitmap(GetIndex(bitmapName));
        }
        /// <summary>
        /// Decodes an unloaded bitmap without storing it, so each call re-reads the data file and
        /// returns a new Bitmap, while an entry already cached is returned as it is.
        /// </summary>
        public Bitmap GetBitmapTemp(string bitmapName)
        {
            int idx = GetIndex(bitmapName);
            if (idx >= 0 && idx < imagestore.Count)
            {
                SingleBitmap bm = imagestore[idx];
                if (bm != null)
                {
                    // LoadBitmapTemporary returns null when the data file is missing or the bytes
                    // do not decode, and that null goes to the caller instead of defaultimg.
                    if (bm.isOK)
                    {
                        if (bm.bitmapimage != null)
                        {
                            return bm.GetBitmapImage();
                        }
                    }
                    else return LoadBitmapTemporary(bm);
                }
            }
            return defaultimg;
        }
        /// <summary>
        /// Returns the raw, undecoded bytes of one record as they sit in the data file, without
        /// caching; null when the name is unknown or the data file is missing.
        /// </summary>
        public byte[] GetBitmapBuffer(string bitmapname, out long bytesize)
        {
            bytesize = 0;
            int idx = GetIndex(bitmapname);
            if (idx >= 0 && idx < imagestore.Count)
            {
                SingleBitmap bm = imagestore[idx];
                if (bm != null)
                {
                    string dataFile = inbbitmapName;
                    if (File.Exists(dataFile))
                    {
                        FileStream fs = null;
                        BinaryReader bread = null;
                        byte[] bb = null;
                        try
                        {
                            fs = new FileStream(dataFile, FileMode.Open, FileAccess.Read);
                            bread = new BinaryReader(fs);
                            // bytesize is taken from the index before the read, so a failed read
                            // can leave it non-zero beside a null array; test the array, not the
                            // size.
                            bytesize = bm.BitmapFileLength;
                            bb = readasbytebuffer(bm.BitmapFileIndex, bm.BitmapFileLength, ref bread);
                        }
                        catch { }
                        try
                        {
                            bread.Close();
                            fs.Close();
                        }
                        catch { }
                        return bb;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Names are matched after stripping a trailing ".ico" in any letter case, so "Save.ICO"
        /// and "Save" reach the same entry.
        /// </summary>
        public Icon GetIcon(string iconName)
        {
            //
            //  some disk icons have an extension to their name -- others do not
            //  this will fix the disk-icon-files permiting prog-coded single iconnames
            //
            if (iconName.ToLower().EndsWith(".ico"))
                iconName = iconName.Substring(0, iconName.Length - 4);

            return GetIcon(GetIconIndex(iconName));
        }
        //
        //  Resource access details
        //
        private Icon GetIcon(int index)
        {
            // Same flow as GetBitmap(int): a cached icon is returned, an unloaded one is read once
            // and cached, and every other case gives defaulticon.
            if (index >= 0 && index < iconstore.Count)
            {
                SingleIcon sic = iconstore[index];
                if (sic != null)
                {
                    if (sic.isOK)
                    {
                        if (sic.iconimage != null)
                        {
                            return sic.GetIconImage();
                        }
                    }
                    else
                    {
                        // On success the decoded icon is stored in the entry, so later calls take
                        // the isOK branch without touching the file.
                        if (LoadOneItem(ref sic, index))
                            return sic.GetIconImage();
                    }
                }
            }
            return defaulticon;
        }
        /// <summary>
        /// Lazy loader behind GetBitmap(string) and GetSize: the first request decodes and caches
        /// the entry, later ones return that same Bitmap object, and failures give defaultimg.
        /// Because the object is shared, a caller that disposes or alters it affects every later
        /// caller.
        /// </summary>
        private Bitmap GetBitmap(int index)
        {
            if (index >= 0 && index < imagestore.Count)
            {
                SingleBitmap bm = imagestore[index];
                if (bm != null)
                {
                    if (bm.isOK)
                    {
                        if (bm.bitmapimage != null)
                        {
                            return bm.GetBitmapImage();
                        }
                    }
                    else
                    {
                        if (LoadOneItem(ref bm, index))
                        {
                            if (bm.bitmapimage != null)
                            {
                                return bm.GetBitmapImage();
                            }
                        }
                    }
                }
            }
            return defaultimg;
        }
        /// <summary>
        /// Returns "" for an out-of-range index or an empty slot.
        /// </summary>
        private string GetName(int index)
        {
            if (index >= 0 && index < imagestore.Count)
            {
                if (imagestore[index] != null)
                    return imagestore[index].bitmapName;
            }
            return "";
        }
        /// <summary>
        /// Linear, case-insensitive scan in which the first match in index order wins and -1 means
        /// not found; with entries "lo_OK" and "hi_OK", the name "HI_OK" gives 1.
        /// </summary>
        private int GetIndex(string bitmapName)
        {
            int retidx = -1;
            int idx = 0;
            foreach (SingleBitmap bm in imagestore)
            {
                if (bm.bitmapName.ToLower() == bitmapName.ToLower())
                {
                    retidx = idx;
                    break;
                }
                else ++idx;
            }
            return retidx;
        }
        /// <summary>
        /// Same scan over the icon list, whose positions are separate from those of the bitmap
        /// list.
        /// </summary>
        private int GetIconIndex(string iconName)
        {
            int retidx = -1;
            int idx = 0;
            foreach (SingleIcon ic in iconstore)
            {
                if (ic.iconName.ToLower() == iconName.ToLower())
                {
                    retidx = idx;
                    break;
                }
                else ++idx;
            }
            return retidx;
        }
        /// <summary>
        /// Because a miss returns defaultimg, an unknown name reports the default's 4x4 size, not
        /// 0x0.
        /// </summary>
        private Size GetSize(int index)
        {
            Bitmap bm = GetBitmap(index);
            if (bm != null)
            {
                return bm.Size;
            }
            else
            {
                return new Size(0, 0);
            }
        }
        private Size GetSize(string bitmapName)
        {
            return GetSize(GetIndex(bitmapName));
        }
        //
        //  local methods
        //
        private string GetDirectoryName(string fname)
        {
            // Null and "" return early; a path that Path.GetDirectoryName rejects also yields "",
            // which LoadIndicesOnly reads as "use the image folder".
            if (fname == null) return "";
            if (fname == "") return "";
            try { return Path.GetDirectoryName(fname); }
            catch { }
            return "";
        }
        private string GetFileNameWithoutExtension(string fname)
        {
            if (fname == null) return "";
            if (fname == "") return "";
            try { return Path.GetFileNameWithoutExtension(fname); }
            catch { }
            return "";
        }
        //
        //  loading utilities
        //
        private Bitmap LoadBitmapTemporary(SingleBitmap bms)
        {
            Bitmap bm = null;

            string dataFile = inbbitmapName;
            if (File.Exists(dataFile))
            {
                FileStream fs = null;
                BinaryReader bread = null;
                try
                {
                    fs     = new FileStream(dataFile, FileMode.Open, FileAccess.Read);
                    bread  = new BinaryReader(fs);
                    readoneitem(bms.BitmapFileIndex, bms.BitmapFileLength, ref bread, ref bm);
                }
                catch
                {
                }
                try
                {
                    bread.Close();
                    fs.Close();
                }
                catch { }
            }
            return bm;
        }
        /// <summary>
        /// Reads one record into the entry passed by ref and marks it loaded; it returns false and
        /// leaves the entry untouched when the data file is missing or the bytes do not decode.
        /// </summary>
        private bool LoadOneItem(ref SingleBitmap bms, int index)
        {
            bool retbool = false;

            string dataFile = inbbitmapName;
            if (File.Exists(dataFile))
            {
                FileStream fs = null;
                BinaryReader bread = null;
                try
                {
                    fs = new FileStream(dataFile, FileMode.Open, FileAccess.Read);
                    bread = new BinaryReader(fs);
                    Bitmap retbm = null;
                    if (readoneitem(bms.BitmapFileIndex, bms.BitmapFileLength, ref bread, ref retbm))
                    {
                        if (retbm != null)
                        {
                            bms.bitmapimage = retbm;
                            bms.isOK = true;
                            // The entry is put back at the same index, so list positions, and with
                            // them every index GetIndex returns, stay unchanged.
                            imagestore.RemoveAt(index);
                            imagestore.Insert(index, bms);
                            retbool = true;
                        }
                    }
                }
                catch
                {
                }
                try
                {
                    bread.Close();
                    fs.Close();
                }
                catch{}
            }
            return retbool;
        }
        /// <summary>
        /// Icon counterpart of the bitmap loader, using the icon entry's offset and length in the
        /// same data file.
        /// </summary>
        private bool LoadOneItem(ref SingleIcon ics, int index)
        {
            bool retbool = false;

            string dataFile = inbbitmapName;
            if (File.Exists(dataFile))
            {
                FileStream fs = null;
                BinaryReader bread = null;
                try
                {
                    fs = new FileStream(dataFile, FileMode.Open, FileAccess.Read);
                    bread = new BinaryReader(fs);
                    Icon retic = null;
                    if (readoneitem(ics.IconFileIndex, ics.IconFileLength, ref bread, ref retic))
                    {
                        if (retic != null)
                        {
                            ics.iconimage = retic;
                            ics.isOK = true;
                            iconstore.RemoveAt(index);
                            iconstore.Insert(index, ics);
                            retbool = true;
                        }
                    }
                }
                catch
                {
                }
                try
                {
                    bread.Close();
                    fs.Close();
                }
                catch { }
            }
            return retbool;
        }

        /// <summary>
        /// Builds both paths from the base name, so "buttons.xyz" given with no folder becomes
        /// ImageDir\buttons.bmi and ImageDir\buttons.bmc. Each index record is four lines: name,
        /// type ("I" puts it in the icon list, anything else in the bitmap list), start offset and
        /// byte length. Returns false without reading when the index file does not exist.
        /// </summary>
        private bool LoadIndicesOnly(string filebitmapName)
        {
            bool isbmstore = true;
            imagestore.Clear();

            string folname = GetDirectoryName(filebitmapName);
            if (folname == "")
            {
                folname = @global.ImageDir();
            }
            string indexFile = folname + "\\" + GetFileNameWithoutExtension(filebitmapName) + ".bmi";      //use base name for this to avoid extension complications
            inbbitmapName    = folname + "\\" + GetFileNameWithoutExtension(filebitmapName) + ".bmc";
            //
            if (File.Exists(indexFile)) isbmstore = true;
            if (File.Exists(indexFile))
            {
                StreamReader sread = new StreamReader(indexFile);
                bool isicon = false;
                while (!sread.EndOfStream)
                {
                    string recName = sread.ReadLine();
                    //  vers 32/64 bitmaps ignore type
                    string type;
                    if (isbmstore)
                    {
                        type = sread.ReadLine();
                        if (type == "I")
                            isicon = true;
                        else
                            isicon = false;
                    }
                    else
                        isicon = false;
                    //
                    long start  = long.Parse(sread.ReadLine());
                    // long.Parse throws on a missing or non-numeric line and nothing here catches
                    // it, so a malformed index makes the constructor throw.
                    long length = long.Parse(sread.ReadLine());
                    if (isicon)
                    {
                        SingleIcon ics = new SingleIcon(recName, start, length);
                        iconstore.Add(ics);
                    }
                    else
                    {
                        SingleBitmap ss = new SingleBitmap(recName, start, length);
                        imagestore.Add(ss);
                    }
                }
                sread.Close();
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Paints the 4x4 bitmap white and draws red lines from (0,0) to (3,3) and from (0,3) to
        /// (3,0), giving a corner-to-corner cross.
        /// </summary>
        private void setdefaultbitmap()
        {
            Graphics gr = Graphics.FromImage(defaultimg);
            Pen rpen    = new Pen(Color.Red);
            gr.Clear(Color.White);
            gr.DrawLine(rpen, 0, 0, 3, 3);
            gr.DrawLine(rpen, 0, 3, 3, 0);
        }

        //
        //      Read methods for main image file data
        //
        private bool openmemoryreadwrite(byte[] bb, ref MemoryStream msreadwrite)
        {
            try
            {
                // Wraps bb itself rather than a copy, so the bytes read into bb afterwards are
                // what the stream delivers.
                msreadwrite = new MemoryStream(bb, true);         //writable MemoryStream
            }
            catch
            {
                msreadwrite = null;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Seeks to the absolute offset from the start of the data file, so the reader's earlier
        /// position does not matter; any exception gives null.
        /// </summary>
        private byte[] readasbytebuffer(long filepos, long byteCount, ref BinaryReader binread)
        {
            try
            {
                MemoryStream msreadwrite = null;
                byte[] bb = new byte[byteCount];
                openmemoryreadwrite(bb, ref msreadwrite);
                //
                binread.BaseStream.Seek(filepos, SeekOrigin.Begin);         //just in case
                //
                binread.Read(bb, 0, (int)byteCount);
                return bb;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Fills bb from the data file and decodes it through the stream over bb, which starts at
        /// position 0; a bad offset or bytes that do not decode return false and leave image
        /// unchanged.
        /// </summary>
        private bool readoneitem(long filepos, long byteCount, ref BinaryReader binread, ref Bitmap image)
        {
            try
            {
                MemoryStream msreadwrite = null;
                byte[] bb = new byte[byteCount];
                openmemoryreadwrite(bb, ref msreadwrite);
                //
                binread.BaseStream.Seek(filepos, SeekOrigin.Begin);         //just in case
                //
                binread.Read(bb, 0, (int)byteCount);
                image = new Bitmap(msreadwrite);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Same steps as the Bitmap reader, but the record's bytes are decoded as an Icon.
        /// </summary>
        private bool readoneitem(long filepos, long byteCount, ref BinaryReader binread, ref Icon icon)
        {
            try
            {
                MemoryStream msreadwrite = null;
                byte[] bb = new byte[byteCount];
                openmemoryreadwrite(bb, ref msreadwrite);
                //
                binread.BaseStream.Seek(filepos, SeekOrigin.Begin);         //just in case
                //
                binread.Read(bb, 0, (int)byteCount);
                icon = new Icon(msreadwrite);
                return true;
            }
            catch
            {
                return false;
            }
        }

    }
    /// <summary>
    /// class small impl of bitmaps in list
    /// </summary>
    public class SingleBitmap
    {
        /// <summary>
        /// Cached decoded image; null until a loader fills it.
        /// </summary>
        public Bitmap bitmapimage;
        /// <summary>
        /// True once bitmapimage holds a decoded image, set either by the ready-image constructor
        /// or by LoadOneItem; the offset constructor leaves it false.
        /// </summary>
        public bool isOK = false;
        public string bitmapName = "";
        /// <summary>
        /// Byte offset of the record inside the .bmc data file, exposed as BitmapFileIndex.
        /// </summary>
        private long startIndex;
        /// <summary>
        /// Record length in bytes, exposed as BitmapFileLength.
        /// </summary>
        private long byteCount;


        /// <summary>
        /// Entry for an image already in memory; it carries no file offset and is never read from
        /// disk by the store.
        /// </summary>
        public SingleBitmap(string name, ref Bitmap theimg)
        {
            bitmapName  = name;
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

        public Bitmap GetBitmapImage()
        {
            return bitmapimage;
        }
        //
        //  data details
        //
        public long BitmapFileIndex
        {
            get { return startIndex; }
            set { startIndex = value; }
        }
        public long BitmapFileLength
        {
            get { return byteCount; }
            set { byteCount = value; }
        }
    }
    //
    //  Single -- unloaded icon
    //
    public class SingleIcon
    {
        /// <summary>
        /// Mirrors SingleBitmap for icons, with isOK marking a decoded, cached icon.
        /// </summary>
        public Icon iconimage;
        public bool isOK = false;
        public string iconName = "";
        private long startIndex;
        private long byteCount;

        public SingleIcon(string name, ref Icon theicon)
        {
            iconName  = name;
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

        public Icon GetIconImage()
        {
            return iconimage;
        }
        //
        //  data details
        //
        public long IconFileIndex
        {
            get { return startIndex; }
            set { startIndex = value; }
        }
        public long IconFileLength
        {
            get { return byteCount; }
            set { byteCount = value; }
        }
    }

    /// <summary>
    /// Shared store instances, assigned elsewhere; Form_CloudKey reads BITMAP and OneIcon reads
    /// ICON, so both must be set before that code runs.
    /// </summary>
    public static class STORES
    {
        public static ButtonBitmapStore BITMAP;
        public static ButtonBitmapStore ICON;
    }

}
