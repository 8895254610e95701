using static KML.KML;
using System.Collections.Generic;
using System.Xml;
using GISRecorder2;
using System.Drawing;
using System.Collections;

namespace KML
{
    //example of schema:
    // <Schema name="ExtendedDataPerons" id="schID">
    //   <SimpleField type="string">
    //     <displayName id="dispID">Name</displayName>
    //   </SimpleField>
    //   <SimpleField type="int">
    //     <displayName id="dispID2">Age</displayName>
    //   </SimpleField>
    // </Schema>
    //example of usage:
    //<Placemark id="theGran">
    //<name>Jane Doe</name>
    //<description>An elderly woman</description>
    //<Style><IconStyle><Icon> <href>granny.jpg</href></Icon></IconStyle></Style>
    //<ExtendedData><SchemaData schemaUrl="#schID“>
    //  <SimpleData name="Name">Jane Doe</SimpleData>
    //  <SimpleData name="Age">96<SimpleData>
    //  </SchemaData></ExtendedData>
    //</Placemark>
    public class KMLschema : KMLObject
    {
        /// <summary>
        /// idhash maps a field name to its display name for lookups from SimpleData.
        /// </summary>
        public string name = "";
        public Hashtable idhash = new Hashtable();
        public List<KMLsimplefield> sfields = new List<KMLsimplefield>();
        public KMLschema(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager)
            : base(parentnode, xnode, kmlmanager)
        {
            AddAttributes(xnode);
            // Needs at least one attribute; a Schema with no attributes is neither
            // named nor registered.
            if (atribs != null && atribs.values.Count > 0)
            {
                for (int i = 0; i < atribs.names.Count; i++)
                {
                    if (atribs.names[i] == "name")
                    {
                        name = atribs.values[i];
                    }
                    else if (atribs.names[i] == "id")
                    {
                        id = atribs.values[i];
                        kmlmanager.Addidhash(id, this);
                    }
                }

            }
            if (xnode.HasChildNodes)
            {
                foreach (XmlNode n in xnode.ChildNodes)
                {
                    KMLObject kmlo = new KMLObject(parentnode, n, kmlmanager);
                    kmlo = kmlo.GetProperKMLObject(parentnode, n, kmlmanager);
                    if (kmlo.kmltype == KMLtype.simplefield)
                    {
                        KMLsimplefield sfield = (KMLsimplefield)kmlo;
                        sfields.Add(sfield);
                        // When two SimpleFields share a name, the later display name is kept.
                        idhash[sfield.name] = sfield.displayname;
                    }
                }
            }

        }


    }
}
