/*
 * Shows the receiver settings read through DRVAPI and writes the edited values back through it.
 * The constructor builds the controls and then runs Populate, which calls one driver getter per
 * setting. Each getter's ERR_OK result is stored in an m_has_ flag, and that flag enables or
 * disables the matching label and control. When OK is clicked, OK_button_Click runs one
 * GetAndApply method per setting. Every setter call in those methods sits behind the matching
 * flag, so a setting whose read failed is never written back. Combo boxes are filled with
 * Utilities.LoadCombo and read with Utilities.GetSelection.
 */
using netDriverAPIClient;

namespace netClientDriverAPI 
{
	/// <summary>
	/// The OK and Cancel buttons carry DialogResult values, so a caller that shows this dialog
	/// modally can tell which one closed it. Only OK sends anything to the driver.
	/// </summary>
	public class ReceiverSettingsForm : System.Windows.Forms.Form 
	{
		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.MainMenu mainMenu1;
		
		private System.Windows.Forms.Button AntennaTypeConfig;
		private System.Windows.Forms.ComboBox AntennaType_comboBox;
		private System.Windows.Forms.Label AntennaType_label;
		private System.Windows.Forms.Label AntennaHeight_label;
		private System.Windows.Forms.TextBox AntennaHeight_edit;
		private System.Windows.Forms.TextBox ElevationMask_edit;
		private System.Windows.Forms.Label ElevationMask_label;
		private System.Windows.Forms.Label PositionRate_label;
		private System.Windows.Forms.ComboBox PositionRate_comboBox;
		private System.Windows.Forms.ComboBox DGPSType_comboBox;
		private System.Windows.Forms.Label DGPSType_label;
		private System.Windows.Forms.TextBox DGPSAgeLimit_edit;
		private System.Windows.Forms.Label DGPSAgeLimit_label;
		private System.Windows.Forms.ComboBox VeriposRegion_comboBox;
		private System.Windows.Forms.Label VeriposRegion_label;
		private System.Windows.Forms.ComboBox RTKCalculation_comboBox;
		private System.Windows.Forms.Label RTKCalculation_label;
		private System.Windows.Forms.ComboBox AmbiguityFixing_comboBox;
		private System.Windows.Forms.Label AmbiguityFixing_label;
		private System.Windows.Forms.ComboBox MultipathReduction_comboBox;
		private System.Windows.Forms.Label MultipathReduction_label;
		private System.Windows.Forms.CheckBox CoopTracking_toggle;
		private System.Windows.Forms.CheckBox UseSBAS_toggle;
		private System.Windows.Forms.CheckBox UseGLONASS_toggle;
		private System.Windows.Forms.Button Cancel_button;
		private System.Windows.Forms.Button OK_button;
		private System.Windows.Forms.CheckBox UseGalileo_toggle;
		
		/// <summary>
		/// There is one flag per setting. It is true when that setting's DRVAPI getter returned
		/// ERR_OK during Populate. The flag decides both whether the control can be edited and
		/// whether its GetAndApply method sends a value.
		/// </summary>
		private bool m_has_antenna_height;
		private bool m_has_elevation_mask;
		private bool m_has_position_rate;
		private bool m_has_dgps_type;
		private bool m_has_dgps_age_limit;
		private bool m_has_veripos_region;
		private bool m_has_rtk_calculation;
		private bool m_has_multipath_reduction;
		private bool m_has_ambiguity_fixing;
		private bool m_has_coop_tracking;
		private bool m_has_use_sbas;
		private bool m_has_use_glonass;
		private bool m_has_use_galileo;

		//-----------------------------------------------------------------------

		public ReceiverSettingsForm() 
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// This must come after InitializeComponent, because every Populate method writes to
			// controls that InitializeComponent creates.
			Populate();
		
		}
		
		//-----------------------------------------------------------------------

		private void Populate()
		{
			// Each call touches only its own controls and flag, so the results do not depend on
			// the order of these calls.
			PopulateAntenna();
			PopulateAntennaHeight();
			PopulateElevationMask();
			PopulatePositionRate();
			PopulateDGPSType();
			PopulateDGPSAgeLimit();
			PopulateVeriposRegion();
			PopulateRTKCalculation();
			PopulateMultipathReduction();
			PopulateAmbiguityFixing();
			PopulateCoopTracking();
			PopulateUseSBAS();
			PopulateUseGLONASS();
			PopulateUseGalileo();
		}

