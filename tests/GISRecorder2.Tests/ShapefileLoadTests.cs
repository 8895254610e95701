/*
 * Checks that file › load places a shapefile point correctly when its coordinates are in the
 * transform's own latitude and longitude, and that reading a shapefile keeps a null shape as a
 * record of its own. The constructor clears a temporary folder, starts the main form and loads the
 * British National Grid transform into the shared global state. Dispose disposes the form, clears
 * that transform and the preset, and deletes the config file, so that tests which follow start
 * without them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GISRecorderMobile;
using Tests.Shared;
using Xunit;

namespace GISRecorder2.Tests
{
    /// <summary>A shapefile in the projection's own latitude and longitude, loaded with file › load.</summary>
    public class ShapefileLoadTests : IDisposable
    {
        readonly Mainform form;
        readonly string dir = Path.Combine(Path.GetTempPath(), "gisrecorder2shapefile");

        public ShapefileLoadTests()
        {
            Directory.CreateDirectory(dir);
            // Leftover files from an earlier run are removed, so a stale .shp or .dbf under the
            // same name cannot be loaded.
            foreach (string old in Directory.GetFiles(dir)) File.Delete(old);
            form = MainformTests.Start();
            global_gps.transform_load("British National Grid");
        }

        public void Dispose()
        {
            form.Dispose();
            global.transform = null;
            global.presetused = "";
            File.Delete(GIS.config_file());
        }

        [Fact]
        public void AShapefileInTheGridsLatitudeAndLongitudeLoadsWhereItIs()
        {
            EarthCoordinate wgs84 = new EarthCoordinate(52.6576, 1.7179, 0), local = null;
            // The test converts a WGS84 point into local coordinates here, so the value written to
            // the file is already in the grid's latitude and longitude; local starts as null and
            // is filled through ref.
            Assert.True(global.transform.from_wgs84_to_local_lla(ref local, ref wgs84));
            string shp = Path.Combine(dir, "mark.shp");
            var shapes = new Shapes.shapes.ShapeList(shp);
            // coord takes longitude as x and latitude as y.
            shapes.CreateShapeFromCoordList(new List<List<coord>> { new List<coord> { new coord(local.lon, local.lat, 0) } }, 1);
            Assert.True(shapes.WriteShapeFile(shp));
            DataTable records = new DataTable("mark");
            var field = new Shapes.DBFfieldattribs();
            // A NAME column of width 10 has its attributes stored as a string under the
            // "fieldattribs" property, which the DBF writer is given along with the one row
            // "Mark".
            field.SetFromTable(records, records.Columns.Add("NAME"));
            field.fieldlength = 10;
            records.Columns[0].ExtendedProperties["fieldattribs"] = field.ToString();
            records.Rows.Add("Mark");
            new Shapes.DBFwriter(records, Path.ChangeExtension(shp, ".dbf")).WriteDBFfile();

            // choose builds an answer for a toolbox_selector: it selects item, then runs the OK
            // button's mouse-up handler; no button name is passed, so the fill itself closes the
            // dialog.
            Func<string, Func<Form, bool>> choose = item => Ui.Dialog<toolbox_selector>(s =>
            {
                s.selected_string = item;
                Ui.Call(s, "pictureBoxOK_MouseUp", null, Ui.At(5, 5));
            }, null);
            // Answers are used in order: the file dialog gets the path, the first selector picks
            // the coordinate system and the second picks NAME as the label field.
            Ui.Answering(form.LoadKML, Ui.FileDialog(shp), choose("Lat,Lon,Alt in: British National Grid"), choose("NAME"));
            // Single also asserts that exactly one placemark was created.
            EarthCoordinate loaded = global.kml.rootnode.nodes.OfType<KML.KMLplacemark>().Single().point.ecoord;
            Assert.Equal(wgs84.lat, loaded.lat, 3e-5);   // 3e-5 degree is a few metres
            Assert.Equal(wgs84.lon, loaded.lon, 3e-5);
        }

        [Fact]
        public void AShapefileWithADeletedShapeReadsEveryRecord()
        {
            string shp = Path.Combine(dir, "deleted.shp");
            var shapes = new Shapes.shapes.ShapeList(shp);
            shapes.CreateShapeFromCoordList(new List<List<coord>> { new List<coord> { new coord(1.7, 52.6, 0) } }, 1);
            // A null shape sits between the two points, so the three-record count shows it is read
            // rather than skipped.
            shapes.AddShape(new Shapes.shapes.ShapeNull());
            shapes.CreateShapeFromCoordList(new List<List<coord>> { new List<coord> { new coord(1.8, 52.7, 0) } }, 1);
            Assert.True(shapes.WriteShapeFile(shp));

            var read = new Shapes.shapes.ShapeList();
            Assert.True(read.ReadShapeFile(shp));
            Assert.Equal(3, read.shapelist.Count);
        }
    }
}
