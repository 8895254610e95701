/*
 * Parses the HTML-like text of a description element as an XML fragment. When it contains a table,
 * the rows are copied into a DataTable that draw_kml_description_table shows in an
 * extenddatacontrol. Tag lookups try upper case, then lower case, and cells are counted as th plus
 * td descendants. The column count is the largest cell count of any row.
 */
using static KML.KML;
using System;
using System.Xml;
using System.Windows.Forms;
using GISRecorder2;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace KML
{
    public class KMLdescription:KMLObject
    {
        string description = "";
        /// <summary>
        /// Stays null unless the description parses and contains a table element;
        /// draw_kml_description_table passes it on as is.
        /// </summary>
        DataTable dt = null;
        NameTable nt = new NameTable();
        public KMLdescription(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager) : base(parentnode, xnode, kmlmanager)
        {
            description =xnode.InnerText;

            XmlNode parentdesc = xnode.ParentNode;

            XmlNamespaceManager xnsmnger = new XmlNamespaceManager(nt);
            // The fragment's default namespace is set to the description element's own, so
            // unprefixed tags in the text get the same namespace as the surrounding KML.
            xnsmnger.AddNamespace(string.Empty, xnode.NamespaceURI);
            XmlParserContext xpc = new XmlParserContext(null, xnsmnger, null, XmlSpace.None);

            XmlTextReader textReader = new
            XmlTextReader(description, XmlNodeType.Element, xpc);
            // DTDs are ignored, and with no resolver set no external entities are fetched while
            // loading.
            textReader.DtdProcessing = DtdProcessing.Ignore;
            textReader.XmlResolver = null;

            XmlDocument xmldesc = new XmlDocument();
            xmldesc.XmlResolver = null;
            // Parse errors are swallowed; whatever the document holds afterwards decides whether a
            // table is read, and text that is not markup yields no table.
            try
            {
                xmldesc.Load(textReader);
            }
            catch (Exception)
            {
                
            }
            textReader.Close();


            if (xmldesc.HasChildNodes)
            {
                XmlElement xe = xmldesc.DocumentElement;

                if (xe.HasChildNodes)
                {
                    // Only the first table is used, and GetElementsByTagName searches all
                    // descendants, so a table nested anywhere in the fragment counts.
                    XmlNodeList tablist = GetElementsByTagName("table", xe);


                    if (tablist.Count > 0)
                    {
                        XmlElement xe2 = (XmlElement)tablist[0];
                        XmlNodeList rows = GetElementsByTagName("tr", xe2);
                        int maxcol = get_max_columns(rows);
                        populate_datatable(rows,xnode);

                    }
                }

            }

        }

        /// <summary>
        /// Counts th and td descendants together, so cells of a nested table inside a row are
        /// counted too.
        /// </summary>
        private int get_columns(XmlElement xe)
        {
            int tcells = 0;
            string th = "th";
            string td = "td";

            XmlNodeList list1 = GetElementsByTagName(th, xe);
            XmlNodeList list2 = GetElementsByTagName(td, xe);

            tcells = list1.Count + list2.Count;

            return tcells;
        }

        private int get_max_columns(XmlNodeList rows)
        {
            int maxcol=0;
            foreach (XmlElement xe in rows)
            {
                int colcount = get_columns(xe);
                if (colcount > maxcol) maxcol = colcount;
            }
            return maxcol;
        }


        /// <summary>
        /// Tries the upper-case tag first and falls back to lower case only when none are found;
        /// mixed case such as "Table" matches neither.
        /// </summary>
        private XmlNodeList GetElementsByTagName(string name, XmlElement xe)
        {
            XmlNodeList list1 = xe.GetElementsByTagName(name.ToUpper());

            if (list1.Count == 0)
            {
                list1 = xe.GetElementsByTagName(name.ToLower());
             }
            return list1;
        }


        private void populate_datatable(XmlNodeList rows, XmlNode xnode)
        {
            // E.g. rows with 2, 3 and 3 cells give three columns named Name, Value 2 and Value 3,
            // and the first row is then dropped.
            int maxcol = get_max_columns(rows);
            dt = new DataTable("Description");
            for (int i = 0; i < maxcol; i++)
            {
                DataColumn dtcol = null;

                if (i == 0)
                {
                    dtcol = new DataColumn("Name", System.Type.GetType("System.String"));
                    dt.Columns.Add(dtcol);
                }
                else
                {
                    int val = i + 1;
                    string cname = "Value " + val.ToString();
                    dtcol = new DataColumn(cname, System.Type.GetType("System.String"));
                    dt.Columns.Add(dtcol);
                }

            }
          
            string th = "th";
            string td = "td";

            foreach (XmlElement xe in rows)
            {
             
                int colcount = get_columns(xe);
                // Rows with fewer cells than the widest row are skipped rather than padded.
                if (colcount == maxcol)
                {
                    DataRow dr = dt.NewRow();
                    int k = 0;

                    XmlNodeList thnodes= GetElementsByTagName(th, xe);
                    XmlNodeList tdnodes= GetElementsByTagName(td, xe);

                    // All th texts are written before all td texts, so cell order follows tag
                    // kind, not document order.
                    foreach (XmlElement xe2 in thnodes)
                    {
                        dr[k++] = xe2.InnerText;
                    }
                    foreach (XmlElement xe2 in tdnodes)
                    {
                        dr[k++] = xe2.InnerText;
                    }
                    dt.Rows.Add(dr);
                }
            }

        }
        public void draw_kml_description_table(Control maincontrol,Graphics g, KMLplacemark placemark, Rectangle tilerect, int zoomlevel, EarthCoordinate ecoord)
        {

            // A new control is made on each call, filled straight from dt.
            extenddatacontrol edc = new extenddatacontrol(maincontrol);
            edc.populate_table_direct(dt);

            // The connector starts from the placemark's screen position, shortened through
            // global.ShortenDistance with 12, and runs towards the point given by the control's
            // width and height. The arrow head is painted between those two points.
            Point drawstart = GISRecorder2.TileProgram.ScreenPixelPos(tilerect, ecoord, zoomlevel);
            Point drawend = new Point(edc.Size.Width, edc.Size.Height);

            float fw = 4.0f;
            Pen p = new Pen(Color.Black, fw);
            Point lineend = global.ShortenDistance(drawend, drawstart, 12);
            g.DrawLine(p, lineend.X, lineend.Y, drawend.X, drawend.Y);
            Pen p2 = new Pen(Color.White, fw);
            p2.DashStyle = DashStyle.Dash;
            Brush b = new SolidBrush(Color.White);
            p = new Pen(Color.Black, 2.0f);
            global.PaintArrowHead(g, drawend, drawstart, b, p);

        }

    }
}
