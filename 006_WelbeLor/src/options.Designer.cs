namespace WelbeLor
{
    partial class options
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
            this.button_ok = new System.Windows.Forms.Button();
            this.button_cancel = new System.Windows.Forms.Button();
            this.comboBox_method = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label_fixed_file = new System.Windows.Forms.Label();
            this.button_fixed = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.comboBox_filter = new System.Windows.Forms.ComboBox();
            this.checkBox_time_of_day = new System.Windows.Forms.CheckBox();
            this.checkBox_debugdetail = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ElevationMaskcomboBox1 = new System.Windows.Forms.ComboBox();
            this.checkBox_glonass_include = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // button_ok
            // 
            this.button_ok.Location = new System.Drawing.Point(10, 258);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(54, 23);
            this.button_ok.TabIndex = 0;
            this.button_ok.Text = "Ok";
            this.button_ok.UseVisualStyleBackColor = true;
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // button_cancel
            // 
            this.button_cancel.Location = new System.Drawing.Point(216, 258);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(54, 23);
            this.button_cancel.TabIndex = 1;
            this.button_cancel.Text = "Cancel";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // comboBox_method
            // 
            this.comboBox_method.FormattingEnabled = true;
            this.comboBox_method.Items.AddRange(new object[] {
            "Single diff. Pseudoranges",
            "Double diff. Carrier Ranges"});
            this.comboBox_method.Location = new System.Drawing.Point(108, 55);
            this.comboBox_method.Name = "comboBox_method";
            this.comboBox_method.Size = new System.Drawing.Size(164, 21);
            this.comboBox_method.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(2, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Correction Method:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_fixed_file
            // 
            this.label_fixed_file.Location = new System.Drawing.Point(12, 209);
            this.label_fixed_file.Name = "label_fixed_file";
            this.label_fixed_file.Size = new System.Drawing.Size(108, 20);
            this.label_fixed_file.TabIndex = 121;
            this.label_fixed_file.Text = "Fixed Point Text File:";
            this.label_fixed_file.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label_fixed_file.Click += new System.EventHandler(this.label_fixed_file_Click);
            // 
            // button_fixed
            // 
            this.button_fixed.Location = new System.Drawing.Point(12, 232);
            this.button_fixed.Name = "button_fixed";
            this.button_fixed.Size = new System.Drawing.Size(246, 20);
            this.button_fixed.TabIndex = 120;
            this.button_fixed.Text = "?";
            this.button_fixed.Click += new System.EventHandler(this.button_fixed_Click);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(57, 13);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 20);
            this.label5.TabIndex = 136;
            this.label5.Text = "Filter:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBox_filter
            // 
            this.comboBox_filter.FormattingEnabled = true;
            this.comboBox_filter.Items.AddRange(new object[] {
            "None",
            "Hatch",
            "Weighted",
            "Mean"});
            this.comboBox_filter.Location = new System.Drawing.Point(108, 14);
            this.comboBox_filter.Name = "comboBox_filter";
            this.comboBox_filter.Size = new System.Drawing.Size(93, 21);
            this.comboBox_filter.TabIndex = 135;
            // 
            // checkBox_time_of_day
            // 
            this.checkBox_time_of_day.AutoSize = true;
            this.checkBox_time_of_day.Location = new System.Drawing.Point(10, 177);
            this.checkBox_time_of_day.Name = "checkBox_time_of_day";
            this.checkBox_time_of_day.Size = new System.Drawing.Size(107, 17);
            this.checkBox_time_of_day.TabIndex = 137;
            this.checkBox_time_of_day.Text = "Show time of day";
            this.checkBox_time_of_day.UseVisualStyleBackColor = true;
            // 
            // checkBox_debugdetail
            // 
            this.checkBox_debugdetail.AutoSize = true;
            this.checkBox_debugdetail.Location = new System.Drawing.Point(151, 177);
            this.checkBox_debugdetail.Name = "checkBox_debugdetail";
            this.checkBox_debugdetail.Size = new System.Drawing.Size(86, 17);
            this.checkBox_debugdetail.TabIndex = 138;
            this.checkBox_debugdetail.Text = "Debug detail";
            this.checkBox_debugdetail.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(-1, 99);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 139;
            this.label1.Text = "Elevation Mask:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ElevationMaskcomboBox1
            // 
            this.ElevationMaskcomboBox1.FormattingEnabled = true;
            this.ElevationMaskcomboBox1.Items.AddRange(new object[] {
            "0",
            "2",
            "5",
            "7",
            "10",
            "12",
            "15",
            "17",
            "20",
            "22",
            "25",
            "27",
            "30",
            "32",
            "35",
            "37",
            "40",
            "42",
            "45",
            "47",
            "50",
            "52",
            "55",
            "57",
            "60",
            "62",
            "65",
            "67",
            "70",
            "72",
            "75",
            "77",
            "80"});
            this.ElevationMaskcomboBox1.Location = new System.Drawing.Point(108, 95);
            this.ElevationMaskcomboBox1.Name = "ElevationMaskcomboBox1";
            this.ElevationMaskcomboBox1.Size = new System.Drawing.Size(107, 21);
            this.ElevationMaskcomboBox1.TabIndex = 140;
            this.ElevationMaskcomboBox1.SelectedIndexChanged += new System.EventHandler(this.ElevationMaskcomboBox1_SelectedIndexChanged);
            // 
            // checkBox_glonass_include
            // 
            this.checkBox_glonass_include.AutoSize = true;
            this.checkBox_glonass_include.Location = new System.Drawing.Point(151, 209);
            this.checkBox_glonass_include.Name = "checkBox_glonass_include";
            this.checkBox_glonass_include.Size = new System.Drawing.Size(102, 17);
            this.checkBox_glonass_include.TabIndex = 141;
            this.checkBox_glonass_include.Text = "Include Glonass";
            this.checkBox_glonass_include.UseVisualStyleBackColor = true;
            // 
            // options
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 287);
            this.Controls.Add(this.checkBox_glonass_include);
            this.Controls.Add(this.ElevationMaskcomboBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBox_debugdetail);
            this.Controls.Add(this.checkBox_time_of_day);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.comboBox_filter);
            this.Controls.Add(this.label_fixed_file);
            this.Controls.Add(this.button_fixed);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBox_method);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.button_ok);
            this.Name = "options";
            this.Text = "options";
            this.Load += new System.EventHandler(this.options_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_ok;
        private System.Windows.Forms.Button button_cancel;
        private System.Windows.Forms.ComboBox comboBox_method;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label_fixed_file;
        private System.Windows.Forms.Button button_fixed;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox comboBox_filter;
        private System.Windows.Forms.CheckBox checkBox_time_of_day;
        private System.Windows.Forms.CheckBox checkBox_debugdetail;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox ElevationMaskcomboBox1;
        private System.Windows.Forms.CheckBox checkBox_glonass_include;
    }
}
