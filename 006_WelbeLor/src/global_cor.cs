/*
 * Shared static state and numeric helpers for GPS and GLONASS position processing. It holds
 * ellipsoid constants, carrier frequencies, run counters, tuning limits and processing settings.
 * Other code reads and writes these fields directly, so a value set in one place is seen
 * everywhere for the rest of the run. The helpers convert between geodetic and earth-centred
 * coordinates, measure distances, compute per-satellite L1 wavelengths and round ambiguity values.
 * It also owns a lazily opened diagnostics text file and keeps two settings in an XML config file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using GISRecorder2;
using System.Data;

namespace WelbeLor
{
    public static class global_cor
    {
        public static string version = "0.49";
        public static int kmltotal = 0;
        public static int kmlcount = 0;
        // GPS values used

        public static double a_axis = 6378137;
        /// <summary>
        /// a_axis and e_squared are the WGS84 semi-major axis in metres and the first eccentricity
        /// squared. Both coordinate conversions use them.
        /// </summary>
        public static double e_squared = 0.00669437999014d; 
  
        public static double L1_GPS_freq = 1575.42;  // MHz
        public static double L1_glonass_freq_centre = 1602;  // MHz
        public static double L1_glonass_freq_increment = ((9.0d / 16.0d)); // MHz
        public static double c = (299792458.0);  // metres per second

        /// <summary>
        /// PRNs 1 to 37 get the GPS frequency. PRNs 38 to 70 get a GLONASS channel frequency with
        /// PRN 45 as channel 0, so PRN 38 gives 1602 - 7 × 0.5625 = 1598.0625 MHz and PRN 46 gives
        /// 1602.5625 MHz. Any other PRN returns 0.
        /// </summary>
        public static double L1_Frequency(int prn)
        {
            if (prn >= 1 && prn <= 37)
                return L1_GPS_freq;
            else if (prn >= 38 && prn <= 70)
            { 
                int offset = prn - 38 - 7;
                double f = L1_glonass_freq_centre + (offset * L1_glonass_freq_increment);
                return f;
            }
            else
                return 0;
        }
        /// <summary>
        /// Converts MHz to Hz and divides c by the result, so a GPS PRN gives about 0.1903 m. A PRN
        /// outside 1 to 70 has frequency 0 and yields positive infinity.
        /// </summary>
        public static double L1_wavelength(int prn)
        {
            double L1frequency = L1_Frequency(prn) * 1000000;
            double l1wavelength = c / L1frequency;
            return l1wavelength;
        }

        public static double ambiguity_accept = -0.9;
        public static double max_limit_phase_pseudo = 3;
        public static double max_cycle_slip = 4;

        public static double acceptance_distance = 10000;

        public static int ambiguity_increments = 2500;

        public static int following_points = 0;
        public static int following_points_max = 3;

        public static double sum_error = 0;
        public static double sum_square_error = 0;

        public static int satdim = 70;
        public static double sum_approx_error = 0;

        public static int kml_points = 0;
        public static int all_points = 0;

        public static int start_epoch = 0;
        public static int current_epoch = 0;


        public static bool position_only = true;
        public static double wt_carrier = 1;
        public static double wt_glonass = 0.1;

        public static int common_prn = -1;
        public static int ref_prn = -1;

        public static bool glonass_include = false;
        public static int glonass_acceptance_limit = 1800;  // accept solutions for all position limits not greater than this amount (i.e. 1800 metres) 

        /// <summary>
        /// Returns the cosine of the angle opposite side c, not the angle itself: sides 3, 4, 5
        /// give (25 - 9 - 16) / -24 = 0. A zero a or b gives an infinite or NaN result from the
        /// double division, not an exception.
        /// </summary>
        public static double cosine_rule(double a, double b, double c)
        {
            try
            {
                double theta = (c * c - a * a - b * b) / (-2 * a * b);

                return theta;
            }
            catch
            {
                return double.NaN;
            }
        }
        /// <summary>
        /// Rounds halves upward rather than to even: 2.5 gives 3, and -2.5 gives -2 because
        /// Floor(-2.5) is -3 and -2.5 &gt;= -2.5.
        /// </summary>
        public static int nearest_int(double R)
        {
            double f = Math.Floor(R);

            int v = (int)f;

            if (R >= f + 0.5)
                v++;

            return v;
        }

        /// <summary>
        /// Finds the ranges from the receiver at solution[0..2] to two satellites, where the ranges
        /// differ by the satellite's epsilon and close a triangle with the satellite-to-satellite
        /// distance R1. Returns the range to sathi and passes the range to sat, which is that value
        /// plus epsilon, out through Ri.
        /// </summary>
        public static double Get_R1(double amb_offset, sat_ob sathi, sat_ob sat, double[] solution, ref double Ri)
        {
            double epsilon = sat.Epsilon(amb_offset);
            //transform SV position into relative coordinates with respect to the receiver

            double Ri1 = distance_between(sathi.Xsat, solution);
            double Ri2 = distance_between(sat.Xsat, solution);
            double R1 = distance_between(sat.Xsat, sathi.Xsat);

            //calculation of the angle alpha using the "cosine rule"
            double cosalpha = cosine_rule(Ri1, Ri2, R1);


            // Each pass solves x² + εx = (R1² - ε²) / (2(1 - cosα)), which is the cosine rule with
            // sides x and x + ε, for its positive root. It then recomputes the angle from the new
            // sides.
            double A, R1dash, Ri2dash, cosalpha_new;
            double diff = 1;
            int loop = 10;

            do
            {
                //the equation of the line of sight has to be squared before solving
                double epsilon2 = epsilon * epsilon;
                A = epsilon2 - 2 * (epsilon2 - R1 * R1) / (1 - cosalpha);

                R1dash = (-epsilon + Math.Sqrt(A)) / 2;

                Ri2dash = R1dash + epsilon;


                cosalpha_new = cosine_rule(R1dash, Ri2dash, R1);

                diff = Math.Abs(cosalpha - cosalpha_new);

                Ri1 = R1dash;
                Ri2 = Ri2dash;
                cosalpha = cosalpha_new;
                // The loop ends when the cosine changes by at most 1e-10 or after ten passes. A
                // negative A makes Sqrt return NaN, so diff becomes NaN, the comparison fails and
                // the loop stops with NaN ranges.
                bool inloop = diff > 0.0000000001 && --loop > 0;
                if (!inloop)
                    break;
            } while (true);
            Ri = Ri2;

            return Ri1;
        }
        

        /// <summary>
        /// Only the base name of filename is kept, so "C:\data\run1.obs" is written as run1.txt in
        /// the Reference folder beside the executable. Returns true whenever the write call
        /// returns.
        /// </summary>
        public static bool Save_string_list(string filename, List<string>data)
        {
            string name = Path.GetFileNameWithoutExtension(filename);
            name += ".txt";


            string filefullname = RefDir() + @"\" + name;


            GISRecorder2.global.WriteTextListToFile(filefullname, data);
            return true;
        }

        /// <summary>
        /// The writer and its flag are shared by Opendiag, WriteDiag and Closediag. Both must be
        /// reset together before a later open can create a new file.
        /// </summary>
        private static StreamWriter sw_diag = null;
        private static bool sw_diagopen = false;

        static string deffilename = "diagnostics.txt";
        /// <summary>
        /// Does nothing while a file is open or a writer is still held. File.CreateText overwrites
        /// any existing file of the same name, so closing and reopening discards earlier lines. If
        /// opening fails, a message box is shown and the file stays closed, so the next WriteDiag
        /// tries again.
        /// </summary>
        public static void Opendiag(string textfile)
        {
            if (!sw_diagopen)
            {
                if (sw_diag == null)
                {
                    try
                    {
                        string name = System.IO.Path.GetFileNameWithoutExtension(textfile);
                        name += ".txt";

                        string filename = RefDir() + @"\" + name;

                        sw_diag = File.CreateText(filename);
                        sw_diagopen = true;
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show("Exception opening file: "+ex.Message);
                        return;
                    }
                }
            }
        }
        public static void Opendiag()
        {
            Opendiag(deffilename);
        }
        public static void Closediag()
        {

            if (sw_diagopen)
            {
                if (sw_diag != null)
                {
                    try { sw_diag.Close(); }
                    catch { }

                    sw_diagopen = false;
                    sw_diag = null;
                }
            }
            
        }
        /// <summary>
        /// A first write with no open file opens diagnostics.txt, so Opendiag(textfile) must run
        /// first to use another name. After a failed WriteLine the flag is cleared but the writer
        /// is kept, so later opens skip, Closediag skips, and later lines are dropped. Lines are
        /// buffered by the StreamWriter and reach disk on flush or Closediag.
        /// </summary>
        public static void WriteDiag(string ds)
        {
            if (!sw_diagopen)
                Opendiag();
            if (sw_diagopen)
            {
                if (sw_diag != null)
                {
                    try
                    {
                        sw_diag.WriteLine(ds);
                    }
                    catch
                    {
                        sw_diagopen = false;
                        return;
                    }
                }
            }

        }

        public static List<string> diaglist = new List<string>();
        public static List<string> diagdiffs = new List<string>();

        public static void diagnostic(string ds)
        {
            WriteDiag(ds);
        }

        /// <summary>
        /// Returns the directory of the first module of the running assembly.
        /// </summary>
        public static string AppDir()
        {
            string assembly_path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            return assembly_path;
        }

        /// <summary>
        /// The folder is not created here, so Save_string_list and Opendiag need it to exist.
        /// </summary>
        public static string RefDir()
        {
            return AppDir() + @"\" + "Reference";
        }

        /// <summary>
        /// Needs at least three comma-separated cells, and passes the second, first and third to
        /// get_sample_point in that order. A blank line or a line with fewer cells yields null.
        /// </summary>
        public static GISRecorder2.EarthCoordinate get_fixed_point(string line)
        {
            GISRecorder2.EarthCoordinate ec = null;

            string[] cells = line.Split(',');
            if (cells.Length > 2)
            {
                ec = GISRecorder2.global.get_sample_point(cells[1], cells[0], cells[2]);
            }
            return ec;
        }

        /// <summary>
        /// Lines that do not parse are skipped, so the result can be shorter than the file or
        /// empty.
        /// </summary>
        public static List<GISRecorder2.EarthCoordinate> fixed_points(string filename)
        {
            List<GISRecorder2.EarthCoordinate> eclist = new List<EarthCoordinate>();

            string file = filename;
            List<string> lines = GISRecorder2.global.ReadTextListFromFile(file);
            GISRecorder2.EarthCoordinate ec;
            foreach (string line in lines)
            {

                ec = get_fixed_point(line);
                if (ec != null)
                    eclist.Add(ec);
            }

            return eclist;

        }

        /// <summary>
        /// Only the distance is used; the two angles written through ref are discarded.
        /// </summary>
        public static double distancexy_between(GISRecorder2.EarthCoordinate ec1, GISRecorder2.EarthCoordinate ec2)
        {
            double a1 = 0;
            double a2 = 0;
            double d = GISRecorder2.global_gps.distVincenty(ec1, ec2, false, ref a1, ref a2);
            return d;
        }

        /// <summary>
        /// Treats the lat and lon of ecoffset as increments and turns each into a ground distance
        /// by moving ecoord along one axis at a time. The altitude of ecoffset is copied unchanged
        /// into z.
        /// </summary>
        public static GISRecorder2.coord coord_offset(GISRecorder2.EarthCoordinate ecoord, GISRecorder2.EarthCoordinate ecoffset)
        {
            double a1 = 0;
            double a2 = 0;

            EarthCoordinate ec = new EarthCoordinate(ecoord.lat + ecoffset.lat, ecoord.lon, ecoord.alt);


            double dlat = GISRecorder2.global_gps.distVincenty(ecoord, ec, false, ref a1, ref a2);

            ec = new EarthCoordinate(ecoord.lat, ecoord.lon + ecoffset.lon, ecoord.alt);

            double dlon = GISRecorder2.global_gps.distVincenty(ecoord, ec, false, ref a1, ref a2);

            coord c = new coord(dlon, dlat, ecoffset.alt);

            return c;
        }

        /// <summary>
        /// Uses the same one-axis-at-a-time measurement, with ecoffset as a second position. y is
        /// the distance along the latitude change at ecoord's longitude, x is the distance along
        /// the longitude change at ecoord's latitude, and z is the altitude difference.
        /// </summary>
        public static GISRecorder2.coord coord_difference(GISRecorder2.EarthCoordinate ecoord, GISRecorder2.EarthCoordinate ecoffset)
        {
            double a1 = 0;
            double a2 = 0;

            EarthCoordinate ec = new EarthCoordinate(ecoffset.lat, ecoord.lon, ecoord.alt);


            double dlat = GISRecorder2.global_gps.distVincenty(ecoord, ec, false, ref a1, ref a2);

            ec = new EarthCoordinate(ecoord.lat, ecoffset.lon, ecoord.alt);

            double dlon = GISRecorder2.global_gps.distVincenty(ecoord, ec, false, ref a1, ref a2);

            coord c = new coord(dlon, dlat, ecoffset.alt - ecoord.alt);

            return c;
        }

        /// <summary>
        /// Both arrays are earth-centred XYZ and are converted to geodetic before the ellipsoid
        /// distance is taken.
        /// </summary>
        public static double distancexy_between(double[] xs, double[] xr)
        {
            EarthCoordinate ec1 = conv_ecef_lla(xs);
            EarthCoordinate ec2 = conv_ecef_lla(xr);
            return distancexy_between(ec1, ec2);
        }

        /// <summary>
        /// Straight-line distance using the first three elements. A NaN component makes d &gt; 0
        /// false, so the result is 0 rather than NaN.
        /// </summary>
        public static double distance_between(double[] xs, double[] xr)
        {
            double d = 0;
            double dx = xs[0] - xr[0];
            double dy = xs[1] - xr[1];
            double dz = xs[2] - xr[2];

            d = dx * dx + dy * dy + dz * dz;
            d = d > 0 ? Math.Sqrt(d) : 0;
            return d;
        }

        /// <summary>
        /// Angles here are in semicircles, units of π radians, so 0.5 gives sin 1 and cos about 0.
        /// </summary>
        public static void sincos(double angle, ref double sinangle, ref double cosangle)
        {
            sinangle = Math.Sin(angle * Math.PI);
            cosangle = Math.Cos(angle * Math.PI);
        }

        /// <summary>
        /// Near 0.5 semicircles the cosine is close to zero and the result becomes very large.
        /// </summary>
        public static double tang(double angle)
        {
            double sinangle = Math.Sin(angle * Math.PI);
            double cosangle = Math.Cos(angle * Math.PI);

            return sinangle / cosangle;
        }

        /// <summary>
        /// The result is in semicircles, in the range -1 to 1. The first argument takes the
        /// sine-side role of Math.Atan2.
        /// </summary>
        public static double arktan(double x, double y)
        {
            return Math.Atan2(x, y) / Math.PI;
        }

        /// <summary>
        /// Input is latitude and longitude in radians and height in metres, and xi is the
        /// ellipsoid's prime-vertical radius. Latitude 0, longitude 0 and height 0 give (6378137,
        /// 0, 0).
        /// </summary>
        public static double[] conv_lla_ecef(double[] lla)
        {
            double sinphi, cosphi, sinlamb, coslamb;
            double[] ecef = new double[ 3 ];
            sinphi = Math.Sin(lla[ 0 ]);
            cosphi = Math.Cos(lla[ 0 ]);
            sinlamb = Math.Sin(lla[ 1 ]);
            coslamb = Math.Cos(lla[ 1 ]);
            
            double xi = a_axis / Math.Sqrt(1.0 - e_squared * sinphi * sinphi );
            ecef[ 0 ] = (xi + lla[ 2 ]) * cosphi * coslamb;
            ecef[ 1 ] = (xi + lla[ 2 ]) * cosphi * sinlamb;
            ecef[ 2 ] = (xi * (1 - e_squared) + lla[ 2 ]) * sinphi;

            return ecef;
        }

        public static double[] conv_lla_ecef(EarthCoordinate lla)
        {
            double[] radians;
            radians = new double[3] { lla.latrad, lla.lonrad, lla.altrad };


            return conv_lla_ecef(radians);

        }
        

        /// <summary>
        /// Longitude comes directly from atan2. Latitude p, kept in semicircles, and height h are
        /// refined together until h changes by at most 1e-10 or 51 passes have run. For (6378137,
        /// 0, 0): g = 0, p = 0, cos p = 1 and h = a - a = 0, so the first pass stops with all three
        /// values 0.
        /// </summary>
        public static EarthCoordinate conv_ecef_lla(double[] ecef)
        {
            int i;
            double x, y, z;
            double cosp = 0, sinp = 0;
            double g, h, delta_h = 0, phi, p, xyh;
            double[] lla = new double[3];
            x = ecef[0]; y = ecef[1]; z = ecef[2];
            lla[1] = Math.Atan2(y, x);
            xyh = Math.Sqrt(x * x + y * y);
            // Clamping the distance from the polar axis to 0.1 m keeps z / xyh and xyh / cosp
            // finite for points on or near the axis.
            if (xyh < 0.1) xyh = 0.1;
            g = z / xyh;
            h = 0;
            p = arktan(g, (1.0d - e_squared));
            i = 0;
            do
            {
                sincos(p, ref sinp, ref cosp);
                double sin2 = sinp * sinp;
                phi = a_axis / Math.Sqrt(1.0 - e_squared * sin2);
                delta_h = h;
                h = xyh / cosp - phi;
                p = arktan( g * ( phi + h ), (1.0 - e_squared) * phi + h );
                i++;
                bool inloop = Math.Abs(h - delta_h) > 1e-10 && !(i > 50);
                if (!inloop) break;
            } while (true);

            // Converts latitude from semicircles back to radians before storing it.
            lla[0] = p * Math.PI;
            lla[2] = h;

            GISRecorder2.EarthCoordinate ec = new EarthCoordinate();
            ec.latrad = lla[0];
            ec.lonrad = lla[1];
            ec.altrad = lla[2];
            return ec;

        }

        /// <summary>
        /// Indices 0 to 2 hold the position and are left untouched. Later entries are rounded in
        /// place with halves upward, as in nearest_int, so 4.5 becomes 5 and -1.5 becomes -1.
        /// </summary>
        public static void integerize(double[] solution)
        {
            for (int i = 3; i < solution.Length; i++)
            {
                // don't integerize NaN solutions
                
                if (!double.IsNaN(solution[i]))
                {
                    double f = Math.Floor(solution[i]);

                    if (solution[i] >= f + 0.5)
                        f++;

                    solution[i] = f;
                }
            }
        }

        /// <summary>
        /// Expects SV to be indexed by PRN and checks index 38 and above. An array with 38 or fewer
        /// entries returns false.
        /// </summary>
        public static bool has_at_least_one_glonass_satellite(bool[] SV)
        {
            for (int i = 38; i < SV.Length; i++)
            {
                if (SV[i])
                    return true;
            }
            return false;
        }



        public static double convert_to_degrees(double radians)
        {
            return 180 * radians / Math.PI;

        }

        public static bool glonass_prn(int prn)
        {
            if (prn >= 38 && prn <= 70) return true;
            return false;
        }

        /// <summary>
        /// Writes CurrentKMZFile and GPSReferenceFilesDirectory as Name/Value rows, with schema, to
        /// configfile.xml in GISRecorder2's reference directory. A write failure throws rather than
        /// returning false.
        /// </summary>
        public static bool save_config_table()
        {
            DataSet ds = new DataSet();
            DataTable dt = new DataTable("config_table");
            DataColumn dc = new DataColumn("Name", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("Value", Type.GetType("System.String"));
            dt.Columns.Add(dc);


            add_config(dt, "CurrentKMZFile", CurrentKMZFile);
            add_config(dt, "GPSReferenceFilesDirectory", GPSReferenceFilesDirectory);
            ds.Tables.Add(dt);
            string filename = GISRecorder2.global.RefDir() + @"\configfile.xml";
            ds.WriteXml(filename, XmlWriteMode.WriteSchema);

            return true;

        }

        /// <summary>
        /// Any exception, including a missing file or a non-string cell, logs the last item name
        /// read and returns false, and settings read before the failure stay applied. Unknown names
        /// are ignored. A missing table or fewer than two columns returns false without logging.
        /// </summary>
        public static bool load_config_table()
        {
            string filename = GISRecorder2.global.RefDir() + @"\configfile.xml";
            string item = "";
            try
            {
                DataSet ds = new DataSet();
                ds.ReadXml(filename, XmlReadMode.Auto);

                if (ds.Tables.Count == 0)
                    return false;
                DataTable dt = ds.Tables["config_table"];
                if (dt == null)
                    return false;
                if (dt.Columns.Count < 2)
                    return false;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr = dt.Rows[i];
                    if (dr != null)
                    {
                        item = (string)dr[0];
                        switch ((string)dr[0])
                        {
                            case "CurrentKMZFile":
                                CurrentKMZFile = (string)dr[1];
                                break;

                            case "GPSReferenceFilesDirectory":
                                GPSReferenceFilesDirectory = (string)dr[1]; 
                                break;

                            default:
                                break;
                        }
                    }
                }
            }
            catch
            {
                GISRecorder2.global.diagnostic("There was an error in Loading Config File Item =" + item);
                return false;
            }

            return true;

        }

        /// <summary>
        /// save_config_table ignores this return value, so a row that fails to add is silently left
        /// out.
        /// </summary>
        private static bool add_config(DataTable dt, string name, string data)
        {
            try
            {
                DataRow dr = dt.NewRow();
                dr[0] = name;
                dr[1] = data;
                dt.Rows.Add(dr);
            }
            catch { return false; }
            return true;
        }
        /// <summary>
        /// This and GPSReferenceFilesDirectory are the only settings saved and loaded by the config
        /// table methods.
        /// </summary>
        public static string CurrentKMZFile = "";

        public static int CurrentRovFileBeingProcessed = -1;
        public static int CurrentRefFileBeingProcessed = -1;

        public static string GPSReferenceFilesDirectory = "";

        public static resolve res = null;

        public static bool test_new_messages = true;

        public static constellation_list slips_ref = new constellation_list();
        public static constellation_list slips_rov = new constellation_list();

        public static pseudo_change_list pr_rovs = null;
        public static pseudo_change_list pr_refs = null;

        public static List<FilesTimesandPos> RefFilesData = new List<FilesTimesandPos>();
        public static List<int> RefFilesThatMatch = new List<int>();
        public static List<FilesTimesandPos> RovFilesData = new List<FilesTimesandPos>();


        public static List<string> CorFilesNames = new List<string>();



        /// <summary>
        /// Busy-waits by spinning on Environment.TickCount in milliseconds, which blocks the
        /// calling thread. Zero or negative delays return at once.
        /// </summary>
        public static void delay(long tdelay)
        {
            if (tdelay > 0)
            {
                long rcount = Environment.TickCount;

                rcount += tdelay;

                while (Environment.TickCount < rcount)
                {

                }
            }
        }


        public static bool debug_detail = false;

        public static List<string> diag_glonass = new List<string>();
        public static List<string> diag_gps = new List<string>();
    }
}
