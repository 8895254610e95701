/*
 * Wraps a value element, recording only its attributes through the base class.
 */
using static KML.KML;
using System.Xml;
using GISRecorder2;

namespace KML
{
    public class KMLvalue : KMLObject
    {
        public KMLvalue(nodeobject parentnode, System.Xml.XmlNode xnode, KMLObjectManager kmlmanager)
            : base(parentnode, xnode, kmlmanager)
        {
            AddAttributes(xnode);


        }

    }
}
