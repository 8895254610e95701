/*
 * Shows a window that plots rover positions, corrected positions and known fixed points on a
 * pannable, zoomable grid. The constructor takes the point lists and a link list from its caller,
 * finds a median anchor, and stores anchor-relative copies of every point so that plotted values
 * stay small, then fits the screen transform stran to their extent. Each paint pushes the current
 * zoom into stran, draws the background, grid, points, links, labels and overall medians, then
 * redraws the legend. Mouse dragging shifts stran's screen centre, and releasing folds that shift
 * into its world centre; the zoom buttons change scale and request a repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GISRecorder2;

namespace WelbeLor
{
    public partial class map : Form
    {
        /// <summary>
        /// Raw inputs from the caller, in their own coordinates; the *_coords lists below hold the
        /// same points minus the anchor and are what gets drawn.
        /// </summary>
        List<polar> rover_map = new List<polar>();
        List<polar> corrected_map = new List<polar>();
        List<polar> actual_map = new List<polar>();
        List<coord> rover_coords = new List<coord>();
        List<coord> corrected_coords = new List<coord>();
        List<coord> actual_coords = new List<coord>();
        /// <summary>
        /// Anchor-relative subset of rover_coords holding only rover points whose KMLpoint flag is
        /// set; these are drawn a second time as red circles.
        /// </summary>
        List<coord> kml_coords = new List<coord>();
        /// <summary>
        /// Pairs built by get_min_dist: for each fixed point, one entry to its nearest flagged
        /// rover point and one to the corrected point linked to that rover; either end may be null.
        /// </summary>
        List<polar> min_dist = new List<polar>();
        /// <summary>
        /// Entry i is the rover_map index that corrected point i belongs to; get_min_dist searches
        /// it by value and painting reads it by position.
        /// </summary>
        List<int> link_cors_to_rovs = new List<int>();
        /// <summary>
        /// Drag state: set on mouse down and cleared on mouse up, so mouse moves only pan while a
        /// button is held.
        /// </summary>
        bool pendown = false;
        Point mouseoffset = new Point(0, 0);
        Point mousestart = new Point(0, 0);
        /// <summary>
        /// Screen centre of stran when the drag began; each move sets the new centre from this plus
        /// the total drag offset, so small rounding errors do not add up.
        /// </summary>
        Point stranstart = new Point(0, 0);

        simpletransform stran = new simpletransform();
        /// <summary>
        /// Base grid spacing passed to draw_grid; chosen_width raises it by powers of ten until the
        /// view holds at most maxgridlines cells.
        /// </summary>
        double width = 1.0;
        int maxgridlines = 20;

        /// <summary>
        /// Number of corrected points grouped together for the median and average crosses;
        /// overwritten in the constructor by cartcor and then by halt_time if that parses.
        /// </summary>
        public int quantum_size = 11;
        public bool show_original_data = true;
        public bool show_mads = false;

        public mivazo_corrections cartcor = null;

        /// <summary>
        /// Extent of all anchor-relative points plus the origin, used once to set up stran.
        /// </summary>
        rboxrec minmax = new rboxrec();
        int index = 0;
        /// <summary>
        /// Zoom factor; get_map_detail copies it into stran on every paint, so changing it and
        /// calling Invalidate is enough to rezoom.
        /// </summary>
        double scale = 1.0;
        coord anchor = new coord();

        public map(mivazo_corrections cartcor, List<polar> rover_map, List<polar> corrected_map, List<polar> actual_map, List<int> link_cors_to_rovs, int index, double scale, string halt_time)
        {
            // The fields must be set before get_anchor_coord runs, since it reads rover_map and
            // corrected_map.
            this.cartcor = cartcor;
            this.quantum_size = cartcor.quantum_size;
            this.show_original_data = cartcor.show_original_data;
            this.show_mads = cartcor.show_mads;
            this.rover_map = rover_map;
            this.corrected_map = corrected_map;
            this.actual_map = actual_map; 
            this.link_cors_to_rovs = link_cors_to_rovs;
            this.index = index;
            this.scale = scale;
            // The anchor is needed before get_max_coord shifts the points by it.
            anchor = get_anchor_coord();
            // Creates the controls and sets ClientSize, which ClientRectangle below depends on.
            InitializeComponent();

			int halt = 0;
			// A halt time that parses as an integer replaces the group size taken from cartcor;
			// text that does not parse leaves cartcor's value in place.
			if (Int32.TryParse(halt_time, out halt))
			{
				quantum_size = halt;
			}

            // Rebuilds the anchor-relative lists and the extent; get_min_dist runs afterwards and
            // refills min_dist from the raw lists.
            get_max_coord();
            get_min_dist();


            Rectangle r = this.ClientRectangle;
            // Fits stran to the window using the point extent and the grid line limit.
            stran.setup(r, minmax, maxgridlines);
        }

        /// <summary>
        /// Steps from zero in multiples of width to find the grid line at or below x; width must be
        /// positive or the loops never end. With width 1: x = 3.7 steps 0,1,2,3,4 and returns 3; x
        /// = 4 also returns 3; x = -2.5 steps down to -3 and returns -3; x = 0 returns -1.
        /// </summary>
        double lowervalue(double x, double width)
        {
            double ans = 0.0;
            if (x < 0.0)
            {
                while (ans > x)
                    ans -= width;
                return ans;
            }
            else
            {
                while (ans < x)
                    ans += width;
                ans -= width;
                return ans;
            }
        }

        /// <summary>
        /// Mirror of lowervalue that finds the grid line at or above x. With width 1: x = 3.7
        /// returns 4; x = -2.5 steps down to -3 and adds 1 to give -2; x = 0 returns 0.
        /// </summary>
        double uppervalue(double x, double width)
        {
            double ans = 0.0;
            if (x < 0.0)
            {
                while (ans > x)
                    ans -= width;
                ans += width;
                return ans;
            }
            else
            {
                while (ans < x)
                    ans += width;
                return ans;
            }
        }

        /// <summary>
        /// Multiplies width by ten until maxgridlines cells of that size cover view_width. With a
        /// 150 m view, width 1 and 20 lines: 150 &gt; 20 gives 10, and 150 &lt;= 200 stops there.
        /// </summary>
        double chosen_width(double view_width, double width)
        {
            double thewidth = width;
            while (view_width > maxgridlines * thewidth)
            {
                thewidth *= 10.0;
            }
            return thewidth;
        }

        /// <summary>
        /// Converts the window to world units, picks a spacing, and draws vertical and horizontal
        /// lines across the visible area, rounded out to whole grid cells on each side.
        /// </summary>
        void draw_grid(Graphics g, double width)
        {
            Rectangle r = this.ClientRectangle;
            Point tl = new Point(r.X, r.Y);
            coord topleft = stran.ToWorld(tl);
            double width_world = stran.Scale_to_world(r.Width);
            double height_world = stran.Scale_to_world(r.Height);
            double used_width = chosen_width(width_world, width);
            // Shows the spacing in use in the legend panel.
            label_grid.Text = (used_width).ToString("F2");
            double lowerx = lowervalue(topleft.x, used_width);
            double upperx = uppervalue(topleft.x + width_world, used_width);
            // The top edge in world terms is topleft.y and the bottom is topleft.y minus the
            // height, so world y grows upward here while screen y grows downward.
            double uppery = uppervalue(topleft.y, used_width);
            double lowery = lowervalue(topleft.y - height_world, used_width);
            Color c = Color.LightBlue;
            if (used_width > 2.0 * width) c = Color.LightCyan;
            if (used_width > 20.0 * width) c = Color.LightGray;
            Pen p = new Pen(Color.LightBlue);
            // Lines start at the rounded lower bound and stop before the upper bound, so the last
            // cell edge is not drawn.
            for (double ax = lowerx; ax < upperx; ax += used_width)
            {
                Point a = stran.ToScreen(new coord(ax, lowery,0.0));
                Point b = stran.ToScreen(new coord(ax, uppery,0.0));
                g.DrawLine(p, a, b);
            }
            for (double ay = lowery; ay < uppery; ay += used_width)
            {
                Point a = stran.ToScreen(new coord(lowerx, ay,0.0));
                Point b = stran.ToScreen(new coord(upperx, ay,0.0));
                g.DrawLine(p, a, b);
            }
            p.Dispose();
        }

        /// <summary>
        /// For each fixed point, scans every flagged rover point for the smallest distancexy and
        /// keeps the closest one with its linked corrected point. Returns false and leaves min_dist
        /// empty if there are no fixed or corrected points.
        /// </summary>
        bool get_min_dist()
        {
            min_dist.Clear();
            if (actual_map.Count == 0)
                return false;
            if (corrected_map.Count == 0)
                return false;
            foreach (polar ap in actual_map)
            {
                coord act = ap.offset;
                coord nrover = null;
                coord ncorrected = null;
                // Smallest distance so far, starting at Double.MaxValue so the first flagged rover
                // point always wins.
                double maxdist = Double.MaxValue;

                foreach (polar rp in rover_map)
                {
                    if (rp.KMLpoint) // ignore the odd rover point that has no ROVERID prefix.
                    {
                        double d = @global.distancexy(act, rp.offset);
                        if (d < maxdist)
                        {
                            maxdist = d;
                            nrover = rp.offset;
                            // IndexOf finds the first equal element, so if rover_map holds an
                            // equal entry earlier, that earlier index is used.
                            int rovindex = rover_map.IndexOf(rp);
                            int corindex = -1;
                            // Looks for the first position in the link list that holds this rover
                            // index; that position is the corrected_map index of the corrected
                            // point linked to it.
                            foreach (int ci in link_cors_to_rovs)
                            {
                                if (ci == rovindex)
                                {
                                    corindex = link_cors_to_rovs.IndexOf(ci);
                                    break;
                                }
                            }
                            // The bounds check leaves ncorrected at the value from an earlier,
                            // farther rover (or null) when this rover has no link.
                            if (corindex >= 0 && corindex < corrected_map.Count)
                            {
                                ncorrected = corrected_map[corindex].offset;
                            }
                        }
                    }
                }
                // Two entries are added for every fixed point, even when no rover was found, so
                // min_dist.Count is always twice actual_map.Count.
                min_dist.Add(new polar(act, nrover));
                min_dist.Add(new polar(act, ncorrected));

            }
            return true;
        }

        /// <summary>
        /// Clears and refills every anchor-relative list and widens the extent with each point.
        /// Returns false on any exception, leaving the lists partly filled.
        /// </summary>
        bool get_max_coord()
        {
            minmax.initialise();

            rover_coords.Clear();
            corrected_coords.Clear();
            actual_coords.Clear();
            kml_coords.Clear();
            try
            {
                // Adding the origin keeps the anchor inside the extent even when every point lies
                // to one side of it.
                minmax.update(new coord(0.0, 0.0, 0.0));
                for (int i = 0; i < rover_map.Count; i++)
                {
                    polar p = rover_map[i];
                    coord c = p.offset;
                    c = new coord(c.x - anchor.x, c.y - anchor.y, 0.0);
                    if (rover_map[i].KMLpoint) //ignore the odd rover point that has no ROVERID prefix.
                        kml_coords.Add(c);
                    // Every rover point goes into rover_coords, so painting and the sample count
                    // include unflagged ones too.
                    rover_coords.Add(c);
                    minmax.update(c);
                }
                for (int i = 0; i < corrected_map.Count; i++)
                {
                    polar p = corrected_map[i];
                    coord c = p.offset;
                    c = new coord(c.x - anchor.x, c.y - anchor.y, 0.0);
                    corrected_coords.Add(c);
                    minmax.update(c);
                }
                foreach (polar a in actual_map)
                {
                    coord c = a.offset;
                    c = new coord(c.x - anchor.x, c.y - anchor.y, 0.0);
                    actual_coords.Add(c);
                    minmax.update(c);
                }
                // Moves any existing min_dist pairs into anchor-relative form by building a new
                // list.
                List<polar> min_dist_corrected = new List<polar>();
                foreach (polar mp in min_dist)
                {
                    coord start = new coord(mp.cstart.x - anchor.x, mp.cstart.y - anchor.y, 0.0);
                    coord end = new coord(mp.cend.x - anchor.x, mp.cend.y - anchor.y, 0.0);
                    min_dist_corrected.Add(new polar(start, end));
                }
                min_dist = min_dist_corrected;
            }
            catch (System.Exception )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Takes the median of all rover and corrected points, interleaved by index. It reads
        /// corrected_map[i] for every rover index, so if corrected_map is shorter, the exception is
        /// caught and the origin is returned, which leaves points in their raw coordinates.
        /// </summary>
        coord get_anchor_coord()
        {
            stats_coord minmax = new stats_coord();

            try
            {
                int count = 0;
                for (int i = 0; i < rover_map.Count; i++)
                {
                    coord c = rover_map[i].offset;
                    minmax.add(c);
                    count++;
                    c = corrected_map[i].offset;
                    minmax.add(c);
                    count++;
                }
                return minmax.median;
            }
            catch (System.Exception )
            {
                return new coord(0.0,0.0,0.0);
            }
        }

        /// <summary>
        /// Draws one marker centred on rawpt. Every pen and brush is created and disposed on each
        /// call, whichever case runs; a shape not listed draws nothing.
        /// </summary>
        private void draw_shape(Graphics g, shape shp, Point rawpt)
        {
            int w = 6; //w is the half-width
            int e = 8; //e is the ellipse width
            int ee = e / 2; //ee is the ellipse radius
            int eee = 12; //eee is the big circle width
            int f = eee / 2; // f is the big circle radius
            // Pen widths of 4 make the crosses and the cross on the big circle look thicker than
            // their pixel offsets suggest.
            int ww = 12;
            Pen cross = new Pen(Color.Black);
            Pen green = new Pen(Color.Green, 4.0f);
            Pen yellow = new Pen(Color.Yellow, 4.0f);
            Pen blue = new Pen(Color.Blue, 4.0f);
            Pen red2 = new Pen(Color.Red, 2.0f);
            Brush red = new SolidBrush(Color.Red);
            Brush blue2 = new SolidBrush(Color.Blue);
            Brush yell = new SolidBrush(Color.Yellow);
            Brush brushgreen = new SolidBrush(Color.Green);
            Point pt = new Point(rawpt.X, rawpt.Y);
            switch (shp)
            {
                case shape.cross:
                    g.DrawLine(cross, pt.X - w, pt.Y, pt.X + w, pt.Y);
                    g.DrawLine(cross, pt.X, pt.Y - w, pt.X, pt.Y + w);
                    break;
                case shape.greencross:
                    // Halves the arm length from 6 to 3 pixels, since the 4-pixel pen already
                    // makes the diagonals heavy.
                    w -= 3;
                    g.DrawLine(green, pt.X - w, pt.Y - w, pt.X + w, pt.Y + w);
                    g.DrawLine(green, pt.X + w, pt.Y - w, pt.X - w, pt.Y + w);
                    break;
                case shape.yellowcross:
                    w -= 3;
                    g.DrawLine(yellow, pt.X - w, pt.Y - w, pt.X + w, pt.Y + w);
                    g.DrawLine(yellow, pt.X + w, pt.Y - w, pt.X - w, pt.Y + w);
                    break;
                case shape.circle:
                    g.FillEllipse(blue2, pt.X - ee, pt.Y - ee, e, e);
                    break;
                case shape.bigcircle:
                    // Blue 12-pixel disc with a black outline and a yellow plus sign reaching 6
                    // pixels each way, past the disc edge.
                    g.FillEllipse(blue2, pt.X - f, pt.Y - f, eee, eee);
                    g.DrawEllipse(cross, pt.X - f, pt.Y - f, eee, eee);
                    g.DrawLine(yellow, pt.X - w, pt.Y, pt.X + w, pt.Y);
                    g.DrawLine(yellow, pt.X, pt.Y - w, pt.X, pt.Y + w);
                    break;
                case shape.yellowcircle:
                    g.FillEllipse(yell, pt.X - f, pt.Y - f, eee, eee);
                    g.DrawEllipse(cross, pt.X - f, pt.Y - f, eee, eee);
                    g.DrawLine(red2, pt.X - w, pt.Y, pt.X + w, pt.Y);
                    g.DrawLine(red2, pt.X, pt.Y - w, pt.X, pt.Y + w);
                    break;
                case shape.redcircle:
                    g.FillEllipse(red, pt.X - ee, pt.Y - ee, e, e);
                    g.DrawEllipse(cross, pt.X - ee, pt.Y - ee, e, e);
                    break;
                case shape.greencircle:
                    g.FillEllipse(brushgreen, pt.X - ee, pt.Y - ee, e, e);
                    g.DrawEllipse(cross, pt.X - ee, pt.Y - ee, e, e);
                    break;
                case shape.yellowdot:
                    g.FillEllipse(yell, pt.X - ee, pt.Y - ee, e, e);
                    g.DrawLine(cross, pt.X - ee, pt.Y - ee, pt.X + ee, pt.Y + ee);
                    g.DrawLine(cross, pt.X + ee, pt.Y - ee, pt.X - ee, pt.Y + ee);
                    break;
                case shape.box:
                    g.FillRectangle(red, pt.X - ee, pt.Y - ee, e, e);
                    g.DrawEllipse(cross, pt.X - ee, pt.Y - ee, e, e);
                    break;
                // Outline of a triangle with its base 3 pixels below the point and its apex 7
                // pixels above, plus a tiny plus sign marking the exact spot.
                case shape.actualpoint:
                    int w1 = 8;
                    int h1 = 7;
                    int offset = 3;
                    g.DrawLine(red2, pt.X - w1, pt.Y + offset, pt.X + w1, pt.Y + offset);
                    g.DrawLine(red2, pt.X - w1, pt.Y + offset, pt.X, pt.Y - h1);
                    g.DrawLine(red2, pt.X + w1, pt.Y + offset, pt.X, pt.Y - h1);
                    g.DrawLine(red2, pt.X - 1, pt.Y, pt.X + 1, pt.Y);
                    g.DrawLine(red2, pt.X, pt.Y - 1, pt.X, pt.Y + 1);
                    break;
            }
            cross.Dispose();
            red.Dispose();
            blue2.Dispose();
            blue.Dispose();
            green.Dispose();
            yell.Dispose();
            yellow.Dispose();
            red2.Dispose();
            brushgreen.Dispose();
        }

        /// <summary>
        /// The ellipse fills the box between the two screen points; width and height come out
        /// negative if bottomright is left of or above topleft.
        /// </summary>
        private void draw_circle(Graphics g, Point topleft, Point bottomright, Color col, double thick)
        {
            Pen p = new Pen(col, (float)thick);
            int w = bottomright.X - topleft.X;
            int h = bottomright.Y - topleft.Y;
            g.DrawEllipse(p, topleft.X, topleft.Y, w, h);
        }

        /// <summary>
        /// Draws an ellipse spanning one MAD on each side of the median. The world top-left uses
        /// Median + MAD for y because world y grows upward.
        /// </summary>
        private void draw_median_ellipse(Graphics g, stats datax, stats datay, Color col, double thick)
        {
            Point a = stran.ToScreen(new coord(datax.Median - datax.MAD,datay.Median + datay.MAD,0.0));
            Point b = stran.ToScreen(new coord(datax.Median + datax.MAD, datay.Median - datay.MAD,0.0));

            draw_circle(g, a, b, col, thick);
        }

        /// <summary>
        /// Averages screen points in consecutive blocks of quantum_size using integer division and
        /// draws a green cross for each block; a leftover partial block is not drawn. With a size
        /// of 3 and x values 10, 20 and 31, tx is 61 and the cross sits at x 20.
        /// </summary>
        private void draw_average_corrections(Graphics g, shape shp, Point[] ptcor)
        {
            int count = 0;
            int limit = quantum_size;
            int tx = 0;
            int ty = 0;
            // A group size of 1 would only redraw each point, so nothing is drawn.
            if (limit == 1) return;
            for (int i = 0; i < ptcor.Length; i++)
            {
                count++;
                tx += ptcor[i].X;
                ty += ptcor[i].Y;
                if (count == limit)
                { // then draw the average as a green cross
                    tx /= limit;
                    ty /= limit;
                    Point pt = new Point(tx, ty);
                    draw_shape(g, shape.greencross, pt);
                    // Resets both sums and the counter so each block is averaged on its own.
                    count = ty = tx = 0;
                }
            }
        }

        /// <summary>
        /// Like draw_average_corrections but works in world coordinates and uses medians, with
        /// fresh stats for each block of quantum_size points; leftover points at the end are not
        /// drawn. A size of 1 is not excluded here.
        /// </summary>
        private void draw_median_corrections(Graphics g, shape shp)
        {
            int count = 0;
            int limit = quantum_size;
            stats datax = new stats();
            stats datay = new stats();
            for (int i = 0; i < corrected_coords.Count; i++)
            {
                count++;
                datax.add(corrected_coords[i].x);
                datay.add(corrected_coords[i].y);
                if (count == limit)
                { // then draw the median as a green cross
                    coord c = new coord(datax.Median, datay.Median, 0.0);
                    Point pt = stran.ToScreen(c);
                    if (show_mads)
                    {
                        draw_median_ellipse(g, datax, datay, Color.IndianRed, 0.0);
                    }
                    draw_shape(g, shape.greencross, pt);
                    count =  0;
                    datax = new stats();
                    datay = new stats();
                }
            }
        }

        /// <summary>
        /// Slides a window of quantum_size points along corrected_coords one step at a time and
        /// marks each window's median with a green cross, plus a MAD ellipse when show_mads is set.
        /// </summary>
        private void draw_median_corrections_step_by_step(Graphics g, shape shp)
        {
            int limit = quantum_size;
            stats datax = new stats();
            stats datay = new stats();
			if (limit == 1) return;
			// Window starts run from 0 up to Count - quantum_size - 1. With 5 points and a size of
			// 3, the windows are indices 0 to 2 and 1 to 3, giving two crosses; with Count at or
			// below quantum_size, nothing is drawn.
			for (int end = 0; end < corrected_coords.Count - quantum_size; end++)
			{
                datax = new stats();
                datay = new stats();
				for (int i = end; i < end + quantum_size; i++)
				{
					datax.add(corrected_coords[i].x);
					datay.add(corrected_coords[i].y);
				}
				{ // then draw the median as a green cross
					coord c = new coord(datax.Median, datay.Median, 0.0);
					Point pt = stran.ToScreen(c);
                    if (show_mads)
                    {
                        draw_median_ellipse(g, datax, datay, Color.IndianRed, 0.0);

                    }
					draw_shape(g, shape.greencross, pt);
				}
			}
        }

        /// <summary>
        /// Puts the median of all rover points under a big blue circle and the median of all
        /// corrected points under a yellow circle.
        /// </summary>
        private void draw_global_averages(Graphics g)
        {
            stats xr = new stats();
            stats yr = new stats();
            stats xc = new stats();
            stats yc = new stats();

            foreach (coord c in rover_coords) // get averages of rover data
            {
                xr.add(c.x);
                yr.add(c.y);
            }
            Point meanr = stran.ToScreen(new coord(xr.Mean, yr.Mean,0.0));
            Point medr = stran.ToScreen(new coord(xr.Median, yr.Median,0.0));
            Point mmadtl = stran.ToScreen(new coord(xr.Median - xr.MAD, yr.Median + yr.MAD, 0.0));
            Point mmadbr = stran.ToScreen(new coord(xr.Median + xr.MAD, yr.Median - yr.MAD, 0.0));
            draw_shape(g, shape.bigcircle, medr);
            foreach (coord c in corrected_coords) // get averages of corrected data
            {
                xc.add(c.x);
                yc.add(c.y);
            }
            Point meanc = stran.ToScreen(new coord(xc.Mean, yc.Mean,0.0));
            Point medc = stran.ToScreen(new coord(xc.Median, yc.Median,0.0));
            Point mmadctl = stran.ToScreen(new coord(xc.Median - xc.MAD, yc.Median + yc.MAD, 0.0));
            Point mmadcbr = stran.ToScreen(new coord(xc.Median + xc.MAD, yc.Median - yc.MAD, 0.0));
            draw_shape(g, shape.yellowcircle, medc);
        }

        /// <summary>
        /// Draws the legend symbols into the panel's picture boxes. CreateGraphics output is not
        /// kept by the control, so this runs at the end of every form paint to put the symbols
        /// back.
        /// </summary>
        private void draw_key()
        {
            Graphics g = pictureBox_topcon.CreateGraphics();
            Rectangle r = pictureBox_topcon.ClientRectangle;
            int halfw = r.Width / 2;
            int halfh = r.Height / 2;
            // The centre of the 16-pixel topcon box is reused for the other three 16-pixel boxes.
            Point pt = new Point(halfw, halfh);
            draw_shape(g, shape.circle, pt);
            g.Dispose();
            g = pictureBox_mivazo.CreateGraphics();
            draw_shape(g, shape.yellowdot, pt);
            g.Dispose();
            Point tl = new Point(2, 2);
            Point br = new Point(r.Width - 4, r.Height - 4);
            Point centre = new Point(r.Width / 2 - 1, r.Height / 2 - 1);
            g = pictureBox_topcon_median.CreateGraphics();
            draw_shape(g, shape.bigcircle, pt);
            g.Dispose();
            g = pictureBox_mivazo_median.CreateGraphics();
            draw_shape(g, shape.yellowcircle, pt);
            g.Dispose();
            r = pictureBox_actual_point.ClientRectangle;
            // The actual-point box is 20 pixels wide, so its own centre is used, moved one pixel
            // up and left.
            centre = new Point(r.Width / 2 - 1, r.Height / 2 - 1);
            g = pictureBox_actual_point.CreateGraphics();
            draw_shape(g, shape.actualpoint, centre);
            g.Dispose();
        }

        /// <summary>
        /// Does the whole form paint in a fixed order: background, grid, raw rover points, flagged
        /// rover points, corrected points, links, fixed points with names, overall medians, sample
        /// count and key. Later items draw over earlier ones.
        /// </summary>
        private void get_map_detail(Graphics g)
        {
            // Picks up any zoom change, including one from the zoom-out button, which only changes
            // scale.
            stran.scale = scale;
            Brush white = new SolidBrush(Color.White);
            Pen ptpen = new Pen(Color.Black);
            Point[] ptr = stran.ToScreen(rover_coords);
            Point[] ptc = stran.ToScreen(corrected_coords);
            Point[] pta = stran.ToScreen(actual_coords);
            Point[] ptkml = stran.ToScreen(kml_coords);
            Point[] ptmin = new Point[min_dist.Count];
            Point[] ptmax = new Point[min_dist.Count];
            for (int i = 0; i < min_dist.Count; i++)
            {
                ptmin[i] = stran.ToScreen(min_dist[i].cstart);
                ptmax[i] = stran.ToScreen(min_dist[i].cend);
            }
            try
            {
                g.FillRectangle(white, this.ClientRectangle);
                g.DrawRectangle(ptpen, this.ClientRectangle);
                draw_grid(g, width);
                if (show_original_data)
                {
                    // Each point has its own try block, so one failing point or label does not
                    // stop the rest; the outer catch ends the whole paint at the first failure
                    // outside them.
                    for (int i = 0; i < ptr.Length; i++)
                    {
                        try
                        {
                            draw_shape(g, shape.circle, ptr[i]);

                            // The time label comes from rover_map at the same index as the screen
                            // point, which lines up because rover_coords was built from rover_map
                            // in order.
                            if (cartcor.show_time_of_week && i >= 0 && i < rover_map.Count)
                            {
                                uint tow = rover_map[i].end.tow;
                                tow /= 1000; // scale it to seconds of the week.
                                string towtext = tow.ToString();
                                Point p = new Point(ptr[i].X, ptr[i].Y);
                                @global.DrawText(g, towtext, p.X + 4, p.Y - 4, @global.grid_font_size - 1, Color.Black, Color.Black, "Arial");
                            }
                        }
                        catch (System.Exception e)
                        {
                        }
                    }
                    // Flagged rover points are drawn again over their blue circles, so they show
                    // as red.
                    for (int i = 0; i < ptkml.Length; i++)
                    {
                        try
                        {
                            draw_shape(g, shape.redcircle, ptkml[i]); //except for the rover, which are red circles.
                        }
                        catch (System.Exception e)
                        {
                        }
                    }
                }
                for (int i = 0; i < ptc.Length; i++)
                {
                    try
                    {
                        draw_shape(g, shape.yellowdot, ptc[i]);
                        if (cartcor.show_time_of_week && i >= 0 && i < corrected_map.Count)
                        {
                            uint tow = corrected_map[i].end.tow;
                            tow /= 1000; // scale it to seconds of the week.
                            string towtext = tow.ToString();
                            Point p = new Point(ptc[i].X, ptc[i].Y);
                            @global.DrawText(g, towtext, p.X + 4, p.Y - 4, @global.grid_font_size - 1, Color.Black, Color.Black, "Arial");
                        }

                    }
                    catch (System.Exception e)
                    {
                    }
                }
                if (link_cors_to_rovs.Count > 0 && cartcor.show_cor_rov_links)
                {
                    // Corrected point i is joined to the rover point whose index is stored at
                    // link_cors_to_rovs[i], and only when that rover point is flagged.
                    for (int i = 0; i < ptc.Length; i++)
                    {
                        if (i >= 0 && i < link_cors_to_rovs.Count)
                        {
                            int roverpoint = link_cors_to_rovs[i];
                            if (rover_map[roverpoint].KMLpoint)
                            {
                                Pen p = new Pen(Color.LightBlue);
                                g.DrawLine(p, ptc[i], ptr[roverpoint]);
                                p.Dispose();
                                if (cartcor.show_cor_rov_dists)
                                {
                                    double dist = @global.distancexy(corrected_coords[i], rover_coords[roverpoint]);
                                    uint tow_rov = corrected_map[i].end.tow;
                                    string tow_rovtext = tow_rov.ToString();
                                    string distext = dist.ToString("F2") + "m";
                                    // The distance label sits at the midpoint of the link, in
                                    // metres to two decimals.
                                    Point p3 = new Point((ptc[i].X + ptr[roverpoint].X) / 2, (ptc[i].Y + ptr[roverpoint].Y) / 2);
                                    @global.DrawText(g, distext, p3.X + 2, p3.Y - 4, @global.grid_font_size - 1, Color.Gray, Color.Gray, "Arial");
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < pta.Length; i++)
                {
                    draw_shape(g, shape.actualpoint, pta[i]);
                    // Names are matched to fixed points by position; points past the end of the
                    // name list get no label.
                    if (i < cartcor.fixed_point_names.Count)
                    {
                        @global.DrawText(g, cartcor.fixed_point_names[i], pta[i].X + 2, pta[i].Y + 4, @global.grid_font_size, Color.Red, Color.Red, "Arial");
                    }
                }
              
                draw_global_averages(g);
                // Counts every rover point, flagged or not.
                label_samples.Text = ptr.Length.ToString();
                draw_key();
            }
            catch (System.Exception)
            {
            }
        }

        private void map_Paint(object sender, PaintEventArgs e)
        {
            get_map_detail(e.Graphics);
        }

        /// <summary>
        /// Records where the drag started and the current screen centre of stran, which
        /// map_MouseMove offsets from.
        /// </summary>
        private void map_MouseDown(object sender, MouseEventArgs e)
        {
            pendown = true;
            mouseoffset = new Point(0, 0);
            mousestart = new Point(e.X, e.Y);
            stranstart = new Point(stran.scentre.X, stran.scentre.Y);
        }

        private void map_MouseMove(object sender, MouseEventArgs e)
        {
            if (pendown)
            {
                // The total offset since mouse down, not since the last move, so the map follows
                // the cursor exactly.
                mouseoffset = new Point(e.X - mousestart.X, e.Y - mousestart.Y);
                stran.scentre = new Point(stranstart.X + mouseoffset.X, stranstart.Y + mouseoffset.Y);
                this.Invalidate();
                // Processes the pending paint at once so the map moves during the drag.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Ends a drag by making the world point now at the window centre the new world centre and
        /// putting the screen centre back in the middle. The view does not jump, and later zooms
        /// centre on what the user sees. A drag of 50 pixels to the right moves the world point 50
        /// pixels left of centre into the centre.
        /// </summary>
        private void map_MouseUp(object sender, MouseEventArgs e)
        {
            if (pendown)
            {
                pendown = false;
                Rectangle r = this.ClientRectangle;
                Point pt = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
                coord c = stran.ToWorld(pt);
                stran.wcentre = c;
                stran.scentre = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
                mouseoffset = new Point(0, 0);
                this.Invalidate();
                Application.DoEvents();
            }
        }

        private void map_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Doubles the zoom while keeping the current world centre at the middle of the window.
        /// </summary>
        private void button_zoomin_Click(object sender, EventArgs e)
        {
            Rectangle r = this.ClientRectangle;
            Point pt = new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
            coord c = stran.wcentre;
            scale *= 2.0;
            stran.scale = scale;
            stran.scentre = pt;
            stran.wcentre = c;
            this.Invalidate();
        }

        /// <summary>
        /// Halves the zoom; stran takes it on the next paint through get_map_detail, keeping its
        /// current centres.
        /// </summary>
        private void button_zoomout_Click(object sender, EventArgs e)
        {
            scale /= 2.0;
            this.Invalidate();
        }

        private void map_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the options dialog on the shared cartcor. Settings that painting reads from
        /// cartcor directly take effect on the next repaint, while quantum_size, show_original_data
        /// and show_mads were copied in the constructor.
        /// </summary>
        private void button_options_Click(object sender, EventArgs e)
        {
            options o = new options(cartcor);
            o.ShowDialog();
        }
    }
}
