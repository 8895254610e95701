/*
 * Provides a 32 by 32 picture button that shows an up image normally and a down image while
 * pressed. Both images are loaded from PNG files in global.ImageDir and scaled to the picture box.
 * When only one name is given, the down image is made by inverting the up one. MouseDown swaps in
 * the down image and MouseUp swaps it back, with the mousedown flag pairing the two.
 */
using System;
using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;
using GISRecorder2;

namespace GISRecorderMobile
{
    public class image_button : UserControl
    {
        private System.Windows.Forms.PictureBox pictureBoxbutton;
        private System.ComponentModel.IContainer components = null;

        public image_menu submenu = null;

        string png = ".png";

        Bitmap picup = null;
        Bitmap picdown = null;

        bool mousedown = false;

        /// <summary>
        /// InitializeComponent must run before get_images, because squeeze_out_image sizes its
        /// result from pictureBoxbutton's client rectangle.
        /// </summary>
        public image_button(string up, string down)
        {
            InitializeComponent();
            get_images(up, down);
            pictureBoxbutton.Image = picup;
        }

        public image_button(string up)
        {
            InitializeComponent();
            get_images(up);
            pictureBoxbutton.Image = picup;
        }

        string get_image_file(string name)
        {
            // Builds the path as image directory + "/" + name + ".png"; for example, "ok" becomes
            // ImageDir()/ok.png.
            string fn = global.ImageDir() + "/" + name + png;
            return (fn);
        }

        void get_images(string up, string down)
        {
            picdown = squeeze_out_image(down);
            picup = squeeze_out_image(up);
        }

        /// <summary>
        /// With one name the pressed look is global.InvertImage of the loaded up image, so no
        /// second file is needed.
        /// </summary>
        void get_images(string up)
        {
            picup = squeeze_out_image(up);
            picdown = (Bitmap)global.InvertImage(picup);
        }

        /// <summary>
        /// Draws the whole file image into a new bitmap the size of the picture box, so a 64 by 64
        /// PNG is scaled down to 32 by 32; any failure, such as a missing file, yields null instead
        /// of an exception.
        /// </summary>
        Bitmap squeeze_out_image(string name)
        {
            try
            {
                string fn = get_image_file(name);
                Bitmap b = new Bitmap(fn);

                Rectangle Ra = new Rectangle(0, 0, b.Width, b.Height);
                Rectangle Rb = pictureBoxbutton.ClientRectangle;
                Bitmap newbit = new Bitmap(Rb.Width, Rb.Height);
                Graphics g = Graphics.FromImage(newbit);
                g.DrawImage(b, Rb, Ra, GraphicsUnit.Pixel);

                return newbit;
            }
            catch
            {
                return null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxbutton = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBoxbutton
            // 
            this.pictureBoxbutton.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxbutton.Name = "pictureBoxbutton";
            this.pictureBoxbutton.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxbutton.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxbutton_MouseMove);
            this.pictureBoxbutton.Click += new System.EventHandler(this.pictureBoxbutton_Click);
            this.pictureBoxbutton.GotFocus += new System.EventHandler(this.pictureBoxbutton_GotFocus);
            this.pictureBoxbutton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxbutton_MouseDown);
            this.pictureBoxbutton.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxbutton_Paint);
            this.pictureBoxbutton.LostFocus += new System.EventHandler(this.pictureBoxbutton_LostFocus);
            this.pictureBoxbutton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxbutton_MouseUp);
            // 
            // image_button
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pictureBoxbutton);
            this.Name = "image_button";
            this.Size = new System.Drawing.Size(32, 32);
            this.ResumeLayout(false);

        }
    #endregion

        private void pictureBoxbutton_Click(object sender, System.EventArgs e)
        {

        }

        

        private void pictureBoxbutton_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBoxbutton.Image = picdown;
            this.Invalidate();
        }

        private void pictureBoxbutton_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Ignores a release that had no matching press on this control, so the up image is
        /// restored once per press.
        /// </summary>
        private void pictureBoxbutton_MouseUp(object sender, MouseEventArgs e)
        {
            if (!mousedown)
                return;
            mousedown = false;
            pictureBoxbutton.Image = picup;
            this.Invalidate();
        }

        

        private void pictureBoxbutton_GotFocus(object sender, System.EventArgs e)
        {

        }

        private void pictureBoxbutton_LostFocus(object sender, System.EventArgs e)
        {
 
        }

        private void pictureBoxbutton_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
        
        }

        /// <summary>
        /// Returns the picture box's client rectangle, 32 by 32 from the designer unless it has
        /// been resized.
        /// </summary>
        public Rectangle get_size ()
        {
            Rectangle R = pictureBoxbutton.ClientRectangle;
            return R;
        }
    }


  
}
