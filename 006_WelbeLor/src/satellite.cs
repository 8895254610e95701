/*
 * Holds per-satellite observation data for two receivers, a reference and a rover, and groups
 * satellites into a list. sat_ob stores the satellite and receiver positions, the geometric,
 * carrier and pseudo ranges to each receiver, clock deviations, double-differenced quantities and
 * ambiguity terms. It also derives a candidate range from an integer count of L1 wavelengths plus
 * an ambiguity-based epsilon. sat_list keeps satellites in insertion order, finds them by PRN and
 * formats them as text. It can also make a deep copy in which each satellite's coordinate arrays
 * are duplicated while its timeepoch references stay shared.
 */
using System;
using System.Collections.Generic;

namespace WelbeLor
{
    public class sat_ob
    {
        private int prn=0;
	    private double az=-1.0;
        private double el=-1.0;

		private double trel = 0.0;
		private double sat_separation = double.NaN;

		private double[] xsat=new double[3];
        private double[] xref = new double[3];
	    private double[] xrov = new double[3];

		private double radial_drift = 0.0;
  
        private double carrierrange_to_reference=0;
        private double carrierrange_to_rover=0;
        
        private double range_to_reference=0;
        private double range_to_rover=0;

		private double pseudorange_to_rover = 0;
		private double pseudorange_to_reference = 0;


        private double clock_deviation_to_rover = 0.0;
        private double clock_deviation_to_reference = 0.0;

        private double DDcarrierrange = 0;
        private double DDgeometry = 0;
        /// <summary>
        /// NaN marks an unresolved double-differenced ambiguity; the ambiguity property prints "?"
        /// for it.
        /// </summary>
        private double DDambiguity = double.NaN;
	    private double DDpseudorange = 0;


		/// <summary>
		/// Both start as NaN, so Epsilon and Ri return NaN until Mu and Ambiguity_Base have been
		/// assigned.
		/// </summary>
		private double mu=double.NaN;
        private double amb_base = double.NaN;


		public int Prn { get { return prn; } set { prn = value; } }
		/// <summary>
		/// The Az and El setters take radians and store degrees, so setting Math.PI/2 reads back as
		/// 90; assigning a value read from Az back into Az would convert it a second time.
		/// </summary>
		public double Az { get { return az; } set { az = value * 180.0/Math.PI; } }
		public double El { get { return el; } set { el = value * 180.0 / Math.PI; } }
		
		public double Trel {get {return trel; } set {trel = value; } }

		public double[] Xsat {get {return xsat; } set { xsat = value; } }
        public double[] Xref { get { return xref; } set { xref = value; } }
        /// <summary>
        /// Setting Xrov also recomputes the rover geometric range against the current xsat, so Xsat
        /// must be set first; a later change to Xsat does not update that range.
        /// </summary>
        public double[] Xrov { get { return xrov; } set { xrov = value;
		range_to_rover = distance_between(xrov, xsat); } }

		public double Radial_Drift { get { return radial_drift;} set {radial_drift = value;  } }

		public double  Carrier_Range_To_Reference { get { return carrierrange_to_reference; } set { carrierrange_to_reference = value; } }
		public double Carrier_Range_To_Rover { get { return carrierrange_to_rover; } set { carrierrange_to_rover = value; } }
       
        
	    public double Geometric_Range_To_Reference { get { return range_to_reference;} set {range_to_reference = value;} }
        public double Geometric_Range_To_Rover { get { return range_to_rover; } set { range_to_rover = value; } }

		public double PseudoRange_To_Rover { get { return pseudorange_to_rover; } set { pseudorange_to_rover = value; } }
        public double PseudoRange_To_Reference { get { return pseudorange_to_reference; } set { pseudorange_to_reference = value; } }

		public double Clock_Deviation_To_Rover { get { return clock_deviation_to_rover; } set { clock_deviation_to_rover = value; } }
        public double Clock_Deviation_To_Reference { get { return clock_deviation_to_reference; } set { clock_deviation_to_reference = value; } }
		
	    public double DDPseudorange { get { return DDpseudorange; } set { DDpseudorange = value; } }
        public double DDCarrierRange { get { return DDcarrierrange; } set { DDcarrierrange = value; } }
        public double DDGeometry { get { return DDgeometry; } set { DDgeometry = value; } }
        public double DDAmbiguity { get { return DDambiguity; } set { DDambiguity = value; } }
       


