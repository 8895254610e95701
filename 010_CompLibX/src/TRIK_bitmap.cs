using System.Drawing;

namespace CompLibX
{
    /// <summary>
    /// Greys a bitmap in place, for the image of a disabled button: each pixel becomes the grey
    /// halfway between white and its own brightness, v = (255 + (R + G + B) / 3) / 2, so a pixel
    /// of the button's mask colour becomes the grey the caller then keys out.
    /// </summary>
    internal class TRIK_bitmap
    {
        readonly Bitmap bitmap;

        public TRIK_bitmap(Bitmap bm)
        {
            bitmap = bm;
        }

        public void TurnToGrey()
        {
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    int v = (255 + ((c.R + c.G + c.B) / 3)) / 2;
                    bitmap.SetPixel(x, y, Color.FromArgb(c.A, v, v, v));
                }
            }
        }
    }
}
