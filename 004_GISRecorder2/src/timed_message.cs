/*
 * Small WinForms window that shows a title and a message. Given a showtime, it closes itself after
 * that many milliseconds. Without one, it stays open until closedialog is called. Both ways of
 * closing hide and close the form, then bring global.mainform to the front if it is set.
 */
using
System;
using
System.Collections.Generic;
using
System.ComponentModel;
using
System.Data;
using
System.Drawing;
using
System.Text;
using
System.Windows.Forms;
namespace
GISRecorderMobile
{
    public class timed_message : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Label message_label2;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Show is modeless, so the constructor returns while the window stays up, and the first
        /// timer tick closes it.
        /// </summary>
        public timed_message(string title, string message, int showtime)
        {
            InitializeComponent();
            
            this.Text = title;
            message_label2.Text = message;

            timer2.Interval = showtime;
            timer2.Enabled = true;
            this.BringToFront();
            this.Show();

        }
        public timed_message(string title, string message)
        {
            InitializeComponent();
           
            this.Text = title;
            message_label2.Text = message;

            // The timer stays off, so only closedialog removes this window.
            timer2.Enabled = false;


            this.Show();

            

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.timer2 = new System.Windows.Forms.Timer();
            this.message_label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // message_label2
            // 
            this.message_label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.message_label2.BackColor = System.Drawing.Color.LightGray;
            this.message_label2.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.message_label2.Location = new System.Drawing.Point(0, 0);
            this.message_label2.Name = "message_label2";
            this.message_label2.Size = new System.Drawing.Size(240, 222);
            this.message_label2.Text = "label2";
            this.message_label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // timed_message
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(240, 222);
            this.Controls.Add(this.message_label2);
            this.MinimizeBox = false;
            this.Name = "timed_message";
            this.ResumeLayout(false);

        }

        #endregion

        private void timer2_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so no further tick arrives while the form is closing.
            this.timer2.Enabled = false;            
            this.Hide();
            this.Close();
            if (GISRecorder2.global.mainform != null)
                GISRecorder2.global.mainform.BringToFront();

        }
        /// <summary>
        /// Same teardown as the timer tick. It is used for the untimed constructor or to close a
        /// timed message early.
        /// </summary>
        public void closedialog()
        {
            this.timer2.Enabled = false;
            this.Hide();
            this.Close();
            if (GISRecorder2.global.mainform != null)
                GISRecorder2.global.mainform.BringToFront();
        }

        


    }
}
