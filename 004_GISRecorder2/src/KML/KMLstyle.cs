/*
 * Reads a KML Style element, registers it under its id, and keeps its LineStyle and PolyStyle
 * children, which drawing code reads as style.linestyle and style.polystyle.
 */
using static KML.KML;
using System.Xml;

using System.Windows.Forms;
using GISRecorder2;

namespace KML
{
    public class KMLstyle : KMLObject
    {
        public KMLlinestyle linestyle = null;
        public KMLpolystyle polystyle = null;
        public KMLsimplefield sfield = null;
        public KMLstyle(nodeobject parentnode, System.Xml.XmlNode xnode, KMLObjectManager kmlmanager)
            : base(parentnode, xnode, kmlmanager)
        {
            AddAttributes(xnode);

            if (atribs != null && atribs.values.Count > 0)
            {
                for (int i = 0; i < atribs.names.Count; i++)
                {
                    // The id is always the first attribute value, and it is passed to the manager
                    // once for each attribute.
                    id = atribs.values[0];
                    kmlmanager.Addidhash(id, this);
                }
            }
            if (xnode.HasChildNodes)
            {
                foreach (XmlNode n in xnode.ChildNodes)
                {
                    KMLObject kmlo = new KMLObject(parentnode, n, kmlmanager);
                    kmlo = kmlo.GetProperKMLObject(parentnode, n, kmlmanager);
                    // If a style has several LineStyle or PolyStyle children, the last of each
                    // kind wins.
                    if (kmlo.kmltype == KMLtype.linestyle)
                    {
                        linestyle = (KMLlinestyle)kmlo;
                    } 
                    else if (kmlo.kmltype == KMLtype.polystyle)
                    {
                        polystyle = (KMLpolystyle)kmlo;
                    }

                }
            }


        }

    }
}
