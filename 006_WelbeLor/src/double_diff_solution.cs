using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Compression;
using Microsoft.Win32;
using System.Windows.Forms;
using Ionic.Zip;
using GISRecorder2;

namespace WelbeLor

{
    public class double_diff_solution : solbase
    {
        /// <summary>
        /// Set by initialise_optimization to 2π / L1_wavelength, so Fitness turns a range residual
        /// into a phase angle: a residual of exactly one wavelength becomes 2π and scores the same
        /// as zero.
        /// </summary>
        double amplitude;
        /// <summary>
        /// Hides the base Valid; a solution is attempted only when computation_possible holds,
        /// which in turn depends on get_sat_number and get_valid_epochs having run.
        /// </summary>
        new public bool Valid
        {
            get
            {
                if (computation_possible == false) return false;
                return true;
            }
        }

        /// <summary>
        /// computation_possible demands at least this many enabled satellites, so with exactly four
        /// satellites calculate_solution returns null and final_solution stays null.
        /// </summary>
        public int minimum_number_of_valid_sats = 5;
        public int minimum_number_of_valid_epochs = 1;

        /// <summary>
        /// Position-and-ambiguity vector from the constructor's run of calculate_solution, or null
        /// when fewer than four satellites remain or no solution was produced.
        /// </summary>
        public double[] final_solution = null;
        /// <summary>
        /// Replaced by every construct_* call, so it always describes the most recent design built;
        /// the carrier-only builder overwrites the combined one.
        /// </summary>
        public design_matrix A_design = null;
        /// <summary>
        /// Full epoch lists for each receiver; get_valid_epochs scans rov_epochs from start_index
        /// and looks up reference epochs with the same time.
        /// </summary>
        public List<timeepoch> ref_epochs = null;
        public List<timeepoch> rov_epochs = null;
        /// <summary>
        /// The two valid lists are filled pairwise, so index n in one and index n in the other
        /// always belong to the same observation time.
        /// </summary>
        public List<timeepoch> ref_valid_epochs = null;
        public List<timeepoch> rov_valid_epochs = null;
        /// <summary>
        /// One sat_list per valid epoch pair, in the same order as ref_valid_epochs; index 0 is the
        /// list used to pick the reference satellite and the Use flags.
        /// </summary>
        public List<sat_list> satlists = new List<sat_list>();
        public int number_of_valid_sats = 0;
        public int number_of_valid_glonass = 0;

        /// <summary>
        /// First rover epoch index that get_valid_epochs examines; it must be a valid index into
        /// rov_epochs before restart_procedure runs.
        /// </summary>
        public int start_index = -1;
        /// <summary>
        /// Number of matched epoch pairs get_valid_epochs tries to collect.
        /// </summary>
        public int span = 3;
        /// <summary>
        /// PRN of the reference satellite against which every double difference is formed; set by
        /// get_highest_prn, and -1 when no list exists.
        /// </summary>
        public int sat_hi_prn = 0;

        public double[] ionref = new double[8];
        public double[] ionrov = new double[8];
        public double[] Xlla = new double[4];
        /// <summary>
        /// Per-PRN inclusion mask indexed by PRN-1; restart_procedure resets it to all true and
        /// then clears entries, and get_current_sat_data clears further entries when data for a PRN
        /// cannot be computed.
        /// </summary>
        public bool[] SV = new bool[global_cor.satdim];
        public bool[] SV_glo = new bool[global_cor.satdim];
        public double[,] eph = new double[global_cor.satdim, (8 * (1 + 1))];
        public double[,] clk = new double[global_cor.satdim, 4 + 1];
        /// <summary>
        /// Known points in ECEF, filled in the constructor when used_fixed is true; the report_*
        /// methods measure distances to the nearest of them.
        /// </summary>
        public List<double[]> fixed_pts = new List<double[]>();

        /// <summary>
        /// Search-cube state for the genetic algorithm, set by initialise_optimization; the cube
        /// has edge ga_box_edge and is centred on the starting coordinate.
        /// </summary>
        double[] ga_box_centre = null;
        double[] ga_box_origin = null;
        double ga_box_edge = 4.0;
        double[] ga_box_scale = null;
        sat_list ga_slist = null;

        /// <summary>
        /// Genetic-algorithm settings passed to GA in calculate_ga_solution; ga_fitnessaccept is
        /// overwritten by get_acceptable_fitness before each search, and ga_retries bounds the
        /// number of restarts.
        /// </summary>
        double ga_crossover = 0.8;
        double ga_mutation = 0.01;
        double ga_fitnessaccept = 0.99;
        int ga_pop_size = 100;
        int ga_generations = 2000;
        int ga_genome_size = 3;
        private int ga_retries = 32;
        /// <summary>
        /// Choose which observation types construct_ambiguity_design_matrix and
        /// construct_ambiguity_design_rhs emit rows for; with the defaults only carrier rows are
        /// built.
        /// </summary>
        public bool use_pseudoranges = false;
        public bool use_carrierranges = true;
        /// <summary>
        /// When true the constructor loads fixed points from dlg.fixedfilename.
        /// </summary>
        public bool used_fixed = true;
        private int ambiguity_range = 100;
        private double ambiguity_drange = 2.0;
        /// <summary>
        /// Sentinel -999 until a least-squares iteration completes; afterwards the standard
        /// deviation of the last post-fit residuals.
        /// </summary>
        public double least_squares_error = -999.0;

