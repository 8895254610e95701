/*
 * Maps world coordinates to screen pixels and back with one uniform scale, chosen so a world box
 * fits a screen rectangle shrunk by a margin, with the box centre at the rectangle centre. setup
 * must run before ToScreen or ToWorld, which read scale, wcentre and scentre. Screen Y runs
 * opposite to world Y.
 */
using System.Collections.Generic;
using System.Drawing;

namespace AmazonSimpleDBExample
{
    public class simpletransform
    {
        
        public double scale = 1.0;
        private int gap = 2;
        public coord wcentre;
        public Point scentre;

        /// <summary>
        /// Example: a 400×300 screen with Gap 2 becomes 396×296; a 100×50 world box gives xscale
        /// 3.96 and yscale 5.92, so scale is 3.96 and the box fills the width. Inflate changes only
        /// this method's copy of the Rectangle.
        /// </summary>
        public void setup(Rectangle screen, rboxrec world, int Gap)
        {
            gap = Gap;
            screen.Inflate(-gap,-gap);
            double dx = world.right - world.left;
            double dy = world.top - world.bottom;
            double xscale = (((double)screen.Width) / dx);
            double yscale = (((double)screen.Height) / dy);
            scale = (yscale < xscale) ? yscale : xscale;
            wcentre = new coord((world.left + world.right) / 2.0, (world.bottom + world.top) / 2.0, 0.0);
            scentre = new Point((screen.Left + screen.Right) / 2, (screen.Bottom + screen.Top) / 2);            
        }

        public void setup(Rectangle screen, rboxrec world)
        {
            setup(screen, world, 2);
        }

        public Point ToScreen(coord c)
        {
            if (c == null)
                return new Point(0, 0);
            coord c1 = new coord(c.x - wcentre.x, c.y - wcentre.y,0.0);
            c1.x *= scale;
            // Negated because screen Y grows downward while world Y grows upward; the int casts
            // below truncate toward zero.
            c1.y *= -scale;
            Point p = new Point((int)c1.x + scentre.X, (int)c1.y + scentre.Y);

            return p;
        }

        public coord ToWorld(Point pt)
        {
            Point p1 = new Point(pt.X - scentre.X, pt.Y - scentre.Y); // displacement from the screen centre
            coord c = new coord(wcentre.x + ((double)p1.X / scale), wcentre.y - ((double)p1.Y / scale),0.0);

            return c;
        }

        public Point[] ToScreen(List<coord> coords)
        {
            // Null entries are skipped, so the trailing slots of the array stay Point(0, 0).
            Point[] p = new Point[coords.Count];
            int i = 0;
            foreach (coord c in coords)
                if (c != null)
                    p[i++] = ToScreen(c);
            return p;
        }

        public double Scale_to_world(int pixels)
        {
            return ((double)pixels / scale);
        }

        public int Scale_to_screen(double len)
        {
            return ((int)(scale * len));
        }

    }
}
