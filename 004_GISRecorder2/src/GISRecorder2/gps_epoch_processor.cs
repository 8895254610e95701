/*
 * Holds one epoch of decoded GPS messages and reads the binary record format they come from.
 * time_epoch keeps one slot per message type, orders epochs by receiver week number then time of
 * week, and writes its messages back in a fixed order through the global writer. ob_group_item
 * reads one record from a binreader: a header with type, time of week, week number and data
 * length, then the data bytes. It converts those bytes into the matching gps_message subclass,
 * trimming or compacting the data for some types. ob_group reads a whole file into a list of
 * gpscorrected_position, one per byte list the reader returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class time_epoch : IComparable<time_epoch>
    {
        private gps_epoch_time et = null;

        private gps_epoch_time_end ete = null; // end of epoch 

        private gps_receiver_time rt = null;
        private gps_satellites si = null;
        private gps_pseudorange pr = null;
        private gps_pseudorange_smoothing cc = null;

        private gps_geo_position gp = null;
        private gps_geo_azimuth az = null;
        private gps_geo_elevation el = null;
        private gps_ephemeris ge = null;
        private gps_ionospheric io = null;
        private gps_carrierphase cphase = null;

        private gps_corrected_position cp = null; // RTK calculated corrected

        private gps_geo_velocity gv = null;


        public gps_epoch_time ET { get { return et; } set { et = value; } }
        public gps_epoch_time_end ETE { get { return ete; } set { ete = value; } }



        public gps_ephemeris ephemeris_epoch { get { return ge; } }
        public gps_satellites sats { get { return si; } }
        public gps_receiver_time rec_time { get { return rt; } }
        /// <summary>
        /// When smoothing data is present, a new gps_pseudorange built from pr and cc is returned
        /// on each get. alter_pseudorange_value always edits pr itself.
        /// </summary>
        public gps_pseudorange prange { get 
        {
            if (cc != null)
            {
                gps_pseudorange sp = new gps_pseudorange(pr, cc);
                return sp;
            }
            return pr; 
        } set { pr = value; } }


        public bool alter_pseudorange_value(double new_value, int index)
        {
            if (pr == null) return false;
            // The index must fall inside pr.ranges; out-of-range or negative indices return false
            // and change nothing.
            if (index < 0 || index >= pr.ranges.Count) return false;
            pr.ranges[index] = new_value;
            return true;
        }




        public gps_carrierphase carrierphase { get 
        {  return cphase;  } set { cphase = value; } }

        public bool alter_carrierphase_value(double new_value, int index)
        {
            if (cphase == null) return false;
            if (index < 0 || index >= cphase.phases.Count) return false;
            cphase.phases[index] = new_value;
            return true;
        }



        public gps_geo_position pos { get { return gp; } }
        public gps_geo_velocity vel { get { return gv; } }
        public gps_geo_azimuth azim { get { return az; } }
        public gps_geo_elevation elev { get { return el; } }
        public gps_ionospheric ionosphere { get { return io; } }
        public gps_corrected_position cor_pos { get { return cp; } set { cp = value; } }
        public bool calculation_epoch
        {
            get
            {
                // Both settings of global.double_differences require the same four parts: receiver
                // time, satellites, pseudorange and carrier phase.
                if (global.double_differences)
                {
                    return (rt != null && si != null && pr != null && cphase != null);
                }
                else
                {
                    return (rt != null && si != null && pr != null && cphase != null);
                }
            }
        }
        public bool add(gps_message gm)
        {
            // A later message of a type replaces the earlier one, except receiver_time. A type
            // without a case returns false. A gm whose class does not match its gtype throws
            // InvalidCastException.
            switch(gm.gtype)
            {
                case gpstype.epoch_time:
                    et = (gps_epoch_time)gm;
                    return true;
                case gpstype.epoch_time_end:
                    ete = (gps_epoch_time_end)gm;
                    return true;
                case gpstype.geodetic_position:
                    gp = (gps_geo_position)gm;
                    return true;
                case gpstype.pseudorange:
                    pr = (gps_pseudorange)gm;
                    return true;
                case gpstype.pseudorange_smoothing:
                    cc = (gps_pseudorange_smoothing)gm;
                    return true;
                case gpstype.receiver_time:
                    // Keeps the first receiver time; a second one is refused with false.
                    if (rt != null) return false;
                    rt = (gps_receiver_time)gm;
                    return true;
                case gpstype.satellites:
                    si = (gps_satellites)gm;
                    return true;
                case gpstype.ephemeris:
                    ge = (gps_ephemeris)gm;
                    return true;
                case gpstype.ionospheric:
                    io = (gps_ionospheric)gm;
                    return true;
                case gpstype.azimuth:
                    az = (gps_geo_azimuth)gm;
                    return true;
                case gpstype.elevation:
                    el = (gps_geo_elevation)gm;
                    return true;
                case gpstype.corrected_position:
                    cp = (gps_corrected_position)gm;
                    return true;
                case gpstype.carrier_phase_CA:
                    cphase = (gps_carrierphase)gm;
                    return true;
                case gpstype.geodetic_velocity:
                    gv = (gps_geo_velocity)gm;
                    return true;


                default:
                    return false;
            }

        }
        // returns true if self comes after test
        public bool after_time_epoch(time_epoch test)
        {
            // Week number decides first and time of week breaks ties. If either epoch has no
            // receiver time, the result is false.
            if (rt == null || test.rt == null) return false;
            if (rt.wn < test.rt.wn) return false;
            else if (rt.wn > test.rt.wn) return true;
            // this case wn ==

            if (rt.tow > test.rt.tow) return true;
            else if (rt.tow < test.rt.tow) return false;
            // this case tows equal - so not after
            return false;
        }

        // returns true if self comes before test
        public bool before_time_epoch(time_epoch test)
        {
            // This mirrors after_time_epoch; equal times and missing receiver times both give
            // false.
            if (rt == null || test.rt == null) return false;
            if (rt.wn < test.rt.wn) return true;
            else if (rt.wn > test.rt.wn) return false;
            // this case wn ==

            if (rt.tow > test.rt.tow) return false;
            else if (rt.tow < test.rt.tow) return true;
            // this case tows equal - so not before
            return false;
        }

        public int CompareTo(time_epoch obj)
        {
            time_epoch t = obj;
            time_epoch s = this;
            int result = 0;
            // For wn 100, tow 5 against wn 100, tow 3 the result is 1. Equal times, or a missing
            // receiver time on either side, give 0.
            if (s.after_time_epoch(t)) result =  1;
            else if (s.before_time_epoch(t)) result = -1;
            return result;
        }

        public bool same_time_epoch(time_epoch test)
        {
            // This matches on the epoch-time tod field, not the receiver wn/tow pair that
            // CompareTo uses.
            if (et == null || test.et == null) return false;
            if (et.tod != test.et.tod) return false;
            return true;
        }


        public int find_epoch_with_same_time(List<time_epoch> epochs)
        {
            // List.BinarySearch uses CompareTo, so the list must already be sorted by receiver
            // time. A miss returns the bitwise complement of the insertion point, which is
            // negative.
            int n = epochs.BinarySearch(this);
            return n;
        }


        public int find_index_of_sat(int test_prn)
        {
            if (si == null) return -1;
            foreach (int prn in si.satno)
            {
                // Returns the position of the first matching PRN in si.satno, or -1 if absent or
                // satellites are missing.
                if (prn == test_prn)
                {
                    int n = si.satno.IndexOf(prn);
                    return n;
                }
            }
            return -1;

        }

        public string get_sats_list
        {
            get
            {
                if (si == null) return "";

                return si.sdiag();
            }
        }
        // writes a complete record
        public void save_record(binwriter bw)
        {
            // global.bw is assigned before the receiver-time check and before any writes; the
            // message save_record calls take no writer argument. A record without a receiver time
            // writes nothing.
            global.bw = bw;
            if (rt == null) return;

            // The global tow and week number are set before any message is written.
            global.postproc_tow = rt.tow;
            global.postproc_wn = rt.wn;

            try
            {
                // Messages are written in a fixed order, starting with the epoch time and receiver
                // time and ending with the epoch end. Absent parts are skipped. An exception shows
                // a message and skips the remaining parts.
                if (et != null) et.save_record();
                rt.save_record();

                if (si != null) si.save_record();
                if (pr != null) pr.save_record();
                if (cc != null) cc.save_record();
                
                if (gp != null) gp.save_record();

                if (az != null) az.save_record();
                if (el != null) el.save_record();
                if (ge != null) ge.save_record();
                if (io != null) io.save_record();
                if (cp != null) cp.save_record();
                if (cphase != null) cphase.save_record();
                if (gv != null) gv.save_record();
                if (ete != null) ete.save_record();
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception created when saving a corrected time_epoch to disk: " + e.Message);
            }

        }

        public bool has_prn(int test_prn)
        {
            if (si == null) return false;
            return si.has_sat(test_prn);
        }








    }













    // to use when reading files in sorted order


    public class ob_group_item
    {
        /// <summary>
        /// tow, wn, gtype and length come from the record header; bytes holds the data part.
        /// </summary>
        public uint tow = 0;
        public ushort wn = 0;
        public gpstype gtype = gpstype.unknown;
        public int length = 0;
        public List<byte> bytes = null;     // data part of the record
        public gps_message gm = null;
        long position = 0;     // for debugging file pointer

        /// <summary>
        /// When false, none of the diagnostic writes happen.
        /// </summary>
        bool debug = false;

        public ob_group_item(uint tow, ushort wn, gpstype gtype, int length, uint position)
        {
            this.tow = tow; this.wn = wn; this.gtype = gtype;
            this.length = length;
            this.position = position;
        }

        public ob_group_item()
        {
        }

        // reads the next record and parts into this object
        public bool get_record(binreader br)
        {
            // All fields are reset first, so a failed read leaves defaults plus the read position.
            // The header is read before the data because the data length comes from the header.
            tow = 0; wn = 0; gtype = gpstype.unknown;
            length = 0;
            bytes = null;
            position = 0;

            this.position = br.getposition();
            string st = Convert.ToString(position, 16);
            if (debug) global.WriteDiag("About to read item at (hex): " + st.ToString());


            if (!get_header(br)) return false;
            if (!get_data(br)) return false;

            return true;
        }

        private bool get_header(binreader br)
        {
            // first test of the end of file pointer
            if (br.getposition() >= (br.fs.Length - 14))
            {
                // A header is refused when no more than 14 bytes remain. With a 100-byte file, a
                // read at position 86 fails because 86 >= 86.
                string st4 = "Header failure at: " + br.getposition().ToString();
                MessageBox.Show(st4);
                if (debug) global.WriteDiag(st4);
                return false;
            }

            try
            {
                // Header field order is type, time of week, week number, then data length.
                gtype = (gpstype)br.ReadInteger();
                if (debug) global.WriteDiag("gtype " + gtype.ToString());
                tow = (uint)br.ReadInteger();
                if (debug) global.WriteDiag("tow:  " + tow.ToString());
                wn = (ushort)br.ReadInt16();
                length = br.ReadInteger();
            }
            catch (Exception e)
            {
                string st5 = "Unexpected error in header part of file reading exception: " + e.Message;
                MessageBox.Show(st5);
                if (debug) global.WriteDiag(st5);
                
                return false;
            }
            return true;


        }

        private bool get_data(binreader br)
        {
                bytes = null;
                // A zero length is a valid record with no data; bytes stays null.
                if (length == 0) return true;

                if (br.getposition() > (br.fs.Length - length))
                {
                    // For position 90, length 20 and a 100-byte file, the check 90 > 80 fails the
                    // read and reports 10 bytes short.
                    long diff = (br.getposition() + length - br.Length);
                    string st1 = "Data failure at: " + br.getposition().ToString() +
                        " type: " + gtype.ToString() + " File length: " + br.fs.Length.ToString() +
                        " Space missing (bytes) = " + diff.ToString();

                    MessageBox.Show(st1);
                    return false;
                }

                byte[] inbytes = new byte[length];
                try
                {

                    br.ReadBytes(ref inbytes, length);
                    bytes = new List<byte>();

                    foreach (byte b in inbytes)
                    {
                        bytes.Add(b);
                    }

                    // A zero byte is appended after the data, so bytes.Count is length + 1.
                    bytes.Add(0);

                }
                catch (Exception e)
                {
                    string st2 = "Unexpected error in data part of file reading exception: " + e.Message;
                    MessageBox.Show(st2);
                    return false;
                }
                return true;
            

        }   // end of get data


        public bool Is_Epoch_Counter
        {
            get
            {
                // Only a receiver_time record that carries data counts.
                return (gtype == gpstype.receiver_time && length > 0);
            }
        }

        public bool after_test_time(ob_group_item test)
        {
            // Ordering compares the week number first, then time of week; equal times are neither
            // after nor before.
            if (wn > test.wn) return true;
            if (wn < test.wn) return false;
            // wn equal
            if (tow > test.tow) return true;
            if (tow < test.tow) return false;
            // tows equal
            return false;
        }
        public bool before_test_time(ob_group_item test)
        {
            if (wn < test.wn) return true;
            if (wn > test.wn) return false;
            // wn equal
            if (tow < test.tow) return true;
            if (tow > test.tow) return false;
            // tows equal
            return false;
        }
        public bool same_receiver_time(ob_group_item test)
        {
            // True only when both week number and time of week match.
            if (wn > test.wn) return false;
            if (wn < test.wn) return false;
            // wn equal
            if (tow > test.tow) return false;
            if (tow < test.tow) return false;
            // tows equal
            return true;
        }

        private List<byte> skip_initial_bytes(List<byte> x, int skips)
        {
            List<byte> y = new List<byte>();
            // Drops the first skips bytes; a skips value at or beyond Count gives an empty list.
            for (int n = skips; n < x.Count; n++)
            {
                y.Add(x[n]);
            }
            return y;
        }

        /// locate and remove 0 padding bytes so that can use a gps message
        private List<byte> make_into_single_bytes(List<byte> x)
        {
            List<byte> y = new List<byte>();

            // Keeps the byte at every fourth index from 4 onward, then adds a trailing zero. For 9
            // bytes, indices 4 and 8 are kept, giving 3 bytes. Fewer than 4 bytes gives an empty
            // list with no zero.
            if (x.Count < 4) return y;
            for (int n = 4; n < x.Count; n += 4)
            {
                y.Add(x[n]);
            }
            byte ybyte = 0;
            y.Add(ybyte);
            return y;
        }




        // remembering to correct for the 4 switch empty bytes
        public gps_message convert_to_gps_message()
        {
            try
            {
                // Pseudorange, the pseudorange delta types and carrier phase drop the first 4 data
                // bytes. Satellites are compacted to every fourth byte, and the other types take
                // the data as read. Any constructor exception, or a type without a case, returns
                // null.
                switch (gtype)
                {

                    case gpstype.epoch_time:
                        return new gps_epoch_time(bytes);
                    case gpstype.epoch_time_end:
                        return new gps_epoch_time_end(bytes);
                    case gpstype.home_point:
                        return new gps_home_position(bytes);
                    case gpstype.ephemeris:
                        return new gps_ephemeris(bytes);
                    case gpstype.ionospheric:
                        return new gps_ionospheric(bytes);
                    case gpstype.pseudorange:
                        gps_pseudorange pr1 = new gps_pseudorange(skip_initial_bytes(bytes, 4), true);
                        return pr1;
                    case gpstype.pseudorange_smoothing:
                        gps_pseudorange_smoothing pr2 = new gps_pseudorange_smoothing(bytes);
                        return pr2;
                    case gpstype.pseudorange_delta:
                        return new gps_pseudorange_delta(skip_initial_bytes(bytes, 4));
                    case gpstype.pseudorange_delta_smoothing:
                        return new gps_pseudorange_delta_smoothing(skip_initial_bytes(bytes, 4));
                    case gpstype.satellites:
                        return new gps_satellites(make_into_single_bytes(bytes));
                    case gpstype.receiver_time:
                        return new gps_receiver_time(bytes);
                    case gpstype.geodetic_position:
                        return new gps_geo_position(bytes, true);
                    case gpstype.azimuth:
                        return new gps_geo_azimuth(bytes);
                    case gpstype.elevation:
                        return new gps_geo_elevation(bytes);
                    case gpstype.corrected_position:
                        return new gps_corrected_position(bytes);
                    case gpstype.carrier_phase_CA:
                        gps_carrierphase pr3 = new gps_carrierphase(skip_initial_bytes(bytes, 4),true);
                        return pr3;
                    case gpstype.geodetic_velocity:
                        return new gps_geo_velocity(bytes);

                    default:
                        break;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }



    }



    //
    //  Class to concentrate on reading in this format
    //
    public class ob_group : List<gpscorrected_position>
    {
        /// <summary>
        /// The reader is kept in a field after read_group.
        /// </summary>
        private binreader br = null;




        public ob_group()
        {

        }




        // the basic reading function that translates ob file into corrected positions

        public bool read_group(string filename)
        {

            br = new binreader(filename);
            if (!br.openbinary())
            {
                br = null;
                MessageBox.Show("Not able to successfully open: "+ filename);
                return false;
            }
            
            // The list is only cleared after the file opens, so a failed open leaves earlier
            // contents in place.
            Clear();
                       
            br.setposition(0); // start at the beginning

            // Each non-empty byte list from ReadByteList becomes one gpscorrected_position; an
            // empty list adds nothing.
            while (br.getposition() < br.fs.Length - 1)
            {

                gpscorrected_position cpos = null;
                List<byte> bytes = new List<byte>();
                br.ReadByteList(ref bytes);
                if (bytes.Count > 0)
                {
                    cpos = new gpscorrected_position(bytes);
                    this.Add(cpos);
                }

            }


                return true;

        }



        /// <summary>
        /// alpha and omega give the first and last index, or -1 for both when the list is empty.
        /// </summary>
        public int alpha
        { get { if (Count == 0) return -1; return 0; } }

        public int omega
        { get { if (Count == 0) return -1; return Count - 1; } }






    }  // END of this




}
