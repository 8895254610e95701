using System;
using System.Collections.Generic;

namespace Shapes
{
    //|---------------------------------------------------------------------------
    //|  coord - both UTM and local coordinates
    //|---------------------------------------------------------------------------
    /// <summary>
    /// class to hold basic coordinate data
    /// </summary>
    public class coord
    {
        public double x;
        public double y;
        public double z;

        /// <summary>
        /// This gives a new instance on each read, so callers may change it. NaN never compares
        /// equal, so IsEqual is false even against another Invalid.
        /// </summary>
        public static coord Invalid { get { 
            return new coord(Double.NaN,Double.NaN,Double.NaN); } 
        }
        public static coord Zero { get { return new coord(0, 0, 0); } }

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
            x = y = z = 0;
        }

        public string CSVoutput
        {
            get
            { 
                // Values use fixed four decimals in the current culture, e.g. (1.5, 2, 3) gives
                // "E: 1.5000 N:2.0000 L:3.0000".
                string op = "E: " + x.ToString("F4") + " N:" + y.ToString("F4") + " L:" + z.ToString("F4");
                return op;
            }
        }
        public bool IsEqual(coord c)
        {
            // This is an exact comparison; a null c throws.
            return ((c.x == x)&&(c.y == y) && (c.z == z));
        }

    }

    /// <summary>
    /// A position in degrees; the constructors clamp the latitude and wrap the longitude.
    /// </summary>
    public class EarthCoordinate
    {
        public double lat;
        public double lon;
        public double alt;  // GSL height
        public uint tow;    // time of week for this measurement
        /// <summary>
        /// -1 and NaN mean the value was not given.
        /// </summary>
        public int sats = -1;
        public double sep = Double.NaN;
        private bool kmlpoint;
        private bool corrected;

        // constructor for a single entry, where line numbers etc are left out of the equation
        public EarthCoordinate(double lat, double lon, double alt)
        {
            this.lat =limit_latitude(lat);
            this.lon =limit_longitude(lon);
            this.alt = alt;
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

        // copy constructor
        public EarthCoordinate(EarthCoordinate ec)
        {
            // The limits run again here, which leaves values that are already in range unchanged.
            lat = limit_latitude(ec.lat);
            lon = limit_longitude(ec.lon);
            alt = ec.alt;
            sep = ec.sep;
            sats = ec.sats;
            tow = ec.tow;
            corrected = ec.corrected;
            kmlpoint = ec.kmlpoint;
        }

        // this tells us if this is a KML or a liner point
        public bool KMLpoint { get { return kmlpoint; } set { kmlpoint = value; } }

        public bool Corrected { get { return corrected; } set { corrected = value; } }
        /// <summary>
        /// These setters write straight through, without the latitude and longitude limits.
        /// </summary>
        public double latdeg { get { return lat; } set { lat = value; } }
        public double londeg { get { return lon; } set { lon = value; } }
        public double altdeg { get { return alt; } set { alt = value; } }
        public double sepdeg { get { return sep; } set { sep = value; } }
        public int Sats { get { return this.sats; } set { this.sats = value; } }

        /// <summary>
        /// This function limits the latitude to 90 degrees in both directions which is required
        /// for some fpr some of the UTM conversion calcs.
        /// </summary>
        private double limit_latitude(double latitude)
        {
            // Latitude is clamped rather than wrapped, e.g. 95 becomes 90. NaN fails both tests
            // and is returned as it is.
            if (latitude > 90.0)
            { 
                latitude = 90.0; 
            }
            if (latitude < -90.0)
            {
                latitude = -90.0;
            }
            return latitude;
        }
        /// <summary>
        /// wraps a longitude into the range -180 to 180 degrees
        /// </summary>
        private double limit_longitude(double longitude)
        {
            // Above 180, whole turns are taken off until the value is in range, e.g. 540 becomes
            // 180 and 190 becomes -170.
            while (longitude > 180.0)
            {
                longitude -= 360.0;
            }
            if (longitude < -180.0)
            {
                longitude += 360.0;
            }
            return longitude;
        }
    }

    /// <summary>
    /// this class is a rectangle box (in flex coordinates) that can encompass a shape
    /// for internal use, but it can be a valid coordinate on a graph with the LW and RH
    /// limits. Use normalise to set both in 0 to 1 range.
    /// </summary>
    public class rboxrec
    {
        public double left;
        public double bottom;
        public double right=1; // this defines the unit window limits
        public double top=1;

        /// <summary>
        /// The box starts empty, with each minimum at MaxValue and each maximum at MinValue (the
        /// most negative double), so the first update sets both ends. After update(3, 4), left =
        /// right = 3 and bottom = top = 4.
        /// </summary>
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
            left = l; bottom=b; right=r; top=t;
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
        /// These are separate tests rather than else-if, so a single point can set both the minimum
        /// and the maximum.
        /// </summary>
        public void update(double x, double y)
        {
            if(x<left)
                left=x;
            if(x>right)
                right=x;
            if(y<bottom)
                bottom=y;
            if(y>top)
                top=y;
        }

        // grow this box by both corners of the other box...
        public void update(rboxrec r)
        {
            // an empty box (left > right) leaves this one unchanged
            if (r.left > r.right) return;
            this.update(r.left, r.bottom);
            this.update(r.right, r.top);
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

        public coord mincoord
        {
            get
            {
                coord c = new coord(left, bottom, 0);
                return c;
            }
            set
            {
                left = value.x; bottom = value.y;
            }
        }

        public coord maxcoord
        {
            get
            {
                coord c = new coord(right,top,0);
                return c;
            }
            set
            {
                right = value.x; top = value.y;
            }
        }

        /// <summary>
        /// run through the polyline to create the extents for this rbox bounds in a coord format
        /// </summary> 
        public void from_polygon(List<coord> coords)  // double version
        {
            // An empty list leaves the box empty, with left above right.
            this.initialise();
            foreach (coord ec in coords)
            {
                update(ec);
            }
        }
        public void from_polygon(List<EarthCoordinate> coords)  // earth coordinate version
        {
            this.initialise();
            foreach (EarthCoordinate ec in coords)
            {
                update(ec);
            }
        }

    }
}
