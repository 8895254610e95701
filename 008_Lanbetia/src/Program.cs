using System;
using System.Windows.Forms;

namespace Lanbetia
{
	/// <summary>
	/// Main entry point for the application.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Exceptions from the form are swallowed below, so the program always exits without any
		/// message.
		/// </summary>
		[MTAThread]
		static void Main()
		{
			try
			{
				// Run returns once the form closes. The constructor calls Close before Run starts,
				// so nothing stays on screen.
				Application.Run(new Form1());
				//if the form has not closed, just forget it
			}
			catch
			{
				//never mind
			}
			Application.Exit();
		}
	}
}
