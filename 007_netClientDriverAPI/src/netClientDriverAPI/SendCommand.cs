/*
 * Sends the command typed in the combo box through DRVAPI.SendCommand and appends each response to
 * a read-only text box. After the first send, up to ten empty follow-up sends with a shorter
 * timeout collect further output. Each sent text is added to the combo list so it can be picked
 * again. A Form1 status dialog stays open for the whole exchange.
 */
namespace netClientDriverAPI {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
using netDriverAPIClient;


    public class SendCommand : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ComboBox SendCombo;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox ResponseTextBox;
        private System.Windows.Forms.Label label2;

        public SendCommand() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if (components != null) {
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
        private void InitializeComponent() {
            this.SendCombo = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ResponseTextBox = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // SendCombo
            // 
            this.SendCombo.FormattingEnabled = true;
            this.SendCombo.Location = new System.Drawing.Point(12, 32);
            this.SendCombo.Name = "SendCombo";
            this.SendCombo.Size = new System.Drawing.Size(175, 21);
            this.SendCombo.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(193, 32);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(46, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Send";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 60);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Response:";
            // 
            // ResponseTextBox
            // 
            this.ResponseTextBox.Location = new System.Drawing.Point(16, 76);
            this.ResponseTextBox.Name = "ResponseTextBox";
            this.ResponseTextBox.ReadOnly = true;
            this.ResponseTextBox.Size = new System.Drawing.Size(212, 179);
            this.ResponseTextBox.TabIndex = 3;
            this.ResponseTextBox.Text = "";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(101, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Command To Send:";
            // 
            // SendCommand
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(240, 267);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ResponseTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.SendCombo);
            this.Name = "SendCommand";
            this.Text = "SendCommand";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void button1_Click(object sender, System.EventArgs e) {
            STATUS_CALLBACK callback = Form1.StartStatusDialog();
            string response = "";
            ResponseTextBox.Text += "Sending: " + SendCombo.Text + "\r\n";
            // The first call passes a 2000 ms timeout and true; the follow-ups send "" with 500 ms
            // and false.
            ErrorID status = DRVAPI.SendCommand(SendCombo.Text, ref response, 2000, true, callback);
            ResponseTextBox.Text += response;
            int count = 0;
            // count++ runs only if the status is OK. All ten follow-ups succeeding ends with count
            // 11, a failed first send leaves it 0, and a failure on follow-up k leaves it at k.
            while ((status == ErrorID.ERR_OK) && (count++ < 10)) {
                response = "";
                status = DRVAPI.SendCommand("", ref response, 500, false, callback);
                ResponseTextBox.Text += response;
            }
            ResponseTextBox.Text += "cnt = " + count + " err:" + status;

            // Added on every send, so repeating a command adds it to the list again.
            SendCombo.Items.Add(SendCombo.Text);
            callback = Form1.CloseStatusDialog();

        }
    }
}
