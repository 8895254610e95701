using System;
using System.Drawing;
using System.Windows.Forms;

namespace netClientDriverAPI
{
	/// <summary>
	/// Dialog for selecting the instrument driver.
	/// </summary>
	public class SelectInstrument : System.Windows.Forms.Form
	{

		DriverAPIInstrumentType m_initial_type;

		// Make sure these are not "" by default.  Otherwise the Driver will use the
		// default instrument if someone decides to cancel a dialog...
		private String m_initial_mfr=String.Empty;
		private String m_initial_model=String.Empty;

		private String m_ts_mfrs=String.Empty;
		private String m_base_mfrs=String.Empty;
		private String m_rover_mfrs=String.Empty;

		/// <summary>
		/// -1 means the type had no manufacturers and so has no entry in InstrumentTypeCombo.
		/// </summary>
		int m_inst_type_ts_index = -1;
		int m_inst_type_base_index = -1;
		int m_inst_type_rover_index = -1;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Button OK_button;
		private System.Windows.Forms.Button Cancel_button;

		private System.Windows.Forms.ComboBox InstrumentTypeCombo;
		private System.Windows.Forms.ComboBox ManufacturerCombo;
		private System.Windows.Forms.ComboBox ModelCombo;

		private System.Windows.Forms.Label TypeLabel;
		private System.Windows.Forms.Label ManufacturerLabel;
		private System.Windows.Forms.Label ModelLabel;

		public SelectInstrument()
		{
			InitializeComponent();

			// Load the settings file (driver.ini).  The instrument driver settings
			// (i.e. port and rate information) will also be loaded.
			DRVAPI.LoadSettingsFromINI();
			
			// Get a list of instrument manufacturers.  One for each type, ts, gps_base, 
			// gps_rover.  Unfortunately there is only one type of ini settings file and 
			// these different types of instruments need to use the same file.
			DRVAPI.GetInstrumentManufacturers( DriverAPIInstrumentType.INST_TYPE_TS, ref m_ts_mfrs );
			DRVAPI.GetInstrumentManufacturers( DriverAPIInstrumentType.INST_TYPE_GPS_BASE, ref m_base_mfrs );
			DRVAPI.GetInstrumentManufacturers( DriverAPIInstrumentType.INST_TYPE_GPS_ROVER, ref m_rover_mfrs );

			// Populate the types combo based on ts/gps_base/gps_rover manu lists
			int index = 0;
			if( m_ts_mfrs.Length > 0 )
			{
				// Use the term "Total Station" instead of the older "TS" designation.
				InstrumentTypeCombo.Items.Add( "Total Station" );
				m_inst_type_ts_index = index;
				++index;
			}
			if( m_base_mfrs.Length > 0 )
			{
				InstrumentTypeCombo.Items.Add( "Base Receiver" );
				m_inst_type_base_index = index;
				++index;
			}
			if( m_rover_mfrs.Length > 0 )
			{
				InstrumentTypeCombo.Items.Add( "Rover Receiver" );
				m_inst_type_rover_index = index;
				++index;
			}

			// This must run after the index fields are set, because the fallback below picks a
			// type by checking which indices exist.
			GetInitialInstrumentType();

			// Check for failure
			if( DriverAPIInstrumentType.INST_TYPE_NONE == m_initial_type )
			{
				// Here we give preference to GPS...
				if( m_inst_type_rover_index != -1 )
				{
					m_initial_type = DriverAPIInstrumentType.INST_TYPE_GPS_ROVER;
				}
				else if( m_inst_type_base_index != -1 )
				{
					m_initial_type = DriverAPIInstrumentType.INST_TYPE_GPS_BASE;
				}
				else if( m_inst_type_ts_index != -1 )
				{
					m_initial_type = DriverAPIInstrumentType.INST_TYPE_TS;
				}

				// Get the first instrument of that type if nothing is specified
				DRVAPI.GetSavedInstrumentDriverByType(m_initial_type, ref m_initial_mfr, ref m_initial_model);
			}

			// Set the initial instrument type combo selection
			if( DriverAPIInstrumentType.INST_TYPE_TS == m_initial_type )
			{
				InstrumentTypeCombo.SelectedIndex = m_inst_type_ts_index;
			}
			else if( DriverAPIInstrumentType.INST_TYPE_GPS_BASE == m_initial_type )
			{
				InstrumentTypeCombo.SelectedIndex = m_inst_type_base_index;
			}
			else if( DriverAPIInstrumentType.INST_TYPE_GPS_ROVER == m_initial_type )
			{
				InstrumentTypeCombo.SelectedIndex = m_inst_type_rover_index;
			}
			
			// Update the manufacturer and model combos
			UpdateManufacturerCombo();
			UpdateModelCombo();
		}

