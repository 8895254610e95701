using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using GISRecorder2;

namespace WelbeLor
{
    /// <summary>
    /// class to store a pr_state
    /// psuedorange state at a particular point in time for each sv
    /// </summary>
    public class pr_state
    {
        private double time = 0.0;
        private double[] prs = null;
        private timeepoch te = null;
        /// <summary>
        /// instantiate a pr_state with a time and a list of psuedoranges for 32 SV, including blanks for those not in view
        /// note that this contains only psuedoranges, and has no link to the original observations.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="prs"></param>
        public pr_state(double time, double[] prs)
        {
            this.time = time;
            // The array is stored by reference, so set_value writes into the caller's array and
            // later caller writes show up here.
            this.prs = prs;
        }

        /// <summary>
        /// instantiate a pr_state with a time and a list of psuedoranges for 32 SV, including blanks for those not in view
        /// linked to a timeepoch containing the full set of observations
        /// </summary>
        /// <param name="time"></param>
        /// <param name="prs"></param>
        public pr_state(double time, double[] prs, timeepoch te)
        {
            this.time = time;
            this.prs = prs;
            this.te = te;
        }

        /// <summary>
        /// returns true if specified index (zero-based, 0,...,31) does have a valid value
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool has_prn(int index)
        {
            if (index < 0 || index >= prs.Length) return false;
            // Zero or negative marks a satellite as not in view, so set_value can never fill an
            // empty slot.
            if (prs[index] <= 0.0) return false;
            return true;
        }

        /// <summary>
        /// this state's (estimated) time
        /// </summary>
        public double Time
        {
            get { return time; }
        }

        /// <summary>
        /// returns pr value
        /// </summary>
        /// <param name="index">zero-based index</param>
        /// <returns></returns>
        public double get_value(int index)
        {
            if (has_prn(index)) return prs[index];
            return prs[index];
        }

        /// <summary>
        /// change a value to a new one
        /// </summary>
        /// <param name="new_value"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool set_value(double new_value, int index)
        {
            //is value valid
            if (!has_prn(index)) return false;
            // new_value is not checked. Storing zero or a negative value makes this slot read as
            // absent to has_prn and set_value from then on.
            prs[index] = new_value;
            return true;
        }


        /// <summary>
        /// returns prn list index for svno from this timeepoch
        /// uses full index from 0-31
        /// </summary>
        /// <param name="full_index">zero-based index 0-31</param>
        /// <returns>list index</returns>
        public int index_of_prn(int full_index)
        {
            if (full_index < 0 || full_index >= prs.Length) return -1;
            if (prs[full_index] <= 0.0) return -1;
            if (te == null) return -1;
            // Array slots are 0-based and satellite numbers are 1-based, so slot 4 is matched
            // against satellite 5. The returned position is the satellite's index in te's lists,
            // which te.prange.ranges shares. Only the first match is returned.
            int valid_prn = full_index + 1; //convert to 1-based prn
            for (int svno = 0; svno < te.sats.satno.Count; svno++)
            {
                if (te.sats.satno[svno] == valid_prn) return svno;
            }
            return -1; //no match
        }


