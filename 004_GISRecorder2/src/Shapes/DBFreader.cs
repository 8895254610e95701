/*
 * Loads a dBASE-style table file into a System.Data.DataTable. ReadDBFfile runs the steps in
 * order. It opens the file into the shared BinaryReader br. ReadHeader fills dbfhead and leaves
 * the stream at the first record, and ReadRecords fills dbflist with one string list per record.
 * Then it closes the stream and calls ConvertToTable. ConvertToTable builds one typed column for
 * each field type it maps and copies each record's strings into those columns, so the column
 * itself turns text into values. ReadHeader and ReadRecords use whatever br holds, so
 * openmemorystreamtoread can replace the file when they are called directly.
 */
using System.Data;
using System.IO;
using System.Windows.Forms;
using System;


namespace Shapes
{
    public class DBFreader
    {

        private int version = 1001;

        string filename = "";
        /// <summary>
        /// Used as the DataTable name by ConvertToTable.
        /// </summary>
        public string Shapename = "";
        FileStream fs = null;
        MemoryStream ms = null;
        BinaryReader br = null;
        long filelength = -1;

        /// <summary>
        /// dbfhead and dbflist are filled by ReadHeader and ReadRecords and kept after close, so
        /// ConvertToTable works after the stream is gone.
        /// </summary>
        public DBFheader dbfhead = new DBFheader();
        public DBFrecordlist dbflist = new DBFrecordlist();
        /// <summary>
        /// Created by StartNewRAWTable on the first conversion and reused afterwards, so a second
        /// ConvertToTable adds its rows to the same columns.
        /// </summary>
        public System.Data.DataTable dt = null;

        /// <summary>
        /// The table name is the file name without folder or extension: "data/roads.dbf" gives
        /// "roads".
        /// </summary>
        public DBFreader(string name)
        {
            filename = name;
            Shapename = Path.GetFileNameWithoutExtension(name);

        }//DBFreader()


        public DBFreader(){

            Shapename = "";
            filename = "";
        }//DBFreader()

        /// <summary>
        /// Keeps the given table name instead of deriving it from the file name.
        /// </summary>
        public DBFreader(string filename, string tablename)
        {
            this.filename = filename;
            Shapename = tablename;
        }//DBFreader()

        /// <summary>
        /// Opens the file read-only; a missing file or an open failure returns false with fs and br
        /// left null, so ReadHeader must only follow a true result.
        /// </summary>
        public bool openbinary()
        {
            if (!File.Exists(filename)) {
                return false;
            }//if (!File.Exists

            try {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
                filelength = fs.Length;
            }catch (Exception){
                fs = null;
                br = null;
                return false;
            }//catch (Exception ex
            return true;
        }//openbinary()

        /// <summary>
        /// Reads from the caller's stream at its current position instead of a file; a stream that
        /// cannot be read is refused with a message box. ReadDBFfile does not use this path because
        /// it always calls open.
        /// </summary>
        public bool openmemorystreamtoread(ref MemoryStream ms)
        {
            this.ms = ms;
            
            if (!ms.CanRead) {
                this.ms = null;
                MessageBox.Show("Sorry the current memory stream is not readable!");
                return false;
            }//if (!ms.CanRead)

            try {
                br = new BinaryReader(ms);
                filelength = ms.Length;
            } catch (Exception e) {
                ms = null;
                br = null;
                MessageBox.Show("Sorry there appears to be a problem opening the memorystream for reading. Exception:- " + e.Message);
                return false;
            }//catch (Exception ex
            return true;
        }//openmemorystreamtoread()

        public bool open()
        {
            
            return openbinary();
      

        }//open()

        /// <summary>
        /// Closing the BinaryReader also closes the stream under it, which is how the file stream
        /// is released; a memory stream passed to openmemorystreamtoread is closed as well.
        /// </summary>
        public void close()
        {
            if (br != null) br.Close();
            if (ms != null) ms.Close();
            ms = null;
            fs = null;
            br = null;
        }//close()

