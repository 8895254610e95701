/*
 * A Windows Forms window that post-processes GPS recordings by pairing rover files from a KMZ
 * archive with reference files from a directory. Opening a KMZ unpacks its photos, rover, .mea and
 * .kml entries next to the application. Each rover's start and end week and time of week go into
 * global_cor.RovFilesData, and each .ref file is summarised the same way into
 * global_cor.RefFilesData. Selecting a rover in the list rebuilds global_cor.RefFilesThatMatch
 * with the references that overlap it in time. Process KMZ selects each rover in turn (which
 * triggers that rebuild), runs a correction for every matching pair, and then writes the resulting
 * .cor files back into the KMZ. The static global_cor lists and indices are shared state, and list
 * positions must stay aligned with their data lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Ionic.Zip;

using GISRecorder2;

using WelbeLor;

namespace WelbeLor
{
    public class mivazo_corrections : System.Windows.Forms.Form
    {

        private IContainer components = null;

        private System.Windows.Forms.Button button_correction;

        private System.Windows.Forms.Label label_common_count;
        private System.Windows.Forms.Label label_common;

        private System.Windows.Forms.Label label_rover_total_count;
        private System.Windows.Forms.Label label_rover_epochs_total;

        private System.Windows.Forms.Label label_reference_total_count;
        private System.Windows.Forms.Label label_reference_total;

        private System.Windows.Forms.Label label_epochs_done;
        public System.Windows.Forms.Label label_rover_corrected;

        private System.Windows.Forms.Label label_ephemerides_count;
        private System.Windows.Forms.Label label_ephemeris;

        private System.Windows.Forms.Label label_rover_file;
        private System.Windows.Forms.Button button_rover;
        private System.Windows.Forms.Label label_reference_file;
        private System.Windows.Forms.Button button_reference;

        private System.Windows.Forms.Label label_valid_count;
        private System.Windows.Forms.Label label_valid;

        private System.Windows.Forms.Button button_clear;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label_glonass_ephemerides_count;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;

        /// <summary>
        /// Reference recording being corrected against; null until loaded, and analyse_data does
        /// nothing unless both this and rov_group are set.
        /// </summary>
        private gpsgroup ref_group = null;
        /// <summary>
        /// Set only by Load_ref_file; the batch loop in button_correction_Click reads it but does
        /// not assign it.
        /// </summary>
        public string reffile = "";
        private gpsgroup rov_group = null;
        public string rovfile = "";		// full path
        /// <summary>
        /// Rover path with its last extension replaced, e.g. C:\data\run1.rov gives
        /// C:\data\run1.cor.
        /// </summary>
        public string corfile = "";		// full path

        /// <summary>
        /// Result of the most recent run, read by the plot step in CorrectCurrentSettings.
        /// </summary>
        private correction correct = null;

        /// <summary>
        /// Public settings; options and correction are both constructed with this form.
        /// </summary>
        public int quantum_size = 1;
        public bool show_original_data = true;
        public bool use_double_tail_hatch_filter = false;
        public bool show_mads = false;

        public bool show_cor_rov_links = true;
        public bool show_cor_rov_dists = true;
        public bool output_text = true;

        public bool smooth_pseudoranges = false;
        public bool smooth_carrierphaseranges = false;
        public bool graph_by_timeline = false;
        public bool show_time_of_week = false;

        public int elevation_mask = 15;
        public int topmost_sats = 5;

        public filter_method filter = filter_method.meandiff;

        public string sfit = "99.0";

        public List<string> comparison_list = new List<string>();

        public string fixedfilename = "";

        public string searchgridsize = "4";

        public home_position_style home_pos_style = home_position_style.from_file;
        public correction_method method = correction_method.double_differences;

        public List<EarthCoordinate> fixed_points = new List<EarthCoordinate>();
        public List<string> fixed_point_names = new List<string>();
        public int span = 1;
        public int mod_selector = 0;   // 2 or 3 picks solution2 or solution3 (calculate_correction); nothing sets it

        public bool double_diff_multi_epochs = false;
        private List<string> debug_input = null;
        private Button RefFolderButton;
        /// <summary>
        /// True when no rover group is loaded, which makes CorrectCurrentSettings run
        /// process_standalone instead of process.
        /// </summary>
        private bool single_point_mode = false;

        public correction_failure correction_fail = correction_failure.unknown;
        private Label label3;
        private Button KMZbutton;
        private ListBox KMZROVlistBox1;
        private ListBox RefFileslistBox;
        /// <summary>
        /// InitializeComponent must run first because the following lines use RefFolderButton and
        /// RefFileslistBox. The config table is loaded before GPSReferenceFilesDirectory is read.
        /// Both lists switch to owner drawing so the handlers below can colour rows by match and by
        /// processing state.
        /// </summary>
        public mivazo_corrections()
        {
            InitializeComponent();
            this.Text = this.Text + " " + global_cor.version;

            global_cor.load_config_table();
            RefFolderButton.Text = global_cor.GPSReferenceFilesDirectory;
            LoadRefFilesDir();

            RefFileslistBox.DrawMode = DrawMode.OwnerDrawVariable;
            RefFileslistBox.DrawItem += new DrawItemEventHandler(DrawRefItemHandler);
            RefFileslistBox.MeasureItem += new MeasureItemEventHandler(MeasureItemHandler);

            KMZROVlistBox1.DrawMode = DrawMode.OwnerDrawVariable;
            KMZROVlistBox1.DrawItem += new DrawItemEventHandler(DrawRovItemHandler);
            KMZROVlistBox1.MeasureItem += new MeasureItemEventHandler(MeasureItemHandler);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Prompts for a reference file, appending .ref when no extension is given, e.g.
        /// "C:\x\site1" becomes "C:\x\site1.ref". It then loads the file, dumps its messages to
        /// new_ref_messages.txt and runs analyse_data under a wait cursor.
        /// </summary>
        public void Load_ref_file()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "REF Files|*.ref|All Files (*.*)|*.*";
            ofd.FilterIndex = 0;

            if (ofd.ShowDialog() == DialogResult.OK) {
                string str = Path.GetExtension(ofd.FileName);
                if (str.Length == 0) {
                    str = ".ref";
                    ofd.FileName += str;
                }
                this.reffile = ofd.FileName;
                this.ref_group = new gpsgroup();
                this.ref_group.load_from_file(ofd.FileName);
                this.ref_group.output_complete_message_list("new_ref_messages.txt");
                Cursor.Current = Cursors.WaitCursor;
                Cursor.Show();
                this.analyse_data();
                Cursor.Current = Cursors.Default;
                Cursor.Show();
            }
        }

        /// <summary>
        /// Same flow as Load_ref_file for a rover. If loading fails, rovfile, corfile and rov_group
        /// are all cleared, so button_rover_Click's check fails and the epoch label is left alone.
        /// </summary>
        public void Load_rov_file()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "ROV Files|*.rov|All Files (*.*)|*.*";
            ofd.FilterIndex = 0;

            if (ofd.ShowDialog() == DialogResult.OK) {

                string str = Path.GetExtension(ofd.FileName);
                if (str.Length == 0) {
                    str = ".rov";
                    ofd.FileName += str;
                }

                this.rov_group = new gpsgroup();

                rovfile = ofd.FileName;
                int dot = rovfile.LastIndexOf('.');
                corfile = rovfile.Substring(0, dot);
                corfile += ".cor";

                Cursor.Current = Cursors.WaitCursor;
                Cursor.Show();

                if (!rov_group.load_from_file(ofd.FileName)) {
                    rovfile = "";
                    corfile = "";
                    rov_group = null;
                }
                else {
                    rov_group.output_complete_message_list("new_rov_messages.txt");
                }
                analyse_data();
                Cursor.Current = Cursors.Default;
                Cursor.Show();
            }
        }
        /// <summary>
        /// The chosen path is kept in global_cor.CurrentKMZFile because button_correction_Click and
        /// Save_CORS_In_KMZfile reopen the archive later.
        /// </summary>
        public void Load_KMZ_file()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "KMZ Files|*.KMZ|All Files (*.*)|*.*";
            ofd.FilterIndex = 0;
            if (ofd.ShowDialog() == DialogResult.OK) {
                    global_cor.CurrentKMZFile = ofd.FileName;
                    LoadKMZsub(global_cor.CurrentKMZFile);
            }
        }

        /// <summary>
        /// Photos and Reference are created under the application directory; an IOException there
        /// is ignored and extraction is still attempted. The rover list box and RovFilesData are
        /// cleared together and filled in the same order, so list index i describes
        /// RovFilesData[i].
        /// </summary>
        public void LoadKMZsub (string Filename)
        { 
                // Get current directory
                string currdir = global.AppDir();
                DirectoryInfo di = new DirectoryInfo(currdir);
                try {
                    di.CreateSubdirectory("Photos");
                }
                catch (IOException ex1) {
                }
                try {
                    di.CreateSubdirectory("Reference");
                }
                catch (IOException ex1) {
                }

                string Photospath = currdir + "\\Photos\\";
                string Referencepath = currdir + "\\Reference\\";

                this.KMZROVlistBox1.Items.Clear ();
                global_cor.RovFilesData.Clear();

                using (ZipFile zip = ZipFile.Read(Filename)) {
                    foreach (ZipEntry e in zip) {
                        // Matching uses Contains on the lowercased entry name, so an extension
                        // anywhere in the name counts; for example "a.rov.txt" is handled as a
                        // rover.
                        String SFilename = e.FileName.ToLower();
                        // Each entry is extracted only if its resolved path stays under the target
                        // folder.
                        if (SFilename.Contains(".jpg") && EntryStaysInside(Photospath, e)) {
                            try {
                                e.Extract(Photospath, ExtractExistingFileAction.OverwriteSilently);
                            }
                            catch (Exception ex1) {
                                string S = ex1.Message;
                            }
                        }

                        if (SFilename.Contains(".rov") && EntryStaysInside(Referencepath, e)) {
                            try {
                                e.Extract(Referencepath, ExtractExistingFileAction.OverwriteSilently);
                                // The lowercased entry name, folders included, is appended to the
                                // Reference folder to give the extracted file's path.
                                string refrov_short = SFilename;
                                string refrov = Referencepath + refrov_short;
                                // Removing 10 characters drops a leading "reference/" prefix, e.g.
                                // "reference/run1.rov" is shown as "run1.rov".
                                if (refrov_short.Contains("reference") ) refrov_short = refrov_short.Remove(0,10);
                                this.KMZROVlistBox1.Items.Add(refrov_short);
                                {
                                    // analyse_times supplies the start and end week and time of
                                    // week that RefRovOverlap later compares.
                                    analyse_times at = new analyse_times(refrov);
                                    GISRecorder2.global.diagnostic(at.starttime_text_output);
                                    GISRecorder2.global.diagnostic(at.endtime_text_output);
                                    GISRecorder2.global.diagnostic(at.homepos_text_output);
                                    // filename,fullpath,start_wn,start_tow,end_wn,end_tow
                                    FilesTimesandPos x = new FilesTimesandPos();
                                    // This short name is the list text, which
                                    // KMZROVlistBox1_SelectedIndexChanged uses to find the record
                                    // again.
                                    x.Filename  = refrov_short;
                                    x.Fullpath = refrov;
                                    x.start_wn = at.Start_week;
                                    x.start_tow = at.Start_tow;
                                    x.end_wn = at.End_week;
                                    x.end_tow = at.End_tow;
                                    global_cor.RovFilesData.Add(x);
                                }
                            }
                            catch (Exception ex1) {
                                string S = ex1.Message;
                            }
                        }
                        if (SFilename.Contains(".mea") && EntryStaysInside(Referencepath, e)) {
                            // unzip this too
                            try {
                                e.Extract(Referencepath, ExtractExistingFileAction.OverwriteSilently);
                                string mea_short = SFilename;
                                if (mea_short.Contains("reference")) mea_short = mea_short.Remove(0, 10);
                            }
                            catch (Exception ex1) {
                                string S = ex1.Message;
                            }
                        }

                        // Unlike the other types, this extraction is not wrapped in try, so an
                        // exception here leaves the loop and the method.
                        if (SFilename.Contains(".kml") && EntryStaysInside(currdir, e)) {
                            e.Extract(currdir, ExtractExistingFileAction.OverwriteSilently);
                        }
                    }
                }
        }

        /// <summary>
        /// Resolves the entry's path beneath baseDir and accepts it only if it still starts with
        /// that folder. For example, with base C:\app\Photos\, the entry "../x.jpg" resolves to
        /// C:\app\x.jpg and is rejected. The trailing separator keeps C:\app\Photos2 from passing
        /// as a prefix match. Any exception while building the path returns false, so that entry is
        /// skipped.
        /// </summary>
        private static bool EntryStaysInside(string baseDir, ZipEntry entry)
        {
            try {
                string root = Path.GetFullPath(baseDir);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString())) root += Path.DirectorySeparatorChar;
                string target = Path.GetFullPath(Path.Combine(root, entry.FileName));
                return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Runs only once both groups are loaded. A non-inclusive pair shows 0 common epochs.
        /// </summary>
        public void analyse_data()
        {
            if (ref_group == null || rov_group == null) return;

            analyse an = new analyse(ref_group, rov_group);

            if (!an.inclusive) {
                label_common_count.Text = "0";
            }
            else {
                label_common_count.Text = "";  // correction.cs sets this because of TOW
            }
        }

        /// <summary>
        /// After the dialog, the button shows the file name alone and the label shows the reference
        /// epoch count.
        /// </summary>
        private void button_reference_Click(object sender, System.EventArgs e)
        {
            Load_ref_file();
            if (reffile.Length > 0 && ref_group != null) {
                string chopped_filename = Path.GetFileName(reffile);
                button_reference.Text = chopped_filename;
                if (ref_group != null) {
                    int epochs = ref_group.epochs();
                    label_reference_total_count.Text = epochs.ToString();
                }
            }
        }

        private void button_rover_Click(object sender, System.EventArgs e)
        {
            Load_rov_file();
            if (rovfile.Length > 0 && rov_group != null) {
                string chopped_filename = Path.GetFileName(rovfile);
                button_rover.Text = chopped_filename;
                int epochs = rov_group.epochs();
                label_rover_total_count.Text = epochs.ToString();
            }
        }

        /// <summary>
        /// Batch run over every rover in the KMZ. It needs the KMZ file to still exist and the
        /// rover list to be non-empty.
        /// </summary>
        private void button_correction_Click(object sender, System.EventArgs e)
        {
            if (File.Exists(global_cor.CurrentKMZFile) == false) {
                MessageBox.Show("KMZ File Missing");
                return;
            }

            if (KMZROVlistBox1.Items.Count == 0) {
                MessageBox.Show("No Rover Files in KMZ");
                return;
            }

            // Starts at -1 and is incremented before use, so the first rover is 0; the value
            // serves as both list index and RovFilesData index.
            global_cor.CurrentRovFileBeingProcessed = -1;
            global_cor.CorFilesNames.Clear();

            foreach (FilesTimesandPos RovFile in global_cor.RovFilesData) {
                global_cor.CurrentRovFileBeingProcessed++;
                // Changing SelectedIndex raises SelectedIndexChanged, which rebuilds
                // RefFilesThatMatch for this rover; the inner loop below depends on that.
                KMZROVlistBox1.SelectedIndex = global_cor.CurrentRovFileBeingProcessed;

                // Groups, correction and labels are reset before each rover.
                ClearAll();

                this.button_rover.Text = RovFile.Filename;
                this.button_rover.Refresh();

                // A rover with no overlapping reference is skipped, so no .cor name is recorded
                // for it.
                if (global_cor.RefFilesThatMatch.Count() > 0) {

                    foreach (int RefFileNo in global_cor.RefFilesThatMatch) {

                        global_cor.CurrentRefFileBeingProcessed = RefFileNo;
                        this.button_reference.Text = global_cor.RefFilesData[global_cor.CurrentRefFileBeingProcessed].Filename;
                        this.button_reference.Refresh();

                        ref_group = new gpsgroup();

                        ref_group.load_from_file(global_cor.RefFilesData[global_cor.CurrentRefFileBeingProcessed].Fullpath);
                        ref_group.output_complete_message_list("new_ref_messages.txt");
                        // On the first matching reference this returns early, because ClearAll
                        // nulled rov_group.
                        analyse_data();

                        if (reffile.Length > 0 && ref_group != null) {
                            string chopped_filename = Path.GetFileName(reffile);
                            button_reference.Text = chopped_filename;
                            if (ref_group != null) {
                                int epochs = ref_group.epochs();
                                label_reference_total_count.Text = epochs.ToString();
                            }
                        }

                        // A fresh rover group is loaded for every reference, so each pair starts
                        // from unshared data.
                        rov_group = new gpsgroup();


                        rovfile = global_cor.RovFilesData[global_cor.CurrentRovFileBeingProcessed].Fullpath;
                        int dot = rovfile.LastIndexOf('.');
                        corfile = rovfile.Substring(0, dot);
                        corfile += ".cor";
                        // The name is added once per matching reference, so the same .cor path can
                        // appear several times in the list; the KMZ takes it once (UpdateFile).
                        global_cor.CorFilesNames.Add(corfile);
                        // If the rover fails to load, rov_group becomes null and
                        // CorrectCurrentSettings then takes the standalone path with the reference
                        // alone.
                        if (!rov_group.load_from_file(global_cor.RovFilesData[global_cor.CurrentRovFileBeingProcessed].Fullpath)) {
                            rovfile = "";
                            corfile = "";
                            rov_group = null;
                        }
                        else {
                            rov_group.output_complete_message_list("new_rov_messages.txt");
                        }
                        analyse_data();

                        if (rovfile.Length > 0 && rov_group != null) {
                            string chopped_filename = Path.GetFileName(rovfile);
                            button_rover.Text = chopped_filename;
                            int epochs = rov_group.epochs();
                            label_rover_total_count.Text = epochs.ToString();
                        }





                        // Shows the options dialog and runs the correction once per rover and
                        // reference pair.
                        CorrectCurrentSettings();
                    }
                }
            }
            // Repaints both owner-drawn lists so their colours reflect the final processing
            // indices.
            RefFileslistBox.Invalidate();
            KMZROVlistBox1.Invalidate();

            button_rover.Text = "";
            button_reference.Text = "";

            Save_CORS_In_KMZfile();
        }

        /// <summary>
        /// Writes the produced .cor files into the KMZ and saves it in place. Any exception is
        /// swallowed, which leaves the archive as it was before Save.
        /// </summary>
        public void Save_CORS_In_KMZfile()
        {
            if (File.Exists(global_cor.CurrentKMZFile) == false) return;
            if (global_cor.CorFilesNames.Count == 0) {
            }
            else
                try {

                    using (ZipFile zip = ZipFile.Read(global_cor.CurrentKMZFile))
                    {
                        // Only .cor files that exist on disk are added, so names of corrections
                        // that were never written are skipped; an entry of the same name (an
                        // earlier run's) is replaced. The empty directory argument stores each
                        // file at the root of the archive.
                        foreach (string SingeCorrectionfile in global_cor.CorFilesNames) {
                            if (File.Exists(SingeCorrectionfile)) {
                                ZipEntry e = zip.UpdateFile(SingeCorrectionfile, "");
                            }
                        }
                        zip.Save();
                    }
                }
                catch
                {
                }
        }

        /// <summary>
        /// Needs a reference group. The options dialog is modal and is shown on every call, so a
        /// batch asks once per pair.
        /// </summary>
        private void CorrectCurrentSettings()
        {
            if (ref_group == null) {
                MessageBox.Show("Reference File Missing");
                return;
            }

            options op = new options(this);
            op.ShowDialog();

            button_correction.Enabled = false;
            label_valid_count.Text = "";
            label_ephemerides_count.Text = "";
            label_common_count.Text = "";
            label_rover_corrected.Text = "";
            // Lets the cleared labels and the disabled button repaint before the long computation
            // blocks the UI thread.
            Application.DoEvents();

            int total_epochs = 1;

            single_point_mode = (rov_group == null);

            correct = new correction(this, ref_group, rov_group, single_point_mode, total_epochs);

            if (single_point_mode) correct.process_standalone();
            else correct.process();

            button_correction.Enabled = true;

            DialogResult dr = MessageBox.Show("Show Plot?", "Computations completed",
              MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes) {
                if (correct == null) return;

                // Rebuilds the actual points as polar positions of each fixed point relative to
                // the median stored in mapstat.
                correct.actual_map.Clear();
                foreach (EarthCoordinate fix in fixed_points) {
                    polar pt = new polar(correct.mapstat.median, fix);
                    correct.actual_map.Add(pt);
                }
                map mp = new map(this, correct.rover_map, correct.corrected_map,
                  correct.actual_map, correct.link_cors_to_rovs, 0, 100.0, "1");
                mp.ShowDialog();
            }
        }

        /// <summary>
        /// Closing the window also calls global.Closediag.
        /// </summary>
        private void mivazo_corrections_FormClosed(object sender, FormClosedEventArgs e)
        {
            global.Closediag();
        }

        /// <summary>
        /// Each update_ method writes one integer into its label as text; they are public so
        /// objects holding this form can report counts.
        /// </summary>
        public void update_common_epochs(int epochs)
        {
            label_common_count.Text = epochs.ToString();
        }

        public void update_valid_epochs(int epochs)
        {
            label_valid_count.Text = epochs.ToString();
        }

        public void update_ephemeris_count(int ephemerides)
        {
            label_ephemerides_count.Text = ephemerides.ToString();
        }

        public void update_glonass_ephemeris_count(int ephemerides)
        {
            label_glonass_ephemerides_count.Text = ephemerides.ToString();
        }

        public void update_progress(int total_points, int current_point, int total_trials, int current_trial,
          double fitness)
        {
            string pt = "Point " + current_point.ToString() + " of " + total_points.ToString();

            // Trial percentage, e.g. trial 3 of 8 gives 37.5. With total_trials of 0 the double
            // division yields infinity, or NaN when current_trial is also 0.
            double tr = 100.0 * current_trial / total_trials;

            string ss1 = "Point Progress: " + tr.ToString("F1");

            double ff = 100.0 * fitness;
            string ss2 = "Fitness % " + ff.ToString("F3");
        }

        private void mivazo_corrections_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Nulls both groups and the correction and blanks the labels. The reffile, rovfile and
        /// corfile strings and the global_cor lists keep their values.
        /// </summary>
        private void ClearAll()
        {
            ref_group = null;
            string lastreffilename = "";
            rov_group = null;
            string lastrovfilename = "";
            string lastmapfilename = "";
            correct = null;
            debug_input = null;
            single_point_mode = false;

            label_reference_total_count.Text = "";
            label_rover_corrected.Text = "";
            label_rover_total_count.Text = "";
            label_valid_count.Text = "";

            button_reference.Text = "?";
            button_rover.Text = "?";
            label_valid_count.Text = "";
            label_ephemerides_count.Text = "";
            label_common_count.Text = "";
        }

        private void button_clear_Click(object sender, EventArgs e)
        {
            ClearAll();
        }

        private void label_fitness_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The form has no control box, so this button is the way to close it; the config table is
        /// saved first.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            global_cor.save_config_table();
            this.Close();
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_common_count = new System.Windows.Forms.Label();
            this.label_common = new System.Windows.Forms.Label();
            this.label_rover_total_count = new System.Windows.Forms.Label();
            this.label_rover_epochs_total = new System.Windows.Forms.Label();
            this.label_reference_total_count = new System.Windows.Forms.Label();
            this.label_reference_total = new System.Windows.Forms.Label();
            this.label_rover_corrected = new System.Windows.Forms.Label();
            this.label_epochs_done = new System.Windows.Forms.Label();
            this.label_ephemerides_count = new System.Windows.Forms.Label();
            this.label_ephemeris = new System.Windows.Forms.Label();
            this.label_rover_file = new System.Windows.Forms.Label();
            this.button_rover = new System.Windows.Forms.Button();
            this.label_reference_file = new System.Windows.Forms.Label();
            this.button_reference = new System.Windows.Forms.Button();
            this.label_valid_count = new System.Windows.Forms.Label();
            this.label_valid = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.button_clear = new System.Windows.Forms.Button();
            this.button_correction = new System.Windows.Forms.Button();
            this.label_glonass_ephemerides_count = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.RefFolderButton = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.KMZbutton = new System.Windows.Forms.Button();
            this.KMZROVlistBox1 = new System.Windows.Forms.ListBox();
            this.RefFileslistBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // label_common_count
            // 
            this.label_common_count.BackColor = System.Drawing.Color.White;
            this.label_common_count.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_common_count.Location = new System.Drawing.Point(544, 140);
            this.label_common_count.Name = "label_common_count";
            this.label_common_count.Size = new System.Drawing.Size(65, 20);
            this.label_common_count.TabIndex = 108;
            // 
            // label_common
            // 
            this.label_common.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_common.Location = new System.Drawing.Point(340, 140);
            this.label_common.Name = "label_common";
            this.label_common.Size = new System.Drawing.Size(175, 20);
            this.label_common.TabIndex = 109;
            this.label_common.Text = "Common Epochs";
            // 
            // label_rover_total_count
            // 
            this.label_rover_total_count.BackColor = System.Drawing.Color.White;
            this.label_rover_total_count.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_rover_total_count.Location = new System.Drawing.Point(544, 118);
            this.label_rover_total_count.Name = "label_rover_total_count";
            this.label_rover_total_count.Size = new System.Drawing.Size(65, 20);
            this.label_rover_total_count.TabIndex = 110;
            // 
            // label_rover_epochs_total
            // 
            this.label_rover_epochs_total.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_rover_epochs_total.Location = new System.Drawing.Point(340, 118);
            this.label_rover_epochs_total.Name = "label_rover_epochs_total";
            this.label_rover_epochs_total.Size = new System.Drawing.Size(175, 20);
            this.label_rover_epochs_total.TabIndex = 111;
            this.label_rover_epochs_total.Text = "Rover Epochs_Total";
            // 
            // label_reference_total_count
            // 
            this.label_reference_total_count.BackColor = System.Drawing.Color.White;
            this.label_reference_total_count.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_reference_total_count.Location = new System.Drawing.Point(544, 96);
            this.label_reference_total_count.Name = "label_reference_total_count";
            this.label_reference_total_count.Size = new System.Drawing.Size(65, 20);
            this.label_reference_total_count.TabIndex = 112;
            // 
            // label_reference_total
            // 
            this.label_reference_total.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_reference_total.Location = new System.Drawing.Point(340, 96);
            this.label_reference_total.Name = "label_reference_total";
            this.label_reference_total.Size = new System.Drawing.Size(175, 20);
            this.label_reference_total.TabIndex = 113;
            this.label_reference_total.Text = "Reference Epochs Total";
            // 
            // label_rover_corrected
            // 
            this.label_rover_corrected.BackColor = System.Drawing.Color.White;
            this.label_rover_corrected.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_rover_corrected.Location = new System.Drawing.Point(545, 264);
            this.label_rover_corrected.Name = "label_rover_corrected";
            this.label_rover_corrected.Size = new System.Drawing.Size(65, 20);
            this.label_rover_corrected.TabIndex = 114;
            // 
            // label_epochs_done
            // 
            this.label_epochs_done.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_epochs_done.Location = new System.Drawing.Point(341, 264);
            this.label_epochs_done.Name = "label_epochs_done";
            this.label_epochs_done.Size = new System.Drawing.Size(175, 20);
            this.label_epochs_done.TabIndex = 115;
            this.label_epochs_done.Text = "Corrected Epochs";
            // 
            // label_ephemerides_count
            // 
            this.label_ephemerides_count.BackColor = System.Drawing.Color.White;
            this.label_ephemerides_count.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_ephemerides_count.Location = new System.Drawing.Point(544, 184);
            this.label_ephemerides_count.Name = "label_ephemerides_count";
            this.label_ephemerides_count.Size = new System.Drawing.Size(65, 20);
            this.label_ephemerides_count.TabIndex = 116;
            // 
            // label_ephemeris
            // 
            this.label_ephemeris.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_ephemeris.Location = new System.Drawing.Point(340, 184);
            this.label_ephemeris.Name = "label_ephemeris";
            this.label_ephemeris.Size = new System.Drawing.Size(198, 20);
            this.label_ephemeris.TabIndex = 117;
            this.label_ephemeris.Text = "GPS Ephemerides";
            // 
            // label_rover_file
            // 
            this.label_rover_file.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_rover_file.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.label_rover_file.Location = new System.Drawing.Point(340, 50);
            this.label_rover_file.Name = "label_rover_file";
            this.label_rover_file.Size = new System.Drawing.Size(99, 20);
            this.label_rover_file.TabIndex = 118;
            this.label_rover_file.Text = "Rover File:";
            this.label_rover_file.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button_rover
            // 
            this.button_rover.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.button_rover.Location = new System.Drawing.Point(340, 73);
            this.button_rover.Name = "button_rover";
            this.button_rover.Size = new System.Drawing.Size(269, 20);
            this.button_rover.TabIndex = 106;
            this.button_rover.Text = "?";
            this.button_rover.Click += new System.EventHandler(this.button_rover_Click);
            // 
            // label_reference_file
            // 
            this.label_reference_file.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_reference_file.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.label_reference_file.Location = new System.Drawing.Point(340, 4);
            this.label_reference_file.Name = "label_reference_file";
            this.label_reference_file.Size = new System.Drawing.Size(140, 20);
            this.label_reference_file.TabIndex = 119;
            this.label_reference_file.Text = "Reference File:";
            this.label_reference_file.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button_reference
            // 
            this.button_reference.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.button_reference.Location = new System.Drawing.Point(340, 27);
            this.button_reference.Name = "button_reference";
            this.button_reference.Size = new System.Drawing.Size(269, 20);
            this.button_reference.TabIndex = 105;
            this.button_reference.Text = "?";
            this.button_reference.Click += new System.EventHandler(this.button_reference_Click);
            // 
            // label_valid_count
            // 
            this.label_valid_count.BackColor = System.Drawing.Color.White;
            this.label_valid_count.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_valid_count.Location = new System.Drawing.Point(544, 162);
            this.label_valid_count.Name = "label_valid_count";
            this.label_valid_count.Size = new System.Drawing.Size(65, 20);
            this.label_valid_count.TabIndex = 120;
            // 
            // label_valid
            // 
            this.label_valid.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_valid.Location = new System.Drawing.Point(340, 162);
            this.label_valid.Name = "label_valid";
            this.label_valid.Size = new System.Drawing.Size(175, 20);
            this.label_valid.TabIndex = 121;
            this.label_valid.Text = "Valid Epochs";
            // 
            // button1
            // 
            this.button1.Image = global::WelbeLor.Properties.Resources.Exit7;
            this.button1.Location = new System.Drawing.Point(546, 359);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(64, 64);
            this.button1.TabIndex = 127;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button_clear
            // 
            this.button_clear.Image = global::WelbeLor.Properties.Resources.ClearForm;
            this.button_clear.Location = new System.Drawing.Point(480, 359);
            this.button_clear.Name = "button_clear";
            this.button_clear.Size = new System.Drawing.Size(64, 64);
            this.button_clear.TabIndex = 126;
            this.button_clear.Click += new System.EventHandler(this.button_clear_Click);
            // 
            // button_correction
            // 
            this.button_correction.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button_correction.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.button_correction.Image = global::WelbeLor.Properties.Resources.Processdata;
            this.button_correction.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button_correction.Location = new System.Drawing.Point(21, 228);
            this.button_correction.Name = "button_correction";
            this.button_correction.Size = new System.Drawing.Size(276, 58);
            this.button_correction.TabIndex = 107;
            this.button_correction.Text = "Process KMZ ";
            this.button_correction.Click += new System.EventHandler(this.button_correction_Click);
            // 
            // label_glonass_ephemerides_count
            // 
            this.label_glonass_ephemerides_count.BackColor = System.Drawing.Color.White;
            this.label_glonass_ephemerides_count.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label_glonass_ephemerides_count.Location = new System.Drawing.Point(541, 204);
            this.label_glonass_ephemerides_count.Name = "label_glonass_ephemerides_count";
            this.label_glonass_ephemerides_count.Size = new System.Drawing.Size(65, 20);
            this.label_glonass_ephemerides_count.TabIndex = 128;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(337, 204);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(198, 20);
            this.label2.TabIndex = 129;
            this.label2.Text = "Glonass Ephemerides";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(23, 293);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(223, 20);
            this.label1.TabIndex = 132;
            this.label1.Text = "Directory With Ref Files:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // RefFolderButton
            // 
            this.RefFolderButton.Location = new System.Drawing.Point(23, 316);
            this.RefFolderButton.Name = "RefFolderButton";
            this.RefFolderButton.Size = new System.Drawing.Size(269, 20);
            this.RefFolderButton.TabIndex = 131;
            this.RefFolderButton.Text = "?";
            this.RefFolderButton.Click += new System.EventHandler(this.RefFolderButton_Click);
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(21, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(140, 20);
            this.label3.TabIndex = 133;
            this.label3.Text = "KMZ File:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // KMZbutton
            // 
            this.KMZbutton.Location = new System.Drawing.Point(21, 35);
            this.KMZbutton.Name = "KMZbutton";
            this.KMZbutton.Size = new System.Drawing.Size(276, 20);
            this.KMZbutton.TabIndex = 130;
            this.KMZbutton.Text = "?";
            this.KMZbutton.Click += new System.EventHandler(this.KMZbutton_Click);
            // 
            // KMZROVlistBox1
            // 
            this.KMZROVlistBox1.FormattingEnabled = true;
            this.KMZROVlistBox1.Location = new System.Drawing.Point(21, 61);
            this.KMZROVlistBox1.Name = "KMZROVlistBox1";
            this.KMZROVlistBox1.Size = new System.Drawing.Size(276, 160);
            this.KMZROVlistBox1.TabIndex = 134;
            this.KMZROVlistBox1.SelectedIndexChanged += new System.EventHandler(this.KMZROVlistBox1_SelectedIndexChanged);
            // 
            // RefFileslistBox
            // 
            this.RefFileslistBox.FormattingEnabled = true;
            this.RefFileslistBox.Location = new System.Drawing.Point(23, 342);
            this.RefFileslistBox.Name = "RefFileslistBox";
            this.RefFileslistBox.Size = new System.Drawing.Size(269, 82);
            this.RefFileslistBox.TabIndex = 135;
            // 
            // mivazo_corrections
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(617, 428);
            this.ControlBox = false;
            this.Controls.Add(this.RefFileslistBox);
            this.Controls.Add(this.KMZROVlistBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.RefFolderButton);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.KMZbutton);
            this.Controls.Add(this.label_glonass_ephemerides_count);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button_clear);
            this.Controls.Add(this.label_valid_count);
            this.Controls.Add(this.label_valid);
            this.Controls.Add(this.button_correction);
            this.Controls.Add(this.label_common_count);
            this.Controls.Add(this.label_common);
            this.Controls.Add(this.label_rover_total_count);
            this.Controls.Add(this.label_rover_epochs_total);
            this.Controls.Add(this.label_reference_total_count);
            this.Controls.Add(this.label_reference_total);
            this.Controls.Add(this.label_rover_corrected);
            this.Controls.Add(this.label_epochs_done);
            this.Controls.Add(this.label_ephemerides_count);
            this.Controls.Add(this.label_ephemeris);
            this.Controls.Add(this.label_rover_file);
            this.Controls.Add(this.button_rover);
            this.Controls.Add(this.label_reference_file);
            this.Controls.Add(this.button_reference);
            this.Name = "mivazo_corrections";
            this.Text = "MivaZo GPS Correction Engine ";
            this.Load += new System.EventHandler(this.mivazo_corrections_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.mivazo_corrections_FormClosed);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// A new directory replaces the stored one and the reference list is rebuilt from it.
        /// </summary>
        private void RefFolderButton_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

            if (folderBrowserDialog.ShowDialog() == DialogResult.OK) {
                global_cor.GPSReferenceFilesDirectory = folderBrowserDialog.SelectedPath;
                RefFolderButton.Text = global_cor.GPSReferenceFilesDirectory;
                LoadRefFilesDir();
            }
        }
        
        /// <summary>
        /// RefFilesData and the list box are cleared and filled together, so list index i is
        /// RefFilesData[i]. Those indices are what RefFilesThatMatch stores and the draw handler
        /// checks. A missing or empty directory leaves both empty, and only *.ref files directly in
        /// the folder are read.
        /// </summary>
        private void LoadRefFilesDir()
        {
            global_cor.RefFilesData.Clear();
            RefFileslistBox.Items.Clear();
            if (global_cor.GPSReferenceFilesDirectory.Length > 0 && Directory.Exists(global_cor.GPSReferenceFilesDirectory)) {
                DirectoryInfo dirInfo = new DirectoryInfo(global_cor.GPSReferenceFilesDirectory);
                FileInfo[] files = dirInfo.GetFiles("*.ref");
                if (files.Length > 0) {
                    foreach (FileInfo file in files) {
                        RefFileslistBox.Items.Add(file.Name);
                        {
                            analyse_times at = new analyse_times(file.FullName);
                            GISRecorder2.global.diagnostic(at.starttime_text_output);
                            GISRecorder2.global.diagnostic(at.endtime_text_output);
                            GISRecorder2.global.diagnostic(at.homepos_text_output);
                            // filename,fullpath,start_wn,start_tow,end_wn,end_tow
                            FilesTimesandPos x = new FilesTimesandPos();
                            x.Filename = file.Name;
                            x.Fullpath = file.FullName;
                            x.start_wn = at.Start_week;
                            x.start_tow = at.Start_tow;
                            x.end_wn = at.End_week;
                            x.end_tow = at.End_tow;
                            global_cor.RefFilesData.Add(x);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The button shows CurrentKMZFile even when the dialog is cancelled, so it then keeps the
        /// earlier path.
        /// </summary>
        private void KMZbutton_Click(object sender, EventArgs e)
        {
            Load_KMZ_file();
            KMZbutton.Text = global_cor.CurrentKMZFile;
            button_correction.ForeColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// Reference rows are black by default, green when matched and red when currently
        /// processed. Red wins because it is checked last. An Index below 0 occurs for an empty
        /// list and draws only the background.
        /// </summary>
        private void DrawRefItemHandler(object sender, DrawItemEventArgs e )
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index < 0) return;

            System.Drawing.Color col = System.Drawing.Color.Black;
            if (global_cor.RefFilesThatMatch.Contains(e.Index)) {
                col = System.Drawing.Color.Green;
            }

            if (global_cor.CurrentRefFileBeingProcessed == e.Index ) {
                col = System.Drawing.Color.Red;
            }
            e.Graphics.DrawString((string)RefFileslistBox.Items[e.Index], 
                                  new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 14, System.Drawing.FontStyle.Bold),
                                   new System.Drawing.SolidBrush(col), e.Bounds);
        }
        /// <summary>
        /// The rover currently being processed is drawn red and every other rover black.
        /// </summary>
        private void DrawRovItemHandler(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index < 0) return;

            System.Drawing.Color col = System.Drawing.Color.Black;
            if (global_cor.CurrentRovFileBeingProcessed == e.Index) {
                col = System.Drawing.Color.Red;
            }
            e.Graphics.DrawString((string)KMZROVlistBox1.Items[e.Index],
                                  new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 14, System.Drawing.FontStyle.Bold),
                                   new  System.Drawing.SolidBrush(col), e.Bounds);
        }
        /// <summary>
        /// Both owner-drawn lists use a fixed 22-pixel row height.
        /// </summary>
        private void MeasureItemHandler(object sender, MeasureItemEventArgs e)
        {
            e.ItemHeight = 22;
        }

        /// <summary>
        /// Both bounds are inclusive: A=5, B=5, C=10 returns true.
        /// </summary>
        private bool IsBetweenUint(UInt32 A, UInt32 B, UInt32 C)
        {
            if (A >= B && A <= C) return true;

            return false;
        }

        /// <summary>
        /// Only end weeks are compared; the spans then overlap when any endpoint of one lies within
        /// the other. For example, rover 100–200 and reference 150–300 match through the rover's
        /// end. Rover 100–400 and the same reference match through the reference's start. Rover
        /// 100–140 does not match.
        /// </summary>
        private bool RefRovOverlap(FilesTimesandPos Rov, FilesTimesandPos Ref)
        {
        if (Rov.end_wn != Ref.end_wn) return false;
        // see if rov.start or rov.end in Ref
        bool retval = false;

        if (IsBetweenUint(Rov.start_tow, Ref.start_tow, Ref.end_tow)) retval = true;
        if (IsBetweenUint(Rov.end_tow,Ref.start_tow,Ref.end_tow)) retval = true;
        if (IsBetweenUint(Ref.start_tow,Rov.start_tow,Rov.end_tow)) retval = true;
        if (IsBetweenUint(Ref.end_tow, Rov.start_tow, Rov.end_tow)) retval = true;
        return retval;
        }
        /// <summary>
        /// The rover is found by its list text, and the last record with that name wins. With no
        /// matching record, for example no selection, the previous matches remain. Otherwise the
        /// current reference index resets to -1, RefFilesThatMatch is refilled with RefFilesData
        /// indices, and the reference list is repainted so matches show green.
        /// </summary>
        private void KMZROVlistBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // see which Rov file it is selecting then go through ref selecting those that match up
            string SelectedRovFile = (string)KMZROVlistBox1.SelectedItem;
            bool FileOk = false;
            int RovNo = -1;
            int i = -1;
            FilesTimesandPos RovAttributes = new FilesTimesandPos();
            foreach ( FilesTimesandPos atts in global_cor.RovFilesData) {
                ++i;
                if (atts.Filename == SelectedRovFile) {
                    RovAttributes = atts;
                    RovNo = i;
                    FileOk = true;
                }
            }
            if (FileOk == false) return;
            global_cor.CurrentRefFileBeingProcessed = -1;
            global_cor.RefFilesThatMatch.Clear();
            i = -1;
            foreach (FilesTimesandPos RefAttributes in global_cor.RefFilesData) {
                ++i;
                // calc if rov file match this ref file timewise
                if (RefRovOverlap(RovAttributes,RefAttributes) ) {
                    global_cor.RefFilesThatMatch.Add(i);
                }
            }

            RefFileslistBox.Invalidate();
            RefFileslistBox.Refresh();
        }
    }
}
