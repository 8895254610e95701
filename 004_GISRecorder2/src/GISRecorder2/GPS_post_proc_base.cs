/*
 * Computes standalone GPS position fixes from broadcast ephemeris, ionospheric coefficients and
 * pseudoranges, then tracks how far each fix lies from a fixed target position. Property setters
 * collect one epoch's inputs and each calls try_solution. Once ionospheric data, geo position,
 * satellites, pseudoranges, smoothing and receiver time are all present, try_solution forwards the
 * reference position and nulls rt, sats, pr, ps and geo_pos, so calculate_solution must run while
 * those are still set. calculate_solution packs the inputs into 32-slot arrays indexed by
 * satellite number minus one, then runs two passes of satellite positioning, clock, ionosphere and
 * troposphere correction and iterative least squares, starting from MY_LAT/MY_LON/MY_ALT. Each
 * accepted fix goes to calc_error, which measures its horizontal distance from the target, raises
 * NewGPSpostprocerrorEvent, updates the form and, after a warm-up, accumulates mean and SD
 * statistics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace GISRecorder2
{
    public class GPS_post_proc_base
    {
        /// <summary>
        /// Reference position in degrees and metres. It is the starting point of each solve and the
        /// target in calc_error, and the EarthCoordinate constructors overwrite it.
        /// </summary>
        double MY_LAT = 51.872805555555560;
        double MY_LON = 0.9527777777777777;
        double MY_ALT = 40.0;
        /// <summary>
        /// Earth rotation rate in rad/s. It rotates satellite positions for the Earth's turn during
        /// signal transit, while Wedot is used inside satpos.
        /// </summary>
        double We = 7.292115E-5;
        double c = 299792458; /* Speed of light (m/s)         */
        double Pi = 3.1415926535898;
        /* Although this is portable code there */
        /* may be arithmetic errors due to the  */
        /* number of significant figures in Pi  */
        double Wedot = 7.2921151467E-5;         /*rad/sec */
        /// <summary>
        /// Gravitational parameter used for the orbital mean motion in satpos.
        /// </summary>
        double mu = 3.986005e14;        /*m^3/sec^2 */
        /// <summary>
        /// Relativistic clock coefficient: F * ecc * sqrt(A) * sin(Ek) gives a correction in
        /// seconds.
        /// </summary>
        double F = -4.442807633e-10;    /*sec/m^(1/2) */
        /// <summary>
        /// Datum offsets, subtracted in XYZ2LLA and added in LLA2XYZ. Because all three are zero,
        /// no shift is applied.
        /// </summary>
        double OS_DX = 0.0;
        double OS_DY = 0.0;
        double OS_DZ = 0.0;
        double a = 6378137; /* earth semi-major axis (m) WGS-84 from NIMA TR8350.2 */
        double b = 6356752.31; /* earth semi-minor axis (m) = a * sqrt(1-e1sqr) */
        /// <summary>
        /// First and second eccentricity squared, derived from a and b in setup; they stay zero
        /// until then.
        /// </summary>
        double e1sqr = 0.0;
        double e2sqr = 0.0;

        /// <summary>
        /// Holds one ephemeris per satellite at slot sv-1; setup fills all 32 slots with null.
        /// Entries persist across epochs and are replaced when a newer one arrives for the same
        /// satellite.
        /// </summary>
        List<gps_ephemeris> ephemeris = new List<gps_ephemeris>(0);
        /// <summary>
        /// Kept across epochs; set_pars_to_null does not clear it.
        /// </summary>
        gps_ionospheric ionospheric = null;
        /// <summary>
        /// Per-epoch inputs, cleared together by set_pars_to_null after try_solution sees a full
        /// set.
        /// </summary>
        gps_receiver_time rt = null;
        gps_satellites sats = null;
        gps_pseudorange pr = null;
        gps_pseudorange_smoothing ps = null;
        gps_pseudorange_delta pd = null; // for velocity calculation
        gps_pseudorange_delta_smoothing pds = null;

        /// <summary>
        /// Optional form that receives each error distance; null when built by the first two
        /// constructors.
        /// </summary>
        GISRecorderMobile.gps_postproc_base ppform = null;
        gps_geo_position geo_pos = null;

        bool ephemeris_change = false;
        bool ionosphere_change = false;

        //stats
        public stats mylat = new stats();
        public stats mylon = new stats();
        public stats myalt = new stats();
        public stats mysats = new stats();

        /// <summary>
        /// gm* accumulate the reference geo_pos values and my* above accumulate this class's own
        /// fixes. Both are fed only after the warm-up in determine_mean_and_sd.
        /// </summary>
        public stats gmlat = new stats();
        public stats gmlon = new stats();
        public stats gmalt = new stats();
        public stats gmsats = new stats();

        /// <summary>
        /// Raised by send_gps_error with the horizontal distance in metres between a fix and the
        /// target.
        /// </summary>
        public delegate void NewGPSpostprocerrorHandler(object sender, NewGPSpostprocerrorArgs fe);
        public event NewGPSpostprocerrorHandler NewGPSpostprocerrorEvent;

        /// <summary>
        /// Cleared at the start of each solve and set only when solve runs out of iterations.
        /// </summary>
        private string errorstring = "";

        /// <summary>
        /// Cleared at the start of stdalone_calc_phase and written to disk by save_output.
        /// </summary>
        List<string> output = new List<string>(0);
        private void add(string line)
        {
        }
        private void add2(string line)
        {
            @global.diagnostic (line);
        }
        /// <summary>
        /// Lists each satellite with its smoothing distance, pairing sats.satno[i] with
        /// ps.distance(i) by list position. It returns silently when ps is missing or the two lists
        /// differ in length. Example line: "(sat no,smoothing (m)): (5,1.234) (12,0.870)".
        /// </summary>
        private void add_smoothing_to_output()
        {
            if (ps == null) return;
            if (ps.ranges.Count != sats.satno.Count) return;
            string line = "(sat no,smoothing (m)):";
            for (int ctr = 0; ctr < ps.ranges.Count; ctr++)
            { // go throuth all the satellites calc smoothing is on that sat
                string str = " (" + sats.satno[ctr].ToString() + "," + ps.distance(ctr).ToString("F3", @global.format) + ")";
                line += str;
            }
            add2(line);
        }
        /// <summary>
        /// Number of fixes folded into the statistics so far.
        /// </summary>
        public int count = 0;
        private int satcount = 0; // number of satellites to compute with
        private int avoid_first = 8; // number of updates we should not use because its still cold

        /// <summary>
        /// Keeps the default reference position declared in the fields.
        /// </summary>
        public GPS_post_proc_base()
        {
            setup();
        }
        /// <summary>
        /// The coordinate's latdeg and londeg become the reference in degrees and altdeg becomes
        /// the reference height.
        /// </summary>
        public GPS_post_proc_base(EarthCoordinate ec)
        {
            setup();
            this.MY_LAT = ec.latdeg;
            this.MY_LON = ec.londeg;
            this.MY_ALT = ec.altdeg;
        }
        public GPS_post_proc_base(EarthCoordinate ec, GISRecorderMobile.gps_postproc_base ppform)
        {
            setup();
            this.MY_LAT = ec.latdeg;
            this.MY_LON = ec.londeg;
            this.MY_ALT = ec.altdeg;
            this.ppform = ppform;
        }
        /// <summary>
        /// With a = 6378137 and b = 6356752.31, e1sqr is about 0.0066944 and e2sqr about 0.0067395.
        /// setup must run before any coordinate conversion.
        /// </summary>
        private void setup()
        {
            e1sqr = (a * a - b * b) / (a * a);
            e2sqr = (a * a - b * b) / (b * b);
            // Pre-sizing to 32 lets the Ephemeris setter assign index sv-1 directly and lets the
            // 32-slot loops index without range checks.
            for (uint x = 0 ; x < 32; x++)
                ephemeris.Add(null);
            mylat = new stats();
            mylon = new stats();
            myalt = new stats();
            mysats = new stats();
            gmlat = new stats();
            gmlon = new stats();
            gmalt = new stats();
            gmsats = new stats();
        }

        // determinant of the 3x3 minor of A without row r and column c (both 1-based)
        double sub(double[,] A, long r, long c)
        {
            // A must be at least 4x4. Rows other than r-1 and columns other than c are copied in
            // order into S. Example: r=1, c=1 keeps 0-based rows 1..3 and columns 1..3.
            double[,] S = new double[3, 3];
            long i, j, i1 = 0, j1;
            for (i = 0; i <= 3; i++)
            {
                if (i != r - 1)
                {
                    i1++;
                    j1 = 0;
                    for (j = 1; j <= 4; j++)
                    {
                        if (j != c)
                        {
                            j1++;
                            S[i1 - 1, j1 - 1] = A[i, j - 1];
                        }
                    }
                }
            }
            // Cofactor expansion of the 3x3 determinant along its first column.
            return (S[0, 0] * (S[1, 1] * S[2, 2] - S[1, 2] * S[2, 1]) + S[1, 0] * (S[2, 1] * S[0, 2] - S[0, 1] * S[2, 2]) + S[2, 0] * (S[0, 1] * S[1, 2] - S[0, 2] * S[1, 1]));
        }


        //  solve ensures that all subsequent matrix equations are solved at the end of these calculations.
        bool solve(double[,] Xs, bool[] SV, double[] P, double[] Xr, ref double Cr)
        {

            // Gauss-Newton least squares for position and clock offset. Xs holds satellite ECEF
            // positions per slot, SV masks the usable slots, and P holds corrected ranges in
            // metres. Xr is the starting position and is updated in place, so the caller sees the
            // final estimate. With fewer than four usable satellites the normal matrix has rank
            // below four.
            errorstring = "";

            Int64 Iter, i, j, k, m;
            // Arrays are indexed by satellite slot. Slots whose SV flag is false are never read,
            // because every accumulation below tests SV.
            double[] PDist = new double[32];
            double[] PrDif = new double[32];	// Matrix C
            double[,] M = new double[32, 4];
            double[] WxE1 = new double[4];
            double[,] A = new double[4, 4];		// Matrix A
            double[,] B = new double[4, 4];		// Matrix A-Inverse
            Int64 p;
            double[] dx = new double[4];
            bool stat = true;

            // The loop ends after six passes, or when the position step |dx|+|dy|+|dz| is under
            // 0.01 m on a non-singular pass. A singular pass leaves Xr unchanged, so the loop runs
            // on to the limit.
            Iter = 0;
            do
            {
                Iter++;						// Increment number of iterations
                for (k = 0; k <= 31; k++)
                {					// Loop through satellite matrix.
                    if (SV[k])
                    {	// Determine satellites usable for fix.
                        // Geometric range from the current position estimate to the satellite.
                        PDist[k] = Math.Sqrt((Xr[0] - Xs[k, 0]) * (Xr[0] - Xs[k, 0])
                                + (Xr[1] - Xs[k, 1]) * (Xr[1] - Xs[k, 1])
                                + (Xr[2] - Xs[k, 2]) * (Xr[2] - Xs[k, 2])); 	// Calculated Distance to Satellite.
                        PrDif[k] = P[k] - PDist[k];		// Calculate pseudorange difference (vector C).
                        for (i = 0; i <= 2; i++)		// Create 4 partial Derivatives per satellite
                        {
                            // Unit vector from satellite to receiver. Together with -1 for the
                            // clock column it forms one row of the linearised design matrix.
                            M[k, i] = (Xr[i] - Xs[k, i]) / PDist[k]; // using trigonometry.
                        }
                        M[k, 3] = -1;			// (Matrix H)
                    }
                }

                // WxE1 = H-transposed times the range residuals.
                for (i = 0; i <= 3; i++)		// Matrix H-Transposed Step 1.
                {
                    WxE1[i] = 0;
                    for (k = 0; k <= 31; k++)
                    {
                        if (SV[k]) WxE1[i] = WxE1[i] + M[k, i] * PrDif[k];
                    }
                }

                // A = H-transposed times H, the 4x4 normal matrix.
                for (i = 0; i <= 3; i++)
                {
                    for (j = 0; j <= 3; j++)
                    {
                        A[i, j] = 0;
                        for (k = 0; k <= 31; k++)
                        {
                            if (SV[k])
                            {
                                A[i, j] = A[i, j] + M[k, i] * M[k, j];
                            }
                        }
                    } // Utilize matrix multiplication to reach 4 new formulas with A. H-Transposed x H.
                }
                // Determinant by cofactor expansion down the first column. Only an exact zero is
                // treated as singular.
                double Matinv = (A[0, 0] * sub(A, 1, 1) - A[1, 0] * sub(A, 2, 1) + A[2, 0] * sub(A, 3, 1) - A[3, 0] * sub(A, 4, 1)); // Get Determinant.
                if (Matinv == 0)
                {
                    stat = false;		// singular matrix, no solution this iteration
                }
                else
                {
                    stat = true;
                    for (i = 1; i <= 4; i++)
                    {	//Inversion of A Matrix is accomplished through cofactor matrix through loop.
                        for (j = 1; j <= 4; j++)
                        {
                            // Cofactor sign (-1)^(i+j); for example i=1, j=2 gives p=3 and m=-1.
                            // Taking sub(A, j, i) transposes the cofactors, so B is the adjugate
                            // divided by the determinant, which is the inverse of A.
                            p = i + j;
                            if ((p & 1) != 0)
                                m = -1;
                            else
                                m = 1;
                            B[i - 1, j - 1] = m * sub(A, j, i) / Matinv;
                        }
                    }
                    // dx = inverse(A) * WxE1. dx[0..2] is the position step in metres and dx[3]
                    // the clock term in metres.
                    for (i = 0; i <= 3; i++)
                    {		// Build dx[] (Change in Displacement) Matrix.
                        dx[i] = 0;
                        for (j = 0; j <= 3; j++)
                        {
                            dx[i] = dx[i] + B[i, j] * WxE1[j];
                        } 	//Utilize Matrix Multiplication using B = H-Transposed x H inverse  x  L=H-Transposed
                    }
                    // Only the position is accumulated; the clock term is not carried into Xr.
                    for (i = 0; i <= 2; i++)
                    {		// Convert dx[] into actual displacement in x,y,z.
                        Xr[i] = Xr[i] + dx[i];
                    }
                }
            } while (!(Iter == 6 || Math.Abs(dx[0]) + Math.Abs(dx[1]) + Math.Abs(dx[2]) < .01 && stat == true)); // Re-Iterate until limit of iterations or dxyz < 1cm.

            // Cr receives only the clock term from the final iteration.
            Cr = dx[3]; // Assign to reference pointer: Change in Clock Bias as well
            // Reaching six iterations counts as failure, whatever the size of the last step.
            if (Iter == 6)
            {
                errorstring = "solve iterations : " + Iter.ToString();
                stat = false;
            }
            else
            {
                add("Iterations used: " + Iter.ToString());
            }
            return stat;
        }

        //satpos calculates satellite position.
        void satpos(double[] eph, double Ttr, ref double Trel, double[] X)
        {
            // Computes a satellite's Earth-fixed position X at transmit time Ttr from the 16-value
            // row laid out by stdalone_input_phase_from_epoch, and returns the relativistic clock
            // term in Trel.
            double A, n, n0, Mk, Ek;
            /* Unpack orbital ephemeris */
            double crs = eph[0];
            // Values multiplied by Math.PI are broadcast in semicircles and become radians.
            double deln = eph[1] * Math.PI;
            double m0 = eph[2] * Math.PI;
            double cuc = eph[3];
            double ecc = eph[4];
            double cus = eph[5];
            // eph[6] is the square root of the semi-major axis, so squaring it gives A in metres.
            A = eph[6] * eph[6];
            double toe = eph[7];
            double cic = eph[8];
            double omega0 = eph[9] * Math.PI;
            double cis = eph[10];
            double inc0 = eph[11] * Math.PI;
            double crc = eph[12];
            double argPer = eph[13] * Math.PI;
            double omegaDot = eph[14] * Math.PI;
            double incDot = eph[15] * Math.PI;

            // Keeps t within half a week (±302400 s) across a week rollover. Example: Ttr=10 and
            // toe=597600 give t=-597590, and adding 604800 makes it 7210.
            double t = Ttr - toe;
            if (t > 302400) t -= 604800;
            if (t < -302400) t += 604800;

            // Mean motion is sqrt(mu/A^3), corrected by deln.
            n0 = Math.Sqrt(mu / (A * A * A));
            n = n0 + deln;
            Mk = m0 + n * t;
            Ek = Mk;
            double Ek0;
            /* Compute eccentric anomaly */
            do
            {
                // Fixed-point iteration of Kepler's equation E = M + e sin E until the change
                // falls below 1e-8 rad. For near-circular orbits this converges in a few steps.
                Ek0 = Ek;
                Ek = Mk + ecc * Math.Sin(Ek);
            }
            while (Math.Abs(Ek - Ek0) >= 1e-8);

            // Sine and cosine forms of the true anomaly; Atan2 resolves the quadrant.
            double Vk = Math.Sqrt(1 - ecc * ecc) * Math.Sin(Ek) / (1 - ecc * Math.Cos(Ek));
            double Vk0 = (Math.Cos(Ek) - ecc) / (1 - ecc * Math.Cos(Ek));
            double Fk = Math.Atan2(Vk, Vk0);
            double Phik = Fk + argPer;

            // Second-harmonic corrections to the argument of latitude, the radius and the
            // inclination.
            double deltauk = cuc * Math.Cos(2 * Phik) + cus * Math.Sin(2 * Phik);
            double deltark = crc * Math.Cos(2 * Phik) + crs * Math.Sin(2 * Phik);
            double deltaik = cic * Math.Cos(2 * Phik) + cis * Math.Sin(2 * Phik);

            Phik += deltauk;
            double rko = A * (1 - ecc * Math.Cos(Ek)) + deltark;
            double ikk = inc0 + incDot * t + deltaik;

            /* Satellite coordinates in orbital plane */
            double xp0 = rko * Math.Cos(Phik);
            double yp0 = rko * Math.Sin(Phik);

            // The node longitude has Earth rotation removed, so the result is in the Earth-fixed
            // frame at time Ttr.
            double Omk = omega0 + (omegaDot - Wedot) * t - Wedot * toe;

            // Rotates the orbital-plane coordinates into ECEF.
            X[0] = xp0 * Math.Cos(Omk) - yp0 * Math.Cos(ikk) * Math.Sin(Omk);
            X[1] = xp0 * Math.Sin(Omk) + yp0 * Math.Cos(ikk) * Math.Cos(Omk);
            X[2] = yp0 * Math.Sin(ikk);

            /* Compute relitavistic correction */
            Trel = F * ecc * eph[6] * Math.Sin(Ek); // sqrt(A) not A
        }

       //XYZ2LLA calculates Latitude, Longitude and Altitude from ECEF.
        void XYZ2LLA(double[] Xi0, double[] Xo)
        {
            // Converts ECEF metres to geodetic latitude and longitude in radians and height in
            // metres, using a closed-form approximation through the auxiliary angle Th_e. Xi0 is
            // left unchanged and Xo is overwritten.
            double rho, Th_e, stheta, ctheta;
            double[] Xi = new double[3];

            Xi[0] = Xi0[0] - OS_DX;
            Xi[1] = Xi0[1] - OS_DY;
            Xi[2] = Xi0[2] - OS_DZ;

            rho = Math.Sqrt(Xi[0] * Xi[0] + Xi[1] * Xi[1]); //equuivalent to sqrt(pow(Xi[0],2)+pow(Xi[1],2))
            // Th_e approximates the parametric latitude; it feeds the single-step latitude formula
            // below.
            Th_e = Math.Atan(Xi[2] * a / (rho * b));
            stheta = Math.Sin(Th_e);
            ctheta = Math.Cos(Th_e);
            Xo[0] = Math.Atan((Xi[2] + e2sqr * b * stheta * stheta * stheta) / (rho - e1sqr * a * ctheta * ctheta * ctheta));
            if (Xi[0] == 0) Xo[1] = (Xi[1] < 0) ? -(Math.PI / 2) : (Math.PI / 2);
            else Xo[1] = Math.Atan2(Xi[1], Xi[0]); // atan of 0 / 0 = 0/0... its indeterminate form.
            // N is the prime-vertical radius. The height is the distance along the normal,
            // rho/cos(lat), minus N.
            double N = a / Math.Sqrt(1 - e1sqr * Math.Sin(Xo[0]) * Math.Sin(Xo[0]));
            Xo[2] = (rho / Math.Cos(Xo[0])) - N; // may be undefined for cos = 0
        }

        //LLA2XYZ calculates ECEF from Lat, Lon, and Alt.
        void LLA2XYZ(double[] Xi, double[] Xo)
        {
            // Inputs are latitude and longitude in radians and height in metres. Example: 0, 0, 0
            // gives N = a and Xo = (6378137, 0, 0).
            double N = a / Math.Sqrt(1 - e1sqr * Math.Sin(Xi[0]) * Math.Sin(Xi[0]));
            Xo[0] = (N + Xi[2]) * Math.Cos(Xi[0]) * Math.Cos(Xi[1]);
            Xo[1] = (N + Xi[2]) * Math.Cos(Xi[0]) * Math.Sin(Xi[1]);
            Xo[2] = (N * (1 - e1sqr) + Xi[2]) * Math.Sin(Xi[0]);	

            Xo[0] += OS_DX;
            Xo[1] += OS_DY;
            Xo[2] += OS_DZ;
        }



        void calcAzEl(double[] Xs, double[] Xu, ref double Az, ref double El, ref bool stat)
        {
            // Xs is the satellite and Xu the user in ECEF; Az and El are returned in radians. stat
            // is false when the user lies on the z axis, where the local frame is undefined.
            double r, p, setag, S, D;
            double[,] U = new double[3, 3];
            Int64 j, i;
            double[] rho = new double[3];

            S = Xu[0];
            D = Xu[1];
            r = Xu[2]; // originally labeled r

            p = Math.Sqrt(S * S + D * D); // may be undefined

            if (p == 0) stat = false; else stat = true; // will return result for implied case of zero error on out of bounds
            if (!stat) return;
            setag = Math.Sqrt(S * S + D * D + r * r);

            // Rows of U are local east, north and up, where up is the unit vector from the Earth's
            // centre. rho = U * (Xs - Xu) gives the satellite's local components.
            U[0, 0] = -(D / p);	//!= 0, verified by earlier if statement.
            U[0, 1] = (S / p);	//!= 0, verified by earlier if statement. Note U[0][2]=0 for while statements
            U[0, 2] = 0;

            U[1, 0] = -(S * r / (p * setag));  //may be undefined
            U[1, 1] = -(D * r / (p * setag)); //may be undefined
            U[1, 2] = p / setag;
            U[2, 0] = S / setag;
            U[2, 1] = D / setag;
            U[2, 2] = r / setag;

            for (j = 0; j <= 2; j++)
            {
                rho[j] = 0;
                for (i = 0; i <= 2; i++)
                {
                    rho[j] = rho[j] + (Xs[i] - Xu[i]) * U[j, i];
                }
            }

            // D_tmp is the sine of the elevation, so the Atan form below equals Asin. The value 1
            // is handled separately to avoid dividing by zero.
            double D_tmp = rho[2] / Math.Sqrt(rho[0] * rho[0] + rho[1] * rho[1] + rho[2] * rho[2]);

            if (D_tmp == 1) El = (Math.PI / 2); else El = Math.Atan(D_tmp / Math.Sqrt(1 - D_tmp * D_tmp));

            // Azimuth runs clockwise from north over 0 to 2π. Example: rho[0]=-1, rho[1]=1 gives
            // -π/4+2π = 7π/4 (315°); rho[0]=1, rho[1]=-1 gives -π/4+π = 3π/4 (135°).
            if (rho[1] == 0 && rho[0] > 0) Az = (Math.PI / 2);
            else if (rho[1] == 0 && rho[0] < 0) Az = (3 * Math.PI / 2);
            else
            {
                Az = Math.Atan(rho[0] / rho[1]);
                if (rho[1] < 0) Az = Az + Math.PI;
                else if (rho[1] > 0 && rho[0] < 0) Az = Az + 2 * Math.PI; /* Adjust Output to a O - 360 Output Range */
            }
        }

        //Optional Ionospheric Calculation functions.
        void ionocorr(double[] ion, double Latu, double Lonu, double Az, double El, double Ttr, ref double dTiono)
        {
            // Broadcast eight-coefficient ionospheric model. Position and angles come in as
            // radians and Ttr as seconds; dTiono is returned in seconds, and the caller multiplies
            // it by c.
            double psi, phiu, psi1, per, amp, x;
            double ALPHA0 = ion[0];
            double ALPHA1 = ion[1];
            double ALPHA2 = ion[2];
            double ALPHA3 = ion[3];
            double BETA0 = ion[4];
            double BETA1 = ion[5];
            double BETA2 = ion[6];
            double BETA3 = ion[7];

            // The model works in semicircles, so each angle is divided by π.
            Latu = Latu / Math.PI;
            Lonu = Lonu / Math.PI;
            Az = Az / Math.PI;
            El = El / Math.PI;

            // Earth-centred angle between the user and the ionospheric pierce point, in
            // semicircles.
            psi = .0137 / (El + .11) - .022;

            phiu = Latu + psi * Math.Cos(Az * Math.PI);
            // Pierce-point latitude is clamped to ±0.416 semicircles.
            if (phiu > .416) phiu = .416;
            else if (phiu < -.416) phiu = -.416;

            psi1 = Lonu + psi * Math.Sin(Az * Math.PI) / Math.Cos(phiu * Math.PI);

            // Geomagnetic latitude of the pierce point.
            double Latm = phiu + .064 * Math.Cos((psi1 - 1.617) * Math.PI);

            // Local time at the pierce point, at 43200 s per semicircle of longitude. C# % keeps
            // the sign, hence the fix-up: -100 becomes 86300.
            double Tt = 43200 * psi1 + Ttr;

            Tt = Tt % 86400;
            if (Tt < 0) Tt += 86400;

            // Obliquity factor; it grows as elevation falls.
            double F = 1 + 16 * (.53 - El) * (.53 - El) * (.53 - El);

            per = BETA0 + BETA1 * Latm + BETA2 * Latm * Latm + BETA3 * Latm * Latm * Latm;
            // Floors for the model: the period is at least 72000 s and the amplitude at least
            // zero.
            if (per < 72000) per = 72000;

            x = 2 * Math.PI * (Tt - 50400) / per;

            amp = ALPHA0 + ALPHA1 * Latm + ALPHA2 * Latm * Latm + ALPHA3 * Latm * Latm * Latm;
            if (amp < 0) amp = 0.0;

            // Outside |x| < 1.57 only the constant 5 ns night-time term applies. Otherwise the
            // cosine is replaced by its four-term series.
            if (Math.Abs(x) >= 1.57)
                dTiono = F * 5.0E-9;
            else
                dTiono = F * (5.0E-9 + amp * (1 - x * x / 2 + x * x * x * x / 24));
        }

        //Self-explanitory functions.
        List<string> data_from_key(string key, List<string> completelist)
        {
            // Finds the first line starting with key and collects the lines after it while each
            // one's first space-separated token parses as a double. Example: ["EPH", "1.0 2", "3
            // 4", "END"] returns the two numeric lines. A blank line or the end of the list stops
            // collection; a missing key gives an empty list.
            List<string> retlist = new List<string>();

            int i = -1;
            for (int ctr = 0; ctr < completelist.Count; ctr++)
            {
                if (completelist[ctr].StartsWith(key))
                {
                    i = ctr;
                    break;
                }
            }
            if (i >= 0)
            {
                i++; // move to the first valid number

                bool test = true;
                do
                {
                    if (i < completelist.Count)
                    {
                        string[] aarr = completelist[i].Split(new Char[] { ' ' });
                        if (aarr.Length > 0)
                        {
                            try
                            {
                                // check to see if this is valid input
                                aarr[0].Trim();
                                // double.Parse uses the current culture and throws on a
                                // non-number, which is the stop signal.
                                double d = double.Parse(aarr[0]);// if so then we will add it...
                                retlist.Add(completelist[i]);
                                test = true;
                            }
                            catch
                            {
                                test = false;
                            }
                        }
                    }
                    i++;
                } while (test && i < completelist.Count);
            }
            return retlist;
        }
        double get_double(List<string> vals, int index)
        {
            // Returns NaN for an out-of-range index or unparsable text.
            if (index < 0 || index >= vals.Count) return double.NaN;
            if (!@global.isvaliddouble(vals[index])) return double.NaN;
            return @global.getdouble(vals[index]);

        }
        double get_double(string vals)
        {
            if (!@global.isvaliddouble(vals)) return double.NaN;
            return @global.getdouble(vals);
        }
        int get_int(string vals)
        {
            // int.MinValue marks an unparsable value.
            if (!@global.isvalidint(vals)) return int.MinValue;
            return @global.getint (vals);
        }
        // for the API for displaying values
        public bool prime_variables(List<string> input)
        {
           
            // Returns true without reading input.
            return true;
        }

        void set_pars_to_null()
        {
            // Forces the next epoch to supply a full set of receiver time, satellites,
            // pseudoranges, smoothing and geo position again.
            rt = null;
            sats = null;
            pr = null;
            ps = null;
            //pd, pds should not be null
            geo_pos = null;
        }
        void save_emphemerides_gps()
        {
            // Calls save on each satellite slot that holds an ephemeris.
            for (int x = 0; x < 32; x++)
                if (ephemeris[x] != null)
                    ephemeris[x].save();
        }
        bool reform_pseudoranges()
        {
            // Hands the smoothing data, which may be null, to the pseudoranges. It returns false
            // only when pr is null, and calculate_solution ignores the result.
            if (pr != null)
            {
                pr.Add_smoothing(ps);
                return true;
            }
            else
                return false;
        }

        public bool save_epoch()
        {
            // Returns true without doing anything further.
            return true;
        }
        public bool calculate_solution()
        {
            // Needs sats, pr, rt and ionospheric to be set. solve has four unknowns, so it needs
            // four or more satellites with ephemeris to get a non-singular matrix.
            if (sats.satno.Count < 3)
            {
                add2("Too few satellites: " + sats.satno.Count.ToString());
                return false;
            }
            reform_pseudoranges();
            // Ranges are matched to satellite numbers by list position later, so the two counts
            // must agree.
            if (pr.ranges.Count!=sats.satno.Count )
            {
                add2("Satellite number (" + sats.satno.Count.ToString() + ") does not match pseudoranges available: (" + pr.ranges.Count.ToString()+ ")");
                return false;
            }
            add_smoothing_to_output(); // do smoothing diagnostics

            // input variables
            double[,] eph = null;
            double[,] clk = null;
            double[] ion = null;
            bool[] SV = null;
            double[] Xlla = null; double Trc = 0;
            double[] Praw = null;

            // Arrays come back through ref parameters. The calculation's own result is not passed
            // on, so true means only that the inputs were accepted.
            stdalone_input_phase_from_epoch(ref Xlla, ref Trc, ref SV, ref eph, ref clk, ref ion, ref Praw);
            stdalone_calc_phase(Xlla, Trc, SV, eph, clk, ion, Praw);

            return true;
        }
        public gps_ionospheric Ionospheric
        {
            set
            {
                // Kept across epochs and used for every later fix.
                ionospheric = value;
                ionosphere_change = true;
                try_solution();
            }
        }
        public gps_ephemeris Ephemeris
        {
            set
            {
                // A satellite number outside 1..32 is not stored, but the change flag is still set
                // and try_solution still runs.
                int sv = value.sv;
                if (sv >= 1 && sv <= 32) ephemeris[sv-1] = value;
                ephemeris_change = true;
                try_solution();
            }
        }
        public gps_pseudorange pseudorange
        {
            set
            {
                // This setter and the ones below each call try_solution, so the last of the
                // required inputs to arrive triggers it.
                pr = value;
                try_solution();
            }
        }
        public gps_pseudorange_smoothing pseudorange_smoothing
        {
            set
            {
                ps = value;
                try_solution();
            }
        }
        public gps_pseudorange_delta pseudorange_delta
        {
            set
            {
                pd = value;
                try_solution();
            }
        }
        public gps_pseudorange_delta_smoothing pseudorange_delta_smoothing
        {
            set
            {
                pds = value;
                try_solution();
            }
        }
        public gps_receiver_time receiver_time
        {
            set
            {
                rt = value;
                try_solution();
            }
        }
        public gps_satellites satellites
        {
            set
            {
                sats = value;
                try_solution();
            }
        }
        public gps_geo_position geo_position
        {
            set
            {
                // This setter does not call try_solution, so geo_pos must arrive before the last
                // triggering setter of an epoch.
                geo_pos = value;
            }
        }

        // test the reference poistion..
        public bool reference_position()
        {
            // Stamps the reference coordinate with the epoch's satellite count and passes it to
            // @global.gps_used.send_gps_pos.
            if (geo_pos == null || sats == null) return false;
            geo_pos.ec.Sats = sats.satno.Count;


            // have to get target/owntrack gps here for post_processing
            @global.gps_used.send_gps_pos(geo_pos.ec);
            return true;
        }


        public void send_gps_error(double distxy)
        {
            // Without subscribers, nothing is raised.
            NewGPSpostprocerrorArgs gea = new NewGPSpostprocerrorArgs(distxy);
            if (NewGPSpostprocerrorEvent != null) NewGPSpostprocerrorEvent(this, gea);
        }

        bool try_solution()
        {
            // The ephemeris test checks the 32-slot list, which exists from construction.
            // Satellites lacking an ephemeris are dropped later in
            // stdalone_input_phase_from_epoch.
            if (ionospheric == null || ephemeris == null)
                return false;
            if (geo_pos == null || sats == null)
                return false;
            if (pr == null || ps == null || rt==null)
                return false;
            reference_position();
            // we can save the epoch
            if (@global.bw != null)
            {
                save_epoch();
            }
            // Ionospheric data, ephemerides, pd and pds are kept; the per-epoch inputs are
            // cleared.
            set_pars_to_null();

            return true;
        }

        // automated procedures
        public bool stdalone_input_phase_from_epoch(ref double[] Xlla, ref double Trc, ref bool[] SV, ref double[,] eph,
            ref double[,] clk, ref double [] ion, ref double [] Praw)
        {
            // Time of week in milliseconds becomes seconds: 345600000 gives 345600.
            Trc = rt.tow / 1000.0;
            ion = new double[8];
            ion[0] = ionospheric.alpha0;
            ion[1] = ionospheric.alpha1;
            ion[2] = ionospheric.alpha2;
            ion[3] = ionospheric.alpha3;
            ion[4] = ionospheric.beta0;
            ion[5] = ionospheric.beta1;
            ion[6] = ionospheric.beta2;
            ion[7] = ionospheric.beta3;

            satcount = 0;
            SV = new bool[32];
            Praw = new double[32];
            // Every slot starts unused, so satellites from an earlier epoch can't leak in.
            for (int x = 0; x < 32; x++)
            {
                SV[x] = false;
                Praw[x] = 0.0;
            }
            // get all the raw ranges here..
            for (int ctr = 0; ctr < sats.satno.Count ; ctr++)
            {
                // Satellite numbers are 1-based. A number outside 1 to 32, such as an augmentation
                // satellite's, has no GPS slot and is left out. A duplicate number overwrites the
                // earlier range.
                int n = sats.satno[ctr];
                n--;
                if (n < 0 || n >= 32) continue;
                SV[n] = true;
                Praw[n] = pr.ranges[ctr];
                satcount++;
            }

            eph = new double[32, 16];
            clk = new double[32, 5];
            // The row comes from ephemeris[x].sv - 1. Because the setter stores at sv-1, that row
            // equals x.
            for (int x = 0; x < 32; x++)
            {
                if (ephemeris[x] != null)
                {
                    int n = ephemeris[x].sv;
                    n--;

                    eph[n, 0] = ephemeris[x].crs;
                    eph[n, 1] = ephemeris[x].deln;
                    eph[n, 2] = ephemeris[x].m0;
                    eph[n, 3] = ephemeris[x].cuc;
                    eph[n, 4] = ephemeris[x].ecc;

                    eph[n, 5] = ephemeris[x].cus;
                    eph[n, 6] = ephemeris[x].rootA;
                    
                    eph[n, 7] = ephemeris[x].toe;
                    eph[n, 8] = ephemeris[x].cic;
                    eph[n, 9] = ephemeris[x].omega0;

                    eph[n, 10] = ephemeris[x].cis;
                    eph[n, 11] = ephemeris[x].inc0;
                    eph[n, 12] = ephemeris[x].crc;
                    eph[n, 13] = ephemeris[x].argPer;
                    eph[n, 14] = ephemeris[x].omegaDot;

                    eph[n, 15] = ephemeris[x].incDot;

                    // Clock row layout: 0 tgd, 1 toc, 2 af2, 3 af1, 4 af0, read by the clock
                    // polynomial in stdalone_calc_phase.
                    clk[n, 0] = ephemeris[x].tgd;
                    clk[n, 1] = ephemeris[x].toc;
                    clk[n, 2] = ephemeris[x].af2;
                    clk[n, 3] = ephemeris[x].af1;
                    clk[n, 4] = ephemeris[x].af0;

                }

            }

            // Satellites with a range but no ephemeris are dropped, leaving satcount equal to the
            // number actually used.
            for (int x = 0; x < 32; x++)
            {
                if (ephemeris[x] == null)
                {
                    // find all the cvalues of SV set to true, but with no good ephemeris
                    if (SV[x])
                    {
                        SV[x] = false;
                        satcount--;
                    }
                }
            }

            // Degrees and metres. stdalone_calc_phase converts this same array to radians in
            // place.
            Xlla = new double[3];
            Xlla[0] = MY_LAT;						//degree Latitude
            Xlla[1] = MY_LON;						//degree Longitude
            Xlla[2] = MY_ALT;						//unit: meters

            return true;
        }
        public bool stdalone_calc_phase(double[] Xlla, double Trc, bool[] SV, double[,] eph, double[,] clk, double[] ion, double [] Praw)
        {
            // start by clearing the output
            output.Clear();
            bool stat;
            double[] pos = new double[3];
            double Tr, Ts, Trel, Az, ELv, Cr, earth_round_corr, tmp, Tc, Iono, tropospheric, iono_latitude, iono_longitude;
            double[] Pm = new double[32];
            double[,] St = new double[32, 3];
            double[] Pp = new double[32];
            double[] Xr_ub_pos = new double[3];
            double[] usrsat;

            // The caller's array is changed in place; the height stays in metres.
            Xlla[0] = Xlla[0] * Math.PI / 180.0;
            Xlla[1] = Xlla[1] * Math.PI / 180.0;
            LLA2XYZ(Xlla, Xr_ub_pos);
            add("PASS 1");
            for (uint j = 1; j <= 32; j++)
            {
                if (SV[j-1])
                {
                    // Pass one uses a fixed transit time. Tr is the transmit time that satpos
                    // needs.
                    Ts = 0.075;
                    Tr = Trc - Ts;
                    double[] e = new double[16];
                    for (int k = 0; k < 16; k++)
                        e[k]=eph[j-1,k];
                    Trel = 0;
                    satpos(e, Tr, ref Trel, pos);
                    // Rotates the satellite position about the z axis by We*Ts, the angle the
                    // Earth turns during transit.
                    earth_round_corr = Ts * We;
                    St[j-1, 0] = pos[0] * Math.Cos((earth_round_corr)) + pos[1] * Math.Sin((earth_round_corr));
                    St[j-1, 1] = pos[1] * Math.Cos((earth_round_corr)) - pos[0] * Math.Sin((earth_round_corr));
                    St[j-1, 2] = pos[2];
                    add("SV     : " + j.ToString () + "," + St[j-1,0].ToString () + "," + St[j-1,1] + "," + St[j-1,2]);
                            
                    usrsat = new double[3];
                    for (int k = 0; k < 3; k++)
                        usrsat[k] = St[j-1, k];
                    ELv = 0;
                    Az = 0;
                    stat = false;
					
                    calcAzEl(usrsat,Xr_ub_pos,ref Az, ref ELv, ref stat);
                    if (!stat)
                    {
                        add("Error in calcAzEl - check input data");
                        return false;
                    }
                    
                    add("Az, El : " + j.ToString () + "," + (Az * 180.0 / Math.PI).ToString () + "," + (ELv * 180.0 / Math.PI).ToString ());
                    // Satellite clock offset af0 + af1*dt + af2*dt^2 with dt = Tr - toc, plus the
                    // relativistic term, minus tgd. Example: af0=1e-5 s with the other terms zero
                    // adds about 2998 m.
                    tmp = clk[j-1, 4] + (clk[j-1, 3] * (Tr - clk[j-1, 1])) + (clk[j-1, 2] * (Tr - clk[j-1, 1]) * (Tr - clk[j-1, 1]));
                    Tc = tmp + Trel - clk[j-1, 0];
                    iono_latitude = Xlla[0];
                    iono_longitude = Xlla[1];
                    Iono = 0;
                    ionocorr(ion, iono_latitude, iono_longitude, Az, ELv, Tr, ref Iono);
                    // Tropospheric delay in metres. At 90° elevation it is about 2.312+0.084 =
                    // 2.396 m, and it grows as elevation falls.
                    tropospheric = 2.312 / Math.Sin(Math.Sqrt(ELv * ELv + 0.001904)) + 0.084 / Math.Sin(Math.Sqrt(ELv * ELv + 0.0006854));
                    add("Corr   : " + j.ToString () + "," +  (Tc * c).ToString () + "," + ( Iono * c).ToString () + "," + tropospheric.ToString ());
                            
                    // Corrected range = raw range plus satellite clock, minus ionosphere and
                    // troposphere.
                    Pm[j-1] = Praw[j-1] + (Tc * c) - (Iono * c) - tropospheric;
                }		
            }
            Cr=0;
            // Starts from the reference position; Xr_ub_pos holds the pass-one fix afterwards.
            stat = solve(St, SV, Pm, Xr_ub_pos, ref Cr);
            if (!stat)
            {
                add("*********************************");
                // Dumps each used satellite's position and corrected range to help trace a failed
                // solve.
                for (int j = 0; j < 32; j++)
                {
                    if (SV[j] == true)
                    {
                        add("sat_xyz("+ j.ToString () + ") = (" +
                            St[j,0].ToString("F3",@global.format) +"," +
                            St[j,1].ToString("F3",@global.format) +"," +
                            St[j,2].ToString("F3",@global.format) +
                                ") r = " + Pm[j].ToString("F3",@global.format) + " usr_xyz=( " +
                            Xr_ub_pos[0].ToString("F3",@global.format) +"," +
                            Xr_ub_pos[1].ToString("F3",@global.format) +"," +
                            Xr_ub_pos[2].ToString("F3",@global.format) + ") dclk = " +
                            Cr.ToString() + " status= " + stat.ToString());
                    }
                }
                
                add("Error in solve 1 - check input data\n");
                add("***********************************");
                return false;
            }
            else
            {
                add("Pos XYZ: " + Xr_ub_pos[0].ToString() + "," +
                    Xr_ub_pos[1].ToString() + "," +
                    Xr_ub_pos[2].ToString() + ", dclk: " +
                    Cr.ToString());

                // Xlla now holds the pass-one latitude and longitude in radians, used for the
                // ionosphere in pass two.
                XYZ2LLA(Xr_ub_pos, Xlla);

                //*********************** iteration 2

                add("PASS 2");
               
                for (uint j = 1; j <= 32; j++)
                {
                    if (SV[j-1])
                    {
                        // Pass two derives the transit time from the corrected range plus the
                        // clock term. Example: 21,000,000 m gives about 0.070 s.
                        Ts=(Pm[j-1] + Cr)/c;
                        Tr = Trc - Ts;
                        
                        double[] e = new double[16];
                        for (int k = 0; k < 16; k++)
                            e[k]=eph[j-1,k];
                        Trel = 0;
                        satpos(e, Tr, ref Trel, pos);
                        earth_round_corr = Ts * We;
                        St[j-1, 0] = pos[0] * Math.Cos((earth_round_corr)) + pos[1] * Math.Sin((earth_round_corr));
                        St[j-1, 1] = pos[1] * Math.Cos((earth_round_corr)) - pos[0] * Math.Sin((earth_round_corr));
                        St[j-1, 2] = pos[2];
                        add("SV     : " + j.ToString () + "," + St[j-1,0].ToString () + "," + St[j-1,1] + "," + St[j-1,2]);

                        usrsat = new double[3];
                        
                        for (int k = 0; k < 3; k++)
                            usrsat[k] = St[j-1, k];
                        Az = 0;
                        ELv = 0;
                        stat = false;
                        calcAzEl(usrsat,Xr_ub_pos,ref Az, ref ELv, ref stat);
                        if (!stat)
                        {
                            add("Error in calcAzEl - check input data");
                            return false;
                        }
                        add("Az, El : " + j.ToString () + "," + (Az * 180.0 / Math.PI).ToString () + "," + (ELv * 180.0 / Math.PI).ToString ());
                        
                        tmp = clk[j-1, 4] + (clk[j-1, 3] * (Tr - clk[j-1, 1])) + (clk[j-1, 2] * (Tr - clk[j-1, 1]) * (Tr - clk[j-1, 1]));
                        Tc = tmp + Trel - clk[j-1, 0];
                        iono_latitude = Xlla[0];
                        iono_longitude =  Xlla[1];
                        Iono = 0;
                        
                        ionocorr(ion, iono_latitude, iono_longitude, Az, ELv, Tr, ref Iono);
                        tropospheric = 2.312 / Math.Sin(Math.Sqrt(ELv * ELv + 0.001904)) + 0.084 / Math.Sin(Math.Sqrt(ELv * ELv + 0.0006854));
                        add("Corr   : " + j.ToString () + "," + (Tc * c).ToString () + "," + (Iono * c).ToString () + "," + (tropospheric).ToString ());
                        
                        // Adds the pass-one clock term, so this solve estimates only the residual
                        // clock offset.
                        Pm[j-1] = Praw[j-1] + (Tc * c) - (Iono * c) - tropospheric + Cr;
                    }
                }
                
                // Refines from the pass-one position, not the original reference.
                stat = solve(St, SV, Pm, Xr_ub_pos, ref Cr);
                if (!stat)
                {
                    add("Error in solve 2 - check input data");
                    return false;
                }
                else
                {
                    add("Pos XYZ: " + Xr_ub_pos[0].ToString () + "," + Xr_ub_pos[1].ToString () + "," +
                       Xr_ub_pos[2].ToString () + ", dclk: " + Cr.ToString ());
                    
                    XYZ2LLA(Xr_ub_pos,Xlla);

                    // Back to degrees for display and for calc_error, which compares in degrees.
                    double X = Xlla[0] * 180 / Math.PI;
                    double Y = Xlla[1] * 180 / Math.PI;
                    double alt = Xlla[2];
                    add("Pos LLA: " + @global.Display_DMS(X, true) + "," + @global.Display_DMS(Y, false) + "," + alt.ToString("F4"));
                    add2("Pos LLA: " + @global.Display_DMS(X, true) + "," + @global.Display_DMS(Y, false) + "," + alt.ToString("F4"));
                    
                    calc_error(Xlla[0] * 180 / Math.PI, Xlla[1] * 180 / Math.PI, Xlla[2]);
                    return true;
                }
            }
        }
       
        public bool singldif_calc_phase(
            double[] Xlla,
            double Trc,
            double[] Xr,
            bool[] SV,
            double[] Prs,
            double[] Pms,
            double[,] eph)
        {
            // Single-difference fix. Xr is a reference receiver's known ECEF position, Prs its
            // pseudoranges and Pms this receiver's measured ranges, each indexed by slot.
            int  j;
            double Dist, Cr;
            bool stat;
            double[] pos = new double[3];
            double Tr, Ts, earth_round_corr, Trel;
            double[] usrsat = new double[32];
            double[,] St = new double[32,3];
            double[] Pm = new double[32];
            double[] newXr = new double[3];
            j = 1;

            //2. Calculate the satellite position for Single difference method

            for (j = 1; j <= 32; j++)
            {
                if (SV[j - 1])
                {
                    // Transit time comes from the reference receiver's range.
                    Ts = Prs[j - 1] / c;
                    Tr = Trc - Ts;
                    double[] e = new double[16];
                    for (int k = 0; k < 16; k++)
                        e[k] = eph[j - 1, k];
                    Trel = 0;
                    satpos(e, Tr, ref Trel, pos);
                    earth_round_corr = Ts * We;
                    St[j - 1, 0] = pos[0] * Math.Cos((earth_round_corr)) + pos[1] * Math.Sin((earth_round_corr));
                    St[j - 1, 1] = pos[1] * Math.Cos((earth_round_corr)) - pos[0] * Math.Sin((earth_round_corr));
                    St[j - 1, 2] = pos[2];
                    add("SV     : " + j.ToString() + "," + St[j - 1, 0].ToString() + "," + St[j - 1, 1] + "," + St[j - 1, 2]);
                    Dist = Math.Sqrt(
                        (Xr[0] - St[j - 1, 0]) * (Xr[0] - St[j - 1, 0]) +
                        (Xr[1] - St[j - 1, 1]) * (Xr[1] - St[j - 1, 1]) +
                        (Xr[2] - St[j - 1, 2]) * (Xr[2] - St[j - 1, 2]));

                    // The reference receiver's range error is removed by replacing Prs with its
                    // true distance. Example: Pms=20,000,010, Prs=20,000,000 and Dist=19,999,995
                    // give Pm=20,000,005.
                    Pm[j-1]=Pms[j-1]-Prs[j-1]+Dist;	
                }		
            }

            // Copied so solve updates newXr and leaves the caller's Xr as supplied.
            for (int k = 1; k <= 3; k++)//this is the receiver position from file
                newXr[k-1]=Xr[k-1];

            Cr=0;
            stat = solve(St, SV, Pm, newXr, ref Cr);
            if (!stat)
            {
                add("Error in solve - check input data");
                return false;
            }
            else
            {
                add("Pos XYZ: " + Xr[0].ToString() + "," + Xr[1].ToString() + "," +
                    Xr[2].ToString() + ", dclk: " + Cr.ToString());
                XYZ2LLA(newXr,Xlla);
                double X = Xlla[0] * 180 / Math.PI;
                double Y = Xlla[1] * 180 / Math.PI;
                double alt = Xlla[2];
                add("Pos LLA: " + @global.Display_DMS(X, true) + "," + @global.Display_DMS(Y, false) + "," + alt.ToString("F4"));
                add2("Pos LLA: " + @global.Display_DMS(X, true) + "," + @global.Display_DMS(Y, false) + "," + alt.ToString("F4"));

                calc_error(Xlla[0] * 180 / Math.PI, Xlla[1] * 180 / Math.PI, Xlla[2]);
                return true;
            }
        }

        void determine_mean_and_sd(double lat, double lon, double height)
        {
            
            // Warm-up: avoid_first starts at 8, so the first eight calls are skipped and the ninth
            // is the first recorded.
            avoid_first--;
            if (avoid_first < 0)
            {
                count++;

                mylat.add(lat);
                mylon.add(lon);
                myalt.add(height);
                mysats.add(satcount);
                // Fixed factors convert degree spreads to metres: 111225 per degree of latitude
                // and 68875 per degree of longitude.
                double tmplat = mylat.SD * 111225;					//from degrees to meters.
                double tmplon = mylon.SD * 68875;
                add2("Mean Lat (DMS): " +@global.Display_DMS(mylat.Mean,true) +
                    " SD Lat (DMS): " + @global.Display_DMS(mylat.SD,true) +
                    " SD Lat (m): " + (tmplat).ToString ());
                add2("Mean Lon (DMS): " +@global.Display_DMS(mylon.Mean,false) +
                    " SD Lon (DMS): " + @global.Display_DMS(mylon.SD,false) +
                    " SD Lon (m): " + (tmplon).ToString ());
                add2("Mean Alt: " + myalt.Mean.ToString("F3",@global .format) +
                    " SD Alt: " + myalt.SD.ToString("F3",@global .format));

                //compare with static correct answer here - if availible

                if (geo_pos != null)
                {
                    gmlat.add(geo_pos.ec.latdeg);
                    gmlon.add(geo_pos.ec.londeg);
                    gmalt.add(geo_pos.ec.altdeg);
                    // Horizontal distance in metres between this fix and the reference geo_pos for
                    // the same epoch.
                    double distlat = (geo_pos.ec.latdeg - lat) * 111225;
                    double distlon = (geo_pos.ec.londeg - lon) * 68875;
                    

                    double distxy = Math.Sqrt(distlat * distlat + distlon * distlon);
                    add2("Our difference with GRS-2: " + distxy.ToString("F4"));
                    add2("Comparison with GRS-2 solution");
                    tmplat = gmlat.SD * 111225;					//from degrees to meters.
                    tmplon = gmlon.SD * 68875;
                    add2("GRS-2 position: " + 
                        @global.Display_DMS (geo_pos.ec.latdeg,true) + "," +
                        @global.Display_DMS (geo_pos.ec.londeg,false) + "," +
                        geo_pos.ec.altdeg.ToString("F3",@global .format));
                    add2("GRS-2 Mean Lat (DMS): " +@global.Display_DMS(gmlat.Mean,true) +
                        " SD Lat (DMS): " +@global.Display_DMS (gmlat.SD,true) +
                        " SD Lat (m): " + (tmplat).ToString ());
                    add2("GRS-2 Mean Lon (DMS): " +@global.Display_DMS(gmlon.Mean,false) +
                        " SD Lon (DMS): " + @global.Display_DMS(gmlon.SD,false) +
                        " SD Lon (m): " + (tmplon).ToString ());
                    add2("GRS-2 Mean Alt: " +gmalt.Mean.ToString("F3",@global .format) +
                        " SD Alt: " + gmalt.SD.ToString("F3",@global .format));


                    // compare with last solution..
                    double difflat = gmlat.Mean - mylat.Mean;
                    double difflon = gmlon.Mean - mylon.Mean;

                    tmplat = difflat * 111225;					//from degrees to meters.
                    tmplon = difflon * 68875;
                    distxy = Math.Sqrt(tmplon * tmplon + tmplat * tmplat);
                    add2("Our MEAN VALUE difference with GRS-2: " + distxy.ToString("F4") +
                        " lat (m): " + tmplat.ToString () + " lon (m): " + tmplon.ToString ());
                }
                add2("");
                add2("Mean Sats: " +mysats.Mean.ToString("F3",@global .format) + "SD Sats: " +mysats.SD.ToString("F3",@global .format));

                add2("Samples: " + count.ToString());
            }

        }

        void calc_error(double lat, double lon, double height)
        {
            // Distance from the target in metres. Example: a latitude off by 0.0001° gives 11.1225
            // m.
            double lat_diff = (MY_LAT - lat) * 111225;					//from degrees to meters.
            double lon_diff = (MY_LON - lon) * 68875;
            double disterror_xy = Math.Sqrt(lon_diff * lon_diff + lat_diff * lat_diff);

            add2("Pos error from target using Lee's calculation= " + disterror_xy.ToString ());
            // Subscribers are notified first, then the form, then the statistics.
            send_gps_error(disterror_xy);
            if (ppform != null)
                ppform.update_error(disterror_xy);

            determine_mean_and_sd(lat, lon, height);
        }
        public void save_output(string name)
        {
            // Writes the output list to a file named name under the application folder.
            string path = @global.AppDir() + "\\" + name;
            @global.WriteTextListToFile(path, output);
        }
        void calculate()
        {
            // Same sequence as calculate_solution, without the satellite count and range count
            // checks.
            double[,] eph = null;
            double[,] clk = null;
            double[] ion = null;
            bool[] SV = null;
            double[] Xlla = null; double Trc = 0;
            double[] Praw = null;

            stdalone_input_phase_from_epoch(ref Xlla, ref Trc, ref SV, ref eph, ref clk, ref ion, ref Praw);
            stdalone_calc_phase(Xlla, Trc, SV, eph, clk, ion, Praw);
        }
    }
}
