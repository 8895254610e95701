/*
 * Provides the pieces of a GPS position fix and ties them together through shared instance fields.
 * satpos turns a 16-value broadcast ephemeris into satellite ECEF coordinates. Separate methods
 * give satellite clock, Earth-rotation, Klobuchar ionosphere and troposphere terms. solve runs an
 * iterated least-squares fit for receiver ECEF position and a range offset. conv_lla_ecef and
 * conv_ecef_lla convert between latitude/longitude/height and ECEF, with helpers that work in
 * semicircles. The find_* and get_* methods read svn, svnglo and timeepoch data, so those fields
 * must be filled before use; diagnostics print only when a debug flag is set.
 */
using System;
using System.Collections.Generic;
using GISRecorder2;


namespace WelbeLor
{
    /// <summary>
    /// Acts as the shared solver state: the constants, parsed RINEX data, debug switches and last
    /// results sit in public fields below, and the properties expose the results.
    /// </summary>
    public class solbase
    {	
    	
    	// corrections output
    	public mivazo_corrections dlg=null;
    	public corrections_output Cors {get{return cors;}}
    	public EarthCoordinate Corrected { get { return corrected; } }
       public EarthCoordinate Rover { get { return rover; } }
       public EarthCoordinate Reference { get { return reference; } set{ reference=value;} }
       public sat_list Satlist {get {return slist;}}
       
       public double diffcor { get { return error_to_fixed; } }
       /// <summary>
       /// Both diffrov and diffref dereference hp, so the home position must be loaded before
       /// reading them.
       /// </summary>
       public double diffrov { get { return diff2d(rover, hp.ec); } }
       public double diffref { get { return diff2d(reference, hp.ec); } }
       public double time { get { return Trc; } }	
       

       // given 2 lla points get distance
	public double diff2d(EarthCoordinate a,EarthCoordinate b)
	{
		// Vincenty also returns the back and forward azimuths through these refs; only the
		// distance is kept.
		double baz=0.0;
		double faz=0.0;
		double s;
		s=global_gps.distVincenty(a,b,true,ref baz,ref faz);
		return s;
	}
	// given 2 lla points get distance
	public double diff3d(EarthCoordinate a,EarthCoordinate b)
	{
		// Latitude is about 111257 m per degree and Longitude is about
		// 68875 M per degree only at latitude of 54! Ref. Wikipedia

		double dx=(a.latdeg-b.latdeg)*111225;
		double dy=(a.londeg-b.londeg)*68875;
		double dz=a.altdeg-b.altdeg;
		
		double s=Math.Sqrt(dx*dx+dy*dy+dz*dz);
		return s;
	}

	#region debug lines
    // Diagnostics method
		public void add(string line)
		{
			// Every add overload returns without formatting anything unless
			// global_cor.debug_detail is set, so leaving debug calls in hot loops costs little.
			if (global_cor.debug_detail) global.diagnostic(line);
		}
		public void add(string label,double d)
		{
			if (global_cor.debug_detail==false) return;
			string line = label + " " + d.ToString();
			global.diagnostic(line);
		}
		public void add(string label,int i)
		{
			if (global_cor.debug_detail == false) return;
			string line = label + " " + i.ToString();
			global.diagnostic(line);
		}
		public void add(string label,double[] x,int n)
		{
			if (global_cor.debug_detail == false) return;
			string line = label + ": ";
			for(int i=0;i<n;i++)
			{
				// Only the first n entries are written, each with four decimals and a trailing
				// comma, so n must not exceed x.Length.
				string v = x[i].ToString("F4") + ",";
				line = line + v;
			}
			global.diagnostic(line);
		}
		#endregion
		
		#region Inverse Matrix
		// inverse
		public double sub(double[,] A, long r, long c_)
		{
	 
			// Returns the 3x3 minor of the 4x4 matrix A left after removing row r and column c_,
			// both counted from 1. The minor is evaluated by cofactor expansion down its first
			// column.
			double[,] A_ = new double[3, 3];
			long ii;
			long i_ = 0;
			for (ii = 0; ii <= 3; ii++)
			{
				if (ii + 1 != r)
				{
					i_ = i_ + 1;
					long jj;
					long j_ = 0;
					for (jj = 1; jj <= 4; jj++)
					{
						if (jj != c_)
						{
							j_ = j_ + 1;
							// jj runs 1..4 so that it can be compared with the 1-based c_; the
							// source column is therefore jj - 1.
							A_[i_ - 1, j_ - 1] = A[ii, jj - 1];
						}
					}
				}
			}
			return A_[0, 0] * (A_[1, 1] * A_[2, 2] - A_[1, 2] * A_[2, 1]) 
				 + A_[1, 0] * (A_[2, 1] * A_[0, 2] - A_[0, 1] * A_[2, 2]) 
				 + A_[2, 0] * (A_[0, 1] * A_[1, 2] - A_[0, 2] * A_[1, 1]);
		}

