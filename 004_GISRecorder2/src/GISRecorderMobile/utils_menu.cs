/*
 * A strip of three image buttons, each giving pressed feedback on mouse down and acting on mouse
 * up. One cycles the map background, one opens the serial-port dialog and one opens the
 * configuration form. While a button is held, it shows a colour-inverted copy of its image. These
 * copies are built once in the constructor and released by dispose_of_extra_bitmaps, which Dispose
 * calls. The shared mousedown flag lets a MouseUp act only after a MouseDown has set it. After the
 * designer layout is applied, sizes and positions are multiplied by the scale factor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GISRecorder2;

namespace GISRecorderMobile
{
    public partial class utils_menu : UserControl
    {
        public utils_menu(image_menu topmenu)
        {
            InitializeComponent();
            this.topmenu = topmenu;

            // The saved copies are what MouseUp puts back after the inverted image has replaced a
            // button's picture.
            satmap_saved_image = new System.Drawing.Bitmap(pictureBox_satmap.Image);
            satmap_inverted_image = global.InvertImage(satmap_saved_image);

            serialport_saved_image = new System.Drawing.Bitmap(pictureBox_serialport.Image);
            serialport_inverted_image = global.InvertImage(serialport_saved_image);

            config_saved_image = new System.Drawing.Bitmap(pictureBox_configuration.Image);
            config_inverted_image = global.InvertImage(config_saved_image);

            // These icons are loaded from files in the image directory; get_image_file("satmap")
            // yields ImageDir() + "/satmap.png".
            imagemap = new System.Drawing.Bitmap(get_image_file("small_map"));
            imagesat = new System.Drawing.Bitmap(get_image_file("satmap"));
            nomapping = new System.Drawing.Bitmap(global.ImageDir() + "/NoMap.jpg");
            // The starting icon follows the current mode: imagetype 2 shows the map icon, and any
            // other value shows the satellite icon.
            pictureBox_satmap.Image = global.imagetype == 2?imagemap:imagesat;

            setup();
        }
        void setup()
        {
            // The designer layout is 99x32, with 32-pixel buttons at x 0, 33 and 65. With a scale
            // of 2, the control becomes 198x64 and the lefts become 0, 66 and 130. Only Left is
            // scaled because every Top is 0.
            scale = global.scale_up_factor();
            Width *= scale;
            Height *= scale;
            pictureBox_satmap.Width *= scale;
            pictureBox_satmap.Height *= scale;
            pictureBox_satmap.Left *= scale;
            pictureBox_serialport.Width *= scale;
            pictureBox_serialport.Height *= scale;
            pictureBox_serialport.Left *= scale;
            pictureBox_configuration.Width *= scale;
            pictureBox_configuration.Height *= scale;
            pictureBox_configuration.Left *= scale;
  

        }
        /// <summary>
        /// An exception ends the remaining disposals here, but it does not escape, so base.Dispose
        /// in Dispose still runs.
        /// </summary>
        public void dispose_of_extra_bitmaps()
        {
            try
            {
                if (satmap_saved_image != null) satmap_saved_image.Dispose();
                if (satmap_inverted_image != null) satmap_inverted_image.Dispose();
                if (serialport_saved_image != null) serialport_saved_image.Dispose();
                if (serialport_inverted_image != null) serialport_inverted_image.Dispose();
                if (config_saved_image != null) config_saved_image.Dispose();
                if (config_inverted_image != null) config_inverted_image.Dispose();
                if (imagemap!=null)imagemap.Dispose();
                if(imagesat!=null)imagesat.Dispose();
                if(nomapping!=null)nomapping.Dispose();
            }
            catch (Exception)
            {

            }
        }


        private string get_image_file(string name)
        {
            string str = global.ImageDir() + "/" + name + png;
            return str;
        }
    
      
        string png = ".png";
        Image satmap_saved_image = null;
        Image satmap_inverted_image = null;
        Image gpsproj_saved_image =null;
        Image gpsproj_inverted_image =null;
        Image serialport_saved_image =null;
        Image serialport_inverted_image =null;
        Image GISshow_image = null;
        Image GISshow_inverted_image =null;
        Image GISnoshow_image =null;
        Image imagemap = null;
        Image imagesat = null;
        Image nomapping = null;
        Image  config_saved_image =null;
        Image  config_inverted_image =null;
        int scale = 1;
        /// <summary>
        /// Any button's MouseDown sets this flag, and the next MouseUp clears it, so a release with
        /// no preceding press does nothing.
        /// </summary>
        bool mousedown = false;

        private void pictureBox_satmap_MouseDown(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            mousedown = true;
            pictureBox_satmap.Image = satmap_inverted_image;
            pictureBox_satmap.Invalidate();
            Sounds.PlayBeep(oursounds.click);

           

        }

        /// <summary>
        /// Cycles through three states: map (imagetype 2), then satellite (6), then mapping off,
        /// then back to map. Each branch clears the main form's tiles and calls update_map so the
        /// display is rebuilt in the new mode. Each branch also replaces the inverted image with
        /// the icon of the new state.
        /// </summary>
        private void pictureBox_satmap_MouseUp(object sender, MouseEventArgs e)
        {
            if (mousedown == false) return;
            mousedown = false;


            if (global.imagetype == 2 && global.MappingDisplay == true)
            {
                global.imagetype = 6;
                pictureBox_satmap.Image = global.imagetype == 2 ? imagemap : imagesat;
                pictureBox_satmap.Invalidate();
                global.close_all_submenus();
                global.mainform.tiles.Clear();
                global.mainform.update_map();
                

            }
            else if (global.imagetype == 6 && global.MappingDisplay == true)
            {
                global.MappingDisplay = false;
                global.close_all_submenus();
                pictureBox_satmap.Image = nomapping;
                pictureBox_satmap.Invalidate();
                global.mainform.tiles.Clear();
                global.mainform.update_map();
            }
            else if (global.MappingDisplay == false)
            {
                global.MappingDisplay = true;
                global.imagetype = 2;
                pictureBox_satmap.Image = global.imagetype == 2 ? imagemap : imagesat;
                pictureBox_satmap.Invalidate();
                global.close_all_submenus();
                global.mainform.tiles.Clear();
                global.mainform.update_map();
            }

            // This resets the wait cursor set in MouseDown and lets pending messages, such as the
            // repaint, run.
            Cursor.Current = Cursors.Default;
            Application.DoEvents();
        }

        private void pictureBox_serialport_MouseDown(object sender, MouseEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            mousedown = true;
            pictureBox_serialport.Image = serialport_inverted_image;
            pictureBox_serialport.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        /// <summary>
        /// The icon is restored and the cursor reset before ShowDialog blocks, so the button does
        /// not stay inverted while the dialog is up. The table is saved only if the dialog returns
        /// OK.
        /// </summary>
        private void pictureBox_serialport_MouseUp(object sender, MouseEventArgs e)
        {
            if (mousedown == false) return;
            mousedown = false;
            pictureBox_serialport.Image = serialport_saved_image;
            pictureBox_serialport.Invalidate();
            global.close_all_submenus();
            toolbox_comms_ports toolbox_comms_ports_form = new toolbox_comms_ports();
            Cursor.Current = Cursors.Default;
            DialogResult result = toolbox_comms_ports_form.ShowDialog();
            // The configuration table is saved only when the dialog returns OK.
            if (result == DialogResult.OK)
            {
                GIS.save_config_table();
            }

        }

        /// <summary>
        /// Unlike the other two presses, this one sets no wait cursor.
        /// </summary>
        private void pictureBox_configuration_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_configuration.Image = config_inverted_image;
            pictureBox_configuration.Invalidate();
            Sounds.PlayBeep(oursounds.click);
            Cursor.Show();
        }

        private void pictureBox_configuration_MouseUp(object sender, MouseEventArgs e)
        {
            if (mousedown == false) return;
            mousedown = false;

            global.wait_on = global.mainform;
            configuration configform = new configuration();
            global.wait_off = global.mainform;
            // Show returns at once, so the icon reset and save_config_table run as soon as the
            // form opens, not when it is closed.
            configform.Show();//display;

            pictureBox_configuration.Image = config_saved_image;
            pictureBox_configuration.Invalidate();
            global.close_all_submenus();
            GIS.save_config_table();
            

        }
    }
}
