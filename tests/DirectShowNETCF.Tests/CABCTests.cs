/*
 * Checks that CABC builds one byte-per-pixel image from a word by placing each letter's glyph
 * bitmap side by side, so the width is the sum of the letter widths and the height is the shared
 * letter height.
 */
using System.Linq;
using System.Runtime.InteropServices;
using DirectShowNETCF.ABC;
using Xunit;

namespace DirectShowNETCF.Tests
{
    public class CABCTests
    {
        [Fact]
        public void RendersAWordAsItsGlyphRowsSideBySide()
        {
            using (CABC caption = new CABC("GPS"))
            {
                int h = CLetter.getHeight();
                int[] w = "GPS".Select(CLetter.getLetterWidth).ToArray();
                Assert.Equal(w.Sum(), caption.Width);
                Assert.Equal(h, caption.Height);
                byte[] buffer = new byte[caption.Width * h];
                // getText hands back an unmanaged pointer, so the pixels are copied into a managed
                // array before comparing.
                Marshal.Copy(caption.getText(), buffer, 0, buffer.Length);
                // Row y of the image is row y of every glyph in turn; x0 is the running column
                // offset, reset per row, so letters 5, 6 and 5 wide would start at columns 0, 5
                // and 11.
                for (int y = 0, x0 = 0; y < h; y++, x0 = 0)
                    for (int c = 0; c < 3; x0 += w[c], c++)
                    {
                        byte[] glyph = CLetter.getLetterPtr("GPS"[c]);
                        for (int x = 0; x < w[c]; x++)
                            Assert.Equal(glyph[y * w[c] + x], buffer[y * caption.Width + x0 + x]);
                    }
                // Without this, all-zero glyphs and an all-zero buffer would pass the loop above.
                Assert.Contains(buffer, b => b != 0);
            }
        }
    }
}
