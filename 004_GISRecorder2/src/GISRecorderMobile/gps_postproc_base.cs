using System;
using System.Windows.Forms;
using GISRecorder2;

namespace GISRecorderMobile
{
    /// <summary>
    /// Shows base-station post-processing as it runs: each averaged GPS position and its distance
    /// from the target position.
    /// </summary>
    public class gps_postproc_base : Form
    {
        private readonly Label positionlabel = new Label();
        private readonly Label errorlabel = new Label();

        public gps_postproc_base()
        {
            Text = "Base post-processing";
            positionlabel.SetBounds(8, 8, 220, 40);
            errorlabel.SetBounds(8, 56, 220, 24);
            Controls.Add(positionlabel);
            Controls.Add(errorlabel);
            ClientSize = new System.Drawing.Size(236, 88);
        }

        /// <summary>
        /// Called from the GPS reading, which may not be on the form's thread.
        /// </summary>
        public void GPSposHandler(object o, NewGPSposArgs eargs)
        {
            show(positionlabel, "Lat " + eargs.e.lat.ToString("F7") + "\nLon " + eargs.e.lon.ToString("F7") + "  Alt " + eargs.e.alt.ToString("F2"));
        }

        public void update_error(double error)
        {
            show(errorlabel, "Error " + error.ToString("F3") + " m");
        }

        private void show(Label label, string text)
        {
            if (label.InvokeRequired) label.BeginInvoke(new Action(() => label.Text = text));
            else label.Text = text;
        }
    }
}
