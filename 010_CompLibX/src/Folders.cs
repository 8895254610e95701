using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CompLibX
{
	/// <summary>
	/// This file contains routines for discovering where particular
	/// folders are on a PC. The folders are understood in term of CSIDLs, real
	/// folder names being in many languages.
	/// </summary>
	public static class Folders
	{
		#region "CSIDL definitions"
		/// <summary>
		/// Folder identifiers passed as nFolder to SHGetSpecialFolderPath.
		/// </summary>
		public const int CSIDL_DESKTOP = 0;
		public const int CSIDL_FAVORITES = 6;
		public const int CSIDL_FONTS = 20;
		public const int CSIDL_PERSONAL = 5;
		public const int CSIDL_PROGRAM_FILES = 38;
		public const int CSIDL_PROGRAMS = 2;
		public const int CSIDL_STARTUP = 7;
		public const int CSIDL_WINDOWS = 36;
		public const int CSIDL_COMMON_PROGRAMS = 23;

		// aka Pro Files[Common] for old 32 bit D programs on 64 bit O/Ses
		public const int CSIDL_PROGRAM_FILESX86 = 0x002A;
		public const int CSIDL_PROGRAM_FILES_COMMON = 0x002B;
		public const int CSIDL_PROGRAM_FILES_COMMONX86 = 0x002C;
		#endregion

		#region "DllImports"
		[DllImport("shell32.dll")]
		private static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner,
														  [Out] StringBuilder lpszPath,
														  int nFolder,
														  bool fCreate);
		#endregion

		#region "Functions you can use"
		// use this for a CSIDL in general
		public static string getPath(int folderCSIDL)
		{
			StringBuilder path = new StringBuilder(255);
			// The result is ignored. On failure the builder stays empty, so an empty string comes
			// back.
			SHGetSpecialFolderPath((System.IntPtr)0,path,folderCSIDL,false);
			return path.ToString();
		}

		// use this for a CSIDL_PROGRAM_FILES rules
		public static string getProgPath()
		{
			// Tries the x86 folder first; if that gives an empty path, it falls back to the plain
			// program files folder.
			string pth = getPath(CSIDL_PROGRAM_FILESX86);
			if (pth != null && pth != "")
				return pth;
			return getPath(CSIDL_PROGRAM_FILES);
		}

		// use this for a CSIDL_PROGRAM_FILES_COMMON rules
		public static string getCommonPath()
		{
			// Same fallback rule, applied to the common files folder.
			string pth = getPath(CSIDL_PROGRAM_FILES_COMMONX86);
			if (pth != null && pth != "")
				return pth;
			return getPath(CSIDL_PROGRAM_FILES_COMMON);
		}
		#endregion

	}

}
