/*
 * Shows a modal dialog for editing one field's attributes, which are stored as a single
 * comma-separated string. The constructor passes the incoming string to SetFieldParam, which sets
 * the checkboxes, the default text, one of a group of auto-fill options and a colour button.
 * Pressing the OK image rebuilds the string through GetAutoCheck and GetFieldParam into FAString
 * and sets DialogResult to OK, while Cancel only sets DialogResult. The auto-fill checkboxes
 * behave like radio buttons because every click handler calls ClearAutoCheck before checking
 * itself.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace xmlDbEditor
{
	public class FieldAttributes : System.Windows.Forms.Form
	{






		/// <summary>
		/// Holds the string given to the constructor and is replaced by the rebuilt string only
		/// when OK is pressed, so after Cancel it still equals the input.
		/// </summary>
		public string FAString = "";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox UseUnicodeCheckbox;
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.CheckBox AutoFilled_None;
		private System.Windows.Forms.CheckBox AutoFilled_Length;
		private System.Windows.Forms.CheckBox AutoFilled_Area;
		private ColorButton AutoFilled_colorButton1;
		private System.Windows.Forms.CheckBox AutoFilled_Sensor;
		private System.Windows.Forms.CheckBox AutoFilled_RadiusE;
		private System.Windows.Forms.CheckBox AutoFilled_RadiusW;
		private System.Windows.Forms.CheckBox AutoFilled_RadiusS;
		private System.Windows.Forms.CheckBox AutoFilled_RadiusN;
		private System.Windows.Forms.CheckBox AutoFilled_Level;
		private System.Windows.Forms.CheckBox AutoFilled_Diameter;
		private System.Windows.Forms.CheckBox AutoFilled_Radius;
		private System.Windows.Forms.CheckBox AutoFilled_Easting;
		private System.Windows.Forms.CheckBox AutoFilled_Northing;
		private System.Windows.Forms.CheckBox UseForTitlecheckBox;
		private System.Windows.Forms.CheckBox GlobalcheckBox;
		private System.Windows.Forms.CheckBox Default2CheckBox;
		private System.Windows.Forms.CheckBox DefaulttoLastCheckBox;
		private System.Windows.Forms.CheckBox IncrementCheckBox;
		private System.Windows.Forms.CheckBox CompulsoryCheckBox;
		private System.Windows.Forms.TextBox Default2textBox;
		private System.Windows.Forms.PictureBox pictureBoxOK;
		private System.Windows.Forms.PictureBox pictureBoxCancel;
		private System.Windows.Forms.CheckBox HiddencheckBox;
		private System.Windows.Forms.CheckBox ViewcheckBox;


		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldAttributes));
			this.UseUnicodeCheckbox = new System.Windows.Forms.CheckBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.AutoFilled_None = new System.Windows.Forms.CheckBox();
			this.AutoFilled_Length = new System.Windows.Forms.CheckBox();
			this.AutoFilled_Area = new System.Windows.Forms.CheckBox();
			this.AutoFilled_colorButton1 = new xmlDbEditor.ColorButton();
			this.AutoFilled_Sensor = new System.Windows.Forms.CheckBox();
			this.AutoFilled_RadiusE = new System.Windows.Forms.CheckBox();
			this.AutoFilled_RadiusW = new System.Windows.Forms.CheckBox();
			this.AutoFilled_RadiusS = new System.Windows.Forms.CheckBox();
			this.AutoFilled_RadiusN = new System.Windows.Forms.CheckBox();
			this.AutoFilled_Level = new System.Windows.Forms.CheckBox();
			this.AutoFilled_Diameter = new System.Windows.Forms.CheckBox();
			this.AutoFilled_Radius = new System.Windows.Forms.CheckBox();
			this.AutoFilled_Easting = new System.Windows.Forms.CheckBox();
			this.AutoFilled_Northing = new System.Windows.Forms.CheckBox();
			this.UseForTitlecheckBox = new System.Windows.Forms.CheckBox();
			this.GlobalcheckBox = new System.Windows.Forms.CheckBox();
			this.Default2CheckBox = new System.Windows.Forms.CheckBox();
			this.DefaulttoLastCheckBox = new System.Windows.Forms.CheckBox();
			this.IncrementCheckBox = new System.Windows.Forms.CheckBox();
			this.CompulsoryCheckBox = new System.Windows.Forms.CheckBox();
			this.Default2textBox = new System.Windows.Forms.TextBox();
			this.pictureBoxOK = new System.Windows.Forms.PictureBox();
			this.pictureBoxCancel = new System.Windows.Forms.PictureBox();
			this.HiddencheckBox = new System.Windows.Forms.CheckBox();
			this.ViewcheckBox = new System.Windows.Forms.CheckBox();
			this.groupBox5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxOK)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxCancel)).BeginInit();
			this.SuspendLayout();
			// 
			// UseUnicodeCheckbox
			// 
			this.UseUnicodeCheckbox.AutoSize = true;
			this.UseUnicodeCheckbox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.UseUnicodeCheckbox.Location = new System.Drawing.Point(18, 235);
			this.UseUnicodeCheckbox.Name = "UseUnicodeCheckbox";
			this.UseUnicodeCheckbox.Size = new System.Drawing.Size(108, 20);
			this.UseUnicodeCheckbox.TabIndex = 30;
			this.UseUnicodeCheckbox.Text = "Use UniCode";
			this.UseUnicodeCheckbox.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.AutoFilled_None);
			this.groupBox5.Controls.Add(this.AutoFilled_Length);
			this.groupBox5.Controls.Add(this.AutoFilled_Area);
			this.groupBox5.Controls.Add(this.AutoFilled_colorButton1);
			this.groupBox5.Controls.Add(this.AutoFilled_Sensor);
			this.groupBox5.Controls.Add(this.AutoFilled_RadiusE);
			this.groupBox5.Controls.Add(this.AutoFilled_RadiusW);
			this.groupBox5.Controls.Add(this.AutoFilled_RadiusS);
			this.groupBox5.Controls.Add(this.AutoFilled_RadiusN);
			this.groupBox5.Controls.Add(this.AutoFilled_Level);
			this.groupBox5.Controls.Add(this.AutoFilled_Diameter);
			this.groupBox5.Controls.Add(this.AutoFilled_Radius);
			this.groupBox5.Controls.Add(this.AutoFilled_Easting);
			this.groupBox5.Controls.Add(this.AutoFilled_Northing);
			this.groupBox5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupBox5.Location = new System.Drawing.Point(156, 8);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(179, 376);
			this.groupBox5.TabIndex = 22;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "AutoFilled";
			// 
			// AutoFilled_None
			// 
			this.AutoFilled_None.AutoSize = true;
			this.AutoFilled_None.Location = new System.Drawing.Point(18, 39);
			this.AutoFilled_None.Name = "AutoFilled_None";
			this.AutoFilled_None.Size = new System.Drawing.Size(56, 17);
			this.AutoFilled_None.TabIndex = 34;
			this.AutoFilled_None.Text = "None";
			this.AutoFilled_None.UseVisualStyleBackColor = true;
			this.AutoFilled_None.Click += new System.EventHandler(this.AutoFilled_None_Click);
			// 
			// AutoFilled_Length
			// 
			this.AutoFilled_Length.AutoSize = true;
			this.AutoFilled_Length.Location = new System.Drawing.Point(18, 82);
			this.AutoFilled_Length.Name = "AutoFilled_Length";
			this.AutoFilled_Length.Size = new System.Drawing.Size(65, 17);
			this.AutoFilled_Length.TabIndex = 33;
			this.AutoFilled_Length.Text = "Length";
			this.AutoFilled_Length.UseVisualStyleBackColor = true;
			this.AutoFilled_Length.Click += new System.EventHandler(this.AutoFilled_Length_Click);
			// 
			// AutoFilled_Area
			// 
			this.AutoFilled_Area.AutoSize = true;
			this.AutoFilled_Area.Location = new System.Drawing.Point(18, 67);
			this.AutoFilled_Area.Name = "AutoFilled_Area";
			this.AutoFilled_Area.Size = new System.Drawing.Size(52, 17);
			this.AutoFilled_Area.TabIndex = 32;
			this.AutoFilled_Area.Text = "Area";
			this.AutoFilled_Area.UseVisualStyleBackColor = true;
			this.AutoFilled_Area.Click += new System.EventHandler(this.AutoFilled_Area_Click);
			// 
			// AutoFilled_colorButton1
			// 
			this.AutoFilled_colorButton1.CenterColor = System.Drawing.Color.Gray;
			this.AutoFilled_colorButton1.Location = new System.Drawing.Point(18, 276);
			this.AutoFilled_colorButton1.Name = "AutoFilled_colorButton1";
			this.AutoFilled_colorButton1.Size = new System.Drawing.Size(144, 23);
			this.AutoFilled_colorButton1.TabIndex = 31;
			this.AutoFilled_colorButton1.UseVisualStyleBackColor = true;
			this.AutoFilled_colorButton1.Click += new System.EventHandler(this.AutoFilled_colorButton1_Click);
			// 
			// AutoFilled_Sensor
			// 
			this.AutoFilled_Sensor.AutoSize = true;
			this.AutoFilled_Sensor.Location = new System.Drawing.Point(18, 328);
			this.AutoFilled_Sensor.Name = "AutoFilled_Sensor";
			this.AutoFilled_Sensor.Size = new System.Drawing.Size(65, 17);
			this.AutoFilled_Sensor.TabIndex = 30;
			this.AutoFilled_Sensor.Text = "Sensor";
			this.AutoFilled_Sensor.UseVisualStyleBackColor = true;
			this.AutoFilled_Sensor.Click += new System.EventHandler(this.AutoFilled_Sensor_Click);
			// 
			// AutoFilled_RadiusE
			// 
			this.AutoFilled_RadiusE.AutoSize = true;
			this.AutoFilled_RadiusE.Location = new System.Drawing.Point(18, 240);
			this.AutoFilled_RadiusE.Name = "AutoFilled_RadiusE";
			this.AutoFilled_RadiusE.Size = new System.Drawing.Size(77, 17);
			this.AutoFilled_RadiusE.TabIndex = 29;
			this.AutoFilled_RadiusE.Text = "Radius E";
			this.AutoFilled_RadiusE.UseVisualStyleBackColor = true;
			this.AutoFilled_RadiusE.Click += new System.EventHandler(this.AutoFilled_RadiusE_Click);
			// 
			// AutoFilled_RadiusW
			// 
			this.AutoFilled_RadiusW.AutoSize = true;
			this.AutoFilled_RadiusW.Location = new System.Drawing.Point(18, 255);
			this.AutoFilled_RadiusW.Name = "AutoFilled_RadiusW";
			this.AutoFilled_RadiusW.Size = new System.Drawing.Size(81, 17);
			this.AutoFilled_RadiusW.TabIndex = 27;
			this.AutoFilled_RadiusW.Text = "Radius W";
			this.AutoFilled_RadiusW.UseVisualStyleBackColor = true;
			this.AutoFilled_RadiusW.Click += new System.EventHandler(this.AutoFilled_RadiusW_Click);
			// 
			// AutoFilled_RadiusS
			// 
			this.AutoFilled_RadiusS.AutoSize = true;
			this.AutoFilled_RadiusS.Location = new System.Drawing.Point(18, 226);
			this.AutoFilled_RadiusS.Name = "AutoFilled_RadiusS";
			this.AutoFilled_RadiusS.Size = new System.Drawing.Size(77, 17);
			this.AutoFilled_RadiusS.TabIndex = 26;
			this.AutoFilled_RadiusS.Text = "Radius S";
			this.AutoFilled_RadiusS.UseVisualStyleBackColor = true;
			this.AutoFilled_RadiusS.Click += new System.EventHandler(this.AutoFilled_RadiusS_Click);
			// 
			// AutoFilled_RadiusN
			// 
			this.AutoFilled_RadiusN.AutoSize = true;
			this.AutoFilled_RadiusN.Location = new System.Drawing.Point(18, 211);
			this.AutoFilled_RadiusN.Name = "AutoFilled_RadiusN";
			this.AutoFilled_RadiusN.Size = new System.Drawing.Size(78, 17);
			this.AutoFilled_RadiusN.TabIndex = 25;
			this.AutoFilled_RadiusN.Text = "Radius N";
			this.AutoFilled_RadiusN.UseVisualStyleBackColor = true;
			this.AutoFilled_RadiusN.Click += new System.EventHandler(this.AutoFilled_RadiusN_Click);
			// 
			// AutoFilled_Level
			// 
			this.AutoFilled_Level.AutoSize = true;
			this.AutoFilled_Level.Location = new System.Drawing.Point(18, 148);
			this.AutoFilled_Level.Name = "AutoFilled_Level";
			this.AutoFilled_Level.Size = new System.Drawing.Size(57, 17);
			this.AutoFilled_Level.TabIndex = 24;
			this.AutoFilled_Level.Text = "Level";
			this.AutoFilled_Level.UseVisualStyleBackColor = true;
			this.AutoFilled_Level.Click += new System.EventHandler(this.AutoFilled_Level_Click);
			// 
			// AutoFilled_Diameter
			// 
			this.AutoFilled_Diameter.AutoSize = true;
			this.AutoFilled_Diameter.Location = new System.Drawing.Point(18, 196);
			this.AutoFilled_Diameter.Name = "AutoFilled_Diameter";
			this.AutoFilled_Diameter.Size = new System.Drawing.Size(76, 17);
			this.AutoFilled_Diameter.TabIndex = 23;
			this.AutoFilled_Diameter.Text = "Diameter";
			this.AutoFilled_Diameter.UseVisualStyleBackColor = true;
			this.AutoFilled_Diameter.Click += new System.EventHandler(this.AutoFilled_Diameter_Click);
			// 
			// AutoFilled_Radius
			// 
			this.AutoFilled_Radius.AutoSize = true;
			this.AutoFilled_Radius.Location = new System.Drawing.Point(18, 182);
			this.AutoFilled_Radius.Name = "AutoFilled_Radius";
			this.AutoFilled_Radius.Size = new System.Drawing.Size(65, 17);
			this.AutoFilled_Radius.TabIndex = 22;
			this.AutoFilled_Radius.Text = "Radius";
			this.AutoFilled_Radius.UseVisualStyleBackColor = true;
			this.AutoFilled_Radius.Click += new System.EventHandler(this.AutoFilled_Radius_Click);
			// 
			// AutoFilled_Easting
			// 
			this.AutoFilled_Easting.AutoSize = true;
			this.AutoFilled_Easting.Location = new System.Drawing.Point(18, 134);
			this.AutoFilled_Easting.Name = "AutoFilled_Easting";
			this.AutoFilled_Easting.Size = new System.Drawing.Size(68, 17);
			this.AutoFilled_Easting.TabIndex = 21;
			this.AutoFilled_Easting.Text = "Easting";
			this.AutoFilled_Easting.UseVisualStyleBackColor = true;
			this.AutoFilled_Easting.Click += new System.EventHandler(this.AutoFilled_Easting_Click);
			// 
			// AutoFilled_Northing
			// 
			this.AutoFilled_Northing.AutoSize = true;
			this.AutoFilled_Northing.Location = new System.Drawing.Point(18, 119);
			this.AutoFilled_Northing.Name = "AutoFilled_Northing";
			this.AutoFilled_Northing.Size = new System.Drawing.Size(74, 17);
			this.AutoFilled_Northing.TabIndex = 20;
			this.AutoFilled_Northing.Text = "Northing";
			this.AutoFilled_Northing.UseVisualStyleBackColor = true;
			this.AutoFilled_Northing.Click += new System.EventHandler(this.AutoFilled_Northing_Click);
			// 
			// UseForTitlecheckBox
			// 
			this.UseForTitlecheckBox.AutoSize = true;
			this.UseForTitlecheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.UseForTitlecheckBox.Location = new System.Drawing.Point(18, 214);
			this.UseForTitlecheckBox.Name = "UseForTitlecheckBox";
			this.UseForTitlecheckBox.Size = new System.Drawing.Size(99, 20);
			this.UseForTitlecheckBox.TabIndex = 29;
			this.UseForTitlecheckBox.Text = "Use for Title";
			this.UseForTitlecheckBox.UseVisualStyleBackColor = true;
			// 
			// GlobalcheckBox
			// 
			this.GlobalcheckBox.AutoSize = true;
			this.GlobalcheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.GlobalcheckBox.Location = new System.Drawing.Point(17, 129);
			this.GlobalcheckBox.Name = "GlobalcheckBox";
			this.GlobalcheckBox.Size = new System.Drawing.Size(87, 20);
			this.GlobalcheckBox.TabIndex = 28;
			this.GlobalcheckBox.Text = "Global Inc";
			this.GlobalcheckBox.UseVisualStyleBackColor = true;
			// 
			// Default2CheckBox
			// 
			this.Default2CheckBox.AutoSize = true;
			this.Default2CheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Default2CheckBox.Location = new System.Drawing.Point(17, 168);
			this.Default2CheckBox.Name = "Default2CheckBox";
			this.Default2CheckBox.Size = new System.Drawing.Size(83, 20);
			this.Default2CheckBox.TabIndex = 27;
			this.Default2CheckBox.Text = "Default to";
			this.Default2CheckBox.UseVisualStyleBackColor = true;
			// 
			// DefaulttoLastCheckBox
			// 
			this.DefaulttoLastCheckBox.AutoSize = true;
			this.DefaulttoLastCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.DefaulttoLastCheckBox.Location = new System.Drawing.Point(17, 148);
			this.DefaulttoLastCheckBox.Name = "DefaulttoLastCheckBox";
			this.DefaulttoLastCheckBox.Size = new System.Drawing.Size(111, 20);
			this.DefaulttoLastCheckBox.TabIndex = 26;
			this.DefaulttoLastCheckBox.Text = "Default to Last";
			this.DefaulttoLastCheckBox.UseVisualStyleBackColor = true;
			// 
			// IncrementCheckBox
			// 
			this.IncrementCheckBox.AutoSize = true;
			this.IncrementCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.IncrementCheckBox.Location = new System.Drawing.Point(17, 110);
			this.IncrementCheckBox.Name = "IncrementCheckBox";
			this.IncrementCheckBox.Size = new System.Drawing.Size(85, 20);
			this.IncrementCheckBox.TabIndex = 25;
			this.IncrementCheckBox.Text = "Increment";
			this.IncrementCheckBox.UseVisualStyleBackColor = true;
			// 
			// CompulsoryCheckBox
			// 
			this.CompulsoryCheckBox.AutoSize = true;
			this.CompulsoryCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.CompulsoryCheckBox.Location = new System.Drawing.Point(17, 91);
			this.CompulsoryCheckBox.Name = "CompulsoryCheckBox";
			this.CompulsoryCheckBox.Size = new System.Drawing.Size(99, 20);
			this.CompulsoryCheckBox.TabIndex = 24;
			this.CompulsoryCheckBox.Text = "Compulsory";
			this.CompulsoryCheckBox.UseVisualStyleBackColor = true;
			// 
			// Default2textBox
			// 
			this.Default2textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Default2textBox.Location = new System.Drawing.Point(18, 190);
			this.Default2textBox.Name = "Default2textBox";
			this.Default2textBox.Size = new System.Drawing.Size(117, 20);
			this.Default2textBox.TabIndex = 23;
			// 
			// pictureBoxOK
			// 
			this.pictureBoxOK.BackColor = System.Drawing.Color.Transparent;
			this.pictureBoxOK.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxOK.Image")));
			this.pictureBoxOK.Location = new System.Drawing.Point(98, 342);
			this.pictureBoxOK.Name = "pictureBoxOK";
			this.pictureBoxOK.Size = new System.Drawing.Size(37, 34);
			this.pictureBoxOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxOK.TabIndex = 34;
			this.pictureBoxOK.TabStop = false;
			this.pictureBoxOK.Click += new System.EventHandler(this.pictureBoxOK_Click);
			// 
			// pictureBoxCancel
			// 
			this.pictureBoxCancel.BackColor = System.Drawing.Color.Transparent;
			this.pictureBoxCancel.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxCancel.Image")));
			this.pictureBoxCancel.Location = new System.Drawing.Point(50, 342);
			this.pictureBoxCancel.Name = "pictureBoxCancel";
			this.pictureBoxCancel.Size = new System.Drawing.Size(37, 34);
			this.pictureBoxCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBoxCancel.TabIndex = 35;
			this.pictureBoxCancel.TabStop = false;
			this.pictureBoxCancel.Click += new System.EventHandler(this.pictureBoxCancel_Click);
			// 
			// HiddencheckBox
			// 
			this.HiddencheckBox.AutoSize = true;
			this.HiddencheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.HiddencheckBox.Location = new System.Drawing.Point(17, 24);
			this.HiddencheckBox.Name = "HiddencheckBox";
			this.HiddencheckBox.Size = new System.Drawing.Size(71, 20);
			this.HiddencheckBox.TabIndex = 36;
			this.HiddencheckBox.Text = "Hidden";
			this.HiddencheckBox.UseVisualStyleBackColor = true;
			// 
			// ViewcheckBox
			// 
			this.ViewcheckBox.AutoSize = true;
			this.ViewcheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ViewcheckBox.Location = new System.Drawing.Point(17, 46);
			this.ViewcheckBox.Name = "ViewcheckBox";
			this.ViewcheckBox.Size = new System.Drawing.Size(86, 20);
			this.ViewcheckBox.TabIndex = 37;
			this.ViewcheckBox.Text = "View Only";
			this.ViewcheckBox.UseVisualStyleBackColor = true;
			// 
			// FieldAttributes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(351, 401);
			this.ControlBox = false;
			this.Controls.Add(this.ViewcheckBox);
			this.Controls.Add(this.HiddencheckBox);
			this.Controls.Add(this.pictureBoxOK);
			this.Controls.Add(this.pictureBoxCancel);
			this.Controls.Add(this.UseUnicodeCheckbox);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.UseForTitlecheckBox);
			this.Controls.Add(this.GlobalcheckBox);
			this.Controls.Add(this.Default2CheckBox);
			this.Controls.Add(this.DefaulttoLastCheckBox);
			this.Controls.Add(this.IncrementCheckBox);
			this.Controls.Add(this.CompulsoryCheckBox);
			this.Controls.Add(this.Default2textBox);
			this.Name = "FieldAttributes";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FieldAttributes";
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxOK)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxCancel)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The string is parsed straight away, so a malformed string makes the constructor throw
		/// before the dialog can be shown.
		/// </summary>
		public FieldAttributes(string Instring)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			FAString = Instring;
			SetFieldParam(FAString);
		}
		/// <summary>
		/// Unchecks all thirteen auto-fill boxes; every caller then checks at most one, which keeps
		/// the group exclusive.
		/// </summary>
		private void ClearAutoCheck()
		{
			
			AutoFilled_None.Checked = false;
			AutoFilled_Area.Checked = false;
			AutoFilled_Length.Checked = false;
			AutoFilled_Northing.Checked = false;
			AutoFilled_Easting.Checked = false;
			AutoFilled_Level.Checked = false;
			AutoFilled_Radius.Checked = false;
			AutoFilled_Diameter.Checked = false;
			AutoFilled_RadiusN.Checked = false;
			AutoFilled_RadiusS.Checked = false;
			AutoFilled_RadiusE.Checked = false;
			AutoFilled_RadiusW.Checked = false;
			AutoFilled_Sensor.Checked = false;
			Invalidate();
		}
		public void SetFieldParam(string FieldString)
		{
			ClearAutoCheck();

			// Item order is 0 Compulsory, 1 Increment, 2 Global Inc, 3 Default to Last, 4 Default
			// to, 5 Use for Title, 6 Use UniCode, 7 default text, 8 auto-fill keyword, 9 colour as
			// an ARGB integer, 10 Hidden and 11 View Only.
			string[] infosplit = FieldString.Split(',');
			// Items 0 to 6 are required: with fewer than seven items an IndexOutOfRangeException
			// escapes, and any text other than "True" or "False" (case-insensitive, ignoring
			// surrounding whitespace) makes Convert.ToBoolean throw a FormatException.
			CompulsoryCheckBox.Checked = Convert.ToBoolean(infosplit[0]);
			IncrementCheckBox.Checked = Convert.ToBoolean(infosplit[1]);
			GlobalcheckBox.Checked = Convert.ToBoolean(infosplit[2]);
			DefaulttoLastCheckBox.Checked = Convert.ToBoolean(infosplit[3]);
			Default2CheckBox.Checked = Convert.ToBoolean(infosplit[4]);
			UseForTitlecheckBox.Checked = Convert.ToBoolean(infosplit[5]);
			UseUnicodeCheckbox.Checked = Convert.ToBoolean(infosplit[6]);
			if (infosplit.Length>7)
			{
				Default2textBox.Text = infosplit[7];
				// When the default text is present, this overrides item 4. For example,
				// "True,False,False,False,False,False,False,5" checks Default to because the text
				// "5" is not empty.
				if (Default2textBox.Text.Length>0)
				{Default2CheckBox.Checked = true;}
				else{Default2CheckBox.Checked = false;}
				ClearAutoCheck();
				// If item 8 is absent, it is treated as NONE. The match ignores case, so "area"
				// selects Area, while an unknown keyword leaves every auto-fill box unchecked.
				switch ((infosplit.Length>8 ? infosplit[8] : "NONE").ToUpper())
				{
					case("NONE"):
					{AutoFilled_None.Checked = true;break;}
					case("AREA"):
					{AutoFilled_Area.Checked = true;break;}
					case("LENGTH"):
					{AutoFilled_Length.Checked = true;break;}
					case("NORTHING"):
					{AutoFilled_Northing.Checked = true;break;}
					case("EASTING"):
					{AutoFilled_Easting.Checked = true;break;}
					case("LEVEL"):
					{AutoFilled_Level.Checked = true;break;}
					case("RADIUS"):
					{AutoFilled_Radius.Checked = true;break;}
					case("DIAMETER"):
					{AutoFilled_Diameter.Checked = true;break;}
					case("RADIUSN"):
					{AutoFilled_RadiusN.Checked = true;break;}
					case("RADIUSS"):
					{AutoFilled_RadiusS.Checked = true;break;}
					case("RADIUSE"):
					{AutoFilled_RadiusE.Checked = true;break;}
					case("RADIUSW"):
					{AutoFilled_RadiusW.Checked = true;break;}
					case("SENSOR"):
					{AutoFilled_Sensor.Checked = true;break;}
				}
				if (infosplit.Length>=9)
				{
					// Each optional trailing item is read inside a try block whose catch discards
					// any exception, so a missing or unparsable value leaves that control
					// unchanged.
					try
					{
						// Reads the value written by ToArgb in GetFieldParam. For example,
						// -8355712 is 0xFF808080, which is opaque Gray.
						AutoFilled_colorButton1.CenterColor = System.Drawing.Color.FromArgb(System.Convert.ToInt32(infosplit[9]));

					}
					catch
					{}
				}
				if (infosplit.Length>=10)
				{
					try
					{
						HiddencheckBox.Checked = Convert.ToBoolean(infosplit[10]);
					}
					catch
					{}
				}
				if (infosplit.Length>=11)
				{
					try
					{
						ViewcheckBox.Checked = Convert.ToBoolean(infosplit[11]);
					}
					catch
					{}
				}

			}
			else
			{
				// With seven items only, the auto-fill choice falls back to None, and the default
				// text, colour, Hidden and View Only keep their designer values.
				ClearAutoCheck();
				AutoFilled_None.Checked = true;
			}
			// Refresh repaints these controls immediately instead of waiting for the next paint
			// cycle.
			CompulsoryCheckBox.Refresh();
			IncrementCheckBox.Refresh();
			DefaulttoLastCheckBox.Refresh();
			Default2textBox.Refresh();
			Default2CheckBox.Refresh();
			HiddencheckBox.Refresh();
			ViewcheckBox.Refresh();
		}
		/// <summary>
		/// Returns the keyword of the first checked box in a fixed order, using the same spellings
		/// that SetFieldParam's switch accepts, so a saved choice reads back the same. With nothing
		/// checked, it returns NONE.
		/// </summary>
		private string GetAutoCheck()
		{
			if (AutoFilled_None.Checked){return "NONE";}
			if (AutoFilled_Area.Checked){return "AREA";}
			if (AutoFilled_Length.Checked){return "LENGTH";}
			if (AutoFilled_Northing.Checked){return "NORTHING";}
			if (AutoFilled_Easting.Checked){return "EASTING";}
			if (AutoFilled_Level.Checked){return "LEVEL";}
			if (AutoFilled_Radius.Checked){return "RADIUS";}
			if (AutoFilled_Diameter.Checked){return "DIAMETER";}
			if (AutoFilled_RadiusN.Checked){return "RADIUSN";}
			if (AutoFilled_RadiusS.Checked){return "RADIUSS";}
			if (AutoFilled_RadiusE.Checked){return "RADIUSE";}
			if (AutoFilled_RadiusW.Checked){return "RADIUSW";}
			if (AutoFilled_Sensor.Checked){return "SENSOR";}
			return "NONE";
		}
		/// <summary>
		/// Builds the twelve items in the order SetFieldParam reads them, and Convert.ToString
		/// writes each bool as "True" or "False". The colour item is taken from the colour button's
		/// CenterColor as a signed ARGB integer.
		/// </summary>
		public string GetFieldParam(bool Compulsory,bool Increment,bool GlobalD,bool DeftoLast,bool DeftoCheck,bool UseasTitle,bool UseUnicode,string Defto,string Autofilled,string AutofilledColor,bool Hidden,bool ViewOnly)
		{
			// Commas are stripped from the default text so it stays a single item and cannot shift
			// the later positions. For example, "1,000" is saved as "1000".
			return Convert.ToString(Compulsory)+","+Convert.ToString(Increment)+","+Convert.ToString(GlobalD)+","+Convert.ToString(DeftoLast)+","+Convert.ToString(DeftoCheck)+","+Convert.ToString(UseasTitle)+","+Convert.ToString(UseUnicode)+","+Defto.Replace(",","")+","+Autofilled+","+AutoFilled_colorButton1.CenterColor.ToArgb()+","+Convert.ToString(Hidden)+","+Convert.ToString(ViewOnly);
		}

		/// <summary>
		/// Clicking a checked box first toggles it off, and then this handler checks it again, so
		/// one option always stays selected after a click.
		/// </summary>
		private void AutoFilled_None_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_None.Checked = true;
		}

		private void AutoFilled_Area_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_Area.Checked = true;
		}

		private void AutoFilled_Length_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_Length.Checked = true;
		}

		private void AutoFilled_Northing_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_Northing.Checked = true;
		}

		private void AutoFilled_Easting_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_Easting.Checked = true;
		}

		private void AutoFilled_Level_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_Level.Checked = true;
		}

		private void AutoFilled_Radius_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_Radius.Checked = true;
		}

		private void AutoFilled_Diameter_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_Diameter.Checked = true;
		}

		private void AutoFilled_RadiusN_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_RadiusN.Checked = true;
		}

		private void AutoFilled_RadiusS_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_RadiusS.Checked = true;
		}

		private void AutoFilled_RadiusE_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_RadiusE.Checked = true;
		}

		private void AutoFilled_RadiusW_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_RadiusW.Checked = true;
		}

		private void AutoFilled_Sensor_Click(object sender, System.EventArgs e)
		{
			ClearAutoCheck();
			AutoFilled_Sensor.Checked = true;
		}

		/// <summary>
		/// Opens the palette with its top-left corner just below the button.
		/// </summary>
		private void AutoFilled_colorButton1_Click(object sender, System.EventArgs e)
		{
			Color c1 = AutoFilled_colorButton1.CenterColor;
			ColorButton CB = (ColorButton)sender;
			Point TargetPoint = new Point ( CB.Left, CB.Top+CB.Height );
			// Left and Top are relative to the button's parent (the group box), so the point is
			// converted through the parent to get screen coordinates.
			TargetPoint = CB.Parent.PointToScreen(TargetPoint);
			
			ColorPaletteDialog CPD = new ColorPaletteDialog(TargetPoint.X,TargetPoint.Y);
			CPD.ShowDialog();
			// Any result other than OK leaves the current colour in place.
			if (CPD.DialogResult == DialogResult.OK)
			{
				c1 = CPD.Color;
				CB.CenterColor = c1;
				CB.CenterColor = c1;
			}
			// Invalidate followed by Update forces the form to repaint at once, so the new colour
			// shows without delay.
			Invalidate();
			Update();
		}

		private void pictureBoxCancel_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal dialog and leaves FAString untouched.
			DialogResult = DialogResult.Cancel;
		}

		private void pictureBoxOK_Click(object sender, System.EventArgs e)
		{
			// The string must be rebuilt before DialogResult is set, because setting DialogResult
			// closes the dialog and the caller reads FAString afterwards.
			FAString = GetFieldParam(CompulsoryCheckBox.Checked,IncrementCheckBox.Checked,GlobalcheckBox.Checked,DefaulttoLastCheckBox.Checked,Default2CheckBox.Checked,UseForTitlecheckBox.Checked,UseUnicodeCheckbox.Checked,Default2textBox.Text,GetAutoCheck(),Convert.ToString(AutoFilled_colorButton1.CenterColor.ToArgb()),HiddencheckBox.Checked,ViewcheckBox.Checked);
			DialogResult = DialogResult.OK;
		}
		
	}
}
