/*
 * Converts projected coordinate-system WKT, parsed with ProjNet, into rows of DataTables, and
 * holds the text, file and logging helpers that this work uses. get_coordsys and get_datums parse
 * a WKT string and go on only if it is a projected system. They then pass it to a builder that
 * starts from a blank row, with every column set to a space, and fills it from the projection
 * parameters or from the horizontal datum. Each built row goes through add_if_name_unique, which
 * rejects duplicates by name, country and SPH, renames other clashes, and logs through diagnostic.
 * diagnostic appends to diagfile and diagstart empties it, so diagstart must run first for a run's
 * log to start empty.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Data;

using ProjNet.IO.CoordinateSystems;
using IProjectedCoordinateSystem = ProjNet.CoordinateSystems.ProjectedCoordinateSystem;
using IMathTransform = ProjNet.CoordinateSystems.Transformations.MathTransform;
using ILinearUnit = ProjNet.CoordinateSystems.LinearUnit;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace DatumListToXML
{
    public class basics
    {
        /// <summary>
        /// Relative path, so the log file lands in the process's current working directory.
        /// </summary>
        public static string diagfile = "diagnostics_DatumList.txt";
        /// <summary>
        /// Invariant number format, so seconds in Display_DMS always use '.' as the decimal
        /// separator whatever the machine's culture.
        /// </summary>
        public static IFormatProvider format = System.Globalization.NumberFormatInfo.InvariantInfo;

        /// <summary>
        /// Uses a nine-digit value of pi. As a result, 180 degrees comes back as 3.14159265 rather
        /// than Math.PI, and RadiansToDegrees uses the same constant so the two undo each other.
        /// </summary>
        public static double DegreesToRadians(double degs)
        {
            double rads = degs * 3.14159265 / 180.0;
            return rads;
        }
        public static double RadiansToDegrees(double Rads)
        {
            double degrees = Rads * 180.0 / 3.14159265;
            return degrees;
        }
        /// <summary>
        /// Splits an angle into whole degrees, whole minutes and seconds, and puts the sign back on
        /// D at the end. If israd is true, the input is converted from radians first.
        /// </summary>
        public static void ConvertToDMS(out int D, out int M, out double S, 
                     double angle, bool israd)
        {
            bool neg;
            if (angle < 0) {
                neg = true;
            }
            else {
                neg = false;
            }
            // Radians are converted from the absolute value and degrees are made absolute on the
            // next line, so the truncations below act on a positive degree value.
            if (israd) angle = RadiansToDegrees(Math.Abs(angle));
            if (neg) angle = Math.Abs(angle);
            // Casting to int truncates toward zero, so D, M and S all come out positive or zero
            // here. Example: -1.5 gives D = 1, M = 30, S = 0 before the sign is put back on D.
            D = (int)angle;
            angle -= D;
            angle *= 60;
            M = (int)angle;
            angle -= M;
            S = angle * 60;
            // Rounds a seconds value that is within a micro-second of 60 up into the next minute,
            // and carries that into degrees if needed. Example: 10.9999999999 gives D = 10, M =
            // 59, S ≈ 59.9999996, which becomes S = 0, M = 60, then M = 0, D = 11. A degree count
            // that reaches 360 wraps to 0.
            if (S >= 59.999999) {
                S = 0;
                M = M + 1;
                if (M == 60) {
                    M = 0;
                    D = D + 1;
                    if (D == 360) {
                        D = 0;
                    }
                }
            }

            // The sign is put back on D only, so M and S stay positive.
            if(neg) D = -D;
        }
        /// <summary>
        /// Same split as above, but the sign is returned separately in negative, and D, M and S are
        /// not signed. This keeps the sign for angles between -1 and 0, where D is 0 and could not
        /// carry it. Example with degrees: -33.5 gives negative = true, D = 33, M = 30, S = 0.
        /// </summary>
        public static void ConvertToDMS(out bool negative,
                                   out int D, out int M, out double S,
                                   double angle, bool israd)
        {
            if (angle < 0) {
                negative = true;
            }
            else {
                negative = false;
            }
            if (israd) angle = RadiansToDegrees(Math.Abs(angle));
            // For degree input, this negation makes a negative angle positive before the
            // truncations below.
            if (negative) angle = -angle;
            D = (int)angle;
            angle -= D;
            angle *= 60;
            M = (int)angle;
            angle -= M;
            S = angle * 60;
            // Same carry from about 60 seconds into minutes and degrees as in the first overload.
            if (S >= 59.999999)
            {
                S = 0;
                M = M + 1;
                if (M == 60)
                {
                    M = 0;
                    D = D + 1;
                    if (D == 360)
                    {
                        D = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Formats a signed DMS triple as space-separated text with a hemisphere letter taken from
        /// the sign of D. Because D holds the sign, an angle such as -0.5 (D = 0) is shown as N or
        /// E; the overload taking isneg keeps that sign.
        /// </summary>
        public static string Display_DMS(int D, int M, double S, bool islat)
        {
            string displaystring = "";

            bool neg;
            if (D < 0) {
                 neg = true;
            }
            else {
                 neg = false;
            }
 
            D = System.Math.Abs(D);

            // Latitudes use two-digit padding and longitudes three. The same padding is also
            // applied to minutes, so a longitude minute of 15 is written as 015.
            string f = "D3";
            if (islat) {
                f = "D2";
            }
            string dstring = D.ToString(f);
            string mstring = M.ToString(f);
            string sstring = S.ToString("F4", basics.format).Trim();
            string LorW = "";
            if (islat == true) {
                LorW = neg ? "S" : "N";
            }
            else {
                LorW = neg ? "W" : "E";
            }
            displaystring = dstring + " " + mstring + " " + sstring + " " + LorW;
            return displaystring;
        }
        /// <summary>
        /// Same text as the overload above, but the hemisphere comes from isneg instead of the sign
        /// of D. Example: isneg = true, D = 33, M = 30, S = 0, islat = true gives "33 30 0.0000 S".
        /// </summary>
        public static string Display_DMS(bool isneg, int D, int M, double S, bool islat)
        {
            string displaystring = "";


            D = System.Math.Abs(D);

            string f = "D3";
            if (islat) {
                f = "D2";
            }
            string dstring = D.ToString(f);
            string mstring = M.ToString(f);
            string sstring = S.ToString("F4", basics.format).Trim();
            string LorW = "";
            if (islat == true) {
                LorW = isneg ? "S" : "N";
            }
            else {
                LorW = isneg ? "W" : "E";
            }
            displaystring = dstring + " " + mstring + " " + sstring + " " + LorW;
            return displaystring;
        }
        /// <summary>
        /// Decimal degrees to hemisphere DMS text, with NaN passed through as "NaN". Example: 4.25
        /// as a longitude gives D = 4, M = 15, S = 0, and so "004 015 0.0000 E".
        /// </summary>
        public static string Display_DMS(double decdeg, bool islat)
        {
           if (Double.IsNaN(decdeg)) { return "NaN"; }

           int D;
           int M;
           double S;
           bool isneg;
           ConvertToDMS(out isneg, out D, out M, out S, decdeg, false);
           return Display_DMS(isneg, D, M, S, islat);
        }

        /// <summary>
        /// Writes one list item per line, replacing the file. Any existing file is first copied to
        /// fname.bak, which replaces an older .bak. Any exception shows a message box and returns
        /// false; a partly written file may remain.
        /// </summary>
        public static bool WriteTextListToFile(string fname, List<string> list)
        {
            try
            {
                string fullname = fname;
                if (File.Exists(fullname))
                {
                    if (File.Exists(fullname + ".bak"))
                    {
                        File.Delete(fullname + ".bak");
                    }
                    File.Copy(fullname, fullname + ".bak");
                    File.Delete(fullname);
                }
                // StreamWriter is constructed using File.CreateText
                StreamWriter w = File.CreateText(fullname);
                for (int i = 0; i < list.Count; i++)
                {
                    w.WriteLine(list[i]);
                }
                w.Close();
            }
            catch (Exception)
            {
                MessageBox.Show("Problem writing file: " + fname);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns every line trimmed of surrounding white space, including empty lines. A missing
        /// file gives an empty list with no message. A read error shows a message box and returns
        /// the lines read so far.
        /// </summary>
        public static List<string> ReadTextListFromFile(string fname)
        {
            List<string> list = new List<string>();
            list.Clear();
            string fullname = fname;
            if (!File.Exists(fullname))
            {
                return list;
            }
            try
            {
                using (StreamReader sr = new StreamReader(fullname))
                {
                    string line;

                    while ((line = sr.ReadLine()) != null)
                    {
                        line = line.Trim();
                        list.Add(line);
                    }
                    sr.Close();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("The file : " + fullname +
                    " could not be read by a text reader!" + " Exception: " + exception.Message);
                return list;
            }
            return list;
        }
        /// <summary>
        /// Like the overload above, but drops lines that are empty after trimming and lines whose
        /// first non-blank character is ignorechar, such as a comment marker.
        /// </summary>
        public static List<string> ReadTextListFromFile(string fname, char ignorechar)
        {
            List<string> list = new List<string>();
            list.Clear();
            string fullname = fname;
            if (!File.Exists(fullname))
            {
                return list;
            }
            try
            {
                using (StreamReader sr = new StreamReader(fullname))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        line = line.Trim();
                        if ((line.Length > 0) && (line[0] != ignorechar))
                        {
                            list.Add(line);
                        }
                    }
                    sr.Close();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show("The file : " + fullname +
                    " could not be read by a text reader!" + " Exception: " + exception.Message);
                return list;
            }
            return list;
        }

        /// <summary>
        /// Deletes and recreates the diagnostics file so it starts empty. Later diagnostic calls
        /// only append, so without this the log grows across runs.
        /// </summary>
        public static void diagstart()
        {
            if (File.Exists(basics.diagfile))
            {
                File.Delete(basics.diagfile);
            }
            FileStream fs = File.Create(basics.diagfile);
            fs.Close();
        }
        /// <summary>
        /// Opens, appends one CRLF-terminated line and closes the file on every call, so each entry
        /// is on disk as soon as the call returns.
        /// </summary>
        public static void diagnostic(string comment)
        {
            StreamWriter w = File.AppendText(basics.diagfile);
            w.Write(comment + '\r' + '\n');
            w.Close();
        }

        /// <summary>
        /// Returns a plain PROJCS string unchanged. For a COMPD_CS, it returns its PROJCS part,
        /// ending at the matching bracket so that any vertical system after it is dropped. Any
        /// other start, or a missing quote or bracket, gives "".
        /// </summary>
        public static string split_COMPD_CS_to_PROJCS(string compd_cs)
        {
           string projcs = "";

           if (compd_cs.Substring(0, 6) == "PROJCS") return compd_cs;
           // if it's not compound return the empty string "" - do nothing!!!!
           if (compd_cs.Substring(0,8) != "COMPD_CS") return "";
           // s1 is the text inside the first pair of quotes, which is the compound system's own
           // name.
           int i_start = compd_cs.IndexOf('\"');
           if (i_start < 0) return "";
           i_start += 1;
           int i_end = compd_cs.IndexOf('\"',i_start);
           if (i_end < 0) return "";
           i_end -= 1;
           int i_len = i_end - i_start + 1;
           string s1 = compd_cs.Substring(i_start,i_len);

           // Takes the first PROJCS and its whole bracketed body. matching_bracket counts nested
           // brackets, so the inner GEOGCS and PARAMETER brackets do not end it early.
           i_start = compd_cs.IndexOf("PROJCS");
           if (i_start < 0) return "";
           i_end = matching_bracket(compd_cs, i_start);
           if (i_end < 0) return "";
           // Ends at the ']' that closes the PROJCS, dropping any system after it and the
           // COMPD_CS's own closing bracket.
           i_len = i_end - i_start + 1;
           string s2 = compd_cs.Substring(i_start,i_len);

           i_start = s2.IndexOf('\"');
           if (i_start < 0) return ""; 
           i_end = s2.IndexOf('\"',i_start+1);
           if (i_end < 0) return "";
           // When the PROJCS already has a name, meaning its first pair of quotes is not empty, it
           // is returned as it is.
           if (i_end > i_start + 1) return s2;
           // For an empty PROJCS name, splices the compound name in between the quotes. Example:
           // COMPD_CS["A",PROJCS["",X],...] gives s21 = PROJCS[ and s22 = ",X], so the result is
           // PROJCS["A",X].
           string s21 = s2.Substring(0,i_start);
           i_len = s2.Length - s21.Length;
           string s22 = s2.Substring(i_end,i_len-1);

           projcs = s21 + '\"' + s1 + s22;
           return projcs;
        }

        /// <summary>
        /// Scans from start, counting '[' up and ']' down, and returns the index of the ']' that
        /// brings the count back to zero. Returns -1 if the string ends first; a ']' met before any
        /// '[' makes the count negative, so it never returns there.
        /// </summary>
        private static int matching_bracket(string s, int start)
        {
            int depth = 0;
            for (int i = start; i < s.Length; i++)
            {
                if (s[i] == '[') depth++;
                else if (s[i] == ']')
                {
                    depth--;
                    if (depth == 0) return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Checks whether a WKT string can be used for transformations. It parses the WKT, then
        /// projects a fixed longitude/latitude point from WGS84, inverts the result, and also
        /// rebuilds the reverse transformation from the projected system. Any exception on the way
        /// returns false; the computed points are only logged, never compared.
        /// </summary>
        public static bool test_transformation(string coordsystem)
        {
            bool showmessages = false;

            GeographicCoordinateSystem sph1 = GeographicCoordinateSystem.WGS84;

            CoordinateTransformationFactory ctfac = new CoordinateTransformationFactory();
            IProjectedCoordinateSystem pcsystem;
            ICoordinateTransformation trans;
            double[] pt1, pt2;
            IMathTransform imt;
            double[] pt3;

            try
            {
                pcsystem = CoordinateSystemWktReader.Parse(coordsystem) as IProjectedCoordinateSystem;

                trans = ctfac.CreateFromCoordinateSystems(sph1, pcsystem);
                if (showmessages) diagnostic("Original Coordinates:");
                // Point order is longitude then latitude, in degrees.
                double[] start = { 4.296545, 50.880324 };
                pt1 = start;
                if (showmessages) diagnostic(String.Format(pt1[0] +
                            ", " + pt1[1]));
                if (showmessages) diagnostic("Transformation:");
                pt2 = trans.MathTransform.Transform(pt1);
                if (showmessages) diagnostic(String.Format(pt2[0] +
                            ", " + pt2[1]));
                if (showmessages) diagnostic("Inverse Transformation:");
                imt = trans.MathTransform.Inverse();
                pt3 = imt.Transform(pt2);
                if (showmessages) diagnostic(String.Format(pt3[0] +
                          ", " + pt3[1]));
                if (showmessages) diagnostic("Reverse Transformation:");
                trans = ctfac.CreateFromCoordinateSystems(pcsystem, sph1);
                pt3 = trans.MathTransform.Transform(pt2);
                if (showmessages) diagnostic(String.Format(pt3[0] +
                          ", " + pt3[1]));
            }
            catch (Exception exception)
            {
                if (showmessages) diagnostic(exception.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Logs one column of a row as name = value.
        /// </summary>
        public static void record(DataRow dr, string colname)
        {
            diagnostic(colname + " = " + dr[colname]);
        }
        /// <summary>
        /// Logs the whole row as comma-joined values, prefixed by title.
        /// </summary>
        public static void record_row(DataRow dr, string title)
        {
            string s = get_csv_row(dr);
            string s2 = title + " " + s;
            diagnostic(s2);
        }
        /// <summary>
        /// Adds dr to dt unless a row already has the same Name value, COUNTRY and SPH, compared
        /// without case. Both rows must have string values in Name, COUNTRY and SPH; otherwise the
        /// cast or column lookup throws and the method returns false without adding.
        /// </summary>
        public static bool add_if_name_unique(DataRow dr, DataTable dt, string Name)
        {

            try
            {

                // try to find a matching name
                string drname = (string)dr[Name];
                drname = drname.ToLower();
                string drcountry = (string)dr["COUNTRY"];
                drcountry = drcountry.ToLower();

                string drsphroid = (string)dr["SPH"];
                drsphroid = drsphroid.ToLower();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr2 = dt.Rows[i];
                    string dt_name = (string)dr2[Name];
                    dt_name = dt_name.ToLower();
                    string dt_ctry = (string)dr2["COUNTRY"];
                    dt_ctry = dt_ctry.ToLower();
                    // Same name and country but a different SPH does not reject the row. Instead
                    // it is renamed to the lower-cased name plus "_" and the first letter of its
                    // SPH. Example: "Lambert II" with SPH "RGF93" becomes "lambert ii_r". Later
                    // rows are still compared against the original name.
                    if ((drname == dt_name) && (drcountry == dt_ctry))
                    {
                        string dt_sph = (string)dr2["SPH"];
                        dt_sph = dt_sph.ToLower();
                        if (dt_sph == drsphroid)
                        {
                            record_row(dr2, "Duplicate Existing record:");
                            record_row(dr, "Generated record:");
                            diagnostic("Record not overwritten!");
                            diagnostic("");
                            return false;
                        }
                        else
                        {
                            string appdx = drname + "_" + drsphroid.Substring(0,1);
                            dr[Name] = appdx;
                        }
                    }
                }
                // Re-read with its original case, because the comparison above used a lower-cased
                // copy. Only this one exact SPH value is replaced.
                drsphroid = (string)dr["SPH"];
                if (drsphroid == "China 2000=ITRF97,2000,EURA")
                {
                    dr["SPH"] = "ITRF2008_to_ITRF97";
                }

                record_row(dr, "Adding: ");
                dt.Rows.Add(dr);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Joins the row's values with commas, without quoting. A null or DBNull value becomes an
        /// empty field, and commas inside values are not escaped.
        /// </summary>
        public static string get_csv_row(DataRow dr)
        {
            string s = "";
            object[] objarray = dr.ItemArray;
            for (int i = 0; i < objarray.Length; i++)
            {
                s += objarray[i];
                if (i < objarray.Length - 1)
                {
                    s += ",";
                }
            }
            return s;
        }
        /// <summary>
        /// Fills every column with a single space rather than leaving it DBNull. This lets fields
        /// that are never set still join and cast as strings in get_csv_row and add_if_name_unique.
        /// </summary>
        public static DataRow get_blank_row(DataTable dt)
        {
            DataRow dr = dt.NewRow();
            object[] objarray = dr.ItemArray;
            for (int i = 0; i < objarray.Length; i++)
            {
                dr[i] = " ";
            }
            return dr;
        }

        /// <summary>
        /// Returns null for WKT that fails to parse or is not a projected system. Otherwise it adds
        /// a TM or LC2 row to dt when the projection type is supported, and returns the parsed
        /// system either way.
        /// </summary>
        public static IProjectedCoordinateSystem get_coordsys(string coordsystem, DataTable dt)
        {
            GeographicCoordinateSystem sph1 = GeographicCoordinateSystem.WGS84;
            
            IProjectedCoordinateSystem pcsystem;
            try {
                pcsystem = CoordinateSystemWktReader.Parse(coordsystem) as
                                         IProjectedCoordinateSystem;
                if (pcsystem == null) return null;
                determine_row_from_coordsystem(pcsystem, dt);
                return pcsystem;
            }
            catch (Exception)
            {
                return null;
            }
        }
 

        /// <summary>
        /// Index of the first '/' if it is past the start, otherwise of the first space. A '/' at
        /// index 0 returns 0, and -1 means neither was found. Example: "France/Lambert II" gives 6,
        /// and "UTM 31N" gives 3.
        /// </summary>
        private static int country_split_point(string name)
        {
            int i1 = name.IndexOf('/');
            int i2 = name.IndexOf(' ');

            if (i1 > 0) return i1;
            if (i1 < 0) return i2;
            return i1;

        }

        /// <summary>
        /// Text before the split point, or the whole name if there is none. Example:
        /// "France/Lambert II" gives "France".
        /// </summary>
        public static string get_country(string name)
        {          
            int isplit = country_split_point(name);           
            if (isplit < 0)
            {
                if (name.Length > 0) return name;
                return "";
            }
            string s = name.Substring(0, isplit);
            return s;
        }
        /// <summary>
        /// Text after the split point, or the whole name if there is none. A name ending at the
        /// split point gives "". Example: "France/Lambert II" gives "Lambert II".
        /// </summary>
        public static string get_county(string name)
        {
            int isplit = country_split_point(name);

             if (isplit < 0)
            {
                if (name.Length > 0) return name;
                return "";
            }
            if ((isplit + 1) < name.Length)
            {
                string s = name.Substring(isplit + 1);
                return s;
            }
            return "";
        }
        /// <summary>
        /// Starts a projection row whose NAME is the full system name. If the name can be split,
        /// COUNTRY gets the prefix and NAME gets the remainder; an empty part leaves that field
        /// unchanged.
        /// </summary>
        private static DataRow determine_initial_fields(IProjectedCoordinateSystem csystem, DataTable dt)
        {
            bool showmessages = true;
            // create a new row
            DataRow drx = get_blank_row(dt);

            // now start to populate a new row..
            // Name
            drx["NAME"] = csystem.Name;
            if (showmessages) diagnostic("Csystem NAME = " + drx["NAME"]);
 
            string ctry = get_country(csystem.Name);
            if (ctry.Length > 0)
            {
                drx["COUNTRY"] = ctry;
            }
            if (showmessages) diagnostic("COUNTRY = " + drx["COUNTRY"]);
            ctry = get_county(csystem.Name);
            
            if (ctry.Length > 0)
            {
                drx["NAME"] = ctry;
            }
            if (showmessages) diagnostic("NAME = " + drx["NAME"]);


            return drx;
        }
        /// <summary>
        /// Fills the Transverse Mercator columns: OL and CML as DMS text, SF to eight decimals, and
        /// FE and FN to four decimals. Parameter names not listed here are ignored.
        /// </summary>
        private static void determine_TM_row_from_coordsystem(IProjectedCoordinateSystem csystem, DataTable dt)
        {        
            bool showmessages = false;

            DataRow drx = determine_initial_fields(csystem, dt);
            drx["TYPE"] = "TM";
            if (showmessages) record(drx, "TYPE");
            // now parse the coordinates
            int npm = csystem.Projection.NumParameters;
            for (int i_parm = 0; i_parm < npm; i_parm++)
            {
                 ProjectionParameter pp = csystem.Projection.GetParameter(i_parm);
                 switch (pp.Name)
                 {
                     case "latitude_of_origin":
                        double dlatdeg = pp.Value;
                        drx["OL"] = Display_DMS(dlatdeg, true);
                        break;
                     case "central_meridian":
                        drx["CML"] = Display_DMS(pp.Value, false);
                        break;
                     case "scale_factor":
                        drx["SF"] = pp.Value.ToString("F8");
                        break;
                     case "false_easting":
                        drx["FE"] = pp.Value.ToString("F4");
                        break;
                     case "false_northing":
                        drx["FN"] = pp.Value.ToString("F4");
                        break;                        
                 }
                 // Spheroid
                 string sphd = csystem.HorizontalDatum.Name;
                 // Set inside the parameter loop, so SPH and UN are rewritten with the same value
                 // for each parameter. A projection with no parameters leaves both as a blank
                 // space.
                 drx["SPH"] = sphd;

                 // Units
                 ILinearUnit u = csystem.LinearUnit;
                 // Only these five unit names are mapped: M for metre, IF for foot and UF for US
                 // survey foot. Any other name leaves UN blank.
                 switch (u.Name)
                 {
                     case "metre":       
                        drx["UN"] = "M";
                        break;
                     case "Meters":
                        drx["UN"] = "M";
                        break;
                     case "Foot":
                        drx["UN"] = "IF";
                        break;
                     case "foot":
                        drx["UN"] = "IF";
                        break;
                     case "US survey foot":
                        drx["UN"] = "UF";
                        break;
                 }
            }         


            // The result is not checked, so a duplicate is only recorded in the diagnostics log.
            add_if_name_unique(drx, dt, "NAME");

        }

        /// <summary>
        /// Same layout as the TM builder, for the two-parallel Lambert conic. Here the standard
        /// parallels go into SPN and SPS as decimal degrees to eight places, while OL and CML are
        /// DMS text.
        /// </summary>
        private static void determine_LC2_row_from_coordsystem(IProjectedCoordinateSystem csystem, DataTable dt)
        {
            bool showmessages = true;

            DataRow drx = determine_initial_fields(csystem, dt);
            drx["TYPE"] = "LC2";
            if (showmessages) record(drx, "TYPE");
            // now parse the coordinates
            int npm = csystem.Projection.NumParameters;
            for (int i_parm = 0; i_parm < npm; i_parm++)
            {
                ProjectionParameter pp = csystem.Projection.GetParameter(i_parm);
                switch (pp.Name)
                {
                    case "latitude_of_origin":
                        double dlatdeg = pp.Value;
                        drx["OL"] = Display_DMS(dlatdeg, true);
                        break;
                    case "central_meridian":
                        drx["CML"] = Display_DMS(pp.Value, false);
                        break;
                    case "standard_parallel_1":
                        drx["SPN"] = pp.Value.ToString("F8");
                        break;
                    case "standard_parallel_2":
                        drx["SPS"] = pp.Value.ToString("F8");
                        break;
                    case "false_easting":
                        drx["FE"] = pp.Value.ToString("F4");
                        break;
                    case "false_northing":
                        drx["FN"] = pp.Value.ToString("F4");
                        break;
                }
                // Spheroid
                string sphd = csystem.HorizontalDatum.Name;
                drx["SPH"] = sphd;


                // Units
                ILinearUnit u = csystem.LinearUnit;
                switch (u.Name)
                {
                    case "metre":
                        drx["UN"] = "M";
                        break;
                    case "Meters":
                        drx["UN"] = "M";
                        break;
                    case "Foot":
                        drx["UN"] = "IF";
                        break;
                    case "foot":
                        drx["UN"] = "IF";
                        break;
                    case "US survey foot":
                        drx["UN"] = "UF";
                        break;
                }
            }
            // As in the TM builder, the result is ignored and a rejected duplicate appears only in
            // the log.
            add_if_name_unique(drx, dt, "NAME");

        }
        /// <summary>
        /// Builds a datum row from the horizontal datum. It holds the ellipsoid's semi-major axis,
        /// its first eccentricity squared, the shift to WGS84, and, when present, the rotations and
        /// scale.
        /// </summary>
        private static void determine_datum_row_from_coordsystem(IProjectedCoordinateSystem csystem, DataTable dt)
        {

            // create a new row
            DataRow drd = get_blank_row(dt);

            string sphd = csystem.HorizontalDatum.Name;
            drd["Datum Name"] = sphd;

            double semimajoraxis = csystem.HorizontalDatum.Ellipsoid.SemiMajorAxis;
            double semiminoraxis = csystem.HorizontalDatum.Ellipsoid.SemiMinorAxis;
            // e² = 1 - (b/a)². Example: b/a = 0.99664719 gives about 0.00669438.
            double ratio = semiminoraxis / semimajoraxis;
            double ecc2 = 1.0 - ratio * ratio;

            drd["Semi Major Axis"] = semimajoraxis.ToString("F12");
            drd["Eccentricity^2"] = ecc2.ToString("F16");

            drd["DX"] = csystem.HorizontalDatum.Wgs84Parameters.Dx.ToString("F4");
            drd["DY"] = csystem.HorizontalDatum.Wgs84Parameters.Dy.ToString("F4");
            drd["DZ"] = csystem.HorizontalDatum.Wgs84Parameters.Dz.ToString("F4");

            double x = csystem.HorizontalDatum.Wgs84Parameters.Ex;
            double y = csystem.HorizontalDatum.Wgs84Parameters.Ey;
            double z = csystem.HorizontalDatum.Wgs84Parameters.Ez;
            double S = csystem.HorizontalDatum.Wgs84Parameters.Ppm;

            // The rotation and scale columns are written only when the summed magnitudes of
            // rotations and ppm go above 0.001. Otherwise they keep their blank-space value.
            if (Math.Abs(x) + Math.Abs(y) + Math.Abs(z) + Math.Abs(S) > 0.001)
            {
                // scale is represented differently in DatumList.csv!
                double appscale = 1.0 + (S / 1000000.0);
                // Stored as a factor rather than in ppm. Example: Ppm 2.5 becomes 1 + 2.5/1000000
                // = 1.000002500000000.
                drd["Scale"] = appscale.ToString("F15");
                drd["Rotation X-axis"] = x.ToString("F4");
                drd["Rotation Y-axis"] = y.ToString("F4");
                drd["Rotation Z-axis"] = z.ToString("F4");
                drd["Rotation type"] = "1";

            }

            // Keyed on Datum Name. The duplicate check still reads the COUNTRY and SPH columns, so
            // the table needs both.
            add_if_name_unique(drd, dt, "Datum Name");

        }
        /// <summary>
        /// Only Transverse_Mercator and Lambert_Conformal_Conic_2SP produce a row. Any other
        /// projection name adds nothing and is not logged.
        /// </summary>
        private static void determine_row_from_coordsystem(IProjectedCoordinateSystem csystem, DataTable dt)
        {

            bool showmessages = false;
            if (showmessages) diagnostic(csystem.Projection.Name);

            switch (csystem.Projection.Name)
            {
                case "Transverse_Mercator":
                   determine_TM_row_from_coordsystem(csystem, dt);
                   break;
                case "Lambert_Conformal_Conic_2SP":
                    determine_LC2_row_from_coordsystem(csystem, dt);
                    break;
            }

        }
        /// <summary>
        /// Same parsing and null rules as get_coordsys, but adds a datum row instead of a
        /// projection row.
        /// </summary>
        public static IProjectedCoordinateSystem get_datums(string coordsystem, DataTable dt)
        {
            GeographicCoordinateSystem sph1 = GeographicCoordinateSystem.WGS84;

            IProjectedCoordinateSystem pcsystem;
            try
            {
                pcsystem = CoordinateSystemWktReader.Parse(coordsystem) as
                                         IProjectedCoordinateSystem;
                if (pcsystem == null) return null;
                determine_datum_row_from_coordsystem(pcsystem, dt);
                return pcsystem;
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
