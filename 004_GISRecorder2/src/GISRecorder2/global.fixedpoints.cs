using System;
using System.IO;

namespace GISRecorder2
{
    /// <summary>
    /// The fixed-point side of global, which WelbeLor (006) calls as well: the diagnostics' open,
    /// degrees split into degrees, minutes and seconds, and the readers of a fixed-point text line.
    /// A fixed-point line is "longitude,latitude,altitude[,name]" (degrees, the order of a KML
    /// coordinate), or "easting,northing,level[,name]" in the projection that a "PRESET:name:"
    /// line before it loaded.
    /// </summary>
    public partial class @global
    {
        /// <summary>Opens diagnostics.txt beside the program (emptied) unless it is open already.</summary>
        public static void Opendiag()
        {
            if (sw_diag != null) return;
            try
            {
                sw_diag = File.CreateText(AppDir() + "\\diagnostics.txt");
                sw_diag.AutoFlush = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decimal degrees as whole degrees, whole minutes and seconds (to a millionth of a second),
        /// each carrying the angle's sign.
        /// </summary>
        public static void DegreesToDegreeParts(double degrees, ref double d, ref double m, ref double s)
        {
            double seconds = Math.Round(Math.Abs(degrees) * 3600.0, 6);
            d = Math.Floor(seconds / 3600.0);
            m = Math.Floor((seconds - d * 3600.0) / 60.0);
            s = Math.Round(seconds - d * 3600.0 - m * 60.0, 6);
            if (degrees < 0)
            {
                d = -d;
                m = -m;
                s = -s;
            }
        }

        /// <summary>Degrees, minutes and seconds as decimal degrees; a negative part makes the angle negative.</summary>
        public static double DegreePartsToDegrees(double d, double m, double s)
        {
            double degrees = Math.Abs(d) + Math.Abs(m) / 60.0 + Math.Abs(s) / 3600.0;
            return (d < 0 || m < 0 || s < 0) ? -degrees : degrees;
        }

        /// <summary>A position from its latitude, longitude and altitude texts; null when one is no number.</summary>
        public static EarthCoordinate get_sample_point(string lat, string lon, string alt)
        {
            double la = 0, lo = 0, al = 0;
            if (!getdouble(lat, ref la) || !getdouble(lon, ref lo) || !getdouble(alt, ref al))
                return null;
            return new EarthCoordinate(la, lo, al);
        }

        /// <summary>A "longitude,latitude,altitude[,name]" line as a position and its name; null when the line is no point.</summary>
        public static EarthCoordinate convert_a_string_into_a_coordinate(ref string name, string line)
        {
            string[] cells = line.Split(',');
            if (cells.Length < 3) return null;
            EarthCoordinate ec = get_sample_point(cells[1], cells[0], cells[2]);
            if (ec != null) name = cells.Length > 3 ? cells[3].Trim() : "";
            return ec;
        }

        /// <summary>
        /// An "easting,northing,level[,name]" line, in the projection transform_load set, as a
        /// position and its name; null when the line is no point or no projection is loaded.
        /// </summary>
        public static EarthCoordinate convert_a_string_ENL_into_a_coordinate(ref string name, string line)
        {
            string[] cells = line.Split(',');
            double e = 0, n = 0, l = 0;
            if (cells.Length < 3 || transform == null) return null;
            if (!getdouble(cells[0], ref e) || !getdouble(cells[1], ref n) || !getdouble(cells[2], ref l))
                return null;
            EarthCoordinate ec = null;
            if (!Transform_to_earthcoord(ref ec, new coord(e, n, l))) return null;
            name = cells.Length > 3 ? cells[3].Trim() : "";
            return ec;
        }
    }
}
