using System;
using System.Drawing;
using System.Windows.Forms;

namespace xmlDbEditor
{
	/// <summary>
	/// A palette of colours that opens with its top left corner at the screen point (x, y). Clicking
	/// a colour closes it with OK and that colour in Color; Cancel (or Escape) keeps Color as it was.
	/// </summary>
	public class ColorPaletteDialog : System.Windows.Forms.Form
	{
		private static readonly string[] palette = {
			"Black", "Maroon", "Olive", "DarkGreen", "Teal", "Navy", "Indigo", "DimGray",
			"DarkRed", "Orange", "DarkKhaki", "Green", "DarkCyan", "Blue", "SlateGray", "Gray",
			"Red", "SandyBrown", "YellowGreen", "SeaGreen", "Aqua", "RoyalBlue", "Purple", "DarkGray",
			"Magenta", "Gold", "Yellow", "Lime", "Turquoise", "DeepSkyBlue", "Plum", "Silver",
			"Pink", "Tan", "LightYellow", "PaleGreen", "PaleTurquoise", "LightBlue", "Lavender", "White" };
		private const int swatch = 18;

		public Color Color = Color.Empty;

		public ColorPaletteDialog(int x, int y)
		{
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Location = new Point(x, y);
			Text = "Colour";
			for (int i = 0; i < palette.Length; i++)
			{
				Button b = new Button();
				b.Name = palette[i];
				b.FlatStyle = FlatStyle.Flat;
				b.BackColor = Color.FromName(palette[i]);
				b.Bounds = new Rectangle(4 + (i % 8) * (swatch + 2), 4 + (i / 8) * (swatch + 2), swatch, swatch);
				b.Click += new EventHandler(swatch_Click);
				Controls.Add(b);
			}
			Button cancel = new Button();
			cancel.Name = "Cancel";
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.Bounds = new Rectangle(4, 4 + 5 * (swatch + 2), 8 * (swatch + 2) - 2, 23);
			Controls.Add(cancel);
			CancelButton = cancel;
			ClientSize = new Size(8 + 8 * (swatch + 2) - 2, cancel.Bottom + 4);
		}

		private void swatch_Click(object sender, EventArgs e)
		{
			Color = ((Button)sender).BackColor;
			DialogResult = DialogResult.OK;
		}
	}
}
