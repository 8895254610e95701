/*
 * Draws a control as one of two bitmaps, switching to the pressed one while a mouse button is held
 * on it. Mouse down and up set a flag and invalidate, so OnPaint repaints with the matching bitmap
 * stretched over the client area.
 */
using System.Drawing;
using System.Windows.Forms;

namespace GISRecorderMobile
{
    /// <summary>
    /// A button drawn as a picture, showing the pressed picture while the mouse is held on it.
    /// </summary>
    public class ImageButton : Control
    {
        /// <summary>
        /// Both bitmaps are only referenced and never disposed here, so their owner must keep them
        /// alive.
        /// </summary>
        private readonly Bitmap normal;
        private readonly Bitmap pressed;
        private bool down = false;

        public ImageButton(Bitmap normal, Bitmap pressed)
        {
            this.normal = normal;
            this.pressed = pressed;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            down = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            down = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap image = down ? pressed : normal;
            // A null bitmap for the current state draws nothing.
            if (image != null) e.Graphics.DrawImage(image, ClientRectangle);
        }
    }
}
