/*
 * Base class for decoded receiver records. It holds a record body and a read cursor, count, and
 * exposes typed getters that each read at the cursor and move it on. Derived constructors call
 * these getters in field order, so the order of the calls fixes the byte layout, and reading any
 * getter moves the cursor as a side effect. On output, save_record writes a header (the type code,
 * the global postproc_tow and postproc_wn, and the length from data_length) and then calls the
 * virtual save, which each derived class extends after the base check that global.bw exists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms; //MessageBox

namespace GISRecorder2
{
    public class gps_message
    {
        public bool diagnose = false;
        public bool diagnose_hp = false;
        public gpstype gtype = gpstype.unknown;
        protected List<byte> bytes = new List<byte>();
        /// <summary>
        /// Index of the next byte to read; the getters below advance it.
        /// </summary>
        protected int count = 0;

        public gps_message(List<byte> bytes)
        {
            // Keeps a reference to the caller's list rather than a copy, and starts reading at
            // index 0.
            this.bytes = bytes;
            count = 0;
        }

        //An overloaded constructor
        public gps_message()
        {
        }

        ////////////////////////////////////////////////////
        //
        // Removes up to how_many bytes from the front of the buffer
        private void remove_bytes(int how_many)
        {
            for (int i = 0; i < how_many; i++) {
                if (bytes.Count == 0)
                    return;
                bytes.RemoveAt(0);
            }
        }

        public char a1
        {
            get
            {
                // Reads one byte as the character with the same code.
                char a = Convert.ToChar(bytes[count++]);
                return a;
            }
        }

        public sbyte i1
        {
            get
            {
                // Reinterprets the byte as signed, so 0xFF reads as -1.
                sbyte i = (sbyte)bytes[count++];
                return i;
            }
        }

        public short i2
        {
            get
            {
                // BitConverter uses the machine's byte order, which is little-endian on common
                // platforms. When fewer than two bytes remain, the exception is logged, 0 is
                // returned and the cursor does not move.
                try {
                    short i = BitConverter.ToInt16(bytes.ToArray(), count);
                    count += 2;
                    return i;
                }
                catch (Exception ex) {

                    // this should not happen

                    global.diagnostic("Exception Stacktrace: " 
                        + ex.StackTrace + " Message: " + ex.Message);
                    return 0;
                }
            }
        }

        public int i4
        {
            get
            {
                // With fewer than four bytes left, the exception reaches the caller and count is
                // left unchanged. u2 and u4 behave the same way.
                int i = BitConverter.ToInt32(bytes.ToArray(), count);
                count += 4;
                return i;
            }
        }

        public byte u1
        {
            get
            {
                // Throws when the cursor is past the end of the list.
                byte u = bytes[count++];
                return u;
            }
        }

        public ushort u2
        {
            get
            {
                ushort u = BitConverter.ToUInt16(bytes.ToArray(), count);
                count += 2;
                return u;
            }
        }


        public uint u4
        {
            get
            {
                uint u = BitConverter.ToUInt32(bytes.ToArray(), count);
                count += 4;
                return u;
            }
        }

        public float f4
        {
            get
            {
                // On a short buffer, logs the exception and returns NaN without moving the cursor,
                // so the next read starts at the same position.
                try {
                    float f = BitConverter.ToSingle(bytes.ToArray(), count);
                    count += 4;
                    return f;
                }
                catch (Exception ex) {
                    global.diagnostic("Exception Stacktrace: " 
                        + ex.StackTrace + " Message: " + ex.Message);
                    return (float)Double.NaN;
                }
            }
        }

        /// <summary>
        /// Reads the four bytes at the cursor, and moves it past them, as a big-endian
        /// unsigned value scaled by 2^-19. For example 0x00080000 gives 1.0.
        /// </summary>
        public float fstar4
        { // undefined in summit official documentation

            get
            {
                try {
                    byte[] arr = new byte[4];
                    // CopyTo throws before the cursor moves when fewer than four bytes remain, and
                    // the catch then returns NaN without logging.
                    bytes.CopyTo(count, arr, 0, 4);
                    count += 4;

                    uint b4 = arr[0];
                    uint b3 = arr[1];
                    uint b2 = arr[2];
                    uint b1 = arr[3];

                    uint iE = (b4 << 24) + (b3 << 16) + (b2 << 8) + b1;

                    double dTemp = (double)iE;
                    double Pow = Math.Pow(2.0, -19.0);
                    double power_value = (dTemp * Pow);

                    return (float)power_value;

                }
                catch (Exception ex) {
                    return (float)Double.NaN;
                }
            }
        }

        public double f8
        {
            get
            {
                // Reads eight bytes in machine order. On failure it logs, returns NaN and leaves
                // the cursor in place.
                try {
                    double f = BitConverter.ToDouble(bytes.ToArray(), count);
                    count += 8;
                    return f;
                }
                catch (Exception ex) {
                    global.diagnostic("Exception Stacktrace: " 
                        + ex.StackTrace + " Message: " + ex.Message);
                    return Double.NaN;
                }
            }
        }

        public string str
        {
            get
            {
                string s = "";
                // Collects bytes as characters up to a zero byte. The zero is not consumed, so the
                // cursor is left on it, and a body with no zero byte throws once the index passes
                // the end.
                while (bytes[count] != 0) {
                    char c = (char)bytes[count++];
                    s += c;
                }
                return s;
            }
        }


        /// <summary>
        /// Derived save overrides call this first and write nothing when it returns false.
        /// </summary>
        public virtual bool save()
        {
            if (global.bw == null)
                return false;
            return true;
        }

        public virtual void save_diagnostic() { }

        /// <summary>
        /// Derived classes add the size of each field their save writes.
        /// </summary>
        public virtual int data_length()
        {
            int l = 0;
            return l;
        }

        public virtual bool save_record()
        {
            if (global.bw == null)
                return false;

            // The length is computed before anything is written, so it can come ahead of the body
            // in the header.
            int l = data_length();

            int it = (int)gtype;
            global.bw.Write(it);
            // These time values are the globals that gps_receiver_time sets when it is decoded, so
            // each record carries the most recent receiver time seen before it.
            global.bw.Write(global.postproc_tow);
            global.bw.Write(global.postproc_wn);
            global.bw.Write(l);
            // save's result is not checked; true is returned once the header has been written.
            save();
            return true;
        }

        public virtual string sdiag()
        {
            return "";
        }
    }
}
