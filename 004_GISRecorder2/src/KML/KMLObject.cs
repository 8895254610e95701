/*
 * Turns parsed XML nodes into typed KML objects and resolves style and schema references between
 * them. The constructor classifies an XmlNode by its lower-cased element name through GetKMLtype.
 * GetProperKMLObject then uses that classification to build the matching subclass for the same
 * node, so callers first create a plain KMLObject and then ask it for the specialised one. Lookups
 * by id go through the shared KMLObjectManager. get_style follows a styleUrl either straight to a
 * Style or through a StyleMap, choosing the pair by this object's stylekey, and get_schema returns
 * a Schema for an id.
 */
using static KML.KML;
using System;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using GISRecorder2;


namespace KML
{
    /// <summary>
    /// Every class in these files that derives from it passes its three constructor arguments
    /// straight through, so each of them runs the classification below as well.
    /// </summary>
    public class KMLObject:nodeobject
    {
        /// <summary>
        /// Set once by the constructor. It stays unknown for element names GetKMLtype does not
        /// list, for text and comment nodes (whose Name starts with '#'), and for names carrying a
        /// namespace prefix.
        /// </summary>
        public KMLtype kmltype= KMLtype.unknown;
        public KMLstyle style = null;
        /// <summary>
        /// Chooses which pair of a StyleMap get_style follows; it stays normal unless a caller
        /// changes it, since nothing here assigns it.
        /// </summary>
        public KMLstylekey stylekey = KMLstylekey.normal;

        /// <summary>
        /// Only classifies the node; attributes and children are read later by subclasses, or by
        /// callers through AddAttributes.
        /// </summary>
        public KMLObject(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager):base(parentnode,xnode,kmlmanager)
        {
            // An XmlDocument's Name is "#document", which GetKMLtype would map to unknown, so the
            // document node is recognised by its node type instead.
            if (xnode.NodeType == XmlNodeType.Document)
            {
                kmltype = KMLtype.document;
            }
            else
            {
                // Element names are matched without regard to case, e.g. "Placemark" and
                // "placemark" both give KMLtype.placemark.
                kmltype = GetKMLtype(xnode.Name);
            }
        }
        

