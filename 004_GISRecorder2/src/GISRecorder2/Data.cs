/*
 * Geometry helpers for rings and polylines of EarthCoordinate. They join inner rings into an outer
 * ring through nearest-point bridges, chain polylines whose ends coincide, thin out short
 * segments, and test whether two segments cross. Integrate_innerboundaries_to_outerboundary
 * repeatedly calls Get_nearest_approach, which ranks point pairs with DistanceIndexClass and
 * IncreasingDistanceIndexClass, and then list_from_new_start_point to rotate both rings.
 * JoinUpListsWherePossible calls joinup, which uses the four coincident_at_* end tests. Many of
 * these methods change the lists passed to them as well as returning a result, so callers sharing
 * those lists see the changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GISRecorder2
{
    /// <summary>
    /// Every member is static and the class keeps no fields, so the only state these methods change
    /// is the lists handed to them.
    /// </summary>
    public static class geom
    {
        /// <summary>
        /// Finds the closest pair of points (outer point, inner point) over every inner ring. It
        /// returns that pair's squared distance, its position in outer, the index of its inner ring
        /// and its position in that ring. It returns null when there are no inner rings or no pairs
        /// at all.
        /// </summary>
        public static ringdist Get_nearest_approach(List<EarthCoordinate> outer, List<List<EarthCoordinate>> inners)
        {
            // Holds one entry for every outer point paired with every inner point. Sorting this
            // list afterwards picks the minimum.
            System.Collections.ArrayList approaches = new System.Collections.ArrayList();
            if (inners.Count == 0) return null;
            foreach (EarthCoordinate p1 in outer)
            {
                // IndexOf returns the first position holding an equal element. A point that
                // appears twice, such as a ring's closing point, is therefore reported at its
                // first position.
                int fromindex = outer.IndexOf(p1);
                foreach (List<EarthCoordinate> inner in inners)
                {
                    int toring = inners.IndexOf(inner);
                    foreach (EarthCoordinate p2 in inner)
                    {
                        int toindex = inner.IndexOf(p2);
                        // Only the squared distance is used, which is enough to rank pairs without
                        // a square root.
                        double dist = @global.distancesq(p1, p2);
                        ringdist rd = new ringdist(dist, fromindex, toring, toindex);
                        DistanceIndexClass istc = new DistanceIndexClass(rd);
                        approaches.Add(istc);
                    }
                }
            }
            if (approaches.Count == 0) return null;
            System.Collections.IComparer compar = new IncreasingDistanceIndexClass();
            // With ties, the sort decides which pair ends up first, because ArrayList.Sort is not
            // stable.
            approaches.Sort(compar);
            ringdist r = ((DistanceIndexClass)approaches[0]).rdist;
            return r;
        }
        /// <summary>
        /// Rotates a closed ring (last point repeats the first) so that it starts at index and is
        /// closed again. For example, with ring [A,B,C,D,A] and index 2 the result is [C,D,A,B,C].
        /// An empty ring throws when the closing point is read.
        /// </summary>
        public static List<EarthCoordinate> list_from_new_start_point(int index, List<EarthCoordinate> ring)
        {
            List<EarthCoordinate> new_ring = new List<EarthCoordinate>(ring.Count);
            // Only Count-1 points are copied, which leaves out the duplicated closing point so it
            // is not visited twice.
            for (int n = 0; n < ring.Count - 1; n++)
            {
                int nn = n + index;
                // Wraps by Count-1 rather than Count, skipping the repeated last slot. With Count
                // 5, position 5 maps to 1, not 0.
                if (nn >= ring.Count) nn -= ring.Count - 1;
                new_ring.Add(ring[nn]);
            }
            new_ring.Add(new_ring[0]);
            return new_ring;
        }

        /// <summary>
        /// Folds every inner ring into outerring, taking the nearest ring first each round. It
        /// leaves innerrings empty, unless no point pair remains to join, and outerring replaced
        /// by a new list, and the ref arguments carry both changes back.
        /// </summary>
        public static void Integrate_innerboundaries_to_outerboundary(ref List<EarthCoordinate> outerring, ref List<List<EarthCoordinate>> innerrings)
        {
            while (innerrings.Count > 0)
            {
                // d is null only when no point pair exists. The break below stops the loop from
                // spinning on inner rings that stay empty.
                ringdist d = Get_nearest_approach(outerring, innerrings);
                if (d != null)
                {
                    // Both rings are reordered to start at the chosen pair, so the outer ring runs
                    // from its bridge point back to itself before the inner ring is appended.
                    List<EarthCoordinate> newring_to_use_for_outerring = list_from_new_start_point(d.fromindex, outerring);
                    List<EarthCoordinate> newring_to_append = list_from_new_start_point(d.toindex, innerrings[d.toring]);
                    // The ring is removed by index only after it has been copied above. Removing
                    // it earlier would shift d.toring onto a different ring.
                    innerrings.RemoveAt(d.toring);
                    // The orientation step runs on the rotated copy of the inner ring, just before
                    // that ring is spliced in.
                    @global.MakeClockwise(newring_to_append); // because we are going backwards we need this
                    newring_to_use_for_outerring.AddRange(newring_to_append);
                    // Re-adds the outer bridge point, so the joined sequence returns from the
                    // inner ring to where it left the outer ring and ends closed.
                    newring_to_use_for_outerring.Add(newring_to_use_for_outerring[0]);
                    outerring = newring_to_use_for_outerring;
                }
                else
                    break;
            }
        }
        /// <summary>
        /// Returns true only when each point coincides with the one before it. Because it compares
        /// neighbours rather than comparing every point with the first, a chain of tiny steps still
        /// counts. Lists of zero or one point return false.
        /// </summary>
        public static bool allcoincident(List<EarthCoordinate> EarthCoordinates)
        {
            if (EarthCoordinates.Count < 2) return false;
            int i = 1;
            for (; i < EarthCoordinates.Count; i++)
            {
                if (!@global.coincidentxy(EarthCoordinates[i], EarthCoordinates[i - 1])) return false;
            }
            return true;
        }
        /// <summary>
        /// Chains polylines that share an endpoint into longer ones, keeping the shared point once.
        /// It first deletes lists whose points all coincide, changing the caller's list.
        /// Single-point lists pass through unchanged. Empty lists are dropped. Joined pieces are
        /// removed from the input and their points are merged into the earlier list object itself.
        /// </summary>
        public static List<List<EarthCoordinate>> JoinUpListsWherePossible2(List<List<EarthCoordinate>> EarthCoordinatelists)
        {
            List<List<EarthCoordinate>> elists_out = new List<List<EarthCoordinate>>();
            int removeable = 0;
            // The index advances only when nothing is removed, so the entry that slides into the
            // freed slot is still tested.
            while (removeable < EarthCoordinatelists.Count)
            {
                if (allcoincident(EarthCoordinatelists[removeable]))
                    EarthCoordinatelists.RemoveAt(removeable);
                else
                    removeable++;
            }
            for (int i = 0; i < EarthCoordinatelists.Count; i++)
            {
                List<EarthCoordinate> elist = EarthCoordinatelists[i];

                if (elist.Count == 1)
                {
                    elists_out.Add(elist);
                }
                else if (elist.Count > 1)
                {
                    // Only lists after i are tried. After a join, j is not advanced, so the
                    // lengthened list is compared with whatever list moved into slot j.
                    int j = i + 1;
                    while (j < EarthCoordinatelists.Count)
                    {
                        List<EarthCoordinate> elist2 = EarthCoordinatelists[j];
                        if (elist2.Count > 1)
                        {
                            // End meets start. With [A,B] and [B,C], the result is [A,B,C].
                            // Copying from c = 1 leaves out the shared B.
                            if (@global.coincidentxy(elist[elist.Count - 1], elist2[0]))
                            {
                                for (int c = 1; c < elist2.Count; c++)
                                {
                                    elist.Add(elist2[c]);
                                }
                                EarthCoordinatelists.RemoveAt(j);
                            }
                            else if (@global.coincidentxy(elist[elist.Count - 1], elist2[elist2.Count - 1]))
                            {
                                //need to reverse list here.
                                elist2.Reverse();
                                for (int c = 1; c < elist2.Count; c++)
                                {
                                    elist.Add(elist2[c]);
                                }
                                EarthCoordinatelists.RemoveAt(j);
                            }
                            else
                                if (@global.coincidentxy(elist[0], elist2[elist2.Count - 1]))
                                {
                                    List<EarthCoordinate> newlist = new List<EarthCoordinate>();
                                    newlist.AddRange(elist2);
                                    for (int c = 1; c < elist.Count; c++)
                                    {
                                        newlist.Add(elist[c]);
                                    }
                                    elist.Clear();
                                    foreach (EarthCoordinate p in newlist)
                                    {
                                        EarthCoordinate p2 = p;
                                        elist.Add(p2);
                                    }
                                    EarthCoordinatelists.RemoveAt(j);
                                }
                            else
                                        if (@global.coincidentxy(elist[0], elist2[0]))
                                        {
                                            //need to reverse list here.
                                            elist2.Reverse();
                                            List<EarthCoordinate> newlist = new List<EarthCoordinate>();
                                            newlist.AddRange(elist2);
                                            for (int c = 1; c < elist.Count; c++)
                                            {
                                                newlist.Add(elist[c]);
                                            }
                                            elist.Clear();
                                            foreach (EarthCoordinate p in newlist)
                                            {
                                                EarthCoordinate p2 = p;
                                                elist.Add(p2);
                                            }
                                            EarthCoordinatelists.RemoveAt(j);
                                        }
                            else
                                j++;
                        }
                        else
                            j++;
                    }
                    elists_out.Add(elist);
                }
            }
            return elists_out;
        }

        /// <summary>
        /// The four end tests below index the first and last elements, so each throws on an empty
        /// list.
        /// </summary>
        public static bool coincident_at_start_start(List<EarthCoordinate> polyfirst, List<EarthCoordinate> polysecond)
        {
            return @global.coincidentxy(polyfirst[0], polysecond[0]);
        }
        public static bool coincident_at_start_end(List<EarthCoordinate> polyfirst, List<EarthCoordinate> polysecond)
        {
            return @global.coincidentxy(polyfirst[0], polysecond[polysecond.Count - 1]);
        }
        public static bool coincident_at_end_start(List<EarthCoordinate> polyfirst, List<EarthCoordinate> polysecond)
        {
            return @global.coincidentxy(polyfirst[polyfirst.Count - 1], polysecond[0]);
        }
        public static bool coincident_at_end_end(List<EarthCoordinate> polyfirst, List<EarthCoordinate> polysecond)
        {
            return @global.coincidentxy(polyfirst[polyfirst.Count - 1], polysecond[polysecond.Count - 1]);
        }
        /// <summary>
        /// Joins two polylines at the first matching pair of ends, tested in the order start-start,
        /// start-end, end-start, end-end. Unlike JoinUpListsWherePossible2, the shared point is
        /// kept twice. For example, [A,B] and [A,C] give [C,A,A,B]. On a join both inputs are
        /// emptied and a new list is returned. Otherwise null is returned and both inputs are left
        /// as they were.
        /// </summary>
        public static List<EarthCoordinate> joinup(List<EarthCoordinate> polyfirst, List<EarthCoordinate> polysecond)
        {
            List<EarthCoordinate> newlist = new List<EarthCoordinate>();
            //this could have four possible ways of joining them up
            if (coincident_at_start_start(polyfirst, polysecond))
            {//reverse polysecond and then add on 
                // Reversing puts the shared start of polysecond at its end, next to the start of
                // polyfirst.
                polysecond.Reverse();
                newlist.AddRange(polysecond);
                newlist.AddRange(polyfirst);
                polyfirst.Clear();
                polysecond.Clear();
                return newlist;
            }
            else if (coincident_at_start_end(polyfirst, polysecond))
            {
                newlist.AddRange(polysecond);
                newlist.AddRange(polyfirst);
                polyfirst.Clear();
                polysecond.Clear();
                return newlist;
            }
            else if (coincident_at_end_start(polyfirst, polysecond))
            {
                newlist.AddRange(polyfirst);
                newlist.AddRange(polysecond);
                polyfirst.Clear();
                polysecond.Clear();
                return newlist;
            }
            else if (coincident_at_end_end(polyfirst, polysecond))
            {
                newlist.AddRange(polyfirst);
                // Reversing puts the shared end of polysecond at its start, next to the end of
                // polyfirst.
                polysecond.Reverse();
                newlist.AddRange(polysecond);
                polyfirst.Clear();
                polysecond.Clear();
                return newlist;
            }
            return null;
        }

        /// <summary>
        /// Repeats passes until a pass makes no join. Each join empties one list, so the count of
        /// non-empty lists drops and the loop ends. total_joins_made is reset here and counts joins
        /// over all passes. The caller's list object is returned, and its contents are replaced
        /// only when at least one join happened.
        /// </summary>
        public static List<List<EarthCoordinate>> JoinUpListsWherePossible(List<List<EarthCoordinate>> elists, ref int total_joins_made)
        {
            List<List<EarthCoordinate>> newlists = new List<List<EarthCoordinate>>();
            int joins_made = 0;
            total_joins_made = 0;
            do
            {
                joins_made = 0;
                for (int i = 0; i < elists.Count; i++)
                {
                    if (elists[i].Count < 0) continue;
                    for (int j = 0; j < elists.Count; j++)
                    {
                        // The break means list i is paired only with lists before it, so each
                        // unordered pair is tried once per pass.
                        if (j == i) break;
                        if (elists[j].Count > 0 && elists[i].Count > 0)
                        {
                            List<EarthCoordinate> newlist = joinup(elists[i], elists[j]);
                            if (newlist != null)
                            {
                                // joinup has emptied both the old list i and list j. Storing the
                                // result at i lets later j values try to extend it further in the
                                // same pass.
                                elists[i] = newlist;
                                joins_made += 1;
                                total_joins_made +=1;
                            }
                        }
                    }
                }
            } while (joins_made > 0);
            if (total_joins_made > 0)
            {

                // Emptied lists are removed only here, and only when a join happened. If no join
                // was made, any empty lists already in the input stay.
                foreach (List<EarthCoordinate> newlist in elists)
                {
                    if (newlist.Count > 0)
                    {
                        newlists.Add(newlist);
                    }
                }
                elists.Clear();
                elists.AddRange(newlists);
            }
            return elists;
        }
        /// <summary>
        /// Removes interior points until no checked segment is shorter than the threshold. The
        /// lists are changed in place, and empty lists are left out of the result. The threshold is
        /// worked out once, at the first point of the first non-empty list, and that value is used
        /// for every list.
        /// </summary>
        public static List<List<EarthCoordinate>> Eliminate_small_segments(List<List<EarthCoordinate>> elists, double smallest_segment_in_metres)
        {
            bool first = false;
            double segsizesquared = 0;
            double approx_lat = smallest_segment_in_metres;

            List<List<EarthCoordinate>> newlists = new List<List<EarthCoordinate>>();

            foreach (List<EarthCoordinate> elist in elists)
            {
                if (elist.Count > 0)
                {
                    if (!first)
                    {
                        first = true;
                        // The threshold is squared so it can be compared directly with the squared
                        // distances returned by distancesq.
                        segsizesquared = global_gps.get_latitude_change(elist[0], approx_lat);
                        segsizesquared *= segsizesquared;
                    }
                    int n = -1;
                    do
                    {
                        n = -1;
                        // i stops at Count-2, so the first and last points are never removed and
                        // the final segment is not tested. Lists of fewer than three points are
                        // returned unchanged.
                        for (int i = 1; i < elist.Count - 1; i++)
                        {
                            double d = @global.distancesq(elist[i - 1], elist[i]);
                            if (d < segsizesquared)
                            {
                                // Only the first short segment found is handled per scan, and the
                                // scan restarts after each removal. For example, in A,B,C where A
                                // to B is short, B is removed and then A to C is tested.
                                n = i;
                                break;
                            }
                        }
                        if (n >= 0)
                        {
                            elist.RemoveAt(n);
                        }
                    } while (n >= 0);
                    newlists.Add(elist);
                }
            }
            return newlists;
        }

        /// <summary>
        /// Here is a version of Eliminate_small_segments for a new list of EarthCoordinates rather than redefinint previous one
        /// </summary>
        /// <param name="elist"></param>
        /// <param name="smallest_segment_in_metres"></param>
        /// <returns></returns>
        public static List<EarthCoordinate> Eliminate_small_segments(List<EarthCoordinate> elist, double smallest_segment_in_metres)
        {
            bool first = false;
            double segsizesquared = 0;
            var nelist = new List<EarthCoordinate>();
            if (elist.Count > 0)
            {
                // first is always false here, so the threshold is always computed from this list's
                // first point.
                if (!first)
                {
                    first = true;
                    segsizesquared = global_gps.get_latitude_change(elist[0], smallest_segment_in_metres);
                    segsizesquared *= segsizesquared;
                }
                int n = -1;
                do
                {
                    n = -1;
                    for (int i = 1; i < elist.Count - 1; i++)
                    {
                        double d = @global.distancesq(elist[i - 1], elist[i]);
                        if (d < segsizesquared)
                        {
                            n = i;
                            break;
                        }
                    }
                    if (n >= 0)
                    {
                        elist.RemoveAt(n);
                    }
                } while (n >= 0);
                nelist.AddRange(elist);

            }
            return nelist;

        }

        /// <summary>
        /// Tests whether the two lines intersect strictly internally.
        /// </summary>
        public static bool IntersectionInternal(coord ca, coord cb, coord cc, coord cd)
        {
            coord p = new coord();
            return LineLineInt(ca, cb, cc, cd, ref p);
        }
        /// <summary>
        /// This is a routine to give intersection of two lines if either intersects internally
        /// </summary>
        public static bool LineLineInt(coord ca, coord cb, coord cc, coord cd, ref coord cnew)
        {
            cnew = new coord();				// if they don't intersect, we get nothing

            // Endpoints closer than 1e-8 on both axes give no direction, so no crossing is
            // reported.
            if (Math.Abs(ca.x - cb.x) < 0.00000001 && Math.Abs(ca.y - cb.y) < 0.00000001) return false; 	// no effective line a
            if (Math.Abs(cc.x - cd.x) < 0.00000001 && Math.Abs(cc.y - cd.y) < 0.00000001) return false; 	// no effective line c

            rotaterec rec = @global.SetRotate(ca.x, ca.y, cb.x, cb.y);		// use first line to rotate

            double a, b, c, d;

            // The frame is set by line a. b and d are the heights of c and d above line a in that
            // frame, and a and c are their positions along it.
            @global.RotateToHor(cc.x, cc.y, rec, out a, out b);			// rotates c to be horizontal
            @global.RotateToHor(cd.x, cd.y, rec, out c, out d);			// and d all vertical in relation to that line

            // Equal heights mean cd runs parallel to line a.
            if (Math.Abs(b - d) < 0.00000001) return false; 			// no slopes are the same - no intersection
            // Same-sign heights put c and d on one side of line a. A product of exactly zero
            // passes, so cd may cross ab at one of cd's own endpoints. For example, heights -1 and
            // 1 give -1 and straddle line a.
            if (b * d > 0) return false;		// intersection is outside line a, no real intersection

            // we will get the intersection point in a,b because we are using b,d as the intersection points

            double y = 0.0;
            // Interpolates along cd to the point where its height is 0, which is where it meets
            // the line through a and b.
            double x = @global.Interpol(d, c, b, a, y);

            //below is equivalent to intersection strictly internal - i.e. not just intersection of extended lines which we want to ignore

            const double EPSILON = 0.00000001;

            // The range test takes line a as running from 0 to rec.hypt along x in the rotated
            // frame. A crossing within EPSILON of either end of a is rejected.
            if (x <= EPSILON || x >= rec.hypt - EPSILON) return false;		//this uses epsilon, because of the strictly internal equality above

            @global.RotateFromHor(x, y, rec, out cnew.x, out cnew.y);
            cnew.z = 0;

            return true;
        }
    }
    /// <summary>
    /// Wraps a ringdist so that it can be stored in an ArrayList and sorted by the comparer below.
    /// </summary>
    public class DistanceIndexClass
    {
        public ringdist rdist;
        public DistanceIndexClass(ringdist rdist)
        {
            this.rdist = rdist;
        }
    }

    /// <summary>
    /// Orders DistanceIndexClass entries by rising rdist.dist, so index 0 holds the smallest
    /// squared distance after sorting.
    /// </summary>
    public class IncreasingDistanceIndexClass : System.Collections.IComparer
    {
        int System.Collections.IComparer.Compare(Object x, Object y)
        {
            DistanceIndexClass istc1 = null;
            DistanceIndexClass istc2 = null;
            try
            {
                istc1 = (DistanceIndexClass)x;
                istc2 = (DistanceIndexClass)y;
            }
            catch (Exception)
            {
                // If either argument is not a DistanceIndexClass, the comparison reports x as the
                // smaller one.
                return -1;
            }
            // Equal distances, or NaN on either side, leave the result at 0.
            int return_value = 0;// Sorted as equal
            if (istc1.rdist.dist > istc2.rdist.dist)
                return_value = 1;
            else if (istc1.rdist.dist < istc2.rdist.dist)
                return_value = -1;
            return return_value;
        }		// Compare
    }
}
