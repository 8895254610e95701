/*
 * Dialog for choosing the device type, serial port and baud rate of the GPS, LASER and SENSOR
 * links, with an external-antenna option for the GPS. The constructor builds the controls and then
 * fills them from the shared settings in global. Tapping OK checks that no two devices share a
 * port, then applies the port and baud choices, then the device types, and closes with
 * DialogResult.OK. Cancel closes with DialogResult.Cancel and writes nothing. The OK and Cancel
 * picture boxes act as buttons: pressing one shows a highlighted image and releasing it restores
 * the normal image.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using GISRecorder2;



namespace GISRecorderMobile
{
    public class toolbox_comms_ports : Form
    {
        private MainMenu mainMenu1;
        private PictureBox pictureBoxCancel;
        private PictureBox pictureBoxOK;
        private TabControl tabControl1;
        private TabPage tabPage_gps;
        private CheckBox checkBox_extant;
        private ComboBox comboBoxGPSbaudrate;
        private Label label_gpsbaud;
        private ComboBox comboBoxGPStype;
        private Label label_GPStype;
        private Label label_gps;
        private ComboBox comboBoxGPSselector;
        private TabPage tabPage_laser;
        private ComboBox comboBoxLASERtype;
        private Label label_LASERtype;
        private ComboBox comboBoxLASERbaudrate;
        private Label label_laserbaud;
        private Label label_laser;
        private ComboBox comboBoxLASERselector;
        private TabPage tabPage_sensor;
        private ComboBox comboBoxSENSORtype;
        private Label label1;
        private ComboBox comboBoxSENSORbaudrate;
        private Label label2;
        private Label label3;
        private ComboBox comboBoxSENSORselector;

        /// <summary>
        /// Holds designer components so Dispose can release them; null when the designer added
        /// none.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    
        /// <summary>
        /// Extension and base names used by get_image_file to build the button image paths.
        /// </summary>
        private string png = ".png";
        private string cancel = "cancel";
        private string cancelhi = "cancelhilite";

        /// <summary>
        /// Marker entries are written in angle brackets so they cannot match real port names such
        /// as COM1.
        /// </summary>
        private string graphiconly = "<Graphics only>";
        private string   noselect = "<No selection>";
        private string    noport = "<No port>";
        private string gpsscript = "<GPS script>";
        private string ok = "ok";
        private string okhi = "okhilite";

        /// <summary>
        /// Re-entry guard for comboBoxGPSbaudrate_SelectedIndexChanged, which sets the same combo's
        /// selection from inside its own handler.
        /// </summary>
        private bool selecting = false;


        /*init----------------------------*/
        public toolbox_comms_ports()
        {
            // Controls must exist before populate_selectors fills them.
            InitializeComponent();
            TaskBarHelper.Show();            
            populate_selectors();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /*layout----------------------------------------------------------------**/
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(toolbox_comms_ports));
            this.mainMenu1 = new MainMenu();
            this.pictureBoxCancel = new PictureBox();
            this.pictureBoxOK = new PictureBox();
            this.tabControl1 = new TabControl();
            this.tabPage_gps = new TabPage();
            this.checkBox_extant = new CheckBox();
            this.comboBoxGPSbaudrate = new ComboBox();
            this.label_gpsbaud = new Label();
            this.comboBoxGPStype = new ComboBox();
            this.label_GPStype = new Label();
            this.label_gps = new Label();
            this.comboBoxGPSselector = new ComboBox();
            this.tabPage_laser = new TabPage();
            this.comboBoxLASERtype = new ComboBox();
            this.label_LASERtype = new Label();
            this.comboBoxLASERbaudrate = new ComboBox();
            this.label_laserbaud = new Label();
            this.label_laser = new Label();
            this.comboBoxLASERselector = new ComboBox();
            this.tabPage_sensor = new TabPage();
            this.comboBoxSENSORtype = new ComboBox();
            this.label1 = new Label();
            this.comboBoxSENSORbaudrate = new ComboBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.comboBoxSENSORselector = new ComboBox();
            this.tabControl1.SuspendLayout();
            this.tabPage_gps.SuspendLayout();
            this.tabPage_laser.SuspendLayout();
            this.tabPage_sensor.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBoxCancel
            // 
            this.pictureBoxCancel.Image = ((Image)(resources.GetObject("pictureBoxCancel.Image")));
            this.pictureBoxCancel.Location = new Point(200, 156);
            this.pictureBoxCancel.Name = "pictureBoxCancel";
            this.pictureBoxCancel.Size = new Size(37, 34);
            this.pictureBoxCancel.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBoxCancel.MouseDown += new MouseEventHandler(this.pictureBoxCancel_MouseDown);
            this.pictureBoxCancel.MouseUp += new MouseEventHandler(this.pictureBoxCancel_MouseUp);
            // 
            // pictureBoxOK
            // 
            this.pictureBoxOK.Image = ((Image)(resources.GetObject("pictureBoxOK.Image")));
            this.pictureBoxOK.Location = new Point(4, 156);
            this.pictureBoxOK.Name = "pictureBoxOK";
            this.pictureBoxOK.Size = new Size(37, 34);
            this.pictureBoxOK.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBoxOK.MouseDown += new MouseEventHandler(this.pictureBoxOK_MouseDown);
            this.pictureBoxOK.MouseUp += new MouseEventHandler(this.pictureBoxOK_MouseUp);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage_gps);
            this.tabControl1.Controls.Add(this.tabPage_laser);
            this.tabControl1.Controls.Add(this.tabPage_sensor);
            this.tabControl1.Location = new Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new Size(240, 150);
            this.tabControl1.TabIndex = 43;
            // 
            // tabPage_gps
            // 
            this.tabPage_gps.Controls.Add(this.checkBox_extant);
            this.tabPage_gps.Controls.Add(this.comboBoxGPSbaudrate);
            this.tabPage_gps.Controls.Add(this.label_gpsbaud);
            this.tabPage_gps.Controls.Add(this.comboBoxGPStype);
            this.tabPage_gps.Controls.Add(this.label_GPStype);
            this.tabPage_gps.Controls.Add(this.label_gps);
            this.tabPage_gps.Controls.Add(this.comboBoxGPSselector);
            this.tabPage_gps.Location = new Point(0, 0);
            this.tabPage_gps.Name = "tabPage_gps";
            this.tabPage_gps.Size = new Size(240, 127);
            this.tabPage_gps.Text = "GPS";
            // 
            // checkBox_extant
            // 
            this.checkBox_extant.Location = new Point(1, 77);
            this.checkBox_extant.Name = "checkBox_extant";
            this.checkBox_extant.Size = new Size(75, 20);
            this.checkBox_extant.TabIndex = 41;
            this.checkBox_extant.Text = "Ext Ant";
            // 
            // comboBoxGPSbaudrate
            // 
            this.comboBoxGPSbaudrate.Items.AddRange(new object[] {
                "4800",
                "9600",
                "19200",
                "38400",
                "57600",
                "115200",
                ""});
            this.comboBoxGPSbaudrate.Location = new Point(167, 77);
            this.comboBoxGPSbaudrate.Name = "comboBoxGPSbaudrate";
            this.comboBoxGPSbaudrate.Size = new Size(72, 22);
            this.comboBoxGPSbaudrate.TabIndex = 40;
            this.comboBoxGPSbaudrate.SelectedIndexChanged += new EventHandler(this.comboBoxGPSbaudrate_SelectedIndexChanged);
            // 
            // label_gpsbaud
            // 
            this.label_gpsbaud.Location = new Point(71, 80);
            this.label_gpsbaud.Name = "label_gpsbaud";
            this.label_gpsbaud.Size = new Size(99, 20);
            this.label_gpsbaud.Text = "GPS Baud Rate";
            this.label_gpsbaud.TextAlign = ContentAlignment.TopRight;
            // 
            // comboBoxGPStype
            // 
            this.comboBoxGPStype.Location = new Point(95, 26);
            this.comboBoxGPStype.Name = "comboBoxGPStype";
            this.comboBoxGPStype.Size = new Size(144, 22);
            this.comboBoxGPStype.TabIndex = 39;
            this.comboBoxGPStype.SelectedIndexChanged += new EventHandler(this.comboBoxGPStype_SelectedIndexChanged);
            // 
            // label_GPStype
            // 
            this.label_GPStype.Location = new Point(4, 32);
            this.label_GPStype.Name = "label_GPStype";
            this.label_GPStype.Size = new Size(81, 20);
            this.label_GPStype.Text = "GPS type:";
            this.label_GPStype.TextAlign = ContentAlignment.TopRight;
            // 
            // label_gps
            // 
            this.label_gps.Location = new Point(25, 54);
            this.label_gps.Name = "label_gps";
            this.label_gps.Size = new Size(60, 20);
            this.label_gps.Text = "GPS Port:";
            this.label_gps.TextAlign = ContentAlignment.TopRight;
            // 
            // comboBoxGPSselector
            // 
            this.comboBoxGPSselector.Location = new Point(95, 52);
            this.comboBoxGPSselector.Name = "comboBoxGPSselector";
            this.comboBoxGPSselector.Size = new Size(144, 22);
            this.comboBoxGPSselector.TabIndex = 38;
            // 
            // tabPage_laser
            // 
            this.tabPage_laser.Controls.Add(this.comboBoxLASERtype);
            this.tabPage_laser.Controls.Add(this.label_LASERtype);
            this.tabPage_laser.Controls.Add(this.comboBoxLASERbaudrate);
            this.tabPage_laser.Controls.Add(this.label_laserbaud);
            this.tabPage_laser.Controls.Add(this.label_laser);
            this.tabPage_laser.Controls.Add(this.comboBoxLASERselector);
            this.tabPage_laser.Location = new Point(0, 0);
            this.tabPage_laser.Name = "tabPage_laser";
            this.tabPage_laser.Size = new Size(232, 124);
            this.tabPage_laser.Text = "LASER";
            // 
            // comboBoxLASERtype
            // 
            this.comboBoxLASERtype.Location = new Point(94, 27);
            this.comboBoxLASERtype.Name = "comboBoxLASERtype";
            this.comboBoxLASERtype.Size = new Size(144, 22);
            this.comboBoxLASERtype.TabIndex = 31;
            // 
            // label_LASERtype
            // 
            this.label_LASERtype.Location = new Point(3, 33);
            this.label_LASERtype.Name = "label_LASERtype";
            this.label_LASERtype.Size = new Size(81, 20);
            this.label_LASERtype.Text = "LASER type:";
            this.label_LASERtype.TextAlign = ContentAlignment.TopRight;
            // 
            // comboBoxLASERbaudrate
            // 
            this.comboBoxLASERbaudrate.Items.AddRange(new object[] {
                "4800",
                "9600",
                "19200",
                "38400",
                "57600",
                "115200",
                ""});
            this.comboBoxLASERbaudrate.Location = new Point(166, 77);
            this.comboBoxLASERbaudrate.Name = "comboBoxLASERbaudrate";
            this.comboBoxLASERbaudrate.Size = new Size(72, 22);
            this.comboBoxLASERbaudrate.TabIndex = 30;
            // 
            // label_laserbaud
            // 
            this.label_laserbaud.Location = new Point(54, 80);
            this.label_laserbaud.Name = "label_laserbaud";
            this.label_laserbaud.Size = new Size(111, 20);
            this.label_laserbaud.Text = "LASER Baud Rate:";
            this.label_laserbaud.TextAlign = ContentAlignment.TopRight;
            // 
            // label_laser
            // 
            this.label_laser.Location = new Point(6, 52);
            this.label_laser.Name = "label_laser";
            this.label_laser.Size = new Size(78, 20);
            this.label_laser.Text = "LASER port:";
            this.label_laser.TextAlign = ContentAlignment.TopRight;
            // 
            // comboBoxLASERselector
            // 
            this.comboBoxLASERselector.Location = new Point(94, 52);
            this.comboBoxLASERselector.Name = "comboBoxLASERselector";
            this.comboBoxLASERselector.Size = new Size(144, 22);
            this.comboBoxLASERselector.TabIndex = 29;
            // 
            // tabPage_sensor
            // 
            this.tabPage_sensor.Controls.Add(this.comboBoxSENSORtype);
            this.tabPage_sensor.Controls.Add(this.label1);
            this.tabPage_sensor.Controls.Add(this.comboBoxSENSORbaudrate);
            this.tabPage_sensor.Controls.Add(this.label2);
            this.tabPage_sensor.Controls.Add(this.label3);
            this.tabPage_sensor.Controls.Add(this.comboBoxSENSORselector);
            this.tabPage_sensor.Location = new Point(0, 0);
            this.tabPage_sensor.Name = "tabPage_sensor";
            this.tabPage_sensor.Size = new Size(232, 124);
            this.tabPage_sensor.Text = "SENSOR";
            // 
            // comboBoxSENSORtype
            // 
            this.comboBoxSENSORtype.Location = new Point(110, 27);
            this.comboBoxSENSORtype.Name = "comboBoxSENSORtype";
            this.comboBoxSENSORtype.Size = new Size(128, 22);
            this.comboBoxSENSORtype.TabIndex = 37;
            // 
            // label1
            // 
            this.label1.Location = new Point(3, 33);
            this.label1.Name = "label1";
            this.label1.Size = new Size(101, 20);
            this.label1.Text = "SENSOR type:";
            this.label1.TextAlign = ContentAlignment.TopRight;
            // 
            // comboBoxSENSORbaudrate
            // 
            this.comboBoxSENSORbaudrate.Items.AddRange(new object[] {
                "4800",
                "9600",
                "19200",
                "38400",
                "57600",
                "115200",
                ""});
            this.comboBoxSENSORbaudrate.Location = new Point(166, 77);
            this.comboBoxSENSORbaudrate.Name = "comboBoxSENSORbaudrate";
            this.comboBoxSENSORbaudrate.Size = new Size(72, 22);
            this.comboBoxSENSORbaudrate.TabIndex = 36;
            // 
            // label2
            // 
            this.label2.Location = new Point(38, 80);
            this.label2.Name = "label2";
            this.label2.Size = new Size(127, 20);
            this.label2.Text = "SENSOR Baud Rate:";
            this.label2.TextAlign = ContentAlignment.TopRight;
            // 
            // label3
            // 
            this.label3.Location = new Point(6, 52);
            this.label3.Name = "label3";
            this.label3.Size = new Size(98, 20);
            this.label3.Text = "SENSOR port:";
            this.label3.TextAlign = ContentAlignment.TopRight;
            // 
            // comboBoxSENSORselector
            // 
            this.comboBoxSENSORselector.Location = new Point(110, 52);
            this.comboBoxSENSORselector.Name = "comboBoxSENSORselector";
            this.comboBoxSENSORselector.Size = new Size(128, 22);
            this.comboBoxSENSORselector.TabIndex = 35;
            // 
            // toolbox_comms_ports
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new Size(240, 204);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.pictureBoxCancel);
            this.Controls.Add(this.pictureBoxOK);
            this.Name = "toolbox_comms_ports";
            this.Text = "Communications";
            this.tabControl1.ResumeLayout(false);
            this.tabPage_gps.ResumeLayout(false);
            this.tabPage_laser.ResumeLayout(false);
            this.tabPage_sensor.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /*getting names from lists-----------------------------------------------**/
        private List<string> add_in_default_port_locations(List<string> ports) {
            
            
            // Adds COM1 to COM9 after the detected ports, skipping any already present, so ports
            // that are not detected can still be picked. For example ["COM4"] becomes
            // ["COM4","COM1","COM2","COM3","COM5",…,"COM9"]. The list passed in is changed in
            // place and returned.
            for (int i = 1; i < 10; i++) {
                string portname = "COM" + i.ToString().Trim();
                if (!ports.Contains(portname)) ports.Add(portname);
            
            }

            return ports;
       
        }
        
        /*get icon locations from folder----------------------------------------**/
        private string get_image_file(string name)
        {
            // For example, name "okhilite" gives ImageDir + "/okhilite.png".
            string fileName = @global.ImageDir() + "/" + name + png;
            return fileName;
        }

        /// <summary>
        /// Loads the named image from the image folder as a new Bitmap each time it is called,
        /// shows it in the box and plays the click sound as tap feedback.
        /// </summary>
        private void change_picture(PictureBox box, string rootname){
               Bitmap btmp = null;
               btmp = new Bitmap(get_image_file(rootname));
               box.Image = btmp;
               Sounds.PlayBeep(oursounds.click);         
        }

        /*populate selectors----------------------------------------------------**/
        private void populate_gps_type() {
            foreach (string name in global.gpsdevices)
            {
                comboBoxGPStype.Items.Add(name);
            }
            // Selects the entry whose text is the name of the stored type. For the GPS combo this
            // raises comboBoxGPStype_SelectedIndexChanged, which can preset the baud rate.
            comboBoxGPStype.SelectedItem = global.gps_getname(global.gps_type);
            checkBox_extant.Checked = global.gpsextantenna;
        
        }

        private void populate_laser_type()
        {
            // Lists every known LASER device name and selects the one for the stored type.
            foreach (string name in global.laserdevices)
            {
                comboBoxLASERtype.Items.Add(name);
            }
            comboBoxLASERtype.SelectedItem = global.laser_getname(global.laser_type);
        }

        private void populate_sensor_type()
        {
            // Lists every known SENSOR device name and selects the one for the stored type.
            foreach (string name in global.sensordevices)
            {
                comboBoxSENSORtype.Items.Add(name);
            }
            comboBoxSENSORtype.SelectedItem = global.sensor_getname(global.sensor_type);
        }
        

        /// <summary>
        /// Fills the type combos, then builds a single port list and copies it into all three port
        /// combos, so every device is offered the same ports and the same GPS script marker.
        /// </summary>
        private void populate_selectors()
        {
            //types/extant
            populate_gps_type();
            populate_laser_type();
            populate_sensor_type();
            checkBox_extant.Checked = global.gpsextantenna;
      
            //ports
            List<string> things = global.fill_list_with_ports_available();
            things = add_in_default_port_locations(things);
            things.Add(gpsscript);
            foreach (string basic in things)
            {
              string thing = basic;
              
              comboBoxGPSselector.Items.Add(thing);
 
             }
            comboBoxGPSselector.Items.Add(gpsscript);
            // Selects the saved port only if it appears in the list.
            if (comboBoxGPSselector.Items.Contains(global.gpscomport))
            {
                comboBoxGPSselector.SelectedItem = global.gpscomport;

            }
            else //can be null if first time or port has been removed
            {
                comboBoxGPSselector.SelectedItem = noselect;                
            }
            // Baud combos hold strings, so the stored integer is turned into text to match an
            // entry. With GPS type Topcon GMS2Pro and a stored 9600, this sets "9600", and the
            // baud handler then puts "115200" back.
            if (comboBoxGPSbaudrate.Items.Contains(global.gpsbaudrate.ToString().Trim()))
            {
                comboBoxGPSbaudrate.SelectedItem = global.gpsbaudrate.ToString().Trim();
            }
            else
            {
                comboBoxGPSbaudrate.SelectedItem = "9600"; //should never actually happen
            }


            // Same list and same fallback rules as the GPS port, applied to the LASER combos.
            foreach (string basic in things)
            {
                string thing = basic;
                comboBoxLASERselector.Items.Add(thing);

            }
            if (comboBoxLASERselector.Items.Contains(global.lasercomport))
            {
                comboBoxLASERselector.SelectedItem = global.lasercomport;

            }
            else //can be null if first time or port has been removed
            {
                comboBoxLASERselector.SelectedItem = noselect;
            }
            if (comboBoxLASERbaudrate.Items.Contains(global.laserbaudrate.ToString().Trim()))
            {
                comboBoxLASERbaudrate.SelectedItem = global.laserbaudrate.ToString().Trim();
            }
            else
            {
                comboBoxLASERbaudrate.SelectedItem = "9600"; //should never actually happen
            }


            // Same list and same fallback rules, applied to the SENSOR combos.
            foreach (string basic in things)
            {
                string thing = basic;
                comboBoxSENSORselector.Items.Add(thing);

            }
            if (comboBoxSENSORselector.Items.Contains(global.sensorcomport))
            {
                comboBoxSENSORselector.SelectedItem = global.sensorcomport;

            }
            else //can be null if first time or port has been removed
            {
                comboBoxSENSORselector.SelectedItem = noselect;
            }
            if (comboBoxSENSORbaudrate.Items.Contains(global.sensorbaudrate.ToString().Trim()))
            {
                comboBoxSENSORbaudrate.SelectedItem = global.sensorbaudrate.ToString().Trim();
            }
            else
            {
                comboBoxSENSORbaudrate.SelectedItem = "9600"; //should never actually happen
            }
          
        }
   
        
        
      /// <summary>
      /// Returns true at once if any port combo shows the no-selection or no-port marker. Otherwise
      /// each pair is compared by string value. For example, GPS "COM3" and LASER "COM3" show a
      /// message and return false, and the dialog stays open.
      /// </summary>
      private bool selections_valid()
      {
          string gps = (string)comboBoxGPSselector.SelectedItem;
          string laser = (string)comboBoxLASERselector.SelectedItem;
          string sensor = (string)comboBoxSENSORselector.SelectedItem;
          if ((gps == noselect) || (laser == noselect) || (sensor == noselect)) return true;
          if ((gps == noport) || (laser == noport) || (sensor == noport)) return true;
          if ((gps != null) && (gps == laser)){
              System.Windows.Forms.MessageBox.Show(
                "Your GPS and LASER can not share the same port! " +
                "Please reselect before proceeding.");
              return false;
          }
          if ((gps != null) && (gps == sensor))
          {
              System.Windows.Forms.MessageBox.Show(
                "Your GPS and SENSOR can not share the same port! " +
                "Please reselect before proceeding.");
              return false;
          }
          if ((laser != null) && (laser == sensor))
          {
              System.Windows.Forms.MessageBox.Show(
                "Your LASER and SENSOR can not share the same port! " +
                "Please reselect before proceeding.");
              return false;
          }
          return true;
      }


        /*selectors-------------------------------------------------------------**/
        private void comboBoxGPSselector_SelectedIndexChanged(object sender, EventArgs e)
        {
      
        }

        private void comboBoxLASERselector_SelectedIndexChanged(object sender, EventArgs e)
        {
      
        }
     
        /*image mouse up/down events --------------------------------------------**/
        private void pictureBoxCancel_MouseDown(object sender, MouseEventArgs e)
        {
            // Shows the highlighted Cancel image while it is pressed.
            change_picture(pictureBoxCancel, cancelhi);         
   
        }

        private void pictureBoxOK_MouseDown(object sender, MouseEventArgs e)
        {
   
            // Shows the highlighted OK image while it is pressed.
            change_picture(pictureBoxOK, okhi);

        }

        /*select port events----------------------------------------------------**/
        private void select_gps_port() { 
            // Applies the GPS baud rate before the port is selected. If the selection is not a
            // valid integer, 115200 is used.
            string baudrate =(string)comboBoxGPSbaudrate.SelectedItem;
            if (global.isvalidint(baudrate))
            {
                global.gpsbaudrate = global.getint(baudrate); //should be because list
            }
            else
            {
                global.gpsbaudrate = 115200;
            }
            

            string gpsport = (string)comboBoxGPSselector.SelectedItem;
            // Clears any running GPS script before the new choice is applied.
            if (global.gpsscript != null) { 
                global.gpsscript = null;
            }
            // A real port is saved and opened. If it cannot be opened, the open port is closed and
            // script mode ends. With no port or the script marker, the port is closed and the
            // script marker starts a new GPSscript as the GPS source.
            if (gpsport != noport && gpsport != gpsscript)
            {
                global.gpscomport = gpsport;
                if (global.gps_select_port(global.gpscomport))
                {

                }
                else
                {
    
                    //cannot intialise gps port //can be null if first time or port has been removed
                    global.gps_close_open_port();
                    if (gpsport == gpsscript)
                    {
                        global.gpsscript = new GPSscript();
                        global.gps_used.script_mode_start(read_type.fromscript);
                    }
                    else global.gps_used.script_mode_end();
                }
            }
            else
            {//no port   
                global.gps_close_open_port();
                if (gpsport == gpsscript)
                {
                    global.gpsscript = new GPSscript();
                    global.gps_used.script_mode_start(read_type.fromscript);
                }
                else global.gps_used.script_mode_end();
            }

        }

        /// <summary>
        /// Same baud handling as the GPS, but it falls back to 9600. If the chosen port cannot be
        /// opened, the stored port name is cleared and the port is closed.
        /// </summary>
        private void select_laser_port()
        {
            string baudrate = (string)comboBoxLASERbaudrate.SelectedItem;
            if (global.isvalidint(baudrate))
            {
                global.laserbaudrate = global.getint(baudrate); //should be because list
            }
            else
            {
                global.laserbaudrate = 9600;
            }

            string laserport = (string)comboBoxLASERselector.SelectedItem;
            if (laserport != noport){
                global.lasercomport = laserport;
                if (global.laser_select_port(global.lasercomport))
                {
                }
                else
                {
                    global.lasercomport = "";
                    global.laser_close_open_port();//cannot intialise laser port //can be null if first time or port has been removed
                }

            }
            else {//no port
                global.lasercomport = "";
                global.laser_close_open_port();

            }



        }