		/// <summary>
		/// Gauss-Newton fit of receiver position and a range offset. Xr is the starting guess and
		/// is overwritten with the result, and Cr receives the fourth unknown. Xs, SV and P must
		/// hold at least global_cor.satdim slots, and only slots with SV true are used. Returns
		/// false on a singular normal matrix, a failed alglib inversion or reaching six passes,
		/// with the reason in errorstring for the last case.
		/// </summary>
		public bool solve(double[,] Xs, bool[] SV, double[] P, double[] Xr, ref double Cr)
		{
			errorstring = "";

            // calculates the position in ecef of the rover
			// solution from satellite vectors, their pseudoranges, and 	
			// approximation

			
			long ii, jj, kk, nn;
			
			double[] R = new double[global_cor.satdim];
			double[] L = new double[global_cor.satdim];
			double[,] A = new double[global_cor.satdim, 4];
			double[] AL = new double[4];
			double[,] AAT = new double[4, 4];
			double[,] AI = new double[4, 4];

			long sign;
			double det;

			double[] D = new double[4];
			double[] XYZ = new double[3];
			double LAT = 0;
			double LON = 0;
			double ALT = 0;

			bool stat=true;

			nn=0;

            

            // Logs the starting guess converted to degrees and height when debug_matrix is on.
            if (debug_matrix)
            {
                global.diagnostic ("Solve start");
                XYZ2LLA(Xr, XYZ);
                LAT = XYZ[0] * 180.0 / Math.PI;
                LON = XYZ[1] * 180.0 / Math.PI;
                ALT = XYZ[2];
                global.diagnostic("Iteration; " + nn.ToString() + " Pos LLA: " + global.Display_DMS(LAT, true) + ", " + global.Display_DMS(LON, false) + ", " + ALT.ToString("F4"));
            }

			do{
				nn = nn + 1;
				
				for (jj=0;jj<global_cor.satdim;jj++)
				{
					if (SV[jj])
					{
						// Geometric range from the current guess to satellite jj; L is the
						// observed-minus-computed residual.
						R[jj]=Math.Sqrt(
							(Xr[0]-Xs[jj,0])*(Xr[0]-Xs[jj,0])+
							(Xr[1]-Xs[jj,1])*(Xr[1]-Xs[jj,1])+
							(Xr[2]-Xs[jj,2])*(Xr[2]-Xs[jj,2])
							);
                        L[jj] = P[jj] - R[jj];

                        // This prints a residual line for every used satellite whenever any
                        // GLONASS satellite is in SV, independently of debug_matrix.
                        if (global_cor.has_at_least_one_glonass_satellite(SV))
                        {
                            global.diagnostic("Range residual for: " + jj.ToString() + " P: " + P[jj].ToString("F3") + " R: " + R[jj].ToString("F3") + " L: " + L[jj].ToString("F3"));
                            
                        }

                        for (ii=0; ii<3; ii++)
						{
							// The first three columns are the unit vector from satellite to
							// receiver, which is the derivative of R with respect to Xr. The
							// fourth column, -1, carries the range offset.
							A[jj,ii]=(Xr[ii]-Xs[jj,ii])/R[jj];
						}

						// L holds no offset term, so each pass solves the full offset afresh and
						// D[3] is a total value, not an increment.
						A[jj,3]=-1;	
					}
				}

                if (debug_matrix)
                {
                    display_matrix_design(L, A, SV, (int)nn);
                }
                

				for ( ii=0;ii<4;ii++)
				{
					
					// AL = A transposed times L, the right-hand side of the normal equations
					// (AᵀA)·D = AᵀL.
					AL[ii]=0;
					
					for(jj=0;jj<global_cor.satdim;jj++)
					{
						if(SV[jj]) AL[ii]=AL[ii]+A[jj,ii]*L[jj];

					}
				}
				
				// Matrix multiply A transpose by A.
				
				for( ii=0; ii<4; ii++)
				{
						
					for(jj=0;jj<4;jj++)
					{
						AAT[ii,jj]=0;

						for(kk = 0; kk < global_cor.satdim; kk++)
						{
							if (SV[kk]) AAT[ii,jj] = AAT[ii,jj]+A[kk,ii]*A[kk,jj];
						}
					}
				}
				
				// Take inverse of AA transpose
				
				det=AAT[0,0]*sub(AAT,1,1) - AAT[1,0]*sub(AAT, 2, 1) + AAT[2,0]*sub(AAT, 3, 1) - AAT[3,0]*sub(AAT, 4, 1);

				// trap singularity.
				
				if (double.IsNaN(det) || det == 0)
				{
					stat = false;
				}
				else
				{
					stat = true;
					
					if (debug_matrix)
					{
						global.diagnostic("Matrix + Vector (determinant):- " + det.ToString());

						for(ii=0;ii< 4;ii++)
						{
							string bb = "";
							for(jj=0;jj< 4;jj++)
							{
								bb = bb + AAT[ii,jj].ToString() + " ";
							}
							bb =bb +" ... " + AL[ii];
							global.diagnostic(bb);
						}
					}

					if (use_alglib)
					{
					
					// alglib inverts AAT in place, and info 1 signals success. D and Xr are still
					// updated from this pass before the loop condition sees stat.
					alglib.matinv.matinvreport z=new alglib.matinv.matinvreport();
					z.r1=0;
					z.rinf=0;
	
		   			int info=-1;
		  
		  			alglib.matinv.rmatrixinverse(ref AAT,4,ref info,z);
					stat=(info==1);
					
					for ( ii=0;ii<4;ii++)
					{
						D[ii]=0;
						for (jj=0; jj<4; jj++)
						{
							// D = inverse(AAT) · AL; its first three entries are the ECEF position
							// step in metres.
							D[ii]=D[ii]+AAT[ii,jj]*AL[jj];
						}
					}

					for (ii=0; ii<3; ii++)
					{
						Xr[ii]=Xr[ii]+D[ii];
					}


                    if (debug_matrix)
					{
						global.diagnostic("iteration:  " + nn.ToString() + " Xr[0]: " + Xr[0].ToString("F5") + " Xr[1]: " + Xr[1].ToString("F5") + " Xr[2]: " + Xr[2].ToString("F5") + 
							" D[0]: " + D[0].ToString("F5") + " D[1]: " + D[1].ToString("F5") + " D[2]: " + D[2].ToString("F5") + " D[3]: " + D[3].ToString("F5"));
						XYZ2LLA(Xr,XYZ);
						LAT = XYZ[0]*180.0/Math.PI;
						LON = XYZ[1]*180.0/Math.PI;
						ALT = XYZ[2];
						global.diagnostic("Pos LLA: " + global.Display_DMS(LAT, true) + ", " + global.Display_DMS(LON, false) + ", " + ALT.ToString("F4"));

						// AAT now holds the inverse, so this diagnostic recomputes D from it, next
						// to the determinant of the original matrix.
						display_matrix_inversion(AL,AAT,det);

					}

                    }
                    else
                    {

                        // this order is used by the matrix inversion.
						for (ii=1;ii<5;ii++)
						{
							for (jj=1; jj<5; jj++)
							{
								kk = ii + jj;
								if ((kk & 1) != 0)
								{ // odd numbers
									sign = -1;
								}
								else
								{
									sign = 1;
								}
								AI[ii-1,jj-1]=sign*sub(AAT,jj,ii)/det;
							}
						}

						for (ii=0;ii<4;ii++)
						{
							D[ii]=0;
							for (jj=0; jj<4; jj++)
							{
								D[ii]=D[ii]+AI[ii,jj]*AL[jj];
							}
						}

                        for (ii = 0; ii < 3; ii++)
                        {
                            Xr[ii] = Xr[ii] + D[ii];
                        }

                    }
				}
			}while(nn != 6 & (Math.Abs(D[0]) + Math.Abs(D[1]) + Math.Abs(D[2])) >= 0.01 & stat);

			// Cr is the offset from the final pass only, which is valid because each pass solves
			// it in full.
			Cr=D[3];
			
			// Reaching the sixth pass is reported as failure whatever that pass's step size was.
			if (nn == 6)
			{
				errorstring = "solve iterations exceeded! : " + nn.ToString();
				stat=false; // note that we failed				
			}
			
			else
			{
                if(debug_matrix) global.diagnostic("Iterations used: " + nn.ToString());
			}


            if(debug_matrix) global.diagnostic("Solve end");
			return stat;
		}
		
