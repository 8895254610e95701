/*
 * Shows a window that lists the given strings one per row, built from either an array or a List.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace CartoTIFF
{
    public partial class view_keys : Form
    {
        public view_keys(string leafname, string[] items)
        {
            InitializeComponent();

            // Appends the leaf name to the caption set in the designer.
            this.Text += leafname;
            foreach (string i in items)
            {
                listBox_keys.Items.Add(i);
            }
        }
        public view_keys(string leafname, System.Collections.Generic.List<string> items)
        {
            InitializeComponent();

            this.Text += leafname;
            foreach (string i in items)
            {
                listBox_keys.Items.Add(i);
            }
        }
    }
}
