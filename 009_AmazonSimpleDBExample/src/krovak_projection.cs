/*
 * Projects latitude and longitude onto an oblique conic grid and back again. The projection
 * constants are derived once, from a datum and from the centre, azimuth and standard-parallel
 * angles. Every constructor ends by calling define_krovak_initial_parameters, which fills A, B,
 * gamma0, t0, n and r0. Southing_and_Westing and gauss_geodetic then share those values. The
 * northing-and-easting form is the southing-and-westing result with x and y negated, and its
 * inverse negates them back before running the same inverse. The static forward and backward
 * helpers build a fresh instance with default parameters for the chosen krovak_type on every call.
 */
using System;

namespace GISRecorder2{
    public class krovak_projection
    {
        /// <summary>
        /// Filled from ferroS by every constructor, but only init adds ferro_rad into lambda0.
        /// </summary>
        double ferro_deg = 0.0;
        double ferro_rad;
        String ferroS = "17 40 0.00 W";      //Local meridian   17 40 00.00



        /// <summary>
        /// Read by the static forward and backward helpers to pick a conversion; the per-type
        /// instance methods ignore it.
        /// </summary>
        public krovak_type ptype = krovak_type.southing_and_westing;



        /// <summary>
        /// Constants derived by define_krovak_initial_parameters; all angles here are in radians,
        /// because they go straight into Math.Sin and Math.Tan.
        /// </summary>
        double A;
        double B;
        double gamma0;
        double t0;
        double n;
        double r0;
        double phiC;
        double lambda0;
        double alphaC;
        double phiP;
        double kP;
        double FE;
        double FN;
        datum drec;

        public krovak_projection(datum drec, double phiC, double lambda0, double alphaC, double phiP, double kP, double FE, double FN)
        {
            // lambda0 is stored as given, without the ferro_rad offset that init applies.
            @global.ConvertDMSAngleToDegrees(ref ferro_deg, ferroS);
            ferro_rad = @global.DegreesToRadians(ferro_deg);

            this.drec = drec;
            this.phiC = phiC;          //Latitude of centre
            this.lambda0 = lambda0;   //Lonlitude of centre
            this.alphaC = alphaC;      //Azimuth of centre (30ˇ 17' 17.303")
            this.phiP = phiP;    //standard latitude
            this.kP = kP;        //constant
            this.FE = FE;      //False easting parameter
            this.FN = FN;      //False northing parameter
            define_krovak_initial_parameters();
        }

        public krovak_projection(double phiC, double lambda0, double alphaC, double phiP, double kP, double FE, double FN)
        {
            @global.ConvertDMSAngleToDegrees(ref ferro_deg, ferroS);
            ferro_rad = @global.DegreesToRadians(ferro_deg);

            this.phiC = phiC;          //Latitude of centre
            this.lambda0 = lambda0;   //Lonlitude of centre
            this.alphaC = alphaC;      //Azimuth of centre (30ˇ 17' 17.303")
            this.phiP = phiP;    //standard latitude
            this.kP = kP;        //constant
            this.FE = FE;      //False easting parameter
            this.FN = FN;      //False northing parameter
            // Without a datum argument, the built-in ellipsoid from krovak_default_datum is used.
            drec = krovak_default_datum();
            define_krovak_initial_parameters();
        }

        public krovak_projection()
        {
            init();
        }

        public krovak_projection(krovak_type ptype)
        {
            this.ptype = ptype;
            init();
        }

        void init()
        {
            @global.ConvertDMSAngleToDegrees(ref ferro_deg, ferroS);
            ferro_rad = @global.DegreesToRadians(ferro_deg);

            String sphiC = "49 30 00 N";
            phiC = @global.ConvertDMSAngleToRadians(sphiC);          //Latitude of centre  49 30 00.00
            // The centre longitude is the 42 30 E angle plus ferro_rad, so the sign that the DMS
            // converter gives the W offset decides the final meridian.
            lambda0 = @global.ConvertDMSAngleToRadians("42 30 00 E") + ferro_rad;   //Lonlitude of centre  42 30 00.00
            alphaC = @global.ConvertDMSAngleToRadians("30 17 17.303 N");      //Azimuth of centre (30ˇ 17' 17.303")
            phiP = @global.ConvertDMSAngleToRadians("78 30 0.0 N");    //standard latitude
            kP = 0.9999;        //constant
            // With zero false offsets, the outputs are the raw cone coordinates.
            FE = 0.0;      //False easting parameter
            FN = 0.0;      //False northing parameter
            drec = krovak_default_datum();
            define_krovak_initial_parameters();
        }