		public double Mu { get { return mu; } set { mu = value; } }
        public double Ambiguity_Base { get { return amb_base; } set { amb_base = value; } }
        /// <summary>
        /// Computes L1 wavelength times (amb_offset + amb_base) plus mu, for example 5 wavelengths
        /// + 0.05 when amb_base = 3, amb_offset = 2 and mu = 0.05. It returns NaN if any of the
        /// three inputs is NaN.
        /// </summary>
        public double Epsilon(double amb_offset) 
        {
			if (Double.IsNaN(mu) || Double.IsNaN(amb_base) || Double.IsNaN(amb_offset))return double.NaN;
            else
            {
                double epsilon = global_cor.L1_wavelength(Prn) * (amb_offset + amb_base) + mu;
                return epsilon;
            }
        }

		/// <summary>
		/// Adds R1_wavelengths whole L1 wavelengths to Epsilon(iamb_offsets); with amb_base = 3 and
		/// mu = 0.05, Ri(10, 2) gives 15 wavelengths + 0.05. A NaN epsilon makes the result NaN.
		/// </summary>
		public double Ri(int R1_wavelengths, int iamb_offsets)
        {
            double a = (double)(iamb_offsets);
            double epsilon = Epsilon(a);

            double L1_lambda = global_cor.L1_wavelength(Prn);
            double i1 = (double)R1_wavelengths * L1_lambda;
            double Ri = i1 + epsilon;
            return Ri;
        }

	    public double Sat_Separation{get { return sat_separation; }set {sat_separation = value;}}

		/// <summary>
		/// Reports azimuth and elevation in stored degrees to three decimals, followed by Status as
		/// True or False.
		/// </summary>
		public string output{get
			{ string s = "Sat: "+prn.ToString()+",az:"+az.ToString("F3")+",el:"+el.ToString("F3")+","+status.ToString()+";";
		        return s;
		}}
		public string output_prn {get{string s = prn.ToString();
				return s;}}

        /// <summary>
        /// Computes the Euclidean distance from the first three elements of each array. A sum of
        /// squares that is not positive, NaN included because the comparison fails, gives 0.
        /// </summary>
        public double distance_between(double[] xs, double[] xr)
        {
            double dist = 0;
            double dx = xs[0] - xr[0];
            double dy = xs[1] - xr[1];
			double dz = xs[2] - xr[2];
            dist = dx*dx + dy*dy + dz*dz;
            dist = dist > 0 ? Math.Sqrt(dist) : 0;
            return dist;
        }

        

        private bool use = true;

        

       

        public timeepoch timeepoch_Ref { get { return te_ref;} set { te_ref = value; }}
        private timeepoch te_ref = null;

        public timeepoch timeepoch_Rov { get { return te_rov; } set { te_rov = value; } }
        private timeepoch te_rov = null;

		/// <summary>
		/// Writes the PRN, the angles and the geometric and carrier ranges for both receivers to
		/// the diagnostic log, one line each.
		/// </summary>
		public void diag()
        {
            GISRecorder2.global.diagnostic("prn:        " + prn.ToString());
            GISRecorder2.global.diagnostic("Azimuth:    " + Az.ToString("F1"));
            GISRecorder2.global.diagnostic("Elevation:  " + El.ToString("F1"));
            GISRecorder2.global.diagnostic("Range Ref:  " + range_to_reference.ToString("F3"));
            GISRecorder2.global.diagnostic("Range Rov:  " + range_to_rover.ToString("F3"));
            GISRecorder2.global.diagnostic("CRange Ref: " + carrierrange_to_reference.ToString("F3"));
            GISRecorder2.global.diagnostic("CRange Rov: " + carrierrange_to_rover.ToString("F3"));
        }

        public string ambiguity { get
        {
			string s = prn.ToString();
            string amb = s+" ";
            if (Double.IsNaN(DDambiguity))return amb + "?";
            else
            {
                amb += DDambiguity.ToString("F4");
                return amb;
            }
        }}

