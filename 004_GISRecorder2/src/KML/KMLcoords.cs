/*
 * Holds the point list of a coordinates element, parsed by global.get_coordinate_list_from_string,
 * and exposes it for averaging, node listing and radius search.
 */
using static KML.KML;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using GISRecorder2;
using System.Collections.Generic;


namespace KML
{
    public class KMLcoords:KMLObject
    {
        public List<EarthCoordinate> coords=null;
        public KMLcoords(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager):base(parentnode,xnode,kmlmanager)
        {
            string s = xnode.InnerText;
            coords = global.get_coordinate_list_from_string(s);
        }


        /// <summary>
        /// Adds every point to the running totals, one count per point. Note that the bound
        /// receives each point and not the accumulated sum.
        /// </summary>
        public override void summed_mean(ref EarthCoordinate coord, ref int values, ref GISRecorder2.rboxrec bound)
        {
            foreach (EarthCoordinate el in coords)
            {
                values++;
                coord.lat += el.lat;
                coord.lon += el.lon;
                coord.alt += el.alt;
                bound.update(el);
            }
        }

        public override List<EarthCoordinate> get_nodes()
        {
            // Returns the field itself, so changes made through the returned list are seen by this
            // object.
            return coords;
        }

        /// <summary>
        /// Appends a DistanceCoordClass for every point whose squared distance from etarget is
        /// strictly below arcdistsq; the stored distance is the squared value. Existing entries in
        /// alist are kept, so results from several objects can be gathered into one list.
        /// </summary>
        public override void coords_within_search_radius(ref ArrayList alist, double arcdistsq, EarthCoordinate etarget)
        {
            double dist;
            DistanceCoordClass dcc;
            foreach (EarthCoordinate er in coords)
            {
                dist = global.distancesq(er, etarget);
                if (dist < arcdistsq)
                {
                    dcc = new DistanceCoordClass(dist, er);
                    alist.Add(dcc);
                }
            }

        }
    }
}
