/*
 * Works out which satellites can be used in every matched epoch pair, using masks of length
 * global_cor.satdim where slot i stands for PRN i+1. get_population pairs each rover epoch with
 * the reference epoch at the same time, ANDs the two epochs' PRN masks into a running mask, and
 * then writes the lowest surviving PRN into global_cor.common_prn, so it changes shared state as
 * well as returning the mask.
 */
using System.Collections.Generic;

namespace WelbeLor
{
    public class common_sats
    {
        /// <summary>
        /// Builds the mask by asking the epoch about each PRN from 1 to satdim.
        /// </summary>
        public static bool[] used_sats(timeepoch te)
        {
            bool[] r = new bool[global_cor.satdim];
            for (int i = 0; i < global_cor.satdim; i++)
            {
                r[i] = te.has_prn(i + 1);
            }
            return r;
        }

        public static bool[] get_population(List<timeepoch> rov_epochs, List<timeepoch> ref_epochs)
        {
            bool[] r = new bool[global_cor.satdim];
            // Starts with every PRN allowed and only removes PRNs, so if no rover epoch has a
            // usable reference match, every PRN stays true.
            for (int i = 0; i < global_cor.satdim; i++) r[i] = true;
            foreach (timeepoch teT in rov_epochs)
            {
                int refindex = teT.find_epoch_with_same_time(ref_epochs);
                if (refindex > -1)
                {
                    timeepoch te2 = ref_epochs[refindex];
                    // Only pairs where both epochs are calculation epochs and the rover has a
                    // position narrow the mask.
                    if (te2.calculation_epoch && teT.calculation_epoch && teT.pos != null)
                    {
                        bool[] r2 = used_sats(teT);
                        bool[] r3 = used_sats(te2);
                        for (int i = 0; i < global_cor.satdim; i++)
                        {
                            if (r[i])
                            {
                                if ((!r2[i]) || (!r3[i])) r[i] = false;
                            }
                        }
                    }
                }
            }
            // Records the first surviving PRN: if slots 0 to 2 are false and slot 3 is true,
            // common_prn becomes 4, and it stays -1 when no PRN survives.
            global_cor.common_prn = -1;
            for (int i = 0; i < global_cor.satdim; i++)
            {
                if (r[i])
                {
                    global_cor.common_prn = i + 1;
                    break;
                }
            }

            return r;
        }

    }
}
