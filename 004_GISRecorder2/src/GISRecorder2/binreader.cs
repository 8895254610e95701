/*
 * Reads typed values from a binary file, either by streaming it through a FileStream (openbinary
 * or open) or by loading the whole file into a byte buffer and reading it from a MemoryStream
 * (openfullbinary, which passes control to openmemorystreamtoread). Every typed read goes through
 * the shared BinaryReader binr, so one open method must succeed before any Read call. Position,
 * seek and Length work on whichever of fs or ms is set. The list readers share one layout: an
 * Int32 count and then that many items, with coordinate lists also holding an Int32 ARGB colour
 * after a positive count. close releases the reader and memory stream and clears every stream
 * field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace GISRecorder2
{
    public class binreader
    {
        public string filename = null;
        
        /// <summary>
        /// Set only while reading straight from disk; getposition, setposition and Length check it
        /// before ms, so it must be null when a memory stream is in use.
        /// </summary>
        public FileStream fs = null;        
        private MemoryStream ms = null;
        private BinaryReader binr = null;
        private StreamReader sr = null;

        /// <summary>
        /// Starts at -1 and is never changed by any method here.
        /// </summary>
        private int readversion = -1;
        private long filelength = -1;

        private char[] dtseps = new char[8];
        /// <summary>
        /// Holds the whole file after openfullbinary and backs the MemoryStream that binr then
        /// reads.
        /// </summary>
        private byte[] buffer = null;

        public binreader(string name)
        {
            filename = name;
        }

        public binreader()
        {
            filename = "";
        }

        /// <summary>
        /// Streams from disk without buffering the file; returns false when the file is missing or
        /// cannot be opened, leaving fs, ms and binr null in the failure case.
        /// </summary>
        public bool openbinary()
        {
            if (!File.Exists(filename))
            {
                return false;
            }
            try
            {
                ms = null;
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                binr = new BinaryReader(fs);

                filelength = fs.Length;
            }
            catch (Exception err)
            {                
                ms = null;
                fs = null;
                binr = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Use this method to open and read the entire file.
        /// </summary>
        public bool openfullbinary()
        {
            if (!File.Exists(filename))
            {
                return false;
            }

            try
            {
                // The file stream is only used to fill the buffer and is closed straight after, so
                // later reads come from memory.
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                // Get the lenght of the file - this is useful!!!
                filelength = fs.Length;

                buffer = new byte[filelength];

                int bytes_read = fs.Read(buffer, 0, (int)filelength);
                fs.Close();

                // This local stream hides the field of the same name; the field is set inside
                // openmemorystreamtoread.
                MemoryStream ms = new MemoryStream(buffer);


                openmemorystreamtoread(ref ms);


            }
            catch (Exception err)
            {
                ms = null;
                fs = null;
                binr = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns 0 when nothing is open, whereas Length returns -1 in the same state.
        /// </summary>
        public long getposition()
        {
            if (fs != null)
                return fs.Position;
            else if (ms != null)
                return ms.Position;
            else return 0;

        }

        public bool setposition(long position)
        {
            try
            {
                // Seeking the stream under binr moves where the next binr read starts.
                if (fs != null)
                    fs.Seek(position, SeekOrigin.Begin);
                if (ms != null)
                {
                    ms.Position = position;
                }
            }
            catch (Exception err)
            {
                MessageBox.Show("Failure to set position to " + position.ToString() + ". Exception: " + err.Message);
                return false;
            }
            return true;
        }

        public bool openmemorystreamtoread(ref MemoryStream ms)
        {
            // Dropping the file reference makes getposition, setposition and Length use the memory
            // stream.
            fs = null;// In case the root file is open then close it

            // The caller's stream is kept rather than copied, and close() will close it.
            this.ms = ms;
            if (!ms.CanRead)
            {
                this.ms = null;
                MessageBox.Show("Sorry the current memory stream is not readable!");
                return false;
            }

            try
            {
                binr = new BinaryReader(ms);
                filelength = ms.Length;
            }
            catch (Exception err)
            {
                fs = null;
                ms = null;
                binr = null;
                MessageBox.Show("Sorry there appears to be a problem opening the memorystream for reading. Exception:- " + err.Message);
                return false;
            }
            return true;
        }

        public bool open()
        {
            return openbinary();
        }

        /// <summary>
        /// Safe to call more than once, since each stream is checked for null and every field is
        /// cleared afterwards.
        /// </summary>
        public void close()
        {
            if (binr != null)
                binr.Close();
            if (sr != null)
                sr.Close();
            if (ms != null)
                ms.Close();

            ms = null;
            fs = null;
            binr = null;
            sr = null;
        }

        /// <summary>
        /// Used by Readline to release everything when the text stream runs out.
        /// </summary>
        public void errorread()
        {
            close();
        }

        /// <summary>
        /// re-read the current file from position 0
        /// </summary>
        public bool rewind()
        {
            // Returns true whenever a reader exists, even when the stream cannot seek and the
            // position stays where it was.
            if (binr == null)
                return false;
            else
            {
                if (binr.BaseStream.CanSeek)
                {
                    binr.BaseStream.Seek(0, SeekOrigin.Begin);

                }
                return true;
            }

        }

        /// <summary>
        /// The array is replaced, and BinaryReader returns fewer than len bytes when the stream
        /// ends first.
        /// </summary>
        public void ReadBytes(ref byte[] bites, int len)
        {
            bites = binr.ReadBytes(len);

        }

        /// <summary>
        /// Skips blank lines and lines whose first non-space character is '*'. For example, the
        /// lines "", "* note" and "  12 " give "12". At end of stream it closes all streams and
        /// returns "".
        /// </summary>
        public string Readline()
        {
            string tmp;

            do
            {
                tmp = sr.ReadLine();
                if (tmp == null)
                {
                    errorread();
                    return "";
                }
                tmp = tmp.Trim();
                if (tmp.Length > 0 && tmp[0] == '*')
                    tmp = "";
            }
            while (tmp.Length == 0);
            return tmp;
        }

        /// <summary>
        /// Returns 0 when the next line fails the integer check, which also happens at end of text
        /// because Readline then gives "".
        /// </summary>
        private int TextReadInteger()
        {
            int iret = 0;
            string t;

            t = Readline();
            if (@global.isvalidint(t))
                iret = @global.getint(t);

            return iret;

        }

        public long Length
        {
            get
            {
                long len = 0;

                if (fs != null)
                    len = fs.Length;
                else if (ms != null)
                    len = ms.Length;
                else
                    len = -1;
                return len;
            }
        }


        public int ReadInteger()
        {
            return binr.ReadInt32();
        }

        public bool ReadBoolean()
        {
            return binr.ReadBoolean();
        }

        public byte ReadByte()
        {
            return binr.ReadByte();
        }

        public sbyte ReadSByte()
        {
            return binr.ReadSByte();
        }

        /// <summary>
        /// BinaryReader decodes with its encoding (UTF-8 by default), so one char may use more than
        /// one byte.
        /// </summary>
        public char ReadChar()
        {
            return binr.ReadChar();
        }


        /// <summary>
        /// Same read as ReadUInt32.
        /// </summary>
        public uint ReadDWORD()
        {

            return binr.ReadUInt32();
        }

        public ushort ReadWord()
        {
            return binr.ReadUInt16();
        }


        public double ReadDouble()
        {
            return binr.ReadDouble();
        }

        /// <summary>
        /// Reads a single sized float
        /// </summary>
        public float ReadFloat()
        {
            return binr.ReadSingle();
        }

        public Int64 ReadInt64()
        {
            return binr.ReadInt64();
        }

        public UInt32 ReadUInt32()
        {
            return binr.ReadUInt32();
        }

        public Int16 ReadInt16()
        {
            return binr.ReadInt16();
        }

        /// <summary>
        /// Reads a length-prefixed string as written by BinaryWriter.Write(string), with the length
        /// encoded in 7-bit groups.
        /// </summary>
        public string ReadString()
        {
            return binr.ReadString();
        }

        /// <summary>
        /// When list is null nothing is read, so the count and items stay in the stream and later
        /// reads begin at the count.
        /// </summary>
        public void ReadStringList(ref List<string> list)
        {
            if (list != null)
            {
                string str = "";

                list.Clear();
                // A count of zero or less leaves the list empty and reads only these four bytes.
                int len = ReadInteger();
                for (int i = 0; i < len; i++)
                {
                    str = ReadString();
                    list.Add(str);
                }
            }
        }

        public void ReadInt16List(ref List<Int16> list)
        {
            if (list != null)
            {
                list.Clear();
                int len = ReadInteger();
                for (int i = 0; i < len; i++)
                {
                    Int16 ival = ReadInt16();
                    list.Add(ival);
                }
            }
        }

        public void ReadSByteList(ref List<SByte> list)
        {
            if (list != null)
            {
                list.Clear();
                int len = ReadInteger();
                for (int i = 0; i < len; i++)
                {
                    sbyte val = ReadSByte();
                    list.Add(val);
                }
            }
        }

        public void ReadByteList(ref List<Byte> list)
        {
            if (list != null)
            {
                list.Clear();
                int len = ReadInteger();
                for (int i = 0; i < len; i++)
                {
                    byte val = ReadByte();
                    list.Add(val);
                }
            }
        }


        public void ReadIntList(ref List<int> list)
        {
            if (list != null)
            {
                list.Clear();
                int len = ReadInteger();
                for (int i = 0; i < len; i++)
                {
                    int ival = ReadInteger();
                    list.Add(ival);
                }
            }
        }

        public void ReadDoubleList(ref List<double> list)
        {
            if (list != null)
            {

                list.Clear();
                int len = ReadInteger();
                for (int i = 0; i < len; i++)
                {
                    double ival = ReadDouble();
                    list.Add(ival);
                }
            }
        }


        /// <summary>
        /// Each item is a 4-byte single widened to double; a count of 3 consumes 4 + 12 = 16 bytes.
        /// </summary>
        public void ReadFloatList(ref List<double> list)
        {
            if (list != null)
            {
                list.Clear();
                int len = ReadInteger();
                for (int i = 0; i < len; i++)
                {
                    float ival = ReadFloat();
                    list.Add((double)ival);
                }
            }
        }


        /// <summary>
        /// Unlike the scalar list readers, a null list is replaced with a new one, so the stream is
        /// always consumed.
        /// </summary>
        public void ReadCoordList(ref List<coord> list, ref Color Col)
        {
            Col = Color.Black;

            if (list == null)
                list = new List<coord>();

            list.Clear();
            // With a count of 0 no colour is read and Col stays black; a count of 2 consumes 4 + 4
            // + 2×24 = 56 bytes.
            int len = ReadInteger();
            if (len > 0)
            {
                int icol = ReadInteger();
                // The int is taken as ARGB with alpha in the high byte, so 0xFF0000FF gives opaque
                // blue.
                Col = Color.FromArgb(icol);
                for (int i = 0; i < len; i++)
                {
                    coord c = new coord();
                    c.x = ReadDouble();
                    c.y = ReadDouble();
                    c.z = ReadDouble();

                    list.Add(c);
                }
            }
        }

        public void ReadEarthCoordList(ref List<EarthCoordinate> list, ref Color Col)
        {
            Col = Color.Black;
            if (list == null)
                list = new List<EarthCoordinate>();
            list.Clear();
            Int32 len = ReadInteger();
            if (len > 0)
            {
                int icol = ReadInteger();
                Col = Color.FromArgb(icol);
                for (int i = 0; i < len; i++)
                {
                    EarthCoordinate c = new EarthCoordinate();
                    c.lat = ReadDouble();
                    c.lon = ReadDouble();
                    c.alt = ReadDouble();
                    list.Add(c);
                }
            }
        }


        /// <summary>
        /// Same layout as the Color overload but hands back the raw colour int, which is 0 for an
        /// empty list.
        /// </summary>
        public void ReadEarthCoordList(ref List<EarthCoordinate> list, ref Int32 icol)
        {

            icol = 0;
            if (list == null)
                list = new List<EarthCoordinate>();
            list.Clear();
            Int32 len = ReadInteger();
            if (len > 0)
            {
                icol = ReadInteger();
                for (int i = 0; i < len; i++)
                {
                    EarthCoordinate c = new EarthCoordinate();
                    c.lat = ReadDouble();
                    c.lon = ReadDouble();
                    c.alt = ReadDouble();
                    list.Add(c);
                }
            }
        }

        /// <summary>
        /// Same layout as ReadEarthCoordList, except that each point is three 4-byte singles (12
        /// bytes) widened to double.
        /// </summary>
        public void ReadEarthCoordList_as_Single_format(ref List<EarthCoordinate> list, ref Color Col)
        {


            Col = Color.Black;
            if (list == null)
                list = new List<EarthCoordinate>();
            list.Clear();
            Int32 len = ReadInteger();
            if (len > 0)
            {
                int icol = ReadInteger();
                Col = Color.FromArgb(icol);
                for (int i = 0; i < len; i++)
                {
                    EarthCoordinate c = new EarthCoordinate();
                    c.lat = ReadFloat();
                    c.lon = ReadFloat();
                    c.alt = ReadFloat();
                    list.Add(c);
                }
            }

        }

        /// <summary>
        /// Reads exactly the same bytes as the Int32-colour ReadEarthCoordList overload.
        /// </summary>
        public void ReadEarthCoordList_as_lines(ref List<EarthCoordinate> list, ref Int32 icol)
        {


            icol = 0;
            if (list == null)
                list = new List<EarthCoordinate>();
            list.Clear();
            int len = ReadInteger();
            if (len > 0)
            {
                icol = ReadInteger();

                for (int i = 0; i < len; i++)
                {
                    EarthCoordinate c = new EarthCoordinate();
                    c.lat = ReadDouble();
                    c.lon = ReadDouble();
                    c.alt = ReadDouble();
                    list.Add(c);
                }
            }
        }

        /// <summary>
        /// Each difference entry is three 4-byte singles, so a count of 5 consumes 4 + 4 + 60 = 68
        /// bytes.
        /// </summary>
        public void ReadEarthCoordDiffList(ref List<EarthCoordinateDifferences> list, ref Color Col)
        {
            Col = Color.Black;
            if (list == null)
                list = new List<EarthCoordinateDifferences>();
            list.Clear();
            Int32 len = ReadInteger();
            if (len > 0)
            {
                int icol = ReadInteger();
                Col = Color.FromArgb(icol);
                for (int i = 0; i < len; i++)
                {
                    EarthCoordinateDifferences c = new EarthCoordinateDifferences();
                    c.lat = ReadFloat();
                    c.lon = ReadFloat();
                    c.alt = ReadFloat();
                    list.Add(c);
                }
            }
        }

        /// <summary>
        /// Each point is three 8-byte integers (24 bytes), read in the order lat, lon, alt.
        /// </summary>
        public void ReadICoordList(ref List<IntegerEarthCoordinate> list, ref Color Col)
        {
            Col = Color.Black;
            if (list == null)
                list = new List<IntegerEarthCoordinate>();
            list.Clear();
            Int32 len = ReadInteger();
            if (len > 0)
            {
                int icol = ReadInteger();
                Col = Color.FromArgb(icol);
                for (int i = 0; i < len; i++)
                {
                    IntegerEarthCoordinate c = new IntegerEarthCoordinate();
                    c.lat = ReadInt64();
                    c.lon = ReadInt64();
                    c.alt = ReadInt64();
                    list.Add(c);
                }
            }
        }

        /// <summary>
        /// Each pair is two unsigned 32-bit values, 8 bytes per entry after the count and colour.
        /// </summary>
        public void ReadOffsetPairList(ref List<offset_pair> list, ref Color Col)
        {
            Col = Color.Black;
            if (list == null)
                list = new List<offset_pair>();
            list.Clear();
            int len = ReadInteger();
            if (len > 0)
            {
                int icol = ReadInteger();
                Col = Color.FromArgb(icol);

                for (int i = 0; i < len; i++)
                {
                    offset_pair ip = new offset_pair();
                    ip.dlat = ReadUInt32();
                    ip.dlon = ReadUInt32();
                    list.Add(ip);
                }
            }
        }
    }

}
