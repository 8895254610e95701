/*
 * Provides a touch keypad dialog for typing three numbers, easting, northing and level, and hands
 * them back as one coord. A tap on the keypad picture is turned into a key label through a table
 * of scaled rectangles. Digit and sign keys become keypaditem glyph images, appended to whichever
 * of the three value strips is selected, and each strip repaints by drawing its list of glyphs.
 * Tapping a strip selects it by showing an inverted copy of its image. The e key parses all three
 * texts and closes with OK, x closes with Cancel, and Sounds plays WAV files through winmm's
 * PlaySound for audible feedback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Text.RegularExpressions;


namespace GISRecorderMobile
{
	#region keypad

    /// <summary>
    /// After the dialog closes with OK, entered_coordinate holds the three parsed values.
    /// </summary>
    public class keypad_ENL : Form
	{
        #region Form designer code
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(keypad_ENL));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.keypadbox = new System.Windows.Forms.PictureBox();
            this.eastbox = new System.Windows.Forms.PictureBox();
            this.northbox = new System.Windows.Forms.PictureBox();
            this.levelbox = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // keypadbox
            // 
            this.keypadbox.Image = ((System.Drawing.Image)(resources.GetObject("keypadbox.Image")));
            this.keypadbox.Location = new System.Drawing.Point(0, 72);
            this.keypadbox.Name = "keypadbox";
            this.keypadbox.Size = new System.Drawing.Size(163, 179);
            this.keypadbox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.keypadbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.keypadbox_MouseDown);
            this.keypadbox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.keypadbox_MouseUp);
            // 
            // eastbox
            // 
            this.eastbox.Image = ((System.Drawing.Image)(resources.GetObject("eastbox.Image")));
            this.eastbox.Location = new System.Drawing.Point(0, 0);
            this.eastbox.Name = "eastbox";
            this.eastbox.Size = new System.Drawing.Size(163, 24);
            this.eastbox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.eastbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.eastbox_MouseDown);
            this.eastbox.Paint += new System.Windows.Forms.PaintEventHandler(this.eastbox_Paint);
            this.eastbox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.eastbox_MouseUp);
            // 
            // northbox
            // 
            this.northbox.Image = ((System.Drawing.Image)(resources.GetObject("northbox.Image")));
            this.northbox.Location = new System.Drawing.Point(0, 24);
            this.northbox.Name = "northbox";
            this.northbox.Size = new System.Drawing.Size(163, 24);
            this.northbox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.northbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.northbox_MouseDown);
            this.northbox.Paint += new System.Windows.Forms.PaintEventHandler(this.northbox_Paint);
            this.northbox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.northbox_MouseUp);
            // 
            // levelbox
            // 
            this.levelbox.Image = ((System.Drawing.Image)(resources.GetObject("levelbox.Image")));
            this.levelbox.Location = new System.Drawing.Point(0, 48);
            this.levelbox.Name = "levelbox";
            this.levelbox.Size = new System.Drawing.Size(163, 24);
            this.levelbox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.levelbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.levelbox_MouseDown);
            this.levelbox.Paint += new System.Windows.Forms.PaintEventHandler(this.levelbox_Paint);
            this.levelbox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.levelbox_MouseUp);
            // 
            // keypad_ENL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(163, 251);
            this.ControlBox = false;
            this.Controls.Add(this.levelbox);
            this.Controls.Add(this.northbox);
            this.Controls.Add(this.eastbox);
            this.Controls.Add(this.keypadbox);
            this.MinimizeBox = false;
            this.Name = "keypad_ENL";
            this.Text = "keypad_ENL";
            this.ResumeLayout(false);

        }
        #endregion


        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.PictureBox keypadbox;
        private System.Windows.Forms.PictureBox eastbox;
        private System.Windows.Forms.PictureBox northbox;
        private System.Windows.Forms.PictureBox levelbox;

        #region implementation
        /// <summary>
        /// The undefined member means no strip is selected. That is the state before the
        /// constructor's first selection, and briefly inside select_new_ordinate between
        /// unselecting and selecting.
        /// </summary>
        enum edit_value { easting = 0, northing, level, undefined };
        /// <summary>
        /// Key hit rectangles in keypad picture coordinates, indexed by row and column and already
        /// multiplied by scale. Entries never assigned stay zero-sized and so never contain a
        /// point. Entry [0,0] is not a key: its left and top set where glyphs start inside the
        /// value strips.
        /// </summary>
        private Rectangle[,] start = new Rectangle[6, 4];
        /// <summary>
        /// Key label for the rectangle at the same index; an empty label means no key.
        /// </summary>
        private string[,] s = new string[6, 4];
		/// <summary>
		/// Glyphs typed into the easting, northing and level strips, in typing order. Joining their
		/// ids gives the text of each value.
		/// </summary>
		private List<keypaditem> e_items = new List<keypaditem>();
		private List<keypaditem> n_items = new List<keypaditem>();
		private List<keypaditem> l_items = new List<keypaditem>();
		/// <summary>
		/// Where the next glyph of each strip will be drawn. It moves to the right edge of each
		/// glyph that is added.
		/// </summary>
		private Point e_cursor = new Point();
		private Point n_cursor = new Point();
		private Point l_cursor = new Point();
		/// <summary>
		/// Chooses the validation pattern and how update_values parses text. Nothing in this class
		/// assigns it after initialisation, so input is validated and parsed as numeric doubles.
		/// </summary>
		private GISRecorder2.keypadtype ktype = GISRecorder2.keypadtype.numeric;
        Regex m_Regex = null;

		/// <summary>
		/// Last value parsed by update_values; which of the three is written depends on ktype.
		/// </summary>
		public int intval = 0;
		public uint uintval = 0;
		public double doubleval = 0.0;
		private edit_value  editvalue = edit_value.undefined;
        private GISRecorder2.coord coordinate = new GISRecorder2.coord(0.0, 0.0, 0.0);
        /// <summary>
        /// Display scale factor from global, applied to the picture boxes, the client area and
        /// every key rectangle.
        /// </summary>
        private int scale = 1;
        /// <summary>
        /// Unhighlighted copies of the strip images, taken before any inversion so that
        /// unselect_ordinate can restore them.
        /// </summary>
        private Image eastbox_saved_image = null;
        private Image northbox_saved_image = null;
        private Image levelbox_saved_image = null;
        

        /// <summary>
        /// Order matters here. scale must be known before initialise_array builds the rectangles,
        /// and the saved images must be copied before select_new_ordinate swaps in an inverted
        /// image. Example with scale 2: the keypad box at (0,72) sized 163x179 becomes (0,144)
        /// sized 326x358, and the client area grows from 163x251 to 326x502.
        /// </summary>
        public keypad_ENL()
        {
            InitializeComponent();

            scale = GISRecorder2.global.scale_up_factor();
            initialise_array();
            // The pictures and the form are scaled as the key rectangles are.
            foreach (PictureBox box in new PictureBox[] { keypadbox, eastbox, northbox, levelbox })
                box.Bounds = new Rectangle(box.Left * scale, box.Top * scale, box.Width * scale, box.Height * scale);
            ClientSize = new Size(ClientSize.Width * scale, ClientSize.Height * scale);
            // Each strip's cursor starts at the left of start[0,0], two scaled pixels below its
            // top. With scale 2 that is (62, 10).
            e_cursor = new Point(start[0, 0].Left, start[0, 0].Top + 2*scale);
            n_cursor = new Point(start[0, 0].Left, start[0, 0].Top + 2*scale);
            l_cursor = new Point(start[0, 0].Left, start[0, 0].Top + 2*scale);
            set_validation_string();
            eastbox_saved_image = new Bitmap(eastbox.Image);
            northbox_saved_image = new Bitmap(northbox.Image);
            levelbox_saved_image = new Bitmap(levelbox.Image);

            // editvalue is still undefined at this point, so this call does not return early and
            // it highlights the easting strip.
            select_new_ordinate(edit_value.easting);
        }

        /// <summary>
        /// Restores the plain image of the selected strip and marks no strip as selected. When
        /// nothing is selected it only resets editvalue.
        /// </summary>
        private void unselect_ordinate()
        {
            switch (editvalue)
            {
            case edit_value.easting:
                eastbox.Image = eastbox_saved_image;
                eastbox.Invalidate();
                break;
            case edit_value.northing:
                northbox.Image = northbox_saved_image;
                northbox.Invalidate();
                break;
            case edit_value.level:
                levelbox.Image = levelbox_saved_image;
                levelbox.Invalidate();
                break;
            }
            editvalue = edit_value.undefined;
        }

        /// <summary>
        /// Selecting the strip that is already selected does nothing, so no image or sound changes.
        /// Otherwise the old strip is restored first, then the new strip shows an inverted copy of
        /// its saved image, and for easting and northing a click plays.
        /// </summary>
        private void select_new_ordinate(edit_value neweditvalue)
        {
            if (neweditvalue == editvalue) return;
            unselect_ordinate();
            switch (neweditvalue)
            {
            case edit_value.easting:
                eastbox.Image = GISRecorder2.global.InvertImage(eastbox_saved_image);
                eastbox.Invalidate();
                Sounds.PlayBeep(oursounds.click);
                break;
            case edit_value.northing:
                northbox.Image = GISRecorder2.global.InvertImage(northbox_saved_image);
                northbox.Invalidate();
                Sounds.PlayBeep(oursounds.click);
                break;
            case edit_value.level:
                levelbox.Image = levelbox_saved_image;
                levelbox.Image = GISRecorder2.global.InvertImage(levelbox_saved_image);
                levelbox.Invalidate();
                break;
            }
            editvalue = neweditvalue; 
        }
		/// <summary>
		/// Builds m_Regex from ktype. The unsigned patterns allow only a leading plus sign, and the
		/// integer patterns allow no decimal point.
		/// </summary>
		private void set_validation_string()
		{
			// Basic validation, int any, unsigned such as 12 3.14 1.0 .6
			string numexpr = @"[-+]?([0-9])*\.?([0-9]*)";
			string intexpr = @"[-+]?[0-9]+";
			string unsignednumexpr = @"[+]?([0-9])*\.?([0-9]*)";
			string unsignedintexpr = @"[+]?[0-9]+";


			switch(ktype)
			{
				case GISRecorder2.keypadtype.numeric:
                    m_Regex = new Regex(numexpr, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
					break;
				case GISRecorder2.keypadtype.unsigned_numeric:
					m_Regex = new Regex(unsignednumexpr, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
					break;
				case GISRecorder2.keypadtype.integer:
					m_Regex = new Regex(intexpr, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
					break;
				case GISRecorder2.keypadtype.unsigned_integer:
					m_Regex = new Regex(unsignedintexpr, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
					break;
			}
		}

		/// <summary>
		/// Fills the key table. Rows 1 to 4 hold four keys each, in columns at x 10, 57, 90 and
		/// 124, and row 5 holds two wide keys; every coordinate is multiplied by scale. The first
		/// column carries '.', ',', 'c' and 'x', the other columns carry digits and signs, and row
		/// 5 carries 'b' and 'e'.
		/// </summary>
		private void initialise_array()
		{
            start[0, 0].X = 31 * scale;
            start[0, 0].Y = 3 * scale;
            start[0, 0].Width = 159 * scale;
            start[0, 0].Height = 18 * scale;

            start[1, 0].X = 10 * scale;
            start[1, 0].Y = 6 * scale;
            start[1, 0].Width = 32 * scale;
            start[1, 0].Height = 32 * scale;

            start[1, 1].X = 57 * scale;
            start[1, 1].Y = 6 * scale;
            start[1, 1].Width = 32 * scale;
            start[1, 1].Height = 32 * scale;

            start[1, 2].X = 90 * scale;
            start[1, 2].Y = 6 * scale;
            start[1, 2].Width = 32 * scale;
            start[1, 2].Height = 32 * scale;

            start[1, 3].X = 124 * scale;
            start[1, 3].Y = 6 * scale;
            start[1, 3].Width = 32 * scale;
            start[1, 3].Height = 32 * scale;

            start[2, 0].X = 10 * scale;
            start[2, 0].Y = 40 * scale;
            start[2, 0].Width = 32 * scale;
            start[2, 0].Height = 32 * scale;

            start[2, 1].X = 57 * scale;
            start[2, 1].Y = 40 * scale;
            start[2, 1].Width = 32 * scale;
            start[2, 1].Height = 32 * scale;

            start[2, 2].X = 90 * scale;
            start[2, 2].Y = 40 * scale;
            start[2, 2].Width = 32 * scale;
            start[2, 2].Height = 32 * scale;

            start[2, 3].X = 124 * scale;
            start[2, 3].Y = 40 * scale;
            start[2, 3].Width = 32 * scale;
            start[2, 3].Height = 32 * scale;

            start[3, 0].X = 10 * scale;
            start[3, 0].Y = 73 * scale;
            start[3, 0].Width = 32 * scale;
            start[3, 0].Height = 32 * scale;

            start[3, 1].X = 57 * scale;
            start[3, 1].Y = 73 * scale;
            start[3, 1].Width = 32 * scale;
            start[3, 1].Height = 32 * scale;

            start[3, 2].X = 90 * scale;
            start[3, 2].Y = 73 * scale;
            start[3, 2].Width = 32 * scale;
            start[3, 2].Height = 32 * scale;

            start[3, 3].X = 124 * scale;
            start[3, 3].Y = 73 * scale;
            start[3, 3].Width = 32 * scale;
            start[3, 3].Height = 32 * scale;


            start[4, 0].X = 10 * scale;
            start[4, 0].Y = 107 * scale;
            start[4, 0].Width = 32 * scale;
            start[4, 0].Height = 32 * scale;

            start[4, 1].X = 57 * scale;
            start[4, 1].Y = 107 * scale;
            start[4, 1].Width = 32 * scale;
            start[4, 1].Height = 32 * scale;

            start[4, 2].X = 90 * scale;
            start[4, 2].Y = 107 * scale;
            start[4, 2].Width = 32 * scale;
            start[4, 2].Height = 32 * scale;

            start[4, 3].X = 124 * scale;
            start[4, 3].Y = 107 * scale;
            start[4, 3].Width = 32 * scale;
            start[4, 3].Height = 32 * scale;

            start[5, 0].X = 6 * scale;
            start[5, 0].Y = 143 * scale;
            start[5, 0].Width = 77 * scale;
            start[5, 0].Height = 32 * scale;

            start[5, 1].X = 84 * scale;
            start[5, 1].Y = 143 * scale;
            start[5, 1].Width = 76 * scale;
            start[5, 1].Height = 32 * scale;
	
            // Every label starts empty so that rectangles without a key, [0,0] included, map to no
            // key.
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    s[i, j] = "";
                }
            }

            s[1, 0] = ".";
            s[1, 1] = "1";
            s[1, 2] = "2";
            s[1, 3] = "3";

            s[2, 0] = ",";
            s[2, 1] = "4";
            s[2, 2] = "5";
            s[2, 3] = "6";

            s[3, 0] = "c";
            s[3, 1] = "7";
            s[3, 2] = "8";
            s[3, 3] = "9";

            s[4, 0] = "x";
            s[4, 1] = "+";
            s[4, 2] = "0";
            s[4, 3] = "-";

            s[5, 0] = "b";
            s[5, 1] = "e";
		}


		/// <summary>
		/// Scans every rectangle and returns the label of the last one that contains the point, or
		/// an empty string when the point is outside all keys. Example with scale 1: a tap at (70,
		/// 50) lies in start[2,1], which spans 57..88 and 40..71, and returns "4".
		/// </summary>
		private string box_selected(Point mouse)
		{
			string keypadkey = "";

			for (int i = 0; i < 6; i++)
			{
				for (int j = 0; j < 4; j++)
				{
					if(start[i,j].Contains(mouse))
					{
						keypadkey = s[i,j];
					}
				}
			}
			return keypadkey;
		}

		/// <summary>
		/// Returns true only for keys that add a glyph. Control keys, the comma and empty labels
		/// are refused without a sound. For any other key it appends the key to the selected
		/// strip's current text and validates the result, beeping when that fails.
		/// </summary>
		private bool is_printable(string selected)
		{

			if(selected == "c" || selected == "x" || selected == "b" || selected == "e" || selected == "")
				return false;
			else if(selected == ",") return false;
			else
			{
                // Defaults to the easting list, which also covers the case where no strip is
                // selected.
                List<keypaditem> items = e_items;
                if (editvalue == edit_value.northing) items = n_items;
                else if (editvalue == edit_value.level) items = l_items;
				string checkexpr = assemble_string(items);

				checkexpr = checkexpr + selected;
				if(Validate_input(checkexpr) == false)
				{
					Sounds.PlayBeep(oursounds.beep);
					return false;
				}
				else
					return true;
			}
         }

		/// <summary>
		/// Empties the selected strip's glyphs, moves its cursor back to the start and repaints the
		/// strip.
		/// </summary>
		private void clear()
		{
            switch (editvalue)
            {
            case edit_value.easting:
                e_items.Clear();
                e_cursor = new Point(start[0, 0].Left, start[0, 0].Top + 2);
                eastbox.Invalidate();
                break;
            case edit_value.northing:
                n_items.Clear();
                n_cursor = new Point(start[0, 0].Left, start[0, 0].Top + 2);
                northbox.Invalidate();
                break;
            case edit_value.level:
                l_items.Clear();
                l_cursor = new Point(start[0, 0].Left, start[0, 0].Top + 2);
                levelbox.Invalidate();
                break;
            }
		}

		/// <summary>
		/// Removes the last glyph of the selected strip, if there is one. The cursor then goes to
		/// the right edge of the new last glyph, which is where the removed glyph began; an empty
		/// strip sends the cursor back to the start.
		/// </summary>
		private void backspace()
		{
            keypaditem itemlast;
            switch (editvalue)
            {
            case edit_value.easting:
                if (e_items.Count > 0)
                {
                    e_items.RemoveAt(e_items.Count - 1);
                }
                if (e_items.Count == 0)
                    e_cursor = new Point(start[0, 0].Left, start[0, 0].Top + 2);
                else
                {
                    itemlast = e_items[e_items.Count - 1];
                    e_cursor = itemlast.Next_Pos();
                }
                eastbox.Invalidate();
                break;
            case edit_value.northing:
                if (n_items.Count > 0)
                {
                    n_items.RemoveAt(n_items.Count - 1);
                }
                if (n_items.Count == 0)
                    n_cursor = new Point(start[0, 0].Left, start[0, 0].Top + 2);
                else
                {
                    itemlast = n_items[n_items.Count - 1];
                    n_cursor = itemlast.Next_Pos();
                }
                northbox.Invalidate();
                break;
            case edit_value.level:
                if (l_items.Count > 0)
                {
                    l_items.RemoveAt(l_items.Count - 1);
                }
                if (l_items.Count == 0)
                    l_cursor = new Point(start[0, 0].Left, start[0, 0].Top + 2);
                else
                {
                    itemlast = l_items[l_items.Count - 1];
                    l_cursor = itemlast.Next_Pos();
                }
                levelbox.Invalidate();
                break;
            }
        }

		/// <summary>
		/// Joins the glyph ids in order, so glyphs 1, . and 5 give "1.5"; an empty list gives an
		/// empty string.
		/// </summary>
		private string assemble_string(List<keypaditem> items)
		{
			string returnstring = "";
			foreach(keypaditem item in items)
			{
				returnstring = returnstring + item.id;
			}
			return returnstring;
		}

		/// <summary>
		/// An empty string is rejected before the pattern is tried.
		/// </summary>
		private bool Validate_input(string s)  
		{   
			if(s==string.Empty)
			{
				return false;
			}
			else
			{
				bool match = m_Regex.IsMatch(s);   
				if(match)   
				{     
					return true;    
				}  
				else   
				{     
					return false;   
				}  
			}
		}

		/// <summary>
		/// Parses text according to ktype into intval, uintval or doubleval, showing a message and
		/// returning false when the text does not convert. Unsigned integers must be greater than
		/// zero, so "0" is refused, and the unsigned numeric type reaches the default case and
		/// returns false. Exceptions thrown during conversion are caught and reported by message.
		/// </summary>
		private bool update_values(string valid_string)
		{
			try
			{
				switch(ktype)
				{
					case GISRecorder2.keypadtype.integer:
						if(GISRecorder2.global.isvalidint(valid_string) == false)
						{
							MessageBox.Show("For some reason the string: " + valid_string +" is not a valid integer. Please revise");
							return false;
						}
						intval = GISRecorder2.global.getint(valid_string);
						break;
					case GISRecorder2.keypadtype.unsigned_integer:
                        if (GISRecorder2.global.isvalidint(valid_string) == false)
						{
							MessageBox.Show("For some reason the string: " + valid_string +" is not a valid unsigned integer. Please revise");
							return false;
						}
						int testint = GISRecorder2.global.getint(valid_string);
						if(testint <= 0)
						{
							MessageBox.Show("The string: " + valid_string +" is not a valid unsigned integer. Please revise");
							return false;
						}
						uintval = (uint)testint;
						break;
					case GISRecorder2.keypadtype.numeric:
						if(GISRecorder2.global.isvaliddouble(valid_string) == false)
						{
							MessageBox.Show("For some reason the string: " + valid_string +" is not a valid numeric. Please revise");
							return false;
						}
						doubleval = GISRecorder2.global.getdouble(valid_string);
						break;
					default:
						return false;
				}
			}
			catch(Exception unknownconversion)
			{
				MessageBox.Show("There is an error converting a string to a number:- " + unknownconversion.Message);
				return false;
			}
			return true;
		}
		private void keypadbox_MouseDown(object sender, MouseEventArgs e)
		{
			Point mouse = new Point(e.X, e.Y);
		}


        /// <summary>
        /// Handles a tap on the keypad. The key under the point either adds a glyph at the selected
        /// strip's cursor, or runs clear, backspace, cancel or enter.
        /// </summary>
        private void keypadbox_MouseUp(object sender, MouseEventArgs e)
		{
            Point mouse = new Point(e.X, e.Y);
			string keypadkey = box_selected(mouse);
            if (keypadkey == "") return;
			if(is_printable(keypadkey))
			{
                // Starts from the northing cursor and replaces it with the easting or level cursor
                // when one of those strips is selected.
                Point cursor = n_cursor;
                if (editvalue == edit_value.easting) cursor = e_cursor;
                if (editvalue == edit_value.level) cursor = l_cursor;
				keypaditem item = new keypaditem(cursor, keypadkey);
				// A glyph whose image did not load is refused with a plop, and nothing is added.
				if(!item.isvalid())
				{
                    Sounds.PlayBeep(oursounds.plop);
				}
				else
				{
					Sounds.PlayBeep(oursounds.click);
                    switch (editvalue)
                    {
                    case edit_value.easting:
                        e_items.Add(item);
                        // The cursor moves to the glyph's right edge so that the next glyph sits
                        // directly after it.
                        e_cursor = item.Next_Pos();
                        eastbox.Invalidate();
                        break;
                    case edit_value.northing:
                        n_items.Add(item);
                        n_cursor = item.Next_Pos();
                        northbox.Invalidate();
                        break;
                    case edit_value.level:
                        l_items.Add(item);
                        l_cursor = item.Next_Pos();
                        levelbox.Invalidate();
                        break;
                    }
				}

			}

			else if(keypadkey == "c")
			{
				Sounds.PlayBeep(oursounds.click);
				clear();
			}
			else if(keypadkey == "b")
			{
				Sounds.PlayBeep(oursounds.click);
				backspace();
			}
			else if(keypadkey == "x")
			{
				Sounds.PlayBeep(oursounds.click);
				DialogResult = DialogResult.Cancel;
				Close();
			}
			else if(keypadkey == "e")
			{
				// Enter parses easting, northing and level in that order, copying doubleval into
				// coordinate after each one. The first failure plops and returns with the dialog
				// still open, and any fields already copied keep their new values.
				string eastingstring = assemble_string(e_items);
				string northingstring = assemble_string(n_items);
				string levelstring = assemble_string(l_items);
				if(!update_values(eastingstring))
				{
					Sounds.PlayBeep(oursounds.plop);
					return;
				}
                coordinate.x = doubleval;

				if(!update_values(northingstring))
				{
					Sounds.PlayBeep(oursounds.plop);
					return;
				}
                coordinate.y = doubleval;
				if(!update_values(levelstring))
				{
					Sounds.PlayBeep(oursounds.plop);
					return;
				}
				coordinate.z = doubleval;

                Sounds.PlayBeep(oursounds.click);
				DialogResult = DialogResult.OK;
				Close();
			}
		}
        #endregion

        private void eastbox_MouseDown(object sender, MouseEventArgs e)
        {
            select_new_ordinate(edit_value.easting);
        }

        private void eastbox_MouseUp(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Draws every easting glyph at its stored rectangle over the strip image, so the list
        /// alone decides what the strip shows after each Invalidate.
        /// </summary>
        private void eastbox_Paint(object sender, PaintEventArgs e)
        {
            foreach (keypaditem item in e_items)
            {
                item.draw(e.Graphics);
            }

        }

        private void northbox_MouseDown(object sender, MouseEventArgs e)
        {
            select_new_ordinate(edit_value.northing);
        }

        private void northbox_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void northbox_Paint(object sender, PaintEventArgs e)
        {
            foreach (keypaditem item in n_items)
            {
                item.draw(e.Graphics);
            }

        }

        private void levelbox_MouseDown(object sender, MouseEventArgs e)
        {
            select_new_ordinate(edit_value.level);
        }

        private void levelbox_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void levelbox_Paint(object sender, PaintEventArgs e)
        {
            foreach (keypaditem item in l_items)
            {
                item.draw(e.Graphics);
            }
        }
        /// <summary>
        /// Returns the coord filled by the enter key. Before a successful enter, its fields hold
        /// the zeros set at construction or any values copied before a parse failure.
        /// </summary>
        public GISRecorder2.coord entered_coordinate()
        {
            return coordinate;
        }
    }

    /// <summary>
    /// One typed character, drawn as a bitmap loaded from the image directory. Its id is the
    /// character itself and is what assemble_string joins.
    /// </summary>
    public class keypaditem
	{
		public string id = "";
		string jpg = ".jpg";
		private Bitmap bmp = null;
		Rectangle source_rect = new Rectangle();
		Rectangle dest_rect = new Rectangle();
        int scale = 1;


        /// <summary>
        /// Places the glyph's top-left corner at pos and sizes it to the bitmap times scale. A key
        /// with no image name leaves bmp null, which makes isvalid false and Next_Pos return (0,0).
        /// </summary>
        public keypaditem(Point pos, String id)
		{
            scale = GISRecorder2.global.scale_up_factor();
			dest_rect.X = pos.X;
			dest_rect.Y = pos.Y;
			this.id = id;
			string image_name = get_image_name(id);
			if(image_name == "") return;
			string file = get_image_file(image_name);
			bmp = new Bitmap(file);

			if(bmp == null) return;
			source_rect.X = 0;
			source_rect.Y = 0;
			source_rect.Width = bmp.Width;
			source_rect.Height = bmp.Height;
            dest_rect.Width = scale*bmp.Width;
            dest_rect.Height = scale*bmp.Height;
		}

		/// <summary>
		/// Maps a key label to an image file base name; the labels c, x, b and e, like any other
		/// unlisted label, map to an empty name.
		/// </summary>
		private string get_image_name(string keypadname)
		{
			switch(keypadname)
			{
				case "0":
					return "zero";
				case "1":
					return "one";
				case "2":
					return "two";
				case "3" :
					return "three";
				case "4" :
					return "four";
				case "5" :
					return "five";
				case "6" :
					return "six";
				case "7" :
					return "seven";
				case "8" :
					return "eight";
				case "9" :
					return "nine";
				case "+" :
					return "plus";
				case "-" :
					return "minus";
				case "," :
					return "comma";
				case "." :
					return "decimalpoint";
				default:
					return "";
			}
		}
		private string get_image_file(string name)
		{
            // Example: the name "five" gives ImageDir() + "/five.jpg".
            string s = GISRecorder2.global.ImageDir() + "/" + name + jpg;
            return s;
		}

		public Rectangle get_source_rectangle()
		{
			return source_rect;
		}

		public Rectangle get_dest_rectangle()
		{
			return dest_rect;
		}

		public void draw(Graphics g)
		{
			if(bmp == null) return;
			g.DrawImage(bmp, dest_rect, source_rect,	GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Returns the top-right corner of the drawn rectangle. For example, a glyph at (31,5)
		/// drawn 10 wide gives (41,5).
		/// </summary>
		public Point Next_Pos()
		{
			Point p = new Point();
			if(bmp == null) return p;
			p.X = dest_rect.Right;
			p.Y = dest_rect.Top;
			return p;
		}

		public bool isvalid()
		{
			if(bmp == null) return false;
			else return true;
		}

	}	
	#endregion keypad


	/// <summary>
	/// Plays WAV files from the sounds directory through winmm's PlaySound. Each method calls it
	/// synchronously and swallows any exception.
	/// </summary>
	public class Sounds
    {
        [System.Runtime.InteropServices.DllImport("winmm.dll", SetLastError = true)]
        static extern bool PlaySound(string szSound, IntPtr hModule, int flags);

        /// <summary>
        /// Flag values for PlaySound's flags argument. The methods here combine SND_FILENAME with
        /// SND_SYNC, so each call blocks until its sound finishes.
        /// </summary>
        public enum SoundFlags
        {
            /// <summary>play synchronously (default)</summary> 
            SND_SYNC = 0x0000,
            /// <summary>play asynchronously</summary> 
            SND_ASYNC = 0x0001,
            /// <summary>silence (!default) if sound not found</summary> 
            SND_NODEFAULT = 0x0002,
            /// <summary>pszSound points to a memory file</summary>
            SND_MEMORY = 0x0004,
            /// <summary>loop the sound until next sndPlaySound</summary> 
            SND_LOOP = 0x0008,
            /// <summary>don't stop any currently playing sound</summary> 
            SND_NOSTOP = 0x0010,
            /// <summary>Don't wait if the driver is busy</summary> 
            SND_NOWAIT = 0x00002000,
            /// <summary>name is a registry alias</summary> 
            SND_ALIAS = 0x00010000,
            ///<summary>alias is a predefined id</summary>
            SND_ALIAS_ID = 0x00110000,
            /// <summary>name is file name</summary> 
            SND_FILENAME = 0x00020000,
            /// <summary>name is resource name or atom</summary> 
            SND_RESOURCE = 0x00040004
        }
        /// <summary>
        /// Appends a file name chosen by style directly to SoundsDir, so the directory string must
        /// end with its separator. Styles without a case, such as beep, fall through to Bleep1.wav.
        /// </summary>
        public static void PlayBeep(oursounds style)
        {
            try
            {
                string filename = GISRecorder2.global.SoundsDir();
                switch (style)
                {
                    case oursounds.chink:
                        filename += @"Bleep2.wav";
                        break;
                    case oursounds.whoosh:
                        filename += @"Bleep3.wav";
                        break;
                    case oursounds.whip:
                        filename += @"Bleep4.wav";
                        break;
                    case oursounds.click:
                        filename += @"Bleep5.wav";
                        break;
                    case oursounds.plop:
                        filename += @"Bleep6.wav";
                        break;
                    case oursounds.zip:
                        filename += @"Bleep7.wav";
                        break;
                    default:
                        filename += @"Bleep1.wav";
                        break;
                }

                PlaySound(filename, IntPtr.Zero,
                    (int)(SoundFlags.SND_FILENAME | SoundFlags.SND_SYNC));

            }
            catch
            {
                //do nothing
            }
            return;
        }
        /// <summary>
        /// Note names used by PlayNote, filled on first use.
        /// </summary>
        public static List<string> notes = new List<string>();

        /// <summary>
        /// Adds the fifteen names C2 to C4 and reverses them, so index 0 is C4 and index 14 is C2.
        /// Each call appends fifteen more entries; PlayNote calls it only while the list is empty.
        /// </summary>
        public static void getsoundfilenames()
        {
            string s = @"C2,D2,E2,F2,G2,A2,B2,C3,D3,E3,F3,G3,A3,B3,C4";
            string[] tmp = s.Split(',');
            string s2;
            foreach (string ss2 in tmp)
            {
                s2 = ss2;
                notes.Add(s2);
            }
            notes.Reverse();
            
        }
        /// <summary>
        /// Clamps the index into range before using it. With 15 notes, -3 plays C4 and 20 plays C2.
        /// </summary>
        public static void PlayNote(int i)
        {
            if(notes.Count == 0) getsoundfilenames();
            if (i < 0) i = 0;
            if (i >= notes.Count) i = notes.Count - 1;
            string filename = GISRecorder2.global.SoundsDir() + notes[i] + @".wav";
            try
            {
                uint flags = (uint)(SoundFlags.SND_FILENAME | SoundFlags.SND_SYNC);
                PlaySound(filename, IntPtr.Zero, (int)flags);

            }
            catch
            {
                //do nothing
            }
        }
        /// <summary>
        /// Plays the fifteen theme notes one after another. Because each call is synchronous, the
        /// method returns only after the whole tune, and an exception stops the remaining notes.
        /// </summary>
        public static void PlayTheme()
        {
            string themestring = @"C3,C3,D3,E3,E3,D3,C3,B2,C3,C3,D3,E3,D3,D3,C3";

            try
            {
                string[] tmp = themestring.Split(',');
                foreach (string s in tmp)
                {
                    string filename = GISRecorder2.global.SoundsDir() + s + @".wav";

                    PlaySound(filename, IntPtr.Zero, (int)(SoundFlags.SND_FILENAME | SoundFlags.SND_SYNC));

                }
            }
            catch
            {
                //do nothing
            }
        }
    }


}
