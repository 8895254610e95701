/*
 * Builds a folder from its XML children, keeping scalar fields such as name and visibility and
 * collecting placemarks and nested folders. It then passes averaging and drawing down that tree.
 * Each child is first classified with a plain KMLObject and then rebuilt through
 * GetProperKMLObject, which is what makes the casts to KMLextendeddata, KMLfolder, KMLplacemark
 * and KMLstyleurl in the switch valid.
 */
using static KML.KML;
using System;
using System.Xml;
using System.Windows.Forms;
using GISRecorder2;
using System.Drawing;
using System.Collections.Generic;

namespace KML
{
    public class KMLfolder:KMLObject
    {
        public string name="";
        public string description="";
        /// <summary>
        /// Defaults to true when no visibility element is present; a present one is true only for
        /// the text "1".
        /// </summary>
        public bool visibility = true;
        public string address = "";
        public KMLstyleurl styeurl = null;
        public KMLextendeddata extendeddata = null;

        public List<KMLplacemark> placemarks = new List<KMLplacemark>();
        public List<KMLfolder> folders = new List<KMLfolder>();
        public KMLfolder(nodeobject parentnode, XmlNode xnode, KMLObjectManager kmlmanager)
            : base(parentnode, xnode, kmlmanager)
        {
            this.AddAttributes(xnode);
            if (atribs != null && atribs.values.Count > 0)
            {
                // The first attribute value becomes id regardless of its attribute name.
                id = atribs.values[0];
            }

            if (xnode.HasChildNodes)
            {

                foreach (XmlNode xn in xnode.ChildNodes)
                {

                    // Children are built with the folder's own parentnode as their parent, not
                    // with this folder.
                    KMLObject kmlobject = new KMLObject(parentnode, xn, kmlmanager);
                    kmlobject = kmlobject.GetProperKMLObject(parentnode, xn, kmlmanager);
                    kmlobject.AddAttributes(xn);

                    // For repeated name, description, address or visibility elements the last one
                    // wins; placemarks and folders accumulate in document order.
                    switch (kmlobject.kmltype)
                    {
                        case KMLtype.address:
                            if (xn.HasChildNodes)
                            {
                                // Reads the first child node's Value, so only text or CDATA
                                // directly under the element is taken.
                                address = xn.ChildNodes[0].Value;
                            }                             
                            break;
                        case KMLtype.description:
                            if (xn.HasChildNodes)
                            {
                                // Although GetProperKMLObject has already built a KMLdescription
                                // for this child, only the raw first child's Value is kept here.
                                description  = xn.ChildNodes[0].Value;
                            }                             
                            break;
                        case KMLtype.extendeddata:
                            extendeddata = (KMLextendeddata)kmlobject;
                            break;
                        case KMLtype.folder:
                            folders.Add((KMLfolder)kmlobject);
                            break;
                        case KMLtype.placemark:
                            placemarks.Add((KMLplacemark)kmlobject);
                            break;
                        case KMLtype.name:
                            if (xn.HasChildNodes)
                            {
                                name=xn.ChildNodes[0].Value  ;
                            }
                            break;
                        case KMLtype.styleurl:
                            if (xn.HasChildNodes)
                            {
                                // An empty styleUrl element leaves styeurl null.
                                styeurl = (KMLstyleurl)kmlobject;
                            }
                            break;
                            
                        case KMLtype.visibility:
                            if (xn.HasChildNodes)
                            {
                                visibility = (xn.ChildNodes[0].Value == "1");
                            }
                            break;

 
                    }
                }

            }
        }
      


        public override void summed_mean(ref EarthCoordinate coord, ref int values, ref GISRecorder2.rboxrec bound)
        {
            // Placemarks are summed before subfolders, which recurse, so the totals cover the
            // whole subtree.
            foreach (KMLplacemark kml in placemarks)
            {
                kml.summed_mean(ref coord, ref values, ref bound);
            }

            foreach (KMLfolder kml in folders)
            {
                kml.summed_mean(ref coord, ref values, ref bound);
            }
        }

        public override void draw_kml_stuff(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            // One try spans both loops, so an exception from any item stops the rest of this
            // folder's placemarks and subfolders from drawing.
            try
            {

                foreach (KMLplacemark kml in placemarks)
                {
                    kml.draw_kml_stuff(g, tilerect, zoomlevel);
                }

                foreach (KMLfolder kml in folders)
                {
                    kml.draw_kml_stuff(g, tilerect, zoomlevel);
                }

            }
            catch (Exception)
            {
                
            }


        }

    }
}
