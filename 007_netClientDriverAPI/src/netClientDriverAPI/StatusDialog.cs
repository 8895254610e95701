/*
 * Shows a progress dialog that a long-running caller drives through UpdateStatus. Each call
 * updates the bar and the text, then pumps pending window messages so that a Cancel click can be
 * handled. The call returns 1 once Cancel has been clicked and 0 otherwise. The cancel flag is
 * never reset, so every call after a cancel returns 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace netClientDriverAPI
{
	/// <summary>
	/// Summary description for StatusDialog.
	/// </summary>
	public class StatusDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ProgressBar Status_progressbar;
		private System.Windows.Forms.Button Cancel_button;
		private System.Windows.Forms.Label Status_text;
		/// <summary>
		/// Set by Cancel_button_Click and read by UpdateStatus. It stays true for the life of the
		/// form.
		/// </summary>
		private bool m_has_cancelled = false;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.Status_progressbar = new System.Windows.Forms.ProgressBar();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.Status_text = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Status_progressbar
            // 
            this.Status_progressbar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Status_progressbar.Location = new System.Drawing.Point(30, 80);
            this.Status_progressbar.Name = "Status_progressbar";
            this.Status_progressbar.Size = new System.Drawing.Size(180, 20);
            // 
            // Cancel_button
            // 
            this.Cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel_button.Location = new System.Drawing.Point(80, 120);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new System.Drawing.Size(80, 20);
            this.Cancel_button.TabIndex = 2;
            this.Cancel_button.Text = "Cancel";
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // Status_text
            // 
            this.Status_text.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Status_text.Location = new System.Drawing.Point(30, 30);
            this.Status_text.Name = "Status_text";
            this.Status_text.Size = new System.Drawing.Size(180, 40);
            // 
            // StatusDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.ControlBox = false;
            this.Controls.Add(this.Status_text);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.Status_progressbar);
            this.MinimizeBox = false;
            this.Name = "StatusDialog";
            this.Text = "Status";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.StatusDialog_Load);
            this.ResumeLayout(false);

        }
		#endregion
		public StatusDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void StatusDialog_Load(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// The bar keeps its default 0 to 100 range. A percent outside that range makes the Value
		/// assignment throw ArgumentOutOfRangeException. For example, 50 with "Sending" moves the
		/// bar halfway and returns 0 unless Cancel was clicked.
		/// </summary>
		public int UpdateStatus(int percent, string text)
		{
			if (Status_progressbar.Value != percent)
			{
				Status_progressbar.Value = percent;
			}
			
			if (Status_text.Text != text)
			{
				Status_text.Text = text;
			}

			// flush the win32 message queue ...
			System.Windows.Forms.Application.DoEvents();

			// return the cancel function...
			if ( m_has_cancelled )
			{
				// The Cancel click is only processed while DoEvents pumps messages. A caller that
				// blocks the UI thread between calls sees the cancel only on its next call.
				return 1;
			}

			return 0;
		}

		private void Cancel_button_Click(object sender, System.EventArgs e)
		{
			m_has_cancelled = true;
		}
	}
}
