/*
 * Names the current thread and runs Form1 as the application's main window, returning when that
 * form closes.
 */
using System;
using System.Windows.Forms;
using System.Threading;
namespace netClientDriverAPI
{
	/// <summary>
	/// Summary description for Program.
	/// </summary>
	static class Program
    {
		[MTAThread]
        static void Main()
		{
			Thread.CurrentThread.Name = "Main UI Thread";
            Application.Run(new Form1());    
		}
	}
}
