/*
 * Shows a borderless, maximised dialog that draws a background bitmap centred on the screen, with
 * one colour keyed out as transparent. The text sits under an optional photo, and the dialog can
 * add OK/Cancel image buttons, a combo box, or a countdown clock that closes it through a one-shot
 * timer. Because the Background setter centres on the form's Width and Height, each constructor
 * sets Size first. The Message layout reads rectangle, font and photo, so it has to come after
 * those are set. Callers read the outcome from DialogResult and ComboBoxSelectedString. The static
 * Nice* helpers just show a standard MessageBox.
 */
namespace GISRecorderMobile
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    public class MessageBoxCustom : System.Windows.Forms.Form, System.IDisposable
    {

        /// <summary>
        /// Pixel gap used between the photo and the top of the background, between the photo and
        /// the text, and as the inset for Info text.
        /// </summary>
        private const int margin = 10;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components = null;
        private System.Drawing.Bitmap outerBackground;
        private System.Drawing.Imaging.ImageAttributes transparency;
        private System.Drawing.Rectangle rectangle;
        private System.Drawing.RectangleF textLayoutRectangle;
        private System.Drawing.Font font;
        private System.Drawing.Brush brush;
        /// <summary>
        /// Makes sure OnPaint draws the screen-sized outer bitmap only once, on the first paint.
        /// </summary>
        private bool isOuterBackgroundPainted = false;
        private ImageButton OK;
        private ImageButton Cancel;
        private PictureBox photo;
        private ComboBox CBox;
        private System.Drawing.Bitmap background;
        private string message;
        /// <summary>
        /// A nonzero value means a timed close is pending; timer1_Tick sets it to zero so the close
        /// logic runs once.
        /// </summary>
        private int TimerInterval = 0 ;
            private SriClocks.DigitalClockCtrl digitalClockCtrl2;
        /// <summary>
        /// Set by SelectedValueChanged to the chosen combo item; it stays empty if nothing is
        /// picked.
        /// </summary>
        public string ComboBoxSelectedString = "";

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// timer1 is created with its Tick wired but left disabled; only the timed constructors set
        /// its interval and enable it. The ClientSize set here is replaced when the constructors
        /// set Size to the primary screen.
        /// </summary>
        private void InitializeComponent()
        {
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // MessageBoxCustom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 240);
            this.ControlBox = false;
            this.Name = "MessageBoxCustom";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Centres the bitmap on the form. On a 480x640 form a 400x300 bitmap gives rectangle
        /// (40,170,400,300), because 240-200=40 and 320-150=170. This setter reads Width and
        /// Height, so it has to be called after Size is set. A null value throws on value.Width.
        /// </summary>
        public System.Drawing.Bitmap Background
        {
            set
            {
                background = value;
                rectangle = new System.Drawing.Rectangle(this.Width / 2 - value.Width / 2, this.Height / 2 - value.Height / 2, value.Width, value.Height);
            }
        }

        /// <summary>
        /// The text is centred in the background rectangle using integer division, or starts 2 px
        /// in when it is wider than the rectangle. With rectangle left 40 and width 400, text 100
        /// wide gives x = 150 + 40 = 190. It goes below the photo when the photo is on the form, or
        /// at y 10 otherwise, and the layout box is exactly the measured text size.
        /// </summary>
        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
                Size size = DrawingHelper.GetStringRectangle(this, message, font);
                float x;

                if (size.Width > rectangle.Width)
                    x = 2;
                else
                    x = (rectangle.Width - size.Width) / 2;

                x += rectangle.Left;

                float y;

                if (this.Controls.Contains(photo))
                    y = photo.Bottom + margin;
                else
                    y = 10;

                textLayoutRectangle = new System.Drawing.RectangleF(x, y, size.Width, size.Height);
            }
        }

        /// <summary>
        /// The text box fills the background rectangle inset by margin at the top-left, and
        /// shrinking by 20 leaves the same 10 px at the right and bottom, so long text wraps inside
        /// the background.
        /// </summary>
        public string Info
        {
            set
            {
                message = value;
                textLayoutRectangle = new System.Drawing.RectangleF(rectangle.Left + margin, rectangle.Top + margin,
                                                 rectangle.Width - 20, rectangle.Height - 20);
            }
        }

        /// <summary>
        /// Returns null when the file is missing or unreadable. The stream stays open because a
        /// Bitmap built from a stream needs that stream for the bitmap's whole life.
        /// </summary>
        public static System.Drawing.Bitmap get_bitmapfile(string name)
        {
            string imagepath = GISRecorder2.global.ImageDir() + @"\" + name;
            try
            {
                System.IO.FileStream fstream = new System.IO.FileStream(imagepath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(fstream);
                return bitmap;
            }
            catch
            {
                return null;
            }
        }

        public static void NiceMessageBox(string Question)
        {
            System.Windows.Forms.MessageBox.Show(Question);
        }

         /// <summary>
         /// Shows a standard modal MessageBox that stays until the user dismisses it.
         /// </summary>
         public static void NiceTimedMessageBox(string Question, int miliseconds)
        {
            System.Windows.Forms.MessageBox.Show(Question);
        }

            public static void NiceTimedMessageCountdownBox(string Question, int miliseconds, string picture)
        {
            System.Windows.Forms.MessageBox.Show(Question);
        }

        /// <summary>
        /// Button2 is the default, so pressing Enter picks No. Any result other than Yes, including
        /// closing the box, returns false.
        /// </summary>
        public static bool NiceYNMessageBox(string Question, string fname)
        {
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(Question, "", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            if (result == System.Windows.Forms.DialogResult.Yes)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Shows the question and returns false whatever the user does.
        /// </summary>
        public static bool NiceLaserMessageBox(string Question, string fname /*-------------are not used*/)
        {
            System.Windows.Forms.MessageBox.Show(Question);
            return false;
        }


        /// <summary>
        /// A click anywhere on the form closes it.
        /// </summary>
        public MessageBoxCustom(System.Drawing.Bitmap background, System.Drawing.Color transparentColor)
        {
            InitializeComponent();
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Size = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size;
            outerBackground = new System.Drawing.Bitmap(this.Size.Width, this.Size.Height);
            this.Background = background;
            transparency = new System.Drawing.Imaging.ImageAttributes();
            transparency.SetColorKey(transparentColor, transparentColor);
            font = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
            brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            this.Click += (sender, e) =>
            {
                this.Close();
            };
        }

        /// <summary>
        /// Countdown version: the clock and timer1 both run for miliseconds. When timer1 fires,
        /// timer1_Tick disposes the clock, sets DialogResult to OK and closes the form. The photo
        /// sits margin pixels below the top of the background.
        /// </summary>
        public MessageBoxCustom(System.Drawing.Bitmap background, System.Drawing.Color transparentColor, int miliseconds, System.Drawing.Bitmap picture)
        {
            InitializeComponent();
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Size = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size;
            outerBackground = new System.Drawing.Bitmap(this.Size.Width, this.Size.Height);
            this.Background = background;
            transparency = new System.Drawing.Imaging.ImageAttributes();
            transparency.SetColorKey(transparentColor, transparentColor);
            font = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
            brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            //----DigitalClock
            digitalClockCtrl2 = new SriClocks.DigitalClockCtrl();
            digitalClockCtrl2.CountDownTime = miliseconds;
            digitalClockCtrl2.Name = "digitalClockCtrl2";
            digitalClockCtrl2.Size = new System.Drawing.Size(157, 49);
            // The clock is centred horizontally and its bottom sits 40 px above the bottom of the
            // background, so with a bottom of 470 its top is at 470 - (49 + 40) = 381.
            digitalClockCtrl2.Location = new System.Drawing.Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - digitalClockCtrl2.Size.Width / 2, rectangle.Bottom - (digitalClockCtrl2.Size.Height + 40));
            digitalClockCtrl2.TabIndex = 0;
            digitalClockCtrl2.Text = "digitalClockCtrl2";
            digitalClockCtrl2.SetClockType = SriClocks.ClockType.CountDown;
            this.Controls.Add(digitalClockCtrl2);
            TimerInterval = miliseconds;
            timer1.Interval = miliseconds;
            timer1.Enabled = true;

            photo = new System.Windows.Forms.PictureBox();
            photo.Image = picture;
            photo.Size = new System.Drawing.Size(70, 80);
            photo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            photo.Location = new System.Drawing.Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - photo.Size.Width / 2, rectangle.Top + margin);
            this.Controls.Add(photo);
        }

        /// <summary>
        /// OK/Cancel version with a photo; it has no timer, so the form stays open until a button
        /// sets DialogResult and closes it.
        /// </summary>
        public MessageBoxCustom(System.Drawing.Bitmap background,
                          System.Drawing.Bitmap bitmapOk,
                          System.Drawing.Bitmap bitmapOkPressed,
                          System.Drawing.Bitmap bitmapCancel,
                          System.Drawing.Bitmap bitmapCancelPressed,
                          System.Drawing.Color transparentColor, System.Drawing.Bitmap picture)
        {
            InitializeComponent();
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Size = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size;
            outerBackground = new System.Drawing.Bitmap(this.Width, this.Height);
            this.Background = background;
            // Both buttons share a y taken from the OK bitmap height, so their tops line up with
            // OK resting on the bottom edge of the background.
            int y = rectangle.Bottom - bitmapOk.Height;
            transparency = new System.Drawing.Imaging.ImageAttributes();
            transparency.SetColorKey(transparentColor, transparentColor);
            font = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
            brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            //buttons
            OK = new ImageButton(bitmapOk, bitmapOkPressed);
            OK.Size = bitmapOk.Size;
            // Centres the pair as one block: with Width 480 and two 80 px buttons, OK starts at
            // 240 - 80 = 160 and Cancel starts at OK.Right, 240.
            OK.Location = new System.Drawing.Point(this.Width / 2 - (bitmapOk.Width + bitmapCancel.Width) / 2, y);
            OK.Click += new System.EventHandler(Ok_Click);
            this.Controls.Add(OK);

            Cancel = new ImageButton(bitmapCancel, bitmapCancelPressed);
            Cancel.Size = bitmapCancel.Size;

            Cancel.Location = new System.Drawing.Point(OK.Right, y);
            Cancel.Click += new System.EventHandler(Cancel_Click);
            this.Controls.Add(Cancel);

            //photo
            photo = new System.Windows.Forms.PictureBox();
            photo.Image = picture;
            photo.Size = new System.Drawing.Size(70, 80);
            photo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            photo.Location = new System.Drawing.Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - photo.Size.Width / 2, rectangle.Top + margin);
            this.Controls.Add(photo);
        }

        /// <summary>
        /// Same layout as the OK/Cancel version, plus a combo box centred horizontally just below
        /// the middle of the screen. Picking an item records its string and sets DialogResult.
        /// </summary>
        public MessageBoxCustom(System.Drawing.Bitmap background,
                          System.Drawing.Bitmap bitmapOk,
                          System.Drawing.Bitmap bitmapOkPressed,
                          System.Drawing.Bitmap bitmapCancel,
                          System.Drawing.Bitmap bitmapCancelPressed,
                          System.Drawing.Color transparentColor, string[] ComboBoxStrings, ref string result
                          , System.Drawing.Bitmap picture)
        {
            InitializeComponent();
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Size = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size;
            outerBackground = new System.Drawing.Bitmap(this.Width, this.Height);
            this.Background = background;
            int y = rectangle.Bottom - bitmapOk.Height;
            transparency = new System.Drawing.Imaging.ImageAttributes();
            transparency.SetColorKey(transparentColor, transparentColor);
            font = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
            brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            //buttons
            OK = new ImageButton(bitmapOk, bitmapOkPressed);
            OK.Size = bitmapOk.Size;
            OK.Location = new System.Drawing.Point(this.Width / 2 - (bitmapOk.Width + bitmapCancel.Width) / 2, y);
            OK.Click += new System.EventHandler(Ok_Click);
            Controls.Add(OK);

            Cancel = new ImageButton(bitmapCancel, bitmapCancelPressed);
            Cancel.Size = bitmapCancel.Size;

            Cancel.Location = new System.Drawing.Point(OK.Right, y);
            Cancel.Click += new System.EventHandler(Cancel_Click);
            Controls.Add(Cancel);

            //photo
            photo = new System.Windows.Forms.PictureBox();
            photo.Image = picture;
            photo.Size = new System.Drawing.Size(70, 80);
            photo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            photo.Location = new System.Drawing.Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - photo.Size.Width / 2, rectangle.Top + margin);
            this.Controls.Add(photo);
            CBox = new ComboBox();
            CBox.Size = new System.Drawing.Size(121, 21);
            CBox.Location = new System.Drawing.Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - CBox.Size.Width / 2, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2 + margin);
            CBox.Name = "CBOX";
            CBox.Size = new System.Drawing.Size(121, 21);
            CBox.TabIndex = 0;
            CBox.Visible = true;
            CBox.SelectedValueChanged += new System.EventHandler(SelectedValueChanged);

            // Items keep the array order; a null array throws here.
            foreach (string s in ComboBoxStrings) CBox.Items.Add(s);
            Controls.Add(CBox);
        }

        /// <summary>
        /// Info version with no buttons: the message is laid out after the photo is added, so it
        /// sits under the photo, and timer1 closes the form after 11000 ms. Because
        /// digitalClockCtrl2 is null here, timer1_Tick only calls Close.
        /// </summary>
        public MessageBoxCustom(string Question, System.Drawing.Bitmap background, System.Drawing.Color transparentColor, System.Drawing.Bitmap picture)
        {
            InitializeComponent();
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Size = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size;

            outerBackground = new System.Drawing.Bitmap(this.Width, this.Height);
            this.Background = background;
            int y = rectangle.Bottom;

            transparency = new System.Drawing.Imaging.ImageAttributes();
            transparency.SetColorKey(transparentColor, transparentColor);
            font = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
            brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            //---no buttons
            photo = new System.Windows.Forms.PictureBox();
            photo.Image = picture;
            photo.Size = new System.Drawing.Size(70, 80);
            photo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            photo.Location = new System.Drawing.Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - photo.Size.Width / 2, rectangle.Top + margin);
            this.Controls.Add(photo);
            Message = Question;
            TimerInterval = 11000;
            timer1.Interval = 11000;
            timer1.Enabled = true;
        }

        /// <summary>
        /// Loads the large background and the named picture from the image directory and keys out
        /// black. If the background file can't be loaded, the Background setter throws on the null
        /// bitmap.
        /// </summary>
        public MessageBoxCustom(string Question, string picturename)
        {
            System.Drawing.Bitmap tmpbackground = get_bitmapfile("MessageBoxBackgroundBig.png");
            System.Drawing.Bitmap tmppicture = get_bitmapfile(picturename);
            System.Drawing.Color transparentColor = System.Drawing.Color.Black;
            Message = Question;
            InitializeComponent();
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Size = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size;

            outerBackground = new System.Drawing.Bitmap(this.Width, this.Height);
            this.Background = tmpbackground;
            int y = rectangle.Bottom;

            transparency = new System.Drawing.Imaging.ImageAttributes();
            transparency.SetColorKey(transparentColor, transparentColor);
            font = new System.Drawing.Font("Arial", 12, System.Drawing.FontStyle.Bold);
            brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            //---no buttons
            photo = new System.Windows.Forms.PictureBox();
            photo.Image = tmppicture;
            photo.Size = new System.Drawing.Size(70, 80);
            photo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            photo.Location = new System.Drawing.Point(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2 - photo.Size.Width / 2, rectangle.Top + margin);
            this.Controls.Add(photo);

            // Set again now that rectangle, font and photo exist, so the text is placed against
            // the final layout.
            Message = Question;
        }

        public void CloseMessageBox()
        {
            this.Close();
        }

        /// <summary>
        /// Shows the form without a modal loop, forces an immediate paint, and then blocks the
        /// calling thread for 4 s. No messages are pumped during that wait, so the form doesn't
        /// respond.
        /// </summary>
        public void ShowMessageBox()
        {
            base.Show();
            this.Refresh();
            delay(4000);
        }

        /// <summary>
        /// A busy spin on Environment.TickCount; zero or negative delays return at once.
        /// </summary>
        private void delay(long tdelay)
        {
            if (tdelay > 0)
            {
                long readytime = System.Environment.TickCount;
                readytime = readytime + tdelay;
                while (System.Environment.TickCount < readytime)
                {
                }
            }
        }

        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog ends the dialog. The cast works
        /// because only strings are added to Items.
        /// </summary>
        private void SelectedValueChanged(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            ComboBoxSelectedString = (string)CBox.SelectedItem;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Halt_timer_and_exit();
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Halt_timer_and_exit();
        }

        /// <summary>
        /// The timer is stopped first so that a later tick can't close the form again or change
        /// DialogResult after a button has set it.
        /// </summary>
        private void Halt_timer_and_exit()
        {
            this.timer1.Enabled = false;
            Hide();
            this.Close();
        }

        /// <summary>
        /// The background is drawn into the centred rectangle with the colour key applied. If the
        /// message is wider than the background minus 20 px, the font drops to Tahoma 10 and then
        /// Tahoma 7. Because the field itself is replaced, later paints keep the smaller font.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!isOuterBackgroundPainted)
            {
                isOuterBackgroundPainted = true;
                DrawingHelper.DrawAlpha(e.Graphics, outerBackground, 120, 0, 0);
            }
            e.Graphics.DrawImage(background,
                       rectangle,
                       0, 0, background.Width, background.Height, GraphicsUnit.Pixel, transparency);
            if (e.Graphics.MeasureString(message, font).Width > background.Width - 20)
                font = new System.Drawing.Font("Tahoma", 10, System.Drawing.FontStyle.Regular);
            if (e.Graphics.MeasureString(message, font).Width > background.Width - 20)
                font = new System.Drawing.Font("Tahoma", 7, System.Drawing.FontStyle.Regular);
            e.Graphics.DrawString(message, font, brush, textLayoutRectangle);
            base.OnPaint(e);
        }

        /// <summary>
        /// Left empty so the form isn't erased before OnPaint draws, leaving whatever is already on
        /// screen behind the transparent parts.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        #region IDisposable Members
        /// <summary>
        /// Explicit interface implementation: it runs when the form is disposed through an
        /// IDisposable reference, such as a using block. It frees the GDI objects and then runs the
        /// normal form disposal.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (outerBackground != null)
                outerBackground.Dispose();

            if (transparency != null)
                transparency.Dispose();

            if (font != null)
                font.Dispose();

            if (brush != null)
                brush.Dispose();

            base.Dispose(true);
        }
         #endregion

        /// <summary>
        /// Acts once because TimerInterval is set to zero. Only the countdown version, which has a
        /// clock, disposes the clock and both bitmaps and sets OK before closing.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (TimerInterval > 0)
            {
                TimerInterval = 0;

                if (digitalClockCtrl2 != null)
                {
                    digitalClockCtrl2.Dispose();
                    this.DialogResult = DialogResult.OK;
                    outerBackground.Dispose();
                    background.Dispose();
                }
                this.Close();
            }
        }

        private void close_on_event(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
