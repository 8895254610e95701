using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace CompLibX.Tests
{
    public class ImageButtonTests
    {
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
    }
}
