/*
 * Shares one serial port, one Windows Forms timer and a set of static flags across the program,
 * and feeds incoming GPS data to global.gps_used. open_commport closes any earlier port, builds a
 * new SerialPort from the global GPS settings, opens it and calls enable_handler. enable_handler
 * starts the timer and attaches either the text or the byte tick handler, depending on set_ascii.
 * In text mode each tick reads whatever characters have arrived and hands them on. In byte mode
 * commport_DataReceived fills read_buffer, and each tick passes that buffer on under the same
 * lock. close_commport undoes this through disable_handler before it disposes of the port.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class serialIO
    {
        /// <summary>
        /// open_commport replaces this with a fresh SerialPort, and so does every close that
        /// succeeds, so callers should reach the port through this field each time rather than keep
        /// a reference to it.
        /// </summary>
        public static SerialPort comport = new SerialPort();
        /// <summary>
        /// A Windows Forms timer, so its Tick handlers run on the UI thread; start_timer and
        /// stop_timer reset its interval from global.gps_serial_timer_interval, and enable_handler
        /// sets it to the interval it is given.
        /// </summary>
        protected static Timer readTimer = new Timer();
        /// <summary>
        /// While true, most port operations here are skipped, and Send reports false; construction,
        /// open_commport, start_timer and enable_handler all reset it to false.
        /// </summary>
        private static bool HasErrored = false;
        private static string LastError = "";
        /// <summary>
        /// True between enable_handler and disable_handler; it stops handlers from being attached
        /// twice, start_sequence from being called twice, and end_sequence from running without a
        /// start.
        /// </summary>
        private static bool handlerenabled = false;
        private static string portname = "";
        /// <summary>
        /// Placeholder put first in the port combo; passing it to open_commport closes the port
        /// instead of opening one.
        /// </summary>
        private static string noport = "<No port>";
        /// <summary>
        /// Chooses the text or byte reading path. enable_handler reads it only when it attaches
        /// handlers, so a change takes effect at the next enable after a disable;
        /// commport_DataReceived also returns at once while it is true.
        /// </summary>
        private static bool isASCII = true;
        private static int timer_int = 1000;
        /// <summary>
        /// binaryhandler and asciihandler record which Tick handlers are attached, so each is added
        /// once and removed only when present; removing a newly built delegate works because
        /// delegates to the same static method compare equal.
        /// </summary>
        private static bool binaryhandler = false;
        private static bool asciihandler = false;
        private static bool inhibit = false;
        private static int timer_count = 0;

        /// <summary>
        /// Each construction adds one more pair of handlers to the port object held at that moment;
        /// open_commport and close_commport later put a new object in its place.
        /// </summary>
        public serialIO()
        {
            HasErrored = false;
            comport.ErrorReceived += new SerialErrorReceivedEventHandler(commport_errorreceived);
            comport.PinChanged += new SerialPinChangedEventHandler(comport_PinChanged);
        }

        private void comport_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            MessageBox.Show("Serial pin change: " + e.EventType.ToString());
        }

        ~serialIO()
        {
            comport.ErrorReceived -= new SerialErrorReceivedEventHandler(commport_errorreceived);
            comport.PinChanged -= new SerialPinChangedEventHandler(comport_PinChanged);
        }

        /// <summary>
        /// Setting true stops the timer, and setting false starts it again with the interval read
        /// afresh from global.gps_serial_timer_interval; a text-mode tick that still fires while
        /// inhibited throws away pending input.
        /// </summary>
        public static bool Inhibit
        {
            get { return serialIO.inhibit; }
            set
            {
                serialIO.inhibit = value;
                if (serialIO.inhibit)
                {
                    stop_timer();
                }
                else
                {
                    start_timer();
                }
            }
        }

        public static bool set_ascii
        {
            get { return isASCII; }
            set { isASCII = value; }
        }

        public static int timer_interval
        {
            get { return timer_int; }
            set { timer_int = value; }
        }

        /// <summary>
        /// Items are added without clearing the combo: the placeholder comes first, then each name
        /// reported by SerialPort.GetPortNames.
        /// </summary>
        public static void fill_combo_with_ports_available(ComboBox combo)
        {
            combo.Items.Add(noport);

            foreach (string s in SerialPort.GetPortNames())
            {
                combo.Items.Add(s);
            }
        }

        /// <summary>
        /// Turns ticks on without touching the handler flags; if no handler is attached, the ticks
        /// do nothing.
        /// </summary>
        public static void start_timer()
        {
            HasErrored = false;
            timer_int = global.gps_serial_timer_interval;
            readTimer.Interval = timer_int;
            readTimer.Enabled = true;
        }

        public static int Timer_Count
        {
            get { return timer_count; }
            set { timer_count = value; }
        }

        public static void stop_timer()
        {
            timer_int = global.gps_serial_timer_interval;
            readTimer.Interval = timer_int;
            readTimer.Enabled = false;
        }

        /// <summary>
        /// Returns an empty string on success or when the placeholder was chosen, and the error
        /// text otherwise, so callers test for length zero.
        /// </summary>
        public static string open_commport(string newportname)
        {
            HasErrored = false;
            if (newportname == noport)
            {
                close_commport();
                return "";
            }

            close_commport(); // this might be an open comport before
            global.shortpause(50);

            try
            {
                // Baud rate, parity, data bits, stop bits and handshake come from global; a 500 ms
                // read timeout and a 50000-byte driver buffer are set before Open.
                comport = new SerialPort();
                comport.BaudRate = global.gpsbaudrate;
                comport.Parity = global.gpsparity;
                comport.DataBits = global.gpsdatabits;
                comport.StopBits = global.gpsstopbits;
                comport.Handshake = global.gpshandshake;
                comport.ReadTimeout = 500;
                comport.ReadBufferSize = 50000;
                comport.PortName = newportname;
                // Open throws for a bad or busy name; the catch logs the exception and returns its
                // message as the result.
                comport.Open();

                // have to do this before handling other stuff since handshaking will fail
                if (comport.IsOpen) // successful
                {
                    enable_handler(); // this automatically turns on the timer
                    return "";
                }
                else
                    return "Unknown error";
            }
            catch (Exception e)
            {
                global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                return e.Message;
            }
        }

        /// <summary>
        /// Does nothing and returns false when the port is not open. Otherwise it drops unsent
        /// output, detaches the handlers (which calls end_sequence), closes and disposes of the
        /// port, and leaves a new unopened SerialPort in comport; an exception is logged and gives
        /// false.
        /// </summary>
        public static bool close_commport()
        {
            try
            {
                if (comport.IsOpen)
                {
                    discardOutBuffer();
                    disable_handler();
                    comport.Close();
                    comport.Dispose();
                    comport = new SerialPort();
                    return true;
                }
                else
                    return false;
            }
            catch (Exception e)
            {
                global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
            }

            return false;
        }

        /// <summary>
        /// The name is read first because close_commport replaces comport with a new object that
        /// carries the default name. open_commport gives an empty string on success, so this
        /// returns true when reopening fails and false when it succeeds.
        /// </summary>
        public static bool reopen_commport()
        {
            portname = comport.PortName;

            close_commport();

            return open_commport(portname).Length > 0;
        }

        /// <summary>
        /// Keeps only the latest error, tagged with the caller's code, and writes it to the
        /// diagnostic log; it does not set HasErrored.
        /// </summary>
        protected static void ErrorHandler(int which, string mess)
        {
            LastError = "[" + which.ToString() + "] " + mess;
            global.diagnostic("Error in reading timer found: " + LastError);
        }

        /// <summary>
        /// Each tick takes all the characters the driver holds at that moment, so one call may
        /// carry part of a line or several lines, and an empty read passes nothing on. Exceptions
        /// are logged, not rethrown, so the timer keeps running.
        /// </summary>
        protected static void readTimer_Timeout(System.Object myObject, EventArgs myEventArgs)
        {
            if (inhibit)
            {
                comport.DiscardInBuffer();
                return;
            }

            string readstuff = "";

            if (!HasErrored)
            {
                try
                {
                    if (comport.IsOpen)
                    {
                        readstuff = comport.ReadExisting();

                        if (readstuff.Length > 0)
                        {
                            ReadCharsEventArgs serial_event_args = new ReadCharsEventArgs(readstuff);

                            if (global.gps_used != null)
                                global.gps_used.ReadSerialChars(myObject, serial_event_args);
                        }
                    }
                    else
                    {
                        readstuff = "";
                    }
                }
                catch (Exception e)
                {
                    ErrorHandler(24, " message: " + e.Message + " stacktrace: " + e.StackTrace);
                }
            }
        }

        /// <summary>
        /// The whole read_buffer is passed under the lock, so commport_DataReceived cannot append
        /// while gps_used reads it; this method never clears the buffer itself.
        /// </summary>
        protected static void readTimer_Timeout_binary(System.Object myObject, EventArgs myEventArgs)
        {
            try
            {
                // Mono's SerialPort never raises DataReceived: there the tick takes in what has arrived.
                if (Type.GetType("Mono.Runtime") != null) commport_DataReceived(myObject, null);
                lock (read_buffer)
                {
                    if (global.gps_used != null)
                        global.gps_used.Read_Serial_Bytes(read_buffer);
                }
            }
            catch (Exception e)
            {
                ErrorHandler(24, " message: " + e.Message + " stacktrace: " + e.StackTrace);
            }
        }

        public static void enable_handler()
        {
            enable_handler(global.gps_serial_timer_interval);
        }

        /// <summary>
        /// If handlers are already on, only the stored interval and the counters are reset, and the
        /// running timer keeps its old interval. Otherwise the timer starts, the other mode's
        /// handler is removed, the handler for the current mode is attached, and
        /// gps_used.start_sequence is called.
        /// </summary>
        public static void enable_handler(int milliseconds)
        {
            HasErrored = false;
            timer_int = milliseconds;
            Timer_Count = 0;

            if (handlerenabled)
                return;

            readTimer.Interval = timer_int;
            readTimer.Enabled = true;

            if (isASCII)
            {
                if (binaryhandler)
                {
                    readTimer.Tick -= new EventHandler(readTimer_Timeout_binary);
                    comport.DataReceived -= new SerialDataReceivedEventHandler(commport_DataReceived);
                    binaryhandler = false;
                }

                if (!asciihandler)
                {
                    readTimer.Tick += new EventHandler(readTimer_Timeout);
                    asciihandler = true;
                }
            }
            else
            {
                if (asciihandler)
                {
                    readTimer.Tick -= new EventHandler(readTimer_Timeout);
                    asciihandler = false;
                }

                if (!binaryhandler)
                {
                    readTimer.Tick += new EventHandler(readTimer_Timeout_binary);
                    comport.DataReceived += new SerialDataReceivedEventHandler(commport_DataReceived);
                    binaryhandler = true;
                }
            }

            global.gps_used.start_sequence();

            handlerenabled = true;
        }

        /// <summary>
        /// end_sequence runs while the handlers are still attached, and only when enable_handler
        /// ran before; the timer is then stopped.
        /// </summary>
        public static void disable_handler()
        {
            if (!handlerenabled)
                return;

            global.gps_used.end_sequence();

            if (asciihandler)
            {
                readTimer.Tick -= new EventHandler(readTimer_Timeout);
                asciihandler = false;
            }

            if (binaryhandler)
            {
                readTimer.Tick -= new EventHandler(readTimer_Timeout_binary);
                comport.DataReceived -= new SerialDataReceivedEventHandler(commport_DataReceived);
                binaryhandler = false;
            }

            readTimer.Enabled = false;

            handlerenabled = false;
        }

        public static void commport_errorreceived(object myObject, SerialErrorReceivedEventArgs sa)
        {
            MessageBox.Show("Serial error of type: " + sa.EventType.ToString());
        }

        /// <summary>
        /// SerialPort raises this on a worker thread, hence the lock it shares with the byte tick
        /// and discardInBuffer. Waiting bytes are read only if the buffer stays under
        /// max_read_buffer_size. For example, with 999990 bytes held and 20 waiting, 999990 is not
        /// below 999980, so those bytes stay in the driver until the buffer shrinks.
        /// </summary>
        public static void commport_DataReceived(object myObject, SerialDataReceivedEventArgs sa)
        {
            if (isASCII)
                return;

            byte[] buffer = null;

            if (!HasErrored)
            {
                try
                {
                    if (comport.IsOpen)
                    {
                        int to_read = comport.BytesToRead;

                        lock (read_buffer)
                        {
                            if (to_read > 0 && read_buffer.Count < max_read_buffer_size - to_read)
                            {
                                buffer = new byte[to_read];
                                comport.Read(buffer, 0, to_read);

                                for (int f = 0; f < to_read; f++)
                                {
                                    read_buffer.Add(buffer[f]);
                                }
                            }
                        }
                    }
                    else
                    {
                    }
                }
                catch (Exception e)
                {
                    global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                    ErrorHandler(24, e.Message);
                }
            }
        }

        /// <summary>
        /// Returns true only after Write completes on an open port with no exception; a closed port
        /// or an earlier error gives false.
        /// </summary>
        public static bool Send(byte[] tosend)
        {
            if (!HasErrored)
            {
                try {
                    if (comport.IsOpen)
                    {
                        comport.Write(tosend, 0, tosend.Length);
                        return true;
                    }
                    else
                        return false;
                }
                catch (Exception e)
                {
                    global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                    ErrorHandler(3, e.Message);
                    return false;
                }
            }
            else
                return false;
        }

        public static bool Send(byte tosend)
        {
            byte[] tosendme = new byte[1]{tosend};
            return Send(tosendme);
        }

        public static void discardOutBuffer()
        {
            if (!HasErrored)
            {
                try {
                    comport.DiscardOutBuffer();
                }
                catch (Exception e)
                {
                    global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                    ErrorHandler(2, e.Message);
                }
            }
        }

        /// <summary>
        /// Clears both the local byte buffer and the driver's input buffer, so data on the byte
        /// path is dropped at both stages.
        /// </summary>
        public static void discardInBuffer()
        {
            if (!HasErrored)
            {
                try {
                    lock (read_buffer)
                    {
                        read_buffer.Clear();
                    }
                    comport.DiscardInBuffer();
                }
                catch (Exception e)
                {
                    global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                    ErrorHandler(1, e.Message);
                }
            }
        }

        /// <summary>
        /// Bytes still waiting in the driver's output buffer; 0 when an error is flagged or when
        /// the query throws.
        /// </summary>
        public static int leftinoutqueue()
        {
            if (HasErrored)
            {
                return 0;
            }

            try {
                return comport.BytesToWrite;
            }
            catch (Exception e)
            {
                global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                ErrorHandler(0, e.Message);
                return 0;
            }
        }

        public static void flushbuffers()
        {
            discardInBuffer();
            discardOutBuffer();
        }

        /// <summary>
        /// Reports handshake only when setting the property throws; when HasErrored is set, the
        /// change is skipped but no_error is still returned.
        /// </summary>
        public static commerrorcode flowcontrol(Handshake flow)
        {
            if (!HasErrored)
            {
                try {
                    comport.Handshake = flow;
                }
                catch (Exception e)
                {
                    global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                    ErrorHandler(4, e.Message);
                    return commerrorcode.handshake;
                }
            }

            return commerrorcode.no_error;
        }

        public static bool port_open
        {
            get { return comport.IsOpen; }
        }

        /// <summary>
        /// Cap in bytes on read_buffer, enforced only in commport_DataReceived.
        /// </summary>
        private static int max_read_buffer_size = 1000000;
        /// <summary>
        /// Filled by commport_DataReceived and handed whole to gps_used on each byte-mode tick; it
        /// is also the lock object in every place that touches it.
        /// </summary>
        private static List<byte> read_buffer = new List<byte>();
    }
}
