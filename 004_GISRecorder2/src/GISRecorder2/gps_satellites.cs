/*
 * Decodes a list of satellite numbers, one byte each, followed by the checksum byte. Construction
 * also stores the count in global.current_sats as a side effect. save writes the list, sdiag
 * summarises it and has_sat tests membership.
 */
using System;
using System.Collections.Generic;

namespace GISRecorder2
{
    public class gps_satellites : gps_message
    {
        public List<int> satno = new List<int>();
        public byte cs = 0;

        public gps_satellites(List<byte> bytes)
            : base(bytes)
        {

            gtype = gpstype.satellites;
            // Every byte except the last is a satellite number, so a 6-byte body gives 5
            // satellites. An empty body gives -1, the loop is skipped and the checksum read
            // throws.
            global.current_sats = bytes.Count - 1;
            for (int i = 0; i < global.current_sats; ++i)
            {
                int o = u1;
                satno.Add(o);
            }
            cs = u1;
        }

        public override bool save()
        {
            if (!base.save())
                return false;
            global.bw.WriteIntList(ref satno);
            return true;
        }

        public override int data_length()
        {
            int length = base.data_length();
            length += size.of(satno);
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
            SortedIntList sil = new SortedIntList();
            foreach (int isat in satno)
            {
                sil.Add(isat);
            }
            string svs = sil.sortincreasingCSV;
            string s = "SI sats: " + satno.Count.ToString().Trim() + " -> " + svs;
            return s;
        }

        /// <summary>
        /// Linear search through the decoded numbers.
        /// </summary>
        public bool has_sat(int test_prn)
        {
            foreach (int isat in satno)
            {
                if (isat == test_prn)
                    return true;
            }

            return false;
        }

    }
}
