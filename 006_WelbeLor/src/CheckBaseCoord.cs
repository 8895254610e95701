/*
 * Lets the user view and edit a base coordinate as latitude and longitude in degrees, minutes and
 * seconds, plus altitude. The constructor splits the incoming EarthIn into the text boxes. The OK
 * image parses them back through convert_text_to_earthcoordinate and, on success, stores EarthOut
 * and sets DialogResult.OK, which closes the form when it was opened with ShowDialog.
 */
using System;
using System.Windows.Forms;
using GISRecorder2;

namespace WelbeLor
{
    public partial class CheckBaseCoord : System.Windows.Forms.Form
    {

        public EarthCoordinate EarthIn = null;
        /// <summary>
        /// Null until the OK handler accepts a valid entry, and cancelling leaves it null, so
        /// callers should read it only after an OK result.
        /// </summary>
        public EarthCoordinate EarthOut = null;

        public CheckBaseCoord(EarthCoordinate ec)
        {
            this.components = null;
            InitializeComponent();
            this.EarthIn = ec;

            double deg = 0.0, min = 0.0, sec = 0.0;
            // The same deg, min and sec locals are overwritten by the longitude call below, so the
            // latitude boxes must be filled before that call.
            global.DegreesToDegreeParts(EarthIn.lat, ref deg, ref min, ref sec);
            LatTextDeg.Text = deg.ToString();
            LatTextMin.Text = min.ToString();
            LatTextSec.Text = sec.ToString();

            global.DegreesToDegreeParts(EarthIn.lon, ref deg, ref min, ref sec);
            LonTextDeg.Text = deg.ToString();
            LonTextMin.Text = min.ToString();
            LonTextSec.Text = sec.ToString();

            Alttext.Text = EarthIn.alt.ToString();
        }


        private EarthCoordinate convert_text_to_earthcoordinate()
        {
            EarthCoordinate ec = new EarthCoordinate();

            try
            {
                double deg = System.Convert.ToDouble(LatTextDeg.Text);
                double min = System.Convert.ToDouble(LatTextMin.Text);
                double sec = System.Convert.ToDouble(LatTextSec.Text);
                double lat = global.DegreePartsToDegrees(deg, min, sec);

                deg = System.Convert.ToDouble(LonTextDeg.Text);
                min = System.Convert.ToDouble(LonTextMin.Text);
                sec = System.Convert.ToDouble(LonTextSec.Text);
                double lon = global.DegreePartsToDegrees(deg, min, sec);

                double alt = System.Convert.ToDouble(Alttext.Text);

                ec = new EarthCoordinate(lat, lon, alt);
                return ec;
            }
            catch
            { return null; }
        }

        private void pictureBoxok_Click(object sender, EventArgs e)
        {
            // check if the values in the text boxes are ok and convert them to an earth coordinate

            DialogResult answer = DialogResult.OK;

            EarthCoordinate ecout = convert_text_to_earthcoordinate();

            if (ecout == null)
            {
                answer = MessageBox.Show("Bad entry in input text when converting to ellipsoidal coordinates. Please select OK to retry or Cancel to abort", "BAD TEXT ENTRY", MessageBoxButtons.OKCancel);
                // Choosing OK in the message box leaves DialogResult unset, so the form stays open
                // for the user to correct the text.
                if (answer == DialogResult.Cancel)
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            else
            {
                EarthOut = ecout;
                this.DialogResult = DialogResult.OK;
            }

        }

        private void pictureBoxcancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

    }


}