		/// <summary>
		/// With use_decimals, every slot of Xs and P is cast to decimal, including slots whose SV
		/// is false. A NaN or infinite value there makes the decimal cast throw OverflowException.
		/// Results are cast back into Xr and Cr only after solve_using_decimals returns.
		/// </summary>
		public bool solve(double[,] Xs, bool[] SV, double[] P, double[] Xr, ref double Cr, bool use_decimals)
		{
			if (use_decimals)
			{
                decimal[,] decimal_Xs = new decimal[global_cor.satdim, 3];
                decimal[] decimal_P = new decimal[global_cor.satdim];
                decimal[] decimal_Xr = new decimal[3];
                decimal decimal_Cr = 0;

                for(int i=0;i<global_cor.satdim;i++)
                {

                    decimal_Xs[i, 0] = (decimal)Xs[i, 0];
                    decimal_Xs[i, 1] = (decimal)Xs[i, 1];
                    decimal_Xs[i, 2] = (decimal)Xs[i, 2];
                    decimal_P[i] = (decimal)P[i];

                }

                for (int i = 0; i < 3; i++)
                {

                    decimal_Xr[i] = (decimal) Xr[i];

                }



                bool stat = solve_using_decimals(decimal_Xs, SV, decimal_P, decimal_Xr, ref decimal_Cr);
			
				Cr = (double) decimal_Cr;
                for (int i = 0; i < 3; i++)
                {

                    Xr[i] = (double)decimal_Xr[i];

                }

                return stat;
            }
			else
			{
                return solve(Xs, SV, P, Xr, ref Cr);
			}
		}
		#endregion

        #region Non Linear LSE
    	
        // inverse LSE decimals
		// inverse	
		public decimal sub_using_decimal(decimal[,] A, long r, long c_)
		{
	 
			// Decimal twin of sub: the same 1-based row and column removal and the same
			// first-column cofactor expansion.
			decimal[,] A_ = new decimal[3, 3];
			long ii;
			long i_ = 0;
			for (ii = 0; ii <= 3; ii++)
			{
				if (ii + 1 != r)
				{
					i_ = i_ + 1;
					long jj;
					long j_ = 0;
					for (jj = 1; jj <= 4; jj++)
					{
						if (jj != c_)
						{
							j_ = j_ + 1;
							A_[i_ - 1, j_ - 1] = A[ii, jj - 1];
						}
					}
				}
			}
			return A_[0, 0] * (A_[1, 1] * A_[2, 2] - A_[1, 2] * A_[2, 1]) 
				 + A_[1, 0] * (A_[2, 1] * A_[0, 2] - A_[0, 1] * A_[2, 2]) 
				 + A_[2, 0] * (A_[0, 1] * A_[1, 2] - A_[0, 2] * A_[1, 1]);
		}

        // decimal square root
        public decimal sqrt(decimal x)
        {
            // Newton iteration for the square root, starting from x/2. It stops when two
            // successive estimates differ by less than 1e-20 or after 100 steps. Example for x =
            // 16: 8, then 5, then 4.1, and so on, converging to 4. An input of 0 divides by zero
            // on the first step and throws DivideByZeroException.
            decimal s = 0;
            decimal xa = x * (decimal)0.5;
            int max_rep = 100;
            decimal max_err = 0.00000000000000000001m;


            for (int i=0;i<max_rep;i++)
            {
                xa = (xa + x / xa) / 2;
                if (Math.Abs(xa - s) < max_err)
                {
                    break;
                }
                else
                {
                    s = xa;
                }
            }

            return xa;
        }

		/// <summary>
		/// Mirrors the non-alglib branch of solve in decimal arithmetic, with the custom sqrt for
		/// ranges. It uses the same six-pass limit and 0.01 m step test, and fills Xr and Cr the
		/// same way.
		/// </summary>
		public bool solve_using_decimals(decimal[,] Xs, bool[] SV, decimal[] P, decimal[] Xr, ref decimal Cr)
		{
			
			errorstring = "";
			
			long ii, jj, kk, nn;
			
			decimal[] R = new decimal[global_cor.satdim];
			decimal[] L = new decimal[global_cor.satdim];
			decimal[,] A = new decimal[global_cor.satdim, 4];
			decimal[] AL = new decimal[4];
			decimal[,] AAT = new decimal[4, 4];
			decimal[,] AI = new decimal[4, 4];

			long sign;
			decimal det;

			decimal[] D = new decimal[4];


			bool stat=true;

			nn=0;

			do
			{
				nn = nn + 1;
				
				for (jj=0;jj<global_cor.satdim;jj++)
				{
					if (SV[jj])
					{
						R[jj]=sqrt(
							(Xr[0]-Xs[jj,0])*(Xr[0]-Xs[jj,0])+
							(Xr[1]-Xs[jj,1])*(Xr[1]-Xs[jj,1])+
							(Xr[2]-Xs[jj,2])*(Xr[2]-Xs[jj,2])
							);
						L[jj]=P[jj]-R[jj];


						for (ii=0; ii<3; ii++)
						{
							A[jj,ii]=(Xr[ii]-Xs[jj,ii])/R[jj];
						}

						A[jj,3]=-(decimal)1.0;	
				
					}
				}

				for ( ii=0;ii<4;ii++)
				{
					
					AL[ii]=0;
					
					// This right-hand-side sum walks a fixed 32 slots rather than
					// global_cor.satdim, so SV, A and L need at least 32 entries.
					for(jj=0;jj<32;jj++)
					{
						if(SV[jj]) AL[ii]=AL[ii]+A[jj,ii]*L[jj];

					}
				}

				// Matrix multiply A transpose by A.
				
				for( ii=0; ii<4; ii++)
				{
						
					for(jj=0;jj<4;jj++)
					{
						AAT[ii,jj]=0;

						for(kk = 0; kk < global_cor.satdim; kk++)
						{
							if (SV[kk]) AAT[ii,jj] = AAT[ii,jj]+A[kk,ii]*A[kk,jj];
						}
					}
				}

				// Take inverse of AA transpose
				
				det=AAT[0,0]*sub_using_decimal(AAT,1,1) - AAT[1,0]*sub_using_decimal(AAT, 2, 1) + AAT[2,0]*sub_using_decimal(AAT, 3, 1) - AAT[3,0]*sub_using_decimal(AAT, 4, 1);

				// trap singularity.
				
				if (det == 0)
				{
					stat = false;
				}
				else
				{
					stat = true;

					// this order is used by the matrix inversion.
					for (ii=1;ii<5;ii++)
					{
						for (jj=1; jj<5; jj++)
						{
							kk = ii + jj;
							if ((kk & 1) != 0)
							{ // odd numbers
								sign = -1;
							}
							else
							{
								sign = 1;
							}
							AI[ii-1,jj-1]=(decimal)sign*sub_using_decimal(AAT,jj,ii)/det;
						}
					}

					for (ii=0;ii<4;ii++)
					{
						D[ii]=0;
						for (jj=0; jj<4; jj++)
						{
							D[ii]=D[ii]+AI[ii,jj]*AL[jj];
						}
					}

					for (ii=0; ii<3; ii++)
					{
						Xr[ii]=Xr[ii]+D[ii];
					}
				}
			}while(nn != 6 & (Math.Abs(D[0]) + Math.Abs(D[1]) + Math.Abs(D[2])) >= (decimal)0.01 & stat);

			Cr=D[3];
			
			if (nn == 6)
			{
				errorstring = "solve iterations : " + nn.ToString();
				stat=false; // note that we failed
				
			}
			
			else
			{
                // On success the pass count is logged through add, which depends on
                // global_cor.debug_detail, not on debug_matrix.
                @add("Iterations used: " + nn.ToString());
				

			}
               
			
			return stat;
		}
		#endregion
        
