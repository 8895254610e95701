/*
 * Reads a styleUrl element and keeps its text unchanged, including any leading '#', as the
 * reference to a style.
 */
using static KML.KML;
using System.Xml;
using GISRecorder2;

namespace KML
{
    public class KMLstyleurl : KMLObject
    {
        public string reference = "";
        public KMLstyleurl(nodeobject parentnode, System.Xml.XmlNode xnode, KMLObjectManager kmlmanager)
            : base(parentnode, xnode, kmlmanager)
        {
            AddAttributes(xnode);

            this.reference = xnode.InnerText;




        }

    }
}