	    public sat_ob complete_copy()
        {
            sat_ob b = new sat_ob();

            // The az and el fields are assigned directly, because the Az/El setters would treat
            // these degree values as radians.
            b.az = az;
            b.Carrier_Range_To_Reference = Carrier_Range_To_Reference;
            b.Carrier_Range_To_Rover = Carrier_Range_To_Rover;
            b.Clock_Deviation_To_Reference = Clock_Deviation_To_Reference;
            b.Clock_Deviation_To_Rover = Clock_Deviation_To_Rover;
            b.el = el;
            b.Geometric_Range_To_Reference = Geometric_Range_To_Reference;
            b.Geometric_Range_To_Rover = Geometric_Range_To_Rover;
			b.PseudoRange_To_Reference = PseudoRange_To_Reference;
			b.PseudoRange_To_Rover = PseudoRange_To_Rover;
            b.DDCarrierRange = DDCarrierRange;
            b.DDPseudorange = DDPseudorange;
            b.DDGeometry = DDGeometry;
            b.DDAmbiguity = DDAmbiguity;
            b.Status = Status;

            // Each coordinate array is copied element by element, so later writes into the copy's
            // arrays do not reach this object's arrays.
            double[] Xrefb = new double[3];
            Xrefb[0] = Xref[0]; Xrefb[1] = Xref[1]; Xrefb[2] = Xref[2];
            b.Xref = Xrefb;
            double[] Xrovb = new double[3];
            Xrovb[0] = Xrov[0]; Xrovb[1] = Xrov[1]; Xrovb[2] = Xrov[2];
            b.Xrov = Xrovb;
            double[] Xsatb = new double[3];
            Xsatb[0] = Xsat[0]; Xsatb[1] = Xsat[1]; Xsatb[2] = Xsat[2];
            b.Xsat = Xsatb;
            // This line is needed because the Xrov setter above recomputed the rover range against
            // the copy's satellite position, which was still all zeros at that point; it restores
            // the original range.
            b.Geometric_Range_To_Rover = Geometric_Range_To_Rover;

            b.Mu = Mu;
            b.Ambiguity_Base = Ambiguity_Base;
			b.Sat_Separation = Sat_Separation;
			b.Radial_Drift = Radial_Drift;
            // The timeepoch objects are shared by reference between original and copy.
            b.timeepoch_Ref = timeepoch_Ref;
            b.timeepoch_Rov = timeepoch_Rov;
            b.Trel = Trel;
            b.Prn = Prn;
            b.Use = Use;
            b.Epoch_From_Start = Epoch_From_Start;

            return b;
        }

	    private int epoch_from_start = 0;
        public int Epoch_From_Start { get { return epoch_from_start; } set { epoch_from_start = value; } }

        public bool Use { get { return use; } set {use = value;} }

	    private bool status = false;
        public bool Status { get { return status; } set { status = value; } }


    }

    public class sat_list
    {
        private List<sat_ob> sats = new List<sat_ob>();
        /// <summary>
        /// Concatenates every satellite's output text, each ending in ";", with no separator added.
        /// </summary>
        public string output
        {
            get
            {
                string s = "";
                foreach (sat_ob o in sats)
                {
                    s += o.output;
                }
                return s;
            }
        }

        /// <summary>
        /// Lists PRNs in list order, with a comma between entries and none after the last.
        /// </summary>
        public string output_prns
        {
            get
            {
                string s = "";
                foreach (sat_ob o in sats)
                {
                    s += o.output_prn;
                    if (sats.IndexOf(o) != sats.Count - 1) s+=",";
                }
                return s;
            }
        }

        public void add(sat_ob s)
        {
            sats.Add(s);
        }

        public List<sat_ob> Sats { get { return sats; } }

        /// <summary>
        /// Returns the first satellite whose Prn matches, or null if there is none.
        /// </summary>
        public sat_ob get_satellite_at_prn(int prn)
        {
            foreach (sat_ob s in Sats)
            {
                if (s.Prn == prn)
                {
                    return s;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the list index of the first satellite with the given Prn, or -1 if none matches.
        /// </summary>
        public int get_sat_index_from_prn(int prn)
        {
            foreach (sat_ob s in Sats)
            {
                if (s.Prn == prn)
                {
                    return Sats.IndexOf(s);
                }
            }
            return -1;
        }

        /// <summary>
        /// Each access builds a new list holding complete_copy of every satellite, in the same
        /// order.
        /// </summary>
        public sat_list complete_copy{get
        {
            sat_list b = new sat_list();
            foreach(sat_ob a in sats)
            {
                sat_ob c = a.complete_copy();
                b.add(c);
            }
            return b;
        }}


        /// <summary>
        /// Joins each satellite's "prn value" text with commas, where the value has four decimals
        /// or is "?" while still NaN.
        /// </summary>
        public string ambiguities{get
        {
            string s ="";
            foreach(sat_ob os in sats)
            {
                s += os.ambiguity;
                if (sats.IndexOf(os) != sats.Count - 1) s += ",";
            }
            return s;
        }}
    }

    

}
