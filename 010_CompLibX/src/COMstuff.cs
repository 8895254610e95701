/*
 * Exposes the kernel32 LoadLibrary, FreeLibrary and GetProcAddress calls so a caller can load a
 * native module, look up an export by its ANSI name and release the module afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace CompLibX
{
	public static class COMstuff
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		public static extern IntPtr LoadLibrary(string lpLibFileName);

		[DllImport("kernel32.dll", SetLastError = true)]
		public static extern bool FreeLibrary(IntPtr hModule);

		[DllImport("kernel32.dll", CharSet=CharSet.Ansi, ExactSpelling = true)]
		public static extern IntPtr GetProcAddress(IntPtr hModule, string procName);
	}
}
