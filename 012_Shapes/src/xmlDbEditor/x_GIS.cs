/*
 * Builds a four-column property table (Name, Value, Type, Data) from the columns of a schema
 * DataTable and edits its rows through temporary WinForms controls. For a string column whose
 * first extended property has a non-empty value, that property's key becomes the row's Type and
 * its value the row's Data; other columns use the .NET type name as Type.
 * get_control_for_data_type turns one row of that table into an editor placed at a given rectangle
 * and tags it with a gridpicker. The combo box handler writes the chosen value back into the row,
 * and both handlers remove the editor from gp.mainform. The static fields hold the loaded DataSet
 * and a single-editor-open flag that the methods share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;

namespace GISRecorder2
{
    public partial class GIS
    {

        /// <summary>
        /// Set true when an editor is created and false when one is erased or a string/textbox row
        /// is requested; while true, get_control_for_data_type hands back last_opened_control
        /// instead of building another.
        /// </summary>
        public static bool control_open = false;
        /// <summary>
        /// Schema set read by get_tables_of_a_certain_type and find_datatable_in_dataset; null
        /// means no schema, so they return an empty list or null.
        /// </summary>
        public static DataSet dataset;
        /// <summary>
        /// dtable and datagridcontrol are overwritten on every call to get_control_for_data_type,
        /// including calls that return early.
        /// </summary>
        public static DataTable dtable;
        public static Control datagridcontrol;
        public static Control last_opened_control;

        public static void select_no_schema()
        {
            dataset = null;
        }

        /// <summary>
        /// Emits one row per xsd_table column: Name from the caption, Value from data at the same
        /// index, and Type/Data as above. data must be empty or match the column count exactly:
        /// with 3 columns and 2 values the result is null, and with 0 values every Value is "".
        /// </summary>
        public static DataTable get_propertylist(DataTable xsd_table, List<string> data)
        {

            DataTable dt = new DataTable("Properties");
            DataColumn dc = new DataColumn("Name", System.Type.GetType("System.String"));
            dt.Columns.Add(dc);
            dc = new DataColumn("Value", System.Type.GetType("System.String"));
            dt.Columns.Add(dc);
            dc = new DataColumn("Type", System.Type.GetType("System.String"));
            dt.Columns.Add(dc);
            dc = new DataColumn("Data", System.Type.GetType("System.String"));
            dt.Columns.Add(dc);

            // Checked before the loop so that data[i] below never reads past the list; an empty
            // list skips indexing entirely.
            if (xsd_table.Columns.Count != data.Count && data.Count > 0)
            {
                return null;
            }

            for (int i = 0; i < xsd_table.Columns.Count; i++)
            {
                DataColumn col = xsd_table.Columns[i];

                string thistype = col.DataType.Name;
                string thisdata = data.Count > 0 ? data[i] : "";
                string stype = "";
                string thisdata2 = "";

                if (thistype == "String" && HasExtendedProperties(col))
                {
                    // Example: an extended property "listbox" with value "a,b,c" gives Type
                    // "listbox" and Data "a,b,c".
                    stype = get_first_key_and_data(col, ref thisdata2);
                }
                else
                {
                    stype = thistype;
                }
                DataRow drow = dt.NewRow();
                drow[0] = col.Caption;
                drow[1] = thisdata;
                drow[2] = stype;
                drow[3] = thisdata2;
                dt.Rows.Add(drow);
            }
            return dt;
        }

        /// <summary>
        /// Pads with one empty string per column so the counts always match and every row's Value
        /// is "".
        /// </summary>
        public static DataTable get_propertylist(DataTable xsd_table)
        {
            List<string> data = new List<string>();
            foreach (DataColumn dc in xsd_table.Columns)
            {
                data.Add("");
            }
            return get_propertylist(xsd_table, data);
        }

        /// <summary>
        /// Returns the first extended property's key and puts its value in data; both are "" when
        /// there are no properties or the value is not a string, because the failing cast is caught
        /// before data is reassigned.
        /// </summary>
        public static string get_first_key_and_data(DataColumn dc, ref string data)
        {
            data = "";
            try
            {
                PropertyCollection pc = dc.ExtendedProperties;
                if (pc != null)
                {
                    foreach (string s in pc.Keys)
                    {
                        data = (string)pc[s];
                        return s;
                    }
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Maps the first extended property's key to a control kind, ignoring case; a missing or
        /// unrecognised key gives unknown.
        /// </summary>
        public static giscontroltype property_type(DataColumn dc, ref string data)
        {
            data = "";
            string res = get_first_key_and_data(dc, ref data);
            res = res.ToLower();
            switch (res)
            {
                case "checkbox": return giscontroltype.checkbox;
                case "combobox": return giscontroltype.combobox;
                case "datetimepicker": return giscontroltype.datetimepicker;
                case "listbox": return giscontroltype.listbox;
                case "numericupdown": return giscontroltype.numericupdown;
                case "picturebox": return giscontroltype.picturebox;
                case "radiobutton": return giscontroltype.radiobutton;
                case "textbox": return giscontroltype.textbox;

                default: return giscontroltype.unknown;
            }
        }

        /// <summary>
        /// True only for string columns whose first extended property has a non-empty string value;
        /// later properties are never examined.
        /// </summary>
        public static bool HasExtendedProperties(DataColumn dc)
        {
            if (dc.DataType.Name != "String")
            {
                return false;
            }
            try
            {
                PropertyCollection pc = dc.ExtendedProperties;
                if (pc != null)
                {
                    foreach (string s in pc.Keys)
                    {
                        string data = (string)pc[s];
                        if (data.Length == 0) return false;
                        return true;
                    }
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Exact, case-sensitive key match on the column's extended properties; returns "" when the
        /// key is absent or its value is not a string.
        /// </summary>
        public static string FindProperty(DataColumn dc, string thiskey)
        {
            try
            {
                PropertyCollection pc = dc.ExtendedProperties;
                string res = "";
                if (pc != null)
                {
                    foreach (string s in pc.Keys)
                    {
                        if (s == thiskey)
                        {
                            res = (string)pc[s];
                            break;
                        }
                    }
                }
                return res;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Same lookup as the column overload, applied to the table's own extended properties.
        /// </summary>
        public static string FindProperty(DataTable dt, string thiskey)
        {
            try
            {
                PropertyCollection pc = dt.ExtendedProperties;
                string res = "";
                if (pc != null)
                {
                    foreach (string s in pc.Keys)
                    {
                        if (s == thiskey)
                        {
                            res = (string)pc[s];
                            break;
                        }
                    }
                }
                return res;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Maps gtype to "Point", "Line" or "Polygon", with any other value treated as point.
        /// Tables lacking a "Type" property count as points, and the comparison ignores case, so a
        /// table typed "polygon" matches gistype.area.
        /// </summary>
        public static List<DataTable> Get_all_tables_with_the_same_type(DataSet ds, gistype gtype)
        {
            string gistypename = "";
            switch (gtype)
            {
                case gistype.point: gistypename = "Point"; break;
                case gistype.linear: gistypename = "Line"; break;
                case gistype.area: gistypename = "Polygon"; break;
                default: gistypename = "Point"; break;

            }

            List<DataTable> res = new List<DataTable>();
            foreach (DataTable dt in ds.Tables)
            {
                string prop = GIS.FindProperty(dt, "Type");
                if (prop.Length == 0) prop = "Point";
                if (prop.ToLower() == gistypename.ToLower())
                {
                    res.Add(dt);
                }
            }
            return res;
        }

        /// <summary>
        /// Reads row from a table built by get_propertylist and returns an editor for its Type,
        /// positioned at rr, or null when no editor applies.
        /// </summary>
        public static Control get_control_for_data_type(DataTable dt, int row, Rectangle rr, Control maincontrol)
        {

            dtable = dt;
            datagridcontrol = maincontrol;
            Control res = null;

            // Checked before the row is validated, so any row gets the previous editor back while
            // one is open.
            if (control_open) return last_opened_control;

            if (row < 0 || row >= dt.Rows.Count)
            {
                return null;
            }

            Rectangle rect = new Rectangle(rr.Left, rr.Top, rr.Width, rr.Height);

            DataRow drow = dt.Rows[row];

            string label = "";
            string data = "";
            string thistype = "textbox";
            string controlcollection = "";
            // A DBNull or non-string in any of the four cells makes a cast throw, and the method
            // returns null.
            try
            {
                label = (string)drow[0];
                data = (string)drow[1];
                thistype = (string)drow[2];
                controlcollection = (string)drow[3];
            }
            catch
            {
                return null;
            }

            thistype = thistype.ToLower();

            // boolean and listbox give a drop-down list, numericupdown a NumericUpDown, decimal
            // and int32 a Button, and string/textbox give null with the flag cleared; any other
            // type gives null with the flag left as it was.
            switch (thistype)
            {
                case "boolean":

                    res = new ComboBox();
                    res.Font = maincontrol.Font;
                    res.Bounds = rect;
                    ((ComboBox)res).DropDownStyle = ComboBoxStyle.DropDownList;
                    ((ComboBox)res).Items.Add("True");
                    ((ComboBox)res).Items.Add("False");
                    // Only these three spellings select True; anything else, including "", selects
                    // False.
                    if (data == "true" || data == "TRUE" || data == "True")
                        ((ComboBox)res).SelectedItem = "True";
                    else
                        ((ComboBox)res).SelectedItem = "False";
                    ((ComboBox)res).SelectedValueChanged += new EventHandler(Some_selected_value_changed);
                    break;

                case "string":
                case "textbox":
                    control_open = false;
                    break;

                case "listbox":

                    res = new ComboBox();
                    res.Font = maincontrol.Font;
                    res.Bounds = rect;
                    ((ComboBox)res).DropDownStyle = ComboBoxStyle.DropDownList;
                    // Data is the comma-separated choice list, so "red,green,blue" yields three
                    // items; Value must equal one item exactly to be preselected.
                    string[] collections = controlcollection.Split(new char[] { ',' });
                    foreach (string coll in collections)
                    {
                        ((ComboBox)res).Items.Add(coll);
                    }
                    ((ComboBox)res).SelectedItem = data;
                    ((ComboBox)res).SelectedValueChanged += new EventHandler(Some_selected_value_changed);
                    break;

                case "numericupdown":

                    res = new NumericUpDown();
                    res.Font = maincontrol.Font;
                    res.Bounds = rect;
                    string[] numbers = controlcollection.Split(new char[] { ',' });
                    // Data must hold at least three comma-separated parts; otherwise the method
                    // returns before the tag, the flag and last_opened_control are set.
                    if (numbers.Length < 3) return null;
                    double min = 0;
                    ((NumericUpDown)res).Minimum = (decimal)min;
                    double max = 0;
                    ((NumericUpDown)res).Maximum = (decimal)max;
                    double val = 0;
                    ((NumericUpDown)res).Increment = (decimal)val;
                    break;

                case "decimal":

                    res = new Button();
                    res.Font = maincontrol.Font;
                    Rectangle r1 = new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height);
                    // Inflate(0, 2) moves the top up 2 and adds 4 to the height, so a 100x20 cell
                    // at y=50 becomes y=48 with height 24.
                    r1.Inflate(0, 2);
                    res.Bounds = r1;
                    Rectangle r3 = res.Bounds;
                    r3.Inflate(0, 8);
                    res.Click += new EventHandler(Some_Button_Click);
                    break;

                case "int32":

                    res = new Button();
                    res.Font = maincontrol.Font;
                    Rectangle r2 = new Rectangle(rect.Left, rect.Top, rect.Width, rect.Height);
                    r2.Inflate(0, 2);
                    res.Bounds = r2;
                    res.Bounds.Inflate(0, 8);
                    res.Click += new EventHandler(Some_Button_Click);
                    break;
            }
            if (res != null)
            {
                // The gridpicker carries the row and table back to the handlers and to
                // get_control_data_value, which cast Tag to gridpicker.
                gridpicker gp = new gridpicker(label, thistype, row, rect, dtable, maincontrol);
                res.Tag = gp;
                control_open = true;
            }
            // Recorded even when res is null, so a later call made while the flag is still set can
            // return null.
            last_opened_control = res;
            return res;
        }
        /// <summary>
        /// Writes the chosen item into the row's Value cell, then removes the combo box and reopens
        /// the host.
        /// </summary>
        private static void Some_selected_value_changed(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
            gridpicker gp = (gridpicker)cb.Tag;
            string val = (string)cb.SelectedItem;
            update_table(gp, val);
            erase_control_from_table(gp, cb);
        }

        /// <summary>
        /// Buttons only close the editor; no value is written back to the table.
        /// </summary>
        private static void Some_Button_Click(object sender, EventArgs e)
        {
            Button cb = (Button)sender;
            gridpicker gp = (gridpicker)cb.Tag;
            erase_control_from_table(gp, cb);
        }

        /// <summary>
        /// Stores value in column 1 of gp.row in gp.dt; returns false if the row index is out of
        /// range or the write throws.
        /// </summary>
        public static bool update_table(gridpicker gp, string value)
        {
            try
            {
                DataTable dt = gp.dt;
                DataRow drow = dt.Rows[gp.row];
                drow[1] = value;
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Removes the editor from gp.mainform, re-enables and repaints that control, and clears
        /// control_open. If anything throws first, it returns false and the flag keeps its value.
        /// </summary>
        public static bool erase_control_from_table(gridpicker gp, Control input_control)
        {
            try
            {
                Control form = gp.mainform;
                form.Controls.Remove(input_control);
                form.Enabled = true;
                form.Invalidate();
                control_open = false;
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads the editor's current value according to gp.stype, ignoring case; returns "" when
        /// Tag is not a gridpicker or the type is not one of those listed.
        /// </summary>
        public static string get_control_data_value(Control InputControl)
        {
            string res = "";
            gridpicker gp = null;
            try
            {
                gp = (gridpicker)InputControl.Tag;
            }
            catch
            {
                return res;
            }

            switch (gp.stype.ToLower())
            {
                case "boolean":
                    ComboBox cb = (ComboBox)InputControl;
                    return (string)cb.SelectedItem;

                case "textbox":
                    TextBox tb = (TextBox)InputControl;
                    return tb.Text;

                case "listbox":
                    ComboBox cb1 = (ComboBox)InputControl;
                    return (string)cb1.SelectedItem;

                case "numericupdown":
                    NumericUpDown nud = (NumericUpDown)InputControl;
                    return nud.Value.ToString();

                case "decimal":
                    Button db = (Button)InputControl;
                    return db.Text;

                case "int32":
                    Button db1 = (Button)InputControl;
                    return db1.Text;

            }
            return res;
        }

        /// <summary>
        /// Returns the names of the tables in dataset whose Type property matches gtype, or an
        /// empty list when no schema is loaded.
        /// </summary>
        public static List<string> get_tables_of_a_certain_type(gistype gtype)
        {
            List<string> res = new List<string>();
            if (dataset == null)
            {
                return res;
            }
            List<DataTable> dtables = Get_all_tables_with_the_same_type(dataset, gtype);
            foreach (DataTable dt in dtables)
            {
                res.Add(dt.TableName);
            }
            return res;
        }

        /// <summary>
        /// Appends a row with name in column 0 and data in column 1; returns false if the row
        /// cannot be built or added.
        /// </summary>
        private static bool add_config(DataTable dt, string name, string data)
        {
            try
            {
                DataRow dr = dt.NewRow();
                dr[0] = name;
                dr[1] = data;
                dt.Rows.Add(dr);
                return true;
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Returns null when no schema is loaded; DataSet.Tables[string] also gives null for an
        /// unknown table name.
        /// </summary>
        public static DataTable find_datatable_in_dataset(string tablename)
        {
            if (dataset == null)
            {
                return null;
            }
            return dataset.Tables[tablename];
        }
    }
}
