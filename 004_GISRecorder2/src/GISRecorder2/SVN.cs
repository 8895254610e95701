using System;
using System.Collections.Generic;

namespace GISRecorder2
{
    /// <summary>
    /// The SVN object stores gps_ephemeris entries indexed by their sv value.
    /// </summary>
    public class SVN : List<gps_ephemeris>
    {
        /// <summary>
        /// Constructor initializes 120 empty slots.
        /// </summary>
        public SVN()
        {
            // The slots are filled with null so that refresh can assign by index; an empty list
            // would throw on this[WN].
            for (int i = 0; i < 120; i++)
                Add(null);
        }
        /// <summary>
        /// Stores the entry at the slot given by its sv value, if that slot exists.
        /// </summary>
        /// <param name="ge">The GPS ephemeris parameters.</param>
        public void refresh(gps_ephemeris ge)
        {
            int WN = ge.sv;
            // An sv of 120 or more is dropped silently, but a negative sv still throws. A later
            // entry with the same sv replaces the earlier one.
            if (WN < this.Count)
            {
                this[WN] = ge;
            }
        }
    }
}
