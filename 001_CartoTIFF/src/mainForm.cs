using System;
using System.Windows.Forms;
using System.IO;
using GISRecorder2;

namespace CartoTIFF
{
    public partial class Mainform
        : System.Windows.Forms.Form
    {
        public Mainform()
        {
            InitializeComponent();

            // The range is set before Value is assigned, because NumericUpDown throws
            // ArgumentOutOfRangeException when a value falls outside it, so
            // global_tiff.extralevels must lie between 0 and 10.
            numericUpDown_extralevels.Maximum = 10;
            numericUpDown_extralevels.Minimum = 0;

            radioNorth.Checked = true;
            radioSouth.Checked = false;
            // The designer limits this control to zones 1 to 60, so 48 is accepted.
            numericUpDown_utmzone.Value = 48;
            numericUpDown_extralevels.Value = global_tiff.extralevels;

            this.Text = "CartoTIFF " + global_tiff.version.ToString();                          // include version number in title of window
        }

        private void button_loadtiff_Click(object sender, EventArgs e)
        {
            // The user/programmer needs to set some initial parameters for this process:
            // - UTM zone and whether Northern or Southern hemisphere is to be used. 
            // Under normal circumstances, the zone and hemisphere are read directly from GeoTIFF keys or a TFW file (if one exists and) 
            // overrides any spurious values that may exist in the GeoTIFF keys. Therefore the user zone and hemisphere controls are ONLY used 
            // if insufficient zone and hemisphere data exists somewhere in the GeoTIFF keys and associated  TFW file. 
            // If this happens, the user gets an opportunity to  approve the use of the user hemisphere and UTM data. 
            // Otherwise the process is abandoned.
            //
            // - Reduced resolution levels: See if we can further reduced the images below four levels if Google tile viewing is considered        

            global_tiff.utmzone_selected = global.nearest_int((double)numericUpDown_utmzone.Value);
            // The zone, hemisphere and level count on screen are captured before the file is
            // chosen, so they apply to this load even if a later step changes the controls.
            global_tiff.utmhemisphere_selected = radioNorth.Checked ? hemisphere.north : hemisphere.south;
            global_tiff.extralevels = global.nearest_int((double)numericUpDown_extralevels.Value);

            OpenFileDialog openfile = new OpenFileDialog();
            openfile.Filter = "TIFF files|*.tif";
            openfile.Title = "Open a TIFF file";
            openfile.FilterIndex = 0;                           // assign first filter by default
            if (openfile.ShowDialog() == DialogResult.OK)       // file chosen
            {
                // is a valid TIFF extension?
                string ext = System.IO.Path.GetExtension(openfile.FileName);
                // The test ignores case; a typed name such as ".tiff" falls through with no
                // message.
                if (ext.ToLower() == ".tif")                    // go ahead and georeference the image
                {
                    // Reset so that corners counted for an earlier file cannot pass the
                    // four-corner check below.
                    global_tiff.valid_corner_count = 0;
                    string return_description = "";
                    return_description = global_tiff.get_geotiff_keys(openfile.FileName);
                    // Any of the three conditions sends the load to the world-file route.
                    if (global_tiff.gformat == null || global_tiff.gformat.no_valid_keys_or_tags || return_description.Length == 0)             // unable to find any projection details in the Geotiff file
                    {                                                               // so see if there is an TFW file which may supply the corner co-ordinates
                        tfw twd = new tfw(openfile.FileName);      // try to find info in a TFW file
                        DialogResult dr;
                        // This branch covers a coordinate system without a usable zone (screen
                        // zone, after OK) and one with its own zone (controls updated).
                        if (twd.UTM_coord_system_ok())                              // do we have a UTM co-ordinate system ready to be assigned?
                        {
                            if (!twd.has_valid_UTM_zone())                              // not sufficient info in TFW file to defined a particular UTM zone and hemisphere
                            {                                                           // therefore use supplied hemisphere and UTM data and supplementary dimensinons from TFW file
                                // The prompt appears only after the zone has been assigned, so
                                // GeoAsciiParams can show the zone that will be used.
                                twd.use_selected_UTM_zone_instead();                    // define UTM zone and hemisphere with parameters selected on screen
                                dr = MessageBox.Show("No valid keys defining UTM zone and segment in the TIFF file. Do you wish to proceed using the one defined by the controls - " + twd.GeoAsciiParams
                                        + " ?  (N stands for Northern Hemisphere and S stands for Southern Hemisphere)",
                                            "Selected UTM coordinate system used", MessageBoxButtons.OKCancel);
                                // Cancel returns before gformat is rebuilt.
                                if (dr == DialogResult.Cancel)
                                {
                                    MessageBox.Show("Process terminated");
                                    return;
                                }
                            }
                            else
                            {
                                // The zone read from the file replaces the on-screen choice; a
                                // zone outside the control's 1 to 60 range throws here.
                                numericUpDown_utmzone.Value = twd.zone;
                                if (twd.hemi == hemisphere.north)
                                {
                                    radioNorth.Checked = true;
                                    radioSouth.Checked = false;
                                }
                                else
                                {
                                    radioNorth.Checked = false;
                                    radioSouth.Checked = true;
                                }
                            }

                            // recreate TIFF format data
                            global_tiff.gformat = new geotiff_format(openfile.FileName, twd);
                        }
                        else        // try to access TFW data to obtain corner data
                        {
                            // Second attempt: a tfw built without a file name, filled by
                            // query_tiff_with_tfw_file.
                            twd = new tfw();
                            if (!twd.query_tiff_with_tfw_file(openfile.FileName))
                            {
                                MessageBox.Show("Unfortunately There is not enough data to formaulte a solution here. No processing attempted");
                                return;
                            }

                            // If this test fails, gformat is left as it is, and the transform
                            // check below decides whether processing goes ahead.
                            if (twd.UTM_coord_system_ok())                              // do we have a UTM co-ordinate system ready to be assigned?
                            {
                                if (!twd.has_valid_UTM_zone())                              // not sufficient info in TFW file to defined a particular UTM zone and hemisphere
                                {                                                           // therefore use supplied hemisphere and UTM data and supplementary dimensinons from TFW file
                                    twd.use_selected_UTM_zone_instead();                    // define UTM zone and hemisphere with parameters selected on screen
                                    dr = MessageBox.Show("No valid keys defining UTM zone and segment in the TIFF file. However the mapping dimensions are supplied by a separate TFW file. Do you wish to proceed using the one defined by the controls - " + twd.GeoAsciiParams
                                                + " ?  (N stands for Northern Hemisphere and S stands for Southern Hemisphere)",
                                                    "Selected UTM coordinate system used", MessageBoxButtons.OKCancel);
                                    if (dr == DialogResult.Cancel)
                                    {
                                        MessageBox.Show("Process terminated");
                                        return;
                                    }
                                }
                                else
                                {
                                    numericUpDown_utmzone.Value = twd.zone;
                                    if (twd.hemi == hemisphere.north)
                                    {
                                        radioNorth.Checked = true;
                                        radioSouth.Checked = false;
                                    }
                                    else
                                    {
                                        radioNorth.Checked = false;
                                        radioSouth.Checked = true;
                                    }
                                }

                                // recreate TIFF format data
                                global_tiff.gformat = new geotiff_format(openfile.FileName, twd);
                            }
                        }
                    }

                    // check if geotiff keys allow the transform (the geotiff_format class) to be created
                    if (global_tiff.transform == null)
                    {
                        // Reached whenever no transform exists after either route, whatever
                        // gformat holds.
                        MessageBox.Show("Unfortunately this file does not have a UTM zone key necessary for georeferencing. No processing attempted");
                    }
                    else if (global_tiff.valid_corner_count < 4)
                    {
                        MessageBox.Show("Unfortunately this file does not have enough valid cornera to perform georeferencing. No processing attempted");
                    }
                    else
                    {
                        // Output is written only when there is a transform and at least four valid
                        // corners.
                        global_tiff.map_data_into_Google_tiff_file(progressBar_transform, pictureBox_image, textBox_level);    // create the Google tiff file
                    }
                }
            }
        }

        private void Mainform_FormClosing(object sender, FormClosingEventArgs e)
        {
            // gformat holds file resources, so it is disposed when the window closes.
            if (global_tiff.gformat != null) global_tiff.gformat.dispose();
        }

        private void checkBox_show_tile_grid_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void label_filename_Click(object sender, EventArgs e)
        {

        }
    }
}
