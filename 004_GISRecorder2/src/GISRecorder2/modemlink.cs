/*
 * Links a cellular modem on one serial port to a GPS board on another so that, once set up, bytes
 * arriving on each port are written straight to the other. open_port_and_enable opens the GPS port
 * and then the modem port, attaches the DataReceived handlers, and calls initiate_modem.
 * initiate_modem runs a dial-up script file and then establish_command_mode, which dials out and
 * configures the GPS board. All state is static and shared. The command_mode flag decides whether
 * incoming bytes are buffered or forwarded, temphalt pauses the handlers, and the two byte buffers
 * are drained by the Q_and_A methods while they wait for replies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


using System.IO.Ports;
using GISRecorderMobile;


namespace GISRecorder2
{
    public class modemlink
    {

        #region construct / destruct

        public modemlink()
        {
        }

        /// <summary>
        /// The finalizer detaches the handlers and closes and disposes both static ports, so
        /// collecting any instance shuts the link down for every caller; an exception here is only
        /// logged.
        /// </summary>
        ~modemlink()
        {
            try
            {
                disable_handlers();
                close_commport(comportmodem);
                close_commport(comportgps);
                if (comportmodem != null) comportmodem.Dispose();
                if (comportgps != null) comportgps.Dispose();
            }
            catch (Exception e)
            {
                @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
            }

        }
        #endregion

        /// <summary>
        /// Shared by all instances and by the static methods: comportmodem faces the modem and
        /// comportgps the GPS board, and each stays null until open_commport succeeds for it.
        /// </summary>
        private static SerialPort comportmodem = null;
        private static SerialPort comportgps = null;

        /// <summary>
        /// When true, the data handlers and the send and discard helpers do nothing; the code here
        /// only reads it.
        /// </summary>
        private static bool HasErrored = false;
        /// <summary>
        /// Guards against attaching the DataReceived handlers twice, which would run each handler
        /// twice per event.
        /// </summary>
        private static bool handlersenabled = false;

        /// <summary>
        /// These buffers are filled on SerialPort worker threads and drained on the UI thread.
        /// Each list is locked on itself while it is read or changed.
        /// </summary>
        static List<byte> modembuffer = new System.Collections.Generic.List<byte>();
        static List<byte> gpsbuffer = new System.Collections.Generic.List<byte>();
        /// <summary>
        /// While true, both DataReceived handlers return at once without reading, leaving the bytes
        /// in the port; the Q_and_A methods set it while they copy a buffer out.
        /// </summary>
        static bool temphalt = false;
        /// <summary>
        /// When true, bytes received on either port are appended to that port's buffer for the
        /// Q_and_A methods to read. When false, they are written to the other port, so the modem
        /// and the GPS board talk to each other directly.
        /// </summary>
        static bool command_mode = false;

        public static SerialPort open_commport(string newportname, bool ismodem)
        {
           
            SerialPort comport = null;

            try
            {
                comport = new SerialPort();

                if (ismodem)
                {
                    comport.BaudRate = @global.modembaudrate;
                    comport.Parity = @global.modemparity;
                    comport.DataBits = @global.modemdatabits;
                    comport.StopBits = @global.modemstopbits;
                    comport.Handshake = @global.modemhandshake;
                }
                else
                {
                    comport.BaudRate = @global.modemgpsbaudrate;
                    comport.Parity = @global.modemgpsparity;
                    comport.DataBits = @global.modemgpsdatabits;
                    comport.StopBits = @global.modemgpsstopbits;
                    comport.Handshake = @global.modemgpshandshake;
                }

                comport.ReadTimeout = 100;
                comport.ReadBufferSize = 20000;

                comport.PortName = newportname;

                comport.Open();

                return comport;

            }
            catch (Exception e)
            {
                @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns true only when both ports open and the modem set-up finishes. The order matters:
        /// enable_handlers needs both ports non-null, and initiate_modem waits on buffers that only
        /// the handlers fill.
        /// </summary>
        public static bool open_port_and_enable()
        {
            // Closing first lets the method be called again on an already linked pair without
            // opening a port twice.
            close_ports_if_open();

            // The port names are fixed here: the GPS board is on COM6 and the modem on COM1.
            comportgps = open_commport("COM6",false);
            if (comportgps == null) return false;

            comportmodem = open_commport("COM1",true);
            if (comportmodem == null) return false;

            // The handlers must be attached before the script runs, because the modem's replies
            // reach modembuffer only through commportmodem_DataReceived.
            enable_handlers();

            if (!initiate_modem())
            {
                // After a failed set-up both ports are closed again, so a failed link leaves
                // neither port open.
                close_ports_if_open();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the script with command_mode on, so the modem's replies are buffered instead of
        /// forwarded to the GPS board, then clears the flag. Only if the script succeeds does it
        /// move on to establish_command_mode, whose result becomes the return value.
        /// </summary>
        public static bool initiate_modem()
        {
            //run the modem overt script while the modem is still in command mode

            command_mode = true;
            bool scriptok = read_and_execute_script(comportmodem);
            command_mode = false;
            if (!scriptok) return false;

            //Go to command mode

            return establish_command_mode();
        }



        /// <summary>
        /// Returns true for a null port, or for one that was open and is now closed and disposed.
        /// Returns false for a port that was already closed or that threw while closing. Pending
        /// output is discarded before Close.
        /// </summary>
        public static bool close_commport(SerialPort comport)
        {
            if (comport == null) return true;

            try
            {
                if (comport.IsOpen)
                {
                    discardOutBuffer(comport);
                    comport.Close();
                    comport.Dispose();
                    comport = null ;
                    return true;
                }
            }
            catch (Exception e)
            {
                @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                return false;
            }

        return false;

        }

        public static void close_ports_if_open()
        {
            disable_handlers();
            close_commport(comportmodem);
            close_commport(comportgps );
        }

        /// <summary>
        /// Attaches both handlers only when both ports exist, since each handler writes to the
        /// other port; a second call does nothing and returns true. It also clears temphalt so the
        /// handlers start out reading.
        /// </summary>
        public static bool enable_handlers()
        {
            if (handlersenabled)
                return true;

            if (comportmodem != null && comportgps != null)
            {
                handlersenabled = true;
                comportmodem.DataReceived += new SerialDataReceivedEventHandler(commportmodem_DataReceived);
                comportgps.DataReceived += new SerialDataReceivedEventHandler(commportgps_DataReceived);
                temphalt = false;
                return true;
            }
            else
            {
                handlersenabled = false;
                return false ;
            }
        }

        /// <summary>
        /// Removing with a new delegate works because delegate removal matches on target and
        /// method, so the handler that enable_handlers attached is the one taken off.
        /// </summary>
        public static void disable_handlers()
        {
            if (!handlersenabled) return;

            if (comportmodem != null)
            {
                handlersenabled = false;
                comportmodem.DataReceived -= new SerialDataReceivedEventHandler(commportmodem_DataReceived);
            }
            if (comportgps != null)
            {
                handlersenabled = false;
                comportgps.DataReceived -= new SerialDataReceivedEventHandler(commportgps_DataReceived);
            }
        }

        

        /// <summary>
        /// Runs on a SerialPort worker thread and reads only the bytes already waiting, so a reply
        /// split across events arrives in pieces. For example "OK\r\n" may come as "O" and then
        /// "K\r\n", and in command mode both pieces are appended to modembuffer in order.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        public static void commportmodem_DataReceived(Object myObject, SerialDataReceivedEventArgs sa)
        {
            byte[] custRec = null;

            if (HasErrored) return;
            if (temphalt) return;

            try
            {
                if (comportmodem.IsOpen)
                {
                    int bytestoread = comportmodem.BytesToRead;
                    if (bytestoread > 0)
                    {
                        custRec = new byte[bytestoread];
                        comportmodem.Read(custRec, 0, bytestoread);
                        
                        if (command_mode)
                        {
                            // add to the buffer - setup to wait for GPS response or modem or timeout
                            lock (modembuffer) { foreach (byte bb in custRec) modembuffer.Add(bb); }
                        }
                        else
                        {
                            //we will assume all is fine and just transmit the characters to the GPS board
                            comportgps.Write(custRec, 0, bytestoread);
                        }
                    }
                    
                }
                else
                {
                }
            }
            catch (Exception e)
            {
                @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                return;
            }
        }


        /// <summary>
        /// Mirror of commportmodem_DataReceived for the GPS port. In command mode the bytes go to
        /// gpsbuffer for Q_and_A_to_gps_board; otherwise they are written to the modem port.
        /// </summary>
        public static void commportgps_DataReceived(Object myObject, SerialDataReceivedEventArgs sa)
        {
            byte[] custRec = null;

            if (HasErrored) return;
            if (temphalt) return;

            try
            {
                if (comportgps.IsOpen)
                {
                    int bytestoread = comportgps.BytesToRead;
                    if (bytestoread > 0)
                    {
                        custRec = new byte[bytestoread];
                        comportgps.Read(custRec, 0, bytestoread);

                        if (command_mode)
                        {
                            // add to the buffer - setup to wait for GPS response or modem or timeout
                            lock (gpsbuffer) { foreach (byte bb in custRec) gpsbuffer.Add(bb); }
                        }
                        else
                        {
                            //we will assume all is fine and just transmit the characters to the modem
                            comportmodem.Write(custRec, 0, bytestoread);
                        }
                    }

                    
                }
                else
                {
                }
            }
            catch (Exception e)
            {
                @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                return;
            }
        }



        /// <summary>
        /// Encodes each char as its low byte and appends a carriage return (13), so "AT" becomes
        /// the three bytes 65, 84, 13 and an empty string sends only the 13. Characters above 255
        /// lose their high byte.
        /// </summary>
        public static bool Send_String(string sendstring, SerialPort comport)
        {
            byte[] data = new byte[sendstring.Length + 1];
            for (int i = 0; i < sendstring.Length; i++)
            {
                char cc = sendstring[i];
                byte bb = (byte)cc;
                data[i] = bb;
            }
            data[sendstring.Length] = 13;
            return Send(data, comport);
        }




        /// <summary>
        /// Returns false without writing when HasErrored is set or the port is closed. A write
        /// exception is logged and also gives false, so callers see only the bool.
        /// </summary>
        public static bool Send(byte[] tosend, SerialPort comport)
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
                    @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                    return false;
                }
            }
            else
                return false;
        }


        public static bool Send(byte tosend, SerialPort comport)
        {
            return Send(new byte[] { tosend }, comport);
        }

        /// <summary>
        /// Clears both buffers of the port, holds DTR low for two seconds and then high for two
        /// seconds, then sends "AT" and collects replies for four seconds, so a call takes at least
        /// about eight seconds. Application.DoEvents keeps the UI responsive between the steps. The
        /// returned text is whatever reached modembuffer, which is filled only while command_mode
        /// is true.
        /// </summary>
        public static string StartGSM(SerialPort comport)
        {
            comport.DiscardInBuffer();
            comport.DiscardOutBuffer();
            comport.DtrEnable = false;
            Application.DoEvents();
            @global.shortpause(2000);
            comport.DtrEnable = true;
            Application.DoEvents();
            @global.shortpause(2000);

            return Q_and_A_to_modem("AT", comport, 4000);  

        }

        /// <summary>
        /// Sends the question with a trailing CR, then always waits out the full timeout,
        /// collecting every byte that reaches modembuffer instead of stopping at the first reply.
        /// With a timeout of 500 it returns after about 500 ms with whatever arrived, or "" if
        /// nothing did. The comport argument is used only for sending: replies are read from
        /// modembuffer, which commportmodem_DataReceived fills only in command mode. A null port or
        /// a failed send returns "" at once.
        /// </summary>
        public static string Q_and_A_to_modem(string question, SerialPort comport, int timeout)
        {
            string ret = "";

            if (comport == null) return ret;

            
            if (!Send_String(question, comport)) return ret;


            int endtick = System.Environment.TickCount + timeout;
            do
            {
                Application.DoEvents();

                // The count is checked without the lock only as a quick test. The copy and Clear
                // happen together under the lock, so no byte can be appended between reading and
                // clearing. temphalt also makes the handlers skip reading for that moment, leaving
                // those bytes in the port.
                if (modembuffer.Count > 0)
                {
                    //disable handlers
                    temphalt = true;

                    lock (modembuffer)
                    {
                        foreach (byte b in modembuffer)
                        {
                            // Each byte becomes the char with the same code, the reverse of the
                            // encoding in Send_String.
                            ret += (char)b;
                        }
                        modembuffer.Clear ();
                    }
                    
                    //enable handlers
                    temphalt = false;
                }
            } while (endtick > System.Environment.TickCount);  // until the timeout expires

            return ret;
        }

        /// <summary>
        /// Same loop as Q_and_A_to_modem, but it reads gpsbuffer, which commportgps_DataReceived
        /// fills only in command mode.
        /// </summary>
        public static string Q_and_A_to_gps_board(string question, SerialPort comport, int timeout)
        {
            string ret = "";

            if (comport == null) return ret;


            if (!Send_String(question, comport)) return ret;


            int endtick = System.Environment.TickCount + timeout;
            do
            {
                Application.DoEvents();

                if (gpsbuffer.Count > 0)
                {
                    //disable handlers
                    temphalt = true;

                    lock (gpsbuffer)
                    {
                        foreach (byte b in gpsbuffer)
                        {
                            ret += (char)b;
                        }
                        gpsbuffer.Clear();
                    }

                    //enable handlers
                    temphalt = false;
                }
            } while (endtick > System.Environment.TickCount);  // until the timeout expires

            return ret;
        }

        /// <summary>
        /// Reads the script file from the reference directory. It needs at least one line and a GPS
        /// configured as a Topcon GRS1; otherwise a message box is shown and false is returned.
        /// Each non-empty line not starting with '*' is sent to the modem and its reply logged, and
        /// replies never make the script fail. Only an exception ends it early with false.
        /// </summary>
        public static bool read_and_execute_script(SerialPort comport)
        {
            string filename = @global.RefDir() + "\\" + @global.gps_modemdialupfile;
            List<string> script = @global.ReadTextListFromFile(filename);
            if (script.Count == 0)
            {
                MessageBox.Show("Error: The modem setup file: " + filename + " does not exist or has zero entries");
                return false;
            };
            
                if (@global.gps_type != GPS_type.topcon_GRS1)
            {
                MessageBox.Show("Error: This device is not setup as a GRS1. Please check your settings and hardware.");
                return false;
            }

            try
            {
                // A gps_used of another type throws InvalidCastException, which the catch below
                // handles; a null value passes the cast and is caught by the test.
                gps_topcon tc = (gps_topcon)@global.gps_used;
                if (tc == null)
                {
                    MessageBox.Show("Error: Object not cast to a TOPCON hardware device");
                    return false;
                }

                @global.shortpause(1000);
                
                int modemtimeoutdefault = 500;
                string[] parts;

                // The reply is not checked here; the call only toggles DTR and sends "AT" before
                // the script lines.
                StartGSM(comport);

                
                int timeout;
                
                foreach (string action in script)
                {
                    if (action.Length == 0) continue;

                    if(action[0] =='*') continue;
                    
                    // A line has the form "command|timeout". "ATE0|2000" sends "ATE0" and collects
                    // replies for 2000 ms, while "ATE0" alone or "ATE0|x" uses the 500 ms default.
                    // Fields after the second are ignored.
                    parts = action.Split('|');

                    @global.diagnostic("modem Action: " + action);

                     timeout = modemtimeoutdefault;
                     if (parts.Length > 1)
                     {
                         if (@global.isvalidint(parts[1])) timeout = @global.getint(parts[1]);
                     };

                    string response = Q_and_A_to_modem(parts[0],comport, timeout);

                    @global.diagnostic("modem response: " + response);

                }

                @global.shortpause(1000);
                Sounds.PlayBeep(oursounds.chink);

            }
            catch (Exception ex)
            {
                MessageBox.Show("Error during processing network script file. Exception: " + ex.Message);
                return false;
            }
            return true ;

        }

        /// <summary>
        /// Puts the GPS board into command mode, brings up the modem's data connection, and
        /// configures the board's NTRIP settings over the serial line. It then switches the modem
        /// back online with "ATO", and from then on the handlers forward bytes between the two
        /// ports. Returns true only when the modem answers "OK" to AT and "CONNECT" to the dial; on
        /// either failure command_mode is cleared and false is returned. Replies to the board
        /// commands are collected but not checked.
        /// </summary>
        public static bool establish_command_mode()
        {
            //Establish commadn mode on the GPS board
            comportgps.DiscardInBuffer();
            comportgps.DiscardOutBuffer();
            // "dm" goes out three times, each followed by a 500 ms wait, and the replies are
            // ignored. command_mode is still false here, so the board's replies are forwarded to
            // the modem rather than buffered.
            for (int i = 0; i < 3; i++)
            {
                //send command to port
                string response2 = Q_and_A_to_gps_board("dm",comportgps , 500);  //try if it us alredy there - this was the fix
            }
            // From here on, both ports' replies are buffered, which the StartGSM check and the
            // Q_and_A calls below rely on.
            command_mode = true;

            //test for modem working
            string response = StartGSM(comportmodem);
            // Only an "OK" anywhere in the collected text counts as a working modem; any other
            // reply, including an empty one, falls through to the false return.
            if (response.IndexOf("OK") >= 0)
            {
                //set the right access point to the internet
                string response3 = Q_and_A_to_modem("AT+CGDCONT=1,\"IP\",\"internet\"", comportmodem, 2000);

                //issue dial up NTRIP and server command OVER THE AIR.
                string response2 = Q_and_A_to_modem("ATD*99#",comportmodem, 4000);
                // As with "OK", "CONNECT" may appear anywhere in the collected text; without it
                // the method returns false.
                if (response2.IndexOf("CONNECT") >= 0)
                {
                    // establish command mode and configure the GPS board
                    comportgps.DiscardInBuffer();
                    // Bytes still pending in the GPS port's driver buffers are dropped before the
                    // board commands go out; gpsbuffer itself is not cleared.
                    comportgps.DiscardOutBuffer();

                    string response4;

                    response4 = Q_and_A_to_gps_board("%GGA%em,/dev/ser/b,/msg/nmea/GGA:10",comportgps, 1000);  //this forces the gps-rtk board to listen to com2 - it was hanging without this!

                    string response5 = Q_and_A_to_gps_board("%imode%set,/par/dev/ser/b/imode,rtcm",comportgps, 1000);

                    string response6 = Q_and_A_to_gps_board("%data_port%set,/par/ntrip/data/port,/dev/ser/b",comportgps, 1000);

                    string response7 = Q_and_A_to_gps_board("%address%set,/par/ntrip/caster/addr, 203.0.113.10",comportgps, 1000);

                    string response8 = Q_and_A_to_gps_board("%port%set,/par/ntrip/caster/port,2101",comportgps, 1000);

                    string response9 = Q_and_A_to_gps_board("%mountpoint%set,/par/ntrip/caster/mountpt, VRS_GG_RTCM3.0",comportgps, 1000);

                    string response10 = Q_and_A_to_gps_board("%user%set,/par/ntrip/caster/user,<NTRIP_USER>",comportgps, 1000);

                    string response11 = Q_and_A_to_gps_board("%passwd%set,/par/ntrip/caster/passwd,<NTRIP_PASSWORD>",comportgps, 1000);

                    string response12 = Q_and_A_to_gps_board("%nmea%set,/par/ntrip/caster/nmea,10",comportgps, 1000);

                    string response13 = Q_and_A_to_gps_board("%mode%set,/par/ntrip/mode,on",comportgps, 1000);

                    // command_mode goes false before "ATO" is sent, so the modem's answer is
                    // forwarded to the GPS board and the call just waits 2000 ms. After this the
                    // two ports are bridged.
                    command_mode = false;
                    string response14 =  Q_and_A_to_modem("ATO", comportmodem, 2000);

                    return true;
                }
            }

            //come here if no answer from modem.
            command_mode = false;
            return false;
        }

        #region handlers

        /// <summary>
        /// Exceptions are only logged, so close_commport still goes on to Close when the discard
        /// fails.
        /// </summary>
        public static void discardOutBuffer(SerialPort comport)
        {
            if (!HasErrored)
            {
                try
                {
                    comport.DiscardOutBuffer();
                }
                catch (Exception e)
                {
                    @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                }
            }
        }

        public static void discardInBuffer(SerialPort comport)
        {
            if (!HasErrored)
            {
                try
                {
                    comport.DiscardInBuffer();
                }
                catch (Exception e)
                {
                    @global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
                }
            }
        }

        /// <summary>
        /// The number of bytes still queued for sending, or 0 when HasErrored is set or the port
        /// throws, so 0 can mean either an empty queue or an unusable port.
        /// </summary>
        public static int leftinoutqueue(SerialPort comport)
        {
            if (HasErrored)
            {
                return 0;
            }

            try
            {
                return comport.BytesToWrite;
            }
            catch (Exception )
            {
               return 0;
            }
        }



#endregion



        public static bool port_open(SerialPort comport)
        {
            return comport.IsOpen;
        }
        /// <summary>
        /// Returns 0 if the port throws, as BytesToRead does on a closed port.
        /// </summary>
        public static int port_Bytestoread(SerialPort comport)
        {
            try
            {
                return comport.BytesToRead;
            }
            catch
            {
                return 0;
            }
        }

    }
}
