using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Tests.Shared;
using Xunit;

namespace netClientDriverAPI.Tests
{
    public class DriverClientTests : IDisposable
    {
        static readonly string Dir = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
        Form1 form;

        public DriverClientTests()
        {
            // a new machine: the driver has no settings yet
            ((Dictionary<string, string>)typeof(DRVAPI).GetField("state", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            foreach (string ini in Directory.GetFiles(Dir, "*.ini")) File.Delete(ini);
        }

        public void Dispose()
        {
            if (form != null) form.Dispose();
        }

        /// <summary>The first start: select the driver and its port, then configure the receiver.</summary>
        void FirstStart(string type = "Rover Receiver")
        {
            Ui.Answering(() => form = new Form1(),
                Ui.Dialog<SelectInstrument>(f => ((ComboBox)Ui.Find(f, "InstrumentTypeCombo")).SelectedItem = type, "OK_button"),
                Ui.Dialog<PortSettingsForm>(f => { }, "OK_button"),
                Ui.Message("OK"),
                Ui.Dialog<ReceiverSettingsForm>(f => { }, "OK_button"),
                Ui.Dialog<RTKSettingsForm>(f => { }, "OK_button"));
        }

        [Fact]
        public void FirstStartSelectsAndConfiguresTheReceiverAndTheNextStartReconnects()
        {
            FirstStart();
            DriverAPIInstrumentType type = DriverAPIInstrumentType.INST_TYPE_NONE;
            string manufacturer = "", model = "";
            Assert.Equal(ErrorID.ERR_OK, DRVAPI.GetSavedInstrumentDriver(ref type, ref manufacturer, ref model));
            Assert.Equal(DriverAPIInstrumentType.INST_TYPE_GPS_ROVER, type);
            Assert.True(File.Exists(Path.Combine(Dir, "driver.ini")));
            form.Dispose();

            string message = null;
            Ui.Answering(() => form = new Form1(), Ui.Message("Yes"), Ui.Message("OK", m => message = m));
            Assert.Equal("Communication Established", message);
        }
    }
}
