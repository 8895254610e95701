using System;
using System.Collections.Generic;

namespace GISRecorder2
{
    /// <summary>
    /// The Ephemeris class holds ephemeris parameters for this GPS satellite (whose source
    /// is identified by the SV variable).
    /// </summary>
    public class Ephemeris
    {
        int sv_no = 0;
        /// <summary>
        /// Parameters stay in the order they were added, and that order is the only thing that
        /// identifies each one.
        /// </summary>
        List<double> values = new List<double>();
        /// <summary>
        /// Constructor initializes to specified satellite.
        /// </summary>
        /// <param name="sv_no">The source satellite ID, 1 through 32.</param>
        public Ephemeris(int sv_no)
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
        /// Add a value to the list of ephemerides.
        /// </summary>
        /// <param name="val">Value to be added.</param>
        public void add(double val)
        {
            // Duplicates and NaN are appended as given, and every later entry keeps its index.
            values.Add(val);
        }
        /// <summary>
        /// Retrieve a single entry from the ephemerides list.
        /// </summary>
        /// <param name="index">The index of the parameter.</param>
        /// <returns>The ephemeris parameter.</returns>
        public double ephem(int index)
        {
            // An index outside the list gives NaN instead of an exception, so callers must check
            // with double.IsNaN.
            if (index < 0 || index >= values.Count)
                return double.NaN;
            else
                return values[index];
        }
        /// <summary>
        /// This returns the live list rather than a copy, so changes made through it are seen by
        /// ephem.
        /// </summary>
        public List<double> Ephemerides
        {
            get
            {
                return values;
            }
        }
    }
}
