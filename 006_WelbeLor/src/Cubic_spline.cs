/*
 * Fits three separate cubic splines (x, y and z against time) through a list of RK_time_step
 * samples and evaluates them together as a position. The constructor reads T and S from each step
 * into arrays and builds the splines once. interpolate evaluates all three at one time, and
 * interpolate_string formats that result as text.
 */
using System;
using System.Collections.Generic;
using GISRecorder2;

namespace WelbeLor
{
    public class Cubic_spline
    {
        /// <summary>
        /// One interpolant per position axis; all three share the same time abscissae.
        /// </summary>
        private  alglib.spline1dinterpolant    sx;
        private  alglib.spline1dinterpolant    sy;
        private  alglib.spline1dinterpolant    sz;

        private  List<RK_time_step>            steps;

        public Cubic_spline ( List<RK_time_step> steps )
        {
            this.steps = steps;

            double[]    x, yinx, yiny, yinz;

            x = new double[steps.Count];
            yinx = new double[steps.Count];
            yiny = new double[steps.Count];
            yinz = new double[steps.Count];
     
         
            // Only T and S are read, and velocities are ignored. The times act as spline knots, so
            // they should be distinct.
            for ( int i = 0; i < steps.Count; i++ )
            {
                x[i] = steps[i].T ;
                yinx[i] = steps[i].S.x;
                yiny[i] = steps[i].S.y;
                yinz[i] = steps[i].S.z;
            }

            // Any exception from building is caught and discarded, which leaves the interpolants
            // unassigned.
            try
            {

                alglib.spline1dbuildcubic(x, yinx, out sx);
                alglib.spline1dbuildcubic(x, yiny, out sy);   
                alglib.spline1dbuildcubic(x, yinz, out sz);
            }
            catch ( Exception )
            {

            }
        }

        public coord interpolate(double t)
        {
            double sux = alglib.spline1dcalc(sx, t);
            double suy = alglib.spline1dcalc(sy, t);
            double suz = alglib.spline1dcalc(sz, t);

            coord  pos = new coord(sux,suy,suz);

            return (pos);
        }

        public string interpolate_string(double t)
        {
            coord  pos = interpolate(t);

            // Each axis uses three decimals with the current culture's separator, so 1234.5
            // becomes 1234.500 where the separator is a point.
            string result = pos.x.ToString("F3") + "," + pos.y.ToString("F3") + "," + pos.z.ToString("F3");

            return(result);
        }

    }
}
