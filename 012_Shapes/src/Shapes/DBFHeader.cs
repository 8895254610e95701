/*
 * Reads and writes the fixed 32-byte dBASE header and its list of field descriptors. fill parses
 * the header from the reader's current position and collects one DBFfieldattribs per descriptor,
 * stopping when the count runs out or a 0x0D terminator follows. It then leaves the stream at
 * headerlength, where DBFrecordlist.fill starts reading records. save stamps version 3 and today's
 * date and writes the header with the current length values. It then writes one descriptor per
 * DataTable column into the caller's attribute list and seeks back to overwrite the header and
 * record lengths with the real ones.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.IO;

namespace Shapes
{
    public class DBFheader
    {
        /// <summary>
        /// Header values filled by fill and written by save; year holds the full year, so the
        /// stored byte is year minus 1900.
        /// </summary>
        public  int version                 = 0;
        public  int year                    = 0;
        public  int month                   = 0;
        public  int day                     = 0;
        /// <summary>
        /// Record count from the header; DBFrecordlist.fill reads this many records unless one
        /// reports end of data or an error first.
        /// </summary>
        public  uint records                = 0;

        /// <summary>
        /// headerlength is the byte offset where records begin; recordlength counts the
        /// deleted-flag byte plus every field length.
        /// </summary>
        public  int    headerlength            = 0;
        public  int    recordlength            = 0;

        public  int    incompletetransaction   = 0;
        public  int    encryptionflag          = 0;
        public  int    freerecordthread        = 0;

        public  byte[] reserved1                = new byte[2];
        public  byte[] resevedformultuser       = new byte[8];
        public  int    mdxflag                  = 0;
        public  int    languagedriver           = 0;
        public  byte[] reserved2                = new byte[2];

        /// <summary>
        /// Descriptors in file order; each record yields one value per entry, so this order fixes
        /// the column order.
        /// </summary>
        public List<DBFfieldattribs>    fieldattribs  = new List<DBFfieldattribs>();

        /// <summary>
        /// Descriptor count derived from headerlength, used as the upper bound of the descriptor
        /// loop.
        /// </summary>
        public  int         fieldsavailable     = 0;

        public DBFheader()
        {

        }


        /// <summary>
        /// Returns false when fewer than 32 bytes remain, when headerlength leaves no room for a
        /// descriptor, when a descriptor throws while parsing, or when headerlength reaches the end
        /// of the stream. On true the reader sits at the first record.
        /// </summary>
        public bool fill(ref BinaryReader br)
        {
            if(br.BaseStream.Position > br.BaseStream.Length - 32) return false;
            version = br.ReadByte();
            year    = br.ReadByte() + 1900;
            month   = br.ReadByte();
            day     = br.ReadByte();
            records = br.ReadUInt32();
            headerlength = br.ReadUInt16();
            recordlength = br.ReadUInt16();
            reserved1    = br.ReadBytes(2);
            incompletetransaction = br.ReadByte();
            encryptionflag        = br.ReadByte();
            freerecordthread      = br.ReadInt32();
            resevedformultuser    = br.ReadBytes(8);
            mdxflag               = br.ReadByte();
            languagedriver        = br.ReadByte();
            reserved2      = br.ReadBytes(2);
            // 0x0D marks the end of the descriptor list.
            int endheader = 0x0D;
            
            // Each descriptor takes 32 bytes after the 32-byte fixed header, so headerlength 97
            // gives (97 - 32) / 32 = 2 descriptors, and the spare byte is the terminator.
            fieldsavailable = (headerlength - 32) / 32;
            if (fieldsavailable <= 0) return false;

            for (int i = 0; i < fieldsavailable; i++)
            {
                try
                {
                    DBFfieldattribs fa = new DBFfieldattribs();
                    fa.fill(ref br);
                    fieldattribs.Add(fa);
                }
                catch (System.Exception e)
                {
                    MessageBox.Show("There is a problem reading the DBF file header. Exception: " + e.Message);
                    return false;
                }

                // Stop early when the terminator follows, consuming it so it is not parsed as
                // another descriptor.
                if (endheader == br.PeekChar())
                {
                    byte b  = br.ReadByte();
                    break;
                }
            }
            if (headerlength >= br.BaseStream.Length) return false;
            // Jump to headerlength instead of relying on the loop's position, so records are read
            // from the offset the header declares.
            br.BaseStream.Position = headerlength;

            return true;
        }

        /// <summary>
        /// Stream positions of the two length slots, saved during save so the real values can be
        /// written there later.
        /// </summary>
        long        hlenstartpos = 0;
        long        rlenstartpos = 0;

        /// <summary>
        /// Returns an empty string on success or the exception message; the caller checks the
        /// length. attriblist is cleared and refilled with one entry per column in column order,
        /// which DBFwriter relies on.
        /// </summary>
        public string save(ref BinaryWriter bw, DataTable dt, 
                           ref List<DBFfieldattribs> attriblist)
        {
            if (dt == null) return "ERROR Unable to create a datatable";

            version = 3;
            year = DateTime.Now.Year;
            month = DateTime.Now.Month;
            day = DateTime.Now.Day;
            // The record count comes from the table now, so the rows written later must be this
            // same set.
            records = (uint)dt.Rows.Count;

            try
            {
                // save header
                byte b = (byte)version;
                bw.Write(b);
                int y = 0;
                // For version 3 the year is stored as an offset from 1900, so 2024 is written as
                // 124.
                if (version == 3) y = year - 1900; else y = year - 1900;
                b = (byte)y;
                bw.Write(b);
                b = (byte)month;
                bw.Write(b);
                b = (byte)day;
                bw.Write(b);
                bw.Write(records);
                // Remember where the header length goes; the value written here is overwritten
                // once the descriptors are written.
                hlenstartpos = bw.BaseStream.Position;
                ushort u = (ushort)headerlength;
                bw.Write(u);
                rlenstartpos = bw.BaseStream.Position;
                ushort r = (ushort)recordlength;
                bw.Write(r);
                bw.Write(reserved1);
                bw.Write((byte)incompletetransaction);
                bw.Write((byte)encryptionflag);
                bw.Write(freerecordthread);
                bw.Write(resevedformultuser);
                bw.Write((byte)mdxflag);
                bw.Write((byte)languagedriver);
                bw.Write(reserved2);

                r = 1;  // 1 because of the deleted flag at the beginning.
                attriblist.Clear();
                DataColumnCollection dcc = dt.Columns;
                foreach (DataColumn dc in dcc)
                {
                    DBFfieldattribs d = new DBFfieldattribs();
                    string s = "";
                    d.FromString(s);
                    d.save(ref bw);
                    attriblist.Add(d);
                    // Accumulate the record length; fields of 10 and 5 bytes give 1 + 10 + 5 = 16.
                    r += (ushort)d.fieldlength;
                }
                b = 0x0d;
                bw.Write(b);
                // The position just after the terminator is the header length, because the writer
                // started at offset 0 of a newly created file.
                long hlen = bw.BaseStream.Position;
                u = (ushort)hlen;
                bw.BaseStream.Seek(hlenstartpos, SeekOrigin.Begin);
                bw.Write(u);
                bw.BaseStream.Seek(rlenstartpos, SeekOrigin.Begin);
                bw.Write(r);
                // Return to the end of the header so records follow it.
                bw.BaseStream.Seek(hlen, SeekOrigin.Begin);
            }
            catch (System.Exception e)
            {
                string err = e.Message;
                return err;
            }
            return "";
        }
    }
}
