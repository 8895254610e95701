using System;

namespace netClientDriverAPI
{
	/// <summary>
	/// Provide user interface to display errors.
	/// </summary>
	public class ReportException
	{
		public static void Show(Exception e)
		{
			Show(e, "Error: DriverAPI_U.DLL");
		}
		/// <summary>
		/// Shows the full exception text, including the stack trace, from e.ToString().
		/// </summary>
		public static void Show(Exception e, string caption)
		{
			// show the exception
			System.Windows.Forms.MessageBox.Show(e.ToString(), caption);
		}
	}
}
