/*
 * Reads a KML PolyStyle element into a colour, fill and outline flags, and a colour mode. It
 * registers the style with the object manager when the element has an attribute.
 */
using static KML.KML;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using GISRecorder2;

namespace KML
{
    public class KMLpolystyle : KMLObject
    {
        public Color col = Color.Black;
        public bool fill = false;
        public bool outline = true;
        public KMLcolormode colormode = KMLcolormode.normal;
        public KMLpolystyle(nodeobject parentnode, System.Xml.XmlNode xnode, KMLObjectManager kmlmanager)
            : base(parentnode, xnode, kmlmanager)
        {
            AddAttributes(xnode);
            // The first attribute value is used as the id and registered whatever the attribute is
            // called.
            if (atribs != null && atribs.values.Count > 0)
            {
                id = atribs.values[0];
                kmlmanager.Addidhash(id, this);
            }

            if (xnode.HasChildNodes)
            {
                foreach (XmlNode n in xnode.ChildNodes)
                {
                    KMLObject kmlo = new KMLObject(parentnode, n, kmlmanager);
                    kmlo.AddAttributes(n);
                    switch (kmlo.kmltype)
                    {
                        case KMLtype.color:
                            string scol = n.InnerText;
                            try
                            {
                                // If the text cannot be converted, a message box reports it and
                                // col keeps its earlier value, which is black unless a previous
                                // color element set it.
                                col = @global.From_kml_color(scol);
                            }
                            catch
                            {
                                MessageBox.Show("Conversion error of: " + scol + " to integer value");
                            }
                            break;
                        case KMLtype.colormode:
                            // Any other text leaves the mode unchanged.
                            if (kmlo.value == "normal") colormode = KMLcolormode.normal;
                            if (kmlo.value == "random") colormode = KMLcolormode.random;
                            break;
                        case KMLtype.fill:
                            string s = n.InnerText;
                            // Only "1" counts as true, so an element reading "0" or "true" leaves
                            // fill off; with no fill element it also stays false.
                            fill = (s == "1");
                            break;
                        case KMLtype.outline:
                            string s1 = n.InnerText;
                            // Outline defaults to true and is turned off by any outline text other
                            // than "1".
                            outline = (s1 == "1");
                            break;
                    }
                }
            }


        }



    }
}
