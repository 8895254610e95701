/*
 * Stamps small coloured markers onto a Bitmap, centred on a given pixel. Each public dot method
 * loads its PNG from global.ImageDir() on first use and keeps it in a static field for later
 * calls. While that field is null, as after a failed load, each call tries the file again and
 * draws a blue pixel ring with Bigcirkle instead. All state is static and shared by every caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace GISRecorder2
{
    public class point
    {
        static Pen nodePen = new Pen(Color.Blue);
        static Brush nodeBrush = new SolidBrush(Color.Blue);

        static Pen unnodePen = new Pen(Color.White);
        static Brush unnodeBrush = new SolidBrush(Color.White);

        /// <summary>
        /// Cache of loaded marker images, one per colour; each stays null until its load succeeds.
        /// </summary>
        static Bitmap reddot = null;
        static Bitmap greendot = null;
        static Bitmap bluedot = null;
        static Bitmap yellowdot = null;
        static Bitmap orangedot = null;
        static Bitmap browndot = null;
        static Bitmap purpledot = null;
        static Bitmap smallpurpledot = null;
        static string png = ".png";

        /// <summary>
        /// Sets 24 pixels forming a ring about 4 pixels in radius: five-pixel runs at x±4 and y±4,
        /// plus the four diagonal pixels at ±3. A pixel outside the bitmap makes SetPixel throw,
        /// and the error is shown in a message box, so a marker within 4 pixels of the edge raises
        /// one.
        /// </summary>
        public static void Bigcirkle(Bitmap img, int ix, int iy)
        {
            try
            {
                //this is quite slow!

                
                for (int i = -2; i <= 2; i++)
                {
                    img.SetPixel(ix + 4, iy + i, nodePen.Color);
                    img.SetPixel(ix - 4, iy + i, nodePen.Color);
                }
                for (int i = -2; i <= 2; i++)
                {
                    img.SetPixel(ix + i, iy + 4, nodePen.Color);
                    img.SetPixel(ix + i, iy - 4, nodePen.Color);
                }
                img.SetPixel(ix + 3, iy + 3, nodePen.Color);
                img.SetPixel(ix + 3, iy - 3, nodePen.Color);
                img.SetPixel(ix - 3, iy + 3, nodePen.Color);
                img.SetPixel(ix - 3, iy - 3, nodePen.Color);
            }
            catch (Exception e)
            {
                MessageBox.Show("Creating big circle image has created an exception: " + e.Message);
            }
        }
        static string get_image_file (string name)
        {
            // For example, "reddot" gives ImageDir() + "/reddot.png".
            string file = global.ImageDir() + "/" + name + png;
            return file;                      
        }

        /// <summary>
        /// Returns null on any failure, such as a missing or unreadable file, and callers then draw
        /// the fallback ring.
        /// </summary>
        static Bitmap loadbitmap(string rootname)
        {
            try
            {
                string file = get_image_file(rootname);
                Bitmap box = new Bitmap(file);
                return box;
            }
            catch (Exception)
            {               
                return null;
            }
        }

        /// <summary>
        /// Offsets by half the image size so its centre lands on (ix, iy): a 16 by 16 image at
        /// (100, 50) is drawn from (92, 42). Errors are ignored and nothing is drawn.
        /// </summary>
        static void drawbitmap(Bitmap img, int ix, int iy, Bitmap bmp)
        {
            try
            {
                Point org = new Point(bmp.Width/2, bmp.Height/2);
                ix = ix - org.X;
                iy = iy - org.Y;
                Graphics g = Graphics.FromImage(img);
                g.DrawImage(bmp, ix, iy);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Every dot method follows this pattern: load on first use, draw the image centred if it
        /// loaded, otherwise draw the blue ring.
        /// </summary>
        public static void Reddot(Bitmap img, int ix, int iy)
        {

            if (reddot == null)
            {
                reddot =  loadbitmap("reddot");
            }
            if (reddot == null)
            {
                Bigcirkle(img, ix, iy);
            }
            else
            {
                drawbitmap(img, ix, iy, reddot);
            }


        }

        public static void Greendot(Bitmap img, int ix, int iy)
        {

            if (greendot == null)
            {
                greendot = loadbitmap("greendot");
            }
            if (greendot == null)
            {
                Bigcirkle(img, ix, iy);
            }
            else
            {
                drawbitmap(img, ix, iy, greendot);
            }


        }
        public static void Bluedot(Bitmap img, int ix, int iy)
        {

            if (bluedot == null)
            {
                bluedot = loadbitmap("bluedot");
            }
            if (bluedot == null)
            {
                Bigcirkle(img, ix, iy);
            }
            else
            {
                drawbitmap(img, ix, iy, bluedot);
            }


        }
        public static void Yellowdot(Bitmap img, int ix, int iy)
        {

            if (yellowdot == null)
            {
                yellowdot = loadbitmap("yellowdot");
            }
            if (yellowdot == null)
            {
                Bigcirkle(img, ix, iy);
            }
            else
            {
                drawbitmap(img, ix, iy, yellowdot);
            }


        }
        public static void Orangedot(Bitmap img, int ix, int iy)
        {

            if (orangedot == null)
            {
                orangedot = loadbitmap("orangedot");
            }
            if (orangedot == null)
            {
                Bigcirkle(img, ix, iy);
            }
            else
            {
                drawbitmap(img, ix, iy, orangedot);
            }


        }
        public static void Purpledot(Bitmap img, int ix, int iy)
        {

            if (purpledot == null)
            {
                purpledot = loadbitmap("purpledot");
            }
            if (purpledot == null)
            {
                Bigcirkle(img, ix, iy);
            }
            else
            {
                drawbitmap(img, ix, iy, purpledot);
            }


        }
        public static void Browndot(Bitmap img, int ix, int iy)
        {

            if (browndot == null)
            {
                browndot = loadbitmap("browndot");
            }
            if (browndot == null)
            {
                Bigcirkle(img, ix, iy);
            }
            else
            {
                drawbitmap(img, ix, iy, browndot);
            }


        }

        /// <summary>
        /// Loads small_purple_dot, while each other method's file name is its own name in lower
        /// case.
        /// </summary>
        public static void SmallPurpledot(Bitmap img, int ix, int iy)
        {

            if (smallpurpledot == null)
            {
                smallpurpledot = loadbitmap("small_purple_dot");
            }
            if (smallpurpledot == null)
            {
                Bigcirkle(img, ix, iy);
            }
            else
            {
                drawbitmap(img, ix, iy, smallpurpledot);
            }


        }

    }
}
