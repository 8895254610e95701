namespace GISRecorder2
{
    partial class DXFConvert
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DXFConvert));
            this.Loadbutton = new System.Windows.Forms.Button();
            this.ClearDXFbutton = new System.Windows.Forms.Button();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.OutPutPathbutton1 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.pictureBoxok = new System.Windows.Forms.PictureBox();
            this.pictureBoxcancel = new System.Windows.Forms.PictureBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.button_convertLLI = new System.Windows.Forms.Button();
            this.progressBar_conversion = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.comboBox_tilesize = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_small_tile_threshold = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comboBox_ignore_threshold = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxok)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxcancel)).BeginInit();
            this.SuspendLayout();
            // 
            // Loadbutton
            // 
            this.Loadbutton.Location = new System.Drawing.Point(13, 10);
            this.Loadbutton.Name = "Loadbutton";
            this.Loadbutton.Size = new System.Drawing.Size(126, 23);
            this.Loadbutton.TabIndex = 0;
            this.Loadbutton.Text = "Load DXF DWG";
            this.Loadbutton.UseVisualStyleBackColor = true;
            this.Loadbutton.Click += new System.EventHandler(this.Loadbutton_Click);
            // 
            // ClearDXFbutton
            // 
            this.ClearDXFbutton.Location = new System.Drawing.Point(12, 39);
            this.ClearDXFbutton.Name = "ClearDXFbutton";
            this.ClearDXFbutton.Size = new System.Drawing.Size(127, 23);
            this.ClearDXFbutton.TabIndex = 1;
            this.ClearDXFbutton.Text = "Clear";
            this.ClearDXFbutton.UseVisualStyleBackColor = true;
            this.ClearDXFbutton.Click += new System.EventHandler(this.ClearDXFbutton_Click);
            // 
            // richTextBox1
            // 
            this.richTextBox1.Location = new System.Drawing.Point(145, 10);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new System.Drawing.Size(135, 123);
            this.richTextBox1.TabIndex = 2;
            this.richTextBox1.Text = "";
            // 
            // OutPutPathbutton1
            // 
            this.OutPutPathbutton1.Location = new System.Drawing.Point(12, 177);
            this.OutPutPathbutton1.Name = "OutPutPathbutton1";
            this.OutPutPathbutton1.Size = new System.Drawing.Size(264, 23);
            this.OutPutPathbutton1.TabIndex = 3;
            this.OutPutPathbutton1.Text = "Output Directory";
            this.OutPutPathbutton1.UseVisualStyleBackColor = true;
            this.OutPutPathbutton1.Click += new System.EventHandler(this.OutPutPathbutton1_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 206);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(81, 40);
            this.button1.TabIndex = 4;
            this.button1.Text = "Convert to XYZ";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(99, 206);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(85, 40);
            this.button2.TabIndex = 5;
            this.button2.Text = "Convert to LLA";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // pictureBoxok
            // 
            this.pictureBoxok.BackColor = System.Drawing.Color.White;
            this.pictureBoxok.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxok.Image")));
            this.pictureBoxok.Location = new System.Drawing.Point(256, 276);
            this.pictureBoxok.Name = "pictureBoxok";
            this.pictureBoxok.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxok.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxok.TabIndex = 91;
            this.pictureBoxok.TabStop = false;
            this.pictureBoxok.Click += new System.EventHandler(this.pictureBoxok_Click);
            // 
            // pictureBoxcancel
            // 
            this.pictureBoxcancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxcancel.BackColor = System.Drawing.Color.White;
            this.pictureBoxcancel.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxcancel.Image")));
            this.pictureBoxcancel.Location = new System.Drawing.Point(226, 276);
            this.pictureBoxcancel.Name = "pictureBoxcancel";
            this.pictureBoxcancel.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxcancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxcancel.TabIndex = 92;
            this.pictureBoxcancel.TabStop = false;
            this.pictureBoxcancel.Click += new System.EventHandler(this.pictureBoxcancel_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 276);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(208, 20);
            this.textBox1.TabIndex = 93;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // button_convertLLI
            // 
            this.button_convertLLI.Location = new System.Drawing.Point(190, 206);
            this.button_convertLLI.Name = "button_convertLLI";
            this.button_convertLLI.Size = new System.Drawing.Size(85, 40);
            this.button_convertLLI.TabIndex = 94;
            this.button_convertLLI.Text = "Convert to LLI\r\n";
            this.button_convertLLI.UseVisualStyleBackColor = true;
            this.button_convertLLI.Click += new System.EventHandler(this.button_convertLLI_Click);
            // 
            // progressBar_conversion
            // 
            this.progressBar_conversion.Location = new System.Drawing.Point(13, 249);
            this.progressBar_conversion.Name = "progressBar_conversion";
            this.progressBar_conversion.Size = new System.Drawing.Size(263, 23);
            this.progressBar_conversion.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar_conversion.TabIndex = 95;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // comboBox_tilesize
            // 
            this.comboBox_tilesize.FormattingEnabled = true;
            this.comboBox_tilesize.Items.AddRange(new object[] {
            "50",
            "100",
            "150",
            "200",
            "250",
            "300"});
            this.comboBox_tilesize.Location = new System.Drawing.Point(81, 68);
            this.comboBox_tilesize.Name = "comboBox_tilesize";
            this.comboBox_tilesize.Size = new System.Drawing.Size(58, 21);
            this.comboBox_tilesize.TabIndex = 96;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 97;
            this.label1.Text = "Tile size (m):";
            // 
            // comboBox_small_tile_threshold
            // 
            this.comboBox_small_tile_threshold.FormattingEnabled = true;
            this.comboBox_small_tile_threshold.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5",
            "6",
            "7",
            "8",
            "9",
            "10"});
            this.comboBox_small_tile_threshold.Location = new System.Drawing.Point(41, 112);
            this.comboBox_small_tile_threshold.Name = "comboBox_small_tile_threshold";
            this.comboBox_small_tile_threshold.Size = new System.Drawing.Size(52, 21);
            this.comboBox_small_tile_threshold.TabIndex = 98;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 96);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 13);
            this.label2.TabIndex = 99;
            this.label2.Text = "Small tile threshold (m)";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(57, 146);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(171, 13);
            this.label3.TabIndex = 100;
            this.label3.Text = "Ignore small objects less than (m):  ";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBox_ignore_threshold
            // 
            this.comboBox_ignore_threshold.FormattingEnabled = true;
            this.comboBox_ignore_threshold.Items.AddRange(new object[] {
            "0",
            "0.5",
            "1",
            "1.5",
            "2",
            "2.5",
            "3",
            "3.5",
            "4",
            "4.5",
            "5",
            "5.5",
            "6",
            "6.5",
            "7",
            "7.5",
            "8",
            "8.5",
            "9",
            "9.5",
            "10"});
            this.comboBox_ignore_threshold.Location = new System.Drawing.Point(228, 143);
            this.comboBox_ignore_threshold.Name = "comboBox_ignore_threshold";
            this.comboBox_ignore_threshold.Size = new System.Drawing.Size(52, 21);
            this.comboBox_ignore_threshold.TabIndex = 101;
            // 
            // DXFConvert
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 312);
            this.Controls.Add(this.comboBox_ignore_threshold);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox_small_tile_threshold);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_tilesize);
            this.Controls.Add(this.progressBar_conversion);
            this.Controls.Add(this.button_convertLLI);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.pictureBoxok);
            this.Controls.Add(this.pictureBoxcancel);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.OutPutPathbutton1);
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.ClearDXFbutton);
            this.Controls.Add(this.Loadbutton);
            this.Name = "DXFConvert";
            this.Text = "DXFConvert";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxok)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxcancel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_convertLLI;
        private System.Windows.Forms.ProgressBar progressBar_conversion;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ComboBox comboBox_tilesize;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBox_small_tile_threshold;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboBox_ignore_threshold;
    }
}
