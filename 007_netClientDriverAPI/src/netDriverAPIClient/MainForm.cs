/*
 * Window that passes its status handler to the native initializer and shows reported progress in a
 * progress bar.
 */
using System.Windows.Forms;

namespace netDriverAPIClient
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
            APIWrapper.trimAPI_Init(statusHandler);
        }

        private int statusHandler(int percent, string status)
        {
            // update your progress bar
            if(!progressBar.InvokeRequired)
            {
                // Set only when already on the UI thread; other calls skip the update but still
                // return 1.
                progressBar.Value = percent;
            }

            return 1; // return 1 to continue, 0 to abort
        }
    }
}
