/*
 * Owns the single serial port that all sensors share and turns its input into ReadCharsEvent
 * notifications. open_commport or REopen_commport configure the port from the @global sensor
 * settings, open it and start a one-second Windows Forms timer. On each tick the timer reads
 * whatever text is waiting and passes it to every subscriber, such as
 * sensor_basic.ReadSerialChars. Failures while reading, sending or discarding latch HasErrored
 * through ErrorHandler, which detaches the timer and closes the port until one of the open methods
 * clears the flag. Everything is static except the error and pin-change handlers, which are
 * attached per instance.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO.Ports;

namespace GISRecorder2
{
    public class sensorserialIO
    {
        // Here general protocol for sensor control is implemented.
        // All sensor types (descendants of sensor_basic) use this as the communication
        public delegate void ReadCharsHandler(Object sender, ReadCharsEventArgs fe);
        /// <summary>
        /// The backing delegate for ReadCharsEvent. readTimer_Timeout invokes it directly, so every
        /// subscriber runs on the UI thread with a null sender.
        /// </summary>
        static ReadCharsHandler readCharsHandler;
        public static event ReadCharsHandler ReadCharsEvent
        {
            add { readCharsHandler += value; }
            remove { readCharsHandler -= value; }
        }

        /// <summary>
        /// Hooks error and pin-change reporting onto the port object current at construction;
        /// close_commport later replaces that object.
        /// </summary>
        public sensorserialIO()
        {
            comport.ErrorReceived += new SerialErrorReceivedEventHandler(commport_errorreceived);
            comport.PinChanged += new SerialPinChangedEventHandler(comport_PinChanged);
        }
        private void comport_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Serial pin change: " + e.EventType.ToString());
        }
        /// <summary>
        /// The finalizer only detaches this instance's handlers: the port is shared by every
        /// instance, and close_commport closes it.
        /// </summary>
        ~sensorserialIO()
        {
            comport.ErrorReceived -= new System.IO.Ports.SerialErrorReceivedEventHandler(commport_errorreceived);
            comport.PinChanged -= new System.IO.Ports.SerialPinChangedEventHandler(comport_PinChanged);
        }

        /// <summary>
        /// Created when the class loads, so port_open and port_Bytestoread work before any open.
        /// close_commport replaces it with a fresh, unopened instance.
        /// </summary>
        private static SerialPort comport = new SerialPort();
        /// <summary>
        /// A System.Windows.Forms.Timer ticks on the UI thread, so reads and the subscriber
        /// callbacks run between other UI messages.
        /// </summary>
        protected static System.Windows.Forms.Timer readTimer = new System.Windows.Forms.Timer();
        
        /// <summary>
        /// Once this is set, reads, sends and buffer discards all stop until the port is opened
        /// again.
        /// </summary>
        private static bool HasErrored = false;
        /// <summary>
        /// Holds "[code] message" from the last ErrorHandler call; code 3 with message m gives "[3]
        /// m".
        /// </summary>
        private static string LastError = "";
        /// <summary>
        /// Tracks whether readTimer_Timeout is attached to Tick, so enable_handler and
        /// disable_handler can be called repeatedly without adding or removing it twice.
        /// </summary>
        private static bool handlerenabled = false;
        public static string portname = "";
        
        /// <summary>
        /// The entry shown first in the port list; passing it to either open method closes the port
        /// instead of opening one.
        /// </summary>
        private static string noport = "<No port>";
                
        /// <summary>
        /// Adds the no-port entry and then every port name the system reports. The loop's increment
        /// clause adds s after the body has set it, so each name is added once, in order. Existing
        /// items are not cleared.
        /// </summary>
        public static void fill_combo_with_ports_available(System.Windows.Forms.ComboBox combo)
        {
            combo.Items.Add(noport);

            string s;
            string[] theList = SerialPort.GetPortNames();
            for (int i = 0; i < theList.Length; combo.Items.Add(s), i++) s = theList[i];
        }

        public static void start_timer()
        {
            readTimer.Interval = 1000; //1000 milliseconds = 1 sec.
            readTimer.Enabled = true;
        }
        public static void stop_timer()
        {
            readTimer.Interval = 1000;
            readTimer.Enabled = false;
        }

        /// <summary>
        /// Closes any open port, clears the error latch and configures a new SerialPort. A failed
        /// Open is swallowed and reported as "Unknown error". An exception while setting the
        /// properties is logged, latched through ErrorHandler with code 16, and its message
        /// returned. An empty string means success or a deliberate close.
        /// </summary>
        public static string open_commport(string newportname)
        {
            if (newportname == noport)
            {
                close_commport();
                return "";
            }

            close_commport();
            HasErrored = false;

            try
            {
                comport = new SerialPort();

                comport.BaudRate = @global.sensorbaudrate;
                comport.Parity = @global.sensorparity;
                comport.DataBits = @global.sensordatabits;
                comport.StopBits = @global.sensorstopbits;
                comport.Handshake = @global.sensorhandshake;

                comport.ReadTimeout = 100;
                comport.ReadBufferSize = 20000;
                
                comport.PortName = newportname;

                try
                {
                    comport.Open();
                }
                catch { }

                if (comport.IsOpen)
                {
                    enable_handler();
                    return "";
                }
                else
                {
                    return "Unknown error";
                }
                
            }
            catch (Exception e)
            {
                @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                ErrorHandler(16,e.Message);
                return e.Message;
            }
        }

        /// <summary>
        /// Works like open_commport but reuses the current SerialPort object, which close_commport
        /// has just replaced with a fresh one if the port was open. A null name returns at once
        /// without closing anything; an empty name or the no-port entry closes the port.
        /// </summary>
        public static string REopen_commport(string newportname)
        {
            if (newportname == null) return "";

            if (newportname == noport | newportname.Length == 0)
            {
                close_commport();
                return "";
            }

            close_commport();
            HasErrored = false;

            try
            {
                comport.BaudRate = @global.sensorbaudrate;
                comport.Parity = @global.sensorparity;
                comport.DataBits = @global.sensordatabits;
                comport.StopBits = @global.sensorstopbits;
                comport.Handshake = @global.sensorhandshake;

                comport.ReadTimeout = 100;
                comport.ReadBufferSize = 20000;
                
                comport.PortName = newportname;

                try
                {
                    comport.Open();
                }
                catch { }
                
                if (comport.IsOpen)
                {
                    enable_handler();
                    return "";
                }
                else
                {
                    return "Unknown error";
                }

            }
            catch (Exception e)
            {
                @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                ErrorHandler(16, e.Message);
                return e.Message;
            }
        }

        /// <summary>
        /// Acts only on an open port: output is dropped, the read timer is detached and stopped,
        /// and the port is closed, disposed and replaced. Returns false for a port that was not
        /// open or that threw, and the exception is only logged.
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
                    comport = new SerialPort();   // we re-open it using REopen in case blue tooth has placed another port in its place - as it does for some posts.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                return false;
            }
        }


        /// <summary>
        /// Latches the error state, stops the timer, detaches Tick and clears handlerenabled, so
        /// opening the port again reattaches Tick.
        /// </summary>
        protected static void ErrorHandler(int which, string mess)
        {
            HasErrored = true;
            LastError = "[" + which.ToString() + "] " + mess;
            string dummy = "";
            try
            {
                disable_handler();
                stop_timer();
                // Errors while shutting down are logged and otherwise ignored, so the caller still
                // gets back its own false or error result.
                comport.Close();
            }
            catch (Exception e)
            {
                @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                dummy = e.Message;
            }

        }

        /// <summary>
        /// Turns the timer off first so no tick runs while subscribers handle the text, then
        /// re-arms it for another second at the end. If HasErrored is set it returns with the timer
        /// left off. An exception in reading or in a subscriber goes to ErrorHandler with code 24,
        /// which detaches this tick handler, so the re-arm that follows leads to no further reads.
        /// </summary>
        protected static void readTimer_Timeout(Object myObject, EventArgs myEventArgs)
        {
            string s = "";

            readTimer.Enabled = false;

            if (HasErrored) return;

            try
            {
                if (comport.IsOpen)
                {
                    //we assume it is always ASCII string
                    s = comport.ReadExisting();  // read all of input buffer into a string
                    if (s.Length > 0)
                    {
                        ReadCharsEventArgs fe = new ReadCharsEventArgs(s);
                        if (readCharsHandler != null) readCharsHandler(null, fe);
                    }
                }
                else
                {
                    s = "";
                }
            }
            catch (Exception e)
            {
                s = "";
                ErrorHandler(24, e.Message);
            }

            readTimer.Interval = 1000;
            readTimer.Enabled = true;
        }

        /// <summary>
        /// Starts the one-second timer and attaches the tick handler once; a call while already
        /// enabled does nothing, so opening again does not double the reads.
        /// </summary>
        public static void enable_handler()
        {
            if (handlerenabled) return;
            
            readTimer.Interval = 1000; //1000 milliseconds = 1 sec.
            readTimer.Enabled = true;
            readTimer.Tick += new System.EventHandler(readTimer_Timeout);
            handlerenabled = true;
        }
        public static void disable_handler()
        {
            if (!handlerenabled) return;
            readTimer.Tick -= new System.EventHandler(readTimer_Timeout);
            readTimer.Enabled = false;
            handlerenabled = false;
        }


        public static bool port_open
        {
            get
            {
                return comport.IsOpen;
            }
        }
        /// <summary>
        /// Returns 0 when the port throws, so sensor_basic's idle check treats a closed port the
        /// same as one with nothing waiting.
        /// </summary>
        public static int port_Bytestoread
        {
            get
            {
                try
                {
                    return comport.BytesToRead;
                }
                catch {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Shows a modal message for each serial error event; it does not latch HasErrored.
        /// </summary>
        public static void commport_errorreceived(Object myObject, SerialErrorReceivedEventArgs sa)
        {
            System.Windows.Forms.MessageBox.Show("Serial error of type: " + sa.EventType.ToString());
        }
        
        /// <summary>
        /// A write exception latches the error with code 3, so every later send returns false until
        /// the port is opened again.
        /// </summary>
        public static bool Send(byte[] tosend)
        {
            if (!HasErrored)
            {
                try
                {
                    if (comport.IsOpen)
                    {
                        comport.Write(tosend, 0, tosend.Length);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception e)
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
            return Send(new byte[] { tosend });
        }

        /// <summary>
        /// A failure here latches the error with code 2, which also closes the port;
        /// close_commport, which calls this first, still carries on afterwards.
        /// </summary>
        public static void discardOutBuffer()
        {
            if (!HasErrored)
            {
                try
                {
                    comport.DiscardOutBuffer();
                }
                catch (Exception e)
                {
                    ErrorHandler(2, e.Message);
                }
            }
        }

        /// <summary>
        /// A failure here latches the error with code 1 and closes the port.
        /// </summary>
        public static void discardInBuffer()
        {
            if (!HasErrored)
            {
                try
                {
                    comport.DiscardInBuffer();
                }
                catch (Exception e)
                {
                    ErrorHandler(1, e.Message);
                }
            }
        }

        /// <summary>
        /// The number of bytes still queued for sending. It is 0 when errored or when the query
        /// throws, and in that case code 0 is latched.
        /// </summary>
        public static int leftinoutqueue()
        {
            if (HasErrored)
            {
                return 0;
            }

            try
            {
                return comport.BytesToWrite;
            }
            catch (Exception e)
            {
                ErrorHandler(0, e.Message);
                return 0;
            }
        }
    }


}
