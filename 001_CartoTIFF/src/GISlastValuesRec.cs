/*
 * Holds one record of three strings and moves it to and from a text stream as a single
 * comma-separated line, one record per line.
 */
using System;

namespace CartoTIFF
{
    [Serializable]
    public class GISlastValuesRec
    {
        public string dbname = "";
        public string fname = "";
        public string LastValue = "";

        public GISlastValuesRec()
        {

        }
        public bool WriteRec(System.IO.StreamWriter sw)
        {
            sw.WriteLine(dbname + "," + fname + "," + LastValue);
            return true;
        }
        public bool ReadRec(System.IO.StreamReader sr)
        {
            // Returns false at end of stream, so a caller can read records in a loop until this
            // fails.
            if (!sr.EndOfStream)
            {
                string ch = sr.ReadLine();
                // A line with fewer than two commas throws at the indexing below, and any parts
                // after the third are dropped.
                string[] parts = ch.Split(new Char[] { ',' });
                dbname = parts[0];
                fname = parts[1];
                LastValue = parts[2];
                return true;
            }
            else return false;
       }

    }
}
