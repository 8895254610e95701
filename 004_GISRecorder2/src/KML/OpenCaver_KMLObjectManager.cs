/*
 * Turns KML geometry and style XML elements into KMLObject subclasses that hold coordinates, flags
 * and colours, and turns them back into XML child elements. Each constructor walks its element's
 * children, wraps each one in a short-lived KMLObject only to read its kmltype and value, and sets
 * fields from that. The geometry types feed caller-owned accumulators for centre and bounds,
 * collect vertices within a search radius, and draw onto a map tile. KMLmultigeometry keeps typed
 * child lists and forwards each operation to them, pushing its own style and inversion flag down
 * before drawing. KMLObjectManager keeps three hashtables (XmlNode to object, object to XmlNode,
 * id to object) that lookups resolve through.
 */
using static KML.KML;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using GISRecorder2;
using global = GISRecorder2.global;


// Xml Notation
// xnode (XmlNode) is used to refer to an XML node
// kmlobject (KMLobject) is the KML object interpretation of that node
// notetype - a notetype is used to refer to an XML Node type

namespace KML
{
    // linearring
    public class KMLlinearring : KMLObject
    {
        /// <summary>
        /// Stays null until a coordinates child with text is parsed.
        /// </summary>
        public List<EarthCoordinate> coords = null; //null string
        /// <summary>
        /// Only the exact text "1" sets this; any other text, including "true", leaves it false.
        /// </summary>
        public bool tesselate = false;
        public bool extrude = false;
        /// <summary>
        /// Stays clampToGround when the element is absent or its text matches none of the three
        /// names.
        /// </summary>
        public KMLaltmode altitudemode = KMLaltmode.clampToGround;

