/*
 * Converts one field definition to a comma-separated line and parses it back. The pieces are old
 * name, new name, data type and hidden flag, followed by any pick-list entries.
 */
using System;
using System.Collections.Generic;

namespace GISRecorder2
{
    public class Fields
    {
        public string OldName;
        public string NewName;
        public string DataType;
        public bool Hidden;
        public List<string> PickList = new List<string>();
        public string GetString()
        {
            // The string holds no escaping, so a comma inside any value adds an extra piece when
            // the line is split again.
            string str = OldName + "," + NewName + "," + DataType + "," + Hidden.ToString();
            if (PickList.Count > 0)
            {
                foreach (string pick in PickList) str = str + "," + pick;
            }
            return str;
        }
        public void unpackstring(string str)
        {            
            // At least four pieces are required; a shorter line makes the indexing below throw.
            string[] spl = str.Split(new Char[] { ',' });
            OldName = spl[0];
            NewName = spl[1];
            DataType = spl[2];
            // Any text other than "false", in any case, gives Hidden = true, so the "False"
            // written by GetString reads back as false.
            if (string.Equals(spl[3], "false", StringComparison.OrdinalIgnoreCase)) Hidden = false; else Hidden = true;
            if (spl.Length > 4)
            {
                for (int i = 4; i < spl.Length; i++)
                {
                    // Entries are appended to the existing list, so unpacking twice into one
                    // object doubles the pick list.
                    PickList.Add(spl[i]);
                }
            }
        }
    }

}
