/*
 * Collects the static helpers behind GPS handling: lenient number parsing, UTM zone and
 * false-origin setup, WGS84 datum records, degree–minute–second conversion and display, XML-backed
 * preset lists, NMEA GGA sentence parsing, and Vincenty distance, destination, path-length and
 * area routines on the WGS84 ellipsoid. Coordinate transforms go through one shared Transforms
 * object held in the static field transform, which transform_load builds from projpres.xml and
 * datums.xml in the Reference folder beside the executable. Transform_to_earthcoord and
 * Transform_to_and_from_string use that object directly, so transform_load must run before them,
 * while the other Transform_ wrappers return an empty string or false while it is null. NMEA text
 * enters through process_GPS_line, which splits a sentence and hands its fields to process_GGA to
 * build an EarthCoordinate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Data;

namespace GISRecorder2
{
    public class global_gps
    {
        public static double HUGEVAL = 1e+38;
        #region radial distortion params currently unused

        static public bool use64 = true;
        static public int blocksize = 64;
        /// <summary>
        /// scalefactor is read by the Web Mercator conversions below as the width of the single
        /// zoom-0 tile in TileCoordinate units.
        /// </summary>
        static public int scalefactor = 4;
        static public int blocksize64 = 64;
        static public int scalefactor64 = 4;
        static public int blocksize256 = 256;
        static public int scalefactor256 = 1;

        #endregion

        #region maths functions 
        public static double sqr(double val)
        {
            double x;

            x = val * val;

            return x;
        }
        public static double sqrt(double val)
        {
            return Math.Sqrt(val);
        }
        /// <summary>
        /// Empty text counts as valid because the parse is only attempted on non-empty input; the
        /// invariant culture makes '.' the decimal separator whatever the machine's regional
        /// settings.
        /// </summary>
        public static bool isvaliddouble(string test)
        {
            test.Trim();
            try
            {
                if (!string.IsNullOrEmpty(test))
                {
                    double v = double.Parse(test, System.Globalization.NumberFormatInfo.InvariantInfo);
                }
            }
            catch
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Returns 0 both for empty text and for text that fails to parse, so a genuine zero cannot
        /// be told apart from bad input; the ref overload below reports failure separately.
        /// </summary>
        public static double getdouble(string test)
        {
            double d = 0;
            test.Trim();
            try
            {
                if (!string.IsNullOrEmpty(test))
                {
                    d = double.Parse(test, System.Globalization.NumberFormatInfo.InvariantInfo);
                }
                return d;
            }
            catch
            {

            }

            return 0;
        }
        /// <summary>
        /// Empty text is replaced by "0.0", so it yields true with val 0; invalid text yields false
        /// with val already reset to 0, and only text that passed isvaliddouble reaches the final
        /// parse.
        /// </summary>
        public static bool getdouble(string test, ref double val)
        {
            val = 0;
            test.Trim();
            if (test == "") test = "0.0";
            if (!isvaliddouble(test))
            {
                return false;
            }
            val = double.Parse(test, System.Globalization.NumberFormatInfo.InvariantInfo);
            return true;
        }
        /// <summary>
        /// Parses with the current culture, unlike the double helpers, and returns 0 for empty or
        /// invalid text.
        /// </summary>
        public static int getint(string test)
        {
            test.Trim();
            if (!isvalidint(test))
            {
                return 0;
            }

            return int.Parse(test);
        }
        /// <summary>
        /// Unlike isvaliddouble, empty text is rejected here, which is what makes blank integer
        /// fields fail in process_GGA.
        /// </summary>
        public static bool isvalidint(string test)
        {
            test.Trim();
            try
            {
                if (string.IsNullOrEmpty(test))
                {
                    return false;
                }

                int v = int.Parse(test);
            }

            catch
            {
                return false;
            }

            return true;
        }



        #endregion

        #region UTM constructor functions
        public static double DegreesToRadians(double degs)
        {
            return (degs * Math.PI) / 180.0;
        }
        public static double RadiansToDegrees(double Rads)
        {
            return (Rads * 180.0) / Math.PI;
        }

        /// <summary>
        /// Spherical Web Mercator (EPSG:3857, R = 6378137): metres east and north of 0,0 from the
        /// zoom-0 tile position, whose one tile (scalefactor units) spans 2 pi R.
        /// </summary>
        public static coord convert_from_LLA_to_ENL_google(EarthCoordinate ec)
        {
            // span is the equatorial circumference, about 40,075,016.7 m; x runs from -span/2 at
            // the tile's west edge to +span/2 at its east edge, and because rows grow southward y
            // is 0.5 minus the row fraction.
            double span = 2 * Math.PI * 6378137.0;
            TileCoordinate tc = new TileCoordinate(ec, 0);
            return new coord((tc.column / scalefactor - 0.5) * span, (0.5 - tc.row / scalefactor) * span, 0);
        }

        public static EarthCoordinate convert_from_ENL_to_LLA_google(coord google)
        {
            double span = 2 * Math.PI * 6378137.0;
            // Inverts the mapping above: x/span + 0.5 is the fraction across the tile and 0.5 -
            // y/span the fraction down it, each scaled back by scalefactor before TileCoordinate
            // turns them into latitude and longitude.
            return new TileCoordinate(scalefactor * (0.5 + google.x / span), scalefactor * (0.5 - google.y / span), 0).EarthCoord();
        }

        /// <summary>
        /// Fills UTM parameters from the zone and segment already in pset; returns false for a null
        /// pset or a negative zone or segment. Segments 1 to 10 are treated as southern and get the
        /// 10,000,000 m false northing, matching GetUTMData, where segment 11 starts at latitude 0.
        /// </summary>
        public static bool GetUTMDataByZone(preset pset)
        {
            if (pset == null) return false;
            if (pset.zone < 0 || pset.segment < 0) return false;
            if (pset.segment > 10) pset.fn = 0; else pset.fn = 10000000;
            pset.fe = 500000.0;  //500km false easting at the central meridian
            pset.sf = 0.9996;     //scale factor 0.9996m     
            // Central meridian in degrees: zone 30 gives 3 + 174 - 180 = -3, zone 31 gives +3.
            double cml = 3 + 6 * (pset.zone - 1) - 180; //Central Meridian      
            pset.cml = DegreesToRadians(cml);
            pset.ol = 0; //phi "centre of projection lat" not used for Transverse Mercator        
            return true;
        }
        
        //in the northern hemisphere the northings and eastings (of the central meridian) are both about 500km
        //in the southern hemisphere false eastings are the same as the northern I believe
        //but false northings are but are 10000Km or 10 Million metres
        public static bool GetUTMData(EarthCoordinate e, ref preset pset)
        {
            // The sign of lat decides the false northing.
            if (e.lat >= 0) pset.fn = 0; else pset.fn = 10000000;
            pset.fe = 500000;  //500km false easting at the central meridian
            pset.sf = 0.9996;     //scale factor 0.9996m     
            double latdeg = e.lat;
            double londeg = e.lon;
            pset.ol = 0;      //phi "centre of projection lat" not used for Transverse Mercator        
            double cml;   //Central Meridian        
            double dpz;
            // Zones are 6 degrees wide counted eastward from 180 W: longitude -2.2 gives dpz
            // 177.8, truncated to 177, zone 1 + 177/6 = 30 by integer division, central meridian
            // -3 degrees.
            dpz = londeg + 180;
            int i = (int)dpz;
            pset.zone = 1 + i / 6;
            cml = 3 + 6 * (pset.zone - 1) - 180;
            pset.cml = DegreesToRadians(cml);

            double dsz;

            // Latitude bands are 8 degrees wide from 80 S: latitude 53.1 gives 133.1, truncated to
            // 133, segment 1 + 16 = 17; latitudes below -80 get segment 1 and any result above 20
            // is held at 20.
            dsz = latdeg + 80;

            if (dsz < 0)
                pset.segment = 1;
            else
            {
                i = (int)dsz;
                pset.segment = 1 + i / 8;
                if (pset.segment > 20) pset.segment = 20;
            }
            return true;
        }
        #endregion

        #region datum functions
        //defines the datum for the transform to UTM required by most arable mobile phone systems..

        public static datum DefineWGS84Ellipsoid()
        {
            datum d = new datum("WGS84");

            d.dx = 0;
            d.dy = 0;
            d.dz = 0;

            d.a_axis = 6378137; /*wgs84 a_axis in metres */
            d.e_squared = 0.00669437999014; /*wgs84 e_squared */
            d.a = d.a_axis;
            d.e = Math.Sqrt(d.e_squared);

            // Flattening and semi-minor axis are derived from e squared: f = 1 - sqrt(1 -
            // 0.00669437999014) ≈ 0.0033528, b = (1 - f)·a ≈ 6,356,752.3 m.
            d.f = (1.0 - Math.Sqrt(1.0 - d.e_squared));
            d.b = (1.0 - d.f) * d.a;
            return d;
        }

        public static datum DefineWGS84Spheroid()
        {
            datum d = new datum("WGS84Spheroid");

            d.dx = 0;
            d.dy = 0;
            d.dz = 0;

            d.a_axis = 6371009; /*wgs84 spheroid radius of authalic sphere ( this sphere has same surface area as ellipsoid ellipsoid/spheroid*/
            d.e_squared = 0.00669437999014; /*wgs84 e_squared */
            d.a = d.a_axis;
            // With e and f at 0 this is a sphere, so b below equals a.
            d.e = 0;

            d.f = 0;
            d.b = (1.0 - d.f) * d.a;
            return d;
        }

        #endregion

        #region DMS functions
        public static double ConvertToRadians(int D, int M, double S)
        {
            double dangle = ConvertToDegrees(D, M, S);
            return DegreesToRadians(dangle);
        }
        /// <summary>
        /// Works on the magnitude and puts the sign back on D only. Example: -2.20792 degrees gives
        /// D 2, minutes 0.20792·60 = 12.4752 so M 12, seconds 0.4752·60 = 28.512, then D becomes
        /// -2. Angles between -1 and 0 therefore come back with D 0 and no sign.
        /// </summary>
        public static void ConvertToDMS(out int D, out int M, out double S, double angle, bool israd)
        {
            bool isnegative;
            if (angle < 0) isnegative = true; else isnegative = false;
            // An angle given in radians is converted to degrees keeping its sign, so radian and
            // degree input are both made positive by the negation below.
            if (israd) angle = RadiansToDegrees(angle);

            if (isnegative) angle = -angle;
            D = (int)angle;
            angle -= D;
            angle = 60.0 * angle;
            M = (int)angle;
            angle -= M;
            S = 60.0 * angle;


            // Seconds that would show as 60 are carried: 10.9999999999 degrees gives D 10, M 59, S
            // ≈ 59.9999996, which becomes D 11, M 0, S 0; D wraps from 360 to 0.
            if (S >= 59.999999)
            {
                S = 0;
                M++;
                if (M == 60)
                {
                    M = 0;
                    D++;
                    if (D == 360) D = 0;
                }
            }


            if (isnegative) D = -D;
        }
        /// <summary>
        /// Only the sign of D decides the sign of the result, with M and S then taken as
        /// magnitudes: (-2, 12, 28.512) gives -(2 + 0.2 + 0.00792) = -2.20792. When D is 0 the
        /// signs of M and S are used as given.
        /// </summary>
        public static double ConvertToDegrees(int D, int M, double S)
        {

            //return decimal degrees
            bool isnegative;
            double dd = 0;
            if (D < 0)
            {
                D = Math.Abs(D);
                M = Math.Abs(M);
                S = Math.Abs(S);
                isnegative = true;
            }
            else isnegative = false;
            dd = M;
            dd = D + dd / 60.0 + S / 3600.0;
            if (isnegative) dd = -dd;
            return dd;
        }
        /// <summary>
        /// The hemisphere letter comes from the sign of D alone, and seconds are written with four
        /// decimals in the current culture, so (-2, 12, 28.512, false) gives "2 12 28.5120 W".
        /// </summary>
        public static string Display_DMS(int D, int M, double S, bool islat)
        {
            string s = "";
            bool isS = false;
            if (D < 0) isS = true;
            D = Math.Abs(D);
            string ds = D.ToString().Trim();
            string ms = M.ToString().Trim();
            string ss = S.ToString("F4").Trim();

            string pm = "";
            if (islat)
            {
                pm = isS == true ? "S" : "N";
            }
            else
            {
                pm = isS == true ? "W" : "E";
            }
            s = ds + " " + ms + " " + ss + " " + pm;


            return s;
        }

        public static string Display_DMS(double decdeg, bool islat)
        {
            string s = "";
            int D = 0, M = 0;
            double S = 0.0;
            ConvertToDMS(out D, out M, out S, decdeg, false);
            s = Display_DMS(D, M, S, islat);
            // ConvertToDMS drops the sign when D is 0, so for inputs between -1 and 0 the trailing
            // letter is swapped: longitude -0.5 first reads "0 30 0.0000 E" and becomes "0 30
            // 0.0000 W".
            if (decdeg < 0 && D == 0) s = s.Substring(0, s.Length - 1) + (islat ? "S" : "W");
            return s;
        }

        #endregion

        #region read and write XML files
        public static DataTable get_datatable_from_file(string listfile)
        {
            string msg = "";
            // Returns null when the XML file is absent or any load step throws; in the throw case
            // a message box reports the step last recorded in msg.
            if (!(File.Exists(listfile))) return null;
            try
            {
                DataTable dt = new DataTable();

                //make the schema filename by  
                //replacing the last ".xml" with ".xsd
                //this should work for .../source/abc.xml
                string schemafile = Path.ChangeExtension(listfile, ".xsd");
                msg = "loading up schemafile: " + schemafile;
                // The .xsd beside the file is read first so the table has its columns and types
                // before ReadXml fills the rows; a missing schema ends in the catch.
                dt.ReadXmlSchema(schemafile);
                msg = "loading up XMLfile: " + listfile;
                dt.ReadXml(listfile);

                return dt;
            }
            catch (Exception e)
            {
                MessageBox.Show(" Exception encountered: " + e.Message + " when trying to load the file: " + msg);
                return null;
            }
        }
        #endregion read and write

        #region GIS stuff

        /// <summary>
        /// Reads projpres.xml afresh on every call and returns column 2 of each row in file order,
        /// duplicates included; an unreadable file gives an empty list.
        /// </summary>
        public static List<string> get_preset_list()
        {

            List<string> v = new List<string>();
            string str = RefDir() + "\\projpres.xml";
            DataTable dt = get_datatable_from_file(str);
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    string c = (string)row[2];
                    v.Add(c);
                }
            }
            return v;
        }
        /// <summary>
        /// Distinct column 0 values in first-seen order.
        /// </summary>
        public static List<string> get_preset_Countries()
        {
            List<string> v = new List<string>();
            string str = RefDir() + "\\projpres.xml";
            DataTable dt = get_datatable_from_file(str);
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    string c = (string)row[0];
                    if (!v.Contains(c)) v.Add(c);
                }
            }
            return v;
        }
        /// <summary>
        /// Distinct non-empty column 1 values from rows whose column 0 equals Country, in
        /// first-seen order.
        /// </summary>
        public static List<string> get_preset_States(string Country)
        {
            List<string> v = new List<string>();
            string str = RefDir() + "\\projpres.xml";
            DataTable dt = get_datatable_from_file(str);
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    string c = (string)row[0];
                    string s = (string)row[1];
                    if ((Country == c) && (!v.Contains(s)) && (s != "")) v.Add(s);
                }
            }
            return v;
        }
        /// <summary>
        /// Distinct non-empty column 2 values from rows whose column 0 equals Country and column 1
        /// equals State.
        /// </summary>
        public static List<string> get_preset_Country_States(string Country, string State)
        {
            List<string> v = new List<string>();
            string str = RefDir() + "\\projpres.xml";
            DataTable dt = get_datatable_from_file(str);
            if (dt != null)
            {
                foreach (DataRow row in dt.Rows)
                {
                    string c = (string)row[0];
                    string s = (string)row[1];
                    string p = (string)row[2];
                    if ((Country == c) && (State == s) && (!v.Contains(p)) && (p != "")) v.Add(p);
                }
            }
            return v;
        }

        //directory data

        public static string AppDir()
        {
            // Directory of the executing assembly's first module; RefDir and the preset and datum
            // paths are built on it.
            string tpath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            return tpath;
        }
        public static string RefDir()
        {
            string tpath = AppDir() + "\\Reference";

            return tpath;
        }

        public static string presetlistfile = "";
        public static string datumlistfile = "";
        public static string presetused = "";
        public static string datumused = "";

        public static Transforms transform = null;

        /// <summary>
        /// Replaces the shared transform from the preset and datum files in the Reference folder
        /// and records which preset and datum were asked for; an empty datum name selects the
        /// constructor that takes no datum name.
        /// </summary>
        public static void transform_load(string preset, string datum)
        {
            presetlistfile = RefDir() + "\\projpres.xml";
            datumlistfile = RefDir() + "\\datums.xml";
            presetused = preset;
            datumused = datum;

            if (datumused.Length > 0)
            {
                transform = new Transforms(presetlistfile, presetused, datumlistfile, datumused);
            }
            else
            {
                transform = new Transforms(presetlistfile, presetused, datumlistfile);
            }

        }
        public static void transform_load(string preset)
        {
            transform_load(preset, "");
        }
        /// <summary>
        /// Returns true once transform_load has returned.
        /// </summary>
        public static bool Transform_change(string preset_name)
        {

            transform_load(preset_name);
            return true;
        }
        public static string Transform_enlstring(EarthCoordinate ec)
        {
            if (transform == null) return "";
            return transform.get_enlstring_from_wgs84_lla_to_enl(ec);
        }
        /// <summary>
        /// ec is replaced with a fresh 0,0,0 coordinate before the conversion writes into it.
        /// </summary>
        public static bool Transform_to_earthcoord(ref EarthCoordinate ec, coord c)
        {
            ec = new EarthCoordinate(0, 0, 0);
            return transform.from_enl_to_wgs84_lla(ref ec, c);
        }
        public static bool Transform_to_coord(EarthCoordinate ec, ref coord c)
        {
            c = new coord(0, 0, 0);
            if (transform == null) return false;
            return transform.from_wgs84_lla_to_enl(ec, ref c);
        }

        /// <summary>
        /// Converts to grid coordinates and straight back, then formats like
        /// Transform_to_DMSstring, so the text shows the coordinate after the round trip; an empty
        /// string means either direction failed.
        /// </summary>
        public static string Transform_to_and_from_string(EarthCoordinate ec)
        {
            coord c = new coord(0, 0, 0);
            EarthCoordinate ecnew = new EarthCoordinate(0, 0, 0);
            string strdat = "";
            if (!(transform.from_wgs84_lla_to_enl(ec, ref c))) return strdat;
            if (!(transform.from_enl_to_wgs84_lla(ref ecnew, c))) return strdat;
            string strlat = Display_DMS(ecnew.lat, true);
            string strlon = Display_DMS(ecnew.lon, false);
            string stralt = ecnew.alt.ToString("F3", global.format);
            strdat = strlat + ", " + strlon + ", " + stralt;
            return strdat;
        }
        public static bool Transform_test()
        {
            if (transform == null) return false;
            transform.test_enl_to_wgs84();
            return true;
        }
        /// <summary>
        /// Formats latitude and longitude as DMS and altitude to three decimals with global.format;
        /// no transform is involved.
        /// </summary>
        public static string Transform_to_DMSstring(EarthCoordinate ec)
        {
            string strdat = "";
            string strlat = Display_DMS(ec.lat, true);
            string strlon = Display_DMS(ec.lon, false);
            string stralt = ec.alt.ToString("F3", global.format);
            strdat = strlat + ", " + strlon + ", " + stralt;
            return strdat;
        }
        /// <summary>
        /// Holds a text script chosen by the user; the constructor opens the file dialog at once,
        /// and valid records only whether a file was picked, not whether it held any lines.
        /// </summary>
        public class GPSscript
        {
            private string path = "";
            private List<string> lines = new List<string>();
            private int counter = 0;

            public bool valid = false;

            public GPSscript()
            {
                valid = select_script();
            }

            private void load_script(string path)
            {
                this.path = path;
                lines = global_gps.ReadTextListFromFile(path);
                if (lines.Count == 0)
                {
                    MessageBox.Show("Unable to either read the file: " + path + " or the file does not hold a script");
                }
            }
            /// <summary>
            /// Returns lines in order and wraps back to the first after the last, so a three-line
            /// script yields 0, 1, 2, 0, and so on; each line carries the trailing carriage return
            /// added by ReadTextListFromFile, and an empty script gives an empty string.
            /// </summary>
            public string get_next_line
            {
                get
                {
                    if (lines.Count == 0) return "";
                    string line = lines[counter++];
                    if (counter >= lines.Count) counter = 0;
                    return line;

                }
            }

            public bool select_script()
            {

                OpenFileDialog opendia = new OpenFileDialog();

                opendia.Filter = "TXT Data (*.txt)|*.txt";
                opendia.FilterIndex = 0;


                if (opendia.ShowDialog() == DialogResult.OK)
                {
                    load_script(opendia.FileName);
                    return true;
                }
                return false;


            }
        }

        #endregion GPS

        #region GPS NMEA parser part 1 parse the NMEA files to a latitude and longitude in decimal degrees
        // and an altitude in metres 
        // example data: 
        //$GPGGA,120154.876,5308.119,N,00212.4751,W,1,03,4.83,-3,M,,,,*29
        //$GPGGA       120154.876    5308.119   N  00212.4751W      1 03      4.83 -3 M *29
        //$GPGGARMC	,120211.32,A,5307.693,N,00212.5125,W,0.4,183.90,160509,,,A*46
        //$GPGSA - satelite data
        //$GPGSV	-  satelite data
        //	so we are interested in only $GPGGA and $GPRMC
        //1 is lat
        //2 is letter N or S
        //3 is lon
        //4 is letter E or W
        //The .nmea files follow what NMEA says in its documentation:
        //          1   2   3    4   5    6   7    8   9    10   1112        13
        // $GPGGA,015540,5213.239,N,00009.061,E,1,06,1.5,1.174,M,46.889,M,,*4A
        // 

        public static bool NMEA_lat(string latstring, ref double lat_in_degrees)
        {
            lat_in_degrees = 0;
            double deg = 0;
            double mins = 0;
            // Latitude is ddmm.mmm: the first two characters are degrees and the rest minutes, so
            // "5308.119" gives 53 + 8.119/60 ≈ 53.13532. The result is unsigned; process_GGA
            // applies the hemisphere.
            if (latstring.Length < 4) return false;
            string dstring = latstring.Substring(0, 2);
            string mstring = latstring.Substring(2);

            if (!(getdouble(dstring, ref deg))) return false;
            if (!(getdouble(mstring, ref mins))) return false;
            deg = deg + mins / 60.0;
            lat_in_degrees = deg;
            return true;
        }

        // $GPGGA,015540,5213.239,N,00009.061,E,1,06,1.5,1.174,M,46.889,M,,*4A
        // 
        public static bool NMEA_lon(string lonstring, ref double lon_in_degrees)
        {
            lon_in_degrees = 0;
            double deg = 0;
            double mins = 0;
            // Longitude uses three degree digits: "00212.4751" gives 2 + 12.4751/60 ≈ 2.207918.
            if (lonstring.Length < 5) return false;
            string dstring = lonstring.Substring(0, 3);
            string mstring = lonstring.Substring(3);

            if (!(getdouble(dstring, ref deg))) return false;
            if (!(getdouble(mstring, ref mins))) return false;
            deg = deg + mins / 60.0;
            lon_in_degrees = deg;
            return true;
        }
        public static bool NMEA_alt(string altstring, ref double alt_in_metres)
        {
            alt_in_metres = 0;
            double alt = 0;

            // An empty altitude string is read as 0 and accepted.
            if (!(getdouble(altstring, ref alt))) return false;

            alt_in_metres = alt;
            return true;
        }
        /// <summary>
        /// Maps N or E to 1 and S or W to -1 in either case; anything else, including a longer
        /// string, gives 0, which process_GGA treats as a rejected sentence.
        /// </summary>
        public static int NMEA_dir(string direction)
        {
            if (direction.Length != 1) return 0;
            char newc = direction[0];
            if (newc == 'n' || newc == 'N' || newc == 'e' || newc == 'E') return 1;
            if (newc == 's' || newc == 'S' || newc == 'w' || newc == 'W') return -1;
            return 0;
        }

        /// <summary>
        /// Needs at least 13 fields and a first field containing GGA. With
        /// "$GPGGA,015540,5213.239,N,00009.061,E,1,06,1.5,1.174,M,46.889,M,,*4A" the result is
        /// latitude 52 + 13.239/60 ≈ 52.22065, longitude 9.061/60 ≈ 0.151017 east and altitude
        /// 1.174 from field 9.
        /// </summary>
        public static bool process_GGA(string[] element, ref EarthCoordinate earth)
        {

            earth = new EarthCoordinate(0, 0, 0);
            if (element.Length < 13) return false;
            if (element[0].IndexOf("GGA") < 0) return false;
            string strtime = element[1];

            double lat = 0;
            double lon = 0;
            double altwgs84 = 0;
            double altcorrection = 0;

            if (!(NMEA_lat(element[2], ref lat))) return false;
            int dirsign = NMEA_dir(element[3]);
            if (dirsign == 0) return false;
            lat = lat * dirsign;

            if (!(NMEA_lon(element[4], ref lon))) return false;
            dirsign = NMEA_dir(element[5]);
            if (dirsign == 0) return false;
            lon = lon * dirsign;


            // Fix quality and satellite count must be integers and fields 8 and 9 must parse, or
            // the sentence is rejected; an empty field 8 or 9 passes as 0 because isvaliddouble
            // accepts empty text.
            if (!(global_gps.isvalidint(element[6]))) return false;
            int fixquality = global_gps.getint(element[6]);


            if (!(global_gps.isvalidint(element[7]))) return false;
            int visiblesats = global_gps.getint(element[7]);

            if (!(global_gps.isvaliddouble(element[8]))) return false;
            double HorzDilution = global_gps.getdouble(element[8]);

            if (!(global_gps.isvaliddouble(element[9]))) return false;
            altwgs84 = global_gps.getdouble(element[9]);

            double geoidalheightwgs84 = 0;

            // Field 11 is optional; if it does not parse, the geoid height stays 0.
            if (global_gps.isvaliddouble(element[11])) geoidalheightwgs84 = global_gps.getdouble(element[11]);

            double Hmsl = altwgs84 + geoidalheightwgs84;

            altwgs84 -= altcorrection;

            Hmsl -= altcorrection;

            // The coordinate keeps the field 9 altitude; altcorrection is 0, so the subtractions
            // above leave it unchanged.
            earth = new EarthCoordinate(lat, lon, altwgs84);
            return true;
        }
        /// <summary>
        /// Splits on commas only, so the checksum stays inside the last field, and rejects lines
        /// with fewer than 13 fields before the GGA check.
        /// </summary>
        public static bool process_GPS_line(string line, ref EarthCoordinate earth)
        {
            earth = new EarthCoordinate(0, 0, 0);
            char[] sep = { ',' };

            string[] element = line.Split(sep);
            if (element.Length < 13) return false;
            return process_GGA(element, ref earth);
        }

        /// <summary>
        /// Each line is trimmed and then given a trailing carriage return; a missing file gives an
        /// empty list, and a read error keeps whatever lines were read before it.
        /// </summary>
        public static List<string> ReadTextListFromFile(string fname)
        {
            string crchar = Convert.ToString('\r');
            List<string> linelist = new List<string>();
            linelist.Clear();
            string str = fname;
            if (!(File.Exists(str)))
            {
                return linelist;
            }
            string text;

            try
            {
                using (StreamReader sr = new StreamReader(str))
                {
                    while ((text = sr.ReadLine()) != null)
                    {
                        text = text.Trim();
                        text += crchar;
                        linelist.Add(text);
                    }

                    sr.Close();
                }
            }
            catch (Exception)
            {
            }
            return linelist;
        }
        #endregion

        #region coord functions
        /// <summary>
        /// Uses the distance and the start bearing in degrees from distVincenty to place cb on a
        /// local east/north plane around corigin; coincident points give distance 0 and so (0, 0),
        /// and a pair that fails to converge gives NaN components.
        /// </summary>
        public static coord convert_to_cartesian(EarthCoordinate corigin, EarthCoordinate cb)
        {
            double brng1 = 0;
            double brng2 = 0;

            double dist = distVincenty(corigin, cb, false, ref brng1, ref brng2);

            double x = dist * @global.sin_degree(brng1);
            double y = dist * @global.cos_degree(brng1);

            coord c = new coord(x, y, 0);
            return c;
        }
        public static double get_cartesian_distance(EarthCoordinate ca, EarthCoordinate cb)
        {
            double brng1 = 0;
            double brng2 = 0;

            double dist = global_gps.distVincenty(ca, cb, false, ref brng1, ref brng2);
            return dist;
        }


        public static double get_latitude_change(EarthCoordinate ecorigin, double metres)
        {
            // Moves due north (bearing 0) by the given distance on the ellipsoid and returns only
            // the latitude difference in degrees.
            EarthCoordinate ec = destVincenty(ecorigin, 0, metres, false);

            return (ec.latdeg - ecorigin.latdeg);

        }
        #endregion

        #region REGIONDATA VECTOR functions
        /// <summary>
        /// Vincenty direct solution: from a start point, a bearing in degrees and a distance in
        /// metres, it finds the destination. is_spherical swaps the WGS-84 ellipsoid for a sphere
        /// of radius 6,371,009 m with zero flattening. Altitude is copied from the start point.
        /// </summary>
        public static EarthCoordinate destVincenty(EarthCoordinate ec1, double brng, double dist, bool is_spherical)
        {
            double a = 6378137, b = 6356752.3142, f = 1 / 298.257223563;  // WGS-84 ellipsoid params

            if (is_spherical == true)
            {
                //http://gis.stackexchange.com/questions/160/haversine-distance-measurement-accuracy-in-openlayers
                //Earth's mean radius = 6,371.009 kilometres (3,958.761 mi; 3,440.069 nmi)
                a = 6371009;
                b = 6371009;
                f = 0;  // spherical "flattening"
            }

            double cddist = dist;
            double brng2 = DegreesToRadians(brng);
            double sa = Math.Sin(brng2);
            double ca = Math.Cos(brng2);

            double tU1 = (1 - f) * Math.Tan(ec1.latrad);
            double cU1 = 1 / Math.Sqrt((1 + tU1 * tU1)), sU1 = tU1 * cU1;
            double s1 = Math.Atan2(tU1, ca);
            double sa1, ca1;

            sa1 = cU1 * sa;
            ca1 = 1 - sa1 * sa1;

            double u2, aa, ab;

            u2 = ca1 * (a * a - b * b) / (b * b);
            aa = 1 + u2 / 16384 * (4096 + u2 * (-768 + u2 * (320 - 175 * u2)));
            ab = u2 / 1024 * (256 + u2 * (-128 + u2 * (74 - 47 * u2)));

            double x, sig, cos2m = 0;
            // The first estimate of the angular distance sigma is s/(b·A); sig starts at 2π so the
            // loop is entered, and each pass refines sigma until it moves by no more than 1e-12
            // radians.
            x = cddist / (b * aa);
            sig = 2 * Math.PI;

            double sin = 0, cos = 0;
            while (Math.Abs(x - sig) > 1e-12)
            {
                cos2m = Math.Cos(2 * s1 + x);
                sin = Math.Sin(x);
                cos = Math.Cos(x);
                double d = ab * sin * (cos2m + ab / 4 * (cos * (-1 + 2 * cos2m * cos2m) -
                    ab / 6 * cos2m * (-3 + 4 * sin * sin) * (-3 + 4 * cos2m * cos2m)));
                sig = x;
                x = cddist / (b * aa) + d;

            }


            double st1 = sU1 * sin - cU1 * cos * ca;

            // l2 is the destination latitude in radians and cd the longitude change, found by
            // correcting the auxiliary-sphere longitude l for flattening.
            double l2 = Math.Atan2(sU1 * cos + cU1 * sin * ca, (1 - f) * Math.Sqrt(sa1 * sa1 + st1 * st1));

            double l = Math.Atan2(sin * sa, cU1 * cos - sU1 * sin * ca);
            double ccc = f / 16 * ca1 * (4 + f * (4 - 3 * ca1));
            double cd = l - (1 - ccc) * f * sa1 * (x + ccc * sin * (cos2m + ccc * cos * (-1 + 2 * cos2m * cos2m)));
            double cdd = Math.Atan2(sa1, -st1);

            EarthCoordinate ec = new EarthCoordinate(0, 0, 0);

            ec.latrad = l2;
            ec.lonrad = ec1.lonrad + cd;
            ec.alt = ec1.alt;

            return ec;
        }
        /// <summary>
        /// Vincenty inverse solution: geodesic distance in metres between two points, with the
        /// start and end bearings returned through the ref parameters in degrees from -180 to 180.
        /// </summary>
        public static double distVincenty(EarthCoordinate ec1, EarthCoordinate ec2, bool is_spherical, ref double bearing_start, ref double bearing_end)
        {

            bearing_end = bearing_start = 0;
            double a = 6378137, b = 6356752.3142, f = 1 / 298.257223563;  // WGS-84 ellipsoid params

            if (is_spherical == true)
            {
                //http://gis.stackexchange.com/questions/160/haversine-distance-measurement-accuracy-in-openlayers
                //Earth's mean radius = 6,371.009 kilometres (3,958.761 mi; 3,440.069 nmi)
                a = 6371009;
                b = 6371009;
                f = 0;  // spherical "flattening"
            }

            double L = ec2.lonrad - ec1.lonrad;

            double U1 = Math.Atan((1 - f) * Math.Tan(ec1.latrad));
            double U2 = Math.Atan((1 - f) * Math.Tan(ec2.latrad));

            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1);
            double sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);

            double lambda = L, lambdaP;
            double iterLimit = 100, sinLambda = 1, cosLambda = 0, sinSigma = 0, cosSigma = 0, sigma = 0;
            double sinAlpha = 0, cosSqAlpha = 0;
            double c;
            double cos2SigmaM;
            do
            {
                sinLambda = Math.Sin(lambda); cosLambda = Math.Cos(lambda);
                sinSigma = Math.Sqrt((cosU2 * sinLambda) * (cosU2 * sinLambda) +
                (cosU1 * sinU2 - sinU1 * cosU2 * cosLambda) * (cosU1 * sinU2 - sinU1 * cosU2 * cosLambda));
                // Coincident points return 0 at once, with both bearings left at 0.
                if (sinSigma == 0) return 0;  // co-incident points

                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
                cosSqAlpha = 1 - sinAlpha * sinAlpha;
                cos2SigmaM = cosSigma - 2 * sinU1 * sinU2 / cosSqAlpha;

                if (Double.IsNaN(cos2SigmaM)) cos2SigmaM = 0;  // equatorial line: cosSqAlpha=0 (6)
                c = f / 16 * cosSqAlpha * (4 + f * (4 - 3 * cosSqAlpha));
                lambdaP = lambda;
                lambda = L + (1 - c) * f * sinAlpha * (sigma + c * sinSigma *
                       (cos2SigmaM + c * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));


                // Iterates lambda until it changes by at most 1e-12 radians or 100 passes are
                // used; running out leaves iterLimit at 0, which makes the method return NaN, as
                // can happen for nearly antipodal points.
                if ((Math.Abs(lambda - lambdaP) > 1e-12) && (--iterLimit > 0)) continue;
                break;
            } while (true);


            if (iterLimit == 0) return Double.NaN;  // formula failed to converge

            double u2, aa, ab, deltaSigma, s;
            // Series coefficients A and B come from u squared and give the distance s = b·A·(sigma
            // - deltaSigma).
            u2 = cosSqAlpha * (a * a - b * b) / (b * b);
            aa = 1 + u2 / 16384 * (4096 + u2 * (-768 + u2 * (320 - 175 * u2)));
            ab = u2 / 1024 * (256 + u2 * (-128 + u2 * (74 - 47 * u2)));
            deltaSigma = ab * sinSigma * (cos2SigmaM + ab / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM) -
                ab / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));
            s = b * aa * (sigma - deltaSigma);

            double d2, d3;
            d2 = Math.Atan2(cosU2 * sinLambda, cosU1 * sinU2 - sinU1 * cosU2 * cosLambda);
            d3 = Math.Atan2(cosU1 * sinLambda, -sinU1 * cosU2 + cosU1 * sinU2 * cosLambda);
            bearing_start = RadiansToDegrees(d2);
            bearing_end = RadiansToDegrees(d3);
            return s;

        }
        /// <summary>
        /// Path length as the sum of consecutive legs; fewer than two points give 0, and a leg that
        /// fails to converge makes the total NaN.
        /// </summary>
        public static double distVincenty(List<EarthCoordinate> elist)
        {
            if (elist.Count < 2) return 0;
            double tot = 0;

            for (int i = 1; i < elist.Count; i++)
            {
                double brng1 = 0, brng2 = 0;
                double dist = distVincenty(elist[i - 1], elist[i], false, ref brng1, ref brng2);
                tot = tot + dist;
            }
            return tot;
        }
        /// <summary>
        /// Builds a planar polygon by chaining each leg's east and north components from (0, 0),
        /// after converting the start bearing with global.ConvertToMathsAngle, then takes its area
        /// from global.CalculateArea. Fewer than three points give 0.
        /// </summary>
        public static double areaVincenty(List<EarthCoordinate> elist)
        {
            if (elist.Count < 3)
                return 0;
            List<coord> clist = new List<coord>();
            clist.Add(new coord(0, 0, 0));


            double tot = 0;

            for (int i = 1; i < elist.Count; i++)
            {
                double brng1 = 0, brng2 = 0;
                double dist = distVincenty(elist[i - 1], elist[i], false, ref brng1, ref brng2);
                double mathsangle = global.ConvertToMathsAngle(brng1);

                double dist_east = global.cos_degree(mathsangle) * dist;
                double dist_north = global.sin_degree(mathsangle) * dist;

                coord c = new coord(clist[i - 1].x + dist_east, clist[i - 1].y + dist_north, 0);
                clist.Add(c);

            }

            tot = global.CalculateArea(clist);
            return tot;
        }

        #endregion
    }
}
