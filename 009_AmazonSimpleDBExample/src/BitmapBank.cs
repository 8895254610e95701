using System;

using System.IO;

using System.Collections.Generic;

using System.Linq;


using System.Drawing;



namespace GISRecorder2
{
    /// <summary>
    /// Loaded bitmaps are cached by leaf name only, so folder and extension play no part in a
    /// lookup. For example, "C:\a\logo.png" and "D:\b\logo.bmp" share the one "logo" entry.
    /// </summary>
    public static class BitmapBank
    {
        private static Bitmap defaultbitmap;
        private static List<OneBitmap> bank;

        /// <summary>
        /// Build the 4 x 4 red and blue default bitmap returned whenever
        /// no image file can be found, and start with an empty bank.
        /// </summary>
        static BitmapBank()
        {
            defaultbitmap = new Bitmap(4, 4);
            bank = new List<OneBitmap>(0);
            for (int j = 0; j < 4; j++)
            { for (int i = 0; i < 4; i++)
                {
                    // Pixels on the diagonal are red and the rest are blue.
                    if (i == j) defaultbitmap.SetPixel(i, j, Color.Red);
                    else defaultbitmap.SetPixel(i, j, Color.Blue);
                }
            }


        }

        /// <summary>
        /// return a handle to the bitmap, regardless of if it is an image file.
        /// The bitmap could be PNG file, BMP file, or JPG file as well as a size 4 x 4
        /// blue and red X bitmap.
        /// The bitmap is searched for on the disk and loaded once from disk.
        /// Subsequent calls re-use the already loaded bitmap handle.  Be aware of
        /// this potential issue if you have two bitmaps with the same name, one as 
        /// a PNG and the other as a BMP.
        /// </summary>
        /// <param name="bitmapname"></param>
        /// <returns></returns>
        public static Bitmap bitmap(string bitmapname)
        {
            string leaf = GetLeafname(bitmapname);

            // A null name, or a name that Path cannot parse, gets the default bitmap without
            // touching the bank.
            if (leaf == "") { return defaultbitmap; }

            foreach (OneBitmap ob in bank)
            {
                // CompareTo is case-sensitive, so "Logo" and "logo" become separate cache entries.
                if (ob.name.CompareTo(leaf) == 0)
                { if (ob.bm != null) return ob.bm; else return defaultbitmap; }    //exact match to the leaf name already loaded so no need to lookup on disk.

            }

            // OneBitmap leaves name empty when no file is found or the load throws.
            OneBitmap maybe = new OneBitmap(leaf, GetFoldername(bitmapname));

            // Only successful loads are cached, so a missing file is searched for again on every
            // call.
            if (maybe.name != "") bank.Add(maybe);    //add only the known ones.

            if (maybe.name != "") return maybe.bm;

            return defaultbitmap;

        }

        /// <summary>
        /// The argument must be a leaf name, because a full path or extension never matches. Only
        /// the first match is removed, and the Bitmap is not disposed here.
        /// </summary>
        public static void Release(string bitmapname)
        {
            for (int j = 0; j < bank.Count; j++)
            { OneBitmap ob = bank[j];
                if (bitmapname.CompareTo(ob.name) == 0)
                {
                    bank.RemoveAt(j);
                    return;

                }
            }
        }

        /// <summary>
        /// extract just the filename from bitmapname, without extension
        /// example of C:\Workdir\Regional\logo.png returns logo
        /// </summary>
        /// <param name="bitmapname"></param>
        /// <returns></returns>
        public static string GetLeafname(string bitmapname)
        {
            if (bitmapname == null) return "";

            // Path methods throw on invalid path characters; that case maps to "".
            try
            {
                return Path.GetFileNameWithoutExtension(bitmapname);
            }
            catch { return ""; }
        }

        /// <summary>
        /// extract just the folder name from bitmapname (string may contain leaf name also)
        /// example of C:\Workdir\Regional\logo.png returns C:\Workdir\Regional
        /// </summary>
        /// <param name="bitmapname"></param>
        /// <returns></returns>
        public static string GetFoldername(string bitmapname)
        {
            if (bitmapname == null) return "";

            try
            {
                // A bare name like "logo.png" gives "", which sends the search to the image
                // directory.
                return Path.GetDirectoryName(bitmapname);
            }
            catch { return ""; }
        }
    }

    public class OneBitmap
    {
        /// <summary>
        /// the name of the bitmap used to identify one bitmap from another
        /// </summary>
        public string name = "";

        public System.Drawing.Bitmap bm;


        public OneBitmap(string filename,string foldername)
        {
            if (filename == null) return;

            if (filename == "") return;

            bool found = false;
           
            string path= "";
            // An empty folder means the caller gave no directory, so look under ImageDir.
            if (foldername == "") path = global.ImageDir() + @"\" + filename;
            else path = foldername + @"\" + filename;

            // The extension in the requested name is ignored. The search order is png, bmp, then
            // jpg, and the first existing file wins.
            string possible = path + ".png";
            if (File.Exists(possible))
            { found = true; }
            else
            {
                possible = path + ".bmp";
                if (File.Exists(possible))
                { found = true; }
                else
                {
                    possible = path + ".jpg";
                    if (File.Exists(possible))
                    { found = true; }
                }
            }

            if( found)
            {

                // A Bitmap built from a file keeps that file locked while it lives. On failure
                // both fields are cleared so the entry is not cached.
                try { bm = new System.Drawing.Bitmap(possible); name = filename; }
                catch { bm = null; name = ""; }
            }

        }





    }
}
