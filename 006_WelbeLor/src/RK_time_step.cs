/*
 * Holds one integrator sample (time T, velocity V, position S) and formats it as a CSV row. V and
 * S are stored and returned through new coord instances built from the given value.
 */
using System;
using GISRecorder2;

namespace WelbeLor
{
    public class RK_time_step
    {
        private double t = 0;

        private coord  v;
        private coord  s;

        public double  T 
        { 
            get { return t; }
            set { t = value; }
        }

        public  coord  V
        {
            get {return ( new coord(v)); }
            set { v = new coord(value); }
        }

        public  coord  S
        {
            get {return ( new coord(s)); }
            set { s = new coord(value); }
        }


        /// <summary>
        /// t is stored directly, while v and s go through the V and S setters.
        /// </summary>
        public RK_time_step( double t, coord v, coord s )
        {
            this.t = t;
            V = v;
            S = s;
        }

        /// <summary>
        /// Builds a new step from another step's T, V and S, letting integration continue from the
        /// latest step.
        /// </summary>
        public RK_time_step(RK_time_step step)
        {
            T = step.T;
            V = step.V;
            S = step.S;
        }

        public string  CSV_coord_output
        {
            get
            {
                // R is the geocentric distance of s, and zero stays zero. The output columns are
                // t,x,y,z,R with three decimals, matching the first five header columns in
                // save_contiguous_set.
                double    R = s.x * s.x + s.y * s.y + s.z * s.z;
                          R = R > 0 ? Math.Sqrt(R) : 0;

                string    temp = t.ToString("F3") + "," + s.x.ToString("F3") + "," + s.y.ToString("F3") + ","
                                 + s.z.ToString("F3") + "," + R.ToString("F3");

                return(temp);
            }
        }
    }
}
