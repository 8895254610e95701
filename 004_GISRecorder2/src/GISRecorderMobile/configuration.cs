/*
 * Builds the settings form from GIS.config_settings. For each setting name, GIS.config_field gives
 * a static field whose type picks the editor: a check box for bool, a drop-down of enum names for
 * an enum, and a text box written in global.format for anything else. On OK each editor's value
 * goes back through GIS.set_config at the same index, and the table is saved. The declination
 * button routes the next laser reading to GotMagDecLaser through global.Configform and
 * LaserDataGoesTo, and closing the form undoes that routing.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GISRecorder2;

namespace GISRecorderMobile
{
    /// <summary>
    /// The settings form opened from the utilities menu: one row for each setting the settings
    /// table keeps (GIS.config_settings), applied to global on OK. A laser shot at a target of
    /// known bearing sets the magnetic declination. The projection and the GIS schema are chosen
    /// in toolbox_selector.
    /// </summary>
    public class configuration : Form
    {
        private readonly TableLayoutPanel table = new TableLayoutPanel();
        /// <summary>
        /// One editor for each entry of GIS.config_settings, at the same index. The constructor,
        /// choose, GotMagDecLaser and ok_Click all rely on that pairing.
        /// </summary>
        private readonly Control[] editors = new Control[GIS.config_settings.Length];
        private readonly TextBox known_bearing = new TextBox();
        private readonly Button laser_declination = new Button();
        private readonly Button projection = new Button();
        private readonly Button schema = new Button();
        private readonly Button ok = new Button();
        private readonly Button cancel = new Button();

        public configuration()
        {
            Text = "Configuration";
            table.ColumnCount = 2;
            table.AutoScroll = true;
            table.Dock = DockStyle.Fill;
            for (int i = 0; i < GIS.config_settings.Length; i++)
            {
                FieldInfo field = GIS.config_field(GIS.config_settings[i]);
                object value = field.GetValue(null);
                if (field.FieldType == typeof(bool))
                    editors[i] = new CheckBox { Checked = (bool)value };
                else if (field.FieldType.IsEnum)
                {
                    ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                    combo.Items.AddRange(Enum.GetNames(field.FieldType));
                    // Selects the current value by its name, which is one of the names just added.
                    combo.SelectedItem = value.ToString();
                    editors[i] = combo;
                }
                else
                    editors[i] = new TextBox { Text = Convert.ToString(value, global.format) };
                // The editor and its label both take the field's own name.
                editors[i].Name = field.Name;
                table.Controls.Add(new Label { Text = field.Name, AutoSize = true }, 0, i);
                table.Controls.Add(editors[i], 1, i);
            }
            // The extra rows go below the last setting: known bearing, then the declination
            // button, then projection and schema side by side.
            int row = GIS.config_settings.Length;
            known_bearing.Name = "known_bearing";
            known_bearing.Text = "0";
            table.Controls.Add(new Label { Text = "known bearing", AutoSize = true }, 0, row);
            table.Controls.Add(known_bearing, 1, row);
            laser_declination.Text = "Declination from laser";
            laser_declination.AutoSize = true;
            laser_declination.Click += laser_declination_Click;
            table.Controls.Add(laser_declination, 1, row + 1);
            projection.Text = "Projection";
            projection.AutoSize = true;
            projection.Click += delegate { choose(selectortype.datums, "presetused"); };
            table.Controls.Add(projection, 0, row + 2);
            schema.Text = "Schema";
            schema.AutoSize = true;
            schema.Click += delegate { choose(selectortype.schemas, "last_schema"); };
            table.Controls.Add(schema, 1, row + 2);
            ok.Text = "OK";
            ok.Click += ok_Click;
            cancel.Text = "Cancel";
            cancel.Click += delegate { Close(); };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            Controls.Add(table);
            Controls.Add(buttons);
            Rectangle screen = Screen.FromControl(this).WorkingArea;
            StartPosition = FormStartPosition.CenterScreen;
            // The size is 360 by 480 times the scale factor, capped at the screen's working area.
            // With a factor of 2 on an 800 by 600 area, the form becomes 720 by 600.
            Size = new Size(Math.Min(360 * global.scale_up_factor(), screen.Width), Math.Min(480 * global.scale_up_factor(), screen.Height));
            FormClosed += delegate
            {
                if (global.Configform == this) global.Configform = null;
                // A declination shot still pending at closing is dropped, so the next laser
                // reading goes to positions again.
                if (global.LaserDataGoesTo == LASER_Data_Goes_To.MagDecCalc) global.LaserDataGoesTo = LASER_Data_Goes_To.Position;
            };
        }

        /// <summary>
        /// toolbox_selector loads the chosen projection or schema; the choice is kept at once and
        /// shown in its setting's row.
        /// </summary>
        private void choose(selectortype stype, string setting)
        {
            using (toolbox_selector selector = new toolbox_selector(gistype.unknown, stype))
                if (selector.ShowDialog() != DialogResult.OK) return;
            // The chosen value is read back from its field into that setting's editor. It is saved
            // at once, so pressing Cancel afterwards does not undo it.
            editors[Array.IndexOf(GIS.config_settings, setting)].Text = (string)GIS.config_field(setting).GetValue(null);
            GIS.save_config_table();
        }

        /// <summary>The next laser reading goes to GotMagDecLaser.</summary>
        private void laser_declination_Click(object sender, EventArgs e)
        {
            global.Configform = this;
            global.LaserDataGoesTo = LASER_Data_Goes_To.MagDecCalc;
        }

        /// <summary>
        /// The laser's magnetic bearing of the target against its known (true) bearing gives the
        /// declination, in -180..180 degrees.
        /// </summary>
        public void GotMagDecLaser(double magnetic_bearing)
        {
            double known;
            // If the known bearing does not parse, nothing changes. LaserDataGoesTo stays at
            // MagDecCalc, so the next reading is taken as the shot again.
            if (!global.TryParse(known_bearing.Text, out known)) return;
            // The % operator keeps the sign of the difference, so the result lies in (-360, 360)
            // before it is folded. With known 10 and magnetic 350, the difference is -340, and
            // adding 360 gives 20. With known 350 and magnetic 10, it is 340, and subtracting 360
            // gives -20.
            double declination = (known - magnetic_bearing) % 360.0;
            if (declination > 180) declination -= 360;
            if (declination < -180) declination += 360;
            Control editor = editors[Array.IndexOf(GIS.config_settings, "magnetic_declination")];
            // Only the editor changes here. The value reaches the setting when OK is pressed.
            editor.Text = declination.ToString("F2", global.format);
            global.LaserDataGoesTo = LASER_Data_Goes_To.Position;
        }

        /// <summary>Applies every row; a value that does not read as its setting's type leaves that setting.</summary>
        private void ok_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < editors.Length; i++)
            {
                try
                {
                    CheckBox check = editors[i] as CheckBox;
                    // A check box passes its state as "True" or "False". Any other editor passes
                    // its Text, which for an enum drop-down is the chosen name.
                    GIS.set_config(GIS.config_settings[i], check != null ? check.Checked.ToString() : editors[i].Text);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }
            // The table is saved and the form closed before the map is redrawn with the new
            // values.
            GIS.save_config_table();
            Close();
            if (global.mainform != null) global.mainform.update_map();
        }
    }
}
