/*
 * Shows one record's attributes as field-name/value rows in a DataGrid laid over the main control,
 * lets the user edit them, and on OK writes them back. Each populate_table overload fills dt and
 * then calls show_Table_data. A record that is not a placemark first gets its reserved fields
 * filled and its external calculations run. Pressing a value cell overlays an editor control that
 * GIS supplies, and OK copies those editors back into dt before recording, recalculating and
 * rebuilding the placemark. Field behaviour comes from each schema column's comma-separated
 * FieldParam property, read by position, with row i of dt matched to column i of the schema table.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace GISRecorder2
{
    /// <summary>
    /// Editor panel for one feature's attribute table. Column 0 holds the field name and column 1
    /// its value, and the panel adds itself to the main control when shown. OK writes the edits
    /// back; cancel drops them.
    /// </summary>
    public class extenddatacontrol: UserControl
	{
		 private System.Windows.Forms.DataGrid dataGridGIS;
        private System.Windows.Forms.PictureBox pictureBoxok;
        private System.Windows.Forms.PictureBox pictureBoxcancel;
        private System.Windows.Forms.Label label_name;
        /// <summary>
        /// Ticks once a second only to pump the message queue; it is started in the constructor and
        /// stopped by OK or cancel.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.PictureBox PrintTable;

        /// <summary>
        /// Stays None until the OK or cancel release sets it, so code holding the panel can tell
        /// how it was closed.
        /// </summary>
        public DialogResult result = DialogResult.None;
        /// <summary>
        /// Parts of image file names that get_image_file joins as ImageDir()/name.png for the
        /// normal and pressed button images.
        /// </summary>
        string png = ".png";
        string cancel = "cancel";
        string cancelhi = "cancelhilite";
        string ok = "ok";
        string okhi = "okhilite";
        /// <summary>
        /// The record being edited, with the field name in column 0 and the value as a string in
        /// column 1; tables built from a placemark add Type and Type Data columns.
        /// </summary>
        DataTable dt = null;
        /// <summary>
        /// Container the panel adds itself to in show_Table_data; close_record removes the panel
        /// from its parent again.
        /// </summary>
        Control maincontrol = null;
        /// <summary>
        /// Grid column widths in pixels, computed in show_Table_data from the grid's client width.
        /// </summary>
        int wdname = 0;
        int wddata = 0;
        /// <summary>
        /// Name of the schema table in GIS.dataset; when empty, calculation and recording fall back
        /// to dt.TableName.
        /// </summary>
        string TableName = "";

        /// <summary>
        /// Width kept free for the grid's scrollbar; the constructor raises it to 36 before any
        /// layout uses it.
        /// </summary>
        int sliderwidth = 16;
        /// <summary>
        /// Set only by the placemark overload of populate_table; a non-null placemark makes
        /// show_Table_data skip the reserved-field update and makes OK rewrite that placemark.
        /// </summary>
        KML.KMLextendeddata ex = null;
        KML.KMLplacemark placemark = null;
        private System.ComponentModel.IContainer components = null;

        public extenddatacontrol(Control maincontrol)
        {
            InitializeComponent();
            timer1.Interval = 1000;
            timer1.Enabled = true;
            this.maincontrol = maincontrol;
            // The old font is disposed before the scaled one is assigned; with a font_scaling of
            // 1.5 the label uses 18-point Tahoma.
            label_name.Font.Dispose();
            label_name.Font = new Font("Tahoma", 12f * global.font_scaling, FontStyle.Bold);
            sliderwidth = 36;
            // Closes the submenus and hides the image menu so they do not cover the panel;
            // close_record shows the image menu again.
            global.close_all_submenus();
            global.hide_image_menu();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(extenddatacontrol));
            this.dataGridGIS = new System.Windows.Forms.DataGrid();
            this.pictureBoxok = new System.Windows.Forms.PictureBox();
            this.pictureBoxcancel = new System.Windows.Forms.PictureBox();
            this.label_name = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.PrintTable = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // dataGridGIS
            // 
            this.dataGridGIS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridGIS.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dataGridGIS.ForeColor = System.Drawing.Color.Black;
            this.dataGridGIS.Location = new System.Drawing.Point(0, 20);
            this.dataGridGIS.Name = "dataGridGIS";
            this.dataGridGIS.PreferredRowHeight = 20;
            this.dataGridGIS.RowHeadersVisible = false;
            this.dataGridGIS.Size = new System.Drawing.Size(237, 180);
            this.dataGridGIS.TabIndex = 1;
            this.dataGridGIS.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridGIS_MouseUp);
            this.dataGridGIS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridGIS_MouseDown);
            // 
            // pictureBoxok
            // 
            this.pictureBoxok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBoxok.BackColor = System.Drawing.Color.White;
            this.pictureBoxok.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxok.Image")));
            this.pictureBoxok.Location = new System.Drawing.Point(3, 217);
            this.pictureBoxok.Name = "pictureBoxok";
            this.pictureBoxok.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxok.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxok.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxok_MouseDown);
            this.pictureBoxok.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxok_MouseUp);
            // 
            // pictureBoxcancel
            // 
            this.pictureBoxcancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxcancel.BackColor = System.Drawing.Color.White;
            this.pictureBoxcancel.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxcancel.Image")));
            this.pictureBoxcancel.Location = new System.Drawing.Point(213, 217);
            this.pictureBoxcancel.Name = "pictureBoxcancel";
            this.pictureBoxcancel.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxcancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxcancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxcancel_MouseDown);
            this.pictureBoxcancel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxcancel_MouseUp);
            // 
            // label_name
            // 
            this.label_name.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label_name.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
            this.label_name.Location = new System.Drawing.Point(34, 218);
            this.label_name.Name = "label_name";
            this.label_name.Size = new System.Drawing.Size(146, 20);
            this.label_name.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // PrintTable
            // 
            this.PrintTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PrintTable.BackColor = System.Drawing.Color.White;
            this.PrintTable.Image = ((System.Drawing.Image)(resources.GetObject("PrintTable.Image")));
            this.PrintTable.Location = new System.Drawing.Point(186, 217);
            this.PrintTable.Name = "PrintTable";
            this.PrintTable.Size = new System.Drawing.Size(24, 24);
            this.PrintTable.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PrintTable.Click += new System.EventHandler(this.PrintTable_Click);
            // 
            // extenddatacontrol
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.Controls.Add(this.PrintTable);
            this.Controls.Add(this.label_name);
            this.Controls.Add(this.pictureBoxcancel);
            this.Controls.Add(this.pictureBoxok);
            this.Controls.Add(this.dataGridGIS);
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
            this.Name = "extenddatacontrol";
            this.Size = new System.Drawing.Size(240, 246);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns true when the schema column at position fieldno carries a FieldParam whose ninth
        /// comma-separated item is exactly "AREA".
        /// </summary>
        public static bool IsArea(string TableName, int fieldno)
        {
            // With no table name or no dataset loaded, no column can be looked up, so the answer
            // is false.
            if (TableName == "" || GIS.dataset == null) return false;
            else
            {
                DataTable dtmp = GIS.dataset.Tables[TableName];
                DataColumn col = dtmp.Columns[fieldno];
                // col		Yes	Number		true,true,11,,,true,true,true,AREA
                string jtmp = GIS.FindProperty(col, "FieldParam");
                // A FieldParam of six characters or fewer is treated as absent, so the indexed
                // read below is only attempted on a longer value.
                if (jtmp.Length > 6)
                {
                    string[] fldtmp = jtmp.Split(',');
                    if (fldtmp[8] == "AREA") return true;
                    else return false;
                }
                else
                {
                    return false;
                }
            }
        }
        ///////////////////////////////////////////////////////////////
        //
        //
        //	update all fields which can be calculated from the window position etc.
        //	These values will be overridden if subsequently supplied by a calculation or
        //	from another source
        //
        //
        ///////////////////////////////////////////////////////////////

        public bool update_reserved_fields()
        {
            // Overwrites column 1 of each row, chosen by the field name in column 0, with values
            // from the last measurement. Area and length come from the global totals, and
            // eastings, northings and level come from the last picked point converted to a coord.
            // Each number is formatted with three decimals in global.format, so 12.3456 becomes
            // "12.346".
            try
            {
                // Row counter that doubles as the schema column index, so row 3 is tested against
                // column 3 of the schema table.
                int fno = 0;
                // update area or length if exists

                foreach (DataRow r in dt.Rows)
                {
                    // A column 0 value that is not a string makes the cast throw; the catch below
                    // then returns false with earlier rows already updated.
                    string field = (string)r[0];
                    // A row counts as area either by its name or by its schema FieldParam, so a
                    // renamed area field is still filled.
                    if (field == "AREA" || IsArea(TableName, fno))
                    {
                        r[1] = global.gis_area.ToString("F3", global.format);
                    }
                    else if (field == "LENGTH")
                        r[1] = global.gis_perimeter.ToString("F3", global.format);
                    else if (field == "EASTINGS")
                    {
                        coord cc = new coord(0, 0, 0);
                        // When the pick cannot be converted, the row keeps whatever value it had.
                        if (global.Transform_to_coord(global.gis_last_pick, ref cc))
                        {
                            r[1] = cc.x.ToString("F3", global.format);
                        }
                    }
                    else if (field == "NORTHINGS")
                    {
                        coord cc = new coord(0, 0, 0);
                        if (global.Transform_to_coord(global.gis_last_pick, ref cc))
                        {
                            r[1] = cc.y.ToString("F3", global.format);
                        }
                    }
                    else if (field == "LEVEL")
                    {
                        coord cc = new coord(0, 0, 0);
                        if (global.Transform_to_coord(global.gis_last_pick, ref cc))
                        {
                            r[1] = cc.z.ToString("F3", global.format);
                        }
                    }
                    else if (field == "Survey Date")
                    {
                        // update date
                        string datestx = System.DateTime.Today.ToString();
                        // Keeps only the first space-separated token of the culture-formatted date
                        // and time, which drops the time part.
                        string[] datespl = datestx.Split(' ');
                        r[1] = datespl[0];
                    }
                    fno++;
                }

                // The table name is fixed before calculating because the external program's file
                // name is built from it.
                if (TableName == "") TableName = dt.TableName;
                // Calculations run after the reserved fields are filled, so the external program
                // receives the measured values.
                DoCalculations(TableName);
            }
            catch
            {
                // Any failure (no table, a failed cast, a missing schema table) reports false
                // instead of propagating.
                return false;
            }
            return true;
        }

        ///////////////////////////////////////////////////////////////
        //
        //
        //			show_Table_data()
        ///////////////////////////////////////////////////////////////

        public bool show_Table_data()
        {
            dataGridGIS.Visible = true;
            Size cs = dataGridGIS.ClientSize;
            // The space left for the two columns once the scrollbar width is removed.
            int w = cs.Width - sliderwidth;



            // Splits the width 40/60 between name and value. With a client width of 237 and
            // sliderwidth 36, w is 201, which gives a name width of 80 and a value width of 120.
            wdname = w * 4 / 10;
            wddata = w - wdname - 1;


            if (dt != null)
            {
                // A new record's reserved fields are filled before binding, so the grid first
                // shows the measured values; a placemark's own record keeps its values and its table.
                if (placemark == null) update_reserved_fields();
                else if (TableName == "") TableName = dt.TableName;
                dataGridGIS.DataSource = dt;
                label_name.Text = dt.TableName;
            }
            else
            {
                label_name.Text = "Unknown";
            }

            dataGridGIS.PreferredRowHeight = 20;
            // The style applies only because its MappingName equals the bound table's name. It
            // maps just the first two columns by caption, so the Type and Type Data columns of
            // placemark tables stay hidden.
            DataGridTableStyle ds = new DataGridTableStyle();

            ds.MappingName = dt.TableName;

            DataGridColumnStyle textCol = new DataGridTextBoxColumn();
            textCol.MappingName = dt.Columns[0].Caption;
            textCol.HeaderText = dt.Columns[0].Caption;
            textCol.Width = wdname;
            ds.GridColumnStyles.Add(textCol);

            DataGridColumnStyle textCol1 = new DataGridTextBoxColumn();
            textCol1.MappingName = dt.Columns[1].Caption;
            textCol1.HeaderText = dt.Columns[1].Caption;
            textCol1.Width = wddata;
            ds.GridColumnStyles.Add(textCol1);


            // Adds a new style on every call; the grid picks the style whose mapping name matches
            // the bound table.
            dataGridGIS.TableStyles.Add(ds);

            try
            {
                // Disposes the current grid font before replacing it with an 11-point font named
                // by global.FontName; any failure keeps whatever font is set.
                dataGridGIS.Font.Dispose();
                dataGridGIS.Font = new Font(global.FontName, 11f, FontStyle.Regular);
            }
            catch { }
            // Both sizes are fixed here whatever size the panel had before, after the column
            // widths above were already taken from the earlier grid width.
            this.Size = new System.Drawing.Size(290, 280);

            dataGridGIS.Size = new System.Drawing.Size(260, 230);
            this.Name = dt.TableName;
            dataGridGIS.BringToFront();
            // Showing means adding to maincontrol and bringing the panel to the front;
            // close_record undoes this.
            maincontrol.Controls.Add(this);
            this.BringToFront();
            this.Show();
            return true;
        }



        /// <summary>
        /// Builds a two-column sample table named "Testtable" with 99 rows. Column 0 holds the row
        /// number and column 1 a Fibonacci value, giving 1, 2, 3, 5, 8 for rows 1 to 5, and then
        /// shows it.
        /// </summary>
        void Create_testtable()
        {
            dt = new DataTable("Testtable");
            DataColumn col;
            // name
            col = new DataColumn("Fibonacci", System.Type.GetType("System.String"));
            dt.Columns.Add(col);
            // data
            col = new DataColumn("Value", System.Type.GetType("System.String"));
            dt.Columns.Add(col);

            int max = 100;
            int first = 1;
            int second = 1;
            int third = 1;
            for (int i = 1; i < max; i++)
            {
                third = first + second;
                DataRow r = dt.NewRow();
                r[0] = i.ToString();
                r[1] = second.ToString();
                dt.Rows.Add(r);
                first = second;
                second = third;
            }

            show_Table_data();
        }

        public void populate_table()
        {
            Create_testtable();
        }


        /// <summary>
        /// Binds the given table unchanged and leaves TableName as it was, so reserved fields and
        /// calculations use that name or else the table's own name.
        /// </summary>
        public void populate_table_direct(DataTable some_table)
        {
            dt = some_table;
            show_Table_data();
        }

        /// <summary>
        /// TableName is taken from the schema table so IsArea and the OK handling can look up its
        /// columns by row index.
        /// </summary>
        public void populate_table(DataTable xsd_table)
        {
            // copy to dt
            dt = GIS.get_propertylist(xsd_table);

            TableName = xsd_table.TableName;
            show_Table_data();
        }
        public void populate_table(DataSet xsd_set)
        {
            // A null or empty dataset returns without showing anything; otherwise only the first
            // table is used.
            if (xsd_set == null) return;
            if (xsd_set.Tables.Count == 0) return;
            DataTable xsd_table = xsd_set.Tables[0];
            TableName = xsd_table.TableName;

            dt = GIS.get_propertylist(xsd_table);

            show_Table_data();
        }

        /// <summary>
        /// Scans the table's extended properties for an exact key match and returns its value. It
        /// returns "" when the table is null or the key is absent, and the cast throws if the
        /// stored value is not a string.
        /// </summary>
        public string FindProperty(DataTable dt, string thiskey)
        {

            if (dt == null) return "";
            else
            {
                PropertyCollection pc = dt.ExtendedProperties;

                String str = "";

                if (pc != null)
                {
                    foreach (String key in pc.Keys)
                    {
                        if (key == thiskey)
                        {
                            str = (String)pc[key];
                            break;
                        }
                    }
                }

                return str;
            }
        }

        /// <summary>
        /// Builds dt from a placemark's extended data and shows it. The result is false when there
        /// is no extended data or when the schema-data branch is taken (even after showing), and
        /// true otherwise. The placemark is remembered before any check, so even a false result
        /// leaves it set for show and OK.
        /// </summary>
        public bool populate_table(KML.KMLplacemark placemark)
        {
            this.placemark = placemark;

            if (placemark.extendeddata == null) return false;

            ex = placemark.extendeddata;


            // Data-list path: each KML data item becomes a row whose type defaults to "textbox"
            // with empty type data, unless a dataset table named after the placemark has a column
            // of the same name.
            if (ex.datalist.Count > 0)
            {
                // see if dataset in xml contains this
                DataTable tmpds = GIS.find_datatable_in_dataset(placemark.name);

                // name
                dt = new DataTable(placemark.name);
                DataColumn col = new DataColumn("Name", System.Type.GetType("System.String"));
                dt.Columns.Add(col);
                // data
                col = new DataColumn("Value", System.Type.GetType("System.String"));
                dt.Columns.Add(col);
                // type
                col = new DataColumn("Type", System.Type.GetType("System.String"));
                dt.Columns.Add(col);
                // type data
                col = new DataColumn("Type Data", System.Type.GetType("System.String"));
                dt.Columns.Add(col);

                string otype = "textbox";
                string odtype = "";

                foreach (KML.KMLdata kdd in ex.datalist)
                {
                    DataRow r = dt.NewRow();
                    r[0] = kdd.name;
                    r[1] = kdd.value;
                    r[2] = otype;
                    r[3] = odtype;

                    // get type if exists
                    if (tmpds != null)
                    {
                        for (int i = 0; i < tmpds.Columns.Count; i++)
                        {
                            DataColumn tmpc = tmpds.Columns[i];
                            string colname = tmpc.ColumnName;
                            // Column and item names are matched ignoring case.
                            if (colname.ToLower() == kdd.name.ToLower())
                            {
                                // if it is a string and it has extended properties, may be a dropdown
                                if (tmpc.DataType.Name == "String" && GIS.HasExtendedProperties(tmpc))
                                {
                                    string str2 = "";
                                    string dtype = GIS.get_first_key_and_data(tmpc, ref str2);
                                    if (colname.ToLower() == kdd.name.ToLower())
                                    {
                                        r[2] = dtype;
                                        r[3] = str2;
                                        break;
                                    }
                                }
                                else
                                {
                                    // Other columns give their lower-cased type name after the
                                    // last dot, if any, so Int32 becomes "int32" and DateTime
                                    // becomes "datetime".
                                    string typstr = tmpc.DataType.Name.ToLower();
                                    int ind = typstr.LastIndexOf('.');
                                    string typstr2;
                                    if (ind >= 0) typstr2 = typstr.Substring(ind + 1);
                                    else typstr2 = typstr;

                                    r[2] = typstr2;
                                    r[3] = "";
                                    break;
                                }

                            }
                        }
                    }



                    // Rows are added whether or not a matching column was found, in the order of
                    // the data list.
                    dt.Rows.Add(r);
                }
                show_Table_data();
            }
            else if (ex.schemadata != null)
            {
                // get schema
                KML.KMLschemadata sd = ex.schemadata;
                if (sd != null)
                {
                    // Schema-data path: the schema found by URL may be null, in which case raw
                    // names are used. Its idhash maps a data name to a display name, and an empty
                    // or missing entry falls back to the raw name.
                    KML.KMLschema sn = sd.get_schema(sd.schemaUrl);


                    // data
                    dt = new DataTable(placemark.name);
                    DataColumn col = new DataColumn("Name", System.Type.GetType("System.String"));
                    dt.Columns.Add(col);
                    // data
                    col = new DataColumn("Value", System.Type.GetType("System.String"));
                    dt.Columns.Add(col);
                    col = new DataColumn("Type", System.Type.GetType("System.String"));
                    dt.Columns.Add(col);
                    col = new DataColumn("Type Data", System.Type.GetType("System.String"));
                    dt.Columns.Add(col);

                    string type = "textbox";
                    string Dtype = "";

                    foreach (KML.KMLsimpledata kdd in sd.datalist)
                    {
                        DataRow r = dt.NewRow();
                        if (sn != null)
                        {
                            string fldname = (string)sn.idhash[kdd.name];
                            if (fldname != null && fldname.Length > 0) r[0] = fldname;
                            else r[0] = kdd.name;
                        }
                        else r[0] = kdd.name;
                        r[1] = kdd.value;
                        r[2] = type;
                        r[3] = Dtype;
                        dt.Rows.Add(r);
                    }
                    show_Table_data();
                }
                // This path reports false even though the table was shown.
                return false;
            }
            return true;

        }

        /// <summary>
        /// Copies each overlaid editor's value back into dt. An editor is recognised by a
        /// gridpicker in its Tag whose row indexes dt. Controls whose Tag is some other type make
        /// the cast throw and are skipped. AcceptChanges then marks every row unchanged.
        /// </summary>
        public void populate_table_from_changes()
        {
            foreach (Control c in dataGridGIS.Controls)
            {
                gridpicker gp = null;
                try
                {
                    gp = (gridpicker)c.Tag;
                }
                catch { gp = null; }

                if (gp != null)
                {
                    // find corresponding row
                    DataRow r = dt.Rows[gp.row];
                    r[1] = GIS.get_control_data_value(c);
                }
            }
            dt.AcceptChanges();
        }

        /// <summary>
        /// Turns each row's columns 0 and 1 into a KML data item; a row whose cells are not
        /// strings, such as a null value, is skipped silently.
        /// </summary>
        public List<KML.KMLdata> get_KMLextendeddatalist()
        {
            List<KML.KMLdata> li = new List<KML.KMLdata>();

            foreach (DataRow r in dt.Rows)
            {
                if (r != null)
                {
                    try
                    {
                        KML.KMLdata d = new KML.KMLdata((string)r[0], (string)r[1]);
                        li.Add(d);
                    }
                    catch { }
                }
            }
            return li;
        }

        /////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////
        //
        //
        //			Screen drawing
        //
        //
        /////////////////////////////////////////////////////////
        /////////////////////////////////////////////////////////

        private string get_image_file(string name)
        {
            string filepath = global.ImageDir() + "/" + name + png;
            return filepath;
        }

        /// <summary>
        /// Runs on both press (on true) and release (on false) of OK. It walks rows in step with
        /// schema columns and passes values to global.AddGISValueRec with the third FieldParam item
        /// as its flag, then swaps the button image.
        /// </summary>
        private void down_state_ok(bool on)
        {
            // update GIS values

            int i = 0;
            if (TableName != "")
            {
                foreach (DataRow r in dt.Rows)
                {
                    DataTable dtl = GIS.dataset.Tables[TableName];
                    DataColumn col = dtl.Columns[i];
                    // col		Yes	Number		true,true,11,,,true,true,true,AREA
                    string str = GIS.FindProperty(col, "FieldParam");
                    // An empty value is recorded only if FieldParam marks it required, and that
                    // case returns at once, skipping the remaining rows and the image swap.
                    if ((string)r.ItemArray[1] == "")
                    {
                        if (GIS.dataset != null)
                        {
                            if (str.Length > 0)
                            {
                                //if required field
                                string[] fldstr = str.Split(',');

                                // Items are read by position: item 0 is the required flag and item
                                // 2 the flag passed on to AddGISValueRec.
                                bool required = Convert.ToBoolean(fldstr[0]);
                                bool perm = Convert.ToBoolean(fldstr[2]);

                                if (required)
                                {
                                    global.AddGISValueRec(perm, TableName, col.ColumnName, (string)r.ItemArray[1]);
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A non-empty value is recorded whenever its column has any FieldParam at
                        // all.
                        if (str.Length > 0)
                        {
                            string[] fldstr = str.Split(',');
                            bool perm = Convert.ToBoolean(fldstr[2]);
                            global.AddGISValueRec(perm, TableName, col.ColumnName, (string)r.ItemArray[1]);
                        }
                    }

                    i++;

                }
            }





            string str2 = on ? okhi : ok;

            try
            {
                // The old image is disposed before loading the new one, and a missing image file
                // is ignored.
                if (pictureBoxok.Image != null) pictureBoxok.Image.Dispose();
                Bitmap bmp = new Bitmap(get_image_file(str2));
                pictureBoxok.Image = bmp;
            }
            catch { }
        }
        private void down_state_cancel(bool on)
        {
            string str2 = on ? cancelhi : cancel;

            try
            {
                if (pictureBoxcancel.Image != null) pictureBoxcancel.Image.Dispose();
                Bitmap bmp = new Bitmap(get_image_file(str2));
                pictureBoxcancel.Image = bmp;
            }
            catch { }
        }
        private void cancel_flashing()
        {
        }

        /// <summary>
        /// Busy-waits by polling the tick count until tdelay milliseconds pass, keeping the calling
        /// thread fully occupied meanwhile.
        /// </summary>
        private void delay(long tdelay)
        {
            if (tdelay > 0)
            {
                long t = Environment.TickCount;
                t = t + tdelay;
                // delay this time
                while (Environment.TickCount < t)
                {
                }
            }
        }

        /// <summary>
        /// Exchanges values with an optional external program through a file. The program's name is
        /// SchemaDir, then the trimmed last_schema, then TableName, then "Calculations.exe", so
        /// last_schema "Roads " and table "KERB" give RoadsKERBCalculations.exe. Nothing happens if
        /// that file does not exist.
        /// </summary>
        private void DoCalculations(string TableName)
        {
            //////////////////
            //
            // look to see if calculation component exists
            //
            //////////////////
            string calcfile = global.SchemaDir() + "\\" + global.last_schema.Trim() + TableName + "Calculations.exe";
            if (System.IO.File.Exists(calcfile))
            {
                string dir = global.SchemaDir();
                string tmpdatapath = dir + "\\Calculations.dat";

                // output rows
                System.IO.StreamWriter sw = System.IO.File.CreateText(tmpdatapath);
                // File layout: the row count, then one value per row in row order, then x, y and z
                // of a position, each on its own line.
                sw.WriteLine(System.Convert.ToString(dt.Rows.Count));

                foreach (DataRow r in dt.Rows)
                {
                    sw.WriteLine((string)r[1]);
                }
                // output area
                coord x = new coord(0, 0, 0);
                // The area centre is used only when both its latitude and longitude are non-zero;
                // otherwise the last picked point is written.
                if (global.gis_last_area_centre.lat != 0 && global.gis_last_area_centre.lon != 0)
                {
                    if (global.Transform_to_coord(global.gis_last_area_centre, ref x))
                    {
                        string a;
                        a = (x.x).ToString("F3", global.format);
                        sw.WriteLine(a);
                        a = (x.y).ToString("F3", global.format);
                        sw.WriteLine(a);
                        sw.WriteLine((x.z).ToString("F3", global.format));
                    }
                }
                else
                {
                    if (global.Transform_to_coord(global.gis_last_pick, ref x))
                    {
                        string a;
                        a = (x.x).ToString("F3", global.format);
                        sw.WriteLine(a);
                        a = (x.y).ToString("F3", global.format);
                        sw.WriteLine(a);
                        sw.WriteLine((x.z).ToString("F3", global.format));
                    }
                }
                sw.Close();
                // call calculations exe with a maximum time limit

                // run exe
                try
                {
                    string Rp_final = "";
                    // Started with no arguments; the program finds its input by the fixed file
                    // path.
                    System.Diagnostics.Process p = System.Diagnostics.Process.Start(calcfile, Rp_final);

                    // wait for exit with timeout
                    int WAIT_TIME = 10000;
                    int tstart = Environment.TickCount;// returns milliseconds
                    int tend = tstart + WAIT_TIME;
                    // Spins for at most 10000 ms waiting for the program; if it is still running
                    // after that, the handle is released and the file is read anyway.
                    while (!p.HasExited && Environment.TickCount < tend)
                    {
                    }
                    if (p != null) p.Dispose();
                }
                catch (System.Exception)
                {
                }
                // get calculations
                try
                {
                    if (System.IO.File.Exists(tmpdatapath))
                    {
                        using (System.IO.StreamReader sr = new System.IO.StreamReader(tmpdatapath))
                        {
                            // The first line, the count, is skipped; the next lines go into column
                            // 1 row by row. A program that leaves the file untouched gives back
                            // the values that were written.
                            string rowstr = sr.ReadLine();
                            foreach (DataRow r in dt.Rows)
                            {
                                rowstr = sr.ReadLine();
                                r[1] = rowstr;
                            }
                            sr.Close();
                        }
                    }
                }
                catch { }
                // delete file
                if (System.IO.File.Exists(tmpdatapath)) System.IO.File.Delete((tmpdatapath));
            }
        }

        /// <summary>
        /// OK: it commits editor values, optionally waits out an occupation time, runs the
        /// calculations, writes back to the placemark and removes the panel.
        /// </summary>
        private void pictureBoxok_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Stopping the timer first keeps its message pumping out of the long steps that
            // follow.
            timer1.Enabled = false;

            // Releases the button image and records values once more, then reads the overlaid
            // editors into dt.
            down_state_ok(false);
            // hide and remove control
            populate_table_from_changes();

            // For a PRECISIONPOINT record, an OCCUPATION such as "30 sec" becomes 30000 ms and "2
            // min" becomes 120000 ms of countdown, after which COMPLETED is set to the current
            // time.
            if (TableName == "PRECISIONPOINT")
            {
                string occupation = "";
                string completed = "";
                foreach (DataRow r in dt.Rows)
                {
                    String ktmp = (String)r[0];
                    if (ktmp == "OCCUPATION")
                    {
                        occupation = (String)r[1];
                    }
                    if (ktmp == "COMPLETED")
                    {
                        completed = (String)r[1];
                    }
                }

                if (occupation != "")
                {
                    bool minutes = false;
                    // Removes the four characters of the unit suffix so only the number remains
                    // for conversion.
                    if (occupation.Contains(" sec")) occupation = occupation.Remove(occupation.IndexOf(" sec"), 4);
                    if (occupation.Contains(" min"))
                    {
                        occupation = occupation.Remove(occupation.IndexOf(" min"), 4);
                        minutes = true;
                    }

                    occupation = occupation.Trim();
                    // if there is an occupation, we should wait (to consume the time)...
                    try
                    {
                        // A value that is not an integer throws here, and the catch then skips
                        // both the countdown and the COMPLETED update.
                        int val = Convert.ToInt32(occupation);
                        if (minutes) val *= 60; // in seconds
                        val *= 1000; // milliseconds
                        GISRecorderMobile.MessageBoxCustom.NiceTimedMessageCountdownBox("", val, "DontWalkSign.png");

                        foreach (DataRow r in dt.Rows)
                        {
                            String ktmp = (String)r[0];
                            if (ktmp == "COMPLETED")
                            {
                                r[1] = System.DateTime.Now.ToString();
                            }
                        }
                    }
                    catch { }
                }
            }

            if (TableName == "") TableName = dt.TableName;
            // Calculations run after OCCUPATION handling so the program receives the COMPLETED
            // time.
            DoCalculations(TableName);

            // look to see if field still exists in schema & get uparam
            string str = dt.TableName;
            // The placemark name starts as the table name and is replaced by column 0 of each row
            // whose sixth FieldParam item is true, so the last such row wins.
            int i = 0;
            if (TableName != "")
            {
                foreach (DataRow r in dt.Rows)
                {
                    DataTable dtl = GIS.dataset.Tables[TableName];
                    DataColumn col = dtl.Columns[i];
                    // col		Yes	Number		true,true,11,,,true,true,true,AREA
                    string stp = GIS.FindProperty(col, "FieldParam");

                    if (stp.Length > 6)
                    {
                        string[] fldstr = stp.Split(',');
                        bool useName = Convert.ToBoolean(fldstr[5]);
                        if (useName) str = (string)r[0];
                    }

                    i++;
                }
            }



            // From here OK is reported whether or not a placemark is attached.
            result = DialogResult.OK;
            if (placemark != null)
            {
                // Clears the inverted highlight before the placemark is rebuilt.
                placemark.paint_invert = false;
                // save attributes
                List<KML.KMLdata> li = get_KMLextendeddatalist();
                // update name on the placemark
                placemark.name = str;
                // the edited record and its own table's name take the place of the placemark's
                placemark.tag.RemoveChild(ex.tag);
                // The old extended data node is removed above and the old name element here, so
                // populate_with_extendeddata does not find the earlier entries still in the XML.
                System.Xml.XmlNode ownname = placemark.tag.SelectSingleNode("*[local-name()='name']");
                if (ownname != null) placemark.tag.RemoveChild(ownname);
                // last_gis_selection is swapped to this record's table only around the rebuild and
                // then put back, so the user's selection survives.
                string chosen = global.last_gis_selection;
                global.last_gis_selection = TableName;
                // update placemarks from KMLdata
                placemark.populate_with_extendeddata(li);
                global.last_gis_selection = chosen;
            }
            close_record();
        }

        /// <summary>Removes the panel and shows the map and its menu again.</summary>
        private void close_record()
        {
            try
            {
                this.Hide();
                // A panel with no parent throws here; the exception is ignored and the map is
                // still restored.
                this.Parent.Controls.Remove(this);
            }
            catch { }
            // The search node is cleared and the map redrawn without regeneration on every close,
            // whether through OK or cancel.
            global.searchnode = null;
            global.mainform.update_map_without_generation();
            global.show_image_menu();
        }


        /// <summary>
        /// Pressing OK already records values through down_state_ok, before the release handler
        /// runs.
        /// </summary>
        private void pictureBoxok_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            down_state_ok(true);
        }

        private void pictureBoxcancel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            down_state_cancel(true);
        }



        /// <summary>
        /// Cancel leaves the overlaid editors unread and writes nothing to the placemark, so edits
        /// made in them are lost.
        /// </summary>
        private void pictureBoxcancel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            timer1.Enabled = false;
            down_state_cancel(false);
            result = DialogResult.Cancel;
            if (placemark != null) placemark.paint_invert = false;
            close_record();
        }
        private void dataGridGIS_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            System.Windows.Forms.DataGrid.HitTestInfo info = this.dataGridGIS.HitTest(e.X, e.Y);
            int row = info.Row;
            int col = info.Column;
            // A click in the name column is treated as a click on the value in that row.
            if (col == 0) col = 1;
            if (col == 1 && row >= 0)  // data column
            {
                Rectangle c = dataGridGIS.GetCellBounds(row, col);
                // Estimates which visible row was hit from the cell height; with Y 85, grid top 20
                // and rows 20 high it gives 3. A click past the visible rows is ignored unless it
                // falls in the last two records.
                int yvis = (e.Y - dataGridGIS.Location.Y) / c.Height;
                if (yvis >= dataGridGIS.VisibleRowCount && row < dt.Rows.Count - 2) return;

                // if row contains a value from a list, then overlay a control

                if (row >= 0 && row < dt.Rows.Count)
                {
                    Rectangle crect = dataGridGIS.GetCellBounds(row, col);

                    // GIS decides from the row's type whether an editor is needed; a null result
                    // leaves the cell to the grid's own text editing.
                    Control c1 = GIS.get_control_for_data_type(dt, row, crect, dataGridGIS, TableName);
                    if (c1 != null)
                    {
                        // The editor is placed on the grid over the cell bounds and later read
                        // back by populate_table_from_changes through its gridpicker tag.
                        dataGridGIS.Controls.Add(c1);
                        c1.BringToFront();
                        c1.Focus();
                        dataGridGIS.Invalidate();
                    }
                }
            }
        }

        private void dataGridGIS_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabling the timer during DoEvents keeps a queued tick from running this handler
            // again inside itself.
            timer1.Enabled = false;
            // required for flash
            Application.DoEvents();
            timer1.Enabled = true;
        }


        /// <summary>
        /// Writes every row to Printer.dat in RefDir, with the name padded to 20 characters, then a
        /// space and the value. "AREA" with value 12.5 gives "AREA" plus 16 spaces, a space and
        /// "12.5". The printed page itself is the map drawn for last_bounds.
        /// </summary>
        private void PrintTable_Click(object sender, EventArgs e)
        {
            // save file
            string refdir = global.RefDir();
            string tstr = refdir + "\\Printer.dat";
            // delete file if exists
            if (System.IO.File.Exists(tstr)) System.IO.File.Delete(tstr);

            System.IO.StreamWriter sw = System.IO.File.CreateText(tstr);
            foreach (DataRow r in dt.Rows)
            {
                string s = (string)r[0];
                s = s.PadRight(20);
                sw.WriteLine(s + " " + (string)r[1]);
            }
            sw.Close();

            // do printout - use whichever map is in the window
            System.Drawing.Printing.PrintDocument myPrintDocument = new System.Drawing.Printing.PrintDocument();

            myPrintDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.Doc_PrintPage);

            PrintDialog pd = new PrintDialog();
            pd.Document = myPrintDocument;
            // This local result shadows the field, so the print dialog's answer never changes how
            // the panel reports its close.
            DialogResult result = pd.ShowDialog();
            if (result == DialogResult.OK)
            {
                myPrintDocument.Print();
            }
        }
        private void Doc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            using (System.Drawing.Graphics graphics = e.Graphics)
            {
                global.get_mapbox_print_output(graphics, global.last_bounds);
            }
        }
    }




}
