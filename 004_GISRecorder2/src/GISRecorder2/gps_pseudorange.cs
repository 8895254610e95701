/*
 * Holds one range per satellite in metres, built either from a received body of 8-byte doubles or
 * by combining other pseudorange records. The raw constructors read bytes.Count / 8 values and
 * then a checksum byte. A body of n doubles plus its checksum has 8n + 1 bytes, and the integer
 * division gives n, so the checksum is never read as a range. The combining constructors add
 * per-index corrections in metres taken from the smoothing and delta classes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class gps_pseudorange : gps_message
    {
        double c = 299792458.0;
        public List<double> ranges = new List<double>();
        public byte cs = 0;

        public gps_pseudorange(List<byte> bytes) : base(bytes) {
            gtype = gpstype.pseudorange;
            for (int n = bytes.Count / 8, i = 0; i < n; ++i) {
                // Each value is multiplied by the speed of light, so 0.07 becomes about 20,985,472
                // m.
                double ir = c * f8;
                ranges.Add(ir);
            }
            cs = u1;
        }

        public gps_pseudorange(List<byte> bytes, bool in_metres) : base(bytes) {
            gtype = gpstype.pseudorange;
            for (int n = bytes.Count / 8, i = 0; i < n; ++i) {
                double ir = f8;
                // When in_metres is true, values are stored exactly as read.
                if (!in_metres)
                    ir *= c;
                ranges.Add(ir);
            }
            cs = u1;
        }

        /// <summary>
        /// Copies pr's ranges, then adds cc's distances index by index. If the counts differ,
        /// Add_smoothing refuses and the copied ranges stay unchanged.
        /// </summary>
        public gps_pseudorange(gps_pseudorange pr, gps_pseudorange_smoothing cc)
        {
            gtype = gpstype.pseudorange;
            double metres;

            foreach (double d in pr.ranges) {
                metres = d;
                ranges.Add(metres);
            }

            Add_smoothing(cc);
        }

        /// <summary>
        /// Each range is the delta distance plus the delta smoothing distance at the same index. A
        /// null input or differing counts leave the list empty.
        /// </summary>
        public gps_pseudorange(gps_pseudorange_delta pd, gps_pseudorange_delta_smoothing pds)
        {
            gtype = gpstype.pseudorange;
            ranges.Clear();
            if (pd == null || pds == null)
                return;
            if (!(pd.ranges.Count == pds.ranges.Count))
                return;
            for (int i = 0; i < pd.ranges.Count; i++) {
                double interval = pd.distance(i) + pds.distance(i);
                ranges.Add(interval);
            }
        }

        /// <summary>
        /// Returns false and changes nothing for a null record or a count mismatch.
        /// </summary>
        public bool Add_smoothing(gps_pseudorange_smoothing ps)
        {
            if (ps == null)
                return false;
            if (!(ps.ranges.Count == ranges.Count))
                return false;
            for (int i = 0; i < ranges.Count; i++) {
                ranges[i] = ranges[i] + ps.distance(i);
            }
            return true;
        }

        public override bool save()
        {
            if (!base.save())
                return false;
            global.bw.WriteDoubleList(ref ranges);
            return true;
        }

        public override int data_length()
        {
            int length = base.data_length();
            length += size.of(ranges);
            return length;
        }

        public override string sdiag()
        {
            string s = "RC ranges:" + ranges.Count.ToString().Trim();

            double metres;
            foreach (double d in ranges) {
                metres = d;
                s = s + " " + metres.ToString().Trim();
            }
            return s;
        }

        public override void save_diagnostic()
        {
            if (!diagnose) return;
            string s = sdiag();
            global.diagnostic(s);
        }
    }
}
