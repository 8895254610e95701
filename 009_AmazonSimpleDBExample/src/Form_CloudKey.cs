/*
 * Dialog that edits a named pair of access and secret keys. The constructor picks button images
 * from STORES.BITMAP, copies the incoming record into its own KR and collects the names of
 * existingKeys. OK refuses a name that matches any of those names; otherwise it writes the three
 * text boxes into KR and closes with DialogResult.OK, and the caller reads the result from KR.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CompLibX;

namespace GISRecorder2
{
    /// <summary>
    /// Dialog for entering a named pair of
    /// cloud access and secret keys
    /// </summary>
    public class Form_CloudKey : System.Windows.Forms.Form
    {
        private IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private SOL_O_RectButton BI_Cancel;
        private SOL_O_RectButton BI_OK;
        private System.Windows.Forms.Label label_Name;
        private System.Windows.Forms.TextBox textBox_Name;
        private System.Windows.Forms.TextBox textBox_Akey;
        private System.Windows.Forms.Label label_Akey;
        private System.Windows.Forms.TextBox textBox_Skey;
        private System.Windows.Forms.Label label_Skey;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.BI_Cancel = new CompLibX.SOL_O_RectButton();
            this.BI_OK = new CompLibX.SOL_O_RectButton();
            this.label_Name = new System.Windows.Forms.Label();
            this.textBox_Name = new System.Windows.Forms.TextBox();
            this.textBox_Akey = new System.Windows.Forms.TextBox();
            this.label_Akey = new System.Windows.Forms.Label();
            this.textBox_Skey = new System.Windows.Forms.TextBox();
            this.label_Skey = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // BI_Cancel
            // 
            this.BI_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BI_Cancel.Arrow = CompLibX.SOL_arrowpos.none;
            this.BI_Cancel.BackColor = System.Drawing.Color.White;
            this.BI_Cancel.butTag = null;
            this.BI_Cancel.ButtonFunction = 0;
            this.BI_Cancel.ButtonID = -1;
            this.BI_Cancel.ClickInterval = 80;
            this.BI_Cancel.ContentAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.BI_Cancel.ContentMargin = ((byte)(3));
            this.BI_Cancel.Edges_Horiz = true;
            this.BI_Cancel.Edges_Vert = true;
            this.BI_Cancel.ForeColor = System.Drawing.Color.Black;
            this.BI_Cancel.icon = null;
            this.BI_Cancel.image = null;
            this.BI_Cancel.imageMaskColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.BI_Cancel.Location = new System.Drawing.Point(213, 140);
            this.BI_Cancel.Name = "BI_Cancel";
            this.BI_Cancel.Pushed = false;
            this.BI_Cancel.RespondGroupChange = true;
            this.BI_Cancel.SculptBold = false;
            this.BI_Cancel.Sculpted = true;
            this.BI_Cancel.SculptLength = 10;
            this.BI_Cancel.ShowFocus = false;
            this.BI_Cancel.Size = new System.Drawing.Size(40, 40);
            this.BI_Cancel.TabIndex = 30;
            this.BI_Cancel.Tag = "SOL_OBUTTON";
            this.BI_Cancel.TextCentre = false;
            this.BI_Cancel.Click += new System.EventHandler(this.BI_Cancel_Click);
            // 
            // BI_OK
            // 
            this.BI_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BI_OK.Arrow = CompLibX.SOL_arrowpos.none;
            this.BI_OK.BackColor = System.Drawing.Color.White;
            this.BI_OK.butTag = null;
            this.BI_OK.ButtonFunction = 0;
            this.BI_OK.ButtonID = -1;
            this.BI_OK.ClickInterval = 80;
            this.BI_OK.ContentAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.BI_OK.ContentMargin = ((byte)(3));
            this.BI_OK.Edges_Horiz = true;
            this.BI_OK.Edges_Vert = true;
            this.BI_OK.ForeColor = System.Drawing.Color.Black;
            this.BI_OK.icon = null;
            this.BI_OK.image = null;
            this.BI_OK.imageMaskColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.BI_OK.Location = new System.Drawing.Point(257, 140);
            this.BI_OK.Name = "BI_OK";
            this.BI_OK.Pushed = false;
            this.BI_OK.RespondGroupChange = true;
            this.BI_OK.SculptBold = false;
            this.BI_OK.Sculpted = true;
            this.BI_OK.SculptLength = 10;
            this.BI_OK.ShowFocus = false;
            this.BI_OK.Size = new System.Drawing.Size(40, 40);
            this.BI_OK.TabIndex = 31;
            this.BI_OK.Tag = "SOL_OBUTTON";
            this.BI_OK.TextCentre = false;
            this.BI_OK.Click += new System.EventHandler(this.BI_OK_Click);
            // 
            // label_Name
            // 
            this.label_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Name.Location = new System.Drawing.Point(4, 4);
            this.label_Name.Name = "label_Name";
            this.label_Name.Size = new System.Drawing.Size(208, 18);
            this.label_Name.TabIndex = 41;
            this.label_Name.Text = "Name";
            // 
            // textBox_Name
            // 
            this.textBox_Name.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Name.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox_Name.Location = new System.Drawing.Point(10, 22);
            this.textBox_Name.Name = "textBox_Name";
            this.textBox_Name.Size = new System.Drawing.Size(285, 26);
            this.textBox_Name.TabIndex = 33;
            this.textBox_Name.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            // 
            // textBox_Akey
            // 
            this.textBox_Akey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Akey.Location = new System.Drawing.Point(10, 71);
            this.textBox_Akey.Name = "textBox_Akey";
            this.textBox_Akey.Size = new System.Drawing.Size(285, 20);
            this.textBox_Akey.TabIndex = 35;
            this.textBox_Akey.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            // 
            // label_Akey
            // 
            this.label_Akey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Akey.Location = new System.Drawing.Point(4, 53);
            this.label_Akey.Name = "label_Akey";
            this.label_Akey.Size = new System.Drawing.Size(208, 18);
            this.label_Akey.TabIndex = 40;
            this.label_Akey.Text = "Access key";
            // 
            // textBox_Skey
            // 
            this.textBox_Skey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_Skey.Location = new System.Drawing.Point(10, 115);
            this.textBox_Skey.Name = "textBox_Skey";
            this.textBox_Skey.Size = new System.Drawing.Size(285, 20);
            this.textBox_Skey.TabIndex = 38;
            this.textBox_Skey.GotFocus += new System.EventHandler(this.TextBox_GotFocus);
            // 
            // label_Skey
            // 
            this.label_Skey.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label_Skey.Location = new System.Drawing.Point(4, 97);
            this.label_Skey.Name = "label_Skey";
            this.label_Skey.Size = new System.Drawing.Size(208, 18);
            this.label_Skey.TabIndex = 39;
            this.label_Skey.Text = "Secret key";
            // 
            // Form_CloudKey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(305, 195);
            this.ControlBox = false;
            this.Controls.Add(this.textBox_Skey);
            this.Controls.Add(this.label_Skey);
            this.Controls.Add(this.textBox_Akey);
            this.Controls.Add(this.label_Akey);
            this.Controls.Add(this.textBox_Name);
            this.Controls.Add(this.label_Name);
            this.Controls.Add(this.BI_Cancel);
            this.Controls.Add(this.BI_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "Form_CloudKey";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cloud Key";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Windows Form Designer generated code


        /// <summary>
        /// The form's own record: the caller's inKR is passed to Update rather than kept, and the
        /// edited values are read back from here after OK.
        /// </summary>
        public KeyRecord KR = new KeyRecord();
        private List<string> currentnames = new List<string>();

        public Form_CloudKey(KeyRecord inKR, List<KeyRecord> existingKeys)
        {
            InitializeComponent();
            // The lo_ pair is used at the designer's 40-pixel button height; the hi_ pair is used
            // only when the buttons are taller than 76 pixels at this point.
            if (BI_OK.Height > 76)
            {
                BI_Cancel.image = STORES.BITMAP.GetBitmap("hi_Cancel");
                BI_OK.image = STORES.BITMAP.GetBitmap("hi_OK");
            }
            else
            {
                BI_Cancel.image = STORES.BITMAP.GetBitmap("lo_Cancel");
                BI_OK.image = STORES.BITMAP.GetBitmap("lo_OK");
            }
            //
            if (inKR != null)
                KR.Update(inKR);
            if (existingKeys != null)
                foreach (KeyRecord oneKR in existingKeys)
                {
                    currentnames.Add(oneKR.KeyName);
                }
            textBox_Name.Text = KR.KeyName;
            textBox_Akey.Text = KR.AWSAccessKey;
            textBox_Skey.Text = KR.AWSSecretKey;
        }

        private void BI_Cancel_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.Cancel;
        }

        private void BI_OK_Click(object sender, System.EventArgs e)
        {
            bool nameexists = false;
            // Checks the typed name against every name in existingKeys, so a caller that passes
            // none (Edit) lets a record keep its own name.
            foreach (string one in currentnames)
                if (!nameexists)
                {
                    if (new KeyRecord(textBox_Name.Text, "", "").MatchingName(one))
                        nameexists = true;
                }
            if (nameexists)
            {
                MessageBox.Show("This name already exists, please use a unique name");
                // Returning here keeps the dialog open and KR unchanged, so the user can correct
                // the name.
                return;
            }
            KR.Update(textBox_Name.Text, textBox_Akey.Text, textBox_Skey.Text);
            DialogResult = DialogResult.OK;
        }

        private void TextBox_GotFocus(object sender, System.EventArgs e)
        {
        }

    }
}
