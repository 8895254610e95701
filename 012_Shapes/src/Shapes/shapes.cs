/*
 * Reads shapefile-style binary data. ShapeReader wraps a file or byte array in a BinaryReader and
 * decodes big- and little-endian integers, doubles, coordinates, boxes, the 100-byte main header,
 * record headers and poly record bodies. ShapeList drives it: it opens a reader from its stored
 * filename, caches the main header, reports the first record's shape type and releases the reader
 * with closestreams once that is read. ShapeList also grows a bounding box from the coordinates
 * fed to it. Failures to open or seek show a MessageBox instead of throwing.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

namespace Shapes
{
    public class shapes
    {
        /// <summary>
        /// Holds the state of one opened shape file: its path, the cached main header, a shape list
        /// and a bounding box. sr is non-null only while ReadShapeFile is running.
        /// </summary>
        public class ShapeList
        {
            /// <summary>
            /// Set by ReadShapeFile to whether the file could be opened, and left true after the
            /// reader is closed.
            /// </summary>
            public bool valid;
            public string filename = "";
            public string Shapename = "";
            public string pointname = "";
            public int pointindex = -1;
            public rboxrec bound = new rboxrec();
            public ArrayList shapelist = new ArrayList(100);
            private int avepos_count;
            private ShapeReader sr;
            public mainheaderrec mainheader;
            public int average_position_count
            {
                get
                {
                    return this.avepos_count;
                }
            }
            /// <summary>
            /// Returns false with SType untouched when the file can't be opened, after the
            /// ShapeReader constructor has shown the error. Otherwise it reads the main header and
            /// then the first record header, whose shape type picks SType. The Z codes 11, 13 and
            /// 15 map to the same names as 1, 3 and 5. Codes outside the switch, such as 8, leave
            /// SType as the caller passed it.
            /// </summary>
            public bool ReadShapeFile(string filename, ref string SType)
            {
                this.filename = filename;
                this.sr = new ShapeReader(filename);
                this.valid = (this.sr.r != null);
                if (!this.valid)
                {
                    this.sr = null;
                    return false;
                }
                this.shapelist.Clear();
                // On a valid header this leaves the stream at byte 100, where the first record
                // header begins.
                this.mainheader = this.sr.ReadMainHeader();
                recordheaderrec recordheaderrec = this.sr.ReadRecordHeader();
                switch (recordheaderrec.shapetype)
                {
                    case 0:
                        SType = "null";
                        break;
                    case 1:
                        SType = "Point";
                        break;
                    case 3:
                        SType = "Line";
                        break;
                    case 5:
                        SType = "Polygon";
                        break;
                    case 11:
                        SType = "Point";
                        break;
                    case 13:
                        SType = "Line";
                        break;
                    case 15:
                        SType = "Polygon";
                        break;
                }
                // Once this returns, sr is null. ReadShapeHeader opens its own reader from
                // filename.
                this.sr.closestreams();
                this.sr = null;
                return true;
            }
            public mainheaderrec ReadShapeHeader()
            {
                // Reuses the list's reader while ReadShapeFile is running; otherwise it opens a
                // new one from filename. A failed open has already shown a message and leaves FS
                // null.
                ShapeReader reader = this.sr ?? new ShapeReader(this.filename);
                // Without a file stream, the header cached by the last read is returned, which is
                // a default mainheaderrec if none was ever read.
                if (reader.FS == null)
                {
                    return this.mainheader;
                }
                reader.FS.Seek(0L, SeekOrigin.Begin);
                this.mainheader = reader.ReadMainHeader();
                // Rewinding again leaves a reader that stays open positioned at the file start
                // rather than at byte 100.
                reader.FS.Seek(0L, SeekOrigin.Begin);
                // Only a reader opened here is closed; the list's own reader stays open.
                if (reader != this.sr)
                {
                    reader.closestreams();
                }
                return this.mainheader;
            }
            public void initbound()
            {
                this.bound = new rboxrec();
            }
            /// <summary>
            /// Extending by both corners makes the bound cover the whole box.
            /// </summary>
            public void updateboundbyrect(rboxrec box)
            {
                this.updatebound(box.mincoord);
                this.updatebound(box.maxcoord);
            }
            /// <summary>
            /// Each axis is compared separately, so the x and y extremes can come from different
            /// points.
            /// </summary>
            public void updatebound(coord c)
            {
                if (c.x < this.bound.mincoord.x)
                {
                    this.bound.mincoord.x = c.x;
                }
                if (c.y < this.bound.mincoord.y)
                {
                    this.bound.mincoord.y = c.y;
                }
                if (c.x > this.bound.maxcoord.x)
                {
                    this.bound.maxcoord.x = c.x;
                }
                if (c.y > this.bound.maxcoord.y)
                {
                    this.bound.maxcoord.y = c.y;
                }
            }
            /// <summary>
            /// The comparisons are strict, so a bound with zero width or height, e.g. min (2,5) and
            /// max (2,9), is reported invalid.
            /// </summary>
            public bool IsBoundValid()
            {
                return this.bound.mincoord.x < this.bound.maxcoord.x && this.bound.mincoord.y < this.bound.maxcoord.y;
            }
        }
        private const int IOBuffSize = 60000;
        /// <summary>
        /// Shape type codes; ReadShapeFile switches on the same numbers.
        /// </summary>
        private const int tShapeNull = 0;
        private const int tShapePoint = 1;
        private const int tShapeArc = 3;
        private const int tShapePOlygon = 5;
        private const int tShapeMultiPoint = 8;
        private const int tShapePointz = 11;
        private const int tShapePolylineZ = 13;
        private const int tShapePolygonZ = 15;
        private const int tShapeMultiPointZ = 18;
        private const int tShapePointM = 21;
        private const int tShapePolyLineM = 23;
        private const int tShapePolyGonM = 25;
        private const int tShapeMultiPointM = 28;
        private const int tShapeMultiPatch = 31;
        private const int ExtractPoint = 1;
        private const int ExtractLine = 2;
        private const int docoords = 1;
        private const int dolines = 2;
        private const int dogroups = 3;
        private const int donothing = 0;
        /// <summary>
        /// Values for the order argument of the ShapeReader read methods. 0 uses the bytes as read,
        /// and any nonzero value reverses them before BitConverter decodes them.
        /// </summary>
        private const int LittleEndian = 0;
        private const int BigEndian = 1;
        private const int ShapeLabelOff = 1000000;
        private const int AttribLabelOff = 50000;
        /// <summary>
        /// Sequential decoder over one stream. Every read advances the BinaryReader, so callers
        /// must request fields in file order.
        /// </summary>
        public class ShapeReader
        {
            private string filename;
            private FileStream fs;
            private BinaryReader R;
            private MemoryStream M;
            /// <summary>
            /// Milliseconds spent reading the whole file in the buffering constructor, measured
            /// with Environment.TickCount.
            /// </summary>
            private int loadinterval;
            /// <summary>
            /// Counts ReadBytes calls between forced garbage collections.
            /// </summary>
            private int barrel;
            private long start;
            private long stop;
            public int recordstart;
            public int recordend;
            public string Name
            {
                get
                {
                    return this.filename;
                }
            }
            public FileStream FS
            {
                get
                {
                    return this.fs;
                }
            }
            /// <summary>
            /// Null when opening failed; ShapeList uses this to decide whether the file is valid.
            /// </summary>
            public BinaryReader r
            {
                get
                {
                    return this.R;
                }
            }
            private byte[] reversebytes2_b = new byte[2];
            private byte[] reversebytes4_b = new byte[4];
            private byte[] reversebytes8_b = new byte[8];
            private byte[] ReadInteger_buf = new byte[4];
            private byte[] ReadDWORD_buf = new byte[4];
            private byte[] ReadWord_buf = new byte[2];
            private byte[] ReadDouble_buf = new byte[8];
            private coord ReadCoordXY_c = new coord(0.0, 0.0, 0.0);
            private coord ReadCoordXYZ_c = new coord(0.0, 0.0, 0.0);
            private rboxrec ReadBox_b = new rboxrec();
            /// <summary>
            /// Reads from an in-memory buffer; FS and Name stay null for this reader.
            /// </summary>
            public ShapeReader(byte[] data)
            {
                this.M = new MemoryStream(data);
                this.R = new BinaryReader(this.M);
            }
            /// <summary>
            /// Any open failure is shown in a MessageBox and swallowed, leaving fs or R null, so
            /// callers must test r before reading.
            /// </summary>
            public ShapeReader(string name)
            {
                try
                {
                    this.filename = name;
                    this.fs = new FileStream(this.filename, FileMode.Open, FileAccess.Read);
                    this.R = new BinaryReader(this.fs);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("File Load exception: " + ex.Message);
                }
            }
            /// <summary>
            /// Loads the whole file into memory, closes the file and then serves reads from a
            /// MemoryStream, recording the load time in loadinterval. On failure it shows the
            /// message and returns early with R null.
            /// </summary>
            public ShapeReader(string name, bool putinwholefile)
            {
                this.filename = name;
                byte[] buffer = null;
                long num = 0L;
                try
                {
                    this.start = Environment.TickCount;
                    this.fs = new FileStream(this.filename, FileMode.Open, FileAccess.Read);
                    num = this.fs.Length;
                    buffer = new byte[num];
                    this.fs.Read(buffer, 0, (int)num);
                    this.stop = Environment.TickCount;
                    this.loadinterval = (int)(this.stop - this.start);
                    // After this, fs still refers to the closed stream.
                    this.fs.Close();
                    this.start = Environment.TickCount;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Concat(new object[]
                    {
                        "Loading up ShapeFile: ",
                        name,
                        " has resultedin the following exception: ",
                        ex.Message
                    }));
                    return;
                }
                this.M = new MemoryStream(buffer, 0, (int)num);
                this.R = new BinaryReader(this.M);
            }
            /// <summary>
            /// Replaces bites with the array that BinaryReader returns, which is shorter than len
            /// near the end of the stream. Every 1001st call forces a collection. If a read throws,
            /// it collects and retries once, and a second failure propagates.
            /// </summary>
            public void ReadBytes(ref byte[] bites, int len)
            {
                bool flag = false;
                this.barrel++;
                if (this.barrel > 1000)
                {
                    GC.Collect();
                    this.barrel = 0;
                }
                try
                {
                    bites = this.r.ReadBytes(len);
                }
                catch
                {
                    GC.Collect();
                    flag = true;
                }
                if (flag)
                {
                    bites = this.r.ReadBytes(len);
                }
            }
            /// <summary>
            /// Reverses a 2-byte value in place through the scratch array, switching its byte
            /// order.
            /// </summary>
            private void reversebytes2(ref byte[] bout)
            {
                int i;
                for (i = 0; i < 2; i++)
                {
                    this.reversebytes2_b[2 - i - 1] = bout[i];
                }
                for (i = 0; i < 2; i++)
                {
                    bout[i] = this.reversebytes2_b[i];
                }
            }
            private void reversebytes4(ref byte[] bout)
            {
                try
                {
                    int i;
                    for (i = 0; i < 4; i++)
                    {
                        this.reversebytes4_b[4 - i - 1] = bout[i];
                    }
                    for (i = 0; i < 4; i++)
                    {
                        bout[i] = this.reversebytes4_b[i];
                    }
                }
                catch
                {
                }
            }
            private void reversebytes8(ref byte[] bout)
            {
                int i;
                for (i = 0; i < 8; i++)
                {
                    this.reversebytes8_b[8 - i - 1] = bout[i];
                }
                for (i = 0; i < 8; i++)
                {
                    bout[i] = this.reversebytes8_b[i];
                }
            }
            /// <summary>
            /// Reverses the first count bytes of bout, allocating a new scratch array on each call.
            /// </summary>
            private void reversebytes(ref byte[] bout, int count)
            {
                byte[] array = new byte[count];
                int i;
                for (i = 0; i < count; i++)
                {
                    array[count - i - 1] = bout[i];
                }
                for (i = 0; i < count; i++)
                {
                    bout[i] = array[i];
                }
            }
            /// <summary>
            /// On a little-endian host, order 1 reads bytes 00 00 00 32 as 50, while order 0 reads
            /// the same bytes as 838860800.
            /// </summary>
            public int ReadInteger(int order)
            {
                this.ReadBytes(ref this.ReadInteger_buf, 4);
                if (order != 0)
                {
                    this.reversebytes4(ref this.ReadInteger_buf);
                }
                return BitConverter.ToInt32(this.ReadInteger_buf, 0);
            }
            public uint ReadDWORD(int order)
            {
                this.ReadBytes(ref this.ReadDWORD_buf, 4);
                if (order != 0)
                {
                    this.reversebytes4(ref this.ReadDWORD_buf);
                }
                return BitConverter.ToUInt32(this.ReadDWORD_buf, 0);
            }
            public ushort ReadWord(int order)
            {
                this.ReadBytes(ref this.ReadWord_buf, 2);
                if (order != 0)
                {
                    this.reversebytes2(ref this.ReadWord_buf);
                }
                return BitConverter.ToUInt16(this.ReadWord_buf, 0);
            }
            public double ReadDouble(int order)
            {
                this.ReadBytes(ref this.ReadDouble_buf, 8);
                if (order != 0)
                {
                    this.reversebytes8(ref this.ReadDouble_buf);
                }
                return BitConverter.ToDouble(this.ReadDouble_buf, 0);
            }
            /// <summary>
            /// Building a new coord on each call keeps values returned earlier, such as points
            /// stored in Pointcol, from being changed by the next read. Both doubles are
            /// little-endian.
            /// </summary>
            public coord ReadCoordXY()
            {
                this.ReadCoordXY_c = new coord(0.0, 0.0, 0.0);
                this.ReadCoordXY_c.x = this.ReadDouble(0);
                this.ReadCoordXY_c.y = this.ReadDouble(0);
                return this.ReadCoordXY_c;
            }
            /// <summary>
            /// Like ReadCoordXY, with a third double for z, so 24 bytes in all.
            /// </summary>
            public coord ReadCoordXYZ()
            {
                this.ReadCoordXYZ_c = new coord(0.0, 0.0, 0.0);
                this.ReadCoordXYZ_c.x = this.ReadDouble(0);
                this.ReadCoordXYZ_c.y = this.ReadDouble(0);
                this.ReadCoordXYZ_c.z = this.ReadDouble(0);
                return this.ReadCoordXYZ_c;
            }
            /// <summary>
            /// Reads four little-endian doubles, 32 bytes, into a new box.
            /// </summary>
            public rboxrec ReadBox()
            {
                this.ReadBox_b = new rboxrec();
                this.ReadBox_b.left = this.ReadDouble(0);
                this.ReadBox_b.bottom = this.ReadDouble(0);
                this.ReadBox_b.right = this.ReadDouble(0);
                this.ReadBox_b.top = this.ReadDouble(0);
                return this.ReadBox_b;
            }
            /// <summary>
            /// Decodes the 100-byte file header. Its first 28 bytes are big-endian: the file code,
            /// five unused ints and the file length. Then come the little-endian version and shape
            /// type (8 bytes), a 32-byte box, and 32 more bytes that are read and dropped. If the
            /// file code isn't 9994, it stops after 4 bytes with errorcode 1 and isok false,
            /// keeping the defaults set above.
            /// </summary>
            public mainheaderrec ReadMainHeader()
            {
                int num = 0;
                mainheaderrec result = default(mainheaderrec);
                result.bound = new rboxrec();
                result.filelength = 0;
                result.version = 1000;
                result.shapetype = 0;
                int[] unused = new int[5];
                result.unused1 = unused;
                result.isok = false;
                result.errorcode = 0;
                result.filecode = this.ReadInteger(1);
                if (result.filecode != 9994)
                {
                    result.errorcode = 1;
                    return result;
                }
                for (num = 0; num <= 4; num++)
                {
                    result.unused1[num] = this.ReadInteger(1);
                }
                result.filelength = this.ReadInteger(1);
                result.version = this.ReadInteger(0);
                result.shapetype = this.ReadInteger(0);
                result.bound.left = this.ReadDouble(0);
                result.bound.bottom = this.ReadDouble(0);
                result.bound.right = this.ReadDouble(0);
                result.bound.top = this.ReadDouble(0);
                // These four doubles are read only to advance the stream to the end of the header.
                this.ReadDouble(0);
                this.ReadDouble(0);
                this.ReadDouble(0);
                this.ReadDouble(0);
                result.isok = true;
                return result;
            }
            /// <summary>
            /// Reads the 8-byte big-endian record number and length, then the little-endian shape
            /// type when the record has one.
            /// </summary>
            public recordheaderrec ReadRecordHeader()
            {
                recordheaderrec result = default(recordheaderrec);
                result.recordstart = this.r.BaseStream.Position;
                result.lable = this.ReadInteger(1);
                result.length = this.ReadInteger(1);
                // The stored length counts 16-bit words, and doubling it gives bytes. For example,
                // a record at offset 100 with length 10 has 20 content bytes, so recordend = 100 +
                // 20 + 8 = 128, where 8 is this header.
                result.length <<= 1;
                result.recordend = result.recordstart + result.length + 8L;
                result.shapetype = 0;
                // Content shorter than 12 bytes is treated as having no shape type, which stays 0.
                if (result.length >= 12)
                {
                    result.shapetype = this.ReadInteger(0);
                }
                return result;
            }
            /// <summary>
            /// Seeks to the absolute record end from ReadRecordHeader, so the next header is
            /// reached however much of the body was consumed. A seek failure is shown and reported
            /// as false.
            /// </summary>
            public bool SkipRestOfRecord(recordheaderrec rhead)
            {
                try
                {
                    this.r.BaseStream.Seek(rhead.recordend, SeekOrigin.Begin);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Concat(new string[]
                    {
                        "Seek error recordend: ",
                        rhead.recordend.ToString(),
                        " Length: ",
                        rhead.length.ToString(),
                        " Exception: ",
                        ex.Message
                    }));
                    return false;
                }
                return true;
            }
            /// <summary>
            /// Meant to follow ReadRecordHeader, which has already consumed the shape type. Reads
            /// the record box, the part and point counts, then that many little-endian part start
            /// indices and XY points. Both lists are cleared first so they hold only this record,
            /// and counts of zero or less add nothing.
            /// </summary>
            public bool ReadPolyBaseRecord(ref rboxrec bound, ref ArrayList Partcol, ref ArrayList Pointcol)
            {
                bound = this.ReadBox();
                int num = this.ReadInteger(0);
                int num2 = this.ReadInteger(0);
                Pointcol.Clear();
                Partcol.Clear();
                for (int i = 0; i < num; i++)
                {
                    int value = this.ReadInteger(0);
                    Partcol.Add(value);
                }
                for (int i = 0; i < num2; i++)
                {
                    coord value2 = this.ReadCoordXY();
                    Pointcol.Add(value2);
                }
                return true;
            }
            /// <summary>
            /// Nulling the fields after closing makes repeated calls do nothing and makes r report
            /// null afterwards. Closing the BinaryReader also closes its stream, so the later Close
            /// calls on that stream do no harm.
            /// </summary>
            public void closestreams()
            {
                if (this.R != null)
                {
                    this.R.Close();
                }
                if (this.M != null)
                {
                    this.M.Close();
                }
                if (this.fs != null)
                {
                    this.fs.Close();
                }
                this.M = null;
                this.R = null;
                this.fs = null;
            }
        }
        /// <summary>
        /// Pairs an offset with a length; the only constructor replaces the -1 default.
        /// </summary>
        public class ShapeIndexObject
        {
            public int length;
            public int offset = -1;
            public ShapeIndexObject(int offset, int length)
            {
                this.length = length;
                this.offset = offset;
            }
        }
        public enum ringstatus
        {
            undefined,
            ring1outer,
            ring2outer,
            ringsoverlap,
            ringsdisjoint
        }
    }
}
