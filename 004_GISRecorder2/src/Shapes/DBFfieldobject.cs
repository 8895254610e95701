using System;
using System.Windows.Forms;


namespace Shapes
{
    public class DBFfieldobject
    {
    
        string svalue = "";
        
        public DBFfieldobject()
        {

        }//DBFfieldobject()


        /// <summary>
        /// Reads one field value as a string according to the field type; the text-like, logical,
        /// date/time, currency, numeric binary and varchar types consume fieldlength bytes from the stream.
        /// </summary>
        public string fill(ref System.IO.BinaryReader br, DBFfieldattribs fa)
        {

            Byte []bvalue = new byte[0];


            switch (fa.type)
            {

                case 'B': //Binary
                case 'C': //Character. Padded with blanks to the width of the field.
                case 'D': //Date, 8 bytes - date stored as a string in the format YYYYMMDD.
                case 'F': //Floating point. Stored as a string, right justified, and padded with blanks to the width of the field.
                case 'G': //General
                case 'M': //Memo
                case 'N': //Numeric. -.0123456789 and "space", padded with blanks to the width of the field.
                case 'P': //Picture
                        byte[] bfield = br.ReadBytes(fa.fieldlength);
                        svalue = convert.Convert_from_UTF8_to_a_String(bfield);
                        // Stored text is space padded, so trimming returns the plain value.
                        svalue = svalue.Trim();
                    break;
                case 'L': //Logical. 1 byte - initialized to 0x20 (space) otherwise T or F.
                        char[] cvalue = br.ReadChars(fa.fieldlength);
                        string s1 = new string(cvalue);

                        // An unset logical field, usually a space, gives "", which leaves the value unset.
                        svalue = "";
                        if ((s1 == "Y") || (s1 == "y") || (s1 == "T") || (s1 == "t"))
                        {
                            svalue = "True";
                        }
                        else if ((s1 == "N") || (s1 == "n") || (s1 == "F") || (s1 == "f"))
                        {
                            svalue = "False";
                        }//if ((s1 == "Y")
                    break;
                case 'T': //DateTime
                case 'X': //DateTimeOrNull
                case 'Y': //Currency
                        br.ReadBytes(fa.fieldlength);
                        svalue = "";
                    break;
                case 'I': //Integer
                        bvalue = br.ReadBytes(fa.fieldlength);
                        if (fa.fieldlength >= 4){
                            Int32 ival = BitConverter.ToInt32(bvalue, 0);
                            svalue = ival.ToString();
                        }//if (fa.fieldlength >= 4)
                    break;
                case '@': //TimeStamp
                case 'V': //VarChar or Pascal
                        bvalue = br.ReadBytes(fa.fieldlength);
                        svalue = "";
                        for (int i = 0; i < bvalue.Length; i++) {
                            svalue = svalue + (char)bvalue[i];
                        }//for (int i = 0; i < bvalue.Length; i++)
                    break;
                case 'O': //Double: 8 bytes.
                        bvalue = br.ReadBytes(fa.fieldlength);
                        if (fa.fieldlength >= 8){
                            double dval = BitConverter.ToDouble(bvalue, 0);
                            svalue = dval.ToString();
                        }//if (fa.fieldlength >= 8)
                    break;
                case '+': //Autoincrement
                        bvalue = br.ReadBytes(fa.fieldlength);
                        if (fa.fieldlength >= 4){
                            Int32 val = BitConverter.ToInt32(bvalue, 0);
                            svalue = val.ToString();
                        }//if (fa.fieldlength >= 4)
                    break;
                case 'A':
                    break;
                case 'E':
                    break;
                case 'H':
                    break;
                case 'J':
                    break;
                case 'K':
                    break;
                case 'Q':
                    break;
                case 'R':
                    break;
                case 'S':
                    break;
                case 'U':
                    break;
                case 'W':
                    break;

            }//switch

            return svalue;
        }//fill()

    }//Class DBFfieldobject
} // namespace Shapes