		private void PopulateAntenna()
		{
			string antenna_models_list = System.String.Empty;
			string default_antenna_model = System.String.Empty;
			DRVAPI.GetRecommendedGPSAntennas(ref antenna_models_list, ref default_antenna_model);
			string config_file = System.String.Empty;
			string receiver_antenna_model = System.String.Empty;
			DRVAPI.GetCachedGPSAntenna(ref config_file, ref receiver_antenna_model);
			// Loads the antenna combo from the default model string and passes the model cached
			// for the receiver as the item to select. Unlike the other combos, this one is not
			// cleared first and has no availability flag.
			Utilities.LoadCombo(default_antenna_model, ref this.AntennaType_comboBox, receiver_antenna_model);
		}

		private void PopulateAntennaHeight()
		{
			// Enabled comes from the flag as it currently stands, because this method makes no
			// driver read. The box always starts with the text 0.0.
			AntennaHeight_edit.Enabled = m_has_antenna_height;
			AntennaHeight_edit.Text = "0.0";
		}

		private void PopulateElevationMask()
		{
			string config_file = System.String.Empty;
			double mask = 0.0;
			// A nonzero error code disables both the label and the edit box, and the box then
			// shows n/a.
			m_has_elevation_mask = (ErrorID.ERR_OK == DRVAPI.GetGPSElevationMask(ref config_file, ref mask));
			ElevationMask_label.Enabled = m_has_elevation_mask;
			ElevationMask_edit.Enabled = m_has_elevation_mask;
			// The driver supplies radians and the box shows whole degrees: 0.2618 rad gives
			// 15.0002 and then 15. A value exactly halfway between two integers goes to the even
			// one under Convert.ToInt32.
			if (m_has_elevation_mask)
				// Convert value in radians to an integral value in degrees
				ElevationMask_edit.Text = System.Convert.ToInt32(mask*180.0/System.Math.PI).ToString();
			else
				ElevationMask_edit.Text = "n/a";
		}

		private void PopulatePositionRate()
		{
			string config_file = System.String.Empty;
			string list_of_position_rates = System.String.Empty;
			string default_position_rate = System.String.Empty;
			m_has_position_rate = (ErrorID.ERR_OK == DRVAPI.GetGPSPositionRate(ref config_file, ref list_of_position_rates, ref default_position_rate));
			PositionRate_label.Enabled = m_has_position_rate;
			PositionRate_comboBox.Enabled = m_has_position_rate;
			// The combo is cleared before the flag check. An unavailable setting therefore leaves
			// an empty, disabled combo instead of items from an earlier fill.
			PositionRate_comboBox.Items.Clear();
			if (m_has_position_rate)
				Utilities.LoadCombo(list_of_position_rates, ref this.PositionRate_comboBox, default_position_rate);
		}

		private void PopulateDGPSType()
		{
			string config_file = System.String.Empty;
			string type_list = System.String.Empty;
			string default_type = System.String.Empty;
			m_has_dgps_type = (ErrorID.ERR_OK == DRVAPI.GetGPSDGPSType(ref config_file, ref type_list, ref default_type));
			DGPSType_label.Enabled = m_has_dgps_type;
			DGPSType_comboBox.Enabled = m_has_dgps_type;
			DGPSType_comboBox.Items.Clear();
			if (m_has_dgps_type)
				Utilities.LoadCombo(type_list, ref DGPSType_comboBox, default_type);
		}

		private void PopulateDGPSAgeLimit()
		{
			string config_file = System.String.Empty;
			int age = 0;
			m_has_dgps_age_limit = (ErrorID.ERR_OK == DRVAPI.GetGPSDGPSAgeLimit(ref config_file, ref age));
			DGPSAgeLimit_label.Enabled = m_has_dgps_age_limit;
			DGPSAgeLimit_edit.Enabled = m_has_dgps_age_limit;
			// When the read fails, the box shows n/a rather than the 0 that age started with.
			DGPSAgeLimit_edit.Text = m_has_dgps_age_limit ? age.ToString() : "n/a";
		}

