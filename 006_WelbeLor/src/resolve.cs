using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WelbeLor
{
	/// <summary>
	/// Resolves integer carrier ambiguities against one reference satellite (sat_hi) and keeps a
	/// least-squares position for each group of satellites that share an N1 value.
	/// </summary>
	public class resolve
	{
		private List<resolve_obs> raw_obs = new List<resolve_obs>();
		private List<resolve_obs> zero_offset_obs = new List<resolve_obs>();
		private List< List<resolve_obs> > common_ambs = new List<List<resolve_obs>>();
		private List<solution_class> solutions = new List<solution_class>();
		private List<double []> errors = new List<double[]>();
		private List<double []> fixedpts = null;
		private mivazo_corrections dlg = null;
		private List<sat_list> satlists = new List<sat_list>();
		private sat_ob sat_hi = null;
		private sat_list slist = null;
		private double [] start_solution = null;
		private double [] approx_point = null;
		private int ambiguity_range = 0;
		private double ambiguity_drange = 0.0;
		
		
		//original constructor
		public resolve ( mivazo_corrections dlg, sat_ob sat_hi, sat_list slist, double [] start_solution,
						 int ambiguity_range, List<double []> fixedpts, double ambiguity_drange, double [] approx_point)
		{
			// The reference satellite and the list are copied, so the per-satellite fields written
			// below do not touch the caller's objects.
			satlists = new List<sat_list>();
			this.sat_hi = sat_hi.complete_copy();
			this.slist = slist.complete_copy;
			satlists.Add(this.slist);
            this.start_solution = start_solution;
            this.approx_point = approx_point;
            this.fixedpts = fixedpts;
            this.ambiguity_range = ambiguity_range; //ranges from negative margin to possitive up to the range specified
            this.ambiguity_drange = ambiguity_drange;  //maximum allowed distance from the start value for a possible solution
            this.dlg = dlg;
            //initialise the variables for calculation
            initialise_variables();			
			determine_R1_for_all_satellites(this.slist);
			//having got the list of R1,R1 values we can match up the common positions (epoch is 0 so no problem about residual possible distance differences)
			solutions = new List<solution_class>();
			// common_ambs stays empty if the ambiguity search threw, and then no solution is
			// added.
			foreach ( List<resolve_obs> robs in common_ambs)
			{
				resolve_solution(robs);
			}
		}
		
		//after everything has been done we can get the "optimum" solution using logic
		//we will go through the solutions, find the one with the least distance error introduced from the original value and digress
		//use the ecef pack for constructing the strings that will be output to comps file
		// all the solutions have come out in satellite order small to big prn
		public double [] Get_Optimum_Solution()
		{
			// Picks the entry with the smallest error_distance, which is the planar distance from
			// the start solution. The result is null when no group gave an accepted solution.
			double [] solution = new double[3];
			int n = this.solutions.Count;
			int index = -1;
			double mini = double.MaxValue;
            for ( int i = 0; i < solutions.Count; i++)
			{
				solution_class s = solutions[i];
				if ( s.error_distance < mini)
				{
					index = i;
					mini = s.error_distance;
				}
			}
			if ( solutions.Count == 0)
				return null;
			
			int ind = index;

			// Each comparison line reads "index,topcon,double_diff,final", with distances from
			// valid_error_and_solution.
			if ( dlg.fixedfilename.Length > 0)
			{
				//we will output for comparison
				int n1 = dlg.comparison_list.Count; //we are counting from 0
				string s = n1.ToString() + "," + solutions[ind].ErrorString;
				dlg.comparison_list.Add(s);
			}
			
			solution = solutions[ind].XYZ;
						
			return solution;
		
		}

		/// <summary>
		/// Only accepted solutions are stored. A null from the solver means the group was rejected.
		/// </summary>
		public solution_class resolve_solution (List<resolve_obs> robs)
		{
			solution_class sc = calculate_solution_from_ambiguities(robs);
			if ( sc != null)
            {
            	solutions.Add(sc);
            }            
            return sc;
		}
		//this function removes the satellite from the list. A slist may be re-entered.
		//it also removes the data for the satellite
		public bool remove_satellite ( int prn)
		{
			// Returning right after Remove ends the foreach at once, so the changed collection is
			// never enumerated again.
			foreach (sat_ob sob in slist.Sats)
			{
				if (  sob.Prn == prn)
				{
					slist.Sats.Remove(sob);
					return true;
				}
			}
			return false;
		}
		
		//displays a vector value
		public void diag_vector ( string label, double [] vector, string format)
		{
			string s = label + " ";
			for ( int k = 0; k < vector.Length; k++)
			{
				string t = vector[k].ToString(format) + " ";
				s += t;
			}
			GISRecorder2.global.diagnostic(s);
		}

		
		//initialises some variables that are needed for the ambiguity calculations to fit the distance between instrument and satellite
		public void initialise_variables()
		{
			// Layout of start_solution: [0..2] is the position, then one ambiguity per
			// non-reference satellite in list order. Three non-reference satellites need a length
			// of 6.
			int n = 3; //this is the crucial starting value - we have most recent value at 0,1,2
			try
            {
            	foreach(sat_ob sat in slist.Sats)
				{
					int prn = sat.Prn;
					if (prn != sat_hi.Prn)
                    {
                      // If start_solution is too short, the exception lands in the catch below and
                      // later satellites keep their previous Ambiguity_Base.
                      sat.Ambiguity_Base = start_solution[n ++];
                    }
                    //reset the Radial_Drift
					sat.Radial_Drift = 0.0; 
				}
				
            }
            catch (Exception e1)
            {
                MessageBox.Show("An exception occured when extracting the base ambiguity values:- " + e1.Message);
            }
			
		}
		
		
		//function to get the range of satellite from an ambiguity offset
		public double Get_R1 ( double amb_offset, sat_ob sat, ref double Ri)
		{
			
			// lambda is the range difference Ri - R1 for this ambiguity offset, as given by
			// Epsilon.
			double lambda = sat.Epsilon(amb_offset);
			double a = global_cor.distance_between(sat_hi.Xsat, start_solution); 
			double b = global_cor.distance_between(sat.Xsat, start_solution);
			double c = global_cor.distance_between(sat.Xsat, sat_hi.Xsat);
			double cos_th = global_cor.cosine_rule(a,b,c);
			double g = 0.0;
			double eps = 1e-10;
			int maxits = 10;
			double d;
			do
			{
				
				double lambda_sq = lambda * lambda;
				// If g is negative, Sqrt returns NaN. Then d is NaN, d > eps is false, and the
				// loop stops with NaN ranges. A cos_th of exactly 1 divides by zero.
				g = lambda_sq - 2 * ( lambda_sq - c * c)/(1.0 - cos_th); 
				double xa = (-lambda + Math.Sqrt(g))/(2.0);
				double xb = xa + lambda;
				double cosine = global_cor.cosine_rule(xa, xb, c);
				// Each pass refits the angle to the new triangle. The loop stops once the cosine
				// moves less than 1e-10, or after 10 passes.
				d = Math.Abs(cos_th - cosine);
				a = xa;
				b = xb;
				cos_th = cosine;
				maxits--;
			}
			while ( d > eps && maxits > 0);
			
			Ri = b;
			return a;  //a is the R1 value
		}
		
		//overloaded function to determine start range from especially specified stationary current position, satellite for the variable range or shift in place.
		public double Get_R1 ( double amb_offset, sat_ob sathi, sat_ob sat, double [] solution, ref double Ri)
		{
			
			double lambda = sat.Epsilon(amb_offset);
			double a = global_cor.distance_between(sathi.Xsat, solution); 
			double b = global_cor.distance_between(sat.Xsat, solution);
			double c = global_cor.distance_between(sat.Xsat, sathi.Xsat);
			double cos_th = global_cor.cosine_rule(a,b,c);
			double g = 0.0;
			double eps = 1e-10;
			int maxits = 10;
			double d;
			do
			{
				
				double lambda_sq = lambda * lambda;
				g = lambda_sq - 2 * ( lambda_sq - c * c)/(1.0 - cos_th); 
				double xa = (-lambda + Math.Sqrt(g))/(2.0);
				double xb = xa + lambda;
				double cosine = global_cor.cosine_rule(xa, xb, c);
				d = Math.Abs(cos_th - cosine);
				a = xa;
				b = xb;
				cos_th = cosine;
				maxits--;
			}
			while ( d > eps && maxits > 0);
			
			Ri = b;
			return a;  //a is the R1 value
		}
		
		/// <summary>
		/// Builds raw_obs, with one entry per candidate offset for each non-reference satellite,
		/// and then groups them into common_ambs.
		/// </summary>
		public void determine_R1_for_all_satellites ( sat_list slist)
		{
			//we clear them out here assuming a new set of satellites each time-epoch
			raw_obs.Clear();
			try
			{
				foreach ( sat_ob sat in slist.Sats)
            	{
            		int prn = sat.Prn;
            		if ( prn != sat_hi.Prn)
            		{
            			string s = sat.output_prn + ": ";
            				// Tries 2·range+1 offsets. A range of 3 gives the 7 offsets -3 to 3.
            				for ( int n = -ambiguity_range; n <= ambiguity_range; n ++)
            				{
            					//what we do is find the ambiguity as perturbed by the ambiguity offset (N in baseline expressions)
            					//as the satellite length is NEXT to the length of the HIGH satellite, base length, we will var in EPSILON UNITS
            					//not in WAVELENGTHS. This improves the signal as there are more variations. 
            					double amb_offset = (double) n;
            					double Ri = 0.0;
            					double R1 = Get_R1(amb_offset, sat, ref Ri);
            					// Ni is the candidate range R1 rounded to whole L1 cycles for this
            					// satellite.
            					double ratio = (R1/ global_cor.L1_wavelength(prn));
            					int Ni = global_cor.nearest_int(ratio);
            					// The epoch counter comes from the global countdown, so every
            					// entry built in one call has the same epoch.
            					resolve_obs robs = new resolve_obs(n, R1, Ri, sat, sat_hi, global_cor.following_points_max-global_cor.following_points);
            					//we now have a good set of data to relate it to the good epsilon which will fix this problem
					            //this one built on the baseline app when it has fixed all the satellites single diff to hi base
					            if (!has_sat_and_amb_already(sat, Ni))
		            			{
					            	raw_obs.Add(robs);
	            					s += n.ToString() +",";
    	        					s+= Ni.ToString()+ " ";
    	        				}
	            			}
						GISRecorder2.global.diagnostic(s);
            		}           				
            	}
				
				//these values (R1,Ri) are now added to the list, now we must sort the list into ascending order (L1 wavelengths)
				//and then use the FIXED point information to ascertain the offsets for each satellite 
			
				List<resolve_obs> sortedlist = sort_into_ascending_wavelengths();
				// A raw_obs that is still empty makes the search throw, and the catch below shows
				// the message.
				common_ambs = find_common_ambiguities(sortedlist);
				if ( common_ambs.Count > 0)
				{
					string sf = "There are " + common_ambs.Count.ToString() + " sets of ambiguities that share the maximum number satellites: " + common_ambs[0].Count.ToString();
					GISRecorder2.global.diagnostic(sf);
				}
				
			}
			catch ( Exception em1)
			{
                MessageBox.Show("An exception occured when determining the ambiguity matrix for satellites:- " + em1.Message);
            }
		}
		
		/// <summary>
		/// Runs the candidate search over every stored epoch. raw_obs is cleared once, so it keeps
		/// growing across epochs.
		/// </summary>
		public void determine_R1_for_all_satellites_and_all_epochs ()
		{
			//we clear them out here assuming a new set of satellites each time-epoch
			raw_obs.Clear();
			try
			{
				foreach ( sat_list p in satlists)
				{
					foreach ( sat_ob sat in p.Sats)
	            	{
	            		int prn = sat.Prn;
	            		if ( prn != sat_hi.Prn)
	            		{
	            			string s = sat.output_prn + ": ";
	            				for ( int n = -ambiguity_range; n <= ambiguity_range; n ++)
	            				{
	            					//what we do is find the ambiguity as perturbed by the ambiguity offset (N in baseline expressions)
	            					//as the satellite length is NEXT to the length of the HIGH satellite, base length, we will var in EPSILON UNITS
	            					//not in WAVELENGTHS. This improves the signal as there are more variations. 
	            					double amb_offset = (double) n;
	            					double Ri = 0.0;
	            					double R1 = Get_R1(amb_offset, sat, ref Ri);
	            					double ratio = (R1/ global_cor.L1_wavelength(prn));
	            					int Ni = global_cor.nearest_int(ratio);
	            					
	            					resolve_obs robs = new resolve_obs( n, R1, Ri, sat, sat_hi, sat.Epoch_From_Start);
	            					//we now have a good set of data to relate it to the good epsilon which will fix this problem
						            //this now now build only on the zero offset version and will have zero length difference to start with
						            if (!has_sat_and_amb_already(sat, Ni))
			            			{
						            	raw_obs.Add(robs);
		            					s += n.ToString() +",";
	    	        					s+= Ni.ToString()+ " ";
	    	        				}
		            			}
	            		}           				
	            	}
					
					//these values (R1,Ri) are now added to the list, now we must sort the list into ascending order (L1 wavelengths)
					//and then use the FIXED point information to ascertain the offsets for each satellite 
				
					List<resolve_obs> sortedlist = sort_into_ascending_wavelengths();
					// common_ambs is overwritten on each pass. Only the grouping made after the
					// last epoch, over all accumulated entries, survives.
					common_ambs = find_common_ambiguities(sortedlist);
					if ( common_ambs.Count > 0)
					{
						string sf = "There are " + common_ambs.Count.ToString() + " sets of ambiguities that share the maximum number satellites: " + common_ambs[0].Count.ToString();
						GISRecorder2.global.diagnostic(sf);
					}
				}
				
			}
			catch ( Exception)
			{
            }
		}
		
		//special function to only determine from a zero offset
		//we don't need to look at any range as it won't change because both are in same unit group relative to the offset
		//the only thing that will change are the reference satellite R1 and Ri values
		public void determine_R1_zero_offset_for_all_satellites ()
		{
			// Fills zero_offset_obs only. raw_obs and common_ambs are left unchanged.
			zero_offset_obs.Clear();
			try
			{
				foreach ( sat_ob sat in slist.Sats)
            	{
            		int prn = sat.Prn;
            		if ( prn != sat_hi.Prn)
            		{
            			string s = sat.output_prn + ": ";
            				
            					double amb_offset = 0.0;
            					double Ri = 0.0;
            					double R1 = Get_R1(amb_offset, sat, ref Ri);
            					double ratio = (R1/ global_cor.L1_wavelength(prn));
            					int Ni = global_cor.nearest_int(ratio);
            					
            					// The offset is always 0 here, so each satellite gets exactly one
            					// entry and needs no duplicate check.
            					resolve_obs robs = new resolve_obs((int)amb_offset, R1, Ri, sat, sat_hi, global_cor.following_points_max-global_cor.following_points);
					            zero_offset_obs.Add(robs);
	            					s += amb_offset.ToString() +",";
    	        					s+= Ni.ToString()+ " ";
	            			
						
            		}           				
            	}
				
				
			}
			catch ( Exception em1)
			{
                MessageBox.Show("An exception occured when determining the ambiguity matrix for satellites:- " + em1.Message);
            }
		}
		
		//checks for matching ambiguities in the ambiguity list
		public bool has_sat_and_amb_already ( sat_ob sat, int N)
		{
			//go through the list to see if the satellite and the ambiguity number ambigutity are present for this epoch
			foreach ( resolve_obs rob in raw_obs)
			{
				//we do everything in ambiguities as same wavelength will mean the surveyed values will be the same.
				if ( rob.sat.Prn == sat.Prn && rob.N1 == N && rob.sat.Epoch_From_Start == sat.Epoch_From_Start)
					return true;
			}
			return false;
		}
		
		//next we must determine from the frame of reference point the epsilon offset for all satellites for the current data arc
		//the fixed point x,y,z is loaded and we can simply average the R1 value obtained for each satellite by the Li that the fixed point
		//and the high reference satellite length difference from the perturbed reference Ri. As a relationship is there we can
		//use a simple average and as the loop continues anm R1 for each satellite and subsequently all baselines can be produced to match.
		//we need to do one for all and one for zero epsilon. then we subtract the zero epsilon ambiguities from all epsilon in the variable matrix
  	
		//in our relationship the Satellite radius stays the same and the R1 (N1 values) change to follow this variation.
		//therefore we sort the data into N1 values and find commonly occurring values of N1 with all associated satellites.
		public List<List<resolve_obs>> find_common_ambiguities(List<resolve_obs> sortedlist)
		{
			//we have to go through it again and find the set of matching ambiguities for all satellites at differing epsilon but ambiguities identical
			//going up the L1 range eventually exhausts possibilities and does not guarantee n unique set of ambiguities for all satellites.
			//we must also ensure only one for each satellite is present for the N1 values.
			
			//first we sort and search for upper and lower limits
			int low = sortedlist[0].N1;
			// Requires a non-empty list sorted ascending by N1, so the first and last entries
			// bound the search. An empty list throws.
			int high = sortedlist[sortedlist.Count-1].N1;
			int how_many = 0;
			int n_pos = find_maximum_common_ambiguities(sortedlist, ref how_many);
			List<List<resolve_obs>> ll = new List<List<resolve_obs>>();
			// Keeps only the N1 values whose entry count equals the maximum. For example, counts
			// of 3, 5 and 5 give two groups of 5.
			for ( int m = low; m <= high; m++)
			{
				List<resolve_obs> lm = new List<resolve_obs>();
				foreach ( resolve_obs obs in sortedlist)
				{
					if ( obs.N1 == m)
						lm.Add(obs);
				}
				//now check that it has the same amount of obs
				if ( lm.Count == how_many)
				{
					// Each group is put in PRN order, so the solutions come out in PRN order as
					// well.
					List<resolve_obs> sp = sort_into_ascending_sat_prn(lm);
					ll.Add(sp);
					string s = "N " + m.ToString() + "," + sp.Count.ToString() + ": ";
					foreach ( resolve_obs robs in sp)
					{
						s += robs.sat.Prn.ToString() + "," + robs.amb_offset.ToString() + " ";
					}
					GISRecorder2.global.diagnostic(s);
				}
			}
			return ll;
			
		}
		
		//function to determine which has some maximum number of ambiguities which are the same for ambiguity n
		//it also tells us how many there is and the ambiguity at which we determined this
		public int find_maximum_common_ambiguities ( List<resolve_obs> sortedlist, ref int how_many)
		{
			int low = sortedlist[0].N1;
			int high = sortedlist[sortedlist.Count-1].N1;
			int maxi = 0;
			int n_pos = low;
			how_many = 0;
			for ( int m = low; m <= high; m++)
			{
				List<resolve_obs> lm = new List<resolve_obs>();
				int this_one = 0;
				foreach ( resolve_obs obs in sortedlist)
				{
					if ( obs.N1 == m)
						this_one++;
				}
				if ( this_one > maxi)
				{
					maxi = this_one;
					n_pos = m;
				}
			}
			string s = "Position of maximum: " + n_pos.ToString()+ " with " + maxi.ToString() + " satellites";
			GISRecorder2.global.diagnostic(s);
			how_many = maxi;
			return n_pos;
		}
		
		//function to sort the already filled list into ascending wavelength [N1]
		public List<resolve_obs> sort_into_ascending_wavelengths ()
		{
			// The comparers are non-generic IComparer, so the sort goes through an ArrayList and
			// is copied back into a typed list.
			ArrayList glist = new ArrayList();
			foreach ( resolve_obs rit in raw_obs)
			{
				glist.Add(rit);
			}
			IComparer pc = new IncreasingResolveClass();
			glist.Sort(pc);
			List<resolve_obs> ro = new List<resolve_obs>();
			foreach ( object o in glist)
			{
				resolve_obs robs = (resolve_obs) o;
				ro.Add(robs);
			}
			return ro;
		}
		
		
		//sorts into ascending prns which allows for quick comparison of satellite lists as they likely to be the same all the time
		//except at start and end when the satellites rise and set.
		public List<resolve_obs> sort_into_ascending_sat_prn ( List<resolve_obs> obs)
		{
			ArrayList glist = new ArrayList();
			foreach ( resolve_obs rit in obs)
			{
				glist.Add(rit);
			}
			IComparer pc = new AscendingSatsClass();
			glist.Sort(pc);
			List<resolve_obs> ro = new List<resolve_obs>();
			foreach ( object o in glist)
			{
				resolve_obs robs = (resolve_obs) o;
				ro.Add(robs);
			}
			return ro;
		}
		
		//small function to return a value used in altering the GPS L1 solution belows
		public double [] Li ( List<resolve_obs> obs)
		{
			int n = obs.Count;
			double [] l = new double [n];
			int i = 0;
			foreach ( resolve_obs robs in obs)
			{
				l[i++] = ( robs.sat.Mu - (robs.sat.Geometric_Range_To_Rover - sat_hi.Geometric_Range_To_Rover));
			}
			return l;
		}
		
		//checks whether the prns passed match any in the last lists added, as this is done for a reason, that must be so.
		private bool prns_match ( sat_list incoming)
		{
			// With nothing stored yet, any list is accepted.
			if ( satlists.Count == 0)
				return true;
			sat_list last = satlists[0];
			if ( incoming.Sats.Count != last.Sats.Count)
				return false;
			for ( int i = 0; i < last.Sats.Count; i++)
			{
				if ( incoming.Sats[i].Prn != last.Sats[i].Prn)
					return false;
			}
			return true;
		}
		
		//initialises some variables that are needed for the ambiguity calculations
		//to fit the distance between instrument and satellite and the int values or N1
		private void initialise_variables ( sat_list slist)
		{
			int n = 3; //this is the crucial starting value - we have most recent value at 0,1,2
			try
            {
            	foreach(sat_ob sat in slist.Sats)
				{
					// IndexOf finds the position used to look up the same satellite in the first
					// epoch.
					int i = slist.Sats.IndexOf(sat);
					//if for some unknown reason the satellites do not fit, well we need another function for that
					//will complain vigorously about it
					sat_ob prev_sat = satlists[0].Sats[i];
					int prn = sat.Prn;
					// Every satellite is placed at the start position before ranges and drift are
					// worked out.
					sat.Xrov = new double [] {start_solution[0], start_solution[1], start_solution[2]};
					sat.Geometric_Range_To_Rover = global_cor.distance_between(sat.Xsat, sat.Xrov);
					if (prn != sat_hi.Prn)
                    {
                      sat.Ambiguity_Base = start_solution[n ++]; //with increments
                    }
                    // Drift is measured from the first epoch, not from the previous one.
                    sat.Radial_Drift = sat.Geometric_Range_To_Rover - prev_sat.Geometric_Range_To_Rover;
                    sat.Epoch_From_Start = global_cor.following_points_max-global_cor.following_points;
				}
				
            }
            catch (Exception e1)
            {
                MessageBox.Show("An exception occured when extracting the base ambiguity values:- " + e1.Message);
            }
			
		}
		
		/// <summary>
		/// Returns false and stores nothing when the PRN set or its order differs from the first
		/// epoch.
		/// </summary>
		public bool add_epoch(sat_list  sats, int countdown)
		{
			if ( !prns_match ( sats))
				return false;
			//initialise again for the new epoch
			initialise_variables (sats);
			satlists.Add(sats);
			// A countdown of zero marks the last epoch and starts the search over all epochs.
			if ( countdown == 0)
				determine_R1_for_all_satellites_and_all_epochs();
			return true;
		}
		
		
		/// <summary>
		/// Euclidean length of the first three components, used as the step size of the position
		/// update.
		/// </summary>
		private double error_estimate ( double [] solution)
		{
			double y = 0;
			for ( int i= 0; i <3 ; i++)
			{
				y += solution[i]*solution[i];
			}
			y = y > 0 ? Math.Sqrt(y) : 0.0;
			return y;
		}

		/// <summary>
		/// The weight matrix is the identity, so every single difference counts equally.
		/// </summary>
		private double [,] construct_variance_matrix( int n)
		{
			double [,] var = new double[n,n];
			double sd = 1;
			for ( int i =0; i < n ;i ++)
			{
				for ( int j = 0; j < n ; j++)
				{
					double f = (i==j) ? sd : 0;
					var[i,j] = f;
				}
			}
			return var;
		}
		
		/// <summary>
		/// Subtracts the step. The design rows use satellite-minus-rover unit vectors, which are
		/// the negative of the range derivative.
		/// </summary>
		private double [] update_solution ( double [] old_solution, double [] delta_solution)
		{
			int n = old_solution.Length;
			double [] v = new double[n];
			for ( int i = 0; i < n; i++)
			{
				v[i] = old_solution[i]-delta_solution[i];
			}
			return v;
		}
		
		/// <summary>
		/// Each row is the difference between the receiver-to-satellite unit vectors of a satellite
		/// and the reference satellite.
		/// </summary>
		private double [,] construct_design_matrix ( List<resolve_obs> obs, double [] solution)
		{
			//we apply epsilon offsets, there are no q1 q2 values - same wavelength for all.
			//there are epsilon offsets added each epoch until 0, in other words tiny changes in wavelength added, its total must add up to the mu.
			int n = obs.Count + 1;
			double [,] a = new double [n, 3];
			int p = 0;
			// The reference range is refreshed first because every row below divides by it.
			sat_hi.Xrov = new double [] {solution[0], solution[1], solution[2]};
			sat_hi.Geometric_Range_To_Rover = global_cor.distance_between(sat_hi.Xsat, sat_hi.Xrov);
			foreach ( resolve_obs rob in obs)
			{
				sat_ob sat = rob.sat;
				if (sat.Prn != sat_hi.Prn)
				{
					sat.Xrov = new double [] {solution[0], solution[1], solution[2]};
					sat.Geometric_Range_To_Rover = global_cor.distance_between(sat.Xsat, sat.Xrov);
					for ( int j = 0; j < 3; j++)
					{
						a[p,j] = ((sat.Xsat[j] - sat.Xrov[j])/sat.Geometric_Range_To_Rover)-
							((sat_hi.Xsat[j] - sat_hi.Xrov[j])/sat_hi.Geometric_Range_To_Rover) ;
					}
					p ++;
				}				
			}
			return a;
		}
		
		//refreshes the satellite records used in the calc, used for diagnosis of situation
		//may be redundant.
		private void refresh_sat_data ( List<resolve_obs> obs, double [] solution)
		{
			sat_hi.Xrov = new double [] {solution[0], solution[1], solution[2]};
			sat_hi.Geometric_Range_To_Rover = global_cor.distance_between(sat_hi.Xsat, sat_hi.Xrov);

			foreach ( resolve_obs rob in obs)
			{
				sat_ob sat = rob.sat;
				sat.Xrov = new double [] {solution[0], solution[1], solution[2]};
				sat.Geometric_Range_To_Rover = global_cor.distance_between(sat.Xsat, sat.Xrov);
			}
		}
		
		//we construct the array using the values passed in obs for the most recent observation
		private double valid_error_and_solution ( double [] solution,  double [] start_solution, List<resolve_obs> obs, ref GISRecorder2.coord errors)
		{
			errors = new GISRecorder2.coord(-1.0, -1.0, -1.0);
			string sfixed = "";
			int nfixed = 0;
			if ( fixedpts.Count > 0)
			{
				//find the closest fixed point to the solution
				double dd = double.MaxValue;
				foreach ( double [] d in fixedpts)
				{
					// Distances are planar (xy), so height has no effect on the choice of fixed
					// point.
					double dr = global_cor.distancexy_between ( solution, d);
					if ( dr < dd)
					{
						dd = dr;
						// IndexOf returns the first array with the same reference. That is the one
						// just tested unless the same array appears twice.
						nfixed = fixedpts.IndexOf(d);
					}					
				}
				//now that we have the closest fixed point, surely must be the matching point unless surveyed in wrong place

				double topcon = global_cor.distancexy_between(approx_point, fixedpts[nfixed]);
				// The three figures measure the approximate point, the start solution and the
				// final solution against the chosen fixed point.
				double double_diff = global_cor.distancexy_between(start_solution, fixedpts[nfixed]);
				double final_dist = global_cor.distancexy_between(solution, fixedpts[nfixed]);
				errors = new GISRecorder2.coord(topcon, double_diff, final_dist);
				sfixed = "  Fixed point distances:- Topcon: " + topcon.ToString("F4")+ " Double Diff: " + double_diff.ToString("F4") + " Final: " + final_dist.ToString("F4");
			}
			
			//first check the planar distance is not too great to believe
			double ddist = global_cor.distancexy_between(solution, start_solution);
			// Solutions that move at least ambiguity_drange in plan from the start are rejected.
			if ( ddist < ambiguity_drange) //then we exclude the possibility of something pretty bad happening such as a rising moon slipping
			{						   //in front of a petro station satellite to double the distance because range is double ...
				//do an estimation of the set of ambiguity closeness
				string s1 = "Distance from Double diff value: " + ddist.ToString("F4") + sfixed;
				string snn1 = " ";
				double test = 0.0;
				foreach ( resolve_obs rb in obs)
				{
					snn1 += rb.output(solution);
					//our primary reject merit
					test += rb.length_error; //the replacement for the ddist check, does not need to exist in some functions
				}
				snn1 += " total error length: " + test.ToString("F3");
				GISRecorder2.global.diagnostic(s1 + snn1);
				return ddist;
			}
			//this solution should be rejected as some satellite must have been interchanged with another
			return -1.0; //so it will forever be rejected often 
		}
		
		/// <summary>
		/// Iterative least squares (Gauss-Newton) for the position only. Ambiguities stay fixed by
		/// the group's offsets.
		/// </summary>
		public solution_class calculate_solution_from_ambiguities( List<resolve_obs> obs)
        {
        	
        	//we all start off with the given solution provided by the parameters
            //all we need here are the obs, the rest are carried over from the initial function call
			double [] current_solution = new double [] {start_solution[0], start_solution[1], start_solution[2]}; 
			double [,] A = null;
			int maxits = 20;
			int its = 0;
			// Iteration stops when a step is shorter than 1e-8, after 20 passes, or when a matrix
			// cannot be inverted.
			double sd = 1e-8;
			double cur_sd = 0;
			bool stop = false;
			int n_unknowns = 3;
			int n_obs = obs.Count;
			double [] l = null;
			do
            {
            	A = construct_design_matrix(obs, current_solution);
            	l = Li(obs);
				double [,] W = construct_variance_matrix(n_obs); //no errors for this unlike the GRAPE project as all were individual
				double [,] at = matrix.Transpose(A,n_obs, n_unknowns);
				double [,] w_a = matrix.Copy(W,n_obs,n_obs);
				alglib.matinv.matinvreport rep = new alglib.matinv.matinvreport();
				rep.r1 = rep.rinf = 0.0;
				int nret = -1;
				// rmatrixinverse reports success with nret == 1. Any other value stops the loop
				// and keeps the current position.
				alglib.matinv.rmatrixinverse( ref w_a, n_obs, ref nret, rep);
				bool success1 = (nret  == 1); //success flagged so continue else abandon and return fail
				if ( !success1)
					stop = true;
				if ( !stop)
				{
					double [,] nomat = matrix.Multiply(at, w_a, n_unknowns, n_obs, n_obs);
					double [] atl = matrix.Multiply(nomat, l, n_unknowns, n_obs );
					double [,] n = matrix.Multiply(nomat, A, n_unknowns, n_obs, n_unknowns);
					double [,] n1 = matrix.Copy( n , n_unknowns, n_unknowns);
					double [,] n2 = matrix.Copy(n1, n_unknowns, n_unknowns);
					double d = 0;
					n2 = matrix.Inversion(n2, n_unknowns, ref d);
					// A near-zero determinant means the geometry of the group cannot fix the
					// position. The loop exits with the last position.
					if ( Math.Abs(d) < 1e-30)
					{
						stop = true;
						break;
					}
					// Solves (Aᵀ W⁻¹ A) x = Aᵀ W⁻¹ l for the three-component step.
					double [] x = matrix.Multiply(n2, atl, 3, 3);
					current_solution = update_solution(current_solution, x);
					cur_sd = error_estimate(x);
				}
				its ++;
            }
			while ( its < maxits && !stop && cur_sd > sd);
            
			//we need to laboriously go through the obs, and their sat systems to check their results 
			//it may be that we have a really ambiguous set of N data.
			refresh_sat_data(obs, current_solution);
			
			//we need to get the error values out of this function as it knows what the fixed point corresponds to this
			GISRecorder2.coord errors = new GISRecorder2.coord();
			double k = valid_error_and_solution(current_solution, start_solution, obs, ref errors);
			
			
			if ( k < 0.0)
				return null;
			
			solution_class sc = new solution_class(current_solution, k, obs, errors);
            return sc;
        }
		
        
        //this function we simply apply the new solution and then output the N for the satellite in question to examines
        //the change that should have occured. One thing is truly pertinent though. Once L1 drifts into an L2 position then
        //the dreaded integer bust occurs.
        private void changes_using_new_solution ( List<resolve_obs> obs, double [] solution)
        {
        	sat_ob sat_new = sat_hi.complete_copy();
        	sat_new.Xrov = new double [] {solution[0], solution[1], solution[2]};
        	sat_new.Geometric_Range_To_Rover = global_cor.distance_between(sat_new.Xsat, sat_new.Xrov);
        	int N1 = global_cor.nearest_int(sat_new.Geometric_Range_To_Rover/global_cor.L1_wavelength(sat_new.Prn));
        	string s = " Adjusted: (" + sat_new.Prn.ToString() + "," + N1.ToString() + ")";
        	double num = 0;
        	foreach ( resolve_obs robs in obs)
        	{
        		sat_ob sat = robs.sat;
        		double Ri = 0.0;
	            double R1 = Get_R1((double) robs.amb_offset, sat_new, sat, solution, ref Ri);
	            double ratio = (R1/ global_cor.L1_wavelength(sat.Prn));
	            int Ni = global_cor.nearest_int(ratio);
	            num += (robs.N1 - Ni) * (robs.N1 - Ni); 
        		s += "(" + sat.Prn.ToString() + "," + Ni.ToString() + ")";
        	}
        	// For example, changes of 1 and 1 over two satellites give sqrt(2)/2 ≈ 0.707.
        	double rtmsN = Math.Sqrt(num)/obs.Count;
        	GISRecorder2.global.diagnostic(s + " diff: " + rtmsN.ToString("F3"));
        }

	}
	
	
	//another handy class to use in many different situations
	public class resolve_obs
	{
		public double R1 = 0.0;
		public double Ri = 0.0;
		public int Ni = 0;
		public int N1 = 0;
		public sat_ob sat = null;
		public sat_ob sat_hi = null;
		public int amb_offset = 0;
		public int epoch_counter = -1;
		
		
		//constructor
		public resolve_obs(int amb_offset, double R1, double Ri, sat_ob sat, sat_ob sat_hi, int epoch_counter)
		{
			this.R1 = R1;
			this.Ri = Ri;
			this.amb_offset = amb_offset;
			this.sat = sat;
			this.sat_hi = sat_hi;
			this.epoch_counter = epoch_counter;
			// N1 is rounded with the reference satellite's wavelength, and Ni with this
			// satellite's wavelength.
			double ratio = R1/global_cor.L1_wavelength(sat_hi.Prn);
			N1 = global_cor.nearest_int(ratio);
			ratio = Ri/global_cor.L1_wavelength(sat.Prn);
			Ni = global_cor.nearest_int(ratio);
		}
		
		//property to calculate the pseudoambiguity from the data
		public double AMBIG
		{
			get {
				double radius = Ri - R1 - sat.Mu;
				double tot = radius/global_cor.L1_wavelength(this.sat.Prn);
				return tot - amb_offset;
			}
		}
		
		//another ambiguity calc when we wants the corrected solution
		public double AMBIG_cor(double [] solution)
		{
			double Rix = 0.0;
			double R1x = global_cor.Get_R1((double) amb_offset, sat_hi, sat, solution, ref Rix);
			// The Get_R1 results are overwritten by the stored geometric ranges, which
			// refresh_sat_data keeps at the latest solution.
			Rix = sat.Geometric_Range_To_Rover;
			R1x = sat_hi.Geometric_Range_To_Rover;
			double cal = ( Rix - R1x - sat.Mu)/global_cor.L1_wavelength(this.sat.Prn);
			return cal;
		}
		
		//we want to find bets alignment between sats to fit the solution into a nice pattern
		public double length_error
		{
			get {
            	double del1 = R1 - sat_hi.Geometric_Range_To_Rover;
            	double del2 = Ri - sat.Geometric_Range_To_Rover;
            	double length = Math.Abs(del1) + Math.Abs(del2);
            	return length;
			}
		}
		
		//a property to compare the rmse of N1 values
		public double rounding_error
		{
			get {
				double ratio = R1/global_cor.L1_wavelength(this.sat.Prn);
				return Math.Abs(ratio - N1);
			}
		}

        //a property to estimate the ambiguities error of this observation    
		public double ambiguity_component
		{
			get {
				double ambig = (sat.Geometric_Range_To_Rover - sat_hi.Geometric_Range_To_Rover - sat.Mu)/global_cor.L1_wavelength(this.sat.Prn);
				ambig -= amb_offset;
				// Cosine of 2π times the ambiguity. It is near 1 when the ambiguity is close to an
				// integer, whatever that integer is.
				double cos_ambig = Math.Cos(2.0*Math.PI*ambig);
				return cos_ambig;
			}
		}
		
		public string output ( double [] solution)
		{
			string s = "(" + sat.Prn.ToString() + ",O: " + amb_offset.ToString() + " A: " + AMBIG.ToString("F3") +")";
			return s;
		}
		
	}
	
	//solution_class away from resolve to post information for output to elsewhere
	public class solution_class
	{
		private double [] ecef = null;
		private double dist_from_startvalue = -1.0;
		private List<resolve_obs> obs = null;
		private GISRecorder2.coord errors = null;
		
		public solution_class( double [] solution, double dist_from_startvalue, List<resolve_obs> obs, GISRecorder2.coord errors)
		{
			ecef = solution;
			this.dist_from_startvalue = dist_from_startvalue;
			this.obs = obs;
			this.errors = errors;
		}
		
		public double [] XYZ
		{
			get { return this.ecef;}
			set { this.ecef = value;}
		}
		
		public double error_distance
		{
			get { return this.dist_from_startvalue;}
			set { this.dist_from_startvalue = value;}
		}
		
		public List<resolve_obs> OBS
		{
			get { return this.obs;}
			set { this.obs = value;}
		}
		
		public GISRecorder2.coord Errors
		{
			get {return this.errors; }
		}
		
		/// <summary>
		/// Fields x, y and z hold the approximate-point, start-solution and final distances to the
		/// fixed point.
		/// </summary>
		public string ErrorString 
		{
			get { return this.errors.x.ToString("F4") + "," +
						 this.errors.y.ToString("F4") + "," +
						 this.errors.z.ToString("F4");
				}
		}
	}
	
	//for reading in blindly for each epoch for best solution
	public class best_solution_class
	{
		public double [] solution = null;
		public double sd = -1.0;
		
		public best_solution_class (double [] solution, double sd)
		{
			this.sd = sd;
			this.solution = solution;
		}
	}
	
	//a resolve package that is for one epoch would be
	public class resolve_packet
	{
		//mostly the info mivazo_corrections was firing at the resolve class, but not likely to be used as such, so we will remove it but the item here
		//will replace it
		private List<sat_list> satlists = new List<sat_list>();
		private List<double []> fixedpts = null;
		private mivazo_corrections dlg = null;
		private sat_ob sat_ref = null;
		private double [] start_solution = null;
		private double [] approx_point = null;
		private int ambiguity_range = 0;
		private double ambiguity_drange = 0.0;
		
		public resolve_packet ( mivazo_corrections dlg, sat_ob sat_hi, sat_list sats_now, double [] start_solution,
						 int ambiguity_range, List<double []> fixedpts, double ambiguity_drange, double [] approx_point)
		{
			sat_ref = sat_hi.complete_copy();
            this.start_solution = start_solution;
            this.approx_point = approx_point;
            this.fixedpts = fixedpts;
            this.ambiguity_range = ambiguity_range; //ranges from negative margin to possitive up to the range specified
            this.ambiguity_drange = ambiguity_drange;  //maximum allowed distance from the start value for a possible solution
            this.dlg = dlg;
            
            // The first epoch is copied, so later writes to satellite fields do not reach the
            // caller's list.
            add_epoch(sats_now.complete_copy);
		}
		
		//add the satellites to the list. Look at the previous epoch and attempt to assign the proper ambiguity offset to the new one.
		//to do this we need to calculate the new geometrics, find where the position lies in the ambiguity cycle from the previous geometry
		//and see if we get a position in the N that the sat was in before so that we can translate the satellite straight into its new position at fine levels
		public bool add_epoch ( sat_list sats)
		{
			if ( !prns_match ( sats))
				return false;
			satlists.Add(sats);
			//initialise again for the new epoch
			initialise_variables (sats);
			
			return true;
		}
		
		//checks whether the prns passed match any in the last lists added, as this is done for a reason, that must be so.
		private bool prns_match ( sat_list incoming)
		{
			if ( satlists.Count == 0)
				return true;
			// Checks against the first epoch, whose satellite order every later epoch must repeat.
			sat_list last = satlists[0];
			if ( incoming.Sats.Count != last.Sats.Count)
				return false;
			for ( int i = 0; i < last.Sats.Count; i++)
			{
				if ( incoming.Sats[i].Prn != last.Sats[i].Prn)
					return false;
			}
			return true;
		}
		
		//initialises some variables that are needed for the ambiguity calculations
		//to fit the distance between instrument and satellite and the int values or N1
		private void initialise_variables ( sat_list slist)
		{
			int n = 3; //this is the crucial starting value - we have most recent value at 0,1,2
			try
            {
            	foreach(sat_ob sat in slist.Sats)
				{
					int i = slist.Sats.IndexOf(sat);
					//if for some unknown reason the satellites do not fit, well we need another function for that
					//will complain vigorously about it
					sat_ob prev_sat = satlists[0].Sats[i];
					int prn = sat.Prn;
					sat.Xrov = new double [] {start_solution[0], start_solution[1], start_solution[2]};
					sat.Geometric_Range_To_Rover = global_cor.distance_between(sat.Xsat, sat.Xrov);
					if (prn != sat_ref.Prn)
                    {
                      sat.Ambiguity_Base = start_solution[n ++]; //with increments
                    }
                    // Drift is measured from the first epoch. On the first epoch it is 0, because
                    // the satellite is compared with itself.
                    sat.Radial_Drift = sat.Geometric_Range_To_Rover - prev_sat.Geometric_Range_To_Rover;
                    sat.Epoch_From_Start = global_cor.following_points_max-global_cor.following_points;
				}
				
            }
            catch (Exception e1)
            {
                MessageBox.Show("An exception occured when extracting the base ambiguity values:- " + e1.Message);
            }
			
		}
        
	}
}
