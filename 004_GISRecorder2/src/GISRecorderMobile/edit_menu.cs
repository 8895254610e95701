/*
 * Provides a row of five picture buttons for edit, undo, delete, home and ruler. Each press shows
 * an inverted image and plays a click; the release restores the image and acts through shared
 * GISRecorder2.global state. Delete, home and ruler set global.searchtype, which decides what the
 * next map click does. All buttons are scaled together by the device scale factor during
 * construction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GISRecorderMobile
{
    public partial class edit_menu : UserControl
    {
        /// <summary>
        /// File extension appended by get_image_file.
        /// </summary>
        string png = ".png";
        Image edit_saved_image = null;
        Image edit_inverted_image = null;
        Image edit_inactive_image = null;
        Image undo_saved_image = null;
        Image undo_inverted_image = null;
        Image delete_saved_image = null;
        Image delete_inverted_image = null;
        Image home_saved_image = null;
        Image home_inverted_image = null;
        Image ruler_saved_image = null;
        Image ruler_inverted_image = null;
        /// <summary>
        /// One flag shared by all buttons: any press sets it and the next release clears it, and a
        /// release acts only while it is set.
        /// </summary>
        bool mousedown = false;
        /// <summary>
        /// Screen scale factor taken from global.scale_up_factor in setup.
        /// </summary>
        int scale = 1;

        image_menu topmenu = null;
        
        public edit_menu(image_menu topmenu)
        {
            InitializeComponent();
            this.topmenu = topmenu;
            // Each designer image is copied into a new Bitmap, and its inverted copy is made for
            // the pressed state.
            edit_saved_image = new Bitmap(pictureBox_edit.Image);
            edit_inverted_image = (Image)GISRecorder2.global.InvertImage(edit_saved_image);
            undo_saved_image = new Bitmap(pictureBox_undo.Image);
            undo_inverted_image = GISRecorder2.global.InvertImage(undo_saved_image);
            delete_saved_image = new Bitmap(pictureBox_delete.Image);
            delete_inverted_image = GISRecorder2.global.InvertImage(delete_saved_image);
            home_saved_image = new Bitmap(pictureBox_home.Image);
            home_inverted_image = GISRecorder2.global.InvertImage(home_saved_image);
            ruler_saved_image = new Bitmap(pictureBoxRuler.Image);
            ruler_inverted_image = GISRecorder2.global.InvertImage(ruler_saved_image);
            // The edit images are reloaded from "pictureBox_edit.Image.png" in the image
            // directory, replacing the designer copies; the constructor throws if that file cannot
            // be loaded.
            edit_saved_image = new Bitmap(get_image_file("pictureBox_edit.Image"));
            edit_inverted_image = GISRecorder2.global.InvertImage(edit_saved_image);
            edit_inactive_image = new Bitmap(get_image_file("pictureBox_edit.Image"));
            // The button shows the normal image while tables are editable and the inactive image
            // otherwise.
            pictureBox_edit.Image = GISRecorder2.global.edittables ? edit_saved_image : edit_inactive_image;
            setup();
        }
        private void setup()
        {
            // Widths, heights and left offsets are multiplied by the factor, while tops stay 0. At
            // scale 2, each 32x32 button at left 64 becomes 64x64 at left 128, and the control
            // becomes 318x64.
            scale = GISRecorder2.global.scale_up_factor();
            this.Width *= scale;
            this.Height *= scale;
            pictureBox_edit.Width *= scale;
            pictureBox_edit.Height *= scale;
            pictureBox_edit.Left *= scale;
            pictureBox_undo.Width *= scale;
            pictureBox_undo.Height *= scale;
            pictureBox_undo.Left *= scale;
            pictureBox_delete.Width *= scale;
            pictureBox_delete.Height *= scale;
            pictureBox_delete.Left *= scale;
            pictureBox_home.Width *= scale;
            pictureBox_home.Height *= scale;
            pictureBox_home.Left *= scale;
            pictureBoxRuler.Width *= scale;
            pictureBoxRuler.Height *= scale;
            pictureBoxRuler.Left *= scale;
        }
        /// <summary>
        /// Frees the image copies this control holds; any exception stops the remaining disposals
        /// and is ignored.
        /// </summary>
        public void dispose_of_extra_bitmaps()
        {
            try
            {
                if (edit_saved_image != null) edit_saved_image.Dispose();
                if (edit_inverted_image != null) edit_inverted_image.Dispose();
                if (undo_saved_image != null) undo_saved_image.Dispose();
                if (undo_inverted_image != null) undo_inverted_image.Dispose();
                if (delete_saved_image != null) delete_saved_image.Dispose();
                if (delete_inverted_image != null) delete_inverted_image.Dispose();
                if (home_saved_image != null) home_saved_image.Dispose();
                if (home_inverted_image != null) home_inverted_image.Dispose();
                if (ruler_saved_image != null) ruler_saved_image.Dispose();
                if (ruler_inverted_image != null) ruler_inverted_image.Dispose();
                if (edit_saved_image != null) edit_saved_image.Dispose();
                if (edit_inverted_image != null) edit_inverted_image.Dispose();
                if (edit_inactive_image != null) edit_inactive_image.Dispose();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Builds the path with a "/" separator, for example
        /// &lt;ImageDir&gt;/pictureBox_edit.Image.png.
        /// </summary>
        string get_image_file(string name)
        {
            string imagedir = GISRecorder2.global.ImageDir();
            string fullpath = imagedir + "/" + name + png;
            return fullpath;
        }
        #region mouse_handlers
        private void pictureBox_edit_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_edit.Image = edit_inverted_image;            
            pictureBox_edit.Invalidate();
            Sounds.PlayBeep(oursounds.click);
            
        }

        private void pictureBox_edit_MouseUp(object sender, MouseEventArgs e)
        {
            // Ignores a release that was not preceded by a press, and clears the flag so one press
            // acts only once.
            if (!mousedown) return; mousedown = false;
            // Switches tables to editable and closes any open submenus.
            GISRecorder2.global.edittables = true;
            pictureBox_edit.Image = edit_saved_image;
            pictureBox_edit.Invalidate();            
            GISRecorder2.global.close_all_submenus();
        }

        private void pictureBox_undo_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_undo.Image = undo_inverted_image;
            pictureBox_undo.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        private void pictureBox_undo_MouseUp(object sender, MouseEventArgs e)
        {
            if (!mousedown) return; mousedown = false;
            pictureBox_undo.Image = undo_saved_image;
            pictureBox_undo.Invalidate();
            GISRecorder2.global.close_all_submenus();
            // Removes the last node of the current KML, if there is one, and redraws without
            // regenerating tiles.
            if (GISRecorder2.global.kml!=null) GISRecorder2.global.kml.removelastnode();
            GISRecorder2.global.mainform.update_map_without_generation();
        }

        private void pictureBox_delete_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_delete.Image = delete_inverted_image;
            pictureBox_delete.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        private void pictureBox_delete_MouseUp(object sender, MouseEventArgs e)
        {
            if (!mousedown) return; mousedown = false;
            pictureBox_delete.Image = delete_saved_image;
            pictureBox_delete.Invalidate();            
            GISRecorder2.global.close_all_submenus();
            bool deletedall = false;
            // Offers to clear everything only when there are constructions. Answering yes clears
            // both lists and redraws. Answering no, or having no constructions, enters delete
            // mode, where the next map click picks the item to delete.
            if (GISRecorder2.global.konstructs != null)
                if (GISRecorder2.global.konstructs.intersections.Count > 0 | GISRecorder2.global.konstructs.items.Count > 0)
                {
                    bool answer = MessageBoxCustom.NiceYNMessageBox("Delete Constructions?", "");                    
                    if (answer)
                    {
                        GISRecorder2.global.konstructs.intersections.Clear();
                        GISRecorder2.global.konstructs.items.Clear();
                        deletedall = true;
                        GISRecorder2.global.mainform.update_map_without_generation();
                    }
                }
            if (!deletedall)
            {
                MessageBox.Show("Click on item to delete", "Delete Object");
                GISRecorder2.global.searchtype = GISRecorder2.search_type.delete;
            }
        }

        private void pictureBox_home_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBox_home.Image = home_inverted_image;
            pictureBox_home.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }


        private void pictureBox_home_MouseUp(object sender, MouseEventArgs e)
        {
            if (!mousedown) return; mousedown = false;
            pictureBox_home.Image = home_saved_image;
            pictureBox_home.Invalidate();            
            GISRecorder2.global.close_all_submenus();
            // The main form is brought to front and focused so that the next click lands on the
            // map and sets the home point.
            MessageBoxCustom.NiceTimedMessageBox("Click on position you want to be your new home point", 2000);
            GISRecorder2.global.mainform.BringToFront();
            GISRecorder2.global.mainform.Focus();
            GISRecorder2.global.searchtype = GISRecorder2.search_type.homepoint;
            GISRecorder2.global.mainform.update_map_without_generation();
        }

        /// <summary>
        /// Unlike the other buttons, the ruler press keeps its current image.
        /// </summary>
        private void pictureBoxRuler_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            pictureBoxRuler.Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        private void pictureBoxRuler_MouseUp(object sender, MouseEventArgs e)
        {
            if (!mousedown) return; mousedown = false;
            // Acts as a toggle. When both distance endpoints are set, they are cleared and the top
            // menu picture is restored. Otherwise a measurement starts at the first point, and the
            // top menu shows the ruler image while it runs.
            if ((GISRecorder2.global.Distearth1 != null) && (GISRecorder2.global.Distearth2 != null))
            {//remove markers and stop function
                GISRecorder2.global.Distearth1 = null;
                GISRecorder2.global.Distearth2 = null;
                pictureBoxRuler.Image = ruler_saved_image;
                pictureBoxRuler.Invalidate();                
                GISRecorder2.global.close_all_submenus();
                topmenu.restore_menu_picture("edit_menu");
            }
            else
            {
                GISRecorder2.global.searchtype = GISRecorder2.search_type.distpoint1;
                pictureBoxRuler.Invalidate();                
                GISRecorder2.global.close_all_submenus();
                topmenu.replace_picture(ruler_saved_image, "edit_menu");
            }
        }
        #endregion

    }
}
