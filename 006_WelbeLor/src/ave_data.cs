/*
 * Keeps a running code-minus-carrier average per satellite, separately for rover and reference,
 * and returns a carrier-smoothed range for each epoch. ave_list holds one ave_data per PRN plus
 * one extra slot and routes each call to entry PRN - 1. Within an ave_data, the rover and
 * reference fields are touched only by their own smooth_* and clear_* methods. An arc restarts on
 * the first call, after a clear, or when the code and carrier changes since the previous epoch
 * differ by more than global_cor.max_cycle_slip.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelbeLor
{
    public class ave_data {
        private int n_rov = 0;
        private double p1_rov = 0;
        private double r_rov = 0;
        private double r_rov_t1 = 0;
        private double r_rov_sum = 0;
        private double r_rov_prev = 0;
        private double p_rov_prev = 0;

        private int n_ref = 0;
        private double p1_ref = 0;
        private double r_ref = 0;
        private double r_ref_t1 = 0;
        private double r_ref_sum = 0;
        private double r_ref_prev = 0;
        private double p_ref_prev = 0;

        public ave_data() { }

        /// <summary>
        /// Setting n_rov to 0 makes the next smooth_rover call start a new arc, taking that epoch's
        /// phase as p1_rov.
        /// </summary>
        public void clear_rov() {
            p1_rov = 0;
            this.n_rov = 0;
            this.r_rov = 0;
            this.r_rov_sum = 0;
        }

        /// <summary>
        /// Example: a restart with R=100, PHI=50 returns 100; the next epoch with R=103, PHI=52
        /// adds 101 to the sum, so the mean is 100.5 and the return is 102.5. NaN input returns NaN
        /// and leaves all state unchanged.
        /// </summary>
        public double smooth_rover(double R_rov, double PHI_rov) {
            if (double.IsNaN(R_rov) || double.IsNaN(PHI_rov)) return double.NaN;
            // The slip test needs n_rov > 1, so the epoch right after a restart is accepted
            // without a slip check.
            if ((n_rov > 1 && Math.Abs(R_rov - r_rov_prev - (PHI_rov - p_rov_prev)) > global_cor.max_cycle_slip) ||
                n_rov == 0)  // new or cycle slip
            {
                p1_rov = PHI_rov;
                this.n_rov = 0;
                this.r_rov = R_rov;
                this.r_rov_sum = 0;
            }
            // Each term is this epoch's code range minus carrier progress since the restart,
            // a constant plus noise.
            r_rov_t1 = R_rov - (PHI_rov - p1_rov);

            r_rov_sum += r_rov_t1;
            n_rov++;
            double mean = r_rov_sum / n_rov;
            // subtract the integer ambiguity
            double a = mean + (PHI_rov - p1_rov);

            // r_rov_prev holds this epoch's code range, so the slip test compares against that
            // value.
            r_rov_prev = R_rov;
            p_rov_prev = PHI_rov;

            return a;
        }

        public void clear_ref() {
            p1_ref = 0;
            this.n_ref = 0;
            this.r_ref = 0;
            this.r_ref_sum = 0;
        }

        /// <summary>
        /// Same algorithm as smooth_rover, applied to the reference fields only.
        /// </summary>
        public double smooth_reference(double R_ref, double PHI_ref) {
            if (double.IsNaN(R_ref) || double.IsNaN(PHI_ref)) return double.NaN;
            if ((n_ref > 1 && Math.Abs(R_ref - r_ref_prev - (PHI_ref - p_ref_prev)) > global_cor.max_cycle_slip) ||
                n_ref == 0)  // new or cycle slip
            {
                p1_ref = PHI_ref;
                this.n_ref = 0;
                this.r_ref = R_ref;
                this.r_ref_sum = 0;
            }
            r_ref_t1 = R_ref - (PHI_ref - p1_ref);

            r_ref_sum += r_ref_t1;
            n_ref++;
            double mean = r_ref_sum / n_ref;
            // subtract the integer ambiguity
            double a = mean + (PHI_ref - p1_ref);

            r_ref_prev = R_ref;
            p_ref_prev = PHI_ref;

            return a;
        }
    }

    /// <summary>
    /// Indexed by PRN - 1, so PRN 1 is entry 0.
    /// </summary>
    public class ave_list : List<ave_data> {
        public ave_list(int satdim) : base() {
            for (int p = 0; p < satdim + 1; p++) // 1 additional for HI band
            {
                ave_data ad = new ave_data();
                this.Add(ad);
            }
        }

        /// <summary>
        /// Resets both arcs of every entry, so each satellite restarts on its next observation.
        /// </summary>
        public void clear() {
            for (int i = 0; i < this.Count; i++) {
                this[i].clear_ref();
                this[i].clear_rov();
            }
        }

        /// <summary>
        /// A PRN outside 1..Count returns -1, which is distinct from the NaN returned for missing
        /// data.
        /// </summary>
        public double get_rover_pseudorange(double pnew, double cnew, int prn) {
            int ind = prn - 1;
            if (ind < 0 || ind >= this.Count) return -1;

            return this[ind].smooth_rover(pnew, cnew);
        }

        public double get_reference_pseudorange(double pnew, double cnew, int prn) {
            int ind = prn - 1;
            if (ind < 0 || ind >= this.Count) return -1;

            return this[ind].smooth_reference(pnew, cnew);
        }
    }
}
