/*
 * Packs one field's settings into a comma-separated line (GetString) and reads such a line back
 * (unpackstring), in one order: old name, new name, type, hidden flag, then pick-list items.
 */
using System;
using System.Collections.Generic;

namespace CartoTIFF
{
    public class Fields
    {
        public string OldName;
        public string NewName;
        public string DataType;
        public bool Hidden;
        public List<String> PickList = new List<string>();

        public string GetString()
        {
            string returnstring = OldName + "," + NewName + "," + DataType + "," + Hidden.ToString();
            if (PickList.Count > 0)
            {
                foreach (string s in PickList)
                    returnstring = returnstring + "," + s;
            }
            return returnstring;
        }

        // unpack into this class string from an ini file
        public void unpackstring(string str)
        {
            // Fewer than four tokens makes the indexing below throw.
            string[] parts = str.Split(new char[] { ',' });
            OldName = parts[0];
            NewName = parts[1];
            DataType = parts[2];
            // Any value except "false", in any letter case, sets Hidden true.
            if (parts[3].ToLower() == "false") Hidden = false; else Hidden = true;
            if (parts.Length > 4)
            {
                for (int i = 4; i < parts.Length; i++)
                {
                    // Appends to PickList without clearing it first.
                    PickList.Add(parts[i]);     // start from the 5th token
                }
            }
        }
    }
}
