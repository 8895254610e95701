/*
 * Gathers the parts of one rover epoch through write-only properties and acts once the set is
 * complete. Each setter except satellites calls try_solution. It needs all five parts, then sends
 * the geodetic position, stamped with the satellite count, to global.gps_used. If a log request
 * arrived through global.gpsonoff's LogGPSposEvent and global.bw is set, it also saves every part.
 * Afterwards all parts are cleared, so satellites must be set before the last of the other parts
 * arrives.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GISRecorder2
{
    public class GPS_post_proc_rover
    {
        private gps_receiver_time rt = null;
        private gps_satellites sats = null;
        private gps_pseudorange pr = null;
        private gps_pseudorange_smoothing ps = null;
        private gps_geo_position geo_pos = null;

        /// <summary>
        /// Set by LogPosHandler and cleared by try_solution after one epoch is saved, so each event
        /// logs at most one epoch.
        /// </summary>
        private bool log_next_epoch = false;  // to send to log file
        // on the next epoch computed



        public GPS_post_proc_rover()
        {
          setup();
        }
        ~GPS_post_proc_rover()
        {
        @global.gpsonoff.LogGPSposEvent -= new GISRecorderMobile.gps_onoff.LogGPSposHandler(LogPosHandler);
        }



        private void setup()
        {
        // The subscription is made in the constructor and removed in the finalizer.
        @global.gpsonoff.LogGPSposEvent += new GISRecorderMobile.gps_onoff.LogGPSposHandler(LogPosHandler);

        } 


        public void LogPosHandler(object o, System.EventArgs e)
        {
            log_next_epoch = true;
        }
        public delegate void LogGPSposHandler(object sender, System.EventArgs fe);




        public gps_pseudorange pseudorange { set{ pr = value; try_solution(); } }
        public gps_pseudorange_smoothing pseudorange_smoothing { set{ ps = value; try_solution(); } }
        public gps_receiver_time receiver_time { set { rt = value; try_solution(); } }

        /// <summary>
        /// This setter does not call try_solution. Setting satellites last leaves the epoch waiting
        /// until another setter fires.
        /// </summary>
        public gps_satellites satellites { set{ sats = value; } }
        public gps_geo_position geo_position { set { geo_pos = value; try_solution(); } }




        private bool reform_pseudoranges()
        {
            // Add_smoothing applies ps to pr in place before saving. Without a pseudorange there
            // is nothing to adjust.
            if (pr != null)
            {
                // Adjust for smoothed range
                pr.Add_smoothing(ps);
                return true;

            }
            return false;

        }


        private void set_pars_to_null()
        {
            rt = null; sats = null; pr = null; ps = null; geo_pos = null; ;
        }

        public bool save_epoch()
  

        { 
            reform_pseudoranges();
            // No null checks are made here. try_solution only calls this after confirming all five
            // parts are present.
            rt.save();
            geo_pos.save();
            sats.save();
            pr.save();

            return true;
        }


        public bool rover_position()
        {
            if (geo_pos == null || sats == null) return false;
            // The satellite count written into the position is the number of entries in
            // sats.satno.
            geo_pos.ec.Sats = sats.satno.Count;
            @global.gps_used.send_gps_pos(geo_pos.ec);
            return true;
        }


        private bool try_solution()
        {
            if (geo_pos == null || sats == null) return false;

            if (pr == null || ps == null || rt == null) return false;
            
            rover_position();


            
            if (log_next_epoch && @global.bw != null)
            {
                save_epoch();
                log_next_epoch = false;

                // So that we can see the new positions update
                Application.DoEvents();
            }

            // Clearing happens whether or not the epoch was logged, so parts never carry over into
            // the next epoch.
            set_pars_to_null();

            return true;





        }



    }
}
