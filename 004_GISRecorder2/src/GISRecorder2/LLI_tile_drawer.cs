/*
 * Loads bounding rectangles from two lists of binary map files and draws their contents on a
 * Graphics surface. The constructor fills erects_m and a mesh size from master files, and fills
 * erects from LLI files, index-aligned with LLIfilenames. draw_all_tile_groups stores the visible
 * extent in globalrect and returns if no master rectangle overlaps it. Otherwise it draws file
 * primitives above zoom 15, then the master outlines, adding mesh lines at lower zoom. Primitive
 * points are integer offset pairs that bilinear maps onto the corner pixels in prSW to prNE, so
 * those fields must hold a file's rectangle before its records are drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace GISRecorder2
{
    public class LLI_tile_drawer
    {
        public EarthCoordinate ecSW;
        public EarthCoordinate ecNW;
        public EarthCoordinate ecNE;
        public EarthCoordinate ecSE;

        /// <summary>
        /// These are the screen pixel corners that bilinear consumes. draw_outline_box and
        /// draw_primitives overwrite them, so they describe whichever rectangle was set up most
        /// recently.
        /// </summary>
        public Point prSW;
        public Point prNW;
        public Point prSE;
        public Point prNE;

        public earthrect erect = null;
        /// <summary>
        /// Visible map extent in earth coordinates; determine_screen_drawing_area sets it, and the
        /// overlap tests read it.
        /// </summary>
        earthrect globalrect;

        List<string> LLIfilenames = new List<string>();
        List<string> LLMfilenames = new List<string>();

        List<earthrect> erects = new List<earthrect>();
        /// <summary>
        /// erects_m and mesh_size_m grow together, one entry per master file that opened. Index n
        /// in one matches index n in the other, but not necessarily LLMfilenames[n].
        /// </summary>
        List<earthrect> erects_m = new List<earthrect>();   //master
        List<Point> mesh_size_m = new List<Point>();        //master

        public LLI_tile_drawer(List<string> LLMfilenames, List<string> LLIfilenames)
        {
            // The lists are stored by reference, not copied, so later changes made by the caller
            // or by close show up on both sides.
            this.LLIfilenames = LLIfilenames;
            this.LLMfilenames = LLMfilenames;

            populate_master_bounding_rectangles();
            populate_bounding_rectangles();
        }
        public void close()
        {
            // Only the LLI filename list is emptied, and this empties the caller's list as well
            // because the reference is shared; the rectangle lists keep their entries.
            this.LLIfilenames.Clear();
        }
        private void populate_bounding_rectangles()
        {
            binreader LLI;
            foreach (string filename in LLIfilenames)
            {
                LLI = new binreader(filename);
                if (LLI.openbinary())
                {
                    LLI.rewind();

                    LLI.setposition(0);

                    // The leading Int16 is read only to move past it; the four corners follow as
                    // latitude-then-longitude doubles in SW, NW, NE, SE order.
                    Int16 version = LLI.ReadInt16();

                    ecSW = new EarthCoordinate(0, 0, 0);
                    ecSW.lat = LLI.ReadDouble();
                    ecSW.lon = LLI.ReadDouble();

                    ecNW = new EarthCoordinate(0, 0, 0);
                    ecNW.lat = LLI.ReadDouble();
                    ecNW.lon = LLI.ReadDouble();

                    ecNE = new EarthCoordinate(0, 0, 0);
                    ecNE.lat = LLI.ReadDouble();
                    ecNE.lon = LLI.ReadDouble();

                    ecSE = new EarthCoordinate(0, 0, 0);
                    ecSE.lat = LLI.ReadDouble();
                    ecSE.lon = LLI.ReadDouble();

                    // The local erect hides the public field of the same name, so that field is
                    // not set here. The constructor takes the corners in NW, SW, NE, SE order.
                    earthrect erect = new earthrect(ecNW, ecSW, ecNE, ecSE);
                    this.erects.Add(erect);
                }
                else
                {
                    // Keeps erects[k] paired with LLIfilenames[k] when a file cannot be opened.
                    this.erects.Add(null);
                }
                LLI.close();
            }
        }
        private void populate_master_bounding_rectangles()
        {
            binreader LLI;
            foreach (string filename in LLMfilenames)
            {
                LLI = new binreader(filename);
                if (LLI.openbinary())
                {
                    LLI.rewind();
                    LLI.setposition(0);

                    // After the Int16 the header holds four doubles (latitude max, latitude min,
                    // longitude max, longitude min), then two integers for the mesh.
                    Int16 version = LLI.ReadInt16();

                    double latmax = LLI.ReadDouble();
                    double latmin = LLI.ReadDouble();
                    double lonmax = LLI.ReadDouble();
                    double lonmin = LLI.ReadDouble();
                    int nx = LLI.ReadInteger();
                    int ny = LLI.ReadInteger();

                    earthrect erect = new earthrect(latmax, latmin, lonmax, lonmin);
                    this.erects_m.Add(erect);

                    // The value read into ny becomes X and the value read into nx becomes Y;
                    // draw_local_box_with_tiles reads X as its nx and Y as its ny.
                    Point mesh_size = new Point(ny, nx);
                    this.mesh_size_m.Add(mesh_size);
                }
                LLI.close();
            }
        }
        /// <summary>
        /// Maps one offset pair to a screen pixel by bilinear interpolation. With S =
        /// 2^(global.integer_word_length - 1), u = dlon/S and v = dlat/S, the result is x = SW +
        /// (SE-SW)u + (NW-SW)v + (SW-NW-SE+NE)uv. Checking the corners: u = v = 0 gives SW, u = 1
        /// with v = 0 gives SE, u = 0 with v = 1 gives NW, and u = v = 1 gives NE.
        /// </summary>
        public Point bilinear(offset_pair op)
        {
            long dlon = op.dlon;
            long dlat = op.dlat;
            // The product is rescaled once so the cross term has the same scale, S, as dlat and
            // dlon before the final shift.
            long dlatdlon = dlat * dlon >> (global.integer_word_length - 1);

            Int64 mainx = (prSE.X - prSW.X) * dlon + (prNW.X - prSW.X) * dlat +
                (prSW.X - prNW.X - prSE.X + prNE.X) * dlatdlon;
            // Shifting the magnitude and then restoring the sign truncates toward zero. A plain -3
            // >> 1 gives -2, while this path gives -(3 >> 1) = -1, which mirrors the positive
            // case.
            bool neg = mainx < 0;
            if (neg) mainx = -mainx;
            mainx >>= (global.integer_word_length - 1);
            if (neg) mainx = -mainx;
            mainx += prSW.X;

            Int64 mainy = (prSE.Y - prSW.Y) * dlon + (prNW.Y - prSW.Y) * dlat +
                (prSW.Y - prNW.Y - prSE.Y + prNE.Y) * dlatdlon;
            neg = mainy < 0;
            if (neg) mainy = -mainy;
            mainy >>= (global.integer_word_length - 1);
            if (neg) mainy = -mainy;
            mainy += prSW.Y;

            Point pr = new Point((int)mainx, (int)mainy);
            return pr;
        }
        /// <summary>
        /// Returns one point per offset pair in file order. The array is sized from the list count,
        /// so an empty list yields an empty array rather than null.
        /// </summary>
        public Point[] get_scaled_drawing_polyline(offset_pair_list_with_colour oplc)
        {
            int k = 0;
            Point[] points = new Point[oplc.op.Count];
            Point pr;
            foreach (offset_pair op in oplc.op)
            {
                pr = bilinear(op);
                points[k].X = pr.X;
                points[k].Y = pr.Y;
                k++;
            }
            return points;
        }
        public void draw_outline_box(Graphics g)
        {
            // Recomputes the shared prSW to prNE from ecSW to ecSE, so any later bilinear call
            // uses these corners.
            using (Pen pen = new Pen(Color.Red, 0))
            {
                prSW = TileProgram.ScreenPixelPos(ecSW);
                prNW = TileProgram.ScreenPixelPos(ecNW);
                prSE = TileProgram.ScreenPixelPos(ecSE);
                prNE = TileProgram.ScreenPixelPos(ecNE);

                // DrawLines draws an open polyline, so five points, with the last repeating the
                // first, close the outline NW, SW, SE, NE, NW.
                Point[] points = new Point[5];
                points[0].X = prNW.X;
                points[0].Y = prNW.Y;
                points[1].X = prSW.X;
                points[1].Y = prSW.Y;
                points[2].X = prSE.X;
                points[2].Y = prSE.Y;
                points[3].X = prNE.X;
                points[3].Y = prNE.Y;
                points[4].X = prNW.X;
                points[4].Y = prNW.Y;

                g.DrawLines(pen, points);

                // Each corner gets two 3-pixel ticks pointing outward from the box, with screen Y
                // growing downward.
                int sz = 3;
                g.DrawLine(pen, prNW.X - sz, prNW.Y, prNW.X, prNW.Y);
                g.DrawLine(pen, prNW.X, prNW.Y-sz, prNW.X, prNW.Y);
                
                g.DrawLine(pen, prNE.X + sz, prNE.Y, prNE.X, prNE.Y);
                g.DrawLine(pen, prNE.X, prNE.Y - sz, prNE.X, prNE.Y);

                g.DrawLine(pen, prSW.X - sz, prSW.Y, prSW.X, prSW.Y);
                g.DrawLine(pen, prSW.X, prSW.Y + sz, prSW.X, prSW.Y);

                g.DrawLine(pen, prSE.X + sz, prSE.Y, prSE.X, prSE.Y);
                g.DrawLine(pen, prSE.X, prSE.Y + sz, prSE.X, prSE.Y);
            }
        }
        public void draw_local_box(Graphics g, earthrect erect, Color col)
        {
            using (Pen pen = new Pen(col, 1))
            {
                // These locals hide the shared fields, so drawing a box here leaves the bilinear
                // corners untouched.
                EarthCoordinate ecSW = new EarthCoordinate(erect.latmin, erect.lonmin, 0);
                EarthCoordinate ecSE = new EarthCoordinate(erect.latmin, erect.lonmax, 0);
                EarthCoordinate ecNE = new EarthCoordinate(erect.latmax, erect.lonmax, 0);
                EarthCoordinate ecNW = new EarthCoordinate(erect.latmax, erect.lonmin, 0);

                Point prSW = TileProgram.ScreenPixelPos(ecSW);
                Point prNW = TileProgram.ScreenPixelPos(ecNW);
                Point prSE = TileProgram.ScreenPixelPos(ecSE);
                Point prNE = TileProgram.ScreenPixelPos(ecNE);

                Point[] points = new Point[5];
                points[0].X = prNW.X;
                points[0].Y = prNW.Y;
                points[1].X = prSW.X;
                points[1].Y = prSW.Y;
                points[2].X = prSE.X;
                points[2].Y = prSE.Y;
                points[3].X = prNE.X;
                points[3].Y = prNE.Y;
                points[4].X = prNW.X;
                points[4].Y = prNW.Y;

                g.DrawLines(pen, points);
            }
        }
        public void draw_local_box_with_tiles(Graphics g, earthrect erect, Color col, Point mesh_size)
        {
            using (Pen pen = new Pen(col, 1))
            {
                int nx = mesh_size.X;
                int ny = mesh_size.Y;
                EarthCoordinate ecSW = new EarthCoordinate(erect.latmin, erect.lonmin, 0);
                EarthCoordinate ecSE = new EarthCoordinate(erect.latmin, erect.lonmax, 0);
                EarthCoordinate ecNE = new EarthCoordinate(erect.latmax, erect.lonmax, 0);
                EarthCoordinate ecNW = new EarthCoordinate(erect.latmax, erect.lonmin, 0);

                Point prSW = TileProgram.ScreenPixelPos(ecSW);
                Point prSE = TileProgram.ScreenPixelPos(ecSE);
                Point prNW = TileProgram.ScreenPixelPos(ecNW);
                Point prNE = TileProgram.ScreenPixelPos(ecNE);

                int linecount, X1, Y1, X2, Y2;

                // Dividers 1 to nx-1 split the top and bottom edges into nx parts; the outline is
                // drawn afterwards, so the edges are not doubled. Multiplying before dividing
                // keeps precision: a 10-pixel edge with nx = 4 gives offsets 2, 5 and 7. An nx of
                // 0 or 1 draws no divider and never divides.
                for (linecount = 1; linecount < nx; linecount++)
                {
                    X1 = prNW.X + linecount * (prNE.X - prNW.X) / nx;
                    X2 = prSW.X + linecount * (prSE.X - prSW.X) / nx;

                    Y1 = prNW.Y + linecount * (prNE.Y - prNW.Y) / nx;
                    Y2 = prSW.Y + linecount * (prSE.Y - prSW.Y) / nx;

                    g.DrawLine(pen, X1, Y1, X2, Y2);
                }
                for (linecount = 1; linecount < ny; linecount++)
                {
                    Y1 = prNW.Y + linecount * (prSW.Y - prNW.Y) / ny;
                    Y2 = prNE.Y + linecount * (prSE.Y - prNE.Y) / ny;

                    X1 = prNW.X + linecount * (prSW.X - prNW.X) / ny;
                    X2 = prNE.X + linecount * (prSE.X - prNE.X) / ny;

                    g.DrawLine(pen, X1, Y1, X2, Y2);
                }

                Point[] points = new Point[5];
                points[0].X = prNW.X;
                points[0].Y = prNW.Y;
                points[1].X = prSW.X;
                points[1].Y = prSW.Y;
                points[2].X = prSE.X;
                points[2].Y = prSE.Y;
                points[3].X = prNE.X;
                points[3].Y = prNE.Y;
                points[4].X = prNW.X;
                points[4].Y = prNW.Y;

                g.DrawLines(pen, points);
            }
        }
        /// <summary>
        /// Returns null at the end of the file or for a record of fewer than two points, since
        /// DrawLines needs at least two. Callers skip a short record and read on.
        /// </summary>
        public offset_pair_list_with_colour get_next_oplc_from_file(binreader LLI)
        {
            // When at most one byte remains, no record is read.
            if (LLI.getposition() >= LLI.Length - 1) return null;

            offset_pair_list_with_colour oplc = null;
            Color col = Color.Black;
            List<offset_pair> op_list = new List<offset_pair>();

            // ReadOffsetPairList advances the reader past the record; col starts as Black before
            // the read.
            LLI.ReadOffsetPairList(ref op_list, ref col);
            if (op_list.Count > 1)
            {
                oplc = new offset_pair_list_with_colour();
                oplc.op = op_list;
                oplc.col = col;
            }
            return oplc;
        }
        public void draw_single_primitive(Graphics g, string filename)
        {
            binreader LLI = new binreader(filename);
            LLI.openfullbinary();
            // Records start at byte 66. search_nearest_points uses the same offset, so the two
            // must change together.
            LLI.setposition(66);

            bool run = true;
            // A null record short of the end is skipped and reading goes on. The corner fields
            // must already hold this file's rectangle, and draw_primitives sets them just before
            // calling this method.
            while (LLI.getposition() < LLI.Length - 1 && run)
            {
                offset_pair_list_with_colour oplc = get_next_oplc_from_file(LLI);
                if (oplc != null)
                {
                    using (Pen pen = new Pen(oplc.col, (float)global.MapLineThickness))
                    {
                        Point[] points = get_scaled_drawing_polyline(oplc);
                        if (points!=null) g.DrawLines(pen, points);
                    }
                }
                else if (LLI.getposition() >= LLI.Length - 1) run = false;
            }
            LLI.close();
        }
        private earthrect determine_screen_drawing_area()
        {
            EarthCoordinate ec_screen_nw = TileProgram.EarthPos(0, 0);
            EarthCoordinate ec_screen_ne = TileProgram.EarthPos(global.mainform.mapbox.Width, 0);
            EarthCoordinate ec_screen_sw = TileProgram.EarthPos(0, global.mainform.mapbox.Height);
            EarthCoordinate ec_screen_se = TileProgram.EarthPos(global.mainform.mapbox.Width, global.mainform.mapbox.Height);

            globalrect = new earthrect(ec_screen_nw, ec_screen_sw, ec_screen_ne, ec_screen_se);
            return globalrect;
        }
        public void draw_all_tile_groups(Graphics g)
        {
            // This must run first, because draw_primitives compares file rectangles against the
            // globalrect set here.
            determine_screen_drawing_area();
            bool overlapped = false;
            // Nothing is drawn unless at least one master rectangle overlaps the screen; with no
            // master files the method returns at once.
            foreach (earthrect erect in erects_m)
            {
                earthrect e1 = erect;
                if (e1.overlap_with_earthrect(globalrect))
                {
                    overlapped = true;
                }
            }
            if (!overlapped) return;

            draw_primitives(g);

            // Above zoom 15, draw_primitives has already drawn the file contents and only plain
            // outlines follow. At 15 or below, each master outline gets mesh lines instead. Every
            // master rectangle is outlined, whether or not it overlaps the screen.
            if (global.zoomlevel > 15)
            {
                Color col = Color.Red;
                foreach (earthrect erect in erects_m)
                {
                    earthrect e1 = erect;
                    draw_local_box(g, e1, col);
                }
            }
            else
            {
                Color col = Color.Red;
                for (int n = 0; n < erects_m.Count; n++)
                {
                    earthrect e1 = erects_m[n];
                    Point mesh_size = mesh_size_m[n];

                    draw_local_box_with_tiles(g, e1, col, mesh_size);
                }
            }
        }
        public bool draw_primitives(Graphics g)
        {
            if (global.zoomlevel > 15)
            {
                for (int k = 0; k < LLIfilenames.Count; k++)
                {
                    string filename = LLIfilenames[k];
                    string ext = Path.GetExtension(filename);
                    // The extension tests ignore case: .lls files are drawn only from zoom 19 up,
                    // .LLI files at any zoom above 15, and other extensions are skipped.
                    if ((ext.ToLower() == ".lls" && global.zoomlevel >= 19) ||
                        ext.ToUpper() == ".LLI")
                    {
                        earthrect erect = erects[k];
                        if (erect != null && erect.overlap_with_earthrect(globalrect))
                        {
                            // The corners are rebuilt from the rectangle's extremes, not from the
                            // corners read from the file, and stored in the shared fields that
                            // bilinear reads during draw_single_primitive.
                            ecSW = new EarthCoordinate(erect.latmin, erect.lonmin, 0);
                            ecSE = new EarthCoordinate(erect.latmin, erect.lonmax, 0);
                            ecNE = new EarthCoordinate(erect.latmax, erect.lonmax, 0);
                            ecNW = new EarthCoordinate(erect.latmax, erect.lonmin, 0);

                            prSW = TileProgram.ScreenPixelPos(ecSW);
                            prNW = TileProgram.ScreenPixelPos(ecNW);
                            prSE = TileProgram.ScreenPixelPos(ecSE);
                            prNE = TileProgram.ScreenPixelPos(ecNE);

                            draw_single_primitive(g, filename);
                        }
                    }
                }
            }
            return true;
        }
        public List<EarthCoordinate> search_nearest_points(EarthCoordinate search_point, string filename, earthrect erect, double maxlat, double maxlon)
        {
            List<EarthCoordinate> ec_list = new List<EarthCoordinate>();
            binreader LLI = new binreader(filename);
            LLI.openfullbinary();
            LLI.setposition(66);

            bool run = true;

            double deltalat = erect.latmax - erect.latmin;
            double deltalon = erect.lonmax - erect.lonmin;

            while (LLI.getposition() < LLI.Length - 1 && run)
            {
                offset_pair_list_with_colour oplc = get_next_oplc_from_file(LLI);
                if (oplc != null)
                {
                    for (int k = 0; k < oplc.op.Count; k++)
                    {
                        double lon = erect.lonmin + global.get_length_from_integer_offset_32(oplc.op[k].dlon, deltalon);
                        double lat = erect.latmin + global.get_length_from_integer_offset_32(oplc.op[k].dlat, deltalat);

                        double flat = Math.Abs(lat - search_point.lat);
                        double flon = Math.Abs(lon - search_point.lon);
                        // A point is kept when it lies within one full rectangle span of the
                        // search point on both axes.
                        if (flat < deltalat && flon < deltalon)
                        {
                            ec_list.Add(new EarthCoordinate(lat, lon, 0));
                        }
                    }
                }
            }
            LLI.close();
            return ec_list;
        }
        public EarthCoordinate closest_position_to_search_point(Point search_point)
        {
            EarthCoordinate e0 = TileProgram.EarthPos(search_point);

            // This is a point searchradius pixels right of and above the tap, and its earth offset
            // from e0 gives maxlat and maxlon. With searchradius 10 and a tap at (100, 200), p1 is
            // (110, 190).
            Point p1 = new Point(search_point.X + global.searchradius, search_point.Y - global.searchradius);
            EarthCoordinate e1 = TileProgram.EarthPos(p1);

            double maxlat = Math.Abs(e1.lat - e0.lat);
            double maxlon = Math.Abs(e1.lon - e0.lon);

            List<EarthCoordinate> ec_complete_list = new List<EarthCoordinate>();
            for (int k = 0; k < erects.Count; k++)
            {
                // Only files whose rectangle contains the tap are searched; Contains takes
                // longitude first.
                if (erects[k] != null && erects[k].Contains(e0.lon, e0.lat))
                {
                    List<EarthCoordinate> ec_local_list = search_nearest_points(e0, LLIfilenames[k], erects[k], maxlat, maxlon);
                    if (ec_local_list.Count > 0) ec_complete_list.AddRange(ec_local_list);
                }
            }
            if (ec_complete_list.Count == 0)
            {
                return null;
            }

            int position = 0;
            global.get_nearest_earthcoordinate(e0, ec_complete_list, ref position);

            return ec_complete_list[position];  //nearest position
        }
    }
}
