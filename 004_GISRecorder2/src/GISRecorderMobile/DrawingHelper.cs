using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace GISRecorderMobile
{
    /// <summary>
    /// Text measuring and alpha blending for the full-screen message boxes.
    /// </summary>
    public static class DrawingHelper
    {
        /// <summary>
        /// The size of text in the given font; a null font measures with the control's own font.
        /// </summary>
        public static Size GetStringRectangle(Control control, string text, Font font)
        {
            using (Graphics g = control.CreateGraphics())
            {
                SizeF size = g.MeasureString(text ?? "", font ?? control.Font);
                return new Size((int)System.Math.Ceiling(size.Width), (int)System.Math.Ceiling(size.Height));
            }
        }

        /// <summary>
        /// Draws the bitmap at (x, y) with a constant alpha of 0 (clear) to 255 (opaque).
        /// </summary>
        public static void DrawAlpha(Graphics g, Bitmap bitmap, byte alpha, int x, int y)
        {
            ColorMatrix matrix = new ColorMatrix();
            matrix.Matrix33 = alpha / 255f;
            using (ImageAttributes attributes = new ImageAttributes())
            {
                attributes.SetColorMatrix(matrix);
                g.DrawImage(bitmap, new Rectangle(x, y, bitmap.Width, bitmap.Height), 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, attributes);
            }
        }
    }
}
