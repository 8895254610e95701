/*
 * Holds a position on a zoom-level tile grid as fractional column and row, both multiplied by
 * global_gps.scalefactor, and converts between it and latitude/longitude with the spherical
 * Mercator formulas. A position can also be derived from a known position plus a screen pixel
 * offset, where global_gps.blocksize pixels make one stored unit. The floor and ceiling properties
 * give the whole grid cells that bracket the fractional position.
 */
using System;
using System.Drawing;

namespace GISRecorder2
{
    public class TileCoordinate
    {
        public double row;
        public double column;
        public double zoom;
        public TileCoordinate() { column=row=zoom=0;}

        /// <summary>
        /// Shifts the known position by the pixel difference divided by blocksize, keeping its
        /// zoom; with blocksize 256, a point 128 pixels right and 256 pixels below knownpos lands
        /// 0.5 column and 1 row further on.
        /// </summary>
        public TileCoordinate(TileCoordinate known,Point knownpos,Point requiredpos)
        {
            double dx = (requiredpos.X - knownpos.X) /(double) global_gps.blocksize;
            double dy = (requiredpos.Y - knownpos.Y) / (double)global_gps.blocksize;
            TileCoordinate req = new TileCoordinate(known.column+dx, known.row+dy, known.zoom);
            row = req.row;
            column = req.column;
            this.zoom = known.zoom;
        }

        public  TileCoordinate(double column,double row, int zoom)
        {
            this.row = row;
            this.column = column;
            this.zoom = zoom;
        }

        public TileCoordinate(double column, double row, double zoom)
        {
            this.row = row;
            this.column = column;
            this.zoom = zoom;
        }

        /// <summary>
        /// Fills this object's fields through TileCoord and discards the returned copy, so a
        /// latitude outside the accepted band leaves all three fields at zero.
        /// </summary>
        public  TileCoordinate(EarthCoordinate earth,int zoom)
        {
            TileCoord(earth, zoom);
        }

        /// <summary>
        /// Forward Mercator: x is atanh(sin lat)/π in -1..1, so row runs from 0 at the north edge
        /// to n at the south, and column from 0 at -180° to n at +180°, both times scalefactor.
        /// Example: lat 0, lon 0, zoom 1 gives n = 2 and row = column = 1 × scalefactor. Sets this
        /// object's fields and also returns a new instance, or returns null and leaves the fields
        /// untouched when |lat| exceeds the limit.
        /// </summary>
        public TileCoordinate TileCoord(EarthCoordinate earth, int zoom)
        {
            if  (Math.Abs(earth.lat) > 85.0511287798066) return null;
            double latR = Math.Sin(earth.lat * Math.PI / 180);
            double lonR = earth.lon / 180;

            double x=0.5 * Math.Log((1 + latR) / (1 - latR)) / Math.PI;
            double n = Math.Pow(2, zoom);
            row = global_gps.scalefactor * (n * ((1 - x) / 2));
            column = global_gps.scalefactor * (n * ((lonR + 1) / 2));
            this.zoom = zoom;
            return new TileCoordinate(column, row, zoom);
           }

        public TileCoordinate TileCoord(EarthCoordinate earth, double zoom)
        {
            if  (Math.Abs(earth.lat) > 85.0511287798066) return null;
            double latR = Math.Sin(earth.lat * Math.PI / 180);
            double lonR = earth.lon / 180;

            double x=0.5 * Math.Log((1 + latR) / (1 - latR)) / Math.PI;
            double n = Math.Pow(2,(double) zoom);
            row = global_gps.scalefactor * (n * ((1 - x) / 2));
            column = global_gps.scalefactor * (n * ((lonR + 1) / 2));
            this.zoom = zoom;
            return new TileCoordinate(column, row, zoom);
           }

        /// <summary>
        /// Inverts TileCoord: row and column are mapped back to -1..1, longitude is 180·X and
        /// latitude is asin(tanh(πY)), built from exp. Returns (0,0,0) when the sine falls outside
        /// -1..1.
        /// </summary>
        public EarthCoordinate EarthCoord()
        {
            EarthCoordinate ec = new EarthCoordinate( 0,0,0);
            double n=Math.Pow(2,zoom);
            double Xcoord = row / global_gps.scalefactor;
            double Ycoord = column / global_gps.scalefactor;

            double Y = 2.0 * Xcoord / n;
            Y = 1- Y;
            double X = 2.0 * Ycoord / n;
            X--;
            double longtitude=180*X;
            double lat = Math.PI * 2 * Y;
            double tanlat = Math.Exp(lat);
            double sinlat = 0;
            try
            {
                sinlat = (tanlat - 1) / (tanlat + 1);
            }catch(Exception) { return ec; }

            if (sinlat < -1 || sinlat > 1)
            {
                return ec;
            }
            double latrad=Math.Asin(sinlat);
            double  latitude = global_gps.RadiansToDegrees(latrad);

          ec=new EarthCoordinate(latitude,longtitude,0);
          return ec;
        }


        /// <summary>
        /// For row 3.2, lower_row is 3 and upper_row is 4; for a whole row such as 3.0, both are 3.
        /// </summary>
        public int upper_row
        {
            get
            {
                double d = Math.Ceiling(row);
                return (int)d;

            }
        }
        public int lower_row
        {
            get
            {
                double d = Math.Floor(row);
                return (int)d;

            }
        }

        public int upper_column
        {
            get
            {
                double d = Math.Ceiling(column);
                return (int)d;

            }
        }
        public int lower_column
        {
            get
            {
                double d = Math.Floor(column);
                return (int)d;

            }
        }
    }
}
