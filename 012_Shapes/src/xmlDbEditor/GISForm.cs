/*
 * Lets the user edit one record of a table as a two-column list of property names and values.
 * GIS.get_propertylist turns the source table into that list, which is bound to the grid. A mouse
 * down on a row places an editor control, supplied by GIS, over that row's value cell.
 * populate_table_from_changes writes the values from those editors back into column 1 of the
 * property list. update_original_datatable then copies each property row into the matching column
 * of a new or an existing row of the source table, so it must run after
 * populate_table_from_changes.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GISRecorder2;

namespace xmlDbEditor
{
    public class GISForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView dataGridGIS;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// A value of -1 adds a new row to dt_main; any other value is the index of the dt_main row
        /// to overwrite.
        /// </summary>
        private int editrow=-1;
        /// <summary>
        /// Pixels left out of the grid width, for the scroll bar, before the width is split between
        /// the two visible columns.
        /// </summary>
        private int sliderwidth=64;

        public GISForm(DataTable dt)
        {
            InitializeComponent();
            maincontrol = this.Parent;
            editrow = -1;
            dt_main = dt;
            // Row i of this property list stands for column i of dt_main.
            this.dt = GIS.get_propertylist(dt);
            this.show_Table_data();
        }
        public GISForm(DataTable dt, int editrow)
        {
            InitializeComponent();
            maincontrol = this.Parent;
            this.editrow = editrow;
            dt_main = dt;
            this.dt = GIS.get_propertylist(dt);
            this.show_Table_data();
        }
        public bool show_Table_data()
        {
            this.dataGridGIS.Visible = true;
            Size sz_dg=dataGridGIS.Size;
            // For the 319-pixel grid, cw is 255, wdname is 255*4/10 = 102 (integer division) and
            // wddata is 255-102-1 = 152.
            int  cw = sz_dg.Width - sliderwidth;
            wdname = cw * 4/10;
            wddata = cw-wdname-1;
            if (dt != null)
            {
                dataGridGIS.DataSource = dt;
                dataGridGIS.Columns[0].Width=wdname;
                dataGridGIS.Columns[1].Width = wddata;
                // Columns 2 and 3 of the property list are hidden; column 2 holds the type name
                // that update_original_datatable switches on.
                this.dataGridGIS.Columns[2].Visible=false;
                this.dataGridGIS.Columns[3].Visible=false;
                this.Text = dt.TableName;
            }
            else
            {
                this.Text = "Unknown";
                return false;
            }
            DataGridTableStyle tableStyle1 = new DataGridTableStyle();
            tableStyle1.MappingName = dt.TableName;

            // Make the data grid table style column
            // where only the Name field is visible.
            DataGridColumnStyle nameColumnStyle =new DataGridTextBoxColumn();
            nameColumnStyle.MappingName = dt.Columns[0].Caption;
            nameColumnStyle.HeaderText = dt.Columns[0].Caption;
            nameColumnStyle.Width = wdname;
            tableStyle1.GridColumnStyles.Add(nameColumnStyle);
 
            // Make the data grid table style column
            // for the data field.
            DataGridColumnStyle dataColumnStyle = new DataGridTextBoxColumn();
            dataColumnStyle.MappingName = dt.Columns[1].Caption;
            dataColumnStyle.HeaderText = dt.Columns[1].Caption;
            dataColumnStyle.Width = wddata;
            tableStyle1.GridColumnStyles.Add(dataColumnStyle);

            Name = dt.TableName;
            this.dataGridGIS.BringToFront();
            this.BringToFront();
            return true;
        }

        // this captures the mouse down signal, to implement the datagrid editors for specific entry fields
        // by adding a new control to the active grid 
        public void dataGridGIS_MouseDown(object sender, MouseEventArgs e)
        {
            DataGridView.HitTestInfo hit;
            hit = dataGridGIS.HitTest(e.X, e.Y);
            int hitrow= hit.RowIndex;
            int hitcol = hit.ColumnIndex;
            // A click on the name column is moved to the value column of the same row, so clicking
            // either cell opens the editor.
            if (hitcol == 0) // increment to enable edits to the 2nd column
                hitcol = 1;
            
            // A click on a header gives a row of -1, and rows past the end of dt (such as the
            // grid's new-row line) are excluded.
            if ((hitcol == 1)   // then check to see if this is enabled for an edit event    
                 &&(hitrow >=0)
                 &&(hitrow < dt.Rows.Count))
            {
                Rectangle r =this.dataGridGIS.GetCellDisplayRectangle(hitcol, hitrow,false);
                Control att = GIS.get_control_for_data_type(dt, hitrow, r, dataGridGIS);
                // A null result means this row has no editor control, and nothing is added.
                if (att != null)
                {
                    // The editor becomes a child of the grid, which is where
                    // populate_table_from_changes later looks for it.
                    dataGridGIS.Controls.Add(att);
                    att.BringToFront();
                    att.Focus();
                    dataGridGIS.Invalidate();
                }
            }
        }
        private void dataGridGIS_MouseUp(object sender, MouseEventArgs e)
        {

        }
        private System.Data.DataTable dt;
        private System.Data.DataTable dt_main;
        private  System.Windows.Forms.Control maincontrol;
        private int wdname;
        private int wddata;

        // this function copies the tag information (which is the data grid row), and then
        // copies the data value from the control back into the data table
        public void populate_table_from_changes()
        {
            foreach (Control ctrl in this.dataGridGIS.Controls)
            {
                gridpicker gp=null;
                try
                {
                    // A Tag of another type makes the cast throw, and the catch treats that
                    // control as having no picker; a null Tag casts to null.
                    gp =(gridpicker) ctrl.Tag;
                }
                catch
                {
                    gp = null;
                }
                if (gp != null)
                {
                    DataRow dr=dt.Rows[gp.row];
                    dr[1] = GIS.get_control_data_value(ctrl);
                }
            }
            // Commits the copied values, so every row of the property list is left marked
            // unchanged.
            dt.AcceptChanges();
        }


        public bool update_original_datatable()
        {
            DataRow dro = null;
            if (this.editrow < 0)
                dro = dt_main.NewRow();
            else
                dro = dt_main.Rows[editrow];
            if (dro == null)
                return false;
            // With a mismatched count the method returns false before any field is written.
            if (dt.Rows.Count != dt_main.Columns.Count)
                return false;
            try
            {
                for (int iii = 0; iii < dt.Rows.Count; iii++)
                {
                    DataRow dr = dt.Rows[iii];
                    // A value that is not a string throws here and ends the loop through the outer
                    // catch. Fields after it are not copied, and the method returns false.
                    string st = (string)dr[1];    // value
                    // An empty value stores DBNull, whatever the field's type.
                    if (st.Length == 0)
                        dro[iii]=System.DBNull.Value;
                    else
                    {
                        switch (((string)dr[2]).ToLower())
                        {
                            case "textbox":
                            case "listbox":
                            case "string":
                            case "fieldparam":
                                dro[iii] = st;
                                break;
                            case "decimal":
                                try
                                {
                                    // If parsing fails, the column keeps its earlier value: the
                                    // old value for an existing row, the column default for a new
                                    // one.
                                    dro[iii] = double.Parse(st);
                                }
                                catch { }
                                break;
                            case "int32":
                                try
                                {
                                    dro[iii] = Int32.Parse(st);
                                }
                                catch { }
                                break;
                            // Other type names, such as boolean or datetime, are not copied and
                            // leave the column unchanged.
                            default: break;
                        }
                    }
                }

             }
            catch (Exception ex)
            {
                MessageBox.Show("Exception found copying the data fields: " + ex.Message);
                return false;
            }

            // After a failure the new row is dropped, but in an existing row the fields written
            // before the failure keep their new values.
            if (editrow < 0)
                dt_main.Rows.Add(dro);
            dt_main.AcceptChanges();
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataGridGIS = new System.Windows.Forms.DataGridView();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridGIS)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridGIS
            // 
            this.dataGridGIS.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridGIS.Location = new System.Drawing.Point(29, 13);
            this.dataGridGIS.Name = "dataGridGIS";
            this.dataGridGIS.Size = new System.Drawing.Size(319, 224);
            this.dataGridGIS.TabIndex = 0;
            this.dataGridGIS.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGridGIS_MouseDown);
            this.dataGridGIS.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dataGridGIS_MouseUp);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(290, 271);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // GISForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(382, 322);
            this.ControlBox = false;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.dataGridGIS);
            this.Name = "GISForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "GISForm";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridGIS)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
