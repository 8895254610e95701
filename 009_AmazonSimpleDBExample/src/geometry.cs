/*
 * Provides planar and geographic geometry helpers for polygon rings, polylines and bounding boxes.
 * Point-in-ring tests count where a horizontal scan line through the point crosses the ring's
 * segments. Those tests classify every pair of rings as one containing the other or disjoint.
 * GetNestingDepth turns the pair records into a depth per ring, and HasIslands inspects those
 * depths, so the calls run DetermineTopologyPrefiltered, then GetNestingDepth, then HasIslands.
 * The box classes start from inverted sentinel bounds, grow as points are added, and answer
 * containment and overlap queries. EarthCoordinate holds clamped latitude and longitude with GPS
 * extras and converts between degrees and a unit-square Mercator frame, while coord carries plain
 * x, y, z values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace AmazonSimpleDBExample
{
    /// <summary>
    /// Pairs an offset with a length; the -1 initial offset is always replaced by the constructor
    /// argument.
    /// </summary>
    public class ShapeIndexObject
    {
        public int offset = -1;
        public int length;

        public ShapeIndexObject(int offset, int length)
        {
            this.length = length;
            this.offset = offset;
        }
    }

    public class geometry
    {
        /// <summary>
        /// Base tolerance for coord comparisons; coincidentxy widens it tenfold to 1e-7 per axis.
        /// </summary>
        static double c_tol = 1e-8;

        /// <param name="nestingdepth">number of polygons which contain this polygon</param>
        public static bool HasIslands(List<int> nestingdepth)
        {
            // is this a multi-part polygon?

            foreach (int d in nestingdepth)
            {
                // Any odd depth makes the result true. Depths [0,1,2] return true at the second
                // entry, [0,2,2] return false, and an empty list returns false.
                if (d % 2 > 0)
                {
                    return true; // this polygon has islands
                }
            }
            return false; // no islands within this polygon
        }

        /// <summary>
        /// Counts the pair records that place ring partindex inside the other ring of the pair. The
        /// order inside a record decides the direction: ring1 with ring2outer means ring1 lies
        /// inside ring2, and ring2 with ring1outer means ring2 lies inside ring1.
        /// </summary>
        public static int GetNestingDepth(List<geometrylogicalobject> list, int partindex)
        {
            int depth = 0; // number of containing rings around given partindex

            list.ForEach(p1 =>
            {
                // Example: outer ring 0, hole 1 inside 0, island 2 inside 1 give records
                // (0,1,ring1outer), (0,2,ring1outer), (1,2,ring1outer). The depths come out as 0
                // for ring 0, 1 for ring 1 and 2 for ring 2.
                if (p1.ring1 == partindex && p1.status == ringstatus.ring2outer)
                {
                    depth++; // one more outer ring found, so increment depth
                    // Leaves only this lambda invocation, acting like continue, so ForEach still
                    // visits the remaining records.
                    return;
                }
                if (p1.ring2 == partindex && p1.status == ringstatus.ring1outer)
                {
                    depth++; // one more outer ring found, so increment depth
                }
            });

            return depth; // count of ring which surround this ring
        }



        /// <summary>
        /// Entry i of the result is the depth of ring i. coordlists supplies only the count of
        /// rings, and each ring rescans the whole pair list.
        /// </summary>
        public static List<int> GetNestingDepth(List<geometrylogicalobject> list, List<List<coord>> coordlists)
        {
            List<int> nestingdepth = new List<int>(); // counts of rings
            // containing rings for each ring 
            for (int i = 0; i < coordlists.Count; i++)
            {
                int depth = geometry.GetNestingDepth(list, i);
                nestingdepth.Add(depth);
            }
            return nestingdepth;
        }

        /// <summary>
        /// Returns the x positions where segments of the polyline meet the horizontal line y =
        /// verval, sorted ascending and with near-duplicates removed. Each hit records partindex
        /// and the index of the segment's first vertex.
        /// </summary>
        public static List<leftsortobject> GetPointsWhichCrossHorLine(List<coord> coords, int partindex, double verval)
        {
            double tol = 1e-8;
            List<leftsortobject> leftsortobjects = new List<leftsortobject>();
            if (coords.Count < 2)
            {
                return leftsortobjects;
            }

            // Only consecutive vertices form segments, so a closed ring must repeat its first
            // vertex at the end or its closing edge is never tested.
            for (int cc = 0; cc < coords.Count - 1; cc++)
            {
                coord cbefore = coords[cc];
                coord cafter = coords[cc + 1];
                // A product of zero or less means the endpoints lie on opposite sides of the line
                // or one of them lies on it, so touching vertices count as hits.
                if ((cafter.y - verval) * (cbefore.y - verval) <= 0)
                {
                    // a is left and b is right, but both affected
                    double value;
                    // Near-horizontal segments would divide by almost zero, so only segments with
                    // a real y extent are interpolated.
                    if (Math.Abs(cafter.y - cbefore.y) > tol)
                    {
                        // Linear interpolation along the segment. Example: segment (0,0) to (2,2)
                        // with verval 1 gives 0 + 2 * (1 - 0) / 2 = 1.
                        value = cbefore.x + (cafter.x - cbefore.x) * (verval - cbefore.y) / (cafter.y - cbefore.y);
                    }
                    else
                    {
                        // A segment lying on the line contributes the midpoint of its x extent.
                        value = (cafter.x + cbefore.x)/2;
                    }
                    // check whether this point already exists in list
                    List<leftsortobject> matching = leftsortobjects.FindAll(p1=>Math.Abs(p1.leftsortvalue-value)<tol);
                    
                    // A vertex exactly on the line is reached by both neighbouring segments with
                    // the same x, so it is kept once. Any two hits within 1e-8 are merged in the
                    // same way, and the first segment index seen is kept.
                    if( matching.Count == 0)
                    {
                        // it does not exist, so add it
                        leftsortobject newleftsortobject = new leftsortobject(value, partindex, cc);
                        leftsortobjects.Add(newleftsortobject);
                        // Re-sorting after each insert keeps the list in ascending order at all
                        // times.
                        leftsortobjects.Sort((p1, p2) => p1.leftsortvalue.CompareTo(p2.leftsortvalue));
                    }
                }
            }
            return leftsortobjects;
        }

        /// <summary>
        /// Mirrors the horizontal version with the axes swapped: verval is an x position, segments
        /// are tested on x, and the stored value is the interpolated y.
        /// </summary>
        public static List<leftsortobject> GetPointsWhichCrossVerLine(List<coord> coords, int partindex, double verval)
        {
            double tol = 1e-8;
            List<leftsortobject> leftsortobjects = new List<leftsortobject>();
            if (coords.Count < 2)
            {
                return leftsortobjects;
            }

            for (int cc = 0; cc < coords.Count - 1; cc++)
            {
                coord cbefore = coords[cc];
                coord cafter = coords[cc + 1];
                if ((cafter.x - verval) * (cbefore.x - verval) <= 0)
                {
                    // a is left and b is right, but both affected
                    double value;
                    if (Math.Abs(cafter.x - cbefore.x) > tol)
                    {
                        // Example: segment (0,0) to (4,2) with verval 2 gives 0 + 2 * (2 - 0) / 4
                        // = 1.
                        value = cbefore.y + (cafter.y - cbefore.y) * (verval - cbefore.x) / (cafter.x - cbefore.x);
                    }
                    else
                    {
                        value = (cafter.y + cbefore.y) / 2;
                    }
                    // check whether this point already exists in list
                    List<leftsortobject> matching = leftsortobjects.FindAll(p1=>Math.Abs(p1.leftsortvalue-value)<tol);
                    
                    if( matching.Count == 0)
                    {
                        // change to left or right sort, addressing both x and y in the same way
                        leftsortobject newleftsortobject = new leftsortobject(value, partindex, cc);
                        leftsortobjects.Add(newleftsortobject);
                        leftsortobjects.Sort((p1, p2) => p1.leftsortvalue.CompareTo(p2.leftsortvalue));
                    }
                    
                }
            }
            return leftsortobjects;
        }

        /// <summary>
        /// Convenience form that tags every hit with part index 0.
        /// </summary>
        public static List<leftsortobject> GetPointsWhichCrossHorLine(List<coord> coords, double verval)
        {
            List<leftsortobject> leftsortobjects = geometry.GetPointsWhichCrossHorLine(coords, 0, verval);
            return leftsortobjects;
        }

        /// <summary>
        /// Convenience form that tags every hit with part index 0.
        /// </summary>
        public static List<leftsortobject> GetPointsWhichCrossVerLine(List<coord> coords, double verval)
        {
            List<leftsortobject> leftsortobjects = geometry.GetPointsWhichCrossVerLine(coords, 0, verval);
            return leftsortobjects;
        }

        /// <summary>
        /// Counts hits strictly below value, so a hit exactly at value is not counted. FindAll
        /// scans the whole list, so the order of the list does not matter.
        /// </summary>
        public static int GetIntersectionsBeforeValue(List<leftsortobject> list, double value)
        {
            List<leftsortobject> cc = list.FindAll(p1=>p1.leftsortvalue<value);
            return cc.Count;
        }

        /// <summary>
        /// Casts a ray from the point toward smaller x and applies the even-odd rule: an odd number
        /// of crossings means the point is inside.
        /// </summary>
        public static bool IsPointInRing(List<coord> coords, coord c, int partindex)
        {
            // A closed ring needs at least three distinct vertices plus the repeated first one, so
            // shorter lists never contain a point.
            if (coords.Count < 4)
            {
                return false;
            }
            // partindex only tags the hits and does not affect the count.
            List<leftsortobject> leftsortobjects = GetPointsWhichCrossHorLine(coords, partindex, c.y);

            int crossings = GetIntersectionsBeforeValue(leftsortobjects, c.x);
            // Example: square (0,0),(4,0),(4,4),(0,4),(0,0) with point (2,2) gives hits at x 0 and
            // 4. One hit lies below 2, so the point is inside. Point (5,2) has two hits below 5,
            // so it is outside.
            crossings %= 2;
            return crossings == 1;
        }

        /// <summary>
        /// Produces one record for every unordered pair, n*(n-1)/2 in all. Three rings give (0,1),
        /// (0,2) and (1,2), always with ring1 less than ring2.
        /// </summary>
        public static List<geometrylogicalobject> DetermineTopologyPrefiltered(List<List<coord>> coordlists)
        {
            List<geometrylogicalobject> geometrylogicalobjects = new List<geometrylogicalobject>();
            // this scans the polygons from first to last and returns for each pair whether the pair contains the other or does not touch
            for (int ri = 0; ri < coordlists.Count - 1; ri++)
            {
                List<coord> ring1 = coordlists[ri];
                for (int rj = ri + 1; rj < coordlists.Count; rj++)
                {
                    List<coord> ring2 = coordlists[rj];

                    // The status is relative to the pair order: ring1outer means coordlists[rj]
                    // lies inside coordlists[ri].
                    ringstatus status = Ring2InRing1Prefiltered(ring1, ring2);
                    geometrylogicalobject go = new geometrylogicalobject(status, ri, rj);

                    geometrylogicalobjects.Add(go);
                }
            }
            return geometrylogicalobjects;
        }

        // it is assumed that no lines of the polygons cross each other
        public static ringstatus Ring2InRing1Prefiltered(List<coord> Ring1, List<coord> Ring2)
        {
            // Tests only the first vertex of each ring, which is enough when edges never cross.
            // Containment of Ring2 in Ring1 is checked first, and disjoint is returned when
            // neither first vertex lies inside the other ring. An empty ring makes the [0] indexer
            // throw.
            int insie = 0;

            // check whether Ring2 is fully inside Ring1
            if (IsPointInRing(Ring1, Ring2[0], 0))
            {
                insie++;
            }
            if (insie > 0)
            {
                return ringstatus.ring1outer;
            }

            insie = 0; // reset on a new trial

            // now check whether Ring1 inside Ring2
            if (IsPointInRing(Ring2, Ring1[0], 0))
            {
                insie++;
            }
            if (insie > 0)
            {
                return ringstatus.ring2outer;
            }

            return ringstatus.ringsdisjoint;
        }

        /// <summary>
        /// Compares only neighbouring points, so it returns true when every step is within
        /// tolerance. Lists of fewer than two points return false, which lets single points survive
        /// the removal step in JoinUpListsWherePossible.
        /// </summary>
        public static bool allcoincident(List<coord> coords)
        {
            if (coords.Count < 2)
            {
                return false;
            }
            for (int i = 1; i < coords.Count; i++)
            {
                if (!coincidentxy(coords[i], coords[i - 1]))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool coincidentxy(coord a, coord b)
        {
            // Uses a square window of 1e-7 on each axis independently, not a distance.
            if ((Math.Abs(a.x - b.x) <= 10 * c_tol) && (Math.Abs(a.y - b.y) <= 10 * c_tol))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the latitude and longitude fields through their degree properties, each within
        /// 1e-6 degrees.
        /// </summary>
        public static bool coincidentxy(EarthCoordinate a, EarthCoordinate b)
        {
            double tol = 1e-6; // 11 millimetres
            if ((Math.Abs(a.londeg - b.londeg) <= tol) && (Math.Abs(a.latdeg - b.latdeg) <= tol))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stitches polylines whose ends coincide into longer ones. It changes its input: entries
        /// are removed from coordlists, merged points are appended into the surviving lists, and
        /// second lists are reversed in place. The returned lists are the same objects as the input
        /// ones.
        /// </summary>
        public static List<List<coord>> JoinUpListsWherePossible(List<List<coord>> coordlists)
        {
            List<List<coord>> cs = new List<List<coord>>();

            // first remove coordlists which are all coincident
            int cl = 0;
            // The index advances only when the list at it is kept, because RemoveAt shifts the
            // next list into the current slot.
            while (cl < coordlists.Count)
            {
                if (geometry.allcoincident(coordlists[cl]))
                {
                    coordlists.RemoveAt(cl);
                }
                else
                {
                    cl++;
                }
            }

            // coordlists shrinks while this loop runs, so Count is re-read on every pass.
            for (int cl1 = 0; cl1 < coordlists.Count; cl1++)
            {
                List<coord> coords1 = coordlists[cl1]; // list of one sub-part
                // A single point cannot join anything and is passed through as it is. Empty lists
                // fit neither branch, so they are dropped from the result.
                if (coords1.Count == 1)
                {
                    cs.Add(coords1); // single point, assume it is fine per se
                    continue;
                }
                if (coords1.Count > 1)
                {
                    // only join lists where more than one point
                    int cl2 = cl1 + 1;
                    // After a merge the loop continues without advancing cl2, because the next
                    // list has moved into that index. The merged coords1 also has new ends to
                    // test.
                    while (cl2 < coordlists.Count)
                    {
                        List<coord> coords2 = coordlists[cl2]; // list of another sub-part
                        if (coords2.Count <= 1)
                        {
                            cl2++;
                            continue;
                        }

                        // Tail meets head. Example: [p,q] and [q,r] become [p,q,r], starting at
                        // index 1 so the shared q is not duplicated.
                        if (geometry.coincidentxy(coords1[coords1.Count - 1], coords2[0]))
                        {
                            // if they touch head to tail, append the stuff after the first one
                            for (int c2 = 1; c2 < coords2.Count; c2++)
                            {
                                coords1.Add(coords2[c2]);
                            }
                            // remove the second instance which has just been merged with the first
                            coordlists.RemoveAt(cl2);
                            continue;
                        }
                        // if they touch tail to head, the second one should be in reverse order and then the same step can be done
                        if (geometry.coincidentxy(coords1[coords1.Count - 1], coords2[coords2.Count - 1]))
                        {
                            // if they touch gonk-to-gonk
                            coords2.Reverse();
                            // After the reverse the shared point is first in coords2, so copying
                            // from index 1 skips it.
                            for (int i = 1; i < coords2.Count; i++)
                            {
                                coords1.Add(coords2[i]);
                            }
                            // remove the second instance which has just been merged with the first
                            coordlists.RemoveAt(cl2);
                            continue;
                        }

                        // the head of the first can be added to the second
                        if (geometry.coincidentxy(coords1[0], coords2[coords2.Count - 1]))
                        {
                            // if they touch gonk-to-gonk
                            List<coord> ccs = new List<coord>();
                            // Head of coords1 meets tail of coords2, so the result is coords2
                            // followed by coords1 without its first point. Example: coords1 [q,r]
                            // and coords2 [p,q] give [p,q,r].
                            ccs.AddRange(coords2);
                            for (int i = 1; i < coords1.Count; i++)
                            {
                                ccs.Add(coords1[i]);
                            }
                            // Refilling the same list object keeps coordlists[cl1] and coords1
                            // pointing at the merged points.
                            coords1.Clear();
                            foreach (coord c in ccs) coords1.Add(c);

                            // remove the second instance which has just been merged with the first
                            coordlists.RemoveAt(cl2);
                            continue;
                        }

                        // the head of the first can be added to the second
                        if (geometry.coincidentxy(coords1[0], coords2[0]))
                        {
                            // Both lists start at the shared point, so reversing coords2 makes it
                            // end there and the prepend case applies. Example: [q,r] and [q,p]
                            // give [p,q,r].
                            coords2.Reverse();

                            // if they touch gonk-to-gonk
                            List<coord> ccs = new List<coord>();
                            ccs.AddRange(coords2);
                            for (int i = 1; i < coords1.Count; i++)
                            {
                                ccs.Add(coords1[i]);
                            }
                            coords1.Clear();
                            foreach (coord c in ccs) coords1.Add(c);

                            // remove the second instance which has just been merged with the first
                            coordlists.RemoveAt(cl2);
                            continue;
                        }

                        // No end matched, so the next candidate is tried.
                        cl2++;
                    }
                    // all lists will be added at the end, including those which have not changed
                    cs.Add(coords1);
                }
            }
            return cs;
        }
    }

    /// <summary>
    /// One scan-line hit. leftsortvalue is the crossing position along the line, partindex is the
    /// caller's tag, and startcoordindex is the index of the segment's first vertex.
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
        }
    }

    /// <summary>
    /// Containment relation for the ring pair (ring1, ring2), as DetermineTopologyPrefiltered
    /// builds it with ring1 below ring2.
    /// </summary>
    public class geometrylogicalobject
    {
        public int ring1 = -1;
        public int ring2 = -1;
        /// <summary>
        /// ring1outer means ring2 lies inside ring1, ring2outer means the reverse, and
        /// ringsdisjoint means neither contains the other.
        /// </summary>
        public ringstatus status;

        public geometrylogicalobject(ringstatus status, int ring1, int ring2)
        {
            this.status = status;
            this.ring1 = ring1;
            this.ring2 = ring2;
        }
    }

    /// <summary>
    /// Latitude/longitude box in degrees. Longitude plays x and latitude plays y in Contains.
    /// </summary>
    public class earthrect
    {
        public double latmin;
        public double latmax;
        public double lonmin;
        public double lonmax;

        /// <summary>
        /// Starts empty with inverted bounds, so the first update_bound sets all four limits to
        /// that point.
        /// </summary>
        public earthrect()
        {
            set_bound();
        }

        /// <summary>
        /// The box spans the extremes of the four corners, so the corners need not be axis-aligned
        /// or given in any particular order.
        /// </summary>
        public earthrect(EarthCoordinate nw, EarthCoordinate sw, EarthCoordinate ne, EarthCoordinate se)
        {
            latmin = update_min(nw.lat, sw.lat, ne.lat, se.lat);
            lonmin = update_min(nw.lon, sw.lon, ne.lon, se.lon);
            latmax = update_max(nw.lat, sw.lat, ne.lat, se.lat);
            lonmax = update_max(nw.lon, sw.lon, ne.lon, se.lon);
        }

        public earthrect(double latmin, double lonmin, double latmax, double lonmax)
        {
            this.latmin = latmin;
            this.lonmin = lonmin;
            this.latmax = latmax;
            this.lonmax = lonmax;
        }

        public void set_bound()
        {
            // Min at MaxValue and max at MinValue mark an empty box; any finite point narrows
            // both.
            latmin = double.MaxValue;
            lonmin = double.MaxValue;
            latmax = double.MinValue;
            lonmax = double.MinValue;
        }

        /// <summary>
        /// Each axis is updated independently, so a single point yields a zero-size box at that
        /// point.
        /// </summary>
        public void update_bound(EarthCoordinate ec)
        {
            if (ec.lat < latmin)
            {
                latmin = ec.lat;
            }
            if (ec.lon < lonmin)
            {
                lonmin = ec.lon;
            }
            if (ec.lat > latmax)
            {
                latmax = ec.lat;
            }
            if (ec.lon > lonmax)
            {
                lonmax = ec.lon;
            }
        }

        /// <summary>
        /// Returns the smallest of the four values. A NaN argument fails the comparison and is
        /// skipped, and four NaNs leave double.MaxValue.
        /// </summary>
        public double update_min(double a, double b, double c, double d)
        {
            double m = double.MaxValue;
            if (m > a)
            {
                m = a;
            }
            if (m > b)
            {
                m = b;
            }
            if (m > c)
            {
                m = c;
            }
            if (m > d)
            {
                m = d;
            }
            return m;
        }

        /// <summary>
        /// Returns the largest of the four values. NaN arguments are skipped, and four NaNs leave
        /// double.MinValue.
        /// </summary>
        public double update_max(double a, double b, double c, double d)
        {
            double m = double.MinValue;
            if (m < a)
            {
                m = a;
            }
            if (m < b)
            {
                m = b;
            }
            if (m < c)
            {
                m = c;
            }
            if (m < d)
            {
                m = d;
            }
            return m;
        }

        public bool Contains(double x, double y)
        {
            // Edges are inclusive; x is compared with the longitude limits and y with the latitude
            // limits.
            if (x < lonmin || x > lonmax)
            {
                return false;
            }
            if (y < latmin || y > latmax)
            {
                return false;
            }
            return true;
        }

        // this determines whether there is a danger of overlap, therefore includes an 'or'
        public bool overlap_with_earthrect(earthrect er)
        {
            // Separating-axis test: the boxes are apart only if one lies wholly beyond the other
            // on some axis. Shared edges count as overlap. An empty box (set_bound) overlaps
            // nothing, because its lonmin is double.MaxValue.
            if (er.lonmax < lonmin)
            {
                return false;
            }
            if (er.lonmin > lonmax)
            {
                return false;
            }
            if (er.latmax < latmin)
            {
                return false;
            }
            if (er.latmin > latmax)
            {
                return false;
            }
            return true;
        }

        public bool overlap_with_earthrect(double latmin, double lonmin, double latmax, double lonmax)
        {
            // Builds a temporary box from the four limits, in the same argument order as the
            // four-double constructor.
            earthrect er = new earthrect(latmin, lonmin, latmax, lonmax);
            return overlap_with_earthrect(er);
        }
    }

    /// <summary>
    /// Integer counterpart of earthrect for screen positions, with lon as x and lat as y.
    /// </summary>
    public class screenrect
    {
        public int latmin;
        public int latmax;
        public int lonmin;
        public int lonmax;

        public screenrect()
        {
            setbound();
        }

        /// <summary>
        /// Arguments come as west, east, south, north and are stored without reordering.
        /// </summary>
        public screenrect(int w, int e, int s, int n)
        {
            latmin = s;
            latmax = n;
            lonmin = w;
            lonmax = e;
        }

        public void setbound()
        {
            latmin = int.MaxValue;
            latmax = int.MinValue;
            lonmin = int.MaxValue;
            lonmax = int.MinValue;
        }

        /// <summary>
        /// Takes latitude first, so Point callers must pass Y before X, as the overload below does.
        /// </summary>
        public void update_bound(int lat, int lon)
        {
            if (lat < latmin)
            {
                latmin = lat;
            }
            if (lat > latmax)
            {
                latmax = lat;
            }
            if (lon < lonmin)
            {
                lonmin = lon;
            }
            if (lon > lonmax)
            {
                lonmax = lon;
            }
        }

        public void update_bound(Point pt)
        {
            // The screen Y goes to the lat limits and X to the lon limits.
            update_bound(pt.Y, pt.X);
        }

        /// <summary>
        /// Only the minima and maxima of the four points are kept, so swapping corner arguments
        /// gives the same box.
        /// </summary>
        public screenrect(Point sw, Point nw, Point se, Point ne)
        {
            latmin = update_min(nw.Y, sw.Y, ne.Y, se.Y);
            lonmin = update_min(nw.X, sw.X, ne.X, se.X);
            latmax = update_max(nw.Y, sw.Y, ne.Y, se.Y);
            lonmax = update_max(nw.X, sw.X, ne.X, se.X);
        }

        /// <summary>
        /// Returns the smallest of the four values, starting from int.MaxValue.
        /// </summary>
        public int update_min(int a, int b, int c, int d)
        {
            int m = int.MaxValue;
            if (m > a)
            {
                m = a;
            }
            if (m > b)
            {
                m = b;
            }
            if (m > c)
            {
                m = c;
            }
            if (m > d)
            {
                m = d;
            }
            return m;
        }

        /// <summary>
        /// Returns the largest of the four values, starting from int.MinValue.
        /// </summary>
        public int update_max(int a, int b, int c, int d)
        {
            int m = int.MinValue;
            if (m < a)
            {
                m = a;
            }
            if (m < b)
            {
                m = b;
            }
            if (m < c)
            {
                m = c;
            }
            if (m < d)
            {
                m = d;
            }
            return m;
        }

        public bool Contains(int x, int y)
        {
            // Both edges are inclusive on each axis.
            if (x < lonmin || x > lonmax)
            {
                return false;
            }
            if (y < latmin || y > latmax)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Overlap holds if any corner of one box lies inside the other, with closed edges, or if
        /// the two spans cross on both axes.
        /// </summary>
        public bool overlap_with_screenrect(screenrect er)
        {
            // The first four tests look for corners of er inside this box, and the next four look
            // for corners of this box inside er.
            if (Contains(er.lonmin, er.latmin))
            {
                return true;
            }
            if (Contains(er.lonmin, er.latmax))
            {
                return true;
            }
            if (Contains(er.lonmax, er.latmin))
            {
                return true;
            }
            if (Contains(er.lonmax, er.latmax))
            {
                return true;
            }
            if (er.Contains(lonmin, latmin))
            {
                return true;
            }
            if (er.Contains(lonmin, latmax))
            {
                return true;
            }
            if (er.Contains(lonmax, latmin))
            {
                return true;
            }
            if (er.Contains(lonmax, latmax))
            {
                return true;
            }

            // Catches cross-shaped overlaps with no corner inside. Example: x 0..10, y 4..6
            // against x 4..6, y 0..10 has no contained corner, yet both axis spans intersect.
            return lonmin <= er.lonmax && er.lonmin <= lonmax && latmin <= er.latmax && er.latmin <= latmax;
        }
    }

    // bounding box in pixel coordinates
    public class ibound
    {
        /// <summary>
        /// Left, right, top, bottom in pixels, with y growing downward so t is the smallest y.
        /// </summary>
        int l, r;
        int t, b;

        /// <summary>
        /// Inverted bounds mark an empty box until update runs.
        /// </summary>
        public ibound()
        {
            l = int.MaxValue;
            r = int.MinValue;
            t = int.MaxValue;
            b = int.MinValue;
        }

        /// <summary>
        /// Widens the box to include (x, y); call it at least once before testing overlap.
        /// </summary>
        public void update(int x, int y)
        {
            if (x < l)
            {
                l = x;
            }
            if (x > r)
            {
                r = x;
            }
            if (y < t)
            {
                t = y;
            }
            if (y > b)
            {
                b = y;
            }
        }

        /// <summary>
        /// A box that never received a point keeps l above r and t above b, and is reported as not
        /// overlapping.
        /// </summary>
        public bool overlap_with_rectangle(Rectangle rect)
        {
            // only bother if this rectangle exists
            if (l > r)
            {
                return false;
            }
            if (t > b)
            {
                return false;
            }

            // if any corner of the given rectangle sits in rect, they overlap
            if (rect.Contains(l, t))
            {
                // System.Drawing.Rectangle.Contains is half-open: points on the Right or Bottom
                // edge count as outside.
                return true;
            }
            if (rect.Contains(l, b))
            {
                return true;
            }
            if (rect.Contains(r, t))
            {
                return true;
            }
            if (rect.Contains(r, b))
            {
                return true;
            }

            // otherwise, check if any corner of rect sits in our bounding box
            Rectangle thisrect = new Rectangle(l, t, r - l, b - t);
            // thisrect has width r - l and height b - t, so its far edges are excluded. A box from
            // one point has zero size and contains nothing, which leaves only the four corner
            // tests above to detect an overlap.
            if (thisrect.Contains(rect.Left, rect.Top))
            {
                return true;
            }
            if (thisrect.Contains(rect.Left, rect.Bottom))
            {
                return true;
            }
            if (thisrect.Contains(rect.Right, rect.Top))
            {
                return true;
            }
            if (thisrect.Contains(rect.Right, rect.Bottom))
            {
                return true;
            }
            return false;
        }


    }
    /// <summary>
    /// Floating-point bounding box with x on left/right and y on bottom/top.
    /// </summary>
    public class rboxrec
    {
        public double left;
        public double bottom;
        public double right = 1;
        public double top = 1;


        /// <summary>
        /// Empty box: left above right and bottom above top, which update(rboxrec) treats as no
        /// content.
        /// </summary>
        public rboxrec()
        {
            left = double.MaxValue;
            right = double.MinValue;
            bottom = double.MaxValue;
            top = double.MinValue;
        }

        /// <summary>
        /// Copies the four limits, so later updates to either box do not affect the other.
        /// </summary>
        public rboxrec(rboxrec rbox)
        {
            left = rbox.left;
            bottom = rbox.bottom;
            right = rbox.right;
            top = rbox.top;
        }

        /// <summary>
        /// Arguments run left, bottom, right, top, so the minimum corner comes first.
        /// </summary>
        public rboxrec(double l, double b, double r, double t)
        {
            left = l;
            bottom = b;
            right = r;
            top = t;
        }


        /// <summary>
        /// Bounds the given points; an empty list leaves an empty box.
        /// </summary>
        public rboxrec(List<coord> coords)
        {
            from_polygon(coords);
        }

        public rboxrec(List<EarthCoordinate> ecoords)
        {
            from_polygon(ecoords);
        }

        /// <summary>
        /// Resets to the empty state so the next update sets all limits to the first point.
        /// </summary>
        public void initialise()
        {
            left = double.MaxValue;
            bottom = double.MaxValue;
            right = double.MinValue;
            top = double.MinValue;

        }

        // update relative to the x bound
        public void update(double x, double y)
        {
            // check the x relationships
            if (x < left)
            {
                // x widens left and right, and y widens bottom and top below, so the larger y
                // becomes top.
                left = x;
            }
            if (x > right)
            {
                right = x;
            }
            // for y bounds
            if (y < bottom)
            {
                bottom = y;
            }
            if (y > top)
            {
                top = y;
            }
        }

        /// <summary>
        /// Merges another box by adding its two opposite corners; an empty box (left &gt; right)
        /// leaves this one unchanged.
        /// </summary>
        public void update(rboxrec r)
        {
            if (r.left > r.right) return;
            update(r.left, r.bottom);
            update(r.right, r.top);
        }


        public void update(EarthCoordinate ecoord)
        {
            // Longitude is taken as x and latitude as y.
            update(ecoord.lon, ecoord.lat);
        }

        public void update(coord coord)
        {
            update(coord.x, coord.y);
        }

        /// <summary>
        /// The getter builds a new coord with z 0 on each call, and the setter changes only left
        /// and bottom.
        /// </summary>
        public coord mincoord
        {
            get
            {
                coord mincoord = new coord(left, bottom, 0);
                return mincoord;
            }
            set
            {
                left = value.x;
                bottom = value.y;
            }

        }

        /// <summary>
        /// The getter builds a new coord with z 0 on each call, and the setter changes only right
        /// and top.
        /// </summary>
        public coord maxcoord
        {
            get
            {
                coord maxcoord = new coord(right, top, 0);
                return maxcoord;
            }
            set
            {
                right = value.x;
                top = value.y;
            }

        }



        /// <summary>
        /// Resets first, so the box reflects only these points and not earlier updates.
        /// </summary>
        public void from_polygon(List<coord> coords)
        {
            initialise();
            foreach (coord coord in coords)
            {
                update(coord);
            }
        }

        /// <summary>
        /// Resets first, then bounds the points with longitude as x and latitude as y.
        /// </summary>
        public void from_polygon(List<EarthCoordinate> coords)
        {
            initialise();
            foreach (EarthCoordinate coord in coords)
            {
                update(coord);
            }
        }
    }
    // this is a 3d point, but the klm file does not contain heights
    public class coord
    {
        /// <summary>
        /// Plain Cartesian values; the code here applies no range limits to them.
        /// </summary>
        public double x;
        public double y;
        public double z;

        /// <summary>
        /// Returns a fresh all-NaN instance on each call, so callers may modify it freely. It never
        /// passes IsEqual.
        /// </summary>
        public static coord Invalid { get { return new coord(double.NaN, double.NaN, double.NaN); } }
        /// <summary>
        /// Returns a fresh origin instance on each call.
        /// </summary>
        public static coord Zero { get { return new coord(0, 0, 0); } }
        public coord(double xx, double yy, double zz)
        {
            x = xx; y = yy; z = zz;
        }

        public coord(double xx, double yy, double zz, int type)
        {
            x = xx; y = yy; z = zz;
        }

        /// <summary>
        /// Copies all three values into a new object.
        /// </summary>
        public coord(coord c1)
        {
            x = c1.x; y = c1.y; z = c1.z;
        }

        public coord()
        {
            x = y = z = 0;
        }

        public string CSVoutput
        {
            get
            {
                // ToString without a format provider uses the current culture's decimal separator.
                string op = "E: " + x.ToString("F4") + " N:" + y.ToString("F4") + " L:" + z.ToString("F4");
                return op;
            }
        }

        public bool IsEqual(coord c)
        {
            // Exact equality with no tolerance; coincidentxy compares x and y within 1e-7 instead.
            return (c.x == x && c.y == y && c.z == z);
        }
    }
    /// <summary>
    /// Unsigned latitude/longitude offsets.
    /// </summary>
    public class offset_pair
    {
        public uint dlon;
        public uint dlat;
        /// <summary>
        /// The constructor takes latitude first, while the fields are declared longitude first.
        /// </summary>
        public offset_pair(uint lat, uint lon)
        {
            dlon = lon;
            dlat = lat;
        }
        public offset_pair() { }
    }

    /// <summary>
    /// Holds coordinate differences narrowed to float, about seven significant digits each.
    /// </summary>
    public class EarthCoordinateDifferences
    {
        public float lat;
        public float lon;
        public float alt;

        public EarthCoordinateDifferences()
        {
        }

        public EarthCoordinateDifferences(EarthCoordinate ecdiff)
        {
            lat = Convert.ToSingle(ecdiff.lat);
            lon = Convert.ToSingle(ecdiff.lon);
            alt = Convert.ToSingle(ecdiff.alt);
        }
    }

    public class IntegerEarthCoordinate
    {
        public long lat;
        public long lon;
        public long alt;

        public IntegerEarthCoordinate()
        {
        }

        public IntegerEarthCoordinate(EarthCoordinate ec)
        {
            // Clamps, scales by global.IntegerConversion and truncates toward zero with the long
            // cast. Example: latitude 95 is stored as 90 * IntegerConversion. Altitude is scaled
            // but not clamped.
            lat = (long)(limit_latitude(ec.lat) * global.IntegerConversion);
            lon = (long)(limit_longitude(ec.lon) * global.IntegerConversion);
            alt = (long)(ec.alt * global.IntegerConversion);
        }

        /// <summary>
        /// Clamps latitude into [-90, 90].
        /// </summary>
        private double limit_latitude(double latitude)
        {
            if (latitude > 90)
            {
                latitude = 90;
            }
            if (latitude < -90)
            {
                latitude = -90;
            }
            return latitude;
        }

        /// <summary>
        /// Repeatedly subtracts 360 while above 180, then adds 360 once if below -180. Examples:
        /// 540 gives 180, and -200 gives 160.
        /// </summary>
        private double limit_longitude(double longitude)
        {
            while (longitude > 180)
            {
                longitude -= 360;
            }
            if (longitude < -180)
            {
                longitude += 360; // afaics
            }
            return longitude;
        }
    }

    public class EarthCoordinate
    {
        // members for klm points
        public double lat;
        /// <summary>
        /// The longitude and latitude properties read and write this field directly.
        /// </summary>
        public double lon;
        public double alt;
        /// <summary>
        /// Copied only by the copy constructor; other constructors leave it 0.
        /// </summary>
        public uint tow;
        /// <summary>
        /// -1 means the satellite count is unknown, and CSVoutputDMS then omits it.
        /// </summary>
        public int sats = -1;
        /// <summary>
        /// NaN means no separation value, and CSVoutput2 then omits it.
        /// </summary>
        public double sep = double.NaN;
        bool kmlpoint;
        bool corrected;

        /// <summary>
        /// Latitude is clamped and longitude wrapped, as limit_latitude and limit_longitude do for
        /// every numeric constructor.
        /// </summary>
        public EarthCoordinate(double lat, double lon, double alt)
        {
            this.lat = limit_latitude(lat);
            this.lon = limit_longitude(lon);
            this.alt = alt;
        }

        /// <summary>
        /// Parses a "lon,lat,alt" line, the same field order CSVoutput writes. No clamping is
        /// applied here.
        /// </summary>
        public EarthCoordinate(string csvinput)
        {
            string[] split = csvinput.Split(new char[] { ',' });
            if (split.Length < 3)
            {
                // With fewer than three fields, latitude, longitude and altitude stay 0 and the
                // other members keep their defaults.
                return;
            }

            // Parse errors are swallowed, so fields converted before the failing one keep their
            // values and the rest stay 0.
            try
            {
                global.ConvertDMSAngleToDegrees(ref lon, split[0]);
                global.ConvertDMSAngleToDegrees(ref lat, split[1]);
                alt = global.getdouble(split[2]);
            }
            catch
            {
            }
        }

        public EarthCoordinate(double lat, double lon, double alt, double sep)
        {
            this.lat = limit_latitude(lat);
            this.lon = limit_longitude(lon);
            this.alt = alt;
            this.sep = sep;
        }

        public EarthCoordinate(double lat, double lon, double alt, double sep, int sats)
        {
            this.lat = limit_latitude(lat);
            this.lon = limit_longitude(lon);
            this.alt = alt;
            this.sep = sep;
            this.sats = sats;
        }

        public EarthCoordinate(double lat, double lon, double alt, int sats)
        {
            this.lat = limit_latitude(lat);
            this.lon = limit_longitude(lon);
            this.alt = alt;
            this.sats = sats;
        }

        // Produce new object based upon current object
        public EarthCoordinate(EarthCoordinate ec)
        {
            // Clamps the copied values again and copies the private flags as well, so the copy
            // keeps the KMLpoint and Corrected state.
            lat = limit_latitude(ec.lat);
            lon = limit_longitude(ec.lon);
            alt = ec.alt;
            sep = ec.sep;
            sats = ec.sats;
            tow = ec.tow;
            corrected = ec.corrected;
            kmlpoint = ec.kmlpoint;
        }

        // This constructs an EC in a known TileCoordinate (as opposed to TM) frame
        // i.e. to produce a non-TM coordinate from a known TC coordinate
        public EarthCoordinate(EarthCoordinate earthknown, int zoom, Point knownpos, Point requiredpos)
        {
            // Builds a tile coordinate for the known point at this zoom, then derives the tile
            // coordinate for requiredpos from it.
            TileCoordinate tctemp = new TileCoordinate(earthknown, zoom);
            TileCoordinate required = new TileCoordinate(tctemp, knownpos, requiredpos);
            // Called for its effect on this object's fields; the returned object is discarded.
            EarthCoord(required);

            // for some reason, this gives eps if the two are actually the same
            double latdiff = this.lat - earthknown.lat;
            // When the result lies within 1e-10 degrees of the known point on both axes, the known
            // values are copied, so the same pixel maps back exactly.
            if (latdiff < 1e-10 && latdiff > -1e-10)
            {
                double londiff = this.lon - earthknown.lon;
                if (londiff < 1e-10 && londiff > -1e-10)
                {
                    this.lat = earthknown.lat;
                    this.lon = earthknown.lon;
                }
            }
        }

        // this gives a new earthcoordinate based upon a tile coordinate
        public EarthCoordinate(TileCoordinate tc)
        {
            // Fills this object's fields from the tile coordinate and ignores the returned copy.
            EarthCoord(tc);
        }


        // these constructors are always stored in the native TM format
        public EarthCoordinate()
        {
        }



        /// <summary>
        /// Converts a tile position back to degrees. It writes lat, lon, alt and sep on this object
        /// and also returns a new, clamped EarthCoordinate.
        /// </summary>
        public EarthCoordinate EarthCoord(TileCoordinate tc)
        {
            try
            {
                double row = tc.row / global_gps.scalefactor;
                double col = tc.column / global_gps.scalefactor;
                alt = 0;
                sep = double.NaN;
                // At zoom z the map is 2^z tiles wide, so dividing by it maps row and column into
                // the 0 to 1 range.
                double zoom = Math.Pow(2, (double)tc.zoom);
                // first work out how far they are in series

                double rowprop = (row / zoom);
                double colprop = (col / zoom);

                // Row 0 maps to +1 (north edge) and row 1 to -1; column 0 maps to -1 (west edge)
                // and column 1 to +1.
                double y0_to_1 = 1 - 2 * rowprop;
                double x0_to_1 = 2 * colprop - 1;

                double yangrad = y0_to_1 * global.PI;
                double xangrad = x0_to_1 * global.PI;

                lon = xangrad;

                // now convert y0_to_1 into a latitude
                double epowyangrad = Math.Exp(yangrad);
                // Inverse Mercator: lat = 2*atan(e^y) - pi/2. y = 0 gives 0 and y = pi gives about
                // 85.05 degrees.
                double yangle = 2 * Math.Atan(epowyangrad) - global.PI / 2;
                lat = yangle;

                // convert to degrees
                lon *= (180 / global.PI);
                lat *= (180 / global.PI);

                // normalise
                if (lon >= 180)
                {
                    // Column 1 gives exactly 180 degrees, which becomes -180 so the value stays in
                    // [-180, 180).
                    lon -= 360;
                }
            }
            catch
            {
                // On an exception this returns null, and fields already written on this object
                // keep their new values.
                return null;
            }

            return new EarthCoordinate(lat, lon, alt);
        }

        // variant with coord interface
        public EarthCoordinate EarthCoord(coord c)
        {
            // Same conversion with zoom fixed at 1, so c must already lie in the unit square.
            // Example: (0.75, 0.5) gives lon 90 and lat 0.
            try
            {
                double row = c.y;
                double col = c.x;
                alt = 0;
                sep = double.NaN;
                double zoom = 1;
                // first work out how far they are in series

                double rowprop = (row / zoom);
                double colprop = (col / zoom);

                double y0_to_1 = 1 - 2 * rowprop;
                double x0_to_1 = 2 * colprop - 1;

                double yangrad = y0_to_1 * global.PI;
                double xangrad = x0_to_1 * global.PI;

                lon = xangrad;

                // now convert y0_to_1 into a latitude
                double epowyangrad = Math.Exp(yangrad);
                double yangle = 2 * Math.Atan(epowyangrad) - global.PI / 2;
                lat = yangle;

                // convert to degrees
                lon *= (180 / global.PI);
                lat *= (180 / global.PI);

                // normalise
                if (lon >= 180)
                {
                    lon -= 360;
                }
            }
            catch
            {
                return null;
            }

            return new EarthCoordinate(lat, lon, alt);
        }



        /// <summary>
        /// Projects degrees into the unit-square Mercator frame and is the inverse of
        /// EarthCoord(coord). It uses only its parameters and ignores this object's fields.
        /// </summary>
        public coord TM_Coord(double lat, double lon, double alt)
        {
            // At this latitude the projected y reaches exactly ±1, the top or bottom edge of the
            // square, so points further toward the poles get null.
            if (Math.Abs(lat) > 85.0511287798066)
            { // 90 - 180 * arctan(exp(PI)) / PI
                return null;
            }


            double sinlat = Math.Sin(lat * global.PI / 180);
            double lon360 = lon / 180;

            // this is still in the range 0 to 1, but to go from here to TM x
            // we need to change the range 0 - 1 to the range -1 to +1
            // ASSUMING that consideration has been taken already of the actual screen size
            double yval = 0.5 * Math.Log((1 + sinlat) / (1 - sinlat)) / global.PI;
            // yval is atanh(sin lat) / pi, the Mercator y scaled so the latitude limit maps to ±1.
            // The equator gives 0.
            double yscreengap = 1;

            double yval01 = (1 - yval) / 2; // .5 at equator, 0 at north pole, 1 at south pole
            double yatscreenlevel = yscreengap * yval01;

            // x values are as lon360 range form 0 to 1 with 0 at date line and 0.5 at 
            // midway around the range -180 to 180 degrees
            double xscreengap = 1;
            // Longitude -180 maps to 0 and 180 to 1. Example: 90 degrees gives (0.5 + 1) / 2 =
            // 0.75.
            double xatscreenlevel = xscreengap * (lon360 + 1) / 2;

            coord retc = new coord(xatscreenlevel, yatscreenlevel, alt);
            return retc;
        }

        public coord ENL
        {
            get
            {
                // Converts a fresh copy holding only lat, lon and alt, so the result depends only
                // on those values and on the current preset in global.
                EarthCoordinate ec = new EarthCoordinate(lat, lon, alt);
                coord retc = global.convert_LLA_into_ENL_using_current_preset(ec);
                return retc;
            }
        }


        public bool KMLpoint
        {
            get { return kmlpoint; }
            set { kmlpoint = value; }
        }

        public bool Corrected
        {
            get { return corrected; }
            set { corrected = value; }
        }

        /// <summary>
        /// The *deg properties read and write the degree fields directly; altdeg and sepdeg are not
        /// angles and pass through unchanged.
        /// </summary>
        public double latdeg
        {
            get { return lat; }
            set { lat = value; }
        }
        public double londeg
        {
            get { return lon; }
            set { lon = value; }
        }
        public double altdeg
        {
            get { return alt; }
            set { alt = value; }
        }
        public double sepdeg
        {
            get { return sep; }
            set { sep = value; }
        }


        /// <summary>
        /// Stored values stay in degrees; the *rad properties convert on each get and set through
        /// global_gps.
        /// </summary>
        public double latrad
        {
            get { return global_gps.DegreesToRadians(lat); }
            set { lat = global_gps.RadiansToDegrees(value); }
        }
        public double lonrad
        {
            get { return global_gps.DegreesToRadians(lon); }
            set { lon = global_gps.RadiansToDegrees(value); }
        }
        /// <summary>
        /// Altitude and separation are not angles, so the radian properties pass them through
        /// unconverted.
        /// </summary>
        public double altrad
        {
            get { return alt; }
            set { alt = value; }
        }
        public double seprad
        {
            get { return sep; }
            set { sep = value; }
        }

        public int Sats
        {
            get { return sats; }
            set { sats = value; }
        }

        public string CSVoutput
        {
            get
            {
                // Writes lon, lat, alt with global.format, so the output can be parsed again by
                // the string constructor.
                string op = lon.ToString("F13", global.format) + "," + lat.ToString("F14", global.format) + "," + alt.ToString("F3", global.format);
                return op;
            }
        }

        public string CSVoutput2
        {
            get
            {
                string op = CSVoutput;
                // Separation is appended only when it holds a value, so the output has either
                // three or four fields.
                if (!double.IsNaN(sep))
                {
                    op = op + "," + sep.ToString("F3", global.format);
                }
                return op;
            }
        }

        public string CSVoutputDMS
        {
            get
            {
                string op = global.Display_DMS(lon, false) + "," + global.Display_DMS(lat, true) + "," + alt.ToString("F3", global.format);
                // The satellite count is appended only when known, meaning sats is zero or more.
                if (sats >= 0)
                {
                    op = op + ", Sats: " + sats.ToString();
                }
                return op;
            }
        }

        /// <summary>
        /// Clamps latitude into [-90, 90], matching IntegerEarthCoordinate.
        /// </summary>
        private double limit_latitude(double latitude)
        {
            if (latitude > 90)
            {
                latitude = 90;
            }
            if (latitude < -90)
            {
                latitude = -90;
            }
            return latitude;
        }

        /// <summary>
        /// Wraps longitude the same way as in IntegerEarthCoordinate: 540 gives 180, and -200 gives
        /// 160.
        /// </summary>
        private double limit_longitude(double longitude)
        {
            while (longitude > 180)
            {
                longitude -= 360;
            }
            if (longitude < -180)
            {
                longitude += 360; // afaics
            }
            return longitude;
        }
    }
}
