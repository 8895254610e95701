/*
 * Reads an altitudeMode element's text into a KMLaltmode value. The text must match one of the
 * three names exactly, case and surrounding whitespace included; any other text leaves the default
 * clampToGround.
 */
using static KML.KML;
using System.Xml;
using System.Windows.Forms;
using GISRecorder2;

namespace KML
{
    public class KMLaltitudemode:KMLObject
    {
        public KMLaltmode altmode=KMLaltmode.clampToGround;
        public KMLaltitudemode(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager):base(parentnode,xnode,kmlmanager)
        {   
            string s= xnode.InnerText;
            switch (s)
            {
                case "clampToGround":
                    altmode=KMLaltmode.clampToGround;
                    break;
                case "relativeToGround":
                    altmode=KMLaltmode.relativeToGround;
                    break;
                case "absolute":
                    altmode=KMLaltmode.absolute;
                    break;
            }
        }
    }
}
