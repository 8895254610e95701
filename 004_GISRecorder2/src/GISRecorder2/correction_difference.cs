/*
 * Pairs a coordinate before and after correction and gives the distance between them from
 * distVincenty. It draws the pair on the map as a dot at the corrected point joined by a line to
 * the original.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class correction_difference
    {
        public EarthCoordinate original=null;
        public EarthCoordinate corrected=null;
        Color linecolor = Color.Purple;

        public correction_difference(EarthCoordinate original, EarthCoordinate corrected)
        {
            this.original=original;
            this.corrected=corrected;
        }
        
        public double difference
        {
            get
            {
                double bearing=0;
                double distance=0;
                // Only the returned distance is used; the bearing and distance filled in through
                // ref are discarded.
                double dist_m = global_gps.distVincenty(original, corrected, false, ref bearing, ref distance);
                return dist_m;
            }
        }

        public void draw(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            try
            {
            //spot original
            Point p1 = TileProgram.ScreenPixelPos(tilerect, original, zoomlevel);

            //spot corrected
            Point p2 = TileProgram.ScreenPixelPos(tilerect, corrected, zoomlevel);

            //draw a line between them

            Pen line = new Pen(linecolor);
            // The dot is drawn onto global.mapbox_bitmap, not onto g, and if any step throws,
            // nothing further is drawn.
            point.SmallPurpledot(global.mapbox_bitmap, p2.X, p2.Y);


            g.DrawLine(line, p2.X, p2.Y, p1.X, p1.Y);

            line.Dispose();
            }
            catch (Exception)
            {
                //line never drawn
            }
        }

    }

}
