/*
 * Renders a string into an unmanaged one-byte-per-pixel image by placing CLetter glyph rows side
 * by side. Each text change frees and rebuilds the buffer, getText exposes the pointer, and
 * Dispose releases it.
 */
using System;
using System.Runtime.InteropServices;

namespace DirectShowNETCF
{
	namespace ABC
	{
		public class CABC : IDisposable
		{
			private IntPtr pText = IntPtr.Zero;
			private String text_;
			private int width_;

			public CABC()
			{
			}

			public CABC(String text)
			{
				text_ = text;
				buildPtr();
			}

			public void Dispose()
			{
				// Resetting the pointer to zero after freeing makes a second Dispose call
				// harmless.
				if (pText != IntPtr.Zero)
				{
					PInvoke.LocalFree(pText);
					pText = IntPtr.Zero;
				}
			}

			public IntPtr getText()
			{
				return pText;
			}

			public String Text
			{
				get { return text_; }
				set
				{
					// Unchanged text skips the free and reallocation.
					if (text_ != value)
					{
						text_ = value;
						buildPtr();
					}
				}
			}

			public int Width
			{
				get { return width_; }
			}

			public int Height
			{
				get { return CLetter.getHeight(); }
			}

			private void buildPtr()
			{
				if (pText != IntPtr.Zero)
					PInvoke.LocalFree(pText);

				width_ = 0;
				for (int i = 0; i < text_.Length; ++i)
					width_ += CLetter.getLetterWidth(text_[i]);

				// LMEM_ZEROINIT, so the buffer starts zeroed. The size is one byte per
				// pixel, total glyph width times the shared letter height.
				pText = PInvoke.LocalAlloc(PInvoke.LMEM_ZEROINIT, width_ * Height);

				// oft advances linearly through the buffer, with every letter adding its width in
				// bytes to each pixel row, so rows come out width_ bytes long.
				int oft = 0;
				for (int cnty = 0; cnty < Height; ++cnty)
				{
					for (int cntc = 0; cntc < text_.Length; ++cntc)
					{
						byte[] letter = CLetter.getLetterPtr(text_[cntc]);

						if (letter != null)
						{
							IntPtr ptr = new IntPtr(pText.ToInt64() + oft);
							// Row cnty of a glyph starts at its width times cnty, so row 2 of a
							// 5-wide letter starts at byte 10.
							Marshal.Copy(letter, CLetter.getLetterWidth(text_[cntc]) * cnty, ptr, CLetter.getLetterWidth(text_[cntc]));
							oft += CLetter.getLetterWidth(text_[cntc]);
						}
					}
				}
			}
		}
	}
}
