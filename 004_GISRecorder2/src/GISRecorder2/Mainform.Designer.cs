using System;
using System.Drawing;
using System.Windows.Forms;

namespace GISRecorder2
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Mainform));
            this.labelENL = new System.Windows.Forms.Label();
            this.label_lla = new System.Windows.Forms.Label();
            this.listBoxGPS = new System.Windows.Forms.ListBox();
            this.ConstructionMinus = new System.Windows.Forms.Button();
            this.MinusPickbutton = new System.Windows.Forms.Button();
            this.but_draw_cancel = new System.Windows.Forms.Button();
            this.but_draw_accept = new System.Windows.Forms.Button();
            this.mapbox = new System.Windows.Forms.PictureBox();
            this.pictureBox_directx = new System.Windows.Forms.PictureBox();
            this.image_menu1 = new GISRecorderMobile.image_menu();
            ((System.ComponentModel.ISupportInitialize)this.mapbox).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_directx)).BeginInit();
            this.SuspendLayout();
            // 
            // labelENL
            // 
            this.labelENL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelENL.BackColor = System.Drawing.Color.Transparent;
            this.labelENL.Location = new System.Drawing.Point(284, 465);
            this.labelENL.Name = "labelENL";
            this.labelENL.Size = new System.Drawing.Size(290, 12);
            this.labelENL.TabIndex = 11;
            this.labelENL.Text = "     ";
            // 
            // label_lla
            // 
            this.label_lla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label_lla.BackColor = System.Drawing.Color.Transparent;
            this.label_lla.Location = new System.Drawing.Point(0, 465);
            this.label_lla.Name = "label_lla";
            this.label_lla.Size = new System.Drawing.Size(278, 12);
            this.label_lla.TabIndex = 12;
            this.label_lla.Text = "     ";
            // 
            // listBoxGPS
            // 
            this.listBoxGPS.FormattingEnabled = true;
            this.listBoxGPS.Location = new System.Drawing.Point(376, 31);
            this.listBoxGPS.Name = "listBoxGPS";
            this.listBoxGPS.Size = new System.Drawing.Size(185, 95);
            this.listBoxGPS.TabIndex = 15;
            // 
            // ConstructionMinus
            // 
            this.ConstructionMinus.BackColor = System.Drawing.Color.Honeydew;
            this.ConstructionMinus.Location = new System.Drawing.Point(400, 1);
            this.ConstructionMinus.Name = "ConstructionMinus";
            this.ConstructionMinus.Size = new System.Drawing.Size(27, 23);
            this.ConstructionMinus.TabIndex = 19;
            this.ConstructionMinus.Text = "-";
            this.ConstructionMinus.UseVisualStyleBackColor = false;
            this.ConstructionMinus.Click += new System.EventHandler(this.ConstructionMinus_Click);
            // 
            // MinusPickbutton
            // 
            this.MinusPickbutton.BackColor = System.Drawing.Color.Transparent;
            this.MinusPickbutton.Image = global::GISRecorder2.Properties.Resources.minus20x20;
            this.MinusPickbutton.Location = new System.Drawing.Point(453, 1);
            this.MinusPickbutton.Name = "MinusPickbutton";
            this.MinusPickbutton.Size = new System.Drawing.Size(27, 23);
            this.MinusPickbutton.TabIndex = 18;
            this.MinusPickbutton.Text = "-";
            this.MinusPickbutton.UseVisualStyleBackColor = false;
            this.MinusPickbutton.Click += new System.EventHandler(this.MinusPickbutton_Click);
            // 
            // but_draw_cancel
            // 
            this.but_draw_cancel.BackColor = System.Drawing.Color.Transparent;
            this.but_draw_cancel.Image = global::GISRecorder2.Properties.Resources.cancel20x20;
            this.but_draw_cancel.Location = new System.Drawing.Point(545, 2);
            this.but_draw_cancel.Name = "but_draw_cancel";
            this.but_draw_cancel.Size = new System.Drawing.Size(27, 23);
            this.but_draw_cancel.TabIndex = 14;
            this.but_draw_cancel.UseVisualStyleBackColor = false;
            this.but_draw_cancel.Click += new System.EventHandler(this.but_draw_cancel_Click);
            // 
            // but_draw_accept
            // 
            this.but_draw_accept.BackColor = System.Drawing.Color.Transparent;
            this.but_draw_accept.Image = global::GISRecorder2.Properties.Resources.ok20x20;
            this.but_draw_accept.Location = new System.Drawing.Point(512, 2);
            this.but_draw_accept.Name = "but_draw_accept";
            this.but_draw_accept.Size = new System.Drawing.Size(27, 23);
            this.but_draw_accept.TabIndex = 13;
            this.but_draw_accept.UseVisualStyleBackColor = false;
            this.but_draw_accept.Click += new System.EventHandler(this.but_draw_accept_Click);
            // 
            // mapbox
            // 
            this.mapbox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mapbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mapbox.Location = new System.Drawing.Point(0, 1);
            this.mapbox.Name = "mapbox";
            this.mapbox.Size = new System.Drawing.Size(574, 479);
            this.mapbox.TabIndex = 1;
            this.mapbox.TabStop = false;
            this.mapbox.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Bloody_MouseWheel);
            this.mapbox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.mapbox_MouseMove);
            this.mapbox.Resize += new System.EventHandler(this.mapbox_Resize);
            this.mapbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.mapbox_MouseDown);
            this.mapbox.Paint += new System.Windows.Forms.PaintEventHandler(this.mapbox_Paint);
            this.mapbox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.mapbox_MouseUp);
            // 
            // pictureBox_directx
            // 
            this.pictureBox_directx.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_directx.Location = new System.Drawing.Point(526, 132);
            this.pictureBox_directx.Name = "pictureBox_directx";
            this.pictureBox_directx.Size = new System.Drawing.Size(35, 26);
            this.pictureBox_directx.TabIndex = 20;
            this.pictureBox_directx.TabStop = false;
            this.pictureBox_directx.Visible = false;
            // 
            // image_menu1
            // 
            this.image_menu1.Location = new System.Drawing.Point(9, 40);
            this.image_menu1.Name = "image_menu1";
            this.image_menu1.Size = new System.Drawing.Size(32, 160);
            this.image_menu1.TabIndex = 16;
            // 
            // Mainform
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 479);
            this.Controls.Add(this.pictureBox_directx);
            this.Controls.Add(this.ConstructionMinus);
            this.Controls.Add(this.MinusPickbutton);
            this.Controls.Add(this.image_menu1);
            this.Controls.Add(this.listBoxGPS);
            this.Controls.Add(this.but_draw_cancel);
            this.Controls.Add(this.but_draw_accept);
            this.Controls.Add(this.label_lla);
            this.Controls.Add(this.labelENL);
            this.Controls.Add(this.mapbox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Mainform";
            this.Text = "MivaZo";
            ((System.ComponentModel.ISupportInitialize)(this.mapbox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_directx)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public PictureBox mapbox;
        public TileList tiles = new TileList();
        public Point current_pos = new Point(0, 0);
        public Point start_offset = new Point(0, 0);
        public Point move_offset = new Point(0, 0);
        public Point Mup_Current_pos = new Point(0, 0);
        public Point Mup_Last_pos = new Point(100, 100);
        public Boolean mousedown = false;
        string unselected = "<Unselected>";

        public EarthCoordinate ecentre = new EarthCoordinate(0, 0, 0);

        public bool processing_gps_pos = false;

        public System.DateTime CurrTime = System.DateTime.Now;
        public System.DateTime LastTime = System.DateTime.Now;
        internal Label labelENL;
        internal Label label_lla;
        private Button but_draw_accept;
        private Button but_draw_cancel;
        private Button MinusPickbutton;
        private Button ConstructionMinus;
        private ListBox listBoxGPS;
		
		public GISRecorderMobile.image_menu image_menu1;

        public PictureBox pictureBox_directx;
    }
}
