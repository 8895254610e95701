/*
 * Loads a KML XML document into a tree of KMLObject wrappers and keeps the XmlDocument and that
 * tree in step when placemarks are created, restyled or removed. It writes the document back out
 * as KML, KMZ, zipped shapefiles or zipped CSV. Load_In_KMLfile or New_kmlfile must run first,
 * because most other methods use kmldoc and rootnode. Drawing, mean-coordinate and search calls
 * walk rootnode.nodes and dispatch to each object's virtual overrides, and search results come
 * back as distance records sorted nearest first. Coordinate corrections are applied both to each
 * object's node list and to the text of every coordinates element, and much shared state lives in
 * the static global class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using GISRecorder2;
using Ionic.Zip;
using GISRecorderMobile;

namespace KML
{
    /// <summary>
    /// Holds one loaded or newly built KML document (kmldoc), its wrapper tree (rootnode), the
    /// KMLObjectManager shared by every node, label display settings and a list of extra map
    /// markers.
    /// </summary>
    public class KML
    {
        /// <summary>
        /// Stores XML attributes as two parallel lists in which index i pairs names[i] with
        /// values[i].
        /// </summary>
        public class attribs
        {
            public List<string> names = new List<string>();
            public List<string> values = new List<string>();
            public attribs()
            {
            }
            /// <summary>
            /// IndexOf finds only the first matching name, so with duplicate names the earlier
            /// value wins. A missing name, or an index with no paired value, gives an empty string
            /// rather than null.
            /// </summary>
            public string attribvalue(string name)
            {
               int i = names.IndexOf(name);
               if (i >= 0 && i < values.Count)
               {
                    return values[i];
               }
               else
                   return "";
            }
        }
        /// <summary>
        /// Base node of the wrapper tree. tag points back to the XmlNode it mirrors, and nodes
        /// holds the child wrappers. The virtual geometry, drawing and search members are no-ops or
        /// empty results here.
        /// </summary>
        public class nodeobject
        {
            public string id = "";    
            public nodeobject parentnode = null;
            public string nodename = "";
            public string value = "";
            /// <summary>
            /// Stays null until AddAttributes finds at least one attribute.
            /// </summary>
            public attribs atribs = null;
            public XmlNode tag = null;
            //position in kmlobject
            public List<nodeobject> nodes = new List<nodeobject>();
            /// <summary>
            /// The same manager instance is passed down to every node built from one document.
            /// </summary>
            public KMLObjectManager kmlmanager = null;
            public bool draw_inhibit = false;
            /// <summary>
            /// When set, check_for_inversion swaps colours for their inverse before painting.
            /// </summary>
            public bool paint_invert = false;
            public nodeobject(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager)
            {
                this.parentnode = parentnode;
                this.tag = xnode;
                this.kmlmanager = kmlmanager;
            }
            /// <summary>
            /// Returns false and leaves atribs untouched when the node is null or has no
            /// attributes. Otherwise it replaces atribs with a fresh set, so calling it twice does
            /// not duplicate entries.
            /// </summary>
            public bool AddAttributes(XmlNode node)
            {
                if (node == null)
                    return false;
                if (node.Attributes == null)
                    return false;
                if (node.Attributes.Count == 0)
                    return false;
                atribs = new attribs();
                foreach (XmlAttribute v in node.Attributes)
                {
                    if (v != null)
                    {
                        atribs.names.Add(v.Name);
                        atribs.values.Add(v.Value);
                    }
                }
                return true;
            }
            /// <summary>
            /// Delegates to atribs, so it needs AddAttributes to have succeeded on this node first.
            /// </summary>
            public string attribvalue(string name)
            {
                return atribs.attribvalue(name);
            }
            /// <summary>
            /// Callers pass running sums and afterwards divide coord by values. The base adds
            /// nothing, so values stays at zero for a plain node.
            /// </summary>
            public virtual void summed_mean(ref EarthCoordinate coord, ref int values, ref rboxrec bound)
            {
            }
            public virtual List<EarthCoordinate> get_nodes()
            {
                List<EarthCoordinate> v = new List<EarthCoordinate>();
                return v;
            }
            public virtual void draw_kml_stuff(Graphics g, Rectangle tilerect, int zoomlevel)
            {
            }
            public virtual void draw_kml_tables(Control maincontrol, Graphics g, Rectangle tilerect, int zoomlevel)
            {
            }
            /// <summary>
            /// Clamping values to 1 means a node with no coordinates returns coord unchanged
            /// instead of dividing by zero. With latitude sums of 90 over 3 values, coord.lat
            /// becomes 30.
            /// </summary>
            public void mean_earth_coordinate(ref EarthCoordinate coord, ref rboxrec bound)
            {
                int values = 0;
                summed_mean(ref coord, ref values, ref bound);
                if (values <= 0)
                    values = 1;
                coord.lat /= values;
                coord.lon /= values;
                coord.alt /= values;
            }
            public virtual List<List<GISRecorder2.coord>> get_shape_geometry()
            {
                return null;
            }
            /// <summary>
            /// Draws a marker at the mean position of this node's coordinates and returns false,
            /// drawing nothing, when there are none. marker_number 0 and 1 choose between two icon
            /// files, and 2 paints a 3 by 3 blue square centred on the point and returns without
            /// any icon.
            /// </summary>
            public bool place_marker(Graphics g, int marker_number, string DBname)
            {
                EarthCoordinate ecoord = new EarthCoordinate(0, 0, 0);
                rboxrec bound = new rboxrec();
                int values = 0;
                summed_mean(ref ecoord, ref values, ref bound);
                if (values <= 0)
                    return false;
                ecoord.lat /= values;
                ecoord.lon /= values;
                ecoord.alt /= values;
                Point pt = TileProgram.ScreenPixelPos(ecoord);
                string rgs_icon = "redsqr.ico";
                string rms_icon = "markgr.ico";
                string filepath = "";
                string imagedir = GISRecorder2.global.ImageDir();
                rgs_icon = imagedir + "\\" + rgs_icon;
                rms_icon = imagedir + "\\" + rms_icon;
                switch (marker_number)
                {
                    case 0:
                        filepath = rgs_icon;
                        break;
                    case 1:
                        filepath = rms_icon;
                        break;
                    case 2:

                        Color col = Color.Blue;
                        Brush brush = new SolidBrush(col);
                        g.FillRectangle(brush, pt.X - 1, pt.Y - 1, 3, 3);
                        return true;
                }
                // An icon named for DBname overrides the choice made by marker_number, but only
                // when that file exists in the image directory.
                string ResourceName = ColourClass.GetIconName(DBname);
                if (ResourceName != null)
                    if (ResourceName.Length > 0)
                        if (File.Exists(imagedir + "\\" + ResourceName))
                        {
                            filepath = imagedir + "\\" + ResourceName;
                        }
                using (FileStream sourceStream = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (Icon icon = new Icon(sourceStream))
                {
                    int w = icon.Width, h = icon.Height;
                    // Shifting left by 14 pixels and up by the icon height puts the icon's bottom
                    // edge on the point.
                    int x = pt.X - 14;
                    int y = pt.Y - h;
                    g.DrawIcon(icon, x, y);
                }
                return true;
            }
            /// <summary>
            /// The default just recurses into the children. The foreach casts each child to
            /// KMLObject, so every entry in nodes must be one.
            /// </summary>
            public virtual void objects_within_search_radius(ref System.Collections.ArrayList dcclist, double arcdistance, EarthCoordinate etarget)
            {
                foreach (KMLObject ko in nodes)
                {
                    ko.objects_within_search_radius(ref dcclist, arcdistance, etarget);
                }
            }
            public virtual void coords_within_search_radius(ref System.Collections.ArrayList dcclist, double arcdistance, EarthCoordinate etarget)
            {
                foreach (KMLObject ko in nodes)
                {
                    ko.coords_within_search_radius(ref dcclist, arcdistance, etarget);
                }
            }
            public virtual bool create_child_xmlnodes()
            {
                return false;
            }
            /// <summary>
            /// Subclasses pass each paint colour through here so that paint_invert takes effect in
            /// one place.
            /// </summary>
            protected Color check_for_inversion(Color col)
            {
                if (paint_invert)
                    col = GISRecorder2.global.invert_color(col);
                return col;
            }
        }
        public string kmlfile = "";
        public bool visible = true;
        public string fieldname = "";
        public string maxscale = "";
        public double angle = 0;
        public Color fontcolor = Color.Black;
        public string font = "";
        public double fontsize = 1;
        /// <summary>
        /// NoWrap and NoClip keep each label on one line and let it draw past its layout rectangle.
        /// </summary>
        public StringFormat format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
        public string rtl = "";
        public bool bold = false;
        public bool italic = false;
        public bool underline = false;
        /// <summary>
        /// Replaced by New_kmlfile, so every node built after that call shares the new manager.
        /// </summary>
        public KMLObjectManager kmlmanager = new KMLObjectManager();
        public KMLObject rootnode = null;
        public XmlDocument kmldoc = null;
        public int currentrow = -1;
        public bool undraw = false;
        private void determinemaxscale(string maxscale)
        {
        }
        public bool populate(List<string> names, List<string> values)
        {
            return true;
        }
        public Font GetFont()
        {
            float fsize = (float)fontsize;
            FontFamily family = new FontFamily(font);
            if (family == null)
                return null;
            Font newfont = null;
            // The style flags are combined with OR, so bold and italic together give Bold |
            // Italic.
            FontStyle fontstyle = FontStyle.Regular;
            if (bold)
                fontstyle |= FontStyle.Bold;
            if (underline)
                fontstyle |= FontStyle.Underline;
            if (italic)
                fontstyle |= FontStyle.Italic;
            if (fsize == 0)
                return null;
            return newfont;
        }
        /// <summary>
        /// Element name under the kml root that New_kmlfile creates and Create_new_placemark
        /// appends into.
        /// </summary>
        private string document = "Document";
        /// <summary>
        /// Depth-first build of the wrapper tree. Each XML child is wrapped, upgraded to its
        /// specific subclass by GetProperKMLObject, registered in both manager tables, filled
        /// recursively and only then appended to its parent. A child typed as document ends the
        /// loop with return, so that child and any later siblings at this level are not added here.
        /// </summary>
        private void fillnode(XmlNode xmlnode, KMLObject parentnode)
        {
            if (parentnode == null)
                return;
            parentnode.AddAttributes(xmlnode);
            if (xmlnode.HasChildNodes)
            {
                foreach (XmlNode node in xmlnode.ChildNodes)
                {
                    // Create a proper KMLObject as a child node (to be the parent node)
                    KMLObject parent1 = new KMLObject(parentnode, node, this.kmlmanager);
                    // The generic wrapper only serves to call GetProperKMLObject, and its result
                    // replaces it.
                    parent1 = parent1.GetProperKMLObject(parentnode, node, this.kmlmanager);
                    if (parent1.kmltype == KMLtype.document)
                        return;
                    this.kmlmanager.Addnodehash(node, parent1);
                    this.kmlmanager.Addobjecthash(node, parent1);
                    parent1.nodename = node.Name;
                    parent1.value = node.Value;
                    fillnode(node, parent1);
                    parentnode.nodes.Add(parent1);
                }
            }
        }
        /// <summary>
        /// XmlNode.RemoveChild throws when the node is not a direct child. The catch then searches
        /// the subtree depth first and stops at the first successful removal, returning false if
        /// none succeeds.
        /// </summary>
        public bool removechildnode(System.Xml.XmlNode node, System.Xml.XmlNode somechildnode)
        {
            try
            {
                node.RemoveChild(somechildnode);
            }
            catch
            {
                foreach (System.Xml.XmlNode chnode in node.ChildNodes)
                {
                    if (removechildnode(chnode, somechildnode))
                        return true;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// The XML node is removed first. Only on success is the wrapper taken out of
        /// rootnode.nodes and the map redrawn, so a wrapper below the top level is not removed from
        /// the tree by this call.
        /// </summary>
        public bool removenode(KMLObject ko)
        {
            if (kmldoc == null)
                return false;
            if (!removechildnode(kmldoc, ko.tag))
                                    return false;
                                rootnode.nodes.Remove(ko);
                                global.mainform.update_map_without_generation();
                                return true;
        }
        /// <summary>
        /// Targets the last top-level wrapper. If that entry is not a KMLObject the cast fails and
        /// false is returned.
        /// </summary>
        public bool removelastnode()
        {
            KMLObject ko = null;
            if (kmldoc == null)
                return false;
            if (rootnode.nodes.Count == 0)
                return false;
            try
            {
                ko = (KMLObject)rootnode.nodes[rootnode.nodes.Count - 1];
            }
            catch
            {
                return false;
            }
            if (ko == null)
                return false;
            return removenode(ko);
        }
        public bool Append_In_KMLfile(string kmlfile)
        {
            string tempfile = Path.GetTempFileName();
            // Save_In_KMLfile also sets kmlfile to this temp path.
            if (!Save_In_KMLfile(tempfile))
                return false;
            List<string> KMLdata1 = global.ReadTextListFromFile(tempfile);
            List<string> KMLdata2 = global.ReadTextListFromFile(kmlfile);
            List<string> KMLout = new List<string>();
            string s1 = KMLdata1[KMLdata1.Count - 1];
            string s2 = KMLdata1[KMLdata1.Count - 2];
            for (int i = 0; i < KMLdata1.Count - 2; i++)
            {
                KMLout.Add(KMLdata1[i]);
            }
            for (int i = 3; i < KMLdata2.Count - 2; i++)
            {
                KMLout.Add(KMLdata2[i]);
            }
            KMLout.Add(s2);
            KMLout.Add(s1);
            // GetTempFileName has already created the file, so it is deleted before the merged
            // lines are written to the same name.
            File.Delete(tempfile);
            global.WriteTextListToFile(tempfile, KMLout);
            // The merged result is loaded into a new instance stored in global.kml, not into this
            // object.
            global.kml = new KML();
            global.kml.Load_In_KMLfile(tempfile);
            File.Delete(tempfile);
            return true;
        }
        public bool Load_In_KMLfile(string kmlfile)
        {
            kmldoc = new XmlDocument();
            // A null resolver stops the loader from resolving any external resources that the
            // document references.
            kmldoc.XmlResolver = null;
            // When the file does not exist the method still returns true, leaving an empty kmldoc
            // and the previous rootnode.
            if (File.Exists(kmlfile))
            {
                kmldoc.Load(kmlfile); // Load the XML document from the specified file or Url.
                this.kmlfile = kmlfile;
                rootnode = new KMLObject(null, kmldoc, this.kmlmanager);
                rootnode = rootnode.GetProperKMLObject(null, kmldoc, this.kmlmanager);
                XmlElement root = kmldoc.DocumentElement;
                if (root.HasChildNodes)
                {
                    // If a child of root is typed as document, this call stops there, and the loop
                    // below then fills that element's children straight into rootnode.
                    this.fillnode(root, rootnode);
                    XmlNodeList livenodes = root.ChildNodes; // Get the children nodes
                    foreach (XmlNode childnode in livenodes)
                    {
                        this.fillnode(childnode, rootnode);
                    }
                }
                // Records the top-level object count right after loading.
                global.nodes_start_of_changes = rootnode.nodes.Count;
                global.save_coordinates_to_text_file();
                global.measurelist.load_measurements(kmlfile);
            }
            return true;
        }
        /// <summary>
        /// kmlfile is updated only when both the XML save and the measurement save succeed. Any
        /// exception is reported in a message box and gives false.
        /// </summary>
        public bool Save_In_KMLfile(string kmlfile)
        {
            if (kmldoc == null)
                return false;
            try
            {
                MessageBoxCustom msbx = new MessageBoxCustom(" Saving ", "save.png");
                msbx.ShowMessageBox();
                kmldoc.Save(kmlfile);
                global.measurelist.save_measurements(kmlfile);
                msbx.CloseMessageBox();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Attempting to save file: " + kmlfile + " caused an Exception error: " + ex.Message);
                return false;
            }
            this.kmlfile = kmlfile;
            return true;
        }
        /// <summary>
        /// The existence check uses the kmlfile field, while the archive holds the kmlfilename
        /// argument at its root. Every .jpg in the application's Photos folder is added under a
        /// Photos folder in the archive.
        /// </summary>
        public bool Save_In_KMZfile(string kmlfilename, string kmzfilename)
        {
            if (!File.Exists(kmlfile))
                return false;
            string basedir = global.AppDir();
            DirectoryInfo infodir = new DirectoryInfo(basedir);
            try
            {
                // Creating the folder first keeps Directory.GetFiles from throwing when it is
                // missing. An existing folder, or any error here, is ignored.
                infodir.CreateSubdirectory("Photos");
            }
            catch
            {
            }
            string rms_kmzfilename = kmzfilename;
            string sourcedirname = basedir + "\\Photos\\";
            try
            {
                using (ZipFile file = new ZipFile())
                {
                    string exe_path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
                    string tmp_filepath = kmlfilename;
                    ZipEntry rms_ZipEntry = file.AddFile(tmp_filepath, "");
                    string[] files = Directory.GetFiles(sourcedirname, "*.jpg");
                    foreach (string tmp_filepath2 in files)
                    {
                        if (tmp_filepath2 != null)
                        {
                            ZipEntry rms_ZipEntry2 = file.AddFile(tmp_filepath2, @"Photos\");
                        }
                    }
                    file.Save(rms_kmzfilename);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true whatever happens, because the helper reports its own failures in message
        /// boxes.
        /// </summary>
        public bool Save_In_SHZfile(string shzfile)
        {
            KML_save_all_data_to_shapefile(shzfile);
            return true;
        }
        public bool Save_In_CSVfile(string shzfile)
        {
            KML_save_all_data_to_CSVfile(shzfile);
            return true;
        }

        /// <summary>
        /// Needs the document element to be named kml with a Document child. An empty Placemark
        /// element is appended to that child, and its wrapper is added to rootnode.nodes.
        /// </summary>
        public KMLplacemark Create_new_placemark()
        {
            XmlNode root = kmldoc.DocumentElement;
            if (root.Name != "kml")
                return null;
            XmlNode node2 = global.find_first_child_node(root, document);
            if (node2 == null)
                return null;
            XmlNode node1 = kmldoc.CreateElement("Placemark");
            node2.AppendChild(node1);
            KMLplacemark mark = new KMLplacemark(rootnode, node1, this.kmlmanager);
            if (mark == null)
                return null;
            rootnode.nodes.Add(mark);
            return mark;
        }
        /// <summary>
        /// Updates the in-memory colour and then rewrites the color, fill and outline children of
        /// the PolyStyle element. Each rewritten child is appended anew, so it moves to the end of
        /// the element. A child that does not exist is not created.
        /// </summary>
        public bool alter_polystyle(KMLplacemark mark, Color areacol, bool areafill, bool hasoutline)
        {
            if (mark.localstyle == null)
                return false;
            XmlDocument xmlDocument = mark.tag.OwnerDocument;
            string rms_colourcode = "";
            KMLstyle style = mark.localstyle;
            KMLpolystyle polystyle = style.polystyle;
            if (polystyle == null)
                return false;
            polystyle.col = areacol;
            foreach (object obj in polystyle.tag.ChildNodes)
            {
                XmlNode node1 = (XmlNode)obj;
                // The break right after RemoveChild stops the enumeration of ChildNodes once it
                // has been changed.
                if (node1.Name == "color")
                {
                    polystyle.tag.RemoveChild(node1);
                    rms_colourcode = global.To_kml_color(areacol, true);
                    XmlNode tmpnode;
                    tmpnode = xmlDocument.CreateElement("color");
                    tmpnode.AppendChild(xmlDocument.CreateTextNode(rms_colourcode));
                    polystyle.tag.AppendChild(tmpnode);
                    break;
                } 
            }
            foreach (object obj in polystyle.tag.ChildNodes)
            {
                XmlNode node1 = (XmlNode)obj;
                if (node1.Name == "fill")
                {
                    polystyle.tag.RemoveChild(node1);
                    XmlNode tmpnode;
                    tmpnode = xmlDocument.CreateElement("fill");
                    // KML encodes these booleans as the text 1 or 0.
                    tmpnode.AppendChild(xmlDocument.CreateTextNode(areafill ? "1" : "0"));
                    polystyle.tag.AppendChild(tmpnode);
                    break;
                }
            }
            foreach (object obj in polystyle.tag.ChildNodes)
            {
                XmlNode node1 = (XmlNode)obj;
                if (node1.Name == "outline")
                {
                    polystyle.tag.RemoveChild(node1);
                    XmlNode tmpnode;
                    tmpnode = xmlDocument.CreateElement("outline");
                    tmpnode.AppendChild(xmlDocument.CreateTextNode(hasoutline ? "1" : "0"));
                    polystyle.tag.AppendChild(tmpnode);
                    break;
                }
            }
            return true;
        }
        /// <summary>
        /// Same replace-and-append scheme as alter_polystyle, applied to the color and width
        /// children of the LineStyle element.
        /// </summary>
        public bool alter_linestyle(KMLplacemark mark, Color linecol, double width)
        {
            if (mark.localstyle == null)
                return false;
            XmlDocument xmlDocument = mark.tag.OwnerDocument;
            string rms_colourcode = "";
            KMLstyle style = mark.localstyle;
            KMLlinestyle linestyle = style.linestyle;
            linestyle.col = linecol;
            linestyle.width = width;

            foreach (object obj in linestyle.tag.ChildNodes)
            {
                XmlNode node1 = (XmlNode)obj;
                if (node1.Name == "color")
                {
                    linestyle.tag.RemoveChild(node1);
                    rms_colourcode = global.To_kml_color(linecol, false);
                    XmlNode newnode;
                    newnode = xmlDocument.CreateElement("color");
                    newnode.AppendChild(xmlDocument.CreateTextNode(rms_colourcode));
                    linestyle.tag.AppendChild(newnode);
                    break;
                }
            }
            foreach (object obj in linestyle.tag.ChildNodes)
            {
                XmlNode node1 = (XmlNode)obj;
                if (node1.Name == "width")
                {
                    linestyle.tag.RemoveChild(node1);
                    XmlNode newnode;
                    newnode = xmlDocument.CreateElement("width");
                    // Formatted with two decimals using global.format, so 2.5 is written as 2.50.
                    rms_colourcode = width.ToString("F2", global.format);
                    newnode.AppendChild(xmlDocument.CreateTextNode(rms_colourcode));
                    linestyle.tag.AppendChild(newnode);
                    break;
                }
            }
            return true;
        }
        /// <summary>
        /// Applies both style changes with fill and outline switched on.
        /// </summary>
        public bool alter_draw_attributes_in_Placemark(KMLplacemark mark, Color areacol, Color linecol, double linewidth)
        {
            alter_polystyle(mark, areacol, true, true);
            alter_linestyle(mark, linecol, linewidth);
            return false;
        }
        /// <summary>
        /// Builds an empty document holding an XML declaration, a kml root with its xmlns attribute
        /// and an empty Document element. It then resets the manager, the wrapper tree, the change
        /// baseline and the marker list.
        /// </summary>
        public bool New_kmlfile()
        {
            kmldoc = new XmlDocument();
            XmlNode root, root1;
            XmlNode xnode = kmldoc.CreateXmlDeclaration("1.0", "UTF-8", null);
            kmldoc.AppendChild(xnode);
            root1 = kmldoc.CreateElement("kml"); //replace "root" with whatever you want your base node to be
            XmlAttribute tempattrib = kmldoc.CreateAttribute("xmlns");
            tempattrib.Value = @"http://earth.google.com/kml/2.2";
            root1.Attributes.Append(tempattrib);
            kmldoc.AppendChild(root1);
            root = kmldoc.CreateElement(document);
            root1.AppendChild(root);
            this.kmlmanager = new KMLObjectManager();
            rootnode = new KMLObject(null, kmldoc, this.kmlmanager);
            rootnode = rootnode.GetProperKMLObject(null, kmldoc, this.kmlmanager);
            global.nodes_start_of_changes = rootnode.nodes.Count;
            markers.Clear();
            return true;
        }

        //      Obtain the weighted mean of all coordinates in the document. 
        public void summed_mean(ref EarthCoordinate coord, ref int values, ref rboxrec bound)
        {
            if (rootnode != null)
            {
                foreach (KMLObject ko in rootnode.nodes)
                {
                    ko.summed_mean(ref coord, ref values, ref bound);
                }
            }
        }
        /// <summary>
        /// Divides the summed coordinates by their count, with zero treated as 1. Longitude sums of
        /// -12 over 4 values give -3.
        /// </summary>
        public void mean(ref EarthCoordinate coord, ref rboxrec bound)
        {
            int values = 0;

            summed_mean(ref coord, ref values, ref bound);
            if (values <= 0)
                values = 1;
            coord.lat /= values;
            coord.lon /= values;
            coord.alt /= values;
        }
        //******************************************************************************************************
        //      Draws the shapes allocated in a kml file

        public double mscale = 1000000;

        //******************************************************************************************************
        //      Draws the marker in the map that are part of this document. 
        public Color marker_color = Color.Orange;
        /// <summary>
        /// Extra positions drawn with a pin icon on top of the document's own objects.
        /// </summary>
        public List<EarthCoordinate> markers = new List<EarthCoordinate>();
        /// <summary>
        /// Markers are drawn after the objects so that they appear on top.
        /// </summary>
        public void draw_kml_stuff(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            foreach (KMLObject rms_KMLObject in rootnode.nodes)
            {
                rms_KMLObject.draw_kml_stuff(g, tilerect, zoomlevel);
            }
            draw_markers(g, tilerect, zoomlevel);
        }
        public void draw_markers(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            foreach (EarthCoordinate ecoord in markers)
            {
                draw_marker(g, tilerect, zoomlevel, ecoord);
            }
        }

        /// <summary>
        /// Loads the pin icon from the image directory on every call. It puts a blue dot on
        /// global.mapbox_bitmap at the pixel, then draws the icon 10 pixels left with its bottom
        /// edge on the point.
        /// </summary>
        public void draw_marker(Graphics g, Rectangle tilerect, int zoomlevel, EarthCoordinate ecoord)
        {
            string imagedir = GISRecorder2.global.ImageDir();
            string wmsfile = imagedir + "\\pinwht.ico";
            FileStream sourceStream = new FileStream(wmsfile, FileMode.Open, FileAccess.Read, FileShare.Read);
            Icon icon = new Icon(sourceStream);
            sourceStream.Close();
            int w = icon.Width;
            int h = icon.Height;
            Point pt = TileProgram.ScreenPixelPos(tilerect, ecoord, zoomlevel);
            point.Bluedot(global.mapbox_bitmap, pt.X, pt.Y); 
            int x = pt.X - 10;
            int y = pt.Y - h;
            g.DrawIcon(icon, x, y);
            icon.Dispose();
        }
        /// <summary>
        /// Runs the correction over each top-level object's node list, then over the parsed text of
        /// every coordinates element, writing the corrected text back. The change log is written
        /// before and after the first pass, and consolidate runs at the end.
        /// </summary>
        public bool correct_nodes_in_measurement_database(corrections_integrate ci)
        {
            global.measurelist.log_changes_to_base_coordinates();
            foreach (KMLObject rms_KMLObject in rootnode.nodes) // which is returned with the top node document
            {
                List<EarthCoordinate> latlist = rms_KMLObject.get_nodes();
                ci.correct_current_measurement_dataset(latlist, true);
            }
            global.measurelist.log_changes_to_base_coordinates();
            XmlNodeList coordsnodes = kmldoc.GetElementsByTagName("coordinates");
            List<EarthCoordinate> latlist1;
            foreach (XmlNode node in coordsnodes)
            {
                latlist1 = global.convert_string_into_coordinates(node.InnerText);
                ci.correct_current_measurement_dataset(latlist1, false);
                node.InnerText = global.convert_coordinates_into_string(latlist1);
            }
            global.measurelist.consolidate();
            return true;
        }
        /// <summary>
        /// First corrects each object's node list, then clears global.correction_differences, then
        /// corrects and rewrites every coordinates element's text, and finally runs the measurement
        /// pass. The closing message reports ci's counters, and the form is invalidated only when
        /// at least one coordinate changed.
        /// </summary>
        public bool correct_nodes_in_database(corrections_integrate ci)
        {
            Cursor.Current = Cursors.WaitCursor;
            foreach (KMLObject rms_KMLObject in rootnode.nodes) // which is returned with the top node document
            {
                List<EarthCoordinate> latlist = rms_KMLObject.get_nodes();
                ci.correct_current_dataset(latlist, false);
            }
            global.correction_differences.Clear();
            XmlNodeList coordsnodes = kmldoc.GetElementsByTagName("coordinates");
            List<EarthCoordinate> latlist1;
            foreach (XmlNode node in coordsnodes)
            {
                latlist1 = global.convert_string_into_coordinates(node.InnerText);
                ci.correct_current_dataset(latlist1, true);
                node.InnerText = global.convert_coordinates_into_string(latlist1);
            }
            correct_nodes_in_measurement_database(ci);
            Cursor.Current = Cursors.Default;
            MessageBox.Show("Corrections completed. Total coordinates detected: " + ci.Total_epochs.ToString() + " Coordinates corrected: " + ci.Corrected_epochs.ToString());
            if(ci.Corrected_epochs > 0)
            {
                global.mainform.Invalidate();
            }
            return true;
        }

        public double nearest_distance_squared(EarthCoordinate target)
        {
            rboxrec bound = new rboxrec();
            int values = 0;
            EarthCoordinate ecoordref = new EarthCoordinate(0, 0, 0);
            // Starting from a zero coordinate and an empty box, mean yields both the document's
            // mean position and its bounding box in one pass.
            mean(ref ecoordref, ref bound);
            double vsq = 0;
            // A target inside the bounding box counts as distance zero. Otherwise the squared
            // distance to the mean is used.
            if (global.inside_box(bound, target))
                return vsq;
            vsq = global.distancesq(target, ecoordref);
            return vsq;
        }

        /// <summary>
        /// Converts the clicked pixel to an earth position and the pixel search radius to a
        /// longitude span. That span is squared so that children can compare it with squared
        /// distances without square roots. Each child adds DistanceNodeClass records, which are
        /// sorted nearest first and unwrapped into nodes.
        /// </summary>
        public List<nodeobject> objects_within_search_radius(Point searchscreenpoint)
        {
            List<nodeobject> searchobjects = new List<nodeobject>();
            EarthCoordinate etarget = TileProgram.EarthPos(global.tilerect, searchscreenpoint, global.zoomlevel);
            double arcdistance = TileProgram.longitude_difference(global.tilerect, global.searchradius, global.zoomlevel);
            double arcdistancesq = global.sqr(arcdistance);
            System.Collections.ArrayList dcclist = new System.Collections.ArrayList();
            foreach (KMLObject node in rootnode.nodes)
            {
                node.objects_within_search_radius(ref dcclist, arcdistancesq, etarget);
            }
            System.Collections.IComparer distancenodecomparer = new IncreasingDistanceNodeClass();
            dcclist.Sort(distancenodecomparer);
            foreach(DistanceNodeClass dnc in dcclist)
            {
                searchobjects.Add(dnc.node);
            }
            return searchobjects;
        }

        /// <summary>
        /// Collects nearby coordinates the same way, then adds candidates from
        /// global.construct_group (given the screen point) and from global.konstructs when it has
        /// intersections (given the earth target and the raw search radius). Every record must be a
        /// DistanceCoordClass for the final loop.
        /// </summary>
        public List<EarthCoordinate> coords_within_search_radius(Point searchscreenpoint)
        {
            List<EarthCoordinate> searchcoords = new List<EarthCoordinate>();
            EarthCoordinate etarget = TileProgram.EarthPos(global.tilerect, searchscreenpoint, global.zoomlevel);
            double arcdistance = TileProgram.longitude_difference(global.tilerect, global.searchradius, global.zoomlevel);
            double arcdistancesq = global.sqr(arcdistance);
            System.Collections.ArrayList dcclist = new System.Collections.ArrayList();
            foreach (KMLObject node in rootnode.nodes)
            {
                node.coords_within_search_radius(ref dcclist, arcdistancesq, etarget);
            }
            if (global.construct_group != null)
            {
                System.Collections.ArrayList dcclist1 = global.construct_group.coords_within_search_radius(searchscreenpoint);
                dcclist.AddRange(dcclist1);
            }
            if (global.konstructs != null)
                if (global.konstructs.intersections.Count > 0)
                {
                    System.Collections.ArrayList dcclist1 = global.konstructs.coords_within_search_radius(etarget, global.searchradius);
                    dcclist.AddRange(dcclist1);
                }

            System.Collections.IComparer distanceclasscomparer = new IncreasingDistanceCoordClass();
            dcclist.Sort(distanceclasscomparer);
            foreach (DistanceCoordClass dcc in dcclist)
            {
                searchcoords.Add(dcc.ecoord);
            }
            return searchcoords;
        }

        /// <summary>
        /// Only the nearest object is considered. If it is not a KMLplacemark the cast throws and
        /// null is returned, even when a farther object is a placemark.
        /// </summary>
        public KMLplacemark Find_KMLplacemark(Point screenpixelpos)
        {
            KMLplacemark placemark = null;
            List<nodeobject> nearest = objects_within_search_radius(screenpixelpos);
            if (nearest.Count == 0)
                return null;
            try
            {
                placemark = (KMLplacemark)nearest[0];
            }
            catch
            {
                return null;
            }
            return placemark;
        }

        public KMLflashobject KMLplacemark_start_flash(Point screenpixelpos)
        {
            KMLplacemark placemark = Find_KMLplacemark(screenpixelpos);
            if (placemark == null)
                return null;
            // Passes 500 to KMLflashobject. The no-redraw variant below passes 1000 and an extra
            // false.
            KMLflashobject flashobject = new KMLflashobject(placemark, 500);
            return flashobject;
        }

        public KMLflashobject KMLplacemark_start_flash_no_redraw(Point screenpixelpos)
        {
            KMLplacemark placemark = Find_KMLplacemark(screenpixelpos);
            if (placemark == null)
                return null;
            KMLflashobject flashobject = new KMLflashobject(placemark, 1000, false);
            return flashobject;
        }

        /// <summary>
        /// A null flash object gives false. Otherwise it is stopped and true is returned.
        /// </summary>
        public bool KMLplacemark_Stop_Flashing(KMLflashobject kmf)
        {
            if (kmf == null)
                return false;
            kmf.stop();
            return true;
        }
        /// <summary>
        /// Writes one line per coordinate, taken from every coordinates element in document order.
        /// DMS chooses CSVoutputDMS over CSVoutput for each line.
        /// </summary>
        public void KML_save_coordinates_to_text_file(string filename, bool DMS)
        {
            List<string> rmsdata = new List<string>();
            XmlNodeList coordsnodes = kmldoc.GetElementsByTagName("coordinates");
            List<EarthCoordinate> latlist1;
            string fout;
            foreach (XmlNode node in coordsnodes)
            {
                latlist1 = global.convert_string_into_coordinates(node.InnerText);
                foreach (EarthCoordinate eltmp in latlist1)
                {
                    fout = DMS ? eltmp.CSVoutputDMS : eltmp.CSVoutput;
                    rmsdata.Add(fout);
                }
            }
            global.WriteTextListToFile(filename, rmsdata);
        }
        /// <summary>
        /// Builds a fresh RefDir\Shapefiles folder, writes one shapefile set per data table in use,
        /// and zips the folder to shzfile. If the folder cannot be made, the error has already been
        /// shown and nothing is written.
        /// </summary>
        public void KML_save_all_data_to_shapefile(string shzfile)
        {
            string tempdestnation = KML_create_temporary_directory(global.RefDir(), "Shapefiles");
            if (tempdestnation.Length == 0)
                return;
            List <datatable> datatablesused = GIS.gather_datatables_used();
            foreach(datatable dt in datatablesused)
            {
                GIS.create_shapefile_from_data_table(dt, tempdestnation);
            }
            KML_parcel_shapefiles_to_compressed_file(shzfile, tempdestnation);
        }
        /// <summary>
        /// Same flow as the shapefile export, writing one CSV per data table into RefDir\CSVfiles.
        /// </summary>
        public void KML_save_all_data_to_CSVfile(string CSVfile)
        {
            string tempdestnation = KML_create_temporary_directory(global.RefDir(), "CSVfiles");
            if (tempdestnation.Length == 0)
                return;
            List <datatable> datatablesused = GIS.gather_datatables_used();
            foreach (datatable dt in datatablesused)
            {
                GIS.create_csvfile_from_data_table(dt, tempdestnation);
            }
            // Only the extension is lower-cased and replaced, so "Data.CSV" becomes "Data.zip".
            string csvfilename = CSVfile.Substring(0, CSVfile.Length - Path.GetExtension(CSVfile).Length) + Path.GetExtension(CSVfile).ToLower().Replace(".csv", ".zip");
            // An extension other than .csv keeps its name but in lower case, so Data.TXT is
            // written as a zip named Data.txt.
            KML_parcel_shapefiles_to_compressed_file(csvfilename, tempdestnation);
        }
        /// <summary>
        /// An existing target is deleted first. Every file directly in dirpath is added at the
        /// archive root, and subfolders are not included.
        /// </summary>
        public bool KML_parcel_shapefiles_to_compressed_file(string final_destination, string dirpath)
        {
            string shzfilename = final_destination;
            try
            {
                if (File.Exists(shzfilename))
                    File.Delete(shzfilename);
                string[] files = Directory.GetFiles(dirpath);
                using (ZipFile file = new ZipFile())
                {
                    string zippath = @"\";
                    foreach (string tmp_filepath in files)
                    {
                        string rms_filename = Path.GetFileName(tmp_filepath);
                        ZipEntry rms_ZipEntry = file.AddFile(tmp_filepath, zippath); 
                    }
                    file.Save(final_destination);
                }
            } catch(Exception ex)
            {
                MessageBox.Show("Sorry there is a problem compressing temporary files on your device from: " + dirpath + " to the file: " + final_destination + ". The exception is: " + ex.Message);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Deleting any existing folder recursively clears files left by an earlier export. Returns
        /// the path, or an empty string after showing a message box on failure.
        /// </summary>
        public string KML_create_temporary_directory(string rootdir, string dir)
        {
            String path = rootdir + @"\" + dir;
            try
            {
                if (Directory.Exists(path))
                    Directory.Delete(path, true);
                // With tries starting at 3, the loop attempts creation at most four times, since
                // the count runs 2, 1, 0, -1 before the condition fails.
                int tries = 3;
                DirectoryInfo di;
                do
                {
                    di = Directory.CreateDirectory(path);
                    tries--;
                }
                while (!Directory.Exists(path) && tries >= 0);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Sorry there is a problem saving temporary files on your device to the path: " + path + ". The exception is: " + ex.Message);
                return "";
            }
            return path;
        }

        /// <summary>
        /// Finds AREA columns in polygon tables, by column name or by a FieldParam whose ninth
        /// comma-separated entry is AREA. For each top-level placemark named after such a table, it
        /// computes the area and stores it as text in that column's extended-data entry. Any
        /// exception ends the whole pass silently.
        /// </summary>
        public void CheckAreas()
        {
            try
            {
                List<string> tablename = new List<string>();
                List<int> columnnumber = new List<int>();
                foreach (System.Data.DataTable dt in GIS.dataset.Tables)
                {
                    string DBtype = GIS.FindProperty(dt, "Type");
                    // Only these two spellings of the type are matched.
                    if (DBtype == "polygon" || DBtype == "Polygon")
                    {
                        int i = 0;
                        foreach (System.Data.DataColumn column in dt.Columns)
                        {
                            if (column.ColumnName == "AREA")
                            {
                                tablename.Add(dt.TableName);
                                columnnumber.Add(i);
                            }
                            else
                            {
                                string fieldparam = GIS.FindProperty(column, "FieldParam");
                                if (fieldparam.Length > 6)
                                {
                                    string[] prop = fieldparam.Split(new char[] { ',' });
                                    if (prop[8] == "AREA")
                                    {
                                        tablename.Add(dt.TableName);
                                        columnnumber.Add(i);
                                    }
                                }
                            }
                            i++;
                        }
                    }
                }
                if (tablename.Count == 0)
                    return;
                for (int i = 0; i < tablename.Count; i++)
                {
                    string tname = tablename[i];
                    int cnumber = columnnumber[i];
                    foreach (KMLObject node in rootnode.nodes)
                    {
                        if (node.kmltype == KMLtype.placemark)
                        {
                            KMLplacemark pmark = (KMLplacemark)node;
                            if (pmark.name == tname)
                            {
                                List<EarthCoordinate> latlist = pmark.get_nodes();
                                // RemoveRange starts at index Count/2 and removes Count/2 items.
                                // With 10 nodes it keeps indices 0 to 4, and with 7 nodes it
                                // removes indices 3 to 5, keeping 0, 1, 2 and 6.
                                latlist.RemoveRange(latlist.Count / 2, latlist.Count / 2); //removes the lower part of the list, which holds PLATE BOUNDARY and NO TRANSLATION
                                double area = GISRecorder2.global.CalculateArea(latlist);
                                if (pmark.extendeddata != null)
                                {
                                    int list_number = 0;
                                    foreach (KMLdata ekdata in pmark.extendeddata.datalist)
                                    {
                                        // The column index is matched to the position in datalist,
                                        // so the data entries must be in the same order as the
                                        // table's columns.
                                        if (list_number == cnumber)
                                            ekdata.value = Convert.ToString(area);
                                        list_number++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
