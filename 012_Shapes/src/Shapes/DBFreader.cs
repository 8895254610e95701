using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Shapes;
using System.Data;

namespace Shapes 
{
    /// <summary>
    /// Opens a dBASE file or memory stream, reads the header and records, and builds a DataTable
    /// from them.
    /// </summary>
    public class DBFreader
    {
         private  FileStream      fs            = null;
         private  MemoryStream    ms            = null;
         private  BinaryReader     br            = null;
         public   DataTable       dt            = null;

         private  string        filename      = ""   ;
         public   string        Shapename     = ""   ;

         private  long          filelength    = -1   ;

         public   DBFheader      dbfhead       = new DBFheader ();
         public   DBFrecordlist  dbflist       = new DBFrecordlist();

        /// <summary>
        /// The table name is taken from the file name without its extension.
        /// </summary>
        public DBFreader(string name)
        {
            filename = name;
            Shapename = Path.GetFileNameWithoutExtension(name);
        }

        public DBFreader()
        {
            Shapename = "";
            filename = "";
        }

        public DBFreader(string filename, string tablename)
        {
            this.filename = filename;
            Shapename   = tablename;
        }

        public bool openbinary()
        {
            if (!File.Exists(filename)) return false;
            try
            {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
                filelength = fs.Length;
            }
            catch
            {
                fs = null; br = null; return false;
            }
            return true;
        }

        /// <summary>
        /// Keeps the caller's stream. close() closes it, so the caller must not use it afterwards.
        /// </summary>
        public bool openmemorystreamtoread(ref MemoryStream ms)
        {
            this.ms = ms;
            if(!ms.CanRead)
            {
                this.ms = null;
                MessageBox.Show("Sorry the current memory stream is not readable!");
                return false;
            }
            try
            {
                br = new BinaryReader(ms);
                filelength = ms.Length;
            }
            catch (System.Exception e)
            {
                ms = null; 
                br = null; 
                MessageBox.Show("Sorry there appears to be a problem opening the memorystream for reading. Exception:- " + e.Message);
                return false;
            }
            return true;
        }

        public  bool    open()
        {
            return openbinary();   
        }

        /// <summary>
        /// Closing the reader also closes the stream under it.
        /// </summary>
        public  void    close()
        {
            if(br != null) br.Close();
            if(ms != null) ms.Close();
            ms = null; fs = null; br = null;
        }
        public  void    errorread()
        {
            close();
        }

        public bool ReadHeader()
        {
            return dbfhead.fill(ref br);
        }

	    public DBFfillcode ReadRecords(bool inrawmode)
	    {
            return dbflist.fill(ref br, dbfhead, inrawmode);
	    }

        /// <summary>
        /// Reads in non-raw mode, so each record list starts with the delete flag entry.
        /// </summary>
        public  DataTable ReadDBFfile()
        {
            if( !open() ) return null;
            if( !ReadHeader()) return null;
            if (ReadRecords(false) != DBFfillcode.filleof) return null;  // false means not in RAW mode
            close();
            foreach (DBFrecordobject ro in dbflist.recordlist) ro.fieldvaluelist.RemoveAt(0);  // drop the delete flag entry
            return ConvertToTable();
        }

        /// <summary>
        /// Reads in raw mode, so each record holds exactly one value per field.
        /// </summary>
        public DataTable ReadRawDBFfile()
        {
            if (!open()) return null;
            if (!ReadHeader()) return null;
            if (ReadRecords(true) != DBFfillcode.filleof) return null;  // true means in RAW mode
            close();
            return ConvertToTable();
        }

        /// <summary>
        /// Both read paths build the table as raw: every value is set as text and the column type
        /// does the conversion.
        /// </summary>
        public  DataTable   ConvertToTable()
        {
            dt = StartNewRAWTable(Shapename);
            if (dt == null) return null;
            AddRAWRecordsToDataTable(Shapename);
            return dt;
        }

