/*
 * A color dialog that edits two colors, front and behind, only one of which is active at a time;
 * clicking a color's swatch makes it active. The palette, the hue slider, the greyscale strip and
 * the RGB spinners each write the picked color into the active field and call Refresh.
 * Picker_Paint fills the palette with the active color's hue at full saturation and mid level,
 * then draws an image over it in m_backBuffer. Palette clicks read their pixel back out of that
 * buffer. Menu items and picture-box buttons close the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace ColorPicker
{
    public class Picker : System.Windows.Forms.Form
    {
        #region Private variables

        private System.Windows.Forms.PictureBox sliderPictureBox;
        private System.Windows.Forms.PictureBox frontPictureBox;
        private System.Windows.Forms.PictureBox backPictureBox;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItemOk;
        private System.Windows.Forms.MenuItem menuItemCancel;
        private System.Windows.Forms.PictureBox pictureBoxGreyScale;
        private System.Windows.Forms.NumericUpDown BlueNumericUpDown;
        private System.Windows.Forms.NumericUpDown GreenNumericUpDown;
        private System.Windows.Forms.NumericUpDown RedNumericUpDown;
        private System.Windows.Forms.Label labelR;
        private System.Windows.Forms.Label labelG;
        private System.Windows.Forms.Label labelB;
        /// <summary>
        /// Palette area in client coordinates; Picker_Paint fills it and Picker_MouseDown tests
        /// clicks against it.
        /// </summary>
        private Rectangle m_paletteRectangle;
        /// <summary>
        /// Off-screen image that Paint draws into before copying it to the form at 0,0, which is
        /// why palette clicks can read pixels from it at form coordinates.
        /// </summary>
        protected Bitmap m_backBuffer;
        protected IImage m_imagingImage;
        private System.Windows.Forms.PictureBox pictureBoxCancel;
        private System.Windows.Forms.PictureBox pictureBoxOK;
        private Image ok_saved_image = null;  
        private Image ok_inverted_image = null;
        private Image cancel_saved_image = null;
        private Image cancel_inverted_image = null;
        /// <summary>
        /// Shared by both picture-box buttons: it is set on press and cleared on release, so a
        /// MouseUp acts only after a recorded MouseDown.
        /// </summary>
        bool mousedown = false;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Public Properties
        public Color FrontColor
        {
            get
            {
                return m_FrontColor;
            }
            set
            {
                m_FrontColor = value;
            }
        }

        public string Caption
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        public Color BehindColor
        {
            get
            {
                return m_BehindColor;
            }
            set
            {
                m_BehindColor = value;
            }
        }

        #endregion

        #region Constructor
        public Picker()
        {
            InitializeComponent();
            // The buffer starts at palette size; OnResize replaces it with one that matches the
            // client area.
            m_paletteRectangle = new Rectangle(2, 2, 202, 152);
            m_backBuffer = new Bitmap(202, 152, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            string mypath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
            // A COM imaging factory is created from its class ID and loads Alpha.png from the
            // application's image folder into m_imagingImage, which Paint draws over the palette.
            Type imagingType = Type.GetTypeFromCLSID(new Guid("327ABDA8-072B-11D3-9D7B-0000F81EF32E"));
            IImagingFactory imagingFactory = (IImagingFactory)Activator.CreateInstance(imagingType);
            imagingFactory.CreateImageFromFile(GISRecorder2.global.ImageDir() + @"\Alpha.png", out m_imagingImage);
        }
        #endregion

        #region Private variables

        Color m_FrontColor = Color.Blue;
        Color m_BehindColor = Color.Yellow;
        /// <summary>
        /// Selects which of m_FrontColor and m_BehindColor the pickers write to and the palette
        /// takes its hue from.
        /// </summary>
        bool m_isFore = true;
        /// <summary>
        /// Set by SetColor while it writes the spinners, so that setFromUpDown ignores the
        /// ValueChanged events this causes.
        /// </summary>
        bool m_pauseChange = false;

        HSL m_hsl = new HSL(Color.Blue);

        #endregion

        #region Events
        /// <summary>
        /// Left empty so the background is not erased before Picker_Paint, which covers the area
        /// with the back buffer instead.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        private void Picker_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (m_backBuffer != null)
            {
                using (Graphics bufferGraphic = Graphics.FromImage(m_backBuffer))
                {

                    bufferGraphic.Clear(BackColor);

                    if (m_isFore)
                    {
                        // Only the hue of the active color survives, because saturation and level
                        // are forced below; (128,64,64) and (255,0,0) both paint a pure red
                        // palette.
                        m_hsl.ColorValue = m_FrontColor;
                    }
                    else
                    {
                        m_hsl.ColorValue = m_BehindColor;
                    }

                    m_hsl.Saturation = 1.0;
                    m_hsl.Level = 0.5F;

                    bufferGraphic.FillRectangle(new SolidBrush(m_hsl.ColorValue), m_paletteRectangle);

                    IntPtr hdc = bufferGraphic.GetHdc();

                   // The third and fourth values are the right and bottom edges, 2 + 202 = 204 and
                   // 2 + 152 = 154, not a width and height.
                   Rectangle rc = new Rectangle(m_paletteRectangle.X, m_paletteRectangle.Y, m_paletteRectangle.Width + m_paletteRectangle.X, m_paletteRectangle.Height + m_paletteRectangle.Y);

                    m_imagingImage.Draw(hdc, ref rc, IntPtr.Zero);

                    // The device context must be released before the Graphics object is used again
                    // or disposed.
                    bufferGraphic.ReleaseHdc(hdc);
                }

                e.Graphics.DrawImage(m_backBuffer, 0, 0);
            }
            else
                e.Graphics.Clear(BackColor);

            frontPictureBox.BackColor = m_FrontColor;
            backPictureBox.BackColor = m_BehindColor;
        }

        protected override void OnResize(EventArgs e)
        {
            // Controls go back to fixed coordinates that match the designer layout, and the buffer
            // is recreated at the new client size so painting and palette clicks cover the whole
            // form.
            SuspendLayout();

            if (m_backBuffer != null)
                m_backBuffer.Dispose();

            labelR.Left = 8;
            labelG.Left = labelR.Left;
            labelB.Left = labelR.Left;

            labelR.Top = 171;
            labelG.Top = labelR.Top + 27;
            labelB.Top = labelG.Top + 27;

            RedNumericUpDown.Left = labelR.Left + 14;
            GreenNumericUpDown.Left = labelG.Left + 14;
            BlueNumericUpDown.Left = labelB.Left + 14;

            RedNumericUpDown.Top = labelR.Top - 3;
            GreenNumericUpDown.Top = labelG.Top - 3;
            BlueNumericUpDown.Top = labelB.Top - 3;

            frontPictureBox.Left = 112;
            frontPictureBox.Top = 168;
            backPictureBox.Left = frontPictureBox.Left + 20;
            backPictureBox.Top = frontPictureBox.Top + 20;

            m_backBuffer = new Bitmap(ClientSize.Width, ClientSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);

            ResumeLayout();
            base.OnResize(e);
        }

        private void sliderPictureBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Color newColor;

            // The slider stretches its image, so control coordinates are scaled to image pixels
            // before GetPixel; an image twice the control's width would map e.X 10 to pixel 20.
            double imageScaleWidth =
                (double)sliderPictureBox.Image.Width /
                (double)sliderPictureBox.Width;

            double imageScaleHeight =
                (double)sliderPictureBox.Image.Height /
                (double)sliderPictureBox.Size.Height;

            newColor = (sliderPictureBox.Image as System.Drawing.Bitmap).
                GetPixel(
                (int)(e.X * imageScaleWidth),
                (int)(e.Y * imageScaleHeight));

            // The spinners are updated first, with change events suppressed, and then the active
            // field takes the picked pixel.
            SetColor(newColor);

            if (m_isFore)
            {
                m_FrontColor = newColor;
            }
            else
            {
                m_BehindColor = newColor;
            }
            Refresh();
        }

        private void SetColor(Color newColor)
        {
            // Each Value assignment below fires ValueChanged; without this flag, setFromUpDown
            // would combine the new red with the old green and blue and store that as the active
            // color.
            m_pauseChange = true;

            RedNumericUpDown.Value = (decimal)newColor.R;
            GreenNumericUpDown.Value = (decimal)newColor.G;
            BlueNumericUpDown.Value = (decimal)newColor.B;
            m_pauseChange = false;

        }
        private void setFromUpDown(object sender, System.EventArgs e)
        {
            // All three spinners share this handler, so a change to any one rebuilds the active
            // color from all three; the designer's 0..255 range keeps FromArgb within bounds.
            if (!m_pauseChange)
            {
                if (m_isFore)
                    m_FrontColor = Color.FromArgb((int)RedNumericUpDown.Value,
                        (int)GreenNumericUpDown.Value,
                        (int)BlueNumericUpDown.Value);
                else
                    m_BehindColor = Color.FromArgb((int)RedNumericUpDown.Value,
                        (int)GreenNumericUpDown.Value,
                        (int)BlueNumericUpDown.Value);
                Refresh();
            }
        }
        private void backPictureBox_Click(object sender, System.EventArgs e)
        {
            // Bringing the swatch to the front shows which color is active; Refresh repaints the
            // palette in that color's hue.
            backPictureBox.BringToFront();
            m_isFore = false;
            Refresh();

        }

        private void frontPictureBox_Click(object sender, System.EventArgs e)
        {
            frontPictureBox.BringToFront();
            m_isFore = true;
            Refresh();

        }

        private void Picker_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point mousePoint = new Point(e.X, e.Y);
            // The rectangle covers x 2..203 and y 2..153, and because the buffer is drawn at 0,0
            // the click point indexes it directly.
            if (m_paletteRectangle.Contains(mousePoint))
            {
                Color newColor = m_backBuffer.GetPixel(e.X, e.Y);
                SetColor(newColor);
                if (m_isFore)
                    m_FrontColor = newColor;
                else
                    m_BehindColor = newColor;
                Refresh();
            }
        }
        #endregion

        /// <summary>
        /// Both menu items set DialogResult before closing, so a caller using ShowDialog can tell
        /// OK from Cancel.
        /// </summary>
        private void menuItemOk_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void menuItemCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Uses the same stretched-image mapping as the slider; the red channel is then copied into
        /// green and blue so the result is always a grey.
        /// </summary>
        private void pictureBoxGreyScale_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Color newColor;
            double imageScaleWidth = (double)pictureBoxGreyScale.Image.Width / (double)pictureBoxGreyScale.Size.Width;
            double imageScaleHeight = (double)pictureBoxGreyScale.Image.Height / (double)pictureBoxGreyScale.Size.Height;
            newColor = (pictureBoxGreyScale.Image as System.Drawing.Bitmap).GetPixel((int)(e.X * imageScaleWidth), (int)(e.Y * imageScaleHeight));
            newColor = Color.FromArgb(newColor.R, newColor.R, newColor.R);
            SetColor(newColor);
            if (m_isFore)
            {
                m_FrontColor = newColor;
            }
            else
            {
                m_BehindColor = newColor;
            }
            Refresh();
        }

        private void Picker_Load(object sender, System.EventArgs e)
        {
            // Loads the front color into the spinners; m_isFore starts true, so they match the
            // active color.
            SetColor(m_FrontColor);
        }

        #region conventional cancel and ok buttons defined bitmaps


        /// <summary>
        /// A press shows the pressed image, and the swap back and the close happen on MouseUp.
        /// </summary>
        private void pictureBoxCancel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
          mousedown = true;
          pictureBoxCancel.Image = cancel_inverted_image;
          pictureBoxCancel.Invalidate();
        }

        private void pictureBoxCancel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
          if (!mousedown) return;
          mousedown = false;
          pictureBoxCancel.Image = cancel_saved_image;
          pictureBoxCancel.Invalidate();
          Close();
        }

        private void pictureBoxOK_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
          mousedown = true;
          pictureBoxOK.Image = ok_inverted_image;
          pictureBoxOK.Invalidate();
        }

        private void pictureBoxOK_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
          if (!mousedown) return;
          mousedown = false;
          pictureBoxOK.Image = ok_saved_image;
          pictureBoxOK.Invalidate();
          DialogResult = DialogResult.OK;
          Close();
        }

        #endregion conventional cancel and ok buttons defined bitmaps

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: the greyscale strip and the slider sit beside the palette at x 206 and
        /// 216, the back swatch is offset from the front one so the two overlap, and each spinner's
        /// maximum is 255.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Picker));
            this.sliderPictureBox = new System.Windows.Forms.PictureBox();
            this.frontPictureBox = new System.Windows.Forms.PictureBox();
            this.backPictureBox = new System.Windows.Forms.PictureBox();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItemOk = new System.Windows.Forms.MenuItem();
            this.menuItemCancel = new System.Windows.Forms.MenuItem();
            this.pictureBoxGreyScale = new System.Windows.Forms.PictureBox();
            this.BlueNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.GreenNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.RedNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.labelR = new System.Windows.Forms.Label();
            this.labelG = new System.Windows.Forms.Label();
            this.labelB = new System.Windows.Forms.Label();
            this.pictureBoxCancel = new System.Windows.Forms.PictureBox();
            this.pictureBoxOK = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // sliderPictureBox
            // 
            this.sliderPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("sliderPictureBox.Image")));
            this.sliderPictureBox.Location = new System.Drawing.Point(216, 2);
            this.sliderPictureBox.Name = "sliderPictureBox";
            this.sliderPictureBox.Size = new System.Drawing.Size(24, 152);
            this.sliderPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.sliderPictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.sliderPictureBox_MouseDown);
            // 
            // frontPictureBox
            // 
            this.frontPictureBox.Location = new System.Drawing.Point(112, 168);
            this.frontPictureBox.Name = "frontPictureBox";
            this.frontPictureBox.Size = new System.Drawing.Size(48, 48);
            this.frontPictureBox.Click += new System.EventHandler(this.frontPictureBox_Click);
            // 
            // backPictureBox
            // 
            this.backPictureBox.Location = new System.Drawing.Point(138, 194);
            this.backPictureBox.Name = "backPictureBox";
            this.backPictureBox.Size = new System.Drawing.Size(48, 48);
            this.backPictureBox.Click += new System.EventHandler(this.backPictureBox_Click);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.menuItemOk);
            this.mainMenu1.MenuItems.Add(this.menuItemCancel);
            // 
            // menuItemOk
            // 
            this.menuItemOk.Text = "Ok";
            this.menuItemOk.Click += new System.EventHandler(this.menuItemOk_Click);
            // 
            // menuItemCancel
            // 
            this.menuItemCancel.Text = "Cancel";
            this.menuItemCancel.Click += new System.EventHandler(this.menuItemCancel_Click);
            // 
            // pictureBoxGreyScale
            // 
            this.pictureBoxGreyScale.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxGreyScale.Image")));
            this.pictureBoxGreyScale.Location = new System.Drawing.Point(206, 2);
            this.pictureBoxGreyScale.Name = "pictureBoxGreyScale";
            this.pictureBoxGreyScale.Size = new System.Drawing.Size(10, 152);
            this.pictureBoxGreyScale.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxGreyScale.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxGreyScale_MouseDown);
            // 
            // BlueNumericUpDown
            // 
            this.BlueNumericUpDown.Location = new System.Drawing.Point(22, 223);
            this.BlueNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.BlueNumericUpDown.Name = "BlueNumericUpDown";
            this.BlueNumericUpDown.Size = new System.Drawing.Size(54, 22);
            this.BlueNumericUpDown.TabIndex = 31;
            this.BlueNumericUpDown.ValueChanged += new System.EventHandler(this.setFromUpDown);
            // 
            // GreenNumericUpDown
            // 
            this.GreenNumericUpDown.Location = new System.Drawing.Point(22, 195);
            this.GreenNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.GreenNumericUpDown.Name = "GreenNumericUpDown";
            this.GreenNumericUpDown.Size = new System.Drawing.Size(54, 22);
            this.GreenNumericUpDown.TabIndex = 30;
            this.GreenNumericUpDown.ValueChanged += new System.EventHandler(this.setFromUpDown);
            // 
            // RedNumericUpDown
            // 
            this.RedNumericUpDown.Location = new System.Drawing.Point(22, 168);
            this.RedNumericUpDown.Maximum = new decimal(new int[] { 255, 0, 0, 0 });
            this.RedNumericUpDown.Name = "RedNumericUpDown";
            this.RedNumericUpDown.Size = new System.Drawing.Size(54, 22);
            this.RedNumericUpDown.TabIndex = 29;
            this.RedNumericUpDown.ValueChanged += new System.EventHandler(this.setFromUpDown);
            // 
            // labelR
            // 
            this.labelR.Location = new System.Drawing.Point(8, 171);
            this.labelR.Name = "labelR";
            this.labelR.Size = new System.Drawing.Size(17, 16);
            this.labelR.Text = "R";
            // 
            // labelG
            // 
            this.labelG.Location = new System.Drawing.Point(8, 198);
            this.labelG.Name = "labelG";
            this.labelG.Size = new System.Drawing.Size(17, 16);
            this.labelG.Text = "G";
            // 
            // labelB
            // 
            this.labelB.Location = new System.Drawing.Point(8, 226);
            this.labelB.Name = "labelB";
            this.labelB.Size = new System.Drawing.Size(17, 16);
            this.labelB.Text = "B";
            // 
            // pictureBoxCancel
            // 
            this.pictureBoxCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxCancel.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxCancel.Image")));
            this.pictureBoxCancel.Location = new System.Drawing.Point(153, 257);
            this.pictureBoxCancel.Name = "pictureBoxCancel";
            this.pictureBoxCancel.Size = new System.Drawing.Size(37, 34);
            this.pictureBoxCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxCancel_MouseDown);
            this.pictureBoxCancel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxCancel_MouseUp);
            // 
            // pictureBoxOK
            // 
            this.pictureBoxOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxOK.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxOK.Image")));
            this.pictureBoxOK.Location = new System.Drawing.Point(196, 257);
            this.pictureBoxOK.Name = "pictureBoxOK";
            this.pictureBoxOK.Size = new System.Drawing.Size(37, 34);
            this.pictureBoxOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxOK.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxOK_MouseDown);
            this.pictureBoxOK.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxOK_MouseUp);
            // 
            // Picker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.GrayText;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBoxCancel);
            this.Controls.Add(this.pictureBoxOK);
            this.Controls.Add(this.BlueNumericUpDown);
            this.Controls.Add(this.GreenNumericUpDown);
            this.Controls.Add(this.RedNumericUpDown);
            this.Controls.Add(this.labelR);
            this.Controls.Add(this.labelG);
            this.Controls.Add(this.labelB);
            this.Controls.Add(this.frontPictureBox);
            this.Controls.Add(this.backPictureBox);
            this.Controls.Add(this.pictureBoxGreyScale);
            this.Controls.Add(this.sliderPictureBox);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "Picker";
            this.Text = "Color";
            this.Load += new System.EventHandler(this.Picker_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.Picker_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Picker_MouseDown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
