/*
 * Writes a DataTable out as a DBF file. WriteDBFfile runs the steps in a fixed order: it creates
 * the file and writes the header, which also fills attriblist with one descriptor per column. It
 * then copies every row into dbflist as strings, writes the records and closes. Each step returns
 * an empty string on success or an error message, and the first failure closes the file and is
 * returned. The BinaryWriter, attriblist and dbflist are shared between the steps, so each step
 * depends on the ones before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.IO;


namespace Shapes
{
    public class DBFwriter
    {
        FileStream fs = null;
        MemoryStream ms = null;
        BinaryWriter bw = null;
        DataTable dt = null;
        private string filename = "";
        public DBFheader dbfhead = new DBFheader();
        public DBFrecordlist dbflist = new DBFrecordlist();
        /// <summary>
        /// Descriptors produced by WriteHeader; ConvertFromDataTable checks their count and
        /// WriteRecords takes the field lengths from them.
        /// </summary>
        public List<DBFfieldattribs> attriblist = new List<DBFfieldattribs>();

        public DBFwriter(DataTable dt, string dbffile)
        {
            filename = dbffile;
            this.dt  = dt;
        }
        public string openbinary()
        {
            try
            {
                // FileMode.Create replaces any existing file, so the header starts at offset 0.
                fs = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite);
                bw = new BinaryWriter(fs);
            }
            catch(Exception e)
            {
                fs = null; bw = null; return e.Message;
            }
            return "";
        }
        public string open()
        {
            return openbinary(); 
        }
        public void close()
        {
            // Closing the writer also closes the file stream it wraps.
            if (bw != null) bw.Close();
            if (ms != null) ms.Close();
            ms = null; fs = null; bw = null;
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
        /// Values are matched to attriblist by position, so each record must hold at least as many
        /// values as there are descriptors. After all records a single 0x1A end marker is written.
        /// </summary>
        public string WriteRecords()
        {
            try
            {
                byte b;
                foreach (DBFrecordobject ro in dbflist.recordlist)
                {
                    // the deleted flag is written at the start of each record
                    char cdel = ro.deleted ? '*' : ' ';
                    b = (byte)cdel;
                    bw.Write(b);
                    int fcnt = 0;
                    foreach (DBFfieldattribs da in attriblist)
                    {
                        // write field padded or truncated to its length
                        int flen = da.fieldlength;
                        int dcnt = da.decimalcount;
                        string st = ro.fieldvaluelist[fcnt];

                        System.Text.Encoding e  = System.Text.Encoding.UTF8;
                        byte[] bar = new byte[flen];
                        // Each value is encoded as UTF-8 and then forced to exactly the field
                        // length: "ab" in a 5-byte field becomes a, b and three 0x20 bytes, while
                        // "abcdefg" keeps only "abcde".
                        bar = e.GetBytes(st);
                        int rawlen = bar.Length;
                        if (bar.Length < flen)      // pad it out with spaces before deciding what to do
                        {
                            Array.Resize<byte>(ref bar, flen);
                            for (int j = rawlen; j < flen; j++) bar[j] = 0x20;

                        }
                        if (bar.Length > flen)
                        {
                            Array.Resize<byte>(ref bar, flen);
                        }
                        bw.Write(bar);
                        fcnt++;
                    }
                }
                // end of file
                b = 0x1A;
                bw.Write(b);
            }
            catch (System.Exception e)
            {
                string err = e.Message;
                return err;
            }
            return "";
        }
        public string WriteDBFfile()
        {
            string s = open();
            if (s.Length > 0) return s;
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
        private string ConvertFromDataTable()
        {
            // header should be written already
            try
            {
                if (dt == null) return "DataTable error in ConvertFromDataTable";
                DataColumnCollection dcols = dt.Columns;
                // attriblist is filled by WriteHeader, so an empty or stale list fails here before
                // any row is copied.
                if (attriblist.Count != dcols.Count) return "Incorrect number of attributes in ConvertFromDataTable. Should be " + dcols.Count.ToString() + " instead of " + attriblist.Count.ToString();
                dbflist.Clear();
                foreach (DataRow dr in dt.Rows)
                {
                    DBFrecordobject ro = new DBFrecordobject();
                    for (int i = 0; i < dcols.Count; i++)
                    {
                        // Every value becomes text; a DBNull cell becomes an empty string, which
                        // WriteRecords pads to spaces.
                        string s = dr[i].ToString();
                        ro.Add(s);
                    }
                    dbflist.Add(ro);
                }
            }
            catch (System.Exception e)
            {
                return e.Message;
            }
            return "";
        }
    }
}
