/*
 * Converts values to and from strings: booleans, numbers, chars, colours, and byte, int and double
 * arrays. Doubles are written with three decimals and parsed under the invariant culture, while
 * ints use plain ToString and int.Parse. Arrays are joined with the shared separator character and
 * split back by it, one element at a time. For non-null text that fails to parse, the parsers
 * first test it with isvalidint or isvaliddouble and return zero or a given default instead of
 * throwing.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace AmazonSimpleDBExample
{
    internal class convert
    {


        /// <summary>
        /// Invariant number format, so 1.5 is written as "1.500" and never as "1,500", whatever the
        /// machine's culture.
        /// </summary>
        public static IFormatProvider format = NumberFormatInfo.InvariantInfo;
        public static char separator = '|';
        public static string ToString(bool val)
        {
            if (!val)
            {
                return "false";
            }
            return "true";
        }

        public static string ToString(int i)
        {
            return i.ToString();
        }
        public static string ToString(double d)
        {
            // F3 rounds to three decimals, so 1.23456 becomes "1.235" and 2 becomes "2.000"; extra
            // precision is lost on a round trip.
            return d.ToString("F3", format);
        }
        public static string ToString(double d, int dps)
        {

            // The format specifier is built from the count, so dps 1 gives "F1" and 2.46 becomes
            // "2.5".
            string s = "F" + dps.ToString();
            return d.ToString(s, format);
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
            {

                s += c;
            }
            return s;

        }
        public static string ToString(decimal d)
        {

            double db = (double)d;
            return ToString(db);
        }
        public static string ToString(Color c)
        {
            // Packed ARGB integer; ToColor turns it back into a colour with Color.FromArgb.
            return c.ToArgb().ToString();
        }
        public static string ToString(byte b)
        {
            return b.ToString(format);
        }
        public static string ToString(byte[] bs)
        {
            string s = "";
            foreach (byte b in bs)
            {
                s += b.ToString() + separator;
            }
            // A separator follows every element and the last one is cut here, so {1, 2, 3} gives
            // "1|2|3" and an empty array gives "".
            if (s.Length > 0)
                s = s.Substring(0, s.Length - 1);
            return s;

        }

        public static string ToString(int[] Intarray)
        {
            string s = "";
            foreach (int b in Intarray)
            {
                s += b.ToString() + separator;
            }
            if (s.Length > 0)
                s = s.Substring(0, s.Length - 1);
            return s;

        }
        public static string ToString(double[] darray)
        {
            string s = "";
            double t;
            foreach (double d in darray)
            {
                t = (double)d;
                // Uses the same F3 invariant format as the single-value overload.
                s += t.ToString("F3", format) + separator;
            }
            if (s.Length > 0)
                s = s.Substring(0, s.Length - 1);
            return s;

        }


        public static bool ToBool(string s)
        {
            // Case-insensitive, so "True" and "TRUE" give true; any other text, including "",
            // gives false.
            return s.ToLower() == "true";
        }

        public static bool isvaliddouble(string test)
        {
            test.Trim();
            try
            {
                double val = double.Parse(test, NumberFormatInfo.InvariantInfo);
            }
            catch
            {

                // Any parse exception is reported as false, so "abc" returns false.
                return false;
            }
            return true;
        }
        public static double getdouble(string test)
        {
            double val = 0;
            test.Trim();
            try
            {

                val = double.Parse(test, NumberFormatInfo.InvariantInfo);
                return val;
            }
            catch
            {

            }
            // Failure returns 0, which callers cannot tell apart from a parsed "0".
            return 0;
        }
        public static bool getdouble(string test, ref double val)
        {
            val = 0;
            test.Trim();
            // Empty text counts as zero, so the call returns true with val 0.
            if (test == "")
                test = "0.0";
            if (!isvaliddouble(test))
            {

                return false;
            }
            val = double.Parse(test, NumberFormatInfo.InvariantInfo);
            return true;
        }
        public static int getint(string test)
        {
            test.Trim();
            if (!isvalidint(test))
            {

                return 0;
            }
            // int.Parse has no provider here and uses the current culture, unlike the double
            // parsers.
            return int.Parse(test);
        }
        public static bool isvalidint(string test)
        {
            test.Trim();
            try
            {
                int val = int.Parse(test);

            }
            catch
            {
                return false;
            }
            return true;
        }

        public static int ToInt(string s)
        {
            if (!isvalidint(s))
                return 0;
            return getint(s);
        }

        public static int ToIntWithDefault(string s, int def)
        {
            // def is returned only for text that fails to parse; "0" still gives 0.
            if (!isvalidint(s))
                return def;
            return getint(s);
        }
        public static double ToDouble(string s)
        {
            if (!isvaliddouble(s))
                return 0;

            return getdouble(s);
        }
        public static char ToChar(string s)
        {
            char c = new char();
            // Empty text gives the default char '\0'; otherwise only the first character is kept.
            if (s.Length == 0)
                return c;
            c = s[0];
            return c;
        }
        public static char[] ToChars(string s)
        {
            return s.ToCharArray();

        }
        public static Color ToColor(string s)
        {
            int i = ToInt(s);
            // Text that is not an int gives ARGB 0, a fully transparent black.
            return Color.FromArgb(i);
        }
        public static decimal ToDecimal(string s)
        {

            double d = ToDouble(s);
            return (decimal)d;
        }
        public static byte ToByte(string s)
        {
            int i = ToInt(s);
            // The cast keeps the low 8 bits under default unchecked arithmetic, so "300" becomes
            // 44.
            byte b = (byte)i;
            return b;
        }
        public static byte ToByte(char c)
        {
            byte b = (byte)c;
            return b;
        }
        public static byte[] ToBytes(string s)
        {
            // Split always returns at least one element, so "" gives the one-byte array {0}.
            string[] sa = s.Split(separator);
            byte[] bs = new byte[sa.Length];
            for (int n = 0; n < sa.Length; n++)
            {
                bs[n] = ToByte(sa[n]);
            }
            return bs;
        }
        //in unicode two bytes are needed fro each char but this function does not put in separators since 
        //a separator is 2 bytes in unicode anyway it gets confused!!
        public static byte[] ToBytesNoSeparators(string s)
        {
            // The array length equals the char count, and each cast keeps only the low byte of a
            // character.
            byte[] bs = new byte[s.Length];
            for (int n = 0; n < s.Length; n++)
            {
                bs[n] = ToByte(s[n]);
            }
            return bs;
        }
       

        public static int[] ToInts(string s)
        {
            string[] sa = s.Split(separator);
            int[] ints = new int[sa.Length];
            for (int n = 0; n < sa.Length; n++)
            {
                // A bad element becomes 0 and does not fail the whole array.
                ints[n] = ToInt(sa[n]);
            }
            return ints;
        }

        public static double[] ToDoubles(string s)
        {
            string[] sa = s.Split(separator);
            double[] ds = new double[sa.Length];
            for (int n = 0; n < sa.Length; n++)
            {
                ds[n] = ToDouble(sa[n]);
            }
            return ds;
        }
    }
}
