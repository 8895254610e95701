namespace GISRecorder2
{

    /// <summary>
    /// the unit type used to describe the angle. To do the compute they are all converted to radians.
    /// </summary>
    public enum angletype
    {
        /// <summary>
        /// All four kinds are converted to radians before any compute.
        /// </summary>
        degrees_decimal = 0,
        degrees_DMS = 1,
        GON = 2,
        radians = 3
    }
}
