/*
 * Shows a GPS position from DRVAPI, refreshed once a second by a static Forms timer. There are two
 * mutually exclusive sources. In polling mode, PollingButton starts a position stream and each
 * tick calls GetGPSPosition. In thread mode, StartStreamButton starts a driver thread with an
 * event handle, and each tick reads GetCachedGPSReading. While one mode is on, the other mode's
 * button is disabled; with neither on, ticks change nothing. FillerText writes each successful
 * reading into the labels and it is kept in m_gps, which the QuickStart button sends back as the
 * rover position. StopStartTimer disables a timer when constructed and restores its earlier state
 * in its finalizer.
 */
namespace netClientDriverAPI {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
using netDriverAPIClient;

    public class GPS_Ports_Form : System.Windows.Forms.Form {
        /// <summary>
        /// Event handle created for each start of the position thread and closed when that thread
        /// is stopped.
        /// </summary>
        protected IntPtr   myEvent = IntPtr.Zero;
        /// <summary>
        /// Filled in by StartPositionThread through its ref parameter.
        /// </summary>
        protected IntPtr   deviceEvent = IntPtr.Zero;


        /// <summary>
        /// Static, so it is set once when the type is first used, not per form; it is the baseline
        /// for the update-rate calculation.
        /// </summary>
        static int last_updated = Environment.TickCount;
        /// <summary>
        /// Counts cached reads made in thread mode; static, so it is shared by every instance.
        /// </summary>
        static int standard_update_counter = 0;
        private bool thread_started = false;
        private bool polling_started = false;

        /// <summary>
        /// Last successful reading; SetRoverPosition sends its lat, lon and elv_APC, which are
        /// default values until a reading has arrived.
        /// </summary>
        GPSReading m_gps = new GPSReading();

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label LatitudeLabel;
        private System.Windows.Forms.Label LongitudeLabel;
        private System.Windows.Forms.Label ElevationLabel;
        private System.Windows.Forms.Label LatitudeText;
        private System.Windows.Forms.Label LongitudeText;
        private System.Windows.Forms.Label ElevationText;
        private System.Windows.Forms.Button PollingButton;
        private System.Windows.Forms.Button StartStreamButton;
        private System.Windows.Forms.Label DOPsLabel;
        private System.Windows.Forms.Label LatencyLabel;
        private System.Windows.Forms.Label StatusLabel;
        private System.Windows.Forms.Label UpdatedLabel;
        private System.Windows.Forms.Label DOPsText;
        private System.Windows.Forms.Label LatencyText;
        private System.Windows.Forms.Label StatusText;
        private System.Windows.Forms.Label UpdatedText;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label SatellitesText;
        private System.Windows.Forms.Label SatellitesLabel;
        private System.Windows.Forms.Label RMSText;
        private System.Windows.Forms.Label RMSLabel;
        private System.Windows.Forms.Label TimeText;
        private System.Windows.Forms.Label TimeLabel;
        private System.Windows.Forms.Label VectorText;
        private System.Windows.Forms.Label VectorLabel;
        /// <summary>
        /// One timer shared by all instances; each constructor adds its handler and Dispose removes
        /// it.
        /// </summary>
        static Timer   myTimer = new Timer();

        public GPS_Ports_Form()
        {
            InitializeComponent();

            myTimer.Tick    += new EventHandler(ProcessGPSTimer);
            // 1000 ms, so the labels refresh at most once a second.
            myTimer.Interval = 1000;
            myTimer.Enabled  = true;


        }

        private void DisableButtons()
        {
        }


        private void RestoreButtons()
        {
        }

        private void HideStreamButton()
        {
        }

        private void ShowStreamButton()
        {
        }

