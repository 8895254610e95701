/*
 * Turns binary receiver message payloads into typed records. Each subclass constructor passes its
 * payload to the base class, then reads its fields in wire order through the base reader
 * properties. Those properties read at the shared cursor count and move it forward by the field
 * width. Most payloads end in a checksum byte that is kept as cs. Range and phase classes scale
 * raw values to metres, gloephemeris hands its state to an orbit helper for satellite positions,
 * and the time and satellite-list messages also write into shared global state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Diagnostics;
using GISRecorder2;

namespace WelbeLor
{
    /// <summary>
    /// Holds one payload and a read cursor. The typed properties below are getters with side
    /// effects: each access consumes bytes, so reading the same property twice returns two
    /// consecutive fields.
    /// </summary>
    public class gpsmessage
    {
        /// <summary>
        /// Drops up to how_many bytes from the front of the list and stops early once the list is
        /// empty. count is left as it was, so a cursor set before the call now points further into
        /// the data.
        /// </summary>
        private void remove_bytes(int how_many)
        {
            for (int a = 0; a < how_many; a++)
            {
                if (bytes.Count == 0) return;
                bytes.RemoveAt(0);
            }
        }
        /// <summary>
        /// Returns the byte at count as the character with that code (0x41 gives 'A') and advances
        /// count by one.
        /// </summary>
        public char a1
        {
            get
            {
                char ch = Convert.ToChar(bytes[count++]);
                return ch;
            }
        }
        /// <summary>
        /// Reinterprets one byte as signed, so 0xFF reads as -1, and advances count by one.
        /// </summary>
        public sbyte i1
        {
            get
            {
                sbyte val = (sbyte)bytes[count++];                
                return val;
            }
        }
        /// <summary>
        /// Decodes the two bytes at count in the running platform's byte order through
        /// BitConverter; on a little-endian machine 34 12 gives 0x1234 = 4660.
        /// </summary>
        public Int16 i2
        {
            get
            {
                try
                {
                    Int16 i16 = BitConverter.ToInt16(bytes.ToArray(), count);
                    count += 2;
                    return i16;
                }
                catch (Exception ex)
                {
                    global.diagnostic("Exception Stacktrace: " + ex.StackTrace + " Message: " + ex.Message);
                    return 0;
                }
            }
        }
        /// <summary>
        /// Four bytes in platform order, like i2, but with no catch, so a short buffer throws to
        /// the calling constructor.
        /// </summary>
        public Int32 i4
        {
            get
            {
                Int32 i32 = BitConverter.ToInt32(bytes.ToArray(), count);
                count += 4;
                return i32;
            }
        }
        public byte u1
        {
            get
            {
                byte val = bytes[count++];
                return val;                
            }
        }
        /// <summary>
        /// Unsigned two-byte read in platform order; a short buffer throws to the caller.
        /// </summary>
        public UInt16 u2
        {
            get
            {
                UInt16 u16 = BitConverter.ToUInt16(bytes.ToArray(), count);
                count += 2;
                return u16;
            }
        }
        /// <summary>
        /// Unsigned four-byte read in platform order; a short buffer throws to the caller.
        /// </summary>
        public UInt32 u4
        {
            get
            {
                UInt32 u32 = BitConverter.ToUInt32(bytes.ToArray(), count);
                count += 4;
                return u32;
            }
        }
        /// <summary>
        /// Four-byte IEEE single in platform order. On a short buffer it logs the exception and
        /// returns NaN without moving count.
        /// </summary>
        public float f4
        {
            get
            {
                try
                {
                    float fsgl = BitConverter.ToSingle(bytes.ToArray(), count);
                    count += 4;
                    return fsgl;
                }
                catch (Exception ex)
                {
                    global.diagnostic("Exception Stacktrace: " + ex.StackTrace + " Message: " + ex.Message);
                    return float.NaN;
                }
            }
        }
        /// <summary>
        /// Reads the four bytes at count as a big-endian unsigned value scaled by 2^-19, and moves
        /// count past them. Example: bytes 00 08 00 00 give 0x00080000 =
        /// 524288, times 2^-19 = 1.0.
        /// </summary>
        public float fstar4
        {
            get
            {
                // If fewer than four bytes remain, CopyTo throws before count moves, so NaN comes
                // back with count unchanged and nothing is logged.
                try
                {
                    byte[] b = new byte[4];
                    bytes.CopyTo(count, b, 0, 4);
                    count += 4;
                    uint u1 = b[0];
                    uint u2 = b[1];
                    uint u3 = b[2];
                    uint u4 = b[3];
                    uint uint32 = (u1 << 24) + (u2 << 16) + (u3 << 8) + u4;
                    double dub = (double)uint32;
                    // 2^-19 is 1/524288, so each step is about 1.9e-6, and the largest input
                    // 0xFFFFFFFF gives about 8192.
                    double factor = Math.Pow(2, -19);
                    double result = dub * factor;
                    return (float)result;
                }
                catch (Exception) { return float.NaN;}
            }
        }
        /// <summary>
        /// Eight-byte double in platform order. On short input it returns NaN with count unchanged
        /// and sends the exception text to global.diagnostic.
        /// </summary>
        public double f8
        {
            get
            {
                try
                {
                    Double r8 = BitConverter.ToDouble(bytes.ToArray(), count);
                    count += 8;
                    return r8;
                }
                catch (Exception ex)
                {
                    global.diagnostic("Exception Stacktrace: " + ex.StackTrace + " Message: " + ex.Message);
                    return double.NaN;
                }
            }
        }
        /// <summary>
        /// Collects bytes from count up to, but not including, the first zero byte or the end of
        /// the list, mapping each byte to the char with the same code. The zero is not consumed, so
        /// count stays on it, and a cursor already on a zero returns an empty string.
        /// </summary>
        public string str
        {
            get
            {
                string s = "";
                while (count < bytes.Count && bytes[count] != 0)
                {
                    char ch = (char)bytes[count++];
                    s += ch;
                }
                return s;
            }
        }
        /// <summary>
        /// Checked by the non-empty save_diagnostic overrides before anything is logged; it is
        /// false by default, so nothing is written unless a caller switches it on.
        /// </summary>
        public bool diagnose = false;
        public bool diagnose_hp = false;
        /// <summary>
        /// Each message subclass sets this to its kind in its constructor;
        /// gpsreceiver_time.same_receiver_time reads it before casting another record.
        /// </summary>
        public gpstype gtype = gpstype.unknown;

        /// <summary>
        /// Shared payload read by every typed property; subclass constructors fill their fields
        /// from it in order.
        /// </summary>
        protected List<byte> bytes = new List<byte>();
        protected int count = 0;// current read position, 0 <= count < bytes.Count
        /// <summary>
        /// Keeps a reference to the caller's list itself, not a copy, and starts reading at the
        /// first byte.
        /// </summary>
        public gpsmessage(List<byte> bytes)
        {
            this.bytes = bytes;
            count = 0;
        }
        /// <summary>
        /// Leaves an empty buffer with count 0. Used by records built from defaults or from other
        /// records, such as gpsionospheric() and the combining gpspseudorange constructors.
        /// </summary>
        public gpsmessage()
        {
        }
        /// <summary>
        /// Serialized form used by save_record. The base returns an empty list, so save_record
        /// writes nothing for a class that does not override this.
        /// </summary>
        public virtual List<byte> BitConvert()
        {
            List<byte> bl = new List<byte>();
            return bl;
        }
        public virtual void save_diagnostic()
        {
        }
        /// <summary>
        /// Returns the eight bytes of the double in platform order. The local list shadows the
        /// bytes field, so the record's own buffer is untouched.
        /// </summary>
        public List<byte> convert_to_byte_list(double x)
        {
            List<byte> bytes = new List<byte>();
            byte[] ax = BitConverter.GetBytes(x);
            foreach (byte b in ax)
            {
                bytes.Add(b);
            }
            return bytes;
        }
        /// <summary>
        /// Concatenates latdeg, londeg and altdeg as three doubles, 24 bytes in that order.
        /// </summary>
        public List<byte> convert_to_byte_list(EarthCoordinate e)
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(convert_to_byte_list(e.latdeg));
            bytes.AddRange(convert_to_byte_list(e.londeg));
            bytes.AddRange(convert_to_byte_list(e.altdeg));
            return bytes;
        }
        /// <summary>
        /// Concatenates x, y and z as three doubles, 24 bytes in that order.
        /// </summary>
        public List<byte> convert_to_byte_list(coord c)
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(convert_to_byte_list(c.x));
            bytes.AddRange(convert_to_byte_list(c.y));
            bytes.AddRange(convert_to_byte_list(c.z));
            return bytes;
        }

        /// <summary>
        /// Four bytes in platform order; 1 gives 01 00 00 00 on a little-endian machine.
        /// </summary>
        public List<byte> convert_to_byte_list(int x)
        {
            List<byte> bytes = new List<byte>();
            byte[] ax = BitConverter.GetBytes(x);
            foreach (byte b in ax)
            {
                bytes.Add(b);
            }
            return bytes;
        }
        /// <summary>
        /// One byte per char, keeping only the low 8 bits of each code, so 'A' gives 0x41. No
        /// length or terminator is added, so a reader must know the length from elsewhere.
        /// </summary>
        public List<byte> convert_to_byte_list(string x)
        {
            List<byte> bytes = new List<byte>();
            char[] ax = x.ToCharArray();
            foreach (char c in ax)
            {
                bytes.Add((byte)c);
            }
            return bytes;
        }
        /// <summary>
        /// Returns false only when global.bw is missing. Otherwise it returns true even when
        /// BitConvert produced an empty list and nothing was written; the list goes to
        /// WriteByteList by ref.
        /// </summary>
        public virtual bool save_record()
        {
            if (global.bw == null) return false;
            List<byte> gmc = this.BitConvert();
            if (gmc.Count > 0) global.bw.WriteByteList(ref gmc);
            return true;
        }
        /// <summary>
        /// Text form used by save_diagnostic; empty unless a subclass overrides it.
        /// </summary>
        public virtual string sdiag() { return ""; }
        /// <summary>
        /// The base answer is false for every pair; gpsreceiver_time overrides it to compare time
        /// of week and week number.
        /// </summary>
        public virtual bool same_receiver_time(gpsmessage gm)
        {
            return false;
        }
    }
    /// <summary>
    /// Ionosphere correction record. Its 39-byte payload is a u4 time, a u2 week, eight singles and
    /// the checksum byte, read in that order.
    /// </summary>
    public class gpsionospheric : gpsmessage
    {
        public uint tot; // reference timeof tiome parameters in sec
        public ushort wn; // reference week numberof tiome parameters
        public float alpha0;
        public float alpha1;
        public float alpha2;
        public float alpha3;
        public float beta0;
        public float beta1;
        public float beta2;
        public float beta3;
        public byte cs; //check sum
        public gpsionospheric(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.ionospheric;
            // Keep these reads in this order: each one advances the shared cursor, so swapping two
            // lines would shift every later field.
            this.tot = this.u4;
            this.wn = this.u2;
            this.alpha0 = this.f4;
            this.alpha1 = this.f4;
            this.alpha2 = this.f4;
            this.alpha3 = this.f4;
            this.beta0 = this.f4;
            this.beta1 = this.f4;
            this.beta2 = this.f4;
            this.beta3 = this.f4;
            this.cs = this.u1;
        }
        /// <summary>
        /// Builds a record with no payload; tot and wn are 0, and cs keeps its default of 0.
        /// </summary>
        public gpsionospheric()
            : base()
        {
            gtype = gpstype.ionospheric;
            this.tot = 0;
            this.wn = 0;
            this.alpha0 = 0.000000004656613f;// got these parameters from a typical rinex header of an ionosphere message
            this.alpha1 = 0.000000014901160f;
            this.alpha2 = -0.000000059604640f;
            this.alpha3 = -0.000000119209300f;
            this.beta0 = 81920;
            this.beta1 = 98304;
            this.beta2 = -65536;
            this.beta3 = -524288;
        }
        /// <summary>
        /// Sends the multi-line sdiag text to global.diagnostic only when diagnose is set.
        /// </summary>
        public override void save_diagnostic()
        {
            if (!diagnose) return;
            string s = sdiag();
            global.diagnostic(s);
        }
        public override string sdiag()
        {
            // A CR LF pair ends every line, so the text lays out one field per line between the
            // START and END markers.
            string z = "" + '\r' + '\n';
            string s = "IO (ionosphere) START" + z;
            s += "tot:        " + this.tot.ToString().Trim() + z;
            s += "wn:         " + this.wn.ToString().Trim() + z;
            s += "alpha0:     " + this.alpha0.ToString().Trim() + z;
            s += "alpha1:     " + this.alpha1.ToString().Trim() + z;
            s += "alpha2:     " + this.alpha2.ToString().Trim() + z;
            s += "alpha3:     " + this.alpha3.ToString().Trim() + z;
            s += "beta0:      " + this.beta0.ToString().Trim() + z;
            s += "beta1:      " + this.beta1.ToString().Trim() + z;
            s += "beta2:      " + this.beta2.ToString().Trim() + z;
            s += "beta3:      " + this.beta3.ToString().Trim() + z;
            s += "IO (ionosphere) END" + z;
            return s;
        }
    }
    /// <summary>
    /// Common base for the GPS and GLONASS ephemeris records, so both can be handled through PRN;
    /// it reads no fields itself.
    /// </summary>
    public class ephemeris : gpsmessage
    {
        public ephemeris(List<byte> bytes)
            : base(bytes)
        {
        }
        /// <summary>
        /// Returns -1, the same value gloephemeris uses for a channel that is not yet known.
        /// </summary>
        public virtual Int32 PRN
        {
            get
            {
                return -1;
            }
            set
            {
                Int32 v = value;
                // supposed to implement this in subclasses
            }
        }
    }
    /// <summary>
    /// GPS broadcast ephemeris decoded from a 123-byte payload: header and clock terms first, then
    /// six orbit doubles, then nine single-precision corrections and the checksum.
    /// </summary>
    public class gpsephemeris : ephemeris
    {
        public byte sv = 0;
        public UInt32 tow = 0;
        public byte flags = 0;
        public Int16 iodc = 0; // AODC
        public Int32 toc = 0; // time of clock: sec 7200 to 601200 in 16 sec steps
        public sbyte ura = -1; // See IS-GPS-200.Doc
        public byte healthS = 0;
        public Int16 wn = 0;
        public float tgd = 0;
        public float af2 = 0;
        public float af1;
        public float af0 = 0;
        public Int32 toe;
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
        public gpsephemeris(List<byte> bytes)
            : base(bytes)
        {
            // Short payloads give 0 or NaN from the reads that catch their own errors. A read that
            // throws (u1, i1, i4, u4) lands here and is logged, and the fields after it keep their
            // initial values.
            try
            {
                this.gtype = gpstype.ephemeris;
                this.sv = this.u1;
                this.tow = this.u4;
                this.flags = this.u1;
                this.iodc = this.i2;
                this.toc = this.i4;
                this.ura = this.i1;
                this.healthS = this.u1;
                this.wn = this.i2;
                this.tgd = this.f4;
                this.af2 = this.f4;
                this.af1 = this.f4;
                this.af0 = this.f4;
                this.toe = this.i4;
                this.iode = this.i2;
                this.rootA = this.f8;
                this.ecc = this.f8;
                this.m0 = this.f8;
                this.omega0 = this.f8;
                this.inc0 = this.f8;
                this.argPer = this.f8;
                this.deln = this.f4;
                this.omegaDot = this.f4;
                this.incDot = this.f4;
                this.crc = this.f4;
                this.crs = this.f4;
                this.cuc = this.f4;
                this.cus = this.f4;
                this.cic = this.f4;
                this.cis = this.f4;
                this.cs = this.u1;
            }
            catch (Exception ex)
            {
                global.diagnostic("Exception Stacktrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
        }
        public override void save_diagnostic()
        {
            if (!diagnose) return;
            string s = sdiag();
            global.diagnostic(s);
        }
        public override string sdiag()
        {
            string z = "" + '\r' + '\n';
            string s = "GE (ephemeris) START" + z;
            s += "sv:      " + this.sv.ToString().Trim() + z;
            s += "tow:     " + this.tow.ToString().Trim() + z;
            s += "flags:   " + this.flags.ToString().Trim() + z;
            s += "iodc:    " + this.iodc.ToString().Trim() + z;
            s += "toc:     " + this.toc.ToString().Trim() + z;
            s += "ura:     " + this.ura.ToString().Trim() + z;
            s += "healthS: " + this.healthS.ToString().Trim() + z;
            s += "wn:      " + this.wn.ToString().Trim() + z;
            s += "tgd:     " + this.tgd.ToString().Trim() + z;
            s += "af2:     " + this.af2.ToString().Trim() + z;
            s += "af1:     " + this.af1.ToString().Trim() + z;
            s += "af0:     " + this.af0.ToString().Trim() + z;
            s += "toe:     " + this.toe.ToString().Trim() + z;
            s += "iode:    " + this.iode.ToString().Trim() + z;
            s += "rootA:   " + this.rootA.ToString().Trim() + z;
            s += "ecc:     " + this.ecc.ToString().Trim() + z;
            s += "m0:      " + this.m0.ToString().Trim() + z;
            s += "omega0:  " + this.omega0.ToString().Trim() + z;
            s += "inc0:    " + this.inc0.ToString().Trim() + z;
            s += "argPer:  " + this.argPer.ToString().Trim() + z;
            s += "deln:    " + this.deln.ToString().Trim() + z;
            s += "omegaDot:" + this.omegaDot.ToString().Trim() + z;
            s += "incDot:  " + this.incDot.ToString().Trim() + z;
            s += "crc:     " + this.crc.ToString().Trim() + z;
            s += "crs:     " + this.crs.ToString().Trim() + z;
            s += "cuc:     " + this.cuc.ToString().Trim() + z;
            s += "cus:     " + this.cus.ToString().Trim() + z;
            s += "cic:     " + this.cic.ToString().Trim() + z;
            s += "cis:     " + this.cis.ToString().Trim() + z;
            s += "GE (ephemeris) END" + z;
            return s;
        }
        /// <summary>
        /// The PRN is the sv byte. Setting it keeps only the low 8 bits, so 300 would store 44.
        /// </summary>
        public override Int32 PRN
        {
            get
            {
                return (Int32)this.sv;
            }
            set
            {
                this.sv = (byte)value;
            }
        }
    }
    /// <summary>
    /// GLONASS ephemeris decoded from an 80-byte payload: header bytes, three position doubles, six
    /// velocity and acceleration singles, the time corrections and the checksum.
    /// </summary>
    public class gloephemeris : ephemeris
    {
        // Ephemerides
        public byte sv = 0; // satellite "slot number", which is associated with "frequency channel number"
        public sbyte frqNum = -100; // frequency channel number -7 to +6
        public Int16 dne = -1; // day number
        public Int32 tk = 0; // frame start time in seconds
        public Int32 tb = 0; // ephemeris reference time in sec.
        public byte health = 0; // helath flags
        public byte age = 0; // age of operation info in days rel to gene'l time
        public byte flags = 0; // aka Fiit
        // glonass uses clunky ecef vector positions
        public double rx = 0;
        public double ry = 0;
        public double rz = 0;
        public float vx = 0;
        public float vy = 0;
        public float vz = 0;
        public float wx = 0;
        public float wy = 0;
        public float wz = 0;
        public double tauSys = 0; // correction of glonass time wrt UTC(SU)
        public float tau = 0; // correction to the SV time
        public float gamma = 0; // relative SV frequency deviation
        public byte cs = 0;
        glonass_orbit glonass_orbit = null;
        public gloephemeris(List<byte> bytes)
            : base(bytes)
        {
            // A throwing read is logged here; fields after it keep their initial values, including
            // frqNum at -100.
            try
            {
                this.gtype = gpstype.glonass_ephemeris;
                this.sv = this.u1;
                this.frqNum = this.i1;
                this.dne = this.i2;
                this.tk = this.i4;
                this.tb = this.i4;
                this.health = this.u1;
                this.age = this.u1;
                this.flags = this.u1;
                this.rx = this.f8;
                this.ry = this.f8;
                this.rz = this.f8;
                this.vx = this.f4;
                this.vy = this.f4;
                this.vz = this.f4;
                this.wx = this.f4;
                this.wy = this.f4;
                this.wz = this.f4;
                this.tauSys = this.f8;
                this.tau = this.f4;
                this.gamma = this.f4;
                this.cs = this.u1;
            }
            catch (Exception ex)
            {
                global.diagnostic("Exception Stacktrace: " + ex.StackTrace + " Message: " + ex.Message);
            }
            // Built after the try block, so the orbit helper is created with this record even when
            // parsing stopped early.
            glonass_orbit = new glonass_orbit(this, true);
        }
        /// <summary>
        /// True only when the satellite is healthy and glo_time lies strictly within
        /// global_cor.glonass_acceptance_limit of tb on either side. For example, tb = 900 and
        /// glo_time = 1000 give dt = 100, which is accepted only if the limit exceeds 100.
        /// </summary>
        public bool healthy_and_within_limits(double glo_time)
        {
            if (!healthy) return false;
            int t_b = (int)tb;
            double dt = glo_time - t_b;
            if (dt < global_cor.glonass_acceptance_limit && dt > -global_cor.glonass_acceptance_limit) return true;
            return false;
        }
        /// <summary>
        /// Delegates to the orbit helper; NaN on all three axes means there is no orbit.
        /// </summary>
        public coord satpos_at_glonass_time(double glo_time)
        {
            if (glonass_orbit == null) return new coord(double.NaN, double.NaN, double.NaN);
            return glonass_orbit.satpos_glonass_time(glo_time);
        }
        /// <summary>
        /// Same as the one-argument form, with offset passed straight through to the helper.
        /// </summary>
        public coord satpos_at_glonass_time(double glo_time, double offset)
        {
            if (glonass_orbit == null) return new coord(double.NaN, double.NaN, double.NaN);
            return glonass_orbit.satpos_glonass_time(glo_time, offset);
        }
        /// <summary>
        /// Passes through the helper's derivative value, or NaN when there is no orbit.
        /// </summary>
        public double satpos_at_glonass_time_derivative(double glo_time, double offset)
        {
            if (glonass_orbit == null) return double.NaN;
            return glonass_orbit.satpos_glonass_time_derivative(glo_time, offset);
        }
        /// <summary>
        /// Divides by 1000 before delegating, so 3600000 becomes 3600.0. An int argument binds to
        /// this overload rather than the double one, so whole seconds passed as an int would be
        /// scaled down a thousandfold.
        /// </summary>
        public coord satpos_at_glonass_time(Int32 glo_time)
        {
            double glo_time_double = glo_time / 1e+3;
            if (glonass_orbit == null) return new coord(double.NaN, double.NaN, double.NaN);
            return glonass_orbit.satpos_glonass_time(glo_time_double);
        }
        /// <summary>
        /// False only when bit 0 of health is set and bit 3 is clear. For example, 0x00 and 0x09
        /// give true, and 0x01 gives false.
        /// </summary>
        public bool healthy
        {
            get
            {
                if ((this.health & 0x01) == 0)
                    return true;
                if ((this.health & 0x08) == 0x08)
                    return true;
                return false;
            }
        }
        public override void save_diagnostic()
        {
            if (!diagnose) return;
            string s = sdiag();
            global.diagnostic(s);
        }
        public override string sdiag()
        {
            string z = "" + '\r' + '\n';
            string s = "NE (glonass ephemeris) START" + z;
            s += "Slot number:           " + this.sv.ToString().Trim() + z;
            s += "channel no:            " + this.frqNum.ToString().Trim() + z;
            s += "day number:            " + this.dne.ToString().Trim() + z;
            s += "frame start (s):       " + this.tk.ToString().Trim() + z;
            s += "Ephem ref (s):         " + this.tb.ToString().Trim() + z;
            s += "health flag:           " + this.health.ToString().Trim() + z;
            s += "age (days):            " + this.age.ToString().Trim() + z;
            s += "flags:                 " + this.flags.ToString().Trim() + z;
            s += "Sat PE-90 (km)      x: " + this.rx.ToString().Trim() + z;
            s += "Sat PE-90 (km)      y: " + this.ry.ToString().Trim() + z;
            s += "Sat PE-90 (km)      z: " + this.rz.ToString().Trim() + z;
            s += "Sat PE-90 (km/s)   vx: " + this.vx.ToString().Trim() + z;
            s += "Sat PE-90 (km/s)   vy: " + this.vy.ToString().Trim() + z;
            s += "Sat PE-90 (km/s  ) vz: " + this.vz.ToString().Trim() + z;
            s += "Sat PE-90 (km/s/s) wx: " + this.wx.ToString().Trim() + z;
            s += "Sat PE-90 (km/s/s) wy: " + this.wy.ToString().Trim() + z;
            s += "Sat PE-90 (km/s/s) wz: " + this.wz.ToString().Trim() + z;
            s += "Glonass/UTC correction:" + this.tauSys.ToString().Trim() + z;
            s += "Correction to sat clk(s):" + this.tau.ToString().Trim() + z;
            s += "Rate of sat clk off(s/s):" + this.gamma.ToString().Trim() + z;
            s += "NE (glonass ephemeris) END" + z;
            return s;
        }
        public override Int32 PRN
        {
            get
            {
                // Values below -99, including the initial -100, mean no channel has been read or
                // set.
                if (this.frqNum < -99) return -1;//undefined
                Int32 prn = frqNum + 45; // so it starts at 38 and goes up to 51
                return prn;
            }
            set
            {
                // Inverse of the getter: 38 stores -7 and 51 stores 6. Values outside the sbyte
                // range wrap in the default unchecked context.
                this.frqNum = (sbyte)(value - 45);
            }
        }
        public Int32 index
        {
            get
            {
                if (this.frqNum < -99) return -1;//undefined
                Int32 prn = frqNum + 7; // so it starts at 0 and goes up to 13
                return prn;
            }
            set
            {
                // Inverse of the getter: 0 stores -7 and 13 stores 6.
                this.frqNum = (sbyte)(value - 7);
            }
        }
    }
    /// <summary>
    /// GLONASS time message with a 7-byte payload: a u4 time of day, a u2 day number and the
    /// checksum.
    /// </summary>
    public class glotime : gpsmessage
    {
        public UInt32 tod; // Glonass complete 32bit ms of day
        public UInt16 dn;  // Glonass 4 bit day number
        public byte cs;
        public glotime(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.glonass_time;
            this.tod = this.u4;
            this.dn = this.u2;
            this.cs = this.u1;
        }
        public override void save_diagnostic()
        {
            if (!this.diagnose) return;
            global.diagnostic(this.sdiag());
        }
        /// <summary>
        /// One-line summary without a trailing CR LF, unlike the ephemeris and ionosphere texts.
        /// </summary>
        public override string sdiag()
        {
            string s = "NT tod:" + this.tod.ToString().Trim()
             + " dn: " + this.dn.ToString().Trim();
            return s;
        }
    }
    public class gpspseudorange : gpsmessage
    {
        /// <summary>
        /// Speed of light in m/s, used to turn ranges stored in seconds into metres.
        /// </summary>
        double c = 2.99792458e+08;
        public List<double> ranges = new List<double>();
        public byte cs = 0;
        /// <summary>
        /// One double per 8 bytes. With k ranges plus the checksum the payload is 8k+1 bytes, so
        /// Count/8 = k; for example, 25 bytes give 3 ranges with the checksum at index 24. Each
        /// value is multiplied by c, so 0.07 becomes about 20985472 m.
        /// </summary>
        public gpspseudorange(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.pseudorange;
            int n = bytes.Count / 8;
            for (int i = 0; i < n; i++)
            {
                double x = c * this.f8;
                ranges.Add(x);
            }
            cs = this.u1;
        }
        /// <summary>
        /// With in_metres true the stored values are kept as they are; with false they are scaled
        /// by c, as in the one-argument constructor.
        /// </summary>
        public gpspseudorange(List<byte> bytes, bool in_metres)
            : base(bytes)
        {
            gtype = gpstype.pseudorange;
            int n = bytes.Count / 8;
            for (int i = 0; i < n; i++)
            {
                double x = this.f8;
                if (!in_metres) x *= c;
                ranges.Add(x);
            }
            cs = this.u1;
        }
        /// <summary>
        /// Copies pr's ranges, then adds cc's corrections. If cc is null or has a different count,
        /// Add_smoothing refuses and the copy stays uncorrected.
        /// </summary>
        public gpspseudorange(gpspseudorange pr, gpspseudorange_smoothing cc)
        {
            gtype = gpstype.pseudorange;
            foreach (double rang in pr.ranges)
            {
                ranges.Add(rang);
            }
            this.Add_smoothing(cc);
        }
        /// <summary>
        /// Rebuilds absolute ranges by summing delta and delta-smoothing distances per index. For
        /// example, raw 1000 and 100 give about 22484464.33 + 2.998 = 22484467.33 m. Null input or
        /// a length mismatch leaves ranges empty.
        /// </summary>
        public gpspseudorange(gpspseudorange_delta pd, gpspseudorange_delta_smoothing pds)
        {
            gtype = gpstype.pseudorange;
            ranges.Clear();
            if (pd == null || pds == null) return;
            if (pd.ranges.Count != pds.ranges.Count) return;
            for (int i = 0; i < pd.ranges.Count; i++)
            {
             
                double range = pd.distance(i) + pds.distance(i);
                ranges.Add(range);
            }
        }
        /// <summary>
        /// Adds each smoothing distance in metres to the range at the same index and returns true.
        /// When ps is null or the counts differ, nothing changes and false is returned.
        /// </summary>
        public bool Add_smoothing(gpspseudorange_smoothing ps)
        {
            if (ps == null) return false;
            if (ps.ranges.Count != this.ranges.Count) return false;
            for (int i = 0; i < ranges.Count; i++)
            {
                ranges[i] += ps.distance(i);
            }
            return true;
    }
        /// <summary>
        /// Writes the range count, then each range in metres, space-separated on one line.
        /// </summary>
        public override string sdiag()
        {
            string s = "RC ranges:" + ranges.Count.ToString().Trim();
            foreach (double rang in ranges)
            {
                s += " " + rang.ToString().Trim();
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
    /// <summary>
    /// Per-satellite smoothing values stored as singles, each paired with a UInt16 interval;
    /// distance scales a value by c.
    /// </summary>
    public class gpspseudorange_smoothing : gpsmessage
    {
        double c = 2.99792458e+08;
        public List<float> ranges = new List<float>();
        public List<UInt16> intervals = new List<UInt16>();
        public byte cs = 0;
        /// <summary>
        /// Six bytes per entry, a float then a UInt16; 2 entries plus the checksum make 13 bytes,
        /// and Count/6 = 2.
        /// </summary>
        public gpspseudorange_smoothing(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.pseudorange_smoothing;
            int n = bytes.Count / 6;
            for (int i = 0; i < n; i++)
            {
                float r = this.f4;
                ranges.Add(r);
                UInt16 u = this.u2;
                intervals.Add(u);
            }
            cs = this.u1;
        }
        public gpspseudorange_smoothing(List<byte> bytes, bool from_file)
            : base(bytes)
        {
            gtype = gpstype.pseudorange_smoothing;
            int n;
            // The non-file layout is the same interleaved float and UInt16 pairs as the
            // one-argument constructor.
            if (!from_file)
            {
                n = bytes.Count / 6;
                for (int i = 0; i < n; i++)
                {
                    float r = this.f4;
                    ranges.Add(r);
                    UInt16 u = this.u2;
                    intervals.Add(u);
                }
                cs = this.u1;
            }
            else
            {
                // File layout: an Int32 count, that many floats, then optionally an Int32 count
                // and that many UInt16 intervals. There is no checksum, so cs is 0, and fewer than
                // 4 bytes give an empty record.
                if (bytes.Count < 4) return;
                n = this.i4;
                for (int i = 0; i < n; i++)
                {
                    float r = this.f4;
                    ranges.Add(r);
                }
                // The interval block is read only when more than four bytes remain after the
                // ranges.
                if (count < bytes.Count - 4)
                {
                    n = this.i4;
                    for (int i = 0; i < n; i++)
                    {
                        UInt16 u = this.u2;
                        intervals.Add(u);
                    }
                }
                cs = 0;
            }
        }
        /// <summary>
        /// Scales the stored value by c; for example, 1e-9 gives about 0.2998 m. An out-of-range
        /// index returns -1.
        /// </summary>
        public double distance(int i)
        {
            if ((i < 0) || i >= ranges.Count) return -1;
            double d = ranges[i];
            d *= c;
            return d;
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
            foreach (float rang in ranges)
            {
                // IndexOf finds the first equal value, and distance depends only on that value, so
                // each printed number is rang times c.
                int i = ranges.IndexOf(rang);
                double ra = distance(i);
                s += " " + ra.ToString().Trim();
            }
            return s;
        }
    }

    /// <summary>
    /// Compact ranges stored as Int32 steps of 1e-10, added to a fixed 0.075 before scaling by c.
    /// </summary>
    public class gpspseudorange_delta : gpsmessage
    {
        double c = 2.99792458e+08;
        double scale = 1e-10;
        double offset = 0.075;
        public List<Int32> ranges = new List<Int32>();
        public byte cs = 0;
        public gpspseudorange_delta(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.pseudorange_delta;
            // Four bytes per value. The trailing checksum byte does not fill a whole step, so 4k+1
            // bytes give Count/4 = k.
            int n = bytes.Count / 4;
            for (int i = 0; i < n; i++)
            {
                Int32 r = this.i4;
                ranges.Add(r);
            }
            cs = this.u1;
        }
        /// <summary>
        /// An out-of-range index gives -1000000. Example: 1000 becomes 1e-7 + 0.075 = 0.0750001,
        /// and times c that is about 22484464.33 m.
        /// </summary>
        public double distance(int i)
        {
            if ((i < 0) || i >= ranges.Count) return -1000000;
            double d = ranges[i];
            d = scale * d + offset;
            d *= c;
            return d;
        }
        /// <summary>
        /// Empty override: diagnose has no effect for this record.
        /// </summary>
        public override void save_diagnostic()
        {
        }
    }
    public class gpspseudorange_delta_smoothing : gpsmessage
    {
        double c = 2.99792458e+08;
        double scale = 1e-10;
        public List<Int16> ranges = new List<Int16>();
        public byte cs = 0;
        public gpspseudorange_delta_smoothing(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.pseudorange_delta_smoothing;
            // Two bytes per Int16 value, so 2k+1 bytes with the checksum give Count/2 = k.
            int n = bytes.Count / 2;
            for (int i = 0; i < n; i++)
            {
                Int16 r = this.i2;
                ranges.Add(r);
            }
            cs = this.u1;
        }
        /// <summary>
        /// Example: 100 becomes 1e-8 times c, about 2.998 m. An out-of-range index returns -1.
        /// </summary>
        public double distance(int i)
        {
            if ((i < 0) || i >= ranges.Count) return -1;
            double d = ranges[i];
            d = scale * d;
            d *= c;
            return d;
        }
        /// <summary>
        /// Empty override: diagnose has no effect for this record.
        /// </summary>
        public override void save_diagnostic()
        {
        }

    }
    public class gpssatellites : gpsmessage
    {
        public List<int> satno = new List<int>();
        public byte cs = 0;
        public gpssatellites(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.satellites;
            // Every byte but the last is one satellite number. That count is stored in
            // global.current_sats before parsing, so constructing a record updates it.
            global.current_sats = bytes.Count - 1;
            for (int i = 0; i < global.current_sats; i++)
            {
                int sat = this.u1;
                satno.Add(sat);
            }
            cs = this.u1;
        }
        public override void save_diagnostic()
        {
            if (!diagnose) return;
            string s = sdiag();
            global.diagnostic(s);
        }
        public override string sdiag()
        {
            string sats = "";
            for (int i = 0; i < satno.Count; i++)
            {
                if (i > 0) sats += ",";
                sats += satno[i].ToString();
            }
            string s = "SI sats: " + satno.Count.ToString().Trim()
                + " -> "+sats;
            return s;
        }
        /// <summary>
        /// Linear scan of satno; true on the first match.
        /// </summary>
        public bool has_sat(int test_prn)
        {
           foreach(int prn in satno)
            {
                if (prn == test_prn) return true;
            }
            return false;
        }
    }

    /// <summary>
    /// GPS receiver time with a 7-byte payload: a u4 time of week, a u2 week number and the
    /// checksum.
    /// </summary>
    public class gpsreceiver_time : gpsmessage
    {
        public UInt32 tow;
        public UInt16 wn;
        public byte cs;
        public gpsreceiver_time(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.receiver_time;
            this.tow = this.u4;
            this.wn = this.u2;
            this.cs = this.u1;
            // Called after the fields are read, so the published values are this message's.
            this.log_current_time();
        }
        /// <summary>
        /// Publishes this time to global as a text tag such as _time_345600_week_2100, plus the raw
        /// tow and wn, replacing whatever an earlier record stored.
        /// </summary>
        void log_current_time()
        {
            string time = "_time_" + tow.ToString().Trim() +"_week_" + wn.ToString().Trim();
            global.postproc_current_time = time;
            global.postproc_tow = this.tow;
            global.postproc_wn = this.wn;
        }
        public override void save_diagnostic()
        {
            if (!diagnose) return;
            global.diagnostic(this.sdiag());

        }
        public override string sdiag()
        {
            string s = "GT tow:" + this.tow.ToString().Trim()
             + " wn: " + this.wn.ToString().Trim();
            return s;
        }
        /// <summary>
        /// The gtype check comes before the cast, which relies on receiver_time being set only by
        /// this class. Two records match only when both tow and wn are equal.
        /// </summary>
        public override bool same_receiver_time(gpsmessage gm)
        {
            if (gm.gtype != gpstype.receiver_time) return false;
            gpsreceiver_time grt = (gpsreceiver_time)gm;
            if (grt.tow != tow || grt.wn != wn) return false;
            return true;
        }
    }
    /// <summary>
    /// Epoch start marker with a 5-byte payload: a u4 time of day and the checksum.
    /// </summary>
    public class gpsepoch_time : gpsmessage
    {
        public UInt32 tod;
        public byte cs;
        public gpsepoch_time(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.epoch_time;
            this.tod = this.u4;
            this.cs = this.u1;
        }
        private void log_current_time()
        {
            string time = "_time_" + tod.ToString().Trim();
            global.postproc_current_time = time;
        }
        public override void save_diagnostic()
        {
            if (!diagnose) return;
            global.diagnostic(this.sdiag());

        }
        public override string sdiag()
        {
            string s = "RT tod:" + this.tod.ToString().Trim();
            return s;
        }

    }
    /// <summary>
    /// Epoch end marker, laid out like gpsepoch_time: a u4 time of day and the checksum.
    /// </summary>
    public class gpsepoch_time_end : gpsmessage
    {
        public UInt32 tod;
        public byte cs;
        public gpsepoch_time_end(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.epoch_time_end;
            this.tod = this.u4;
            this.cs = this.u1;
        }
        private void log_current_time()
        {
            string time = "_time_" + tod.ToString().Trim();
            global.postproc_current_time = time;
        }
        public override void save_diagnostic()
        {
            if (!diagnose) return;
            global.diagnostic(this.sdiag());

        }
        public override string sdiag()
        {
            string s = "ET tod:" + this.tod.ToString().Trim();
            return s;
        }

    }
    /// <summary>
    /// Sets only the record type; the payload stays in bytes unparsed.
    /// </summary>
    public class gpsnmea_satellites : gpsmessage
    {
        public gpsnmea_satellites(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.nmea_satellites;
        }

    }
    public class gpsgeo_azimuth : gpsmessage
    {
        public byte cs;
        public List<byte> az = new List<byte>();
        public gpsgeo_azimuth(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.azimuth;
            // Each byte except the last is one azimuth value, so an n-byte payload gives n-1
            // values before the checksum.
            for (int i = 0; i < bytes.Count - 1; i++)
            {
                byte a = this.u1;
                az.Add(a);
            }
            cs = this.u1;
        }
        public override void save_diagnostic()
        {
            if (!this.diagnose) return;
            global.diagnostic(this.sdiag());

        }
        public override string sdiag()
        {
            string s = "AZ:" + this.az.Count.ToString().Trim();
            foreach (byte a in az)
            {
                s += " " + a.ToString().Trim();
            }
            return s;
        }
    }
    public class gpsgeo_elevation : gpsmessage
    {
        public byte cs;
        public List<sbyte> el = new List<sbyte>();
        public gpsgeo_elevation(List<byte> bytes)
            : base(bytes)
        {
            gtype = gpstype.elevation;
            // Each byte except the last is read as a signed elevation, so 0xF6 gives -10; the
            // checksum follows.
            for (int i = 0; i < bytes.Count - 1; i++)
            {
                sbyte e = this.i1;
                el.Add(e);
            }
            cs = this.u1;
        }
        public override void save_diagnostic()
        {
            if (!this.diagnose) return;
            global.diagnostic(this.sdiag());

        }
        public override string sdiag()
        {
            string s = "EL:" + this.el.Count.ToString().Trim();
            foreach (sbyte e in el)
            {
                s += " " + e.ToString().Trim();
            }
            return s;
        }
    }
    /// <summary>
    /// Carrier phases as raw doubles, one per 8 bytes, stored without scaling by c, unlike
    /// gpspseudorange.
    /// </summary>
    public class gpscarrierphase : gpsmessage
    {
        public List<double> phases = new List<double>();
        public byte cs=0;
        public gpscarrierphase(List<byte> bytes) : base(bytes)
        {
            gtype =gpstype.carrier_phase_CA;
            // As with the ranges, 8k+1 bytes give Count/8 = k values before the checksum.
            int n = bytes.Count/8;
            for (int i = 0; i < n; i++)
            {
                double x = this.f8;
                phases.Add(x);
            }
            cs = this.u1;
        }
        public override string sdiag()
        {
            string s = "CP phases:" + phases.Count.ToString().Trim();
            foreach (double phase in phases)
            {
                s += " " + phase.ToString().Trim();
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
