/*
 * Holds an integer version of earthrect for screen points, where the lat fields hold Y and the lon
 * fields hold X. It can be built from west, east, south and north limits or from four corner
 * points, or grown by update_bound after setbound inverts it. Contains and overlap_with_screenrect
 * test points and boxes, and edges are inclusive.
 */
using System;
using System.Linq;
using System.Drawing;

namespace CartoTIFF
{
    public class screenrect
    {
        #region members

        public int latmin;
        public int latmax;
        public int lonmin;
        public int lonmax;

        #endregion

        #region creators

        public screenrect()
        {
            setbound();
        }

        /// <summary>
        /// The argument order is west, east, south, north, which differs from earthrect's
        /// four-value constructor.
        /// </summary>
        public screenrect(int w,int e,int s,int n)
        {
            latmin = s;
            latmax = n;
            lonmin = w;
            lonmax = e;
        }
        #endregion

        #region update_functions
        public void setbound()
        {
            latmin = int.MaxValue;
            latmax = int.MinValue;
            lonmin = int.MaxValue;
            lonmax = int.MinValue;
        }

        /// <summary>
        /// Latitude comes first here, so the Point overload passes Y and then X.
        /// </summary>
        public void update_bound(int lat,int lon)
        {
            if (lat < latmin) latmin = lat;
            if (lat > latmax) latmax = lat;
            if (lon < lonmin) lonmin = lon;
            if (lon > lonmax) lonmax = lon;
        }

        public void update_bound(Point pt)
        {
            update_bound(pt.Y, pt.X);
        }

        /// <summary>
        /// The corner names are not relied on. Each limit is the minimum or maximum of the matching
        /// coordinate over all four points.
        /// </summary>
        public screenrect(System.Drawing.Point sw, System.Drawing.Point nw, System.Drawing.Point se, System.Drawing.Point ne)
        {
            latmin = update_min(nw.Y, sw.Y, ne.Y, se.Y);
            lonmin = update_min(nw.X, sw.X, ne.X, se.X);
            latmax = update_max(nw.Y, sw.Y, ne.Y, se.Y);
            lonmax = update_max(nw.X, sw.X, ne.X, se.X);
        }


        /// <summary>
        /// For example, (5, -2, 7, 0) gives -2. The seed of int.MaxValue is replaced by the first
        /// argument.
        /// </summary>
        public int update_min(int a, int b, int c, int d)
        {
            int min = int.MaxValue;
            if (min > a) min = a;
            if (min > b) min = b;
            if (min > c) min = c;
            if (min > d) min = d;
            return min;
        }

        public int update_max(int a, int b, int c, int d)
        {
            int max = int.MinValue;
            if (max < a) max = a;
            if (max < b) max = b;
            if (max < c) max = c;
            if (max < d) max = d;
            return max;
        }
        #endregion

        #region boundary_check

        /// <summary>
        /// x is tested against the lon limits and y against the lat limits, with edges inclusive. A
        /// box left inverted by setbound contains nothing.
        /// </summary>
        public bool Contains(int x, int y)
        {
            if (x < lonmin || x > lonmax) return false;
            if (y < latmin || y > latmax) return false;
            return true;
        }
        #endregion

        #region overlap
        /// <summary>
        /// Tests the corners of each box against the other, then whether the two spans cross on
        /// both axes, as two boxes crossing like a plus sign do.
        /// </summary>
        public bool overlap_with_screenrect(screenrect er)
        {
            if (Contains(er.lonmin, er.latmin)) return true;
            if (Contains(er.lonmin, er.latmax)) return true;
            if (Contains(er.lonmax, er.latmin)) return true;
            if (Contains(er.lonmax, er.latmax)) return true;
            if (er.Contains(lonmin, latmin)) return true;
            if (er.Contains(lonmin, latmax)) return true;
            if (er.Contains(lonmax, latmin)) return true;
            if (er.Contains(lonmax, latmax)) return true;
            // Inclusive comparisons make boxes that only share an edge overlap; for example,
            // lonmax 10 against er.lonmin 10 returns true. An inverted box fails this test.
            return lonmin <= er.lonmax && er.lonmin <= lonmax && latmin <= er.latmax && er.latmin <= latmax;
        }
        #endregion
    }
}