        /// <summary>
        /// change a pseudorange with the link to the timepoch, used when changing cs states
        /// </summary>
        /// <param name="psr"></param>
        /// <param name="full_index"></param>
        /// <returns></returns>
        public bool change_pseudorange_in_timeepoch(double psr, int full_index)
        {
            // This edits only the linked timeepoch, not the prs array, and set_value edits only
            // the array. Call both to keep them in step.
            int svno = index_of_prn(full_index);
            if (svno < 0) return false;
            if (te == null) return false;
            if (te.prange == null) return false;
            if (svno >= te.prange.ranges.Count) return false;
            double old_psr = te.prange.ranges[svno];
            // The old value is read before the edit, so the logged delta is measured against the
            // pre-edit range; new_psr is read after it.
            te.alter_pseudorange_value(psr, svno);
            double new_psr = te.prange.ranges[svno];
            // The logged delta is the requested value minus the old one. For example, 20000010.0
            // against 20000000.0 logs 10.000.
            double delta_ = psr - old_psr;
            int prn = te.sats.satno[svno];

            
            // time is divided by 1000 for the log. For example, 345600500 prints as 345600.5.
            double t = time / 1000.0; //make the decimal place (seconds in current week)
            // The log line is prn,seconds,PR: new,old,delta, for example "5,345600.5,PR:
            // 20000010.0,20000000.0,10.000".
            local.diagnostic(prn.ToString() + "," + t.ToString("F1") + ",PR: " + psr.ToString("F1") + "," + old_psr.ToString("F1") + "," + delta_.ToString("F3"));
            
            return true;
        }
    }
    /// <summary>
    /// class to store a cr_state
    /// psuedorange state at a particular point in time for each sv
    /// </summary>
    public class cr_state
    {
        private double time = 0.0;
        private double[] crs = null;
        private timeepoch te = null;
        /// <summary>
        /// instantiate a cr_state with a time and a list of Carrierranges for 32 SV, including blanks for those not in view
        /// note that this contains only Carrierranges, and has no link to the original observations.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="Carrierranges"></param>
        public cr_state(double time, double[] crs)
        {
            this.time = time;
            this.crs = crs;
        }

        /// <summary>
        /// instantiate a cr_state with a time and a list of Carrierranges for 32 SV, including blanks for those not in view
        /// linked to a timeepoch containing the full set of observations
        /// </summary>
        /// <param name="time"></param>
        /// <param name="Carrierranges"></param>
        public cr_state(double time, double[] crs, timeepoch te)
        {
            this.time = time;
            this.crs = crs;
            this.te = te;
        }


        /// <summary>
        /// returns true if specified index (zero-based, 0,...,31) does have a valid value
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool has_prn(int index)
        {
            if (index < 0 || index >= crs.Length) return false;
            if (crs[index] <= 0.0) return false;
            return true;
        }

        /// <summary>
        /// this state's (estimated) time
        /// </summary>
        public double Time
        {
            get { return time; }
        }

        /// <summary>
        /// returns carrierrange value
        /// </summary>
        /// <param name="index">zero-based index</param>
        /// <returns></returns>
        public double get_value(int index)
        {
            if (has_prn(index)) return crs[index];
            return crs[index];
        }

        /// <summary>
        /// change a value to a new one
        /// </summary>
        /// <param name="new_value"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool set_value(double new_value, int index)
        {
            //is value valid
            if (!has_prn(index)) return false;
            crs[index] = new_value;
            return true;
        }


        /// <summary>
        /// returns prn list index for svno from this timeepoch
        /// uses full index from 0-31
        /// </summary>
        /// <param name="full_index">zero-based index 0-31</param>
        /// <returns>list index</returns>
        public int index_of_prn(int full_index)
        {
            if (full_index < 0 || full_index >= crs.Length) return -1;
            if (crs[full_index] <= 0.0) return -1;
            if (te == null) return -1;
            int valid_prn = full_index + 1; //convert to 1-based prn
            for (int svno = 0; svno < te.sats.satno.Count; svno++)
            {
                if (te.sats.satno[svno] == valid_prn) return svno;
            }
            return -1; //no match
        }



        /// <summary>
        /// change a Carrierrange with the link to the timepoch, used when changing cs states
        /// </summary>
        /// <param name="csr"></param>
        /// <param name="full_index"></param>
        /// <returns></returns>
        public bool change_carrierrange_in_timeepoch(double csr, int full_index)
        {
            // This mirrors the pseudorange edit. Only the linked timeepoch's carrier phase
            // changes, not the crs array.
            int svno = index_of_prn(full_index);

            if (svno < 0) return false;
            if (te == null) return false;
            if (te.carrierphase == null) return false;
            if (svno >= te.carrierphase.phases.Count) return false;

            // The satellite number and old phase are read before the edit, so the log shows the
            // pre-edit value.
            int prn = te.sats.satno[svno];
            double old_csr = te.carrierphase.phases[svno];
            te.alter_carrierphase_value(csr, svno);
            double new_csr = te.carrierphase.phases[svno];
            double delta_ = csr - old_csr;
            

            double t = time / 1000.0; //make the decimal place (seconds in current week)
            // The "CP:" tag separates carrier-phase lines from the "PR:" lines written by
            // pr_state.
            local.diagnostic(prn.ToString() + "," + t.ToString("F1") + ",CP: " + csr.ToString("F1") + "," + old_csr.ToString("F1") + "," + delta_.ToString("F3"));

            return true;
        }
    }




