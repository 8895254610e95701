using System;

namespace GISRecorder2
{
    public class gps_nmea: gps_basic
    {
        public Boolean suspend = false;
        public Boolean suspend_gga = false;


        public gps_nmea()
            : base()
        {
            suspend_gga = false;
            serialIO.set_ascii = true;
            post_processor = false;
            LapseTimer.Enabled = false;
            LapseTimer.Interval = 200;
            LapseTimer.Tick += new EventHandler(LapseTimeout);
        }

        ~gps_nmea()
        {
            LapseTimer.Tick -= new EventHandler(LapseTimeout);
        }

        public gps_nmea_type get_nmea_type(String line)
        {
            // The ID is matched anywhere in the line, so any talker prefix such as GP or GN is
            // accepted. The first match wins, in the order GGA, GSV, GSA.
            if (line.IndexOf("GGA") >= 0) return gps_nmea_type.gga;
            if (line.IndexOf("GSV") >= 0) return gps_nmea_type.gsv;
            if (line.IndexOf("GSA") >= 0) return gps_nmea_type.gsa;
            return gps_nmea_type.unknown;
        }


        override public Boolean Decypheritem()
        {

            if (multilines == null || multilines.Length == 0) return false;
            if (!DecypherData()) return false;
            return true;
        }

        private Boolean DecypherData()
        {
            if (multilines.Length == 0) return false;
            return process_NMEA_Commands();
        }

        private Boolean process_NMEA_Commands()
        {
            String line;
            string[] element = null;
            gps_nmea_type nmeatype;

            if (multilines == null) return false;
            // While the graphics are refreshing, the whole batch of lines is dropped. Those lines
            // have already been removed from the buffer and are not retried.
            if (global.graphics_refresh) return false;
            for (int i = 0; i < multilines.Length; i++) {
                line = multilines[i];
                nmeatype = get_nmea_type(line);
                // For GGA, element[0] is the message ID and the fields follow in the order given
                // in the table above.
                element = multilines[i].Split(new Char[] { ',' });
                switch (nmeatype) {

                    case gps_nmea_type.gga:
                        process_GGA(element);
                        break;

                    case gps_nmea_type.gsa:
                        break;

                    case gps_nmea_type.gsv:
                        process_GSV(element);
                        break;

                }
            }
            return true;

        }



        /*
         GGA
         Global Positioning System Fix Data. Time, Position and fix related data
         A GPS receiver.

        eg   $GPGGA,121903.00,5002.54878,N,00832.70570,E,1,9,0.96,91.1,M,48.4,M,,0000*63

        Name Format Unit Example Description
        $xxGGA string none $GPGGA Message ID $GPGGA
        UTC Time hhmmss.ss none 121903.00 UT time (HH is hours, MM is minutes, and SS.SS is seconds)
        Latitude Number degrees 5002.54878 (50 deg. + 02.54878 min)
        N/S Reference character none N Degrees/minutes or cardinal direction. (N=North positive, S=South negative)
        Longitude Number degrees 00832.70570 (8 deg. + 32.70570 min.)
        E/W Reference character none E Degrees/minutes or cardinal direction. (E=East positive, W=West negative)
        Position fix indicator Number none 1 0=No GPS, 1=Valid GPS
        Satellites used Number none 9 Number of satellites in use, not those in view
        HDOP Number none 0.96 Horizontal dilution of precision (DOP)
        Altitude Number meters 91.1 Altitude, meters, above mean sea level
        M character none M Meters
        GEOID separation Number meters 48.4 GEOID separation
        M character none M Meters
        Age of diff. corr. Number seconds   Age of differential corrections. Null field when DGPS is not used.
        Station ID # none 0000 Station ID (0000 - 1023)




         */



        private Boolean NMEA_lat(string latstring, ref double lat_in_degrees)
        {
            lat_in_degrees = 0.0;
            double deg = 0.0, min = 0.0;
            // The latitude format is ddmm.mmmm. The first two characters are degrees and the rest
            // are minutes. For example, "5002.54878" gives 50 + 2.54878/60 = 50.04248 degrees.
            if (latstring.Length < 4) return false;
            String latitude = latstring.Substring(0, 2);
            String latitudem=latstring.Substring(2);
            if (!global.getdouble(latitude, ref deg)) return false;
            if (!global.getdouble(latitudem, ref min)) return false;
            deg += min / 60.0;
            lat_in_degrees = deg;
            return true;
        }