        /// <summary>
        /// Children of the same type overwrite one another, so the last extrude, tesselate,
        /// altitudeMode or coordinates element wins; unrecognised children fall to the default case
        /// and are ignored.
        /// </summary>
        public KMLlinearring(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager) : base(parentnode,xnode,kmlmanager)
        {
            if (xnode.HasChildNodes)
            {
                foreach (XmlNode anode in xnode.ChildNodes)
                {
                    // The wrapper is used only to classify the child and read its value; it is not
                    // kept.
                    KMLObject kobj = new KMLObject(parentnode, anode, kmlmanager);
                    kobj.AddAttributes(anode);
                    switch (kobj.kmltype)
                    {
                        case KMLtype.extrude:
                            extrude = (kobj.value == "1");
                            break;
                        case KMLtype.tesselate:
                            tesselate = (kobj.value == "1");
                            break;
                        case KMLtype.altitudemode:
                            // Three separate case-sensitive comparisons, so "ClampToGround" or
                            // padded text changes nothing.
                            if (kobj.value == "clampToGround")
                                altitudemode = KMLaltmode.clampToGround;
                            if (kobj.value == "relativeToGround")
                                altitudemode = KMLaltmode.relativeToGround;
                            if (kobj.value == "absolute")
                                altitudemode = KMLaltmode.absolute;
                            break;
                        case KMLtype.coordinates:
                            if (anode.HasChildNodes)
                            {
                                // Only the first child node's text is read, i.e. the text node
                                // inside the coordinates element, and the global helper splits it
                                // into EarthCoordinate values.
                                string coordstring = anode.ChildNodes[0].InnerText;
                                coords = global.get_coordinate_list_from_string(coordstring);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds every listed vertex into the caller's running sums and counter and widens bound, so
        /// the caller can form a mean over many objects; a ring of 5 listed coordinates adds 5 to
        /// values.
        /// </summary>
        public override void summed_mean(ref EarthCoordinate coord, ref int values, ref rboxrec bound)
        {
            foreach (EarthCoordinate ecoord in this.coords)
            {
                values++;
                coord.lat += ecoord.lat;
                coord.lon += ecoord.lon;
                coord.alt += ecoord.alt;

                bound.update(ecoord);
            }

        }


        public override void draw_kml_stuff(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            // Any exception while drawing is caught and dropped, so this object draws nothing but
            // the caller keeps going.
            try
            {
                // Each vertex is converted to a pixel position within the tile rectangle at the
                // given zoom level.
                Point[] p = new Point[coords.Count];

                foreach (EarthCoordinate ecoord in coords)
                {

                    Point pp = TileProgram.ScreenPixelPos(tilerect, ecoord, zoomlevel);
                    int i = coords.IndexOf(ecoord);
                    p[i] = pp;
                }

               // Colours and transparency are looked up in ColourClass by this object's id rather
               // than read from the parsed style.
               string myid = this.id;
               Color linecolor = ColourClass.GetLineColor(myid);
               linecolor = check_for_inversion(linecolor);
               int alphaints = ColourClass.GetTransparency(myid);
               Color polycolor = ColourClass.GetPolyFillColor(myid);

               // The looked-up colours are written into this object's style.
               style.linestyle.col = linecolor;
               style.polystyle.col = polycolor;

               // Fill is forced on, so the FillPolygon branch below always runs; only the outline
               // depends on the style.
               style.polystyle.fill = true;
               float penthickness;
               // Width comes from the style's line style, else 1, and a global DataLineThickness
               // above 1 overrides it: style width 3 with global 1 gives 3, with global 4 gives 4.
               penthickness = ((this.style!=null)&&(this.style.linestyle!=null)) ? (float)this.style.linestyle.width : 1;
               if (global.DataLineThickness > 1) 
                   penthickness = global.DataLineThickness;

               // create the brush and pen
               Brush fillcolour = new SolidBrush(Color.FromArgb(alphaints, polycolor.R, polycolor.G, polycolor.B));
               // Both brush and pen take the alpha from ColourClass and only the RGB parts of
               // their colours.
               Pen linecol = new Pen(Color.FromArgb(alphaints, linecolor.R, linecolor.G, linecolor.B), penthickness);


               
               if (style.polystyle.fill)
                   g.FillPolygon(fillcolour, p);

               // The outline uses the fill colour with its own alpha and a default 1-pixel pen.
               using (Pen outlinepen = new Pen(polycolor))
               {
                   if (style.polystyle.outline)
                       g.DrawPolygon(outlinepen, p);
               }

               // should do a place_marker
               place_marker(g, 0, myid);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Appends extrude, tesselate, altitudeMode and coordinates elements, in that order, under
        /// this object's own tag element. Nothing is written unless there are at least two
        /// coordinates and the tag has an owner document. Every path returns false, so the result
        /// does not tell whether anything was written.
        /// </summary>
        public override bool create_child_xmlnodes()
        {
            string value;
            XmlNode childxnode = null;
            XmlAttribute somexmlattrib = null;

            // With zero or one coordinate the element gets no children at all.
            if (coords.Count < 2)
                return false;
            
            XmlDocument somedoc = this.tag.OwnerDocument;
            if (somedoc == null)
                return false;


            childxnode = somedoc.CreateElement("extrude");
            childxnode.AppendChild(somedoc.CreateTextNode((extrude==true)?"1":"0"));
            tag.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("tesselate");
            childxnode.AppendChild(somedoc.CreateTextNode((tesselate == true) ? "1" : "0"));
            tag.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("altitudeMode");
            value = "";
            // Maps the enum back to the same strings the constructor accepts, so a written ring
            // reads back with the same mode.
            switch (altitudemode)
            {
                case KMLaltmode.absolute:
                    value = "absolute";
                    break;
                case KMLaltmode.clampToGround:
                    value = "clampToGround";
                    break;
                case KMLaltmode.relativeToGround:
                    value = "relativeToGround";
                    break;
            }
            childxnode.AppendChild(somedoc.CreateTextNode(value));
            tag.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("coordinates");
            value = "";
            foreach (EarthCoordinate ec in this.coords)
            {
                // Each coordinate's CSVoutput is followed by a space, so two coordinates produce
                // "a b " with a trailing space.
                value = value + ec.CSVoutput + " ";
            }
            childxnode.AppendChild(somedoc.CreateTextNode(value));
            tag.AppendChild(childxnode);
            
            return false;
        }
        /// <summary>
        /// Writes the same four elements as the parameterless version but under somexmlnode. The
        /// new elements are still created from tag's owner document, so somexmlnode must belong to
        /// that document or AppendChild throws.
        /// </summary>
        public bool create_child_xmlnodes(XmlNode somexmlnode)
        {
            string value;
            XmlNode childxnode = null;
            XmlAttribute somexmlattrib = null;

            if (coords.Count < 2)
                return false;

            XmlDocument somedoc = tag.OwnerDocument;
            if (somedoc == null)
                return false;


            childxnode = somedoc.CreateElement("extrude");
            childxnode.AppendChild(somedoc.CreateTextNode((extrude == true) ? "1" : "0"));
            somexmlnode.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("tesselate");
            childxnode.AppendChild(somedoc.CreateTextNode((tesselate == true) ? "1" : "0"));
            somexmlnode.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("altitudeMode");
            value = "";
            switch (altitudemode)
            {
                case KMLaltmode.absolute:
                    value = "absolute";
                    break;
                case KMLaltmode.clampToGround:
                    value = "clampToGround";
                    break;
                case KMLaltmode.relativeToGround:
                    value = "relativeToGround";
                    break;
            }
            childxnode.AppendChild(somedoc.CreateTextNode(value));
            somexmlnode.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("coordinates");
            value = "";
            foreach (EarthCoordinate ec in this.coords)
            {
                value = value + ec.CSVoutput + " ";
            }
            childxnode.AppendChild(somedoc.CreateTextNode(value));
            somexmlnode.AppendChild(childxnode);
            
            return false;
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that changes it changes this ring.
        /// </summary>
        public override List<EarthCoordinate> get_nodes()
        {
            return coords;
        }

        /// <summary>
        /// Appends a DistanceCoordClass for each vertex whose squared distance from etarget, as
        /// computed by global.distancesq, is strictly below arcdistsq. The caller passes the radius
        /// already squared, e.g. 0.01 becomes 0.0001. Matches are added in vertex order without
        /// sorting.
        /// </summary>
        public override void coords_within_search_radius(ref ArrayList alist, double arcdistsq, EarthCoordinate etarget)
        {
            double dsq;
            foreach (EarthCoordinate ecoord in coords)
            {
                dsq = global.distancesq(ecoord, etarget);
                if (dsq < arcdistsq)
                {
                    DistanceCoordClass x = new DistanceCoordClass(dsq, ecoord);
                    alist.Add(x);
                }
            }
        }
    }

    //linestring
    public class KMLlinearstring : KMLObject
    {
        /// <summary>
        /// Parsed by the same rules as the fields of KMLlinearring.
        /// </summary>
        public List<EarthCoordinate> coords = null; //null string
        public bool tesselate = false;
        public bool extrude = false;
        public KMLaltmode altitudemode = KMLaltmode.clampToGround;

        /// <summary>
        /// Reads the same four child types with the same last-wins and exact-text rules as
        /// KMLlinearring.
        /// </summary>
        public KMLlinearstring(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager) : base(parentnode, xnode, kmlmanager)
        {
            if (xnode.HasChildNodes)
            {
                foreach (XmlNode anode in xnode.ChildNodes)
                {
                    KMLObject kobj = new KMLObject(parentnode, anode, kmlmanager);
                    kobj.AddAttributes(anode);
                    switch (kobj.kmltype)
                    {
                        case KMLtype.extrude:
                            extrude = (kobj.value == "1");
                            break;
                        case KMLtype.tesselate:
                            tesselate = (kobj.value == "1");
                            break;
                        case KMLtype.altitudemode:
                            if (kobj.value == "clampToGround")
                                altitudemode = KMLaltmode.clampToGround;
                            if (kobj.value == "relativeToGround")
                                altitudemode = KMLaltmode.relativeToGround;
                            if (kobj.value == "absolute")
                                altitudemode = KMLaltmode.absolute;
                            break;
                        case KMLtype.coordinates:
                            if (anode.HasChildNodes)
                            {
                                string coordstring = anode.ChildNodes[0].InnerText;
                                coords = global.get_coordinate_list_from_string(coordstring);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// First adds every vertex to the sums and bound, as a ring does. With two or more vertices
        /// it then throws those sums away and contributes a single point, the midpoint of the
        /// middle segment, counted once; bound keeps the full extent.
        /// </summary>
        public override void summed_mean(ref EarthCoordinate coord, ref int values, ref rboxrec bound)
        {
            // The incoming totals are saved so the replacement below can rebuild from them after
            // the loop has changed them.
            var startlat = coord.lat;
            var startlon = coord.lon;
            var startalt = coord.alt;
            int startvalues = values;

            foreach (EarthCoordinate ecoord in this.coords)
            {
                values++;
                coord.lat += ecoord.lat;
                coord.lon += ecoord.lon;
                coord.alt += ecoord.alt;

                bound.update(ecoord);
            }
            // With zero or one vertex the plain per-vertex sums stand.
            if (coords.Count < 2) return;

            // a simple trick to place the centre point/text of a path tag:
            // use the midpoint of the middle segment
            values = startvalues + 1;
            // n picks the segment start: 2 coords give n=0, 4 coords give n=1 (the exact middle
            // segment), 5 coords give n=1, between coords[1] and coords[2].
            int n = coords.Count / 2 - 1;
            coord.lat = startlat + (coords[n].lat + coords[n + 1].lat) / 2;
            coord.lon = startlon + (coords[n].lon + coords[n + 1].lon) / 2;
            coord.alt = startalt + (coords[n].alt + coords[n + 1].alt) / 2;

            return;
        }



        /// <summary>
        /// Draws the path as an open polyline in the ColourClass line colour, possibly inverted,
        /// with no fill.
        /// </summary>
        public override void draw_kml_stuff(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            try
            {

                Point[] p = new Point[coords.Count];


                // An index loop keeps each pixel point in the same slot as its coordinate.
                for (int i = 0; i < coords.Count;i++)
                {
                    EarthCoordinate ecoord = (EarthCoordinate)coords[i];
                    Point pp = TileProgram.ScreenPixelPos(tilerect, ecoord, zoomlevel);
                    p[i] = pp;
                }
                string myid = this.id;
                Color linecolor = ColourClass.GetLineColor(myid);
                linecolor = check_for_inversion(linecolor);

                // default
                float penthickness;
                penthickness = ((this.style!=null)&&(this.style.linestyle!=null)) ? (float)this.style.linestyle.width : 1;
                if (global.DataLineThickness > 1) 
                    penthickness = global.DataLineThickness;

                using (Pen pp = new Pen(linecolor, penthickness))
                {
                    g.DrawLines(pp, p);
                    // When DataPointSize is above 1, marks are also drawn at the vertices with the
                    // same pen.
                    if (global.DataPointSize > 1)
                        global.DrawPointsAroundLineJoints(g, pp, p);
                }
               
               // place_marker gets 2 here where the ring passes 0.
               place_marker(g, 2, myid);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same output and preconditions as KMLlinearring's parameterless version, written under
        /// this object's tag; it also returns false on every path.
        /// </summary>
        public override bool create_child_xmlnodes()
        {
            string value;
            XmlNode childxnode = null;
            XmlAttribute somexmlattrib = null;

            if (coords.Count < 2)
                return false;

            XmlDocument somedoc = this.tag.OwnerDocument;
            if (somedoc == null)
                return false;


            childxnode = somedoc.CreateElement("extrude");
            childxnode.AppendChild(somedoc.CreateTextNode((extrude == true) ? "1" : "0"));
            tag.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("tesselate");
            childxnode.AppendChild(somedoc.CreateTextNode((tesselate == true) ? "1" : "0"));
            tag.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("altitudeMode");
            value = "";
            switch (altitudemode)
            {
                case KMLaltmode.absolute:
                    value = "absolute";
                    break;
                case KMLaltmode.clampToGround:
                    value = "clampToGround";
                    break;
                case KMLaltmode.relativeToGround:
                    value = "relativeToGround";
                    break;
            }
            childxnode.AppendChild(somedoc.CreateTextNode(value));
            tag.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("coordinates");
            value = "";
            foreach (EarthCoordinate ec in this.coords)
            {
                value = value + ec.CSVoutput + " ";
            }
            childxnode.AppendChild(somedoc.CreateTextNode(value));
            tag.AppendChild(childxnode);
            
            return false;
        }

        /// <summary>
        /// Same as the parameterless version but appends under somexmlnode, which must belong to
        /// tag's owner document.
        /// </summary>
        public bool create_child_xmlnodes(XmlNode somexmlnode)
        {
            string value;
            XmlNode childxnode = null;
            XmlAttribute somexmlattrib = null;

            if (coords.Count < 2)
                return false;

            XmlDocument somedoc = tag.OwnerDocument;
            if (somedoc == null)
                return false;


            childxnode = somedoc.CreateElement("extrude");
            childxnode.AppendChild(somedoc.CreateTextNode((extrude == true) ? "1" : "0"));
            somexmlnode.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("tesselate");
            childxnode.AppendChild(somedoc.CreateTextNode((tesselate == true) ? "1" : "0"));
            somexmlnode.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("altitudeMode");
            value = "";
            switch (altitudemode)
            {
                case KMLaltmode.absolute:
                    value = "absolute";
                    break;
                case KMLaltmode.clampToGround:
                    value = "clampToGround";
                    break;
                case KMLaltmode.relativeToGround:
                    value = "relativeToGround";
                    break;
            }
            childxnode.AppendChild(somedoc.CreateTextNode(value));
            somexmlnode.AppendChild(childxnode);

            childxnode = somedoc.CreateElement("coordinates");
            value = "";
            foreach (EarthCoordinate ec in this.coords)
            {
                value = value + ec.CSVoutput + " ";
            }
            childxnode.AppendChild(somedoc.CreateTextNode(value));
            somexmlnode.AppendChild(childxnode);
            
            return false;
        }

        /// <summary>
        /// Returns the stored list itself, not a copy.
        /// </summary>
        public override List<EarthCoordinate> get_nodes()
        {
            return coords;
        }
        /// <summary>
        /// Same squared-distance test as KMLlinearring: strict less-than, one entry per matching
        /// vertex.
        /// </summary>
        public override void coords_within_search_radius(ref ArrayList alist, double arcdistsq, EarthCoordinate etarget)
        {
            double dsq;
            foreach (EarthCoordinate ecoord in coords)
            {
                dsq = global.distancesq(ecoord, etarget);
                if (dsq < arcdistsq)
                {
                    DistanceCoordClass x = new DistanceCoordClass(dsq, ecoord);
                    alist.Add(x);
                }
            }
                
        }
    }

    // linestyle
    public class KMLlinestyle : KMLObject
    {
        /// <summary>
        /// Stays black if no color child is present or its text fails to convert.
        /// </summary>
        public Color col = Color.Black;
        public KMLcolormode colormode = KMLcolormode.normal;
        /// <summary>
        /// Pen width read by the geometry draw methods when this style is attached.
        /// </summary>
        public double width = 1;

        /// <summary>
        /// Registers itself in the manager's id table under its first attribute's value; if that id
        /// is already taken, the earlier object stays registered.
        /// </summary>
        public KMLlinestyle(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager) : base(parentnode, xnode, kmlmanager) 
        {
            AddAttributes(xnode);
            if ((atribs != null) && (atribs.values.Count > 0))
            {
                this.id = atribs.values[0];
                kmlmanager.Addidhash(this.id, this);
            } 
            
            if (xnode.HasChildNodes)
            {
                foreach (XmlNode anode in xnode.ChildNodes)
                {
                    KMLObject kobj = new KMLObject(parentnode, anode, kmlmanager);
                    kobj.AddAttributes(anode);
                    switch (kobj.kmltype)
                    {
                        case KMLtype.color:
                            // The text is converted by global.From_kml_color; on failure a message
                            // box is shown, col keeps its previous value and the loop moves to the
                            // next child.
                            string colorstring = anode.InnerText;
                            try
                            {
                                col = global.From_kml_color(colorstring);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show("Conversion error of: " + colorstring + " to integer value");
                                continue;
                            }
                            break;
                        case KMLtype.colormode:
                            // Only "normal" and "random" are recognised; other text leaves the
                            // mode unchanged.
                            if (kobj.value == "normal")
                                colormode = KMLcolormode.normal;
                            if (kobj.value == "random")
                                colormode = KMLcolormode.random;
                            break;
                        case KMLtype.width:
                            string widthstring = anode.InnerText;
                            double dummy;
                            try
                            {
                                // The parsed width is stored; a bad value keeps the default
                                // of 1.
                                dummy = Convert.ToDouble(widthstring);
                                width = dummy;
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show("Conversion error of: " + widthstring + " to double value");
                                continue;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }


        }
    }

    /// <summary>
    /// Groups the child geometries of one multi-geometry element by type and forwards sums,
    /// searches, drawing and vertex listing to each group.
    /// </summary>
    public class KMLmultigeometry : KMLObject
    {
        public List<KMLlinearring> linearrings = new List<KMLlinearring>();
        public List<KMLlinearstring> linearstrings = new List<KMLlinearstring>();
        public List<KMLpolygon> polygons = new List<KMLpolygon>();
        public List<KMLpoint> points = new List<KMLpoint>();
        public List<KMLmultigeometry> multigeometries = new List<KMLmultigeometry>();

        public KMLmultigeometry(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager) : base(parentnode, xnode, kmlmanager)
        {
            // The id is taken from the first attribute but, unlike KMLlinestyle, not registered in
            // the manager's id table.
            AddAttributes(xnode);
            if ((atribs != null) && (atribs.values.Count > 0))
            {
                this.id = atribs.values[0];
            } 
            
            if (xnode.HasChildNodes)
            {
                foreach (XmlNode anode in xnode.ChildNodes)
                {
                    KMLObject kobj = new KMLObject(parentnode, anode, kmlmanager);
                    // GetProperKMLObject swaps the classifying wrapper for the typed subclass,
                    // which the casts below depend on; children of any other type are dropped.
                    kobj = kobj.GetProperKMLObject(parentnode, anode, kmlmanager);
                    
                    switch (kobj.kmltype)
                    {
                        case KMLtype.point:
                            points.Add((KMLpoint)kobj);
                            break;
                        case KMLtype.polygon:
                            polygons.Add((KMLpolygon)kobj);
                            break;
                        case KMLtype.linestring:
                            linearstrings.Add((KMLlinearstring)kobj);
                            break;
                        case KMLtype.linearring:
                            linearrings.Add((KMLlinearring)kobj);
                            break;
                        case KMLtype.multigeometry:
                            multigeometries.Add((KMLmultigeometry)kobj);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to every child in turn: rings, paths, polygons, points, then nested groups.
        /// Because each path with two or more vertices contributes only its midpoint once, paths
        /// weigh as single points in the resulting mean.
        /// </summary>
        public override void summed_mean(ref EarthCoordinate coord, ref int values, ref rboxrec bound)
        {
            foreach (KMLlinearring klinearring in linearrings)
            {
                klinearring.summed_mean(ref coord, ref values, ref bound);
            }
            foreach (KMLlinearstring klinearstring in linearstrings)
            {
                klinearstring.summed_mean(ref coord, ref values, ref bound);
            }
            foreach (KMLpolygon kpolygon in polygons)
            {
                kpolygon.summed_mean(ref coord, ref values, ref bound);
            }
            foreach (KMLpoint kpoint in points)
            {
                kpoint.summed_mean(ref coord, ref values, ref bound);
            }
            foreach (KMLmultigeometry kmultigeometry in multigeometries)
            {
                kmultigeometry.summed_mean(ref coord, ref values, ref bound);
            }
        }



        /// <summary>
        /// Nothing is drawn when this group has no style. Each child's style and paint_invert are
        /// overwritten with this group's before it draws. Polygons are drawn first, then rings,
        /// paths, points and nested groups, so later kinds paint over earlier ones.
        /// </summary>
        public override void draw_kml_stuff(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            // An exception escaping a child's draw skips the remaining children of this call.
            try
            {
                if (this.style == null)
                    return; // to prevent improper data reading.
                foreach (KMLpolygon kpolygon in polygons)
                {
                    kpolygon.style = this.style;
                    kpolygon.paint_invert = this.paint_invert;
                    kpolygon.draw_kml_stuff(g, tilerect, zoomlevel);
                }
                foreach (KMLlinearring klinearring in linearrings)
                {
                    klinearring.style = this.style;
                    klinearring.paint_invert = this.paint_invert;
                    klinearring.draw_kml_stuff(g, tilerect, zoomlevel);
                }
                foreach (KMLlinearstring klinearstring in linearstrings)
                {
                    klinearstring.style = this.style;
                    klinearstring.paint_invert = this.paint_invert;
                    klinearstring.draw_kml_stuff(g, tilerect, zoomlevel);
                }
                foreach (KMLpoint kpoint in points)
                {
                    kpoint.style = this.style;
                    kpoint.paint_invert = this.paint_invert;
                    kpoint.draw_kml_stuff(g, tilerect, zoomlevel);
                }
                foreach (KMLmultigeometry kmultigeometry in multigeometries)
                {
                    kmultigeometry.style = this.style;
                    kmultigeometry.paint_invert = this.paint_invert;
                    kmultigeometry.draw_kml_stuff(g, tilerect, zoomlevel);
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Builds a new list each call, concatenating the children's vertices in the same order as
        /// the other methods, except that paths are skipped when polygons exist.
        /// </summary>
        public override List<EarthCoordinate> get_nodes()
        {
            List<EarthCoordinate> alist = new List<EarthCoordinate>();

            foreach (KMLlinearring klr in linearrings)
            {
                alist.AddRange(klr.get_nodes());
            }

            // Polygons already supply the outline alone. 
            // Having both sets of measurements causes a slight distortion in the picture.
            // Only applies to not having polygons.
            if (polygons.Count == 0)
            {
                foreach (KMLlinearstring kls in linearstrings)
                {
                    alist.AddRange(kls.get_nodes());
                }
            }
            
            foreach (KMLpolygon kp in polygons)
            {
                alist.AddRange(kp.get_nodes());
            }
            foreach (KMLpoint kp in points)
            {
                alist.AddRange(kp.get_nodes());
            }
            foreach (KMLmultigeometry km in multigeometries)
            {
                alist.AddRange(km.get_nodes());
            }

            return alist;
        }
        /// <summary>
        /// Unlike get_nodes, this searches path vertices even when polygons are present.
        /// </summary>
        public override void coords_within_search_radius(ref ArrayList alist, double arcdistsq, EarthCoordinate etarget)
        {
            foreach (KMLlinearring klr in linearrings)
            {
                klr.coords_within_search_radius(ref alist, arcdistsq, etarget);
            }
            foreach (KMLlinearstring kls in linearstrings)
            {
                kls.coords_within_search_radius(ref alist, arcdistsq, etarget);
            }
            foreach (KMLpolygon kp in polygons)
            {
                kp.coords_within_search_radius(ref alist, arcdistsq, etarget);
            }
            foreach (KMLpoint kp in points)
            {
                kp.coords_within_search_radius(ref alist, arcdistsq, etarget);
            }
            foreach (KMLmultigeometry km in multigeometries)
            {
                km.coords_within_search_radius(ref alist, arcdistsq, etarget);
            }
        }
    }

    /// <summary>
    /// Holds the text of a name element.
    /// </summary>
    public class KMLname : KMLObject
    {
        public string name = "";

        public KMLname(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager) : base(parentnode, xnode, kmlmanager)
        {
            // InnerText joins the text of any nested elements too.
            string dkmlname = xnode.InnerText;
            this.name = dkmlname;
        }

    }

    public class KMLObjectManager
    {
        //this class keeps track of created KMLobjects
        //Also used to return objects (point, polygon, linearring, linearstring, multigeometry
        //should return nulls if the requested structure is not built.

        Hashtable nodehash = new Hashtable();
        /// <summary>
        /// Reverse map, from KMLObject to the XmlNode it was built from.
        /// </summary>
        Hashtable objecthash = new Hashtable();
        /// <summary>
        /// Maps id strings to objects; GetObjectFromId resolves style references through it.
        /// </summary>
        Hashtable idhash = new Hashtable();

        public KMLObjectManager()
        { }

        /// <summary>
        /// Fresh tables replace the old ones, so no node or object from an earlier load can be
        /// looked up through this manager afterwards.
        /// </summary>
        public void ClearAll()
        {
            // All tables are cleared, so ids from earlier loads no longer resolve.
            nodehash = new Hashtable();
            objecthash = new Hashtable();
            idhash = new Hashtable();
        }

        //Use: given an XmlNode and KMLObject, map the node to the object
        public void Addnodehash(XmlNode node, KMLObject kmlobject)
        {
            // Hashtable.Add throws on a duplicate or null key; the exception is dropped, so the
            // first object registered for a node stays mapped.
            try
            {
                nodehash.Add(node, kmlobject);
            }
            catch (Exception)
            {
                return;
            }
        }
        //Use: given an XmlNode and KMLObject, map the object to the node
        public void Addobjecthash(XmlNode node, KMLObject kmlobject)
        {
            // Keyed by the object, with the same rule: a second registration of the same object is
            // ignored.
            try
            {
                objecthash.Add(kmlobject, node);
            }
            catch (Exception)
            {
                return;
            }
        }

        //allows for hashing of names 
        public void Addidhash(string id, KMLObject kmlobject)
        {
            // A duplicate id keeps the object registered first.
            try
            {
                // IDs should be unique
                // however, this test avoids potential crashes/errors
                idhash.Add(id, kmlobject);
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// The Hashtable indexer gives null for an object that was never registered, so the result
        /// is null in that case.
        /// </summary>
        public XmlNode GetNode(KMLObject kmlobject)
        {
            try
            {
                return (XmlNode)objecthash[kmlobject];
            }
            catch
            {
                return null;
            }
        }

        //Use: given an XmlNode, return the associated KMLObject
        public KMLObject GetObject(XmlNode node)
        {
            // Gives null for a node that was never registered.
            try
            {
                return (KMLObject)nodehash[node];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A leading '#' is stripped, so a style URL such as "#s1" and a bare id "s1" find the same
        /// entry; an empty id or an unknown id gives null.
        /// </summary>
        public KMLObject GetObjectFromId(string id)
        {
            bool backforward = true;
            if (id.Length == 0)
                return null;
            if (id[0] == '#')
            {
                id = id.Substring(1);
                backforward = true;
            }
            else
                backforward = false;
            try
            {
                return (KMLObject)idhash[id];
            }
            catch (Exception)
            {
                return null;
            }
        }
    }



    /// <summary>
    /// Holds one key and style-URL pair, reading a key child and a styleUrl child.
    /// </summary>
    public class KMLpair : KMLObject
    {
        // This is the style key tag
        public KMLstylekey key = KMLstylekey.normal;
        /// <summary>
        /// Stays null when the element has no styleUrl child.
        /// </summary>
        public KMLstyleurl styleurl = null;

        public KMLpair(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager) : base(parentnode, xnode, kmlmanager) 
        {
            AddAttributes(xnode);
            if ((atribs != null) && (atribs.values.Count > 0))
            {
            } 
            
            if (xnode.HasChildNodes)
            {
                foreach (XmlNode anode in xnode.ChildNodes)
                {
                    KMLObject kobj = new KMLObject(parentnode, anode, kmlmanager);
                    // The styleurl case below casts this result to KMLstyleurl, so it relies on
                    // GetProperKMLObject returning that subclass for such nodes.
                    kobj = kobj.GetProperKMLObject(parentnode, anode, kmlmanager);
                    kobj.AddAttributes(anode);
                    switch (kobj.kmltype)
                    {
                        case KMLtype.key:
                            string keystring = anode.InnerText;
                            try
                            {
                                // Any key text other than exactly "highlight" gives normal.
                                key = ((kobj.value == "highlight") ? KMLstylekey.highlight : KMLstylekey.normal);
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show("Conversion error of: " + keystring + " to key value");
                                continue;
                            }
                            break;
                        case KMLtype.styleurl:
                            // When several styleUrl children are present, the last one is kept.
                            this.styleurl = (KMLstyleurl)kobj;
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }
}
