/*
 * Works on lines and rings held as lists of EarthCoordinate. It joins open lines that share end
 * points, removes points that make very short segments, tests two segments for a crossing and
 * merges inner rings into an outer ring. Inner rings are merged one at a time:
 * Get_nearest_approach finds the closest outer/inner point pair by sorting DistanceIndexClass
 * wrappers with IncreasingDistanceIndexClass, and list_from_new_start_point rotates both rings to
 * start at that pair before they are concatenated. Several methods change the lists passed to them
 * in place, so callers share the mutated objects with the results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace CartoTIFF
{
    public static class geom
    {

        /// <summary>
        /// Compares every outer point with every point of every inner ring and returns the closest
        /// pair as a ringdist: the squared distance, the outer index, the inner ring's index and
        /// the point's index in it. Indices come from IndexOf, which gives the first equal element,
        /// so a repeated point is reported at its first position. Returns null when there are no
        /// inner rings or all of them are empty.
        /// </summary>
        public static ringdist Get_nearest_approach(List<EarthCoordinate> outer, List<List<EarthCoordinate>> inners)
        {
            ArrayList distlist = new ArrayList();
            if (inners.Count == 0) return null;

            foreach (EarthCoordinate ec in outer)
            {
                int i = outer.IndexOf(ec);
                foreach (List<EarthCoordinate> lec in inners)
                {
                    int j = inners.IndexOf(lec);
                    foreach (EarthCoordinate q in lec)
                    {
                        int k = lec.IndexOf(q);
                        // A squared distance needs no square root and ranks pairs in the same
                        // order, so the smallest value still marks the nearest pair.
                        double dist = global.distancesq(ec, q);
                        ringdist rd = new ringdist(dist, i, j, k);
                        DistanceIndexClass dic = new DistanceIndexClass(rd);
                        distlist.Add(dic);
                    }
                }
            }
            if (distlist.Count == 0) return null;
            IComparer increasing = new IncreasingDistanceIndexClass();
            // ArrayList.Sort is not stable, so when several pairs tie for the smallest distance,
            // the order fixes no choice among them.
            distlist.Sort(increasing);
            ringdist rdMin = ((DistanceIndexClass)distlist[0]).rdist;
            return rdMin;
        }



        /// <summary>
        /// Rotates a closed ring, whose last point repeats the first, so that it starts at index
        /// and is closed again. The loop copies Count-1 points and wraps by subtracting Count-1, so
        /// the start point is not taken twice. For [A,B,C,D,A] and index 2, k runs 2,3,4 then 5→1,
        /// giving C,D,A,B, and the final Add closes it as [C,D,A,B,C]. The ring needs at least one
        /// point, because l2[0] is read after the loop.
        /// </summary>
        public static List<EarthCoordinate> list_from_new_start_point(int index, List<EarthCoordinate> ring)
        {
            List<EarthCoordinate> l2 = new List<EarthCoordinate>(ring.Count);
            for (int i = 0; i < ring.Count - 1; i++)
            {
                int k = i + index;
                if (k >= ring.Count) k -= (ring.Count - 1);
                l2.Add(ring[k]);
            }
            l2.Add(l2[0]);
            return l2;
        }

        /// <summary>
        /// Merges inner rings into outerring one at a time through a bridge at their nearest pair.
        /// The result runs around the outer ring from the bridge point back to it, around the inner
        /// ring from its nearest point back to it, then returns to the outer bridge point. Example:
        /// outer [A,B,C,A] with the nearest pair B and P of [P,Q,R,P] gives [B,C,A,B,P,Q,R,P,B] if
        /// global.MakeClockwise keeps that order. outerring is replaced by a new list each round.
        /// </summary>
        public static void Integrate_innerboundaries_to_outerboundary(ref List<EarthCoordinate> outerring, ref List<List<EarthCoordinate>> innerrings)
        {
            // If Get_nearest_approach returns null while inner rings remain (for example, when
            // they are all empty), nothing can be merged and the loop stops, leaving those rings.
            while (innerrings.Count > 0)
            {
                ringdist rd = Get_nearest_approach(outerring, innerrings);
                if (rd != null)
                {
                    List<EarthCoordinate> lNew = list_from_new_start_point(rd.fromindex, outerring);
                    // The inner ring is read through rd.toring before RemoveAt shifts the later
                    // indices. Each round gets fresh indices from Get_nearest_approach.
                    List<EarthCoordinate> inner = list_from_new_start_point(rd.toindex, innerrings[rd.toring]);
                    innerrings.RemoveAt(rd.toring);
                    global.MakeClockwise(inner);
                    lNew.AddRange(inner);
                    lNew.Add(lNew[0]);
                    outerring = lNew;
                }
                else
                    break;
            }
        }

        /// <summary>
        /// Lists of zero or one point return false. Otherwise the result is true only when each
        /// consecutive pair satisfies global.coincidentxy.
        /// </summary>
        public static bool allcoincident(List<EarthCoordinate> EarthCoordinates)
        {
            if (EarthCoordinates.Count < 2) return false;
            for (int i = 1; i < EarthCoordinates.Count; i++)
            {
                if (!global.coincidentxy(EarthCoordinates[i], EarthCoordinates[i - 1]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// First removes all-coincident lists from the caller's own list. Each remaining list a
        /// then absorbs later lists whose start or end meets a's start or end, and each absorbed
        /// list is removed from the input. The returned lists are the input's own list objects,
        /// grown in place. Single-point lists pass through unjoined, and empty lists are left out.
        /// </summary>
        public static List<List<EarthCoordinate>> JoinUpListsWherePossible2(List<List<EarthCoordinate>> EarthCoordinatelists)
        {
            List<List<EarthCoordinate>> ListOfLists = new List<List<EarthCoordinate>>();
            int index = 0;
            while (index < EarthCoordinatelists.Count)
            {
                if (allcoincident(EarthCoordinatelists[index]))
                    EarthCoordinatelists.RemoveAt(index);
                else
                    index++;
            }

            for (int i = 0; i < EarthCoordinatelists.Count; i++)
            {
                List<EarthCoordinate> EarthCoordinatelista = EarthCoordinatelists[i];
                if (EarthCoordinatelista.Count == 1)
                {
                    ListOfLists.Add(EarthCoordinatelista);
                }
                else if (EarthCoordinatelista.Count > 1)
                {
                    // j is not advanced after a join, because RemoveAt(j) moves the next list into
                    // slot j. Lists already passed over are not checked again against a's new
                    // ends.
                    int j = i + 1;
                    while (j < EarthCoordinatelists.Count)
                    {
                        List<EarthCoordinate> EarthCoordinatelistb = EarthCoordinatelists[j];
                        if (EarthCoordinatelistb.Count > 1)
                        {
                            int k;
                            // Example: a=[P,Q] and b=[Q,R] give [P,Q,R]. b's first point is
                            // skipped, so the shared point appears once.
                            if (global.coincidentxy(EarthCoordinatelista[EarthCoordinatelista.Count - 1], EarthCoordinatelistb[0]))
                            {
                                for (k = 1; k < EarthCoordinatelistb.Count; k++)
                                {
                                    EarthCoordinatelista.Add(EarthCoordinatelistb[k]);
                                }
                                EarthCoordinatelists.RemoveAt(j);
                            }
                            else if (global.coincidentxy(EarthCoordinatelista[EarthCoordinatelista.Count - 1], EarthCoordinatelistb[EarthCoordinatelistb.Count - 1]))
                            {
                                // b is reversed in place so that its first point is the shared
                                // one, which is then skipped; b=[R,Q] gives a=[P,Q,R].
                                EarthCoordinatelistb.Reverse();
                                for (k = 1; k < EarthCoordinatelistb.Count; k++)
                                {
                                    EarthCoordinatelista.Add(EarthCoordinatelistb[k]);
                                }
                                EarthCoordinatelists.RemoveAt(j);
                            }
                            else
                            {
                                List<EarthCoordinate> ll2;
                                // The result is b followed by a without its first point, so
                                // a=[P,Q] and b=[X,P] give [X,P,Q]. It is built in ll2 and copied
                                // back, so a stays the same object as EarthCoordinatelists[i].
                                if (global.coincidentxy(EarthCoordinatelista[0], EarthCoordinatelistb[EarthCoordinatelistb.Count - 1]))
                                {
                                    ll2 = new List<EarthCoordinate>();
                                    ll2.AddRange(EarthCoordinatelistb);
                                    for (k = 1; k < EarthCoordinatelista.Count; k++)
                                    {
                                        ll2.Add(EarthCoordinatelista[k]);
                                    }
                                    EarthCoordinatelista.Clear();
                                    foreach (EarthCoordinate e in ll2)
                                    {
                                        EarthCoordinate ee = e;
                                        EarthCoordinatelista.Add(ee);
                                    }
                                    EarthCoordinatelists.RemoveAt(j);
                                }
                                else if (global.coincidentxy(EarthCoordinatelista[0], EarthCoordinatelistb[0]))
                                {
                                    EarthCoordinatelistb.Reverse();
                                    ll2 = new List<EarthCoordinate>();
                                    ll2.AddRange(EarthCoordinatelistb);
                                    for (k = 1; k < EarthCoordinatelista.Count; k++)
                                    {
                                        ll2.Add(EarthCoordinatelista[k]);
                                    }
                                    EarthCoordinatelista.Clear();
                                    foreach (EarthCoordinate e in ll2)
                                    {
                                        EarthCoordinate ee = e;
                                        EarthCoordinatelista.Add(ee);
                                    }
                                    EarthCoordinatelists.RemoveAt(j);
                                }
                                else
                                    j++;
                            }
                        }
                        else
                            j++;
                    }
                    ListOfLists.Add(EarthCoordinatelista);
                }
            }
            return ListOfLists;

        }

        public static bool coincident_at_start_start(List<EarthCoordinate> polyfirst, List<EarthCoordinate> polysecond)
        {
            return global.coincidentxy(polyfirst[0], polysecond[0]);
        }

        public static bool coincident_at_start_end(List<EarthCoordinate> polyfirst, List<EarthCoordinate> polysecond)
        {
            return global.coincidentxy(polyfirst[0], polysecond[polysecond.Count - 1]);
        }

        public static bool coincident_at_end_start(List<EarthCoordinate> polyfirst, List<EarthCoordinate> polysecond)
        {
            return global.coincidentxy(polyfirst[polyfirst.Count - 1], polysecond[0]);
        }

        public static bool coincident_at_end_end(List<EarthCoordinate> polyfirst, List<EarthCoordinate> polysecond)
        {
            return global.coincidentxy(polyfirst[polyfirst.Count - 1], polysecond[polysecond.Count - 1]);
        }

        /// <summary>
        /// Tests start-start, start-end, end-start and end-end in that order and joins at the first
        /// match. Whole lists are concatenated, so the shared point appears twice: first [A,B] and
        /// second [C,A] give [C,A,A,B]. On success both inputs are cleared. With no match it
        /// returns null and changes neither input. Both lists must be non-empty, since the
        /// coincident_at_* tests read index 0 and Count-1.
        /// </summary>
        public static List<EarthCoordinate> joinup(List<EarthCoordinate> polyfirst, List<EarthCoordinate> polysecond)
        {
            List<EarthCoordinate> newlist = new List<EarthCoordinate>();
            if (coincident_at_start_start(polyfirst, polysecond))
            {
                // On a start-start match the result is second reversed, then first, so it begins
                // at second's far end and passes through the shared point in both lists.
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
                polysecond.Reverse();
                newlist.AddRange(polysecond);
                polyfirst.Clear();
                polysecond.Clear();
                return newlist;
            }
            return null;
        }


        /// <summary>
        /// Repeats passes until a pass makes no join. If any join happened, it then drops the
        /// emptied lists from elists in place and returns elists itself. Each join empties one
        /// list, so the number of non-empty lists falls and the passes end. Empty lists already
        /// present stay when no join is made.
        /// </summary>
        public static List<List<EarthCoordinate>> JoinUpListsWherePossible(List<List<EarthCoordinate>> elists, ref int total_joins_made)
        {
            List<List<EarthCoordinate>> notempty = new List<List<EarthCoordinate>>();
            int joins_made = 0;
            total_joins_made = 0;
            do
            {
                joins_made = 0;
                for (int i = 0; i < elists.Count; i++)
                {
                    if (elists[i].Count < 0) continue;
                    // j stops at i, so each pair is tried once per pass. After a join, the
                    // remaining j values are tried against the merged list now held in elists[i].
                    for (int j = 0; j < elists.Count; j++)
                    {
                        if (j == i) break;
                        if (elists[j].Count > 0 && elists[i].Count > 0)
                        {
                            List<EarthCoordinate> h = joinup(elists[i], elists[j]);
                            if (h != null)
                            {
                                elists[i] = h;
                                joins_made++;
                                total_joins_made++;
                            }
                        }
                    }
                }
            }
            while (joins_made > 0);
            if (total_joins_made > 0)
            {
                foreach (List<EarthCoordinate> el in elists)
                {
                    if (el.Count > 0)
                    {
                        notempty.Add(el);
                    }
                }
                elists.Clear();
                elists.AddRange(notempty);
            }
            return elists;
        }



        /// <summary>
        /// This overload uses the metre threshold it is given. The threshold is converted once,
        /// from the first non-empty list, into a squared change in latitude.
        /// </summary>
        public static List<List<EarthCoordinate>> Eliminate_small_segments(List<List<EarthCoordinate>> elists, double smallest_segment_in_metres)
        {
            bool LatitudeScaleDefined = false;
            double min_lat_change_squared = 0;
            double smallest_segment = smallest_segment_in_metres;
            List<List<EarthCoordinate>> elistsCopy = new List<List<EarthCoordinate>>();
            foreach (List<EarthCoordinate> eList in elists)
            {

                if (eList.Count > 0)
                {
                    if (!LatitudeScaleDefined)
                    {
                        LatitudeScaleDefined = true;
                        // The threshold comes from the first non-empty list only. It is squared so
                        // that it compares directly with global.distancesq values.
                        min_lat_change_squared = global_gps.get_latitude_change(eList[0], smallest_segment);
                        min_lat_change_squared *= min_lat_change_squared;
                    }
                    int pos = -1;
                    // Each pass removes point i at the first segment from i-1 to i that is shorter
                    // than the threshold, then rescans from the start. i stays within 1..Count-2,
                    // so the first and last points are never removed and the last segment is never
                    // tested. Lists with fewer than three points are unchanged. With A,B,C,D and
                    // only A-B short, B is removed and A-C is tested next.
                    do
                    {
                        pos = -1;
                        for (int i = 1; i < eList.Count - 1; i++)
                        {
                            double distsq = global.distancesq(eList[i - 1], eList[i]);
                            if (distsq < min_lat_change_squared)
                            {
                                pos = i;
                                break;
                            }
                        }
                        if (pos >= 0)
                        {
                            eList.RemoveAt(pos);
                        }

                    } while (pos >= 0);
                    elistsCopy.Add(eList);
                }
            }
            return elistsCopy;
        }

        /// <summary>
        /// Uses the same removal with elist's first point as the scale. elist is changed in place,
        /// and its remaining points are copied into a new list.
        /// </summary>
        public static List<EarthCoordinate> Eliminate_small_segments(List<EarthCoordinate> elist, double smallest_segment_in_metres)
        {
            bool LatitudeScaleDefined = false;
            double min_lat_change_squared = 0;
            double smallest_segment = smallest_segment_in_metres;
            List<EarthCoordinate> elistCopy = new List<EarthCoordinate>();


            if (elist.Count > 0)
            {
                if (!LatitudeScaleDefined)
                {
                    LatitudeScaleDefined = true;
                    min_lat_change_squared = global_gps.get_latitude_change(elist[0], smallest_segment);
                    min_lat_change_squared *= min_lat_change_squared;
                }
                int pos = -1;
                do
                {
                    pos = -1;
                    for (int i = 1; i < elist.Count - 1; i++)
                    {
                        double distsq = global.distancesq(elist[i - 1], elist[i]);
                        if (distsq < min_lat_change_squared)
                        {
                            pos = i;
                            break;
                        }
                    }
                    if (pos >= 0)
                    {
                        elist.RemoveAt(pos);
                    }
                } while (pos >= 0);
                elistCopy.AddRange(elist);
            }
            return elistCopy;
        }


        public static bool IntersectionInternal(coord ca, coord cb, coord cc, coord cd)
        {
            coord cnew = new coord();
            return (LineLineInt(ca, cb, cc, cd, ref cnew));
        }

        /// <summary>
        /// Converts cc and cd into the frame from global.SetRotate. The checks below treat ca-cb in
        /// that frame as lying on y=0 from x=0 to rr.hypt. A crossing then needs cc and cd on
        /// opposite sides of that line, or on it, and a crossing x more than 1E-08 inside the
        /// range. cnew is reset even when the result is false.
        /// </summary>
        public static bool LineLineInt(coord ca, coord cb, coord cc, coord cd, ref coord cnew)
        {
            cnew = new coord();
            double ax, ay, bx, by, cx, cy, cnewx, cnewy;
            rotaterec rr;
            double dblEpsilon = 1E-08;
            if (Math.Abs(ca.x - cb.x) < dblEpsilon && Math.Abs(ca.y - cb.y) < dblEpsilon) return false;
            if (Math.Abs(cc.x - cd.x) < dblEpsilon && Math.Abs(cc.y - cd.y) < dblEpsilon) return false;
            rr = global.SetRotate(ca.x, ca.y, cb.x, cb.y);
            global.RotateToHor(cc.x, cc.y, rr, out ax, out ay);
            global.RotateToHor(cd.x, cd.y, rr, out bx, out by);
            // Equal rotated heights mean cc-cd runs parallel to ca-cb, including when it lies
            // along it, and no crossing is counted.
            if (Math.Abs(ay - by) < dblEpsilon) return false;
            // A positive product puts both ends on one side. A zero product, where an end lies on
            // ca-cb, still passes.
            if (ay * by > 0) return false;
            cy = 0;
            // Example: rotated ends (5,-1) and (5,1) with hypt 10 give cx 5, which lies inside the
            // range, so the crossing is reported.
            cx = global.Interpol(by, bx, ay, ax, cy);
            // Crossings at or within 1E-08 of ca or cb are rejected, so segments that only touch
            // at those ends do not count.
            if (cx <= dblEpsilon || cx >= (rr.hypt - dblEpsilon)) return false;
            global.RotateFromHor(cx, cy, rr, out cnewx, out cnewy);
            cnew.x = cnewx;
            cnew.y = cnewy;
            cnew.z = 0;
            return true;
        }


    }



    public class DistanceIndexClass
    {
        public ringdist rdist;

        public DistanceIndexClass(ringdist rdist)
        {
            this.rdist = rdist;
        }
    }

    public class IncreasingDistanceIndexClass : IComparer
    {
        /// <summary>
        /// Orders by rdist.dist, smallest first, and returns 0 for equal distances. If either cast
        /// fails, it returns -1 instead of throwing.
        /// </summary>
        int IComparer.Compare(Object x, Object y)
        {
            DistanceIndexClass coordx = null;
            DistanceIndexClass coordy = null;
            try
            {
                coordx = (DistanceIndexClass)x;
                coordy = (DistanceIndexClass)y;
            }
            catch (Exception)
            {
                return -1;
            }
            int res = 0;
            if (coordx.rdist.dist > coordy.rdist.dist) res = 1;
            else if (coordx.rdist.dist < coordy.rdist.dist) res = -1;
            return res;
        }

    }

}