		private void GetInitialInstrumentType()
		{
			// The dialog should contain the information about the currently selected
			// instrument (which has to be either the last selected from this dialog
			// or by default the first instrument of one of the three types: ts, rover,
			// or base.
			DRVAPI.GetCurrentSelectedDriver( ref m_initial_type,
										ref m_initial_mfr,
										ref m_initial_model );

			if( DriverAPIInstrumentType.INST_TYPE_NONE == m_initial_type )
			{
				// If no drivers are currently being used then get the saved instrument.
				// At this point we are just using the first saved one in the list of
				// each type that is specified in the ini file or the first set in the
				// drivers loaded when the app was started.
				DRVAPI.GetSavedInstrumentDriver( ref m_initial_type, 
												ref m_initial_mfr,
												ref m_initial_model);
			}
		}
		
		void UpdateManufacturerCombo()
		{
			DriverAPIInstrumentType type = GetInstrumentType();

			String mfrs = String.Empty;
			if( DriverAPIInstrumentType.INST_TYPE_TS == type )
			{
				mfrs = m_ts_mfrs;
			}
			else if( DriverAPIInstrumentType.INST_TYPE_GPS_BASE == type )
			{
				mfrs = m_base_mfrs;
			}
			else if( DriverAPIInstrumentType.INST_TYPE_GPS_ROVER == type )
			{
				mfrs = m_rover_mfrs;
			}

			// they are all driver_api style strings - e.g. "mani1:mani2:mani3\n"
			Utilities.LoadCombo( mfrs, ref ManufacturerCombo, m_initial_mfr );
		}

		void UpdateModelCombo()
		{
			// Update the driver to show the correct model for the 
			// selected manufacturer
			String mfr = String.Empty;
			// With no manufacturer selected, models are queried with an empty name.
			if( ManufacturerCombo.SelectedItem != null )
			{
				mfr = ManufacturerCombo.SelectedItem.ToString();
			}

			String models = String.Empty;
			ErrorID error = DRVAPI.GetInstrumentModels( GetInstrumentType(), mfr, ref models );
			// The error is reported, but the model combo is still reloaded from whatever text the
			// call left in models.
			if( error != ErrorID.SUCCESS )
			{
				ReportErrors.Show( "Error querying models" );
			}

			// this is a string that's a colon separted string of models
			// e.g. "model1:model2:model3\n"
			Utilities.LoadCombo( models, ref ModelCombo, m_initial_model );
		}

		/// <summary>
		/// This maps a combo position back to an instrument type using the indices assigned in the
		/// constructor.
		/// </summary>
		private DriverAPIInstrumentType GetInstrumentType()
		{
			if( InstrumentTypeCombo.SelectedIndex == m_inst_type_ts_index )
			{
				return DriverAPIInstrumentType.INST_TYPE_TS;
			}
			else if( InstrumentTypeCombo.SelectedIndex == m_inst_type_base_index )
			{
				return DriverAPIInstrumentType.INST_TYPE_GPS_BASE;
			}
			else if( InstrumentTypeCombo.SelectedIndex == m_inst_type_rover_index )
			{
				return DriverAPIInstrumentType.INST_TYPE_GPS_ROVER;
			}
			return DriverAPIInstrumentType.INST_TYPE_NONE;
		}

		private void InstrumentTypeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Switching type replaces the remembered manufacturer and model with the saved driver
			// for the new type, so the combos preselect that driver instead of one from the old
			// type.
			m_initial_type = GetInstrumentType();

			// Get the first instrument of that type if nothing is specified
			DRVAPI.GetSavedInstrumentDriverByType(m_initial_type, ref m_initial_mfr, ref m_initial_model);

			UpdateManufacturerCombo();
			UpdateModelCombo();
		}

		private void OK_button_Click(object sender, System.EventArgs e)
		{
			String mfr = String.Empty;
			String model = String.Empty;
			if( ManufacturerCombo.SelectedItem != null )
			{
				mfr = ManufacturerCombo.SelectedItem.ToString();
			}
			if( ModelCombo.SelectedItem != null )
			{
				model = ModelCombo.SelectedItem.ToString();
			}
			
			// If nothing is selected, the driver is asked for empty manufacturer and model names.
			ErrorID error = DRVAPI.SelectInstrumentDriver( GetInstrumentType(), mfr, model ); 
			if( error != ErrorID.SUCCESS )
			{
				ReportErrors.Show( "Failed to load driver" );
				return;
			}

			// User has selected instrument, save the data
			DRVAPI.SaveSettingsToINI();
		}

