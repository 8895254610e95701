/*
 * Collects map picks as earth coordinates and turns them into a KML placemark. Picks come from
 * screen clicks (optionally snapped to LLI, KML or construct features), from converted grid
 * coordinates or from lists. Every add appends to picks and goes through NewCoordCreated, which
 * raises NewCoordEvent; in point mode a single add also calls complete at once. complete chooses a
 * generator by Pickmode; each generator needs a minimum number of picks, creates the KML document
 * on first use, fills the placemark and writes area, centre, perimeter and last pick into global
 * state. The _with_gis variants then let the user choose a GIS table and attach its extended data
 * through a dialog that is polled with Application.DoEvents.
 */
using System;
using System.Drawing;
using GISRecorder2;
using System.Collections.Generic;
using GISRecorderMobile;
using System.Windows.Forms;
using System.Data;
using KML;

namespace GISRecorder2
{
    public static class startobject
    {
        public static void respond_to_pickmode(pickmode Pickmode, Rectangle tilerect, Point searchscreenpoint, int zoomlevel)
        {
            EarthCoordinate searchearthpoint =
               TileProgram.EarthPos(tilerect, searchscreenpoint, zoomlevel);
        }
    }

    public class pickobject
    {
        /// <summary>
        /// Raised once for each coordinate added, by either NewCoordCreated overload.
        /// </summary>
        public event NewCoordEventHandler NewCoordEvent; //declare an event //
        public delegate void NewCoordEventHandler(object sender, NewCoordEventArgs fe); //use default event handler args

        /// <summary>
        /// Pen colour for the connecting lines drawn by draw.
        /// </summary>
        Color color = Color.Yellow;
        /// <summary>
        /// Chooses which placemark complete builds and whether draw joins the picks with lines.
        /// </summary>
        public pickmode Pickmode = pickmode.off;
        /// <summary>
        /// Coordinates in the order they were added; this order becomes the vertex order of the
        /// line or polygon.
        /// </summary>
        public List<EarthCoordinate> picks = new List<EarthCoordinate>();

        public pickobject(pickmode Pickmode) //Constructor
        {
            this.Pickmode = Pickmode;
        }

        /// <summary>
        /// Returns false only when the requested mode equals the current one, so asking for
        /// boundary while already in boundary gives false.
        /// </summary>
        public bool pickmode_ok(pickmode Pickmode)
        {
            if (this.Pickmode == Pickmode) return false;
            return true;
        }

        /// <summary>
        /// Always returns true; in point mode the first add builds the point placemark right away
        /// through complete.
        /// </summary>
        public bool add(EarthCoordinate e)
        {
            picks.Add(e);
            NewCoordCreated(e); //send event.

            if (Pickmode == pickmode.point) //point
            {
                complete();
            }
            return true;
        }

        /// <summary>
        /// Raises one event per coordinate but never calls complete, even in point mode.
        /// </summary>
        public bool add(List<EarthCoordinate> ecoords)
        {
            foreach (EarthCoordinate d in ecoords)
            {
                picks.Add(d);
                NewCoordCreated(d); //send event.
            }

            return true;
        }

        /// <summary>
        /// The coordinate is stored only when global.Transform_to_earthcoord succeeds; on failure
        /// it returns false and picks is unchanged. complete is not called here.
        /// </summary>
        public bool add(coord c)
        {
            EarthCoordinate ec = new EarthCoordinate(0, 0, 0);
            //info contains various bi0ts of information used in
            //the message box confirming this change.

            if (global.Transform_to_earthcoord(ref ec, c))
            {
                // Carriage return plus line feed, used to separate the lines of the confirmation
                // message.
                string crlf = "" + (char)13 + (char)10;

                string info = "Preset used:- " + global.presetused + crlf;
                info += "Datum used:- " + global.datumused + crlf;
                string outputLLI = ec.CSVoutputDMS;
                string outputENL = c.CSVoutput;
                string outputhtml = info + "ENL: " + outputENL + crlf + "Converts to:-" + crlf + "WGS_84: " + outputLLI + crlf;
                string captionhtml = "WGS 84 conversion";

                // The message box is modal, so the pick is only added and announced after the user
                // closes it.
                DialogResult rt = MessageBox.Show(outputhtml, captionhtml);

                picks.Add(ec);
                NewCoordCreated(ec); //send event.
                return true;
            }

            return false;
        }

