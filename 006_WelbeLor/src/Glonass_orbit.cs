/*
 * Propagates one GLONASS ephemeris record into a dense trajectory and answers position queries by
 * spline interpolation. At construction, the record's position and velocity (scaled by 1000) seed
 * a Runge-Kutta integrator at glo.tb. The integrator is either the classic 4th-order scheme or a
 * 10-stage scheme, chosen by high_precision, and it steps backward and forward over max_time
 * seconds. The two runs are joined into one list in ascending time, fitted with a Cubic_spline,
 * and the lists are then cleared. Queries evaluate that spline at a time plus an optional offset
 * and add fixed dx/dy/dz offsets; when no spline was built they return NaN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GISRecorder2;

namespace WelbeLor
{
    public class glonass_orbit
    {
        /// <summary>
        /// Per-axis offsets that convert_to_wgs84 adds and convert_from_wgs84 subtracts. They act
        /// on coordinates in metres as a plain translation, with no rotation or scaling.
        /// </summary>
        private const double   dx = 0.36;
        private const double   dy = 0.08;
        private const double   dz = 0.18;



        private const double   three_hours = 10800.0;
        private const bool     use_simple = false;                //use a simple harmonic oscillator as a test of the 
                                                                  //Runge-Kutta integrator (it works only over one hour
                                                                  //of time).

        private const double   mu = 3.986004418E14;
        /// <summary>
        /// These constants are used by f123 with mu above, in metres and seconds: ae, its square
        /// ae_sq, C20, omega and omega_sq. The squares are stored precomputed, so omega_sq equals
        /// omega times omega.
        /// </summary>
        private const double   ae = 6.378136E6;
        private const double   ae_sq = 4.06806188344960E+13;
        private const double   C20 = -0.0010826257;  
        private const double   omega = 7.2921150E-05;
        private const double   omega_sq = 5.31749411732250E-09;

        //glonass system matrices

        private const int      dim = 5;
        /// <summary>
        /// This is the column count of k. Stages are stored 1-based in columns 1 to 10, so 11
        /// columns are needed, and column 0 is never written.
        /// </summary>
        private const int      dimhi = 11;

        /// <summary>
        /// Holds the stage increments shared by the populate methods and ksum, indexed k[row,
        /// stage]. Rows 1-3 hold velocity increments and rows 4-6 position increments, each already
        /// multiplied by sign*h. k is recreated on every populate call, so ksum must run after
        /// populate and before the next one.
        /// </summary>
        private double[,]      k;

        /// <summary>
        /// The step size in seconds. The constructor builds the tables with the default of 1, so
        /// setting H later only affects a later call to a create_contiguous_set method.
        /// </summary>
        public double           H   // time step
        {
            get { return h; }
            set { h = value; }
        }
        
        private double  r2(coord s) { return (s.x * s.x + s.y * s.y + s.z * s.z); }

        /// <summary>
        /// Returns the geocentric distance |s|. r3 and r5 combine it with r2 and r4 to give r cubed
        /// and r to the fifth for the gravity terms.
        /// </summary>
        private double r(coord s)
        {
            try { return Math.Sqrt(r2(s)); }
            catch { return 0.0; }
        }

        private double  r4(coord s) { double a = r2(s); return (a * a); }
        private double  r3(coord s) { double a = r(s); double b = r2(s); return a * b; }
        private double  r5(coord s) { return (r(s) * r4(s)); }

        private List<RK_time_step>  forward = new List<RK_time_step>();     //set of time steps ahead of reference time

        private List<RK_time_step>  backward = new List<RK_time_step>();    //set of time steps behind reference time

        private List<RK_time_step>  contiguous = new List<RK_time_step>();  //contiguous set of forward and backward sets - built by 
                                                                            //create_contiguous_set - called at construction.
        private gloephemeris        glo = null;

        private double  h = 1;
        
        private Cubic_spline cspline = null;

        /// <summary>
        /// Selects which stages ksum combines. Each create_contiguous_set method sets it before
        /// stepping, so it always matches the populate method that update_time_step chooses.
        /// </summary>
        private bool    high_precision = false;

        /// <summary>
        /// The half-width of the integrated span in seconds. Each direction takes
        /// (int)(max_time/H)+1 steps, which is 1801 steps when H is 1.
        /// </summary>
        private int     max_time = 1800;

		/// <summary>
		/// Builds the trajectory at once with the 4th-order scheme. If glo is null or unhealthy,
		/// cspline stays null and every position query returns NaN.
		/// </summary>
		public glonass_orbit(gloephemeris glo)
		{
            this.glo = glo;

            create_contiguous_set_4th_order ();
		}

		/// <summary>
		/// Same as the one-argument constructor, except that higher_order selects the 10-stage
		/// scheme.
		/// </summary>
		public glonass_orbit(gloephemeris glo, bool higher_order)
		{
            this.glo = glo;
  
            if (higher_order) 
                create_contiguous_set_8th_order();
            else
                create_contiguous_set_4th_order();
		}

        //derivative of velocity for pz-90 (glonass) satellites

        public coord        f123 (double t, coord v, coord s)
        {
           // Acceleration in the rotating frame. a is the central term -mu/r^3, and b is the C20
           // correction, whose bracket becomes 3 - 5z²/r² for z. x and y also get centrifugal
           // omega_sq terms and Coriolis 2*omega*v terms. Each axis adds glo.wx/wy/wz scaled by
           // 1000, the factor the seed state uses, and t is ignored.
           double   a,b,c,d,e;
           coord    fxyz;
           bool     glonass = true;

                a = -mu/r3(s);
                b = 1.5*mu*ae_sq*C20*(1.0 - 5.0*s.z*s.z/r2(s))/r5(s);
                c = (a+b)*s.x;
                c += omega_sq*s.x + 2.0*omega*v.y + 1.0e3*glo.wx;

                d = (a+b)*s.y;
                d += omega_sq*s.y - 2.0*omega*v.x + 1.0e3*glo.wy;

                // b is recomputed because the z bracket differs, while a from above is reused.
                b = 1.5*mu*ae_sq*C20*(3.0 - 5.0*s.z*s.z/r2(s))/r5(s);
                e = (a+b)*s.z;

                e += 1.0e3*glo.wz;

           fxyz = new coord(c,d,e);

           return (fxyz);
        }

        public  coord   f123_simple  ( double t, coord v, coord s )
        {
            // This is a test right-hand side: an independent oscillator per axis with acceleration
            // -0.0001 times position, which is an angular frequency of 0.01 rad/s.
            double   a = 0.01, b = 0.01, c = 0.01;

            double v1 = -a*a*s.x;
            double v2 = -b*b*s.y;
            double v3 = -c*c*s.z;

            coord fxyz = new coord(v1,v2,v3);

            return(fxyz);
        }

        public  coord   f456 ( double t, coord v, coord s)
        {
            // The derivative of position is velocity. Rows 4-6 of the six-component state come
            // from here.
            coord dsdt = new coord(v);
      
            return(dsdt);
        }


        //populates with derivatives for 4th order RK

        public  void populate_K_array_dim4 ( int sign, double t, coord v, coord s )
        {
            // Classic fourth-order Runge-Kutta stages. Stage 1 is evaluated at t, and stages 2 and
            // 3 at t+sign*h/2 using half the previous increment. Stage 4 is at t+sign*h using the
            // full stage-3 increment. sign is +1 or -1, so the same code steps forward or
            // backward.
            k = new double[7,dimhi];

            double   time;

            coord    temp1,temp2;
            double   time2;
            coord    temp1b,temp2b;

            coord    temp3,temp4;
            double   time3;

            // f123 is called once per component; each call computes all three, but only one is
            // kept.
            k[1,1] = sign*h*f123(t,v,s).x;
            k[2,1] = sign*h*f123(t,v,s).y;
            k[3,1] = sign*h*f123(t,v,s).z;

            k[4,1] = sign*h*f456(t,v,s).x;
            k[5,1] = sign*h*f456(t,v,s).y;
            k[6,1] = sign*h*f456(t,v,s).z;

            time = t + sign*h/2.0;
            temp1 = new coord  (v.x + k[1,1]/2.0, v.y + k[2,1]/2.0, v.z + k[3,1]/2.0);
            temp2 = new coord  (s.x + k[4,1]/2.0, s.y + k[5,1]/2.0, s.z + k[6,1]/2.0);

            k[1,2] =  sign*h*f123(time,temp1,temp2).x;
            k[2,2] =  sign*h*f123(time,temp1,temp2).y;
            k[3,2] =  sign*h*f123(time,temp1,temp2).z;

            k[4,2] =  sign*h*f456(time,temp1,temp2).x;
            k[5,2] =  sign*h*f456(time,temp1,temp2).y;
            k[6,2] =  sign*h*f456(time,temp1,temp2).z;

            time2 = t + sign*h/2.0;
            temp1b = new coord (v.x + k[1,2]/2.0, v.y + k[2,2]/2.0, v.z + k[3,2]/2.0);
            temp2b = new coord (s.x + k[4,2]/2.0, s.y + k[5,2]/2.0, s.z + k[6,2]/2.0);

            k[1,3] =  sign*h*f123(time2,temp1b,temp2b).x;
            k[2,3] =  sign*h*f123(time2,temp1b,temp2b).y;
            k[3,3] =  sign*h*f123(time2,temp1b,temp2b).z;

            k[4,3] =  sign*h*f456(time2,temp1b,temp2b).x;
            k[5,3] =  sign*h*f456(time2,temp1b,temp2b).y;
            k[6,3] =  sign*h*f456(time2,temp1b,temp2b).z;

            time3 = t + sign*h;
            temp3 = new coord (v.x + k[1,3],v.y + k[2,3],v.z + k[3,3]);
            temp4 = new coord (s.x + k[4,3],s.y + k[5,3],s.z + k[6,3]);

            k[1,4] =  sign*h*f123(time3,temp3,temp4).x;
            k[2,4] =  sign*h*f123(time3,temp3,temp4).y;
            k[3,4] =  sign*h*f123(time3,temp3,temp4).z;

            k[4,4] =  sign*h*f456(time3,temp3,temp4).x;
            k[5,4] =  sign*h*f456(time3,temp3,temp4).y;
            k[6,4] =  sign*h*f456(time3,temp3,temp4).z;
        }

        public void populate_K_array_dim8 ( int sign, double t, coord v, coord s )
        {
            // A ten-stage explicit Runge-Kutta step. Stage j is evaluated at t + c*sign*h with c =
            // 0, 4/27, 2/9, 1/3, 1/2, 2/3, 1/6, 1, 5/6, 1 in turn. Its input is the start state
            // plus a fixed weighted sum of earlier stages held in ysum. ysum has 7 entries so that
            // indices 1 to 6 match the rows of k.
            double[]   ysum = new double[7];
            k = new  double[7,dimhi];
            double   time, timesum;

            coord    temp1,temp2,temp1b,temp2b;
                     
            coord    temp1c,temp2c;

            coord    temp1d,temp2d,temp1e,temp2e;

            coord    temp1f,temp2f,temp1g,temp2g;

            coord    temp1h,temp2h,temp1i,temp2i;
                                

            double   ua,ub,uc,ud,ue,uf;

            k[1,1] = sign*h*f123(t,v,s).x;
            k[2,1] = sign*h*f123(t,v,s).y;
            k[3,1] = sign*h*f123(t,v,s).z;

            k[4,1] = sign*h*f456(t,v,s).x;
            k[5,1] = sign*h*f456(t,v,s).y;
            k[6,1] = sign*h*f456(t,v,s).z;

            // The stage 2 input is the start state plus 4/27 of stage 1, which matches its time
            // offset of 4/27 h.
            for ( int j = 1; j <= 6; j++ )
                ysum[j] = 4.0*k[j,1]/27.0;

            time = t + 4.0*sign*h/27.0;
            temp1 = new coord(v.x + ysum[1],v.y + ysum[2],v.z + ysum[3]);
            temp2 = new coord(s.x + ysum[4],s.y + ysum[5],s.z + ysum[6]);


            k[1,2] =  sign*h*f123(time,temp1,temp2).x;
            k[2,2] =  sign*h*f123(time,temp1,temp2).y;
            k[3,2] =  sign*h*f123(time,temp1,temp2).z;

            k[4,2] =  sign*h*f456(time,temp1,temp2).x;
            k[5,2] =  sign*h*f456(time,temp1,temp2).y;
            k[6,2] =  sign*h*f456(time,temp1,temp2).z;

            // Each later block repeats the same pattern: refill ysum, shift the time, build the
            // velocity and position inputs, and store sign*h times the derivatives in the next
            // column.
            timesum = 2.0/9.0;
            for ( int j = 1; j <= 6; j++ )
                ysum[j] = k[j,1]/18.0 + k[j,2]/6.0;

            time = t + timesum*sign*h;
            temp1b = new coord(v.x + ysum[1],v.y + ysum[2],v.z + ysum[3]);
            temp2b = new coord(s.x + ysum[4],s.y + ysum[5],s.z + ysum[6]);

            k[1,3] =  sign*h*f123(time,temp1b,temp2b).x;
            k[2,3] =  sign*h*f123(time,temp1b,temp2b).y;
            k[3,3] =  sign*h*f123(time,temp1b,temp2b).z;

            k[4,3] =  sign*h*f456(time,temp1b,temp2b).x;
            k[5,3] =  sign*h*f456(time,temp1b,temp2b).y;
            k[6,3] =  sign*h*f456(time,temp1b,temp2b).z;

            timesum = 1.0/3.0; 
            for ( int j = 1; j <= 6; j++ )
                ysum[j] = k[j,1]/12.0 + k[j,3]/4.0;

            time = t + timesum*sign*h;
            temp1c = new coord(v.x + ysum[1],v.y + ysum[2],v.z + ysum[3]);
            temp2c = new coord(s.x + ysum[4],s.y + ysum[5],s.z + ysum[6]);

            k[1,4] = sign*h*f123(time,temp1c,temp2c).x;
            k[2,4] = sign*h*f123(time,temp1c,temp2c).y;
            k[3,4] = sign*h*f123(time,temp1c,temp2c).z;

            k[4,4] = sign*h*f456(time,temp1c,temp2c).x;
            k[5,4] = sign*h*f456(time,temp1c,temp2c).y;
            k[6,4] = sign*h*f456(time,temp1c,temp2c).z;

            timesum = 0.5;
            for ( int j = 1; j <= 6; j++ )
                ysum[j] = k[j,1]/8.0 + 3.0*k[j,4]/8.0;

            time = t + timesum*sign*h;
            temp1d = new coord(v.x + ysum[1],v.y + ysum[2],v.z + ysum[3]);
            temp2d = new coord(s.x + ysum[4],s.y + ysum[5],s.z + ysum[6]);

            k[1,5] =  sign*h*f123(time,temp1d,temp2d).x;
            k[2,5] =  sign*h*f123(time,temp1d,temp2d).y;
            k[3,5] =  sign*h*f123(time,temp1d,temp2d).z;

            k[4,5] =  sign*h*f456(time,temp1d,temp2d).x;
            k[5,5] =  sign*h*f456(time,temp1d,temp2d).y;
            k[6,5] =  sign*h*f456(time,temp1d,temp2d).z;

            // In every ysum, the weights add up to that stage's time fraction. Here (13 - 27 + 42
            // + 8)/54 = 36/54 = 2/3, and the later blocks give 720/4320 = 1/6, 20/20 = 1, 240/288
            // = 5/6 and 820/820 = 1.
            for ( int j = 1; j <= 6; j++ )
                ysum[j] = (13.0*k[j,1] - 27.0*k[j,3] + 42.0*k[j,4] + 8.0*k[j,5])/54.0;

            timesum = 2.0/3.0;
            time = t + timesum*sign*h;
            temp1e = new coord(v.x + ysum[1],v.y + ysum[2],v.z + ysum[3]);
            temp2e = new coord(s.x + ysum[4],s.y + ysum[5],s.z + ysum[6]);

            k[1,6] =  sign*h*f123(time,temp1e,temp2e).x;
            k[2,6] =  sign*h*f123(time,temp1e,temp2e).y;
            k[3,6] =  sign*h*f123(time,temp1e,temp2e).z;

            k[4,6] =  sign*h*f456(time,temp1e,temp2e).x;
            k[5,6] =  sign*h*f456(time,temp1e,temp2e).y;
            k[6,6] =  sign*h*f456(time,temp1e,temp2e).z;

            for ( int j = 1; j <= 6; j++ )
                ysum[j] = (389.0*k[j,1] - 54.0*k[j,3] + 966.0*k[j,4] - 824.0*k[j,5] + 243.0*k[j,6])/4320.0;
         
            timesum = 1.0/6.0;
            time = t + timesum*sign*h;
            temp1f = new coord(v.x + ysum[1],v.y + ysum[2],v.z + ysum[3]);
            temp2f = new coord(s.x + ysum[4],s.y + ysum[5],s.z + ysum[6]);

            k[1,7] =  sign*h*f123(time,temp1f,temp2f).x;
            k[2,7] =  sign*h*f123(time,temp1f,temp2f).y;
            k[3,7] =  sign*h*f123(time,temp1f,temp2f).z;

            k[4,7] =  sign*h*f456(time,temp1f,temp2f).x;
            k[5,7] =  sign*h*f456(time,temp1f,temp2f).y;
            k[6,7] =  sign*h*f456(time,temp1f,temp2f).z;


            for ( int j = 1; j <= 6; j++ )
                ysum[j] = (-231.0*k[j,1] + 81.0*k[j,3] - 1164.0*k[j,4] + 656.0*k[j,5] - 122.0*k[j,6] + 800.0*k[j,7])/20.0;
         
            timesum = 1.0;
            time = t + timesum*sign*h;
            temp1g = new coord(v.x + ysum[1],v.y + ysum[2],v.z + ysum[3]);
            temp2g = new coord(s.x + ysum[4],s.y + ysum[5],s.z + ysum[6]);

            k[1,8] =  sign*h*f123(time,temp1g,temp2g).x;
            k[2,8] =  sign*h*f123(time,temp1g,temp2g).y;
            k[3,8] =  sign*h*f123(time,temp1g,temp2g).z;

            k[4,8] =  sign*h*f456(time,temp1g,temp2g).x;
            k[5,8] =  sign*h*f456(time,temp1g,temp2g).y;
            k[6,8] =  sign*h*f456(time,temp1g,temp2g).z;


            for ( int j = 1; j <= 6; j++ )
                ysum[j] = (-127.0*k[j,1] + 18.0*k[j,3] - 678.0*k[j,4] + 456.0*k[j,5] - 9.0*k[j,6] + 576.0 *k[j,7] + 4.0*k[j,8])/288.0 ;

            timesum = 5.0/6.0;
            time = t + timesum*sign*h;
            temp1h = new coord(v.x + ysum[1],v.y + ysum[2],v.z + ysum[3]);
            temp2h = new coord(s.x + ysum[4],s.y + ysum[5],s.z + ysum[6]);

            k[1,9] =  sign*h*f123(time,temp1h,temp2h).x;
            k[2,9] =  sign*h*f123(time,temp1h,temp2h).y;
            k[3,9] =  sign*h*f123(time,temp1h,temp2h).z;

            k[4,9] =  sign*h*f456(time,temp1h,temp2h).x;
            k[5,9] =  sign*h*f456(time,temp1h,temp2h).y;
            k[6,9] =  sign*h*f456(time,temp1h,temp2h).z;


            for ( int j = 1; j <= 6; j++ )
                ysum[j] = (1481.0*k[j,1] - 81.0*k[j,3] + 7104.0*k[j,4] - 3376.0*k[j,5] + 72.0*k[j,6] - 5040.0*k[j,7] - 60.0*k[j,8] + 720.0*k[j,9])/820.0;

            timesum = 1.0;
            time = t + timesum*sign*h;
            temp1i = new coord(v.x + ysum[1],v.y + ysum[2],v.z + ysum[3]);
            temp2i = new coord(s.x + ysum[4],s.y + ysum[5],s.z + ysum[6]);

            k[1,10] =  sign*h*f123(time,temp1i,temp2i).x;
            k[2,10] =  sign*h*f123(time,temp1i,temp2i).y;
            k[3,10] =  sign*h*f123(time,temp1i,temp2i).z;

            k[4,10] =  sign*h*f456(time,temp1i,temp2i).x;
            k[5,10] =  sign*h*f456(time,temp1i,temp2i).y;
            k[6,10] =  sign*h*f456(time,temp1i,temp2i).z;
        }
        
        /// <summary>
        /// Combines the stages for one state row. The 4th-order form is (k1 + 2k2 + 2k3 + k4)/6.
        /// The high-precision form weights stages 1, 4, 5, 6, 7, 9 and 10 by 41, 27, 272, 27, 216,
        /// 216 and 41; these sum to 840, so a constant increment passes through unchanged. Stages
        /// 2, 3 and 8 only feed later stages.
        /// </summary>
        public double ksum(int row)
        {
            double  kval = 0;

            if ( high_precision == true )
            {
                kval = 41.0*k[row,1] + 27.0*k[row,4] + 272.0*k[row,5] + 27.0*k[row,6] + 216.0*k[row,7] + 216.0*k[row,9] + 41.0*k[row,10];
                kval /= 840.0;
            }
            else
            {
                kval = k[row, 1] + 2.0 * k[row, 2] + 2.0 * k[row, 3] + k[row, 4];
                kval /= 6.0;
            }

            return (kval);
        }

        public RK_time_step update_time_step ( RK_time_step previous, bool positive )
        {
            // sign scales both the step inside the stages and the time given to the new step.
            int     sign = positive ? 1 : -1;

            if ( high_precision == true )
                 populate_K_array_dim8 ( sign , previous.T , previous.V , previous.S );
            else
                 populate_K_array_dim4 ( sign, previous.T , previous.V , previous.S );   

            // The new time is previous.T ± H; for example, a backward step from 1000 with H = 1
            // gives 999.
            double     time = previous.T + sign*H;

            coord v = new coord();
            coord s = new coord();

            // Rows 1-3 of k update the velocity and rows 4-6 the position. Each step depends only
            // on the previous step's T, V and S.
            v.x = previous.V.x + ksum(1);
            v.y = previous.V.y + ksum(2);
            v.z = previous.V.z + ksum(3);

            s.x = previous.S.x + ksum(4);
            s.y = previous.S.y + ksum(5);
            s.z = previous.S.z + ksum(6);

            RK_time_step step = new RK_time_step(time, v, s);

            return(step);
        }
            
        public bool create_forward_set () 
        {
            if ( glo == null )
                return(false);

            // The seed state is the ephemeris scaled by 1000, the same factor f123 applies to
            // glo.wx..wz, so integration starts at glo.tb.
            coord  Vxyz = new coord(1000*glo.vx, 1000*glo.vy, 1000*glo.vz);
            coord  Sxyz = new coord(1000*glo.rx, 1000*glo.ry, 1000*glo.rz);
            double time = glo.tb;
            
            RK_time_step   step = new RK_time_step (time, Vxyz, Sxyz);

            // Replaces any earlier list. The seed is element 0, so the list starts exactly at tb.
            forward = new List<RK_time_step>();        
            forward.Add(step);

            bool     positive = true;

            int      max_steps = (int)(max_time/H);   //+-30 minutes from reference epoch

            // The loop is inclusive and adds max_steps + 1 steps. With H = 1 the list holds 1802
            // entries, covering tb to tb + 1801 s.
            for ( int i = 0; i <= max_steps; i++ )
            {
                RK_time_step  new_step = update_time_step ( step, positive );
                forward.Add(new_step);

                // Continues from the step just produced rather than from the seed.
                step = new RK_time_step(new_step);
            }

            return(true);
        }

        public bool create_backward_set () 
        {
            if ( glo == null )
                return(false);

            coord  Vxyz = new coord(1000*glo.vx, 1000*glo.vy, 1000*glo.vz);
            coord  Sxyz = new coord(1000*glo.rx, 1000*glo.ry, 1000*glo.rz);
            double time = glo.tb;
            
            RK_time_step   step = new RK_time_step (time, Vxyz, Sxyz);

            // Same as create_forward_set but with sign -1, so times run downward from tb. The list
            // stays in descending order until a create_contiguous_set method reverses it.
            backward = new List<RK_time_step>();        
            backward.Add(step);

            bool     positive = false;

            int      max_steps = (int)(max_time/H);   //+-30 minutes from the reference epoch

            for ( int i = 0; i <= max_steps; i++ )
            {
                RK_time_step  new_step = update_time_step ( step, positive );
                backward.Add(new_step);

                step = new RK_time_step(new_step);
            }

            return(true);
        }

        /// <summary>
        /// Builds the trajectory with the 4th-order scheme and fits cspline. high_precision is set
        /// first, so update_time_step and ksum agree. If glo is null or unhealthy, it returns false
        /// without building and leaves cspline unchanged.
        /// </summary>
        public bool create_contiguous_set_4th_order ()
        {
            //  first need to check whether the broadcast ephemeris is healthy

            high_precision = false;

            if ( glo == null )
                return(false);


            if ( glo.healthy == false )
                return(false);

            double[,]    contarray = new double[dimhi,5];

            create_backward_set ();
            create_forward_set ();

            // backward[0] is the seed at tb, which is also forward[0], so removing it avoids a
            // repeated spline knot. Reversing the list makes the times ascend; for H = 1,
            // contiguous then runs from tb-1801 to tb+1801.
            backward.RemoveAt(0);
            backward.Reverse();

            contiguous = new List<RK_time_step>();

            contiguous.AddRange(backward);
            contiguous.AddRange(forward);

            // The spline reads times and positions into its own arrays when it is built, so
            // clearing the lists afterwards leaves interpolation working.
            cspline = new Cubic_spline ( contiguous );  

            clear_lists ();

            return(true);
        }

        /// <summary>
        /// Identical to the 4th-order build except that high_precision is true. This routes
        /// update_time_step through the 10-stage scheme and its weights in ksum.
        /// </summary>
        public bool create_contiguous_set_8th_order ()
        {
            //  first need to check whether the broadcast ephemeris is healthy

            high_precision = true;

            if ( glo == null )
                return(false);


            if ( glo.healthy == false )
                return(false);

            double[,]    contarray = new double[7,dimhi];

            create_backward_set ();
            create_forward_set ();

            backward.RemoveAt(0);
            backward.Reverse();

            contiguous = new List<RK_time_step>();

            contiguous.AddRange(backward);
            contiguous.AddRange(forward);

            cspline = new Cubic_spline ( contiguous );  

            clear_lists ();

            return(true);
        }


        public coord  convert_to_wgs84 (coord ss)
        {
            // Adds the fixed offsets per axis. convert_from_wgs84 subtracts the same values, so
            // the two undo each other apart from rounding.
            coord sout = new coord (ss.x + dx, ss.y + dy, ss.z + dz );

            return (sout);
        }

        public coord  convert_from_wgs84 (coord ss)
        {
            coord sout = new coord (ss.x - dx, ss.y - dy, ss.z - dz );

            return (sout);
        }


        public  coord  satpos_glonass_time (double t )
        {
            // Returns NaN in all three components when no spline was built.
            if ( cspline == null )
                return(new coord(Double.NaN, Double.NaN, Double.NaN));

            // tau stays zero here, so t reaches the spline unchanged before the offsets are added.
            double   tau = 0;  //tau or tn (for satp epoch) is (probably) zero as taken into account already by the 1000 
                               //added to the plannisphery harmonics.

            coord scoord = cspline.interpolate(t + tau );

            coord wgs84 = convert_to_wgs84 (scoord);


            return (wgs84);
        }

        /// <summary>
        /// Gives the same result as satpos_glonass_time(t), since gps_time goes to the spline with
        /// no time-scale change here.
        /// </summary>
        public coord satpos_wgs84_time (double gps_time)
        {
            double    time = gps_time;

            if ( cspline == null )
                return(new coord(Double.NaN, Double.NaN, Double.NaN));

            coord scoord = cspline.interpolate(time);
            
            coord  wgs84 = convert_to_wgs84(scoord);

            return (wgs84);
        }


        /// <summary>
        /// offset moves the evaluation time; for example, t = 1000 with offset = -0.07 evaluates
        /// the spline at 999.93.
        /// </summary>
        public  coord  satpos_glonass_time (double t , double offset)
        {
            if ( cspline == null )
                return(new coord(Double.NaN, Double.NaN, Double.NaN));

            double tau = 0;  //tau or tn (for satp epoch) is (probably) zero as taken into account already by the 1000 
            //added to the plannisphery harmonics.

            coord scoord = cspline.interpolate(t + tau + offset);

            coord wgs84 = convert_to_wgs84(scoord);


            return (wgs84);
        }

        /// <summary>
        /// Returns the rate of change of geocentric distance by a forward difference over 0.0001 s
        /// between two offset spline positions. For example, a rise of 0.3 over that interval gives
        /// 3000 per second. Returns NaN when no spline was built.
        /// </summary>
        public double satpos_glonass_time_derivative(double t, double offset)
        {
            if (cspline == null)
                return (Double.NaN);

            coord scoord1 = cspline.interpolate(t + offset );
            scoord1 = convert_to_wgs84(scoord1);

            double radius1 = Math.Sqrt(scoord1.x * scoord1.x + scoord1.y * scoord1.y + scoord1.z * scoord1.z);


            double small_time_change = .0001;

            coord scoord2 = cspline.interpolate(t + offset + small_time_change);
            scoord2 = convert_to_wgs84(scoord2);

            double radius2 = Math.Sqrt(scoord2.x * scoord2.x + scoord2.y * scoord2.y + scoord2.z * scoord2.z);

            double d1 = (radius2 - radius1) / small_time_change ;

            return (d1);
        }

        /// <summary>
        /// Same as the one-argument overload, with the evaluation time moved by offset.
        /// </summary>
        public coord satpos_wgs84_time(double gps_time, double offset)
        {
            double time = gps_time;

            if (cspline == null)
                return (new coord(Double.NaN, Double.NaN, Double.NaN));

            coord scoord = cspline.interpolate(time + offset);

            coord wgs84 = convert_to_wgs84(scoord);

            return (wgs84);
        }



        /// <summary>
        /// Empties all three step lists; the spline keeps its own arrays.
        /// </summary>
        private void    clear_lists()
        {
            forward.Clear ();
            backward.Clear ();
            contiguous.Clear();
        }

        /// <summary>
        /// Writes a header line, then one row for each step in contiguous at call time. Each row is
        /// the step's CSV_coord_output followed by the spline's x,y,z at the same time, so the
        /// columns line up with the header.
        /// </summary>
        public void     save_contiguous_set()
        {
            List<string>   lstring = new List<string>();

            string         top = "Time(s),X(m),Y(m),Z(m),R(M),Spline X,Spline Y,Spline Z";

            lstring.Add ( top );

            foreach ( RK_time_step step in contiguous )
            {
                string   temp = step.CSV_coord_output;
                         temp += "," + cspline.interpolate_string(step.T);
                lstring.Add ( temp );
            }

            // The name includes glo.frqNum, so each frequency channel gets its own file, and
            // repeating a call for the same channel reuses that name.
            string   filename = @global.RefDir() + "\\glonass_trajectory_for_frequency_channel_" + glo.frqNum.ToString().Trim() + ".txt";

            @global.WriteTextListToFile(filename,lstring);
        }

    }
}
