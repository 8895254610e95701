using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace GISRecorder2
{
    /// <summary>
    /// The map window's side of global: start and shutdown, the menus, tile generation and the
    /// drawing of the map bitmap, searches and snapping.
    /// </summary>
    public partial class @global
    {
        #region start and shutdown
        /// <summary>Reads the kept settings and creates what the main form's constructor uses before anything is drawn.</summary>
        public static void prelude_loading()
        {
            GIS.load_config_table();
            if (presetused != "") Transform_change(presetused);
            if (last_schema != "") GIS.loadschema(last_schema, false);
            laser_ace = new laser_ace();
            gps_change_device();
            zoomdefault = zoomlevel;
        }

        /// <summary>Starts a new, empty map: no placemarks, constructions or picks.</summary>
        public static void new_start()
        {
            kml = new KML.KML();
            kml.New_kmlfile();
            konstructs.items.Clear();
            konstructs.intersections.Clear();
            construct_group.clear();
            measurelist.Clear();
            correction_differences.Clear();
            pickob = null;
            wdata = null;
            searchtype = search_type.none;
            Distearth1 = null;
            Distearth2 = null;
            if (mainform != null) mainform.update_map_without_generation();
        }

        /// <summary>The licence key entry, shown at start outside development builds.</summary>
        public static void splash_screen()
        {
            using (GISRecorderMobile.splashscreen splash = new GISRecorderMobile.splashscreen(new Point(Screen.PrimaryScreen.Bounds.Width / 2, Screen.PrimaryScreen.Bounds.Height / 2)))
                splash.ShowDialog();
        }

        /// <summary>Closes the ports and files the program holds, before the main form closes.</summary>
        public static void windup_proceedings()
        {
            gps_close_open_port();
            laser_close_open_port();
            sensor_close_open_port();
            postproc_close_and_rename_rover_file();
            Closediag();
        }

        public static void clear()
        {
            kml = null;
            pickob = null;
            wdata = null;
            searchnode = null;
            konstructs.items.Clear();
            konstructs.intersections.Clear();
            Distearth1 = null;
            Distearth2 = null;
            // the main form's clear empties the map box's controls: the GPS button goes back
            if (gpsonoff != null && mainform != null) mainform.mapbox.Controls.Add(gpsonoff);
        }

        /// <summary>Saves the placemarks to AutoSaveFilePath (or AppDir\emergency.kml) after a failure.</summary>
        public static void EmergencyCrash(string reason)
        {
            diagnostic("Emergency save: " + reason);
            if (kml == null) return;
            string file = AutoSaveFilePath != "" ? AutoSaveFilePath : AppDir() + "\\emergency.kml";
            try { kml.Save_In_KMLfile(file); }
            catch (Exception e) { diagnostic("Emergency save failed: " + e.Message); }
        }

        public static void check_garbage()
        {
            GC.Collect();
        }

        /// <summary>Closes diagnostics.txt; the next line written starts it again.</summary>
        public static void Closediag()
        {
            if (sw_diag != null) sw_diag.Close();
            sw_diag = null;
        }
        #endregion

        #region menus and forms
        /// <summary>
        /// The handheld layouts are multiplied by this: 1 on screens narrower than 960 pixels, then
        /// one more for every further 480 (a VGA handheld's width).
        /// </summary>
        public static int scale_up_factor()
        {
            return Math.Max(1, Screen.PrimaryScreen.Bounds.Width / 480);
        }

        public static Image InvertImage(Image image)
        {
            Bitmap inverted = new Bitmap(image.Width, image.Height);
            ColorMatrix matrix = new ColorMatrix(new float[][] {
                new float[] { -1, 0, 0, 0, 0 }, new float[] { 0, -1, 0, 0, 0 }, new float[] { 0, 0, -1, 0, 0 },
                new float[] { 0, 0, 0, 1, 0 }, new float[] { 1, 1, 1, 0, 1 } });
            using (ImageAttributes attributes = new ImageAttributes())
            using (Graphics g = Graphics.FromImage(inverted))
            {
                attributes.SetColorMatrix(matrix);
                g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
            }
            return inverted;
        }

        public static void close_all_submenus()
        {
            if (mainform == null) return;
            GISRecorderMobile.image_menu menu = mainform.image_menu1;
            menu.Hide_file_menu();
            menu.Hide_edit_menu();
            menu.Hide_method_menu();
            menu.Hide_graphics_menu();
            menu.Hide_utils_menu();
        }

        public static void close_submenu(string menu_name)
        {
            if (mainform == null) return;
            GISRecorderMobile.image_menu menu = mainform.image_menu1;
            switch (menu_name)
            {
                case "file_menu": menu.Hide_file_menu(); break;
                case "edit_menu": menu.Hide_edit_menu(); break;
                case "method_menu": menu.Hide_method_menu(); break;
                case "graphics_menu": menu.Hide_graphics_menu(); break;
                case "utils_menu": menu.Hide_utils_menu(); break;
            }
        }

        public static void hide_image_menu()
        {
            close_all_submenus();
            mainform.hide_mainmenu();
        }

        public static void show_image_menu()
        {
            mainform.show_mainmenu();
        }

        public static void remove_control_from_collection(Control control, Control.ControlCollection controls)
        {
            if (controls.Contains(control)) controls.Remove(control);
        }

        /// <summary>Waits while the window keeps handling its messages.</summary>
        public static void shortpause(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>A number typed on the keypad under the given title; 0 when cancelled.</summary>
        public static double get_double_from_keypad(string title)
        {
            double value = 0;
            using (GISRecorderMobile.keypad pad = new GISRecorderMobile.keypad(ref value))
            {
                pad.Text = title;
                if (pad.ShowDialog() != DialogResult.OK) return 0;
                return pad.doubleval;
            }
        }
        #endregion

        #region tiles and drawing
        /// <summary>
        /// The tiles that cover the map box around centre at the current zoom and image type.
        /// Tiles already held are kept; the others come blank, since no map server is reached.
        /// </summary>
        public static TileList generate_tiles(PictureBox mapbox, EarthCoordinate centre, TileList tiles)
        {
            TileList newtiles = new TileList();
            if (Tiles_inhibit || !MappingDisplay) return newtiles;
            Rectangle view = TileProgram.GetStandardDefaultBounds(mapbox.ClientRectangle, zoomlevel, centre);
            for (int x = Math.Max(0, view.Left / blocksize); x <= view.Right / blocksize; x++)
                for (int y = Math.Max(0, view.Top / blocksize); y <= view.Bottom / blocksize; y++)
                {
                    Tile tile = new Tile(zoomlevel, x, y, imagetype);
                    int held = tiles == null ? -1 : tiles.FindIndex(t => t.zoom == zoomlevel && t.x == x && t.y == y && t.tiletype == imagetype);
                    if (held >= 0) tile = tiles[held];
                    else tile.blank = true;
                    newtiles.Add(tile);
                }
            return newtiles;
        }

        /// <summary>
        /// Draws the tiles, the grid and everything on the map (placemarks, constructions, the
        /// current pick, GPS corrections, the walked outline) into mapbox_bitmap.
        /// </summary>
        public static void draw_tiles_to_bitmap(PictureBox mapbox, Point move_offset, Point current_pos, EarthCoordinate ecentre, TileList tiles, bool regenerated)
        {
            Size size = mapbox.ClientSize;
            if (size.Width < 1 || size.Height < 1) return;
            if (mapbox_bitmap == null || mapbox_bitmap.Size != size)
            {
                if (mapbox_bitmap != null) mapbox_bitmap.Dispose();
                mapbox_bitmap = new Bitmap(size.Width, size.Height);
            }
            using (Graphics g = Graphics.FromImage(mapbox_bitmap))
            {
                g.Clear(MappingDisplay ? Color.White : Color.LightGray);
                foreach (Tile tile in tiles)
                {
                    if (tile.blank || tile.Buffer == null) continue;
                    using (MemoryStream mem = new MemoryStream(tile.Buffer))
                    using (Bitmap bmp = new Bitmap(mem))
                        RTTint.DrawBrightBitmap(bmp, TileProgram.GetTileRect(tile), new Rectangle(Point.Empty, bmp.Size), g);
                }
                last_bounds = mapbox.ClientRectangle;
                grid_lla grid = map_grid_type == map_grid_type.wgs84 ? new grid_lla(g, last_bounds) : new grid_enl(g, last_bounds);
                grid.draw_grid(g);
                if (kml != null) kml.draw_kml_stuff(g, tilerect, zoomlevel);
                if (lli_drawer != null) lli_drawer.draw_all_tile_groups(g);
                konstructs.draw(g, tilerect, zoomlevel);
                foreach (correction_difference cd in correction_differences) cd.draw(g, tilerect, zoomlevel);
                if (pickob != null) pickob.draw(g, tilerect, zoomlevel);
                if (wdata != null) wdata.draw(g);
            }
            construct_group.draw();
            DrawDistance();
        }

        /// <summary>The ruler: a line between the two measured points and its length in metres.</summary>
        public static void DrawDistance()
        {
            if (Distearth1 == null || mapbox_bitmap == null) return;
            using (Graphics g = Graphics.FromImage(mapbox_bitmap))
            {
                Point p1 = TileProgram.ScreenPixelPos(Distearth1);
                point.Reddot(mapbox_bitmap, p1.X, p1.Y);
                if (Distearth2 == null) return;
                Point p2 = TileProgram.ScreenPixelPos(Distearth2);
                point.Reddot(mapbox_bitmap, p2.X, p2.Y);
                using (Pen pen = new Pen(Color.Red, 2))
                    g.DrawLine(pen, p1, p2);
                double b1 = 0, b2 = 0;
                double dist = distVincenty(Distearth1, Distearth2, false, ref b1, ref b2);
                DrawText(g, dist.ToString("F2", format) + " m", (p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2, 10, Color.Black, Color.Yellow, FontName);
            }
        }

        /// <summary>Text on a filled box of the back colour.</summary>
        public static void DrawText(Graphics g, string s, int x, int y, float size, Color fore, Color back, string fontname)
        {
            using (Font font = new Font(fontname, size * font_scaling))
            using (Brush forebrush = new SolidBrush(fore))
            using (Brush backbrush = new SolidBrush(back))
            {
                SizeF extent = g.MeasureString(s, font);
                if (back != fore) g.FillRectangle(backbrush, x, y, extent.Width, extent.Height);
                g.DrawString(s, font, forebrush, x, y);
            }
        }

        public static void draw_icon(Graphics g, EarthCoordinate ec, string iconname, int hotx, int hoty)
        {
            draw_icon(g, TileProgram.ScreenPixelPos(ec), iconname, hotx, hoty);
        }

        /// <summary>An icon from ImageDir centred on the point, offset by its hot spot.</summary>
        public static void draw_icon(Graphics g, Point p, string iconname, int hotx, int hoty)
        {
            try
            {
                using (Icon icon = new Icon(ImageDir() + "/" + iconname))
                    g.DrawIcon(icon, p.X - hotx, p.Y - hoty);
            }
            catch (Exception e)
            {
                diagnostic("Icon " + iconname + ": " + e.Message);
            }
        }

        /// <summary>The length of the edge a-b, written at its middle on the screen that st maps to.</summary>
        public static void draw_dimension_text(Graphics g, simpletransform st, coord a, coord b)
        {
            Point pa = st.ToScreen(a), pb = st.ToScreen(b);
            string s = get_cartesian_distancexy(a, b).ToString("F2", format);
            DrawText(g, s, (pa.X + pb.X) / 2, (pa.Y + pb.Y) / 2, 8, Color.Black, Color.White, FontName);
        }

        public static void fill_triangle(Graphics g, Color col, Point p1, Point p2, Point p3)
        {
            using (Brush brush = new SolidBrush(col))
                g.FillPolygon(brush, new Point[] { p1, p2, p3 });
        }

        /// <summary>The point a given number of pixels short of end, on the line from start.</summary>
        public static Point ShortenDistance(Point end, Point start, int pixels)
        {
            double dx = end.X - start.X, dy = end.Y - start.Y;
            double length = Math.Sqrt(dx * dx + dy * dy);
            if (length <= pixels) return start;
            double k = (length - pixels) / length;
            return new Point(start.X + (int)Math.Round(dx * k), start.Y + (int)Math.Round(dy * k));
        }

        /// <summary>The line from start to end, with an arrow head at end.</summary>
        public static void PaintArrowHead(Graphics g, Point end, Point start, Brush brush, Pen pen)
        {
            double angle = Math.Atan2(end.Y - start.Y, end.X - start.X);
            const double length = 12, spread = 0.4;
            Point left = new Point(end.X - (int)(length * Math.Cos(angle - spread)), end.Y - (int)(length * Math.Sin(angle - spread)));
            Point right = new Point(end.X - (int)(length * Math.Cos(angle + spread)), end.Y - (int)(length * Math.Sin(angle + spread)));
            g.DrawLine(pen, start, ShortenDistance(end, start, (int)length));
            g.FillPolygon(brush, new Point[] { end, left, right });
        }

        /// <summary>A square of DataPointSize pixels on each point of the path.</summary>
        public static void DrawPointsAroundLineJoints(Graphics g, Pen pen, Point[] points)
        {
            int half = DataPointSize / 2;
            using (Brush brush = new SolidBrush(pen.Color))
                foreach (Point p in points)
                    g.FillRectangle(brush, p.X - half, p.Y - half, DataPointSize, DataPointSize);
        }

        /// <summary>The map as it stands, drawn into a print page's bounds.</summary>
        public static void get_mapbox_print_output(Graphics g, Rectangle bounds)
        {
            if (mapbox_bitmap != null) g.DrawImage(mapbox_bitmap, bounds);
        }
        #endregion

        #region searching and snapping
        /// <summary>Acts on a tap for the search that a menu started (global.searchtype).</summary>
        public static void search_activate(Point p)
        {
            EarthCoordinate ec = TileProgram.EarthPos(p);
            switch (searchtype)
            {
                case search_type.delete:
                    if (kml != null)
                    {
                        List<KML.KML.nodeobject> found = kml.objects_within_search_radius(p);
                        if (found.Count > 0) kml.removenode((KML.KMLObject)found[0]);
                    }
                    searchtype = search_type.none;
                    break;
                case search_type.identify:
                    if (kml != null)
                    {
                        KML.KMLplacemark pm = kml.Find_KMLplacemark(p);
                        if (pm != null) MessageBox.Show(pm.name, "Identify");
                    }
                    searchtype = search_type.none;
                    break;
                case search_type.homepoint:
                    homeearthcoord = ec;
                    gps_transform_homecoords_to_DMS();
                    searchtype = search_type.none;
                    break;
                case search_type.distpoint1:
                    get_snap(ref ec, p);
                    Distearth1 = ec;
                    Distearth2 = null;
                    searchtype = search_type.distpoint2;
                    break;
                case search_type.distpoint2:
                    get_snap(ref ec, p);
                    Distearth2 = ec;
                    searchtype = search_type.none;
                    break;
                default:
                    lastearthcoord = ec;
                    searchtype = search_type.none;
                    break;
            }
            mainform.update_map_without_generation();
        }

        /// <summary>
        /// Puts the nearest placemark node, construction point or intersection within the search
        /// radius of the screen point into ec; false, leaving ec, when there is none.
        /// </summary>
        public static bool get_snap(ref EarthCoordinate ec, Point p)
        {
            make_kml();
            List<EarthCoordinate> found = kml.coords_within_search_radius(p);
            if (found.Count == 0)
            {
                EarthCoordinate lli = Snap_LLI_files(p);
                if (lli == null) return false;
                found.Add(lli);
            }
            ec = new EarthCoordinate(found[0]);
            return true;
        }

        /// <summary>Remembers the earth position of the tap, snapped where a node is near.</summary>
        public static void new_snap_position(Point p)
        {
            EarthCoordinate ec = TileProgram.EarthPos(p);
            if (methodtype == method_type.snap) get_snap(ref ec, p);
            lastearthcoord = ec;
        }

        /// <summary>The nearest vertex of the loaded LLI drawings to the screen point, or null.</summary>
        public static EarthCoordinate Snap_LLI_files(Point p)
        {
            if (lli_drawer == null) return null;
            return lli_drawer.closest_position_to_search_point(p);
        }
        #endregion
    }
}