        private void ProcessGPSTimer(Object myObject, EventArgs args) 
        {
            // Stopped during processing so no further tick is raised while the driver call runs;
            // it is re-enabled at the end.
            myTimer.Enabled = false;

            DisableButtons();
            HideStreamButton();

            ErrorID status = ErrorID.ERR_OK;
            GPSReading gps = new GPSReading();
            int secs = 0;
            int msecs = 0;

            // Polling is checked first; with neither mode on, the status is set to ERR_ERROR so
            // the labels keep their previous text.
            if (polling_started) {
                status = DRVAPI.GetGPSPosition(ref gps, ref secs, ref msecs, null);
            }
            else if (thread_started) {
                //
                //  Get the last read position from the streamer thread through our cache thingy...
                //
                status = DRVAPI.GetCachedGPSReading(ref gps, ref secs, ref msecs);

                standard_update_counter++;

                // Skips the rate when no time has passed, avoiding a zero divisor; for example, 50
                // reads over 10000 ms gives 50 / 10.0 = 5 updates per second.
                if (Environment.TickCount > last_updated) {
                    double deltaTime = ((Environment.TickCount - last_updated) / 1000.0);
                    double updateRate = standard_update_counter / deltaTime;
                }
            }
            else {
                status = ErrorID.ERR_ERROR;
            }

            // The labels and m_gps change only on success, so a failed read leaves the last good
            // values showing.
            if (status == ErrorID.ERR_OK) {
                FillerText(gps, secs, msecs);
                m_gps = gps;
            }

            RestoreButtons();
            ShowStreamButton();

            myTimer.Enabled = true;
        }

        private void PollingButton_Click(object sender, System.EventArgs e) {
            // The timer is halted so no tick polls while the stream is being started or stopped.
            myTimer.Enabled = false;

            ErrorID status = ErrorID.ERR_OK;
            STATUS_CALLBACK callback = Form1.StartStatusDialog();

            // The flag and the button caption are switched before the driver call and stay
            // switched whatever status it returns.
            if (polling_started) {
                PollingButton.Text= "Start Polling";
                polling_started = false;
                status = DRVAPI.StopPositionStream(callback);
            } 
            else {
                PollingButton.Text= "Stop Polling";
                polling_started = true;
                status = DRVAPI.StartPositionStream(callback);
            }

            callback = Form1.CloseStatusDialog();

            if (status != ErrorID.ERR_OK) {
                ReportErrors.Show("Failed to start/stop streaming");
            }

            // Thread streaming cannot be started while polling is on.
            StartStreamButton.Enabled = !polling_started;

            myTimer.Enabled = true;
        }


        /// <summary>
        /// lat and lon arrive in radians and are shown in degrees, as an absolute value with a
        /// hemisphere letter; for example, 0.785398 becomes "45.00000000 deg N" and -0.785398
        /// becomes "45.00000000 deg S". The caller ignores the returned reading.
        /// </summary>
        GPSReading FillerText(GPSReading gps, int secs, int msecs) {
            //
            //  Latitude...
            //
            double lat_deg = gps.lat * 180 / Math.PI;
            double lon_deg = gps.lon * 180 / Math.PI;

            string lat_str = System.String.Format("{0:.00000000} deg {1}", Math.Abs(lat_deg), (lat_deg >= 0) ? "N" : "S");
            string lon_str = System.String.Format("{0:.00000000} deg {1}", Math.Abs(lon_deg), (lon_deg >= 0) ? "E" : "W");
            string elv_str = System.String.Format("{0:.000} meters", gps.elv);

            LatitudeText.Text  = lat_str;
            LongitudeText.Text = lon_str;
            ElevationText.Text = elv_str;

            string dops_str    = System.String.Format("{0:.00} {1:.00} {2:.00}", gps.gdop, gps.hdop, gps.zdop);
            string latency_str = gps.rtk_latency.ToString() + " seconds";
            DateTime dt;

            DOPsText.Text = dops_str;
            LatencyText.Text = latency_str;
            switch (gps.solution_type) {
                case GPSSolutionType.GPS_NO_SOLUTION:{ StatusText.Text = "No Solution"; } break;
                case GPSSolutionType.GPS_AUTONOMOUS: { StatusText.Text = "Autonomous"; } break;
                case GPSSolutionType.GPS_DGPS:       { StatusText.Text = "DGPS"; } break;
                case GPSSolutionType.GPS_FLOAT:      { StatusText.Text = "RTK Float"; } break;
                case GPSSolutionType.GPS_FIXED:      { StatusText.Text = "RTK Fixed"; } break;
                default:                    { StatusText.Text = "Not Recognized"; } break;
            }

            // DGPS solutions get their dgps_type appended to the status text.
            if (gps.solution_type == GPSSolutionType.GPS_DGPS) {
                StatusText.Text += " " + gps.dgps_type;
            }

            // Shown as used/total, e.g. "7/11".
            SatellitesText.Text = gps.usat.ToString() + "/" + gps.nsat.ToString();
            RMSText.Text = "H:" + gps.errh.ToString(".000") + " V:" + gps.errz.ToString(); 

            // secs and msecs are taken as a Unix time and shown in local time.
            dt = UnixTimeStampToDateTime(secs, msecs);
            TimeText.Text = dt.ToString();

            VectorText.Text = gps.dx.ToString() + ","+gps.dy.ToString()+","+gps.dz.ToString();

            return (gps);
        }

