namespace AmazonSimpleDBExample
{

    /// <summary>
    /// stub for some possible options.
    /// </summary>
    public enum projectionadjustment
    {
        /// <summary>
        /// NONE is 0, so a default value applies no adjustment.
        /// </summary>
        NONE = 0, OSNI = 1, OSI = 2
    }
}
