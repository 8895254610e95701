/*
 * Opaque button with bevelled corners. The outline and focus polygons are worked out from the
 * current size in the constructor and again on every resize. The small corner patches are built
 * lazily on the first paint after a reset. DoBorders first paints the parent's background over the
 * bounding rectangle and the corner patches, so the square corners outside the bevel blend into
 * the parent. It then draws the outline in ColourForBorder and, when focused, the inner focus
 * polygon in cutout.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CompLibX
{
	/// <summary>
	///The Opaque Round button is similar to the normal opaque button, however, it has rounded corners. 
	///As a result it also seemed neater to arrange this longer version of the button along a long way,
	///ends shaped with arcs that are complementary.
	///</summary>

	[DesignTimeVisible(true)]
	public class SOL_O_RoundRectButton : ROOT_OpaqueButton
	{
		#region "Variables"
		/// <summary>
		/// Sixteen corner points plus a repeat of the first, which closes the shape back at the
		/// start.
		/// </summary>
		protected Point[] borderpoly = new Point[17];
		protected Point[] focuspoly = new Point[17];
		protected Point[] cornerpolyTL = new Point[6];
		protected Point[] cornerpolyTR = new Point[6];
		protected Point[] cornerpolyBL = new Point[6];
		protected Point[] cornerpolyBR = new Point[6];
		/// <summary>
		/// Tells MakeCornerPolys the corner patches match the current size. ResizeProcessing clears
		/// it.
		/// </summary>
		bool cornersdone = false;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region "constructors and destructors"
		public SOL_O_RoundRectButton()
			: base()
		{
			InitializeComponent();
			// These run at the 8x8 size set by InitializeComponent. ResizeProcessing rebuilds them
			// once the real size is known.
			MakeOutlinePoly();
			MakeFocusPoly();

			ParentCommonInit();
		}

		#endregion

		#region "Polygon definitions - Mirrors the round rect controls style"
		/// <summary>
		/// Each corner takes four points: two on the edges, ninset pixels from the corner, and two
		/// diagonal points three pixels in from those. This gives a chamfer that is roughly
		/// rounded.
		/// </summary>
		protected void MakeOutlinePoly()
		{
			Point[] p;
			int ninset = 7;	// pixels for x and y edge insets

			int maxx = Width - 1;
			int maxy = Height - 1;

			// Short buttons shrink the inset. A Height of 12 gives ninset 4, so the first diagonal
			// point sits at y = 1.
			if (Height < 15)
				ninset = Height / 3;

			// top left
			p = borderpoly;
			p[0].X = 0; p[0].Y = ninset;
			p[1].X = 1; p[1].Y = ninset - 3;
			p[2].X = ninset - 3; p[2].Y = 1;
			p[3].X = ninset; p[3].Y = 0;

			// top right
			p[4].X = maxx - ninset; p[4].Y = 0;
			p[5].X = maxx - ninset + 3; p[5].Y = 1;
			p[6].X = maxx - 1; p[6].Y = ninset - 3;
			p[7].X = maxx; p[7].Y = ninset;

			// bottom right
			p[8].X = maxx; p[8].Y = maxy - ninset;
			p[9].X = maxx - 1; p[9].Y = maxy - ninset + 3;
			p[10].X = maxx - ninset + 3; p[10].Y = maxy - 1;
			p[11].X = maxx - ninset; p[11].Y = maxy;

			// bottom left
			p[12].X = ninset; p[12].Y = maxy;
			p[13].X = ninset - 3; p[13].Y = maxy - 1;
			p[14].X = 1; p[14].Y = maxy - ninset + 3;
			p[15].X = 0; p[15].Y = maxy - ninset;

			// finish off
			p[16].X = 0; p[16].Y = ninset;
		}

		/// <summary>
		/// Builds four six-point zigzags that hug each corner of edgerect. The right and bottom
		/// coordinates come from edgerect, while the left and top ones are fixed.
		/// </summary>
		protected void MakeCornerPolys(Rectangle edgerect)
		{
			// Cached, because the patches depend only on size, and DoBorders calls this method on
			// every paint.
			if (cornersdone)
				return;

			// top left
			Point[] p = cornerpolyTL;
			p[0].X = 4; p[0].Y = 1;
			p[1].X = 0; p[1].Y = 1;
			p[2].X = 0; p[2].Y = 2;
			p[3].X = 3; p[3].Y = 2;
			p[4].X = 2; p[4].Y = 3;
			p[5].X = 0; p[5].Y = 3;

			// top right
			p = cornerpolyTR;
			p[0].X = edgerect.Right - 4; p[0].Y = 1;
			p[1].X = edgerect.Right; p[1].Y = 1;
			p[2].X = edgerect.Right; p[2].Y = 2;
			p[3].X = edgerect.Right - 3; p[3].Y = 2;
			p[4].X = edgerect.Right - 2; p[4].Y = 3;
			p[5].X = edgerect.Right; p[5].Y = 3;

			// bottom left
			p = cornerpolyBL;
			p[0].X = 4; p[0].Y = edgerect.Bottom - 1;
			p[1].X = 0; p[1].Y = edgerect.Bottom - 1;
			p[2].X = 0; p[2].Y = edgerect.Bottom - 2;
			p[3].X = 3; p[3].Y = edgerect.Bottom - 2;
			p[4].X = 2; p[4].Y = edgerect.Bottom - 3;
			p[5].X = 0; p[5].Y = edgerect.Bottom - 3;

			// bottom right
			p = cornerpolyBR;
			p[0].X = edgerect.Right - 4; p[0].Y = edgerect.Bottom - 1;
			p[1].X = edgerect.Right; p[1].Y = edgerect.Bottom - 1;
			p[2].X = edgerect.Right; p[2].Y = edgerect.Bottom - 2;
			p[3].X = edgerect.Right - 3; p[3].Y = edgerect.Bottom - 2;
			p[4].X = edgerect.Right - 2; p[4].Y = edgerect.Bottom - 3;
			p[5].X = edgerect.Right; p[5].Y = edgerect.Bottom - 3;

			cornersdone = true;
		}

		/// <summary>
		/// Same shape as the outline, moved one pixel inward on every side so it sits just inside
		/// the border.
		/// </summary>
		protected void MakeFocusPoly()
		{
			Point[] p;
			int ninset = 7;	// pixels for x and y edge insets

			int maxx = Width - 1;
			int maxy = Height - 1;

			if (Height < 15)
				ninset = Height / 3;

			// top left
			p = focuspoly;
			p[0].X = 1; p[0].Y = ninset;
			p[1].X = 2; p[1].Y = ninset - 3;
			p[2].X = ninset - 3; p[2].Y = 2;
			p[3].X = ninset; p[3].Y = 1;

			// top right
			p[4].X = maxx - ninset; p[4].Y = 1;
			p[5].X = maxx - ninset + 3; p[5].Y = 2;
			p[6].X = maxx - 2; p[6].Y = ninset - 3;
			p[7].X = maxx - 1; p[7].Y = ninset;

			// bottom right
			p[8].X = maxx - 1; p[8].Y = maxy - ninset;
			p[9].X = maxx - 2; p[9].Y = maxy - ninset + 3;
			p[10].X = maxx - ninset + 3; p[10].Y = maxy - 2;
			p[11].X = maxx - ninset; p[11].Y = maxy - 1;

			// bottom left
			p[12].X = ninset; p[12].Y = maxy - 1;
			p[13].X = ninset - 3; p[13].Y = maxy - 2;
			p[14].X = 2; p[14].Y = maxy - ninset + 3;
			p[15].X = 1; p[15].Y = maxy - ninset;

			// finish off
			p[16].X = 1; p[16].Y = ninset;
		}
		#endregion

		/// <summary>
		/// Hook for subclasses to change the outline colour. By default it uses ForeColor.
		/// </summary>
		protected virtual Color ColourForBorder()
		{
			return ForeColor;
		}

		#region "Drawing border"
		/// <summary>
		/// Parent must be non-null when painting, because its BackColor is read here.
		/// </summary>
		protected override void DoBorders(Graphics gbd, Rectangle r)
		{
			Rectangle r1 = new Rectangle(r.X, r.Y, r.Width - 1, r.Height - 1);
			MakeCornerPolys(r1);

			// One pen is reused and recoloured for the background, the outline and the focus, then
			// disposed once at the end.
			Pen pgp = new Pen(Parent.BackColor);
			gbd.DrawRectangle(pgp, r1);		// this sets out default edgings, colour to Parent's background (not exactly it doesn't work well otherwise!)
			gbd.DrawPolygon(pgp, cornerpolyTL);
			gbd.DrawPolygon(pgp, cornerpolyTR);
			gbd.DrawPolygon(pgp, cornerpolyBL);
			gbd.DrawPolygon(pgp, cornerpolyBR);

			// The outline is drawn after the background patches so that it stays on top.
			pgp.Color = ColourForBorder();
			gbd.DrawPolygon(pgp, borderpoly);

			pgp.Color = cutout;	// for focus rects and whatnot

			if (showfocus && Focused)
				gbd.DrawPolygon(pgp, focuspoly);

			pgp.Dispose();
		}
		#endregion

		/// <summary>
		/// Any exception from the resize work is swallowed and a beep is played instead.
		/// </summary>
		protected override void ResizeProcessing(object sender, EventArgs e)
		{
			try
			{
				base.ResizeProcessing(sender, e);
				MakeOutlinePoly();
				MakeFocusPoly();
				// Forces the corner patches to be rebuilt at the new size on the next paint.
				cornersdone = false;
			}
			catch
			{
				Sounds.BeepNoise();
			}
		}

		#region "Component Designer generated code"
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SOL_O_RoundRectButton
			// 
			this.Size = new System.Drawing.Size(8, 8);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
