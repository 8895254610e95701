/*
 * Drives the GeoTIFF loader's main form end to end: each test writes a generated image with
 * GeoTiffFiles, presses the load button through Load, answers the file dialog, the dialogs of that
 * georeferencing route and the closing message, then checks the written .tiles map through
 * ReadTiles. The constructor and Dispose run around every test, saving and restoring PATH and the
 * working folder that the key route depends on.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GISRecorder2;
using Tests.Shared;
using Xunit;

namespace CartoTIFF.Tests
{
    /// <summary>
    /// "Load GeoTIFF" as a user drives it, by each route the form takes to georeference the image,
    /// and GISRecorder2's file › load of the map it writes.
    /// </summary>
    public class LoadGeoTiffTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "cartotifftests");
        readonly string cwd = Environment.CurrentDirectory;
        /// <summary>
        /// Read before any test changes it, so Dispose can restore the PATH that
        /// KeysFromListgeoGeoreferenceTheImage prepends the stub folder to.
        /// </summary>
        readonly string path = Environment.GetEnvironmentVariable("PATH");
        readonly Mainform form;

        public LoadGeoTiffTests()
        {
            Directory.CreateDirectory(dir);
            Environment.CurrentDirectory = dir;   // the key route writes EnumerateTiffTags.txt in the working folder
            form = new Mainform();
            form.Show();
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
            Environment.SetEnvironmentVariable("PATH", path);
            Environment.CurrentDirectory = cwd;
        }

        /// <summary>Load GeoTIFF on the file, answering the dialogs the route opens; returns the saved message.</summary>
        string Load(string tif, params Func<Form, bool>[] routeDialogs)
        {
            // Removes a map left by an earlier run, so ReadTiles can only pass on the file this
            // load writes.
            File.Delete(Path.ChangeExtension(tif, ".tiles"));
            string saved = null;
            // The answers go in the order the dialogs open: the file dialog picking the image,
            // then the route's own dialogs, then the final message, whose text is kept as saved.
            Ui.Answering(() => Ui.Call(form, "button_loadtiff_Click"),
                new[] { Ui.FileDialog(tif) }.Concat(routeDialogs).Concat(new[] { Ui.Message("OK", m => saved = m) }).ToArray());
            return saved;
        }

        /// <summary>The written map's home (the image centre, E 501280 N 5698720 in zone 30N) and its tiles.</summary>
        static TileStore ReadTiles(string tif)
        {
            TileStore store = new TileStore();
            Assert.True(store.read_tile_set(Path.ChangeExtension(tif, ".tiles")));
            // The centre is half of 256 pixels of 10 m from the corner, 500000 + 1280 and 5700000
            // - 1280, checked to three decimals of a degree.
            Assert.Equal(51.4397, global.homeearthcoord.lat, 3);
            Assert.Equal(-2.9816, global.homeearthcoord.lon, 3);
            Assert.NotEmpty(store.tlist);
            return store;
        }

        static string StubDir()
        {
            string d = Path.GetDirectoryName(typeof(LoadGeoTiffTests).Assembly.Location);
            while (!Directory.Exists(Path.Combine(d, "stubs", "listgeo"))) d = Path.GetDirectoryName(d);
            return Path.Combine(d, "stubs", "listgeo");
        }

        [Fact]
        public void KeysFromListgeoGeoreferenceTheImage()
        {
            Environment.SetEnvironmentVariable("PATH", StubDir() + Path.PathSeparator + path);
            string tif = GeoTiffFiles.GeoTiff(Path.Combine(dir, "keys.tif"));
            string[] keys = null;
            string saved = Load(tif, Ui.Dialog<view_keys>(v => { keys = Ui.Field<ListBox>(v, "listBox_keys").Items.Cast<string>().ToArray(); v.Close(); }, null));

            Assert.Contains("ProjectedCSTypeGeoKey (Short,1): PCS_WGS84_UTM_zone_30N", keys);
            // Easting 500000 is the central meridian of UTM zone 30, at 3° W, so the corner's
            // longitude is exactly -3.
            Assert.Contains("Upper Left Earth coordinate: 51.45118221,-3.00000000", keys);
            Assert.Contains("keys.tiles", saved);
            ReadTiles(tif);
        }

        [Fact]
        public void TagsGeoreferenceTheImageWithTheirOwnZone()
        {
            string tif = GeoTiffFiles.GeoTiff(Path.Combine(dir, "tags.tif"));
            Load(tif);

            Assert.Equal(30, Ui.Field<NumericUpDown>(form, "numericUpDown_utmzone").Value);   // the zone from GeoAsciiParams replaces the form's 48
            ReadTiles(tif);
        }

        [Fact]
        public void TagsWithAOneDigitZoneGeoreferenceTheImage()
        {
            // GeoAsciiParams then reads "WGS 84 / UTM zone 9N", so the zone parsed from the text
            // is a single digit.
            string tif = GeoTiffFiles.GeoTiff(Path.Combine(dir, "zone9.tif"), 9);
            string saved = Load(tif);

            Assert.Equal(9, Ui.Field<NumericUpDown>(form, "numericUpDown_utmzone").Value);
            Assert.Contains("zone9.tiles", saved);
        }

        [Fact]
        public void AWorldFileGeoreferencesAPlainTiffInTheFormsZone()
        {
            string tif = GeoTiffFiles.TiffWithWorldFile(Path.Combine(dir, "plain.tif"));
            // A world file carries no zone, so this setting decides it.
            Ui.Field<NumericUpDown>(form, "numericUpDown_utmzone").Value = 30;
            string asked = null;
            // This route opens one more message before the saved one; its text must carry the
            // citation built from the form's zone.
            Load(tif, Ui.Message("OK", m => asked = m));

            Assert.Contains("WGS 84 / UTM zone 30N|WGS 84|", asked);
            ReadTiles(tif);
        }

        [Fact]
        public void GISRecorder2ShowsTheMadeMap()
        {
            string tif = GeoTiffFiles.GeoTiff(Path.Combine(dir, "shown.tif"));
            Load(tif);
            int made = ReadTiles(tif).tlist.Count;

            using (GISRecorder2.Mainform map = new GISRecorder2.Mainform())
            {
                map.Show();
                Application.DoEvents();
                // The map program's load is answered with the .tiles file just written.
                Ui.Answering(map.LoadKML, Ui.FileDialog(Path.ChangeExtension(tif, ".tiles")));

                Assert.Equal(made, global.tilestore.tlist.Count);
                Assert.NotEmpty(map.tiles);   // the tiles the map draws at its zoom
            }
        }
    }
}
