/*
 * Holds one hatch_data per PRN slot, indexed by PRN minus one, and uses them to replace each
 * observed pseudorange with a smoothed value built from that pseudorange and the carrier range.
 * refresh_pseudranges_using_hatch_filter clears every slot, then walks all rover epochs and after
 * them all reference epochs in list order, feeding each satellite's pair to the rover or reference
 * smoother and writing the result back into the same epoch in place.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace WelbeLor
{
    public class hatch_list : List<hatch_data>
    {
        private int satdim;

        public hatch_list(int satdim)
        {
            this.satdim = satdim;
            // Creates satdim + 1 entries, so the bounds check accepts PRNs 1 to satdim + 1,
            // although the refresh pass only visits PRNs 1 to satdim.
            for (int i = 0; i < satdim + 1; i++)
            {
                hatch_data hd = new hatch_data();
                this.Add(hd);
            }
        }

        public void clear()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].clear_ref();
                this[i].clear_rov();
            }
        }

        /// <summary>
        /// Returns -1.0 for a PRN outside the list: PRN 0 gives index -1 and is rejected.
        /// </summary>
        public double get_rover_pseudorange(double pnew, double cnew, int prn)
        {
            int index = prn - 1;
            if (index < 0 || index >= this.Count) return -1.0;
            else return (this[index].smooth_rover_hatch(pnew, cnew, prn, false));
        }

        public double get_reference_pseudorange(double pnew, double cnew, int prn)
        {
            int index = prn - 1;
            if (index < 0 || index >= this.Count) return -1.0;
            else return (this[index].smooth_reference_hatch(pnew, cnew, prn, false));
        }

        public bool refresh_pseudranges_using_hatch_filter(List<timeepoch> ref_epochs, List<timeepoch> rov_epochs)
        {
            // Both the reference and the rover state of every slot are cleared before the pass.
            this.clear();

            timeepoch te;

            foreach (timeepoch tei in rov_epochs)
            {
                te = tei;
                for (int i = 0; i < satdim; i++)
                {
                    int prn = i + 1;
                    double psr = find_pseudorange_at_prn(te, prn);
                    double carr = find_carrierrange_at_prn(te, prn);
                    // A satellite lacking either a pseudorange or a carrier value in this epoch is
                    // left unchanged and is not fed to the smoother.
                    if (!Double.IsNaN(psr) && !Double.IsNaN(carr))
                    {
                        double psrnew = get_rover_pseudorange(psr, carr, prn);
                        // Overwrites the epoch's own pseudorange, so the input lists are changed
                        // by this call.
                        set_pseudorange_at_prn(te, prn, psrnew);
                    }
                }
            }

            foreach (timeepoch tei in ref_epochs)
            {
                te = tei;
                for (int i = 0; i < satdim; i++)
                {
                    int prn = i + 1;
                    double psr = find_pseudorange_at_prn(te, prn);
                    double carr = find_carrierrange_at_prn(te, prn);
                    if (!Double.IsNaN(psr) && !Double.IsNaN(carr))
                    {
                        double psrnew = get_reference_pseudorange(psr, carr, prn);
                        set_pseudorange_at_prn(te, prn, psrnew);
                    }
                }
            }

            return true;
        }

        private double find_pseudorange_at_prn(timeepoch te, int prn)
        {
            // Uses the PRN's position in satno as the index into ranges; IndexOf gives the first
            // match, and NaN is returned when the PRN is absent or ranges is too short.
            foreach (int prna in te.sats.satno)
            {
                if (prna == prn)
                {
                    int index = te.sats.satno.IndexOf(prna);
                    if (index >= 0 && index < te.prange.ranges.Count)
                    {
                        return te.prange.ranges[index];
                    }
                }
            }
            return Double.NaN;
        }

        private double find_carrierrange_at_prn(timeepoch te, int prn)
        {
            foreach (int prna in te.sats.satno)
            {
                if (prna == prn)
                {
                    int index = te.sats.satno.IndexOf(prna);
                    if (index >= 0 && index < te.carrierphase.phases.Count)
                    {
                        // Multiplies the phase by the PRN's L1 wavelength so it can be combined
                        // with the pseudorange.
                        return te.carrierphase.phases[index] * global_cor.L1_wavelength(prn);
                    }
                }
            }
            return Double.NaN;
        }

        /// <summary>
        /// Returns false and writes nothing when the PRN is absent or its index lies beyond ranges.
        /// </summary>
        private bool set_pseudorange_at_prn(timeepoch te, int prn, double psr)
        {
            foreach (int prna in te.sats.satno)
            {
                if (prna == prn)
                {
                    int index = te.sats.satno.IndexOf(prna);
                    if (index >= 0 && index < te.prange.ranges.Count)
                    {
                        te.prange.ranges[index] = psr;
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
