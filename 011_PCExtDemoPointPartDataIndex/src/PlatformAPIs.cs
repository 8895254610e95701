using System;
using System.Runtime.InteropServices;

 namespace PC_ExtDemoPointPartDataIndex		
{
	public class PlatformAPIs
	{
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll")]
        internal static extern IntPtr FindWindow(String className, String windowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Finds the target by window title and not by class, so the host window's title must be
        /// exactly formTitle. SendMessage blocks until the host has handled the message.
        /// </summary>
        public static int SendWindowsMessage(String formTitle, int nMessage, int wParamVal, int lParamVal)
        {
            IntPtr result;
            IntPtr myIntPtrwParam = (IntPtr)wParamVal;
            IntPtr myIntPtrlParam = (IntPtr)lParamVal;

            //Find the target window we intend to send the message to, by title
            IntPtr hWind=PlatformAPIs.FindWindow(null,formTitle);
            //Sends the windows message to the window with the matching title
            result =PlatformAPIs.SendMessage(hWind,(uint)nMessage,myIntPtrwParam,myIntPtrlParam);

            return (int)result;
        } //end of SendWindowsMessage

        public static int RegWindowMessage(string MessageID)
        {
            // RegisterWindowMessage returns 0 on failure; WndProc ignores messages while either ID
            // is 0.
            int iret = (int)PlatformAPIs.RegisterWindowMessage(MessageID);
            return iret;
        } //RegWindowMessage

    } //end of PlatformAPIs
} //end of namespace
