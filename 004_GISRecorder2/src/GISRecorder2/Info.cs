/*
 * Holds the program's version, licence and notice strings and formats them for display. The
 * licence property forces postprocessing while development_only is set. get_info, show_info and
 * LicenceType read through that property rather than the field, so they report the forced value.
 * show_info displays get_info's text in a message box.
 */
using System;
using System.Windows.Forms;

namespace GISRecorder2 {
	public class Info {
		/// <summary>
		/// While true, the licence property reports postprocessing whatever the field holds.
		/// </summary>
		bool development_only = true;
		// Other info
		string version = "2.63";
		licence_type Licence = licence_type.postprocessing;
		string copyright = "Copyright © 2009-2011 Example Mapping Company. All rights reserved.";
		string website = "www.mapmaker.example";
		string warning = "Warning: This program is protected by copyright law and international treaties.";

		public licence_type licence {
			get {
				if (development_only)
					return licence_type.postprocessing;
				else
					return Licence;
			}
			// In development mode the assigned value is discarded and the field reset to
			// postprocessing.
			set {
				if (development_only)
					Licence = licence_type.postprocessing;
				else
					Licence = value;
			}
		}
		public string get_info() {
			// Carriage return plus line feed, so each entry ends its own line.
			string nl = string.Concat((char)13, (char)10);
			string info = "Version: " + version.ToString() + nl;
			info += "Licence: ";
			switch (licence) {
				case licence_type.freeware:
					info += "Freeware" + nl;
					break;
				case licence_type.professional:
					info += "Professional" + nl;
					break;
				case licence_type.postprocessing:
					info += "Professional with Post Processing" + nl;
					break;
				default:
					info += "Unknown" + nl;
					break;
			}
			info += copyright + nl;
			info += website + nl;
			info += warning + nl;
			return info;
		}

		public void show_info(int milliseconds) {
			string info = get_info();
			MessageBox.Show(info, "Installation used");
		}

		public string Version {
			get {
				return version;
			}
		}

		public string LicenceType {
			get {
				// "?" remains for any licence value not matched below.
				string rval = "?";
				switch (licence) {
					case licence_type.freeware:
						rval = "Free";
						break;
					case licence_type.professional:
						rval = "Pro";
						break;
					case licence_type.postprocessing:
						rval = "PostProc";
						break;
				}
				return rval;
			}
		}

		public bool development {
			get {
				return development_only;
			}
		}
	}
}
