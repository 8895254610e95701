/*
 * Implements a strip of six picture-box buttons that choose how points are placed on the map: no
 * tapping, snapping, tapping, keyed-in coordinates, COGO construction, and a walk-diagram import.
 * The constructor keeps a copy and an inverted copy of each designer image, so a press can show
 * the inverted one and the release can restore the normal one. Most releases close open submenus,
 * store the choice in the shared global.methodtype, and ask the parent image_menu to show the
 * chosen icon under the "method_menu" tag. All buttons share the single mousedown flag, and setup
 * multiplies sizes by the device scale factor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Ionic.Zip;
using System.Drawing.Imaging;
using System.Net.Sockets;
using GISRecorder2;



namespace GISRecorderMobile
{
    public class method_menu : UserControl
    {
        /// <summary>
        /// Parent menu whose displayed picture is replaced with the icon of the chosen method.
        /// </summary>
        private image_menu topmenu;
        private PictureBox pictureBox_tappoint;
        private PictureBox pictureBox_enterpoint;
        private PictureBox pictureBox_snappoint;
        private PictureBox pictureBox_notappoint;
        private PictureBox COGOpictureBox;
        /// <summary>
        /// Each saved image is a Bitmap built from a designer image and each inverted image is its
        /// pressed look; all twelve are disposed in dispose_of_extra_bitmaps.
        /// </summary>
        private Image notappoint_saved_image = null;
        private Image notappoint_inverted_image = null;
        private Image tappoint_saved_image = null;
        private Image tappoint_inverted_image = null;
        private Image snap_saved_image = null;
        private Image snap_inverted_image = null;
        private Image enterpoint_saved_image = null;
        private Image enterpoint_inverted_image = null;
        private Image COGO_saved_image = null;
        private Image COGO_inverted_image = null;
        private PictureBox pictureBox_giswalk;
        private Image giswalk_saved_image = null;
        private Image giswalk_inverted_image = null;
        private System.ComponentModel.IContainer components = null;



        
        
        bool mousedown = false; //this is just to prevent a click happening without a mousedown, enables you to move the pointer off the object before mouseup is detected
        /// <summary>
        /// Multiplier from global.scale_up_factor, applied once in setup.
        /// </summary>
        int scale = 1;
       
        /// <summary>
        /// The images are built before setup runs, so they keep their designer resolution; the
        /// picture boxes use StretchImage, so the images still fill the enlarged boxes.
        /// </summary>
        public method_menu(image_menu topmenu)
        {
            InitializeComponent();
            this.topmenu = topmenu;

            notappoint_saved_image = new System.Drawing.Bitmap(pictureBox_notappoint.Image);
            notappoint_inverted_image = global.InvertImage(notappoint_saved_image);

            tappoint_saved_image = new System.Drawing.Bitmap(pictureBox_tappoint.Image);
            tappoint_inverted_image = global.InvertImage(tappoint_saved_image);

            snap_saved_image = new System.Drawing.Bitmap(pictureBox_snappoint.Image);
            snap_inverted_image = global.InvertImage(snap_saved_image);

            enterpoint_saved_image = new System.Drawing.Bitmap(pictureBox_enterpoint.Image);
            enterpoint_inverted_image = global.InvertImage(enterpoint_saved_image);

            COGO_saved_image = new System.Drawing.Bitmap(COGOpictureBox.Image);
            COGO_inverted_image = global.InvertImage(COGO_saved_image);

            giswalk_saved_image = new System.Drawing.Bitmap(pictureBox_giswalk.Image);
            giswalk_inverted_image = global.InvertImage(giswalk_saved_image);


            setup();

        }

        /// <summary>
        /// Disposes each cached bitmap that is not null and swallows any exception so disposal of
        /// the control can continue.
        /// </summary>
        public void dispose_of_extra_bitmaps()
        {
            try
            {
                if (notappoint_saved_image != null) notappoint_saved_image.Dispose();
                if (notappoint_inverted_image != null) notappoint_inverted_image.Dispose();
                if (tappoint_saved_image != null) tappoint_saved_image.Dispose();
                if (tappoint_inverted_image != null) tappoint_inverted_image.Dispose();
                if (snap_saved_image != null) snap_saved_image.Dispose();
                if (snap_inverted_image != null) snap_inverted_image.Dispose();
                if (enterpoint_saved_image != null) enterpoint_saved_image.Dispose();
                if (enterpoint_inverted_image != null) enterpoint_inverted_image.Dispose();
                if (COGO_saved_image != null) COGO_saved_image.Dispose();
                if (COGO_inverted_image != null) COGO_inverted_image.Dispose();
                if (giswalk_saved_image != null) giswalk_saved_image.Dispose();
                if (giswalk_inverted_image != null) giswalk_inverted_image.Dispose();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Scales the control and each button's width, height and left edge; Top stays untouched
        /// because every button sits at y = 0. With scale 2 the strip grows from 193 by 32 to 386
        /// by 64, and the tap button moves from x = 64 to 128 and becomes 64 by 64.
        /// </summary>
        void setup()
        {
            scale = global.scale_up_factor();
            this.Width *= scale;
            this.Height *= scale;
            pictureBox_notappoint.Width *= scale;
            pictureBox_notappoint.Height *= scale;
            pictureBox_notappoint.Left *= scale;
            pictureBox_snappoint.Width *= scale;
            pictureBox_snappoint.Height *= scale;
            pictureBox_snappoint.Left *= scale;

            pictureBox_tappoint.Width *= scale;
            pictureBox_tappoint.Height *= scale;
            pictureBox_tappoint.Left *= scale;

            pictureBox_enterpoint.Width *= scale;
            pictureBox_enterpoint.Height *= scale;
            pictureBox_enterpoint.Left *= scale;

            COGOpictureBox.Width *= scale;
            COGOpictureBox.Height *= scale;
            COGOpictureBox.Left *= scale;

            pictureBox_giswalk.Width *= scale;
            pictureBox_giswalk.Height *= scale;
            pictureBox_giswalk.Left *= scale;
        }


        /// <summary>
        /// Every press shows the inverted image and plays the click sound at once, before the
        /// release decides anything.
        /// </summary>
        private void pictureBox_snappoint_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_snappoint.Image = snap_inverted_image;
            pictureBox_snappoint.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        /// <summary>
        /// Selecting snap hides the construction buttons that COGO mode shows.
        /// </summary>
        private void pictureBox_snappoint_MouseUp(object sender, MouseEventArgs e)
        {
            if (!mousedown)
                return;
            mousedown = false;

            pictureBox_snappoint.Image = snap_saved_image;
            pictureBox_snappoint.Invalidate();
            global.close_all_submenus();
            global.mainform.Construction_buttons_hide();

            // The choice takes effect only through global.methodtype; this control keeps no record
            // of it.
            global.methodtype = method_type.snap;
            topmenu.replace_picture(snap_saved_image, "method_menu");

        }

        private void pictureBox_tappoint_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_tappoint.Image = tappoint_inverted_image;
            pictureBox_tappoint.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        /// <summary>
        /// Same pattern as snap: restore the normal image, close submenus, hide the construction
        /// buttons, then record tap.
        /// </summary>
        private void pictureBox_tappoint_MouseUp(object sender, MouseEventArgs e)
        {
            if (!mousedown)
                return;
            mousedown = false;
            pictureBox_tappoint.Image = tappoint_saved_image;
            pictureBox_tappoint.Invalidate();
            global.close_all_submenus();
            global.mainform.Construction_buttons_hide();

            global.methodtype = method_type.tap;
            topmenu.replace_picture(tappoint_saved_image, "method_menu");
        }

        private void pictureBox_enterpoint_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_enterpoint.Image = enterpoint_inverted_image;
            pictureBox_enterpoint.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        /// <summary>
        /// Entering a point needs both a transform from satellite to map coordinates and a selected
        /// item in global.pickob; if either is missing, the button is restored and a message is
        /// shown without changing the method.
        /// </summary>
        private void pictureBox_enterpoint_MouseUp(object sender, MouseEventArgs e)
        {
            if (!mousedown)
                return;
            mousedown = false;

            // The transform check comes first, so with no transform the pickob message is never
            // shown.
            if (global.transform == null)
            {
                pictureBox_enterpoint.Image = enterpoint_saved_image;
                pictureBox_enterpoint.Invalidate();
                MessageBox.Show("Please note that you have not got a valid projection/datum connecting satellite coordinates to a map system! Go to the utilities menu to set up one");

            }
            else
            {
                if (global.pickob == null)
                {
                    pictureBox_enterpoint.Image = enterpoint_saved_image;
                    pictureBox_enterpoint.Invalidate();
                    MessageBox.Show("Please select a graphical item to place at the entered coordinate first!");
                }
                else
                {
                    pictureBox_enterpoint.Image = enterpoint_saved_image;
                    pictureBox_enterpoint.Invalidate();
                    global.close_all_submenus();
                    global.mainform.Construction_buttons_hide();

                    global.methodtype = method_type.enter;
                    topmenu.replace_picture(enterpoint_saved_image, "method_menu");

                    // The keypad dialog is modal, so the code below runs only after it closes; any
                    // result but OK leaves pickob unchanged.
                    keypad_ENL keypad = new keypad_ENL();
                    keypad.Text = "Map coordinates";
                    keypad.ShowDialog();
                    if (keypad.DialogResult == DialogResult.OK)//a point has been entered
                    {
                        coord C = keypad.entered_coordinate();

                        // global.pickob is shared state and is checked again after the dialog and
                        // after the map update, so nothing is called on it once it has been
                        // cleared.
                        if (global.pickob != null)
                        {
                            global.pickob.add(C);
                            global.mainform.update_map_without_generation();
                            if (global.pickob != null)
                            {
                                // In the point modes one entered coordinate finishes the item, so
                                // it is completed and the selection cleared; other modes keep
                                // pickob for further entries.
                                if (global.pickob.Pickmode == pickmode.point ||  //completed
                                    global.pickob.Pickmode == pickmode.point_with_gis)
                                {
                                    global.pickob.complete();
                                    global.pickob = null;
                                }
                            }

                        }
                    }
                }
            }
        }

        private void pictureBox_notappoint_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_notappoint.Image = notappoint_inverted_image;
            pictureBox_notappoint.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        /// <summary>
        /// Records method none; its icon is also the one the COGO toggle passes to topmenu when
        /// switching COGO off.
        /// </summary>
        private void pictureBox_notappoint_MouseUp(object sender, MouseEventArgs e)
        {
            if (!mousedown)
                return;
            mousedown = false;

            pictureBox_notappoint.Image = notappoint_saved_image;
            pictureBox_notappoint.Invalidate();
            global.close_all_submenus();
            global.mainform.Construction_buttons_hide();

            global.methodtype = method_type.none;
            topmenu.replace_picture(notappoint_saved_image, "method_menu");
        }

        private void COGOpictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            COGOpictureBox.Image = COGO_inverted_image;
            COGOpictureBox.Invalidate();

            Sounds.PlayBeep(oursounds.click);



        }

        /// <summary>
        /// Acts as a toggle: a release while COGO is active returns to method none, hides the
        /// construction buttons and shows the no-tap icon; otherwise COGO becomes the method and
        /// the construction buttons are shown.
        /// </summary>
        private void COGOpictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            if (!mousedown)
                return;
            mousedown = false;

            if(global.methodtype == method_type.COGO)
            {
                COGOpictureBox.Image = COGO_saved_image;
                COGOpictureBox.Invalidate();

                global.close_all_submenus();
                global.mainform.Construction_buttons_hide();

                global.methodtype = method_type.none;
                topmenu.replace_picture(notappoint_saved_image, "method_menu");
            }

            else
            {
                COGOpictureBox.Image = COGO_saved_image;
                COGOpictureBox.Invalidate();

                global.close_all_submenus();
                global.mainform.Construction_buttons_show();

                global.methodtype = method_type.COGO;
                topmenu.replace_picture(COGO_saved_image, "method_menu");
            }
        }

        private void pictureBox_giswalk_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_giswalk.Image = giswalk_inverted_image;
            pictureBox_giswalk.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        /// <summary>
        /// Unlike the other buttons this one leaves global.methodtype unchanged and does not hide
        /// the construction buttons; it asks for confirmation first, then opens the walkabout
        /// dialog.
        /// </summary>
        private void pictureBox_giswalk_MouseUp(object sender, MouseEventArgs e)
        {
            if (!mousedown)
                return;
            mousedown = false;

            pictureBox_giswalk.Image = giswalk_saved_image;
            pictureBox_giswalk.Invalidate();
            global.close_all_submenus();
            topmenu.replace_picture(giswalk_saved_image, "method_menu");

            // MessageBox.Show is modal and returns OK only when the user confirms; closing the box
            // any other way is handled as not OK.
            DialogResult DR = MessageBox.Show("Make sure you have 2 existing points. Point 1 will be snapped to Point 1 in the walk diagram. Point 2 will be snapped to align the walk diagram into the map. Select OK to proceed!", 
                "Warning", 
                MessageBoxButtons.OKCancel, 
                MessageBoxIcon.Warning, 
                MessageBoxDefaultButton.Button1);

            // On anything but OK, global.mainform.restore_menu is asked to restore the menu tagged
            // method_menu and nothing else happens.
            if (DR != System.Windows.Forms.DialogResult.OK)
            {
                global.mainform.restore_menu("method_menu");
                return;
            }
            walkabout WA = new walkabout();
            WA.ShowDialog();
            // The OK message only tells the user which points to snap next; this method does no
            // snapping itself.
            if (WA.DialogResult == DialogResult.OK)
            {
                MessageBox.Show("Snap on an existing point to anchor point 1 then on a further point to get the alignment with point 2");
            }

        }

        /// <summary>
        /// The cached bitmaps are released whether or not disposing is true.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(method_menu));
            this.pictureBox_tappoint = new System.Windows.Forms.PictureBox();
            this.pictureBox_enterpoint = new System.Windows.Forms.PictureBox();
            this.pictureBox_snappoint = new System.Windows.Forms.PictureBox();
            this.pictureBox_notappoint = new System.Windows.Forms.PictureBox();
            this.COGOpictureBox = new System.Windows.Forms.PictureBox();
            this.pictureBox_giswalk = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBox_tappoint
            // 
            this.pictureBox_tappoint.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_tappoint.Image")));
            this.pictureBox_tappoint.Location = new System.Drawing.Point(64, 0);
            this.pictureBox_tappoint.Name = "pictureBox_tappoint";
            this.pictureBox_tappoint.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_tappoint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_tappoint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_tappoint_MouseDown);
            this.pictureBox_tappoint.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_tappoint_MouseUp);
            // 
            // pictureBox_enterpoint
            // 
            this.pictureBox_enterpoint.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_enterpoint.Image")));
            this.pictureBox_enterpoint.Location = new System.Drawing.Point(96, 0);
            this.pictureBox_enterpoint.Name = "pictureBox_enterpoint";
            this.pictureBox_enterpoint.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_enterpoint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_enterpoint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_enterpoint_MouseDown);
            this.pictureBox_enterpoint.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_enterpoint_MouseUp);
            // 
            // pictureBox_snappoint
            // 
            this.pictureBox_snappoint.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_snappoint.Image")));
            this.pictureBox_snappoint.Location = new System.Drawing.Point(32, 0);
            this.pictureBox_snappoint.Name = "pictureBox_snappoint";
            this.pictureBox_snappoint.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_snappoint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_snappoint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_snappoint_MouseDown);
            this.pictureBox_snappoint.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_snappoint_MouseUp);
            // 
            // pictureBox_notappoint
            // 
            this.pictureBox_notappoint.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_notappoint.Image")));
            this.pictureBox_notappoint.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_notappoint.Name = "pictureBox_notappoint";
            this.pictureBox_notappoint.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_notappoint.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_notappoint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_notappoint_MouseDown);
            this.pictureBox_notappoint.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_notappoint_MouseUp);
            // 
            // COGOpictureBox
            // 
            this.COGOpictureBox.Image = ((System.Drawing.Image)(resources.GetObject("COGOpictureBox.Image")));
            this.COGOpictureBox.Location = new System.Drawing.Point(128, 0);
            this.COGOpictureBox.Name = "COGOpictureBox";
            this.COGOpictureBox.Size = new System.Drawing.Size(32, 32);
            this.COGOpictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.COGOpictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.COGOpictureBox_MouseDown);
            this.COGOpictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.COGOpictureBox_MouseUp);
            // 
            // pictureBox_giswalk
            // 
            this.pictureBox_giswalk.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_giswalk.Image")));
            this.pictureBox_giswalk.Location = new System.Drawing.Point(160, 0);
            this.pictureBox_giswalk.Name = "pictureBox_giswalk";
            this.pictureBox_giswalk.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_giswalk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_giswalk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_giswalk_MouseDown);
            this.pictureBox_giswalk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_giswalk_MouseUp);
            // 
            // method_menu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pictureBox_giswalk);
            this.Controls.Add(this.COGOpictureBox);
            this.Controls.Add(this.pictureBox_notappoint);
            this.Controls.Add(this.pictureBox_snappoint);
            this.Controls.Add(this.pictureBox_enterpoint);
            this.Controls.Add(this.pictureBox_tappoint);
            this.Name = "method_menu";
            this.Size = new System.Drawing.Size(193, 32);
            this.ResumeLayout(false);

        }

#endregion
    }
}
