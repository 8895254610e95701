/*
 * Loads .ico files by name and caches them in a static list. A name is reduced to its leaf without
 * extension, which becomes the cache key. A miss builds a OneIcon from the given folder, or from
 * the global icon folder when none is given, and caches it only if the file decoded. Empty names
 * and failed loads return the default icon, which is read once from default.ICO, and OneIcon's
 * second constructor fetches from STORES.ICON instead of a loose file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.IO;


namespace GISRecorder2
{
    //
    //  Easily accessible icons on demand with single call using icon name only
    //  Uses a cached list for repeated calls with the same icon name
    //
    public static class IconBank
    {
        /// <summary>
        /// Null when default.ICO is missing or cannot be decoded, so failed lookups then return
        /// null.
        /// </summary>
        private static Icon defaulticon;
        private static List<OneIcon> bank;

        //
        //  at program start-up ensure the default icon can come from the global meta icon folder
        //
        static IconBank()
        {
            defaulticon = null;
            bank = new List<OneIcon>(0);
            FileStream fs = null;
            try
            {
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

        /// <summary>
        /// Keys compare exactly, letter case included. "C:\ico\Save.ico" gives key "Save" and reads
        /// C:\ico\Save.ico, and a later request for "D:\other\Save.ico" returns that cached icon,
        /// because the folder matters only on the first load.
        /// </summary>
        public static Icon icon(string iconname)
        {
            //  double check filename --- with or without proper cs filename extension
            string qname = GetLeafname(iconname);
            if (qname == "")
                return defaulticon;
            //
            foreach (OneIcon one in bank)
            {
                if (one.name.CompareTo(qname) == 0)
                {
                    if (one.ic != null)
                        return one.ic;
                    else
                        return defaulticon;
                }
            }
            OneIcon newone = new OneIcon(qname, GetFoldername(iconname));
            // A failed load leaves name "", so nothing is cached and the next call for that name
            // tries the disk again.
            if (newone.name != "")
            {
                bank.Add(newone);
                return newone.ic;
            }
            else
                return defaulticon;
        }
        /// <summary>
        /// Same lookup as icon(string), but it also sets isDefault when a failed load or a cached
        /// entry without an icon yields the default.
        /// </summary>
        public static Icon icon(string iconname, out bool isDefault)
        {
            isDefault = false;
            //  double check filename --- with or without proper cs filename extension
            string qname = GetLeafname(iconname);
            if (qname == "")
                return defaulticon;
            //
            foreach (OneIcon one in bank)
            {
                if (one.name.CompareTo(qname) == 0)
                {
                    if (one.ic != null)
                        return one.ic;
                    else
                    {
                        isDefault = true;
                        return defaulticon;
                    }
                }
            }
            OneIcon newone = new OneIcon(qname, GetFoldername(iconname));
            if (newone.name != "")
            {
                bank.Add(newone);
                return newone.ic;
            }
            else
            {
                isDefault = true;
                return defaulticon;
            }
        }
        /// <summary>
        /// Matches the stored leaf key, so Release("Save") drops the entry made for
        /// "C:\ico\Save.ico" while Release("Save.ico") finds nothing; only the first match is
        /// removed, and the Icon is not disposed here.
        /// </summary>
        public static void Release(string iconname)
        {
            for (int i = 0; i < bank.Count; i++)
            {
                OneIcon one = bank[i];
                if (iconname.CompareTo(one.name) == 0)
                {
                    bank.RemoveAt(i);
                    return;
                }
            }
        }

        public static string GetLeafname(string iconname)
        {
            if (iconname == null) return "";
            try { return Path.GetFileNameWithoutExtension(iconname); }
            catch { }
            return "";
        }
        /// <summary>
        /// A bare name such as "Save" yields "", which OneIcon turns into the global icon folder.
        /// </summary>
        public static string GetFoldername(string iconname)
        {
            if (iconname == null) return "";
            try { return Path.GetDirectoryName(iconname); }
            catch { }
            return "";
        }

    }
    /// <summary>
    /// name doubles as the success flag: it is set only once ic has been decoded.
    /// </summary>
    public class OneIcon
    {
        public Icon ic;
        public string name = "";

        public OneIcon(string filename, string foldername)
        {
            if (filename != null)
            {
                if (filename != "")
                {
                    string fn = "";
                    if (foldername == "")
                        fn = @global.IconDir() + "\\" + filename;
                    else
                        fn = foldername + "\\" + filename;
                    string fname = fn;
                    // The leaf that IconBank passes has no extension, so ".ico" is always added on
                    // that path; a name already ending in ".ico", in any letter case, is kept as
                    // it is.
                    if (!fname.ToLower().EndsWith(".ico"))
                        fname += ".ico";
                    //
                    ic = null;
                    name = "";
                    if (File.Exists(fname))
                    {
                        FileStream fs = null;
                        try
                        {
                            fs = new FileStream(fname, FileMode.Open, FileAccess.Read);
                            try
                            {
                                ic = new Icon(fs);
                                name = filename;
                            }
                            catch { }
                            try
                            {
                                fs.Close();
                            }
                            catch { }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the icon from STORES.ICON; that store returns its default icon for unknown names,
        /// so ic may hold the default rather than the named icon.
        /// </summary>
        public OneIcon(string iconname)
        {
            if (iconname != null)
            {
                if (iconname != "")
                {
                    ic = STORES.ICON.GetIcon(iconname);
                    if (ic != null)
                        name = iconname;
                }
            }
        }


    }
}
