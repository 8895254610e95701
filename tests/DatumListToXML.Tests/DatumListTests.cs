/*
 * Exercises the projection and datum list editor through its private handlers: tests load the
 * reference projpres.xml or datums.xml, add, delete, replicate and filter rows through dialogs,
 * import text, WKT and merge files, save, and read results back with a fresh form or a DataSet.
 * Dialogs are answered in the order they open through the shared Ui helpers, and the form's table
 * dt and its grid are read by field name. Saving writes the reference files, so the constructor
 * keeps their bytes and Dispose writes them back after each test.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tests.Shared;
using Xunit;

namespace DatumListToXML.Tests
{
    public class DatumListTests : IDisposable
    {
        /// <summary>
        /// The counts asserted below, six projections and four datums, depend on the content of
        /// these two files.
        /// </summary>
        readonly string projpres = DatumListToXML.RefDir() + "\\projpres.xml";
        readonly string datums = DatumListToXML.RefDir() + "\\datums.xml";
        readonly byte[] projpresBytes, datumsBytes;
        readonly DatumListToXML form = new DatumListToXML();

        public DatumListTests()
        {
            projpresBytes = File.ReadAllBytes(projpres);
            datumsBytes = File.ReadAllBytes(datums);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            File.WriteAllBytes(projpres, projpresBytes);
            File.WriteAllBytes(datums, datumsBytes);
        }

        DataTable Table { get { return Ui.Field<DataTable>(form, "dt"); } }
        DataGridView Grid { get { return Ui.Field<DataGridView>(form, "dataGridView1"); } }

        /// <summary>
        /// Each dialog input is found by the name "field" plus the column word, as in
        /// "fieldCountry".
        /// </summary>
        static void Set(Form f, string field, string text) { Ui.Find(f, "field" + field).Text = text; }

        [Fact]
        public void AddsAUtmRowThroughTheDialogSavesAndReloads()
        {
            Ui.Call(form, "LoadProjpresXML_Click");
            Assert.Equal(6, Table.Rows.Count);
            // KKJ is not in datums.xml, so its SPH cell is pink
            int kkj = Enumerable.Range(0, Table.Rows.Count).First(i => (string)Table.Rows[i]["SPH"] == "KKJ");
            Assert.Equal(System.Drawing.Color.LightPink, Grid.Rows[kkj].Cells["SPH"].Style.BackColor);

            Ui.Answering(() => Ui.Call(form, "button_AddUTM_Click"), Ui.Dialog<FormUTM>(f =>
            {
                Set(f, "Country", "World");
                Set(f, "Name", "UTM WGS84 Zone 31 North");
                ((NumericUpDown)Ui.Find(f, "fieldZone")).Value = 31;
                Set(f, "Segment", "U");
                Set(f, "Datum", "WGS84");
            }, "OK"));
            // Writes projpres.xml, which Dispose puts back afterwards.
            Ui.Call(form, "button_Save_Click");

            var again = new DatumListToXML();
            again.Show();
            Ui.Call(again, "LoadProjpresXML_Click");
            DataTable dt = Ui.Field<DataTable>(again, "dt");
            DataRow row = dt.Rows.Cast<DataRow>().Single(r => (string)r["NAME"] == "UTM WGS84 Zone 31 North");
            // UN comes out as M though the dialog sets no unit, and the zone is stored as the text
            // "31".
            Assert.Equal(new object[] { "UTM", "31", "U", "M", "WGS84" },
                new[] { row["TYPE"], row["ZONE"], row["SEGMENT"], row["UN"], row["SPH"] });

            // the country filter shows that country's rows alone
            var country = Ui.Field<ComboBox>(again, "comboBox_country");
            country.Text = "World";
            Ui.Call(again, "comboBox_country_SelectedIndexChanged");
            // Three rows of the saved file have World as their country, the added one among them.
            Assert.Equal(3, Ui.Field<DataTable>(again, "dt").Rows.Count);
            // saving that country's rows keeps the other countries in the file
            Ui.Call(again, "button_Save_Click");
            again.Dispose();
            var third = new DatumListToXML();
            third.Show();
            Ui.Call(third, "LoadProjpresXML_Click");
            // Six loaded rows plus the added one: the save of the filtered World rows kept the
            // four rows of other countries.
            Assert.Equal(7, Ui.Field<DataTable>(third, "dt").Rows.Count);
            third.Dispose();
        }

        [Fact]
        public void CancelledDialogAddsNothingAndTmDialogFillsItsColumns()
        {
            Ui.Call(form, "LoadProjpresXML_Click");
            Ui.Answering(() => Ui.Call(form, "button_addTransverseMercator_Click"),
                Ui.Dialog<FormTransverseMercator>(f => Set(f, "Name", "Never"), "Cancel"));
            // Cancel leaves the six loaded rows even though a name was typed.
            Assert.Equal(6, Table.Rows.Count);

            Ui.Answering(() => Ui.Call(form, "button_addTransverseMercator_Click"), Ui.Dialog<FormTransverseMercator>(f =>
            {
                Set(f, "Country", "Ireland");
                Set(f, "Name", "Irish Transverse Mercator");
                Set(f, "Datum", "WGS84");
                Set(f, "FalseEasting", "600000");
                Set(f, "FalseNorthing", "750000");
                Set(f, "OriginLatitude", "53 30 0 N");
                Set(f, "CentralMeridian", "8 0 0 W");
                Set(f, "ScaleFactor", "0.99982");
                ((CheckBox)Ui.Find(f, "fieldEastingsnegative")).Checked = true;
            }, "OK"));
            // The new row is appended after the six loaded ones, at index 6.
            DataRow row = Table.Rows[6];
            // The ticked eastings box gives TRUE, while the unticked northings box gives an empty
            // string, not FALSE.
            Assert.Equal(new object[] { "Irish Transverse Mercator", "TM", "600000", "750000", "53 30 0 N", "8 0 0 W", "0.99982", "TRUE", "" },
                new[] { row["NAME"], row["TYPE"], row["FE"], row["FN"], row["OL"], row["CML"], row["SF"], row["ENEG"], row["NNEG"] });
        }

        [Fact]
        public void DeletesAndReplicatesDatumRows()
        {
            Ui.Call(form, "LoadDatumXMLfile_Click");
            Assert.Equal(4, Table.Rows.Count);
            // no row selected: the delete only asks for one
            Grid.ClearSelection();
            Ui.Answering(() => Ui.Call(form, "buttonMinus_Click"), Ui.Message("OK"));
            Assert.Equal(4, Table.Rows.Count);

            // Row 0 of the loaded datums is WGS84; this delete is called without answering any
            // dialog.
            Grid.Rows[0].Selected = true;
            Ui.Call(form, "buttonMinus_Click");
            Assert.Equal(3, Table.Rows.Count);
            Assert.DoesNotContain(Table.Rows.Cast<DataRow>(), r => (string)r[0] == "WGS84");

            // Clicks column 0 of row 1, which after the delete is Ireland 1965, marking it as the
            // row to replicate.
            Ui.Call(form, "dataGridView1_CellClick", Grid, new DataGridViewCellEventArgs(0, 1));
            Ui.Answering(() => Ui.Call(form, "button_replicate_Click"), Ui.Message("Yes"));
            Assert.Equal("Ireland 1965", Table.Rows[1][0]);
            // The copy lands directly below its source with "_copy" added to its name and its
            // other cells, such as column 4, equal.
            Assert.Equal("Ireland 1965_copy", Table.Rows[2][0]);
            Assert.Equal(Table.Rows[1][4], Table.Rows[2][4]);
        }

        [Fact]
        public void TurnsWktIntoProjectionRows()
        {
            Ui.Call(form, "LoadProjpresXML_Click");
            string wkt = "PROJCS[\"OSGB 1936 / British National Grid\",GEOGCS[\"OSGB 1936\",DATUM[\"OSGB_1936\"," +
                "SPHEROID[\"Airy 1830\",6377563.396,299.3249646],TOWGS84[446.448,-125.157,542.06,0.15,0.247,0.842,-20.489]]," +
                "PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"]," +
                "PARAMETER[\"latitude_of_origin\",49],PARAMETER[\"central_meridian\",-2],PARAMETER[\"scale_factor\",0.9996012717]," +
                "PARAMETER[\"false_easting\",400000],PARAMETER[\"false_northing\",-100000],UNIT[\"metre\",1]]";
            string csl = Path.Combine(Path.GetTempPath(), "datumlist-merge.csl");
            // One complete WKT definition and one cut-off line make the two entries the form's
            // message counts.
            File.WriteAllLines(csl, new[] { wkt, "PROJCS[\"broken\"" });
            string counted = null;
            Ui.Answering(() => Ui.Call(form, "button_merge_csl_file_Click"), Ui.FileDialog(csl), Ui.Message("OK", m => counted = m));
            Assert.Equal("There are : 1 valid coordinate systems from 2 entries", counted);
            DataRow row = Table.Rows[Table.Rows.Count - 1];
            // TYPE TM comes from Transverse_Mercator, FE and FN are written with four decimals, UN
            // M from the metre unit, and SPH takes the DATUM name, not the spheroid's.
            Assert.Equal(new object[] { "TM", "400000.0000", "-100000.0000", "M", "OSGB_1936" },
                new[] { row["TYPE"], row["FE"], row["FN"], row["UN"], row["SPH"] });
        }

        [Fact]
        public void ImportsDatumAndProjectionTextFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), "datumlist-test");
            // Starts from an empty folder so nothing from an earlier run is read back.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            string datumText = Path.Combine(dir, "mydatums.txt");
            // The text mixes a starred header line, a six-field OSGB36 line, a blank line and an
            // eleven-field WGS84 line.
            File.WriteAllText(datumText, "* dx,dy,dz,a,e2,name\n375,-111,431,6377563.396,0.00667054,OSGB36\n\n" +
                "0,0,0,6378137,0.00669438,WGS84,1,2,3,4,1\n");
            string datumXml = Path.Combine(dir, "mydatums.xml");
            Ui.Answering(() => Ui.Call(form, "butload_Click"), Ui.FileDialog(datumText));
            Ui.Answering(() => Ui.Call(form, "butsavexml_Click"), Ui.FileDialog(datumXml), Ui.Message("OK"));
            var ds = new DataSet();
            ds.ReadXml(datumXml);
            DataTable saved = ds.Tables[0];
            // sorted by name; six-field lines get blank rotations
            Assert.Equal(new object[] { "OSGB36", "375", "6377563.396", "" }, new[] { saved.Rows[0][0], saved.Rows[0][1], saved.Rows[0][4], saved.Rows[0][6] });
            // In the eleven-field line the name moves to column 0, dx to 1 and a to 4, and the
            // extra values 1,2,3,4,1 fill columns 6 to 10, so columns 6 and 10 both hold "1".
            Assert.Equal(new object[] { "WGS84", "1", "1" }, new[] { saved.Rows[1][0], saved.Rows[1][6], saved.Rows[1][10] });

            var other = new DatumListToXML();
            other.Show();
            string projText = Path.Combine(dir, "myproj.txt");
            // Projection text comes in PROJSTART to PROJEND blocks of "KEY: value" lines.
            File.WriteAllText(projText, "PROJSTART: Irish Grid\nCOUNTRY: Ireland\nTYPE: TM\nCML: 8 0 0 W\nFE: 200000\nPROJEND:\n" +
                "PROJSTART: Local\nTYPE: LCL\nPROJEND:\n");
            string projXml = Path.Combine(dir, "myproj.xml");
            // Loads the blocks into the second form, then saves them through a file dialog and a
            // closing message.
            Ui.Answering(() => Ui.Call(other, "butloadprojpres_Click"), Ui.FileDialog(projText));
            Ui.Answering(() => Ui.Call(other, "butsaveprojpresxml_Click"), Ui.FileDialog(projXml), Ui.Message("OK"));
            ds = new DataSet();
            ds.ReadXml(projXml);
            // the local (LCL) block gives no row
            DataRow row = ds.Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "Irish Grid", "Ireland", "TM", "8 0 0 W", "200000" },
                new[] { row["NAME"], row["COUNTRY"], row["TYPE"], row["CML"], row["FE"] });
            // the saved file loads back into the grid
            Ui.Answering(() => Ui.Call(other, "LoadProjpresXMLsaved_Click"), Ui.FileDialog(projXml));
            Assert.Equal("Irish Grid", Ui.Field<DataTable>(other, "dt").Rows[0]["NAME"]);
            other.Dispose();

            // a line with neither 6 nor 11 fields is refused
            File.WriteAllText(datumText, "1,2,3\n");
            string message = null;
            Ui.Answering(() => Ui.Call(form, "butload_Click"), Ui.FileDialog(datumText), Ui.Message("OK", m => message = m));
            Assert.Contains("6 or 11", message);
        }

        [Fact]
        public void MergesATextFileIntoTheProjections()
        {
            Ui.Call(form, "LoadProjpresXML_Click");
            string merge = Path.Combine(Path.GetTempPath(), "datumlist-merge.txt");
            // The header names the columns and rows are matched on NAME: Irish Grid is updated,
            // and New Grid, which matches nothing, is added.
            File.WriteAllLines(merge, new[] { "NAME,FE,NOTE", "Irish Grid,200001,checked", "New Grid,100,new" });
            string counted = null;
            // A notice opens before the file dialog and the count message after it, each answered
            // OK.
            Ui.Answering(() => Ui.Call(form, "button_merge_textfile_Click"),
                Ui.Message("OK"), Ui.FileDialog(merge), Ui.Message("OK", m => counted = m));
            // NOTE is the only header not already a column of the table.
            Assert.Contains("1 extra columns added", counted);
            DataRow irish = Table.Rows.Cast<DataRow>().Single(r => (string)r["NAME"] == "Irish Grid");
            Assert.Equal(new object[] { "200001", "checked" }, new[] { irish["FE"], irish["NOTE"] });
            Assert.Contains(Table.Rows.Cast<DataRow>(), r => (string)r["NAME"] == "New Grid");
        }
    }
}
