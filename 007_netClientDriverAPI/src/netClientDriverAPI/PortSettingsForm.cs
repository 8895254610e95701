/*
 * Dialog that assigns the instrument's port: its type, driver, port or Bluetooth device, baud
 * rate, parity and data bits. The constructor fetches comma-separated option lists from DRVAPI
 * once into the m_ fields, then loads the current type. Each type change refreshes the
 * serial-setting combos, then the driver list for that type, then the ports for the chosen driver.
 * Defaults reloads DRVAPI's default values, Search replaces the port list with Bluetooth devices
 * found, and OK sends the selections to DRVAPI.AssignInstrumentPort_Str.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using netDriverAPIClient;

namespace netClientDriverAPI
{
    public class PortSettingsForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_Port;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox PortTypeComboBx;
        private System.Windows.Forms.ComboBox ComPortcomboBx;
        private System.Windows.Forms.ComboBox BaudRateCombo;
        private System.Windows.Forms.ComboBox ParityComboBx;
        private System.Windows.Forms.ComboBox DataBitsComboBx;
        private System.Windows.Forms.Button OK_button;
        private System.Windows.Forms.Button Default_button;
        private System.Windows.Forms.Button Cancel_button;
        private System.Windows.Forms.Label PortDrivers;
        private System.Windows.Forms.ComboBox DriverscomboBox;
        
        /// <summary>
        /// Comma-separated option lists filled once in the constructor and reused on every reload;
        /// they must be set before GetCurrentPortSettings runs, since it reads them.
        /// </summary>
        string m_port_categories_options = "";
        string m_bauds_options = "";
        string m_parities_options = "";
        string m_data_bits_options = "";
        string m_stop_bits_options = "";
        string m_flow_control_options = "";
        private System.Windows.Forms.Button Search;
        
        public PortSettingsForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            DRVAPI.GetInstrumentPortOptions_Str(ref m_port_categories_options, ref m_bauds_options, ref m_parities_options, ref m_data_bits_options, ref m_stop_bits_options, ref m_flow_control_options);
            GetCurrentPortSettings();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Search and label_Port sit in nearly the same spot under the driver combo;
        /// PortTypeChanged shows one and hides the other.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.label_Port = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.PortTypeComboBx = new System.Windows.Forms.ComboBox();
            this.ComPortcomboBx = new System.Windows.Forms.ComboBox();
            this.BaudRateCombo = new System.Windows.Forms.ComboBox();
            this.ParityComboBx = new System.Windows.Forms.ComboBox();
            this.DataBitsComboBx = new System.Windows.Forms.ComboBox();
            this.OK_button = new System.Windows.Forms.Button();
            this.Default_button = new System.Windows.Forms.Button();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.PortDrivers = new System.Windows.Forms.Label();
            this.DriverscomboBox = new System.Windows.Forms.ComboBox();
            this.Search = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.TabIndex = 36;
            this.label1.Text = "Port Type:";
            // 
            // label_Port
            // 
            this.label_Port.Location = new System.Drawing.Point(12, 81);
            this.label_Port.Name = "label_Port";
            this.label_Port.Size = new System.Drawing.Size(100, 20);
            this.label_Port.TabIndex = 35;
            this.label_Port.Text = "Com Port:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 106);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.TabIndex = 34;
            this.label3.Text = "Baud Rate:";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 131);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 20);
            this.label4.TabIndex = 33;
            this.label4.Text = "Parity:";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(12, 156);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 20);
            this.label5.TabIndex = 32;
            this.label5.Text = "Data Bits:";
            // 
            // PortTypeComboBx
            // 
            this.PortTypeComboBx.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.PortTypeComboBx.Location = new System.Drawing.Point(129, 29);
            this.PortTypeComboBx.Name = "PortTypeComboBx";
            this.PortTypeComboBx.Size = new System.Drawing.Size(100, 21);
            this.PortTypeComboBx.TabIndex = 9;
            this.PortTypeComboBx.SelectedIndexChanged += new System.EventHandler(this.PortTypeComboBx_SelectedIndexChanged);
            // 
            // ComPortcomboBx
            // 
            this.ComPortcomboBx.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ComPortcomboBx.Location = new System.Drawing.Point(129, 79);
            this.ComPortcomboBx.Name = "ComPortcomboBx";
            this.ComPortcomboBx.Size = new System.Drawing.Size(100, 21);
            this.ComPortcomboBx.TabIndex = 10;
            // 
            // BaudRateCombo
            // 
            this.BaudRateCombo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.BaudRateCombo.Location = new System.Drawing.Point(129, 104);
            this.BaudRateCombo.Name = "BaudRateCombo";
            this.BaudRateCombo.Size = new System.Drawing.Size(100, 21);
            this.BaudRateCombo.TabIndex = 11;
            // 
            // ParityComboBx
            // 
            this.ParityComboBx.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ParityComboBx.Location = new System.Drawing.Point(129, 129);
            this.ParityComboBx.Name = "ParityComboBx";
            this.ParityComboBx.Size = new System.Drawing.Size(100, 21);
            this.ParityComboBx.TabIndex = 12;
            // 
            // DataBitsComboBx
            // 
            this.DataBitsComboBx.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.DataBitsComboBx.Location = new System.Drawing.Point(129, 154);
            this.DataBitsComboBx.Name = "DataBitsComboBx";
            this.DataBitsComboBx.Size = new System.Drawing.Size(100, 21);
            this.DataBitsComboBx.TabIndex = 13;
            // 
            // OK_button
            // 
            this.OK_button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_button.Location = new System.Drawing.Point(12, 186);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new System.Drawing.Size(66, 20);
            this.OK_button.TabIndex = 14;
            this.OK_button.Text = "OK";
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // Default_button
            // 
            this.Default_button.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Default_button.Location = new System.Drawing.Point(88, 186);
            this.Default_button.Name = "Default_button";
            this.Default_button.Size = new System.Drawing.Size(66, 20);
            this.Default_button.TabIndex = 15;
            this.Default_button.Text = "Defaults";
            this.Default_button.Click += new System.EventHandler(this.Default_button_Click);
            // 
            // Cancel_button
            // 
            this.Cancel_button.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Location = new System.Drawing.Point(163, 186);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new System.Drawing.Size(66, 20);
            this.Cancel_button.TabIndex = 16;
            this.Cancel_button.Text = "Cancel";
            // 
            // PortDrivers
            // 
            this.PortDrivers.Location = new System.Drawing.Point(12, 56);
            this.PortDrivers.Name = "PortDrivers";
            this.PortDrivers.Size = new System.Drawing.Size(100, 20);
            this.PortDrivers.TabIndex = 31;
            this.PortDrivers.Text = "Port Drivers:";
            // 
            // DriverscomboBox
            // 
            this.DriverscomboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.DriverscomboBox.Location = new System.Drawing.Point(129, 54);
            this.DriverscomboBox.Name = "DriverscomboBox";
            this.DriverscomboBox.Size = new System.Drawing.Size(100, 21);
            this.DriverscomboBox.TabIndex = 23;
            // 
            // Search
            // 
            this.Search.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Search.Location = new System.Drawing.Point(14, 80);
            this.Search.Name = "Search";
            this.Search.Size = new System.Drawing.Size(66, 20);
            this.Search.TabIndex = 30;
            this.Search.Text = "Search";
            this.Search.Click += new System.EventHandler(this.Search_Click);
            // 
            // PortSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.Search);
            this.Controls.Add(this.DriverscomboBox);
            this.Controls.Add(this.PortDrivers);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.Default_button);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.DataBitsComboBx);
            this.Controls.Add(this.ParityComboBx);
            this.Controls.Add(this.BaudRateCombo);
            this.Controls.Add(this.ComPortcomboBx);
            this.Controls.Add(this.PortTypeComboBx);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label_Port);
            this.Controls.Add(this.label1);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "PortSettingsForm";
            this.Text = "Configure Port Settings";
            this.Load += new System.EventHandler(this.PortSettingsForm_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Only the port type is taken from the current settings here; PortTypeChanged fills the
        /// rest. Loading the type already raises SelectedIndexChanged, but the explicit call still
        /// fills the dependent combos when the type list is empty and no selection is made.
        /// </summary>
        private void GetCurrentPortSettings() 
        {
            string portString = "";
            string portName = "";
            string portType = "";
            string bauds = "";
            string parity = "";
            string dataBits = "";
            string stopBits = "";
            string flowControl = "";
            DRVAPI.GetInstrumentPortSettings_Str(ref portString, ref portName, ref portType, ref bauds, ref parity, ref dataBits, ref stopBits, ref flowControl);
            Utilities.LoadCombo(m_port_categories_options, ref PortTypeComboBx, portType);
            PortTypeChanged();
        }

        private void GetDefaultPortSettings() 
        {
            string defaultType = "";
            string defaultBauds = "";
            string defaultParity = "";
            string defaultDataBits = "";
            string defaultStopBits = "";
            string defaultFlowControl = "";
            DRVAPI.GetInstrumentPortDefaults_Str(ref defaultType, ref defaultBauds, ref defaultParity, ref defaultDataBits, ref defaultStopBits, ref defaultFlowControl);

            // Type goes first because its LoadCombo fires PortTypeChanged, which loads the current
            // baud, parity and data bits, or clears them for Bluetooth. The three lines after it
            // then replace those values with the defaults.
            Utilities.LoadCombo(m_port_categories_options, ref PortTypeComboBx, defaultType);
            Utilities.LoadCombo(m_bauds_options, ref BaudRateCombo, defaultBauds);
            Utilities.LoadCombo(m_parities_options, ref ParityComboBx, defaultParity);
            Utilities.LoadCombo(m_data_bits_options, ref DataBitsComboBx, defaultDataBits);
            UpdatePortDrivers();
            UpdatePortCom();
        }

        /// <summary>
        /// Lists drivers for the selected type and preselects the one matching the first string
        /// from DRVAPI.GetInstrumentPortSettings. If GetPortDrivers_Str fails, the combo keeps its
        /// previous items.
        /// </summary>
        private void UpdatePortDrivers() 
        {
            string drivers = "";

            string type = "";
            if (PortTypeComboBx.SelectedItem != null) 
            {
                type = PortTypeComboBx.SelectedItem.ToString();
            }
            ErrorID sts = DRVAPI.GetPortDrivers_Str(ref drivers, type);
            if(ErrorID.ERR_OK == sts) 
            {
                string curTxPortString = "";
                string curRxPortString = "";
                PortSettings curPortSettings =  new PortSettings();
                DRVAPI.GetInstrumentPortSettings(ref curTxPortString, ref curRxPortString, ref curPortSettings);
                Utilities.LoadCombo(drivers, ref DriverscomboBox, curTxPortString);
            }
        }

        /// <summary>
        /// Lists the OS ports for the selected driver and preselects the second string from
        /// GetInstrumentPortSettings; if the call fails, the combo is left unchanged.
        /// </summary>
        private void UpdatePortCom()
        {
            string txPortDriver = "";

            if (DriverscomboBox.SelectedItem != null)
            {
               txPortDriver = DriverscomboBox.SelectedItem.ToString();
            }
            String ports = "";
            string devices = "";
            ErrorID sts = DRVAPI.GetOSPortsOrDevices(txPortDriver, ref ports, ref devices);

            
            if(ErrorID.ERR_OK == sts) 
            {
                string portString = "";
                string portName = "";
                PortSettings portSettings =  new PortSettings();
                DRVAPI.GetInstrumentPortSettings(ref portString, ref portName,ref portSettings);
                Utilities.LoadCombo(ports, ref ComPortcomboBx, portName);
            }

        }
        private void PortTypeComboBx_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            PortTypeChanged();
        }

        private void PortTypeChanged() 
        {
            string type = "";
            if (PortTypeComboBx.SelectedItem != null) 
            {
                type = PortTypeComboBx.SelectedItem.ToString();
            }

            // Exact, case-sensitive match on the item text. For Bluetooth, the baud, parity and
            // data bits combos are loaded from empty lists, which leaves them empty and disabled.
            if (type == "Bluetooth")
            {
                Search.Show();
                label_Port.Hide();
                
                string defaultDriver = "";
                string defaultParity = "";
                string defaultDataBits = "";

                Utilities.LoadCombo(defaultDriver, ref BaudRateCombo, "");
                Utilities.LoadCombo(defaultParity, ref ParityComboBx, "");
                Utilities.LoadCombo(defaultDataBits, ref DataBitsComboBx, "");
            }
            else
            {
                Search.Hide();
                label_Port.Show();
                
                string curPortString = "";
                string curPortName = "";
                string curPortType = "";
                string curBauds = "";
                string curParity = "";
                string curDataBits = "";
                string curStopBits = "";
                string curFlowControl = "";

                DRVAPI.GetInstrumentPortSettings_Str(ref curPortString, ref curPortName, ref curPortType, ref curBauds, ref curParity, ref curDataBits, ref curStopBits, ref curFlowControl);

                // For other types the stored current values are reselected, falling back to the
                // first option when a value is missing from its list.
                Utilities.LoadCombo(m_bauds_options, ref BaudRateCombo, curBauds);
                Utilities.LoadCombo(m_parities_options, ref ParityComboBx, curParity);
                Utilities.LoadCombo(m_data_bits_options, ref DataBitsComboBx, curDataBits);
            }

            // Drivers come first, then ports, because UpdatePortCom reads the driver selection
            // that UpdatePortDrivers just made.
            UpdatePortDrivers();
            UpdatePortCom();


        }

        private void Default_button_Click(object sender, System.EventArgs e)

        {
            GetDefaultPortSettings();
        }

        /// <summary>
        /// Any combo without a selection contributes an empty string. Stop bits and flow control
        /// have no controls, so DRVAPI's defaults are sent for them. The OK button's DialogResult
        /// closes a modal dialog even when assignment fails.
        /// </summary>
        private void OK_button_Click(object sender, System.EventArgs e)
        {
            ErrorID sts = ErrorID.ERR_OK;
            string type = "";
            if (PortTypeComboBx.SelectedItem != null) 
            {
                type = PortTypeComboBx.SelectedItem.ToString();
            }
            string driver = "";
            if (DriverscomboBox.SelectedItem != null) 
            {
                driver = DriverscomboBox.SelectedItem.ToString();
            }
            string portName = "";
            if (ComPortcomboBx.SelectedItem != null) 
            {
                portName = ComPortcomboBx.SelectedItem.ToString();
            }
            string bauds = "";
            if (BaudRateCombo.SelectedItem != null) 
            {
                bauds = BaudRateCombo.SelectedItem.ToString();
            }
            string parity = "";
            if (ParityComboBx.SelectedItem != null) 
            {
                parity = ParityComboBx.SelectedItem.ToString();
            }
            string dataBits = "";
            if (DataBitsComboBx.SelectedItem != null) 
            {
                dataBits = DataBitsComboBx.SelectedItem.ToString();
            }
            string defaultType = "";
            string defaultBauds = "";
            string defaultParity = "";
            string defaultDataBits = "";
            string defaultStopBits = "";
            string defaultFlowControl = "";
            DRVAPI.GetInstrumentPortDefaults_Str(ref defaultType, ref defaultBauds, ref defaultParity, ref defaultDataBits, ref defaultStopBits, ref defaultFlowControl);
            sts = DRVAPI.AssignInstrumentPort_Str(driver, portName, type, bauds, parity, dataBits, defaultStopBits, defaultFlowControl);
            if(ErrorID.ERR_OK != sts) 
            {
                ReportErrors.Show("Failed to assign port");
            }
        }

        private void PortSettingsForm_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Searches with the selected driver while a status dialog is shown, then replaces the port
        /// list with the devices found. With no current value to match, LoadCombo normally lands on
        /// index 0.
        /// </summary>
        private void Search_Click(object sender, System.EventArgs e)
        {
            string Driver = "";

            if (DriverscomboBox.SelectedItem != null) 
            {
                Driver = DriverscomboBox.SelectedItem.ToString();
            }
            string devices = "";
            STATUS_CALLBACK callback = Form1.StartStatusDialog();
            DRVAPI.SearchForBluetoothDevices(Driver, ref devices, callback);
            callback = Form1.CloseStatusDialog();

            Utilities.LoadCombo(devices, ref ComPortcomboBx, "");
        }
    }
}
