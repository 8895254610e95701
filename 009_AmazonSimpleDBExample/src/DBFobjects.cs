/*
 * Reads and writes .DBF table files and moves their contents to and from System.Data DataTables.
 * On the read side, DBFreader opens a file or memory stream, and DBFheader.fill parses the 32-byte
 * header and then the 32-byte field descriptors up to a 0x0D byte. DBFrecordlist.fill then turns
 * each record into a list of strings through DBFrecordobject and DBFfieldobject, and
 * ConvertToTable builds typed columns and copies the strings in. Each column keeps its descriptor
 * as text in the extended property "fieldattribs". On the write side, DBFwriter rebuilds the
 * header from those properties, turns rows into string lists, and writes fixed-width space-padded
 * records ending with a 0x1A byte. The header must be written before the records, because writing
 * it fills the descriptor list that the record writer walks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Data;

namespace AmazonSimpleDBExample
{

    /// <summary>
    /// One 32-byte field descriptor: fill reads it from a stream, save writes it back, and
    /// ToString/FromString carry it as text through a DataColumn extended property between reading
    /// and writing. The int members each hold one on-disk byte.
    /// </summary>
    public class DBFfieldattribs
    {
        public string name = "";                         // 11 bytes (actually 10 followed by 00)
        public char type;                                // 1 byte
        public byte[] reserved1 = new byte[4];           // 4 bytes    Zeroes
        /// <summary>
        /// save casts this to a byte, so only values 0 to 255 survive a write.
        /// </summary>
        public int fieldlength;                          // 1 byte     Max is 255
        public int decimalcount;                         // 1 byte     
        public byte[] reserved2 = new byte[2];           // 2 bytes    Zeros
        public int WorkAreaId;                           // 1 byte
        public byte[] reserved3 = new byte[2];           // 2 bytes    Zeros
        public int setfields;                            // 1 byte    default is 0 
        public byte[] reserved4 = new byte[7];           // 7 bytes    Zeros;
        public int indexfieldflag;                       // 1 byte   default to 0;

        public DBFfieldattribs()
        {

        }
        /// <summary>
        /// Returns false without reading anything when fewer than 32 bytes remain; otherwise it
        /// consumes exactly 32 bytes (11+1+4+1+1+2+1+2+1+7+1) and returns true.
        /// </summary>
        public bool fill(ref BinaryReader br) // 32 bytes
        {
            // With a 100-byte stream, position 68 leaves exactly 32 bytes and passes, while
            // position 69 gives 69 > 68 and returns false.
            if (br.BaseStream.Position > br.BaseStream.Length - 32)
                return false;

            name = "";
            byte[] nbuffer = br.ReadBytes(11);

            byte numused = 0;
            byte current;
            // Collects name characters until the first zero byte. Each byte is cast straight to
            // char, so the name bytes "ID" followed by a zero give "ID", and bytes above 127
            // become the matching U+0080 to U+00FF characters.
            do
            {
                current = nbuffer[numused];
                if (current != 0)
                {
                    char c = (char)current;
                    name += c;
                }
                numused++;
            } while (numused < 12 && current != 0);
            
            // The remaining 21 bytes are read in their on-disk order, and each one-byte value is
            // widened to int.
            type = (char)br.ReadByte();
            reserved1 = br.ReadBytes(4);
            fieldlength = br.ReadByte();
            decimalcount = br.ReadByte();
            reserved2 = br.ReadBytes(2);
            WorkAreaId = br.ReadByte();
            reserved3 = br.ReadBytes(2);
            setfields = br.ReadByte();
            reserved4 = br.ReadBytes(7);
            indexfieldflag = br.ReadByte();

            return true;
        }

        /// <summary>
        /// Writes exactly 32 bytes and returns "" on success or the exception message on failure.
        /// The name is space-padded to 11 characters, cut to 11, and byte 10 forced to zero, so
        /// "ID" is written as "ID", eight spaces, then 0. fill stops only at a zero byte, so a name
        /// saved this way reads back with those trailing spaces.
        /// </summary>
        public string save(ref BinaryWriter bw)
        {
            try
            {
                string namestr = name;
                if (namestr.Length < 11)
                    namestr = namestr.PadRight(11, ' ');  // right pad with spaces

                namestr = namestr.Substring(0, 11);
                char[] cc = namestr.ToCharArray();
                cc[10] = (char)0;
                byte[] wbytes = new byte[11];

                // Each character is cast to a byte, which keeps only its low 8 bits.
                for (int i = 0; i < wbytes.Length; i++)
                    wbytes[i] = (byte)cc[i];

                bw.Write(wbytes);

                byte b = (byte)type;
                bw.Write(b);

                // The reserved arrays are written exactly as held, so their lengths (4, 2, 2 and 7
                // from the initializers or from fill) are what keep the descriptor at 32 bytes.
                bw.Write(reserved1);
                b = (byte)fieldlength;
                bw.Write(b);

                b = (byte)decimalcount;
                bw.Write(b);

                bw.Write(reserved2);
                b = (byte)WorkAreaId;
                bw.Write(b);

                bw.Write(reserved3);
                b = (byte)setfields;
                bw.Write(b);

                bw.Write(reserved4);
                b = (byte)indexfieldflag;
                bw.Write(b);
                
            }
            catch (Exception excp)
            {
                return excp.Message;
            }

            return "";
        }

        /// <summary>
        /// Sets the name and picks a type letter and width from the column's CLR type. A DataType
        /// not in the switch leaves type, fieldlength and decimalcount at their current values,
        /// which on a new object are '\0', 0 and 0. Only Decimal and Double set decimalcount.
        /// </summary>
        public void SetFromTable(DataTable dt, DataColumn dc)
        {
            name = dc.ColumnName;

            switch(dc.DataType.FullName)
            {

                // Strings get the widest width a one-byte length can hold.
                case "System.String": 
                    fieldlength = 255;
                    type = (char)'C';
                    break;

                case "System.Decimal": 
                    decimalcount = 8;
                    fieldlength = 26;
                    type = (char)'N';
                    break;

                case "System.Double": 
                    decimalcount = 4;
                    fieldlength = 26;
                    type = (char)'N';
                    break;

                case "System.Int32": 
                    fieldlength = 11;
                    type = (char)'N';
                    break;

                case "System.DateTime":
                    fieldlength = 15;
                    type = (char)'D';
                    break;

                case "System.Boolean":  // not yet checked
                    fieldlength = 1;
                    type = (char)'L';
                    break;

            }
        }
        
        /// <summary>
        /// Builds one line of eleven semicolon-separated entries in descriptor order. The shared
        /// convert.separator is set to '|' before the byte-array entries, and FromString does the
        /// same before reading them back. A name containing ';' would shift every later entry when
        /// parsed.
        /// </summary>
        public override string ToString()
        {
            string s = name + ";";   // formatted like a csv
            convert.separator = '|';
            s += convert.ToString(type) + ";";
            s += convert.ToString(reserved1) + ";";
            s += convert.ToString(fieldlength) + ";";
            s += convert.ToString(decimalcount) + ";";
            s += convert.ToString(reserved2) + ";";
            s += convert.ToString(WorkAreaId) + ";";
            s += convert.ToString(reserved3) + ";";
            s += convert.ToString(setfields) + ";";
            s += convert.ToString(reserved4) + ";";
            s += convert.ToString(indexfieldflag);

            return s;
        }

        /// <summary>
        /// Parses the text made by ToString. If there are fewer than 11 entries, it returns false
        /// and changes nothing. DBFheader.save calls this with "" when a column has no
        /// "fieldattribs" property; Split then gives one entry, so the descriptor keeps its
        /// defaults: empty name, type '\0', length 0.
        /// </summary>
        public bool FromString(string s)
        {
            string[] words = s.Split(';');
            if (words.Length < 11)  
                return false;

            name = words[0];
            // The type entry is converted before the separator is set; the separator only has to
            // be in place for the byte-array entries that follow.
            type = convert.ToChar(words[1]);
            convert.separator = '|';
            reserved1 = convert.ToBytes(words[2]);
            fieldlength = convert.ToInt(words[3]);
            decimalcount = convert.ToInt(words[4]);
            reserved2 = convert.ToBytes(words[5]);
            WorkAreaId = convert.ToInt(words[6]);
            reserved3 = convert.ToBytes(words[7]);
            setfields = convert.ToInt(words[8]);
            reserved4 = convert.ToBytes(words[9]);
            indexfieldflag = convert.ToInt(words[10]);

            return true;
        }
    }

    /// <summary>
    /// Decodes one field's bytes into a string according to the descriptor's type letter.
    /// </summary>
    public class DBFfieldobject
    {
        private string svalue = "";
        
        public DBFfieldobject()
        {

        }

        /// <summary>
        /// Reads one field starting at the current position and returns its text. Types that read
        /// nothing, or whose width is too small for their binary form, return svalue as it was
        /// before the call; DBFrecordobject.fill uses a new object per field, so that is "".
        /// </summary>
        public string fill(ref BinaryReader br, DBFfieldattribs fa)
        {
            byte[] barray = new byte[0];
            long fieldstart = br.BaseStream.Position;
            switch (fa.type)
            {
                case 'C':
                case 'D':
                case 'F':
                case 'N':
                case 'M':
                case 'B':      // float for 10 bytes
                case 'G':      // general
                case 'P':      // Picture
                    // Text-like types are decoded as UTF-8 and trimmed, so a blank-padded "ABC
                    // " becomes "ABC".
                    byte[] wbytes = br.ReadBytes(fa.fieldlength);
                    svalue = Convert_from_UTF8_to_a_String(wbytes);
                    svalue = svalue.Trim();
                    break;

                case 'L':  // boolean
                    // The logical value is read as characters. Anything other than Y/y/T/t or
                    // N/n/F/f, including a blank, gives "", which leaves the value unset.
                    char[] bytes = br.ReadChars(fa.fieldlength);
                    // ReadChars counts characters in the reader's encoding, not bytes, and only a
                    // one-character field can equal any of the compared strings; the position
                    // reset after the switch realigns the stream either way.
                    string s = new string(bytes);
                    svalue = ""; 
                    if (s == "Y" || s == "y" || s == "T" || s == "t")
                        svalue = "True";
                    else if (s == "N" || s == "n" || s == "F" || s == "f")
                        svalue = "False";
                    break;

                case 'I':  // 4 byte long value
                    // Takes an int32 from the first 4 bytes in the machine's byte order. A width
                    // under 4 reads nothing and leaves the value unset.
                    if (fa.fieldlength >= 4)
                    {
                        barray = br.ReadBytes(fa.fieldlength);
                        int i = BitConverter.ToInt32(barray, 0);
                        svalue = i.ToString();
                    }
                    break;

                // Nothing is read for this type; the stream is moved past its bytes after the
                // switch.
                case 'T': // always zero since these are generated automatically
                    break;

                case '@': // Timestamp
                case 'V': // Varchar
                    // Each byte becomes one char with no trimming, so padding bytes, zeros
                    // included, stay in the value.
                    barray = br.ReadBytes(fa.fieldlength);
                    svalue = "";
                    for (int j = 0; j < barray.Length; j++)
                        svalue += (char)barray[j];
                    break;

                case 'O': // double 8 bytes
                    // Takes a double from the first 8 bytes; d.ToString() formats it with the
                    // current culture.
                    if (fa.fieldlength >= 8)
                    {
                        barray = br.ReadBytes(fa.fieldlength);
                        double d = BitConverter.ToDouble(barray, 0);
                        svalue = d.ToString();
                    }
                    break;

                case '+': // Autoincrement (same as Integer)
                    if(fa.fieldlength >= 4)
                    {
                        barray = br.ReadBytes(fa.fieldlength);
                        int i = BitConverter.ToInt32(barray, 0);
                        svalue = i.ToString();
                    }
                    break;

                // These letters, and any letter not listed, read nothing and leave the value
                // unset.
                case 'A': break;
                case 'E': break;
                case 'H': break;
                case 'J': break;
                case 'K': break;
                case 'Q': break;
                case 'R': break;
                case 'S': break;
                case 'U': break;
                case 'W': break;
                case 'X': break;
                case 'Y': break;
            }
            // Always moves to the field's start plus its declared width, whatever the case above
            // consumed. A 'T' field of width 8 reads nothing but still advances 8 bytes, and the
            // next field starts in the right place.
            br.BaseStream.Position = fieldstart + fa.fieldlength;
            return svalue;
        }
        
        /// <summary>
        /// Decodes the whole array; Encoding.UTF8 replaces invalid byte sequences with U+FFFD
        /// instead of throwing.
        /// </summary>
        public string Convert_from_UTF8_to_a_String(byte[] unicodeBytes)
        {
            System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
            return utf8.GetString(unicodeBytes, 0, unicodeBytes.Length);
        }
    }

    /// <summary>
    /// One record as a list of strings. In non-raw reads the first entry is a deleted marker; from
    /// DBFwriter.ConvertFromDataTable there is one entry per column and no marker.
    /// </summary>
    public class DBFrecordobject
    {
        // formatteed exactly like the attribs (so, it may contain many extra fields)
        public List<string> fieldvaluelist = new List<string>();
        /// <summary>
        /// fill never sets this. DBFwriter.WriteRecords reads it to choose the flag byte, and the
        /// default false writes a space.
        /// </summary>
        public bool deleted;

        public DBFrecordobject()
        {

        }
            
        /// <summary>
        /// Reads the flag byte first. 0x1A means end of data and returns filleof with an empty
        /// list. Otherwise, unless inrawmode, it adds " " for 0x20 or "*" for any other byte, then
        /// one string per descriptor. With 3 fields in non-raw mode, the list ends up with 4
        /// entries.
        /// </summary>
        public DBFfillcode fill(ref BinaryReader br, DBFheader dbfhead, bool inrawmode)
        {
            try
            {
                // The list is emptied first, so a reused object never mixes values from two
                // records.
                fieldvaluelist.Clear();

                byte b = br.ReadByte();
                if (b == 0x1a)
                    return DBFfillcode.filleof;

                int cols = dbfhead.fieldattribs.Count;

                if (!inrawmode)
                {
                    // add a deleted flag column since there is no way to set a deleted record with normal .DBF without deleting it!
                    string x = (b == 0x20 ? " " : "*");
                    fieldvaluelist.Add(x);
                }

                for (int i = 0; i < cols; i++)
                {
                    // add the data in
                    DBFfieldattribs attrib = dbfhead.fieldattribs[i];
                    DBFfieldobject fo = new DBFfieldobject();
                    string st = fo.fill(ref br, attrib);
                    fieldvaluelist.Add(st);
                }
            }
            catch (Exception excp)
            {
                // Any exception, such as reading past the end of the stream, ends this record with
                // fillerror after the message box.
                MessageBox.Show("There is a problem reading the DBF file header. Exception: " + excp.Message);
                return DBFfillcode.fillerror;
            }
            return DBFfillcode.fillok;
        }

        public void Add(string s)
        {
            fieldvaluelist.Add(s);
        }

        public void Clear()
        {
            fieldvaluelist.Clear();
        }

    }

    /// <summary>
    /// Holds all records read from one file, or all rows to be written.
    /// </summary>
    public class DBFrecordlist
    {
        public List<DBFrecordobject> recordlist = new List<DBFrecordobject>();

        public DBFrecordlist()
        {

        }

        /// <summary>
        /// Seeks to the first record and reads up to dbfhead.records records. Any code other than
        /// fillok stops the loop and is returned, and the records read so far are kept. A 0x1A flag
        /// after 2 of 5 records gives filleof with 2 records. Reading the full count also gives
        /// filleof, which the callers treat as success.
        /// </summary>
        public DBFfillcode fill(ref BinaryReader br, DBFheader dbfhead, bool inrawmode)
        {
            recordlist.Clear();
            // Seeking by the header's own length skips any extra bytes between the descriptor
            // terminator and the first record.
            br.BaseStream.Position = dbfhead.headerlength;  // just to make sure
            
            for (int i = 0; i < dbfhead.records; i++)
            {
                DBFrecordobject ro = new DBFrecordobject();
                DBFfillcode fcode = ro.fill(ref br, dbfhead, inrawmode);
                if (fcode != DBFfillcode.fillok)
                    return fcode;
                    
                recordlist.Add(ro);
            }
            
            return DBFfillcode.filleof;
        }

        public void Add(DBFrecordobject ro)
        {
            recordlist.Add(ro);
        }

        public void Clear()
        {
            recordlist.Clear();
        }


    }
    
    /// <summary>
    /// The 32-byte file header plus its field descriptors. fill parses them when reading. save
    /// writes them for a DataTable and remembers, in hlenstartpos and rlenstartpos, where the two
    /// length fields sit so it can patch them once the descriptors are written.
    /// </summary>
    public class DBFheader
    {

        public int version;                // 1 byte
        public int year, month, day;    // 3 bytes
        public uint records;             // 4 bytes
        public int headerlength;        // 2 bytes
        public int recordlength;        // 2 bytes
        public byte[] reserved1 = new byte[2]; // 2 byte zeros
        public int incompletetransaction;  // 1 byte
        public int encryptionflag;         // 1 byte
        public int freerecordthread;       // 4 bytes
        public byte[] resevedformultuser = new byte[8]; // 8 bytes
        public int mdxflag;                // 1 byte
        public int languagedriver;         // 1 byte
        public byte[] reserved2 = new byte[2]; // 2 byte zeros
        public List<DBFfieldattribs> fieldattribs = new List<DBFfieldattribs>();

        public int fieldsavailable;
        private long hlenstartpos;
        private long rlenstartpos;
        
        public DBFheader()
        {

        }

        public bool fill(ref BinaryReader br)
        {
            if (br.BaseStream.Position > br.BaseStream.Length - 32)
                return false;

            version = br.ReadByte();

            // The stored byte is years since 1900; save subtracts 1900 before writing.
            year = br.ReadByte() + 1900;
            month = br.ReadByte();
            day = br.ReadByte();
            // BinaryReader always reads multi-byte values little-endian.
            records = br.ReadUInt32();
            headerlength = br.ReadUInt16();
            recordlength = br.ReadUInt16();
            reserved1 = br.ReadBytes(2);
            incompletetransaction = br.ReadByte();
            encryptionflag = br.ReadByte();
            freerecordthread = br.ReadInt32();

            resevedformultuser = br.ReadBytes(8);
            mdxflag = br.ReadByte();
            languagedriver = br.ReadByte();
            reserved2 = br.ReadBytes(2);

            byte headeroffset = 32;
            const byte attribEndFlag = 0x0d;
            
            // Estimates the descriptor count from the header length. For headerlength 97: (97 −
            // 32) / 32 = 2, since 32 header bytes, two 32-byte descriptors and one terminator byte
            // make 97. A header length of 63 or less gives 0 and returns false.
            fieldsavailable = (headerlength - headeroffset) / 32;
            if (fieldsavailable <= 0)
                return false;

            for (int i = 0; i < fieldsavailable; i++)
            {
                try
                {
                    DBFfieldattribs fa = new DBFfieldattribs();
                    fa.fill(ref br);
                    fieldattribs.Add(fa);
                }
                catch (Exception excp)
                {
                    MessageBox.Show("There is a problem reading the DBF file header. Exception: " + excp.Message);
                    return false;
                }
                // Stops early when the next byte is the 0x0D terminator and consumes it; otherwise
                // the loop ends after fieldsavailable descriptors.
                if (attribEndFlag == br.PeekChar())  // then parse has been effective and the reader is done!
                {
                    br.ReadByte();  // consume it, so we are past the 13 now!
                    break;
                }
            }
            
            // A file that ends at or before the header length has no record bytes. headerlength 97
            // in a 97-byte file returns false.
            if (headerlength >= br.BaseStream.Length)
                return false;

            // Puts the stream at the first record even when the descriptors ended earlier than
            // headerlength.
            br.BaseStream.Position = headerlength;  // force it!  useful if there is an extended section to the header!

            return true;
        }

        /// <summary>
        /// Returns the value whose key matches thiskey exactly, cast to string. It returns "" when
        /// there is no match, no collection, or when anything throws, including a non-string value
        /// failing the cast.
        /// </summary>
        public static string FindProperty(DataColumn dc, string thiskey)
        {
            try
            {
                PropertyCollection pc = dc.ExtendedProperties;
                string value = "";
                if (pc != null)
                {
                    foreach (string s in pc.Keys)
                    {
                        if (s == thiskey)
                        {
                            value = (string)pc[s];
                            break;
                        }
                    }
                }
                return value;
            }
            catch 
            {
                return "";
            }
        }
        
        /// <summary>
        /// Writes the header and descriptors for dt and returns "" or an error message. Version 3,
        /// today's date and the row count are set first. The two length fields are written with the
        /// current member values, which are 0 on a new object, then patched after the descriptors.
        /// attriblist is rebuilt from the columns, and DBFwriter.WriteRecords uses it afterwards.
        /// </summary>
        public string save(ref BinaryWriter bw, DataTable dt, ref List<DBFfieldattribs> attriblist)
        {
            // converts from datatble to the dbf header
            if (dt == null)
                return "ERROR Unable to create a datatable";

            version = 3;
            year = DateTime.Now.Year;
            month = DateTime.Now.Month;
            day = DateTime.Now.Day;

            records = (uint)dt.Rows.Count;

            try
            {
                byte b = (byte)version;
                bw.Write(b);

                int t;

                if (version == 3)
                    t = (year - 1900);
                else
                    t = (year - 1900);
                // Only year − 1900 is stored, in a single byte.
                b = (byte)t;
                bw.Write(b);

                b = (byte)month;
                bw.Write(b);

                b = (byte)day;
                bw.Write(b);

                bw.Write(records);

                // The position of the header-length field is remembered for the patch below.
                hlenstartpos = bw.BaseStream.Position;

                UInt16 hlen = (UInt16)headerlength;
                bw.Write(hlen);

                // The position of the record-length field is remembered the same way.
                rlenstartpos = bw.BaseStream.Position;

                UInt16 rlen = (UInt16)recordlength;
                bw.Write(rlen);

                bw.Write(reserved1);
                bw.Write((byte)incompletetransaction);
                bw.Write((byte)encryptionflag);
                bw.Write(freerecordthread);
                bw.Write(resevedformultuser);
                bw.Write((byte)mdxflag);
                bw.Write((byte)languagedriver);
                bw.Write(reserved2);

                // From here rlen sums the record length: 1 for the deleted-flag byte plus each
                // field width. Fields of 10 and 8 give 19.
                rlen = 1;

                // attributes - variable length 32 bytes each!
                attriblist.Clear();
                DataColumnCollection cc = dt.Columns;
                foreach (DataColumn dc in cc)
                {
                    DBFfieldattribs dbfa = new DBFfieldattribs();
                    string s = FindProperty(dc, "fieldattribs");
                    // The return value is not checked. A column without a usable "fieldattribs"
                    // text keeps the defaults, so a 32-byte descriptor with an empty name, type 0
                    // and width 0 is still written.
                    dbfa.FromString(s);  // get the pregenerated one's from the reader
                    dbfa.save(ref bw);
                    attriblist.Add(dbfa);
                    // Each width is added to the record length as a UInt16.
                    rlen += (UInt16)dbfa.fieldlength;
                }

                // This 0x0D byte is the terminator that DBFheader.fill peeks for.
                b = 13;  // end of attret marker!
                bw.Write(b);

                long endpos = bw.BaseStream.Position;

                // The header length is the absolute stream position after the terminator. That is
                // right because DBFwriter writes into a freshly created file starting at 0: 3
                // columns give 32 + 3×32 + 1 = 129.
                hlen = (UInt16)(endpos);

                // Overwrites the placeholders with the real header and record lengths.
                bw.BaseStream.Seek(hlenstartpos, SeekOrigin.Begin);
                bw.Write(hlen);

                bw.BaseStream.Seek(rlenstartpos, SeekOrigin.Begin);
                bw.Write(rlen);

                // Returns to the end of the header so the records are appended after it.
                bw.BaseStream.Seek(endpos, SeekOrigin.Begin);    // move back for appending!
            }
            catch (Exception excp)
            {
                return excp.Message;
            }

            return "";
        }

    }

    /// <summary>
    /// Reads a .DBF from a file or a memory stream into a DataTable. The calls run in order: open,
    /// ReadHeader, ReadRecords, ConvertToTable. dt is shared state: when it is already set,
    /// ConvertToTable fills that table instead of building its columns.
    /// </summary>
    public class DBFreader
    {
        // DBFFILE is a header/attributes and vector of record pointers
        private FileStream fs;
        private MemoryStream ms;
        private BinaryReader br;
        public DataTable dt;

        private string filename = "";
        /// <summary>
        /// Used as the DataTable name; by default it is the file name without extension.
        /// </summary>
        public string Shapename = "";
        private long filelength = -1;

        public DBFheader dbfhead = new DBFheader();
        public DBFrecordlist dbflist = new DBFrecordlist();

        public DBFreader(string name)
        {
            filename = name;
            Shapename = Path.GetFileNameWithoutExtension(name);
        }

        public DBFreader()
        {
            Shapename = "";
            filename = "";
        }

        public DBFreader(string filename, string tablename)
        {
            this.filename = filename;
            Shapename = tablename;
        }

        /// <summary>
        /// Opens the file read-only. Returns false when it does not exist or cannot be opened, and
        /// then leaves fs and br null.
        /// </summary>
        public bool openbinary()
        {
            if (!File.Exists(filename))
                return false;

            try
            {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
                filelength = fs.Length;
            }
            catch
            {
                fs = null;
                br = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads from a caller-supplied stream instead of a file. A stream that cannot be read is
        /// rejected with a message, and this.ms is cleared.
        /// </summary>
        public bool openmemorystreamtoread(ref MemoryStream ms)
        {
            // used for inzipfiles originally
            this.ms = ms;
            if (!ms.CanRead)
            {
                this.ms = null;
                MessageBox.Show("Sorry the current memory stream is not readable!");
                return false;  // ms was NOT from a readable stream - or maybe - write only stream!
            }

            try
            {
                br = new BinaryReader(ms);
                filelength = ms.Length;
            }
            catch (Exception excp)
            {
                // ms is a ref parameter, so this clears the caller's variable.
                ms = null;
                br = null;
                MessageBox.Show("Sorry there appears to be a problem opening the memorystream for reading. Exception:- " + excp.Message);
                return false;
            }

            return true;
        }

        public bool open()
        {
            return openbinary();
        }

        /// <summary>
        /// Closing the BinaryReader also closes the stream it wraps, which is how a file opened by
        /// openbinary gets closed. All three references are then cleared so the object can be
        /// opened again.
        /// </summary>
        public void close()
        {
            if (br != null)
                br.Close();
            if (ms != null)
                ms.Close();
            ms = null;
            fs = null;
            br = null;
        }

        public void errorread()
        {
            close();
        }

        public bool ReadHeader()
        {
            return dbfhead.fill(ref br);
        }

        public DBFfillcode ReadRecords(bool inrawmode)
        {
            return dbflist.fill(ref br, dbfhead, inrawmode);
        }

        /// <summary>
        /// Reads a whole file in non-raw mode, where every record carries a leading deleted marker.
        /// It returns null if opening, the header, or the records fail; only filleof counts as a
        /// complete read.
        /// </summary>
        public DataTable ReadDBFfile()
        {
            if (!open())
                return null;
            if (!ReadHeader())
                return null;
            if (ReadRecords(false) != DBFfillcode.filleof)
                return null;
            close();
            return ConvertToTable();
        }
                
        /// <summary>
        /// Same as ReadDBFfile, but records carry no deleted marker.
        /// </summary>
        public DataTable ReadRawDBFfile()
        {
            if (!open())
                return null;
            if (!ReadHeader())
                return null;
            if (ReadRecords(true) != DBFfillcode.filleof)
                return null;
            close();
            return ConvertToTable();
        }
        
        /// <summary>
        /// Both read modes go through the raw helpers. The record filler drops any leading marker
        /// by comparing list length with field count, so one path serves both.
        /// </summary>
        public DataTable ConvertToTable()
        {
            dt = StartNewRAWTable(Shapename);
            if (dt == null)
                return null;
            AddRAWRecordsToDataTable(Shapename);

            return dt;
        }

        /// <summary>
        /// Builds a new table with one column per descriptor whose type letter has a mapping.
        /// Letters with an empty case, or none, produce no column. Each column stores its
        /// descriptor text for later writing.
        /// </summary>
        private DataTable StartNewTable(string name)
        {
            DataTable dt = null;
            dt = new DataTable(name);

            DataColumn dc = null;
            foreach (DBFfieldattribs a in dbfhead.fieldattribs)
            {
                dc = null;
                switch ((char)a.type)
                {
                    case 'C':
                        dc = new DataColumn(a.name, Type.GetType("System.String"));
                        break;
                    case 'N':
                        dc = new DataColumn(a.name, Type.GetType("System.Decimal"));
                        break;
                    case 'D':
                        dc = new DataColumn(a.name, Type.GetType("System.String"));   // can't use DateTime because can NOT be converted to NULL
                        break;
                    case 'M':
                        dc = new DataColumn(a.name, Type.GetType("System.String"));
                        break;
                    case 'F':
                        dc = new DataColumn(a.name, Type.GetType("System.Double"));
                        break;
                    case 'P':
                        dc = new DataColumn(a.name, Type.GetType("System.String"));   // should be picture type
                        break;
                    case 'L':
                        dc = new DataColumn(a.name, Type.GetType("System.Boolean"));
                        break;
                    case 'I':
                        dc = new DataColumn(a.name, Type.GetType("System.Int32"));
                        break;
                    case 'V':
                        dc = new DataColumn(a.name, Type.GetType("System.String"));  // use for now - variable length UPPERCASE string
                        break;
                    case '@':
                        dc = new DataColumn(a.name, Type.GetType("System.String"));   // use for now - varying length UPPERCASE string with NULLS
                        break;
                    case 'O':
                        dc = new DataColumn(a.name, Type.GetType("System.Double"));
                        break;
                    case '+':
                        dc = new DataColumn(a.name, Type.GetType("System.Int32"));  // autoincrement but use int32 anyway!
                        break;
                    case 'A':   // can't find test files
                        break;
                    case 'B':
                        break;
                    case 'E':
                        break;
                    case 'G':
                        break;
                    case 'H':
                        break;
                    case 'J':
                        break;
                    case 'K':
                        break;
                    case 'Q':
                        break;
                    case 'R':
                        break;
                    case 'S':
                        break;
                    case 'T':
                        break;
                    case 'U':
                        break;
                    case 'W':
                        break;
                    case 'X':
                        break;
                    case 'Y':
                        break;
                }
                if (dc != null)
                {
                    // DBFheader.save reads this back through FindProperty and
                    // DBFfieldattribs.FromString to recreate the descriptor.
                    dc.ExtendedProperties.Add("fieldattribs", a.ToString());  // add attribute dumping command to datatable for later!
                    dt.Columns.Add(dc);
                }
            }

            return dt;
        }

        /// <summary>
        /// Builds columns only when dt is still null; a table already in dt is returned unchanged.
        /// The type mapping matches StartNewTable. A failure such as a duplicate column name shows
        /// a message and returns null.
        /// </summary>
        private DataTable StartNewRAWTable(string name)
        {
            if (dt == null)    // might have been added from the CVS/TXFILE reader!
            {
                dt = new DataTable(name);
                DataColumn dc = null;
                foreach (DBFfieldattribs a in dbfhead.fieldattribs)
                {
                    dc = null;
                    switch ((char)a.type)
                    {
                        case 'C':
                            dc = new DataColumn(a.name, Type.GetType("System.String"));
                            break;
                        case 'N':
                            dc = new DataColumn(a.name, Type.GetType("System.Decimal"));
                            break;
                        case 'D':
                            dc = new DataColumn(a.name, Type.GetType("System.String"));   // can't use DateTime because can NOT be converted to NULL
                            break;
                        case 'M':
                            dc = new DataColumn(a.name, Type.GetType("System.String"));
                            break;
                        case 'F':
                            dc = new DataColumn(a.name, Type.GetType("System.Double"));
                            break;
                        case 'P':
                            dc = new DataColumn(a.name, Type.GetType("System.String"));   // should be picture type
                            break;
                        case 'L':
                            dc = new DataColumn(a.name, Type.GetType("System.Boolean"));
                            break;
                        case 'I':
                            dc = new DataColumn(a.name, Type.GetType("System.Int32"));
                            break;
                        case 'V':
                            dc = new DataColumn(a.name, Type.GetType("System.String"));  // use for now - variable length UPPERCASE string
                            break;
                        case '@':
                            dc = new DataColumn(a.name, Type.GetType("System.String"));   // use for now - varying length UPPERCASE string with NULLS
                            break;
                        case 'O':
                            dc = new DataColumn(a.name, Type.GetType("System.Double"));
                            break;
                        case '+':
                            dc = new DataColumn(a.name, Type.GetType("System.Int32"));  // autoincrement but use int32 anyway!
                            break;
                        case 'A':   // can't find test files
                            break;
                        case 'B':
                            break;
                        case 'E':
                            break;
                        case 'G':
                            break;
                        case 'H':
                            break;
                        case 'J':
                            break;
                        case 'K':
                            break;
                        case 'Q':
                            break;
                        case 'R':
                            break;
                        case 'S':
                            break;
                        case 'T':
                            break;
                        case 'U':
                            break;
                        case 'W':
                            break;
                        case 'X':
                            break;
                        case 'Y':
                            break;
                    }
                    if (dc != null)
                    {
                        try
                        {
                            dc.ExtendedProperties.Add("fieldattribs", a.ToString());
                            dt.Columns.Add(dc);
                        }
                        catch (Exception excp)
                        {
                            MessageBox.Show("Error exception: " + excp.Message);
                            return null;
                        }
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Puts a running row number in column 1 and field value i in column i + 2 of a new local
        /// table.
        /// </summary>
        private bool AddRecordsToDataTable(string name)
        {
            DataTable dt = new DataTable(name);
            if (dt == null)
                return false;

            DataColumnCollection colection = dt.Columns;
            int ctr = 0;
            DBFfieldattribs attrib = dbfhead.fieldattribs[0];
            string value = "";
            foreach (DBFrecordobject ro in dbflist.recordlist)
            {
                DataRow dr = dt.NewRow();
                dr[1] = ctr.ToString();  // set 1st field as index number - provides a unique selector (not neccesarilly the same as original shape number, but often is)

                // the datarow has added one extra row for the delete
                for (int i = 0; i < ro.fieldvaluelist.Count; i++)
                {
                    int nindex = i + 2;  //  datarow has an extra field in it 
                    DataColumn dc = colection[nindex];
                    value = AddDataRowElement(ref dr, i, dc, ro);
                    if (value.Length > 0)
                    {
                        MessageBox.Show("Error converting DBF file to datatables exception: " + value);
                        return false;
                    }
                }

                ctr++;
                dt.Rows.Add(dr);
            }

            return true;
        }
        
        /// <summary>
        /// Adds one row per record to dt, matching values to columns by position.
        /// </summary>
        private bool AddRAWRecordsToDataTable(string name)
        {
            if (dt == null)   // could also be initialized from .CSV/.TXT!
                dt = new DataTable(name);

            // Values are placed by position after any leading deleted-flag entry, so field i goes
            // into column i.
            DataColumnCollection colection = dt.Columns;
            DBFfieldattribs attrib = dbfhead.fieldattribs[0];
            string value = "";
            foreach (DBFrecordobject ro in dbflist.recordlist)
            {
                DataRow dr = dt.NewRow();
                DataColumn dc = colection[0];   // the deleted flag column
                // skip is 1 in non-raw mode and 0 in raw mode. With 3 fields and a non-raw list of
                // 4 entries, entries 1 to 3 go to columns 0 to 2 and the marker is dropped.
                int skip = ro.fieldvaluelist.Count - dbfhead.fieldattribs.Count;
                for (int i = skip; i < ro.fieldvaluelist.Count; i++)
                {
                    int nindex = i - skip;
                    dc = colection[nindex];
                    // Any non-empty error text stops the whole load with a message and returns
                    // false.
                    value = AddRAWDataRowElement(ref dr, i, nindex, dc, ro);
                    if (value.Length > 0)
                    {
                        MessageBox.Show("Error converting DBF file to datatables exception: " + value);
                        return false;
                    }
                }
                dt.Rows.Add(dr);
            }

            return true;
        }

        /// <summary>
        /// Maps field index i to row column i + 2 and defers to the full overload.
        /// </summary>
        private string AddDataRowElement(ref DataRow dr, int findex, DataColumn dc, DBFrecordobject ro)
        {
            int nindex = findex + 2;
            return AddDataRowElement(ref dr, findex, nindex, dc, ro);
        }

        /// <summary>
        /// Converts the text to the column's type with System.Convert and stores it. Empty text
        /// leaves the cell DBNull. A bool column gets true only when the text equals "true"
        /// exactly, case included. A column type not listed leaves the cell unset. A conversion
        /// failure returns its message, and success returns "".
        /// </summary>
        private string AddDataRowElement(ref DataRow dr, int findex, int index, DataColumn dc, DBFrecordobject ro)
        {
            // index is the datarow column, findex is the index into the shapefile's fields
            if (ro.fieldvaluelist[findex] == "")
                return "";  // not an error - just leave it null since it has no business being assigned!!

            if (dc.DataType == typeof(bool))
            {
                dr[index] = (ro.fieldvaluelist[findex] == "true");
            }
            else if (dc.DataType == typeof(char))
            {
                dr[index] = ro.fieldvaluelist[findex][0];
            }
            else if (dc.DataType == typeof(string))
            {
                try
                {
                    dr[index] = Convert.ToString(ro.fieldvaluelist[findex]);
                }
                catch (Exception err)
                {
                    return err.Message;
                }
            }
            else if (dc.DataType == typeof(byte))
            {
                try
                {
                    dr[index] = Convert.ToByte(ro.fieldvaluelist[findex]);
                }
                catch (Exception err)
                {
                    return err.Message;
                }
            }
            else if (dc.DataType == typeof(Int16))
            {
                try
                {
                    dr[index] = Convert.ToInt16(ro.fieldvaluelist[findex]);
                }
                catch (Exception err)
                {
                    return err.Message;
                }
            }
            else if (dc.DataType == typeof(Int32))
            {
                try
                {
                    dr[index] = Convert.ToInt32(ro.fieldvaluelist[findex]);
                }
                catch (Exception err)
                {
                    return err.Message;
                }
            }
            else if (dc.DataType == typeof(Int64))
            {
                try
                {
                    dr[index] = Convert.ToInt64(ro.fieldvaluelist[findex]);
                }
                catch (Exception err)
                {
                    return err.Message;
                }
            }
            else if (dc.DataType == typeof(Decimal))
            {
                try
                {
                    dr[index] = Convert.ToDecimal(ro.fieldvaluelist[findex]);
                }
                catch (Exception err)
                {
                    return err.Message;
                }
            }
            else if (dc.DataType == typeof(DateTime))
            {
                try
                {
                    dr[index] = Convert.ToDateTime(ro.fieldvaluelist[findex]);
                }
                catch (Exception err)
                {
                    return err.Message;
                }
            }
            else if (dc.DataType == typeof(double))
            {
                try
                {
                    dr[index] = Convert.ToDouble(ro.fieldvaluelist[findex]);
                }
                catch (Exception err)
                {
                    return err.Message;
                }
            }

            return "";
        }

        /// <summary>
        /// Stores the string as is and lets the DataRow convert it to the column's type. A value
        /// that will not convert throws, and its message is returned; empty text leaves DBNull.
        /// </summary>
        private string AddRAWDataRowElement(ref DataRow dr, int findex, int index, DataColumn dc, DBFrecordobject ro)
        {
            // index is the datarow column, findex is the index into the shapefile's fields
            if (ro.fieldvaluelist[findex] == "")
                return "";  // not an error - just leave it null since it has no business being assigned!!

            try
            {
                dr[index] = ro.fieldvaluelist[findex];
            }
            catch (Exception err)
            {
                return err.Message;
            }
            
            return "";
        }
    }


    /// <summary>
    /// Writes a DataTable to a new .DBF. WriteDBFfile runs the steps in the order they need: the
    /// header fills attriblist, ConvertFromDataTable checks it, and WriteRecords walks it.
    /// </summary>
    public class DBFwriter
    {
        // DBFFILE is a header/attributes and vector of record pointers
        private FileStream fs;
        private MemoryStream ms;
        private BinaryWriter bw;
        private DataTable dt;

        private string filename = "";

        public DBFheader dbfhead = new DBFheader();
        public DBFrecordlist dbflist = new DBFrecordlist();

        /// <summary>
        /// Filled by WriteHeader with one descriptor per column, in column order; record values are
        /// written in this order.
        /// </summary>
        public List<DBFfieldattribs> attriblist = new List<DBFfieldattribs>();   // for deletion, etc.

        public DBFwriter(DataTable dt, string dbffile)
        {
            // dbffile includes extension!
            filename = dbffile;
            this.dt = dt;
        }
        /// <summary>
        /// FileMode.Create replaces any existing file of that name. Returns "" or the exception
        /// message.
        /// </summary>
        public string openbinary()
        {
            try
            {
                fs = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite);
                bw = new BinaryWriter(fs);
            }
            catch (Exception excp)
            {
                fs = null;
                bw = null;
                return excp.Message;
            }

            return "";
        }

        public string open()
        {
            return openbinary();
        }

        /// <summary>
        /// Closing the writer also closes the file stream it wraps.
        /// </summary>
        public void close()
        {
            if (bw != null)
                bw.Close();
            if (ms != null)
                ms.Close();
            ms = null;
            fs = null;
            bw = null;
        }

        public void errorread()
        {
            close();
        }

        public string WriteHeader()
        {
            return dbfhead.save(ref bw, dt, ref attriblist);
        }

        /// <summary>
        /// Writes each record as one flag byte ('*' when deleted, else a space), then each value as
        /// UTF-8 fitted to its descriptor's width. A width of 5 turns "AB" into 41 42 20 20 20 and
        /// "ABCDEFG" into its first 5 bytes. Value i is paired with attriblist entry i.
        /// </summary>
        public string WriteRecords()
        {
            // validated each of these with a hex editor  
            byte b;
            try
            {
                foreach (DBFrecordobject ro in dbflist.recordlist)
                {
                    char c = (ro.deleted ? '*' : ' ');
                    b = (byte)c;
                    bw.Write(b);   // deleteflag

                    int i = 0;
                    foreach (DBFfieldattribs fa in attriblist)
                    {
                        // write this format out for each record
                        int length = fa.fieldlength;
                        int decimalcount = fa.decimalcount;

                        string value = ro.fieldvaluelist[i];

                        System.Text.Encoding utf8 = System.Text.Encoding.UTF8;

                        byte[] writebytes = new byte[length];

                        writebytes = utf8.GetBytes(value);

                        // pad to full length with spaces
                        int n = writebytes.Length;
                        // Shorter values are resized and the new tail is filled with spaces.
                        if (writebytes.Length < length)
                        {
                            Array.Resize(ref writebytes, length);
                            for (int j = n; j < length; j++)
                                writebytes[j] = 32;   // spaces
                        }
                        // Longer values are cut at the byte width.
                        if (writebytes.Length > length)
                            Array.Resize(ref writebytes, length);

                        bw.Write(writebytes);

                        i++;
                    }

                }

                // 26 is 0x1A, the flag byte DBFrecordobject.fill treats as the end of data.
                b = 26;  // some say this sometimes is a 0, as a failsafe!
                bw.Write(b);

            }
            catch (Exception excp1)
            {
                return excp1.Message;
            }

            return "";
        }

        /// <summary>
        /// Returns "" on success or the first error message; the file is closed on every path after
        /// a successful open.
        /// </summary>
        public string WriteDBFfile()
        {
            // force rewrite of file
            string s = open();
            if (s.Length > 0)
                return s;
            // The header must come first because it builds attriblist, which the next two steps
            // depend on.
            s = WriteHeader();
            if (s.Length > 0)
            {
                close();
                return s;
            }
            s = ConvertFromDataTable();
            if (s.Length > 0)
            {
                close();
                return s;
            }
            s = WriteRecords();
            if (s.Length > 0)
            {
                close();
                return s;
            }
          
            close();

            return "";
        }

        /// <summary>
        /// Turns each row into a record of strings via ToString, one per column, with no deleted
        /// marker, so entry i lines up with attriblist entry i. DBNull becomes "". Numbers and
        /// dates are formatted with the current culture. The attribute count must equal the column
        /// count, or an error text is returned.
        /// </summary>
        private string ConvertFromDataTable()
        {
            try
            {
                if (dt == null)
                    return "DataTable error in ConvertFromDataTable";

                // note. attriblist must exist and contain all attributes - got it from the headers presumably!
                DataColumnCollection dcc = dt.Columns;
                if (attriblist.Count != dcc.Count)
                    return "Incorrect number of attributes in ConvertFromDataTable. Should be " + dcc.Count.ToString() + " instead of " + attriblist.Count.ToString();

                // Clears earlier records so a second call does not write rows twice.
                dbflist.Clear();
                foreach (DataRow dr in dt.Rows)
                {
                    DBFrecordobject ro = new DBFrecordobject();
                    for (int i = 0; i < dcc.Count; i++)
                    {
                        string s = dr[i].ToString();
                        ro.Add(s);
                    }
                    dbflist.Add(ro);
                }
            }
            catch (Exception err)
            {
                return err.Message;
            }

            return "";
        }
    }
}

/* typical header....    
03 61 0B 1C 3B 05 20 00 26 00 00 00 
00 00 00 00 00 00 00 00 00 00 00 00 
00 00 00 00 00 00 00 00 00 00 0D 49 
44 00 00 00 00 00 00 00 11 00 08 00 
00 00 00 00 00 00 00 00 00 00 00 00 
00 00 00 0D 4E 50 5F 4E 41 4D 45 43 
00 00 00 00 00 00 46 00 48 00 00 00 
00 00 00 00 0D 4E 50 5F 43 4F 44 45 
43 00 00 00 00 00 46 00 06 00 00 00 
00 00 00 00 0D 4E 50 5F 54 59 50 45 
43 00 00 00 00 00 46 02 0C 00 00 00 
00 00 00 00 0D 4E 50 5F 44 49 46 46 
43 00 00 00 00 00 46 0E 06 00 00 00 
00 00 00 00 0D 4E 50 5F 4F 4C 44 43 
00 00 00 00 00 46 14 06 00 00 00 00 
00 00 00 00 0D 4E 50 5F 41 4C 49 47 
4E 43 00 00 00 00 00 46 1A 08 00 00 
00 00 00 00 00 00 00 0D 13 20 00 00 
00 00 00 00 00 00 00 00 00 00 00 00 
00 00 00 00 00 00 00 00 00 

*/
