/*
 * Shows one position in a small fixed-size dialog, either as latitude, longitude and altitude from
 * an EarthCoordinate or as easting, northing and level from a coord, and closes with OK, Cancel or
 * Yes for navigation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace GISRecorder2
{
    public class IDcoordForm : Form
    {
        private TextBox LatText;
        private Label lStackID;
        private Label Latlabel1;
        private PictureBox pictureBoxok;
        private PictureBox pictureBoxcancel;
        private Label Lonlabel1;
        private TextBox LonText;
        private Label Altlabel1;
        private TextBox Alttext;
        private Button SettingOut;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Latitude and longitude go through global.Display_DMS, whose flag is true for latitude
        /// and false for longitude; altitude gets two decimals with global.format, so 12.3 shows as
        /// 12.30.
        /// </summary>
        public IDcoordForm(EarthCoordinate EC1)
        {
            InitializeComponent();
            String sLat = global.Display_DMS(EC1.lat, true);
            String sLon = global.Display_DMS(EC1.lon, false);
            String sAlt = EC1.alt.ToString("F2", global.format);
            LatText.Text = sLat;
            LonText.Text = sLon;
            Alttext.Text = sAlt;

        }

        /// <summary>
        /// Relabels the three rows so the same text boxes carry x as E, y as N and z as Level;
        /// these values use their default ToString.
        /// </summary>
        public IDcoordForm(coord c1)
        {
            InitializeComponent();
            Latlabel1.Text = "E";
            LatText.Text = c1.x.ToString();
            Lonlabel1.Text = "N";
            LonText.Text = c1.y.ToString();
            Altlabel1.Text = "Level";
            Alttext.Text = c1.z.ToString();

        }

        private void pictureBoxok_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            
            
        }

        private void pictureBoxcancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            
        }

        /// <summary>
        /// The flag is set before DialogResult, which closes the modal form, so the caller sees Yes
        /// and global.NavigateTo together.
        /// </summary>
        private void SettingOut_Click(object sender, EventArgs e)
        {
            global.NavigateTo = true;
            this.DialogResult = DialogResult.Yes;
            
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IDcoordForm));
            this.LatText = new System.Windows.Forms.TextBox();
            this.lStackID = new System.Windows.Forms.Label();
            this.Latlabel1 = new System.Windows.Forms.Label();
            this.pictureBoxok = new System.Windows.Forms.PictureBox();
            this.pictureBoxcancel = new System.Windows.Forms.PictureBox();
            this.Lonlabel1 = new System.Windows.Forms.Label();
            this.LonText = new System.Windows.Forms.TextBox();
            this.Altlabel1 = new System.Windows.Forms.Label();
            this.Alttext = new System.Windows.Forms.TextBox();
            this.SettingOut = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // LatText
            // 
            this.LatText.Location = new System.Drawing.Point(12, 40);
            this.LatText.Name = "LatText";
            this.LatText.Size = new System.Drawing.Size(156, 21);
            this.LatText.TabIndex = 27;
            this.LatText.Text = "1234";
            // 
            // lStackID
            // 
            this.lStackID.Location = new System.Drawing.Point(12, 372);
            this.lStackID.Name = "lStackID";
            this.lStackID.Size = new System.Drawing.Size(248, 16);
            // 
            // Latlabel1
            // 
            this.Latlabel1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.Latlabel1.Location = new System.Drawing.Point(5, 16);
            this.Latlabel1.Name = "Latlabel1";
            this.Latlabel1.Size = new System.Drawing.Size(34, 20);
            this.Latlabel1.Text = "Lat";
            // 
            // pictureBoxok
            // 
            this.pictureBoxok.BackColor = System.Drawing.Color.White;
            this.pictureBoxok.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxok.Image")));
            this.pictureBoxok.Location = new System.Drawing.Point(140, 170);
            this.pictureBoxok.Name = "pictureBoxok";
            this.pictureBoxok.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxok.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxok.Click += new System.EventHandler(this.pictureBoxok_Click);
            // 
            // pictureBoxcancel
            // 
            this.pictureBoxcancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxcancel.BackColor = System.Drawing.Color.White;
            this.pictureBoxcancel.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxcancel.Image")));
            this.pictureBoxcancel.Location = new System.Drawing.Point(111, 170);
            this.pictureBoxcancel.Name = "pictureBoxcancel";
            this.pictureBoxcancel.Size = new System.Drawing.Size(24, 24);
            this.pictureBoxcancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxcancel.Click += new System.EventHandler(this.pictureBoxcancel_Click);
            // 
            // Lonlabel1
            // 
            this.Lonlabel1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.Lonlabel1.Location = new System.Drawing.Point(5, 63);
            this.Lonlabel1.Name = "Lonlabel1";
            this.Lonlabel1.Size = new System.Drawing.Size(34, 20);
            this.Lonlabel1.Text = "Lon";
            // 
            // LonText
            // 
            this.LonText.Location = new System.Drawing.Point(12, 87);
            this.LonText.Name = "LonText";
            this.LonText.Size = new System.Drawing.Size(156, 21);
            this.LonText.TabIndex = 29;
            this.LonText.Text = "1234";
            // 
            // Altlabel1
            // 
            this.Altlabel1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular);
            this.Altlabel1.Location = new System.Drawing.Point(6, 111);
            this.Altlabel1.Name = "Altlabel1";
            this.Altlabel1.Size = new System.Drawing.Size(34, 20);
            this.Altlabel1.Text = "Alt";
            // 
            // Alttext
            // 
            this.Alttext.Location = new System.Drawing.Point(13, 135);
            this.Alttext.Name = "Alttext";
            this.Alttext.Size = new System.Drawing.Size(156, 21);
            this.Alttext.TabIndex = 32;
            this.Alttext.Text = "1234";
            // 
            // SettingOut
            // 
            this.SettingOut.Location = new System.Drawing.Point(13, 171);
            this.SettingOut.Name = "SettingOut";
            this.SettingOut.Size = new System.Drawing.Size(92, 20);
            this.SettingOut.TabIndex = 38;
            this.SettingOut.Text = "Navigate To:";
            this.SettingOut.Click += new System.EventHandler(this.SettingOut_Click);
            // 
            // IDcoordForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(180, 200);
            this.ControlBox = false;
            this.Controls.Add(this.SettingOut);
            this.Controls.Add(this.Altlabel1);
            this.Controls.Add(this.Alttext);
            this.Controls.Add(this.Lonlabel1);
            this.Controls.Add(this.LonText);
            this.Controls.Add(this.pictureBoxcancel);
            this.Controls.Add(this.pictureBoxok);
            this.Controls.Add(this.Latlabel1);
            this.Controls.Add(this.lStackID);
            this.Controls.Add(this.LatText);
            this.Name = "IDcoordForm";
            this.Text = "ID Coord";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
