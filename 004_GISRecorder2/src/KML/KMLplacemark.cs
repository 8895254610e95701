/*
 * Represents one KML Placemark. The constructor reads its child elements into name, description,
 * visibility, address, style references and at most one object of each geometry kind. The other
 * methods fan out to whichever geometries are non-null, in the fixed order linear ring, line
 * string, point, multi-geometry, polygon. Drawing, mean-coordinate accumulation, vertex lists and
 * radius searches all follow that delegation; draw_kml_stuff first pushes the placemark's name,
 * inversion flag and resolved style down onto each geometry. The populate_with_ methods go the
 * other way, appending new KML elements under the placemark's own node (tag) and creating the
 * matching objects, while the construct_ methods turn the extended data into HTML or
 * comma-separated lines.
 */
using static KML.KML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

using GISRecorder2;

namespace KML
{
    public class KMLplacemark:KMLObject
    {
        /// <summary>
        /// Double-quote character, used to quote the border attribute value in table_start.
        /// </summary>
        private string quote = '\x22' + "";
        private string table = "TABLE";
        private string caption = "CAPTION";
        /// <summary>
        /// Line break appended after each HTML table fragment; CDATA_description declares a local
        /// copy with the same value.
        /// </summary>
        private string crlf = '\n' + "" + '\r';

        /// <summary>
        /// Text of the first child of the name element; draw_kml_stuff copies it into each
        /// geometry's id before drawing.
        /// </summary>
        public string name = "";
        public string description = "";
        /// <summary>
        /// Stays true unless a visibility element with content is read whose text is anything other
        /// than "1".
        /// </summary>
        public bool visibility = true;
        public string address = "";

        /// <summary>
        /// Drawing uses localstyle when present and otherwise resolves this reference through
        /// get_style.
        /// </summary>
        public KMLstyleurl styleurl = null;
        public KMLstyle localstyle = null;
        public KMLpoint point = null;
        public KMLlinearring linearring = null;
        public KMLlinearstring linestring = null;
        public KMLmultigeometry multigeometry = null;
        public KMLpolygon polygon = null;
        public KMLextendeddata extendeddata = null;
        /// <summary>
        /// Description object kept alongside the plain description text; it is set only when the
        /// description element has content.
        /// </summary>
        public KMLdescription deskription = null;

