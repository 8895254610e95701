// 009's copies of the global members that 004's global_gps also holds. global takes
// global_gps's statics, so these stay out of the build (globals.cs holds the rest of 009's global).
using System;
using System.Collections.Generic;
using System.IO;

namespace AmazonSimpleDBExample
{
    /// <summary>
    /// Static helpers for angles in degrees, minutes and seconds, culture-fixed number parsing, and
    /// loading projection presets and datums; the static fields below are shared state that
    /// transform_load sets.
    /// </summary>
    class global_gps_copies
    {
        public static double DegreesToRadians(double degs)
        {
            return (degs * PI / 180.0);
        }
        public static double RadiansToDegrees(double Rads)
        {
            return (Rads * 180.0 / PI);
        }
        public static bool isvaliddouble(string test)
        {
            test.Trim();
            try
            {
                // Parses with the shared format provider, so the decimal separator does not follow
                // the device culture.
                double val = double.Parse(test, format);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Any parse failure, including a null string, gives 0.0, so a bad value cannot be told
        /// apart from "0".
        /// </summary>
        public static double getdouble(string test)
        {
            double val = 0.0;
            test.Trim();
            try
            {
                val = double.Parse(test, format);
                return (val);
            }
            catch (Exception)
            {
            }

            return (0.0);
        }
        /// <summary>
        /// An empty string counts as 0.0 and returns true; an invalid one returns false with val
        /// left at 0.0.
        /// </summary>
        public static bool getdouble(string test, ref double val)
        {
            val = 0.0;
            test.Trim();

            if (test=="") test = "0.0";
            if (!isvaliddouble(test)) return false;
            val = double.Parse(test, format); 
            return true;
            
        }
        /// <summary>
        /// Invalid text gives 0, as 0 would.
        /// </summary>
        public static int getint(string test)
        {
            test.Trim();
            if (!isvalidint(test)) return 0;
            return int.Parse(test);
        }
        public static bool isvalidint(string test)
        {
            test.Trim();
            try
            {
                int.Parse(test);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Splits decimal degrees into a sign flag and whole parts: for example -12.5 sets
        /// negative, works on 12.5, and gives D 12, M 30, S 0.
        /// </summary>
        public static void ConvertToDMS(out bool negative, out int D, out int M, out double S, double angle, bool israd)  // presently angle in decimal degrees
        {
            if (angle < 0)
            {
                negative = true;
            }
            else negative = false;

            if (israd) angle = RadiansToDegrees(Math.Abs(angle));

            if (negative) angle = -angle;

            D = (int)angle;
            angle = angle - D;
            angle = 60.0 * angle;
            M = (int)angle;
            angle = angle - M;
            S = 60.0 * angle;
            // Seconds within a millionth of 60 are carried into the minute, a minute of 60 into
            // the degree, and 360 degrees wraps to 0, so the text never shows 60 seconds or
            // minutes.
            if (S >= 59.999999)
            {
                S = 0.0;
                M++;
                if (M == 60)
                {
                    M = 0;
                    D++;
                    if (D == 360) D = 0;
                }
            }

        }
        /// <summary>
        /// The sign is read only from D, so a value whose D is 0 shows N or E; Display_DMS(double,
        /// bool) uses the overload with its own sign flag instead.
        /// </summary>
        public static string Display_DMS(int D, int M, double S, bool islat)
        {
            string ans = "";

            bool neg = (D < 0);

            D = Math.Abs(D);


            // Latitude degrees and minutes are padded to two digits, longitude to three.
            string fmt = (islat ? "D2" : "D3");
            string dstr = D.ToString(fmt);
            string mstr = M.ToString(fmt);
            string sstr = S.ToString("F4", format).Trim();

            string dir = "";

            if (islat)
            {
                dir = (neg ? "S" : "N");
            }
            else
            {
                dir = (neg ? "W" : "E");
            }
            ans = dstr + " " + mstr + " " + sstr + " " + dir;
            return (ans);
        }
        public static string Display_DMS(bool isneg, int D, int M, double S, bool islat)
        {
            string ans = "";

            D = Math.Abs(D);


            string fmt = (islat ? "D2" : "D3");
            string dstr = D.ToString(fmt);
            string mstr = M.ToString(fmt);
            string sstr = S.ToString("F4", @global.format).Trim();

            string dir = "";

            if (islat)
            {
                dir = (isneg ? "S" : "N");
            }
            else
            {
                dir = (isneg ? "W" : "E");
            }
            ans = dstr + " " + mstr + " " + sstr + " " + dir;
            return (ans);
        }
        /// <summary>
        /// For example -33.5 with islat true gives "33 30 0.0000 S".
        /// </summary>
        public static string Display_DMS(double decdeg, bool islat)
        {
            if (Double.IsNaN(decdeg)) return "NaN";
            int D = 0, M = 0;
            double S = 0.0;
            bool isneg = false;

            ConvertToDMS(out isneg, out D, out M, out S, decdeg, false);

            return (Display_DMS(isneg, D, M, S, islat));
        }
        public static double ConvertToRadians(int D, int M, double S)
        {
            double deg = ConvertToDegrees(D, M, S);
            return (DegreesToRadians(deg));
        }
        /// <summary>
        /// Only a negative D makes the result negative; M and S are then taken as positive, so
        /// (-33, 30, 0) and (-33, -30, 0) both give -33.5.
        /// </summary>
        public static double ConvertToDegrees(int D, int M, double S)
        {
            bool isneg;
            double deg = 0.0;
            if (D < 0)
            {
                D = Math.Abs(D);
                M = Math.Abs(M);
                S = Math.Abs(S);
                isneg = true;
            }
            else
            {
                isneg = false;
            }
            deg = M;
            deg = D + deg / 60.0 + S / 3600.0;
            if (isneg) deg = -deg;
            return (deg);
        }
        public static double  sqr(double val)
        {
            return (val * val);
        }
        public static string AppDir()
        {
            // The directory of the running assembly's first module.
            string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            return (path);

        }
        public static string RefDir()
        {
            // The Reference subfolder under ResRootDir, where the preset and datum XML lists are
            // read from.
            return (ResRootDir() + "\\Reference");

        }
       /// <summary>
       /// A missing file gives an empty list; a read error returns whatever lines were read before
       /// it.
       /// </summary>
       public static List<String> ReadTextListFromFile(string fname)
        {
            string crstr = ((char)13).ToString();
            List<String> lst = new List<string>();

            lst.Clear();

            string filename = fname;

            if (!System.IO.File.Exists(filename)) return (lst);
            string line = "";
            try
            {
                // The second argument lets the reader detect the encoding from a byte order mark.
                using (System.IO.StreamReader file =
                   new System.IO.StreamReader(filename, true))
                {
                    while ((line = file.ReadLine()) != null)
                    {
                        line = line.Trim();
                        // Each trimmed line gets a carriage return appended, so callers joining
                        // the list see line breaks.
                        line += crstr;
                        lst.Add(line);
                    }
                    file.Close();
                }
            }
            catch { }
            return (lst);
       }
        /// <summary>
        /// Null until one of the transform_load overloads runs; the name fields record the preset
        /// and datum last loaded by name.
        /// </summary>
        public static Transforms transform = null;
        public static string presetlistfile = "";
        public static string datumlistfile = "";
        public static string presetused = "";
        public static string datumused = "";
       static public void transform_load(string preset , string datum)
        {
            presetlistfile = RefDir() + "\\projpres.xml";
            datumlistfile = RefDir() + "\\datums.xml";
            presetused = preset;
            datumused = datum;


            // An empty datum name selects the Transforms constructor without a datum argument.
            if (datumused.Length > 0)
            {
                transform = new Transforms(presetlistfile, presetused, datumlistfile, datumused);
            }
            else
            {
                transform = new Transforms(presetlistfile, presetused, datumlistfile);
            }

        }
        static public void transform_load(string preset)
        {
            transform_load(preset, "");
        }
        static public void transform_load(preset pset)
        {
            // recreate transform with preset and datum
            transform = new Transforms(pset);
        }
        /// <summary>
        /// Always returns true; a failure could only surface as an exception from Transforms.
        /// </summary>
        static public bool Transform_change(string preset_name)
        {
            transform_load(preset_name);
            return (true);

        }
        static public bool Transform_change(preset pset)
        {
            transform_load(pset);
            return (true);

        }
        /// <summary>
        /// Returns the first table of the DataSet read from the XML, or null if the file is missing
        /// or any step throws, such as a missing .xsd with the same name beside it.
        /// </summary>
        static public System.Data.DataTable get_datatable_from_file(string listfile)
        {
            if (!System.IO.File.Exists(listfile)) return (null);
            try
            {
                System.Data.DataTable dt = new System.Data.DataTable();

                string schemafile = System.IO.Path.ChangeExtension(listfile , ".xsd");
                dt.ReadXmlSchema(schemafile);

                System.Data.DataSet ds = new System.Data.DataSet();
                ds.ReadXml(listfile);
                
                dt = ds.Tables[0];
            
                return (dt);
            }
             catch (Exception)
            {

                return (null);
            }
       }
        public static List<String> get_preset_list()
        {
            List<string> presetlist = new List<string>();


            // Also stores the preset list path in presetlistfile, the field transform_load uses.
            presetlistfile = RefDir() + "\\projpres.xml";
            System.Data.DataTable dt = get_datatable_from_file(presetlistfile);
            if (dt != null)
            {
                foreach (System.Data.DataRow row in dt.Rows)
                {
                    // Each row's NAME column, trimmed; a missing or unreadable file gives an empty
                    // list.
                    string preset = (string)row["NAME"];
                    preset = preset.Trim();
                    presetlist.Add(preset);
                }
            }
            return (presetlist);

        }
    }
}