		private void PopulateVeriposRegion()
		{
			string config_file = System.String.Empty;
			string list_of_regions = System.String.Empty;
			string default_region = System.String.Empty;
			m_has_veripos_region = (ErrorID.ERR_OK == DRVAPI.GetGPSVeriposRegion(ref config_file, ref list_of_regions, ref default_region));
			VeriposRegion_label.Enabled = m_has_veripos_region;
			VeriposRegion_comboBox.Enabled = m_has_veripos_region;
			VeriposRegion_comboBox.Items.Clear();
			if (m_has_veripos_region)
				Utilities.LoadCombo(list_of_regions, ref VeriposRegion_comboBox, default_region);
		}

		private void PopulateRTKCalculation()
		{
			string config_file = System.String.Empty;
			string calc_list = System.String.Empty;
			string default_calc = System.String.Empty;
			m_has_rtk_calculation = (ErrorID.ERR_OK == DRVAPI.GetGPSRTKCalculation(ref config_file, ref calc_list, ref default_calc));
			RTKCalculation_label.Enabled = m_has_rtk_calculation;
			RTKCalculation_comboBox.Enabled = m_has_rtk_calculation;
			RTKCalculation_comboBox.Items.Clear();
			if (m_has_rtk_calculation)
				Utilities.LoadCombo(calc_list, ref RTKCalculation_comboBox, default_calc);
		}

		private void PopulateMultipathReduction()
		{
			string config_file = System.String.Empty;
			string method_list = System.String.Empty;
			string default_method = System.String.Empty;
			m_has_multipath_reduction = (ErrorID.ERR_OK == DRVAPI.GetGPSMultipath(ref config_file, ref method_list, ref default_method));
			MultipathReduction_label.Enabled = m_has_multipath_reduction;
			MultipathReduction_comboBox.Enabled = m_has_multipath_reduction;
			MultipathReduction_comboBox.Items.Clear();
			if (m_has_multipath_reduction)
				Utilities.LoadCombo(method_list, ref MultipathReduction_comboBox, default_method);
		}

		private void PopulateAmbiguityFixing()
		{
			string config_file = System.String.Empty;
			string method_list = System.String.Empty;
			string default_method = System.String.Empty;
			m_has_ambiguity_fixing = (ErrorID.ERR_OK == DRVAPI.GetGPSAmbiguity(ref config_file, ref method_list, ref default_method));
			AmbiguityFixing_label.Enabled = m_has_ambiguity_fixing;
			AmbiguityFixing_comboBox.Enabled = m_has_ambiguity_fixing;
			AmbiguityFixing_comboBox.Items.Clear();
			if (m_has_ambiguity_fixing)
				Utilities.LoadCombo(method_list, ref AmbiguityFixing_comboBox, default_method);
		}

		private void PopulateCoopTracking()
		{
			string config_file = System.String.Empty;
			bool on_off = false;
			// m_has_coop_tracking is passed by ref to the getter, but the assignment happens after
			// the call returns. The flag therefore ends up holding only the ERR_OK comparison,
			// whatever the getter wrote into it.
			m_has_coop_tracking = (ErrorID.ERR_OK == DRVAPI.GetGPSCooperativeTracking(ref config_file, ref m_has_coop_tracking, ref on_off));
			CoopTracking_toggle.Enabled = m_has_coop_tracking;
			// When the setting is unavailable the box is forced unchecked, whatever on_off holds.
			CoopTracking_toggle.Checked = m_has_coop_tracking ? on_off : false;
		}

		private void PopulateUseSBAS()
		{
			string config_file = System.String.Empty;
			bool using_sbas = false;
			// As in PopulateCoopTracking, the ERR_OK test overwrites whatever the getter wrote
			// into the flag through its ref parameter.
			m_has_use_sbas = (ErrorID.ERR_OK == DRVAPI.GetGPSUseSBAS(ref config_file, ref m_has_use_sbas, ref using_sbas));
			UseSBAS_toggle.Enabled = m_has_use_sbas;
			UseSBAS_toggle.Checked = m_has_use_sbas ? using_sbas : false;
		}

