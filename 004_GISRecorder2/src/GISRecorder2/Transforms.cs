/*
 * Converts positions between WGS84 latitude, longitude and height, the same point on a local
 * datum, and grid easting, northing and level for one map projection. Each instance holds a datum
 * record and a preset, given directly or read from XML list files with matching .xsd schemas, and
 * the preset's projection type selects which forward and inverse projection pair runs. Going
 * forward, affine shifts the WGS84 point into the local datum, the projection produces raw grid
 * values, and AddMapOffset adds false easting and northing plus any preset grid adjustment. The
 * inverse path undoes these steps in the opposite order, and affine then shifts the result back to
 * WGS84. The two-parallel Lambert code keeps its constants in the shared data2 field, which is
 * refilled on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.IO;

namespace GISRecorder2
{
    /// <summary>
    /// A Transforms instance pairs one datum record (drec) with one preset (pset) and runs its
    /// conversions against them. Most public methods use these fields without checking for null, so
    /// callers test is_transformation_valid first. get_enlstring_from_wgs84_lla_to_enl does its own
    /// check and returns an empty string when either field is missing.
    /// </summary>
    public class Transforms
    {
        /// <summary>
        /// Constants of the two-parallel Lambert conformal conic projection, filled by
        /// Lambert_Data. They are the semi-axes a and b, eccentricity squared ee and eccentricity
        /// e, origin latitude phi0, standard parallels phi1 and phi2, the t and m values at those
        /// latitudes, cone constant n, factor F and the origin radius rho0.
        /// </summary>
        private struct lambertdata2
        {
            public double e, ee, a, b;
            public double phi0, phi1, phi2, rho0;
            public double F, n, m1, m2;
            public double t0, t1, t2;
        }

        /// <summary>
        /// Spherical earth radius in metres, used only by red and inv_red to estimate how far the
        /// curved surface falls below a local tangent plane.
        /// </summary>
        private const double EARTH_RADIUS_MS = 6370000.0;

        /// <summary>
        /// Instance scratch for the two-parallel Lambert code. LambertDoubleConformal and
        /// InverseLambertDoubleConformal call Lambert_Data first, so a changed drec or pset is
        /// picked up on the next conversion.
        /// </summary>
        private lambertdata2 data2;
        private datum drec = null;
        private preset pset = null;
        private bool isBelgium = false;

        /// <summary>
        /// Stores the supplied records as they are. With a null datum or preset,
        /// is_transformation_valid returns false and get_enlstring_from_wgs84_lla_to_enl returns an
        /// empty string.
        /// </summary>
        public Transforms(preset pset, datum drec)
        {
            this.drec = drec;
            this.pset = pset;
        }

        /// <summary>
        /// Initializes a transformation between coordinates, using the listsfile and looking up datum
        /// and preset.
        /// </summary>
        public Transforms(string presetlistfile, string preset,
            string datumlistfile, string datum)
        {
            // Each list file is read through get_datatable_from_file, which yields null when the
            // file is missing or cannot be parsed.
            DataTable presettable = get_datatable_from_file(presetlistfile, preset, "Presets");
            DataTable datumtable = get_datatable_from_file(datumlistfile, datum, "Datums");
            // If either table failed to load, drec and pset stay null and the instance reports
            // itself invalid.
            if (presettable == null || datumtable == null) return;

            // The datum and preset records are built from their tables using the requested names.
            drec = new datum(datumtable, datum);
            pset = new preset(presettable, preset);
        }

        /// <summary>
        /// Looks up a preset and extracts its datum.
        /// </summary>
        public Transforms(string presetlistfile, string preset,
            string datumlistfile)
        {
            // The preset is read first because the datum name is not passed in: it comes from the
            // preset's sph field.
            DataTable presettable = get_datatable_from_file(presetlistfile, preset, "Presets");
            pset = new preset(presettable, preset);

            string datum = pset.sph;
            // The datum table is then looked up with the name taken from the preset.
            DataTable datumtable = get_datatable_from_file(datumlistfile, datum, "Datums");
            if (presettable == null || datumtable == null) return;

            drec = new datum(datumtable, datum);
        }

        /// <summary>
        /// Reads an XML list into a DataTable. The schema comes from the file with the same path
        /// and an .xsd extension, the data comes from the list file itself, and the first table of
        /// the resulting DataSet is returned. A missing list file returns null silently. Any
        /// exception, such as a missing schema or malformed XML, is shown in a message box and also
        /// returns null.
        /// </summary>
        private DataTable get_datatable_from_file(string listfile, string preset, string title)
        {
            if (!File.Exists(listfile)) return null;
            try
            {
                DataSet ds1 = new DataSet();
                DataTable dt1 = new DataTable();
                string xsdfile = Path.ChangeExtension(listfile, ".xsd");
                // The schema is loaded before the data so that ReadXml fills columns whose names
                // and types come from the .xsd, rather than inferring them from the XML.
                ds1.ReadXmlSchema(xsdfile);
                ds1.ReadXml(listfile);
                return ds1.Tables[0];
            }
            catch (Exception ex)
            {
                // The caller only receives null; the error text goes to a modal Windows Forms
                // message box that names the file.
                System.Windows.Forms.MessageBox.Show(" Exception encountered: " + ex.Message
                    + " when trying to load an XML file: " + listfile);
                return null;
            }
        }

   
        /// <summary>
        /// Reads from pset directly, so it needs a loaded preset.
        /// </summary>
        public string preset_name { get { return pset.presetname; } }

        /// <summary>
        /// Turns raw projected coordinates into grid values by adding the preset's false easting fe
        /// and false northing fn, keeping z. For example, (1000, 2000, 50) with fe 400000 and fn
        /// -100000 becomes (401000, -98000, 50). When the preset carries a grid adjustment, the
        /// shifted point is handed to makeadjustment in the forward direction and its result
        /// replaces the output. A false from makeadjustment makes the whole forward conversion
        /// fail.
        /// </summary>
        private bool AddMapOffset(coord input, ref coord output)
        {
            // adding of map offset (feet and perhaps metres)
            coord adjinput = new coord(input.x + pset.fe, input.y + pset.fn, input.z);
            // Without an adjustment, this shifted copy is the final result.
            output=new coord(adjinput);

            if (hasadjustment())
            {
                // A fresh coord is used because makeadjustment clears and rewrites the argument it
                // computes.
                output = new coord();
                if (!makeadjustment(ref output, ref adjinput, false))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Undoes AddMapOffset in reverse order: any grid adjustment is inverted first, on the full
        /// grid values, and only then are fe and fn subtracted. Continuing the example, (401000,
        /// -98000, 50) with no adjustment returns to (1000, 2000, 50). Returns false when the
        /// inverse adjustment fails.
        /// </summary>
        private bool SubtractMapOffset(coord input, ref coord output)
        {
            output = new coord();
            output = input;
            if (hasadjustment())
            {
                output = new coord();
                // For the inverse, the grid point goes in as the first argument and the adjusted
                // point comes back in the second. invert is set so that makeadjustment clears that
                // second argument before filling it.
                if (!makeadjustment(ref input, ref output, true))
                    return false;
            }

            // The offsets are removed last, so the adjustment sees the same values AddMapOffset
            // produced.
            coord origoutput = new coord(output.x - pset.fe, output.y - pset.fn, output.z);
            output=new coord(origoutput);

            return true;
        }

        /// <summary>
        /// Gets the coordinates using the current transformation from wgs84 to the grid
        /// Puts the answer into a single string e=.., n=.., l=..
        /// </summary>
        public string get_enlstring_from_wgs84_lla_to_enl(EarthCoordinate wgs84)
       {
            // An empty string signals either a missing datum or preset or a failed conversion, so
            // callers test for it rather than catching an exception.
            string res = "";
            if (drec == null || pset == null)
                return res;

            coord c = new coord(0.0, 0.0, 0.0);
            if (!from_wgs84_lla_to_enl(wgs84, ref c))
                return res;

            // Each value has three decimals formatted with global.format. Only E and N are
            // separated by a comma, giving for example "E:401000.000, N:-98000.000 L:50.000".
            res = "E:" + c.x.ToString("F3", global.format)
                    + ", N:" + c.y.ToString("F3", global.format)
                    + " L:" + c.z.ToString("F3", global.format);
            return res;
        }

        /// <summary>
        /// Round-trip self test: five fixed grid points are converted to local geodetic and WGS84
        /// values and back to grid. Each step, plus the distance between the start point and the
        /// returned point, is written through global.diagnostic. Return values of the conversions
        /// are not checked, so a failed step shows up in the log as zeroed coordinates rather than
        /// stopping the test.
        /// </summary>
        public void test_enl_to_wgs84()
        {
            // test that we can go from grid to wgs84 and back again
            List<coord> testenl = new List<coord>();

            testenl.Add(new coord(682678.972, 255464.316, 436.315));
            testenl.Add(new coord(682873.097, 255116.345, 439.665));
            testenl.Add(new coord(682934.483, 255018.43, 439.003));
            testenl.Add(new coord(682249.88, 255258.768, 459.762));
            testenl.Add(new coord(682241.268, 255376.524, 458.71));

            global.diagnostic("Test enl to wgs84 and back again");

            foreach (coord c in testenl)
            {
                EarthCoordinate returnedwgs84 = new EarthCoordinate();
                global.diagnostic("ENL: " + c.CSVoutput);

                EarthCoordinate elocal = new EarthCoordinate(0.0, 0.0, 0.0);
                // from_enl_to_local_lla resets elocal to zeros before working, so a failure prints
                // zeros.
                from_enl_to_local_lla(ref elocal, c);
                global.diagnostic("Local: " + elocal.CSVoutputDMS);

                from_enl_to_wgs84_lla(ref returnedwgs84, c);
                global.diagnostic("WGS84: " + returnedwgs84.CSVoutputDMS);

                // run back again
                EarthCoordinate returnedlocal = new EarthCoordinate();
                coord returnedc = new coord();
                from_wgs84_lla_to_enl(returnedwgs84, ref returnedc);
                global.diagnostic("Check:  " + returnedc.CSVoutput);

                // The error is whatever global.distancexy reports between the start point and its
                // round-trip result, printed with three decimals.
                double err = global.distancexy(c, returnedc);
                global.diagnostic("Error: " + err.ToString("F3", global.format));
            }
        }

        /// <summary>
        /// takes latlon in radians
        /// </summary>
        public bool from_local_lla_to_enl(EarthCoordinate local, ref coord enl)
        {
            // Forward projection from local-datum latitude and longitude to grid values. The
            // preset's projection type picks the projection, and on success its result goes
            // through AddMapOffset and replaces enl. A type without a case, or a projection or
            // offset step that returns false, ends in false. enl is then left as the zero coord
            // set here, or as the raw projected values if only the offset step failed.
            enl = new coord(0.0, 0.0, 0.0);
            // Receives the offset result; enl is only replaced once AddMapOffset succeeds.
            coord enladj = new coord();
            switch (pset.ptype)
            {
                case projectiontype.TRANSVERSE_MERCATOR:
                    if (TransverseMercator(local, ref enl))
                    {
                        if (!AddMapOffset(enl, ref enladj))
                            return false;
                        enl = new coord(enladj);
                        return true;
                    }
                    break;
                case projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR:
                    // UTM presets run the same Transverse Mercator code as TRANSVERSE_MERCATOR.
                    // The only difference is this call, which is given pset before projecting, so
                    // whatever it sets on the preset is in place first.
                    global_gps.GetUTMDataByZone(pset);
                    if (TransverseMercator(local, ref enl))
                    {
                        if (!AddMapOffset(enl, ref enladj))
                            return false;
                        enl = new coord(enladj);
                        return true;
                    }
                    break;
                case projectiontype.OBLIQUE_MERCATOR_SWISS_VARIANT:
                    if (ObliqueMercatorSwiss(local, ref enl))
                    {
                        if (!AddMapOffset(enl, ref enladj))
                            return false;
                        enl = new coord(enladj);
                        return true;
                    }
                    break;
                case projectiontype.LAMBERT_CONFORMAL_ONE_PARALLEL:
                    // This local is false and shadows the field of the same name, so from this
                    // dispatch LambertConformal2 never applies its Belgian angle shift.
                    bool isBelgium = false;
                    if (LambertConformal2(local, ref enl, isBelgium))
                    {
                        if (!AddMapOffset(enl, ref enladj))
                            return false;
                        enl = new coord(enladj);
                        return true;
                    }
                    break;
                // Two-parallel presets go through LambertDoubleConformal, which recomputes data2
                // from drec and pset on each call.
                case projectiontype.LAMBERT_CONFORMAL_TWO_PARALLEL:
                    if (LambertDoubleConformal(local, ref enl))
                    {
                        if (!AddMapOffset(enl, ref enladj))
                            return false;
                        enl = new coord(enladj);
                        return true;
                    }
                    break;
                case projectiontype.ALBERS_EQUAL_AREA:
                    if (AlbersEqualArea(local, ref enl))
                    {
                        if (!AddMapOffset(enl, ref enladj))
                            return false;
                        enl = new coord(enladj);
                        return true;
                    }
                    break;
                case projectiontype.TOPOCENTRIC:
                    if (Topocentric(local, ref enl))
                    {
                        if (!AddMapOffset(enl, ref enladj))
                            return false;
                        enl = new coord(enladj);
                        return true;
                    }
                    break;
            }
   
            // Reached for projection types with no case, and whenever the chosen projection
            // reports failure.
            return false;
        }

        /// <summary>
        /// takes latlon in radians
        /// </summary>
        public bool from_wgs84_lla_to_enl(EarthCoordinate wgs84, ref coord enl)
        {
            EarthCoordinate local = new EarthCoordinate();
            // The WGS84 point is first shifted into the local datum described by drec; a failed
            // datum conversion stops here with false.
            if (!affine.ConvertFromWGS84toLocalDatum(ref local, wgs84, drec))
                return false;
            // The input's altdeg value is copied over the converted point's, so the height given
            // to the projection is the WGS84 one, not a datum-shifted height.
            local.altdeg = wgs84.altdeg;
            if (!from_local_lla_to_enl(local, ref enl))
                return false;

            return true;
        }

        /// <summary>
        /// Takes lat, lon in radians
        /// </summary>
        public bool from_enl_to_local_lla(ref EarthCoordinate local, coord inputc)
        {
            // Stays false for projection types with no case, so those return false with local left
            // at zeros.
            bool valid = false;
            local = new EarthCoordinate(0.0, 0.0, 0.0);
            double alt = inputc.z;
            coord origenl = new coord(inputc);
            // Offsets and any grid adjustment are removed before the inverse projection, mirroring
            // the forward order in from_local_lla_to_enl.
            if (!SubtractMapOffset(inputc, ref origenl))
                return false;

            switch (pset.ptype)
            {
                case projectiontype.TRANSVERSE_MERCATOR:
                    valid = InverseTransverseMercator(ref local, origenl);
                    break;
                case projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR:
                    // As in the forward direction, the UTM case differs from plain Transverse
                    // Mercator only by this call on pset.
                    global_gps.GetUTMDataByZone(pset);
                    valid = InverseTransverseMercator(ref local, origenl);
                    break;
                case projectiontype.OBLIQUE_MERCATOR_SWISS_VARIANT:
                    valid = InverseObliqueMercatorSwiss(ref local, origenl);
                    break;
                case projectiontype.LAMBERT_CONFORMAL_ONE_PARALLEL:
                    bool isBelgium = false;
                    // The local false again keeps the Belgian angle correction out of the inverse,
                    // matching the forward dispatch.
                    valid = InverseLambertConformal2(ref local, origenl, isBelgium);
                    break;
                case projectiontype.LAMBERT_CONFORMAL_TWO_PARALLEL:
                    valid = InverseLambertDoubleConformal(ref local, origenl);
                    break;
                case projectiontype.ALBERS_EQUAL_AREA:
                    valid = InverseAlbersEqualArea(ref local, origenl);
                    break;
                case projectiontype.TOPOCENTRIC:
                    valid = InverseTopocentric(ref local, origenl);
                    break;
            }
            return valid;
        }

        /// <summary>
        /// This function provides the geodetic latitude and longitude that
        /// correspond with enl coordinates.  The geodetic latitude and longitude
        /// coordinates are returned as degrees.
        /// </summary>
        public bool from_enl_to_wgs84_lla(ref EarthCoordinate wgs84, coord c)
        {
            // Runs the full inverse chain: grid to local geodetic through from_enl_to_local_lla,
            // then local datum to WGS84 through affine and drec. wgs84 is reset to zeros first, so
            // on failure the caller sees zeros.
            wgs84 = new EarthCoordinate(0.0, 0.0, 0.0);
            EarthCoordinate local = new EarthCoordinate(0.0, 0.0, 0.0);
            if (!from_enl_to_local_lla(ref local, c))
                return false;
            bool valid = affine.ConvertFromLocalDatumtoWGS84(ref wgs84, local, drec);
            return valid;
        }

        /// <summary>
        /// local is in terms of the selected datum and preset, so is an internal datum+grid.
        /// Returns the equivalent WGS84 coordinates.
        /// </summary>
        public bool from_local_to_wgs84_lla(ref EarthCoordinate wgs84, EarthCoordinate local)
        {
            // Datum shift only, with no projection: the local point is converted to WGS84 through
            // drec.
            wgs84 = new EarthCoordinate(0.0, 0.0, 0.0);
            bool valid = affine.ConvertFromLocalDatumtoWGS84(ref wgs84, local, drec);
            return valid;
        }

        /// <summary>
        /// Converts from any other lat and lon to local position
        /// </summary>
        public bool from_wgs84_to_local_lla(ref EarthCoordinate local,
            ref EarthCoordinate wgs84)
        {
            // Datum shift only, the reverse of from_local_to_wgs84_lla. wgs84 is passed by
            // reference but is only read here.
            local = new EarthCoordinate(0.0, 0.0, 0.0);
            bool valid = affine.ConvertFromWGS84toLocalDatum(ref local, wgs84, drec);
            return valid;
        }

        /// <summary>
        /// Returns the point scale factor only for TRANSVERSE_MERCATOR presets, through
        /// TransverseMercatorScale. Every other type, UTM included, gives 0.0, which callers can
        /// treat as no value.
        /// </summary>
        public double get_scale(EarthCoordinate e)
        {
            switch (pset.ptype)
            {
                case projectiontype.TRANSVERSE_MERCATOR:
                    return TransverseMercatorScale(e);
                default:
                    break;
            }
            return 0.0;
        }

        /// <summary>
        /// Checks only that both records exist and that the projection type is known; it does not
        /// check the preset's individual parameters.
        /// </summary>
        public bool is_transformation_valid()
        {
            if (drec == null)
                return false;
            if (pset == null)
                return false;
            if (pset.ptype == projectiontype.unknown)
                return false;
            return true;
        }

        /// <summary>
        /// A preset needs a grid adjustment when either its ostran or its osi member is set.
        /// AddMapOffset and SubtractMapOffset use this to decide whether to call makeadjustment.
        /// </summary>
        private bool hasadjustment()
        {
            if (pset.ostran != null)
                return true;
            if (pset.osi != null)
                return true;
            return false;
        }

        /// <summary>
        /// Applies the preset's grid adjustment between the two coordinate arguments. An osi member
        /// takes priority and makes the call return false whatever else is set. With ostran, the
        /// argument being computed is reset first (osgb36 going forward, etrs89 when inverting),
        /// and pset.ostran.doalloffsets does the work and supplies the result.
        /// </summary>
        private bool makeadjustment(ref coord osgb36, ref coord etrs89, bool invert)
        {
            if (pset.osi != null)
            {
                return false;
            }
            if (pset.ostran != null)
            {
                if (invert)
                    etrs89 = new coord();
                else
                    osgb36 = new coord();
                return pset.ostran.doalloffsets(ref osgb36, ref etrs89, invert);
            }
            return false;
        }

        #region Transverse Mercator

        //
        // The code below from http://www.posc.org/Epicentre.2_2/DataModel/ExamplesofUsage/eu_cs34i.html
        //

        // arc length formula
        private double MeridianDist(double tau1, double tau2, double k0, double a0, double a1, double a2, double a3)
        {
            // The series uses the sum and difference of the two latitudes. When tau1 equals tau2
            // each sine term is zero and the arc is 0. The result is scaled by k0 and by the
            // semi-minor axis drec.b, so it is in the units of drec.b.
            double tplust = tau2 + tau1;
            double tminust = tau2 - tau1;

            return k0 * drec.b * (a0 * tminust - a1 * Math.Sin(tminust) * Math.Cos(tplust)
                + a2 * Math.Sin(2.0 * tminust) * Math.Cos(2.0 * tplust)
                - a3 * Math.Sin(3.0 * tminust) * Math.Cos(3.0 * tplust));
        }


        /// <summary>
        /// This function provides the northing and easting values for a given
        /// geodetic latitude and longitude coordinates, reference ellipsoid and
        /// scale factor at the natural origin of the grid.
        /// </summary>
        private bool TransverseMercator(EarthCoordinate e, ref coord enl)
        {
            // n below divides by 2 - f, so that case is rejected before any arithmetic.
            if ((2.0 - drec.f) == 0.0)
                return false;

            double n, n2, n3;

            // n is the third flattening computed from drec.f. F0i, F2, F4 and F6i are the
            // coefficients of the meridian arc series that MeridianDist evaluates.
            n = drec.f / (2.0 - drec.f);
            n2 = n * n;
            n3 = n * n2;

            double F0i = 1.0 + n + 5.0 * n2 / 4.0 + 5.0 * n3 / 4.0;
            double F2 = 3.0 * n + 3.0 * n2 + 21.0 * n3 / 8.0;
            double F4 = 15.0 * (n2 + n3) / 8.0;
            double F6i = 35.0 * n3 / 24.0;

            // F0, the preset's central scale factor, multiplies both the radii and the arc length,
            // so every grid distance carries it.
            double F0 = pset.sf;

            double alat = e.latrad;
            double atanlat = Math.Tan(alat);
            double atanlatsq = atanlat * atanlat;
            double atanlatqt = atanlatsq * atanlatsq;

            double acoslat = Math.Cos(alat);
            double acoslatsq = acoslat * acoslat;
            double acoslatcu = acoslatsq * acoslat;
            double acoslatqt = acoslatsq * acoslatsq;
            double acoslatqn = acoslatqt * acoslat;

            double asinlat = Math.Sin(alat);

            // projection radii
            double ae = F0 * drec.a / Math.Sqrt(1.0 - global_gps.sqr(drec.e * asinlat));
            // ae is the prime vertical radius and ap the meridional radius, both scaled by F0.
            // apae is their ratio minus one and feeds the higher-order terms.
            double ap = ae * (1.0 - global_gps.sqr(drec.e)) / (1.0 - global_gps.sqr(drec.e * asinlat));
            double apae = ae / ap - 1.0;

            // reusable expressions
            double alonminusalon0 = e.lonrad - pset.cml;
            double alon2 = alonminusalon0 * alonminusalon0;
            double alon3 = alonminusalon0 * alon2;
            double alon4 = alon2 * alon2;
            double alon5 = alonminusalon0 * alon4;
            double alon6 = alon3 * alon3;

            // RMU is the scaled meridian arc from the origin latitude pset.ol to the point. At the
            // origin latitude on the central meridian it is 0 and every longitude term vanishes,
            // so the projected point is (0, 0) before AddMapOffset adds fe and fn.
            double RMU = MeridianDist(pset.ol, alat, F0, F0i, F2, F4, F6i);

            double UU = ae * asinlat * acoslat / 2.0;
            double UU3 = ae * asinlat * acoslatcu * (5.0 - atanlatsq + 9.0 * apae) / 24.0;
            double UU5 = ae * asinlat * acoslatqn * (61.0 - 58.0 * atanlatsq + atanlatqt) / 720.0;

            // calculate
            double northing = RMU + UU * alon2 + UU3 * alon4 + UU5 * alon6;

            double H = ae * acoslat;
            double H3 = ae * acoslatcu * (ae / ap - atanlatsq) / 6.0;
            double H5 = ae * acoslatqn * (5.0 - 18.0 * atanlatsq + atanlatqt + 14.0 * apae - 58.0 * atanlatsq * apae) / 120.0;

            // Easting takes the sign of the longitude difference, so points west of the central
            // meridian get negative raw eastings.
            double easting = H * alonminusalon0 + H3 * alon3 + H5 * alon5;

            enl.x = easting;
            enl.y = northing;
            // The height is passed through untouched.
            enl.z = e.alt;
            return true;
        }

        /// <summary>
        /// Point scale factor of the Transverse Mercator grid, computed as a series in n = (lon -
        /// cml) * cos(lat). On the central meridian n is 0 and the result is exactly pset.sf; it
        /// rises as the point moves away from that meridian.
        /// </summary>
        private double TransverseMercatorScale(EarthCoordinate e)
        {
            double F0 = pset.sf;

            double twomintau1;
            double alat = e.latrad;
            double atanlat = Math.Tan(alat);
            double atanlatsq = global_gps.sqr(atanlat);
            double atanlatqt = global_gps.sqr(atanlatsq);
            double acoslat, asinlat;

            acoslat = Math.Cos(alat);
            asinlat = Math.Sin(alat);
            double n, n2, UU, ctau;
            double A2;
            // ep2 is the second eccentricity squared, e^2 / (1 - e^2), computed from drec.e.
            double ep2 = global_gps.sqr(drec.e) / (1.0 - global_gps.sqr(drec.e)); // (drec.a * drec.a - drec.b * drec.b)/(drec.b * drec.b);

            double rn = drec.a / Math.Sqrt(1.0 - global_gps.sqr(drec.e * asinlat));

            ctau = pset.cml; // ctau is the central meridian
            twomintau1 = e.lonrad - ctau;
            n = twomintau1 * acoslat;
            n2 = global_gps.sqr(n);
            double n4 = global_gps.sqr(n2);
            double n6 = n2 * n4;
            UU = ep2 * global_gps.sqr(acoslat);
            A2 = global_gps.sqr(UU);

            double result = F0 * (1.0 + (1.0 + UU) * n2 / 2.0 +
                (5.0 - 4.0 * atanlatsq + 42.0 * UU + 13.0 * A2 - 28.0 * ep2) * n4 / 24.0 +
                (61.0 - 148.0 * atanlatsq + 16.0 * atanlatqt) * n6 / 720.0);

            return result;
        }

        /// <summary>
        /// Finds the latitude whose scaled meridian arc from pset.ol equals the northing y.
        /// Starting from a linear estimate, each pass adds the residual arc divided by a * k0. It
        /// stops when the residual is under 0.0001, in the units of y, or after 10 passes. An
        /// unconverged estimate is returned without any signal.
        /// </summary>
        private double FootPointLatitude(double k0, double y, double a0, double a1, double a2, double a3)
        {
            double sigma = 0.0001;
            int maxiter = 10;

            double denom = drec.a * k0;
            // Linear first guess. For example, y = 111000 with a * k0 equal to 6378137 gives about
            // 0.0174 rad above the origin latitude, roughly one degree.
            double lambda = pset.ol + y / denom;

            int n = 0;
            double deltat, t;
            do
            {
                t = MeridianDist(pset.ol, lambda, k0, a0, a1, a2, a3);
                deltat = Math.Abs(y - t);
                if (deltat > sigma)
                    lambda += (y - t) / denom;
                n++;
            }
            while (n < maxiter && deltat >= sigma);


            return lambda;
        }

        /// <summary>
        /// This function converts a set of eastings and northings to their
        /// corresponding geodetic latitude and longitude values for a specified
        /// reference ellipsoid and grid having a scale factor at its natural
        /// origin.
        /// </summary>
        bool InverseTransverseMercator(ref EarthCoordinate e, coord enl)
        {
            // x and N are the easting and northing after SubtractMapOffset has removed the map
            // offset.
            double x = enl.x;
            double N = enl.y;
            double x2 = x * x;
            double x3 = x * x2;
            double x4 = x2 * x2;
            double x5 = x * x4;
            double x6 = x3 * x3;
            double x7 = x * x6;

            // Same guard as the forward projection, for the 2 - f divisor.
            if ((2.0 - drec.f) == 0.0)
                return false;

            double n, nsq, n3, f0i, F2, F4, F6i, F0, M;

            n = drec.f / (2.0 - drec.f);
            nsq = global_gps.sqr(n);
            n3 = n * nsq;

            f0i = 1.0 + n + 5.0 * nsq / 4.0 + 5.0 * n3 / 4.0;
            F2 = 3.0 * n + 3.0 * nsq + 21.0 * n3 / 8.0;
            F4 = 15.0 * (nsq + n3) / 8.0;
            F6i = 35.0 * n3 / 24.0;

            F0 = pset.sf;

            // Despite its name, M holds the footpoint latitude: the latitude on the central
            // meridian whose arc equals the northing.
            M = FootPointLatitude(F0, N, f0i, F2, F4, F6i); // this is phi

            double atanphi = Math.Tan(M);
            double atanphisq = global_gps.sqr(atanphi);
            double atanphicu = atanphi * atanphisq;
            double atanphiqt = atanphisq * atanphisq;
            double atanphisx = global_gps.sqr(atanphicu);
            double cosphi = Math.Cos(M);
            double sinphi = Math.Sin(M);
            double bphi = F0 * drec.a / Math.Sqrt(1.0 - global_gps.sqr(drec.e * sinphi));
            // bphi and rn0 are the prime vertical and meridional radii at the footpoint, scaled by
            // F0. bphioverrho is their ratio minus one.
            double rn0 = bphi * (1.0 - global_gps.sqr(drec.e)) / (1.0 - global_gps.sqr(drec.e * sinphi));

            double bphioverrho = bphi / rn0 - 1.0;

            double bphisq = global_gps.sqr(bphi);
            double bphi3 = bphi * bphisq;
            double bphi5 = bphi3 * bphisq;
            double bphi7 = bphi5 * bphisq;

            double A2sin2phi = atanphi / (2.0 * rn0 * bphi);
            double A4sin2phiVsq = atanphi / (24.0 * rn0 * bphi3) * (5.0 + 3.0 * atanphisq +
                bphioverrho - 9.0 * atanphisq * bphioverrho);
            double A1sin4phi = atanphi / (720.0 * rn0 * bphi5) * (61.0 + 90.0 * atanphisq + 45.0 * atanphiqt);
            // Latitude is the footpoint latitude reduced by even powers of the easting; with x = 0
            // the series gives the footpoint latitude itself.
            double V = M - x2 * A2sin2phi +
                x4 * A4sin2phiVsq -
                x6 * A1sin4phi;

            double cosphio = 1.0 / (cosphi * bphi);
            double cosphio61 = 1.0 / (cosphi * 6.0 * bphi3) * (bphi / rn0 + 2.0 * atanphisq);
            double e021 = 1.0 / (cosphi * 120.0 * bphi5) *
                (5.0 + 28.0 * atanphisq + 24.0 * atanphiqt);
            double e041 = 1.0 / (cosphi * 5040.0 * bphi7) *
                (61.0 + 662.0 * atanphisq + 1320.0 * atanphiqt + 720.0 * atanphisx);

            // Longitude is the central meridian plus odd powers of the easting, so x = 0 returns
            // pset.cml exactly.
            double L =
                pset.cml + x * cosphio
                - x3 * cosphio61
                + x5 * e021
                - x7 * e041;

            e.lonrad = L;
            e.latrad = V;
            // The grid z value is stored back as the height.
            e.altrad = enl.z;
            return true;
        }

        #endregion Transverse Mercator

        #region Oblique Mercator Swiss Variant

        /// <summary>
        ///  Earths major axis divided by a function of the eccentricity
        ///  and latitude
        /// </summary>
        private double Em(double a, double esq, double B)
        {
            // Meridional radius of curvature a(1 - e^2) / (1 - e^2 sin^2 B)^(3/2), where esq is e
            // squared. A non-positive denominator returns 0 instead of raising.
            double denom = 1.0 - esq * global_gps.sqr(Math.Sin(B));
            denom = denom * denom * denom;
            if (denom <= 0.0)
                return 0.0;
            denom = Math.Sqrt(denom);
            return a * (1.0 - esq) / denom;
        }

        /// <summary>
        /// Earths major axis divided by a function of the eccentricity
        /// and latitude
        /// </summary>
        private double En(double a, double esq, double B)
        {
            // Prime vertical radius a / sqrt(1 - e^2 sin^2 B); returns 0 when the denominator is
            // not positive.
            double denom = 1.0 - esq * global_gps.sqr(Math.Sin(B));
            if (denom <= 0.0)
                return 0.0;
            denom = Math.Sqrt(denom);
            return a / denom;
        }

        private double Ar(double M0, double N0)
        {
            // Geometric mean sqrt(M0 * N0), used by the stereographic code as the radius of the
            // conformal sphere. Returns 0 when the product is not positive.
            if (M0 * N0 <= 0.0)
                return 0.0;
            double reqd = Math.Sqrt(M0 * N0);
            return reqd;
        }

        private double Alfa(double esq, double B0)
        {
            // Computes sqrt(1 + e^2 cos^4 B0 / (1 - e^2)). With esq = 0 it gives 1, and it returns
            // 0 if 1 - esq is not positive.
            double denom = 1.0 - esq;
            if (denom <= 0.0)
                return 0.0;

            double rs = Math.Cos(B0);
            rs = global_gps.sqr(rs) * global_gps.sqr(rs);
            denom = 1.0 + esq * rs / denom;
            if (denom <= 0)
                return 0.0;
            denom = Math.Sqrt(denom);
            return denom;
        }

        private double Kay(double lb0, double B0, double alpha, double e)
        {
            double reqd;
            // Constant K linking isometric latitudes on the sphere and the ellipsoid. Here e is
            // the first eccentricity, not its square.
            double sinB0 = Math.Sin(B0);
            double rs;
            rs = Math.Log(Math.Tan(Math.PI / 4.0 + lb0 / 2.0))
                - alpha * Math.Log(Math.Tan(Math.PI / 4.0 + B0 / 2.0))
                + alpha * e / 2.0 * Math.Log((1.0 + e * sinB0) / (1 - e * sinB0));
            reqd = rs;
            return reqd;
        }

        private double Littleb0(double alpha, double B0)
        {
            // Sphere latitude of the fundamental point, asin(sin B0 / alpha). A zero alpha returns
            // 0 rather than dividing.
            if (alpha == 0)
                return 0.0;
            double reqd = Math.Sin(B0) / alpha;
            reqd = Math.Asin(reqd);
            return reqd;
        }

        private double LittleL(double alpha, double BigL, double L0)
        {
            double reqd;
            // Longitude on the sphere: the ellipsoid longitude difference from L0, scaled by
            // alpha. BigL reverses it.
            reqd = alpha * (BigL - L0);
            return reqd;
        }

        private double bbar(double littleb0, double littleb, double littlel)
        {
            double reqd;
            // Latitude in the oblique system whose equator passes through the fundamental point:
            // the sphere point is rotated by littleb0 about the east axis.
            double z = Math.Cos(littleb0) * Math.Sin(littleb) - Math.Sin(littleb0) * Math.Cos(littleb) * Math.Cos(littlel);
            reqd = Math.Asin(z);
            return reqd;
        }

        private double lbar(double littlebbar, double littleb, double littlel)
        {
            double reqd;
            // When the cosine of the oblique latitude is 0, the point sits on the rotated pole and
            // 0 is returned instead of dividing.
            double z = Math.Cos(littlebbar);
            if (z == 0.0)
                return 0.0;
            double rs = Math.Cos(littleb) * Math.Sin(littlel) / z;
            reqd = Math.Asin(rs);
            return reqd;
        }

        private double LittleB(double alpha, double BigB, double e, double K)
        {
            double reqd;
            // Maps an ellipsoid latitude to the sphere: the isometric latitude times alpha, less
            // the eccentricity term, plus K, then back through 2(atan(exp(S)) - pi/4). With e = 0,
            // alpha = 1 and K = 0 it returns BigB unchanged.
            double sinBigB = Math.Sin(BigB);
            double rs = alpha * Math.Log(Math.Tan(Math.PI / 4.0 + BigB / 2.0))
                - alpha * e / 2.0 * Math.Log((1.0 + e * sinBigB) / (1 - e * sinBigB))
                + K;
            rs = Math.Exp(rs);
            rs = Math.Atan(rs);
            reqd = 2.0 * (rs - Math.PI / 4.0);
            return reqd;
        }

        private double Ex(double R, double bbar)
        {
            double rs;
            // Mercator ordinate on a sphere of radius R; bbar = 0 gives 0.
            rs = R * Math.Log(Math.Tan(Math.PI / 4.0 + bbar / 2.0));
            return rs;
        }

        private double Why(double R, double lbar)
        {
            double rs;
            // Distance along the oblique equator: the radius times the oblique longitude.
            rs = R * lbar;
            return rs;
        }

        /// <summary>
        /// based on http://earth-info.nga.mil/GandG/publications/tm8358.2/pdfs/Chapter4.pdf
        /// </summary>
        private bool ObliqueMercatorSwiss(EarthCoordinate e, ref coord enl)
        {
            // Oblique Mercator on a conformal sphere. The point and the fundamental point are
            // mapped to sphere latitudes with LittleB, and the longitude is scaled by alpha. The
            // result is rotated into the oblique system with bbar and lbar, and a Mercator
            // projection on radius pset.grad gives the grid values, scaled by pset.sf. alpha, kay,
            // fplat and fplon are read from the preset rather than computed here.
            double R = pset.grad;
            double littleb0, bigB1, littleL1;
            double lbar1;
            double bbar1;

            littleb0 = LittleB(pset.alpha, pset.fplat, drec.e, pset.kay);
            littleL1 = LittleL(pset.alpha, e.lonrad, pset.fplon);
            bigB1 = LittleB(pset.alpha, e.latrad, drec.e, pset.kay);

            bbar1 = bbar(littleb0, bigB1, littleL1);
            lbar1 = lbar(bbar1, bigB1, littleL1);

            // Northing comes from Ex applied to the oblique latitude, and easting from Why applied
            // to the oblique longitude.
            enl.y = pset.sf * Ex(R, bbar1);
            enl.x = pset.sf * Why(R, lbar1);
            // The height passes through unchanged.
            enl.z = e.altrad;
            return true;
        }


        private double lbarFromY(double R, double y)
        {
            double reqd;
            // Inverse of Why: the oblique longitude from a distance along the oblique equator.
            reqd = y / R;
            return reqd;
        }

        private double bbarFromX(double R, double x)
        {
            double rs;
            // Inverse of Ex: the oblique latitude from a Mercator ordinate; x = 0 gives 0.
            rs = Math.Exp(x / R);
            rs = 2.0 * (Math.Atan(rs) - Math.PI / 4.0);
            return rs;
        }

        private double bfrombbar(double bbar, double lbar, double littleb0)
        {
            double reqd;
            double rs;
            // Rotates an oblique-system point back by littleb0 to give its latitude on the
            // ordinary sphere; this is the reverse of bbar.
            rs = Math.Cos(littleb0) * Math.Sin(bbar) + Math.Sin(littleb0) * Math.Cos(bbar) * Math.Cos(lbar);
            reqd = Math.Asin(rs);
            return reqd;
        }

        private double lfromlbar(double bbar, double lbar, double littleb, double lb0)
        {
            double rs;
            // Sphere longitude from the oblique coordinates and the sphere latitude, reversing
            // lbar.
            rs = Math.Cos(bbar) * Math.Sin(lbar) / Math.Cos(littleb);
            rs = Math.Asin(rs);
            return rs;
        }

        private double BigL(double alpha, double littleL, double L0)
        {
            double rs;
            // Reverses LittleL: the ellipsoid longitude from a sphere longitude.
            rs = L0 + littleL / alpha;
            return rs;
        }

        /// <summary>
        /// Recovers an ellipsoid latitude from a sphere latitude by fixed-point iteration starting
        /// at B0. Each pass adds the eccentricity term at the latest estimate and re-applies
        /// 2(atan(exp) - pi/4). It stops after 12 passes or when the change drops below 1e-15.
        /// </summary>
        private double BigB(double alpha, double B0, double littleB, double e, double K)
        {
            double sigma = 0.000000000000001;

            double aq = (Math.Log(Math.Tan(Math.PI / 4.0 + littleB / 2.0)) - K) / alpha;
            double s, deltas, b, B1, A1, sinb;
            int n = 0;
            B1 = B0;
            do
            {
                sinb = Math.Sin(B1);
                s = (e / 2.0) * Math.Log((1.0 + e * sinb) / (1.0 - e * sinb));
                b = Math.Exp(aq + s);
                b = Math.Atan(b);
                A1 = 2.0 * (b - Math.PI / 4.0);
                deltas = Math.Abs(A1 - B1);
                n++;
                B1 = A1;
            }
            while (n < 12 && deltas >= sigma);

            return A1;
        }

        private double PHI(double S)
        {
            // Inverse of the isometric latitude: S = 0 gives latitude 0.
            double rs = 2.0 * Math.Atan(Math.Exp(S)) - Math.PI / 2.0; // latitude isometric relationship
            return rs;
        }

        /// <summary>
        /// Ellipsoid latitude from the sphere latitude lb. q holds the sphere part, (ln tan(pi/4 +
        /// lb/2) - K) / alpha. Each pass adds s, which equals (e/2) ln((1 + e sin B)/(1 - e sin B))
        /// written through asin, and converts the sum with PHI. Convergence is judged on the change
        /// of the isometric value, for up to 12 passes.
        /// </summary>
        private double phi_iterate(double alpha, double lb, double K)
        {
            double sigma = 0.00000000000001;
            double atemp = 0.0;
            int n = 0;

            double deltas = 0.0;
            double B1 = lb;
            double old = atemp;
            double s;
            double q = (Math.Log(Math.Tan(Math.PI / 4.0 + B1 / 2.0)) - K) / alpha;

            do
            {
                s = drec.e * Math.Log(
                Math.Tan(Math.PI / 4.0 + Math.Asin(drec.e * Math.Sin(B1)) / 2.0));
                atemp = q + s;
                B1 = PHI(atemp);
                deltas = Math.Abs(atemp - old);
                old = atemp;
                n++;
            }
            while (n < 12 && deltas > sigma);
            return B1;
        }

        /// <summary>
        /// Inverse of the Swiss variant of the oblique mercator projection.
        /// </summary>
        private bool InverseObliqueMercatorSwiss(ref EarthCoordinate e, coord enl)
        {
            double R, littleb0, lbar1, bbar1, littleB1, littleL1;
            coord temp = enl;
            // The scale factor is removed first, undoing the pset.sf multiplication of the forward
            // projection.
            temp.x /= pset.sf;
            temp.y /= pset.sf;

            R = pset.grad;

            littleb0 = Littleb0(pset.alpha, pset.fplat);
            // Easting goes back through lbarFromY and northing through bbarFromX, matching how the
            // forward projection built them.
            lbar1 = lbarFromY(R, temp.x);
            bbar1 = bbarFromX(R, temp.y);
            littleB1 = bfrombbar(bbar1, lbar1, littleb0);
            littleL1 = lfromlbar(bbar1, lbar1, littleB1, littleb0);
            double BigL1 = BigL(pset.alpha, littleL1, pset.fplon);
            e.lonrad = BigL1;
            // The sphere latitude is converted to an ellipsoid latitude with the same alpha and
            // kay that the forward projection used.
            e.latrad = phi_iterate(pset.alpha, littleB1, pset.kay);
            e.altrad = temp.z;
            return true;
        }

        #endregion Oblique Mercator Swiss Variant

        #region StereoGraphic code

        private double Radius_of_the_projection_sphere()
        {
            // R = (a * (1 - e_squared)^1/2) / (1 - e_squared * sin(fplat)^2)
            double numerator = drec.a * Math.Sqrt(1.0 - drec.e_squared);
            // With e_squared 0, this radius reduces to a.
            double denominator = 1.0 - drec.e_squared * Math.Sin(pset.fplat) * Math.Sin(pset.fplat);
            double intanswer = numerator / denominator;
            return intanswer;
        }

        private double longitude_from_sphere_to_ellipse()
        {
            // alpha = ( 1 + ( e^2/(1 - e^2 )) * cos(fplat)^4 )^1/2
            double cosval = Math.Cos(pset.fplat);
            // With e_squared 0, alpha is 1, so sphere and ellipsoid longitudes coincide.
            double inside = (1.0 + drec.e_squared / (1.0 - drec.e_squared) * Math.Pow(cosval, 4.0));
            double answer = Math.Sqrt(inside);
            return answer;
        }

        private double latitude_if_fundamental_point_on_sphere(double alpha)
        {
            // b0 = arcsin( sin(fplat) / alpha )
            double numerator = Math.Sin(pset.fplat) / alpha;
            // Since alpha is at least 1 for e_squared in [0, 1), the argument stays within the
            // range of Asin.
            double answer = Math.Asin(numerator);
            return answer;
        }

        private double Constant_of_the_latitude_formula(double b0, double alpha)
        {
            // K = ln( tan(pi/4 + b0/2) ) − alpha * ln( tan(pi/4 + fplat/2) ) + ( alpha * e/2) * ln( (1 + e*sin(fplat))/( 1 − e*sin(fplat) ) )
            double first = Math.Log(Math.Tan(Math.PI / 4.0 + b0 / 2.0));
            double second = alpha * Math.Log(Math.Tan(Math.PI / 4.0 + pset.fplat / 2.0));
            double third = alpha * (drec.e / 2.0) * Math.Log((1.0 + drec.e * Math.Sin(pset.fplat)) / (1.0 - drec.e * Math.Sin(pset.fplat)));
            // On a sphere (e = 0) with alpha 1, b0 equals fplat and K comes out as 0.
            double overall = first - second + third;
            return overall;
        }

        private double Auxiliary_value(double lat, double alpha, double K)
        {
            // S  =  alpha * ln( tan(pi/4 + lat/2) ) − (alpha * e/2) * ln( (1 + e*sin(fplat))/( 1 − e*sin(fplat) ) )  +  K
            double firstval = lat;
            double first = alpha * Math.Log(Math.Tan(Math.PI / 4.0 + firstval / 2.0));
            double second = alpha * (drec.e / 2.0) * Math.Log((1.0 + drec.e * Math.Sin(pset.fplat)) / (1.0 - drec.e * Math.Sin(pset.fplat)));
            double third = K;
            // With lat equal to fplat and K from Constant_of_the_latitude_formula, the terms
            // cancel to S = ln tan(pi/4 + b0/2), and spherical_latitude then returns b0.
            double overall = first - second + third;
            return overall;
        }

        private double spherical_latitude(double S)
        {
            // B = 2 * ( arctan( e^S ) − pi/4 )
            double first = Math.Atan(Math.Exp(S));
            // Inverse of the isometric latitude, so S = 0 gives 0.
            double answer = 2.0 * (first - Math.PI / 4.0);
            return answer;
        }

        private double spherical_longitude(double lon, double alpha)
        {
            // l = alpha *( lon − fplon )
            double lonval = lon;
            // At fplon the spherical longitude is 0.
            double answer = alpha * (lonval - pset.fplon);
            return answer;
        }

        private double rotated_equator_system(double l, double b, double b0)
        {
            //l′ = arctan( sin(l)/(sin(b0)*tan(b) + cos(b0)*cos(l))  )
            double numerator = Math.Sin(l);
            double denominator = Math.Sin(b0) * Math.Tan(b) + Math.Cos(b0) * Math.Cos(l);
            double division = numerator / denominator;
            // With b0 = 0 and b = 0 the denominator is cos l, so for |l| below pi/2 the result is
            // l itself.
            double answer = Math.Atan(division);
            return answer;
        }

        private double Y(double R, double lbar)
        {
            double answer;
            answer = R * lbar;
            return answer;
        }

        private double X(double R, double bbar)
        {
            // x  = R/2 ln((1 + sin bbar)/(1 − sin bbar))
            double answer = R / 2.0 * Math.Log((1.0 + Math.Sin(bbar)) / (1.0 - Math.Sin(bbar)));
            return answer;
        }

        private bool ObliqueMercatorSwiss2(EarthCoordinate e, ref coord enl)
        {
            enl = new coord();
            return true;
        }

        #endregion


        /// <summary>
        /// The radius of the sphere used in Lambert Conical projection
        /// at a given latitude
        /// </summary>
        private double LCRp(double a, double e, double phi)
        {
            // Prime vertical radius a / sqrt(1 - e^2 sin^2 phi), used by the one-parallel Lambert
            // code.
            return a / global_gps.sqrt(1.0 - global_gps.sqr(e * Math.Sin(phi)));
        }

        /// <summary>
        /// The conformal latitude, a latitude which stretches north and for the south 
        /// pole reaches infinity
        /// </summary>
        private double LCt(double e, double phi)
        {
            // At phi = 0 both factors are 1, so t is 1; t shrinks toward 0 as phi approaches the
            // north pole.
            double rs;
            double sinminus = Math.Sin(phi);
            rs = (1.0 + e * sinminus) / (1.0 - e * sinminus);
            rs = Math.Pow(rs, e / 2.0);
            return Math.Tan(Math.PI / 4.0 - phi / 2.0) * rs;
        }

        /// <summary>
        /// Lambert conformal conic projection with one standard parallel
        /// </summary>
        public bool LambertConformal2(EarthCoordinate e, ref coord enl,
            bool isBelgium)
        {
            // One-parallel Lambert projection. The cone constant is sin B0 for the standard
            // parallel pset.sp, the cone radius at B0 is sf * N(B0) * cot(B0), and the grid origin
            // is B0 on the central meridian. Despite its name, alat holds pset.cml, the central
            // meridian.
            double lon = e.lonrad;
            double B0;
            double lat = e.latrad;
            B0 = pset.sp;
            double scalef = pset.sf;
            double alat = pset.cml;
            double rsinB0, rcosBooversinB0;
            double rdashdash;
            double alonlessrdash;
            double t;
            double t0;
            double coef;
            double sinarb1;
            double cosarb1;
            double x, y;

            // rdashdash times rcosBooversinB0 is the radius of the standard parallel on the cone,
            // before sf is applied.
            rdashdash = LCRp(drec.a, drec.e, B0);
            rsinB0 = Math.Sin(B0);
            rcosBooversinB0 = Math.Cos(B0) / rsinB0;
            // Angle on the developed cone: the longitude difference times the cone constant.
            alonlessrdash = rsinB0 * (lon - alat);
            // A fixed angle converted by global_gps.DegreesToRadians is subtracted only when
            // isBelgium is true.
            if (isBelgium)
                alonlessrdash -= global_gps.DegreesToRadians(0.00813847);

            t = LCt(drec.e, lat);
            t0 = LCt(drec.e, B0);

            // coef is (t/t0)^n, the ratio of the point's cone radius to that of the standard
            // parallel. It is 1 at lat = B0, so on the central meridian at that parallel x = 0 and
            // y = 0.
            coef = Math.Pow(t / t0, rsinB0);
            sinarb1 = coef * Math.Sin(alonlessrdash);
            cosarb1 = 1 - coef * Math.Cos(alonlessrdash);
            x = sinarb1;
            y = cosarb1;

            // Both values are scaled by the same radius, sf * N(B0) * cot(B0).
            x = scalef * rdashdash * rcosBooversinB0 * x;
            y = scalef * rdashdash * rcosBooversinB0 * y;

            enl.x = x;
            enl.y = y;
            enl.z = e.altrad;
            return true;
        }
        /// <summary>
        /// Inverse of the Lambert conformal conic projection with one standard parallel
        /// </summary>
        public bool InverseLambertConformal2(ref EarthCoordinate e, coord enl, bool isBelgium)
        {
            // Inverse of LambertConformal2 using the same constants. The latitude is refined
            // iteratively, and isBelgium adds back the angle that the forward function subtracted.
            double lon, B0;
            double lat;
            coord temp = new coord(0.0, 0.0, 0.0);
            temp = enl;
            double x = temp.x;
            double y = temp.y;

            B0 = pset.sp;
            double scalef = pset.sf;
            double rsinB0, rcosBooversinB0;
            double alat = pset.cml;
            double rdashdash;
            double t, t0, x1, tanx, denom, co2sig;
            int counter;

            rdashdash = LCRp(drec.a, drec.e, B0);
            rsinB0 = Math.Sin(B0);
            rcosBooversinB0 = Math.Cos(B0) / rsinB0;
            // y becomes the distance from the cone apex along the central meridian: rho0 minus the
            // northing.
            y = scalef * rdashdash * rcosBooversinB0 - y;

            x1 = x / y;
            // Math.Atan keeps the cone angle within plus or minus pi/2.
            tanx = Math.Atan(x1);

            if (isBelgium)
                tanx += global_gps.DegreesToRadians(0.00813847);

            // Dividing by the cone constant turns the cone angle back into a longitude difference.
            lon = alat + tanx / rsinB0;

            // denom is the radial distance rho from the apex.
            denom = global_gps.sqrt(global_gps.sqr(x) + global_gps.sqr(y));
            t0 = LCt(drec.e, B0);
            // co2sig is rho0 / t0^n, so (rho / co2sig)^(1/n) gives t for the point.
            co2sig = scalef * rdashdash * rcosBooversinB0 / Math.Pow(t0, rsinB0);

            t = Math.Pow(denom / co2sig, 1.0 / rsinB0);
            double phi = 2.0 * Math.Atan(t);
            // Up to 10 passes refine the latitude from t and the eccentricity term, stopping when
            // successive values agree within 1e-08 radians. lat holds the value stored as the
            // result.
            counter = 10;

            do
            {
                lat = phi;
                double part, sinph;
                sinph = Math.Sin(lat);
                part = (1.0 - drec.e * sinph) / (1.0 + drec.e * sinph);
                part = Math.Atan(t * Math.Pow(part, drec.e / 2.0));

                phi = 2.0 * (Math.PI / 4.0 - part);
                counter--;
            }
            while (counter > 0 && Math.Abs(phi - lat) > 1E-08);

            e.lonrad = lon;
            e.latrad = lat;
            e.altrad = temp.z;

            return true;
        }

        private double Getq(double phi)
        {
            // Ellipsoidal isometric latitude ln(tan(pi/4 + phi/2) * ((1 - e sin phi)/(1 + e sin
            // phi))^(e/2)); phi = 0 gives 0.
            double sinphi = Math.Sin(phi);
            double q = global_gps.DegreesToRadians(45.0);
            q += phi / 2.0;
            double rs = (1.0 - drec.e * sinphi) / (1.0 + drec.e * sinphi);
            rs = Math.Pow(rs, drec.e / 2.0);
            rs = Math.Tan(q) * rs;
            rs = Math.Log(rs);
            return rs;
        }

        private double getRHS(double q, double phiapprox)
        {
            // exp(q) times the eccentricity factor at the current latitude estimate: the
            // right-hand side that getNewPhi inverts.
            double rs;
            double sinphi = Math.Sin(phiapprox);
            rs = (1.0 + drec.e * sinphi) / (1.0 - drec.e * sinphi);
            rs = Math.Pow(rs, drec.e / 2.0);
            rs = Math.Exp(q) * rs;
            return rs;
        }

        private double getNewPhi(double q, double oldphi)
        {
            // One step of inverting Getq: 2(atan(RHS) - pi/4), evaluated at the previous latitude.
            double xxx;
            xxx = getRHS(q, oldphi);
            xxx = Math.Atan(xxx);
            xxx -= global_gps.DegreesToRadians(45.0);
            return 2.0 * xxx;
        }

        private double GetPhi(double q)
        {
            // Inverts Getq starting from latitude 0, for up to 10 steps, stopping when a step
            // changes the latitude by less than 1e-8 rad. For q = 0 the first step returns 0 and
            // the loop ends at once.
            int maxiter = 10;
            double sigma = 0.00000001;

            double deltaphi = 0.0;
            double lat = 0.0;
            double newphi = 0.0;
            int counter = 0;
            do
            {
                newphi = getNewPhi(q, lat);
                deltaphi = newphi - lat;
                lat = newphi;
                counter++;
            } while (Math.Abs(deltaphi) >= sigma && counter < maxiter);

            return newphi;
        }

        private double BigN(double phi)
        {
            // Same prime vertical radius as LCRp, read from drec.
            return drec.a / global_gps.sqrt(1.0 - global_gps.sqr(drec.e * Math.Sin(phi)));
        }

        public bool LambertConformal(EarthCoordinate e, ref coord enl)
        {
            // One-parallel Lambert projection written with isometric latitudes, where exp(-n(q -
            // q1)) is the cone radius ratio. lon is measured from the central meridian, so a point
            // on phi1 at pset.cml gives (0, 0).
            double lat = e.latrad;
            double lon = e.lonrad - pset.cml;
            double phi1 = pset.sp;
            double scalef = pset.sf;
            double LCR = BigN(phi1);
            double q1 = Getq(phi1);

            double q2 = Getq(lat);

            double ps, pc;
            double sq = q2 - q1;
            pc = Math.Sin(phi1);
            ps = Math.Cos(phi1) / pc;

            // The cone constant here is sin(phi1), so negval is minus that constant times the
            // isometric latitude difference.
            double negval = -(pc * sq);

            double expval = Math.Exp(negval);

            double x = expval * Math.Sin(lon * pc);
            double y = 1.0 - expval * Math.Cos(lon * pc);

            x = scalef * LCR * ps * x;
            y = scalef * LCR * ps * y;

            enl.x = x;
            enl.y = y;
            enl.z = e.altrad;

            return true;
        }

        public bool InverseLambertConformal(ref EarthCoordinate e, coord enl)
        {
            // Inverse of LambertConformal. The cone angle and radius come from x and y, the
            // isometric latitude is q2 = q1 - ln(rho/rho0)/n, and GetPhi turns q2 back into a
            // latitude.
            double lon, phi1, scalef;

            double q1, LCR, cosplhs, bottom;
            double gamma, negval, q2, phi;
            double ps;

            coord temp = new coord(0.0, 0.0, 0.0);
            phi1 = pset.sp;
            double sinph1 = Math.Sin(phi1);
            ps = Math.Cos(phi1) / sinph1;

            scalef = pset.sf;

            LCR = BigN(phi1);
            q1 = Getq(phi1);


            cosplhs = LCR * ps;

            bottom = scalef * cosplhs;
            temp = enl;

            double x = temp.x;
            double y = temp.y;

            // scalef * cosplhs is rho0, so the denominator is the distance from the apex along the
            // central meridian.
            double num = x / (scalef * cosplhs - y);
            gamma = Math.Atan(num);

            // Dividing by cos(gamma) gives the radial distance rho of the point.
            double cosgamph = (scalef * cosplhs - y) / Math.Cos(gamma);

            lon = gamma / sinph1;
            double logval = Math.Log(cosgamph / bottom);
            negval = -logval / sinph1;
            // q2 comes from q1 and the log radius ratio; at rho = rho0 the log is 0 and q2 equals
            // q1.
            q2 = q1 + negval;

            phi = GetPhi(q2);

            e.lonrad = lon + pset.cml;
            e.latrad = phi;
            e.altrad = temp.z;

            return true;
        }

        /// <summary>
        /// Northing that LambertConformal gives for the point at latitude pset.ol on the central
        /// meridian. It is 0 when pset.ol equals pset.sp.
        /// </summary>
        public double LambertConformalOriginLength()
        {
            EarthCoordinate origin = new EarthCoordinate(0.0, 0.0, 0.0);
            origin.latrad = pset.ol;
            origin.lonrad = pset.cml;
            coord zo = new coord();
            this.LambertConformal(origin, ref zo);
            return zo.y;
        }

        private double Lambert_T(double phi)
        {
            // t = sqrt((1 - sin)/(1 + sin) * ((1 + e sin)/(1 - e sin))^e), which equals tan(pi/4 -
            // phi/2) * ((1 + e sin)/(1 - e sin))^(e/2); at phi = 0 it is 1.
            double sinphi = Math.Sin(phi);
            double a = (1.0 - sinphi) / (1.0 + sinphi);
            double b = (1.0 + data2.e * sinphi) / (1.0 - data2.e * sinphi);
            b = Math.Pow(b, data2.e);
            return global_gps.sqrt(a * b);
        }

        private double Lambert_M(double phi)
        {
            // m = cos phi / sqrt(1 - e^2 sin^2 phi), using data2.ee.
            double denom = 1.0 - data2.ee * global_gps.sqr(Math.Sin(phi));
            denom = global_gps.sqrt(denom);
            return Math.Cos(phi) / denom;
        }

        private double Lambert_Rho(double t)
        {
            // Cone radius for a given t: a * F * t^n.
            return data2.a * data2.F * Math.Pow(t, data2.n);
        }

        private void Lambert_Data()
        {
            // Recomputes every data2 value from drec and pset; ee comes from the two axes, so
            // drec.e is not read here. The cone constant n is the log ratio of m over the log
            // ratio of t at the standard parallels pset.sps and pset.spn. F makes the first
            // parallel true to scale, and rho0 is the radius at the origin latitude pset.ol.
            data2.a = drec.a;
            data2.b = drec.b;
            data2.ee = 1.0 - global_gps.sqr(data2.b) / global_gps.sqr(data2.a);
            data2.e = global_gps.sqrt(data2.ee);

            data2.phi2 = pset.spn;
            data2.phi1 = pset.sps;

            data2.phi0 = pset.ol;

            data2.t0 = Lambert_T(data2.phi0);
            data2.t1 = Lambert_T(data2.phi1);
            data2.t2 = Lambert_T(data2.phi2);

            data2.m1 = Lambert_M(data2.phi1);
            data2.m2 = Lambert_M(data2.phi2);

            data2.n = (Math.Log(data2.m1) - Math.Log(data2.m2)) / (Math.Log(data2.t1) - Math.Log(data2.t2));
            data2.F = data2.m1 / (data2.n * Math.Pow(data2.t1, data2.n));

            data2.rho0 = Lambert_Rho(data2.t0);
        }

        private void Lambert_XYTran(double lat, double lon, ref coord pc)
        {
            // lon is already the difference from the central meridian. At latitude phi0 with lon
            // 0, rho equals rho0 and the point is (0, 0).
            double theta = data2.n * lon;
            double t, rs;
            t = Lambert_T(lat);
            rs = Lambert_Rho(t);
            pc.x = rs * Math.Sin(theta);
            pc.y = data2.rho0 - rs * Math.Cos(theta);
        }

        public bool LambertDoubleConformal(EarthCoordinate e, ref coord enl)
        {
            // data2 is rebuilt on every call, so the projection follows the current drec and pset.
            Lambert_Data();
            double lon;
            lon = e.lonrad - pset.cml;

            double lat;
            lat = e.latrad;

            Lambert_XYTran(lat, lon, ref enl);
            enl.z = e.altrad;
            return true;
        }

        private double phiIterate(double oldphi, double t)
        {
            // One latitude step, pi/2 - 2 atan(t * ((1 - e sin)/(1 + e sin))^(e/2)), evaluated at
            // the previous estimate.
            double rs, sinminoldphi;
            sinminoldphi = Math.Sin(oldphi);
            rs = (1.0 - data2.e * sinminoldphi) / (1.0 + data2.e * sinminoldphi);
            rs = Math.Pow(rs, data2.e / 2.0);
            rs *= t;
            return Math.PI / 2.0 - 2.0 * Math.Atan(rs);
        }

        private bool InverseLambertDoubleConformal(ref EarthCoordinate e, coord enl)
        {
            // Inverse of LambertDoubleConformal. The radius and angle are measured from the apex,
            // t comes from the radius, and the latitude is then refined with phiIterate up to 10
            // times.
            double sigma = 0.0000000000000001;
            int maxiter = 10;
            double lon;

            coord p = new coord(0.0, 0.0, 0.0);

            Lambert_Data();
            p = enl;
            double x = p.x;
            double y = p.y;


            double rs = global_gps.sqrt(global_gps.sqr(x) + global_gps.sqr(data2.rho0 - y));
            double theta;
            // Math.Atan is used. When the point lies level with the apex, the angle is set to pi/2
            // instead of dividing by a value near zero.
            if (Math.Abs(data2.rho0 - y) < sigma)
                theta = Math.PI / 2.0;
            else
                theta = Math.Atan(x / (data2.rho0 - y));

            lon = pset.cml + theta / data2.n;
            rs = rs / (data2.a * data2.F);
            // Undoes Lambert_Rho: t = (rho / (a F))^(1/n).
            rs = Math.Pow(rs, 1.0 / data2.n);

            // t is kept at sigma or above before it enters the iteration.
            if (Math.Abs(rs) < sigma)
                rs = sigma;

            // The starting estimate is the spherical latitude for t; phiIterate then adds the
            // eccentricity correction.
            double phi = Math.PI / 2.0 - 2.0 * Math.Atan(rs);

            double phi1;
            {
                int n = 0;
                do
                {
                    phi1 = phi;
                    phi = phiIterate(phi1, rs);
                    n++;
                }
                while (Math.Abs(phi1 - phi) > sigma && n < maxiter);
            }

            e.lonrad = lon;
            e.latrad = phi;
            e.altrad = p.z;
            return true;
        }

        /// <summary>
        /// Northing that LambertDoubleConformal gives for the point built from pset.ol and
        /// pset.cml.
        /// </summary>
        private double LambertDoubleConformalOriginLength()
        {
            EarthCoordinate origin = new EarthCoordinate(pset.ol, pset.cml, 0.0);
            coord zo = new coord();
            this.LambertDoubleConformal(origin, ref zo);
            return zo.y;
        }
        private double qprime(double alpha1)
        {
            double res;
            double sinalpha = Math.Sin(alpha1);
            // Isometric latitude on a sphere, 0.5 ln((1 + sin)/(1 - sin)); it is 0 at latitude 0.
            res = 0.5 * Math.Log((1.0 + sinalpha) / (1.0 - sinalpha));
            return res;
        }

        private double qdelta(double alpha1, double ee)
        {
            double res;
            double sinalpha = Math.Sin(alpha1);
            // Eccentricity part of the ellipsoidal isometric latitude. Callers pass drec.e, the
            // eccentricity itself, as ee.
            res = ee / 2.0 * Math.Log((1.0 + ee * sinalpha) / (1.0 - ee * sinalpha));
            return res;
        }

        private double que(double alpha1, double ee)
        {
            // Ellipsoidal isometric latitude: the spherical part less the eccentricity part.
            return qprime(alpha1) - qdelta(alpha1, ee);
        }

        private double BigB(double w)
        {
            // Inverse of qprime: BigB(qprime(x)) returns x for latitudes strictly between the
            // poles.
            return 2.0 * Math.Atan(Math.Exp(w)) - Math.PI / 2.0;
        }

        private double getPsi(double Bx, double B0x, double DLx)
        {
            // The angle is 2 asin of the square root of a sum of two squared half-angle sines: one
            // of the latitude difference, one of DLx times both latitude cosines. It is 0 when
            // both differences are 0, and a non-positive sum is clamped to 0.
            double numerator1 = Bx - B0x;
            double numerator2 = DLx * Math.Cos(Bx) * Math.Cos(B0x);
            double istuff = global_gps.sqr(Math.Sin(numerator1 / 2.0))
                + global_gps.sqr(Math.Sin(numerator2 / 2.0));
            if (istuff > 0.0)
                istuff = global_gps.sqrt(istuff);
            else
                istuff = 0.0;
            return 2.0 * Math.Asin(istuff);
        }

        private double littleR(double sfr, double Rr, double psi)
        {
            // Stereographic radial distance 2 k R tan(psi / 2); psi = 0 gives 0.
            double numerator = 2.0 * sfr * Rr;
            double tanarg = psi / 2.0;
            double whole = numerator * Math.Tan(tanarg);
            return whole;
        }

        private double GetPhi(double qq, double ee)
        {

            // Inverts que. It starts from the spherical inverse of qq and adds qdelta at the
            // latest estimate on each pass, for up to 10 passes or until the change is within
            // 1e-10 rad. With ee = 0 the first estimate already satisfies it.
            double sigma = 0.0000000001;
            int maxiter = 10;
            double phi1, deltaphi;

            phi1 = 2.0 * Math.Atan(Math.Exp(qq)) - Math.PI / 2.0;

            int n = 0;
            do
            {
                double f = qdelta(phi1, ee);

                double phi = 2.0 * Math.Atan(Math.Exp(qq + f)) - Math.PI / 2.0;

                deltaphi = Math.Abs(phi - phi1);

                phi1 = phi;

                n++;
            }
            while (n < maxiter && deltaphi > sigma);

            return phi1;
        }

        public bool StereoGraphic(EarthCoordinate e, ref coord enl)
        {
            // Oblique stereographic projection on a conformal sphere. The sphere radius is sqrt(M
            // N) at pset.fplat, and alpha, b0 and kay tie sphere latitudes to ellipsoid ones. The
            // point's sphere latitude Bx and scaled longitude DLx give its angular distance psi
            // and its azimuth from the fundamental point. The radial distance on the grid is 2 sf
            // R tan(psi/2).
            double fplat = pset.fplat;
            double fplon = pset.fplon;
            double sf = pset.sf;

            double M, N;

            N = En(drec.a, drec.e_squared, fplat);
            M = Em(drec.a, drec.e_squared, fplat);
            double reqd = Ar(M, N);

            double alpha, b0, kay;

            double epsq = drec.e_squared / (1.0 - drec.e_squared);
            double cosfplat = global_gps.sqr(Math.Cos(fplat));
            // cosfplat already holds cos squared, so squaring it again gives the cos^4 term that
            // alpha needs, as in Alfa.
            alpha = global_gps.sqrt(1.0 + epsq * global_gps.sqr(cosfplat));
            b0 = Math.Asin(Math.Sin(fplat) / alpha);
            kay = qprime(b0) - alpha * que(fplat, drec.e);

            double Bx, Ly, DLx, Lyy, lr;

            Lyy = que(e.latrad, drec.e);

            // At the fundamental latitude this sum reduces to qprime(b0), so Bx below equals b0.
            Ly = alpha * Lyy + kay;

            Bx = BigB(Ly);

            DLx = alpha * (e.lonrad - fplon);
            double result;
            // result is sin^2(psi/2); sqrtA is then sin(psi/2), sqrtB is cos(psi/2) and bret is
            // tan(psi/2).
            result = global_gps.sqr(Math.Sin((Bx - b0) / 2.0)) + global_gps.sqr(Math.Sin(DLx / 2.0)) * Math.Cos(Bx) * Math.Cos(b0);
            double sqrtA, sqrtB;
            if (result > 0.0)
                sqrtA = global_gps.sqrt(result);
            else
                sqrtA = 0.0;

            // At result 1 or more, the antipode, sqrtB and bret are set to 0 instead of taking the
            // root of a negative.
            if (result < 1.0)
            {
                double intermed = 1.0 - result;
                sqrtB = global_gps.sqrt(intermed);
            }
            else
                sqrtB = 0.0;
            double bret;
            if (Math.Abs(sqrtB) > 0.0)
                bret = sqrtA / sqrtB;
            else
                bret = 0.0;

            double dret;
            // Dr2 equals sin psi, and C below equals cos psi.
            double Dr2 = 2.0 * sqrtA * sqrtB;

            double C = 1.0 - 2.0 * result;

            lr = 2.0 * sf * reqd * bret;

            // dret and eret are the sine and cosine of the azimuth from the fundamental point, so
            // x is the east part and y the north part of the radius lr.
            dret = Math.Sin(DLx) * Math.Cos(Bx) / Dr2;
            double eret = (Math.Sin(Bx) - Math.Sin(b0) * C) / (Math.Cos(b0) * Dr2);
            enl.x = lr * dret;
            enl.y = lr * eret;
            enl.z = e.altrad;
            return true;
        }

        public bool InverseStereographic(ref EarthCoordinate e, coord enl)
        {
            // Reverses StereoGraphic. The radius gives psi through 2 atan(rho / (2 sf R)), and x
            // and y give the azimuth. Spherical trigonometry then gives the sphere latitude and
            // longitude difference, and GetPhi converts the sphere latitude back to the ellipsoid.
            double fplat = pset.fplat;
            double fplon = pset.fplon;
            double sf = pset.sf;

            coord pnt = enl;

            double M, N;

            N = En(drec.a, drec.e_squared, fplat);
            M = Em(drec.a, drec.e_squared, fplat);
            double reqd = Ar(M, N);

            double epsq = drec.e_squared / (1.0 - drec.e_squared);
            double cosfplat = global_gps.sqr(Math.Cos(fplat));
            double alpha = global_gps.sqrt(1.0 + epsq * global_gps.sqr(cosfplat));
            double b0 = Math.Asin(Math.Sin(fplat) / alpha);
            double K = qprime(b0) - alpha * que(fplat, drec.e);

            double rho = global_gps.sqr(pnt.x) + global_gps.sqr(pnt.y);
            if (rho > 0.0)
                rho = global_gps.sqrt(rho);

            double sinaz, cosaz;
            // At the grid centre the azimuth is taken as north. Tracing rho = 0: psi is 0, Bx
            // equals b0, the longitude is fplon and q reduces to que(fplat), so GetPhi returns
            // pset.fplat within its tolerance.
            if (rho < 0.000001)
            {
                sinaz = 0.0;
                cosaz = 1.0;
            }
            else
            {
                sinaz = pnt.x / rho;
                cosaz = pnt.y / rho;
            }

            double psi = 2.0 * Math.Atan(rho / (2.0 * sf * reqd));
            double sinpsi = Math.Sin(psi);
            double cospsi = Math.Cos(psi);

            double sinBx = cosaz * Math.Cos(b0) * sinpsi + Math.Sin(b0) * cospsi;
            double cosBxsq = 1.0 - global_gps.sqr(sinBx);
            double cosBx;
            // A negative cos^2 caused by rounding is clamped to 0.
            if (cosBxsq > 0.0)
                cosBx = global_gps.sqrt(cosBxsq);
            else
                cosBx = 0.0;
            double sinDLx = sinaz * sinpsi / cosBx;

            double Bx = Math.Asin(sinBx);
            // Dividing by alpha turns the sphere longitude difference into an ellipsoid one.
            double lon = Math.Asin(sinDLx) / alpha + fplon;
            double Ly = qprime(Bx);
            // Reverses Ly = alpha * que(lat) + K to get the ellipsoidal isometric latitude.
            double q = (Ly - K) / alpha;

            e.lonrad = lon;
            e.latrad = GetPhi(q, drec.e);
            e.altrad = pnt.z;

            return true;
        }
        /// <summary>
        /// Calculation of the northing and easting for an Albers Equal Area projection
        /// </summary>
        private double AlbersEasting(double rho, double theta)
        {
            // Easting is the cone radius times the sine of the cone angle.
            return rho * Math.Sin(theta);
        }

        private double AlbersNorthing(double rho0, double rho, double theta)
        {
            // Northing is measured from the origin radius, so with theta 0 and rho equal to rho0
            // it is 0.
            return rho0 - rho * Math.Cos(theta);
        }

        private double AlbersRho(double a, double C, double n, double q)
        {
            // Computes a sqrt(C - n q) / n. A non-positive radicand or a zero n returns 0 rather
            // than NaN or a division by zero.
            double denom = C - n * q;
            if (denom <= 0.0 || n == 0.0)
                return 0.0;
            return a * global_gps.sqrt(denom) / n;
        }

        private double AlbersTheta(double n, double lambda, double lambda0)
        {
            // Cone angle: the cone constant times the longitude difference.
            return n * (lambda - lambda0);
        }

        private double AlbersC(double m1, double n, double q1)
        {
            // C = m1^2 + n q1, the constant of the cone.
            return global_gps.sqr(m1) + n * q1;
        }

        // Here n is the constant of the cone, lat1 and lat2 are the two parallels containing 
        // the required map area
        private double Albersn(double phi1, double m1, double m2, double q1, double q2)
        {
            // With identical q values, such as equal standard parallels, the cone constant falls
            // back to sin(phi1) instead of dividing by zero.
            if (q2 - q1 == 0.0)
            {
                return Math.Sin(phi1);
            }
            else
                return (global_gps.sqr(m1) - global_gps.sqr(m2)) / (q2 - q1);
        }

        // m used in the Lambert conformal and the Albers Equal Area projections.
        private double Albersm(double e, double phi)
        {
            // m = cos phi / sqrt(1 - e^2 sin^2 phi).
            return Math.Cos(phi) / global_gps.sqrt(1.0 - global_gps.sqr(e * Math.Sin(phi)));
        }
        // q used in the Albers Equal Area projection
        private double Albersq(double e, double phi)
        {
            double sinphi = Math.Sin(phi);
            // On a sphere (e = 0) q is 2 sin phi, because the ellipsoid formula below divides by
            // e. At phi = 0 both forms give 0.
            if (e == 0.0)
            {
                return 2.0 * sinphi;
            }
            else
            {
                double One = sinphi / (1.0 - global_gps.sqr(e * sinphi));
                double Two = Math.Log((1.0 - e * sinphi) / (1.0 + e * sinphi));
                return (1.0 - global_gps.sqr(e)) * (One - 1.0 / (2.0 * e) * Two);
            }
        }


        private bool AlbersEqualArea(EarthCoordinate e, ref coord enl)
        {
            // Albers equal-area conic projection. q and m at the standard parallels pset.sps and
            // pset.spn give n and C. AlbersRho gives the cone radii at the origin latitude pset.ol
            // and at the point, and the cone angle comes from the longitude difference. At
            // latitude pset.ol on pset.cml, theta is 0 and rho equals rho0, so the raw point is
            // (0, 0).
            double phi, q, theta, rho, rho0, phi0, phi2, phi1, q0, q1, q2, n, C, m1, m2;
            phi2 = pset.spn;
            phi1 = pset.sps;


            phi0 = pset.ol;

            phi = e.latrad;

            q = Albersq(drec.e, phi);
            q0 = Albersq(drec.e, phi0);
            q1 = Albersq(drec.e, phi1);
            q2 = Albersq(drec.e, phi2);

            m1 = Albersm(drec.e, phi1);
            m2 = Albersm(drec.e, phi2);

            n = Albersn(phi1, m1, m2, q1, q2);

            C = AlbersC(m1, n, q1);

            rho0 = AlbersRho(drec.a, C, n, q0);
            rho = AlbersRho(drec.a, C, n, q);
            theta = AlbersTheta(n, e.lonrad, pset.cml);
            double fe = AlbersEasting(rho, theta);
            double fn = AlbersNorthing(rho0, rho, theta);
            enl.x = fe;
            enl.y = fn;
            enl.z = e.altrad;
            return true;
        }

        private double AlbersEqualAreaScale(EarthCoordinate e)
        {
            // Scale factor along the parallel, rho n / (a m), at the latitude read from e.lat.
            double lat, lat0, lat1, lat2, q, q0, q1, q2, m, m1, m2, n, rho, rho0, C;


            lat2 = pset.spn;
            lat1 = pset.sps;

            lat0 = pset.ol;

            lat = e.lat;

            q = Albersq(drec.e, lat);
            q0 = Albersq(drec.e, lat0);
            q1 = Albersq(drec.e, lat1);
            q2 = Albersq(drec.e, lat2);

            m1 = Albersm(drec.e, lat1);
            m2 = Albersm(drec.e, lat2);
            m = Albersm(drec.e, lat);

            n = Albersn(lat1, m1, m2, q1, q2);
            C = AlbersC(m1, n, q1);
            rho0 = AlbersRho(drec.a, C, n, q0);
            rho = AlbersRho(drec.a, C, n, q);
            double scalef = rho * n / (drec.a * m);

            return scalef;
        }

        private bool InverseAlbersEqualArea(ref EarthCoordinate e, coord enl)
        {
            // Inverse Albers projection. theta and rho come from x and y relative to the apex, q
            // comes from rho by reversing AlbersRho, and longitude comes from theta. Latitude is
            // found by iterating from the spherical estimate asin(q / 2).
            double n, C, q0, q1, q2, m1, m2, phi0, phi1, phi2, term1, problem, rho, theta, q, x, y;


            coord x2 = new coord(0.0, 0.0, 0.0);

            x2 = enl;
            x = x2.x;
            y = x2.y;

            phi2 = pset.spn;
            phi1 = pset.sps;

            phi0 = pset.ol;

            q0 = Albersq(drec.e, phi0);
            q1 = Albersq(drec.e, phi1);
            q2 = Albersq(drec.e, phi2);


            m1 = Albersm(drec.e, phi1);
            m2 = Albersm(drec.e, phi2);

            n = Albersn(phi1, m1, m2, q1, q2);
            C = AlbersC(m1, n, q1);
            double rho0 = AlbersRho(drec.a, C, n, q0);

            // Atan2 keeps the quadrant of the cone angle for either sign of x.
            theta = Math.Atan2(x, rho0 - y);
            rho = global_gps.sqr(x) + global_gps.sqr(rho0 - y);
            if (rho > 0.0)
                rho = global_gps.sqrt(rho);
            else
                rho = 0.0;

            // Reverses AlbersRho: rho = a sqrt(C - n q)/n gives q = (C - (rho n / a)^2) / n.
            q = (C - global_gps.sqr(rho * n / drec.a)) / n;

            // Through this formula the original equation becomes linearised
            double lon = pset.cml + theta / n;
            double phi = Math.Asin(q / 2.0);
            double lastphi;

            // Iterate
            {
                int count = 10;
                // Up to 10 passes, each adding a correction proportional to the remaining mismatch
                // in q, stopping once two estimates agree within 1e-08 rad. lastphi is the value
                // stored as the latitude.
                do
                {
                    lastphi = phi;
                    double sinphi;
                    sinphi = Math.Sin(phi);
                    term1 = (q / (1.0 - global_gps.sqr(drec.e))) -
                        (sinphi / (1.0 - global_gps.sqr(drec.e * sinphi))) +
                        (1.0 / (2.0 * drec.e)) * Math.Log((1.0 - drec.e * sinphi) / (1.0 + drec.e * sinphi));

                    problem = global_gps.sqr(1.0 - global_gps.sqr(drec.e * sinphi)) * term1;
                    phi = lastphi + problem / (2.0 * Math.Cos(lastphi));

                    count--;
                }
                while (count > 0 && Math.Abs(phi - lastphi) > 1E-08);
            }

            e.lonrad = lon;
            e.latrad = lastphi;
            e.altrad = x2.z;
            return true;
        }
        /// <summary>
        /// Corrects the height component of a local offset for the curvature of the earth.
        /// </summary>
        double red(double[] dx)
        {
            // Adds d^2 / (2R) to the height component, changing the array in place and returning
            // the new value. For example, 1000 m of horizontal offset adds 1000000 / 2 / 6370000,
            // about 0.0785 m.
            double redu = (dx[0] * dx[0] + dx[1] * dx[1] + dx[2] * dx[2]) / 2.0 / EARTH_RADIUS_MS;
            dx[2] += redu;
            return dx[2];
        }

        double inv_red(double[] dx)
        {
            // Reverses red using the exact sphere relation: the amount removed is R + dz - sqrt((R
            // + dz)^2 - d^2). For 1000 m across with dz 0.0785, this removes about 0.0785 and
            // leaves dz near 0. A negative radicand leaves dz unchanged. Like red, it changes the
            // array in place.
            double withr = EARTH_RADIUS_MS;
            double fg = dx[0] * dx[0] + dx[1] * dx[1] + dx[2] * dx[2];
            double test = global_gps.sqr(withr + dx[2]) - fg;
            if (test < 0.0)
                return dx[2];
            double redutwo = withr + dx[2] - global_gps.sqrt(test);
            dx[2] = dx[2] - redutwo;
            return dx[2];
        }

        /// <summary>
        /// Local topocentric grid around a base point. The base (pset.baselat, baselon, basealt)
        /// and the point are both converted to geocentric cartesian values. Their difference is
        /// rotated into the base's local axes, the up value is corrected with red, and the result
        /// is placed relative to the base grid coordinates pset.basex, basey and basez.
        /// </summary>
        private bool Topocentric(EarthCoordinate e, ref coord enl)
        {
            EarthCoordinate rcvrc = new EarthCoordinate(0.0, 0.0, 0.0);

            rcvrc.latrad = pset.baselat;
            rcvrc.lonrad = pset.baselon;
            rcvrc.altrad = pset.basealt;
            coord fg = new coord(pset.basex, pset.basey, pset.basez);
            coord bs = new coord(0.0, 0.0, 0.0);
            coord gs = new coord(0.0, 0.0, 0.0);
            enl = bs;
            // scale is fixed at 1.0, so horizontal offsets are applied unscaled.
            double scale = 1.0;
            // convert to cartesian values
            if (!affine.GetGeocentricFromLatLonAlt(ref bs.x, ref bs.y, ref bs.z,
                rcvrc.latrad, rcvrc.lonrad, rcvrc.altrad))
                return false;

            if (!affine.GetGeocentricFromLatLonAlt(ref gs.x, ref gs.y, ref gs.z,
                e.latrad, e.lonrad, e.altrad))
                return false;
            // the answer is the difference of the two, when not aligned..
            double[] diffreqd = new double[3];
            // The difference is base minus point, so each local component has the opposite sign to
            // the point's offset from the base; the final signs below compensate.
            diffreqd[0] = bs.x - gs.x;
            diffreqd[1] = bs.y - gs.y;
            diffreqd[2] = bs.z - gs.z;


            double cos1, sin1, cos2, sin2;
            cos1 = Math.Cos(rcvrc.latrad);
            sin1 = Math.Sin(rcvrc.latrad);
            cos2 = Math.Cos(rcvrc.lonrad);
            sin2 = Math.Sin(rcvrc.lonrad);

            double[] t = new double[9];
            // Rows of the rotation at the base: the first row is the negative local north
            // direction, the second is local east and the third is local up.
            t[0] = sin1 * cos2; t[1] = sin1 * sin2; t[2] = -cos1;
            t[3] = -sin2; t[4] = cos2; t[5] = 0.0;
            t[6] = cos1 * cos2; t[7] = cos1 * sin2; t[8] = sin1;

            double[] q = new double[3];
            double[] enlv = new double[3];

            // enlv[1] gets the negated-north component of base minus point, which is the point's
            // northward offset.
            enlv[1] = diffreqd[0] * t[0] + diffreqd[1] * t[1] + diffreqd[2] * t[2];

            enlv[0] = diffreqd[0] * t[3] + diffreqd[1] * t[4] + diffreqd[2] * t[5];

            enlv[2] = diffreqd[0] * t[6] + diffreqd[1] * t[7] + diffreqd[2] * t[8];

            // red adds the curvature term to the up component before it is used.
            enlv[2] = red(enlv);

            // the following reflects the local easting above the base point according to
            // the expectation that the easting should increase from west to east.

            enl.z = fg.z - enlv[2];
            enl.x = fg.x - scale * enlv[0];
            enl.y = fg.y + scale * enlv[1];
            return true;
        }

        private bool InverseTopocentric(ref EarthCoordinate e, coord enl)
        {
            // Reverses Topocentric. Offsets from the base grid point are turned back into the
            // base-minus-point difference, and inv_red takes out the curvature term. The inverse
            // rotation then gives the geocentric difference, and subtracting it from the base
            // gives the point.
            EarthCoordinate rcvrc = new EarthCoordinate(0.0, 0.0, 0.0);
            rcvrc.latrad = pset.baselat;
            rcvrc.lonrad = pset.baselon;
            rcvrc.altrad = pset.basealt;
            coord fg = new coord(pset.basex, pset.basey, pset.basez);
            coord bs = new coord(0.0, 0.0, 0.0);
            coord gs = new coord(0.0, 0.0, 0.0);
            e = new EarthCoordinate(0.0, 0.0, 0.0);
            double scale = 1.0;
            // convert to cartesian values
            if (!affine.GetGeocentricFromLatLonAlt(ref bs.x, ref bs.y, ref bs.z,
                rcvrc.latrad, rcvrc.lonrad, rcvrc.altrad))
                return false;

            // intermediate revised distances
            double[] diffreqd = new double[3];
            // These mirror the output step of Topocentric, where z and x were base minus value and
            // y was base plus value.
            diffreqd[2] = fg.z - enl.z;
            diffreqd[0] = (fg.x - enl.x) / scale;
            diffreqd[1] = (-fg.y + enl.y) / scale;
            // inv_red removes the curvature term that red added in the forward direction.
            diffreqd[2] = inv_red(diffreqd);

            double cos1, sin1, cos2, sin2;
            cos1 = Math.Cos(rcvrc.latrad);
            sin1 = Math.Sin(rcvrc.latrad);
            cos2 = Math.Cos(rcvrc.lonrad);
            sin2 = Math.Sin(rcvrc.lonrad);
            double[,] t = new double[3, 3];

            // These rows are the forward rotation in Topocentric, in the order of diffreqd: east,
            // north and up, so inverting the matrix undoes that rotation.
            t[0, 0] = -sin2; t[0, 1] = cos2; t[0, 2] = 0.0;
            t[1, 0] = sin1 * cos2; t[1, 1] = sin1 * sin2; t[1, 2] = -cos1;
            t[2, 0] = cos1 * cos2; t[2, 1] = cos1 * sin2; t[2, 2] = sin1;

            double adet = alglib.det.rmatrixdet(t, 3);
            // The determinant is only checked before inverting; a zero determinant returns false
            // so rmatrixinverse never sees a singular matrix.
            if (Math.Abs(adet) < double.MinValue)
                return false;
            alglib.inv.rmatrixinverse(ref t, 3);

            // get the geocentric cartesian positions: these are the derived x y and z
            affine.MatrixMultiply_double(ref diffreqd, t);

            // the answer is the difference of the two, when not aligned..
            gs.x = bs.x - diffreqd[0];
            // Since the difference was base minus point, the point's geocentric position is the
            // base minus the difference.
            gs.y = bs.y - diffreqd[1];
            gs.z = bs.z - diffreqd[2];
            double lat = 0.0, lon = 0.0, alt = 0.0;
            // A failed geocentric-to-geodetic conversion returns false and leaves e at zeros.
            if (!affine.GetLatLonAltFromGeocentric(gs.x, gs.y, gs.z, ref lat, ref lon, ref alt))
                return false;
            e.latrad = lat;
            e.lonrad = lon;
            e.altrad = alt;
            return true;
        }
    }
}
