/*
 * Searches a cubic grid of rover positions around a start point and ranks them by an ambiguity
 * function, the mean cosine of carrier-minus-geometry phase residuals over all satellites and
 * epochs. The constructor does all the work in order. It writes base ambiguities from the start
 * vector into each satellite, scores the fixed points and logs the best one, then clears that list
 * and scores the grid. Scoring moves every satellite in every epoch list to the candidate
 * position, so those lists are shared state between calls. get_best_solution reads the top grid
 * point.
 */
using System;
using System.Collections.Generic;

namespace WelbeLor
{
    /// <summary>
    /// A vector shorter than three elements leaves Pos null and AF 0.
    /// </summary>
    public class scan_object
    {
        GISRecorder2.coord pos = null;
        double af = 0;

        public scan_object(double[] solution, double af)
        {
            if (solution.Length < 3)
                return;

            pos = new GISRecorder2.coord(solution[0], solution[1], solution[2]);
            this.af = af;
        }

        public GISRecorder2.coord Pos
        {
            get
            {
                return pos;
            }
        }

        public double AF
        {
            get
            {
                return this.af;
            }
        }
    }

    public class resolve_by_scan
    {
        double scanrange;
        List<scan_object> topscans = new List<scan_object>();
        mivazo_corrections dlg = null;
        int sat_hi_prn = 0;
        List<sat_list> satlists = null;
        double[] start_solution = null;
        List<double[]> fixedpts = null;
        double[] approx_point = null;
        /// <summary>
        /// The most ranked candidates kept after each sort.
        /// </summary>
        int topscan_limit = 1000;
        /// <summary>
        /// Default grid step. It is replaced when the dialog's search grid size parses.
        /// </summary>
        double zoneincrement = 0.01;

        public resolve_by_scan(mivazo_corrections dlg, sat_ob sat_hi, List<sat_list> satlists, double[] start_solution, List<double[]> fixedpts, double scanrange, double[] approx_point)
        {
            this.dlg = dlg;
            this.sat_hi_prn = sat_hi.Prn;
            this.satlists = satlists;
            this.start_solution = start_solution;
            this.fixedpts = fixedpts;
            this.scanrange = scanrange;
            this.approx_point = approx_point;
            
            initialise_variables();

            scan_fixed_points();
            // scan_zone clears topscans first, so the fixed-point ranking only reaches the
            // diagnostic log.
            scan_zone();
        }

        public void scan_fixed_points()
        {
            topscans.Clear();
            foreach (double[] pt in fixedpts)
            {
                double[] solution = new double[3] { pt[0], pt[1], pt[2] };
                
                double af = ambiguity_function(solution);
                scan_object scanobj = new scan_object(solution, af);
                topscans.Add(scanobj);
            }
            sort_into_descending_ambiguity_function_values();

            if (topscans.Count > 0)
            {
                string description = "Best AF value for any fixed point: " + topscans[0].Pos.CSVoutput + " AF: " + topscans[0].AF.ToString("F3");

                GISRecorder2.global.diagnostic(description);
            }
        }



        public void initialise_variables()
        {
            int sat_id = 3;
            try
            {
                foreach (sat_list satlist in satlists)
                {
                    // Ambiguities are read from start_solution index 3 onward in satellite order,
                    // skipping the base satellite, and the index restarts for each epoch list. If
                    // the vector runs out, the exception ends the loop and shows the message.
                    sat_id = 3;
                    sat_ob base_sat = satlist.get_satellite_at_prn(sat_hi_prn);
                    foreach (sat_ob sat in satlist.Sats)
                    {
                        int prn = sat.Prn;
                        if (prn != base_sat.Prn)
                        {
                            sat.Ambiguity_Base = start_solution[sat_id++];
                        }
                        sat.Radial_Drift = 0.0;
                    }
                }


            }
            catch (Exception ee)
            {
                System.Windows.Forms.MessageBox.Show("An exception occured when extracting the base ambiguity values:- " + ee.Message);
            }

        }

        public double ambiguity_component(int time_int, int sat_prn, double[] solution)
        {
            sat_list satlist = satlists[time_int];
            sat_ob sat = satlist.get_satellite_at_prn(sat_prn);

            double GR_rov = sat.Geometric_Range_To_Rover;
            double GR_ref = sat.Geometric_Range_To_Reference;
            double CR_rov = sat.Carrier_Range_To_Rover;
            double CR_ref = sat.Carrier_Range_To_Reference;
            
            // The single-difference residual between rover and reference is expressed in cycles,
            // so the cosine is 1 when the residual is a whole number of wavelengths. A residual of
            // half a wavelength gives angle π and cosine -1.
            double angle = 2 * Math.PI * (CR_rov - CR_ref - (GR_rov - GR_ref)) / global_cor.L1_wavelength(sat.Prn);
            double ambiguity_component = Math.Cos(angle);

            return ambiguity_component;
        }