		private void PopulateUseGLONASS()
		{
			string config_file = System.String.Empty;
			bool using_glonass = false;
			// As in PopulateCoopTracking, the flag holds the ERR_OK result once the statement
			// completes.
			m_has_use_glonass = (ErrorID.ERR_OK == DRVAPI.GetGPSUseGLONASS(ref config_file, ref m_has_use_glonass, ref using_glonass));
			UseGLONASS_toggle.Enabled = m_has_use_glonass;
			UseGLONASS_toggle.Checked = m_has_use_glonass ? using_glonass : false;
		}

		private void PopulateUseGalileo()
		{
			string config_file = System.String.Empty;
			bool using_galileo = false;
			// As in PopulateCoopTracking, the flag holds the ERR_OK result once the statement
			// completes.
			m_has_use_galileo = (ErrorID.ERR_OK == DRVAPI.GetGPSUseGalileo(ref config_file, ref m_has_use_galileo, ref using_galileo));
			UseGalileo_toggle.Enabled = m_has_use_galileo;
			UseGalileo_toggle.Checked = m_has_use_galileo ? using_galileo : false;
		}

		//-----------------------------------------------------------------------

		private void Cancel_button_Click(object sender, System.EventArgs e) 
		{
		}
		
		//-----------------------------------------------------------------------

		private void OK_button_Click(object sender, System.EventArgs e) 
		{
			// Each step stands alone. A value that fails to parse, such as elevation mask text
			// that is not a number, skips only that setting, and the calls after it still run.
			GetAndApplyAntennaTypeAndHeight();
			GetAndApplyElevationMask();
			GetAndApplyPositionRate();
			GetAndApplyDGPSType();
			GetAndApplyDGPSAgeLimit();
			GetAndApplyVeriposRegion();
			GetAndApplyRTKCalculation();
			GetAndApplyMultipathReduction();
			GetAndApplyAmbiguityFixing();
			GetAndApplyCoopTracking();
			GetAndApplyUseSBAS();
			GetAndApplyUseGLONASS();
			GetAndApplyUseGalileo();
		}

		private void GetAndApplyAntennaTypeAndHeight()
		{
		}

		private void GetAndApplyElevationMask()
		{
			if (m_has_elevation_mask)
			{
				// Convert value in degrees to an integral or floating point value in rads
				double mask;
				try
				{
					mask = System.Convert.ToDouble(ElevationMask_edit.Text)*System.Math.PI/180.0;
				}
				catch (System.FormatException)
				{
					// Text that is not a number returns here, so the driver's mask stays as it was
					// and the user sees no error.
					return;
				}
					DRVAPI.SetGPSElevationMask(mask);
			}
		}

		private void GetAndApplyPositionRate()
		{
			if (m_has_position_rate)
			{
				string position_rate = System.String.Empty;
				// The selected item is sent as a string. The other combo-backed settings below
				// follow the same pattern of reading the selection and then calling the setter.
				Utilities.GetSelection(PositionRate_comboBox, ref position_rate);
				DRVAPI.SetGPSPositionRate(position_rate);
			}
		}

		private void GetAndApplyDGPSType()
		{
			if (m_has_dgps_type)
			{
				string type = System.String.Empty;
				Utilities.GetSelection(DGPSType_comboBox, ref type);
				DRVAPI.SetGPSDGPSType(type);
			}
		}

		private void GetAndApplyDGPSAgeLimit()
		{
			// This is guarded by the populate result, so the "n/a" placeholder is never parsed;
			// non-numeric text leaves the limit unchanged.
			int age_limit;
			// Decimal text such as 2.5 also fails int.TryParse, so only whole numbers reach the
			// driver. For example, 30 is sent as 30.
			if (m_has_dgps_age_limit && int.TryParse(DGPSAgeLimit_edit.Text, out age_limit))
				DRVAPI.SetGPSDGPSAgeLimit(age_limit);
		}

