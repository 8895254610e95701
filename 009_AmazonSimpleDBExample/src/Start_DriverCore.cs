using System;


using System.Runtime.InteropServices;


namespace GISRecorder2
{
    /// <summary>
    /// this class will run once in order to register the DriverCore_U.dll if desired.
    /// </summary>
    public class Start_DriverCore
    {
        [DllImport("DriverCore_U.dll")]
        public static extern int DllRegisterServer();
        [DllImport("DriverCore_U.dll")]
        public static extern int DllUnregisterServer();


        /// <summary>
        /// Runs the registration each time an instance is built.
        /// </summary>
        public Start_DriverCore()
        {
            // Every exception is caught, so a missing or failing DLL leaves construction silent.
            try
            {
                IntPtr coreLIB = IntPtr.Zero;
                //register the driver
                string path = global.AppDir() + @"\DriverCore_U.dll";
                // The module is loaded from the application folder before DllRegisterServer is
                // bound by name.
                coreLIB = COMstuff.LoadLibrary(path);
                IntPtr dllEntryPoint = COMstuff.GetProcAddress(coreLIB, "DllRegisterServer");


                DllRegisterServer();
            }
            catch { }

        }
    }
}
