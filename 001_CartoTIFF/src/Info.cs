/*
 * Reports the program version and licence level as text and shows that text in a message box. The
 * licence property depends on the development flag: while the flag is true, a read always yields
 * postprocessing and any write stores postprocessing. A value that is set comes back only when the
 * flag is false. get_info and LicenceType both read through that property, giving a long and a
 * short label for the same level.
 */
using System;

namespace CartoTIFF
{
    public class Info
    {
        private bool development_only=true;  // Debug and development mode if TRUE. Turn to FALSE for end users.
        private string version = "1.00";
        private licence_type Licence = licence_type.postprocessing;
        public licence_type licence
        {
            get
            {
                if (development_only) return licence_type.postprocessing;
                else return Licence;
            }
            set
            {
                if (development_only) Licence = licence_type.postprocessing;
                else Licence = value;
            }
        }
        private string copyright="Copyright © 2009-2011 MivaZo Limited. All rights reserved.";
        private string website="www.mivazo.example";
        private string warning="Warning: This program is protected by copyright law and international treaties.";
 
        public string get_info()
        {
           
                
            // Despite its name, comma holds the platform line break, so each item in the returned
            // text sits on its own line and the text ends with one.
            string comma = System.Environment.NewLine;
            string data = "Version: " + version.ToString() + comma;

            data += "Licence: ";
            switch (licence)
            {
                case licence_type.freeware: data += "Freeware" + comma; break;
                case licence_type.professional: data += "Professional" + comma; break;
                case licence_type.postprocessing: data += "Professional with Post Processing" + comma; break;
                default: data += "Unknown" + comma; break;
            }
            data += copyright + comma;
            data += website + comma;
            data += warning + comma;
            return data;
        }
        public void show_info(int milliseconds)
        {
            string data = get_info();

            // Shows the get_info text under a fixed caption, and blocks until the user closes the
            // box.
            System.Windows.Forms.MessageBox.Show(data,"Installation used");
        }

        public string Version { get { return version; } }
        public string LicenceType
        {
            get
            {
                // An enum value outside the three listed cases keeps this "?" default, which
                // matches "Unknown" in get_info.
                string rval = "?";
                switch (licence)
                {
                    case licence_type.freeware: rval = "Free"; break;
                    case licence_type.professional: rval = "Pro"; break;
                    case licence_type.postprocessing: rval = "PostProc"; break;
                }
                return rval;
            }
        }
        public bool development { get { return development_only; } }
    }
}
