/*
 * Converts between geodetic latitude/longitude/altitude and geocentric X/Y/Z on a chosen
 * ellipsoid, shifts geocentric points between a local datum and WGS84 with a translation and an
 * optional rotation matrix, and formats coordinates as text. The public datum conversions chain
 * three steps: geodetic to geocentric with conv_lla_ecef, a datum shift with
 * ConverttoNewDatumGeocentric_double, then geocentric back to geodetic with conv_ecef_lla on the
 * target ellipsoid. Every member is static and no state is shared between calls. Each datum object
 * supplies the ellipsoid axis and squared eccentricity plus the shift parameters.
 */
using System;
using System.Linq;

namespace GISRecorder2
{
    public class affine
    {
        private const double pi = 3.141592653589793;
        private const double twopi = 6.283185307179586;
        /// <summary>
        /// Stop threshold for the change in altitude between two passes of the latitude iteration,
        /// in the same length unit as a_axis.
        /// </summary>
        private const double convergence = 1e-10;
        /// <summary>
        /// Caps the latitude iteration, so a point that never settles still returns.
        /// </summary>
        private const int maxiter = 50;

        /// <summary>
        /// The class holds only static members, so the private constructor keeps it from being
        /// instantiated elsewhere.
        /// </summary>
        private affine() {}
    
        /// <summary>
        /// Angles here are in units of pi radians (half-turns), not radians: an angle of 0.5 gives
        /// sin 1 and cos about 0.
        /// </summary>
        private static void sincos(double angle, ref double sinangle, ref double cosangle)
        {
            sinangle = Math.Sin(angle * pi);
            cosangle = Math.Cos(angle * pi);
        }
    
        /// <summary>
        /// Takes its angle in the same half-turn units as sincos.
        /// </summary>
        private static double tang(double angle)
        {
            return (Math.Sin(angle * pi) / Math.Cos(angle * pi));
        }
    
        /// <summary>
        /// Returns the angle in half-turn units, so arktan(1, 1) gives 0.25; conv_ecef_lla
        /// multiplies by pi to get radians.
        /// </summary>
        private static double arktan(double x, double y)
        {
            return (Math.Atan2(x, y) / pi);
        }
    
        /// <summary>
        /// Expects lla as radians plus a height above the ellipsoid, and writes into an existing
        /// ecef array of at least three elements. N is the radius of curvature at that latitude;
        /// for lat 0, lon 0, alt 0 it equals a_axis, giving ecef = (a_axis, 0, 0).
        /// </summary>
        private static void conv_lla_ecef(double[] lla, ref double[] ecef, datum drec)
        {
            // this is the main conversion from lat/long/alt to x, y, z geocentric coordinates
            double Slat, Clat, Slon, Clon, N;

            Slat = Math.Sin(lla[0]);
            Clat = Math.Cos(lla[0]);
            Slon = Math.Sin(lla[1]);
            Clon = Math.Cos(lla[1]);
            
            N = drec.a_axis / Math.Sqrt(1 - drec.e_squared * Slat * Slat);
            ecef[0] = (N + lla[2]) * Clat * Clon;
            ecef[1] = (N + lla[2]) * Clat * Slon;
            ecef[2] = ((N * (1 - drec.e_squared)) + lla[2]) * Slat;
        }
    
        /// <summary>
        /// Recovers longitude directly and latitude by repeated refinement, reading only a_axis and
        /// e_squared from the datum. For ecef (a_axis, 0, 0): p = a_axis, k = 0, theta = 0, N =
        /// a_axis, delta = 0, and the loop stops after one pass with lat 0 and alt 0.
        /// </summary>
        private static void conv_ecef_lla(double[] ecef, ref double[] lla, datum drec)
        {
            int
                iter;
            double
                x, y, z,
                N,
                Slat = 0, Clat = 0, delta,

                alt_old;
            
            x = ecef[0];
            y = ecef[1];
            z = ecef[2];
			
			// compute the longitude
			
			lla[1] = Math.Atan2(y, x);
			
			// iterate for the latitude
			
			double p = Math.Sqrt(x * x + y * y);
			
			// Near the polar axis p would be zero and z / p would divide by zero, so p is floored
			// at 0.1.
			if (p < 0.1) p = 0.1;

			double k = z / p;
			
			// The first latitude guess ignores height, using atan(z / (p * (1 - e²))), kept in
			// half-turn units.
			double theta = arktan(k, 1 - drec.e_squared);   // initial guess for lat
			
			alt_old = 0;
			
			delta = 0;
			
			iter = 0;

			for (; ; )
			{
                // Keeps the previous altitude so the loop can test how much the latest pass
                // changed it.
                alt_old = delta;
				sincos(theta, ref Slat, ref Clat);
				N = drec.a_axis / Math.Sqrt(1 - drec.e_squared * (Slat * Slat));
				// Height above the ellipsoid at the current latitude estimate: distance from the
				// axis over cos(lat), less the radius of curvature.
				delta = p / Clat - N;
				// The new latitude uses the new height, so latitude and height are refined
				// together on each pass.
				theta = arktan(k * (N + delta), (1 - drec.e_squared) * N + delta);
				iter++;
				// Leaves once successive heights differ by no more than the convergence threshold,
				// or after 51 passes since iter is checked after it is incremented.
				if (!(Math.Abs(delta - alt_old) > convergence && iter <= maxiter)) break;
			}

			// theta is still in half-turn units, so multiplying by pi gives radians.
			lla[0] = theta * pi;

			lla[2] = delta;           
        }

