/*
 * Lets the user choose an RTK device, network, port, baud, message type and base. It reads each
 * list and its current value from DRVAPI and loads them into combo boxes through
 * Utilities.LoadCombo. Most selection handlers write the new choice to DRVAPI at once and then
 * reload the combos that depend on it, so each reload reads the driver's state rather than the
 * form's. The OK handler writes every selection again and sends the cached GPS settings under a
 * status dialog. It saves them to the INI on success and, when CanConnect allows, connects RTK.
 * Failures are reported through ReportErrors in three separate stages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using netDriverAPIClient;


namespace netClientDriverAPI
{
    public class RTKSettingsForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.ComboBox RTKNetwork_comboBox;
        private System.Windows.Forms.Label RTKNetwork_label;
        private System.Windows.Forms.Button Cancel_button;
        private System.Windows.Forms.Button Default_button;
        private System.Windows.Forms.Button OK_button;
        private System.Windows.Forms.ComboBox RTKBaseID_comboBox;
        private System.Windows.Forms.ComboBox RTKBaud_comboBox;
        private System.Windows.Forms.ComboBox RTKPort_comboBox;
        private System.Windows.Forms.ComboBox RTKDevice_comboBox;
        private System.Windows.Forms.Label RTKBaseID_label;
        private System.Windows.Forms.Label RTKBaud_label;
        private System.Windows.Forms.Label RTKPort_label;
        private System.Windows.Forms.Label RTKDevice_label;
        private System.Windows.Forms.Button RTKDeviceConfig_button;
        private System.Windows.Forms.Button RTKNetworkConfig_button;
        private System.Windows.Forms.Button BaseIDConfig_button;
        /// <summary>
        /// InitializeComponent attaches no selection handler to this combo, so a new message type
        /// reaches DRVAPI only when OK is clicked.
        /// </summary>
        private System.Windows.Forms.ComboBox RTKType_comboBox;
        private System.Windows.Forms.Label RTKMessageType_label;
        /// <summary>
        /// This is wired to CheckStateChanged, so setting Checked from code also runs
        /// UseAnyBase_toggle_CheckedChanged whenever the state actually changes.
        /// </summary>
        private System.Windows.Forms.CheckBox UseAnyBase_toggle;
        #region Construction/Destruction


        public RTKSettingsForm()
        {
            //
            // Required for Windows Form Designer support.
            //
            InitializeComponent();
            // This must follow InitializeComponent because it fills and enables controls that the
            // designer code creates.
            Populate();
        }

        /// <summary>
        /// The device is loaded first because the device handler treats every later list as
        /// depending on it. Bases come last because their layout depends on the rover or base role
        /// and on the network type.
        /// </summary>
        private void Populate()
        {
            PopulateRTKDevices();
            PopulateRTKNetworks();
            PopulateRTKPorts();
            PopulateRTKBauds();
            PopulateRTKMessageTypes();
            PopulateRTKBases();
        }

        private void PopulateRTKDevices()
        {
            string devices = String.Empty;
            String curDevice = String.Empty;

            DRVAPI.GetSupportedRadiosAndModems(ref devices);
            DRVAPI.GetCurrentRadioOrModem(ref curDevice);

            // The device Config button is refreshed again each time the device changes.
            RTKDeviceConfig_button.Enabled = DRVAPI.CanConfigureCurrentRadioOrModem();

            Utilities.LoadCombo(devices, ref RTKDevice_comboBox, curDevice);
        }
        private void PopulateRTKNetworks()
        {
            string networks = String.Empty;
            string current = String.Empty;

            DRVAPI.GetSupportedRTKNetworkTypes(ref networks);
            DRVAPI.GetCurrentRTKNetworkType(ref current);

            Utilities.LoadCombo(networks, ref RTKNetwork_comboBox, current);
        }
        private void PopulateRTKPorts()
        {
            string ports = String.Empty;
            string current = String.Empty;

            DRVAPI.GetSupportedRTKPorts(ref ports);
            DRVAPI.GetRTKRadioPortSetting_Str(ref current);
            Utilities.LoadCombo(ports, ref RTKPort_comboBox, current);
        }
        private void PopulateRTKBauds()
        {
            string bauds = String.Empty;
            string current = String.Empty;

            DRVAPI.GetSupportedRTKBauds(ref bauds);
            DRVAPI.GetRTKRadioBaudSetting_Str(ref current);
            Utilities.LoadCombo(bauds, ref RTKBaud_comboBox, current);
        }
        private void PopulateRTKMessageTypes()
        {
            string msgTypes = String.Empty;
            string current = String.Empty;

            DRVAPI.GetSupportedRTKMessageTypes(ref msgTypes);
            DRVAPI.GetRTKMessageType(ref current);
            Utilities.LoadCombo(msgTypes, ref RTKType_comboBox, current);
        }
        /// <summary>
        /// Chooses one of three layouts. A rover without a network gets a free base ID plus the Use
        /// Any Base toggle. A rover on a network gets that network's bases, the toggle off and the
        /// base Config button on. A base station gets its own broadcast ID.
        /// </summary>
        private void PopulateRTKBases()
        {
            if (DRVAPI.IsGPSRover())
            {
                if (DRVAPI.IsCurrentRTKNetworkNone())
                {
                    string nonNetBases = String.Empty;
                    bool useAnyBase = false;
                    // The base ID and the any-base flag both come back from this single call.
                    DRVAPI.GetGPSRoverNonNetworkBaseID(ref nonNetBases, ref useAnyBase);

                    RTKBaseID_comboBox.Enabled = !useAnyBase;
                    if (!useAnyBase)
                    {
                        // The same string is passed both as the list to load and as the value to
                        // select.
                        Utilities.LoadCombo(nonNetBases, ref RTKBaseID_comboBox, nonNetBases);
                        RTKBaseID_comboBox.Enabled = true;
                    }
                    // The toggle is enabled before Checked is set, so if the state changes, the
                    // handler takes its enabled path and reloads or clears the combo instead of
                    // calling PopulateRTKBases again.
                    UseAnyBase_toggle.Enabled = true;
                    UseAnyBase_toggle.Checked = useAnyBase;

                    BaseIDConfig_button.Enabled = false;

                }
                else
                {
                    string netBases = String.Empty;
                    string curBase = String.Empty;
                    DRVAPI.GetRTKNetworkBases(ref netBases);
                    DRVAPI.GetCurrentRTKNetworkBase(ref curBase);
                    Utilities.LoadCombo(netBases, ref RTKBaseID_comboBox, curBase);

                    // Disabling before unchecking matters here. If the toggle was checked, the
                    // change fires the handler, which sees it disabled and calls PopulateRTKBases
                    // once more. That nested pass finds Checked already false, so no further event
                    // follows.
                    UseAnyBase_toggle.Enabled = false;
                    UseAnyBase_toggle.Checked = false;
                    BaseIDConfig_button.Enabled = true;
                }
                // Now set the BaseID label:
                string baseIDLabel = "Base ID:";
                if (DRVAPI.IsCurrentRTKNetworkNTRIP())
                {
                    string ntripCaster = String.Empty;
                    DRVAPI.GetNTRIPCaster(ref ntripCaster);
                    // The caster name replaces the label only if it is non-empty and no longer
                    // than "Base ID:" (8 characters). For example, "ABC" becomes "ABC:", while a
                    // 10-character name falls back to "Base ID:". The colon is appended after the
                    // check, so an 8-character name yields a 9-character label.
                    if (ntripCaster.Length == 0 || ntripCaster.Length > baseIDLabel.Length)
                    {
                        ntripCaster = baseIDLabel;
                    }
                    else
                    {
                        ntripCaster += ":";
                    }
                    RTKBaseID_label.Text = ntripCaster;
                }
                else
                {
                    RTKBaseID_label.Text = "Base ID:";
                }
            }
            else // GPSBase
            {
                string bcastID = String.Empty;
                DRVAPI.GetGPSBaseBroadcastID(ref bcastID);
                // The broadcast ID serves as both list and selection. The combo stays enabled so a
                // new ID can be typed, and OK reads it from Text.
                Utilities.LoadCombo(bcastID, ref RTKBaseID_comboBox, bcastID);
                RTKBaseID_comboBox.Enabled = true;

                UseAnyBase_toggle.Enabled = false;
                UseAnyBase_toggle.Checked = false;

                BaseIDConfig_button.Enabled = false;
            }
        }

        /// <summary>
        /// Writes each selection back even when its handler already did, attempting every setter
        /// after an earlier failure and keeping the last failing ErrorID in result.
        /// </summary>
        private void OK_button_Click(object sender, System.EventArgs e)
        {
            string newDevice = String.Empty;
            string newNetwork = String.Empty;
            string newPort = String.Empty;
            string newBaud = String.Empty;
            string newMessageType = String.Empty;

            Utilities.GetSelection(RTKDevice_comboBox, ref newDevice);
            Utilities.GetSelection(RTKNetwork_comboBox, ref newNetwork);
            Utilities.GetSelection(RTKPort_comboBox, ref newPort);
            Utilities.GetSelection(RTKBaud_comboBox, ref newBaud);
            Utilities.GetSelection(RTKType_comboBox, ref newMessageType);

            ErrorID result = ErrorID.ERR_OK;
            ErrorID setResult = ErrorID.ERR_OK;

            // Baud and port go together in one call, baud first, matching the port and baud
            // handlers.
            if ((setResult = DRVAPI.SetCurrentRadioBaudAndPort(newBaud, newPort)) != ErrorID.ERR_OK)
            {
                result = setResult;
            }
            if ((setResult = DRVAPI.SetCurrentRadioOrModem(newDevice)) != ErrorID.ERR_OK)
            {
                result = setResult;
            }
            if ((setResult = DRVAPI.SetCurrentRTKNetworkType(newNetwork)) != ErrorID.ERR_OK)
            {
                result = setResult;
            }
            if ((setResult = DRVAPI.SetRTKMessageType(newMessageType)) != ErrorID.ERR_OK)
            {
                result = setResult;
            }

            if (DRVAPI.IsGPSRover())
            {
                if (DRVAPI.IsCurrentRTKNetworkNone())
                {
                    // The typed Text is sent rather than a list selection, because the combo's
                    // default drop-down style lets a non-network base ID be entered freely. The
                    // any-base flag goes with it.
                    if ((setResult = DRVAPI.SetGPSRoverNonNetworkBaseID(RTKBaseID_comboBox.Text, UseAnyBase_toggle.Checked)) != ErrorID.ERR_OK)
                    {
                        result = setResult;
                    }
                }
                else
                {
                    string pUnused = String.Empty;
                    // A network base is set only when the network reports a non-empty base list.
                    // The list itself is discarded.
                    if (DRVAPI.GetRTKNetworkBases(ref pUnused) == ErrorID.ERR_OK && pUnused.Length > 0)
                    {
                        string newBase = String.Empty;
                        Utilities.GetSelection(RTKBaseID_comboBox, ref newBase);
                        if ((setResult = DRVAPI.SetCurrentRTKNetworkBase(newBase)) != ErrorID.ERR_OK)
                        {
                            result = setResult;
                        }
                    }
                }
            }
            else
            {
                // A base station sends whatever ID is in the combo's text, typed or selected.
                if ((setResult = DRVAPI.SetGPSBaseBroadcastID(RTKBaseID_comboBox.Text)) != ErrorID.ERR_OK)
                {
                    result = setResult;
                }
            }
            if (result != ErrorID.ERR_OK)
            {
                ReportErrors.Show("Failed to set RTK settings.");
                // result is reset after reporting, so the later "Failed to configure rover." and
                // "Failed to connect." messages reflect only their own steps.
                result = ErrorID.ERR_OK;
            }
            // StartStatusDialog returns the STATUS_CALLBACK passed to the driver call. Each start
            // is paired with a CloseStatusDialog on both result paths.
            STATUS_CALLBACK pStatus = Form1.StartStatusDialog();

            if ((setResult = DRVAPI.SendCachedGPSSettings(pStatus)) != ErrorID.ERR_OK)
            {
                result = setResult;
            }
            if (result == ErrorID.ERR_OK)
            {
                // Settings are saved to the INI only after the cached settings were sent
                // successfully.
                DRVAPI.SaveInstrumentSettingsToINI();
                pStatus = Form1.CloseStatusDialog();
            }
            else
            {
                pStatus = Form1.CloseStatusDialog();
                ReportErrors.Show("Failed to configure rover.");
                result = ErrorID.ERR_OK;
            }

            // A connection is attempted only when CanConnect holds. Otherwise the last check
            // always finds result at ERR_OK.
            if (CanConnect())
            {
                pStatus = Form1.StartStatusDialog();

                if ((setResult = DRVAPI.ConnectRTK(pStatus)) != ErrorID.ERR_OK)
                {
                    result = setResult;
                }
                pStatus = Form1.CloseStatusDialog();
            }
            if (result != ErrorID.ERR_OK)
            {
                ReportErrors.Show("Failed to connect.");
            }
        }

        /// <summary>
        /// True only when the current device is a modem, the base query succeeds, and the network
        /// options report either a network base or a user-editable base. A failed base query gives
        /// false.
        /// </summary>
        private bool CanConnect()
        {
            bool modem = DRVAPI.RadioOrModemIsModem();
            bool canRTK = false;

            string bases = String.Empty;
            if (DRVAPI.GetRTKNetworkBases(ref bases) == ErrorID.ERR_OK)
            {
                bool networkHasBase = false, userMayEditBase = false, haveNetAccess = false, userMayEditNetwork = false;
                DRVAPI.GetRTKNetworkOptions(ref networkHasBase, ref userMayEditBase, ref haveNetAccess, ref userMayEditNetwork);
                canRTK = (networkHasBase || userMayEditBase);
            }
            // Don't enable the button for radios because I can't prevent the user from 
            // selecting an RTK base if configured to use the internal (or another specific) network.
            return (modem && canRTK);
        }


        private void Default_button_Click(object sender, System.EventArgs e)
        {
        }

        private void Cancel_button_Click(object sender, System.EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// The device is set at once so the following Populate calls read lists valid for it. The
        /// device combo itself is not reloaded.
        /// </summary>
        private void RTKDevice_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selection = String.Empty;
            Utilities.GetSelection(RTKDevice_comboBox, ref selection);
            DRVAPI.SetCurrentRadioOrModem(selection);

            RTKDeviceConfig_button.Enabled = DRVAPI.CanConfigureCurrentRadioOrModem(); 

            PopulateRTKNetworks();
            PopulateRTKPorts(); // (Changing device can change baud).
            PopulateRTKBauds();
            PopulateRTKMessageTypes();
            PopulateRTKBases();
        }

        private void RTKNetwork_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selection = String.Empty;
            Utilities.GetSelection(RTKNetwork_comboBox, ref selection);
            DRVAPI.SetCurrentRTKNetworkType(selection);
            // The network Config button is enabled only for NTRIP, matching
            // RTKNetworkConfig_button_Click, which acts only on NTRIP.
            RTKNetworkConfig_button.Enabled = DRVAPI.IsCurrentRTKNetworkNTRIP();

            // The networks list stays as loaded. Only the lists after it are rebuilt.
            PopulateRTKPorts();
            PopulateRTKBauds();
            PopulateRTKMessageTypes();
            PopulateRTKBases();
        }

        /// <summary>
        /// Port and baud are set together, so this starts from the driver's current values and
        /// overrides each with the combo's selection only when non-empty. For example, with a port
        /// chosen and no baud selected, the new port is sent with the driver's current baud.
        /// </summary>
        private void RTKPort_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // (setting the port often limits the bauds")
            string selection = String.Empty;
            string otherSelection = String.Empty;
            DRVAPI.GetRTKRadioPortSetting_Str(ref selection);
            DRVAPI.GetRTKRadioBaudSetting_Str(ref otherSelection);

            string nuPort = String.Empty;
            string nuBaud = String.Empty; 
            Utilities.GetSelection(RTKPort_comboBox, ref nuPort);
            Utilities.GetSelection(RTKBaud_comboBox, ref nuBaud);
            if(nuPort.Length > 0)
                selection = nuPort;
            if(nuBaud.Length > 0)
                otherSelection = nuBaud;

            // Supported bauds are read before and after the change. The baud combo is reloaded
            // only when the list string differs, so an unchanged list keeps the user's baud
            // selection.
            string oldBauds = String.Empty; 
            DRVAPI.GetSupportedRTKBauds(ref oldBauds);

            DRVAPI.SetCurrentRadioBaudAndPort(otherSelection, selection);

            string newBauds = String.Empty;
            DRVAPI.GetSupportedRTKBauds(ref newBauds);
            if (!oldBauds.Equals(newBauds))
            {
                PopulateRTKBauds();
            }

        }

        private void RTKBaud_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Baud shares the port handler because both values go through
            // SetCurrentRadioBaudAndPort.
            RTKPort_comboBox_SelectedIndexChanged(sender, e);
        }

        private void RTKBaseID_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string selection = String.Empty;
            Utilities.GetSelection(RTKBaseID_comboBox, ref selection);
            // The choice is sent as the network base right away, then message types are reloaded
            // from DRVAPI.
            DRVAPI.SetCurrentRTKNetworkBase(selection);
            PopulateRTKMessageTypes();
        }

        /// <summary>
        /// Checked clears and disables the base combo. Unchecked either reloads the stored
        /// non-network ID or rebuilds the whole base layout.
        /// </summary>
        private void UseAnyBase_toggle_CheckedChanged(object sender, EventArgs e)
        {
            if (UseAnyBase_toggle.Checked)
            {
                RTKBaseID_comboBox.Items.Clear();
                RTKBaseID_comboBox.Enabled = false;
            }
            else
            {
                // The toggle is enabled only in the rover-without-network layout, so only there is
                // the stored non-network ID reloaded directly. Any other state rebuilds through
                // PopulateRTKBases.
                if (UseAnyBase_toggle.Enabled)
                {
                    string nonNetBases = String.Empty;
                    bool useAnyBase = false;
                    DRVAPI.GetGPSRoverNonNetworkBaseID(ref nonNetBases, ref useAnyBase);
                    Utilities.LoadCombo(nonNetBases, ref RTKBaseID_comboBox, nonNetBases);
                    RTKBaseID_comboBox.Enabled = true;
                }
                else
                {
                    PopulateRTKBases();
                }
            }
        }

        /// <summary>
        /// The status dialog spans only the driver calls. It is closed before the modal
        /// configuration dialog opens and reopened to end the session.
        /// </summary>
        private void RTKDeviceConfig_button_Click(object sender, EventArgs e)
        {
            //prep
            STATUS_CALLBACK pStatus = Form1.StartStatusDialog();
            DRVAPI.GuaranteeInstrumentCommunication(pStatus);
            DRVAPI.SendCachedGPSSettings(pStatus);
            DRVAPI.RadioOrModemStartSession(pStatus);
            pStatus = Form1.CloseStatusDialog();
            // config
            bool dialogResult = false;
            // DC internet is tested first. If the device matches none of the three kinds, or the
            // dialog is not closed with OK, dialogResult stays false when the session ends.
            if (DRVAPI.IsCurrentRadioOrModemDCInternet())
            {
                ConfigureDCInternet configDCInternet = new ConfigureDCInternet();
                dialogResult = (configDCInternet.ShowDialog() == DialogResult.OK);
            }
            else if(DRVAPI.RadioOrModemIsRadio())
            {
                ConfigureRadio configRadio = new ConfigureRadio();
                dialogResult = (configRadio.ShowDialog() == DialogResult.OK);
            }
            else if(DRVAPI.RadioOrModemIsModem())
            {
                ConfigureModem configModem = new ConfigureModem();
                dialogResult = (configModem.ShowDialog() == DialogResult.OK);
            }
            // cleanup
            pStatus = Form1.StartStatusDialog();
            DRVAPI.RadioOrModemEndSession(dialogResult, pStatus);
            pStatus = Form1.CloseStatusDialog();
        }


        private void RTKNetworkConfig_button_Click(object sender, EventArgs e)
        {
            if (DRVAPI.IsCurrentRTKNetworkNTRIP())
            {
                ConfigureNTRIPBroadcaster configNTRIPBroadcaster = new ConfigureNTRIPBroadcaster();
                bool dialogResult = (configNTRIPBroadcaster.ShowDialog() == DialogResult.OK);
                // Bases are reloaded only on OK, so a cancelled dialog leaves the base combo as it
                // was.
                if (dialogResult)
                {
                    PopulateRTKBases();
                }
            }
        }

        /// <summary>
        /// For NTRIP, this opens the base dialog and then reloads bases whatever its result. For
        /// another network, it shows a message box titled with the network name. With no network,
        /// it does nothing.
        /// </summary>
        private void BaseIDConfig_button_Click(object sender, EventArgs e)
        {
            if (DRVAPI.IsCurrentRTKNetworkNTRIP())
            {
                ConfigureNTRIPBase configBase = new ConfigureNTRIPBase();
                configBase.ShowDialog();
                PopulateRTKBases();
            }
            else if (!DRVAPI.IsCurrentRTKNetworkNone())
            {
                string pName = string.Empty;
                DRVAPI.GetCurrentRTKNetworkType(ref pName);
                MessageBox.Show("Coming soon to a dialog near you.", "Configure " + pName + " Base");
            }
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true when called from Dispose() and false from the finalizer, where
            // managed members must not be touched.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base class releases the form's own resources in both cases.
            base.Dispose(disposing);

        }



        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.RTKNetwork_comboBox = new System.Windows.Forms.ComboBox();
            this.RTKNetwork_label = new System.Windows.Forms.Label();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.Default_button = new System.Windows.Forms.Button();
            this.OK_button = new System.Windows.Forms.Button();
            this.RTKBaseID_comboBox = new System.Windows.Forms.ComboBox();
            this.RTKBaud_comboBox = new System.Windows.Forms.ComboBox();
            this.RTKPort_comboBox = new System.Windows.Forms.ComboBox();
            this.RTKDevice_comboBox = new System.Windows.Forms.ComboBox();
            this.RTKBaseID_label = new System.Windows.Forms.Label();
            this.RTKBaud_label = new System.Windows.Forms.Label();
            this.RTKPort_label = new System.Windows.Forms.Label();
            this.RTKDevice_label = new System.Windows.Forms.Label();
            this.RTKDeviceConfig_button = new System.Windows.Forms.Button();
            this.RTKNetworkConfig_button = new System.Windows.Forms.Button();
            this.BaseIDConfig_button = new System.Windows.Forms.Button();
            this.RTKType_comboBox = new System.Windows.Forms.ComboBox();
            this.RTKMessageType_label = new System.Windows.Forms.Label();
            this.UseAnyBase_toggle = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // RTKNetwork_comboBox
            // 
            this.RTKNetwork_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.RTKNetwork_comboBox.Location = new System.Drawing.Point(65, 29);
            this.RTKNetwork_comboBox.Name = "RTKNetwork_comboBox";
            this.RTKNetwork_comboBox.Size = new System.Drawing.Size(115, 22);
            this.RTKNetwork_comboBox.TabIndex = 38;
            this.RTKNetwork_comboBox.SelectedIndexChanged += new System.EventHandler(this.RTKNetwork_comboBox_SelectedIndexChanged);
            // 
            // RTKNetwork_label
            // 
            this.RTKNetwork_label.Location = new System.Drawing.Point(5, 30);
            this.RTKNetwork_label.Name = "RTKNetwork_label";
            this.RTKNetwork_label.Size = new System.Drawing.Size(60, 20);
            this.RTKNetwork_label.Text = "Network:";
            // 
            // Cancel_button
            // 
            this.Cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Location = new System.Drawing.Point(165, 160);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new System.Drawing.Size(66, 20);
            this.Cancel_button.TabIndex = 37;
            this.Cancel_button.Text = "Cancel";
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // Default_button
            // 
            this.Default_button.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Default_button.Location = new System.Drawing.Point(88, 160);
            this.Default_button.Name = "Default_button";
            this.Default_button.Size = new System.Drawing.Size(66, 20);
            this.Default_button.TabIndex = 36;
            this.Default_button.Text = "Defaults";
            this.Default_button.Click += new System.EventHandler(this.Default_button_Click);
            // 
            // OK_button
            // 
            this.OK_button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_button.Location = new System.Drawing.Point(10, 160);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new System.Drawing.Size(66, 20);
            this.OK_button.TabIndex = 35;
            this.OK_button.Text = "OK";
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // RTKBaseID_comboBox
            // 
            this.RTKBaseID_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.RTKBaseID_comboBox.Location = new System.Drawing.Point(65, 104);
            this.RTKBaseID_comboBox.Name = "RTKBaseID_comboBox";
            this.RTKBaseID_comboBox.Size = new System.Drawing.Size(115, 22);
            this.RTKBaseID_comboBox.TabIndex = 33;
            this.RTKBaseID_comboBox.SelectedIndexChanged += new System.EventHandler(this.RTKBaseID_comboBox_SelectedIndexChanged);
            // 
            // RTKBaud_comboBox
            // 
            this.RTKBaud_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RTKBaud_comboBox.Location = new System.Drawing.Point(160, 54);
            this.RTKBaud_comboBox.Name = "RTKBaud_comboBox";
            this.RTKBaud_comboBox.Size = new System.Drawing.Size(75, 22);
            this.RTKBaud_comboBox.TabIndex = 32;
            this.RTKBaud_comboBox.SelectedIndexChanged += new System.EventHandler(this.RTKBaud_comboBox_SelectedIndexChanged);
            // 
            // RTKPort_comboBox
            // 
            this.RTKPort_comboBox.Location = new System.Drawing.Point(35, 54);
            this.RTKPort_comboBox.Name = "RTKPort_comboBox";
            this.RTKPort_comboBox.Size = new System.Drawing.Size(75, 22);
            this.RTKPort_comboBox.TabIndex = 31;
            this.RTKPort_comboBox.SelectedIndexChanged += new System.EventHandler(this.RTKPort_comboBox_SelectedIndexChanged);
            // 
            // RTKDevice_comboBox
            // 
            this.RTKDevice_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.RTKDevice_comboBox.Location = new System.Drawing.Point(65, 4);
            this.RTKDevice_comboBox.Name = "RTKDevice_comboBox";
            this.RTKDevice_comboBox.Size = new System.Drawing.Size(115, 22);
            this.RTKDevice_comboBox.TabIndex = 30;
            this.RTKDevice_comboBox.SelectedIndexChanged += new System.EventHandler(this.RTKDevice_comboBox_SelectedIndexChanged);
            // 
            // RTKBaseID_label
            // 
            this.RTKBaseID_label.Location = new System.Drawing.Point(5, 105);
            this.RTKBaseID_label.Name = "RTKBaseID_label";
            this.RTKBaseID_label.Size = new System.Drawing.Size(60, 20);
            this.RTKBaseID_label.Text = "Base ID:";
            // 
            // RTKBaud_label
            // 
            this.RTKBaud_label.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.RTKBaud_label.Location = new System.Drawing.Point(120, 55);
            this.RTKBaud_label.Name = "RTKBaud_label";
            this.RTKBaud_label.Size = new System.Drawing.Size(40, 20);
            this.RTKBaud_label.Text = "Baud:";
            // 
            // RTKPort_label
            // 
            this.RTKPort_label.Location = new System.Drawing.Point(5, 55);
            this.RTKPort_label.Name = "RTKPort_label";
            this.RTKPort_label.Size = new System.Drawing.Size(35, 20);
            this.RTKPort_label.Text = "Port:";
            // 
            // RTKDevice_label
            // 
            this.RTKDevice_label.Location = new System.Drawing.Point(5, 5);
            this.RTKDevice_label.Name = "RTKDevice_label";
            this.RTKDevice_label.Size = new System.Drawing.Size(60, 20);
            this.RTKDevice_label.Text = "Device:";
            // 
            // RTKDeviceConfig_button
            // 
            this.RTKDeviceConfig_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RTKDeviceConfig_button.Location = new System.Drawing.Point(185, 5);
            this.RTKDeviceConfig_button.Name = "RTKDeviceConfig_button";
            this.RTKDeviceConfig_button.Size = new System.Drawing.Size(50, 20);
            this.RTKDeviceConfig_button.TabIndex = 45;
            this.RTKDeviceConfig_button.Text = "Config";
            this.RTKDeviceConfig_button.Click += new System.EventHandler(this.RTKDeviceConfig_button_Click);
            // 
            // RTKNetworkConfig_button
            // 
            this.RTKNetworkConfig_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RTKNetworkConfig_button.Location = new System.Drawing.Point(185, 30);
            this.RTKNetworkConfig_button.Name = "RTKNetworkConfig_button";
            this.RTKNetworkConfig_button.Size = new System.Drawing.Size(50, 20);
            this.RTKNetworkConfig_button.TabIndex = 46;
            this.RTKNetworkConfig_button.Text = "Config";
            this.RTKNetworkConfig_button.Click += new System.EventHandler(this.RTKNetworkConfig_button_Click);
            // 
            // BaseIDConfig_button
            // 
            this.BaseIDConfig_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BaseIDConfig_button.Location = new System.Drawing.Point(185, 105);
            this.BaseIDConfig_button.Name = "BaseIDConfig_button";
            this.BaseIDConfig_button.Size = new System.Drawing.Size(50, 20);
            this.BaseIDConfig_button.TabIndex = 47;
            this.BaseIDConfig_button.Text = "Config";
            this.BaseIDConfig_button.Click += new System.EventHandler(this.BaseIDConfig_button_Click);
            // 
            // RTKType_comboBox
            // 
            this.RTKType_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.RTKType_comboBox.Location = new System.Drawing.Point(65, 79);
            this.RTKType_comboBox.Name = "RTKType_comboBox";
            this.RTKType_comboBox.Size = new System.Drawing.Size(115, 22);
            this.RTKType_comboBox.TabIndex = 49;
            // 
            // RTKMessageType_label
            // 
            this.RTKMessageType_label.Location = new System.Drawing.Point(5, 80);
            this.RTKMessageType_label.Name = "RTKMessageType_label";
            this.RTKMessageType_label.Size = new System.Drawing.Size(60, 20);
            this.RTKMessageType_label.Text = "RTK Msg:";
            // 
            // UseAnyBase_toggle
            // 
            this.UseAnyBase_toggle.Location = new System.Drawing.Point(5, 130);
            this.UseAnyBase_toggle.Name = "UseAnyBase_toggle";
            this.UseAnyBase_toggle.Size = new System.Drawing.Size(230, 20);
            this.UseAnyBase_toggle.TabIndex = 56;
            this.UseAnyBase_toggle.Text = "Use Any Base";
            this.UseAnyBase_toggle.CheckStateChanged += new System.EventHandler(this.UseAnyBase_toggle_CheckedChanged);
            // 
            // RTKSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.UseAnyBase_toggle);
            this.Controls.Add(this.RTKType_comboBox);
            this.Controls.Add(this.RTKMessageType_label);
            this.Controls.Add(this.BaseIDConfig_button);
            this.Controls.Add(this.RTKNetworkConfig_button);
            this.Controls.Add(this.RTKDeviceConfig_button);
            this.Controls.Add(this.RTKNetwork_comboBox);
            this.Controls.Add(this.RTKNetwork_label);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.Default_button);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.RTKBaseID_comboBox);
            this.Controls.Add(this.RTKBaud_comboBox);
            this.Controls.Add(this.RTKPort_comboBox);
            this.Controls.Add(this.RTKDevice_comboBox);
            this.Controls.Add(this.RTKBaseID_label);
            this.Controls.Add(this.RTKBaud_label);
            this.Controls.Add(this.RTKPort_label);
            this.Controls.Add(this.RTKDevice_label);
            this.Menu = this.mainMenu1;
            this.Name = "RTKSettingsForm";
            this.Text = "Configure RTK Settings";
            this.ResumeLayout(false);
        }
        #endregion

    } // end


}
