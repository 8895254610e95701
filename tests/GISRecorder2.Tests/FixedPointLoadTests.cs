/*
 * Checks that File › Load of a .fxd file turns lines of x, y, altitude and name into KML
 * placemarks in degrees. Lines before a PRESET line are read as longitude and latitude, and lines
 * after it are read in that projection. A line that is not a point adds nothing. Each test gets a
 * scratch folder and a freshly started Mainform, and the form is disposed afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Tests.Shared;
using Xunit;

namespace GISRecorder2.Tests
{
    /// <summary>The file menu's Load of a FIXED POINT Data (.fxd) file: WelbeLor's fixed-point text.</summary>
    public class FixedPointLoadTests : IDisposable
    {
        readonly Mainform form;
        readonly string dir = Path.Combine(Path.GetTempPath(), "gisrecorder2tests");

        public FixedPointLoadTests()
        {
            Directory.CreateDirectory(dir);
            form = MainformTests.Start();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        [Fact]
        public void LoadsItsPointsInDegreesAndInThePresetProjectionAsPlacemarks()
        {
            string kept = global.presetused;
            // The Mast line needs real UTM coordinates, so a known point is projected with that
            // preset and the earlier preset is put back. The load must then switch projection from
            // the file alone and leave the map's own preset as it was.
            global.transform_load("UTM WGS84 Zone 30 North");
            coord enl = null;
            Assert.True(global.Transform_to_coord(new EarthCoordinate(52.2, -3.1, 40), ref enl));
            global.transform_load(kept);

            string path = Path.Combine(dir, "control.fxd");
            File.WriteAllLines(path, new[]
            {
                "-0.12,52.2,50,Base",
                "not a point",
                "PRESET:UTM WGS84 Zone 30 North:",
                enl.x.ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + "," + enl.y.ToString("F3", System.Globalization.CultureInfo.InvariantCulture) + ",40,Mast"
            });
            Ui.Answering(form.LoadKML, Ui.FileDialog(path));

            var points = global.kml.rootnode.nodes.OfType<KML.KMLplacemark>().ToList();
            Assert.Equal(new[] { "Base", "Mast" }, points.Select(p => p.tag["name"].InnerText));   // the name the placemark's KML carries
            // The first point passes through in degrees, so it is checked to 9 places. The second
            // was written with three decimals of metres and projected back, so it is checked only
            // to 6.
            Assert.Equal(52.2, points[0].point.ecoord.lat, 9);
            Assert.Equal(-0.12, points[0].point.ecoord.lon, 9);
            Assert.Equal(50, points[0].point.ecoord.alt, 9);
            Assert.Equal(52.2, points[1].point.ecoord.lat, 6);
            Assert.Equal(-3.1, points[1].point.ecoord.lon, 6);
            Assert.Equal(kept, global.presetused);   // the map keeps its projection
        }
    }
}
