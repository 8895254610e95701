using System.Drawing;
using System.Windows.Forms;

namespace GISRecorderMobile
{
    partial class edit_menu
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(edit_menu));
            this.pictureBox_edit = new System.Windows.Forms.PictureBox();
            this.pictureBox_undo = new System.Windows.Forms.PictureBox();
            this.pictureBox_delete = new System.Windows.Forms.PictureBox();
            this.pictureBox_home = new System.Windows.Forms.PictureBox();
            this.pictureBoxRuler = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBox_edit
            // 
            this.pictureBox_edit.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_edit.Image")));
            this.pictureBox_edit.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_edit.Name = "pictureBox_edit";
            this.pictureBox_edit.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_edit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_edit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_edit_MouseUp);
            this.pictureBox_edit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_edit_MouseDown);
            // 
            // pictureBox_undo
            // 
            this.pictureBox_undo.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_undo.Image")));
            this.pictureBox_undo.Location = new System.Drawing.Point(32, 0);
            this.pictureBox_undo.Name = "pictureBox_undo";
            this.pictureBox_undo.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_undo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_undo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_undo_MouseUp);
            this.pictureBox_undo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_undo_MouseDown);
            // 
            // pictureBox_delete
            // 
            this.pictureBox_delete.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_delete.Image")));
            this.pictureBox_delete.Location = new System.Drawing.Point(64, 0);
            this.pictureBox_delete.Name = "pictureBox_delete";
            this.pictureBox_delete.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_delete.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_delete.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_delete_MouseUp);
            this.pictureBox_delete.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_delete_MouseDown);
            // 
            // pictureBox_home
            // 
            this.pictureBox_home.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_home.Image")));
            this.pictureBox_home.Location = new System.Drawing.Point(96, 0);
            this.pictureBox_home.Name = "pictureBox_home";
            this.pictureBox_home.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_home.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_home.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_home_MouseUp);
            this.pictureBox_home.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_home_MouseDown);
            // 
            // pictureBoxRuler
            // 
            this.pictureBoxRuler.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxRuler.Image")));
            this.pictureBoxRuler.Location = new System.Drawing.Point(128, 0);
            this.pictureBoxRuler.Name = "pictureBoxRuler";
            this.pictureBoxRuler.Size = new System.Drawing.Size(32, 32);
            this.pictureBoxRuler.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxRuler.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxRuler_MouseUp);
            this.pictureBoxRuler.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxRuler_MouseDown);
            // 
            // edit_menu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pictureBoxRuler);
            this.Controls.Add(this.pictureBox_home);
            this.Controls.Add(this.pictureBox_delete);
            this.Controls.Add(this.pictureBox_undo);
            this.Controls.Add(this.pictureBox_edit);
            this.Name = "edit_menu";
            this.Size = new System.Drawing.Size(159, 32);
            this.ResumeLayout(false);

        }

        #endregion
        private PictureBox pictureBox_edit;
        private PictureBox pictureBox_undo;
        private PictureBox pictureBox_delete;
        private PictureBox pictureBox_home;
        private PictureBox pictureBoxRuler;
        
    }
}
