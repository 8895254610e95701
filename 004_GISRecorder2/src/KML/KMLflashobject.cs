/*
 * Makes a map object blink by flipping its draw_inhibit flag on a Windows Forms timer. When
 * screenredraw is set, it asks the main form to repaint the map after each flip. stop ends the
 * blinking and leaves the object visible.
 */
using System;
using System.Windows.Forms;
using GISRecorder2;

namespace KML
{
    public class KMLflashobject
    {
        Timer timer1 = new Timer();
        public KMLObject ko = null;
        public bool screenredraw = false;
        public KMLflashobject(KMLObject ko, int interval)
        {
            this.ko = ko;
            timer1.Interval = interval;
            timer1.Tick += new EventHandler(timer1_Tick);
            timer1.Enabled = true;
            screenredraw = true;
        }
        public KMLflashobject(KMLObject ko, int interval, bool redraw)
        {
            this.ko = ko;
            timer1.Interval = interval;
            timer1.Tick += new EventHandler(timer1_Tick);
            timer1.Enabled = true;
            screenredraw = redraw;

        }
        void timer1_Tick(object sender, EventArgs e)
        {
            // The timer is paused during the toggle and repaint and restarted afterwards, so the
            // next flip comes a full interval after the redraw finishes.
            timer1.Enabled = false;
            ko.draw_inhibit = !ko.draw_inhibit;
            if (screenredraw)  @global.mainform.update_map_without_generation();
            timer1.Enabled = true;
        }
        public void stop()
        {
            timer1.Enabled = false;
            timer1.Tick -= new EventHandler(timer1_Tick);
            if (ko.draw_inhibit)
            {
                ko.draw_inhibit = false; //just to make sure they are restored.
                if (screenredraw) @global.mainform.update_map_without_generation();
            }

        }

    }
}
