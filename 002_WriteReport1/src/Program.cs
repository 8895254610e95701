using System;
using System.Windows.Forms;

namespace  WriteReport1
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Must run before any window is created for visual styles to apply.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // All spreadsheet work happens in the Form1 constructor, before the form is shown.
            Application.Run(new Form1());
        }
    }
}