    // DBF Data types from http://www.dbase.com/Knowledgebase/INT/db7_file_fmt.htm
    //    Dbase Type                  VB type         C# Type     
    //    A(numeric)                  long            long
    //    B (binary)                  n/a             n/a
    //    C(character)                string          string
    //    D(date)                     date            Date            DBF date is "YYYYMMDD" return as string for flexibility
    //    E(double)                   double          double
    //    F(floating point)           double          double
    //    G(general)                  n/a             n/a
    //    H(no idea)                  n/a             n/a
    //    I(long)                     long            int             long
    //    J(no idea)                  n/a             n/a
    //    K(no idea)                  n/a             n/a
    //    L(logical/boolean)          boolean         bool
    //    M(memo)                     n/a             n/a
    //    N(numeric)                  long            long
    //    O(double)                   double          double
    //    P(Picture)                  n/a             n/a
    //    Q(no idea)                  n/a             n/a
    //    R(no idea)                  n/a             n/a
    //    S(no idea)                  n/a             n/a
    //    T(Date/Time)                date            date
    //    U(no idea)                  n/a             n/a
    //    V(varchar)		              n/a             n/a not really implemented in the spec
    //    W(no idea)                  n/a             n/a
    //    X(no idea)                  n/a             n/a
    //    Y(no idea)                  n/a             n/a
    //    Z(no idea)                  n/a             n/a
    //    @(timestamp)                n/a             n/a
    //    +(autoincrement)            long            int
    //    n/a                         integer         short
    //    n/a                         char            byte, char

        private DataTable StartNewTable(string name)
        {
            DataTable localdt = null;
            localdt = new DataTable(name);
            DataColumn dc = null;
            foreach (DBFfieldattribs fa in dbfhead.fieldattribs)
            {
                dc = null;
                switch (fa.type)
                {
                    case 'C':
                        // A character field can store any text, symbols such as square brackets (that 
                        // are normally reserved to distinguish constant from variable names), punctuation, 
                        // and numbers. dBASE limits character field lengths to 254 characters.
                        dc = new DataColumn(fa.name, Type.GetType("System.String"));                             // string
                        break;
                    case 'N':
                        // Numbers are stored with one byte for each digit, decimal point, or plus or minus 
                        // sign. The field can store up to 19 digits.
                        dc = new DataColumn(fa.name, Type.GetType("System.Decimal"));                             // Decimal
                        break;
                    case 'D':
                        // string, return as string for  consistency and users can process the return string as they please
                        // date field YYYYMMDD YEAR (fullyear), MONTH, DAY
                        dc = new DataColumn(fa.name, Type.GetType("System.String"));                              // date
                        break;
                    case 'M':             // Memo
                        dc = new DataColumn(fa.name, Type.GetType("System.String"));                               // memo
                        break;
                    case 'F':
                        dc = new DataColumn(fa.name, Type.GetType("System.Double"));                               // floating point
                        break;
                    case 'P':        // Picture 
                        dc = new DataColumn(fa.name, Type.GetType("System.String"));                              // text. No format
                        break;
                    case 'L':           // Boolean, returns T, True, Y, Yes, N, No, False, F, ? 
                        dc = new DataColumn(fa.name, Type.GetType("System.Boolean"));                             // logical
                        break;
                    case 'I':
                        dc = new DataColumn(fa.name, Type.GetType("System.Int32"));                               // integer
                        break;
                    case 'V':                     // varchar
                        dc = new DataColumn(fa.name, Type.GetType("System.String"));                               // varchar
                        break;
                    case '@':
                        dc = new DataColumn(fa.name, Type.GetType("System.String"));                              // timestamp
                        break;
                    case 'O':
                        dc = new DataColumn(fa.name, Type.GetType("System.Double"));                               // double
                        break;
                    case '+':
                        dc = new DataColumn(fa.name, Type.GetType("System.Int32"));                                // integer
                        break;

                    case 'A':
                        break;

                    case 'B':
                        break;

                    case 'E':
                        break;

                    case 'G':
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

                    case 'T':
                        break;

                    case 'U':
                        break;

                    case 'W':
                        break;

                    case 'X':
                        break;

                    case 'Y':
                        break;

                    default:
                        break;
                }
                if (dc != null)
                {
                    // Keeps the field descriptor text on the column so the layout can be recovered
                    // later.
                    dc.ExtendedProperties.Add("fieldattribs", fa.ToString());
                    localdt.Columns.Add(dc);
                }
            }
            return localdt;
        }

