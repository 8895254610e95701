/*
 * Helpers for handling GPS positions: they read GGA sentences from NMEA text, convert between
 * decimal degrees and degree-minute-second values, fill UTM zone parameters, and measure or step
 * along the WGS84 ellipsoid with Vincenty's formulas. Scripted input comes from GPSscript, which
 * loads a text file through ReadTextListFromFile and hands its lines out in a loop for
 * process_GPS_line to parse. Grid conversions share the static transform, which transform_load or
 * Transform_change builds from projpres.xml and datums.xml in the reference directory.
 * set_utm_zone must then copy it into current_utm_transform before Transform_to_current_utm can
 * use it. The preset list methods reread projpres.xml on each call through
 * get_datatable_from_file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Reflection;

    
namespace AmazonSimpleDBExample
{
    public class global_gps
    {
        #region Multimaps Positionslib
        public  static double HUGEVAL=1e38;
        //*********************** list of variables **********************
        public static bool use64 = true;
        /// <summary>
        /// blocksize and scalefactor start with the same values as the 64 pair, and use64 starts
        /// true.
        /// </summary>
        public static int blocksize = 64;	// for autoregressive filter
        public static int scalefactor = 4;	// deg of larger block in units of blocksize
        public static int blocksize64 = 64;
        public static int scalefactor64 = 4;
        public static int blocksize256 = 256;
        public static int scalefactor256 = 1;

        //************************** GPSscript  ************

        public class GPSscript
        {
            /// <summary>
            /// Index of the line that get_next_line returns next; it goes back to zero after the
            /// last line.
            /// </summary>
            private int counter;
            private string path = "";
            public bool valid;
            /// <summary>
            /// Filled by load_script; each entry is a trimmed file line with a carriage return
            /// added to its end.
            /// </summary>
            private List<string> lines = new List<string>();

            /// <summary>
            /// Building a GPSscript shows a file dialog at once; valid is false when the user
            /// cancels, and then lines stays empty, so get_next_line returns "".
            /// </summary>
            public GPSscript()
            {
                valid = select_script();
            }

            private void load_script(string path)
            {
                this.path = path;
                lines = ReadTextListFromFile(path);

                // An empty list covers a missing file, a read error and a file with no lines
                // alike, because ReadTextListFromFile returns an empty list in all three cases.
                if (lines.Count == 0)
                    MessageBox.Show("Unable to either read the file: " + path + " or the file does not hold a script");
            }


            public string get_next_line
            {
                get
                {
                    if (lines.Count == 0)
                        return "";

                    // Reads first and then advances, so the wrap check below leaves counter
                    // pointing at a valid index for the next call.
                    string val = lines[counter++];
                    if (counter >= lines.Count)
                        counter = 0;

                    return val;
                }
            }

            /// <summary>
            /// Can be called again to load another script; when the dialog is cancelled, the script
            /// already loaded stays in place and the method returns false.
            /// </summary>
            public bool select_script()
            {
                OpenFileDialog f = new OpenFileDialog();
                f.Filter = "TXT Data (*.txt)|*.txt";
                f.FilterIndex = 0;
                if (f.ShowDialog() == DialogResult.OK)
                {
                    load_script(f.FileName);
                    return true;
                }
                return false;
            }
        }


        #endregion// of Multimaps Positionslib

        public static double sqr(double val)
        {
            double val2 = val * val;
            return val2;
        }

        public static double sqrt(double val)
        {
            return Math.Sqrt(val);
        }
      
        /// <summary>
        /// Parses with the invariant culture, so '.' is the decimal separator whatever the machine
        /// settings are. An empty string returns true because the parse is skipped, and any parse
        /// failure returns false.
        /// </summary>
        public static bool isvaliddouble(string test)
        {
            test.Trim();
            try
            {
                if (!string.IsNullOrEmpty(test))
                    double.Parse(test, NumberFormatInfo.InvariantInfo);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0.0 both for an empty string and for text that won't parse, so a caller can't
        /// tell those from a real "0"; process_GGA calls isvaliddouble first.
        /// </summary>
        public static double getdouble(string test)
        {
            double val = 0.0;
            test.Trim();
            try
            {
                if (!string.IsNullOrEmpty(test))
                    val = double.Parse(test, NumberFormatInfo.InvariantInfo);
                return val;
            }
            catch
            { }

            return 0.0;
        }

        /// <summary>
        /// Maps an empty string to "0.0", so empty input gives true and 0; only unparsable text
        /// gives false. The NMEA parsers below depend on this overload.
        /// </summary>
        public static bool getdouble(string test, ref double val)
        {
            val = 0.0;
            test.Trim();
            if (test == "")
                test = "0.0";
            if (!isvaliddouble(test))
                return false;
            val = double.Parse(test, NumberFormatInfo.InvariantInfo);
            return true;
        }

        /// <summary>
        /// Parses with the current culture and returns 0 for empty or invalid text.
        /// </summary>
        public static int getint(string test)
        {
            test.Trim();

            if (!isvalidint(test))
                return 0;

            return int.Parse(test);
        }

        /// <summary>
        /// Unlike isvaliddouble, an empty string is rejected here.
        /// </summary>
        public static bool isvalidint(string test)
        {
            test.Trim();
            try
            {
                if (string.IsNullOrEmpty(test))
                    return false;

                int.Parse(test);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #region DEGREESToRADIANS
        public static double DegreesToRadians(Double degs)
        {
            return (degs * global.PI / 180.0);
        }

        public static double RadiansToDegrees(Double Rads)
        {
            return (Rads * 180.0 / global.PI);
        }
        #endregion

        #region Utm Coordinates
        /// <summary>
        /// Works from a zone and segment already set in pset. Segments 1 to 10 lie south of the
        /// equator and get a false northing of 10,000,000 m; higher segments get 0. For zone 30 the
        /// central meridian is 3 + 6 * 29 - 180 = -3 degrees, and it is stored in radians.
        /// </summary>
        public static bool GetUTMDataByZone(preset pset)
        {
            if (pset == null)
                return false;

            if ((pset.zone < 0) || (pset.segment < 0))
                return false;

            if (pset.segment > 10)
                pset.fn = 0.0;
            else
                pset.fn = 10000000.0;

            pset.fe = 500000.0;
            pset.sf = 0.9996;
            double cmdeg = 3.0 + 6.0 * (pset.zone - 1) - 180.0;
            pset.cml = DegreesToRadians(cmdeg);
            pset.ol = 0.0;

            return true;
        }

        // For accomodating Southern Hemisphere
        public static bool GetUTMData(EarthCoordinate e, ref preset pset)
        {
            // The hemisphere comes from the sign of the latitude, which agrees with the segment
            // rule in GetUTMDataByZone: a latitude of 0 gives segment 11 and a false northing of
            // 0.
            if (e.lat >= 0.0)
                pset.fn = 0.0;
            else
                pset.fn = 10000000.0;

            pset.fe = 500000.0;
            pset.sf = 0.9996;
            double lat = e.lat;
            double lon = e.lon;

            double cmdeg;

            // Zones are 6 degrees wide, counted from 180 W. For longitude -3.2, xx is 176.8,
            // truncated to 176, so the zone is 1 + 176 / 6 = 30 and the central meridian is -3
            // degrees.
            double xx = lon + 180.0;
            int ixx = (int)xx;

            pset.zone = 1 + ixx / 6;

            cmdeg = 3.0 + 6.0 * (pset.zone - 1) - 180.0;

            pset.cml = DegreesToRadians(cmdeg);
            pset.ol = 0.0;

            // Segments are 8-degree bands counted from 80 S. Latitude 51.5 gives 131.5, truncated
            // to 131, so the segment is 1 + 131 / 8 = 17; latitudes below -80 give 1 and the
            // result is capped at 20.
            xx = lat + 80.0;
            if (xx < 0.0)
            {
                pset.segment = 1;
            }
            else
            {
                ixx = (int)xx;
                pset.segment = 1 + ixx / 8;

                if (pset.segment > 20)
                {
                    pset.segment = 20;
                }
            }

            return true;
        }
        #endregion

        #region  DATUMS
        /// <summary>
        /// The flattening is derived from e squared instead of being given: f = 1 - sqrt(1 -
        /// 0.00669437999014), about 0.0033528, which makes b about 6356752.3 m, the same pole
        /// radius that the Vincenty methods hard-code.
        /// </summary>
        public static datum DefineWGS84Ellipsoid()
        {
            datum datm = new datum("WGS84");
                       /* Datum parameters for WGS84 */

            datm.dx = 0.0;
            datm.dy = 0.0;
            datm.dz = 0.0;
            datm.a_axis = 6378137.0;						// eq. Earth radius
            datm.e_squared = 0.00669437999014;

            datm.a = datm.a_axis;
            datm.e = Math.Sqrt(datm.e_squared);
            datm.f = 1 - Math.Sqrt(1.0 - datm.e_squared);
            datm.b = (1.0 - datm.f) * datm.a;

            return datm;
        }

        /// <summary>
        /// A sphere: e and f are set to zero, so b equals a. Its radius is the one that
        /// destVincenty and distVincenty use when is_spherical is true.
        /// </summary>
        public static datum DefineWGS84Spheroid()
        {
            datum datm = new datum("WGS84Spheroid");

            datm.dx = 0.0;
            datm.dy = 0.0;
            datm.dz = 0.0;
            datm.a_axis = 6371009.0;						// eq. Earth radius
            datm.e_squared = 0.00669437999014;

            datm.a = datm.a_axis;
            datm.e = 0.0;
            datm.f = 0.0;
            datm.b = (1.0 - datm.f) * datm.a;

            return datm;
        }
        #endregion
        #region   DatumTransformsCoordinates
        /// <summary>
        /// The input is copied, and the copy is handed to from_wgs84_to_local_lla as the output;
        /// the Transforms object is built with no preset file and a new datum14pt. The input itself
        /// is also passed by ref.
        /// </summary>
        public static  EarthCoordinate Convert_from_WGS84_to_ITRF(EarthCoordinate wgs84)
        {
            EarthCoordinate new_ec = new EarthCoordinate(wgs84);

            datum14pt etrf2000 = new datum14pt();
            Transforms trans = new Transforms(null, etrf2000);

            trans.from_wgs84_to_local_lla(ref new_ec, ref wgs84);
            return new_ec;
        }

        #endregion // Datum transforms
        /// <summary>
        /// Goes through ConvertToDegrees, so the same sign rules apply: -12 30 0 gives the radian
        /// value of -12.5 degrees.
        /// </summary>
        public static double ConvertToRadians(int D, int M, double S)
        {
            double deg = ConvertToDegrees(D, M, S);
            return DegreesToRadians(deg);
        }

        /// <summary>
        /// Splits an angle into whole degrees, whole minutes and seconds; the sign is removed first
        /// and put back on D, or on M and S when D is zero. Example: -12.5 gives D = -12, M =
        /// 30, S = 0.
        /// </summary>
        public static void ConvertToDMS(out int D, out int M, out double S, double angle, bool israd)
        {
            bool neg = false;// see if angle negative
            if (angle < 0.0)
                neg = true;
            else
                neg = false;

            // The sign was recorded before the unit conversion; converting keeps the sign, and the
            // split below works on the absolute value.
            if (israd)
                angle = RadiansToDegrees(angle);

            // angle absolute
            if (neg)
                angle = -angle;

            // create the bits

            // drop the Degrees
            D = (int)angle;
            angle -= D;
            angle = 60.0 * angle;// get the minutes

            M = (int)angle;
            angle -= M;//subtract them off
            angle = 60.0 * angle;// seconds

            S = angle;
            // Rounding up near a full minute, for example 10.99999999 degrees gives D = 10, M =
            // 59, S = 59.99999964, which becomes S = 0, M = 60, and then M = 0, D = 11.
            if (S >= 59.999999)
            {
                S = 0.0;
                M = M + 1;
                if (M == 60)
                {
                    M = 0;
                    D = D + 1;
                    // A full circle of 360 degrees wraps to 0.
                    if (D == 360)
                        D = 0;
                }
            }

            // make negate it again
            if (neg)
            {
                // The sign goes on M and S only when D is 0, so -0.5 comes out as D = 0, M = -30,
                // S = 0 and keeps its sign for ConvertToDegrees and Display_DMS.
                D = -D;
                if (D == 0)
                {
                    M = -M;
                    S = -S;
                }
            }
        }

        /// <summary>
        /// The sign comes from D, or from M and S when D is zero; when D is negative, M and S are
        /// made positive before they are added, so -12 30 0 gives -12.5.
        /// </summary>
        public static double ConvertToDegrees(int D, int M, double S)
        {
            bool neg;
            double val = 0.0;

            // Only a negative D takes the absolute values; with D equal to 0, a negative M or S is
            // added as it stands, so 0, -30, 0 gives -0.5.
            if (D < 0)
            {
                D = Math.Abs(D);
                M = Math.Abs(M);
                S = Math.Abs(S);
                neg = true;
            }
            else
                neg = false;

            val = (double)M;
            val = D + val / 60.0 + S / (60.0 * 60.0);

            if (neg)
                val = -val;

            return val;
        }

        /// <summary>
        /// Produces "D M S.ssss H": degrees without their sign, minutes, seconds to four decimals,
        /// then N/S or E/W chosen by the sign of D, or of M and S when D is zero.
        /// </summary>
        public static string Display_DMS(int D, int M, double S, bool islat)
        {
            string DMScoord = "";
            // Reads the sign the same way ConvertToDMS stores it. Example: D = -12, M = 30, S = 0
            // with islat true gives "12 30 0.0000 S".
            bool isneg = (D < 0) || (D == 0 && (M < 0 || S < 0.0));
            D = Math.Abs(D);
            M = Math.Abs(M);
            S = Math.Abs(S);
            string degs = D.ToString().Trim();
            string secs = M.ToString().Trim();
            // Formatted without a culture argument, so the decimal separator follows the current
            // culture, unlike the invariant parsing used elsewhere in this class.
            string minutes = S.ToString("F4").Trim();
            string NESW = "";
            if (islat)
                NESW = isneg ? "S" : "N";
            else
                NESW = isneg ? "W" : "E";

            DMScoord = degs + " " + secs + " " + minutes + " " + NESW;

            return DMScoord;
        }
        /// <summary>
        /// Example: 51.5 with islat false goes through ConvertToDMS to 51, 30, 0.0 and prints "51
        /// 30 0.0000 E".
        /// </summary>
        public static string Display_DMS(double decdeg, bool islat)
        {
            int d = 0, m = 0;
            double s = 0.0;

            ConvertToDMS(out d, out m, out s, decdeg, false);
            return Display_DMS(d, m, s, islat);
        }


        /// <summary>
        /// Needs a schema file with the same base name and an .xsd extension next to the XML file.
        /// The schema is read first so that ReadXml fills typed columns. Returns null when the XML
        /// file is missing, and also after showing a message box when either read throws.
        /// </summary>
        public static DataTable get_datatable_from_file(string listfile)
        {
            string local_error = "";
            if ( ! File.Exists( listfile ))
                return null;
            try
            {

                DataTable dt = new DataTable();
                string schemafile = Path.ChangeExtension(listfile, ".xsd");
                // local_error names the stage that was running, so the message box says whether
                // the schema or the data file failed.
                local_error = "loading up schemafile: " + schemafile;
                dt.ReadXmlSchema(schemafile);

                local_error = "loading up XMLfile: " + listfile;

                dt.ReadXml(listfile);
               return dt;
            }
            catch (Exception ex)
            {
                MessageBox.Show(" Exception encountered: " + ex.Message + " when trying to load the file: " + local_error);

            }

            return null;
        }

        /// <summary>
        /// Column 2 holds the preset name; every row is listed in file order, with no removal of
        /// duplicates or empty names.
        /// </summary>
        public static List<string> get_preset_list()
        {
            List<string> preset_names = new List<string>();
            
            string presetlistfile = global.RefDir() + @"\projpres.xml";
            DataTable dt = get_datatable_from_file(presetlistfile);

            if (dt != null)
                foreach (DataRow dr in dt.Rows)
                {
                    string presetname = global.fieldstring(dr[2]);
                    preset_names.Add(presetname);
                }


            return preset_names;
        }

        /// <summary>
        /// Column 0 holds the country; each name is listed once, in the order it first appears, and
        /// empty names are kept.
        /// </summary>
        public static List<string> get_preset_Countries()
        {
            List<string> preset_names = new List<string>();
            string presetlistfile = global.RefDir() + @"\projpres.xml";

            DataTable dt = get_datatable_from_file(presetlistfile);

            if (dt != null)
                foreach (DataRow dr in dt.Rows)
                {
                    string cname = global.fieldstring(dr[0]);
                    if (!preset_names.Contains(cname))
                        preset_names.Add(cname);

                }

            return preset_names;
        }

        /// <summary>
        /// Lists column 1 for rows whose country matches exactly and is case-sensitive; duplicates
        /// and empty states are skipped.
        /// </summary>
        public static List<string> get_preset_States(string Country)
        {
            List<string> preset_names = new List<string>();
            string presetlistfile = global.RefDir() + @"\projpres.xml";

            DataTable dt = get_datatable_from_file(presetlistfile);

            if (dt != null)
                foreach (DataRow dr in dt.Rows)
                {
                    string cname = global.fieldstring(dr[0]);
                    string sname = global.fieldstring(dr[1]);
                    if (Country == cname)
                        if (!preset_names.Contains(sname))
                            if (sname != "")
                                preset_names.Add(sname);
                }

            return preset_names;
        }

        /// <summary>
        /// Lists column 2 for rows matching both country and state; passing "" as State matches
        /// rows whose state column is empty.
        /// </summary>
        public static List<string> get_preset_Country_States(string Country, string State)
        {
            List<string> preset_names = new List<string>();
            string presetlistfile = global.RefDir() + @"\projpres.xml";

            DataTable dt = get_datatable_from_file(presetlistfile);

            if (dt != null)
                foreach (DataRow dr in dt.Rows)
                {
                    string cname = global.fieldstring(dr[0]);
                    string sname = global.fieldstring(dr[1]);
                    string pname = global.fieldstring(dr[2]);

                    if (Country == cname)
                        if (State == sname)
                            if (!preset_names.Contains(pname))
                                if (pname != "")
                                    preset_names.Add(pname);
                }

            return preset_names;
        }
        /// <summary>
        /// Returns the folder of the executing assembly's first module.
        /// </summary>
        public static string AppDir()
        {
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
        }
        /// <summary>
        /// Copies the reference held in transform. A later transform_load assigns a new object to
        /// transform, so current_utm_transform keeps the old one until this runs again.
        /// </summary>
        public static void set_utm_zone()
        {
            current_utm_transform = global.transform;
        }
        /// <summary>
        /// Needs set_utm_zone to have run after a transform was loaded. A failed conversion returns
        /// (0, 0, 0), which looks the same as a point at the grid origin.
        /// </summary>
        public static coord Transform_to_current_utm(EarthCoordinate ec)
        {
            coord c = new coord(0.0,0.0,0.0);
            if(!current_utm_transform.from_wgs84_lla_to_enl(ec, ref c))
                c = new coord(0.0,0.0, 0.0);
            return c;
        }

        /// <summary>
        /// Keeps the input order; each point that fails to convert appears as (0, 0, 0).
        /// </summary>
        public static List<coord> Transform_to_current_utm(List<EarthCoordinate> ecoords)
        {
            List<coord> clist = new List<coord>();

            foreach (EarthCoordinate ec in ecoords)
            {
                coord c = Transform_to_current_utm(ec);
                clist.Add(c);
            }

            return clist;
            
        }
        /// <summary>
        /// Both reference file paths are rebuilt on each call. The datum file name is passed to
        /// Transforms only when a datum name is given; with "" the shorter constructor is used.
        /// </summary>
        public static void transform_load(string preset, string datum)
        {
            presetlistfile = global.RefDir() + @"\projpres.xml";
            datumlistfile = global.RefDir() + @"\datums.xml";
            presetused = preset;
            datumused = datum;

            if (datumused.Length > 0)
                transform = new Transforms(presetlistfile, presetused, datumlistfile, datumused);
            else
                transform = new Transforms(presetlistfile, presetused, datumlistfile);
        }
        public static void transform_load(string preset)
        {
            transform_load(preset,"");
        }

        /// <summary>
        /// Shared state written by transform_load and read by the Transform_ methods below.
        /// </summary>
        public static string presetlistfile = "";
        public static string datumlistfile ="";
        public static string presetused = "";
        public static string datumused = "";
        public static Transforms transform=null;

        public static preset current_utm_preset = null;
        public static datum current_utm_datum = null;
        /// <summary>
        /// Set only by set_utm_zone.
        /// </summary>
        public static Transforms current_utm_transform = null;
        /// <summary>
        /// Returns true whatever the load does.
        /// </summary>
        public static bool Transform_change(string preset_name)
        {
            transform_load(preset_name);
            return true;
        }

        /// <summary>
        /// Returns "" when no transform has been loaded; the units of the string are chosen by
        /// Transforms.
        /// </summary>
        public static string Transform_enlstring(EarthCoordinate ec)
        {
            if (transform == null)
                return "";
          
            return transform.get_enlstring_UserUnits_from_wgs84_lla_to_enl(ec);
        }

        /// <summary>
        /// ec is replaced before the call, so whatever the caller passed in is never used as input.
        /// </summary>
        public static bool Transform_to_earthcoord(ref EarthCoordinate ec, coord c)
        {
            ec = new EarthCoordinate(0, 0.0, 0.0); 
            return transform.from_enl_to_wgs84_lla(ref ec, c);
        }
        /// <summary>
        /// c is reset to the origin before the null check, so it holds a defined value even when
        /// the method returns false.
        /// </summary>
        public static bool Transform_to_coord(EarthCoordinate ec, ref coord c)
        {
            c = new coord(0.0, 0.0, 0.0);
            if (transform == null)
                return false;
            return transform.from_wgs84_lla_to_enl(ec, ref c);
        }

        /// <summary>
        /// Converts to grid and straight back, then prints latitude and longitude as DMS and the
        /// altitude with three decimals. The output can be set beside Transform_to_DMSstring to see
        /// the round-trip change; it returns "" if either step fails.
        /// </summary>
        public static string Transform_to_and_from_string(EarthCoordinate ec)
        {
            coord c = new coord(0.0, 0.0, 0.0);
            EarthCoordinate temp = new EarthCoordinate(0, 0.0, 0.0);
            string returnstring = "";

            if (!transform.from_wgs84_lla_to_enl(ec, ref c))
                return returnstring;

            if (!transform.from_enl_to_wgs84_lla(ref temp, c))
                return returnstring;

            string clat = Display_DMS(temp.lat, true);
            string clon = Display_DMS(temp.lon, false);
            string calt = temp.alt.ToString("F3",global.format);
            returnstring = clat + ", " + clon + ", " + calt;
            return returnstring;
        }

        /// <summary>
        /// Returns false when no transform is loaded; otherwise it runs the transform's own test
        /// and returns true.
        /// </summary>
        public static bool Transform_test()
        {
            if (transform == null)
                return false;
            transform.test_enl_to_wgs84();
            return true;
        }
        /// <summary>
        /// Formats the coordinate directly, with no transform involved.
        /// </summary>
        public static string Transform_to_DMSstring(EarthCoordinate ec)
        {
            string returnstring = "";
            string clat = Display_DMS(ec.lat, true);
            string clon = Display_DMS(ec.lon, false);
            string calt = ec.alt.ToString("F3",global.format);
            returnstring = clat + ", " + clon + ", " + calt;
            return returnstring;
        }
        /// <summary>
        /// NMEA latitude is ddmm.mmmm: "4807.038" splits into "48" and "07.038", giving 48 + 7.038
        /// / 60 = 48.1173. The sign is applied later from the hemisphere field.
        /// </summary>
        public static bool NMEA_lat(string latstring, ref double lat_in_degrees)
        {
            lat_in_degrees = 0.0;
            double components = 0;
            double degrees = 0.0;
            if (latstring.Length < 4)
                return false;
            string latdegs = latstring.Substring(0, 2);

            string latrest = latstring.Substring(2);

            if (!getdouble(latdegs, ref components))
                return false;

            if (!getdouble(latrest, ref degrees))
                return false;

            components += (degrees / 60.0);
            lat_in_degrees = components;

            return true;
        }

        /// <summary>
        /// NMEA longitude is dddmm.mmmm: "01131.324" splits into "011" and "31.324", giving 11 +
        /// 31.324 / 60 = 11.52207.
        /// </summary>
        public static bool NMEA_lon(string lonstring, ref double lon_in_degrees)
        {
            lon_in_degrees = 0.0;
            double components = 0;
            double degrees = 0.0;
            if (lonstring.Length < 5)
                return false;
            string londegs = lonstring.Substring(0, 3);

            string lonrest = lonstring.Substring(3);

            if (!getdouble(londegs, ref components))
                return false;

            if (!getdouble(lonrest, ref degrees))
                return false;

            components += (degrees / 60.0);
            lon_in_degrees = components;

            return true;
        }

        /// <summary>
        /// An empty field gives 0 and true, through the getdouble overload that maps "" to "0.0".
        /// </summary>
        public static bool NMEA_alt(string altstring, ref double alt_in_metres)
        {
            alt_in_metres = 0.0;
            double degrees = 0.0;

            if (!getdouble (altstring, ref degrees) )
                return false;

            alt_in_metres = degrees;

            return true;
        }

        /// <summary>
        /// Gives 1 for N or E, -1 for S or W in either case, and 0 for anything else, including
        /// strings that are not exactly one character long.
        /// </summary>
        public static int NMEA_dir(string direction)
        {
            if (direction.Length != 1)
                return 0;

            char ch = direction[0];

            if ((ch == 'n') || (ch == 'N') || (ch == 'e') || (ch == 'E'))
                return 1;
            else
                if ((ch == 's') || (ch == 'S') || (ch == 'w') || (ch == 'W'))
                    return -1;
                return 0;
        }

        public static bool process_GGA(string[] element, ref EarthCoordinate earth)
        {
            // Reset first, so every false return leaves the caller holding (0, 0, 0).
            earth = new EarthCoordinate(0.0, 0.0, 0.0);
            //$GPGGA,123519,4807.038,N,01131.324,E,1,08,0.9,545.4,M,46.9,M,,*42

            if (element.Length < 13)
                return false;

            // Matches any sentence ID that contains GGA, whatever its talker prefix.
            if (element[0].IndexOf("GGA") < 0)
                return false;

            string time = element[1];

            double latitude = 0.0;
            double longitude = 0.0;
            double altitude = 0.0;
            double geoidal_separation = 0.0;
            if (!NMEA_lat(element[2], ref latitude))
                return false;

            // A hemisphere field that is missing or unknown rejects the sentence, and no unsigned
            // latitude is returned.
            int latdir = NMEA_dir(element[3]);
            if (latdir == 0)
                return false;
            latitude *= latdir;

            if (!NMEA_lon(element[4], ref longitude))
                return false;

            int londir = NMEA_dir(element[5]);
            if (londir == 0)
                return false;
            longitude *= londir;

            // Fields 6 to 9 must each parse, or the whole sentence is rejected; an empty field 8
            // or 9 passes the check and reads as 0.
            if (!isvalidint(element[6]))
                return false;

            int gps_z_quality = getint(element[6]);

            if (!isvalidint(element[7]))
                return false;


            int no_of_gps_birds = getint(element[7]); ;

            if (!isvaliddouble(element[8]))
                return false;

            double hdop = getdouble(element[8]);

            if (!isvaliddouble(element[9]))
                return false;

            altitude = getdouble(element[9]);

            double gsepdir = 0.0;
            // Field 11 is optional; when it is empty or invalid, gsepdir stays 0.
            if (isvaliddouble(element[11]))
            {
                gsepdir = getdouble(element[11]);
            }

            double elevation_wrt_WGS84 = altitude + gsepdir;

            //All NMEA altitudes are wrt MSL (Mean Sea Level)
            altitude -= geoidal_separation;
            elevation_wrt_WGS84 -= geoidal_separation;


            // geoidal_separation stays 0.0, so the stored altitude is field 9 as read. The sample
            // sentence gives 48.1173, 11.52207, 545.4.
            earth  = new EarthCoordinate(latitude, longitude, altitude);
            //Make coordinate

            return true;
        }


        /// <summary>
        /// Splits on commas only, so the checksum stays attached to the last field; a line with
        /// fewer than 13 fields is rejected before process_GGA runs.
        /// </summary>
        public static bool process_GPS_line(string line, ref EarthCoordinate earth)
        {
            earth = new EarthCoordinate(0.0, 0.0, 0.0);

            string[] element = line.Split(new char[] { ',' });

            if (element.Length < 13)
                return false;
            return process_GGA(element, ref earth);
        }

        /// <summary>
        /// Each line is trimmed and gets a carriage return added. A missing file gives an empty
        /// list, and a read error returns the lines collected up to that point.
        /// </summary>
        public static List<string> ReadTextListFromFile(string fname)
        {
            string appendstring = "" + '\r';
            List<string> returnvalue = new List<string>();

            returnvalue.Clear();

            string filename = fname;
            if (!File.Exists(filename))
                return returnvalue;

            try
            {
                using (StreamReader sr = new StreamReader(filename))
                {
                    string contents = "<end>";
                    while ((contents = sr.ReadLine()) != null)
                    {
                        contents = contents.Trim();
                        contents += appendstring;
                        returnvalue.Add(contents);
                    }
                    sr.Close();
                }
            }
            catch (Exception)
            {
            }

            return returnvalue;
        }


