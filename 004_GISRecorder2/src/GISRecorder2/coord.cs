/*
 * Defines the coordinate value types the program passes around: a three-component plane point, an
 * axis-aligned box that grows to cover points, and a geodetic point with latitude, longitude,
 * altitude and optional GPS details. EarthCoordinate clamps latitude and wraps longitude in most
 * constructors, converts to and from spherical Mercator positions, either on a TileCoordinate grid
 * or on a unit square, and renders itself as comma-separated text. The remaining classes hold the
 * same values in other numeric forms, such as scaled 64-bit integers or single-precision
 * differences.
 */
using System;
using System.Collections.Generic;

namespace GISRecorder2
{
  /// <summary>
  /// Axis-aligned box in x/y; for EarthCoordinate input, x is longitude and y is latitude. The
  /// parameterless constructor overwrites the field initializers with an empty box (left &gt;
  /// right, bottom &gt; top), so the first update sets all four edges to that point.
  /// </summary>
  public class rboxrec
    {
      public double left = 0.0;
      public double bottom = 0.0;
      public double right = 1.0;
      public double top = 1.0;

      public rboxrec()
      {
          left = double.MaxValue;
          right = double.MinValue;
          bottom = double.MaxValue;
          top = double.MinValue;
      }
      public rboxrec(rboxrec rbox)
      {
          left = rbox.left;
          bottom = rbox.bottom;
          right = rbox.right;
          top = rbox.top;
      }

      public rboxrec(double l, double b, double r, double t)
      {
          left = l;
          bottom = b;
          right = r;
          top = t;
      }

      public rboxrec(List<coord> coords)
      {
          from_polygon(coords);
      }
      public rboxrec(List<EarthCoordinate> ecoords)
      {
          from_polygon(ecoords);
      }

      public void initialise()
      {
          left = double.MaxValue;
          bottom = double.MaxValue;
          right = double.MinValue;
          top = double.MinValue;
      }
      /// <summary>
      /// Example: an empty box updated with (2,5) and then (-1,7) ends with left -1, right 2,
      /// bottom 5 and top 7.
      /// </summary>
      public void update(double x, double y)
      {
          if (x < left) left = x;
          if (x > right) right = x;
          if (y < bottom) bottom = y;
          if (y > top) top = y;
      }

      /// <summary>
      /// Merging the two corners of another box is enough to cover it. Merging an empty box
      /// (left &gt; right) leaves this one unchanged.
      /// </summary>
      public void update(rboxrec r)
      {
          if (r.left > r.right) return;
          update(r.left, r.bottom);
          update(r.right, r.top);
      }

      public void update(EarthCoordinate ecoord)
      {
          update(ecoord.lon, ecoord.lat);
      }
      public void update(coord coord)
      {
          update(coord.x, coord.y);
      }
      /// <summary>
      /// mincoord and maxcoord give the lower-left and upper-right corners with z 0. Setting one
      /// moves only its two edges, so setting mincoord beyond maxcoord leaves left &gt; right,
      /// which update(rboxrec) then treats as empty.
      /// </summary>
      public coord mincoord
      {
          get {
              coord c = new coord(left, bottom, 0); return c; }
          set { left = value.x;bottom = value.y; }
      }
      public coord maxcoord
      {
          get {
              coord c = new coord(right, top, 0); return c; }
          set { right = value.x; top = value.y; }
      }

      /// <summary>
      /// Resets the box before covering the list, so an empty list gives an empty box rather than
      /// the previous bounds.
      /// </summary>
      public void from_polygon(List<coord> coords)
      {
          initialise();
          foreach (coord c in coords)
          {
              update(c);
          }
      }
      public void from_polygon(List<EarthCoordinate> coords)
      {
          initialise();
          foreach (EarthCoordinate C in coords)
          {
              update(C);
          }
      }


    }

    /// <summary>
    /// Plain three-component point; CSVoutput labels x as easting, y as northing and z as L.
    /// </summary>
    public class coord
    {
        public double x;
        public double y;
        public double z;

