/*
 * Drives the main window through xUnit tests. Each test gets a fresh Mainform from Start, which
 * also clears the loaded map, and Dispose throws the window away along with any GIS schema. File
 * dialogs are answered through Ui.Answering with a path, so LoadKML and SaveKML run as if a user
 * had picked the file. The KML test checks a load followed by a save. The shapefile test shows
 * that, with a GIS schema table named like the placemark, saving to a .zip path writes the
 * shapefile and its DBF into the archive.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using Tests.Shared;
using Xunit;

namespace GISRecorder2.Tests
{
    /// <summary>The main window as a user drives it: its start, the menus, and the file menu's Load and Save.</summary>
    public class MainformTests : IDisposable
    {
        readonly Mainform form;
        /// <summary>
        /// A fixed folder under the temp path, shared by all tests and runs; files in it are
        /// overwritten or deleted before use, and the folder itself is never cleared.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "gisrecorder2tests");

        public MainformTests()
        {
            Directory.CreateDirectory(dir);
            form = Start();
        }

        /// <summary>Starts the program afresh, without the last test's map, and shows its window.</summary>
        internal static Mainform Start()
        {
            // The static map outlives the previous test's window, so clearing global.kml here
            // gives each new window an empty map; MapViewTests and SerialDevicesTests start their
            // windows through here too.
            global.kml = null;
            Mainform started = new Mainform();
            started.Show();
            // Processes the window's pending messages so that layout and whatever showing the
            // window sets up have happened before a test inspects controls.
            Application.DoEvents();
            return started;
        }

        public void Dispose()
        {
            form.Dispose();
            GIS.dataset = null;   // a schema made here would turn the next tests' picks into GIS picks
        }

        string WellsKml()
        {
            string path = Path.Combine(dir, "wells.kml");
            // One placemark named Wells, with a NAME field of Well A, at longitude -4.25, latitude
            // 54.86 and height 10 (KML lists lon,lat,alt); the same file is rewritten on each
            // call.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<kml xmlns=\"http://earth.google.com/kml/2.2\"><Document><name>survey</name>" +
                "<Placemark><name>Wells</name><ExtendedData><Data name=\"NAME\"><value>Well A</value></Data></ExtendedData>" +
                "<Point><coordinates>-4.25,54.86,10</coordinates></Point></Placemark></Document></kml>");
            return path;
        }

        [Fact]
        public void StartsToTheMapAndEachMenuOpensItsSubmenu()
        {
            Assert.NotNull(global.zslider);
            Assert.True(form.Controls.Contains(form.image_menu1) && form.image_menu1.Visible);
            Assert.Contains(global.gpsonoff, Ui.Find(form, "mapbox").Controls.Cast<Control>());
            // The map bitmap should exist exactly when the client area has width, so both
            // conditions must hold or neither.
            Assert.Equal(form.ClientSize.Width > 0, global.mapbox_bitmap != null);

            foreach (var menu in new[] { Tuple.Create("file", "file_menu"), Tuple.Create("edit", "edit_menu"), Tuple.Create("method", "method_menu"),
                                         Tuple.Create("graphic", "graphics_menu"), Tuple.Create("utilities", "utils_menu") })
            {
                // Item1 is the name tapped on the menu strip; Item2 is the type name of the
                // submenu, which must then be the only visible control of its type.
                Ui.Tap(form.image_menu1, menu.Item1);
                Control[] open = form.Controls.Cast<Control>().Where(c => c.GetType().Name == menu.Item2 && c.Visible).ToArray();
                Assert.True(open.Length == 1, menu.Item2 + " did not open");
            }
        }

        [Fact]
        public void LoadsAKmlFileAndSavesItAgain()
        {
            string saved = Path.Combine(dir, "saved.kml");
            // Deleting first stops a file from an earlier run from passing the checks below;
            // File.Delete does nothing when the file is absent.
            File.Delete(saved);
            // two GIS panels still open on the window go with the map a Load clears
            DataTable wells = new DataTable("Wells");
            wells.Columns.Add("NAME", typeof(string));
            // Each populate_table call adds a data panel to the form, and none of them may survive
            // the Load.
            for (int i = 0; i < 2; i++) new extenddatacontrol(form).populate_table(wells);
            Ui.Answering(form.LoadKML, Ui.FileDialog(WellsKml()));
            Assert.Equal("Wells", global.kml.rootnode.nodes.OfType<KML.KMLplacemark>().Single().name);
            Assert.Empty(form.Controls.OfType<extenddatacontrol>());

            Ui.Answering(form.SaveKML, Ui.FileDialog(saved));
            string text = File.ReadAllText(saved);
            Assert.Contains("<name>Wells</name>", text);
            Assert.Contains("-4.25,54.86,10", text);
        }

        [Fact]
        public void SavesAGisTableAsAZippedShapefileWithItsDbf()
        {
            Ui.Answering(form.LoadKML, Ui.FileDialog(WellsKml()));
            // A schema table named like the placemark, with type Point, is what makes the save
            // below produce a shapefile; Dispose clears it again.
            GIS.dataset = new DataSet("schema");
            DataTable wells = GIS.dataset.Tables.Add("Wells");
            wells.ExtendedProperties["Type"] = "Point";
            wells.Columns.Add("NAME", typeof(string));

            string zip = Path.Combine(dir, "wells.zip");
            File.Delete(zip);
            Ui.Answering(form.SaveKML, Ui.FileDialog(zip));

            string unzipped = Path.Combine(dir, "unzipped");
            if (Directory.Exists(unzipped)) Directory.Delete(unzipped, true);
            using (ZipFile archive = ZipFile.Read(zip)) archive.ExtractAll(unzipped);
            // The file should hold one shape with one part holding one point, hence the three
            // Single calls; each throws on more or fewer.
            var parts = new Shapes.shapes.ShapeList().ReadShapeFile_exploded(Path.Combine(unzipped, "Wells.shp"));
            coord point = parts.Single().Single().Single();
            Assert.Equal(-4.25, point.x, 9);
            Assert.Equal(54.86, point.y, 9);
            DataTable records = new Shapes.DBFreader(Path.Combine(unzipped, "Wells.dbf")).ReadRawDBFfile();
            // DBF character fields are fixed width and come back padded, so the value is trimmed
            // before comparing.
            Assert.Equal("Well A", ((string)records.Rows.Cast<DataRow>().Single()["NAME"]).Trim());
        }
    }
}
