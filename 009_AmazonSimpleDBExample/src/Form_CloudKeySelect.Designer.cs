using System;
using System.Drawing;
using System.Windows.Forms;

namespace GISRecorder2
{
    partial class Form_CloudKeySelect
    {
		private System.ComponentModel.IContainer components;
		private CompLibX.SOL_O_RectButton BI_Cancel;
		private CompLibX.SOL_O_RectButton BI_OK;
		private CompLibX.SOL_O_RectButton BI_AddNew;
		private CompLibX.SOL_O_RectButton BI_Edit;
		private ListBox listBox_Keys;
		private CompLibX.SOL_O_RectButton BI_Delete;
		
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		
        void InitializeComponent()
        {
        	this.BI_Cancel = new CompLibX.SOL_O_RectButton();
        	this.BI_OK = new CompLibX.SOL_O_RectButton();
        	this.BI_AddNew = new CompLibX.SOL_O_RectButton();
        	this.BI_Edit = new CompLibX.SOL_O_RectButton();
        	this.listBox_Keys = new System.Windows.Forms.ListBox();
        	this.BI_Delete = new CompLibX.SOL_O_RectButton();
        	this.SuspendLayout();
        	// 
        	// BI_Cancel
        	// 
        	this.BI_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
        	this.BI_Cancel.Location = new System.Drawing.Point(147, 244);
        	this.BI_Cancel.Name = "BI_Cancel";
        	this.BI_Cancel.Pushed = false;
        	this.BI_Cancel.RespondGroupChange = true;
        	this.BI_Cancel.SculptBold = false;
        	this.BI_Cancel.Sculpted = true;
        	this.BI_Cancel.SculptLength = 10;
        	this.BI_Cancel.ShowFocus = false;
        	this.BI_Cancel.Size = new System.Drawing.Size(40, 40);
        	this.BI_Cancel.TabIndex = 28;
        	this.BI_Cancel.Tag = "SOL_OBUTTON";
        	this.BI_Cancel.TextCentre = false;
        	this.BI_Cancel.Click += new System.EventHandler(this.BI_Cancel_Click);
        	// 
        	// BI_OK
        	// 
        	this.BI_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
        	this.BI_OK.Location = new System.Drawing.Point(191, 244);
        	this.BI_OK.Name = "BI_OK";
        	this.BI_OK.Pushed = false;
        	this.BI_OK.RespondGroupChange = true;
        	this.BI_OK.SculptBold = false;
        	this.BI_OK.Sculpted = true;
        	this.BI_OK.SculptLength = 10;
        	this.BI_OK.ShowFocus = false;
        	this.BI_OK.Size = new System.Drawing.Size(40, 40);
        	this.BI_OK.TabIndex = 29;
        	this.BI_OK.Tag = "SOL_OBUTTON";
        	this.BI_OK.TextCentre = false;
        	this.BI_OK.Click += new System.EventHandler(this.BI_OK_Click);
        	// 
        	// BI_AddNew
        	// 
        	this.BI_AddNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        	this.BI_AddNew.Arrow = CompLibX.SOL_arrowpos.none;
        	this.BI_AddNew.BackColor = System.Drawing.Color.White;
        	this.BI_AddNew.butTag = null;
        	this.BI_AddNew.ButtonFunction = 0;
        	this.BI_AddNew.ButtonID = -1;
        	this.BI_AddNew.ClickInterval = 80;
        	this.BI_AddNew.ContentAlign = System.Windows.Forms.HorizontalAlignment.Center;
        	this.BI_AddNew.ContentMargin = ((byte)(3));
        	this.BI_AddNew.Edges_Horiz = true;
        	this.BI_AddNew.Edges_Vert = true;
        	this.BI_AddNew.ForeColor = System.Drawing.Color.Black;
        	this.BI_AddNew.icon = null;
        	this.BI_AddNew.image = null;
        	this.BI_AddNew.imageMaskColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        	this.BI_AddNew.Location = new System.Drawing.Point(10, 244);
        	this.BI_AddNew.Name = "BI_AddNew";
        	this.BI_AddNew.Pushed = false;
        	this.BI_AddNew.RespondGroupChange = true;
        	this.BI_AddNew.SculptBold = false;
        	this.BI_AddNew.Sculpted = true;
        	this.BI_AddNew.SculptLength = 10;
        	this.BI_AddNew.ShowFocus = false;
        	this.BI_AddNew.Size = new System.Drawing.Size(40, 40);
        	this.BI_AddNew.TabIndex = 26;
        	this.BI_AddNew.Tag = "SOL_OBUTTON";
        	this.BI_AddNew.TextCentre = false;
        	this.BI_AddNew.Click += new System.EventHandler(this.BI_AddNew_Click);
        	// 
        	// BI_Edit
        	// 
        	this.BI_Edit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        	this.BI_Edit.Arrow = CompLibX.SOL_arrowpos.none;
        	this.BI_Edit.BackColor = System.Drawing.Color.White;
        	this.BI_Edit.butTag = null;
        	this.BI_Edit.ButtonFunction = 0;
        	this.BI_Edit.ButtonID = -1;
        	this.BI_Edit.ClickInterval = 80;
        	this.BI_Edit.ContentAlign = System.Windows.Forms.HorizontalAlignment.Center;
        	this.BI_Edit.ContentMargin = ((byte)(3));
        	this.BI_Edit.Edges_Horiz = true;
        	this.BI_Edit.Edges_Vert = true;
        	this.BI_Edit.ForeColor = System.Drawing.Color.Black;
        	this.BI_Edit.icon = null;
        	this.BI_Edit.image = null;
        	this.BI_Edit.imageMaskColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        	this.BI_Edit.Location = new System.Drawing.Point(54, 244);
        	this.BI_Edit.Name = "BI_Edit";
        	this.BI_Edit.Pushed = false;
        	this.BI_Edit.RespondGroupChange = true;
        	this.BI_Edit.SculptBold = false;
        	this.BI_Edit.Sculpted = true;
        	this.BI_Edit.SculptLength = 10;
        	this.BI_Edit.ShowFocus = false;
        	this.BI_Edit.Size = new System.Drawing.Size(40, 40);
        	this.BI_Edit.TabIndex = 27;
        	this.BI_Edit.Tag = "SOL_OBUTTON";
        	this.BI_Edit.TextCentre = false;
        	this.BI_Edit.Click += new System.EventHandler(this.BI_Edit_Click);
        	// 
        	// listBox_Keys
        	// 
        	this.listBox_Keys.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
        	this.listBox_Keys.Font = new System.Drawing.Font("Tahoma", 14F);
        	this.listBox_Keys.ItemHeight = 23;
        	this.listBox_Keys.Location = new System.Drawing.Point(10, 10);
        	this.listBox_Keys.Name = "listBox_Keys";
        	this.listBox_Keys.Size = new System.Drawing.Size(220, 211);
        	this.listBox_Keys.TabIndex = 30;
        	// 
        	// BI_Delete
        	// 
        	this.BI_Delete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        	this.BI_Delete.Arrow = CompLibX.SOL_arrowpos.none;
        	this.BI_Delete.BackColor = System.Drawing.Color.White;
        	this.BI_Delete.butTag = null;
        	this.BI_Delete.ButtonFunction = 0;
        	this.BI_Delete.ButtonID = -1;
        	this.BI_Delete.ClickInterval = 80;
        	this.BI_Delete.ContentAlign = System.Windows.Forms.HorizontalAlignment.Center;
        	this.BI_Delete.ContentMargin = ((byte)(3));
        	this.BI_Delete.Edges_Horiz = true;
        	this.BI_Delete.Edges_Vert = true;
        	this.BI_Delete.ForeColor = System.Drawing.Color.Black;
        	this.BI_Delete.icon = null;
        	this.BI_Delete.image = null;
        	this.BI_Delete.imageMaskColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
        	this.BI_Delete.Location = new System.Drawing.Point(98, 244);
        	this.BI_Delete.Name = "BI_Delete";
        	this.BI_Delete.Pushed = false;
        	this.BI_Delete.RespondGroupChange = true;
        	this.BI_Delete.SculptBold = false;
        	this.BI_Delete.Sculpted = true;
        	this.BI_Delete.SculptLength = 10;
        	this.BI_Delete.ShowFocus = false;
        	this.BI_Delete.Size = new System.Drawing.Size(40, 40);
        	this.BI_Delete.TabIndex = 31;
        	this.BI_Delete.Tag = "SOL_OBUTTON";
        	this.BI_Delete.TextCentre = false;
        	this.BI_Delete.Click += new System.EventHandler(this.BI_Delete_Click);
        	// 
        	// Form_CloudKeySelect
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        	this.AutoScroll = true;
        	this.ClientSize = new System.Drawing.Size(240, 294);
        	this.ControlBox = false;
        	this.Controls.Add(this.BI_Delete);
        	this.Controls.Add(this.listBox_Keys);
        	this.Controls.Add(this.BI_Cancel);
        	this.Controls.Add(this.BI_OK);
        	this.Controls.Add(this.BI_AddNew);
        	this.Controls.Add(this.BI_Edit);
        	this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        	this.MinimizeBox = false;
        	this.Name = "Form_CloudKeySelect";
        	this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        	this.Text = "Form_CloudKeySelect";
        	this.ResumeLayout(false);
        }
    }
}
