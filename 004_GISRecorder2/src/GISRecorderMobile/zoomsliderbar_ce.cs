using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Shapes;
using GISRecorder2;

namespace GISRecorderMobile
{
    //
    ///<summary>
    /// class for maintining the zoomslider bar for zoom control
    ///</summary>
    //
    public class zoomsliderbar_ce
    {
        /// <summary>
        /// Vertical zoom control: a plus button at the top, a column of blocks bars, and a minus
        /// button at the bottom. Bar 0 is the top bar, and the zoom level is blocks minus the bar
        /// index.
        /// </summary>
        Rectangle rect = new Rectangle();//temp rectangle for entire zoomslider bar
        int xorg = 0;//the 'center' of all the bars
        int yorg = 0;
        int blockht = 9;//the height of 1 bar
        int blockwd = 10;//the width of 1 bar
        int blocks = 22;//the total number of bars
        int ht = 0;//the height of the entire zoomslider bar
        int wd = 0;//the width of the entire zoomslider bar
        int x0 = 0;//the 'center' of all the bars
        int y0 = 0;
        int markerlevel = 0;//the current zoomslider level
        int startht = 0;//the starting height of the bars
        int xplus = 0;//the 'center' of the plus button
        int yplus = 0;
        int xminus = 0;//the 'center' of the minus button
        int yminus = 0;

        int plusht = 17;//the height of the '+' button
        int pluswd = 23;//the width of the '+' button
        int minusht = 17;//the height of the '-' button
        int minuswd = 23;//the width of the '-' button
        int leeway = 8;//extra space
        int scale = 1;

        Rectangle rplus = new Rectangle();//the rectangle for the plus button
        Rectangle rminus = new Rectangle();//the rectangle for the minus button

        List<Rectangle> rects = new List<Rectangle>();//the list of rectangles for each bar

        //define colours
        Color back = Color.White;
        Color fore = Color.LightGray;

        bool valid = false;//whether all units are setted up

        //
        //define mouse pick
        //
        enum mousepick
        {
            off,//nothing
            onplus,//in the plus button
            onminus,//in the minus button
            onmark,//on the marker level
            onpip//in one of the bars
        }

        //set the mouse pick
        mousepick mpick = mousepick.off;

        //constructor
        //for calling with default zoom level and the screen scale
        public zoomsliderbar_ce(int xorg, int yorg, int default_zoom_level)
        {
            setup(xorg, yorg, default_zoom_level, global.scale_up_factor());
        }

        //with an explicit scale
        public zoomsliderbar_ce(int xorg, int yorg, int default_zoom_level, int scale)
        {
            setup(xorg, yorg, default_zoom_level, scale);
        }

        //setup up the locations of the buttons and originators
        void setup(int xorg, int yorg, int default_zoom_level, int scale)
        {
            blockht *= scale;
            blockwd *= scale;

            plusht *= scale;
            pluswd *= scale;
            minusht *= scale;
            minuswd *= scale;
            leeway *= scale;
            this.scale = scale;

            // Centres the button on xorg. With scale 1 and xorg 100: 100 - 11 - 1 = 88.
            xplus = xorg - pluswd / 2 - 1;
            yplus = yorg;

            x0 = xorg - blockwd / 2 - 1;
            y0 = yplus + plusht;

            wd = pluswd;

            this.xorg = xorg;
            this.yorg = yorg;

            xminus = xorg - minuswd / 2 - 1;
            // The minus button sits directly under the last bar. With scale 1 and yorg 0: 17 +
            // 9*22 = 215.
            yminus = y0 + blockht * blocks;

            // Total height from the top of the plus button to the bottom of the minus button. This
            // does not depend on yorg, because the bound starts at yplus.
            ht = plusht + blockht * blocks + minusht;

            // A default zoom of 22 maps to bar 0 at the top, and zoom 1 maps to bar 21.
            markerlevel = blocks - default_zoom_level;
            valid = true;

            // Must come after wd, ht and the leeway scaling above, because the bound is built from
            // them.
            rect = get_bound();

            //set up button holding rectangles
            rplus = new Rectangle(xplus, yplus, pluswd, plusht);
            rminus = new Rectangle(xminus, yminus, minuswd, minusht);

            //set up the list of bar rectangles
            for (int i = 0; i < blocks; i++)
            {
                int y = y0 + +i * blockht;
                Rectangle r = new Rectangle(x0, y, blockwd, blockht);
                rects.Add(r);
            }
        }
        //
        //check if point within the given rectangle but with leeway
        //
        bool contains(int x, int y, Rectangle r)
        {
            // Only the vertical extent of r is tested. Horizontally the hit area is always the
            // widened button column, so a click slightly beside the bars still registers.
            Rectangle r1 = new Rectangle(xplus - leeway, r.Top, wd + 2 * leeway, r.Height);
            return r1.Contains(x, y);
        }

