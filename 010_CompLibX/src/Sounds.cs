/*
 * Plays a WAV file through winmm PlaySound. The call is synchronous because SND_ASYNC is not set.
 * PlaySound's return value is ignored and any exception is swallowed. The path has no drive, so it
 * resolves against the current drive. SoundFlags uses the winmm flag values.
 */
using System;
using System.Runtime.InteropServices;

namespace CompLibX
{
	class Sounds
	{
		[DllImport("winmm.dll", SetLastError = true)]
		private static extern bool PlaySound(string szSound, IntPtr hModule, int flags);

		public static void BeepNoise()
		{
			try
			{
				// set to something you may be OK with
				string p = @"\Windows\Default.wav";
				PlaySound(p, IntPtr.Zero, (int)SoundFlags.SND_FILENAME);
			}
			catch
			{
			}
		}

		public enum SoundFlags : int
		{
			SND_SYNC = 0x0000,
			SND_ASYNC = 0x0001,
			SND_NODEFAULT = 0x0002,
			SND_MEMORY = 0x0004,
			SND_LOOP = 0x0008,
			SND_NOSTOP = 0x0010,
			SND_NOWAIT = 0x00002000,
			SND_ALIAS = 0x00010000,
			SND_ALIAS_ID = 0x00110000,
			SND_FILENAME = 0x00020000,
			SND_RESOURCE = 0x00040004
		}

	}
}
