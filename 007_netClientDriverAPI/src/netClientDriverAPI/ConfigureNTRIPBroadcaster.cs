/*
 * Dialog for picking, adding, renaming and deleting NTRIP casters and editing the host, port and
 * credentials of the selected one; all of this state lives in DRVAPI, not in the form. Populate
 * fills the name combo from DRVAPI's comma-separated list and selects DRVAPI's current caster.
 * That selection raises SelectedIndexChanged, whose handler makes the name current in DRVAPI and
 * copies its settings into the text boxes. Add, Edit and Delete change the list in DRVAPI and then
 * call Populate again. OK writes the boxes back and downloads the caster's bases behind a status
 * dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using netDriverAPIClient;

namespace netClientDriverAPI
{
    /// <summary>
    /// Summary description for ConfigureNTRIPBroadcaster.
    /// </summary>
    public class ConfigureNTRIPBroadcaster : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button Cancel_button;
        private System.Windows.Forms.Button OK_button;
        private System.Windows.Forms.TextBox Password_edit;
        private System.Windows.Forms.Label Password_label;
        private System.Windows.Forms.TextBox HostPort_edit;
        private System.Windows.Forms.Label HostPort_label;
        private System.Windows.Forms.TextBox HostNameIP_edit;
        private System.Windows.Forms.Label HostNameIP_label;
        private System.Windows.Forms.ComboBox Name_comboBox;
        private System.Windows.Forms.Label Name_label;
        private System.Windows.Forms.TextBox Username_edit;
        private System.Windows.Forms.Label Username_label;
        private System.Windows.Forms.Button Add_button;
        private System.Windows.Forms.Button Edit_button;
        private System.Windows.Forms.Button Delete_button;

        /// <summary>
        /// components is never assigned in this form's InitializeComponent, so the null check is
        /// what lets disposal go on to the base form.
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

        /// <summary>
        /// OK and Cancel carry DialogResult values, so a modally shown form closes after their
        /// Click handlers return. Tab order runs name, host, port, username, password, OK, Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.OK_button = new System.Windows.Forms.Button();
            this.Password_edit = new System.Windows.Forms.TextBox();
            this.Password_label = new System.Windows.Forms.Label();
            this.HostPort_edit = new System.Windows.Forms.TextBox();
            this.HostPort_label = new System.Windows.Forms.Label();
            this.HostNameIP_edit = new System.Windows.Forms.TextBox();
            this.HostNameIP_label = new System.Windows.Forms.Label();
            this.Name_comboBox = new System.Windows.Forms.ComboBox();
            this.Name_label = new System.Windows.Forms.Label();
            this.Username_edit = new System.Windows.Forms.TextBox();
            this.Username_label = new System.Windows.Forms.Label();
            this.Add_button = new System.Windows.Forms.Button();
            this.Edit_button = new System.Windows.Forms.Button();
            this.Delete_button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Cancel_button
            // 
            this.Cancel_button.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel_button.Location = new System.Drawing.Point(140, 155);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new System.Drawing.Size(80, 20);
            this.Cancel_button.TabIndex = 93;
            this.Cancel_button.Text = "Cancel";
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // OK_button
            // 
            this.OK_button.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.OK_button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK_button.Location = new System.Drawing.Point(10, 155);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new System.Drawing.Size(80, 20);
            this.OK_button.TabIndex = 92;
            this.OK_button.Text = "OK";
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // Password_edit
            // 
            this.Password_edit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Password_edit.Location = new System.Drawing.Point(110, 129);
            this.Password_edit.Name = "Password_edit";
            this.Password_edit.Size = new System.Drawing.Size(110, 21);
            this.Password_edit.TabIndex = 91;
            // 
            // Password_label
            // 
            this.Password_label.Location = new System.Drawing.Point(5, 130);
            this.Password_label.Name = "Password_label";
            this.Password_label.Size = new System.Drawing.Size(100, 20);
            this.Password_label.Text = "Password:";
            // 
            // HostPort_edit
            // 
            this.HostPort_edit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.HostPort_edit.Location = new System.Drawing.Point(110, 79);
            this.HostPort_edit.Name = "HostPort_edit";
            this.HostPort_edit.Size = new System.Drawing.Size(110, 21);
            this.HostPort_edit.TabIndex = 89;
            // 
            // HostPort_label
            // 
            this.HostPort_label.Location = new System.Drawing.Point(5, 80);
            this.HostPort_label.Name = "HostPort_label";
            this.HostPort_label.Size = new System.Drawing.Size(100, 20);
            this.HostPort_label.Text = "Host Port:";
            // 
            // HostNameIP_edit
            // 
            this.HostNameIP_edit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.HostNameIP_edit.Location = new System.Drawing.Point(110, 54);
            this.HostNameIP_edit.Name = "HostNameIP_edit";
            this.HostNameIP_edit.Size = new System.Drawing.Size(110, 21);
            this.HostNameIP_edit.TabIndex = 88;
            // 
            // HostNameIP_label
            // 
            this.HostNameIP_label.Location = new System.Drawing.Point(5, 55);
            this.HostNameIP_label.Name = "HostNameIP_label";
            this.HostNameIP_label.Size = new System.Drawing.Size(100, 20);
            this.HostNameIP_label.Text = "Host Name/IP:";
            // 
            // Name_comboBox
            // 
            this.Name_comboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Name_comboBox.Location = new System.Drawing.Point(110, 4);
            this.Name_comboBox.Name = "Name_comboBox";
            this.Name_comboBox.Size = new System.Drawing.Size(110, 22);
            this.Name_comboBox.TabIndex = 87;
            this.Name_comboBox.SelectedIndexChanged+=new EventHandler(Name_comboBox_SelectedIndexChanged);
            // 
            // Name_label
            // 
            this.Name_label.Location = new System.Drawing.Point(5, 5);
            this.Name_label.Name = "Name_label";
            this.Name_label.Size = new System.Drawing.Size(100, 20);
            this.Name_label.Text = "Name:";
            // 
            // Username_edit
            // 
            this.Username_edit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Username_edit.Location = new System.Drawing.Point(110, 104);
            this.Username_edit.Name = "Username_edit";
            this.Username_edit.Size = new System.Drawing.Size(110, 21);
            this.Username_edit.TabIndex = 90;
            // 
            // Username_label
            // 
            this.Username_label.Location = new System.Drawing.Point(5, 105);
            this.Username_label.Name = "Username_label";
            this.Username_label.Size = new System.Drawing.Size(100, 20);
            this.Username_label.Text = "Username:";
            // 
            // Add_button
            // 
            this.Add_button.Location = new System.Drawing.Point(15, 30);
            this.Add_button.Name = "Add_button";
            this.Add_button.Size = new System.Drawing.Size(60, 20);
            this.Add_button.TabIndex = 99;
            this.Add_button.Text = "Add";
            this.Add_button.Click += new System.EventHandler(Add_button_Click);
            // 
            // Edit_button
            // 
            this.Edit_button.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Edit_button.Location = new System.Drawing.Point(85, 30);
            this.Edit_button.Name = "Edit_button";
            this.Edit_button.Size = new System.Drawing.Size(60, 20);
            this.Edit_button.TabIndex = 100;
            this.Edit_button.Text = "Edit";
            this.Edit_button.Click += new EventHandler(Edit_button_Click);
            // 
            // Delete_button
            // 
            this.Delete_button.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.Delete_button.Location = new System.Drawing.Point(155, 30);
            this.Delete_button.Name = "Delete_button";
            this.Delete_button.Size = new System.Drawing.Size(60, 20);
            this.Delete_button.TabIndex = 101;
            this.Delete_button.Text = "Delete";
            this.Delete_button.Click += new EventHandler(Delete_button_Click);
            // 
            // ConfigureNTRIPBroadcaster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode =  System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.Delete_button);
            this.Controls.Add(this.Edit_button);
            this.Controls.Add(this.Add_button);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.Password_edit);
            this.Controls.Add(this.Password_label);
            this.Controls.Add(this.HostPort_edit);
            this.Controls.Add(this.HostPort_label);
            this.Controls.Add(this.HostNameIP_edit);
            this.Controls.Add(this.HostNameIP_label);
            this.Controls.Add(this.Name_comboBox);
            this.Controls.Add(this.Name_label);
            this.Controls.Add(this.Username_edit);
            this.Controls.Add(this.Username_label);
            this.Menu = this.mainMenu1;
            this.Name = "ConfigureNTRIPBroadcaster";
            this.Text = "Configure NTRIP Broadcaster";
            this.ResumeLayout(false);
        }

        public ConfigureNTRIPBroadcaster()
        {
            InitializeComponent();
            
            // Must follow InitializeComponent, because LoadCombo needs Name_comboBox and its
            // SelectedIndexChanged handler in place for the text boxes to be filled.
            Populate();
        }

        private void Populate()        
        {
            string broadcasters = "";
            DRVAPI.GetNTRIPCasters(ref broadcasters);
            string broadcaster = "";
            DRVAPI.GetNTRIPCaster(ref broadcaster);
            // Setting SelectedIndex inside LoadCombo fires Name_comboBox_SelectedIndexChanged. If
            // DRVAPI reports no casters, nothing is selected and the text boxes keep their old
            // contents.
            Utilities.LoadCombo(broadcasters, ref Name_comboBox, broadcaster);
        }

        private void PopulateBroadcasterInfo()
        {
            string host = "";
            string port = "";
            // Reads whichever caster DRVAPI currently treats as selected; the only caller runs
            // right after SetNTRIPCaster.
            DRVAPI.GetNTRIPCasterHostAndPort(ref host, ref port);
            string username = "";
            string password = "";
            DRVAPI.GetNTRIPCasterUserNameAndPassword(ref username, ref password);
            
            this.HostNameIP_edit.Text = host;
            this.HostPort_edit.Text = port;
            this.Username_edit.Text = username;
            this.Password_edit.Text = password;
        }
        private void Cancel_button_Click(object sender, System.EventArgs e)
        {
            // reload currently saved bases
            DRVAPI.LoadRTKNetworkBasesFromFile();
        }

        /// <summary>
        /// Saves the edits against the current caster before the download so the download uses
        /// them; the dialog closes afterwards whatever the result.
        /// </summary>
        private void OK_button_Click(object sender, System.EventArgs e)
        {
            DRVAPI.SetNTRIPCasterHostAndPort(this.HostNameIP_edit.Text, this.HostPort_edit.Text);
            DRVAPI.SetNTRIPCasterUserNameAndPassword(this.Username_edit.Text, this.Password_edit.Text);
            STATUS_CALLBACK callback = Form1.StartStatusDialog();
            ErrorID err = DRVAPI.DownloadBasesFromNTRIPCaster(callback);
            callback = Form1.CloseStatusDialog();

            if (err == ErrorID.ERR_OK) {
                MessageBox.Show("NTRIP bases successfully downloaded.\n");
            }
            else
            {
                ReportErrors.Show("Failed to download NTRIP bases.\n");
            }
        }

        private void Name_comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Keeps DRVAPI's current caster in step with the combo, which the host, credential and
            // rename calls rely on since they take no caster name.
            DRVAPI.SetNTRIPCaster(this.Name_comboBox.Text);
            this.PopulateBroadcasterInfo();
        }

        private void Add_button_Click(object sender, EventArgs e)
        {
            PromptWithEdit prompt = new PromptWithEdit();
            prompt.Populate("Add NTRIP Broadcaster", "Enter NTRIP Broadcaster name:", this.Name_comboBox.Text);
            if (DialogResult.OK != prompt.ShowDialog())
            {
                return;
            }
            String newName = prompt.GetUserEntry();

            // get current settings
            String hostNameIP = "";
            String hostPort = "";
            String username = "";
            String password = "";
            // Read before SetNTRIPCaster switches DRVAPI to the new name, so the new caster starts
            // as a copy of the previously selected one's settings.
            DRVAPI.GetNTRIPCasterHostAndPort(ref hostNameIP, ref hostPort);
            DRVAPI.GetNTRIPCasterUserNameAndPassword(ref username, ref password);

            // Add the new
            DRVAPI.AddNTRIPCaster(newName);
            // Making the new name current is what lets the following Set calls apply to it and
            // lets Populate reselect it.
            DRVAPI.SetNTRIPCaster(newName);
            DRVAPI.SetNTRIPCasterHostAndPort(hostNameIP, hostPort);
            DRVAPI.SetNTRIPCasterUserNameAndPassword(username, password);

            // Populate the list
            Populate();
        }

        private void Edit_button_Click(object sender, EventArgs e)
        {
            // Get current NTRIP broadcaster
            String name = "";
            DRVAPI.GetNTRIPCaster(ref name);

            PromptWithEdit prompt = new PromptWithEdit();
            // The prompt is prefilled with the combo text. RenameNTRIPCaster takes only the new
            // name and acts on DRVAPI's current caster, which the combo's change handler keeps
            // matched to the selection.
            prompt.Populate("Edit NTRIP Broadcaster", "Edit NTRIP Broadcaster name:", this.Name_comboBox.Text);
            if (DialogResult.OK != prompt.ShowDialog())
            {
                return;
            }
            String newName = prompt.GetUserEntry();

            // Rename the current selected to something else
            DRVAPI.RenameNTRIPCaster(newName);

            // Populate combo box
            Populate();
        }

        /// <summary>
        /// Button2 is the default, so pressing Enter answers No. Deletion goes by the combo text,
        /// and Populate then reselects whatever DRVAPI reports as current.
        /// </summary>
        private void Delete_button_Click(object sender, EventArgs e)
        {
            // Get confirmation
            if (DialogResult.Yes != MessageBox.Show("Delete NTRIP Broadcaster?", 
                "Are you sure?", 
                MessageBoxButtons.YesNo, 
                MessageBoxIcon.Exclamation, 
                MessageBoxDefaultButton.Button2))
            {
                return; // cancelled
            }

            // Delete current broadcaster
            DRVAPI.DeleteNTRIPCaster(Name_comboBox.Text);

            // Populate combo
            Populate();

        }
    }
}
