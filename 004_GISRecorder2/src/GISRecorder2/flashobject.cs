/*
 * Makes a shape on the map picture blink, and briefly inverts a PictureBox image. flashobject
 * copies global.mapbox_bitmap when it is built and draws a red line or circle on a second copy. A
 * static WinForms timer then swaps global.mapbox_bitmap between the two copies until the flash
 * count runs out, then puts the saved copy back and redraws the map. flash.picture blocks while it
 * shows an inverted image for 300 ms.
 */
namespace GISRecorder2
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class flashobject
    {

        /// <summary>
        /// Static, so every flashobject shares this one timer; handlerenabled tracks only this
        /// instance's subscription.
        /// </summary>
        protected static Timer flashTimer = new System.Windows.Forms.Timer();
        private Bitmap mapbox_bitmap_saved = null;
        private Bitmap mapbox_bitmap_modified = null;
        private bool handlerenabled = false;
        private int interval = 250;
        private int flashtimes = 3;
        private bool show = false; //alternate starting with show==false

        public flashobject()
        {
            copy_original_bitmap();
        }

        public flashobject(int interval, int flashtimes)
        {
            copy_original_bitmap();
            this.interval = interval;
            this.flashtimes = flashtimes;
        }

        /// <summary>
        /// Invalidating and then pumping messages lets a pending repaint of the map box run before
        /// the copy is taken. On any exception the saved copy stays null, so both flash methods
        /// return false; the constructors ignore this result.
        /// </summary>
        private bool copy_original_bitmap()
        {
            try
            {
                global.mainform.mapbox.Invalidate();
                Application.DoEvents();
                mapbox_bitmap_saved = new Bitmap(global.mapbox_bitmap.Width, global.mapbox_bitmap.Height);
                Graphics g = Graphics.FromImage(mapbox_bitmap_saved);
                g.DrawImage(GISRecorder2.global.mapbox_bitmap, 0, 0);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The line goes on a fresh copy of the current global.mapbox_bitmap, not on the saved
        /// copy, in red and 3 pixels wide. Blinking then starts.
        /// </summary>
        public bool flash_line(Point p1, Point p2)
        {
            if (mapbox_bitmap_saved == null) return false;

            try
            {
                this.mapbox_bitmap_modified = new Bitmap(this.mapbox_bitmap_saved.Width, this.mapbox_bitmap_saved.Height);
                Graphics g = Graphics.FromImage(mapbox_bitmap_modified);
                g.DrawImage(GISRecorder2.global.mapbox_bitmap, 0, 0);
                Pen pen = new Pen(System.Drawing.Color.Red, 3);
                g.DrawLine(pen, p1.X, p1.Y, p2.X, p2.Y);
                pen.Dispose();
                enable_handler();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The radius is the distance between the two points, rounded down to whole pixels. A
        /// radius of zero returns false with no flash. The ellipse box is the circle's bounding
        /// square, so radius 5 at (10,10) gives a 10 by 10 box at (5,5).
        /// </summary>
        public bool flash_circle(Point pcen, Point pedge)
        {
            if (mapbox_bitmap_saved == null) return false;
            try
            {
                this.mapbox_bitmap_modified = new Bitmap(this.mapbox_bitmap_saved.Width, this.mapbox_bitmap_saved.Height);
                Graphics g = Graphics.FromImage(mapbox_bitmap_modified);
                g.DrawImage(GISRecorder2.global.mapbox_bitmap, 0, 0);
                Pen pen = new Pen(System.Drawing.Color.Red, 1);
                double distance = global.sqr(pcen.X - pedge.X) + global.sqr(pcen.Y - pedge.Y);
                distance = distance > 0 ? global.sqrt(distance) : 0;
                int idistance = (int)Math.Floor(distance);                
                if (idistance == 0) return false;
                g.DrawEllipse(pen, pcen.X - idistance, pcen.Y - idistance, 2 * idistance, 2 * idistance);                
                pen.Dispose();
                enable_handler();
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The guard stops this instance from adding its Tick handler twice if another shape is
        /// flashed before the first one ends.
        /// </summary>
        private void enable_handler()
        {
            if (handlerenabled) return;
            flashTimer.Interval = interval;
            flashTimer.Enabled = true;
            flashTimer.Tick += new System.EventHandler(flashTimer_Timeout);
            handlerenabled = true;            
        }

        private void disable_handler()
        {
            if (!handlerenabled) return;

            flashTimer.Tick -= new System.EventHandler(flashTimer_Timeout);
            flashTimer.Enabled = false;
            handlerenabled = false;
            global.mapbox_bitmap = mapbox_bitmap_saved;
            global.mainform.update_map_without_generation();
        }

        /// <summary>
        /// When show is false a tick shows the modified copy, and when it is true it shows the
        /// saved copy; only saved ticks count down. With flashtimes 3 the count goes 2, 1, 0, -1 on
        /// ticks 2, 4, 6 and 8, so the shape appears four times and the flash ends after eight
        /// ticks, which is 2 s at 250 ms.
        /// </summary>
        protected void flashTimer_Timeout(Object myObject, EventArgs myEventArgs)
        {            
            flashTimer.Enabled = false;
            global.mapbox_bitmap = show ? mapbox_bitmap_saved : mapbox_bitmap_modified;
            global.mainform.mapbox.Invalidate();

            if (show) flashtimes--;

            if (show && flashtimes < 0)
            {
                disable_handler();
            }
            else
            {
                show = !show;        
                flashTimer.Interval = interval;
                flashTimer.Enabled = true;
            }
            GISRecorderMobile.Sounds.PlayBeep(GISRecorderMobile.oursounds.click);
        }
    }

    public class flash
    {
        /// <summary>
        /// The UI keeps painting during the 300 ms wait because the spin loop on
        /// Environment.TickCount pumps messages. After the wait the saved copy goes back into the
        /// box and a click plays.
        /// </summary>
        public static void picture(PictureBox pbox)
        {
            
            Image Image_saved = new System.Drawing.Bitmap(pbox.Image);
            Image Image_modified = GISRecorder2.global.InvertImage(Image_saved);
            pbox.Image = Image_modified;
            pbox.Invalidate();
            Application.DoEvents();
            int timedelay=300;

            int ready = timedelay + System.Environment.TickCount;
            while (ready > System.Environment.TickCount)
            {
                Application.DoEvents();
            }
            pbox.Image = Image_saved;
            pbox.Invalidate();
            Application.DoEvents();
            pbox.Invalidate();
            GISRecorderMobile.Sounds.PlayBeep(GISRecorderMobile.oursounds.click);
        }
            public flash()
        {
        }
    }
}
