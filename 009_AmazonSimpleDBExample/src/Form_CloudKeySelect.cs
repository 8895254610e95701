/*
 * Lets the user choose, add, edit and delete key records in a dialog. The constructor loads the
 * records from KeyTools, lists their names and preselects the first one whose name matches the
 * global CloudKey. Add, Edit and Delete change only the in-memory keys list and set modified. OK
 * writes the list back only when it was modified, then makes the selected name current. List box
 * items mirror keys in the same order, so a list index is also a keys index.
 */
using System;
using System.Collections.Generic;
using CompLibX;
using System.Windows.Forms;


namespace GISRecorder2
{
    public partial class Form_CloudKeySelect : Form
    {
        public KeyRecord selected = new KeyRecord("", "", "");
        CloudKeyTools KeyTools = new CloudKeyTools();
        List<KeyRecord> keys = new List<KeyRecord>(0);
        /// <summary>
        /// Set by Add, Edit and Delete; while it stays false, OK does not call SaveKeys.
        /// </summary>
        bool modified;

        public Form_CloudKeySelect()
        {
            InitializeComponent();

            // common resources differ in size for large fonts

            if (BI_OK.Height > 76)
            {
                BI_Cancel.image = STORES.BITMAP.GetBitmap("hi_Cancel");
                BI_OK.image = STORES.BITMAP.GetBitmap("hi_OK");
                BI_AddNew.image = STORES.BITMAP.GetBitmap("hi_plus");
                BI_Delete.image = STORES.BITMAP.GetBitmap("hi_delete");
                BI_Edit.image = STORES.BITMAP.GetBitmap("hi_edit");
            }
            else
            {
                BI_Cancel.image = STORES.BITMAP.GetBitmap("lo_Cancel");
                BI_OK.image = STORES.BITMAP.GetBitmap("lo_OK");
                BI_AddNew.image = STORES.BITMAP.GetBitmap("lo_plus");
                BI_Delete.image = STORES.BITMAP.GetBitmap("lo_delete");
                BI_Edit.image = STORES.BITMAP.GetBitmap("lo_edit");
            }
            keys = KeyTools.GetKeys();
            FillKeyList();
            int selectedIndex = -1;
            for (int i = 0; i < keys.Count; i++)
            {
                // The selectedIndex test keeps the first match: with matches at 1 and 3, index 1
                // is selected.
                if((selectedIndex < 0) && keys[i].MatchingName(@global.CloudKey.KeyName))
                {
                    selectedIndex = i;
                }
            }
            if (selectedIndex >= 0)
            {
                listBox_Keys.SelectedIndex = selectedIndex;
            }

        }

        /// <summary>
        /// Rebuilding from keys keeps list and list indices aligned; clearing drops the selection,
        /// which callers set again if needed.
        /// </summary>
        void FillKeyList()
        {
            listBox_Keys.Items.Clear();
            foreach (KeyRecord kr in keys)
            {
                listBox_Keys.Items.Add(kr.KeyName);
            }
        }

        void BI_Cancel_Click(object sender, EventArgs e)
        {
        	DialogResult = DialogResult.Cancel;
        }
        void BI_OK_Click(object sender, EventArgs e)
        {
            if (modified)
            {
                KeyTools.SaveKeys(keys);
            }
            // With no selection the current key stays as it was, yet the dialog still returns OK.
            if (listBox_Keys.SelectedIndex >= 0 && listBox_Keys.SelectedIndex < listBox_Keys.Items.Count)
            {
                KeyTools.SetCurrentKey((string)listBox_Keys.Items[listBox_Keys.SelectedIndex]);
            }
            DialogResult = DialogResult.OK;
        }
        void BI_AddNew_Click(object sender, EventArgs e)
        {
            Form_CloudKey form = new Form_CloudKey(null, keys);
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The new record is appended, so the last list index selects it.
                keys.Add(new KeyRecord(form.KR));
                FillKeyList();
                listBox_Keys.SelectedIndex = listBox_Keys.Items.Count - 1;
                modified = true;
            }
        }
        void BI_Edit_Click(object sender, EventArgs e)
        {
            if (listBox_Keys.SelectedIndex < 0 || listBox_Keys.SelectedIndex >= keys.Count)
            {
                MessageBox.Show("Please select a key for editing");
                return;
            }
            int index = listBox_Keys.SelectedIndex;
            Form_CloudKey form = new Form_CloudKey(keys[listBox_Keys.SelectedIndex], null);
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (index >= 0 && index < keys.Count)
                {
                    // The edited record is removed and re-added at the end, so editing index 0 of
                    // 3 moves it to index 2, which is then selected.
                    keys.RemoveAt(index);
                }
                keys.Add(new KeyRecord(form.KR));

                FillKeyList();
                listBox_Keys.SelectedIndex = listBox_Keys.Items.Count - 1;
                modified = true;
            }
        }
        void BI_Delete_Click(object sender, EventArgs e)
        {
            if (listBox_Keys.SelectedIndex >= 0 && listBox_Keys.SelectedIndex < keys.Count)
            {
                // The list is rebuilt, so no item stays selected after a delete.
                keys.RemoveAt(listBox_Keys.SelectedIndex);
                FillKeyList();
                modified = true;
            }
        }
    }
}
