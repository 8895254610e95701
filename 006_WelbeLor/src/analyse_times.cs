/*
 * Extracts the span and site of a GPS observation record: the week number and time of week of the
 * first and last receiver-time messages, and the position from the last home-point message. The
 * group is either loaded here from a file or supplied by the caller, and it is scanned once at
 * construction. Valid is true only when a home point and at least two receiver-time messages were
 * seen. The text outputs return empty strings when Valid is false, while the raw getters return
 * whatever the scan left.
 */
using System;

namespace WelbeLor
{
    public class analyse_times
    {
        private gpsgroup obs_group = null;
        

        int start_wn = 0;
        uint start_tow = 0;

        int end_wn = 0;
        uint end_tow = 0;

        GISRecorder2.EarthCoordinate homepos = new GISRecorder2.EarthCoordinate();

        /// <summary>
        /// Each scan sets this false first and sets it true only on full success.
        /// </summary>
        private bool valid = false;

        public analyse_times(string filename)
        {
            valid = false;

            // A missing file or a failed load leaves valid false and all times zero. For a missing
            // file, obs_group also stays null.
            if (!System.IO.File.Exists(filename))
                return;
            obs_group = new gpsgroup();
            if (!obs_group.load_from_file(filename))
                return;

            valid = find_start_and_end_times;

            
        }

        /// <summary>
        /// The group must not be null, because the scan enumerates it directly.
        /// </summary>
        public analyse_times(gpsgroup obs_group)
        {
            this.obs_group = obs_group;

            valid = find_start_and_end_times;
        }

        /// <summary>
        /// Rescans the whole group on each read and overwrites the stored times, the home position
        /// and valid as a side effect.
        /// </summary>
        private bool find_start_and_end_times
        {
            get
            {
                valid = false;
                bool start_found = false;
                bool end_found = false;
                bool hp_found = false;

                foreach (gpsmessage ge in this.obs_group)
                {
                    if (ge.gtype == gpstype.home_point)
                    {
                        gpshome_position gh = (gpshome_position)ge;
                        homepos = new GISRecorder2.EarthCoordinate(gh.ec);
                        hp_found = true;
                    }

                    if (ge.gtype == gpstype.receiver_time)
                    {
                        gpsreceiver_time gt = (gpsreceiver_time)ge;

                        // The first receiver-time message fixes the start, and every later one
                        // overwrites the end, so the end comes from the last such message. A group
                        // with only one receiver-time message never sets end_found.
                        if (!start_found)
                        {
                            start_found = true;
                            start_wn = gt.wn;
                            start_tow = gt.tow;
                        }
                        else
                        {
                            end_found = true;
                            end_wn = gt.wn;
                            end_tow = gt.tow;
                        }
                    }
                }
                // The test end_found != false is the same as end_found.
                valid = start_found && end_found != false && hp_found;
                return valid;
            }
        }

        public int Start_week
        {
            get
            {
                return start_wn;
            }
        }

        public uint Start_tow
        {
            get
            {
                return start_tow;
            }
        }
        public int End_week
        {
            get
            {
                return end_wn;
            }
        }
        public uint  End_tow
        {
            get
            {
                return end_tow;
            }
        }
        public GISRecorder2.EarthCoordinate Home_pos
        {
            get
            {
                return homepos;
            }
        }

        public string starttime_text_output
        {
            get
            {
                if (!valid)
                    return "";
                // With start_tow 345600 and start_wn 2000, this gives "Start Time of week
                // (ms):345600 week number: 2000".
                string v = "Start Time of week (ms):" + start_tow.ToString().Trim() +  " week number: " + start_wn.ToString().Trim();
                return v;
            }
        }
        public string endtime_text_output
        {
            get
            {
                if (!valid)
                    return "";
                string v = "End Time of week (ms):" + end_tow.ToString().Trim() + " week number: " + end_wn.ToString().Trim() ;
                return v;
            }
        }

        public string homepos_text_output
        {
            get
            {
                if (!valid)
                    return "";
                return homepos.CSVoutputDMS;
            }
        }



        public bool Valid
        {
            get
            {
                return valid;
            }
        }
    }
}
