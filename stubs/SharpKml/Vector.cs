// Stand-in for SharpKml (a KML library that no registry here serves): a KML coordinate and the
// collection of them a geometry holds, as ecomstransmit reads them.
using System.Collections.Generic;

namespace SharpKml.Base
{
    public class Vector
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }

        public Vector(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }
    }
}

namespace SharpKml.Dom
{
    public class CoordinateCollection : List<SharpKml.Base.Vector>
    {
    }
}
