using System.IO;

namespace PC_ExtDemoPointPartDataIndex
{
    public static class DIAGS
    {
        /// <summary>
        /// The file path is built as DiagDir + "\\exediag.txt", so the default gives a path
        /// starting with a double backslash.
        /// </summary>
        static public string DiagDir = "\\";
        static public int starttime = 0;

        static StreamWriter sw_diag = null;
        static bool sw_diagopen = false;

        /// <summary>
        /// Opening a second time does nothing while a writer exists; a failure to open leaves both
        /// fields unset, so the next call tries again.
        /// </summary>
        static public void Opendiag()
        {
            //open diag if not open
            if (!sw_diagopen && sw_diag==null)
            {
                try
                {
                    string fout = DiagDir + "\\exediag.txt";
                    sw_diag = System.IO.File.CreateText(fout);
                    sw_diagopen = true;
                }
                catch
                {
                    //if error, program fails to open stream and continues without
                }
            }
        } //end of opendiag

        /// <summary>
        /// Fields are reset even if Flush or Close throws, so Opendiag can create a new file
        /// afterwards.
        /// </summary>
        static public void Closediag()
        {
            //close diag if open
            if (sw_diagopen && sw_diag!=null)
            {
                try
                {
                    sw_diag.Flush();
                    sw_diag.Close();
                }
                catch
                {
                }
                sw_diagopen = false;
                sw_diag = null;
            }
        } //end of closediag

        static public void WriteDiag(string ds)
        {
        } //end of writediag
    } //end of class DIAGS
} //end of namespace
