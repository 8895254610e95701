/*
 * Starts the Windows Forms application and models measurements that tie recorded points to base
 * coordinates, here a bilateration that places points where two circles around two centers cross.
 * Each measurement is stored as one comma-separated line in a file beside a KML file, and
 * Measure_List loads, saves and drives the measurements as a group. When base coordinates move,
 * each old and new position is logged on every measurement as a pending replacement. A dependent
 * point that matches a stored solution is then recomputed from the moved centers and flagged
 * Corrected, and consolidate makes the replacements the stored centers.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Ionic.Zip;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text;
using System.Security.AccessControl;
using System.Linq;

namespace GISRecorder2
{
    static class Program
    {
        /// <summary>
        /// The application's main entry point.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The form is passed to Application.Run, which runs the message loop until that form
            // closes.
            Mainform fm = new Mainform();
            Application.Run( fm );
        }

    }

    /// <summary>
    /// Every virtual member here does nothing or reports nothing found, so a subclass overrides
    /// only what it supports; mtype is the tag written first in a saved line.
    /// </summary>
    public class measure
    {
        public string mtype = "unknown";
        /// <summary>
        /// Subclasses set this once enough data is present, and the list loader keeps only measures
        /// where it is true.
        /// </summary>
        public bool valid = false;
        public virtual void clear()
        {

        }
        public virtual bool log_correction(EarthCoordinate currentcoord, EarthCoordinate newcoord)
        {
            return false;
        }

        public virtual bool make_correction(ref EarthCoordinate ecoord)
        {
            return false;  
        }
        public virtual void consolidate()
        {
        }
        public virtual string output_string()
        {
            return "";
        }
        public virtual bool has_measurement_node(EarthCoordinate ecoord)
        {
            return false;
        }
        /// <summary>
        /// Each axis must differ by strictly less than 0.000001: 45.0000004 and 45.0000010 differ
        /// by 0.0000006 and match, while a difference of exactly 0.000001 does not.
        /// </summary>
        public bool CloseEnough(double x1, double y1, double x2, double y2)
        {
            if ((Math.Abs(x2 - x1) < 0.000001) && (Math.Abs(y2 - y1) < 0.000001))
                return true;
            else
                return false;
        }
        /// <summary>
        /// The same tolerance applies to altitude too, so two points at one spot but different
        /// heights do not match.
        /// </summary>
        public bool CloseEnough(EarthCoordinate a, EarthCoordinate b)
        {
            if ((Math.Abs(a.lat - b.lat) < 0.000001) && (Math.Abs(a.lon - b.lon) < 0.000001) && (Math.Abs(a.alt - b.alt) < 0.000001))
                return true;
            else
                return false;
        }
    }
    /// <summary>
    /// Holds two circle centers with radii and the one or two crossing points found for them; the
    /// replacement fields hold new centers between log_correction and consolidate.
    /// </summary>
    public class bilateration : measure
    {
        private EarthCoordinate ca;
        private EarthCoordinate cb;
        private double radiusa;
        private double radiusb;
        private EarthCoordinate ca_replacement=null;
        private EarthCoordinate cb_replacement=null;
        private EarthCoordinate sol1 = null;
        private EarthCoordinate sol2 = null;

        public bilateration(EarthCoordinate ca, double radiusa, EarthCoordinate cb, double radiusb, List<EarthCoordinate> sol_list)
        {
            mtype = "bilat";
            this.ca = ca;
            this.radiusa = radiusa;
            this.cb = cb;
            this.radiusb = radiusb;
            // Only the first two entries are used; with one solution sol2 is the same object as
            // sol1, and an empty list leaves valid false.
            sol1 = (sol_list.Count > 0) ? sol_list[0] : null;
            sol2 = (sol_list.Count > 1) ? sol_list[1] : null;
            if (sol2 == null)
                sol2 = sol1;
            if (sol1 != null)
                valid = true;
        }
        public bilateration( string filestring)
        {
            mtype = "bilat";
            // Text without the tag leaves valid false and every coordinate null.
            if (filestring.IndexOf("bilat") < 0)
                return;
            string [] s = filestring.Split(',');
            // Field 0 is the tag, fields 1 to 4 are center a latitude, longitude, altitude and
            // radius, 5 to 8 the same for center b, 9 to 11 are sol1 and 12 to 14 sol2; fields
            // past 14 are ignored.
            if (s.Length < 15)
                return;
            try
            {
                ca = new EarthCoordinate();
                cb = new EarthCoordinate();
                sol1 = new EarthCoordinate();
                sol2 = new EarthCoordinate();
                ca.lat = Convert.ToDouble(s[1]);
                ca.lon = Convert.ToDouble(s[2]);
                ca.alt = Convert.ToDouble(s[3]);
                radiusa = Convert.ToDouble(s[4]);

                cb.lat = Convert.ToDouble(s[5]);
                cb.lon = Convert.ToDouble(s[6]);
                cb.alt = Convert.ToDouble(s[7]);
                radiusb = Convert.ToDouble(s[8]);

                sol1.lat = Convert.ToDouble(s[9]);
                sol1.lon = Convert.ToDouble(s[10]);
                sol1.alt = Convert.ToDouble(s[11]);

                sol2.lat = Convert.ToDouble(s[12]);
                sol2.lon = Convert.ToDouble(s[13]);
                sol2.alt = Convert.ToDouble(s[14]);
                valid = true;
            }
            catch
            {
                // Any number that fails to parse clears valid, so the loader drops the line even
                // though some coordinates were already filled.
                valid = false;
            }


        }
        /// <summary>
        /// Fields are written in the same order the string constructor reads them, so a saved line
        /// can be read back by it.
        /// </summary>
        public override string output_string()
        {
            // A measure without a solution produces an empty line in the saved file.
            if (sol1 == null)
                return "";
            StringBuilder sb = new StringBuilder();
            sb.Append(mtype);
            sb.Append(",");
            sb.Append(ca.lat);
            sb.Append(",");
            sb.Append(ca.lon);
            sb.Append(",");
            sb.Append(ca.alt);
            sb.Append(",");
            sb.Append(radiusa);

            sb.Append(",");
            sb.Append(cb.lat);
            sb.Append(",");
            sb.Append(cb.lon);
            sb.Append(",");
            sb.Append(cb.alt);
            sb.Append(",");
            sb.Append(radiusb);

            sb.Append(",");
            sb.Append(sol1.lat);
            sb.Append(",");
            sb.Append(sol1.lon);
            sb.Append(",");
            sb.Append(sol1.alt);

            sb.Append(",");
            sb.Append(sol2.lat);
            sb.Append(",");
            sb.Append(sol2.lon);
            sb.Append(",");
            sb.Append(sol2.alt);

            return sb.ToString();
        }
        public override void clear()
        {
            // Only pending centers are dropped; ca and cb stay, so a later make_correction uses
            // the unmoved centers.
            ca_replacement = null;
            cb_replacement = null;
        }
        public override bool log_correction(EarthCoordinate currentcoord, EarthCoordinate newcoord)
        {
            bool found = false;
            // Both checks run, so if ca and cb coincide one moved point replaces both; logging the
            // same center again overwrites the earlier replacement.
            if (CloseEnough(currentcoord, ca))
            {
                ca_replacement = newcoord;
                found = true;
            }

            if (CloseEnough(currentcoord, cb))
            {
                cb_replacement = newcoord;
                found = true;
            }
            return found;
        }
        public override bool make_correction(ref EarthCoordinate ecoord)
        {
            constructs.construct cons = new constructs.construct();
            // Pending replacements win over the stored centers while the radii stay fixed, so the
            // new crossing points follow the moved centers.
            EarthCoordinate caa = (ca_replacement != null) ? ca_replacement : ca;
            EarthCoordinate cbb = (cb_replacement != null) ? cb_replacement : cb;
            List<EarthCoordinate> newpoints = cons.circle_circle_int(caa, radiusa, cbb, radiusb);
            // If the moved circles no longer cross, ecoord is left unchanged.
            if (newpoints.Count == 0)
                return false;
            // Matching uses the stored old solutions: index 0 of the new result replaces sol1 and
            // index 1 replaces sol2, and with one stored solution sol2 equals sol1, so this test
            // takes it first.
            if (CloseEnough(ecoord, sol1))
            {
                EarthCoordinate newpoint = newpoints[0];
                // The point is changed in place and flagged, which makes correct_dependent_node
                // skip it afterwards; sol1 and sol2 keep their old values.
                ecoord.Corrected = true;
                ecoord.lat = newpoint.lat;
                ecoord.lon = newpoint.lon;
                ecoord.alt = newpoint.alt;
                return true;
            }
            if (newpoints.Count > 1)
            {
                if (CloseEnough(ecoord, sol2))
                {
                    EarthCoordinate newpoint = newpoints[1];
                    ecoord.Corrected = true;
                    ecoord.lat = newpoint.lat;
                    ecoord.lon = newpoint.lon;
                    ecoord.alt = newpoint.alt;
                    return true;
                }
            }
            return false;
        }
        public override void consolidate()
        {
            // Commits pending centers so later corrections start from them, then empties the
            // pending slots.
            if (ca_replacement != null)
                ca = ca_replacement;
            if (cb_replacement != null)
                cb = cb_replacement;
            ca_replacement = null;
            cb_replacement = null;
        }
        public override bool has_measurement_node(EarthCoordinate ecoord)
        {
            // These null checks make a measure with no solutions report that it owns no node.
            if (sol1 != null && CloseEnough(ecoord, sol1))
                return true;
            if (sol2 != null && CloseEnough(ecoord, sol2))
                return true;
            return false;
        }

    }

    /// <summary>
    /// Sends each operation to every measure; log_correction has to run before
    /// correct_dependent_node for moved centers to be used, and consolidate then stores them.
    /// </summary>
    public class Measure_List : List<measure> 
    {
        public void reset()
        {
            foreach (measure m in this)
            {
                m.clear();
            }
        }
        public void log_correction(EarthCoordinate currentcoord, EarthCoordinate newcoord)
        {
            foreach (measure m in this)
            {
                // Return values are ignored; a measure that does not use the point keeps its
                // pending slots as they were.
                m.log_correction(currentcoord, newcoord);
            }
        }
        public void consolidate()
        {
            foreach (measure m in this)
            {
                m.consolidate();
            }
        }
        public bool load_measurements(string kmlfilename)
        {
            // The list is emptied first, so a missing or empty file leaves it empty.
            this.Clear();
            // The measure file has the KML file's path and name with global.measure_extension.
            string measurefilename = Path.ChangeExtension(kmlfilename, global.measure_extension);
            if (!File.Exists(measurefilename))
                return false;
            List<string> lines = global.ReadTextListFromFile_NoCRadded(measurefilename);
            if (lines.Count == 0)
                return false;
            foreach (string s in lines)
            {
                // Only lines with the bilat tag are parsed, and lines that fail to parse are
                // skipped.
                if (s.IndexOf("bilat") >= 0)
                {
                    bilateration b = new bilateration(s);
                    if (b.valid == true)
                    {
                        this.Add(b);
                    }
                }
            }
            return false;
        }
        public bool save_measurements(string kmlfilename)
        {
            // An empty list returns early, so an existing measure file is neither deleted nor
            // rewritten.
            if (this.Count == 0)
                return false;
            string measurefilename = Path.ChangeExtension(kmlfilename, global.measure_extension);
            // The old file is removed before writing, and each measure becomes one line in list
            // order.
            if (File.Exists(measurefilename))
            {
                File.Delete(measurefilename);
            }
            List<string> SaveStrings = new List<string>();
            string s;
            foreach (measure m in this)
            {
                s = m.output_string();
                SaveStrings.Add(s);
            }
            global.WriteTextListToFile(measurefilename, SaveStrings);
            return true;
        }

        public bool correct_dependent_node(ref EarthCoordinate ecoord)
        {
            // A point already flagged as Corrected is not moved again by this method.
            if (ecoord.Corrected == true)
                return false;
            // The first measure that owns the point and manages to correct it wins, and later
            // measures are not tried.
            foreach (measure m in this)
            {
                if (m.has_measurement_node(ecoord))
                {
                    EarthCoordinate oldcoord = new EarthCoordinate(ecoord);
                    if (m.make_correction(ref ecoord))
                    {                        
                        return true;
                    }
                }
            }
            return false;
        }
        public void log_changes_to_base_coordinates()
        {
            // Pending replacements from an earlier pass are dropped before the differences are
            // logged.
            reset();
            foreach (correction_difference cd in global.correction_differences)
            {
                // Each original and corrected pair is logged through global.measurelist rather
                // than this instance, so the reset above and this logging reach the same measures
                // only when this list is global.measurelist.
                global.measurelist.log_correction(cd.original, cd.corrected);
            }
        }

    }
 
}
