/*
 * Static colour arithmetic that works on the R, G and B channels separately with integer maths.
 * Lighten and Darken scale each channel by a percentage and clamp it. The GetStepTo methods return
 * one point on a linear ramp, which lets callers build a gradient by looping position from 0 to
 * steps. Every result is made with the three-argument Color.FromArgb, so it is fully opaque
 * whatever the input alpha was.
 */
using System.Drawing;

namespace CompLibX
{
	internal static class CommonColor
	{
		/// <summary>
		/// Adds percent of each channel to itself and caps the result at 255, so black stays black.
		/// For example, (200,100,0) at 50 becomes (255,150,0).
		/// </summary>
		internal static Color Lighten(Color cc, int percent)
		{
			int r = cc.R + ((cc.R * percent) / 100);
			if (r > 255)
				r = 255;

			int g = cc.G + ((cc.G * percent) / 100);
			if (g > 255)
				g = 255;

			int b = cc.B + ((cc.B * percent) / 100);
			if (b > 255)
				b = 255;

			return Color.FromArgb(r, g, b);
		}


		/// <summary>
		/// Subtracts percent of each channel and floors the result at 0. For example, 200 at 30
		/// percent gives 200 - 60 = 140.
		/// </summary>
		internal static Color Darken(Color cc, int percent)
		{
			int r = cc.R - ((cc.R * percent) / 100);
			if (r < 0)
				r = 0;

			int g = cc.G - ((cc.G * percent) / 100);
			if (g < 0)
				g = 0;

			int b = cc.B - ((cc.B * percent) / 100);
			if (b < 0)
				b = 0;

			return Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// Moves each channel toward 255 by position/steps of the remaining gap. For example, 55 at
		/// position 2 of 4 gives 55 + (200*2)/4 = 155. A steps value of zero throws
		/// DivideByZeroException.
		/// </summary>
		internal static Color GetStepToWhite(Color c, int position, int steps)
		{
			int r = c.R;
			int g = c.G;
			int b = c.B;

			int dr = ((255 - r) * position) / steps;
			int dg = ((255 - g) * position) / steps;
			int db = ((255 - b) * position) / steps;

			return Color.FromArgb(r + dr, g + dg, b + db);
		}

		internal static Color GetStepToBlack(Color c, int position, int steps)
		{
			int r = c.R;
			int g = c.G;
			int b = c.B;

			int dr = ((r) * position) / steps;
			int dg = ((g) * position) / steps;
			int db = ((b) * position) / steps;

			return Color.FromArgb(r - dr, g - dg, b - db);
		}

		/// <summary>
		/// The target for each channel is half its starting value. At position equal to steps, 201
		/// ends at 201 - 101 = 100.
		/// </summary>
		internal static Color GetStepToHalf(Color c, int position, int steps)
		{
			int r = c.R;
			int g = c.G;
			int b = c.B;

			int dr = ((r - c.R / 2) * position) / steps;
			int dg = ((g - c.G / 2) * position) / steps;
			int db = ((b - c.B / 2) * position) / steps;

			return Color.FromArgb(r - dr, g - dg, b - db);
		}

	}
}
