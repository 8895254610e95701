namespace WelbeLor
{
    partial class CheckBaseCoord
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckBaseCoord));
            this.Altlabel1 = new System.Windows.Forms.Label();
            this.Alttext = new System.Windows.Forms.TextBox();
            this.Lonlabel1 = new System.Windows.Forms.Label();
            this.LonTextDeg = new System.Windows.Forms.TextBox();
            this.Latlabel1 = new System.Windows.Forms.Label();
            this.LatTextDeg = new System.Windows.Forms.TextBox();
            this.LatTextMin = new System.Windows.Forms.TextBox();
            this.LatTextSec = new System.Windows.Forms.TextBox();
            this.LonTextMin = new System.Windows.Forms.TextBox();
            this.LonTextSec = new System.Windows.Forms.TextBox();
            this.pictureBoxok = new System.Windows.Forms.PictureBox();
            this.pictureBoxcancel = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxok)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxcancel)).BeginInit();
            this.SuspendLayout();
            // 
            // Altlabel1
            // 
            this.Altlabel1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Altlabel1.Location = new System.Drawing.Point(27, 126);
            this.Altlabel1.Name = "Altlabel1";
            this.Altlabel1.Size = new System.Drawing.Size(10, 20);
            this.Altlabel1.TabIndex = 47;
            this.Altlabel1.Text = "Alt";
            // 
            // Alttext
            // 
            this.Alttext.Location = new System.Drawing.Point(34, 150);
            this.Alttext.Name = "Alttext";
            this.Alttext.Size = new System.Drawing.Size(82, 20);
            this.Alttext.TabIndex = 46;
            this.Alttext.Text = "1234";
            // 
            // Lonlabel1
            // 
            this.Lonlabel1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Lonlabel1.Location = new System.Drawing.Point(26, 78);
            this.Lonlabel1.Name = "Lonlabel1";
            this.Lonlabel1.Size = new System.Drawing.Size(45, 20);
            this.Lonlabel1.TabIndex = 48;
            this.Lonlabel1.Text = "Lon";
            // 
            // LonTextDeg
            // 
            this.LonTextDeg.Location = new System.Drawing.Point(33, 102);
            this.LonTextDeg.Name = "LonTextDeg";
            this.LonTextDeg.Size = new System.Drawing.Size(50, 20);
            this.LonTextDeg.TabIndex = 45;
            this.LonTextDeg.Text = "1234";
            // 
            // Latlabel1
            // 
            this.Latlabel1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Latlabel1.Location = new System.Drawing.Point(26, 31);
            this.Latlabel1.Name = "Latlabel1";
            this.Latlabel1.Size = new System.Drawing.Size(45, 20);
            this.Latlabel1.TabIndex = 49;
            this.Latlabel1.Text = "Lat";
            // 
            // LatTextDeg
            // 
            this.LatTextDeg.Location = new System.Drawing.Point(33, 55);
            this.LatTextDeg.Name = "LatTextDeg";
            this.LatTextDeg.Size = new System.Drawing.Size(50, 20);
            this.LatTextDeg.TabIndex = 44;
            this.LatTextDeg.Text = "1234";
            // 
            // LatTextMin
            // 
            this.LatTextMin.Location = new System.Drawing.Point(89, 55);
            this.LatTextMin.Name = "LatTextMin";
            this.LatTextMin.Size = new System.Drawing.Size(50, 20);
            this.LatTextMin.TabIndex = 50;
            this.LatTextMin.Text = "1234";
            // 
            // LatTextSec
            // 
            this.LatTextSec.Location = new System.Drawing.Point(145, 55);
            this.LatTextSec.Name = "LatTextSec";
            this.LatTextSec.Size = new System.Drawing.Size(78, 20);
            this.LatTextSec.TabIndex = 51;
            this.LatTextSec.Text = "1234";
            // 
            // LonTextMin
            // 
            this.LonTextMin.Location = new System.Drawing.Point(89, 102);
            this.LonTextMin.Name = "LonTextMin";
            this.LonTextMin.Size = new System.Drawing.Size(50, 20);
            this.LonTextMin.TabIndex = 52;
            this.LonTextMin.Text = "1234";
            // 
            // LonTextSec
            // 
            this.LonTextSec.Location = new System.Drawing.Point(144, 102);
            this.LonTextSec.Name = "LonTextSec";
            this.LonTextSec.Size = new System.Drawing.Size(78, 20);
            this.LonTextSec.TabIndex = 53;
            this.LonTextSec.Text = "1234";
            // 
            // pictureBoxok
            // 
            this.pictureBoxok.BackColor = System.Drawing.Color.White;
            this.pictureBoxok.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxok.Image")));
            this.pictureBoxok.Location = new System.Drawing.Point(256, 237);
            this.pictureBoxok.Name = "pictureBoxok";
            this.pictureBoxok.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxok.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxok.TabIndex = 54;
            this.pictureBoxok.TabStop = false;
            this.pictureBoxok.Click += new System.EventHandler(this.pictureBoxok_Click);
            // 
            // pictureBoxcancel
            // 
            this.pictureBoxcancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxcancel.BackColor = System.Drawing.Color.White;
            this.pictureBoxcancel.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxcancel.Image")));
            this.pictureBoxcancel.Location = new System.Drawing.Point(226, 237);
            this.pictureBoxcancel.Name = "pictureBoxcancel";
            this.pictureBoxcancel.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxcancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxcancel.TabIndex = 55;
            this.pictureBoxcancel.TabStop = false;
            this.pictureBoxcancel.Click += new System.EventHandler(this.pictureBoxcancel_Click);
            // 
            // CheckBaseCoord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.pictureBoxcancel);
            this.Controls.Add(this.pictureBoxok);
            this.Controls.Add(this.LonTextSec);
            this.Controls.Add(this.LonTextMin);
            this.Controls.Add(this.LatTextSec);
            this.Controls.Add(this.LatTextMin);
            this.Controls.Add(this.Altlabel1);
            this.Controls.Add(this.Alttext);
            this.Controls.Add(this.Lonlabel1);
            this.Controls.Add(this.LonTextDeg);
            this.Controls.Add(this.Latlabel1);
            this.Controls.Add(this.LatTextDeg);
            this.Name = "CheckBaseCoord";
            this.Text = "CheckBaseCoord";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxok)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxcancel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label Altlabel1;
        private System.Windows.Forms.TextBox Alttext;
        private System.Windows.Forms.Label Lonlabel1;
        private System.Windows.Forms.TextBox LonTextDeg;
        private System.Windows.Forms.Label Latlabel1;
        private System.Windows.Forms.TextBox LatTextDeg;
        private System.Windows.Forms.TextBox LatTextMin;
        private System.Windows.Forms.TextBox LatTextSec;
        private System.Windows.Forms.TextBox LonTextMin;
        private System.Windows.Forms.TextBox LonTextSec;
        private System.Windows.Forms.PictureBox pictureBoxok;
        private System.Windows.Forms.PictureBox pictureBoxcancel;
    }
}
