/*
 * Stores a series of code and carrier observations for each satellite and smooths each code value
 * with the carrier over a window bounded by cycle slips. add appends to the list for its PRN.
 * calculate_smoothed_pseudoranges must then run to fill each entry's pseudorange, which stays -1
 * until then. get_pseudorange finds an entry by PRN and epochtime.
 */
using System;
using System.Collections.Generic;

namespace WelbeLor
{
    public class pseudo_changes
    {
        public double dp = 0;
        public double dc = 0;
        public double p = 0;
        public double c = 0;
        public int epochtime = 0;
        public int sat_prn = 0;
        public double pseudorange = -1;

        public pseudo_changes(int epochtime, int sat_prn, double dp, double dc, double p, double c)
        {
            this.epochtime = epochtime;
            this.dp = dp;
            this.dc = dc;
            this.p = p;
            this.c = c;
            this.sat_prn = sat_prn;
        }

        public bool cycle_slip { 
            get {
                // Flags a slip when the code change dp and the carrier change dc differ by more
                // than global_cor.max_cycle_slip.
                return (Math.Abs(this.dp - this.dc) > global_cor.max_cycle_slip);
            } 
        }

        public bool valid {
            get {
                return this.sat_prn > 0;
            }
        }
    }

    public class pseudo_change_list
    {
        /// <summary>
        /// One list per PRN at index prn - 1, kept in the order of the add calls. The window logic
        /// treats neighbouring entries as consecutive epochs.
        /// </summary>
        private List<List<pseudo_changes>> sats = new List<List<pseudo_changes>>();
        public pseudo_change_list()
        {
            for (int i = 0; i < global_cor.satdim; i++)
            {
                List<pseudo_changes> a = new List<pseudo_changes>();
                sats.Add(a);
            }
        }

        public bool add(int epochtime, int prn, double dp, double dc, double p, double c)
        {
            // A PRN outside 1..satdim is rejected and returns false.
            if (prn < 1 || prn > global_cor.satdim) return false;
            pseudo_changes pc = new pseudo_changes(epochtime,prn,dp,dc,p,c);
            sats[prn - 1].Add(pc);
            return true;
        }

        /// <summary>
        /// Calculate the smoothed pseudoranges using the 'Code Carrier' approach for a number of epochs
        /// </summary>
        /// <param name="prn">Satellite vehicle prn (1-32)</param>
        /// <param name="pc">list of epoch pseudorange and carrier phase</param>
        public void calculate_smoothed_pseudoranges(int prn, List<pseudo_changes> pc)
        {
            int max_cycles = 100; // 100 seconds window.
            for (int i = 0; i < pc.Count; i++)
            {
                // Example: with i = 5, a slip at entry 3 and 20 entries in the list, the window is
                // entries 3..19, which is 17 entries. A window can hold up to 200 entries: up to
                // 100 behind i, entry i itself, and up to 99 ahead.
                int start = i;
                // The backward scan reaches index 0 at most, and a slip entry starts the window.
                for (int j = i; j >= i - max_cycles && j >= 0; j--)
                {
                    if (pc[j].cycle_slip)
                    {
                        // The slip entry stays in the window as its first element, because its
                        // code and carrier belong to the new arc.
                        start = j;
                        break;
                    }
                    start = j;
                }
                int end = i;
                // The forward scan reaches at most i + 99 and stops before a slip entry, which
                // belongs to the next arc.
                for (int j = i + 1; j < i + max_cycles && j < pc.Count; j++)
                {
                    if (pc[j].cycle_slip)
                    {
                        end = j - 1;
                        break;
                    }
                    end = j;
                }

                double meanp = 0;
                double meanc = 0;
                // The window always contains i, so days is at least 1.
                int days = end - start + 1;
                for (int j = start; j <= end; j++)
                {
                    meanp += pc[j].p;
                    meanc += pc[j].c;
                }
                meanp = meanp / days;
                meanc = meanc / days;
                // The carrier plus the window's mean code-minus-carrier offset.
                pc[i].pseudorange = pc[i].c + meanp - meanc; // Smoothed!

            }
        }

        public void calculate_smoothed_pseudoranges()
        {
            foreach (List<pseudo_changes> pc in sats)
            {
                // The PRN is the list's position plus one.
                int sat_prn = sats.IndexOf(pc) + 1;
                this.calculate_smoothed_pseudoranges(sat_prn, pc);
            }

        }

        public double get_pseudorange(timeepoch te, int prn){
            double pr = double.NaN;
            // tod is truncated and then divided by 1000, so add must receive epochtime in those
            // same whole units.
            int epochtime = (int)(te.ET.tod);
            epochtime = (int)(epochtime / 1000);
            int ind = prn - 1;
            if (ind < 0 || ind >= sats.Count) return pr;
            List<pseudo_changes> pc = sats[ind];
            // Returns the first matching entry. NaN means the PRN is out of range or no entry
            // matches; -1 means smoothing has not run yet.
            for(int i=0;i<pc.Count;i++){
                if (pc[i].epochtime == epochtime)
                {
                    pr = pc[i].pseudorange;
                    return pr;
                }
            }

            return pr;
        }
    }
}
