/*
 * A scaled on-screen keypad dialog that builds a number from taps on a keypad image, from hardware
 * keys, or from laser rangefinder shots, and returns it through public value fields. Taps are
 * matched to key labels by testing which rectangle in a grid contains them. Each accepted
 * character becomes a keypaditem drawn at a moving cursor, and the joined text is checked against
 * a regular expression chosen by the keypad type. Enter converts the text into intval, uintval or
 * doubleval and closes with OK. The form registers itself in global state so that laser readings
 * can arrive through ExternalStringInput, either as text for the display or as raw readings that
 * the four laser-strip buttons turn into heights or distances.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GISRecorder2;

#endregion

namespace GISRecorderMobile
{
    /// <summary>
    /// Modal number-entry form; the kind of number accepted is fixed by ktype, which each
    /// constructor sets before setup picks the matching validation pattern.
    /// </summary>
    public class keypad : Form
    {
        #region Inner Classes and Enums

        /// <summary>
        /// Says where the next laser reading pushed into ExternalStringInput should go: straight
        /// onto the display, or into the LastLaserValue fields for one step of a multi-shot
        /// measurement.
        /// </summary>
        public enum KeypadLaserDataIs
        {
            /// <summary>
            /// Default state; ExternalStringInput writes the incoming text onto the display.
            /// </summary>
            StraighttoKeypad = 0,
            /// <summary>
            /// Set while waiting for the top shot of a height, or the start shot of a distance.
            /// </summary>
            HeightTop = 1,
            /// <summary>
            /// Set while waiting for the middle shot.
            /// </summary>
            HeightMiddle = 2,
            /// <summary>
            /// Set while waiting for the bottom shot, or the end shot of a distance.
            /// </summary>
            HeightBot = 3,
        }

        #endregion

        /// <summary>
        ///   Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Result for the numeric keypad type, written by update_values when the entered text
        /// converts.
        /// </summary>
        public double doubleval = 0;
        /// <summary>
        /// Validation pattern built by set_validation_string for the current ktype; is_printable
        /// tests every candidate text against it.
        /// </summary>
        private Regex m_Regex = null;
        /// <summary>
        /// Key labels indexed by row and column, parallel to start; an empty label means no key, so
        /// taps there are ignored.
        /// </summary>
        private string[,] s = new string[ 6, 4 ];

        /// <summary>
        /// Reset to StraighttoKeypad at the end of every laser-strip handling.
        /// </summary>
        private KeypadLaserDataIs LaserDataIs = KeypadLaserDataIs.StraighttoKeypad;

        /// <summary>
        /// Last horizontal reading pushed in while a laser measurement is running; -1 means no
        /// reading has arrived since the last reset.
        /// </summary>
        public double LastLaserValue_Hz = -1;

        /// <summary>
        /// Last vertical reading, with the same -1 meaning as LastLaserValue_Hz.
        /// </summary>
        public double LastLaserValue_V = -1;

        /// <summary>
        /// Last distance reading, with the same -1 meaning as LastLaserValue_Hz.
        /// </summary>
        public double LastLaserValue_D = -1;

        /// <summary>
        /// Hit rectangles in keypadbox coordinates, already multiplied by the scale factor; row 0
        /// is the display strip where the cursor starts.
        /// </summary>
        private Rectangle[ , ] start = new Rectangle[ 6, 4 ];
        private PictureBox keypadbox;

        /// <summary>
        /// Result for the integer keypad type.
        /// </summary>
        public int intval = 0;

        /// <summary>
        /// Chooses both the validation pattern and the conversion done on Enter.
        /// </summary>
        private keypadtype ktype = keypadtype.numeric;

        /// <summary>
        /// Characters entered so far, in order; their ids joined form the text that gets validated
        /// and converted.
        /// </summary>
        private List< keypaditem > items = new List< keypaditem >();

        private PictureBox LaserBox;
        /// <summary>
        /// Factor applied to control sizes in setup and to the form size in keypad_Load.
        /// </summary>
        public double scale = 1;
        /// <summary>
        /// Position where the next keypaditem will be drawn; it moves on by each item's Next_Pos
        /// and goes back to the display start on clear or an empty backspace.
        /// </summary>
        private Point cursor = new Point();

        /// <summary>
        /// Result for the unsigned_integer keypad type; update_values only stores values above
        /// zero.
        /// </summary>
        public uint uintval = 0;

        public keypad()
        {
            this.InitializeComponent();

            this.setup();
        }

        /// <summary>
        /// The ref parameter is only read: its value is copied into intval and never written back,
        /// so the entered number is found in intval.
        /// </summary>
        public keypad( ref int intvalue )
        {
            this.InitializeComponent();

            this.intval = intvalue;
            this.ktype = keypadtype.integer;

            this.setup();
        }

        /// <summary>
        /// Same as the integer constructor, with the value copied into uintval.
        /// </summary>
        public keypad( ref uint uintvalue )
        {
            this.InitializeComponent();

            this.uintval = uintvalue;
            this.ktype = keypadtype.unsigned_integer;

            this.setup();
        }

        /// <summary>
        /// Same pattern, with the value copied into doubleval.
        /// </summary>
        public keypad( ref double doublevalue )
        {
            this.InitializeComponent();

            this.doubleval = doublevalue;
            this.ktype = keypadtype.numeric;

            this.setup();
        }

        /// <summary>
        /// Starts with the value fields at their defaults and only sets the type.
        /// </summary>
        public keypad( keypadtype ktype )
        {
            this.InitializeComponent();

            this.ktype = ktype;
            this.setup();
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && this.components != null )
            {
                this.components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager( typeof( keypad ) );
            this.keypadbox = new PictureBox();
            this.LaserBox = new PictureBox();
            this.SuspendLayout();

            this.keypadbox.BackColor = Color.Lime;
            this.keypadbox.Image = (Image)resources.GetObject( "keypadbox.Image" );
            this.keypadbox.Location = new Point( 0, 0 );
            this.keypadbox.Name = "keypadbox";
            this.keypadbox.Size = new Size( 164, 203 );
            this.keypadbox.SizeMode = PictureBoxSizeMode.StretchImage;
            this.keypadbox.MouseDown += new MouseEventHandler( this.keypadbox_MouseDown );
            this.keypadbox.Paint += new PaintEventHandler( this.keypadbox_Paint );
            this.keypadbox.MouseUp += new MouseEventHandler( this.keypadbox_MouseUp );

            this.LaserBox.Image = (Image)resources.GetObject( "LaserBox.Image" );
            this.LaserBox.Location = new Point( 0, 203 );
            this.LaserBox.Name = "LaserBox";
            this.LaserBox.Size = new Size( 163, 30 );
            this.LaserBox.SizeMode = PictureBoxSizeMode.StretchImage;
            this.LaserBox.MouseUp += new MouseEventHandler( this.LaserBox_MouseUp );

            this.AutoScaleDimensions = new SizeF( 96F, 96F );
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size( 168, 238 );
            this.ControlBox = false;
            this.Controls.Add( this.LaserBox );
            this.Controls.Add( this.keypadbox );
            this.MinimizeBox = false;
            this.Name = "keypad";
            this.Load += new EventHandler( this.keypad_Load );
            this.KeyUp += new KeyEventHandler( this.keypad_KeyUp );
            this.ResumeLayout( false );
        }

        /// <summary>
        /// Shared tail of every constructor; it must run after InitializeComponent because it
        /// resizes the controls created there.
        /// </summary>
        private void setup()
        {
            if ( global.laser_type == LASER_type.None )
            {
            }
            else
            {
                // The laser strip is made visible when a laser type other than None is configured.
                this.LaserBox.Visible = true;
            }
            // From here on, laser data is routed to this form through global.keypadform; only a
            // successful Enter sets the route back to Position.
            global.LaserDataGoesTo = LASER_Data_Goes_To.Keypad;
            global.keypadform = this;

            this.scale = global.scale_up_factor();
            // The scale used from here on is the value returned by ScaleSizeFactor.
            this.scale = this.ScaleSizeFactor();
            // The hit rectangles must exist before the cursor is placed below, since the cursor
            // starts from start[0, 0].
            this.initialise_array();

            // Stretches each picture box by the scale; with 1.4, the 164 by 203 keypad becomes 230
            // by 284, as Convert.ToInt32 rounds 229.6 and 284.2.
            this.keypadbox.Width = Convert.ToInt32( this.keypadbox.Width*this.scale );
            this.keypadbox.Height = Convert.ToInt32( this.keypadbox.Height*this.scale );
            this.keypadbox.Left = Convert.ToInt32( this.keypadbox.Left*this.scale );
            this.keypadbox.Top = Convert.ToInt32( this.keypadbox.Top*this.scale );
            this.LaserBox.Width = Convert.ToInt32( this.LaserBox.Width*this.scale );
            this.LaserBox.Height = Convert.ToInt32( this.LaserBox.Height*this.scale );
            this.LaserBox.Left = Convert.ToInt32( this.LaserBox.Left*this.scale );
            this.LaserBox.Top = Convert.ToInt32( this.LaserBox.Top*this.scale );
            // The cursor starts at the left edge of the display strip, dropped by 2 pixels times
            // the scale.
            this.cursor = new Point( this.start[ 0, 0 ].Left, this.start[ 0, 0 ].Top + Convert.ToInt32( 2*this.scale ) );

            // Chosen last because it depends only on ktype, which the constructor has already set.
            this.set_validation_string();
        }

        /// <summary>
        /// Returns 1.4 whatever the screen width; on screens wider than 470 pixels it also moves
        /// the form to the top-left corner.
        /// </summary>
        private double ScaleSizeFactor()
        {
            Size Mysize = Screen.PrimaryScreen.Bounds.Size;
            if ( Mysize.Width > 470 )
            {
                Location = new Point( 0, 0 );
                return 1.4;
            }
            else return 1.4;
        }

        /// <summary>
        /// Builds one pattern per keypad type; the unsigned variants only allow a leading plus
        /// sign, and the integer variants allow no decimal point.
        /// </summary>
        private void set_validation_string()
        {
            var IntString = "[-+]?[0-9]+";
            var DoubleString = "[-+]?([0-9])*\\.?([0-9]*)";

            var Uintstring = "[+]?[0-9]+";
            var UDoublestring = "[+]?([0-9])*\\.?([0-9]*)";

            // A type without a case here leaves m_Regex as it was.
            switch ( this.ktype )
            {
                case keypadtype.numeric:

                    this.m_Regex = new Regex( DoubleString, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace );
                    break;

                case keypadtype.unsigned_numeric:
                    this.m_Regex = new Regex( UDoublestring, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace );
                    break;

                case keypadtype.integer:
                    this.m_Regex = new Regex( IntString, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace );
                    break;

                case keypadtype.unsigned_integer:
                    this.m_Regex = new Regex( Uintstring, RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace );
                    break;
            }
        }

        /// <summary>
        /// Fills the hit rectangles and their labels from a layout in unscaled pixels.
        /// </summary>
        private void initialise_array()
        {
            var scalefac = this.ScaleSizeFactor();
            Size Mysize = Screen.PrimaryScreen.Bounds.Size;
            // When the form already fills a wide screen, the layout factor is doubled, to 2.8.
            if ( ( Mysize.Width > 470 ) && ( this.Size.Width == Mysize.Width ) )
            {
                scalefac = this.ScaleSizeFactor()*2;
            }
            // Display strip, 159 by 18 unscaled; it has an empty label, so taps on it do nothing.
            this.start[ 0, 0 ].X = Convert.ToInt32( 9*scalefac );
            this.start[ 0, 0 ].Y = Convert.ToInt32( 3*scalefac );
            this.start[ 0, 0 ].Width = Convert.ToInt32( 159*scalefac );
            this.start[ 0, 0 ].Height = Convert.ToInt32( 18*scalefac );

            // Rows 1 to 4 are a 4 by 4 grid of 32-pixel keys; at 1.4 the key at column 1 starts at
            // x = 80 (57 * 1.4 = 79.8) and is 45 wide.
            this.start[ 1, 0 ].X = Convert.ToInt32( 10*scalefac );
            this.start[ 1, 0 ].Y = Convert.ToInt32( 29*scalefac );
            this.start[ 1, 0 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 1, 0 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 1, 1 ].X = Convert.ToInt32( 57*scalefac );
            this.start[ 1, 1 ].Y = Convert.ToInt32( 29*scalefac );
            this.start[ 1, 1 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 1, 1 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 1, 2 ].X = Convert.ToInt32( 90*scalefac );
            this.start[ 1, 2 ].Y = Convert.ToInt32( 29*scalefac );
            this.start[ 1, 2 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 1, 2 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 1, 3 ].X = Convert.ToInt32( 124*scalefac );
            this.start[ 1, 3 ].Y = Convert.ToInt32( 29*scalefac );
            this.start[ 1, 3 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 1, 3 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 2, 0 ].X = Convert.ToInt32( 10*scalefac );
            this.start[ 2, 0 ].Y = Convert.ToInt32( 63*scalefac );
            this.start[ 2, 0 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 2, 0].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 2, 1 ].X = Convert.ToInt32( 57*scalefac );
            this.start[ 2, 1 ].Y = Convert.ToInt32( 63*scalefac );
            this.start[ 2, 1 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 2, 1 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 2, 2 ].X = Convert.ToInt32( 90*scalefac );
            this.start[ 2, 2 ].Y = Convert.ToInt32( 63*scalefac );
            this.start[ 2, 2 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 2, 2 ].Height = Convert.ToInt32( 32*scalefac );


            this.start[ 2, 3 ].X = Convert.ToInt32( 124*scalefac );
            this.start[ 2, 3 ].Y = Convert.ToInt32( 63*scalefac );
            this.start[ 2, 3 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 2, 3 ].Height = Convert.ToInt32( 32*scalefac );


            this.start[ 3, 0 ].X = Convert.ToInt32( 10*scalefac );
            this.start[ 3, 0].Y = Convert.ToInt32( 96*scalefac );
            this.start[ 3, 0 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 3, 0 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 3, 1 ].X = Convert.ToInt32( 57*scalefac );
            this.start[ 3, 1 ].Y = Convert.ToInt32( 96*scalefac );
            this.start[ 3, 1 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 3, 1 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 3, 2 ].X = Convert.ToInt32( 90*scalefac );
            this.start[ 3, 2 ].Y = Convert.ToInt32( 96*scalefac );
            this.start[ 3, 2 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 3, 2 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 3, 3 ].X = Convert.ToInt32( 124*scalefac );
            this.start[ 3, 3 ].Y = Convert.ToInt32( 96*scalefac );
            this.start[ 3, 3 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 3, 3 ].Height = Convert.ToInt32( 32*scalefac );


            this.start[ 4, 0 ].X = Convert.ToInt32( 10*scalefac );
            this.start[ 4, 0 ].Y = Convert.ToInt32( 130*scalefac );
            this.start[ 4, 0 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 4, 0 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 4, 1 ].X = Convert.ToInt32( 57*scalefac );
            this.start[ 4, 1 ].Y = Convert.ToInt32( 130*scalefac );
            this.start[ 4, 1 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 4, 1 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 4, 2 ].X = Convert.ToInt32( 90*scalefac );
            this.start[ 4, 2 ].Y = Convert.ToInt32( 130*scalefac );
            this.start[ 4, 2 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 4, 2 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 4, 3 ].X = Convert.ToInt32( 124*scalefac );
            this.start[ 4, 3 ].Y = Convert.ToInt32( 130*scalefac );
            this.start[ 4, 3 ].Width = Convert.ToInt32( 32*scalefac );
            this.start[ 4, 3 ].Height = Convert.ToInt32( 32*scalefac );


            // Row 5 holds two wide keys; its columns 2 and 3 keep empty rectangles, which contain
            // no point.
            this.start[ 5, 0 ].X = Convert.ToInt32( 6*scalefac );
            this.start[ 5, 0 ].Y = Convert.ToInt32( 166*scalefac );
            this.start[ 5, 0 ].Width = Convert.ToInt32( 77*scalefac );
            this.start[ 5, 0 ].Height = Convert.ToInt32( 32*scalefac );

            this.start[ 5, 1 ].X = Convert.ToInt32( 84*scalefac );
            this.start[ 5, 1 ].Y = Convert.ToInt32( 166*scalefac );
            this.start[ 5, 1 ].Width = Convert.ToInt32( 76*scalefac );
            this.start[ 5, 1 ].Height = Convert.ToInt32( 32*scalefac );

            // Every cell starts empty so that cells without a key give an empty string instead of
            // null.
            for ( var x = 0; x < 6; x++ )
            {
                for ( var y = 0; y < 4; y++ )
                {
                    this.s[ x, y ] = "";
                }
            }

            // Labels of one letter are commands, not characters: c clears, x cancels, b deletes
            // the last character, e enters.
            this.s[ 1, 0 ] = ".";
            this.s[ 1, 1 ] = "1";
            this.s[ 1, 2 ] = "2";
            this.s[ 1, 3 ] = "3";

            this.s[ 2, 0 ] = ",";
            this.s[ 2, 1 ] = "4";
            this.s[ 2, 2 ] = "5";
            this.s[ 2, 3 ] = "6";

            this.s[ 3, 0 ] = "c";
            this.s[ 3, 1 ] = "7";
            this.s[ 3, 2 ] = "8";
            this.s[ 3, 3 ] = "9";

            this.s[ 4, 0 ] = "x";
            this.s[ 4, 1 ] = "+";
            this.s[ 4, 2 ] = "0";
            this.s[ 4, 3 ] = "-";

            this.s[ 5, 0 ] = "b";
            this.s[ 5, 1 ] = "e";
        }

        /// <summary>
        /// Returns the label of the rectangle holding the point, or an empty string when none does;
        /// if rectangles overlapped, the last in row and column order would win.
        /// </summary>
        private string box_selected( Point mouse )
        {
            var retval = "";

            for ( var x = 0; x < 6; x++ )
            {
                for ( var y = 0; y < 4; y++ )
                {
                    if ( this.start[ x, y ].Contains( mouse ) )
                    {
                        retval = this.s[ x, y ];
                    }
                }
            }

            return retval;
        }

        /// <summary>
        /// Decides whether a tapped label should be added as a character; command labels and the
        /// comma are refused, and the rest must keep the joined text valid.
        /// </summary>
        private bool is_printable( string selected )
        {
            if ( selected == "c" || selected == "x" || selected == "b" || selected == "e" || selected == "" ) return false;

            else if ( selected == "," )
                return false;
            else
            {
                // Validates the text as it would be after adding the character, so "12" plus "."
                // is checked as "12."; when that check fails it beeps and refuses.
                var temp = this.assemble_string();
                temp += selected;

                if ( !this.Validate_input( temp ) )
                {
                    Sounds.PlayBeep( oursounds.beep );
                    return false;
                }
                else return true;
            }
        }

        /// <summary>
        /// Empties the entered text and puts the cursor back at the display start.
        /// </summary>
        private void clear()
        {
            this.items.Clear();
            this.cursor = new Point( this.start[ 0, 0 ].Left, this.start[ 0, 0 ].Top + 2 );
            this.keypadbox.Invalidate();
        }

        /// <summary>
        /// Deletes the last character and moves the cursor to just after the new last item, or back
        /// to the display start when nothing is left.
        /// </summary>
        private void backspace()
        {
            if ( this.items.Count > 0 )
            {
                this.items.RemoveAt( this.items.Count - 1 );
            }

            if ( this.items.Count == 0 ) this.cursor = new Point( this.start[ 0, 0 ].Left,
                this.start[ 0, 0 ].Top + Convert.ToInt32( 2*this.scale ) );

            else
            {
                var item = this.items[ this.items.Count - 1 ];
                this.cursor = item.Next_Pos();
            }

            this.keypadbox.Invalidate();
        }

        private void keypadbox_MouseDown( object sender, MouseEventArgs e )
        {
            var mouse = new Point( e.X, e.Y );
        }

        /// <summary>
        /// Main input path: the tapped label is either added as a character or handled as one of
        /// the c, b, x or e commands.
        /// </summary>
        private void keypadbox_MouseUp( object sender, MouseEventArgs e )
        {
            var mouse = new Point( e.X, e.Y );
            var selection = this.box_selected( mouse );

            if ( selection == "" ) return;

            if ( this.is_printable( selection ) )
            {
                // The item is placed at the current cursor; an item that reports itself invalid
                // gets a different beep and is dropped.
                var new_item = new keypaditem( this.cursor, selection );

                if ( !new_item.isvalid() )
                {
                    Sounds.PlayBeep( oursounds.plop );
                }
                else
                {
                    Sounds.PlayBeep( oursounds.click );
                    this.items.Add( new_item );
                    // The next character will be drawn right after this one.
                    this.cursor = new_item.Next_Pos();
                    this.keypadbox.Invalidate();
                }
            }
            else if ( selection == "c" )
            {
                Sounds.PlayBeep( oursounds.click );
                this.clear();
            }
            else if ( selection == "b" )
            {
                Sounds.PlayBeep( oursounds.click );
                this.backspace();
            }
            else if ( selection == "x" )
            {
                Sounds.PlayBeep( oursounds.click );
                // Cancel leaves the value fields as they were.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else if ( selection == "e" )
            {
                //this will only exit if 
                //the value constructed from the string is valid.

                var temp = this.assemble_string();

                // Closing needs a successful conversion; on failure the form stays open, and
                // update_values may already have shown a message.
                if ( !this.update_values( temp ) )
                {
                    Sounds.PlayBeep( oursounds.plop );
                }
                else
                {
                    Sounds.PlayBeep( oursounds.click );
                    // Laser data goes back to its usual destination only on a successful Enter.
                    global.LaserDataGoesTo = LASER_Data_Goes_To.Position;
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Redraws every entered character at the position it was given when added; each change to
        /// items calls Invalidate to trigger this.
        /// </summary>
        private void keypadbox_Paint( object sender, PaintEventArgs e )
        {
            foreach ( var item in this.items )
            {
                item.draw( e.Graphics );
            }
        }

        /// <summary>
        /// Joins the ids of all items in entry order, giving an empty string when nothing has been
        /// entered.
        /// </summary>
        private string assemble_string()
        {
            var retval = "";

            foreach ( var item in this.items )
            {
                retval += item.id;
            }

            return retval;
        }

        /// <summary>
        /// Empty text is always refused; any other text is passed to the pattern for the current
        /// type.
        /// </summary>
        private bool Validate_input( string s )
        {
            if ( s == string.Empty )
            {
                return false;
            }
            else
            {
                var match = this.m_Regex.IsMatch( s );
                if ( match )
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
        /// Converts the text into the value field of the current type and returns whether that
        /// worked; no value field changes on failure.
        /// </summary>
        private bool update_values( string valid_string )
        {
            try
            {
                switch ( this.ktype )
                {
                    case keypadtype.integer:
                        if ( !global.isvalidint( valid_string ) )
                        {
                            MessageBox.Show( "For some reason the string: " + valid_string +
                                " is not a valid integer. Please revise" );
                            return false;
                        }
                        else
                        {
                            this.intval = global.getint( valid_string );
                        }
                        break;

                    case keypadtype.unsigned_integer:
                        // Unsigned input is read through the signed integer helpers, then zero and
                        // negative values are refused, so "0" fails and "+5" gives 5.
                        if ( !global.isvalidint( valid_string ) )
                        {
                            MessageBox.Show( "For some reason the string: " + valid_string +
                                " is not a valid unsigned integer. Please revise" );
                            return false;
                        }
                        var uint_temp = global.getint( valid_string );
                        if ( uint_temp <= 0 )
                        {
                            MessageBox.Show( "The string: " + valid_string +
                                " is not a valid unsigned integer. Please revise" );
                            return false;
                        }
                        this.uintval = (uint)uint_temp;

                        break;

                    case keypadtype.numeric:
                        if ( !global.isvaliddouble( valid_string ) )
                        {
                            MessageBox.Show( "For some reason the string: " + valid_string +
                                " is not a valid numeric. Please revise" );
                            return false;
                        }
                        else
                        {
                            this.doubleval = global.getdouble( valid_string );
                        }
                        break;

                    // Types without a case here are refused, so Enter cannot close the form for
                    // them.
                    default:
                        return false;
                }
            }
            catch ( Exception ex )
            {
                MessageBox.Show( "There is an error converting a string to a number:- " + ex.Message );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Entry point for laser data pushed from outside through global.keypadform. Outside a
        /// measurement the text replaces the display; during one, the three readings are stored for
        /// LaserBox_MouseUp to read.
        /// </summary>
        public void ExternalStringInput( string InputString, double Hz, double V, double Dis )
        {
            if ( this.LaserDataIs == KeypadLaserDataIs.StraighttoKeypad )
            {
                this.clear();// just in case need to clear keypad

                // The return value is ignored, so the value field only changes when the text
                // converts.
                this.update_values( InputString ); // so that new values ( according to format)
                // will go in

                for ( var n = 0; n < InputString.Length; n++ ) // also need to do this.
                {
                    var AddThisIn = InputString.Substring( n, 1 );

                    var new_item = new keypaditem( this.cursor, AddThisIn );

                    this.items.Add( new_item );
                    this.cursor = new_item.Next_Pos();
                    this.keypadbox.Invalidate();
                }
            }
            else
            {
                this.LastLaserValue_Hz = Hz;
                this.LastLaserValue_V = V;
                this.LastLaserValue_D = Dis;
            }
        }

        /// <summary>
        /// Shows a computed result: it is formatted with three decimals using global.format, stored
        /// as the value, and drawn character by character, replacing any earlier text.
        /// </summary>
        private void PutnewnumberonKeypad( double InDoub )
        {
            var InputString = InDoub.ToString( "F3", global.format );

            this.clear();// just in case need to clear keypad

            this.update_values( InputString ); // so that new values ( according to format)
            // will go in

            for ( var n = 0; n < InputString.Length; n++ ) // also need to do this.
            {
                var AddThisIn = InputString.Substring( n, 1 );

                var new_item = new keypaditem( this.cursor, AddThisIn );

                this.items.Add( new_item );
                this.cursor = new_item.Next_Pos();
                this.keypadbox.Invalidate();
            }
        }

        /// <summary>
        /// Runs one laser measurement chosen by which quarter of the strip was tapped, shows the
        /// result on the keypad, and ends with laser data going to the display again.
        /// </summary>
        private void LaserBox_MouseUp( object sender, MouseEventArgs e )
        {
            var mouse = new Point( e.X, e.Y );
            // Integer division splits the strip into four equal parts; at width 228 each part is
            // 57 pixels, so a tap at x = 120 gives 120 / 57 = 2.
            var selected = Convert.ToString( Convert.ToInt32( mouse.X/( this.LaserBox.Width/4 ) ) );
            // so 0 to 3 left to right.

            double Hz, V, Dis, Hz1, V1, Dis1, H, hheightD, hheightA, heightD;
            double BRHeightfromTZenAndDis, BCheightfromTZenAndDis, rheightD, rheightA;
            double slopedis;
            double planedis, reach;
            double D, EndD, EndDA, DA, BRh, BCh;
            GISRecorder2.coord StartPoint, EndPoint;
            double BeginCPow, PowH;
            string whichcombotreeheight;
            string[] sTreeChoices;
            Bitmap BitmapToDisplay;
            MessageBoxCustom box;
            string[] parts;
            double ReticulePart, rheight;
            switch ( selected )
            {
                // Height from two shots: top, then bottom.
                case "0":

                    // Each shot follows the same steps: set the target state, reset the three
                    // fields to -1, show the prompt, then read the fields, relying on
                    // ExternalStringInput to fill them before the prompt returns.
                    this.LaserDataIs = KeypadLaserDataIs.HeightTop;
                    this.LastLaserValue_Hz = -1;
                    this.LastLaserValue_V = -1;
                    this.LastLaserValue_D = -1;
                    MessageBoxCustom.NiceLaserMessageBox( " Shoot Top", "TreeTop.png" );
                    Hz = this.LastLaserValue_Hz;
                    V = this.LastLaserValue_V;
                    Dis = this.LastLaserValue_D;

                    // A shot counts as taken when any of the three fields moved off -1; if not,
                    // the measurement stops here and nothing is shown.
                    if ( Hz != -1 || V != -1 || Dis != -1 )
                    {
                        this.LaserDataIs = KeypadLaserDataIs.HeightBot;
                        this.LastLaserValue_Hz = -1;
                        this.LastLaserValue_V = -1;
                        this.LastLaserValue_D = -1;
                        MessageBoxCustom.NiceLaserMessageBox( " Shoot Bottom", "TreeBot.png" );
                        Hz1 = this.LastLaserValue_Hz;
                        V1 = this.LastLaserValue_V;
                        Dis1 = this.LastLaserValue_D;
                        if ( Hz1 != -1 || V1 != -1 || Dis1 != -1 )
                        {
                            // Subtracts the vertical parts of the two shots; if cos_degree(60) is
                            // 0.5 and cos_degree(90) is 0, a top shot of 20 at 60 and a bottom
                            // shot of 20 at 90 give 10 - 0 = 10.
                            H = Dis*global.cos_degree( V ) - Dis1*global.cos_degree( V1 );
                            // so H is the height, assuming earth is flattish

                            var retPow = H;

                            this.PutnewnumberonKeypad( retPow );
                        }
                    }
                    break;
                // Three shots: top, middle, then bottom.
                case "1":


                    this.LaserDataIs = KeypadLaserDataIs.HeightTop;
                    this.LastLaserValue_Hz = -1;
                    this.LastLaserValue_V = -1;
                    this.LastLaserValue_D = -1;
                    MessageBoxCustom.NiceLaserMessageBox( " Shoot Top", "TreeTop.png" );
                    hheightD = this.LastLaserValue_Hz;
                    hheightA = this.LastLaserValue_V;
                    heightD = this.LastLaserValue_D;
                    if ( hheightD != -1 || hheightA != -1 || heightD != -1 )
                    {
                        this.LaserDataIs = KeypadLaserDataIs.HeightMiddle;
                        this.LastLaserValue_Hz = -1;
                        this.LastLaserValue_V = -1;
                        this.LastLaserValue_D = -1;
                        MessageBoxCustom.NiceLaserMessageBox( "Shoot Middle", "TreeMid.png" );
                        BRHeightfromTZenAndDis = this.LastLaserValue_Hz;
                        BCheightfromTZenAndDis = this.LastLaserValue_V;
                        slopedis = this.LastLaserValue_D;
                        if ( BRHeightfromTZenAndDis != -1 || BCheightfromTZenAndDis != -1 || slopedis != -1 )
                        {
                            this.LaserDataIs = KeypadLaserDataIs.HeightBot;
                            this.LastLaserValue_Hz = -1;
                            this.LastLaserValue_V = -1;
                            this.LastLaserValue_D = -1;
                            MessageBoxCustom.NiceLaserMessageBox( " Shoot Bottom", "TreeBot.png" );
                            rheightD = this.LastLaserValue_Hz;
                            rheightA = this.LastLaserValue_V;
                            rheight = this.LastLaserValue_D;
                            if ( rheightD != -1 || rheightA != -1 || rheight != -1 )
                            {
                                H = slopedis*global.cos_degree
                                                 (
                                                     BCheightfromTZenAndDis);
                                
                                // Both ratios are sin over cos of (90 - angle); at 45 each ratio
                                // is 1, so a middle distance of 30 and a bottom distance of 10
                                // give 30 - 10 = 20.
                                planedis = global.sin_degree(  90-hheightA )/global.cos_degree(  90-hheightA  );

                                reach = global.sin_degree(  90-rheightA )/global.cos_degree(  90-rheightA  );

                                BeginCPow = slopedis*planedis - rheight*reach;
                                var retPow = BeginCPow;

                                this.PutnewnumberonKeypad( retPow );

                            }
                        }

                    }
                    break;
                // Horizontal distance between two points, each taken with its own start or end
                // shot.
                case "2":

                    this.LaserDataIs = KeypadLaserDataIs.HeightTop;
                    this.LastLaserValue_Hz = -1;
                    this.LastLaserValue_V = -1;
                    this.LastLaserValue_D = -1;
                    MessageBoxCustom.NiceLaserMessageBox( " Shoot Start", "LaserDistBegin1.png" );
                    BRHeightfromTZenAndDis = this.LastLaserValue_Hz;
                    BCheightfromTZenAndDis = this.LastLaserValue_V;
                    slopedis = this.LastLaserValue_D;
                    if ( BRHeightfromTZenAndDis != -1 || BCheightfromTZenAndDis != -1 || slopedis != -1 )
                    {
                        this.LaserDataIs = KeypadLaserDataIs.HeightBot;
                        this.LastLaserValue_Hz = -1;
                        this.LastLaserValue_V = -1;
                        this.LastLaserValue_D = -1;
                        MessageBoxCustom.NiceLaserMessageBox( " Shoot End", "LaserDistEnd.png" );
                        rheightD = this.LastLaserValue_Hz;
                        rheightA = this.LastLaserValue_V;
                        rheight = this.LastLaserValue_D;
                        if ( rheightD != -1 || rheightA != -1 || rheight != -1 )
                        {
                            // Each shot becomes a point: its distance times the sine of the
                            // vertical angle gives the horizontal reach, that reach is split by
                            // the sine and cosine of the horizontal angle into x and y, and
                            // distance times the cosine of the vertical angle gives z.
                            D = slopedis*global.sin_degree(
                                            BCheightfromTZenAndDis);
                            DA = D*global.sin_degree(BRHeightfromTZenAndDis);
                            BRh = D*global.cos_degree(BRHeightfromTZenAndDis);
                            EndD = rheight*global.sin_degree
                                            (
                                                rheightA);
                            EndDA = EndD*global.sin_degree( rheightD );
                            BCh = EndD*global.cos_degree( rheightD );
                            StartPoint = new GISRecorder2.coord( DA, BRh, slopedis*global.cos_degree(BCheightfromTZenAndDis) );
                            EndPoint = new GISRecorder2.coord( EndDA, BCh, rheight*global.cos_degree(rheightA) );
                            reach = global.distancexy( StartPoint, EndPoint );
                            planedis = global.distancexyz( StartPoint, EndPoint );
                            // The value shown is the distance from global.distancexy between the
                            // two points.
                            PowH = reach;
                            var retPow = PowH;
                            this.PutnewnumberonKeypad( retPow );
                        }
                    }
                    break;
                // Height from a single middle shot plus a reticule reading picked from a list.
                case "3":
                    this.LaserDataIs = KeypadLaserDataIs.HeightMiddle;
                    this.LastLaserValue_Hz = -1;
                    this.LastLaserValue_V = -1;
                    this.LastLaserValue_D = -1;
                    MessageBoxCustom.NiceLaserMessageBox( " Shoot Middle", "TreeMid.png" );
                    rheightD = this.LastLaserValue_Hz;
                    rheightA = this.LastLaserValue_V;
                    rheight = this.LastLaserValue_D;
                 
                    if ( rheightD != -1 || rheightA != -1 || rheight != -1 )
                    {
                        // The middle shot gives the horizontal distance to the tree, the slope
                        // distance times the sine of the zenith angle.
                        H = rheight*global.sin_degree(
                                        rheightA);
                        // H is the horizontal distance
                        whichcombotreeheight = "";
                        // Each choice ends with "=" and a number; the text after "=" is the angle
                        // used for the height.
                        sTreeChoices = new string[]
                                       {
                                           "0 & 1 =  0.25",
                                           "0 & 2  = 0.5",
                                           "0 & 3  = 0.6",
                                           "0 & 4  = 0.75",
                                           "1 & 2 = 1.1",
                                           "1 & 3 = 1.35",
                                           "1 & 4 = 1.65",
                                           "2 & 3 = 1.9",
                                           "2 & 4 = 2.4",
                                           "3 & 4 = 3.0"
                                       };

                        BitmapToDisplay =
                            MessageBoxCustom.get_bitmapfile(
                                "MessageBoxBackgroundBig.png");

                        box =
                            new MessageBoxCustom(
                                MessageBoxCustom.get_bitmapfile(
                                    "MessageBoxBackgroundBig.png"),
                                MessageBoxCustom.get_bitmapfile(
                                    "YesStandard.png"),
                                MessageBoxCustom.get_bitmapfile(
                                    "YesPressed.png"),
                                MessageBoxCustom.get_bitmapfile(
                                    "No.png"),
                                MessageBoxCustom.get_bitmapfile(
                                    "NoPressed.png"),
                                Color.Black, sTreeChoices,
                                ref whichcombotreeheight,
                                MessageBoxCustom.get_bitmapfile(
                                    "reticule.png"))
                                {
                                    Message = " Reticule Reading "
                                };

                        if ( box.ShowDialog() == DialogResult.OK )
                        {
                            whichcombotreeheight = box.ComboBoxSelectedString; //this is accessing it from MessageBox

                            // Every listed choice is longer than 10 characters, so this only skips
                            // an empty or short selection.
                            if ( whichcombotreeheight.Length > 10 )
                            {
                                parts = whichcombotreeheight.Split( new[] { '=' } );
                                if ( parts.Length > 1 )
                                {
                                    // Parsed with the invariant culture so that "." is the decimal
                                    // separator whatever global.format uses; the leading space
                                    // after "=" is allowed by the default parse.
                                    ReticulePart = Convert.ToDouble( parts[ 1 ], CultureInfo.InvariantCulture );
                                    if ( H > 0 && ReticulePart > 0 )
                                    {
                                        ReticulePart = ReticulePart/2;
                                        // Half the reading is treated as an angle in degrees on
                                        // each side of the level line; for "0 & 2 = 0.5" and a
                                        // horizontal distance of 40 this gives 40 * tan(0.25
                                        // degrees) * 2, about 0.349.
                                        rheight = H*Math.Tan( global.DegreesToRadians( ReticulePart ) )*2;
                                        // so now we have the correct 
                                        // height, and this should be it.

                                        this.PutnewnumberonKeypad( rheight );
                                    }
                                }
                            }
                        }
                        else
                        {
                            box.Dispose();
                        }
                    }
                    break;
            }
            // Runs whatever the tap did, even after a cancelled or incomplete measurement, so
            // later laser input goes to the display again.
            this.LaserDataIs = KeypadLaserDataIs.StraighttoKeypad;
        }

        /// <summary>
        /// Applies the scale from setup to the form size; Convert.ToInt16 limits each side to
        /// 32767.
        /// </summary>
        private void keypad_Load( object sender, EventArgs e )
        {
            //scale the form and pass onto the picture box
            this.Size = new Size( Convert.ToInt16( this.Size.Width*this.scale ),
                Convert.ToInt16( this.Size.Height*this.scale ) );
        }

        /// <summary>
        /// Adds the first character of the text at the cursor without the pattern check, so
        /// hardware keys can enter text that taps would refuse.
        /// </summary>
        private void AddOneKey( string InputString )
        {
            var AddThisIn = InputString.Substring( 0, 1 );

            var new_item = new keypaditem( this.cursor, AddThisIn );

            this.items.Add( new_item );
            this.cursor = new_item.Next_Pos();
            this.keypadbox.Invalidate();
        }

        /// <summary>
        /// Hardware-key input: the number row and the decimal keys add characters, and two of the
        /// device's center-button codes control the laser.
        /// </summary>
        private void keypad_KeyUp( object sender, KeyEventArgs e )
            // Events that occur when key is pressed.
        {
            var DoTSensor = false;

            if ( e.KeyCode == Keys.D0 ) this.AddOneKey( "0" );
            if ( e.KeyCode == Keys.D1 ) this.AddOneKey( "1" );
            if ( e.KeyCode == Keys.D2 ) this.AddOneKey( "2" );
            if ( e.KeyCode == Keys.D3 ) this.AddOneKey( "3" );
            if ( e.KeyCode == Keys.D4 ) this.AddOneKey( "4" );
            if ( e.KeyCode == Keys.D5 ) this.AddOneKey( "5" );
            if ( e.KeyCode == Keys.D6 ) this.AddOneKey( "6" );
            if ( e.KeyCode == Keys.D7 ) this.AddOneKey( "7" );
            if ( e.KeyCode == Keys.D8 ) this.AddOneKey( "8" );
            if ( e.KeyCode == Keys.D9 ) this.AddOneKey( "9" );

            if ( e.KeyCode == Keys.Decimal ) this.AddOneKey( "." );
            // Key value 190 is the period key on the main keyboard, treated the same as the keypad
            // decimal key.
            if ( e.KeyValue == 190 ) this.AddOneKey( "." );

            //27 is the center button double click
            if ( e.KeyValue == 27 )
            {
                if ( !DoTSensor ) //to prevent reiteration.
                {
                    // Flips the stored beam state and sends it to the laser, so each double click
                    // turns the beam on or off.
                    global.laser_beam_on = !global.laser_beam_on;
                    global.laser_inbuilt_set_beam( global.laser_beam_on );
                    // this toggles the beam on the Nextprism, but not the sensitivity.
                }
            }
            //13 is the center button single click
            else if ( e.KeyValue == 13 )
            {
                if ( DoTSensor ) return;
                DoTSensor = true;
                // A single center click is passed on to the laser as code 27; DoTSensor stays set
                // while that call runs.
                global.laser_inbuilt_click( 27 );

                DoTSensor = false;
            }
            this.keypadbox.Invalidate();
        }
    }
}
