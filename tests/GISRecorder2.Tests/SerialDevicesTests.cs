using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GISRecorderMobile;
using Tests.Shared;
using Xunit;

namespace GISRecorder2.Tests
{
    /// <summary>
    /// The serial device stand-ins of stubs/SerialDevices (GPS on /dev/ttyUSB40, laser on 41, depth
    /// sensor on 42, Topcon receiver on 43), started once for these tests, and a device on 44 that is
    /// switched on but sends nothing. Mono opens their ptys only with libmodemlines.so preloaded
    /// (.ci/test does it).
    /// </summary>
    public class SerialDevices : IDisposable
    {
        public const string Gps = "/dev/ttyUSB40", Laser = "/dev/ttyUSB41", Depth = "/dev/ttyUSB42", Topcon = "/dev/ttyUSB43", Silent = "/dev/ttyUSB44";
        /// <summary>stubs/SerialDevices of this tree.</summary>
        public static readonly string Dir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SerialDevices).Assembly.Location), "..", "..", "..", "..", "..", "stubs", "SerialDevices"));
        readonly Process start, silent;

        public SerialDevices()
        {
            var info = new ProcessStartInfo("bash", "\"" + Path.Combine(Dir, "start") + "\" 40") { UseShellExecute = false };
            info.EnvironmentVariables["LASER_SECONDS"] = "1";
            info.EnvironmentVariables["DEPTH_SECONDS"] = "1";
            start = Process.Start(info);
            silent = Process.Start(new ProcessStartInfo("socat", "PTY,link=" + Silent + ",raw,echo=0 SYSTEM:\"cat >/dev/null\"") { UseShellExecute = false });
            DateTime deadline = DateTime.Now.AddSeconds(10);
            while (!new[] { Gps, Laser, Depth, Topcon, Silent }.All(File.Exists) && DateTime.Now < deadline) System.Threading.Thread.Sleep(50);
        }

        public void Dispose()
        {
            Process.Start("kill", start.Id.ToString()).WaitForExit();
            start.WaitForExit(5000);
            Process.Start("kill", silent.Id.ToString()).WaitForExit();
            silent.WaitForExit(5000);
        }
    }

    /// <summary>The GPS, laser and depth sensor jobs on the stand-in devices, each set up in utilities › ports as a user does.</summary>
    public class SerialDevicesTests : IClassFixture<SerialDevices>, IDisposable
    {
        readonly Mainform form;

        public SerialDevicesTests()
        {
            form = MainformTests.Start();
        }

        public void Dispose()
        {
            global.gps_active = false;
            global.gpscomport = global.lasercomport = global.sensorcomport = "";
            global.gps_close_open_port();
            global.laser_close_open_port();
            global.sensor_close_open_port();
            global.gps_used.script_mode_end();
            global.gpsscript = null;
            global.gps_type = GPS_type.nmea;
            global.laser_type = LASER_type.None;
            global.sensor_type = SENSOR_type.None;
            global.gps_change_device();
            global.pickob = null;
            File.Delete(GIS.config_file());
            form.Dispose();
        }

        /// <summary>Opens utilities › ports, as the user taps them.</summary>
        void OpenPorts()
        {
            Ui.Tap(form.image_menu1, "utilities");
            Ui.Tap(form.Controls.Cast<Control>().Single(c => c is utils_menu && c.Visible), "serialport");
        }

        /// <summary>Fills the ports dialog with a port and type per device (null: left unselected) and presses OK.</summary>
        static Func<Form, bool> Ports(string gps, string gpstype, string laser = null, string laserdevice = "None", string sensor = null, string sensordevice = "None")
        {
            return Ui.Dialog<toolbox_comms_ports>(f =>
            {
                Ui.Field<ComboBox>(f, "comboBoxGPSselector").SelectedItem = gps;
                Ui.Field<ComboBox>(f, "comboBoxGPStype").SelectedItem = gpstype;
                Ui.Field<ComboBox>(f, "comboBoxLASERselector").SelectedItem = laser;
                Ui.Field<ComboBox>(f, "comboBoxLASERtype").SelectedItem = laserdevice;
                Ui.Field<ComboBox>(f, "comboBoxSENSORselector").SelectedItem = sensor;
                Ui.Field<ComboBox>(f, "comboBoxSENSORtype").SelectedItem = sensordevice;
                Ui.Call(f, "pictureBoxOK_MouseUp", Ui.Field<PictureBox>(f, "pictureBoxOK"), Ui.At(5, 5));
            }, null);
        }

        /// <summary>The box that says a device left unselected has no port to open.</summary>
        static Func<Form, bool> NoPort()
        {
            return Ui.Message("OK", text => Assert.True(text.StartsWith("Port  cannot be opened"), text));
        }

        /// <summary>Lets the program run (its timers, the devices' lines) until done says so.</summary>
        static void Until(Func<bool> done, int seconds = 10)
        {
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            while (!done())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        static bool IsStandInFix(EarthCoordinate e)
        {
            return e != null && Math.Abs(e.lat - 51.8728) < 0.001 && Math.Abs(e.lon - 0.9528) < 0.001;
        }

        int Placemarks()
        {
            return global.kml == null ? 0 : global.kml.rootnode.nodes.OfType<KML.KMLplacemark>().Count();
        }

        /// <summary>GPS on, then graphics › point and the GPS log button: the next fix becomes the point.</summary>
        void RecordAGpsPoint()
        {
            Ui.Tap(global.gpsonoff, "gpsactive");
            Assert.True(global.gps_active);
            global.last_gps_coord = new EarthCoordinate(0, 0, 0);
            Until(() => IsStandInFix(global.last_gps_coord));
            Assert.True(IsStandInFix(form.ecentre));   // the map follows the fix

            int before = Placemarks();
            Ui.Tap(form.image_menu1, "graphic");
            Ui.Tap(form.Controls.Cast<Control>().Single(c => c is graphics_menu && c.Visible), "point", "button");
            Ui.Tap(global.gpsonoff, "gps");
            Until(() => Placemarks() == before + 1);
            KML.KMLplacemark point = global.kml.rootnode.nodes.OfType<KML.KMLplacemark>().Last();
            Assert.True(IsStandInFix(point.get_nodes()[0]));
            Assert.Null(global.pickob);
        }

        [Fact]
        public void AnNmeaGpsOnItsPortIsFollowedOnTheMapAndRecordsAPoint()
        {
            Ui.Answering(OpenPorts, Ports(SerialDevices.Gps, "NMEA"), NoPort(), NoPort());
            Assert.Equal(SerialDevices.Gps, global.gpscomport);
            Assert.Contains(SerialDevices.Gps, File.ReadAllText(GIS.config_file()));   // OK saves the ports
            RecordAGpsPoint();
        }

        [Fact]
        public void AGpsScriptKeepsPlayingAfterOk()
        {
            string script = Path.Combine(Path.GetTempPath(), "gisrecorder2script.txt");
            File.WriteAllLines(script, File.ReadAllLines(Path.Combine(SerialDevices.Dir, "gps.nmea")));
            Ui.Answering(OpenPorts, Ports("<GPS script>", "NMEA"), Ui.FileDialog(script), NoPort(), NoPort());
            Assert.True(global.gps_used.gps_is_active);
            RecordAGpsPoint();
        }

        [Fact]
        public void ALaserShotMakesAConstructionAndDuringAPointPickOnePlacemark()
        {
            // a laser that sends nothing: its reader stops and closes the port; the laser's own port then reads
            Ui.Answering(OpenPorts, Ports(null, "NMEA", SerialDevices.Silent, "Laser Ace"), NoPort(), NoPort());
            Until(() => !laserserialIO.port_open);
            Ui.Answering(OpenPorts, Ports(null, "NMEA", SerialDevices.Laser, "Laser Ace"), NoPort(), NoPort());
            Assert.Equal(LASER_type.laser_ace, global.laser_type);
            int constructions = global.konstructs.items.Count;
            Until(() => global.konstructs.items.Count > constructions);

            int before = Placemarks();
            Ui.Tap(form.image_menu1, "graphic");
            Ui.Tap(form.Controls.Cast<Control>().Single(c => c is graphics_menu && c.Visible), "point", "button");
            Until(() => global.pickob == null);
            Assert.Equal(before + 1, Placemarks());
            EarthCoordinate expected = laserserialIO.Add_bearing_offset(global.lastearthcoord, new polarec(laser_basic.hng, laser_basic.vng, laser_basic.dst));
            EarthCoordinate point = global.kml.rootnode.nodes.OfType<KML.KMLplacemark>().Last().get_nodes()[0];
            Assert.Equal(expected.lat, point.lat, 6);
            Assert.Equal(expected.lon, point.lon, 6);
            Assert.True(laser_basic.dst > 10);
        }

        [Fact]
        public void TheDepthSensorMakesAPlacemarkPerLineAfterOneOk()
        {
            // a sensor that sends nothing: its reader stops and closes the port; the sensor's own port then reads
            Ui.Answering(OpenPorts, Ports(null, "NMEA", null, "None", SerialDevices.Silent, "Depth sensor"), NoPort(), NoPort());
            Until(() => !sensorserialIO.port_open);
            string added = null;
            Ui.Answering(() =>
            {
                OpenPorts();
                Until(() => added != null && !Application.OpenForms.Cast<Form>().Any(f => f.Modal));
            }, Ports(null, "NMEA", null, "None", SerialDevices.Depth, "Depth sensor"), NoPort(), NoPort(), Ui.Message("OK", text => added = text));
            Assert.Equal(" Added new Placemark", added);
            KML.KMLplacemark placemark = global.kml.rootnode.nodes.OfType<KML.KMLplacemark>().Last();
            string depth = placemark.tag["name"].InnerText;
            Assert.Contains(depth, new[] { "1.400", "2.100", "3.700", "5.000" });
            Assert.Contains("<Data name=\"Depth\"><value>" + depth + "</value>", placemark.tag.OuterXml);

            // the watchdog, just after the port is read, keeps the port of a sensor that has sent a line since its last look
            sensor_depth sensor = (sensor_depth)typeof(global).GetField("sensor_used", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            FieldInfo port = typeof(sensorserialIO).GetField("comport", BindingFlags.NonPublic | BindingFlags.Static);
            object opened = port.GetValue(null);
            for (int i = 0; i < 20 && sensorserialIO.port_Bytestoread > 0; i++)
                typeof(sensorserialIO).GetMethod("readTimer_Timeout", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, EventArgs.Empty });
            Ui.Call(sensor, "PersistenceTimer_Timeout");
            Assert.Same(opened, port.GetValue(null));

            // a batch of CRLF lines: a short GPS line and a garbled reading come before the depth line
            global.sensor_close_open_port();
            Ui.SetField(sensor, "buf", "");
            Ui.Answering(() => sensor.ReadSerialChars(null, new ReadCharsEventArgs("$GPCHC,,,,,,,,,,,0*79\r\n" +
                "$D500, 500001,   14, 20:18, 04/02/15, 12, P, H, A, 87, M, ?.?*70\r\n$D500, 500001,   14, 20:19, 04/02/15, 12, P, H, A, 87, M, 2.1*77\r\n")), Ui.Message("OK"));
            Assert.Equal("2.100", global.kml.rootnode.nodes.OfType<KML.KMLplacemark>().Last().tag["name"].InnerText);
        }

        [Fact]
        public void ATopconGrs1IsSetUpAndGivesFixes()
        {
            Ui.Answering(OpenPorts, Ports(SerialDevices.Topcon, "Topcon GRS-1"), NoPort(), NoPort());
            // the type is applied after the port: the receiver is set up when the port opens again
            Ui.Answering(OpenPorts, Ports(SerialDevices.Topcon, "Topcon GRS-1"), NoPort(), NoPort());
            Assert.IsType<gps_topcon>(global.gps_used);
            // the receiver sends NMEA only once it has been set up and asked for it
            Ui.Tap(global.gpsonoff, "gpsactive");
            global.last_gps_coord = new EarthCoordinate(0, 0, 0);
            Until(() => IsStandInFix(global.last_gps_coord));
        }

        [Fact]
        public void ThePortsDialogOpensAgainAfterAnOkWithoutAGpsPort()
        {
            // the GPS-active button with no GPS applies the dialog's choices without showing it
            global.gpscomport = "";
            Ui.Answering(() => Ui.Tap(global.gpsonoff, "gpsactive"), NoPort());
            bool opened = false;
            Ui.Answering(OpenPorts, Ui.Dialog<toolbox_comms_ports>(f =>
            {
                opened = true;
                Ui.Call(f, "pictureBoxCancel_MouseUp", Ui.Field<PictureBox>(f, "pictureBoxCancel"), Ui.At(5, 5));
            }, null));
            Assert.True(opened);
        }
    }
}