        public void errorread()
        {
            close();
        }//errorread()


        /// <summary>
        /// Must follow a successful open; on true the stream sits at dbfhead.headerlength.
        /// </summary>
        public bool ReadHeader()
        {
            
            return dbfhead.fill(ref br);
            
        }//ReadHeader()

        
        /// <summary>
        /// In raw mode each record's list holds only field values, so value i belongs to
        /// dbfhead.fieldattribs[i]; otherwise a deletion marker, " " or "*", comes first and shifts
        /// every value index by one.
        /// </summary>
        public DBFfillcode ReadRecords(bool inrawmode)
        {

            return dbflist.fill(ref br, dbfhead, inrawmode);

        }//ReadRecords()


        /// <summary>
        /// Returns null if the file cannot be opened, the header is rejected, or record reading
        /// ends with any code other than filleof.
        /// </summary>
        public System.Data.DataTable ReadDBFfile()
        {

            if (!open()){
                return null;
            }
            
            if (!ReadHeader()){
                return null;
            }

            // Records are read in raw mode, so each value lines up with its own field when
            // ConvertToTable fills the columns.
            DBFfillcode dbfc = ReadRecords(true);
            // filleof is the success code: DBFrecordlist.fill returns it after all counted
            // records, or earlier when a record starts with the end-of-file byte.
            if (dbfc != DBFfillcode.filleof){
                return null;
            }

            close();
        
            return ConvertToTable();

        }//ReadDBFfile()

        /// <summary>
        /// Runs the same steps as ReadDBFfile, also in raw mode.
        /// </summary>
        public System.Data.DataTable ReadRawDBFfile()
        {

            if (!open()){
                    return null;
            }
            
            if (!ReadHeader()){
                    return null;
            }

            DBFfillcode dbfc = ReadRecords(true);
            if (dbfc != DBFfillcode.filleof)
                return null;

            close();


            return ConvertToTable();

        }//ReadRawDBFfile()

        /// <summary>
        /// The result of adding rows is not checked, so dt is returned even when a value failed to
        /// convert; that failure only shows a message box and stops the remaining rows.
        /// </summary>
        public System.Data.DataTable ConvertToTable()
        {

            dt = StartNewRAWTable(Shapename);
            if (dt == null)
            {
                return null;
            }

            bool bb = AddRAWRecordsToDataTable(Shapename);
            return dt;

        }//ConvertToTable()


        /// <summary>
        /// Builds a fresh table in a local variable each call, leaving the dt field untouched;
        /// unlike StartNewRAWTable it attaches descriptor text to each column it creates.
        /// </summary>
        private System.Data.DataTable StartNewTable(string name)
        {

            System.Data.DataTable dt = null;

            dt = new DataTable(name);
            System.Data.DataColumn dc = null;

            // One column per descriptor whose type is mapped, in file order.
            foreach (DBFfieldattribs dfa in dbfhead.fieldattribs) {

                dc = null;

                switch (dfa.type) {
                    case 'C':       //Character
                        dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                        break;
                    case 'N':       //Numeric
                        dc = new DataColumn(dfa.name, Type.GetType("System.Decimal"));
                        break;
                    case 'D':       //Date                   
                        dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                        break;
                    case 'M':       //Memo
                        dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                        break;
                    case 'F':       //Double float                   
                        dc = new DataColumn(dfa.name, Type.GetType("System.Double"));
                        break;
                    case 'B':  //Binary       
                        break;
                    case 'G':  //General
                        break;
                    case 'P':       //Picture
                        dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                        break;
                    case 'L':       //Logical
                        dc = new DataColumn(dfa.name, Type.GetType("System.Boolean"));
                        break;
                    case 'Y':       //Currency
                        break;
                    case 'T':  //DateTime
                        break;
                    case 'X':  //DateTimeOrNull
                        break;
                    case 'I':       //Integer-3 byte char
                        dc = new DataColumn(dfa.name, Type.GetType("System.Int32"));
                        break;
                    case 'V':       //VarChar or Pascal
                        dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                        break;
                    case '@':       //TimeStamp -8 byte char
                        dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                        break;
                    case 'O':  //Double -8 byte char
                        dc = new DataColumn(dfa.name, Type.GetType("System.Double"));
                        break;
                    case '+':       //Autoincrement
                        dc = new DataColumn(dfa.name, Type.GetType("System.Int32"));
                        break;
                    case 'A':  //AutoincrementOrNull
                        break;
                    case 'E':  //AutoincrementOrNull                
                        break;
                    case 'H':  //Varchar(max)
                        break;
                    case 'J':  //nVarchar(max)
                        break;
                    case 'K':  //nChar(field.length)
                        break;
                    case 'Q':  //VarBinary(max)
                        break;
                    case 'R':  //nChar(field.length) Null
                        break;
                    case 'S':  //Char(field.length) Null
                        break;
                    case 'U':  //Char(field.length) Null
                        break;
                    case 'W':  //nvarchar(field.length) Null
        

                        break;

                }//switch

                if (dc != null)
                {
                    dc.ExtendedProperties.Add("fieldattribs", dfa.ToString()); //important: keep the information about the dtype so that
                    //it can be output again as the original type! Otherwise it seems to get reset, e.g. C become a c and becomes unreadable!
                    dt.Columns.Add(dc);

                }//if c!=null

            }//foreach

            return dt;

        }//StartNewTable()

