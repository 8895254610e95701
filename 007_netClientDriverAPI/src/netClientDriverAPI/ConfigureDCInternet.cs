/*
 * Lets the user pick the RS-232 port through which the data collector sends RTK output. The
 * constructor calls Populate, which asks DRVAPI for the output-port drivers in that category and
 * keeps only the first one. It lists that driver's ports in the combo box, each as "port (friendly
 * name)", and passes the current port to Utilities.LoadCombo. m_dc_port_names holds the raw names
 * in the same order as the combo items, so on OK the selected index maps back to a raw name. That
 * name is sent with m_dc_port_driver to SetDCRadioOrModemRTKOutputPort.
 */
namespace netClientDriverAPI {
    using System;
    using System.Drawing;
    using System.Windows.Forms;



    public class ConfigureDCInternet : System.Windows.Forms.Form {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label DCOutputPort_label;
        private System.Windows.Forms.ComboBox DCOutputPort_comboBox;
        private System.Windows.Forms.Button OK_button;
        private System.Windows.Forms.Button Cancel_button;
        /// <summary>
        /// Raw port names of the listed driver, in the same order as the combo box items; null
        /// until Populate finds ports, and OK checks for that before using it.
        /// </summary>
        private string[]   m_dc_port_names;
        /// <summary>
        /// Driver whose ports are listed; it is passed back together with the chosen port when OK
        /// is clicked.
        /// </summary>
        private string     m_dc_port_driver = string.Empty;

        private System.ComponentModel.IContainer components;

        public ConfigureDCInternet() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Must follow InitializeComponent, because Populate writes into the combo box that
            // method creates.
            Populate();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.DCOutputPort_label = new System.Windows.Forms.Label();
            this.DCOutputPort_comboBox = new System.Windows.Forms.ComboBox();
            this.OK_button = new System.Windows.Forms.Button();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // DCOutputPort_label
            // 
            this.DCOutputPort_label.Location = new System.Drawing.Point(4, 4);
            this.DCOutputPort_label.Name = "DCOutputPort_label";
            this.DCOutputPort_label.Size = new System.Drawing.Size(220, 20);
            this.DCOutputPort_label.Text = "Select Data Collector RTK Output Port:";
            // 
            // DCOutputPort_comboBox
            // 
            this.DCOutputPort_comboBox.Location = new System.Drawing.Point(4, 28);
            this.DCOutputPort_comboBox.Name = "DCOutputPort_comboBox";
            this.DCOutputPort_comboBox.Size = new System.Drawing.Size(220, 22);
            this.DCOutputPort_comboBox.TabIndex = 1;
            // 
            // OK_button
            // 
            this.OK_button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_button.Location = new System.Drawing.Point(10, 56);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new System.Drawing.Size(80, 20);
            this.OK_button.TabIndex = 2;
            this.OK_button.Text = "OK";
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // Cancel_button
            // 
            this.Cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Location = new System.Drawing.Point(130, 56);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new System.Drawing.Size(80, 20);
            this.Cancel_button.TabIndex = 3;
            this.Cancel_button.Text = "Cancel";
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // ConfigureDCInternet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.DCOutputPort_comboBox);
            this.Controls.Add(this.DCOutputPort_label);
            this.Menu = this.mainMenu1;
            this.Name = "ConfigureDCInternet";
            this.Text = "Configure DC Internet";
            this.ResumeLayout(false);
        }
        #endregion

        private void Populate () {
            DCOutputPort_comboBox.Items.Clear();
            // Resets both fields first, so a lookup that stops early leaves nothing that OK could
            // send.
            m_dc_port_driver = string.Empty;
            m_dc_port_names  = null;

            string names = string.Empty;
            uint category   = Convert.ToUInt32(PortCategory.PC_RS232);
            ErrorID status = DRVAPI.GetDCRadioOrModemRTKOutputPortDrivers(ref names, category);
            // The driver list comes back comma-separated and only its first entry is used; Split
            // always returns at least one element, so drivers[0] exists and is an empty string
            // when no names came back.
            string[] drivers = names.Split(',');
            if (drivers == null) {
                return;
            }

            // Request the control port names defined for the 1st driver.
            string port_names         = string.Empty;
            string port_friendly_name = string.Empty;
            status = DRVAPI.GetDCRadioOrModemRTKOutputPorts(drivers[0], ref port_names, ref port_friendly_name);

            m_dc_port_driver = drivers[0];
            // Kept apart from the combo text because the items show combined labels, while the
            // driver needs the bare port name.
            m_dc_port_names  = port_names.Split(',');

            // For example, "COM1,COM2" with "Bluetooth,Cable" becomes "COM1 (Bluetooth),COM2
            // (Cable)".
            string port_comma = CombinePortAndFriendlyNames(port_names, port_friendly_name);

            string current_driver = string.Empty;
            string current_port   = string.Empty;
            // Only current_port is used, to choose the initial combo selection; current_driver is
            // read but not used.
            status = DRVAPI.GetCurrentDCRadioOrModemRTKOutputPort(ref current_driver, ref current_port);

            Utilities.LoadCombo(port_comma, ref DCOutputPort_comboBox, current_port);
        }

        /// <summary>
        /// Joins each port name with the friendly name at the same position. Extra friendly names
        /// are dropped and missing ones give empty parentheses, so "A,B" with "x" yields "A (x),B
        /// ()". The result always has one entry per port name, which keeps the combo items aligned
        /// with m_dc_port_names.
        /// </summary>
        private string CombinePortAndFriendlyNames (string port_names_comma, string friendly_names_comma) {
            
            string[] port_names = port_names_comma.Split(',');
            string[] friendly_names = friendly_names_comma.Split(',');

            if (port_names == null || friendly_names == null) {
                return string.Empty;
            }

            int port_count = port_names.GetLength(0);
            int friendly_count = friendly_names.GetLength(0);

            string[] combined_names = new string [port_count];
            combined_names.Initialize();

            for (int i = 0; i < port_count; i++) {
                string friendly_name = string.Empty;
                if (i < friendly_count) {
                    friendly_name = friendly_names[i];
                }
                combined_names[i] = port_names[i] + " (" + friendly_name + ")";
            }

            // Rejoins the entries with commas between them and none after the last, the form
            // LoadCombo is given.
            string port_comma = string.Empty;
            for (int i = 0; i < port_count; i++) {
                port_comma += combined_names[i];
                if (i+1 < port_count) {
                    port_comma += ",";
                }
            }

            return port_comma;
        }

        private void OK_button_Click(object sender, System.EventArgs e) {
            int index = DCOutputPort_comboBox.SelectedIndex;
            // SelectedIndex is -1 when nothing is chosen, and the bounds check also covers a combo
            // with more items than stored names.
            if (m_dc_port_names != null && index >= 0 && index < m_dc_port_names.Length) {
                string port_name = m_dc_port_names[index];
                DRVAPI.SetDCRadioOrModemRTKOutputPort(m_dc_port_driver, port_name);
            }
        }

        private void Cancel_button_Click(object sender, System.EventArgs e) {
           
        }
    } // ConfigureDCInternet
} // netClientDriverAPI
