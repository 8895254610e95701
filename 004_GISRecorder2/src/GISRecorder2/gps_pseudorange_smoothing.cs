/*
 * Decodes per-satellite pairs of a 4-byte float range and a 2-byte interval, either from a
 * received body or from a saved file record, and distance converts each range to metres. A
 * received body of n pairs plus the checksum byte has 6n + 1 bytes, so bytes.Count / 6 gives n.
 * gps_pseudorange adds these distances to its own ranges by index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class gps_pseudorange_smoothing : gps_message
    {
        double c = 299792458.0;
        public List<float> ranges = new List<float>();
        public List<UInt16> intervals = new List<UInt16>();
        public byte cs = 0;

        public gps_pseudorange_smoothing(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.pseudorange_smoothing;
            for (int n = bytes.Count / 6, i = 0; i < n; ++i)
            {
                float fr = f4;
                ranges.Add(fr);
                UInt16 si = u2;
                intervals.Add(si);
            }
            cs = u1;
        }

        // Constructor for reading from gps files rather than from directly reading from buffer
        // Required because when decoding from a file, the input array will be sized exactly for the input data record
        // all bytes in the supplied byte array are used - no discarded
        public gps_pseudorange_smoothing(List<byte> bytes, bool from_file)
            : base(bytes)
        {
            gtype = gpstype.pseudorange_smoothing;

            if (!from_file)
            {

                for (int n = bytes.Count / 6, i = 0; i < n; ++i)
                {
                    float fr = f4;
                    ranges.Add(fr);
                    UInt16 si = u2;
                    intervals.Add(si);
                }
                cs = u1;
            }
            else
            {
                // The file layout read here is a 4-byte count followed by that many floats, then
                // optionally a 4-byte count followed by that many 2-byte intervals.
                if (bytes.Count < 4) // Check if not enough space to read the "num" field.
                    return;

                int num = i4;
                // If num is larger than the data holds, f4 logs and returns NaN for each missing
                // value instead of throwing.
                for (int i = 0; i < num; i++)
                {
                    float fr = f4;
                    ranges.Add(fr);
                }
                // Intervals are read only when more than four bytes remain after the ranges, so a
                // record that ends with a bare count leaves intervals empty.
                if (count < bytes.Count - 4)
                {
                    num = i4;
                    for (int i = 0; i < num; i++)
                    {
                        UInt16 si = u2;
                        intervals.Add(si);
                    }
                }

                // the checksum is not stored in the file record
                cs = 0;
            }
        }

        /// <summary>
        /// Returns -1.0 for an index outside the list; otherwise the float times c, so 0.07 gives
        /// about 20,985,472 m.
        /// </summary>
        public double distance(int i)
        {
            if (i < 0 || i >= ranges.Count)
                return -1.0;
            double metres = ranges[i];
            metres *= c;
            return metres;
        }

        public override bool save()
        {
            if (!base.save())
                return false;
            global.bw.WriteFloatList(ref ranges);
            global.bw.WriteUShort(ref intervals);
            return true;
        }

        public override int data_length()
        {
            int length = base.data_length();
            length += size.of(ranges);
            length += size.of(intervals);
            return length;
        }

        public override void save_diagnostic()
        {
            if (!diagnose) return;
            string s = sdiag();
            global.diagnostic(s);
        }

        public override string sdiag()
        {
            string s = "CC ranges:" + ranges.Count.ToString().Trim();

            float metres;
            int i2;
            foreach (float temp in ranges)
            {
                metres = temp;
                // IndexOf finds the first equal value, so repeated ranges all use the first index;
                // equal values give equal distances anyway.
                i2 = ranges.IndexOf(metres);
                double dist = distance(i2);
                s = s + " " + dist.ToString().Trim();
            }
            return s;
        }
    }
}