    /// <summary>
    /// have a look at the solution statistics, for debugging
    /// </summary>
    public class stats_earthcoord
    {
        /// <summary>
        /// add a solution
        /// </summary>
        /// <param name="ec"></param>
        public void add(EarthCoordinate ec)
        {
            lat.add(ec.latdeg);
            lon.add(ec.londeg);
            alt.add(ec.altdeg);
        }

        /// <summary>
        /// refresh all statistics
        /// </summary>
        public void refresh()
        {
            // Results are recomputed only when the sample count has changed since the last
            // refresh. Before any add, both counts are 0, so the getters return the default
            // EarthCoordinate values.
            if (count == lat.Count) return;
            // lat alone stands for the count, because add always feeds lat, lon and alt together.
            count = lat.Count;
            this.Median = new EarthCoordinate(lat.Median, lon.Median, alt.Median);
            this.Mean = new EarthCoordinate(lat.Mean, lon.Mean, alt.Mean);
            this.Sd = new EarthCoordinate(lat.SD, lon.SD, alt.SD);
            this.Mad = new EarthCoordinate(lat.MAD, lon.MAD, alt.MAD);
        }

        stats lat = new stats();
        stats lon = new stats();
        stats alt = new stats();

        int count = 0;
        EarthCoordinate Median = new EarthCoordinate();
        EarthCoordinate Mean = new EarthCoordinate();
        EarthCoordinate Sd = new EarthCoordinate();
        EarthCoordinate Mad = new EarthCoordinate();

        /// <summary>
        /// median all solutions
        /// </summary>
        public EarthCoordinate median
        {
            get { refresh(); return Median; }
        }

        /// <summary>
        /// mean of all solutions
        /// </summary>
        public EarthCoordinate mean
        {
            get { refresh(); return Mean; }
        }

        /// <summary>
        /// standard deviation of all solutions
        /// </summary>
        public EarthCoordinate sd
        {
            get { refresh(); return Sd; }
        }

        /// <summary>
        /// median absolute difference of all solutions
        /// </summary>
        public EarthCoordinate mad
        {
            get { refresh(); return Mad; }
        }

        /// <summary>
        /// number of items in calculation
        /// </summary>
        public int Count
        {
            get { refresh(); return count; }
        }
    }

    /// <summary>
    /// have a look at the solution statistics, for debugging
    /// </summary>
    public class stats_coord
    {
        /// <summary>
        /// add a solution
        /// </summary>
        /// <param name="c"></param>
        public void add(coord c)
        {
            x.add(c.x);
            y.add(c.y);
            z.add(c.z);
        }

        GISRecorder2.stats x = new GISRecorder2.stats();
        GISRecorder2.stats y = new GISRecorder2.stats();
        GISRecorder2.stats z = new GISRecorder2.stats();

        /// <summary>
        /// median all solutions
        /// </summary>
        public GISRecorder2.coord median
        {
            // Unlike stats_earthcoord, each getter here recomputes from x, y and z on every call,
            // with no caching.
            get { GISRecorder2.coord c = new GISRecorder2.coord(x.Median, y.Median, z.Median); return c; }
        }

        /// <summary>
        /// mean of all solutions
        /// </summary>
        public GISRecorder2.coord mean
        {
            get { coord c = new coord(x.Mean, y.Mean, z.Mean); return c; }
        }

        /// <summary>
        /// standard deviation of all solutions
        /// </summary>
        public coord sd
        {
            get { coord c = new coord(x.SD, y.SD, z.SD); return c; }
        }

        /// <summary>
        /// median absolute difference of all solutions
        /// </summary>
        public coord mad
        {
            get { GISRecorder2.coord c = new GISRecorder2.coord(x.MAD, y.MAD, z.MAD); return c; }
        }
    }

