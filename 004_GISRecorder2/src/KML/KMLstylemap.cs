/*
 * Reads a KML StyleMap element, registers it under its id, and collects its Pair children in
 * document order; all other children are ignored.
 */
using static KML.KML;
using System.Collections.Generic;
using System.Xml;
using GISRecorder2;

namespace KML
{
    public class KMLstylemap : KMLObject
    {
        public List<KMLpair> pairs = new List<KMLpair>();
        public KMLstylemap(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager)
            : base(parentnode, xnode, kmlmanager)
        {
            AddAttributes(xnode);
            if (atribs != null && atribs.values.Count > 0)
            {
                // The first attribute value becomes the id whatever the attribute's name.
                id = atribs.values[0];
                kmlmanager.Addidhash(id, this);
            }

            if (xnode.HasChildNodes)
            {
                foreach (XmlNode n in xnode.ChildNodes)
                {

                    KMLObject kmlo = new KMLObject(parentnode, n, kmlmanager);
                    kmlo = kmlo.GetProperKMLObject(parentnode, n, kmlmanager);
                    // Attributes are added to the converted object, not to the temporary one that
                    // produced it.
                    kmlo.AddAttributes(n);
                    switch (kmlo.kmltype)
                    {
                        case KMLtype.pair:
                            KMLpair pair = (KMLpair)kmlo;
                            pairs.Add(pair);
                            break;
                    }
                }
            }
        }
    }
}
