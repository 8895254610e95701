/*
 * Base class for GPS receivers that turns received text into positions. Text from the serial port
 * (ReadSerialChars) or from a timer-driven script reader (LapseTimeout) is appended to the shared
 * buffer bb. DecypherBuffer then moves every complete CR-terminated line into multilines, and
 * Decypheritem, which subclasses override, parses those lines. Fixes go out through send_gps_pos,
 * which shows them on the main form and, in reference log mode, passes them to
 * send_gps_to_post_proc_base. Most device features are virtual defaults that return false, null or
 * -1, and script_mode_start must be called before LapseTimeout runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GISRecorderMobile;

namespace GISRecorder2
{
    public class gps_basic
    {

        public Boolean post_processor = false;
        public gps_postproc_base ppform = null;
        protected Timer LapseTimer = new Timer();
        public String CR = "" + (char)13;
        public String LF = "" + (char)10;
        public String CRLF = "" + (char)13 + (char)10;
        protected String[] multilines = null;
        /// <summary>
        /// Holds received text not yet split into lines; an incomplete trailing line stays here
        /// between reads until its CR arrives.
        /// </summary>
        protected String bb = "";

        public gps_basic()
        {
        }

        ~gps_basic()
        {
        }

        public virtual void LapseTimeout(Object o, EventArgs eargs)
        {

            if (global.gpsscript == null) return;
            LapseTimer.Enabled = false;
            bb += global.gpsscript.get_next_line;
            if (DecypherBuffer()) {
                Decypheritem();
            }
            LapseTimer.Enabled = true;


        }

        public void script_mode_start(int interval)
        {
            LapseTimer.Interval = interval;
            LapseTimer.Enabled = true;
        }

        public void script_mode_end()
        {
            LapseTimer.Enabled = false;
            LapseTimer.Interval = Int32.MaxValue;
        }

        public virtual void ReadSerialChars(Object o, ReadCharsEventArgs eargs)
        {
            if (eargs.charsread.Length > 0) {
                bb += eargs.charsread;
                if (DecypherBuffer()) {
                    Decypheritem();
                }
            }
        }

        public virtual void Read_Serial_Bytes(Object o, ReadBytesEventArgs eargs)
        {
        }

        public virtual void Read_Serial_Bytes(List<Byte> read_buffer)
        {
        }

        public virtual Boolean Decypheritem()
        {
            return false;
        }

        public Boolean inhibit
        {
            get
            {
                // Forwards straight to serialIO.Inhibit, so no inhibit state is kept in this
                // object.
                return serialIO.Inhibit;
            }
            set
            {
                serialIO.Inhibit = value;
            }
        }
        public Boolean gps_is_active
        {
            get
            {
                if (global.gpsscript != null) return true;
                // With a script loaded, the receiver counts as active even when the serial port is
                // closed.
                return serialIO.port_open;
            }
        }
        public virtual Boolean DecypherBuffer()
        {
            Int32 p;
            multilines = null;
            while (bb.Length > 0 && (int)bb[0] < 32) bb = bb.Substring(1);
            if ((p = bb.LastIndexOf(CR)) < 0) {
                // Without a CR the buffer is left intact and multilines stays null, so
                // Decypheritem has nothing to parse.
                return false;
            }
            else {

                // Example: for bb = "A\r\nB\r\nC", p is the index of the second CR and nextbuf is
                // "A\r\nB\r". Split then gives "A", "\nB" and "", and "C" stays in bb. A line
                // after the first can therefore keep its leading LF.
                string nextbuf = bb.Substring(0, p + 1);
                multilines = nextbuf.Split(CR[0]);
                bb = bb.Substring(p + 1);
                return true;

            }
        }

        public virtual void send_gps_pos(EarthCoordinate e)
        {
            NewGPSposArgs neweargs = new NewGPSposArgs(e);

            global.mainform.ShowPos(e);
            if (global.postproc_reference_logmode) {
                send_gps_to_post_proc_base(neweargs);
            }
        }

        public virtual void send_gps_to_post_proc_base(NewGPSposArgs eargs)
        {
        }


        public virtual void start_sequence()
        {
        }

        public virtual void end_sequence()
        {
        }

        public virtual Boolean start_Post_proc_base_logging(gps_postproc_base ppform, String logging_filename, EarthCoordinate target)
        {
            return false;
        }

        public virtual EarthCoordinate stop_Post_proc_base_logging()
        {
            return null;
        }

        public virtual Boolean start_Post_proc_rover_logging()
        {
            return false;
        }

        public virtual void stop_Post_proc_rover_logging()
        {
        }

        public virtual Double get_battery_status()
        {
            return -1.0;
        }

        public virtual Boolean get_inbuilt_laser(ref polarec p)
        {
            // p is always replaced with a zeroed polarec, so callers receive an object even though
            // no reading exists.
            p = new polarec(0.0, 0.0, 0.0);
            return false;
        }

        public virtual void set_inbuilt_laser_beam(Boolean beam_on)
        {
        }

        public virtual void start_averaging(gps_postproc_base ppform)
        {
            // The form is stored until stop_averaging sets it back to null.
            this.ppform = ppform;
        }

        public virtual void stop_averaging()
        {
            ppform = null;
        }

        public virtual void process_checksum_stats()
        {
        }

        public virtual void normal_reset()
        {
        }

        public virtual Boolean device_reset()
        {
            MessageBox.Show("Sorry the current device may not be reset using this software", "Reset failed");
            return false;
        }


    }
}
