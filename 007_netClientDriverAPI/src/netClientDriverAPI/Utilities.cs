/*
 * Helpers that fill and read WinForms combo boxes, with lists passed as comma-separated strings.
 */
using System;
using System.Windows.Forms;

namespace netClientDriverAPI
{
    public static class Utilities
    {
        public static void ClearCombo(ref ComboBox combo)
        {
            combo.Items.Clear();
            combo.Text = "";
        }

        /// <summary>
        /// Splits on commas without trimming and selects the last item equal to current, or index 0
        /// if none matches. The box is enabled only with two or more items. For example,
        /// "9600,19200" with "19200" selects index 1, and a single item is selected but disabled.
        /// An empty list leaves the box cleared, unselected and disabled.
        /// </summary>
        public static void LoadCombo(String commalist, ref ComboBox combo, String current)
        {
            int sInx = 0;
            ClearCombo(ref combo);

            if (commalist.Length > 0)
            {
                String[] sList;

                sList = commalist.Split(',');
                if (sList != null)
                {
                    int count;
                    foreach (String item in sList)
                    {
                        count = combo.Items.Add(item);
                        if (item == current) { sInx = count; }
                    }
                    combo.SelectedIndex = sInx;
                }
            }

            combo.Enabled = (combo.Items.Count > 1);

            return;
        }

        public static void GetSelection(ComboBox combo, ref String selection)
        {
            selection = "";
            if (combo.SelectedItem != null)
            {
                selection = combo.SelectedItem.ToString();
            }
        }
    }
}