        #region misc debug stuff
   
		public void display_pseudorange_errors(double[,] Xs, double[] Praw, double[] Pcor, double[] Xr, bool[] SV)
		{
			// PRNs count from 1 while arrays count from 0, so satellite prn lives in slot prn - 1.
			for (int prn = 1; prn <= global_cor.satdim; prn++)
			{
				if (SV[prn - 1])
				{
					double dx = Xs[prn - 1, 0] - Xr[0];
					double dy = Xs[prn - 1, 1] - Xr[1];
					double dz = Xs[prn - 1, 2] - Xr[2];
					double this_range = Math.Sqrt(dx * dx + dy * dy + dz * dz);
					// Absolute gap between the corrected pseudorange and the geometric range from
					// Xr.
					double diff = Math.Abs(Pcor[prn - 1] - this_range);
					global.diagnostic("prn: " + prn.ToString() + " dx: " + dx.ToString("F5") + " dy: " + dy.ToString("F5") + " dz: " + dz.ToString("F5") + " range: " + this_range.ToString("F5") + " praw: " + Praw[prn - 1].ToString("F5") + " pcor: " + Pcor[prn - 1].ToString("F5") + " diff: " + diff.ToString("F5"));
					
				}
			}
		}

		public void display_satellite_position_errors(double[,] Xs, double[] Praw, double[] az, double[] el, double[] Xr, bool[] SV)
		{
		}

		/// <summary>
		/// Expects AA to be the already-inverted normal matrix, as passed after the alglib branch,
		/// so D here repeats the solver's update for display.
		/// </summary>
		public void display_matrix_inversion(double[] AL,double[,] AA, double det)
		{
			double[] D = new double[4];

			global.diagnostic("Inversion Det: " + det.ToString());
			for ( int ii=0;ii<4;ii++)
			{
				D[ii]=0;
				string line = "";
				for (int jj=0; jj<4; jj++)
				{
					line = line + AA[ii,jj].ToString() + "   ";
					D[ii]=D[ii]+AA[ii,jj]*AL[jj];
				}
					
				line = line + " AL: " + AL[ii] + " D: " + D[ii].ToString("F5");
					
				global.diagnostic(line);
			}

		}

		public void display_matrix_design(double[] L, double[,] A, bool[] SV, int iteration)
		{
			global.diagnostic("Design Matrix for iteration: " + iteration.ToString());
			for (int prn = 1; prn <= global_cor.satdim; prn++)
			{
				if (SV[prn - 1])
				{
					string line = " prn: " + prn.ToString() + "   ";
					for (int jj = 0; jj <= 3; jj++)
					{
						line = line + A[prn - 1, jj].ToString("F5") + "   ";
					}
					line = line + " L: " + L[prn - 1].ToString("F5");

					global.diagnostic(line);
				}
			}

		}

        #endregion
   
        #region Coordinate conversion functions

		

		/// <summary>
		/// The angle is in semicircles, where 1 equals π radians; it is multiplied by π before
		/// Math.Sin and Math.Cos.
		/// </summary>
		public static void sincos(double angle, ref double sinangle, ref double cosangle)
		{
			sinangle = Math.Sin(angle * Math.PI);
			cosangle = Math.Cos(angle * Math.PI);
		}

		public static double tang(double angle)
		{
			return Math.Sin(angle * Math.PI) / Math.Cos(angle * Math.PI);
		}

		/// <summary>
		/// Returns the angle in semicircles. The first argument is the numerator, so arktan(p, k)
		/// equals atan(p/k)/π for k &gt; 0.
		/// </summary>
		public static double arktan(double x, double y)
		{
			// same as C# atan2
			return Math.Atan2(x, y) / Math.PI;
		}

		/// <summary>
		/// lla holds latitude and longitude in radians and height in metres. r is the ellipsoid's
		/// prime-vertical radius of curvature. Example: lat 0, lon 0, height 0 gives ecef =
		/// (6378137, 0, 0).
		/// </summary>
		public void conv_lla_ecef(double[] lla, ref double[] ecef)
		{
			double slat, clat, slon, clon;

			
			
				slat = Math.Sin(lla[0]);
				clat = Math.Cos(lla[0]);
				slon = Math.Sin(lla[1]);
				clon = Math.Cos(lla[1]);

				 
				double r=a_axis /Math.Sqrt(1-e_squared * slat * slat);

				ecef[0]=(r+lla[2])*clat*clon;
				ecef[1]=(r+lla[2])*clat*slon;
				// Height is added after scaling r by (1 - e²), because the z axis of the ellipsoid
				// is shortened.
				ecef[2]=(r*(1-e_squared)+lla[2])*slat;
				
		}

		public void conv_ecef_lla(double[] ecef,ref double[] lla)
		{
			
			// Latitude/Longitude based on ECEF XYZ coordinates. Page 77 M Navigation Book
			int loop;
			double xx, yy, zz;
            double sa = 0, ca = 0;
            double ss, r;

			xx = ecef[0];
			yy = ecef[1];
			zz = ecef[2];

			// Longitude comes straight from atan2 in radians; only latitude needs iteration.
			lla[1] = Math.Atan2(yy, xx);
			

			double s;
			double h = 0;
			double p;
			double q;
			double ht1;

			s=Math.Sqrt(xx*xx+yy*yy);
			// s is the distance from the polar axis. It is clamped to 0.1 m so that p = z/s stays
			// finite for points on or near the axis.
			if(s < 0.1) s = 0.1;
			p=zz/s;
			// The starting latitude assumes zero height: atan(p/(1-e²)), in semicircles.
			q=arktan(p,1.0-e_squared);
			loop=0;

			

			do{

				sincos(q,ref sa,ref ca);
				
				ss=sa*sa;
				r=a_axis/Math.Sqrt(1-e_squared*ss);
				
				ht1=h;
				// Each pass recomputes the prime-vertical radius for the current latitude, derives
				// height from it, then refines latitude. It stops when height changes by 1e-10 m
				// or less, or once the loop counter exceeds 50, which allows at most 51 passes.
				h=s/ca-r;
				q=arktan(p*(r+h),(1-e_squared)*r+h);
				loop=loop+1;

			}while(Math.Abs(h-ht1) > 0.0000000001 && !(loop > 50));
			

			// q is in semicircles, so it is multiplied by π to return radians in lla[0].
			lla[0] = q * Math.PI;
			lla[2] = h;


		}

