/*
 * Provides a strip of five touch buttons: new, load, save, about and exit. Each button is a
 * picture box. Pressing one swaps in a colour-inverted copy of its bitmap and plays a click.
 * Releasing it restores the original and runs the action through the shared @global, GIS and main
 * form objects. A single mousedown flag ties each release to a prior press. The constructor builds
 * the bitmap pairs from the designer images and then scales every size by
 * @global.scale_up_factor(). Dispose frees the pairs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using GISRecorder2;

namespace GISRecorderMobile
{
    public class file_menu : UserControl
    {
        /// <summary>
        /// Each button keeps a private copy of its designer image and an inverted copy. The
        /// handlers swap between the two, and dispose_of_extra_bitmaps frees all ten.
        /// </summary>
        Image new_saved_image = null;
        Image new_inverted_image = null;
      

        Image load_saved_image = null;
        Image load_inverted_image = null;
     
        Image save_saved_image = null;
        Image save_inverted_image = null;

        Image loadgis_saved_image = null;
        Image loadgis_inverted_image = null;
      

        Image about_saved_image = null;
        Image about_inverted_image = null;
       

        Image exit_saved_image = null;
        Image exit_inverted_image = null;
       

        const int SW_HIDE = 0;
        const int SW_SHOW = 5;


        const int SW_HIDEWINDOW = 0;
        const int SW_SHOWNORMAL = 1;

        private System.Windows.Forms.PictureBox pictureBox_load;
        private System.Windows.Forms.PictureBox pictureBox_save;
        private System.Windows.Forms.PictureBox pictureBox_exit;
        private System.Windows.Forms.PictureBox pictureBox_new;
        private System.Windows.Forms.PictureBox pictureBox_about;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Window lookup and show/hide imported from coredll.dll, the Windows CE core system
        /// library.
        /// </summary>
        [DllImport("coredll.dll")]
        public static extern IntPtr FindWindow(string className, string windowName);

        [DllImport("coredll.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int cmdShow);

        /// <summary>
        /// Shared by all five buttons. It is set on press and cleared on release, so a MouseUp
        /// without a preceding MouseDown does nothing.
        /// </summary>
        bool mousedown = false;
        int scale = 1;
        
        public file_menu()
        {
            InitializeComponent();
            // InitializeComponent must run first because it loads the images copied here. Copying
            // into new Bitmaps gives this control images it owns and can dispose.
            new_saved_image = new Bitmap(pictureBox_new.Image);
            new_inverted_image = @global.InvertImage(new_saved_image);

            load_saved_image = new Bitmap(pictureBox_load.Image);
            load_inverted_image = @global.InvertImage(load_saved_image);

            save_saved_image = new Bitmap(pictureBox_save.Image);
            save_inverted_image = @global.InvertImage(save_saved_image);

            about_saved_image = new Bitmap(pictureBox_about.Image);
            about_inverted_image = @global.InvertImage(about_saved_image);

            exit_saved_image = new Bitmap(pictureBox_exit.Image);
            exit_inverted_image = @global.InvertImage(exit_saved_image);

            // Scaling runs last, so it multiplies the designer sizes.
            setup();
        }
  
       

        /// <summary>
        /// Multiplies the control and each box's width, height and left edge by the same
        /// whole-number factor, while tops stay at 0. With a factor of 2, the 161x32 strip becomes
        /// 322x64 and the save box moves from x=64 to x=128 at 64x64.
        /// </summary>
        private void setup()
        {
            scale = @global.scale_up_factor();
            this.Width *= scale;
            this.Height *= scale;
 

          

            pictureBox_new.Width *= scale;
            pictureBox_new.Height *= scale;
            pictureBox_new.Left *= scale;

            pictureBox_load.Width *= scale;
            pictureBox_load.Height *= scale;
            pictureBox_load.Left *= scale;

            pictureBox_save.Width *= scale;
            pictureBox_save.Height *= scale;
            pictureBox_save.Left *= scale;






            pictureBox_about.Width *= scale;
            pictureBox_about.Height *= scale;
            pictureBox_about.Left *= scale;

            pictureBox_exit.Width *= scale;
            pictureBox_exit.Height *= scale;
            pictureBox_exit.Left *= scale;

           

            
          
        }
        /// <summary>
        /// An exception stops the remaining disposals but is swallowed, so Dispose still reaches
        /// the base class.
        /// </summary>
        public void dispose_of_extra_bitmaps()
        {
            try
            {
                if (new_saved_image != null) new_saved_image.Dispose();
                if (new_inverted_image != null) new_inverted_image.Dispose();

                if (load_saved_image != null) load_saved_image.Dispose();
                if (load_inverted_image != null) load_inverted_image.Dispose();


                if (save_saved_image != null) save_saved_image.Dispose();
                if (save_inverted_image != null) save_inverted_image.Dispose();


                if (about_saved_image != null) about_saved_image.Dispose();
                if (about_inverted_image != null) about_inverted_image.Dispose();

                if (exit_saved_image != null) exit_saved_image.Dispose();
                if (exit_inverted_image != null) exit_inverted_image.Dispose();
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Shows the pressed look and clicks, but the action waits for MouseUp. The other four
        /// MouseDown handlers follow the same pattern.
        /// </summary>
        private void pictureBox_new_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_new.Image = new_inverted_image;
            pictureBox_new.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        private void pictureBox_new_MouseUp(object sender, MouseEventArgs e)
        {

            // Restores the normal image before acting. Afterwards the configuration table is saved
            // and all submenus are closed, the same closing steps that load and save use.
            if (!mousedown) return;
            mousedown = false;
            pictureBox_new.Image = new_saved_image;
            pictureBox_new.Invalidate();

            @global.new_start();
            GIS.save_config_table();
            @global.close_all_submenus();

        }

        private void pictureBox_load_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_load.Image = load_inverted_image;
            pictureBox_load.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        private void pictureBox_load_MouseUp(object sender, MouseEventArgs e)
        {

            if (!mousedown) return;
            mousedown = false;
            pictureBox_load.Image = load_saved_image;
            pictureBox_load.Invalidate();
            
          


            @global.mainform.LoadKML();
            GIS.save_config_table();
            @global.close_all_submenus();

        }

        private void pictureBox_save_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_save.Image = save_inverted_image;
            pictureBox_save.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        private void pictureBox_save_MouseUp(object sender, MouseEventArgs e)
        {

            if (!mousedown) return;
            mousedown = false;
            pictureBox_save.Image = save_saved_image;
            pictureBox_save.Invalidate();

            @global.mainform.SaveKML();
            GIS.save_config_table();
            @global.close_all_submenus();

        }



        private void pictureBox_exit_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_exit.Image = exit_inverted_image;
            pictureBox_exit.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        private void pictureBox_exit_MouseUp(object sender, MouseEventArgs e)
        {

            if (!mousedown) return;
            mousedown = false;
            pictureBox_exit.Image = exit_saved_image;
            pictureBox_exit.Invalidate();

            // Asks for confirmation. Submenus close whether or not the user accepts.
            bool response = MessageBoxCustom.NiceYNMessageBox(" Exit Mivazo", "exit.png");

            @global.close_all_submenus();
            if(response ==true)
                {
                // On yes, the configuration is saved and the taskbar is shown again before the
                // rover file is closed and renamed. mainform.closedown() runs last, so every
                // earlier step finishes before shutdown.
                GIS.save_config_table();

                TaskBarHelper.Show();

                @global.postproc_close_and_rename_rover_file();

                @global.close_all_submenus();
                 

                 @global.mainform.closedown();
            }

             



        }

      

        private void pictureBox_about_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_about.Image = about_inverted_image;
            pictureBox_about.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        private void pictureBox_about_MouseUp(object sender, MouseEventArgs e)
        {

            if (!mousedown) return;
            mousedown = false;
            pictureBox_about.Image = about_saved_image;

          // The version text is fetched before the modal message box. Submenus close only after
          // the box is dismissed.
          string version = @global.about.get_info();

            pictureBox_about.Invalidate();
            MessageBox.Show(version, "MivaZo");
            @global.close_all_submenus();



          
        }



        /// <summary>
        /// Designer components are released only on explicit disposal, but the bitmap pairs are
        /// freed on every call, before the base class disposes the picture boxes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            dispose_of_extra_bitmaps();
            base.Dispose(disposing);
        }

       

        #region Code added to the menu



        /// <summary>
        /// Lays out five 32x32 stretched picture boxes in a row at x = -1, 32, 64, 96 and 128
        /// inside a 161x32 control, and wires each box's MouseDown and MouseUp.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(file_menu));
            this.pictureBox_load = new System.Windows.Forms.PictureBox();
            this.pictureBox_save = new System.Windows.Forms.PictureBox();
            this.pictureBox_exit = new System.Windows.Forms.PictureBox();
            this.pictureBox_new = new System.Windows.Forms.PictureBox();
            this.pictureBox_about = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBox_load
            // 
            this.pictureBox_load.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_load.Image")));
            this.pictureBox_load.Location = new System.Drawing.Point(32, 0);
            this.pictureBox_load.Name = "pictureBox_load";
            this.pictureBox_load.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_load.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_load.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_load_MouseDown);
            this.pictureBox_load.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_load_MouseUp);
            // 
            // pictureBox_save
            // 
            this.pictureBox_save.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_save.Image")));
            this.pictureBox_save.Location = new System.Drawing.Point(64, 0);
            this.pictureBox_save.Name = "pictureBox_save";
            this.pictureBox_save.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_save.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_save.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_save_MouseDown);
            this.pictureBox_save.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_save_MouseUp);
            // 
            // pictureBox_exit
            // 
            this.pictureBox_exit.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_exit.Image")));
            this.pictureBox_exit.Location = new System.Drawing.Point(128, 0);
            this.pictureBox_exit.Name = "pictureBox_exit";
            this.pictureBox_exit.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_exit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_exit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_exit_MouseDown);
            this.pictureBox_exit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_exit_MouseUp);
            // 
            // pictureBox_new
            // 
            this.pictureBox_new.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_new.Image")));
            this.pictureBox_new.Location = new System.Drawing.Point(-1, 0);
            this.pictureBox_new.Name = "pictureBox_new";
            this.pictureBox_new.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_new.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_new.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_new_MouseDown);
            this.pictureBox_new.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_new_MouseUp);
            // 
            // pictureBox_about
            // 
            this.pictureBox_about.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_about.Image")));
            this.pictureBox_about.Location = new System.Drawing.Point(96, 0);
            this.pictureBox_about.Name = "pictureBox_about";
            this.pictureBox_about.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_about.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_about.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_about_MouseDown);
            this.pictureBox_about.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_about_MouseUp);
            // 
            // file_menu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pictureBox_about);
            this.Controls.Add(this.pictureBox_new);
            this.Controls.Add(this.pictureBox_exit);
            this.Controls.Add(this.pictureBox_save);
            this.Controls.Add(this.pictureBox_load);
            this.Name = "file_menu";
            this.Size = new System.Drawing.Size(161, 32);
            this.ResumeLayout(false);

        }

        #endregion



    }
}