		private void GetAndApplyVeriposRegion()
		{
			if (m_has_veripos_region)
			{
				string region = System.String.Empty;
				Utilities.GetSelection(VeriposRegion_comboBox, ref region);
				DRVAPI.SetGPSVeriposRegion(region);
			}
		}

		private void GetAndApplyRTKCalculation()
		{
			if (m_has_rtk_calculation)
			{
				string calc = System.String.Empty;
				Utilities.GetSelection(RTKCalculation_comboBox, ref calc);
				DRVAPI.SetGPSRTKCalculation(calc);
			}
		}

		private void GetAndApplyMultipathReduction()
		{
			if (m_has_multipath_reduction)
			{
				string method = System.String.Empty;
				Utilities.GetSelection(MultipathReduction_comboBox, ref method);
				DRVAPI.SetGPSMultipath(method);
			}
		}

		private void GetAndApplyAmbiguityFixing()
		{
			if (m_has_ambiguity_fixing)
			{
				string method = System.String.Empty;
				Utilities.GetSelection(AmbiguityFixing_comboBox, ref method);
				DRVAPI.SetGPSAmbiguity(method);
			}
		}

		private void GetAndApplyCoopTracking()
		{
			// The checkbox state is sent on every OK, even when it has not changed since the
			// dialog opened. The same holds for the three toggles below.
			if (m_has_coop_tracking)
				DRVAPI.SetGPSCooperativeTracking(this.CoopTracking_toggle.Checked);
		}

		private void GetAndApplyUseSBAS()
		{
			if (m_has_use_sbas)
				DRVAPI.SetGPSUseSBAS(this.UseSBAS_toggle.Checked);
		}

		private void GetAndApplyUseGLONASS()
		{
			if (m_has_use_glonass)
				DRVAPI.SetGPSUseGLONASS(this.UseGLONASS_toggle.Checked);
		}

		private void GetAndApplyUseGalileo()
		{
			if (m_has_use_galileo)
				DRVAPI.SetGPSUseGalileo(this.UseGalileo_toggle.Checked);
		}

