namespace GISRecorder2
{
    /// <summary>
    /// A pseudorange represents the distance (in meters) to a particular satellite. The SV 
    /// number (1 through 32) is also retained as part of the pseudorange.
    /// </summary>
    public class pseudorange
    {
        /// <summary>
        /// No range check is made, so any integer is kept, even one outside 1 through 32.
        /// </summary>
        int sv_no = 0;
        /// <summary>
        /// Nothing limits the value, so a negative distance or NaN is kept as given.
        /// </summary>
        double range = 0.0;
        /// <summary>
        /// Constructor initializes to the SV number and pseudorange to that SV.
        /// </summary>
        /// <param name="sv_no">The source satellite ID, 1 through 32.</param>
        /// <param name="range">The distance to said satellite.</param>
        public pseudorange(int sv_no, double range)
        {
            this.sv_no = sv_no;
            this.range = range;
        }
        /// <summary>
        /// The satellite to which the pseudorange measurement applies.
        /// </summary>
        public int SV
        {
            get
            {
                return sv_no;
            }
            set
            {
                sv_no = value;
            }
        }
        /// <summary>
        /// The distance in meters to the satellite specified in SV.
        /// </summary>
        public double RANGE
        {
            get
            {
                return range;
            }
            // The setter stores any value without checking, and it can replace the value given to
            // the constructor.
            set
            {
                range = value;
            }
        }
    }
}
