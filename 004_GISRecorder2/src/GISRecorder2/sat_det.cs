using System;
using System.Collections.Generic;
using GISRecorder2;

namespace GISRecorder2
{
    /// <summary>
    /// An observation at an epoch for a given GPS satellite.
    /// </summary>
    public class sat_ob
    {
        int prn = 0;
        /// <summary>
        /// -1 marks a value that has not been set yet; any set value is converted to degrees first.
        /// </summary>
        double az = -1.0;
        double el = -1.0;
        bool status = false;
        /// <summary>
        /// The satellite's PRN ID.
        /// </summary>
        public int Prn
        {
            get
            {
                return prn;
            }
            set
            {
                prn = value;
            }
        }
        /// <summary>
        /// The satellite's computed azimuth.
        /// </summary>
        public double Az
        {
            get
            {
                return az;
            }
            set
            {
                // The value is taken in radians and stored in degrees, so the getter returns
                // degrees. For example, setting π/2 gives 90.000.
                az = value * 180.0 / Math.PI;
            }
        }
        /// <summary>
        /// The satellite's computed elevation.
        /// </summary>
        public double El
        {
            get
            {
                return el;
            }
            set
            {
                // The same radians-to-degrees conversion as Az: setting π/6 stores 30.000. Reading
                // El and setting it back converts it twice.
                el = value * 180.0 / Math.PI;
            }
        }
        /// <summary>
        /// Indicates status of the satellite (possibly blocked, possibly not).
        /// </summary>
        public bool Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }
        }
        /// <summary>
        /// Outputs the formatted data: Sat PRN, Az, El, Bool_Status
        /// </summary>
        public string output
        {
            get
            {
                // Formatting uses global.format, so the decimal separator does not depend on the
                // machine culture and the commas stay unambiguous. For example: "Sat:
                // 5,az:90.000,el:30.000,True;".
                string Data = "Sat: " + prn.ToString() + ",az:" + az.ToString("F3", global.format) + ",el:" + el.ToString("F3", global.format) + "," + status.ToString() + ";";
                return Data;
            }
        }
        /// <summary>
        /// Outputs just the PRN.
        /// </summary>
        public string output_prn
        {
            get
            {
                string Format = prn.ToString();
                return Format;
            }
        }
    }
    /// <summary>
    /// Stores the list of observed satellites (sat_ob) at a particular time.
    /// </summary>
    public class sat_list
    {
        /// <summary>
        /// All satellites in an epoch.
        /// </summary>
        public string output
        {
            get
            {
                string Data = "";
                // Entries are joined with no separator, since each one already ends in ';'. An
                // empty list gives an empty string.
                foreach (sat_ob sat in sats)
                {
                    Data += sat.output;
                }
                return Data;
            }
        }
        /// <summary>
        /// All satellite PRNs observed in an epoch, comma-separated.
        /// </summary>
        public string output_prns
        {
            get
            {
                string Data = "";
                foreach (sat_ob sat in sats)
                {
                    Data += sat.output_prn;
                    // IndexOf finds the first match. If the same sat_ob is added twice, an earlier
                    // copy can get no comma or the last one can get an extra comma. Each call is
                    // also a linear search.
                    if (sats.IndexOf(sat) != sats.Count - 1)
                        Data += ","; // don't add a comma after the last in the list
                }
                return Data;
            }
        }
        /// <summary>
        /// Adds a sat_ob satellite to sats list.
        /// </summary>
        /// <param name="s">A sat_ob containing satellite position data.</param>
        public void add(sat_ob s)
        {
            sats.Add(s);
        }
        /// <summary>
        /// The whole list of satellites.
        /// </summary>
        public List<sat_ob> Sats { get { return sats; } }
        /// <summary>
        /// Sats exposes this list directly, so adding through it skips add.
        /// </summary>
        List<sat_ob> sats = new List<sat_ob>();
    }
}
