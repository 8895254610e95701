/*
 * Converts positions between geodetic latitude, longitude and height and Earth-centred XYZ on a
 * chosen ellipsoid, and shifts XYZ points between datums using a translation plus an optional
 * rotation and scale. The public helpers copy coord or EarthCoordinate values into three-element
 * arrays and call one of three workers: the private conv_lla_ecef or conv_ecef_lla kernels, or
 * ConverttoNewDatumGeocentric_double. They then copy the results back. Datum-to-datum geodetic
 * conversions chain three steps through XYZ: geodetic to XYZ on the source ellipsoid, the datum
 * shift, then XYZ to geodetic on the target ellipsoid. Rotation matrices are built from a datum's
 * alpha, beta and gamma and applied with MatrixMultiply_double. All methods are static, no fields
 * are kept, and the private constructor blocks instances.
 */
using System;

namespace AmazonSimpleDBExample
{
    public class affine
    {
        /* empty private constructor so can't construct object */
        private affine() { }

        // functions from GPS 1 - rotation

        private static void sincos(double angle, ref double sinangle, ref double cosangle)
        {
            // Angles here are in units of global.PI: the argument is multiplied by global.PI
            // before Math.Sin and Math.Cos, which reverses the division in arktan.
            sinangle = Math.Sin(angle * global.PI);
            cosangle = Math.Cos(angle * global.PI);
        }
        /// <summary>
        /// Tangent of an angle in the same global.PI units, taken as sine over cosine; a zero
        /// cosine yields an infinite or very large double rather than an exception.
        /// </summary>
        private static double tang(double angle)
        {
            return Math.Sin(angle * global.PI) / Math.Cos(angle * global.PI);
        }

        /// <summary>
        /// Returns Math.Atan2(x, y) divided by global.PI, so the first argument is the sine-side
        /// value; conv_ecef_lla passes z/p first and gets its latitude estimate back in global.PI
        /// units.
        /// </summary>
        private static double arktan(double x, double y)
        {
            return Math.Atan2(x, y) / global.PI;
        }

        /// <summary>
        /// Geodetic-to-XYZ formula: lla holds latitude and longitude in radians, fed straight to
        /// Math.Sin and Math.Cos, plus height; ecef must already hold at least three elements
        /// because it is written by index.
        /// </summary>
        private static void conv_lla_ecef(double[] lla, ref double[] ecef, datum drec)
        {
            double sinlat, coslat, sinlon, coslon, N;

            sinlat = Math.Sin(lla[0]);
            coslat = Math.Cos(lla[0]);
            sinlon = Math.Sin(lla[1]);
            coslon = Math.Cos(lla[1]);

            // N is the prime-vertical radius of curvature: at latitude 0 it equals a_axis, and it
            // grows toward the poles as e_squared·sin²(lat) increases.
            N = drec.a_axis / Math.Sqrt(1 - drec.e_squared * sinlat * sinlat);
            ecef[0] = (N + lla[2]) * coslat * coslon;
            ecef[1] = (N + lla[2]) * coslat * sinlon;
            // The Z term uses N·(1 − e²) because the ellipsoid is flattened at the poles; with
            // e_squared 0 all three lines reduce to a sphere of radius a_axis + height.
            ecef[2] = (N * (1.0 - drec.e_squared) + lla[2]) * sinlat;
        }

        /// <summary>
        /// Inverse of conv_lla_ecef by fixed-point iteration: longitude comes directly from Atan2,
        /// then latitude and height are refined together until the height stops changing. Latitude
        /// is kept in global.PI units inside the loop and scaled back at the end, so lla[0] and
        /// lla[1] come out in radians and lla[2] is in the units of a_axis.
        /// </summary>
        private static void conv_ecef_lla(double[] ecef, ref double[] lla, datum drec)
        {
            int icnt;
            double x, y, z;
            double sinlat = 0.0, coslat = 0.0, p;
            double R, N, Height, phi, lambda, Prev_Height;
            x = ecef[0];
            y = ecef[1];
            z = ecef[2];

            lambda = Math.Atan2(y, x);
            p = Math.Sqrt(x * x + y * y);
            // p is the distance from the polar axis; it is floored at 0.1 so that z / p and p /
            // coslat stay finite for points on or very near the axis.
            if (p < 0.100)
                p = 0.100;

            Height = 0.0;
            // Starting guess with height taken as zero: tan(lat) = (z/p) / (1 − e²).
            phi = arktan(z / p, 1.0 - (drec.e_squared));
            icnt = 0;
            do
            {//iterate
                sincos(phi, ref sinlat, ref coslat);
                R = (sinlat * sinlat);
                N = drec.a_axis / Math.Sqrt(1 - drec.e_squared * R);
                Prev_Height = Height;
                // From p = (N + h)·cos(lat), the height is h = p/cos(lat) − N.
                Height = (p / coslat) - N;
                // Latitude update tan(lat) = z(N + h) / (p((1 − e²)N + h)), rearranged from the Z
                // formula of conv_lla_ecef with the new N and h.
                phi = arktan((z / p) * (N + Height), (1.0 - drec.e_squared) * N + Height);
                icnt++;
            } while ((Math.Abs(Height - Prev_Height) > 1e-10) && (icnt <= 50));
            lla[0] = phi * global.PI;
            lla[1] = lambda;
            lla[2] = Height;
        }

