/*
 * Shows two stacked 32x32 picture buttons for GPS, and is hidden and disabled under a freeware
 * licence. The top button works only while GPS is active: pressing it shows an inverted image and
 * raises LogGPSposEvent, and releasing it copies the last GPS coordinate and switches the pick
 * method to none. The bottom button either opens the communication ports toolbox when GPS hardware
 * is inactive or toggles global.gps_active. Images are read from the image directory at
 * construction, scaled by refresh_setup and released in Dispose. draw_position_marker paints an
 * icon at the last GPS coordinate, reloading it when the cursor size setting changes.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using GISRecorder2;
using System.IO;
using KML;
using System.ComponentModel;
using System.Windows.Forms;

namespace GISRecorderMobile
{
    public class gps_onoff : UserControl
    {

        #region Designer code

        private PictureBox pictureBox_gps;
        private PictureBox pictureBox_gpsactive;

        /// <summary>
        /// Also releases the four bitmaps read from files, which the designer's components
        /// container does not own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            dispose_of_extra_bitmaps();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(gps_onoff));
            this.pictureBox_gps = new System.Windows.Forms.PictureBox();
            this.pictureBox_gpsactive = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBox_gps
            // 
            this.pictureBox_gps.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_gps.Image")));
            this.pictureBox_gps.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_gps.Name = "pictureBox_gps";
            this.pictureBox_gps.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_gps.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_gps.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_gps_MouseDown);
            this.pictureBox_gps.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_gps_MouseUp);
            // 
            // pictureBox_gpsactive
            // 
            this.pictureBox_gpsactive.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_gpsactive.Image")));
            this.pictureBox_gpsactive.Location = new System.Drawing.Point(0, 32);
            this.pictureBox_gpsactive.Name = "pictureBox_gpsactive";
            this.pictureBox_gpsactive.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_gpsactive.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_gpsactive.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_gpsactive_MouseDown);
            this.pictureBox_gpsactive.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_gpsactive_Paint);
            this.pictureBox_gpsactive.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_gpsactive_MouseUp);
            // 
            // gps_onoff
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pictureBox_gpsactive);
            this.Controls.Add(this.pictureBox_gps);
            this.Name = "gps_onoff";
            this.Size = new System.Drawing.Size(32, 64);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.gps_onoff_Paint);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        /// <summary>
        /// Raised by send_gps_log each time the top button is pressed while GPS is active.
        /// </summary>
        public event LogGPSposHandler LogGPSposEvent; //declare an event type LogGPSposHandler
        public delegate void LogGPSposHandler(object sender, EventArgs fe); //use default event handler args



        System.ComponentModel.IContainer components = null;

        string png = ".png";
        /// <summary>
        /// The normal image of the top button; gps_inverted_image replaces it while the button is
        /// held.
        /// </summary>
        Bitmap gps_saved_image = null;
        Bitmap gps_inverted_image = null;
        Bitmap gps_active_image = null;
        Bitmap gps_inactive_image = null;
        /// <summary>
        /// global.GPSCursorSize 1 selects gpsmark.ico; any other value selects gpsmark2.ico.
        /// </summary>
        Icon gpsmarker = null;

        /// <summary>
        /// Set on press and cleared on release, so repeated down events while the button is held
        /// only play a sound.
        /// </summary>
        bool mousedown = false;
        EarthCoordinate earth = new EarthCoordinate(0, 0, 0);
        Point marker_pt = new Point();
        bool valid = false;
        bool gpsactive_MouseDown = false;

        bool needs_refresh = false;
        public bool inert = true;
        int scale = 1;
        /// <summary>
        /// The cursor size the current marker was loaded for; draw_position_marker reloads the icon
        /// only when this differs.
        /// </summary>
        int OriginalCursorSize = global.GPSCursorSize;


        public gps_onoff()
        {

            // Must run first so the picture boxes exist before refresh_setup scales them; the
            // location set below is later overwritten by refresh_setup.
            InitializeComponent();
            this.Visible = !(global.about.licence == licence_type.freeware);
            this.Enabled = !(global.about.licence == licence_type.freeware);
            this.Location = new System.Drawing.Point(9, 240);

            gps_saved_image = get_bitmapfile("gps_32.png");
            gps_inverted_image = (Bitmap)global.InvertImage(gps_saved_image);

            if (global.GPSCursorSize == 1)
            { if (gpsmarker == null) gpsmarker = this.get_iconfile("gpsmark.ico"); }
            else
            { if (gpsmarker == null) gpsmarker = get_iconfile("gpsmark2.ico"); }


            gps_active_image = get_bitmapfile("GPS_active_32.png");
            gps_inactive_image = get_bitmapfile("GPS_not_active.png");

            visible();

            // Starts from a copy of the home coordinate until a GPS pick replaces it.
            earth = new EarthCoordinate(global.homeearthcoord);
        
            refresh_setup();
        }

        ~gps_onoff()
        {
        }

        public void dispose_of_extra_bitmaps()
        {


            // Any exception during disposal is swallowed so base.Dispose still runs.
            try
            {
                if (gps_saved_image != null) gps_saved_image.Dispose();

                if (gps_inverted_image != null) gps_inverted_image.Dispose();
                if (gps_active_image != null) gps_active_image.Dispose();
                if (gps_inactive_image != null) gps_inactive_image.Dispose();
            }
            catch (Exception e) { }


        }


        /// <summary>
        /// Multiplies the current sizes by the scale factor, so each call compounds: with a factor
        /// of 2, two calls turn 32x64 into 64x128 and then 128x256. The control is placed at (3,
        /// 208 * scale).
        /// </summary>
        public void refresh_setup()
        {
            this.SuspendLayout();

            scale = global.scale_up_factor();
            this.Width *= scale;
            this.Height *= scale;
            this.Location = new System.Drawing.Point(3, scale * 208);

            pictureBox_gps.Width *= scale;
            pictureBox_gps.Height *= scale;
            pictureBox_gps.Top *= scale;

            pictureBox_gpsactive.Width *= scale;
            pictureBox_gpsactive.Height *= scale;
            pictureBox_gpsactive.Top *= scale;

            this.ResumeLayout();

        }

        private string get_icon_filepath(string name)
        {
            // Builds a path in global.ImageDir joined with a backslash.
            string dir = global.ImageDir() + @"\" + name;
            return dir;
        }


        /// <summary>
        /// Any failure opening or reading the file yields null instead of an exception.
        /// </summary>
        private Icon get_iconfile(string name)
        {

            string dir = get_icon_filepath(name);
            try
            {
                FileStream ab2g_stream = new FileStream(dir, FileMode.Open, FileAccess.Read, FileShare.Read);
                Icon icon = new Icon(ab2g_stream);
                return icon;
            }
            catch
            {
                return null;
            }
        }



        private Bitmap get_bitmapfile(string name)
        {
            string dir = get_icon_filepath(name);
            try
            {
                FileStream ab2g_stream = new FileStream(dir, FileMode.Open, FileAccess.Read, FileShare.Read);
                Bitmap image = new Bitmap(ab2g_stream);
                return image;
            }
            catch
            {
                return null;
            }
        }

        private void pictureBox_gps_MouseDown(object sender, MouseEventArgs e)
        {
            // Does nothing while GPS is inactive, so no log event can be raised then.
            if (!global.gps_active) return;

            if (mousedown) Sounds.PlayBeep(oursounds.plop); //Mouse held down - ignore

            else
            {
                mousedown = true;
                pictureBox_gps.Image = gps_inverted_image;
                pictureBox_gps.Invalidate();
                send_gps_log();
                Sounds.PlayBeep(oursounds.click);

            }
        }



        /// <summary>
        /// Acts only when a pick object exists: it flags a GPS record point, copies the last GPS
        /// coordinate, turns off snapping by setting the method to none and swaps the method menu
        /// image.
        /// </summary>
        private void update_pickpoint_with_gps()
        {
            if (global.pickob != null)
            {
                global.gps_record_point = true;
                earth = new GISRecorder2.EarthCoordinate(global.last_gps_coord);
                global.methodtype = method_type.none;
                Image image = get_bitmapfile("pictureBox_notappoint.Image.png");
                global.mainform.image_menu1.replace_picture(image, "method_menu");
                global.mainform.update_map_without_generation();
            }
        }

        private void pictureBox_gps_MouseUp(object sender, MouseEventArgs e)
        {
            // Ignores a release with no press recorded on this button.
            if (!mousedown) return;


            mousedown = false;
            pictureBox_gps.Image = gps_saved_image;
            pictureBox_gps.Invalidate();

            update_pickpoint_with_gps();
        }

        public void send_gps_log()
        {

            //tell anyone that wants to know we have logged a postion_location

            EventArgs e = new EventArgs();
            if (LogGPSposEvent != null) LogGPSposEvent(this, e);

        }

        public void visible()
        {
            if (global.about.licence == licence_type.freeware) return;
            this.Show();
            this.BringToFront();
        }
        public void invisible()
        {
            this.Hide();
        }

        public void draw_position_marker(Graphics g)
        {
            if (!global.gps_active) return;

            // The marker position always comes from global.last_gps_coord, not from the earth
            // field.
            marker_pt = TileProgram.ScreenPixelPos(global.last_gps_coord);

            if (OriginalCursorSize != global.GPSCursorSize) //changed
            {
                Icon newmarker;
                if (global.GPSCursorSize == 1)
                { newmarker = this.get_iconfile("gpsmark.ico"); }
                else
                { newmarker = get_iconfile("gpsmark2.ico"); }
                // If the new icon cannot be loaded, the previous marker stays in use.
                if (newmarker != null) gpsmarker = newmarker;
               

                OriginalCursorSize = global.GPSCursorSize;
            }

            // Moves the drawing origin up and left by 15 pixels for size 1, otherwise by 30, so
            // the icon is drawn around the GPS point.
            if (global.GPSCursorSize == 1)
            {
                marker_pt.X -= 15;
                marker_pt.Y -= 15;
            }
            else
            {
                marker_pt.X -= 30;
                marker_pt.Y -= 30;
            }
            g.DrawIcon(gpsmarker, marker_pt.X, marker_pt.Y);

        }

        private void pictureBox_gpsactive_MouseDown(object sender, MouseEventArgs e)
        {
            // Records the press so that MouseUp only toggles after a matching press.
            if (gpsactive_MouseDown) Sounds.PlayBeep(oursounds.plop); //Mouse held down - ignore 
            else
                gpsactive_MouseDown = true;
        }

        private void pictureBox_gpsactive_MouseUp(object sender, MouseEventArgs e)
        {
            // Without active GPS hardware, the comm ports toolbox is created and
            // ExitFormfromOutside is called on it; the press flag is not cleared on this path.
            if (!global.gps_used.gps_is_active)
            {
                bool result = true;
                if (result)
                {
                    toolbox_comms_ports T = new toolbox_comms_ports();
                    T.ExitFormfromOutside();
                }
            }
            else
            {
                if (!gpsactive_MouseDown) return;

                // Toggles the display flag, shows the matching image, redraws the map and clears
                // the press flag.
                global.gps_active = !global.gps_active;
                pictureBox_gpsactive.Image = global.gps_active ? gps_active_image : gps_inactive_image;
                this.Invalidate();
                global.mainform.update_map_without_generation();
                gpsactive_MouseDown = false;
                 
            }
        }


        public void set_gps_status(bool active)
        {
            // Ignored unless the GPS hardware is active, matching the toggle rule on the bottom
            // button.
            if (!global.gps_used.gps_is_active) return;

            global.gps_active = active;
            pictureBox_gpsactive.Image = global.gps_active ? gps_active_image : gps_inactive_image;
            this.Invalidate();
            global.mainform.update_map_without_generation();
        }



        private void pictureBox_gpsactive_Paint(object sender, PaintEventArgs e)
        {
        }

        private void gps_onoff_Paint(object sender, PaintEventArgs e)
        {
        }




    }


}