        /// <summary>
        /// krovak_default_datum
        /// </summary>
        private datum krovak_default_datum()
        {
            datum datum = new datum();

            // The shift components are zero; only the ellipsoid shape is set.
            datum.dx = datum.dy = datum.dz = 0.0;

            datum.a_axis = 6377397.155;
            double inv_f = 299.15281280043;
            datum.f = 1 / inv_f;

            // The eccentricity is assigned directly rather than derived from f, and e_squared
            // follows from it.
            datum.e = 0.081696831;
            datum.e_squared = @global.sqr(datum.e);

            datum.a = datum.a_axis;
            // The semi-minor axis comes from the flattening: b = (1 - f) * a.
            datum.b = (1.0 - datum.f) * datum.a;
            return datum;
        }

        /// <summary>
        /// Must run after drec, phiC and phiP are set, since every constant below reads them; the
        /// constructors call it last.
        /// </summary>
        public void define_krovak_initial_parameters()
        {
            // A is the radius of the conformal sphere at the centre latitude.
            A = drec.a * Math.Sqrt(1 - drec.e_squared) / (1 - drec.e_squared * @global.sqr(Math.Sin(phiC)));

            double temp = Math.Pow(Math.Cos(phiC), 4.0);
            // B scales ellipsoid longitudes onto the sphere; gamma0 is the centre latitude on that
            // sphere.
            B = Math.Sqrt(1 + drec.e_squared * temp / (1 - drec.e_squared));
            gamma0 = Math.Asin(Math.Sin(phiC) / B);
            double temp2 = drec.e * B / 2.0;

            // t0 is built in three steps so that the centre latitude maps exactly onto gamma0 in
            // the forward formula.
            t0 = Math.Pow((1 + drec.e * Math.Sin(phiC)) / (1 - drec.e * Math.Sin(phiC)), temp2);
            t0 *= Math.Tan(Math.PI / 4.0 + gamma0 / 2.0);
            t0 /= Math.Pow(Math.Tan(Math.PI / 4.0 + phiC / 2.0), B);

            // With the default phiP of 78 30, n = sin(78.5°) ≈ 0.97992, and r0 = 0.9999 · A /
            // tan(78.5°) ≈ 0.9999 · A / 4.915.
            n = Math.Sin(phiP);
            r0 = kP * A / Math.Tan(phiP);
        }

        /// <summary>
        /// phi and lambda are in radians; ht is passed through unchanged.
        /// </summary>
        public coord Southing_and_Westing(double phi, double lambda, double ht)
        {
            coord baseXAndBaseY;

            try
            {
                // Converts the ellipsoid latitude into a latitude U on the conformal sphere.
                double U = t0 * Math.Pow(Math.Tan(phi / 2.0 + Math.PI / 4.0), B);
                U /= Math.Pow((1 + drec.e * Math.Sin(phi)) / (1 - drec.e * Math.Sin(phi)), drec.e * B / 2.0);
                U = 2.0 * (Math.Atan(U) - Math.PI / 4.0);

                // V is lambda0 minus lambda, so points east of the centre give a negative V.
                double V = B * (lambda0 - lambda);
                // Rotates the sphere about the oblique pole by alphaC, giving cone latitude T and
                // cone longitude D.
                double T = Math.Asin(Math.Cos(alphaC) * Math.Sin(U) + Math.Sin(alphaC) * Math.Cos(U) * Math.Cos(V));
                double D = Math.Asin(Math.Cos(U) * Math.Sin(V) / Math.Cos(T));

                double theta = n * D;
                // r equals r0 where T equals phiP, and shrinks as T grows.
                double r = r0 * Math.Pow(Math.Tan(Math.PI / 4.0 + phiP / 2.0), n) / Math.Pow(Math.Tan(T / 2.0 + Math.PI / 4.0), n);
                double x = r * Math.Cos(theta);
                double y = r * Math.Sin(theta);

                double northing = x + FN;
                double easting = y + FE;

                // coord receives easting first, so .x holds y + FE and .y holds x + FN;
                // gauss_geodetic unpacks the same layout.
                baseXAndBaseY = new coord(easting, northing, ht);
            }
            catch (Exception)
            {
                // Any thrown exception is turned into a zero coordinate. NaN produced by the Math
                // functions is not an exception and passes through instead.
                baseXAndBaseY = new coord(0.0, 0.0, 0.0);
            }

            return baseXAndBaseY;
        }

