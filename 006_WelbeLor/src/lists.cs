/*
 * Fixed-size lookup tables of satellite ephemerides. SVN holds 38 GPS slots indexed by satellite
 * number, and SVN_glo holds 33 GLONASS slots indexed by frequency channel plus 7. Empty slots stay
 * null, and refresh replaces a slot in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelbeLor
{
    public class SVN : List<gpsephemeris>
    {
        public SVN()
        {
            for (int i = 0; i < 38; i++)
            {
                this.Add(null);
            }
        }

        public void refresh(gpsephemeris ge)
        {

            int prn = ge.sv;

            // A number of 38 or more is ignored, and a negative one makes the list indexer throw.
            if (prn < this.Count)
            {
                this[prn] = ge;
            }
        }

        /// <summary>
        /// Searches by the PRN property rather than by slot, so it also finds entries whose PRN
        /// differs from their sv.
        /// </summary>
        public bool Has_PRN(int prn)
        {
            foreach (gpsephemeris ge in this)
            {
                if (ge != null && ge.PRN == prn)
                    return true;
            }
            return false;
        }
    }

    public class SVN_glo : List<gloephemeris>
    {
        public SVN_glo()
        {
            for (int i = 0; i < 33; i++)
            {
                this.Add(null);
            }
        }

        public void refresh(gloephemeris gl)
        {
            int frq = gl.frqNum;

            // this sets the index value for PRN

            int index = frq + 7;

            // Channel -7 lands in slot 0 and channel 6 in slot 13. An index of 33 or more is
            // ignored, and a channel below -7 makes the indexer throw.
            if (index < this.Count)
            {
                this[ index] = gl;
            }
        }

        /// <summary>
        /// PRN 45 + k maps to slot k + 7, the same slot refresh uses for channel k, so PRN 45
        /// returns the channel 0 entry. PRNs whose slot falls outside the list give null.
        /// </summary>
        public gloephemeris get_gloephemeris(int PRN)
        {
            int index = PRN - 45;   // note index value has a +7 index value already
            int indexio = index + 7;
            if (indexio < 0 || indexio >= this.Count)
                return null;

            return this[indexio];
        }

        /// <summary>
        /// Returns the entry's own index property for the first match, or -1 if nothing matches.
        /// </summary>
        public int Has_PRN(int prn)
        {
            foreach (gloephemeris ge in this)
            {
                if (ge != null && ge.PRN == prn)
                    return ge.index;
            }
            return -1;
        }

    }
}