        /// <summary>
        /// Maps an element name to its KMLtype; any name not in the list, including an empty
        /// string, gives unknown. It reads no fields, so its result depends only on the argument.
        /// </summary>
        public KMLtype GetKMLtype(string name)
        {
            KMLtype outtype = KMLtype.unknown;
            // Lower-casing means every case label must be written in lower case to be reachable.
            name = name.ToLower();
            switch (name)
            {
                // Each label is the lower-cased name of one KML element and yields the enum member
                // of the same spelling.
                case "address" :
                    outtype = KMLtype.address;
                    break;
                case "altitude" :
                    outtype = KMLtype.altitude;
                    break;
                case "altitudemode" :
                    outtype = KMLtype.altitudemode;
                    break;
                case "balloonstyle" :
                    outtype = KMLtype.balloonstyle;
                    break;
                case "color" :
                    outtype = KMLtype.color;
                    break;
                case "colormode" :
                    outtype = KMLtype.colormode;
                    break;
                case "colorstyle" :
                    outtype = KMLtype.colorstyle;
                    break;
                // Singular "coordinate" and plural "coordinates" are separate types;
                // GetProperKMLObject builds KMLcoord for one and KMLcoords for the other.
                case "coordinate" :
                    outtype = KMLtype.coordinate;
                    break; 
                case "coordinates" :
                    outtype = KMLtype.coordinates;
                    break;
                case "data" :
                    outtype = KMLtype.data;
                    break;
                case "description" :
                    outtype = KMLtype.description;
                    break;
                case "document" :
                    outtype = KMLtype.document;
                    break;
                case "east" :
                    outtype = KMLtype.east;
                    break;
                case "extendeddata" :
                    outtype = KMLtype.extendeddata;
                    break;
                case "extrude" :
                    outtype = KMLtype.extrude;
                    break;
                case "fill" :
                    outtype = KMLtype.fill;
                    break;
                case "folder" :
                    outtype = KMLtype.folder;
                    break;
                case "flytoview" :
                    outtype = KMLtype.flytoview;
                    break;
                case "geometry":
                    outtype = KMLtype.geometry;
                    break;
                case "heading" :
                    outtype = KMLtype.heading;
                    break;
                case "innerboundaryis" :
                    outtype = KMLtype.innerboundaryis;
                    break;
                case "key" :
                    outtype = KMLtype.key;
                    break;
                case "labelstyle" :
                    outtype = KMLtype.labelstyle;
                    break;

                case "latitude" :
                    outtype = KMLtype.latitude;
                    break;
                case "latlonaltbox":
                    outtype = KMLtype.latlonaltbox;
                    break;
                case "latlonbox" :
                    outtype = KMLtype.latlonbox;
                    break;
                case "latlonquad" :
                    outtype = KMLtype.latlonquad;
                    break;
                case "linearring" :
                    outtype = KMLtype.linearring;
                    break;
                case "linestring":
                    outtype = KMLtype.linestring;
                    break;
                case "linestyle" :
                    outtype = KMLtype.linestyle;
                    break;
                case "listitemtype" :
                    outtype = KMLtype.listitemtype;
                    break;
                case "liststyle":
                    outtype = KMLtype.liststyle;
                    break;
                case "location":
                    outtype = KMLtype.location;
                    break;
                case "longitude" :
                    outtype = KMLtype.longitude;
                    break;
                case "model" :
                    outtype = KMLtype.model;
                    break;
                case "multigeometry" :
                    outtype = KMLtype.multigeometry;
                    break;
                case "name" :
                    outtype = KMLtype.name;
                    break;
                case "north" :
                    outtype = KMLtype.north;
                    break;
                case "open" :
                    outtype = KMLtype.open;
                    break;
                case "orientation" :
                    outtype = KMLtype.orientation;
                    break;
                case "outerboundaryis" :
                    outtype = KMLtype.outerboundaryis;
                    break;
                case "outline" :
                    outtype = KMLtype.outline;
                    break;
                case "overlay" :
                    outtype = KMLtype.overlay;
                    break;
                case "overlayxy" :
                    outtype = KMLtype.overlayxy;
                    break;
                case "pair" :
                    outtype = KMLtype.pair;
                    break;
                case "placemark" :
                    outtype = KMLtype.placemark;
                    break;
                case "point" :
                    outtype = KMLtype.point;
                    break;
                case "polygon" :
                    outtype = KMLtype.polygon;
                    break;
                case "polystyle":
                    outtype = KMLtype.polystyle;
                    break;
                case "range":
                    outtype = KMLtype.range;
                    break;
                case "roll":
                    outtype = KMLtype.roll;
                    break;
                case "rotation":
                    outtype = KMLtype.rotation;
                    break;
                case "rotationxy":
                    outtype = KMLtype.rotationxy;
                    break;
                case "scale":
                    outtype = KMLtype.scale;
                    break;
                case "schema":
                    outtype = KMLtype.schema;
                    break;
                case "schemadata":
                    outtype = KMLtype.schemadata;
                    break;
                case "simpledata":
                    outtype = KMLtype.simpledata;
                    break;
                case "simplefield":
                    outtype = KMLtype.simplefield;
                    break;
                case "size":
                    outtype = KMLtype.size;
                    break;
                case "south":
                    outtype = KMLtype.south;
                    break;
                case "style":
                    outtype = KMLtype.style;
                    break;
                case "stylemap" :
                    outtype = KMLtype.stylemap;
                    break;
                case "styleurl" :
                    outtype = KMLtype.styleurl;
                    break;
                case "text" :
                    outtype = KMLtype.text;
                    break;
                case "textcolor":
                    outtype = KMLtype.textcolor;
                    break;
                case "tesselate":
                    outtype = KMLtype.tesselate;
                    break;
                case "tilt":
                    outtype = KMLtype.tilt;
                    break;
                case "timestamp" :
                    outtype = KMLtype.timestamp;
                    break;
                // An element literally named "unknown" gives the same result as any unmatched
                // name.
                case "unknown" :
                    outtype = KMLtype.unknown;
                    break;
                case "value" :
                    outtype = KMLtype.value;
                    break;
                case "visibility" :
                    outtype = KMLtype.visibility;
                    break;
                case "west":
                    outtype = KMLtype.west;
                    break;
                case "when" :
                    outtype = KMLtype.when;
                    break;
                case "width" :
                    outtype = KMLtype.width;
                    break;
            }
            // Falls through to unknown when no label matched, because outtype starts as unknown.
            return outtype;
        }

