/*
 * Parses an ExtendedData SchemaData element into its schema reference and a list of SimpleData
 * entries, each holding a field name and its text value.
 */
using static KML.KML;
using System.Collections.Generic;
using System.Xml;
using GISRecorder2;

namespace KML
{
    public class KMLschemadata : KMLObject
    {
        public string schemaUrl = "";
        public List<KMLsimpledata> datalist = new List<KMLsimpledata>();
        public KMLschemadata(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager)
        : base(parentnode, xnode, kmlmanager)
        {
            AddAttributes(xnode);
            if (atribs != null && atribs.values.Count > 0)
            {
                // The first attribute value is taken as the schema reference, whatever the
                // attribute's name.
                schemaUrl = atribs.values[0];
            }
            if (xnode.HasChildNodes)
            {
                foreach (XmlNode n in xnode.ChildNodes)
                {
                    KMLObject kmlo = new KMLObject(parentnode, n, kmlmanager);
                    kmlo = kmlo.GetProperKMLObject(parentnode, n, kmlmanager);
                    // Only children that convert to SimpleData are kept, in document order.
                    if (kmlo.kmltype == KMLtype.simpledata)
                    {
                        KMLsimpledata sdata = (KMLsimpledata)kmlo;
                        datalist.Add(sdata);
                    }
                }
            }

        }
    }
    public class KMLsimpledata : KMLObject
    {
        public string name = "";
        public string value = "";
        public KMLsimpledata(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager)
        : base(parentnode, xnode, kmlmanager)
        {
            AddAttributes(xnode);
            if (atribs != null &&atribs.values.Count > 0)
            {
                // The name comes from the first attribute value, and value is the element's full
                // inner text.
                name = atribs.values[0];
            }
            value = xnode.InnerText;


        }
    }
}