		private void ManufacturerCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Changing the manufacturer reloads the models, still preselecting m_initial_model if
			// it is in the list.
			UpdateModelCombo();
		}

		///-----------------------------------------------------------------
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		///-----------------------------------------------------------------
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		///-----------------------------------------------------------------
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		///-----------------------------------------------------------------
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.OK_button = new System.Windows.Forms.Button();
			this.Cancel_button = new System.Windows.Forms.Button();
			this.InstrumentTypeCombo = new System.Windows.Forms.ComboBox();
			this.ManufacturerCombo = new System.Windows.Forms.ComboBox();
			this.ModelCombo = new System.Windows.Forms.ComboBox();
			this.TypeLabel = new System.Windows.Forms.Label();
			this.ManufacturerLabel = new System.Windows.Forms.Label();
			this.ModelLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// OK_button
			// 
			this.OK_button.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK_button.Location = new System.Drawing.Point(12, 112);
			this.OK_button.Name = "OK_button";
			this.OK_button.Size = new System.Drawing.Size(72, 20);
			this.OK_button.TabIndex = 0;
			this.OK_button.Text = "OK";
			this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
			// 
			// Cancel_button
			// 
			this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel_button.Location = new System.Drawing.Point(156, 112);
			this.Cancel_button.Name = "Cancel_button";
			this.Cancel_button.Size = new System.Drawing.Size(72, 20);
			this.Cancel_button.TabIndex = 1;
			this.Cancel_button.Text = "Cancel";
			// 
			// InstrumentTypeCombo
			// 
			this.InstrumentTypeCombo.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.InstrumentTypeCombo.Location = new System.Drawing.Point(128, 15);
			this.InstrumentTypeCombo.Name = "InstrumentTypeCombo";
			this.InstrumentTypeCombo.Size = new System.Drawing.Size(100, 22);
			this.InstrumentTypeCombo.TabIndex = 2;
			this.InstrumentTypeCombo.SelectedIndexChanged += new System.EventHandler(this.InstrumentTypeCombo_SelectedIndexChanged);
			// 
			// ManufacturerCombo
			// 
			this.ManufacturerCombo.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ManufacturerCombo.Location = new System.Drawing.Point(128, 43);
			this.ManufacturerCombo.Name = "ManufacturerCombo";
			this.ManufacturerCombo.Size = new System.Drawing.Size(100, 22);
			this.ManufacturerCombo.TabIndex = 3;
			this.ManufacturerCombo.SelectedIndexChanged += new System.EventHandler(this.ManufacturerCombo_SelectedIndexChanged);
			// 
			// ModelCombo
			// 
			this.ModelCombo.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ModelCombo.Location = new System.Drawing.Point(128, 71);
			this.ModelCombo.Name = "ModelCombo";
			this.ModelCombo.Size = new System.Drawing.Size(100, 22);
			this.ModelCombo.TabIndex = 4;
			// 
			// TypeLabel
			// 
			this.TypeLabel.Location = new System.Drawing.Point(12, 15);
			this.TypeLabel.Name = "TypeLabel";
			this.TypeLabel.Size = new System.Drawing.Size(100, 20);
			this.TypeLabel.Text = "Type:";
			// 
			// ManufacturerLabel
			// 
			this.ManufacturerLabel.Location = new System.Drawing.Point(12, 43);
			this.ManufacturerLabel.Name = "ManufacturerLabel";
			this.ManufacturerLabel.Size = new System.Drawing.Size(100, 20);
			this.ManufacturerLabel.Text = "Manufacturer:";
			// 
			// ModelLabel
			// 
			this.ModelLabel.Location = new System.Drawing.Point(12, 71);
			this.ModelLabel.Name = "ModelLabel";
			this.ModelLabel.Size = new System.Drawing.Size(100, 20);
			this.ModelLabel.Text = "Model:";
			// 
			// SelectInstrument
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.ModelLabel);
			this.Controls.Add(this.ManufacturerLabel);
			this.Controls.Add(this.TypeLabel);
			this.Controls.Add(this.ModelCombo);
			this.Controls.Add(this.ManufacturerCombo);
			this.Controls.Add(this.InstrumentTypeCombo);
			this.Controls.Add(this.Cancel_button);
			this.Controls.Add(this.OK_button);
			this.Menu = this.mainMenu1;
			this.Name = "SelectInstrument";
			this.Text = "Select Instrument";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