		public bool is_within_altitude_error()
		{
			// In standalone-replacement mode the check is skipped. Otherwise both positions must
			// exist and differ in height by less than max_altitude_error_limit. With the default
			// of 10, a 10.0 m gap fails.
			if (replace_with_standalone) return true;
			if (Corrected == null || Rover == null) return false;
			
			
			double diff = Corrected.altdeg - Rover.altdeg;
			if (Math.Abs(diff) >= max_altitude_error_limit) return false; else return true;
		}


		public void diag_vector(string label, double[] vector, string format)
		{
			if (!global_cor.debug_detail) return;
			string line = label + " ";
			for (int i = 0; i < vector.Length; i++)
			{
				string s = vector[i].ToString(format) + " ";
				line = line + s;
			}

			global.diagnostic(line);
			
		}
		
		public void diag_matrix(string label, double[,] matrix, int rows, int cols, string format, double det)
		{
			if (!global_cor.debug_detail) return;
			// diagnostic outrput
			global.diagnostic(label);
			global.diagnostic("Determinant: " + det.ToString(format));
			for (int row = 0; row < rows; row++)
			{
				string line = "row " + row.ToString() + ": ";
				for (int col = 0; col < cols; col++)
				{
					string s = matrix[row, col].ToString(format) + " ";
					line = line + s;
				}
				global.diagnostic(line);
			}
			global.diagnostic("End of " + label);
			
		}

		public void diag_matrix(string label, double[,] matrix, int rows, int cols, string format)
		{
			if (!global_cor.debug_detail) return;
			// diagnostic outrput
			global.diagnostic(label);
			for (int row = 0; row < rows; row++)
			{
				string line = "row " + row.ToString() + ": ";
				for (int col = 0; col < cols; col++)
				{
					string s = matrix[row, col].ToString(format) + " ";
					line = line + s;
				}
				global.diagnostic(line);
			}
			global.diagnostic("End of " + label);
			
		}

		public gpsephemeris find_ephemeris_at_prn(int prn)
		{
			// Returns the first non-null GPS ephemeris with matching sv, or null if none matches.
			foreach (gpsephemeris e in svn)
			{
				if (e != null && e.sv == prn)
				{
					return e;
				}
			}
			return null;
		}

		public gloephemeris find_glonass_ephemeris_at_prn(int prn)
		{
			foreach (gloephemeris e in svnglo)
			{
				if (e != null && e.PRN == prn)
				{
					return e;
				}
			}
			return null;
		}

		public double find_pseudorange_at_prn(timeepoch te,int prn)
		{
			// The foreach plus IndexOf yields the first list position holding prn, so duplicate
			// PRNs map to their first entry. The range list must be aligned with satno, and NaN is
			// returned when the PRN is absent or has no range.
			foreach (int sat in te.sats.satno)
			{
				if (sat == prn)
				{
					int index = te.sats.satno.IndexOf(sat);
					if (index >= 0 && index < te.prange.ranges.Count)
					{
						return te.prange.ranges[index];
					}
				}
			}

			return double.NaN;

		}

		public double find_carrierrange_at_prn(timeepoch te, int prn)
		{
			foreach (int sat in te.sats.satno)
			{
				if (sat == prn)
				{
					int index = te.sats.satno.IndexOf(sat);
					if (index >= 0 && index < te.carrierphase.phases.Count)
					{
							// Phase is scaled by the PRN's L1 wavelength from global_cor to give a
							// length.
							return te.carrierphase.phases[index] * global_cor.L1_wavelength(prn);
					}
				}
			}

			return double.NaN;
			
		}

		public double[] get_ephemeris_at_prn(int prn)
		{
			// Packs the ephemeris in the fixed order that satpos reads from eph[0..15]. All slots
			// are NaN when no ephemeris exists, so callers must test for NaN.
			double[] x = new double[16];
			gpsephemeris sel = find_ephemeris_at_prn(prn);
			if (sel == null)
			{
				for (int i = 0; i < 16; i++)
				{
					x[i] = Double.NaN;
				}
			}
			else
			{
				x[0] = sel.crs;
				x[1] = sel.deln;
				x[2] = sel.m0;
				x[3] = sel.cuc;
				x[4] = sel.ecc;
				x[5] = sel.cus;
				x[6] = sel.rootA;
				x[7] = sel.toe;
				x[8] = sel.cic;
				x[9] = sel.omega0;
				x[10] = sel.cis;
				x[11] = sel.inc0;
				x[12] = sel.crc;
				x[13] = sel.argPer;
				x[14] = sel.omegaDot;
				x[15] = sel.incDot;

			}

			return x;
		}

		public double[] get_clock_at_prn(int prn)
		{
			// Order {tgd, toc, af0, af1, af2}, all NaN when the PRN has no ephemeris.
			double[] x = new double[5];
			gpsephemeris sel = find_ephemeris_at_prn(prn);
			if (sel == null)
			{

				for (int i = 0; i < 5; i++)
				{
					x[i] = Double.NaN;
				}
			}
			else
			{
				x[0] = sel.tgd;
				x[1] = sel.toc;
				x[2] = sel.af0;
				x[3] = sel.af1;
				x[4] = sel.af2;

			}

			return x;
		}

		/// <summary>
		/// Returns the satellite clock offset in seconds at transmit time Ttr, or NaN if there is
		/// no ephemeris. clock holds {tgd, toc, af0, af1, af2}, so this expression uses af0
		/// as the constant term and af2 as the quadratic term.
		/// </summary>
		public double get_SV_clock_correction(int prn, double Ttr, double Trel)
		{
			double TransmitTime = double.NaN;
			
			double[] clock = get_clock_at_prn(prn);

			// A NaN tgd marks a missing ephemeris, and the NaN is returned unchanged.
			if (double.IsNaN(clock[0]))
			{
				
				return TransmitTime;
			}

			// Example: af0 = 1e-4, af1 = 1e-11, af2 = 0, toc = 0, Ttr = 1000, Trel = 0 and tgd = 0
			// give 1e-4 + 1e-8 = 1.0001e-4 s.
			TransmitTime= clock[2] + clock[3] * (Ttr - clock[1]) + clock[4] * (Ttr - clock[1]) * (Ttr - clock[1]) + Trel - clock[0];

			return TransmitTime;
		}

		public double[] get_ionosphere_array(List<timeepoch> epochs)
		{
			gpsionospheric selected = null;

			// Takes the first epoch in list order that carries ionosphere parameters; later epochs
			// are ignored.
			foreach (timeepoch te in epochs)
			{
				gpsionospheric how_the_ionosphere_is_behaving = te.ionosphere;
				if (how_the_ionosphere_is_behaving != null)
				{
					selected = how_the_ionosphere_is_behaving;
					break;
				}
			}

			// Layout {alpha0..alpha3, beta0..beta3}, which is the order ionocorr reads. All
			// entries are NaN when no epoch has parameters.
			double[] x = new double[8];
			int i;

			if (selected == null)
			{
				for (i = 0; i < 8; i++)
				{
					x[i] = Double.NaN;
				}
			}
			else
			{
				if (selected != null)
				{
					x[0] = selected.alpha0;
					x[1] = selected.alpha1;
					x[2] = selected.alpha2;
					x[3] = selected.alpha3;
					x[4] = selected.beta0;
					x[5] = selected.beta1;
					x[6] = selected.beta2;
					x[7] = selected.beta3;

				}
			}

			return x;
		}

