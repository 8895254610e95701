using System;
using System.Drawing;
using System.Windows.Forms;
using GISRecorder2;

namespace GISRecorderMobile
{
    /// <summary>
    /// The graphics submenu: picks the graphical item (point, line or polygon) that taps and
    /// entered coordinates build (with a GIS schema loaded, the GIS ones, which offer its tables),
    /// and opens the DXF/DWG import. Like its sibling menus each
    /// button inverts on MouseDown and acts on MouseUp; the chosen item's picture stands on the
    /// top menu until the item is completed.
    /// </summary>
    public class graphics_menu : UserControl
    {
        private readonly image_menu topmenu;
        private readonly PictureBox[] buttons;
        private readonly Image[] saved_images;
        private readonly Image[] inverted_images;
        private static readonly string[] names = { "point", "line", "polygon", "dxf" };
        private static readonly pickmode[] modes = { pickmode.point, pickmode.lineconnect, pickmode.boundary };
        private static readonly pickmode[] gis_modes = { pickmode.point_with_gis, pickmode.lineconnect_with_gis, pickmode.boundary_with_gis };
        private bool mousedown = false;

        public graphics_menu(image_menu topmenu)
        {
            this.topmenu = topmenu;
            int scale = global.scale_up_factor();
            buttons = new PictureBox[names.Length];
            saved_images = new Image[names.Length];
            inverted_images = new Image[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                saved_images[i] = new Bitmap(global.ImageDir() + "/" + names[i] + ".png");
                inverted_images[i] = global.InvertImage(saved_images[i]);
                buttons[i] = new PictureBox();
                buttons[i].Name = "pictureBox_" + names[i];
                buttons[i].Image = saved_images[i];
                buttons[i].SizeMode = PictureBoxSizeMode.StretchImage;
                buttons[i].SetBounds(i * 33 * scale, 0, 32 * scale, 32 * scale);
                buttons[i].MouseDown += button_MouseDown;
                buttons[i].MouseUp += button_MouseUp;
                Controls.Add(buttons[i]);
            }
            Name = "graphics_menu";
            Size = new Size((names.Length * 33 - 1) * scale, 32 * scale);
        }

        private void button_MouseDown(object sender, MouseEventArgs e)
        {
            mousedown = true;
            int i = Array.IndexOf(buttons, sender);
            buttons[i].Image = inverted_images[i];
            buttons[i].Invalidate();
            Sounds.PlayBeep(oursounds.click);
        }

        private void button_MouseUp(object sender, MouseEventArgs e)
        {
            if (mousedown == false) return;
            mousedown = false;
            int i = Array.IndexOf(buttons, sender);
            buttons[i].Image = saved_images[i];
            buttons[i].Invalidate();
            global.close_all_submenus();
            if (i < modes.Length)
            {
                global.pickob = new pickobject(GIS.dataset != null ? gis_modes[i] : modes[i]);
                topmenu.replace_picture(saved_images[i], "graphics_menu");
                // a line or polygon is finished (or dropped) with the accept / cancel buttons
                if (i > 0) global.mainform.draw_buttons_show();
            }
            else
            {
                using (DXFConvert dxf = new DXFConvert())
                    dxf.ShowDialog();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Image image in saved_images) if (image != null) image.Dispose();
                foreach (Image image in inverted_images) if (image != null) image.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