        /// <summary>
        /// Fills a 3×3 matrix with ones on the diagonal and the datum's alpha, beta and gamma,
        /// signed, in the off-diagonal cells; no sine or cosine is taken. The first index selects
        /// the output component in MatrixMultiply_double, and the r labels count cells with that
        /// index changing fastest.
        /// </summary>
        public static void fillmatrix_double2(ref double[,] pm, datum drec)
        {
             pm[0, 0] = 1.0;//r0
             pm[1, 0] = -(drec.gamma);//r1
             pm[2, 0] = (drec.beta);//r2
             pm[0, 1] = (drec.gamma);//r3
             pm[1, 1] = 1.0;//r4
             pm[2, 1] = -(drec.alpha);//r5
             pm[0, 2] = -(drec.beta);//r6
             pm[1, 2] = (drec.alpha);//r7
             pm[2, 2] = 1.0;//r8
        }

      /// <summary>
      /// Builds the full rotation matrix from the sines and cosines of the datum's alpha, beta and
      /// gamma, which Math.Sin and Math.Cos take as radians. pm must be at least 3×3, and only
      /// cells [0..2, 0..2] are written. With all three angles zero the result is the identity.
      /// </summary>
      public static void fillmatrix_double(ref double[,] pm, datum drec)
        {
             //setup the Euler matrix
             double SA;
             double CA = Math.Cos(drec.alpha); SA = Math.Sin(drec.alpha);
             double CB, SB;
             SB = Math.Sin(drec.beta); CB = Math.Cos(drec.beta);
             double CG;
             double SG = Math.Sin(drec.gamma); CG = Math.Cos(drec.gamma);

             pm[0, 0] = CB * CG; // r0
             pm[1, 0] = -CB * SG; // r1
             pm[2, 0] = SB; // r2
             pm[0, 1] = SA * SG + CA * SB * CG; // r3
             pm[1, 1] = CA * CG - SA * SB * SG;  // r4
             pm[2, 1] = -SA * CB; // r5
             pm[0, 2] = SA * SG - CA * SB * CG; // r6
             pm[1, 2] = SA * CG + CA * SB * SG; // r7
             pm[2, 2] = CA * CB; // r8
        }

      /// <summary>
      /// Same matrix as the datum overload, but built from three angles in arc-seconds. Each angle
      /// is divided by 3600 to get degrees and then converted to radians; for example, 36
      /// arc-seconds becomes 0.01 degrees. x, y and z take the roles of alpha, beta and gamma, and
      /// a new 3×3 array is returned.
      /// </summary>
      public static double[,] fillmatrix_double(double x_arcsecs, double y_arcsecs, double z_arcsecs)
      {
          double alpha = global.DegreesToRadians(x_arcsecs / 3600);
          double beta = global.DegreesToRadians(y_arcsecs / 3600);
          double gamma = global.DegreesToRadians(z_arcsecs / 3600);

          double SA, CA, SB, CB, SG, CG;
          double[,] pm = new double[3,3];
          //setup the Euler matrix
          CA = Math.Cos(alpha); SA = Math.Sin(alpha);
          SB = Math.Sin(beta); CB = Math.Cos(beta);
          SG = Math.Sin(gamma); CG = Math.Cos(gamma);

          pm[0, 0] = CB * CG; // r0
          pm[1, 0] = -CB * SG; // r1
          pm[2, 0] = SB; // r2
          pm[0, 1] = SA * SG + CA * SB * CG; // r3
          pm[1, 1] = CA * CG - SA * SB * SG;  // r4
          pm[2, 1] = -SA * CB; // r5
          pm[0, 2] = SA * SG - CA * SB * CG; // r6
          pm[1, 2] = SA * CG + CA * SB * SG; // r7
          pm[2, 2] = CA * CB; // r8
          return pm;
      }

       /// <summary>
       /// Replaces ecef with pm·ecef, where output component i is pm[i,0]·x + pm[i,1]·y +
       /// pm[i,2]·z.
       /// </summary>
       public static void MatrixMultiply_double(ref double[] ecef, double [,] pm)
        {
             int icnt;
             double[] ecef1 = new double[3];
             double t1, t2, t3;
             for (icnt = 0; icnt < 3; icnt++)
             {
                 t1 = pm[icnt, 0] * ecef[0];
                 t2 = pm[icnt, 1] * ecef[1];
                 t3 = pm[icnt, 2] * ecef[2];
                 ecef1[icnt] = (t1 + t2 + t3);
             }
             // Results are staged in ecef1 because every output row reads all three inputs;
             // writing into ecef during the loop would feed already-rotated values into the later
             // rows.
             ecef[0] = ecef1[0];
             ecef[1] = ecef1[1];
             ecef[2] = ecef1[2];
        }

