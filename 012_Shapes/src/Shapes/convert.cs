/*
 * Static helpers that turn values into strings and back, using invariant number formatting for
 * doubles and bytes. Arrays are joined with the '|' separator and split on it again. The parse
 * helpers check the text with isvalidint or isvaliddouble first, and return 0, or a default the
 * caller supplies, when it does not parse instead of raising a format error.
 * Convert_from_UTF8_to_a_String is what DBFfieldobject uses to decode text fields.
 */
using System;
using System.Text;

namespace Shapes 
{
    class convert
    {
        public static char separator = '|';
        /// <summary>
        /// The invariant culture keeps '.' as the decimal point whatever the machine's locale.
        /// </summary>
        private static IFormatProvider format = System.Globalization.NumberFormatInfo.InvariantInfo;

        public static string ToString(bool val)
        {
            // Lower-case output matches ToBool, which compares without regard to case.
            if (val) return "true"; else return "false";
        }
        public static string ToString(int i)
        {
            return i.ToString();
        }
        public static string ToString(double d)
        {
            // Always three decimals: 2.5 becomes "2.500" and 3.14159 becomes "3.142".
            return d.ToString("F3", format);
        }
        public static string ToString(double d, int dps)
        {
            // Builds a fixed-point format such as "F2" from dps, so 7.0 with 2 gives "7.00".
            string s = "F" + dps.ToString();
            return d.ToString(s, format);
        }
        public static string ToString(char c)
        {
            string s = "";
            s = s + c;
            return s;
        }
        public static string ToString(char[] cs)
        {
            string s = "";
            foreach (char c in cs) s = s + c;
            return s;
        }
        public static string ToString(decimal d)
        {
            double dd = (double)d;              // d is a copy, so no harm 
            // Goes through double, so the result has three decimals like ToString(double).
            return ToString(dd);
        }
        public static string ToString(System.Drawing.Color c)
        {
            // Packs the color into one ARGB integer, which ToColor reads back.
            return c.ToArgb().ToString();
        }
        public static string ToString(byte b)
        {
            return b.ToString(format);
        }
        public static string ToString(byte[] bs)
        {
            string s = "";
            // Each byte is followed by the separator and the last one is cut off: {1, 2, 3} gives
            // "1|2|3", and an empty array gives "".
            foreach (byte b in bs) s = s + b.ToString() + separator;
            if (s.Length > 0) s = s.Substring(0, s.Length - 1);
            return s;
        }
        public static string ToString(int[] Intarray)
        {
            string s = "";
            foreach (int i in Intarray)
                s = s + i.ToString() + separator;
            if (s.Length > 0) s = s.Substring(0, s.Length - 1);
            return s;
        }
        public static string ToString(double[] darray)
        {
            string s = "";
            foreach (double d in darray)
            {
                s = s + d.ToString("F3", format) + separator;
            }
            if (s.Length > 0) s = s.Substring(0, s.Length - 1);
            return s;
        }
        public static bool ToBool(string s)
        {
            // Any text other than "true" in some letter case, including "yes" or "1", gives false.
            if (s.ToLower() == "true") return true;
            else return false;
        }
        public static int getint(string test)
        {
            test.Trim();
            if (!isvalidint(test)) return 0;
            return Int32.Parse(test);
        }
        public static bool isvalidint(string test)
        {
            test.Trim();
            try
            {
                // The parse is tried only to see whether it throws; its result is discarded.
                Int32.Parse(test);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public static int ToInt(string s)
        {
            // Returns 0 for text that is not a valid Int32, such as "abc" or a value beyond the
            // Int32 range.
            if (!isvalidint(s)) return 0;
            return getint(s);
        }
        public static int ToIntWithDefault(string s, int def)
        {
            // def is returned only when parsing fails; a valid "0" still returns 0.
            if (!isvalidint(s)) return def;
            return getint(s);
        }

        public static bool isvaliddouble(string test)
        {
            test.Trim();
            try
            {
                double.Parse(test, format);
            }
            catch
            {
                return false;
            }
            return true;
        }
        public static double getdouble(string test)
        {
            double d = 0;
            test.Trim();
            try
            {
                // Parse failures are swallowed and give 0.
                d = double.Parse(test, format);
                return d;
            }
            catch {}
            return 0;
        }
        public static double ToDouble(string s)
        {
            if (!isvaliddouble(s)) return 0;
            return getdouble(s);
        }
        public static char ToChar(string s)
        {
            char c = (char)0;
            // An empty string gives char 0.
            if (s.Length == 0) return c;
            c = s[0];
            return c;
        }
        public static char[] ToChars(string s)
        {
            return s.ToCharArray();
        }
        public static System.Drawing.Color ToColor(string s)
        {
            int i = ToInt(s);
            return System.Drawing.Color.FromArgb(i);
        }
        public static decimal ToDecimal(string s)
        {
            return (decimal)ToDouble(s);
        }
        public static byte ToByte(string s)
        {
            return (byte)ToInt(s);
        }
        public static byte ToByte(char c)
        {
            return (byte)c;
        }
        public static byte[] ToBytes(string s)
        {
            // Split always yields at least one piece, so an empty string gives a one-byte array
            // holding 0, while "1|2" gives {1, 2}.
            string[] sa = s.Split(separator);
            byte[] bs = new byte[sa.Length];
            for (int i = 0; i < sa.Length; i++)
            {
                bs[i] = ToByte(sa[i]);
            }
            return bs;
        }
        public static byte[] ToBytesNoSeparators(string s)
        {
            // One byte per character, with no separators: "AB" gives {65, 66}.
            byte[] bs = new byte[s.Length];
            for (int i = 0; i < s.Length; i++)
            {
                bs[i] = ToByte(s[i]);
            }
            return bs;
        }
        public static int[] ToInts(string s)
        {
            string[] sa = s.Split(separator);
            int[] bs = new int[sa.Length];
            for (int i = 0; i < sa.Length; i++)
            {
                bs[i] = ToInt(sa[i]);
            }
            return bs;
        }
        public static double[] ToDoubles(string s)
        {
            // An invalid piece becomes 0 without failing the whole array: "1.5|x" gives {1.5, 0}.
            string[] sa = s.Split(separator);
            double[] bs = new double[sa.Length];
            for (int i = 0; i < sa.Length; i++)
            {
                bs[i] = ToDouble(sa[i]);
            }
            return bs;
        }

        public static string Convert_from_UTF8_to_a_String(byte[] unicodeBytes)
        {
            Encoding encoding = Encoding.UTF8;
            // Decodes every byte as UTF-8; padding bytes stay in the result, so the caller trims
            // it.
            return encoding.GetString(unicodeBytes, 0, unicodeBytes.Length);
        }

    }
}
