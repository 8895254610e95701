/*
 * A Windows Forms editor for tables of datums and map projections. It builds them from comma- or
 * colon-structured text files, or reads datums.xml or projpres.xml from a Reference folder beside
 * the executable, shows the table in a grid, and writes it back as XML with an XSD schema beside
 * it. Every handler reads and replaces the shared DataTable field dt. FullDataset keeps the whole
 * table read from XML, and picking a country swaps dt for a filtered copy that Save folds back in.
 * LoadeddirectfromXML tells the save handlers whether to rebuild dt from the text lines in list,
 * and the enabled state of the buttons, set by each load handler, chooses later paths such as
 * which csl merge runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using ProjNet.CoordinateSystems;
using IProjectedCoordinateSystem = ProjNet.CoordinateSystems.ProjectedCoordinateSystem;
using System.Windows.Forms;

namespace DatumListToXML
{
    public partial class DatumListToXML : Form
    {

        /// <summary>
        /// Names handed to the add dialogs. They come from the SPH column after a projection load
        /// or from the first column after a datum load, then SortAndRemoveDuplicates sorts them and
        /// drops case-insensitive repeats.
        /// </summary>
        List<string> DatumNames = new List<string>();
        /// <summary>
        /// Reference names read from datums.xml by ColorDatagrid. SPH cells whose text is not in
        /// this list are marked.
        /// </summary>
        List<string> DatumNamesinDatumFile = new List<string>();

        /// <summary>
        /// Lines of the text file most recently loaded by a text load handler. get_line_components,
        /// get_keyword_pos, datum_list_ok and generate_projpres_rows all read it, so it is null
        /// until such a load has happened.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Lines of the last csl merge whose processing threw, collected instead of stopping the
        /// loop.
        /// </summary>
        List<string> list_in_error;
        /// <summary>
        /// Lines of the current merge file. For text merges, element 0 is the header of field
        /// titles and the rest are data lines in the same comma order.
        /// </summary>
        List<string> mergelist;
        /// <summary>
        /// Header titles of the text merge file, split on commas without trimming. A title's
        /// position here is the position of its value in every data line.
        /// </summary>
        List<string> merge_titles_list;
        List<string> countries = new List<string>();
        /// <summary>
        /// Coordinate systems built by the last csl merge. They are cleared at the start of each
        /// one.
        /// </summary>
        List<IProjectedCoordinateSystem> coordsystems = new List<IProjectedCoordinateSystem>();

        /// <summary>
        /// Base name, without extension, of the file last loaded. It names new tables, fills the
        /// file label and gives the default name in the save dialogs.
        /// </summary>
        string filename = "";
        /// <summary>
        /// Full path of the XML file read from the Reference folder. button_Save_Click writes back
        /// to this path.
        /// </summary>
        string fullfilename = "";
        string mergefilename = "";

        /// <summary>
        /// Position of the NAME title in the merge header, or -1 when the header lacks it or the
        /// merge file is empty. Both data steps of a text merge do nothing while it is negative.
        /// </summary>
        int merge_name_index = 1;

        /// <summary>
        /// The working table shown and edited. Depending on the last action it is the built text
        /// table, the whole XML table, or a per-country copy.
        /// </summary>
        DataTable dt;
        /// <summary>
        /// The complete table read from XML. After a load, dt refers to this same object until a
        /// country is chosen.
        /// </summary>
        DataTable FullDataset;
        /// <summary>
        /// The filtered copy made by the country combo. button_Save_Click compares dt to it by
        /// reference to know whether a filter is active.
        /// </summary>
        DataTable countrytable = null;
        /// <summary>
        /// Select expression used to build countrytable, kept so Save can find and remove the same
        /// rows from FullDataset.
        /// </summary>
        string countryselect = "";

        /// <summary>
        /// Grid row index of the last clicked cell, or -1 when none. button_replicate_Click resets
        /// it after each use.
        /// </summary>
        int lastrowindex = -1;

        List<string> extrafields = new List<string>();
        /// <summary>
        /// Counters zeroed at the start of each merge and reported in the text-merge summary
        /// message.
        /// </summary>
        int extra_fields_added;
        int fields_overwritten;
        int extra_rows_added;

        /// <summary>
        /// True once a table is in memory from XML or from an add. The save handlers then use dt as
        /// it stands instead of rebuilding it from list, which would drop added rows.
        /// </summary>
        bool LoadeddirectfromXML = false;

        Dictionary<int, string> coltitles = new Dictionary<int, string>();

        public DatumListToXML()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Splits a comma-separated line into trimmed fields. Empty lines and lines starting with
        /// '*' return null, and callers skip them.
        /// </summary>
        string[] get_line_components(int index)
        {
            string line = list[index];
            string[] components = null;
            if ((line.Length == 0) || (line[0] == '*'))
            {
                return components;
            }
            // line entry
            components = line.Split(',');
            // Fields are trimmed but never counted or checked here. For example, "1, 2
            // ,3,4,5,NAMEA" gives six fields, "1" to "NAMEA", without surrounding spaces.
            for (int i = 0; i < components.Length; i++)
            {
                components[i] = components[i].Trim();
            }
            return components;
        }

        /// <summary>
        /// Returns, in ascending order, the indices of lines in list that start with keyword,
        /// skipping empty and '*' lines. The match is a plain prefix test, so "TYPE" also matches
        /// any longer word beginning with it. generate_projpres_rows pairs the i-th hit of each
        /// keyword, so stray matches shift that pairing.
        /// </summary>
        List<int> get_keyword_pos(string keyword)
        {
            List<int> found = new List<int>();
            for (int i = 0; i < list.Count; i++)
            {
                string line = list[i];
                if (line.Length > 0)
                {
                    // then check for *
                    if (line[0] != '*')
                    {
                        // has it got the keyword?
                        if (line.StartsWith(keyword))
                        {
                            found.Add(i);
                        }
                    }
                }
            }
            return found;
        }
        /// <summary>
        /// Makes a row for dt with every column set to "" rather than DBNull. The row is not added,
        /// so the caller decides whether to keep it.
        /// </summary>
        DataRow Create_blank_row()
        {
            DataRow dr = dt.NewRow();
            int count = dt.Columns.Count;
            for (int i = 0; i < count; i++)
            {
                dr[i] = "";
            }
            return dr;
        }
        /// <summary>
        /// Splits a "KEY : value" line on ':' and trims each part, so "CML : 3" gives ["CML", "3"].
        /// A line without ':' yields a single element, and a value that itself holds ':' is split
        /// further, with only element 1 used by callers.
        /// </summary>
        string[] line_elements(string line)
        {
            string[] ret;
            ret = line.Split(':');
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = ret[i].Trim();
            }
            return ret;
        }

        /// <summary>
        /// Binds the grid to dt's default view ordered by COUNTRY then STATE. The sort string needs
        /// both columns, so it only suits the projection table; on a datum table setting it throws.
        /// </summary>
        void SortRows()
        {
            DataView dv = dt.DefaultView;
            dv.Sort = "COUNTRY, STATE";
            dataGridView1.DataSource = dv;
        }

        /// <summary>
        /// Loads a datum text file into list without building a table yet. The table is built in
        /// butsavexml_Click, and only the datum save stays enabled when validation passes.
        /// </summary>
        private void butload_Click(object sender, EventArgs e)
        {
            // ask for file name to load
            // choose file by conventional dialogue
            OpenFileDialog f2 = new OpenFileDialog();
            f2.Title = "Load";
            f2.Filter = "Datum Text file(*.txt)|*.txt";
            f2.FilterIndex = 0;
            if (f2.ShowDialog() == DialogResult.OK)
            {
                // filename and the label are set before validation, so they show the chosen file
                // even when the list is rejected.
                filename = Path.GetFileNameWithoutExtension(f2.FileName);
                labfilenamedata.Text = filename;
                list = basics.ReadTextListFromFile(f2.FileName);
                if (list.Count > 0)
                {
                    if (datum_list_ok())
                    {
                        LoadeddirectfromXML = false;
                        butsavexml.Enabled = true;
                        button_merge_csl_file.Enabled = false;
                        button_merge_textfile.Enabled = false;
                        butsaveprojpresxml.Enabled = false;
                        button_AddUTM.Enabled = false;
                        button_addTransverseMercator.Enabled = false;
                    }
                }
            }

        }

        /// <summary>
        /// Checks that every non-empty line not starting with '*' splits into exactly 6 or 11 comma
        /// fields. The first line that fails is shown and checking stops. For example, "1,2,3" has
        /// 3 fields and returns false.
        /// </summary>
        bool datum_list_ok()
        {
            bool ok = true;

            foreach (string line in list)
            {
                if (line.Length > 0)
                {
                    if (line[0] != '*')
                    {
                        // a quantitative line
                        string[] components = line.Split(',');
                        if ((components.Length != 6) && (components.Length != 11))
                        {
                            MessageBox.Show("Error: Each line ought to have either 6 or 11 components. Line: '" + line + "' does not");
                            return false;
                        }
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Builds an empty datum table with 11 string columns. Their order is the index order that
        /// fill_datum_row writes to.
        /// </summary>
        void create_datum_table()
        {
            dt = new DataTable(filename);

            DataColumn dc;
            dc = new DataColumn("Datum Name", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("DX", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("DY", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("DZ", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("Semi Major Axis", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("Eccentricity^2", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("Rotation X-axis", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("Rotation Y-axis", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("Rotation Z-axis", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("Scale", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("Rotation type", Type.GetType("System.String"));
            dt.Columns.Add(dc);
        }

        /// <summary>
        /// Moves the name from field 5 of the text line to column 0 and shifts the first five
        /// fields right. For example, "1,2,3,4,5,N" gives the row N,1,2,3,4,5 with the four
        /// rotation columns and the rotation type blank. An 11-field line fills those five columns
        /// from fields 6 to 10. Fewer than six fields throws, which datum_list_ok prevents.
        /// </summary>
        void fill_datum_row(string[] items)
        {
            DataRow dr;

            dr = dt.NewRow();

            dr[0] = items[5];
            dr[1] = items[0];
            dr[2] = items[1];
            dr[3] = items[2];
            dr[4] = items[3];
            dr[5] = items[4];

            if (items.Length == 11)
            {
                dr[6] = items[6];
                dr[7] = items[7];
                dr[8] = items[8];
                dr[9] = items[9];
                dr[10] = items[10];
            }
            else
            {
                dr[6] = "";
                dr[7] = "";
                dr[8] = "";
                dr[9] = "";
                dr[10] = "";
            }
            dt.Rows.Add(dr);
        }

        /// <summary>
        /// Adds one row per data line of list. get_line_components returns null for blank and '*'
        /// lines, so those are skipped.
        /// </summary>
        void populate_datum_table()
        {
            int cnt = list.Count;
            for (int i = 0; i < cnt; i++)
            {
                string[] comp = get_line_components(i);
                if (comp != null)
                {
                    fill_datum_row(comp);
                }
            }
        }

        /// <summary>
        /// Saves the datum table as XML. When it came from text, the table is first rebuilt from
        /// list, so every click starts from the file lines again.
        /// </summary>
        private void butsavexml_Click(object sender, EventArgs e)
        {
            if (!LoadeddirectfromXML)
            {
                // create the table
                create_datum_table();
                // populate the table
                populate_datum_table();

                dataGridView1.DataSource = dt;
                dataGridView1.Refresh();
            }

            // ToTable copies the rows in view order into a new table that replaces dt, while the
            // grid stays bound to the table it had. The sort needs a column called "Datum Name",
            // and a table without one makes this line throw.
            dt.DefaultView.Sort = "Datum Name";
            dt = dt.DefaultView.ToTable();

            // An empty table ends the save silently, before any dialog opens.
            if (dt.Rows.Count == 0)
            {
                return;
            }


            // save XML file
            SaveFileDialog f2 = new SaveFileDialog();

            f2.Filter = "Datum XML file(*.xml)|*.xml";
            f2.FileName = filename + ".xml";
            f2.FilterIndex = 0;
            if (f2.ShowDialog() == DialogResult.OK)
            {
                // ask for the file name
                string fullPath = f2.FileName;

                try
                {
                    // DBNull cells become "" before writing, because WriteXml leaves out columns
                    // whose value is DBNull, so each row is written with every field.
                    refresh_datatable();
                    dt.AcceptChanges();

                    // write as XML file
                    string xsdFile = Path.ChangeExtension(fullPath, ".xsd");
                    dt.WriteXmlSchema(xsdFile);
                    dt.WriteXml(fullPath);
                }
                catch (Exception r)
                {
                    MessageBox.Show("Error trying to save the file: " + fullPath + ". Exception: " + r.Message);
                    return;
                }

                MessageBox.Show("File: " + fullPath + " saved successfully.");
            }
        }

        /// <summary>
        /// Returns a new table with dt's columns and copies of the rows whose COUNTRY matches
        /// country_name, ignoring case by lowering both sides. The string cast throws if a COUNTRY
        /// cell holds DBNull.
        /// </summary>
        DataTable country_specific_datatable(string country_name)
        {
            DataTable dt2 = dt.Clone();
            dt2.Clear();

            string make = country_name.ToLower();
            foreach (DataRow dr in dt.Rows)
            {
                string country = (string)dr["COUNTRY"];
                country = country.ToLower();
                if (make == country)
                {
                    dt2.ImportRow(dr);
                }
            }
            return dt2;
        }

        /// <summary>
        /// Collects each distinct COUNTRY value (the Contains test is case-sensitive), sorts them,
        /// stores them in countries and refills the combo. Choosing an entry there later triggers
        /// the per-country filter.
        /// </summary>
        List<string> country_list()
        {
            countries = new List<string>();

            foreach (DataRow dr in dt.Rows)
            {
                string country = (string)dr["COUNTRY"];
                if (!countries.Contains(country))
                {
                    countries.Add(country);
                }
            }

            countries.Sort();

            comboBox_country.Items.Clear();
            foreach (string country in countries)
            {
                comboBox_country.Items.Add(country);
            }
            comboBox_country.Update();

            return countries;
        }

        bool projpres_list_ok()
        {
            bool ok = true;
            // confirm the data is the right format
            foreach (string line in list)
            {
                if (line.Length > 0)
                {
                    char ch = line[0];
                }
            }
            return ok;
        }
        /// <summary>
        /// Builds an empty projection table with 34 string columns. Their names are the keywords
        /// that generate_projpres_rows looks up for each "KEY : value" line, and a keyword with no
        /// column here is dropped.
        /// </summary>
        void create_projpres_table()
        {
            dt = new DataTable(filename);

            DataColumn dc;
            // create the columns for the table

            dc = new DataColumn("COUNTRY", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("STATE", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("LANGUAGE", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("KEYBOARD", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("NAME", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("TYPE", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("FPLAT", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("FPLON", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("CML", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("OL", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("SF", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("SFR", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("SP", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("SPN", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("SPS", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("GRAD", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("ALPHA", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("K", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("FE", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("FN", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("ZONE", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("SEGMENT", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("UN", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("SPH", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("ENEG", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("NNEG", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("OMFORMAT", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("OMRECTIFY", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("OMORIGIN", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("OMCLAT", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("OMCLON", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("OMSF", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("OMANGLE", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            dc = new DataColumn("ADJ", Type.GetType("System.String"));
            dt.Columns.Add(dc);

            foreach (DataColumn col in dt.Columns)
            {
                // An empty-string default means rows from NewRow, as in the add handlers, start
                // with "" in every column they do not set.
                col.DefaultValue = string.Empty;
            }
        }
        /// <summary>
        /// Builds one row per block of text lines running from a PROJSTART line to a PROJEND line
        /// that holds a TYPE line. For example, "PROJSTART: A", "TYPE: TM", "CML: 3", "PROJEND"
        /// gives a row with NAME A, TYPE TM and CML 3. The i-th PROJSTART, TYPE and PROJEND hits
        /// are paired by position, and the PROJEND line itself is not read.
        /// </summary>
        void generate_projpres_rows()
        {
            // get positions of PROJSTART and PROJEND
            List<int> starts = get_keyword_pos("PROJSTART");
            List<int> ends = get_keyword_pos("PROJEND");
            List<int> types = get_keyword_pos("TYPE");

            // The table is replaced before any check, so every early return leaves dt as an empty
            // projection table or holding only the rows added so far.
            create_projpres_table();

            // Unequal counts of the three keywords mean the blocks cannot be paired, so no rows
            // are made.
            if ((types.Count != starts.Count) || (types.Count != ends.Count))
            {
                return;
            }
            for (int i = 0; i < starts.Count; i++)
            {
                int start = starts[i];
                int end = ends[i];
                int type = types[i];

                // A block out of order ends the whole loop with return, not just this block, so
                // later blocks are dropped too.
                if (end <= start)
                {
                    return;
                }

                if ((type <= start) || (type >= end))
                {
                    return;
                }

                string line = list[type];

                // ignore empty local projections
                string[] items = line_elements(line);
                // Blocks whose TYPE has no value or is LCL produce no row.
                if (items.Length > 1)
                {
                    if (items[1] != "LCL")
                    {
                        DataRow dr = Create_blank_row();
                        // The row is kept only if the PROJSTART line supplies the NAME. The other
                        // lines of the block fill columns by keyword, a later duplicate keyword
                        // overwrites an earlier one, and a line with a known keyword but no ':'
                        // throws on elements[1].
                        bool has_name = true;
                        for (int j = start; j < end; j++)
                        {
                            string[] elements = line_elements(list[j]);

                            if (elements[0] == "PROJSTART")
                            {
                                DataColumn dc = dt.Columns["NAME"];
                                if (dc != null)
                                {
                                    int ind = dt.Columns.IndexOf(dc);
                                    dr[ind] = elements[1];
                                    has_name = false;
                                }
                            }
                            else
                            {
                                // find which column that is
                                DataColumn dc = dt.Columns[elements[0]];
                                if (dc != null)
                                {
                                    int ind = dt.Columns.IndexOf(dc);
                                    dr[ind] = elements[1];
                                }
                            }
                        }
                        // only add if a valid name
                        if (has_name == false)
                        {
                            dt.Rows.Add(dr);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Replaces every DBNull cell of dt with "" in place. The save paths call it before
        /// AcceptChanges and WriteXml so no field is left out of the XML.
        /// </summary>
        void refresh_datatable()
        {
            foreach (DataRow dr in dt.Rows)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    bool isnull = DBNull.Value.Equals(dr[i]);
                    if (isnull)
                    {
                        dr[i] = "";
                    }
                }
            }
        }

        /// <summary>
        /// Saves the projection table. When it came from text, the table is rebuilt from list
        /// first, and the rows are then sorted by NAME into a new dt, as in the datum save.
        /// </summary>
        private void butsaveprojpresxml_Click(object sender, EventArgs e)
        {
            if (!LoadeddirectfromXML)
            {
                // create the table
                generate_projpres_rows();

                dataGridView1.DataSource = dt;
                dataGridView1.Refresh();
            }

            dt.DefaultView.Sort = "NAME";
            dt = dt.DefaultView.ToTable();

            if (dt.Rows.Count == 0)
            {
                return;
            }

            // save XML file
            SaveFileDialog f2 = new SaveFileDialog();

            f2.Filter = "Projpres XML file(*.xml)|*.xml";

            f2.FileName = filename + ".xml";
            f2.FilterIndex = 0;
            if (f2.ShowDialog() == DialogResult.OK)
            {
                // ask for the file name
                string fullPath = f2.FileName;
                try
                {
                    refresh_datatable();
                    dt.AcceptChanges();

                    // write as XML file
                    string xsdFile = Path.ChangeExtension(fullPath, ".xsd");
                    dt.WriteXmlSchema(xsdFile);
                    dt.WriteXml(fullPath);
                }
                catch (Exception r)
                {
                    MessageBox.Show("Error trying to save the file: " + fullPath + ". Exception: " + r.Message);
                    return;
                }

                MessageBox.Show("File: " + fullPath + " saved successfully.");
            }
        }

        /// <summary>
        /// Loads a projection text file into list. The table is only built later, by the projection
        /// save or by Add UTM, and Add Transverse Mercator stays in whatever state it had.
        /// </summary>
        private void butloadprojpres_Click(object sender, EventArgs e)
        {
            OpenFileDialog f2 = new OpenFileDialog();
            f2.Title = "Load";
            f2.Filter = "Projpres Text file(*.txt)|*.txt";
            f2.FilterIndex = 0;
            if (f2.ShowDialog() == DialogResult.OK)
            {
                filename = Path.GetFileNameWithoutExtension(f2.FileName);
                labfilenamedata.Text = filename;
                list = basics.ReadTextListFromFile(f2.FileName);
                if (list.Count > 0)
                {
                    if (projpres_list_ok())
                    {
                        LoadeddirectfromXML = false;
                        butsavexml.Enabled = false;
                        button_merge_csl_file.Enabled = false;
                        button_merge_textfile.Enabled = false;
                        butsaveprojpresxml.Enabled = true;
                        button_AddUTM.Enabled = true;
                    }
                }
                dataGridView1.Refresh();
            }
        }


        /// <summary>
        /// Reads projpres.xml from the Reference folder as the whole working table. It then gathers
        /// datum names from SPH, marks SPH cells unknown to datums.xml and fills the country combo.
        /// The buttons are switched to projection mode before the read is tried.
        /// </summary>
        private void LoadProjpresXML_Click(object sender, EventArgs e)
        {
            // need to load country table if possible
            fullfilename = RefDir() + "\\" + "projpres.xml";
            if (!File.Exists(fullfilename))
            {
                MessageBox.Show("Projection File does not exist in the Reference Folder");
                return;
            }

            filename = Path.GetFileNameWithoutExtension(fullfilename);
            labfilenamedata.Text = filename;

            LoadeddirectfromXML = true; // indicates that there is a load in memory
            butsavexml.Enabled = false;
            button_merge_csl_file.Enabled = false;
            button_merge_textfile.Enabled = false;
            butsaveprojpresxml.Enabled = true;
            button_AddUTM.Enabled = true;
            button_addTransverseMercator.Enabled = true;
            DataSet dataFile = null;

            try
            {

                dataFile = new DataSet();

                dataFile.ReadXml(fullfilename);
            }
            catch (Exception r)
            {
                MessageBox.Show(" Exception encountered: " + r.Message + " when trying to load an XML file: " + fullfilename);
                return;
            }

            // A file with no tables leaves the grid and dt as they were.
            if (dataFile.Tables.Count == 0)
            {
                return;
            }

            // Only the first table of the DataSet is used; any others in the file are ignored.
            FullDataset = dataFile.Tables[0];

            // add KeyBoard and Language if it doesn't have them
            if (!FullDataset.Columns.Contains("LANGUAGE"))
            {
                // create the columns for the table
                DataColumn newCol = new DataColumn("LANGUAGE", Type.GetType("System.String"));
                FullDataset.Columns.Add(newCol);
            }
            if (!FullDataset.Columns.Contains("KEYBOARD"))
            {
                // create the columns for the table
                DataColumn newCol = new DataColumn("KEYBOARD", Type.GetType("System.String"));
                FullDataset.Columns.Add(newCol);
            }


            // Collects datum names for the add dialogs from the SPH column, by name, so the
            // result does not depend on the column order in the loaded file.
            DatumNames.Clear();
            foreach (DataRow dr in FullDataset.Rows)
            {
                if (dr != null)
                {
                    try
                    {
                        string datname = (string)dr["SPH"];
                        if ((datname != null) && (datname != ""))
                        {
                            DatumNames.Add(datname);
                        }
                    }
                    catch
                    {
                        // if something doesnt convert correctly then ignore it
                    }
                }
            }

            SortAndRemoveDuplicates();

            dataGridView1.DataSource = FullDataset;
            // dt and FullDataset are the same object from here, so edits in the grid change
            // FullDataset directly until a country is chosen.
            dt = FullDataset;

            // ColorDatagrid reads the SPH column of every grid row, so the file must have that
            // column.
            ColorDatagrid();

            dataGridView1.Refresh();

            country_list();
        }

        /// <summary>
        /// Reads datums.xml from the Reference folder as the working table in datum mode. Unlike
        /// the projection load, it does no colouring and fills no country list, and it takes the
        /// datum names from the first column, whatever that column is called.
        /// </summary>
        private void LoadDatumXMLfile_Click(object sender, EventArgs e)
        {
            // need to load country table if possible
            fullfilename = RefDir() + "\\" + "datums.xml";
            if (!File.Exists(fullfilename))
            {
                MessageBox.Show("Datum file does not exist in the Reference Folder");
                return;
            }

            filename = Path.GetFileNameWithoutExtension(fullfilename);
            labfilenamedata.Text = filename;

            LoadeddirectfromXML = true;
            butsavexml.Enabled = true;
            button_merge_csl_file.Enabled = true;
            button_merge_textfile.Enabled = true;
            butsaveprojpresxml.Enabled = false;
            button_AddUTM.Enabled = false;
            button_addTransverseMercator.Enabled = false;

            DataSet dataFile = null;

            try
            {
                dataFile = new DataSet();
                dataFile.ReadXml(fullfilename);
            }
            catch (Exception r)
            {
                MessageBox.Show(" Exception encountered: " + r.Message + " when trying to load an XML file: " + fullfilename);
                return;
            }

            if (dataFile.Tables.Count == 0)
            {
                return;
            }

            FullDataset = dataFile.Tables[0];

            DatumNames.Clear();
            foreach (DataRow dr in FullDataset.Rows)
            {
                if (dr != null)
                {
                    try
                    {
                        // A DBNull or non-string first cell makes the cast throw, and the catch
                        // skips that row.
                        string datname = (string)dr[0];
                        if ((datname != null) && (datname != ""))
                        {
                            DatumNames.Add(datname);
                        }
                    }
                    catch
                    {
                        // if something doesnt convert correctly then ignore it
                    }
                }
            }

            SortAndRemoveDuplicates();

            dataGridView1.DataSource = FullDataset;
            dt = FullDataset;
            dataGridView1.Refresh();
        }

        /// <summary>
        /// Opens a saved projection XML file into a freshly built 34-column projection table.
        /// </summary>
        private void LoadProjpresXMLsaved_Click(object sender, EventArgs e)
        {
            OpenFileDialog f2 = new OpenFileDialog();
            f2.Title = "Load";
            f2.Filter = "Projpres XML file(*.xml)|*.xml";
            f2.FilterIndex = 0;
            if (f2.ShowDialog() == DialogResult.OK)
            {
                filename = Path.GetFileNameWithoutExtension(fullfilename);
                labfilenamedata.Text = filename;

                LoadeddirectfromXML = true; // indicates that there is a load in memory
                butsavexml.Enabled = false;
                button_merge_csl_file.Enabled = false;
                button_merge_textfile.Enabled = false;
                butsaveprojpresxml.Enabled = true;
                button_AddUTM.Enabled = true;

                // create_projpres_table replaces dt, and the file's rows are merged into that
                // table whatever name it was saved under. A read error is ignored and leaves the
                // grid empty.
                create_projpres_table();
                FullDataset = dt;

                try
                {
                    DataSet dataFile = new DataSet();
                    dataFile.ReadXml(f2.FileName);
                    // With no primary key, Merge appends the file's rows. MissingSchemaAction.Add
                    // adds any columns the file has that the built table lacks, and a file with no
                    // tables throws on Tables[0], which the empty catch swallows.
                    FullDataset.Merge(dataFile.Tables[0], false, MissingSchemaAction.Add);
                }
                catch (Exception)
                {
                }

                dataGridView1.DataSource = FullDataset;
                dt = FullDataset;
                dataGridView1.Refresh();
            }
        }

        /// <summary>
        /// The four merge steps must run in this order. The name index and titles are needed by the
        /// later steps, new columns must exist before values are written into them, and overwriting
        /// runs before adding so that newly added rows are not counted again as overwritten.
        /// </summary>
        void merge_from_text_file()
        {
            OpenFileDialog f2 = new OpenFileDialog();
            f2.Title = "Merge text file";
            f2.Filter = "Projpres Text file(*.txt)|*.txt";
            f2.FilterIndex = 0;
            if (f2.ShowDialog() == DialogResult.OK)
            {
                extra_fields_added = 0;
                fields_overwritten = 0;
                extra_rows_added = 0;
                mergefilename = Path.GetFileNameWithoutExtension(f2.FileName);
                mergefilenamedata.Text = mergefilename;
                mergelist = basics.ReadTextListFromFile(f2.FileName);

                // identify the name index
                identify_merge_name_index();

                // add in new left hand field titles (and data type of existing records empty)
                add_in_extra_field_titles();

                // overwrite existing data with new data
                overwrite_existing_fields_with_new_data();

                // add new rows from merged data (and blank fields of left hand side)
                add_new_rows_from_merged_data();
            }
        }

        /// <summary>
        /// Finds NAME in the unsplit-trimmed header by exact, case-sensitive match. "NAME,TYPE,CML"
        /// gives 0, while " NAME" or "name" gives -1, and then only the column step of the merge
        /// takes effect.
        /// </summary>
        void identify_merge_name_index()
        {
            merge_name_index = -1;
            if (mergelist.Count == 0)
            {
                return;
            }

            string line = mergelist[0];
            // get field titles
            string[] items = line.Split(',');
            merge_titles_list = items.ToList();
            merge_name_index = merge_titles_list.IndexOf("NAME");
        }

        /// <summary>
        /// Reports whether dt already has a column with the upper-cased name. A null dt gives
        /// false.
        /// </summary>
        bool has_field_already(string fieldname)
        {
            if (dt == null)
            {
                return false;
            }

            string fn = fieldname.ToUpper();
            if (dt.Columns.Contains(fn))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a string column for each header title, upper-cased but otherwise as written, that
        /// dt does not already have. Existing rows get no value in the new columns. A title
        /// repeated in the header is added once, because the second pass finds the column.
        /// </summary>
        void add_in_extra_field_titles()
        {
            // extra fields to add
            if (mergelist.Count == 0)
            {
                return;
            }

            extrafields.Clear();
            string line = mergelist[0];
            // get field titles
            string[] items = line.Split(',');
            foreach (string item in items)
            {
                string fieldname = item.ToUpper();

                // if the main list doesn't have field already
                if (!has_field_already(fieldname))
                {
                    // add in that field
                    DataColumn dc = new DataColumn(fieldname, Type.GetType("System.String"));
                    dt.Columns.Add(dc);
                    extrafields.Add(fieldname);
                    extra_fields_added++;
                }
            }
            dt.AcceptChanges();
        }

        /// <summary>
        /// For every data line whose NAME matches a row, writes each header title's value into that
        /// row. Only the first matching row is changed, and a data line too short to reach the NAME
        /// position throws and stops the merge partway through.
        /// </summary>
        void overwrite_existing_fields_with_new_data()
        {
            // if no data then return
            if (mergelist.Count <= 1)
            {
                return;
            }

            // if the no NAME then return
            if (merge_name_index < 0)
            {
                return;
            }

            // go through each data line
            for (int i = 1; i < mergelist.Count; i++)
            {
                string line = mergelist[i];
                // get items
                string[] items = line.Split(',');

                // get the merge file NAME
                string NAME = items[merge_name_index];

                // test if it is in the dt database
                DataColumn dcName = dt.Columns[NAME];
                // Single quotes are doubled for the filter syntax, so O'Neil becomes NAME =
                // 'O''Neil'. The comparison follows the table's CaseSensitive setting.
                string selectString = "NAME = '" + NAME.Replace("'", "''") + "'";

                DataRow[] foundName = dt.Select(selectString);
                if (foundName.Length > 0)
                {
                    // retrieve existing record
                    DataRow dr = foundName[0];

                    // if so overwrite each field if it exists
                    foreach (string fieldname in merge_titles_list)
                    {
                        // IndexOf returns the first position of a title, so a repeated title
                        // always takes the earlier field. Fields missing at the end of a short
                        // line are written as a single space; for example, header "NAME,CML,SF"
                        // with line "A,3" sets CML to "3" and SF to " ".
                        int ind = merge_titles_list.IndexOf(fieldname);
                        string newentry = " ";
                        if ((ind >= 0) && (ind < items.Length))
                        {
                            newentry = items[ind];
                        }

                        // A title with no matching column, or a value the column refuses, is
                        // skipped silently and not counted. fields_overwritten counts every
                        // successful write, including NAME itself.
                        try
                        {
                            dr[fieldname] = newentry;
                            fields_overwritten++;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    dr.AcceptChanges();
                }
            }

            dt.AcceptChanges();
        }

        /// <summary>
        /// Adds a row for each data line whose NAME is not yet in dt, filling the header columns
        /// the same way as the overwrite step. Because it runs after that step, when a name appears
        /// twice in the merge file the first occurrence creates the row and the second finds it and
        /// is ignored.
        /// </summary>
        void add_new_rows_from_merged_data()
        {
            // if no data then return
            if (mergelist.Count <= 1)
            {
                return;
            }

            // if the no NAME then return
            if (merge_name_index < 0)
            {
                return;
            }

            // go through each data line
            for (int i = 1; i < mergelist.Count; i++)
            {
                string line = mergelist[i];
                // get items
                string[] items = line.Split(',');

                // get the merge file NAME
                string NAME = items[merge_name_index];

                // test if it is in the dt database
                DataColumn dcName = dt.Columns[NAME];
                string selectString = "NAME = '" + NAME.Replace("'", "''") + "'";

                DataRow[] foundName = dt.Select(selectString);
                if ((foundName == null) || (foundName.Length == 0))
                {
                    DataRow dr = dt.NewRow();
                    extra_rows_added++;
                    // then add a new row
                    // if so overwrite each field if it exists
                    foreach (string fieldname in merge_titles_list)
                    {
                        int ind = merge_titles_list.IndexOf(fieldname);
                        string newentry = " ";
                        if ((ind >= 0) && (ind < items.Length))
                        {
                            newentry = items[ind];
                        }

                        try
                        {
                            dr[fieldname] = newentry;
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Columns not in the header keep the table's defaults: "" for tables built by
                    // create_projpres_table, DBNull for tables read from XML.
                    dt.Rows.Add(dr);
                    dr.AcceptChanges();
                }
            }

            dt.AcceptChanges();
        }


        /// <summary>
        /// The summary appears even when the file dialog is cancelled. It then reports the counters
        /// from the previous merge, or zero.
        /// </summary>
        private void button_merge_textfile_Click(object sender, EventArgs e)
        {
            MessageBox.Show("Please note that the text file must have compatible fields with the current dataset. Fields not in the original set will create new fields for existing records. Fields in existing records will be replaced by fields in the new records.");
            // merge into FullDataSet
            merge_from_text_file();
            MessageBox.Show("There has been " + extra_fields_added.ToString() + " extra columns added and " + fields_overwritten.ToString() + " fields overwritten and also " + extra_rows_added.ToString() + " extra entries added successfully");
        }

        /// <summary>
        /// Turns each line of a csl file into a coordinate system with the basics helpers and
        /// collects those returned non-null. A line whose processing throws goes to list_in_error
        /// instead of ending the loop. dt is passed to basics.get_coordsys, but nothing in this
        /// method itself changes dt.
        /// </summary>
        void merge_from_csl_file()
        {
            OpenFileDialog f2 = new OpenFileDialog();
            f2.Title = "Merge csl file into a projpres file";
            f2.Filter = "csl file(*.csl)|*.csl";
            f2.FilterIndex = 0;
            if (f2.ShowDialog() == DialogResult.OK)
            {
                basics.diagstart();

                extra_fields_added = 0;
                fields_overwritten = 0;
                extra_rows_added = 0;
                mergefilename = Path.GetFileNameWithoutExtension(f2.FileName);
                mergefilenamedata.Text = mergefilename;

                // read the file in '*' - starting lines mode
                mergelist = basics.ReadTextListFromFile(f2.FileName, '*');

                list_in_error = new List<string>();

                coordsystems.Clear();
                foreach (string line in mergelist)
                {
                    string cs = basics.split_COMPD_CS_to_PROJCS(line);

                    try
                    {
                        if (basics.test_transformation(cs))
                        {
                            IProjectedCoordinateSystem coordsys = basics.get_coordsys(cs, dt);

                            if (coordsys != null)
                            {
                                coordsystems.Add(coordsys);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        list_in_error.Add(line);
                    }
                }
                // The total counts every line read, so lines rejected by test_transformation,
                // failed lines and null results all make up the difference.
                MessageBox.Show("There are : " + coordsystems.Count.ToString() + " valid coordinate systems from " + mergelist.Count.ToString() + " entries");
            }
        }


        /// <summary>
        /// Same loop as merge_from_csl_file but builds each system with basics.get_datums, for use
        /// when a datum table is loaded.
        /// </summary>
        void merge_from_csl_file_into_a_datum_file()
        {
            OpenFileDialog f2 = new OpenFileDialog();
            f2.Title = "Merge csl file into a datum file";
            f2.Filter = "csl file(*.csl)|*.csl";
            f2.FilterIndex = 0;
            if (f2.ShowDialog() == DialogResult.OK)
            {
                basics.diagstart();

                extra_fields_added = 0;
                fields_overwritten = 0;
                extra_rows_added = 0;
                mergefilename = Path.GetFileNameWithoutExtension(f2.FileName);
                mergefilenamedata.Text = mergefilename;

                // read the file in '*' - starting lines mode
                mergelist = basics.ReadTextListFromFile(f2.FileName, '*');

                list_in_error = new List<string>();

                coordsystems.Clear();
                foreach (string line in mergelist)
                {
                    string cs = basics.split_COMPD_CS_to_PROJCS(line);

                    try
                    {
                        if (basics.test_transformation(cs))
                        {
                            IProjectedCoordinateSystem coordsys = basics.get_datums(cs, dt);

                            if (coordsys != null)
                            {
                                coordsystems.Add(coordsys);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        list_in_error.Add(line);
                    }
                }
                MessageBox.Show("There are : " + coordsystems.Count.ToString() + " valid coordinate systems from " + mergelist.Count.ToString() + " entries");
            }
        }
        /// <summary>
        /// The enabled state of the projection save button serves as the mode flag: the projection
        /// loads enable it and the datum loads disable it, so it picks which csl merge runs.
        /// </summary>
        private void button_merge_csl_file_Click(object sender, EventArgs e)
        {
            if (butsaveprojpresxml.Enabled)
            {
                merge_from_csl_file();
            }
            else
            {
                merge_from_csl_file_into_a_datum_file();
            }
        }


        /// <summary>
        /// Adds one projection row from the values entered in the UTM dialog. Columns the dialog
        /// does not set keep the table's defaults. The named columns must exist, which is why the
        /// projection XML load adds LANGUAGE when the file lacks it.
        /// </summary>
        private void button_AddUTM_Click(object sender, EventArgs e)
        {

            if (!LoadeddirectfromXML)
            {
                // build the table from the loaded text list so the new row has its columns
                generate_projpres_rows();
                // Marking the table as in memory stops the save handlers from rebuilding it from
                // list, which would discard the row added here.
                LoadeddirectfromXML = true;
                dataGridView1.DataSource = dt;
            }
            FormUTM f = new FormUTM(DatumNames);

            if (f.ShowDialog() == DialogResult.OK)
            {
                DataRow dr = dt.NewRow();

                dr["COUNTRY"] = f.OutCountryName;
                dr["STATE"] = f.OutStateName;
                dr["NAME"] = f.OutName;
                dr["TYPE"] = f.OutTypeName;
                dr["ZONE"] = f.OutZoneName;
                dr["SEGMENT"] = f.OutSegmentName;
                dr["UN"] = f.OutUnitName;
                dr["SPH"] = f.OutDatumName;
                dr["LANGUAGE"] = f.OutLangName;

                dt.Rows.Add(dr);
                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// Sorts DatumNames with the default string comparer, then keeps the first spelling of each
        /// name that repeats ignoring case. For example, ["B", "a", "b"] sorts to a, B and b in the
        /// current culture's order and leaves two names, "a" and whichever of "B" or "b" sorted
        /// first. Each name is compared with every kept name.
        /// </summary>
        void SortAndRemoveDuplicates()
        {
            List<string> NewDatumNames = new List<string>();

            // so sort DatumNames so that it is in alphabetical order
            DatumNames.Sort();

            // remove duplicates
            bool dupe;
            foreach (string n in DatumNames)
            {
                dupe = false;
                foreach (string nn in NewDatumNames)
                {
                    if (!dupe)
                    {
                        if (nn.ToLower().CompareTo(n.ToLower()) == 0)
                        {
                            dupe = true;
                        }
                    }
                }
                if (!dupe)
                {
                    NewDatumNames.Add(n);
                }
            }

            // transfer back to DatumNames
            DatumNames.Clear();
            foreach (string name in NewDatumNames)
            {
                DatumNames.Add(name);
            }

        }

        /// <summary>
        /// Adds a transverse Mercator row using dt as it stands; unlike the UTM handler it never
        /// builds the table from list. The two flags are written as "TRUE" when set and ""
        /// otherwise.
        /// </summary>
        private void button_addTransverseMercator_Click(object sender, EventArgs e)
        {
            FormTransverseMercator f = new FormTransverseMercator(DatumNames);

            if (f.ShowDialog() == DialogResult.OK)
            {
                DataRow dr = dt.NewRow();

                dr["COUNTRY"] = f.OutCountryName;
                dr["STATE"] = f.OutStateName;
                dr["NAME"] = f.OutName;
                dr["TYPE"] = f.OutTypeName;
                dr["UN"] = f.OutUnitName;
                dr["SPH"] = f.OutDatumName;
                dr["LANGUAGE"] = f.OutLangName;

                dr["FE"] = f.OutFalseEastingName;
                dr["FN"] = f.OutFalseNorthingName;
                dr["OL"] = f.OutOriginLatName;
                dr["CML"] = f.OutCentralMeridianName;
                dr["SF"] = f.OutScalingName;

                dr["ENEG"] = f.OutEneg ? "TRUE" : "";
                dr["NNEG"] = f.OutNneg ? "TRUE" : "";

                dt.Rows.Add(dr);
                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// Removes the row shown at the selected grid index from dt, following the order of dt's
        /// default view.
        /// </summary>
        private void buttonMinus_Click(object sender, EventArgs e)
        {
            if (dataGridView1.SelectedRows.Count > 0)
            {
                dt.Rows.Remove(dt.DefaultView[dataGridView1.SelectedRows[0].Index].Row);
                dataGridView1.DataSource = dt;
                dataGridView1.Refresh();
            }
            else
            {
                MessageBox.Show("Please select one row");
            }
        }

        /// <summary>
        /// Writes back to fullfilename, the Reference file of the last XML load. When the country
        /// filter is active, the chosen country's rows in FullDataset are first swapped for the
        /// edited copy, so the whole table is written.
        /// </summary>
        private void button_Save_Click(object sender, EventArgs e)
        {
            try
            {
                refresh_datatable();
                dt.AcceptChanges();

                DataTable savetable = dt;
                // This is a reference comparison. Anything that puts a different table in dt, such
                // as the sort in the XML save handlers, makes it false, and then dt alone is
                // written.
                if ((FullDataset != null) && (dt == countrytable))
                {
                    // The chosen country's rows in FullDataset are replaced with the rows shown,
                    // so the other countries are written as well.
                    foreach (DataRow dr in FullDataset.Select(countryselect))
                    {
                        FullDataset.Rows.Remove(dr);
                    }
                    // Imported copies go to the end of FullDataset. dt stays the filtered copy, so
                    // a later Save again removes that country's rows and imports the current ones,
                    // with no duplicates.
                    foreach (DataRow dr in dt.Rows)
                    {
                        FullDataset.ImportRow(dr);
                    }
                    savetable = FullDataset;
                }

                // write as XML file
                string xsdFile = Path.ChangeExtension(fullfilename, ".xsd");
                savetable.WriteXmlSchema(xsdFile);
                savetable.WriteXml(fullfilename);
            }
            catch (Exception r)
            {
                MessageBox.Show("Error trying to save the file: " + fullfilename + ". Exception: " + r.Message);
            }
        }

        /// <summary>
        /// Directory of the first module of the running assembly, which RefDir extends with
        /// "\Reference" to locate datums.xml and projpres.xml.
        /// </summary>
        public static string AppDir()
        {
            string dir = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);
            return dir;
        }
        public static string ResRootDir()
        {
            return AppDir();
        }
        public static string RefDir()
        {
            return ResRootDir() + "\\" + "Reference";
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            // Only Yes exits; No leaves the form open with nothing changed.
            DialogResult diag = MessageBox.Show("Exit XML Editor ", "", MessageBoxButtons.YesNo);
            if (diag == DialogResult.Yes)
            {
                Application.Exit();
                return;
            }
        }

        /// <summary>
        /// dt becomes a new table that holds copies of the rows for the chosen country only.
        /// FullDataset is not changed by edits made to the filtered rows until Save writes them back.
        /// </summary>
        private void comboBox_country_SelectedIndexChanged(object sender, EventArgs e)
        {
            string countryname = comboBox_country.Text;
            dt = FullDataset.Clone();
            countrytable = dt;

            // Quotes in the country are doubled for the filter syntax, and the same string is kept
            // in countryselect for Save. The combo is only filled after a projection load, so
            // FullDataset is set by the time this runs.
            countryselect = "country='" + countryname.Replace("'", "''") + "'";
            DataRow[] foundRow = FullDataset.Select(countryselect);

            foreach (DataRow dr in foundRow)
            {
                dt.ImportRow(dr);
            }
            dataGridView1.DataSource = dt;
            ColorDatagrid();
        }

        /// <summary>
        /// Reads the first column of every row of datums.xml from the Reference folder. A missing
        /// or unreadable file gives an empty list after a message. It overwrites filename and the
        /// label as a side effect, which ColorDatagrid undoes.
        /// </summary>
        private List<string> GetDatumNamesfromDatumFile()
        {
            // Returns a List<string> of Datum names as a reference to check correct Datum Names are being used in the Projpres.xml file
            string fullfilename = RefDir() + "\\" + "datums.xml";
            List<string> Datums = new List<string>();

            // This local table shadows the dt field, so the form's working table is untouched.
            DataTable dt = null;
            
            if (!File.Exists(fullfilename))
            {
                MessageBox.Show("Cant Load Datum Names from Datum file   Doesnt Exist");
                return Datums;
            }

            filename = Path.GetFileNameWithoutExtension(fullfilename);
            labfilenamedata.Text = filename;

            DataSet dataFile = null;

            try
            {
                dataFile = new DataSet();
                dataFile.ReadXml(fullfilename);
            }
            catch (Exception r)
            {
                MessageBox.Show(" Exception encountered: " + r.Message + " when trying to load an XML file: " + fullfilename);
                return Datums;
            }

            if (dataFile.Tables.Count == 0)
            {
                return Datums;
            }

            dt = dataFile.Tables[0];

            Datums.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                if (dr != null)
                {
                    try
                    {
                        string datname = (string)dr[0];
                        if ((datname != null) && (datname != ""))
                        {
                            Datums.Add(datname);
                        }
                    }
                    catch
                    {
                        // if something doesnt convert correctly then ignore it
                    }
                }
            }
            return Datums;
        }

        /// <summary>
        /// Marks in light pink each SPH cell whose text is not an exact, case-sensitive match in
        /// datums.xml. If that file cannot be read the list is empty and every SPH cell is marked.
        /// </summary>
        private void ColorDatagrid()
        {
            // Colour SPH entries that arent in the Datum file
            string keepname = filename;
            DatumNamesinDatumFile = GetDatumNamesfromDatumFile();
            filename = keepname;
            labfilenamedata.Text = keepname;

            // The last grid row is left out, since with the default AllowUserToAddRows it is the
            // empty new-row line and has no bound data.
            for (int i = 0; i < dataGridView1.Rows.Count - 1; i++)
            {
                string datumname = dataGridView1.Rows[i].Cells["SPH"].Value.ToString();
                if (!(DatumNamesinDatumFile.Contains(datumname)))
                {
                    // Colour grid cell pink
                    dataGridView1.Rows[i].Cells["SPH"].Style.BackColor = Color.LightPink;
                }
            }
            dataGridView1.Refresh();
        }

        /// <summary>
        /// Remembers the clicked row for replication and shows the value of the row's first column
        /// on the copy button. Header clicks give a negative index and are ignored.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Select row by clicking on it
            int rowindex = e.RowIndex;
            if (rowindex < 0)
            {
                return;
            }


            lastrowindex = rowindex;
            button_replicate.Visible = true;
            DataGridViewRow row = dataGridView1.Rows[rowindex];
            DataRow r = (row.DataBoundItem as DataRowView).Row;
            string name = (string)r[0];
            button_replicate.Text = "Copy: " + name;
        }

        /// <summary>
        /// Inserts a copy of a row directly after the original. lastrowindex, a grid row index, is
        /// used as a position in dt.Rows, and indices outside the table end the handler without any
        /// action.
        /// </summary>
        private void button_replicate_Click(object sender, EventArgs e)
        {
            if (!(lastrowindex >= 0))
            {
                return;
            }
            if (!(lastrowindex < dt.Rows.Count))
            {
                return;
            }

            // Create a copy of a datarow - replicate it
            DataRow r = dt.NewRow();
            DataRow orow = dt.Rows[lastrowindex];
            // Cloning the ItemArray copies the cell values into the new row, so later edits to the
            // copy do not reach the original.
            r.ItemArray = (orow.ItemArray.Clone() as object[]);
            string name = (string)r[0];


            button_replicate.Visible = true;
            DialogResult diag = MessageBox.Show("Do you want to make a copy of this row: " + name + "? You can alter the entries later.", "Copy row", MessageBoxButtons.YesNo);
            if (diag == DialogResult.Yes)
            {
                // The suffix goes on NAME when the table has it, otherwise on the first column;
                // "UTM 32" becomes "UTM 32_copy".
                int nameind = dt.Columns.Contains("NAME") ? dt.Columns.IndexOf("NAME") : 0;
                name = r[nameind].ToString() + "_copy";
                r[nameind] = name;

                dt.Rows.InsertAt(r, (lastrowindex + 1));

                dt.AcceptChanges();
            }

            // Whatever the answer, the click is used up: the index resets and the button hides
            // until another cell is clicked.
            lastrowindex = -1;
            button_replicate.Visible = false;
        }
    }
}
