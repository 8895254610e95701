/*
 * Converts values to and from text for a format that joins array elements with a separator
 * character, '|' by default. Numbers are written with global.format, and doubles use three fixed
 * decimals unless another count is given. Parsing goes through global's validation and get helpers
 * and falls back to 0, or to a supplied default, when a string is rejected. The array writers and
 * readers share separator, so round trips depend on it staying the same.
 */
using System;

namespace Shapes
{
    class convert
    {

        /// <summary>
        /// Used by every array writer and reader. Changing it also changes how previously written
        /// strings split.
        /// </summary>
        public static char separator;

        static convert()
        {
            separator = '|';
        }

        public static string ToString(bool val)
        {
            return val ? "true" : "false";
        }

        public static string ToString(int i)
        {
            return i.ToString();
        }
        public static string ToString(double d)
        {
            // Rounds to three decimals. For example, 2.34567 gives "2.346".
            return d.ToString("F3", GISRecorder2.global.format);
        }

        public static string ToString(double d, int dps)
        {
            // For example, dps 5 builds the format "F5".
            string s = "F" + dps.ToString();
            return d.ToString(s, GISRecorder2.global.format);
        }

        public static string ToString(char c)
        {
            string s = "";
            s += c;
            return s;
        }

        public static string ToString(char[] cs)
        {
            string s = "";
            foreach (char c in cs)
                s += c;
            return s;
        }

        public static string ToString(decimal d)
        {
            // Goes through double, so the output also has three decimals.
            double x = (double)d;
            return ToString(x);
        }

        public static string ToString(System.Drawing.Color c)
        {
            // Stores the packed ARGB integer. ToColor reverses this through ToInt and FromArgb.
            return c.ToArgb().ToString();
        }

        public static string ToString(byte b)
        {
            return b.ToString(GISRecorder2.global.format);
        }

        public static string ToString(byte[] bs)
        {
            string s = "";
            foreach (byte b in bs)
            {
                // Example: {1, 2, 3} builds "1|2|3|", and the trailing separator is then removed.
                // An empty array gives "".
                s += b.ToString() + separator;
            }
            if (s.Length > 0)
                s = s.Substring(0, s.Length - 1);
            return s;
        }

        public static string ToString(int[] Intarray)
        {
            string s = "";
            foreach (int i in Intarray)
            {
                s += i.ToString() + separator;
            }
            if (s.Length > 0)
                s = s.Substring(0, s.Length - 1);
            return s;
        }
        public static string ToString(double[] darray)
        {
            string s = "";
            foreach (double d in darray)
            {
                s += d.ToString("F3", GISRecorder2.global.format) + separator;
            }
            if (s.Length > 0)
                s = s.Substring(0, s.Length - 1);
            return s;
        }

        public static bool ToBool(string s)
        {
            // The comparison ignores case. Any text other than "true" gives false.
            return s.ToLower() == "true";
        }

        public static int ToInt(string s)
        {
            if (!GISRecorder2.global.isvalidint(s))
                return 0;
            return GISRecorder2.global.getint(s);
        }
        public static int ToIntWithDefault(string s, int def)
        {
            if (!GISRecorder2.global.isvalidint(s))
                return def;
            return GISRecorder2.global.getint(s);
        }

        public static double ToDouble(string s)
        {
            if (!GISRecorder2.global.isvaliddouble(s))
                return 0.0;
            return GISRecorder2.global.getdouble(s);
        }

        public static char ToChar(string s)
        {
            // An empty string returns '\0'. Otherwise only the first character is used.
            char val = '\0';
            if (s.Length == 0)
                return val;
            val = s[0];
            return val;
        }

        public static char[] ToChars(string s)
        {
            return s.ToCharArray();
        }

        public static System.Drawing.Color ToColor(string s)
        {
            int it = ToInt(s);
            return System.Drawing.Color.FromArgb(it);
        }

        public static decimal ToDecimal(string s)
        {
            return (decimal)ToDouble(s);
        }

        public static byte ToByte(string s)
        {
            // An invalid string becomes 0. Values outside 0-255 are narrowed by the cast.
            return (byte)ToInt(s);
        }

        public static byte ToByte(char c)
        {
            return (byte)c;
        }

        public static byte[] ToBytes(string s)
        {
            // An empty string splits into one empty element, so the result has one entry, whatever
            // ToByte returns for "".
            string[] ar = s.Split(separator);
            byte[] vals = new byte[ar.Length];
            for (int i = 0; i < ar.Length; i++)
            {
                vals[i] = ToByte(ar[i]);
            }
            return vals;
        }

        public static byte[] ToBytesNoSeparators(string s)
        {
            byte[] b = new byte[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                // Each character's code is cast to byte, so only codes up to 255 survive intact.
                b[i] = ToByte(s[i]);
            }
            return b;
        }

        public static int[] ToInts(string s)
        {
            string[] ar = s.Split(separator);
            int[] vals = new int[ar.Length];
            for (int i = 0; i < ar.Length; i++)
            {
                vals[i] = ToInt(ar[i]);
            }
            return vals;
        }

        public static double[] ToDoubles(string s)
        {
            string[] ar = s.Split(separator);
            double[] vals = new double[ar.Length];
            for (int i = 0; i < ar.Length; i++)
            {
                vals[i] = ToDouble(ar[i]);
            }
            return vals;
        }
    }
}
