/*
 * Drives the main window through its menus, map taps and dialogs to check GIS recording end to
 * end: choosing a projection and schema, digitising points, lines and polygons, filling records,
 * editing a placemark again, and saving or exporting. Menus are opened by taps. Map taps call the
 * form's private mouse handlers directly. Modal dialogs are answered through Ui.Answering with
 * Func<Form, bool> responders. The record form is the exception: AnsweringRecord finds and answers
 * it with a timer while the action runs. Every test starts a new Mainform over shared statics, so
 * Dispose clears the global and GIS state and deletes the config file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using GISRecorderMobile;
using Ionic.Zip;
using Tests.Shared;
using Xunit;

namespace GISRecorder2.Tests
{
    /// <summary>
    /// The GIS side as a user drives it: the projection and the shipped schema (Schemas\Survey.xsd)
    /// chosen in the configuration, points, lines and polygons digitised with their records, the
    /// schema's calculation program (008 Lanbetia as Schemas\SurveyStationCalculations.exe), and
    /// a placemark's record opened again from the edit menu.
    /// </summary>
    public class GisRecordTests : IDisposable
    {
        readonly Mainform form;
        /// <summary>
        /// The Records folder is created when the field is initialised, so the save and export
        /// tests can write into it.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "gisrecorder2tests", "Records")).FullName;

        public GisRecordTests()
        {
            form = MainformTests.Start();
        }

        public void Dispose()
        {
            form.Dispose();
            // Deleting the config file keeps the next test's Mainform from loading the projection
            // and schema chosen here.
            File.Delete(GIS.config_file());
            global.transform = null;
            global.presetused = "";
            global.last_schema = "";
            GIS.dataset = null;
            global.pickob = null;
            global.methodtype = method_type.none;
            global.edittables = false;
        }

        /// <summary>Opens a submenu from the image menu and taps one of its buttons; the graphics menu's buttons share one handler pair.</summary>
        void Menu(string top, string submenu, string button)
        {
            Ui.Tap(form.image_menu1, top);
            // The submenu is found by its type name among visible controls; Single fails if the
            // tap did not open it or if two are showing.
            Control menu = form.Controls.Cast<Control>().Single(c => c.GetType().Name == submenu && c.Visible);
            Ui.Tap(menu, button, menu is graphics_menu ? "button" : null);
        }

        /// <summary>A tap on the map at x, y.</summary>
        void TapMap(int x, int y)
        {
            Control mapbox = Ui.Find(form, "mapbox");
            // A down and an up at the same point is what the map treats as a tap.
            Ui.Call(form, "mapbox_MouseDown", mapbox, Ui.At(x, y));
            Ui.Call(form, "mapbox_MouseUp", mapbox, Ui.At(x, y));
        }

        /// <summary>Answers toolbox_selector: chooses the item and presses its OK picture.</summary>
        static Func<Form, bool> Choose(string item)
        {
            return Ui.Dialog<toolbox_selector>(s =>
            {
                s.selected_string = item;
                Ui.Call(s, "pictureBoxOK_MouseUp", null, Ui.At(5, 5));
            }, null);
        }

        /// <summary>The record form open on the main window, if any.</summary>
        extenddatacontrol OpenRecord()
        {
            // A record form whose result is still None has not yet had OK or cancel pressed, so
            // forms that were already answered are skipped.
            return Ui.All(form).OfType<extenddatacontrol>().FirstOrDefault(r => r.Visible && r.result == DialogResult.None);
        }

        /// <summary>
        /// Runs action; when it opens the record form (which waits for its OK or cancel picture),
        /// fill gets the record's Name/Value rows and the picture ("ok" or "cancel") is pressed.
        /// </summary>
        void AnsweringRecord(Action action, Action<DataTable> fill, string picture, params Func<Form, bool>[] dialogs)
        {
            bool answered = false;
            // Every 50 ms, while Ui.Answering runs the action, the timer looks for a record form
            // that is waiting to be answered.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                extenddatacontrol record = OpenRecord();
                if (record == null) return;
                // The timer stops before the form is filled, so one call answers exactly one
                // record form.
                timer.Stop();
                answered = true;
                fill(Ui.Field<DataTable>(record, "dt"));
                // The picture argument builds the handler name, so "ok" calls
                // pictureBoxok_MouseUp.
                Ui.Call(record, "pictureBox" + picture + "_MouseUp", null, Ui.At(5, 5));
            };
            timer.Start();
            try { Ui.Answering(action, dialogs); }
            finally { timer.Stop(); }
            Assert.True(answered, "the record form never opened");
        }

        static string Value(DataTable record, string name)
        {
            // Column 0 of the record table holds field names and column 1 holds string values;
            // Single throws if a name is missing or repeated.
            return (string)record.Rows.Cast<DataRow>().Single(r => (string)r[0] == name)[1];
        }

        static void Set(DataTable record, string name, string value)
        {
            record.Rows.Cast<DataRow>().Single(r => (string)r[0] == name)[1] = value;
        }

        static List<KML.KMLplacemark> Placemarks()
        {
            var found = new List<KML.KMLplacemark>();
            Collect(global.kml.rootnode, found);
            return found;
        }

        /// <summary>
        /// A depth-first walk collects placemarks at any nesting level in tree order; the tests
        /// index Placemarks()[0] and [1] by that order.
        /// </summary>
        static void Collect(KML.KML.nodeobject node, List<KML.KMLplacemark> found)
        {
            if (node is KML.KMLplacemark) found.Add((KML.KMLplacemark)node);
            foreach (KML.KML.nodeobject child in node.nodes) Collect(child, found);
        }

        static string Data(KML.KMLplacemark placemark, string name)
        {
            return placemark.extendeddata.datalist.Single(d => d.name == name).value;
        }

        /// <summary>utilities › configuration: Projection "British National Grid", Schema "Survey".</summary>
        void ChooseProjectionAndSchema()
        {
            Menu("utilities", "utils_menu", "configuration");
            using (configuration settings = Application.OpenForms.OfType<configuration>().Single())
            {
                Ui.Answering(((Button)Ui.Find(settings, "Projection")).PerformClick, Choose("British National Grid"));
                Ui.Answering(((Button)Ui.Find(settings, "Schema")).PerformClick, Choose("Survey"));
            }
        }

        /// <summary>Types a number on keypad_ENL's key pictures (each on the keypad picture) into the ordinate selected by its box.</summary>
        static void Type(keypad_ENL pad, string box, string number)
        {
            Ui.Call(pad, box + "_MouseDown", null, Ui.At(5, 5));
            // For the level box, an "e" key press follows the number.
            PressKeys(pad, number + (box == "levelbox" ? "e" : ""));
        }

        /// <summary>Taps a keypad's (keypad or keypad_ENL) key pictures, each of which must lie on the keypad picture.</summary>
        internal static void PressKeys(Form pad, string pressed)
        {
            // start holds the key rectangles and s their labels, both indexed 6 by 4. Each typed
            // character presses every key whose label matches it.
            var keys = Ui.Field<Rectangle[,]>(pad, "start");
            var labels = Ui.Field<string[,]>(pad, "s");
            foreach (char c in pressed)
                for (int i = 0; i < 6; i++)
                    for (int j = 0; j < 4; j++)
                        if (labels[i, j] == c.ToString())
                        {
                            // The key is tapped at its centre, so a 40 by 30 key at (10, 20) is
                            // tapped at (30, 35).
                            Point centre = new Point(keys[i, j].X + keys[i, j].Width / 2, keys[i, j].Y + keys[i, j].Height / 2);
                            Assert.True(Ui.Find(pad, "keypadbox").ClientRectangle.Contains(centre), "key " + c + " lies off the keypad picture");
                            Ui.Call(pad, "keypadbox_MouseUp", null, Ui.At(centre.X, centre.Y));
                        }
        }

        [Fact]
        public void TheProjectionAndSchemaChosenInTheConfigurationAreLoadedAtTheNextStart()
        {
            ChooseProjectionAndSchema();
            Assert.Equal("British National Grid", global.transform.preset_name);
            Assert.Equal(new[] { "Station", "Boundary", "Parcel" }, GIS.dataset.Tables.Cast<DataTable>().Select(t => t.TableName));

            // These statics are cleared so the new Mainform can only get the projection and schema
            // back by reading the config file.
            global.transform = null;
            global.presetused = "";
            global.last_schema = "";
            GIS.dataset = null;
            using (Mainform next = new Mainform())
            {
                Assert.Equal("British National Grid", global.transform.preset_name);
                // A non-empty ENL label is taken as a sign that the loaded projection is in use on
                // the new form.
                Assert.NotEqual("", Ui.Field<Label>(next, "labelENL").Text);
                Assert.NotNull(GIS.find_datatable_in_dataset("Station"));
            }
        }

        [Fact]
        public void AnEnteredPointGetsItsRecordWithTheReservedFieldsAndThePlugInsReference()
        {
            ChooseProjectionAndSchema();
            Menu("graphic", "graphics_menu", "point");
            // The keypad_ENL entry, the OK message and the table choice are answered by
            // Ui.Answering, and the record form by AnsweringRecord's timer.
            AnsweringRecord(() => Menu("method", "method_menu", "enterpoint"),
                record =>
                {
                    Assert.Equal("240500.000", Value(record, "EASTINGS"));
                    Assert.Equal("565500.000", Value(record, "NORTHINGS"));
                    Assert.NotEqual("", Value(record, "Survey Date"));
                    Assert.Equal("0500.5500", Value(record, "REFERENCE"));   // the plug-in's 1 m reference
                    Set(record, "COUNT", "2.7");
                },
                "ok",
                Ui.Dialog<keypad_ENL>(pad =>
                {
                    Type(pad, "eastbox", "240500");
                    Type(pad, "northbox", "565500");
                    Type(pad, "levelbox", "0");
                }, null),
                Ui.Message("OK"),
                Choose("Station"));

            KML.KMLplacemark point = Placemarks().Single();
            Assert.Equal("Station", point.name);
            Assert.Equal("0500.5500", Data(point, "REFERENCE"));
            Assert.Equal("3", Data(point, "COUNT"));   // the plug-in rounds it again on OK
        }

        [Fact]
        public void ATapWithThePointPickMakesOnePlacemark()
        {
            Menu("graphic", "graphics_menu", "point");
            Menu("method", "method_menu", "tappoint");
            TapMap(200, 200);
            Assert.Single(Placemarks());
        }

        [Fact]
        public void ALineAndAPolygonAreAcceptedWithTheirRecords()
        {
            ChooseProjectionAndSchema();
            Menu("method", "method_menu", "tappoint");
            // Each tuple holds the graphics button, the schema table and the computed field that
            // must be non-zero once three vertices are tapped.
            foreach (var shape in new[] { Tuple.Create("line", "Boundary", "LENGTH"), Tuple.Create("polygon", "Parcel", "AREA") })
            {
                Menu("graphic", "graphics_menu", shape.Item1);
                Button accept = (Button)Ui.Find(form, "but_draw_accept");
                // The accept button is shown only while a line or polygon is being drawn, and
                // accepting hides it again.
                Assert.True(accept.Visible, "no accept button for a " + shape.Item1);
                TapMap(100, 100);
                TapMap(300, 120);
                TapMap(250, 300);
                AnsweringRecord(accept.PerformClick, record =>
                {
                    // The value is parsed with global.format; a non-zero length or area shows the
                    // schema's calculation ran on the tapped vertices.
                    Assert.NotEqual(0, double.Parse(Value(record, shape.Item3), global.format));
                    Set(record, "NAME", "North " + shape.Item1);
                }, "ok", Choose(shape.Item2));
                Assert.False(accept.Visible);
            }

            Assert.Equal(new[] { "Boundary", "Parcel" }, Placemarks().Select(p => p.name));
            Assert.Equal("North line", Data(Placemarks()[0], "NAME"));
            Assert.Equal("North polygon", Data(Placemarks()[1], "NAME"));
        }

        [Fact]
        public void TwoTapsFarApartPlaceNothingADoubleTapPlacesAPointAndCancelKeepsNoRecord()
        {
            // Two taps 300 ms apart at points far from each other must not count as a double tap.
            TapMap(150, 120);
            System.Threading.Thread.Sleep(300);
            TapMap(450, 320);
            Assert.Empty(Placemarks());

            ChooseProjectionAndSchema();
            // The 1.1 s pause separates the double tap from earlier input; its two taps land on
            // the same spot 300 ms apart.
            System.Threading.Thread.Sleep(1100);
            TapMap(450, 320);
            System.Threading.Thread.Sleep(300);
            AnsweringRecord(() => TapMap(450, 320), record => Set(record, "COUNT", "5"), "cancel", Choose("Station"));
            KML.KMLplacemark point = Placemarks().Single();
            // After cancel the point placemark stays, but it has no table name and no extended
            // data.
            Assert.NotEqual("Station", point.name);
            Assert.Null(point.extendeddata);
        }

        /// <summary>Taps the shape's corners with the tap pick and accepts it into a record of the table.</summary>
        void Record(string shape, string table, params Point[] taps)
        {
            Menu("graphic", "graphics_menu", shape);
            foreach (Point tap in taps) TapMap(tap.X, tap.Y);
            // The empty fill accepts the record with the values the form already holds.
            AnsweringRecord(((Button)Ui.Find(form, "but_draw_accept")).PerformClick, record => { }, "ok", Choose(table));
        }

        [Fact]
        public void EditThenATapOnARecordedPointOpensItsOwnRecordAndOkSavesItOnce()
        {
            ChooseProjectionAndSchema();
            Menu("method", "method_menu", "tappoint");
            Menu("graphic", "graphics_menu", "point");
            AnsweringRecord(() => TapMap(200, 200), record => { }, "ok", Choose("Station"));
            string east = Data(Placemarks()[0], "EASTINGS");
            // A second placemark is recorded so that the edit tap has to pick the point under it,
            // not just the only placemark.
            Record("line", "Boundary", new Point(400, 300), new Point(450, 350));

            Menu("edit", "edit_menu", "edit");
            TapMap(200, 200);
            DataTable rows = Ui.Field<DataTable>(OpenRecord(), "dt");
            Assert.Equal(east, Value(rows, "EASTINGS"));
            Set(rows, "COUNT", "7");
            // OpenRecord is looked up again to press OK on the same form whose table was changed.
            Ui.Call(OpenRecord(), "pictureBoxok_MouseUp", null, Ui.At(5, 5));

            Assert.Null(OpenRecord());
            string saved = Path.Combine(dir, "edited.kml");
            Ui.Answering(form.SaveKML, Ui.FileDialog(saved));
            XElement point = XDocument.Load(saved).Descendants().First(e => e.Name.LocalName == "Placemark");
            // A single name element and a single ExtendedData block show OK saved the edited
            // record once, not as a copy.
            Assert.Equal(new[] { "Station" }, point.Elements().Where(e => e.Name.LocalName == "name").Select(e => e.Value));
            var values = point.Elements().Single(e => e.Name.LocalName == "ExtendedData").Elements().ToDictionary(d => (string)d.Attribute("name"), d => d.Value);
            Assert.Equal(east, values["EASTINGS"]);
            Assert.Equal("7", values["COUNT"]);
        }

        [Fact]
        public void APolygonOfFourTapsIsOneClosedRingInTheZippedShapefileAndCsv()
        {
            ChooseProjectionAndSchema();
            Menu("method", "method_menu", "tappoint");
            Record("polygon", "Parcel", new Point(100, 100), new Point(300, 100), new Point(300, 300), new Point(100, 300));

            // saved as parcel.zip or parcel.csv into a folder with capitals, both are zipped as parcel.zip
            Func<string, string, string> exported = (name, file) =>
            {
                string unzipped = Path.Combine(dir, "unzipped");
                // The old extraction is removed so that a Parcel.shp left from an earlier export
                // cannot satisfy the next read.
                if (Directory.Exists(unzipped)) Directory.Delete(unzipped, true);
                Ui.Answering(form.SaveKML, Ui.FileDialog(Path.Combine(dir, name)));
                using (ZipFile archive = ZipFile.Read(Path.Combine(dir, "parcel.zip"))) archive.ExtractAll(unzipped);
                return Path.Combine(unzipped, file);
            };
            // Single().Single() asserts exactly one shape with exactly one ring.
            List<coord> ring = new Shapes.shapes.ShapeList().ReadShapeFile_exploded(exported("parcel.zip", "Parcel.shp")).Single().Single();
            // Four taps plus a repeat of the first vertex that closes the ring give 5 points.
            Assert.Equal(5, ring.Count);
            Assert.True(ring[0].x == ring[4].x && ring[0].y == ring[4].y, "the shapefile's ring is not closed");
            // Row 1 is the parcel's data row. Splitting into at most 5 parts keeps the whole
            // geometry in the fifth part, and its space-separated tuples are the vertices: 4 taps
            // give 5, with the first equal to the last.
            string[] tuples = File.ReadAllLines(exported("parcel.csv", "Parcel.csv"))[1].Split(new[] { ',' }, 5)[4].Split(' ');
            Assert.Equal(5, tuples.Length);
            Assert.Equal(tuples[0], tuples[4]);
        }
    }
}
