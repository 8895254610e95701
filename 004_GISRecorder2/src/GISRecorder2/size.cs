/*
 * Works out byte counts for single values, strings and lists of primitive types. The compiler
 * picks the overload from the argument's static type. Fixed-width overloads return a constant or
 * the length of the BitConverter byte array, so the argument's value never changes the result.
 * String and list overloads multiply the element count by one element's size and add a fixed 4.
 * For example, a List<double> of 3 items gives 3*8+4 = 28, and an empty list of any type gives 4.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;

namespace GISRecorder2
{
    public class size
    {
        public static int of(byte x)
        {
            return 1;
        }

        public static int of(sbyte x)
        {
            return 1;
        }

        public static int of(char x)
        {
            // BitConverter.GetBytes for a char yields 2 bytes, so this returns 2 whatever
            // character is passed.
            byte[] temp = System.BitConverter.GetBytes(x);
            return temp.Length;
        }

        public static int of(Int16 x)
        {
            return 2;
        }
        public static int of(UInt16 x)
        {
            return 2;
        }

        public static int of(Int32 x)
        {
            // GetBytes of an Int32 is 4 bytes; the same pattern gives 4 for UInt32, 8 for UInt64,
            // 4 for float, 8 for double and 1 for bool.
            byte[] temp = System.BitConverter.GetBytes(x);
            return temp.Length;
        }
        public static int of(UInt32 x)
        {
            byte[] temp = System.BitConverter.GetBytes(x);
            return temp.Length;
        }

        public static int of(UInt64 x)
        {
            byte[] temp = System.BitConverter.GetBytes(x);
            return temp.Length;
        }
        
        public static int of(System.Single x)
        {
            byte[] temp = System.BitConverter.GetBytes(x);
            return temp.Length;
        }

        public static int of(System.Double x)
        {
            byte[] temp = System.BitConverter.GetBytes(x);
            return temp.Length;
        }
        public static int of(System.Boolean x)
        {
            byte[] temp = System.BitConverter.GetBytes(x);
            return temp.Length;
        }
        public static int of(System.String x)
        {
            // A null string throws here when Length is read; an empty string gives 0*2+4 = 4.
            int len = x.Length;
            char c = ' ';
            // Two bytes per character plus the fixed 4: "abc" gives 3*2+4 = 10.
            return len*size.of(c)+4;
 
        }

        public static int of(List<int> x)
        {
            int len = x.Count;
            int i = 0;
            // Four bytes per int plus 4: a list of 5 ints gives 5*4+4 = 24.
            return len * size.of(i) + 4;

        }

        public static int of(List<double> x)
        {
            int len = x.Count;
            double i = 0;
            return len * size.of(i) + 4;

        }
        public static int of(List<bool> x)
        {
            int len = x.Count;
            bool b = false;
            return len * size.of(b) + 4;

        }
        public static int of(List<float> x)
        {
            int len = x.Count;
            float b = 0;
            return len * size.of(b) + 4;

        }
        public static int of(List<UInt16> x)
        {
            int len = x.Count;
            Int16 b = 0;
            // The Int16 sample has the same 2-byte width as UInt16, so 3 elements give 3*2+4 = 10.
            return len * size.of(b) + 4;

        }
        public static int of(List<UInt32> x)
        {
            int len = x.Count;
            UInt32 b = 0;
            return len * size.of(b) + 4;

        }
        public static int of(List<UInt64> x)
        {
            int len = x.Count;
            UInt64 b = 0;
            return len * size.of(b) + 4;

        }
        public static int of(List<Int16> x)
        {
            int len = x.Count;
            Int16 b = 0;
            return len * size.of(b) + 4;

        }
        public static int of(List<byte> x)
        {
            int len = x.Count;
            byte b = 0;
            return len * size.of(b) + 4;

        }
        public static int of(List<sbyte> x)
        {
            int len = x.Count;
            // The byte sample is 1 byte wide, the same as sbyte, so each element adds 1.
            byte b = 0;
            return len * size.of(b) + 4;

        }
                  
    }
        
}
