/*
 * Decodes a body of 4-byte signed integers into ranges, and distance turns each one into metres on
 * request. A body of n integers plus the checksum byte has 4n + 1 bytes, so bytes.Count / 4 gives
 * n and the checksum is read last.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class gps_pseudorange_delta:gps_message
    {
        double c = 299792458.0;
        double scale = 0.0000000001;    // 10^-10
        double offset = 0.075;
        public List<int> ranges = new List<int>();
        public byte cs = 0;

        public gps_pseudorange_delta(List<byte> bytes)
            : base(bytes)
        {

            gtype = gpstype.pseudorange_delta;

            for (int n = bytes.Count / 4, i = 0; i < n; ++i)
            {
                int l = i4; // reads 4 bytes, stores for .distance usage
                ranges.Add(l);
            }
            cs = u1; //single byte checksum
        }

        /// <summary>
        /// An index outside the list returns -1000000.0. Otherwise metres = (raw × 10^-10 + 0.075)
        /// × c, so raw 0 gives about 22,484,434 m and raw 10^8 about 25,482,359 m.
        /// </summary>
        public double distance(int i)
        {
            if (i < 0 || i >= ranges.Count)
                return -1000000.0;
            double metres = ranges[i];
            metres = scale * metres + offset;
            metres *= c;
            return metres;
        }

        public override bool save()
        {
            if (!base.save())
                return false;
            global.bw.WriteIntList(ref ranges);
            return true;
        }

        public override int data_length()
        {
            int length = base.data_length();
            length += size.of(ranges);
            return length;
        }

        /// <summary>
        /// Writes no diagnostic, whatever diagnose is set to.
        /// </summary>
        public override void save_diagnostic()
        {
        }
    }
}
