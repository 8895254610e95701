/*
 * Reads and writes map line files that hold a four-corner earth rectangle followed by
 * colour-tagged polylines, whose points are stored as scaled integer offsets from the south-west
 * corner. LLI_drawing loads every polyline from a reader it is given when it is built, while
 * LLI_drawing_direct reopens its file on each draw and streams the polylines one at a time. Both
 * project the corners to screen pixels. They draw only an outline box when the tile is off screen
 * or the zoom is below 15; otherwise they map each offset pair to pixels and draw the polylines
 * before the outline. LLI_tile_maker splits a rectangle into a grid of cells sized from ground
 * distance and writes each non-empty cell's polylines to a numbered file in the same
 * corner-and-offset layout. It can also write a master file describing the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GISRecorder2
{
    public class LLI_drawing
    {
        /// <summary>
        /// populate_arrays rewinds this reader and reads from position 0, so every call reloads the
        /// whole file rather than continuing where the last read stopped.
        /// </summary>
        private binreader llibinreader = null;

        /// <summary>
        /// Corners are read from the header in SW, NW, NE, SE order, latitude before longitude, and
        /// get_screen_quad projects them into the pt fields.
        /// </summary>
        public EarthCoordinate ecSW;
        public EarthCoordinate ecNW;
        public EarthCoordinate ecNE;
        public EarthCoordinate ecSE;

        /// <summary>
        /// Recomputed on every draw_primitives call, so they follow the current map position and
        /// zoom.
        /// </summary>
        public Point ptSW;
        public Point ptNW;
        public Point ptSE;
        public Point ptNE;

        /// <summary>
        /// Pixel lengths of the quad's sides. get_scaled_drawing_polyline uses only wdS and htW, so
        /// points are scaled as if the tile were the rectangle standing on its south and west
        /// sides.
        /// </summary>
        private long wdN;
        private long wdS;
        private long htE;
        private long htW;

        /// <summary>
        /// Screen bounds used to cull the whole tile and each polyline; here they are set once at
        /// construction.
        /// </summary>
        private screenrect screen;

        /// <summary>
        /// Holds only polylines with at least two points, in file order.
        /// </summary>
        public List<offset_pair_list_with_colour> oplcs = new List<offset_pair_list_with_colour>();

        enum LLI_mapping { quad_approximation, bilinear_approximation };
        /// <summary>
        /// Chooses the path in draw_primitives; nothing here changes it from quad_approximation.
        /// </summary>
        LLI_mapping lmap = LLI_mapping.quad_approximation;

        public LLI_drawing( binreader llibinreader )
        {
            this.llibinreader = llibinreader;

            // Loading happens during construction. A read failure shows a message and leaves oplcs
            // empty instead of throwing, so the object is still usable and draws just its outline.
            populate_arrays();

            screen = new screenrect(0, global.mainform.mapbox.Width, 0, global.mainform.Height);
        }

        /// <summary>
        /// Returns floor(log2 x) by counting right shifts until the value reaches zero. For
        /// example, x = 20 shifts to 10, 5, 2, 1 and then 0, giving 4; both x = 0 and x = 1 give 0.
        /// </summary>
        private uint powerof2( uint x )
        {
            long x1 = x;

            uint bits = 0;
            while ( (x1 >>= 1) != 0 )
            {
                ++bits;
            }
            return bits;
        }

        /// <summary>
        /// Parses the header corners and then reads offset lists until the data ends. It returns
        /// false when there is no reader or when any read throws.
        /// </summary>
        public bool populate_arrays()
        {
            if ( llibinreader == null ) return false;

            try
            {
                oplcs.Clear();

                binreader intin = llibinreader;

                intin.rewind();
                // Resetting to the first byte makes a repeat call reread the header instead of
                // starting at the end of the previous read.
                intin.setposition( 0 );

                // The header value is read only to step past it and is not checked.
                Int16 header = intin.ReadInt16();

                // rectangle parameters
                ecSW = new EarthCoordinate( 0, 0, 0 );
                ecSW.lat = intin.ReadDouble();
                ecSW.lon = intin.ReadDouble();

                ecNW = new EarthCoordinate( 0, 0, 0 );
                ecNW.lat = intin.ReadDouble();
                ecNW.lon = intin.ReadDouble();

                ecNE = new EarthCoordinate( 0, 0, 0 );
                ecNE.lat = intin.ReadDouble();
                ecNE.lon = intin.ReadDouble();

                ecSE = new EarthCoordinate( 0, 0, 0 );
                ecSE.lat = intin.ReadDouble();
                ecSE.lon = intin.ReadDouble();

                // The loop stops once fewer than two bytes remain, so a single trailing byte is
                // never read as a list.
                while ( intin.getposition() < intin.Length - 1 )
                {
                    Color colour = Color.Black;
                    List<offset_pair> offset_pairs = new List<offset_pair>();

                    intin.ReadOffsetPairList( ref offset_pairs, ref colour );

                    // Lists of zero or one point are dropped because Graphics.DrawLines needs at
                    // least two points.
                    if ( offset_pairs.Count > 1 )
                    {
                        offset_pair_list_with_colour oplc = new offset_pair_list_with_colour();
                        oplc.op = offset_pairs;
                        oplc.col = colour;
                        oplcs.Add( oplc );
                    }
                }
            }
            catch ( Exception e )
            {
                // Partial results are discarded so a failed load never draws half a file.
                // global.check_garbage runs before false is returned.
                MessageBox.Show( "populate_LLI_vertices error: " + e.Message );
                oplcs.Clear();
                global.check_garbage();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Screen Y grows downward, so htW = SW.Y - NW.Y is positive for a tile drawn north-up. For
        /// example, NW at y 40 and SW at y 240 gives htW = 200.
        /// </summary>
        public void get_screen_quad()
        {
            ptSW = TileProgram.ScreenPixelPos( ecSW );
            ptNW = TileProgram.ScreenPixelPos( ecNW );
            ptSE = TileProgram.ScreenPixelPos( ecSE );
            ptNE = TileProgram.ScreenPixelPos( ecNE );

            wdN = ptNE.X - ptNW.X;
            wdS = ptSE.X - ptSW.X;
            htW = ptSW.Y - ptNW.Y;
            htE = ptSE.Y - ptNE.Y;
        }

        /// <summary>
        /// The quad is recomputed first because both the overlap test and the point scaling read
        /// the pt and side-length fields.
        /// </summary>
        public void draw_primitives( Graphics g )
        {
            get_screen_quad();

            // Off-screen tiles and zoom levels below 15 skip all per-point work and draw only the
            // outline.
            if ( tile_overlap_of_screen() == false || ( global.zoomlevel < 15 ) )
            {
                draw_outline_box( g );
                return;
            }

            switch ( lmap )
            {
                case LLI_mapping.quad_approximation:
                    draw_rectangle_approximation( g );
                    break;
                case LLI_mapping.bilinear_approximation:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Offsets are fixed-point fractions with 2^(L-1) as one whole side, where L is
        /// global.integer_word_length. For example, with wdS = 200 and dlon = 2^(L-2), x =
        /// 200·2^(L-2) &gt;&gt; (L-1) = 100 pixels east of SW.
        /// </summary>
        public Point[] get_scaled_drawing_polyline( offset_pair_list_with_colour oplc )
        {
            Point[] points = new Point[oplc.op.Count];

            int i = 0;
            screenrect boundrect = new screenrect();

            foreach ( offset_pair op in oplc.op )
            {
                // The product is formed in long so a wide tile times a large offset does not
                // overflow before the shift.
                long x = wdS * op.dlon;
                x >>= ( global.integer_word_length - 1 );
                long y = htW * op.dlat;
                y >>= ( global.integer_word_length - 1 );

                points[i].X = (int)x + ptSW.X;
                // Y is subtracted because latitude offsets grow north while screen Y grows
                // downward.
                points[i].Y =  ptSW.Y - (int)y;
                boundrect.update_bound( points[i] );
                i++;
            }

            // A polyline whose pixel bounding box misses the screen returns null, and
            // draw_rectangle_approximation skips it.
            if ( screen.overlap_with_screenrect( boundrect ) == false )
            {
                return null;
            }

            return points;
        }

        /// <summary>
        /// Draws the closed NW→SW→SE→NE→NW quad with a 2-pixel red pen, plus two 3-pixel ticks at
        /// each corner.
        /// </summary>
        public void draw_outline_box( Graphics g )
        {
            using ( Pen bluepen = new Pen( Color.Red, 2 ) )
            {
                // outline of tile
                int i = 5;
                Point[] pr = new Point[i];

                pr[0].X = ptNW.X;
                pr[0].Y = ptNW.Y;
                pr[1].X = ptSW.X;
                pr[1].Y = ptSW.Y;
                pr[2].X = ptSE.X;
                pr[2].Y = ptSE.Y;
                pr[3].X = ptNE.X;
                pr[3].Y = ptNE.Y;
                pr[4].X = ptNW.X;
                pr[4].Y = ptNW.Y;

                g.DrawLines( bluepen, pr );

                // Ticks point outward: NW left and up, NE right and up, SW left and down, SE right
                // and down.
                int dd = 3;
                g.DrawLine( bluepen, ptNW.X - dd, ptNW.Y, ptNW.X, ptNW.Y );
                g.DrawLine( bluepen, ptNW.X, ptNW.Y - dd, ptNW.X, ptNW.Y );

                g.DrawLine( bluepen, ptNE.X + dd, ptNE.Y, ptNE.X, ptNE.Y );
                g.DrawLine( bluepen, ptNE.X, ptNE.Y - dd, ptNE.X, ptNE.Y );

                g.DrawLine( bluepen, ptSW.X - dd, ptSW.Y, ptSW.X, ptSW.Y );
                g.DrawLine( bluepen, ptSW.X, ptSW.Y + dd, ptSW.X, ptSW.Y );

                g.DrawLine( bluepen, ptSE.X + dd, ptSE.Y, ptSE.X, ptSE.Y );
                g.DrawLine( bluepen, ptSE.X, ptSE.Y + dd, ptSE.X, ptSE.Y );
            }
        }

        /// <summary>
        /// Each polyline gets its own pen in its colour, disposed after use. The outline is drawn
        /// last so it lies on top of the lines.
        /// </summary>
        public void draw_rectangle_approximation( Graphics g )
        {
            foreach ( offset_pair_list_with_colour oplc in oplcs )
            {
                using ( System.Drawing.Pen mypen = new System.Drawing.Pen( oplc.col ) )
                {
                    Point[] points = get_scaled_drawing_polyline( oplc );

                    if ( points != null ) g.DrawLines( mypen, points );
                }
            }
            draw_outline_box( g );
        }

        /// <summary>
        /// Reads the pt fields, so get_screen_quad must already have run for the current view.
        /// </summary>
        public bool tile_overlap_of_screen()
        {
            screenrect tile_screenrect = new screenrect( ptSW, ptNW, ptSE, ptNE );

            return screen.overlap_with_screenrect( tile_screenrect );
        }
    }



    /// <summary>
    /// Streams the same file layout as LLI_drawing but keeps only one polyline in memory at a time.
    /// It maps points by bilinear interpolation over the axis-aligned box around the corners.
    /// </summary>
    public class LLI_drawing_direct
    {
        /// <summary>
        /// Set only by draw_primitives, which opens a new reader on each call; populate_limits and
        /// get_next_oplc_from_file depend on that.
        /// </summary>
        private binreader LLI = null;
        string filename = "";

        public EarthCoordinate ecSW;
        public EarthCoordinate ecNW;
        public EarthCoordinate ecNE;
        public EarthCoordinate ecSE;

        /// <summary>
        /// Box limits: minlon comes from the west corners, maxlon from the east, minlat from the
        /// south and maxlat from the north.
        /// </summary>
        public double minlon = 0;
        public double maxlon = 0;
        public double minlat = 0;
        public double maxlat = 0;

        /// <summary>
        /// Corners of that axis-aligned box; get_screen_quad projects them into the pr fields that
        /// bilinear maps onto.
        /// </summary>
        public EarthCoordinate rtSW;
        public EarthCoordinate rtNW;
        public EarthCoordinate rtNE;
        public EarthCoordinate rtSE;

        public Point ptSW;
        public Point ptNW;
        public Point ptSE;
        public Point ptNE;

        public Point prSW;
        public Point prNW;
        public Point prSE;
        public Point prNE;

        private long wdN;
        private long wdS;
        private long htE;
        private long htW;
      
        private int wdmax;
        private int htmax;

        private screenrect screen;

        public List<offset_pair_list_with_colour> oplcs = new List<offset_pair_list_with_colour>();

        enum LLI_mapping { quad_approximation, bilinear_approximation };
        LLI_mapping lmap = LLI_mapping.quad_approximation;

        /// <summary>
        /// Only stores the file name; nothing is read until draw_primitives.
        /// </summary>
        public LLI_drawing_direct( string LLIfile )
        {
            filename = LLIfile;

            screen = new screenrect( 0, global.mainform.mapbox.Width, 0, global.mainform.Height );
        }

        /// <summary>
        /// Reads the header only and leaves the reader at the first polyline, which is where
        /// draw_rectangle_approximation starts streaming.
        /// </summary>
        public bool populate_limits()
        {
            if ( LLI == null ) return false;

            try
            {
                oplcs.Clear();

                LLI.rewind();
                LLI.setposition( 0 );

                Int16 header = LLI.ReadInt16();

                // rectangle parameters
                ecSW = new EarthCoordinate( 0, 0, 0 );
                ecSW.lat = LLI.ReadDouble();
                ecSW.lon = LLI.ReadDouble();

                ecNW = new EarthCoordinate( 0, 0, 0 );
                ecNW.lat = LLI.ReadDouble();
                ecNW.lon = LLI.ReadDouble();

                ecNE = new EarthCoordinate( 0, 0, 0 );
                ecNE.lat = LLI.ReadDouble();
                ecNE.lon = LLI.ReadDouble();

                ecSE = new EarthCoordinate( 0, 0, 0 );
                ecSE.lat = LLI.ReadDouble();
                ecSE.lon = LLI.ReadDouble();

                // For example, SW at lon 2.0 and NW at lon 1.9 give minlon = 1.9, so the box also
                // covers a leaning west edge.
                minlon = ecSW.lon < ecNW.lon ? ecSW.lon : ecNW.lon;
                maxlon = ecSE.lon > ecNE.lon ? ecSE.lon : ecNE.lon;
                minlat = ecSE.lat < ecSW.lat ? ecSE.lat : ecSW.lat;
                maxlat = ecNE.lat > ecNW.lat ? ecNE.lat : ecNW.lat;


                rtSW = new EarthCoordinate( minlat, minlon, 0 );
                rtSE = new EarthCoordinate( minlat, maxlon, 0 );
                rtNE = new EarthCoordinate( maxlat, maxlon, 0 );
                rtNW = new EarthCoordinate( maxlat, minlon, 0 );
            }
            catch ( Exception e )
            {
                MessageBox.Show( "populate_LLI_vertices error: " + e.Message );
                oplcs.Clear();
                global.check_garbage();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads one list from the current position and returns null when fewer than two bytes
        /// remain or the list is too short.
        /// </summary>
        public offset_pair_list_with_colour get_next_oplc_from_file()
        {
            if ( LLI.getposition() >= LLI.Length - 1 )
                return null;

            offset_pair_list_with_colour oplc = null;
            Color colour = Color.Black;
            List<offset_pair> offset_pairs = new List<offset_pair>();

            LLI.ReadOffsetPairList( ref offset_pairs, ref colour );

            // A list of fewer than two points returns null, and draw_rectangle_approximation
            // skips it and reads on. Null ends the drawing only once the end of the file is
            // reached.
            if ( offset_pairs.Count > 1 )
            {
                oplc = new offset_pair_list_with_colour();
                oplc.op = offset_pairs;
                oplc.col = colour;
            }

            return oplc;
        }

        /// <summary>
        /// Both quads are projected: pr for mapping points, and pt for the outline and the
        /// screen-overlap test.
        /// </summary>
        public void get_screen_quad()
        {
            prSW = TileProgram.ScreenPixelPos( rtSW );
            prNW = TileProgram.ScreenPixelPos( rtNW );
            prSE = TileProgram.ScreenPixelPos( rtSE );
            prNE = TileProgram.ScreenPixelPos( rtNE );

            ptSW = TileProgram.ScreenPixelPos( ecSW );
            ptNW = TileProgram.ScreenPixelPos( ecNW );
            ptSE = TileProgram.ScreenPixelPos( ecSE );
            ptNE = TileProgram.ScreenPixelPos( ecNE );

            wdN = ptNE.X - ptNW.X;
            wdS = ptSE.X - ptSW.X;
            htW = ptSW.Y - ptNW.Y;
            htE = ptSE.Y - ptNE.Y;
            htmax = (int)( htW > htE ? htW : htE );
            wdmax = (int)( wdN > wdS ? wdN : wdS );
        }

        /// <summary>
        /// Returns false only when populate_limits fails; both drawing paths close the reader
        /// before returning true.
        /// </summary>
        public bool draw_primitives( Graphics g )
        {
            // Rebuilt here so the culling bounds follow the current map box size.
            screen = new screenrect( 0, global.mainform.mapbox.Width, 0, global.mainform.Height );
            LLI = new binreader( filename );
            LLI.openfullbinary();

            if ( populate_limits() == false )
            {
                return false;
            }
            get_screen_quad();

            if ( tile_overlap_of_screen() == false || ( global.zoomlevel < 15 ) )
            {
                draw_outline_box( g );
                LLI.close();
                return true;
            }

            switch ( lmap )
            {
                case LLI_mapping.quad_approximation:
                    draw_rectangle_approximation( g );
                    break;
                case LLI_mapping.bilinear_approximation:
                    break;
                default:
                    break;
            }
            LLI.close();
            return true;
        }

        /// <summary>
        /// Maps (u, v), fixed point with 2^(L-1) as 1, by P = SW + (SE−SW)u + (NW−SW)v +
        /// (SW−NW−SE+NE)uv; uu rescales u·v by one shift so all terms share that scale. Example:
        /// SW(0,100), SE(200,100), NW(0,0), NE(200,0), u = v = 2^(L-2): a = 200u &gt;&gt; (L-1) =
        /// 100, and b = −100v gives −50, plus 100 = 50, which is the centre (100,50).
        /// </summary>
        public Point bilinear( offset_pair op )
        {
            long u = op.dlon;
            long v = op.dlat;
            long uu = ( v * u ) >> ( global.integer_word_length - 1 );

            long a = ( prSE.X - prSW.X ) * u;
            a += ( prNW.X - prSW.X ) * v;
            a += ( prSW.X - prNW.X - prSE.X + prNE.X ) * uu;

            // Right-shifting a negative long rounds toward negative infinity. Negating around the
            // shift makes it truncate toward zero instead, so −150.5 pixels becomes −150, not
            // −151.
            bool flip = a < 0;
            if ( flip ) a = -a;
            a >>= ( global.integer_word_length - 1 );
            if ( flip ) a = -a;
            a += prSW.X;

            long b = ( prSE.Y - prSW.Y ) * u;
            b += ( prNW.Y - prSW.Y ) * v;
            b += ( prSW.Y - prNW.Y - prSE.Y + prNE.Y ) * uu;

            flip = b < 0;
            if ( flip ) b = -b;
            b >>= ( global.integer_word_length - 1 );
            if ( flip ) b = -b;
            b += prSW.Y;

            Point t = new Point( (int)a, (int)b );

            return t;
        }

        /// <summary>
        /// Works like LLI_drawing's version, except that each point goes through bilinear.
        /// </summary>
        public Point[] get_scaled_drawing_polyline( offset_pair_list_with_colour oplc )
        {
            Point[] points = new Point[oplc.op.Count];

            int i = 0;
            screenrect boundrect = new screenrect();

            Point pt;

            foreach ( offset_pair op in oplc.op )
            {
                pt = bilinear( op );

                points[i].X = pt.X;
                points[i].Y = pt.Y;
                boundrect.update_bound( points[i] );
                i++;
            }

            if ( screen.overlap_with_screenrect( boundrect ) == false )
            {
                return null;
            }

            return points;
        }

        /// <summary>
        /// Outlines the actual corner quad (pt), not the axis-aligned box.
        /// </summary>
        public void draw_outline_box( Graphics g )
        {
            using ( Pen bluepen = new Pen( Color.Red, 0 ) )
            {
                // outline of tile
                int i = 5;
                Point[] pr = new Point[i];

                pr[0].X = ptNW.X;
                pr[0].Y = ptNW.Y;
                pr[1].X = ptSW.X;
                pr[1].Y = ptSW.Y;
                pr[2].X = ptSE.X;
                pr[2].Y = ptSE.Y;
                pr[3].X = ptNE.X;
                pr[3].Y = ptNE.Y;
                pr[4].X = ptNW.X;
                pr[4].Y = ptNW.Y;

                g.DrawLines( bluepen, pr );

                int dd = 3;
                g.DrawLine( bluepen, ptNW.X - dd, ptNW.Y, ptNW.X, ptNW.Y );
                g.DrawLine( bluepen, ptNW.X, ptNW.Y - dd, ptNW.X, ptNW.Y );

                g.DrawLine( bluepen, ptNE.X + dd, ptNE.Y, ptNE.X, ptNE.Y );
                g.DrawLine( bluepen, ptNE.X, ptNE.Y - dd, ptNE.X, ptNE.Y );

                g.DrawLine( bluepen, ptSW.X - dd, ptSW.Y, ptSW.X, ptSW.Y );
                g.DrawLine( bluepen, ptSW.X, ptSW.Y + dd, ptSW.X, ptSW.Y );

                g.DrawLine( bluepen, ptSE.X + dd, ptSE.Y, ptSE.X, ptSE.Y );
                g.DrawLine( bluepen, ptSE.X, ptSE.Y + dd, ptSE.X, ptSE.Y );
            }
        }

        /// <summary>
        /// Streams from wherever populate_limits left the reader. Short lists come back as null and
        /// are skipped, and the loop ends when the data runs out.
        /// </summary>
        public void draw_rectangle_approximation( Graphics g )
        {
            bool keepgoing = true;
            while ( LLI.getposition() < LLI.Length - 1 && keepgoing )
            {
                offset_pair_list_with_colour oplc = get_next_oplc_from_file();
                if ( oplc != null )
                {
                    using ( System.Drawing.Pen mypen = new System.Drawing.Pen( oplc.col ) )
                    {
                        Point[] points = get_scaled_drawing_polyline( oplc );

                        if ( points != null ) g.DrawLines( mypen, points );
                    }
                }
                else if ( LLI.getposition() >= LLI.Length - 1 )
                    keepgoing = false;
            }
            draw_outline_box( g );
        }

        /// <summary>
        /// Tests the actual corner quad against the screen, not the box.
        /// </summary>
        public bool tile_overlap_of_screen()
        {
            screenrect tile_screenrect = new screenrect( ptSW, ptNW, ptSE, ptNE );

            return screen.overlap_with_screenrect( tile_screenrect );
        }
    }

    /// <summary>
    /// Cuts the data rectangle into a grid and writes each cell's selected polylines to its own
    /// file, in the layout the drawing classes read.
    /// </summary>
    public class LLI_tile_maker
    {
        /// <summary>
        /// Grid size set by find_sensible_dimensions during construction.
        /// </summary>
        public int lat_tiles = 0;
        public int lon_tiles = 0;
        /// <summary>
        /// Counts cells visited by the current determine_tile_set call; section_counter instead
        /// counts written files and is never reset.
        /// </summary>
        public int counter = 0;

        /// <summary>
        /// Size of one grid cell in degrees.
        /// </summary>
        private double dlon = 0;
        private double dlat = 0;
        private earthrect globalrect;
        private List<earthcoordinate_list_with_colour> elcs = new List<earthcoordinate_list_with_colour>();

        public int section_counter = 0;

        /// <summary>
        /// Set by stop_operations_now and checked after each cell; halted reports that the run
        /// stopped early.
        /// </summary>
        bool interuppt = false;
        public bool halted = false;

        /// <summary>
        /// Fixed target position used as the data centre when debug is true.
        /// </summary>
        private double MY_LAT = 53.9618081388889;
        private double MY_LON = -1.54812611111111;
        private double MY_ALT = 178.35;

        private EarthCoordinate globalcentre;
        private EarthCoordinate debugcentre;

        /// <summary>
        /// When true, used_lat and used_lon shift coordinates so the data's centre lands on
        /// debugcentre.
        /// </summary>
        public bool debug = false;

        private string filename = "";

        public LLI_tile_maker( string filename, earthrect erect, List<earthcoordinate_list_with_colour> elcs )
        {
            this.filename = filename;
            globalrect = erect;
            // Computed from the rectangle before any debug shift.
            globalcentre = new EarthCoordinate( ( globalrect.latmin + globalrect.latmax ) / 2.0, ( globalrect.lonmin + globalrect.lonmax ) / 2.0, 0.0 );
            debugcentre = new EarthCoordinate( MY_LAT, MY_LON, MY_ALT );
            this.elcs = elcs;

            move_population();
            find_sensible_dimensions();
        }

        /// <summary>
        /// Subtracts the centre difference; for example, if the data centre is 2.0 degrees north of
        /// debugcentre, every latitude moves 2.0 south.
        /// </summary>
        private double used_lat( double lat )
        {
            if ( debug == false ) return lat;

            lat -= ( globalcentre.lat - debugcentre.lat );
            return lat;
        }

        private double used_lon( double lon )
        {
            if ( debug == false ) return lon;

            lon -= ( globalcentre.lon - debugcentre.lon );
            return lon;
        }

        /// <summary>
        /// Shifts the EarthCoordinate objects in the passed lists in place, so the caller's data
        /// moves as well.
        /// </summary>
        private void move_population()
        {
            if ( debug == false ) return;

            globalrect.latmin = used_lat( globalrect.latmin );
            globalrect.lonmin = used_lon( globalrect.lonmin );
            globalrect.latmax = used_lat( globalrect.latmax );
            globalrect.lonmax = used_lon( globalrect.lonmax );

            foreach ( earthcoordinate_list_with_colour ecl in elcs )
            {
                foreach ( EarthCoordinate ec in ecl.ecoords )
                {
                    ec.lat = used_lat( ec.lat );
                    ec.lon = used_lon( ec.lon );
                }
            }
        }

        /// <summary>
        /// Measures width along the south edge and height along the west edge with Vincenty
        /// distance, ignoring a1 and a2. It divides by global.sensible_tile_width and rounds up.
        /// For example, 2500 over 1000 gives 3 columns, and a 0.03-degree span gives dlon = 0.01. A
        /// zero-width rectangle gives zero columns, so no cells are written.
        /// </summary>
        private bool find_sensible_dimensions()
        {
            EarthCoordinate loc = new EarthCoordinate();
            double a1 = 0;
            double a2 = 0;

            EarthCoordinate global_SW = new EarthCoordinate( globalrect.latmin, globalrect.lonmin, 0 );
            EarthCoordinate global_SE = new EarthCoordinate( globalrect.latmin, globalrect.lonmax, 0 );
            EarthCoordinate global_NW = new EarthCoordinate( globalrect.latmax, globalrect.lonmin, 0 );

            double wd = global_gps.distVincenty( global_SE, global_SW, false, ref a1, ref a2 );
            double ht = global_gps.distVincenty( global_NW, global_SW, false, ref a1, ref a2 );

            double littiles_across = Math.Ceiling( wd / global.sensible_tile_width );
            double littiles_up = Math.Ceiling( ht / global.sensible_tile_width );

            dlon = ( globalrect.lonmax - globalrect.lonmin ) / littiles_across;
            dlat = ( globalrect.latmax - globalrect.latmin ) / littiles_up;

            lon_tiles = (int)littiles_across;
            lat_tiles = (int)littiles_up;

            return true;
        }

        /// <summary>
        /// Keeps whole lists that inside_rectangle accepts, as the same objects rather than copies.
        /// </summary>
        private List<earthcoordinate_list_with_colour> choose_list_in_rectangle( earthrect erect )
        {
            List<earthcoordinate_list_with_colour> myreturn = new List<earthcoordinate_list_with_colour>();

            foreach ( earthcoordinate_list_with_colour ecl in elcs )
            {
                if ( ecl.inside_rectangle( erect ) == true )
                {
                    myreturn.Add( ecl );
                }
            }
            return myreturn;
        }

        /// <summary>
        /// The bounds are fitted to the chosen points, so a section's corners hug its data rather
        /// than the grid cell.
        /// </summary>
        private earthrect get_bounds_box( List<earthcoordinate_list_with_colour> chosen )
        {
            earthrect revised_globalrect = new earthrect();

            foreach ( earthcoordinate_list_with_colour ecl in chosen )
            {
                foreach ( EarthCoordinate ec in ecl.ecoords )
                {
                    revised_globalrect.update_bound( ec );
                }
            }
            return revised_globalrect;
        }

        /// <summary>
        /// Visits columns west to east and, inside each, rows south to north. just_big selects .LLI
        /// section files plus a master file; otherwise the sections are .lls files.
        /// </summary>
        public void determine_tile_set( bool just_big )
        {
            interuppt = false;
            halted = false;
            counter = 0;

            // The master file is written before any section, named with the current
            // section_counter.
            if ( just_big ) save_master_data();

            for ( int xtile = 0; xtile < lon_tiles; xtile++ )
            {
                double lonmin = xtile * dlon + globalrect.lonmin;
                double lonmax = lonmin + dlon;
                for ( int ytile = 0; ytile < lat_tiles; ytile++ )
                {
                    counter++;
                    double latmin = ytile * dlat + globalrect.latmin;
                    double latmax = latmin + dlat;

                    earthrect locrect = new earthrect( latmin, lonmin, latmax, lonmax );

                    List<earthcoordinate_list_with_colour> chosen = choose_list_in_rectangle( locrect );

                    save_mapsection( chosen, just_big );

                    // Lets pending window messages run after each cell, which is how
                    // stop_operations_now can be called during the loop.
                    System.Windows.Forms.Application.DoEvents();

                    if ( interuppt == true )
                    {
                        halted = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a header value, the grid rectangle as latmin, lonmin, latmax, lonmax, then
        /// lat_tiles and lon_tiles. For base name roads and section_counter 0 the file is
        /// roads_0.LLM beside the source, and any existing file with that name is deleted first.
        /// </summary>
        private bool save_master_data()
        {
            string directory = System.IO.Path.GetDirectoryName( filename );
            string sim_filename = System.IO.Path.GetFileNameWithoutExtension( filename );
            string extension = ".LLM";

            sim_filename = sim_filename + "_" + section_counter.ToString().Trim() + extension;
            string full_sim_filename = directory + "\\" + sim_filename;
            if ( System.IO.File.Exists( full_sim_filename ) ) System.IO.File.Delete( full_sim_filename );

            binwriter intout = new binwriter( full_sim_filename );
            if ( intout.open() == false )
                return false;

            Int16 hdr = 104;
            intout.Write( hdr );
            intout.Write( globalrect.latmin );
            intout.Write( globalrect.lonmin );
            intout.Write( globalrect.latmax );
            intout.Write( globalrect.lonmax );

            intout.Write( lat_tiles );
            intout.Write( lon_tiles );
            intout.close();
            return true;
        }

        private bool save_mapsection( List<earthcoordinate_list_with_colour> chosen, bool just_big )
        {
            // An empty cell writes nothing and does not advance section_counter.
            if ( chosen.Count == 0 ) return false;

            earthrect er = get_bounds_box( chosen );

            EarthCoordinate ecSW = new EarthCoordinate( er.latmin, er.lonmin, 0 );
            EarthCoordinate ecSE = new EarthCoordinate( er.latmin, er.lonmax, 0 );
            EarthCoordinate ecNW = new EarthCoordinate( er.latmax, er.lonmin, 0 );
            EarthCoordinate ecNE = new EarthCoordinate( er.latmax, er.lonmax, 0 );

            // The counter is advanced before naming, so after a master file roads_0.LLM the first
            // section is roads_1.
            section_counter++;
            string directory = System.IO.Path.GetDirectoryName( filename );
            string sim_filename = System.IO.Path.GetFileNameWithoutExtension( filename );
            string extension = just_big ? ".LLI" : ".lls";

            sim_filename = sim_filename + "_" + section_counter.ToString().Trim() + extension;
            string full_sim_filename = directory + "\\" + sim_filename;
            if ( System.IO.File.Exists( full_sim_filename ) ) System.IO.File.Delete( full_sim_filename );

            binwriter intout = new binwriter( full_sim_filename );
            if ( intout.open() == false ) return false;

            // Corners are written in SW, NW, NE, SE order, latitude then longitude, which matches
            // the order both drawing classes read.
            Int16 hdr = 104;
            intout.Write( hdr );
            intout.Write( ecSW.lat );
            intout.Write( ecSW.lon );
            intout.Write( ecNW.lat );
            intout.Write( ecNW.lon );
            intout.Write( ecNE.lat );
            intout.Write( ecNE.lon );
            intout.Write( ecSE.lat );
            intout.Write( ecSE.lon );

            double scale_lon = global.get_scale_shifts( ecSE.lon - ecSW.lon );
            double scale_lat = global.get_scale_shifts( ecNW.lat - ecSW.lat );

            foreach ( earthcoordinate_list_with_colour ecl in chosen )
            {
                List<offset_pair> op_list = new List<offset_pair>();

                foreach ( EarthCoordinate ec in ecl.ecoords )
                {
                    // The bounds box is built from these same points, so both offsets are zero or
                    // positive, matching the unsigned quantised values.
                    double dlon = ec.lon - ecSW.lon;
                    double dlat = ec.lat - ecSW.lat;

                    uint nearest_dlon = global.get_nearest_scaled_value_32( dlon, scale_lon );
                    uint nearest_dlat = global.get_nearest_scaled_value_32( dlat, scale_lat );

                    // The constructor takes latitude first; the readers then use op.dlon for x and
                    // op.dlat for y.
                    offset_pair op = new offset_pair( nearest_dlat, nearest_dlon );
                    op_list.Add( op );
                }
                intout.WriteOffsetPairList( op_list, ecl.col );
            }
            intout.close();

            return true;
        }

        /// <summary>
        /// Only raises the flag; determine_tile_set notices it after the current cell's file is
        /// written, then sets halted and returns.
        /// </summary>
        public void stop_operations_now()
        {
            interuppt = true;
        }
    }
}
