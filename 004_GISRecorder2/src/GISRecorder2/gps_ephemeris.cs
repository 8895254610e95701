/*
 * Decodes an ephemeris record body into named fields and writes them out again in a binary file
 * layout. The constructor reads each field through the base class cursor properties, so the order
 * of its assignments is the received byte layout. That layout is 38 bytes of clock and header
 * fields, six 8-byte orbital values, nine 4-byte corrections and a final checksum byte, 123 bytes
 * in all. save and data_length walk the same fields minus the checksum, and sdiag formats them as
 * a readable block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class gps_ephemeris : gps_message
    {
        public float af1;
        public int toe;
        public Int16 iode;
        public double rootA;
        public double ecc;
        public double m0;
        public double omega0;
        public double inc0;
        public double argPer;
        public float deln;
        public float omegaDot;
        public float incDot;
        public float crc;
        public float crs;
        public float cuc;
        public float cus;
        public float cic;
        public float cis;
        public byte cs;
        /// <summary>
        /// Fields with initialisers keep these values when decoding stops partway.
        /// </summary>
        public byte sv = 0;
        public UInt32 tow = 0;
        public byte flags = 0;
        public Int16 iodc = 0;
        public int toc = 0;
        public sbyte ura = -1;
        public byte healthS = 0;
        public Int16 wn = 0;
        public float tgd = 0;
        public float af2 = 0;
        public float af0 = 0;

        public gps_ephemeris(List<byte> bytes)
            : base(bytes)
        {
            // A read past the end makes u1, u4, i1 or i4 throw, and the exception is caught and
            // logged here. Fields assigned before the failure keep their decoded values, and the
            // rest keep their defaults. f4, f8 and i2 do not throw; they return NaN or 0 instead.
            try
            {
                // gtype is set before any read, so the record type is right even when decoding
                // fails.
                gtype = gpstype.ephemeris;

                sv = u1;
                tow = u4;
                flags = u1;
                iodc = i2;
                toc = i4;
                ura = i1;
                healthS = u1;
                wn = i2;

                // The clock terms arrive as af2, then af1, then af0.
                tgd = f4;
                af2 = f4;
                af1 = f4;
                af0 = f4;
                toe = i4;
                iode = i2;

                rootA = f8;
                ecc = f8;
                m0 = f8;
                omega0 = f8;
                inc0 = f8;
                argPer = f8;

                deln = f4;
                omegaDot = f4;
                incDot = f4;
                crc = f4;
                crs = f4;
                cuc = f4;
                cus = f4;
                cic = f4;
                cis = f4;
                cs = u1;
            }
            catch (Exception ex) {
                global.diagnostic("Exception Stacktrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes nothing when the base check fails, which is when global.bw is null.
        /// </summary>
        public override bool save()
        {
            if (!base.save())
                return false;
            global.bw.Write(sv);
            global.bw.Write(tow);
            global.bw.Write(flags);
            global.bw.Write(iodc);
            global.bw.Write(toc);
            global.bw.Write(ura);
            global.bw.Write(healthS);
            global.bw.Write(wn);

            // The file order is af0, af1, af2, the reverse of the received order, and the checksum
            // byte is not written. A reader of the saved record must follow this order.
            global.bw.Write(tgd);
            global.bw.Write(af0);
            global.bw.Write(af1);
            global.bw.Write(af2);
            global.bw.Write(toe);
            global.bw.Write(iode);

            global.bw.Write(rootA);
            global.bw.Write(ecc);
            global.bw.Write(m0);
            global.bw.Write(omega0);
            global.bw.Write(inc0);
            global.bw.Write(argPer);

            global.bw.Write(deln);
            global.bw.Write(omegaDot);
            global.bw.Write(incDot);
            global.bw.Write(crc);
            global.bw.Write(crs);
            global.bw.Write(cuc);
            global.bw.Write(cus);
            global.bw.Write(cic);
            global.bw.Write(cis);

            return true;
        }

        /// <summary>
        /// Adds size.of for exactly the fields save writes, so the length that save_record puts in
        /// the header matches the body save emits.
        /// </summary>
        public override int data_length()
        {
            int length = base.data_length();

            length += size.of(sv);
            length += size.of(tow);
            length += size.of(flags);
            length += size.of(iodc);
            length += size.of(toc);
            length += size.of(ura);
            length += size.of(healthS);
            length += size.of(wn);

            length += size.of(tgd);
            length += size.of(af0);
            length += size.of(af1);
            length += size.of(af2);
            length += size.of(toe);
            length += size.of(iode);

            length += size.of(rootA);
            length += size.of(ecc);
            length += size.of(m0);
            length += size.of(omega0);
            length += size.of(inc0);
            length += size.of(argPer);

            length += size.of(deln);
            length += size.of(omegaDot);
            length += size.of(incDot);
            length += size.of(crc);
            length += size.of(crs);
            length += size.of(cuc);
            length += size.of(cus);
            length += size.of(cic);
            length += size.of(cis);

            return length;
        }

        /// <summary>
        /// Produces output only when diagnose is set.
        /// </summary>
        public override void save_diagnostic() 
        {
            if (!diagnose) return;
            string s = sdiag();
            global.diagnostic(s);
        }

        /// <summary>
        /// Builds a CRLF-separated block framed by START and END lines, with the fields in received
        /// order.
        /// </summary>
        public override string sdiag()
        {
                string nl = "\r" + "\n";
                string s = "GE (ephemeris) START" + nl;

                s += "sv:      " + sv.ToString().Trim() + nl;
                s += "tow:     " + tow.ToString().Trim() + nl;
                s += "flags:   " + flags.ToString().Trim() + nl;
                s += "iodc:    " + iodc.ToString().Trim() + nl;
                s += "toc:     " + toc.ToString().Trim() + nl;
                s += "ura:     " + ura.ToString().Trim() + nl;
                s += "healthS: " + healthS.ToString().Trim() + nl;
                s += "wn:      " + wn.ToString().Trim() + nl;

                s += "tgd:     " + tgd.ToString().Trim() + nl;
                s += "af2:     " + af2.ToString().Trim() + nl;
                s += "af1:     " + af1.ToString().Trim() + nl;
                s += "af0:     " + af0.ToString().Trim() + nl;
                s += "toe:     " + toe.ToString().Trim() + nl;
                s += "iode:    " + iode.ToString().Trim() + nl;

                s += "rootA:   " + rootA.ToString().Trim() + nl;
                s += "ecc:     " + ecc.ToString().Trim() + nl;
                s += "m0:      " + m0.ToString().Trim() + nl;
                s += "omega0:  " + omega0.ToString().Trim() + nl;
                s += "inc0:    " + inc0.ToString().Trim() + nl;
                s += "argPer:  " + argPer.ToString().Trim() + nl;

                s += "deln:    " + deln.ToString().Trim() + nl;
                s += "omegaDot:" + omegaDot.ToString().Trim() + nl;
                s += "incDot:  " + incDot.ToString().Trim() + nl;
                s += "crc:     " + crc.ToString().Trim() + nl;
                s += "crs:     " + crs.ToString().Trim() + nl;
                s += "cuc:     " + cuc.ToString().Trim() + nl;
                s += "cus:     " + cus.ToString().Trim() + nl;
                s += "cic:     " + cic.ToString().Trim() + nl;
                s += "cis:     " + cis.ToString().Trim() + nl;

                s += "GE (ephemeris) END" + nl;
                return s;
        }


    }
}
