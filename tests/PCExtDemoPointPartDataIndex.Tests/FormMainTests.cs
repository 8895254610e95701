/*
 * Tests FormMain, a helper that gets its data from files left by a host and obeys the host's
 * window messages. The constructor writes ExtInfo.txt and DataIn.dat beside the assembly and
 * deletes any dataout.dat. Start then creates the form with the given arguments, shows it and
 * calls PrepareDataInitially to fill the list. From there, a test clicks list rows to open the
 * keypad or a message, presses the picture buttons for OK or Cancel, or feeds host messages
 * straight to WndProc. It then checks the list, the dataout.dat file and whether the form was
 * disposed.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Tests.Shared;
using Xunit;

namespace PC_ExtDemoPointPartDataIndex.Tests
{
    public class FormMainTests : IDisposable
    {
        /// <summary>
        /// Every file lives in the assembly's folder, where the form reads and writes them.
        /// </summary>
        static readonly string Dir = Path.GetDirectoryName(typeof(FormMain).Assembly.Location);
        static readonly string DataOut = Path.Combine(Dir, "dataout.dat");
        /// <summary>
        /// The form is kept in a field, so Dispose can close whichever form a test created.
        /// </summary>
        FormMain form;

        public FormMainTests()
        {
            // what the host leaves beside the helper: ExtInfo.txt (22 lines) and DataIn.dat
            File.WriteAllLines(Path.Combine(Dir, "ExtInfo.txt"), new[] { "2026", "12", "13", "10", "30", "0",
                "-3.5", "52.25", "45.6", "1.8", "2026", "12", "13", "10", "29", "0", "2026", "12", "13", "10", "31", "0" });
            WriteDataIn("17");
            // Deleting the output first means a dataout.dat can only come from the current test.
            File.Delete(DataOut);
        }

        public void Dispose()
        {
            // form stays null in a test that never creates one.
            if (form != null) form.Dispose();
        }

        /// <summary>
        /// Rows appear in the list in this order: PointID (row 0) and DataIndex (row 1) are of type
        /// int and open the keypad, while Comment (row 2) is text and gets only a message.
        /// </summary>
        static void WriteDataIn(string pointId)
        {
            var ds = new DataSet("Data");
            DataTable t = ds.Tables.Add("Fields");
            foreach (string c in new[] { "Name", "Value", "Edit Type", "Data Type" }) t.Columns.Add(c);
            t.Rows.Add("PointID", pointId, "int", "Int32");
            t.Rows.Add("DataIndex", "3", "int", "Int32");
            t.Rows.Add("Comment", "tree", "text", "String");
            ds.WriteXml(Path.Combine(Dir, "DataIn.dat"));
        }

        FormMain Start(params string[] args)
        {
            form = new FormMain(args);
            form.Show();
            form.PrepareDataInitially();
            return form;
        }

        ListView List { get { return Ui.Field<ListView>(form, "listView1"); } }

        void ClickRow(int row)
        {
            // The selection is cleared first, so the click handler sees just the one row.
            List.SelectedIndices.Clear();
            List.Items[row].Selected = true;
            Ui.Call(form, "listView1_Click");
        }

        void HostSends(int id, int command)
        {
            // The message uses the id registered as mymessmaster, with wParam carrying the target
            // helper's id and lParam carrying the command; it is given to WndProc directly rather
            // than posted.
            var m = Message.Create(form.Handle, form.mymessmaster, (IntPtr)id, (IntPtr)command);
            Ui.Call(form, "WndProc", m);
        }

        [Fact]
        public void StartsWithTheHostsIdOrTheDefault()
        {
            // A numeric first argument becomes the id; a missing or non-numeric one gives 998.
            Assert.Equal(5, Ui.Field<int>(new FormMain(new[] { "5" }), "myID"));
            Assert.Equal(998, Ui.Field<int>(new FormMain(new string[0]), "myID"));
            form = new FormMain(new[] { "five" });
            Assert.Equal(998, Ui.Field<int>(form, "myID"));
            // the two messages are registered under their own ids
            Assert.True(form.mymessmaster > 0 && form.mymessslave > 0 && form.mymessmaster != form.mymessslave);
        }

        [Fact]
        public void LoadsTheHostsFilesAndShowsExtInfo()
        {
            Start("5");
            // Row 0 shows the field name and its value from DataIn.dat.
            Assert.Equal(new[] { "PointID", "17" }, new[] { List.Items[0].Text, List.Items[0].SubItems[1].Text });
            Assert.Equal(3, List.Items.Count);
            string shown = null;
            Ui.Answering(() => Ui.Call(form, "Infobutton_Click"),
                Ui.Dialog<FormExtInfo>(f => shown = Ui.Find(f, "textBoxInfo").Text, "OK"));
            Assert.Contains("Latitude: 52.25", shown);
            Assert.Contains("PDOP: 1.8", shown);
            Assert.Contains("Called: 2026-12-13 10:30:00", shown);
        }

        [Fact]
        public void EditsPointIdOnTheKeypadAndOkWritesDataOut()
        {
            Start("5");
            // The keypad opens with the current value 17; Clear, then 4 and 2, make 42, which OK
            // puts back in the list.
            Ui.Answering(() => ClickRow(0), Ui.Dialog<FormEnterNumber>(f =>
            {
                Assert.Equal("17", Ui.Find(f, "textBox_WhichVal").Text);
                ((Button)Ui.Find(f, "BN_Clear")).PerformClick();
                ((Button)Ui.Find(f, "BN_4")).PerformClick();
                ((Button)Ui.Find(f, "BN_2")).PerformClick();
                Ui.Call(f, "BN_OK_Click");
            }, null));
            Assert.Equal("42", List.Items[0].SubItems[1].Text);

            // a cancelled keypad changes nothing
            Ui.Answering(() => ClickRow(1), Ui.Dialog<FormEnterNumber>(f =>
            {
                ((Button)Ui.Find(f, "BN_9")).PerformClick();
                Ui.Call(f, "BN_Cancel_Click");
            }, null));
            // Row 1 keeps its value 3 after Cancel, even though 9 was pressed.
            Assert.Equal("3", List.Items[1].SubItems[1].Text);

            string message = null;
            Ui.Answering(() => ClickRow(2), Ui.Message("OK", m => message = m));
            Assert.Equal("Not editable in this example", message);

            // OK writes the list to dataout.dat, with the edited value in row 0, column 1, and
            // then closes the form.
            Ui.Call(form, "pictureBoxOK_Click");
            var ds = new DataSet();
            ds.ReadXml(DataOut);
            Assert.Equal("42", ds.Tables[0].Rows[0][1]);
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void CancelClosesWithoutWriting()
        {
            Start("5");
            Ui.Call(form, "pictureBoxCancel_Click");
            Assert.True(form.IsDisposed);
            Assert.False(File.Exists(DataOut));
        }

        [Fact]
        public void FollowsTheHostsCommandsForItsOwnIdOnly()
        {
            Start("5");
            // DataIn.dat now holds 99, so a reload can be told apart from the 17 already shown.
            WriteDataIn("99");
            HostSends(6, 101);   // another helper's id: ignored
            Assert.Equal("17", List.Items[0].SubItems[1].Text);
            HostSends(5, 101);   // Display: shows and reloads
            Assert.Equal("99", List.Items[0].SubItems[1].Text);
            HostSends(5, 104);   // SaveDataNow: the helper stays open
            Assert.False(form.IsDisposed);
            HostSends(5, 102);   // Terminate
            Assert.True(form.IsDisposed);
        }
    }
}
