/*
 * Decodes a record holding a 4-byte tod followed by a checksum byte. Only tod is saved and counted
 * by data_length, and sdiag gives a one-line summary prefixed RT.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class gps_epoch_time : gps_message
    {
        public uint tod;
        public byte cs;

        public gps_epoch_time(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.epoch_time;
            tod = u4;
            cs = u1;
        }

        public override bool save()
        {
            // tod is written only after the base check confirms global.bw exists.
            if (!base.save())
                return false;
            global.bw.Write(tod);
            return true;
        }

        private void log_current_time()
        {
            String time;
            time = "_time_" + tod.ToString().Trim();
            global.postproc_current_time = time;
        }

        public override int data_length()
        {
            int length = base.data_length();
            length += size.of(tod);
            return length;
        }

        public override void save_diagnostic()
        {
            if (!diagnose) return;
            global.diagnostic(sdiag());
        }

        public override string sdiag()
        {
            string s = "RT tod:" + tod.ToString().Trim();
            return s;
        }
    }
}