        public coord Northing_and_Easting(double phi, double lambda, double ht)
        {
            // The negation comes after FE and FN are added, so the offsets flip too: (718584.74,
            // 949227.20) becomes (-718584.74, -949227.20).
            coord t = Southing_and_Westing(phi, lambda, ht);
            return new coord(-t.x, -t.y, t.z);
        }

        EarthCoordinate gauss_geodetic(coord s_and_w)
        {
            EarthCoordinate ec = new EarthCoordinate(0.0, 0.0, 0.0);

            try
            {
                double y = s_and_w.y - FN;
                double x = s_and_w.x - FE;

                double r = Math.Sqrt(@global.sqr(y) + @global.sqr(x));
                // Recovers the cone angle theta. With y == 0 and x > 0, x / y is +infinity and
                // Atan returns pi/2.
                double o = Math.Atan(x / y);
                // This local A is the cone longitude and hides the field A inside the method.
                double A = o / Math.Sin(phiP);
                // Inverts the r formula; after the next two lines, U holds the cone latitude.
                double U = Math.Pow(r0 / r, 1 / n);

                U = Math.Atan(U * Math.Tan((Math.PI / 4.0) + (phiP / 2.0)));
                U = 2.0 * (U - Math.PI / 4.0);

                // Here T and D play the roles of U and V in Southing_and_Westing. That is why
                // lambda0 - D / B undoes V = B(lambda0 - lambda).
                double T = Math.Asin(Math.Cos(alphaC) * Math.Sin(U) - Math.Sin(alphaC) * Math.Cos(U) * Math.Cos(A));
                double D = Math.Asin(Math.Cos(U) * Math.Sin(A) / Math.Cos(T));
                double phi = T;
                double T_accent = Math.Tan((T / 2.0) + Math.PI / 4.0) / t0;
                T_accent = Math.Pow(T_accent, 1 / B);

                // Fixed-point refinement that starts from the sphere latitude T. It runs exactly
                // three passes with no convergence test.
                for(int i=1;i<=3;i++)
                {
                    double temp = (1 + drec.e * Math.Sin(phi)) / (1 - drec.e * Math.Sin(phi));
                    temp = Math.Pow(temp, drec.e / 2.0);
                    phi = 2.0 * (Math.Atan(T_accent * temp) - Math.PI / 4.0);
                }

                double lambda = lambda0 - D / B;
                // Returns degrees, although the forward methods take radians.
                ec = new EarthCoordinate(
                    @global.RadiansToDegrees(phi), @global.RadiansToDegrees(lambda), s_and_w.z);
            }
            catch (Exception)
            {
                ec = new EarthCoordinate(0.0, 0.0, 0.0);
            }

            return ec;
        }

