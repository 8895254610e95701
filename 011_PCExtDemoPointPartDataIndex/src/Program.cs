using System;
using System.Windows.Forms;

namespace PC_ExtDemoPointPartDataIndex
{
    static class Program
    {
        /// <summary>
        /// The host starts this program with its helper id in args[0].
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new FormMain(args));
        }
    }
}
