/*
 * Writes a three-row METER.csv into the folder Form1.AppDir returns and deletes any earlier
 * Showcase.xlsx. It then only constructs and disposes a Form1, so creating the form is expected to
 * write the workbook. The test reads the book back and pins the Contacts sheet: a merged title
 * over B2:N2, merged group headers on row 3, one X per chosen category, emails in column N and a
 * single table with a totals row.
 */
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Xunit;

namespace WriteReport1.Tests
{
    public class ShowcaseTests
    {
        [Fact]
        public void WritesTheContactsSheetFromMeterCsv()
        {
            string dir = Form1.AppDir();
            File.WriteAllText(Path.Combine(dir, "METER.csv"),
                "StrID,Account,MeterID,Type,Phase,Class,Other,Activity,Telephone,Email\n" +
                "S1,A100,M1,Prepaid,Single,Residential,,Read,0123,a@x.example\n" +
                "S2,A200,M2,Credit,Three,Commercial,Shop,Fix,0456,b@x.example\n" +
                "S3,A300,M3,Prepaid,single,Residential,,Read,0789,c@x.example\n");
            string book = Path.Combine(dir, "Showcase.xlsx");
            // Deleting first means the workbook opened below can only come from this run;
            // File.Delete does not throw when the file is absent.
            File.Delete(book);

            new Form1().Dispose();

            using (var wb = new XLWorkbook(book))
            {
                var ws = wb.Worksheet("Contacts");
                Assert.Equal("Meter Survey Details", ws.Cell("B2").GetString());
                // Row 3 groups the category columns: E:F holds the two types, G:H the two phases
                // and I:K the classes.
                Assert.Contains(ws.MergedRanges, r => r.RangeAddress.ToString() == "B2:N2");
                Assert.Contains(ws.MergedRanges, r => r.RangeAddress.ToString() == "E3:H3");
                Assert.Contains(ws.MergedRanges, r => r.RangeAddress.ToString() == "I3:K3");
                // row 5 is S1: Prepaid, Single, Residential; row 6 is S2: Credit, Three, Commercial
                Assert.Equal("S1", ws.Cell("B5").GetString());
                Assert.Equal("X", ws.Cell("E5").GetString());
                Assert.Equal("X", ws.Cell("G5").GetString());
                Assert.Equal("X", ws.Cell("I5").GetString());
                Assert.Equal("", ws.Cell("E6").GetString());
                Assert.Equal("X", ws.Cell("F6").GetString());
                Assert.Equal("X", ws.Cell("H6").GetString());
                Assert.Equal("X", ws.Cell("J6").GetString());
                // S3's phase is "single" in lower case and is still expected to be marked in G, so
                // the phase match is expected to ignore case.
                Assert.Equal("X", ws.Cell("G7").GetString());
                Assert.Equal("c@x.example", ws.Cell("N7").GetString());
                var table = ws.Tables.Single();
                // Header on row 4 and data rows 5 to 7 for S1 to S3, so the totals row shown below
                // lands on row 8.
                Assert.Equal("B4:N8", table.RangeAddress.ToString());
                Assert.True(table.ShowTotalsRow);
            }
        }
    }
}