		public double[] satellite_movement_during_code_transmission(double[] Xsat, double transit_time)
		{
			// Angle the Earth turns while the signal travels. Example: 0.07 s times 7.292115e-5
			// rad/s gives about 5.1e-6 rad.
			double rotation_of_earth = transit_time * We;
			
			rotation_of_earth = transit_time * We;

			double[] Xs=new double[3];
	
			// Rotates the satellite's x and y about the z axis by that angle; z is unchanged.
			Xs[0]=Xsat[0]*Math.Cos(rotation_of_earth)+Xsat[1]*Math.Sin(rotation_of_earth);
			Xs[1]=Xsat[1]*Math.Cos(rotation_of_earth)-Xsat[0]*Math.Sin(rotation_of_earth);
			Xs[2]=Xsat[2];

			return Xs;

		}


		public double L1_wavelength = 0.190293672798;

		/// <summary>
		/// a_axis and e_squared are the WGS84 semi-major axis and first eccentricity squared used
		/// by both coordinate conversions.
		/// </summary>
		public double a_axis = 6378137.0;
		public double e_squared = 0.00669437999014;
		/// <summary>
		/// We is the Earth rotation rate used for signal-transit rotation; Wedot is the rate satpos
		/// uses for the node longitude.
		/// </summary>
		public double We = 7.292115e-5;
		public double c = 299792458.0;
		public double Pi = 3.1415926535898;
		public double Wedot = 7.2921151467e-5;
		/// <summary>
		/// mu sets satpos's mean motion, and F scales its relativistic clock term Trel.
		/// </summary>
		public double mu = 3.986005e14;
		public double F = -4.442807633e-10;
		public double OS_DX = 0;
		public double OS_DY = 0;
		public double OS_DZ = 0;

		public double a = 6378137.0;
		public double b = 6356752.31;
		public double e1sqr = 0;
		public double e2sqr = 0;
		

		public int satcount = 0;

		public double Az = 0;
		public double El = 0;
		
		
		public double horizontal_error = -1;
		public double max_altitude_error_limit = 10.0;
		/// <summary>
		/// Written by minimum_distance_to_nearest_fixed_point and read back through diffcor.
		/// </summary>
		public double error_to_fixed = 0.0;

		#endregion
	  
		public bool spline_smooth_data = false;

		public string errorstring = "";

		// exclusion working
		public bool exclude_mode = false;
		public int exclude_current = 0;

		// use Alglib to invert matrix
		public bool use_alglib = true;

		public double MY_LAT = 53.9618081388889;
		public double MY_LON = -1.54812611111111;
		public double MY_ALT = 178.35;
		
        // RINEX parsed data classes
        public gpsionospheric ionospheric = null;
        public gpsreceiver_time rt = null;
        public gpssatellites sats = null;
        public gpspseudorange pr = null;
        public gpspseudorange_smoothing ps = null;
        public gpspseudorange_delta pd = null;
        public gpspseudorange_delta_smoothing pds = null;
        public gpsgeo_position geo_pos = null;
        public gpshome_position hp = null;
        public SVN svn = null;
		public SVN_glo svnglo = null;
        public List<timeepoch> ref_epochs = null;
        public List<timeepoch> rov_epochs = null;
        public int index_ref = -1;
        public int index_rov = -1;
        public timeepoch epoch_ref = null;
        public timeepoch epoch_rov = null;
        public List<bool> common_sats = new List<bool>();
		public List<EarthCoordinate> fixed_coords = new List<EarthCoordinate>();
        public List<gpsephemeris> ephemeris = null;
        public EarthCoordinate approx_pos = null;
        public EarthCoordinate meanref = new EarthCoordinate(0,0,0);
        public EarthCoordinate meanrov = new EarthCoordinate(0,0,0);
        public EarthCoordinate meancal = new EarthCoordinate(0,0,0);
        public double Trc = 0;
        public EarthCoordinate corrected = null;
        public EarthCoordinate rover = null;
        public EarthCoordinate reference = null;
        public sat_list slist = null;
        public corrections_output cors = new corrections_output();
        public hatch_list hatchlist = null;
        public ave_list avelist = null;
        public pseudo_change_list pclist = null;
        // RINEX2
        public bool ephemeris_change = false;  // indicates changed from last time
        public bool ionosphere_change = false;      // indicates changed from last time

        public bool debug_satcoord = false;
        public bool debug_ephemeris = false;
        public bool debug_pseudorange = false;
        public bool debug_ionosphere = false;
        public bool debug_clock = false;
        public bool debug_matrix = false;
        public bool output_position = true;
        public bool output_comparison = false;
        public bool replace_with_standalone = false;
        public int count = 0;
        public double min_elevation = 15.0;
        public int maxiteration = 10;
        public double converence_error = 0.0001;
        public bool use_decimals = false;




        #region functions added to support RINEX2

        /// <summary>
        /// Xo is filled in place, so the caller's array receives the result even though it is
        /// passed on by ref.
        /// </summary>
        public void LLA2XYZ(double[] Xi, double[] Xo)
        {
            // Convert from Lat Lon Alt to Cartesian XYZ
            conv_lla_ecef(Xi, ref Xo);
        }

        public double[] LLA2XYZ(double[] Xi)
        {
            // Convert from Lat Lon Alt to Cartesian XYZ
            double[] xo = new double[3];
            LLA2XYZ(Xi, xo);
            return xo;
        }

        public double[] LLA2XYZ(EarthCoordinate ec)
        {
            double[] x = new double[3];
            LLA2XYZ(ec, x);
            return x;
        }

		public double[] LLA2XYZ(EarthCoordinate ec, double glonass_offset)
		{
			double[] x = new double[3];
			LLA2XYZ(ec, x);
			// The fourth element carries the GLONASS time offset beside the ECEF position.
			return new double[4] {x[0], x[1], x[2], glonass_offset }; // add time parameter to end of array for GLONASS
		}

        public void LLA2XYZ(EarthCoordinate ec, double[] Xo)
        {
            double[] Xi = new double[3];
            // latrad, lonrad and altrad are passed through in that order as radians, radians and
            // height.
            Xi[0] = ec.latrad;
            Xi[1] = ec.lonrad;
            Xi[2] = ec.altrad;
            LLA2XYZ(Xi, Xo);
        }

        public void fixed_points()
        {
        }

