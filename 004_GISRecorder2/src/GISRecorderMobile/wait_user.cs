/*
 * Shows a 52-pixel spinning wait icon centred over a parent control. start loads eight frame
 * images, places and shows the control, and starts a 250 ms timer whose ticks cycle through the
 * frames, one full turn every two seconds. end stops the timer and removes the control. The
 * handlerenabled flag pairs the two, so a repeated start does not restart the timer and an end
 * without a start does nothing. test separately launches an external program and polls it for
 * about ten seconds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GISRecorder2;

namespace GISRecorderMobile
{
    public class wait_user: UserControl
    {
        private System.Windows.Forms.PictureBox pbw;
        private System.Windows.Forms.Timer timer_wait;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.pbw = new System.Windows.Forms.PictureBox();
            this.timer_wait = new System.Windows.Forms.Timer();

            this.SuspendLayout();
            // 
            // pbw
            // 
            this.pbw.Location = new System.Drawing.Point(0, 0);
            this.pbw.Name = "pbw";
            this.pbw.Size = new System.Drawing.Size(52, 52);
            // 
            // timer_wait
            // 
            this.timer_wait.Tick += new System.EventHandler(this.timer_wait_Tick);
            // 
            // wait_user
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pbw);
            this.Name = "wait_user";
            this.Size = new System.Drawing.Size(52, 52);
            this.ResumeLayout(false);

        }

        string png = ".png";
        /// <summary>
        /// Number of frames; turns, bmaps and the tick's wrap-around all rely on it being 8.
        /// </summary>
        int max = 8;
        string[] turns = null;
        Bitmap[] bmaps = null;

        int xc = 0, yc = 0;
        int count = 0;
        /// <summary>
        /// True between start and end; it guards against starting the timer twice and against
        /// ending when nothing was started.
        /// </summary>
        bool handlerenabled = false;

        int interval = 250;
        Control parent = null;

        public wait_user(Control parint)
        {
            parent = parint;
            InitializeComponent();
        }
        private string get_icon_filepath(string name)
        {
            string filepath = global.ImageDir() + "/" + name + png;
            return filepath;
        }

        public void start()
        {
            if (turns == null)
            {
                turns = new string[max];
                // read images
                turns[0] = get_icon_filepath("wait0");
                turns[1] = get_icon_filepath("wait45");
                turns[2] = get_icon_filepath("wait90");
                turns[3] = get_icon_filepath("wait135");
                turns[4] = get_icon_filepath("wait180");
                turns[5] = get_icon_filepath("wait225");
                turns[6] = get_icon_filepath("wait270");
                turns[7] = get_icon_filepath("wait315");
            }
            // Bitmaps are reloaded from the frame files on every start, while the file paths are
            // built only once.
            bmaps = new Bitmap[max];

            for (int i = 0; i < 8; i++)
            {
                bmaps[i] = new Bitmap(turns[i]);
            }


            // set to circumference of cell
            Rectangle r = parent.ClientRectangle;

            xc = r.Left + (r.Width / 2);
            yc = r.Top + (r.Height / 2);

            // Moves back by half the 52-pixel size so the icon's centre lands on the parent's
            // centre; a 240 by 320 parent gives a location of 94, 134.
            xc -= 26;
            yc -= 26;
            count = 0;

            pbw.SizeMode = PictureBoxSizeMode.StretchImage;

            pbw.Image = bmaps[count];
            this.Location = new Point(xc, yc);
            parent.Controls.Add(this);
            this.BringToFront();
            this.Show();

            if (!handlerenabled)
            {
                timer_wait.Interval = interval;
                timer_wait.Enabled = true;

                handlerenabled = true;
                Application.DoEvents();
            }
        }

        public void end()
        {
            if (handlerenabled)
            {
                timer_wait.Enabled = false;

                handlerenabled = false;
                this.Hide();
                global.shortpause(50);
                global.remove_control_from_collection(this, parent.Controls);
                Application.DoEvents();
            }
        }
        private void timer_wait_Tick(object sender, EventArgs e)
        {
            timer_wait.Enabled = false;
            // Shows the current frame and then advances, wrapping from 8 back to 0 so the index
            // stays inside bmaps.
            pbw.Image = bmaps[count++];
            if (count >= max) count = 0;
            timer_wait.Interval = interval;
            timer_wait.Enabled = true;
            this.Invalidate();
            Application.DoEvents();
        }

        public void test()
        {
            try
            {
                System.Diagnostics.Process robexe;
                string RobotexePath = global.AppDir() + "\\DeviceFullScreen.exe";
                robexe = System.Diagnostics.Process.Start(RobotexePath, "");
                // Checks the program up to five times, two seconds apart, then asks it to close
                // its main window whether or not it has finished.
                for (int i = 0; i < 5; i++)
                {
                    if (!robexe.HasExited)
                    {
                        robexe.Refresh();
                        System.Threading.Thread.Sleep(2000);
                    }
                    else
                    {
                        break;
                    }
                }
                robexe.CloseMainWindow();
                robexe.Close();
            }
            catch { }
        }
    }
}
