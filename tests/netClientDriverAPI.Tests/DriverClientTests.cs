/*
 * Drives the driver's WinForms front end through the shared Ui helper: each test gives an action
 * plus, in the order they are expected to appear, the dialogs and message boxes it raises and the
 * answer for each. The constructor clears DRVAPI's private static state and deletes every .ini
 * beside the test assembly, so each test starts as a first run on a new machine. Most tests call
 * FirstStart, which stores the created Form1 in the form field for later menu calls and for
 * Dispose. Results are read back through DRVAPI's static getters rather than from the screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Tests.Shared;
using Xunit;

namespace netClientDriverAPI.Tests
{
    public class DriverClientTests : IDisposable
    {
        /// <summary>
        /// Folder of the assembly that holds Form1; the driver's ini files and its debug log are
        /// looked for here.
        /// </summary>
        static readonly string Dir = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
        /// <summary>
        /// Stays null in tests that never build a Form1, which is why Dispose checks it.
        /// </summary>
        Form1 form;

        public DriverClientTests()
        {
            // a new machine: the driver has no settings yet
            NewProcess();
            // Clearing the state alone would let the next start reload the settings saved by an
            // earlier test.
            foreach (string ini in Directory.GetFiles(Dir, "*.ini")) File.Delete(ini);
        }

        /// <summary>The driver as a new start of the program finds it: nothing kept but its ini files.</summary>
        static void NewProcess()
        {
            ((Dictionary<string, string>)typeof(DRVAPI).GetField("state", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        public void Dispose()
        {
            if (form != null) form.Dispose();
        }

        /// <summary>The first start: select the driver and its port, then configure the receiver.</summary>
        void FirstStart(string type = "Rover Receiver")
        {
            // Answers the first-start chain in order: pick the instrument type, accept the port,
            // acknowledge one message, then accept the receiver and RTK settings.
            Ui.Answering(() => form = new Form1(),
                Ui.Dialog<SelectInstrument>(f => ((ComboBox)Ui.Find(f, "InstrumentTypeCombo")).SelectedItem = type, "OK_button"),
                Ui.Dialog<PortSettingsForm>(f => { }, "OK_button"),
                Ui.Message("OK"),
                Ui.Dialog<ReceiverSettingsForm>(f => { }, "OK_button"),
                Ui.Dialog<RTKSettingsForm>(f => { }, "OK_button"));
        }

        [Fact]
        public void FirstStartSelectsTheReceiverAndItsPortAndTheNextStartReconnectsToThem()
        {
            // the first start leaves the receiver's setup unfinished
            Ui.Answering(() => form = new Form1(),
                Ui.Dialog<SelectInstrument>(f => { }, "OK_button"),
                Ui.Dialog<PortSettingsForm>(f => { }, "OK_button"),
                Ui.Message("OK"),
                Ui.Dialog<ReceiverSettingsForm>(f => { }, "Cancel_button"));
            // Starting from NONE shows that the call itself wrote the rover type.
            DriverAPIInstrumentType type = DriverAPIInstrumentType.INST_TYPE_NONE;
            string manufacturer = "", model = "";
            Assert.Equal(ErrorID.ERR_OK, DRVAPI.GetSavedInstrumentDriver(ref type, ref manufacturer, ref model));
            Assert.Equal(DriverAPIInstrumentType.INST_TYPE_GPS_ROVER, type);
            Assert.True(File.Exists(Path.Combine(Dir, "driver.ini")));
            // Disposing the form and clearing the state while keeping driver.ini simulates a
            // restart of the program.
            form.Dispose();
            NewProcess();

            // Help > About after the start keeps an answer waiting, so a port dialog (unanswered) is closed, not left open
            string message = null;
            // On the second start no SelectInstrument or port dialog is expected; the Yes answers
            // the first prompt, the captured OK must read "Communication Established", and the
            // last OK answers the About box.
            Ui.Answering(() => { form = new Form1(); Ui.Call(form, "menuHelpAbout_Click"); },
                Ui.Message("Yes"), Ui.Message("OK", m => message = m), Ui.Message("OK"));
            Assert.Equal("Communication Established", message);
        }

        static void Pick(Form f, string combo, string item)
        {
            ((ComboBox)Ui.Find(f, combo)).SelectedItem = item;
        }

        static void Press(Form f, string button)
        {
            ((Button)Ui.Find(f, button)).PerformClick();
        }

        /// <summary>
        /// Pumps the message loop every 20 ms until the time is up, so timers and control updates
        /// on this thread can run; a plain Sleep would block them. Wait(1500) makes about 75
        /// passes.
        /// </summary>
        static void Wait(int ms)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; System.Threading.Thread.Sleep(20))
                Application.DoEvents();
        }

        [Fact]
        public void ConfiguresRtkOverAnNtripCasterAndPicksItsBase()
        {
            FirstStart();
            string identifier = null;
            // The buttons pressed inside RTKSettingsForm raise their own dialogs, so the chain
            // continues with the caster dialog, a name prompt, one message and the base dialog, in
            // that order.
            Ui.Answering(() => Ui.Call(form, "menuFileConfigureInstrument_Click"),
                Ui.Dialog<ReceiverSettingsForm>(f => { }, "OK_button"),
                Ui.Dialog<RTKSettingsForm>(f =>
                {
                    Pick(f, "RTKDevice_comboBox", "Internal Modem");
                    Pick(f, "RTKNetwork_comboBox", "NTRIP");
                    Press(f, "RTKNetworkConfig_button");
                    Press(f, "BaseIDConfig_button");
                }, "OK_button"),
                Ui.Dialog<ConfigureNTRIPBroadcaster>(f =>
                {
                    // Add is pressed before the fields are filled; the caster's name comes from
                    // the PromptWithEdit answered next ("Caster A").
                    Press(f, "Add_button");
                    Ui.Find(f, "HostNameIP_edit").Text = "localhost";
                    Ui.Find(f, "HostPort_edit").Text = "2101";
                    Ui.Find(f, "Username_edit").Text = "surveyor";
                }, "OK_button"),
                Ui.Dialog<PromptWithEdit>(f => Ui.Find(f, "Entry_edit").Text = "Caster A", "OK_button"),
                Ui.Message("OK"),
                Ui.Dialog<ConfigureNTRIPBase>(f =>
                {
                    ((ComboBox)Ui.Find(f, "Mountpoint_comboBox")).SelectedIndex = 1;
                    // Read while the dialog is still open, after the mountpoint at index 1 has
                    // been selected.
                    identifier = Ui.Find(f, "Identifier_edit").Text;
                }, "OK_button"));

            // The identifier is expected to be the caster name, a space and the chosen mountpoint.
            Assert.Equal("Caster A CASTERA02", identifier);
            string value = "", port = "";
            DRVAPI.GetCurrentRTKNetworkBase(ref value);
            Assert.Equal("CASTERA02", value);
            // The same value variable is reused, here for the host.
            DRVAPI.GetNTRIPCasterHostAndPort(ref value, ref port);
            Assert.Equal("localhost:2101", value + ":" + port);
            DRVAPI.GetCurrentRTKNetworkType(ref value);
            Assert.Equal("NTRIP", value);
        }

        [Fact]
        public void ConfiguresTheRadioTheModemAndTheDataCollectorOutput()
        {
            FirstStart();
            Ui.Answering(() => Ui.Call(form, "menuFileConfigureInstrument_Click"),
                Ui.Dialog<ReceiverSettingsForm>(f => { }, "OK_button"),
                Ui.Dialog<RTKSettingsForm>(f =>
                {
                    // Each device is picked and then configured in turn, so the three answers
                    // below follow this order: radio, modem, data collector internet.
                    foreach (string device in new[] { "Internal Radio", "Internal Modem", "Data collector internet" })
                    {
                        Pick(f, "RTKDevice_comboBox", device);
                        Press(f, "RTKDeviceConfig_button");
                    }
                }, "OK_button"),
                Ui.Dialog<ConfigureRadio>(f => Pick(f, "Squelch_comboBox", "High"), "OK_button"),
                Ui.Dialog<ConfigureModem>(f => Ui.Find(f, "APNServer_edit").Text = "apn.internal", "OK_button"),
                Ui.Dialog<ConfigureDCInternet>(f => ((ComboBox)Ui.Find(f, "DCOutputPort_comboBox")).SelectedIndex = 1, "OK_button"));
            string value = "", other = "";
            DRVAPI.GetCurrentRadioSquelch(ref value);
            Assert.Equal("High", value);
            DRVAPI.GetModemAPNServer(ref value);
            Assert.Equal("apn.internal", value);
            // Only the second out value is checked; index 1 of the output port list is expected to
            // be COM2.
            DRVAPI.GetCurrentDCRadioOrModemRTKOutputPort(ref value, ref other);
            Assert.Equal("COM2", other);
            // The current device is the last one picked in the loop.
            DRVAPI.GetCurrentRadioOrModem(ref value);
            Assert.Equal("Data collector internet", value);
        }

        [Fact]
        public void AddsRenamesAndDeletesNtripCasters()
        {
            // No Form1 here: the driver is started directly so the caster dialog can be opened on
            // its own.
            DRVAPI.Startup(Dir, Dir, true, null);
            // Two Adds take the names A and B, Edit takes C, and deleting A is confirmed with Yes;
            // the test expects only C to remain even though the dialog closes with Cancel, so each
            // change is expected to reach the driver at once.
            Ui.Answering(() => new ConfigureNTRIPBroadcaster().ShowDialog(),
                Ui.Dialog<ConfigureNTRIPBroadcaster>(f =>
                {
                    Press(f, "Add_button");
                    Press(f, "Add_button");
                    Press(f, "Edit_button");
                    Pick(f, "Name_comboBox", "A");
                    Press(f, "Delete_button");
                }, "Cancel_button"),
                Ui.Dialog<PromptWithEdit>(f => Ui.Find(f, "Entry_edit").Text = "A", "OK_button"),
                Ui.Dialog<PromptWithEdit>(f => Ui.Find(f, "Entry_edit").Text = "B", "OK_button"),
                Ui.Dialog<PromptWithEdit>(f => Ui.Find(f, "Entry_edit").Text = "C", "OK_button"),
                Ui.Message("Yes"));
            string casters = "";
            DRVAPI.GetNTRIPCasters(ref casters);
            Assert.Equal("C", casters);
        }

        [Fact]
        public void AveragesTheBasePositionAndRefusesABadBroadcastId()
        {
            string refused = null, done = null;
            // A Base Receiver start adds a Yes prompt after the RTK settings, which leads to the
            // BasePosition dialog.
            Ui.Answering(() => form = new Form1(),
                Ui.Dialog<SelectInstrument>(f => Pick(f, "InstrumentTypeCombo", "Base Receiver"), "OK_button"),
                Ui.Dialog<PortSettingsForm>(f => { }, "OK_button"),
                Ui.Message("OK"),
                Ui.Dialog<ReceiverSettingsForm>(f => { }, "OK_button"),
                Ui.Dialog<RTKSettingsForm>(f => { }, "OK_button"),
                Ui.Message("Yes"),
                Ui.Dialog<BasePosition>(f =>
                {
                    Ui.Find(f, "NumberOfReadings_edit").Text = "3";
                    Press(f, "TakeReadings_button");
                    // "abc" is refused on Set, giving the first message below, which must mention
                    // the range 0 to 4095.
                    Ui.Find(f, "BroadcastID_edit").Text = "abc";
                    Press(f, "SetBasePosition_button");
                    Ui.Find(f, "NumberOfReadings_edit").Text = "ten";
                    Press(f, "TakeReadings_button");   // refused; the earlier average is kept
                    Ui.Find(f, "BroadcastID_edit").Text = "12";
                    Press(f, "SetBasePosition_button");
                }, null),
                Ui.Message("OK", m => refused = m),
                Ui.Message("OK", m => done = m));
            Assert.Contains("0 to 4095", refused);
            Assert.Equal("Set base position successfully!", done);
            string id = "";
            DRVAPI.GetGPSBaseBroadcastID(ref id);
            Assert.Equal("12", id);
        }

        [Fact]
        public void GetsPositionsByPollingAndByStreamAndSendsOneBack()
        {
            FirstStart();
            // Shown modeless, so Wait must pump messages for the polling and streaming updates to
            // reach its text boxes.
            var ports = new GPS_Ports_Form();
            ports.Show();
            Press(ports, "PollingButton");
            Wait(1500);
            string polled = Ui.Find(ports, "LatitudeText").Text;
            Assert.NotEqual("", polled);
            // The shown time is parsed with the current culture and must fall on today's date.
            Assert.Equal(DateTime.Today, DateTime.Parse(Ui.Find(ports, "TimeText").Text).Date);
            Press(ports, "button1");   // Send Position (QuickStart)
            // Polling is pressed again before the stream is started.
            Press(ports, "PollingButton");
            Press(ports, "StartStreamButton");
            Wait(1500);
            Assert.Equal("Stop Stream", Ui.Find(ports, "StartStreamButton").Text);
            Assert.NotEqual("", Ui.Find(ports, "SatellitesText").Text);
            Press(ports, "StartStreamButton");
            Assert.Equal("Start Stream", Ui.Find(ports, "StartStreamButton").Text);
            ports.Dispose();
        }

        [Fact]
        public void ShowsTheSatelliteTable()
        {
            FirstStart();
            var shown = new List<ListViewItem>();
            Ui.Answering(() => Ui.Call(form, "menuFileSatelliteTable_Click"), Ui.Dialog<SatelliteTable>(f =>
            {
                // Runs inside the modal dialog, giving its list time to fill before the items are
                // copied; setting DialogResult then closes it.
                Wait(300);
                shown.AddRange(((ListView)Ui.Find(f, "SatInfo_listView")).Items.Cast<ListViewItem>());
                f.DialogResult = DialogResult.OK;
            }, null));
            // Nine satellites are expected, each with azimuth and elevation in range.
            Assert.Equal(9, shown.Count);
            foreach (ListViewItem sat in shown)
            {
                Assert.InRange(int.Parse(sat.SubItems[2].Text), 0, 359);              // azimuth, degrees
                Assert.InRange(int.Parse(sat.SubItems[3].Text.Split(' ')[0]), 0, 90);  // elevation, degrees, then rising/setting
            }
        }

        [Fact]
        public void SendsACommandAndShowsTheReply()
        {
            FirstStart();
            string reply = null;
            Ui.Answering(() => Ui.Call(form, "menuItemSendCommand_Click"), Ui.Dialog<SendCommand>(f =>
            {
                Ui.Find(f, "SendCombo").Text = "$PVER";
                // button1 sends the typed command, and the reply is read while the dialog is still
                // open.
                Press(f, "button1");
                reply = Ui.Find(f, "ResponseTextBox").Text;
                f.DialogResult = DialogResult.OK;
            }, null));
            Assert.Contains("$ACK,$PVER", reply);
        }

        [Fact]
        public void OffersGpsUtilitiesAndTellsTheDriverVersion()
        {
            FirstStart();
            bool simulation = false;
            Ui.Answering(() => Ui.Call(form, "menuItemGPSUtilities_Click"), Ui.Dialog<GPSUtilities>(f =>
            {
                // Read through Ui.Field while the dialog is open; the simulation button must be
                // visible.
                simulation = Ui.Field<Button>(f, "GPSSimulationBtn").Visible;
                f.DialogResult = DialogResult.OK;
            }, null));
            Assert.True(simulation);
            string about = null;
            Ui.Answering(() => Ui.Call(form, "menuHelpAbout_Click"), Ui.Message("OK", m => about = m));
            Assert.Equal("Using DriverAPI version: 1.0", about);
        }

        [Fact]
        public void LogsToTheDebugFileUntilStopped()
        {
            FirstStart();
            string log = Path.Combine(Dir, "DriverAPI_debug.log");
            // Deleted first, so ReadAllLines below works only if logging creates the file again.
            File.Delete(log);
            Ui.Answering(() => Ui.Call(form, "DebugToMonitor_Click"), Ui.Message("OK"));
            // Opening the satellite table gives the driver traffic to log.
            Ui.Answering(() => Ui.Call(form, "menuFileSatelliteTable_Click"),
                Ui.Dialog<SatelliteTable>(f => f.DialogResult = DialogResult.OK, null));
            Ui.Answering(() => Ui.Call(form, "StopDebugLog_Click"), Ui.Message("OK"));
            // Line count once logging is stopped; the About box and the communication call that
            // follow must add no lines.
            int lines = File.ReadAllLines(log).Length;
            Ui.Answering(() => Ui.Call(form, "menuHelpAbout_Click"), Ui.Message("OK"));
            DRVAPI.GuaranteeInstrumentCommunication(null);
            Assert.Equal(lines, File.ReadAllLines(log).Length);
            Assert.StartsWith("DEBUG:", File.ReadAllLines(log)[0]);
        }

        [Fact]
        public void ExitShutsTheDriverDown()
        {
            FirstStart();
            // Exit must dispose the form and shut the driver down, so a later communication call
            // no longer returns ERR_OK.
            Ui.Call(form, "menuFileExit_Click");
            Assert.True(form.IsDisposed);
            Assert.NotEqual(ErrorID.ERR_OK, DRVAPI.GuaranteeInstrumentCommunication(null));
        }
    }
}
