/*
 * Draws a stippled fill for a polygon. It samples a grid over the polygon's bounding box, and at
 * each grid point inside the polygon it draws a small plus sign with the given pen. The Trans
 * argument sets the grid spacing, so a higher value gives sparser marks. The inside test used for
 * drawing counts edge crossings (even-odd) and also rejects points outside the rectangle in
 * global.last_bounds, so that rectangle limits where marks can appear.
 */
using
System;
using
System.Collections.Generic;
using
System.Text;
using
System.Drawing;
using
System.Drawing.Drawing2D;
using
System.Windows.Forms;
using
System.Drawing.Text;
namespace
GISRecorder2
{
    class FillBloodyPolygon
    {
        /// <summary>
        /// Even-odd test: walking the edges from the last vertex round to the first, it flips the
        /// result for each edge that spans p.X and whose line has a larger Y than p at p.X.
        /// </summary>
        private static bool PointInPolygon(Point p, Point[] poly)
        {
            Point p1, p2;
            bool inside = false;

            if (poly.Length < 3)
                return inside;

            Point oldPoint = new Point(poly[poly.Length - 1].X, poly[poly.Length - 1].Y);
            for (int i = 0; i < poly.Length; i++)
            {
                Point newPoint = new Point(poly[i].X, poly[i].Y);

                // Ordering the ends so p2.X is not less than p1.X keeps the cross-multiplied
                // comparison below from flipping sign.
                if (newPoint.X > oldPoint.X)
                {
                    p1 = oldPoint;
                    p2 = newPoint;
                }
                else
                {
                    p1 = newPoint;
                    p2 = oldPoint;
                }

                // The half-open X comparison counts a vertex at exactly p.X for only one of its
                // two edges, and vertical edges never pass it. The products are taken in long.
                if ((newPoint.X < p.X) == (p.X <= oldPoint.X)
                    && ((long)p.Y - (long)p1.Y) * (p2.X - p1.X)
                     < ((long)p2.Y - (long)p1.Y) * (p.X - p1.X))
                {
                    inside = !inside;
                }
                oldPoint = newPoint;
            }
            return inside;

        }
        private static bool PointInPolygon2(Point p, Point[] poly)
        {
            Point p1, p2;
            bool inside = false;
            // Points outside global.last_bounds count as outside before any edge is checked.
            if (p.X < global.last_bounds.Left || p.X > global.last_bounds.Right ||
            p.Y < global.last_bounds.Top || p.Y > global.last_bounds.Bottom)
                return inside;
            if (poly.Length < 3)
                return inside;

            Point oldPoint = new Point(poly[poly.Length - 1].X, poly[poly.Length - 1].Y);
            for (int i = 0; i < poly.Length; i++)
            {
                Point newPoint = new Point(poly[i].X, poly[i].Y);

                if (newPoint.X > oldPoint.X)
                {
                    p1 = oldPoint;
                    p2 = newPoint;
                }
                else
                {
                    p1 = newPoint;
                    p2 = oldPoint;
                }
                // Same crossing test as PointInPolygon, but the products are taken in int.
                int xx = p.X - p1.X;
                int xx2 = p2.X - p1.X;
                int yy = p.Y - p1.Y;
                int yy2 = p2.Y - p1.Y;
                try
                {
                    if ((newPoint.X < p.X) == (p.X <= oldPoint.X)
                         && yy * xx2
                         < yy2 * xx)
                    {
                        inside = !inside;
                    }
                }
                catch { }
                oldPoint = newPoint;
            }
            return inside;

        }
        public static void FillStupidBloodPolygon(Graphics G, Pen Pe, int Trans, Point[] poly)
        {
            // Example: a Trans of 50 gives a step of 10 pixels. Any Trans below 5, including zero
            // or negative, gives 1, which samples every pixel.
            int step = Trans / 5;
            if (step < 1)
                step = 1;
            if (poly.Length < 3)
                return;
            // Bounding box of the vertices. The loops below use <, so the column at Xmax and the
            // row at Ymax are never sampled.
            int Xmin = poly[0].X;
            int Xmax = poly[0].X;
            int Ymin = poly[0].Y;
            int Ymax = poly[0].Y;
            for (int i = 1; i < poly.Length; i++)
            {
                if (poly[i].X > Xmax)
                    Xmax = poly[i].X;
                if (poly[i].X < Xmin)
                    Xmin = poly[i].X;
                if (poly[i].Y > Ymax)
                    Ymax = poly[i].Y;
                if (poly[i].Y < Ymin)
                    Ymin = poly[i].Y;

            }

            for (int iX = Xmin; iX < Xmax; iX+=step)
            {
                for (int iY = Ymin; iY < Ymax; iY+=step)
                {
                    Point queryPoint = new Point(iX, iY);
                    if (PointInPolygon2(queryPoint, poly))
                    {
                        // A plus sign with arms one pixel to each side of the sample point.
                        G.DrawLine(Pe, iX - 1, iY, iX + 1, iY);
                        G.DrawLine(Pe, iX, iY + 1, iX, iY - 1);



                    }

                }
            }



        }
    }
}
