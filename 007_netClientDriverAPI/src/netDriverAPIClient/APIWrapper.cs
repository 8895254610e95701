/*
 * Exposes the native TSAPI.dll initializer, which takes a status callback.
 */
using System.Runtime.InteropServices;


namespace netDriverAPIClient
{
    public class APIWrapper
    {
        [DllImport("TSAPI.dll")]
        public static extern int trimAPI_Init(STATUS_CALLBACK status_handler);
    }
}
