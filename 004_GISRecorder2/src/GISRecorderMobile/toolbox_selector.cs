/*
 * A borderless dialog with one combo box and OK and Cancel picture buttons, whose list contents
 * and commit action depend on the selectortype passed in. The constructors fill the list from GIS
 * or global sources and preselect the remembered value if it is listed, or else a placeholder
 * entry. valid is set when a list was built. Each picture button shows a highlight image on mouse
 * down and its normal image on mouse up. The OK mouse-up writes the choice into global or GIS
 * state and closes with DialogResult.OK, and callers then read selected_index, selected_string or
 * selections().
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using GISRecorder2;

namespace GISRecorderMobile {
	public class toolbox_selector : Form {
		private ComboBox comboBoxselector;
		private PictureBox pictureBoxOK;
		private PictureBox pictureBoxCancel;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(toolbox_selector));
			comboBoxselector = new ComboBox();
			pictureBoxOK = new PictureBox();
			pictureBoxCancel = new PictureBox();
			this.SuspendLayout();
			// 
			// comboBoxselector
			// 
			comboBoxselector.Location = new Point(3, 3);
			comboBoxselector.Name = "comboBoxselector";
			comboBoxselector.Size = new Size(234, 22);
			comboBoxselector.TabIndex = 0;
			comboBoxselector.SelectedIndexChanged += new EventHandler(comboBoxselector_SelectedIndexChanged);
			// 
			// pictureBoxOK
			// 
			pictureBoxOK.Image = (Image)resources.GetObject("pictureBoxOK.Image");
			pictureBoxOK.Location = new Point(4, 64);
			pictureBoxOK.Name = "pictureBoxOK";
			pictureBoxOK.Size = new Size(37, 34);
			pictureBoxOK.SizeMode = PictureBoxSizeMode.StretchImage;
			pictureBoxOK.MouseDown += new MouseEventHandler(pictureBoxOK_MouseDown);
			pictureBoxOK.MouseUp += new MouseEventHandler(pictureBoxOK_MouseUp);
			// 
			// pictureBoxCancel
			// 
			pictureBoxCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			pictureBoxCancel.Image = (Image)resources.GetObject("pictureBoxCancel.Image");
			pictureBoxCancel.Location = new Point(200, 64);
			pictureBoxCancel.Name = "pictureBoxCancel";
			pictureBoxCancel.Size = new Size(37, 34);
			pictureBoxCancel.SizeMode = PictureBoxSizeMode.StretchImage;
			pictureBoxCancel.MouseDown += new MouseEventHandler(pictureBoxCancel_MouseDown);
			pictureBoxCancel.MouseUp += new MouseEventHandler(pictureBoxCancel_MouseUp);
			// 
			// toolbox_selector
			// 
			this.AutoScaleDimensions = new SizeF(96f, 96f);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			ClientSize = new Size(240, 103);
			ControlBox = false;
			this.Controls.Add(pictureBoxCancel);
			this.Controls.Add(pictureBoxOK);
			this.Controls.Add(comboBoxselector);
			FormBorderStyle = FormBorderStyle.None;
			this.Location = new Point(0, 60);
			this.Name = "toolbox_selector";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The setter falls back to no selection (-1) when the combo box rejects the index, for
		/// example one past the last item.
		/// </summary>
		public int selected_index {
			get {
				int i = comboBoxselector.SelectedIndex;
				return i;
			}
			set {
				try {
					comboBoxselector.SelectedIndex = value;
				}
				catch {
					comboBoxselector.SelectedIndex = -1;
				}
			}
		}
		/// <summary>
		/// Returns "" rather than null when nothing is selected; the setter tries to select "" if
		/// assigning the item throws.
		/// </summary>
		public string selected_string {
			get {
				int i = comboBoxselector.SelectedIndex;
				if (i < 0) return "";
				string s = (string)comboBoxselector.SelectedItem;
				return s;
			}
			set {
				try {
					comboBoxselector.SelectedItem = value;
				}
				catch {
					comboBoxselector.SelectedItem = "";
				}
			}
		}


		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Set true only by constructor branches that built a list; it stays false for the GIS case
		/// without a dataset and for selector types a constructor does not handle.
		/// </summary>
		public bool valid = false;
		string png = ".png";
		string cancel = "cancel", cancelhi = "cancelhilite";
		/// <summary>
		/// Placeholder entries that the OK handler compares against to tell "no choice" or script
		/// mode apart from real preset, port or schema names.
		/// </summary>
		string graphiconly = "<Graphics only>", noselect = "<No selection>", noport = "<No port>", gpsscript = "<GPS script>";
		string ok = "ok", okhi = "okhilite";
		gistype gtype = gistype.unknown;
		selectortype stype = selectortype.unknown;
		public toolbox_selector(gistype gtype, selectortype stype) {
			InitializeComponent();
			TaskBarHelper.Hide();
			this.stype = stype;
			if(stype == selectortype.gis) {
				// With no dataset loaded, the dialog cancels itself during construction and valid
				// stays false.
				if (GIS.dataset == null) {
					cancel_dialog();
				}
				else {
					this.gtype = gtype;
					List<string> tables = GIS.get_tables_of_a_certain_type(gtype);
					tables.Insert(0, graphiconly);
					foreach (string s in tables) {
						string ss = s;
						comboBoxselector.Items.Add(ss);
					}
					// If the remembered table is not among the tables of this gtype, "<Graphics
					// only>" is selected instead.
					if (comboBoxselector.Items.IndexOf(global.last_gis_selection) >= 0) {
						comboBoxselector.SelectedItem = global.last_gis_selection;
					}
					else {
						comboBoxselector.SelectedItem = graphiconly;
					}
					valid = true;
				}
			}
			else if (stype == selectortype.datums) {
				List<string> presets = global.get_preset_list();
				presets.Insert(0, noselect);
				foreach (string s in presets) {
					string ss = s;
					comboBoxselector.Items.Add(ss);
				}
				if (comboBoxselector.Items.Contains(global.presetused)) {
					comboBoxselector.SelectedItem = global.presetused;
				}
				else {
					comboBoxselector.SelectedItem = noselect;
				}
				valid = true;
			}
			else if (stype == selectortype.ports) {
				List<string> ports = global.fill_list_with_ports_available();
				// Reported ports come first, then missing COM1 to COM9 are appended, then "<No
				// port>" is put at index 0 and "<GPS script>" goes last.
				ports = add_in_default_port_locations(ports);
				ports.Insert(0, noport);
				ports.Add(gpsscript); // <GPS script>
				foreach (string s in ports) {
					string ss = s;
					comboBoxselector.Items.Add(ss);
				}
				if (comboBoxselector.Items.Contains(global.gpscomport)) {
					comboBoxselector.SelectedItem = global.gpscomport;
				}
				else {
					comboBoxselector.SelectedItem = noport;
				}
				valid = true;
			}
			else if (stype == selectortype.schemas) {
				List<string> schemas = global.populate_schemalist();
				schemas.Insert(0, noselect);
				foreach (string s in schemas) {
					string ss = s;
					comboBoxselector.Items.Add(ss);
				}
				if (global.last_schema != null && comboBoxselector.Items.Contains(global.last_schema)) {
					comboBoxselector.SelectedItem = global.last_schema;
				}
				else {
					comboBoxselector.SelectedItem = noselect;
				}
				valid = true;
			}
			else if (stype == selectortype.shape_datum) {
				// The WGS entry is always index 0 and preselected; the two transform-based entries
				// are offered only when a transform is set.
				comboBoxselector.Items.Add(global.shape_wgs);
				if (global.transform != null) {
					string name = global.transform.preset_name;
					comboBoxselector.Items.Add("ENL in: " + name);
					comboBoxselector.Items.Add("Lat,Lon,Alt in: " + name);
				}
				comboBoxselector.SelectedIndex = 0;

				valid = true;
			}
		}
		/// <summary>
		/// Only shape_prime_text fills the list here, with the default label first and preselected;
		/// any other type leaves valid false.
		/// </summary>
		public toolbox_selector(selectortype stype, List<string> labels) {
			InitializeComponent();
			TaskBarHelper.Hide();

			this.stype = stype;
			if (stype == selectortype.shape_prime_text) {
				comboBoxselector.Items.Add(global.default_google_earth_label);
				foreach (string s in labels) {
					comboBoxselector.Items.Add(s);
				}
				comboBoxselector.SelectedIndex = 0;
				valid = true;
			}
		}

		public int selections() {
			int ret = comboBoxselector.Items.Count;
			return ret;
        }

		/// <summary>
		/// Adds each of COM1 to COM9 (i runs 1 to 9) that is not yet listed, after the existing
		/// entries: given [COM3], the result is COM3, COM1, COM2, COM4 up to COM9. The list passed
		/// in is changed and returned.
		/// </summary>
		List<string> add_in_default_port_locations(List<string> ports) {
			for (int i = 1; i < 10; i++) {
				string comm = "COM" + i.ToString().Trim();
				if (!ports.Contains(comm)) ports.Add(comm);
			}

			return ports;
		}
		/// <summary>
		/// Joins the image directory, "/", the name and ".png", so "okhilite" becomes the
		/// okhilite.png file in that directory.
		/// </summary>
		string get_image_file(string name) {
			string imagedir = global.ImageDir();
			string image = imagedir + "/" + name + png;
			return image;
		}
		void change_picture(PictureBox box, string rootname) {
			Bitmap image = null;
			// A new bitmap is loaded from disk on every press and release, then a click sound
			// plays.
			image = new Bitmap(get_image_file(rootname));
			box.Image = image;
			Sounds.PlayBeep(oursounds.click);
		}



		/// <summary>
		/// For GIS the choice is stored as soon as it changes, even if the dialog is later
		/// cancelled; the other types wait for OK.
		/// </summary>
		private void comboBoxselector_SelectedIndexChanged(object sender, EventArgs e) {
			switch (stype) {
				case selectortype.gis:
					global.last_gis_selection = (string)comboBoxselector.SelectedItem;
					break;
				case selectortype.datums:
					break;
				case selectortype.ports:
					break;
			}
		}


		private void pictureBoxCancel_MouseDown(object sender, MouseEventArgs e) {
			change_picture(pictureBoxCancel, cancelhi);
		}

		private void pictureBoxOK_MouseDown(object sender, MouseEventArgs e) {
			change_picture(pictureBoxOK, okhi);
		}
		/// <summary>
		/// Applies the selection by selector type, then closes with OK for every type.
		/// </summary>
		private void pictureBoxOK_MouseUp(object sender, MouseEventArgs e) {
			change_picture(pictureBoxOK, ok);
			switch (stype) {
				case selectortype.gis:
					global.last_gis_selection = (string)comboBoxselector.SelectedItem;
					break;
				case selectortype.datums:
					string s = (string)comboBoxselector.SelectedItem;
					global.Transform_change(s);
					break;
				case selectortype.ports:
					string port = (string)comboBoxselector.SelectedItem;
					// Any existing script object is dropped first, so script mode only continues
					// if the script entry is picked again.
					if (global.gpsscript != null) {
						global.gpsscript = null;
					}
					// A real port is stored and opened; if opening fails, the port name is
					// cleared, the open port closed and script mode ended.
					if(port != noport && port != gpsscript) {
						global.gpscomport = port;
						if (global.gps_select_port(global.gpscomport)) {
							// success!
						}
						else {
							//failure.
							global.gpscomport = "";
							// port isn't valid? need to close it & null the portinstance..
							global.gps_close_open_port();
							global.gps_used.script_mode_end();

						}
					}
					else {
						global.gpscomport = "";
						// port isn't valid? need to close it & null the portinstance..
						global.gps_close_open_port();
						// Picking the script entry creates a new GPSscript and starts script mode
						// with 100, while "<No port>" just ends script mode.
						if (port == gpsscript) {
							global.gpsscript = new GPSscript();
							global.gps_used.script_mode_start(100);
						}
						else global.gps_used.script_mode_end();
					}
					break;
				case selectortype.schemas:
					string schema = (string)comboBoxselector.SelectedItem;
					// A named schema is stored and loaded; the placeholder clears the stored
					// schema and selects none.
					if (schema != noselect) {
						global.last_schema = schema;
						GIS.loadschema(global.last_schema, false);
					}
					else {
						global.last_schema = "";						
						GIS.select_no_schema();
					}

					break;
				case selectortype.shape_prime_text:
					// it takes care of themself later.
					break;
			}
			DialogResult = DialogResult.OK;
			Close();
		}

		private void pictureBoxCancel_MouseUp(object sender, MouseEventArgs e) {
			change_picture(pictureBoxCancel, cancel);
			cancel_dialog();
		}
		/// <summary>
		/// Used both by the Cancel button and by the constructor when no GIS dataset exists.
		/// </summary>
		private void cancel_dialog() {
			DialogResult = DialogResult.Cancel;
			Close();
		}
	}
}