        /// <summary>
        /// Adds fractional seconds to midnight on 1 January 1970. That DateTime has Unspecified
        /// kind, which ToLocalTime treats as UTC; sec=86400, msec=500 gives 2 Jan 1970 00:00:00.5
        /// UTC before conversion.
        /// </summary>
        public static DateTime UnixTimeStampToDateTime( int sec, int msec ) {
            double timestamp = sec + msec/1000.0;

            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            dt = dt.AddSeconds(timestamp).ToLocalTime();

            return dt;
        }
     

        private void StartStreamButton_Click(object sender, System.EventArgs e) 
        {
            // A disabled timer means a tick or a polling toggle has it stopped; the click logs and
            // shows a warning, then goes on anyway.
            if (myTimer.Enabled == false) {
                DRVAPI.AddErrorString("StartStreamButton_Click () interrupting timer processing!");
                ReportErrors.Show("Ut oh!");
            }

            ErrorID status = ErrorID.ERR_OK;
            try {
                if (thread_started == true) {
                    STATUS_CALLBACK callback = Form1.StartStatusDialog();
                    status = DRVAPI.StopPositionThread(callback);
                    callback = Form1.CloseStatusDialog();

                    // The event handle is closed whatever status the stop returned.
                    DRVAPI.CloseHandle(myEvent);

                    // Thread mode is turned off only when the stop succeeds, so after a failed
                    // stop the button still offers "Stop Stream".
                    if (status == ErrorID.ERR_OK) {
                        StartStreamButton.Text = "Start Stream";
                        thread_started = false;
                    }
                }
                else {
                    // A new event is created for every start and passed by ref, so
                    // StartPositionThread may replace it.
                    myEvent = DRVAPI.CreateEvent(IntPtr.Zero, false, false, null);

                    STATUS_CALLBACK callback = Form1.StartStatusDialog();
                    status = DRVAPI.StartPositionThread(ref myEvent, ref deviceEvent, callback);
                    callback = Form1.CloseStatusDialog();

                    if (status == ErrorID.ERR_OK) {
                        StartStreamButton.Text = "Stop Stream";
                        thread_started = true;
                    }
                }
            }
            catch (System.Exception ex) {
                ReportException.Show(ex);
            }

            // Polling is locked out while the thread is running.
            PollingButton.Enabled = !thread_started;
        }