        /// <summary>
        /// Fills the upper 3x3 of pm with M on the diagonal and the rotation terms alpha, beta and
        /// gamma off it; row 0 is (M, gamma, -beta), so x' = M·x + gamma·y - beta·z. pm must be at
        /// least 3x3.
        /// </summary>
        public static void fillmatrix_double(ref double[,] pm, datum drec)
        {
            pm[0, 0] = drec.M;
            pm[1, 0] = -drec.gamma;
            pm[2, 0] = drec.beta;

            pm[0, 1] = drec.gamma;
            pm[1, 1] = drec.M;
            pm[2, 1] = -drec.alpha;

            pm[0, 2] = -drec.beta;
            pm[1, 2] = drec.alpha;
            pm[2, 2] = drec.M;
        }

        /// <summary>
        /// Replaces ecef with pm times ecef. The result is built in newecef first, because each row
        /// needs all three original components.
        /// </summary>
        public static void MatrixMultiply_double(ref double[] ecef, double[,] pm)
        {
            double[] newecef = new double[3];
            int i;
            for (i = 0; i < 3; i++)
            {
                double xv = pm[i, 0] * ecef[0];
                double yv = pm[i, 1] * ecef[1];
                double zv = pm[i, 2] * ecef[2];
                newecef[i] = xv + yv + zv;
            }
            ecef[0] = newecef[0];
            ecef[1] = newecef[1];
            ecef[2] = newecef[2];
        }
    
        /// <summary>
        /// pm is a 3x3 matrix flattened row by row; it is replaced by its adjugate, the transpose of
        /// its signed 2x2 minors.
        /// All nine values are computed into tmp first, because the formulas read entries that
        /// would otherwise already be overwritten.
        /// </summary>
        public static void MatrixAdjoint(ref double[] pm)
        {
            double[] tmp = new double[9];
            tmp[0] = (pm[4] * pm[8] - pm[7] * pm[5]);
            tmp[3] = -(pm[3] * pm[8] - pm[6] * pm[5]);
            tmp[6] = (pm[3] * pm[7] - pm[6] * pm[4]);
            tmp[1] = -(pm[1] * pm[8] - pm[7] * pm[2]);
            tmp[4] = (pm[0] * pm[8] - pm[6] * pm[2]);
            tmp[7] = -(pm[0] * pm[7] - pm[6] * pm[1]);
            tmp[2] = (pm[1] * pm[5] - pm[4] * pm[2]);
            tmp[5] = -(pm[0] * pm[5] - pm[3] * pm[2]);
            tmp[8] = (pm[0] * pm[4] - pm[3] * pm[1]);
            for (int i = 0; i < 9; i++)
            {
                pm[i] = tmp[i];
            }
        }
    
        /// <summary>
        /// The 4x4 array works because fillmatrix_double and MatrixMultiply_double use only its
        /// upper 3x3 corner. Returns true in every case.
        /// </summary>
        public static bool RotateAxes_double(ref double[] ecef, datum d)
        {
            double[,] m = new double[4, 4];
            fillmatrix_double(ref m, d);
            MatrixMultiply_double(ref ecef, m);
            return (true);
        }
    
