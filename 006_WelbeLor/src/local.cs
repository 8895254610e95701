/*
 * Writes diagnostic lines to diagnostics_local.txt in GISRecorder2's reference directory, using
 * one static writer that is separate from global_cor's. The first WriteDiag opens the file, later
 * calls append, and Closediag closes it. Open failures are ignored silently, so each write while
 * the file is closed retries the open.
 */
using System.IO;
using System.Windows.Forms;
using GISRecorder2;

namespace WelbeLor
{
    public class local
    {
        private static StreamWriter sw_diag = null;
        private static bool sw_diagopen = false;

        public static void Opendiag()
        {
            if (!sw_diagopen)
            {
                if (sw_diag == null)
                {
                    try
                    {
                        string filename = GISRecorder2.global.RefDir() + @"\" + "diagnostics_local.txt";

                        // CreateText overwrites an existing file, so a close and reopen discards
                        // earlier lines.
                        sw_diag = File.CreateText(filename);
                        sw_diagopen = true;
                    }
                    catch { return; }
                }
            }
        }
        public static void Closediag()
        {

            if (sw_diagopen)
            {
                if (sw_diag != null)
                {
                    try { sw_diag.Close(); }
                    catch { }

                    sw_diagopen = false;
                    sw_diag = null;
                }
            }

        }
        public static void WriteDiag(string ds)
        {
            if (!sw_diagopen)
                Opendiag();
            if (sw_diagopen)
            {
                if (sw_diag != null)
                {
                    try
                    {
                        sw_diag.WriteLine(ds);
                    }
                    catch
                    {
                        // The writer is kept while the flag is cleared, so Opendiag then skips
                        // opening, Closediag skips closing, and all later lines are dropped.
                        sw_diagopen = false;
                        return;
                    }
                }
            }

        }
        public static void diagnostic(string ds)
        {
            WriteDiag(ds);
        }
    }
}
