/*
 * Shows a modem settings dialog backed by the driver API. The constructor builds the controls and
 * then reads each setting from the driver. A setting whose read returns ERR_OK records that in its
 * m_has_* flag and enables its controls; a setting whose read fails shows "n/a" or an empty list
 * and is disabled. The OK button writes back only the settings whose flags are true, so the flags
 * are the state shared between reading and writing. Choosing an APN provider sets it in the driver
 * at once and re-reads the four APN fields that depend on it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace netClientDriverAPI
{
	/// <summary>
	/// Summary description for ConfigureModem.
	/// </summary>
	public class ConfigureModem : System.Windows.Forms.Form
	{
		/// <summary>
		/// Each flag is true only when the matching driver read returned ERR_OK. The Populate*
		/// methods set the flags and the GetAndApply* methods test them, so a field showing "n/a"
		/// is not written back.
		/// </summary>
		bool m_has_ip_and_port = false;
		bool m_has_band = false;
		bool m_has_protocol = false;
		bool m_has_csd_mode = false;
		bool m_has_dns = false;
		bool m_has_pin = false;
		bool m_has_auto_connect = false;
		bool m_has_apn_provider = false;
		bool m_has_apn_server = false;
		bool m_has_apn_username = false;
		bool m_has_apn_password = false;
		bool m_has_apn_gprs_dial = false;

		//Required designer variable.
		private IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label IPPort_text;
		private System.Windows.Forms.ComboBox CSDMode_comboBox;
		private System.Windows.Forms.Label CSDMode_label;
		private System.Windows.Forms.ComboBox Protocol_comboBox;
		private System.Windows.Forms.Label Protocol_label;
		private System.Windows.Forms.ComboBox Band_comboBox;
		private System.Windows.Forms.Label Band_label;
		private System.Windows.Forms.CheckBox AutoConnect_toggle;
		private System.Windows.Forms.TextBox PIN_edit;
		private System.Windows.Forms.Label PIN_label;
		private System.Windows.Forms.TextBox APNUsername_edit;
		private System.Windows.Forms.Label APNUsername_label;
		private System.Windows.Forms.TextBox APNServer_edit;
		private System.Windows.Forms.Label APNServer_label;
		private System.Windows.Forms.ComboBox APNProvider_comboBox;
		private System.Windows.Forms.Label APNProvider_label;
		private System.Windows.Forms.TextBox APNPassword_edit;
		private System.Windows.Forms.Label APNPassword_label;
		private System.Windows.Forms.TextBox APNGPRSDial_edit;
		private System.Windows.Forms.Label APNGPRSDial_label;
		private System.Windows.Forms.Button Cancel_button;
		private System.Windows.Forms.Button OK_button;
		private System.Windows.Forms.TextBox DNS_edit;
		private System.Windows.Forms.Label DNS_label;

		public ConfigureModem()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must run after InitializeComponent, because every Populate* method writes to
			// controls that InitializeComponent creates.
			Populate();
		}

		/// <summary>
		/// The readers run in sequence and are independent of each other; none of them looks at
		/// another's result.
		/// </summary>
		private void Populate()
		{
			PopulateIPAndPort();
			PopulateBand();
			PopulateProtocol();
			PopulateCSDMode();
			PopulateDNS();
			PopulatePIN();
			PopulateAutoConnect();
			PopulateAPNProvider();
			PopulateAPNServer();
			PopulateAPNUsername();
			PopulateAPNPassword();
			PopulateAPNGPRSDial();
		}

		private void PopulateIPAndPort()
		{
			string lret = string.Empty;
			// The driver fills lret only as far as its own code does. On any code other than
			// ERR_OK, the label is disabled and reads "IP/Port: n/a". There is no matching apply
			// step, so this value is display-only.
			m_has_ip_and_port = ( ErrorID.ERR_OK == DRVAPI.GetModemIPAndPortCombined(ref lret) );
			IPPort_text.Enabled = m_has_ip_and_port;
			IPPort_text.Text = "IP/Port: " + ( m_has_ip_and_port ? lret : "n/a" );
		}

		private void PopulateBand()
		{
			string lret = string.Empty;
			m_has_band = ( ErrorID.ERR_OK == DRVAPI.GetModemBands(ref lret) );
			Band_label.Enabled = m_has_band;
			Band_comboBox.Enabled = m_has_band;
			// The items are cleared before the flag is checked. If the read fails, the combo ends
			// up empty and disabled instead of keeping entries from an earlier populate.
			Band_comboBox.Items.Clear();
			if (m_has_band)
			{
				string selection = string.Empty;
				// The return code of this call is ignored. LoadCombo receives whatever selection
				// the call leaves, which starts as an empty string.
				DRVAPI.GetCurrentModemBand(ref selection);
				Utilities.LoadCombo(lret, ref Band_comboBox, selection);
			}
		}

		private void PopulateProtocol()
		{
			string lret = string.Empty;
			m_has_protocol = ( ErrorID.ERR_OK == DRVAPI.GetModemProtocols(ref lret) );
			Protocol_label.Enabled = m_has_protocol;
			Protocol_comboBox.Enabled = m_has_protocol;
			Protocol_comboBox.Items.Clear();
			if (m_has_protocol)
			{
				string selection = string.Empty;
				DRVAPI.GetCurrentModemProtocol(ref selection);
				Utilities.LoadCombo(lret, ref Protocol_comboBox, selection);
			}
		}

		private void PopulateCSDMode()
		{
			string lret = string.Empty;
			m_has_csd_mode = ( ErrorID.ERR_OK == DRVAPI.GetModemCSDModes(ref lret) );
			CSDMode_label.Enabled = m_has_csd_mode;
			CSDMode_comboBox.Enabled = m_has_csd_mode;
			CSDMode_comboBox.Items.Clear();
			if (m_has_csd_mode)
			{
				string selection = string.Empty;
				DRVAPI.GetCurrentModemCSDMode(ref selection);
				Utilities.LoadCombo(lret, ref CSDMode_comboBox, selection);
			}
		}

		private void PopulateDNS()
		{
			string lret = string.Empty;
			m_has_dns = ( ErrorID.ERR_OK == DRVAPI.GetModemDNS(ref lret) );
			DNS_label.Enabled = m_has_dns;
			DNS_edit.Enabled = m_has_dns;
			// When the read fails, the box shows "n/a". The flag is false in that case, so
			// GetAndApplyDNS skips it and the "n/a" text is not sent to the driver.
			DNS_edit.Text = ( m_has_dns ? lret : "n/a" );
		}

		private void PopulatePIN()
		{
			string lret = string.Empty;
			m_has_pin = ( ErrorID.ERR_OK == DRVAPI.GetModemPin(ref lret) );
			PIN_label.Enabled = m_has_pin;
			PIN_edit.Enabled = m_has_pin;
			PIN_edit.Text = ( m_has_pin ? lret : "n/a" );
		}

		private void PopulateAutoConnect()
		{
			bool lret = false;
			m_has_auto_connect = ( ErrorID.ERR_OK == DRVAPI.GetModemAutoConnect(ref lret) );
			AutoConnect_toggle.Enabled = m_has_auto_connect;
			// A failed read forces the box to unchecked as well as disabled, whatever lret holds.
			AutoConnect_toggle.Checked = ( m_has_auto_connect ? lret : false );
		}

		private void PopulateAPNProvider()
		{
			string lret = string.Empty;
			m_has_apn_provider = ( ErrorID.ERR_OK == DRVAPI.GetModemAPNProviders(ref lret) );
			APNProvider_label.Enabled = m_has_apn_provider;
			APNProvider_comboBox.Enabled = m_has_apn_provider;
			APNProvider_comboBox.Items.Clear();
			if (m_has_apn_provider)
			{
				string selection = string.Empty;
				DRVAPI.GetCurrentModemAPNProvider(ref selection);
				Utilities.LoadCombo(lret, ref APNProvider_comboBox, selection);
			}
		}

		private void PopulateAPNServer()
		{
			string lret = string.Empty;
			m_has_apn_server = ( ErrorID.ERR_OK == DRVAPI.GetModemAPNServer(ref lret) );
			APNServer_label.Enabled = m_has_apn_server;
			APNServer_edit.Enabled = m_has_apn_server;
			APNServer_edit.Text = ( m_has_apn_server ? lret : "n/a" );
		}

		private void PopulateAPNUsername()
		{
			string lret = string.Empty;
			m_has_apn_username = ( ErrorID.ERR_OK == DRVAPI.GetModemAPNUserName(ref lret) );
			APNUsername_label.Enabled = m_has_apn_username;
			APNUsername_edit.Enabled = m_has_apn_username;
			APNUsername_edit.Text = ( m_has_apn_username ? lret : "n/a" );
		}

		private void PopulateAPNPassword()
		{
			string lret = string.Empty;
			m_has_apn_password = ( ErrorID.ERR_OK == DRVAPI.GetModemAPNPassword(ref lret) );
			APNPassword_label.Enabled = m_has_apn_password;
			APNPassword_edit.Enabled = m_has_apn_password;
			APNPassword_edit.Text = ( m_has_apn_password ? lret : "n/a" );
		}

		private void PopulateAPNGPRSDial()
		{
			string lret = string.Empty;
			m_has_apn_gprs_dial = ( ErrorID.ERR_OK == DRVAPI.GetModemGPRSDial(ref lret) );
			APNGPRSDial_label.Enabled = m_has_apn_gprs_dial;
			APNGPRSDial_edit.Enabled = m_has_apn_gprs_dial;
			APNGPRSDial_edit.Text = ( m_has_apn_gprs_dial ? lret : "n/a" );
		}

		/// <summary>
		/// Driven by the SelectedIndexChanged wiring in InitializeComponent. It commits the
		/// provider immediately, not on OK.
		/// </summary>
		private void APNProvider_comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Get selection.
			string selection = string.Empty;
			Utilities.GetSelection(APNProvider_comboBox, ref selection);

			// Set the new APN provider.
			if ( DRVAPI.SetModemAPNProvider(selection) != ErrorID.ERR_OK )
			{
				// If the driver rejects the provider, the server, username, password and dial
				// fields keep their current contents and enabled states.
				return;
			}

			// Update the server, username, password, and dial fields.
			PopulateAPNServer();
			PopulateAPNUsername();
			PopulateAPNPassword();
			PopulateAPNGPRSDial();
		}

		/// <summary>
		/// This button's DialogResult is set to Cancel, which closes a dialog shown modally. No
		/// GetAndApply* method runs, so nothing is written. An APN provider change already made
		/// through the combo is not undone.
		/// </summary>
		private void Cancel_button_Click(object sender, System.EventArgs e)
		{
			// no need to do anything on cancel...
		}

		/// <summary>
		/// Runs before the dialog closes with its OK result. Each setter's return code is ignored,
		/// so one rejected setting does not stop the ones after it. The APN provider is not set
		/// here, and IP/port has no setter.
		/// </summary>
		private void OK_button_Click(object sender, System.EventArgs e)
		{
			// Apply settings.
			GetAndApplyBand();
			GetAndApplyProtocol();
			GetAndApplyCSDMode();
			GetAndApplyDNS();
			GetAndApplyPIN();
			GetAndApplyAutoConnect();
			GetAndApplyAPNServer();
			GetAndApplyAPNUsername();
			GetAndApplyAPNPassword();
			GetAndApplyAPNGPRSDial();
		}

		private void GetAndApplyBand()
		{
			if (m_has_band)
			{
				string selection = string.Empty;
				Utilities.GetSelection(Band_comboBox, ref selection);
				// The result of SetModemBand is discarded. A band the driver rejects gives no
				// feedback to the user.
				DRVAPI.SetModemBand(selection);
			}
		}

		private void GetAndApplyProtocol()
		{
			if (m_has_protocol)
			{
				string selection = string.Empty;
				Utilities.GetSelection(Protocol_comboBox, ref selection);
				DRVAPI.SetModemProtocol(selection);
			}
		}

		private void GetAndApplyCSDMode()
		{
			if (m_has_csd_mode)
			{
				string selection = string.Empty;
				Utilities.GetSelection(CSDMode_comboBox, ref selection);
				DRVAPI.SetModemCSDMode(selection);
			}
		}

		private void GetAndApplyDNS()
		{
			if (m_has_dns)
			{
				// The raw box text is sent unchanged, with no validation here.
				DRVAPI.SetModemDNS(DNS_edit.Text);
			}
		}

		private void GetAndApplyPIN()
		{
			if (m_has_pin)
			{
				DRVAPI.SetModemPin(PIN_edit.Text);
			}
		}

		private void GetAndApplyAutoConnect()
		{
			if (m_has_auto_connect)
			{
				// Unlike the text settings, this sends a bool taken from the checkbox state.
				DRVAPI.SetModemAutoConnect( AutoConnect_toggle.Checked );
			}
		}

		private void GetAndApplyAPNProvider()
		{
			if (m_has_apn_provider)
			{
				string selection = string.Empty;
				Utilities.GetSelection(APNProvider_comboBox, ref selection);
				DRVAPI.SetModemAPNProvider(selection);
			}
		}

		private void GetAndApplyAPNServer()
		{
			if (m_has_apn_server)
			{
				DRVAPI.SetModemAPNServer(APNServer_edit.Text);
			}
		}

		private void GetAndApplyAPNUsername()
		{
			if (m_has_apn_username)
			{
				DRVAPI.SetModemAPNUserName(APNUsername_edit.Text);
			}
		}

		private void GetAndApplyAPNPassword()
		{
			if (m_has_apn_password)
			{
				DRVAPI.SetModemAPNPassword(APNPassword_edit.Text);
			}
		}

		private void GetAndApplyAPNGPRSDial()
		{
			if (m_has_apn_gprs_dial)
			{
				DRVAPI.SetModemGPRSDial(APNGPRSDial_edit.Text);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.IPPort_text = new System.Windows.Forms.Label();
			this.CSDMode_comboBox = new System.Windows.Forms.ComboBox();
			this.CSDMode_label = new System.Windows.Forms.Label();
			this.Protocol_comboBox = new System.Windows.Forms.ComboBox();
			this.Protocol_label = new System.Windows.Forms.Label();
			this.Band_comboBox = new System.Windows.Forms.ComboBox();
			this.Band_label = new System.Windows.Forms.Label();
			this.AutoConnect_toggle = new System.Windows.Forms.CheckBox();
			this.PIN_edit = new System.Windows.Forms.TextBox();
			this.PIN_label = new System.Windows.Forms.Label();
			this.APNUsername_edit = new System.Windows.Forms.TextBox();
			this.APNUsername_label = new System.Windows.Forms.Label();
			this.APNServer_edit = new System.Windows.Forms.TextBox();
			this.APNServer_label = new System.Windows.Forms.Label();
			this.APNProvider_comboBox = new System.Windows.Forms.ComboBox();
			this.APNProvider_label = new System.Windows.Forms.Label();
			this.APNPassword_edit = new System.Windows.Forms.TextBox();
			this.APNPassword_label = new System.Windows.Forms.Label();
			this.APNGPRSDial_edit = new System.Windows.Forms.TextBox();
			this.APNGPRSDial_label = new System.Windows.Forms.Label();
			this.Cancel_button = new System.Windows.Forms.Button();
			this.OK_button = new System.Windows.Forms.Button();
			this.DNS_edit = new System.Windows.Forms.TextBox();
			this.DNS_label = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// IPPort_text
			// 
			this.IPPort_text.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.IPPort_text.Location = new System.Drawing.Point(5, 5);
			this.IPPort_text.Name = "IPPort_text";
			this.IPPort_text.Size = new System.Drawing.Size(215, 20);
			this.IPPort_text.Text = "IP/Port:";
			// 
			// CSDMode_comboBox
			// 
			this.CSDMode_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.CSDMode_comboBox.Location = new System.Drawing.Point(110, 79);
			this.CSDMode_comboBox.Name = "CSDMode_comboBox";
			this.CSDMode_comboBox.Size = new System.Drawing.Size(110, 22);
			this.CSDMode_comboBox.TabIndex = 19;
			// 
			// CSDMode_label
			// 
			this.CSDMode_label.Location = new System.Drawing.Point(5, 80);
			this.CSDMode_label.Name = "CSDMode_label";
			this.CSDMode_label.Size = new System.Drawing.Size(100, 20);
			this.CSDMode_label.Text = "CSD Mode:";
			// 
			// Protocol_comboBox
			// 
			this.Protocol_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.Protocol_comboBox.Location = new System.Drawing.Point(110, 54);
			this.Protocol_comboBox.Name = "Protocol_comboBox";
			this.Protocol_comboBox.Size = new System.Drawing.Size(110, 22);
			this.Protocol_comboBox.TabIndex = 18;
			// 
			// Protocol_label
			// 
			this.Protocol_label.Location = new System.Drawing.Point(5, 55);
			this.Protocol_label.Name = "Protocol_label";
			this.Protocol_label.Size = new System.Drawing.Size(100, 20);
			this.Protocol_label.Text = "Location:";
			// 
			// Band_comboBox
			// 
			this.Band_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.Band_comboBox.Location = new System.Drawing.Point(110, 29);
			this.Band_comboBox.Name = "Band_comboBox";
			this.Band_comboBox.Size = new System.Drawing.Size(110, 22);
			this.Band_comboBox.TabIndex = 17;
			// 
			// Band_label
			// 
			this.Band_label.Location = new System.Drawing.Point(5, 30);
			this.Band_label.Name = "Band_label";
			this.Band_label.Size = new System.Drawing.Size(100, 20);
			this.Band_label.Text = "Band:";
			// 
			// AutoConnect_toggle
			// 
			this.AutoConnect_toggle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.AutoConnect_toggle.Location = new System.Drawing.Point(5, 155);
			this.AutoConnect_toggle.Name = "AutoConnect_toggle";
			this.AutoConnect_toggle.Size = new System.Drawing.Size(215, 20);
			this.AutoConnect_toggle.TabIndex = 63;
			this.AutoConnect_toggle.Text = "Auto Connect";
			// 
			// PIN_edit
			// 
			this.PIN_edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.PIN_edit.Location = new System.Drawing.Point(110, 104);
			this.PIN_edit.Name = "PIN_edit";
			this.PIN_edit.Size = new System.Drawing.Size(110, 21);
			this.PIN_edit.TabIndex = 62;
			// 
			// PIN_label
			// 
			this.PIN_label.Location = new System.Drawing.Point(5, 105);
			this.PIN_label.Name = "PIN_label";
			this.PIN_label.Size = new System.Drawing.Size(100, 20);
			this.PIN_label.Text = "PIN:";
			// 
			// APNUsername_edit
			// 
			this.APNUsername_edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.APNUsername_edit.Location = new System.Drawing.Point(110, 229);
			this.APNUsername_edit.Name = "APNUsername_edit";
			this.APNUsername_edit.Size = new System.Drawing.Size(110, 21);
			this.APNUsername_edit.TabIndex = 72;
			// 
			// APNUsername_label
			// 
			this.APNUsername_label.Location = new System.Drawing.Point(5, 230);
			this.APNUsername_label.Name = "APNUsername_label";
			this.APNUsername_label.Size = new System.Drawing.Size(100, 20);
			this.APNUsername_label.Text = "APN Username:";
			// 
			// APNServer_edit
			// 
			this.APNServer_edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.APNServer_edit.Location = new System.Drawing.Point(110, 204);
			this.APNServer_edit.Name = "APNServer_edit";
			this.APNServer_edit.Size = new System.Drawing.Size(110, 21);
			this.APNServer_edit.TabIndex = 71;
			// 
			// APNServer_label
			// 
			this.APNServer_label.Location = new System.Drawing.Point(5, 205);
			this.APNServer_label.Name = "APNServer_label";
			this.APNServer_label.Size = new System.Drawing.Size(100, 20);
			this.APNServer_label.Text = "APN Server:";
			// 
			// APNProvider_comboBox
			// 
			this.APNProvider_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.APNProvider_comboBox.Location = new System.Drawing.Point(110, 179);
			this.APNProvider_comboBox.Name = "APNProvider_comboBox";
			this.APNProvider_comboBox.Size = new System.Drawing.Size(110, 22);
			this.APNProvider_comboBox.TabIndex = 70;
			this.APNProvider_comboBox.SelectedIndexChanged += new System.EventHandler(this.APNProvider_comboBox_SelectedIndexChanged);
			// 
			// APNProvider_label
			// 
			this.APNProvider_label.Location = new System.Drawing.Point(5, 180);
			this.APNProvider_label.Name = "APNProvider_label";
			this.APNProvider_label.Size = new System.Drawing.Size(100, 20);
			this.APNProvider_label.Text = "APN Provider:";
			// 
			// APNPassword_edit
			// 
			this.APNPassword_edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.APNPassword_edit.Location = new System.Drawing.Point(110, 254);
			this.APNPassword_edit.Name = "APNPassword_edit";
			this.APNPassword_edit.Size = new System.Drawing.Size(110, 21);
			this.APNPassword_edit.TabIndex = 73;
			// 
			// APNPassword_label
			// 
			this.APNPassword_label.Location = new System.Drawing.Point(5, 255);
			this.APNPassword_label.Name = "APNPassword_label";
			this.APNPassword_label.Size = new System.Drawing.Size(100, 20);
			this.APNPassword_label.Text = "APN Password:";
			// 
			// APNGPRSDial_edit
			// 
			this.APNGPRSDial_edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.APNGPRSDial_edit.Location = new System.Drawing.Point(110, 279);
			this.APNGPRSDial_edit.Name = "APNGPRSDial_edit";
			this.APNGPRSDial_edit.Size = new System.Drawing.Size(110, 21);
			this.APNGPRSDial_edit.TabIndex = 74;
			// 
			// APNGPRSDial_label
			// 
			this.APNGPRSDial_label.Location = new System.Drawing.Point(5, 280);
			this.APNGPRSDial_label.Name = "APNGPRSDial_label";
			this.APNGPRSDial_label.Size = new System.Drawing.Size(100, 20);
			this.APNGPRSDial_label.Text = "APN GPRS Dial:";
			// 
			// Cancel_button
			// 
			this.Cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel_button.Location = new System.Drawing.Point(140, 305);
			this.Cancel_button.Name = "Cancel_button";
			this.Cancel_button.Size = new System.Drawing.Size(80, 20);
			this.Cancel_button.TabIndex = 81;
			this.Cancel_button.Text = "Cancel";
			this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
			// 
			// OK_button
			// 
			this.OK_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.OK_button.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK_button.Location = new System.Drawing.Point(10, 305);
			this.OK_button.Name = "OK_button";
			this.OK_button.Size = new System.Drawing.Size(80, 20);
			this.OK_button.TabIndex = 80;
			this.OK_button.Text = "OK";
			this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
			// 
			// DNS_edit
			// 
			this.DNS_edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.DNS_edit.Location = new System.Drawing.Point(110, 129);
			this.DNS_edit.Name = "DNS_edit";
			this.DNS_edit.Size = new System.Drawing.Size(110, 21);
			this.DNS_edit.TabIndex = 93;
			// 
			// DNS_label
			// 
			this.DNS_label.Location = new System.Drawing.Point(5, 130);
			this.DNS_label.Name = "DNS_label";
			this.DNS_label.Size = new System.Drawing.Size(100, 20);
			this.DNS_label.Text = "DNS:";
			// 
			// ConfigureModem
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.DNS_edit);
			this.Controls.Add(this.DNS_label);
			this.Controls.Add(this.Cancel_button);
			this.Controls.Add(this.OK_button);
			this.Controls.Add(this.APNGPRSDial_edit);
			this.Controls.Add(this.APNGPRSDial_label);
			this.Controls.Add(this.APNUsername_edit);
			this.Controls.Add(this.APNUsername_label);
			this.Controls.Add(this.APNServer_edit);
			this.Controls.Add(this.APNServer_label);
			this.Controls.Add(this.APNProvider_comboBox);
			this.Controls.Add(this.APNProvider_label);
			this.Controls.Add(this.APNPassword_edit);
			this.Controls.Add(this.APNPassword_label);
			this.Controls.Add(this.AutoConnect_toggle);
			this.Controls.Add(this.PIN_edit);
			this.Controls.Add(this.PIN_label);
			this.Controls.Add(this.CSDMode_comboBox);
			this.Controls.Add(this.CSDMode_label);
			this.Controls.Add(this.Protocol_comboBox);
			this.Controls.Add(this.Protocol_label);
			this.Controls.Add(this.Band_comboBox);
			this.Controls.Add(this.Band_label);
			this.Controls.Add(this.IPPort_text);
			this.Menu = this.mainMenu1;
			this.Name = "ConfigureModem";
			this.Text = "Configure Modem";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