        /// <summary>
        /// Undoes RotateAxes_double by multiplying by the inverse of the same matrix rather than by
        /// negating the rotation terms.
        /// </summary>
        public static bool InverseRotateAxes_double(ref double[] ecef, datum d)
        {
            double[,] m = new double[3, 3];
            fillmatrix_double(ref m, d);
            double dm;
            dm = alglib.det.rmatrixdet(m, 3);
            if (Math.Abs(dm) < double.MinValue)
            {
                return (false);
            }
            // m is passed by reference, so the inverse is written back into m before the multiply.
            alglib.inv.rmatrixinverse(ref m, 3);
            MatrixMultiply_double(ref ecef, m);
            return (true);
        }

        /// <summary>
        /// Shifts a geocentric point between a local datum and WGS84. oldgeo is copied first, so
        /// the input array is never changed, and newgeo must already hold three elements.
        /// </summary>
        public static void ConverttoNewDatumGeocentric_double(double[] oldgeo, datum od, ref double[] newgeo, bool toWGS84)
        {
            double[] ecef = new double[3];
            int i = 0;
            for (; i < 3; i++) ecef[i] = oldgeo[i];
            // For PositionVector datums the direction flag is flipped, so the rotation and
            // translation steps of the other branch are applied instead.
            if (od.rottype == (int)rottype.PositionVector) toWGS84 = !toWGS84;   // change over direction of rotation
            if (toWGS84)
            {
                if (od.Is7pt)
                {
                    RotateAxes_double(ref ecef, od);
                }
                // Toward WGS84 the rotation comes first, then the translation.
                ecef[0] += od.dx;
                ecef[1] += od.dy;
                ecef[2] += od.dz;
            }
            else
            {
                // The reverse direction subtracts the translation before undoing the rotation, the
                // mirror order, so the two branches undo each other. With dx = 100 and no
                // rotation, x = 1000 goes to 1100 one way and back to 1000 the other.
                ecef[0] -= od.dx;
                ecef[1] -= od.dy;
                ecef[2] -= od.dz;
                if (od.Is7pt)
                {
                    InverseRotateAxes_double(ref ecef, od);
                }
            }
            i = 0;
            for (; i < 3; i++) newgeo[i] = ecef[i];
        }
    
        /// <summary>
        /// The angle is expected in radians; the output is degrees, minutes and seconds joined by
        /// commas, with seconds to seven decimals. An angle between -1 and 0 degrees keeps its sign.
        /// </summary>
        public static string GetDMSdisplay(double radangle) 
        {
            int d, m;
            double s;
            global_gps.ConvertToDMS(out d, out m, out s, radangle, true);
            // An int d of 0 cannot carry a sign, so the minus is prefixed here only when d is 0.
            string sdms = (radangle < 0 && d == 0 ? "-" : "") + d.ToString() + "," + m.ToString() + "," + s.ToString("F7");
            return(sdms);
        }

        /// <summary>
        /// Height is written with three decimals using the shared global.format culture; latitude
        /// and longitude go through GetDMSdisplay.
        /// </summary>
        public static string Getearthcoorddisplay(EarthCoordinate e)
        {
            string lats = GetDMSdisplay(e.lat);
            string lons = GetDMSdisplay(e.lon);
            string hts = e.alt.ToString("F3", global.format);
            string disp = "Lat: " + lats + " Lon: " + lons + " Alt: " + hts;
            return(disp);
        }

        /// <summary>
        /// Each axis is written with three decimals in the global.format culture.
        /// </summary>
        public static string GetcoorddisplayXYZ(coord c)
        {
            string xs = c.x.ToString("F3", global.format);
            string ys = c.y.ToString("F3", global.format);
            string zs = c.z.ToString("F3", global.format);
            string disp = "X: " + xs + " Y: " + ys + " Z: " + zs;
            return (disp);
        }

        /// <summary>
        /// Passes false, so the shift runs toward the local datum unless the datum's rotation type
        /// flips it.
        /// </summary>
        public static void ConvertWGS84ToLocalGeocentric(coord wgs84geo, datum od, ref coord localgeo)
        {
            double[] xyzin = new double[3];
            double[] xyzout = new double[3];
            xyzin[0] = wgs84geo.x;
            xyzin[1] = wgs84geo.y;
            xyzin[2] = wgs84geo.z;
            xyzout[0] = 0.0;
            xyzout[1] = 0.0;
            xyzout[2] = 0.0;
            ConverttoNewDatumGeocentric_double(xyzin, od, ref xyzout, false);
            localgeo.x = xyzout[0];
            localgeo.y = xyzout[1];
            localgeo.z = xyzout[2];
        }

