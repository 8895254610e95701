using System;

namespace CompLibX
{
	/// <summary>
	/// Reporting - the providers will check this
	/// InShutdown - allows inhibition of GiveWarning routine while quitting the application (do this for win-win flow)
	/// ExcepStr - depricated, but still here 
	/// </summary>
	public static class SOL_global
	{
		#region "Providers and warning handler read and use these values that the app determines"
		/// <summary>
		/// Plain static fields with no synchronisation; readers see whatever the application last
		/// wrote.
		/// </summary>
		public static bool Reporting = false;	// providers check this
        public static bool InShutdown = false;  // use to block ridiculous warnings while things are being set free
		#endregion

        #region "Legacy"
        public static string ExcepStr = "Exception:";
        #endregion
    }
}
