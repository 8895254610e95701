/*
 * Averages a user-chosen number of GPS position fixes from the driver and sends the averaged
 * position, with a broadcast ID, to the receiver as its base position. TakeReadings_button_Click
 * polls the driver on the UI thread and calls Application.DoEvents between fixes, so
 * Cancel_button_Click can run mid-loop and raise m_process_cancel. m_is_taking_readings blocks a
 * second run and tells Cancel whether to stop readings or close the dialog. The Set button is
 * enabled only once an average succeeds, and its handler sets the broadcast ID before the
 * position.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using netDriverAPIClient;

namespace netClientDriverAPI
{
	/// <summary>
	/// Dialog that averages GPS readings and sets the base position.
	/// </summary>
	public class BasePosition : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.Label NumberOfReadings_label;
		private System.Windows.Forms.TextBox NumberOfReadings_edit;
		private System.Windows.Forms.Button TakeReadings_button;
		private System.Windows.Forms.Label AverageLatitude_label;
		private System.Windows.Forms.Label AverageLongitude_label;
		private System.Windows.Forms.Label AverageElevation_label;
		private System.Windows.Forms.Label Latitude_text;
		private System.Windows.Forms.Label Longitude_text;
		private System.Windows.Forms.Label Elevation_text;
		private System.Windows.Forms.Button SetBasePosition_button;
		private System.Windows.Forms.Button Cancel_button;
		private System.Windows.Forms.TextBox BroadcastID_edit;
		private System.Windows.Forms.Label BroadcastID_label;
		private System.Windows.Forms.Label ReadingStatus_text;

		/// <summary>
		/// Holds the averaged fix, filled only when every requested reading succeeded;
		/// m_position_is_valid says whether it may be sent.
		/// </summary>
		private GPSReading m_average_base_position;
		private bool m_position_is_valid;
		/// <summary>
		/// True while the reading loop runs; read by both the Take Readings and Cancel handlers.
		/// </summary>
		private bool m_is_taking_readings;
		/// <summary>
		/// Set by Cancel during a reading run and cleared by the loop once it has stopped.
		/// </summary>
		private bool m_process_cancel;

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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.NumberOfReadings_label = new System.Windows.Forms.Label();
			this.NumberOfReadings_edit = new System.Windows.Forms.TextBox();
			this.TakeReadings_button = new System.Windows.Forms.Button();
			this.AverageLatitude_label = new System.Windows.Forms.Label();
			this.AverageLongitude_label = new System.Windows.Forms.Label();
			this.AverageElevation_label = new System.Windows.Forms.Label();
			this.Latitude_text = new System.Windows.Forms.Label();
			this.Longitude_text = new System.Windows.Forms.Label();
			this.Elevation_text = new System.Windows.Forms.Label();
			this.SetBasePosition_button = new System.Windows.Forms.Button();
			this.Cancel_button = new System.Windows.Forms.Button();
			this.BroadcastID_edit = new System.Windows.Forms.TextBox();
			this.BroadcastID_label = new System.Windows.Forms.Label();
			this.ReadingStatus_text = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// NumberOfReadings_label
			// 
			this.NumberOfReadings_label.Location = new System.Drawing.Point(5, 5);
			this.NumberOfReadings_label.Name = "NumberOfReadings_label";
			this.NumberOfReadings_label.Size = new System.Drawing.Size(120, 20);
			this.NumberOfReadings_label.Text = "Number of Readings:";
			// 
			// NumberOfReadings_edit
			// 
			this.NumberOfReadings_edit.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.NumberOfReadings_edit.Location = new System.Drawing.Point(130, 4);
			this.NumberOfReadings_edit.Name = "NumberOfReadings_edit";
			this.NumberOfReadings_edit.Size = new System.Drawing.Size(105, 21);
			this.NumberOfReadings_edit.TabIndex = 1;
			// 
			// TakeReadings_button
			// 
			this.TakeReadings_button.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.TakeReadings_button.Location = new System.Drawing.Point(40, 30);
			this.TakeReadings_button.Name = "TakeReadings_button";
			this.TakeReadings_button.Size = new System.Drawing.Size(155, 20);
			this.TakeReadings_button.TabIndex = 2;
			this.TakeReadings_button.Text = "Take Reading(s)";
			this.TakeReadings_button.Click += new System.EventHandler(this.TakeReadings_button_Click);
			// 
			// AverageLatitude_label
			// 
			this.AverageLatitude_label.Location = new System.Drawing.Point(5, 55);
			this.AverageLatitude_label.Name = "AverageLatitude_label";
			this.AverageLatitude_label.Size = new System.Drawing.Size(100, 20);
			this.AverageLatitude_label.Text = "Avg. Latitude:";
			// 
			// AverageLongitude_label
			// 
			this.AverageLongitude_label.Location = new System.Drawing.Point(5, 75);
			this.AverageLongitude_label.Name = "AverageLongitude_label";
			this.AverageLongitude_label.Size = new System.Drawing.Size(100, 20);
			this.AverageLongitude_label.Text = "Avg. Longitude:";
			// 
			// AverageElevation_label
			// 
			this.AverageElevation_label.Location = new System.Drawing.Point(5, 95);
			this.AverageElevation_label.Name = "AverageElevation_label";
			this.AverageElevation_label.Size = new System.Drawing.Size(100, 20);
			this.AverageElevation_label.Text = "Avg. Elevation:";
			// 
			// Latitude_text
			// 
			this.Latitude_text.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.Latitude_text.Location = new System.Drawing.Point(110, 55);
			this.Latitude_text.Name = "Latitude_text";
			this.Latitude_text.Size = new System.Drawing.Size(125, 20);
			// 
			// Longitude_text
			// 
			this.Longitude_text.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.Longitude_text.Location = new System.Drawing.Point(110, 75);
			this.Longitude_text.Name = "Longitude_text";
			this.Longitude_text.Size = new System.Drawing.Size(125, 20);
			// 
			// Elevation_text
			// 
			this.Elevation_text.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.Elevation_text.Location = new System.Drawing.Point(110, 95);
			this.Elevation_text.Name = "Elevation_text";
			this.Elevation_text.Size = new System.Drawing.Size(125, 20);
			// 
			// SetBasePosition_button
			// 
			this.SetBasePosition_button.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.SetBasePosition_button.Location = new System.Drawing.Point(5, 140);
			this.SetBasePosition_button.Name = "SetBasePosition_button";
			this.SetBasePosition_button.Size = new System.Drawing.Size(120, 20);
			this.SetBasePosition_button.TabIndex = 14;
			this.SetBasePosition_button.Text = "Set Base Position";
			this.SetBasePosition_button.Click += new System.EventHandler(this.SetBasePosition_button_Click);
			// 
			// Cancel_button
			// 
			this.Cancel_button.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.Cancel_button.Location = new System.Drawing.Point(160, 140);
			this.Cancel_button.Name = "Cancel_button";
			this.Cancel_button.Size = new System.Drawing.Size(75, 20);
			this.Cancel_button.TabIndex = 15;
			this.Cancel_button.Text = "Cancel";
			this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
			// 
			// BroadcastID_edit
			// 
			this.BroadcastID_edit.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.BroadcastID_edit.Location = new System.Drawing.Point(110, 114);
			this.BroadcastID_edit.Name = "BroadcastID_edit";
			this.BroadcastID_edit.Size = new System.Drawing.Size(125, 21);
			this.BroadcastID_edit.TabIndex = 17;
			// 
			// BroadcastID_label
			// 
			this.BroadcastID_label.Location = new System.Drawing.Point(5, 115);
			this.BroadcastID_label.Name = "BroadcastID_label";
			this.BroadcastID_label.Size = new System.Drawing.Size(100, 20);
			this.BroadcastID_label.Text = "Broadcast ID:";
			// 
			// ReadingStatus_text
			// 
			this.ReadingStatus_text.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ReadingStatus_text.Location = new System.Drawing.Point(5, 165);
			this.ReadingStatus_text.Name = "ReadingStatus_text";
			this.ReadingStatus_text.Size = new System.Drawing.Size(230, 20);
			// 
			// BasePosition
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 268);
			this.Controls.Add(this.ReadingStatus_text);
			this.Controls.Add(this.BroadcastID_edit);
			this.Controls.Add(this.BroadcastID_label);
			this.Controls.Add(this.Cancel_button);
			this.Controls.Add(this.SetBasePosition_button);
			this.Controls.Add(this.Elevation_text);
			this.Controls.Add(this.Longitude_text);
			this.Controls.Add(this.Latitude_text);
			this.Controls.Add(this.AverageElevation_label);
			this.Controls.Add(this.AverageLongitude_label);
			this.Controls.Add(this.AverageLatitude_label);
			this.Controls.Add(this.TakeReadings_button);
			this.Controls.Add(this.NumberOfReadings_edit);
			this.Controls.Add(this.NumberOfReadings_label);
			this.Menu = this.mainMenu1;
			this.Name = "BasePosition";
			this.Text = "BasePosition";
			this.ResumeLayout(false);
		}
		#endregion

		public BasePosition()
		{
			InitializeComponent();
			Populate();
		}


		///-----------------------------------------------------------------
		/// <summary>
		/// Populates the dialog with values.
		/// </summary>
		///-----------------------------------------------------------------
		private void Populate()
		{
			NumberOfReadings_edit.Text = "10";

			// Update broadcast ID
			String broadcast_id = String.Empty;
			DRVAPI.GetGPSBaseBroadcastID( ref broadcast_id );
			BroadcastID_edit.Text = broadcast_id;

			// m_position_is_valid starts false, so no position can be set before readings are
			// taken.
			SetBasePosition_button.Enabled = m_position_is_valid;
		}

		///-----------------------------------------------------------------
		/// <summary>
		/// get the base position
		/// </summary>
		/// <remarks>
		/// 
		///		gets n number of base readings from the receiver
		///		and averages the position to the POI		
		/// 
		/// </remarks>
		///-----------------------------------------------------------------
		private void TakeReadings_button_Click(object sender, System.EventArgs e)
		{
			if( m_is_taking_readings )
			{
				return;
			}

			// Find the number of readings to average
			int num_readings;
			if( !int.TryParse( NumberOfReadings_edit.Text, out num_readings ) || num_readings <= 0 )
			{
				ReadingStatus_text.Text = "Invalid number of readings.";
				ReportErrors.Show("Invalid number of readings.");
				return;
			}

			m_is_taking_readings = true;
			TakeReadings_button.Enabled = false;

			// Create an array to hold the readings
			GPSReading[] readings = new GPSReading[num_readings];
			
			int bad_readings = 0;
			int good_readings = 0;
			// Stops after num_readings good or num_readings bad fixes; with 10 requested, at most
			// 19 attempts run (9 good, 10 bad).
			while( good_readings < num_readings && bad_readings < num_readings )
			{
				String text = "Reading " + (good_readings+1) + "/" + num_readings + "...";
				if( bad_readings > 0 )
				{
					text += " Bad: " + bad_readings;
				}
				ReadingStatus_text.Text = text;

				int num_svs = 0;
				int svs_used = 0;
				// A failed fix leaves good_readings unchanged, so the next attempt writes over the
				// same slot and only good fixes stay in readings[0..good_readings-1].
				ErrorID err = DRVAPI.GetGPSPosition( ref readings[good_readings], ref num_svs, ref svs_used, null );
				if( err != ErrorID.SUCCESS )
				{
					// Reading Failed!
					bad_readings++;
				}
				else
				{
					good_readings++;
				}

				// Allow the app to respond to the cancel button
				Application.DoEvents();
				// Cancelling returns early and leaves any earlier average and the Set button's
				// state as they were.
				if( m_process_cancel )
				{
					ReadingStatus_text.Text = "Readings cancelled...";
					// Cleared here so the next run is not stopped at once by a stale request.
					m_process_cancel = false;
					m_is_taking_readings = false;
					TakeReadings_button.Enabled = true;
					return;
				}
			}

			// Check for failure
			if( good_readings < num_readings )
			{
				ReadingStatus_text.Text = "Failed to get base position.";
				ReportErrors.Show("Failed to get base position.");
				m_position_is_valid = false;
			}
			else
			{
				// Do the averaging!
				ReadingStatus_text.Text = "";

				m_average_base_position = new GPSReading();
				for( int ii=0; ii < num_readings; ii++ )
				{
					m_average_base_position.lat += readings[ii].lat;
					m_average_base_position.lon += readings[ii].lon;
					m_average_base_position.elv += readings[ii].elv;
					m_average_base_position.elv_APC += readings[ii].elv_APC;
				}							
			
				// Plain arithmetic mean of each field; lat and lon stay in radians, the unit they
				// are sent in.
				m_average_base_position.lat /= num_readings;
				m_average_base_position.lon /= num_readings;
				m_average_base_position.elv /= num_readings;
				m_average_base_position.elv_APC /= num_readings;
				m_position_is_valid = true;
				// Radians to degrees for display only; lat = -0.5 rad gives -28.6478897565 deg,
				// shown as "28.64788976 deg S".
				double lat = m_average_base_position.lat * 180.0/Math.PI;
				double lon = m_average_base_position.lon * 180.0/Math.PI;
				Latitude_text.Text = Math.Abs( lat ).ToString( ".00000000" ) + " deg " + ((lat >= 0) ? "N" : "S");
				Longitude_text.Text = Math.Abs( lon ).ToString(".00000000") + " deg " + ((lon >= 0) ? "E" : "W");
				// Shows elv_APC, the same elevation field that is later sent to the receiver; elv
				// is averaged but neither shown nor sent.
				Elevation_text.Text = m_average_base_position.elv_APC.ToString(".000") + " meters";
			}
			SetBasePosition_button.Enabled = m_position_is_valid;
			m_is_taking_readings = false;
			TakeReadings_button.Enabled = true;
		}


		///-----------------------------------------------------------------
		/// <summary>
		/// Sets the GPS receiver's current base position.
		/// </summary>
		/// <param name="sender"> </param>
		/// <param name="e"> </param>
		///-----------------------------------------------------------------
		private void SetBasePosition_button_Click(object sender, System.EventArgs e)
		{
			if( m_position_is_valid )
			{
				// The button's DialogResult is OK, so the dialog closes after this handler unless
				// DialogResult is reset.
				ErrorID error = DRVAPI.SetGPSBaseBroadcastID( BroadcastID_edit.Text );
				if( error != ErrorID.SUCCESS )
				{
					ReportErrors.Show( "Invalid base broadcast ID." );
					// Keeps the dialog open so the user can correct the ID; a failed position set
					// below still closes it.
					this.DialogResult = DialogResult.None;
					return;
				}


				// The status dialog is open only for the length of the SetGPSBasePosition call,
				// which receives its callback.
				STATUS_CALLBACK status_callback = Form1.StartStatusDialog();
				GPSReading actual_position = m_average_base_position;
				error = DRVAPI.SetGPSBasePosition( actual_position.lat,
													actual_position.lon, 
													actual_position.elv_APC, 
													status_callback );
				status_callback = Form1.CloseStatusDialog();

				if( error != ErrorID.SUCCESS )
				{
					ReportErrors.Show("Failed to set base position.");
				}
				else
				{
					MessageBox.Show("Set base position successfully!");
					// Settings are written only after the receiver accepted the position.
					DRVAPI.SaveInstrumentSettingsToINI();
				}
			}
		}


		///-----------------------------------------------------------------
		/// <summary>
		/// Cancels the base position dialog
		/// </summary>
		/// <param name="sender"> </param>
		/// <param name="e"> </param>
		///-----------------------------------------------------------------
		private void Cancel_button_Click(object sender, System.EventArgs e)
		{
			// The same button either closes the dialog or, during readings, asks the loop to stop
			// at its next DoEvents check.
			if( !m_is_taking_readings )
			{
				// Close the dialog
				this.DialogResult = DialogResult.Cancel;
			}
			else
			{
				// Queue a cancel of the readings...
				m_process_cancel = true;
			}
		}
	}
}