       /// <summary>
       /// Same product for a coord, returned as a new coord; the fields of ecef are only read.
       /// </summary>
       public static coord MatrixMultiply_double(double[,] pm, coord ecef)
       {
           double[] ecef1 = new double[3];
           int icnt;
           double t1, t2, t3;
           for (icnt = 0; icnt < 3; icnt++)
           {
               t1 = pm[icnt, 0] * ecef.x;
               t2 = pm[icnt, 1] * ecef.y;
               t3 = pm[icnt, 2] * ecef.z;
               ecef1[icnt] = (t1 + t2 + t3);
           }
           coord c = new coord(ecef1[0], ecef1[1], ecef1[2]);
           return c;
       }

      /// <summary>
      /// Replaces a 3×3 matrix, stored row by row in nine elements, with its adjugate. Each entry
      /// is the cofactor of the transposed position; for example, xmat[1] holds the cofactor of
      /// element 3. The result is not divided by the determinant, so it equals determinant ×
      /// inverse, and the identity stays the identity. xmat is needed because every cofactor reads
      /// original entries.
      /// </summary>
      public static void MatrixAdjoint(ref double[] pm)
        {
            double[] xmat = new double[9];
            xmat[0] = pm[4] * pm[8] - pm[7] * pm[5];
            xmat[3] = -(pm[3] * pm[8] - pm[6] * pm[5]);
            xmat[6] = pm[3] * pm[7] - pm[6] * pm[4];
            xmat[1] = -(pm[1] * pm[8] - pm[7] * pm[2]);
            xmat[4] = pm[0] * pm[8] - pm[6] * pm[2];
            xmat[7] = -(pm[0] * pm[7] - pm[6] * pm[1]);
            xmat[2] = pm[1] * pm[5] - pm[4] * pm[2];
            xmat[5] = -(pm[0] * pm[5] - pm[3] * pm[2]);
            xmat[8] = pm[0] * pm[4] - pm[3] * pm[1];
            
            for (int icnt = 0; icnt < 9; icnt++)
                pm[icnt] = xmat[icnt];
        }

    /// <summary>
    /// Applies the datum's rotation from fillmatrix_double and then scales by d.M; the scale is
    /// uniform, so the order of these two steps does not change the result. Only the top-left 3×3
    /// block of the 4×4 array is filled and read. Returns true in every case.
    /// </summary>
    public static bool RotateAxes_double(ref double[] ecef, datum d)
        {
            double[,] pm = new double[4, 4];
            fillmatrix_double(ref pm, d);
            MatrixMultiply_double(ref ecef, pm);

            double m = d.M;
            ecef[0] *= m;
            ecef[1] *= m;
            ecef[2] *= m;
            return true;
        }

        /// <summary>
        /// Undoes RotateAxes_double: it inverts the same rotation matrix with alglib and divides by
        /// d.M instead of multiplying. If the determinant's magnitude is below 100·double.Epsilon,
        /// it returns false before writing anything, so ecef is left unchanged. A d.M of zero
        /// yields infinities or NaN.
        /// </summary>
        public static bool InverseRotateAxes_double(ref double[] ecef, datum d)
        {
            double[,] pm = new double[3,3];
            fillmatrix_double(ref pm, d);
            double det = alglib.det.rmatrixdet(pm, 3);
            if (Math.Abs(det) < double.Epsilon * 100)
                return false; // the function has failed
            // rmatrixinverse overwrites pm in place, so from here on pm holds the inverse.
            alglib.inv.rmatrixinverse(ref pm, 3);
            MatrixMultiply_double(ref ecef, pm);
            double m = d.M;
            ecef[0] /= m;
            ecef[1] /= m;
            ecef[2] /= m;
            return true;
        }

    /// <summary>
    /// Shifts one XYZ point between datums using od's translation dx, dy, dz and, when od.Is7pt is
    /// set, its rotation and scale. oldgeo is copied first and never written, and newgeo must
    /// already have at least three elements. Running the forward branch and then the inverse branch
    /// with the same datum returns the starting point, up to rounding, as long as the inverse
    /// rotation succeeds.
    /// </summary>
    public static void ConverttoNewDatumGeocentric_double(double[] oldgeo, datum od, ref double[] newgeo, bool forward_transform)
        {
            double[] oldgeos = new double[3];
            int icnt;
            for (icnt = 0; icnt < 3; icnt++)
                oldgeos[icnt] = oldgeo[icnt];

            // A rottype of 2 flips the requested direction, so for such a datum forward_transform
            // true runs the subtract-then-inverse-rotate branch.
            if (od.rottype == 2) // reverse
                forward_transform = !forward_transform;

            // Order matters: the forward path rotates and scales about the origin before adding
            // the shift, so the inverse path must remove the shift before un-rotating. If
            // InverseRotateAxes_double reports failure, its result is ignored and the point stays
            // translated but not rotated.
            if (forward_transform)
            {
                // rotate and then translate

                // rotation
                if (od.Is7pt)
                    RotateAxes_double(ref oldgeos, od);

                //translate
                oldgeos[0] += od.dx;
                oldgeos[1] += od.dy;
                oldgeos[2] += od.dz;
            }
            else
            {
                // translate and then rotate
                oldgeos[0] -= od.dx;
                oldgeos[1] -= od.dy;
                oldgeos[2] -= od.dz;
              // rotation
                if (od.Is7pt)
                    InverseRotateAxes_double(ref oldgeos, od);
            }

            // newgeo is written only here, after all work is done on the copy, so oldgeo and
            // newgeo may be the same array.
            for (icnt = 0; icnt < 3; icnt++)
                newgeo[icnt] = oldgeos[icnt];
        }

