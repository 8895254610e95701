/*
 * Opaque button that draws plain one-pixel edges over the painting done by ROOT_OpaqueButton. Each
 * edge pair is switched on separately by Edges_Horiz and Edges_Vert. The dark and light colours
 * swap sides depending on pushed, which makes the button look raised or sunken.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CompLibX
{
	/// <summary>
	/// Opaque controls take colours from their parent.
	/// This button class support the standard button that will be settled on for most tools.
	/// It provides the shadowing style used
	/// </summary>

	[DesignTimeVisible(true)]
	public class SOL_O_RectButton : ROOT_OpaqueButton
	{
		#region "Variables"
		private System.ComponentModel.IContainer components = null;
		protected bool edges_horiz = false;
		protected bool edges_vert = false;
		#endregion

		#region "Cleanup"
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region "constructors and destructors"
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SOL_O_RectButton
			// 
			this.Size = new System.Drawing.Size(8, 8);
			this.ResumeLayout(false);

		}

		public SOL_O_RectButton()
			: base()
		{
			InitializeComponent();
			ParentCommonInit();
		}

		/// <summary>
		/// The setter repaints straight away, so a change shows without waiting for another
		/// invalidation.
		/// </summary>
		public virtual bool Edges_Horiz
		{
			get
			{
				return edges_horiz;
			}
			set
			{
				edges_horiz = value;
				Refresh();
			}
		}

		public virtual bool Edges_Vert
		{
			get
			{
				return edges_vert;
			}
			set
			{
				edges_vert = value;
				Refresh();
			}
		}
		#endregion

		#region "Drawing border"
		/// <summary>
		/// Draws along the control's own Width and Height rather than r. When the button is up, dim
		/// gray goes on the bottom and right and light gray on the top and left, which looks
		/// raised. When pushed, the colours swap, which looks sunken.
		/// </summary>
		protected override void DoBorders(Graphics gbd, Rectangle r)
		{
			Pen edge = new Pen(System.Drawing.Color.DimGray);
			Pen edge2 = new Pen(System.Drawing.Color.LightGray);

			if (pushed)
			{
				if (edges_horiz)
				{
					gbd.DrawLine(edge, 0, 0, Width - 1, 0);
					gbd.DrawLine(edge2, Width - 1, Height - 1, 0, Height - 1);
				}
				if (edges_vert)
				{
					gbd.DrawLine(edge, 0, Height - 1, 0, 0);
					gbd.DrawLine(edge2, Width - 1, 0, Width - 1, Height - 1);
				}
			}
			else
			{
				if (edges_horiz)
				{
					gbd.DrawLine(edge, Width - 1, Height - 1, 0, Height - 1);
					gbd.DrawLine(edge2, 0, 0, Width - 1, 0);
				}
				if (edges_vert)
				{
					gbd.DrawLine(edge, Width - 1, 0, Width - 1, Height - 1);
					gbd.DrawLine(edge2, 0, Height - 1, 0, 0);
				}
			}
			// The focus rectangle is inset by one pixel so it sits inside the edge lines.
			if (showfocus && Focused)
			{
				gbd.DrawRectangle(edge, 1, 1, Width - 3, Height - 3);
			}
			// Both pens are created again on every paint, so they are released here.
			edge2.Dispose();
			edge.Dispose();
		}
		#endregion
	}
}
