/*
 * Parses a single "longitude,latitude[,altitude]" text into one EarthCoordinate and feeds it into
 * the shared mean and bounding-box totals.
 */
using static KML.KML;
using System;
using System.Xml;
using System.Windows.Forms;
using GISRecorder2;
using System.Drawing;

namespace KML
{
    public class KMLcoord:KMLObject
    {
        /// <summary>
        /// Stays null when the text is empty, has fewer than two comma-separated parts, or any part
        /// fails global.TryParse. E.g. "10.5,52.1" gives lat 52.1, lon 10.5, alt 0.
        /// </summary>
        public EarthCoordinate coord=null;
        public KMLcoord(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager):base(parentnode,xnode,kmlmanager)
        {
            string sc= xnode.InnerText; 
            // Only carriage returns are removed here; other whitespace is left to global.TryParse.
            sc =sc.Replace("\r","");
            if (sc.Length > 0)
            {
                string[] st = sc.Split(',');
                if (st.Length < 2) return;
                double alt = 0, lat = 0, lng = 0;

                if (!global.TryParse(st[0], out lng)) return;
                if (!global.TryParse(st[1], out lat)) return;
                if (st.Length > 2)
                {
                    if (!global.TryParse(st[2], out alt)) return;
                }
                coord = new EarthCoordinate(lat, lng, alt);
            }

        }

        public override void summed_mean(ref EarthCoordinate coord, ref int values, ref GISRecorder2.rboxrec bound)
        {
            values++;
            coord.lat += this.coord.lat;
            coord.lon += this.coord.lon;
            coord.alt += this.coord.alt;
            // The bound is updated with this point rather than with the running sum.
            bound.update(this.coord);
        }


        public virtual void draw_kml_stuff(Graphics g, Rectangle tilerect, int zoomlevel)
        {

        }

    }
}
