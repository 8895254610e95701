/*
 * Decodes and encodes binary GPS records held in a byte list with a read cursor. Each typed
 * property (a1, i1, i2, i4, u1, u2, u4, f4, fstar4, f8, str) reads at the cursor count and moves
 * it past what it read. A subclass therefore decodes by setting count to the first payload byte
 * and then reading properties in the record's field order. Encoding goes the other way: the
 * convert_to_byte_list overloads turn values into byte lists, a BitConvert override assembles a
 * whole record, and save_record writes it through global.bw. gpscorrected_position is one such
 * record, holding an original and a corrected position, an sd triple and a sample count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GISRecorder2
{
    /// <summary>
    /// In the base record type, BitConvert yields an empty list, save_diagnostic and sdiag do
    /// nothing, and same_receiver_time always returns false, so subclasses override what they need.
    /// </summary>
    public class gpsmessage
    {
        public bool diagnose = false;
        public bool diagnose_hp = false;
        /// <summary>
        /// Stays unknown in the base class; subclass constructors set it, as gpscorrected_position
        /// does.
        /// </summary>
        public gpstype gtype = gpstype.unknown;
        /// <summary>
        /// Holds the raw record. The list passed to the constructor is stored by reference, and a
        /// BitConvert override may clear and refill it.
        /// </summary>
        protected List<byte> bytes = new List<byte>();
        /// <summary>
        /// Read cursor into bytes; every typed property reads from here and advances it by the
        /// number of bytes it consumed.
        /// </summary>
        protected int count = 0;

        public gpsmessage(List<byte> bytes)
        {
            this.bytes = bytes;
            count = 0;
        }
        public gpsmessage()
        {
        }

        /// <summary>
        /// Drops up to how_many bytes from the front of the list, stopping early when the list
        /// empties; count is not adjusted.
        /// </summary>
        void remove_bytes(int how_many)
        {
            for (int i = 0; i < how_many; i++)
            {
                if (bytes.Count == 0) return;
                bytes.RemoveAt(0);
            }
        }

        public char a1
        {
            get
            {
                // Reads one byte as a char, so only codes 0 to 255 can result; throws when count
                // is past the end.
                char c = Convert.ToChar(bytes[count++]);
                return c;
            }
        }
        public sbyte i1
        {
            get
            {
                // The cast reinterprets the byte as two's complement, so 0xFF reads as -1.
                sbyte v = (sbyte)bytes[count++];
                return v;
            }
        }
        public short i2
        {
            get
            {
                // On a read past the end the error is logged and 0 is returned without advancing
                // count.
                try
                {
                    // BitConverter uses the host's byte order, and bytes.ToArray copies the whole
                    // list on each read.
                    short v = BitConverter.ToInt16(bytes.ToArray(), count);
                    count += 2;
                    return v;
                }
                catch (Exception e)
                {
                    global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                    return 0;
                }
            }
        }
        public int i4
        {
            get
            {
                // Unlike i2, f4 and f8, this read and the u2 and u4 reads have no catch, so
                // running past the end throws to the caller.
                int v = BitConverter.ToInt32(bytes.ToArray(), count);
                count += 4;
                return v;
            }
        }
        public byte u1
        {
            get
            {
                byte v = bytes[count++];
                return v;
            }
        }
        public ushort u2
        {
            get
            {
                ushort v = BitConverter.ToUInt16(bytes.ToArray(), count);
                count += 2;
                return v;
            }
        }
        public uint u4
        {
            get
            {
                uint v = BitConverter.ToUInt32(bytes.ToArray(), count);
                count += 4;
                return v;
            }
        }
        public float f4
        {
            get
            {
                try
                {
                    // If fewer than 4 bytes remain, the error is logged and NaN is returned with
                    // count unchanged.
                    float v = BitConverter.ToSingle(bytes.ToArray(), count);
                    count += 4;
                    return v;
                }
                catch (Exception e)
                {
                    global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                    return float.NaN;
                }
            }
        }
        /// <summary>
        /// Reads the 4 bytes at count as a big-endian unsigned value scaled by 2^-19, so 0x00080000
        /// gives 1.0, and advances count past them.
        /// </summary>
        public float fstar4
        {
            get
            {
                try
                {
                    byte[] b = new byte[4];
                    // CopyTo throws when fewer than 4 bytes remain; the catch then returns NaN
                    // without logging, and count is unchanged.
                    bytes.CopyTo(count, b, 0, 4);
                    count += 4;
                    uint b0 = b[0];
                    uint b1 = b[1];
                    uint b2 = b[2];
                    uint b3 = b[3];
                    // Example: bytes 00 10 00 00 give raw 0x00100000 = 1048576, which times 2^-19
                    // gives 2.0.
                    uint raw = (b0 << 24) + (b1 << 16) + (b2 << 8) + b3;
                    double val = raw;
                    double scale = Math.Pow(2.0, -19.0);
                    double ret = val * scale;
                    return (float)ret;
                }
                catch (Exception)
                {
                    return float.NaN;
                }
            }
        }
        public double f8
        {
            get
            {
                try
                {
                    // If fewer than 8 bytes remain, the error is logged and NaN is returned with
                    // count unchanged.
                    double v = BitConverter.ToDouble(bytes.ToArray(), count);
                    count += 8;
                    return v;
                }
                catch (Exception e)
                {
                    global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                    return double.NaN;
                }
            }
        }
        public string str
        {
            get
            {
                string ret = "";
                // Collects bytes up to a zero byte, one char per byte. count stops on the zero
                // itself, so the next read starts at the terminator. If there is no zero before
                // the end, the indexer throws.
                while (bytes[count] != 0)
                {
                    char c = (char)bytes[count++];
                    ret += c;
                }
                return ret;
            }
        }

        /// <summary>
        /// This base version yields an empty list, which save_record treats as nothing to write.
        /// </summary>
        public virtual List<byte> BitConvert()
        {
            List<byte> ret = new List<byte>();
            return ret;
        }
        public virtual void save_diagnostic()
        {
        }
        /// <summary>
        /// Each overload returns a fresh list; numbers use BitConverter's host byte order, the same
        /// order the readers above use.
        /// </summary>
        public List<byte> convert_to_byte_list(double x)
        {
            List<byte> ret = new List<byte>();
            byte[] b = BitConverter.GetBytes(x);
            foreach (byte bt in b)
                ret.Add(bt);
            return ret;
        }
        /// <summary>
        /// Writes latdeg, londeg and altdeg as three 8-byte values, 24 bytes in all, in the order
        /// the byte constructor of gpscorrected_position reads them back.
        /// </summary>
        public List<byte> convert_to_byte_list(EarthCoordinate e)
        {
            List<byte> ret = new List<byte>();
            List<byte> lat = convert_to_byte_list(e.latdeg);
            ret.AddRange(lat);
            List<byte> lon = convert_to_byte_list(e.londeg);
            ret.AddRange(lon);
            List<byte> alt = convert_to_byte_list(e.altdeg);
            ret.AddRange(alt);
            return ret;
        }
        public List<byte> convert_to_byte_list(int x)
        {
            List<byte> ret = new List<byte>();
            byte[] b = BitConverter.GetBytes(x);
            foreach (byte bt in b)
                ret.Add(bt);
            return ret;
        }
        /// <summary>
        /// Keeps only the low byte of each UTF-16 char and adds no length or zero terminator, so a
        /// reader must learn where the text ends from elsewhere.
        /// </summary>
        public List<byte> convert_to_byte_list(string x)
        {
            List<byte> ret = new List<byte>();
            char[] chars = x.ToCharArray();
            foreach (char ch in chars)
                ret.Add((byte)ch);
            return ret;
        }
        /// <summary>
        /// Writes x, y and z in that order, 24 bytes in all.
        /// </summary>
        public List<byte> convert_to_byte_list(coord c)
        {
            List<byte> ret = new List<byte>();
            List<byte> bx = convert_to_byte_list(c.x);
            ret.AddRange(bx);
            List<byte> by = convert_to_byte_list(c.y);
            ret.AddRange(by);
            List<byte> bz = convert_to_byte_list(c.z);
            ret.AddRange(bz);
            return ret;
        }
        /// <summary>
        /// Returns false only when global.bw is null. An empty BitConvert result writes nothing but
        /// still returns true.
        /// </summary>
        public virtual bool save_record()
        {
            if (global.bw == null) return false;
            List<byte> b = BitConvert();
            if (b.Count > 0) global.bw.WriteByteList(ref b);
            return true;
        }
        public virtual string sdiag()
        {
            return "";
        }
        public virtual bool same_receiver_time(gpsmessage gm)
        {
            return false;
        }
    }

    /// <summary>
    /// Record tagged 'C','P' that pairs an original and a corrected position with an sd triple and
    /// a sample count.
    /// </summary>
    public class gpscorrected_position : gpsmessage
    {
        public EarthCoordinate ec_original = new EarthCoordinate();
        public EarthCoordinate ec_corrected = new EarthCoordinate();
        public coord sd = new coord();
        public int samples = 0;

        /// <summary>
        /// Two-position form: sd is zeroed and samples is 0.
        /// </summary>
        public gpscorrected_position(EarthCoordinate ec_original, EarthCoordinate ec_corrected)
        {
            gtype = gpstype.corrected_position;
            // New EarthCoordinate objects are built from the arguments instead of holding the
            // caller's references.
            this.ec_original = new EarthCoordinate(ec_original);
            this.ec_corrected = new EarthCoordinate(ec_corrected);
            sd = new coord(0.0, 0.0, 0.0);
            samples = 0;
        }
        public gpscorrected_position(EarthCoordinate ec_original, EarthCoordinate ec_corrected, coord sd, int samples)
        {
            gtype = gpstype.corrected_position;
            this.ec_original = new EarthCoordinate(ec_original);
            this.ec_corrected = new EarthCoordinate(ec_corrected);
            this.sd = new coord(sd);
            this.samples = samples;
        }
        public gpscorrected_position(List<byte> bytes) : base(bytes)
        {
            gtype = gpstype.corrected_position;
            // Skips the 2 tag bytes and the 4-byte length written by BitConvert. The fields below
            // must be read in exactly the order BitConvert writes them.
            count = 6;
            ec_original.latdeg = f8;
            ec_original.londeg = f8;
            ec_original.altdeg = f8;
            ec_corrected.latdeg = f8;
            ec_corrected.londeg = f8;
            ec_corrected.altdeg = f8;
            sd.x = f8;
            sd.y = f8;
            sd.z = f8;
            samples = i4;
        }
        public override List<byte> BitConvert()
        {
            List<byte> borig = convert_to_byte_list(ec_original);
            List<byte> bcorr = convert_to_byte_list(ec_corrected);
            List<byte> bsd = convert_to_byte_list(sd);
            List<byte> bsamples = convert_to_byte_list(samples);
            // The payload length excludes the tag and the length field itself: 24 + 24 + 24 + 4 =
            // 76, so the full record is 82 bytes.
            int length = borig.Count + bcorr.Count + bsd.Count + bsamples.Count;
            List<byte> blength = convert_to_byte_list(length);
            // Reuses the inherited bytes list, overwriting any record decoded into it, and returns
            // that same list; count is not reset.
            bytes.Clear();
            bytes.Add((byte)'C');
            bytes.Add((byte)'P');
            bytes.AddRange(blength);
            bytes.AddRange(borig);
            bytes.AddRange(bcorr);
            bytes.AddRange(bsd);
            bytes.AddRange(bsamples);
            return bytes;
        }
        public override void save_diagnostic()
        {
            // Logs only when diagnose is set.
            if (!diagnose) return;
            global.diagnostic(sdiag());
        }
        public override string sdiag()
        {
            string s = "CP: original: " + ec_original.CSVoutputDMS + " corrected: " + ec_corrected.CSVoutputDMS + " sd: " + sd.CSVoutput + " epochs: " + samples.ToString();
            return s;
        }
    }
}