        /// <summary>
        /// Formats an angle in radians as "degrees,minutes,seconds" using global_gps.ConvertToDMS,
        /// with seconds to seven decimals. The seconds use the current culture, while the heights
        /// and XYZ values below use global.format, so their decimal separators can differ.
        /// </summary>
        public static string GetDMSdisplay(double radangle)
        {
            int ideg, imin;
            double secs;
            global_gps.ConvertToDMS(out ideg,out imin, out secs, radangle, true);
                        
             String disp = ideg.ToString() + "," + imin.ToString() + "," + secs.ToString("F7");
            return disp;
        }

        /// <summary>
        /// Builds one line from e.lat and e.lon in DMS form and e.alt to three decimals.
        /// </summary>
        public static string Getearthcoorddisplay(EarthCoordinate e)
        {
            string slat = GetDMSdisplay(e.lat);
            string slon = GetDMSdisplay(e.lon);
            string salt = e.alt.ToString("F3",global.format);
            string disp = "Lat: " + slat + " Lon: " + slon + " Alt: " + salt;
            return disp;
        }

        /// <summary>
        /// One-line XYZ text, each value to three decimals, formatted with global.format.
        /// </summary>
        public static string GetcoorddisplayXYZ(coord c)
        {
            string x = c.x.ToString("F3",global.format);
            string y = c.y.ToString("F3",global.format);
            string z = c.z.ToString("F3",global.format);
            String disp;

            disp = "X: " + x + " Y: " + y + " Z: " + z;

            return disp;
        }

        /// <summary>
        /// WGS84 to local uses the inverse branch of ConverttoNewDatumGeocentric_double
        /// (forward_transform false), while ConvertLocalToWGS84Geocentric applies the same od in
        /// the forward branch. The _double overload below has the same body.
        /// </summary>
        public static void ConvertWGS84ToLocalGeocentric(coord wgs84geo, datum od, ref coord localgeo)
        {
            double[] wgs84 = new double[3];
            double[] local = new double[3];
            wgs84[0] = wgs84geo.x;
            wgs84[1] = wgs84geo.y;
            wgs84[2] = wgs84geo.z;
            local[0] = 0.0;
            local[1] = 0.0;
            local[2] = 0.0;
            ConverttoNewDatumGeocentric_double(wgs84, od, ref local, false);
            localgeo.x = local[0];
            localgeo.y = local[1];
            localgeo.z = local[2];
        }

        public static void ConvertWGS84ToLocalGeocentric_double(coord wgs84geo, datum od, ref coord localgeo)
        {
            double[] wgs84 = new double[3];
            double[] local = new double[3];
            wgs84[0] = wgs84geo.x;
            wgs84[1] = wgs84geo.y;
            wgs84[2] = wgs84geo.z;
            local[0] = 0.0;
            local[1] = 0.0;
            local[2] = 0.0;
            ConverttoNewDatumGeocentric_double(wgs84, od, ref local, false);
            localgeo.x = local[0];
            localgeo.y = local[1];
            localgeo.z = local[2];
        }

        /// <summary>
        /// Forward branch of the datum shift: rotate and scale when od.Is7pt is set, then add dx,
        /// dy, dz. Same body as the _double overload that follows.
        /// </summary>
        public static void ConvertLocalToWGS84Geocentric(coord localgeo, datum od, ref coord wgs84geo)
        {
            double[] wgs84 = new double[3];
            double[] local = new double[3];
            local[0] = localgeo.x;
            local[1] = localgeo.y;
            local[2] = localgeo.z;
            wgs84[0] = 0.0;
            wgs84[1] = 0.0;
            wgs84[2] = 0.0;
            ConverttoNewDatumGeocentric_double(local, od, ref wgs84, true);
            wgs84geo.x = wgs84[0];
            wgs84geo.y = wgs84[1];
            wgs84geo.z = wgs84[2];
        }

        public static void ConvertLocalToWGS84Geocentric_double(coord localgeo, datum od, ref coord wgs84geo)
        {
            double[] wgs84 = new double[3];
            double[] local = new double[3];
            local[0] = localgeo.x;
            local[1] = localgeo.y;
            local[2] = localgeo.z;
            wgs84[0] = 0.0;
            wgs84[1] = 0.0;
            wgs84[2] = 0.0;
            ConverttoNewDatumGeocentric_double(local, od, ref wgs84, true);
            wgs84geo.x = wgs84[0];
            wgs84geo.y = wgs84[1];
            wgs84geo.z = wgs84[2];
        }

