/*
 * Provides a modal keypad dialog that collects one number and exposes it through the public
 * intval, uintval or doubleval field, chosen by the keypad type. The number can come from its
 * buttons, from the keyboard or from an external string. Buttons, keys and straight-through
 * external strings all edit the read-only text box, whose TextChanged handler filters the text
 * with ProcessString and parses it with UpdateValues, so the result field follows the display
 * after each change. A constructor picks the type, CommonInit builds the controls and chooses the
 * button images, and setup disables the keys that type cannot use. In the other LaserDataIs modes
 * ExternalStringInput only records three readings. OK, Enter and Cancel clear TopMost through
 * cleanup before setting DialogResult.
 */
namespace PC_calvetraPLOTSTreeIndex
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class Form_keypad : Form
    {
        // Fields
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These are the last external readings. ExternalStringInput stores them only when
        /// LaserDataIs is not StraighttoKeypad, and each constructor starts them at -1.0.
        /// </summary>
        public double LastLaserValue_D;
        public double LastLaserValue_Hz;
        public double LastLaserValue_V;
        /// <summary>
        /// Holds the result of UpdateValues for the last straight-through external string.
        /// </summary>
        private bool lastexternalwasgood;
        /// <summary>
        /// Stays at its default StraighttoKeypad unless assigned, and decides whether
        /// ExternalStringInput writes to the text box or only stores readings.
        /// </summary>
        private Form_KeypadLaserDataIs LaserDataIs;
        /// <summary>
        /// Decides which characters ProcessString keeps, which result field UpdateValues fills and
        /// which buttons setup disables.
        /// </summary>
        private keypadtype ktype;
        private List<string> items;
        private bool parenthelper;
        /// <summary>
        /// Guards textBox_WhichVal_TextChanged, because that handler's own write to Text raises
        /// TextChanged again.
        /// </summary>
        private bool preventreentry;
        /// <summary>
        /// These are the result fields. Only the one matching ktype is parsed from the text, and
        /// the caller reads it after the dialog closes. Until the text first changes, it keeps
        /// whatever the constructor stored.
        /// </summary>
        public double doubleval;
        public int intval;
        public uint uintval;

        private System.Windows.Forms.PictureBox BN_OK;
        private System.Windows.Forms.PictureBox BN_Cancel;
        private System.Windows.Forms.PictureBox BN_OKP;
        private System.Windows.Forms.PictureBox BN_CancelP;
        private System.Windows.Forms.Button BN_Del;
        private System.Windows.Forms.Button BN_Clear;
        private System.Windows.Forms.Button BN_Dot;
        private System.Windows.Forms.Button BN_0;
        private System.Windows.Forms.Button BN_PlusMinus;
        private System.Windows.Forms.Button BN_9;
        private System.Windows.Forms.Button BN_8;
        private System.Windows.Forms.Button BN_7;
        private System.Windows.Forms.Button BN_6;
        private System.Windows.Forms.Button BN_5;
        private System.Windows.Forms.Button BN_4;
        private System.Windows.Forms.Button BN_3;
        private System.Windows.Forms.Button BN_2;
        private System.Windows.Forms.Button BN_1;
        private System.Windows.Forms.TextBox textBox_WhichVal;
        private System.Windows.Forms.Panel panel_Landscape;
        private System.Windows.Forms.Panel panel_Portrait;
        private System.Windows.Forms.ImageList imageList_lo;
        private System.Windows.Forms.ImageList imageList_hi;

        // Nested Types
        public enum Form_KeypadLaserDataIs
        {
            /// <summary>
            /// StraighttoKeypad is the enum's zero value, so it is the default of LaserDataIs. Any
            /// other member makes ExternalStringInput store readings instead of filling the keypad.
            /// </summary>
            StraighttoKeypad,
            HeightTop,
            HeightMiddle,
            HeightBot
        }

        // Methods
        protected override void Dispose(bool disposing)
        {
            // Both image lists were created with components as their container, so they are
            // disposed here.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Attached to both the form's and panel_Landscape's Resize events, so any resize of either
        /// settles on the portrait layout, with OK and Cancel along the bottom.
        /// </summary>
        private void Form_keypad_Resize(object sender, EventArgs e)
        {
            this.panel_Landscape.Hide();
            this.panel_Portrait.Show();
        }

        /// <summary>
        /// The OK and Cancel picture boxes exist twice, one pair per orientation panel, and each
        /// pair is wired to the same click handlers. The ten digit buttons share Number_Click,
        /// which reads the digit from the button text, so changing a button's Text changes what it
        /// types. KeyPreview lets the form's KeyUp see keys first, and the read-only text box
        /// changes only through code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PC_calvetraPLOTSTreeIndex.Form_keypad));
            this.textBox_WhichVal = new System.Windows.Forms.TextBox();
            this.panel_Landscape = new System.Windows.Forms.Panel();
            this.BN_OK = new System.Windows.Forms.PictureBox();
            this.BN_Cancel = new System.Windows.Forms.PictureBox();
            this.panel_Portrait = new System.Windows.Forms.Panel();
            this.BN_OKP = new System.Windows.Forms.PictureBox();
            this.BN_CancelP = new System.Windows.Forms.PictureBox();
            this.BN_Del = new System.Windows.Forms.Button();
            this.BN_Clear = new System.Windows.Forms.Button();
            this.BN_Dot = new System.Windows.Forms.Button();
            this.BN_0 = new System.Windows.Forms.Button();
            this.BN_PlusMinus = new System.Windows.Forms.Button();
            this.BN_9 = new System.Windows.Forms.Button();
            this.BN_8 = new System.Windows.Forms.Button();
            this.BN_7 = new System.Windows.Forms.Button();
            this.BN_6 = new System.Windows.Forms.Button();
            this.BN_5 = new System.Windows.Forms.Button();
            this.BN_4 = new System.Windows.Forms.Button();
            this.BN_3 = new System.Windows.Forms.Button();
            this.BN_2 = new System.Windows.Forms.Button();
            this.BN_1 = new System.Windows.Forms.Button();
            this.imageList_lo = new System.Windows.Forms.ImageList(this.components);
            this.imageList_hi = new System.Windows.Forms.ImageList(this.components);
            this.panel_Landscape.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BN_OK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BN_Cancel)).BeginInit();
            this.panel_Portrait.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BN_OKP)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BN_CancelP)).BeginInit();
            this.SuspendLayout();
            this.textBox_WhichVal.BackColor = System.Drawing.Color.White;
            this.textBox_WhichVal.Font = new System.Drawing.Font("Tahoma", 12F);
            this.textBox_WhichVal.ForeColor = System.Drawing.Color.Black;
            this.textBox_WhichVal.Location = new System.Drawing.Point(5, 4);
            this.textBox_WhichVal.Name = "textBox_WhichVal";
            this.textBox_WhichVal.ReadOnly = true;
            this.textBox_WhichVal.Size = new System.Drawing.Size(230, 27);
            this.textBox_WhichVal.TabIndex = 72;
            this.textBox_WhichVal.TextChanged += new System.EventHandler(this.textBox_WhichVal_TextChanged);
            this.panel_Landscape.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_Landscape.BackColor = System.Drawing.Color.Gainsboro;
            this.panel_Landscape.Controls.Add(this.BN_OK);
            this.panel_Landscape.Controls.Add(this.BN_Cancel);
            this.panel_Landscape.Location = new System.Drawing.Point(158, 3);
            this.panel_Landscape.Name = "panel_Landscape";
            this.panel_Landscape.Size = new System.Drawing.Size(78, 208);
            this.panel_Landscape.TabIndex = 1;
            this.panel_Landscape.Visible = false;
            this.panel_Landscape.Resize += new System.EventHandler(this.Form_keypad_Resize);
            this.BN_OK.BackColor = System.Drawing.Color.White;
            this.BN_OK.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_OK.Location = new System.Drawing.Point(19, 168);
            this.BN_OK.Name = "BN_OK";
            this.BN_OK.Size = new System.Drawing.Size(40, 40);
            this.BN_OK.TabIndex = 68;
            this.BN_OK.TabStop = false;
            this.BN_OK.Tag = "SOL_OBUTTON";
            this.BN_OK.Click += new System.EventHandler(this.BN_OK_Click);
            this.BN_Cancel.BackColor = System.Drawing.Color.White;
            this.BN_Cancel.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_Cancel.Location = new System.Drawing.Point(19, 122);
            this.BN_Cancel.Name = "BN_Cancel";
            this.BN_Cancel.Size = new System.Drawing.Size(40, 40);
            this.BN_Cancel.TabIndex = 67;
            this.BN_Cancel.TabStop = false;
            this.BN_Cancel.Tag = "SOL_OBUTTON";
            this.BN_Cancel.Click += new System.EventHandler(this.BN_Cancel_Click);
            this.panel_Portrait.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.panel_Portrait.BackColor = System.Drawing.Color.Gainsboro;
            this.panel_Portrait.Controls.Add(this.BN_OKP);
            this.panel_Portrait.Controls.Add(this.BN_CancelP);
            this.panel_Portrait.Location = new System.Drawing.Point(0, 221);
            this.panel_Portrait.Name = "panel_Portrait";
            this.panel_Portrait.Size = new System.Drawing.Size(240, 40);
            this.panel_Portrait.TabIndex = 0;
            this.BN_OKP.BackColor = System.Drawing.Color.White;
            this.BN_OKP.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_OKP.Location = new System.Drawing.Point(197, 0);
            this.BN_OKP.Name = "BN_OKP";
            this.BN_OKP.Size = new System.Drawing.Size(40, 40);
            this.BN_OKP.TabIndex = 68;
            this.BN_OKP.TabStop = false;
            this.BN_OKP.Tag = "SOL_OBUTTON";
            this.BN_OKP.Click += new System.EventHandler(this.BN_OK_Click);
            this.BN_CancelP.BackColor = System.Drawing.Color.White;
            this.BN_CancelP.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_CancelP.Location = new System.Drawing.Point(152, 0);
            this.BN_CancelP.Name = "BN_CancelP";
            this.BN_CancelP.Size = new System.Drawing.Size(40, 40);
            this.BN_CancelP.TabIndex = 67;
            this.BN_CancelP.TabStop = false;
            this.BN_CancelP.Tag = "SOL_OBUTTON";
            this.BN_CancelP.Click += new System.EventHandler(this.BN_Cancel_Click);
            this.BN_Del.BackColor = System.Drawing.Color.White;
            this.BN_Del.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.BN_Del.ForeColor = System.Drawing.Color.MediumBlue;
            this.BN_Del.Location = new System.Drawing.Point(5, 115);
            this.BN_Del.Name = "BN_Del";
            this.BN_Del.Size = new System.Drawing.Size(52, 76);
            this.BN_Del.TabIndex = 63;
            this.BN_Del.Tag = "SOL_OBUTTON";
            this.BN_Del.Text = "«";
            this.BN_Del.UseVisualStyleBackColor = false;
            this.BN_Del.Click += new System.EventHandler(this.BN_Del_Click);
            this.BN_Clear.BackColor = System.Drawing.Color.White;
            this.BN_Clear.Font = new System.Drawing.Font("Tahoma", 16F, System.Drawing.FontStyle.Bold);
            this.BN_Clear.ForeColor = System.Drawing.Color.Red;
            this.BN_Clear.Location = new System.Drawing.Point(5, 39);
            this.BN_Clear.Name = "BN_Clear";
            this.BN_Clear.Size = new System.Drawing.Size(52, 76);
            this.BN_Clear.TabIndex = 62;
            this.BN_Clear.Tag = "SOL_OBUTTON";
            this.BN_Clear.Text = "C";
            this.BN_Clear.UseVisualStyleBackColor = false;
            this.BN_Clear.Click += new System.EventHandler(this.BN_Clear_Click);
            this.BN_Dot.BackColor = System.Drawing.Color.White;
            this.BN_Dot.Font = new System.Drawing.Font("Tahoma", 20F);
            this.BN_Dot.Location = new System.Drawing.Point(179, 153);
            this.BN_Dot.Name = "BN_Dot";
            this.BN_Dot.Size = new System.Drawing.Size(56, 38);
            this.BN_Dot.TabIndex = 60;
            this.BN_Dot.Tag = "SOL_OBUTTON";
            this.BN_Dot.Text = ".";
            this.BN_Dot.UseVisualStyleBackColor = false;
            this.BN_Dot.Click += new System.EventHandler(this.BN_Dot_Click);
            this.BN_0.BackColor = System.Drawing.Color.White;
            this.BN_0.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_0.Location = new System.Drawing.Point(121, 153);
            this.BN_0.Name = "BN_0";
            this.BN_0.Size = new System.Drawing.Size(56, 38);
            this.BN_0.TabIndex = 58;
            this.BN_0.Tag = "SOL_OBUTTON";
            this.BN_0.Text = "0";
            this.BN_0.UseVisualStyleBackColor = false;
            this.BN_0.Click += new System.EventHandler(this.Number_Click);
            this.BN_PlusMinus.BackColor = System.Drawing.Color.White;
            this.BN_PlusMinus.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_PlusMinus.Location = new System.Drawing.Point(63, 153);
            this.BN_PlusMinus.Name = "BN_PlusMinus";
            this.BN_PlusMinus.Size = new System.Drawing.Size(56, 38);
            this.BN_PlusMinus.TabIndex = 57;
            this.BN_PlusMinus.Tag = "SOL_OBUTTON";
            this.BN_PlusMinus.Text = "+/-";
            this.BN_PlusMinus.UseVisualStyleBackColor = false;
            this.BN_PlusMinus.Click += new System.EventHandler(this.BN_PlusMinus_Click);
            this.BN_9.BackColor = System.Drawing.Color.White;
            this.BN_9.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_9.Location = new System.Drawing.Point(179, 115);
            this.BN_9.Name = "BN_9";
            this.BN_9.Size = new System.Drawing.Size(56, 38);
            this.BN_9.TabIndex = 56;
            this.BN_9.Tag = "SOL_OBUTTON";
            this.BN_9.Text = "9";
            this.BN_9.UseVisualStyleBackColor = false;
            this.BN_9.Click += new System.EventHandler(this.Number_Click);
            this.BN_8.BackColor = System.Drawing.Color.White;
            this.BN_8.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_8.Location = new System.Drawing.Point(121, 115);
            this.BN_8.Name = "BN_8";
            this.BN_8.Size = new System.Drawing.Size(56, 38);
            this.BN_8.TabIndex = 55;
            this.BN_8.Tag = "SOL_OBUTTON";
            this.BN_8.Text = "8";
            this.BN_8.UseVisualStyleBackColor = false;
            this.BN_8.Click += new System.EventHandler(this.Number_Click);
            this.BN_7.BackColor = System.Drawing.Color.White;
            this.BN_7.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_7.Location = new System.Drawing.Point(63, 115);
            this.BN_7.Name = "BN_7";
            this.BN_7.Size = new System.Drawing.Size(56, 38);
            this.BN_7.TabIndex = 54;
            this.BN_7.Tag = "SOL_OBUTTON";
            this.BN_7.Text = "7";
            this.BN_7.UseVisualStyleBackColor = false;
            this.BN_7.Click += new System.EventHandler(this.Number_Click);
            this.BN_6.BackColor = System.Drawing.Color.White;
            this.BN_6.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_6.Location = new System.Drawing.Point(179, 77);
            this.BN_6.Name = "BN_6";
            this.BN_6.Size = new System.Drawing.Size(56, 38);
            this.BN_6.TabIndex = 53;
            this.BN_6.Tag = "SOL_OBUTTON";
            this.BN_6.Text = "6";
            this.BN_6.UseVisualStyleBackColor = false;
            this.BN_6.Click += new System.EventHandler(this.Number_Click);
            this.BN_5.BackColor = System.Drawing.Color.White;
            this.BN_5.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_5.Location = new System.Drawing.Point(121, 77);
            this.BN_5.Name = "BN_5";
            this.BN_5.Size = new System.Drawing.Size(56, 38);
            this.BN_5.TabIndex = 52;
            this.BN_5.Tag = "SOL_OBUTTON";
            this.BN_5.Text = "5";
            this.BN_5.UseVisualStyleBackColor = false;
            this.BN_5.Click += new System.EventHandler(this.Number_Click);
            this.BN_4.BackColor = System.Drawing.Color.White;
            this.BN_4.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_4.Location = new System.Drawing.Point(63, 77);
            this.BN_4.Name = "BN_4";
            this.BN_4.Size = new System.Drawing.Size(56, 38);
            this.BN_4.TabIndex = 51;
            this.BN_4.Tag = "SOL_OBUTTON";
            this.BN_4.Text = "4";
            this.BN_4.UseVisualStyleBackColor = false;
            this.BN_4.Click += new System.EventHandler(this.Number_Click);
            this.BN_3.BackColor = System.Drawing.Color.White;
            this.BN_3.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_3.Location = new System.Drawing.Point(179, 39);
            this.BN_3.Name = "BN_3";
            this.BN_3.Size = new System.Drawing.Size(56, 38);
            this.BN_3.TabIndex = 50;
            this.BN_3.Tag = "SOL_OBUTTON";
            this.BN_3.Text = "3";
            this.BN_3.UseVisualStyleBackColor = false;
            this.BN_3.Click += new System.EventHandler(this.Number_Click);
            this.BN_2.BackColor = System.Drawing.Color.White;
            this.BN_2.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_2.Location = new System.Drawing.Point(121, 39);
            this.BN_2.Name = "BN_2";
            this.BN_2.Size = new System.Drawing.Size(56, 38);
            this.BN_2.TabIndex = 49;
            this.BN_2.Tag = "SOL_OBUTTON";
            this.BN_2.Text = "2";
            this.BN_2.UseVisualStyleBackColor = false;
            this.BN_2.Click += new System.EventHandler(this.Number_Click);
            this.BN_1.BackColor = System.Drawing.Color.White;
            this.BN_1.Font = new System.Drawing.Font("Tahoma", 16F);
            this.BN_1.Location = new System.Drawing.Point(63, 39);
            this.BN_1.Name = "BN_1";
            this.BN_1.Size = new System.Drawing.Size(56, 38);
            this.BN_1.TabIndex = 48;
            this.BN_1.Tag = "SOL_OBUTTON";
            this.BN_1.Text = "1";
            this.BN_1.UseVisualStyleBackColor = false;
            this.BN_1.Click += new System.EventHandler(this.Number_Click);
            this.imageList_lo.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_lo.ImageStream")));
            this.imageList_lo.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_lo.Images.SetKeyName(0, "lo_OK.png");
            this.imageList_lo.Images.SetKeyName(1, "lo_Cancel.png");
            this.imageList_lo.Images.SetKeyName(2, "lo_plus.png");
            this.imageList_lo.Images.SetKeyName(3, "lo_minus.png");
            this.imageList_hi.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_hi.ImageStream")));
            this.imageList_hi.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_hi.Images.SetKeyName(0, "hi_OK.png");
            this.imageList_hi.Images.SetKeyName(1, "hi_Cancel.png");
            this.imageList_hi.Images.SetKeyName(2, "hi_plus.png");
            this.imageList_hi.Images.SetKeyName(3, "hi_minus.png");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(240, 266);
            this.ControlBox = false;
            this.Controls.Add(this.panel_Portrait);
            this.Controls.Add(this.BN_Del);
            this.Controls.Add(this.BN_Clear);
            this.Controls.Add(this.BN_Dot);
            this.Controls.Add(this.BN_0);
            this.Controls.Add(this.BN_PlusMinus);
            this.Controls.Add(this.BN_9);
            this.Controls.Add(this.BN_8);
            this.Controls.Add(this.BN_7);
            this.Controls.Add(this.BN_6);
            this.Controls.Add(this.BN_5);
            this.Controls.Add(this.BN_4);
            this.Controls.Add(this.BN_3);
            this.Controls.Add(this.BN_2);
            this.Controls.Add(this.BN_1);
            this.Controls.Add(this.textBox_WhichVal);
            this.Controls.Add(this.panel_Landscape);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "Form_keypad";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Enter...";
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Form_keypad_KeyUp);
            this.Resize += new System.EventHandler(this.Form_keypad_Resize);
            this.panel_Landscape.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BN_OK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BN_Cancel)).EndInit();
            this.panel_Portrait.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BN_OKP)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BN_CancelP)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Every constructor calls this before applying its keypad type. TopMost keeps the keypad
        /// above other windows until cleanup clears it.
        /// </summary>
        private void CommonInit()
        {
            InitializeComponent();
   
            TopMost = true;
            BN_Cancel.SizeMode = PictureBoxSizeMode.CenterImage;
            BN_CancelP.SizeMode = PictureBoxSizeMode.CenterImage;
            BN_OK.SizeMode = PictureBoxSizeMode.CenterImage;
            BN_OKP.SizeMode = PictureBoxSizeMode.CenterImage;

            // Image index 0 is the OK image and index 1 the Cancel image, as the key names set in
            // InitializeComponent show. The height of BN_OK picks the set: at its designed 40
            // pixels, the test 40 > 76 fails and the lo images are used.
            if (BN_OK.Height > 76)
            {
                BN_CancelP.Image = imageList_hi.Images[1];
                BN_OKP.Image = imageList_hi.Images[0];
                BN_Cancel.Image = imageList_hi.Images[1];
                BN_OK.Image = imageList_hi.Images[0];
            }
            else
            {
                BN_CancelP.Image = imageList_lo.Images[1];
                BN_OKP.Image = imageList_lo.Images[0];
                BN_Cancel.Image = imageList_lo.Images[1];
                BN_OK.Image = imageList_lo.Images[0];
            }
        }

        /// <summary>
        /// Gives a numeric keypad with doubleval at its default 0.
        /// </summary>
        public Form_keypad()
        {
            this.LastLaserValue_Hz = -1.0;
            this.LastLaserValue_V = -1.0;
            this.LastLaserValue_D = -1.0;
            this.ktype = keypadtype.numeric;
            this.items = new List<string>();
            this.CommonInit();
            this.setup();
        }

        /// <summary>
        /// The ref argument is only read. Its value is copied into intval, and the entered value
        /// comes back through intval, not through the argument. ktype is first set to numeric and
        /// then replaced before setup runs.
        /// </summary>
        public Form_keypad(ref int intvalue)
        {
            this.LastLaserValue_Hz = -1.0;
            this.LastLaserValue_V = -1.0;
            this.LastLaserValue_D = -1.0;
            this.ktype = keypadtype.numeric;
            this.items = new List<string>();
            this.CommonInit();
            this.intval = intvalue;
            this.ktype = keypadtype.integer;
            this.setup();
        }

        /// <summary>
        /// Follows the same pattern for unsigned integers. uintval starts from the argument, and
        /// setup disables both the dot and the sign buttons.
        /// </summary>
        public Form_keypad(ref uint uintvalue)
        {
            this.LastLaserValue_Hz = -1.0;
            this.LastLaserValue_V = -1.0;
            this.LastLaserValue_D = -1.0;
            this.ktype = keypadtype.numeric;
            this.items = new List<string>();
            this.CommonInit();
            this.uintval = uintvalue;
            this.ktype = keypadtype.unsigned_integer;
            this.setup();
        }

        /// <summary>
        /// Gives a numeric keypad seeded with doublevalue in doubleval, with neither the dot nor
        /// the sign button disabled.
        /// </summary>
        public Form_keypad(ref double doublevalue)
        {
            this.LastLaserValue_Hz = -1.0;
            this.LastLaserValue_V = -1.0;
            this.LastLaserValue_D = -1.0;
            this.ktype = keypadtype.numeric;
            this.items = new List<string>();
            this.CommonInit();
            this.doubleval = doublevalue;
            this.ktype = keypadtype.numeric;
            this.setup();
        }

        /// <summary>
        /// Lets the caller pick any keypadtype, including dms, with the result fields left at zero.
        /// </summary>
        public Form_keypad(keypadtype kptype)
        {
            this.LastLaserValue_Hz = -1.0;
            this.LastLaserValue_V = -1.0;
            this.LastLaserValue_D = -1.0;
            this.ktype = keypadtype.numeric;
            this.items = new List<string>();
            this.CommonInit();
            this.ktype = kptype;
            this.setup();
        }

        public Form_keypad(keypadtype kptype, bool hideExtra)
        {
            this.LastLaserValue_Hz = -1.0;
            this.LastLaserValue_V = -1.0;
            this.LastLaserValue_D = -1.0;
            this.ktype = keypadtype.numeric;
            this.items = new List<string>();
            this.CommonInit();
            this.ktype = kptype;
            this.setup();
        }

        /// <summary>
        /// Disables the on-screen keys the type cannot use. Keyboard input still reaches
        /// AddSeparator, but ProcessString then strips what the type forbids, so in integer mode
        /// '12' plus a dot stays '12'.
        /// </summary>
        private void setup()
        {
            switch (this.ktype)
            {
                case keypadtype.integer:
                    this.BN_Dot.Enabled = false;
                    return;
                case keypadtype.unsigned_integer:
                    this.BN_Dot.Enabled = false;
                    this.BN_PlusMinus.Enabled = false;
                    return;
                case keypadtype.unsigned_numeric:
                    this.BN_PlusMinus.Enabled = false;
                    return;
                case keypadtype.numeric:
                case keypadtype.dms:
                default:
                    return;
            }
        }

        /// <summary>
        /// Formats with three decimals through glob.format, so 12.3456 shows as 12 and 346 around
        /// that format's separator. The TextChanged filter then turns a ',' into '.' or, for
        /// integer types, cuts the text at the separator.
        /// </summary>
        private void PutnewnumberonKeypad(double number)
        {
            string str = number.ToString("F3", glob.format);
            this.textBox_WhichVal.Text = str;
        }

        public void ExternalStringInput(string InputString, double Hz, double V, double Dis)
        {
            // In straight-through mode the string is filtered and parsed here, and the parse
            // result is kept in lastexternalwasgood before the filtered text is shown.
            // Reprocessing that text in TextChanged leaves it unchanged.
            if (this.LaserDataIs == Form_KeypadLaserDataIs.StraighttoKeypad)
            {
                this.lastexternalwasgood = false;
                string tempr = this.ProcessString(InputString);
                this.lastexternalwasgood = this.UpdateValues(tempr);
                this.textBox_WhichVal.Text = tempr;
            }
            else
            {
                // In any other mode the text box is untouched and the three readings are only
                // stored.
                this.LastLaserValue_Hz = Hz;
                this.LastLaserValue_V = V;
                this.LastLaserValue_D = Dis;
            }
        }

        /// <summary>
        /// Keeps digits, one leading '-' for signed types and, for non-integer types, the first
        /// separator as '.'. It drops '+' and every other character. In numeric mode '+1,25' gives
        /// '1.25', '5-3' gives '53' and '1.2.3' gives '1.23'. In integer mode '12.7' gives '12' and
        /// '-4,9' gives '-4'.
        /// </summary>
        private string ProcessString(string temps)
        {
            string str = "";
            bool separatorkept = false;
            bool skiprest = false;
            for (int i = 0; i < temps.Length; i++)
            {
                // skiprest is set by a separator in integer or unsigned modes, and from then on every
                // character is skipped, truncating the fractional part.
                if (!skiprest)
                {
                    switch (temps[i])
                    {
                        case '+':
                            continue;

                        case '0':
                        case '1':
                        case '2':
                        case '3':
                        case '4':
                        case '5':
                        case '6':
                        case '7':
                        case '8':
                        case '9':
                            str = str + temps[i];
                            continue;

                        case '-':
                            switch (this.ktype)
                            {
                                // Unsigned and dms types drop every '-'.
                                case keypadtype.unsigned_integer:
                                case keypadtype.unsigned_numeric:
                                case keypadtype.dms:
                                    continue;

                                case keypadtype.integer:
                                case keypadtype.numeric:
                                    // A '-' is kept only while nothing has been kept yet, so it
                                    // can only lead the result.
                                    if (str == "")
                                    {
                                        str = str + temps[i];
                                    }
                                    continue;
                            }
                            continue;

                        case '.':
                            switch (this.ktype)
                            {
                                // Integer types truncate at the first separator, whether it is '.'
                                // or ','.
                                case keypadtype.integer:
                                case keypadtype.unsigned_integer:
                                    skiprest = true;
                                    break;

                                case keypadtype.numeric:
                                case keypadtype.unsigned_numeric:
                                case keypadtype.dms:
                                    // separatorkept records that a separator was already kept, so only the
                                    // first '.' or ',' survives.
                                    if (!separatorkept)
                                    {
                                        str = str + temps[i];
                                    }
                                    separatorkept = true;
                                    break;
                            }
                            continue;

                        case ',':
                            switch (this.ktype)
                            {
                                case keypadtype.integer:
                                case keypadtype.unsigned_integer:
                                    skiprest = true;
                                    break;

                                case keypadtype.numeric:
                                case keypadtype.unsigned_numeric:
                                case keypadtype.dms:
                                    if (!separatorkept)
                                    {
                                        str = str + '.';
                                    }
                                    break;
                            }
                            // Set for every type, but in integer modes skiprest has already
                            // stopped processing, so only the numeric types rely on it.
                            separatorkept = true;
                            continue;
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Parses the filtered text into the result field for ktype and returns true on success.
        /// Any exception resets that field to 0 and returns false, for example empty text, a lone
        /// '-' or '.', or '3000000000' overflowing int. dms matches no case, so nothing is parsed
        /// and true is returned.
        /// </summary>
        private bool UpdateValues(string tempr)
        {
            try
            {
                switch (this.ktype)
                {
                    case keypadtype.integer:
                        this.intval = int.Parse(tempr);
                        break;

                    case keypadtype.unsigned_integer:
                        this.uintval = uint.Parse(tempr);
                        break;

                    case keypadtype.unsigned_numeric:
                    case keypadtype.numeric:
                        // double.Parse uses the invariant culture here, so the '.' produced by
                        // ProcessString is always read as the decimal point.
                        this.doubleval = double.Parse(tempr, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                }
                return true;
            }
            catch
            {
                switch (this.ktype)
                {
                    case keypadtype.integer:
                        this.intval = 0;
                        break;

                    case keypadtype.unsigned_integer:
                        this.uintval = 0;
                        break;

                    case keypadtype.unsigned_numeric:
                    case keypadtype.numeric:
                        this.doubleval = 0.0;
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Toggles a leading '-' but leaves exactly '0' unchanged. Empty text becomes '-', which
        /// fails to parse and sets a signed result to 0. In unsigned and dms modes the TextChanged
        /// filter removes the added '-' again. The caret then moves to the end.
        /// </summary>
        private void ChangeSign()
        {
            string text = textBox_WhichVal.Text;
            if (text.StartsWith("-"))
            {
                text = text.Substring(1);
            }
            else if (text != "0")
            {
                text = "-" + text;
            }
            textBox_WhichVal.Text = text;
            textBox_WhichVal.SelectionLength = 0;
            textBox_WhichVal.SelectionStart = text.Length;
        }

        /// <summary>
        /// Appends '.' only if the text has no separator yet, and empty text becomes '0.', which
        /// parses as 0 in numeric modes. In integer modes the filter removes the separator again.
        /// </summary>
        private void AddSeparator()
        {
            string text = textBox_WhichVal.Text;
            if ((text.IndexOf('.') < 0) && (text.IndexOf(',') < 0))
            {
                text += ".";
                if (text == ".")
                {
                    text = "0" + ".";
                }
            }
            textBox_WhichVal.Text = text;
            textBox_WhichVal.SelectionLength = 0;
            textBox_WhichVal.SelectionStart = text.Length;
        }

        /// <summary>
        /// Works like Backspace: it removes the selection if there is one, otherwise the character
        /// before the caret. With the caret at or past the end, the last character is removed. For
        /// '123' with the caret at 1 the result is '23' with the caret at 0. With the caret at 0
        /// and nothing selected, nothing is removed.
        /// </summary>
        private void Delete()
        {
            string tempr = this.textBox_WhichVal.Text;
            if (tempr.Length > 0)
            {
                int selectionStart = this.textBox_WhichVal.SelectionStart;
                int caret = 0;
                if ((selectionStart >= 0) && (selectionStart < tempr.Length))
                {
                    if (this.textBox_WhichVal.SelectionLength > 0)
                    {
                        tempr = tempr.Remove(selectionStart, this.textBox_WhichVal.SelectionLength);
                        caret = selectionStart;
                    }
                    else
                    {
                        selectionStart--;
                        if ((selectionStart >= 0) && (selectionStart < tempr.Length))
                        {
                            tempr = tempr.Remove(selectionStart, 1);
                            caret = selectionStart;
                        }
                    }
                }
                else
                {
                    tempr = tempr.Remove(tempr.Length - 1, 1);
                    caret = tempr.Length;
                }
                this.textBox_WhichVal.Text = tempr;
                this.textBox_WhichVal.SelectionLength = 0;
                this.textBox_WhichVal.SelectionStart = caret;
                this.textBox_WhichVal.Focus();
            }
        }

        /// <summary>
        /// Both OK picture boxes share this handler. When the form is shown with ShowDialog,
        /// setting DialogResult closes it.
        /// </summary>
        private void BN_OK_Click(object sender, EventArgs e)
        {
            this.cleanup();
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// KeyPreview routes keys here with the form as sender, so the cast to TextBox throws and
        /// the key is handled in the catch block. There, top-row digits go to AddChar, and the
        /// keypad decimal key and OemPeriod go to AddSeparator. Enter has already been handled in
        /// ProcessCmdKey on key down.
        /// </summary>
        private void Form_keypad_KeyUp(object sender, KeyEventArgs e)
        {
            bool escapepressed = false;
            bool enterpressed = false;
            try
            {
                TextBox textBox = (TextBox)sender;
                switch (e.KeyValue)
                {
                    case (int)System.Windows.Forms.Keys.Escape:
                        escapepressed = true;
                        break;

                    case (int)System.Windows.Forms.Keys.Enter:
                        enterpressed = true;
                        break;

                    case (int)System.Windows.Forms.Keys.OemPeriod:
                        this.AddSeparator();
                        return;
                }
            }
            catch
            {
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.D0:
                        this.AddChar("0");
                        return;

                    case System.Windows.Forms.Keys.D1:
                        this.AddChar("1");
                        return;

                    case System.Windows.Forms.Keys.D2:
                        this.AddChar("2");
                        return;

                    case System.Windows.Forms.Keys.D3:
                        this.AddChar("3");
                        return;

                    case System.Windows.Forms.Keys.D4:
                        this.AddChar("4");
                        return;

                    case System.Windows.Forms.Keys.D5:
                        this.AddChar("5");
                        return;

                    case System.Windows.Forms.Keys.D6:
                        this.AddChar("6");
                        return;

                    case System.Windows.Forms.Keys.D7:
                        this.AddChar("7");
                        return;

                    case System.Windows.Forms.Keys.D8:
                        this.AddChar("8");
                        return;

                    case System.Windows.Forms.Keys.D9:
                        this.AddChar("9");
                        return;

                    case System.Windows.Forms.Keys.Decimal:
                        this.AddSeparator();
                        return;
                }
                switch (e.KeyValue)
                {
                    case (int)System.Windows.Forms.Keys.Escape:
                        escapepressed = true;
                        break;

                    case (int)System.Windows.Forms.Keys.Enter:
                        enterpressed = true;
                        break;

                    case (int)System.Windows.Forms.Keys.OemPeriod:
                        this.AddSeparator();
                        return;
                }
            }
        }

        /// <summary>
        /// Both Cancel picture boxes share this handler. The result fields keep whatever the last
        /// parse left in them.
        /// </summary>
        private void BN_Cancel_Click(object sender, EventArgs e)
        {
            this.cleanup();
            base.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Filters and parses every text change, keeping the result field in step with the display.
        /// For example, in integer mode a text of '1a2' is rewritten to '12' and intval becomes 12.
        /// The nested TextChanged from that rewrite returns at once because of preventreentry.
        /// </summary>
        private void textBox_WhichVal_TextChanged(object sender, EventArgs e)
        {
            if (!this.preventreentry)
            {
                this.preventreentry = true;
                string tempr = this.textBox_WhichVal.Text;
                string filtered = this.ProcessString(tempr);
                this.textBox_WhichVal.Text = filtered;
                this.UpdateValues(filtered);
                this.preventreentry = false;
            }
        }

        /// <summary>
        /// Catches Enter (Keys.Return) ahead of the controls and KeyUp, and accepts the dialog just
        /// as OK does. Returning true marks the key handled, and other keys go through normal
        /// processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                keyData = Keys.None;
                this.cleanup();
                base.DialogResult = DialogResult.OK;
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void panel_Portrait_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Inserts the digit shown on the pressed button. A sender that is not a Button makes the
        /// cast throw, which is swallowed, and button text that is not a digit does nothing.
        /// </summary>
        private void Number_Click(object sender, EventArgs e)
        {
            try
            {
                Button button = (Button)sender;
                switch (button.Text)
                {
                    case "0":
                        this.AddChar("0");
                        return;

                    case "1":
                        this.AddChar("1");
                        return;

                    case "2":
                        this.AddChar("2");
                        return;

                    case "3":
                        this.AddChar("3");
                        return;

                    case "4":
                        this.AddChar("4");
                        return;

                    case "5":
                        this.AddChar("5");
                        return;

                    case "6":
                        this.AddChar("6");
                        return;

                    case "7":
                        this.AddChar("7");
                        return;

                    case "8":
                        this.AddChar("8");
                        return;

                    case "9":
                        this.AddChar("9");
                        return;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Treats a double-click as one more press of the same digit.
        /// </summary>
        private void Number_DoubleClick(object sender, EventArgs e)
        {
            this.Number_Click(sender, e);
        }

        private void BN_PlusMinus_Click(object sender, EventArgs e)
        {
            this.ChangeSign();
        }

        private void BN_Dot_Click(object sender, EventArgs e)
        {
            this.AddSeparator();
        }

        /// <summary>
        /// Emptying the text makes the TextChanged parse fail, so the result field becomes 0. In
        /// dms mode nothing changes.
        /// </summary>
        private void BN_Clear_Click(object sender, EventArgs e)
        {
            this.textBox_WhichVal.Text = "";
        }

        private void BN_Del_Click(object sender, EventArgs e)
        {
            this.Delete();
        }

        /// <summary>
        /// When the caret is inside the text, inserts there and replaces any selection; at or past
        /// the end, appends instead. For '15' with the caret at 1, adding '2' gives '125' with the
        /// caret at 2. The TextChanged filter runs on the write, before the caret is placed.
        /// </summary>
        private void AddChar(string achar)
        {
            int selectionStart = this.textBox_WhichVal.SelectionStart;
            int caret = 0;
            string text = this.textBox_WhichVal.Text;
            if ((selectionStart >= 0) && (selectionStart < text.Length))
            {
                if (this.textBox_WhichVal.SelectionLength > 0)
                {
                    text = text.Remove(selectionStart, this.textBox_WhichVal.SelectionLength);
                }
                text = text.Insert(selectionStart, achar);
                caret = selectionStart + 1;
            }
            else
            {
                text = text + achar;
                caret = text.Length;
            }
            this.textBox_WhichVal.Text = text;
            this.textBox_WhichVal.SelectionStart = caret;
        }


        /// <summary>
        /// Clears the TopMost set in CommonInit, and is called before each DialogResult is set.
        /// </summary>
        private void cleanup()
        {
            this.TopMost = false;
        }
    }

}
