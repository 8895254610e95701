/*
 * Builds a fixed-size dialog in code that lists the ExtInfo values as read-only text, one per
 * line, and closes with OK. Times are shown to the second, coordinates with eight decimals,
 * altitude with three and PDOP with one. The only input is the ExtInfo passed to the constructor,
 * which is read once and not kept.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PC_ExtDemoPointPartDataIndex
{
    /// <summary>
    /// Shows what the host sent in ExtInfo.txt: when it called, the position and its PDOP, and
    /// the times of its last info file and last answer.
    /// </summary>
    public class FormExtInfo : Form
    {
        public FormExtInfo(ExtInfo info)
        {
            Text = "ExtInfo";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 250);

            TextBox textBoxInfo = new TextBox();
            textBoxInfo.Name = "textBoxInfo";
            textBoxInfo.Multiline = true;
            textBoxInfo.ReadOnly = true;
            textBoxInfo.Bounds = new Rectangle(10, 10, 300, 190);
            textBoxInfo.Lines = new string[]
            {
                "Called: " + info.CALLED.ToString("yyyy-MM-dd HH:mm:ss"),
                "Longitude: " + info.LonDegrees.ToString("F8"),
                "Latitude: " + info.LatDegrees.ToString("F8"),
                "Altitude: " + info.Alt.ToString("F3"),
                "PDOP: " + info.PDOP.ToString("F1"),
                "Last info file: " + info.LastInfoFile.ToString("yyyy-MM-dd HH:mm:ss"),
                "Last time back: " + info.LastTimeBack.ToString("yyyy-MM-dd HH:mm:ss")
            };
            Controls.Add(textBoxInfo);

            Button buttonOK = new Button();
            buttonOK.Name = "buttonOK";
            buttonOK.Text = "OK";
            // Setting DialogResult lets the button close a modal ShowDialog call with OK, and
            // AcceptButton makes Enter do the same.
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(235, 215);
            Controls.Add(buttonOK);
            AcceptButton = buttonOK;
        }
    }
}