        /// <summary>
        /// Same steps as ConvertWGS84ToLocalGeocentric, and the route ConvertFromWGS84toLocalDatum
        /// takes.
        /// </summary>
        public static void ConvertWGS84ToLocalGeocentric_double(coord wgs84geo, datum od, ref coord localgeo)
        {
            double[] xyzin = new double[3];
            double[] xyzout = new double[3];
            xyzin[0] = wgs84geo.x;
            xyzin[1] = wgs84geo.y;
            xyzin[2] = wgs84geo.z;
            xyzout[0] = 0.0;
            xyzout[1] = 0.0;
            xyzout[2] = 0.0;
            ConverttoNewDatumGeocentric_double(xyzin, od, ref xyzout, false);
            localgeo.x = xyzout[0];
            localgeo.y = xyzout[1];
            localgeo.z = xyzout[2];
        }

        /// <summary>
        /// Passes true, so the shift runs toward WGS84 unless the datum's rotation type flips it.
        /// </summary>
        public static void ConvertLocalToWGS84Geocentric(coord localgeo, datum od, ref coord wgs84geo)
        {
            double[] xyzin = new double[3];
            double[] xyzout = new double[3];
            xyzin[0] = localgeo.x;
            xyzin[1] = localgeo.y;
            xyzin[2] = localgeo.z;
            xyzout[0] = 0.0;
            xyzout[1] = 0.0;
            xyzout[2] = 0.0;
            ConverttoNewDatumGeocentric_double(xyzin, od, ref xyzout, true);
            wgs84geo.x = xyzout[0];
            wgs84geo.y = xyzout[1];
            wgs84geo.z = xyzout[2];
        }

        /// <summary>
        /// Same steps as ConvertLocalToWGS84Geocentric, and the route ConvertFromLocalDatumtoWGS84
        /// takes.
        /// </summary>
        public static void ConvertLocalToWGS84Geocentric_double(coord localgeo, datum od, ref coord wgs84geo)
        {
            double[] xyzin = new double[3];
            double[] xyzout = new double[3];
            xyzin[0] = localgeo.x;
            xyzin[1] = localgeo.y;
            xyzin[2] = localgeo.z;
            xyzout[0] = 0.0;
            xyzout[1] = 0.0;
            xyzout[2] = 0.0;
            ConverttoNewDatumGeocentric_double(xyzin, od, ref xyzout, true);
            wgs84geo.x = xyzout[0];
            wgs84geo.y = xyzout[1];
            wgs84geo.z = xyzout[2];
        }

        /// <summary>
        /// Uses the WGS84 ellipsoid from global_gps. Only the upper bound is tested: if any
        /// component is at or above HUGEVAL, false is returned and the outputs stay unchanged.
        /// </summary>
        public static bool GetLatLonAltFromGeocentric(double x, double y, double z, ref double latrad, ref double lonrad, ref double altrad)
        {
            // these are hardwired to get wgs84 values
            datum d = global_gps.DefineWGS84Ellipsoid();
            double[] xyz = new double[3];
            double[] latlonalt = new double[3];

            if (x >= global_gps.HUGEVAL || y >= global_gps.HUGEVAL || z >= global_gps.HUGEVAL )
            {
                return (false);
            }

            xyz[0] = x;
            xyz[1] = y;
            xyz[2] = z;

            conv_ecef_lla(xyz, ref latlonalt,d);
            
            latrad = latlonalt[0]; lonrad = latlonalt[1]; altrad = latlonalt[2];

            return (true);
        }

        /// <summary>
        /// Builds a datum with only a_axis and e_squared set, which is all conv_ecef_lla reads, so
        /// the other fields can stay at their defaults.
        /// </summary>
        public static bool GetLatLonAltFromGeocentric(coord c, ref EarthCoordinate earth, double a_axis, double e_squared) 
        {
            datum d = new datum();
            double[] xyz = new double[3];
            double[] latlonalt = new double[3];

            d.a_axis = a_axis;
            d.e_squared = e_squared;

            if (c.x >= global_gps.HUGEVAL || c.y >= global_gps.HUGEVAL || c.z >= global_gps.HUGEVAL )
            {
                return (false);
            }

            xyz[0] = c.x;
            xyz[1] = c.y;
            xyz[2] = c.z;

            conv_ecef_lla(xyz, ref latlonalt, d);
            
            earth.latrad = latlonalt[0]; earth.lonrad = latlonalt[1]; earth.altrad = latlonalt[2];

            return (true);
        }