        /// <summary>
        /// Builds columns only when dt is still null; types with no case here get no column, and
        /// their values are skipped when the rows are filled.
        /// </summary>
        private System.Data.DataTable StartNewRAWTable(string name)
        {

            if (dt == null)
            {
                dt = new DataTable(name);
                DataColumn dc = null;

                foreach (DBFfieldattribs dfa in dbfhead.fieldattribs){

                    dc = null;

                    // Same mapping as StartNewTable, so a D field keeps its YYYYMMDD text as a
                    // string and binary, general and currency fields get no column.
                    switch (dfa.type)
                    {
                        case 'C':       //Character
                            dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                            break;
                        case 'N':       //Numeric
                            dc = new DataColumn(dfa.name, Type.GetType("System.Decimal"));
                            break;
                        case 'D':       //Date                   
                            dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                            break;
                        case 'M':       //Memo
                            dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                            break;
                        case 'F':       //Double float                   
                            dc = new DataColumn(dfa.name, Type.GetType("System.Double"));
                            break;
                        case 'B':  //Binary       
                            break;
                        case 'G':  //General
                            break;
                        case 'P':       //Picture
                            dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                            break;
                        case 'L':       //Logical
                            dc = new DataColumn(dfa.name, Type.GetType("System.Boolean"));
                            break;
                        case 'Y':       //Currency
                            break;
                        case 'T':  //DateTime
                            break;
                        case 'X':  //DateTimeOrNull
                            break;
                        case 'I':       //Integer-3 byte char
                            dc = new DataColumn(dfa.name, Type.GetType("System.Int32"));
                            break;
                        case 'V':       //VarChar or Pascal
                            dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                            break;
                        case '@':       //TimeStamp -8 byte char
                            dc = new DataColumn(dfa.name, Type.GetType("System.String"));
                            break;
                        case 'O':  //Double -8 byte char
                            dc = new DataColumn(dfa.name, Type.GetType("System.Double"));
                            break;
                        case '+':       //Autoincrement
                            dc = new DataColumn(dfa.name, Type.GetType("System.Int32"));
                            break;
                        case 'A':  //AutoincrementOrNull
                            break;
                        case 'E':  //AutoincrementOrNull                
                            break;
                        case 'H':  //Varchar(max)
                            break;
                        case 'J':  //nVarchar(max)
                            break;
                        case 'K':  //nChar(field.length)
                            break;
                        case 'Q':  //VarBinary(max)
                            break;
                        case 'R':  //nChar(field.length) Null
                            break;
                        case 'S':  //Char(field.length) Null
                            break;
                        case 'U':  //Char(field.length) Null
                            break;
                        case 'W':  //nvarchar(field.length) Null
                            break;

                    }//switch

                    if (dc != null)
                    {
                        try
                        {
                            // DataColumnCollection.Add throws when a column of that name already
                            // exists, for example two fields with the same name; the build then
                            // returns null, and the dt field keeps the columns added so far.
                            dt.Columns.Add(dc);
                        }
                        catch (Exception e)
                        {

                            MessageBox.Show("Error exception: " + e.Message);
                            return null;
                        }
                    }

                }//foreach


            } //if (dt == null)

            return dt;

        }//StartNewRAWTable()

        

