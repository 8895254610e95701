/*
 * Keeps an integer bounding box that update grows from points. It starts inverted, so the first
 * point sets all four sides, and overlap_with_rectangle tests it against a
 * System.Drawing.Rectangle.
 */
using System;
using System.Linq;
using System.Drawing;

namespace CartoTIFF
{
    public class ibound
    {

        #region members

        private int l = 0;
        private int r = 0;
        private int t = 0;
        private int b = 0;

        #endregion

        #region creators

        /// <summary>
        /// t is the smallest y and b the largest, matching Rectangle, where Top is less than
        /// Bottom.
        /// </summary>
        public ibound()
        {
            l = int.MaxValue;
            r = int.MinValue;
            t = int.MaxValue;
            b = int.MinValue;
        }

        #endregion

        #region operations

        public void update(int x, int y)
        {
            if (x < l) l = x;
            if (x > r) r = x;
            if (y < t) t = y;
            if (y > b) b = y;
        }

        /// <summary>
        /// A box that has never been updated never overlaps anything. Rectangle.Contains excludes
        /// the right and bottom edges, and thisrect, built with width r - l, likewise excludes r
        /// and b. The final span test catches crossing boxes. For example, l=0, r=10, t=4, b=6
        /// against a rectangle at X=4, Y=0 with width 2 and height 10: no corner of either lies
        /// inside the other, yet the spans cross.
        /// </summary>
        public bool overlap_with_rectangle(Rectangle rect)
        {
            if (l > r) return false;
            if (t > b) return false;
            if (rect.Contains(l, t)) return true;
            if (rect.Contains(l, b)) return true;
            if (rect.Contains(r, t)) return true;
            if (rect.Contains(r, b)) return true;

            var thisrect = new Rectangle(l, t, r - l, b - t);
            if (thisrect.Contains(rect.Left, rect.Top)) return true;
            if (thisrect.Contains(rect.Left, rect.Bottom)) return true;
            if (thisrect.Contains(rect.Right, rect.Top)) return true;
            if (thisrect.Contains(rect.Right, rect.Bottom)) return true;

            // The boxes can cross with no corner of either inside the other.
            if (l < rect.Right && r >= rect.Left && t < rect.Bottom && b >= rect.Top) return true;

            return false;
        }
        #endregion
    }
}
