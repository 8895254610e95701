/*
 * Writes a System.Data.DataTable to a new dBASE-style table file. WriteDBFfile runs the steps in a
 * fixed order. open creates the file, and WriteHeader lets DBFheader.save write the header and
 * fill attriblist with one descriptor per column. ConvertFromDataTable turns each row into a list
 * of strings in dbflist, and WriteRecords writes those strings as fixed-width fields followed by
 * an end-of-file byte. Each step reports failure as a non-empty message, and the file is closed
 * before that message is returned; an empty string means success.
 */
using System.Data;
using System.IO;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Shapes
{
    public class DBFwriter
    {

        private int version = 1001;

        private string filename = "";
        private FileStream fs = null;
        private MemoryStream ms = null;
        private BinaryWriter bw = null;
        private System.Data.DataTable dt = null;
        private long filelength = -1;

        public DBFheader dbfhead = new DBFheader();
        public DBFrecordlist dbflist = new DBFrecordlist();
        public List<DBFfieldattribs> attriblist = new List<DBFfieldattribs>();

        public DBFwriter(System.Data.DataTable dt, string dbffile)
        {
            filename = dbffile;
            this.dt = dt;
        }//DBFwriter()


        public string openbinary()
        {
            try
            {
                // FileMode.Create replaces any existing file of that name.
                fs = new FileStream(filename, FileMode.Create, FileAccess.ReadWrite);
                bw = new BinaryWriter(fs);
            }
            catch (Exception e)
            { 
                
                fs = null;
                bw = null;
                return e.Message;
            }//catch (Exception ex
            return "";
        }//openbinary()

        public string open()
        {

            return openbinary();


        }//open()

        /// <summary>
        /// Closing the BinaryWriter flushes it and closes the file stream beneath it.
        /// </summary>
        public void close()
        {
            if (bw != null) bw.Close();
            if (ms != null) ms.Close();
            ms = null;
            fs = null;
            bw = null;
        }//close()

        public void errorread()
        {
            close();
        }//errorread()

        public string WriteHeader()
        {
            return dbfhead.save(ref bw, dt, ref attriblist);

        }//WriteHeader()


        public string WriteRecords()
        {
            string serror = "";
            try
            {
                byte outbyte;

                foreach (DBFrecordobject ro in dbflist.recordlist)  {

                    // Deletion flag byte; rows from ConvertFromDataTable never set deleted, so
                    // each one is written as a space.
                    char dd = (ro.deleted) ? '*' : ' ';
                    outbyte = (byte)dd;
                    bw.Write(outbyte); // delete flag

                    int i = 0;

                    // Value i is paired with attriblist[i]; both follow the DataTable's column
                    // order.
                    foreach (DBFfieldattribs dfa in attriblist)  {

                        Int32 len = dfa.fieldlength;
                        int decs = dfa.decimalcount;
                        string s = ro.fieldvaluelist[i];
                        System.Text.Encoding enc = System.Text.Encoding.UTF8;
                        byte[] arrbytes = new byte[len];
                        // Width is counted in UTF-8 bytes, and shorter values are padded on the
                        // right with spaces: "abc" in a 10-byte field is followed by 7 spaces, so
                        // numbers come out left-aligned.
                        arrbytes = enc.GetBytes(s);
                        int slen = arrbytes.Length;
                        if (arrbytes.Length < len) {
                                    Int32 addlen = len - arrbytes.Length;
                                    Array.Resize<byte>(ref arrbytes, len);
                                    for (int jj = slen; jj < len; jj++) {
                                        arrbytes[jj] = 0x20;
                                    }//for (int jj
                        }//if (arrbytes.Length < len)


                        // Longer values are cut to the field width: "True" in a 1-byte logical
                        // field is written as "T", which DBFfieldobject reads back as True.
                        if (arrbytes.Length > len) {
                                    Array.Resize<byte>(ref arrbytes, len);
                        }//if (arrbytes.Length > len)


                        bw.Write(arrbytes);
                        i++;


                    }//foreach (DBFfieldattribs dfa in attriblist)  

                }//foreach (DBFrecordobject ro in dbflist.recordlist) 

                // DBFrecordobject.fill treats this 26 byte after the last record as end of file.
                outbyte = 26; //end of file marker
                bw.Write(outbyte);

            }//try
            catch (Exception e)
            {
                return e.Message;
            }//catch (Exception e


            return "";
        }//WriteRecords()

        public string WriteDBFfile()
        {
            string s = open();
            if (s.Length > 0)
            {
                return s;
            }

            s = WriteHeader();
            if (s.Length > 0) { 
                        close();
                        return s; 
            }//if (s.Length > 0)
            
            s = ConvertFromDataTable();
            if (s.Length > 0) {
                    close();
                    return s;
            }//if (s.Length > 0)
            

            s = WriteRecords();
            if (s.Length > 0) {
                    close();
                    return s;
            }//if (s.Length > 0)
            
            close();

            return "";

        }//WriteDBFfile()


        private string ConvertFromDataTable()
        {

            try
            {
                if (dt == null) return "DataTable error in ConvertFromDataTable";

                DataColumnCollection dcc = dt.Columns;
                // attriblist is filled by WriteHeader, so this check fails unless the header was
                // written first.
                if (attriblist.Count != dcc.Count) return "Incorrect number of attributes in ConvertFromDataTable. Should be " + dcc.Count.ToString() + " instead of " + attriblist.Count.ToString();

                int record = 0;
                dbflist.Clear();

                foreach (System.Data.DataRow dr in dt.Rows) {

                    DBFrecordobject ro = new DBFrecordobject(); 

                    for (int i = 0; i < dcc.Count; i++)  {

                        int index = i;
                        // DBNull turns into an empty string, which is written as spaces; other
                        // values use their ToString form in the current culture.
                        string s = dr[i].ToString();

                        ro.Add(s); 

                    }//for (int i = 0; i < dcc.Count; i++)

                    dbflist.Add(ro);
                }//foreach (DataRow dr

        }//try
        catch (Exception e)
        {
            return e.Message;
        }//catch (Exception e

        return "";
    }//ConvertFromDataTable()

}//class DBFwriter
} // namespace Shapes
