/*
 * A modal dialog for entering a field's name and its type. The caller passes in the current name
 * and type, shows the form, and reads the public Name and Type fields back after the dialog
 * closes. The OK image copies the text box and the drop-down values into those fields and returns
 * OK. The Cancel image returns Cancel and leaves the fields as they were passed in.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace xmlDbEditor
{
    // this class adds a field (ie column) to the current table
    
    public class AddField : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBoxOK;
        private System.Windows.Forms.PictureBox pictureBoxCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox edTableName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbColumnType;

        /// <summary>
        /// The field initialisers for Name and Type run before this body, so the passed-in values
        /// replace their empty defaults.
        /// </summary>
        public AddField(string InName, string InType)
        {
            InitializeComponent();
            Name = InName;
            this.edTableName.Text = InName;
            this.Type = InType;
            this.cbColumnType.Text = InType;
        }
        // this is called from the database, so it reads the current information for the field
        // to be changed
        public string Name = "";
        /// <summary>
        /// The caller reads Name and Type, and should rely on them only when the dialog returned
        /// OK.
        /// </summary>
        public string Type = "";

        //-------------------------------------------------------
        // 
        // Handlers for button events
        //
        //--------------------------------------------------------
        // handler for the OK - this accepts the name and type

        private void pictureBoxOK_Click(object sender, System.EventArgs e)
        {
            // update the details from what's currently on the form
            Name = edTableName.Text;
            // The combo box is a DropDownList, so Type is one of the eleven listed items, or empty
            // if none is selected.
            Type = cbColumnType.Text;

            // this returns the ok status to the calling function
            DialogResult = DialogResult.OK;
        }

        // handler for the cancel - this just fires cancel
        private void pictureBoxCancel_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it.
            DialogResult = DialogResult.Cancel;
        }


        //--------------------------------------------------------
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddField));
            this.label1 = new System.Windows.Forms.Label();
            this.edTableName = new System.Windows.Forms.TextBox();
            this.pictureBoxOK = new System.Windows.Forms.PictureBox();
            this.pictureBoxCancel = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbColumnType = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCancel)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(15, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 16);
            this.label1.TabIndex = 19;
            this.label1.Text = "Na&me:";
            // 
            // edTableName
            // 
            this.edTableName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.edTableName.Location = new System.Drawing.Point(62, 18);
            this.edTableName.Name = "edTableName";
            this.edTableName.Size = new System.Drawing.Size(170, 20);
            this.edTableName.TabIndex = 18;
            // 
            // pictureBoxOK
            // 
            this.pictureBoxOK.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxOK.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxOK.Image")));
            this.pictureBoxOK.Location = new System.Drawing.Point(193, 104);
            this.pictureBoxOK.Name = "pictureBoxOK";
            this.pictureBoxOK.Size = new System.Drawing.Size(37, 34);
            this.pictureBoxOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxOK.TabIndex = 20;
            this.pictureBoxOK.TabStop = false;
            this.pictureBoxOK.Click += new System.EventHandler(this.pictureBoxOK_Click);
            // 
            // pictureBoxCancel
            // 
            this.pictureBoxCancel.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxCancel.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxCancel.Image")));
            this.pictureBoxCancel.Location = new System.Drawing.Point(138, 104);
            this.pictureBoxCancel.Name = "pictureBoxCancel";
            this.pictureBoxCancel.Size = new System.Drawing.Size(37, 34);
            this.pictureBoxCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxCancel.TabIndex = 21;
            this.pictureBoxCancel.TabStop = false;
            this.pictureBoxCancel.Click += new System.EventHandler(this.pictureBoxCancel_Click);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(18, 48);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 16);
            this.label4.TabIndex = 23;
            this.label4.Text = "&Type:";
            // 
            // cbColumnType
            // 
            this.cbColumnType.CausesValidation = false;
            this.cbColumnType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbColumnType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbColumnType.Items.AddRange(new object[] {
            "boolean",
            "datetime",
            "decimal",
            "listbox",
            "textbox",
            "int32",
            "numericupdown",
            "photo",
            "sketch",
            "video",
            "sound"});
            this.cbColumnType.Location = new System.Drawing.Point(62, 48);
            this.cbColumnType.Name = "cbColumnType";
            this.cbColumnType.Size = new System.Drawing.Size(168, 21);
            this.cbColumnType.TabIndex = 22;
            // 
            // AddField
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(252, 161);
            this.ControlBox = false;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbColumnType);
            this.Controls.Add(this.pictureBoxOK);
            this.Controls.Add(this.pictureBoxCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.edTableName);
            this.Name = "AddField";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AddField";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCancel)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