        private Boolean NMEA_lon(string lonstring, ref double lon_in_degrees)
        {
            lon_in_degrees = 0.0;
            double deg = 0.0, min = 0.0;
            // The longitude format is dddmm.mmmm, with three degree digits. For example,
            // "00832.70570" gives 8 + 32.70570/60 = 8.54510 degrees.
            if (lonstring.Length < 5) return false;
            String longitude = lonstring.Substring(0, 3);
            String longitudem = lonstring.Substring(3);
            if (!global.getdouble(longitude, ref deg)) return false;
            if (!global.getdouble(longitudem, ref min)) return false;
            deg += min / 60.0;
            lon_in_degrees = deg;
            return true;
        }


        private Boolean NMEA_alt(string altstring, ref double alt_in_metres)
        {
            alt_in_metres = 0.0;
            double val = 0.0;
            if (!global.getdouble(altstring, ref val)) return false;
            alt_in_metres = val;
            return true;
        }

        private int NMEA_dir(string direction)
        {
            // An empty or multi-character field returns 0, and the caller rejects the whole
            // message on 0.
            if (direction.Length != 1) return 0;
            switch (direction[0]) {
                case 'n': case 'N': case 'e': case 'E': return 1;
                case 's': case 'S': case 'w': case 'W': return -1;
                default: return 0;
            }
        }


        public virtual Boolean process_GGA(String[] element)
        {

            // At least 13 fields are required, because the geoid separation is read at index 11.
            // Shorter messages are ignored.
            if (element.Length < 13) return false;
            if (element[0].IndexOf("GGA") < 0) return false;
            string timestring = element[1];
            double latitude = 0; double longitude = 0; double orthoHT=0; 
            double local_ant_ht = global.gps_ant_ht;
            if (!NMEA_lat(element[2], ref latitude)) return false;
            Int32 ns = NMEA_dir(element[3]);
            if (ns == 0) return false;
            latitude = ns * latitude;
            if (!NMEA_lon(element[4], ref longitude)) return false;
            Int32 ew = NMEA_dir(element[5]);
            if (ew == 0) return false;
            longitude = ew * longitude;
            if (!global.isvalidint(element[6])) return false;
            Int32 quality = global.getint(element[6]);
            // Quality and satellite count are stored before the minimum-satellite check. This lets
            // the display show why a fix was rejected. Quality is never used to reject a fix, so a
            // message with quality 0 still passes if its fields parse.
            global.LastQualfromNMEA = quality;
            if (!global.isvalidint(element[7])) return false;
            Int32 sats = global.getint(element[7]);
            global.LastSatfromNMEA = sats;
            // A fix with fewer satellites than gps_min_sats is discarded, after its count has been
            // recorded.
            if (sats < global.gps_min_sats) return false;
            if (!global.isvaliddouble(element[8])) return false;
            Double hdop = global.getdouble(element[8]);
            // The HDOP value is stored in the field named for PDOP.
            global.gps_last_pdop = hdop;

            if (!global.isvaliddouble(element[9])) return false;
            orthoHT = global.getdouble(element[9]);
            Double separation = 0.0;
            // The separation field may be empty. In that case it is taken as 0, so the ellipsoid
            // height equals the orthometric height.
            if (global.isvaliddouble(element[11])) {
                separation = global.getdouble(element[11]);
            }
            // The ellipsoid height is the altitude above mean sea level plus the geoid separation.
            // For example, 91.1 + 48.4 = 139.5 m.
            Double ellipsoid_height = orthoHT + separation;

            // The antenna height is subtracted so the heights refer to the ground point. For
            // example, with a 2.0 m pole, 91.1 becomes 89.1.
            orthoHT -= local_ant_ht;
            ellipsoid_height -= local_ant_ht;
            EarthCoordinate E = new EarthCoordinate(latitude, longitude, orthoHT, separation, sats);
            // This flag blocks re-entry while the position is being sent. A GGA that arrives
            // during send_gps_pos is dropped rather than nested.
            if (!suspend_gga) {
                suspend_gga = true;
                if (global.gps_record_point) {
                    E.KMLpoint = true;
                    global.gps_update_pickpoint(E);
                    // The record request is cleared after one use, so only the next accepted fix
                    // is marked for recording.
                    global.gps_record_point = false;
                }


                send_gps_pos(E);
                suspend_gga = false;
            }
            return true;
        }

        public virtual Boolean process_GSV(String[] element)
        {
            global.gps_constellation.Add_packet(element);
            return true;
        }
    }
}
