/*
 * Drives the mivazo_corrections window through Tests.Shared.Ui as a user would: it calls the
 * form's private click handlers and answers, in order, the modal dialogs each one opens. Every
 * test starts from a fresh temp folder holding two fixture files, base1.ref with 20 epochs and
 * rover1.rov with 10, packed also into field.kmz, and a new form. Most tests first pick the KMZ,
 * the reference folder and the rover, then run a correction and check the lists, the global_cor
 * state, the KMZ contents or the files written to the reference directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ionic.Zip;
using Tests.Shared;
using Xunit;

namespace WelbeLor.Tests
{
    /// <summary>The main window as a user drives it: its buttons, the dialogs they open, and what they leave on disk.</summary>
    public class CorrectionsTests : IDisposable
    {
        readonly mivazo_corrections form;
        static readonly string dir = Path.Combine(Path.GetTempPath(), "welbelortests");
        /// <summary>
        /// Every test writes under one folder in the temp path, which the constructor wipes, so
        /// tests in this class share it and cannot run in parallel with each other.
        /// </summary>
        readonly string refs = Path.Combine(dir, "refs"), rov = Path.Combine(dir, "rover1.rov"), kmz = Path.Combine(dir, "field.kmz");

        public CorrectionsTests()
        {
            // Deleting the config file and clearing the static folder path keep a reference folder
            // saved by an earlier test, as in the exit test, from reaching this form.
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
            Directory.CreateDirectory(refs);
            File.Delete(GISRecorder2.global.RefDir() + "\\configfile.xml");
            global_cor.GPSReferenceFilesDirectory = "";
            FieldData.WriteRef(Path.Combine(refs, "base1.ref"), 20);
            FieldData.WriteRov(rov, 5, 10);
            FieldData.WriteKmz(kmz, rov);
            form = new mivazo_corrections();
            form.Show();
            // Lets the shown form process its pending messages before any handler is called.
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>Answers the folder dialog with a path, as if picked and confirmed.</summary>
        static Func<Form, bool> FolderDialog(string path)
        {
            return Ui.Dialog<Form>(f =>
            {
                // The dialog's form keeps the FolderBrowserDialog in a private field named owner;
                // setting its SelectedPath and pressing OK stands in for picking a folder.
                // Ui.Dialog<Form> matches any modal form, so this answer takes whichever dialog
                // opens first.
                FolderBrowserDialog owner = (FolderBrowserDialog)f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                owner.SelectedPath = path;
            }, "OK");
        }

        /// <summary>KMZ File ?, a reference folder and the rover pick, as a user does them before Process KMZ.</summary>
        void PickKmzAndReferences()
        {
            // The KMZ must be picked before the reference folder; each call waits for its own
            // dialog, so the two never compete for an answer.
            Ui.Answering(() => Ui.Call(form, "KMZbutton_Click"), Ui.FileDialog(kmz));
            Ui.Answering(() => Ui.Call(form, "RefFolderButton_Click"), FolderDialog(refs));
            ((ListBox)Ui.Find(form, "KMZROVlistBox1")).SelectedIndex = 0;
        }

        /// <summary>The dialogs of one rover against one reference: options, base check, "saved", "Show Plot?".</summary>
        static Func<Form, bool>[] OneCorrection(string plot, Action<map> onmap = null)
        {
            // The answers are taken in the order the dialogs open: options, the base check, whose
            // OK picture closes it so no button is pressed, the "saved" message, and "Show Plot?"
            // answered with plot.
            var answers = new[]
            {
                Ui.Dialog<options>(o => { }, "button_ok"),
                Ui.Dialog<CheckBaseCoord>(c => Ui.Call(c, "pictureBoxok_Click"), null),
                Ui.Message("OK"),
                Ui.Message(plot)
            };
            // Only a "Yes" to the plot opens the map, so its answer is appended only when onmap is
            // given; it closes the map after onmap runs.
            return onmap == null ? answers : answers.Concat(new[] { Ui.Dialog<map>(m => { onmap(m); m.Close(); }, null) }).ToArray();
        }

        [Fact]
        public void KmzRoverIsListedAndGreensTheReferencesItOverlaps()
        {
            FieldData.WriteRef(Path.Combine(refs, "base2.ref"), 3);   // 302400..302402 s: ends before the rover starts
            PickKmzAndReferences();
            Assert.Equal(new[] { "rover1.rov" }, ((ListBox)Ui.Find(form, "KMZROVlistBox1")).Items.Cast<string>());
            Assert.True(File.Exists(Path.Combine(GISRecorder2.global.RefDir(), "rover1.rov")));
            FilesTimesandPos rover = global_cor.RovFilesData.Single();
            // The tow values are seconds times 1000: 302405000 is 302405 s, the rover's first
            // epoch, and 302414000 its tenth.
            Assert.Equal(302405000u, rover.start_tow);
            Assert.Equal(302414000u, rover.end_tow);
            Assert.Equal(new[] { "base1.ref", "base2.ref" }, ((ListBox)Ui.Find(form, "RefFileslistBox")).Items.Cast<string>().OrderBy(n => n));
            // RefFilesThatMatch holds indexes into RefFilesData; base2 is listed but ends at
            // 302402 s, before the rover, so only base1 matches.
            Assert.Equal(new[] { "base1.ref" }, global_cor.RefFilesThatMatch.Select(i => global_cor.RefFilesData[i].Filename));
        }

        [Fact]
        public void ProcessKmzPutsTheCorrectedRoverIntoTheKmzAgainAfterASecondRunAndAgainstTwoReferences()
        {
            FieldData.WriteRef(Path.Combine(refs, "base2.ref"), 20);
            PickKmzAndReferences();
            Assert.Equal(2, global_cor.RefFilesThatMatch.Count);

            // Each run opens one set of correction dialogs per matching reference, so two sets are
            // answered per run, and the run is repeated to check the KMZ after a second write.
            for (int run = 0; run < 2; run++)
                Ui.Answering(() => Ui.Call(form, "button_correction_Click"), OneCorrection("No").Concat(OneCorrection("No")).ToArray());

            string extracted = Path.Combine(dir, "x");
            using (ZipFile zip = ZipFile.Read(kmz))
            {
                // After two runs the KMZ still holds exactly one rover1.cor entry.
                Assert.Equal(1, zip.Entries.Count(e => e.FileName == "rover1.cor"));
                zip["rover1.cor"].Extract(extracted);
            }
            GISRecorder2.ob_group cors = new GISRecorder2.ob_group();
            Assert.True(cors.read_group(Path.Combine(extracted, "rover1.cor")));
            Assert.Equal(10, cors.Count);
            GISRecorder2.gpscorrected_position last = cors.Last();
            Assert.Equal(FieldData.RoverLat + 0.00003, last.ec_original.lat, 9);   // the rover's own fix
            Assert.Equal(FieldData.RoverLat + 0.00003 - FieldData.Wander, cors[cors.Count - 2].ec_original.lat, 9);   // the point before keeps its own fix
            Assert.Equal(FieldData.RoverLat, last.ec_corrected.lat, 6);            // corrected onto where it stood
            Assert.Equal(FieldData.RoverLon, last.ec_corrected.lon, 6);
            Assert.Equal(FieldData.RoverAlt, last.ec_corrected.alt, 1);
        }

        [Fact]
        public void TheBaseCheckShowsTheReferencePositionAndTheCorrectionUsesItsEdit()
        {
            PickKmzAndReferences();
            string lat = null, lon = null;
            Ui.Answering(() => Ui.Call(form, "button_correction_Click"),
                Ui.Dialog<options>(o => { }, "button_ok"),
                Ui.Dialog<CheckBaseCoord>(c =>
                {
                    lat = string.Join(" ", new[] { "LatTextDeg", "LatTextMin", "LatTextSec" }.Select(n => Ui.Find(c, n).Text));
                    lon = string.Join(" ", new[] { "LonTextDeg", "LonTextMin", "LonTextSec" }.Select(n => Ui.Find(c, n).Text));
                    Ui.Find(c, "LatTextSec").Text = "1";   // the base moved 1" (31 m) north
                    Ui.Call(c, "pictureBoxok_Click");
                }, null),
                Ui.Message("OK"), Ui.Message("No"));
            Assert.Equal(FieldData.BaseLat, Degrees(lat), 9);
            Assert.Equal(FieldData.BaseLon, Degrees(lon), 9);

            GISRecorder2.ob_group cors = new GISRecorder2.ob_group();
            Assert.True(cors.read_group(Path.Combine(GISRecorder2.global.RefDir(), "rover1.cor")));
            // Moving the base 1" north moves the corrected rover by the same 1/3600 degree.
            Assert.Equal(FieldData.RoverLat + 1 / 3600.0, cors.Last().ec_corrected.lat, 5);   // moved with the base
        }

        static double Degrees(string dms)
        {
            // The three texts the base check showed, split on spaces and parsed with the current
            // culture.
            double[] parts = dms.Split(' ').Select(double.Parse).ToArray();
            return GISRecorder2.global.DegreePartsToDegrees(parts[0], parts[1], parts[2]);
        }

        [Fact]
        public void ThePlotOpensPansAndZoomsInAndOut()
        {
            PickKmzAndReferences();
            double opened = 0, zoomedin = 0, zoomedout = 0;
            System.Drawing.Point moved = System.Drawing.Point.Empty;
            Ui.Answering(() => Ui.Call(form, "button_correction_Click"), OneCorrection("Yes", m =>
            {
                GISRecorder2.simpletransform stran = Ui.Field<GISRecorder2.simpletransform>(m, "stran");
                // Each scale is read after a Refresh, so the repaint that follows a click has run
                // first.
                m.Refresh();
                opened = stran.scale;
                Ui.Call(m, "button_zoomin_Click");
                m.Refresh();
                zoomedin = stran.scale;
                Ui.Call(m, "button_zoomout_Click");
                m.Refresh();
                zoomedout = stran.scale;
                System.Drawing.Point start = new System.Drawing.Point(100, 100);
                // The world point under the pointer at the drag's start; after the drag its screen
                // position shows how far the map moved.
                GISRecorder2.coord grabbed = stran.ToWorld(start);
                Ui.Call(m, "map_MouseDown", m, new MouseEventArgs(MouseButtons.Left, 1, start.X, start.Y, 0));
                // the move repaints, and the window then takes any events of the real pointer too:
                // the second move comes after them
                for (int i = 0; i < 2; i++)
                    Ui.Call(m, "map_MouseMove", m, new MouseEventArgs(MouseButtons.Left, 0, 150, 120, 0));
                Ui.Call(m, "map_MouseUp", m, new MouseEventArgs(MouseButtons.Left, 1, 150, 120, 0));
                moved = stran.ToScreen(grabbed);
            }));
            // Zooming in doubles the scale and zooming out restores it exactly.
            Assert.Equal(2 * opened, zoomedin);
            Assert.Equal(opened, zoomedout);
            Assert.InRange(moved.X, 149, 151);   // what was under the pointer went with it
            Assert.InRange(moved.Y, 119, 121);
        }

        [Fact]
        public void AnOptionsRunReadsAFixedPointFileWithAPresetAndComparesAgainstIt()
        {
            // The global preset is switched to the British National Grid only to compute the
            // rover's grid coordinates, then restored so the run itself uses the preset it had.
            string kept = GISRecorder2.global.presetused;
            GISRecorder2.global.transform_load("British National Grid");
            GISRecorder2.coord enl = null;
            Assert.True(GISRecorder2.global.Transform_to_coord(new GISRecorder2.EarthCoordinate(FieldData.RoverLat, FieldData.RoverLon, FieldData.RoverAlt), ref enl));
            GISRecorder2.global.transform_load(kept);
            string fixedfile = Path.Combine(dir, "control.txt");
            // The first line gives longitude, latitude, altitude and a name; the PRESET line makes
            // the following line grid easting, northing, altitude and name, which the form must
            // convert back to the rover's latitude and longitude.
            File.WriteAllLines(fixedfile, new[]
            {
                FieldData.BaseLon + "," + FieldData.BaseLat + "," + FieldData.BaseAlt + ",Base",
                "PRESET:British National Grid:",
                enl.x.ToString("F3") + "," + enl.y.ToString("F3") + "," + FieldData.RoverAlt + ",Rover peg"
            });
            // Deleting the comparison file first makes the existence check below prove this run
            // wrote it.
            File.Delete(Path.Combine(GISRecorder2.global.RefDir(), "comparison_with_fixed_points.txt"));

            PickKmzAndReferences();
            // The options dialog's fixed button opens the file dialog from inside it, so its
            // answer comes next in the list, before the base check.
            Ui.Answering(() => Ui.Call(form, "button_correction_Click"),
                Ui.Dialog<options>(o => Ui.Call(o, "button_fixed_Click"), "button_ok"),
                Ui.FileDialog(fixedfile),
                Ui.Dialog<CheckBaseCoord>(c => Ui.Call(c, "pictureBoxok_Click"), null),
                Ui.Message("OK"), Ui.Message("No"));

            Assert.Equal(new[] { "Base", "Rover peg" }, form.fixed_point_names);
            Assert.Equal(FieldData.BaseLat, form.fixed_points[0].lat, 9);
            Assert.Equal(FieldData.RoverLat, form.fixed_points[1].lat, 6);
            Assert.Equal(FieldData.RoverLon, form.fixed_points[1].lon, 6);
            Assert.Equal(fixedfile, form.fixedfilename);
            Assert.True(File.Exists(Path.Combine(GISRecorder2.global.RefDir(), "comparison_with_fixed_points.txt")));
        }

        [Fact]
        public void TheSingleFileButtonsCountTheEpochsAndClearEmptiesTheForm()
        {
            string single = Path.Combine(refs, "base1.ref");
            Ui.Answering(() => Ui.Call(form, "button_reference_Click"), Ui.FileDialog(single));
            Ui.Answering(() => Ui.Call(form, "button_rover_Click"), Ui.FileDialog(rov));
            Assert.Equal("base1.ref", Ui.Find(form, "button_reference").Text);
            Assert.Equal("20", Ui.Find(form, "label_reference_total_count").Text);
            Assert.Equal("10", Ui.Find(form, "label_rover_total_count").Text);
            Assert.Equal(1e-5f, Ui.Field<gpsgroup>(form, "ref_group").OfType<gpsephemeris>().First().af0);   // the clock offset, last of the three on the wire

            Ui.Call(form, "button_clear_Click");
            Assert.Equal("?", Ui.Find(form, "button_reference").Text);
            Assert.Equal("", Ui.Find(form, "label_reference_total_count").Text);
            Assert.Equal("", Ui.Find(form, "label_rover_total_count").Text);
        }

        [Fact]
        public void ExitKeepsTheReferenceFolderWhichTheNextStartLists()
        {
            Ui.Answering(() => Ui.Call(form, "RefFolderButton_Click"), FolderDialog(refs));
            Ui.Call(form, "button1_Click");
            Assert.True(form.IsDisposed || !form.Visible);

            // Clearing the static folder path means the new form can list base1.ref only from what
            // the exit saved.
            global_cor.GPSReferenceFilesDirectory = "";
            using (mivazo_corrections next = new mivazo_corrections())
                Assert.Equal(new[] { "base1.ref" }, ((ListBox)Ui.Find(next, "RefFileslistBox")).Items.Cast<string>());
        }
    }
}
