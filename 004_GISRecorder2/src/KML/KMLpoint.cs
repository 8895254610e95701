/*
 * Represents a KML Point holding a single EarthCoordinate plus extrude and altitude-mode settings;
 * the constructor parses them from child elements and create_child_xmlnodes writes them back. When
 * drawn, it marks the position with a dot on global.mapbox_bitmap and draws an icon chosen from
 * its id, which KMLplacemark sets to the placemark name before each draw. It also contributes its
 * one coordinate to the mean, node-list and radius-search calls its placemark makes.
 */
using static KML.KML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;

using GISRecorder2;
using System.IO;

namespace KML
{
    public class KMLpoint:KMLObject
    {
        public bool extrude = false;
        public KMLaltmode altitudemode = KMLaltmode.clampToGround;
        /// <summary>
        /// Null until a coordinates element with at least one entry is read or a caller assigns it.
        /// </summary>
        public EarthCoordinate ecoord = null;

        public KMLpoint(nodeobject parentnode,XmlNode xnode,KMLObjectManager kmlmanager) : base(parentnode,xnode,kmlmanager)
        {
            AddAttributes(xnode);
            if ((atribs != null) && (atribs.values.Count > 0))
            {
                id = atribs.values[0];
            }
            if (xnode.HasChildNodes)
            {
                KMLObject kml;
                KMLcoords kc;
                foreach (XmlNode xchild in xnode.ChildNodes)
                {
                    // Children stay generic KMLObjects here, except coordinates, which
                    // GetProperKMLObject converts to get the parsed list.
                    kml = new KMLObject(parentnode,xchild,kmlmanager);
                    kml.AddAttributes(xchild);
                    switch (kml.kmltype)
                    {
                        case KMLtype.extrude:
                            extrude = (kml.value == "1");
                            break;
                        case KMLtype.altitudemode:
                            // Unrecognised altitude-mode text leaves the previous value, which
                            // defaults to clampToGround.
                            if(kml.value=="clampToGround")altitudemode=KMLaltmode.clampToGround;
                            if(kml.value=="relativeToGround")altitudemode=KMLaltmode.relativeToGround;
                            if(kml.value=="absolute")altitudemode=KMLaltmode.absolute;
                            break;
                        case KMLtype.coordinates:
                            kc=(KMLcoords)kml.GetProperKMLObject(parentnode, xchild, kmlmanager);
                            if (kc.coords.Count > 0)
                            {
                                // Only the first coordinate is kept; any further entries are
                                // ignored.
                                ecoord = kc.coords[0];
                            }
                            break;
                    }
                }
            }
        }
        public override void summed_mean(ref EarthCoordinate coord,ref int values,ref rboxrec bound)
        {
            // Counts the point and adds its components to the running sums; for example, points at
            // lat 10 and 20 leave coord.lat at 30 and values at 2. A missing coordinate is
            // replaced by (0,0,0) on the point itself, so from then on it counts as that position.
            values++;
            if (ecoord == null) ecoord = new EarthCoordinate(0, 0, 0);
            coord.lat += ecoord.lat; coord.lon += ecoord.lon; coord.alt += ecoord.alt;
            bound.update(ecoord);
        }
        public string GetNameofIcon(string DBname)
        {
            return "   ";
        }
        public override void draw_kml_stuff(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            try
            {
                string imagedir = global.ImageDir();
                // pinyel.ico is the fallback; the icon named by ColourClass.GetIconName replaces
                // it only if the name is non-empty and the file exists in the image directory.
                string iconpath = imagedir + '\\' + "pinyel.ico";
                string str = id;
                string iconname = ColourClass.GetIconName(str);
                if ((iconname != null) && (iconname.Length > 0) && File.Exists(imagedir + '\\' + iconname))
                {
                    iconpath=imagedir + '\\' + iconname;
                }
                using (FileStream stream = new FileStream(iconpath, FileMode.Open, FileAccess.Read, FileShare.Read))
                using (Icon icon = new Icon(stream))
                {
                    int iconwidth = icon.Width;
                    int iconheight = icon.Height;
                    Point position = TileProgram.ScreenPixelPos(tilerect,ecoord, zoomlevel);
                    // Corrected coordinates get a purple dot and others a green one, drawn on
                    // global.mapbox_bitmap rather than on g.
                    if (ecoord.Corrected)
                    {
                        point.Purpledot(global.mapbox_bitmap, position.X, position.Y);
                    }
                    else
                    {
                        point.Greendot(global.mapbox_bitmap, position.X, position.Y);
                    }
                    // The icon's bottom edge sits on the position and its left edge 10 pixels to
                    // the left; for example, position (100,200) with a 32-pixel-high icon draws at
                    // (90,168).
                    int xx = position.X - 10;
                    int yy = position.Y - iconheight;
                    if (global.draw_icons_as_bitmaps)
                    {
                        using (Bitmap bm = icon.ToBitmap())
                        {
                            g.DrawImage(bm, xx, yy);
                        }
                    }
                    else    g.DrawIcon(icon, xx, yy);
                }
            }
            catch (System.Exception e) { };
        }
        /// <summary>
        /// Returns a one-item list, which holds null if ecoord was never set.
        /// </summary>
        public override List<EarthCoordinate> get_nodes()
        {
            return new List<EarthCoordinate>() { ecoord };
        }
        public override void coords_within_search_radius(ref ArrayList alist, double arcdistsq, EarthCoordinate etarget)
        {
            double dist=global.distancesq(ecoord, etarget);
            if (dist < arcdistsq)
            {
                DistanceCoordClass mynode = new DistanceCoordClass(dist, ecoord);
                alist.Add(mynode);
            }
        }
        /// <summary>
        /// Writes extrude, altitudeMode and coordinates elements into somexmlnode, which need not
        /// be tag, although the owner document comes from tag. Returns false with nothing written
        /// when ecoord is null.
        /// </summary>
        public bool create_child_xmlnodes(XmlNode somexmlnode)
        {
            string str="";
            XmlNode kmlnode = null;
            if(ecoord==null)
            {
                return false;
            }
            XmlDocument adoc = tag.OwnerDocument;
            if(adoc==null)
            {
                return false;
            }
            kmlnode = adoc.CreateElement("extrude");
            kmlnode.AppendChild(adoc.CreateTextNode(extrude ? "1" : "0"));
            somexmlnode.AppendChild(kmlnode);
            kmlnode = adoc.CreateElement("altitudeMode");
            str = "";
            switch(altitudemode)
            {
                case KMLaltmode.absolute:
                    str="absolute";
                    break;
                case KMLaltmode.clampToGround:
                    str="clampToGround";
                    break;
                case KMLaltmode.relativeToGround:
                    str="relativeToGround";
                    break;
            }
            kmlnode.AppendChild(adoc.CreateTextNode(str));
            somexmlnode.AppendChild(kmlnode);
            kmlnode = adoc.CreateElement("coordinates");
            str="";
            // The coordinate text is ecoord.CSVoutput followed by a single space.
            str+=ecoord.CSVoutput+" ";
            kmlnode.AppendChild(adoc.CreateTextNode(str));
            somexmlnode.AppendChild(kmlnode);
            return true;
        }
    }
//end class KMLpoint:KMLObject
}
