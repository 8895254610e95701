using System;
using System.Drawing;

namespace CompLibX
{
	/// <summary>
	/// one of these - strung out in a list help make
	/// the efficient buttons smooth looking
	/// </summary>
	public class ShadeSector
	{
		/// <summary>
		/// A run of rows in one colour, with yend inclusive.
		/// </summary>
		public int ystart;
		public int yend;
		public Color colour = Color.White;

		public ShadeSector(Color Colour, int Y)
		{
			ystart = Y;
			yend = Y;
			colour = Colour;
		}

		/// <summary>
		/// Extends the run only for an equal colour. Color.Equals also compares the known-colour
		/// name, so a named colour and the same ARGB value do not match.
		/// </summary>
		public bool UpdateEndY(Color Colour, int Y)
		{
			// true if it is a match
			if (colour.Equals(Colour))
			{
				yend = Y;
				return true;
			}
			return false;
		}

		public int Height
		{
			get
			{
				// yend is inclusive, so rows 3 to 7 give 5, and a new sector gives 1.
				return 1 + (yend - ystart);
			}
		}
	}
}
