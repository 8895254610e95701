/*
 * Keeps a 32-slot cache of visible satellites from the driver and shows it as a six-column list.
 * The constructor reads and displays the cache once, then starts a one-second timer whose handler
 * rereads the cache on every tick. The list is redrawn only every 15 ticks, or at once when a good
 * read follows a failed one. Failed reads in a row are counted, and after five the list is
 * emptied. Each row is built from one cache entry by formatting helpers that turn enums into
 * labels and radian angles into whole degrees.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using netDriverAPIClient;

namespace netClientDriverAPI
{
    public class SatelliteTable : System.Windows.Forms.Form
    {

        #region Private Member Variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.ListView SatInfo_listView;
        private System.Windows.Forms.ColumnHeader PRN_columnHeader;
        private System.Windows.Forms.ColumnHeader Azi_columnHeader;
        private System.Windows.Forms.ColumnHeader Elv_columnHeader;
        private System.Windows.Forms.ColumnHeader L1_columnHeader;
        private System.Windows.Forms.ColumnHeader Used_columnHeader;
        private System.Windows.Forms.ColumnHeader Type_columnHeader;

        /// <summary>
        /// This timer is not held in components, so Dispose stops and releases it separately.
        /// </summary>
        private System.Windows.Forms.Timer SatTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// This is the number of ticks between redraws while reads keep succeeding, about 15
        /// seconds at the 1000 ms interval.
        /// </summary>
        private const int M_GUI_UPDATE_COUNT = 15;
        /// <summary>
        /// This is the number of failed reads in a row after which the list is cleared.
        /// </summary>
        private const int M_MAX_ERR_COUNT = 5;
        private bool m_is_sat_info_valid;

        /// <summary>
        /// The same array is reused on every read, and its length is the capacity passed to
        /// GetSatInfo.
        /// </summary>
        private VisibleSatStruct [] m_my_sats = new VisibleSatStruct[32];
        private int m_update_count;
        private int m_err_count;
        #endregion

        /// <summary>
        /// Public Constructor.
        /// </summary>
        public SatelliteTable()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent(); 

            UpdateCachedSatInfo();
            PopulateSatInfo();

            SatTimer.Tick += new System.EventHandler(this.ProcessSatTimer);
            SatTimer.Interval = 1000;
            SatTimer.Enabled = true;
        }

        private void UpdateCachedSatInfo()
        {
            m_my_sats.Initialize();
            // The cache counts as valid only when GetSatInfo returns ERR_OK. The null last
            // argument is passed through unchanged.
            m_is_sat_info_valid = (ErrorID.ERR_OK == DRVAPI.GetSatInfo(m_my_sats, m_my_sats.Length, null));
        }
        private void PopulateSatInfo()
        {
            /* make sure we have a clean ListView */
            SatInfo_listView.Items.Clear();
            // The Clear above also removes the blank placeholder row added in InitializeComponent.
            int index;
            for (index = 0; index < m_my_sats.Length; index++)
            {
                // A slot whose prn is zero or negative counts as empty and gets no row.
                if (m_my_sats[index].prn > 0)
                {
                    SatInfo_listView.Items.Add(StringifyVisibleSatStruct(m_my_sats[index]));
                }
            }
        }
        private void ResetTimerUpdateCount()
        {
            m_update_count = 0;
        }
        private void ProcessSatTimer(Object myObject, EventArgs args)
        {
            m_update_count++;
            // Disabling the timer here and re-enabling it at the end restarts its interval, so the
            // next tick is timed from the end of this one.
            SatTimer.Enabled = false;

            // The state is saved before the reread so that a change from failed to good can be
            // detected.
            bool last_valid_state = m_is_sat_info_valid;
            UpdateCachedSatInfo();
            // For example, if reads succeed on ticks 1 to 14, nothing is redrawn; on tick 15 the
            // list is rebuilt and the count goes back to 0. A failed read leaves the last good
            // rows on screen.
            if (m_update_count >= M_GUI_UPDATE_COUNT && m_is_sat_info_valid) //update gui every M_GUI_UPDATE_COUNT timer ticks
            {
                PopulateSatInfo();
                ResetTimerUpdateCount();
            }
            else if (last_valid_state == false && m_is_sat_info_valid) //update gui every time state goes from not valid to valid
            {
                // When the previous read failed and this one succeeded, the list is rebuilt at
                // once instead of waiting for the count.
                PopulateSatInfo();
                ResetTimerUpdateCount();
            }

            if (false == m_is_sat_info_valid)
            {
                m_err_count++;
            }
            else
            {
                m_err_count = 0;
            }
            // Five failures in a row, such as ticks 3 to 7, empty the list. The error count keeps
            // rising while reads fail, so the list is cleared again on each further failed tick
            // until a good read resets the count to 0.
            if (m_err_count >= M_MAX_ERR_COUNT)
            {
                SatInfo_listView.Items.Clear();
                ResetTimerUpdateCount();
            }
            SatTimer.Enabled = true;
        }
        private ListViewItem StringifyVisibleSatStruct(VisibleSatStruct sat_info)
        {
            // The column order matches the headers added in InitializeComponent: PRN, Type, Azi,
            // Elv, SNR, Used.
            string [] columns =new string[6];
            columns[0]= sat_info.prn.ToString();
            columns[1]= GetSatTypeString(sat_info);
            columns[2]= GetSatAziString(sat_info);
            columns[3]= GetSatElvString(sat_info);
            columns[4]= GetSNRAndChannelStatusString(sat_info.l1_sn, sat_info.l1);
            columns[5]= GetSatStatusString(sat_info);

            return new ListViewItem(columns);
        }
        private string GetSatAziString(VisibleSatStruct sat_info)
        {
            // An azimuth exactly equal to 98765432.1 is shown as n/a.
            if (sat_info.azi == 98765432.1)
            {
                return "n/a";
            }
            // Radians are converted to whole degrees and rounded by Convert.ToInt32, so 1.5708
            // becomes 90.0002 and is shown as "90".
            return Convert.ToInt32((sat_info.azi*180.0)/Math.PI).ToString();
        }
        private string GetSatElvString(VisibleSatStruct sat_info)
        {
            string sign = "";
            // The rising state adds " +" or " -" after the degrees, so 0.5236 rad while rising
            // shows "30 +". The n/a case returns before the sign is attached.
            if (sat_info.rising == RisingStatus.RS_RISING)
            {
                sign = " +";
            }
            else if (sat_info.rising == RisingStatus.RS_SETTING)
            {
                sign = " -";
            }
            if (sat_info.elv == 98765432.1)
            {
                return "n/a";
            }
            return Convert.ToInt32((sat_info.elv*180.0)/Math.PI).ToString() + sign;
        }
        private string GetSatTypeString(VisibleSatStruct sat_info)
        {
            if (sat_info.type == SatType.SAT_TYPE_GPS)
            {
                return "GPS";
            }
            else if (sat_info.type == SatType.SAT_TYPE_GLONASS)
            {
                return "GLO";
            }
            else if (sat_info.type == SatType.SAT_TYPE_SBAS)
            {
                return "SBAS";
            }
            else if (sat_info.type == SatType.SAT_TYPE_GALILEO)
            {
                return "GAL";
            }

            // Any other constellation is shown as "?".
            return "?";
        }
        private string GetChanStatusString(ChanStatus chan_status)
        {
            if (chan_status == ChanStatus.CHAN_SEARCH)
                return "Search";
            else if (chan_status == ChanStatus.CHAN_TRACK)
                return "Track";

            // Any state other than search or track is shown as Error.
            return "Error";
        }
        private string GetSNRAndChannelStatusString(int  snr,  ChanStatus chan_status)
        {
            // For example, snr 42 on a tracking channel gives "42 (Track)".
            return snr.ToString() + " (" + GetChanStatusString(chan_status) + ")";
        }
        private string GetSatStatusString(VisibleSatStruct sat_info)
        {
            if (sat_info.use == SatStatus.SAT_NOT_USED) { return "X - Unused"; }
            else if (sat_info.use == SatStatus.SAT_USED) { return "USED"; }
            else if (sat_info.use == SatStatus.SAT_UNHEALTHY) { return "X - Unhealthy"; }
            else if (sat_info.use == SatStatus.SAT_USER_IGNORED) { return "X - User Ignored"; }
            else if (sat_info.use == SatStatus.SAT_BELOW_MASK) { return "X - Below Mask"; }
            else if (sat_info.use == SatStatus.SAT_WRONG_CONSTELLATION) { return "X - Wrong Type"; }
            else if (sat_info.use == SatStatus.SAT_NOT_AT_BASE) { return "X - Not At Base"; }

            // A value outside the listed states falls through to "? - Unused".
            return "? - Unused";
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // The timer is stopped and its handler removed before disposal so that no further
                // tick reaches the list.
                SatTimer.Enabled = false;
                SatTimer.Tick -= new System.EventHandler(this.ProcessSatTimer);
                SatTimer.Dispose();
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
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SatInfo_listView = new System.Windows.Forms.ListView();
            this.PRN_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Azi_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Elv_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.L1_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Used_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Type_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // SatInfo_listView
            // 
            this.SatInfo_listView.Columns.Add(this.PRN_columnHeader);
            this.SatInfo_listView.Columns.Add(this.Type_columnHeader);
            this.SatInfo_listView.Columns.Add(this.Azi_columnHeader);
            this.SatInfo_listView.Columns.Add(this.Elv_columnHeader);
            this.SatInfo_listView.Columns.Add(this.L1_columnHeader);
            this.SatInfo_listView.Columns.Add(this.Used_columnHeader);
            this.SatInfo_listView.Dock = System.Windows.Forms.DockStyle.Fill;
            listViewItem1.Text = "";
            this.SatInfo_listView.Items.Add(listViewItem1);
            this.SatInfo_listView.Location = new System.Drawing.Point(0, 0);
            this.SatInfo_listView.Name = "SatInfo_listView";
            this.SatInfo_listView.Size = new System.Drawing.Size(240, 268);
            this.SatInfo_listView.TabIndex = 0;
            this.SatInfo_listView.View = System.Windows.Forms.View.Details;
            // 
            // PRN_columnHeader
            // 
            this.PRN_columnHeader.Text = "PRN";
            this.PRN_columnHeader.Width = 35;
            // 
            // Type_columnHeader
            // 
            this.Type_columnHeader.Text = "Type";
            this.Type_columnHeader.Width = 40;
            /* 
            * Azi_columnHeader
            * 
            */
            this.Azi_columnHeader.Text = "Azi";
            this.Azi_columnHeader.Width = 30;
            /* 
             * Elv_columnHeader
             * 
             */
            this.Elv_columnHeader.Text = "Elv";
            this.Elv_columnHeader.Width = 30;
            /* 
            * L1_columnHeader
            * 
            */
            this.L1_columnHeader.Text = "SNR";
            this.L1_columnHeader.Width = 65;
            /* 
            * Used_columnHeader
            * 
            */
            this.Used_columnHeader.Text = "Used";
            this.Used_columnHeader.Width = 100;
            /* 
             * SatelliteTable
             * 
             */
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.SatInfo_listView);
            this.Menu = this.mainMenu1;
            this.Name = "SatelliteTable";
            this.Text = "Satellite Information";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
