/*
 * Builds a meter survey spreadsheet with ClosedXML while the form is being constructed, then opens
 * the saved file in a visible Excel instance through Office interop. The constructor writes and
 * styles the title and heading rows. LoadData then reads METER.csv from the program folder and
 * passes each line to AddRow, which fills one sheet row. The shared field RowNo links these steps:
 * it starts at heading row 4, LoadData advances it before each AddRow call, and it ends on the
 * last data row, which sets the table's size.
 */
using System.IO;
using System.Windows.Forms;
using ClosedXML.Excel;
using System.Reflection;
using System.Drawing;
using System;

namespace WriteReport1
{
    public partial class Form1 : Form
    {

        XLWorkbook wb = null;
        IXLWorksheet ws = null;
        /// <summary>
        /// Row of the column headings; after LoadData it holds the last written data row, or stays
        /// 4 if no line was loaded.
        /// </summary>
        public int RowNo = 4;
        public Form1()
        {
            InitializeComponent();

            wb = new XLWorkbook();
            //2. Create a worksheet

            ws = wb.Worksheets.Add("Contacts");

            // headings 

            ws.Cell("B2").Value = "Meter Survey Details";
            ws.Cell("E3").Value = "Meter type (Tick)";
            ws.Cell("I3").Value = "Tariff Class";

            ws.Cell("B4").Value = "Str ID ";
            ws.Cell("C4").Value = "Account No/ Cust ID/ User ID ";
            ws.Cell("D4").Value = "Meter ID";
            ws.Cell("E4").Value = "Prepaid";
            ws.Cell("F4").Value = "Credit";
            ws.Cell("G4").Value = "Single Phase";
            ws.Cell("H4").Value = "Three Phase";
            ws.Cell("I4").Value = "Residential (Tick)";
            ws.Cell("J4").Value = "Commercial (Tick)";
            ws.Cell("K4").Value = "Other";
            ws.Cell("L4").Value = "Activity Code Name";
            ws.Cell("M4").Value = "Telephone";
            ws.Cell("N4").Value = "Email";


            // Computed before LoadData, while RowNo is still 4, so this is always B2:N8 whatever
            // the data size.
            string SRan = "B2:N" + (RowNo + 4).ToString();
            var rngHeaders = ws.Range(SRan);
            // Only the first cell, B2, gets this bold, blue, centered style.
            rngHeaders.FirstCell()
             .Style.Font.SetBold()
             .Fill.SetBackgroundColor(XLColor.CornflowerBlue)
             .Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);

            // Addresses given to rngHeaders.Range are sheet addresses inside B2:N8.
            rngHeaders.Range("B2:N2").Merge();

            rngHeaders.Range("B3:D3").Merge();
            rngHeaders.Range("B3:D3").Style.Fill.BackgroundColor = XLColor.Aqua;


            rngHeaders.Range("E3:H3").Merge();
            rngHeaders.Range("E3:H3").Style.Fill.BackgroundColor = XLColor.Aqua;
            rngHeaders.Range("E3:H3").Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            rngHeaders.Range("E3:H3").Style.Border.LeftBorder = XLBorderStyleValues.Thin;
            rngHeaders.Range("E3:H3").Style.Border.RightBorder = XLBorderStyleValues.Thin;
            rngHeaders.Range("E3:H3").Style.Border.TopBorder = XLBorderStyleValues.Thin;


            rngHeaders.Range("I3:K3").Merge();
            rngHeaders.Range("I3:K3").Style.Fill.BackgroundColor = XLColor.Aqua;
            rngHeaders.Range("I3:K3").Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            rngHeaders.Range("I3:K3").Style.Border.LeftBorder = XLBorderStyleValues.Thin;
            rngHeaders.Range("I3:K3").Style.Border.RightBorder = XLBorderStyleValues.Thin;
            rngHeaders.Range("I3:K3").Style.Border.TopBorder = XLBorderStyleValues.Thin;

            rngHeaders.Range("L3:N3").Merge();
            rngHeaders.Range("L3:N3").Style.Fill.BackgroundColor = XLColor.Aqua;

            // B4:M4 leaves out N4, so the Email heading in N4 gets none of this styling.
            var rng2 = rngHeaders.Range("B4:M4");
            rng2.Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            rng2.Style.Font.Bold = true;
            rng2.Style.Font.FontColor = XLColor.DarkBlue;
            rng2.Style.Fill.BackgroundColor = XLColor.Aqua;



            // data

            LoadData(AppDir() + "\\METER.csv");
            


