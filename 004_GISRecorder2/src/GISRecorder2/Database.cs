/*
 * Holds coloured point lists for map features and works out their latitude and longitude bounding
 * boxes, for testing overlap against a query rectangle. One class stores points as unsigned
 * offsets from an origin that the caller passes in. The other stores full EarthCoordinate values.
 * Both return null from get_bounding_rectangle when the list is empty, and their inside_rectangle
 * methods build that box first and then ask earthrect whether it overlaps the given one.
 */
using System.Collections.Generic;

namespace GISRecorder2
{
    public class offset_pair_list_with_colour
    {
        public List<offset_pair> op = new List<offset_pair>();
        public System.Drawing.Color col;

        /// <summary>
        /// Finds the smallest and largest raw offsets, separately for latitude and longitude. It
        /// then turns them into absolute values by dividing by 2 to the power
        /// global.integer_word_length and adding the origin. Because the offsets are unsigned, the
        /// box never extends below or left of the origin.
        /// </summary>
        public earthrect get_bounding_rectangle(EarthCoordinate origin)
        {
            earthrect br = null;
            if (op.Count == 0) return br;
            uint ulatmin = uint.MaxValue;
            uint ulatmax = 0;
            uint ulonmin = uint.MaxValue;
            uint ulonmax = 0;

            for (int i = 0; i < op.Count; i++)
            {
                if (op[i].dlat < ulatmin) ulatmin = op[i].dlat;
                if (op[i].dlon < ulonmin) ulonmin = op[i].dlon;
                if (op[i].dlat > ulatmax) ulatmax = op[i].dlat;
                if (op[i].dlon > ulonmax) ulonmax = op[i].dlon;
            }
            // 2 << (n - 1) equals 2 to the power n. For example, n = 3 gives 2 << 2 = 8, so an
            // offset of 4 adds 0.5 to the origin.
            double scaleunit = (double)(2 << (global.integer_word_length - 1));

            double latmin = origin.lat + (double)ulatmin / scaleunit;
            double latmax = origin.lat + (double)ulatmax / scaleunit;
            double lonmin = origin.lon + (double)ulonmin / scaleunit;
            double lonmax = origin.lon + (double)ulonmax / scaleunit;
            br = new earthrect(latmin, lonmin, latmax, lonmax);
            return br;
        }
        /// <summary>
        /// Needs a non-empty op list, because get_bounding_rectangle gives null when there are no
        /// offsets.
        /// </summary>
        public bool inside_rectangle(EarthCoordinate origin, earthrect boundrect)
        {
            earthrect br = get_bounding_rectangle(origin);
            return br.overlap_with_earthrect(boundrect);
        }
    };

    public class earthcoordinate_list_with_colour
    {
        public List<EarthCoordinate> ecoords = new List<EarthCoordinate>();
        public System.Drawing.Color col;

        /// <summary>
        /// Starts from a default earthrect and widens it with each coordinate through update_bound,
        /// so the result covers every stored point.
        /// </summary>
        public earthrect get_bounding_rectangle()
        {
            earthrect br = null;
            if (ecoords.Count == 0) return br;
            br = new earthrect();
            for (int i = 0; i < ecoords.Count; i++)
            {
                EarthCoordinate ec = ecoords[i];
                br.update_bound(ec);
            }
            return br;

        }
        /// <summary>
        /// Needs a non-empty ecoords list, because the bounding rectangle is null when there are no
        /// points.
        /// </summary>
        public bool inside_rectangle(earthrect boundrect)
        {
            earthrect br = get_bounding_rectangle();
            return br.overlap_with_earthrect(boundrect);
        }

        public void add(EarthCoordinate ec)
        {
            ecoords.Add(ec);
        }
        public void add_colour(System.Drawing.Color col)
        {
            this.col = col;
        }
    };

}
