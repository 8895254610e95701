using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DatumListToXML
{
    /// <summary>
    /// Asks for the fields of a new UTM row of projpres. The datum is picked from the names the
    /// main form collected; the values are read back through the Out properties after OK.
    /// </summary>
    public class FormUTM : Form
    {
        TextBox textBoxCountry = new TextBox();
        TextBox textBoxState = new TextBox();
        TextBox textBoxName = new TextBox();
        NumericUpDown numericZone = new NumericUpDown();
        ComboBox comboBoxSegment = new ComboBox();
        ComboBox comboBoxUnit = new ComboBox();
        ComboBox comboBoxDatum = new ComboBox();
        TextBox textBoxLanguage = new TextBox();

        public FormUTM(List<string> datums)
        {
            Text = "Add UTM";
            AddField(this, "Country", textBoxCountry);
            AddField(this, "State", textBoxState);
            AddField(this, "Name", textBoxName);
            numericZone.Minimum = 1;
            numericZone.Maximum = 60;
            AddField(this, "Zone", numericZone);
            // the segment letters that preset.GetSegmentIndex reads
            foreach (char c in "CDEFGHJKLMNPQRSTUVWX")
                comboBoxSegment.Items.Add(c.ToString());
            AddField(this, "Segment", comboBoxSegment);
            AddUnits(this, comboBoxUnit);
            comboBoxDatum.Items.AddRange(datums.ToArray());
            AddField(this, "Datum", comboBoxDatum);
            AddField(this, "Language", textBoxLanguage);
            AddOkCancel(this);
        }

        public string OutCountryName { get { return textBoxCountry.Text; } }
        public string OutStateName { get { return textBoxState.Text; } }
        public string OutName { get { return textBoxName.Text; } }
        public string OutTypeName { get { return "UTM"; } }
        public string OutZoneName { get { return numericZone.Value.ToString(); } }
        public string OutSegmentName { get { return comboBoxSegment.Text; } }
        public string OutUnitName { get { return comboBoxUnit.Text; } }
        public string OutDatumName { get { return comboBoxDatum.Text; } }
        public string OutLangName { get { return textBoxLanguage.Text; } }

        /// <summary>
        /// Puts a captioned control on the next row of the dialog; the control is named after its
        /// caption ("field" + caption) so that it can be found by name.
        /// </summary>
        internal static void AddField(Form f, string caption, Control c)
        {
            int y = 12 + 28 * (f.Controls.Count / 2);
            f.Controls.Add(new Label { Text = caption, Location = new Point(12, y + 3), AutoSize = true });
            c.Name = "field" + caption.Replace(" ", "");
            c.Location = new Point(150, y);
            c.Width = 200;
            f.Controls.Add(c);
        }

        /// <summary>
        /// The unit codes that preset.Find_unit_type reads: metres, imperial feet, US feet.
        /// </summary>
        internal static void AddUnits(Form f, ComboBox units)
        {
            units.Items.AddRange(new object[] { "M", "IF", "UF" });
            units.SelectedIndex = 0;
            AddField(f, "Units", units);
        }

        internal static void AddOkCancel(Form f)
        {
            int y = 12 + 28 * (f.Controls.Count / 2) + 8;
            Button ok = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, y) };
            Button cancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(260, y) };
            f.Controls.Add(ok);
            f.Controls.Add(cancel);
            f.AcceptButton = ok;
            f.CancelButton = cancel;
            f.FormBorderStyle = FormBorderStyle.FixedDialog;
            f.StartPosition = FormStartPosition.CenterParent;
            f.ClientSize = new Size(370, y + 40);
        }
    }
}
