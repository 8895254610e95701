using System;
using System.Drawing;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class grid_lla
    {
        /// <summary>
        /// Parallels are clipped to 80 degrees north and south.
        /// </summary>
        protected double max_latitude = 80.0;
        protected double min_latitude = -80.0;

        /// <summary>
        /// Target gap between grid lines, in pixels.
        /// </summary>
        protected int max_separation = 100;
        protected int min_separation = 60;

        protected double degrees_per_pixel = 0.0;
        protected double degrees_in_min_separation = 0.0;
        protected double degrees_in_max_separation = 0.0;

        protected EarthCoordinate tl = new EarthCoordinate();
        protected EarthCoordinate bl = new EarthCoordinate();
        protected EarthCoordinate tr = new EarthCoordinate();
        protected EarthCoordinate br = new EarthCoordinate();

        protected Point ptl = new Point();
        protected Point pbl = new Point();
        protected Point ptr = new Point();
        protected Point pbr = new Point();

        protected Rectangle box = new Rectangle();

        protected double interval = 1.0;
        /// <summary>
        /// Candidate spacings in degrees, largest first, from 10 degrees down through one minute
        /// (1/60), half a minute and ten seconds to one second.
        /// </summary>
        protected double[] intervals = new double[] {10, 5, 1, 0.5, 0.25, 1.0/60.0, 1.0/120.0, 1.0/360.0, 1.0/3600.0 };

        protected double lonspan = 0.0;
        protected double latspan = 0.0;
        protected double pixelspan = 0.0;

        /// <summary>
        /// Uses the control's client area as the drawing rectangle.
        /// </summary>
        public grid_lla(Control mapcontrol)
        {
            box = mapcontrol.ClientRectangle;
            setup ();
        }
        public grid_lla (Graphics g,  Rectangle bounds)
        {
            RectangleF bb = (RectangleF)bounds;
            // Bounds are truncated to whole pixels.
            box = new Rectangle((int)bb.Left, (int)bb.Top, (int)(bb.Right - bb.Left), (int)(bb.Bottom - bb.Top));
            setup();
        }
        void setup ()
        {
            ptl = new Point(box.Left, box.Top);
            pbl = new Point(box.Left, box.Bottom);
            ptr = new Point(box.Right, box.Top);
            pbr = new Point(box.Right, box.Bottom);
            tl = TileProgram.EarthPos(ptl);
            bl = TileProgram.EarthPos(pbl);
            tr = TileProgram.EarthPos(ptr);
            br = TileProgram.EarthPos(pbr);

            // Longitude span along the bottom edge. A view crossing ±180 gives a negative
            // difference, so 360 is added: 170 to -170 becomes 20 degrees.
            lonspan = br.londeg - bl.londeg;
            if (lonspan < 0.0) lonspan += 360.0;
            latspan = tl.latdeg - bl.latdeg;
            
           pixelspan = pbr.X - pbl.X;

            if (pixelspan == 0.0) pixelspan = 1.0;
            // Example: 20 degrees over 1000 pixels gives 0.02 degrees per pixel, so gaps of 1.2 to
            // 2 degrees.
            degrees_per_pixel = lonspan / pixelspan; //assume square pixels
            degrees_in_min_separation = min_separation * degrees_per_pixel;
            degrees_in_max_separation = max_separation * degrees_per_pixel;

            interval = get_best_interval();
        }
        /// <summary>
        /// Walks the table from the largest spacing down to the first one not above the maximum
        /// gap, then steps back one if that spacing is below the minimum gap. Example: 0.004
        /// degrees per pixel gives gaps of 0.24 to 0.4 degrees. The walk passes 10, 5, 1 and 0.5
        /// and stops at 0.25, which is not below 0.24, so 0.25 is chosen. If every entry is too
        /// large, the one-second spacing is used.
        /// </summary>
        double get_best_interval ()
        {
            int hi = 0;
            while (hi + 1 < intervals.Length && degrees_in_max_separation < intervals[hi])
                hi++;
         
            if (intervals[hi] < degrees_in_min_separation && hi > 0)
                hi--;
            return intervals[hi];
        }
        /// <summary>
        /// Snaps val to a multiple of the current interval: downward when islower, otherwise up to
        /// the first multiple not below val. With interval 5, 12.3 gives 10 or 15, -12.3 gives -15
        /// or -10, and 10 gives 10 either way.
        /// </summary>
        double grid_line(double val, bool islower)
        {
            double d = Math.Floor(val / interval);
            double ret = interval * d;
            if (!islower)
                while (ret < val)
                    ret += interval;
            return ret;     
        }
        /// <summary>
        /// These helpers use interval as it currently stands, so in grid_enl, where interval is in
        /// metres, they snap eastings and northings.
        /// </summary>
        protected double get_left_point (double leftmost)
        {
            return grid_line(leftmost, true);
        }
        protected double get_right_point (double rightmost)
        {
            return grid_line(rightmost, false);
        }
        protected double get_bottom_point (double bottommost)
        {
            return grid_line(bottommost, true);
        }
        protected double get_top_point (double topmost)
        {
            return grid_line(topmost, false);
        }
        /// <summary>
        /// Longitudes are wrapped once into -180..180, and the sign becomes an N/S or E/W letter,
        /// with 0 counting as N or E. The level of detail follows the spacing: whole degrees at 1
        /// degree or more, degrees and minutes down to one minute, and rounded seconds below that.
        /// </summary>
        string get_annotation (double ang, bool islat)
        {
            string ret = "";
            int deg = 0;
            int min = 0;
            double sec = 0.0;
            if (!islat)
            {
                if (ang < -180.0)
                    ang += 360.0;
                if (ang > 180.0)
                    ang -= 360.0;
            }
            global.ConvertToDMS(out deg, out min, out sec, ang,false);
            if (deg < 0)
            {
                deg = -deg;
            }
            if (interval >= 1.0)
            {
                ret = deg.ToString();
            }
            else if (interval >= intervals[5])
            {
                ret = deg.ToString() + " " + min.ToString() + "'";
            }
            else
            {
                double d = Math.Floor(sec);
                int ds = (int)d;
                // Rounds up only when the fraction exceeds 0.5: 12.7 gives 13, while 12.5 gives
                // 12.
                if (Math.Abs(d - sec) > 0.5) ds++;
                ret = deg.ToString() + " " + min.ToString() + "'" + ds.ToString() + '"';
            }
            if (ang >= 0.0 && islat)
                ret += " N";
            else if (ang >= 0 && !islat)
                ret += " E";
            else if (ang < 0.0 && islat)
                ret += " S";
            else if (ang < 0.0 && !islat)
                ret += " W";
            return ret;
        }
        /// <summary>
        /// Wraps once into -180..180, so 185 becomes -175; draw_grid applies it to its unwrapped
        /// loop values.
        /// </summary>
        double get_proper_lon(double lon)
        {
            double ret = lon;
            if (lon < -180)
                ret += 360.0;
            if (lon > 180)
                ret -= 360.0;
            return ret;
        }
        public virtual void draw_grid(Graphics g)
        {
            // The meridian range comes from the top corners and the parallel range from the left
            // corners, each widened outward to whole multiples of interval.
            double leftmost = get_left_point(tl.londeg);
            double rightmost = get_right_point(tr.londeg);
            double topmost = get_top_point(tl.latdeg);

       
            if (topmost > max_latitude) topmost = max_latitude;
            double bottommost = get_bottom_point(bl.latdeg);
            if (bottommost < min_latitude) bottommost = min_latitude;
            Color col = global.GridColour;
            Pen pen = new Pen(col, (float)global.GridSize);
            while (rightmost < leftmost) rightmost += 360;
            // Labels are black when global.imagetype is 2 and white otherwise.
            Color gc = global.imagetype == 2 ? Color.Black : Color.White;

            for (double lon = leftmost; lon <= rightmost; lon += interval)
            {
                double proper_lon = get_proper_lon(lon);
                EarthCoordinate bottom = new EarthCoordinate(bottommost, proper_lon, 0);
                EarthCoordinate top = new EarthCoordinate(topmost, proper_lon, 0);
                bottom.londeg = proper_lon;
                top.londeg = proper_lon;
                Point pbottom = TileProgram.ScreenPixelPos(bottom);
                Point ptop = TileProgram.ScreenPixelPos(top);
                
                // The line spans the full rectangle height between the x of the projected bottom
                // and top points, so it slants if those differ.
                g.DrawLine(pen, pbottom.X, box.Bottom, ptop.X, box.Top);
                string s = get_annotation(proper_lon, false);
               
                // The label is given the top point's x and a y 12 pixels below the top edge.
                global.DrawText(g, s, ptop.X, box.Top + 12, global.grid_font_size, gc, gc, "Arial");
            }

            for (double lat = bottommost; lat <= topmost; lat += interval)
            {
                EarthCoordinate left = new EarthCoordinate (lat, leftmost, 0);
                EarthCoordinate right = new EarthCoordinate (lat, rightmost, 0);
                Point pleft = TileProgram.ScreenPixelPos(left);
                Point pright = TileProgram.ScreenPixelPos(right);
                // Parallels span the full width at the y of the projected left and right ends;
                // their labels are given an x 50 pixels in from the right edge.
                g.DrawLine(pen, box.Left, pleft.Y, box.Right, pright.Y);

                string s = get_annotation(lat, true);
                global.DrawText(g, s, box.Right - 50, pright.Y, global.grid_font_size, gc, gc, "Arial");
            }
            pen.Dispose();


        } 
    }

    public class grid_enl : grid_lla
    {
        private double left;
        private double right;
        private double top;
        private double bottom;

        protected double maxspan_ew = 2000000.0; //metres (to avoid overload)
        protected double maxspan_ns = 2000000.0; //metres (to avoid overload)
        private coord sw = new coord();
        private coord ne = new coord();
        private coord se = new coord();
        private coord nw = new coord();


        /// <summary>
        /// Set once in setup_lla; when false, draw_grid draws nothing.
        /// </summary>
        private bool grid_ok = false;
        private double ew_span = 0.0;
        private double ns_span = 0.0;

        private double metres_per_pixel = 0.0;
        protected double metres_in_min_separation = 0.0;
        protected double metres_in_max_separation = 0.0;
        protected double[] enl_intervals = new double[] { 200000.0, 100000.0, 50000.0, 20000.0, 10000.0, 5000.0,
                                                            2000.0, 1000.0, 500.0, 200.0, 100.0, 50.0};
        /// <summary>
        /// The base constructor runs first and sets the corners and a degree spacing; setup_lla
        /// then replaces interval with a spacing in metres.
        /// </summary>
        public grid_enl(Control mapcontrol) : base (mapcontrol)
        {
         
            setup_lla();
        }
        public grid_enl(Graphics g, Rectangle bounds)
            : base(g, bounds)
        {
            setup_lla();
        }
        void setup_lla()
        {
            grid_ok = grid_ok_to_show();
            // Takes extremes over all four projected corners instead of relying on any single
            // corner.
            left = min(sw.x, se.x, ne.x, nw.x);
            right = max(sw.x, se.x, ne.x, nw.x);
            top = max(sw.y, se.y, ne.y, nw.y);
            bottom = min(sw.y, se.y, ne.y, nw.y);
            ew_span = right - left;
            ns_span = top - bottom;

            pixelspan = pbr.X - pbl.X;

            if (pixelspan == 0.0) pixelspan = 1.0; 
            // Example: 5000 m across 1000 pixels is 5 m per pixel, so gaps of 300 to 500 m.
            metres_per_pixel = ew_span / pixelspan; //assume square pixels
            metres_in_min_separation = min_separation * metres_per_pixel;
            metres_in_max_separation = max_separation * metres_per_pixel;
            interval = get_best_enl_interval();
        }
        double max(double a, double b, double c, double d)
        {
            double tmp1 = (a > b ? a : b);
            double tmp2 = (c > d ? c : d);
            return (tmp1 > tmp2 ? tmp1 : tmp2);
        }
        double min(double a, double b, double c, double d)
        {
            double tmp1 = (a < b ? a : b);
            double tmp2 = (c < d ? c : d);
            return (tmp1 < tmp2 ? tmp1 : tmp2);

        }
        /// <summary>
        /// Projects each corner into the transform's frame. Fails when there is no transform, when
        /// any corner fails to convert, or when the sw-to-ne span exceeds maxspan in either
        /// direction. Negative sw values are raised to 0 before the span test.
        /// </summary>
        bool grid_ok_to_show()
        {
            sw = new coord(); ne = new coord(); se = new coord(); nw = new coord ();
            if (global.transform == null) return (false);
            if (!global.transform.from_wgs84_lla_to_enl(bl, ref sw)) return (false);
            if (!global.transform.from_wgs84_lla_to_enl(tr, ref ne)) return (false);
            if (!global.transform.from_wgs84_lla_to_enl(br, ref se)) return (false);
            if (!global.transform.from_wgs84_lla_to_enl(tl, ref nw)) return (false);
            if (sw.x < 0.0) sw.x = 0.0;
            if (sw.y < 0.0) sw.y = 0.0;
            if (Math.Abs(ne.x - sw.x) > maxspan_ew) return (false);
            if (Math.Abs(ne.y - sw.y) > maxspan_ns) return (false);
            return (true);
        }
        /// <summary>
        /// Same selection rule as get_best_interval, applied to metre spacings; for gaps of 300 to
        /// 500 m it walks down to 500 and keeps it.
        /// </summary>
        double get_best_enl_interval ()
        {
            int hi = 0;
            while (hi + 1 < enl_intervals.Length && metres_in_max_separation < enl_intervals[hi])
                hi++;
            while (hi > 0 && enl_intervals[hi] < metres_in_min_separation  && hi > 0)
                hi--;
            return enl_intervals[hi];
        }
        /// <summary>
        /// Rounds a metre value to a whole number with the same rule as seconds, so 1234.6 gives
        /// 1235.
        /// </summary>
        string get_enl_annotation (double dist)
        {
            string ret = "";
            double d = Math.Floor(dist);
            int ds = (int)d;
            if (Math.Abs(d - dist) > 0.5) ds++;
            ret = ds.ToString();
            return ret;
        }
        public override void draw_grid(Graphics g)
        {          
            if (!grid_ok) return;
          
            // The snapped range decides which lines exist, but each line is drawn between the
            // unsnapped box edges (top/bottom, left/right), converted back to latitude and
            // longitude.
            double leftmost = get_left_point(left);
            double rightmost = get_right_point(right);
            double topmost = get_top_point(top);       
            double bottommost = get_bottom_point(bottom);
            Color col = global.GridColour;
            Pen pen = new Pen(col, (float)global.GridSize);
            Color gc = global.imagetype == 2 ? Color.Black : Color.White;           

            // Here lon holds an easting, and lat below holds a northing, both in metres.
            for (double lon = leftmost; lon <= rightmost; lon += interval)
            {
                EarthCoordinate bott = new EarthCoordinate();
                EarthCoordinate tp = new EarthCoordinate();
               
                coord ct = new coord(lon, top, 0);
                coord cb = new coord(lon, bottom, 0);
                // A line is skipped when either of its ends fails to convert back.
                if (global.transform.from_enl_to_wgs84_lla(ref tp, ct) &&
                    global.transform.from_enl_to_wgs84_lla(ref bott, cb))
                { 
                Point pbottom = TileProgram.ScreenPixelPos(bott);
                Point ptop = TileProgram.ScreenPixelPos(tp);

                g.DrawLine(pen, pbottom.X, box.Bottom, ptop.X, box.Top);
                string s = get_enl_annotation(lon);

                global.DrawText(g, s, ptop.X, box.Top + 12, global.grid_font_size, gc, gc, "Arial");
                }
            }

            for (double lat = bottommost; lat <= topmost; lat += interval)
            {
                EarthCoordinate rt = new EarthCoordinate ();
                EarthCoordinate lt = new EarthCoordinate ();
                coord cr = new coord (right, lat, 0);
                coord cl = new coord (left, lat, 0);
                if (global.transform.from_enl_to_wgs84_lla(ref lt, cl) &&
                    global.transform.from_enl_to_wgs84_lla(ref rt, cr))
                {                 
                    Point pleft = TileProgram.ScreenPixelPos(lt);
                    Point pright = TileProgram.ScreenPixelPos(rt);
                    g.DrawLine(pen, box.Left, pleft.Y, box.Right, pright.Y);

                    string s = get_enl_annotation(lat);
                    global.DrawText(g, s, box.Right - 50, pright.Y, global.grid_font_size, gc, gc, "Arial");
                }
            }
            pen.Dispose();


        } 
    }
}