        private void SetRoverPosition_Click(object sender, System.EventArgs e) {
            STATUS_CALLBACK callback = Form1.StartStatusDialog();

            // Sends elv_APC, not the displayed elv.
            DRVAPI.SetRoverPosition(m_gps.lat, m_gps.lon, m_gps.elv_APC, callback);

            callback = Form1.CloseStatusDialog();
        }

        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                // A new delegate for the same method and target compares equal to the one added,
                // so this detaches the handler from the shared static timer.
                myTimer.Tick -= new EventHandler(ProcessGPSTimer);
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.LatitudeLabel = new System.Windows.Forms.Label();
            this.LongitudeLabel = new System.Windows.Forms.Label();
            this.ElevationLabel = new System.Windows.Forms.Label();
            this.LatitudeText = new System.Windows.Forms.Label();
            this.LongitudeText = new System.Windows.Forms.Label();
            this.ElevationText = new System.Windows.Forms.Label();
            this.PollingButton = new System.Windows.Forms.Button();
            this.StartStreamButton = new System.Windows.Forms.Button();
            this.DOPsLabel = new System.Windows.Forms.Label();
            this.LatencyLabel = new System.Windows.Forms.Label();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.UpdatedLabel = new System.Windows.Forms.Label();
            this.DOPsText = new System.Windows.Forms.Label();
            this.LatencyText = new System.Windows.Forms.Label();
            this.StatusText = new System.Windows.Forms.Label();
            this.UpdatedText = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SatellitesText = new System.Windows.Forms.Label();
            this.SatellitesLabel = new System.Windows.Forms.Label();
            this.RMSText = new System.Windows.Forms.Label();
            this.RMSLabel = new System.Windows.Forms.Label();
            this.TimeText = new System.Windows.Forms.Label();
            this.TimeLabel = new System.Windows.Forms.Label();
            this.VectorText = new System.Windows.Forms.Label();
            this.VectorLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // LatitudeLabel
            // 
            this.LatitudeLabel.Location = new System.Drawing.Point(20, 3);
            this.LatitudeLabel.Name = "LatitudeLabel";
            this.LatitudeLabel.Size = new System.Drawing.Size(65, 20);
            this.LatitudeLabel.TabIndex = 39;
            this.LatitudeLabel.Text = "Latitude:";
            // 
            // LongitudeLabel
            // 
            this.LongitudeLabel.Location = new System.Drawing.Point(20, 23);
            this.LongitudeLabel.Name = "LongitudeLabel";
            this.LongitudeLabel.Size = new System.Drawing.Size(65, 20);
            this.LongitudeLabel.TabIndex = 38;
            this.LongitudeLabel.Text = "Longitude:";
            // 
            // ElevationLabel
            // 
            this.ElevationLabel.Location = new System.Drawing.Point(20, 43);
            this.ElevationLabel.Name = "ElevationLabel";
            this.ElevationLabel.Size = new System.Drawing.Size(65, 20);
            this.ElevationLabel.TabIndex = 37;
            this.ElevationLabel.Text = "Elevation:";
            // 
            // LatitudeText
            // 
            this.LatitudeText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LatitudeText.Location = new System.Drawing.Point(91, 3);
            this.LatitudeText.Name = "LatitudeText";
            this.LatitudeText.Size = new System.Drawing.Size(146, 20);
            this.LatitudeText.TabIndex = 36;
            this.LatitudeText.Text = "Not Measured";
            // 
            // LongitudeText
            // 
            this.LongitudeText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LongitudeText.Location = new System.Drawing.Point(91, 23);
            this.LongitudeText.Name = "LongitudeText";
            this.LongitudeText.Size = new System.Drawing.Size(146, 20);
            this.LongitudeText.TabIndex = 35;
            this.LongitudeText.Text = "Not Measured";
            // 
            // ElevationText
            // 
            this.ElevationText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ElevationText.Location = new System.Drawing.Point(91, 43);
            this.ElevationText.Name = "ElevationText";
            this.ElevationText.Size = new System.Drawing.Size(146, 20);
            this.ElevationText.TabIndex = 34;
            this.ElevationText.Text = "Not Measured";
            // 
            // PollingButton
            // 
            this.PollingButton.Location = new System.Drawing.Point(20, 224);
            this.PollingButton.Name = "PollingButton";
            this.PollingButton.Size = new System.Drawing.Size(94, 20);
            this.PollingButton.TabIndex = 11;
            this.PollingButton.Text = "Start Polling";
            this.PollingButton.Click += new System.EventHandler(this.PollingButton_Click);
            // 
            // StartStreamButton
            // 
            this.StartStreamButton.Location = new System.Drawing.Point(120, 224);
            this.StartStreamButton.Name = "StartStreamButton";
            this.StartStreamButton.Size = new System.Drawing.Size(94, 20);
            this.StartStreamButton.TabIndex = 18;
            this.StartStreamButton.Text = "Start Stream";
            this.StartStreamButton.Click += new System.EventHandler(this.StartStreamButton_Click);
            // 
            // DOPsLabel
            // 
            this.DOPsLabel.Location = new System.Drawing.Point(20, 63);
            this.DOPsLabel.Name = "DOPsLabel";
            this.DOPsLabel.Size = new System.Drawing.Size(65, 20);
            this.DOPsLabel.TabIndex = 33;
            this.DOPsLabel.Text = "DOPs:";
            // 
            // LatencyLabel
            // 
            this.LatencyLabel.Location = new System.Drawing.Point(20, 83);
            this.LatencyLabel.Name = "LatencyLabel";
            this.LatencyLabel.Size = new System.Drawing.Size(65, 20);
            this.LatencyLabel.TabIndex = 32;
            this.LatencyLabel.Text = "Latency:";
            // 
            // StatusLabel
            // 
            this.StatusLabel.Location = new System.Drawing.Point(20, 103);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(65, 20);
            this.StatusLabel.TabIndex = 31;
            this.StatusLabel.Text = "Status:";
            // 
            // UpdatedLabel
            // 
            this.UpdatedLabel.Location = new System.Drawing.Point(20, 123);
            this.UpdatedLabel.Name = "UpdatedLabel";
            this.UpdatedLabel.Size = new System.Drawing.Size(65, 20);
            this.UpdatedLabel.TabIndex = 30;
            this.UpdatedLabel.Text = "Updated:";
            // 
            // DOPsText
            // 
            this.DOPsText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DOPsText.Location = new System.Drawing.Point(91, 63);
            this.DOPsText.Name = "DOPsText";
            this.DOPsText.Size = new System.Drawing.Size(146, 20);
            this.DOPsText.TabIndex = 29;
            this.DOPsText.Text = "Not Measured";
            // 
            // LatencyText
            // 
            this.LatencyText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LatencyText.Location = new System.Drawing.Point(91, 83);
            this.LatencyText.Name = "LatencyText";
            this.LatencyText.Size = new System.Drawing.Size(146, 20);
            this.LatencyText.TabIndex = 28;
            this.LatencyText.Text = "Not Measured";
            // 
            // StatusText
            // 
            this.StatusText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.StatusText.Location = new System.Drawing.Point(91, 103);
            this.StatusText.Name = "StatusText";
            this.StatusText.Size = new System.Drawing.Size(146, 20);
            this.StatusText.TabIndex = 27;
            this.StatusText.Text = "Not Measured";
            // 
            // UpdatedText
            // 
            this.UpdatedText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.UpdatedText.Location = new System.Drawing.Point(91, 123);
            this.UpdatedText.Name = "UpdatedText";
            this.UpdatedText.Size = new System.Drawing.Size(146, 20);
            this.UpdatedText.TabIndex = 26;
            this.UpdatedText.Text = "Not Measured";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(26, 245);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(188, 23);
            this.button1.TabIndex = 25;
            this.button1.Text = "Send Position (QuickStart)";
            this.button1.Click += new System.EventHandler(this.SetRoverPosition_Click);
            // 
            // SatellitesText
            // 
            this.SatellitesText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SatellitesText.Location = new System.Drawing.Point(91, 143);
            this.SatellitesText.Name = "SatellitesText";
            this.SatellitesText.Size = new System.Drawing.Size(146, 20);
            this.SatellitesText.TabIndex = 40;
            this.SatellitesText.Text = "Not Measured";
            // 
            // SatellitesLabel
            // 
            this.SatellitesLabel.Location = new System.Drawing.Point(20, 143);
            this.SatellitesLabel.Name = "SatellitesLabel";
            this.SatellitesLabel.Size = new System.Drawing.Size(65, 20);
            this.SatellitesLabel.TabIndex = 41;
            this.SatellitesLabel.Text = "Satellites:";
            // 
            // RMSText
            // 
            this.RMSText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RMSText.Location = new System.Drawing.Point(91, 163);
            this.RMSText.Name = "RMSText";
            this.RMSText.Size = new System.Drawing.Size(146, 20);
            this.RMSText.TabIndex = 42;
            this.RMSText.Text = "Not Measured";
            // 
            // RMSLabel
            // 
            this.RMSLabel.Location = new System.Drawing.Point(20, 163);
            this.RMSLabel.Name = "RMSLabel";
            this.RMSLabel.Size = new System.Drawing.Size(65, 20);
            this.RMSLabel.TabIndex = 43;
            this.RMSLabel.Text = "RMS H/V:";
            // 
            // TimeText
            // 
            this.TimeText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TimeText.Location = new System.Drawing.Point(92, 183);
            this.TimeText.Name = "TimeText";
            this.TimeText.Size = new System.Drawing.Size(146, 20);
            this.TimeText.TabIndex = 44;
            this.TimeText.Text = "Not Measured";
            // 
            // TimeLabel
            // 
            this.TimeLabel.Location = new System.Drawing.Point(21, 183);
            this.TimeLabel.Name = "TimeLabel";
            this.TimeLabel.Size = new System.Drawing.Size(65, 20);
            this.TimeLabel.TabIndex = 45;
            this.TimeLabel.Text = "Time:";
            // 
            // VectorText
            // 
            this.VectorText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.VectorText.Location = new System.Drawing.Point(92, 203);
            this.VectorText.Name = "VectorText";
            this.VectorText.Size = new System.Drawing.Size(146, 20);
            this.VectorText.TabIndex = 46;
            this.VectorText.Text = "Not Measured";
            // 
            // VectorLabel
            // 
            this.VectorLabel.Location = new System.Drawing.Point(21, 203);
            this.VectorLabel.Name = "VectorLabel";
            this.VectorLabel.Size = new System.Drawing.Size(65, 20);
            this.VectorLabel.TabIndex = 47;
            this.VectorLabel.Text = "Dx,Dy,Dz:";
            // 
            // GPS_Ports_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.VectorText);
            this.Controls.Add(this.VectorLabel);
            this.Controls.Add(this.TimeText);
            this.Controls.Add(this.TimeLabel);
            this.Controls.Add(this.RMSText);
            this.Controls.Add(this.RMSLabel);
            this.Controls.Add(this.SatellitesText);
            this.Controls.Add(this.SatellitesLabel);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.UpdatedText);
            this.Controls.Add(this.StatusText);
            this.Controls.Add(this.LatencyText);
            this.Controls.Add(this.DOPsText);
            this.Controls.Add(this.UpdatedLabel);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.LatencyLabel);
            this.Controls.Add(this.DOPsLabel);
            this.Controls.Add(this.StartStreamButton);
            this.Controls.Add(this.PollingButton);
            this.Controls.Add(this.ElevationText);
            this.Controls.Add(this.LongitudeText);
            this.Controls.Add(this.LatitudeText);
            this.Controls.Add(this.ElevationLabel);
            this.Controls.Add(this.LongitudeLabel);
            this.Controls.Add(this.LatitudeLabel);
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "GPS_Ports_Form";
            this.Text = "GPS_Ports_Form";
            this.ResumeLayout(false);

        }
        #endregion

    }


    /// <summary>
    /// Stops a Forms timer for this object's lifetime. The constructor records Enabled and turns
    /// the timer off. The finalizer puts back the recorded state, which happens only when the
    /// garbage collector finalizes the object, not when a variable holding it leaves scope.
    /// </summary>
    public class StopStartTimer {
        private System.Windows.Forms.Timer m_timer = null;
        /// <summary>
        /// Only used when a non-null timer was given; it is then overwritten with that timer's
        /// actual state.
        /// </summary>
        private bool   m_initial_timer_state = true;

        public StopStartTimer (System.Windows.Forms.Timer timer) {
            m_timer = timer;

            if (m_timer != null) {
                m_initial_timer_state = m_timer.Enabled;
                 m_timer.Enabled = false;
            }
        }


        ~StopStartTimer () {
            if (m_timer != null) {
                m_timer.Enabled = m_initial_timer_state;
            }
        }
    } // StopStartTimer ()

} // namespace netClientDriverAPI
