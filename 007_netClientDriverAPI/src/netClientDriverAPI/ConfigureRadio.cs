/*
 * Shows a radio configuration dialog that reads each setting from DRVAPI when the form is
 * constructed and writes the edited values back when OK is clicked. Populate calls one Populate*
 * method per setting. Each method asks the driver for the allowed options or the current value,
 * records in an m_has_* flag whether that query returned ERR_OK, and enables or disables the
 * matching controls from that flag. The GetAndApply* methods check the same flags, so a setting is
 * only sent back if it was readable at the last Populate. Changing the mode sends it to the driver
 * at once and, if the mode actually changed, reruns Populate to rebuild every control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace netClientDriverAPI
{
    /// <summary>
    /// Modal settings form. The OK and Cancel buttons carry DialogResult values, so clicking either
    /// one closes a dialog shown with ShowDialog once its Click handler returns, and reports which
    /// button was pressed.
    /// </summary>
    public class ConfigureRadio : System.Windows.Forms.Form
    {
        private IContainer components = null;

        /// <summary>
        /// Releases the designer container when disposing. The child controls live in Controls and
        /// are disposed by the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
#region Windows Form Designer generated code

        /// <summary>
        /// Designer-created controls. Each setting has a label and an input, and its Populate*
        /// method enables or disables both together. The two top labels only show read-only status
        /// text.
        /// </summary>
        private MainMenu mainMenu1;
        private Label PowerStatus_text;
        private Label RadioFW_text;
        private Label Mode_label;
        private ComboBox Mode_comboBox;
        private Button OK_button;
        private Button Cancel_button;
        private ComboBox Location_comboBox;
        private Label Location_label;
        private ComboBox Protocol_comboBox;
        private Label Protocol_label;
        private ComboBox Modulation_comboBox;
        private Label Modulation_label;
        private ComboBox ChannelSpacing_comboBox;
        private Label ChannelSpacing_label;
        private ComboBox Squelch_comboBox;
        private Label Squelch_label;
        private ComboBox OverTheAirBaud_comboBox;
        private Label OverTheAirBaud_label;
        private ComboBox Power_comboBox;
        private Label Power_label;
        private Label BaseSN_label;
        private TextBox BaseSN_edit;
        private ComboBox PowerManagement_comboBox;
        private Label PowerManagement_label;
        private ComboBox StationAddress_comboBox;
        private Label StationAddress_label;
        private ComboBox RemoteAddress_comboBox;
        private Label RemoteAddress_label;
        private ComboBox Channel_comboBox;
        private Label Channel_label;
        private TextBox Frequency_edit;
        private Label Frequency_label;
        private TextBox NetworkID_edit;
        private Label NetworkID_label;
        private CheckBox FEC_toggle;
        private CheckBox Scrambling_toggle;

        /// <summary>
        /// Builds the layout in code. Labels sit at x=4 and inputs at x=110, one row every 25
        /// pixels starting with Mode at y=52 (Location at 77, Protocol at 102, and so on), with the
        /// buttons at y=478. Right-anchored inputs stretch when the form widens. The client area is
        /// only 285 pixels high while the content reaches y=498, so AutoScroll supplies a scroll
        /// bar. Base SN sits at y=402, below Network ID, although its controls are declared
        /// earlier.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.PowerStatus_text = new Label();
            this.RadioFW_text = new Label();
            this.Mode_label = new Label();
            this.Mode_comboBox = new ComboBox();
            this.OK_button = new Button();
            this.Cancel_button = new Button();
            this.Location_comboBox = new ComboBox();
            this.Location_label = new Label();
            this.Protocol_comboBox = new ComboBox();
            this.Protocol_label = new Label();
            this.Modulation_comboBox = new ComboBox();
            this.Modulation_label = new Label();
            this.ChannelSpacing_comboBox = new ComboBox();
            this.ChannelSpacing_label = new Label();
            this.Squelch_comboBox = new ComboBox();
            this.Squelch_label = new Label();
            this.OverTheAirBaud_comboBox = new ComboBox();
            this.OverTheAirBaud_label = new Label();
            this.Power_comboBox = new ComboBox();
            this.Power_label = new Label();
            this.BaseSN_label = new Label();
            this.BaseSN_edit = new TextBox();
            this.PowerManagement_comboBox = new ComboBox();
            this.PowerManagement_label = new Label();
            this.StationAddress_comboBox = new ComboBox();
            this.StationAddress_label = new Label();
            this.RemoteAddress_comboBox = new ComboBox();
            this.RemoteAddress_label = new Label();
            this.Channel_comboBox = new ComboBox();
            this.Channel_label = new Label();
            this.Frequency_edit = new TextBox();
            this.Frequency_label = new Label();
            this.NetworkID_edit = new TextBox();
            this.NetworkID_label = new Label();
            this.FEC_toggle = new CheckBox();
            this.Scrambling_toggle = new CheckBox();

            this.SuspendLayout();
            //
            // PowerStatus_text
            //
            this.PowerStatus_text.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.PowerStatus_text.Location = new Point(4, 4);
            this.PowerStatus_text.Name = "PowerStatus_text";
            this.PowerStatus_text.Size = new Size(216, 20);
            this.PowerStatus_text.Text = "Power Status:";
            //
            // RadioFW_text
            //
            this.RadioFW_text.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.RadioFW_text.Location = new Point(4, 28);
            this.RadioFW_text.Name = "RadioFW_text";
            this.RadioFW_text.Size = new Size(216, 20);
            this.RadioFW_text.Text = "Firmware:";
            //
            // Mode_label
            //
            this.Mode_label.Location = new Point(4, 53);
            this.Mode_label.Name = "Mode_label";
            this.Mode_label.Size = new Size(101, 20);
            this.Mode_label.Text = "Mode:";
            //
            // Mode_comboBox
            //
            this.Mode_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.Mode_comboBox.Location = new Point(110, 52);
            this.Mode_comboBox.Name = "Mode_comboBox";
            this.Mode_comboBox.Size = new Size(110, 22);
            this.Mode_comboBox.TabIndex = 3;
            this.Mode_comboBox.SelectedIndexChanged += new EventHandler(this.Mode_comboBox_SelectedIndexChanged);
            //
            // OK_button
            //
            this.OK_button.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.OK_button.DialogResult = DialogResult.OK;
            this.OK_button.Location = new Point(10, 478);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new Size(80, 20);
            this.OK_button.TabIndex = 4;
            this.OK_button.Text = "OK";
            this.OK_button.Click += new EventHandler(this.OK_button_Click);
            //
            // Cancel_button
            //
            this.Cancel_button.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.Cancel_button.DialogResult = DialogResult.Cancel;
            this.Cancel_button.Location = new Point(140, 478);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new Size(80, 20);
            this.Cancel_button.TabIndex = 5;
            this.Cancel_button.Text = "Cancel";
            this.Cancel_button.Click += new EventHandler(this.Cancel_button_Click);
            //
            // Location_comboBox
            //
            this.Location_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.Location_comboBox.Location = new Point(110, 77);
            this.Location_comboBox.Name = "Location_comboBox";
            this.Location_comboBox.Size = new Size(110, 22);
            this.Location_comboBox.TabIndex = 10;
            //
            // Location_label
            //
            this.Location_label.Location = new Point(4, 78);
            this.Location_label.Name = "Location_label";
            this.Location_label.Size = new Size(101, 20);
            this.Location_label.Text = "Location:";
            //
            // Protocol_comboBox
            //
            this.Protocol_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.Protocol_comboBox.Location = new Point(110, 102);
            this.Protocol_comboBox.Name = "Protocol_comboBox";
            this.Protocol_comboBox.Size = new Size(110, 22);
            this.Protocol_comboBox.TabIndex = 13;
            //
            // Protocol_label
            //
            this.Protocol_label.Location = new Point(4, 103);
            this.Protocol_label.Name = "Protocol_label";
            this.Protocol_label.Size = new Size(101, 20);
            this.Protocol_label.Text = "Protocol:";
            //
            // Modulation_comboBox
            //
            this.Modulation_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.Modulation_comboBox.Location = new Point(110, 127);
            this.Modulation_comboBox.Name = "Modulation_comboBox";
            this.Modulation_comboBox.Size = new Size(110, 22);
            this.Modulation_comboBox.TabIndex = 16;
            //
            // Modulation_label
            //
            this.Modulation_label.Location = new Point(4, 128);
            this.Modulation_label.Name = "Modulation_label";
            this.Modulation_label.Size = new Size(101, 20);
            this.Modulation_label.Text = "Modulation:";
            //
            // ChannelSpacing_comboBox
            //
            this.ChannelSpacing_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.ChannelSpacing_comboBox.Location = new Point(110, 152);
            this.ChannelSpacing_comboBox.Name = "ChannelSpacing_comboBox";
            this.ChannelSpacing_comboBox.Size = new Size(110, 22);
            this.ChannelSpacing_comboBox.TabIndex = 19;
            //
            // ChannelSpacing_label
            //
            this.ChannelSpacing_label.Location = new Point(4, 153);
            this.ChannelSpacing_label.Name = "ChannelSpacing_label";
            this.ChannelSpacing_label.Size = new Size(101, 20);
            this.ChannelSpacing_label.Text = "Channel Spacing:";
            //
            // Squelch_comboBox
            //
            this.Squelch_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.Squelch_comboBox.Location = new Point(110, 177);
            this.Squelch_comboBox.Name = "Squelch_comboBox";
            this.Squelch_comboBox.Size = new Size(110, 22);
            this.Squelch_comboBox.TabIndex = 22;
            //
            // Squelch_label
            //
            this.Squelch_label.Location = new Point(4, 178);
            this.Squelch_label.Name = "Squelch_label";
            this.Squelch_label.Size = new Size(101, 20);
            this.Squelch_label.Text = "Squelch:";
            //
            // OverTheAirBaud_comboBox
            //
            this.OverTheAirBaud_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.OverTheAirBaud_comboBox.Location = new Point(110, 202);
            this.OverTheAirBaud_comboBox.Name = "OverTheAirBaud_comboBox";
            this.OverTheAirBaud_comboBox.Size = new Size(110, 22);
            this.OverTheAirBaud_comboBox.TabIndex = 25;
            //
            // OverTheAirBaud_label
            //
            this.OverTheAirBaud_label.Location = new Point(4, 203);
            this.OverTheAirBaud_label.Name = "OverTheAirBaud_label";
            this.OverTheAirBaud_label.Size = new Size(101, 20);
            this.OverTheAirBaud_label.Text = "Over Air Baud:";
            //
            // Power_comboBox
            //
            this.Power_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.Power_comboBox.Location = new Point(110, 227);
            this.Power_comboBox.Name = "Power_comboBox";
            this.Power_comboBox.Size = new Size(110, 22);
            this.Power_comboBox.TabIndex = 28;
            //
            // Power_label
            //
            this.Power_label.Location = new Point(4, 228);
            this.Power_label.Name = "Power_label";
            this.Power_label.Size = new Size(101, 20);
            this.Power_label.Text = "Power:";
            //
            // BaseSN_label
            //
            this.BaseSN_label.Location = new Point(4, 403);
            this.BaseSN_label.Name = "BaseSN_label";
            this.BaseSN_label.Size = new Size(101, 20);
            this.BaseSN_label.Text = "Base SN:";
            //
            // BaseSN_edit
            //
            this.BaseSN_edit.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.BaseSN_edit.Location = new Point(110, 402);
            this.BaseSN_edit.Name = "BaseSN_edit";
            this.BaseSN_edit.Size = new Size(110, 21);
            this.BaseSN_edit.TabIndex = 41;
            //
            // PowerManagement_comboBox
            //
            this.PowerManagement_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.PowerManagement_comboBox.Location = new Point(110, 252);
            this.PowerManagement_comboBox.Name = "PowerManagement_comboBox";
            this.PowerManagement_comboBox.Size = new Size(110, 22);
            this.PowerManagement_comboBox.TabIndex = 43;
            //
            // PowerManagement_label
            //
            this.PowerManagement_label.Location = new Point(4, 253);
            this.PowerManagement_label.Name = "PowerManagement_label";
            this.PowerManagement_label.Size = new Size(101, 20);
            this.PowerManagement_label.Text = "Power Mgt:";
            //
            // StationAddress_comboBox
            //
            this.StationAddress_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.StationAddress_comboBox.Location = new Point(110, 277);
            this.StationAddress_comboBox.Name = "StationAddress_comboBox";
            this.StationAddress_comboBox.Size = new Size(110, 22);
            this.StationAddress_comboBox.TabIndex = 46;
            //
            // StationAddress_label
            //
            this.StationAddress_label.Location = new Point(4, 278);
            this.StationAddress_label.Name = "StationAddress_label";
            this.StationAddress_label.Size = new Size(101, 20);
            this.StationAddress_label.Text = "Station Address:";
            //
            // RemoteAddress_comboBox
            //
            this.RemoteAddress_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.RemoteAddress_comboBox.Location = new Point(110, 302);
            this.RemoteAddress_comboBox.Name = "RemoteAddress_comboBox";
            this.RemoteAddress_comboBox.Size = new Size(110, 22);
            this.RemoteAddress_comboBox.TabIndex = 49;
            //
            // RemoteAddress_label
            //
            this.RemoteAddress_label.Location = new Point(4, 303);
            this.RemoteAddress_label.Name = "RemoteAddress_label";
            this.RemoteAddress_label.Size = new Size(101, 20);
            this.RemoteAddress_label.Text = "Remote Address:";
            //
            // Channel_comboBox
            //
            this.Channel_comboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.Channel_comboBox.Location = new Point(110, 327);
            this.Channel_comboBox.Name = "Channel_comboBox";
            this.Channel_comboBox.Size = new Size(110, 22);
            this.Channel_comboBox.TabIndex = 52;
            //
            // Channel_label
            //
            this.Channel_label.Location = new Point(4, 328);
            this.Channel_label.Name = "Channel_label";
            this.Channel_label.Size = new Size(101, 20);
            this.Channel_label.Text = "Channel:";
            //
            // Frequency_edit
            //
            this.Frequency_edit.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.Frequency_edit.Location = new Point(110, 352);
            this.Frequency_edit.Name = "Frequency_edit";
            this.Frequency_edit.Size = new Size(110, 21);
            this.Frequency_edit.TabIndex = 55;
            //
            // Frequency_label
            //
            this.Frequency_label.Location = new Point(4, 353);
            this.Frequency_label.Name = "Frequency_label";
            this.Frequency_label.Size = new Size(101, 20);
            this.Frequency_label.Text = "Frequency:";
            //
            // NetworkID_edit
            //
            this.NetworkID_edit.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.NetworkID_edit.Location = new Point(110, 377);
            this.NetworkID_edit.Name = "NetworkID_edit";
            this.NetworkID_edit.Size = new Size(110, 21);
            this.NetworkID_edit.TabIndex = 58;
            //
            // NetworkID_label
            //
            this.NetworkID_label.Location = new Point(4, 378);
            this.NetworkID_label.Name = "NetworkID_label";
            this.NetworkID_label.Size = new Size(101, 20);
            this.NetworkID_label.Text = "Network ID:";
            //
            // FEC_toggle
            //
            this.FEC_toggle.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.FEC_toggle.Location = new Point(4, 428);
            this.FEC_toggle.Name = "FEC_toggle";
            this.FEC_toggle.Size = new Size(216, 20);
            this.FEC_toggle.TabIndex = 60;
            this.FEC_toggle.Text = "Forward Error Correction";
            //
            // Scrambling_toggle
            //
            this.Scrambling_toggle.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            this.Scrambling_toggle.Location = new Point(4, 453);
            this.Scrambling_toggle.Name = "Scrambling_toggle";
            this.Scrambling_toggle.Size = new Size(216, 20);
            this.Scrambling_toggle.TabIndex = 61;
            this.Scrambling_toggle.Text = "Scrambling";
            //
            // ConfigureRadio
            //
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(240, 285);
            this.Controls.Add(this.Scrambling_toggle);
            this.Controls.Add(this.FEC_toggle);
            this.Controls.Add(this.NetworkID_edit);
            this.Controls.Add(this.NetworkID_label);
            this.Controls.Add(this.Frequency_edit);
            this.Controls.Add(this.Frequency_label);
            this.Controls.Add(this.Channel_comboBox);
            this.Controls.Add(this.Channel_label);
            this.Controls.Add(this.RemoteAddress_comboBox);
            this.Controls.Add(this.RemoteAddress_label);
            this.Controls.Add(this.StationAddress_comboBox);
            this.Controls.Add(this.StationAddress_label);
            this.Controls.Add(this.PowerManagement_comboBox);
            this.Controls.Add(this.PowerManagement_label);
            this.Controls.Add(this.BaseSN_edit);
            this.Controls.Add(this.BaseSN_label);
            this.Controls.Add(this.Power_comboBox);
            this.Controls.Add(this.Power_label);
            this.Controls.Add(this.OverTheAirBaud_comboBox);
            this.Controls.Add(this.OverTheAirBaud_label);
            this.Controls.Add(this.Squelch_comboBox);
            this.Controls.Add(this.Squelch_label);
            this.Controls.Add(this.ChannelSpacing_comboBox);
            this.Controls.Add(this.ChannelSpacing_label);
            this.Controls.Add(this.Modulation_comboBox);
            this.Controls.Add(this.Modulation_label);
            this.Controls.Add(this.Protocol_comboBox);
            this.Controls.Add(this.Protocol_label);
            this.Controls.Add(this.Location_comboBox);
            this.Controls.Add(this.Location_label);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.Mode_comboBox);
            this.Controls.Add(this.Mode_label);
            this.Controls.Add(this.RadioFW_text);
            this.Controls.Add(this.PowerStatus_text);
            this.KeyPreview = true;
            this.Menu = this.mainMenu1;
            this.Name = ("ConfigureRadio");
            this.Text = ("ConfigureRadio");
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Capability flags, one per setting, each set by its Populate* method to whether the
        /// driver read returned ERR_OK. They decide whether the controls are enabled and whether
        /// the matching GetAndApply* method sends anything, so a setting that failed to read is
        /// never written. Every call to Populate reruns each read and overwrites them all.
        /// </summary>
        bool m_has_power_status = false;
        bool m_has_firmware = false;
        bool m_has_mode = false;
        bool m_has_location = false;
        bool m_has_protocol = false;
        bool m_has_modulation = false;
        bool m_has_channel_spacing = false;
        bool m_has_squelch = false;
        bool m_has_ota_baud = false;
        bool m_has_power = false;
        bool m_has_power_management = false;
        bool m_has_station_address = false;
        bool m_has_remote_address = false;
        bool m_has_channel = false;
        bool m_has_frequency = false;
        bool m_has_network_id = false;
        bool m_has_base_sn = false;
        bool m_has_fec = false;
        bool m_has_scrambling = false;

        /// <summary>
        /// Set while the mode combo is being reloaded so its selection events are ignored.
        /// </summary>
        bool m_loading_mode = false;

        /// <summary>
        /// The controls must exist before Populate runs, because every Populate* method writes to
        /// them.
        /// </summary>
        public ConfigureRadio()
        {
            InitializeComponent();
            Populate();
        }

        /// <summary>
        /// Refreshes every control from the driver in a fixed order, starting with mode. It is also
        /// called from the mode handler, where it discards any unsaved edits in the other controls,
        /// because each combo is cleared and reloaded and each text box and check box is
        /// overwritten.
        /// </summary>
        private void Populate()
        {
            PopulatePowerStatus();
            PopulateFirmware();
            PopulateMode();
            PopulateLocation();
            PopulateProtocol();
            PopulateModulation();
            PopulateChannelSpacing();
            PopulateSquelch();
            PopulateOverTheAirBaud();
            PopulatePower();
            PopulatePowerManagement();
            PopulateStationAddress();
            PopulateRemoteAddress();
            PopulateChannel();
            PopulateFrequency();
            PopulateNetworkID();
            PopulateBaseSN();
            PopulateForwardErrorCorrection();
            PopulateScrambling();
        }

        /// <summary>
        /// On failure the status label is greyed out and shows n/a instead of the driver text.
        /// </summary>
        private void PopulatePowerStatus()
        {
            string ps = string.Empty;
            m_has_power_status = (ErrorID.ERR_OK == DRVAPI.GetRadioPowerStatus(ref ps));
            PowerStatus_text.Enabled = m_has_power_status;
            PowerStatus_text.Text = "Power Status: " + ((m_has_power_status) ? ps : "n/a");
        }

        /// <summary>
        /// Same pattern as the power status line, applied to the firmware version string.
        /// </summary>
        private void PopulateFirmware()
        {
            string fw = string.Empty;
            m_has_firmware = (ErrorID.ERR_OK == DRVAPI.GetRadioFirmwareVersion(ref fw));
            RadioFW_text.Enabled = m_has_firmware;
            RadioFW_text.Text = "Firmware: " + ((m_has_firmware) ? fw : "n/a");
        }

        /// <summary>
        /// m_loading_mode is raised around the Clear and LoadCombo calls because changing the items
        /// or the selection can raise SelectedIndexChanged. Without the guard, the handler would
        /// push a mode to the driver and call Populate again from inside Populate. The finally
        /// block lowers the flag even if a driver or combo call throws, so later user selections
        /// still reach the handler.
        /// </summary>
        private void PopulateMode()
        {
            string modes = string.Empty;
            m_has_mode = (ErrorID.ERR_OK == DRVAPI.GetRadioModes(ref modes));
            Mode_label.Enabled = m_has_mode;
            Mode_comboBox.Enabled = m_has_mode;
            m_loading_mode = true;
            try
            {
                Mode_comboBox.Items.Clear();
                if (m_has_mode)
                {
                    string cur = string.Empty;
                    // The result code of this current-mode read is not checked; LoadCombo receives
                    // whatever the call leaves in cur.
                    DRVAPI.GetCurrentRadioMode(ref cur);
                    Utilities.LoadCombo(modes, ref Mode_comboBox, cur);
                }
            }
            finally
            {
                m_loading_mode = false;
            }
        }

        /// <summary>
        /// Same shape as PopulateMode but without the guard. Only the mode combo has a
        /// SelectedIndexChanged handler, so reloading this list triggers nothing. When the options
        /// query fails, the list stays empty and disabled.
        /// </summary>
        private void PopulateLocation()
        {
            string locs = string.Empty;
            m_has_location = (ErrorID.ERR_OK == DRVAPI.GetRadioLocations(ref locs));
            Location_label.Enabled = m_has_location;
            Location_comboBox.Enabled = m_has_location;
            Location_comboBox.Items.Clear();
            if (m_has_location)
            {
                string cur = string.Empty;
                DRVAPI.GetCurrentRadioLocation(ref cur);
                Utilities.LoadCombo(locs, ref Location_comboBox, cur);
            }
        }

        private void PopulateProtocol()
        {
            string protocols = string.Empty;
            m_has_protocol = (ErrorID.ERR_OK == DRVAPI.GetRadioProtocols(ref protocols));
            Protocol_label.Enabled = m_has_protocol;
            Protocol_comboBox.Enabled = m_has_protocol;
            Protocol_comboBox.Items.Clear();
            if (m_has_protocol)
            {
                string cur = string.Empty;
                DRVAPI.GetCurrentRadioProtocol(ref cur);
                Utilities.LoadCombo(protocols, ref Protocol_comboBox, cur);
            }
        }

        private void PopulateModulation()
        {
            string modulations = string.Empty;
            m_has_modulation = (ErrorID.ERR_OK == DRVAPI.GetRadioModulationOptions(ref modulations));
            Modulation_label.Enabled = m_has_modulation;
            Modulation_comboBox.Enabled = m_has_modulation;
            Modulation_comboBox.Items.Clear();
            if (m_has_modulation)
            {
                string cur = string.Empty;
                DRVAPI.GetCurrentRadioModulation(ref cur);
                Utilities.LoadCombo(modulations, ref Modulation_comboBox, cur);
            }
        }

        private void PopulateChannelSpacing()
        {
            string cspacings = string.Empty;
            m_has_channel_spacing = (ErrorID.ERR_OK == DRVAPI.GetRadioChannelSpacings(ref cspacings));
            ChannelSpacing_label.Enabled = m_has_channel_spacing;
            ChannelSpacing_comboBox.Enabled = m_has_channel_spacing;
            ChannelSpacing_comboBox.Items.Clear();
            if (m_has_channel_spacing)
            {
                string cur = string.Empty;
                DRVAPI.GetCurrentRadioChannelSpacing(ref cur);
                Utilities.LoadCombo(cspacings, ref ChannelSpacing_comboBox, cur);
            }
        }

        private void PopulateSquelch()
        {
            string squelches = string.Empty;
            m_has_squelch = (ErrorID.ERR_OK == DRVAPI.GetRadioSquelchOptions(ref squelches));
            Squelch_label.Enabled = m_has_squelch;
            Squelch_comboBox.Enabled = m_has_squelch;
            Squelch_comboBox.Items.Clear();
            if (m_has_squelch)
            {
                string cur = string.Empty;
                DRVAPI.GetCurrentRadioSquelch(ref cur);
                Utilities.LoadCombo(squelches, ref Squelch_comboBox, cur);
            }
        }

        private void PopulateOverTheAirBaud()
        {
            string bauds = string.Empty;
            m_has_ota_baud = (ErrorID.ERR_OK == DRVAPI.GetRadioOverTheAirBauds(ref bauds));
            OverTheAirBaud_label.Enabled = m_has_ota_baud;
            OverTheAirBaud_comboBox.Enabled = m_has_ota_baud;
            OverTheAirBaud_comboBox.Items.Clear();
            if (m_has_ota_baud)
            {
                string cur = string.Empty;
                DRVAPI.GetCurrentRadioOverTheAirBaud(ref cur);
                Utilities.LoadCombo(bauds, ref OverTheAirBaud_comboBox, cur);
            }
        }

        private void PopulatePower()
        {
            string powers = string.Empty;
            m_has_power = (ErrorID.ERR_OK == DRVAPI.GetRadioPowerOptions(ref powers));
            Power_label.Enabled = m_has_power;
            Power_comboBox.Enabled = m_has_power;
            Power_comboBox.Items.Clear();
            if (m_has_power)
            {
                string cur = string.Empty;
                DRVAPI.GetCurrentRadioPower(ref cur);
                Utilities.LoadCombo(powers, ref Power_comboBox, cur);
            }
        }

        private void PopulatePowerManagement()
        {
            string pmgts = string.Empty;
            m_has_power_management = (ErrorID.ERR_OK == DRVAPI.GetRadioPowerManagementOptions(ref pmgts));
            PowerManagement_label.Enabled = m_has_power_management;
            PowerManagement_comboBox.Enabled = m_has_power_management;
            PowerManagement_comboBox.Items.Clear();
            if (m_has_power_management)
            {
                string cur = string.Empty;
                DRVAPI.GetCurrentRadioPowerManagement(ref cur);
                Utilities.LoadCombo(pmgts, ref PowerManagement_comboBox, cur);
            }
        }

        /// <summary>
        /// Addresses are offered as a driver-supplied list and chosen like every other option,
        /// rather than typed.
        /// </summary>
        private void PopulateStationAddress()
        {
            string stations = string.Empty;
            m_has_station_address = (ErrorID.ERR_OK == DRVAPI.GetRadioStationAddresses(ref stations));
            StationAddress_label.Enabled = m_has_station_address;
            StationAddress_comboBox.Enabled = m_has_station_address;
            StationAddress_comboBox.Items.Clear();
            if (m_has_station_address)
            {
                string cur = string.Empty;
                DRVAPI.GetCurrentRadioStationAddress(ref cur);
                Utilities.LoadCombo(stations, ref StationAddress_comboBox, cur);
            }
        }

        private void PopulateRemoteAddress()
        {
            string remotes = string.Empty;
            m_has_remote_address = (ErrorID.ERR_OK == DRVAPI.GetRadioRemoteAddresses(ref remotes));
            RemoteAddress_label.Enabled = m_has_remote_address;
            RemoteAddress_comboBox.Enabled = m_has_remote_address;
            RemoteAddress_comboBox.Items.Clear();
            if (m_has_remote_address)
            {
                string cur = string.Empty;
                DRVAPI.GetCurrentRadioRemoteAddress(ref cur);
                Utilities.LoadCombo(remotes, ref RemoteAddress_comboBox, cur);
            }
        }

        private void PopulateChannel()
        {
            string channels = string.Empty;
            m_has_channel = (ErrorID.ERR_OK == DRVAPI.GetRadioChannels(ref channels));
            Channel_label.Enabled = m_has_channel;
            Channel_comboBox.Enabled = m_has_channel;
            Channel_comboBox.Items.Clear();
            if (m_has_channel)
            {
                string cur = string.Empty;
                DRVAPI.GetCurrentRadioChannel(ref cur);
                Utilities.LoadCombo(channels, ref Channel_comboBox, cur);
            }
        }

        /// <summary>
        /// Numeric values go into free-text boxes rather than combos. A failed read leaves the box
        /// disabled with n/a, which GetAndApplyFrequency never parses because the flag is false.
        /// The number is formatted with the current culture, the same culture double.TryParse uses
        /// when reading it back, so decimal separators match in both directions.
        /// </summary>
        private void PopulateFrequency()
        {
            double f = 0;
            m_has_frequency = (ErrorID.ERR_OK == DRVAPI.GetCurrentRadioFrequency(ref f));
            Frequency_label.Enabled = m_has_frequency;
            Frequency_edit.Enabled = m_has_frequency;
            Frequency_edit.Text = ((m_has_frequency) ? f.ToString() : "n/a");
        }

        /// <summary>
        /// The network ID is read and written as a double, so it follows the same formatting and
        /// parsing rules as the frequency.
        /// </summary>
        private void PopulateNetworkID()
        {
            double n = 0;
            m_has_network_id = (ErrorID.ERR_OK == DRVAPI.GetCurrentRadioNetworkID(ref n));
            NetworkID_label.Enabled = m_has_network_id;
            NetworkID_edit.Enabled = m_has_network_id;
            NetworkID_edit.Text = ((m_has_network_id) ? n.ToString() : "n/a");
        }

        /// <summary>
        /// Integer counterpart of the frequency field; any int.ToString output parses back with
        /// int.TryParse.
        /// </summary>
        private void PopulateBaseSN()
        {
            int sn = 0;
            m_has_base_sn = (ErrorID.ERR_OK == DRVAPI.GetRadioBaseSN(ref sn));
            BaseSN_label.Enabled = m_has_base_sn;
            BaseSN_edit.Enabled = m_has_base_sn;
            BaseSN_edit.Text = ((m_has_base_sn) ? sn.ToString() : "n/a");
        }

        /// <summary>
        /// When the read fails, the box is disabled and unchecked; the driver value is used only
        /// after an ERR_OK read.
        /// </summary>
        private void PopulateForwardErrorCorrection()
        {
            bool fec = false;
            m_has_fec = (ErrorID.ERR_OK == DRVAPI.GetCurrentRadioForwardErrorCorrection(ref fec));
            FEC_toggle.Enabled = m_has_fec;
            FEC_toggle.Checked = ((m_has_fec) ? fec : false);
        }

        private void PopulateScrambling()
        {
            bool scram = false;
            m_has_scrambling = (ErrorID.ERR_OK == DRVAPI.GetCurrentRadioScrambling(ref scram));
            Scrambling_toggle.Enabled = m_has_scrambling;
            Scrambling_toggle.Checked = ((m_has_scrambling) ? scram : false);
        }

/// <summary>
/// Applies a mode as soon as the user picks it, without waiting for OK. The previous mode is read
/// from the driver before the new one is sent, then compared with the combo text. For example, with
/// the radio in mode A and the user choosing B, SetRadioMode receives B, the texts differ, and the
/// whole dialog is rebuilt so every other option is read again under the new mode. Picking the mode
/// that is already active sends it again but skips the rebuild.
/// </summary>
private void Mode_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores selection changes caused by PopulateMode reloading the list, including the
            // reload done by the Populate call below.
            if (m_loading_mode)
            {
                return;
            }
            string prev = string.Empty;
            DRVAPI.GetCurrentRadioMode(ref prev);

            GetAndApplyMode();

            // Compares against the combo text rather than a fresh driver read, so the rebuild
            // happens whenever the selection differs from the mode held before the set, whether or
            // not the driver accepted it.
            if (prev != Mode_comboBox.Text) // mode has changed, regenerate this dialog
            {
                Populate();
            }
        }

        /// <summary>
        /// Sends every readable setting back in this order, mode first, so each later setter runs
        /// after the driver has been given the chosen mode. The setters' return codes are not
        /// inspected, and the dialog then closes through the button's DialogResult.
        /// </summary>
        private void OK_button_Click(object sender, EventArgs e)
        {
            GetAndApplyMode();
            GetAndApplyLocation();
            GetAndApplyProtocol();
            GetAndApplyModulation();
            GetAndApplyChannelSpacing();
            GetAndApplySquelch();
            GetAndApplyOverTheAirBaud();
            GetAndApplyPower();
            GetAndApplyPowerManagement();
            GetAndApplyStationAddress();
            GetAndApplyRemoteAddress();
            GetAndApplyChannel();
            GetAndApplyFrequency();
            GetAndApplyNetworkID();
            GetAndApplyBaseSN();
            GetAndApplyForwardErrorCorrection();
            GetAndApplyScrambling();
        }

        /// <summary>
        /// Values are only sent on OK, except for a mode picked in the combo, which its handler has
        /// already applied to the driver and which stays applied after Cancel.
        /// </summary>
        private void Cancel_button_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Called both from OK and from the mode handler. Utilities.GetSelection fills m from the
        /// combo, and the text is passed to the driver as is.
        /// </summary>
        private void GetAndApplyMode()
        {
            if (m_has_mode)
            {
                string m = string.Empty;
                Utilities.GetSelection(Mode_comboBox, ref m);

                DRVAPI.SetRadioMode(m);
            }
        }

        /// <summary>
        /// Every combo-backed setter follows this form: the capability flag gates the call, and the
        /// selection is passed through as a string with no local validation.
        /// </summary>
        private void GetAndApplyLocation()
        {
            if (m_has_location)
            {
                string l = string.Empty;
                Utilities.GetSelection(Location_comboBox, ref l);

                DRVAPI.SetRadioLocation(l);
            }
        }

        private void GetAndApplyProtocol()
        {
            if (m_has_protocol)
            {
                string p = string.Empty;
                Utilities.GetSelection(Protocol_comboBox, ref p);

                DRVAPI.SetRadioProtocol(p);
            }
        }

        private void GetAndApplyModulation()
        {
            if (m_has_modulation)
            {
                string m = string.Empty;
                Utilities.GetSelection(Modulation_comboBox, ref m);

                DRVAPI.SetRadioModulation(m);
            }
        }

        private void GetAndApplyChannelSpacing()
        {
            if (m_has_channel_spacing)
            {
                string c = string.Empty;
                Utilities.GetSelection(ChannelSpacing_comboBox, ref c);

                DRVAPI.SetRadioChannelSpacing(c);
            }
        }

        private void GetAndApplySquelch()
        {
            if (m_has_squelch)
            {
                string s = string.Empty;
                Utilities.GetSelection(Squelch_comboBox, ref s);

                DRVAPI.SetRadioSquelch(s);
            }
        }

        private void GetAndApplyOverTheAirBaud()
        {
            if (m_has_ota_baud)
            {
                string b = string.Empty;
                Utilities.GetSelection(OverTheAirBaud_comboBox, ref b);

                DRVAPI.SetRadioOverTheAirBaud(b);
            }
        }

        private void GetAndApplyPower()
        {
            if (m_has_power)
            {
                string p = string.Empty;
                Utilities.GetSelection(Power_comboBox, ref p);

                DRVAPI.SetRadioPower(p);
            }
        }

        private void GetAndApplyPowerManagement()
        {
            if (m_has_power_management)
            {
                string m = string.Empty;
                Utilities.GetSelection(PowerManagement_comboBox, ref m);

                DRVAPI.SetRadioPowerManagement(m);
            }
        }

        private void GetAndApplyStationAddress()
        {
            if (m_has_station_address)
            {
                string s = string.Empty;
                Utilities.GetSelection(StationAddress_comboBox, ref s);

                DRVAPI.SetRadioStationAddress(s);
            }
        }

        private void GetAndApplyRemoteAddress()
        {
            if (m_has_remote_address)
            {
                string r = string.Empty;
                Utilities.GetSelection(RemoteAddress_comboBox, ref r);

                DRVAPI.SetRadioRemoteAddress(r);
            }
        }

        private void GetAndApplyChannel()
        {
            if (m_has_channel)
            {
                string c = string.Empty;
                Utilities.GetSelection(Channel_comboBox, ref c);

                DRVAPI.SetRadioChannel(c);
            }
        }

        /// <summary>
        /// Non-numeric text, such as n/a or an empty box, fails TryParse and nothing is sent. Any
        /// text that does parse is sent without a range check.
        /// </summary>
        private void GetAndApplyFrequency()
        {
            if (m_has_frequency)
            {
                double freq;
                if (double.TryParse(Frequency_edit.Text, out freq))
                {
                    DRVAPI.SetRadioFrequency(freq);
                }
            }
        }

        /// <summary>
        /// Same parse-or-skip rule as the frequency; a fractional value such as 3.5 parses and is
        /// passed through unchanged.
        /// </summary>
        private void GetAndApplyNetworkID()
        {
            if (m_has_network_id)
            {
                double network_id;
                if (double.TryParse(NetworkID_edit.Text, out network_id))
                {
                    DRVAPI.SetRadioNetworkID(network_id);
                }
            }
        }

        /// <summary>
        /// Only whole numbers in the int range are sent; out-of-range or non-numeric text leaves the
        /// base serial number unchanged.
        /// </summary>
        private void GetAndApplyBaseSN()
        {
            // The flag check comes first, so the n/a text shown for an unreadable serial number is
            // never parsed.
            if (m_has_base_sn)
            {
                int base_sn;
                if (int.TryParse(BaseSN_edit.Text, out base_sn))
                {
                    DRVAPI.SetRadioBaseSN(base_sn);
                }
            }
        }

        /// <summary>
        /// Check boxes need no parsing. The checked state is sent whenever the read succeeded, even
        /// if the user never touched the box.
        /// </summary>
        private void GetAndApplyForwardErrorCorrection()
        {
            if (m_has_fec)
            {
                DRVAPI.SetRadioForwardErrorCorrection(FEC_toggle.Checked);
            }
        }

        /// <summary>
        /// Mirrors the forward error correction setter for the scrambling toggle.
        /// </summary>
        private void GetAndApplyScrambling()
        {
            if (m_has_scrambling)
            {
                DRVAPI.SetRadioScrambling(Scrambling_toggle.Checked);
            }
        }
    }
}
