/*
 * Builds a KML polygon from its XML element and draws it on map tiles. The constructor reads
 * extrude, tessellation, altitude mode and the boundary rings, and turns the outer ring and each
 * inner ring into linear ring objects. On the first draw with a polygon style, copies of the
 * rings' coordinates are merged by the geometry helper into one fill ring. That ring is cached in
 * fillring and painted by fill_internal before the rings draw their own outlines. Node listing and
 * search-radius queries go to every ring, and mean summing goes to the outer ring only.
 */
using static KML.KML;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using GISRecorder2;

namespace KML
{
    public class KMLpolygon : KMLObject
    {
        /// <summary>
        /// Taken from the first child of outerBoundaryIs, and only when that child is a LinearRing;
        /// it stays null otherwise.
        /// </summary>
        public KMLlinearring outerring = null;
        public List<KMLlinearring> innerrings = new List<KMLlinearring>();
        public bool fill = false;
        /// <summary>
        /// Cached combined ring, built on the first styled draw; null means it has not been built
        /// yet.
        /// </summary>
        public List<EarthCoordinate> fillring = null;
        public bool tesselate = false;
        public bool extrude = false;
        public KMLaltmode altitudemode = KMLaltmode.clampToGround; //options are: clampToGround, relativeToGround, absolute
        public KMLpolygon(nodeobject parentnode,XmlNode xnode,KMLObjectManager kmlmanager)
            : base(parentnode, xnode, kmlmanager)
        {
            // The first attribute value becomes the id whatever the attribute's name, and that id
            // later picks the colour and transparency.
            AddAttributes(xnode);
            if (atribs != null  && atribs.values.Count > 0)
            {
                id = atribs.values[0];
            }
            if (xnode.HasChildNodes)
            {
                foreach (XmlNode n in xnode.ChildNodes)
                {
                    KMLObject kmlo = new KMLObject(parentnode, n, kmlmanager);
                    kmlo.AddAttributes(n);
                    switch (kmlo.kmltype)
                    {
                           case KMLtype.extrude:
                            // Only the exact text "1" turns extrude or tessellation on; "0",
                            // "true" or empty text leaves it false.
                            extrude = (kmlo.value == "1");
                            break;
                        case KMLtype.tesselate:
                            tesselate = (kmlo.value == "1");
                            break;
                        case KMLtype.altitudemode:
                            // Unrecognised text leaves the previous mode, which is clampToGround
                            // by default.
                            if (kmlo.value == "clampToGround") altitudemode = KMLaltmode.clampToGround;
                            if (kmlo.value == "relativeToGround") altitudemode = KMLaltmode.relativeToGround;
                            if (kmlo.value == "absolute") altitudemode = KMLaltmode.absolute;
                            break;

                        case KMLtype.outerboundaryis:
                            if (n.HasChildNodes)
                            {
                                // Only the first child is examined, so any other node placed
                                // before the LinearRing, such as a comment, leaves outerring null.
                                XmlNode obinode = n.ChildNodes[0];
                                KMLObject okmlo = new KMLObject(parentnode, obinode, kmlmanager);
                                if (okmlo.kmltype==KMLtype.linearring)
                                {
                                    outerring = (KMLlinearring)okmlo.GetProperKMLObject(parentnode, obinode, kmlmanager);
                                }
                            }
                            break;
                        case KMLtype.innerboundaryis:
                            //must have child nodes
                            if (n.HasChildNodes)
                            {
                                // Every LinearRing child becomes a hole, kept in document order;
                                // other children are skipped.
                                foreach (XmlNode ibinode in n.ChildNodes)
                                {

                                    KMLObject ikmlo = new KMLObject(parentnode, ibinode, kmlmanager);
                                    if (ikmlo.kmltype == KMLtype.linearring)
                                    {
                                        KMLlinearring iring = (KMLlinearring)ikmlo.GetProperKMLObject(parentnode, ibinode, kmlmanager);
                                        innerrings.Add(iring);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }
        public override void summed_mean(ref EarthCoordinate coord, ref int values, ref rboxrec bound)
        {
            // Only the outer ring contributes, so holes do not shift the mean or the bounding box.
            if (outerring != null)
            {
                outerring.summed_mean(ref coord, ref values, ref bound);
            }
           
        }
        public void fill_internal(Graphics g, Rectangle tilerect,int zoomlevel)
        {
            if (fillring == null) return;
            Point[] pointpath = new Point[fillring.Count];
            int i = 0;
            for (; i < fillring.Count; i++)
            {
                EarthCoordinate ec = fillring[i];
                //get screen position
                Point p = TileProgram.ScreenPixelPos(tilerect, ec, zoomlevel);
                pointpath[i] = p;
            }
            string id = this.id; //used in colour and transparency
            // The colour is the line colour for this id after any inversion, with the alpha taken
            // from the transparency setting. Color.FromArgb throws if that alpha is outside 0 to
            // 255, and draw_kml_stuff then swallows the exception.
            Color col = GISRecorder2.ColourClass.GetLineColor(id);
            col = check_for_inversion(col);
            int trans = GISRecorder2.ColourClass.GetTransparency(id);
            Color fillcol = GISRecorder2.ColourClass.GetPolyFillColor(id);
            //fill polygon
            Brush brush = new SolidBrush(Color.FromArgb(trans, col.R, col.G, col.B));
            Brush b = brush;
            g.FillPolygon(b, pointpath);


            using (Pen linepen = new Pen(col, 1f))
            {
                // Joint markers are drawn only when the data point size exceeds 1.
                if (@global.DataPointSize > 1) @global.DrawPointsAroundLineJoints(g, linepen, pointpath);
            }
        }


        public override void draw_kml_stuff(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            // Any exception while building the fill or drawing is caught and ignored, which ends
            // this polygon's drawing for the current call without any report.
            try
            {
                if (style != null && style.polystyle != null)
                {
                    // The fill ring is built only once, and later draws reuse fillring.
                    if (fillring == null)
                    {
                        //create fill rings
                        List<EarthCoordinate> outering = new List<EarthCoordinate>();
                        // Each coordinate is copied, so the merge below, which receives the lists
                        // by reference, works on new objects and leaves the rings' own coordinates
                        // as they were.
                        foreach (EarthCoordinate ec in outerring.coords)
                        {
                            EarthCoordinate nec = new EarthCoordinate(ec);
                            outering.Add(nec);
                        }
                        List<List<EarthCoordinate>> ls = new List<List<EarthCoordinate>>();
                        foreach (KMLlinearring koring in innerrings)
                        {
                            List<EarthCoordinate> inring = new List<EarthCoordinate>();
                            foreach (EarthCoordinate ec in koring.coords)
                            {
                                EarthCoordinate nec = new EarthCoordinate(ec);
                                inring.Add(nec);
                            }
                            ls.Add(inring);

                        }
                        geom.Integrate_innerboundaries_to_outerboundary(ref outering, ref ls);
                        fillring = outering;
                    }

                    // The fill is painted before the outlines so the ring lines stay on top.
                    if (fillring != null) fill_internal(g, tilerect, zoomlevel);
                }
                if (outerring != null)
                {
                    // Each ring is given the polygon's style, inversion flag and id before
                    // drawing, so its outline colour follows the polygon's settings.
                    outerring.style = style;
                    outerring.paint_invert = paint_invert;
                    outerring.id = this.id;

                    outerring.draw_kml_stuff(g, tilerect, zoomlevel);
                }
                foreach (KMLlinearring koring in innerrings)
                {
                    koring.style = style;
                    koring.id = this.id;
                    koring.paint_invert = paint_invert;
                    koring.draw_kml_stuff(g, tilerect, zoomlevel);
                }
            }
            catch (Exception )
            {
            }

        }
        public override List<EarthCoordinate> get_nodes()
        {
            // The outer ring's nodes come first, then each inner ring's nodes in document order.
            List<EarthCoordinate> ls = new List<EarthCoordinate>();
            ls.AddRange(outerring.get_nodes() );
            foreach (KMLlinearring iring in innerrings)
            {
                ls.AddRange(iring.get_nodes());
            }
            return ls;
        }
        public override void coords_within_search_radius(ref System.Collections.ArrayList alist, double arcdistsq, EarthCoordinate etarget)
        {
            // Matches from every ring are appended to the same list passed in.
            outerring.coords_within_search_radius(ref alist, arcdistsq, etarget);
            foreach (KMLlinearring iring in innerrings)
            {
                iring.coords_within_search_radius(ref alist, arcdistsq, etarget);
            }

        }

    }









}
