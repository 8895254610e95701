/*
 * Opens three schema dialogs modally, fills their controls as a user would through the Ui helper
 * and checks what they expose once closed: AddField's Name and Type, FieldAttributes' FAString,
 * and GISForm's edits written back into the DataTable it was given. The first two dialogs are
 * closed by calling their pictureBoxOK_Click handler; GISForm is closed with button1.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GISRecorder2;
using Tests.Shared;
using Xunit;

namespace xmlDbEditor.Tests
{
    /// <summary>012's schema dialogs, answered as a user would answer them.</summary>
    public class SchemaDialogsTests
    {
        [Fact]
        public void AddFieldGivesTheNameAndKindOfTheNewColumn()
        {
            using (AddField add = new AddField("", "textbox"))
            {
                DialogResult result = DialogResult.None;
                Ui.Answering(() => result = add.ShowDialog(),
                    Ui.Dialog<AddField>(f =>
                    {
                        Ui.Find(f, "edTableName").Text = "Height";
                        ((ComboBox)Ui.Find(f, "cbColumnType")).SelectedItem = "int32";
                        // Closing through the OK handler is expected to set DialogResult.OK, the
                        // value ShowDialog returns.
                        Ui.Call(f, "pictureBoxOK_Click");
                    }, null));
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal("Height", add.Name);
                Assert.Equal("int32", add.Type);
            }
        }

        [Fact]
        public void FieldAttributesKeepsAFieldParamAndWritesBackTheChanges()
        {
            // The test expects only two of the twelve comma-separated items to change: AREA
            // becomes LENGTH after the Length click, and the tenth item becomes Color.Red's ARGB
            // value once the palette is answered with Red.
            using (FieldAttributes fa = new FieldAttributes("True,False,True,False,True,False,False,gate,AREA,-8355712,True,False"))
            {
                Ui.Answering(() => fa.ShowDialog(),
                    Ui.Dialog<FieldAttributes>(f =>
                    {
                        Ui.Call(f, "AutoFilled_Length_Click");
                        // Called with the button itself as sender and EventArgs.Empty, as a Click
                        // event would call it.
                        Ui.Call(f, "AutoFilled_colorButton1_Click", Ui.Find(f, "AutoFilled_colorButton1"), EventArgs.Empty);
                        Ui.Call(f, "pictureBoxOK_Click");
                    }, null),
                    Ui.Dialog<ColorPaletteDialog>(p => { }, "Red"));
                Assert.Equal(DialogResult.OK, fa.DialogResult);
                Assert.Equal("True,False,True,False,True,False,False,gate,LENGTH," + Color.Red.ToArgb() + ",True,False", fa.FAString);
            }
        }

        [Fact]
        public void GISFormEditsARowOfTheTable()
        {
            DataTable trees = new DataTable("Trees");
            // The listbox property gives Species a pick list, which the grid is expected to offer
            // as a gridpicker combo box.
            trees.Columns.Add("Species", typeof(string)).ExtendedProperties["listbox"] = "Oak,Ash,Beech";
            trees.Columns.Add("Girth", typeof(decimal));
            trees.Columns.Add("Note", typeof(string)).ExtendedProperties["FieldParam"] = "False,False,False,False,False,False,False,,NONE,-8355712,False,False";
            trees.Rows.Add("Oak", 1m, "old");
            using (GISForm form = new GISForm(trees, 0))
            {
                Ui.Answering(() => form.ShowDialog(),
                    Ui.Dialog<GISForm>(f =>
                    {
                        DataGridView grid = (DataGridView)Ui.Find(f, "dataGridGIS");
                        // The grid lists the table's columns as rows with values in column 1, so
                        // (1, 0) is the Species value cell; the click lands 5 pixels inside it.
                        Rectangle species = grid.GetCellDisplayRectangle(1, 0, false);
                        f.dataGridGIS_MouseDown(grid, new MouseEventArgs(MouseButtons.Left, 1, species.X + 5, species.Y + 5, 0));
                        ComboBox list = grid.Controls.OfType<ComboBox>().Single(c => c.Tag is gridpicker);
                        list.SelectedItem = "Ash";
                        type(grid, 1, "2.5");
                        type(grid, 2, "by the gate");
                    }, "button1"));
                Assert.Equal(DialogResult.OK, form.DialogResult);
                // The edits are copied into a change table first and only then written to trees;
                // the update reports success with true.
                form.populate_table_from_changes();
                Assert.True(form.update_original_datatable());
            }
            Assert.Single(trees.Rows);
            // Still one row, now holding the picked species, the decimal parsed from "2.5" and the
            // new note.
            Assert.Equal(new object[] { "Ash", 2.5m, "by the gate" }, trees.Rows[0].ItemArray);
        }

        /// <summary>Types text into the value cell of a property row, as into the grid.</summary>
        static void type(DataGridView grid, int row, string text)
        {
            grid.CurrentCell = grid[1, row];
            // BeginEdit(true) selects the cell's whole text so the new text replaces it; EndEdit
            // commits it to the cell.
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }
    }
}