/*select port events----------------------------------------------------**/
        private void select_sensor_port()
        {
            // Applies the SENSOR baud rate, falling back to 9600, then stores the chosen port and
            // tries to open it. The no-port choice clears the stored name and closes the port.
            string baudrate = (string)comboBoxSENSORbaudrate.SelectedItem;
            if (global.isvalidint(baudrate))
            {
                global.sensorbaudrate = global.getint(baudrate); //should be because list
            }
            else
            {
                global.sensorbaudrate = 9600;
            }

            string sensorport = (string)comboBoxSENSORselector.SelectedItem;
            if (sensorport != noport){                
                global.sensorcomport = sensorport;
                if (global.sensor_select_port(global.sensorcomport))
                {
                    
                }
                else
                {
                   
                }

            }
            else {//no port
                global.sensorcomport = "";                
                global.sensor_close_open_port();

            }



        }

        /// <summary>
        /// Maps the chosen name to a GPS_type and calls gps_change_device so the new type takes
        /// effect. The LASER and SENSOR versions only store the type.
        /// </summary>
        private void select_gps_type()
        {
            string devicename = (string)comboBoxGPStype.SelectedItem;
            global.gps_type = global.gps_gettype(devicename);
            global.gps_change_device();
        

        }

        private void select_laser_type()
        {
            string devicename = (string)comboBoxLASERtype.SelectedItem;
            global.laser_type = global.laser_gettype(devicename);
            
  
        }

        private void select_sensor_type()
        {
            string devicename = (string)comboBoxSENSORtype.SelectedItem;
            global.sensor_type = global.sensor_gettype(devicename);


        }

        /// <summary>
        /// Public way for other code to close the dialog as OK. It validates all three ports but
        /// applies only the GPS port and GPS type; the LASER and SENSOR choices and the antenna box
        /// are not saved.
        /// </summary>
        public void ExitFormfromOutside()
        {

            if (!selections_valid()) return;
            select_gps_port();

            select_gps_type();
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// The antenna setting is saved and the button image restored before validation, so both
        /// happen even when a port clash keeps the dialog open.
        /// </summary>
        private void pictureBoxOK_MouseUp(object sender, MouseEventArgs e)
        {
            global.gpsextantenna = checkBox_extant.Checked;
            change_picture(pictureBoxOK, ok);
            if (!selections_valid()) return;
            // All ports are applied before any device type changes.
            select_gps_port();
            select_laser_port();
            select_sensor_port();

            select_gps_type();
            select_laser_type();
            select_sensor_type();

            DialogResult = DialogResult.OK;
            Close();
            
        }

        /// <summary>
        /// Restores the normal image, then closes without saving any setting.
        /// </summary>
        private void pictureBoxCancel_MouseUp(object sender, MouseEventArgs e)
        {


            change_picture(pictureBoxCancel, cancel);
            cancel_dialog();

        }

        private void cancel_dialog() { 
            DialogResult = DialogResult.Cancel;
             Close();
        }

        /// <summary>
        /// Saves the antenna box straight into global whenever its state changes.
        /// </summary>
        private void checkBox_extant_CheckStateChanged(object sender, EventArgs e)
        {
            global.gpsextantenna = checkBox_extant.Checked;
 
        }

        /// <summary>
        /// Choosing the Topcon GMS2Pro presets the GPS baud rate to 115200.
        /// </summary>
        private void comboBoxGPStype_SelectedIndexChanged(object sender, EventArgs e)
        {

            string devicename = (string)comboBoxGPStype.SelectedItem;
           
            if (global.gps_gettype(devicename) == GPS_type.topcon_GMS2Pro)
            {
                comboBoxGPSbaudrate.SelectedItem = "115200";  //preset it bec topcon has own baudrate
            }
        }

        /// <summary>
        /// Setting SelectedItem here raises this event again, so the selecting flag ends that
        /// nested call. While Topcon GMS2Pro is the GPS type, any baud rate picked is put back to
        /// 115200.
        /// </summary>
        private void comboBoxGPSbaudrate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (selecting) return;
            selecting = true;
            if ((string)comboBoxGPStype.SelectedItem == global.gps_getname(GPS_type.topcon_GMS2Pro))
            {
                comboBoxGPSbaudrate.SelectedItem = "115200";  //preset it bec topcon has own baudrate
            }
            selecting = false;
        }

     }
 }
