using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using netDriverAPIClient;

namespace netClientDriverAPI
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuFile;
		private System.Windows.Forms.MenuItem menuFileSelectDriver;
		private System.Windows.Forms.MenuItem menuFileExit;
		private System.Windows.Forms.MenuItem menuCommands;
		private System.Windows.Forms.MenuItem menuHelp;
		private System.Windows.Forms.MenuItem menuHelpAbout;
		private System.Windows.Forms.MenuItem menuFileConfigureInstrument;
		private System.Windows.Forms.MenuItem DebugToMonitor;
		private System.Windows.Forms.MenuItem StopDebugLog;
		private System.Windows.Forms.MenuItem menuItemSendCommand;
		private System.Windows.Forms.MenuItem menuItemGetPosition;
		private System.Windows.Forms.MenuItem menuItemSatelliteTable;
		private System.Windows.Forms.MenuItem menuItemGPSUtilities;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuFile = new System.Windows.Forms.MenuItem();
			this.menuFileSelectDriver = new System.Windows.Forms.MenuItem();
			this.menuFileConfigureInstrument = new System.Windows.Forms.MenuItem();
			this.DebugToMonitor = new System.Windows.Forms.MenuItem();
			this.StopDebugLog = new System.Windows.Forms.MenuItem();
			this.menuFileExit = new System.Windows.Forms.MenuItem();
			this.menuCommands = new System.Windows.Forms.MenuItem();
			this.menuItemSendCommand = new System.Windows.Forms.MenuItem();
			this.menuHelp = new System.Windows.Forms.MenuItem();
			this.menuHelpAbout = new System.Windows.Forms.MenuItem();
			this.menuItemGetPosition = new System.Windows.Forms.MenuItem();
			this.menuItemSatelliteTable = new System.Windows.Forms.MenuItem();
			this.menuItemGPSUtilities = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuFile,
																					  this.menuCommands,
																					  this.menuHelp});
			// 
			// menuFile
			// 
			this.menuFile.Index = 0;
			this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuFileSelectDriver,
																					 this.menuFileConfigureInstrument,
																					 this.DebugToMonitor,
																					 this.StopDebugLog,
																					 this.menuFileExit});
			this.menuFile.Text = "&File";
			this.menuFile.Click += new System.EventHandler(this.menuFile_Click);
			// 
			// menuFileSelectDriver
			// 
			this.menuFileSelectDriver.Index = 0;
			this.menuFileSelectDriver.Text = "Select &Driver";
			this.menuFileSelectDriver.Click += new System.EventHandler(this.menuFileSelectDriver_Click);
			// 
			// menuFileConfigureInstrument
			// 
			this.menuFileConfigureInstrument.Index = 1;
			this.menuFileConfigureInstrument.Text = "Configure Instrument";
			this.menuFileConfigureInstrument.Click += new System.EventHandler(this.menuFileConfigureInstrument_Click);
			// 
			// DebugToMonitor
			// 
			this.DebugToMonitor.Index = 2;
			this.DebugToMonitor.Text = "Debug to Monitor";
			this.DebugToMonitor.Click += new System.EventHandler(this.DebugToMonitor_Click);
			// 
			// StopDebugLog
			// 
			this.StopDebugLog.Index = 3;
			this.StopDebugLog.Text = "Stop Debug Log";
			this.StopDebugLog.Click += new System.EventHandler(this.StopDebugLog_Click);
			// 
			// menuFileExit
			// 
			this.menuFileExit.Index = 4;
			this.menuFileExit.Text = "E&xit";
			this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
			// 
			// menuCommands
			// 
			this.menuCommands.Index = 1;
			this.menuCommands.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemGetPosition,
																						 this.menuItemSatelliteTable,
																						 this.menuItemSendCommand,
																						 this.menuItemGPSUtilities});
			this.menuCommands.Text = "&Functions";
			this.menuCommands.Click += new System.EventHandler(this.menuCommands_Click);
			// 
			// menuItemSendCommand
			// 
			this.menuItemSendCommand.Index = 2;
			this.menuItemSendCommand.Text = "Send Command";
			this.menuItemSendCommand.Click += new System.EventHandler(this.menuItemSendCommand_Click);
			// 
			// menuHelp
			// 
			this.menuHelp.Index = 2;
			this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuHelpAbout});
			this.menuHelp.Text = "&Help";
			// 
			// menuHelpAbout
			// 
			this.menuHelpAbout.Index = 0;
			this.menuHelpAbout.Text = "&About";
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
			// 
			// menuItemGetPosition
			// 
			this.menuItemGetPosition.Index = 0;
			this.menuItemGetPosition.Text = "Get &Position";
			this.menuItemGetPosition.Click += new System.EventHandler(this.menuFileGetPosition_Click);
			// 
			// menuItemSatelliteTable
			// 
			this.menuItemSatelliteTable.Index = 1;
			this.menuItemSatelliteTable.Text = "Satellite &Table";
			this.menuItemSatelliteTable.Click += new System.EventHandler(this.menuFileSatelliteTable_Click);
			// 
			// menuItemGPSUtilities
			// 
			this.menuItemGPSUtilities.Index = 3;
			this.menuItemGPSUtilities.Text = "GPS Utilities";
			this.menuItemGPSUtilities.Click += new System.EventHandler(this.menuItemGPSUtilities_Click);
			//
			// Form1
			//
			this.Name = "Form1";
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 188);
			this.ControlBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Text = "Demo DriverAPI Client";
			this.ResumeLayout(false);

			}
		#endregion

		/// <summary>
		/// Starts the driver library and, when startup succeeds, loads settings and offers to
		/// reconnect to the last instrument. If Startup fails, the constructor returns early, so no
		/// INI settings are loaded and no instrument is selected.
		/// </summary>
		public Form1()
		{
			InitializeComponent();

			// do custom initialization here

			// find the path of the assembly (used to build the ini file path)
			string assembly_path=System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
			// start driverapi, everything will go to the assembly path
			ErrorID error=DRVAPI.Startup(assembly_path, assembly_path, true, null);
			// check for error
			if(error!=ErrorID.ERR_OK)
			{
				ReportErrors.Show("Startup failed");
				// The form still opens after a failed startup. Menu handlers will then call into a
				// library that never started.
				return;
			}

			// load settings from ini file
			error=DRVAPI.LoadSettingsFromINI();

			// load last-used instrument settings from ini file
			if(PromptLoadLastDriver())
			{
				// save instrument settings back to ini
				DRVAPI.SaveSettingsToINI();
			}

		}

		/// <summary>
		/// The finalizer is empty. Library shutdown happens only through the Exit menu item, never
		/// when the form is collected.
		/// </summary>
		~Form1()
		{
		}
		
		/// <summary>
		/// Shows the library version as "major.minor". For example, 2 and 5 display as "2.5". When
		/// show is false, only a failed query is reported.
		/// </summary>
		private static void DisplayDllVersion(bool show)
		{
			int major=0;
			int minor=0;
			if(DRVAPI.GetVersion(ref major, ref minor)!=ErrorID.ERR_OK)
			{
				netClientDriverAPI.ReportErrors.Show("Failed to get driverapi version.");
				return;
			}
			if(show)
			{
				string msg="Using DriverAPI version: "+major.ToString()+"."+minor.ToString();
				System.Windows.Forms.MessageBox.Show(msg, "GetVersion");
			}
		}

		// this is our status callback function
		protected static StatusDialog m_status_dialog;
		/// <summary>
		/// The status dialog is a single static instance shared by every caller, so nested Start
		/// calls reuse the same window. Each Start must be paired with CloseStatusDialog once the
		/// blocking library call returns.
		/// </summary>
		static public STATUS_CALLBACK StartStatusDialog()
		{
			// The dialog is created only on first use. A later call while it is open returns a
			// callback to the existing dialog.
			if(m_status_dialog==null)
			{
				m_status_dialog=new StatusDialog();
				// when this returns, the dialog should be showing
				m_status_dialog.Show();
				// update the dialog with the blank string
				m_status_dialog.Update();
			}
			// return the method to update the status dialog
			return new STATUS_CALLBACK(m_status_dialog.UpdateStatus);
		}
		/// <summary>
		/// Always returns null, so callers can overwrite their callback variable and drop the
		/// delegate to the closed dialog. The static field is cleared even if Close throws.
		/// </summary>
		static public STATUS_CALLBACK CloseStatusDialog()
		{
			if(m_status_dialog!=null)
			{
				// close the dlg
				try
				{
					m_status_dialog.Close();
				}
				catch{} // we can ignore exceptions here
			}
			m_status_dialog=null;
			return null;
		}

		/// <summary>
		/// Returns true only when an instrument is connected. On a true result, the caller writes
		/// the settings back to the INI.
		/// </summary>
		static bool PromptLoadLastDriver()
		{
			DriverAPIInstrumentType it=DriverAPIInstrumentType.INST_TYPE_NONE;
			string friendly=string.Empty;
			string unique=string.Empty;
			DRVAPI.GetSavedInstrumentDriver(ref it, ref friendly, ref unique);
			if(it==DriverAPIInstrumentType.INST_TYPE_NONE)
			{
				// With no saved instrument, this falls back to the full interactive selection,
				// including port setup and instrument configuration.
				return SelectDriver();
			}

			// prompt
			if(System.Windows.Forms.MessageBox.Show("Connect to last?", "Connect to "+friendly+" "+unique+"?", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question,System.Windows.Forms.MessageBoxDefaultButton.Button1)==System.Windows.Forms.DialogResult.No)
			{
				return false;
			}

			// re-load the driver and settings
			ErrorID error=ErrorID.ERR_OK;
			error=DRVAPI.SelectInstrumentDriver(it, friendly, unique);
			// check for error
			if(error!=ErrorID.ERR_OK)
			{
				ReportErrors.Show("Failed to load last driver");
				return false;
			}
			// The instrument's saved settings can only be loaded after its driver has been
			// selected.
			error=DRVAPI.LoadInstrumentSettingsFromINI();
			// check for error
			if(error!=ErrorID.ERR_OK)
			{
				ReportErrors.Show("Failed to load settings for last driver");
				return false;
			}

			// now, re-assign the instrument port
			string portclass=string.Empty;
			string port=string.Empty;
			PortSettings settings=new PortSettings();
			// get the instrument port settings 
			// class provides enumeration, for all others, use "COM"
			DRVAPI.GetInstrumentPortSettings(ref portclass, ref port, ref settings); 
			// The port is reassigned from the settings just loaded, so a class or port that is
			// missing on this device fails here.
			error=DRVAPI.AssignInstrumentPort(portclass, port, settings);
			// but we may still get an error if the port class is unavailable
			if(error!=ErrorID.ERR_OK)
			{
				ReportErrors.Show("Failed to assign instrument port.\nCheck port settings.");
				// show the port settings
				PortSettingsForm psettings=new PortSettingsForm();
				// Even after the user confirms new port settings, the code goes on to the
				// communication attempt without retrying the assignment. Success of the connection
				// decides the result.
				if(psettings.ShowDialog()!=System.Windows.Forms.DialogResult.OK)
				{
					return false;
				}
			}

			// start communication
			STATUS_CALLBACK status_cb=Form1.StartStatusDialog();
			// This call blocks, so the status dialog must already be showing to receive progress
			// through the callback.
			error=DRVAPI.GuaranteeInstrumentCommunication(status_cb);
			status_cb=Form1.CloseStatusDialog();
			if(error!=ErrorID.ERR_OK)
			{
				ReportErrors.Show("Could not establish communication.");
				return false;
			}

			// inform
			System.Windows.Forms.MessageBox.Show("Communication Established", "Success!");

			// done
			return true;
		}

		private void menuFileSelectDriver_Click(object sender, System.EventArgs e)
		{
			// select the instrument
			SelectDriver();
		}

		/// <summary>
		/// The steps run in a fixed order: pick the driver, load its settings, set the port,
		/// connect, save the settings, then configure. Cancelling any dialog stops the sequence and
		/// returns false.
		/// </summary>
		static bool SelectDriver()
		{
			SelectInstrument driver_form=new SelectInstrument();
			if(driver_form.ShowDialog()!=System.Windows.Forms.DialogResult.OK)
			{
				return false;
			}

			// success

			// re-load the instrument class settings from the INI
			DRVAPI.LoadInstrumentSettingsFromINI();

			PortSettingsForm settings_form=new PortSettingsForm();
			if(settings_form.ShowDialog()!=System.Windows.Forms.DialogResult.OK)
			{
				return false;
			}

			// start communication
			STATUS_CALLBACK status_cb=Form1.StartStatusDialog();
			ErrorID error=DRVAPI.GuaranteeInstrumentCommunication(status_cb);
			status_cb=Form1.CloseStatusDialog();
			if(error==ErrorID.ERR_OK)
			{
				System.Windows.Forms.MessageBox.Show("Communication Established", "Success!");
			}
			else
			{
				ReportErrors.Show("Could not establish communication!");
				return false;
			}

			// save instrument settings to ini file
			DRVAPI.SaveInstrumentSettingsToINI();

			// now configure the instrument
			return ConfigureInstrument(false);
		}

		private void menuFileGetPosition_Click(object sender, System.EventArgs e)
		{
			GPS_Ports_Form gps_ports_form=new GPS_Ports_Form();
			gps_ports_form.Show();
		}

		private void menuFileExit_Click(object sender, System.EventArgs e)
		{
			if(DRVAPI.Shutdown()!=ErrorID.ERR_OK)
			{
				ReportErrors.Show("Failed to shutdown driverapi.");
			}
			this.Close();
		}

		private void menuFile_Click(object sender, System.EventArgs e)
		{
		
		}

		private void menuHelpAbout_Click(object sender, System.EventArgs e)
		{
			DisplayDllVersion(true);
		}

		/// <summary>
		/// Streaming lets the library poll the instrument on its own instead of blocking this
		/// thread on each request. The stream is stopped after the table closes, even if it failed
		/// to start.
		/// </summary>
		private void menuFileSatelliteTable_Click(object sender, System.EventArgs e)
		{
			// this function demonstrates a common pattern when using the driverapi functions

			// this function demonstrates the non-blocking operation
			// we cannot call GetSatInfo() repeatedly as the driver communicates with the instrument
			// the 1 second polling interval to the instrument would tie up our calling thread
			// so, first we start a 'stream'

			// start streaming satellite information from the instrument to the driverapi
			STATUS_CALLBACK status_cb=Form1.StartStatusDialog();
			ErrorID error=DRVAPI.StartSatInfoStream(status_cb);
			status_cb=Form1.CloseStatusDialog();
			// check for error
			if(error!=ErrorID.ERR_OK)
			{
				ReportErrors.Show("Failed to start satellite info stream.");
				// not fatal
			}

			// show the sat info
			SatelliteTable sat_table=new SatelliteTable();
			// The dialog is modal, so the stream stays on only while the table is open.
			sat_table.ShowDialog();
			sat_table.Dispose();

			// now we don't need the stream, so we turn it off
			status_cb=Form1.StartStatusDialog();
			error=DRVAPI.StopSatInfoStream(status_cb);
			status_cb=Form1.CloseStatusDialog();
			// check for error
			if(error!=ErrorID.ERR_OK)
			{
				ReportErrors.Show("Failed to stop satellite info stream.");
			}
		}

		private void menuCommands_Click(object sender, System.EventArgs e)
		{
		
		}

		private void menuFileConfigureInstrument_Click(object sender, System.EventArgs e)
		{
			ConfigureInstrument(true);
		}

		/// <summary>
		/// When guarantee_communication is set, the code first connects. The user may still
		/// continue setup without communication, and No is the default answer. Returns false if any
		/// settings dialog is cancelled.
		/// </summary>
		static bool ConfigureInstrument(bool guarantee_communication)
		{
			// if necessary, make sure we have communcation with the instrument
			if(guarantee_communication)
			{
				STATUS_CALLBACK status_callback=Form1.StartStatusDialog();
				ErrorID error=DRVAPI.GuaranteeInstrumentCommunication(status_callback);
				status_callback=Form1.CloseStatusDialog();
				// check for error
				if(error!=ErrorID.ERR_OK)
				{
					ReportErrors.Show("Could not establish communication!");
					// Only an explicit Yes continues, because closing the box also counts as not
					// Yes.
					if(System.Windows.Forms.DialogResult.Yes!=System.Windows.Forms.MessageBox.Show("Continue to setup?", "No communication...", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2))
					{
						return false;
					}
				}
			}

			// which kind of instrument?
			if(DRVAPI.IsGPS())
			{
				// match the instruments receiver settings
				ReceiverSettingsForm rcv_settings=new ReceiverSettingsForm();
				if(System.Windows.Forms.DialogResult.OK!=rcv_settings.ShowDialog())
				{
					return false;
				}
			
				// match the instruments rtk settings
				RTKSettingsForm rtk_settings=new RTKSettingsForm();
				if(System.Windows.Forms.DialogResult.OK!=rtk_settings.ShowDialog())
				{
					return false;
				}

				// if it's a base, set the position
				if(DRVAPI.IsGPSBase())
				{
					if(System.Windows.Forms.DialogResult.Yes==System.Windows.Forms.MessageBox.Show("Configure Base Position?", "Base Position", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1))
					{
						// match the instruments base position
						BasePosition base_position=new BasePosition();
						if(System.Windows.Forms.DialogResult.OK!=base_position.ShowDialog())
						{
							return false;
						}
					}
				}
			}
			else
			{
				// TS
				ReportErrors.Show("No configuration for TS, yet.");
			}

			// completed success
			return true;
		}

		private void DebugToMonitor_Click(object sender, System.EventArgs e)
		{
			// turn on debug logging
			ErrorID error=DRVAPI.TurnDebugLoggingOn("DEBUG:", true, false, true, true, false, 0xffff);
			if(error==ErrorID.ERR_OK)
			{
				System.Windows.Forms.MessageBox.Show("Debug logging turned on.", "Success!");
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Debug logging not turned on.", "Error");
			}
		}

		private void StopDebugLog_Click(object sender, System.EventArgs e)
		{
			DRVAPI.TurnDebugLoggingOff();
			System.Windows.Forms.MessageBox.Show("Debug logging turned off.", "Success!");
		}

		private void menuItemSendCommand_Click(object sender, System.EventArgs e)
		{
			SendCommand cmdsend=new SendCommand();
			cmdsend.ShowDialog();
		}

		private void menuItemGPSUtilities_Click(object sender, System.EventArgs e)
		{
			GPSUtilities gpsutils=new GPSUtilities();
			gpsutils.ShowDialog();
		}

	}
}
