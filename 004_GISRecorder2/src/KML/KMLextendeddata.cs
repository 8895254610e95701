/*
 * Reads an ExtendedData element into name/value pairs and an optional SchemaData, and can write
 * those pairs back out as Data elements. It also draws the extended-data table with a pointer to a
 * placemark. The constructor classifies each child with a plain KMLObject rather than the
 * specialised subclasses, and hands every child object to the parent node's node list.
 */
using static KML.KML;
using System;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using GISRecorder2;
using System.Drawing;
using System.Collections.Generic;

namespace KML
{
    public class KMLextendeddata:KMLObject
    {
        /// <summary>
        /// One entry per Data child that has a value child with content, in document order.
        /// </summary>
        public List<KMLdata> datalist = new List<KMLdata>();
        /// <summary>
        /// The last SchemaData child wins when there are several.
        /// </summary>
        public KMLschemadata schemadata = null;

        public KMLflashobject kfo = null;

        public KMLextendeddata(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager)
            : base(parentnode, xnode, kmlmanager)
        {
            if (xnode.HasChildNodes)
            {
                foreach (XmlNode xn in xnode.ChildNodes)
                {
                    string name = "";
                    string value = "";

                    KMLObject kmlobject = new KMLObject(parentnode, xn, kmlmanager);
                    kmlobject.AddAttributes(xn);
                    // The first attribute value becomes the name, whatever the attribute is
                    // called; with no attributes it stays empty.
                    if (kmlobject.atribs.values.Count > 0)
                    {
                        name = kmlobject.atribs.values[0];
                    }
                    if (kmlobject.kmltype == KMLtype.data)
                    {
                        if (xn.HasChildNodes)
                        {
                            foreach (XmlNode cxn in xn.ChildNodes)
                            {
                                KMLObject kmlobject2 = new KMLObject(parentnode, cxn, kmlmanager);
                                if (kmlobject2.kmltype == KMLtype.value)
                                {
                                    if (cxn.HasChildNodes)
                                    {
                                        // Only the first value child with content is read (break),
                                        // and its first child node's Value is taken. E.g. <Data
                                        // name="depth"><value>12</value></Data> gives the pair
                                        // (depth, 12).
                                        value = cxn.ChildNodes[0].Value;
                                        KMLdata kmldat = new KMLdata(name, value);
                                        datalist.Add(kmldat);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (kmlobject.kmltype == KMLtype.schemadata)
                    {
                        schemadata = new KMLschemadata(parentnode, xn, kmlmanager);
                    }
                    // Every child, of any type, is added to parentnode's nodes, not to this
                    // object.
                    parentnode.nodes.Add(kmlobject);
                }
            }
        }

        public override void draw_kml_stuff(Graphics g, Rectangle tilerect, int zoomlevel)
        {


        }

 
        /// <summary>
        /// Shows a new table control filled from the placemark, redraws the placemark with
        /// paint_invert set, then draws the connector line and arrow. Any exception is swallowed,
        /// so a failure part way through leaves whatever was already drawn.
        /// </summary>
        public void draw_kml_extendedtable(Control maincontrol,Graphics g, KMLplacemark placemark, Rectangle tilerect, int zoomlevel, EarthCoordinate ecoord)
        {
            try
            {



                extenddatacontrol edc = new extenddatacontrol(maincontrol);
                edc.populate_table(placemark);
                edc.BringToFront();
                edc.Show();
                if (placemark != null)
                {
                    placemark.paint_invert = true;
                    placemark.draw_kml_stuff(g, tilerect, zoomlevel);
                }


                Point drawstart = GISRecorder2.TileProgram.ScreenPixelPos(tilerect, ecoord, zoomlevel);
                Point drawend = new Point(edc.Size.Width, edc.Size.Height);

                float fw = 4.0f;
                Pen p = new Pen(Color.Black, fw);
                Point lineend = global.ShortenDistance(drawend, drawstart, 12);
                g.DrawLine(p, lineend.X, lineend.Y, drawend.X, drawend.Y);
                p.Dispose();
                Brush b = new SolidBrush(Color.White);
                p = new Pen(Color.Black, 2.0f);
                global.PaintArrowHead(g, drawend, drawstart, b, p);
                b.Dispose();
                p.Dispose();
            }
            catch (Exception)
            {
                
            }
        }


        /// <summary>
        /// Writes each datalist entry as &lt;Data
        /// name="..."&gt;&lt;value&gt;...&lt;/value&gt;&lt;/Data&gt; under somexmlnode, building
        /// the elements with tag's owner document. Returns false without writing when datalist is
        /// empty or that document is null.
        /// </summary>
        public bool create_child_xmlnodes(XmlNode somexmlnode)
        {
            string dat = "";
            XmlNode newnode = null;
            XmlAttribute newatt = null;

            if (datalist.Count == 0) return false;

            XmlDocument xmldoc = tag.OwnerDocument;
            if (xmldoc == null) return false;
            
            foreach (KMLdata kml in datalist)
            {
                newnode = xmldoc.CreateElement("Data");
                newatt = xmldoc.CreateAttribute("name");
                newatt.Value = kml.name;
                newnode.Attributes.Append(newatt);
				XmlNode xn = xmldoc.CreateElement("value");
                xn.AppendChild(xmldoc.CreateTextNode(kml.value));
                newnode.AppendChild(xn);
   
                somexmlnode.AppendChild(newnode);
            }  
            return true;
        }

    }
}