        EarthCoordinate gauss_from_n_and_e(coord n_and_e)
        {
            // Undoes the negation done by Northing_and_Easting.
            coord t = new coord(-n_and_e.x, -n_and_e.y, n_and_e.z);
            return gauss_geodetic(t);

        }

        
        public static void test_transform()
        {
            // Columns: DMS latitude, DMS longitude, altitude, X, Y, Z.
            string[] csvDATA = {
"50 57 08.30000 N,14 34 51.10000 E,460.100,   949227.2003,       718584.7414,       416.8862",
    "50 59 13.50000 N,15 02 10.90000 E,323.030,   949586.7359,       686355.0824,       280.4595",
    "50 19 37.20000 N,12 43 40.20000 E,621.110,   998829.7797,       858430.4300,       575.0872",
    "50 21 10.90000 N,12 28 13.50000 E,589.470,   993031.5407,       876051.7575,       542.9687",
    "50 35 14.10000 N,13 29 39.60000 E,775.320,   978591.8699,       800201.3551,       730.5536",
    "50 26 09.80000 N,13 25 22.20000 E,358.690,   994465.1849,       807722.8338,       313.6031",
    "50 26 50.10000 N,13 20 11.80000 E,457.910,   992314.7827,       813590.9102,       412.6813",
    "50 29 21.10000 N,13 02 09.20000 E,814.160,   984444.3230,       833976.7094,       768.4501",
    "50 25 01.30000 N,12 53 06.40000 E,1027.350,  990706.4027,       845803.0855,       981.3435",
    "50 39 38.30000 N,14 06 27.30000 E,202.520,   976785.7006,       756084.2179,       158.6356"};

            string NS, WE, ALTITUDE, X, Y, Z;
            string[] temp;

            foreach (string csvLine in csvDATA)
            {
                NS="";
                WE="";
                ALTITUDE="";
                X="";
                Y="";
                Z="";

                temp = csvLine.Split(',');

                // Lines with fewer than six comma-separated fields are skipped.
                if (temp.Length >= 6)
                {
                    NS = temp[0].Trim();
                    WE = temp[1].Trim();
                    ALTITUDE = temp[2].Trim();
                    X = temp[3].Trim();
                    Y = temp[4].Trim();
                    Z = temp[5].Trim();

                    double latitudeDegrees = @global.ConvertDMSAngleToDegrees(NS);
                    double longitudeDegrees = @global.ConvertDMSAngleToDegrees(WE);
                    double ele = @global.getdouble(ALTITUDE);
                    double baseY = @global.getdouble(Y);
                    double baseX = @global.getdouble(X);


                    EarthCoordinate ec = new EarthCoordinate(latitudeDegrees, longitudeDegrees, ele);
                    coord t = new coord();
                    // The conversion goes through @global.transform rather than calling this class
                    // directly.
                    @global.transform.from_wgs84_lla_to_enl(ec, ref t);

                    // Column Y is compared with t.x, and column X with t.y.
                    double eErr = baseY-t.x;
                    double nErr = baseX-t.y;

                    double rErr = Math.Sqrt(@global.sqr(eErr) + @global.sqr(nErr));
                }

            }
        }


        public static coord forward(EarthCoordinate ec, krovak_type ptype)
        {
            // Only ptype comes from the caller; every other parameter takes the init defaults.
            krovak_projection kp = new krovak_projection(ptype);
            switch (kp.ptype)
            {
                case krovak_type.southing_and_westing:
                    {
                        // ec.altrad is passed as the height and is not changed.
                        return kp.Southing_and_Westing(ec.latrad, ec.lonrad, ec.altrad);

                    }

                case krovak_type.northing_and_easting:
                    {
                        return kp.Northing_and_Easting(ec.latrad, ec.lonrad, ec.altrad);
                    }

                // Returns a zero coordinate, which cannot be told apart from the exception
                // fallback.
                case krovak_type.modified_northing_and_easting:
                    return new coord(0.0,0.0,0.0);
                default:
                    return new coord(0.0, 0.0, 0.0);
            }
        }

        public static EarthCoordinate backward(coord c, krovak_type ptype)
        {
            // Expects the same coordinate layout that forward produces for the given ptype.
            krovak_projection kp = new krovak_projection(ptype);
            switch (kp.ptype)
            {
                case krovak_type.southing_and_westing:
                    {
                        return kp.gauss_geodetic(c);

                    }

                case krovak_type.northing_and_easting:
                    {
                        return kp.gauss_from_n_and_e(c);
                    }

                case krovak_type.modified_northing_and_easting:
                    return new EarthCoordinate(0.0, 0.0, 0.0);
                default:
                    return new EarthCoordinate(0.0, 0.0, 0.0);
            }
        }
    }
}
