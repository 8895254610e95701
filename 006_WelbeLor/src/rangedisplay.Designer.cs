namespace WelbeLor
{
    partial class rangedisplay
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
            this.comboBox_prn = new System.Windows.Forms.ComboBox();
            this.label_prn = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label_width = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label_height = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // comboBox_prn
            // 
            this.comboBox_prn.FormattingEnabled = true;
            this.comboBox_prn.Location = new System.Drawing.Point(35, 0);
            this.comboBox_prn.Name = "comboBox_prn";
            this.comboBox_prn.Size = new System.Drawing.Size(47, 21);
            this.comboBox_prn.TabIndex = 0;
            this.comboBox_prn.SelectedIndexChanged += new System.EventHandler(this.comboBox_prn_SelectedIndexChanged);
            // 
            // label_prn
            // 
            this.label_prn.AutoSize = true;
            this.label_prn.Location = new System.Drawing.Point(3, 3);
            this.label_prn.Name = "label_prn";
            this.label_prn.Size = new System.Drawing.Size(26, 13);
            this.label_prn.TabIndex = 1;
            this.label_prn.Text = "Sat:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(88, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Width (s):";
            // 
            // label_width
            // 
            this.label_width.AutoSize = true;
            this.label_width.Location = new System.Drawing.Point(146, 3);
            this.label_width.Name = "label_width";
            this.label_width.Size = new System.Drawing.Size(46, 13);
            this.label_width.TabIndex = 3;
            this.label_width.Text = "00000.0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(233, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Height (m):";
            // 
            // label_height
            // 
            this.label_height.AutoSize = true;
            this.label_height.Location = new System.Drawing.Point(297, 3);
            this.label_height.Name = "label_height";
            this.label_height.Size = new System.Drawing.Size(46, 13);
            this.label_height.TabIndex = 5;
            this.label_height.Text = "00000.0";
            // 
            // rangedisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(355, 347);
            this.Controls.Add(this.label_height);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label_width);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_prn);
            this.Controls.Add(this.comboBox_prn);
            this.Name = "rangedisplay";
            this.Text = "Satellite Range Time Plots";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.rangedisplay_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        System.Windows.Forms.ComboBox comboBox_prn;
        System.Windows.Forms.Label label_prn;
        System.Windows.Forms.Label label1;
        System.Windows.Forms.Label label_width;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.Label label_height;


    }
}
