/*
 * Reads the records of a table into recordlist, starting at the header's headerlength and stopping
 * after dbfhead.records records.
 */
using System.Collections.Generic;

namespace Shapes
{
    public class DBFrecordlist
    {

        public List<DBFrecordobject> recordlist = new List<DBFrecordobject>();

        public DBFrecordlist()
        {

        }//DBFrecordlist()

        public DBFfillcode fill(ref System.IO.BinaryReader br, DBFheader dbfhead, bool inrawmode)
        {

            // Cleared first, so a second call replaces the list instead of adding to it.
            recordlist.Clear();


            // Start after the header.
            br.BaseStream.Position = dbfhead.headerlength;

            for (int i = 0; i < dbfhead.records; i++)
            {
                DBFrecordobject ro = new DBFrecordobject();
                // A record starting with byte 26 returns filleof, and the list keeps only earlier
                // records; an exception returns fillerror.
                DBFfillcode dbfc = ro.fill(ref br, dbfhead, inrawmode);
                if (dbfc != DBFfillcode.fillok){
                        return dbfc;
                }//if (dbfc != DBFfillcode.fillok)
                
                recordlist.Add(ro);
            }//for (int i = 0; i < dbfhead.records; i++)

            return DBFfillcode.filleof;
        }//fill()

        public void Add(DBFrecordobject ro) {
            recordlist.Add(ro);
        }//Add()

        public void Clear() {
            recordlist.Clear();
        }//Clear()
    }//class DBFrecordlist
} // namespace Shapes