#region ConvertCoordinates

        //Convert the current corigin's lat and lon to cartesian coordinates
        public static coord convert_to_cartesian(EarthCoordinate corigin, EarthCoordinate cb)
        {
            double bearing_origin = 0;
            double bearing_b = 0;
            // The geodesic distance and starting bearing are turned into a flat offset: east = d *
            // sin(bearing), north = d * cos(bearing). For example, 1000 m at 90 degrees gives
            // (1000, 0) and at -90 gives (-1000, 0). A non-converging distance gives NaN for both
            // coordinates.
            double dist_b_from_origin = distVincenty(corigin, cb, false, ref bearing_origin, ref bearing_b);
            double cart_x = dist_b_from_origin * global.sin_degree(bearing_origin);
            double cart_y = dist_b_from_origin * global.cos_degree(bearing_origin);

            coord cb_in_cartesian = new coord(cart_x, cart_y, 0);

            return cb_in_cartesian;
        }
        public static double get_cartesian_distance(EarthCoordinate ca, EarthCoordinate cb)
        {
            double bearing_origin = 0;
            double bearing_b = 0;
            // Ellipsoidal distance in metres; both bearings are thrown away.
            double dist = distVincenty(ca, cb, false, ref bearing_origin, ref bearing_b);

            return dist;
        }
