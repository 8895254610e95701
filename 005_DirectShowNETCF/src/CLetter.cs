using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Runtime.InteropServices;

namespace DirectShowNETCF
{
	namespace ABC
	{
		/// <summary>
		/// The bitmap font CABC draws with: every glyph has the same height and its own width, and
		/// is one byte a pixel (0 background, 255 ink), stored row by row. The glyphs are drawn once
		/// from a system sans-serif font through GDI+ and kept. A control character has no glyph:
		/// width 0 and no data.
		/// </summary>
		public class CLetter
		{
			private static Font font = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Regular, GraphicsUnit.Pixel);
			private static Dictionary<char, byte[]> letters = new Dictionary<char, byte[]>();
			private static Dictionary<char, int> widths = new Dictionary<char, int>();

			public static int getHeight()
			{
				return font.Height;
			}

			public static int getLetterWidth(char c)
			{
				int w;
				if (!widths.TryGetValue(c, out w))
				{
					w = 0;
					if (!char.IsControl(c))
					{
						using (Bitmap bm = new Bitmap(1, 1))
						using (Graphics g = Graphics.FromImage(bm))
						using (StringFormat sf = typographic())
							w = (int)Math.Ceiling(g.MeasureString(c.ToString(), font, PointF.Empty, sf).Width);
					}
					widths[c] = w;
				}
				return w;
			}

			public static byte[] getLetterPtr(char c)
			{
				byte[] letter;
				if (!letters.TryGetValue(c, out letter))
				{
					letter = draw(c);
					letters[c] = letter;
				}
				return letter;
			}

			/// <summary>Draws the glyph in white on black and keeps one byte a pixel.</summary>
			private static byte[] draw(char c)
			{
				int w = getLetterWidth(c);
				int h = getHeight();
				if (w == 0)
					return null;
				byte[] letter = new byte[w * h];
				using (Bitmap bm = new Bitmap(w, h, PixelFormat.Format32bppArgb))
				{
					using (Graphics g = Graphics.FromImage(bm))
					using (StringFormat sf = typographic())
					{
						g.Clear(Color.Black);
						g.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
						g.DrawString(c.ToString(), font, Brushes.White, 0, 0, sf);
					}
					BitmapData bd = bm.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
					int[] row = new int[w];
					for (int y = 0; y < h; y++)
					{
						Marshal.Copy(new IntPtr(bd.Scan0.ToInt64() + (long)y * bd.Stride), row, 0, w);
						for (int x = 0; x < w; x++)
							letter[y * w + x] = (byte)((row[x] >> 8) & 0xff);   // the green channel: white ink is 255
					}
					bm.UnlockBits(bd);
				}
				return letter;
			}

			private static StringFormat typographic()
			{
				StringFormat sf = (StringFormat)StringFormat.GenericTypographic.Clone();
				sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				return sf;
			}
		}
	}
}
