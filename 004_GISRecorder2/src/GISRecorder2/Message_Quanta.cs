/*
 * Buffers the messages of one epoch packet and saves them as a group only when the packet is
 * complete and consistent. Ephemeris, ionospheric and home point messages skip the buffer and are
 * saved as they arrive. An epoch time message opens a packet and drops anything buffered before
 * it, and other messages are appended. An epoch end message is checked with Packet_valid and
 * Packet_start_and_end_agree, and only when both pass is the position sent to the screen cursor
 * and every buffered message saved in arrival order. The buffer is emptied after every epoch end,
 * whether or not it was saved.
 */
using System.Collections.Generic;

namespace GISRecorder2
{
    /// <summary>
    /// Collects the messages of one epoch packet, from the epoch time message
    /// to the epoch end message, and saves them only when the packet is complete.
    /// </summary>
    public class Message_Quanta
    {
        gps_ionospheric IO = null;
        gps_topcon calling_routine = null;
        List<gps_message> messages = new List<gps_message>();

        public Message_Quanta(gps_topcon calling_routine)
        {
            this.calling_routine = calling_routine;
        }

        /// <summary>
        /// Drops the buffered messages without saving them, by replacing the list with a new empty
        /// one.
        /// </summary>
        public void Clear_messages()
        {
            messages = new List<gps_message>();
        }

        /// <summary>
        /// Saves in arrival order, then empties the buffer so that a packet is never saved twice.
        /// </summary>
        public void Send_all_messages()
        {
            foreach (gps_message mes in messages)
            {
                mes.save_record();
            }
            Clear_messages();
        }

        /// <summary>
        /// True once anything is buffered, even messages that arrived without an epoch time message
        /// before them.
        /// </summary>
        public bool Packet_started
        {
            get
            {
                return messages.Count > 0;
            }
        }

        /// <summary>
        /// Assumes the first message is the epoch time message and the last is the epoch end
        /// message. A message of any other type gives null, so the packet is reported as not
        /// agreeing.
        /// </summary>
        public bool Packet_start_and_end_agree
        {
            get
            {
                if (!Packet_started) return false;

                gps_epoch_time start = messages[0] as gps_epoch_time;
                gps_epoch_time_end end = messages[messages.Count - 1] as gps_epoch_time_end;

                if (start == null || end == null) return false;
                // The time-of-day fields must match, so an end message from a different epoch
                // rejects the packet.
                if (start.tod != end.tod) return false;
                return true;
            }
        }

        /// <summary>
        /// Each Packet_has_ check is a linear scan of the buffer for one message type and stops at
        /// the first hit.
        /// </summary>
        bool Packet_has_PG
        {
            get
            {
                foreach (gps_message mes in messages)
                {
                    if (mes.gtype == gpstype.geodetic_position) return true;
                }
                return false;
            }
        }

        bool Packet_has_GT
        {
            get
            {
                foreach (gps_message mes in messages)
                {
                    if (mes.gtype == gpstype.receiver_time) return true;
                }
                return false;
            }
        }

        bool Packet_has_SI
        {
            get
            {
                foreach (gps_message mes in messages)
                {
                    if (mes.gtype == gpstype.satellites) return true;
                }
                return false;
            }
        }

        bool Packet_has_RC
        {
            get
            {
                foreach (gps_message mes in messages)
                {
                    if (mes.gtype == gpstype.pseudorange) return true;
                }
                return false;
            }
        }

        bool Packet_has_CC
        {
            get
            {
                foreach (gps_message mes in messages)
                {
                    if (mes.gtype == gpstype.pseudorange_smoothing) return true;
                }
                return false;
            }
        }

        bool Packet_has_CP
        {
            get
            {
                foreach (gps_message mes in messages)
                {
                    if (mes.gtype == gpstype.carrier_phase_CA) return true;
                }
                return false;
            }
        }

        public bool Packet_valid
        {
            get
            {
                // Each of these five types must appear at least once, and how many times does not
                // matter. Smoothing messages are not required here, and the epoch time message is
                // checked separately by Packet_start_and_end_agree.
                if (!Packet_started) return false;
                if (!Packet_has_CP) return false;
                if (!Packet_has_GT) return false;
                if (!Packet_has_PG) return false;
                if (!Packet_has_RC) return false;
                if (!Packet_has_SI) return false;
                return true;
            }
        }

        public bool Packet_send_position_to_screen_cursor()
        {
            foreach (gps_message mes in messages)
            {
                // Only the first geodetic position in the packet is used, because the method
                // returns as soon as it reaches it.
                if (mes.gtype == gpstype.geodetic_position)
                {
                    gps_geo_position position = (gps_geo_position)mes;
                    position.rover_position();

                    if (global.gps_record_point)
                    {
                        if (global.gps_wait_seconds_index >= 0 && global.gps_wait_seconds_index < global.gps_wait_seconds.Length)
                        {
                            // The solution type encodes the wait-time choice as 100 plus its
                            // index, e.g. index 2 gives 102.
                            byte soltype = (byte)(100 + global.gps_wait_seconds_index);
                            position.soltype = soltype;
                        }
                        // The request is cleared even when the index is out of range, so one
                        // packet answers one record request.
                        global.gps_record_point = false;
                    }
                    return true;
                }
            }
            return false;
        }

        public void add(gps_message message)
        {
            switch (message.gtype)
            {
                // These three types are saved at once, so they can reach storage before the packet
                // they arrived inside.
                case gpstype.ephemeris:
                    message.save_record();
                    break;
                case gpstype.ionospheric:
                    message.save_record();
                    break;
                case gpstype.home_point:
                    message.save_record();
                    break;
                case gpstype.epoch_time:
                    //a new packet starts, anything left over is incomplete
                    if (messages.Count > 0) Clear_messages();
                    // The epoch time message is kept as messages[0], which is where
                    // Packet_start_and_end_agree looks for it.
                    messages.Add(message);
                    break;
                case gpstype.epoch_time_end:
                    // The end message is appended only to a valid packet, where it becomes the
                    // last element that Packet_start_and_end_agree checks.
                    if (Packet_valid)
                    {
                        messages.Add(message);
                        if (Packet_start_and_end_agree)
                        {
                            Packet_send_position_to_screen_cursor();
                            Send_all_messages();
                        }
                    }
                    // Runs on every end message, so an invalid or mismatched packet is discarded
                    // without being saved.
                    Clear_messages();
                    break;
                default:
                    // Buffered even before any epoch time message has arrived; such stray messages
                    // are dropped at the next epoch time.
                    messages.Add(message);
                    break;
            }
        }
    }
}
