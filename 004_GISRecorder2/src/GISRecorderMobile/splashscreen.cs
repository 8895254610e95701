/*
 * Shows a borderless, topmost splash form that also takes a licence key. The constructor builds
 * the controls, scales them up by global.scale_up_factor, centres the form on a given point, and
 * fills in the version, the formatted user id and any stored key. Pressing Ok joins the four key
 * boxes into global.User_Key, copies global.Get_licence_possible into global.about.licence and
 * closes the form. The Closed handler shows the taskbar and writes global.about.get_info() into
 * InfoBox, then holds for about one second before returning.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GISRecorder2;

namespace GISRecorderMobile
{
    public class splashscreen : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label_userid;
        private System.Windows.Forms.Label label_key;
        private System.Windows.Forms.Label label_copyright;
        private System.Windows.Forms.Button button_ok;
        private System.Windows.Forms.Label label_version;
        private System.Windows.Forms.TextBox textBox_userkey_1;
        private System.Windows.Forms.TextBox textBox_userkey_2;
        private System.Windows.Forms.TextBox textBox_userkey_3;
        private System.Windows.Forms.TextBox textBox_userkey_4;
        private System.Windows.Forms.TextBox textBox_userid;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label InfoBox;



        /// <summary>
        /// Starts false. Each of the four key boxes' TextChanged handlers sets it to true,
        /// including when display_user_key fills those boxes during construction.
        /// </summary>
        private bool isdirty = false;
        /// <summary>
        /// Integer layout multiplier from global.scale_up_factor. The value 1 keeps the designer
        /// layout, and adjust_for_vga multiplies every scaled coordinate and size by it.
        /// </summary>
        private int scale = 1;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// InitializeComponent must run first, because every later step reads or writes the
        /// controls it creates. The centre argument is the screen point that the scaled form is
        /// centred on.
        /// </summary>
        public splashscreen(Point centre)
        {
            InitializeComponent();
            scale = global.scale_up_factor();
            // The centring offset uses the size set by InitializeComponent, read before
            // adjust_for_vga resizes the form, and multiplied by scale to match that resize.
            Size form_size = this.Size;
            // Worked example: with a size of 240x320, a scale of 2 and a centre of (240,320), X is
            // 240 - 240*2/2 = 0 and Y is 320 - 320*2/2 = 0, so the form lands at (0,0).
            Point location = new Point(centre.X - form_size.Width * scale / 2, centre.Y - form_size.Height * scale / 2);
            // InitializeComponent leaves the form Maximized. Switching to Normal here lets the
            // Location assigned below place the form.
            WindowState = FormWindowState.Normal;
            
            adjust_for_vga();
            this.Location = location;
            label_version.Text = "Version: " + global.about.Version;
            textBox_userid.Text = get_formatted_user_id();
            display_user_key();
            Enable_input_panel();
        }

        /// <summary>
        /// Returns at once when scale is 1. Otherwise it reapplies the designer positions and sizes
        /// multiplied by scale. At scale 2, for example, textBox_userkey_1 moves from (74,138) to
        /// (148,276) and grows from 41x21 to 82x42.
        /// </summary>
        private void adjust_for_vga()
        {
            if (scale == 1) return;
            float small_font_scale = 8f;
            float large_font_scale = small_font_scale * scale;
            label_userid.Location = new System.Drawing.Point(24 * scale, (140 + 27) * scale);
            label_userid.Name = "label_userid";
            label_userid.Size = new System.Drawing.Size(49*scale, 19*scale);
            label_userid.Text = "User ID";
            label_userid.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // label_key
            //
            label_key.BackColor = System.Drawing.Color.White;
            label_key.Location = new System.Drawing.Point(24 * scale, (140-0) * scale);
            label_key.Name = "label_key";
            label_key.Size = new System.Drawing.Size(49*scale, 21*scale);
            label_key.Text = "Key";
            label_key.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // label_copyright
            //
            label_copyright.BackColor = System.Drawing.Color.Gainsboro;
            label_copyright.Location = new System.Drawing.Point(83 * scale, 203 * scale);
            label_copyright.Name = "label_copyright";
            label_copyright.Size = new System.Drawing.Size(154*scale, 16*scale);
            label_copyright.Text = "Copyright MivaZo Ltd 2009 ";
            label_copyright.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            //
            // button_ok
            //
            button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            button_ok.Location = new System.Drawing.Point(17*scale, 203*scale);
            button_ok.Name = "button_ok";
            button_ok.Size = new System.Drawing.Size(56*scale, 32*scale);
            button_ok.TabIndex = 12;
            button_ok.Text = "Ok";
            button_ok.Click += new System.EventHandler(this.button_ok_Click);
            //
            // label_version
            //
            label_version.BackColor = System.Drawing.Color.Gainsboro;
            label_version.Location = new System.Drawing.Point(157 * scale, 189 * scale);
            label_version.Name = "label_version";
            label_version.Size = new System.Drawing.Size(80*scale, 14*scale);
            label_version.Text = "Version:";
            textBox_userkey_1.Location = new System.Drawing.Point(74 * scale, 138 * scale);
            textBox_userkey_1.Name = "textBox_userkey_1";
            textBox_userkey_1.Size = new System.Drawing.Size(41*scale, 21*scale);
            textBox_userkey_1.TabIndex = 21;
            textBox_userkey_1.TextChanged += new System.EventHandler(this.textBox_userkey_1_TextChanged);
            textBox_userkey_2.Location = new System.Drawing.Point(115 * scale, 138 * scale);
            textBox_userkey_2.Name = "textBox_userkey_2";
            textBox_userkey_2.Size = new System.Drawing.Size(41*scale, 21*scale);
            textBox_userkey_2.TabIndex = 28;
            textBox_userkey_2.TextChanged += new System.EventHandler(this.textBox_userkey_2_TextChanged);
            textBox_userkey_3.Location = new System.Drawing.Point(156 * scale, 138 * scale);
            textBox_userkey_3.Name = "textBox_userkey_3";
            textBox_userkey_3.Size = new System.Drawing.Size(41*scale, 21*scale);
            textBox_userkey_3.TabIndex = 29;
            textBox_userkey_3.TextChanged += new System.EventHandler(this.textBox_userkey_3_TextChanged);
            textBox_userkey_4.Location = new System.Drawing.Point(196 * scale, 138 * scale);
            textBox_userkey_4.Name = "textBox_userkey_4";
            textBox_userkey_4.Size = new System.Drawing.Size(41*scale, 21*scale);
            textBox_userkey_4.TabIndex = 30;
            textBox_userkey_4.TextChanged += new System.EventHandler(this.textBox_userkey_4_TextChanged);
            textBox_userid.Enabled = false;
            textBox_userid.ForeColor = System.Drawing.Color.Black;
            textBox_userid.Location = new System.Drawing.Point(74 * scale, 165 * scale);
            textBox_userid.Name = "textBox_userid";
            textBox_userid.Size = new System.Drawing.Size(163*scale, 21*scale);
            textBox_userid.TabIndex = 31;
            pictureBox1.Location = new System.Drawing.Point(-1, -1);
            pictureBox1.Name = "pictureBox1";
            // The picture is stretched over the whole scaled client area and sits behind the other
            // controls. It is added last in InitializeComponent, so it has the lowest z-order.
            pictureBox1.Size = new System.Drawing.Size(240 * scale, 320 * scale);
            pictureBox1.SizeMode =PictureBoxSizeMode.StretchImage;
            //
            // InfoBox
            //
            InfoBox.Location = new System.Drawing.Point(17*scale, 238 * scale);
            InfoBox.Name = "InfoBox";
            InfoBox.Size = new System.Drawing.Size(204*scale, 63*scale);
            InfoBox.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            //
            // splashscreen
            //
            this.ClientSize = new Size(240 * scale, 320 * scale);
        }



        /// <summary>
        /// The four boxes are written to global.User_Key before global.Get_licence_possible is read
        /// into global.about.licence. Close then raises Closed, which runs splashscreen_Closed.
        /// </summary>
        private void button_ok_Click(object sender, System.EventArgs e)
        {
            bool ok1 = get_key();
            global.about.licence = global.Get_licence_possible;
            Close();
        }

        /// <summary>
        /// Only a stored key of exactly 16 characters is shown, split into four 4-character groups.
        /// For example, "ABCDEFGHIJKLMNOP" becomes "ABCD", "EFGH", "IJKL" and "MNOP". Any other
        /// length, including empty, leaves the boxes as they are.
        /// </summary>
        private void display_user_key()
        {
            String CDkey = global.User_Key;
            if (CDkey.Length != 16) return;
            String s1 = CDkey.Substring(0, 4);
            String s2 = CDkey.Substring(4, 4);
            String s3 = CDkey.Substring(8, 4);
            String s4 = CDkey.Substring(12, 4);
            textBox_userkey_1.Text = s1;
            textBox_userkey_2.Text = s2;
            textBox_userkey_3.Text = s3;
            textBox_userkey_4.Text = s4;
        }

        // display GUID user must supply to generate a key
        private String get_formatted_user_id()
        {
            // Only a 12-character id is grouped; an id of any other length is returned unchanged.
            // For example, "123456789012" is shown as "1234-5678-9012".
            String ds = global.Get_Current_GUID;
            if (ds.Length != 12) return ds;
            String s1 = ds.Substring(0, 4);
            String s2 = ds.Substring(4, 4);
            String s3 = ds.Substring(8, 4);

            return s1 + "-" + s2 + "-" + s3;

        }

        /// <summary>
        /// Concatenates the boxes exactly as typed, with no trimming or length check. Four
        /// 4-character entries give a 16-character key that display_user_key can split again next
        /// time, while shorter or longer entries are stored as they are.
        /// </summary>
        private bool get_key()
        {
            String s1 = textBox_userkey_1.Text;
            String s2 = textBox_userkey_2.Text;
            String s3 = textBox_userkey_3.Text;
            String s4 = textBox_userkey_4.Text;
            global.User_Key = s1 + s2 + s3 + s4;
            return true;
        }

        /// <summary>
        /// One of four identical handlers, one for each key box, all feeding the shared isdirty
        /// flag.
        /// </summary>
        private void textBox_userkey_1_TextChanged(object sender, System.EventArgs e)
        {
            isdirty = true;
        }

        private void textBox_userkey_2_TextChanged(object sender, System.EventArgs e)
        {
            isdirty = true;
        }

        private void textBox_userkey_3_TextChanged(object sender, System.EventArgs e)
        {
            isdirty = true;
        }

        private void textBox_userkey_4_TextChanged(object sender, System.EventArgs e)
        {
            isdirty = true;
        }

        private void Enable_input_panel()
        {
        }

        private void Disable_input_panel()
        {
        }

        /// <summary>
        /// Spins on Environment.TickCount until tdelay milliseconds have passed. This blocks the UI
        /// thread for the whole wait, and a zero or negative delay returns immediately.
        /// </summary>
        private void delay(long tdelay)
        {
            if (tdelay > 0)
            {
                long tst = Environment.TickCount; //time in milliseconds
                tst += tdelay;
                while (Environment.TickCount < tst)
                {
                }
            }
        }

        private void splashscreen_Closed(object sender, System.EventArgs e)
        {
            
            // TaskBarHelper.Show is called here because the splash form covers the screen without
            // a border or control box.
            TaskBarHelper.Show();
            Disable_input_panel();
            String s = global.about.get_info();
            InfoBox.Text = s;            
            // Refresh paints InfoBox immediately. The delay loop that follows blocks the message
            // loop, so an ordinary invalidate would not be painted until after the wait.
            InfoBox.Refresh();
            delay(1000);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is only disposed when called through Dispose rather than
            // from a finalizer. It can be null when no designer components were created.
            if (disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base form disposes its own handle and child controls after the container has
            // been released.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::GISRecorderMobile.splashscreen));
            this.label_userid = new System.Windows.Forms.Label();
            this.label_key = new System.Windows.Forms.Label();
            this.label_copyright = new System.Windows.Forms.Label();
            this.button_ok = new System.Windows.Forms.Button();
            this.label_version = new System.Windows.Forms.Label();
            this.textBox_userkey_1 = new System.Windows.Forms.TextBox();
            this.textBox_userkey_2 = new System.Windows.Forms.TextBox();
            this.textBox_userkey_3 = new System.Windows.Forms.TextBox();
            this.textBox_userkey_4 = new System.Windows.Forms.TextBox();
            this.textBox_userid = new System.Windows.Forms.TextBox();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.InfoBox = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label_userid
            // 
            this.label_userid.Location = new System.Drawing.Point(24, 140 + 27);
            this.label_userid.Name = "label_userid";
            this.label_userid.Size = new System.Drawing.Size(49, 19);
            this.label_userid.Text = "User ID";
            this.label_userid.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_key
            // 
            this.label_key.BackColor = System.Drawing.Color.White;
            this.label_key.Location = new System.Drawing.Point(24, 140 - 0);
            this.label_key.Name = "label_key";
            this.label_key.Size = new System.Drawing.Size(49, 21);
            this.label_key.Text = "Key";
            this.label_key.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label_copyright
            // 
            this.label_copyright.BackColor = System.Drawing.Color.Gainsboro;
            this.label_copyright.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
            this.label_copyright.Location = new System.Drawing.Point(83, 203);
            this.label_copyright.Name = "label_copyright";
            this.label_copyright.Size = new System.Drawing.Size(154, 16);
            this.label_copyright.Text = "Copyright MivaZo Ltd 2010";
            this.label_copyright.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // button_ok
            // 
            this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_ok.Location = new System.Drawing.Point(17, 203);
            this.button_ok.Name = "button_ok";
            this.button_ok.Size = new System.Drawing.Size(56, 32);
            this.button_ok.TabIndex = 12;
            this.button_ok.Text = "Ok";
            this.button_ok.Click += new System.EventHandler(this.button_ok_Click);
            // 
            // label_version
            // 
            this.label_version.BackColor = System.Drawing.Color.Gainsboro;
            this.label_version.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
            this.label_version.Location = new System.Drawing.Point(157, 189);
            this.label_version.Name = "label_version";
            this.label_version.Size = new System.Drawing.Size(80, 14);
            this.label_version.Text = "Version:";
            // 
            // textBox_userkey_1
            // 
            this.textBox_userkey_1.Location = new System.Drawing.Point(74, 138);
            this.textBox_userkey_1.Name = "textBox_userkey_1";
            this.textBox_userkey_1.Size = new System.Drawing.Size(41, 21);
            this.textBox_userkey_1.TabIndex = 21;
            this.textBox_userkey_1.TextChanged += new System.EventHandler(this.textBox_userkey_1_TextChanged);
            // 
            // textBox_userkey_2
            // 
            this.textBox_userkey_2.Location = new System.Drawing.Point(115, 138);
            this.textBox_userkey_2.Name = "textBox_userkey_2";
            this.textBox_userkey_2.Size = new System.Drawing.Size(41, 21);
            this.textBox_userkey_2.TabIndex = 28;
            this.textBox_userkey_2.TextChanged += new System.EventHandler(this.textBox_userkey_2_TextChanged);
            // 
            // textBox_userkey_3
            // 
            this.textBox_userkey_3.Location = new System.Drawing.Point(156, 138);
            this.textBox_userkey_3.Name = "textBox_userkey_3";
            this.textBox_userkey_3.Size = new System.Drawing.Size(41, 21);
            this.textBox_userkey_3.TabIndex = 29;
            this.textBox_userkey_3.TextChanged += new System.EventHandler(this.textBox_userkey_3_TextChanged);
            // 
            // textBox_userkey_4
            // 
            this.textBox_userkey_4.Location = new System.Drawing.Point(196, 138);
            this.textBox_userkey_4.Name = "textBox_userkey_4";
            this.textBox_userkey_4.Size = new System.Drawing.Size(41, 21);
            this.textBox_userkey_4.TabIndex = 30;
            this.textBox_userkey_4.TextChanged += new System.EventHandler(this.textBox_userkey_4_TextChanged);
            // 
            // textBox_userid
            // 
            this.textBox_userid.Enabled = false;
            this.textBox_userid.ForeColor = System.Drawing.Color.Black;
            this.textBox_userid.Location = new System.Drawing.Point(74, 165);
            this.textBox_userid.Name = "textBox_userid";
            this.textBox_userid.Size = new System.Drawing.Size(163, 21);
            this.textBox_userid.TabIndex = 31;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(-1, -1);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(240, 320);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // InfoBox
            // 
            this.InfoBox.BackColor = System.Drawing.Color.Gainsboro;
            this.InfoBox.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Italic);
            this.InfoBox.Location = new System.Drawing.Point(17, 238);
            this.InfoBox.Name = "InfoBox";
            this.InfoBox.Size = new System.Drawing.Size(204, 63);
            this.InfoBox.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // splashscreen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.ClientSize = new System.Drawing.Size(240, 320);
            this.ControlBox = false;
            this.Controls.Add(this.InfoBox);
            this.Controls.Add(this.textBox_userid);
            this.Controls.Add(this.textBox_userkey_4);
            this.Controls.Add(this.textBox_userkey_3);
            this.Controls.Add(this.textBox_userkey_2);
            this.Controls.Add(this.textBox_userkey_1);
            this.Controls.Add(this.label_version);
            this.Controls.Add(this.button_ok);
            this.Controls.Add(this.label_copyright);
            this.Controls.Add(this.label_key);
            this.Controls.Add(this.label_userid);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Location = new System.Drawing.Point(0, 0);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "splashscreen";
            this.TopMost = true;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closed += new System.EventHandler(this.splashscreen_Closed);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
