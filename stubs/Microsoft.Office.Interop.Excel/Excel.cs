// Stand-in for Microsoft.Office.Interop.Excel (Excel driven through COM). Excel is a host
// program that cannot run here: this keeps only the members WriteReport1 calls. Opening a
// workbook records the file it names and "shows" nothing.
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform { xlMacintosh = 1, xlWindows = 2, xlMSDOS = 3 }

    public class Application
    {
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public class Workbooks : List<Workbook>
    {
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            if (!File.Exists(Filename))
                throw new FileNotFoundException("Excel cannot find the workbook", Filename);
            Workbook book = new Workbook { FullName = Path.GetFullPath(Filename) };
            Add(book);
            return book;
        }
    }

    public class Workbook
    {
        public string FullName { get; set; }
    }
}
