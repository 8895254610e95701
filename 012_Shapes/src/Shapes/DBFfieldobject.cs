/*
 * Decodes one field value from the record stream into a string, choosing the decoding from the
 * descriptor's type letter. Text-like types are read as UTF-8 and trimmed, and binary integer and
 * double types are converted with BitConverter. Logical fields map to "True" or "False", while
 * several types are read and discarded or not read at all. DBFrecordobject creates a fresh
 * instance per field, so svalue starts empty on each call.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Shapes
{
    public class DBFfieldobject
    {
        /// <summary>
        /// Result of the last fill; a case that does not assign it returns the value it already
        /// had.
        /// </summary>
        private string svalue = "";

        public DBFfieldobject()
        {
            
        }

        /// <summary>
        /// The bytes consumed depend on the type: fieldlength bytes for the types that read, none
        /// for the cases that only break.
        /// </summary>
        public string fill(ref BinaryReader br, DBFfieldattribs fa)
        {
            byte[]  b       = new byte[0];
            switch (fa.type)
            {
                case 'B':
                case 'C':
                case 'D':
                case 'F':
                case 'G':
                case 'M':
                case 'N':
                case 'P':
                    {
                        // Reads exactly fieldlength bytes and drops the padding around them, so
                        // "Smith     " becomes "Smith".
                        byte[] bbb = br.ReadBytes(fa.fieldlength);
                        svalue = convert.Convert_from_UTF8_to_a_String(bbb);
                        svalue = svalue.Trim();
                        break;
                    }
                case 'E':  
                    break; 
                case 'H':  
                    break; 
                case 'I':
                    {
                        // The first 4 bytes are read as an Int32 in machine byte order; with a
                        // length below 4 nothing is read and the value stays empty.
                        if (fa.fieldlength >= 4)
                        {
                            b = br.ReadBytes(fa.fieldlength);
                            int v = BitConverter.ToInt32(b, 0); svalue = v.ToString();
                        }
                        break;
                    }
                case 'J':
                    break;
                case 'K':
                    break;
                // The value must be exactly one of these single letters. Any other content,
                // including a longer field, gives "", which leaves the value unset.
                case 'L':
                    {
                        // Reads fieldlength characters; a 1-byte field holding 'T' gives s = "T"
                        // and the result "True".
                        char[] ch = br.ReadChars(fa.fieldlength);
                        string s = new string(ch);
                        svalue = "";
                        if ( s == "Y" || s == "y" || s == "T" || s == "t" )
                        {
                            svalue =  "True";
                        }
                        else
                        if ( s == "N" || s == "n" || s == "F" || s == "f" )
                        {
                            svalue =  "False";
                        }
                      break; 
                    }
                case 'Q':
                    break;
                case 'R':
                    break;
                case 'S':
                    break;
                case 'T':
                    // The bytes are consumed so the following fields stay aligned, but the value
                    // stays empty.
                    br.ReadBytes(fa.fieldlength);
                    break;
                case 'U':
                    break;
                case 'V':
                     {
                         b = br.ReadBytes(fa.fieldlength);
                         svalue = "";
                         // Each byte becomes the char with the same code, with no encoding step,
                         // so 0x41 becomes 'A'.
                         for(int i = 0; i < b.Length; i++) svalue = svalue + (char)b[i];
                     }
                    break;
                case 'W':
                    break; 
                case 'X':
                    br.ReadBytes(fa.fieldlength);
                    break;
                case 'Y':
                    br.ReadBytes(fa.fieldlength);
                    break; 
                case '@':
                    {
                        b = br.ReadBytes(fa.fieldlength);
                        svalue = "";
                        for(int i = 0; i < b.Length; i++) svalue = svalue + (char)b[i];
                        break;
                    }
                    case 'O':
                    {
                        // A double needs at least 8 bytes; the result is formatted with the
                        // current culture.
                        if (fa.fieldlength >= 8)
                        {
                            b = br.ReadBytes(fa.fieldlength);
                            double v = BitConverter.ToDouble(b, 0); svalue = v.ToString();
                        }
                        break;
                    }
                case '+':
                    {
                        // Handled like 'I': a 4-byte integer, with nothing read when the field is
                        // shorter.
                        if (fa.fieldlength >= 4)
                        {
                            b = br.ReadBytes(fa.fieldlength);
                            int v = BitConverter.ToInt32(b, 0); svalue = v.ToString();
                        }
                        break;
                    }
                default:
                    break;
            }
            return svalue;
        }
    }
}