        private bool AddRecordsToDataTable(string name)
        {
            
            DataTable dt = new DataTable(name);
            if (dt == null)
            {
                return false;
            }

            System.Data.DataColumnCollection dcc = dt.Columns;

            

            //iterate list for rows
            int record = 0;
            DBFfieldattribs dfa = dbfhead.fieldattribs[0];
            string ss = "";

            foreach (DBFrecordobject ro in dbflist.recordlist)
            {

                System.Data.DataRow dr = dt.NewRow();
                dr[1] = record.ToString();

                for (int i = 0; i < ro.fieldvaluelist.Count; i++)
                {
                    int dccindex = i + 2;
                    DataColumn dc = dcc[dccindex];

                    ss = AddDataRowElement(ref dr, i, dc, ro);
                    if (ss.Length > 0)
                    {
                        MessageBox.Show("Error converting DBF file to datatables exception: " + ss);
                        return false;
                    }
                    
                }//for i

                record++;
                dt.Rows.Add(dr);

            }//foreach

            return true;
        }//AddRecordsToDataTable()


        /// <summary>
        /// Puts value i of each record into the column named after field i; fields without a
        /// column are skipped.
        /// </summary>
        private bool AddRAWRecordsToDataTable(string name)
        {

            // If no table was built, one without columns is made; every IndexOf below then returns
            // -1 and rows are added with no values.
            if (dt == null) dt = new DataTable(name);
             
            System.Data.DataColumnCollection dcc = dt.Columns;

            //iterate list for rows
            DBFfieldattribs dfa = dbfhead.fieldattribs[0];
            string ss = "";

            // One row per record read, in file order; deleted records are included, because raw
            // mode drops the deletion marker.
            foreach (DBFrecordobject ro in dbflist.recordlist) {
                
                System.Data.DataRow dr = dt.NewRow();


                System.Data.DataColumn dc0 = dcc[0];

                for (int i = 0; i < ro.fieldvaluelist.Count; i++) {
                    // Columns are found by field name because unmapped types leave gaps: for
                    // fields C, B, N the N value (i = 2) goes to column index 1.
                    int index = dcc.IndexOf(dbfhead.fieldattribs[i].name);
                    if (index < 0) continue;
                    DataColumn dc = dcc[index];

                    // On the first value that fails, a message box is shown and the remaining
                    // records are not added; rows already added stay in dt.
                    ss = AddRAWDataRowElement(ref dr, i, index, dc, ro);
                    if (ss.Length > 0)
                    {
                        MessageBox.Show("Error converting DBF file to datatables exception: " + ss);
                        return false;
                    }//if (ss.Length > 0)


                }//for i

                dt.Rows.Add(dr);

            }//foreach

            return true;
        }//AddRAWRecordsToDataTable()

        private string AddDataRowElement(ref System.Data.DataRow dr, int findex, System.Data.DataColumn dc, DBFrecordobject ro)
        {
            // The column index is two past the value index, the same offset AddRecordsToDataTable
            // uses.
            int index = findex + 2;
            return AddDataRowElement(ref dr, findex, index, dc, ro);
        }//AddDataRowElement()

