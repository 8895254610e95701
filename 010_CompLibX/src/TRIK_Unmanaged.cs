/*
 * P/Invoke declarations for alpha blending and window control, plus two helpers that act on the
 * top-level window of class HHTaskBar. The return values of FindWindow, EnableWindow and
 * ShowWindow are not checked, so a missing window has no visible effect.
 */
using System;
using System.Runtime.InteropServices;

namespace CompLibX
{
	/// <summary>
	/// Native calls for alpha blending, window handling and the task bar.
	/// </summary>
	internal static class TRIK_Unmanaged
	{
		#region "Variables etc"
		/// <summary>
		/// Sequential layout keeps these four bytes in the order the native BLENDFUNCTION structure
		/// expects. Reordering the fields would change what AlphaBlend reads.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct BlendFunction
		{
			internal byte BlendOp;
			internal byte BlendFlags;
			internal byte SourceConstantAlpha;
			internal byte AlphaFormat;
		}
		/// <summary>
		/// These values match the ShowWindow command codes.
		/// </summary>
		private const int SW_HIDE = 0;
		private const int SW_SHOWNORMAL = 1;
		private const int SW_SHOWMINIMIZED = 2;
		private const int SW_SHOWMAXIMIZED = 3;
		private const int SW_SHOWNOACTIVATE = 4;
		private const int SW_SHOW = 5;
		private const int SW_MINIMIZE = 6;
		private const int SW_SHOWMINNOACTIVE = 7;
		private const int SW_SHOWNA = 8;
		private const int SW_RESTORE = 9;
		private const int SW_SHOWDEFAULT = 10;
		private const int SW_FORCEMINIMIZE = 11;
		#endregion

		#region "DLLimports"
		/// <summary>
		/// Binds to the GdiAlphaBlend export of gdi32 and passes the blend structure by value.
		/// </summary>
		[DllImport("gdi32.dll", EntryPoint = "GdiAlphaBlend")]
		internal static extern int AlphaBlend(IntPtr hdcDest, int xDest, int yDest,
			int cxDest, int cyDest, IntPtr hdcSrc, int xSrc, int ySrc, int cxSrc,
			int cySrc, BlendFunction blendFunction);

		[DllImport("user32.dll")]
		internal static extern IntPtr FindWindow(string className, string windowName);

		[DllImport("user32.dll")]
		internal static extern bool ShowWindow(IntPtr hWnd, int cmdShow);

		[DllImport("user32.dll")]
		internal static extern bool EnableWindow(IntPtr hWnd, bool enabled);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetCapture();

		[DllImport("user32.dll")]
		internal static extern IntPtr SetCapture(IntPtr hWnd);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern IntPtr MoveWindow(IntPtr hwnd, int x, int y, int w, int l, int repaint);

		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		internal static extern uint RegisterWindowMessage(string lpString);
		#endregion

		#region "Code"
		internal static void EnableTaskBar(bool enable)
		{
			IntPtr myHWnd = FindWindow("HHTaskBar", string.Empty);
			EnableWindow(myHWnd, enable);
		}

		/// <summary>
		/// The window is disabled before it is hidden and enabled before it is shown, so it never
		/// takes input while it is hidden.
		/// </summary>
		internal static void HideTaskbar(bool hideit)
		{
			IntPtr myHWnd = FindWindow("HHTaskBar", string.Empty);

			if (hideit)
			{
				EnableWindow(myHWnd, false);
				ShowWindow(myHWnd, SW_HIDE);
			}
			else
			{
				EnableWindow(myHWnd, true);
				ShowWindow(myHWnd, SW_SHOWNORMAL);
			}
		}
		#endregion
	}
}
