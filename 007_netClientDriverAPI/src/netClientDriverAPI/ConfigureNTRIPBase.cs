/*
 * Fills a mountpoint picker from the driver's list of network bases and shows read-only details
 * for the selected mountpoint. On Select it stores that mountpoint as the current base. The
 * constructor builds the controls and then calls Populate, which loads the combo with the base
 * list and the current base name. Each selection change goes through PopulateBaseInfo, which asks
 * the driver about the named mountpoint and copies every returned field into a disabled text box
 * or the checkbox. Both buttons close the form through their DialogResult values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace netClientDriverAPI
{
    public class ConfigureNTRIPBase : System.Windows.Forms.Form
    {

        #region Private Member Variables
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button Cancel_button;
        private System.Windows.Forms.Button OK_button;
        private System.Windows.Forms.TextBox Format_edit;
        private System.Windows.Forms.Label Format_label;
        private System.Windows.Forms.TextBox ShortID_edit;
        private System.Windows.Forms.Label ShortID_label;
        private System.Windows.Forms.TextBox Identifier_edit;
        private System.Windows.Forms.Label Identifier_label;
        private System.Windows.Forms.ComboBox Mountpoint_comboBox;
        private System.Windows.Forms.Label Mountpoint_label;
        private System.Windows.Forms.TextBox Type_edit;
        private System.Windows.Forms.Label Type_label;
        private System.Windows.Forms.TextBox Position_edit;
        private System.Windows.Forms.Label Position_label;
        private System.Windows.Forms.TextBox Misc_edit;
        private System.Windows.Forms.Label Misc_label;
        private System.Windows.Forms.CheckBox SendRover_toggle;
        #endregion

        /// <summary>
        /// Public Constructor.
        /// </summary>
        public ConfigureNTRIPBase()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Populate needs the combo that InitializeComponent creates, so it must run after it.
            // If loading the combo changes its selection, the SelectedIndexChanged handler fills
            // the detail fields as well.
            Populate();
        }

        private void Populate()
        {
            // Both driver calls fill strings passed by reference, and LoadCombo gets the combo by
            // reference together with the current mountpoint name.
            string mountpoints = String.Empty;
            DRVAPI.GetRTKNetworkBases(ref mountpoints);

            string currentMountpoint = String.Empty;
            DRVAPI.GetCurrentRTKNetworkBase(ref currentMountpoint);

            Utilities.LoadCombo(mountpoints, ref Mountpoint_comboBox, currentMountpoint);
        }

        private void PopulateBaseInfo()
        {
            string identifier = String.Empty;
            string shortID = String.Empty;
            string typeString = String.Empty;
            string format = String.Empty;
            string position = String.Empty;
            string misc = String.Empty;
            bool sendRover = false;

            // The lookup uses the combo's Text rather than its index, so a typed or empty name is
            // passed as is. When the call does not return ERR_OK, no control is touched and the
            // fields keep the previous mountpoint's values.
            if (ErrorID.ERR_OK == DRVAPI.GetNTRIPBaseInformation(Mountpoint_comboBox.Text, ref identifier, ref shortID,
                                                                        ref typeString, ref format, ref position,
                                                                        ref misc, ref sendRover))
            {
                Identifier_edit.Text = identifier;
                ShortID_edit.Text = shortID;
                Type_edit.Text = typeString;
                Format_edit.Text = format;
                Position_edit.Text = position;
                Misc_edit.Text = misc;
                SendRover_toggle.Checked = sendRover;
            }
        }

        private void Mountpoint_comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            PopulateBaseInfo();
        }

        private void OK_button_Click(object sender, System.EventArgs e)
        {
            // The Select button also carries DialogResult.OK, so the form closes once this handler
            // returns.
            DRVAPI.SetCurrentRTKNetworkBase(Mountpoint_comboBox.Text);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit Dispose, and the base call runs
            // in either case.
            if( disposing )
            {
                if (components != null) 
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
            this.Cancel_button = new System.Windows.Forms.Button();
            this.OK_button = new System.Windows.Forms.Button();	
            this.Format_edit = new System.Windows.Forms.TextBox();
            this.Format_label = new System.Windows.Forms.Label();
            this.ShortID_edit = new System.Windows.Forms.TextBox();
            this.ShortID_label = new System.Windows.Forms.Label();
            this.Identifier_edit = new System.Windows.Forms.TextBox();
            this.Identifier_label = new System.Windows.Forms.Label();
            this.Mountpoint_comboBox = new System.Windows.Forms.ComboBox();
            this.Mountpoint_label = new System.Windows.Forms.Label();
            this.Type_edit = new System.Windows.Forms.TextBox();
            this.Type_label = new System.Windows.Forms.Label();
            this.Position_edit = new System.Windows.Forms.TextBox();
            this.Position_label = new System.Windows.Forms.Label();
            this.Misc_edit = new System.Windows.Forms.TextBox();
            this.Misc_label = new System.Windows.Forms.Label();
            this.SendRover_toggle = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            /* 
            * Cancel_button
            * 
            */
            this.Cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Location = new System.Drawing.Point(140, 230);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new System.Drawing.Size(80, 20);
            this.Cancel_button.TabIndex = 108;
            this.Cancel_button.Text = "Exit";
            /* 
            * OK_button
            * 
            */
            this.OK_button.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.OK_button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_button.Location = new System.Drawing.Point(10, 230);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new System.Drawing.Size(80, 20);
            this.OK_button.TabIndex = 107;
            this.OK_button.Text = "Select";
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            /* 
            * Format_edit
            * 
            */
            this.Format_edit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.Format_edit.Enabled = false;
            this.Format_edit.Location = new System.Drawing.Point(110, 129);
            this.Format_edit.Name = "Format_edit";
            this.Format_edit.Size = new System.Drawing.Size(110, 21);
            this.Format_edit.TabIndex = 103;
            /* 
            * Format_label
            * 
            */
            this.Format_label.Location = new System.Drawing.Point(5, 130);
            this.Format_label.Name = "Format_label";
            this.Format_label.Size = new System.Drawing.Size(100, 20);
            this.Format_label.Text = "Format:";
            /* 
            * ShortID_edit
            * 
            */
            this.ShortID_edit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.ShortID_edit.Enabled = false;
            this.ShortID_edit.Location = new System.Drawing.Point(110, 79);
            this.ShortID_edit.Name = "ShortID_edit";
            this.ShortID_edit.Size = new System.Drawing.Size(110, 21);
            this.ShortID_edit.TabIndex = 101;
            /* 
            * ShortID_label
            * 
            */
            this.ShortID_label.Location = new System.Drawing.Point(5, 80);
            this.ShortID_label.Name = "ShortID_label";
            this.ShortID_label.Size = new System.Drawing.Size(100, 20);
            this.ShortID_label.Text = "Short ID:";
            /* 
            * Identifier_edit
            * 
            */
            this.Identifier_edit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.Identifier_edit.Enabled = false;
            this.Identifier_edit.Location = new System.Drawing.Point(110, 54);
            this.Identifier_edit.Name = "Identifier_edit";
            this.Identifier_edit.Size = new System.Drawing.Size(110, 21);
            this.Identifier_edit.TabIndex = 100;
            /* 
            * Identifier_label
            * 
            */
            this.Identifier_label.Location = new System.Drawing.Point(5, 55);
            this.Identifier_label.Name = "Identifier_label";
            this.Identifier_label.Size = new System.Drawing.Size(100, 20);
            this.Identifier_label.Text = "Identifier:";
            /* 
            * Mountpoint_comboBox
            * 
            */
            this.Mountpoint_comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.Mountpoint_comboBox.Location = new System.Drawing.Point(110, 4);
            this.Mountpoint_comboBox.Name = "Mountpoint_comboBox";
            this.Mountpoint_comboBox.Size = new System.Drawing.Size(110, 22);
            this.Mountpoint_comboBox.TabIndex = 99;
            this.Mountpoint_comboBox.SelectedIndexChanged += new System.EventHandler(this.Mountpoint_comboBox_SelectedIndexChanged);
            /* 
            * Mountpoint_label
            * 
            */
            this.Mountpoint_label.Location = new System.Drawing.Point(5, 5);
            this.Mountpoint_label.Name = "Mountpoint_label";
            this.Mountpoint_label.Size = new System.Drawing.Size(100, 20);
            this.Mountpoint_label.Text = "Mountpoint:";
            /* 
            * Type_edit
            * 
            */
            this.Type_edit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.Type_edit.Enabled = false;
            this.Type_edit.Location = new System.Drawing.Point(110, 104);
            this.Type_edit.Name = "Type_edit";
            this.Type_edit.Size = new System.Drawing.Size(110, 21);
            this.Type_edit.TabIndex = 102;
            /* 
            * Type_label
            * 
            */
            this.Type_label.Location = new System.Drawing.Point(5, 105);
            this.Type_label.Name = "Type_label";
            this.Type_label.Size = new System.Drawing.Size(100, 20);
            this.Type_label.Text = "Type:";
            /* 
            * Position_edit
            * 
            */
            this.Position_edit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.Position_edit.Enabled = false;
            this.Position_edit.Location = new System.Drawing.Point(110, 154);
            this.Position_edit.Name = "Position_edit";
            this.Position_edit.Size = new System.Drawing.Size(110, 21);
            this.Position_edit.TabIndex = 104;
            /* 
            * Position_label
            * 
            */
            this.Position_label.Location = new System.Drawing.Point(5, 155);
            this.Position_label.Name = "Position_label";
            this.Position_label.Size = new System.Drawing.Size(100, 20);
            this.Position_label.Text = "Position:";
            /* 
            * Misc_edit
            * 
            */
            this.Misc_edit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.Misc_edit.Enabled = false;
            this.Misc_edit.Location = new System.Drawing.Point(110, 179);
            this.Misc_edit.Name = "Misc_edit";
            this.Misc_edit.Size = new System.Drawing.Size(110, 21);
            this.Misc_edit.TabIndex = 105;
            /* 
            * Misc_label
            * 
            */
            this.Misc_label.Location = new System.Drawing.Point(5, 180);
            this.Misc_label.Name = "Misc_label";
            this.Misc_label.Size = new System.Drawing.Size(100, 20);
            this.Misc_label.Text = "Misc:";
            /* 
            * SendRover_toggle
            * 
            */
            this.SendRover_toggle.Enabled = false;
            this.SendRover_toggle.Location = new System.Drawing.Point(5, 205);
            this.SendRover_toggle.Name = "SendRover_toggle";
            this.SendRover_toggle.Size = new System.Drawing.Size(215, 20);
            this.SendRover_toggle.TabIndex = 106;
            this.SendRover_toggle.Text = "Send Rover Position To Network";
            /* 
            * ConfigureNTRIPBase
            * 
            */
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.SendRover_toggle);
            this.Controls.Add(this.Misc_edit);
            this.Controls.Add(this.Misc_label);
            this.Controls.Add(this.Position_edit);
            this.Controls.Add(this.Position_label);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.Format_edit);
            this.Controls.Add(this.Format_label);
            this.Controls.Add(this.ShortID_edit);
            this.Controls.Add(this.ShortID_label);
            this.Controls.Add(this.Identifier_edit);
            this.Controls.Add(this.Identifier_label);
            this.Controls.Add(this.Mountpoint_comboBox);
            this.Controls.Add(this.Mountpoint_label);
            this.Controls.Add(this.Type_edit);
            this.Controls.Add(this.Type_label);
            this.Menu = this.mainMenu1;
            this.Name = "ConfigureNTRIPBase";
            this.Text = "ConfigureNTRIPBase";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
