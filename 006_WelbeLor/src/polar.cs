/*
 * Holds a pair of positions, either geodetic or local, and turns them into a planar displacement
 * from start to end. Each constructor fills only one pair. offset prefers the geodetic pair when
 * both are complete and returns null when neither is.
 */
using System.Linq;
using GISRecorder2;
using System.Windows.Forms;

namespace WelbeLor
{
    public class polar
    {

       

        public EarthCoordinate start = null;
        public EarthCoordinate end = null;

        public coord cstart = null;
        public coord cend = null;

        public polar(GISRecorder2.EarthCoordinate s, GISRecorder2.EarthCoordinate e)
        {
            start = s;
            end = e;
        }

        public polar(GISRecorder2.coord s, GISRecorder2.coord e)
        {
            cstart = s;
            cend = e;
        }

        /// <summary>
        /// Only the geodetic end point is checked, so an object built from coord values reports
        /// false.
        /// </summary>
        public bool KMLpoint
        {
            get
            {
                if (end == null)
                    return false;
                return end.KMLpoint;
            }
        }

        public coord offset
        {
            get
            {
                if (start != null && end != null)
                {
                    double distance = 0;
                    // angle is azimuth from start to end of the epochs
                    double angle = 0;
                    // The returned distance is split into x by the sine and y by the cosine of the
                    // azimuth written through angle, with z fixed at 0. The distance written
                    // through the other ref is unused.
                    double xy_distance = GISRecorder2.global_gps.distVincenty(start, end, true, ref angle, ref distance);
                    // get distance from start to end of epochs
                    double x = xy_distance * GISRecorder2.global.sin_degree(angle);
                    double y = xy_distance * GISRecorder2.global.cos_degree(angle);

                    coord c = new GISRecorder2.coord(x, y, 0);

                    return c;
                }
                else
                    if (cstart != null && cend != null)
                    {
                        
                        // Component-wise end minus start, so a start of (1, 2, 0) and an end of
                        // (4, 6, 1) give (3, 4, 1).
                        coord c = new coord(cend.x-cstart.x, cend.y-cstart.y,cend.z-cstart.z);
                        

                        return c;
                    }
                
                return null;
                
            }
        }
    }
}