        /// <summary>
        /// Converts WGS84 XYZ to latitude and longitude in radians plus height. Each coordinate is
        /// tested only against the upper bound HUGEVAL: one at or above it returns false and leaves
        /// the outputs untouched, while large negative values pass through.
        /// </summary>
        public static bool GetLatLonAltFromGeocentric(double x, double y, double z, ref double latrad, ref double lonrad, ref double altrad)
        {
            datum d = global_gps.DefineWGS84Ellipsoid();
            double[] pxyz = new double[3];
            double[] pllh = new double[3];

            if (x >= global_gps.HUGEVAL || y >= global_gps.HUGEVAL || z >= global_gps.HUGEVAL)
                return false;

            //We have a valid input
            pxyz[0] = x;
            pxyz[1] = y;
            pxyz[2] = z;

            conv_ecef_lla(pxyz, ref pllh, d);

            latrad = pllh[0];
            lonrad = pllh[1];
            altrad = pllh[2];
            return true;
        }

        /// <summary>
        /// Same conversion on any ellipsoid: a fresh datum gets only a_axis and e_squared, which
        /// are the only fields conv_ecef_lla reads. Results go to earth.latrad, lonrad and altrad.
        /// </summary>
        public static bool GetLatLonAltFromGeocentric(coord c,ref EarthCoordinate earth, double a_axis, double e_squared)
        {
            datum d = new datum();
            double[] pxyz = new double[3];
            double[] pllh = new double[3];

            if (c.x >= global_gps.HUGEVAL || c.y >= global_gps.HUGEVAL || c.z >= global_gps.HUGEVAL)
                return false;

            //We have a valid input
            d.a_axis = a_axis;
            d.e_squared = e_squared;
            pxyz[0] = c.x;
            pxyz[1] = c.y;
            pxyz[2] = c.z;

            conv_ecef_lla(pxyz, ref pllh, d);
            earth.latrad = pllh[0];
            earth.lonrad = pllh[1];
            earth.altrad = pllh[2];

            return true;
        }

        /// <summary>
        /// Uses the ellipsoid from global_gps.DefineWGS84Ellipsoid, with the same guard and outputs
        /// as the overload above.
        /// </summary>
        public static bool GetLatLonAltFromWGS84Geocentric(coord c, ref EarthCoordinate earth)
        {
            datum d = global_gps.DefineWGS84Ellipsoid();
            double[] pxyz = new double[3];
            double[] pllh = new double[3];

            if (c.x >= global_gps.HUGEVAL || c.y >= global_gps.HUGEVAL || c.z >= global_gps.HUGEVAL)
                return false;

            //We have a valid input
            pxyz[0] = c.x;
            pxyz[1] = c.y;
            pxyz[2] = c.z;

            conv_ecef_lla(pxyz, ref pllh, d);
            earth.latrad = pllh[0];
            earth.lonrad = pllh[1];
            earth.altrad = pllh[2];

            return true;
        }

        /// <summary>
        /// Same as GetLatLonAltFromWGS84Geocentric but on global_gps.DefineWGS84Spheroid, so the
        /// spheroidal and ellipsoidal forms share one XYZ.
        /// </summary>
        public static bool GetLatLonAltSpheroidalFromWGS84Geocentric(coord c, ref EarthCoordinate earth)
        {
            datum d = global_gps.DefineWGS84Spheroid();
            double[] pxyz = new double[3];
            double[] pllh = new double[3];

            if (c.x >= global_gps.HUGEVAL || c.y >= global_gps.HUGEVAL || c.z >= global_gps.HUGEVAL)
                return false;

            //We have a valid input
            pxyz[0] = c.x;
            pxyz[1] = c.y;
            pxyz[2] = c.z;

            conv_ecef_lla(pxyz, ref pllh, d);
            earth.latrad = pllh[0];
            earth.lonrad = pllh[1];
            earth.altrad = pllh[2];

            return true;
        }

        /// <summary>
        /// Geodetic to WGS84 XYZ. Latitude must satisfy |lat| ≤ global.PI and longitude |lon| ≤
        /// 2·global.PI, both in radians. Outside that range the method returns false and x, y, z
        /// keep their old values. Height is not limited.
        /// </summary>
        public static bool GetGeocentricFromLatLonAlt(ref double x, ref double y, ref double z,
            double latrad, double lonrad, double altrad)
        {
            datum d = global_gps.DefineWGS84Ellipsoid();
            double[] pxyz = new double[3];
            double[] pllh = new double[3];

            if (Math.Abs(latrad) > global.PI || Math.Abs(lonrad) > 2.0 * global.PI)
                return false;
            
            //We have a valid input
            pllh[0] = latrad;
            pllh[1] = lonrad;
            pllh[2] = altrad;

            conv_lla_ecef(pllh, ref pxyz, d);
            x = pxyz[0];
            y = pxyz[1];
            z = pxyz[2];
            return true;
        }

        /// <summary>
        /// Same conversion on an ellipsoid defined by a_axis and e_squared alone.
        /// </summary>
        public static bool GetGeocentricFromLatLonAlt(ref coord c,EarthCoordinate earth, double a_axis, double e_squared)
        {
            datum d = new datum();
            double[] pxyz = new double[3];
            double[] pllh = new double[3];

            if (Math.Abs(earth.latrad) > global.PI || Math.Abs(earth.lonrad) > 2.0 * global.PI)
                return false;

            //We have a valid input
            d.a_axis = a_axis;
            d.e_squared = e_squared;
            pllh[0] = earth.latrad;
            pllh[1] = earth.lonrad;
            pllh[2] = earth.altrad;

            conv_lla_ecef(pllh, ref pxyz, d);
            c.x = pxyz[0];
            c.y = pxyz[1];
            c.z = pxyz[2];
            return true;
        }

