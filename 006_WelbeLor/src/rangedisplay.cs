/*
 * Shows a form with a satellite picker and redraws the range-time plot of the chosen satellite.
 * The constructor fills the combo box with each plot's PRN in list order and starts on the first
 * plot. A selection change looks the plot up by PRN and invalidates the form, and the Paint
 * handler draws the plot and updates the width and height labels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace WelbeLor
{
    public partial class rangedisplay : Form
    {
        private range_plot rplot=null;
        private int selected_prn = 0;
        private List<range_plot> range_plots = null;

        public rangedisplay(List<range_plot> range_plots)
        {
            this.range_plots = range_plots;

            InitializeComponent();
            
            foreach (range_plot plot in range_plots)
            {
               comboBox_prn.Items.Add(plot.prn.ToString());
            }

            // Index 0 requires a non-empty list. rplot is then taken from the list at that same
            // index, so it matches the first PRN shown.
            comboBox_prn.SelectedIndex = selected_prn;
            rplot = range_plots[comboBox_prn.SelectedIndex];
        }

        private void comboBox_prn_SelectedIndexChanged(object sender, EventArgs e)
        {
            string prnstr = (string)comboBox_prn.SelectedItem;
            selected_prn = GISRecorder2.global.getint(prnstr);
            
            rplot = null;
            // This is a linear search by PRN. If several plots share a PRN, the last one wins; if
            // none matches, rplot stays null and Paint draws nothing.
            foreach (range_plot plot in range_plots)
            {
                if (plot.prn == selected_prn)
                    rplot = plot;
            }

            this.Invalidate();
        }

        private void rangedisplay_Paint(object sender, PaintEventArgs e)
        {
            if (rplot == null)
                return;
            
            rplot.draw_bound(e.Graphics, this.ClientRectangle);
            // calculate_limits runs before either plot_data call, and the trange and prange shown
            // in the labels are read after both series are drawn.
            rplot.calculate_limits();
            rplot.plot_data(e.Graphics, plot_type.observations, this.ClientRectangle, Color.SkyBlue);
            rplot.plot_data(e.Graphics, plot_type.calculation, this.ClientRectangle, Color.Blue);
            label_width.Text = rplot.trange.ToString("F1");
            label_height.Text = rplot.prange.ToString("F1");
        }

    }
}
