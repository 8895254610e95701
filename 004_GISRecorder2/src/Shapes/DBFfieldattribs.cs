using System;

namespace Shapes
{
    /// <summary>
    /// One 32-byte field descriptor, with a text form used to carry it through a DataColumn's
    /// extended properties.
    /// </summary>
    public class DBFfieldattribs
    {
        public string name = "";
        public char type;
        public byte[] reserved1 = new byte[4];
        public int fieldlength = 0;
        public int decimalcount = 0;
        public byte[] reserved2 = new byte[2];
        public int WorkAreaId = 0;
        public byte[] reserved3 = new byte[2];
        public int setfields = 0;
        public byte[] reserved4 = new byte[7];
        public int indexfieldflag = 0;

        public DBFfieldattribs()
        {

        }//DBFfieldattribs
        
        /// <summary>
        /// Reads 32 bytes: an 11-byte name, a type byte and the length, decimal count and reserved
        /// bytes.
        /// </summary>
        public bool fill(ref System.IO.BinaryReader br)
        {
            if (br.BaseStream.Position > br.BaseStream.Length - 32)
            {
                return false;
           }//if (br.BaseStream.Position
        
            byte[] olddbname = br.ReadBytes(11);
            name = "";
            int i = 0;
            byte b1;
            do
            {
                b1 = olddbname[i];
                if (b1 != 0)
                {
                    char ss = (char)b1;
                    name = name + ss;
                }
                i++;
            }while((i < olddbname.Length)  && (b1 != 0));


            type = (char)br.ReadByte();
            reserved1 = br.ReadBytes(4);
            fieldlength = br.ReadByte();
            decimalcount = br.ReadByte();
            reserved2 = br.ReadBytes(2);
            WorkAreaId = br.ReadByte();
            reserved3 = br.ReadBytes(2);
            setfields = br.ReadByte();
            reserved4 = br.ReadBytes(7);
            indexfieldflag = br.ReadByte();

            return true;
        }//fill()

        public string save(ref System.IO.BinaryWriter bw)
        {
            string error = "";
            try
            {
                //ASCII characters field name in ASCII (terminated by byte CHR(0)).
                string s = name;
                // The name is padded to 11 characters with zeros and the last one is forced to zero, so at
                // most 10 name characters are kept.
                if (s.Length < 11){
                    s = s.PadRight(11, (char)0);
                }
                
                s = s.Substring(0, 11);
                char[] cc = s.ToCharArray();
                cc[10] = (char)0;

              
                byte[] b1 = new byte[11];

                for (int i = 0; i < b1.Length; i++)
                {
                    // Each character is narrowed to one byte, so only single-byte names are kept
                    // intact.
                    b1[i] = (byte)cc[i];
                }


                bw.Write(b1);

                
                //One byte field type in ASCII (C, D, F, L, M or N).
                byte bb = (byte)type;
                bw.Write(bb);

                //Four bytes reserved.
                bw.Write(reserved1);

                //One byte field length in binary.
                bb = (byte)fieldlength;
                bw.Write(bb);

                //One byte field description in binary. Number of decimal places. 
                bb = (byte)decimalcount;
                bw.Write(bb);

                //Two bytes reserved.
                bw.Write(reserved2);

                //One byte work area ID in binary. 
                bb = (byte)WorkAreaId;
                bw.Write(bb);

                //Two bytes reserved.
                bw.Write(reserved3);

                //One byte flag indicating SET FIELDS status.
                bb = (byte)setfields;
                bw.Write(bb);

                //Seven bytes of reserved space.
                bw.Write(reserved4);

                //One byte flag indicating this field is part of an index. Values are: 	Index field = "\x01". No index field = "\x00"
                bb = (byte)indexfieldflag;
                bw.Write(bb);

               }//try
        catch (Exception e)
        {
            return e.Message;
        }//catch (Exception e

            return "";
        }//save()

        /// <summary>
        /// Fills type and width from the column's .NET type; other types leave the earlier values
        /// unchanged.
        /// </summary>
        public void SetFromTable(System.Data.DataTable dt, System.Data.DataColumn dc)
        {
            name = dc.ColumnName;
            string s = dc.DataType.FullName;

            if (s == "System.String"){
                fieldlength = 255;
                type = 'C';
            }//if s == "System.String"
            
            if (s == "System.Decimal")
            {
                decimalcount = 8;
                // A width of 26 with 8 decimals leaves 17 places before the point, counting sign.
                fieldlength = 26;
                type = 'N';
            }//if s == "System.Decimal")

            if (s == "System.Double")
            {
	            decimalcount = 4;
                fieldlength = 26;
                type = 'N';
            }//if s == "System.Double")

            if (s == "System.Int32")
            {
                fieldlength = 11;
                type = 'N';
            }//if s == "System.Int32")

            if (s == "System.DateTime") {
                fieldlength = 15;
                type = 'D';
            }//if s == "System.DateTime")

            if (s == "System.Boolean") {
                fieldlength = 1;
                type = 'L';
            }//if s == "System.Boolean")

        }//SetFromTable(System.Data.DataTable)

        /// <summary>
        /// Writes 11 values separated by ";" with byte arrays joined by "|"; FromString reads the
        /// same order, so both must change together.
        /// </summary>
        public override string ToString()
        {

            string s = name + ";"; // Attribute name
            convert.separator = '|';
            s = s + convert.ToString(type) + ";";  //Attribute type 'C' 'N' 'D' etc
            s = s + convert.ToString(reserved1) + ";";
            s = s + convert.ToString(fieldlength) + ";";  //Attribute width
            s = s + convert.ToString(decimalcount) + ";";  //Attribute precision
            s = s + convert.ToString(reserved2) + ";";
            s = s + convert.ToString(WorkAreaId) + ";";
            s = s + convert.ToString(reserved3) + ";";
            s = s + convert.ToString(setfields) + ";";
            s = s + convert.ToString(reserved4) + ";";
            s = s + convert.ToString(indexfieldflag);

            return s;
        }//ToString()

    public bool FromString(string s)
        {
            string[] sarrs = s.Split(';');

            // Text with fewer than 11 parts is rejected and leaves every field unchanged.
            if (sarrs.Length < 11) return false;

            int i = 0;
            name = sarrs[i++];
            type = convert.ToChar(sarrs[i++]);

            convert.separator = '|';
            reserved1 = convert.ToBytes(sarrs[i++]);
            fieldlength = convert.ToInt(sarrs[i++]);
            decimalcount = convert.ToInt(sarrs[i++]);
            reserved2 = convert.ToBytes(sarrs[i++]);
            WorkAreaId = convert.ToInt(sarrs[i++]);
            reserved3 = convert.ToBytes(sarrs[i++]);
            setfields = convert.ToInt(sarrs[i++]);
            reserved4 = convert.ToBytes(sarrs[i++]);
            indexfieldflag = convert.ToInt(sarrs[i++]);

            return true;
        }//FromString()


    }//class DBFfieldattribs


} // namespace Shapes
