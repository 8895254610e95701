using System.Collections.Generic;
using System.Linq;

namespace GISRecorder2
{
    public class simpletransform
    {
        public double scale = 1.0;
        public coord wcentre;
        /// <summary>
        /// scentre is the screen point that wcentre maps to.
        /// </summary>
        public System.Drawing.Point scentre; 
        private int gap = 2;
	    
        // sets up the transformation from a world coordinates rectangle into a screen rectangle.
        public void setup(System.Drawing.Rectangle screen, rboxrec world, int Gap)
        {
            gap = Gap;
            // The rectangle is a copy, so shrinking it does not affect the caller. A gap of 2
            // turns a 104 by 54 screen into 100 by 50.
            screen.Inflate(-gap, -gap);   // give it a gap around the edges
            double sizew = world.right - world.left;
            double sizeh = world.top - world.bottom;
            // A world rectangle of zero width or height divides by zero here and gives an infinite
            // scale on that axis.
            double scalex = screen.Width / sizew;
            double scaley = screen.Height / sizeh;
            // now the scale is the smaller of the two
            // to preserve the world aspect ratio
            scale = scaley < scalex ? scaley : scalex;
            wcentre = new coord((world.left + world.right) / 2, (world.bottom + world.top) / 2, 0);
            scentre = new System.Drawing.Point((screen.Left + screen.Right) / 2, (screen.Bottom + screen.Top) / 2);  // find the screen centre
            return;
        }
        
        public void setup(System.Drawing.Rectangle screen, rboxrec world)
        {
            setup(screen, world, 2);  // default gap
        }
        
        public System.Drawing.Point ToScreen(coord c)
        {
            if (c == null) return (new System.Drawing.Point(0, 0));
            coord w = new coord(c.x - wcentre.x, c.y - wcentre.y, 0);
            w.x *= scale;
            w.y *= -scale;//this flips it so pos y is up
	        // The cast truncates toward zero, so a point can land up to one pixel off its exact
	        // position.
	        System.Drawing.Point  s = new System.Drawing.Point((int)w.x + scentre.X, (int)w.y + scentre.Y);
	        return (s);
        }
        
        public coord ToWorld(System.Drawing.Point pt)
        {
            System.Drawing.Point scr = new System.Drawing.Point(pt.X - scentre.X, pt.Y - scentre.Y);
            // This is the inverse of ToScreen: y is subtracted because the screen y axis points
            // down. The z value is always 0.
            coord world = new coord(wcentre.x + scr.X / scale, wcentre.y - scr.Y / scale, 0.0);
            return(world);
        }

        public System.Drawing.Point[] ToScreen(List<coord> coords)
        {
            // Null entries are skipped without leaving holes, so the array's trailing elements
            // stay at (0,0) when the list contains nulls.
            System.Drawing.Point[] s = new System.Drawing.Point[coords.Count];
            int j = 0;
            foreach (coord c in coords)
            {
                if (c != null) s[j++] = this.ToScreen(c);
            }
            return (s);
        }

        public double Scale_to_world( int pixels ) { return (pixels / scale);}
        public int Scale_to_screen(double len)  { return ((int)(scale * len));}
    }
}
