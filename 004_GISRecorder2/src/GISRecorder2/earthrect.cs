 

/*
 * Latitude/longitude bounding rectangle in degrees, with inclusive tests for containing a point
 * and for overlapping another rectangle. It can be built from explicit limits or from the extremes
 * of four corner points. It can also be grown point by point from the empty state that set_bound
 * gives.
 */
namespace GISRecorder2  
{  
   public class earthrect  
    {
       public double latmin;
       public double latmax;
       public double lonmin;
       public double lonmax;
       public earthrect()
       {
           set_bound();
       }
       public earthrect(EarthCoordinate nw, EarthCoordinate sw,EarthCoordinate ne,EarthCoordinate se)
       {
            latmin=update_min(nw.lat, sw.lat, ne.lat, se.lat);
            lonmin = update_min(nw.lon, sw.lon, ne.lon, se.lon);
            latmax = update_max(nw.lat, sw.lat, ne.lat, se.lat);
            lonmax = update_max(nw.lon, sw.lon, ne.lon, se.lon);

       }
       public earthrect(double latmin, double lonmin, double latmax, double lonmax)
       {
           this.latmin = latmin;
           this.latmax = latmax;
           this.lonmin = lonmin;
           this.lonmax = lonmax;
       }
       /// <summary>
       /// Empty state with min above max, so the first update_bound sets all four limits to that
       /// point, and overlap tests against an empty rectangle return false.
       /// </summary>
       public void set_bound()   
        {
            latmin = double.MaxValue;
            lonmin = double.MaxValue;
            latmax = double.MinValue;
            lonmax = double.MinValue;

        } 
      public  void update_bound(EarthCoordinate ec)
        {
            if (ec.lat < latmin) latmin=ec.lat;
            if (ec.lon < lonmin) lonmin = ec.lon;
            if (ec.lat > latmax) latmax = ec.lat;
            if (ec.lon > lonmax) lonmax = ec.lon;
        }
      /// <summary>
      /// Returns the smallest of the four values; a NaN argument fails every comparison and so is
      /// ignored.
      /// </summary>
      public double update_min( double a, double b, double c, double d)
        {
            double e=double.MaxValue;
            if (e>a) e=a;
            if (e > b) e = b;
            if (e > c) e = c;
            if (e > d) e = d;
            return e;
        }
      public double update_max(double a, double b, double c, double d)
        {
            double e = double.MinValue;
            if (e < a) e = a;
            if (e <b) e = b;
            if (e < c) e = c;
            if (e < d) e = d;
            return e;
        }

       /// <summary>
       /// x is longitude and y is latitude; points on an edge count as inside.
       /// </summary>
       public bool Contains(double x, double y)
        {
            if (x < lonmin || x > lonmax) return false;
            else if (y < latmin || y > latmax) return false;
            else return true;
        }
       /// <summary>
       /// Two rectangles overlap unless one lies wholly beyond the other on either axis, so shared
       /// edges count as overlapping.
       /// </summary>
       public bool overlap_with_earthrect(earthrect er)
        {
            if (er.lonmax < lonmin) return false;
            else if (er.lonmin > lonmax) return false;
            else if (er.latmax < latmin) return false;
            else if (er.latmin > latmax) return false;
            else return true;
        }
       /// <summary>
       /// The argument order is latmin, lonmin, latmax, lonmax, the same as the four-value
       /// constructor.
       /// </summary>
       public bool overlap_with_earthrect(double latmin,double lonmin, double latmax, double lonmax)
        {
            earthrect er = new earthrect(latmin, lonmin, latmax, lonmax);
            return overlap_with_earthrect(er);
        }
    }
}
