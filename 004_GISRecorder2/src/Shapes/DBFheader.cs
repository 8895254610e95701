/*
 * Parses and writes the fixed 32-byte leading block of a dBASE-style table file and the 32-byte
 * field descriptors that follow it. fill reads the block, then reads descriptors through
 * DBFfieldattribs.fill until it has read the count implied by headerlength or meets the 13
 * terminator byte, and leaves the stream at headerlength, where DBFrecordlist.fill expects the
 * first record. save writes the block with provisional lengths and one descriptor per DataTable
 * column, then seeks back to patch the real header and record lengths and returns to the end of
 * the header. Both methods report failure through their return value.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Shapes
{
    public class DBFheader
    {

        public int version = 0;
        public int year = 0;
        public int month = 0;
        public int day = 0;
        /// <summary>
        /// Number of records as stored; DBFrecordlist.fill reads this many unless a record starts
        /// with the end-of-file byte.
        /// </summary>
        public uint records = 0;
        public int headerlength = 0;
        public int recordlength = 0;
        public byte[] reserved1 = new byte[2];
        public int incompletetransaction = 0;
        public int encryptionflag = 0;
        public int freerecordthread = 0;
        public byte[] resevedformultuser = new byte[8];
        public int mdxflag = 0;
        public int languagedriver = 0;
        public byte[] reserved2 = new byte[2];
        public int fieldsavailable = 0;

        /// <summary>
        /// Stream offsets of the two length fields, kept by save so they can be overwritten once
        /// every descriptor has been written.
        /// </summary>
        private long hlenstartpos = 0;
        private long rlenstartpos = 0;
        public List<DBFfieldattribs> fieldattribs = new List<DBFfieldattribs>();

        public DBFheader()
        {

        }//DBFheader()

        /// <summary>
        /// Needs at least 32 bytes left from the current position; returns false on a short stream,
        /// a header too small for one descriptor, an exception while reading a descriptor, or a
        /// header that reaches the end of the stream.
        /// </summary>
        public bool fill(ref System.IO.BinaryReader br)
        {

            // First check the file length
            if (br.BaseStream.Position > br.BaseStream.Length - 32){
                    return false;
            }//if (br.BaseStream.Position

            version = br.ReadByte();
            // The year byte is an offset from 1900: a stored 99 gives 1999.
            year = 1900 + br.ReadByte();
            month = br.ReadByte();
            day = br.ReadByte();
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

            char endofheaderflag = (char)13;
            // Counts the whole 32-byte slots after the block, rounding down: a headerlength of 97
            // gives (97 - 32) / 32 = 2 fields, and the remaining byte is the terminator.
            fieldsavailable = (headerlength - 32) / 32;
            if (fieldsavailable <= 0){
                    return false;
            }//if (fieldsavailable <= 0)

            int i = 0;
            while (i < fieldsavailable)
            {
                try
                {
                    DBFfieldattribs dfa = new DBFfieldattribs();
                    dfa.fill(ref br);
                    fieldattribs.Add(dfa);
                } //try
                catch (Exception e)
                {
                    MessageBox.Show("There is a problem reading the DBF file header. Exception: " + e.Message);
                    return false;
                } //catch (Exception e

                // Consumes the terminator and stops, even if fewer descriptors were read than
                // fieldsavailable; PeekChar returns -1 at the end of the stream, which never
                // matches.
                if (endofheaderflag == br.PeekChar()){
                    br.ReadByte();
                    break;
                }//if (endofheaderflag == br.PeekChar())

                i++;
            }//while (i < fieldsavailable)

            if (headerlength >= br.BaseStream.Length){
                return false;
            }//if (headerlength >= br.BaseStream.Length)

            // Jumps to the first record, skipping any bytes between the terminator and
            // headerlength.
            br.BaseStream.Position = headerlength;
            return true;

        }//fill()


        /// <summary>
        /// Writes at the writer's current position. It clears attriblist and refills it with the
        /// descriptors it writes, so the caller's list follows the file's field order. Returns ""
        /// on success or the exception message.
        /// </summary>
        public string save(ref System.IO.BinaryWriter bw, System.Data.DataTable dt, ref List<DBFfieldattribs> attriblist)
        {
            string serror = "";

            if (dt == null){
                return "ERROR Unable to create a datatable";
            }

            // Write file header
            version = 3;
            year = System.DateTime.Now.Year;
            month = System.DateTime.Now.Month;
            day = System.DateTime.Now.Day;
            records = (uint)dt.Rows.Count;

            try
            {
                byte outbyte = (byte)version;
                bw.Write(outbyte);      // Version
                int storedyear = 0;
                if (version == 3){
                        // Version 3 stores the year as an offset from 1900, so 2024 is written as
                        // 124.
                        storedyear = year - 1900;
                }else{
                        storedyear = year - 1900;
                }//if (version == 3)
                outbyte = (byte)storedyear;
                bw.Write(outbyte);     // Year
                outbyte = (byte)month;
                bw.Write(outbyte);     // Month
                outbyte = (byte)day;
                bw.Write(outbyte);     // Day
                bw.Write(records);     

                // The header length is only known after all descriptors are written, so its
                // position is kept and the current value is written for now.
                hlenstartpos = bw.BaseStream.Position;
                ushort headerlen = (ushort)headerlength;
                bw.Write(headerlen); // Length of header structure

                rlenstartpos = bw.BaseStream.Position;
                ushort recordlength = (ushort)this.recordlength;
                bw.Write(recordlength);  // Length of record

                //
                bw.Write(reserved1);

                //
                outbyte = (byte)incompletetransaction;
                bw.Write(outbyte);
                outbyte = (byte)encryptionflag;
                bw.Write(outbyte);
                bw.Write(freerecordthread);
                bw.Write(resevedformultuser);
                outbyte = (byte)mdxflag;
                bw.Write(outbyte);
                outbyte = (byte)languagedriver;
                bw.Write(outbyte);
                bw.Write(reserved2);

                // From here on recordlength is the local ushort declared above, not the field; it
                // starts at 1 for the deletion flag byte of each record.
                recordlength = 1;                              // NOTE! this is 1 to include the record delete field

                attriblist.Clear();
                System.Data.DataColumnCollection dcs = dt.Columns;
                DBFfieldattribs dfa;
                string s3;

                foreach (System.Data.DataColumn dc in dcs) {
                    dfa = new DBFfieldattribs();
                    // Each descriptor is parsed by FromString from the text FindProperty returns
                    // for the key "fieldattribs"; DBFreader.StartNewTable stores dfa.ToString()
                    // under that same key.
                    s3 = GISRecorder2.GIS.FindProperty(dc, "fieldattribs");
                    dfa.FromString(s3);     

                    dfa.save(ref bw);
                    attriblist.Add(dfa);

                    // The record length sums the field widths: fields of 255 and 11 bytes give 1 +
                    // 255 + 11 = 267.
                    recordlength = (ushort)(recordlength + (ushort)dfa.fieldlength);
                }//foreach

                // Write the header terminator
                    byte terminator = 13;
                    bw.Write(terminator);
                    long pos = bw.BaseStream.Position;

                // Write the length
                headerlen = (ushort)pos;
                bw.BaseStream.Seek(hlenstartpos, System.IO.SeekOrigin.Begin);
                bw.Write(headerlen);     // Write the length of the whole header

                bw.BaseStream.Seek(rlenstartpos, System.IO.SeekOrigin.Begin);
                bw.Write(recordlength);

                // Return to end of file automatically, so that others can append.
                bw.BaseStream.Seek(pos, System.IO.SeekOrigin.Begin);

            }//try
            catch (Exception e)
            {
                return e.Message;
            }//catch (Exception e

            return "";
        }//save()

    }//class DBFheader
} // namespace Shapes
