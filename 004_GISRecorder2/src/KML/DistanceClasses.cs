/*
 * Pairs a map node or an earth coordinate with a distance value, and supplies two non-generic
 * comparers that order those pairs by increasing distance, so an ArrayList or array of them can be
 * sorted nearest first with Sort(IComparer).
 */
using static KML.KML;
using System.Collections.Generic;
using GISRecorder2;

namespace KML
{
    public class DistanceNodeClass
    {
        public double dist = -1;
        public nodeobject node = null;
        public DistanceNodeClass(double d, nodeobject node)
        {
            dist = d;
            this.node = node;
        }
    }
    public class IncreasingDistanceNodeClass : System.Collections.IComparer
    {
        /// <summary>
        /// Returns -1, 0 or 1 as x's distance is smaller than, equal to or larger than y's; for
        /// example 2.5 against 4.0 gives -1. A NaN distance fails both tests and so compares equal
        /// to anything. If either argument is not a DistanceNodeClass, the cast throws and -1 is
        /// returned.
        /// </summary>
        int System.Collections.IComparer.Compare(object x, object y)
        {
            DistanceNodeClass first = null;
            DistanceNodeClass second = null;
            try
            {
                first = (DistanceNodeClass)x;
                second = (DistanceNodeClass)y;

            }
            catch
            {
                return -1;
            }
            int ret = 0;
            if (first.dist > second.dist) ret = 1;
            else if (first.dist < second.dist) ret = -1;
            return ret;
        }
    }
    public class DistanceCoordClass 
    {
        public double dist = -1;
        public EarthCoordinate ecoord = null;
        public DistanceCoordClass(double d, EarthCoordinate ecoord)
        {
            dist = d;
            this.ecoord = ecoord;
        }
    }
    public class IncreasingDistanceCoordClass : System.Collections.IComparer
    {
        /// <summary>
        /// Gives the same ordering as the node comparer, applied to coordinate pairs.
        /// </summary>
        int System.Collections.IComparer.Compare(object x, object y)
        {
            DistanceCoordClass first = null;
            DistanceCoordClass second = null;
            try
            {
                first = (DistanceCoordClass)x;
                second = (DistanceCoordClass)y;

            }
            catch
            {
                return -1;
            }
            int ret = 0;
            if (first.dist > second.dist) ret = 1;
            else if (first.dist < second.dist) ret = -1;
            return ret;
        }
    }

}
