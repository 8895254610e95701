using System;
using System.Linq;
using System.Windows.Forms;

using System.Threading;


namespace GISRecorder2
{
    /// <summary>
    /// Base sensor. It collects text from the shared serial link and splits it into complete lines.
    /// Subclasses override Decypheritem to act on those lines.
    /// </summary>
    public class sensor_basic
    {
        #region declarations
        protected System.Windows.Forms.Timer SensorTimer = new System.Windows.Forms.Timer();
        protected System.Windows.Forms.Timer PersistenceTimer = new System.Windows.Forms.Timer();
        public string CR = '\x000D'.ToString();
        public string LF = '\x000A'.ToString();
        public string CRLF = '\x000D'.ToString() + '\x000A'.ToString();

        protected string[] multilines = null;
        protected string buf  = "";
        protected bool reenable = false;
        private int persistence_interval = 15000;
        #endregion

        #region construction and destruction
        public sensor_basic()
        {
            // Every instance subscribes to the static event, so two live sensors would both
            // consume the same data.
            sensorserialIO.ReadCharsEvent +=
                new sensorserialIO.ReadCharsHandler(ReadSerialChars);

            //Enable and start the timer

            PersistenceTimer.Tick += new System.EventHandler(PersistenceTimer_Timeout);

            // SensorTimer has no Tick handler here. Only the script_mode methods toggle it.
            SensorTimer.Enabled = true;
            SensorTimer.Interval = 1000;
            // Creating a sensor resets the global placemark counter.
            @global.sensor_item_counter = 0;

            start_persistence_timer();

        }
        /// <summary>
        /// The unsubscribe uses a new delegate to the same instance method, which matches by target
        /// and method. The finalizer cannot run while the static event still references this
        /// instance, though.
        /// </summary>
        ~sensor_basic()
        {
            SensorTimer.Enabled = false;
            sensorserialIO.ReadCharsEvent -= new sensorserialIO.ReadCharsHandler(ReadSerialChars);
            PersistenceTimer.Tick -= new System.EventHandler(PersistenceTimer_Timeout);
        }
        #endregion

        #region Persistence Timer
        /// <summary>
        /// Idle watchdog. Every persistence interval, if no line has arrived since the last one and
        /// no bytes are waiting, the sensor port is closed and reopened.
        /// </summary>
        protected void PersistenceTimer_Timeout(Object myObject, EventArgs myEventArgs)
        {
            PersistenceTimer.Enabled = false;
            
            if (sensorserialIO.port_Bytestoread > 0 || reenable)  //this one sees if the port is idle - if it iss the reopen command ia issued
            {
                reenable = false;
            }
            else
            {
                sensorserialIO.REopen_commport(@global.sensorcomport);
            }

            PersistenceTimer.Enabled = true;
        }

        /// <summary>
        /// An interval of 0 or less disables the watchdog. Note that Enabled is set before
        /// Interval.
        /// </summary>
        public bool start_persistence_timer()
        {
            if (persistence_interval > 0)
            {
                PersistenceTimer.Enabled = true;
                PersistenceTimer.Interval = persistence_interval;
                return true;
            }
            else
            {
                PersistenceTimer.Enabled = false;
                return false;
            }
        }
        public void stop_persistence_timer()
        {
            PersistenceTimer.Enabled = false;
        }


        #endregion

        #region processing buffer and decyphering messages off the serial port by decendants

        public bool sensor_is_active
        { get { return sensorserialIO.port_open; } }

        public void script_mode_start(int interval)
        {
            //turn off the autoamted timer
            SensorTimer.Enabled = false;
        }

        public void script_mode_end()
        {
            
            //turn on the autoamted timer
            SensorTimer.Enabled = true;

        }

        /// <summary>
        /// Setting this restarts the watchdog with the new value. Setting 0 turns it off.
        /// </summary>
        public int Persistence_interval
        {
            get
            {
                return persistence_interval;
            }
            set
            {
                persistence_interval = value;
                start_persistence_timer();
            }
        }

        /// <summary>
        /// Text is appended to buf, and Decypheritem runs only when at least one full line has
        /// arrived. A partial line stays buffered until the next chunk.
        /// </summary>
        public virtual void ReadSerialChars(Object o, ReadCharsEventArgs eargs)
        {
            if (eargs.charsread.Length > 0)
            {
                buf += eargs.charsread;

                if (DecypherBuffer())
                {
                    Decypheritem();

                    reenable = true;


                }
            }
        }

        public virtual bool Decypheritem() { return false; }

        /// <summary>
        /// Moves everything up to the last line terminator into multilines and keeps the
        /// unterminated tail in buf. For example, "A,1\rB," gives multilines {"A,1",""} and buf
        /// "B,". A trailing empty element is always present.
        /// </summary>
        public virtual bool DecypherBuffer()
        {
            int pos = 0;
            char trailingends = '\0';
            multilines = null;

            while (buf.Length > 0 && buf[0] < 32) buf = buf.Substring(1);
            
            // finds the last carriage return in the string, discards all firstit finds CR + LF, then sets array of lines read to what is found between the endings
            pos = buf.LastIndexOf(CR);
            // If a CR is present, it alone is used as the separator, so for CRLF data the LF
            // becomes a leading control character of the next line.
            if (pos >= 0)
                trailingends = CR[0];
            else
            {
                pos = buf.LastIndexOf(LF);
                if (pos >= 0)
                    trailingends = LF[0];
                else
                {
                    return false;
                }
            }

            string s = (buf.Substring(0, pos + 1));
            multilines = s.Split(trailingends);
            buf = buf.Substring(pos + 1);  // this removes what has just been read from the buffer.

            string t;
            string u;
            for (int i = 0; i < multilines.Length; i++)
            {
                t = multilines[i];

                u = t;
                // This loop strips leading control characters and stores the result back in multilines.
                for (; u.Length > 0 && u[0] < 32; u = u.Substring(1)) ;
                multilines[i] = u;
            }


            return true;
        }
        #endregion
    }
}
