/*
 * Loads a correction file into cor_group and uses it to move recorded positions onto better ones.
 * correct_current_dataset walks a coordinate list. Each point within tolerance of an original
 * position in cor_group is overwritten with the matching corrected position, and the change can be
 * logged in global.correction_differences and added to the epoch tallies.
 * correct_current_measurement_dataset does the same walk but hands the matching to
 * global.measurelist. ReplaceEcoordinMeasurementFile rewrites Measurements.dat through a temporary
 * file, moving circle centres that match a correction and recomputing the stored end points from
 * the circle intersections.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace GISRecorder2
{
    public class corrections_integrate
    {
        /// <summary>
        /// Null until Load_cor_file succeeds, and correct needs it loaded.
        /// </summary>
        public ob_group cor_group = null;
        /// <summary>
        /// When set, correct writes its matching trail through global.diagnostic.
        /// </summary>
        bool debug_corinput = false;
        string corfile = "";
        int corrected_epochs = 0;
        int total_epochs = 0;
        /// <summary>
        /// Counts every successful match made by correct, whether or not changes are recorded.
        /// </summary>
        int count_cor = 0;

        public corrections_integrate()
        {

        }

        public bool Load_cor_file()
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "COR Files|*.cor|All Files (*.*)|*.*";
            openFileDialog1.FilterIndex = 0;

            if (openFileDialog1.ShowDialog() != DialogResult.OK) return false;

            string extension = System.IO.Path.GetExtension(openFileDialog1.FileName);
            // A name without an extension gets .cor appended before the file is read.
            if (extension.Length == 0)
            {
                extension = ".cor";
                openFileDialog1.FileName += extension;
            }

            cor_group = new ob_group();
            corfile = openFileDialog1.FileName;
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            Cursor.Show();
            // On a failed read, the loaded group and file name are dropped so that no half-read
            // corrections are used.
            if (!cor_group.read_group(openFileDialog1.FileName))
            {
                corfile = "";
                cor_group = null;
                return false;
            }
            Cursor.Current = System.Windows.Forms.Cursors.Default;
            Cursor.Show();
            return true;
        }

        public void correct_current_dataset(List<EarthCoordinate> coords, bool record_changes)
        {
            int epoch_count = 0;
            int corrected=0;
            EarthCoordinate oldpos=null;


            for (int epochbase = 0; epochbase < coords.Count; epochbase++)
            {
                // epoch refers to the list element itself, so the correction writes straight into
                // coords.
                EarthCoordinate epoch = coords[epochbase];
                if (record_changes)
                {
                    // A copy is taken before correcting, so the recorded difference keeps the old
                    // position.
                    oldpos = new EarthCoordinate(epoch);
                }
                epoch_count++;
                if (correct(ref epoch))
                {
                    corrected++;
                    if (record_changes)
                    {
                        EarthCoordinate newpos=new EarthCoordinate(epoch);
                        correction_difference cd = new correction_difference(oldpos, newpos);
                        global.correction_differences.Add(cd);
                    }
                }
            }
            if (record_changes)
            {
                // The totals only grow when changes are recorded; e.g. 10 points with 3 matched
                // add 10 and 3.
                total_epochs += epoch_count;
                corrected_epochs += corrected;
            }
        }

        public void correct_current_measurement_dataset(List<EarthCoordinate> coords, bool record_changes)
        {
            int epoch_count = 0;
            EarthCoordinate oldpos = null;


            for (int epochbase = 0; epochbase < coords.Count; epochbase++)
            {
                EarthCoordinate epoch = coords[epochbase];
                if (record_changes)
                {
                    oldpos = new EarthCoordinate(epoch);
                }

                epoch_count++;
                // Matching is handed to the measurement list. This method only counts corrected
                // epochs, and only when recording, so total_epochs is left unchanged.
                if (global.measurelist.correct_dependent_node(ref epoch))
                {
                    if (record_changes)
                    {
                        corrected_epochs++;
                        EarthCoordinate newpos = new EarthCoordinate(epoch);
                        correction_difference cd = new correction_difference(oldpos, newpos);
                        global.correction_differences.Add(cd);
                    }
                }
            }
        }


        /// <summary>
        /// A linear search that stops at the first stored original within tolerance, not at the
        /// nearest one; Corrected stays false when nothing matches.
        /// </summary>
        bool correct(ref EarthCoordinate ecoord)
        {
            // Compared with distVincenty's result, which the debug output labels as metres.
            double maximum_apart_tolerated = 0.001;

            //what ever happens set corrected to false
            //if there is a match then reset it to true
            ecoord.Corrected = false;

            if (debug_corinput)
            {
                global.diagnostic("Search datalist for a match to" + ecoord.CSVoutputDMS);
            }

            //epochs are general positions, e.g. lat,lon,alt
            //corrections are the reason for having the positions re-determined
            //for each set of paired coordinates in the database
            // * i.e. distance between two DMS coordinates less than some value (global.distVincenty)
            // go through the corrected database, this is because the coordinates to be corrected were
            // measured by a poor device and need to be matched to that which has a higher accuracy.
            double bearing, distbetween;
            double distbetweennodes;
            
            foreach (gpscorrected_position cgp in cor_group)
            {
                if (cgp != null)
                {
                    bearing = 0;
                    distbetween = 0;
                    distbetweennodes = global_gps.distVincenty(cgp.ec_original, ecoord, false, ref bearing, ref distbetween);

                    if (distbetweennodes < maximum_apart_tolerated)
                    {
                        // An entry whose corrected latitude or longitude is NaN is skipped, and
                        // the search continues.
                        if (!double.IsNaN(cgp.ec_corrected.lat) && !double.IsNaN(cgp.ec_corrected.lon))
                        {

                            if (debug_corinput)
                            {
                                global.diagnostic("Near match (original,match value, corrected value,apart(m)): " + cgp.ec_original.CSVoutputDMS + "," + ecoord.CSVoutputDMS + "," + cgp.ec_corrected.CSVoutputDMS + "," + distbetweennodes.ToString("F3", global.format));
                            }

                            ecoord.Corrected = true;
                            // All three components are replaced, altitude included.
                            ecoord.lat = cgp.ec_corrected.lat;
                            ecoord.lon = cgp.ec_corrected.lon;
                            ecoord.alt = cgp.ec_corrected.alt;
                            count_cor++;

                            return true;
                        }
                        else
                        {
                            if (debug_corinput)
                            {
                                global.diagnostic("Near match (original,match value, corrected value,apart(m)): " + cgp.ec_original.CSVoutputDMS + "," + ecoord.CSVoutputDMS + ",UNDEFINED CORRECTION," + distbetweennodes.ToString("F3", global.format));
                            }

                        }
                    }
                    else
                    {
                        //no match yet, keep searching for nodes that are even closer, they will probably be the same place on the diagram
                        //just a different moment of time for that location
                    }
                }
                else
                {
                    if (debug_corinput)
                    {
                        if (cgp.ec_original == null) global.diagnostic("<Invalid Epoch - given position is null");
                        else
                        {
                            global.diagnostic(cgp.ec_corrected.CSVoutputDMS + "  correction for this position is INVALID!");
                        }
                    }
                }
            }

            if (debug_corinput)
            {
                global.diagnostic("No match in database to: " + ecoord.CSVoutputDMS);
            }
            return false;
        }

        public int Corrected_epochs
        {
            get
            {
                return corrected_epochs;
            }

        }


        public int Total_epochs
        {
            get
            {
                return total_epochs;
            }


        }

        /// <summary>
        /// True when both coordinates differ by less than 0.000001; e.g. 51.0000005 against
        /// 51.000001 passes.
        /// </summary>
        public bool CloseEnough(double x1, double y1, double x2, double y2)
        {
            if (Math.Abs(x2 - x1) < 0.000001 && Math.Abs(y2 - y1) < 0.000001) return true;
            return false;
        }
        /// <summary>
        /// Rewrites Measurements.dat line by line into TempMeasurements.dat, then replaces the
        /// original with it. Lines outside CircleCircle blocks are copied unchanged. Inside a
        /// block, the centre lines s1 and s3 are replaced with cd.corrected when they are
        /// CloseEnough to cd.original, and spacing and distance serve as the two radii. When both
        /// s2 and s4 hold positions, the end lines are recomputed from the intersection of the
        /// circles.
        /// </summary>
        public void ReplaceEcoordinMeasurementFile(correction_difference cd)
        {
            string origmfile = global.AppDir() + "\\Measurements.dat";
            string tempfile = global.AppDir() + "\\TempMeasurements.dat";
            if (File.Exists(tempfile)) File.Delete(tempfile);
            if (File.Exists(origmfile))
            {

                StreamReader rdr = new StreamReader(origmfile);
                StreamWriter wrt = new StreamWriter(tempfile);


                string cr = "";
                while ((cr = rdr.ReadLine()) != null)
                {
                    wrt.WriteLine(cr);

                    // The marker line has already been copied above, and the block's fixed lines
                    // are read in order from here.
                    if (cr == "CircleCircle")
                    {
                        string s1 = rdr.ReadLine();
                        string s2 = rdr.ReadLine();
                        string[] sd = s1.Split(',');
                        if (sd.Length == 3)
                        {
                            EarthCoordinate ec = new EarthCoordinate();
                            ec.lat = Convert.ToDouble(sd[0]); ec.lon = Convert.ToDouble(sd[1]); ec.alt = Convert.ToDouble(sd[2]);
                            if (CloseEnough(cd.original.lat, cd.original.lon, ec.lat, ec.lon))
                            {
                                s1=cd.corrected.lat.ToString()+","+cd.corrected.lon.ToString()+","+cd.corrected.alt.ToString();
                            }
                        }
                        wrt.WriteLine(s1);
                        wrt.WriteLine(s2);

                        double spacing = Convert.ToDouble(rdr.ReadLine());
                        // Values are written back from their parsed form, so the text may be
                        // reformatted, e.g. 5.50 becomes 5.5.
                        wrt.WriteLine(spacing.ToString());
                        string s3 = rdr.ReadLine();
                        string s4 = rdr.ReadLine();
                        string[] sd1 = s3.Split(',');
                        if (sd1.Length == 3)
                        {
                            EarthCoordinate ec = new EarthCoordinate();
                            ec.lat = Convert.ToDouble(sd1[0]); ec.lon = Convert.ToDouble(sd1[1]); ec.alt = Convert.ToDouble(sd1[2]);
                            if (CloseEnough(cd.original.lat, cd.original.lon, ec.lat, ec.lon))
                            {
                                s3 = cd.corrected.lat.ToString()+","+cd.corrected.lon.ToString()+","+cd.corrected.alt.ToString();
                            }
                        }
                        wrt.WriteLine(s3);
                        wrt.WriteLine(s4);


                        //this bit now corrects for a change of end points of the line if the center position (spacing) is changed

                        double distance = Convert.ToDouble(rdr.ReadLine());
                        wrt.WriteLine(distance.ToString());

                        int nbr_of_sides_per_boundry_clipping = Convert.ToInt16(rdr.ReadLine());
                        wrt.WriteLine(nbr_of_sides_per_boundry_clipping.ToString());



                        // -1,-1,-1 marks a block without end positions, and such blocks keep their
                        // remaining line pairs as they are.
                        if (s2 != "-1,-1,-1" && s4 != "-1,-1,-1")
                        {
                            EarthCoordinate pos1, pos2;
                            pos1 = new EarthCoordinate(s2);
                            pos2 = new EarthCoordinate(s4);

                            //if this node has ends 
                            string s5 = rdr.ReadLine();
                            string s6 = rdr.ReadLine();

                            string s7 = "";
                            string s8 = "";

                            // With more than one side, a second pair of end lines follows and is
                            // read as s7 and s8, then written back after s5 and s6.
                            if (nbr_of_sides_per_boundry_clipping > 1)
                            {
                                s7 = rdr.ReadLine();
                                s8 = rdr.ReadLine();
                            }

                            EarthCoordinate offsetcircleposition = new EarthCoordinate();//interpose new node between p0 and p1 running through circles

                            double extenddist = 0.00000001;


                            coord s0 = new coord(0, 0, 0);
                            // pos2 is expressed relative to pos1 in the cartesian frame, which
                            // makes pos1 the origin s0.
                            coord s1pos = global.convert_to_cartesian(pos1, pos2);
                            List<EarthCoordinate> Elist = new List<EarthCoordinate>();


                            coord s1m = new coord(s0);
                            List<coord> CE_exterior = new List<coord>();
                            bool find_intersections = true;

                            double d1 = distance;
                            double d0 = spacing;

                            // Intersections are skipped when the centres share almost the same x
                            // or almost the same y, not only when they coincide.
                            if (Math.Abs(s0.x - s1pos.x) < extenddist || Math.Abs(s0.y - s1pos.y) < extenddist)
                            {
                                find_intersections = false;
                            }



                            rotaterec rot = new rotaterec();
                            if (find_intersections)
                            {
                                rot = global.SetRotate(s0.x, s0.y, s1pos.x, s1pos.y);
                                // The circles meet only when the centre distance is at most d0+d1
                                // and at least |d0-d1|; the second bound is checked below.
                                if (rot.hypt <= d0 + d1)
                                {
                                    if (rot.hypt > extenddist)
                                    {
                                        if (d1 + rot.hypt >= d0 && d0 + rot.hypt >= d1)
                                        {
                                            // The whole sum is divided by 2*hypt to give the
                                            // distance along the line from the first centre.
                                            double x = (d0 * d0 - d1 * d1 + rot.hypt * rot.hypt) / (2.0 * rot.hypt);
                                            // Worked example: hypt 10, d0 6 and d1 8 give x =
                                            // (36-64+100)/20 = 3.6 and y = sqrt(36-12.96) = 4.8.
                                            double y = (d0 * d0) - (x * x);
                                            // A slightly negative value from rounding is treated
                                            // as touching circles, with y = 0.
                                            if (y >= 0) y = Math.Sqrt(y); else y = 0;
                                            coord p = new coord();

                                            // Rotates the point from the frame along the centre
                                            // line back into the cartesian frame.
                                            global.RotateFromHor(x, y, rot, out p.x, out p.y);
                                            // p is in metres east and north of pos1, as convert_to_cartesian gave s1pos
                                            offsetcircleposition = global_gps.destVincenty(pos1, global.ConvertToBearing(global.FindDegAngle(s0.x, s0.y, p.x, p.y)), global.distancexy(s0, p), false);

                                            // The first intersection replaces s6.
                                            s6 = offsetcircleposition.lat + "," + offsetcircleposition.lon + "," + offsetcircleposition.alt;
                                            offsetcircleposition = new EarthCoordinate();


                                            // The mirrored intersection, on the other side of the
                                            // centre line, replaces s8 unless the circles only
                                            // touch; s8 is written only when more than one side
                                            // was read.
                                            if (Math.Abs(y) > extenddist)
                                            {
                                                p = new coord();
                                                global.RotateFromHor(x, -y, rot, out p.x, out p.y);
                                                offsetcircleposition = global_gps.destVincenty(pos1, global.ConvertToBearing(global.FindDegAngle(s0.x, s0.y, p.x, p.y)), global.distancexy(s0, p), false);

                                                s8 = offsetcircleposition.lat + "," + offsetcircleposition.lon + "," + offsetcircleposition.alt;
                                            }
                                        }
                                    }
                                }
                            }

                            // s5 is written back unchanged.
                            wrt.WriteLine(s5);
                            wrt.WriteLine(s6);

                            if (nbr_of_sides_per_boundry_clipping > 1)
                            {
                                wrt.WriteLine(s7);
                                wrt.WriteLine(s8);
                            }

                        }
                        else
                        {
                            string storecirclecpos;
                            // Copies the rest of the block two lines at a time until the
                            // terminator line.
                            while ((storecirclecpos = rdr.ReadLine()) != "End Circle Circle")
                            {
                                wrt.WriteLine(storecirclecpos);

                                string next = rdr.ReadLine();
                                wrt.WriteLine(next);
                            }
                        }
                        // The terminator line is written here for both branches.
                        wrt.WriteLine("End Circle Circle");
                    }
                }
                rdr.Close(); wrt.Close();


                // The original file is replaced only after both streams have been closed.
                File.Delete(origmfile);
                File.Copy(tempfile, origmfile);
                File.Delete(tempfile);
            }
        }
    }
}
