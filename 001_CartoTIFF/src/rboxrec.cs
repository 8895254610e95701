/*
 * Holds a box of double limits, with x running east and y north, as the coord and EarthCoordinate
 * (lon, lat) updates use them. The default constructor and initialise leave it inverted, so the
 * update overloads and from_polygon grow it from points. The other constructors copy a box or take
 * explicit limits. get_level turns the box width into a zoom level using global_tiff.resolutions'
 * length, big_tile_size and xy_limits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GISRecorder2;

namespace CartoTIFF
{
    public class rboxrec
    {

        #region members

        /// <summary>
        /// Every constructor overwrites these initial values.
        /// </summary>
        public double left = 0;
        public double bottom = 0;
        public double right = 1;
        public double top = 1;

        #endregion

        #region creators

        public rboxrec()
        {
            left = double.MaxValue;
            right = double.MinValue;
            bottom = double.MaxValue;
            top = double.MinValue;
        }

        public rboxrec(rboxrec rbox)
        {
            left = rbox.left;
            bottom = rbox.bottom;
            right = rbox.right;
            top = rbox.top;
        }

        /// <summary>
        /// Each side takes the extreme of two corners: right from ur and lr, left from lr and ll,
        /// top from ul and ur, bottom from ll and lr.
        /// </summary>
        public rboxrec(coord ul, coord ll, coord ur, coord lr)
        {
            right = Math.Max(ur.x, lr.x);
            left = Math.Min(lr.x, ll.x);
            top = Math.Max(ul.y, ur.y);
            bottom = Math.Min(ll.y, lr.y);
        }

        public rboxrec(double l,double b,double r,double t)
        {
            left = l;
            bottom = b;
            right = r;
            top = t;
        }

        public rboxrec(List<coord> coords)
        {
            from_polygon(coords);
        }

        public rboxrec(List<EarthCoordinate> ecoords)
        {
            from_polygon(ecoords);
        }
        #endregion

        #region calculations

        public void initialise()
        {
            left = double.MaxValue;
            bottom = double.MaxValue;
            right = double.MinValue;
            top = double.MinValue;
        }

        public double xspan { get { return right - left; } }
        public double yspan { get { return top - bottom; } }

        /// <summary>
        /// Picks the zoom level whose resolution is closest to this box's metres per pixel across
        /// xpixels. Level pwr runs from -1 upward and spans 2^pwr tiles, so level 0 is one tile,
        /// 156543.03 m per pixel. ypixels is not used.
        /// </summary>
        public int get_level(out double metres_per_pixel, int xpixels, int ypixels)
        {
            metres_per_pixel = 0;
            double tiles;
            double pixels;
            double res;
            // Only the count of resolutions is used. Each candidate level's metres per pixel is
            // recomputed from xy_limits, starting at pwr = -1, which gives 128 pixels and about
            // 313086 m per pixel. For example, a box 10000 m wide over 1000 pixels needs 10 m per
            // pixel; level 14 gives 9.55 m and level 13 gives 19.11 m, so 14 is returned. On a tie
            // the lower level is kept. With xpixels of 0 no delta beats MaxValue, so -1 is
            // returned.
            double xor = right - left;
            double yor = top - bottom;
            double xorperpixel = xor / xpixels;
            double delta = double.MaxValue;
            int xlevel = -1;

            rboxrec xydrcts = global_tiff.xy_limits;
            for (int i = 0; i < global_tiff.resolutions.Length; i++)
            {
                int pwr = i - 1;
                tiles = Math.Pow(2.0, (double)pwr);
                pixels = tiles * global_tiff.big_tile_size;
                res = xydrcts.xspan / pixels; //metres per pixel
                if (Math.Abs(res - xorperpixel) < delta)
                {
                    delta = Math.Abs(res - xorperpixel);
                    xlevel = pwr;
                }
            }
            tiles = Math.Pow(2.0, (double)xlevel);
            pixels = tiles * global_tiff.big_tile_size;
            metres_per_pixel = xydrcts.xspan / pixels;
            return xlevel;
        }

        public void update(double x,double y)
        {
            if (x < left) left = x;
            if (x > right) right = x;
            if (y < bottom) bottom = y;
            if (y > top) top = y;
        }

        /// <summary>
        /// An inverted, empty box is ignored. Otherwise its two opposite corners extend this box.
        /// </summary>
        public void update(rboxrec r)
        {
            if (r.left > r.right) return;
            update(r.left, r.bottom);
            update(r.right, r.top);
        }

        /// <summary>
        /// Longitude becomes x and latitude becomes y.
        /// </summary>
        public void update(EarthCoordinate ecoord)
        {
            update(ecoord.lon, ecoord.lat);
        }

        public void update(coord coord)
        {
            update(coord.x, coord.y);
        }

        /// <summary>
        /// The getter puts z at 0. The setter moves only left and bottom.
        /// </summary>
        public coord mincoord
        {
            get
            {
                coord val = new coord(left, bottom, 0);
                return val;
            }
            set
            {
                left = value.x;
                bottom = value.y;
            }
        }

        public coord maxcoord
        {
            get
            {
                coord val = new coord(right, top, 0);
                return val;
            }
            set
            {
                right = value.x;
                top = value.y;
            }
        }

        /// <summary>
        /// Resets first, so the result is exactly the extent of the points. An empty list leaves
        /// the box inverted.
        /// </summary>
        public void from_polygon(List<coord> coords)
        {
            initialise();
            foreach (var co in coords)
            {
                update(co);
            }
        }

        public void from_polygon(List<EarthCoordinate> coords)
        {
            initialise();
            foreach (var ec in coords)
            {
                update(ec);
            }
        }

        /// <summary>
        /// Edges count as inside.
        /// </summary>
        public bool is_coord_inside_box(coord c)
        {
            if (c.x < left) return false;
            if (c.x > right) return false;
            if (c.y < bottom) return false;
            if (c.y > top) return false;
            return true;
        }

        /// <summary>
        /// Same value as yspan, and negative on an inverted box.
        /// </summary>
        public double Height {
            get { return top - bottom; }
        }

        public double Width {
            get { return right - left; }
        }

        #endregion
    }
}