    /// <summary>
    /// class to store measured, calculated range and offset (d1-d2)
    /// </summary>
    public class range_data
    {
        double time = 0.0;
        double range_obs =- 1.0;
        double range_calc = -1.0;
        double range_off = -1.0;

        /// <summary>
        /// initialise range data
        /// </summary>
        /// <param name="t">time</param>
        /// <param name="obs">observed range</param>
        /// <param name="calc">calculated range</param>
        public range_data(double t, double obs, double calc)
        {
            time = t;
            range_obs = obs;
            range_calc = calc;
            range_off = obs - calc;
        }

        /// <summary>
        /// plot screen point for range_obs
        /// </summary>
        /// <param name="stran">a translator from world to screen co-ordinates</param>
        /// <returns></returns>
        public Point plot_obs(simpletransform_xy stran)
        {
            Point pt = stran.ToScreen(new GISRecorder2.coord(time, range_obs, 0));
            return pt;
        }

        /// <summary>
        /// plot screen point for range_calc
        /// </summary>
        /// <param name="stran">a translator from world to screen co-ordinates</param>
        /// <returns></returns>
        public Point plot_calc(simpletransform_xy stran)
        {
            Point pt = stran.ToScreen(new GISRecorder2.coord(time, range_calc, 0));
            return pt;
        }

        /// <summary>
        /// plot screen point for range_off
        /// </summary>
        /// <param name="stran">a translator from world to screen co-ordinates</param>
        /// <returns></returns>
        public Point plot_diff(simpletransform_xy stran)
        {
            Point pt = stran.ToScreen(new GISRecorder2.coord(time, range_off, 0));
            return pt;
        }

        /// <summary>
        /// maximum of obs and calculated
        /// 
        /// </summary>
        public double get_max
        {
            get {
                double max = range_obs > range_calc ? range_obs : range_calc;
                return max;
            }
        }

        /// <summary>
        /// minimum of obs and calculated
        /// </summary>
        public double get_min
        {
            get
            {
                double min = range_obs > range_calc ? range_calc : range_obs;
                return min;
            }
        }

        /// <summary>
        /// time for this range_data, read_only
        /// </summary>
        public double Time
        {
            get { return time; }
        }
    }

    /// <summary>
    /// plot range_data
    /// </summary>
    public class range_plot : List<range_data>
    {
        /// <summary>
        /// Pixels left clear inside the drawing rectangle on each side.
        /// </summary>
        int gap = 22;
        public int prn = -1;

        double tmin = 0.0;
        double tmax = 1.0;

        double pmin = 0.0;
        double pmax = 1.0;

        simpletransform_xy stran = new simpletransform_xy();

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="prn">specify prn the range_data is to correspond with</param>
        public range_plot(int prn)
        {
            this.prn = prn;
        }

        void calculate_data(Rectangle r)
        {
            rboxrec world_box= new rboxrec(tmin,pmin,tmax,pmax);
            stran.setup(r, world_box, gap);
            return;
        }

        /// <summary>
        /// calculate min and max of x (ie t) and y (ie p) from contained data
        /// </summary>
        public void calculate_limits()
        {
            // With no entries the limits stay at the infinities. The defaults of 0 and 1 apply
            // only until this runs.
            tmin = Double.PositiveInfinity;
            tmax = Double.NegativeInfinity;
            pmin = Double.PositiveInfinity;
            pmax = Double.NegativeInfinity;
            foreach (range_data rd in this)
            {
                if (rd.Time > tmax) tmax = rd.Time;
                if (rd.Time < tmin) tmin = rd.Time;
                // The vertical limits come from get_max and get_min, which look only at observed
                // and calculated ranges.
                if (rd.get_max > pmax) pmax = rd.get_max;
                if (rd.get_min < pmin) pmin = rd.get_min;
            }
        }