        //
        //return bounding rectangle
        //
        Rectangle get_bound()
        {
            Rectangle rect = new Rectangle();
            rect = new Rectangle(xplus - leeway, yplus, wd + 2 * leeway, ht);
            return rect;
        }

        //
        //check if point within bounding rectangle
        //
        bool in_bound(int x, int y)
        {
            return rect.Contains(x, y);
        }

        //
        //test if on plus
        //
        bool on_plus(int x, int y)
        {
            return contains(x, y, rplus);
        }

        //
        //test if on minus
        //
        bool on_minus(int x, int y)
        {
            return contains(x, y, rminus);
        }


        //
        //test which pip in rectangle
        //
        int in_piprect(int x, int y)
        {
            for (int i = 0; i < blocks; i++)
            {
                if (contains(x, y, rects[i]))
                    return i;
            }
            return -1;
        }


        //
        //test if on zoom pip
        //
        int on_pip(int x, int y)
        {
            return in_piprect(x, y);
        }


        //
        //test if on zoom current level
        //
        bool on_marker(int x, int y)
        {
            int pip = in_piprect(x, y);
            if (pip < 0) return false;
            // A press hits the marker only when it lands on the bar that is currently selected.
            // Other bars count as a plain bar click.
            if (pip != markerlevel) return false;
            return true;
        }

        //
        //draw the zoom slider
        //
        public void draw(Graphics g)
        {

            if (!valid)
                return;
            draw_bars(g);
            draw_plus(g);
            draw_minus(g);
        }

        //
        //...draw marker
        //
        public void draw_marker2(Graphics g, int zoomlevel)
        {
            zoomlevel = zoom_clipped(zoomlevel);

            Pen pen = new Pen(Color.Gray);
            Pen outerpen = new Pen(Color.White);
            int sz = 2;

            Rectangle r = rects[zoomlevel];
            Pen p = pen;

            for (int i = 0; i <= sz; i++)
            {
                Rectangle r2 = new Rectangle(r.Left - i, r.Top - i, r.Width + 2 * i, r.Height + 2 * i);
                g.DrawRectangle(p, r2);
            }
            pen.Dispose();
            outerpen.Dispose();
        }

        /// <summary>
        /// Keeps the index within rects. For example, -3 becomes 0 and 30 becomes 21.
        /// </summary>
        int zoom_clipped(int zoomlevel)
        {
            if (zoomlevel < 0)
                return 0;
            if (zoomlevel >= rects.Count)
                return rects.Count - 1;
            return zoomlevel;
        }

