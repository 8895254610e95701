/*
 * Parses a Schema's SimpleField element into a field name, a value type and a display name. The
 * display name is cut out of the element's inner text by get_display_name.
 */
using static KML.KML;
using System;
using System.Xml;
using GISRecorder2;

namespace KML
{
    //example:
    //   <SimpleField type="string">
    //     <displayName id="dispID">Name</displayName>
    //   </SimpleField>

    //see above in KMLschema.cs for use of schema, schemadata, simpledata and simplefields
    public class KMLsimplefield : KMLObject
    {
        public string name = "";
        public KMLsimplefieldtype ftype = KMLsimplefieldtype.unknown;
        public string displayname = "";
        public KMLsimplefield(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager)
            : base(parentnode, xnode, kmlmanager)
        {
            AddAttributes(xnode);
            // Name and type are read when at least one attribute exists; otherwise both keep
            // their defaults.
            if (atribs != null && atribs.values.Count > 0)
            {
                for (int i = 0; i < atribs.names.Count; i++)
                {
                    // Attributes are scanned by name, so their order does not matter, and other
                    // attribute names are ignored.
                    if (atribs.names[i] == "name")
                    {
                        name = atribs.values[i];
                    }
                    else if (atribs.names[i] == "type")
                    {
                        // Type names are matched exactly and case-sensitively; anything else, such
                        // as "Int" or "date", leaves ftype unknown.
                        switch (atribs.values[i])
                        {
                            case "string":
                                ftype = KMLsimplefieldtype.kmlstring;
                                break;
                            case "int":
                                ftype = KMLsimplefieldtype.kmlint;
                                break;
                            case "uint":
                                ftype = KMLsimplefieldtype.kmluint;
                                break;
                            case "short":
                                ftype = KMLsimplefieldtype.kmlshort;
                                break;
                            case "ushort":
                                ftype = KMLsimplefieldtype.kmlushort;
                                break;
                            case "float":
                                ftype = KMLsimplefieldtype.kmlfloat;
                                break;
                            case "double":
                                ftype = KMLsimplefieldtype.kmldouble;
                                break;
                            case "bool":
                                ftype = KMLsimplefieldtype.kmlbool;
                                break;
                            default:
                                break;

                        }
                    }
                }
            }
            // InnerText joins the text of all descendants without their tags.
            displayname = get_display_name(xnode.InnerText);



        }
        public string get_display_name(string innertext)
        {
            // Returns the text between the first '>' and the last '<'. For "<b>Name</b>" the first
            // '>' is at index 2 and the last '<' at index 7, so length is 4 and Substring(3, 4)
            // gives "Name". Text lacking either character, such as plain "Name", is returned
            // whole.
            string s = "";
            int fi = innertext.IndexOf('>');
            int li = innertext.LastIndexOf('<');
            if (fi < 0 || li < 0) return innertext;
            int length = li - fi - 1;
            s = innertext.Substring(fi + 1, length);
            return  s  ;

        }


    }
}
