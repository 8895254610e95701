/*
 * Builds a map-projection preset from one row of a DataTable. The first constructor finds the row
 * whose third column equals the preset name and decodes its columns into public fields: angle text
 * becomes radians, number text goes through the global_gps parsers, and code strings become
 * projection and unit enums. It then opens any grid adjustment named in the last column and, for
 * UTM presets, asks global_gps for zone data. The name-only constructor just stores the name, so
 * every other field keeps the default set on its declaration.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace GISRecorder2
{
    public class preset
    {
        public DataTable dt = null;
        public DataRow dr = null;
        public string COUNTRY = "";
        public string STATE = "";
        public string presetname = "";
        /// <summary>
        /// Stays unknown when the row is missing or its projection code is not one of the
        /// recognised abbreviations.
        /// </summary>
        public projectiontype ptype = projectiontype.unknown;
        public double fplat = 0;
        public double fplon = 0;
        public double nlat = 0;
        public double cml = 0;
        public double ol = 0;
        /// <summary>
        /// Defaults to 1 and is overwritten by column 9, then again by the value derived from sfr
        /// when that column is nonzero.
        /// </summary>
        public double sf = 1;
        public double sfr = 0;
        public double sp = 0;
        public double spn = 0;
        public double sps = 0;
        public double grad = 0;
        public double alpha = 0;
        public double kay = 0;
        public double fe = 0;
        public double fn = 0;
        public int zone = 0;
        public int segment = 0;
        public unittype un = unittype.metres;
        public string sph = "";
        public bool eneg = false;
        public bool nneg = false;
        public double baselat = 0;
        public double baselon = 0;
        public double basealt = 0;
        public double basex = 0;
        public double basey = 0;
        public double basez = 0;
        public int omformat = 0;
        public int omrectify = 0;
        public int omorigin = 0;
        public double omlat1 = 0;
        public double omlon1 = 0;
        public double omlat2 = 0;
        public double omlon2 = 0;
        public double omclat = 0;
        public double omclon = 0;
        public double omsf = 0;
        public double omangle = 0;
        public string adj = "";

        /// <summary>
        /// Non-null only after setup_adjustments has opened an OSTN02 adjustment successfully.
        /// </summary>
        public OStransform ostran = null;
        /// <summary>
        /// Holds an OSNI or OSI adjustment; reset to null when its open call fails.
        /// </summary>
        public osniosi osi = null;


        // description of preset
        public preset(DataTable dt,string presetname)
        {
            this.dt = dt;
            this.presetname = presetname;

            // Order matters: the row must be found before decoding, and decoding must set ptype
            // before initialise_preset tests it. If no row matches, decode_row returns false and
            // every field keeps its default.
            dr = Find_data_row();
            decode_row();

            initialise_preset();
        }

        public preset(string presetname)
        {
            this.presetname = presetname;
        }

        public void initialise_preset()
            // setup anything that might help at a later time...
        {
            // Only UTM presets get extra setup here; every other projection type is left as
            // decoded.
            if (ptype == projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR)
                global_gps.GetUTMDataByZone(this);
        }


        private projectiontype get_projection_type(string name)
        {
            projectiontype pt = projectiontype.unknown;

            // Matching is exact and case-sensitive, so an empty or unlisted code leaves the result
            // as unknown.
            switch (name)
            {
                case "TM":
                    pt = projectiontype.TRANSVERSE_MERCATOR;
                    break;
                case "OMS":
                    pt = projectiontype.OBLIQUE_MERCATOR_SWISS_VARIANT;
                    break;
                case "UTM":
                    pt = projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR;
                    break;
                case "LC1":
                    pt = projectiontype.LAMBERT_CONFORMAL_ONE_PARALLEL;
                    break;
                case "LC2":
                    pt = projectiontype.LAMBERT_CONFORMAL_TWO_PARALLEL;
                    break;
                case "SG":
                    pt = projectiontype.STEREOGRAPHIC;
                    break;
                case "CEA":
                    pt = projectiontype.CYLINDRICAL_EQUAL_AREA;
                    break;
                case "LCL":
                    pt = projectiontype.LOCAL_COORDINATE_SYSTEM;
                    break;
                case "AEA":
                    pt = projectiontype.ALBERS_EQUAL_AREA;
                    break;
                case "TOPO":
                    pt = projectiontype.TOPOCENTRIC;
                    break;
                case "RSO":
                    pt = projectiontype.OBLIQUE_MERCATOR_MALAYSIAN_VARIANT;
                    break;
            }

            return pt;
        }


        private DataRow Find_data_row()
        {
            if (dt == null)
                return null;

            // Returns the first row whose third column equals presetname exactly; any later rows
            // with the same name are ignored.
            foreach (DataRow dr in dt.Rows)
            {
                if ((string)dr[2] == presetname)
                {
                    return dr;
                }
            }

            return null;
        }

        private double SFfromSFR(double sfr)
        {
            // A zero reciprocal means none was given, so the neutral scale 1 is returned.
            // Otherwise, for example, sfr 2500 gives 1 - 1/2500 = 0.9996.
            if (sfr == 0)
                return 1;
            else
                return (1 - 1/sfr);
        }

        private unittype Find_unit_type(string units)
        {
            unittype ut = unittype.metres;

            // Any code other than UF or IF, including an empty string, falls back to metres.
            switch (units)
            {
                case "UF":
                    ut = unittype.us_feet;
                    break;
                case "IF":
                    ut = unittype.imperial_feet;
                    break;
            }

            return ut;
        }

        private bool ConvertTextAngleToRadians(ref double rads, string C)
        {
            // rads is zeroed first, so a false return always leaves 0 in the caller's variable.
            rads = 0;
            C = C.Trim();
            // Expects degrees, minutes, seconds and a hemisphere letter separated by single
            // spaces, for example "51 30 0 N". Repeated spaces produce empty entries and shift the
            // fields.
            string[] w = C.Split(' ');
            if (w.Length<4) 
                return false;
            int d = global_gps.getint(w[0].Trim());
            int m = global_gps.getint(w[1].Trim());
            double s = global_gps.getdouble(w[2].Trim());
            w[3] = w[3].Trim();
            w[3] = w[3].ToUpper();
            // Only N or E keep the sign from ConvertToRadians. Any other letter, such as S or W,
            // forces the result to be negative.
            bool p = ((w[3].CompareTo("N") == 0) || (w[3].CompareTo("E") == 0));

            rads = global_gps.ConvertToRadians(d, m, s);
            if(!p)
                rads = -Math.Abs(rads);

            return true;
        }

        private double ConvertTextAngleToRadians(object C)
        {
            string s = (string)C;
            double rads = 0;
            // Parse failure is mapped to 0, so a blank angle column cannot be told apart from an
            // angle of exactly zero.
            if (!ConvertTextAngleToRadians(ref rads,s))
                return 0;
            return rads;
        }

        private bool setup_adjustments()
        {
            if(adj.Length==0)
                return false;

            // adj is expected as "NAME,argument": the first part chooses the adjustment type and
            // the second part is passed to its open method.
            string[] la = adj.Split(',');
            if (la.Length < 2)
                return false;

            string las = la[0];
            string lac = la[1];

            if (las == "OSTN02")
            {
                ostran = new OStransform();
                // A failed open drops the object so that later code sees null rather than a
                // half-initialised transform.
                if (!ostran.open(lac))
                {
                    ostran = null;
                }
                else 
                    return true;
            }
            else if (las == "OSNI")
            {
                osi = new osniosi(projectionadjustment.OSNI);
                if (!osi.open(lac))
                {
                    osi = null;
                }
                else 
                    return true;
            }
            else if (las == "OSI")
            {
                osi = new osniosi(projectionadjustment.OSI);
                if (!osi.open(lac))
                {
                    osi = null;
                }
                else 
                    return true;
            }

            // Reached for an unknown name, or after any failed open.
            return false;
        }

        private char GetSegmentLetter(int index)
        {
            // UTM GRID SQUARE SEGMENTS
            string seg = "CDEFGHJKLMNPQRSTUVWX";   // UTM grid Square letters excluding "I" and "O" anyway .. "ABYZ" don't exist because our zones start at 20..
            // Maps 1 to 'C' up to 20 to 'X'; any value outside that range returns a space.
            if ((index >= 1) && (index <= 20))
                return seg[index-1];
            return ' ';
        }

        public static int GetSegmentIndex(char c)
        {
            // UTM GRID SQUARE SEGMENTS
            string seg = "CDEFGHJKLMNPQRSTUVWX";   // UTM grid Square letters excluding "I" and "O" anyway .. "ABYZ" don't exist because our zones start at 20..
            int index = 0;
            string s = "";

            // The char is upper-cased through a string so that a lowercase letter in the data
            // matches the list.
            s += c;
            s = s.ToUpper();
            c = s[0];

            // Linear scan that stops at the last index. For example, 'c' becomes 'C' and returns
            // 1. Any character not in the list also ends at index 19 and returns 20, the same as
            // 'X'.
            while ((c != seg[index]) && (index<19))
                index++;
            return index+1;
        }

        private bool decode_row()
        {
            string s = "";

            if (dr == null)
                return false;
            // Only country and state are checked for DBNull and turned into empty strings; every
            // other column is cast to string directly.
            COUNTRY = System.DBNull.Value.Equals(dr[0]) != true ? (string)dr[0] : "";
            STATE = System.DBNull.Value.Equals(dr[1]) != true ? (string)dr[1] : "";
            presetname = (string)dr[2];
            ptype = get_projection_type((string)dr[3]);
            fplat = ConvertTextAngleToRadians(dr[4]);
            fplon = ConvertTextAngleToRadians(dr[5]);
            nlat = ConvertTextAngleToRadians(dr[6]);
            cml = ConvertTextAngleToRadians(dr[7]);
            ol = ConvertTextAngleToRadians(dr[8]);
            sf = global_gps.getdouble((string)dr[9]);
            sfr = global_gps.getdouble((string)dr[10]);
            // A nonzero reciprocal scale factor in column 10 takes precedence over the direct
            // scale factor read from column 9.
            if (sfr != 0)
                sf = SFfromSFR(sfr);
            sp = ConvertTextAngleToRadians(dr[11]);
            spn = ConvertTextAngleToRadians(dr[12]);
            sps = ConvertTextAngleToRadians(dr[13]);
            grad = global_gps.getdouble((string)dr[14]);
            alpha = global_gps.getdouble((string)dr[15]);
            kay = global_gps.getdouble((string)dr[16]);
            fe = global_gps.getdouble((string)dr[17]);
            fn = global_gps.getdouble((string)dr[18]);
            zone = global_gps.getint((string)dr[19]);
            s = (string)dr[20];
            // Only the first character of the segment text is used; an empty cell gives segment 0.
            segment = (s.Length > 0) ? GetSegmentIndex(s[0]) : 0;
            un = Find_unit_type((string)dr[21]);
            sph = (string)dr[22];
            s = (string)dr[23];
            // Only the text "true", in any letter case, sets the flag; any other text leaves it
            // false.
            eneg = (s.ToUpper() == "TRUE");
            s = (string)dr[24];
            nneg = (s.ToUpper() == "TRUE");
            baselat = ConvertTextAngleToRadians(dr[25]);
            baselon = ConvertTextAngleToRadians(dr[26]);
            basealt = global_gps.getdouble((string)dr[27]);
            basex = global_gps.getdouble((string)dr[28]);
            basey = global_gps.getdouble((string)dr[29]);
            basez = global_gps.getdouble((string)dr[30]);
            omformat = global_gps.getint((string)dr[31]);
            omrectify = global_gps.getint((string)dr[32]);
            omorigin = global_gps.getint((string)dr[33]);
            omlat1 = ConvertTextAngleToRadians((string)dr[34]);
            omlon1 = ConvertTextAngleToRadians((string)dr[35]);
            omlat2 = ConvertTextAngleToRadians((string)dr[36]);
            omlon2 = ConvertTextAngleToRadians((string)dr[37]);
            omclat = ConvertTextAngleToRadians((string)dr[38]);
            omclon = ConvertTextAngleToRadians((string)dr[39]);
            omsf = global_gps.getdouble((string)dr[40]);
            omangle = ConvertTextAngleToRadians((string)dr[41]);
            adj = (string)dr[42];
            // Runs last because it needs adj. Its result is ignored, so a missing or failed
            // adjustment leaves both ostran and osi null.
            setup_adjustments();


            return true;
        }
    }
}
