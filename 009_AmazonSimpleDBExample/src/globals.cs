/*
 * Holds program-wide static state and helpers, reached as global.X, for unit conversion, parsing
 * of degree-minute-second angles, planar distances, default UTM presets, KML colour and pin
 * choices, and persistence of the selected cloud key. KeyRecord and CloudKeyTools keep named key
 * triples in a marker-delimited CloudKeys.txt under RefDir(). load_config_table reads the XML
 * config and passes the stored key name to CloudKeyTools.SetCurrentKey, which copies the matching
 * record into global.CloudKey; the loader then copies that record's access and secret strings into
 * AWSAccessKey and AWSSecretKey. LoadFavoriteColors must run before GetRandomColor, because
 * GetRandomColor indexes KMLColors and cannot pick from an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;




namespace GISRecorder2
{
    /// <summary>
    /// The program-wide state and helpers that every part calls as global.X. It takes
    /// global_gps's statics; the members both had are global_gps's (009's copies stand in
    /// globals.global_gps_copies.cs, out of the build).
    /// </summary>
    public partial class @global : global_gps
    {
        
       
        /// <summary>
        /// The degree-to-radian helpers below use this value rather than Math.PI, so their results
        /// follow this 15-digit constant.
        /// </summary>
        public static double PI = 3.14159265358979; // value of Pi as a double

        public static long IntegerConversion = 100000000000; // used for converting to integer type coordinates -- big 
        /// <summary>
        /// Invariant number format, so a decimal point is always '.' whatever the machine culture
        /// is.
        /// </summary>
        public static System.IFormatProvider format = System.Globalization.NumberFormatInfo.InvariantInfo;
        /// <summary>
        /// US survey feet per metre, 3937/1200, which is the reciprocal of the 0.3048006096012192
        /// divisor used for us_feet below.
        /// </summary>
        public static double METRES_TO_USFEET = 3.28083333333;
        /// <summary>
        /// International feet per metre, 1/0.3048; the conversion methods below use the 0.3048
        /// divisor directly, not this field.
        /// </summary>
        public static double METRES_TO_INTFEET = 3.28083989501;
        
        
        


        /// <summary>
        /// Takes an angle in degrees and converts it to radians with PI before calling Math.Cos;
        /// sin_degree does the same for the sine.
        /// </summary>
        public static double  cos_degree(double ang)
        {
            return (Math.Cos(PI * ang / 180.0));
        }

        public static double sin_degree(double ang)
        {
            return (Math.Sin(PI * ang / 180.0));
        }
        








         /// <summary>
         /// Maps a database null to an empty string; any other value is cast to string, so a
         /// non-string value throws InvalidCastException.
         /// </summary>
         public static string fieldstring(object  C)
        {
            if (C == System.DBNull.Value)
            {
                return "";
            }
            return((string)C);
        }


        /// <summary>
        /// Selected display unit; the two converters below read it on every call, so changing it
        /// changes all later conversions.
        /// </summary>
        public static unittype Units = unittype.metres; // start as metres


         /// <summary>
         /// Divides by the length of one foot in metres, for example 10 m in imperial_feet gives 10
         /// / 0.3048 = 32.808; metres pass through unchanged.
         /// </summary>
         public static double convert_meters_to_userUnits(double meters)
         {
             double ans = meters;
             switch (Units)
             {
                 case unittype.imperial_feet:
                     ans /= 0.3048;
                     break;
                 case unittype.us_feet:
                     ans /= 0.3048006096012192;
                     break;
                 case unittype.metres:
                     ans = meters;
                     break;
             }
             return (ans);
         }

         /// <summary>
         /// Exact inverse of convert_meters_to_userUnits: it multiplies by the same factor for the
         /// same Units value, so a round trip returns the input.
         /// </summary>
         public static double convert_userUnits_to_meters(double userUnits)
         {
             double ans = userUnits;
             switch (Units)
             {
                 case unittype.imperial_feet:
                     ans *= 0.3048;
                     break;
                 case unittype.us_feet:
                     ans *= 0.3048006096012192;
                     break;
                 case unittype.metres:
                     break;
             }
             return (ans);
         }


        /// <summary>
        /// Parses exactly four space-separated tokens "deg min sec hemisphere" and returns false on
        /// any other shape; degs is set to 0 before parsing, so it holds 0 after a failed parse.
        /// </summary>
        public static bool ConvertDMSAngleToDegrees(ref double degs, string C)
        {
            int d, m;
            double s;
            bool isnorth = true;
            degs = 0.0;
            // parse it up
            string[] L = C.Split(' ');

            if (L.Length != 4) return (false);
            if (!isvalidint(L[0]) || !isvalidint(L[1]) || !isvaliddouble(L[2])) return (false);
            d = @global.getint(L[0].Trim());
            m = @global.getint(L[1].Trim());
            s = @global.getdouble(L[2].Trim());

            L[3] = L[3].Trim();
            L[3] = L[3].ToUpper();
            // Only "N" or "E" count as positive, in either case after ToUpper; any other letter,
            // such as "S", "W" or "X", makes the angle negative.
            isnorth = ((L[3].CompareTo("N") == 0 || L[3].CompareTo("E") == 0));

            degs = @global.ConvertToDegrees(d, m, s);
            // Uses -Math.Abs, so "10 30 0 S" comes out negative even if ConvertToDegrees already
            // returned a negative value.
            if (!isnorth) degs = -Math.Abs(degs);
            return (true);
        }









 
        /// <summary>
        /// Wraps the ref overload and signals a failed parse with Double.MinValue, so callers must
        /// test for that value instead of a bool.
        /// </summary>
        public static double ConvertDMSAngleToDegrees(string C)
        {
            double deg = 0.0;
            if (@global.ConvertDMSAngleToDegrees(ref deg, C)) return (deg);
            return (Double.MinValue);
        }

        /// <summary>
        /// Same parse, returned in radians; failure still gives Double.MinValue, which is not
        /// converted.
        /// </summary>
        public static double ConvertDMSAngleToRadians(string C)
        {
            double deg = 0.0;
            if (@global.ConvertDMSAngleToDegrees(ref deg, C)) return (DegreesToRadians(deg));
            return (Double.MinValue);

        }

        //==========================================



        public static coord  convert_LLA_into_ENL_using_current_preset(EarthCoordinate ecoord)
        {
            // Returns null both when no transform is set and when from_wgs84_lla_to_enl reports
            // failure, so callers cannot tell these cases apart.
            coord  ans = null;
            if (transform == null) return (null);

            if (!transform.from_wgs84_lla_to_enl(ecoord, ref ans))
            {
                    return(null);
            }

            return ans;
        }

        /// <summary>
        /// Planar distance that uses only x and y and ignores z.
        /// </summary>
        public static double distancexy(coord  c1 , coord c2)
        {
            double xsq = sqr(c2.x - c1.x);
            double ysq = sqr(c2.y - c1.y);
            double total = xsq + ysq;

            // The guard returns 0 for coincident points, so Math.Sqrt is only called when the sum
            // is positive.
            double dist = (total > 0.0) ? Math.Sqrt(total) : 0.0;
            return (dist);
        }

        public static double distancexyz(coord  c1, coord  c2)
        {
            double xsq = sqr(c2.x - c1.x);
            double ysq = sqr(c2.y - c1.y);
            double zsq = sqr(c2.z - c1.z);
            


            double total = xsq + ysq + zsq;

            double dist = (total > 0.0) ? Math.Sqrt(total) : 0.0;
            return (dist);
        }


        //=====================================



        public static string ResRootDir()
        {
            // Resource root is the application directory returned by AppDir; ImageDir and IconDir
            // append their subfolder to it.
            return (AppDir());
        }


        public static string ImageDir()
        {
            return (ResRootDir() + "/Images");

        }


        public static string IconDir()
        {
            return (ResRootDir() + "\\Icons");

        }


       
       
       
       
        public static string Country = "";
        public static string State = "";
        /// <summary>
        /// Fallback coordinate for the program; the other methods shown here do not read it.
        /// </summary>
        public static EarthCoordinate homeearthcoord = new EarthCoordinate(54.860311, -4.244938, 0.0);
       








        /// <summary>
        /// Builds a WGS84 UTM preset for the zone containing e, using the standard UTM false
        /// easting of 500000, scale factor 0.9996, and a false northing of 1e7 south of the
        /// equator.
        /// </summary>
        public static preset GetDefaultUTM(EarthCoordinate  e)
        {
            preset p = new preset("WGS84_UTM");

            if (e.lat >= 0.0) p.fn = 0.0;
            else p.fn = 1e7;
           
            p.fe = 500000.0;
            p.sf = 0.9996;
            double lt = e.lat;
            double ln = e.lon;

            // Shifts longitude into the range 0..360 so the integer cast truncates to whole
            // degrees from 180°W; for example lon 10.5 gives diff 190.5 and nzone 190.
            double diff = ln + 180;
            int nzone = (int)(diff);
            
            // Six-degree zones: 190 / 6 = 31 by integer division, so zone 32.
            p.zone = 1 + nzone / 6;
            // Central meridian of the zone in degrees: for zone 32, 3 + 6*31 - 180 = 9.
            double lmd = 3 +6 * (p.zone - 1) -180.0;

            p.cml = DegreesToRadians(lmd);
            p.ol = 0.0;
            
            // Latitude bands are 8 degrees wide starting at 80°S: lat -33 gives diffs 47, 47 / 8 =
            // 5, so segment 6.
            double diffs = lt + 80;
            if (diffs < 0.0) p.segment = 1; // this would be in the UPS North Zone area
            else
            {
                int nsegment = (int)(diffs);
                p.segment = 1 + nsegment / 8;
                // Caps the band so latitudes at 72°N and above all fall in segment 20.
                if (p.segment > 20) p.segment = 20;
            }

            p.un = unittype.metres;
            p.ptype = projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR;
            p.sph = "WGS 84";

            return (p);

        }
        
        /// <summary>
        /// Builds a preset from an explicit zone and band; segment 11 and above is north of the
        /// equator, matching GetDefaultUTM(e), where lat 0 maps to segment 11 and lat -0.5 maps to
        /// segment 10.
        /// </summary>
        public static preset GetDefaultUTM(int zone , int segment)
        {
            preset p = new preset("WGS84_UTM");

            if (segment > 10) p.fn = 0.0;
            else p.fn = 1e7;

            p.fe = 500000.0;
            p.sf = 0.9996;

            p.zone = zone;
            p.segment = segment;

            p.un = unittype.metres;
            p.ptype = projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR;
            p.sph = "WGS 84";

            return (p);

        }

        //=================== KML stuff
        
        public static List<string> KMLPins = new List<string>();
        /// <summary>
        /// Index into KMLPins, set to a random pin by LoadFavoritePins.
        /// </summary>
        public static int LastKMLIcon = 0;
        public static List<string> KMLColors = new List<string>();
        /// <summary>
        /// Colour name, set to a random entry of KMLColors by LoadFavoriteColors.
        /// </summary>
        public static string LastKMLColor = "Red";
        public static int NoViews = 0;

        /// <summary>
        /// Picks a named colour through the shared _r and requires that LoadFavoriteColors has
        /// filled KMLColors; with an empty list, Next receives -1 and throws.
        /// </summary>
        public static SharpKml.Base.Color32 GetRandomColor()
        {
            Color color = Color.FromName(KMLColors[_r.Next(KMLColors.Count-1)]);
            // Passes the channels as alpha, blue, green, red, which matches the aabbggrr order
            // that KML colour values use.
            SharpKml.Base.Color32 c32 = new SharpKml.Base.Color32(color.A,color.B,color.G,color.R);
            return (c32);
        }
        
        /// <summary>
        /// Refills KMLColors with names that System.Drawing.Color.FromName recognises, then chooses
        /// a random starting colour.
        /// </summary>
        public static void LoadFavoriteColors()
        {
            // Clearing first lets the method be called again without adding duplicate entries.
            KMLColors.Clear();
            KMLColors.Add("AliceBlue");            
            KMLColors.Add("Aqua");
            KMLColors.Add("Aquamarine");
            KMLColors.Add("Azure");
            KMLColors.Add("Bisque");            
            KMLColors.Add("Blue");            
            KMLColors.Add("BlueViolet");
            KMLColors.Add("CadetBlue"); 
            KMLColors.Add("Chartreuse");
            KMLColors.Add("Coral");
            KMLColors.Add("Crimson");
            KMLColors.Add("Cyan");            
            KMLColors.Add("DarkBlue");            
            KMLColors.Add("DarkCyan");            
            KMLColors.Add("DarkGoldenrod");
            KMLColors.Add("DarkGreen");            
            KMLColors.Add("DarkKhaki");            
            KMLColors.Add("DarkMagenta");            
            KMLColors.Add("DarkOliveGreen");
            KMLColors.Add("DarkOrange");
            KMLColors.Add("DarkOrchid");            
            KMLColors.Add("DarkRed");            
            KMLColors.Add("DarkSalmon");            
            KMLColors.Add("DarkSeaGreen");            
            KMLColors.Add("DarkSlateBlue");            
            KMLColors.Add("DarkSlateGray");            
            KMLColors.Add("DarkTurquoise");            
            KMLColors.Add("DarkViolet");
            KMLColors.Add("DeepPink");
            KMLColors.Add("DeepSkyBlue");
            KMLColors.Add("DodgerBlue");            
            KMLColors.Add("Firebrick");
            KMLColors.Add("ForestGreen");
            KMLColors.Add("Fuchsia");           
            KMLColors.Add("Gainsboro");            
            KMLColors.Add("Gold");            
            KMLColors.Add("Goldenrod");            
            KMLColors.Add("Green");
            KMLColors.Add("GreenYellow");
            KMLColors.Add("Honeydew");            
            KMLColors.Add("HotPink");            
            KMLColors.Add("IndianRed");            
            KMLColors.Add("Indigo");                   
            KMLColors.Add("Khaki");            
            KMLColors.Add("Lavender");            
            KMLColors.Add("LavenderBlush");
            KMLColors.Add("LemonChiffon");            
            KMLColors.Add("LightBlue");
            KMLColors.Add("LightCoral");
            KMLColors.Add("LightCyan");            
            KMLColors.Add("LightGoldenrodYellow");
            KMLColors.Add("LightGreen");            
            KMLColors.Add("LightPink");            
            KMLColors.Add("LightSalmon");            
            KMLColors.Add("LightSeaGreen");            
            KMLColors.Add("LightSkyBlue");            
            KMLColors.Add("LightSteelBlue");            
            KMLColors.Add("LightYellow");
            KMLColors.Add("Lime");
            KMLColors.Add("LimeGreen");
            KMLColors.Add("Linen");            
            KMLColors.Add("Magenta");            
            KMLColors.Add("Maroon");
            KMLColors.Add("MediumAquamarine");            
            KMLColors.Add("MediumBlue");            
            KMLColors.Add("MediumOrchid");            
            KMLColors.Add("MediumPurple");            
            KMLColors.Add("MediumSeaGreen");            
            KMLColors.Add("MediumSlateBlue");            
            KMLColors.Add("MediumSpringGreen");            
            KMLColors.Add("MediumTurquoise");            
            KMLColors.Add("MediumVioletRed");
            KMLColors.Add("MidnightBlue");            
            KMLColors.Add("MintCream");            
            KMLColors.Add("MistyRose");            
            KMLColors.Add("Moccasin");            
            KMLColors.Add("Navy");
            KMLColors.Add("Olive");
            KMLColors.Add("OliveDrab");
            KMLColors.Add("Orange");            
            KMLColors.Add("OrangeRed");            
            KMLColors.Add("Orchid");            
            KMLColors.Add("PaleGoldenrod");            
            KMLColors.Add("PaleGreen");            
            KMLColors.Add("PaleTurquoise");            
            KMLColors.Add("PaleVioletRed");            
            KMLColors.Add("PapayaWhip");            
            KMLColors.Add("PeachPuff");            
            KMLColors.Add("Peru");            
            KMLColors.Add("Pink");            
            KMLColors.Add("Plum");            
            KMLColors.Add("PowderBlue");            
            KMLColors.Add("Purple");            
            KMLColors.Add("Red");            
            KMLColors.Add("Salmon");
            KMLColors.Add("SeaGreen");
            KMLColors.Add("Sienna");
            KMLColors.Add("SkyBlue");
            KMLColors.Add("SlateBlue");
            KMLColors.Add("SpringGreen");            
            KMLColors.Add("SteelBlue");
            KMLColors.Add("Teal");
            KMLColors.Add("Thistle");            
            KMLColors.Add("Tomato");            
            KMLColors.Add("Turquoise");            
            KMLColors.Add("Violet");            
            KMLColors.Add("Yellow");            
            KMLColors.Add("YellowGreen");

            // Uses a local Random here, separate from the shared _r.
            Random r = new Random();
            LastKMLColor = KMLColors[r.Next(0,KMLColors.Count -1)];

                                        
        }

        /// <summary>
        /// Refills KMLPins with icon addresses and stores a random index into that list in
        /// LastKMLIcon.
        /// </summary>
        public static void LoadFavoritePins()
        {
            KMLPins.Clear();
            KMLPins.Add("http://maps.google.com/mapfiles/kml/pushpin/blue-pushpin.png");
            KMLPins.Add("http://maps.google.com/mapfiles/kml/pushpin/grn-pushpin.png");
            KMLPins.Add("http://maps.google.com/mapfiles/kml/pushpin/ltblu-pushpin.png");
            KMLPins.Add("http://maps.google.com/mapfiles/kml/pushpin/pink-pushpin.png");
            KMLPins.Add("http://maps.google.com/mapfiles/kml/pushpin/purple-pushpin.png");
            KMLPins.Add("http://maps.google.com/mapfiles/kml/pushpin/red-pushpin.png");
            KMLPins.Add("http://maps.google.com/mapfiles/kml/pushpin/wht-pushpin.png");
            KMLPins.Add("http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png");

            Random r = new Random();
            LastKMLIcon = r.Next(0,KMLPins.Count-1);


        }

        //===========================
        
        public static bool IsAllDigits(string s)
        {
            // Returns true for an empty string, since the loop then has nothing to reject; digits
            // are checked with char.IsDigit, which also accepts non-ASCII Unicode digits.
            foreach (char c in s)
            {
                if (!char.IsDigit(c))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Keeps exactly one backup: the old .bak is deleted, the current file is copied to .bak,
        /// then the file is recreated from the list, one line per entry. Any exception returns
        /// false.
        /// </summary>
        public static bool WriteTextListToFile(string fname, List<String> list)
        { // proceeds to write but stores last file as .bak
            try
            {
                string filename = fname;
                if (System.IO.File.Exists(filename))
                {
                    if (System.IO.File.Exists(filename + ".bak")) System.IO.File.Delete(filename + ".bak");
                    System.IO.File.Copy(filename, filename + ".bak");
                    System.IO.File.Delete(filename);
                }
                System.IO.StreamWriter file = System.IO.File.CreateText(filename);
                for (int i = 0; i < list.Count; i++)
                {
                    file.WriteLine(list[i]);
                }
                file.Close();
            }
            catch
            {
                return (false);
            }
            return true;
        }




        /// <summary>
        /// Appends one row with name in column 0 and data in column 1, so the table must have at
        /// least two columns; any failure returns false instead of throwing.
        /// </summary>
        static private bool add_config(System.Data.DataTable dt, string name, string data)
        {

            try
            {
                System.Data.DataRow row = dt.NewRow();

                row[0] = name;
                row[1] = data;

                dt.Rows.Add(row);
                return (true);

            }
            catch
            {
                return (false);
            }

        }

 
        /// <summary>
        /// Access and secret strings that load_config_table copies from CloudKey after a key has
        /// been selected.
        /// </summary>
        public static string AWSAccessKey = "";
        public static string AWSSecretKey = "";
        public static string AWSKeyName = "";
        /// <summary>
        /// Currently selected key; SetCurrentKey updates this instance in place, so any reference
        /// held to it sees the change.
        /// </summary>
        public static KeyRecord CloudKey = new KeyRecord("","","");

        /// <summary>
        /// Writes a one-table DataSet holding name/value rows to RefDir()\cloudconfigfile.xml. Only
        /// the key's name is stored; the access and secret strings stay in CloudKeys.txt.
        /// </summary>
        public static bool save_config_table()
        {
            System.Data.DataSet ds = new System.Data.DataSet();

            // create the table that has the customer variables we want
            System.Data.DataTable config_table = new System.Data.DataTable("config_table");
            System.Data.DataColumn c;

            c = new System.Data.DataColumn("Name", System.Type.GetType("System.String"));
            config_table.Columns.Add(c);

            c = new System.Data.DataColumn("Value", System.Type.GetType("System.String"));
            config_table.Columns.Add(c);


            // CloudKey is the only setting written, and load_config_table only acts on this same
            // "CloudKey" name.
            add_config(config_table, "CloudKey", CloudKey.KeyName);

            ds.Tables.Add(config_table);

            string config_tablefile =  RefDir() + "\\" + Configfilename;
            try
            {
                // Writing the schema with the data lets ReadXml in load_config_table rebuild the
                // table with its string columns.
                ds.WriteXml(config_tablefile, System.Data.XmlWriteMode.WriteSchema);
 
                return (true);
            }
            catch
            {
                return (false);
            }
      }

        public static string Configfilename = "cloudconfigfile.xml";

        /// <summary>
        /// Returns false when the file cannot be read, has no config_table, or that table has fewer
        /// than two columns; otherwise each row is applied by name.
        /// </summary>
        public static bool load_config_table()
        {
            string config_tablefile = RefDir() + "\\" + Configfilename;
            
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                ds.ReadXml(config_tablefile, System.Data.XmlReadMode.Auto);
                if (ds.Tables.Count == 0) return (false);


                // Looked up by name, so this must match the table name save_config_table creates.
                System.Data.DataTable config_table = ds.Tables["config_table"];
                if (config_table == null) return (false);
                if (config_table.Columns.Count < 2) return (false);

                for (int row = 0; row < config_table.Rows.Count; row++)
                {
                    System.Data.DataRow dr = config_table.Rows[row];
                    if (dr == null) continue;
                    // This cast sits outside the inner try, so a null or non-string name throws to
                    // the outer catch and the whole load returns false.
                    string cname = (string)dr[0];
                    // A failure on a single value, for example a null in column 1, is swallowed
                    // here so the remaining rows still load.
                    try
                    {
                        string cval = (string)dr[1];
                        cval = cval.Trim();
                        switch (cname)
                        {
                            case "CloudKey":
                                {
                                    CloudKeyTools ckt = new CloudKeyTools();
                                    // Looks the name up in CloudKeys.txt; if nothing matches,
                                    // CloudKey keeps its previous values and those are what get
                                    // copied below.
                                    ckt.SetCurrentKey(cval);

                                    // Runs after SetCurrentKey so these strings reflect the record
                                    // it just selected.
                                    AWSAccessKey = CloudKey.AWSAccessKey;
                                    AWSSecretKey = CloudKey.AWSSecretKey;

                                    break;
                                }
                        }
                    }
                    catch (Exception)
                    {

                    }
                }

            }
            catch
            {
                return (false);
            }

            return(true);

    }


    //=============================================



        public static Random _r = new Random();

    
    }


    /// <summary>
    /// One named key triple; AsFileText and CloudKeyTools.GetKeys share the @#1@/@#2@/@#3@ line
    /// format, so a change to one must be matched in the other.
    /// </summary>
    public class KeyRecord
    {
        public  string KeyName = "";
        public  string AWSAccessKey = "";
        public  string AWSSecretKey = "";

        public KeyRecord()
        {
            KeyName = "";
            AWSAccessKey = "";
            AWSSecretKey = "";
        }

        /// <summary>
        /// Copies all three fields from clonefrom; a null argument throws.
        /// </summary>
        public KeyRecord(KeyRecord clonefrom)
        {
            this.Update(clonefrom);
        }


        public KeyRecord(string name, string accesskey, string secretkey)
        {
            this.Update(name, accesskey, secretkey);
     
        }
 
        public void Update(string name, string accesskey, string secretkey)
        {
            KeyName = name;
            AWSAccessKey = accesskey;
            AWSSecretKey = secretkey;
        }

        public void Update(KeyRecord clonefrom)
        {
            KeyName = clonefrom.KeyName;
            AWSAccessKey = clonefrom.AWSAccessKey;
            AWSSecretKey = clonefrom.AWSSecretKey;
        }


        /// <summary>
        /// Case-insensitive name test done by lowercasing both sides; a null testname throws.
        /// </summary>
        public bool MatchingName(string testname)
        {
            string clname = testname.ToLower();
            string myname = this.KeyName.ToLower();
            return (clname.CompareTo(myname) == 0);
        }

        public string AsFileText
        {
            get
            {
                // Each field is followed by its marker, for example "main@#1@ABC@#2@XYZ@#3@"; a
                // field that itself contains a marker will not parse back correctly.
                return (this.KeyName + "@#1@" + this.AWSAccessKey + "@#2@" + this.AWSSecretKey + "@#3@");
            }
        }

    }


    public class CloudKeyTools
    {
        public CloudKeyTools()
        {

        }


        /// <summary>
        /// Reads CloudKeys.txt and builds one KeyRecord for each line whose markers appear in
        /// order; other lines are skipped without error.
        /// </summary>
        public List<KeyRecord> GetKeys()
        {
            List<KeyRecord> keys = new List<KeyRecord>();

            string keyfilename = @global.RefDir() + "\\CloudKeys.txt";
            List<string> lines = @global.ReadTextListFromFile(keyfilename);
            foreach (string line in lines)
            {
                // The first @#1@ ends the name, while the last @#2@ and last @#3@ are used for the
                // other two fields.
                int p1 = line.IndexOf("@#1@");
                int p2 = line.LastIndexOf("@#2@");
                int p3 = line.LastIndexOf("@#3@");

                // With "main@#1@ABC@#2@XYZ@#3@", p1=4, p2=11 and p3=18, giving the name "main",
                // access Substring(8,3)="ABC" and secret Substring(15,3)="XYZ".
                if (p2>p1 && p3>p2)
                {
                    // A line with no @#1@ has p1 = -1, so Substring(0, -1) throws; the catch skips
                    // that line.
                    try
                    {
                        string kname = line.Substring(0, p1);
                        string acckey = line.Substring(p1 + 4, p2 - (p1 + 4));
                        string secretkey = line.Substring(p2+4 , p3-(p2+4));
                        keys.Add(new KeyRecord(kname , acckey , secretkey));
                    }
                    catch
                    {
                    }
                }
            }
            return (keys);
        }


        /// <summary>
        /// Rewrites CloudKeys.txt from list with one AsFileText line per record, after copying the
        /// existing file to .bak.
        /// </summary>
        public bool SaveKeys(List<KeyRecord> list)
        {
            string keyfilename = @global.RefDir() + "\\CloudKeys.txt";
            try
            {
                if (System.IO.File.Exists(keyfilename))
                {
                    if (System.IO.File.Exists(keyfilename + ".bak")) System.IO.File.Delete(keyfilename + ".bak");
                    System.IO.File.Copy(keyfilename, keyfilename + ".bak");
                    
                }
                // The file is deleted here, so the backup step inside WriteTextListToFile finds no
                // file and leaves the .bak made above untouched.
                System.IO.File.Delete(keyfilename);
             }
            catch
            {
            }

            List<string> lines = new List<string>(list.Count);
            foreach (var key in list)
            {
                lines.Add(key.AsFileText);
            }

            // The result reports only the write; backup and delete errors above are swallowed.
            return (@global.WriteTextListToFile(keyfilename, lines));

        }

        /// <summary>
        /// Reloads every key from disk on each call and copies a match into global.CloudKey; if
        /// several names match, the last one wins, and if none match, nothing changes.
        /// </summary>
        public void SetCurrentKey(string keyname)
        {
            List<KeyRecord> klist = GetKeys();
            foreach (var k in klist)
            {
                if (k.MatchingName(keyname))
                {
                    @global.CloudKey.Update(k);
                    // Stores the name exactly as passed in, which may differ in case from the
                    // matched record's KeyName.
                    @global.AWSKeyName = keyname;

               }
            }
        }


    }
}
