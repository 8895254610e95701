/*
 * Implements a base button control that keeps a pushed and latched state, lays out an optional
 * image and text by alignment, draws optional arrow triangles, and turns mouse and Enter key input
 * into Click events. A left press sets pushed and starts clicktimer. The timer tick or the release
 * clears pushed unless the button is latched, and OnMouseUp decides whether Click is raised from
 * whether the timer fired and a ContextMenu exists. Painting goes from OnPaint to DrawButton to
 * DrawButtonQuick, which is empty here, so derived classes do the drawing and use Placements,
 * drawtext, PiccyRect and DrawScrollArrow as helpers. Clicks, double clicks and key presses are
 * withheld when the parent's Tag is SOL_MAINPANEL.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

#endregion

namespace CompLibX
{
    [DesignTimeVisible(false)]
	public class ROOT_Button : Control
	{

	#region Class attributes

		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Stored by ButtonFunction. SetImageAndFunction hides the button when this is below 1 and
        /// there is no image.
        /// </summary>
        protected int buttonfunc;
		protected object butt_tag;

		protected Image buttImage;
		protected Icon buttIcon;

        /// <summary>
        /// True while drawn pressed. It is set on a left mouse down and cleared on mouse up or on
        /// the timer tick unless latched. The Pushed setter forces it to true while latched.
        /// </summary>
        protected bool pushed;
        /// <summary>
        /// Shading settings read by derived drawing code. sculptlen is the ramp length in pixels
        /// and is capped at half the height when the ramp is drawn.
        /// </summary>
        protected bool sculpted;
        protected bool sculptbold;
        protected int sculptlen;

		protected bool needsupdate;
		protected bool showfocus;
		/// <summary>
		/// Set on every mouse down. When the last press was the right button, OnMouseUp raises no
		/// Click.
		/// </summary>
		protected bool lastwasrightbutton;

        /// <summary>
        /// A latched button stays pushed. Only Latch and LatchNoRefresh change this.
        /// </summary>
        protected bool latched;
        protected bool textcentre;

        protected SOL_arrowpos arrowpos;

        /// <summary>
        /// Set in OnMouseDown and consumed in OnMouseUp, so a release with no preceding press on
        /// this control does nothing.
        /// </summary>
        private bool haddown;

        /// <summary>
        /// When true, mouse down leaves clicktimer off, so the press is never treated as a hold and
        /// the release counts as a click.
        /// </summary>
        protected bool clicksuppress;

        /// <summary>
        /// Reset on each left press and set when clicktimer fires. OnMouseUp reads it to tell a
        /// hold from a quick tap.
        /// </summary>
        private bool servicedPCtaphold;

        protected Color cutout = Color.FromArgb(0x04,0x04,0x04);

        /// <summary>
        /// Stays -1 until assigned.
        /// </summary>
        protected int buttonID = -1;

        /// <summary>
        /// Started on mouse down. Its tick marks a press held for ClickInterval milliseconds.
        /// </summary>
        protected Timer clicktimer = new Timer();

        /// <summary>
        /// Colour keyed out as transparent when the image is drawn. imageMaskColor stores it with
        /// full alpha.
        /// </summary>
        protected Color clearcolour;

        protected bool respondgroupchange = true;

        protected System.Windows.Forms.HorizontalAlignment contentalign = HorizontalAlignment.Center;

        protected byte contentmargin = 3;

        /// <summary>
        /// The part of Text that is shown, without anything from the #*~ marker on. It is measured
        /// and drawn in place of Text.
        /// </summary>
        protected string displaytext = "";

        /// <summary>
        /// Recomputed by Placements before drawing. These defaults match centred content that has
        /// both an image and text.
        /// </summary>
        protected textplace text_placement = textplace.centrebottom;
        protected imageplace image_placement = imageplace.centretop;

        /// <summary>
        /// In milliseconds, 200 by default.
        /// </summary>
        private int clickinterval = 200;

		#endregion

		#region Class creator

        /// <summary>
        /// InitializeComponent subscribes the Paint, MouseDown, Resize and MouseUp handlers and
        /// sets a 10 by 10 size.
        /// </summary>
        public ROOT_Button()
		{
			InitializeComponent();
		}

		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
                components.Dispose();
			}
			base.Dispose( disposing );
        }

        /// <summary>
        /// Where drawtext puts the text. none means no text is drawn.
        /// </summary>
        protected enum textplace
        {
            left = 0,
            centre,
            centrebottom,
            right,
            none
        }

        /// <summary>
        /// Where PiccyRect puts the image. none falls back to a 2 by 2 rectangle at the origin.
        /// </summary>
        protected enum imageplace
        {
            left = 0,
            centre,
            centretop,
            right,
            none
        }

        //=====================================================
        // parent init for common things
        // derived classes may have more specific setups
        //=====================================================

        protected virtual void ParentCommonInit()
        {
            // Marks the control with a string in Tag. This class also reads the parent's Tag as
            // such a marker.
            Tag = "SOL_BUTTON";

            clicktimer.Enabled = false;
            // Timer.Interval rejects values below 1, so a non-positive ClickInterval leaves the
            // existing interval in place.
            if (ClickInterval > 0)
            {
                clicktimer.Interval = ClickInterval;
            }
            // Call this once per instance. Each call adds another Tick subscription, and
            // clicktimer_Tick would then run more than once per tick.
            clicktimer.Tick += new EventHandler(clicktimer_Tick);
        }

		#region Class properties

        //-------------------------------------------------------
        // you should always override this if your derived
        // class does not follow the standard Top panel pattern
        //-------------------------------------------------------

        public virtual bool SkipAutoTranslate
        {
            get
            {
                return false;
            }
        }

        //---------------------------------------------------------
        // times how long mousedown to mouseup must be to count
        // as a click - common to shape and image buttons
        //---------------------------------------------------------

        public int ClickInterval
        {
            get
            {
                return clickinterval;
            }
            set
            {
                // The value is kept even when it is 0 or negative, but only positive values reach
                // the timer. ParentCommonInit also copies it into the timer.
                clickinterval = value;
                if (value > 0)
                {
                    clicktimer.Interval = value;
                }
            }
        }

        public bool ClickSuppress
        {
            set
            {
                // Write-only. It takes effect at the next mouse down.
                clicksuppress = value;
            }
        }

        //=================================================================
        // Here we use a PIML structure property outlet for a tab
        //=================================================================

		public object butTag
		{
			get
			{
				return butt_tag;
			}
			set
			{
				butt_tag = value;
			}
		}

        //=============================================================
        // anything from the tag marker (#*~) on is kept in Text
        // but is not displayed
        //=============================================================

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                if(value==null)
                {
                    // Null is stored as an empty string in both the base text and the shown text.
                    base.Text = "";
                    displaytext = "";
                    return;
                }
                base.Text = value;
                // For example, "Save#*~7" shows "Save". The text is cut only when the marker is
                // found after the first character. If the marker is at index 0 or absent, the
                // whole value is shown.
                int cut = value.IndexOf("#*~");
                if (cut > 0)
                {
                    displaytext = value.Substring(0, cut);
                }
                else
                {
                    displaytext = value;
                }
            }
        }

        //=================================================================
        // this will be the way to instruct button common actions
        //=================================================================

        public int ButtonFunction
        {
            get
            {
                return buttonfunc;
            }
            set
            {
                buttonfunc = value;
            }
        }

        //=================================================================
        // we use button ID for server-level response updates
        //=================================================================

        public int ButtonID
        {
            get
            {
                return buttonID;
            }
            set
            {
                buttonID = value;
            }
        }

        //=================================================================
        // set up for vertical scroll up/down arrows
        //=================================================================

        public SOL_arrowpos Arrow
        {
            get
            {
                return arrowpos;
            }
            set
            {
                // The values are compared before assigning, so an unchanged value causes no
                // redraw.
                bool refreshit = (value != arrowpos);
                arrowpos = value;
                if (refreshit)
                {
                    // RefreshQuick is empty in this class, so only derived overrides redraw here.
                    RefreshQuick();
                }
            }
        }

        //=================================================================
        // whether gaining or losing focus redraws the button
        //=================================================================

        public bool ShowFocus
        {
            get
            {
                return showfocus;
            }
            set
            {
                showfocus = value;
            }

        }

        //=================================================================
        // some buttons on main nav are just for site navigation
        // and do not respond to group change sols
        //=================================================================

        public bool RespondGroupChange
        {
            get
            {
                return respondgroupchange;
            }
            set
            {
                respondgroupchange = value;
            }

        }

        //=================================================================
        // This is the mask colour for showing clear on paste
        //=================================================================

        public Color imageMaskColor
        {
            get
            {
                return clearcolour;
            }
            set
            {
                // The colour is rebuilt from R, G and B alone, so the stored colour is fully
                // opaque whatever alpha was passed.
                clearcolour = Color.FromArgb(value.R, value.G, value.B);
            }
        }

        //=================================================================
        // we need to update the image when enable changes *** DETAIL
        //=================================================================

        new public bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            // The property hides Control.Enabled with new. The redraw happens only when it is set
            // through a ROOT_Button-typed reference. Setting it through a Control reference skips
            // Refresh.
            set
            {
                base.Enabled = value;
                Refresh();
            }
        }

        //=================================================================
        // if we wish to draw this as pushed...
        //=================================================================

        public bool Pushed
        {
            get
            {
                return pushed;
            }
            set
            {
                // A latched button cannot be unpushed. Any value sets pushed to true while
                // latched.
                if (!latched)
                {
                    pushed = value;
                }
                else
                {
                    pushed = true;
                }
                // Redraws even when the value is unchanged.
                Refresh();
            }
        }

        //=================================================================
        // here we display a sculpted (2 colour) edging
        //=================================================================

        public bool Sculpted
        {
            get
            {
                return sculpted;
            }
            set
            {
                sculpted = value;
                Refresh();
            }
        }

        public bool SculptBold
        {
            get
            {
                return sculptbold;
            }
            set
            {
                sculptbold = value;
                Refresh();
            }
        }

        public int SculptLength
        {
            get
            {
                return sculptlen;
            }
            set
            {
                sculptlen = value;
                Refresh();
            }
        }

        //=================================================================
        // if it has an image or icon
        //=================================================================

        public Image image
        {
            get
            {
                return buttImage;
            }
            set
            {
                // Setting the image does not redraw. When both an image and an icon exist,
                // drawtext takes the image's width.
                buttImage = value;
            }
        }

        public Icon icon
        {
            get
            {
                return buttIcon;
            }
            set
            {
                buttIcon = value;
            }
        }

        //=================================================================
        // How we align text and image
        //=================================================================

        public HorizontalAlignment ContentAlign
        {
            get
            {
                return contentalign;
            }
            set
            {
                contentalign = value;
                Refresh();
            }
        }

        //=================================================================
        // margins for alignment
        //=================================================================

        public byte ContentMargin
        {
            get
            {
                return contentmargin;
            }
            set
            {
                // No redraw happens here. The new margin is used at the next paint.
                contentmargin = value;
            }
        }

        //=================================================================
        // only when it's a textbutton
        //=================================================================

        public bool TextCentre
        {
            get
            {
                return textcentre;
            }
            set
            {
                // Read by drawtext only when the image is at the left or right.
                textcentre = value;
            }
        }

        //=================================================================
        // on models, we may require more updates ***
        //=================================================================

        internal bool NeedsUpdate
        {
            get
            {
                return needsupdate;
            }
            set
            {
                needsupdate = value;
            }
        }

        //=================================================================
        // RO - for knowing if it's latched
        //=================================================================

        public bool Latched
        {
            get
            {
                return latched;
            }
        }

    #endregion

	#region Button event handlers

        //=====================================================
        // tab visual params
        //=====================================================

        public virtual void SetBaseVisualParams(bool sculpt, bool bold, int sculptlength, int opacity)
        {
            // Sets all three shading fields, then redraws once instead of once per property.
            sculpted = sculpt;
            sculptbold = bold;
            sculptlen = sculptlength;
            Refresh();
        }

        //=====================================================
        // common assignment procs
        //=====================================================

        public void SetImageAndFunction(Bitmap piccy, int function)
        {
            try
            {
                image = piccy;
                ButtonFunction = function;
                // Hides the button when it has neither an image nor a function of 1 or more. For
                // example, a null image with function 0 hides it, while a null image with function
                // 2, or any image, shows it.
                if (piccy == null && function < 1)
                {
                    Visible = false;
                    Hide();
                }
                else
                {
                    Visible = true;
                    Show();
                }
            }
            catch { }
            Refresh();
        }

        //=====================================================
        // on swipes, etc, suppress some draws
        //=====================================================

        public virtual void RefreshQuick()
        {

        }

        //=====================================================
        // for tab button pairs, one latched, and one other
        // non-latched. latch must only be set immediately
        // before refresh()
        //=====================================================

		public void Latch(bool latch)
		{
			// pushed follows latched, so releasing the latch also draws the button up.
			latched = latch;
            pushed = latched;
            Refresh();
		}

        //=====================================================
        // for when we latch while still in a loop, so no
        // refresh possible
        //=====================================================

        public void LatchNoRefresh(bool latch)
		{
            latched = latch;
            // No redraw happens here. The caller must call Refresh after the loop for the change
            // to show.
            pushed = latched;
        }

        //=====================================================
        // decide where text and image go from the alignment
        //=====================================================

        protected virtual void Placements()
        {
            // Both inputs are read at call time. Call this after changing the image, icon, Text or
            // ContentAlign and before calling drawtext or PiccyRect.
            bool hasimage = (image != null || icon != null);
            bool hashtext = (displaytext.Length > 0);

            // Text goes on the side opposite the image. With no image, the text takes the
            // alignment's own side. For example, Left with an image puts the image left and the
            // text right, while Left without an image puts the text left.
            switch (contentalign)
            {
                case HorizontalAlignment.Left:
                    if (hasimage)
                    {
                        image_placement = imageplace.left;
                        text_placement = (hashtext) ? textplace.right : textplace.none;
                    }
                    else
                    {
                        image_placement = imageplace.none;
                        text_placement = (hashtext) ? textplace.left : textplace.none;
                    }
                    break;

                case HorizontalAlignment.Right:
                    if (hasimage)
                    {
                        image_placement = imageplace.right;
                        text_placement = (hashtext) ? textplace.left : textplace.none;
                    }
                    else
                    {
                        image_placement = imageplace.none;
                        text_placement = (hashtext) ? textplace.right : textplace.none;
                    }
                    break;

                case HorizontalAlignment.Center:
                default:
                    // When centred with both, the image goes above and the text below. An image
                    // alone sits in the middle, and no text is drawn.
                    if (hasimage)
                    {
                        if (hashtext)
                        {
                            text_placement = textplace.centrebottom;
                            image_placement = imageplace.centretop;
                        }
                        else
                        {
                            text_placement = textplace.none;
                            image_placement = imageplace.centre;
                        }
                    }
                    else
                    {
                        image_placement = imageplace.none;
                        text_placement = (hashtext) ? textplace.centre : textplace.none;
                    }
                    break;
            }

        }

        protected virtual void drawtext(Graphics g, SizeF textsize, bool clearbutton)
        {
            // There is nothing to draw when Placements chose none or the shown text is empty.
            if ((text_placement == textplace.none) || (displaytext.Length < 1))
            {
                return;
            }

            float x = 1, y = 1;
            float w = 2, h = 2;

            // The width left after a margin on each side. Text wider than this is clipped to it.
            float inwidth = Width-contentmargin-contentmargin;
            // The image width takes precedence over the icon width when both exist. It is 0 when
            // neither exists.
            int iw = (buttImage != null) ? buttImage.Width : ((buttIcon != null) ? buttIcon.Width : 0);

            w = textsize.Width;
            if (w > inwidth)
            {
                w = inwidth;
            }
            h = textsize.Height;

            switch (image_placement)
            {
                case imageplace.left:
                    // For example, with Width 100, margin 3 and an image 20 wide, x = 26 and w =
                    // 100 - 3 - 26 = 71.
                    x = contentmargin + contentmargin + iw;
                    y = (Height - h)/2;
                    w = Width - contentmargin - x;
                    if (textcentre)
                    {
                        // Centres the text across the whole button if it fits inside a band that
                        // leaves an image width clear on both sides. With the numbers above, wex =
                        // 54, so 50-pixel text is drawn at x = 25 with w = 50, while 60-pixel text
                        // stays at x = 26.
                        float wex = Width - contentmargin - contentmargin - iw - iw;
                        if (wex >= textsize.Width)
                        {
                            x = (Width - textsize.Width) / 2;
                            w = textsize.Width;
                        }
                    }
                    break;

                case imageplace.right:
                    x = contentmargin;
                    y = (Height - h)/2;
                    // The text starts at the left margin and ends a margin before the image, which
                    // sits a margin from the right edge.
                    w = Width - contentmargin - contentmargin - contentmargin - iw;
                    if (textcentre)
                    {
                        float wex = Width - contentmargin - contentmargin - iw - iw;
                        if (wex >= textsize.Width)
                        {
                            x = (Width - textsize.Width) / 2;
                            w = textsize.Width;
                        }
                    }
                    break;

                case imageplace.centretop:
                    // The taller of the image and the icon sets the space above the text.
                    int iheight = 0;
                    if (buttImage != null)
                    {
                        iheight = buttImage.Height;
                    }
                    if (buttIcon != null)
                    {
                        if (buttIcon.Height > iheight)
                            iheight = buttIcon.Height;
                    }
                    x = (Width - w) / 2;
                    int theight = iheight + (int)(Math.Round(textsize.Height));
                    // The spare height left once image and text are stacked. Small values put the
                    // text 0 to 2 pixels up from the bottom, and larger ones split the spare space
                    // around the pair.
                    int extra = Height - theight;
                    if (extra < 1)
                    {
                        y = (int)((Height - Math.Round(textsize.Height)));
                    }
                    else
                    {
                        switch (extra)
                        {
                            case 1:
                                y = (int)((Height - Math.Round(textsize.Height)));
                                break;
                            case 2:
                                y = (int)((Height - 1 - Math.Round(textsize.Height)));
                                break;
                            case 3:
                                y = (int)((Height - 1 - Math.Round(textsize.Height)));
                                break;
                            case 4:
                                y = (int)((Height - 2 - Math.Round(textsize.Height)));
                                break;
                            case 5:
                                y = (int)((Height - 2 - Math.Round(textsize.Height)));
                                break;
                            default:
                                int half = extra / 2;
                                int odd = extra % 2;
                                // For example, with Height 60, an image 32 high and text 14 high,
                                // extra = 14. PiccyRect puts the image at y = 7, the text goes at
                                // y = 39, and 7 pixels are left below. With extra 15, one pixel
                                // goes between the image and the text.
                                y = half + iheight + odd;
                                break;
                        }
                    }
                    break;

                default:
                    // With the placements this class chooses, this branch is reached when there is
                    // no image. A centred image comes with no text, which already returned above.
                    switch (text_placement)
                    {
                        case textplace.left:
                            x = contentmargin;
                            y = (Height - h) / 2;
                            break;

                        case textplace.right:
                            x = Width - w - contentmargin;
                            y = (Height - h) / 2;
                            break;

                        case textplace.centrebottom:
                            x = (Width - w) / 2;
                            y = Height - h - contentmargin;
                            break;

                        default:
                            x = (Width - w) / 2;
                            y = (Height - h) / 2;
                            break;
                    }
                    break;
            }

            Brush textbrush = null;
            RectangleF textrect = new RectangleF(x, y, w, h);

            // Disabled text is grey unless the caller draws a clear button, in which case
            // ForeColor is kept.
            if ((!clearbutton)&&(!Enabled))
            {
                textbrush = new SolidBrush(Color.Gray);
            }
            else
            {
                textbrush = new SolidBrush(this.ForeColor);
                
            }
            g.DrawString(displaytext, Font, textbrush, textrect);

            textbrush.Dispose();

        }

        /// <summary>
        /// Returns where an image of pw by ph goes. For centretop it uses the same spare-height
        /// rule as drawtext so the image and text stack. Callers pass it the same textsize they
        /// give drawtext.
        /// </summary>
        protected Rectangle PiccyRect(int pw, int ph, SizeF textsize)
        {
            switch (image_placement)
            {
                case imageplace.left:
                    return new Rectangle(contentmargin, (Height - ph) / 2, pw, ph);

                case imageplace.right:
                    return new Rectangle (Width - pw - contentmargin, (Height - ph) / 2, pw, ph);

                case imageplace.centre:
                    return new Rectangle((Width - pw) / 2, (Height - ph) / 2, pw, ph);

                case imageplace.centretop:
                    // With spare height up to 1, the image goes at the top edge. With 2 or 3 it
                    // goes one pixel down, with 4 or 5 two pixels down, and otherwise half the
                    // spare height down.
                    int theight = (int)(ph + textsize.Height);
                    int extra = Height - theight;
                    if (extra < 1)
                    {
                        return new Rectangle((Width - pw) / 2, 0 , pw, ph);
                    }
                    else
                    {
                        switch(extra)
                        {
                            case 1: 
                                return new Rectangle((Width - pw) / 2, 1 , pw, ph);
                            case 2:
                                return new Rectangle((Width - pw) / 2, 1 , pw, ph);
                            case 3:
                                return new Rectangle((Width - pw) / 2, 1 , pw, ph);
                            case 4:
                                return new Rectangle((Width - pw) / 2, 2 , pw, ph);
                            case 5:
                                return new Rectangle((Width - pw) / 2, 2 , pw, ph);
                            default:
                                int half = extra / 2;
                                int odd = extra % 2;
                                return new Rectangle((Width - pw) / 2, half, pw, ph);
                        }
                   }
                
                default: return new Rectangle(0, 0, 2, 2);
            }

        }

        private void DrawOneArrow(Graphics g, SOL_arrowpos atype, ref Pen pen1, ref Pen pen2, ref Brush brush)
        {
            // All arrow sizes scale with height. For example, Height 40 gives 4, 8, 12 and 16.
            int h5 = Height / 10;
            int h10 = h5 + h5;
            int h15 = h5 + h10;
            int h20 = h10 + h10;

            int ya = h5;
            int yb = h10;
            int yc = h15;

            int xa = 0;
            int xb = 0;

            // Three distinct corners, with the first repeated to close the triangle. The tip is at
            // (xa, yb) and the base edge is at xb, running from ya to yc.
            Point[] p = new Point[4];

            switch (atype)
            {
                case SOL_arrowpos.undo:
                    xa = h5;
                    xb = h20;
                    break;

                case SOL_arrowpos.redo:
                    xa = Width - h5;
                    xb = Width - h20;
                    break;

                // With Height 40, left has its tip at x = 4 and its base at x = 8, spanning y = 4
                // to 12, so it points left, and right mirrors it from the right edge. xleft sits
                // at the right edge pointing left, and xright sits at the left edge pointing
                // right.
                case SOL_arrowpos.left:
                    xa = h5;
                    xb = h10;
                    break;

                case SOL_arrowpos.right:
                    xa = Width - h5;
                    xb = Width - h10;
                    break;

                case SOL_arrowpos.xleft:
                    xa = Width - h10;
                    xb = Width - h5;
                    break;

                case SOL_arrowpos.xright:
                    xa = h10;
                    xb = h5;
                    break;
            }

            p[0].X = xa;
            p[0].Y = yb;

            p[1].X = xb;
            p[1].Y = ya;

            p[2].X = xb;
            p[2].Y = yc;

            p[3].X = xa;
            p[3].Y = yb;

            // Draws the wide outline first, then a narrower white outline inside it, then the
            // fill, giving a two-tone edge.
            g.DrawPolygon(pen1, p);
            g.DrawPolygon(pen2, p);
            g.FillPolygon(brush, p);

        }

        protected virtual void DrawScrollArrow(Graphics g)
        {
            if (arrowpos == SOL_arrowpos.none)
            {
                return;
            }
            Brush brush;
            Pen pen3;
            Pen pen4;

            // Arrows are drawn only when both sides exceed 19 pixels.
            if (Height > 19 && Width > 19)
            {
                switch (arrowpos)
                {
                    case SOL_arrowpos.undo:
                    case SOL_arrowpos.redo:
                        pen3 = new Pen(Color.PaleGreen, 3);
                        pen4 = new Pen(Color.White, 2);
                        brush = new SolidBrush(Color.DarkGreen);
                        DrawOneArrow(g, arrowpos, ref pen3, ref pen4, ref brush);
                        break;

                    // undoredo draws an undo arrow at the left and a redo arrow at the right in
                    // the same colours.
                    case SOL_arrowpos.undoredo:
                        pen3 = new Pen(Color.PaleGreen, 3);
                        pen4 = new Pen(Color.White, 2);
                        brush = new SolidBrush(Color.DarkGreen);
                        DrawOneArrow(g, SOL_arrowpos.undo, ref pen3, ref pen4, ref brush);
                        DrawOneArrow(g, SOL_arrowpos.redo, ref pen3, ref pen4, ref brush);
                        break;

                    default:
                        pen3 = new Pen(Color.LightGray, 3);
                        pen4 = new Pen(Color.White, 2);
                        brush = new SolidBrush(Color.Black);
                        DrawOneArrow(g, arrowpos, ref pen3, ref pen4, ref brush);
                        break;
                }

                // The pens and brush are created per call, so they are released here.
                brush.Dispose();
                pen4.Dispose();
                pen3.Dispose();
            }
        }

        protected virtual void DrawButtonQuick(Graphics g)
        {
        }

        protected virtual void DrawButton(object sender, PaintEventArgs pe)
        {
            DrawButtonQuick(pe.Graphics);
        }

        protected virtual void ResizeProcessing(object sender, EventArgs e)
        {

        }

		protected override void OnPaint(PaintEventArgs pe)
		{
            // Painting is skipped once the control is disposed or while SOL_global reports
            // shutdown.
            if (IsDisposed || SOL_global.InShutdown)
            {
                return;
            }
            DrawButton(this, pe);
		}

        /// <summary>
        /// base.OnPaintBackground is not called, so no background is erased. The button's drawing
        /// must fill its whole area itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (!IsDisposed)
            {
                if (!SOL_global.InShutdown)
                {
                }
            }
        }

		private void ROOT_Button_Paint(object sender, PaintEventArgs e)
		{
            if (IsDisposed || SOL_global.InShutdown)
            {
                return;
            }
            DrawButton(sender, e);
		}


		private void ROOT_Button_Resize(object sender, EventArgs e)
		{
            if (IsDisposed || SOL_global.InShutdown)
            {
                return;
            }
            ResizeProcessing(sender, e);
		}

		private void ROOT_Button_MouseDown(object sender, MouseEventArgs e)
		{
			// Reached through base.OnMouseDown, which OnMouseDown calls only for the left button.
			lastwasrightbutton = (e.Button == MouseButtons.Right);
            // A new press starts a new hold measurement.
            servicedPCtaphold = false;

            if (Enabled)
            {
                // The timer restarts from each press. With clicksuppress set it stays off, and the
                // press cannot count as a hold.
                clicktimer.Enabled = (!clicksuppress);
                pushed = true;
                Refresh();
            }

        }

		private void ROOT_Button_MouseUp(object sender, MouseEventArgs e)
		{
            // A latched button stays drawn pushed after release.
            if (!latched)
            {
                pushed = false;
            }
            Refresh();
		}

        protected void clicktimer_Tick(object sender, EventArgs e)
        {
            
            try
            {
                try
                {
                    // One-shot: the timer is stopped at its first tick.
                    clicktimer.Enabled = false;
                    if (!latched)
                    {
                        pushed = false;
                    }
                    Refresh();
                    // Marks the press as held past ClickInterval. OnMouseUp then withholds Click
                    // when a ContextMenu is attached.
                    if (!servicedPCtaphold)
                    {
                        servicedPCtaphold = true;
                    }
                }
                catch (Exception xp)
                {
                    // Failures during the redraw are shown only when SOL_global.Reporting is set.
                    // The outer catch drops anything the report itself throws.
                    if (SOL_global.Reporting)
                    {
                        MessageBox.Show(SOL_global.ExcepStr + xp.Message);
                    }
                }
            }
            catch
            {
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            lastwasrightbutton = (e.Button == MouseButtons.Right);
            // Only the left button raises MouseDown, so the pushed look and the hold timer apply
            // to left presses only.
            if (e.Button == MouseButtons.Left)
            {
                base.OnMouseDown(e);
            }
            // Set for any button, but OnMouseUp acts only on a left release.
            haddown = true;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Read and cleared at once, so each press allows at most one click.
            bool mustcontinue = haddown;
            haddown = false;
            if ((mustcontinue) && (e.Button == MouseButtons.Left))
            {
                // For example, with ClickInterval 200 and a ContextMenu set, a 300 ms press has
                // ticked the timer, so no Click is raised. A 100 ms press has not ticked it, so
                // Click is raised. With no ContextMenu, a long press still clicks.
                bool needsreset = servicedPCtaphold;

                if (ContextMenu == null)
                {
                    needsreset = false;
                }

                // Raises MouseUp, whose handler draws the button up unless it is latched.
                base.OnMouseUp(e);

                // Stays marked as serviced until the next press resets it.
                servicedPCtaphold = true;

                if (!needsreset)
                {
                    if (!lastwasrightbutton)
                    {
                        Focus();
                        // Focus is taken on every left click, but Click itself is withheld on the
                        // main panel.
                        if ((string)((Parent).Tag) != "SOL_MAINPANEL")
                        {
                            base.OnClick(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Left empty, so Click is raised only through base.OnClick, from OnMouseUp and OnKeyPress.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            // We don't (or need to) implement click here
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            // Double clicks are dropped on the main panel.
            if ((string)((Parent).Tag) == "SOL_MAINPANEL")
            {
                return;
            }
            base.OnDoubleClick(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Enter clicks like a mouse release, so not on the main panel either.
            if (Focused && ((string)((Parent).Tag) != "SOL_MAINPANEL"))
            {
                if (e.KeyChar == '\r')
                {
                    base.OnClick(e);
                }
            }
            // On the main panel the KeyPress event is not raised either.
            if ((string)((Parent).Tag) == "SOL_MAINPANEL")
            {
                return;
            }
            base.OnKeyPress(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // A focus change redraws only visible buttons that show focus, through RefreshQuick.
            if (Visible)
            {
                if (ShowFocus)
                {
                    RefreshQuick();
                }
            }
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (Visible)
            {
                if (ShowFocus)
                {
                    RefreshQuick();
                }
            }
            base.OnLostFocus(e);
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
            // ROOT_Button
            // 
            this.Size = new System.Drawing.Size(10, 10);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ROOT_Button_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ROOT_Button_MouseDown);
            this.Resize += new System.EventHandler(this.ROOT_Button_Resize);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ROOT_Button_MouseUp);
            this.ResumeLayout(false);

        }

		#endregion

	}
}
