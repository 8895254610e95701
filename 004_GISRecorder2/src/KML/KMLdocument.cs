/*
 * Represents a Document node; its constructor only runs the KMLObject base, so it adds no parsing
 * of its own.
 */
using static KML.KML;
using System.Xml;
using System.Windows.Forms;
using GISRecorder2;
using System.Collections.Generic;


namespace KML
{
    public class KMLdocument:KMLObject
    {
        List<KMLObject> KMLDocumentElements = new List<KMLObject>();

        public KMLdocument(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager)
            : base(parentnode, xnode, kmlmanager)
        {

        }

        

    }
}