        /// <summary>
        /// Converts on the WGS84 ellipsoid and writes radians into latrad and lonrad.
        /// </summary>
        public static bool GetLatLonAltFromWGS84Geocentric(coord c, ref EarthCoordinate earth)
        {
            datum d = global_gps.DefineWGS84Ellipsoid();
            double[] xyz = new double[3];
            double[] latlonalt = new double[3];

            if (c.x >= global_gps.HUGEVAL || c.y >= global_gps.HUGEVAL || c.z >= global_gps.HUGEVAL )
            {
                return (false);
            }

            xyz[0] = c.x;
            xyz[1] = c.y;
            xyz[2] = c.z;

            conv_ecef_lla(xyz, ref latlonalt, d);

            earth.latrad = latlonalt[0] ; earth.lonrad = latlonalt[1]; earth.altrad = latlonalt[2];

            return (true);
        }

        /// <summary>
        /// Same conversion on the shape from DefineWGS84Spheroid, so the latitude returned is
        /// relative to that surface.
        /// </summary>
        public static bool GetLatLonAltSpheroidalFromWGS84Geocentric(coord c, ref EarthCoordinate earth)
        {
            datum d = global_gps.DefineWGS84Spheroid();
            double[] xyz = new double[3];
            double[] latlonalt = new double[3];

            if (c.x >= global_gps.HUGEVAL || c.y >= global_gps.HUGEVAL || c.z >= global_gps.HUGEVAL)
            {
                return (false);
            }

            xyz[0] = c.x;
            xyz[1] = c.y;
            xyz[2] = c.z;

            conv_ecef_lla(xyz, ref latlonalt, d);

            earth.latrad = latlonalt[0]; earth.lonrad = latlonalt[1]; earth.altrad = latlonalt[2];

            return (true);
        }
    
        /// <summary>
        /// Inputs are radians. The check rejects a latitude beyond ±pi or a longitude beyond ±2pi,
        /// and height is not checked.
        /// </summary>
        public static bool GetGeocentricFromLatLonAlt(ref double x, ref double y, ref double z, double latrad, double lonrad, double altrad)
        {
            datum d = global_gps.DefineWGS84Ellipsoid();
            double[] xyz = new double[3];
            double[] latlonalt = new double[3];

            if (Math.Abs(latrad) > pi || Math.Abs(lonrad) > twopi)
            {
                return (false);
            }

            latlonalt[0] = latrad;
            latlonalt[1] = lonrad;
            latlonalt[2] = altrad;

            conv_lla_ecef(latlonalt, ref xyz, d);
            
            x = xyz[0]; y = xyz[1]; z = xyz[2];
            return (true);
        }

        /// <summary>
        /// Checks the angles before building a datum from the given axis and squared eccentricity.
        /// </summary>
        public static bool GetGeocentricFromLatLonAlt(ref coord c, EarthCoordinate earth, double a_axis, double e_squared) 
        {
            datum d = new datum();
            double[] xyz = new double[3];
            double[] latlonalt = new double[3];

            if (Math.Abs(earth.latrad) > pi || Math.Abs(earth.lonrad) > twopi)
            {
                return (false);
            }

            d.a_axis = a_axis;
            d.e_squared = e_squared;
            
            latlonalt[0] = earth.latrad;
            latlonalt[1] = earth.lonrad;
            latlonalt[2] = earth.altrad;

            conv_lla_ecef(latlonalt, ref xyz, d);

            c.x = xyz[0]; c.y = xyz[1]; c.z = xyz[2];
            return (true);
        }

        /// <summary>
        /// WGS84 ellipsoid version; the ±pi and ±2pi angle limits apply as in the other overloads.
        /// </summary>
        public static bool GetGeocentricFromLatLonAltWGS84(ref coord c, EarthCoordinate earth)
        {
            datum d = global_gps.DefineWGS84Ellipsoid();
            double[] xyz = new double[3];
            double[] latlonalt = new double[3];

            if (Math.Abs(earth.latrad) > pi || Math.Abs(earth.lonrad) > twopi)  // don't worry about height in deep mines!
            {
                return (false);
            }

            latlonalt[0] = earth.latrad;
            latlonalt[1] = earth.lonrad;
            latlonalt[2] = earth.altrad;

            conv_lla_ecef(latlonalt, ref xyz, d);

            c.x = xyz[0]; c.y = xyz[1]; c.z = xyz[2];
            return (true);
        }

