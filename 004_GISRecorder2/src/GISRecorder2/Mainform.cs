/*
 * Runs the main map screen of the recorder. Mouse input on the map box drives three paths:
 * dragging to pan the view, freehand strokes in COGO mode that ProcessGesture turns into circle,
 * point or line constructions, and taps that feed searches, boundary and point picks, table
 * display or double-tap actions. update_map rebuilds the tile list and view rectangle and redraws
 * the shared bitmap in global, while update_map_without_generation redraws from the current tiles
 * only. mapbox_Paint then copies that bitmap to the screen, shifted by move_offset while a drag is
 * under way. GPS positions reach the labels through ShowPos, and the load and save methods send
 * KML, KMZ and other formats to loaders and writers in global and global.kml.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Collections.Generic;
using System.Drawing;

using System.Linq;
using Ionic.Zip;

using static GISRecorder2.constructs;


namespace GISRecorder2
{
    public partial class Mainform : System.Windows.Forms.Form
    {
        /// <summary>
        /// Wires the form into the shared global state, then sizes the tile system, positions the
        /// view on the home coordinate and draws the first map.
        /// </summary>
        public Mainform()
        {
            // Must run first, so that mapbox, the labels and the buttons exist before anything
            // below uses them.
            InitializeComponent();

            // The form is published to global before prelude_loading and the rest of the setup
            // run.
            global.mainform = this;

            global.prelude_loading();

            // The use64 flag picks between the 64 and 256 sets of block size and scale factor.
            // Every later tile calculation reads these two globals.
            if (global.use64)
            {
                global.blocksize = global.blocksize64;
                global.scalefactor = global.scalefactor64;
            }
            else
            {
                global.blocksize = global.blocksize256;
                global.scalefactor = global.scalefactor256;
            }

            // The GPS list box collects CSV lines from GPSposHandler but stays hidden.
            listBoxGPS.Hide();
            
            global.laser_ace.NewLASERposEvent += LASERposHandler;

            draw_buttons_hide();

            Construction_buttons_hide();

            // The view starts on the home coordinate, and both labels show it in grid (ENL) and
            // degree-minute-second form.
            ecentre = global.homeearthcoord;
            labelENL.Text = global.Transform_enlstring(ecentre);
            label_lla.Text = global.Transform_to_DMSstring(ecentre);

            // current_pos is the screen point tied to ecentre. It starts at the middle of the map
            // box and is reset there after each pan.
            current_pos = new System.Drawing.Point(this.mapbox.ClientSize.Width / 2, this.mapbox.ClientSize.Height / 2);

            // The zoom slider is placed 10 scaled units in from the right edge of the map box and
            // 20 scaled units down. mapbox_Resize builds it again with the same formula whenever
            // the box changes size.
            global.zslider = new GISRecorderMobile.zoomsliderbar_ce(this.mapbox.ClientSize.Width - 10 * global.scale_up_factor(),
                                                                              20 * global.scale_up_factor(),
                                                                              global.zoomdefault);
            // Development builds skip the splash screen and are forced to the postprocessing
            // licence. The licence test just below then decides whether the GPS on/off control is
            // created.
            if (!global.about.development)
            {
                global.splash_screen();
            }
            else
            {
                global.about.licence = licence_type.postprocessing;
            }

            if (global.about.licence != licence_type.freeware)
            {
                // The GPS on/off control exists only for non-freeware licences. Every later use of
                // global.gpsonoff is guarded by the same licence test.
                global.gpsonoff = new GISRecorderMobile.gps_onoff();
                mapbox.Controls.Add(global.gpsonoff);
            }

            // Global start-up state must be set before the first update_map so that tiles are
            // drawn for it.
            global.new_start();
            update_map();

            // Screens wider than 240 pixels get a search radius of 40. Smaller screens keep
            // whatever value global already holds.
            if (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size.Width > 240)
            {
                //bigger screen
                global.searchradius = 40;
            }
        }
        //-------------------------------------------------------------------------
        public void GPSposHandler(object o, NewGPSposArgs eargs)
        {
            // Positions are dropped while GPS is switched off. Otherwise each one is logged to the
            // hidden list, shown in both labels and passed to global.update_mainscreen_with_gps.
            if (!global.gps_active)
                return;

            string s = eargs.e.CSVoutput;

            listBoxGPS.Items.Add(s);

            labelENL.Text = global.Transform_enlstring(eargs.e);
            label_lla.Text = global.Transform_to_DMSstring(eargs.e);

            global.update_mainscreen_with_gps(eargs.e);
        }

        /// <summary>
        /// Entry point for positions that may arrive on a non-GUI thread. Invoke runs the same
        /// method again on the UI thread and blocks the caller until it has finished.
        /// </summary>
        public void ShowPos(EarthCoordinate ec)
        {

            if (this.InvokeRequired) //only goes into loop if on non-gui thread - ie from a DGPS
            {
                ShowPosCallback d = new ShowPosCallback(ShowPos);
                Invoke(d, new object[] { ec });
            }

            else //is safe to update GUI from running thread
            {
                NewGPSposArgs e = new NewGPSposArgs(ec);

                // The flag is tested and set only on the UI thread. A position that arrives while
                // the previous one is still being handled, for example through message pumping, is
                // dropped rather than queued.
                if (processing_gps_pos) //since it can be triggered by DGPS 
                    return;
                processing_gps_pos = true;

                GPSposHandler(null, e);

                processing_gps_pos = false;
            }
        }

        //-------------------------------------------------------------------------
        public void LASERposHandler(object o, NewLASERposArgs eargs)
        {
        }

        /// <summary>
        /// Lets other code append a line to the hidden GPS list box.
        /// </summary>
        public void listboxgpsadd(string s)
        {
            listBoxGPS.Items.Add(s);
        }
        //-------------------------------------------------------------------------
        public void update_map()
        {

            // With a tile store loaded, the drawing tiles come from the store for the current zoom
            // and image type. Otherwise they are generated around ecentre and passed the previous
            // list.
            if (global.tilestore != null)
            {
                tiles = global.tilestore.get_drawing_tiles(global.zoomlevel, global.imagetype);
            }
            else
            {
                tiles = global.generate_tiles(mapbox, ecentre, tiles);
            }

            // The view's rectangle follows the centre and the zoom, so screen and earth
            // conversions match the tiles drawn under them.
            global.tilerect = TileProgram.GetStandardDefaultBounds(mapbox.ClientRectangle, global.zoomlevel, ecentre);

            //draw from global bitmap onto screen
            global.draw_tiles_to_bitmap(mapbox, move_offset, current_pos, ecentre, tiles, true);

            // Invalidate makes mapbox_Paint copy the bitmap that was just redrawn.
            mapbox.Invalidate();

            // After the pending messages are pumped, the serial and tile inhibit flags set during
            // panning are cleared, so GPS updates and tile work can resume.
            Application.DoEvents();
            serialIO.Inhibit = false;
            global.Tiles_inhibit = false;
            global.DrawDistance();
        }
        //-------------------------------------------------------------------------
        public void update_map_without_generation()
        {
			// Redraws from the existing tiles list with the false flag and leaves tilerect
			// unchanged. It is used after picks, accepts and short drags, where the view itself
			// has not moved.
			global.draw_tiles_to_bitmap(mapbox, move_offset, current_pos, ecentre, tiles, false);
			mapbox.Invalidate();
			Application.DoEvents();
			serialIO.Inhibit = false;
			global.Tiles_inhibit = false;
			global.DrawDistance();
		}

        /// <summary>
        /// Paints the shared bitmap offset by move_offset, so the map follows the finger during a
        /// drag without any tiles being rebuilt. Any exception thrown while painting is swallowed.
        /// </summary>
        private void mapbox_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;

                g.DrawImage(global.mapbox_bitmap, move_offset.X, move_offset.Y);
                global.DrawDistance();

                // gpsonoff is created only for non-freeware licences, so its marker is drawn only
                // then.
                if (global.about.licence != licence_type.freeware)
                {
                    global.gpsonoff.draw_position_marker(g);
                }

                if (global.zslider != null)
                {
                    global.zslider.draw(g);
                }

            }
            catch (Exception)
            {
            }
        }

        //-------------------------------------------------------------------------
        private void mapbox_MouseDown(object sender, MouseEventArgs e)
        {
            // Taps are ignored while tile work is inhibited, unless a pick is in progress.
            if ((global.Tiles_inhibit) && (global.pickob == null))
            {

            }
            else
            {
                if (global.methodtype == method_type.COGO)
                {
                    // A COGO stroke starts with its first point stored at index 0.
                    // mapbox_MouseMove appends the later points and mapbox_MouseUp adds the last
                    // one.
                    global.numpts = 1;
                    global.curdrawing[0].X = e.X;
                    global.curdrawing[0].Y = e.Y;

                    mousedown = true;
                }

                // If the zoom slider takes the press, no drag starts. In COGO mode the stroke
                // start has already been recorded above.
                if (global.zslider.mousedown(e.X, e.Y))
                    return;

                // start_offset is where the drag began. mapbox_MouseMove measures move_offset from
                // it.
                start_offset = new Point(e.X, e.Y);
                move_offset = new Point(0, 0);
                mousedown = true;
            }

        }
        //-------------------------------------------------------------------------

           
        private double DistFromLine(Point L1, Point L2, Point P1)
        {
            // Returns the perpendicular distance of P1 from the infinite line through L1 and L2,
            // or 0 when L1 and L2 coincide. For example, L1 (0,0), L2 (10,0) and P1 (3,4) give
            // cang 1 and sang 0, so the distance is |1 × (0 − 4)| = 4.
            double a = L2.X - L1.X;
            double b = L2.Y - L1.Y;

            if ((a == 0) && (b == 0))
                return 0;

            double hyp = Math.Sqrt(a * a + b * b);

            double cang = a / hyp;
            double sang = b / hyp;

            double dist = Math.Abs(cang * (L1.Y - P1.Y) - sang * (L1.X - P1.X));

            return dist;
        }
        //-------------------------------------------------------------------------
        private double Dist(Point P1, Point P2)
        {
            // Euclidean distance between two screen points. For example, (0,0) and (3,4) give
            // sqrt(9 + 16) = 5.
            double dist = 0;

            double DLX = (Math.Pow((P2.X - P1.X), 2));
            double DLY = (Math.Pow((P2.Y - P1.Y), 2));
            double DLsq = DLX + DLY;

            dist = Math.Sqrt(DLsq);

            return dist;
 
        }
        //-------------------------------------------------------------------------
        public static bool coincidentxy(coord a, coord b)
        {
            // Two coords count as the same position when x and y each differ by at most 10 × 0.001
            // = 0.01. z is not compared.
            double e = 0.001;

            if (( Math.Abs(a.x - b.x) <= 10.0 * e) && ( Math.Abs(a.y - b.y) <= 10.0 * e))
                return true;
            else
                return false;
        }

        //-------------------------------------------------------------------------
        public static double Interpolate(double x1, double y1, double x2, double y2, double x)
        {
            // Linear interpolation of y at x between (x1,y1) and (x2,y2). It returns 0, not y1,
            // when x1 and x2 are within 1E-10 of each other. For example, (0,10), (100,20) and x
            // 50 give 10 + 50 × 10 / 100 = 15.
            double eps = 1E-10;

            if (Math.Abs(x2 - x1) < eps)
                return 0;

            else
                return y1 + (x - x1) * (y2 - y1) / (x2 - x1);
        }
        //-------------------------------------------------------------------------
        public static void RotateFromHor(double x, double y, rotaterec r, out double rotx, out double roty)
        {

            // rotate clockwise
            rotx = x * r.csang - y * r.snang;
            // Maps a point from the baseline frame built by SetRotate back to world coordinates:
            // it rotates (x,y) by the stored cosine and sine, then adds the baseline origin. With
            // a baseline pointing along +y (cos 0, sin 1), the local point (5,0) becomes (0,5)
            // before the origin is added.
            roty = y * r.csang + x * r.snang;

            // move to origin
            rotx = rotx + r.orx;
            roty = roty + r.ory;
        }
        //-------------------------------------------------------------------------

        public static void SetRotate(double x0, double y0, double x1, double y1, out rotaterec r)
        {
            // Builds the frame of the baseline from (x0,y0) to (x1,y1): its origin, its length in
            // hypt, and the unit direction in csang and snang. For example, (0,0) to (3,4) gives
            // hypt 5, csang 0.6 and snang 0.8.
            r.orx = x0;
            r.ory = y0;

            x1 -= x0;
            y1 -= y0;

            r.hypt = x1 * x1 + y1 * y1;

            if (r.hypt > 0)
            {
                r.hypt = Math.Sqrt(r.hypt);

                r.snang = y1 / r.hypt;
                r.csang = x1 / r.hypt;
            }

            // identity for no rotation
            else
            {
                // For a zero-length baseline the frame becomes the identity with a tiny length, so
                // callers never divide by zero.
                r.hypt = 1E-8;
                r.snang = 0;
                r.csang = 1;
            }
        }

        //-------------------------------------------------------------------------

        public static void ChainAndOffset(out coord c, coord c1, coord c2, double chain, double offset, double measured)
        {
            // Finds the coord that lies chain along the baseline c1→c2 and offset across it. Local
            // y is −offset, so a positive offset lands on the clockwise side of the direction of
            // travel.
            rotaterec r;
            double scale = 1.0F;

            c = new coord(0, 0, 0);

            if (coincidentxy(c1, c2))
            {
                // When c1 and c2 coincide there is no direction, so chain is added to x and offset
                // is taken from y directly.
                c = new coord(c1);
                c.x += chain;
                c.y -= offset;
            }
            else
            {
                SetRotate(c1.x, c1.y, c2.x, c2.y, out r);
                // When a measured baseline length is given, chain and offset are scaled by
                // computed length / measured length. ProcessGesture passes 0, which keeps the
                // scale at 1.
                if (measured > 0)
                    scale = r.hypt / measured;

                c.x = chain * scale;
                c.y = -offset * scale;
                // Height is interpolated along the chain from c1.z to c2.z. It must be computed
                // before RotateFromHor overwrites c.x. Worked example: c1 (100,200), c2 (100,300),
                // chain 10 and offset 5 give hypt 100 and local (10,−5), which rotates to (5,10)
                // and ends at (105,210).
                c.z = Interpolate(0, c1.z, r.hypt, c2.z, c.x);
                RotateFromHor(c.x, c.y, r, out c.x, out c.y);
            }
        }

        //-------------------------------------------------------------------------
        private void ProcessGesture()
        {

            // Classifies the stroke in global.curdrawing[0..numpts−1] by its first point p1, its
            // last point p2, the chord length D12, the path length, and the point farthest from
            // the chord (maxoffset at pmargin). The class decides which construction is made.
            Point p1 = global.curdrawing[0];
            Point p2 = global.curdrawing[global.numpts - 1];


            double D12 = Dist(p1, p2);
            if (D12 == 0)
                D12 = 0.1;   //simulate small difference to avoid /0

            double distance = 0;
            double maxoffset = 0;
            Point sump = new Point(0, 0);
            Point pmargin = new Point(0, 0);

            double offset;

            // Along with the path length and the farthest point, the loop sums the coordinates of
            // points 1 to numpts−1 into sump. The line after the loop divides that sum by numpts
            // to get an integer centre for a circle.
            for (int i = 1; i < global.numpts; i++)
            {
                distance += Dist(global.curdrawing[i], global.curdrawing[i - 1]);

                offset = DistFromLine(p1, p2, global.curdrawing[i]);
                if (offset > maxoffset)
                {
                    maxoffset = offset;
                    pmargin = global.curdrawing[i];
                }

                sump.X = sump.X + global.curdrawing[i].X;
                sump.Y = sump.Y + global.curdrawing[i].Y;
            }

            sump.X = (sump.X + p1.X + p2.X) / global.numpts;
            sump.Y = (sump.Y + p1.Y + p2.Y) / global.numpts;

            EarthCoordinate e;
            //=================================================================
            if ((distance > 5) && ((distance / D12) > 3))
            {
                // Circle case: the path is longer than 5 pixels and more than three times the
                // chord, so the stroke looped back on itself. For example, a path of 100 whose
                // ends are 10 apart gives a ratio of 10. The centre snaps to a point near sump,
                // and the radius is typed in on the keypad.
                e = new EarthCoordinate(0, 0, 0);
                if (global.get_snap(ref e, sump))
                {
                    double rad = global.get_double_from_keypad("Radius");

                    circle c = new circle(e, rad);
                    global.konstructs.add_new_construction(c);

                    update_map();
                }
            }

            //=================================================================
            else if ((maxoffset / D12) > 0.2)
            {
                // Chain-and-offset case: the stroke bends, with its farthest point more than 0.2 ×
                // chord from the chord. For example, a deviation of 30 on a chord of 100 gives
                // 0.3. The keypad values are asked for first and are discarded if either snap
                // fails.
                double chain = global.get_double_from_keypad("Chain Dist");
                double offsetdist = global.get_double_from_keypad("Offset Dist");

                EarthCoordinate e1 = new EarthCoordinate(0, 0, 0);
                EarthCoordinate e2 = new EarthCoordinate(0, 0, 0);

                if (global.get_snap(ref e1, p1) && global.get_snap(ref e2, pmargin))
                {
                    coord c1 = new coord(0, 0, 0);
                    coord c2 = new coord(0, 0, 0);

                    if (global.Transform_to_coord(e1, ref c1) && global.Transform_to_coord(e2, ref c2))
                    {

                        // measured is 0, so ChainAndOffset applies the typed distances unscaled
                        // along the baseline from the snapped p1 to the snapped pmargin.
                        double measured = 0;
                        coord cout;

                        ChainAndOffset(out cout, c1, c2, chain, offsetdist, measured);
                        EarthCoordinate eout = new EarthCoordinate(0, 0, 0);
                        if (global.Transform_to_earthcoord(ref eout, cout))
                        {
                            constructs.point p = new constructs.point(eout);
                            global.konstructs.add_new_construction(p);

                            update_map();
                        }
                    }
                }
            }
            //=================================================================
            else 
            {
                // Straight case: for example, a deviation of 10 on a chord of 100 gives 0.1. A
                // line is made between the points snapped near the two ends of the stroke. Nothing
                // is added unless both snaps succeed.
                e = new EarthCoordinate(0, 0, 0);
                
                EarthCoordinate e2 = new EarthCoordinate(0, 0, 0);
                if (global.get_snap(ref e, p1) && global.get_snap(ref e2, p2))
                {
                    line l = new line(e, e2);
                    global.konstructs.add_new_construction(l);

                    update_map();
                }
            }
        }
		//-------------------------------------------------------------------------
		private void mapbox_MouseUp(object sender, MouseEventArgs e)
        {
       
            // The zoom slider gets first refusal. Releases with no matching press are then
            // ignored.
            if (global.zslider.mouse_up(e.X, e.Y))
                return;

            if (!mousedown)
                return;

            //=============================================================
            if ((global.methodtype == method_type.COGO) && (global.numpts > 2))
            {
                //save last
                global.curdrawing[global.numpts].X = e.X;
                // A COGO stroke with more than two points gets the release point appended, is
                // classified, and is then reset. Shorter COGO taps fall through to the pan and tap
                // handling below.
                global.curdrawing[global.numpts].Y = e.Y;
                global.numpts++;


                ProcessGesture();

                global.numpts = 0;
                mousedown = false;
            }
            //=============================================================
            else
            {
                // maxdist is the squared drag distance. The final update in the tap branch
                // rebuilds tiles only when it is over 400, that is a drag of more than 20 pixels.
                // A drag of (12,16) gives 144 + 256 = 400 and only redraws.
                int maxdist = ((move_offset.X * move_offset.X) + (move_offset.Y * move_offset.Y));

                Point pos = new Point(e.X, e.Y);

                mousedown = false;

                // The pan is committed: current_pos is moved by the drag and a new ecentre is
                // built from the old centre, the zoom, and where that point now lies relative to
                // the screen centre. current_pos then goes back to the middle for the next drag.
                current_pos = new Point(current_pos.X + move_offset.X, current_pos.Y + move_offset.Y);

                move_offset = new Point(0, 0);

                Point centrescreen = new Point(mapbox.ClientSize.Width / 2, mapbox.ClientSize.Height / 2);
                ecentre = new EarthCoordinate(ecentre, global.zoomlevel, current_pos, centrescreen);
                current_pos = new Point(mapbox.ClientSize.Width / 2, mapbox.ClientSize.Height / 2);

                //give live update of position in form of label and in the status bar
                EarthCoordinate pos_earth = TileProgram.EarthPos(pos);
                // The labels show the earth position under the release point.
                update_text_info(pos_earth);

                //=============================================================
                if (global.searchtype != search_type.none)
                {

                    // An active search takes the tap, and no snapping or picking happens.
                    global.search_activate(new System.Drawing.Point(e.X, e.Y));
                    mousedown = false;
                }
                //=============================================================
                else
                {

                    //==========================================================
                    //this is a boundary picking routine on gis transform
                    if (global.wdata != null)
                    {
                        // Boundary picking with a GIS transform: each tap must snap to an existing
                        // point. A failed snap asks whether to retry, clears wdata if the user
                        // declines, and leaves this tap unused either way.
                        EarthCoordinate ec = new EarthCoordinate(0, 0, 0);
                        if (!global.get_snap(ref ec, pos))
                        {
                            DialogResult r = MessageBox.Show("No Point with in the search radius. Try again?",
                                                    "Anchor Point",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Question,
                                                    MessageBoxDefaultButton.Button1);

                            if (r == DialogResult.No)
                            {
                                global.wdata = null;
                            }
                            return;
                        }

                        //has a guaranteed point added
                        global.wdata.add_snap(ec);
                        // Once enough snaps have been gathered, the location is fixed and the
                        // transformed polygon is turned into a completed boundary_with_gis pick.
                        // wdata is then dropped so the next tap starts fresh.
                        if (global.wdata.can_convert())
                        {
                            global.wdata.location_fix();

                            //and along with setting the points in seton to polygon, it also adds
                            //the points into seton, so the draw routine
                            //can draw it on a gis drawing on bitmap global buffer over the tiles

                            //GIS point 
                            pickobject pob = new pickobject(pickmode.boundary_with_gis);

                            pob.add(global.wdata.transformed_polygon);
                            pob.complete();

                            //free up the last seton from GIS points
                            global.wdata = null;
                        }
                    }
                    //==========================================================
                    //  GIS currently here - no snapping at all for gis transform - good for control
                    global.new_snap_position(pos);
                    //==========================================================
                    
                    
                    if ((global.pickob != null) && (global.methodtype != method_type.none))
                    {
                        // The tap is added as a pick using the current view rectangle and zoom,
                        // and the pick is drawn without rebuilding tiles.
                        global.pickob.add(global.tilerect, pos, global.zoomlevel);
                        update_map_without_generation();

                        // Point picks need only one tap, so they complete at once (add completes a
                        // plain point itself). Area picks wait for the accept button.
                        if ((global.pickob.Pickmode == pickmode.point) || (global.pickob.Pickmode == pickmode.point_with_gis))
                        {
                            // point_with_gis needs an explicit complete. Both point modes then
                            // clear pickob so that the next tap starts nothing until a new pick is
                            // set up.
                            if (global.pickob.Pickmode == pickmode.point_with_gis) global.pickob.complete();
                            global.pickob = null;
                        }
                    }
                    else if (((global.showtables) || (global.edittables)) && (global.kml != null))
                    {
                        // In table view or edit mode, the first KML object within the search
                        // radius of the tap is chosen. A tap that finds nothing leaves both modes.
                        List<KML.KML.nodeobject> templist = global.kml.objects_within_search_radius(pos);

                        if (templist.Count > 0)
                        {
                            global.searchnode = templist.First<KML.KML.nodeobject>();
                        }
                        else
                        {
                            global.showtables = false;
                            global.edittables = false;
                            return;
                        }


                        //SUPER IMPORTANT as very very bad effect on controls
                        mapbox.Controls.Clear();

                        // Clearing the map box controls also removed the GPS on/off control, so a
                        // new one is created for non-freeware licences. A failure here is ignored.
                        if (global.about.licence != licence_type.freeware)
                        {
                            try
                            {
                                global.gpsonoff = new GISRecorderMobile.gps_onoff();
                                mapbox.Controls.Add(global.gpsonoff);
                            }
                            catch (Exception)
                            {
                            }
                        }


                        update_map();
                        // the found placemark's record opens on the map
                        using (Graphics g = Graphics.FromImage(global.mapbox_bitmap))
                            global.searchnode.draw_kml_tables(mapbox, g, global.tilerect, global.zoomlevel);
                        // The table is drawn into the bitmap after update_map, because that call
                        // redraws the tiles over the bitmap. Invalidate then shows the result.
                        mapbox.Invalidate();
                        return;
                    }

                        //==========================================================
                    else //normal picking up of touch
                    {
                        // Plain tap: a double tap is two taps less than 20 pixels apart (X plus Y
                        // difference). TimeDiff divides 100-nanosecond ticks by 1,000,000, which
                        // gives whole tenths of a second, so the gap must be 0.2 to 0.9 seconds.
                        CurrTime = System.DateTime.Now;
                        Mup_Current_pos = pos;
                        int ABSDistX;
                        int ABSDistY;
                        long TimeDiff;

                        //check for double tap
                        ABSDistX = Math.Abs(Mup_Last_pos.X - Mup_Current_pos.X);
                        ABSDistY = Math.Abs(Mup_Last_pos.Y - Mup_Current_pos.Y);
                        TimeDiff = (CurrTime.Ticks - LastTime.Ticks) / 1000000;

                        if (((ABSDistX + ABSDistY) < 20 ) && 
                            (TimeDiff > 1) && ( TimeDiff < 10)) //Double Tap found
                        {

                            switch (global.DoubleTapMeans)
                            {
                                case DoubleTapType.NavigateTo:
                                    // NavigateTo puts both distance end points on the tapped place
                                    // and opens the coordinate dialog. The dialog shows latitude
                                    // and longitude for a WGS84 grid, and otherwise the grid coord
                                    // if the transform succeeds.
                                    EarthCoordinate ec = TileProgram.EarthPos(pos);

                                    global.Distearth1 = ec;
                                    global.Distearth2 = ec;
                                    
                                    System.Drawing.Point p;
                                    p = TileProgram.ScreenPixelPos(ec);

                                    //double tap to position to navigate to position
                                    if (global.map_grid_type == map_grid_type.wgs84)
                                    {
                                        IDcoordForm f = new IDcoordForm(ec);
                                        f.ShowDialog();

                                        // OK clears the distance points. Only the WGS84 path also
                                        // resets the search type.
                                        if (f.DialogResult == DialogResult.OK)
                                        { 
                                            global.Distearth1 = null;
                                            global.Distearth2 = null;
                                            global.searchtype = search_type.none;
                                        }
                                    }
                                    else
                                    {
                                        coord c = new coord(0,0,0);
                                        if (global.Transform_to_coord(ec, ref c))
                                        {

                                            IDcoordForm f = new IDcoordForm(c);
                                            f.ShowDialog();

                                            if (f.DialogResult == DialogResult.OK)
                                            {
                                                global.Distearth1 = null;
                                                global.Distearth2 = null;
                                            }
                                        }
                                    }

                                    break;
                                case DoubleTapType.PlacePoint:
                                    // PlacePoint creates, adds and completes a point_with_gis pick
                                    // in one tap, leaving no pick open afterwards.
                                    global.pickob = new pickobject(pickmode.point_with_gis);
                                    global.pickob.add(global.tilerect, pos, global.zoomlevel);
                                    update_map_without_generation();
                                    if ((global.pickob.Pickmode == pickmode.point) || (global.pickob.Pickmode == pickmode.point_with_gis))
                                    {
                                        global.pickob.complete();
                                        global.pickob = null;
                                    }
                                    break;
                                case DoubleTapType.ZoomIn:

                                    // ZoomIn raises the zoom by one, up to zoommax. ecentre is
                                    // unchanged, so the view zooms about the current centre while
                                    // the labels show the tapped position.
                                    ec = TileProgram.EarthPos(Mup_Current_pos);
                                    global.zoomlevel = global.zoomlevel + 1;
                                    if (global.zoomlevel > global.zoommax)
                                        global.zoomlevel = global.zoommax;
                                    update_map();
                                    update_text_info(ec);
                                    break;
                                default:
                                          break;
                            }
                            // After a double tap the remembered position is reset to (0,0). A
                            // third quick tap near the same spot is then not taken as another
                            // double tap.
                            Mup_Current_pos = new Point(0, 0);
                            LastTime = System.DateTime.Now;
                        }

                        // Every plain tap stamps the time and position that the next tap is
                        // compared against.
                        LastTime = System.DateTime.Now;
                     
                        Mup_Last_pos = Mup_Current_pos;
                       
                        //lets not bother on small moves, wait for next one
                        if (maxdist > 400)
                            update_map();
                        else
                            update_map_without_generation();
                    }
                }
            }
        }
        //-------------------------------------------------------------------------
        private void mapbox_MouseMove(object sender, MouseEventArgs e)
        {

            // Drags are ignored while tiles are inhibited, and the zoom slider can take the move.
            // Without a press, or while tables are shown, nothing moves.
            if (global.Tiles_inhibit)
                return;

            if (global.zslider.mouse_move(e.X, e.Y))
            {
                return;
            }


            if (!mousedown)
                return;

            if ((global.showtables) || (global.edittables))
                return;


            //=============================================================
            if (global.methodtype == method_type.COGO)
            {

                // Each move during a COGO stroke is stored at index numpts. numpts stops growing
                // at 498, so later moves keep overwriting the last slot.
                global.curdrawing[global.numpts].X = e.X;
                global.curdrawing[global.numpts].Y = e.Y;

                if (global.numpts < 498)
                    global.numpts++;

                // The red segment between the last two stored points is drawn straight onto the
                // control, not into the shared bitmap, so it disappears at the next repaint.
                // MouseDown has already stored point 0, so numpts − 2 is never negative here.
                Graphics g = mapbox.CreateGraphics();
                g.DrawLine(new Pen(Color.Red),
                                global.curdrawing[global.numpts - 1].X, global.curdrawing[global.numpts - 1].Y,
                                global.curdrawing[global.numpts - 2].X, global.curdrawing[global.numpts - 2].Y);


            }
            //=============================================================
            else
            {

                // Active picks and searches freeze the map, so taps land where they were aimed.
                if (global.pickob != null && global.methodtype != method_type.none)
                    return;

                if (global.searchtype != search_type.none)
                    return;


                // Serial input is held off while dragging. update_map and
                // update_map_without_generation release it again.
                serialIO.Inhibit = true;

                // Only the offset changes, and mapbox_Paint redraws the existing bitmap shifted by
                // it. mapbox_MouseUp folds the offset into current_pos and ecentre.
                move_offset = new Point(e.X - start_offset.X, e.Y - start_offset.Y);
                mapbox.Invalidate();
            }
        }

        //-------------------------------------------------------------------------
        private void Bloody_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel steps are passed to the zoom slider: up zooms in, down zooms out, and a zero
            // delta does nothing.
            if (e.Delta != 0)
            {
                if (e.Delta > 0) global.zslider.mousePlus();
                else global.zslider.mouseMinus();
            }
        }

        //-------------------------------------------------------------------------
        private void clear_extenddatacontrols()
        {
            // Iterates over a copied list so that removing controls does not disturb the
            // enumeration. The cast throws for controls that are not extenddatacontrol; the
            // exception is caught, so only extenddatacontrol controls are removed, hidden and
            // disposed.
            extenddatacontrol tempextenddatacontrol;
            foreach (Control control in this.Controls.Cast<Control>().ToList())
                {
                    try
                    {
                        tempextenddatacontrol = (extenddatacontrol)control;

                        this.Controls.Remove(control);

                        control.Hide();
                        control.Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }
        }
        //-------------------------------------------------------------------------
        public void closedown()
        {
            // The laser handler is unhooked before global shutdown runs, and the form is closed
            // last.
            global.laser_ace.NewLASERposEvent -= LASERposHandler;           
            global.windup_proceedings();

            this.Close();
        }
        //-------------------------------------------------------------------------
        public void clear(bool clear_tilestore)
        {
            // Empties the map state. The tile store is dropped only when asked. When no tile store
            // remains, the centre resets to (0,0,0).
            tiles.Clear();
            if (clear_tilestore && global.tilestore != null)
            {
                global.tilestore.tlist.Clear();
                global.tilestore = null;
            }

            if(global.tilestore == null)
                ecentre = new EarthCoordinate(0, 0, 0);

            // Clearing the map box controls removes the GPS on/off control as well. The menu
            // pictures are then put back before global.clear runs.
            mapbox.Controls.Clear();
            clear_extenddatacontrols();
            //this COMPLETELY screwed up the pictures - had to be done!
            image_menu1.restore_method_picture();
            image_menu1.restore_graphics_picture();

            global.clear();
        }
        //-------------------------------------------------------------------------
        public void new_centre()
        {
            // Puts the screen anchor of ecentre back at the middle of the map box without
            // redrawing.
            current_pos = new System.Drawing.Point(this.mapbox.ClientSize.Width / 2, this.mapbox.ClientSize.Height / 2);
        }
        //-------------------------------------------------------------------------
        public void LoadKMLsub(string Filename)
        {
            // overwrite ends up true only when existing KML has nodes and the user answers yes. In
            // that case the file is appended; otherwise everything is cleared and the file is
            // loaded fresh.
            bool overwrite = false;

            if(global.kml != null)
            {
                if (global.kml.rootnode.nodes.Count > 0)
                {
                    overwrite = GISRecorderMobile.MessageBoxCustom.NiceYNMessageBox(" Merge Data? ",
                                                                                    "Merge.png");
                }
                else
                {
                    overwrite = false;
                }
            }

            if (!overwrite)
            {
                clear(false);

                if (global.kml != null)
                {
                    global.kml = null;   //get rid of old reference
                }


                //The kml needs to know the transform on loading in
                global.kml = new KML.KML();
                // The file is loaded into a new KML object created after clear(false), so it
                // starts without the earlier data.
                global.kml.Load_In_KMLfile(Filename);
            }
            else
            {
                global.kml.Append_In_KMLfile(Filename);
            }

            //create a new ecentre as good as possible
            rboxrec rbox = new rboxrec();
            rbox.initialise();

            // The new centre is the mean of the coordinates summed over the KML. For example, two
            // placemarks at latitudes 50 and 52 sum to 102, and 102 / 2 gives 51.
            ecentre = new EarthCoordinate(0,0,0);

            int count = 0;
            global.kml.summed_mean(ref ecentre, ref count, ref rbox);

            // With no coordinates found, ecentre stays at (0,0,0) and the map is not redrawn.
            if (count > 0)
            {
                ecentre.lat = ecentre.lat / count;
                ecentre.lon = ecentre.lon / count;
                ecentre.alt = ecentre.alt / count;

                current_pos = new System.Drawing.Point(this.mapbox.ClientSize.Width / 2, this.mapbox.ClientSize.Height / 2);

                tiles.Clear();
                update_map();
            }
        }


        /// <summary>
        /// Extracts entries from a KMZ archive into the application directory: names containing
        /// .jpg go to its Photos subfolder and names containing .kml go to the directory itself.
        /// LoadKML then picks up the extracted KML.
        /// </summary>
        public void LoadKMZsub(string Filename)
        {

            string myDir = global.AppDir();
            DirectoryInfo di = new DirectoryInfo(myDir);

            // CreateSubdirectory makes sure Photos exists. An IOException is ignored.
            try
            {
             //needs to look in Photos directory below the kml, kmz tree
             di.CreateSubdirectory("Photos");
            }
            catch (IOException){
                
            }

            string sub_dir = myDir + "\\Photos\\";

            using (ZipFile mykmz = ZipFile.Read(Filename))
            {
                foreach (ZipEntry e in mykmz)
                {
                    string s = e.FileName.ToLower();

                    // Matching is by substring on the lower-cased name. Photo extraction failures
                    // are swallowed, while KML extraction errors reach the caller. Existing files
                    // are overwritten without asking.
                    if (s.Contains(".jpg"))
                    {
                        try
                        {
                            if (EntryStaysWithin(sub_dir, e.FileName))
                                e.Extract(sub_dir, ExtractExistingFileAction.OverwriteSilently);
                        }
                        catch (Exception)
                        {
                        }
                    }

                    if (s.Contains(".kml"))
                    {
                        if (EntryStaysWithin(myDir, e.FileName))
                            e.Extract(myDir, ExtractExistingFileAction.OverwriteSilently);
                    }
                }

            }
        }

        /// <summary>
        /// Returns true only when the entry, once resolved against baseDir, stays under baseDir.
        /// For example, base C:\App and entry ..\x.kml resolve to C:\x.kml, which gives false.
        /// </summary>
        private static bool EntryStaysWithin(string baseDir, string entryName)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
            // The trailing separator stops a sibling folder such as C:\AppOther from passing the
            // prefix test for C:\App. An empty base means the current directory.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            string target = Path.GetFullPath(Path.Combine(root, entryName));
            return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        //-------------------------------------------------------------------------
        public void LoadKML()
        {
            // Opens a file chosen by the user and sends it to a loader by its lower-cased
            // extension. .llm files go to Load_In_LLI_file.
            OpenFileDialog theDialog = new OpenFileDialog(); 
            
            //works with onboard empty card, but does not show filetypes on PC, unless remove Mobile info
            theDialog.Filter = "KML Data|*.kml|KMZ Data|*.kmz|SHP Files|*.shp|MDL Files|*.mdl;*.txt|XDB Files|*.xdb|TILES Maps|*.tiles|CSV Files|*.csv|FIXED POINT Data|*.fxd|XYZ Files|*.xyz|LLA Files|*.lla|LLM Files|*.llm";
            theDialog.Title = "Open a KML,KMZ,SHP,MDL,XDB,TILES,CSV,XYZ,LLA or LLM file";
            theDialog.FilterIndex = 0;
            
            if (theDialog.ShowDialog() == DialogResult.OK)
            {
                string extension = Path.GetExtension(theDialog.FileName);

                if (extension.ToLower() == ".kml")
                {
                    LoadKMLsub(theDialog.FileName);
                }

                if (extension.ToLower() == ".kmz")
                {
                    // The archive is unpacked first. Then the KML named like the archive (Site.KMZ
                    // gives site.kml) is loaded from the application directory and deleted
                    // afterwards. Any other extracted KML stays on disk.
                    LoadKMZsub(theDialog.FileName);

                    string s = System.IO.Path.GetFileName(theDialog.FileName);
                    s = s.ToLower();
                    s = s.Replace(".kmz", ".kml");
                    string kmldir = global.AppDir();

                    if (System.IO.File.Exists(kmldir + "\\" + s))
                    {
                        LoadKMLsub(kmldir + "\\" + s);

                        //remove the file - CANT DELETE DIRECTORY - DELETE WORKAROUND
                        System.IO.File.Delete(kmldir + "\\" + s);
                    }
                }
                else if (extension.ToLower() == ".shp")
                {
                    global.Load_In_SHPfile(theDialog.FileName);
                }
                else if ((extension.ToLower() == ".mdl") || (extension.ToLower() == ".txt"))
                {
                    global.Load_In_MDLfile(theDialog.FileName);
                }
                else if (extension.ToLower() == ".tiles")
                {
                    //loads a bitmapfile - with control points
                    global.Load_in_Tiles_file(theDialog.FileName);
                }
                else if (extension.ToLower() == ".xdb")
                {
                    global.Load_In_XDB_file(theDialog.FileName);
                }
                else if (extension.ToLower() == ".csv")
                {
                    global.Load_In_CSV_file(theDialog.FileName);
                }
                else if (extension.ToLower() == ".fxd")
                {
                    global.Load_In_FXD_file(theDialog.FileName);
                }
                else if (extension.ToLower() == ".xyz")
                {
                    global.Load_In_XYZ_file(theDialog.FileName);
                }
                else if (extension.ToLower() == ".lla")
                {
                    global.Load_In_LLA_file(theDialog.FileName);
                }
                else if (extension.ToLower() == ".llm")
                {
                    global.Load_In_LLI_file(theDialog.FileName);
                }

            }
        }
        //-------------------------------------------------------------------------
        public void SaveKML()
        {
            // Saves the KML data as KML, KMZ, zipped shapes or CSV. The dialog does not ask before
            // overwriting, and it starts with the name the KML was loaded from.
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.OverwritePrompt = false ;
            

            saveFileDialog1.Filter = "KML file(*.kml)|*.kml|KMZ file (.kmz)|*.kmz|ESRI zipped Shapes(*.zip)|*.zip|CSV file (.csv)|*.csv";

            if (global.kml != null)
                saveFileDialog1.FileName = global.kml.kmlfile;

            saveFileDialog1.FilterIndex = 0;

            if ((saveFileDialog1.ShowDialog() == DialogResult.OK))
            {
                string outputfile = saveFileDialog1.FileName;

                // The extension is lower-cased, so the extension tests below do not need to allow
                // for case.
                outputfile = global.lower_extension(outputfile);

                //rather forcefully replace extensions here
                if ((saveFileDialog1.FilterIndex == 2) && (outputfile.Contains(".kml")))
                    outputfile = outputfile.Replace(".kml", ".kmz");

                // FilterIndex counts from 1, so 2, 3 and 4 mean the KMZ, zip and CSV filters. A
                // name still ending in .kml is switched to match, for example site.kml with the
                // KMZ filter becomes site.kmz.
                if ((saveFileDialog1.FilterIndex == 3) && (outputfile.Contains(".kml")))
                    outputfile = outputfile.Replace(".kml", ".zip");

                if ((saveFileDialog1.FilterIndex == 4) && (outputfile.Contains(".kml")))
                    outputfile = outputfile.Replace(".kml", ".csv");

                
                //====================================================
                if (outputfile.Contains(".kmz"))
                {
                    // A KMZ is produced by writing a KML beside it, packaging that file, and then
                    // deleting the intermediate KML.
                    string outputfile2 = outputfile.Replace(".kmz", ".kml");
                    global.kml.Save_In_KMLfile(outputfile2);
                    global.kml.Save_In_KMZfile(outputfile2, outputfile);

                    //NECESSARY
                    if (System.IO.File.Exists(outputfile2))
                        System.IO.File.Delete(outputfile2);
                }
                    //====================================================
                else if (outputfile.Contains(".zip"))
                {
                    global.kml.Save_In_SHZfile(outputfile);
                }
                    //====================================================
               else if (outputfile.Contains(".csv"))
                {
                    global.kml.Save_In_CSVfile(outputfile);
                }
                    //====================================================
                else
                {

                    // Names that match none of the other extensions are saved as KML, with .kml
                    // appended if it is missing.
                    if (!outputfile.Contains(".kml")) outputfile += ".kml";
                    global.kml.Save_In_KMLfile(outputfile);
                }
            }
        }

        //-------------------------------------------------------------------------
        private void update_text_info(System.Drawing.Point screenpixelpos)
        {
            // Converts a screen pixel to an earth position through the current view rectangle and
            // zoom, then fills both labels.
            EarthCoordinate pos_earth = TileProgram.EarthPos(global.tilerect, screenpixelpos, global.zoomlevel);

            labelENL.Text = global.Transform_enlstring(pos_earth);
            label_lla.Text = global.Transform_to_DMSstring(pos_earth);
        }

        //-------------------------------------------------------------------------

        //reuse here when doing a zoom in event
        private void update_text_info(EarthCoordinate ec)
        {
            labelENL.Text = global.Transform_enlstring(ec);
            label_lla.Text = global.Transform_to_DMSstring(ec);
        }

        //-------------------------------------------------------------------------

        public void draw_buttons_hide()
        {
            this.but_draw_accept.Hide();
            this.but_draw_cancel.Hide();
            this.MinusPickbutton.Hide();
        }

        //-------------------------------------------------------------------------
        public void draw_buttons_show()
        {
            this.but_draw_accept.Show();
            this.but_draw_cancel.Show();
            this.MinusPickbutton.Show();
        }

        //-------------------------------------------------------------------------
        public void Construction_buttons_hide()
        {
            this.ConstructionMinus.Hide();
            
        }

        //-------------------------------------------------------------------------
        public void Construction_buttons_show()
        {
            this.ConstructionMinus.Show();

        }

        //-------------------------------------------------------------------------
        public void draw_button_hide()
        {
            this.but_draw_cancel.Hide();
        }

        //-------------------------------------------------------------------------
        public void draw_button_show()
        {
            this.but_draw_accept.Show();
        }

        //-------------------------------------------------------------------------
        private void but_draw_accept_Click(object sender, EventArgs e)
        {
            // Area picks are completed here. Point picks were already completed on the tap, so
            // they are only cleared. The buttons hide in every case.
            draw_buttons_hide();

            if (global.pickob == null)
                return;

            if (global.pickob.Pickmode != pickmode.point && (global.pickob.Pickmode != pickmode.point_with_gis))
                global.pickob.complete();
            global.pickob = null;

            update_map_without_generation();
        }
        //-------------------------------------------------------------------------
        private void but_draw_cancel_Click(object sender, EventArgs e)
        {
            // Discards the pick in progress without completing it.
            draw_buttons_hide();
            global.pickob = null;
            update_map_without_generation();
        }
        //-------------------------------------------------------------------------
        public void restore_menu(string menu_name)
        {
            //required since closing menu's also close down the mainmenu as well
            image_menu1.restore_menu_picture(menu_name);

        }

        //-------------------------------------------------------------------------
        public void hide_mainmenu()
        {
            // The GPS on/off control exists only for non-freeware licences, so it is hidden or
            // shown only then. When shown, it is brought to the front so that it stays above the
            // map.
            image_menu1.Hide();

            if (global.about.licence != licence_type.freeware)
            {
                global.gpsonoff.Hide();
            }
        }

        //-------------------------------------------------------------------------
        public void show_mainmenu()
        {
            image_menu1.Show();

            if (global.about.licence != licence_type.freeware)
            {
                global.gpsonoff.Show();
                global.gpsonoff.BringToFront();
            }
        }

        //-------------------------------------------------------------------------

        private void populate_schemalist(ToolStripComboBox combobox)
        {


            // Index 0 always holds the "<Unselected>" placeholder and is selected by default. One
            // entry follows for each .xsd file in the schema folder, named without its extension.
            combobox.Items.Clear();
            combobox.Items.Add(unselected);

            string schemaloc = global.SchemaDir();

            string[] adirs = Directory.GetFiles(schemaloc, "*.xsd");

            foreach (string dir in adirs)
            {
                if (dir != null)
                {
                    string s = System.IO.Path.GetFileNameWithoutExtension(dir);

                    combobox.Items.Add(s);

                }
            }

            combobox.SelectedIndex = 0;
        }

        //-------------------------------------------------------------------------
        private void GPSportsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        //-------------------------------------------------------------------------
        public void populate_port_combobox(ToolStripComboBox PortComboBox)
        {

            // Lists the detected ports and then COM1 to COM9. The saved GPS port is selected if it
            // is in the list; otherwise the box shows a prompt.
            List<string> mystring = global.fill_list_with_ports_available();

            foreach (string s in mystring)
            {
                PortComboBox.Items.Add(s);
            }

            //allways add in some more combi in case - since on top of PC they can hardly be referenced
            add_in_default_port_locations(PortComboBox);

            //try and locate the original port
            if (PortComboBox.Items.Contains(global.gpscomport))
            {
                PortComboBox.SelectedItem = global.gpscomport;
            }

            else
            {
                PortComboBox.Text = "Click to select";
            }
        }

        //-------------------------------------------------------------------------
        private void add_in_default_port_locations(ToolStripComboBox PortComboBox)
        {
            //add in com ports to get gps position

            for (int i = 1; i < 10; i++)
            {
                // Adds COM1 through COM9, skipping any name already in the list, so no port
                // appears twice.
                string s = "COM" + i.ToString().Trim();

                if (!(PortComboBox.Items.Contains(s)))
                    PortComboBox.Items.Add(s);
            }
        }

        //-------------------------------------------------------------------------
        private void mapbox_Resize(object sender, EventArgs e)
        {
            // The zoom slider is built again so that it keeps its place relative to the new right
            // edge, and the map is regenerated for the new size.
            global.zslider = new GISRecorderMobile.zoomsliderbar_ce(this.mapbox.ClientSize.Width - 10 * global.scale_up_factor(),
                                                                              20 * global.scale_up_factor(),
                                                                              global.zoomdefault);
            update_map();
        }

        //-------------------------------------------------------------------------
        private void MinusPickbutton_Click(object sender, EventArgs e)
        {

            // Removes the most recent pick point. It does nothing when there is no pick or it has
            // no points.
            if (global.pickob == null)
                return;

            if (global.pickob.picks.Count == 0)
                return;
            
            //delete previous point on pickponint
            global.pickob.picks.RemoveAt(global.pickob.picks.Count - 1);
            // Redraws without new tiles so the removed point disappears.
            update_map_without_generation();
        }
        //-------------------------------------------------------------------------
        public void NeedEmergencySave()
        {
            // Triggers the global emergency save with "unknown" as the reason.
            global.EmergencyCrash("unknown");
        }

        //-------------------------------------------------------------------------
        private void ConstructionMinus_Click(object sender, EventArgs e)
        {
            // Removes the newest construction and regenerates the map so that it disappears.
            global.konstructs.delete_last_construction();
            update_map();
        }

        //-------------------------------------------------------------------------

     


        private void button1_Click(object sender, EventArgs e)
        {
            // Converts a CSV file whose rows have exactly 10 fields: description, name, type,
            // easting, northing, height, id and three tags. Rows with any other count are skipped.
            string s;

            OpenFileDialog theDialog = new OpenFileDialog();  //works with onboard empty card, but does not show filetypes on PC, unless remove Mobile info
            theDialog.Filter = "CSV Data|*.csv";
            theDialog.Title = "Open a CSV";
            theDialog.FilterIndex = 0;

            if (theDialog.ShowDialog() == DialogResult.OK)
            {
                string schemaloc = theDialog.FileName;

                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "CSV file(*.csv)|*.csv";
                saveFileDialog1.FilterIndex = 0;

                if ((saveFileDialog1.ShowDialog() == DialogResult.OK))
                {
                    string outputloc = saveFileDialog1.FileName;

                    StreamReader file = new StreamReader(schemaloc);
                    StreamWriter sw = File.CreateText(outputloc);

                    while ((s = file.ReadLine()) != null)
                    {
                        string[] words = s.Split(',');

                        int count = words.Count<string>();

                        if (count == 10)
                        {
                            string desc = words[0];
                            string name = words[1];
                            string type = words[2];

                            double easting = Convert.ToDouble(words[3]);
                            double n = Convert.ToDouble(words[4]);
                            double h = Convert.ToDouble(words[5]);

                            string id = words[6];
                            string tag1 = words[7];
                            string tag2 = words[8];
                            string tag3 = words[9];

                            // Each row is read as a grid coord under the first preset, converted
                            // to an earth coordinate, and then converted back under the OSTN02
                            // preset. After the run the OSTN02 preset remains active.
                            global.presetused = "UK Ordnance Survey";
                            global.Transform_change(global.presetused);

                            coord c = new coord(easting, n, h);

                            EarthCoordinate ec = new EarthCoordinate(0, 0, 0);
                            global.Transform_to_earthcoord(ref ec, c);

                            global.presetused = "UK Ordnance Survey (OSTN02)";
                            global.Transform_change(global.presetused);

                            global.Transform_to_coord(ec, ref c);

                            // The row is written with only the three coordinate fields replaced.
                            // All other fields are copied through unchanged.
                            sw.WriteLine(desc + "," + name + "," + type + "," + c.x.ToString() + "," + c.y.ToString() + "," + c.z.ToString() + "," + id + "," + tag1 + "," + tag2 + "," + tag3);
                        }
                    }

                    file.Close();
                    sw.Close();
                }

            }
        }

        /// <summary>
        /// Lets ShowPos pass itself to Invoke so that it can run again on the UI thread.
        /// </summary>
        private delegate void ShowPosCallback(EarthCoordinate ec);
    }
}
