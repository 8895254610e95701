/*
 * Shows a self-closing window with the distance, azimuth and elevation of one measurement, centred
 * over the main form. The constructor fills the window in, then blocks in ShowDialog until the
 * timer closes it after showtime milliseconds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GISRecorder2;

namespace GISRecorderMobile
{
    public class laser_shot_info:Form
    {
        public laser_shot_info(string title, polarec p, int showtime)
        {
            InitializeComponent();
            Form mainform = global.mainform;
            Text = title;
            // This replaces the designer's background colour: green when the distance is above
            // 0.001, pink when it is zero or near zero.
            BackColor = p.d > 0.001 ? Color.LightGreen : Color.LightPink ;  
            Rectangle rect = mainform.ClientRectangle;
            Point center = new Point((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);

            Rectangle rect2 = this.ClientRectangle;
            Point center2 = new Point(rect2.Width / 2, rect2.Height / 2);
            // The top-left corner is the main form's client centre minus half this form's client
            // size. For example, a 240x320 main client and this 200x232 form give (20, 44).
            Location = new Point(center.X - center2.X, center.Y - center2.Y);
            timer1.Enabled = true;
            timer1.Interval = showtime;
            label_azimuth.Text = p.h.ToString("F1");
            string format = "F1";
            // Fewer decimals are shown as the distance grows: 1234.56 uses F1 for "1234.6", 512.3
            // uses F2, and 42.1234 uses F3 for "42.123".
            if (p.d < 1000)
                format = "F2";
            if (p.d < 100)
                format = "F3";
            label_distance.Text = p.d.ToString(format);
            label_elevation.Text = p.v.ToString("F2", global.format);
           
            // The constructor returns only after timer1_Tick has closed the form.
            ShowDialog();
            
        }

        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private PictureBox pictureBox4;
        private Label label_distance;
        private Label label_azimuth;
        private Label label_elevation;
        private Timer timer1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(laser_shot_info));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label_distance = new System.Windows.Forms.Label();
            this.label_azimuth = new System.Windows.Forms.Label();
            this.label_elevation = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 3);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 48);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(3, 57);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(71, 45);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(4, 109);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(70, 60);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(4, 175);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(70, 50);
            // 
            // label_distance
            // 
            this.label_distance.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.label_distance.Location = new System.Drawing.Point(80, 68);
            this.label_distance.Name = "label_distance";
            this.label_distance.Size = new System.Drawing.Size(108, 34);
            this.label_distance.Text = "5555.5";
            this.label_distance.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label_azimuth
            // 
            this.label_azimuth.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.label_azimuth.Location = new System.Drawing.Point(80, 135);
            this.label_azimuth.Name = "label_azimuth";
            this.label_azimuth.Size = new System.Drawing.Size(108, 34);
            this.label_azimuth.Text = "5555.5";
            this.label_azimuth.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label_elevation
            // 
            this.label_elevation.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.label_elevation.Location = new System.Drawing.Point(80, 191);
            this.label_elevation.Name = "label_elevation";
            this.label_elevation.Size = new System.Drawing.Size(108, 34);
            this.label_elevation.Text = "5555.5";
            this.label_elevation.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // laser_shot_info
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.ClientSize = new System.Drawing.Size(200, 232);
            this.Controls.Add(this.label_elevation);
            this.Controls.Add(this.label_azimuth);
            this.Controls.Add(this.label_distance);
            this.Controls.Add(this.pictureBox4);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.MinimizeBox = false;
            this.Name = "laser_shot_info";
            this.Text = "Laser Shot";
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;












        private void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so that no second tick arrives while the form closes.
            timer1.Enabled = false;
            Hide();
            Close();
        }
    }
}