        /// <summary>
        /// Returns -1 as soon as any satellite in any epoch scores at or below ambiguity_accept.
        /// Otherwise it returns the per-epoch totals summed and divided by the number of
        /// components. For example, two epochs of three satellites each at 0.9 give (2.7 + 2.7) / 6
        /// = 0.9.
        /// </summary>
        public double ambiguity_function(double[] solution)
        {
            double af = 0;
            int count = 0;

            update_satlists(solution);

            foreach (sat_list satlist in satlists)
            {
                // IndexOf gives the epoch position so that ambiguity_component can fetch the same
                // list again by index.
                int time_int = satlists.IndexOf(satlist);
                
                
                double total = 0;
                foreach (sat_ob sat in satlist.Sats)
                {

                    double amb_comp = ambiguity_component(time_int, sat.Prn, solution);

                    if (amb_comp > global_cor.ambiguity_accept)
                    {
                        total += amb_comp;
                        ++count;
                    }
                    else
                        return -1;
                }
                af += Math.Abs(total);
            }

            if (count == 0)
                return 0;

            af /= count;

            return af;
        }

        public void update_satlists(double[] solution)
        {
            // One array instance is assigned to every satellite's Xrov across all epochs.
            double[] approx_pt = new double[3] { solution[0], solution[1], solution[2] };

            foreach (sat_list satlist in satlists)
            {
                foreach (sat_ob sat in satlist.Sats)
                {
                    sat.Xrov = approx_pt;
                    sat.Geometric_Range_To_Rover = global_cor.distance_between(approx_pt, sat.Xsat);
                }
            }
        }

        
        public List<scan_object> sort_into_descending_ambiguity_function_values()
        {
            System.Collections.ArrayList Temp = new System.Collections.ArrayList();
            scan_object so;
            foreach (scan_object rep in topscans)
            {
                so = rep;
                Temp.Add(so);
            }

            System.Collections.IComparer Comp = new DecreasingAmbiguityFunctionClass();
            Temp.Sort(Comp);

            List<scan_object> sorted_list = new List<scan_object>();

            // Keeps the best topscan_limit entries and replaces topscans with the trimmed list.
            // For example, 1500 accepted points are cut to 1000.
            int count = Temp.Count > topscan_limit ? topscan_limit : Temp.Count;
            for (int i = 0; i < count; i++)
            {
                so = (scan_object)Temp[i];
                sorted_list.Add(so);
            }

            topscans.Clear();
            topscans = sorted_list;

            return sorted_list;
        }


        public bool scan_zone()
        {
            int accepted = 0;

            string searchgridsz = dlg.searchgridsize;
            double zincr = 0.0;
            
            topscans.Clear();
            // The parsed size is divided by ambiguity_increments. If parsing fails, the previous
            // zoneincrement stays.
            if (GISRecorder2.global.getdouble(searchgridsz, ref zincr))
                zoneincrement = zincr / (double)global_cor.ambiguity_increments;

            // Grid half-width in steps. For example, scanrange 1 with increment 0.25 gives range 4
            // and 9^3 = 729 points.
            int range = (int)(scanrange / zoneincrement);
            int total = (2 * range + 1) * (2 * range + 1) * (2 * range + 1);

            for (int i = -range; i <= range; i++)
            {
                double x = i * zoneincrement + start_solution[0];

                for (int j = -range; j <= range; j++)
                {
                    double y = j * zoneincrement + start_solution[1];
            
                    for (int k = -range; k <= range; k++)
                    {
                        double z = k * zoneincrement + start_solution[2];

                        double[] solution = new double[3] { x, y, z };
                        double af = ambiguity_function(solution);

                        // Only points scoring at least ambiguity_accept are kept. Each rejected
                        // point lowers total, so the reported total counts grid points not yet
                        // rejected.
                        if (af >= global_cor.ambiguity_accept)
                        {
                            ++accepted;
                            scan_object so = new scan_object(solution, af);
                            topscans.Add(so);
                        }
                        else
                            total--;
                    }
                }
                // Sorting once per x slice holds topscans to at most topscan_limit plus one slice
                // of accepted points, and the progress report shows the best AF found so far.
                sort_into_descending_ambiguity_function_values();

                if(topscans.Count>0)
                    dlg.update_progress(global_cor.kmltotal, global_cor.kmlcount, total, accepted, topscans[0].AF);

                System.Windows.Forms.Application.DoEvents();
            }

            global_cor.kmlcount++;

            return true;
        }


        public double[] get_best_solution()
        {
            if (topscans.Count == 0)
            {
                return null;
            }
            else
            {
                scan_object so = topscans[0];
                // Returns x, y, z and the AF in a four-element array, or null above when no grid
                // point passed the threshold.
                double[] solut = new double[4] { so.Pos.x, so.Pos.y, so.Pos.z, so.AF };
                return solut;
            }
        }


    }
}