        /// <summary>
        /// In snap mode a click with nothing to snap to returns false and adds nothing; otherwise
        /// the click is converted straight to an earth position.
        /// </summary>
        public bool add(Rectangle tilerect, Point searchscreenpoint, int zoomlevel)
        {
            EarthCoordinate ec = new EarthCoordinate(0, 0, 0);

            if (global.methodtype == method_type.snap)
            {
                if (!get_snap(ref ec, tilerect, searchscreenpoint, zoomlevel)) return false;
            }
            else ec = TileProgram.EarthPos(tilerect, searchscreenpoint, zoomlevel);

            picks.Add(ec);
            NewCoordCreated(ec); //send event.


            if (Pickmode == pickmode.point) //point
            {
                complete();
            }

            return true;
        }



        /// <summary>
        /// Snap order: an LLI hit or a KML hit alone wins; when both exist the one nearer the click
        /// wins; when neither exists the nearest construct node within global.searchradius is
        /// tried. ec is reset to (0,0,0) first, so a failed snap leaves it at zero.
        /// </summary>
        private bool get_snap(ref EarthCoordinate ec, Rectangle tilerect, Point searchscreenpoint, int zoomlevel)
        {
            ec = new EarthCoordinate(0, 0, 0);

            //we are snapping
            bool llifound = false;
            bool kmlfound = false;
            EarthCoordinate LLIcoord = global.Snap_LLI_files(searchscreenpoint);
            // A lat or lon of -1 counts as no LLI hit.
            if (LLIcoord != null && LLIcoord.lat != -1 && LLIcoord.lon != -1) llifound = true; //found an LLI coordinate

            EarthCoordinate KMLcoord = new EarthCoordinate(0, 0, 0);
            if (global.kml != null)
            {
                List<EarthCoordinate> ccs = global.kml.coords_within_search_radius(searchscreenpoint);
                if (ccs.Count > 0)
                {
                    // Takes the first KML coordinate in the search radius; no distance ordering is
                    // done here.
                    KMLcoord = ccs[0];
                    kmlfound = true;
                }
            }

            if (kmlfound && !llifound) { ec = KMLcoord; return true; }
            else if (!kmlfound && llifound) { ec = LLIcoord; return true; }
            else if (kmlfound && llifound)
            {
                EarthCoordinate pc = new EarthCoordinate();
                pc = TileProgram.EarthPos(searchscreenpoint);
                // Squared distances are enough for a comparison. Ties go to LLI because the test
                // is strict: len1 = 4 and len2 = 4 picks LLIcoord.
                double len1 = global.distancesq(LLIcoord, pc);
                double len2 = global.distancesq(KMLcoord, pc);
                if (len2 < len1) { ec = KMLcoord; return true; }
                else { ec = LLIcoord; return true; }
            }
            else //try to use construct
            {
                // This fallback uses global.tilerect and global.zoomlevel rather than the tilerect
                // and zoomlevel passed to add.
                if (global.konstructs != null && global.konstructs.intersections.Count > 0)
                {
                    EarthCoordinate earth = TileProgram.EarthPos(global.tilerect, searchscreenpoint, global.zoomlevel);
                    List<EarthCoordinate> ecoords = global.konstructs.find_nearest_node(earth, global.searchradius);
                    if (ecoords.Count > 0)
                    {
                        ec = ecoords[0];
                        return true;
                    }
                }

                return false;
            }

        }


        /// <summary>
        /// Raises the event with a pickcoord-type argument; unlike the EarthCoordinate overload, it
        /// does not touch global.lastearthcoord.
        /// </summary>
        public void NewCoordCreated(coord c)
        {
            NewCoordEventArgs e = new NewCoordEventArgs(c);

            
            if (NewCoordEvent != null) NewCoordEvent(this, e);
        }

        public void NewCoordCreated(EarthCoordinate ec)
        {
            // Stores a copy in global.lastearthcoord before listeners run, so handlers already see
            // the new value.
            global.lastearthcoord = new EarthCoordinate(ec);

            NewCoordEventArgs e = new NewCoordEventArgs(ec);

            if (NewCoordEvent != null) NewCoordEvent(this, e);
        }


        /// <summary>
        /// Each pick is converted to a screen pixel and drawn as a green dot on
        /// global.mapbox_bitmap rather than on g. Lines are drawn on g only when there are at least
        /// two picks and the mode is a boundary or lineconnect kind. DrawLines does not close the
        /// shape, so a boundary shows an open outline.
        /// </summary>
        public void draw(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            if (picks.Count > 0)
            {
                Point[] a = new Point[(picks).Count];

                for (int i = 0; i < picks.Count; i++)
                {
                    EarthCoordinate b = (picks)[i];
                    Point c = TileProgram.ScreenPixelPos(tilerect, b, zoomlevel);
                    a[i] = c;
                    point.Greendot(global.mapbox_bitmap, c.X, c.Y);
                }

                if (picks.Count > 1)
                {
                    if (Pickmode == pickmode.boundary || Pickmode == pickmode.boundary_with_gis
                        || Pickmode == pickmode.lineconnect || Pickmode == pickmode.lineconnect_with_gis)
                    {
                        Pen blackPen = new Pen(color, 2);
                        g.DrawLines(blackPen, a);
                    }
                }
            }
        }

