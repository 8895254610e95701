/*
 * Supplies comparers for the non-generic ArrayList.Sort. Each one casts both arguments to a single
 * record type and orders them by one numeric field. Four sort ascending: PRN, N1, lsqerr and sd.
 * Two sort descending: AF and El. Equal keys return 0, and ArrayList.Sort is not stable, so ties
 * may come out in any order. resolve_by_recursion uses IncreasingErrorClass to keep its
 * lowest-error candidates first, and resolve_by_scan uses DecreasingAmbiguityFunctionClass to keep
 * its highest ambiguity-function values first.
 */
using System;
using System.Collections.Generic;

namespace WelbeLor
{
    //These sorting methods are intended to be passed into an ArrayList
    public class AscendingSatsClass : System.Collections.IComparer
    {
        #region IComparer Members

        /// <summary>
        /// Compare is an explicit interface implementation, so it is reached only through an
        /// IComparer reference, which is how ArrayList.Sort holds it.
        /// </summary>
        int System.Collections.IComparer.Compare(object x, object y)
        {
            resolve_obs sat1 = null;
            resolve_obs sat2 = null;
            try
            {
                sat1 = (resolve_obs)x;
                sat2 = (resolve_obs)y;
            }
            catch (Exception e)
            {
                return -1;
            }
            int ret = 0;
            // A positive result when the first PRN is larger means PRNs 12 and 5 return 1, so 5
            // sorts before 12.
            if (sat1.sat.Prn > sat2.sat.Prn)
                ret = 1;
            else if (sat1.sat.Prn < sat2.sat.Prn)
                ret = -1;
            return ret;
        }
        #endregion
    }

    public class IncreasingResolveClass : System.Collections.IComparer
    {
        #region IComparer Members

        int System.Collections.IComparer.Compare(object x, object y)
        {
            resolve_obs sat1 = null;
            resolve_obs sat2 = null;
            try
            {
                sat1 = (resolve_obs)x;
                sat2 = (resolve_obs)y;
            }
            catch (Exception e)
            {
                return -1;
            }
            int ret = 0;
            // The smaller N1 sorts first.
            if (sat1.N1 > sat2.N1)
                ret = 1;
            else if (sat1.N1 < sat2.N1)
                ret = -1;
            return ret;
        }
        #endregion
    }

    public class DecreasingAmbiguityFunctionClass : System.Collections.IComparer
    {
        #region IComparer Members

        int System.Collections.IComparer.Compare(object x, object y)
        {
            scan_object sat1 = null;
            scan_object sat2 = null;
            try
            {
                sat1 = (scan_object)x;
                sat2 = (scan_object)y;
            }
            catch (Exception e)
            {
                return -1;
            }
            int ret = 0;
            // The signs are swapped compared with the ascending comparers. AF 0.9 against 0.7
            // returns -1, so the larger ambiguity-function value sorts first.
            if (sat1.AF > sat2.AF)
                ret = -1;
            else if (sat1.AF < sat2.AF)
                ret = 1;
            return ret;
        }
        #endregion
    }

    public class IncreasingErrorClass : System.Collections.IComparer
    {
        #region IComparer Members

        int System.Collections.IComparer.Compare(object x, object y)
        {
            recursion_class error1 = null;
            recursion_class error2 = null;
            try
            {
                error1 = (recursion_class)x;
                error2 = (recursion_class)y;
            }
            catch (Exception e)
            {
                return -1;
            }
            int ret = 0;
            // The lower least-squares error sorts first, so index 0 of a sorted list holds the
            // best-fitting candidate.
            if (error1.lsqerr > error2.lsqerr)
                ret = 1;
            else if (error1.lsqerr < error2.lsqerr)
                ret = -1;
            return ret;
        }
        #endregion
    }

    public class IncreasingBestSolutionClass : System.Collections.IComparer
    {
        #region IComparer Members

        int System.Collections.IComparer.Compare(object x, object y)
        {
            best_solution_class sol1 = null;
            best_solution_class sol2 = null;
            try
            {
                sol1 = (best_solution_class)x;
                sol2 = (best_solution_class)y;
            }
            catch (Exception e)
            {
                
                return -1;
            }
            int ret = 0;
            // The smallest sd sorts first.
            if (sol1.sd > sol2.sd)
                ret = 1;
            else if (sol1.sd < sol2.sd)
                ret = -1;
            return ret;
        }
        #endregion
    }

    public class DecreasingElevationClass : System.Collections.IComparer
    {
        #region IComparer Members

        int System.Collections.IComparer.Compare(object x, object y)
        {
            sat_ob sat1 = null;
            sat_ob sat2 = null;
            try
            {
                sat1 = (sat_ob)x;
                sat2 = (sat_ob)y;
            }
            catch (Exception e)
            {
                return -1;
            }
            int ret = 0;
            // The swapped signs put the highest elevation first, so El 60 sorts before El 15.
            if (sat1.El > sat2.El)
                ret = -1;
            else if (sat1.El < sat2.El)
                ret = 1;
            return ret;
        }
        #endregion
    }
}
