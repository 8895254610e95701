/*
 * Builds circles from polar observations taken from a base coordinate, draws them on the map
 * bitmap and intersects pairs of them. Each construct_point takes a horizontal angle h, vertical
 * angle v and distance d, and turns them into a horizontal radius, a bounding square and, if h is
 * known, a spot at that bearing. construct_group keeps points in insertion order, draws them,
 * removes the newest one and collects spot points near a screen position.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;

namespace GISRecorder2
{
    public class construct_group
    {
        List<construct_point> cpoints = new List<construct_point>();
        /// <summary>
        /// ipoints are drawn as blue dots after the construct points and are emptied by clear and
        /// delete_last_entry.
        /// </summary>
        List<EarthCoordinate> ipoints = new List<EarthCoordinate>();
        public construct_group()
        {
        }
        public void add(construct_point cp)
        {
            cpoints.Add(cp);
        }
        public void draw()
        {
            foreach (construct_point cp in cpoints)
            {
                cp.draw();
            }
            Point pt;
            foreach (EarthCoordinate i in ipoints)
            {
                pt = TileProgram.ScreenPixelPos(i);
                point.Bluedot(global.mapbox_bitmap, pt.X, pt.Y);
            }
        }
        public void clear()
        {
            cpoints.Clear();
            ipoints.Clear();
            global.mainform.update_map_without_generation();
        }
        
        /// <summary>
        /// Drops the newest point, then re-adds the rest through add in their original order, and
        /// redraws the map.
        /// </summary>
        public void delete_last_entry() 
        {
            if (cpoints.Count == 0) return;
            cpoints.RemoveAt(cpoints.Count - 1);
            ipoints.Clear();
            List<construct_point> cpoints2 = new List<construct_point>();
            cpoints2.AddRange(cpoints);
            cpoints.Clear();
            foreach (construct_point cp in cpoints2)
            {
                add(cp);
            }
            cpoints2.Clear();
            global.mainform.update_map_without_generation();
        }
        /// <summary>
        /// The search radius at the current zoom becomes latitude and longitude spans, and only
        /// spots inside that box are returned. Each result is a KML.DistanceCoordClass that pairs
        /// the squared distance with the spot.
        /// </summary>
        public ArrayList coords_within_search_radius(Point searchscreenpoint)
        {
            EarthCoordinate search = TileProgram.EarthPos(searchscreenpoint);
            double longdif = TileProgram.longitude_difference(global.tilerect, global.searchradius, global.zoomlevel);
            longdif = Math.Abs(longdif);
            double latdif = TileProgram.latitude_difference(global.tilerect, global.searchradius, global.zoomlevel);
            latdif = Math.Abs(latdif);

            ArrayList objs_to_process = new ArrayList();

            EarthCoordinate diff;
            double d;
            KML.DistanceCoordClass newentry;
            foreach (construct_point cp in cpoints)
            {
                // Points observed without a horizontal angle have no spot and can never be found
                // by this search.
                if (cp.laser_point != null)
                {
                    diff = new EarthCoordinate(cp.laser_point.lat - search.lat, cp.laser_point.lon - search.lon, cp.laser_point.alt - search.alt);
                    if (latdif > Math.Abs(diff.lat) && longdif > Math.Abs(diff.lon))
                        {
                            d = global.distancesq(cp.laser_point, search);
                            newentry = new KML.DistanceCoordClass(d, cp.laser_point);
                            objs_to_process.Add(newentry);
                        }
                }
            }
            return objs_to_process;
        }

    }
    public class construct_point
    {
        EarthCoordinate basecoord = new EarthCoordinate();
        polarec obs = new polarec();
        /// <summary>
        /// valid needs a numeric v and d; a NaN h still leaves the point valid but gives it no
        /// spot.
        /// </summary>
        bool valid = false;
        EarthCoordinate nw = null;
        EarthCoordinate se = null;
        EarthCoordinate spot = null;
        Color circle_color = Color.LightPink;
        /// <summary>
        /// radius is d times the sine of v, so an observation of 10 units at v = 30 degrees gives
        /// radius 5.
        /// </summary>
        double radius = 0;        

        public construct_point()
        {

        }
        public construct_point(EarthCoordinate ec, polarec p)
        {
            basecoord = new EarthCoordinate(ec);
            obs = new polarec(p.h, p.v, p.d);
            valid = !double.IsNaN(p.v) && !double.IsNaN(p.d);
            getrectangle();
        }
        void getrectangle()
        {
            if (!valid) return;
            radius = obs.d * global.sin_degree(obs.v);
            // The corners of a square with half-side radius lie radius * sqrt(2) away at bearings
            // 315 and 135. For radius 5 that distance is about 7.07.
            double radoffset = Math.Sqrt(2.0) * radius;
            nw = global_gps.destVincenty(basecoord, 315, radoffset, false);
            se = global_gps.destVincenty(basecoord, 135, radoffset, false);
            if (!double.IsNaN(obs.h))
            {
                spot = global_gps.destVincenty(basecoord, obs.h, radius, false);
            }
        }
        public void draw()
        {

            if (!valid) return;
            Point nw2 = TileProgram.ScreenPixelPos(nw);
            Point se2 = TileProgram.ScreenPixelPos(se);
            Graphics bk = Graphics.FromImage(global.mapbox_bitmap);
            if (global.laser_circles)
            {
                Pen pen = new Pen(circle_color, 2);
                // The circle is drawn inscribed in the screen rectangle between the projected
                // corners.
                bk.DrawEllipse(pen, nw2.X, nw2.Y, se2.X - nw2.X, se2.Y - nw2.Y);
                pen.Dispose();
            }
            if (spot != null)
            {
                Point pt = TileProgram.ScreenPixelPos(spot);
                point.Bluedot(global.mapbox_bitmap, pt.X, pt.Y);
            }
        }
        public EarthCoordinate northwest
        {
            get
            {
                return nw;
            }
        }
        public EarthCoordinate southeast
        {
            get
            {
                return se;
            }
        }
        public EarthCoordinate centre
        {
            get
            {
                return basecoord;
            }
        }
        public EarthCoordinate laser_point
        {
            get
            {
                return spot;
            }
        }
        public RectangleF rectangle
        {
            get
            {
                // Origin is the north-west corner in degrees, width is the longitude span and
                // height is the latitude span.
                RectangleF r = new RectangleF((float)nw.londeg, (float)nw.latdeg, (float)(se.londeg - nw.londeg), (float)(nw.latdeg - se.latdeg));
                return r;
            }
        }
        public bool point_in_rectangle(EarthCoordinate e)
        {
            if (e.lat <= nw.lat && e.lat >= se.lat && e.lon >= nw.lon && e.lon <= se.lon) return true;
            return false;
        }
        public bool rectangles_overlap(construct_point point)
        {
            // The boxes overlap when each one's north edge is not below the other's south edge and
            // each one's west edge is not east of the other's east edge.
            return point.northwest.lat >= se.lat && point.southeast.lat <= nw.lat && point.northwest.lon <= se.lon && point.southeast.lon >= nw.lon;
        }
        public List<EarthCoordinate> intersections(construct_point cp)
        {
            List<EarthCoordinate> exp = new List<EarthCoordinate>();
            if (valid && cp.valid)
            {
                if (rectangles_overlap(cp))
                {
                    double fwd = 0;
                    double backaz = 0;
                    double s = global_gps.distVincenty(centre, cp.centre, false, ref fwd, ref backaz);
                    // There is no crossing when the centres are farther apart than the two radii
                    // combined or one circle lies inside the other, and an empty list is returned.
                    if (s > radius + cp.radius || s < Math.Abs(radius - cp.radius)) return exp;
                    // p1s runs along the line between the centres to the chord midpoint, and ps2
                    // is the half chord. With both radii 5 and s = 6, the angle at this centre has
                    // cosine 0.6, so p1s = 3 and ps2 = 4.
                    double A = global.cosine_rule_angle(radius, s, cp.radius);
                    double p1s = radius * global.cos_degree(A);
                    double ps2 = radius * global.sin_degree(A);

                    EarthCoordinate con1 = global_gps.destVincenty(centre, fwd, p1s, false);

                    // The two crossings lie at right angles either side of the centre-to-centre
                    // bearing fwd, which is measured at this circle's centre.
                    EarthCoordinate int1 = global_gps.destVincenty(con1, fwd + 90, ps2, false);
                    exp.Add(int1);
                    EarthCoordinate int2 = global_gps.destVincenty(con1, fwd - 90, ps2, false);
                    exp.Add(int2);   
                }

            }
            return exp;
        }

    }
}
