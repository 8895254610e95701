/*
 * Decodes a receiver time record (a 4-byte tow, a 2-byte wn and a checksum byte) and publishes the
 * time to global state during construction. gps_message.save_record writes global.postproc_tow and
 * postproc_wn into every record header, so each record saved after this one is stamped with this
 * time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class gps_receiver_time : gps_message
    {
        public uint tow;
        public UInt16 wn;
        public byte cs;

        public gps_receiver_time(List<byte> bytes)
            : base(bytes)
        {

            gtype = gpstype.receiver_time;
            tow = u4;
            wn = u2;
            cs = u1;
            log_current_time(); // output time in GPS week and GPS Seconds of Week
        }

        public override bool save()
        {
            if (!base.save())
                return false;
            global.bw.Write(tow);
            global.bw.Write(wn);
            return true;
        }

        /// <summary>
        /// Also sets postproc_current_time to a text form; tow 100 and wn 5 give
        /// "_time_100_week_5".
        /// </summary>
        private void log_current_time()
        {
            String time;
            time = "_time_" + tow.ToString().Trim() + "_week_" + wn.ToString().Trim();
            global.postproc_current_time = time;
            global.postproc_tow = tow;
            global.postproc_wn = wn;
        }

        public override int data_length()
        {
            int length = base.data_length();
            length += size.of(tow);
            length += size.of(wn);
            return length;
        }

        public override void save_diagnostic()
        {
            if (!diagnose) return;
            global.diagnostic(sdiag());
        }

        public override string sdiag()
        {
            String s = "GT tow:" + tow.ToString().Trim() + " wn: " + wn.ToString().Trim();
            return s;
        }

    }
}