        /// <summary>
        /// Converts according to the column's DataType and returns a conversion error as its
        /// message; an empty value, or a DataType not in the chain, leaves the cell unset, which is
        /// DBNull for a new row without a default.
        /// </summary>
        private string AddDataRowElement(ref System.Data.DataRow dr, int findex, int index, System.Data.DataColumn dc, DBFrecordobject ro)
        {

            if (ro.fieldvaluelist[findex] == "") {return "";}

            if (dc.DataType == typeof(bool))    {
                // Only the exact lowercase text "true" gives true; any other non-empty text gives
                // false.
                dr[index] = ro.fieldvaluelist[findex] == "true";
            }//if
            else {
                if (dc.DataType == typeof(char)){
                        // Stores the first character of the text.
                        dr[index] = ro.fieldvaluelist[findex][0];
                }//if
                else {
                    if (dc.DataType == typeof(System.String)){
                        try
                        {
                                dr[index] = Convert.ToString(ro.fieldvaluelist[findex]);
                        }
                        catch (Exception e)
                        {
                                return e.Message;
                        }
                    }//if
                    else 
                    {
                        if (dc.DataType == typeof(byte)){
                            try
                            {
                                dr[index] = Convert.ToByte(ro.fieldvaluelist[findex]);
                            }
                            catch (Exception e)
                            {
                                return e.Message;
                            }
                        }//if
                        else {
                            if (dc.DataType == typeof(System.Int16)){
                                try
                                {
                                    dr[index] = Convert.ToInt16(ro.fieldvaluelist[findex]);
                                }
                                catch (Exception e)
                                {
                                    return e.Message;
                                }
                            }//if
                            else {
                                if (dc.DataType == typeof(System.Int32)){
                                    try
                                    {
                                        dr[index] = Convert.ToInt32(ro.fieldvaluelist[findex]);
                                    }
                                    catch (Exception e)
                                    {
                                        return e.Message;
                                    }
                                }//if
                                else {
                                    if (dc.DataType == typeof(System.Int64)){
                                        try
                                        {
                                            dr[index] = Convert.ToInt64(ro.fieldvaluelist[findex]);
                                        }
                                        catch (Exception e)
                                        {
                                            return e.Message;
                                        }
                                    }//if
                                    else {
                                        if (dc.DataType == typeof(System.Decimal)){
                                            try
                                            {
                                                dr[index] = Convert.ToDecimal(ro.fieldvaluelist[findex]);
                                            }
                                            catch (Exception e)
                                            {
                                                return e.Message;
                                            }
                                        }//if
                                        else
                                        {
                                            if (dc.DataType == typeof(System.DateTime)){
                                                try
                                                {
                                                    dr[index] = Convert.ToDateTime(ro.fieldvaluelist[findex]);
                                                }
                                                catch (Exception e)
                                                {
                                                    return e.Message;
                                                }
                                            }//if
                                            else {
                                                if (dc.DataType == typeof(System.Double)){
                                                    try
                                                    {
                                                        dr[index] = Convert.ToDouble(ro.fieldvaluelist[findex]);
                                                    }
                                                    catch (Exception e)
                                                    {
                                                        return e.Message;
                                                    }
                                                }//if
                                            }//else
                                        }//else
                                    }//else
                                }//else
                            }//else
                        }//else
                    }//else
                }//else
            }//else

            return "";

        }//AddDataRowElement()

        /// <summary>
        /// Stores the raw text and lets the column convert it to its DataType: "12.50" in a Decimal
        /// column becomes 12.50 and "True" in a Boolean column becomes true; text the column cannot
        /// convert throws, and the message is returned.
        /// </summary>
        private string AddRAWDataRowElement(ref System.Data.DataRow dr, int findex, int index, System.Data.DataColumn dc, DBFrecordobject ro)
        {

            // Empty text, such as an unset logical field or a numeric field of blanks trimmed to
            // nothing, leaves the cell DBNull.
            if (ro.fieldvaluelist[findex] == "") { return ""; }

            try
            {
                dr[index] = ro.fieldvaluelist[findex];
            }
            catch (Exception e)
            {
                return e.Message;
            }

            return "";

        }//AddRAWDataRowElement()
        
    }//class DBFreader

} // namespace Shapes
