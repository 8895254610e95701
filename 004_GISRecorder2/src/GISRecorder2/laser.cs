/*
 * Reads a laser rangefinder over a serial port and turns its readings into map positions or form
 * input. laserserialIO holds one static SerialPort shared by everything and, once open_commport
 * succeeds, polls it from a Windows Forms timer every 250 ms, raising ReadCharsEvent with whatever
 * text arrived. laser_basic subscribes to that event, gathers the text in buf until a CR or LF
 * ends a line, and hands the complete lines to Decypheritem. laser_ace picks the comma-separated
 * line with the most numeric fields, parses distance and angles into static fields, and passes
 * them to send_laser_pos, which routes them by global.LaserDataGoesTo.
 */
namespace GISRecorder2
    {
    using System;
    using System.Windows.Forms;
    using System.IO.Ports;
    using System.Drawing;        // for point

    public class laserserialIO
        {
        /// <summary>
        /// Static, and replaced by a fresh SerialPort object on every successful open and close.
        /// </summary>
        static SerialPort comport=new SerialPort();
        // make the reading of the serial port event driven via a timer
        protected static Timer readTimer=new Timer();

        /// <summary>
        /// Set by ErrorHandler. While it is true, reads, sends, buffer calls and queue queries
        /// return early; only open_commport clears it.
        /// </summary>
        static bool HasErrored=false;
        static string LastError="";
        /// <summary>
        /// Prevents readTimer_Timeout from being attached to Tick more than once.
        /// </summary>
        static bool handlerenabled=false;

        static string portname="";
        /// <summary>
        /// Placeholder entry added first to the port list; choosing it closes the port.
        /// </summary>
        static string noport="<No port>";


        /// <summary>
        /// delegate to allow access to calling program when reading chars from port
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="fe"></param>
        public delegate void ReadCharsHandler(object sender, ReadCharsEventArgs fe);
        /// <summary>
        /// Backing event that subscribers join through ReadCharsEvent. It is raised from the timer
        /// tick with a null sender.
        /// </summary>
        static event ReadCharsHandler bc;




        public static event ReadCharsHandler ReadCharsEvent
                {
                add {bc+= value;}
                remove {bc-= value;}
                }


        /// <summary>
        /// Each instance attaches its handlers to whichever port object is current when it is
        /// constructed.
        /// </summary>
        public laserserialIO()
            {
            comport.ErrorReceived +=new SerialErrorReceivedEventHandler(commport_errorreceived);
            comport.PinChanged +=new SerialPinChangedEventHandler(comport_PinChanged);
            }

        void comport_PinChanged(object sender, SerialPinChangedEventArgs e)
            {
            MessageBox.Show("Serial pin change: "+e.EventType);
            }

        /// <summary>
        /// The finalizer only detaches this instance's handlers: the port is shared, and
        /// close_commport closes it.
        /// </summary>
        ~laserserialIO()
            {
            comport.ErrorReceived -=new SerialErrorReceivedEventHandler(commport_errorreceived);
            comport.PinChanged -=new SerialPinChangedEventHandler(comport_PinChanged);
            }


        public static void fill_combo_with_ports_available(ComboBox combo)
            {
            combo.Items.Add(noport);
            string[] ports=System.IO.Ports.SerialPort.GetPortNames();
            foreach(string s in ports)
                {
                combo.Items.Add(s);
                }
            }

        /// <summary>
        /// Only sets Interval and Enabled; the Tick handler itself is attached by enable_handler.
        /// </summary>
        public static void start_timer()
            {
            readTimer.Interval=250;
            readTimer.Enabled=true;
            }

        public static void stop_timer()
            {
            readTimer.Interval=250;
            readTimer.Enabled=false;
            }

        public static string open_commport(string newportname)
            {
            if(newportname==noport)
                {
                close_commport();
                return "";
                }

            // Any open port is closed and the error flag cleared first, so a port that failed
            // earlier can be opened again.
            close_commport();
            HasErrored=false;

            try
                {
                comport=new SerialPort();
                // Line settings come from the global laser configuration, with a 100 ms read
                // timeout and a 20000-byte read buffer.
                comport.BaudRate=global.laserbaudrate;
                comport.Parity=global.laserparity;
                comport.DataBits=global.laserdatabits;
                comport.StopBits=global.laserstopbits;
                comport.Handshake=global.laserhandshake;
                comport.ReadTimeout=100;
                comport.ReadBufferSize=20000;
                comport.PortName=newportname;
                comport.Open();

                if(comport.IsOpen)
                    {
                    enable_handler();
                    // An empty string means success; any other return value is error text for the
                    // caller to show.
                    return "";
                    }
                else
                    return "Unknown error";
                }
            catch(Exception e)
                {
                global.diagnostic("Exception Stacktrace: "+e.StackTrace+" Message: "+e.Message);
                // Code 16 marks an open failure; the HasErrored flag it sets is cleared again by
                // the next open attempt.
                ErrorHandler(16, e.Message);
                return e.Message;
                }
            }

        public static bool close_commport()
            {
            try
                {
                if(comport.IsOpen)
                    {
                    // Pending output is discarded and polling is stopped before closing, so no
                    // tick reads the port while it is closed.
                    discardOutBuffer();
                    disable_handler();
                    comport.Close();
                    comport.Dispose();
                    // A fresh, unopened object replaces the disposed one, so port_open and the
                    // next open start from a usable object.
                    comport=new SerialPort();
                    return true;
                    }
                else
                    return false;
                }
            catch(Exception e)
                {
                global.diagnostic("Exception Stacktrace: "+e.StackTrace+" Message: "+e.Message);
                }

            return false;
            }



        /// <summary>
        /// Sets HasErrored, which blocks reads, sends and buffer calls until the port is opened again.
        /// </summary>
        protected static void ErrorHandler(int which, string mess)
            {
            HasErrored=true;
            // LastError keeps the numeric code with the message, for example "[24] ..." for a read
            // failure.
            LastError="["+which.ToString()+"] "+mess;

            string s="";
            try
                {
                // disable_handler removes the tick handler and clears handlerenabled, so opening the
                // port again attaches it again.
                disable_handler();
                laserserialIO.stop_timer();
                comport.Close();
                }
            catch(Exception e)
                {
                global.diagnostic("Exception Stacktrace: "+e.StackTrace+" Message: "+e.Message);
                s=e.Message;
                }
            }

        protected static void readTimer_Timeout(System.Object myObject,EventArgs myEventArgs)
            {
            string s="";
            // The timer is stopped during the read so that a slow subscriber cannot overlap the
            // next tick. It is restarted at the end only if no error is set, so an error stops
            // polling until the port is reopened.
            readTimer.Enabled=false;

            if(!HasErrored)
                {
                try
                    {
                    if(comport.IsOpen)
                        {
                        // ReadExisting returns whatever characters are already buffered; if none
                        // are, no event is raised.
                        s=comport.ReadExisting();

                        if(s.Length>0)
                            {
                            ReadCharsEventArgs e=new ReadCharsEventArgs(s);
                            if(bc!=null)bc(null,e);
                            }
                        }
                    else
                        s="";
                    }
                catch(Exception e)
                    {
                    s="";
                    ErrorHandler(24,e.Message);
                    }

                readTimer.Interval=250;
                readTimer.Enabled=true;
                }
            }

        public static void enable_handler()
            {
            // Without this guard, each open would add another Tick handler and every tick would
            // read the port more than once.
            if(handlerenabled)return;
            readTimer.Interval=250;
            readTimer.Enabled=true;
            readTimer.Tick+=new EventHandler(readTimer_Timeout);
            handlerenabled=true;
            }
        public static void disable_handler()
            {
            if(!handlerenabled)return;
            readTimer.Tick-=new EventHandler(readTimer_Timeout);
            readTimer.Enabled=false;
            handlerenabled=false;
            }

        public static void commport_errorreceived(Object myObject,SerialErrorReceivedEventArgs sa)
            {
            MessageBox.Show("Serial error of type: "+sa.EventType);
            }
        /// <summary>
        /// Returns false without writing when the port is closed or in error. A write exception
        /// records code 3 and shuts the port down.
        /// </summary>
        public static bool Send(byte[] tosend)
            {
            if(!HasErrored)
                {
                try
                    {
                    if(comport.IsOpen)
                        {
                        comport.Write(tosend,0,tosend.Length);
                        return true;
                        }
                    else
                        return false;
                    }
                catch(Exception e)
                    {
                    ErrorHandler(3, e.Message);
                    return false;
                    }
                }
            else
                return false;
            }

        public static bool Send(byte tosend)
            {
            // Wraps the single byte in a one-element array so the array overload does the work.
            return Send(new byte[1]{tosend});
            }

        public static void discardOutBuffer()
            {
            if(HasErrored)return;

            try
                {
                comport.DiscardOutBuffer();
                }
            catch(Exception e)
                {
                ErrorHandler(2, e.Message);
                }
            }

        public static void discardInBuffer()
            {
            if(HasErrored)return;

            try
                {
                comport.DiscardInBuffer();
                }
            catch(Exception e)
                {
                ErrorHandler(1, e.Message);
                }
            }

        /// <summary>
        /// Returns 0 both when the port is in error and when the query throws.
        /// </summary>
        public static int leftinoutqueue()
            {
            if(HasErrored)return 0;

            try
                {
                return comport.BytesToWrite;
                }
            catch(Exception e)
                {
                ErrorHandler(0, e.Message);
                return 0;
                }
            }

        public static bool port_open
            {
            get
                {
                return comport.IsOpen;
                }
            }

        /// <summary>
        /// Projects a laser shot from basevalue. The slope distance d times the sine of the
        /// zenith-based angle v gives the horizontal distance, so d=100 and v=60 give about 86.6.
        /// The bearing is h plus global.magnetic_declination, or plain 0 when h is NaN, and
        /// destVincenty moves that horizontal distance along that bearing.
        /// </summary>
        public static EarthCoordinate Add_bearing_offset(EarthCoordinate basevalue, polarec polar)
            {
            EarthCoordinate newp=new EarthCoordinate(basevalue);

            double dhoriz=polar.d*global.sin_degree(polar.v);
            double brg=0.0;
            if(!double.IsNaN(polar.h))
                {
                brg=polar.h+global.magnetic_declination;
                }

            newp=global_gps.destVincenty(basevalue, brg, dhoriz, false);

            return newp;
            }
        }


    public class laser_basic
        {
        /// <summary>
        /// Last parsed reading, shared by every laser instance; each value is NaN until it has been
        /// parsed.
        /// </summary>
        public static double hng=double.NaN;
        public static double vng=double.NaN;
        public static double dst=double.NaN;

        protected static bool hashang=false;
        protected static bool hasvang=false;
        protected static bool hasdist=false;

        /// <summary>
        /// Enabled with a 1000 ms interval, but no Tick handler is attached here; script_mode_start
        /// and script_mode_end only switch it off and on.
        /// </summary>
        protected Timer LaserTimer=new Timer();

        public polartype ptype=polartype.POLAR_ALL;

        public string CR=""+(char)13;
        public string LF=""+(char)10;
        public string CRLF=(char)13+""+(char)10;

        /// <summary>
        /// Complete lines from the last DecypherBuffer call; null until a terminator has been seen.
        /// </summary>
        protected string[] multilines=null;      // separation lines from error string
        /// <summary>
        /// Holds received text not yet ended by CR or LF; it persists across ReadSerialChars calls.
        /// </summary>
        protected string buf="";
        protected bool reenable=false;

        public delegate void NewLASERposHandler(object sender, NewLASERposArgs fe);
        public event NewLASERposHandler NewLASERposEvent;

        public laser_basic()
            {
            laserserialIO.ReadCharsEvent+=new laserserialIO.ReadCharsHandler(ReadSerialChars);
            this.LaserTimer.Enabled=true;
            this.LaserTimer.Interval=1000;
            }

        ~laser_basic()
            {
            this.LaserTimer.Enabled=false;
            laserserialIO.ReadCharsEvent-=new laserserialIO.ReadCharsHandler(ReadSerialChars);
            }

        public void script_mode_start(int interval)
            {
            this.LaserTimer.Enabled=false;
            }

        public void script_mode_end()
            {
            this.LaserTimer.Enabled=true;
            }

        /// <summary>
        /// Characters arrive in arbitrary pieces. They collect in buf, and Decypheritem runs only
        /// once at least one terminator has arrived; its return value is not used.
        /// </summary>
        public virtual void ReadSerialChars(object o, ReadCharsEventArgs eargs)
            {
            if(eargs.charsread.Length>0)
                {
                buf+=eargs.charsread;
                if(DecypherBuffer())
                    {
                    Decypheritem();
                    reenable=true;
                    }
                }
            }


        public virtual bool Decypheritem()
            {
            return false;
            }

        /// <summary>
        /// Moves everything up to the last CR (or, if there is none, the last LF) into multilines
        /// and keeps the rest in buf. For example, buf "A,1\r\nB,2\r\nC" gives {"A,1", "\nB,2", ""}
        /// and leaves "\nC", whose LF is stripped on the next call. With no terminator at all, buf
        /// is kept whole and false is returned.
        /// </summary>
        public virtual bool DecypherBuffer()
            {
            int pos=0;
            char lastIndexFound='\0';
            multilines=null;


            // get rid of any leading garbage
            while(buf.Length>0 && buf[0]<' ')buf=buf.Substring(1);

            // find end of buffer
            pos=buf.LastIndexOf(this.CR);
            // CR takes precedence, so with CRLF input the lines are split on CR and each line
            // after the first keeps a leading LF.
            if(pos>=0)
                lastIndexFound=CR[0];
            else
                {
                pos=buf.LastIndexOf(this.LF);
                if(pos>=0)
                    lastIndexFound=LF[0];
                else
                    return false;
                }

            // looks like we have a terminating string


            string s=buf.Substring(0, pos+1);

            // split multilines into lines using LASTINDEXFOUND
            multilines=s.Split(new char[1]{lastIndexFound});
            buf=buf.Substring(pos+1);


            foreach(string temp in this.multilines)
                {
                string s1=temp;
                while(s1.Length>0 && s1[0]<' ')s1=s1.Substring(1);
                }

            return true;
            }



        /// <summary>
        /// Routes one reading by global.LaserDataGoesTo. The three targets are tested in turn, and
        /// any other setting sends the reading nowhere.
        /// </summary>
        public virtual void send_laser_pos(polarec polar)
            {
            if(global.LaserDataGoesTo==LASER_Data_Goes_To.MagDecCalc)
                {
                if(global.Configform!=null)
                    global.Configform.GotMagDecLaser(polar.h);
                }
            if(global.LaserDataGoesTo==LASER_Data_Goes_To.Keypad)
                {
                if(global.keypadform!=null)
                    {
                    // The distance becomes text with three decimals in global.format, and the raw
                    // angles and distance are passed alongside it.
                    string sa=polar.d.ToString("F3",global.format);
                    global.keypadform.ExternalStringInput(sa,polar.h, polar.v, polar.d);
                    }
                }
            if(global.LaserDataGoesTo==LASER_Data_Goes_To.Position)
                {
                // The instrument position is copied first because global.lastearthcoord is
                // restored from this copy once the point or construction has been recorded.
                EarthCoordinate old=new EarthCoordinate(global.lastearthcoord);
                EarthCoordinate actual=laserserialIO.Add_bearing_offset(global.lastearthcoord, polar);

                flash_laser(old, actual);

                // if there is a selected object use it else make a construction
                if(global.pickob==null)
                    {
                    // but need to record lasers in construction group

                    if(global.construct_group==null)
                        global.construct_group=new construct_group();


                    // With nothing picked, the shot is stored as a construction point from the
                    // instrument position, and a circle of radius polar.d (the slope distance, not
                    // the horizontal one) is drawn around that position.
                    global.construct_group.add(new construct_point(global.lastearthcoord, polar));

                    if(global.konstructs==null)
                        global.konstructs=new constructs();

                    constructs.circle c=new constructs.circle(global.lastearthcoord,polar.d);
                    global.konstructs.add_new_construction(c);
                    }
                else
                    {
                    global.pickob.add(actual);

                    // Single-point picks end after one reading; other pick modes stay open and
                    // collect more. add completes a plain point itself; a GIS point is completed here.
                    if(global.pickob.Pickmode==pickmode.point||global.pickob.Pickmode==pickmode.point_with_gis)
                        {
                        if(global.pickob.Pickmode==pickmode.point_with_gis)global.pickob.complete();
                        global.pickob=null;
                        }
                    }

                global.lastearthcoord=new EarthCoordinate(old);          // return it to the last coordinate

                global.mainform.update_map();
                NewLASERposArgs v=new NewLASERposArgs(polar);

                // Subscribers are told only after the map has been updated, and the event carries
                // its own copy of the polar values.
                if(this.NewLASERposEvent!=null)
                    NewLASERposEvent(this,v);
                }
            }

        void flash_laser(EarthCoordinate start ,EarthCoordinate end)
            {
            Point startp=TileProgram.ScreenPixelPos(start);
            Point endp=TileProgram.ScreenPixelPos(end);

            flashobject fl=new flashobject();
            fl.flash_line(startp, endp);
            }

        public bool laser_is_active
            {
            get
                {
                return laserserialIO.port_open;
                }
            }
        }


    public class NewLASERposArgs : System.EventArgs
        {
        new public polarec polar=new polarec();
        public NewLASERposArgs(polarec polar)
            {
            this.polar=new polarec(polar.h, polar.v, polar.d);
            }
        }


    /// <summary>
    /// Parses comma-separated laser lines that hold the horizontal angle in field 4, the vertical
    /// angle in field 6, the distance in field 8 and its unit in field 9.
    /// </summary>
    public class laser_ace : laser_basic
        {
        public override bool Decypheritem()
            {
            if(this.multilines==null || this.multilines.Length==0)return false;

            if(!DecypherData())return false;

            return true;
            }


        bool DecypherData()
            {
            if(this.multilines.Length==0)return false;
            string[] tast=get_best_line(multilines);
            if(tast==null)return false;
            if(!process_NMEAlaserace(tast))return false;

            // Passes the static values that process_NMEAlaserace has just set.
            send_laser_pos(new polarec(hng,vng,dst));

            return true;
            }

        string[] most_likely_line()
            {
            if(this.multilines.Length==0)return null;

            for(int i=0;i<this.multilines.Length;i++)
                {
                string[] tast=multilines[i].Split(new char[1]{','});

                if(tast.Length>=9)return tast;
                }

            return null;
            }


        /// <summary>
        /// Scores a line from 0 to 3 by how many of fields 8, 4 and 6 parse as numbers; a line with
        /// fewer than 9 fields scores 0.
        /// </summary>
        int valid_entries(string line)
            {
            int score=0;

            string[] tast=line.Split(new char[1]{','});

            if(tast.Length<9)return score;

            if(tast[8].Length>0 && global.isvaliddouble(tast[8]))score++;
            if(tast[4].Length>0 && global.isvaliddouble(tast[4]))score++;
            if(tast[6].Length>0 && global.isvaliddouble(tast[6]))score++;

            return score;
            }

        string[] get_best_line(string[] s)
            {
            int bestgood=-1;
            int best_line_number=-1;
            for(int i=0;i<this.multilines.Length;i++)
                {
                int score=valid_entries(multilines[i]);
                // Ties do not skip, so the later of two equal-scoring lines wins: scores [2,3,3]
                // pick index 2. The empty entry after the last terminator scores 0, so it wins
                // only when no line scores above 0, and processing then fails on its single field.
                if(score<bestgood)continue;

                bestgood=score;
                best_line_number=i;
                }

            // bestgood stays at -1 only when multilines is empty, since every line scores at least
            // 0.
            if(bestgood<0)return null;
            string[] tast=multilines[best_line_number].Split(new char[1]{','});

            return tast;
            }


        bool process_NMEAlaserace(string[] s)
            {
            // Ten fields are needed because field 9, the distance unit, is read below.
            if(s.Length<10)return false;

            // check distance first

            global.methodtype=method_type.none;

            if(global.isvaliddouble(s[8]))
                {
                dst=global.getdouble(s[8]);
                hasdist=true;
                }
            else
                {
                dst=double.NaN;
                hasdist=false;
                }

            // A unit not beginning with 'M' divides dst by global.METRES_TO_INTFEET. An empty unit
            // field leaves dst as read, and a NaN dst stays NaN.
            if(s[9].Length>0 && s[9][0]!='M')
                dst/=global.METRES_TO_INTFEET;


            // Both angles are reset so that values from an earlier line do not carry over; a
            // missing horizontal angle stays NaN, which Add_bearing_offset turns into a bearing of
            // 0.
            vng=double.NaN;
            hng=double.NaN;

            // heading next

            if(s[4].Length>0 && global.isvaliddouble(s[4]))
                {
                hashang=true;
                hng=global.getdouble(s[4]);
                }

            // and vertical is last

            if(global.isvaliddouble(s[6]))
                {
                hasvang=true;
                // For example, an inclination of 10 read here becomes 80 once the complement below
                // is taken.
                vng=global.getdouble(s[6]);
                // for some reason the internal calculations use a vertical component that is zenith based rather than the
                // vertical component that is from horizontal based
                // vertical to zenith is a complement of 90 degrees

                vng=90.0-vng;
                }
            else
                {
                // Without a vertical angle the reading is rejected and send_laser_pos is not
                // called.
                vng=0.0;
                hasvang=false;
                return false;
                }

            return true;
            }
        }
    }