        /// <summary>
        /// The KML document is created lazily, on the first placemark generated.
        /// </summary>
        private void make_sure_kml_exists()
        {
            if (global.kml == null)
            {
                global.kml = new KML.KML();
                global.kml.New_kmlfile();
            }
        }


        /////////////////////////////////////////////////////////////////////////////////////
        public bool complete()
        {
            // The graphics menu is restored before the placemark is built. The method returns true
            // only when a placemark is produced; pickmode.off and any unmatched mode return false.
            global.mainform.restore_menu("graphics_menu");

            switch (Pickmode)
            {
                case pickmode.boundary:
                    {
                        KMLplacemark Pm = generate_new_polygon();
                        if (Pm != null) return true;
                        return false;
                    }
                case pickmode.lineconnect:
                    {
                        KMLplacemark Pm = generate_new_linear_string(); //request to generate polyline could give back null

                        if (Pm != null) return true;
                        return false;
                    }
                case pickmode.point:
                    {
                        KMLplacemark Pm = generate_new_point();
                        if (Pm != null) return true;
                        return false;
                    }
                case pickmode.boundary_with_gis:
                    {
                        KMLplacemark Pm = generate_new_polygon_with_gis();
                        if (Pm != null) return true;
                        return false;
                    }
                case pickmode.lineconnect_with_gis:
                    {
                        KMLplacemark Pm = generate_new_linear_string_with_gis();
                        if (Pm != null) return true;
                        return false;
                    }
                case pickmode.point_with_gis:
                    {
                        KMLplacemark Pm = generate_new_point_with_gis();
                        if (Pm != null) return true;
                        return false;
                    }
                default:
                    {
                        return false;
                    }
            }
        }


        /////////////////////////////////////////////////////////////////////////////
        public KMLplacemark generate_new_linear_string()
        {
            // Fewer than two picks returns null before any KML document is created.
            if (picks.Count < 2) return null;

            make_sure_kml_exists();

            //get name of new placemark
            KMLplacemark pm = global.kml.Create_new_placemark();
            if (pm == null) return null;

            pm.populate_with_linestyle(Color.Yellow, 2.5);
            pm.populate_with_linearstring(picks);


            // A line has no area; its centre, length and last pick are kept in global state, and
            // the photo path is cleared.
            global.gis_area = 0;
            global.gis_last_area_centre = global.CalculateCentre(picks);
            global.gis_perimeter = global.CalculateLength(picks);
            global.gis_photo_path_name = "";
            global.gis_last_pick = picks[picks.Count - 1];
            return pm;
        }

        /// <summary>
        /// Returns null without showing the selector when it offers fewer than two selections or is
        /// not valid. Otherwise the selector is shown modally, and on OK the table named by
        /// global.last_gis_selection is looked up in GIS.dataset; a missing table also gives null.
        /// </summary>
        private DataTable get_gis_table(gistype gtype)
        {
            toolbox_selector selecttable = new toolbox_selector(gtype, selectortype.gis);
            if (selecttable.selections() < 2)
            {
                return null;
            }
            else if (!selecttable.valid) return null;
            DialogResult s = selecttable.ShowDialog();
            if (s != DialogResult.OK) return null;

            string table_name = global.last_gis_selection;


            DataTable table = GIS.dataset.Tables[table_name];
            if (table == null)return null;

            return table;
        }

        public KMLplacemark generate_new_polygon()
        {
            // A polygon needs at least three picks.
            if (picks.Count < 3) return null;

            make_sure_kml_exists();


            //get name of new placemark
            KMLplacemark pm = global.kml.Create_new_placemark();
            if (pm == null) return null;

            pm.populate_with_linestyle_and_polystyle(Color.Yellow, 2.5, Color.LightBlue, true, true);
            pm.populate_with_polygon(picks);

            // Only polygons get a computed area; the other generators set it to 0.
            global.gis_area = global.CalculateArea(picks);
            global.gis_last_area_centre = global.CalculateCentre(picks);
            global.gis_perimeter = global.CalculateLength(picks);
            global.gis_photo_path_name = "";
            global.gis_last_pick = picks[picks.Count - 1];

            return pm;
        }