        /// <summary>
        /// Builds the subclass that fits this object's kmltype, for the node given. It reads
        /// this.kmltype, not xnode, so it must be called on an object already made from that same
        /// node, as KMLfolder does. The result is a new object whose constructor classifies the
        /// node again, so this instance only picks the type.
        /// </summary>
        public KMLObject GetProperKMLObject(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager)
        {

            // Types such as address, data, visibility, open or unknown have no case and fall to
            // the plain KMLObject at the end.
            switch (kmltype)
            {
                case KMLtype.altitudemode:
                    KMLaltitudemode kam = new KMLaltitudemode(parentnode, xnode, kmlmanager);
                    return kam;
                case KMLtype.coordinate:
                    KMLcoord kc = new KMLcoord(parentnode, xnode, kmlmanager);
                    return kc;
                case KMLtype.coordinates:
                    KMLcoords coords =new KMLcoords (parentnode,xnode,kmlmanager);
                    return coords;
                case KMLtype.description:
                    KMLdescription desc =new KMLdescription (parentnode, xnode, kmlmanager);
                    return desc;
                // A node reaches here either by its Document node type or by an element named
                // Document, since both map to KMLtype.document.
                case KMLtype.document:
                    KMLdocument doc=new KMLdocument(parentnode,xnode,kmlmanager);
                    return doc;
                case KMLtype.extendeddata:
                    KMLextendeddata ed =new KMLextendeddata(parentnode, xnode, kmlmanager);
                    return ed;
                case KMLtype.extrude:
                    KMLextrude extrude =new KMLextrude(parentnode,xnode,kmlmanager);
                    return extrude;
                case KMLtype.folder:
                    KMLfolder kf =new KMLfolder(parentnode, xnode, kmlmanager);
                    return kf;
                case KMLtype.linearring:
                    KMLlinearring kar = new KMLlinearring(parentnode, xnode, kmlmanager);
                    return kar;
                // The linestring type is built as KMLlinearstring, distinct from KMLlinearring for
                // linearring.
                case KMLtype.linestring:
                    KMLlinearstring kars = new KMLlinearstring(parentnode, xnode, kmlmanager);
                    return kars;
                case KMLtype.linestyle:
                    KMLlinestyle kl =new KMLlinestyle (parentnode,xnode,kmlmanager);
                    return kl;
                case KMLtype.multigeometry:
                    KMLmultigeometry m =new KMLmultigeometry(parentnode, xnode, kmlmanager);
                    return m;
                case KMLtype.name:
                    KMLname n=new KMLname(parentnode, xnode, kmlmanager);
                    return n;
                case KMLtype.pair:
                    KMLpair pair= new KMLpair(parentnode, xnode, kmlmanager);
                    return pair;
                case KMLtype.placemark:
                    KMLplacemark pm=new KMLplacemark(parentnode, xnode, kmlmanager);
                    return pm;
                case KMLtype.point:
                    KMLpoint pt=new KMLpoint(parentnode, xnode, kmlmanager);
                    return pt;
                case KMLtype.polygon:
                    KMLpolygon pg=new KMLpolygon(parentnode, xnode, kmlmanager);
                    return pg;
                case KMLtype.polystyle:
                    KMLpolystyle kps=new KMLpolystyle(parentnode, xnode,kmlmanager);
                    return kps;
                case KMLtype.schema:
                    KMLschema kschema=new KMLschema(parentnode, xnode, kmlmanager);
                    return kschema;
                case KMLtype.schemadata:
                    KMLschemadata kschemadata =new KMLschemadata(parentnode, xnode, kmlmanager);
                    return kschemadata;
                case KMLtype.simpledata:
                    KMLsimpledata ksdata=new KMLsimpledata (parentnode, xnode, kmlmanager);
                    return ksdata;
                case KMLtype.simplefield:
                    KMLsimplefield ksfield =new KMLsimplefield (parentnode, xnode, kmlmanager);
                    return ksfield;
                case KMLtype.style:
                    KMLstyle kstyle =new KMLstyle (parentnode, xnode, kmlmanager);
                    return kstyle;
                case KMLtype.stylemap:
                    KMLstylemap ksmap =new KMLstylemap (parentnode, xnode, kmlmanager);
                    return ksmap;
                case KMLtype.styleurl:
                    KMLstyleurl kstyleurl =new KMLstyleurl (parentnode,xnode, kmlmanager);
                    return kstyleurl;

                case KMLtype.value:
                    KMLvalue kv =new KMLvalue (parentnode, xnode, kmlmanager);
                    return kv;                
            } 
            // Fallback is a freshly constructed plain KMLObject, not this instance, so every path
            // returns a new object.
            return  new KMLObject(parentnode, xnode, kmlmanager);
        }

