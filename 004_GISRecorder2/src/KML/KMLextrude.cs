/*
 * Reads an extrude flag, true only when the element text is exactly "1"; "true" or padded text
 * gives false.
 */
using static KML.KML;
using System.Xml;
using System.Windows.Forms;
using GISRecorder2;

namespace KML
{
    public class KMLextrude:KMLObject
    {
        public bool extrude=false;
        public KMLextrude(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager):base(parentnode,xnode,kmlmanager)
        {
            string s= xnode.InnerText;
            extrude= s=="1";


        }
    }
}
