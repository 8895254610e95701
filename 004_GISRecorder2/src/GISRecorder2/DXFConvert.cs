/*
 * Lets the user queue DXF or DWG files, pick an output folder and tile settings, and convert each
 * queued file to XYZ, LLA or LLI output. The three convert buttons walk a copy of FileList, call
 * ConvertFile for each entry and then drop it from the queue. ConvertFile reads the model, writes
 * Triangles.TXT and Points.TXT, writes a header to a binwriter, then draws the model through a
 * CoordinatesCollector that fills elcs; for LLI it then hands elcs to an LLI_tile_maker. The
 * fields assembly and ltm are shared with timer1_Tick, which uses them to drive the progress bar.
 */
namespace GISRecorder2
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using WW.Cad.Drawing;
    using WW.Cad.IO;
    using WW.Cad.Model;
    using WW.Cad.Model.Entities;
    using WW.Math;

    public partial class DXFConvert : Form
    {
        

        private Button Loadbutton;
        private Button ClearDXFbutton;
        private RichTextBox richTextBox1;
        /// <summary>
        /// Mirrors the count of FileList. UpdateFileList sets it and the Clear button zeroes it;
        /// every convert button returns at once while it is zero.
        /// </summary>
        private int NoFiles = 0;

        /// <summary>
        /// Holds the full paths in load order. Each Load appends without checking, so the same path
        /// can be queued twice.
        /// </summary>
        List<string> FileList = new List<string>();
        private Button OutPutPathbutton1;
        private Button button1;
        private Button button2;
        private PictureBox pictureBoxok;
        private PictureBox pictureBoxcancel;
        private TextBox textBox1;
        private OpenFileDialog openFileDialog1;
        private FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// Corner coordinates of the model's bounds. ConvertFile replaces them only for LLA and LLI
        /// runs, so an XYZ run passes on whatever the previous run left, which is all zeros before
        /// any such run.
        /// </summary>
        private EarthCoordinate ecSW = new EarthCoordinate(0, 0, 0);
        private EarthCoordinate ecNW = new EarthCoordinate(0, 0, 0);
        private EarthCoordinate ecSE = new EarthCoordinate(0, 0, 0);
        private EarthCoordinate ecNE = new EarthCoordinate(0, 0, 0);
        /// <summary>
        /// Shared with the CoordinatesCollector, which fills it while the model is drawn, and with
        /// LLI_tile_maker. ConvertFile clears it only after the output file has opened.
        /// </summary>
        public List<earthcoordinate_list_with_colour> elcs = new List<earthcoordinate_list_with_colour>();
        /// <summary>
        /// Kept as a field so the timer can read its counters and the two close images can stop it.
        /// </summary>
        LLI_tile_maker ltm = null;
        /// <summary>
        /// True only while Dmodel.Draw runs for LLA or LLI; timer1_Tick then shows a cycling bar
        /// instead of tile progress.
        /// </summary>
        public bool assembly = false;
        /// <summary>
        /// Passed to determine_tile_set; the LLI button sets it true for the first pass and false
        /// for the second.
        /// </summary>
        public bool just_big = true;

        public DXFConvert()
        {
            this.InitializeComponent();
            this.openFileDialog1.Filter = "*.dxf;*.dwg|*.dxf;*.dwg";
            this.openFileDialog1.Multiselect = true;
            this.openFileDialog1.Title = "DXF DWG Import";
            // Maps the stored threshold to a list index, since the list holds 1 to 10: a threshold
            // of 3 gives index 2. The value must land inside the list for SelectedIndex to accept
            // it.
            int ch = Convert.ToInt32(global.small_tile_threshold);
            ch--;
            comboBox_small_tile_threshold.SelectedIndex = ch;
            // The tile list runs 50 to 300 in steps of 50, so index = width / 50 - 1: 150 gives 3
            // - 1 = 2. Integer division drops any remainder, so 175 also picks 150.
            int w = Convert.ToInt32(global.sensible_tile_width);
            w = w / 50;
            w--;
            comboBox_tilesize.SelectedIndex = w;
            // The ignore list steps by 0.5 from 0, so doubling gives the index: 2.5 gives 5.
            ch = Convert.ToInt32(2 * global.ignore_small_objects_less_than);
            comboBox_ignore_threshold.SelectedIndex = ch;
        }

        /// <summary>
        /// Reverses the constructor's mapping so the globals follow the combo boxes. With indices
        /// 2, 2 and 5 it sets a 150 m tile width, a 3 m small-tile threshold and a 2.5 m ignore
        /// limit. A box with no selection has index -1, which gives 0, 0 and -0.5.
        /// </summary>
        private void retrieve_tile_dimensions()
        {
            int tilewidth = 50 * (1 + comboBox_tilesize.SelectedIndex);
            global.sensible_tile_width = tilewidth;
            tilewidth = 1 + comboBox_small_tile_threshold.SelectedIndex;
            global.small_tile_threshold = tilewidth;
            tilewidth = comboBox_ignore_threshold.SelectedIndex;
            global.ignore_small_objects_less_than = tilewidth / 2d;
        }
        /// <summary>
        /// Rebuilds the box from FileList, one file name per line, without folders, and resets
        /// NoFiles to the number of entries.
        /// </summary>
        private void UpdateFileList()
        {
            int na = 0;
            string str = "";

            richTextBox1.Clear();
            foreach (string p in FileList)
            {


                str = str + Path.GetFileName(p) + Environment.NewLine;


                na++;
            }
            richTextBox1.Text = str;
            richTextBox1.Refresh();
            NoFiles = na;

        }
        /// <summary>
        /// Appends each selected path to the queue. The output folder defaults to the folder of the
        /// first selected file and lives in the text of OutPutPathbutton1, which every convert
        /// button reads back.
        /// </summary>
        private void Loadbutton_Click(object sender, EventArgs e)
        {

            DialogResult presult;

            presult = this.openFileDialog1.ShowDialog();

            if (presult == DialogResult.OK)
            {
                string s;
                foreach (string Pa in this.openFileDialog1.FileNames)
                {
                    s = Pa;  // this is the fully qualified file name
                    FileList.Add(s);
                }

                UpdateFileList();
                if (NoFiles > 0)
                    OutPutPathbutton1.Text = Path.GetDirectoryName(this.openFileDialog1.FileNames[0]);
            }
        }

        /// <summary>
        /// The chosen folder replaces the button text; a cancelled dialog keeps the previous
        /// folder.
        /// </summary>
        private void OutPutPathbutton1_Click(object sender, EventArgs e)
        {

            this.folderBrowserDialog1.RootFolder = Environment.SpecialFolder.MyComputer;
            this.folderBrowserDialog1.ShowNewFolderButton = false;
            DialogResult presult = this.folderBrowserDialog1.ShowDialog();

            if (presult == DialogResult.OK)
            {
                string s = this.folderBrowserDialog1.SelectedPath;
                OutPutPathbutton1.Text = s;
            }
        }

        /// <summary>
        /// Output path is the folder text, a backslash and the file name with its extension
        /// swapped: folder C:\out and site.dxf give C:\out\site.XYZ. A file whose name holds
        /// neither extension is dropped from the queue without being converted.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string s;
            string conv;

            if (NoFiles == 0) return;
            // The loop walks a copy of FileList, every file loaded since the list was cleared, as
            // each file is taken off the list when it is done.
            foreach (string Pa in FileList.ToArray())
            {
                s = Pa;  // this is the fully qualified file name
                textBox1.Text = "Converting " + s;
                textBox1.Refresh();
                string InPfilename = s;
                conv = OutPutPathbutton1.Text + "\\" + Path.GetFileName(s);
                // The extension is lower-cased before it is swapped, so the tests below do not
                // need to allow for case; any ".dxf" or ".dwg" inside a folder name is swapped too.
                conv = global.lower_extension(conv);
                if (conv.Contains(".dxf"))
                {

                    conv = conv.Replace(".dxf", ".XYZ");
                    ConvertFile(InPfilename, "XYZ", conv);
                }
                else if (conv.Contains(".dwg"))
                {

                    conv = conv.Replace(".dwg", ".XYZ");
                    ConvertFile(InPfilename, "XYZ", conv);
                }
                FileList.Remove(s);
                UpdateFileList();
            }
            textBox1.Text = "    ";
            textBox1.Refresh();
        }
        /// <summary>
        /// Writes latitude then longitude and no altitude, so each LLA corner takes two values.
        /// </summary>
        private void save_earthcoordinate(binwriter bw, EarthCoordinate ecoord)
        {
            bw.Write(ecoord.lat);
            bw.Write(ecoord.lon);
        }

        private void ConvertFile(string DXFin, string fileTyp, string OutPfilename)
        {
            // Settings are read at the start of every call, so each file uses the combo values in
            // effect when it starts.
            retrieve_tile_dimensions();
            DxfModel Dmodel = null;
            try
            {
                Dmodel = DxfReader.Read(DXFin);
            }
            catch (Exception e)
            {
                // On a read failure nothing is written and the method returns; the caller still
                // removes the file from the queue.
                MessageBox.Show("Exception loading in the DXF conversion engine. MAKE SURE YOU HAVE THE LICENSE FILE EXISTING IN YOUR APPLICATION'S BINARY DIRECTORY!");
                return;
            }
            int npts = 0;
           
            /***** METHOD FOR WRITING FILES BELOW *****/
            npts = 0;
            // Both text files go to the current working directory and are overwritten on every
            // call.
            TextWriter tw1 = new StreamWriter("Triangles.TXT");
            TextWriter tw2 = new StreamWriter("Points.TXT");

            // Entities are taken from last to first.
            for (int i = Dmodel.Entities.Count - 1; i >= 0; i--)
            {
                DxfEntity Entity = Dmodel.Entities[i];
                // A face yields one line of nine values, lat, lon and alt for each of its first
                // three points, and only if all three points transform. A fourth point is not
                // read.
                if (Entity.EntityType == "3DFACE")
                {
                    Dxf3DFace face = (Dxf3DFace)Entity;
                    coord c = new coord(face.Points[0].X, face.Points[0].Y, face.Points[0].Z);
                    EarthCoordinate c1 = new EarthCoordinate(0, 0, 0);
                    if (global.Transform_to_earthcoord(ref c1, c))
                    {
                        coord c2 = new coord(face.Points[1].X, face.Points[1].Y, face.Points[1].Z);
                        EarthCoordinate c3 = new EarthCoordinate(0, 0, 0);
                        if (global.Transform_to_earthcoord(ref c3, c2))
                        {
                            coord c4 = new coord(face.Points[2].X, face.Points[2].Y, face.Points[2].Z);
                            EarthCoordinate c5 = new EarthCoordinate(0, 0, 0);
                            if (global.Transform_to_earthcoord(ref c5, c4))
                            {
                                tw1.WriteLine(c1.lat.ToString("F7") + "," + c1.lon.ToString("F7") + "," + c1.alt.ToString("F7") + "," +
                                             c3.lat.ToString("F7") + "," + c3.lon.ToString("F7") + "," + c3.alt.ToString("F7") + "," +
                                             c5.lat.ToString("F7") + "," + c5.lon.ToString("F7") + "," + c5.alt.ToString("F7"));

                            }
                        }
                    }
                }
                if (Entity.EntityType == "POINT")
                {
                    DxfPoint pt = (DxfPoint)Entity;
                    // Unlike face points, point positions get fixed offsets added to X and Y
                    // before the transform.
                    coord c = new coord(pt.Position.X + 454903, pt.Position.Y + 452688, pt.Position.Z);
                    EarthCoordinate c1 = new EarthCoordinate(0, 0, 0);
                    if (global.Transform_to_earthcoord(ref c1, c))
                    {
                        npts++;
                        // npts / 10.0 equals its whole part only when npts is a multiple of 10, so
                        // only the 10th, 20th and later transformed points are written.
                        if (npts / 10.0 == (int)(npts / 10.0))
                            tw2.WriteLine(c1.lat.ToString("F7") + "," + c1.lon.ToString("F7") + "," + c1.alt.ToString("F7"));

                    }
                }
            }
            tw1.Close();
            tw2.Close();


            /*** process the triangles directly ***/
            // first read back the file and transform into floats
            List<float[]> fy = new List<float[]>();
            float[] fa = new float[9];
            string line = "";
            StreamReader tworev;
            tworev = new StreamReader("Triangles.TXT");
            while ((line = tworev.ReadLine()) != null)
            {
                string[] los = line.Split(',');
                // Only lines that split into exactly nine fields are kept.
                if (los.Count() == 9)
                {
                    fa[0] = (float)Convert.ToDouble(los[0]);
                    fa[1] = (float)Convert.ToDouble(los[1]);
                    fa[2] = (float)Convert.ToDouble(los[2]);
                    fa[3] = (float)Convert.ToDouble(los[3]);
                    fa[4] = (float)Convert.ToDouble(los[4]);
                    fa[5] = (float)Convert.ToDouble(los[5]);
                    fa[6] = (float)Convert.ToDouble(los[6]);
                    fa[7] = (float)Convert.ToDouble(los[7]);
                    fa[8] = (float)Convert.ToDouble(los[8]);
                    fy.Add(fa);
                }
            }
            tworev.Close();

            // next open the output file for writing triangles
            binwriter bw = new binwriter(OutPfilename);
            // If the output cannot be opened, the writer is closed and the method returns with no
            // output and elcs left unchanged.
            if (!bw.open())
            {
                if (bw != null)
                {
                    bw.close();
                    bw = null;
                }
                return;
            }
            if (elcs != null) elcs.Clear();


            // next use the alternative method to collect coordinates for a transformed DXF and update the file
            BoundsCalculator bc = new BoundsCalculator();
            // Bounds cover the whole model with no transform. The code treats Corner1 as the low X
            // and Y corner and Corner2 as the high one.
            bc.GetBounds(Dmodel, Matrix4D.Identity);
            WW.Math.Bounds3D x = bc.Bounds; // all that is needed are the four corners
            double lon_span, lat_span;

            // The XYZ header is the raw model X and Y of both corners, with no earth transform.
            if (fileTyp == "XYZ")
            {
                bw.Write(x.Corner1.X);
                bw.Write(x.Corner1.Y);
                bw.Write(x.Corner2.X);
                bw.Write(x.Corner2.Y);
            }
            else
            {
                // For LLA the header is a colour value followed by lat and lon pairs in the order
                // SW, NW, NE and SE. A corner whose transform fails is left out, and the colour is
                // written only when SW transforms. LLI writes no header here but still sets all
                // four corner fields.
                coord c1 = new coord(x.Corner1.X, x.Corner1.Y, 0);
                ecSW = new EarthCoordinate(0, 0, 0);
                if (global.Transform_to_earthcoord(ref ecSW, c1))
                {
                    if (fileTyp == "LLA")
                    {
                        short colour = 105;  // 105 is the light green
                        bw.Write(colour);
                        save_earthcoordinate(bw, ecSW);
                    }
                }
                coord c2 = new coord(x.Corner1.X, x.Corner2.Y, 0);
                ecNW = new EarthCoordinate(0, 0, 0);
                if (global.Transform_to_earthcoord(ref ecNW, c2))
                {
                    if (fileTyp == "LLA")
                        save_earthcoordinate(bw, ecNW);
                }
                coord c3 = new coord(x.Corner2.X, x.Corner2.Y, 0);
                ecNE = new EarthCoordinate(0, 0, 0);
                if (global.Transform_to_earthcoord(ref ecNE, c3))
                {
                    if (fileTyp == "LLA")
                        save_earthcoordinate(bw, ecNE);
                }
                coord c4 = new coord(x.Corner2.X, x.Corner1.Y, 0);
                ecSE = new EarthCoordinate(0, 0, 0);
                if (global.Transform_to_earthcoord(ref ecSE, c4))
                {
                    if (fileTyp == "LLA")
                        save_earthcoordinate(bw, ecSE);
                }
            }
            // the elements are collected through the CoordinatesCollector class while the model is drawn
            CoordinatesCollector mod = new CoordinatesCollector();

            mod.bw = bw;
            mod.FType = fileTyp;
            mod.ecSW = ecSW;
            mod.ecNW = ecNW;
            mod.ecSE = ecSE;
            mod.ecNE = ecNE;

            // Spans use the outer corner values: SW lon -1.20 and NW lon -1.21 give west -1.21; NE
            // lon -1.10 and SE lon -1.11 give east -1.10; lon_span is then 0.11.
            double w1 = ecSW.lon < ecNW.lon ? ecSW.lon : ecNW.lon;
            double e1 = ecSE.lon > ecNE.lon ? ecSE.lon : ecNE.lon;
            double s1 = ecSE.lat < ecSW.lat ? ecSE.lat : ecSW.lat;
            double n1 = ecNE.lat > ecNW.lat ? ecNE.lat : ecNW.lat;
            lat_span = n1 - s1;
            lon_span = e1 - w1;
            mod.maxlatspan = lat_span;
            mod.maxlonspan = lon_span;
            mod.scalelon = global.get_scale_shifts(lon_span);
            mod.scalelat = global.get_scale_shifts(lat_span);
            mod.minlat = s1;
            mod.minlon = w1;
            mod.maxlat = n1;
            mod.maxlon = e1;
            mod.elcs = elcs;
            mod.my_parent = this;

            // Drawing the wireframe model space passes each element to the collector, which writes
            // through bw and fills elcs. The writer therefore has to stay open until Draw returns.
            DrawContext dc = new DrawContext.Wireframe.ModelSpace(Dmodel, GraphicsConfig.BlackBackground, Matrix4D.Identity, mod);
            if (fileTyp != "XYZ")
            {
                // Assembly progress has no known end, so the bar is given 1000 steps and the timer
                // ticks once a second.
                assembly = true; progressBar_conversion.Maximum = 1000;
                timer1.Interval = 1000; timer1.Enabled = true;
                textBox1.Text = "Assembling elements...";
                textBox1.Refresh();
            }
            Dmodel.Draw(dc);
            assembly = false;

            // Closed before the LLI branch deletes the same path.
            bw.close();


            /**** MAJOR WORK ****/

            if (fileTyp != "XYZ")
            {
                if (fileTyp.ToUpper() == "LLI")
                {

                    // For LLI the file written while drawing is deleted and rebuilt as tiles from
                    // the rectangle and elcs. The bar's maximum is the tile count, for example 4
                    // by 5 tiles gives 20, which timer1_Tick compares with ltm.counter.
                    System.IO.File.Delete(OutPfilename);
                    earthrect e = new earthrect(ecNW, ecSW, ecNE, ecSE);
                    ltm = new LLI_tile_maker(OutPfilename, e, elcs);
                    // the following two lines are to support progress monitoring
                    progressBar_conversion.Maximum = ltm.lat_tiles * ltm.lon_tiles;
                    timer1.Interval = 1000; timer1.Enabled = true;
                    ltm.determine_tile_set(just_big);

                }
                else if (fileTyp.ToUpper() == "LLA")
                {
                   
                }
            }
        }
        /// <summary>
        /// Both close images set the result to OK, stop any tile maker, reset the progress display
        /// and close the form.
        /// </summary>
        private void pictureBoxok_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            if (ltm != null)
            {
                ltm.stop_operations_now();
                progressBar_conversion.Value = 0;
                timer1.Enabled = false;
                textBox1.Text = "Conversion aborted!";
                textBox1.Refresh();
            }
            this.Close();
        }

        private void pictureBoxcancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            if (ltm != null)
            {
                ltm.stop_operations_now();
                progressBar_conversion.Value = 0;
                timer1.Enabled = false;
                textBox1.Text = "Conversion aborted!";
                textBox1.Refresh();
            }
            this.Close();
        }

        /// <summary>
        /// Empties the queue and the count, so the convert buttons return at once until files are
        /// loaded again.
        /// </summary>
        private void ClearDXFbutton_Click(object sender, EventArgs e)
        {
            this.textBox1.Text = "    ";

            FileList.Clear();
            NoFiles = 0;
        }

        /// <summary>
        /// Same loop as button1_Click but writes .LLA files, then reports completion and resets the
        /// bar.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            string s;
            string conv;

            if (NoFiles == 0) return;
            foreach (string Pa in FileList.ToArray())
            {
                s = Pa;  // this is the fully qualified file name
                textBox1.Text = "Converting " + s;
                textBox1.Refresh();
                string InPfilename = s;
                conv = OutPutPathbutton1.Text + "\\" + Path.GetFileName(s);
                conv = global.lower_extension(conv);
                if (conv.Contains(".dxf"))
                {

                    conv = conv.Replace(".dxf", ".LLA");
                    ConvertFile(InPfilename, "LLA", conv);
                }
                else if (conv.Contains(".dwg"))
                {

                    conv = conv.Replace(".dwg", ".LLA");
                    ConvertFile(InPfilename, "LLA", conv);
                }
                FileList.Remove(s);
                UpdateFileList();
            }
            textBox1.Text = "Conversion completed";
            textBox1.Refresh();
            progressBar_conversion.Value = 0;
            progressBar_conversion.Invalidate();
        }

        private void button_convertLLI_Click(object sender, EventArgs e)
        {
            // this is almost the same as the above, but with a call to ConvertFile done twice, to enable big and small tiles to be created
            // for LLI, since we otherwise get twice as many tiles created as expected.
            string s;
            string conv;

            if (NoFiles == 0) return;

            foreach (string Pa in FileList.ToArray())
            {
                s = Pa;  // this is the fully qualified file name
                textBox1.Text = "Converting to tiles. Please wait...";
                textBox1.Refresh();
                string InPfilename = s;
                conv = OutPutPathbutton1.Text + "\\" + Path.GetFileName(s);
                conv = global.lower_extension(conv);
                if (conv.Contains(".dxf"))
                {

                    conv = conv.Replace(".dxf", ".LLI");
                    just_big = true;
                    ConvertFile(InPfilename, "LLI", conv);
                    just_big = false;
                    // Both passes use the same output path; each pass reads the model again and
                    // deletes that path before it tiles.
                    ConvertFile(InPfilename, "LLI", conv);

                }
                else if (conv.Contains(".dwg"))
                {

                    conv = conv.Replace(".dwg", ".LLI");
                    just_big = true;
                    ConvertFile(InPfilename, "LLI", conv);
                    just_big = false;
                    ConvertFile(InPfilename, "LLI", conv);

                }
                FileList.Remove(s);
                UpdateFileList();
            }
            textBox1.Text = "    ";
            textBox1.Refresh();
        }

        /// <summary>
        /// While assembling, the bar advances one step per tick and wraps to 0 at its maximum, so
        /// with 1000 steps it restarts after 1000 ticks. Otherwise it copies ltm.counter; once that
        /// reaches the tile count, the timer stops and reports how many tiles were non-empty.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (assembly)
            {
                progressBar_conversion.Increment(1);
                if (progressBar_conversion.Value >= progressBar_conversion.Maximum)
                    progressBar_conversion.Value = 0;
                progressBar_conversion.Invalidate();
            }
            else
            {
                if (ltm != null)
                {
                    progressBar_conversion.Value = ltm.counter;
                    if (progressBar_conversion.Value == progressBar_conversion.Maximum)
                    {
                        progressBar_conversion.Value = 0;
                        progressBar_conversion.Invalidate();
                        timer1.Enabled = false;
                        textBox1.Text = "Conversion completed with " + ltm.section_counter.ToString() + " non-empty tiles";
                        textBox1.Refresh();

                    }
                }
            }
        }
    }
}
