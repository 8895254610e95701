namespace PC_ExtDemoPointPartDataIndex
{
    partial class FormMain
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.imageList_lo = new System.Windows.Forms.ImageList(this.components);
            this.imageList_hi = new System.Windows.Forms.ImageList(this.components);
            this.label_Initial = new System.Windows.Forms.Label();
            this.label_wait = new System.Windows.Forms.Label();
            this.pictureBoxOK = new System.Windows.Forms.PictureBox();
            this.pictureBoxCancel = new System.Windows.Forms.PictureBox();
            this.Infobutton = new System.Windows.Forms.Button();
            this.listView1 = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.labelHelp = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCancel)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList_lo
            // 
            this.imageList_lo.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_lo.ImageStream")));
            this.imageList_lo.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_lo.Images.SetKeyName(0, "lo_OK.png");
            this.imageList_lo.Images.SetKeyName(1, "lo_Cancel.png");
            this.imageList_lo.Images.SetKeyName(2, "lo_plus.png");
            this.imageList_lo.Images.SetKeyName(3, "lo_minus.png");
            // 
            // imageList_hi
            // 
            this.imageList_hi.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_hi.ImageStream")));
            this.imageList_hi.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_hi.Images.SetKeyName(0, "hi_OK.png");
            this.imageList_hi.Images.SetKeyName(1, "hi_Cancel.png");
            this.imageList_hi.Images.SetKeyName(2, "hi_plus.png");
            this.imageList_hi.Images.SetKeyName(3, "hi_minus.png");
            // 
            // label_Initial
            // 
            this.label_Initial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Initial.Font = new System.Drawing.Font("Tahoma", 12F);
            this.label_Initial.ForeColor = System.Drawing.Color.MediumBlue;
            this.label_Initial.Location = new System.Drawing.Point(30, 150);
            this.label_Initial.Name = "label_Initial";
            this.label_Initial.Size = new System.Drawing.Size(415, 45);
            this.label_Initial.TabIndex = 37;
            this.label_Initial.Text = "Initial load may take a while.";
            this.label_Initial.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label_wait
            // 
            this.label_wait.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_wait.Font = new System.Drawing.Font("Tahoma", 24F);
            this.label_wait.ForeColor = System.Drawing.Color.DarkRed;
            this.label_wait.Location = new System.Drawing.Point(12, 9);
            this.label_wait.Name = "label_wait";
            this.label_wait.Size = new System.Drawing.Size(451, 414);
            this.label_wait.TabIndex = 38;
            this.label_wait.Text = "Loading data, please wait...";
            this.label_wait.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pictureBoxOK
            // 
            this.pictureBoxOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxOK.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxOK.Location = new System.Drawing.Point(427, 384);
            this.pictureBoxOK.Name = "pictureBoxOK";
            this.pictureBoxOK.Size = new System.Drawing.Size(36, 36);
            this.pictureBoxOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxOK.TabIndex = 42;
            this.pictureBoxOK.TabStop = false;
            this.pictureBoxOK.Click += new System.EventHandler(this.pictureBoxOK_Click);
            // 
            // pictureBoxCancel
            // 
            this.pictureBoxCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxCancel.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxCancel.Location = new System.Drawing.Point(376, 384);
            this.pictureBoxCancel.Name = "pictureBoxCancel";
            this.pictureBoxCancel.Size = new System.Drawing.Size(36, 36);
            this.pictureBoxCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxCancel.TabIndex = 43;
            this.pictureBoxCancel.TabStop = false;
            this.pictureBoxCancel.Click += new System.EventHandler(this.pictureBoxCancel_Click);
            // 
            // Infobutton
            // 
            this.Infobutton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Infobutton.Location = new System.Drawing.Point(12, 384);
            this.Infobutton.Name = "Infobutton";
            this.Infobutton.Size = new System.Drawing.Size(173, 36);
            this.Infobutton.TabIndex = 48;
            this.Infobutton.Text = "Show data from ExtInfo.txt";
            this.Infobutton.UseVisualStyleBackColor = true;
            this.Infobutton.Click += new System.EventHandler(this.Infobutton_Click);
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4});
            this.listView1.FullRowSelect = true;
            this.listView1.Location = new System.Drawing.Point(12, 42);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(451, 320);
            this.listView1.TabIndex = 49;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.Click += new System.EventHandler(this.listView1_Click);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 148;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Edit Type";
            this.columnHeader3.Width = 80;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Data Type";
            this.columnHeader4.Width = 80;
            // 
            // labelHelp
            // 
            this.labelHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelHelp.Location = new System.Drawing.Point(12, 18);
            this.labelHelp.Name = "labelHelp";
            this.labelHelp.Size = new System.Drawing.Size(451, 24);
            this.labelHelp.TabIndex = 50;
            this.labelHelp.Text = "Click on a row to edit";
            this.labelHelp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(475, 432);
            this.ControlBox = false;
            this.Controls.Add(this.labelHelp);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.Infobutton);
            this.Controls.Add(this.pictureBoxCancel);
            this.Controls.Add(this.pictureBoxOK);
            this.Controls.Add(this.label_Initial);
            this.Controls.Add(this.label_wait);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCancel)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.ImageList imageList_lo;
        private System.Windows.Forms.ImageList imageList_hi;
        private System.Windows.Forms.Label label_Initial;
        private System.Windows.Forms.Label label_wait;
        private System.Windows.Forms.PictureBox pictureBoxOK;
        private System.Windows.Forms.PictureBox pictureBoxCancel;
        private System.Windows.Forms.Button Infobutton;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Label labelHelp;
    }
}
