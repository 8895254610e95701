using System;
using System.Windows.Forms;
using System.Collections.Generic;


namespace Shapes
{
    /// <summary>
    /// One record read from or to be written to a DBF file, held as a list of field values in
    /// string form.
    /// </summary>
    public class DBFrecordobject
    {

        public List<string> fieldvaluelist = new List<string>();
        public bool deleted = false;
       

        public DBFrecordobject()
        {


        }//DBFrecordobject() 

        /// <summary>
        /// Reads one record at the current stream position; a leading 0x1A byte means the
        /// end-of-file marker was reached instead of a record.
        /// </summary>
        public DBFfillcode fill(ref System.IO.BinaryReader br, DBFheader dbfhead, bool inrawmode)
        {

            try
            {
                fieldvaluelist.Clear();

                byte skipbyte = br.ReadByte();
                if (skipbyte == 26){
                        return DBFfillcode.filleof;
                }
                // A space delete flag means a live record; any other flag is shown as "*".
                string svalue = skipbyte == 32 ? " " : "*";

                // Note: these are recorded with the same index as the data. However, this may
                // be too slow a technique for large files (i.e. trees!)

                //read DBF attribs
                int numberoffields = dbfhead.fieldattribs.Count;

                // Outside raw mode the delete flag becomes the first value, so field values are
                // shifted one place to the right.
                if (!inrawmode) fieldvaluelist.Add(svalue);

                int i;
                for (i = 0; i < numberoffields; i++){
                    DBFfieldattribs fa = dbfhead.fieldattribs[i];
                    DBFfieldobject dfo = new DBFfieldobject();

                    string s2 = dfo.fill(ref br, fa);
                    fieldvaluelist.Add(s2);

                }//for (i = 0; i < numberoffields; i++)


            } 
            catch (Exception e)
            {
                MessageBox.Show("There is a problem reading the DBF file header. Exception: " + e.Message);
                return DBFfillcode.fillerror;
            } //catch (Exception e
            
            return DBFfillcode.fillok;
        }//fill()

        public void Add(string s) {
            fieldvaluelist.Add(s);
        }//Add()

        public void Clear()
        {
            fieldvaluelist.Clear();
        }//Clear()

    }//class DBFrecordobject
} // namespace Shapes