        //
        //...draw marker
        //
        public void draw_marker(Graphics g, int zoomlevel)
        {
            zoomlevel = zoom_clipped(zoomlevel);

            Pen pen = new Pen(Color.Gray);
            int sz = 2;

            Rectangle r = rects[zoomlevel];
            Pen p = pen;

            Rectangle r2 = new Rectangle(r.Left - sz,
                                         r.Top - sz,
                                         r.Width + 2 * sz,
                                         r.Height + 2 * sz);
            g.DrawRectangle(p, r2);
            pen.Dispose();
            Point pt1 = new Point(r.Left - sz, r.Top - sz);
            Point pt2 = new Point(pt1.X, pt1.Y + r.Height + 2 * sz);
            // The triangle points 6 pixels inward from the left edge of the marker frame. The
            // right-hand one mirrors it.
            Point ptmid = new Point(pt1.X + 6, (pt1.Y + pt2.Y) / 2);
            global.fill_triangle(g, Color.Gray, pt1, pt2, ptmid);

            pt1 = new Point(r.Left - sz + r.Width + 2 * sz, r.Top - sz);
            pt2 = new Point(pt1.X, pt1.Y + r.Height + 2 * sz);
            ptmid = new Point(pt1.X - 6, (pt1.Y + pt2.Y) / 2);
            global.fill_triangle(g, Color.Gray, pt1, pt2, ptmid);
        }

        //
        //...draw bar
        //
        public void draw_bar(Graphics g, int zoomlevel)
        {
            zoomlevel = zoom_clipped(zoomlevel);

            Rectangle r = rects[zoomlevel];

            //clear background - bar
            Brush b = new SolidBrush(back);

            g.FillRectangle(b, r);
            b.Dispose();

            //set background - bar
            Brush b2 = new SolidBrush(fore);

            // Fill width grows with the bar index, from 1 pixel at bar 0 to 11 at bar 21 (1 +
            // 21/2), giving a wedge shape.
            g.FillRectangle(b2, r.Left, r.Top, 1 + zoomlevel / 2, r.Height);

            b2.Dispose();

            System.Drawing.Color c = (global.imagetype == 2) ? Color.DarkGray : Color.LightGray;
            g.DrawRectangle(new Pen(c), r);
        }

        //
        //...draw many bars
        //
        public void draw_bars(Graphics g)
        {
            for (int i = 0; i < blocks; i++)
            {
                draw_bar(g, i);
            }
            // Drawn after all the bars, so the frame is not painted over.
            draw_marker(g, markerlevel);
        }

        //
        //...draw plus button
        //
        public void draw_plus(Graphics g)
        {
            Rectangle r = new Rectangle(xplus, yplus, pluswd, plusht);

            Brush backb = new SolidBrush(back);
            Pen forep = new Pen(fore);
            Brush forebg = new SolidBrush(fore);

            g.FillEllipse(backb, r);
            g.DrawEllipse(forep, r);

            int gap = 5;//perimeter length
            int lital = 2;

            // Centres the plus sign on the button. The arms are 11 pixels long (2*5+1) and 5
            // pixels thick (2*2+1), and they are not scaled.
            int x0 = xplus + pluswd / 2 + 1;
            int y0 = yplus + plusht / 2 + 1;

            int i1 = x0 - gap;
            int i2 = y0 - lital;
            int i3 = 2 * gap + 1;
            int i4 = 2 * lital + 1;

            Rectangle r2 = new Rectangle(i1, i2, i3, i4);
            g.FillRectangle(forebg, r2);

            i1 = x0 - lital;
            i2 = y0 - gap;
            r2 = new Rectangle(i1, i2, i4, i3);
            g.FillRectangle(forebg, r2);

            backb.Dispose();
            forep.Dispose();
            forebg.Dispose();
        }
        public void draw_minus(Graphics g)
        {
            Rectangle r = new Rectangle(xminus, yminus, minuswd, minusht);

            Brush backb = new SolidBrush(back);
            Pen forep = new Pen(fore);
            Brush forebg = new SolidBrush(fore);

            g.FillEllipse(backb, r);
            g.DrawEllipse(forep, r);

            int gap = 5;//maximum length for +
            int lital = 2;//thickness of +

            // Uses the plus button's size, which matches the minus button's size.
            int x0 = xminus + pluswd / 2 + 1;
            int y0 = yminus + plusht / 2 + 1;

            int i1 = x0 - gap;
            int i2 = y0 - lital;
            int i3 = 2 * gap + 1;
            int i4 = 2 * lital + 1;

            Rectangle r2 = new Rectangle(i1, i2, i3, i4);
            g.FillRectangle(forebg, r2);
            g.FillRectangle(forebg, r2);

            backb.Dispose();
            forep.Dispose();
            forebg.Dispose();
        }

