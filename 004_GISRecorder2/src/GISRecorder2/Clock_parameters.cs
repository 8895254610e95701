using System;
using System.Collections.Generic;

namespace GISRecorder2
{
    /// <summary>
    /// The Clock_parameters class holds parameters to compute the clock 
    /// values (corrections) for this GPS satellite (whose source is identified
    /// by the SV variable).
    /// </summary>
    public class Clock_parameters
    {
        int sv_no = 0;
        /// <summary>
        /// Parameters are identified only by the order they were added in. The list is not cleared
        /// or limited, so repeated loading keeps appending.
        /// </summary>
        List<double> values = new List<double>();
        /// <summary>
        /// Constructor initializes to specified satellite.
        /// </summary>
        /// <param name="sv_no">The source satellite ID, 1 through 32.</param>
        public Clock_parameters(int sv_no)
        {
            this.sv_no = sv_no;
        }
        /// <summary>
        /// The source satellite ID, 1 through 32.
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
        /// Add a value to the list of clock parameters.
        /// </summary>
        /// <param name="val">Value to be added.</param>
        public void add(double val)
        {
            // Every value is appended, including duplicates and NaN, so the index of each earlier
            // parameter stays the same.
            values.Add(val);
        }
        /// <summary>
        /// Retrieve a single entry from the clock parameter list.
        /// </summary>
        /// <param name="index">The index of the parameter.</param>
        /// <returns>The clock parameter.</returns>
        public double clock_parameter(int index)
        {
            // An index outside the list returns NaN instead of throwing, and NaN carries through
            // any correction computed from it.
            if (index < 0 || index >= values.Count)
                return double.NaN;
            else
                return values[index];
        }
        /// <summary>
        /// This returns the live list rather than a copy; changes made through it also change what
        /// clock_parameter returns.
        /// </summary>
        public List<double> clock_parameters
        {
            get
            {
                return values;
            }
        }
    }
}
