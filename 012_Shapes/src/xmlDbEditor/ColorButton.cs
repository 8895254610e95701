using System;
using System.Drawing;
using System.Windows.Forms;

namespace xmlDbEditor
{
	/// <summary>
	/// A button that shows a colour, CenterColor, as a swatch in its middle.
	/// </summary>
	public class ColorButton : System.Windows.Forms.Button
	{
		private Color centerColor;

		public Color CenterColor
		{
			get { return centerColor; }
			set
			{
				centerColor = value;
				Invalidate();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = ClientRectangle;
			r.Inflate(-6, -5);
			using (SolidBrush b = new SolidBrush(centerColor))
				e.Graphics.FillRectangle(b, r);
			e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, r);
		}
	}
}
