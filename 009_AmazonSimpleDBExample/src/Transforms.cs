/*
 * Converts coordinates between WGS84 latitude/longitude/altitude, the local datum held in drec and
 * the projected easting/northing/level plane of the preset held in pset. The forward path
 * from_wgs84_lla_to_enl shifts the datum through affine, then dispatches on pset.ptype to a
 * projection routine, then AddMapOffset adds offsets, applies an optional grid adjustment and runs
 * Convert_to_Metres. The from_enl paths undo these steps in reverse order. Most projections here
 * come as a forward routine plus an inverse, and the inverses iterate for latitude. Lambert
 * two-parallel constants are cached in data2 by Lambert_Data before each use, so data2 is state
 * shared between those calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;

// The algebra was taken from these sources:

// Esri
// http://downloads2.esri.com/Software/arcgis/ArcGIS-8x/pdf/map_projections.pdf
// http://communities.bentley.com/products/geospatial/related_downloads/bentley_descriptions_engineering_reference_v50.pdf

// The Grid Transform UKOrdnance converts from ETRF89 Vector X, Y and Z into Ordnance Survey Easting and Northing, as outlined in publication: A guide to coordinate systems in Great Britain version 1.7 May 2010
// http://www.ordnancesurvey.co.uk/Page/Products_View?productID=6676

// EPSG
// http://www.epsg.org/
// http://www.epsg-registry.org/
// http://info.ogp.org.uk/geodesy/OilAndGasSurveyingGuidanceNotes/v1.1.pdf

namespace AmazonSimpleDBExample
{
	/// <summary>
	/// Each instance is bound to one pset and one drec; the projection routines read their fields
	/// directly instead of taking them as parameters.
	/// </summary>
	public class Transforms
	{
		/// <summary>
		/// Constants for the two-parallel Lambert projection, filled by Lambert_Data from drec and
		/// pset and read by Lambert_T, Lambert_M, Lambert_Rho, Lambert_XYTran and the inverse.
		/// </summary>
		struct lambertdata2
		{
			public double e, ee;        // ellipsoid eccentricity and ee = (b^2-a^2)/a^2
			public double a, b;			// ellipsoid semi-major and semi-minor axes
			public double phi0;		// latitude of origin 
			public double phi1, phi2;		// standard parallels 
			/// <summary>
			/// Cone radius at latitude phi0; northings are rho0 minus the point's radius times the
			/// cosine of the cone angle.
			/// </summary>
			public double rho0;
			/// <summary>
			/// F and n are the cone constants derived from m1, m2, t1 and t2 in Lambert_Data.
			/// </summary>
			public double F;
			public double n;
			/// <summary>
			/// m and t values at the two standard parallels (m1, m2, t1, t2) and at phi0 (t0).
			/// </summary>
			public double m1, m2;
			public double t0, t1, t2;
		};

		datum drec;
		preset pset;
		/// <summary>
		/// Refilled by Lambert_Data on every two-parallel Lambert call, so it reflects the drec and
		/// pset in place at the last such call.
		/// </summary>
		lambertdata2 data2;

		/// <summary>
		/// Takes already-built preset and datum objects with no loading or checking;
		/// is_transformation_valid reports whether they can be used.
		/// </summary>
		public Transforms(preset pset, datum drec)
		{
			this.drec = drec;
			this.pset = pset;
		}

		/// <summary>
		/// Loads the named preset and datum from their XML lists; when either list can't be read
		/// the constructor returns early and both fields stay null, which makes the string getters
		/// return empty strings and is_transformation_valid return false.
		/// </summary>
		public Transforms(string presetlistfile, string preset, string datumlistfile, string datum)
		{
			DataTable preset_datatable = get_datatable_from_file(presetlistfile, preset, "Presets");
			DataTable datum_datatable = get_datatable_from_file(datumlistfile, datum, "Datums");
			if (preset_datatable == null || datum_datatable == null) {
				return;
			}

			drec = new datum(datum_datatable, datum);		// datum name
			pset = new preset(preset_datatable, preset);
		}

		/// <summary>
		/// The datum name comes from the loaded preset's sph field rather than from a parameter, so
		/// the preset must be built before the datum list is searched. When the datum list can't be
		/// read, pset stays set but drec stays null.
		/// </summary>
		public Transforms(string presetlistfile, string preset, string datumlistfile)
		{
			DataTable preset_datatable = get_datatable_from_file(presetlistfile, preset, "Presets");

			pset = new preset(preset_datatable, preset);

			string datum = pset.sph;
			DataTable datum_datatable = get_datatable_from_file(datumlistfile, datum, "Datums");
			if (preset_datatable == null || datum_datatable == null) {
				return;
			}
			drec = new datum(datum_datatable, datum);
		}

		/// <summary>
		/// Reads the datum list from datums.xml under global.RefDir() and picks the datum named by
		/// preset.sph; a missing or unreadable list leaves drec null.
		/// </summary>
		public Transforms(preset preset)
		{
			pset = preset;
			string datum = pset.sph;
			string datumlistfile = @global.RefDir() + @"\datums.xml";

			DataTable datum_datatable = get_datatable_from_file(datumlistfile, datum, "Datums");
			if (datum_datatable == null)
			{
				return;
			}
			drec = new datum(datum_datatable, datum);
		}

		/// <summary>
		/// Returns the first table of the XML list, or null when the file is absent or loading
		/// throws; in the throwing case a message box shows the exception, so this call can wait on
		/// a UI dialog.
		/// </summary>
		DataTable get_datatable_from_file(string listfile, string preset, string title)
		{
			if (!File.Exists(listfile)) {
				return null;
			}

			try {
				DataSet ds = new DataSet();
				DataTable dt = new DataTable();
				// The schema must sit beside the list with the same base name and an .xsd
				// extension, e.g. presets.xml needs presets.xsd, and it is read before the data so
				// ReadXml fills tables shaped by that schema.
				string xsdfile = Path.ChangeExtension(listfile, ".xsd");		// pure kludge, ignoring this thought will break lots of things
				ds.ReadXmlSchema(xsdfile);
				ds.ReadXml(listfile);
				return ds.Tables[0];		// we only want the first of the tables
			} catch (Exception ex) {
				MessageBox.Show(" Exception encountered: " + ex.Message + " when trying to load an XML file: " + listfile);
				return null;
			}
		}

		public string preset_name
		{
			get
			{
				return pset.presetname;
			}
		}

		/// <summary>
		/// Divides x and y by the matching feet constant for imperial_feet and us_feet presets; z
		/// passes through unscaled, and any other unit type returns an unchanged copy.
		/// </summary>
		public coord Convert_to_Metres(coord localplanecoord)
		{
			coord worldplanecoord = new coord(localplanecoord);
			switch (pset.un) {
				case unittype.imperial_feet:
					worldplanecoord = new coord(localplanecoord.x / global.METRES_TO_INTFEET, localplanecoord.y / global.METRES_TO_INTFEET, localplanecoord.z);
					break;
				case unittype.us_feet:
					worldplanecoord = new coord(localplanecoord.x / global.METRES_TO_USFEET, localplanecoord.y / global.METRES_TO_USFEET, localplanecoord.z);
					break;
			}
			return worldplanecoord;
		}

		/// <summary>
		/// Inverse of Convert_to_Metres: multiplies x and y by the same constant, so a round trip
		/// returns the input; z is never scaled.
		/// </summary>
		public coord Convert_from_Metres(coord worldplanecoord)
		{
			coord x = new coord(worldplanecoord);
			switch (pset.un) {
				case unittype.imperial_feet:
					x = new coord(worldplanecoord.x * global.METRES_TO_INTFEET, worldplanecoord.y * global.METRES_TO_INTFEET, worldplanecoord.z);
					break;
				case unittype.us_feet:
					x = new coord(worldplanecoord.x * global.METRES_TO_USFEET, worldplanecoord.y * global.METRES_TO_USFEET, worldplanecoord.z);
					break;
			}
			return x;
		}

		/// <summary>
		/// Adds pset.fe and pset.fn to x and y, then, when the preset carries an adjustment, passes
		/// the shifted point as the etrs89 side of makeadjustment and replaces it with the osgb36
		/// side it produces; Convert_to_Metres runs last. Returns false only when the adjustment
		/// fails.
		/// </summary>
		bool AddMapOffset(coord input, ref coord output)
		{
			// add standard map offset
			coord temp = new coord(input.x + pset.fe, input.y + pset.fn, input.z);
			output = new coord(temp);
			if (hasadjustment()) {
				output = new coord();
				if (!makeadjustment(ref output, ref temp, false)) {
					return false;
				}
			}
			output = Convert_to_Metres(output);
			return true;
		}

		/// <summary>
		/// Mirror of AddMapOffset in reverse order: Convert_from_Metres first, then the inverted
		/// adjustment (input passed as the osgb36 side, output filled as the etrs89 side), and the
		/// subtraction of pset.fe and pset.fn last, so each step undoes its forward counterpart.
		/// </summary>
		bool SubtractMapOffset(coord input, ref coord output)
		{
			input = Convert_from_Metres(input);
			output = new coord();
			output = new coord(input);
			if (hasadjustment()) {
				// this is a change projection problem - this change applies to the enl, not the wgs89
				output = new coord();
				if (!makeadjustment(ref input, ref output, true)) {
					return false;
				}
			}

			coord temp = new coord(output.x - pset.fe, output.y - pset.fn, output.z);
			output = new coord(temp);
			return true;
		}

		/// <summary>
		/// Formats the projected point as E, N and L with three decimals, e.g. c = (1234.5,
		/// 6789.25, 10) gives E:1234.500, N:6789.250 L:10.000, with global.format choosing the
		/// separators. An empty string stands for a missing datum or preset or a failed conversion.
		/// </summary>
		public string get_enlstring_from_wgs84_lla_to_enl(EarthCoordinate wgs84)
		{
			string enlstring = "";
			if (drec == null || pset == null) {
				return enlstring;		// empty string
			}

			coord c = new coord();
			if (!from_wgs84_lla_to_enl(wgs84, ref c)) {
				return enlstring;		// empty string
			}

			enlstring = "E:" + c.x.ToString("F3", global.format) + ", N:" + c.y.ToString("F3", global.format) +
				" L:" + c.z.ToString("F3", global.format);
			return enlstring;
		}

		/// <summary>
		/// Same as get_enlstring_from_wgs84_lla_to_enl except that all three components, level
		/// included, pass through global.convert_meters_to_userUnits before formatting.
		/// </summary>
		public string get_enlstring_UserUnits_from_wgs84_lla_to_enl(EarthCoordinate wgs84)
		{
			string enlstring = "";
			if (drec == null || pset == null) {
				return enlstring;		// empty string
			}

			coord c = new coord();
			if (!from_wgs84_lla_to_enl(wgs84, ref c)) {
				return enlstring;		// empty string
			}
			c.x = global.convert_meters_to_userUnits(c.x);
			c.y = global.convert_meters_to_userUnits(c.y);
			c.z = global.convert_meters_to_userUnits(c.z);
			enlstring = "E:" + c.x.ToString("F3", global.format) + ", N:" + c.y.ToString("F3", global.format) + " L:" + c.z.ToString("F3", global.format);
			return enlstring;
		}

		/// <summary>
		/// Same conversion as the user-units variant above, only printed northing first: N, then E,
		/// then L.
		/// </summary>
		public string get_enlstring_UserUnits_from_wgs84_lla_to_nel(EarthCoordinate wgs84)
		{
			string enlstring = "";
			if (drec == null || pset == null) {
				return enlstring;		// empty string
			}

			coord c = new coord();
			if (!from_wgs84_lla_to_enl(wgs84, ref c)) {
				return enlstring;		// empty string
			}
			c.x = global.convert_meters_to_userUnits(c.x);
			c.y = global.convert_meters_to_userUnits(c.y);
			c.z = global.convert_meters_to_userUnits(c.z);
			enlstring = "N:" + c.y.ToString("F3", global.format) + ", E:" + c.x.ToString("F3", global.format) + " L:" + c.z.ToString("F3", global.format);
			return enlstring;
		}

		/// <summary>
		/// Takes five fixed projected points through from_enl_to_local_lla and
		/// from_enl_to_wgs84_lla, then back through from_wgs84_lla_to_enl, and hands each original
		/// and round-tripped pair to global.distancexy.
		/// </summary>
		public void test_enl_to_wgs84()
		{
			List<coord> t = new List<coord>();
			t.Add(new coord(682678.972, 255464.316, 436.315));
			t.Add(new coord(682873.097, 255116.345, 439.665));
			t.Add(new coord(682934.483, 255018.43, 439.003));
			t.Add(new coord(682249.88, 255258.768, 459.762));
			t.Add(new coord(682241.268, 255376.524, 458.71));
			foreach (coord c in t) {
				EarthCoordinate wgs84 = new EarthCoordinate();
				EarthCoordinate baselocal = new EarthCoordinate(0, 0, 0);
				from_enl_to_local_lla(ref baselocal, c);
				from_enl_to_wgs84_lla(ref wgs84, c);
				EarthCoordinate wgs842 = new EarthCoordinate();
				coord d = new coord();
				from_wgs84_lla_to_enl(wgs84, ref d);
				global.distancexy(c, d);
			}
		}

		/// <summary>
		/// Projects a local-datum latitude/longitude into the preset's plane. Most projection types
		/// go through AddMapOffset after projecting, while the four Krovak types return the
		/// krovak_projection result directly with no offset, adjustment or unit step. Returns false
		/// for an unlisted projection type or when the projection or offset step fails.
		/// </summary>
		public bool from_local_lla_to_enl(EarthCoordinate local, ref coord c) {
			c = new coord(0, 0, 0);
			coord temp = new coord();
			switch (pset.ptype) {
				case projectiontype.TRANSVERSE_MERCATOR:
					if (TransverseMercator(local, ref c)) {
						if (!AddMapOffset(c, ref temp)) {
							return false;
						}
						c = new coord(temp);
						return true;
					}
					break;
				case projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR:
					// GetUTMDataByZone is given pset before projecting; from_enl_to_local_lla
					// makes the same call, so both directions work from the same preset state.
					global_gps.GetUTMDataByZone(pset);
					if (TransverseMercator(local, ref c)) {
						if (!AddMapOffset(c, ref temp)) {
							return false;
						}
						c = new coord(temp);
						return true;
					}
					break;
				case projectiontype.OBLIQUE_MERCATOR_SWISS_VARIANT:
					if (ObliqueMercatorSwiss(local, ref c)) {
						if (!AddMapOffset(c, ref temp)) {
							return false;
						}
						c = new coord(temp);
						return true;
					}
					break;
				case projectiontype.KROVAK_EPSG_9819:
					// The four Krovak cases differ only in the krovak_type passed to
					// krovak_projection.
					c = krovak_projection.forward(local, krovak_type.southing_and_westing);
					return true;
				case projectiontype.KROVAK_EPSG_1041:
					c = krovak_projection.forward(local, krovak_type.northing_and_easting);
					return true;
				case projectiontype.KROVAK_EPSG_1042:
					c = krovak_projection.forward(local, krovak_type.modified_southing_and_westing);
					return true;
				case projectiontype.KROVAK_EPSG_1043:
					c = krovak_projection.forward(local, krovak_type.modified_northing_and_easting);
					return true;
				case projectiontype.LAMBERT_CONFORMAL_ONE_PARALLEL:
					// isBelgium is false here and in the inverse, so LambertConformal2 applies no
					// extra angle shift.
					bool isBelgium = false;
					if (LambertConformal2(local, ref c, isBelgium)) {
						if (!AddMapOffset(c, ref temp)) {
							return false;
						}
						c = new coord(temp);
						return true;
					}
					break;
				case projectiontype.LAMBERT_CONFORMAL_TWO_PARALLEL:
					if (LambertDoubleConformal(local, ref c)) {
						if (!AddMapOffset(c, ref temp)) {
							return false;
						}
						c = new coord(temp);
						return true;
					}
					break;
				case projectiontype.ALBERS_EQUAL_AREA:
					if (AlbersEqualArea(local, ref c)) {
						if (!AddMapOffset(c, ref temp)) {
							return false;
						}
						c = new coord(temp);
						return true;
					}
					break;
				case projectiontype.TOPOCENTRIC:
					if (Topocentric(local, ref c)) {
						if (!AddMapOffset(c, ref temp)) {
							return false;
						}
						c = new coord(temp);
						return true;
					}
					break;
			}
			return false;
		}

		/// <summary>
		/// Shifts from WGS84 into drec's datum through affine, then projects; if either step fails
		/// the method returns false.
		/// </summary>
		public bool from_wgs84_lla_to_enl(EarthCoordinate wgs84, ref coord c)
		{
			EarthCoordinate local = new EarthCoordinate();
			if (!affine.ConvertFromWGS84toLocalDatum(ref local, wgs84, drec)) {
				return false;
			}

			if (!from_local_lla_to_enl(local, ref c)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Inverse of from_local_lla_to_enl: SubtractMapOffset runs first for every projection
		/// type, then the inverse projection chosen by pset.ptype. local is reset to (0,0,0), so an
		/// unlisted type returns false with that value.
		/// </summary>
		public bool from_enl_to_local_lla(ref EarthCoordinate local, coord inputc)
		{
			bool bRes = false;
			local = new EarthCoordinate(0, 0, 0);
			double hae = inputc.z;	// height above the ellipsoid

			coord temp = new coord(inputc);
			if (!SubtractMapOffset(inputc, ref temp)) {
				return false;
			}
			switch (pset.ptype) {
				case projectiontype.TRANSVERSE_MERCATOR:
					bRes = InverseTransverseMercator(ref local, temp);
					break;
				case projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR:
					global_gps.GetUTMDataByZone(pset);
					bRes = InverseTransverseMercator(ref local, temp);
					break;
				case projectiontype.OBLIQUE_MERCATOR_SWISS_VARIANT:
					bRes = InverseObliqueMercatorSwiss(ref local, temp);
					break;
				case projectiontype.KROVAK_EPSG_9819:
					local = krovak_projection.backward(temp, krovak_type.southing_and_westing);
					bRes = true;
					break;
				case projectiontype.KROVAK_EPSG_1041:
					local = krovak_projection.backward(temp, krovak_type.northing_and_easting);
					bRes = true;
					break;
				case projectiontype.KROVAK_EPSG_1042:
					local = krovak_projection.backward(temp, krovak_type.modified_southing_and_westing);
					bRes = true;
					break;
				case projectiontype.KROVAK_EPSG_1043:
					local = krovak_projection.backward(temp, krovak_type.modified_northing_and_easting);
					bRes = true;
					break;
				case projectiontype.LAMBERT_CONFORMAL_ONE_PARALLEL:
					bool isBelgium = false;
					bRes = InverseLambertConformal2(ref local, temp, isBelgium);
					break;
				case projectiontype.LAMBERT_CONFORMAL_TWO_PARALLEL:
					bRes = InverseLambertDoubleConformal(ref local, temp);
					break;
				case projectiontype.ALBERS_EQUAL_AREA:
					bRes = InverseAlbersEqualArea(ref local, temp);
					break;
				case projectiontype.TOPOCENTRIC:
					bRes = InverseTopocentric(ref local, temp);
					break;
			}

			return bRes;
		}

		/// <summary>
		/// Runs the projection inverse into the local datum and then affine's local-to-WGS84 shift;
		/// wgs84 stays (0,0,0) when the inverse fails.
		/// </summary>
		public bool from_enl_to_wgs84_lla(ref EarthCoordinate wgs84, coord c)
		{
			wgs84 = new EarthCoordinate(0, 0, 0);
			EarthCoordinate local = new EarthCoordinate(0, 0, 0);
			if (!from_enl_to_local_lla(ref local, c)) {
				return false;
			}
			bool ret = affine.ConvertFromLocalDatumtoWGS84(ref wgs84, local, drec);
			return ret;
		}

		/// <summary>
		/// Datum shift only, with no projection: wgs84 is reset and then filled by affine from
		/// drec.
		/// </summary>
		public bool from_local_to_wgs84_lla(ref EarthCoordinate wgs84, EarthCoordinate local)
		{
			wgs84 = new EarthCoordinate(0, 0, 0);
			bool ret = affine.ConvertFromLocalDatumtoWGS84(ref wgs84, local, drec);
			return ret;
		}

		/// <summary>
		/// Datum shift from WGS84 into drec only; wgs84 is taken by ref but only read here.
		/// </summary>
		public bool from_wgs84_to_local_lla(ref EarthCoordinate local, ref EarthCoordinate wgs84)
		{
			local = new EarthCoordinate(0, 0, 0);
			bool ret = affine.ConvertFromWGS84toLocalDatum(ref local, wgs84, drec);
			return ret;
		}

		/// <summary>
		/// A point scale factor is computed only for plain transverse Mercator; every other type,
		/// UTM included, returns 0 as a no-value result.
		/// </summary>
		public double get_scale(EarthCoordinate e)
		{
			projectiontype proj = pset.ptype;
			switch (proj) {
				case projectiontype.TRANSVERSE_MERCATOR:
					return TransverseMercatorScale(e);
			}
			return 0;
		}

		public preset Preset
		{
			get
			{
				return pset;
			}
		}

		public datum Datum
		{
			get
			{
				return drec;
			}
		}

		/// <summary>
		/// Usable only when both drec and pset are set and the preset names a projection type other
		/// than INVALID; the file-based constructors can leave either field null.
		/// </summary>
		public bool is_transformation_valid()
		{
			if (drec == null) {
				return false;
			}
			if (pset == null) {
				return false;
			}
			if (pset.ptype == projectiontype.INVALID) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// A preset needs an adjustment step when it carries either an ostran or an osi object.
		/// </summary>
		bool hasadjustment()
		{
			if (pset.ostran != null) {
				return true;
			}
			if (pset.osi != null) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only the ostran path runs: a preset with osi set makes this return false, so
		/// AddMapOffset and SubtractMapOffset fail for it. The side being produced is reset before
		/// doalloffsets fills it: osgb36 when invert is false, etrs89 when it is true.
		/// </summary>
		bool makeadjustment(ref coord osgb36, ref coord etrs89, bool invert)
		{
			if (pset.osi != null) {
				return false;
			}
			if (pset.ostran == null) {
				return false;
			}
			if (invert) {
				etrs89 = new coord();
			} else {
				osgb36 = new coord();
			}
			bool ret = pset.ostran.doalloffsets(ref osgb36, ref etrs89, invert);
			return ret;
		}

		/// <summary>
		/// Returns k0 * drec.b times the a0..a3 series between tau1 and tau2, written in difference
		/// and sum form as sin(k dt) cos(k st) for k = 1..3. With tau1 = tau2, dt is 0 and the
		/// result is 0, so the distance is measured from tau1.
		/// </summary>
		double MeridianDist(double tau1, double tau2, double k0, double a0, double a1, double a2, double a3)
		{
			double latm = 0.0, dt = tau2 - tau1;
			double st = tau2 + tau1;
			latm = k0 * drec.b * (a0 * dt - a1 * Math.Sin(dt) * Math.Cos(st) + a2 * Math.Sin(2*dt) * Math.Cos(2*st) - a3 * Math.Sin(3 * dt) * Math.Cos(3 * st));
			return latm;
		}

		bool TransverseMercator(EarthCoordinate e, ref coord enl)
		{
			// Guards the division in e_ = drec.f / (2 - drec.f) below.
			if (2 - drec.f == 0) {
				return false;
			}
			// taken from:  http://www.posc.org/Epicentre.2_2/DataModel/ExamplesofUsage/eu_cs36.html
			double n, el, c, d;
			double f;
			double e_ = drec.f / (2 - drec.f);
			double e_2 = e_ * e_;
			double n_ = e_ * e_2;

			// Series coefficients for MeridianDist, built from powers of e_;
			// InverseTransverseMercator builds the same four values, so the forward and inverse
			// meridian distances agree.
			double a0 = 1 + e_ + 5 * e_2 / 4 + 5 * n_ / 4;
			double a1 = 3 * e_ + 3 * e_2 + 21 * n_ / 8;
			double a2 = 15 * (e_2 + n_) / 8;
			double a3 = 35 * n_ / 24;

			c = pset.sf;
			double lt = e.latrad;
			double tan_lt = Math.Tan(lt), tan2_lt = tan_lt * tan_lt, tan4_lt = tan2_lt * tan2_lt;
			double sin_lt = Math.Sin(lt), cos_lt = Math.Cos(lt), cos2_lt = cos_lt * cos_lt, cos3_lt = cos2_lt * cos_lt, cos4_lt = cos2_lt * cos2_lt, cos5_lt = cos4_lt * cos_lt;

			// v is multiplied by pset.sf here, so rho, the series terms and MeridianDist (given c
			// as k0) all carry the same factor.
			double v = c * drec.a / Math.Sqrt(1 - global_gps.sqr(drec.e * sin_lt));
			double rho = v * (1 - global_gps.sqr(drec.e)) / (1 - global_gps.sqr(drec.e * sin_lt));
			n = v / rho - 1;
			double n2 = Math.Sqrt(n);

			// Longitude difference in radians from pset.cml; the northing uses its even powers up
			// to six and the easting its odd powers up to five.
			el = e.lonrad - pset.cml;
			double l2 = el * el, l3 = el * l2, l4 = l2 * l2, l5 = el * l4, l6 = l3 * l3;

			// Northing is the meridian distance from pset.ol plus longitude corrections; at el = 0
			// only the meridian distance remains, so a point on pset.cml at latitude pset.ol maps
			// to (0, 0) before offsets.
			f = MeridianDist(pset.ol, lt, c, a0, a1, a2, a3) + v * sin_lt * cos_lt / 2 * l2
				+ v * sin_lt * cos3_lt * (5 - tan2_lt + 9 * n) / 24 * l4
				+ v * sin_lt * cos5_lt * (61 - 58 * tan2_lt + tan4_lt) / 720 * l6;

			d = v * cos_lt * el + v * cos3_lt * (v / rho - tan2_lt) / 6 * l3
				+ v * cos5_lt * (5 - 18 * tan2_lt + tan4_lt + 14 * n - 58 * tan2_lt * n) / 120 * l5;

			enl.x = d;
			enl.y = f;
			enl.z = e.alt;

			return true;
		}

		/// <summary>
		/// Point scale factor as a series in theta = el * cos(latitude), multiplied by pset.sf; on
		/// pset.cml theta is 0 and the result is exactly pset.sf.
		/// </summary>
		double TransverseMercatorScale(EarthCoordinate e)
		{
			double c = pset.sf;
			double el, k1;
			double lt = e.latrad;

			double theta2, thetatheta, theta4, theta6, sinphi, cosphi;
			double esq;
			double someexpression, someexpressionsq;
			double tan, tan2, tan4;

			tan = Math.Tan(lt);
			tan2 = global_gps.sqr(tan);
			tan4 = global_gps.sqr(tan2);

			cosphi = Math.Cos(lt);
			sinphi = Math.Sin(lt);
			esq = global_gps.sqr(drec.e) / (1 - global_gps.sqr(drec.e));	// second eccentricity
			double rho = drec.a / Math.Sqrt(1 - global_gps.sqr(drec.e * sinphi));
			el = e.lonrad - pset.cml;

			theta2 = el * cosphi;
			thetatheta = global_gps.sqr(theta2);
			theta4 = global_gps.sqr(thetatheta);
			theta6 = thetatheta * theta4;

			someexpression = esq * global_gps.sqr(cosphi);				// intermediate value
			someexpressionsq = global_gps.sqr(someexpression);

			k1 = c * (1 + (1 + someexpression) * thetatheta / 2
				+ (5 - 4 * tan2 + 42 * someexpression + 13 * someexpressionsq - 28 * esq) * theta4 / 24
				+ (61 - 148 * tan2 + 16 * tan4) * theta6 / 720);
			return k1;
		}

		/// <summary>
		/// Finds the latitude whose meridian distance from pset.ol equals y. It starts from the
		/// guess pset.ol + y / (drec.a * k0) and adds the remaining residual divided by drec.a * k0
		/// each round, stopping after 10 rounds or once the residual is under 0.0001. For y = 0 the
		/// start is pset.ol and the residual is 0, so pset.ol is returned at once.
		/// </summary>
		double FootPointLatitude(double k0, double y, double a0, double a1, double a2, double a3)
		{
			double delta = 0.0001, lat = 0.0;
			int iterations = 10;
			double diff;
			int loop;

			lat = pset.ol + y / (drec.a * k0);

			loop = 0;
			do {
				double meldist = MeridianDist(pset.ol, lat, k0, a0, a1, a2, a3);
				diff = Math.Abs(y - meldist);
				if (diff > delta) {	// add a small correction to latitude if change is > 0.1 mm
					lat = lat + (y - meldist) / (drec.a * k0);
				}
				loop++;
			} while (loop < iterations && diff >= delta);
			return lat;
		}

		/// <summary>
		/// Inverts TransverseMercator: finds the footpoint latitude for the northing, corrects it
		/// with even powers of the easting up to six, and builds the longitude from pset.cml with
		/// odd powers up to seven. Input x and y are used as they come, with offsets already
		/// removed by SubtractMapOffset.
		/// </summary>
		bool InverseTransverseMercator(ref EarthCoordinate e, coord enl)
		{
			double x, y, x2, x3, x4, x5, x6, x7;
			double c, nu, rho, n;

			x = enl.x;
			y = enl.y;

			x2 = x * x;
			x3 = x * x2;
			x4 = x2 * x2;
			x5 = x * x4;
			x6 = x3 * x3;
			x7 = x * x6;

			if (2 - drec.f == 0) {
				return false;
			}

			double e_ = drec.f / (2 - drec.f);
			double e_2 = global_gps.sqr(e_);
			double e_3 = e_ * e_2;
			double a0 = 1 + e_ + 5 * e_2 / 4 + 5 * e_3 / 4;
			double a1 = 3 * e_ + 3 * e_2 + 21 * e_3 / 8;
			double a2 = 15 * (e_2 + e_3) / 8;
			double a3 = 35 * e_3 / 24;

			c = pset.sf;
			double latrad = FootPointLatitude(c, y, a0, a1, a2, a3);

			double tanphi = Math.Tan(latrad);
			double tanphi2 = global_gps.sqr(tanphi);
			double tanphi3 = tanphi * tanphi2;
			double tanphi4 = tanphi2 * tanphi2;
			double tanphi6 = global_gps.sqr(tanphi3);
			double cosphi = Math.Cos(latrad);
			double sinphi = Math.Sin(latrad);

			// nu and rho carry pset.sf the same way as in TransverseMercator, so the x and y
			// series are divided by scaled radii.
			nu = c * drec.a / Math.Sqrt(1 - global_gps.sqr(drec.e * sinphi));
			rho = nu * (1 - global_gps.sqr(drec.e)) / (1 - global_gps.sqr(drec.e * sinphi));
			n = nu / rho - 1;

			double nu2 = global_gps.sqr(nu);
			double nu3 = nu * nu2;
			double nu5 = nu3 * nu2;
			double nu7 = nu5 * nu2;

			// project latitude
			double term1 = tanphi / (2 * rho * nu);
			double term2 = tanphi / (24 * rho * nu3) * (5 + 3 * tanphi2 + n - 9 * tanphi2 * n);
			double term3 = tanphi / (720 * rho * nu5) * (61 + 90 * tanphi2 + 45 * tanphi4);
			double latrad2 = latrad - x2 * term1 + x4 * term2 - x6 * term3;

			// project longitude
			double term4 = 1 / (cosphi * nu);
			double term5 = 1 / (cosphi * 6 * nu3) * (nu / rho + 2 * tanphi2);
			double term6 = 1 / (cosphi * 120 * nu5) * (5 + 28 * tanphi2 + 24 * tanphi4);
			double term7 = 1 / (cosphi * 5040 * nu7) * (61 + 662 * tanphi2 + 1320 * tanphi4 + 720 * tanphi6);
			double bigl = pset.cml + x * term4 - x3 * term5 + x5 * term6 - x7 * term7;

			e.lonrad = bigl;
			e.latrad = latrad2;
			e.altrad = enl.z;
			return true;
		}

		/// <summary>
		/// Has the form a(1 - esq) / (1 - esq sin²B)^(3/2); returns 0 instead of dividing when the
		/// base is not positive.
		/// </summary>
		double Em(double a, double esq, double B)
		{
			double ret = 1 - esq * global_gps.sqr(Math.Sin(B));
			ret = ret * ret * ret;
			if (ret <= 0) {
				return 0;
			}
			ret = Math.Sqrt(ret);
			return a * (1 - esq) / ret;
		}

		/// <summary>
		/// a / sqrt(1 - esq sin²B), with the same 0 result for a non-positive base.
		/// </summary>
		double En(double a, double esq, double B)
		{
			double ret = 1 - esq * global_gps.sqr(Math.Sin(B));
			if (ret <= 0) {
				return 0;
			}
			ret = Math.Sqrt(ret);
			return a / ret;
		}

		/// <summary>
		/// Geometric mean sqrt(M0 * N0), or 0 when the product is not positive; StereoGraphic uses
		/// it as the sphere radius R.
		/// </summary>
		double Ar(double M0, double N0)
		{
			if (M0 * N0 <= 0) {
				return 0;
			}
			double ret = Math.Sqrt(M0 * N0);
			return ret;
		}

		/// <summary>
		/// Computes sqrt(1 + esq cos⁴(B0) / (1 - esq)); any non-positive intermediate returns 0.
		/// </summary>
		double Alfa(double esq, double B0)
		{
			double ret = 1 - esq;
			if (ret <= 0) {
				return 0;
			}
			double z = Math.Cos(B0);		// hope fully kept in radians
			z = global_gps.sqr(z) * global_gps.sqr(z);
			ret = 1 + esq * z / ret;
			if (ret <= 0) {
				return 0;
			}
			ret = Math.Sqrt(ret);
			return ret;
		}

		/// <summary>
		/// Returns K = ln tan(pi/4 + lb0/2) - alpha ln tan(pi/4 + B0/2) + alpha (e/2) ln((1 + e sin
		/// B0)/(1 - e sin B0)), tying the sphere latitude lb0 to the ellipsoid latitude B0.
		/// </summary>
		double Kay(double lb0, double B0, double alpha, double e)
		{
			double ret;
			double latrad = Math.Sin(B0);
			double p2 = global.PI / 4;
			ret = Math.Log(Math.Tan(p2 + lb0 / 2)) - alpha *
				  Math.Log(Math.Tan(p2 + B0 / 2)) + alpha * e / 2 * Math.Log((1 + e * latrad) / (1 - e * latrad));

			return ret;
		}

		/// <summary>
		/// asin(sin B0 / alpha); alpha = 0 returns 0 instead of dividing.
		/// </summary>
		double Littleb0(double alpha, double B0)
		{
			if (alpha == 0) {
				return 0;
			}
			double ret = Math.Sin(B0) / alpha;
			ret = Math.Asin(ret);
			return ret;
		}

		double LittleL(double alpha, double BigL, double L0)
		{
			return alpha * (BigL - L0);
		}

		double bbar(double littleb0, double littleb, double littlel)
		{
			// bbar = asin(cos(b0) * sin(b) - sin(b0) * cos(b) * cos(l))
			double w = Math.Cos(littleb0) * Math.Sin(littleb) - Math.Sin(littleb0) * Math.Cos(littleb) * Math.Cos(littlel);
			return Math.Asin(w);
		}

		double lbar(double littlebbar, double littleb, double littlel)
		{
			// asin(cos(littleb) * sin(littlel) / cos(littlebbar))

			double w, q = Math.Cos(littlebbar);
			// When cos(littlebbar) is 0 the result is 0 rather than a division by zero.
			if (q == 0) {
				return 0;
			}
			w = Math.Cos(littleb) * Math.Sin(littlel) / q;
			return Math.Asin(w);
		}

		double LittleB(double alpha, double BigB, double e, double K)
		{
			double littleb, s = Math.Sin(BigB);
			// b = 2 arctg(exp(a * ln Tg(45 + B / 2) - a * e / 2 * ln((1 + e * sin B) / (1 - e * sin B)) + K)) - pi / 2
			littleb = alpha * Math.Log(Math.Tan(global.PI / 4 + BigB / 2)) - alpha * e / 2 * Math.Log((1 + e * s) / (1 - e * s)) + K;
			// exp, then atan, then 2(x - pi/4) equals the 2 arctan(...) - pi/2 of the formula
			// above.
			littleb = Math.Exp(littleb);
			littleb = Math.Atan(littleb);
			return 2 * (littleb - global.PI / 4);
		}

		/// <summary>
		/// R ln tan(pi/4 + bbar/2); bbar = 0 gives 0.
		/// </summary>
		double Ex(double R, double bbar)
		{
			return R * Math.Log(Math.Tan(global.PI / 4 + bbar / 2));
		}

		double Why(double R, double lbar)
		{
			return R * lbar;
		}

		/// <summary>
		/// Both pset.fplat and the point's latitude go onto the sphere through LittleB with
		/// pset.alpha and pset.kay, and the longitude difference from pset.fplon is scaled by
		/// pset.alpha. The sphere is rotated about littleb0 into bbar and lbar, which Ex and Why
		/// turn into northing and easting scaled by pset.sf. At pset.fplat, pset.fplon the rotated
		/// angles are 0 and both outputs are 0.
		/// </summary>
		bool ObliqueMercatorSwiss(EarthCoordinate e, ref coord enl)
		{
			double R = pset.grad;
			double littleb0 = LittleB(pset.alpha, pset.fplat, drec.e, pset.kay);
			double littlel = LittleL(pset.alpha, e.lonrad, pset.fplon);
			double littleb = LittleB(pset.alpha, e.latrad, drec.e, pset.kay);

			double lbart, bbart = bbar(littleb0, littleb, littlel);
			lbart = lbar(bbart, littleb, littlel);			// needs littleb not littlebbar as second parameter

			enl.y = pset.sf * Ex(R, bbart);					// north
			enl.x = pset.sf * Why(R, lbart);					// east
			enl.z = e.altrad;

			return true;
		}

		/// <summary>
		/// Inverse of Why: y / R.
		/// </summary>
		double lbarFromY(double R, double y)
		{
			return y / R;
		}

		/// <summary>
		/// Inverse of Ex: 2(atan(exp(x/R)) - pi/4), so x = 0 gives 0.
		/// </summary>
		double bbarFromX(double R, double x)
		{
			double e = Math.Exp(x / R);
			return 2 * (Math.Atan(e) - global.PI / 4);
		}

		/// <summary>
		/// Rotates back from the oblique system to the sphere latitude; the sin(littleb0) term
		/// carries the opposite sign to the one in bbar.
		/// </summary>
		double bfrombbar(double bbar, double lbar, double littleb0)
		{
			double w = Math.Cos(littleb0) * Math.Sin(bbar) + Math.Sin(littleb0) * Math.Cos(bbar) * Math.Cos(lbar);
			return Math.Asin(w);
		}

		double lfromlbar(double bbar, double lbar, double littleb, double lb0)
		{
			double w = Math.Cos(bbar) * Math.Sin(lbar) / Math.Cos(littleb);
			return Math.Asin(w);
		}

		/// <summary>
		/// Undoes LittleL: L0 + littleL / alpha.
		/// </summary>
		double BigL(double alpha, double littleL, double L0)
		{
			return L0 + littleL / alpha;
		}

		/// <summary>
		/// Recovers the ellipsoid latitude from sphere latitude littleB by fixed-point iteration
		/// from B0, recomputing the eccentricity term from the previous estimate; stops after 12
		/// rounds or when the change drops under 1e-15.
		/// </summary>
		double BigB(double alpha, double B0, double littleB, double e, double K)
		{
			double delta = 0.000000000000001;
			double S = (Math.Log(Math.Tan(global.PI / 4 + littleB / 2)) - K) / alpha;
			double E, temp, diff, ret = 0, s, prev;
			int loop = 0;

			prev = B0;
			do {
				s = Math.Sin(prev);
				E = e / 2 * Math.Log((1 + e * s) / (1 - e * s));
				temp = Math.Exp(S + E);
				temp = Math.Atan(temp);
				ret = 2 * (temp - global.PI / 4);
				diff = Math.Abs(ret - prev);
				loop++;
				prev = ret;
			} while (loop < 12 && diff >= delta);
			return ret;
		}

		/// <summary>
		/// 2 atan(exp S) - pi/2, the same conversion as LittleB's last step.
		/// </summary>
		double PHI(double S)
		{
			double ret = 2 * Math.Atan(Math.Exp(S)) - global.PI / 2;
			return ret;
		}

		/// <summary>
		/// Starts from the sphere latitude lb and repeats phi = PHI(S + E(phi)) with E taken from
		/// drec.e, at most 12 times; the stop test compares successive values of S + E rather than
		/// of phi, with tolerance 1e-13.
		/// </summary>
		double phi_iterate(double alpha, double lb, double K)
		{
			double delta = 0.0000000000001;
			double temp = 0, diff = 0;

			double phi = lb, oldphi = 0;
			int loop = 0;
			double S = (Math.Log(Math.Tan(global.PI / 4 + lb / 2)) - K) / alpha;

			do {
				double E = drec.e * Math.Log(Math.Tan(global.PI / 4 + Math.Asin(drec.e * Math.Sin(phi)) / 2));

				temp = S + E;
				phi = PHI(temp);
				diff = Math.Abs(temp - oldphi);
				oldphi = temp;
				loop++;
			} while (loop < 12 && diff > delta);
			return phi;
		}

		/// <summary>
		/// Undoes ObliqueMercatorSwiss: removes pset.sf, reads lbar from the easting and bbar from
		/// the northing, rotates back about littleb0 to the sphere, then maps longitude with BigL
		/// and latitude with phi_iterate. e.altrad takes the level unchanged.
		/// </summary>
		bool InverseObliqueMercatorSwiss(ref EarthCoordinate e, coord enl)
		{
			// EPSG Guidance notes 7-2, version 38, Nov 2009, section 2.2.3.4, pages 105-108
			double R, littleb0, lb;
			coord c = enl;
			c.x /= pset.sf;
			c.y /= pset.sf;
			R = pset.grad;
			littleb0 = Littleb0(pset.alpha, pset.fplat);
			double lbar, bbart, bb;
			lbar = lbarFromY(R, c.x);
			bbart = bbarFromX(R, c.y);
			bb = bfrombbar(bbart, lbar, littleb0);
			lb = lfromlbar(bbart, lbar, bb, littleb0);
			e.lonrad = BigL(pset.alpha, lb, pset.fplon);
			e.latrad = phi_iterate(pset.alpha, bb, pset.kay);
			e.altrad = c.z;
			return true;
		}

		/// <summary>
		/// R = drec.a sqrt(1 - e²) / (1 - e² sin² fplat), with drec.e_squared as e².
		/// </summary>
		double Radius_of_the_projection_sphere()
		{
			// 6.19.2.1
			double k1 = drec.a * Math.Sqrt(1 - drec.e_squared);
			double W = 1 - drec.e_squared * Math.Sin(pset.fplat) * Math.Sin(pset.fplat);
			double R = k1 / W;
			return R;
		}

		/// <summary>
		/// Returns sqrt(1 + e² cos⁴(fplat) / (1 - e²)), the same expression as Alfa and as the
		/// alpha in StereoGraphic.
		/// </summary>
		double longitude_from_sphere_to_ellipse()
		{
			// 6.19.2.2
			double k1 = Math.Cos(pset.fplat);
			double k2 = 1 + (drec.e_squared / (1 - drec.e_squared)) * Math.Pow(k1, 4);
			double lat0 = Math.Sqrt(k2);
			return lat0;
		}

		double latitude_if_fundamental_point_on_sphere(double alpha)
		{
			// 6.19.2.3
			double lat_t = Math.Sin(pset.fplat / alpha);
			double lat0 = Math.Asin(lat_t);
			return lat0;
		}

		/// <summary>
		/// Same expression as Kay with lb0 = b0 and B0 = pset.fplat.
		/// </summary>
		double Constant_of_the_latitude_formula(double b0, double alpha)
		{
			// 6.19.2.4
			double temp1 = Math.Log(Math.Tan(global.PI / 4 + b0 / 2));
			double temp2 = alpha * Math.Log(Math.Tan(global.PI / 4 + pset.fplat / 2));
			double temp3 = alpha * (drec.e / 2) * Math.Log((1 + drec.e * Math.Sin(pset.fplat)) / (1 - drec.e * Math.Sin(pset.fplat)));
			double K = temp1 - temp2 + temp3;
			return K;
		}

		double Auxiliary_value(double lat, double alpha, double K)
		{
			// 6.19.2.6
			double e = lat;
			double temp1 = alpha * Math.Log(Math.Tan(global.PI / 4 + e / 2));
			double temp2 = alpha * (drec.e / 2) * Math.Log((1 + drec.e * Math.Sin(pset.fplat)) / (1 - drec.e * Math.Sin(pset.fplat)));
			double temp3 = K;
			double S = temp1 - temp2 + temp3;
			return S;
		}

		/// <summary>
		/// Inverse step 2(atan(exp S) - pi/4), the same as LittleB's ending.
		/// </summary>
		double spherical_latitude(double S)
		{
			// 6.19.2.7
			double b = 2 * (Math.Atan(Math.Exp(S)) - global.PI / 4);
			return b;
		}

		double spherical_longitude(double lon, double alpha)
		{
			// 6.19.2.8
			double L = lon;
			double l = alpha * (L - pset.fplon);
			return l;
		}

		/// <summary>
		/// atan(sin l / (sin b0 tan b + cos b0 cos l)); with l = 0 the result is 0.
		/// </summary>
		double rotated_equator_system(double l, double b, double b0)
		{
			// 6.19.2.9
			double k1 = Math.Sin(l);
			double k2 = Math.Sin(b0) * Math.Tan(b) + Math.Cos(b0) * Math.Cos(l);
			double ec = Math.Atan(k1 / k2);
			return ec;
		}

		double Y(double R, double lbar)
		{
			// 6.19.2.10
			double y = R * lbar;
			return y;
		}

		/// <summary>
		/// (R/2) ln((1 + sin bbar)/(1 - sin bbar)), which equals R ln tan(pi/4 + bbar/2) as in Ex.
		/// </summary>
		double X(double R, double bbar)
		{
			// 6.19.2.11
			double x = (R / 2) * Math.Log((1 + Math.Sin(bbar)) / (1 - Math.Sin(bbar)));
			return x;
		}

		bool ObliqueMercatorSwiss2(EarthCoordinate e, ref coord enl)
		{
			enl = new coord();
			return true;
		}

		/// <summary>
		/// a / sqrt(1 - e² sin² phi), the same form as BigN and En.
		/// </summary>
		double LCRp(double a, double e, double phi)
		{
			return a / global_gps.sqrt(1 - global_gps.sqr(e * Math.Sin(phi)));
		}

		/// <summary>
		/// tan(pi/4 - phi/2) ((1 + e sin phi)/(1 - e sin phi))^(e/2); it falls toward 0 as phi
		/// approaches pi/2, so higher latitudes give smaller radius ratios in LambertConformal2.
		/// </summary>
		double LCt(double e, double phi)
		{
			double chi = Math.Sin(phi);

			double temp1 = (1 + e * chi) / (1 - e * chi);
			temp1 = Math.Pow(temp1, e / 2);

			return Math.Tan(global.PI / 4 - phi / 2) * temp1;
		}

		/// <summary>
		/// One-parallel Lambert with pset.sp as the parallel: cone constant sin(pset.sp), cone
		/// radius at the parallel pset.sf * rp * cot(pset.sp), and the point's radius scaled by
		/// (LCt(lat) / LCt(pset.sp))^sin(pset.sp). Northing is measured from the parallel, e.g. a
		/// point at lat = pset.sp on pset.cml gives ratio 1 and angle 0, hence (0, 0).
		/// </summary>
		public bool LambertConformal2(EarthCoordinate e, ref coord enl, bool isBelgium)
		{
			double dlon = e.lonrad;
			double lon0, lat1;
			double lat = e.latrad;

			lat1 = pset.sp;

			double rp, sinphi1, TanphiLatRad, temp1, temp2, temp3, temp4;

			lon0 = pset.cml;
			rp = LCRp(drec.a, drec.e, lat1);
			sinphi1 = Math.Sin(lat1);

			TanphiLatRad = Math.Cos(lat1) / sinphi1;
			temp1 = sinphi1 * (dlon - lon0);
			// The isBelgium shift subtracts a fixed 0.00813847 degrees from the cone angle;
			// InverseLambertConformal2 adds the same amount back.
			if (isBelgium) {
				temp1 -= global_gps.DegreesToRadians(0.00813847);
			}
			temp2 = LCt(drec.e, lat);
			temp3 = LCt(drec.e, lat1);
			temp4 = Math.Pow(temp2 / temp3, sinphi1);

			double _easting = temp4 * Math.Sin(temp1);
			double _northing = 1 - temp4 * Math.Cos(temp1);

			_easting = pset.sf * rp * TanphiLatRad * _easting;
			_northing = pset.sf * rp * TanphiLatRad * _northing;
			enl.x = _easting;
			enl.y = _northing;
			enl.z = e.altrad;

			return true;
		}

		/// <summary>
		/// Inverts LambertConformal2: measures from the cone apex (pset.sf * rp * cot(pset.sp)
		/// minus y), takes atan(x / that) as the cone angle and the radius as the start for
		/// latitude, then refines latitude for at most 10 rounds or until two estimates differ by
		/// under 1e-8.
		/// </summary>
		public bool InverseLambertConformal2(ref EarthCoordinate e, coord enl, bool isBelgium)
		{
			double lon0, lat1;
			double rp, sinphi1, TanphiLatRad, asinp, normaleasting, temp1, temp2w, normalnorthing, RHS;
			double _southing, _easting, _northing;
			double _minphi;
			double cur_y;

			coord c = new coord(0, 0, 0);
			c = enl;
			_easting = c.x;
			_northing = c.y;

			lat1 = pset.sp;

			lon0 = pset.cml;
			rp = LCRp(drec.a, drec.e, lat1);
			sinphi1 = Math.Sin(lat1);

			TanphiLatRad = Math.Cos(lat1) / sinphi1;
			_northing = pset.sf * rp * TanphiLatRad - _northing;
			temp1 = _easting / _northing;
			asinp = Math.Atan(temp1);
			if (isBelgium) {
				asinp += global_gps.DegreesToRadians(0.00813847);
			}

			// Longitude is pset.cml plus the cone angle divided by sin(pset.sp), undoing temp1 =
			// sinphi1 * (dlon - lon0) in the forward routine.
			normaleasting = lon0 + asinp / sinphi1;
			temp1 = global_gps.sqr(_easting) + global_gps.sqr(_northing);
			normalnorthing = global_gps.sqrt(temp1);
			double temp2 = LCt(drec.e, lat1);
			temp1 = pset.sf * rp * TanphiLatRad;
			temp2w = Math.Pow(temp2, sinphi1);
			RHS = temp1 / temp2w;
			temp1 = normalnorthing / RHS;
			temp2 = 1.0 / sinphi1;
			temp1 = Math.Pow(temp1, temp2);
			_southing = 2 * Math.Atan(temp1);

			cur_y = _southing;
			int maxiterations = 10;
			do {
				_minphi = cur_y;
				temp2 = Math.Sin(_minphi);
				temp1 = (1 - drec.e * temp2) / (1 + drec.e * temp2);
				temp1 = Math.Atan(Math.Pow(normalnorthing / RHS, 1.0 / sinphi1) * Math.Pow(temp1, drec.e / 2));
				cur_y = 2 * (global.PI / 4 - temp1);
				maxiterations--;
			} while (maxiterations > 0 && Math.Abs(cur_y - _minphi) > 0.00000001);

			e.lonrad = normaleasting;
			e.latrad = _minphi;
			e.altrad = c.z;

			return true;
		}

		double Getq(double phi)
		{
			// the 'q' used in the routine LambertConformal below.
			double enumerator, temp1 = Math.Sin(phi);
			double temp2 = global_gps.DegreesToRadians(45) + phi / 2;
			enumerator = (1 - drec.e * temp1) / (1 + drec.e * temp1);
			enumerator = Math.Pow(enumerator, drec.e / 2);
			enumerator = Math.Tan(temp2) * enumerator;
			// The value is ln(tan(pi/4 + phi/2) ((1 - e sin phi)/(1 + e sin phi))^(e/2)), which is
			// 0 at phi = 0.
			enumerator = Math.Log(enumerator);
			return enumerator;
		}

		double getRHS(double q, double phiapprox)
		{
			// 'q' is the result of the function Getq (above) anpproxphi is the approximated phi at latest iteration of the function GetPhi, below.

			double temp1 = Math.Sin(phiapprox);
			double RHS = (1 + drec.e * temp1) / (1 - drec.e * temp1);
			RHS = Math.Pow(RHS, drec.e / 2);
			// The result is the value tan(pi/4 + phi/2) must take if phi solves Getq(phi) = q.
			RHS = Math.Exp(q) * RHS;		// of Tan (45 + phi / 2)
			return RHS;
		}

		double getNewPhi(double q, double oldphi)
		{
			// produces a value for phi for comparison with the old phi in the function GetPhi, and navigates the iteration
			double RHS = getRHS(q, oldphi);

			RHS = Math.Atan(RHS);
			RHS -= global_gps.DegreesToRadians(45);
			return 2 * RHS;
		}

		/// <summary>
		/// Solves Getq(phi) = q by fixed-point iteration from phi = 0, at most 10 rounds or until a
		/// step is under 1e-8; q = 0 gives 0 after one round.
		/// </summary>
		double GetPhi(double q)
		{
			int maxiterations = 10;
			double threshold = 0.00000001;
			double oldphi = 0;
			double newphi;
			double diff;
			int iterations = 0;
			do {
				newphi = getNewPhi(q, oldphi);
				diff = newphi - oldphi;
				oldphi = newphi;
				iterations++;
			} while (Math.Abs(diff) >= threshold && iterations < maxiterations);

			return newphi;
		}

		/// <summary>
		/// drec.a / sqrt(1 - (drec.e sin phi)²).
		/// </summary>
		double BigN(double phi)
		{
			double temp1 = drec.e * Math.Sin(phi);
			temp1 = 1 - global_gps.sqr(temp1);
			temp1 = global_gps.sqrt(temp1);
			return drec.a / temp1;
		}

		/// <summary>
		/// Lambert variant built on Getq: the radius ratio is exp(-sin(pset.sp) (Getq(lat) -
		/// Getq(pset.sp))), the cone angle is sin(pset.sp) times the longitude difference, and the
		/// result is scaled by pset.sf * BigN(pset.sp) * cot(pset.sp). At lat = pset.sp on pset.cml
		/// the output is (0, 0).
		/// </summary>
		public bool LambertConformal(EarthCoordinate e, ref coord enl)
		{
			double dlon = e.lonrad - pset.cml;
			double lat1;
			double lat = e.latrad;

			lat1 = pset.sp;

			double k0 = pset.sf;

			double radiusofprojectedsphere = BigN(lat1);
			double q = Getq(lat1);
			double qa = Getq(lat);
			double TanphiLatRad, temp1, temp2, qdiff;
			qdiff = qa - q;

			temp1 = Math.Sin(lat1);
			TanphiLatRad = Math.Cos(lat1) / temp1;

			double _easting, _northing;
			temp2 = Math.Exp(-(temp1 * qdiff));
			_easting = temp2 * Math.Sin(dlon * temp1);
			_northing = 1 - temp2 * Math.Cos(dlon * temp1);

			_easting = k0 * radiusofprojectedsphere * TanphiLatRad * _easting;
			_northing = k0 * radiusofprojectedsphere * TanphiLatRad * _northing;

			enl.x = _easting;
			enl.y = _northing;
			enl.z = e.altrad;

			return true;
		}

		/// <summary>
		/// Cone angle from atan(x / (Rpr - y)), radius from (Rpr - y) / cos(angle); then -ln(radius
		/// / Rpr) * sin(pset.sp) is added to Getq(pset.sp) and GetPhi turns the sum into latitude.
		/// Longitude is the angle divided by sin(pset.sp) plus pset.cml.
		/// </summary>
		public bool InverseLambertConformal(ref EarthCoordinate e, coord enl)
		{
			coord c = new coord(0, 0, 0);
			double lon0, lat1;

			lat1 = pset.sp;

			double _easting, _northing;
			double normaleasting, temp1, temp2, temp3, temp4, normalnorthing, minphi, temp5;

			double sinphi1, TanphiLatRad;

			double radiusofprojectedsphere = BigN(lat1);
			double q = Getq(lat1);

			double k0 = pset.sf;
			sinphi1 = Math.Sin(lat1);

			TanphiLatRad = Math.Cos(lat1) / sinphi1;
			double Rpr = k0 * radiusofprojectedsphere * TanphiLatRad;

			lon0 = pset.cml;
			c = enl;
			_easting = c.x;
			_northing = c.y;

			temp1 = _easting / (k0 * radiusofprojectedsphere * TanphiLatRad - _northing);
			temp2 = Math.Atan(temp1);

			temp3 = k0 * radiusofprojectedsphere * TanphiLatRad - _northing;
			temp4 = Math.Cos(temp2);
			temp4 = temp3 / temp4;

			normaleasting = temp2 / sinphi1;

			temp5 = -Math.Log(temp4 / Rpr) * sinphi1;
			normalnorthing = q + temp5;
			minphi = GetPhi(normalnorthing);

			e.lonrad = normaleasting + lon0;
			e.latrad = minphi;
			e.altrad = c.z;
			return true;
		}

		/// <summary>
		/// Northing LambertConformal gives to the point at pset.ol, pset.cml, i.e. the y offset
		/// between latitude pset.ol and the parallel pset.sp; it is 0 when the two are equal.
		/// </summary>
		public double LambertConformalOriginLength()
		{
			EarthCoordinate origin = new EarthCoordinate(0, 0, 0);
			origin.latrad = pset.ol;
			origin.lonrad = pset.cml;
			coord c = new coord();
			LambertConformal(origin, ref c);
			return c.y;		// northing
		}

		/// <summary>
		/// Computes sqrt(((1 - sin phi)/(1 + sin phi)) ((1 + e sin phi)/(1 - e sin phi))^e) with
		/// data2.e, equal to LCt(data2.e, phi); Lambert_Data must set data2.e before calling it.
		/// </summary>
		double Lambert_T(double phi)
		{
			double temp1 = Math.Sin(phi);
			double T1 = (1 - temp1) / (1 + temp1);
			double T2 = (1 + data2.e * temp1) / (1 - data2.e * temp1);
			T2 = Math.Pow(T2, data2.e);
			return global_gps.sqrt(T1 * T2);
		}

		double Lambert_M(double phi)
		{
			// Reads data2.ee, so it too depends on Lambert_Data having set that field first.
			return Math.Cos(phi) / global_gps.sqrt(1 - data2.ee * global_gps.sqr(Math.Sin(phi)));
		}

		/// <summary>
		/// data2.a * data2.F * t^data2.n; at t = data2.t0 this gives data2.rho0.
		/// </summary>
		double Lambert_Rho(double t)
		{
			return data2.a * data2.F * Math.Pow(t, data2.n);
		}

		/// <summary>
		/// Rebuilds every data2 field from drec and pset. The order matters: ee and e before the T
		/// and M values, those before n, n before F, and F before rho0. pset.sps and pset.spn must
		/// differ, since equal values make both log differences in n zero.
		/// </summary>
		void Lambert_Data()
		{
			data2.a = drec.a;
			data2.b = drec.b;

			data2.ee = 1 - global_gps.sqr(data2.b) / global_gps.sqr(data2.a);
			data2.e = global_gps.sqrt(data2.ee);

			data2.phi2 = pset.spn;
			data2.phi1 = pset.sps;
			data2.phi0 = pset.ol;

			data2.t0 = Lambert_T(data2.phi0);
			data2.t1 = Lambert_T(data2.phi1);
			data2.t2 = Lambert_T(data2.phi2);

			data2.m1 = Lambert_M(data2.phi1);
			data2.m2 = Lambert_M(data2.phi2);

			data2.n = (Math.Log(data2.m1) - Math.Log(data2.m2))/(Math.Log(data2.t1) - Math.Log(data2.t2));
			data2.F = data2.m1 / (data2.n * Math.Pow(data2.t1, data2.n));
			data2.rho0 = Lambert_Rho(data2.t0);
		}

		/// <summary>
		/// lon arrives already relative to pset.cml; the angle is data2.n times it and the northing
		/// rho0 minus rho cos(angle), so the point at data2.phi0 on pset.cml gives (0, 0).
		/// </summary>
		void Lambert_XYTran(double lat, double lon, ref coord pc) {
			double temp = data2.n * lon;

			double rho;
			double t = Lambert_T(lat);
			rho = Lambert_Rho(t);

			pc.x = rho * Math.Sin(temp);		// easting
			pc.y = data2.rho0 - rho * Math.Cos(temp);	// northing
		}

		/// <summary>
		/// Refreshes data2 on every call, then projects with longitude taken relative to pset.cml;
		/// no offsets are applied here.
		/// </summary>
		public bool LambertDoubleConformal(EarthCoordinate e, ref coord enl)
		{
			Lambert_Data();
			double lon, lat;
			lon = (e.lonrad - pset.cml);
			lat = e.latrad;
			Lambert_XYTran(lat, lon, ref enl);
			enl.z = e.altrad;

			return true;
		}

		/// <summary>
		/// One step of pi/2 - 2 atan(t ((1 - e sin phi)/(1 + e sin phi))^(e/2)) with data2.e.
		/// </summary>
		double phiIterate(double oldphi, double t) {
			double ephi, RHS;
			ephi = data2.e * Math.Sin(oldphi);
			RHS = (1 - ephi) / (1 + ephi);
			RHS = Math.Pow(RHS, data2.e / 2);
			RHS = RHS * t;
			return global.PI / 2 - 2 * Math.Atan(RHS);
		}

		/// <summary>
		/// Inverse two-parallel Lambert: radius and angle come from x and rho0 - y, t = (rho / (a
		/// F))^(1/n), and latitude is iterated with phiIterate from pi/2 - 2 atan(t), at most 10
		/// rounds or until two values differ by 1e-16 or less.
		/// </summary>
		bool InverseLambertDoubleConformal(ref EarthCoordinate e, coord enl)
		{
			double epsilon = 1.0e-16;
			int niters = 10;
			coord xy = new coord(0, 0, 0);
			Lambert_Data();
			xy = enl;
			double xpc = xy.x, ypc = xy.y;
			double theta, lon, rho, t, s, phi2;
			double newphi;

			rho = global_gps.sqrt(global_gps.sqr(xpc) + global_gps.sqr(data2.rho0 - ypc));
			// When rho0 - y is within 1e-16 of zero the angle is fixed at pi/2 instead of dividing
			// by it.
			if (Math.Abs(data2.rho0 - ypc) < epsilon) {
				theta = global.PI / 2;
			} else {
				theta = Math.Atan(xpc / (data2.rho0 - ypc));
			}

			lon = pset.cml + theta / data2.n;
			t = rho / (data2.a * data2.F);
			t = Math.Pow(t, 1 / data2.n);

			if (Math.Abs(t) < epsilon) {
				t = epsilon;
			}
			s = global.PI / 2 - 2 * Math.Atan(t);
			int niter = 0;

			do {
				phi2 = s;
				newphi = phiIterate(phi2, t);
				niter++;
				s = newphi;
			} while (niter < niters && Math.Abs(phi2 - newphi) > epsilon);

			e.lonrad = lon;
			e.latrad = newphi;
			e.altrad = xy.z;
			return true;
		}

		/// <summary>
		/// Northing the two-parallel projection gives to the point built from pset.ol and pset.cml.
		/// </summary>
		double LambertDoubleConformalOriginLength()
		{
			EarthCoordinate origin = new EarthCoordinate(pset.ol, pset.cml, 0);
			coord c = new coord();
			LambertDoubleConformal(origin, ref c);
			return c.y;		// northing
		}

		/// <summary>
		/// 0.5 ln((1 + sin a)/(1 - sin a)), the isometric latitude on a sphere; que subtracts
		/// qdelta's eccentricity term to get the ellipsoidal value.
		/// </summary>
		double qprime(double alpha1)
		{
			double temp = Math.Sin(alpha1);
			return 0.5 * Math.Log((1 + temp) / (1 - temp));
		}

		double qdelta(double alpha1, double ee)
		{
			double ret = (ee) / 2.0;
			double temp = Math.Sin(alpha1);
			ret *= Math.Log((1.0 + ee * temp) / (1.0 - ee * temp));
			return ret;
		}

		double que(double alpha1, double ee)
		{
			double prime = qprime(alpha1);
			double delta = qdelta(alpha1, ee);
			return prime - delta;
		}

		/// <summary>
		/// Inverse of qprime: 2 atan(exp w) - pi/2, so BigB(qprime(x)) returns x for latitudes
		/// inside ±pi/2.
		/// </summary>
		double BigB(double w)
		{
			return 2.0 * Math.Atan(Math.Exp(w)) - global.PI / 2.0;
		}

		/// <summary>
		/// 2 asin of sqrt(sin²((Bx - B0x)/2) + sin²(DLx cos Bx cos B0x / 2)); a non-positive sum
		/// gives 0.
		/// </summary>
		double getPsi(double Bx, double B0x, double DLx)
		{
			double ret;
			ret = global_gps.sqr(Math.Sin((Bx - B0x) / 2)) + global_gps.sqr(Math.Sin(DLx * Math.Cos(Bx) * Math.Cos(B0x) / 2));
			if (ret > 0) {
				ret = global_gps.sqrt(ret);
			} else {
				ret = 0;
			}
			return 2 * Math.Asin(ret);
		}

		/// <summary>
		/// 2 sfr Rr tan(psi/2), the same radius formula StereoGraphic writes out inline.
		/// </summary>
		double littleR(double sfr, double Rr, double psi)
		{
			return 2 * sfr * Rr * Math.Tan(psi / 2);
		}

		/// <summary>
		/// Turns an isometric latitude back into latitude: starts from the spherical answer and
		/// repeats with qdelta of the latest estimate added, at most 10 rounds or until the change
		/// is 1e-10 or less.
		/// </summary>
		double GetPhi(double qq, double ee)
		{
			int iter;
			double thresh = 0.0000000001;
			double temp, phio, latrad;

			phio = 2 * Math.Atan(Math.Exp(qq)) - global.PI / 2;
			iter = 10;

			do {
				double qd = qdelta(phio, ee);
				latrad = 2 * Math.Atan(Math.Exp((qq + qd))) - global.PI / 2;
				temp = Math.Abs(latrad - phio);
				phio = latrad;
				iter--;
			} while (iter > 0 && temp > thresh);
			return latrad;
		}

		/// <summary>
		/// Double projection: the ellipsoid point goes to a conformal sphere of radius R = sqrt(M0
		/// N0) at pset.fplat, with b0, alpha and K tying sphere and ellipsoid latitudes, and the
		/// sphere is then projected stereographically around (b0, pset.fplon). temp holds
		/// sin²(psi/2) for the angular distance psi, r = 2 pset.sf R tan(psi/2), and the azimuth
		/// splits r into easting and northing.
		/// </summary>
		public bool StereoGraphic(EarthCoordinate e, ref coord enl)
		{
			double lat0 = pset.fplat;
			double lon0 = pset.fplon;
			double k0 = pset.sf;
			double M0;
			double N0 = En(drec.a, drec.e_squared, lat0);
			M0 = Em(drec.a, drec.e_squared, lat0);
			double R = Ar(M0, N0);
			double b0, alpha, K;
			double esq = drec.e_squared / (1 - drec.e_squared);
			double temp = global_gps.sqr(Math.Cos(lat0));
			alpha = global_gps.sqrt(1 + esq * global_gps.sqr(temp));
			b0 = Math.Asin(Math.Sin(lat0) / alpha);
			K = qprime(b0) - alpha * que(lat0, drec.e);

			double qb = que(e.latrad, drec.e);
			double S = alpha * qb + K;
			double b = BigB(S);
			double l = alpha * (e.lonrad - lon0);
			temp = global_gps.sqr(Math.Sin((b - b0) / 2)) + global_gps.sqr(Math.Sin(l / 2)) * Math.Cos(b) * Math.Cos(b0);

			double cospsi, sinpsi, sina, cosa, r, sinhalf;
			// Sine and cosine of the half angle come from temp with clamps, so rounding just
			// outside 0..1 gives 0 instead of a NaN square root; tanhalf also falls back to 0 when
			// coshalf is 0.
			if (temp > 0) {
				sinhalf = global_gps.sqrt(temp);
			} else {
				sinhalf = 0;
			}
			double coshalf;
			if (temp < 1) {
				coshalf = global_gps.sqrt(1 - temp);
			} else {
				coshalf = 0;
			}
			double tanhalf;
			if (Math.Abs(coshalf) > 0) {
				tanhalf = sinhalf / coshalf;
			} else {
				tanhalf = 0;
			}
			sinpsi = 2 * sinhalf * coshalf;
			cospsi = 1 - 2 * temp;
			r = 2 * k0 * R * tanhalf;
			sina = Math.Sin(l) * Math.Cos(b) / sinpsi;
			cosa = (Math.Sin(b) - Math.Sin(b0) * cospsi) / (Math.Cos(b0) * sinpsi);

			enl.x = r * sina;		// easting
			enl.y = r * cosa;		// northing
			enl.z = e.altrad;
			return true;
		}

		/// <summary>
		/// Reverses StereoGraphic with the same sphere constants: distance and azimuth from x and
		/// y, psi = 2 atan(rho / (2 pset.sf R)), then the spherical triangle gives sphere latitude
		/// b and longitude, and S = (qprime(b) - K) / alpha becomes latitude via GetPhi. E.g. x = y
		/// = 0 gives psi = 0 and sin b = sin b0, so b = b0 and longitude pset.fplon.
		/// </summary>
		public bool InverseStereographic(ref EarthCoordinate e, coord enl)
		{
			double M0, N0, R;
			coord c;
			double rho, sina, cosa, psi, cospsi, sinpsi, sinb, cosb, sinl, lon, K, alpha, esq, b0, b, temp, qb, S;
			double lat0 = pset.fplat;
			double lon0 = pset.fplon;
			double k0 = pset.sf;

			c = enl;
			N0 = En(drec.a, drec.e_squared, lat0);
			M0 = Em(drec.a, drec.e_squared, lat0);
			R = Ar(M0, N0);

			esq = drec.e_squared / (1 - drec.e_squared);
			temp = global_gps.sqr(Math.Cos(lat0));
			alpha = global_gps.sqrt(1 + esq * global_gps.sqr(temp));
			b0 = Math.Asin(Math.Sin(lat0) / alpha);
			K = qprime(b0) - alpha * que(lat0, drec.e);

			rho = global_gps.sqr(c.x) + global_gps.sqr(c.y);
			if (rho > 0) {
				rho = global_gps.sqrt(rho);
			}
			// Below 1e-6 the point is taken as the centre and a north azimuth is used, avoiding
			// 0/0 in the direction cosines.
			if (rho < 0.000001) {
				sina = 0;
				cosa = 1;
			} else {
				sina = c.x / rho;
				cosa = c.y / rho;
			}
			psi = 2 * Math.Atan(rho / (2 * k0 * R));
			sinpsi = Math.Sin(psi);
			cospsi = Math.Cos(psi);
			sinb = cosa * Math.Cos(b0) * sinpsi + Math.Sin(b0) * cospsi;
			temp = 1 - global_gps.sqr(sinb);
			if (temp > 0) {
				cosb = global_gps.sqrt(temp);
			} else {
				cosb = 0;
			}
			sinl = sina * sinpsi / cosb;
			b = Math.Asin(sinb);
			lon = Math.Asin(sinl) / alpha + lon0;
			qb = qprime(b);
			S = (qb - K) / alpha;

			e.lonrad = lon;
			e.latrad = GetPhi(S, drec.e);
			e.altrad = c.z;
			return true;
		}

		double AlbersEasting(double rho, double theta)
		{
			return rho * Math.Sin(theta);
		}

		double AlbersNorthing(double rho0, double rho, double theta)
		{
			return rho0 - rho * Math.Cos(theta);
		}

		/// <summary>
		/// a sqrt(C - n q) / n; returns 0 when C - n q is not positive or n is 0, instead of a NaN
		/// or a division by zero.
		/// </summary>
		double AlbersRho(double a, double C, double n, double q)
		{
			double temp = C - n * q;
			if (temp <= 0 || n == 0) {
				return 0;
			}
			return a * global_gps.sqrt(temp) / n;
		}

		double AlbersTheta(double n, double lambda, double lambda0)
		{
			return n * (lambda - lambda0);
		}

		double AlbersC(double m1, double n, double q1)
		{
			return global_gps.sqr(m1) + n * q1;
		}

		/// <summary>
		/// Called with the q values of the two standard parallels; when they are equal the cone
		/// constant falls back to sin(phi1), the one-parallel value.
		/// </summary>
		double Albersn(double phi1, double m1, double m2, double q1, double q2)
		{
			if (q2 - q1 == 0) {
				return Math.Sin(phi1);
			}
			else {
				return (global_gps.sqr(m1) - global_gps.sqr(m2))/(q2 - q1);
			}
		}

		double Albersm(double e, double phi)
		{
			return Math.Cos(phi) / global_gps.sqrt(1 - global_gps.sqr(e * Math.Sin(phi)));
		}

		/// <summary>
		/// With e = 0 returns 2 sin phi, the spherical limit, avoiding the 1/(2e) term; otherwise
		/// (1 - e²)(sin phi / (1 - e² sin² phi) - ln((1 - e sin phi)/(1 + e sin phi)) / (2e)).
		/// </summary>
		double Albersq(double e, double phi)
		{
			double v = Math.Sin(phi);
			if (e == 0) {
				return 2 * v;
			}
			double dr = v / (1 - global_gps.sqr(e * v));
			double numerator = Math.Log((1 - e * v) / (1 + e * v));
			return (1 - global_gps.sqr(e)) * (dr - (1 / (2 * e)) *numerator);
		}

		/// <summary>
		/// Forward Albers: n and C come from pset.sps and pset.spn through Albersm, Albersq and
		/// Albersn, rho0 from the q of pset.ol, rho from the q of the point, and the angle is n
		/// times the longitude difference from pset.cml. Easting is rho sin(angle) and northing
		/// rho0 - rho cos(angle), so on pset.cml the easting is 0.
		/// </summary>
		bool AlbersEqualArea(EarthCoordinate e, ref coord enl)
		{
			double rho, rho0, C, theta, lat1, lat2, lon0, n, m1, m2, q, q1, q2;
			double lat = e.latrad;

			lat2 = pset.spn;
			lat1 = pset.sps;
			lon0 = pset.ol;

			q = Albersq(drec.e, lat);
			q1 = Albersq(drec.e, lon0);
			q2 = Albersq(drec.e, lat1);
			double q3 = Albersq(drec.e, lat2);
			m1 = Albersm(drec.e, lat1);
			m2 = Albersm(drec.e, lat2);
			n = Albersn(lat1, m1, m2, q2, q3);
			C = AlbersC(m1, n, q2);
			rho0 = AlbersRho(drec.a, C, n, q1);
			rho = AlbersRho(drec.a, C, n, q);
			theta = AlbersTheta(n, e.lonrad, pset.cml);
			double easting = AlbersEasting(rho, theta);
			double northing = AlbersNorthing(rho0, rho, theta);
			enl.x = easting;
			enl.y = northing;
			enl.z = e.altrad;

			return true;
		}

		/// <summary>
		/// Scale n rho / (drec.a m) at the point's latitude, rebuilding the same constants as
		/// AlbersEqualArea.
		/// </summary>
		double AlbersEqualAreaScale(EarthCoordinate e)
		{
			double rho, rho0, C, lat1, lat2, lon0, n, m1, m2, m, q, q1, q2;
			double lat;

			lat2 = pset.spn;
			lat1 = pset.sps;
			lon0 = pset.ol;
			lat = e.lat;

			q = Albersq(drec.e, lat);
			q1 = Albersq(drec.e, lon0);
			q2 = Albersq(drec.e, lat1);
			double q3 = Albersq(drec.e, lat2);
			m1 = Albersm(drec.e, lat1);
			m2 = Albersm(drec.e, lat2);
			m = Albersm(drec.e, lat);
			n = Albersn(lat1, m1, m2, q2, q3);
			C = AlbersC(m1, n, q2);
			rho0 = AlbersRho(drec.a, C, n, q1);
			rho = AlbersRho(drec.a, C, n, q);
			double value = (rho * n) / (drec.a * m);
			return value;
		}

		/// <summary>
		/// Inverse Albers: rebuilds n, C and rho0 as AlbersEqualArea does, gets angle and radius
		/// from x and rho0 - y, then q = (C - (rho n / a)²) / n. Longitude is pset.cml + angle / n;
		/// latitude starts at asin(q/2) and takes up to 10 correction steps, stopping when a step
		/// is 1e-8 or less.
		/// </summary>
		bool InverseAlbersEqualArea(ref EarthCoordinate e, coord enl)
		{
			double rho, rho0, C, theta, lat1, lat2, lon0, n, m1, m2, q, q1, q2;
			double ea, no;
			coord c = new coord(0, 0, 0);
			c = enl;
			ea = c.x;
			no = c.y;
			lat2 = pset.spn;
			lat1 = pset.sps;
			lon0 = pset.ol;

			q1 = Albersq(drec.e, lon0);
			q2 = Albersq(drec.e, lat1);
			double q3 = Albersq(drec.e, lat2);
			m1 = Albersm(drec.e, lat1);
			m2 = Albersm(drec.e, lat2);
			n = Albersn(lat1, m1, m2, q2, q3);
			C = AlbersC(m1, n, q2);
			rho0 = AlbersRho(drec.a, C, n, q1);

			// Atan2 keeps the quadrant of the angle and copes with rho0 - y = 0.
			theta = Math.Atan2(ea, rho0 - no);
			rho = global_gps.sqr(ea) + global_gps.sqr(rho0 - no);
			rho = rho > 0 ? global_gps.sqrt(rho) : 0;

			q = (C - global_gps.sqr(rho * n / drec.a)) / n;

			double newlon, lat, snew, temp, mlat;

			newlon = pset.cml + theta / n;
			lat = Math.Asin(q/2);

			int niterations = 10;
			do {
				snew = lat;
				temp = Math.Sin(snew);
				mlat = q / (1 - global_gps.sqr(drec.e)) - temp / (1 - global_gps.sqr(drec.e * temp)) + (1 / (2 * drec.e)) * Math.Log((1 - drec.e * temp) / (1 + drec.e * temp));
				lat = snew + (global_gps.sqr(1 - global_gps.sqr(drec.e * temp)) * mlat / (2 * Math.Cos(snew)));
				niterations--;
			} while (niterations > 0 && Math.Abs(lat - snew) > 0.00000001);

			e.lonrad = newlon;
			e.latrad = snew;
			e.altrad = c.z;

			return true;
		}

		/// <summary>
		/// Adds |dx|² / (2R) with R = 6370000 to dx[2] in place and returns it. E.g. dx = (1000, 0,
		/// 0) adds 1e6 / 12740000, about 0.0785, so dx[2] becomes 0.0785.
		/// </summary>
		double red(double[] dx)
		{
			double R = 6370000;
			double S = (dx[0] * dx[0] + dx[1] * dx[1] + dx[2] * dx[2]) / (2 * R);

			dx[2] = dx[2] + S;
			return dx[2];
		}

		/// <summary>
		/// Undoes red: with s = |dx|² it subtracts R + dx[2] - sqrt((R + dx[2])² - s) from dx[2] in
		/// place; a negative discriminant leaves dx[2] as it is.
		/// </summary>
		double inv_red(double[] dx)
		{// compute inverse, refined, radius dr.x[2];

			double R = 6370000;
			double sqrtdr;

			sqrtdr = dx[0] * dx[0] + dx[1] * dx[1] + dx[2] * dx[2];

			double D = global_gps.sqr(R + dx[2]) - sqrtdr;
			if (D < 0) {
				return dx[2];
			}
			sqrtdr = R + dx[2] - global_gps.sqrt(D);
			dx[2] = dx[2] - sqrtdr;
			return dx[2];
		}

		/// <summary>
		/// Local plane around a base point: base and point go to geocentric coordinates, their
		/// difference (base minus point) is rotated into the base's local frame, red adjusts the
		/// vertical part, and the result is applied around pset.basex, basey and basez. A point
		/// equal to the base gives dx = 0 and so the base's own values.
		/// </summary>
		bool Topocentric(EarthCoordinate e, ref coord enl)
		{
			EarthCoordinate basellh = new EarthCoordinate(0, 0, 0);
			basellh.latrad = pset.baselat;
			basellh.lonrad = pset.baselon;
			basellh.altrad = pset.basealt;

			coord enlbase = new coord(pset.basex, pset.basey, pset.basez);

			coord basexyz = new coord(0, 0, 0);
			coord localxyz = new coord(0, 0, 0);

			double[] dx = new double[3];
			enl = basexyz;

			double m_scale = 1;

			if (!affine.GetGeocentricFromLatLonAlt(ref basexyz.x, ref basexyz.y, ref basexyz.z, basellh.latrad, basellh.lonrad, basellh.altrad)) {
				return false;
			}
			if (!affine.GetGeocentricFromLatLonAlt(ref localxyz.x, ref localxyz.y, ref localxyz.z, e.latrad, e.lonrad, e.altrad)) {
				return false;
			}

			dx[0] = basexyz.x - localxyz.x;
			dx[1] = basexyz.y - localxyz.y;
			dx[2] = basexyz.z - localxyz.z;

			double clat, slat, clon, slon;
			clat = Math.Cos(basellh.latrad);
			slat = Math.Sin(basellh.latrad);
			clon = Math.Cos(basellh.lonrad);
			slon = Math.Sin(basellh.lonrad);

			double[] m_M = new double[9];			// these are all rotations obviously - used rows rather than directions themselves

			// Rows built from the base's latitude and longitude: rows 0 and 1 are horizontal axes
			// and row 2 is the vertical, with row 1 having no z part.
			m_M[0] = slat * clon;
			m_M[1] = slat * slon;
			m_M[2] = -clat;
			m_M[3] = -slon;
			m_M[4] = clon;
			m_M[5] = 0;
			m_M[6] = clat * clon;
			m_M[7] = clat * slon;
			m_M[8] = slat;

			double[] rslt = new double[3];

			// Row 0 feeds rslt[1] and row 1 feeds rslt[0], so rslt[0] is the component along (-sin
			// lon, cos lon, 0).
			rslt[1] = dx[0] * m_M[0] + dx[1] * m_M[1] + dx[2] * m_M[2];
			rslt[0] = dx[0] * m_M[3] + dx[1] * m_M[4] + dx[2] * m_M[5];
			rslt[2] = dx[0] * m_M[6] + dx[1] * m_M[7] + dx[2] * m_M[8];

			rslt[2] = red(rslt);

			enl.z = enlbase.z - rslt[2];

			// m_scale stays 1, so the rotated difference is applied unscaled; x and y take
			// opposite signs because dx runs from the point to the base.
			enl.x = enlbase.x - m_scale * rslt[0];
			enl.y = enlbase.y + m_scale * rslt[1];

			return true;
		}

		/// <summary>
		/// Reverses Topocentric: differences from the base values rebuild the rotated vector,
		/// inv_red undoes red, the same rows held as a 3x3 array are inverted with alglib and
		/// applied through affine.MatrixMultiply_double, and subtracting the result from the base's
		/// geocentric position gives the point, which affine turns back into latitude, longitude
		/// and altitude.
		/// </summary>
		bool InverseTopocentric(ref EarthCoordinate e, coord enl)
		{
			EarthCoordinate basellh = new EarthCoordinate(0, 0, 0);
			basellh.latrad = pset.baselat;
			basellh.lonrad = pset.baselon;
			basellh.altrad = pset.basealt;

			coord enlbase = new coord(pset.basex, pset.basey, pset.basez);

			coord basexyz = new coord(0, 0, 0);
			coord localxyz = new coord(0, 0, 0);

			double[,] transitemp = new double[3,3];
			double[] dx = new double[3];

			e = new EarthCoordinate(0, 0, 0);
			double m_scale = 1;

			if (!affine.GetGeocentricFromLatLonAlt(ref basexyz.x, ref basexyz.y, ref basexyz.z, basellh.latrad, basellh.lonrad, basellh.altrad)) {
				return false;
			}

			dx[2] = (enlbase.z - enl.z);

			// These signs undo those in Topocentric, so dx[i] equals the forward rslt[i] before
			// red was applied.
			dx[0] = (enlbase.x - enl.x) / m_scale;
			dx[1] = (-enlbase.y + enl.y) / m_scale;

			dx[2] = inv_red(dx);

			double clat, slat, clon, slon;

			clat = Math.Cos(basellh.latrad);
			slat = Math.Sin(basellh.latrad);
			clon = Math.Cos(basellh.lonrad);
			slon = Math.Sin(basellh.lonrad);

			// Row 0 here is the row that fed rslt[0] in Topocentric and row 1 the one that fed
			// rslt[1], so the array matches dx's ordering.
			transitemp[1, 0] = (double)(slat * clon);
			transitemp[1, 1] = (double)(slat * slon);
			transitemp[1, 2] = -(double)clat;
			transitemp[0, 0] = -(double)slon;
			transitemp[0, 1] = (double)clon;
			transitemp[0, 2] = 0;
			transitemp[2, 0] = (double)(clat * clon);
			transitemp[2, 1] = (double)(clat * slon);
			transitemp[2, 2] = (double)slat;

			double dd = alglib.det.rmatrixdet(transitemp, 3);
			if (Math.Abs(dd) < double.MinValue) {
				return false;
			}

			alglib.inv.rmatrixinverse(ref transitemp, 3);
			affine.MatrixMultiply_double(ref dx, transitemp);

			localxyz.x = basexyz.x - (double)dx[0];
			localxyz.y = basexyz.y - (double)dx[1];
			localxyz.z = basexyz.z - (double)dx[2];

			double latnow = 0, lonnow = 0, altnow = 0;

			if (!affine.GetLatLonAltFromGeocentric(localxyz.x, localxyz.y, localxyz.z, ref latnow, ref lonnow, ref altnow)) {
				return false;
			}
			e.latrad = latnow;
			e.lonrad = lonnow;
			e.altrad = altnow;
			return true;
		}
	}
}