        public KMLplacemark(nodeobject parentnode,XmlNode xnode,KMLObjectManager kmlmanager) : base(parentnode,xnode,kmlmanager)
        {
            // The first attribute value, if the element has any attribute, becomes the id.
            AddAttributes(xnode);
            if ((atribs != null) && (atribs.values.Count > 0))
            {
                id = atribs.values[0];
            }
            if (xnode.HasChildNodes)
            {
                KMLObject kml;
                KMLtype kt;
                foreach (XmlNode xchild in xnode.ChildNodes)
                {
                    // Each child is wrapped as a generic KMLObject and then replaced by
                    // GetProperKMLObject, so the casts in the switch depend on that call returning
                    // the subtype matching kmltype.
                    kml = new KMLObject(parentnode,xchild,kmlmanager);
                    kml = kml.GetProperKMLObject(parentnode,xchild,kmlmanager);
                    kml.AddAttributes(xchild);
                    kt = kml.kmltype;
                    switch (kt)
                    {
                        case KMLtype.address:
                            // Text-valued elements take the value of their first child node; an
                            // empty element leaves the default "".
                            if (xchild.HasChildNodes)
                            {
                                address = xchild.ChildNodes[0].Value;
                            }
                            break;
                        case KMLtype.description:
                            if (xchild.HasChildNodes)
                            {
                                description = xchild.ChildNodes[0].Value;
                                deskription = (KMLdescription)kml;
                            }
                            break;
                        // Geometry and extended-data children are stored without checking content,
                        // and a second element of the same kind replaces the first.
                        case KMLtype.extendeddata:
                            extendeddata = (KMLextendeddata)kml;
                            break;
                        case KMLtype.point:
                            point = (KMLpoint)kml;
                            break;
                        case KMLtype.polygon:
                            polygon = (KMLpolygon)kml;
                            break;
                        case KMLtype.linestring:
                            linestring = (KMLlinearstring)kml;
                            break;
                        case KMLtype.linearring:
                            linearring = (KMLlinearring)kml;
                            break;
                        case KMLtype.multigeometry:
                            multigeometry = (KMLmultigeometry)kml;
                            break;
                        case KMLtype.name:
                            if (xchild.HasChildNodes)
                            {
                                name = xchild.ChildNodes[0].Value;
                            }
                            break;
                        case KMLtype.style:
                            // Style and styleUrl are kept only when the element has children, so
                            // an empty Style element leaves localstyle null and drawing falls back
                            // to styleurl.
                            if (xchild.HasChildNodes)
                            {
                                localstyle = (KMLstyle)kml;
                            }
                            break;
                        case KMLtype.styleurl:
                            if (xchild.HasChildNodes)
                            {
                                styleurl = (KMLstyleurl)kml;
                            }
                            break;
                        case KMLtype.visibility:
                            if (xchild.HasChildNodes)
                            {
                                // Only the exact text "1" counts as visible; "0", "true" or padded
                                // text all yield false.
                                visibility = (xchild.ChildNodes[0].Value == "1");
                            }
                            break;
                        // StyleMap children and any unrecognised element are skipped.
                        case KMLtype.stylemap:
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Adds each present geometry's coordinates into the running sums in coord, its count into
        /// values and its extent into bound. The caller owns the totals, so several placemarks can
        /// be accumulated into the same variables.
        /// </summary>
        public override void summed_mean(ref EarthCoordinate coord, ref int values, ref rboxrec bound)
        {
            if (linearring != null)
            {
                linearring.summed_mean(ref coord,ref values,ref bound);
            }
            if (linestring != null)
            {
                linestring.summed_mean(ref coord,ref values,ref bound);
            }
            if (point != null)
            {
                point.summed_mean(ref coord,ref values, ref bound);
            }
            if (multigeometry != null)
            {
                multigeometry.summed_mean(ref coord,ref values, ref bound);
            }
            if (polygon != null)
            {
                polygon.summed_mean(ref coord,ref values, ref bound);
            }
        }
        /// <summary>
        /// Concatenates the vertices of every present geometry, in the fixed delegation order, into
        /// one new list; a placemark without geometry yields an empty list.
        /// </summary>
        public override List<EarthCoordinate> get_nodes()
        {
            List<EarthCoordinate> alist = new List<EarthCoordinate>();
            if (linearring != null)
            {
                alist.AddRange(linearring.get_nodes());
            }
            if (linestring != null)
            {
                alist.AddRange(linestring.get_nodes());
            }
            if (point != null)
            {
                alist.AddRange(point.get_nodes());
            }
            if (multigeometry != null)
            {
                alist.AddRange(multigeometry.get_nodes());
            }
            if (polygon != null)
            {
                alist.AddRange(polygon.get_nodes());
            }
            return alist;
        }
        public override void draw_kml_stuff(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            // An inhibited placemark draws none of its geometries.
            if (draw_inhibit)
            {
                return;
            }
            // Any exception from the style lookup or from a geometry's drawing is caught and
            // discarded, so geometries after the failing one are not drawn in that call.
            try
            {
                // Resolved once so every geometry below draws with the same style.
                KMLstyle kstyle = (localstyle != null) ? localstyle : get_style(styleurl);
                if(linearring!=null)
                {
                    // Each geometry's id is overwritten with the placemark name; KMLpoint chooses
                    // its icon from its id, so the placemark name decides the point's icon.
                    linearring.id = name; linearring.paint_invert = paint_invert; linearring.style = kstyle;
                    linearring.draw_kml_stuff(g, tilerect, zoomlevel);
                }
                if (linestring != null)
                {
                    linestring.id = name; linestring.paint_invert = paint_invert; linestring.style = kstyle;
                    linestring.draw_kml_stuff(g, tilerect, zoomlevel);
                }
                if (point != null)
                {
                    point.id = name; point.paint_invert = paint_invert; point.style = kstyle;
                    point.draw_kml_stuff(g, tilerect, zoomlevel);
                }
                if (multigeometry != null)
                {
                    multigeometry.id = name; multigeometry.paint_invert = paint_invert; multigeometry.style = kstyle;
                    multigeometry.draw_kml_stuff(g, tilerect, zoomlevel);
                }
                if (polygon != null)
                {
                    polygon.id = name; polygon.paint_invert = paint_invert; polygon.style = kstyle;
                    polygon.draw_kml_stuff(g, tilerect, zoomlevel);
                }
            }
            catch (System.Exception e) { };
        }
        /// <summary>
        /// Draws the extended-data table anchored at the placemark's mean coordinate, which the
        /// base mean_earth_coordinate computes into ecoord and bound.
        /// </summary>
        public override void draw_kml_tables(Control maincontrol,Graphics g, Rectangle tilerect, int zoomlevel)
        {
            EarthCoordinate ecoord = new EarthCoordinate(0, 0, 0);
            int values = 0;
            rboxrec bound = new rboxrec();
            mean_earth_coordinate(ref ecoord, ref bound);
            if (extendeddata != null)
            {
                extendeddata.draw_kml_extendedtable(maincontrol,g, this, tilerect, zoomlevel, ecoord);
            }
            if (deskription != null)
            {
            }
        }
        /// <summary>
        /// Treats the whole placemark as one candidate. Its mean coordinate is compared with
        /// etarget as a squared distance, so arcdistsq must already be squared; for example, a
        /// radius of 0.01 needs arcdistsq 0.0001. A match is appended as a DistanceNodeClass
        /// carrying the distance and this placemark.
        /// </summary>
        public override void objects_within_search_radius(ref ArrayList alist, double arcdistsq, EarthCoordinate etarget)
        {
            EarthCoordinate ecoord = new EarthCoordinate(0, 0, 0);
            rboxrec bound = new rboxrec();
            bound.initialise();
            mean_earth_coordinate(ref ecoord, ref bound);
            double dist = global.distancesq(ecoord, etarget);
            if (dist < arcdistsq)
            {
                DistanceNodeClass mynode = new DistanceNodeClass(dist, this);
                alist.Add(mynode);
            }
        }
        /// <summary>
        /// Unlike objects_within_search_radius, this tests individual vertices: each present
        /// geometry appends its own matches to the shared alist.
        /// </summary>
        public override void coords_within_search_radius(ref ArrayList alist, double arcdistsq,EarthCoordinate etarget)
        {
            if (linearring != null)
            {
                linearring.coords_within_search_radius(ref alist, arcdistsq, etarget);
            }
            if (linestring != null)
            {
                linestring.coords_within_search_radius(ref alist, arcdistsq, etarget);
            }
            if (point != null)
            {
                point.coords_within_search_radius(ref alist, arcdistsq, etarget);
            }
            if (multigeometry != null)
            {
                multigeometry.coords_within_search_radius(ref alist, arcdistsq, etarget);
            }
            if (polygon != null)
            {
                polygon.coords_within_search_radius(ref alist, arcdistsq, etarget);
            }
        }
        /// <summary>
        /// Appends a Style/LineStyle pair under this placemark's element and points localstyle at
        /// it, so later drawing uses this colour and width instead of any styleurl. Returns false
        /// without changes when tag or its owner document is null. Each call appends a further
        /// Style element, and localstyle refers only to the newest one.
        /// </summary>
        public bool populate_with_linestyle(Color col, double width)
        {
            string str = "";
            if (tag == null)
            {
                return false;
            }
            XmlDocument adoc = tag.OwnerDocument;
            if (adoc == null)
            {
                return false;
            }
            XmlNode kmlstyle = adoc.CreateElement("Style");
            tag.AppendChild(kmlstyle);
            localstyle = new KMLstyle(parentnode, kmlstyle, kmlmanager);
            XmlNode linestyle = adoc.CreateElement("LineStyle");
            kmlstyle.AppendChild(linestyle);
            localstyle.linestyle = new KMLlinestyle(parentnode, linestyle, kmlmanager);
            localstyle.linestyle.col = col; localstyle.linestyle.width = width;

            // KML colours are alpha, blue, green, red, written as eight lowercase hex digits.
            uint ucol = ((uint)col.A << 24) | ((uint)col.B << 16) | ((uint)col.G << 8) | (uint)col.R;
            // For example, opaque red (A=255, R=255, G=0, B=0) packs to 0xff0000ff and is written
            // as "ff0000ff".
            str = ucol.ToString("x8");
            XmlNode colornode = adoc.CreateElement("color");
            colornode.AppendChild(adoc.CreateTextNode(str));
            linestyle.AppendChild(colornode);

            colornode = adoc.CreateElement("width");
            // Width keeps one decimal place; for example, 2.54 is written as "2.5".
            str = width.ToString("F1");
            colornode.AppendChild(adoc.CreateTextNode(str));
            linestyle.AppendChild(colornode);
            return true;
        }
        /// <summary>
        /// Works like populate_with_linestyle but also appends a PolyStyle with the fill colour and
        /// the fill and outline flags. Both colours go through global.To_kml_color, with a
        /// different second argument for outline and fill. The width is written with two decimals
        /// using global.format.
        /// </summary>
        public bool populate_with_linestyle_and_polystyle(Color outcol,double outwidth,Color fillcol,bool usefill,bool useoutline)
        {
            string str = "";
            if (tag == null)
            {
                return false;
            }
            XmlDocument adoc = tag.OwnerDocument;
            if (adoc == null)
            {
                return false;
            }
            XmlNode kmlstyle = adoc.CreateElement("Style");
            tag.AppendChild(kmlstyle);
            localstyle = new KMLstyle(parentnode, kmlstyle, kmlmanager);
            
            XmlNode linestyle = adoc.CreateElement("LineStyle");
            kmlstyle.AppendChild(linestyle);
            localstyle.linestyle = new KMLlinestyle(parentnode, linestyle, kmlmanager);
            localstyle.linestyle.col = outcol; localstyle.linestyle.width = outwidth;

            str = global.To_kml_color(outcol, false);
            XmlNode colornode = adoc.CreateElement("color");
            colornode.AppendChild(adoc.CreateTextNode(str));
            linestyle.AppendChild(colornode);

            colornode = adoc.CreateElement("width");
            str = outwidth.ToString("F2", global.format);
            colornode.AppendChild(adoc.CreateTextNode(str));
            linestyle.AppendChild(colornode);

            XmlNode polystyle = adoc.CreateElement("PolyStyle");
            kmlstyle.AppendChild(polystyle);
            localstyle.polystyle = new KMLpolystyle(parentnode, polystyle, kmlmanager);
            localstyle.polystyle.col = fillcol;  localstyle.polystyle.fill = usefill;  localstyle.polystyle.outline = useoutline;


            str = global.To_kml_color(fillcol, true);
            colornode = adoc.CreateElement("color");
            colornode.AppendChild(adoc.CreateTextNode(str));
            polystyle.AppendChild(colornode);

            colornode = adoc.CreateElement("fill");
            // KML flags are written as "1" or "0".
            colornode.AppendChild(adoc.CreateTextNode(usefill?"1":"0"));
            polystyle.AppendChild(colornode);

            colornode = adoc.CreateElement("outline");
            colornode.AppendChild(adoc.CreateTextNode(useoutline ? "1" : "0"));
            polystyle.AppendChild(colornode);

            return true;
        }
        /// <summary>
        /// Creates a LineString element and a line-string geometry that holds the caller's list
        /// itself, then has it write its coordinate children. Unlike the ring and polygon variants,
        /// no minimum count is required.
        /// </summary>
        public bool populate_with_linearstring(List<EarthCoordinate> coords)
        {
            if (tag == null)
            {
                return false;
            }
            XmlDocument adoc = tag.OwnerDocument;
            if (adoc == null)
            {
                return false;
            }
            XmlNode kmllinestring = adoc.CreateElement("LineString");
            tag.AppendChild(kmllinestring);

            linestring = new KMLlinearstring(parentnode, kmllinestring, kmlmanager);
            if (linestring == null)
            {
                return false;
            }
            linestring.coords = coords;
            linestring.create_child_xmlnodes();
            return true;
        }
        public bool populate_with_linearring(List<EarthCoordinate> coords)
        {
            if (tag == null)
            {
                return false;
            }
            XmlDocument adoc = tag.OwnerDocument;
            if (adoc == null)
            {
                return false;
            }
            // A ring needs at least three positions. The list is closed by appending a copy of the
            // first position when the last differs, so [A,B,C] becomes [A,B,C,A], and the caller's
            // list is changed in place.
            if(coords.Count<3){return false;}
            if (!global.IsEarthCoordinateEqual(coords[0], coords[coords.Count - 1])) coords.Add(new EarthCoordinate(coords[0]));
            XmlNode kmllinearring = adoc.CreateElement("LinearRing");
            tag.AppendChild(kmllinearring);

            linearring = new KMLlinearring(parentnode, kmllinearring, kmlmanager);
            if (linearring == null)
            {
                return false;
            }
            linearring.coords = coords;
            linearring.create_child_xmlnodes();
            return true;
        }
        /// <summary>
        /// Builds MultiGeometry &gt; Polygon &gt; outerBoundaryIs &gt; LinearRing for the fill,
        /// plus a sibling LineString for the outline, both using the same closed coordinate list.
        /// The polygon and linestring fields are set but the multigeometry field is not, so drawing
        /// and searches reach this shape through those two fields.
        /// </summary>
        public bool populate_with_polygon(List<EarthCoordinate> coords)
        {
            if (tag == null)
            {
                return false;
            }
            XmlDocument adoc = tag.OwnerDocument;
            if (adoc == null)
            {
                return false;
            }
            if (coords.Count < 3) { return false; }
            if (!global.IsEarthCoordinateEqual(coords[0], coords[coords.Count - 1])) coords.Add(new EarthCoordinate(coords[0]));
            XmlNode kmlgeometry = adoc.CreateElement("MultiGeometry");
            tag.AppendChild(kmlgeometry);
            //POLYGON - Outline and Inner fill
            XmlNode kmlpolygon = adoc.CreateElement("Polygon");
            kmlgeometry.AppendChild(kmlpolygon);
            polygon = new KMLpolygon(parentnode, kmlpolygon, kmlmanager);
            XmlNode kmlbound = adoc.CreateElement("outerBoundaryIs");
            kmlpolygon.AppendChild(kmlbound);
            // The outer ring object is bound to the outerBoundaryIs node, while its coordinates
            // are written into the nested LinearRing element passed in explicitly.
            polygon.outerring = new KMLlinearring(parentnode, kmlbound, kmlmanager);
            polygon.outerring.coords = coords;
            XmlNode kmllinearring = adoc.CreateElement("LinearRing");
            kmlbound.AppendChild(kmllinearring);
            polygon.outerring.create_child_xmlnodes(kmllinearring);
            //LINESTRING - OUTLINE
            XmlNode kmllinestring = adoc.CreateElement("LineString");
            kmlgeometry.AppendChild(kmllinestring);

            linestring = new KMLlinearstring(parentnode, kmllinestring, kmlmanager);
            if(linestring==null)
            {
                return false;
            }
            linestring.style = polygon.style;
            linestring.coords = coords;
            linestring.create_child_xmlnodes(kmllinestring);
            return true;
        }
        /// <summary>
        /// Builds the same shapes as populate_with_polygon, but Polygon and LineString are appended
        /// directly under the placemark with no MultiGeometry wrapper.
        /// </summary>
        public bool populate_with_polygon2(List<EarthCoordinate> coords)
        {
            if (tag == null)
            {
                return false;
            }
            XmlDocument adoc = tag.OwnerDocument;
            if (adoc == null)
            {
                return false;
            }
            if (coords.Count < 3) { return false; }
            if (!global.IsEarthCoordinateEqual(coords[0], coords[coords.Count - 1])) coords.Add(new EarthCoordinate(coords[0]));
            //POLYGON - Outline and Inner fill
            XmlNode kmlpolygon = adoc.CreateElement("Polygon");
            tag.AppendChild(kmlpolygon);
            polygon = new KMLpolygon(parentnode, kmlpolygon, kmlmanager);
            XmlNode kmlbound = adoc.CreateElement("outerBoundaryIs");
            kmlpolygon.AppendChild(kmlbound);
            polygon.outerring = new KMLlinearring(parentnode, kmlbound, kmlmanager);
            polygon.outerring.coords = coords;
            XmlNode kmllinearring = adoc.CreateElement("LinearRing");
            kmlbound.AppendChild(kmllinearring);
            polygon.outerring.create_child_xmlnodes(kmllinearring);
            //LINESTRING - OUTLINE
            XmlNode kmllinestring = adoc.CreateElement("LineString");
            tag.AppendChild(kmllinestring);

            linestring = new KMLlinearstring(parentnode, kmllinestring, kmlmanager);
            if (linestring == null)
            {
                return false;
            }
            linestring.style = polygon.style;
            linestring.coords = coords;
            linestring.create_child_xmlnodes(kmllinestring);
            return true;
        }
        /// <summary>
        /// Only the last coordinate of the list is used, so of [A,B,C] just C becomes the point; an
        /// empty list returns false.
        /// </summary>
        public bool populate_with_point(List<EarthCoordinate> coords)
        {
            if (tag == null)
            {
                return false;
            }
            XmlDocument adoc = tag.OwnerDocument;
            if (adoc == null)
            {
                return false;
            }
            XmlNode kmlpoint = adoc.CreateElement("Point");
            tag.AppendChild(kmlpoint);

            point = new KMLpoint(parentnode, kmlpoint, kmlmanager);
            if (point == null)
            {
                return false;
            }
            if (coords.Count == 0)
            {
                return false;
            }
            // The point refers to the caller's EarthCoordinate object, so later changes to that
            // object move the point.
            point.ecoord = coords[coords.Count - 1];
            point.create_child_xmlnodes(kmlpoint);
            return true;
        }
        /// <summary>
        /// Wraps the single coordinate in a list so the list overload does the work.
        /// </summary>
        public bool populate_with_point(EarthCoordinate coord)
        {
            List<EarthCoordinate> coords = new List<EarthCoordinate>();
            coords.Add(coord);
            return populate_with_point(coords);
        }
        /// <summary>
        /// Appends ExtendedData, then a name element holding global.last_gis_selection, then one
        /// description element for each field that GIS.fields_having_this_type reports as "photo"
        /// for that selection. An empty datalist returns false once the ExtendedData element has
        /// been appended, before any name or description is added.
        /// </summary>
        public bool populate_with_extendeddata(List<KMLdata> datalist)
        {
            if (tag == null)
            {
                return false;
            }
            XmlDocument adoc = tag.OwnerDocument;
            if (adoc == null)
            {
                return false;
            }
            XmlNode xdatalist = adoc.CreateElement("ExtendedData");
            tag.AppendChild(xdatalist);
            extendeddata = new KMLextendeddata(parentnode, xdatalist, kmlmanager);
            if (datalist.Count==0)
            {
                return false;
            }
            extendeddata.datalist = datalist;
            extendeddata.create_child_xmlnodes(xdatalist);
            populate_with_name(global.last_gis_selection);
            List<string> alist = new List<string>();
            // The returned values are used as indexes into datalist, so datalist must list the
            // fields in the same order and cover every returned index.
            List<int> ilist = GIS.fields_having_this_type(global.last_gis_selection, "photo");
            KMLdata kmd;
            string imagefilename, qhtml;
            foreach (int k in ilist)
            {
                kmd = datalist[k];
                imagefilename = kmd.value;
                qhtml=global.GetHTMLcodeforDescription(imagefilename);
                // Each photo field adds its own description element, and each one repeats the full
                // data table after its image HTML.
                populate_with_description(qhtml);
            }
            return true;
        }
        /// <summary>
        /// Writes a name element only; the name field used by drawing and construct_shape_table
        /// keeps its previous value.
        /// </summary>
        public bool populate_with_name(string name)
        {
            XmlNode kmlname = null;
            XmlDocument adoc = tag.OwnerDocument;
            if (adoc == null)
            {
                return false;
            }
            kmlname = adoc.CreateElement("name");
            kmlname.AppendChild(adoc.CreateTextNode(name));
            tag.AppendChild(kmlname);
            return true;
        }
        /// <summary>
        /// Opens a CDATA section but never closes it.
        /// </summary>
        public string CDATA_description(string photofilepath)
        {
            string crlf = '\n' + "" + '\r';
            string qhtml = "<![CDATA[";
            qhtml += photofilepath;
            qhtml += construct_description_table();
            return qhtml;
        }
        /// <summary>
        /// The text passed in is placed first in the CDATA body, ahead of the data table;
        /// populate_with_extendeddata passes HTML from global.GetHTMLcodeforDescription here.
        /// extendeddata must be set, because construct_description_table reads its datalist.
        /// </summary>
        public bool populate_with_description(string photofilepath)
        {
            XmlNode kmlname = null;
            XmlDocument adoc = tag.OwnerDocument;
            if (adoc == null)
            {
                return false;
            }
            kmlname = adoc.CreateElement("description");
            string qhtml = photofilepath + construct_description_table();
            kmlname.AppendChild(adoc.CreateCDataSection(qhtml));
            tag.AppendChild(kmlname);
            return true;
        }
        /// <summary>
        /// Opening table tag with border value 1, followed by crlf.
        /// </summary>
        public string table_start
        {
            get
            {
                return
                "<" + table
                + " border=" + quote + "1" + quote
                + ">"
                +crlf;
            }
        }
        /// <summary>
        /// Returns table_start followed by a caption; for example, title "Trees" gives the TABLE
        /// tag, crlf, then &lt;CAPTION&gt;Trees&lt;/CAPTION&gt; and crlf.
        /// </summary>
        public string construct_table_header(string title)
        {
            string qhtml = table_start;
            qhtml +=
                "<" + caption
                + ">"
                + title
                + "</" + caption + ">";
            qhtml += crlf;
            return qhtml;
        }
        /// <summary>
        /// Header-style row with TH cells, while construct_table_row builds the same row with TD
        /// cells; names and values are inserted as given, without HTML escaping.
        /// </summary>
        public string construct_table_row_header(string name, string value)
        {
            string qhtml =
                "<TR><TH>"
                + name + "<TH>" + value + crlf;
            return qhtml;
        }
        public string construct_table_row(string name, string value)
        {
            string qhtml =
                "<TR><TD>"
                + name + "<TD>" + value + crlf;
            return qhtml;
        }
        /// <summary>
        /// Builds a caption from global.last_gis_selection, a Label/Value header row and one row
        /// per extended-data item; for example, an item Height=12 adds
        /// &lt;TR&gt;&lt;TD&gt;Height&lt;TD&gt;12. Throws if extendeddata is null, because datalist
        /// is read without a check.
        /// </summary>
        public string construct_description_table()
        {
            string str = construct_table_header(global.last_gis_selection);
            str += construct_table_row_header("Label", "Value");
            foreach (KMLdata kmd in extendeddata.datalist)
            {
                str += construct_table_row(kmd.name, kmd.value);
            }
            return str;
        }
        /// <summary>
        /// Returns null when there is no extended data. Otherwise the first line is TABLENAME, then
        /// a comma and the placemark name, and each item follows as name,value, e.g.
        /// ["TABLENAME,Site1", "Height,12"]. Commas inside names or values are not escaped.
        /// </summary>
        public List<string> construct_shape_table()
        {
            if (extendeddata == null)
            {
                return null;
            }
            List<string> alist = new List<string>();
            alist.Add("TABLENAME," + name);
            string str;
            foreach (KMLdata kmd in extendeddata.datalist)
            {
                str = "";
                str+=kmd.name + "," +kmd.value;
                alist.Add(str);
            }
            return alist;
        }
        /// <summary>
        /// Produces one vertex list per present geometry, in the same order as get_nodes, with
        /// EarthCoordinates converted by global.Transform_to_coords; a multi-geometry contributes a
        /// single flattened list.
        /// </summary>
        public override List<List<coord>> get_shape_geometry()
        {
            List<List<coord>> vertices = new List<List<coord>>();
            List<EarthCoordinate> verts_c = null;
            List<coord> vc = null;
            KMLstyle kstyle = (localstyle != null) ? localstyle : get_style(styleurl);
            if (linearring != null)
            {
                verts_c = linearring.get_nodes();
                vc = global.Transform_to_coords(verts_c);
                vertices.Add(vc);
            }
            if (linestring != null)
            {
                verts_c = linestring.get_nodes();
                vc = global.Transform_to_coords(verts_c);
                vertices.Add(vc);
            }
            if (point != null)
            {
                verts_c = point.get_nodes();
                vc = global.Transform_to_coords(verts_c);
                vertices.Add(vc);
            }
            if (multigeometry != null)
            {
                verts_c = multigeometry.get_nodes();
                vc = global.Transform_to_coords(verts_c);
                vertices.Add(vc);
            }
            if (polygon != null)
            {
                verts_c = polygon.get_nodes();
                vc = global.Transform_to_coords(verts_c);
                vertices.Add(vc);
            }
            return vertices;
        }
    }
//end class KMLplacemark:KMLObject
}
