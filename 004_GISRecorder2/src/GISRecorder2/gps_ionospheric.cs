/*
 * Decodes an ionosphere record: a 4-byte tot, a 2-byte wn, eight 4-byte floats (alpha0–alpha3 and
 * beta0–beta3) and a checksum byte, 39 bytes in all. Each assignment advances the base class read
 * cursor, so the constructor's order is the byte layout. save writes the same fields in the same
 * order without the checksum, data_length counts exactly those fields, and sdiag formats them as a
 * CRLF-separated block.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class gps_ionospheric : gps_message
    {
        public UInt32 tot;
        public UInt16 wn;

        public float alpha0;
        public float alpha1;
        public float alpha2;
        public float alpha3;

        public float beta0;
        public float beta1;
        public float beta2;
        public float beta3;

        public byte cs;

        /// <summary>
        /// There is no try block here. A body too short for tot or wn throws out of the
        /// constructor, while a short float section makes f4 return NaN and leave the cursor where
        /// it was.
        /// </summary>
        public gps_ionospheric(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.ionospheric;

            tot = u4;
            wn = u2;
            alpha0 = f4;
            alpha1 = f4;
            alpha2 = f4;
            alpha3 = f4;
            beta0 = f4;
            beta1 = f4;
            beta2 = f4;
            beta3 = f4;
            cs = u1;
        }

        /// <summary>
        /// Returns false without writing when global.bw is null.
        /// </summary>
        public override bool save()
        {
            if (!base.save())
                return false;
            global.bw.Write(tot);
            global.bw.Write(wn);
            global.bw.Write(alpha0);
            global.bw.Write(alpha1);
            global.bw.Write(alpha2);
            global.bw.Write(alpha3);
            global.bw.Write(beta0);
            global.bw.Write(beta1);
            global.bw.Write(beta2);
            global.bw.Write(beta3);
            return true;
        }

        public override int data_length()
        {
            int length = base.data_length();
            length += size.of(tot);
            length += size.of(wn);
            length += size.of(alpha0);
            length += size.of(alpha1);
            length += size.of(alpha2);
            length += size.of(alpha3);
            length += size.of(beta0);
            length += size.of(beta1);
            length += size.of(beta2);
            length += size.of(beta3);

            return length;
        }
    
        /// <summary>
        /// Sends the sdiag block to the diagnostic log only when diagnose is set.
        /// </summary>
        public override void save_diagnostic()
        {
            if (!diagnose) return;

            string s = sdiag();
            global.diagnostic(s);
        }

        public override string sdiag()
        {
            string nl = "\r" + "\n";
            string s = "IO (ionosphere) START" + nl;
            s += "tot:        " + tot.ToString().Trim() + nl;
            s += "wn:         " + wn.ToString().Trim() + nl;
            s += "alpha0:     " + alpha0.ToString().Trim() + nl;
            s += "alpha1:     " + alpha1.ToString().Trim() + nl;
            s += "alpha2:     " + alpha2.ToString().Trim() + nl;
            s += "alpha3:     " + alpha3.ToString().Trim() + nl;
            s += "beta0:      " + beta0.ToString().Trim() + nl;
            s += "beta1:      " + beta1.ToString().Trim() + nl;
            s += "beta2:      " + beta2.ToString().Trim() + nl;
            s += "beta3:      " + beta3.ToString().Trim() + nl;
            s += "IO (ionosphere) END" + nl;
            return s;
        }
    }
}
