namespace GISRecorderMobile
{
    partial class utils_menu
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(utils_menu));
            this.pictureBox_satmap = new System.Windows.Forms.PictureBox();
            this.pictureBox_serialport = new System.Windows.Forms.PictureBox();
            this.pictureBox_configuration = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBox_satmap
            // 
            this.pictureBox_satmap.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_satmap.Image")));
            this.pictureBox_satmap.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_satmap.Name = "pictureBox_satmap";
            this.pictureBox_satmap.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_satmap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_satmap.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_satmap_MouseDown);
            this.pictureBox_satmap.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_satmap_MouseUp);
            // 
            // pictureBox_serialport
            // 
            this.pictureBox_serialport.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_serialport.Image")));
            this.pictureBox_serialport.Location = new System.Drawing.Point(33, 0);
            this.pictureBox_serialport.Name = "pictureBox_serialport";
            this.pictureBox_serialport.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_serialport.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_serialport.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_serialport_MouseDown);
            this.pictureBox_serialport.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_serialport_MouseUp);
            // 
            // pictureBox_configuration
            // 
            this.pictureBox_configuration.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_configuration.Image")));
            this.pictureBox_configuration.Location = new System.Drawing.Point(65, 0);
            this.pictureBox_configuration.Name = "pictureBox_configuration";
            this.pictureBox_configuration.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_configuration.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_configuration.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_configuration_MouseDown);
            this.pictureBox_configuration.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_configuration_MouseUp);
            // 
            // utils_menu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pictureBox_configuration);
            this.Controls.Add(this.pictureBox_serialport);
            this.Controls.Add(this.pictureBox_satmap);
            this.Name = "utils_menu";
            this.Size = new System.Drawing.Size(99, 32);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox_satmap;
        private System.Windows.Forms.PictureBox pictureBox_serialport;
        private System.Windows.Forms.PictureBox pictureBox_configuration;
        private image_menu topmenu;

    }
}