		//-----------------------------------------------------------------------

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only when disposing is true, meaning an explicit Dispose call
			// and not finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base class still runs in both cases, so the form's own controls are released
			// whether or not components is null.
			base.Dispose( disposing );
		}
		
		//-----------------------------------------------------------------------

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.AntennaTypeConfig = new System.Windows.Forms.Button();
			this.AntennaType_comboBox = new System.Windows.Forms.ComboBox();
			this.AntennaType_label = new System.Windows.Forms.Label();
			this.AntennaHeight_label = new System.Windows.Forms.Label();
			this.AntennaHeight_edit = new System.Windows.Forms.TextBox();
			this.ElevationMask_edit = new System.Windows.Forms.TextBox();
			this.ElevationMask_label = new System.Windows.Forms.Label();
			this.PositionRate_label = new System.Windows.Forms.Label();
			this.PositionRate_comboBox = new System.Windows.Forms.ComboBox();
			this.DGPSType_comboBox = new System.Windows.Forms.ComboBox();
			this.DGPSType_label = new System.Windows.Forms.Label();
			this.DGPSAgeLimit_edit = new System.Windows.Forms.TextBox();
			this.DGPSAgeLimit_label = new System.Windows.Forms.Label();
			this.RTKCalculation_comboBox = new System.Windows.Forms.ComboBox();
			this.RTKCalculation_label = new System.Windows.Forms.Label();
			this.AmbiguityFixing_comboBox = new System.Windows.Forms.ComboBox();
			this.AmbiguityFixing_label = new System.Windows.Forms.Label();
			this.MultipathReduction_comboBox = new System.Windows.Forms.ComboBox();
			this.MultipathReduction_label = new System.Windows.Forms.Label();
			this.CoopTracking_toggle = new System.Windows.Forms.CheckBox();
			this.UseSBAS_toggle = new System.Windows.Forms.CheckBox();
			this.UseGLONASS_toggle = new System.Windows.Forms.CheckBox();
			this.Cancel_button = new System.Windows.Forms.Button();
			this.OK_button = new System.Windows.Forms.Button();
			this.VeriposRegion_comboBox = new System.Windows.Forms.ComboBox();
			this.VeriposRegion_label = new System.Windows.Forms.Label();
			this.UseGalileo_toggle = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// AntennaTypeConfig
			// 
			this.AntennaTypeConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.AntennaTypeConfig.Location = new System.Drawing.Point(178, 5);
			this.AntennaTypeConfig.Name = "AntennaTypeConfig";
			this.AntennaTypeConfig.Size = new System.Drawing.Size(46, 20);
			this.AntennaTypeConfig.TabIndex = 48;
			this.AntennaTypeConfig.Text = "Config";
			// 
			// AntennaType_comboBox
			// 
			this.AntennaType_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.AntennaType_comboBox.Location = new System.Drawing.Point(65, 4);
			this.AntennaType_comboBox.Name = "AntennaType_comboBox";
			this.AntennaType_comboBox.Size = new System.Drawing.Size(108, 22);
			this.AntennaType_comboBox.TabIndex = 47;
			// 
			// AntennaType_label
			// 
			this.AntennaType_label.Location = new System.Drawing.Point(5, 5);
			this.AntennaType_label.Name = "AntennaType_label";
			this.AntennaType_label.Size = new System.Drawing.Size(60, 20);
			this.AntennaType_label.Text = "Antenna:";
			// 
			// AntennaHeight_label
			// 
			this.AntennaHeight_label.Location = new System.Drawing.Point(5, 30);
			this.AntennaHeight_label.Name = "AntennaHeight_label";
			this.AntennaHeight_label.Size = new System.Drawing.Size(125, 20);
			this.AntennaHeight_label.Text = "Antenna Height (m):";
			//
			// AntennaHeight_edit
			// 
			this.AntennaHeight_edit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.AntennaHeight_edit.Location = new System.Drawing.Point(130, 29);
			this.AntennaHeight_edit.Name = "AntennaHeight_edit";
			this.AntennaHeight_edit.Size = new System.Drawing.Size(95, 21);
			this.AntennaHeight_edit.TabIndex = 51;
			// 
			// ElevationMask_edit
			// 
			this.ElevationMask_edit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ElevationMask_edit.Location = new System.Drawing.Point(130, 54);
			this.ElevationMask_edit.Name = "ElevationMask_edit";
			this.ElevationMask_edit.Size = new System.Drawing.Size(95, 21);
			this.ElevationMask_edit.TabIndex = 53;
			// 
			// ElevationMask_label
			// 
			this.ElevationMask_label.Location = new System.Drawing.Point(5, 55);
			this.ElevationMask_label.Name = "ElevationMask_label";
			this.ElevationMask_label.Size = new System.Drawing.Size(125, 20);
			this.ElevationMask_label.Text = "Elevation Mask (deg):";
			// 
			// PositionRate_label
			// 
			this.PositionRate_label.Location = new System.Drawing.Point(5, 80);
			this.PositionRate_label.Name = "PositionRate_label";
			this.PositionRate_label.Size = new System.Drawing.Size(125, 20);
			this.PositionRate_label.Text = "Position Rate:";
			// 
			// PositionRate_comboBox
			// 
			this.PositionRate_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.PositionRate_comboBox.Location = new System.Drawing.Point(130, 79);
			this.PositionRate_comboBox.Name = "PositionRate_comboBox";
			this.PositionRate_comboBox.Size = new System.Drawing.Size(95, 22);
			this.PositionRate_comboBox.TabIndex = 57;
			// 
			// DGPSType_comboBox
			// 
			this.DGPSType_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.DGPSType_comboBox.Location = new System.Drawing.Point(130, 104);
			this.DGPSType_comboBox.Name = "DGPSType_comboBox";
			this.DGPSType_comboBox.Size = new System.Drawing.Size(95, 22);
			this.DGPSType_comboBox.TabIndex = 59;
			// 
			// DGPSType_label
			// 
			this.DGPSType_label.Location = new System.Drawing.Point(5, 105);
			this.DGPSType_label.Name = "DGPSType_label";
			this.DGPSType_label.Size = new System.Drawing.Size(125, 20);
			this.DGPSType_label.Text = "DGPS Type:";
			// 
			// DGPSAgeLimit_edit
			// 
			this.DGPSAgeLimit_edit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.DGPSAgeLimit_edit.Location = new System.Drawing.Point(130, 129);
			this.DGPSAgeLimit_edit.Name = "DGPSAgeLimit_edit";
			this.DGPSAgeLimit_edit.Size = new System.Drawing.Size(95, 21);
			this.DGPSAgeLimit_edit.TabIndex = 62;
			// 
			// DGPSAgeLimit_label
			// 
			this.DGPSAgeLimit_label.Location = new System.Drawing.Point(5, 130);
			this.DGPSAgeLimit_label.Name = "DGPSAgeLimit_label";
			this.DGPSAgeLimit_label.Size = new System.Drawing.Size(125, 20);
			this.DGPSAgeLimit_label.Text = "DGPS Age Limit (s):";
			// 
			// RTKCalculation_comboBox
			// 
			this.RTKCalculation_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.RTKCalculation_comboBox.Location = new System.Drawing.Point(130, 179);
			this.RTKCalculation_comboBox.Name = "RTKCalculation_comboBox";
			this.RTKCalculation_comboBox.Size = new System.Drawing.Size(95, 22);
			this.RTKCalculation_comboBox.TabIndex = 76;
			// 
			// RTKCalculation_label
			// 
			this.RTKCalculation_label.Location = new System.Drawing.Point(5, 180);
			this.RTKCalculation_label.Name = "RTKCalculation_label";
			this.RTKCalculation_label.Size = new System.Drawing.Size(125, 20);
			this.RTKCalculation_label.Text = "RTK Calculation:";
			// 
			// AmbiguityFixing_comboBox
			// 
			this.AmbiguityFixing_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.AmbiguityFixing_comboBox.Location = new System.Drawing.Point(130, 229);
			this.AmbiguityFixing_comboBox.Name = "AmbiguityFixing_comboBox";
			this.AmbiguityFixing_comboBox.Size = new System.Drawing.Size(95, 22);
			this.AmbiguityFixing_comboBox.TabIndex = 81;
			// 
			// AmbiguityFixing_label
			// 
			this.AmbiguityFixing_label.Location = new System.Drawing.Point(5, 230);
			this.AmbiguityFixing_label.Name = "AmbiguityFixing_label";
			this.AmbiguityFixing_label.Size = new System.Drawing.Size(125, 20);
			this.AmbiguityFixing_label.Text = "Ambiguity Fixing:";
			// 
			// MultipathReduction_comboBox
			// 
			this.MultipathReduction_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.MultipathReduction_comboBox.Location = new System.Drawing.Point(130, 204);
			this.MultipathReduction_comboBox.Name = "MultipathReduction_comboBox";
			this.MultipathReduction_comboBox.Size = new System.Drawing.Size(95, 22);
			this.MultipathReduction_comboBox.TabIndex = 80;
			// 
			// MultipathReduction_label
			// 
			this.MultipathReduction_label.Location = new System.Drawing.Point(5, 205);
			this.MultipathReduction_label.Name = "MultipathReduction_label";
			this.MultipathReduction_label.Size = new System.Drawing.Size(125, 20);
			this.MultipathReduction_label.Text = "Multipath Reduction:";
			// 
			// CoopTracking_toggle
			// 
			this.CoopTracking_toggle.Location = new System.Drawing.Point(5, 255);
			this.CoopTracking_toggle.Name = "CoopTracking_toggle";
			this.CoopTracking_toggle.Size = new System.Drawing.Size(215, 20);
			this.CoopTracking_toggle.TabIndex = 84;
			this.CoopTracking_toggle.Text = "Co-op Tracking";
			// 
			// UseSBAS_toggle
			// 
			this.UseSBAS_toggle.Location = new System.Drawing.Point(5, 275);
			this.UseSBAS_toggle.Name = "UseSBAS_toggle";
			this.UseSBAS_toggle.Size = new System.Drawing.Size(215, 20);
			this.UseSBAS_toggle.TabIndex = 85;
			this.UseSBAS_toggle.Text = "Use SBAS (WAAS, EGNOS, etc.)";
			// 
			// UseGLONASS_toggle
			// 
			this.UseGLONASS_toggle.Location = new System.Drawing.Point(5, 295);
			this.UseGLONASS_toggle.Name = "UseGLONASS_toggle";
			this.UseGLONASS_toggle.Size = new System.Drawing.Size(215, 20);
			this.UseGLONASS_toggle.TabIndex = 86;
			this.UseGLONASS_toggle.Text = "Use GLONASS";
			// 
			// Cancel_button
			// 
			this.Cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel_button.Location = new System.Drawing.Point(145, 340);
			this.Cancel_button.Name = "Cancel_button";
			this.Cancel_button.Size = new System.Drawing.Size(67, 20);
			this.Cancel_button.TabIndex = 88;
			this.Cancel_button.Text = "Cancel";
			this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
			// 
			// OK_button
			// 
			this.OK_button.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.OK_button.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK_button.Location = new System.Drawing.Point(15, 340);
			this.OK_button.Name = "OK_button";
			this.OK_button.Size = new System.Drawing.Size(67, 20);
			this.OK_button.TabIndex = 87;
			this.OK_button.Text = "OK";
			this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
			// 
			// VeriposRegion_comboBox
			// 
			this.VeriposRegion_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.VeriposRegion_comboBox.Location = new System.Drawing.Point(130, 154);
			this.VeriposRegion_comboBox.Name = "VeriposRegion_comboBox";
			this.VeriposRegion_comboBox.Size = new System.Drawing.Size(95, 22);
			this.VeriposRegion_comboBox.TabIndex = 71;
			// 
			// VeriposRegion_label
			// 
			this.VeriposRegion_label.Location = new System.Drawing.Point(5, 155);
			this.VeriposRegion_label.Name = "VeriposRegion_label";
			this.VeriposRegion_label.Size = new System.Drawing.Size(125, 20);
			this.VeriposRegion_label.Text = "Veripos Region:";
			// 
			// UseGalileo_toggle
			// 
			this.UseGalileo_toggle.Location = new System.Drawing.Point(5, 315);
			this.UseGalileo_toggle.Name = "UseGalileo_toggle";
			this.UseGalileo_toggle.Size = new System.Drawing.Size(215, 20);
			this.UseGalileo_toggle.TabIndex = 99;
			this.UseGalileo_toggle.Text = "Use Galileo";
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.UseGalileo_toggle);
			this.Controls.Add(this.Cancel_button);
			this.Controls.Add(this.OK_button);
			this.Controls.Add(this.UseGLONASS_toggle);
			this.Controls.Add(this.UseSBAS_toggle);
			this.Controls.Add(this.CoopTracking_toggle);
			this.Controls.Add(this.AmbiguityFixing_comboBox);
			this.Controls.Add(this.AmbiguityFixing_label);
			this.Controls.Add(this.MultipathReduction_comboBox);
			this.Controls.Add(this.MultipathReduction_label);
			this.Controls.Add(this.RTKCalculation_comboBox);
			this.Controls.Add(this.RTKCalculation_label);
			this.Controls.Add(this.VeriposRegion_comboBox);
			this.Controls.Add(this.VeriposRegion_label);
			this.Controls.Add(this.DGPSAgeLimit_edit);
			this.Controls.Add(this.DGPSAgeLimit_label);
			this.Controls.Add(this.DGPSType_comboBox);
			this.Controls.Add(this.DGPSType_label);
			this.Controls.Add(this.PositionRate_comboBox);
			this.Controls.Add(this.PositionRate_label);
			this.Controls.Add(this.ElevationMask_edit);
			this.Controls.Add(this.ElevationMask_label);
			this.Controls.Add(this.AntennaHeight_edit);
			this.Controls.Add(this.AntennaHeight_label);
			this.Controls.Add(this.AntennaTypeConfig);
			this.Controls.Add(this.AntennaType_comboBox);
			this.Controls.Add(this.AntennaType_label);
			this.Menu = this.mainMenu1;
			this.Name = "ReceiverSettingsForm";
			this.Text = "Receiver Settings";
			this.ResumeLayout(false);
		}
		#endregion

		}

}
