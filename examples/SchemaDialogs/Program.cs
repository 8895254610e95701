using System;
using System.Data;
using System.Windows.Forms;
using GISRecorder2;
using xmlDbEditor;

namespace SchemaDialogsExample
{
    /// <summary>
    /// Does the schema editor's part around 012's dialogs: reads a GIS schema (the first argument,
    /// else Schemas\Survey.xsd beside the exe) and takes one of its tables (the second argument,
    /// else the first table); AddField names a new column and its kind, FieldAttributes sets the
    /// column's FieldParam, GISForm edits a new row. Then it prints the table.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string schema = args.Length > 0 ? args[0] : Application.StartupPath + "\\Schemas\\Survey.xsd";
            DataSet ds = new DataSet();
            ds.ReadXmlSchema(schema);
            DataTable table = args.Length > 1 ? ds.Tables[args[1]] : ds.Tables[0];

            using (AddField add = new AddField("", "textbox"))
                if (add.ShowDialog() == DialogResult.OK && add.Name.Length > 0)
                {
                    DataColumn col = table.Columns.Add(add.Name, column_type(add.Type));
                    using (FieldAttributes fa = new FieldAttributes("False,False,False,False,False,False,False,,NONE,-8355712,False,False"))
                        if (fa.ShowDialog() == DialogResult.OK)
                            col.ExtendedProperties["FieldParam"] = fa.FAString;
                }

            using (GISForm form = new GISForm(table))
                if (form.ShowDialog() == DialogResult.OK)
                {
                    form.populate_table_from_changes();
                    form.update_original_datatable();
                }

            print(table);
        }

        /// <summary>The column type of an AddField kind: the kinds GIS edits as text are strings.</summary>
        static Type column_type(string type)
        {
            switch (type)
            {
                case "boolean": return typeof(bool);
                case "datetime": return typeof(DateTime);
                case "decimal": return typeof(decimal);
                case "int32": return typeof(int);
                default: return typeof(string);
            }
        }

        static void print(DataTable table)
        {
            Console.WriteLine("Table " + table.TableName + " (" + GIS.FindProperty(table, "Type") + ")");
            DataTable properties = GIS.get_propertylist(table);
            for (int i = 0; i < table.Columns.Count; i++)
                Console.WriteLine("  " + table.Columns[i].ColumnName + ": " + properties.Rows[i][2]
                    + ", FieldParam " + GIS.FindProperty(table.Columns[i], "FieldParam"));
            foreach (DataRow row in table.Rows)
            {
                Console.WriteLine("Row:");
                foreach (DataColumn col in table.Columns)
                    Console.WriteLine("  " + col.ColumnName + " = " + (row[col] == DBNull.Value ? "(empty)" : Convert.ToString(row[col])));
            }
        }
    }
}
