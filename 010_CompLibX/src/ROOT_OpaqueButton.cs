/*
 * Paints an opaque button over the whole control area. It draws a fill in BackColor (silver when
 * disabled), an optional vertical shade ramp at the top and bottom, a borders hook, the image or
 * icon and the text placed by the inherited layout helpers, and any scroll arrow. Shading is
 * reversed while the button is pushed. RefreshQuick here repaints whenever the control is visible
 * and not disposed, which the inherited Arrow setter and focus handlers call.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

#endregion

namespace CompLibX
{
    [DesignTimeVisible(false)]
	public class ROOT_OpaqueButton : ROOT_Button
	{
		#region Class attributes

		private System.ComponentModel.IContainer components;

		#endregion

		#region Class creator

        /// <summary>
        /// The base constructor runs first and subscribes the shared mouse, paint and resize
        /// handlers. This one sets the 10 by 10 size again.
        /// </summary>
        public ROOT_OpaqueButton()
		{
			InitializeComponent();
		}

		#endregion

        //=====================================================
        // parent init for common things
        // derived classes may have more specific setups
        //=====================================================

        protected override void ParentCommonInit()
        {
            // Replaces the base setup instead of extending it, so Tag reads SOL_OBUTTON and each
            // call adds one Tick subscription.
            Tag = "SOL_OBUTTON";

            clicktimer.Enabled = false;
            if (ClickInterval > 0)
            {
                clicktimer.Interval = ClickInterval;
            }
            clicktimer.Tick += new System.EventHandler(clicktimer_Tick);
        }

        #region Button event handlers

        //=====================================================
        // we need the quick version for swipe sliding
        //=====================================================

        public override void RefreshQuick()
        {
            if (IsDisposed || SOL_global.InShutdown)
            {
                return;
            }
            if (Visible)
            {
                Refresh();
            }
        }

        //=====================================================
        // called on paint
        //=====================================================

        private void DoBackShading(Graphics g)
        {
            // Shading is drawn only on enabled, sculpted buttons, and pushed buttons get the
            // reversed ramp.
            if ((Enabled) && (sculpted))
            {
                if (pushed)
                {
                    ShadeRampRev(g, BackColor, sculptlen, sculptbold);
                }
                else
                {
                    ShadeRamp(g, BackColor, sculptlen, sculptbold);
                }
            }
        }

        //=====================================================
        // called on paint
        //=====================================================

        private void DoSpecificContent(Graphics g, Rectangle r)
        {
            // Any exception while drawing content is swallowed, so a failed image draw also skips
            // the text.
            try
            {
                // Measured once and shared by PiccyRect and drawtext so the image and text stack
                // consistently.
                SizeF textsize = g.MeasureString(displaytext, Font);
                Rectangle pr = new Rectangle();

                //-------------------------------------
                // user-defined button
                //-------------------------------------

                if (buttImage != null)
                {
                    pr = PiccyRect(buttImage.Width, buttImage.Height, textsize);
                    System.Drawing.Imaging.ImageAttributes iatt = new System.Drawing.Imaging.ImageAttributes();
                    if (Enabled)
                    {
                        // Pixels exactly equal to the mask colour are left undrawn, so the fill
                        // shows through.
                        iatt.SetColorKey(clearcolour, clearcolour);
                        g.DrawImage(buttImage, pr, 0, 0, buttImage.Width, buttImage.Height, GraphicsUnit.Pixel, iatt);
                    }
                    else
                    {
                        // When disabled, the work is done on a new bitmap so the stored image is
                        // not altered.
                        Bitmap gbm = new Bitmap(buttImage);
                        Graphics gg = Graphics.FromImage(gbm);
                        int del = 0;
                        // The key for the grey copy is halfway between white and the mask colour's
                        // average. For example, mask (255, 0, 255) averages 170, giving (255 +
                        // 170) / 2 = 212.
                        del = (255 + ((clearcolour.R + clearcolour.G + clearcolour.B) / 3)) / 2;
                        Color grey = Color.FromArgb(del, del, del);
                        Rectangle rr = new Rectangle(0, 0, buttImage.Width, buttImage.Height);
                        gg.DrawImage(buttImage, rr, 0, 0, buttImage.Width, buttImage.Height, GraphicsUnit.Pixel);
                        TRIK_bitmap tr = new TRIK_bitmap(gbm);
                        tr.TurnToGrey();
                        iatt.SetColorKey(grey, grey);
                        g.DrawImage(gbm, pr, 0, 0, buttImage.Width, buttImage.Height, GraphicsUnit.Pixel, iatt);
                        gg.Dispose();
                        gbm.Dispose();

                    }
                }

                if (buttIcon != null)
                {
                    pr = PiccyRect(buttIcon.Width, buttIcon.Height, textsize);
                    // The icon is drawn at the centre of the control.
                    g.DrawIcon(buttIcon, (Width - buttIcon.Width) / 2, (Height - buttIcon.Height) / 2);
                }

                drawtext(g, textsize, false);
            }
            catch
            { }
        }

        /// <summary>
        /// Hook called after shading and before content. It is empty here.
        /// </summary>
        protected virtual void DoBorders(Graphics gbd, Rectangle r)
        {
        }


        protected override void DrawButtonQuick(Graphics g)
        {
            if (IsDisposed || SOL_global.InShutdown)
            {
                return;
            }
            if (Visible)
            {
                // The fill covers the whole area, which the skipped background erase requires.
                Rectangle r = new Rectangle(0, 0, Width, Height);
                Color col = BackColor;
                if (!Enabled)
                {
                    col = Color.Silver;
                }
                Brush brushb = new SolidBrush(col);
                g.FillRectangle(brushb, r);
                brushb.Dispose();

                // Order matters. Placements must run before the content drawing reads the
                // placements, and the arrow is drawn last so it lies on top.
                Placements();
                DoBackShading(g);
                DoBorders(g, r);
                DoSpecificContent(g, r);
                DrawScrollArrow(g);
            }
        }

        //=====================================================
        // shade ramp in a single colour to lower half
        // a little on the flanks so we don't create reverse
        // away from darker colours
        //=====================================================

        private void AddShade(Color Colour, int Y)
        {
            bool found = false;
            // Clearing the two low bits of each channel lets nearly equal shades share a sector.
            // For example, 0x83 and 0x81 both become 0x80.
            Color useColour = Color.FromArgb(Colour.R & 0xfc, Colour.G & 0xfc, Colour.B & 0xfc);

            // The first sector whose UpdateEndY returns true takes the row. Otherwise a new sector
            // starts at Y.
            foreach (ShadeSector ss in shades)
            {
                if (!found)
                {
                    found = ss.UpdateEndY(useColour, Y);
                }
            }
            if (!found)
            {
                shades.Add(new ShadeSector(useColour, Y));
            }
        }

        /// <summary>
        /// Rebuilt by each ShadeRamp call and then filled sector by sector.
        /// </summary>
        List<ShadeSector> shades = new List<ShadeSector>();

        private void ShadeRamp(Graphics g, Color shade_color, int ramplength, bool bold)
        {
            if (Height < 4)
            {
                return;
            }

            // The two bands may not overlap. For example, Height 30 with ramp 20 gives ramp 15.
            if (ramplength + ramplength > Height)
            {
                ramplength = Height / 2;
            }

            int upend = ramplength;
            int flatend = Height - ramplength;
            int end = Height;
            // When not bold, the length passed as the colour step range is doubled. For example,
            // with Height 30, ramp 10 and not bold, rows 0 to 9 use steps 10 down to 1 over 20,
            // rows 20 to 29 use steps 0 up to 9 over 20, and rows 10 to 19 keep the plain fill.
            int boldinc = (bold) ? 1 : 2;

            int colinc = upend;
            shades.Clear();

            for (int y = 0; y < upend; y++)
            {
                AddShade(CommonColor.GetStepToWhite(shade_color, colinc, ramplength * boldinc), y);
                colinc--;
            }
            colinc = 0;

            for (int y = flatend; y < end; y++)
            {
                AddShade(CommonColor.GetStepToHalf(shade_color, colinc, ramplength * boldinc), y);
                colinc++;
            }

            if (shades.Count > 0)
            {
                using (Brush brush = new SolidBrush(shades[0].colour))
                {

                    SolidBrush sbh;
                    foreach (ShadeSector ss in shades)
                    {
                        // One brush is reused, with its colour changed per sector.
                        sbh = (SolidBrush)brush;
                        sbh.Color = ss.colour;
                        g.FillRectangle(brush, 0, ss.ystart, Width, ss.Height);
                    }
                }

            }
        }


        //=====================================================
        // reversed shading, used while the button is pushed
        //=====================================================

        private void ShadeRampRev(Graphics g, Color shade_color, int ramplength, bool bold)
        {
            if (Height < 4)
            {
                return;
            }

            if (ramplength + ramplength > Height)
            {
                ramplength = Height / 2;
            }

            int upend = ramplength;
            int flatend = Height - ramplength;
            int end = Height;
            int boldinc = (bold) ? 1 : 2;
            int colinc = upend;
            // Uses the same bands as ShadeRamp with the two colour functions swapped, drawn row by
            // row with one pen instead of grouped sectors.
            Pen ppx = new Pen(shade_color);

            for (int y = 0; y < upend; y++)
            {
                ppx.Color = CommonColor.GetStepToHalf(shade_color, colinc, ramplength * boldinc);
                colinc--;
                g.DrawLine(ppx, 0,y, Width,y);
            }
            colinc = 0;

            for (int y = flatend; y < end; y++)
            {
                ppx.Color = CommonColor.GetStepToWhite(shade_color, colinc, ramplength * boldinc);
                colinc++;
                g.DrawLine(ppx, 0, y, Width,y);
            }
            ppx.Dispose();
        }


#endregion

		#region Class component designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // ROOT_OpaqueButton
            // 
            this.Size = new System.Drawing.Size(10, 10);
            this.ResumeLayout(false);

        }

		protected override void Dispose( bool disposing )
		{
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

		#endregion

	}
}
