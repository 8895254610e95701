/*
 * Splits a byte stream from the receiver into records, removing them from the front of the
 * caller's buffer and leaving any incomplete tail in place for the next call. The constructor
 * calls fill_with_a_single_record repeatedly. Each pass first takes complete text lines off the
 * front: lines led by '$' go through process_nmea to the device driver's GGA or GSV handlers, and
 * lines led by other punctuation are dropped. It then looks for one binary record, made of a
 * two-character id, three length characters, a body and a trailing checksum byte. Each binary
 * record's id and checksum result are appended to the global postproc_checksum lists before the
 * record is cut from the buffer. process_messages replays nmeastrings and binary_messages to the
 * driver, NMEA lines first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Linq;

namespace GISRecorder2
{
    public class TopconMessage
    {

        ////////////////////////////////////////////////////////////////////
        // Constructors and initialisation
        ////////////////////////////////////////////////////////////////////
        //
        private gps_topcon device_driver = null;

        bool test_new_messages = true;
        /// <summary>
        /// The caller's list is changed in place. Complete records at its front are removed, and
        /// the loop ends at the first call that consumes nothing, so a partial record stays in the
        /// buffer for later.
        /// </summary>
        public TopconMessage(List<byte> buffer, 
                             gps_topcon device_driver)
        {
            this.device_driver = device_driver;

            int i = 0;
            while (fill_with_a_single_record(buffer)) {
                i++;
            }
        }


        ////////////////////////////////////////////////////////////////////
        // Process non standard content
        ////////////////////////////////////////////////////////////////////
        //
        // NMEA messages seems to be starting with $
        private bool process_non_standard_message(List<byte> buffer)
        {
            // Leading CR and LF bytes are dropped first so a line starts at index 0. A buffer
            // holding only line endings ends up empty and gives false.
            while (buffer.Count > 0
                && (buffer[0] == 0x0A || buffer[0] == 0x0D))
                    buffer.RemoveAt(0);

            if (buffer.Count == 0)
                return false;

            var size = buffer.Count;
            var beg = buffer[0];
            // Only a lead byte from '!' to '/' (0x21–0x2F) is treated as text. Ids accepted by
            // id_valid start at '0' (0x30) or above, so a binary record at the front is left
            // untouched and false is returned.
            if (beg >= 0x21 && beg <= 0x2F) {
                char lead = (char)beg;
                switch (lead) {
                case '$':
                    {
                        string line = "";
                        // The loop is bounded by the starting size. Bytes are removed only once a
                        // CR or LF is found; otherwise the buffer is left intact and false is returned.
                        for (int i = 0; i < size; i++) {
                            if (buffer[i] == 0x0A || buffer[i] == 0x0D) {
                                // RemoveRange(0, i) drops the characters already copied into line.
                                // The loop below then drops the line ending, so the stored string
                                // holds neither.
                                buffer.RemoveRange(0, i);
                                while (buffer.Count > 0
                                    && (buffer[0] == 0x0A || buffer[0] == 0x0D))
                                    buffer.RemoveAt(0);
                                nmeastrings.Add(line);
                                return true;
                            }
                            line += (char)buffer[i];
                        }
                    }
                    break;
                default:
                    {
                        // Any other punctuation lead marks an unwanted line, and bytes are dropped
                        // one at a time until a CR or LF reaches the front. If none turns up
                        // within the starting size, the whole buffer has been removed and false is
                        // returned.
                        for (int i = 0; i < size; i++) {
                            if (buffer[0] == 0x0A || buffer[0] == 0x0D) {
                                while (buffer.Count > 0
                                    && (buffer[0] == 0x0A || buffer[0] == 0x0D))
                                    buffer.RemoveAt(0);
                                return true;
                            }
                            buffer.RemoveAt(0);
                        }
                    }
                    break;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects every complete line at the front, then hands each to process_nmea. It returns
        /// true only when at least one '$' line was collected. Dropped non-'$' lines alone give
        /// false even though bytes were removed.
        /// </summary>
        private bool process_non_standard_messages(List<byte> buffer)
        {
            nmeastrings.Clear();
            while (process_non_standard_message(buffer)) { }

            if (nmeastrings.Count > 0) {
                foreach (string nmea in nmeastrings) {
                    process_nmea(nmea,device_driver);
                }
                return true;
            }
            else {
                return false;
            }
        }


        ////////////////////////////////////////////////////////////////////
        // Check sumation
        ////////////////////////////////////////////////////////////////////
        //

        private byte ROT_LEFT(byte val)
        {
            // Rotates the byte left by two bits, so the top two bits wrap to the bottom. For 0xC1,
            // (0xC1 << 2) & 0xFF is 0x04 and 0xC1 >> 6 is 0x03, which gives 0x07.
            byte temp1 = (byte)((val << 2) & 0xFF);
            byte temp2 = (byte)((val >> 6)); // 6 is correct
            int combined = (temp1 | temp2);
            return (byte)combined;
        }

        /// <summary>
        /// Folds the first len bytes: each step rotates the running sum left by two bits and XORs
        /// in the next byte, and one extra rotation is applied at the end. For bytes 0x01, 0x02 the
        /// sum goes 0 → 0x01 → (0x04 ^ 0x02) = 0x06, and the final rotation gives 0x18.
        /// </summary>
        public byte checksum(byte[] bytes, int len)
        {
            byte sum = 0;
            for (int n = len, i = 0; i < n; ++i) {
                int val = (ROT_LEFT(sum) ^ bytes[i]) & 0xFF;
                sum = ((byte)val);
            }

            sum = ROT_LEFT(sum);

            return sum;
        }

        /// <summary>
        /// A record is 5 + len bytes, so its last byte, at index len + 4, is the reference
        /// checksum, and bytes 0 to len + 3 (id, length and body) are summed. With len 14, bytes
        /// 0–17 are folded and compared with byte 18. A buffer that is too short throws inside the
        /// try and counts as a mismatch.
        /// </summary>
        private bool checksum_ok(List<byte> buffer, int len)
        {
            try {
                int offset = len + 4; //LENGTH OFFSET

                byte chksum = checksum(buffer.ToArray(), offset); //LENGTH OFFSET
                byte chksum_ref = buffer[len + 4]; //LENGTH OFFSET

                if (chksum_ref == chksum)
                    return true;
                return false;
            }
            catch (Exception ex) {return false;}
        }


        ////////////////////////////////////////////////////////////////////
        // Process/detect record and return when complete record seen
        //
        // Return: true when a record was consumed from the buffer
        //
        ///////////////////////////////////////////////////////////////////

        private bool fill_with_a_single_record(List<byte> buffer)
        {
            string id = "";
            string slen = "";
            int len;

            // Returns true when text lines or one binary record were consumed, and false when the
            // caller must wait for more bytes. The constructor loops on this result.
            nmeastrings.Clear();

            if (buffer.Count == 0)
                return false;

            // Text lines are handled first. If any were found, the call reports progress so the
            // loop comes back for a binary record sitting behind them.
            if (process_non_standard_messages(buffer))
                return true;

            // A '$' still at the front is a text line whose CR or LF has not arrived yet, so
            // nothing more can be parsed until more bytes come in.
            if (buffer.Count > 0 && buffer[0] == (byte)'$')
                return false; // continue reading

            // Resynchronises on a known id. While the first two bytes are not a pair accepted by
            // id_valid, one byte is dropped and the pair is reread, so junk ahead of a record is
            // discarded a byte at a time.
            while (!id_valid(id)) {
                if (buffer.Count < 2)
                    return false; // continue reading
                id = "" + (char)buffer[0];
                id = id + (char)buffer[1];

                if (!id_valid(id)) {
                    if (buffer.Count > 0)
                        buffer.RemoveAt(0);

                    if (buffer.Count < 2)
                        return false; // continue reading
                    id = "" + (char)buffer[0];
                    id = id + (char)buffer[1];
                }
            }

            // The header is five bytes: the two id characters, then three length characters at
            // indices 2 to 4.
            if (buffer.Count < 5)
                return false; // continue reading

            slen = slen + (char)buffer[2];
            slen = slen + (char)buffer[3];
            slen = slen + (char)buffer[4];

            // len counts the bytes after the 5-byte header, including the trailing checksum byte,
            // so the whole record spans len + 5 bytes.
            len = global.Hex_Value(slen);


            ////////////////////////////////////////////////////////////////
            // Check that the complete record is now in memory
            // Move to next epoch if it is not ready

            List<byte> message = new List<byte>();

            // 5 bytes added because the buffer.Count needs to be sufficent to allow
            // a 5 byte header + length of message (checksum included)
            if (len + 5 > buffer.Count)
                return false; // continue reading

            // The id and its checksum result are appended as a pair, so postproc_checksum_strings
            // and postproc_checksum_value stay the same length and line up by index.
            global.postproc_checksum_strings.Add(id);

            //Signal events and move buffer to next message
            if (!checksum_ok(buffer, len)) {
                global.postproc_checksum_value.Add(false);
            }
            else {
                global.postproc_checksum_value.Add(true);
            }

            pp_message pp;

            // firstrecord is the same driver flag that process_binary tests. It is cleared here on
            // the first record parsed.
            if (device_driver.firstrecord) {
                pp = new pp_message(global.reference_position);
                device_driver.firstrecord = false;
            }

            //Records are kept regardless of the checksum result

            List<byte> byte_copy = new List<byte>((len + 5)); ;
            // The whole record, header and checksum included, is copied before that range is
            // removed from the shared buffer.
            for (int i = 0; i < len + 5; i++)
                byte_copy.Add(buffer[i]);

            ////////////////////////////////////////////////////////////////
            // By now a full record of messages has been read into memory
            // So remove the epoch from the buffer and send it to be processed

            buffer.RemoveRange(0, len + 5);

            pp_message newmessage = new pp_message(byte_copy, byte_copy.Count);

            return true;

        }

        /// <summary>
        /// Accepts character codes 48 ('0') to 126 ('~').
        /// </summary>
        private bool within_limits(char c)
        {
            int ic = (int)c;
            int lower = 48;
            int upper = 126;
            if (ic >= lower && ic <= upper)
                return true;
            return false;
        }

        /// <summary>
        /// Both characters must fall in that range, and the pair must exactly match one of the
        /// listed ids.
        /// </summary>
        private bool id_valid(string id)
        {
            if (id.Length < 2)
                return false;
            if (!within_limits(id[0]))
                return false;
            if (!within_limits(id[1]))
                return false;

            string[] messages = {
                "GE", "NE", "GT", "NT",
                "PG", "SI", "RC", "PC",
                "SG", "DP", "IO", "DC",
                "~~", "::"
        };

            foreach (string test_id in messages) {
                if (test_id.CompareTo(id) == 0)
                    return true;
            }
            return false;

        }


        ////////////////////////////////////////////////////////////////////
        //
        // Process full record into class from map
        //
        ////////////////////////////////////////////////////////////////////
        //

        // Message types
        public bool valid
        {
            get
            {
                // True when this instance holds any NMEA line or any decoded binary message.
                if (nmeastrings.Count > 0 || binary_messages.Count > 0)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Decoded binary records, replayed in list order by process_messages.
        /// </summary>
        List<gps_message> binary_messages = new List<gps_message>();

        /// <summary>
        /// Maps a record id to the gps_message subclass that decodes its bytes. GE and NE share the
        /// ephemeris decoder, and an id with no case adds nothing.
        /// </summary>
        void add_message(string id, List<byte> bytes)
        {
            switch (id) {
            case "~~":
                binary_messages.Add(new gps_epoch_time(bytes));
                break;
            case "::":
                binary_messages.Add(new gps_epoch_time_end(bytes));
                break;
            case "GE":
                binary_messages.Add(new gps_ephemeris(bytes));
                break;
            case "NE":
                binary_messages.Add(new gps_ephemeris(bytes));
                break;
            case "IO":
                binary_messages.Add(new gps_ionospheric(bytes));
                break;
            case "RC":
                binary_messages.Add(new gps_pseudorange(bytes));
                break;
            case "CC":
                binary_messages.Add(new gps_pseudorange_smoothing(bytes));
                break;
            case "rc":
                binary_messages.Add(new gps_pseudorange_delta(bytes));
                break;
            case "cc":
                binary_messages.Add(new gps_pseudorange_delta_smoothing(bytes));
                break;
            case "SI":
                binary_messages.Add(new gps_satellites(bytes));
                break;
            case "GT":
                binary_messages.Add(new gps_receiver_time(bytes));
                break;
            case "PG":
                binary_messages.Add(new gps_geo_position(bytes));
                break;
            case "AZ":
                binary_messages.Add(new gps_geo_azimuth(bytes));
                break;
            case "EL":
                binary_messages.Add(new gps_geo_elevation(bytes));
                break;
            case "PC":
                binary_messages.Add(new gps_carrierphase(bytes));
                break;
            case "VG":
                binary_messages.Add(new gps_geo_velocity(bytes));
                break;
            }

        }

        /// <summary>
        /// Text lines taken from the buffer, without line endings. The list is cleared at the start
        /// of every fill_with_a_single_record call.
        /// </summary>
        List<string> nmeastrings = new List<string>();

        /// <summary>
        /// NMEA lines are passed on before binary messages, each group in the order collected. The
        /// result is always true.
        /// </summary>
        public bool process_messages(gps_topcon device_driver)
        {
            foreach (string nmea in nmeastrings) {
                process_nmea(nmea, device_driver);
            }

            foreach (gps_message blob in binary_messages) {
                process_binary(blob, device_driver);
            }
            return true;
        }

        /// <summary>
        /// An empty line is rejected before splitting.
        /// </summary>
        public bool process_nmea(string nmea, gps_topcon device_driver)
        {
            if (nmea.Length == 0)
                return false;

            string[] pieces = nmea.Split(',');

            // The sentence type is matched anywhere in the line, and GGA is tested first, so a
            // line containing both strings goes to process_GGA. The comma-split fields are passed
            // on unchanged, and any other type returns false.
            if (nmea.IndexOf("GGA") >= 0) {
                return device_driver.process_GGA(pieces);
            }
            else if (nmea.IndexOf("GSV") >= 0) {
                return device_driver.process_GSV(pieces);
            }
            return false;
        }

        /// <summary>
        /// On the driver's first record, a home position built from its etarget is queued or saved
        /// ahead of the message. firstrecord is then cleared, so this happens once per driver.
        /// </summary>
        public bool process_binary(gps_message gm, gps_topcon device_driver)
        {
            if (device_driver.firstrecord) {
                gps_home_position hp = new gps_home_position(device_driver.etarget);
                if (device_driver.mess_quanta != null) {
                    device_driver.mess_quanta.add(hp);
                }
                else {
                    hp.save_record();
                }
                if (hp.diagnose)
                    hp.save_diagnostic();
                device_driver.firstrecord = false;
            }
            // When the driver has a mess_quanta, the message is queued there; otherwise
            // save_record writes it at once. Either way, the diagnostic is written when diagnose
            // is set.
            if (device_driver.mess_quanta != null) {
                device_driver.mess_quanta.add(gm);
            }
            else {
                gm.save_record();
            }
            if (gm.diagnose)
                gm.save_diagnostic();
            return true;
        }
    }
}
