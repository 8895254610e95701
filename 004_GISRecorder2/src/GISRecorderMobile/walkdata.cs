/*
 * Places a walked outline, recorded in local easting/northing/level, onto the earth using the two
 * surveyed snaps. location_fix() converts the snaps to local coordinates through global.transform
 * and shifts the outline so its first anchor vertex lands on the first snap. It then turns the
 * outline by the angle between the anchor pairs and converts each vertex back to
 * latitude/longitude. location_fix(bool) instead walks the outline from snap1 in geodesic steps,
 * taking each leg's length from the outline and its direction from quarter turns found by
 * next_direction and new_bearing. draw marks the snaps, and diagtest compares pixel, spheroidal
 * and local results.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GISRecorderMobile
{
    /// <summary>
    /// Walked outline in local x/y/z plus two surveyed anchors, snap1 and snap2, that tie it to the
    /// map. Both location_fix overloads clear transformed_polygon and then append their
    /// latitude/longitude/altitude results to it.
    /// </summary>
    public class walkdata
    {
        public List<GISRecorder2.coord> polygon = new List<GISRecorder2.coord>();
        /// <summary>
        /// -1 means unset; only location_fix() uses the two anchor indices, as positions in
        /// polygon, so both must be valid by then.
        /// </summary>
        public int anchor_index1 = -1;
        public int anchor_index2 = -1;
        public GISRecorder2.EarthCoordinate snap1 = null;
        public GISRecorder2.EarthCoordinate snap2 = null;
        public List<GISRecorder2.EarthCoordinate> transformed_polygon = new List<GISRecorder2.EarthCoordinate>();

        /// <summary>
        /// Keeps the caller's list itself, not a copy, so later edits to that list change what both
        /// location_fix overloads read.
        /// </summary>
        public walkdata(int index1, int index2, List<GISRecorder2.coord> polygon)
        {
            this.polygon = polygon;
            this.anchor_index1 = index1;
            this.anchor_index2 = index2;
        }

        /// <summary>
        /// The first call fills snap1, and every later call overwrites snap2; for example, three
        /// calls leave the first snap in snap1 and the third in snap2.
        /// </summary>
        public void add_snap(GISRecorder2.EarthCoordinate snap)
        {
            if (snap1 == null)
                snap1 = snap;
            else
                snap2 = snap;
        }

        public void add_snap1(GISRecorder2.EarthCoordinate snap1)
        {
            this.snap1 = snap1;
        }

        public void add_snap2(GISRecorder2.EarthCoordinate snap2)
        {
            this.snap2 = snap2;
        }

        /// <summary>
        /// Both location_fix overloads read both snaps, so this is the check to make before calling
        /// either one.
        /// </summary>
        public bool can_convert()
        {
            if (snap1 == null || snap2 == null)
                return false;
            else
                return true;
        }

        //
        // use a transformation to convert walk around a closed traverse (the polygon) into geocentric coordinates
        //
        public bool location_fix()
        {
            // Returns false before touching the outline when no transform exists, when the
            // transform is not valid, or when either snap fails to convert; the message boxes
            // cover only the first two cases.
            if (GISRecorder2.global.transform == null)
            {
                MessageBox.Show("There does not appear to be any transformation used between the elliptic coordinates (Lat,Lon,Alt) and the local cartesion one (Easting, Northing, Level). You must do this before you can link the walk about geometry to you map!");
                return false;
            }

            // this is by using a transformation from the master datum to the local datum
            if (!GISRecorder2.global.transform.is_transformation_valid())
            {
                MessageBox.Show("Sorry, there is a problem converting from elliptic to local coordinates. Either your Datum or Preset selections are not defined.");
                return false;
            }

            GISRecorder2.coord anchor1 = new GISRecorder2.coord(0.0, 0.0, 0.0);
            GISRecorder2.coord anchor2 = new GISRecorder2.coord(0.0, 0.0, 0.0);

            if (!GISRecorder2.global.transform.from_wgs84_lla_to_enl(this.snap1, ref anchor1))
                return false;
            if (!GISRecorder2.global.transform.from_wgs84_lla_to_enl(this.snap2, ref anchor2))
                return false;

            GISRecorder2.coord p1 = polygon[this.anchor_index1];
            GISRecorder2.coord p2 = polygon[this.anchor_index2];
            // ang compares the anchor segment in local coordinates with the same segment of the
            // walked outline; it is used below only through its cosine and sine.
            double ang = GISRecorder2.global.FindAngleBetween(anchor1, anchor2, p1, p2);

            // now use this to set the coordinates

            GISRecorder2.coord move = new GISRecorder2.coord(anchor1.x - p1.x, anchor1.y - p1.y, anchor1.z - p1.z);

            // Adding move puts polygon[anchor_index1] exactly on anchor1. For example, vertex
            // (2,3,0) and anchor (100,200,5) give move (98,197,5), and every vertex, levels
            // included, shifts by that amount.
            List<GISRecorder2.coord> moved = new List<GISRecorder2.coord>();

            foreach (GISRecorder2.coord old in polygon)
            {
                GISRecorder2.coord p = old;
                GISRecorder2.coord p2m = new GISRecorder2.coord(p.x + move.x, p.y + move.y, p.z + move.z);
                moved.Add(p2m);
            }

            // now rotate them around p1 to p2

            GISRecorder2.rotaterec rot = new GISRecorder2.rotaterec();
            // The rotation is centred on anchor1, which after the shift is also the first anchor
            // vertex, so that vertex stays fixed while the rest turn about it; hypt holds the
            // horizontal distance between the two anchors.
            rot.orx = anchor1.x;
            rot.ory = anchor1.y;
            rot.hypt = GISRecorder2.global.get_cartesian_distancexy(anchor1, anchor2);
            rot.csang = Math.Cos(ang);
            rot.snang = Math.Sin(ang);

            List<GISRecorder2.coord> rotated = new List<GISRecorder2.coord>();

            foreach (GISRecorder2.coord old in moved)
            {
                GISRecorder2.coord p = old;
                GISRecorder2.coord new_p = new GISRecorder2.coord();
                double dx = 0.0;
                double dy = 0.0;

                GISRecorder2.global.RotateToHor(p.x, p.y, rot, out dx, out dy);
                // RotateToHor gives offsets from the centre, which are added back to anchor1; the
                // level keeps its shifted value and is not rotated.
                new_p = new GISRecorder2.coord(rot.orx + dx, rot.ory + dy, p.z);
                rotated.Add(new_p);
            }

            // now convert them back to elliptic

            this.transformed_polygon.Clear();
            foreach (GISRecorder2.coord old in rotated)
            {
                GISRecorder2.coord p = old;
                GISRecorder2.EarthCoordinate es_p = new GISRecorder2.EarthCoordinate(0.0, 0.0, 0.0);

                // A vertex whose conversion fails is skipped, so transformed_polygon can end up
                // shorter than polygon, with later points at lower indices, and the method still
                // returns true.
                if (GISRecorder2.global.transform.from_enl_to_wgs84_lla(ref es_p, p))
                {
                    this.transformed_polygon.Add(es_p);
                }
            }

            return true;
        }

        // this is to confirm if the turns are correct or not
        private enum direction
        {
            /// <summary>
            /// next_direction gives unknown for indices it cannot judge, and new_bearing then
            /// leaves the bearing as it is, the same as for forward.
            /// </summary>
            left,
            forward,
            right,
            backward,
            unknown
        }

        /// <summary>
        /// Judges the turn at polygon[index-1]: a rotation is built from the segment index-2 to
        /// index-1, and polygon[index] is passed through it. A sideways offset above 0.01 means
        /// left, below -0.01 means right. Otherwise the point counts as backward when its forward
        /// offset is less than rot.hypt, and as forward when not. Indices below 2 or past the end
        /// give unknown.
        /// </summary>
        private walkdata.direction next_direction(int index)
        {
            walkdata.direction newdir = direction.unknown;

            if (index < 2)
                return newdir;
            if (index >= polygon.Count)
                return newdir;

            GISRecorder2.rotaterec rot = GISRecorder2.global.SetRotate(polygon[index-2], polygon[index-1]);

            GISRecorder2.coord dxy = new GISRecorder2.coord();

            GISRecorder2.global.RotateToHor(polygon[index], rot, ref dxy);

            if (dxy.y > 0.01)
                newdir = walkdata.direction.left;
            else if (dxy.y < -0.01)
                newdir = walkdata.direction.right;
            else if (dxy.x < rot.hypt)
                newdir = walkdata.direction.backward;
            else
                newdir = walkdata.direction.forward;

            return newdir;
        }

        /// <summary>
        /// Applies the turn at vertex poly_index, heading toward poly_index+1: right adds 90,
        /// backward 180 and left 270, so a bend of any angle becomes a whole number of quarter
        /// turns. The result is wrapped into [0,360); for example, 300 with a right turn gives 390,
        /// which wraps to 30. At the last vertex or beyond, the bearing comes back unchanged and
        /// unwrapped.
        /// </summary>
        private double new_bearing(double old_bearing, int poly_index)
        {
            // poly_index is the index of the last transformed point
            double newbearing = old_bearing;

            if (poly_index < polygon.Count-1)
            {
                switch (this.next_direction(poly_index + 1))
                {
                    case direction.forward:
                        newbearing = old_bearing;
                        break;
                    case direction.left:
                        newbearing = old_bearing + 270.0;
                        break;
                    case direction.backward:
                        newbearing = old_bearing + 180.0;
                        break;
                    case direction.right:
                        newbearing = old_bearing + 90.0;
                        break;
                }

                while (newbearing >= 360.0)
                {
                    newbearing -= 360.0;
                }

                while (newbearing < 0.0)
                {
                    newbearing += 360.0;
                }
            }

            return newbearing;
        }

        //*****************************************************************************
        // use a spherical method on microscale -- there is apparently little difference no matter
        // what method is used. Spherical calculations are much faster.
        //*****************************************************************************

        public bool location_fix(bool is_spherical)
        {
            // snap1 stands for polygon[0], and snap2 only sets the direction of the first leg; the
            // anchor indices are not used here. At least two vertices are needed, and bearings are
            // in degrees, since new_bearing wraps them at 360.
            double azimuth1 = 0.0;
            double azimuth2 = 0.0;
            double horizontal_dist = 0.0;

            // Only the two azimuths are taken from this call; azimuth1 becomes the bearing of the
            // first leg from snap1.
            GISRecorder2.global_gps.distVincenty(snap1, snap2, is_spherical, ref azimuth1, ref azimuth2);

            // Leg lengths are horizontal only, so changes of level along the outline do not
            // lengthen the steps.
            horizontal_dist = GISRecorder2.global.get_cartesian_distancexy(polygon[0], polygon[1]);

            transformed_polygon.Clear();
            transformed_polygon.Add(snap1);

            GISRecorder2.EarthCoordinate p1 = snap1;
            GISRecorder2.EarthCoordinate p2 = GISRecorder2.global_gps.destVincenty(p1, azimuth1, horizontal_dist, is_spherical);
            transformed_polygon.Add(p2);

            // For the second leg, the turn at vertex 1 is applied to azimuth2 from the snap pair,
            // not to one measured on the leg just placed.
            azimuth1 = new_bearing(azimuth2, 1);

            for (int f = 2; f < polygon.Count; f++)
            {
                // transformed_polygon[f - 1] lines up with polygon[f - 1], since the list is
                // cleared at the start of this call.
                p1 = transformed_polygon[f - 1];
                horizontal_dist = GISRecorder2.global.get_cartesian_distancexy(polygon[f - 1], polygon[f]);
                p2 = GISRecorder2.global_gps.destVincenty(p1, azimuth1, horizontal_dist, is_spherical);
                transformed_polygon.Add(p2);
                // The leg just placed is measured again to get azimuth2, and new_bearing turns
                // that by the bend at vertex f to give the next leg's bearing.
                horizontal_dist = GISRecorder2.global_gps.distVincenty(p1, p2, is_spherical, ref azimuth1, ref azimuth2);
                azimuth1 = new_bearing(azimuth2, f);
            }

            return true;
        }

        /// <summary>
        /// Needs at least two points in ecpoly. Each point becomes a screen pixel, and all are
        /// rotated with the frame built from the first two, giving text with the start, end and
        /// distance of each leg; a second pass repeats this on freshly built pixels.
        /// </summary>
        private void diagtest(List<GISRecorder2.EarthCoordinate> ecpoly)
        {
            List<GISRecorder2.coord> points = new List<GISRecorder2.coord>();

            foreach (GISRecorder2.EarthCoordinate ap in ecpoly)
            {
                GISRecorder2.EarthCoordinate p = ap;
                GISRecorder2.coord pt = new GISRecorder2.coord(0.0, 0.0, 0.0);
                System.Drawing.Point pixel = GISRecorder2.TileProgram.ScreenPixelPos(p);
                pt.x = pixel.X;
                pt.y = pixel.Y;
                points.Add(pt);
            }

            GISRecorder2.rotaterec rot = GISRecorder2.global.SetRotate(points[0], points[1]);

            List<GISRecorder2.coord> rotated = new List<GISRecorder2.coord>();

            foreach (GISRecorder2.coord ap in points)
            {
                GISRecorder2.coord pt = ap;
                GISRecorder2.coord newpt = new GISRecorder2.coord();
                GISRecorder2.global.RotateToHor(pt, rot, ref newpt);
                newpt.z = pt.z;
                rotated.Add(newpt);
            }

            for (int f = 1; f < rotated.Count; f++)
            {
                GISRecorder2.coord p1 = rotated[f - 1];
                GISRecorder2.coord p2 = rotated[f];
                double dist = GISRecorder2.global.get_cartesian_distancexy(p1, p2);
                string hor = "from " + p1.x.ToString("F3", GISRecorder2.global.format) + " " + p1.y.ToString("F3", GISRecorder2.global.format) + " to " + p2.x.ToString("F3", GISRecorder2.global.format) + " " + p2.y.ToString("F3", GISRecorder2.global.format) + " dist: " + dist.ToString("F3", GISRecorder2.global.format);
            }

            // now it should be possible to rotate all the points by the rot

            List<GISRecorder2.coord> pixels = new List<GISRecorder2.coord>();

            foreach (GISRecorder2.EarthCoordinate ap in ecpoly)
            {
                GISRecorder2.EarthCoordinate p = ap;
                GISRecorder2.coord pt = new GISRecorder2.coord(0.0, 0.0, 0.0);
                System.Drawing.Point pixel = GISRecorder2.TileProgram.ScreenPixelPos(p);
                GISRecorder2.coord pixelpt = new GISRecorder2.coord(pixel.X, pixel.Y, 0.0);
                pixels.Add(pixelpt);
            }

            // set it up directly in pixels

            GISRecorder2.rotaterec pixrot = GISRecorder2.global.SetRotate(pixels[0].x, pixels[0].y, pixels[1].x, pixels[1].y);

            rotated.Clear();

            foreach (GISRecorder2.coord ap in pixels)
            {
                GISRecorder2.coord pt = ap;
                GISRecorder2.coord newpt = new GISRecorder2.coord();
                GISRecorder2.global.RotateToHor(pt.x, pt.y, rot, out newpt.x, out newpt.y);
                newpt.z = pt.z;
                rotated.Add(newpt);
            }

            for (int f = 1; f < rotated.Count; f++)
            {
                GISRecorder2.coord p1 = rotated[f - 1];
                GISRecorder2.coord p2 = rotated[f];
                double dist = GISRecorder2.global.get_cartesian_distancexy(p1, p2);
                string hor = "from " + p1.x.ToString("F3", GISRecorder2.global.format) + " " + p1.y.ToString("F3", GISRecorder2.global.format) + " to " + p2.x.ToString("F3", GISRecorder2.global.format) + " " + p2.y.ToString("F3", GISRecorder2.global.format) + " dist: " + dist.ToString("F3", GISRecorder2.global.format);
            }

            // also set up a testing tool for rotating from ellipsoidal to the spheriod

            foreach (GISRecorder2.EarthCoordinate ap in ecpoly)
            {
                // Each point goes to the spheroidal form and back again, and the text holds in DMS
                // the change each way.
                GISRecorder2.EarthCoordinate ellipsoidal = ap;

                GISRecorder2.EarthCoordinate eellipsoidal = new GISRecorder2.EarthCoordinate(0.0, 0.0, 0.0);

                GISRecorder2.affine.Convert_From_WGS84_ellipsoidal_to_WGS84_spheroidal(ref eellipsoidal, ellipsoidal);
                GISRecorder2.EarthCoordinate eeldiff = new GISRecorder2.EarthCoordinate(eellipsoidal.latdeg - ellipsoidal.latdeg, eellipsoidal.londeg - ellipsoidal.londeg, eellipsoidal.altdeg - ellipsoidal.altdeg);
                string writestg = "Ellipsoidal: " + ellipsoidal.CSVoutputDMS + " to Spheroidal: " + eellipsoidal.CSVoutputDMS + " difference: " + eeldiff.CSVoutputDMS;

                GISRecorder2.EarthCoordinate seleft = new GISRecorder2.EarthCoordinate(0.0, 0.0, 0.0);
                GISRecorder2.affine.Convert_From_WGS84_spheroidal_to_WGS84_ellipsoidal(eellipsoidal, ref seleft);
                GISRecorder2.EarthCoordinate seldiff = new GISRecorder2.EarthCoordinate(seleft.latdeg - ellipsoidal.latdeg, seleft.londeg - ellipsoidal.londeg, seleft.altdeg - ellipsoidal.altdeg);
                writestg = "Spheroidal: " + eellipsoidal.CSVoutputDMS + " to Ellipsoidal: " + seleft.CSVoutputDMS + " difference (original to current): " + seldiff.CSVoutputDMS;

                // now just convert these to enl to see what the difference is in metres
                GISRecorder2.coord eenlcoord = new GISRecorder2.coord();
                GISRecorder2.coord eenlspheroidal = new GISRecorder2.coord();

                GISRecorder2.global.transform.from_wgs84_lla_to_enl(ellipsoidal, ref eenlcoord);
                // The altitude is copied across so that the metre difference below reflects only
                // the change in latitude and longitude.
                eellipsoidal.altdeg = ellipsoidal.altdeg;
                GISRecorder2.global.transform.from_wgs84_lla_to_enl(eellipsoidal, ref eenlspheroidal);

                GISRecorder2.coord eenldiff = new GISRecorder2.coord(eenlspheroidal.x - eenlcoord.x, eenlspheroidal.y - eenlcoord.y, eenlspheroidal.z - eenlcoord.z);
                writestg = "cartesian difference (approx) x; " + eenldiff.x.ToString("F3", GISRecorder2.global.format) + " y: " + eenldiff.y.ToString("F3", GISRecorder2.global.format) + " z: " + eenldiff.z.ToString("F3", GISRecorder2.global.format);
            }

            // Called once, after all points are done.
            GISRecorder2.global.Closediag();
        }

        /// <summary>
        /// Each snap is drawn only once it is set, each with its own icon, so the map shows which
        /// one is snap1.
        /// </summary>
        public void draw(Graphics g)
        {
            if (snap1 != null)
            {
                GISRecorder2.global.draw_icon(g, snap1, "circle1a.ico", 12, 11);
            }

            if (snap2 != null)
            {
                GISRecorder2.global.draw_icon(g, snap2, "circle2a.ico", 12, 11);
            }
        }
    }
}
