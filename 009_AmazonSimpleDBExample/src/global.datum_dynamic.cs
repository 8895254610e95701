// The time-dependent datum classes, moved here from global.cs, whose other classes are copies of
// GISRecorder2's and stay out of its build.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace GISRecorder2
{
    /// <summary>
    /// for dynamic datum transform calculations. These parameters can be imported in an RTF file
    /// </summary>
    public class datum_start_data
    {
        public double T1, T2, T3, D, R1, R2, R3, t0; // datum parameters


        /// <summary>
        /// Creates the datum parameters.
        /// </summary>
        /// <param name="T1">The T1.</param>
        /// <param name="T2">The T2.</param>
        /// <param name="T3">The T3.</param>
        /// <param name="D">The D (scale factor).</param>
        /// <param name="R1">The R1 (rotation about x axis).</param>
        /// <param name="R2">The R2 (rotation about y axis).</param>
        /// <param name="R3">The R3 (rotation about z axis).</param>
        /// <param name="t0">The t0 year. presumably epoch.</param>
        public datum_start_data(double T1, double T2, double T3, double D, double R1, double R2, double R3, double t0)
        {
            this.T1 = T1;
            this.T2 = T2;
            this.T3 = T3;
            this.D = D;
            this.R1 = R1;
            this.R2 = R2;
            this.R3 = R3;
            this.t0 = t0;
        }
    }

    /// <summary>
    /// for dynamic datum transform calcs
    /// </summary>
    public class datum_rates
    {
        public double dT1, dT2, dT3, dD, dR1, dR2, dR3;

        public datum_rates(double dT1, double dT2, double dT3, double dD, double dR1, double dR2, double dR3)
        {
            this.dT1 = dT1;
            this.dT2 = dT2;
            this.dT3 = dT3;
            this.dD = dD;
            this.dR1 = dR1;
            this.dR2 = dR2;
            this.dR3 = dR3;
        }
    }

    /// <summary>
    /// for implementing the official dynamic datum transform for a dta file. may also be used for
    /// RTF files.
    /// </summary>
    public class datum_dynamic : datum
    {
        public double reference_year = 2000;
        public int this_day_of_the_year = 0;
        public double this_year = 2000;
        public double dxr, dyr, dzr, alphar, betar, gammar, Mr;

        public datum_dynamic(datum_start_data dsd, datum_rates rates)
        {
            reference_year = dsd.t0;
            // Ellipsoid is fixed: a = 6378137 and 1/f = 298.2572220972. Any ellipsoid in the start
            // data is not used.
            a = a_axis = 6378137.0; // The semi major axis = a
            double inverse_f = 298.2572220972;
            f = 1.0 / inverse_f;
            b = a * (1.0 - f);
            e_squared = (a * a - b * b) / (a * a); // The ellipsoid eccentricity squared = e ^ 2
            e = Math.Sqrt(e_squared);

            // and now initial datum parameters
            dx = dsd.T1 / 100.0;
            dy = dsd.T2 / 100.0;
            dz = dsd.T3 / 100.0;
            alpha = dsd.R1 / 1000.0;
            beta = dsd.R2 / 1000.0;
            gamma = dsd.R3 / 1000.0;
            M = dsd.D / 1000000000.0;
            // rates
            dxr = rates.dT1 / 100.0;
            dyr = rates.dT2 / 100.0;
            dzr = rates.dT3 / 100.0;
            alphar = rates.dR1 / 1000.0;
            betar = rates.dR2 / 1000.0;
            gammar = rates.dR3 / 1000.0;
            Mr = rates.dD / 1000000000.0;

            this_day_of_the_year = DateTime.Now.DayOfYear;
            // The year fraction uses day/365. Day 182 of a year gives about +0.499, and day 366 in
            // a leap year slightly exceeds 1.
            this_year = DateTime.Now.Year + this_day_of_the_year / 365.0;

            double d = this_year - reference_year;

            dx += dxr * d;
            dy += dyr * d;
            dz += dzr * d;
            alpha += alphar * d;
            beta += betar * d;
            gamma += gammar * d;
            M += Mr * d;

            // After the shift M is a small offset, so 1 is added here to form the multiplier. For
            // example, a D of 1.34 gives M = 1 + 1.34e-9 before the rate term.
            double M1 = 1.0 + M;   // M is computed !
            M = M1;
            // Is7pt is decided before the unit conversions below. Scaling does not change whether
            // a value is zero, so the test gives the same answer.
            Is7pt = (alpha != 0 || beta != 0 || gamma != 0);
            // By this point the rotations are in arc-seconds, after /1000. Dividing by 3600 gives
            // degrees.
            alpha /= 3600.0;
            beta /= 3600.0;
            gamma /= 3600.0;
            alpha = global_gps.DegreesToRadians(alpha);
            beta = global_gps.DegreesToRadians(beta);
            gamma = global_gps.DegreesToRadians(gamma);
       }
    }


    /// <summary>
    /// datum14pt implements a British Grid 14 parameter transform
    /// </summary>
    public class datum14pt : datum
    {
        public int reference_year = 2000;
        public int this_day_of_the_year = 0;
        public int this_year = 2000;
        public double dxr, dyr, dzr, alphar, betar, gammar, Mr;

        public datum14pt()
        {
            reference_year = 2000;
            a = a_axis = 6378137.0; // The semi major axis = a
            double inverse_f = 298.2572220972;
            f = 1.0 / inverse_f;

            b=a*(1.0-f);
            // and compute the ellipsoid eccentricity squared = e ^ 2
            e_squared = (a * a - b * b) / (a * a);
            e = Math.Sqrt(e_squared);

            // and now initial datum parameters
            dx = -0.0019;
            dy = -0.0017;
            dz = -0.0105;
            alpha = 0.0;
            beta = 0.0;
            gamma = 0.0;
            M = 1.34;

            // rates
            dxr = 0.0001;
            dyr = 0.0001;
            dzr = -0.0018;
            alphar = 0.0;
            betar = 0.0;
            gammar = 0.0;
            Mr = 0.08;

            this_year = DateTime.Now.Year;
            this_day_of_the_year = DateTime.Now.DayOfYear;

            // Elapsed years with a day fraction. For day 182 of 2010, d ≈ 10.499, dz = -0.0105 -
            // 0.0018×10.499 ≈ -0.0294, and M = 1.34 + 0.08×10.499 ≈ 2.180.
            double d = this_year - reference_year + this_day_of_the_year / 365.0;

            dx += dxr * d;
            dy += dyr * d;
            dz += dzr * d;
            alpha += alphar * d;
            beta += betar * d;
            gamma += gammar * d;
            M += Mr * d;

            // M is in parts per billion, so 2.180 becomes 1 + 2.18e-9.
            double M1 = 1.0 + M / 1E9;   // M is computed
            M = M1;
            Is7pt = (alpha != 0 || beta != 0 || gamma != 0);
            // Rotations here are in milli-arc-seconds, so the divisor is 3,600,000 to reach
            // degrees.
            alpha /= 3600000.0;
            beta /= 3600000.0;
            gamma /= 3600000.0;
            alpha = global_gps.DegreesToRadians(alpha);
            beta = global_gps.DegreesToRadians(beta);
            gamma = global_gps.DegreesToRadians(gamma);
        }
    }
}
