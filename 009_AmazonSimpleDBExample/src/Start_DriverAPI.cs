using System;


using System.Runtime.InteropServices;


namespace GISRecorder2
{
    /// <summary>
    /// this class will run once in order to register the DriverAPI_U.dll if desired.
    /// </summary>
    public class Start_DriverAPI
    {
        [DllImport("DriverAPI_U.dll")]
        public static extern int DllRegisterServer();
        [DllImport("DriverAPI_U.dll")]
        public static extern int DllUnregisterServer();


        /// <summary>
        /// Runs the registration each time an instance is built.
        /// </summary>
        public Start_DriverAPI()
        { 
            // Any failure, including a missing DLL, is swallowed so construction never throws.
            try
            {
                IntPtr coreLIB = IntPtr.Zero;
            //register the driver
            string path = global.AppDir() + @"\DriverAPI_U.dll";
            // Loading by full path first lets the DllImport below bind to this already loaded
            // module.
            coreLIB = COMstuff.LoadLibrary(path);
            IntPtr dllEntryPoint = COMstuff.GetProcAddress(coreLIB, "DllRegisterServer");
            
            
                DllRegisterServer(); }
            catch { }
        
        }
    }
}
