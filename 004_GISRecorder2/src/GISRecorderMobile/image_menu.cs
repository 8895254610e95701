/*
 * Shows a vertical strip of five 32x32 picture boxes that act as buttons, and each one opens its
 * own popup menu on the global main form. Pressing a box shows a color-inverted copy of its image
 * and plays a click. Releasing it puts the normal image back, hides the other popups and toggles
 * this box's popup, which is created the first time it is needed. The method, graphics, utils and
 * edit boxes keep a current image pair that other code can replace and later restore. The
 * mousedown flag, shared by all five boxes, ties a press to its release.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GISRecorderMobile
{
	public class image_menu : System.Windows.Forms.UserControl
	{
		System.Windows.Forms.PictureBox pictureBox_file;
		System.Windows.Forms.PictureBox pictureBox_method;
		System.Windows.Forms.PictureBox pictureBox_graphic;
		System.Windows.Forms.PictureBox pictureBox_utilities;
		System.Windows.Forms.PictureBox pictureBox_edit;
        private System.Drawing.Rectangle rect = new System.Drawing.Rectangle();


		// Drag and drop variables
		int xorg = 0;
		int yorg = 0;
 

		// Inverted pictures
		Image file_saved_image = null;
		Image file_inverted_image = null;
		Image edit_saved_image = null;
		Image edit_inverted_image = null;
		/// <summary>
		/// Each current pair starts as the saved pair. replace_picture points it at a supplied
		/// image and that image's inversion, and restore_menu_picture points it back.
		/// </summary>
		Image edit_current_image = null;
		Image edit_inverted_current_image = null;
		Image method_saved_image = null;
		Image method_inverted_image = null;
		Image method_current_image = null;
		Image method_inverted_current_image = null;		
		Image graphic_saved_image = null;
		Image graphic_inverted_image = null;
		Image graphic_current_image = null;
		Image graphic_inverted_current_image = null;		
		Image utils_saved_image = null;
		Image utils_inverted_image = null;
		Image utils_current_image = null;
		Image utils_inverted_current_image = null;		

		/// <summary>
		/// Set by any box's MouseDown and cleared by the MouseUp that acts on it, so a release with
		/// no earlier press is ignored.
		/// </summary>
		bool mousedown = false;
		file_menu filemenu = null;
		edit_menu editmenu = null;
		method_menu methodmenu = null;
		graphics_menu graphicsmenu = null;
		utils_menu utilsmenu = null;

		/// <summary>
		/// TickCount taken when a timed menu action starts; it is written only while debug is true.
		/// </summary>
		int t = 0;
		/// <summary>
		/// While false, start_lapse_time and record_lapse_time return without doing anything.
		/// </summary>
		bool debug = false;
		/// <summary>
		/// Factor last read by refresh_setup; it stays 1 until that runs.
		/// </summary>
		private int scale = 1;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public image_menu()
		{
			InitializeComponent();

			// Setup images --- must do it here since we do not have a generic way of doing this through the IDE
			file_saved_image = new Bitmap(pictureBox_file.Image);
			// Each inverted image is a separate bitmap built pixel by pixel from the saved copy.
			file_inverted_image = InvertImage(file_saved_image);
			edit_saved_image = new Bitmap(pictureBox_edit.Image);
			edit_inverted_image = InvertImage(edit_saved_image);
			// edit_inverted_current_image is not assigned here, unlike the method, graphics and
			// utils pairs; it stays null until replace_picture handles "edit_menu".
			edit_current_image = edit_saved_image;
			method_saved_image = new Bitmap(pictureBox_method.Image);
			method_current_image = method_saved_image;
			method_inverted_image = InvertImage(method_saved_image);
			method_inverted_current_image = method_inverted_image;
			graphic_saved_image = new Bitmap(pictureBox_graphic.Image);
			graphic_current_image = graphic_saved_image;
			graphic_inverted_image = InvertImage(graphic_saved_image);
			graphic_inverted_current_image = graphic_inverted_image;
			utils_saved_image = new Bitmap(pictureBox_utilities.Image);
			utils_inverted_image = InvertImage(utils_saved_image);
			utils_current_image = utils_saved_image;
			utils_inverted_current_image = utils_inverted_image;


		}

        /// <summary>
        /// Releases the saved bitmaps, the inverted bitmaps and the inverted current images. The
        /// current images are not disposed here, because each one holds either a saved bitmap or an
        /// image supplied to replace_picture.
        /// </summary>
        public void dispose_of_extra_bitmaps()
        {
            try
            {


                if (file_saved_image != null)
                    file_saved_image.Dispose();
                if (file_inverted_image != null)
                    file_inverted_image.Dispose();
                if (edit_saved_image != null)
                    edit_saved_image.Dispose();
                if (edit_inverted_image != null)
                    edit_inverted_image.Dispose();

                if (method_saved_image != null)
                    method_saved_image.Dispose();
                if (method_inverted_image != null)
                    method_inverted_image.Dispose();
                if (graphic_saved_image != null)
                    graphic_saved_image.Dispose();
                if (graphic_inverted_image != null)
                    graphic_inverted_image.Dispose();
                if (utils_saved_image != null)
                    utils_saved_image.Dispose();
                if (utils_inverted_image != null)
                    utils_inverted_image.Dispose();


                if (method_inverted_current_image != null)
                    method_inverted_current_image.Dispose();
                if (graphic_inverted_current_image != null)
                    graphic_inverted_current_image.Dispose();
                if (utils_inverted_current_image != null)
                    utils_inverted_current_image.Dispose();
                // This field is null unless replace_picture has run for "edit_menu", so the null
                // check is needed.
                if (edit_inverted_current_image != null)
                    edit_inverted_current_image.Dispose();

            }
            catch
            {
                // retain this empty catch code.
                // no need to show a meaningless exception if memory dispose fails on exit
            }

        }



        public void refresh_setup()
        { 
           
            // Change size and Zoom pictureboxes.

            this.SuspendLayout();
            
            // Every call multiplies the present sizes again, so calling this twice with factor 2
            // gives four times the designer size.
            scale = GISRecorder2.global.scale_up_factor();

            // With factor 2, the 32x160 strip becomes 64x320.
            this.Width *=  scale;
            this.Height *= scale;
            

            // File PB
            pictureBox_file.Width *= scale;
            pictureBox_file.Height *= scale;
            pictureBox_file.Top *= scale;

            // Edit PB
            pictureBox_edit.Width *= scale;
            pictureBox_edit.Height *= scale;
            // Top is scaled along with Height so the boxes stay stacked without gaps: the edit box
            // moves from Top 32 to 64, right below the 64-pixel file box.
            pictureBox_edit.Top *= scale;

            // Method PB
            pictureBox_method.Width *= scale;
            pictureBox_method.Height *= scale;
            pictureBox_method.Top *= scale;

            // Graph PB
            pictureBox_graphic.Width *= scale;
            pictureBox_graphic.Height *= scale;
            pictureBox_graphic.Top *= scale;

            // Util PB
            pictureBox_utilities.Width *= scale;
            pictureBox_utilities.Height *= scale;
            pictureBox_utilities.Top *= scale;
           
            
            this.ResumeLayout();
        }


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				file_saved_image.Dispose();
				components.Dispose();
			}
            // Runs whether or not disposing is true and whether or not components exists.
            dispose_of_extra_bitmaps();
			base.Dispose( disposing );
		}
		/// <summary>
		/// Returns a new bitmap of the same size in which each RGB channel becomes 255 minus its
		/// old value; for example, (10, 200, 255) becomes (245, 55, 0). FromArgb with three
		/// arguments makes opaque colors, so every pixel ends with alpha 255. The caller owns the
		/// returned bitmap.
		/// </summary>
		public Image InvertImage(Image originalImg)
		{
			// we need to set up this way to get a 32bpp image, which is the only format
			// that DrawImage likes to draw
		

			Bitmap inverted = null;

			// The temporary Bitmap copy gives GetPixel a bitmap to read from and is disposed when
			// the loops end.
			using(Bitmap imageSource = new Bitmap(originalImg))
			{

				inverted = new Bitmap(imageSource.Width, imageSource.Height);
				// Reads and writes one pixel at a time, so a 32x32 icon takes 1024 GetPixel and
				// 1024 SetPixel calls.
				for(int i = 0; i < imageSource.Width; i++)
				{
					for(int j = 0; j < imageSource.Height; j++)
					{
						Color col = imageSource.GetPixel(i, j);
						col = Color.FromArgb((255-col.R), (255-col.G), (255-col.B));
						inverted.SetPixel(i, j, col);
					}
				}
			}

			// now we can draw with no trouble.
			return inverted;
		}




		void image_menu_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}


		private void start_file_menu()
		{
			// Places the popup just right of the strip, level with the file box: a strip at (0,
			// 20) that is 32 wide gives (32, 20).
			int x = this.Location.X + this.Size.Width;
			int y = this.Location.Y + pictureBox_file.Location.Y;
			// Created once and then reused, so later openings show the same instance.
			if (filemenu == null)
			{
				// file_menu is built without an argument, while the other four popups are given
				// this strip.
				filemenu = new file_menu();
			}
			

			filemenu.Location = new Point(x,y);
			// The popup is added to the main form rather than to this control, so it can sit
			// outside the strip's narrow bounds.
			GISRecorder2.global.mainform.Controls.Add(filemenu);
			filemenu.Show();
			filemenu.BringToFront();
			GISRecorder2.global.mainform.Invalidate();
		}

		public void Hide_file_menu()
		{
			// The popup stays null until it is first opened, so hiding it before then does
			// nothing.
			if (filemenu != null)
			{
				filemenu.Hide();
				GISRecorder2.global.mainform.Invalidate();
			}
		}


		private void start_edit_menu()
		{
			int x = this.Location.X + this.Size.Width;
			// The edit box sits at Y 32, so a strip at (0, 20) puts this popup at y 52.
			int y = this.Location.Y + pictureBox_edit.Location.Y;
			if (editmenu == null)
			{
				editmenu = new edit_menu(this);
			}
			

			editmenu.Location = new Point(x,y);
			GISRecorder2.global.mainform.Controls.Add(editmenu);
			editmenu.Show();
			editmenu.BringToFront();
			GISRecorder2.global.mainform.Invalidate();
		}

		public void Hide_edit_menu()
		{
			if (editmenu != null)
			{
				editmenu.Hide();
				GISRecorder2.global.mainform.Invalidate();
			}
		}




		private void start_method_menu()
		{
			int x = this.Location.X + this.Size.Width;
			int y = this.Location.Y + pictureBox_method.Location.Y;
			if (methodmenu == null)
			{
				methodmenu = new method_menu(this);
			}
			

			methodmenu.Location = new Point(x,y);
			GISRecorder2.global.mainform.Controls.Add(methodmenu);
			methodmenu.Show();
			methodmenu.BringToFront();
			GISRecorder2.global.mainform.Invalidate();
		}

		public void Hide_method_menu()
		{
			if (methodmenu != null)
			{
				methodmenu.Hide();
				GISRecorder2.global.mainform.Invalidate();
			}
		}

		private void start_graphics_menu()
		{
			int x = this.Location.X + this.Size.Width;
			int y = this.Location.Y + pictureBox_graphic.Location.Y;
			if (graphicsmenu == null)
			{
				graphicsmenu = new graphics_menu(this);
			}
			

			graphicsmenu.Location = new Point(x,y);
			GISRecorder2.global.mainform.Controls.Add(graphicsmenu);
			graphicsmenu.Show();
			graphicsmenu.BringToFront();
			GISRecorder2.global.mainform.Invalidate();
		}

		public void Hide_graphics_menu()
		{
			if (graphicsmenu != null)
			{
				graphicsmenu.Hide();
				GISRecorder2.global.mainform.Invalidate();
			}
		}

		private void start_utils_menu()
		{
			int x = this.Location.X + this.Size.Width;
			int y = this.Location.Y + pictureBox_utilities.Location.Y;
			if (utilsmenu == null)
			{
				utilsmenu = new utils_menu(this);
			}
			

			utilsmenu.Location = new Point(x,y);
			GISRecorder2.global.mainform.Controls.Add(utilsmenu);
			utilsmenu.Show();
			utilsmenu.BringToFront();
			GISRecorder2.global.mainform.Invalidate();
		}

		public void Hide_utils_menu()
		{
			if (utilsmenu != null)
			{
				utilsmenu.Hide();
				GISRecorder2.global.mainform.Invalidate();
			}
		}


		void start_lapse_time()
		{
			if (debug)
				t = System.Environment.TickCount;
		}

		void record_lapse_time(string action)
		{
			if (!debug)
				return;
			int s = System.Environment.TickCount;
			// TickCount counts milliseconds, so a start of 1000 and an end of 1045 logs a lapse of
			// 45.
			int lapse = s - t;
			GISRecorder2.global.WriteDiag(action + " Lapsetime: " + lapse.ToString());
		}

		void pictureBox_file_MouseDown(object sender, MouseEventArgs e)
		{
			// A press only changes the picture and plays the click; the popup work happens on
			// release.
			mousedown = true;
			pictureBox_file.Image = file_inverted_image;
			pictureBox_file.Invalidate();
			Sounds.PlayBeep(oursounds.click);
		}

		void pictureBox_file_MouseUp(object sender, MouseEventArgs e)
		{
			if (!mousedown)
				return;
			start_lapse_time();
			// Hides the four other popups first, so after this release only the file popup can be
			// open.
			Hide_method_menu();
			Hide_graphics_menu();
			Hide_utils_menu();
			Hide_edit_menu();

			mousedown = false;
			pictureBox_file.Image = file_saved_image;
			pictureBox_file.Invalidate();
			// Toggle: the first release creates and shows the popup; later releases hide it if it
			// is visible and reopen it if it is not.
			if (filemenu == null)
				start_file_menu();
			else
				if (filemenu.Visible)
					Hide_file_menu();
				else
					start_file_menu();

			record_lapse_time("filemenu");
		}




		void pictureBox_edit_MouseDown(object sender, MouseEventArgs e)
		{
			mousedown = true;
			pictureBox_edit.Image = edit_inverted_image;
			pictureBox_edit.Invalidate();
			Sounds.PlayBeep(oursounds.click);
		}

		void pictureBox_edit_MouseUp(object sender, MouseEventArgs e)
		{
			if (!mousedown)
				return;
            start_lapse_time();
            // Before hiding the other popups, the edit release also asks global to close the
            // submenus with these names.
            GISRecorder2.global.close_submenu("method_menu");
            GISRecorder2.global.close_submenu("graphics_menu");
            GISRecorder2.global.close_submenu("utils_menu");

            Hide_file_menu();
			Hide_method_menu();
			Hide_graphics_menu();
			Hide_utils_menu();

			mousedown = false;
			pictureBox_edit.Image = edit_saved_image;
			pictureBox_edit.Invalidate();
			if (editmenu == null)
				start_edit_menu();
			else
				if (editmenu.Visible)
					Hide_edit_menu();
				else
					start_edit_menu();

            record_lapse_time("editmenu");
		}



		void pictureBox_method_MouseDown(object sender, MouseEventArgs e)
		{
			mousedown = true;
			// Method and graphics presses use the inverted current image, so an image set by
			// replace_picture shows its own inversion.
			pictureBox_method.Image = method_inverted_current_image;
			pictureBox_method.Invalidate();
			Sounds.PlayBeep(oursounds.click);
		}

		void pictureBox_method_MouseUp(object sender, MouseEventArgs e)
		{
			if (!mousedown)
				return;
			start_lapse_time();
			Hide_file_menu();
			Hide_graphics_menu();
			Hide_utils_menu();
			Hide_edit_menu();
			mousedown = false;
			// Returns to the current image rather than the saved one, so a replaced picture
			// survives the press.
			pictureBox_method.Image = method_current_image;
			pictureBox_method.Invalidate();
			if (methodmenu == null)
				start_method_menu();
			else
				if (methodmenu.Visible)
					Hide_method_menu();
				else
					start_method_menu();
			record_lapse_time("methodmenu");
		}



		void pictureBox_graphic_MouseDown(object sender, MouseEventArgs e)
		{
			mousedown = true;
			pictureBox_graphic.Image = graphic_inverted_current_image;
			pictureBox_graphic.Invalidate();
			Sounds.PlayBeep(oursounds.click);
		}

		void pictureBox_graphic_MouseUp(object sender, MouseEventArgs e)
		{
			if (!mousedown)
				return;
			start_lapse_time();
			Hide_file_menu();
			Hide_method_menu();
			Hide_utils_menu();
			Hide_edit_menu();
			mousedown = false;
			pictureBox_graphic.Image = graphic_current_image;
			pictureBox_graphic.Invalidate();
			if (graphicsmenu == null)
				start_graphics_menu();
			else
				if (graphicsmenu.Visible)
					Hide_graphics_menu();
				else
					start_graphics_menu();
			record_lapse_time("graphicsmenu");
		}




		void pictureBox_utilities_MouseDown(object sender, MouseEventArgs e)
		{
            
			mousedown = true;
			pictureBox_utilities.Image = utils_inverted_image;
			pictureBox_utilities.Invalidate();
			Sounds.PlayBeep(oursounds.click);
		}

		void pictureBox_utilities_MouseUp(object sender, MouseEventArgs e)
		{
			if (!mousedown)
				return;
			start_lapse_time();
			Hide_file_menu();
			Hide_graphics_menu();
			Hide_method_menu();
			Hide_edit_menu();
			mousedown = false;
			pictureBox_utilities.Image = utils_saved_image;
			pictureBox_utilities.Invalidate();
			if (utilsmenu == null)
				start_utils_menu();
			else
				if (utilsmenu.Visible)
					Hide_utils_menu();
				else
					start_utils_menu();
			record_lapse_time("utilsmenu");
		}

		public void replace_picture(Image pic, string menu_name)
		{
			// Names are matched exactly; "file_menu" or any unknown name leaves every image
			// unchanged.
			if (menu_name == "method_menu")
			{
				method_current_image = pic;
				// The inversion comes from global.InvertImage, not from this class's InvertImage.
				method_inverted_current_image = GISRecorder2.global.InvertImage(method_current_image);
				 pictureBox_method.Image = method_current_image;
			}
			else
				if (menu_name == "graphics_menu")
				{
					graphic_current_image = pic;
					graphic_inverted_current_image = GISRecorder2.global.InvertImage(graphic_current_image);
					pictureBox_graphic.Image = graphic_current_image;

				}
				else
					if (menu_name == "utils_menu")
					{
						utils_current_image = pic;
						utils_inverted_current_image = GISRecorder2.global.InvertImage(utils_current_image);
						pictureBox_utilities.Image = utils_current_image;
					}
					else
						if (menu_name == "edit_menu")
						{
							edit_current_image= pic;
							edit_inverted_current_image = GISRecorder2.global.InvertImage(edit_current_image);
							pictureBox_edit.Image = edit_current_image;
						}
		}
 
		/// <summary>
		/// Points the named current pair back at the bitmaps the constructor built and shows the
		/// normal one; an unknown name changes nothing.
		/// </summary>
		public void restore_menu_picture(string menu_name)
		{
			if (menu_name == "method_menu")
			{
				method_current_image = method_saved_image;
				method_inverted_current_image = method_inverted_image;
				pictureBox_method.Image = method_current_image;
			}
			else
				if (menu_name == "graphics_menu")
				{
					graphic_current_image = graphic_saved_image;
					graphic_inverted_current_image = graphic_inverted_image;
					pictureBox_graphic.Image = graphic_current_image;

				}
				else
					if (menu_name == "utils_menu")
					{
						utils_current_image = utils_saved_image;
						utils_inverted_current_image = utils_inverted_image;
						pictureBox_utilities.Image = utils_current_image;
					}
					else
						if (menu_name == "edit_menu")
						{
							edit_current_image= edit_saved_image;
							edit_inverted_current_image = edit_inverted_image;
							pictureBox_edit.Image = edit_current_image;
						}
		}

		/// <summary>
		/// Shortcuts for restore_menu_picture with a fixed name; the edit box has no such shortcut.
		/// </summary>
		public void restore_method_picture()
		{
			restore_menu_picture("method_menu");
		}
		public void restore_graphics_picture()
		{
			restore_menu_picture("graphics_menu");
		}
		public void restore_utils_picture()
		{
			restore_menu_picture("utils_menu");
		}



		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(image_menu));
            this.pictureBox_file = new System.Windows.Forms.PictureBox();
            this.pictureBox_method = new System.Windows.Forms.PictureBox();
            this.pictureBox_graphic = new System.Windows.Forms.PictureBox();
            this.pictureBox_utilities = new System.Windows.Forms.PictureBox();
            this.pictureBox_edit = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // pictureBox_file
            // 
            this.pictureBox_file.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_file.Image")));
            this.pictureBox_file.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_file.Name = "pictureBox_file";
            this.pictureBox_file.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_file.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_file.TabIndex = 4;
            this.pictureBox_file.TabStop = false;
            this.pictureBox_file.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_file_MouseDown);
            this.pictureBox_file.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_file_MouseUp);
            // 
            // pictureBox_method
            // 
            this.pictureBox_method.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_method.Image")));
            this.pictureBox_method.Location = new System.Drawing.Point(0, 64);
            this.pictureBox_method.Name = "pictureBox_method";
            this.pictureBox_method.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_method.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_method.TabIndex = 3;
            this.pictureBox_method.TabStop = false;
            this.pictureBox_method.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_method_MouseDown);
            this.pictureBox_method.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_method_MouseUp);
            // 
            // pictureBox_graphic
            // 
            this.pictureBox_graphic.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_graphic.Image")));
            this.pictureBox_graphic.Location = new System.Drawing.Point(0, 96);
            this.pictureBox_graphic.Name = "pictureBox_graphic";
            this.pictureBox_graphic.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_graphic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_graphic.TabIndex = 2;
            this.pictureBox_graphic.TabStop = false;
            this.pictureBox_graphic.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_graphic_MouseDown);
            this.pictureBox_graphic.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_graphic_MouseUp);
            // 
            // pictureBox_utilities
            // 
            this.pictureBox_utilities.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_utilities.Image")));
            this.pictureBox_utilities.Location = new System.Drawing.Point(0, 128);
            this.pictureBox_utilities.Name = "pictureBox_utilities";
            this.pictureBox_utilities.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_utilities.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_utilities.TabIndex = 1;
            this.pictureBox_utilities.TabStop = false;
            this.pictureBox_utilities.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_utilities_MouseDown);
            this.pictureBox_utilities.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_utilities_MouseUp);
            // 
            // pictureBox_edit
            // 
            this.pictureBox_edit.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_edit.Image")));
            this.pictureBox_edit.Location = new System.Drawing.Point(0, 32);
            this.pictureBox_edit.Name = "pictureBox_edit";
            this.pictureBox_edit.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_edit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_edit.TabIndex = 0;
            this.pictureBox_edit.TabStop = false;
            this.pictureBox_edit.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_edit_MouseDown);
            this.pictureBox_edit.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_edit_MouseUp);
            // 
            // image_menu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pictureBox_edit);
            this.Controls.Add(this.pictureBox_utilities);
            this.Controls.Add(this.pictureBox_graphic);
            this.Controls.Add(this.pictureBox_method);
            this.Controls.Add(this.pictureBox_file);
            this.Name = "image_menu";
            this.Size = new System.Drawing.Size(32, 160);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.image_menu_Paint);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