        /// <summary>
        /// WGS84 ellipsoid version for an EarthCoordinate; writes c's fields in place.
        /// </summary>
        public static bool GetGeocentricFromLatLonAltWGS84(ref coord c, EarthCoordinate earth)
        {
            datum d = global_gps.DefineWGS84Ellipsoid();
            double[] pxyz = new double[3];
            double[] pllh = new double[3];

            if (Math.Abs(earth.latrad) > global.PI || Math.Abs(earth.lonrad) > 2.0 * global.PI)
                return false;

            //We have a valid input
            pllh[0] = earth.latrad;
            pllh[1] = earth.lonrad;
            pllh[2] = earth.altrad;

            conv_lla_ecef(pllh, ref pxyz, d);
            c.x = pxyz[0];
            c.y = pxyz[1];
            c.z = pxyz[2];
            return true;
        }

        /// <summary>
        /// Spheroid counterpart, used by Convert_From_WGS84_spheroidal_to_WGS84_ellipsoidal.
        /// </summary>
        public static bool GetGeocentricFromLatLonAltWGS84Spheroidal(ref coord c, EarthCoordinate earth)
        {
            datum d = global_gps.DefineWGS84Spheroid();
            double[] pxyz = new double[3];
            double[] pllh = new double[3];

            if (Math.Abs(earth.latrad) > global.PI || Math.Abs(earth.lonrad) > 2.0 * global.PI)
                return false;

            //We have a valid input
            pllh[0] = earth.latrad;
            pllh[1] = earth.lonrad;
            pllh[2] = earth.altrad;

            conv_lla_ecef(pllh, ref pxyz, d);
            c.x = pxyz[0];
            c.y = pxyz[1];
            c.z = pxyz[2];
            return true;
        }

        /// <summary>
        /// Three steps through XYZ: WGS84 geodetic to XYZ, the WGS84-to-local shift with d, then
        /// XYZ to geodetic on d's ellipsoid. The inner results are not checked and true is
        /// returned. local is reset first, so if the final step rejects its input, local stays at
        /// 0, 0, 0.
        /// </summary>
        public static bool ConvertFromWGS84toLocalDatum(ref EarthCoordinate local ,EarthCoordinate wgs84, datum d)
        {
            coord xyz = new coord();
            coord xyzlocal = new coord();
            local = new EarthCoordinate(0.0, 0.0, 0.0);

            // go to XYZ
            GetGeocentricFromLatLonAltWGS84(ref xyz, wgs84);

            ConvertWGS84ToLocalGeocentric_double(xyz, d, ref xyzlocal);

            // back to local geodetic
            GetLatLonAltFromGeocentric(xyzlocal, ref local, d.a_axis, d.e_squared);
            return true;
        }

        /// <summary>
        /// Reverse chain: geodetic on d's ellipsoid to XYZ, forward shift to WGS84, then WGS84
        /// geodetic. Unlike the method above, wgs84 is not reset, so a rejection in the last step
        /// keeps the caller's value.
        /// </summary>
        public static bool ConvertFromLocalDatumtoWGS84(ref EarthCoordinate wgs84, EarthCoordinate local, datum d)
        {
            coord xyz = new coord();
            coord xyzlocal = new coord();
            GetGeocentricFromLatLonAlt(ref xyzlocal, local, d.a_axis, d.e_squared);

            ConvertLocalToWGS84Geocentric_double(xyzlocal, d, ref xyz);
            GetLatLonAltFromWGS84Geocentric(xyz, ref wgs84);
            return true;
        }

        /// <summary>
        /// Re-expresses a WGS84 ellipsoidal position on the WGS84 spheroid by going to XYZ and back
        /// with the other shape; no datum shift is involved.
        /// </summary>
        public static bool Convert_From_WGS84_ellipsoidal_to_WGS84_spheroidal(ref EarthCoordinate spherical, EarthCoordinate wgs84)
        {
            coord xyz = new coord();
            spherical = new EarthCoordinate(0.0, 0.0, 0.0);

            // convert from wgs84 ellipsoidal to geocentric
            GetGeocentricFromLatLonAltWGS84(ref xyz, wgs84);

            // now convert from WGS84 geocentric to WGS84 spherical
            GetLatLonAltSpheroidalFromWGS84Geocentric(xyz, ref spherical);
            return true;
        }

        /// <summary>
        /// Inverse of the method above: spheroid to XYZ, then XYZ to the ellipsoid.
        /// </summary>
        public static bool Convert_From_WGS84_spheroidal_to_WGS84_ellipsoidal(EarthCoordinate spherical, ref EarthCoordinate wgs84)
        {
            coord xyz = new coord();
            wgs84 = new EarthCoordinate(0.0, 0.0, 0.0);

            // convert from WGS84 spherical to geocentric XYZ
            GetGeocentricFromLatLonAltWGS84Spheroidal(ref xyz, spherical);

            // now convert from XYZ to wgs4 ellipsoidal
            GetLatLonAltFromWGS84Geocentric(xyz, ref wgs84);
            return true;
        }