        public static coord Invalid { get { coord c = new coord(double.NaN, double.NaN, double.NaN); return c; } }
        public static coord Zero { get { coord c = new coord(0.0,0.0,0.0); return c; } }

        public coord(double xx, double yy, double zz)
        {
            x = xx;
            y = yy;
            z = zz;
        }

        public coord(double xx, double yy, double zz, int type)
        {
            x = xx;
            y = yy;
            z = zz;
        }

        public coord(coord c1)
        {
            x = c1.x;
            y = c1.y;
            z = c1.z;
        }

        public coord()
        {
            z = y = x = 0;

        }
        public string CSVoutput
        {
            get {
                string outpt = "E: " + x.ToString("F4") + " N:" + y.ToString("F4") + " L:" + z.ToString("F4");
                return outpt;
            }
        }

        /// <summary>
        /// Exact floating-point comparison of all three parts. Because NaN never equals NaN, a
        /// coord with any NaN part, such as Invalid, is equal to nothing, itself included.
        /// </summary>
        public bool IsEqual(coord c)
        {
            return c.x == x && c.y == y && c.z == z;
        }
    }

    public class offset_pair
    {
        public uint dlon=0;
        public uint dlat=0;
        /// <summary>
        /// Takes latitude first although the fields list longitude first, so offset_pair(3, 7) sets
        /// dlat 3 and dlon 7.
        /// </summary>
        public offset_pair(uint lat, uint lon)
        {
            dlon = lon;
            dlat = lat;
        }
        public offset_pair() { }
    }

    public class EarthCoordinateDifferences
    {
        public float lat = 0f;
        public float lon = 0f;
        public float alt = 0f;

        public EarthCoordinateDifferences() { }
        /// <summary>
        /// Narrows each component to float, which keeps only about seven significant digits.
        /// </summary>
        public EarthCoordinateDifferences(EarthCoordinate ecdiff) {

            lat=Convert.ToSingle(ecdiff.lat);
            lon = Convert.ToSingle(ecdiff.lon);
            alt = Convert.ToSingle(ecdiff.alt);
        }

    }

    public class IntegerEarthCoordinate
    {
        public Int64 lat = 0L;
        public Int64 lon = 0L;
        public Int64 alt = 0L;
        public IntegerEarthCoordinate() { }
        /// <summary>
        /// Stores each component as a whole multiple of 1/global.IntegerConversion. The cast
        /// truncates toward zero, so with a factor of 1000, 12.3456 becomes 12345.
        /// </summary>
        public IntegerEarthCoordinate(EarthCoordinate ec)
        {
            lat=(Int64)(limit_latitude(ec.lat) * global.IntegerConversion);
            lon=(Int64)(limit_longitude(ec.lon)*global.IntegerConversion);
            alt = (Int64)(ec.alt * global.IntegerConversion);
        }
        /// <summary>
        /// Clamps to -90..90, so 95 becomes 90.
        /// </summary>
        private double limit_latitude(double latitude)
        {
            if (latitude > 90) latitude = 90.0;
            if (latitude < -90) latitude = -90.0;
            return latitude;
        }

        /// <summary>
        /// Values above 180 lose 360 repeatedly until they are at most 180, so 540 becomes 180; a
        /// value below -180 gains 360 once, so -190 becomes 170.
        /// </summary>
        private double limit_longitude(double longitude)
        {
            while (longitude > 180.0) longitude -= 360;
            if (longitude < -180.0) longitude += 360.0;
            return longitude;
        }
    }

    /// <summary>
    /// Geodetic point in degrees with an altitude. sats -1 and sep NaN mean absent, and the text
    /// outputs leave them out in that case. Most constructors clamp latitude and wrap longitude,
    /// but the CSV constructor and the property setters store values as given.
    /// </summary>
    public class EarthCoordinate
    {
       public double lat = 0;
       public double lon = 0;
       public double alt=0;
       public uint tow=0;

       private bool kmlpoint = false;
       private bool corrected = false;

        
       public int sats=-1;
       public double sep = double.NaN;

