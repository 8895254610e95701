namespace WelbeLor
{
    partial class map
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
            this.button_zoomin = new System.Windows.Forms.Button();
            this.button_zoomout = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox_actual_point = new System.Windows.Forms.PictureBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.pictureBox_mivazo_median = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBox_topcon_median = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBox_mivazo = new System.Windows.Forms.PictureBox();
            this.pictureBox_topcon = new System.Windows.Forms.PictureBox();
            this.label_topcon = new System.Windows.Forms.Label();
            this.label_grid = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label_samples = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.button_options = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_actual_point)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_mivazo_median)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_topcon_median)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_mivazo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_topcon)).BeginInit();
            this.SuspendLayout();
            // 
            // button_zoomin
            // 
            this.button_zoomin.Font = new System.Drawing.Font("Symbol", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.button_zoomin.Location = new System.Drawing.Point(403, 12);
            this.button_zoomin.Name = "button_zoomin";
            this.button_zoomin.Size = new System.Drawing.Size(26, 33);
            this.button_zoomin.TabIndex = 0;
            this.button_zoomin.Text = "+";
            this.button_zoomin.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button_zoomin.UseVisualStyleBackColor = true;
            this.button_zoomin.Click += new System.EventHandler(this.button_zoomin_Click);
            // 
            // button_zoomout
            // 
            this.button_zoomout.Font = new System.Drawing.Font("Symbol", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.button_zoomout.Location = new System.Drawing.Point(428, 12);
            this.button_zoomout.Name = "button_zoomout";
            this.button_zoomout.Size = new System.Drawing.Size(26, 33);
            this.button_zoomout.TabIndex = 1;
            this.button_zoomout.Text = "-";
            this.button_zoomout.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.button_zoomout.UseVisualStyleBackColor = true;
            this.button_zoomout.Click += new System.EventHandler(this.button_zoomout_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox_actual_point);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.pictureBox_mivazo_median);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.pictureBox_topcon_median);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.pictureBox_mivazo);
            this.panel1.Controls.Add(this.pictureBox_topcon);
            this.panel1.Controls.Add(this.label_topcon);
            this.panel1.Controls.Add(this.label_grid);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label_samples);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(135, 135);
            this.panel1.TabIndex = 2;
            // 
            // pictureBox_actual_point
            // 
            this.pictureBox_actual_point.Location = new System.Drawing.Point(104, 99);
            this.pictureBox_actual_point.Name = "pictureBox_actual_point";
            this.pictureBox_actual_point.Size = new System.Drawing.Size(20, 20);
            this.pictureBox_actual_point.TabIndex = 20;
            this.pictureBox_actual_point.TabStop = false;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(12, 99);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(91, 19);
            this.label9.TabIndex = 19;
            this.label9.Text = "Actual fixed point:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(4, 78);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(99, 13);
            this.label8.TabIndex = 18;
            this.label8.Text = "MivaZo raw data:";
            // 
            // pictureBox_mivazo_median
            // 
            this.pictureBox_mivazo_median.Location = new System.Drawing.Point(107, 63);
            this.pictureBox_mivazo_median.Name = "pictureBox_mivazo_median";
            this.pictureBox_mivazo_median.Size = new System.Drawing.Size(16, 16);
            this.pictureBox_mivazo_median.TabIndex = 11;
            this.pictureBox_mivazo_median.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 63);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(92, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "MivaZo median:";
            // 
            // pictureBox_topcon_median
            // 
            this.pictureBox_topcon_median.Location = new System.Drawing.Point(107, 50);
            this.pictureBox_topcon_median.Name = "pictureBox_topcon_median";
            this.pictureBox_topcon_median.Size = new System.Drawing.Size(16, 16);
            this.pictureBox_topcon_median.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox_topcon_median.TabIndex = 9;
            this.pictureBox_topcon_median.TabStop = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(4, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(84, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Topcon median:";
            // 
            // pictureBox_mivazo
            // 
            this.pictureBox_mivazo.Location = new System.Drawing.Point(107, 78);
            this.pictureBox_mivazo.Name = "pictureBox_mivazo";
            this.pictureBox_mivazo.Size = new System.Drawing.Size(16, 16);
            this.pictureBox_mivazo.TabIndex = 7;
            this.pictureBox_mivazo.TabStop = false;
            // 
            // pictureBox_topcon
            // 
            this.pictureBox_topcon.Location = new System.Drawing.Point(107, 37);
            this.pictureBox_topcon.Name = "pictureBox_topcon";
            this.pictureBox_topcon.Size = new System.Drawing.Size(16, 16);
            this.pictureBox_topcon.TabIndex = 5;
            this.pictureBox_topcon.TabStop = false;
            // 
            // label_topcon
            // 
            this.label_topcon.AutoSize = true;
            this.label_topcon.Location = new System.Drawing.Point(4, 37);
            this.label_topcon.Name = "label_topcon";
            this.label_topcon.Size = new System.Drawing.Size(81, 13);
            this.label_topcon.TabIndex = 4;
            this.label_topcon.Text = "Topcon values:";
            // 
            // label_grid
            // 
            this.label_grid.AutoSize = true;
            this.label_grid.Location = new System.Drawing.Point(97, 21);
            this.label_grid.Name = "label_grid";
            this.label_grid.Size = new System.Drawing.Size(28, 13);
            this.label_grid.TabIndex = 3;
            this.label_grid.Text = "1.00";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(22, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Grid (m):";
            // 
            // label_samples
            // 
            this.label_samples.AutoSize = true;
            this.label_samples.Location = new System.Drawing.Point(96, 5);
            this.label_samples.Name = "label_samples";
            this.label_samples.Size = new System.Drawing.Size(28, 13);
            this.label_samples.TabIndex = 1;
            this.label_samples.Text = "1.00";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(22, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Samples:";
            // 
            // button_options
            // 
            this.button_options.Location = new System.Drawing.Point(12, 415);
            this.button_options.Name = "button_options";
            this.button_options.Size = new System.Drawing.Size(75, 23);
            this.button_options.TabIndex = 3;
            this.button_options.Text = "Options";
            this.button_options.UseVisualStyleBackColor = true;
            this.button_options.Click += new System.EventHandler(this.button_options_Click);
            // 
            // map
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(497, 450);
            this.Controls.Add(this.button_options);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.button_zoomout);
            this.Controls.Add(this.button_zoomin);
            this.Name = "map";
            this.Text = "Distribution of data";
            this.Load += new System.EventHandler(this.map_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.map_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.map_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.map_MouseDown);
            this.Resize += new System.EventHandler(this.map_Resize);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.map_MouseMove);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_actual_point)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_mivazo_median)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_topcon_median)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_mivazo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_topcon)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button button_zoomin;
        private System.Windows.Forms.Button button_zoomout;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label_samples;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label_grid;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label_topcon;
        private System.Windows.Forms.PictureBox pictureBox_mivazo;
        private System.Windows.Forms.PictureBox pictureBox_topcon;
        private System.Windows.Forms.PictureBox pictureBox_mivazo_median;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBox_topcon_median;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.PictureBox pictureBox_actual_point;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button button_options;
    }
}
