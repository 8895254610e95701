/*
 * Provides two groups of tools. The first is planar ring and polyline tools: crossing points along
 * horizontal or vertical lines, an odd/even crossing test for whether a point is inside a ring,
 * pairwise ring containment, nesting depth and joining polylines end to end. The second is a set
 * of geometric constructions on earth coordinates (points, centred circles and lines). Their
 * mutual intersections come from moving to a local metre frame around one node with Vincenty
 * distance and azimuth, solving in the plane after a rotation, and mapping back with Vincenty
 * destination. Adding or deleting a construction calls refresh, which rebuilds the shared
 * intersection list and global.measurelist. Drawing and radius searches then read that list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;				//bitmap stuff
using System.Drawing.Drawing2D;		//solidbrush
using System.Drawing.Imaging;
using GISRecorder2;


namespace Shapes
{
    /// <summary>
    /// Holds an offset and length pair; a fresh object keeps whatever values the constructor
    /// receives, so the -1 and 0 field defaults are overwritten at once.
    /// </summary>
    public class ShapeIndexObject
    {
        public int offset = -1;
        public int length = 0;

        public ShapeIndexObject(int offset, int length)
        {
            this.length = length;
            this.offset = offset;
            return;
        }
    }

    //========================================================
    //geometry.cs
    //========================================================
    public class geometry
    {
        /// <summary>
        /// Depths come from GetNestingDepth; a ring inside an odd number of other rings counts as a
        /// hole. For example, depths [0, 1, 0] give true and [0, 2] give false.
        /// </summary>
        public static bool HasIslands(List<int> nestingdepth)
        {
            foreach (int i in nestingdepth)
            {
                if ((i % 2) > 0) return true;
            }
            return false;
        }

        //count the number of outer rings who contain this ring
        public static int GetNestingDepth(List<geometrylogicalobject> list, int partindex)
        {
            // A ring counts as nested once for every pair record in which the other ring was found
            // to be its outer ring, whichever of ring1 or ring2 it was stored as.
            int depth = 0;
            list.ForEach(p1 =>
            {
                if (p1.ring1 == partindex && p1.status == ringstatus.ring2outer) depth++;
                else
                    if (p1.ring2 == partindex && p1.status == ringstatus.ring1outer) depth++;
            });
            return depth;
        }

        //count the number of outer rings who contain each ring
        public static List<int> GetNestingDepth(List<geometrylogicalobject> list, List<List<coord>> coordlists)
        {
            List<int> nestingdepth = new List<int>();
            // The result is parallel to coordlists: entry i is the depth of ring i, so it has one
            // value per ring even when the ring takes part in no pair.
            for (int count = 0; count < coordlists.Count; count++)
            {
                int depth = GetNestingDepth(list, count);
                nestingdepth.Add(depth);
            }
            return nestingdepth;
        }

        //for a horizontal line at "vertival", find all the points on the line and on which case of the ring they occur
        public static List<leftsortobject> GetPointsWhichCrossHorLine(List<coord> coords, int partindex, double verval)
        {
            coord c1, c2;
            // Crossings closer together than this tolerance count as one. This stops a vertex
            // shared by two consecutive segments from being counted twice.
            double tol = 0.00000001;
            List<leftsortobject> ret = new List<leftsortobject>();

            // A single point or an empty list has no segments, so the result is empty.
            if (coords.Count < 2) return ret;

            for (int count = 0; count < (coords.Count - 1); count++)
            {
                c1 = coords[count];
                c2 = coords[count + 1];
                // The endpoints are on opposite sides of the line, or one of them lies on it, when
                // the product is zero or negative.
                if ((c2.y - verval) * (c1.y - verval) <= 0.0)
                {
                    double xval;
                    // Linear interpolation along the segment. For example, segment (0,0) to (4,2)
                    // against y = 1 gives x = 0 + 4 * (1 - 0) / 2 = 2. A nearly horizontal segment
                    // would divide by almost zero, so its midpoint x is used instead.
                    if (Math.Abs(c2.y - c1.y) > tol)
                        xval = c1.x + (c2.x - c1.x) * (verval - c1.y) / (c2.y - c1.y);
                    else
                        xval = (c2.x + c1.x) / 2.0;

                    List<leftsortobject> list = ret.FindAll(p1 => Math.Abs(p1.leftsortvalue - xval) < tol);
                    if (list.Count == 0)
                    {
                        // Stores the crossing value, the ring index and the index of the segment's
                        // first vertex, so callers can tell which edge was crossed.
                        leftsortobject newpoint = new leftsortobject(xval, partindex, count);
                        ret.Add(newpoint);
                        // The list is sorted again after each insert, so it stays in increasing
                        // order of crossing value at all times.
                        ret.Sort((p1, p2) => p1.leftsortvalue.CompareTo(p2.leftsortvalue));
                    }
                }
            }
            return ret;
        }

        //for a vertical line at xval, find all the points on the line and on which case of the ring they occur
        public static List<leftsortobject> GetPointsWhichCrossVerLine(List<coord> coords, int partindex, double verval)
        {
            coord c1, c2;
            double tol = 0.00000001;
            List<leftsortobject> ret = new List<leftsortobject>();

            if (coords.Count < 2) return ret;

            for (int count = 0; count < (coords.Count - 1); count++)
            {
                c1 = coords[count];
                c2 = coords[count + 1];
                // The same test as the horizontal version with the axes swapped. Segments whose x
                // values straddle or touch the vertical line give an interpolated y.
                if ((c2.x - verval) * (c1.x - verval) <= 0.0)
                {
                    double yval;
                    // A nearly vertical segment gets its midpoint y instead of an interpolation,
                    // which avoids dividing by a tiny x difference.
                    if (Math.Abs(c2.x - c1.x) > tol)
                        yval = c1.y + (c2.y - c1.y) * (verval - c1.x) / (c2.x - c1.x);
                    else
                        yval = (c2.y + c1.y) / 2.0;

                    // Crossings within the tolerance of one already found are dropped, so a shared
                    // vertex yields a single entry.
                    List<leftsortobject> list = ret.FindAll(p1 => Math.Abs(p1.leftsortvalue - yval) < tol);
                    if (list.Count == 0)
                    {
                        leftsortobject newpoint = new leftsortobject(yval, partindex, count);
                        ret.Add(newpoint);
                        ret.Sort((p1, p2) => p1.leftsortvalue.CompareTo(p2.leftsortvalue));
                    }
                }
            }

            return ret;
        }


        //for a horizontal line at "vertival", find all the points on the line and on which case of the ring they occur
        public static List<leftsortobject> GetPointsWhichCrossHorLine(List<coord> coords, double verval)
        {
            // Ring index 0 is used when the caller has only one ring and does not need to tell
            // parts apart.
            List<leftsortobject> retlist = geometry.GetPointsWhichCrossHorLine(coords, 0, verval);
            return retlist;
        }

        //for a vertical line at xval, find all the points on the line and on which case of the ring they occur
        public static List<leftsortobject> GetPointsWhichCrossVerLine(List<coord> coords, double verval)
        {
            List<leftsortobject> retlist = geometry.GetPointsWhichCrossVerLine( coords, 0, verval);
            return retlist;
        }


        //count the number of intersections along point before the value (x or y)
        public static int GetIntersectionsBeforeValue(List<leftsortobject> list, double value)
        {
            List<leftsortobject> beforelist;

            // The comparison is strict, so a crossing exactly at the value is not counted.
            beforelist = list.FindAll(p1 => p1.leftsortvalue < value);

            return beforelist.Count;
        }


        //is a point inside a list of coordinates
        public static bool IsPointInRing(List<coord> coords, coord c, int partindex)
        {
            // Fewer than four points returns false. A closed ring that repeats its first point
            // needs at least four points, for a triangle.
            if (coords.Count < 4) return false;
            // Casts a horizontal ray through the point and counts crossings to its left; an odd
            // count means inside. Example: square (0,0),(2,0),(2,2),(0,2),(0,0) and point (1,1)
            // give crossings at x = 0 and x = 2; one lies before x = 1, so the point is inside.
            List<leftsortobject> list = GetPointsWhichCrossHorLine(coords, partindex, c.y);
            int ct = GetIntersectionsBeforeValue(list, c.x);
            ct %= 2;
            return ct == 1;
        }


        /// <summary>
        /// Each unordered pair of rings is compared once, with ring1 always the lower index, so n
        /// rings give n*(n-1)/2 records. With one ring or none, the list is empty.
        /// </summary>
        public static List<geometrylogicalobject> DetermineTopologyPrefiltered(List<List<coord>> coordlists)
        {
            List<geometrylogicalobject> list = new List<geometrylogicalobject>();
            for (int count1 = 0; count1 < (coordlists.Count - 1); count1++)
            {
                List<coord> coords1 = coordlists[count1];
                for (int count2 = count1 + 1; count2 < coordlists.Count; count2++)
                {
                    List<coord> coords2 = coordlists[count2];
                    ringstatus status = Ring2InRing1Prefiltered(coords1, coords2);
                    geometrylogicalobject g = new geometrylogicalobject(status, count1, count2);
                    list.Add(g);
                }
            }
            return list;
        }


        /// <summary>
        /// Only the first vertex of each ring is tested, so the result is meaningful only when the
        /// two rings do not cross. Ring1 is tested as the container first. Both lists must hold at
        /// least one point, because indexing [0] on an empty list throws.
        /// </summary>
        public static ringstatus Ring2InRing1Prefiltered(List<coord> Ring1, List<coord> Ring2)
        {
            int count = 0;
            if( IsPointInRing(Ring1, Ring2[0],0)) count++;
            if (count > 0) return ringstatus.ring1outer;
            count = 0;
            if (IsPointInRing(Ring2, Ring1[0],0)) count++;
            if (count > 0) return ringstatus.ring2outer;
            return ringstatus.ringsdisjoint;
        }

    

        //the polyline coordlist is 'unclosed'
        public static bool allcoincident(List<coord> coords)
        {
            // A list with fewer than two points is never reported as all coincident, so single
            // points and empty lists survive the cleanup in JoinUpListsWherePossible.
            if (coords.Count < 2) return false;
            for (int count = 1; count < coords.Count; count++)
            {
                if (!global.coincidentxy(coords[count], coords[count - 1])) return false;
            }

            return true;
        }


        /// <summary>
        /// Both the caller's coordlists and the inner lists are changed in place. Degenerate lists
        /// are removed, matched lists are removed once merged, and merged lists grow. The returned
        /// list holds references to the surviving inner lists.
        /// </summary>
        public static List<List<coord>> JoinUpListsWherePossible(List<List<coord>> coordlists)
        {
            List<List<coord>> newlist = new List<List<coord>>();

            //get rid of disused lines
            for (int count1 = 0; count1 < coordlists.Count; )
            {
                // The index only advances when nothing was removed, so the item that slides into
                // the freed slot is still checked.
                if (allcoincident(coordlists[count1])) coordlists.RemoveAt(count1);
                else count1++;
            }

            //now join up lists
            for (int count1 = 0; count1 < coordlists.Count; count1++)
            {
                List<coord> coords1 = coordlists[count1];
                // Single-point lists are passed through untouched and never take part in joining.
                if (coords1.Count == 1)
                {
                    newlist.Add(coords1);
                    continue;
                }
                // Empty lists skip both branches and so do not appear in the result.
                if (coords1.Count > 1)
                {
                    //incorporate other lists of length 2 or greater
                    for (int count2 = count1 + 1; count2 < coordlists.Count; )
                    {
                        List<coord> coords2 = coordlists[count2];
                        if (coords2.Count > 1)
                        {
                            // The end of coords1 meets the start of coords2. Points of coords2
                            // from index 1 onward are appended so the shared joint is not
                            // repeated. Example: [A,B] + [B,C] gives [A,B,C].
                            if (global.coincidentxy(coords1[coords1.Count - 1], coords2[0]))
                            {
                                for (int count = 1; count < coords2.Count; count++)
                                {
                                    coords1.Add(coords2[count]);
                                }
                                // count2 is not advanced after a merge, so the list that moves
                                // into this slot is compared against the new ends of coords1.
                                coordlists.RemoveAt(count2);
                            }
                            else
                                if (global.coincidentxy(coords1[coords1.Count - 1], coords2[coords2.Count - 1]))
                                {
                                    // The two ends match, so coords2 is reversed to run away from
                                    // the joint before appending. Example: [A,B] with [C,B] gives
                                    // [A,B,C]. This reversal also changes the caller's inner list,
                                    // which is then removed.
                                    coords2.Reverse();
                                    for (int count = 1; count < coords2.Count; count++)
                                    {
                                        coords1.Add(coords2[count]);
                                    }
                                    coordlists.RemoveAt(count2);
                                }
                                else
                                    if (global.coincidentxy(coords1[0], coords2[coords2.Count - 1]))
                                    {
                                        // The start of coords1 meets the end of coords2, so
                                        // coords2 goes in front. The result is built in a
                                        // temporary list and then copied back into coords1. That
                                        // keeps the same list object, which is the one still held
                                        // by coordlists and later added to newlist.
                                        List<coord> newlist1 = new List<coord>();
                                        newlist1.AddRange(coords2);
                                        for (int count = 1; count < coords1.Count; count++)
                                        {
                                            newlist1.Add(coords1[count]);
                                        }
                                        coords1.Clear();
                                        foreach( coord c in newlist1)
                                        {
                                            coords1.Add(c);
                                        }
                                        coordlists.RemoveAt(count2);
                                    }
                                    else
                                        if (global.coincidentxy(coords1[0], coords2[0]))
                                        {
                                            // Both starts match, so coords2 is reversed to end at
                                            // the joint and then placed in front. Example: [B,C]
                                            // with [B,A] gives [A,B,C].
                                            coords2.Reverse();
                                            List<coord> newlist1= new List<coord>();
                                            newlist1.AddRange(coords2);
                                            for (int count = 1; count < coords1.Count; count++)
                                            {
                                                newlist1.Add(coords1[count]);
                                            }
                                            coords1.Clear();
                                            foreach (coord c in newlist1)
                                            {
                                                coords1.Add(c);
                                            }
                                            coordlists.RemoveAt(count2);
                                        }
                                        else count2++;
                        }
                        else count2++;
                    }
                    // coords1 is added once, after it has absorbed every later list that matched
                    // during this scan.
                    newlist.Add(coords1);
                }
            }

            return newlist;
        }
    }

    /// <summary>
    /// Records one crossing found by the crossing searches: the coordinate along the test line, the
    /// ring index and the start vertex index of the crossed segment.
    /// </summary>
    public class leftsortobject
    {
        public double leftsortvalue = -1;
        public int partindex = -1;
        public int startcoordindex = -1;

        public leftsortobject(double leftsortvalue, int partindex, int startcoordindex)
        {
            this.leftsortvalue = leftsortvalue;
            this.partindex = partindex;
            this.startcoordindex = startcoordindex;

            return;
        }

    }

    /// <summary>
    /// Records the containment relation between two rings. ring1 and ring2 are indexes into the
    /// list of rings, and status says which ring contains the other, or that neither does.
    /// </summary>
    public class geometrylogicalobject
    {
        public ringstatus status = ringstatus.undefined;
        public int ring1 = -1;
        public int ring2 = -1;

        public geometrylogicalobject(ringstatus status, int ring1, int ring2)
        {
            this.status = status;
            this.ring1 = ring1;
            this.ring2 = ring2;
            return;
        }
    }
}

//========================================================
//constructs.cs
//========================================================
namespace GISRecorder2
{
    public class constructs
    {
        public enum construct_type
        {
            unknown,
            point,
            normal,
            parallel,
            join_line,
            normal_bisector,
            circle_by_centre,
            circle_by_circumference
        }

        /// <summary>
        /// items is kept in insertion order; delete_last_construction removes from the end.
        /// intersections is derived from items and is rebuilt wholly by refresh.
        /// </summary>
        public List<construct> items = new List<construct>();
        public List<EarthCoordinate> intersections = new List<EarthCoordinate>();

        /// <summary>
        /// These colours, the mark radius and the thickness are passed to every construction's draw
        /// call. They are also used for the intersection markers drawn by this class.
        /// </summary>
        public Color node_color = Color.Crimson;
        Color graphics_color = Color.Pink;
        Color intersection_color = Color.Yellow;
        float mark_radius = 3.0f;
        float graphics_thickness = 2.0f;


        public Color Node_color
        {
            get { return this.node_color; }
            set { this.node_color = value; }
        }
        public Color Graphics_color
        {
            get { return this.graphics_color; }
            set { this.graphics_color = value; }
        }
        public Color Intersection_color
        {
            get { return this.intersection_color; }
            set { this.intersection_color = value; }
        }
        public float Graphics_thickness
        {
            get { return this.graphics_thickness; }
            set { this.graphics_thickness = value; }
        }
        public float Mark_radius
        {
            get { return this.mark_radius; }
            set { this.mark_radius = value; }
        }


        public void clear_all()
        {
            items.Clear();
            intersections.Clear();
            return;
        }
        //find any intersection on the list with the same latlons
        private bool has_intersection_already(EarthCoordinate ec)
        {
            // Two coordinates are equal here only when latdeg and londeg match exactly; no
            // tolerance is applied.
            foreach (EarthCoordinate ecn in intersections)
            {
                if (ecn.latdeg == ec.latdeg && ecn.londeg == ec.londeg)
                    return true;
            }
            return false;
        }

        public void clear_intersections()
        {
            intersections.Clear();
            return;
        }
        //update the list of intersections
        public void refresh()
        {
            //for each pairing of constructions, update intersections list
            intersections.Clear();
            // global.measurelist is cleared here because circle-to-circle intersection adds
            // bilateration records to it during the loop below; without the clear, entries would
            // pile up on each refresh.
            @global.measurelist.Clear();
            // Each ordered pair of distinct constructions is evaluated, so every unordered pair is
            // asked twice, once from each side. A point construction returns its own node for each
            // other construction. A lone construction yields no intersections at all.
            foreach (construct ca in items)
            {
                foreach (construct cb in items)
                {
                    if (cb != ca)
                    {
                        List<EarthCoordinate> ints = ca.common_intersections(cb);
                        intersections.AddRange(ints);
                    }
                }
            }

            return;
        }

        //functions of this module

        public double earth_radius_at_lat(double lat_in_degrees)
        {
            // Computes a / sqrt(1 - e^2 sin^2(lat)) from the ellipsoid returned by
            // DefineWGS84Ellipsoid. At the equator the sine is zero, so the result is just a_axis,
            // and it grows towards the poles.
            datum d = global_gps.DefineWGS84Ellipsoid();
            double s = global.sin_degree(lat_in_degrees);
            double retval = d.a_axis / System.Math.Sqrt(1.0 - d.e_squared * s * s);
            return retval;
        }

        public double radius_in_degrees(double lat_in_degrees, double radius_in_metres)
        {
            // Metres divided by the local radius gives an angle in radians, which is then turned
            // into degrees. With a radius of 6,378,137 m, 1,000 m gives about 0.009 degrees.
            double p = earth_radius_at_lat(lat_in_degrees);
            double radinrad = radius_in_metres / p;
            radinrad = global.RadiansToDegrees(radinrad);
            return radinrad;
        }

        public double sqr(double x)
        {
            return x * x;
        }

        public bool delete_last_construction()
        {
            if (items.Count == 0) return false;
            items.RemoveAt(items.Count - 1);
            // Removing a construction can remove intersections, so the derived list is rebuilt at
            // once.
            refresh();
            return true;
        }

        public void add_new_construction(construct construct)
        {
            // The new construction is intersected with all the others during the refresh that
            // follows.
            items.Add(construct);
            refresh();
            return;
        }


        //draw all the constructions

        public void draw(Graphics g, Rectangle tilerect, int zoomlevel)
        {
            foreach (construct c in items)
            {
                // Constructions are drawn first, so the intersection markers below are painted on
                // top of them.
                c.draw(g, tilerect, zoomlevel,
                    node_color, graphics_color, intersection_color,
                    mark_radius, graphics_thickness);
            }

            System.Drawing.Brush brush = new System.Drawing.SolidBrush(intersection_color);
            System.Drawing.Pen pen = new System.Drawing.Pen(node_color);
            Point cen;
            int rad;
            foreach (EarthCoordinate el in intersections)
            {
                // Each marker is a filled disc outlined in node_color, with the radius truncated
                // to whole pixels. A mark_radius of 3.0 gives a 6 by 6 pixel box around the
                // projected point.
                cen = TileProgram.ScreenPixelPos(tilerect, el, zoomlevel);
                rad = (int)mark_radius;
                g.FillEllipse(brush, cen.X - rad, cen.Y - rad, 2 * rad, 2 * rad);
                g.DrawEllipse(pen, cen.X - rad, cen.Y - rad, 2 * rad, 2 * rad);
            }

            brush.Dispose();
            pen.Dispose();

        }


        public List<EarthCoordinate> find_nearest_node(EarthCoordinate approx, double search_radius_in_metres)
        {
            List<EarthCoordinate> retlist = new List<EarthCoordinate>();
            // The same degree offset is used for both latitude and longitude when building the box
            // below.
            double latdiff = radius_in_degrees(approx.latdeg, search_radius_in_metres);


            // The box is a quick first filter over all intersections. Only copies of the survivors
            // are kept, so the shared intersection list is never changed by this search.
            EarthCoordinate minec = new EarthCoordinate(approx.latdeg - latdiff, approx.londeg - latdiff, 0.0);
            EarthCoordinate maxec = new EarthCoordinate(approx.latdeg + latdiff, approx.londeg + latdiff, 0.0);
            foreach (EarthCoordinate ecl in intersections)
            {
                EarthCoordinate ec = ecl;
                //screen out those outside the boundary box first
                if (ec.latdeg >= minec.latdeg &&
                ec.latdeg <= maxec.latdeg &&
                ec.londeg >= minec.londeg &&
                ec.londeg <= maxec.londeg)
                    retlist.Add(new EarthCoordinate(ec));
            }

            //x and y are crudely in degrees.. 
            ArrayList coordslistsc = new ArrayList();
            // Survivors are then kept only if global.distancesq to the search point is below the
            // squared degree radius. That compares in degrees, not metres.
            double radsq = sqr(latdiff);
            foreach (EarthCoordinate ecl in retlist)
            {
                EarthCoordinate ec = ecl;
                //too far away to be of any use
                double distsq = @global.distancesq(ec, approx);
                if (distsq < radsq)
                {
                    {
                        //order naturally by horizontal differences
                        KML.DistanceCoordClass dcc = new KML.DistanceCoordClass(distsq, ec);
                        coordslistsc.Add(dcc);
                    }
                }
            }

            //sort
            IComparer iincl = new KML.IncreasingDistanceCoordClass();
            // The wrappers are sorted with KML.IncreasingDistanceCoordClass and then unwrapped, so
            // the returned coordinates follow that comparer's order.
            coordslistsc.Sort(iincl);

            //write the sorted list
            retlist.Clear();
            foreach (Object obj in coordslistsc)
            {
                KML.DistanceCoordClass di = (KML.DistanceCoordClass)obj;
                retlist.Add(di.ecoord);
            }

            return (retlist);
        }

        /// <summary>
        /// Applies the same box and squared-distance filter as find_nearest_node. It returns the
        /// unsorted KML.DistanceCoordClass wrappers, each carrying its squared distance.
        /// </summary>
        public ArrayList coords_within_search_radius(EarthCoordinate approx, double search_radius_in_metres)
        {
            List<EarthCoordinate> retlist = new List<EarthCoordinate>();
            double latdiff = radius_in_degrees(approx.latdeg, search_radius_in_metres);


            EarthCoordinate minec = new EarthCoordinate(approx.latdeg - latdiff, approx.londeg - latdiff, 0.0);
            EarthCoordinate maxec = new EarthCoordinate(approx.latdeg + latdiff, approx.londeg + latdiff, 0.0);
            foreach (EarthCoordinate ecl in intersections)
            {
                EarthCoordinate ec = ecl;
                //screen out those outside the boundary box first
                if (ec.latdeg >= minec.latdeg &&
                ec.latdeg <= maxec.latdeg &&
                ec.londeg >= minec.londeg &&
                ec.londeg <= maxec.londeg)
                    retlist.Add(new EarthCoordinate(ec));
            }

            //x and y are crudely in degrees.. 
            ArrayList coordslistsc = new ArrayList();
            double radsq = sqr(latdiff);
            foreach (EarthCoordinate ecl in retlist)
            {
                EarthCoordinate ec = ecl;
                //too far away to be of any use
                double distsq = @global.distancesq(ec, approx);
                if (distsq < radsq)
                {
                    {
                        //order naturally by horizontal differences
                        KML.DistanceCoordClass dcc = new KML.DistanceCoordClass(distsq, ec);
                        coordslistsc.Add(dcc);
                    }
                }
            }


            return (coordslistsc);
        }

        /// <summary>
        /// Base for all constructions. nodes holds the defining coordinates. The default
        /// intersection list is empty and the default draw does nothing, so a subclass takes part
        /// only by overriding them.
        /// </summary>
        public class construct
        {
            public List<EarthCoordinate> nodes = new List<EarthCoordinate>();
            private construct_type ctype = construct_type.unknown;

            public construct_type Ctype
            {
                get { return this.ctype; }
                set { this.ctype = value; }
            }


            public void add(EarthCoordinate kml)
            {
                nodes.Add(kml);
                return;
            }

            public virtual List<EarthCoordinate> common_intersections(construct c)
            {
                List<EarthCoordinate> list = new List<EarthCoordinate>();
                return list;
            }

            public double earth_radius_at_lat(double lat_in_degrees)
            {
                datum d = global_gps.DefineWGS84Ellipsoid();
                double s = global.sin_degree(lat_in_degrees);

                double retval = d.a_axis / Math.Sqrt(1.0 - d.e_squared * s * s);
                return retval;
            }

            public double radius_in_degrees(double lat_in_degrees, double radius_in_metres)
            {
                double p = earth_radius_at_lat(lat_in_degrees);
                double radinrad = radius_in_metres / p;
                radinrad = global.RadiansToDegrees(radinrad);
                return radinrad;
            }

            public double sqr(double x)
            {
                return x * x;
            }

            //functions to produce intersecting coordinates start here
            //lat and lon are near enough the same as x and y (as the metres are constant)

            public EarthCoordinate convert_to_earthcoordinate(EarthCoordinate ca,
                coord coorda, coord coordnew)
            {
                // Takes the planar distance and the direction from coorda to coordnew. The
                // direction is turned into a bearing and then walked from ca with destVincenty.
                // This is the inverse of convert_to_cartesian when coorda is the local origin.
                double dist = global.distancexy(coorda, coordnew);
                double angdeg = global.ConvertToBearing(global.FindDegAngle(coorda.x, coorda.y,
                    coordnew.x, coordnew.y));
                EarthCoordinate ec = global_gps.destVincenty(ca, angdeg, dist, false);
                return ec;
            }

            public coord convert_to_cartesian(EarthCoordinate corigin, EarthCoordinate cb)
            {

                double azimuthoutdeg = 0.0;
                double azimuthinverseoutdeg = 0.0;

                // Vincenty gives the distance and forward azimuth from corigin. Then x = d sin(az)
                // and y = d cos(az) give east and north offsets in metres. Example: 100 m at
                // azimuth 90 gives (100, 0).
                double dist = global_gps.distVincenty(corigin, cb, false,
                    ref azimuthoutdeg, ref azimuthinverseoutdeg);

                double x = dist * global.sin_degree(azimuthoutdeg);
                double y = dist * global.cos_degree(azimuthoutdeg);
                coord cnew = new coord(x, y, 0.0);
                return cnew;
            }

            public bool line_line_int(EarthCoordinate c1, EarthCoordinate c1e,
                EarthCoordinate c2, EarthCoordinate c2e, out EarthCoordinate c)
            {
                // Works straight on the lon and lat fields as planar x and y. The caller receives
                // a zero coordinate whenever false is returned.
                double tol = 0.0000001;
                c = new EarthCoordinate(0.0, 0.0, 0.0);
                // The rotation is built from the first line, and the code treats the rotated frame
                // as one in which that line lies on y = 0.
                rotaterec rr = global.SetRotate(c1.lon, c1.lat, c1e.lon, c1e.lat);
                double ld, c2dx, c2dy;

                global.RotateToHor(c2.lon, c2.lat, rr, out c2dx, out c2dy);

                double d1ext, d2ext;
                global.RotateToHor(c2e.lon, c2e.lat, rr, out d1ext, out d2ext);

                // If both ends of the second line have the same rotated y, it runs parallel to the
                // first line, so no single crossing exists.
                if (Math.Abs(d2ext - c2dy) < tol)
                {
                    c = new EarthCoordinate(0.0, 0.0, 0.0);
                    return false;
                }
                // Finds where the second line reaches y = 0: x = c2dx - c2dy * (dx/dy). Example:
                // ends (1,-1) and (3,1) give ld = 2/2 = 1 and x = 1 - (-1)(1) = 2. Point (2,0) is
                // then rotated back to lon and lat.
                ld = (d1ext - c2dx) / (d2ext - c2dy);
                double xintonhorline = c2dx - c2dy * ld;
                double yver = 0.0;
                global.RotateFromHor(xintonhorline, yver, rr,
                    out c.lon, out c.lat);
                //there is no altitude
                c.alt = 0.0;
                return true;
            }

            //calculate the common intersections between lines and circles

            public List<EarthCoordinate> line_circle_int(EarthCoordinate lc1,
                EarthCoordinate lc2, EarthCoordinate cc, double radius_in_metres)
            {
                // Everything is expressed in metres relative to lc1, which becomes the origin. The
                // line runs from there towards lc2.
                coord corigin = new coord(0.0, 0.0, 0.0);

                //convert the gps values into cartesian values

                coord cc2line = convert_to_cartesian(lc1, lc2);
                coord cc2 = convert_to_cartesian(lc1, cc);
                List<EarthCoordinate> list2 = new List<EarthCoordinate>();

                EarthCoordinate ec;
                coord cnew = new coord();


                //rotate it onto horizontal
                rotaterec rr;
                double dlineextx, dlineexty;

                double dcx = radius_in_metres;
                // After rotating onto the line, dlineextx is the centre's position along the line
                // and dlineexty is its perpendicular distance from it.
                rr = global.SetRotate(corigin.x, corigin.y, cc2line.x, cc2line.y);
                global.RotateToHor(cc2.x, cc2.y, rr, out dlineextx, out dlineexty);

                // A centre farther from the line than the radius means no crossing, and the list
                // comes back empty.
                if (Math.Abs(dlineexty) > dcx) return list2;

                // The half chord is sqrt(r^2 - d^2). Example: r = 5 and centre at (10, 3) give 4,
                // so the crossings lie at x = 14 and x = 6 along the line. A negative value from
                // rounding is clamped to zero.
                double dy = dcx * dcx - dlineexty * dlineexty;
                if (dy >= 0.0) dy = Math.Sqrt(dy);
                else dy = 0.0;

                // Both crossings are always returned. When the line only touches the circle, the
                // half chord is zero and the two entries are the same point.
                double dx = dlineextx + dy;
                double dz = 0.0;
                //and calculate the reverse
                cnew = new coord(0.0, 0.0, 0.0);
                global.RotateFromHor(dx, dz, rr, out cnew.x, out cnew.y);
                ec = convert_to_earthcoordinate(lc1, corigin, cnew);
                list2.Add(ec);

                dx = dlineextx - dy;
                dz = 0.0;
                cnew = new coord(0.0, 0.0, 0.0);
                global.RotateFromHor(dx, dz, rr, out cnew.x, out cnew.y);
                ec = convert_to_earthcoordinate(lc1, corigin, cnew);
                list2.Add(ec);

                return list2;

            }

            public List<EarthCoordinate> circle_circle_int(EarthCoordinate ca, double radius_in_metresa,
                EarthCoordinate cb, double radius_in_metresb)
            {
                EarthCoordinate ec = new EarthCoordinate();
                double tol = 0.00000001;
                coord origin = new coord(0.0, 0.0, 0.0);

                // The second centre is placed in east and north metres around the first centre ca,
                // which acts as the origin.
                coord cb2 = convert_to_cartesian(ca, cb);
                List<EarthCoordinate> list2 = new List<EarthCoordinate>();

                coord corigin = new coord(origin);
                double extra_dx = 0.0;


                double dca = radius_in_metresa;   //both circles
                double dcb = radius_in_metresb;   //both circles


                if (Math.Abs(origin.x - cb2.x) < tol && Math.Abs(origin.y - cb2.y) < tol)
                    return list2; //coincident

                rotaterec rr;
                rr = global.SetRotate(origin.x, origin.y, cb2.x, cb2.y);

                // No result when the centres are farther apart than the sum of the radii, or when
                // they are too close together to set a direction.
                if (rr.hypt > dca + dcb) return list2;
                if (rr.hypt <= tol) return list2;	//identical centres

                // Returns nothing when either circle lies wholly inside the other.
                if ((dcb + rr.hypt < dca) || (dca + rr.hypt < dcb)) return list2;


                // The standard chord construction. dx is the distance from centre a to the chord
                // along the line joining the centres, and dy is the half-chord. Example: radii 5
                // and 5 with centres 8 apart give dx = (25 - 25 + 64) / 16 = 4 and dy = sqrt(25 -
                // 16) = 3, so the points lie at (4, +3) and (4, -3).
                double dx = (sqr(dca) - sqr(dcb) + sqr(rr.hypt)) / (2.0 * rr.hypt);
                double dy = sqr(dca) - sqr(dx);
                if (dy >= 0.0) dy = Math.Sqrt(dy);
                else dy = 0.0;

                //and calculate the reverse
                coord cnew = new coord();
                // The point is rotated back from the frame aligned with the centres and then
                // converted to an earth coordinate relative to ca. extra_dx is zero.
                global.RotateFromHor(dx - extra_dx, dy, rr, out cnew.x, out cnew.y);
                ec = convert_to_earthcoordinate(ca, corigin, cnew);
                list2.Add(ec);

                ec = new EarthCoordinate();

                //second intersection point, unless the circles only touch
                if (Math.Abs(dy) > tol)
                {
                    cnew = new coord();
                    global.RotateFromHor(dx - extra_dx, -dy, rr, out cnew.x, out cnew.y);
                    ec = convert_to_earthcoordinate(ca, corigin, cnew);
                    list2.Add(ec);
                }
                return list2;
            }

            //drawing routines
            public virtual void draw(Graphics g, Rectangle tilerect, int zoomlevel,
                Color node_color, Color graphics_color, Color intersection_color, float mark_radius,
                float graphics_thickness)
            {
            }
        }


        //derived classes

        public class point : construct
        {
            public point(EarthCoordinate kml)
            {
                Ctype = construct_type.point;
                add(kml);
            }

            /// <summary>
            /// The other construction is ignored, so a point reports its own node as an
            /// intersection with anything. That puts it in the shared list for each other
            /// construction present.
            /// </summary>
            public override List<EarthCoordinate> common_intersections(construct c)
            {
                List<EarthCoordinate> list = new List<EarthCoordinate>();
                EarthCoordinate ec = new EarthCoordinate();

                list.Add(nodes[0]);
                return list;
            }

            public override void draw(Graphics g, Rectangle tilerect, int zoomlevel,
                Color node_color, Color graphics_color, Color intersection_color, float mark_radius,
                float graphics_thickness)
            {
                // Draws a filled and outlined disc of mark_radius pixels in graphics_color at the
                // node's screen position.
                int rad = (int)mark_radius;
                Point nodemid = TileProgram.ScreenPixelPos(tilerect, nodes[0], zoomlevel);
                Point topleft = new Point(nodemid.X - rad, nodemid.Y - rad);
                Point bottomright = new Point(nodemid.X + rad, nodemid.Y + rad);
                int w = bottomright.X - topleft.X;
                int h = bottomright.Y - topleft.Y;
                Pen pen = new Pen(graphics_color, graphics_thickness);
                Brush brush = new System.Drawing.SolidBrush(graphics_color);
                g.FillEllipse(brush, topleft.X, topleft.Y, w, h);
                g.DrawEllipse(pen, topleft.X, topleft.Y, w, h);
                pen.Dispose();
                brush.Dispose();

            }
        }

        public class circle : construct
        {
            /// <summary>
            /// A radius in metres. Intersection code treats this and the other circle's radius as
            /// metres on the same local plane.
            /// </summary>
            public double radius_in_metres = 1.0;

            public circle(EarthCoordinate kml, double radius_in_metres)
            {
                Ctype = construct_type.circle_by_centre;
                add(kml);
                this.radius_in_metres = radius_in_metres;
            }

            //calculate the intersections with a line or circle
            //mids ie radius_in_metres should be measured in metres
            public override List<EarthCoordinate> common_intersections(construct c)
            {
                List<EarthCoordinate> list = new List<EarthCoordinate>();

                // The branch is chosen by the other construction's type. A cast to circle is made
                // whenever that type is circle_by_centre, so only circle objects may carry that
                // type. Points, normal bisectors and parallels give an empty list here.
                switch (c.Ctype)
                {
                    //a circle with a line
                    case construct_type.join_line:
                        list = line_circle_int(c.nodes[0],
                            c.nodes[1], nodes[0], radius_in_metres);
                        return list;
                    //a circle with a circle
                    case construct_type.circle_by_centre:
                        list = circle_circle_int(c.nodes[0],
                            ((circle)c).radius_in_metres, nodes[0], radius_in_metres);
                        bilateration br;
                        // The bilateration record is built from both centres, both radii and the
                        // points just found. It is added to the shared measure list only when it
                        // reports itself valid, and refresh clears that list beforehand.
                        br = new bilateration(c.nodes[0],
                            ((circle)c).radius_in_metres, nodes[0], radius_in_metres,
                            list);
                        if (br.valid) @global.measurelist.Add(br);
                        return list;

                }

                return list;
            }

            public override void draw(Graphics g, Rectangle tilerect, int zoomlevel,
                Color node_color, Color graphics_color, Color intersection_color, float mark_radius,
                float graphics_thickness)
            {
                // Walking r*sqrt(2) towards bearing 315 and 135 reaches the north-west and
                // south-east corners of the circle's bounding square. Their screen positions give
                // the ellipse box, which also allows for any unequal pixel scale in x and y.
                double dx = Math.Sqrt(2.0) * radius_in_metres;
                EarthCoordinate ecl, ecr;
                ecl = global_gps.destVincenty(nodes[0], 315.0, dx, false);
                ecr = global_gps.destVincenty(nodes[0], 135.0, dx, false);
                Point left = TileProgram.ScreenPixelPos(tilerect, ecl, zoomlevel);
                Point right = TileProgram.ScreenPixelPos(tilerect, ecr, zoomlevel);
                int w = right.X - left.X;
                int h = right.Y - left.Y;
                Pen pen = new Pen(graphics_color, graphics_thickness);
                Brush brush = new System.Drawing.SolidBrush(graphics_color);
                g.DrawEllipse(pen, left.X, left.Y, w, h);
                pen.Dispose();
                brush.Dispose();
            }
        }


        public class line : construct
        {
            /// <summary>
            /// These fields are set only by the constructors that take a parallel offset or a
            /// distance from the first coordinate.
            /// </summary>
            private double para_offset = 0.0;
            private bool ispositive = true;
            private double from_first_coord = 0.0;


            public line(EarthCoordinate kml1, EarthCoordinate kml2)
            {
                Ctype = construct_type.join_line;
                add(kml1);
                add(kml2);
            }

            public line(bool normal_bisector, EarthCoordinate kml1, EarthCoordinate kml2)
            {
                // Two nodes are stored in every case; the flag only chooses whether the type is
                // normal_bisector or join_line.
                Ctype = normal_bisector ? construct_type.normal_bisector : construct_type.join_line;
                add(kml1);
                add(kml2);
            }

            public line(EarthCoordinate kml, EarthCoordinate kml2, double para_offset, bool ispositive)
            {
                Ctype = construct_type.parallel;
                this.ispositive = ispositive;
                this.para_offset = para_offset;
                add(kml);
                add(kml2);
            }

            public line(EarthCoordinate kml, EarthCoordinate kml2, double from_first_coord)
            {
                Ctype = construct_type.parallel;
                this.from_first_coord = from_first_coord;
                add(kml);
                add(kml2);
            }

            public override List<EarthCoordinate> common_intersections(construct c)
            {
                List<EarthCoordinate> list = new List<EarthCoordinate>();
                EarthCoordinate ec = new EarthCoordinate();

                switch (c.Ctype)
                {
                    //a line with a line
                    case construct_type.join_line:
                        // Line-to-line intersection is computed only when both lines are plain
                        // join lines. Any other pairing of line types falls through to an empty
                        // list.
                        if (Ctype == construct_type.join_line)
                        {
                            // Both lines need two nodes, because line_line_int takes both ends of
                            // each.
                            if (nodes.Count < 2 || c.nodes.Count < 2) return list;
                            ec = new EarthCoordinate();
                            if (line_line_int(nodes[0], nodes[1], c.nodes[0],
                                c.nodes[1], out ec))
                            {
                                list.Add(ec);
                            }
                        }
                        break;

                    //in this release a line with a circle works only for join lines without extension
                    case construct_type.circle_by_centre:
                        // This branch depends only on the other construction being a circle. This
                        // line's first two nodes are passed as they are, whatever this line's own
                        // type.
                        list = line_circle_int(nodes[0], nodes[1],
                            c.nodes[0], ((circle)c).radius_in_metres);
                        return list;
                }

                return list;
            }



            public override void draw(Graphics g, Rectangle tilerect, int zoomlevel,
                Color node_color, Color graphics_color, Color intersection_color, float mark_radius,
                float graphics_thickness)
            {
                // Only the segment between the two stored nodes is drawn, without extending it
                // past either end.
                Point pt1 = TileProgram.ScreenPixelPos(tilerect, nodes[0], zoomlevel);
                Point pt2 = TileProgram.ScreenPixelPos(tilerect, nodes[1], zoomlevel);
                Pen pen = new Pen(graphics_color, graphics_thickness);
                g.DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
                pen.Dispose();
            }
        }
    }
}