        /// <summary>
        /// Returns a datum_dynamic, usable wherever a datum is expected, built from seven start
        /// values plus 2000.0 and a matching set of seven rates. How these are combined into dx,
        /// dy, dz, the angles and M is left to datum_dynamic.
        /// </summary>
        public static datum Convert_datum_from_ITRF2005_to_ETRF2000()
        {
            // Apply this transformation to Cartesian coordinates of a point in ITRF2005 to
            // transform them into Cartesian coordinates in ETRF2000 at epoch 2000.0
            datum_start_data start_data = new datum_start_data(
                5.41, 5.02, -5.38,
                0.4, 0.891, 5.39,
                -8.712, 2000.0);

            datum_rates start_rates = new datum_rates(
                -0.02, 0.01, -0.18,
                0.08, 0.081, 0.49,
                -0.792);
            datum_dynamic d = new datum_dynamic(start_data, start_rates);
            return d;
        }

        /// <summary>
        /// Same construction with a different parameter set.
        /// </summary>
        public static datum Convert_datum_from_ITRF2008_to_ETRF2000()
        {
            // Apply this transformation to Cartesian coordinates of a point in ITRF2008 to
            // transform them into Cartesian coordinates in ETRF2000 at epoch 2000.0
            datum_start_data start_data = new datum_start_data(
                5.21, 4.93, -5.85,
                1.34, 0.891, 5.39,
                -8.712, 2000.0);

            datum_rates start_rates = new datum_rates(
                0.01, 0.01, -0.18,
                0.08, 0.081, 0.49,
                -0.792);

            datum_dynamic d = new datum_dynamic(start_data, start_rates);
            return d;
        }

        /// <summary>
        /// Same construction; here the fifth and sixth start values and rates are zero.
        /// </summary>
        public static datum Convert_datum_from_ITRF2008_to_ITRF89()
        {
            // Apply this transformation to Cartesian coordinates of a point in ITRF2008 to
            // transform them into Cartesian coordinates in ITRF89 at epoch 2000.0
            datum_start_data start_data = new datum_start_data(
                2.78, 3.86, -10.12,
                7.31, 0.0, 0.0,
                0.06, 2000.0);

            datum_rates start_rates = new datum_rates(
                0.01, -0.05, -0.32,
                0.09, 0.0, 0.0,
                0.02);

            datum_dynamic d = new datum_dynamic(start_data, start_rates);
            return d;
        }

        /// <summary>
        /// Same construction; the fifth and sixth start values and rates are again zero.
        /// </summary>
        public static datum Convert_datum_from_ITRF2008_to_ITRF2000()
        {
            // Apply this transformation to Cartesian coordinates of a point in ITRF2008 to
            // transform them into Cartesian coordinates in ITRF2000 at epoch 2000.0

            datum_start_data start_data = new datum_start_data(
                -0.19, -0.17, -10.5,
                 1.34, 0.0, 0.0,
                0.0, 2000.0);

            datum_rates start_rates = new datum_rates(
                0.01, 0.01, -0.18,
                0.08, 0.0, 0.0,
                0.0);

            datum_dynamic d = new datum_dynamic(start_data, start_rates);
            return d;
        }

        /// <summary>
        /// The flag goes straight to ConverttoNewDatumGeocentric_double as forward_transform, so
        /// true runs rotate-then-translate and false runs translate-then-inverse-rotate, subject to
        /// the datum's rottype.
        /// </summary>
        public static coord Convert_from_ITRF2005_to_ETRF2000(coord c, bool reverse_transform)
        {
            coord newc = new coord(0.0, 0.0, 0.0);
            double[] ecef = new double[3];
            double[] newecef = new double[3];
            datum d;

            d = Convert_datum_from_ITRF2005_to_ETRF2000();
            ecef[0] = c.x;
            ecef[1] = c.y;
            ecef[2] = c.z;
            ConverttoNewDatumGeocentric_double(ecef, d, ref newecef, reverse_transform);
            newc.x = newecef[0];
            newc.y = newecef[1];
            newc.z = newecef[2];
            return newc;
        }

        /// <summary>
        /// Same wrapper on the ITRF2008-to-ETRF2000 datum; the inner braces only group statements.
        /// </summary>
        public static coord Convert_from_ITRF2008_to_ETRF2000(coord c, bool reverse_transform)
        {
            coord newc = new coord(0.0, 0.0, 0.0);
            double[] ecef = new double[3];
            double[] newecef = new double[3];
            datum d;

            d = Convert_datum_from_ITRF2008_to_ETRF2000();
            {
                ecef[0] = c.x;
                ecef[1] = c.y;
                ecef[2] = c.z;
                ConverttoNewDatumGeocentric_double(ecef, d, ref newecef, reverse_transform);
                newc.x = newecef[0];
                newc.y = newecef[1];
                newc.z = newecef[2];
            }

            return newc;
        }

