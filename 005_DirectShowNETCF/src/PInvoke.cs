using System;
using System.Runtime.InteropServices;

namespace DirectShowNETCF
{
	namespace ABC
	{
		/// <summary>
		/// The two Windows CE coredll heap calls CABC makes, LocalAlloc and LocalFree, done with the
		/// framework's own native heap (coredll is not there off the device).
		/// </summary>
		internal class PInvoke
		{
			public const int LMEM_ZEROINIT = 0x40;

			public static IntPtr LocalAlloc(int uFlags, int uBytes)
			{
				IntPtr p = Marshal.AllocHGlobal(uBytes);
				if ((uFlags & LMEM_ZEROINIT) != 0)
					Marshal.Copy(new byte[uBytes], 0, p, uBytes);
				return p;
			}

			public static IntPtr LocalFree(IntPtr hMem)
			{
				Marshal.FreeHGlobal(hMem);
				return IntPtr.Zero;
			}
		}
	}
}
