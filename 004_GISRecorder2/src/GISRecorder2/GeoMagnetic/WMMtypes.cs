/*
 * Plain value structs that group a geodetic position, a calendar date with its decimal year, and a
 * set of magnetic elements, each with a matching Dot-suffixed field. Passing any of them copies
 * every field.
 */
namespace GISRecorder2.GeoMagnetic
{
    public struct WMMtype_CoordGeodetic
    {
        public double lambda;
        public double phi;
        public double HeightAboveEllipsoid;
        public double HeightAboveGeoid;
        public int UseGeoid;
    }

    public struct WMMtype_Date
    {
        public int Year;
        public int Month;
        public int Day;
        public double DecimalYear;
    }

    public struct WMMtype_GeoMagneticElements
    {
        public double Decl;
        public double Incl;
        public double F;
        public double H;
        public double X;
        public double Y;
        public double Z;
        public double GV;
        public double Decldot;
        public double Incldot;
        public double Fdot;
        public double Hdot;
        public double Xdot;
        public double Ydot;
        public double Zdot;
        public double GVdot;
    }
}
