/*
 * Checks how SOL_O_RectButton paints by rendering a button into a bitmap and reading pixels:
 * Centre samples a button filled by a solid red image, enabled or disabled, and IconButton renders
 * a left-aligned icon button so shots with and without text can be compared.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CompLibX.Tests
{
    public class ImageButtonTests
    {
        /// <summary>
        /// The form is shown before DrawToBitmap, and the pixel read is (32, 20), the middle of the
        /// 64 x 40 button.
        /// </summary>
        static Color Centre(bool enabled)
        {
            var red = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
            using (var form = new Form())
            {
                var button = new SOL_O_RectButton { Size = new Size(64, 40), image = red, Enabled = enabled };
                form.Controls.Add(button);
                form.Show();
                var shot = new Bitmap(64, 40);
                button.DrawToBitmap(shot, new Rectangle(0, 0, 64, 40));
                return shot.GetPixel(32, 20);
            }
        }

        [Fact]
        public void ADisabledButtonGreysItsImage()
        {
            Color on = Centre(true), off = Centre(false);
            Assert.Equal(Color.Red.ToArgb(), on.ToArgb());
            // red (255,0,0) greys to (255 + 85) / 2 = 170 on each channel
            Assert.Equal(Color.FromArgb(170, 170, 170).ToArgb(), off.ToArgb());
        }

        static Bitmap IconButton(string text)
        {
            using (var form = new Form())
            {
                var button = new SOL_O_RectButton { Size = new Size(200, 40), icon = SystemIcons.Information, Text = text,
                                                    ContentAlign = HorizontalAlignment.Left };
                form.Controls.Add(button);
                form.Show();
                var shot = new Bitmap(200, 40);
                button.DrawToBitmap(shot, new Rectangle(0, 0, 200, 40));
                return shot;
            }
        }

        [Fact]
        public void AnIconButtonDrawsItsText()
        {
            // Enumerable.Range(30, 50) covers columns 30 to 79; one differing pixel in any row of
            // them is enough.
            Bitmap with = IconButton("Go"), without = IconButton("");
            // the text goes right of the margin and icon width, left of the centred icon
            Assert.Contains(Enumerable.Range(30, 50), x => Enumerable.Range(0, 40).Any(y => with.GetPixel(x, y) != without.GetPixel(x, y)));
        }
    }
}