        //
        //..mouse events
        //

        public bool mousedown(int x, int y)
        {
            // Clears the pick first, so a press outside the control cannot leave an old drag state
            // active for mouse_move and mouse_up.
            mpick = mousepick.off;
            if (!in_bound(x, y))
                return false;
            if (on_plus(x, y))
            {
                mpick = mousepick.onplus;
                return true;
            }
            // Tested before the bars so that grabbing the current bar starts a drag instead of
            // selecting a bar.
            if (on_marker(x, y))
            {
                mpick = mousepick.onmark;
                return true;
            }
            if (on_minus(x, y))
            {
                mpick = mousepick.onminus;
                return true;
            }
            int onpip = on_pip(x, y);
            if (onpip >= 0)
            {
                mpick = mousepick.onpip;
                markerlevel = onpip;
                return true;
            }

            return false;
        }

        public bool mouse_move(int x, int y)
        {
            if (mpick != mousepick.onmark)
                return false;
            int pip = on_pip(x, y);
            if (pip < 0)
                return false;
            if (pip != markerlevel)
            {
                markerlevel = pip;
                Sounds.PlayNote(pip);
                global.mainform.update_map_without_generation();
                // Pumps pending messages so the map repaints during the drag before the next move
                // event.
                Application.DoEvents();
            }
            return true;
        }

        public bool mouse_up(int x, int y)
        {
            // The pick is saved and cleared before any action runs, so each press triggers at most
            // one zoom change.
            mousepick m = mpick;
            mpick = mousepick.off;
            if (m == mousepick.onmark)
            {
                // A marker drag falls through to the chain below. No later branch matches onmark,
                // so it ends in return false even though the zoom was applied.
                global.zoomlevel = blocks - markerlevel;
                Sounds.PlayNote(markerlevel);
                // Cached tiles are cleared before the map is redrawn at the new zoom level.
                global.mainform.tiles.Clear();
                global.mainform.update_map();

            }
            if (m == mousepick.onplus)
            {
                // Bar 0 is the top bar, the highest zoom level, so plus stops there.
                if (markerlevel == 0)
                    return false;
                markerlevel--;
                global.zoomlevel = blocks - markerlevel;
                Sounds.PlayNote(markerlevel);
                global.mainform.tiles.Clear();
                global.mainform.update_map();
                return true;
            }
            else if (m == mousepick.onminus)
            {
                if (markerlevel >= blocks - 1)
                    return false;
                markerlevel++;
                global.zoomlevel = blocks - markerlevel;
                Sounds.PlayNote(markerlevel);
                global.mainform.tiles.Clear();
                global.mainform.update_map();
                return true;
            }
            else if (m == mousepick.onpip)
            {
                int onpip = on_pip(x, y);
                if (onpip >= 0)
                    markerlevel = onpip;
                global.zoomlevel = blocks - markerlevel;
                Sounds.PlayNote(markerlevel);
                global.mainform.tiles.Clear();
                global.mainform.update_map();
                return true;
            }
            else
                return false;
        }

        public void mousePlus()
        {
            if (markerlevel == 0)
                return;
            markerlevel--;
            global.zoomlevel = blocks - markerlevel;
            Sounds.PlayNote(markerlevel);
            global.mainform.tiles.Clear();
            global.mainform.update_map();
        }

        public void mouseMinus()
        {
            if (markerlevel >= blocks - 1)
                return;
            markerlevel++;
            global.zoomlevel = blocks - markerlevel;
            Sounds.PlayNote(markerlevel);
            global.mainform.tiles.Clear();
            global.mainform.update_map();
        }

    }//class
}//namespace
