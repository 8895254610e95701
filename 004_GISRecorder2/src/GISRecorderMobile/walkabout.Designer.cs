namespace GISRecorderMobile
{
    partial class walkabout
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(walkabout));
            this.picturedownarrow = new System.Windows.Forms.PictureBox();
            this.pictureuparrow = new System.Windows.Forms.PictureBox();
            this.pictureleftarrow = new System.Windows.Forms.PictureBox();
            this.picturerightarrow = new System.Windows.Forms.PictureBox();
            this.picturecomplete = new System.Windows.Forms.PictureBox();
            this.picturewalk = new System.Windows.Forms.PictureBox();
            this.picturedontwalk = new System.Windows.Forms.PictureBox();
            this.picturecancel = new System.Windows.Forms.PictureBox();
            this.pictureok = new System.Windows.Forms.PictureBox();
            this.pictureanchor1 = new System.Windows.Forms.PictureBox();
            this.pictureanchor2 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picturedownarrow
            // 
            this.picturedownarrow.Image = ((System.Drawing.Image)(resources.GetObject("picturedownarrow.Image")));
            this.picturedownarrow.Location = new System.Drawing.Point(0, 0);
            this.picturedownarrow.Name = "picturedownarrow";
            this.picturedownarrow.Size = new System.Drawing.Size(46, 38);
            this.picturedownarrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picturedownarrow.Click += new System.EventHandler(this.picturedownarrow_Click);
            this.picturedownarrow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picturedownarrow_MouseDown);
            this.picturedownarrow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picturedownarrow_MouseUp);
            // 
            // pictureuparrow
            // 
            this.pictureuparrow.Image = ((System.Drawing.Image)(resources.GetObject("pictureuparrow.Image")));
            this.pictureuparrow.Location = new System.Drawing.Point(48, 0);
            this.pictureuparrow.Name = "pictureuparrow";
            this.pictureuparrow.Size = new System.Drawing.Size(46, 38);
            this.pictureuparrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureuparrow.Click += new System.EventHandler(this.pictureuparrow_Click);
            this.pictureuparrow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureuparrow_MouseDown);
            this.pictureuparrow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureuparrow_MouseUp);
            // 
            // pictureleftarrow
            // 
            this.pictureleftarrow.Image = ((System.Drawing.Image)(resources.GetObject("pictureleftarrow.Image")));
            this.pictureleftarrow.Location = new System.Drawing.Point(95, 0);
            this.pictureleftarrow.Name = "pictureleftarrow";
            this.pictureleftarrow.Size = new System.Drawing.Size(46, 38);
            this.pictureleftarrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureleftarrow.Click += new System.EventHandler(this.pictureleftarrow_Click);
            this.pictureleftarrow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureleftarrow_MouseDown);
            this.pictureleftarrow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureleftarrow_MouseUp);
            // 
            // picturerightarrow
            // 
            this.picturerightarrow.Image = ((System.Drawing.Image)(resources.GetObject("picturerightarrow.Image")));
            this.picturerightarrow.Location = new System.Drawing.Point(143, 0);
            this.picturerightarrow.Name = "picturerightarrow";
            this.picturerightarrow.Size = new System.Drawing.Size(46, 38);
            this.picturerightarrow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picturerightarrow.Click += new System.EventHandler(this.picturerightarrow_Click);
            this.picturerightarrow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picturerightarrow_MouseDown);
            this.picturerightarrow.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picturerightarrow_MouseUp);
            // 
            // picturecomplete
            // 
            this.picturecomplete.Image = ((System.Drawing.Image)(resources.GetObject("picturecomplete.Image")));
            this.picturecomplete.Location = new System.Drawing.Point(191, 0);
            this.picturecomplete.Name = "picturecomplete";
            this.picturecomplete.Size = new System.Drawing.Size(46, 38);
            this.picturecomplete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picturecomplete.Click += new System.EventHandler(this.picturecomplete_Click);
            this.picturecomplete.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picturecomplete_MouseDown);
            this.picturecomplete.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picturecomplete_MouseUp);
            // 
            // picturewalk
            // 
            this.picturewalk.Image = ((System.Drawing.Image)(resources.GetObject("picturewalk.Image")));
            this.picturewalk.Location = new System.Drawing.Point(191, 39);
            this.picturewalk.Name = "picturewalk";
            this.picturewalk.Size = new System.Drawing.Size(46, 38);
            this.picturewalk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picturewalk.Click += new System.EventHandler(this.picturewalk_Click);
            this.picturewalk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picturewalk_MouseDown);
            this.picturewalk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picturewalk_MouseUp);
            // 
            // picturedontwalk
            // 
            this.picturedontwalk.Image = ((System.Drawing.Image)(resources.GetObject("picturedontwalk.Image")));
            this.picturedontwalk.Location = new System.Drawing.Point(191, 77);
            this.picturedontwalk.Name = "picturedontwalk";
            this.picturedontwalk.Size = new System.Drawing.Size(46, 38);
            this.picturedontwalk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picturedontwalk.Click += new System.EventHandler(this.picturedontwalk_Click);
            this.picturedontwalk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picturedontwalk_MouseDown);
            this.picturedontwalk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picturedontwalk_MouseUp);
            // 
            // picturecancel
            // 
            this.picturecancel.Image = ((System.Drawing.Image)(resources.GetObject("picturecancel.Image")));
            this.picturecancel.Location = new System.Drawing.Point(191, 115);
            this.picturecancel.Name = "picturecancel";
            this.picturecancel.Size = new System.Drawing.Size(46, 38);
            this.picturecancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picturecancel.Click += new System.EventHandler(this.picturecancel_Click);
            this.picturecancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picturecancel_MouseDown);
            this.picturecancel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picturecancel_MouseUp);
            // 
            // pictureok
            // 
            this.pictureok.Image = ((System.Drawing.Image)(resources.GetObject("pictureok.Image")));
            this.pictureok.Location = new System.Drawing.Point(191, 153);
            this.pictureok.Name = "pictureok";
            this.pictureok.Size = new System.Drawing.Size(46, 38);
            this.pictureok.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureok.Click += new System.EventHandler(this.pictureok_Click);
            this.pictureok.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureok_MouseDown);
            this.pictureok.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureok_MouseUp);
            // 
            // pictureanchor1
            // 
            this.pictureanchor1.Image = ((System.Drawing.Image)(resources.GetObject("pictureanchor1.Image")));
            this.pictureanchor1.Location = new System.Drawing.Point(191, 191);
            this.pictureanchor1.Name = "pictureanchor1";
            this.pictureanchor1.Size = new System.Drawing.Size(46, 38);
            this.pictureanchor1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureanchor1.Click += new System.EventHandler(this.pictureanchor1_Click);
            this.pictureanchor1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureanchor1_MouseDown);
            this.pictureanchor1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureanchor1_MouseUp);
            // 
            // pictureanchor2
            // 
            this.pictureanchor2.Image = ((System.Drawing.Image)(resources.GetObject("pictureanchor2.Image")));
            this.pictureanchor2.Location = new System.Drawing.Point(191, 230);
            this.pictureanchor2.Name = "pictureanchor2";
            this.pictureanchor2.Size = new System.Drawing.Size(46, 38);
            this.pictureanchor2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureanchor2.Click += new System.EventHandler(this.pictureanchor2_Click);
            this.pictureanchor2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureanchor2_MouseDown);
            this.pictureanchor2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureanchor2_MouseUp);
            // 
            // walkabout
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.pictureanchor2);
            this.Controls.Add(this.pictureanchor1);
            this.Controls.Add(this.pictureok);
            this.Controls.Add(this.picturecancel);
            this.Controls.Add(this.picturedontwalk);
            this.Controls.Add(this.picturewalk);
            this.Controls.Add(this.picturecomplete);
            this.Controls.Add(this.picturerightarrow);
            this.Controls.Add(this.pictureleftarrow);
            this.Controls.Add(this.pictureuparrow);
            this.Controls.Add(this.picturedownarrow);
            this.Name = "walkabout";
            this.Text = "Walk About";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.walkabout_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.walkabout_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.walkabout_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.walkabout_MouseMove);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox picturedownarrow;
        private System.Windows.Forms.PictureBox pictureuparrow;
        private System.Windows.Forms.PictureBox pictureleftarrow;
        private System.Windows.Forms.PictureBox picturerightarrow;
        private System.Windows.Forms.PictureBox picturecomplete;
        private System.Windows.Forms.PictureBox picturewalk;
        private System.Windows.Forms.PictureBox picturedontwalk;
        private System.Windows.Forms.PictureBox picturecancel;
        private System.Windows.Forms.PictureBox pictureok;
        private System.Windows.Forms.PictureBox pictureanchor1;
        private System.Windows.Forms.PictureBox pictureanchor2;
    }
}
