namespace netDriverAPIClient
{
    partial class MainForm
    {
        private System.Windows.Forms.ProgressBar progressBar;

        private void InitializeComponent()
        {
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(10, 10);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(220, 20);
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(240, 40);
            this.Controls.Add(this.progressBar);
            this.Name = "MainForm";
            this.Text = "TSAPI";
            this.ResumeLayout(false);
        }
    }
}