        /// <summary>
        /// draw boundary
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rr"></param>
        public void draw_bound(Graphics g, Rectangle rr)
        {
            // The transform is rebuilt on every draw from the current limits and rectangle. Set
            // the limits before drawing.
            calculate_data(rr);
            Point a = stran.ToScreen(new coord(tmin, pmin, 0));
            Point b = stran.ToScreen(new coord(tmax, pmax, 0));
            // Screen Y grows downward, so the world maximum b has the smaller Y. b.Y is therefore
            // the top and a.Y - b.Y is a positive height.
            Rectangle r = new Rectangle(a.X, b.Y, b.X-a.X, a.Y-b.Y);

            Pen pen1 = new Pen(Color.Black);
            Brush brush1 = new SolidBrush(Color.White);
            g.FillRectangle(brush1, r);
            g.DrawRectangle(pen1, r);
            brush1.Dispose();
            pen1.Dispose();
        }

        /// <summary>
        /// draw the line of points
        /// </summary>
        /// <param name="ptype">specify whether to draw observed,calculated or difference data</param>
        public void plot_data(Graphics g, plot_type ptype, Rectangle r, System.Drawing.Color color)
        {
            calculate_data(r);
            Point[] rawpt = new Point[this.Count];
            int index = 0;
            foreach (range_data rd in this)
            {
                rawpt[index] = new Point();
                switch (ptype)
                {
                    case plot_type.observations:
                        rawpt[index++] = rd.plot_obs(stran); break;
                    case plot_type.calculation:
                        rawpt[index++] = rd.plot_calc(stran); break;
                    case plot_type.difference:
                        rawpt[index++] = rd.plot_diff(stran); break;
                    default: //ignore
                        break;
                }
            }
            draw_data(g, ptype, color, rawpt);
        }


        void draw_data(Graphics g, plot_type ptype, System.Drawing.Color color, Point[] pts)
        {
            Pen pen1 = new Pen(color);
            // Calculated ranges are joined in list order, so entries should be in time order.
            // DrawLines needs at least two points. Other kinds are drawn as separate crosses.
            if (ptype == plot_type.calculation) { if (pts.Length > 1) g.DrawLines(pen1, pts); }
            else for (int index = 0; index < pts.Length; index++)
                {
                    draw_shape(g, shape.cross, color, pts[index]);
                }
            pen1.Dispose();
        }

        void draw_shape(Graphics g, shape shp, System.Drawing.Color color, Point rawpt)
        {
            // Each cross arm reaches 3 pixels from the centre, a span of 7 pixels. The circle fits
            // a 4 by 4 box centred on the point.
            int r=3; //side lengths
            int w = 4; 
            int wd2 = w / 2; //half width
            Pen pen1 = new Pen(color);
            Point cpt = new Point(rawpt.X, rawpt.Y);
            switch (shp)
            {
                case shape.cross:
                    g.DrawLine(pen1, cpt.X - r, cpt.Y, cpt.X + r, cpt.Y);
                    g.DrawLine(pen1, cpt.X, cpt.Y - r, cpt.X, cpt.Y + r);
                    break;
                case shape.circle:
                    g.DrawEllipse(pen1, cpt.X - wd2, cpt.Y - wd2, w, w);
                    break;
                case shape.box:
                    g.DrawEllipse(pen1, cpt.X - wd2, cpt.Y - wd2, w, w);
                    break;
                default:
                    break;

            }
            pen1.Dispose();
        }

        public double Tmin { get { return tmin; } set { tmin = value; } }
        public double Tmax { get { return tmax; } set { tmax = value; } }
        public double Pmin { get { return pmin; } set { pmin = value; } }
        public double Pmax { get { return pmax; } set { pmax = value; } }

        /// <summary>
        /// Tmax-Tmin
        /// </summary>
        public double trange
        {
            get { return tmax - tmin; }
        }

        /// <summary>
        /// Pmax-pMIN
        /// </summary>
        public double prange
        {
            get { return pmax - pmin; }
        }
    }

    /// <summary>
    /// basic co-ordinate transformation to Point
    /// </summary>
    public class simpletransform_xy
    {
        public coord wcentre;
        public Point scentre;
        int gap = 2; //pixels

        public double scalex = 1.0;
        public double scaley = 1.0;

