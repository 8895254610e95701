/*
 * Holds small coordinate value types. coord holds x, y and z doubles, with Invalid (NaN) and Zero
 * factories, a labelled text form and exact equality. EarthCoordinateDifferences narrows an
 * EarthCoordinate to floats. IntegerEarthCoordinate clamps latitude, wraps longitude and scales
 * all three values by global.IntegerConversion into longs.
 */
using System;

namespace CartoTIFF
{
    public class coord
    {
        #region data
        public double x;
        public double y;
        public double z;
        #endregion

        #region creators

        /// <summary>
        /// Invalid returns a new object on each call. Because NaN never equals NaN, IsEqual on an
        /// Invalid coord is false even against itself.
        /// </summary>
        public static coord Invalid
        {
            get { return new coord(double.NaN, double.NaN, double.NaN); }
        }

        public static coord Zero
        {
            get { return new coord(0, 0, 0); }
        }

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
            this.x = c1.x;
            this.y = c1.y;
            this.z = c1.z;
        }

        public coord()
        {
            x = y = z = 0;
        }

        #endregion

        #region output
        /// <summary>
        /// Each value is shown with four decimals behind an E, N or L label. The values are
        /// separated by spaces, not commas.
        /// </summary>
        public string CSVoutput
        {
            get
            {
                string values = "E: " + this.x.ToString("F4") +
                        " N:" + this.y.ToString("F4") +
                        " L:" + this.z.ToString("F4");
                return values;
            }
        }
        #endregion

        #region tests
        /// <summary>
        /// Compares exactly with no tolerance, so values that differ only by rounding are unequal.
        /// </summary>
        public bool IsEqual(coord c)
        {
            return ((c.x == x) && (c.y == y) && (c.z == z));
        }
        #endregion
    }




    public class EarthCoordinateDifferences
    {
        public float lat = 0;
        public float lon = 0;
        public float alt = 0;

        public EarthCoordinateDifferences()
        { }
        /// <summary>
        /// Convert.ToSingle rounds each value to float precision, about seven significant digits.
        /// </summary>
        public EarthCoordinateDifferences(EarthCoordinate ecdiff)
        {
            lat = Convert.ToSingle(ecdiff.lat);
            lon = Convert.ToSingle(ecdiff.lon);
            alt = Convert.ToSingle(ecdiff.alt);
        }
    }

    public class IntegerEarthCoordinate
    {
        public long lat = 0;
        public long lon = 0;
        public long alt = 0;//fixed to 0 - or sea level

        public IntegerEarthCoordinate() { }

        public IntegerEarthCoordinate(EarthCoordinate ec)
        {
            // The cast to long truncates toward zero after scaling.
            lat = (long) ( limit_latitude(ec.lat) * global.IntegerConversion);
            lon = (long)(limit_longitude(ec.lon) * global.IntegerConversion);
            alt = (long)(ec.alt * global.IntegerConversion);
        }

        /// <summary>
        /// Values beyond the poles are clamped to plus or minus 90.
        /// </summary>
        private double limit_latitude(double latitude)
        {
            if (latitude > 90.0) latitude = 90.0;
            if (latitude < -90.0) latitude = -90.0; 
            return latitude;
        }

        private double limit_longitude(double longitude)
        {
            while (longitude > 180.0) longitude -= 360.0;
            // Above 180, whole turns are removed until the value is at most 180; for example, 190
            // becomes -170. Below -180 a single 360 is added, so -190 becomes 170.
            if (longitude < -180.0) longitude += 360.0;
            return longitude;
        }
    }//end of class
}
