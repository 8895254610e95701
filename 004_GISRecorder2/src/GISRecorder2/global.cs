using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;
using System.Xml;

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

        /// <summary>The mean position of the points (the first and last once only, for a closed ring).</summary>
        public static EarthCoordinate CalculateCentre(List<EarthCoordinate> points)
        {
            int n = points.Count;
            if (n > 1 && IsEarthCoordinateEqual(points[0], points[n - 1])) n--;
            EarthCoordinate centre = new EarthCoordinate(0, 0, 0);
            if (n == 0) return centre;
            for (int i = 0; i < n; i++)
            {
                centre.lat += points[i].lat / n;
                centre.lon += points[i].lon / n;
                centre.alt += points[i].alt / n;
            }
            return centre;
        }

        /// <summary>The length in metres along the points.</summary>
        public static double CalculateLength(List<EarthCoordinate> points)
        {
            return points.Count < 2 ? 0 : distVincenty(points);
        }

        public static bool IsEarthCoordinateEqual(EarthCoordinate a, EarthCoordinate b)
        {
            return a.lat == b.lat && a.lon == b.lon && a.alt == b.alt;
        }

        public static bool coincidentxy(coord a, coord b)
        {
            return Mainform.coincidentxy(a, b);
        }

        /// <summary>Earth positions within 1e-9 degrees (about 0.1 mm) in latitude and longitude coincide.</summary>
        public static bool coincidentxy(EarthCoordinate a, EarthCoordinate b)
        {
            return Math.Abs(a.lat - b.lat) <= 1e-9 && Math.Abs(a.lon - b.lon) <= 1e-9;
        }

        public static double distancesq(coord a, coord b)
        {
            return sqr(a.x - b.x) + sqr(a.y - b.y);
        }

        /// <summary>The square of the distance in degrees, for comparing nearness only.</summary>
        public static double distancesq(EarthCoordinate a, EarthCoordinate b)
        {
            return sqr(a.lat - b.lat) + sqr(a.lon - b.lon);
        }

        public static double get_cartesian_distancexy(coord a, coord b)
        {
            return distancexy(a, b);
        }

        /// <summary>The distance to the nearest of the coords, whose index is put in nearest.</summary>
        public static double get_nearest_coordinate(coord c, List<coord> coords, ref int nearest)
        {
            return nearest_of(c, coords, distancesq, ref nearest);
        }

        public static double get_nearest_earthcoordinate(EarthCoordinate ec, List<EarthCoordinate> list, ref int nearest)
        {
            return nearest_of(ec, list, distancesq, ref nearest);
        }

        static double nearest_of<T>(T c, List<T> list, Func<T, T, double> distancesq, ref int nearest)
        {
            double best = double.MaxValue;
            for (int i = 0; i < list.Count; i++)
            {
                double d = distancesq(c, list[i]);
                if (d < best) { best = d; nearest = i; }
            }
            return Math.Sqrt(best);
        }

        /// <summary>The coords with the first repeated at the end, unless it is there already.</summary>
        public static List<coord> completepolygon(List<coord> coords)
        {
            List<coord> closed = new List<coord>(coords);
            if (closed.Count > 0 && !coincidentxy(closed[0], closed[closed.Count - 1])) closed.Add(new coord(closed[0]));
            return closed;
        }

        public static bool inside_box(rboxrec box, EarthCoordinate ec)
        {
            return ec.lon >= box.left && ec.lon <= box.right && ec.lat >= box.bottom && ec.lat <= box.top;
        }

        public static rotaterec SetRotate(double x0, double y0, double x1, double y1)
        {
            rotaterec r;
            Mainform.SetRotate(x0, y0, x1, y1, out r);
            return r;
        }

        public static rotaterec SetRotate(coord c0, coord c1)
        {
            return SetRotate(c0.x, c0.y, c1.x, c1.y);
        }

        /// <summary>Moves x, y into the frame whose origin and +x axis the rotaterec's baseline gives.</summary>
        public static void RotateToHor(double x, double y, rotaterec r, out double rotx, out double roty)
        {
            x -= r.orx;
            y -= r.ory;
            rotx = x * r.csang + y * r.snang;
            roty = y * r.csang - x * r.snang;
        }

        public static void RotateToHor(coord c, rotaterec r, ref coord result)
        {
            RotateToHor(c.x, c.y, r, out result.x, out result.y);
        }

        public static void RotateFromHor(double x, double y, rotaterec r, out double rotx, out double roty)
        {
            Mainform.RotateFromHor(x, y, r, out rotx, out roty);
        }

        public static void RotateFromHor(coord c, rotaterec r, ref coord result)
        {
            RotateFromHor(c.x, c.y, r, out result.x, out result.y);
        }

        /// <summary>The angle in degrees, anticlockwise from +x, of the line from (x0, y0) to (x1, y1).</summary>
        public static double FindDegAngle(double x0, double y0, double x1, double y1)
        {
            double angle = Math.Atan2(y1 - y0, x1 - x0) * 180.0 / Math.PI;
            return angle < 0 ? angle + 360.0 : angle;
        }

        /// <summary>A maths angle (anticlockwise from east) as a bearing (clockwise from north); the change is its own inverse.</summary>
        public static double ConvertToBearing(double angle)
        {
            return ConvertToMathsAngle(angle);
        }

        /// <summary>The angle in radians that turns line p1-p2 onto line a1-a2.</summary>
        public static double FindAngleBetween(coord a1, coord a2, coord p1, coord p2)
        {
            return Math.Atan2(a2.y - a1.y, a2.x - a1.x) - Math.Atan2(p2.y - p1.y, p2.x - p1.x);
        }

        /// <summary>The angle in radians opposite side a of a triangle with sides a, b and c.</summary>
        public static double cosine_rule_angle(double a, double b, double c)
        {
            double cos = (b * b + c * c - a * a) / (2 * b * c);
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos)));
        }

        public static double Interpol(double x1, double y1, double x2, double y2, double x)
        {
            return Mainform.Interpolate(x1, y1, x2, y2, x);
        }

        /// <summary>Twice the signed area: positive for an anticlockwise ring.</summary>
        static double signed_area(List<EarthCoordinate> ring)
        {
            double twice = 0;
            for (int i = 0; i < ring.Count; i++)
            {
                EarthCoordinate a = ring[i], b = ring[(i + 1) % ring.Count];
                twice += a.lon * b.lat - b.lon * a.lat;
            }
            return twice;
        }

        public static void MakeClockwise(List<EarthCoordinate> ring)
        {
            if (signed_area(ring) > 0) ring.Reverse();
        }

        /// <summary>False when two edges of the closed ring cross each other.</summary>
        public static bool HasNoCrossOvers(List<coord> ring)
        {
            int n = ring.Count;
            for (int i = 0; i + 1 < n; i++)
                for (int j = i + 2; j + 1 < n; j++)
                {
                    if (i == 0 && j + 2 == n) continue;
                    if (segments_cross(ring[i], ring[i + 1], ring[j], ring[j + 1])) return false;
                }
            return true;
        }

        static bool segments_cross(coord a, coord b, coord c, coord d)
        {
            double d1 = (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
            double d2 = (b.x - a.x) * (d.y - a.y) - (b.y - a.y) * (d.x - a.x);
            double d3 = (d.x - c.x) * (a.y - c.y) - (d.y - c.y) * (a.x - c.x);
            double d4 = (d.x - c.x) * (b.y - c.y) - (d.y - c.y) * (b.x - c.x);
            return d1 * d2 < 0 && d3 * d4 < 0;
        }

        public static List<coord> Transform_to_coords(List<EarthCoordinate> ecs)
        {
            List<coord> coords = new List<coord>();
            foreach (EarthCoordinate ec in ecs)
            {
                coord c = new coord();
                if (Transform_to_coord(ec, ref c)) coords.Add(c);
            }
            return coords;
        }
        #endregion

        #region text and numbers
        public static bool TryParse(string s, out double d)
        {
            return double.TryParse(s.Trim(), System.Globalization.NumberStyles.Float, format, out d);
        }

        /// <summary>KML coordinates: "lon,lat[,alt]" tuples separated by white space.</summary>
        public static List<EarthCoordinate> get_coordinate_list_from_string(string s)
        {
            List<EarthCoordinate> list = new List<EarthCoordinate>();
            foreach (string tuple in s.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] st = tuple.Split(',');
                double lon, lat, alt = 0;
                if (st.Length < 2 || !TryParse(st[0], out lon) || !TryParse(st[1], out lat)) continue;
                if (st.Length > 2) TryParse(st[2], out alt);
                list.Add(new EarthCoordinate(lat, lon, alt));
            }
            return list;
        }

        public static List<EarthCoordinate> convert_string_into_coordinates(string s)
        {
            return get_coordinate_list_from_string(s);
        }

        public static string convert_coordinates_into_string(List<EarthCoordinate> list)
        {
            StringBuilder sb = new StringBuilder();
            foreach (EarthCoordinate ec in list)
            {
                if (sb.Length > 0) sb.Append(' ');
                sb.Append(ec.lon.ToString("R", format) + "," + ec.lat.ToString("R", format) + "," + ec.alt.ToString("R", format));
            }
            return sb.ToString();
        }

        /// <summary>A colour as KML's aabbggrr hex; a filled area is written half transparent.</summary>
        public static string To_kml_color(Color col, bool area)
        {
            int alpha = area ? col.A / 2 : col.A;
            return alpha.ToString("x2") + col.B.ToString("x2") + col.G.ToString("x2") + col.R.ToString("x2");
        }

        public static Color From_kml_color(string s)
        {
            s = s.Trim().TrimStart('#');
            if (s.Length == 6) s = "ff" + s;
            int v = Convert.ToInt32(s, 16);
            return Color.FromArgb((v >> 24) & 0xff, v & 0xff, (v >> 8) & 0xff, (v >> 16) & 0xff);
        }

        public static Color invert_color(Color col)
        {
            return Color.FromArgb(col.A, 255 - col.R, 255 - col.G, 255 - col.B);
        }

        /// <summary>The description's HTML for a photo.</summary>
        public static string GetHTMLcodeforDescription(string imagefilename)
        {
            return "<img src=\"" + imagefilename + "\" width=\"300\">";
        }

        public static int nearest_int(double d)
        {
            return (int)Math.Round(d);
        }

        public static string ByteArrayToHexString(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes) sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        public static int Hex_Value(string s)
        {
            return Convert.ToInt32(s.Trim(), 16);
        }

        /// <summary>The first child element of the node with the given name, or null.</summary>
        public static XmlNode find_first_child_node(XmlNode node, string name)
        {
            foreach (XmlNode child in node.ChildNodes)
                if (child.NodeType == XmlNodeType.Element && child.Name == name) return child;
            return null;
        }
        #endregion

        #region integer offsets
        /// <summary>
        /// The factor by which a span is scaled so that it fills the integer word (less the sign
        /// bit): integer offset = span * shifts = 2^(integer_word_length - 1) at the far edge, as
        /// LLI_tile_drawer.bilinear reads it.
        /// </summary>
        public static double get_scale_shifts(double span)
        {
            if (span <= 0) return 1;
            return Math.Pow(2, integer_word_length - 1) / span;
        }

        public static uint get_nearest_scaled_value_32(double value, double scale)
        {
            return (uint)Math.Round(value * scale);
        }

        /// <summary>The length that an offset written with get_scale_shifts(span) stands for.</summary>
        public static double get_length_from_integer_offset_32(uint offset, double span)
        {
            return offset / get_scale_shifts(span);
        }
        #endregion
    }
}
