using System;
using System.Windows.Forms;

namespace CartoTIFF
{
    
    /// <summary>
    /// Windows Forms start-up; the main form runs on a single-threaded apartment thread.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Mainform());
        }
    }
}