        public double distance_between(double[] xs, double[] xr)
        {
            double error = 0;
            double x = xs[0] - xr[0];
            double y = xs[1] - xr[1];
            double z = xs[2] - xr[2];
            error = x * x + y * y + z * z;
            // The guard returns 0 for a zero sum of squares; otherwise the result is the Euclidean
            // distance.
            error = error > 0 ? Math.Sqrt(error) : 0;
            return error;
        }

        public double norm(double[] x, double[] weight, int n)
        {

            double val = 0;

            for (int i = 0; i < n; i++)
            {
                // Weighted norm: the square root of the sum of weight[i]·x[i]² over the first n
                // entries.
                val += x[i] * x[i] * weight[i];
            }

            val = val > 0 ? Math.Sqrt(val) : 0;

            return val;

        }

		public double minimum_distance_to_nearest_fixed_point(EarthCoordinate ec)
		{
			// Starts at double.MaxValue, so an empty fixed_coords list returns MaxValue and also
			// stores it in error_to_fixed.
			error_to_fixed = double.MaxValue;
			foreach (EarthCoordinate fixed_ec in fixed_coords)
			{
				// use lla
				double a = 0;
				double b = 0;
				// The caller's coordinate has its altitude overwritten with each fixed point's
				// altitude before the Vincenty distance is taken.
				ec.alt = fixed_ec.alt;
				double dist = global_gps.distVincenty(ec, fixed_ec, true, ref a, ref b);

				if (dist < error_to_fixed)
				{
					error_to_fixed = dist;
				}
			}

			return error_to_fixed;

		}
		#endregion

        #region tropospheric and ionospheric corrections

        public void calcAzEl(double[] Xs, double[] Xu, ref double Az, ref double El, ref bool stat)
        {
            // coordinate transforms
            double x, y, z;
            // Rows of ATRANS are the local east, north and up unit vectors at the receiver, with
            // up taken along the geocentric radius.
            double[,] ATRANS = new double[3, 3];
            long ii, ix;
            double elsin;
            double[] ECF = new double[3];

            x = Xu[0];
            y = Xu[1];
            z = Xu[2];

            // 5.18
            double a = Math.Sqrt(x * x + y * y);
            if (a == 0) stat = false; else stat = true;
            // A receiver on the z axis has no defined east direction; stat turns false and Az and
            // El keep their earlier values.
            if (!stat) return;	// cannot calculate az/el at polar axes

            // 5.17
            double r = Math.Sqrt(x * x + y * y + z * z);

            // 5.16
            ATRANS[0, 0] = -(y / a);
            ATRANS[0, 1] = (x / a);
            ATRANS[0, 2] = 0;
            ATRANS[1, 0] = -(x * z / (a * r));
            ATRANS[1, 1] = -(y * z / (a * r));
            ATRANS[1, 2] = (a / r);
            ATRANS[2, 0] = x / r;
            ATRANS[2, 1] = y / r;
            ATRANS[2, 2] = z / r;

            // 5.15
            for (ii = 0; ii <= 2; ii++)
            {
                ECF[ii] = 0;
                for (ix = 0; ix <= 2; ix++)
                {
                    // ECF is the receiver-to-satellite vector expressed as east, north and up
                    // components.
                    ECF[ii] = ECF[ii] + (Xs[ix] - Xu[ix]) * ATRANS[ii, ix];
                }
            }

            double X2 = ECF[0] * ECF[0];
            double Y2 = ECF[1] * ECF[1];
            double Z2 = ECF[2] * ECF[2];

            elsin = ECF[2] / Math.Sqrt(X2 + Y2 + Z2);

            if (elsin == 1)
            {
                El = Math.PI / 2;
            }
            else
            {
                // This is asin(elsin) written with atan; the exact-vertical case is handled
                // separately to avoid dividing by zero.
                El = Math.Atan(elsin / Math.Sqrt(1 - elsin * elsin));
            }
            if (ECF[1] == 0 && ECF[0] > 0)
            {
                Az = Math.PI / 2;
            }
            else if (ECF[1] == 0 && ECF[0] < 0)
            {
                Az = Math.PI + Math.PI / 2;
            }

            else
            {
                // Az = atan(east/north), then shifted into the range 0..2π. Example: east -1 and
                // north 1 gives -π/4 + 2π = 7π/4; east 1 and north -1 gives -π/4 + π = 3π/4.
                Az = Math.Atan(ECF[0] / ECF[1]);
                // correct azimuth according to quadrant
                if (ECF[1] < 0)
                {
                    Az = Az + Math.PI;
                }
                else if (ECF[1] > 0 && ECF[0] < 0)
                {
                    Az = Az + Math.PI + Math.PI;
                }


            }




        }
		public double ionocorr(double[] ion, double Latu, double Lonu, double Az, double El, double Ttr)
		{
			// Only a null array gives 0; the all-NaN array from get_ionosphere_array passes
			// through and yields NaN.
			if (ion == null) return 0;
			double v = 0;
			ionocorr(ion, Latu, Lonu, Az, El, Ttr, ref v);
			return v;
		}

        public void ionocorr(double[] ion, double Latu, double Lonu, double Az, double El, double Ttr, ref double dTiono)
        {
            // calculate ionospheric corrections as per coblinmap based on Klobuchar

            double alpha0, alpha1, alpha2, alpha3;
            double beta0, beta1, beta2, beta3;
            double psiu, phiu;
            double F, phii, t, x, AMPE, PERE;

            double A1;
            double A2;
            double A4;
            double A5;

            A1 = 0.0137;
            A2 = 0.11;
            A4 = 43200;
            A5 = 0.416;

            alpha0 = ion[0];
            alpha1 = ion[1];
            alpha2 = ion[2];
            alpha3 = ion[3];

            beta0 = ion[4];
            beta1 = ion[5];
            beta2 = ion[6];
            beta3 = ion[7];

            // convert everything to semicircles
            Latu = Latu / Math.PI;
            Lonu = Lonu / Math.PI;
            Az = Az / Math.PI;
            El = El / Math.PI;



            // psiu is the Earth-centred angle to the ionospheric pierce point; its latitude is
            // then clamped to ±0.416 semicircles.
            psiu = A1 / (El + A2) - 0.022;
            phiu = Latu + psiu * Math.Cos(Az * Math.PI);

            if (phiu > A5)
            {
                phiu = A5;
            }
            else if (phiu < -A5)
            {
                phiu = -A5;
            }


            double lambda = Lonu + psiu * Math.Sin(Az * Math.PI) / Math.Cos(phiu * Math.PI);

            phii = phiu + 0.064 * Math.Cos((lambda - 1.617) * Math.PI);
            // Local time at the pierce point, wrapped once into 0..86400 s.
            t = A4 * lambda + Ttr;

            if (t >= 86400.0)
            {
                t = t - 86400.0;
            }
            else if (t < 0.0)
            {
                t = t + 86400.0;
            }

            // F is the obliquity factor, which grows as elevation drops; El here is in
            // semicircles.
            F = 1 + 16 * (0.53 - El) * (0.53 - El) * (0.53 - El);
            PERE = beta0 + beta1 * phii + beta2 * phii * phii + beta3 * phii * phii * phii;

            // The period has a floor of 72000 s and the amplitude a floor of 0, as the model
            // requires.
            if (PERE < 72000)
            {
                PERE = 72000;
            }

            x = 2 * Math.PI * (t - 50400) / PERE;
            AMPE = alpha0 + alpha1 * phii + alpha2 * phii * phii + alpha3 * phii * phii * phii;


            if (AMPE < 0)
            {
                AMPE = 0;
            }

            // Outside the daytime cosine window only the constant night term of 5 ns applies.
            // Otherwise a cosine approximation is added; for example, x = 0 gives F·(5e-9 + AMPE).
            // The result is a delay in seconds.
            if (Math.Abs(x) >= 1.57)
            {
                dTiono = F * 5.0e-9;
			}
			else
			{
				dTiono = F * (5.0e-9 + AMPE * (1 - x * x / 2 + x * x * x * x / 24));
			}
		}

