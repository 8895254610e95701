/*
 * Collects correction strings in the order they are added and joins them into one text block on
 * request, each followed by CRLF; clear empties the collection.
 */
using System.Collections.Generic;

namespace WelbeLor
{
    public class corrections_output
    {
       
        private List<string> cors = new List<string>();

        public string output
        {
            get
            {
                string s = "";
                foreach (string c in cors)
                {
                    s+=(c+"\r\n");
                }
                return s;
            }
        }

		public void clear()
		{
			cors.Clear();
		}

        public void add(string cor)
        {
            cors.Add(cor);
        }
    }
}
