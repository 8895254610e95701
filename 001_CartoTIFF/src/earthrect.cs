/*
 * Holds a latitude/longitude box as four public doubles. The box can be built from explicit limits
 * or from the extremes of four corner coordinates. It can also be grown point by point with
 * update_bound after set_bound resets it to an inverted, empty state. Contains and the overlap
 * methods compare the box with a point or with another box, and points on an edge count as inside.
 */
using System.Windows.Forms;

namespace CartoTIFF
{
    public class earthrect
    {
        #region members

        public double latmin;
        public double latmax;
        public double lonmin;
        public double lonmax;

        #endregion

        #region creators

        /// <summary>
        /// The default box starts inverted, with each minimum above its maximum, so the first
        /// update_bound call sets all four limits to that point.
        /// </summary>
        public earthrect()
        {
            set_bound();
        }

        /// <summary>
        /// The corner names are not relied on. Each limit is the minimum or maximum over all four
        /// corners, so a rotated or skewed quadrilateral gets the box that encloses it.
        /// </summary>
        public earthrect(EarthCoordinate nw,EarthCoordinate sw,EarthCoordinate ne,EarthCoordinate se)
        {
            latmin = update_min(nw.lat, sw.lat, ne.lat, se.lat);
            lonmin = update_min(nw.lon, sw.lon, ne.lon, se.lon);
            latmax = update_max(nw.lat, sw.lat, ne.lat, se.lat);
            lonmax = update_max(nw.lon, sw.lon, ne.lon, se.lon);
        }

        public earthrect(double latmin, double lonmin, double latmax, double lonmax)
        {
            this.latmin = latmin;
            this.lonmin = lonmin;
            this.latmax = latmax;
            this.lonmax = lonmax;
        }
        #endregion

        #region update_functions
        public void set_bound()
        {
            latmin = double.MaxValue;
            lonmin = double.MaxValue;
            latmax = double.MinValue;
            lonmax = double.MinValue;
        }

        /// <summary>
        /// Latitude and longitude are tested independently, so one point can move up to two limits.
        /// On a freshly reset box it moves all four.
        /// </summary>
        public void update_bound(EarthCoordinate ec)
        {
            if (ec.lat < latmin) latmin = ec.lat;
            if (ec.lon < lonmin) lonmin = ec.lon;
            if (ec.lat > latmax) latmax = ec.lat;
            if (ec.lon > lonmax) lonmax = ec.lon;
        }

        /// <summary>
        /// Starts from double.MaxValue and lowers the result on each smaller argument, for example
        /// (3, 1, 4, 2) gives 1. A NaN argument never wins a comparison, so it is skipped.
        /// </summary>
        public double update_min(double a,double b,double c,double d)
        {
            double min = double.MaxValue;
            if (min > a) min = a;
            if (min > b) min = b;
            if (min > c) min = c;
            if (min > d) min = d;
            return min;
        }

        public double update_max(double a, double b, double c, double d)
        {
            double max = double.MinValue;
            if (max < a) max = a;
            if (max < b) max = b;
            if (max < c) max = c;
            if (max < d) max = d;
            return max;
        }
        #endregion

        #region boundary_check

        /// <summary>
        /// x is compared with the longitude limits and y with the latitude limits, and edges are
        /// inclusive. A box left inverted by set_bound contains no point.
        /// </summary>
        public bool Contains(double x, double y)
        {
            if (x < lonmin || x > lonmax) return false;
            if (y < latmin || y > latmax) return false;
            return true;
        }
        #endregion

        #region overlap

        /// <summary>
        /// Returns false only when er lies wholly west, east, south or north of this box. Boxes
        /// that merely share an edge count as overlapping.
        /// </summary>
        public bool overlap_with_earthrect(earthrect er)
        {
            if (er.lonmax < lonmin) return false;
            if (er.lonmin > lonmax) return false;
            if (er.latmax < latmin) return false;
            if (er.latmin > latmax) return false;
            return true;
        }

        /// <summary>
        /// Wraps the four limits in a temporary box. The argument order here is latmin, lonmin,
        /// latmax, lonmax.
        /// </summary>
        public bool overlap_with_earthrect(double latmin,double lonmin,double latmax,double lonmax)
        {
            earthrect er = new earthrect(latmin, lonmin, latmax, lonmax);
            return overlap_with_earthrect(er);
        }
        #endregion
    }
}