        /// <summary>
        /// True for every type except unknown, including types for which GetProperKMLObject has no
        /// subclass.
        /// </summary>
        public bool KMLtype_known()
        {
            return (kmltype != KMLtype.unknown);
        }

        // this is more advanced. it gets the appropriate kmlstyle from the right kmlstylekey....
        public KMLstyle get_style(KMLstyleurl styleurl)
        {
            // Resolves a styleUrl to a Style. An id that names a Style is returned directly, an id
            // that names a StyleMap is followed one more step through one of its pairs, and any
            // other outcome gives null.
            KMLstyle returnstyle = null;

            // Without a manager there is no id lookup, and without a styleurl there is nothing to
            // resolve; both give null.
            if (kmlmanager != null && styleurl != null )
            {
                KMLObject kmlobject = null;
                // styleurl.reference is handed to the manager as is; what form of id it holds is
                // decided by KMLstyleurl and GetObjectFromId.
                kmlobject = kmlmanager.GetObjectFromId(styleurl.reference);
                if (kmlobject != null)
                {
                    switch (kmlobject.kmltype)
                    {
                        case KMLtype.stylemap:
                            KMLstylemap stylemap = (KMLstylemap)kmlobject;
                            KMLstyleurl stylemaprefurl = null;
                            // A StyleMap with no pairs yields null.
                            if (stylemap.pairs.Count > 0)
                            {
                                if (stylemap.pairs.Count > 1)
                                {
                                    // Only the first two pairs are looked at: pair 0 is taken when
                                    // its key equals this.stylekey, otherwise pair 1. E.g. with
                                    // pair 0 keyed normal and stylekey normal, pair 0's styleurl
                                    // is followed; with any other stylekey, pair 1's is.
                                    stylemaprefurl = this.stylekey == stylemap.pairs[0].key ? stylemap.pairs[0].styleurl : stylemap.pairs[1].styleurl;
                                }
                                else stylemaprefurl = stylemap.pairs[0].styleurl;
                                // The second lookup resolves the pair's own styleUrl. Only one
                                // level of StyleMap is followed, so a pair pointing at another
                                // StyleMap yields null.
                                KMLObject kmlobject2 = kmlmanager.GetObjectFromId(stylemaprefurl.reference);
                                if (kmlobject2 != null && kmlobject2.kmltype == KMLtype.style) returnstyle = (KMLstyle)kmlobject2;
                            }
                            break;
                        // An id that names a Style directly is returned without consulting
                        // stylekey.
                        case KMLtype.style:
                            returnstyle = (KMLstyle)kmlobject;
                            break;
                    }
                }
            }
            return returnstyle;
        }

        /// <summary>
        /// Looks up an id through the manager and returns it only when it names a Schema. A null
        /// manager, a null id, an unknown id or an object of another type gives null.
        /// </summary>
        public KMLschema get_schema(string styleurl)
        {
            KMLschema returnschema = null;

            if (kmlmanager != null && styleurl!=null)
            {
                KMLObject kmlobject = null;
                kmlobject = kmlmanager.GetObjectFromId(styleurl);
                if (kmlobject != null)
                {
                    switch (kmlobject.kmltype)
                    {
                        // The cast is reached only when kmltype is schema; other types fall out of
                        // the switch to the null return.
                        case KMLtype.schema:
                            return (KMLschema)kmlobject;
                    }
                }
            }
            return returnschema;
        }
    }
}
