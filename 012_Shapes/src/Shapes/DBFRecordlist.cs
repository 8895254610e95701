/*
 * Holds the parsed records of a DBF file, reading them one after another from the record start
 * that the header gives.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace Shapes
{
    public class DBFrecordlist
    {
        public  List<DBFrecordobject>   recordlist  = new List<DBFrecordobject>();

        public DBFrecordlist()
        {

        }

        /// <summary>
        /// Seeks to headerlength, then reads up to records entries. The first code other than
        /// fillok is returned, and that record is not added; otherwise it returns filleof once all
        /// records are read.
        /// </summary>
        public DBFfillcode fill(ref BinaryReader br, DBFheader dbfhead, bool inrawmode)
        {
            recordlist.Clear();
            br.BaseStream.Position = dbfhead.headerlength;
            for (int i = 0; i < dbfhead.records; i++)
            {
                DBFrecordobject ro = new DBFrecordobject();
                DBFfillcode rc = ro.fill(ref br, dbfhead, inrawmode);
                if ( rc != DBFfillcode.fillok ) return rc;
                recordlist.Add(ro);
            }

            return  DBFfillcode.filleof;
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
}
