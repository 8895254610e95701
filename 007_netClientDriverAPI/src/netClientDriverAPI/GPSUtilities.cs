/*
 * Builds a 250 by 250 form. Its only possible control is a "GPS Simulation" button, which it adds
 * only when DRVAPI accepts the simulation-settings command.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;

namespace netClientDriverAPI
{
    public class GPSUtilities : System.Windows.Forms.Form
    {
        /// <summary> 
        /// Temporary holder for dynamically created widgets
        /// </summary>
        Button GPSSimulationBtn = new Button();

        public GPSUtilities()
        {
            //
            // Required for Windows Form Designer support.
            //
            InitializeComponent();
        }

        /// <summary>
        /// If DRVAPI refuses the command, the button is never added, so the form stays empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "GPSUtilities";
            this.ClientSize = new System.Drawing.Size(250, 250);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CommandType cmdType=CommandType.CMD_SET_SIMULATION_SETTINGS;
            if (DRVAPI.AcceptsCommand((CommandType)cmdType) == true)
            {
                GPSSimulationBtn.Text = "GPS Simulation";
                GPSSimulationBtn.Click +=new EventHandler(GPSSimulationBtnClick);
                this.Controls.Add(GPSSimulationBtn);
            }
        }

        private void GPSSimulationBtnClick(Object sender,EventArgs e)
        {
        }
    }
}