        /// <summary>
        /// Builds columns only while dt is null. A reader that already holds a table keeps its
        /// existing columns.
        /// </summary>
        private DataTable StartNewRAWTable(string name)
        {
            if (dt == null)
            {
                dt = new DataTable(name);
                DataColumn dc = null;
                foreach (DBFfieldattribs fa in dbfhead.fieldattribs)
                {
                    dc = null;
                    switch (fa.type)
                    {
                        case 'C':
                            // A character field can store any text, symbols such as square brackets (that
                            // are normally reserved to distinguish constant from variable names), punctuation,
                            // and numbers. dBASE limits character field lengths to 254 characters.
                            dc = new DataColumn(fa.name, Type.GetType("System.String"));                             // string
                            break;
                        case 'N':
                            // Numbers are stored with one byte for each digit, decimal point, or plus or minus
                            // sign. The field can store up to 19 digits.
                            dc = new DataColumn(fa.name, Type.GetType("System.Decimal"));                             // Decimal
                            break;
                        case 'D':
                            // string, return as string for  consistency and users can process the return string as they please
                            // date field YYYYMMDD YEAR (fullyear), MONTH, DAY
                            dc = new DataColumn(fa.name, Type.GetType("System.String"));                              // date
                            break;
                        case 'M':             // Memo
                            dc = new DataColumn(fa.name, Type.GetType("System.String"));                               // memo
                            break;
                        case 'F':
                            dc = new DataColumn(fa.name, Type.GetType("System.Double"));                               // floating point
                            break;
                        case 'P':        // Picture
                            dc = new DataColumn(fa.name, Type.GetType("System.String"));                              // text. No format
                            break;
                        case 'L':           // Boolean, returns T, True, Y, Yes, N, No, False, F, ?
                            dc = new DataColumn(fa.name, Type.GetType("System.Boolean"));                             // logical
                            break;
                        case 'I':
                            dc = new DataColumn(fa.name, Type.GetType("System.Int32"));                               // integer
                            break;
                        case 'V':                     // varchar
                            dc = new DataColumn(fa.name, Type.GetType("System.String"));                               // varchar
                            break;
                        case '@':
                            dc = new DataColumn(fa.name, Type.GetType("System.String"));                              // timestamp
                            break;
                        case 'O':
                            dc = new DataColumn(fa.name, Type.GetType("System.Double"));                               // double
                            break;
                        case '+':
                            dc = new DataColumn(fa.name, Type.GetType("System.Int32"));                                // integer
                            break;

                        case 'A':
                            break;

                        case 'B':
                            break;

                        case 'E':
                            break;

                        case 'G':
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

                        case 'T':
                            break;

                        case 'U':
                            break;

                        case 'W':
                            break;

                        case 'X':
                            break;

                        case 'Y':
                            break;

                        default:
                            break;
                    }
                    // Field types left out of the switch get no column.
                    if (dc != null)
                    {
                        try
                        {
                            // DataTable throws on a duplicate column name. The error is shown and
                            // null is returned.
                            dt.Columns.Add(dc);
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show("Error exception: " + e.Message);
                            return null;
                        }
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Layout used here: column 1 holds a running row number as text, and value c goes to
        /// column c + 2.
        /// </summary>
        private bool AddRecordsToDataTable(string name)
        {
            DataTable   localdt = new DataTable(name);
            if (localdt == null) return false;
            System.Data.DataColumnCollection dtc = localdt.Columns;
            int rowid = 0;
            DBFfieldattribs fa0 = dbfhead.fieldattribs[0];
            string svalue = "";
            foreach (DBFrecordobject ro in dbflist.recordlist)
            {
                // add record utilizing column structure
                System.Data.DataRow dr = localdt.NewRow();
                dr[1] = (object)rowid.ToString();                                   // second column is OID for later use 
                for (int c = 0; c < ro.fieldvaluelist.Count; c++)
                {
                    int ii = c + 2;
                    DataColumn dc = dtc[ii];
                    svalue = AddDataRowElement(ref dr, c, dc, ro);

                    if (svalue.Length > 0)
                    {
                        MessageBox.Show("Error converting DBF file to datatables exception: " + svalue);
                        return false;
                    }
                }
                rowid++;
                localdt.Rows.Add(dr);
            }
            return true;
        }

        /// <summary>
        /// Value c goes to the column named after field c. Fields without a column are skipped.
        /// </summary>
        private bool AddRAWRecordsToDataTable(string name)
        {
            if (dt == null) dt = new DataTable(name); 
            System.Data.DataColumnCollection dtc = dt.Columns; 
            DBFfieldattribs fa0 = dbfhead.fieldattribs[0];
            string svalue = "";
            foreach (DBFrecordobject ro in dbflist.recordlist)
            {
                // add record utilizing column structure
                System.Data.DataRow dr = dt.NewRow();
                DataColumn dc = dtc[0];
                for (int c = 0; c < ro.fieldvaluelist.Count; c++)
                {
                    if (!dtc.Contains(dbfhead.fieldattribs[c].name)) continue;
                    dc = dtc[dbfhead.fieldattribs[c].name];
                    int ii = dc.Ordinal;
                    // The returned text is an error message. An empty string means success.
                    svalue = AddRAWDataRowElement(ref dr, c, ii, dc, ro);
                    if (svalue.Length > 0)
                    {
                        MessageBox.Show("Error converting DBF file to datatables exception: " + svalue);
                        return false;
                    }
                }
                dt.Rows.Add(dr);
            }
            return true;
        }

        private string AddDataRowElement(ref DataRow dr, int findex, DataColumn dc, DBFrecordobject ro)
        {
            int index = findex + 2;
            return AddDataRowElement(ref dr, findex, index, dc, ro);
        }
        
        /// <summary>
        /// Empty values are skipped, so the cell stays DBNull. Errors from conversion are returned
        /// as messages rather than thrown.
        /// </summary>
        private string AddDataRowElement(ref DataRow dr, int findex, int index, DataColumn dc, DBFrecordobject ro)
        {
            if (ro.fieldvaluelist[findex] == "") return "";
            // A bool cell is true only when the text is exactly lowercase "true".
            if( dc.DataType==typeof( bool   ) )  {   dr[index] = ro.fieldvaluelist[findex] == "true"   ; }   else
            if( dc.DataType==typeof( char   ) )  {   dr[index] = ro.fieldvaluelist[findex][0]						; }   else
            if( dc.DataType==typeof( string ) ) {   try { dr[index] = Convert.ToString  (ro.fieldvaluelist[findex])       ; }   catch(Exception e) {   return e.Message; }}  else
            if( dc.DataType==typeof( byte   ) )  {   try { dr[index] = Convert.ToByte    (ro.fieldvaluelist[findex])       ; }   catch(Exception e) {   return e.Message; }}  else
            if( dc.DataType==typeof( short  ) )  {   try { dr[index] = Convert.ToInt16   (ro.fieldvaluelist[findex])       ; }   catch(Exception e) {   return e.Message; }}  else
            if( dc.DataType==typeof( int    ) )  {   try { dr[index] = Convert.ToInt32   (ro.fieldvaluelist[findex])       ; }   catch(Exception e) {   return e.Message; }}  else
            if( dc.DataType==typeof( long   ) )  {   try { dr[index] = Convert.ToInt64   (ro.fieldvaluelist[findex])       ; }   catch(Exception e) {   return e.Message; }}  else
            if( dc.DataType==typeof( decimal) )  {   try { dr[index] = Convert.ToDecimal (ro.fieldvaluelist[findex])       ; }	catch(Exception e) {   return e.Message; }}  else
            if( dc.DataType==typeof(DateTime) )  {   try { dr[index] = Convert.ToDateTime(ro.fieldvaluelist[findex])       ; }	catch(Exception e) {   return e.Message; }}  else
            if( dc.DataType==typeof(double  ) )  {	   try { dr[index] = Convert.ToDouble  (ro.fieldvaluelist[findex])       ; }	catch(Exception e) {   return e.Message; }}
            return "";
        }


        /// <summary>
        /// The string is assigned as it is and the DataRow converts it to the column type. A value
        /// that will not convert returns the exception message.
        /// </summary>
        private string AddRAWDataRowElement(ref DataRow dr, int findex, int index, DataColumn dc, DBFrecordobject ro)
        {
            if (ro.fieldvaluelist[findex] == "") return "";
            { try { dr[index] = ro.fieldvaluelist[findex]; } catch (Exception e) { return e.Message; } }
            return "";
        }


    }
}
