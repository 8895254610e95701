/*
 * Shades a polygon given in screen pixels by drawing evenly spaced vertical and then horizontal
 * lines across it, producing a grid pattern whose spacing grows with transparency.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace GISRecorder2
{
    public class polygon_grid
    {
        private List<coord> coords = new List<coord>();

        /// <summary>
        /// A null array leaves the polygon empty; the points become coords with z set to 0.
        /// </summary>
        public polygon_grid(Point[] points)
        {
            if (points == null) return;

            for (int i = 0; i < points.Length; i++)
            {
                coord c = new coord((double)points[i].X, (double)points[i].Y, 0.0);
                coords.Add(c);
            }
        }
        /// <summary>
        /// Draws nothing when transparency is 100 or more, or when global.HasNoCrossOvers rejects
        /// the outline.
        /// </summary>
        public void fill(Graphics G, Pen Pe, int transparency)
        {
            if (transparency >= 100)
                return;

            if (!global.HasNoCrossOvers(coords))
                return;

             Rectangle r = global.last_bounds;

            rboxrec rb = new rboxrec (coords);
           // Line spacing in pixels, at least 1: fill_spacing 2 and transparency 10 give a line
           // every 20 pixels, and transparency 0 gives 1.
           int incp = global.fill_spacing * transparency;
          if (incp < 1) incp = 1;
          // The scan range is the polygon's bounding box shrunk by one pixel and clipped to
          // global.last_bounds.
          int xistart = (int)rb.left + 1;
          if (xistart < r.Left) xistart = r.Left;

           int xiend = (int)rb.right - 1;
         if (xiend > r.Right) xiend = r.Right;

           int yistart = (int)rb.bottom + 1;
         if (yistart < r.Top) yistart = r.Top;

            int yiend = (int)rb.top - 1;
         if (yiend > r.Bottom) yiend = r.Bottom;

            double xp;

           for (int i = xistart; i < xiend; i += incp)
            {
                xp = i;

                List<Shapes.leftsortobject> ys = Shapes.geometry.GetPointsWhichCrossVerLine(coords, xp);

                // Crossings are taken in consecutive pairs, (0,1), (2,3) and so on, with a segment
                // drawn for each pair; a final unpaired crossing is skipped.
                for (int j = 0; j < ys.Count; j += 2)
                {
                    if (j + 1 < ys.Count)
                        G.DrawLine(Pe, i, (int)ys[j].leftsortvalue, i, (int)ys[j+1].leftsortvalue);

                }                

             }

              for (int i = yistart; i < yiend; i += incp)
              {
                  // Here xp carries the y of a horizontal scan line.
                  xp = i;

                  List<Shapes.leftsortobject> xs = Shapes.geometry.GetPointsWhichCrossHorLine(coords, xp);
                  for (int j = 0; j < xs.Count; j += 2)
                  {
                      if (j + 1 < xs.Count)
                          G.DrawLine(Pe, (int)xs[j].leftsortvalue, i, (int)xs[j+1].leftsortvalue, i);                  
                  }
              }
        }

    }
}