		public double tropocorr(double El)
		{
			// El is in radians and the result is in metres. At El = π/2 both sines are close to 1,
			// giving about 2.312 + 0.084 = 2.396 m, and the value rises at low elevation.
			double tro = 2.312 / Math.Sin(Math.Sqrt(El * El + 0.0019040)) + 0.084 / Math.Sin(Math.Sqrt(El * El + 0.0006854));
			return tro;
		}
        #endregion
        #region additional functions
        public void calc_error(double lat, double lon, double height) 
        { 
            EarthCoordinate point = new EarthCoordinate(lat, lon, height); 
            // Logs the Cartesian distance in metres from the home position hp to the given point.
            double dist = global_gps.get_cartesian_distance(hp.ec, point); 
            global.WriteDiag("From reference = " + dist.ToString("F3") + " m"); 
        }

        #endregion

		public void satpos(double[] eph, double Ttr, ref double Trel, double[] X)
		{
			double Crs, n, M0, Cuc, ec, Cus, Rootaxis, Toe,
				Cic, OMEGA0, Cis, i0, Crc, w, OMEGADOT, IDOT;

			double n0, tk, M, Mk, E, vk, v, PHI, dr, du, di, r, u, i, OMi, x, y;

			Crs = eph[0];
			// Angular ephemeris terms arrive in semicircles and are multiplied by π to get
			// radians.
			n = eph[1] * Math.PI;
			M0 = eph[2] * Math.PI;

			Cuc = eph[3];
			ec = eph[4];
			Cus = eph[5];

			Rootaxis = eph[6];
			double axis = Rootaxis * Rootaxis;
			Toe = eph[7];
			Cic = eph[8];

			OMEGA0 = eph[9] * Math.PI;
			Cis = eph[10];
			i0 = eph[11] * Math.PI;

			Crc = eph[12];
			w = eph[13] * Math.PI;
			OMEGADOT = eph[14] * Math.PI;


			IDOT = eph[15] * Math.PI;

			if (debug_ephemeris)
			{
				add("Satpos variables");

				add("Crs  ", Crs);
				add("dn   ", n);
				add("M0   ", M0);

				add("Cuc  ", Cuc);
				add("ec   ", ec);
				add("Cus  ", Cus);

				add("A    ", axis);
				add("Toe  ", Toe);
				add("Cic  ", Cic);

				add("W0   ", OMEGA0);
				add("Cis  ", Cis);
				add("i0   ", i0);

				add("Crc  ", Crc);
				add("w    ", w);
				add("Wdot ", OMEGADOT);

				add("Idot ", IDOT);
				add("Ttr  ", Ttr);
				add("  ");
			}

			tk = Ttr - Toe;

			// Moves tk into ±302400 s, half a week, so week rollover is handled. Example: Ttr = 10
			// and Toe = 604790 give tk = -604780, which becomes 20.
			if (tk > 302400.0)
				tk = tk - 604800.0;
			if (tk < -302400.0)
				tk = tk + 604800.0;

			// Mean motion from mu/A³, plus the broadcast correction held in n.
			n0 = Math.Sqrt(mu / (axis * axis * axis));
			n = n0 + n;

			Mk = M0 + n * tk;

			M = Mk;
			// Fixed-point iteration of Kepler's equation; on exit M holds the eccentric anomaly,
			// not the mean anomaly. It stops when successive values differ by less than 1e-8 rad.
			do
			{
				E = M;
				M = Mk + ec * Math.Sin(M);
			} while (Math.Abs(M - E) >= 1.0e-8);

			v = Math.Sqrt(1 - ec * ec) * Math.Sin(M) / (1 - ec * Math.Cos(M));
			x = (Math.Cos(M) - ec) / (1 - ec * Math.Cos(M));
			vk = Math.Atan2(v,x);

			PHI = vk + w;

			// Second-harmonic corrections to argument of latitude, radius and inclination.
			du = Cus * Math.Sin(2 * PHI) + Cuc * Math.Cos(2 * PHI);
			dr = Crs * Math.Sin(2 * PHI) + Crc * Math.Cos(2 * PHI);
			di = Cis * Math.Sin(2 * PHI) + Cic * Math.Cos(2 * PHI);

			u = PHI + du;
			r = axis * (1 - ec * Math.Cos(M)) + dr;
			i = i0 + IDOT * tk + di;
			x = r * Math.Cos(u);
			y = r * Math.Sin(u);

			// Longitude of the ascending node, corrected for Earth rotation so that X comes out in
			// the Earth-fixed frame.
			OMi = OMEGA0 + (OMEGADOT - Wedot) * tk - Wedot * Toe;

			X[0] = x * Math.Cos(OMi) - y * Math.Cos(i) * Math.Sin(OMi);
			X[1] = x * Math.Sin(OMi) + y * Math.Cos(i) * Math.Cos(OMi);
			X[2] = y * Math.Sin(i);

			// Relativistic clock term in seconds, F·e·√A·sin(E), with eph[6] being √A; it is
			// returned through Trel for get_SV_clock_correction.
			Trel = F * ec * eph[6] * Math.Sin(M);

		}


		public void XYZ2LLA(double[] Xi0, double[] Xo)
		{			
			// Convert from Cartesian XYZ to Polar Lat Lon Alt
			conv_ecef_lla(Xi0, ref Xo);
		}

        // function added for RINEX2
        public EarthCoordinate XYZ2LLA(double[] Xi0)
        {
            EarthCoordinate ec = new EarthCoordinate();
            double[] Xo = new double[3];
            XYZ2LLA(Xi0, Xo);
            // Latitude and longitude are stored in radians, and the height in metres goes into
            // altrad.
            ec.latrad = Xo[0];
            ec.lonrad = Xo[1];
            ec.altrad = Xo[2];
            return ec;
        }
    }


}
