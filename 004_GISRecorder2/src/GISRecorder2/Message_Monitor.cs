using System.Collections.Generic;

namespace GISRecorder2
{
    /// <summary>
    /// Allows the device to output any data regardless of the sequence 
    /// in which the data requests were queued.
    /// i.e. regardless of the identifiers (CC,PG,CP,RC,SI,GT,SB
    /// coming in any sequence from the device output these in order.
    /// 
    /// It is necessary to wait until you know that another segment of data
    /// has been started before at tthat point writing out the previously received
    /// group
    /// </summary>
    public class Message_Monitor
    {

        SVN svn = null;
        gps_ionospheric IO = null;
        uint tow = 0;
        ushort wn = 0;
        time_epoch te = new time_epoch();
        gps_topcon calling_routine = null;
        List<gps_message> messages = new List<gps_message>();

        public Message_Monitor(gps_topcon calling_routine)
        {
            //need this to sent certain information
            svn = new SVN();

            this.calling_routine = calling_routine;
        }

        /// <summary>
        /// Reads and writes the global limit directly, so every monitor instance shares one value.
        /// </summary>
        public double acceptable_difference_from_device_value
        {
            get
            {
                return global.acceptable_limit_from_device_value;
            }
            set
            {
                global.acceptable_limit_from_device_value = value;
            }

        }

        /// <summary>
        /// Ephemeris, ionospheric and home point messages are saved at once. All other messages are
        /// held until global.postproc_tow or global.postproc_wn changes, and only then is the held
        /// group saved. The last group therefore stays unsaved until a later epoch arrives.
        /// </summary>
        public void add(gps_message message)
        {
            //RC and smoothed RC i.e. CP are both processed adter a PG
            //otherwise we are waiting for a valid WN with which to convert a TOW
            //into a correct time when the data was created

            //at this point we have the wn and the tow
            if (message.gtype == gpstype.ephemeris)
            {
                svn.refresh((gps_ephemeris)message);
                message.save_record();
            }
            else
                if (message.gtype == gpstype.ionospheric)
                {
                    IO = (gps_ionospheric)message;
                    message.save_record();
                }
                else
                    if (message.gtype == gpstype.home_point)
                    {
                        message.save_record();
                    }
                    else
                    {
                        // The check compares against the globals as they stand now, so they must
                        // already be updated for the incoming message before add() is called.
                        if (tow != global.postproc_tow || wn != global.postproc_wn)
                        {
                            //these messages belong to the previous message group
                            //we've just switched to a new one, so these get saved now.

                            foreach (gps_message mes in messages)
                            {
                                mes.save_record();
                            }
                            messages.Clear();

                            // te is replaced after the flush, so the new group's time_epoch
                            // collects only messages from the new tow and wn.
                            te = new time_epoch();
                            tow = global.postproc_tow;
                            wn = global.postproc_wn;
                        }

                        te.add(message);


                        //this needs to be retained here because on a new date it clears the message entries
                        //so the o/p from that time is the previous date

                        //the following messages come from two sets of data
                        //[SI,RC,CC] define the most recent LHS pseudoranges 
                        //and corresponding phase divergence in same terms.
                        //Once the pseudoranges have been calculated the PG 
                        //determine the coordinates
                        //--so there has to be some time matching in the RHS of the equations
                        messages.Add(message);


                        // Until an ionospheric message has arrived, every held message asks the
                        // receiver to enable IO again.
                        if (IO == null)
                        {
                            calling_routine.EnableMessage(",/msg/jps/IO");
                        }
                    }
        }
    }
}