            // With three CSV data lines RowNo ends at 7, giving B4:N7: row 4 becomes the table
            // header and rows 5 to 7 its body.
            string SRa = "B4:N" + RowNo.ToString();
            var rngData = ws.Range(SRa);
            var RTable = rngData.CreateTable();
            RTable.ShowTotalsRow = true;


            // display

            var usedRange = ws.RangeUsed();

            // The used range runs from B2 to the last written cell, so the thick border frames
            // title, headings and table together.
            usedRange.Style.Border.OutsideBorder = XLBorderStyleValues.Thick; // add thick outside border

            // Done after all data is written, so the widths fit the longest values.
            ws.Columns().AdjustToContents();
            wb.SaveAs(AppDir() + "//Showcase.xlsx");

            Microsoft.Office.Interop.Excel.Application appE;
            // Opens the file just written by SaveAs in a new, visible Excel application for
            // viewing.
            appE = new Microsoft.Office.Interop.Excel.Application();
            appE.Visible = true;
            string sFilename = AppDir() + "//Showcase.xlsx";


            Microsoft.Office.Interop.Excel.Workbook objBook = appE.Workbooks.Open(sFilename, 0, false, 5, "", "", false,
  Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, "", true, false, 0, true, false, false);


        }

        /// <summary>
        /// Writes one CSV record into sheet row RowNo, which the caller must set first. The record
        /// needs at least ten fields: fields 0 to 2 go to B to D and 6 to 9 to K to N, while fields
        /// 3 to 5 each put an X in one of two columns. A shorter record throws, LoadData catches
        /// it, and the rest of the file is skipped.
        /// </summary>
        private void AddRow(string[] row )
        {
            string r;

            r = "B" + System.Convert.ToString(RowNo) ;
            ws.Cell(r).Value = row[0];

            r = "C" + System.Convert.ToString(RowNo);
            ws.Cell(r).Value = row[1];

            r = "D" + System.Convert.ToString(RowNo);
            ws.Cell(r).Value = row[2];

            // Exact match only; any other text, empty included, marks Credit in F.
            if (row[3] == "Prepaid")
            {
                r = "E" + System.Convert.ToString(RowNo);
                ws.Cell(r).Value = "X";
                ws.Cell(r).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            }
            else
            {
                r = "F" + System.Convert.ToString(RowNo);
                ws.Cell(r).Value = "X";
                ws.Cell(r).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            };
            // Case-sensitive substring test, so "Single" and "single phase" both mark G; anything
            // else marks H.
            if (row[4].Contains("ingle"))
            {
                r = "G" + System.Convert.ToString(RowNo);
                ws.Cell(r).Value = "X";
                ws.Cell(r).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            }
            else
            {
                r = "H" + System.Convert.ToString(RowNo);
                ws.Cell(r).Value = "X";
                ws.Cell(r).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            };
            // "Residential" marks I; "Commercial", a blank or any other text marks J.
            if (row[5].Contains("Residential"))
            {
                r = "I" + System.Convert.ToString(RowNo);
                ws.Cell(r).Value = "X";
                ws.Cell(r).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            }
            else
            {
                r = "J" + System.Convert.ToString(RowNo);
                ws.Cell(r).Value = "X";
                ws.Cell(r).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;
            };

            r = "K" + System.Convert.ToString(RowNo);
            ws.Cell(r).Value = row[6];
            
            r = "L" + System.Convert.ToString(RowNo);
            ws.Cell(r).Value = row[7];
            
            r = "M" + System.Convert.ToString(RowNo);
            ws.Cell(r).Value = row[8];
            
            r = "N" + System.Convert.ToString(RowNo);
            ws.Cell(r).Value = row[9];
            
        }
        
        

        /// <summary>
        /// Reads the CSV line by line and discards the first line as a header. Each later line is
        /// split at every comma and written to the next sheet row. Any exception, such as a missing
        /// file or a short record, shows its message and stops loading, but rows already written
        /// stay.
        /// </summary>
        private void LoadData(string filename)
        {
            try
            {
                using (StreamReader sr = new StreamReader(filename))
                {
                    String line = sr.ReadLine();
                    String str = "";
                    while ((str = sr.ReadLine()) != null)
                    {
                        string[] FRow = str.Split(new char[] { ',' });
                        // Incremented before writing, so the first data line lands on row 5, just
                        // under the headings.
                        RowNo = RowNo + 1;
                        AddRow(FRow);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }


        /// <summary>
        /// Returns the folder holding the program's first module; METER.csv is read from there and
        /// Showcase.xlsx is saved there.
        /// </summary>
        public static string AppDir()
        {
            string assembly_path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().
                                                    GetModules()[0].FullyQualifiedName);
            return assembly_path;
        }
    }
}
