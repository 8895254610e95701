using System;
using System.Collections.Generic;
using System.IO;

namespace GISRecorder2
{
    /// <summary>
    /// The members of global that GISRecorder2's own files call and 009's global (globals.cs)
    /// and global_gps do not hold.
    /// </summary>
    public partial class @global
    {
        #region diagnostics
        static StreamWriter sw_diag = null;

        /// <summary>
        /// Appends a line to diagnostics.txt beside the program, opened (and emptied) on first use;
        /// a file that cannot be written leaves the line unwritten.
        /// </summary>
        public static void WriteDiag(string ds)
        {
            try
            {
                if (sw_diag == null)
                {
                    sw_diag = File.CreateText(AppDir() + "\\diagnostics.txt");
                    sw_diag.AutoFlush = true;
                }
                sw_diag.WriteLine(ds);
            }
            catch
            {
            }
        }

        public static void diagnostic(string ds)
        {
            WriteDiag(ds);
        }
        #endregion

        #region geometry
        /// <summary>
        /// A compass bearing (degrees clockwise from north) as a maths angle (degrees anticlockwise
        /// from east), in 0..360: cos of it gives the east part, sin the north part.
        /// </summary>
        public static double ConvertToMathsAngle(double bearing)
        {
            double angle = (90.0 - bearing) % 360.0;
            return angle < 0 ? angle + 360.0 : angle;
        }

        /// <summary>The area enclosed by a plane polygon of x/y points (shoelace rule), always positive.</summary>
        public static double CalculateArea(List<coord> points)
        {
            double twice = 0;
            for (int i = 0; i < points.Count; i++)
            {
                coord a = points[i];
                coord b = points[(i + 1) % points.Count];
                twice += a.x * b.y - b.x * a.y;
            }
            return Math.Abs(twice) / 2.0;
        }

        /// <summary>The area in square metres enclosed by a polygon of earth positions.</summary>
        public static double CalculateArea(List<EarthCoordinate> points)
        {
            return areaVincenty(points);
        }
        #endregion
    }
}
