/*
 * Decodes a binary log of GPS records into typed message objects, groups them by epoch and writes
 * them back out. gpsgroup.load_from_file reads one record at a time through binreader. add_message
 * picks a message class from the two-character identifier and hands it the payload that follows
 * the five-byte header; each constructor then reads its fields in record order through the
 * inherited reads. timeepoch holds one message of each kind for a single epoch, orders epochs by
 * receiver week and time of week for sorting and binary search, and saves its messages back
 * through the shared global.bw writer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using GISRecorder2;

/// <summary>
/// This class contains all the gps messages that can be read from file
/// The parent class is the top of this structure with a subclass for each
/// type of message
/// </summary>

namespace WelbeLor
{
    /// <summary>
    /// Holds a reference point, built either from an existing coordinate or from an HP record whose
    /// payload is three doubles in degrees.
    /// </summary>
    public class gpshome_position : gpsmessage
    {
            public EarthCoordinate ec = new EarthCoordinate();

            public gpshome_position(EarthCoordinate etarget)
            {
                gtype = gpstype.home_point;
                ec = new EarthCoordinate(etarget);
            }

            /// <summary>
            /// Stores the home position updated by the GIS recorder software
            /// </summary>
            /// <param name="bytes"></param>
            public gpshome_position(List<byte> bytes) : base(bytes)
            {
                gtype = gpstype.home_point;
                // Each f8 read takes the next double from the payload, so latitude, longitude and
                // altitude must stay in this order; they are stored through the degree setters,
                // whereas gpsgeo_position.define_variables uses the radian setters.
                ec.latdeg = f8;
                ec.londeg = f8;
                ec.altdeg = f8;
            }

            public override void save_diagnostic()
            {
                // Nothing is written unless the inherited diagnose flag is set; sdiag can still be
                // called directly to get the text.
                if (!diagnose)
                    return;

                global.diagnostic(sdiag());
            }

            public override string sdiag()
            {
                string stemp = "HP: " + ec.CSVoutputDMS;
                return stemp;
            }
    }

    /// <summary>
    /// Pairs an original and a corrected coordinate with a per-axis standard deviation and a sample
    /// count, which sdiag labels as epochs.
    /// </summary>
    public class gpscorrected_position :gpsmessage
    {
            public EarthCoordinate ec_original = new EarthCoordinate();
            public EarthCoordinate ec_corrected = new EarthCoordinate();
            public coord sd = new coord();
            public int samples = 0;

            public gpscorrected_position(EarthCoordinate ec_original, EarthCoordinate ec_corrected)
            {
                gtype = gpstype.corrected_position;
                this.ec_original = new EarthCoordinate(ec_original);
                this.ec_corrected = new EarthCoordinate(ec_corrected);
                // Without statistics, sd and samples are zeroed so that BitConvert still has a
                // value for every field.
                sd = new coord(0,0,0);
                samples = 0;
            }

            public gpscorrected_position(EarthCoordinate ec_original, EarthCoordinate ec_corrected,
                coord sd, int samples)
            {
                gtype = gpstype.corrected_position;
                this.ec_original = new EarthCoordinate(ec_original);
                this.ec_corrected = new EarthCoordinate(ec_corrected);
                this.sd = new coord(sd);
                this.samples = samples;
            }

            /// <summary>
            /// The payload is nine doubles (original, corrected, sd) followed by one int, in the
            /// same order that BitConvert writes them.
            /// </summary>
            public gpscorrected_position(List<byte> bytes):base(bytes)
            {
                gtype = gpstype.corrected_position;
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

            /// <summary>
            /// Builds the record as 'C', 'P', the byte form of the payload length, then the
            /// payload; total counts only the four payload parts, not the identifier or length
            /// bytes.
            /// </summary>
            public override List<byte> BitConvert()
            {
                List<byte> p1 = convert_to_byte_list(ec_original);
                List<byte> p2 = convert_to_byte_list(ec_corrected);
                List<byte> p3 = convert_to_byte_list(sd);
                List<byte> p4 = convert_to_byte_list(samples);

                int total = p1.Count + p2.Count + p3.Count + p4.Count;
                List<byte> btotal = convert_to_byte_list(total);

                // The inherited bytes list is cleared and refilled, so the returned list is that
                // same object and any previous contents are overwritten.
                bytes.Clear();
                bytes.Add((byte)'C');
                bytes.Add((byte)'P');
                bytes.AddRange(btotal);


                bytes.AddRange(p1);
                bytes.AddRange(p2);
                bytes.AddRange(p3);
                bytes.AddRange(p4);

                return bytes;
            }
            public override void save_diagnostic()
            {
                if (!diagnose)
                    return;

                global.diagnostic(sdiag());
            }

            public override string sdiag()
            {
                string stemp = "CP: original: " + ec_original.CSVoutputDMS + 
                " corrected: " + ec_corrected.CSVoutputDMS + 
                " sd: " + sd.CSVoutput + " epochs: " + samples.ToString();
                return stemp;
            }
    }

    public class gpsgeo_position : gpsmessage
    {
            public byte cs;     //chksum
            public EarthCoordinate ec = new EarthCoordinate();

            public float psigma = 0.0f;
            public byte soltype = 0;

            /// <summary>
            /// PG records read through this constructor store the position with the radian setters.
            /// </summary>
            public gpsgeo_position(List<byte> bytes) : base(bytes)
            {
                define_variables(bytes);
            }

            /// <summary>
            /// The degree-based reader is used here; when passive is false the decoded position is
            /// sent on to global.gps_used at once, and when true it is only decoded.
            /// </summary>
            public gpsgeo_position(List<byte> bytes, bool passive) : base(bytes)
            {
                define_variables_in_degrees(bytes);
                if (!passive)
                    rover_position();
            }

            public void define_variables(List<byte> bytes)
            {
                gtype = gpstype.geodetic_position;
                // Field order is latitude, longitude, altitude (doubles), psigma (float), solution
                // type (byte), then checksum (byte); reordering these reads would misalign every
                // later field.
                ec.latrad = f8;
                ec.lonrad = f8;
                ec.altrad = f8;
                psigma = f4;
                soltype = u1;
                cs = u1;
            }

            public void define_variables_in_degrees(List<byte> bytes)
            {
                gtype = gpstype.geodetic_position;
                ec.latdeg = f8;
                ec.londeg = f8;
                ec.altdeg = f8;
                // The satellite count is not part of the record; it is taken from
                // global.current_sats at decode time.
                ec.sats = global.current_sats;  
                psigma = f4;
                soltype = u1;
                cs = u1;
            }

            public bool rover_position()
            {
                if (diagnose)
                    global.diagnostic("Sending new GPS coordinate to main system: " + ec.CSVoutputDMS);

                // Returns true once the send call returns; any failure in sending surfaces as an
                // exception, not as false.
                global.gps_used.send_gps_pos(ec);
                return true;     //ok
            }

            public override void save_diagnostic()
            {
                if (!diagnose)
                    return;

                global.diagnostic(sdiag());
            }

            public override string sdiag()
            {
                string stemp;
                try
                {
                    stemp = "PG: " + ec.CSVoutputDMS;
                    stemp += " psigma: " + psigma.ToString().Trim() + " soltype: " + soltype.ToString().Trim();
                    return stemp;
                }
                catch (Exception ex)
                {
                    stemp =  ex.Message;
                }
                return "";
            }
    }

    public class gpsgeo_velocity : gpsmessage
    {
            public byte cs;     //chksum
            public coord vc = new coord();

            public float psigma = 0.0f;
            public byte soltype = 0;

            public gpsgeo_velocity(List<byte> bytes)
                :base(bytes)
            {
                define_variables(bytes);
            }

            public void define_variables(List<byte> bytes)
            {
                gtype = gpstype.geodetic_velocity;
                // The record stores east, north and height, but coord is built as (n, e, h), so
                // vc.x holds north and vc.y east; a payload of 1.0, 2.0, 0.5 gives vc = (2.0, 1.0,
                // 0.5).
                float e = f4;
                float n = f4;
                float h = f4;
                vc = new coord((double)n, (double)e, (double)h);
                psigma = f4;
                soltype = u1;
                cs = u1;
            }

            public override void save_diagnostic()
            {
                if (!diagnose)
                    return;

                global.diagnostic(sdiag());
            }

            public override string sdiag()
            {
                string stemp = "VG: " + vc.CSVoutput;
                stemp += " psigma: " + psigma.ToString().Trim() + " soltype: " + soltype.ToString().Trim();
                return stemp;
            }
    }
    /// <summary>
    /// RMS errors are four floats (horizontal and vertical position, horizontal and vertical
    /// velocity), then solution type and checksum bytes.
    /// </summary>
    public class gpsRMS_errors : gpsmessage
    {
        public float hpos;  
        public float vpos;  
        public float hvel;  
        public float vvel;
        public byte soltype;
        public byte cs;

        public gpsRMS_errors(List<byte> bytes) : base(bytes)
        {
            gtype = gpstype.RMS_errors;
            hpos = f4;
            vpos = f4;
            hvel = f4;
            vvel = f4;
            soltype = u1;
            cs = u1;
        }

        public override void save_diagnostic()
        {
            if (!diagnose)
                return;

            global.diagnostic(sdiag());
        }

        public override string sdiag()
        {
            string stemp;
            try
            {
                // soltype is a byte formatted with "F3", so a solution type of 2 prints as
                // "2.000".
                stemp = "SG hpos: " + hpos.ToString("F3") + " vpos: " + vpos.ToString("F3") + " hvel: " + hvel.ToString("F3") +
                        " vvel: " + vvel.ToString("F3") + " soltype: " + soltype.ToString("F3");
                return stemp;
            }
            catch (Exception ex)
            {
                stemp = ex.Message;
            }
            return "";
        }
    }

    /// <summary>
    /// DOP values are three floats (horizontal, vertical, time) followed by solution type and
    /// checksum bytes.
    /// </summary>
    public class gpsDOP_errors : gpsmessage
    {
        public float hdop;  
        public float vdop;  
        public float tdop;
        public byte soltype;
        public byte cs;

        public gpsDOP_errors(List<byte> bytes) : base(bytes)
        {
            gtype = gpstype.DOP_errors;
            hdop = f4;
            vdop = f4;
            tdop = f4;
            soltype = u1;
            cs = u1;
        }

        public override void save_diagnostic()
        {
            if (!diagnose)
                return;

            global.diagnostic(sdiag());
        }

        public override string sdiag()
        {
            string stemp;
            try
            {
                stemp = "DOP hdop: " + hdop.ToString("F3") + " vdop: " + vdop.ToString("F3") + " tdop: " + tdop.ToString("F3") +
                        " soltype: " + soltype.ToString("F3");
                return stemp;
            }
            catch (Exception ex)
            {
                stemp = ex.Message;
            }
            return "";
        }
    }

    public class gpsdoppler : gpsmessage
    {
        public List<double> dops = new List<double>();
        public byte cs = 0;
        /// <summary>
        /// Stored Doppler values are integers in units of this scale; a stored 12345 becomes
        /// 1.2345.
        /// </summary>
        private double scale = 0.0001;

        public gpsdoppler(List<byte> bytes) : base(bytes)
        {
            gtype = gpstype.doppler;
            // Integer division sets how many four-byte values are read before the checksum; a
            // payload of 17 bytes gives 4 values, with the seventeenth byte then read as cs.
            int nomat = bytes.Count / 4;

            for (int iii = 0; iii < nomat; iii++)
            {
                int i = i4;
                double d = i * scale;
                dops.Add(d);
            }
            cs = u1;
        }

        public override string sdiag()
        {
             // The text starts with the value count, followed by each value separated by spaces.
             string stemp = ("Doppler values:" + dops.Count.ToString().Trim());
             foreach (double d in dops)
             {
                 stemp += " " + d.ToString().Trim();
             }
            return stemp;
        } 

        public override void save_diagnostic()
        {
            if (!diagnose)
                return;

            string stemp = sdiag();

            global.diagnostic(stemp);

        }


    }


    /// <summary>
    /// used to read messages written out by an ublox GPSConvert program
    /// </summary>
    public class gpsgroup : List<gpsmessage>
    {
        
        public gpsgroup()
        {
        }
        
        /// <summary>
        ///  Reads all messages and their data into list item
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public bool load_from_file(string filename)
        {
            binreader br = new binreader(filename);
            // When the file cannot be opened the method returns false before Clear, so any
            // messages already in the group are kept.
            if (br.openbinary() == false)
            {
                br = null;
                MessageBox.Show("Not able to successfully open: " + filename);
                return false;
            }

            // Loading replaces the group's contents rather than appending to them.
            Clear();
            br.setposition(0);
            // The loop stops one byte short of the stream length, so a single trailing byte is
            // never read as a record.
            while (br.getposition() < br.fs.Length - 1)
            {
                // A read failure keeps the messages added so far and still returns true after the
                // warning; only a failed open returns false.
                if (get_record(br) == false)
                {
                    MessageBox.Show("Incomplete dataset! File reading prematurely terminated: " + filename);
                    return true;
                }
            }
            return true;
        }

        public void output_complete_message_list(string filename)
        {
            List<string> linetoadd = new List<string>();

            try
            {
                foreach (gpsmessage gm in this)
                {
                    // With global_cor.position_only set, only geodetic position lines are written;
                    // otherwise each message contributes its sdiag line.
                    if (global_cor.position_only && gm.gtype == gpstype.geodetic_position)
                    {
                        string sline = gm.sdiag();
                        linetoadd.Add(sline);
                    }
                    else if (!global_cor.position_only)
                    {
                        string sline = gm.sdiag();
                        linetoadd.Add(sline);
                    }
                }
                // The output path is global.RefDir() joined to filename with a backslash; any
                // exception while building or writing the list is caught and nothing is reported.
                string fn = global.RefDir() + "\\" + filename;
                global.WriteTextListToFile(fn, linetoadd);
            }
            catch (Exception ex)
            {
                string err = ex.Message;
            }
        }


        private void add_message(List<byte> fullbytes)
        {
            // Records shorter than five bytes are ignored and add nothing.
            if (fullbytes.Count < 5)
                return;
            // The first two bytes, read as characters, identify the record; matching is
            // case-sensitive, so "RC" and "rc" select different classes.
            string msgidentifer = ((char)fullbytes[0]).ToString() + ((char)fullbytes[1]).ToString();
            List<byte> bytes = new List<byte>();
            // Bytes 2 to 4 belong to the header and are skipped; the message constructors only see
            // the payload from index 5 on.
            for (int i = 5; i < fullbytes.Count; i++)
            {
                bytes.Add(fullbytes[i]);
            }
            // Identifiers not listed fall through to default and are dropped, so the group holds
            // only the message types listed here.
            switch (msgidentifer)
            {
                case "~~":                     //epoch timing, start of each epoch of data
                    Add(new gpsepoch_time(bytes));
                    break;

                case "::":                      //epoch timing, end of each epoch of data
                    Add(new gpsepoch_time_end(bytes));
                    break;

                case "HP":                    //home point
                    Add(new gpshome_position(bytes));
                    break;

                case "GE":                   //ephemeris
                    Add(new gpsephemeris(bytes));
                    break;

                case "NE":                   //ephemeris
                    Add(new gloephemeris(bytes));
                    break;

                case "NT":                   //glonass time
                    Add(new glotime(bytes));
                    break;

                case "IO":                   //ionospheric
                    Add(new gpsionospheric(bytes));
                    break;

                case "RC":                  //pseudorange
                    Add(new gpspseudorange(bytes));
                    break;

                case "CC":                  //pseudorange smoothing (after Hatch)
                    Add(new gpspseudorange_smoothing(bytes));
                    break;

                case "rc":                  //pseudorange delta
                    Add(new gpspseudorange_delta(bytes));
                    break;

                case "cc":               //pseudorange delta smoothing (after Hatch)
                    Add(new gpspseudorange_delta_smoothing(bytes));
                    break;

                case "SI":                  //satellites tracked
                    Add(new gpssatellites(bytes));
                    break;

                case "GT":                  //dgps time
                    Add(new gpsreceiver_time(bytes));
                    break;

                case "PG":                  //geodetic position
                    Add(new gpsgeo_position(bytes));
                    break;

                case "AZ":                  //azimuth            
                    Add(new gpsgeo_azimuth(bytes));
                    break;

                case "EL":                  //elevation
                    Add(new gpsgeo_elevation(bytes));
                    break;


                case "PC":                  //phase carrier_C_A
                    Add(new gpscarrierphase(bytes));
                    break;

                case "VG":                  //velocity
                    Add(new gpsgeo_velocity(bytes));
                    break;

                case "SG":                  //solution errors
                    Add(new gpsRMS_errors(bytes));
                    break;

                case "DP":                  //solution errors
                    Add(new gpsDOP_errors(bytes));
                    break;

                case "DC":                  //doppler differences
                    Add(new gpsdoppler(bytes));
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        ///  Reads a full record from the binary stream
        /// </summary>
        /// <param name="br"></param>
        /// <returns></returns>
        public bool get_record(binreader br)
        {
            List<byte> fullbytes = new List<byte>();
            try
            {
                // Any exception from reading or decoding is caught here and the method returns
                // false, so the load reports an incomplete dataset and stops.
                br.ReadByteList(ref fullbytes);
                // An empty read adds no message but still counts as success.
                if (fullbytes.Count > 0)
                {
                    add_message(fullbytes);
                }                
            }
            catch (Exception x) { string s =  x.Message; return false; }

            return true;
        }

        /// <summary>
        /// Counts start-of-epoch markers ("~~" records), so data without such a marker is not
        /// counted as an epoch.
        /// </summary>
        public int epochs()
        {
            int iepochs = 0;
            foreach (gpsmessage gm in this)
            {
                if (gm.gtype == gpstype.epoch_time)
                    iepochs++;
            }
            return iepochs;
        }
    }

    /// <summary>
    ///  All data for one epoch of gps data in a single structure
    /// </summary>
    public class timeepoch : IComparable<timeepoch>
    {
        /// <summary>
        /// One slot per message kind, filled by add; a null slot means that message was not present
        /// in the epoch.
        /// </summary>
        private gpsepoch_time et = null;
        private gpsepoch_time_end ete = null;
        private gpsreceiver_time rt = null;      //time of gps epoch data
        private glotime nt = null;     //time glonass
        private gpssatellites si = null;    //satellites
        private gpspseudorange pr = null;    //pseudorange observations
        private gpspseudorange_smoothing cc = null;    //pseudorange corrected values smoothed observations
        private gpsgeo_position gp = null;   //position
        private gpsgeo_azimuth az = null;   //azimuths to satellites 
        private gpsgeo_elevation el = null;   //elevations to satellites
        private gpsephemeris ge = null;     //ephemeris values for satellites
        private gloephemeris ne = null;     //ephemeris values for satellites
        private gpsionospheric io = null;   //ionospheric correction values
        private gpscarrierphase cphase = null;  //individual L1 phase carrier observations
        private gpscorrected_position cp = null;    //correction values for this epoch
        private gpsgeo_velocity gv = null;   //velocity
        private gpsRMS_errors rms = null;  //errors measured at each epoch
        private gpsDOP_errors dop = null;  //errors measured at each epoch
        private gpsdoppler doppler = null;  //doppler differences

        public double glonass_time_offset = 0.0;

        public gpsepoch_time ET { get { return et; } set { et = value; } }
        public gpsepoch_time_end ETE { get { return ete; } set { ete = value; } }
        public gpsephemeris ephemeris_epoch { get { return ge; } }
        public gloephemeris gloephemeris_epoch { get { return ne; } }
        public gpssatellites sats { get { return si; } }

        public gpsreceiver_time rec_time { get { return rt; } }

        /// <summary>
        /// Returns -1 when there is no epoch start message; otherwise the time of day is truncated
        /// to a whole number.
        /// </summary>
        public int gps_time_of_day { get { if (et == null) return -1; else return (int)et.tod; } }
        public int glonass_time_of_day { get { if (nt == null) return -1; else return (int)nt.tod; } }
        public int gps_to_glonass_time_lag
        {
            get
            {
                if (nt == null || et == null)
                    return -1;
                else
                {
                    // The lag is GLONASS time of day minus GPS time of day, truncated; 100.7 and
                    // 82.2 give 18.5, returned as 18.
                    int i = (int)(nt.tod - et.tod);
                    return i;
                }
            }
        }
        public glotime glo_time { get { return nt; } }

        public gpspseudorange prange
        {
            // With no smoothing message the stored pseudorange is returned as it is; with one, a
            // new gpspseudorange is built from pr and cc on every read, and the setter replaces
            // only pr.
            get
            {                 //will add the correction values to the smoothed value (if available)
                if (cc != null)
                {
                    gpspseudorange temp = new gpspseudorange(pr, cc);
                    return temp;
                }
                else
                    return pr;

            }
            set { pr = value; }
        }

        /// <summary>
        /// Edits pr directly, not the combined value prange builds; an index outside 0 to Count-1
        /// or a missing pseudorange returns false and changes nothing.
        /// </summary>
        public bool alter_pseudorange_value(double new_value, int index)
        {
            if (pr == null)
                return false;
            else if (index < 0 || index >= pr.ranges.Count)
                return false;
            else
            {
                pr.ranges[index] = new_value;
                return true;
            }
        }

        public gpscarrierphase carrierphase { get { return cphase; } set { cphase = value; } }
        /// <summary>
        /// Edits the stored carrier phase list in place, with the same bounds rule: a missing
        /// message or an out-of-range index returns false.
        /// </summary>
        public bool alter_carrierphase_value(double new_value, int index)
        {
            if (cphase == null)
                return false;
            else if (index < 0 || index >= cphase.phases.Count)
                return false;
            else
            {
                cphase.phases[index] = new_value;
                return true;
            }
        }

        public gpsgeo_position pos { get { return gp; } }
        public gpsgeo_velocity vel { get { return gv; } }

        public gpsgeo_azimuth azim { get { return az; } }
        public gpsgeo_elevation elev { get { return el; } }
        public gpsionospheric ionosphere { get { return io; } }
        public gpscorrected_position cor_pos { get { return cp; } set { cp = value; } }

        public gpsRMS_errors RMS { get { return rms; } }
        public gpsDOP_errors DOP { get { return dop; } }
        public gpsdoppler DOPPLER { get { return doppler; } }

        /// <summary>
        /// True only when receiver time, satellites, pseudoranges, carrier phase and position are
        /// all present; both branches test the same five.
        /// </summary>
        public bool calculation_epoch { get { if (global.double_differences)
                                                    return rt != null && si != null && pr != null
                                                        && cphase != null && pos != null;
                                                else
                                                    return rt != null && si != null && pr != null
                                                    && cphase != null && pos != null;
            } }

        /// <summary>
        /// Later messages of a kind replace earlier ones, except receiver time and GLONASS time,
        /// which keep the first and return false for repeats. Kinds with no slot (home point,
        /// pseudorange deltas, NMEA satellites, unknown) also return false.
        /// </summary>
        public bool add(gpsmessage gm)
        {
            switch (gm.gtype)
            {
                case gpstype.epoch_time:
                    et = (gpsepoch_time)gm;
                    return true;

                case gpstype.epoch_time_end:
                    ete = (gpsepoch_time_end)gm;
                    return true;

                case gpstype.geodetic_position:
                    gp = (gpsgeo_position)gm;
                    return true;

                case gpstype.pseudorange:
                    pr = (gpspseudorange)gm;
                    return true;

                case gpstype.pseudorange_smoothing:
                    cc = (gpspseudorange_smoothing)gm;
                    return true;

                case gpstype.receiver_time:
                    if (rt != null)     //already integrated
                        return false;
                    rt = (gpsreceiver_time)gm;
                    return true;

                case gpstype.glonass_time:
                    if (nt != null)     //already integrated
                        return false;
                    nt = (glotime)gm;
                    return true;

                case gpstype.satellites:
                    si = (gpssatellites)gm;
                    return true;

                case gpstype.ephemeris:
                    ge = (gpsephemeris)gm;
                    return true;

                case gpstype.glonass_ephemeris:
                    ne = (gloephemeris)gm;
                    return true;

                case gpstype.ionospheric:
                    io = (gpsionospheric)gm;
                    return true;

                case gpstype.azimuth:
                    az = (gpsgeo_azimuth)gm;
                    return true;

                case gpstype.elevation:
                    el = (gpsgeo_elevation)gm;
                    return true;

                case gpstype.corrected_position:
                    cp = (gpscorrected_position)gm;
                    return true;

                case gpstype.carrier_phase_CA:
                    cphase = (gpscarrierphase)gm;
                    return true;

                case gpstype.geodetic_velocity:
                    gv = (gpsgeo_velocity)gm;
                    return true;

                case gpstype.RMS_errors:
                    rms = (gpsRMS_errors)gm;
                    return true;

                case gpstype.DOP_errors:
                    dop = (gpsDOP_errors)gm;
                    return true;

                case gpstype.doppler:
                    doppler = (gpsdoppler)gm;
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Compares week number first, then time of week; equal times, or a missing receiver time
        /// on either side, give false. Week 1 at tow 10 is after week 0 at tow 500.
        /// </summary>
        public bool after_timeepoch(timeepoch test)
        {
            if (rt == null || test.rt == null)
                return false;

            if (rt.wn < test.rt.wn)
                return false;

            else if (rt.wn > test.rt.wn)
                return true;

            else
            {
                if (rt.tow > test.rt.tow)
                    return true;
                
                else if (rt.tow < test.rt.tow)
                    return false;

                else return false;
            }
        }

        /// <summary>
        /// Mirror of after_timeepoch; equal times or a missing receiver time also give false here.
        /// </summary>
        public bool before_timeepoch(timeepoch test)
        {
            if (rt == null || test.rt == null)
                return false;

            if (rt.wn < test.rt.wn)
                return true;

            else if (rt.wn > test.rt.wn)
                return false;

            else
            {
                if (rt.tow > test.rt.tow)
                    return false;
                
                else if (rt.tow < test.rt.tow)
                    return true;

                else return false;
            }
        }

        /// <summary>
        /// Returns 1, -1 or 0 from the two receiver-time tests, so epochs lacking receiver time
        /// compare equal to every other epoch.
        /// </summary>
        public int CompareTo(timeepoch obj)
        {
            timeepoch te = (timeepoch)obj;
            timeepoch te2 = (timeepoch)this;
            int ret = 0;    //assume they are the same
            if (te2.after_timeepoch(te))    //this time coordinate is after test value
                ret = 1;
            else if (te2.before_timeepoch(te))    //this time coord is before test value
                ret = -1;
            return ret;
        }

        public bool same_timeepoch(timeepoch test)
        {
            // Matches on the epoch start marker's time of day, not on the receiver week and time
            // of week used by CompareTo.
            if (et == null || test.et == null)
                return false;

            else
            {
                if (et.tod != test.et.tod)
                    return false;

                else
                    return true;
            }
        }

        /// <summary>
        /// Returns the index of an epoch with the same epoch, in a sorted epoch list, 
        /// by using the built-in .net search
        /// </summary>
        /// <param name="epochs"></param>
        /// <returns></returns>
        public int find_epoch_with_same_time(List<timeepoch> epochs)
        {
            // List.BinarySearch orders through CompareTo, so the match is by receiver week and
            // time of week, and the list must already be sorted that way; when no match is found
            // it returns the bitwise complement of the insertion index, which is negative.
            int iret = epochs.BinarySearch(this);
            return iret;
        }

        public int find_index_of_sat(int test_prn)
        {
            if (si == null)
                return -1;
            // Returns the first position of the PRN in satno; for satno [5, 12, 20] and PRN 12 the
            // result is 1, and -1 if it is absent or there is no satellites message.
            foreach (int i in si.satno)
            {
                if (i == test_prn)
                {
                    return si.satno.IndexOf(i);
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns an empty string when the epoch has no satellites message.
        /// </summary>
        public string get_sats_list { get { if (si == null) return ""; else return si.sdiag(); } }
        /// <summary>
        /// The writer is stored in global.bw because each message's save_record takes no writer
        /// argument. Present messages are written in this fixed order, and an exception stops the
        /// remaining writes and shows a message box.
        /// </summary>
        public void save_record(binwriter bw)
        {
            global.bw = bw;
            try
            {

                if (et != null) et.save_record();
                if (rt != null) rt.save_record();
                if (nt != null) nt.save_record();
                if (si != null) si.save_record();
                if (pr != null) pr.save_record();
                if (cc != null) cc.save_record();
                if (gp != null) gp.save_record();
                if (az != null) az.save_record();
                if (el != null) el.save_record();
                if (ge != null) ge.save_record();
                if (ne != null) ne.save_record();
                if (io != null) io.save_record();
                if (cp != null) cp.save_record();
                if (cphase != null) cphase.save_record();
                if (gv != null) gv.save_record();
                if (ete != null) ete.save_record();
                if (rms != null) rms.save_record();
                if (dop != null) dop.save_record();
                if (doppler != null) doppler.save_record();

            }
            catch (Exception e) { MessageBox.Show("Exception created when saving a corrected time_epoch to disk: " +
                e.Message); }
        }

        /// <summary>
        /// Used to check that the required satellites are visible from both the reference and rover receiver
        /// for the double difference logic to proceed
        /// </summary>
        /// <param name="test_prn"></param>
        /// <returns></returns>
        public bool has_prn(int test_prn)
        {
            // Without a satellites message no PRN is reported as present; otherwise the check is
            // left to gpssatellites.has_sat.
            if (si == null)
                return false;
            return si.has_sat(test_prn);
        }

    }

}
