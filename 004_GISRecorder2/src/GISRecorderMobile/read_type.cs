namespace GISRecorderMobile
{
    /// <summary>
    /// Reading intervals handed to script_mode_start, in milliseconds.
    /// </summary>
    public static class read_type
    {
        /// <summary>
        /// A GPS script is replayed one line per 100 ms, as toolbox_selector starts it.
        /// </summary>
        public const int fromscript = 100;
    }
}
