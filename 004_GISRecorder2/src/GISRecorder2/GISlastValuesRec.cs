/*
 * Holds one record of three strings and writes or reads it as a single comma-separated text line,
 * one record per call, so a stream of such lines can be saved and loaded in order.
 */
using System;
using System.IO;

namespace GISRecorder2
{
    [Serializable()]
    public class GISlastValuesRec
    {
        public string dbname = "";
        public string fname = "";
        public string LastValue = "";

        public GISlastValuesRec()
        {

        }

        public bool WriteRec(StreamWriter sw)
        {
            sw.WriteLine(dbname + "," + fname + "," + LastValue);
            return true;
        }
        public bool ReadRec(StreamReader sr)
        {
            if (!sr.EndOfStream)
            {
                String s = sr.ReadLine();
                string[] words;
                // A line with fewer than three comma-separated fields makes the indexing below
                // throw, and any fields after the third are ignored.
                words = s.Split(new char[] { ',' });
                dbname = words[0];
                fname = words[1];
                LastValue = words[2];
                return true;
            }
            else
                return false;
        }
    }
}
