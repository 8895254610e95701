/*
 * Edits correction settings held in a shared mivazo_corrections object and in the static
 * global_cor flags. The constructor copies the current values into the controls. OK writes the
 * filter, method and check boxes back and closes, while Cancel only closes. Two actions take
 * effect at once, whatever button is pressed later: choosing an elevation mask, and loading a
 * fixed-point file, which replaces the point and name lists and may load a named transform preset.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using GISRecorder2;

namespace WelbeLor
{
    public partial class options : Form
    {
            /// <summary>
            /// Fixed at false here, so loaded fixed points are stored exactly as parsed unless this
            /// is changed.
            /// </summary>
            private bool randomize = false;		// want to be able to have GPS have a small error 
            /// <summary>
            /// The caller's object; settings are written into it directly rather than returned.
            /// </summary>
            public mivazo_corrections cartcor = null;

            public options(mivazo_corrections cartcor)
            {
                this.cartcor = cartcor;
                InitializeComponent();
                checkBox_time_of_day.Checked = cartcor.show_time_of_week;
                String s = cartcor.quantum_size.ToString().Trim();
                checkBox_debugdetail.Checked = global_cor.debug_detail;
                checkBox_glonass_include.Checked = global_cor.glonass_include;

                // Combo order is None, Hatch, Weighted, Mean, mapped from none, singlediff,
                // weighted and meandiff; a value with no case leaves SelectedIndex at -1.
                switch (cartcor.filter)
                {
                    case filter_method.none:
                        comboBox_filter.SelectedIndex = 0;
                        break;
                    case filter_method.singlediff:
                        comboBox_filter.SelectedIndex = 1;
                        break;
                    case filter_method.weighted:
                        comboBox_filter.SelectedIndex = 2;
                        break;
                    case filter_method.meandiff:
                        comboBox_filter.SelectedIndex = 3;
                        break;
                }

                switch (cartcor.method)
                {
                    case correction_method.single_diff_pseudoranges:
                        comboBox_method.SelectedIndex = 0;
                        break;
                    case correction_method.double_differences:
                        comboBox_method.SelectedIndex = 1;
                        break;
                }

                // Setting Text rather than SelectedIndex lets a mask value that is not among the
                // listed items still appear.
                ElevationMaskcomboBox1.Text = cartcor.elevation_mask.ToString();

            }



        private void button_cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
            // Reverses the constructor's mapping; index -1, when nothing is chosen, matches no
            // case and keeps the previous filter.
            switch (comboBox_filter.SelectedIndex)
            {
                case 0:
                    cartcor.filter = filter_method.none;
                    break;
                case 1:
                    cartcor.filter = filter_method.singlediff;
                    break;
                case 2:
                    cartcor.filter = filter_method.weighted;
                    break;
                case 3:
                    cartcor.filter = filter_method.meandiff;
                    break;
            }
            cartcor.show_time_of_week = checkBox_time_of_day.Checked;
            global_cor.debug_detail  = checkBox_debugdetail.Checked;
            global_cor.glonass_include = checkBox_glonass_include.Checked;

            switch (comboBox_method.SelectedIndex)
            {
                case 0:
                    cartcor.method = correction_method.single_diff_pseudoranges;
                    break;
                case 1:
                    cartcor.method = correction_method.double_differences;
                    break;
            }
            this.Close();
        }

        private void button_fixed_Click(object sender, EventArgs e)
        {
            List<string> fixed_str = Load_fixed_file();
            // An empty list, from a cancelled dialog or an empty file, leaves the existing fixed
            // points untouched; otherwise both lists are replaced, not appended to.
            if (fixed_str.Count > 0)
            {
                cartcor.fixed_points = new List<GISRecorder2.EarthCoordinate>();
                cartcor.fixed_point_names = new List<string>();

                // Once a PRESET line is seen, every later line is parsed with the ENL converter,
                // while lines before it use the plain converter.
                bool using_preset = false;

                foreach (string f_coord in fixed_str)
                {
                    if (f_coord.StartsWith("PRESET:"))
                    {

                        // Preset:NZTM2000:
                        string[] halv = f_coord.Split(':');
                        if (halv.Length > 1)
                        {
                            string preset_name = halv[1];
                            // Strips trailing control characters such as a carriage return before
                            // trimming, e.g. the line PRESET:ABC followed by a carriage return
                            // yields the preset name ABC.
                            while (preset_name.Length > 0 && preset_name[preset_name.Length - 1] < 32)
                                preset_name = preset_name.Substring(0, preset_name.Length - 1);
                            preset_name = preset_name.Trim();
                            global_gps.transform_load(preset_name);
                            using_preset = true;
                        }
                    }
                    else
                    {
                        // Pass a parameter to the convert function so that if it returns null its a bad string
                        // otherwise returns the coordinate that has been converted
                        String name_cone = "";
                        EarthCoordinate f_cone = null;
                        if (using_preset)
                        {
                            f_cone = global.convert_a_string_ENL_into_a_coordinate(ref name_cone, f_coord);
                        }
                        else
                        {
                            f_cone = global.convert_a_string_into_a_coordinate(ref name_cone, f_coord);
                        }
                        // Lines the converter rejects are skipped; a point and its name are added
                        // together, so the two lists keep matching indices.
                        if (f_cone != null)
                        {
                            EarthCoordinate fcon = randomize ? randomise(f_cone) : f_cone;
                            cartcor.fixed_points.Add(fcon);
                            cartcor.fixed_point_names.Add(name_cone);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the coordinate by a random distance in [0, 1) along a random azimuth in [0, 360)
        /// degrees using destVincenty; the seed is the tick count, so two calls in the same tick
        /// give the same offset.
        /// </summary>
        private EarthCoordinate randomise(EarthCoordinate ec)
        {
            EarthCoordinate tec = new EarthCoordinate();
            int iseed = System.Environment.TickCount;
            Random rand2 = new Random(iseed);
            double d = rand2.NextDouble();
            double az = rand2.NextDouble() * 360.0;
            tec = global_gps.destVincenty(ec, az, d, false);             // just randomise a coordinate for exercise in randomness
            return tec;
        }



        /// <summary>
        /// Returns an empty list when the dialog is cancelled, leaving fixedfilename and the button
        /// text unchanged.
        /// </summary>
        public List<string> Load_fixed_file()
        {
            List<string> filelist = new List<string>();
            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Filter = "Text Files|*.txt|All Files (*.*)|*.*";
            openDlg.FilterIndex = 0;
            if (openDlg.ShowDialog() == DialogResult.OK)
            {
                string ext = Path.GetExtension(openDlg.FileName);
                // A name typed without an extension gets .txt appended, e.g. points becomes
                // points.txt, and that changed name is the one stored and read.
                if (ext.Length == 0)
                {
                    ext = ".txt";
                    openDlg.FileName = openDlg.FileName + ext;
                }
                cartcor.fixedfilename = openDlg.FileName;
                string fnameonly = Path.GetFileName(openDlg.FileName);
                button_fixed.Text = fnameonly;

                filelist = GISRecorder2.global.ReadTextListFromFile(openDlg.FileName);
            }
            return filelist;
        }

        private void comboBox_fitness_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void label_fixed_file_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empty; the controls are set up in the constructor.
        /// </summary>
        private void options_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Writes the mask straight into cartcor, so the change holds even if the form is then
        /// closed with Cancel.
        /// </summary>
        private void ElevationMaskcomboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            cartcor.elevation_mask = Convert.ToInt32(this.ElevationMaskcomboBox1.Text);


        }


    }
}