        /// <summary>
        /// Stores the inputs, loads known points, selects epochs and satellites, and runs
        /// calculate_solution once when at least four satellites are enabled.
        /// </summary>
        public double_diff_solution( mivazo_corrections dlg, ref gpshome_position hp, SVN svn,
            List<timeepoch> ref_epochs, List<timeepoch> rov_epochs,
            int span, int start_index, hatch_list hatchlist)
        {
            this.dlg = dlg;
            this.hatchlist = hatchlist;
            this.hp = hp;
            this.svn = svn;
            this.ref_epochs = ref_epochs;
            this.rov_epochs = rov_epochs;
            this.start_index = start_index;
            this.span = span;
            // Each fixed point arrives as an EarthCoordinate and is converted to ECEF with LLA2XYZ
            // so it can be compared directly with solution vectors.
            if (used_fixed)
            {
                List<EarthCoordinate> ecfixed = new List<EarthCoordinate>();
                ecfixed = global_cor.fixed_points(dlg.fixedfilename);
                foreach (var f in ecfixed)
                {
                    double[] Xcart = LLA2XYZ(f);
                    fixed_pts.Add(Xcart);
                }
            }
            // Must precede get_sat_number, which only counts the SV entries that restart_procedure
            // left enabled.
            restart_procedure();
            int nsats = get_sat_number();

            // With fewer than four enabled satellites no solution is attempted and final_solution
            // stays null.
            if (nsats < 4) return;
            //code solution if exactly 4 satellites
            if (nsats == 4)
            {
                // Every branch stores the solution vector of calculate_solution, or null when it
                // returns null; with four satellites that is null because Valid requires
                // minimum_number_of_valid_sats (5).
                var solution = calculate_solution();
                final_solution = solution == null ? null : solution.solution;
            }
            else
                if (nsats >= 5)
                {
                    // With five or more satellites the solution is computed and stored in
                    // final_solution.
                    var solution = calculate_solution();
                    final_solution = solution == null ? null : solution.solution;
                }
                else
                {
                    var solution = calculate_solution();
                    final_solution = solution == null ? null : solution.solution;
                }
        }
        public double_diff_solution()
        {
        }
        /// <summary>
        /// The order matters: get_valid_epochs must build the valid epoch lists before
        /// eliminate_sats_by_epoch walks them, and initialize_sats must re-enable every PRN before
        /// the two elimination passes clear entries again.
        /// </summary>
        public void restart_procedure()
        {
            find_IO_data();
            initialize_sats();
            get_valid_epochs();
            eliminate_sats_by_ephemeris();
            eliminate_sats_by_epoch();
        }
        /// <summary>
        /// Copies the candidates into an ArrayList, sorts them with IncreasingBestSolutionClass and
        /// copies them back, so the first element is the candidate the comparer ranks lowest; an
        /// empty input gives an empty list.
        /// </summary>
        public List<best_solution_class> sort_into_ascending_deviation(List<best_solution_class> raw_list)
        {
            List<best_solution_class> list = new List<best_solution_class>();
            if (raw_list.Count == 0) return list;
            ArrayList arraylist = new ArrayList();
            best_solution_class e;
            foreach (var q in raw_list)
            {
                e = q as best_solution_class;
                arraylist.Add(e);
            }
            IComparer cmp = new IncreasingBestSolutionClass();
            arraylist.Sort(cmp);
            foreach (var o in arraylist)
            {
                e = o as best_solution_class;
                list.Add(e);
            }
            return list;
        }
        /// <summary>
        /// Resets the satellite mask via restart_procedure and returns the enabled PRNs as 1-based
        /// numbers, in ascending order.
        /// </summary>
        public List<int> initial_sat_prn_list()
        {
            restart_procedure();
            List<int> list = new List<int>();
            for (int prn = 0; prn < global_cor.satdim; prn++)
                if (SV[prn]) list.Add(prn + 1);
            return list;
        }
        /// <summary>
        /// Computes one solution with every satellite and one with each satellite left out, then
        /// returns the best-ranked of them, or null if none succeeded.
        /// </summary>
        public best_solution_class exclude_1_satellite()
        {
            List<best_solution_class> result = new List<best_solution_class>();
            restart_procedure();
            List<int> Sv = initial_sat_prn_list();
            var solution = calculate_solution();
            if (solution != null) result.Add(solution);
            int i, j;
            // Example: enabled PRNs {3, 7, 12} give four solutions: all satellites, then without
            // 3, without 7 and without 12.
            for (i = 0; i < Sv.Count; i++)
            {
                j = Sv[i];
                // The reset is needed each pass because it re-enables the PRN dropped in the
                // previous pass and any PRNs that calculate_solution disabled.
                restart_procedure();
                SV[j - 1] = false;
                solution = calculate_solution();
                if (solution != null) result.Add(solution);
            }
            List<best_solution_class> list = sort_into_ascending_deviation(result);
            if (list.Count == 0) return null;
            return list[0];
        }
        /// <summary>
        /// Root of the sum of squares divided by (length − 1). Example: {3, 4, 0} gives 25 / 2 =
        /// 12.5 and a result of about 3.536.
        /// </summary>
        public double error_estimate(double[] solution)
        {
            double d = 0f;
            int i;
            for (i = 0; i < solution.Length; i++)
            {
                d += solution[i] * solution[i];
            }
            d /= solution.Length - 1;
            // A non-positive or NaN quotient gives 0 rather than a square root.
            d = d > 0 ? Math.Sqrt(d) : 0;
            return (d);
        }
        public void find_IO_data()
        {
            // Both arrays are replaced by get_ionosphere_array, one per receiver.
            ionref = get_ionosphere_array(ref_epochs);
            ionrov = get_ionosphere_array(rov_epochs);
        }
        public void initialize_sats()
        {
            int i;
            for (i = 0; i < global_cor.satdim; i++)
                SV[i] = true;
        }
        /// <summary>
        /// Disables any PRN that has neither a GPS nor a GLONASS ephemeris.
        /// </summary>
        public void eliminate_sats_by_ephemeris()
        {
            int i, prn;
            for (i = 0; i < global_cor.satdim; i++)
            {
                prn = i + 1;
                gpsephemeris gpse = find_ephemeris_at_prn(prn);
                gloephemeris glose = find_glonass_ephemeris_at_prn(prn);
                if (gpse == null && glose == null)
                {
                    SV[i] = false;
                    continue;
                }
            }
        }
        /// <summary>
        /// A PRN stays enabled only if it appears in every valid epoch of both receivers; if the
        /// valid lists are empty nothing is disabled here.
        /// </summary>
        public void eliminate_sats_by_epoch()
        {
            int k, prn;
            for (k = 0; k < global_cor.satdim; k++)
            {
                prn = k + 1;
                timeepoch te;
                foreach (var t in rov_valid_epochs)
                {
                    te = t as timeepoch;
                    if (!te.has_prn(prn)) SV[k] = false;
                }
                foreach (var t in ref_valid_epochs)
                {
                    te = t as timeepoch;
                    if (!te.has_prn(prn)) SV[k] = false;
                }
            }
        }
        /// <summary>
        /// Walks rov_epochs from start_index, keeps a rover epoch only when a reference epoch with
        /// the same time exists and both are flagged calculation_epoch, and stops after span pairs
        /// or at the end of the list. Example: with span 3 and start_index 10, if epoch 12 has no
        /// matching reference epoch, the pairs come from 10, 11 and 13.
        /// </summary>
        public bool get_valid_epochs()
        {
            int count = 0;
            int k = start_index;
            ref_valid_epochs = new List<timeepoch>();
            rov_valid_epochs = new List<timeepoch>();
            while (count < span && k < rov_epochs.Count)
            {
                timeepoch rov = rov_epochs[k];
                int idx = rov.find_epoch_with_same_time(ref_epochs);
                if (idx >= 0)
                {
                    timeepoch ref_te = ref_epochs[idx];
                    if (ref_te.calculation_epoch && rov.calculation_epoch)
                    {
                        ref_valid_epochs.Add(ref_te);
                        rov_valid_epochs.Add(rov);
                        count++;
                    }
                }
                k++;
            }
            // Returns true only when span pairs were found; restart_procedure ignores this, and
            // computation_possible checks only for at least minimum_number_of_valid_epochs.
            if (count < span) return false;
            return true;
        }
        /// <summary>
        /// Counts enabled PRNs and, among them, those global_cor.glonass_prn reports as GLONASS;
        /// both counts are stored in fields.
        /// </summary>
        public int get_sat_number()
        {
            int j;
            number_of_valid_sats = 0;
            number_of_valid_glonass = 0;
            for (j = 0; j < global_cor.satdim; j++)
            {
                if (SV[j])
                {
                    number_of_valid_sats++;
                    if (global_cor.glonass_prn(j + 1)) number_of_valid_glonass++;
                    continue;
                }
            }
            return number_of_valid_sats;
        }
        /// <summary>
        /// Requires at least minimum_number_of_valid_sats counted by get_sat_number and at least
        /// minimum_number_of_valid_epochs matched pairs.
        /// </summary>
        public bool computation_possible
        {
            get
            {
                if (number_of_valid_sats < minimum_number_of_valid_sats)
                    return false;
                if (ref_valid_epochs.Count < minimum_number_of_valid_epochs)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// GPS-only builder: for each matched epoch pair it creates a sat_list with reference-side
        /// satellite position, azimuth/elevation, corrected carrier range and geometric range for
        /// each enabled PRN the reference epoch holds; rover-side fields are filled later by
        /// update_sat_lists.
        /// </summary>
        public void get_sat_lists_for_all_valid_epochs()
        {
            int prn;
            bool status;
            double[] xsat = new double[3], xyz = new double[3];
            double earth_rotation, prange, trel, dt, ttr, clock_correction, pseudorange;
            double[] Xsat;
            double[] Xast_rotated;
            double azimuth;
            double tropo_correction;
            double differential_correction = 0;
            double receiver_clock_error, supplied_clock;
            int n, i;
            timeepoch rov;
            sat_list slist;
            sat_ob s;
            satlists.Clear();
            // The reference position used for geometry is the home position hp.ec converted to
            // ECEF, not the position stored in each epoch.
            LLA2XYZ(hp.ec, xyz);
            foreach (var oref in ref_valid_epochs)
            {
                // Pairs the reference epoch with the rover epoch at the same index, relying on
                // get_valid_epochs having filled both lists together.
                n = ref_valid_epochs.IndexOf(oref);
                rov = rov_valid_epochs[n];
                timeepoch te = oref as timeepoch;
                // rec_time.tow is divided by 1000 to give seconds, stored in the shared field Trc.
                Trc = te.rec_time.tow / 1000.0;
                slist = new sat_list();
                for (prn = 1; prn <= global_cor.satdim; prn++)
                {
                    try
                    {
                        if (SV[prn - 1])
                        {
                            i = te.find_index_of_sat(prn);
                            // A PRN missing from this epoch, or without a carrier-phase entry, is
                            // skipped without disabling it.
                            if (i >= 0 && i < te.carrierphase.phases.Count)
                            {
                                // Carrier phase in cycles times the PRN's L1 wavelength gives a
                                // carrier range; dividing by c gives the signal travel time dt,
                                // and the transmission time ttr is the receive time minus dt.
                                pseudorange = (te.carrierphase.phases[i]) * global_cor.L1_wavelength(prn);
                                prange = pseudorange;
                                dt = prange / c;
                                ttr = Trc - dt;
                                Xsat = get_ephemeris_at_prn(prn);
                                trel = 0.0;
                                satpos(Xsat, ttr, ref trel, xsat);
                                // The satellite position is rotated about the z axis by the angle
                                // dt * We: x' = x·cos + y·sin, y' = y·cos − x·sin, z unchanged.
                                earth_rotation = dt * We;
                                Xast_rotated = new double[3];
                                Xast_rotated[0] = xsat[0] * Math.Cos(earth_rotation) + xsat[1] * Math.Sin(earth_rotation);
                                Xast_rotated[1] = xsat[1] * Math.Cos(earth_rotation) - xsat[0] * Math.Sin(earth_rotation);
                                Xast_rotated[2] = xsat[2];
                                azimuth = El = 0.0;
                                status = false;
                                calcAzEl(Xast_rotated, xyz, ref azimuth, ref El, ref status);
                                clock_correction = get_SV_clock_correction(prn, ttr, trel);

                                EarthCoordinate ecref = te.pos.ec;
                                receiver_clock_error = 0.0;
                                tropo_correction = tropocorr(El);
                                differential_correction = 0.0;

                                // The correction added to the carrier range is the satellite clock
                                // correction times c plus the differential term times c (zero
                                // here) minus the tropospheric correction for the computed
                                // elevation.
                                supplied_clock = clock_correction * c + differential_correction * c - tropo_correction;
                                double corrected_pseudorange = pseudorange + supplied_clock;

                                s = new sat_ob();
                                s.timeepoch_Ref = te;
                                s.timeepoch_Rov = rov;
                                s.Prn = prn;
                                s.Az = azimuth;
                                s.El = El;
                                s.Status = status;
                                // Every sat_ob in the run shares the same xyz array, so changing
                                // one entry would move the reference position for all of them.
                                s.Xref = xyz;
                                s.Xsat = Xast_rotated;
                                s.Trel = trel;
                                s.Carrier_Range_To_Reference = corrected_pseudorange;
                                s.Geometric_Range_To_Reference = distance_between(xyz, Xast_rotated);
                                // Geometric range minus corrected carrier range, kept per
                                // satellite for the reference receiver.
                                s.Clock_Deviation_To_Reference = s.Geometric_Range_To_Reference - s.Carrier_Range_To_Reference;
                                slist.add(s);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one PRN is logged and only that PRN is left out of this
                        // epoch's list.
                        global.diagnostic("Exception generated when finding the highest satellite prn: " + e.Message);
                    }
                }
                satlists.Add(slist);
            }
        }
        /// <summary>
        /// Builder used when GLONASS is included: delegates each reference-side calculation to
        /// get_current_sat_data and adds only satellites for which it succeeds, recounting GLONASS
        /// satellites as it goes.
        /// </summary>
        public void get_sat_lists_for_all_valid_epochs_and_glonass()
        {
            int prn;
            double[] xyz = new double[3];
            LLA2XYZ(hp.ec, xyz);
            satlists.Clear();
            number_of_valid_glonass = 0;
            foreach (var oref in ref_valid_epochs)
            {
                int n = ref_valid_epochs.IndexOf(oref);
                timeepoch rov = rov_valid_epochs[n];
                timeepoch te = oref as timeepoch;
                // Both epochs' GLONASS time offsets are reset to zero before any satellite of this
                // pair is computed.
                te.glonass_time_offset = 0.0; rov.glonass_time_offset = 0.0;
                sat_list slist = new sat_list();
                for (prn = 1; prn <= global_cor.satdim; prn++)
                {
                    try
                    {
                        if (SV[prn - 1])
                        {
                            sat_ob s = new sat_ob();
                            s.timeepoch_Ref = te;
                            s.timeepoch_Rov = rov;
                            s.Xref = xyz;
                            s.Prn = prn;
                            // A failed calculation also clears SV for that PRN, so the PRN is
                            // absent from later epochs' lists too until restart_procedure runs
                            // again.
                            if (get_current_sat_data(s, false))
                            {
                                if (global_cor.glonass_prn(s.Prn)) number_of_valid_glonass++;
                                slist.add(s);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        global.diagnostic("Exception generated when finding the highest satellite prn: " + e.Message);
                    }
                }
                satlists.Add(slist);
            }
        }
        /// <summary>
        /// GPS-only rover-side update for one satellite at the given rover ECEF position; it
        /// returns without change when the rover epoch has no carrier phase for the PRN.
        /// </summary>
        public void get_sat_rover_data(sat_ob s, double[] rover_xyz)
        {
            bool status;
            double[] xsat = new double[3];
            double trel, dt, ttr, clock_correction;
            timeepoch rov = s.timeepoch_Rov;
            int i = rov.find_index_of_sat(s.Prn);
            if (i < 0 || i >= rov.carrierphase.phases.Count)
                return;
            double pseudorange;
            // Each satellite gets its own copy of the rover coordinates.
            s.Xrov = new double[] { rover_xyz[0], rover_xyz[1], rover_xyz[2] };
            double[] xyz = s.Xrov;
            Trc = rov.rec_time.tow / 1000.0;
            pseudorange = (rov.carrierphase.phases[i]) * global_cor.L1_wavelength(s.Prn);
            dt = pseudorange / c;
            ttr = Trc - dt;
            double[] Xsat = get_ephemeris_at_prn(s.Prn);
            trel = 0.0;
            satpos(Xsat, ttr, ref trel, xsat);
            double earth_rotation = dt * We;
            double[] Xast_rotated = new double[3];
            // The earth-rotation step is done by satellite_movement_during_code_transmission here,
            // not by the inline rotation used on the reference side.
            Xast_rotated = satellite_movement_during_code_transmission(xsat, dt);
            double azimuth;
            azimuth = El = 0.0;
            status = false;
            calcAzEl(Xast_rotated, xyz, ref azimuth, ref El, ref status);
            clock_correction = get_SV_clock_correction(s.Prn, ttr, trel);

            EarthCoordinate ecref = rov.pos.ec;
            double differential_correction = 0.0;
            double tropo_correction = tropocorr(El);
            double supplied_clock = clock_correction * c + differential_correction * c - tropo_correction;
            double corrected_pseudorange = pseudorange + supplied_clock;

            // Azimuth, elevation, status and Trel are overwritten with rover-side values, so after
            // update_sat_lists these fields describe the rover geometry.
            s.Az = azimuth;
            s.El = El;
            s.Status = status;
            s.Trel = trel;
            s.Carrier_Range_To_Rover = corrected_pseudorange;
            s.Geometric_Range_To_Rover = distance_between(xyz, Xast_rotated);
            s.Clock_Deviation_To_Rover = s.Geometric_Range_To_Rover - s.Carrier_Range_To_Rover;
        }
        /// <summary>
        /// Computes one side of a satellite's observation (rover when isrover, else reference) for
        /// GPS or GLONASS and writes it into s. Every failure clears SV for the PRN and returns
        /// false; on success it returns true.
        /// </summary>
        public bool get_current_sat_data(sat_ob s, bool isrover)
        {
            bool status;
            double[] xsat = new double[3];
            double trel, dt, ttr, clock_correction, differential_correction, tropo_correction;
            int prn = s.Prn;

            bool isglonass = global_cor.glonass_prn(prn);
            int glonass_index = -1;
            if (isglonass)
            {
                // A GLONASS PRN is refused when GLONASS is switched off globally or when svnglo
                // has no entry for it; otherwise glonass_index holds that entry's index for the
                // position call below.
                if (!global_cor.glonass_include || (glonass_index = svnglo.Has_PRN(prn)) < 0)
                {
                    SV[prn - 1] = false;
                    return false;
                }
            }
            trel = clock_correction = differential_correction
                 = tropo_correction = 0.0;
            // The epoch and receiver position are chosen by isrover; for the rover side s.Xrov
            // must already be set by the caller.
            timeepoch te = isrover ? s.timeepoch_Rov : s.timeepoch_Ref;
            int i = te.find_index_of_sat(s.Prn);
            if (i < 0 || i >= te.carrierphase.phases.Count)
            {
                SV[prn - 1] = false;
                return false;
            }
            double[] xyz = isrover ? s.Xrov : s.Xref;
            double pseudorange = (te.carrierphase.phases[i]) * global_cor.L1_wavelength(prn);
            dt = pseudorange / c;
            // GLONASS uses the epoch's GLONASS time of day in seconds and needs an ephemeris that
            // is healthy and within limits at the transmission time; a NaN x coordinate from the
            // position call is treated as failure.
            if (isglonass)
            {
                Trc = te.glonass_time_of_day / 1000.0;
                ttr = Trc - dt;
                gloephemeris geph = svnglo.get_gloephemeris(s.Prn);
                if (geph != null && geph.healthy_and_within_limits(ttr))
                {
                    coord cd = svnglo[glonass_index].satpos_at_glonass_time(ttr, te.glonass_time_offset);
                    if (double.IsNaN(cd.x))
                    {
                        add("Error in calculating glonass satellite position");
                        SV[prn - 1] = false;
                        return false;
                    }
                    xsat = new double[] { cd.x, cd.y, cd.z };
                }
                else
                {
                    SV[prn - 1] = false;
                    return false;
                }
            }
            else
            {
                // GPS uses the time of week; only this branch computes trel and a satellite clock
                // correction, so GLONASS ranges get no clock term.
                Trc = te.rec_time.tow / 1000.0;
                ttr = Trc - dt;
                double[] Xsat = get_ephemeris_at_prn(prn);
                satpos(Xsat, ttr, ref trel, xsat);
                clock_correction = get_SV_clock_correction(prn, ttr, trel);
                differential_correction = 0.0;
            }
            // The satellite position is adjusted for the travel time before azimuth, elevation and
            // geometric range are computed.
            double[] Xast_rotated = satellite_movement_during_code_transmission(xsat, dt);
            double azimuth;
            azimuth = El = 0.0;
            status = false;
            calcAzEl(Xast_rotated, xyz, ref azimuth, ref El, ref status);
            tropo_correction = tropocorr(El);
            // Same correction as on the GPS-only path: clock term times c plus differential term
            // times c minus tropospheric correction.
            double supplied_clock = clock_correction * c + differential_correction * c - tropo_correction;
            double corrected_pseudorange = pseudorange + supplied_clock;

            // These shared fields take the values of whichever side was computed last.
            s.Az = azimuth;
            s.El = El;
            s.Status = status;
            s.Trel = trel;
            // Only the reference side stores Xsat, so the rover side reuses the satellite position
            // from the reference computation in later geometry.
            if (isrover)
            {
                s.Carrier_Range_To_Rover = corrected_pseudorange;
                s.Geometric_Range_To_Rover = distance_between(xyz, Xast_rotated);
                s.Clock_Deviation_To_Rover = s.Geometric_Range_To_Rover - s.Carrier_Range_To_Rover;
            }
            else
            {
                s.Xref = xyz;
                s.Xsat = Xast_rotated;
                s.Carrier_Range_To_Reference = corrected_pseudorange;
                s.Geometric_Range_To_Reference = distance_between(xyz, Xast_rotated);
                s.Clock_Deviation_To_Reference = s.Geometric_Range_To_Reference - s.Carrier_Range_To_Reference;
            }
            return true;
        }
        /// <summary>
        /// GPS-only relinearisation: recomputes every satellite's rover-side ranges at the first
        /// three entries of solution.
        /// </summary>
        public void update_sat_lists(double[] solution)
        {
            double[] rover_xyz;
            rover_xyz = new double[] { solution[0], solution[1], solution[2] };
            foreach (var slist in satlists)
            {
                foreach (var s in slist.Sats)
                {
                    get_sat_rover_data(s, rover_xyz);
                }
            }
        }
        /// <summary>
        /// Relinearisation with GLONASS: sets the rover position, then recomputes rover and
        /// reference sides; because the reference side runs second, Az, El, Status and Trel end up
        /// with reference-side values.
        /// </summary>
        public void update_sat_lists_and_glonass(double[] solution)
        {
            double[] rover_xyz;
            rover_xyz = new double[] { solution[0], solution[1], solution[2] };
            foreach (var slist in satlists)
            {
                foreach (var s in slist.Sats)
                {
                    // All satellites in all epochs share this one rover_xyz array.
                    s.Xrov = rover_xyz;
                    // Return values are ignored, so a satellite that fails stays in its list with
                    // whatever values it held, while its SV entry is cleared.
                    get_current_sat_data(s, true);
                    get_current_sat_data(s, false);
                }
            }
        }
        /// <summary>
        /// Moves only the rover: satellite positions and carrier ranges stay as they are and only
        /// the rover geometric ranges are recomputed, which keeps each fitness evaluation of the
        /// genetic search cheap.
        /// </summary>
        public void update_sat_lists_geometryonly(double[] solution, sat_list slist)
        {
            double[] rover_xyz;
            rover_xyz = new double[] { solution[0], solution[1], solution[2] };
            foreach (var s in slist.Sats)
            {
                s.Xrov = rover_xyz;
                s.Geometric_Range_To_Rover = distance_between(rover_xyz, s.Xsat);
            }
        }
        /// <summary>
        /// Fills the pseudorange fields of every satellite, smoothed by the method chosen in
        /// dlg.filter or raw when filtering is off. Returns false on any exception, and
        /// calculate_solution then gives up; sat_hi_prn must already be set.
        /// </summary>
        public bool update_hatch_filter()
        {
            string sddgui = "";
            try
            {
                if (dlg.filter != filter_method.none)
                {
                    foreach (var slist in satlists)
                    {
                        foreach (var s in slist.Sats)
                        {
                            int prn = s.Prn - 1;
                            timeepoch rov = s.timeepoch_Rov;
                            timeepoch re = s.timeepoch_Ref;
                            // The diagnostic line starts with the rover time of week of the first
                            // satellite seen, followed by "prn:value," pairs in the
                            // double-difference mode.
                            if (sddgui.Length == 0)
                            {
                                sddgui += rov.rec_time.tow.ToString() + ",";
                            }


                            // Indices of this satellite and of the reference satellite in each
                            // epoch; the reference indices are needed because the
                            // double-difference filter works on both satellites together.
                            int satindex_ref = re.find_index_of_sat(s.Prn);
                            int satindex_rov = rov.find_index_of_sat(s.Prn);
                            int satindex_ref_hi = re.find_index_of_sat(sat_hi_prn);
                            int satindex_rov_hi = rov.find_index_of_sat(sat_hi_prn);
                            string output = slist.output;
                            global.diagnostic("satindex_ref: " + satindex_ref.ToString() + " satindex_rov: " + satindex_rov.ToString() +
                               " satindex_ref_hi: " + satindex_ref_hi.ToString() + " satindex_rov_hi: " + satindex_rov_hi.ToString() +
                               " sat_hi_prn: " + sat_hi_prn.ToString() + " " + output);
                            double carrier_ref = find_carrierrange_at_prn(re, s.Prn);
                            double carrier_rov = find_carrierrange_at_prn(rov, s.Prn);
                            double carrier_refhi = find_carrierrange_at_prn(re, sat_hi_prn);
                            double carrier_rovhi = find_carrierrange_at_prn(rov, sat_hi_prn);
                            // Raw pseudoranges are read by index, so a satellite or reference PRN
                            // missing from an epoch throws here and the method returns false.
                            double pc_ref = re.prange.ranges[satindex_ref];
                            double pc_refhi = re.prange.ranges[satindex_ref_hi];
                            double pc_rov = rov.prange.ranges[satindex_rov];
                            double pc_rovhi = rov.prange.ranges[satindex_rov_hi];

                            // Smoothing is applied only when both carrier ranges and both
                            // pseudoranges of this satellite are numbers; otherwise the raw
                            // pseudoranges are used.
                            if (!double.IsNaN(carrier_ref) && !double.IsNaN(carrier_rov) &&
                                !double.IsNaN(pc_rov) && !double.IsNaN(pc_ref) && 
                                dlg.filter != filter_method.none)
                            {
                                if (dlg.filter == filter_method.weighted)
                                {
                                    // hatchlist is indexed by PRN-1, one filter state per
                                    // satellite.
                                    s.PseudoRange_To_Reference = hatchlist[prn].smooth_reference_weighted(
                                        re.prange.ranges[satindex_ref], carrier_ref, s.Prn, global_cor.debug_detail);
                                    s.PseudoRange_To_Rover = hatchlist[prn].smooth_rover_weighted(
                                        rov.prange.ranges[satindex_rov], carrier_rov, s.Prn, global_cor.debug_detail);
                                }
                                else if (dlg.filter == filter_method.singlediff)
                                {
                                    s.PseudoRange_To_Reference = hatchlist[prn].smooth_reference_hatch(
                                        re.prange.ranges[satindex_ref], carrier_ref, s.Prn, re, global_cor.debug_detail);
                                    s.PseudoRange_To_Rover = hatchlist[prn].smooth_rover_hatch(
                                        rov.prange.ranges[satindex_rov], carrier_rov, s.Prn, rov, global_cor.debug_detail);
                                }
                                else if (dlg.filter == filter_method.doublediff)
                                {
                                    // This mode writes the double-differenced pseudorange
                                    // directly, which is why construct_design_matrix does not
                                    // overwrite DDPseudorange when this filter is selected.
                                    s.DDPseudorange = hatchlist[prn].smooth_double_difference_hatch(
                                        pc_rov, carrier_rov, pc_rovhi, carrier_rovhi,
                                        pc_ref, carrier_ref, pc_refhi, carrier_refhi,
                                        s.Prn, sat_hi_prn, rov, global_cor.debug_detail);
                                    sddgui += s.Prn.ToString() + ":" + s.DDPseudorange.ToString("F5") + ",";

                                }
                                else if (dlg.filter == filter_method.meandiff)
                                {
                                    // Takes pseudoranges from global_cor.pr_refs and
                                    // global_cor.pr_rovs for this epoch and PRN rather than from
                                    // this epoch's raw values.
                                    s.PseudoRange_To_Reference = global_cor.pr_refs.get_pseudorange(re, s.Prn);
                                    s.PseudoRange_To_Rover = global_cor.pr_rovs.get_pseudorange(rov, s.Prn);
                                }
                            }
                            else
                            {
                                s.PseudoRange_To_Reference = re.prange.ranges[satindex_ref];
                                s.PseudoRange_To_Rover = rov.prange.ranges[satindex_rov];
                            }
                        }
                    }
                    // Drops the trailing comma; with no satellites the string is empty, Substring
                    // throws and the method returns false.
                    int last = sddgui.LastIndexOf(',');
                    sddgui = sddgui.Substring(0, last);
                    global_cor.diagdiffs.Add(sddgui);
                }
                else
                {
                    // With filtering off each satellite simply gets the raw pseudoranges, and a
                    // PRN missing from an epoch keeps its previous value.
                    foreach (var slist in satlists)
                    {
                        if (slist != null)
                        {
                            foreach (var s in slist.Sats)
                            {
                                timeepoch rov = s.timeepoch_Rov;
                                timeepoch re = s.timeepoch_Ref;
                                int satindex_ref = re.find_index_of_sat(s.Prn);
                                int satindex_rov = rov.find_index_of_sat(s.Prn);
                                if (satindex_ref >= 0)
                                    s.PseudoRange_To_Reference = re.prange.ranges[satindex_ref];
                                if (satindex_rov >= 0)
                                    s.PseudoRange_To_Rover = rov.prange.ranges[satindex_rov];
                            }
                        }
                    }
                }
            }
            catch (System.Exception et)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Picks the reference satellite from the first epoch's list and sets the Use flags;
        /// returns null when no lists exist.
        /// </summary>
        public sat_ob get_highest_prn()
        {
            sat_ob sat_hi = null;
            double el_hi = -1000;
            sat_hi_prn = -1;
            if (satlists.Count == 0) return null;
            sat_list slist = satlists[0];
            // A reference PRN forced through global_cor.ref_prn is taken as is; this path returns
            // at once and leaves all Use flags unchanged, and the returned sat is null if that PRN
            // is not in the list.
            if (global_cor.ref_prn >= 0)
            {
                sat_hi_prn = global_cor.ref_prn;
                sat_hi = slist.get_satellite_at_prn(sat_hi_prn);
                return sat_hi;
            }

            // The strict comparison keeps the first satellite with the highest elevation. Example:
            // elevations 20, 65, 65, 10 with mask 15 pick the second satellite and give Use =
            // true, true, true, false.
            foreach (var s in slist.Sats)
            {
                if (el_hi < s.El)
                {
                    el_hi = s.El;
                    sat_hi_prn = s.Prn;
                    sat_hi = s;
                    sat_hi.Use = true;
                }
                // This runs after the assignment above, so every satellite, the chosen one
                // included, ends with Use set by the elevation mask alone.
                s.Use = s.El >= dlg.elevation_mask;
            }
            global_cor.ref_prn = -1;
            sat_list slisti;
            // Copies the first epoch's Use flags to the same PRN in every later epoch; a PRN
            // absent from the first list keeps its own flag.
            for (int i = 1; i < satlists.Count; i++)
            {
                slisti = satlists[i];
                foreach (var s in slisti.Sats)
                {
                    sat_ob slosat = slist.get_satellite_at_prn(s.Prn);
                    if (slosat != null)
                        s.Use = slosat.Use;
                }
            }
            return sat_hi;
        }
        /// <summary>
        /// Counts satellites marked Use in the first epoch, the reference satellite included when
        /// it is marked; the design matrices size their ambiguity columns as this count minus one.
        /// </summary>
        public int sats_used()
        {
            sat_list slist = satlists[0];
            int count = 0;
            foreach (var s in slist.Sats)
            {
                if (s.Use) count++;
            }
            return count;
        }
   
        /// <summary>
        /// Same count restricted to GLONASS PRNs.
        /// </summary>
        public int sats_used_glonass()
        {
            sat_list slist = satlists[0];
            int count = 0;
            foreach (var s in slist.Sats)
            {
                if (s.Use)
                {
                    if (global_cor.glonass_prn(s.Prn))
                    {
                        count++;
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// Returns the n×n identity matrix, so every observation row has unit variance and its
        /// inverse leaves the normal equations unweighted.
        /// </summary>
        public double[,] construct_variance_matrix_combined(int n)
        {
            double[,] V = new double[n, n];
            double sigma1 = 0.001, sigma2;
            for (int i = 0; i < n; i++)
            {
                sigma2 = 2 * (i / 2) == i ? 1 : 1e-2;
                for (int j = 0; j < n; j++)
                {
                    double vij = i == j ? 1.0f : (0);
                    V[i, j] = vij;
                }
            }
            return V;
        }
        /// <summary>
        /// Diagonal matrix with sigma (1.0) on the diagonal, so with the current sigma it is also
        /// the identity.
        /// </summary>
        public double[,] construct_variance_matrix_using_ambiguities(int n)
        {
            double[,] V = new double[n, n];
            double sigma = 1.0;
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++)
                {
                    double vij = i == j ? sigma : (0);
                    V[i, j] = vij;
                }
            }
            return V;
        }

  
        /// <summary>
        /// Builds the starting vector: the approximate ECEF coordinates first, then one zero per
        /// used satellite for the ambiguities. Example: three coordinates and six used satellites
        /// give a vector of nine.
        /// </summary>
        public double[] prime_with_initial_values(double[] approx_coord)
        {
            int n = sats_used();
            double[] initial_values = new double[n + approx_coord.Length];
            int i;
            for (i = 0; i < n + approx_coord.Length; i++)
            {
                initial_values[i] = 0.0f;
            }
            for (i = 0; i < approx_coord.Length; i++)
            {
                initial_values[i] = approx_coord[i];
            }
            return initial_values;
        }
        /// <summary>
        /// Builds one design row per used non-reference satellite in every epoch, stacking all
        /// epochs into A_design. Each row has three geometry coefficients, an ambiguity block and
        /// two right-hand sides (carrier and pseudorange observed minus computed).
        /// </summary>
        public void construct_design_matrix()
        {
            A_design = new design_matrix();
            for (int i = 0; i < satlists.Count; i++)
            {
                sat_list slist = satlists[i];
                // Each epoch uses its own copy of the reference satellite; its Xsat, Xrov and
                // ranges must be filled before this runs.
                sat_ob sat_hi = slist.get_satellite_at_prn(sat_hi_prn);
                int sat_index = 0;
                foreach (var s in slist.Sats)
                {
                    int prn = s.Prn;
                    if (prn != sat_hi_prn)
                    {
                        if (s.Use)
                        {
                            double[] a = new double[3];
                            for (int j = 0; j < 3; j++)
                            {
                                // Coefficient j is the unit vector from rover to satellite minus
                                // the same for the reference satellite, which is minus the
                                // gradient of the double-differenced range with respect to the
                                // rover position; update_solution subtracts the solved correction
                                // to match this sign.
                                a[j] = (((s.Xsat[j] - s.Xrov[j]) / s.Geometric_Range_To_Rover) -
                                       ((sat_hi.Xsat[j] - sat_hi.Xrov[j]) / sat_hi.Geometric_Range_To_Rover));
                            }
                            if (global_cor.debug_detail)
                            {
                                s.diag();
                            }
                            // row
                            List<double> row = new List<double>();
                            int k;
                            // The ambiguity block has sats_used()-1 entries, which assumes the
                            // reference satellite is itself marked Use; otherwise the last
                            // non-reference satellite writes past the end of row.
                            for (k = 0; k < sats_used() - 1; k++)
                            {
                                double d = 0.0f;
                                row.Add(d);
                            }
                            // Each used non-reference satellite gets -L1_wavelength in its own
                            // slot. Since sat_index restarts for every epoch, a slot refers to the
                            // same satellite in each epoch only while every epoch holds the same
                            // used satellites in the same PRN order.
                            row[sat_index] = -L1_wavelength;
                            sat_index++;

                            // Single differences (this satellite minus the reference satellite) at
                            // the reference receiver: geometric range, carrier range and
                            // pseudorange.
                            double gref = s.Geometric_Range_To_Reference - sat_hi.Geometric_Range_To_Reference;
                            double cref = s.Carrier_Range_To_Reference - sat_hi.Carrier_Range_To_Reference;
                            double scpref = s.PseudoRange_To_Reference - sat_hi.PseudoRange_To_Reference;
                            double dqref = gref - cref;
                            s.Sat_Separation = distance_between(s.Xsat, sat_hi.Xsat);
                            double grov = s.Geometric_Range_To_Rover - sat_hi.Geometric_Range_To_Rover;
                            double crov = s.Carrier_Range_To_Rover - sat_hi.Carrier_Range_To_Rover;
                            // Mu is the rover carrier single difference corrected by the reference
                            // receiver's geometric-minus-carrier single difference.
                            s.Mu = crov + dqref;

                            double scprov = s.PseudoRange_To_Rover - sat_hi.PseudoRange_To_Rover;

                            // Double differences are rover single difference minus reference
                            // single difference. Example: with a wavelength of 0.19 m,
                            // DDCarrierRange 12.30 and DDGeometry 11.35 give DDAmbiguity (12.30 -
                            // 11.35) / 0.19 = 5.0.
                            s.DDCarrierRange = (crov - cref);
                            if(dlg.filter != filter_method.doublediff)
                                s.DDPseudorange = (scprov - scpref);

                            s.DDGeometry = (grov - gref);
                            s.DDAmbiguity = (s.DDCarrierRange - s.DDGeometry) / L1_wavelength;

                            // Observed minus computed for the carrier and pseudorange rows; both
                            // share the same geometry coefficients, and in the carrier row the
                            // ambiguity slot absorbs the whole-wavelength part.
                            double carrier_range = s.DDCarrierRange - s.DDGeometry;
                            double pseudo_range = s.DDPseudorange - s.DDGeometry;


                            design_matrix_row dmr = new design_matrix_row(a, row, carrier_range, pseudo_range);
                            A_design.add(dmr);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Single-epoch variant for the pair at time_index: same row layout, but rows of GLONASS
        /// satellites are scaled by global_cor.wt_glonass, and a missing reference satellite gives
        /// an empty design.
        /// </summary>
        public void construct_design_matrix(int time_index)
        {
            A_design = new design_matrix();
            double weight = 1.0;
            string sddgui = "time_index: " + time_index.ToString();
            // This rover epoch is used only for the debug output and assumes the valid epochs lie
            // contiguously from start_index.
            timeepoch rove = rov_epochs[start_index + time_index];
            sat_list slist = satlists[time_index];
            sat_ob sat_hi = slist.get_satellite_at_prn(sat_hi_prn);
            int sat_index = 0;
            foreach (var s in slist.Sats)
            {
                int prn = s.Prn;
                if (prn != sat_hi_prn)
                {
                    if (s.Use && sat_hi != null)
                    {
                        // The weight multiplies the geometry coefficients and both right-hand
                        // sides but not the ambiguity slot.
                        weight = global_cor.glonass_prn(prn) ? global_cor.wt_glonass : 1.0;
                        int n = 3;
                        double[] a = new double[n];
                        for (int j = 0; j < 3; j++)
                        {
                            a[j] = ((s.Xsat[j] - s.Xrov[j]) / s.Geometric_Range_To_Rover -
                                   (sat_hi.Xsat[j] - sat_hi.Xrov[j]) / sat_hi.Geometric_Range_To_Rover);
                             a[j] *= weight;
                        }
                        if (global_cor.debug_detail)
                        {
                            s.diag();
                        }
                        // row
                        List<double> row = new List<double>();
                        int k;
                        for (k = 0; k < sats_used() - 1; k++)
                        {
                            double d = 0.0f;
                            row.Add(d);
                        }
                        row[sat_index] = -L1_wavelength;
                        sat_index++;

                        double gref = s.Geometric_Range_To_Reference - sat_hi.Geometric_Range_To_Reference;
                        double cref = s.Carrier_Range_To_Reference - sat_hi.Carrier_Range_To_Reference;
                        double scpref = s.PseudoRange_To_Reference - sat_hi.PseudoRange_To_Reference;
                        double dqref = gref - cref;
                        s.Sat_Separation = distance_between(s.Xsat, sat_hi.Xsat);
                        double grov = s.Geometric_Range_To_Rover - sat_hi.Geometric_Range_To_Rover;
                        double crov = s.Carrier_Range_To_Rover - sat_hi.Carrier_Range_To_Rover;
                        s.Mu = crov + dqref;

                        double scprov = s.PseudoRange_To_Rover - sat_hi.PseudoRange_To_Rover;

                        s.DDCarrierRange = (crov - cref);
                        if (dlg.filter != filter_method.doublediff)
                            s.DDPseudorange = (scprov - scpref);

                        s.DDGeometry = (grov - gref);
                        s.DDAmbiguity = (s.DDCarrierRange - s.DDGeometry) / L1_wavelength;

                        double carrier_range = s.DDCarrierRange - s.DDGeometry;
                        carrier_range *= weight;
                        double pseudo_range = s.DDPseudorange - s.DDGeometry;
                        pseudo_range *= weight;

                        design_matrix_row dmr = new design_matrix_row(a, row, carrier_range, pseudo_range);
                        A_design.add(dmr);
                        sddgui += " prn: " + s.Prn.ToString() + " DDcarrier: " + s.DDCarrierRange.ToString("F5") + " DDPseudo: " + s.DDPseudorange.ToString("F5") + " DDGeom: " + s.DDGeometry.ToString("F5");
                    }
                }
            }
            if (global_cor.debug_detail)
            {
                global.diagnostic(sddgui);
                global.diagnostic("Tod: " + rove.ET.tod.ToString() + " Tow: " + rove.rec_time.tow.ToString());
                global.diagnostic("Sats used: " + sat_index.ToString());
                global_cor.diagdiffs.Add("Sats used: " + sat_index.ToString());
            }
        }

        /// <summary>
        /// Copies solution entries from index 3 onward into DDAmbiguity of the used non-reference
        /// satellites in list order, stopping when the vector runs out; the reference satellite is
        /// identified through sat_hi_prn, not the sat_hi argument.
        /// </summary>
        public void update_satlist_with_ambiguities(sat_ob sat_hi, sat_list slist, double[] solution)
        {
            int ipos = 3;
            foreach (var s in slist.Sats)
            {
                int prn = s.Prn;
                if (prn != sat_hi_prn)
                {
                    if (s.Use)
                    {
                        if (ipos < solution.Length)
                        {
                            s.DDAmbiguity = solution[ipos++];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds position-only rows for one epoch with ambiguities taken as known from
        /// start_solution, so the design has three columns and one right-hand side per used
        /// non-reference satellite.
        /// </summary>
        public void construct_carrierphaseonly_design_matrix(sat_ob sat_hi, sat_list slist, double[] start_solution)
        {
            int count = 0;
            A_design = new design_matrix();

            sat_ob sat_Hi = slist.get_satellite_at_prn(sat_hi_prn);
            foreach (var s in slist.Sats)
            {
                int prn = s.Prn;
                if (prn != sat_hi_prn)
                {
                    if (s.Use)
                    {
                        double[] a = new double[3];
                        for (int i = 0; i < 3; i++)
                        {
                            a[i] = ((s.Xsat[i] - s.Xrov[i]) / s.Geometric_Range_To_Rover -
                                   (sat_Hi.Xsat[i] - sat_Hi.Xrov[i]) / sat_Hi.Geometric_Range_To_Rover);
                        }

                        if (global_cor.debug_detail)
                        {
                            s.diag();
                        }
                        double g = s.Geometric_Range_To_Reference - sat_Hi.Geometric_Range_To_Reference;
                        double c = s.Carrier_Range_To_Reference - sat_Hi.Carrier_Range_To_Reference;
                        double dq = g - c;
                        double grov = s.Geometric_Range_To_Rover - sat_Hi.Geometric_Range_To_Rover;
                        double crov = s.Carrier_Range_To_Rover - sat_Hi.Carrier_Range_To_Rover;
                        // The right-hand side is DDCarrierRange minus DDGeometry plus
                        // L1_wavelength times the ambiguity at start_solution[count + 3]; a
                        // satellite beyond the end of start_solution gets an ambiguity term of
                        // zero.
                        double dqm = crov - grov;

                        double ddm = 0;
                        if (count + 3 < start_solution.Length)
                        {
                            ddm = L1_wavelength * start_solution[count + 3];
                        }
                        else ddm = 0;
                        count++;
                        dqm += dq + ddm;

                        design_matrix_row dmr = new design_matrix_row(a, dqm);
                        A_design.add(dmr);
                    }
                }
            }
        }
        /// <summary>
        /// Subtracts the correction element by element, the sign matching the design matrices'
        /// geometry coefficients; delta_solution must be at least as long as old_solution.
        /// </summary>
        public virtual double[] update_solution(double[] old_solution, double[] delta_solution)
        {
            int n = old_solution.Length;
            double[] new_solution = new double[n];
            for (int i = 0; i < n; i++)
            {
                double weight = 1.0;
                new_solution[i] = old_solution[i] - weight * delta_solution[i];
            }
            return new_solution;
        }
        /// <summary>
        /// Moves only the three position entries and keeps the ambiguity entries unchanged.
        /// </summary>
        public double[] update_solution_carrierphaseonly(double[] old_solution, double[] delta_solution)
        {
            int n = old_solution.Length;
            double[] new_solution = new double[n];
            for (int i = 0; i < n; i++)
            {
                if (i < 3)
                {
                    new_solution[i] = old_solution[i] - delta_solution[i];
                }
                else
                {
                    new_solution[i] = old_solution[i];
                }
            }
            return new_solution;
        }

        /// <summary>
        /// Logs the distance from the solution to the nearest fixed point (when any exist) and to
        /// start_solution, both measured with global_cor.distancexy_between.
        /// </summary>
        public void report_error_and_solution(double[] solution, double[] start_solution)
        {
            string opt = "";
            if (fixed_pts.Count > 0)
            {
                double mind = double.MaxValue;
                double d = 0.0;
                foreach (var fpt in fixed_pts)
                {
                    d = global_cor.distancexy_between(solution, fpt);
                    if (d < mind)
                    {
                        mind = d;
                    }
                }
                opt = "  DD only solution from nearest fixed point:- " + mind.ToString("F4");
            }
            double error =  global_cor.distancexy_between(solution, start_solution);
            string result = "Error distance from Topcon value: " + error.ToString("F4") + opt;
            global.diagnostic(result);
        }
        /// <summary>
        /// Logs label plus the distance from the solution to the nearest fixed point and returns
        /// it; with no fixed points it logs an empty line and returns double.MaxValue.
        /// </summary>
        public double report_error_from_fixed(string label, double[] solution)
        {
            double mind = double.MaxValue;
            string result = "";
            if (fixed_pts.Count > 0)
            {
                double d = 0.0;
                foreach (var fpt in fixed_pts)
                {
                    d = global_cor.distancexy_between(solution, fpt);
                    if (d < mind)
                    {
                        mind = d;
                    }
                }
                result = label + mind.ToString("F4");
            }
            global.diagnostic(result);
            return mind;
        }
        public double[] calculated_solution()
        {
            return final_solution;
        }

        /// <summary>
        /// -999 until a least-squares iteration of the last calculate_solution completes.
        /// </summary>
        public double Least_Squares_Error
        {
            get 
            {
                return least_squares_error; 
            }
        }

        /// <summary>
        /// Sorts the satellites by DecreasingElevationClass and marks the first use_top of the
        /// sorted order as Use and the rest as not. Example: six satellites and use_top 4 leave the
        /// four at the front of the sorted order in use. The Use flags change on the caller's
        /// sat_ob objects as well.
        /// </summary>
        public List<sat_ob> Get_useful_satellites_set(List<sat_ob> sats, int use_top)
        {
            ArrayList arraylist = new ArrayList();
            sat_ob e;
            foreach (var q in sats)
            {
                e = q as sat_ob;
                arraylist.Add(e);
            }
            IComparer cmp = new DecreasingElevationClass();
            arraylist.Sort(cmp);
            List<sat_ob> slist = new List<sat_ob>();
            foreach (var o in arraylist)
            {
                e = o as sat_ob;
                slist.Add(e);
            }
            for (int i = 0; i < arraylist.Count; i++)
            {
                e = slist[i];
                e.Use = i < use_top;
            }
            return slist;
        }
        /// <summary>
        /// Least-squares estimate of rover position and ambiguities: builds the satellite lists,
        /// chooses the reference satellite, sets pseudoranges, then repeats relinearise, build
        /// design, solve normal equations, update. Returns null when not Valid, when
        /// update_hatch_filter fails, or on an exception in the final conversion; otherwise the
        /// last successful iteration's result, which is null if none completed.
        /// </summary>
        public virtual best_solution_class calculate_solution()
        {
            best_solution_class bsc = null;
            least_squares_error = -999;
            if (Valid == false)
                return null;

            if (global_cor.glonass_include)
                get_sat_lists_for_all_valid_epochs_and_glonass();
            else
                get_sat_lists_for_all_valid_epochs();

            // The rover's own recorded position in the first valid epoch is the starting point and
            // also the fallback used below.
            EarthCoordinate rover_fix = rov_valid_epochs[0].pos.ec;
            double[] approx_ecef = LLA2XYZ(rover_fix);

            double[] old_solution = null;
            double[] new_solution = null;
            double[] delta_solution = null;

            // Runs before any rover-side update, so the reference satellite and the elevation mask
            // use the elevations computed for the reference side.
            sat_ob sat_hi = get_highest_prn();
            sat_list slist = satlists[0];

            // sat_hi_prn is set by now, which update_hatch_filter needs to look up the reference
            // satellite's indices.
            if (!update_hatch_filter()) return null;
            construct_design_matrix();

            new_solution = prime_with_initial_values(approx_ecef);
            int kctr = 20;
            int ictr = 0;
            double tolerance1 = 0.001;
            double tolerance2 = 0.0;
            bool reject = false;
            double sdd = double.NaN;
            old_solution = new double[new_solution.Length];
            int i;
            // Filling with -10000 makes the first change between successive corrections large, so
            // convergence cannot be declared after the first pass.
            for (i = 0; i < old_solution.Length; i++)
                old_solution[i] = -10000.0;
            int m, n;
            double[,] matrixA;
            double[] erhs;
            double[,] ay;
            double[,] ax;
            double[,] ai, atvca;
            alglib.matinv.matinvreport rep;
            int info;
            bool inverse;
            double[,] aty;
            double[] midway;
            double[,] atyax1, atyax, atyaxi, atyaxca, ima;
            double dete;
            double[] adiff;
            double[] yax;
            double ses;
            bool again;
            do
            {
                if (global_cor.glonass_include)
                    update_sat_lists_and_glonass(new_solution);
                else
                    update_sat_lists(new_solution);
                construct_design_matrix();
                m = 0; n = 0;
                matrixA = A_design.matrix_from_carrier_pseudo_combined(ref m, ref n);
                erhs = A_design.RHS_vector_carrier_pseudo_combined();
                // The identity weight matrix is inverted with alglib; info == 1 marks success, and
                // any other value rejects this pass and ends the loop.
                ay = construct_variance_matrix_combined(m);
                ax = matrix.Transpose(matrixA, m, n);
                ai = matrix.Copy(ay, m, m);

                rep = new alglib.matinv.matinvreport();
                rep.r1 = rep.rinf = 0;
                info = -1;
                alglib.matinv.rmatrixinverse(ref ai, m, ref info, rep);
                inverse = info == 1;
                if (inverse == false) reject = true;
                if (reject == false)
                {
                    // Forms the normal equations Aᵀ W A x = Aᵀ W y, with W the inverted weight
                    // matrix; aty is Aᵀ W and midway the right-hand vector.
                    aty = matrix.Multiply(ax, ai, n, m, m);
                    midway = matrix.Multiply(aty, erhs, n, m);
                    atyax1 = matrix.Multiply(aty, matrixA, n, m, n);

                    atyax = matrix.Copy(atyax1, n, n);
                    atyaxi = matrix.Copy(atyax, n, n);
                    dete = 0.0f;
                    // matrix.Inversion also returns the determinant; an absolute value below 1e-30
                    // is treated as singular geometry and ends the iteration.
                    atyaxca = matrix.Inversion(atyaxi, n, ref dete);
                    if (Math.Abs(dete) < 0.000000000000000000000000000001)
                    {
                        reject = true;
                    }
                    else
                    {
                        if (inverse == false) reject = true;
                        if (reject == false)
                        {
                            delta_solution = matrix.Multiply(atyaxca, midway, n, n);
                            // sdd is the standard deviation of the difference between this
                            // correction and the previous one, so the loop stops once corrections
                            // stop changing, not once they become small.
                            adiff = matrix.Subtraction(old_solution, delta_solution, delta_solution.Length);
                            sdd = matrix.standard_deviation(adiff, adiff.Length);
                            old_solution = delta_solution;
                            // old_solution now holds this pass's correction, which the next pass
                            // compares against.
                            new_solution = update_solution(new_solution, old_solution);
                            tolerance2 = error_estimate(old_solution);
                            matrixA = A_design.matrix_from_carrier_pseudo_combined(ref m, ref n);
                            erhs = A_design.RHS_vector_carrier_pseudo_combined();
                            // Post-fit residuals y - A·delta from the same linearised design;
                            // their standard deviation becomes least_squares_error and travels
                            // with the candidate solution.
                            yax = matrix.Multiply(matrixA, old_solution, m, n);
                            adiff = matrix.Subtraction(erhs, yax, m);
                            ses = matrix.standard_deviation(adiff, m);
                            least_squares_error = ses;
                            bsc = new best_solution_class(new_solution, ses);
                            ictr++;
                        }
                    }
                }
                // At most 20 successful passes; the loop also ends on rejection or when sdd falls
                // to 0.001 or below.
                again = ictr < kctr && !reject && sdd > tolerance1;
            } while (again == true);
            double[] approximate;
            double[] corrected = new double[3];
            if (new_solution.Length >= 3)
            {
                for (i = 0; i < 3; i++)
                {
                    corrected[i] = new_solution[i];
                }

                try
                {
                    approximate = new double[new_solution.Length];
                    for (i = 0; i < new_solution.Length; i++)
                    {
                        approximate[i] = new_solution[i];
                    }

                    // Converts the ECEF solution to latitude, longitude and height into corrected
                    // and stores them in Corrected together with the first rover epoch's time of
                    // week.
                    XYZ2LLA(new_solution, corrected);
                    this.corrected = new EarthCoordinate();
                    Corrected.latrad = corrected[0];
                    Corrected.lonrad = corrected[1];
                    Corrected.altrad = corrected[2];
                    Corrected.tow = rov_valid_epochs[0].rec_time.tow;
                    // Accuracy statistics are gathered only for points flagged KMLpoint or while
                    // global_cor.following_points is positive.
                    if (rov_valid_epochs[0].pos.ec.KMLpoint || global_cor.following_points > 0)
                    {
                        string outstring = "";
                        double error_m = report_error_from_fixed("Double diff corrected point(m) to nearest fixed position: ", approximate);
                        double error_of_approx_individual = report_error_from_fixed("Distance of original coordinate to nearest fixed position ", approx_ecef);
                        outstring += "Double diff point calculated: " + Corrected.CSVoutputDMS + " Ambiguities: ";
                        double moved_distance = global_cor.distancexy_between(approx_ecef, new_solution);
                        // A solution that moved farther than global_cor.acceptance_distance from
                        // the starting point is replaced by the starting point. Only Corrected
                        // reflects this replacement, since bsc was created earlier with the array
                        // new_solution referred to then.
                        if (moved_distance > global_cor.acceptance_distance) new_solution = approx_ecef;
                        XYZ2LLA(new_solution, corrected);
                        double error_mfinal = report_error_from_fixed("Finally corrected point(m) to nearest fixed position: ", new_solution);
                        // Running sums give mean and standard deviation as sqrt(E[x²] − mean²).
                        // Example: errors 1 and 3 give sums 4 and 10 over 2 points, mean 2 and SD
                        // sqrt(5 − 4) = 1.
                        global_cor.sum_error += error_mfinal;
                        global_cor.sum_square_error += error_mfinal * error_mfinal;
                        global_cor.sum_approx_error += error_of_approx_individual;
                        global_cor.kml_points++;
                        double errormean = global_cor.sum_error / global_cor.kml_points;
                        double errorsdv = Math.Sqrt(global_cor.sum_square_error / global_cor.kml_points - errormean * errormean);
                        double approxmean = global_cor.sum_approx_error / global_cor.kml_points;
                        global.diagnostic("Initial point mean error from fixed: " + approxmean.ToString("F3") + " Mean error per calculated point: " + errormean.ToString("F3") + " SD per calculated point: " + errorsdv.ToString("F3"));
                        global.diagnostic("Sats: " + slist.output);
                        global.diagnostic("Iterations: " + ictr.ToString());
                        global.diagnostic("Identifying Topcon position: " + rover_fix.CSVoutputDMS);
                        global.diagnostic("----------End of point----------");
                        this.corrected = new EarthCoordinate();
                        Corrected.latrad = corrected[0];
                        Corrected.lonrad = corrected[1];
                        Corrected.altrad = corrected[2];
                        string diagline = "";
                        // Each CSV line holds the epoch or point counter, the starting point's
                        // error and the least-squares point's error.
                        if (dlg.graph_by_timeline)
                        {
                            diagline += global_cor.current_epoch.ToString() + "," + error_of_approx_individual.ToString("F5") + "," + error_m.ToString("F5");
                        }
                        else
                        {
                            diagline += global_cor.kml_points.ToString() + "," + error_of_approx_individual.ToString("F5") + "," + error_m.ToString("F5");
                        }
                        global_cor.diaglist.Add(diagline);
                   }
                }
                catch (System.Exception et)
                {
                    // Any exception in the conversion or reporting discards the whole result.
                    global.diagnostic("Exception at the end of the solution part: " + et.Message);
                    return null;
                }

            }
            return bsc;
        }
        /// <summary>
        /// Fixes the double-differenced carrier range of every non-reference satellite, used or
        /// not, before the genetic search; only geometry changes afterwards.
        /// </summary>
        void fixed_data_for_optimisation(sat_list slist)
        {
            sat_ob sat_hi = slist.get_satellite_at_prn(sat_hi_prn);
            int prn;
            double g, c, crov;
            foreach (var s in slist.Sats)
            {
                prn = s.Prn;
                if (prn == sat_hi_prn) continue;
                g = s.Geometric_Range_To_Reference - sat_hi.Geometric_Range_To_Reference;
                c = s.Carrier_Range_To_Reference - sat_hi.Carrier_Range_To_Reference;
                crov = s.Carrier_Range_To_Rover - sat_hi.Carrier_Range_To_Rover;
                s.DDCarrierRange = crov - c;
            }
        }
        /// <summary>
        /// Recomputes the double-differenced geometry and the float ambiguity (DDCarrierRange −
        /// DDGeometry) / L1_wavelength after the rover position has moved.
        /// </summary>
        void variable_data_for_optimisation(sat_ob sat_hi, sat_list slist)
        {
            int prn;
            double g, grov;
            foreach (var s in slist.Sats)
            {
                prn = s.Prn;
                if (prn == sat_hi.Prn) continue;
                g = s.Geometric_Range_To_Reference - sat_hi.Geometric_Range_To_Reference;
                grov = s.Geometric_Range_To_Rover - sat_hi.Geometric_Range_To_Rover;
                s.DDGeometry = grov - g;
                s.DDAmbiguity = (s.DDCarrierRange - s.DDGeometry) / L1_wavelength;
            }
        }
        /// <summary>
        /// Mean over non-reference satellites of cos(amplitude × (DDCarrierRange − DDGeometry)),
        /// ranging from -1 to 1 and reaching 1 only when every residual is a whole number of
        /// wavelengths. Example: a residual of 3 wavelengths scores 1, a quarter wavelength scores
        /// 0.
        /// </summary>
        double Fitness(sat_ob sat_hi, sat_list slist, double[] ecef_values)
        {
            double fitness = 0;
            int prn;
            double r, wl, v;
            foreach (var s in slist.Sats)
            {
                prn = s.Prn;
                if (prn == sat_hi.Prn) continue;
                r = (s.DDCarrierRange - s.DDGeometry);
                s.DDAmbiguity = r / L1_wavelength;
                wl = r * amplitude;
                v = Math.Cos(wl);
                fitness += v;
             }
            // Divides by the list size minus one, which counts the reference satellite as present
            // in the list.
            fitness /= slist.Sats.Count - 1;
            return fitness;
        }

        /// <summary>
        /// Prepares one genetic search: copies the list with complete_copy so the search does not
        /// touch Slist, sets amplitude, and places a cube of edge ga_box_edge centred on
        /// ecef_box_centre. Example: centre (100, 200, 300) with edge 4 gives origin (98, 198,
        /// 298).
        /// </summary>
        public bool initialise_optimization(sat_list slist, double[] ecef_box_centre)
        {
            ga_slist = slist.complete_copy;
            amplitude = 2.0 * Math.PI / L1_wavelength;
            double dh2 = ga_box_edge / 2.0;
            ga_box_centre = new double[] { ecef_box_centre[0], ecef_box_centre[1], ecef_box_centre[2] };
            ga_box_origin = new double[] { ga_box_centre[0] - dh2, ga_box_centre[1] - dh2, ga_box_centre[2] - dh2 };
            ga_box_scale = new double[] { ga_box_edge, ga_box_edge, ga_box_edge };

            fixed_data_for_optimisation(ga_slist);
            return true;
        }

        /// <summary>
        /// Maps unit-cube coordinates to ECEF as origin + edge × u. Example: with origin (98, 198,
        /// 298) and edge 4, (0.5, 0.5, 0.5) maps to the centre (100, 200, 300) and (0, 0, 1) to
        /// (98, 198, 302).
        /// </summary>
        public double[] from_unit_box_to_actual_box(double[] xyz)
        {
            double per; int i;
            double[] XYZ = new double[] { ga_box_origin[0], ga_box_origin[1], ga_box_origin[2] };
            for (i = 0; i < 3; i++)
            {
                per = xyz[i];
                XYZ[i] += ga_box_scale[i] * per;
            }
            return XYZ;
        }
        /// <summary>
        /// Inverse of from_unit_box_to_actual_box: subtracts the origin and divides by the edge on
        /// each axis.
        /// </summary>
        public double[] from_actual_box_to_unit_box(double[] XYZ)
        {
            double[] xyz = new double[] { XYZ[0] - ga_box_origin[0], XYZ[1] - ga_box_origin[1], XYZ[2] - ga_box_origin[2] };
            int i;
            for (i = 0; i < 3; i++)
            {
                xyz[i] /= ga_box_scale[i];
            }
            return xyz;
        }
        /// <summary>
        /// Fitness callback given to GA; a genome of exactly three values is read as a point in the
        /// unit cube. It depends on initialise_optimization having set ga_slist, the cube and
        /// amplitude.
        /// </summary>
        public double theActualFunction(double[] values)
        {
            if (values.GetLength(0) != 3) throw new ArgumentOutOfRangeException("should only have 3 args");
            sat_ob sat_hi = ga_slist.get_satellite_at_prn(sat_hi_prn);
            double[] ecef_values = from_unit_box_to_actual_box(values);
            update_sat_lists_geometryonly(ecef_values, ga_slist);
            variable_data_for_optimisation(sat_hi, ga_slist);
            double fitness = Fitness(sat_hi, ga_slist, ecef_values);

            return fitness;
        }

        /// <summary>
        /// dlg.sfit is read as a percentage, so "99.5" gives 0.995; text that cannot be parsed also
        /// gives 0.995.
        /// </summary>
        public double get_acceptable_fitness()
        {
            string fitoption = dlg.sfit;
            double fitacc = 0;
            if (global.getdouble(fitoption, ref fitacc))
                ga_fitnessaccept = fitacc / 100.0;
            else ga_fitnessaccept = 0.995;
            return ga_fitnessaccept;
        }

        /// <summary>
        /// Runs up to ga_retries genetic searches around the starting coordinate, stopping early
        /// once a run reaches the accepted fitness, and returns the best position found. On return
        /// fitness holds the best score and count the number of runs made. Example: runs scoring
        /// 0.97 then 0.996 with threshold 0.995 stop after two runs, with count 2.
        /// </summary>
        public double[] calculate_ga_solution(sat_list Slist, double[] start_ecef_coord, ref double fitness, ref int count)
        {
            fitness = 0.0f;
            double[] proposed_location = null;
            double[] proposed_loc = null;
            double maxf = 0.0f;
            get_acceptable_fitness();
            count = ga_retries;
            double[] worst_location = null; 
            while (fitness < ga_fitnessaccept && 
                    count > 0)
            {
                double[] start_ecef_coord_prime = new double[] { start_ecef_coord[0], start_ecef_coord[1], start_ecef_coord[2] };
                proposed_location = new double[] { start_ecef_coord_prime[0], start_ecef_coord_prime[1], start_ecef_coord_prime[2] };
                worst_location = new double[3];
                fitness = 0;
                // Each retry rebuilds the search state from Slist, so runs are independent and
                // differ only through the GA's own choices.
                initialise_optimization(Slist, start_ecef_coord);
                GA ga = new GA(ga_crossover,        // Double crossover rate.
                                ga_mutation,        // Double mutation rate.
                                ga_pop_size,        // Int population size.           
                                ga_generations,     // Int no of generation
                                ga_genome_size,     // Int size of genome (integer).
                                ga_fitnessaccept);     // fitness at which the calculation may stop early

                ga.FitnessFunction =
                    new GAFunction(theActualFunction);
                ga.Elitism = true;
                ga.Go();//Start the GA
                double[] values;
                ga.GetBest(out values, out fitness);
                proposed_location = from_unit_box_to_actual_box(values);
                // Keeps the best run seen so far, since the loop variables hold only the latest
                // run.
                if (fitness > maxf)
                {
                    proposed_loc = new double[] { proposed_location[0], proposed_location[1], proposed_location[2] };
                    maxf = fitness;
                }
                double l = 0;
                ga.GetWorst(out values, out l);
                worst_location = from_unit_box_to_actual_box(values);
                count--;
                // Reports progress and lets Windows Forms process pending messages, so the window
                // stays responsive during long searches.
                dlg.update_progress(global_cor.kmltotal, global_cor.kmlcount, ga_retries, ga_retries - count, maxf);
                Application.DoEvents();
            }
            // When an earlier run beat the last one, its position and score replace the last
            // run's.
            if (maxf > fitness)
            {
                fitness = maxf;
                proposed_location = new double[] { proposed_loc[0], proposed_loc[1], proposed_loc[2]};
            }
            // Converts the remaining-retries counter into the number of runs performed.
            count = ga_retries - count;
            global_cor.kmlcount++;
            return proposed_location;
        }
        /// <summary>
        /// Rounds each non-reference satellite's DDAmbiguity half up, used or not: floor, then add
        /// one when the fraction is at least 0.5. Example: 4.5 becomes 5, -2.5 becomes -2 and 4.49
        /// becomes 4; NaN is left alone.
        /// </summary>
        void integerise(sat_list slist)
        {
            int prn;
            double d2;
            foreach (var s in slist.Sats)
            {
                prn = s.Prn;
                if (prn == sat_hi_prn) continue;
                if (!double.IsNaN(s.DDAmbiguity))
                {
                    d2 = Math.Floor(s.DDAmbiguity);
                    if (s.DDAmbiguity >= d2 + 0.5) d2++;
                    s.DDAmbiguity = d2;
                }
            }
        }
        /// <summary>
        /// Same half-up rounding applied to solution entries from index 3 onward, leaving the three
        /// position entries untouched.
        /// </summary>
        void integerize(double[] solution)
        {
            for (int i = 3; i < solution.Length; i++)
            {
                if (!double.IsNaN(solution[i]))
                {
                    double d2 = Math.Floor(solution[i]);
                    if (solution[i] >= d2 + 0.5) d2++;
                    solution[i] = d2;
                }
            }
        }


       /// <summary>
       /// Three-column design for a position-only fit with ambiguities held fixed: one row per
       /// non-reference satellite for each enabled observation type, each type's row carrying the
       /// same geometry coefficients. Example: six satellites with both types give ten rows; with
       /// only carrier rows, five.
       /// </summary>
       double[,] construct_ambiguity_design_matrix(sat_ob sat_hi, sat_list slist)
        {
            int count = 0;
            if (use_carrierranges) count += slist.Sats.Count - 1;
            if (use_pseudoranges) count += slist.Sats.Count - 1;
            double[,] A_design = new double[count, 3];
            int sat_index = 0;
            foreach (var s in slist.Sats)
            {
                int prn = s.Prn;
                if (prn != sat_hi.Prn)
                {
                    if (use_carrierranges)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            A_design[sat_index, k] = ((s.Xsat[k] - s.Xrov[k]) / s.Geometric_Range_To_Rover -
                                       (sat_hi.Xsat[k] - sat_hi.Xrov[k]) / sat_hi.Geometric_Range_To_Rover);
                        }
                        sat_index++;
                    }
                    if (use_pseudoranges)
                    {
                        for (int k = 0; k < 3; k++)
                        {
                            A_design[sat_index, k] = ((s.Xsat[k] - s.Xrov[k]) / s.Geometric_Range_To_Rover -
                                       (sat_hi.Xsat[k] - sat_hi.Xrov[k]) / sat_hi.Geometric_Range_To_Rover);
                        }
                        sat_index++;
                    }
                   }
            }
            return A_design;
        }
        /// <summary>
        /// Right-hand sides in the same row order as construct_ambiguity_design_matrix; the row
        /// counts must match. It also stores DDCarrierRange and DDGeometry on each satellite.
        /// </summary>
        double[] construct_ambiguity_design_rhs(sat_ob sat_hi, sat_list slist)
        {
            int count = 0;
            if (use_carrierranges) count += slist.Sats.Count - 1;
            if (use_pseudoranges) count += slist.Sats.Count - 1;
            double[] RHS = new double[count];
             int sat_index = 0;
            foreach (var s in slist.Sats)
            {
                int prn = s.Prn;
                if (prn != sat_hi.Prn)
                {
                    double g = s.Geometric_Range_To_Reference - sat_hi.Geometric_Range_To_Reference;
                    double scpref = s.PseudoRange_To_Reference - sat_hi.PseudoRange_To_Reference;
                    double c = s.Carrier_Range_To_Reference - sat_hi.Carrier_Range_To_Reference;
                    double dq = g - c;
                    double dqp = g - scpref;
                    double grov = s.Geometric_Range_To_Rover - sat_hi.Geometric_Range_To_Rover;
                    double scprov = s.PseudoRange_To_Rover - sat_hi.PseudoRange_To_Rover;
                    double crov = s.Carrier_Range_To_Rover - sat_hi.Carrier_Range_To_Rover;
                    s.DDCarrierRange = crov - c;
                    s.DDGeometry = grov - g;
                    // Carrier row: DDCarrierRange − DDGeometry + L1_wavelength × DDAmbiguity.
                    if (use_carrierranges)
                    {
                        double dqm = crov - grov;
                        dqm += dq;
                        dqm += L1_wavelength * s.DDAmbiguity;
                        RHS[sat_index++] = dqm;
                    }
                    // Pseudorange row: DDPseudorange − DDGeometry, with no ambiguity term.
                    if (use_pseudoranges)
                    {
                        double dqm = scprov - grov;
                        dqm += dqp;
                        RHS[sat_index++] = dqm;
                    }
                }
            }
            return RHS;
        }
        /// <summary>
        /// Recomputes float ambiguities at the given position, using DDGeometry − DDCarrierRange,
        /// so with these values the carrier right-hand side of construct_ambiguity_design_rhs is
        /// zero at that position.
        /// </summary>
        void calculate_new_ambiguities(double[] solution, sat_list slist)
        {
            update_sat_lists_geometryonly(solution, slist);
            sat_ob sat_hi = slist.get_satellite_at_prn(sat_hi_prn);
            foreach (var s in slist.Sats)
            {
                int prn = s.Prn;
                if (prn != sat_hi_prn)
                {
                    double g = s.Geometric_Range_To_Reference - sat_hi.Geometric_Range_To_Reference;
                    double c = s.Carrier_Range_To_Reference - sat_hi.Carrier_Range_To_Reference;
                    double grov = s.Geometric_Range_To_Rover - sat_hi.Geometric_Range_To_Rover;
                    double crov = s.Carrier_Range_To_Rover - sat_hi.Carrier_Range_To_Rover;
                    s.DDCarrierRange = crov - c;
                    s.DDGeometry = grov - g;
                    double dqm = s.DDGeometry - s.DDCarrierRange; 
                    s.DDAmbiguity = dqm / L1_wavelength;
                }
            }
        }
          
        /// <summary>
        /// Fixes the ambiguities of a copy of Slist by rounding, then iterates a three-parameter
        /// least-squares fit of rover position from the start coordinate. It logs the resulting
        /// position and recomputed ambiguities and returns the ECEF position; Slist itself is not
        /// changed.
        /// </summary>
        public double[] calculate_solution_from_ambiguities(sat_list Slist, double[] start_ecef_coord)
        {
            sat_list slist = Slist.complete_copy;
            double[] opp_location = new double[] { start_ecef_coord[0], start_ecef_coord[1], start_ecef_coord[2] };
            double[,] A;
            integerise(slist);
            int kctr = 20;
            int ictr = 0;
            double tolerance1 = 0.00001;
            double diff_to_sol = 0.0;
            bool reject = false;
            int ninput = 3;
            int m = 0;
            // m must equal the row count of construct_ambiguity_design_matrix, so it is sized from
            // the same flags and satellite count.
            if(use_carrierranges)m+= slist.Sats.Count - 1;
            if (use_pseudoranges) m += slist.Sats.Count - 1;
            sat_ob sat_hi = slist.get_satellite_at_prn(sat_hi_prn);
            // Each pass moves the rover geometry to the current estimate before rebuilding the
            // design, so the linearisation follows the estimate.
            do
            {
                update_sat_lists_geometryonly(opp_location, slist);
                double[] erhs = construct_ambiguity_design_rhs(sat_hi, slist);
                A = construct_ambiguity_design_matrix(sat_hi, slist);
                double[,] vi = construct_variance_matrix_combined(m);
                double[,] ax = matrix.Transpose(A, m, ninput);
                double[,] ai = matrix.Copy(vi, m, m);

                alglib.matinv.matinvreport rep = new alglib.matinv.matinvreport();
                rep.r1 = rep.rinf = 0;
                int info = -1;
                alglib.matinv.rmatrixinverse(ref ai, m, ref info, rep);
                bool inverse = info == 1;
                if (inverse == false) reject = true;
                if (reject == false)
                {
                    double[,] atvi = matrix.Multiply(ax, ai, ninput, m, m);
                    double[] atverhs = matrix.Multiply(atvi, erhs, ninput, m);
                    double[,] atvia = matrix.Multiply(atvi, A, ninput, m, ninput);

                    double[,] atvca = matrix.Copy(atvia, ninput, ninput);
                    double[,] atvci = matrix.Copy(atvca, ninput, ninput);
                    double dete = 0.0f;
                    atvca = matrix.Inversion(atvci, ninput, ref dete);
                    if (Math.Abs(dete) < 0.000000000000000000000000000001)
                    {
                        reject = true;
                    }
                    else
                    {
                        // Solves the 3×3 normal equations for the position correction, which
                        // update_solution subtracts.
                        double[] d_anew = matrix.Multiply(atvca, atverhs, 3, 3);
                        opp_location = update_solution(opp_location, d_anew);
                        // Convergence uses error_estimate of the correction, sqrt(sum of squares /
                        // 2) for three entries; the loop stops at 20 passes, on a singular system,
                        // or once this is at most 1e-5. Example: a correction of (0.00001, 0, 0)
                        // gives about 7.1e-6 and stops.
                        diff_to_sol = error_estimate(d_anew);
                    }
                }
                ictr++;
            } while (ictr < kctr && !reject && diff_to_sol > tolerance1);
            double[] xyz = new double[3];
            XYZ2LLA(opp_location, xyz);
            // This local EarthCoordinate is used only for the log line and does not change the
            // object's Corrected property.
            EarthCoordinate Corrected = new EarthCoordinate();
            Corrected.latrad = xyz[0];
            Corrected.lonrad = xyz[1];
            Corrected.altrad = xyz[2];

            // The logged ambiguities are float values recomputed at the final position, not the
            // rounded ones used in the fit.
            calculate_new_ambiguities(opp_location, slist);
            string result = "Corrected position after rounding the ambiguities: " + Corrected.CSVoutputDMS;
            global.diagnostic(result);
            result = "Readjusted ambiguities: " + slist.ambiguities;
            global.diagnostic(result);
            return opp_location;
        }
    }
}
