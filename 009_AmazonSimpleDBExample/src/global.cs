/*
 * Converts between latitude/longitude and fractional map tile positions, and loads geodetic datum
 * and projection preset parameters from a caller-supplied DataTable. TileCoordinate uses the
 * spherical Mercator tile formulas scaled by global_gps.scalefactor, and can also offset a known
 * tile position by a pixel distance measured in global_gps.blocksize units. datum and preset
 * follow the same sequence: store the table and name, find the first row whose name column matches
 * after trimming and lower-casing, then decode that row's text fields into numbers, with angles
 * converted to radians. Their name-only constructors skip both steps, so every parameter keeps its
 * field default. preset then runs UTM zone setup and may open a grid adjustment file named in its
 * ADJ column.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace AmazonSimpleDBExample
{
    /// <summary>
    /// Fractional tile position at a zoom level; row grows southward and column grows eastward,
    /// both multiplied by global_gps.scalefactor.
    /// </summary>
    public class TileCoordinate
    {
        public double row, column, zoom;

        public TileCoordinate()
        {
            row = column = zoom = 0;
        }

        /// <summary>
        /// Moves a known position by the pixel offset between two screen points: if
        /// global_gps.blocksize is B, a point B/2 pixels right of knownpos lands half a column
        /// further east, and screen Y growing downward adds to row.
        /// </summary>
        public TileCoordinate(TileCoordinate known, Point knownpos, Point requiredpos)
        {
            double cols = (double)(requiredpos.X - knownpos.X) / (double)global_gps.blocksize;
            double rows = (double)(requiredpos.Y - knownpos.Y) / (double)global_gps.blocksize;
            // The intermediate object only receives the sums; zoom is never rescaled, so the
            // result stays on the known position's zoom level.
            TileCoordinate reqd = new TileCoordinate(known.column + cols, known.row + rows, known.zoom);
            row = reqd.row;
            column = reqd.column;
            zoom = known.zoom;
        }

        public TileCoordinate(double column, double row, int zoom)
        {
            this.row = row; this.column = column; this.zoom=zoom;
        }

        public TileCoordinate(double column, double row, double zoom)
        {
            this.row = row; this.column = column; this.zoom = zoom;
        }

        /// <summary>
        /// Relies on TileCoord writing this object's fields; the copy it returns is dropped. Beyond
        /// the latitude limit TileCoord returns before assigning, so row, column and zoom keep
        /// their default of 0.
        /// </summary>
        public TileCoordinate(EarthCoordinate earth, int zoom)
        {
            TileCoord(earth, zoom);
        }


        /// <summary>
        /// Sets this object's fields and also returns a new copy, or null for latitudes past about
        /// 85.05 degrees, where the Mercator y reaches the top or bottom edge of the grid. Worked
        /// case: lat 0, lon 0, zoom 1 gives sinlat 0, ytile 0, pow2 2, doubletileY 2*0.5 = 1 and
        /// doubletileX 2*(1/2) = 1, so row = column = scalefactor.
        /// </summary>
        public TileCoordinate TileCoord(EarthCoordinate earth, int zoom)
        {

            if (Math.Abs(earth.lat) > 85.0511287798066)
            {
                return null;
            }

            double sinlat = Math.Sin(earth.lat * global.PI / 180.0);
            // Longitude maps linearly to -1..1, so lon 180 gives xtile 1 and a column of
            // pow2*scalefactor, the east edge.
            double xtile = earth.lon / 180.0;
            // 0.5*ln((1+s)/(1-s)) is the inverse hyperbolic tangent of sin(lat), the Mercator y.
            // Dividing by pi maps the allowed latitude range onto -1..1.
            double ytile = 0.5 * (Math.Log((1 + sinlat) / (1 - sinlat))) / global.PI;

            double pow2 = Math.Pow(2.0, zoom);
            // Flips y so that ytile 1 (the north limit) gives row 0 and ytile -1 gives row pow2.
            double doubletileY = pow2 * ((1 - ytile) / 2);

            double doubletileX = pow2 * ((xtile + 1.0) / 2.0);

            row = global_gps.scalefactor * doubletileY;
            column = global_gps.scalefactor * doubletileX;
            this.zoom = zoom;

            return new TileCoordinate(column, row, zoom);

        }

        /// <summary>
        /// Same as the int overload, but the zoom may be fractional because Math.Pow accepts any
        /// exponent.
        /// </summary>
        public TileCoordinate TileCoord(EarthCoordinate earth, double zoom)
        {

            if (Math.Abs(earth.lat) > 85.0511287798066)
            {
                return null;
            }

            double sinlat = Math.Sin(earth.lat * global.PI / 180.0);
            double xtile = earth.lon / 180.0;
            double ytile = 0.5 * (Math.Log((1 + sinlat) / (1 - sinlat))) / global.PI;


            double pow2 = Math.Pow(2.0, zoom);
            double doubletileY = pow2 * ((1 - ytile) / 2);

            double doubletileX = pow2 * ((xtile + 1.0) / 2.0);

            row = global_gps.scalefactor * doubletileY;
            column = global_gps.scalefactor * doubletileX;
            this.zoom = zoom;

            return new TileCoordinate(column, row, zoom);

        }

        /// <summary>
        /// Inverse of TileCoord. It removes the scale factor, maps row and column back to -1..1,
        /// takes lon = 180*x and lat = asin(tanh(pi*y)); (e^(2pi*y)-1)/(e^(2pi*y)+1) is that tanh.
        /// Worked case: row = column = scalefactor at zoom 1 gives 1 - 2*1/2 = 0 for both, so lat 0
        /// and lon 0, which matches the TileCoord example.
        /// </summary>
        public EarthCoordinate EarthCoord()
        {
            EarthCoordinate earth = new EarthCoordinate(0, 0, 0);
            double zoompow2 = Math.Pow(2.0, zoom);
            double rowdivided = row / global_gps.scalefactor;
            double coldivided = column / global_gps.scalefactor;

            double doubletiley = 2.0 * rowdivided / zoompow2;
            doubletiley = 1.0 - doubletiley;
            double doubletilex = 2.0 * coldivided / zoompow2;
            doubletilex = doubletilex - 1.0;
            double lon = 180.0 * doubletilex;

            double PIlat = 2.0 * global.PI * doubletiley;
            double expPIlat = Math.Exp(PIlat);
            double xprod = 0;
            try
            {
                xprod = (expPIlat - 1.0) / (expPIlat + 1.0);
            }
            catch
            {
                return earth;
            }
            // Math.Asin is only defined on -1..1. Outside that range the zero coordinate created
            // above is returned, the same result as the catch.
            if (xprod < -1.0 || xprod > 1.0) return earth;
            double asinxprod = Math.Asin(xprod);
            double lat = global_gps.RadiansToDegrees(asinxprod);

            earth = new EarthCoordinate(lat, lon, 0);

            return earth;
        }

        /// <summary>
        /// Ceiling and Floor bracket the fractional row: row 3.4 gives lower_row 3 and upper_row 4,
        /// while a whole row such as 3.0 gives 3 for both.
        /// </summary>
        public int upper_row
        {
            get
            {
                double upper_row = Math.Ceiling(row);
                return (int)upper_row;
            }
        }

        public int lower_row
        {
            get
            {
                double lower_row = Math.Floor(row);
                return (int)lower_row;
            }
        }

        /// <summary>
        /// Column counterparts of upper_row and lower_row, with the same bracketing rule.
        /// </summary>
        public int upper_column
        {
            get
            {
                double upper_column = Math.Ceiling(column);
                return (int)upper_column;
            }
        }

        public int lower_column
        {
            get
            {
                double lower_column = Math.Floor(column);
                return (int)lower_column;
            }
        }

    }

    /// <summary>
    /// Geodetic datum parameters (shift, ellipsoid and optional rotations and scale) read from the
    /// table row whose "Datum Name" matches datumname.
    /// </summary>
    public class datum
    {
        public bool IsValid = false;

        public string datumname = "";
        /// <summary>
        /// Translation values copied from the DX, DY and DZ columns.
        /// </summary>
        public double dx = 0;
        public double dy = 0;
        public double dz = 0;
        public double a_axis = 0;
        public double e_squared = 0;

        // computed
        public double a = 0;
        /// <summary>
        /// b and f are derived in decode_row from a_axis and e_squared; until a row is decoded they
        /// stay 0.
        /// </summary>
        public double b = 0;
        public double e = 0;
        public double f = 0;

        /// <summary>
        /// Becomes true only when the Rotation X-axis column has text; the Y and Z rotations alone
        /// do not set it.
        /// </summary>
        public bool Is7pt = false;
        public double alpha = 0;    // rotation 
        public double beta = 0;
        public double gamma = 0;
        /// <summary>
        /// Stays 1.0 when the Scale column is empty.
        /// </summary>
        public double M = 1.0;      // scale
        /// <summary>
        /// Chooses how the raw rotation values are converted in decode_row; it stays 1 when the
        /// Rotation type column is empty.
        /// </summary>
        public int rottype = 1;

        /// <summary>
        /// dr remains null when no row matches, and decode_row then leaves every parameter at its
        /// default.
        /// </summary>
        DataTable dt = null;
        DataRow dr = null;

        /// <summary>
        /// Order matters: dt and datumname must be set before Find_data_row, and dr must be found
        /// before decode_row reads it.
        /// </summary>
        public datum(DataTable dt,string datumname)
        {
            this.dt = dt;
            this.datumname = datumname;
            dr = Find_data_row();
            decode_row();
        }

        public datum(string datumname)
        {
            this.datumname = datumname;
        }

        public datum()
        {

        }

        /// <summary>
        /// Compares trimmed, lower-cased names, so " WGS 84 " and "wgs 84" match; the first
        /// matching row wins, and null is returned when dt is null or nothing matches.
        /// </summary>
        DataRow Find_data_row()
        {
            if (dt == null) return null;
            string D = datumname.Trim().ToLower();
            foreach (DataRow r in dt.Rows)
            {
                if (((string)r["Datum Name"]).Trim().ToLower() == D)
                {
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false without touching any field when no row was found.
        /// </summary>
        bool decode_row()
        {

            if (dr == null) return false;
            dx = global_gps.getdouble(global.fieldstring(dr["DX"]));
            dy = global_gps.getdouble(global.fieldstring(dr["DY"]));
            dz = global_gps.getdouble(global.fieldstring(dr["DZ"]));
            a_axis = global_gps.getdouble(global.fieldstring(dr["Semi Major Axis"]));
            e_squared = global_gps.getdouble(global.fieldstring(dr["Eccentricity^2"]));

            // a, b, e, f are computed (OS element names)
            a = a_axis;
            // Worked case: e_squared 0.00669438 gives e of about 0.0818192, sqrt(1 - e_squared) of
            // about 0.9966472, f of about 0.0033528, and b = 0.9966472*a.
            e = Math.Sqrt(e_squared);
            f = 1.0 - Math.Sqrt(1.0 - e_squared);
            b = (1.0 - f) * a;


            // The rotation, scale and type columns are optional; empty text leaves the field
            // default in place.
            string r1 = global.fieldstring(dr["Rotation X-axis"]).Trim();
            if (r1.Length > 0)
            {
                alpha = global_gps.getdouble(r1);
                Is7pt = true;
            }

            string r2 = global.fieldstring(dr["Rotation Y-axis"]).Trim();
            if (r2.Length > 0)
            {
                beta = global_gps.getdouble(r2);
            }

            string r3 = global.fieldstring(dr["Rotation Z-axis"]).Trim();
            if (r3.Length > 0)
            {
                gamma = global_gps.getdouble(r3);
            }

            string r4 = global.fieldstring(dr["Scale"]).Trim();
            if (r4.Length > 0)
            {
                M = global_gps.getdouble(r4);
            }

            string r5 = global.fieldstring(dr["Rotation type"]).Trim();
            if (r5.Length > 0)
            {
                rottype = global_gps.getint(r5);
            }

            // rottype 1 reads the rotations as arc-seconds, so alpha 1.0 becomes 1/3600 degree
            // (about 4.848e-6 rad after the conversion below). rottype 0 first multiplies by
            // 0.324, so alpha 1.0 becomes 9e-5 degree. Any other value leaves the numbers as
            // degrees.
            switch (rottype)
            {
                case 0:
                    alpha = 0.324 * alpha / 3600.0;
                    beta = 0.324 * beta / 3600.0;
                    gamma = 0.324 * gamma / 3600.0;
                    break;
                case 1:
                    alpha = alpha / 3600.0;
                    beta = beta / 3600.0;
                    gamma = gamma / 3600.0;
                    break;

            }

            // After this, all three rotations are held in radians whatever rottype was.
            alpha = global_gps.DegreesToRadians(alpha);
            beta = global_gps.DegreesToRadians(beta);
            gamma = global_gps.DegreesToRadians(gamma);

            return true;
        }

    }


    /// <summary>
    /// Projection preset read from the table row whose NAME matches presetname. Angle columns are
    /// decoded to radians, and the remaining numeric columns are parsed as numbers.
    /// </summary>
    public class preset
    {
        // parameters 
        public string presetname = "";
        public DataTable dt = null;
        public DataRow dr = null;
        /// <summary>
        /// Set from the TYPE code by get_projection_type; stays unknown when the code is not
        /// recognised.
        /// </summary>
        public projectiontype ptype = projectiontype.unknown;
        /// <summary>
        /// These are parsed from the text column of the same upper-case name and stored in radians;
        /// a missing or malformed value gives 0.
        /// </summary>
        public double fplat = 0.0;
        public double fplon = 0.0;
        public double nlat = 0.0;
        public double cml = 0.0;
        public double ol = 0.0;
        // scale factor
        public double sfr = 0.0;
        /// <summary>
        /// Defaults to 1.0 and is replaced by the SF column when that has text, or by a value
        /// derived from sfr when SFR is nonzero.
        /// </summary>
        public double sf = 1.0;
        public double sp = 0.0;
        public double spn = 0.0;
        public double sps = 0.0;
        public double grad = 0.0;
        public double alpha = 0.0;
        public double kay = 0.0;
        public double fe = 0.0;
        public double fn = 0.0;
        /// <summary>
        /// segment holds the one-based index of the SEGMENT letter in the band string used by
        /// GetSegmentLtr, or 0 when the column is empty.
        /// </summary>
        public int zone = 0;
        public int segment = 0;
        /// <summary>
        /// True only when the ENEG or NNEG text equals TRUE, ignoring case.
        /// </summary>
        public bool eneg = false;
        public bool nneg = false;
        public unittype un = unittype.metres;
        public string sph = "";
        public string adj = "";  // any adjustment, e.g. OSTN02; format "type,path"
        public string COUNTRY = "";
        public string STATE = "";
        public string LANGUAGE = "";
        public string KEYBOARD = "";
        // azimuthal
        public double baselat = 0.0;
        public double baselon = 0.0;
        public double basealt = 0.0;
        public double basex = 0.0;
        public double basey = 0.0;
        public double basez = 0.0;

        // omformat
        public int omformat;
        public int omrectify;
        public int omorigin;
        public double omlat1 = 0.0;
        public double omlon1 = 0.0;
        public double omlat2 = 0.0;
        public double omlon2 = 0.0;
        public double omclat = 0.0;
        public double omclon = 0.0;
        public double omsf = 0.0;
        public double omangle = 0.0;
        /// <summary>
        /// Set by setup_adjustments only when the file in adj opens; otherwise these stay null.
        /// </summary>
        public OStransform ostran = null;
        public osniosi osi = null;

        /// <summary>
        /// Looks up the row, decodes it, then runs initialise_preset. When no row matches, ptype
        /// stays unknown and the last step does nothing.
        /// </summary>
        public preset(DataTable dt, string presetname)
        {
            this.dt = dt;
            this.presetname = presetname;
            dr = Find_data_row();
            decode_row();

            initialise_preset();

 
        }

        public preset(string presetname)
        {
            this.presetname = presetname;
        }

        /// <summary>
        /// Only UTM presets need extra work; the preset itself is passed to
        /// global_gps.GetUTMDataByZone.
        /// </summary>
        public void initialise_preset()
        {
            switch (ptype)
            {
                case projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR:
                    global_gps.GetUTMDataByZone(this);
                    break;
            }

        }


        /// <summary>
        /// Exact, case-sensitive match on the short code, so "tm" or " TM" give unknown.
        /// </summary>
        projectiontype get_projection_type(string name)
        {
            projectiontype ptype = projectiontype.unknown;
            switch (name)
            {
                case "TM":
                    ptype = projectiontype.TRANSVERSE_MERCATOR;
                    break;
                case "OMS":
                    ptype = projectiontype.OBLIQUE_MERCATOR_SWISS_VARIANT;
                    break;

                case "UTM":
                    ptype = projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR;
                    break;
                case "LC1":
                    ptype = projectiontype.LAMBERT_CONFORMAL_ONE_PARALLEL;
                    break;
                case "LC2":
                    ptype = projectiontype.LAMBERT_CONFORMAL_TWO_PARALLEL;
                    break;

                case "SG":
                    ptype = projectiontype.STEREOGRAPHIC;
                    break;

                case "CEA":
                    ptype = projectiontype.CYLINDRICAL_EQUAL_AREA;
                    break;

                case "LCL":
                    ptype = projectiontype.LOCAL_COORDINATE_SYSTEM;
                    break;
                case "AEA":
                    ptype = projectiontype.ALBERS_EQUAL_AREA;
                    break;

                case "TOPO":
                    ptype = projectiontype.TOPOCENTRIC;
                    break;

                case "RSO":
                    ptype = projectiontype.OBLIQUE_MERCATOR_MALAYSIAN_VARIANT;
                    break;

                case "KVK":
                    ptype = projectiontype.KROVAK_EPSG_9819; // elliptical
                    break;

                case "KVK1":
                    ptype = projectiontype.KROVAK_EPSG_1041; // sphere
                    break;

                case "KVK2":
                    ptype = projectiontype.KROVAK_EPSG_1042; // elliptical
                    break;

                case "KVK3":
                    ptype = projectiontype.KROVAK_EPSG_1043; // modified elliptical
                    break;

            }
            return ptype;
        }

        /// <summary>
        /// Parses a lower-case "utm" name into zone digits and one band letter, then returns the
        /// last table row of TYPE utm whose columns 19 and 20 equal them. Trace for "utm32u": u, t
        /// and m come before any digit and are skipped; '3' starts the zone; '2' extends it to
        /// "32"; 'u' becomes the hemisphere. Digits after the letter, and a, b, i, o, y and z, are
        /// ignored.
        /// </summary>
        DataRow REA_FindCompatibleProjection(string s)
        {
            if (s.StartsWith("utm"))
            {
                // locate exact match
                int index = -1;
                bool iszone = false;
                bool ishemisphere = false;
                string zone = "";
                string hemisphere = "";

                foreach (char c in s)
                {
                    if (iszone)
                    {
                        switch (c)
                        {
                            case '9':
                            case '8':
                            case '7':
                            case '6':
                            case '5':
                            case '4':
                            case '3':
                            case '2':
                            case '1':
                            case '0':
                                if (ishemisphere) break;
                                zone += c;
                                break;
                            case 'e':
                            case 'f':
                            case 'g':
                            case 'h':
                            case 'j':
                            case 'k':
                            case 'l':
                            case 'm':
                            case 'n':
                            case 'p':
                            case 'q':
                            case 'r':
                            case 's':
                            case 't':
                            case 'u':
                            case 'v':
                            case 'w':
                            case 'x':
                            case 'c':
                            case 'd':
                                if (ishemisphere) break;
                                hemisphere += c;
                                ishemisphere = true;
                                break;
                            case 'i':
                            case 'o':
                                break;
                            default: break;


                        }
                    }
                    else
                    {
                        switch (c)
                        {
                            case '1':
                            case '2':
                            case '3':
                            case '4':
                            case '5':
                            case '6':
                            case '7':
                            case '8':
                            case '9':
                            case '0':
                                zone += c;
                                iszone = true;
                                break;
                            default: break;
                        }
                    }
                }

                if (iszone)
                {
                    if (ishemisphere)
                    {
                        List<string> clist = new List<string>();
                        string ET = "";
                        string ET2 = "";
                        string EN = "";
                        int i = 0;
                        // i tracks the row position, so index points at the last match; rows whose
                        // cells cannot be cast to string are skipped by the catch blocks.
                        foreach (DataRow r in dt.Rows)
                        {
                            try
                            {
                                if (((string)r["TYPE"]).Trim().ToLower() == "utm")
                                {
                                    try
                                    {
                                        ET = ((string)r[19]).Trim().ToLower();
                                        ET2 = ((string)r[20]).Trim().ToLower();

                                        EN = ((string)r[2]).Trim().ToLower();  // name of preset
                                        if (ET == zone && ET2 == hemisphere)
                                        {
                                            clist.Add(EN);
                                            index = i;
                                        }
                                    }
                                    catch { }

                                }
                            }
                            catch { }
                            i++;
                        }
                        if (clist.Count > 0 && index >= 0)
                        {
                            return dt.Rows[index];
                        }
                    }

                }
            }
            return null;


        }

        /// <summary>
        /// Same trimmed, case-insensitive, first-match lookup as datum uses, but on the NAME
        /// column.
        /// </summary>
        DataRow Find_data_row()
        {
            if (dt == null) return null;
            string P = presetname.Trim().ToLower();
            foreach (DataRow r in dt.Rows)
            {
                if (((string)r["NAME"]).Trim().ToLower() == P)
                {
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Turns a scale-factor reciprocal into a factor: sfr 2500 gives 1 - 1/2500 = 0.9996. Zero
        /// returns 1.0 and avoids dividing by zero.
        /// </summary>
        double SFfromSFR(double sfr)
        {
            if (sfr == 0.0) return 1.0;
            return 1.0 - 1.0 / sfr;
        }

        /// <summary>
        /// Only the exact codes UF and IF are recognised; anything else, including empty text,
        /// means metres.
        /// </summary>
        unittype Find_unit_type(string units)
        {
            unittype ut = unittype.metres;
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


        /// <summary>
        /// Expects "deg min sec hemisphere" separated by spaces, for example "52 30 0 N". Fewer
        /// than four parts returns false with rads 0. A hemisphere other than N or E forces the
        /// result negative, whatever sign the degrees had.
        /// </summary>
        bool ConvertTextAngleToRadians(ref double rads, string C)
        {
            // note that all angular data in preset data is text
            rads = 0;
            bool IsPositive = true; // N or E
            string[] a;
            int deg;
            int min;
            double sec;
            C = C.Trim();
            a = C.Split(new char[] { ' ' });
            if (a.Length < 4) return false;
            deg = (int)(global_gps.getint(a[0].Trim()));
            min = (int)(global_gps.getint(a[1].Trim()));
            sec = global_gps.getdouble(a[2].Trim());
            a[3] = a[3].Trim();
            a[3] = a[3].ToUpper();
            IsPositive = (a[3].CompareTo("N") == 0) || (a[3].CompareTo("E") == 0);
            rads = global_gps.ConvertToRadians(deg, min, sec);
            if (!IsPositive)
            {
                rads = -Math.Abs(rads);
            }
            return true;
        }

        /// <summary>
        /// Both the string and DBNull column values in decode_row reach this overload, because the
        /// other one needs a ref argument. DBNull becomes empty text, which fails the four-part
        /// test. Any failure returns 0, so it cannot be told apart from a real zero angle.
        /// </summary>
        double ConvertTextAngleToRadians(object C)
        {
            double rads = 0;
            try
            {
                string s = !object.Equals(C,DBNull.Value) ? (string)C : "";
                if (!ConvertTextAngleToRadians(ref rads, s))
                {
                    rads = 0;
                    return 0;
                }
            }
            catch
            {
                return 0;
            }
            return rads;
        }


        /// <summary>
        /// adj must read "type,path". Only the first two comma-separated parts are used, and the
        /// type match is case-sensitive. Returns true only when the OSTN02, OSNI or OSI file opens;
        /// an unknown type or a failed open returns false and leaves the field null.
        /// </summary>
        bool setup_adjustments()
        {
            if (adj.Length == 0) return false;

            string[] nv = adj.Split(new char[] { ',' });
            if (nv.Length< 2) return false;

            string type = nv[0];
            string path = nv[1];

            if (type == "OSTN02")
            {
                ostran = new OStransform();
                if (!ostran.open(path))
                {
                    ostran = null;
                }
                else
                {
                    return true;
                }

            }
            else
                if (type == "OSNI")
                {
                    osi = new osniosi(projectionadjustment.OSNI);
                    if (!osi.open(path))
                    {
                        osi = null;
                    }
                    else
                    {
                        return true;
                    }

                }
            else
                if (type == "OSI")
                {
                    osi = new osniosi(projectionadjustment.OSI);
                    if(!osi.open(path))
                    {
                        osi = null;
                    }
                    else
                    {
                        return true;
                    }
                }

            return false;
        }


        /// <summary>
        /// One-based lookup into the 20 band letters: 1 gives 'C' and 20 gives 'X'; any other index
        /// gives a space.
        /// </summary>
        public static char GetSegmentLtr(int index)
        {
            string segs = "CDEFGHJKLMNPQRSTUVWX";
            char c = ' ';
            if (index < 1 || index > 20) return c;
            c = segs[index-1];
            return c;
        }

        public char GetSegmentLetter(int index)
        {
            return GetSegmentLtr(index);
        }

        /// <summary>
        /// Upper-cases the character and searches linearly. The idx &lt; 19 bound keeps segs[idx]
        /// in range, so 'c' gives 1, 'X' gives 20, and an unmatched character such as 'A' also
        /// gives 20.
        /// </summary>
        public static int GetSegmentIdx(char c)
        {
            string segs = "CDEFGHJKLMNPQRSTUVWX";
            int idx = 0;
            string s = "";
            s += c;
            s = s.ToUpper();
            c = s[0];
            while (c != segs[idx] && idx < 19)
            {
                    idx++;
            }
            return idx + 1; // one based

        }


        public int GetSegmentIndex(char c)
        {
            return GetSegmentIdx(c);
        }

        /// <summary>
        /// DBNull becomes empty text; any other value is cast to string, so a non-string column
        /// value would throw InvalidCastException.
        /// </summary>
        string field(string key)
        {
            if (object.Equals(dr[key],DBNull.Value)) return "";
            return (string)dr[key];

        }

        /// <summary>
        /// Fills every field from the matched row. setup_adjustments must run last because it reads
        /// adj. presetname is replaced by the row's own NAME text.
        /// </summary>
        bool decode_row()
        {
            string s = "";


            if (dr == null) return false;
            COUNTRY = field("COUNTRY");
            STATE = field("STATE");
            LANGUAGE = field("LANGUAGE");
            KEYBOARD = field("KEYBOARD");
            presetname = field("NAME");
            ptype = get_projection_type(field("TYPE"));
            fplat = ConvertTextAngleToRadians(field("FPLAT"));
            fplon = ConvertTextAngleToRadians(field("FPLON"));
            nlat = ConvertTextAngleToRadians(field("NLAT"));
            cml = ConvertTextAngleToRadians(field("CML"));
            ol = ConvertTextAngleToRadians(field("OL"));
            // SF is applied first and then overridden by SFR when SFR is nonzero: SF "0.9999" with
            // SFR 2500 ends as 0.9996.
            if (field("SF").Trim().Length > 0) sf = global_gps.getdouble(field("SF"));
            sfr = global_gps.getdouble(field("SFR"));
            if (sfr != 0) sf = SFfromSFR(sfr);
            sp = ConvertTextAngleToRadians(dr["SP"]);
            spn = ConvertTextAngleToRadians(dr["SPN"]);
            sps = ConvertTextAngleToRadians(dr["SPS"]);
            grad = global_gps.getdouble(field("GRAD"));
            alpha = global_gps.getdouble(field("ALPHA"));
            kay = global_gps.getdouble(field("K"));
            fe = global_gps.getdouble(field("FE"));
            fn = global_gps.getdouble(field("FN"));
            zone = global_gps.getint(field("ZONE"));
            s = field("SEGMENT");
            // Only the first character of SEGMENT is used, so "UV" is read as 'U'.
            segment = s.Length > 0 ? GetSegmentIndex(s[0]) : 0;
            un = Find_unit_type(field("UN"));
            sph = field("SPH");
            s = field("ENEG");
            eneg = s.ToUpper() == "TRUE";
            s = field("NNEG");
            nneg = s.ToUpper() == "TRUE";

            baselat = ConvertTextAngleToRadians(dr["BASELAT"]);
            baselon = ConvertTextAngleToRadians(dr["BASELON"]);
            basealt = global_gps.getdouble(field("BASEALT"));
            basex = global_gps.getdouble(field("BASEX"));
            basey = global_gps.getdouble(field("BASEY"));
            basez = global_gps.getdouble(field("BASEZ"));
            omformat = global_gps.getint(field("OMFORMAT"));
            omrectify = global_gps.getint(field("OMRECTIFY"));
            omorigin = global_gps.getint(field("OMORIGIN"));
            omlat1 = ConvertTextAngleToRadians(field("OMLAT1"));
            omlon1 = ConvertTextAngleToRadians(field("OMLON1"));
            omlat2 = ConvertTextAngleToRadians(field("OMLAT2"));
            omlon2 = ConvertTextAngleToRadians(field("OMLON2"));
            omclat = ConvertTextAngleToRadians(field("OMCLAT"));
            omclon = ConvertTextAngleToRadians(field("OMCLON"));
            omsf = global_gps.getdouble(field("OMSF"));
            omangle = ConvertTextAngleToRadians(field("OMANGLE"));
            adj = field ("ADJ");
            setup_adjustments();
            return true;

        }
    }
}
