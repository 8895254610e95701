namespace CartoTIFF
{
    partial class Mainform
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
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label_filename = new System.Windows.Forms.Label();
            this.pictureBox_image = new System.Windows.Forms.PictureBox();
            this.panel_title = new System.Windows.Forms.Panel();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.button_loadtiff = new System.Windows.Forms.Button();
            this.progressBar_transform = new System.Windows.Forms.ProgressBar();
            this.label_level_title = new System.Windows.Forms.Label();
            this.textBox_level = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDown_extralevels = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDown_utmzone = new System.Windows.Forms.NumericUpDown();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radioSouth = new System.Windows.Forms.RadioButton();
            this.radioNorth = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_image)).BeginInit();
            this.panel_title.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_extralevels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_utmzone)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_filename
            // 
            this.label_filename.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label_filename.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_filename.Location = new System.Drawing.Point(0, 0);
            this.label_filename.Name = "label_filename";
            this.label_filename.Size = new System.Drawing.Size(502, 548);
            this.label_filename.TabIndex = 0;
            this.label_filename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_filename.Click += new System.EventHandler(this.label_filename_Click);
            // 
            // pictureBox_image
            // 
            this.pictureBox_image.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_image.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox_image.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_image.Name = "pictureBox_image";
            this.pictureBox_image.Size = new System.Drawing.Size(502, 549);
            this.pictureBox_image.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_image.TabIndex = 0;
            this.pictureBox_image.TabStop = false;
            // 
            // panel_title
            // 
            this.panel_title.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_title.Controls.Add(this.pictureBox_image);
            this.panel_title.Controls.Add(this.label_filename);
            this.panel_title.Location = new System.Drawing.Point(133, 1);
            this.panel_title.Name = "panel_title";
            this.panel_title.Size = new System.Drawing.Size(502, 548);
            this.panel_title.TabIndex = 2;
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            // 
            // button_loadtiff
            // 
            this.button_loadtiff.Location = new System.Drawing.Point(3, 3);
            this.button_loadtiff.Name = "button_loadtiff";
            this.button_loadtiff.Size = new System.Drawing.Size(123, 28);
            this.button_loadtiff.TabIndex = 0;
            this.button_loadtiff.Text = "Load GeoTIFF";
            this.button_loadtiff.UseVisualStyleBackColor = true;
            this.button_loadtiff.Click += new System.EventHandler(this.button_loadtiff_Click);
            // 
            // progressBar_transform
            // 
            this.progressBar_transform.Location = new System.Drawing.Point(11, 50);
            this.progressBar_transform.Name = "progressBar_transform";
            this.progressBar_transform.Size = new System.Drawing.Size(100, 23);
            this.progressBar_transform.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar_transform.TabIndex = 1;
            // 
            // label_level_title
            // 
            this.label_level_title.AutoSize = true;
            this.label_level_title.Location = new System.Drawing.Point(3, 95);
            this.label_level_title.Name = "label_level_title";
            this.label_level_title.Size = new System.Drawing.Size(123, 13);
            this.label_level_title.TabIndex = 2;
            this.label_level_title.Text = "Calculated Google Level";
            // 
            // textBox_level
            // 
            this.textBox_level.Location = new System.Drawing.Point(11, 111);
            this.textBox_level.Name = "textBox_level";
            this.textBox_level.Size = new System.Drawing.Size(100, 20);
            this.textBox_level.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 155);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(103, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Extra reduced levels";
            // 
            // numericUpDown_extralevels
            // 
            this.numericUpDown_extralevels.Location = new System.Drawing.Point(38, 171);
            this.numericUpDown_extralevels.Name = "numericUpDown_extralevels";
            this.numericUpDown_extralevels.Size = new System.Drawing.Size(36, 20);
            this.numericUpDown_extralevels.TabIndex = 5;
            this.numericUpDown_extralevels.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 216);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(103, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "WGS 84 UTM Zone";
            // 
            // numericUpDown_utmzone
            // 
            this.numericUpDown_utmzone.Location = new System.Drawing.Point(22, 233);
            this.numericUpDown_utmzone.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numericUpDown_utmzone.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_utmzone.Name = "numericUpDown_utmzone";
            this.numericUpDown_utmzone.Size = new System.Drawing.Size(40, 20);
            this.numericUpDown_utmzone.TabIndex = 12;
            this.numericUpDown_utmzone.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.panel1.Controls.Add(this.radioSouth);
            this.panel1.Controls.Add(this.radioNorth);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.numericUpDown_utmzone);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.numericUpDown_extralevels);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.textBox_level);
            this.panel1.Controls.Add(this.label_level_title);
            this.panel1.Controls.Add(this.progressBar_transform);
            this.panel1.Controls.Add(this.button_loadtiff);
            this.panel1.Location = new System.Drawing.Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(132, 552);
            this.panel1.TabIndex = 1;
            // 
            // radioSouth
            // 
            this.radioSouth.AutoSize = true;
            this.radioSouth.Location = new System.Drawing.Point(22, 315);
            this.radioSouth.Name = "radioSouth";
            this.radioSouth.Size = new System.Drawing.Size(53, 17);
            this.radioSouth.TabIndex = 15;
            this.radioSouth.TabStop = true;
            this.radioSouth.Text = "South";
            this.radioSouth.UseVisualStyleBackColor = true;
            // 
            // radioNorth
            // 
            this.radioNorth.AutoSize = true;
            this.radioNorth.Location = new System.Drawing.Point(22, 292);
            this.radioNorth.Name = "radioNorth";
            this.radioNorth.Size = new System.Drawing.Size(51, 17);
            this.radioNorth.TabIndex = 14;
            this.radioNorth.TabStop = true;
            this.radioNorth.Text = "North";
            this.radioNorth.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(19, 267);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(63, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "Hemisphere";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Mainform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(636, 551);
            this.Controls.Add(this.panel_title);
            this.Controls.Add(this.panel1);
            this.Name = "Mainform";
            this.Text = "CartoTIFF";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Mainform_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_image)).EndInit();
            this.panel_title.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_extralevels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_utmzone)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label_filename;
        private System.Windows.Forms.PictureBox pictureBox_image;
        private System.Windows.Forms.Panel panel_title;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Button button_loadtiff;
        private System.Windows.Forms.ProgressBar progressBar_transform;
        private System.Windows.Forms.Label label_level_title;
        private System.Windows.Forms.TextBox textBox_level;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numericUpDown_extralevels;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericUpDown_utmzone;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioSouth;
        private System.Windows.Forms.RadioButton radioNorth;
        private System.Windows.Forms.Label label6;
    }
}
