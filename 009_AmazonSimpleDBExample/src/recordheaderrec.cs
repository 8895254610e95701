namespace Shapes
{
    /// <summary>
    /// The description at the head of a shapefile record
    /// </summary>
    public struct recordheaderrec
    {
        /// <summary>
        /// Offsets are long so positions past the int range still fit.
        /// </summary>
        public long recordstart;
        public long recordend;
        public int lable;
        public int length;
        public int shapetype;
    }

   
}
