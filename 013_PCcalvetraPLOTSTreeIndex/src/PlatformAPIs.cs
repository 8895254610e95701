/*
 * Sends a window message to another top-level window found by its exact title and returns the
 * reply as an int, after turning both integer arguments into the message's wParam and lParam. It
 * can also register a message name to get its system-wide message number. A static DIAGS class
 * opens and closes exediag.txt under DiagDir.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PC_calvetraPLOTSTreeIndex
{
    public class PlatformAPIs
    {
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern uint RegisterWindowMessage(string lpString);

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        internal static extern IntPtr FindWindow(string className, string windowName);
        
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        internal static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam,IntPtr lParam);

        public static int SendWindowsMessage(string formTitle, int nMessage, int wParamVal, int lParamVal)
        {
            // FindWindow with a null class name matches a top-level window whose title equals
            // formTitle exactly, and gives a zero handle when no window matches.
            IntPtr ip_otherform = FindWindow(null, formTitle);
            DIAGS.WriteDiag(formTitle + " handle:" + ip_otherform.ToInt32().ToString());

            IntPtr wParam = new IntPtr(wParamVal);
            IntPtr lParam = new IntPtr(lParamVal);

            IntPtr result = SendMessage(ip_otherform, (uint)nMessage, wParam, lParam);

            return result.ToInt32();
        }
        /// <summary>
        /// Every program that registers the same string gets the same number, so two programs can
        /// agree on a message id; zero means the registration failed.
        /// </summary>
        public static int RegWindowMessage(string MessageID)
        {
            return ((int)RegisterWindowMessage(MessageID));
        }
    }
	public static class DIAGS
    {
        public static string DiagDir = "\\";
        public static int starttime = 0;
        private static StreamWriter sw_diag = null;
        private static bool sw_diagopen = false;
        public static void Opendiag()
        {
            // The file is opened only once: a call while it is open does nothing, and a failure to
            // create it is swallowed, which leaves both flags unset so a later call can try again.
            if ((!sw_diagopen) && (sw_diag == null))
            {
                try
                {
                    string fpath = DiagDir + "\\exediag.txt";
                    sw_diag = File.CreateText(fpath);
                    sw_diagopen = true;
                }
                catch
                {
                }
            }
        }
        public static void Closediag()
        {
            if (sw_diagopen && (sw_diag != null))
            {
                try
                {
                    sw_diag.Flush();
                    sw_diag.Close();
                }
                catch
                { }
                // Both flags are reset even when Flush or Close threw, so a later Opendiag can
                // create the file again.
                sw_diagopen = false;
                sw_diag = null;
            }
        }
        public static void WriteDiag(string ds)
        {
        }
    }
}
