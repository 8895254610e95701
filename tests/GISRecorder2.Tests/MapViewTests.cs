/*
 * Tests the map window through its own handlers. Private mouse and click handlers are called by
 * name with Ui.Call, and dialogs are answered in the order they appear with Ui.Answering. Results
 * are read from static global state: global.mapbox_bitmap for what was drawn, and
 * TileProgram.ScreenPixelPos for where an earth coordinate lands on screen. Each test starts a
 * fresh window through MainformTests.Start with no tile store. Tests that save settings delete the
 * config file afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GISRecorderMobile;
using Tests.Shared;
using Xunit;

namespace GISRecorder2.Tests
{
    /// <summary>
    /// The map as the user moves it: a tile map panned and zoomed, the ruler, loads shown where
    /// their data is, the settings form, and graphics › DXF/DWG: a drawing in map coordinates
    /// in a folder with capitals converted to XYZ, LLA and LLI beside it, each loaded back onto the
    /// map; method › GIS walk's outline.
    /// </summary>
    public class MapViewTests : IDisposable
    {
        readonly Mainform form;
        readonly PictureBox mapbox;
        readonly string dir = Path.Combine(Path.GetTempPath(), "gisrecorder2mapview");
        /// <summary>
        /// The conversions write their outputs beside the drawing in this folder, which the DXF
        /// test empties of everything but Site.dxf before it starts.
        /// </summary>
        readonly string dxfdir = Path.Combine(Path.GetTempPath(), "gisrecorder2dxf", "DxfIn");

        public MapViewTests()
        {
            Directory.CreateDirectory(dir);
            // Dropping the tile store before the window starts keeps a tile map loaded by an
            // earlier test from being drawn under this one; Dispose drops it again.
            global.tilestore = null;
            form = MainformTests.Start();
            mapbox = (PictureBox)Ui.Find(form, "mapbox");
        }

        public void Dispose()
        {
            global.tilestore = null;
            form.Dispose();
        }

        Control Submenu(string tap, string name)
        {
            Ui.Tap(form.image_menu1, tap);
            // Matches by control name or by type name; Single throws unless exactly one control
            // matches, so a second open submenu fails the test.
            return form.Controls.Cast<Control>().Single(c => c.Name == name || c.GetType().Name == name);
        }

        void Drag(Point from, Point to)
        {
            // A press, one move and a release through the form's private handlers; when from
            // equals to, this amounts to a click at that point, as the ruler test uses it.
            Ui.Call(form, "mapbox_MouseDown", mapbox, Ui.At(from.X, from.Y));
            Ui.Call(form, "mapbox_MouseMove", mapbox, Ui.At(to.X, to.Y));
            Ui.Call(form, "mapbox_MouseUp", mapbox, Ui.At(to.X, to.Y));
        }

        static bool Red(Bitmap bitmap, Point p)
        {
            Color c = bitmap.GetPixel(p.X, p.Y);
            // The loose bounds count any strongly red pixel, not just pure 255,0,0.
            return c.R > 200 && c.G < 120 && c.B < 120;
        }

        [Fact]
        public void ATileMapPansAndZoomsUnderTheMap()
        {
            // one red tile at the map's zoom, its home at the tile's middle
            int zoom = global.zoomlevel;
            // The column and row of the tile holding this point at the current zoom; the casts
            // below drop the fractions to name the tile.
            TileCoordinate at = new TileCoordinate(new EarthCoordinate(54.8613, -4.2571, 0), zoom);
            Tile tile = new Tile(zoom, (int)at.column, (int)at.row, global.imagetype);
            tile.bmp = new Bitmap(global.blocksize, global.blocksize);
            using (Graphics g = Graphics.FromImage(tile.bmp)) g.Clear(Color.Red);
            TileStore store = new TileStore();
            // Adding 0.5 to the tile's whole column and row gives its centre, so home sits in the
            // middle of the red square and stays inside it after small moves.
            store.homeearthcoord = new TileCoordinate(tile.x + 0.5, tile.y + 0.5, zoom).EarthCoord();
            store.tlist.Add(tile);
            string file = Path.Combine(dir, "red.tiles");
            Assert.True(store.write_tile_set(file));

            Load(file);
            EarthCoordinate home = global.tilestore.homeearthcoord;
            Point before = TileProgram.ScreenPixelPos(home);
            Assert.True(Red(global.mapbox_bitmap, before));

            Drag(new Point(150, 150), new Point(90, 110));
            Point after = TileProgram.ScreenPixelPos(home);
            // The drag from (150,150) to (90,110) moves by -60, -40, so home must move the same
            // way on screen; the one-pixel range allows for rounding.
            Assert.InRange(after.X - before.X, -61, -59);   // the map follows the drag to the pixel
            Assert.InRange(after.Y - before.Y, -41, -39);
            Assert.True(Red(global.mapbox_bitmap, after));

            // past the file's zooms its tile is drawn scaled, under the map's positions
            global.zslider.mousePlus();
            Assert.Equal(zoom + 1, global.zoomlevel);
            Point zoomed = TileProgram.ScreenPixelPos(home);
            Assert.True(Red(global.mapbox_bitmap, zoomed));
            // One zoom higher, the tile spans blocksize pixels on either side of home, so a point
            // three quarters of blocksize to the right (192 px when blocksize is 256) must still
            // be red.
            Assert.True(Red(global.mapbox_bitmap, new Point(zoomed.X + global.blocksize * 3 / 4, zoomed.Y)));
        }

        [Fact]
        public void TheRulersLineIsOnTheMapAsItIsShown()
        {
            Control edit = Submenu("edit", "edit_menu");
            // Pressing and releasing the ruler button on the edit submenu comes first, so the two
            // map clicks below set the ruler's ends.
            Ui.Call(edit, "pictureBoxRuler_MouseDown", edit, Ui.At(5, 5));
            Ui.Call(edit, "pictureBoxRuler_MouseUp", edit, Ui.At(5, 5));

            // what each paint of the map box puts on the screen
            Bitmap shown = null;
            // mapbox_Paint is private, so it is found by reflection and bound to this form as a
            // PaintEventHandler.
            MethodInfo paint = typeof(Mainform).GetMethod("mapbox_Paint", BindingFlags.Instance | BindingFlags.NonPublic);
            PaintEventHandler theirs = (PaintEventHandler)Delegate.CreateDelegate(typeof(PaintEventHandler), form, paint);
            // Removal works because a delegate for the same method and target compares equal.
            // Re-adding it after the capture makes the capture run first on each paint, so shown
            // is the bitmap as the form's paint handler receives it.
            mapbox.Paint -= theirs;
            // Cloned so that later drawing into global.mapbox_bitmap cannot change what was
            // captured.
            mapbox.Paint += (s, e) => shown = (Bitmap)global.mapbox_bitmap.Clone();
            mapbox.Paint += theirs;

            Drag(new Point(60, 150), new Point(60, 150));
            Drag(new Point(260, 150), new Point(260, 150));
            Application.DoEvents();
            Assert.NotNull(global.Distearth2);
            // (110,150) lies on the row of both clicks, between x 60 and 260, so the ruler's line
            // must pass through it.
            Assert.True(Red(shown, new Point(110, 150)));
        }

        [Fact]
        public void ACsvFarFromTheViewIsShownAndTheGpsButtonStaysAfterLoads()
        {
            string kml = Path.Combine(dir, "wells.kml");
            File.WriteAllText(kml, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<kml xmlns=\"http://earth.google.com/kml/2.2\"><Document><name>survey</name>" +
                "<Placemark><name>Wells</name><Point><coordinates>-4.25,54.86,10</coordinates></Point></Placemark></Document></kml>");
            // The KML puts the view near -4.25, 54.86, far from the CSV's point at 51.5081,
            // -0.0761.
            Load(kml);
            Control file = Submenu("file", "file_menu");
            Ui.Tap(file, "new");

            string csv = Path.Combine(dir, "tower.csv");
            File.WriteAllText(csv, "Tower,51.5081,-0.0761,12\n");
            Load(csv);
            // Starting from the KML's view, the tower is far outside the map box, so the load must
            // move the view to it.
            Assert.True(mapbox.ClientRectangle.Contains(TileProgram.ScreenPixelPos(new EarthCoordinate(51.5081, -0.0761, 0))));
            Assert.Contains(global.gpsonoff, mapbox.Controls.Cast<Control>());
            // Removes the settings file that GIS.config_file names, so its contents do not carry
            // over into later tests.
            File.Delete(GIS.config_file());
        }

        [Fact]
        public void TheSettingsFormRefusesANumberTooLargeForItsSetting()
        {
            Control utils = Submenu("utilities", "utils_menu");
            Ui.Tap(utils, "configuration");
            configuration settings = Application.OpenForms.OfType<configuration>().Single();
            int radius = global.searchradius;
            double grid = global.GridSize;
            // 99999999999999 is beyond the range of an int such as searchradius, so that setting
            // must keep its old value while the valid grid size is still applied.
            Ui.Find(settings, "searchradius").Text = "99999999999999";
            Ui.Find(settings, "GridSize").Text = "250";
            Ui.Call(settings, "ok_Click");
            Assert.Equal(radius, global.searchradius);
            Assert.Equal(250, global.GridSize);
            // OK still closes the form after refusing the one value.
            Assert.True(settings.IsDisposed);
            // Restores the static grid size, which would otherwise stay 250 for later tests.
            global.GridSize = grid;
            File.Delete(GIS.config_file());
        }

        /// <summary>A line, a closed polyline and a circle, a few hundred metres across, in British National Grid metres.</summary>
        string Drawing()
        {
            Directory.CreateDirectory(dxfdir);
            string path = Path.Combine(dxfdir, "Site.dxf");
            // In these DXF group codes, 0 starts an entity, 8 is the layer, 62 the colour (1 red,
            // 5 blue), 10/20 and 11/21 are point X/Y, 70 with value 1 closes the polyline, and 40
            // is the radius. The red line runs from (260000,565000) to (260300,565300), and the
            // circle is centred on its midpoint (260150,565150).
            File.WriteAllText(path, string.Join("\n", new[] {
                "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "0", "62", "1", "10", "260000", "20", "565000", "11", "260300", "21", "565300",
                "0", "LWPOLYLINE", "8", "0", "62", "5", "70", "1", "10", "260000", "20", "565300", "10", "260300", "20", "565300", "10", "260300", "20", "565000",
                "0", "CIRCLE", "8", "0", "62", "1", "10", "260150", "20", "565150", "40", "100",
                "0", "ENDSEC", "0", "EOF" }) + "\n");
            return path;
        }

        void Load(string file)
        {
            // Every load, whatever the file's type, goes through LoadKML, with its file dialog
            // answered by the path.
            Ui.Answering(form.LoadKML, Ui.FileDialog(file));
        }

        /// <summary>graphics › DXF/DWG, Load each drawing in a batch of its own, press a Convert button, then OK.
        /// An output folder that is gone is answered by the open failure's message.</summary>
        void ConvertDrawing(string button, string outputfolder, params string[] dxfs)
        {
            // Handlers are used in the order the dialogs appear: the DXFConvert form first; inside
            // it one file dialog per Loadbutton_Click, answered by the paths in turn; then, for an
            // output folder, the failure message.
            Ui.Answering(() =>
            {
                Control menu = Submenu("graphic", "graphics_menu");
                Ui.Tap(menu, "dxf", "button");
            },
            new[] { Ui.Dialog<DXFConvert>(f =>
            {
                // Each Load click opens a file dialog, and its path comes from the matching
                // FileDialog handler rather than from the loop variable.
                foreach (string dxf in dxfs) Ui.Call(f, "Loadbutton_Click");
                if (outputfolder != null) Ui.Find(f, "OutPutPathbutton1").Text = outputfolder;
                Ui.Call(f, button);
                Ui.Call(f, "pictureBoxok_Click");
            }, null) }.Concat(dxfs.Select(Ui.FileDialog)).Concat(outputfolder == null ? new Func<Form, bool>[0] : new[] { Ui.Message("OK") }).ToArray());
        }

        [Fact]
        public void ADrawingConvertsToXyzLlaAndLliAndEachLoadsOntoTheMap()
        {
            // The drawing's coordinates are British National Grid metres, so this transform must
            // be loaded before converting and before middle and quarter are worked out.
            global_gps.transform_load("British National Grid");
            string dxf = Drawing();
            // Clears the outputs of earlier runs so that every file checked below was written by
            // this test.
            foreach (string old in Directory.GetFiles(dxfdir).Where(f => f != dxf)) File.Delete(old);
            string earlier = Path.Combine(dxfdir, "Earlier.dxf");
            File.Copy(dxf, earlier);
            // Two drawings go in one batch; Earlier.XYZ appearing shows the batch converts more
            // than its last file.
            ConvertDrawing("button1_Click", null, earlier, dxf);
            Assert.True(File.Exists(Path.Combine(dxfdir, "Earlier.XYZ")));
            ConvertDrawing("button2_Click", null, dxf);
            ConvertDrawing("button_convertLLI_Click", null, dxf);
            // This output folder does not exist; the handler list answers the failure message with
            // OK.
            ConvertDrawing("button1_Click", Path.Combine(dxfdir, "gone"), dxf);

            EarthCoordinate middle = new EarthCoordinate(), quarter = new EarthCoordinate();
            Assert.True(global.Transform_to_earthcoord(ref middle, new coord(260150, 565150, 0)));
            // (260075,565075) lies a quarter of the way along the red line, 75 of its 300 m in
            // both X and Y.
            Assert.True(global.Transform_to_earthcoord(ref quarter, new coord(260075, 565075, 0)));

            Load(Path.Combine(dxfdir, "Site.XYZ"));
            // Three entities give three nodes: the line, the polyline and the circle.
            Assert.Equal(3, global.kml.rootnode.nodes.Count);
            Assert.True(mapbox.ClientRectangle.Contains(TileProgram.ScreenPixelPos(middle)));
            Load(Path.Combine(dxfdir, "Site.LLA"));
            // No New comes between the loads, so the LLA's three nodes join the XYZ's three.
            Assert.Equal(6, global.kml.rootnode.nodes.Count);

            // file › New, then the tiles the LLI conversion wrote, drawn as the map zooms in
            Ui.Tap(Submenu("file", "file_menu"), "new");
            Load(Path.Combine(dxfdir, "Site_0.LLM"));
            while (global.zoomlevel < 18) global.zslider.mousePlus();
            Point p = TileProgram.ScreenPixelPos(quarter);
            // Range(-2, 5) tries x offsets -2 to 2, allowing the red line to fall a couple of
            // pixels either side of the projected quarter point.
            Assert.True(Enumerable.Range(-2, 5).Any(d => global.mapbox_bitmap.GetPixel(p.X + d, p.Y).R > 200 && global.mapbox_bitmap.GetPixel(p.X + d, p.Y).G < 100));
            File.Delete(GIS.config_file());
        }

        [Fact]
        public void TheWalksCompletedOutlineHasNoEdgeToTheCorner()
        {
            Bitmap drawn = null;
            // The dialogs come in this order: an OK message, then the walk form; inside the walk
            // form, each leg opens a keypad answered with the keys 20e.
            Ui.Answering(() => Ui.Tap(Submenu("method", "method_menu"), "giswalk"), Ui.Message("OK"), Ui.Dialog<walkabout>(walk =>
            {
                foreach (string turn in new[] { "up", "right", "down" })
                {
                    // Each leg presses an arrow (up, then right, then down) and releases the walk
                    // button, which opens the keypad for the leg's 20.
                    Ui.Call(walk, "picture" + turn + "arrow_MouseDown", null, Ui.At(5, 5));
                    Ui.Answering(() => Ui.Call(walk, "picturewalk_MouseUp", null, Ui.At(5, 5)),
                        Ui.Dialog<keypad>(pad => GisRecordTests.PressKeys(pad, "20e"), null));
                }
                Ui.Call(walk, "picturecomplete_MouseUp", null, Ui.At(5, 5));
                // The private screen bitmap is copied before Cancel so it can still be checked
                // after the walk form has gone.
                drawn = new Bitmap(Ui.Field<Bitmap>(walk, "screen"));
                Ui.Call(walk, "picturecancel_MouseUp", null, Ui.At(5, 5));
            }, null));
            // Pixel (1,1) by the top-left corner must stay white: completing the outline adds no
            // edge running to the corner.
            Assert.Equal(Color.White.ToArgb(), drawn.GetPixel(1, 1).ToArgb());
        }

        [Fact]
        public void AKeypadTakesALaserDistanceAndAReticuleHeightToTheLastDecimal()
        {
            double value = 0;
            keypad pad = null;
            Ui.Answering(() => { pad = new keypad(ref value); pad.ShowDialog(); }, Ui.Dialog<keypad>(k =>
            {
                k.ExternalStringInput("20.257", 0, 90, 20.257);   // a laser shot, as the laser hands it to an open keypad
                GisRecordTests.PressKeys(k, "e");
            }, null));
            // Exact equality: no digit of 20.257 may be lost or rounded.
            Assert.Equal(20.257, pad.doubleval);

            // the reticule button: a middle shot of 20 m at zenith 80 degrees, then the reticule reading 0 & 2 (0.5 degrees)
            Ui.Answering(() => { pad = new keypad(ref value); pad.ShowDialog(); }, Ui.Dialog<keypad>(k =>
            {
                Control laser = Ui.Find(k, "LaserBox"), box = Ui.Find(k, "keypadbox");
                Size size = box.Size;
                // A click near LaserBox's right edge; its OK message is answered by feeding the
                // second shot, and the chooser that follows picks index 1.
                Ui.Answering(() => Ui.Call(k, "LaserBox_MouseUp", null, Ui.At(laser.Width - 5, 5)),
                    Ui.Message("OK", _ => k.ExternalStringInput("20.000", 0, 80, 20)),
                    Ui.Dialog<MessageBoxCustom>(m => Ui.Field<ComboBox>(m, "CBox").SelectedIndex = 1, null));
                Assert.Equal(size, box.Size);
                GisRecordTests.PressKeys(k, "e");
            }, null));
            // 0.172 is the horizontal distance, 20 × sin 80° = 19.696 m, times tan 0.5° =
            // 0.008727, rounded to three decimals.
            Assert.Equal(0.172, pad.doubleval);
        }
    }
}
