/*
 * Wraps binary GPS receiver packets in classes derived from gps_message, and adds helper types for
 * serial events, port settings, script playback and NMEA satellite lists. Each byte-list
 * constructor sets gtype and then reads its fields through the base accessors (u1, u4, i1, f4, f8)
 * in packet order, usually ending with a checksum byte. save writes the base data and then the
 * fields to global.bw, and data_length adds the sizes of what save writes to the base length.
 * sdiag builds one line of text, which save_diagnostic logs only when diagnose is set. NMEA_GSV
 * gathers satellites from GSV sentences and starts a new list once two seconds have passed since
 * the last reset.
 */
namespace GISRecorder2
    {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Epoch-end message: a four-byte time of day followed by the checksum byte. Only tod is
    /// carried into the saved record.
    /// </summary>
    public class gps_epoch_time_end:gps_message
        {
        public uint tod;
        public byte cs;
        public gps_epoch_time_end(List<byte> bytes):base(bytes)
            {
            gtype=gpstype.epoch_time_end;

            tod=this.u4;
            cs=this.u1;
            }
        public override bool save()
            {
            if(!base.save())return false;

            global.bw.Write(this.tod);

            return true;
            }
        /// <summary>
        /// Stores tod in global.postproc_current_time behind a "_time_" prefix, so a tod of 12345
        /// becomes "_time_12345".
        /// </summary>
        void log_current_time()
            {
            string s="_time_"+this.tod.ToString().Trim();

            global.postproc_current_time=s;
            }

        public override int data_length()
            {
            int len=base.data_length();
            // Only tod's size is added because save writes only tod after the base data; cs is not
            // written.
            len+=size.of(this.tod);

            return len;
            }
        public override void save_diagnostic()
            {
            if(!this.diagnose)return;

            global.diagnostic(this.sdiag());
            }

        public override string sdiag()
            {
            string s="ET tod:"+this.tod.ToString().Trim();

            return s;
            }
        }

    /// <summary>
    /// Only the type tag is set; no other member is overridden, so saving, sizing and diagnostics
    /// come from gps_message.
    /// </summary>
    public class gps_nmea_satellites:gps_message
        {
        public gps_nmea_satellites(List<byte> bytes):base(bytes)
            {
            gtype=gpstype.nmea_satellites;
            }
        }

    /// <summary>
    /// Every byte of the packet except the last is read as one unsigned azimuth value, and the last
    /// byte is read as the checksum.
    /// </summary>
    public class gps_geo_azimuth:gps_message
        {
        public byte cs;
        public List<byte> az=new List<byte>();
        public gps_geo_azimuth(List<byte> bytes):base(bytes)
            {
            gtype=gpstype.azimuth;

            // The loop runs bytes.Count-1 times so that the final read is left for cs: a 5-byte
            // packet gives 4 azimuths and then the checksum.
            for(int e=bytes.Count-1,i=0;i<e;++i)
                {
                byte azi=this.u1;
                this.az.Add(azi);
                }
            this.cs=this.u1;
            }
        public override bool save()
            {
            if(!base.save())return false;

            global.bw.WriteByteList(ref this.az);

            return true;
            }
        public override int data_length()
            {
            int len=base.data_length();
            // Sized from the az list itself, matching the list that WriteByteList writes in save.
            len+=size.of(this.az);

            return len;
            }
        public override void save_diagnostic()
            {
            if(!this.diagnose)return;

            global.diagnostic(this.sdiag());
            }

        public override string sdiag()
            {
            // Gives the count and then each value, for example "AZ:3 10 200 45".
            string s="AZ:"+this.az.Count.ToString().Trim();
            foreach(byte b in this.az)
                {
                s+=" "+b.ToString().Trim();
                }

            return s;
            }
        }

    /// <summary>
    /// Same layout as the azimuth message, but each value is read through i1 as a signed byte, so
    /// negative elevations keep their sign.
    /// </summary>
    public class gps_geo_elevation:gps_message
        {
        public byte cs;
        public List<sbyte> el=new List<sbyte>();
        public gps_geo_elevation(List<byte> bytes):base(bytes)
            {
            gtype=gpstype.elevation;

            // Count-1 reads leave the last byte for the checksum, as in gps_geo_azimuth.
            for(int e=bytes.Count-1,i=0;i<e;++i)
                {
                sbyte elevation=this.i1;
                this.el.Add(elevation);
                }
            this.cs=this.u1;
            }
        public override bool save()
            {
            if(!base.save())return false;

            global.bw.WriteSByteList(ref this.el);

            return true;
            }
        public override int data_length()
            {
            int len=base.data_length();
            len+=size.of(this.el);

            return len;
            }
        public override void save_diagnostic()
            {
            if(!this.diagnose)return;

            global.diagnostic(this.sdiag());
            }

        public override string sdiag()
            {
            string s="EL:"+this.el.Count.ToString().Trim();
            foreach(sbyte b in this.el)
                {
                s+=" "+b.ToString().Trim();
                }

            return s;
            }
        }

    /// <summary>
    /// Packet of eight-byte doubles followed by a checksum byte. The values are held in phases in
    /// metres.
    /// </summary>
    public class gps_carrierphase : gps_message
        {
        /// <summary>
        /// Speed of light in metres per second and the L1 frequency in MHz; wavelength() combines
        /// the two.
        /// </summary>
        double c=299792458;
        double L1_freq=1575.42;
        public List<double> phases=new List<double>();
        public byte cs=0;
        public gps_carrierphase(List<byte> bytes):base(bytes)
            {
            gtype=gpstype.carrier_phase_CA;
            // Runs bytes.Count/8 times. A 33-byte packet (four doubles plus the checksum) gives 4
            // phases, because the odd checksum byte drops out of the integer division.
            for(int i=(bytes.Count/8)-1;i>=0 ;--i)
                {
                // This constructor always scales by the wavelength, so the raw values are treated
                // as cycles: 1000 cycles becomes about 190.29 m.
                double ph=wavelength()*this.f8;
                this.phases.Add(ph);
                }
            this.cs=this.u1;
            }

        /// <summary>
        /// Scales by the wavelength only when in_metres is false; otherwise the doubles are stored
        /// as read.
        /// </summary>
        public gps_carrierphase(List<byte> bytes, bool in_metres):base(bytes)
            {
            gtype=gpstype.carrier_phase_CA;
            for(int i=(bytes.Count/8)-1;i>=0 ;--i)
                {
                double ph=this.f8;
                if(!in_metres)ph*=wavelength();
                this.phases.Add(ph);
                }
            this.cs=this.u1;
            }

        double wavelength()
            {
            // 299792458 / 1575420000 Hz gives about 0.19029 m, the L1 carrier wavelength.
            double tL1_freq=L1_freq*1e6; // in Hertz
            double wavelength=c/tL1_freq;

            return wavelength;
            }

        public override bool save()
            {
            if(!base.save())return false;

            global.bw.WriteDoubleList(ref this.phases);

            return true;
            }

        public override int data_length()
            {
            int len=base.data_length();
            len+=size.of(this.phases);
            return len;
            }

        public override string sdiag()
            {
            string s="CP phases:"+this.phases.Count.ToString().Trim();
            double d;
            foreach(var v in this.phases)
                {
                d=(double)v;
                s+=" "+d.ToString().Trim();
                }
            return s;
            }
        public override void save_diagnostic()
            {
            if(!this.diagnose)return;

            string s=sdiag();
            global.diagnostic(s);
            }
        }

    /// <summary>
    /// Home reference point held as an EarthCoordinate in degrees. It is built either from an
    /// existing coordinate or from a packet of three doubles.
    /// </summary>
    public class gps_home_position : gps_message
        {
        public EarthCoordinate ec=new EarthCoordinate();

        /// <summary>
        /// Sets a home position for the receiver.  These are immutable quantities of the same type that
        /// a GPS reference point is
        /// </summary>
        /// <param name="etarget">A GPS reference point that will form the home position</param>
        public gps_home_position(EarthCoordinate etarget)
            {
            gtype=gpstype.home_point;
            this.ec=new EarthCoordinate(etarget);
            }

        public gps_home_position(List<byte> bytes):base(bytes)
            {
            gtype=gpstype.home_point;
            // Latitude, longitude and altitude are read in that order; no checksum byte is read
            // for this packet.
            this.ec.latdeg=this.f8;
            this.ec.londeg=this.f8;
            this.ec.altdeg=this.f8;
            }

        public override bool save()
            {
            if(!base.save())return false;

            // When diagnose_hp is set, a blocking message box shows the DMS text before anything
            // is written.
            if(this.diagnose_hp)
                {
                string s;
                s=this.ec.CSVoutputDMS;
                MessageBox.Show("Home position settings:-       "+s);
                }
            // Written as latitude, longitude, altitude, the same order in which the byte
            // constructor reads them back.
            global.bw.Write(this.ec.latdeg);
            global.bw.Write(this.ec.londeg);
            global.bw.Write(this.ec.altdeg);


            return true;
            }

        public override int data_length()
            {
            int len=base.data_length();
            len+=size.of(this.ec.latdeg);
            len+=size.of(this.ec.londeg);
            len+=size.of(this.ec.altdeg);

            return len;
            }

        public override void save_diagnostic()
            {
            if(!this.diagnose)return;

            global.diagnostic(this.sdiag());
            }

        public override string sdiag()
            {
            string s="HP: "+this.ec.CSVoutputDMS;

            return s;
            }
        }

    /// <summary>
    /// Same layout and save order as gps_home_position, but tagged corrected_position and without
    /// the message box.
    /// </summary>
    public class gps_corrected_position : gps_message
        {
        public EarthCoordinate ec=new EarthCoordinate();

        public gps_corrected_position(EarthCoordinate etarget)
            {
            gtype=gpstype.corrected_position;
            this.ec=new EarthCoordinate(etarget);
            }

        public gps_corrected_position(List<byte> bytes):base(bytes)
            {
            gtype=gpstype.corrected_position;
            this.ec.latdeg=this.f8;
            this.ec.londeg=this.f8;
            this.ec.altdeg=this.f8;
            }

        public override bool save()
            {
            if(!base.save())return false;

            global.bw.Write(this.ec.latdeg);
            global.bw.Write(this.ec.londeg);
            global.bw.Write(this.ec.altdeg);
            return true;
            }

        public override int data_length()
            {
            int len=base.data_length();
            len+=size.of(this.ec.latdeg);
            len+=size.of(this.ec.londeg);
            len+=size.of(this.ec.altdeg);
            return len;
            }

        public override void save_diagnostic()
            {
            if(!this.diagnose)return;

            global.diagnostic(this.sdiag());
            }

        public override string sdiag()
            {
            string s="CP: "+this.ec.CSVoutputDMS;
            return s;
            }
        }

    /// <summary>
    /// Geodetic fix: three doubles for position, a float sigma, a solution-type byte and a checksum
    /// byte.
    /// </summary>
    public class gps_geo_position:gps_message
        {
        public byte cs;
        public EarthCoordinate ec=new EarthCoordinate();
        public float psigma=0.0F;
        public byte soltype=0;

        /// <summary>
        /// This form reads the coordinates into the radian fields and does not forward the fix.
        /// </summary>
        public gps_geo_position(List<byte> bytes):base(bytes)
            {
            define_variables(bytes);
            }

        /// <summary>
        /// The doubles are read as degrees; with passive false the fix is also sent to
        /// global.gps_used straight after decoding.
        /// </summary>
        public gps_geo_position(List<byte> bytes, bool passive):base(bytes)
            {
            define_variables_in_degrees(bytes);

            if(!passive)rover_position();
            }

        public void define_variables(List<byte> bytes)
            {
            gtype=gpstype.geodetic_position;

            this.ec.latrad=this.f8;
            this.ec.lonrad=this.f8;
            this.ec.altrad=this.f8;
            // The packet carries no satellite count, so the value in global.current_sats at decode
            // time is attached.
            this.ec.sats=global.current_sats;
            this.psigma=this.f4;
            this.soltype=this.u1;
            this.cs=this.u1;
            }

        public void define_variables_in_degrees(List<byte> bytes)
            {
            gtype=gpstype.geodetic_position;

            this.ec.latdeg=this.f8;
            this.ec.londeg=this.f8;
            this.ec.altdeg=this.f8;
            this.ec.sats=global.current_sats;
            this.psigma=this.f4;
            this.soltype=this.u1;
            this.cs=this.u1;
            }

        public bool rover_position()
            {
            if(diagnose)global.diagnostic("Sending new GPS coordinate to main system: "+this.ec.CSVoutputDMS);
            global.gps_used.send_gps_pos(this.ec);
            return true;
            }

        public override bool save()
            {
            if(!base.save())return false;

            // Saves the degree fields whichever constructor filled the coordinate; cs is not
            // saved.
            global.bw.Write(this.ec.latdeg);
            global.bw.Write(this.ec.londeg);
            global.bw.Write(this.ec.altdeg);
            global.bw.Write(this.psigma);
            global.bw.Write(this.soltype);
            return true;
            }

        public override int data_length()
            {
            int len=base.data_length();
            len+=size.of(this.ec.lat);
            len+=size.of(this.ec.lon);
            len+=size.of(this.ec.alt);
            len+=size.of(this.psigma);
            len+=size.of(this.soltype);
            return len;
            }

        public override void save_diagnostic()
            {
            if(!this.diagnose)return;

            global.diagnostic(this.sdiag());
            }

        public override string sdiag()
            {
            string s="PG: ";
            s+=this.ec.CSVoutputDMS;
            s+=" psigma: "+this.psigma.ToString().Trim()+" soltype: "+this.soltype.ToString().Trim();
            return s;
            }
        }


    /// <summary>
    /// Velocity message: three floats, a float sigma, a solution-type byte and a checksum byte.
    /// </summary>
    public class gps_geo_velocity:gps_message
        {
        public byte cs;

        public coord vc=new coord();
        public float psigma=0.0F;
        public byte soltype=0;

        public gps_geo_velocity(List<byte> bytes):base(bytes)
            {
            define_variables(bytes);
            }

        public void define_variables(List<byte> bytes)
            {
            gtype=gpstype.geodetic_velocity;

            float y,x,z;
            // The packet order is y, x, z; coord is built with x first, and save writes x, y, z,
            // so the saved order differs from the packet order.
            y=this.f4;
            x=this.f4;
            z=this.f4;

            this.vc=new coord((double)x,(double)y,(double)z);
            this.psigma=this.f4;
            this.soltype=this.u1;
            this.cs=this.u1;
            }

        public override bool save()
            {
            if(!base.save())return false;

            global.bw.Write(this.vc.x);
            global.bw.Write(this.vc.y);
            global.bw.Write(this.vc.z);
            global.bw.Write(this.psigma);
            global.bw.Write(this.soltype);
            return true;
            }

        public override int data_length()
            {
            int len=base.data_length();
            len+=size.of(this.vc.x);
            len+=size.of(this.vc.y);
            len+=size.of(this.vc.z);
            len+=size.of(this.psigma);
            len+=size.of(this.soltype);
            return len;
            }

        public override void save_diagnostic()
            {
            if(!this.diagnose)return;

            global.diagnostic(this.sdiag());
            }

        public override string sdiag()
            {
            string s="VG: "+this.vc.CSVoutput;
            s+=" psigma: "+this.psigma.ToString().Trim()+" soltype: "+this.soltype.ToString().Trim();
            return s;
            }
        }


    public class NewGPSposArgs : System.EventArgs
        {
        new public EarthCoordinate e=new EarthCoordinate();
        public NewGPSposArgs(EarthCoordinate e)
            {
            this.e=new EarthCoordinate(e);
            }
        }


    public class ReadCharsEventArgs : System.EventArgs
        {
        new public string charsread;
        public ReadCharsEventArgs(string charsread)
            {
            this.charsread=charsread;
            }
        }

    public class ReadBytesEventArgs : System.EventArgs
        {
        new public byte[] bytes=null;
        public ReadBytesEventArgs(byte[] bytes)
            {
            // Copying the array keeps the event's bytes as they were, even if the caller reuses
            // its buffer afterwards.
            this.bytes=new byte[bytes.Length];
            bytes.CopyTo(this.bytes, 0);
            }
        }

    /// <summary>
    /// Defaults are 9600 baud, 8 data bits, one stop bit, no parity and no handshake.
    /// </summary>
    public class CommPortSettings
        {
        public int baudrate=9600;
        public int databits=8;
        public System.IO.Ports.StopBits stopbits=System.IO.Ports.StopBits.One;
        public System.IO.Ports.Parity parity=System.IO.Ports.Parity.None;
        public System.IO.Ports.Handshake handshake=System.IO.Ports.Handshake.None;
        public bool isBluetooth=false;
        public CommPortSettings()
            {
            }
        }

    /// <summary>
    /// Plays back a text script one line at a time in an endless loop. The constructor opens a file
    /// dialog at once and blocks until the user answers it.
    /// </summary>
    public class GPSscript
        {
        string path="";
        List<string> lines=new List<string>();
        int counter=0;
        public GPSscript()
            {
            select_script();
            }

        void load_script(string path)
            {
            this.path=path;
            this.lines=global.ReadTextListFromFile(path);

            // An unreadable or empty file leaves lines empty, and get_next_line then returns an
            // empty string.
            if(this.lines.Count==0)
                {
                MessageBox.Show("Unable to either read the file: "+path+" or the file does not hold a script");
                }
            }

        public string get_next_line
            {
            get
                {
                if(this.lines.Count==0)return "";
                string ret=this.lines[this.counter++];
                if(this.counter>=this.lines.Count)
                    this.counter=0;

                return ret;
                }
            }


        public bool select_script()
            {
            OpenFileDialog opf=new OpenFileDialog();

            opf.Filter="TXT Data (*.txt)|*.txt";
            opf.FilterIndex=0 ;

            // Cancelling the dialog loads nothing, so lines keeps its previous content (empty on
            // first use).
            if(opf.ShowDialog()==DialogResult.OK)
                {
                this.load_script(opf.FileName);
                return true;
                }
            return false;
            }
        }

    /// <summary>
    /// One satellite from a GSV sentence; its values are fixed at construction and exposed
    /// read-only.
    /// </summary>
    public class NMEA_sat
        {
        int prn=0;
        int el=0;
        int az=0;
        int snr=0;

        public NMEA_sat(int prn,int el,int az,int snr)
            {
            this.prn=prn;
            this.el=el;
            this.az=az;
            this.snr=snr;
            }

        public int PRN
            {
            get
                {
                return this.prn;
                }
            }

        public int AZ
            {
            get
                {
                return this.az;
                }
            }

        public int EL
            {
            get
                {
                return this.el;
                }
            }

        public int SNR
            {
            get
                {
                return this.snr;
                }
            }
        }


    /// <summary>
    /// Sentences that arrive within two seconds of the last reset are treated as one set, and their
    /// satellites are appended to sats.
    /// </summary>
    public class NMEA_GSV
        {
        public List<NMEA_sat> sats=new List<NMEA_sat>();
        int current_time=0;
        int test_interval=2000;     // milliseconds

        public NMEA_GSV()
            {
            }

        /// <summary>
        /// Checks the PRN of each four-field group (indices 3, 7, 11 and so on) against
        /// global.gps_constellation.sats rather than this list. With 19 values, i takes 3, 7, 11
        /// and 15, and any match returns true.
        /// </summary>
        bool ThereisaDuplicate(List<int> satdata)
            {
            if(global.gps_constellation.sats.Count==0)return false;
            if(satdata.Count<=3)return false;

            if(satdata.Count>3)
                {
                for(int i=3;i<=(satdata.Count-3);i+=4)
                    {
                    foreach(NMEA_sat sat in global.gps_constellation.sats)
                        {
                        if(sat.PRN==satdata[i])return true;
                        }
                    }
                }

            return false;
            }

        public void Add_packet(string[] elements)
            {
            // Once more than 2000 ms have passed since the last reset, the size of the finished
            // set is published to global.LastSatfromNMEA and the list starts afresh.
            if(System.Environment.TickCount>this.current_time+this.test_interval)
                {
                global.LastSatfromNMEA=this.sats.Count;

                this.sats.Clear();
                this.current_time=System.Environment.TickCount;
                }
            // Any exception while decoding drops this sentence and leaves sats as it was.
            try
                {
                List<int> satdata=decode_into_ints_turn_rubbish_to_zero(elements);

                if(satdata.Count>3)
                    {
                    // A PRN already in the global constellation clears the list before adding, so
                    // this sentence's satellites replace what had been gathered.
                    if(this.ThereisaDuplicate(satdata))this.sats.Clear();
                    }

                List<NMEA_sat> newsats=convert_to_sat_data(satdata);
                this.sats.AddRange(newsats);
                }
            catch(Exception)
                {
                }
            }


        List<int> decode_into_ints_turn_rubbish_to_zero(string[] elements)
            {
            List<int> data=new List<int>();

            // Starts at 1 to skip the sentence identifier. Text from '*' onwards (the NMEA
            // checksum) is cut off, and any non-integer field, including an empty one, becomes 0
            // so field positions stay aligned.
            for(int i=1;i<elements.Length;i++)
                {
                int pos=elements[i].IndexOf('*');
                string s=elements[i];
                if(pos>=0)
                    {
                    s=elements[i].Substring(0,pos);
                    }
                if(global.isvalidint(s))
                    {
                    int cand=global.getint(s);
                    data.Add(cand);
                    }
                else
                    data.Add(0);
                }


            return data;
            }

        List<int> decode_into_ints(string[] elements)
            {
            List<int> data=new List<int>();

            for(int i=1;i<elements.Length;i++)
                {
                int pos=elements[i].IndexOf('*');
                string s=elements[i];
                if(pos>=0)
                    {
                    s=elements[i].Substring(0,pos);
                    }
                if(global.isvalidint(s))
                    {
                    int cand=global.getint(s);
                    data.Add(cand);
                    }
                else
                    {
                    data.Clear();
                    return data;
                    }
                }


            return data;
            }

        List<NMEA_sat> convert_to_sat_data(List<int> data)
            {
            List<NMEA_sat> sats=new List<NMEA_sat>();

            // Fields 0 to 2 are the GSV header (message count, message number, satellites in
            // view), and each satellite takes four fields. 19 values give (19-3)/4 = 4 satellites
            // starting at 3, 7, 11 and 15; a partial trailing group is dropped.
            int loops=(data.Count-3)/4;
            for(int i=0;i<loops;i++)
                {
                int pos=3+(i*4);
                // The order PRN, elevation, azimuth, SNR matches both the GSV field order and the
                // NMEA_sat constructor.
                NMEA_sat nsat=new NMEA_sat(data[pos],data[pos+1], data[pos+2], data[pos+3]);
                sats.Add(nsat);
                }

            return sats;
            }
        }
    }
