/*
 * Works out a corrected rover position for one pair of reference and rover epochs, chosen by index
 * from two epoch tables. calculate_solution picks one of three routes: shift the rover's recorded
 * position by the reference's offset from the home position, hand the rover epoch to a standalone
 * solver, or single differencing. In single differencing, singledif_input_phase_from_epoch fills
 * per-satellite arrays indexed by PRN minus one, and singldif_calc_phase corrects each rover
 * pseudorange with the reference's range error before solving. Whichever route runs writes the
 * shared inherited results corrected, rover, reference and slist.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GISRecorder2;

namespace WelbeLor
{
    /// <summary>
    /// Class concerned with this project only to calculate a position using single differencing methods. 
    /// Allows options for:
    /// 1) single difference 
    /// 2) mean value of single difference
    /// 3) smoothed single difference version of 1. 
    /// </summary>
    public class solution : solbase
    {
        /// <summary>
        /// Ionospheric data passed on to the standalone solution if that data is available.
        /// </summary>
        gpsionospheric IO = null;
        /// <summary>
        /// When true, calculate_solution skips all satellite work and returns the Vincenty
        /// vector-shift result instead.
        /// </summary>
        bool use_simple_vector_difference = false;
        /// <summary>
        /// Result of the last standalone run; calculate_solution returns it on the standalone path.
        /// </summary>
        bool standalone_ok = false;
        /// <summary>
        /// Construcor for solution
        /// </summary>
        /// <param name="dlg">The class which hold all the project specific variables</param>
        /// <param name="hp">Reference position from RINEX file header</param>
        /// <param name="svn">SVN Port number conversion table</param>
        /// <param name="svnglo">SVN PRN number conversin table for GLNOASS</param>
        /// <param name="io">IONOSPHERIC corrections in RINEX file, might not exist</param>
        /// <param name="ref_epochs">Table of reference RINEX epochs</param>
        /// <param name="rov_epochs">Table of rover RINEX epochs</param>
        /// <param name="count">Count value stored with the solution</param>
        public solution(mivazo_corrections dlg, ref gpshome_position hp, 
            SVN svn, SVN_glo svnglo, gpsionospheric io,
            List<timeepoch> ref_epochs, List<timeepoch> rov_epochs, int index_ref, int index_rov,
            int count, hatch_list hatchlist, ave_list avelist)
        {
            this.ref_epochs = ref_epochs;
            this.rov_epochs = rov_epochs;
            this.index_ref = index_ref;
            this.index_rov = index_rov;
            // Both indices must be inside their lists or the List indexer throws
            // ArgumentOutOfRangeException before any other field is set.
            epoch_ref = ref_epochs[index_ref];
            epoch_rov = rov_epochs[index_rov];
            this.dlg = dlg;
            this.IO = io;
            this.hatchlist = hatchlist;
            this.avelist = avelist;

            // Reads the reference epoch's recorded position, so a reference epoch with a null pos
            // fails here with a NullReferenceException.
            approx_pos = epoch_ref.pos.ec;

            this.hp = hp;
            this.svn = svn;
            this.svnglo = svnglo;
            this.count = count;
        }
        /// <summary>
        /// Method to recalculate coordinate of rover when standalone has been selected
        /// </summary>
        private void Replace_withstandalone()
        {
            // Guard so the method does nothing unless the standalone option is set;
            // calculate_solution already checks the same flag before calling.
            if (!replace_with_standalone)
                return;

            // The standalone solver is built from the rover epoch alone, so no reference data
            // affects this result.
            standalone_solution sol = new standalone_solution(dlg, ref this.hp, 
                this.svn, this.svnglo, this.IO, epoch_rov, hatchlist, avelist);
            // Success is kept in standalone_ok, but the solver's results are copied below even
            // when it reports failure.
            standalone_ok = sol.calculate_solution();
            this.corrected = sol.Corrected;
            this.reference = sol.Reference;
            this.slist = sol.slist;
            this.rover = sol.Rover;
        }

        /// <summary>
        /// Method to calculate the rover's coordinates using a simple vector difference
        /// </summary>
        /// <returns></returns>
        private bool calculate_single_vector_solution()
        {
            double az = 0;
            double dist = 0;
            // Measures from the reference epoch's recorded position to the home position; az
            // receives the azimuth, and the returned value d1 is the length used below.
            double d1 = global_gps.distVincenty(epoch_ref.pos.ec, hp.ec, false, ref az, ref dist);
            // Moves the rover's recorded position along that same azimuth by d1, so the
            // reference's error vector is applied to the rover with the opposite sign.
            corrected = global_gps.destVincenty(epoch_rov.pos.ec, az, d1, false);

            rover = epoch_rov.pos.ec;
            reference = epoch_ref.pos.ec;

            // Diagnostic line format is time, latitude, longitude, altitude in degrees, the same
            // format as the single-difference path.
            if (output_position)
            {
                @global.WriteDiag(Trc.ToString() + "," + corrected.latdeg.ToString() + ","
                    + corrected.londeg.ToString() + "," + corrected.altdeg.ToString());
            }
            return true;
        }
 
        /// <summary>
        /// Top level method to calculate this solution for this project
        /// </summary>
        /// <returns></returns>
        public bool calculate_solution()
        {
            // The vector-shift route needs no satellite arrays, so it returns before they are
            // allocated.
            if (use_simple_vector_difference)
                return calculate_single_vector_solution();

            // Every per-satellite array is sized global_cor.satdim and indexed by PRN minus one;
            // eph holds 16 orbit terms and clk 5 clock terms per satellite.
            double[] ion = new double[8];
            double[] Xlla = new double[3];
            bool[] SV = new bool[global_cor.satdim];
            double[,] eph = new double[global_cor.satdim, 16];
            double[,] clk = new double[global_cor.satdim, 5];
            double[] Pref = new double[global_cor.satdim];
            double[] Prov = new double[global_cor.satdim];

            // The standalone path reports the result of the standalone calculation.
            if (replace_with_standalone)
            {
                Replace_withstandalone();
                return standalone_ok;
            }

            // A fresh coordinate is made so that nothing from an earlier epoch is left in
            // corrected if this one fails.
            corrected = new EarthCoordinate();

            // Fills the arrays and sets the inherited Trc; when it reports failure, a message box
            // is shown and the method returns false.
            if (singledif_input_phase_from_epoch(ref Xlla, ref Trc, ref SV, ref eph, ref clk, ref ion, ref Prov, ref Pref))
            {
                // reference position 
                double[] Xguess = new double[3];
                // Xguess holds the home position converted to Cartesian form.
                LLA2XYZ(hp.ec, Xguess);
                double[] Xr = new double[3];

                // Uses the rover's recorded position when the epoch has one and falls back to the
                // home position otherwise.
                if (epoch_rov.pos != null)
                {
                    LLA2XYZ(epoch_rov.pos.ec, Xr);
                }
                else
                {
                    LLA2XYZ(hp.ec, Xr);
                }

                // Used simple pseudorange calculation algorithm to start with
                try
                {
                    // Arguments are passed by position, so Xguess (the home position) fills the
                    // callee's Xr slot and is used for geometric ranges and elevations, while Xr
                    // (rover or home position) fills its Xguess slot and is the solver's starting
                    // estimate.
                    if (singldif_calc_phase(Xlla, Trc, Xguess, SV, Pref, Prov, eph, Xr))
                    {
                        // Xlla is in radians for latitude and longitude after XYZ2LLA in the
                        // callee, matching the latrad and lonrad properties.
                        corrected.latrad = Xlla[0];
                        corrected.lonrad = Xlla[1];
                        corrected.altrad = Xlla[2];
                        // The time stamp is the rover epoch's time of day, while Trc comes from
                        // the reference epoch.
                        corrected.tow = epoch_rov.ET.tod;

                        // Mirrors the choice made for Xr above, so the recorded rover position is
                        // the home position when the epoch has none.
                        rover = epoch_rov.pos != null ? epoch_rov.pos.ec : hp.ec;
                        reference = epoch_ref.pos.ec;
                        if (output_position)
                        {
                            @global.WriteDiag(Trc.ToString() + "," + corrected.latdeg.ToString() + ","
                                + corrected.londeg.ToString() + "," + corrected.altdeg.ToString());
                        }
                        if (output_comparison)
                        {
                            comparison(Trc, corrected, rover, epoch_ref.pos.ec);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    // Any exception from the conversion or solve makes the epoch fail quietly with
                    // false; corrected may hold partial values.
                    return false;
                }
            }
            else
            {
                MessageBox.Show("Unable to initialise the calculation procedure for some reason");
                return false;
            }
            return true;
       }

        /// <summary>
        /// Extract the relevant data from the rinex format epoch data
        /// in preparation for the simple pseudorange calculation algorithm.
        /// </summary>
        /// <param name="Xlla">Approximate LLA nearest location</param>
        /// <param name="Trc">Time of reception</param>
        /// <param name="SV">Satellites available indexed</param>
        /// <param name="eph">Ephemeris data</param>
        /// <param name="clk">clock data File</param>
        /// <param name="ion">ionosphia information</param>
        /// <param name="Prov">Rover Pseudoranges</param>
        /// <param name="Pref">Reference Pseudoranges</param>
        /// <returns> True if successful</returns>
        public bool singledif_input_phase_from_epoch(ref double[] Xlla, ref double Trc, ref bool[] SV,
            ref double[,] eph, ref double[,] clk, ref double[] ion, ref double[] Prov, ref double[] Pref)
        {
            // Reception time is the reference epoch's tow divided by 1000, so 345600000 becomes
            // 345600.0.
            Trc = epoch_ref.rec_time.tow / 1000.0;

            // The eight broadcast coefficients are copied only when the inherited ionospheric
            // member exists; otherwise ion keeps the zeros it was created with.
            if (this.ionospheric != null)
            {
                ion[0] = ionospheric.alpha0;
                ion[1] = ionospheric.alpha1;
                ion[2] = ionospheric.alpha2;
                ion[3] = ionospheric.alpha3;
                ion[4] = ionospheric.beta0;
                ion[5] = ionospheric.beta1;
                ion[6] = ionospheric.beta2;
                ion[7] = ionospheric.beta3;
            }

            // satcount and the three arrays are reset first so satellites from an earlier call
            // cannot stay marked as usable.
            satcount = 0;
            for (int n = 0; n < global_cor.satdim; n++)
            {
                SV[n] = false;
                Pref[n] = 0;
                Prov[n] = 0;
            }
            for (int n = 0; n < global_cor.satdim; n++)
            {
                int PRN = n + 1;
                gpsephemeris eph1 = find_ephemeris_at_prn(PRN);
                double pr1 = find_pseudorange_at_prn(epoch_ref,PRN);
                double pr2 = find_pseudorange_at_prn(epoch_rov,PRN);
                // A satellite is used only if an ephemeris exists for its PRN and both receivers
                // have a pseudorange; a NaN on either side leaves it unused with zero ranges.
                if (eph1 != null && !double.IsNaN(pr1) && !double.IsNaN(pr2))
                {
                    SV[n] = true;
                    // Smoothing applies only when both carrier ranges exist; if either is NaN, the
                    // raw code pseudoranges are used even when a filter is selected.
                    if (dlg.filter != filter_method.none)
                    {

                        // smooth pseudoranges
                        double carrier1 = find_carrierrange_at_prn(epoch_ref,PRN);
                        double carrier2 = find_carrierrange_at_prn(epoch_rov,PRN);
                        if (!double.IsNaN(carrier1) && !double.IsNaN(carrier2))
                        {
                            if (dlg.filter == filter_method.weighted)
                            {
                                // Reference and rover each have their own smoothing call on the
                                // same per-satellite hatchlist entry, so the two streams are
                                // smoothed separately.
                                pr1 = hatchlist[n].smooth_reference_weighted(pr1, carrier1, PRN, global_cor.debug_detail);
                                pr2 = hatchlist[n].smooth_rover_weighted(pr2, carrier2, PRN, global_cor.debug_detail);
                            }
                            else if (dlg.filter == filter_method.meandiff)
                            {
                                // The meandiff option ignores the measured values and takes
                                // pseudoranges from the shared global reference and rover lists
                                // for this epoch and PRN.
                                pr1 = global_cor.pr_refs.get_pseudorange(epoch_ref, PRN);
                                pr2 = global_cor.pr_rovs.get_pseudorange(epoch_rov, PRN);
                            }
                            else
                            {
                                pr1 = hatchlist[n].smooth_reference_hatch(pr1, carrier1, PRN, global_cor.debug_detail);
                                pr2 = hatchlist[n].smooth_rover_hatch(pr2, carrier2, PRN, global_cor.debug_detail);
                            }
                        }
                    }
                    // Pref and Prov are written for every satellite that passed the test above,
                    // smoothed or not, and satcount counts those satellites.
                    Pref[n] = pr1;
                    Prov[n] = pr2;
                    satcount++;
                    // Column order is fixed because satpos in singldif_calc_phase receives these
                    // 16 values as a row copied by index.
                    eph[n, 0] = eph1.crs;
                    eph[n, 1] = eph1.deln;
                    eph[n, 2] = eph1.m0;
                    eph[n, 3] = eph1.cuc;
                    eph[n, 4] = eph1.ecc;
                    eph[n, 5] = eph1.cus;
                    eph[n, 6] = eph1.rootA;
                    eph[n, 7] = eph1.toe;
                    eph[n, 8] = eph1.cic;
                    eph[n, 9] = eph1.omega0;
                    eph[n, 10] = eph1.cis;
                    eph[n, 11] = eph1.inc0;
                    eph[n, 12] = eph1.crc;
                    eph[n, 13] = eph1.argPer;
                    eph[n, 14] = eph1.omegaDot;
                    eph[n, 15] = eph1.incDot;
                    // The clock terms go into clk, which singldif_calc_phase does not take as an
                    // argument.
                    clk[n, 0] = eph1.tgd;
                    clk[n, 1] = eph1.toc;
                    clk[n, 2] = eph1.af0;
                    clk[n, 3] = eph1.af1;
                    clk[n, 4] = eph1.af2;

                    if (debug_ephemeris)
                    {
                        add("Ephemeris Sat no (prn) : " + PRN.ToString());
                        for (int m = 0; m < 16; m++)
                        {
                            @global.WriteDiag(m.ToString() + " " + eph[n, m].ToString("F5"));
                        }
                    }
                }
            }
            if (debug_clock)
            {
                for (int n = 0; n < global_cor.satdim; n++)
                {
                    if (SV[n])
                    {
                        int PRN = n + 1;
                        string line = "Clock for Sat no (prn) : " + PRN.ToString() + "  ";
                        for (int m = 0; m < 5; m++)
                        {
                            line = line + clk[n, m].ToString("F5") + "  ";
                        }
                        @global.WriteDiag(line);
                    }
                }
            }
            if (debug_pseudorange)
            {
                for (int n = 0; n < global_cor.satdim; n++)
                {
                    if (SV[n])
                    {
                        int PRN = n + 1;
                        // Difference is rover minus reference, in the same units as the
                        // pseudoranges.
                        double pdif = Prov[n] - Pref[n];
                        String x = "Time(m): " + Trc.ToString("F1") + " Pseudorange Sat no (prn) : " + PRN.ToString();
                        x = x + " rov: " + Prov[n].ToString("F5") + " ref: " + Pref[n].ToString("F5") + " dif: " + pdif.ToString("F5");
                        @global.WriteDiag(x);
                    }
                }
            }

            // A new array replaces the caller's through ref and holds the home position in
            // degrees; the callee overwrites it with the solved position.
            Xlla = new double[3];

            Xlla[0] = hp.ec.latdeg;
            Xlla[1] = hp.ec.londeg;
            Xlla[2] = hp.ec.altdeg;

            return true;
        }
        
        /// <summary>
        /// Main GPS calculation specifically for this project. Has methods to select different precision in the result.
        /// </summary>
        /// <param name="Xlla">LLA calculations from nearest found approximation LLA</param>
        /// <param name="Trc">Time of reception</param>
        /// <param name="Xr">Receiver position</param>
        /// <param name="SV">Satellite in view, indexed</param>
        /// <param name="Pref">Pseudorange references</param>
        /// <param name="Prov">Pseudorange rover</param>
        /// <param name="eph">Emphemeris data</param>
        /// <param name="Xguess">LLA of the nearest samples used in th differencem, not the final inout from the rover.</param>
        /// <returns></returns>
        public bool singldif_calc_phase(double[] Xlla, double Trc, double[] Xr, bool[] SV, 
            double[] Pref, double[] Prov, double[,] eph, double[] Xguess)
        {
            int n;

            double Rrs, dPmsc;
            bool status;
            double[] SatPosLLA = new double[3];
            double dt, xrot;
            double[,] satpos_data = new double[global_cor.satdim, 3];
            double[] Pmsc = new double[global_cor.satdim];
            double[] Xhat = new double[3];

            // Cors and slist are rebuilt for each call, so they describe only the satellites kept
            // for this epoch.
            Cors.clear();
            slist = new sat_list();

            // horizontal_error starts at -1 for this epoch and stays there if the method returns
            // before calc_error.
            horizontal_error = -1;

            for (n = 1; n <= global_cor.satdim; n++)
            {
                try
                {

                    if (SV[n - 1])
                    {
                        // Travel time is the reference pseudorange divided by c, and subtracting
                        // it from Trc gives the transmit time used for the orbit, e.g. 20,000,000
                        // m over about 299,792,458 m/s is about 0.0667 s.
                        dt = Pref[n - 1] / c;
                        xrot = Trc - dt;
                        double[] range_eph = new double[16];
                        for (int i = 0; i < 16; i++)
                            range_eph[i] = eph[n - 1, i];

                        double clockadd = 0;
                        if (debug_satcoord)
                        {
                            this.add("Sat: " + n.ToString());
                        }
                        satpos(range_eph, xrot, ref clockadd,SatPosLLA);
                        // The satellite position is turned about the z axis by Earth's rotation
                        // during the travel time, We times dt, so that it lies in the Earth-fixed
                        // frame at reception.
                        double Omegadot = dt * We;
                        satpos_data[n - 1, 0] = SatPosLLA[0] * Math.Cos(Omegadot) + SatPosLLA[1] * Math.Sin(Omegadot);
                        satpos_data[n - 1, 1] = SatPosLLA[1] * Math.Cos(Omegadot) - SatPosLLA[0] * Math.Sin(Omegadot);
                        satpos_data[n - 1, 2] = SatPosLLA[2];
                        this.add("TRC: " + Trc.ToString() + " SV     : " + n.ToString() + "," + satpos_data[n - 1, 0].ToString("F5")
                            + ", " + satpos_data[n - 1, 1].ToString("F5") + ", " + satpos_data[n - 1, 2].ToString("F5"));

                        double[] satpos2 = new double[3];
                        for (int i=0; i < 3; i++)
                            satpos2[i] = satpos_data[n - 1, i];

                        double az = 0;
                        El = 0;
                        status = false;
                        calcAzEl(satpos2, Xr, ref az, ref El, ref status);
                        sat_ob s = new sat_ob();
                        s.Prn = n;
                        s.Az = az;
                        s.El = El;
                        s.Status = status;

                        // Satellites whose azimuth and elevation could not be computed or that sit
                        // below min_elevation are cleared in SV, Pref and Prov, so solve skips
                        // them and the caller's arrays show the drop.
                        if (!status || s.El < min_elevation)
                        {
                            SV[n - 1] = false;
                            Pref[n - 1] = 0;
                            Prov[n - 1] = 0;
                        }
                        else
                        {
                            slist.add(s);
                            // Rrs is the straight-line distance from the Xr position to the
                            // satellite, the geometric range treated as true.
                            Rrs = Math.Sqrt((Xr[0] - satpos_data[n - 1, 0]) * (Xr[0] - satpos_data[n - 1, 0])
                            + (Xr[1] - satpos_data[n - 1, 1]) * (Xr[1] - satpos_data[n - 1, 1])
                            + (Xr[2] - satpos_data[n - 1, 2]) * (Xr[2] - satpos_data[n - 1, 2]));

                            // dPmsc is the reference's range error, geometric minus measured: with
                            // Rrs 20,000,010 and Pref 20,000,030 it is -20.
                            dPmsc = Rrs - Pref[n - 1];

                            // Applying that error to the rover range cancels errors common to both
                            // receivers: Prov 20,000,500 with dPmsc -20 gives Pmsc 20,000,480.
                            Pmsc[n - 1] = Prov[n - 1] + dPmsc;


                            Cors.add("corrections prn: " + n.ToString() + " Rrs: " + Rrs.ToString("F5") + " Pref: " + Pref[n - 1].ToString("F5")
                                    + " Prov: " + Prov[n - 1].ToString("F5") + " Pmsc: " + Pmsc[n - 1].ToString("F5") + " adjustment: " + dPmsc.ToString("F5")
                                    );
                            if (debug_matrix)
                            {
                                @global.diagnostic("corrections prn: " + n.ToString("F5") + " Rrs: " + Rrs.ToString("F5") + " Pref: " + Pref[n - 1].ToString("F5")
                                    + " Prov: " + Prov[n - 1].ToString("F5") + " Pmsc: " + Pmsc[n - 1].ToString("F5") + " adjustment: " + dPmsc.ToString("F5")
                                    );
                                
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Xhat starts from the Xguess argument and is the estimate that solve refines.
            for (n = 1; n <= 3; n++)
            {
                Xhat[n - 1] = Xguess[n - 1];
            }
            double max_delta = 0;
            // solve works only on satellites still set in SV, using their rotated positions and
            // corrected ranges; on failure a message is logged and no position is produced.
            status = solve(satpos_data, SV, Pmsc, Xhat, ref max_delta, use_decimals);
            if (!status)
            {
                this.add("Error in solve - check input data");
                return false;
            }
            // Xhat is turned back to latitude, longitude and altitude, with angles in radians,
            // which is why they are scaled to degrees for display and calc_error.
            XYZ2LLA(Xhat, Xlla);
            double rLat = Xlla[0] * 180.0 / Math.PI;
            double rLon = Xlla[1] * 180.0 / Math.PI;
            double rAlt = Xlla[2];
            this.add("Pos LLA: " + @global.Display_DMS(rLat, true) + ", " + @global.Display_DMS(rLon, false) + ", " + rAlt.ToString("F4"));
            calc_error(Xlla[0] * 180.0 / Math.PI, Xlla[1] * 180.0 / Math.PI, Xlla[2]);
            return true;
        }
        List<string> output = new List<string>();
        /// <summary>
        /// Method to calculate the difference between the rover coordinate and the marked position.
        /// </summary>
        /// <param name="time">Epoch time in seconds</param>
        /// <param name="corrected">Corrected ECEF for rove</param>
        /// <param name="rover">Raw rover ECEF</param>
        /// <param name="reference">Reference ECEF (marked)</param>
        private void comparison(double time, EarthCoordinate corrected, EarthCoordinate rover, EarthCoordinate reference)
        {
            // Each of the three positions is measured against the home position with diff2d, and
            // the line written is time then corrected, rover and reference differences.
            double diff_corrected = diff2d(corrected, hp.ec);
            double diff_rover = diff2d(rover, hp.ec);
            double diff_ref = diff2d(reference, hp.ec);
            @global.WriteDiag(time.ToString("F1") + "," + diff_corrected.ToString() + "," + diff_rover.ToString() + "," + diff_ref.ToString());
        }
        private void comparison_end()
        {
            
        }
    }
}
