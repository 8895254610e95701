namespace CartoTIFF
{
    partial class view_keys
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
            this.listBox_keys = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // listBox_keys
            // 
            this.listBox_keys.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox_keys.FormattingEnabled = true;
            this.listBox_keys.Location = new System.Drawing.Point(0, 1);
            this.listBox_keys.Name = "listBox_keys";
            this.listBox_keys.Size = new System.Drawing.Size(377, 602);
            this.listBox_keys.TabIndex = 0;
            // 
            // view_keys
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(375, 604);
            this.Controls.Add(this.listBox_keys);
            this.Name = "view_keys";
            this.Text = "GEOTIFF info in:-";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListBox listBox_keys;
    }
}
