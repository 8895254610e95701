using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;

namespace GISRecorder2
{
    /// <summary>
    /// The devices' side of global: the GPS, laser and depth-sensor ports and types, the GPS
    /// position on the map and the post-processing logs.
    /// </summary>
    public partial class @global
    {
        static sensor_depth sensor_used = null;

        #region ports
        /// <summary>The serial ports this machine has.</summary>
        public static List<string> fill_list_with_ports_available()
        {
            List<string> ports = new List<string>(SerialPort.GetPortNames());
            ports.Sort();
            return ports;
        }

        /// <summary>Opens the GPS port; false (with the reason shown) when it cannot be opened.</summary>
        public static bool gps_select_port(string port)
        {
            // Nothing picked keeps no port: the dialog looks the kept port up in its list.
            if (port == null) gpscomport = "";
            return port_opened(serialIO.open_commport(port), port);
        }

        public static void gps_close_open_port()
        {
            serialIO.close_commport();
        }

        public static bool laser_select_port(string port)
        {
            return port_opened(laserserialIO.open_commport(port), port);
        }

        public static void laser_close_open_port()
        {
            laserserialIO.close_commport();
        }

        public static bool sensor_select_port(string port)
        {
            if (port == null) sensorcomport = "";
            // The dialog sets the type after the port: the depth sensor, the one sensor type, reads from the start.
            if (sensor_used == null) sensor_used = new sensor_depth();
            return port_opened(sensorserialIO.open_commport(port), port);
        }

        public static void sensor_close_open_port()
        {
            sensorserialIO.close_commport();
        }

        static bool port_opened(string error, string port)
        {
            if (error == "") return true;
            MessageBox.Show("Port " + port + " cannot be opened: " + error);
            return false;
        }
        #endregion

        #region device types
        /// <summary>Makes gps_used the reader for gps_type: NMEA or one of the Topcon receivers.</summary>
        public static void gps_change_device()
        {
            gps_basic old = gps_used;
            switch (gps_type)
            {
                case GPS_type.topcon_GMS2:
                case GPS_type.topcon_GMS2Pro:
                case GPS_type.topcon_GRS1:
                    gps_used = new gps_topcon(gps_type);
                    break;
                default:
                    gps_used = new gps_nmea();
                    break;
            }
            if (old != null) old.script_mode_end();
            // A chosen GPS script keeps playing into the new reader.
            if (gpsscript != null) gps_used.script_mode_start(GISRecorderMobile.read_type.fromscript);
        }

        public static GPS_type gps_gettype(string name)
        {
            int i = gpsdevices.IndexOf(name);
            return i < 0 ? GPS_type.None : (GPS_type)i;
        }

        public static string gps_getname(GPS_type type)
        {
            return gpsdevices[(int)type];
        }

        public static LASER_type laser_gettype(string name)
        {
            int i = laserdevices.IndexOf(name);
            return i < 0 ? LASER_type.None : (LASER_type)i;
        }

        public static string laser_getname(LASER_type type)
        {
            return laserdevices[(int)type];
        }

        public static SENSOR_type sensor_gettype(string name)
        {
            int i = sensordevices.IndexOf(name);
            return i < 0 ? SENSOR_type.None : (SENSOR_type)i;
        }

        public static string sensor_getname(SENSOR_type type)
        {
            return sensordevices[(int)type];
        }
        #endregion

        #region laser built into the GPS handheld
        public static void laser_inbuilt_set_beam(bool beam_on)
        {
            gps_used.set_inbuilt_laser_beam(beam_on);
        }

        /// <summary>A key press on the handheld takes a laser reading and hands it on as the laser's.</summary>
        public static void laser_inbuilt_click(int key)
        {
            polarec p = new polarec(0, 0, 0);
            if (gps_used.get_inbuilt_laser(ref p)) laser_ace.send_laser_pos(p);
        }
        #endregion

        #region GPS position
        /// <summary>Follows the GPS on the map: moves the marker and, unless halted, the centre.</summary>
        public static void update_mainscreen_with_gps(EarthCoordinate ec)
        {
            last_gps_coord = new EarthCoordinate(ec);
            if (gps_halt_screen_update || mainform == null) return;
            mainform.ecentre = new EarthCoordinate(ec);
            mainform.update_map();
        }

        /// <summary>A GPS position recorded by the user goes into the current pick.</summary>
        public static void gps_update_pickpoint(EarthCoordinate ec)
        {
            last_gps_coord = new EarthCoordinate(ec);
            if (pickob == null) return;
            pickob.add(new EarthCoordinate(ec));
            // add completes a plain point itself; a GIS point is completed here, as a tap does.
            if (pickob.Pickmode == pickmode.point_with_gis) pickob.complete();
            if (pickob.Pickmode == pickmode.point || pickob.Pickmode == pickmode.point_with_gis) pickob = null;
        }

        /// <summary>Shows the home position on the main form in map coordinates and DMS.</summary>
        public static void gps_transform_homecoords_to_DMS()
        {
            if (mainform == null) return;
            mainform.labelENL.Text = Transform_enlstring(homeearthcoord);
            mainform.label_lla.Text = Transform_to_DMSstring(homeearthcoord);
        }

        /// <summary>Ends the post-processing log: the file is copied to its .rov/.ref name and closed.</summary>
        public static void postproc_close_and_rename_rover_file()
        {
            if (bw == null) return;
            bw.make_temp_file_copy();
            bw.close();
            bw = null;
        }
        #endregion
    }
}