        /// <summary>
        /// Same wrapper on the ITRF2008-to-ITRF89 datum.
        /// </summary>
        public static coord Convert_from_ITRF2008_to_ITRF89(coord c, bool reverse_transform)
        {
            coord newc = new coord(0.0, 0.0, 0.0);
            double[] ecef = new double[3];
            double[] newecef = new double[3];
            datum d;

            d = Convert_datum_from_ITRF2008_to_ITRF89();
            {
                ecef[0] = c.x;
                ecef[1] = c.y;
                ecef[2] = c.z;
                ConverttoNewDatumGeocentric_double(ecef, d, ref newecef, reverse_transform);
                newc.x = newecef[0];
                newc.y = newecef[1];
                newc.z = newecef[2];
            }

            return newc;
        }

        /// <summary>
        /// Same wrapper on the ITRF2008-to-ITRF2000 datum.
        /// </summary>
        public static coord Convert_from_ITRF2008_to_ITRF2000(coord c, bool reverse_transform)
        {
            coord newc = new coord(0.0, 0.0, 0.0);
            double[] ecef = new double[3];
            double[] newecef = new double[3];
            datum d;
            d = Convert_datum_from_ITRF2008_to_ITRF2000();
            {
                ecef[0] = c.x;
                ecef[1] = c.y;
                ecef[2] = c.z;
                ConverttoNewDatumGeocentric_double(ecef, d, ref newecef, reverse_transform);
                newc.x = newecef[0];
                newc.y = newecef[1];
                newc.z = newecef[2];
            }
            return newc;
        }

        /// <summary>
        /// Converts a sample point and measures how far it moved with global.distancexyz; the
        /// distance stays in the local d and nothing is returned.
        /// </summary>
        public static void check_etrf2000_to_itrf2005()
        {
            coord c = new coord(4398302.216, 704149.9446, 4550154.7287);
            coord c1 = Convert_from_ITRF2005_to_ETRF2000(c, false);
            double d;
            d = global.distancexyz(c, c1);

        }

        /// <summary>
        /// Same check for the ITRF2008-to-ETRF2000 datum with the flag false, which is the inverse
        /// branch.
        /// </summary>
        public static void check_etrf2000_to_itrf2008()
        {
            coord c = new coord(4331291.111, 567554.822, 4633127.01);
            coord c1 = Convert_from_ITRF2008_to_ETRF2000(c, false);
            double d;
            d = global.distancexyz(c, c1);

        }

        /// <summary>
        /// Same check with the flag true, which is the forward branch.
        /// </summary>
        public static void check_itrf2008_to_itrf89()
        {
            coord c = new coord(4331291.111, 567554.822, 4633127.01);
            coord c1 = Convert_from_ITRF2008_to_ITRF89(c, true);
            double d;
            d = global.distancexyz(c, c1);
        }

        /// <summary>
        /// Same check with the flag true for the ITRF2008-to-ITRF2000 datum.
        /// </summary>
        public static void check_itrf2008_to_itrf2000()
        {
            coord c = new coord(4331291.111, 567554.822, 4633127.01);
            coord c1 = Convert_from_ITRF2008_to_ITRF2000(c, true);
            double d;
            d = global.distancexyz(c, c1);

        }

        /// <summary>
        /// Returns x0 − s·R·x0, where R is built from the three arc-second angles and s = 1 +
        /// scale_ppm/10⁶; for scale_ppm −6.096, s = 0.999993904. Since X0 + T + s·R·(X − X0) =
        /// s·R·X + T + (X0 − s·R·X0), this value is the extra translation that lets the rotation
        /// act about the origin instead of the master point.
        /// </summary>
        public static coord molodensky_badekas_compensation(double x0, double y0, double z0, double x_arcsecs, double y_arcsecs, double z_arcsecs, double scale_ppm)
        {
            coord c = new coord(0.0,0.0,0.0);
            coord masterpoint = new coord(x0, y0, z0);
            double[,] rmat = affine.fillmatrix_double(x_arcsecs, y_arcsecs, z_arcsecs);

            // master point = x0,y0,z0;
            double scale_factor = 1.0 + scale_ppm / 1.0E06;
            coord rmatx0 = affine.MatrixMultiply_double(rmat, masterpoint);
            rmatx0.x *= scale_factor;
            rmatx0.y *= scale_factor;
            rmatx0.z *= scale_factor;

            coord diff1 = new coord(masterpoint);
            diff1.x -= rmatx0.x;
            diff1.y -= rmatx0.y;
            diff1.z -= rmatx0.z;

            return diff1;
        }

        /// <summary>
        /// Evaluates the compensation for two parameter sets, the second with opposite angles and
        /// scale about a different master point; the returned coords are discarded.
        /// </summary>
        public static void calculate_macao_7_parameter_compensations()
        {
            molodensky_badekas_compensation(-2361757.652, 5417232.187, 2391453.053, 34.067, -76.126, -32.647, -6.096);
            molodensky_badekas_compensation(-2361554.788, 5417536.177, 2391608.926, -34.079, 76.126, 32.66, 6.096);
        }

    }
}
