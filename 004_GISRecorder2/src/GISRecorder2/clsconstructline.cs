/*
 * Holds an ordered list of earth coordinates together with a line colour, which defaults to black;
 * points are appended one at a time.
 */
using System.Collections.Generic;
using System.Drawing;

namespace GISRecorder2
{
    class construct
    {
    }
    class construct_polyline
    {
        List<EarthCoordinate> coords = new List<EarthCoordinate>();
        Color color = Color.Black;
        construct_polyline() { }
        construct_polyline(Color col)
        {
            color = col;
        }
        bool Add(EarthCoordinate e)
        {
            coords.Add(e);
            return true;            
        }

    }
}
