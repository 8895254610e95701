/*
 * Parses one binary receiver record held at the front of a byte list and sends what it finds to
 * global state and to the writer global.bw. The constructor copies the record and checks its
 * header: two ID characters at bytes 0-1 and a three-character length at bytes 2-4. It then calls
 * every handler in a fixed order. Each handler returns at once unless IDS matches its ID, so only
 * the matching handler acts. The typed getters (u1, i2, f4, f8 and the rest) all read at the
 * shared cursor count and advance it. For that reason each handler resets count to 5 before it
 * reads its fields. A second constructor builds and writes an HP record instead of parsing one.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GISRecorder2
{
    public class pp_message
    {
        /// <summary>
        /// Read cursor shared by every typed getter. It is an index into bytes, and bytes 0-4 hold
        /// the header.
        /// </summary>
        protected int count = 0;
        public bool diagnose = false;
        public bool diagnose_hp = false;
        /// <summary>
        /// Cleared when the record or a field block is too short. The constructor stops after the
        /// epoch check if this is false.
        /// </summary>
        public bool bytes_valid = true;
        /// <summary>
        /// Size of the source buffer when the object was built. send_rover_position does not pass
        /// the position on when more than 5000 bytes were waiting.
        /// </summary>
        public int main_buffer_count = 0;
        protected List<byte> bytes = new List<byte>();
        /// <summary>
        /// Set by get_rover_position and read by send_rover_position. It stays null unless a PG
        /// record parsed successfully.
        /// </summary>
        EarthCoordinate rover_ec = null;

        public char a1 { get { return Convert.ToChar(bytes[count++]); } }
        public sbyte i1 { get { return (sbyte)bytes[count++]; } }
        public short i2
        {
            get
            {
                try
                {
                    // BitConverter reads in the platform's byte order, and ToArray copies the
                    // whole list on each call. If too few bytes remain, the exception is logged, 0
                    // is returned and count does not move.
                    short val = BitConverter.ToInt16(bytes.ToArray(), count);
                    count += 2;
                    return val;
                }
                catch (Exception e) { global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message); return 0; }
            }
        }
        public int i4
        {
            get
            {
                // This getter has no catch, so an out-of-range read throws to the caller. The
                // handlers wrap their reads in try blocks for that case.
                int val = BitConverter.ToInt32(bytes.ToArray(), count);
                count += 4;
                return val;
            }
        }
        public byte u1 { get { return bytes[count++]; } }
        public UInt16 u2
        {
            get
            {
                UInt16 val = BitConverter.ToUInt16(bytes.ToArray(), count);
                count += 2;
                return val;
            }
        }
        public UInt32 u4
        {
            get
            {
                UInt32 val = BitConverter.ToUInt32(bytes.ToArray(), count);
                count += 4;
                return val;
            }
        }
        public float f4
        {
            get
            {
                try
                {
                    // On failure it returns NaN and leaves count unchanged.
                    float val = BitConverter.ToSingle(bytes.ToArray(), count);
                    count += 4;
                    return val;
                }
                catch (Exception e) { global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message); return float.NaN; }
            }
        }
        public float fstar4 // convert from trimble 'fstar' 4 bytes to float - see Trimble R-Flex manual page 103
        {
            get
            {
                try
                {
                    byte[] convert = new byte[4];
                    // Reads the four bytes at count and moves the cursor past them. The value is the
                    // big-endian 32-bit number times 2^-19, so 0x00080000 gives 1.0.
                    bytes.CopyTo(count, convert, 0, 4);
                    count += 4;
                    UInt32 uS = convert[0];
                    UInt32 uE = convert[1];
                    UInt32 uM1 = convert[2];
                    UInt32 uM2 = convert[3];
                    // Example: bytes 00 10 00 00 give 0x00100000 = 1048576, and 1048576 times
                    // 2^-19 is 2.0. If fewer than four bytes remain, CopyTo throws before count
                    // moves and NaN is returned without a log entry.
                    UInt32 uVal = (uS << 24) | (uE << 16) | (uM1 << 8) | (uM2);
                    double next = (uVal);
                    double mult = Math.Pow(2, -19);
                    double val = next * mult;
                    return (float)val;
                }
                catch (Exception e) { return float.NaN; }
            }
        }
        public double f8
        {
            get
            {
                try
                {
                    // Eight bytes in the platform's byte order. Failure is logged and returns NaN.
                    double val = BitConverter.ToDouble(bytes.ToArray(), count);
                    count += 8;
                    return val;
                }
                catch (Exception e) { global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message); return double.NaN; }
            }
        }
        public string IDS // just two bytes as ascii chars
        {
            get
            {
                // Reads bytes 0 and 1 directly, so the result does not depend on count.
                if (bytes.Count < 2) return "";
                string ids = "";
                ids += (char)bytes[0];
                ids += (char)bytes[1];
                return ids;
            }
        }
        public string str
        {
            get
            {
                string sret = "";
                // Stops on the zero byte without consuming it, so count is left pointing at the
                // terminator.
                while (bytes[count] != 0)
                {
                    char ss = (char)bytes[count++];
                    sret += ss;
                }
                return sret;
            }
        }
        public int length()
        {
            // Returns 0 when the header is incomplete. Otherwise it converts the three characters
            // at bytes 2-4 through global.Hex_Value. The constructor then requires at least that
            // many bytes plus the 5 header bytes.
            if (bytes.Count < 5) return 0;
            string slen = "";
            slen += (char)bytes[2];
            slen += (char)bytes[3];
            slen += (char)bytes[4];
            int len = global.Hex_Value(slen);
            return len;
        }
        public bool get_sat_count()
        {
            if (IDS != "SI")
                return false;
            count = 5; // start reading from fifth element
            try
            {
                int sats_used = 0;
                // The loop counter is not used for indexing: each pass reads one byte through u1,
                // and the pass count is bytes.Count - 6, so the trailing checksum byte is not read.
                for (int i = count; i < bytes.Count - 1; i++ )
                {
                    // A byte counts as a satellite in use only when it is 1 to 32. For example, 5,
                    // 0, 40, 12 counts 2.
                    int sprn = u1;
                    if (sprn > 0 && sprn <= 32)
                        sats_used++;
                }
                // Runs before get_rover_position in the constructor, so the count from an SI
                // record is what later PG records attach to their positions.
                global.current_sats = sats_used;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        public bool get_rover_position()
        {
            if (IDS != "PG")
                return false;
            count = 5; // skip two bytes for IDS (timetag already removed) length 7 bytes
            if (bytes.Count < 34) // from trimble R-Flex interface protocol Issue 1.8, April 2007
            {                      // page 58, 'PG' byte count is 31 + checksum = 34
                bytes_valid = false;
                return false;
            }
            EarthCoordinate ec = new EarthCoordinate();
            try
            {
                // Three 8-byte values, a 4-byte value and a flag byte make 29 bytes from offset 5.
                // The flag byte is therefore index 33, the last one the 34-byte check allows.
                ec.latrad = f8;
                ec.lonrad = f8;
                ec.altrad = f8;
                float hdop = f4;
                byte flagbyte = u1;
            }
            catch (Exception)
            {
                return false;
            }
            // This changes the stored bytes, not only the parsed values, and save_record runs
            // next. Example: wait index 3 writes flag 103 into the saved record. Clearing the
            // request means only one record is marked.
            if (global.gps_record_point)
            {
                byte flag_byte = (byte)(100 + global.gps_wait_seconds_index);
                bytes[count - 1] = flag_byte;
                ec.KMLpoint = true;
                global.gps_record_point = false;
            }
            ec.sats = global.current_sats;
            rover_ec = ec;
            return true;
        }
        public bool send_rover_position()
        {
            if (IDS != "PG" || rover_ec == null)
                return false;
            // The flag is set for the duration of the pick-point update and cleared afterwards.
            // Any code that checks it in the meantime sees an update in progress and skips this
            // block.
            if(!global.gps_halt_screen_update)
            {
                global.gps_halt_screen_update = true;
                if (rover_ec.KMLpoint)
                {
                    global.gps_update_pickpoint(rover_ec);
                }
                global.gps_halt_screen_update = false;
            }
            if(diagnose)
                global.diagnostic("Sending new GPS coordinate to main system: "+ rover_ec.CSVoutputDMS);
            // The pick-point update above has already run, so a marked point is still handled when
            // sending is skipped.
            if (main_buffer_count > 5000) // only update display if newer data
                return false;
            global.gps_used.send_gps_pos(rover_ec);
            return true;
        }
        public bool send_RMS_data()
        {
            if (IDS != "SG")
                return false;
            count = 5; // skip two bytes for IDS (timetag already removed) length 7 bytes
            if (bytes.Count < 23)
            {                      // from trimble R-Flex interface protocol Issue 1.8, April 2007
                bytes_valid = false;                    // page 83, 'SG' byte count is 20 + checksum = 24
                return false;
            }
            float rms_3d = 0.0f;

            try
            {
                // Reads four 4-byte values and two single bytes, 18 bytes from offset 5. Only the
                // first value is kept.
                rms_3d = f4;
                float semimajor = f4;
                float semiminor = f4;
                float phi = f4;
                byte reserved1 = u1;
                byte solution_type = u1;
            }
            catch (Exception)
            {
                bytes_valid = false;
                return false;
            }
            global.gps_last_RMS = rms_3d;
            return true;
        }
        public bool send_DOP_data()
        {
            if (IDS != "DP")
                return false;
            count = 5; // skip two bytes for IDS (timetag already removed) length 7 bytes
            if (bytes.Count < 19)
            {                      // from trimble R-Flex interface protocol Issue 1.8, April 2007
                bytes_valid = false;                    // page 105, 'DP' byte count is 15 + checksum = 19
                return false;
            }
            float pdop = 0.0f;

            try
            {
                // Reads three 4-byte values and two single bytes. Only the first value is kept, as
                // global.gps_last_pdop.
                pdop = f4;
                float hdop = f4;
                float vdop = f4;
                byte reserved = u1;
                byte solution_type = u1;
            }
            catch (Exception)
            {
                bytes_valid = false;
                return false;
            }
            global.gps_last_pdop = pdop;
            return true;
        }
        public bool check_message_id(string id) // if the message id is a match...
        {
            if (IDS == id)
            {
				return true;
			}
			else
				return false;
		}

		public bool epoch_changed
		{
			get
			{
				// The getter has side effects. For a "~~" record it moves the current epoch into
				// the last epoch, then loads the new epoch from bytes 5-8.
				if (IDS != "~~")
					return false;
				// The shift happens before the length check. A short "~~" record therefore still
				// makes the last and current epochs equal, and save_record writes nothing until a
				// valid epoch arrives.
				global.gps_last_epoch = global.gps_this_epoch;
				if (bytes.Count < 9)
                {
                    bytes_valid = false;
                    return false;
                }
                count = 5;
                uint epoch = u4;
                // The cast to int makes values above int.MaxValue negative.
                global.gps_this_epoch = (int)epoch;
                return true;
            }
		}
        private bool log_current_time()
        {
            if (IDS != "GT")
                return false;
            count = 5; // skip two bytes for IDS (timetag already removed) length 7 bytes
            if (bytes.Count < 11) // from trimble R-Flex interface protocol Issue 1.8, April 2007
            {                      // page 58, 'GT' byte count is 3 + checksum = 11
                bytes_valid = false;
                return false;
            }
            count = 5; // start at 5 because loaded bytes[] include 'GT' & length
            uint gps_time_secs = u4;
            UInt16 gps_time_week = u2;

            // Example: 345600 seconds and week 2100 give "_time_345600_week_2100".
            string sret = "_time_" + gps_time_secs.ToString().Trim() +
            "_week_" + gps_time_week.ToString().Trim();

            global.postproc_current_time = sret;
            global.postproc_tow = gps_time_secs;
            global.postproc_wn = gps_time_week;

            return true;
        }
        private byte ROT_LEFT(byte val)
        {
            // Example: 0xC1 (11000001) shifts to 0x04, the top two bits give 3, and the result is
            // 0x07.
            int next = ((val << 2) & 0x00ff); // rotate value left 2 bits, may have as many as 2 lost bits
            byte lost2bits = (byte)(val >> 6); // 2 bits retrieved by unsigned shift right 6 bits
            int rotatedval = next | lost2bits;
            return (byte)rotatedval;
        }
        /// <summary>
        /// For each of the first len bytes, the running value is rotated left 2 bits and XORed with
        /// that byte, then one more rotation is applied. Example: the single byte 0x01 gives 0x01,
        /// then 0x04.
        /// </summary>
        public byte checksum(Byte[] bytes, int len)
        {
            byte chksum = 0;
            int ctr = len;
            for (int i = 0; i < ctr; i++)
            {
                int xor = (ROT_LEFT(chksum) ^ bytes[i]) & 0x00ff;
                chksum = (byte)xor;
            }
            chksum = ROT_LEFT(chksum);
            return chksum;
        }
        private bool checksum_ok(List<byte> buffer, int len)
        {
            int ctr = len + 4;
            byte next = checksum(buffer.ToArray(), ctr);
            byte test_chksum = buffer[len + 4];
            return (test_chksum == next) ? true : false;
        }
        /// <summary>
        /// If the buffer holds fewer than total_length bytes, nothing is copied and the object is
        /// marked invalid.
        /// </summary>
        public pp_message(List<byte> buffer, int total_length)
        {
            rover_ec = null;
            if (buffer.Count < total_length)
            {
                bytes_valid = false;
                return;
            }
            main_buffer_count = buffer.Count;
            for (int i = 0; i < total_length; i++)
            {
                bytes.Add(buffer[i]);
            }
            if (bytes.Count < 5) // at least IDS and length must be present
            {
                bytes_valid = false;
                return;
            }
            int len = length();
            if (bytes.Count < len + 5) // enough bytes according to length identified in message
            {
                bytes_valid = false;
                return;
            }

            // Evaluated for its effect on the global epochs, which must change before save_record
            // compares them.
            bool mchanged = epoch_changed;
            if (!bytes_valid)
                return;

            // The order matters. get_rover_position must run before save_record so the flag byte
            // is saved, and before send_rover_position so rover_ec is set.
            get_sat_count();
            get_rover_position();
            save_record();
            send_rover_position();
            send_RMS_data();
            send_DOP_data();
            log_current_time();                                                             
            check_message_id("NE");                        
        }
        public pp_message()
        {
        }
        public void tally()
        {
            string ids = "";
            ids += (char)bytes[0];
            ids += (char)bytes[1];

            // The checksum covers every byte except the last one, which is compared against the
            // result.
            byte ck = checksum(bytes.ToArray(), bytes.Count - 1);
            byte test = bytes[bytes.Count - 1];
            if (test != ck)
            {
                string sall = "";
                foreach (byte b in bytes)
                {
                    string sb = b.ToString();
                    string cb = "";
                    // Only bytes 33 to 126 are shown as characters, so a space appears as "(?)".
                    if (b > 32 && b < 127)
                        cb += "(" + (char)b + ")";
                    else cb += "(?)";
                    sall += " " + sb + cb;
                }
                global.diagnostic("invalid checksum: " + ids  + " " + bytes.Count +
                    " calculated check sum: " + ck + " actual checksum: " + test +
                    " Ascii: " + sall);
            }
        }

        public virtual void save_diagnostic()
        { }
        /// <summary>
        /// Does nothing when no writer exists. Otherwise it builds the header characters, the
        /// BitConverter bytes of the three coordinates and a trailing zero, and writes them at
        /// once.
        /// </summary>
        public pp_message(EarthCoordinate reference_position)
        {
            if (global.bw == null)
                return;
            bytes.Add((byte)'H');
            bytes.Add((byte)'P');
            bytes.Add((byte)'0');
            bytes.Add((byte)'1');
            bytes.Add((byte)'9');
            byte[] lats = BitConverter.GetBytes(reference_position.latdeg);
            byte[] lons = BitConverter.GetBytes(reference_position.londeg);
            byte[] alts = BitConverter.GetBytes(reference_position.altdeg);
            for (int i = 0; i < lats.Length; i++)
            {
                bytes.Add(lats[i]);
            }
            for (int i = 0; i < lons.Length; i++)
            {
                bytes.Add(lons[i]);
            }
            for (int i = 0; i < alts.Length; i++)
            {
                bytes.Add(alts[i]);
            }
            bytes.Add(0);
            global.bw.WriteByteList(ref bytes);
        }
        public virtual bool save_record()
        {
            if (global.bw == null)
                return false;
            // A record is written only after an epoch change, so records are saved only while the
            // last and current epochs differ.
            if (global.gps_last_epoch == global.gps_this_epoch)
            {
                return false;
            }
            global.bw.WriteByteList(ref bytes);
            return true;
        }
        public virtual string sdiag()
        {
            return "";
        }
    }
}
