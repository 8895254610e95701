namespace netClientDriverAPI
{
	/// <summary>
	/// Provide user interface to display errors.
	/// </summary>
	public class ReportErrors
	{
		/// <summary>
		/// If the library has recorded no errors, nothing is shown, so the caption alone never
		/// appears.
		/// </summary>
		public static void Show(string caption)
		{
			string errors=string.Empty;
			// get a copy of the driverapi errors
			DRVAPI.GetErrors(ref errors);
			if(errors.Length>0)
			{
				// show the user...
				System.Windows.Forms.MessageBox.Show(errors, caption);
			}
		}
	}
}