        /// <summary>
        /// provides a translation between screen and world coordinates, gap is optionally specified and is in pixels
        /// NOTE: bounds.top is smaller than bounds.bottom, because of the screen coord system, work around that in software as needed
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="Gap"></param>
        public void setup(Rectangle screen, rboxrec world, int Gap)
        {
            gap = Gap; //set gap between drawn shapes and the screen rectangle, pixels

            Rectangle bounds = screen;
            // Each side moves in by gap, so a 300 by 200 rectangle with a gap of 22 becomes 256 by
            // 156.
            bounds.Inflate(-gap, -gap);

            double w = world.right - world.left;
            // world.top must be the larger y, because screen flipping happens in ToScreen.
            double h = world.top - world.bottom;

            //scale so we know how much to scale the object
            scalex = w != 0 ? bounds.Width / w : 1.0;
            // A zero world width or height, such as all samples at one time, uses a scale of 1.
            // For example, a width of 256 pixels over 128 seconds gives
            // scalex 2.
            scaley = h != 0 ? bounds.Height / h : 1.0;

            wcentre = new coord((world.left + world.right) / 2.0, (world.bottom + world.top) / 2.0, 0);
            // Integer halving rounds the screen centre down.
            scentre = new Point((bounds.Left + bounds.Right) / 2, (bounds.Bottom + bounds.Top) / 2);
        }

        public void setup(Rectangle screen, rboxrec world)
        {
            setup(screen, world, 2);
        }

        /// <summary>
        /// translate a world coordinate to a screen coordinate
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public Point ToScreen(coord c)
        {
            coord world_cell = new coord(c.x - wcentre.x, c.y - wcentre.y, 0);
            world_cell.x *= scalex; //scale to screen "fat" pixels
            // Y is negated because screen Y grows downward. For example, with world centre
            // (50,10), scale 2 and screen centre (150,100), world (60,12) maps to (170,96).
            world_cell.y *= -scaley;

            // The cast truncates toward zero, so ToWorld does not return the exact original
            // coordinate.
            Point screen_cell = new Point((int)world_cell.x + scentre.X, (int)world_cell.y + scentre.Y);
            return screen_cell;
        }


        /// <summary>
        /// translate a screen coordinate to a world coordinate
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public coord ToWorld(Point pt)
        {
            Point screen_cell = new Point(pt.X - scentre.X, pt.Y - scentre.Y);
            // This reverses ToScreen with the same centres and scales, including the flipped Y.
            coord world_cell = new coord(wcentre.x + (screen_cell.X / scalex), wcentre.y - (screen_cell.Y / scaley), 0);
            return world_cell;
        }

        /// <summary>
        /// batch conversion of world to screen list
        /// </summary>
        /// <param name="coords"></param>
        /// <returns></returns>
        public Point[] ToScreen(List<coord> coords)
        {
            Point[] pts = new Point[coords.Count];
            int index = 0;
            foreach (coord c in coords)
            {
                pts[index++] = ToScreen(c);
            }
            return pts;
        }

        /// <summary>
        /// convert x to world scale
        /// </summary>
        /// <param name="pixels"></param>
        /// <returns></returns>
        public double Scale_x_to_world(int pixels)
        {
            return pixels / scalex;
        }

        /// <summary>
        /// convert y to world scale
        /// </summary>
        /// <param name="pixels"></param>
        /// <returns></returns>
        public double Scale_y_to_world(int pixels)
        {
            return pixels / scaley;
        }


        /// <summary>
        /// scale a length from world to screen system
        /// </summary>
        /// <param name="len"></param>
        /// <returns></returns>
        public int Scale_x_to_screen(double len)
        {
            // This scales a length, not a position, and the centre is not applied. The result is
            // truncated.
            return (int)(scalex * len);
        }

        /// <summary>
        /// scale a length from world to screen system
        /// </summary>
        /// <param name="len"></param>
        /// <returns></returns>
        public int Scale_y_to_screen(double len)
        {
            // The Y scale is not negated here, so this gives a magnitude rather than a screen
            // direction.
            return (int)(scaley * len);
        }

    }
}
