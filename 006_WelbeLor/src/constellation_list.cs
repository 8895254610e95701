/*
 * Collects one value per satellite per epoch and prints the collection as CSV rows in time order.
 * add finds or creates the constellation_epoch for an epoch by a linear search, then stores the
 * value at index prn - 1. sort_timewise copies the entries and orders them by epoch with
 * EpochComparer. get_printout_list writes a header of PRN columns followed by one row per epoch.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace WelbeLor
{
    public class constellation_epoch
    {
        public int epoch = -1;
        public double[] values = null;
        public constellation_epoch(int epoch) {
            // The array length comes from global_cor.satdim at construction. NaN marks a satellite
            // with no value.
            values = new double[global_cor.satdim];
            for (int p = 0; p < global_cor.satdim; p++)
            {
                values[p] = double.NaN;
            }
            this.epoch = epoch;
        }

        public bool Add(int satprn, double val) {
            // A PRN outside 1..satdim is dropped and returns false.
            if (satprn < 1 || satprn > global_cor.satdim) return false;
            int index = satprn - 1;
            values[index] = val;
            return true;
        }
    }
    public class constellation_list : List<constellation_epoch>
    {
        /// <summary>
        /// A second value for the same epoch and PRN overwrites the first. Because each epoch has
        /// only one entry, the sort never sees equal keys.
        /// </summary>
        public void add(int epoch, int sat_prn, double val) {
            constellation_epoch found = null;
            foreach (constellation_epoch ce  in this) {
                if (ce.epoch == epoch) {
                    found = ce;
                    break;
                }
            }
            if (found == null) {
                found = new constellation_epoch(epoch);
                this.Add(found);
            }
            found.Add(sat_prn, val);
        }

        public ArrayList sort_timewise() {
            ArrayList ao = new ArrayList();
            foreach (constellation_epoch ce in this) {
                ao.Add(ce);
            }
           IComparer com = new EpochComparer();
           ao.Sort(com);
           return ao;
        }

        public List<string> get_printout_list() {
            ArrayList ao = sort_timewise();

            List<string> lines = new List<string>();
            string s = "Time of week (s),";
            for (int p = 1; p <= global_cor.satdim; p++)
            {
                s += "PRN " + p.ToString();
                if (p != global_cor.satdim) s += ",";
            }
            lines.Add(s);

            int tow;
            foreach (constellation_epoch ce in ao) {
                // Integer division: an epoch of 345678 prints as 345.
                tow = (int)(ce.epoch / 1000);

                s = tow.ToString() + ",";
                for (int p = 0; p < ce.values.Length; p++)
                {
                    // NaN values leave an empty field, giving rows such as "345,12.3400,,".
                    if (!double.IsNaN(ce.values[p])) {
                        s += ce.values[p].ToString("F4");
                    }
                    
                    if (p != ce.values.Length - 1) s += ",";
                }
                lines.Add(s);
            }
            return lines;
        }

    }

    public class EpochComparer : IComparer {
        public EpochComparer() {
        }
        #region IComparer Members

        public int Compare(object x, object y)
        {
            // Any argument that is not a constellation_epoch throws.
            if (!(x is constellation_epoch) ||
                !(y is constellation_epoch)) throw new ArgumentException("Not of type constellation epoch");
            if (((constellation_epoch)x).epoch > ((constellation_epoch)y).epoch) return 1;
            if (((constellation_epoch)x).epoch == ((constellation_epoch)y).epoch) return 0;
            return -1;
        }

        #endregion
    }
}