        public EarthCoordinate(double lat, double lon, double alt)
        {
            this.lat = limit_latitude(lat);
            this.lon = limit_longitude(lon);
            this.alt = alt;
        }

        /// <summary>
        /// Expects longitude, latitude and altitude in that order, the same order CSVoutput writes.
        /// With fewer than three fields every value stays zero; a parse failure is swallowed and
        /// keeps whatever fields were already set.
        /// </summary>
        public EarthCoordinate(string csvinput)
        {
            string[] varray = csvinput.Split(',');
            if (varray.Length < 3) return;
            try
            {
                global.ConvertDMSAngleToDegrees(ref lon, varray[0]);
                global.ConvertDMSAngleToDegrees(ref lat, varray[1]);
                alt = global.getdouble(varray[2]);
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
        public EarthCoordinate(double lat, double lon, double alt, double sep,int sats)
        {
            this.lat = limit_latitude(lat);
            this.lon = limit_longitude(lon);
            this.alt = alt;
            this.sep = sep;
            this.sats = sats;
        }

        public EarthCoordinate(double lat, double lon, double alt,  int sats)
        {
            this.lat = limit_latitude(lat);
            this.lon = limit_longitude(lon);
            this.alt = alt;
           
            this.sats = sats;
        }
       
        public EarthCoordinate(EarthCoordinate ec)
        {
            lat = limit_latitude(ec.lat);
            lon = limit_longitude(ec.lon);
            alt = ec.alt;
            sep = ec.sep;
            sats = ec.sats;
            tow = ec.tow;
            corrected = ec.corrected;
            kmlpoint = ec.kmlpoint;
        }
        /// <summary>
        /// Finds the point a pixel offset away from a known point: the known point is projected to
        /// the tile grid at the zoom, shifted by the pixel difference in blocksize units, and
        /// projected back into this object's fields.
        /// </summary>
        public EarthCoordinate(EarthCoordinate earthknown, int zoom, System.Drawing.Point knownpos, System.Drawing.Point requiredpos)
        {
          TileCoordinate knownTile=new TileCoordinate(earthknown,zoom);
          TileCoordinate requiredTile=new TileCoordinate(knownTile,knownpos,requiredpos);
          EarthCoord(requiredTile);
         }

        public EarthCoordinate(TileCoordinate tc)
        {
            EarthCoord(tc);
        }
        public EarthCoordinate()
        {
        }
        
        /// <summary>
        /// Inverse Mercator from a tile position: the position is normalised by scalefactor and
        /// 2^zoom to 0..1, mapped to -π..π, and latitude is 2·atan(e^y) − π/2. Sets this object's
        /// lat and lon, resets alt to 0 and sep to NaN, and also returns a new clamped copy without
        /// sep, sats or tow.
        /// </summary>
        public EarthCoordinate EarthCoord(TileCoordinate tc)
        {
            try
            {
                double row = tc.row / global_gps.scalefactor;

                double col = tc.column / global_gps.scalefactor;
                alt = 0;
                sep = double.NaN;
                double n = Math.Pow(2,tc.zoom);

                double yt = row / n;
                double xt = col / n;

                double ysin = 1 - 2 * yt;
                double xsin = 2 * xt - 1;


                double y = ysin * Math.PI;
                double x = xsin * Math.PI;
                lon = x;
                double tany = Math.Exp(y);

                double lattan = 2 * Math.Atan(tany) - Math.PI / 2;
                lat = lattan;
                lon *= 180 / Math.PI;
                lat *= 180 / Math.PI;
                // A column at the east edge gives exactly 180, which becomes -180, so both edges
                // map to one longitude.
                if (lon >= 180) lon -= 360;
            }
            catch (Exception)
            {
                return null;
            }
       
            return new EarthCoordinate(lat, lon, alt);
        }

        /// <summary>
        /// Same inverse on the unit square that TM_Coord produces: x runs 0..1 from west to east,
        /// and y is 0 at the north edge and 0.5 at the equator.
        /// </summary>
        public EarthCoordinate EarthCoord(coord c)
        {
            try
            {
                double row = c.y ;

                double col = c.x ;
                alt = 0;
                sep = double.NaN;
                double n = 1;

                double yt = row / n;
                double xt = col / n;

                double ysin = 1 - 2 * yt;
                double xsin = 2 * xt - 1;


                double y = ysin * Math.PI;
                double x = xsin * Math.PI;
                lon = x;

                double tany = Math.Exp(y);

                double lattan = 2 * Math.Atan(tany) - Math.PI / 2;
                lat = lattan;
                lon *= 180 / Math.PI;
                lat *= 180 / Math.PI;
                if (lon >= 180) lon -= 360;
            }
            catch (Exception)
            {
                return null;
            }

            return new EarthCoordinate(lat, lon, alt);
        }

        /// <summary>
        /// Forward Mercator onto the unit square from the arguments, not from this object's fields.
        /// Example: lat 0, lon 90 gives column 0.75 and row 0.5; latitudes beyond the projection
        /// limit return null.
        /// </summary>
        public coord TM_Coord(double lat,double lon,double alt)
        {
           if  (Math.Abs(lat) > 85.0511287798066) return null;
            double lonR = lon /180;
            double latR = Math.Sin(lat * Math.PI / 180);

            double x=0.5 * Math.Log((1 + latR) / (1 - latR)) / Math.PI;
            double n = 1;
            double row = n * ((1 - x) / 2);
            double col = n * ((lonR + 1) / 2);

            return new coord(col,row,alt);

        }

        public coord ENL
        {
            get { EarthCoordinate ec = new EarthCoordinate(lat, lon, alt);
                coord c = global.convert_LLA_into_ENL_using_current_preset(ec);
                return c;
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
        /// Degrees are the stored unit. The radian properties convert on each access, while altrad
        /// and seprad pass values through unchanged.
        /// </summary>
        public double latrad
        {
            get { return global_gps.DegreesToRadians(lat); }
            set { lat = global_gps.RadiansToDegrees(value); }
        }

        public  double lonrad
        {
            get { return global_gps.DegreesToRadians(lon); }
            set { lon = global_gps.RadiansToDegrees(value); }
        }

        public  double altrad
        {
            get { return (alt); }
            set { alt=value; }
        }

        public  double seprad
        {
            get
            {
                return sep;
            }
            set
            {
                sep=value;
            }
        }

        public int Sats
        {
            get { return sats; }
            set { sats = value; }
        }

        /// <summary>
        /// Longitude comes before latitude, with 13 and 14 decimals, formatted with global.format;
        /// CSVoutputLatLonDec puts latitude first.
        /// </summary>
        public string CSVoutput
        {
            get
            {
                string outpt= lon.ToString("F13",global.format) + "," + lat.ToString("F14",global.format) + ","
                    + alt.ToString("F3",global.format);
     
                return outpt;
            }
        
        }

        public string CSVoutput2
        {
            get
            {
                string outpt=CSVoutput;
                 if (!double.IsNaN(sep)) outpt=outpt+ "," + sep.ToString("F3",global.format) ;
                return outpt;
            }

        }
        public string CSVoutputLatLonDec
        {
            get { return lat.ToString("F8", global.format) + "," + lon.ToString("F8", global.format); }
        }

        /// <summary>
        /// Sats is appended only when it is 0 or more, so the default -1 is left out.
        /// </summary>
        public string CSVoutputDMS
        {
            get
            {
                string outpt =global.Display_DMS(lon,false)+","+ global.Display_DMS(lat,true)+ ","  + alt.ToString("F3",global.format);
                
                if (sats >= 0) outpt = outpt + ", Sats: " + sats.ToString();

                return outpt;
            }

        }
        private double limit_latitude(double latitude)
        {
            if (latitude > 90) latitude = 90.0;
            if (latitude < -90) latitude = -90.0;
            return latitude;
        }

        private double limit_longitude(double longitude)
        {
            while (longitude > 180.0) longitude -= 360;
            if (longitude < -180.0) longitude += 360.0;
            return longitude;
        }

    }
}
