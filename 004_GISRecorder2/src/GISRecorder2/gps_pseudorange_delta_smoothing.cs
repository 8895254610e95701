/*
 * Decodes a body of 2-byte signed integers, one per satellite, and distance converts each one to
 * metres. A body of n values plus the checksum byte has 2n + 1 bytes, so bytes.Count / 2 gives n.
 */
using System;
using System.Collections.Generic;

namespace GISRecorder2
{
    public class gps_pseudorange_delta_smoothing:gps_message
    {
        double c = 299792458.0;
        double scale = 0.0000000001;    // 10^-10       
        public List<Int16> ranges = new List<Int16>();
        public byte cs = 0;

        public gps_pseudorange_delta_smoothing(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.pseudorange_delta_smoothing;

            for (int n = bytes.Count / 2, i = 0; i < n; ++i)
            {
                Int16 l = i2;
                ranges.Add(l);
            }
            cs = u1;
        }

        /// <summary>
        /// Returns -1.0 for an index outside the list. Otherwise the result is raw × 10^-10 × c, so
        /// raw 1000 gives about 29.98 m.
        /// </summary>
        public double distance(int i)
        {
            if (i < 0 || i >= ranges.Count)
                return -1.0;
            double metres = ranges[i];
            metres = scale * metres;
            metres *= c;
            return metres;
        }

        public override bool save()
        {
            if (!base.save())
                return false;
            global.bw.WriteInt16List(ref ranges);
            return true;
        }

        public override int data_length()
        {
            int length = base.data_length();
            length += size.of(ranges);
            return length;
        }

        public override void save_diagnostic()
        {
        }
    }
}