        public KMLplacemark generate_new_point()
        {
            // One pick is enough; in point mode add calls complete right after the first pick.
            if (picks.Count < 1) return null;
            make_sure_kml_exists();

            KMLplacemark pm = global.kml.Create_new_placemark();
            // The map is refreshed before null is returned when no placemark could be created.
            if (pm == null) { global.mainform.update_map(); return null; }//get name of new placemark

            // If the point cannot be populated, the method returns null and leaves the global
            // summary values as they were.
            if (!pm.populate_with_point(picks)) return null;


            global.gis_area = 0;
            // A point has no area centre, so a zero coordinate is stored.
            global.gis_last_area_centre = new EarthCoordinate(0, 0, 0);
            global.gis_perimeter = 0;
            global.gis_photo_path_name = "";
            global.gis_last_pick = picks[picks.Count - 1];


            return pm;
        }

        public KMLplacemark generate_new_polygon_with_gis()
        {
            // The geometry placemark is built first; if no table is chosen, the plain polygon is
            // still kept and returned.
            KMLplacemark pm = generate_new_polygon();
            if (pm == null) return null;

            DataTable table = get_gis_table(gistype.area);
            if (table == null) { global.mainform.update_map(); return pm; }

            // The loop pumps Windows messages until the control's result leaves None, so this
            // method waits for the user while the UI keeps responding.
            extenddatacontrol E = new extenddatacontrol(global.mainform);
            E.populate_table(table);

            while (E.result == DialogResult.None) Application.DoEvents();

            // Any result other than Cancel is accepted: the extended data is attached, the
            // placemark is renamed after the table and redrawn with the table's line and fill
            // colours at width 1.0.
            if (E.result != DialogResult.Cancel)
            {
                List<KMLdata> list = E.get_KMLextendeddatalist();
                pm.populate_with_extendeddata(list);
                pm.name = table.TableName;
                string itablename = table.TableName;
                Color ilinecolour = ColourClass.GetLineColor(itablename);
                int itransparency = ColourClass.GetTransparency(itablename);
                Color ipolyfillcolor = ColourClass.GetPolyFillColor(itablename);
                double linewidth = 1.0f;
                global.kml.alter_draw_attributes_in_Placemark(pm, ipolyfillcolor, ilinecolour, linewidth);
                global.mainform.update_map();
            }

            return pm;
        }

        public KMLplacemark generate_new_linear_string_with_gis()
        {
            // Same flow as the polygon variant, using a linear GIS table.
            KMLplacemark pm = generate_new_linear_string();
            if (pm == null) return null;

            DataTable table = get_gis_table(gistype.linear);
            if (table == null) { global.mainform.update_map(); return pm; }

            extenddatacontrol E = new extenddatacontrol(global.mainform);
            E.populate_table(table);

            while (E.result == DialogResult.None) Application.DoEvents();

            if (E.result != DialogResult.Cancel)
            {
                List<KMLdata> list = E.get_KMLextendeddatalist();
                pm.populate_with_extendeddata(list);
                pm.name = table.TableName;
                string itablename = table.TableName;
                Color ilinecolour = ColourClass.GetLineColor(itablename);
                int itransparency = ColourClass.GetTransparency(itablename);
                Color ipolyfillcolor = ColourClass.GetPolyFillColor(itablename);
                double linewidth = 1.0f;
                global.kml.alter_draw_attributes_in_Placemark(pm, ipolyfillcolor, ilinecolour, linewidth);
                global.mainform.update_map();
            }


            return pm;

        }

        public KMLplacemark generate_new_point_with_gis()
        {


            // Unlike the other GIS variants, this one calls E.Show explicitly, does not restyle
            // the placemark and does not refresh the map when no table is chosen.
            KMLplacemark pm = generate_new_point();
            if (pm == null) return null;

            DataTable table = get_gis_table(gistype.point);
            if (table == null) return pm;

            extenddatacontrol E = new extenddatacontrol(global.mainform);
            E.populate_table(table);
            E.Show();
            while (E.result == DialogResult.None) Application.DoEvents();

            if (E.result != DialogResult.Cancel)
            {
                List<KMLdata> list = E.get_KMLextendeddatalist();
                pm.populate_with_extendeddata(list);
                pm.name = table.TableName;

                global.mainform.update_map();
            }

            return pm;
        }

    }

	/// <summary>
	/// Carries either a coord or an EarthCoordinate; ctype tells which constructor was used, and
	/// the other field keeps its default value.
	/// </summary>
	public class NewCoordEventArgs : EventArgs
	{
        public coordtype ctype = coordtype.unknown;
        public EarthCoordinate ec = new EarthCoordinate(0, 0, 0);
        public coord c = new coord();
		/// <summary>
		/// Neither constructor sets this field, so it stays 0 unless a caller assigns it.
		/// </summary>
		public int node_index;
		public NewCoordEventArgs(coord c) 
        {
            ctype = coordtype.pickcoord;
            this.c = c;
        }

        public NewCoordEventArgs(EarthCoordinate ec)
        {
            ctype = coordtype.gpscoord;
            this.ec = ec;
        }
	}
}