        /// <summary>
        /// Puts a spheroidal latitude and longitude onto the WGS84 spheroid to get a geocentric
        /// point.
        /// </summary>
        public static bool GetGeocentricFromLatLonAltWGS84Spheroidal(ref coord c, EarthCoordinate earth)
        {
            datum d = global_gps.DefineWGS84Spheroid();
            double[] xyz = new double[3];
            double[] latlonalt = new double[3];

            if (Math.Abs(earth.latrad) > pi || Math.Abs(earth.lonrad) > twopi)
            {
                return (false);
            }

            latlonalt[0] = earth.latrad;
            latlonalt[1] = earth.lonrad;
            latlonalt[2] = earth.altrad;

            conv_lla_ecef(latlonalt, ref xyz, d);

            c.x = xyz[0]; c.y = xyz[1]; c.z = xyz[2];
            return (true);
        }
    
        /// <summary>
        /// Runs WGS84 geodetic to WGS84 geocentric, shifts to the local datum, then returns to
        /// geodetic on the local ellipsoid from d. The step results are not checked, and the method
        /// returns true in every case.
        /// </summary>
        public static bool ConvertFromWGS84toLocalDatum(ref EarthCoordinate local, EarthCoordinate wgs84, datum d)
        {
            coord geowgs84 = new coord();
            coord geolocalorig = new coord();
            // datum d is a structure containing definition of ellipsoid
            // also contains details of transformation
            local = new EarthCoordinate(0.0,0.0,0.0);

            // If the angle check fails, geowgs84 keeps its defaults from new coord() and the later
            // steps run on those.
            GetGeocentricFromLatLonAltWGS84(ref geowgs84, wgs84);
			ConvertWGS84ToLocalGeocentric_double(geowgs84, d, ref geolocalorig);
			// The local ellipsoid comes from d's own axis and eccentricity, not from WGS84.
			GetLatLonAltFromGeocentric(geolocalorig, ref local, d.a_axis, d.e_squared);
            return (true);
		}

        /// <summary>
        /// The reverse chain: local geodetic to local geocentric on d's ellipsoid, shift to WGS84,
        /// then geodetic on the WGS84 ellipsoid. Returns true in every case.
        /// </summary>
        public static bool ConvertFromLocalDatumtoWGS84(ref EarthCoordinate wgs84, EarthCoordinate local, datum d)
        {
            coord geolocalorig = new coord();
            coord geowgs84 = new coord();
            // datum d is a structure containing definition of ellipsoid
            // also contains details of transformation
 
            GetGeocentricFromLatLonAlt(ref geolocalorig, local, d.a_axis, d.e_squared);
            // The shift runs toward WGS84 here, so the datum's translation is applied after any
            // rotation, subject to the PositionVector flip.
            ConvertLocalToWGS84Geocentric_double(geolocalorig, d, ref geowgs84);
            GetLatLonAltFromWGS84Geocentric(geowgs84, ref wgs84);
            
            return (true);
        }

        /// <summary>
        /// Passes through geocentric XYZ, a point shared by both surfaces, so only the latitude and
        /// height are re-expressed.
        /// </summary>
        public static bool Convert_From_WGS84_ellipsoidal_to_WGS84_spheroidal(ref EarthCoordinate spherical, EarthCoordinate wgs84)
        {
            coord geowgs84 = new coord();

            // spherical is reset to zeros first, so it is never left holding a stale value.
            spherical = new EarthCoordinate(0.0, 0.0, 0.0);

            GetGeocentricFromLatLonAltWGS84(ref geowgs84, wgs84);
            GetLatLonAltSpheroidalFromWGS84Geocentric(geowgs84, ref spherical);
            return (true);
        }

        /// <summary>
        /// The reverse of the conversion above: spheroid to geocentric, then geocentric to the
        /// WGS84 ellipsoid.
        /// </summary>
        public static bool Convert_From_WGS84_spheroidal_to_WGS84_ellipsoidal(EarthCoordinate spherical, ref EarthCoordinate wgs84)
        {
            coord geowgs84 = new coord();

            // wgs84 is reset to zeros before the chain fills it.
            wgs84 = new EarthCoordinate(0.0, 0.0, 0.0);

            GetGeocentricFromLatLonAltWGS84Spheroidal(ref geowgs84, spherical);
            GetLatLonAltFromWGS84Geocentric(geowgs84, ref wgs84);
            return (true);
        }
    }
}
