/*
 * Reads one record, made of the deletion flag byte followed by one value per header field, each
 * decoded by DBFfieldobject in descriptor order. Values are kept as strings in fieldvaluelist,
 * which DBFwriter also fills through Add when writing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace Shapes
{
    public class DBFrecordobject
    {
        /// <summary>
        /// Read by DBFwriter.WriteRecords to choose the flag byte written before the values.
        /// </summary>
        public  bool    deleted = false;
        /// <summary>
        /// In non-raw mode index 0 holds the flag string, so field i sits at index i + 1.
        /// </summary>
        public  List < string > fieldvaluelist = new List<string>();

        public DBFrecordobject()
        {

        }

        public DBFfillcode fill(ref BinaryReader br, DBFheader dbfhead, bool inrawmode)
        {
            try
            {
                fieldvaluelist.Clear();
                byte b = br.ReadByte();
                // 0x1A marks the end of the data; it is returned as filleof, which DBFrecordlist
                // passes back unchanged.
                if (b == 0x1A)
                {
                    return DBFfillcode.filleof;
                }
                // A space means a live record; any other byte is shown as '*'.
                string s = b == 0x20 ? " " : "*";
                int fieldnum = dbfhead.fieldattribs.Count;
                if (!inrawmode)
                {
                    fieldvaluelist.Add(s);
                }
                for (int i = 0; i < fieldnum; i++)
                {
                    DBFfieldattribs fa = dbfhead.fieldattribs[i];
                    DBFfieldobject fo = new DBFfieldobject();
                    string svalue = fo.fill(ref br, fa);
                    fieldvaluelist.Add(svalue);
                }

            }
            catch (System.Exception e)
            {
                MessageBox.Show("There is a problem reading the DBF file header. Exception: " + e.Message);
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
}
