/*
 * Integer screen rectangle whose lat/lon fields hold the y/x pixel bounds, with inclusive point
 * and overlap tests. It is built from west, east, south and north values or from four corner
 * points, or grown from the empty state.
 */
using System;
 

namespace GISRecorder2  
{  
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
       /// The argument order is west, east, south, north: the x limits first, then the y limits.
       /// </summary>
       public screenrect( int w,int e, int s,int n)
       {
           latmin=s;
           latmax=n;
           lonmin=w;
           lonmax=e;
       }
       /// <summary>
       /// Empty state with min above max, so the first update_bound sets every limit, and Contains
       /// is false for every point until then.
       /// </summary>
       public void setbound()
       {
           latmin=int.MaxValue;
           latmax=int.MinValue;
           lonmin=int.MaxValue;
           lonmax=int.MinValue;

       }
       public void update_bound(int lat,int lon)
       {
           if (lat<latmin) latmin=lat;
           if (lat>latmax) latmax=lat;
           if (lon<lonmin) lonmin=lon;
           if (lon> lonmax) lonmax=lon;
       }
       /// <summary>
       /// Y goes to the lat bounds and X to the lon bounds, matching the argument order of
       /// update_bound(int, int).
       /// </summary>
       public void update_bound(System.Drawing.Point pt)
       {
           update_bound(pt.Y, pt.X);
       }
       /// <summary>
       /// Takes the corners as sw, nw, se, ne, unlike earthrect's nw, sw, ne, se; only the extremes
       /// are kept, so the order does not change the result.
       /// </summary>
       public screenrect(System.Drawing.Point sw, System.Drawing.Point nw, System.Drawing.Point se, System.Drawing.Point ne)
       {
           latmin=update_min(
               nw.Y, sw.Y, ne.Y, se.Y);
           lonmin = update_min(
              nw.X, sw.X, ne.X, se.X);
           latmax = update_max(
             nw.Y, sw.Y, ne.Y, se.Y);
           lonmax = update_max(nw.X, sw.X, ne.X, se.X);
       }
       public int update_min(int a,int b, int c, int d)
       {
           int e=int.MaxValue;
           if (e>a) e=a;
           if (e>b) e=b;
           if (e>c) e=c;
           if (e>d) e=d;
           return e;
       }
       public int update_max(int a, int b, int c, int d)
       {
           int e=int.MinValue;
           if (e<a) e=a;
           if (e<b) e=b;
           if (e<c) e=c;
           if (e<d) e=d;
           return e;
       }
       /// <summary>
       /// x is checked against the lon bounds and y against the lat bounds, with edges inclusive.
       /// </summary>
       public bool Contains(int x, int y)
       {
           if (x<lonmin || x> lonmax) return false;
           else if (y<latmin || y>latmax) return false;
           else return true;
       }
       /// <summary>
       /// Checks whether any corner of either box lies inside the other, or the two spans cross on
       /// both axes, as two boxes that cross like a plus sign do.
       /// </summary>
       public bool overlap_with_screenrect(screenrect er)
       {
           if (Contains(er.lonmin,er.latmin)) return true;
           else if (Contains(er.lonmin, er.latmax)) return true;
           else if (Contains(er.lonmax, er.latmin)) return true;
           else if (Contains(er.lonmax, er.latmax)) return true;
           else if (er.Contains(lonmin, latmin)) return true;
           else if (er.Contains(lonmin,latmax)) return true;
           else if (er.Contains(lonmax, latmin)) return true;
           else if (er.Contains(lonmax, latmax)) return true;
           else return lonmin <= er.lonmax && er.lonmin <= lonmax && latmin <= er.latmax && er.latmin <= latmax;
       }
    }
}