#endregion

#region AngleCalculations
        //Move a fixed distance north and see how much the latitude changes
        public static double get_latitude_change(EarthCoordinate ecorigin, double metres)
        {
            // Moves due north (bearing 0) and returns the latitude difference in degrees; from the
            // equator, 1000 m gives about 0.00904.
            EarthCoordinate ecb = destVincenty(ecorigin, 0.0, metres, false);
            return (ecb.latdeg - ecorigin.latdeg);
        }
        //Given one earth coordinate and the bearing and distance, find another earth coordinate
        public static EarthCoordinate destVincenty(EarthCoordinate ec1, double brng, double dist, bool is_spherical)
        {
            // WGS84 semi-axes and flattening; is_spherical swaps in the 6371009 m sphere with no
            // flattening.
            double a = 6378137.0;				// eq. Earth radius(big axis)
            double b = 6356752.3142;			//pole radius (small axis)
            double f = 1.0 / 298.257223563;				// the flattening

            if (is_spherical)
            {
                a = 6371009.0;          // Spherical radius
                b = a; // pole radius (small axis)
                f = 0.00000000000; // no flattening for a sphere

            }
            double s = dist;
            double rad_at_brng = global.DegreesToRadians(brng);
            double sin_alpha1 = Math.Sin(rad_at_brng);
            double cos_alpha1 = Math.Cos(rad_at_brng);

            // Reduced latitude on the auxiliary sphere, with its cosine and sine taken from the
            // tangent.
            double tan_u1 = (1.0 - f) * Math.Tan(ec1.latrad);//initial value for reduced azimuths
            double cos_u1 = 1.0 / Math.Sqrt(1.0 + tan_u1 * tan_u1);

            double sin_u1 = tan_u1 * cos_u1;
            // Angular distance on the auxiliary sphere from the equator to the start point,
            // measured along the path.
            double sigma1 = Math.Atan2(tan_u1, cos_alpha1);//angular distance in radians from equator to pt1

            double sin_alpha = cos_u1 * sin_alpha1;
            double sin_sqr_alpha = 1.0 - sin_alpha * sin_alpha;
            // uSq depends on the path azimuth at the equator; on the sphere a equals b, so it is
            // 0, which makes A equal 1 and B equal 0, and sigma is then just s / a.
            double uSq = sin_sqr_alpha * (a * a - b * b) / (b * b);

            double A = 1.0 + uSq / 16384.0 * (4096.0 + uSq * (-768.0 + uSq * (320.0 - 175.0 * uSq)));
            double B = uSq / 1024.0 * (256.0 + uSq * (-128.0 + uSq * (74.0 - 47.0 * uSq)));

            double sigma = s / (b * A);
            // Starting sigmaP at 2 pi keeps it away from the first sigma estimate, so the loop
            // runs at least once.
            double sigmaP = 2.0 * global.PI;
            double sinSigma = 0.0;
            double cos2SigmaM = 0.0;
            double cosSigma = 0.0;
            double deltaSigma = 0.0;

            // Repeats until sigma moves by no more than 1e-12 rad, which is about 6 micrometres at
            // the Earth's radius.
            while (Math.Abs(sigma - sigmaP) > 1e-12)
            {
                cos2SigmaM = Math.Cos(2.0 * sigma1 + sigma);
                sinSigma = Math.Sin(sigma);
                cosSigma = Math.Cos(sigma);
                deltaSigma = B * sinSigma * (cos2SigmaM + B / 4.0 * (cosSigma * (-1.0 + 2 * cos2SigmaM * cos2SigmaM) - B / 6.0 * cos2SigmaM * (-3.0 + 4 * sinSigma * sinSigma) * (-3.0 + 4 * cos2SigmaM * cos2SigmaM)));
                sigmaP = sigma;
                sigma = dist / (b * A) + deltaSigma;
            }


            // lat2 and the longitude difference on the auxiliary sphere come from the converged
            // sigma; dlabda then corrects that difference for the flattening.
            double tmp = sin_u1 * sinSigma - cos_u1 * cosSigma * cos_alpha1;
            double lat2 = Math.Atan2(sin_u1 * cosSigma + cos_u1 * sinSigma * cos_alpha1, (1.0 - f) * Math.Sqrt(sin_alpha * sin_alpha + tmp * tmp));
            double labda = Math.Atan2(sinSigma * sin_alpha1, cos_u1 * cosSigma - sin_u1 * sinSigma * cos_alpha1);
            double cval = f / 16.0 * sin_sqr_alpha * (4.0 + f * (4.0 - 3.0 * sin_sqr_alpha));
            double dlabda = labda - (1.0 - cval) * f * sin_alpha * (sigma + cval * sinSigma * (cos2SigmaM + cval * cosSigma * (-1.0 + 2 * cos2SigmaM * cos2SigmaM)));
            double lon2 = ec1.lonrad + dlabda;
            // The result's latitude and longitude are set in radians through the initializer, and
            // the altitude is copied from the start point.
            return new EarthCoordinate(0.0, 0.0, 0.0) { latrad = lat2, lonrad = lon2, alt = ec1.alt };

        }

        // Vincenty distance and bearings
        public static double distVincenty(EarthCoordinate ec1, EarthCoordinate ec2, bool is_spherical, ref double bearing_start, ref double bearing_end)
        {
            // Both bearings are zeroed first, so the early return for coincident points leaves
            // them at 0.
            bearing_end = bearing_start = 0.0;

            double a = 6378137.0;				// eq. Earth radius(big axis)
            double b = 6356752.3142;			//pole radius (small axis)
            double f = 1.0 / 298.257223563;				// the flattening

            if (is_spherical)
            {
                a = 6371009.0;          // Spherical radius
                b = a; // pole radius (small axis)
                f = 0.00000000000; // no flattening for a sphere

            }
            // L is the longitude difference; U1 and U2 are the reduced latitudes of the two
            // points.
            double L = ec2.lonrad - ec1.lonrad;
            double U1 = Math.Atan((1 - f) * Math.Tan(ec1.latrad));
            double U2 = Math.Atan((1 - f) * Math.Tan(ec2.latrad));
            double sinU1 = Math.Sin(U1), cosU1 = Math.Cos(U1);
            double sinU2 = Math.Sin(U2), cosU2 = Math.Cos(U2);

            double lambda = L, lambdaP;
            // At most 100 passes; the lambda update converges slowly for points that are nearly
            // antipodal.
            double iterLimit = 100;
            double cosSqAlpha = 0.0;
            double sinSigma = 0.0, cos2SigmaM = 0.0, cosSigma = 0.0, sigma = 0.0;
            double sinLambda = 0.0, cosLambda = 0.0;

            do
            {
                sinLambda = Math.Sin(lambda);
                cosLambda = Math.Cos(lambda);
                sinSigma = Math.Sqrt((cosU2 * sinLambda) * (cosU2 * sinLambda) +
                (cosU1 * sinU2 - sinU1 * cosU2 * cosLambda) * (cosU1 * sinU2 - sinU1 * cosU2 * cosLambda));
                // Coincident points return a distance of 0 before any division by sinSigma.
                if (sinSigma == 0) return 0;  // co-incident points
                cosSigma = sinU1 * sinU2 + cosU1 * cosU2 * cosLambda;
                sigma = Math.Atan2(sinSigma, cosSigma);
                double sinAlpha = cosU1 * cosU2 * sinLambda / sinSigma;
                cosSqAlpha = 1 - sinAlpha * sinAlpha;
                cos2SigmaM = cosSigma - 2 * sinU1 * sinU2 / cosSqAlpha;
                if (double.IsNaN(cos2SigmaM)) cos2SigmaM = 0;  // equatorial line: cosSqAlpha=0 (§6)
                double C = f / 16 * cosSqAlpha * (4 + f * (4 - 3 * cosSqAlpha));
                lambdaP = lambda;
                lambda = L + (1 - C) * f * sinAlpha * (sigma + C * sinSigma * (cos2SigmaM + C * cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM)));
            } while (Math.Abs(lambda - lambdaP) > 1e-12 && --iterLimit > 0);

            // No convergence gives NaN with both bearings still 0. A NaN from one leg makes the
            // total from the list overload NaN too.
            if (iterLimit == 0) return Double.NaN; // formula failed to converge

            double uSq = cosSqAlpha * (a * a - b * b) / (b * b);
            double A = 1 + uSq / 16384 * (4096 + uSq * (-768 + uSq * (320 - 175 * uSq)));
            double B = uSq / 1024 * (256 + uSq * (-128 + uSq * (74 - 47 * uSq)));
            double deltaSigma = B * sinSigma * (cos2SigmaM + B / 4 * (cosSigma * (-1 + 2 * cos2SigmaM * cos2SigmaM) - B / 6 * cos2SigmaM * (-3 + 4 * sinSigma * sinSigma) * (-3 + 4 * cos2SigmaM * cos2SigmaM)));

            // The geodesic length in metres along the ellipsoid.
            double s = b * A * (sigma - deltaSigma);

            //Wherever you see an atan2 returns a value between pi and -pi. That is negative
            //for angles between 180 - 360 degrees
            double fwdAz = Math.Atan2(cosU2 * sinLambda, cosU1 * sinU2 - sinU1 * cosU2 * cosLambda);
            // The azimuth at the end point, in the direction of travel; along the equator going
            // east, both bearings are 90.
            double revAz = Math.Atan2(cosU1 * sinLambda, -sinU1 * cosU2 + cosU1 * sinU2 * cosLambda);
            // Converted to degrees in the range -180 to 180, so headings west of north are
            // negative: due west is -90.
            bearing_start = global.RadiansToDegrees(fwdAz);
            bearing_end = global.RadiansToDegrees(revAz);

            //return meters
            return s;
        }

        /// <summary>
        /// Sums the legs between neighbouring points, so for A, B, C it returns d(A, B) + d(B, C);
        /// fewer than two points give 0.
        /// </summary>
        public static double distVincenty(List<EarthCoordinate> elist)
        {
            if (elist.Count < 2)
                return 0.0;

            double cumulative = 0.0;
            for (int i = 1; i < elist.Count; i++)
            {
                // Both bearings of each leg are thrown away.
                double s = 0.0, finalBearing = 0.0;
                double newcum = distVincenty(elist[i - 1], elist[i], false, ref s, ref finalBearing);
                cumulative += newcum;
            }

            return cumulative;
        }
        #endregion


    }
}
