/*
 * Computes a standalone position fix for one receiver epoch from satellite ephemerides and
 * pseudoranges. calculate_solution drives calculate_solution_sub. That method first calls
 * stdalone_input_phase_from_epoch to gather the ionospheric coefficients, the usable satellites,
 * their pseudoranges (raw or filtered), the ephemeris and clock terms and a start position. It
 * then passes these to stdalone_calc_phase. That method runs two passes of satellite positioning,
 * range correction and least-squares solving, and writes the final latitude, longitude and height
 * back into the array it was given. determine_mean_and_sd keeps running statistics across
 * successive fixes.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using Ionic.Zip;
using GISRecorder2;

namespace WelbeLor
{
    class standalone_solution : solbase
    {
        /// <summary>
        /// Count of calls to determine_mean_and_sd that are skipped before statistics start; it is
        /// decremented on every call and never reset here.
        /// </summary>
        private int avoid_first = 8;

        /// <summary>
        /// Running statistics of this object's own fixes: latitude, longitude, altitude and
        /// satellites used per sample.
        /// </summary>
        public stats mylat = new stats();
        public stats mylon = new stats();
        public stats myalt = new stats();
        public stats mysats = new stats();

        /// <summary>
        /// Running statistics of the geo_pos position, kept beside the own-fix statistics so the
        /// two means can be compared.
        /// </summary>
        public stats gmlat = new stats();
        public stats gmlon = new stats();
        public stats gmalt = new stats();
        public stats gmsats = new stats();

        private List<string> output = new List<string>();

        /// <summary>
        /// Builds a solver around the fixed MY_LAT, MY_LON and MY_ALT home position, with no epoch,
        /// ephemerides or ionospheric data attached, so calculate_solution_sub returns false until
        /// ionospheric is set.
        /// </summary>
        public standalone_solution()
        {
            hp = new gpshome_position(new GISRecorder2.EarthCoordinate(MY_LAT, MY_LON, MY_ALT));
            setup();
        }

        /// <summary>
        /// Wires the solver to one reference epoch and the shared ephemeris, ionospheric and
        /// smoothing lists. No rover epoch is used, so epoch_rov is left null.
        /// </summary>
        public standalone_solution(mivazo_corrections dlg, ref gpshome_position hp, SVN svn, SVN_glo svnglo, gpsionospheric io, timeepoch epoch_ref, hatch_list hatchlist, ave_list avelist)
        {
            this.dlg = dlg;
            this.hatchlist = hatchlist;
            this.avelist = avelist;
            // The start position for the solve is the epoch's own reported position when present,
            // otherwise the home position.
            if (epoch_ref.pos != null)
            {
                this.approx_pos = epoch_ref.pos.ec;
            }
            else
            {
                this.approx_pos = hp.ec;
            }
            this.hp = hp;
            this.svn = svn;
            this.svnglo = svnglo;
            this.ionospheric = io;
            this.epoch_ref = epoch_ref;
            this.epoch_rov = null;
            setup();
        }

        /// <summary>
        /// Returns the result of a single solve in normal mode. In exclude mode it returns true
        /// whatever the individual solves report.
        /// </summary>
        public bool calculate_solution()
        {
            if (exclude_mode == false)
            {
                exclude_current = 0;
                return calculate_solution_sub();
            }
            else
            {
                // Exclude mode solves once with exclude_current at 0, then once more for each
                // satellite number in the epoch, setting exclude_current to that number. For sats
                // numbered 5 and 12 that gives three solves: 0, 5 and 12.
                exclude_current = 0;
                calculate_solution_sub();
                if (epoch_ref.sats != null)
                {
                    foreach (int i in epoch_ref.sats.satno)
                    {
                        exclude_current = i;
                        calculate_solution_sub();
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Argument order matters here. The local xyz is passed into the parameter named Xlla, and
        /// the 8-slot local Xlla is passed into the ion parameter. After the input step, xyz holds
        /// the start position in degrees and metres, and Xlla holds the eight alpha and beta
        /// coefficients.
        /// </summary>
        public bool calculate_solution_sub()
        {
            double[] Xlla = new double[8];
            double[] xyz = new double[3];
            bool[] SV = new bool[global_cor.satdim];
            double[,] eph = new double[global_cor.satdim, 16];
            double[,] clk = new double[global_cor.satdim, 5];
            double Trc = 0;
            double[] Pref = new double[global_cor.satdim];

            // Without ionospheric coefficients nothing is computed and no state is touched.
            if (this.ionospheric == null)
            {
                return false;
            }

            // This checks epoch_ref.pos for null before use, as is done further down.
            if (epoch_ref.pos != null && epoch_ref.pos.ec.KMLpoint == true)
            {
                add("**************************KMLPOINT**************************");
            }
            // Trc is passed but is neither set here nor read by the solve, which takes its time
            // from epoch_ref.rec_time instead.
            stdalone_input_phase_from_epoch(ref xyz, ref Trc, ref SV, ref eph, ref clk, ref Xlla, ref Pref);

            // corrected is replaced on every call, so a failed solve leaves a default coordinate
            // rather than the previous fix.
            corrected = new GISRecorder2.EarthCoordinate();
            if (stdalone_calc_phase(xyz, Trc, SV, eph, clk, Xlla, Pref, svnglo, epoch_ref) == true)
            {
                // stdalone_calc_phase modifies the xyz array in place: it converts entries 0 and 1
                // to radians and then overwrites them with the pass 2 result, so these are
                // latitude and longitude in radians plus height.
                corrected.latrad = xyz[0];
                corrected.lonrad = xyz[1];
                corrected.altrad = xyz[2];
                // Rover and reference both point at the epoch's own position, because this
                // solution uses a single receiver.
                if (epoch_ref.pos != null)
                {
                    rover = epoch_ref.pos.ec;
                    reference = epoch_ref.pos.ec;
                    corrected.tow = epoch_ref.ET.tod;
                }
                if (output_position == true)
                {
                    global.WriteDiag(Trc.ToString() + "," + GISRecorder2.global.Display_DMS(corrected.latdeg, true) + "," +
                            GISRecorder2.global.Display_DMS(corrected.londeg, false) + "," +
                                corrected.altdeg.ToString("F4"));
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Logs the raw azimuth and elevation arrays carried by the reference epoch, when they
        /// exist.
        /// </summary>
        public void debug_output_az_el()
        {
            if (epoch_ref == null)
                return;

            if (epoch_ref.azim != null)
            {
                string s = "Azimuths of sats are: ";
                foreach (byte az in epoch_ref.azim.az)
                {
                    // Each azimuth byte is doubled before printing; a stored 90 prints as 180.
                    int bearing = (int)Convert.ToUInt32(2 * az);
                    s = s + " " + bearing.ToString();
                }
                add(s);
            }

            if (epoch_ref.elev != null)
            {
                string s = "Elevations of sats are: ";
                foreach (sbyte el in epoch_ref.elev.el)
                {
                    int elev = Convert.ToInt32(el);
                    if (elev > 127)
                        elev = elev - 256;
                    s = s + " " + elev.ToString();
                }
                add(s);
            }
        }

        /// <summary>
        /// Derives two ratios from a and b: (a²−b²)/a² into e1sqr and (a²−b²)/b² into e2sqr. Both
        /// constructors call it last.
        /// </summary>
        private void setup()
        {
            this.e1sqr = ((a * a) - (b * b)) / (a * a);
            this.e2sqr = ((a * a) - (b * b)) / (b * b);
            // Fresh statistics objects mean every solver instance starts its averages from zero
            // samples.
            this.mylat = new stats();
            this.mylon = new stats();
            this.myalt = new stats();
            this.mysats = new stats();
            this.gmlat = new stats();
            this.gmlon = new stats();
            this.gmalt = new stats();
            this.gmsats = new stats();

        }

        /// <summary>
        /// Logs the start position and, for each active satellite, its position and range. It only
        /// scans slots 1 to 32, whatever global_cor.satdim is.
        /// </summary>
        private void diag_solve(double[,] Xs, bool[] SV, double[] P, double[] Xr)
        {
            int j;

            add("Solve start data ---------------->");
            add("Xr(start) (x,y,z): " + Xr[0].ToString() + "," + Xr[1].ToString() + "," + Xr[2].ToString());
            for (j = 1; j <= 32; j++)
            {
                if (SV[j - 1] == true)
                    add("SV (x,y,z), PR : " + j.ToString() + "," + Xs[j - 1, 0].ToString() + "," +
                    Xs[j - 1, 1].ToString() + "," + Xs[j - 1, 2].ToString() +
                    " PR: " + P[j - 1].ToString());
            }
        }

        /// <summary>
        /// Finds the first line that starts with key and returns the run of lines directly after it
        /// whose first space-separated token parses as a number. An empty list is returned if the
        /// key is absent or the next line is not numeric.
        /// </summary>
        private List<string> data_from_key(string key, List<string> completelist)
        {
            List<string> rlist = new List<string>();
            int idx = -1;
            // Only the first matching line counts; later lines with the same key are ignored.
            for (int i = 0; i < completelist.Count; i++)
            {
                if (completelist[i].StartsWith(key))
                {
                    idx = i;
                    break;
                }
            }

            // Collection stops at the first line whose leading token fails to parse. For example,
            // given "POS", "1.5 2", "3 4", "END", "5" and key "POS", the result is the two lines
            // "1.5 2" and "3 4".
            if (idx >= 0)
            {
                idx++;
                bool isnum = true;
                do
                {
                    if (idx < completelist.Count)
                    {
                        char[] sep = { ' ' };
                        string[] data = completelist[idx].Split(sep);
                        if (data.Length > 0)
                        {
                            // An empty line or one starting with a space gives an empty first
                            // token, which fails to parse and ends the run.
                            try
                            {
                                data[0].Trim();
                                double unused = double.Parse(data[0]);
                                rlist.Add(completelist[idx]);
                                isnum = true;
                            }
                            catch
                            {
                                isnum = false;
                            }
                        }
                    }
                    idx++;
                }
                while (idx < completelist.Count && isnum == true);
            }
            return rlist;
        }

        /// <summary>
        /// Returns NaN when the index is outside the list or the entry is not a valid double, so
        /// callers must check with double.IsNaN rather than catching an exception.
        /// </summary>
        private double get_double(List<string> vals, int index)
        {
            if (index < 0 || index >= vals.Count)
                return double.NaN;
            if (!GISRecorder2.global.isvaliddouble(vals[index]))
                return double.NaN;
            return GISRecorder2.global.getdouble(vals[index]);

        }

        /// <summary>
        /// Same NaN convention as the list overload, applied to a single string.
        /// </summary>
        private double get_double(string vals)
        {
            if (!GISRecorder2.global.isvaliddouble(vals))
                return double.NaN;
            return GISRecorder2.global.getdouble(vals);

        }

        /// <summary>
        /// Returns int.MinValue as the marker for an invalid integer string.
        /// </summary>
        private int get_int(string vals)
        {
            if (!GISRecorder2.global.isvalidint(vals))
                return int.MinValue;
            return GISRecorder2.global.getint(vals);
        }

        /// <summary>
        /// Fills the caller's arrays for one epoch. ion receives the eight coefficients, SV marks
        /// each PRN slot that has both a pseudorange and a carrier range plus a matching ephemeris,
        /// and Pref holds the range used for that slot. eph and clk receive 16 orbit terms and 5
        /// clock terms per slot, and Xlla is replaced with the start position in degrees and
        /// metres. Returns true in every case.
        /// </summary>
        public bool stdalone_input_phase_from_epoch(ref double[] Xlla, ref double Trc, ref bool[] SV, ref double[,] eph, ref double[,] clk,
            ref double[] ion, ref double[] Pref)
        {
            int j, k;

            // ion must have at least eight slots; when ionospheric is null its contents are left
            // as they were.
            if (ionospheric != null)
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
            // Clearing SV, Pref and satcount first ensures slots that are not filled in this epoch
            // carry nothing from an earlier call.
            this.satcount = 0;
            for (j = 0; j < global_cor.satdim; j++)
            {
                SV[j] = false;
                Pref[j] = 0.0;
            }

            for (j = 0; j < global_cor.satdim; j++)
            {
                // Slot j holds PRN j+1, so slot 0 is PRN 1.
                int prn = (int)Convert.ToUInt32(j + 1);
                gpsephemeris e = find_ephemeris_at_prn(prn);
                double pr = find_pseudorange_at_prn(epoch_ref, prn);
                double cr = find_carrierrange_at_prn(epoch_ref, prn);
                // When GLONASS is included, the GLONASS ephemeris for the same number is checked
                // before the GPS one. If both are found, the GPS block below runs afterwards and
                // its values for SV and Pref are the ones kept.
                if (global_cor.glonass_include)
                {
                    gloephemeris eg = find_glonass_ephemeris_at_prn(prn);
                    if (eg != null && !double.IsNaN(pr) && !double.IsNaN(cr))
                    {
                        // The filter setting picks the range used. meandiff takes the value from
                        // global_cor.pr_refs, none keeps the raw pseudorange, and any other value
                        // smooths it with the carrier range through this slot's entry in
                        // hatchlist.
                        if (this.dlg.filter == filter_method.meandiff)
                        {
                            pr = global_cor.pr_refs.get_pseudorange(epoch_ref, prn);
                        }
                        else if (this.dlg.filter != filter_method.none)
                        {
                            double hpr = hatchlist[j].smooth_reference_hatch(pr, cr, prn, global_cor.debug_detail);
                            double hdiff = hpr - pr;
                            add("(glonass) new pr: " + hpr.ToString("F3") + " old pr: " + pr.ToString("F3")
                            + " crange: " + cr.ToString("F3") + " diff: " + hdiff.ToString("F3"));
                            pr = hpr;
                        }
                        SV[j] = true;
                        Pref[j] = pr;
                        satcount++;
                    }
                }

                // A satellite is used only when its ephemeris exists and neither range is NaN; a
                // missing carrier range drops it even when no filtering is selected.
                if (e != null && !double.IsNaN(pr) && !double.IsNaN(cr))
                {
                    if (this.dlg.filter == filter_method.meandiff)
                    {
                        pr = global_cor.pr_refs.get_pseudorange(epoch_ref, prn);
                    }
                    else if (this.dlg.filter != filter_method.none)
                    {
                        double hpr = hatchlist[j].smooth_reference_hatch(pr, cr, prn, global_cor.debug_detail);
                        double hdiff = hpr - pr;
                        add("new pr: " + hpr.ToString("F3") + " old pr: " + pr.ToString("F3")
                        + " crange: " + cr.ToString("F3") + " diff: " + hdiff.ToString("F3"));
                        pr = hpr;
                    }
                    SV[j] = true;
                    Pref[j] = pr;
                    satcount++;

                    // The column order here is the index order stdalone_calc_phase copies into the
                    // 16-term array passed to satpos.
                    eph[j, 0] = e.crs;
                    eph[j, 1] = e.deln;
                    eph[j, 2] = e.m0;
                    eph[j, 3] = e.cuc;
                    eph[j, 4] = e.ecc;
                    eph[j, 5] = e.cus;
                    eph[j, 6] = e.rootA;
                    eph[j, 7] = e.toe;
                    eph[j, 8] = e.cic;
                    eph[j, 9] = e.omega0;
                    eph[j, 10] = e.cis;
                    eph[j, 11] = e.inc0;
                    eph[j, 12] = e.crc;
                    eph[j, 13] = e.argPer;
                    eph[j, 14] = e.omegaDot;
                    eph[j, 15] = e.incDot;

                    // Clock columns are tgd, toc, af0, af1 and af2, the order the dtr formula in
                    // stdalone_calc_phase reads them in.
                    clk[j, 0] = e.tgd;
                    clk[j, 1] = e.toc;
                    clk[j, 2] = e.af0;
                    clk[j, 3] = e.af1;
                    clk[j, 4] = e.af2;
                    if (debug_ephemeris == true)
                    {
                        global.WriteDiag("Ephemeris Sat no (prn) : " + prn.ToString());
                        for (k = 0; k < 16; k++)
                        {
                            global.WriteDiag(k.ToString() + ", " + eph[j, k].ToString("F5"));
                        }
                    }
                }
            }

            if (debug_clock == true)
            {
                for (j = 0; j < global_cor.satdim; j++)
                {
                    if (SV[j] != false)
                    {
                        int prn = j + 1;
                        string output = "Clock for Sat no (prn) : " + prn.ToString() + "  ";
                        for (k = 0; k < 5; k++)
                        {
                            output += clk[j, k].ToString("F5") + "  ";
                        }

                        global.WriteDiag(output);
                    }
                }
            }
            if (debug_pseudorange == true)
            {
                for (j = 0; j < global_cor.satdim; j++)
                {
                    if (SV[j] != false)
                    {
                        int prn = j + 1;
                        string output = "Pseudorange Sat no (prn) : " + prn.ToString();
                        output = output + " ref: " + Pref[j].ToString("F5");

                        global.WriteDiag(output);
                    }
                }
            }

            // Because Xlla is a ref parameter, a new three-element array replaces the caller's
            // array rather than filling it.
            Xlla = new double[3];
            Xlla[0] = this.approx_pos.latdeg;
            Xlla[1] = this.approx_pos.londeg;
            Xlla[2] = this.approx_pos.altdeg;

            return true;
        }

        /// <summary>
        /// Two-pass position solve. Pass 1 assumes a fixed travel time and starts from the
        /// approximate position. Pass 2 recomputes travel times from the pass 1 ranges and clock
        /// term, applies the elevation mask and solves again. Xlla is read as degrees and metres on
        /// entry and holds the pass 2 result in radians and metres on return. Returns false if pass
        /// 1 fails in calcAzEl, or if either solve fails.
        /// </summary>
        public bool stdalone_calc_phase(double[] Xlla, double Trc, bool[] SV, double[,] eph, double[,] clk,
            double[] ion, double[] Praw, SVN_glo svnglo, timeepoch te)
        {
            output.Clear();

            bool status;
            int i;
            double[] xyz = new double[3];
            double tr;
            double dtr, correc, tcorr, tropo, pr_corr;
            // Initial signal travel-time guess in seconds for pass 1; it is reset to this value
            // for every satellite in that pass.
            double s2d = 0.075;
            double[,] Xs = new double[global_cor.satdim, 3];
            double[] AZ = new double[global_cor.satdim];
            double[] EL = new double[global_cor.satdim];
            double[] P0 = new double[global_cor.satdim];

            double[] Xr = new double[3];
            double[] xyzVect = new double[3];
            double[] sat_AZEL = new double[3];

            slist = new sat_list();
            // horizontal_error is reset to -1.0 at the start of every run.
            this.horizontal_error = -1.0;
            add("Xlla[0] (lat_deg): )", Xlla[0]);
            add("Xlla[1] (lon_deg): )", Xlla[1]);
            add("Xlla[2] (alt_deg): )", Xlla[2]);

            // Only latitude and longitude are converted to radians; the height stays in metres for
            // LLA2XYZ.
            Xlla[0] = Xlla[0] * Math.PI / 180.0;
            Xlla[1] = Xlla[1] * Math.PI / 180.0;

            // Xr becomes the earth-centred start position, which both solve calls refine in place.
            LLA2XYZ(Xlla, Xr);

            add("Xr[0] (x): )", Xr[0]);
            add("Xr[1] (y): )", Xr[1]);
            add("Xr[2] (z): )", Xr[2]);

            double dclk = 0;
            double lat = 0;
            double lon = 0;
            double height = 0;

            add("________________________________________________________________");
            add("PASS 1");
            add("Xlla[0] (lat_rad): )", Xlla[0]);
            add("Xlla[1] (lon_rad): )", Xlla[1]);
            add("Xlla[2] (alt_rad): )", Xlla[2]);

            // The receiver time comes from the epoch's rec_time.tow divided by 1000, so the Trc
            // argument is overwritten. For example, tow 345600000 gives 345600.
            Trc = epoch_ref.rec_time.tow / 1000.0;
            //need to remove previous az and el so
            //unhealthy sats do not have old values
            for (i = 0; i < global_cor.satdim; i++)
            {
                AZ[i] = 0.0;
                EL[i] = 0.0;
            }

            debug_output_az_el();

            // Only PRNs that are outside svnglo (or every PRN when GLONASS is off) and that SV
            // marks go through satellite positioning and correction here.
            for (int prnno = 1; prnno <= global_cor.satdim; prnno++)
            {
                s2d = 0.075;
                int foundit = -1;

                if (global_cor.glonass_include == true && (foundit = svnglo.Has_PRN(prnno)) >= 0)
                {
                    gloephemeris ge = svnglo.get_gloephemeris(prnno);
                    if (ge != null && ge.healthy_and_within_limits(te.glonass_time_of_day / 1000.0))
                    {
                        SV[prnno - 1] = false;
                    }
                    else
                    {
                        SV[prnno - 1] = false;
                    }
                }
                else if (SV[prnno - 1] == true) //avoid No signals
                {
                    // Transmit time is the receive time less the assumed travel time. satpos gives
                    // the satellite position at that time and its own clock term, dtsv.
                    tr = Trc - s2d;
                    double[] e = new double[16];
                    for (i = 0; i < 16; i++)
                        e[i] = eph[prnno - 1, i];
                    double dtsv = 0.0;
                    satpos(e, tr, ref dtsv, xyz);

                    // Rotates the satellite position about the z axis by the angle s2d·We,
                    // carrying it into the frame in use at reception time; z is unchanged.
                    double omegae_dot_t = s2d * We;
                    Xs[prnno - 1, 0] = xyz[0] * Math.Cos(omegae_dot_t) + (xyz[1] * Math.Sin(omegae_dot_t));
                    Xs[prnno - 1, 1] = xyz[1] * Math.Cos(omegae_dot_t) - xyz[0] * Math.Sin(omegae_dot_t);
                    Xs[prnno - 1, 2] = xyz[2];

                    for (i = 0; i < 3; i++)
                        sat_AZEL[i] = Xs[prnno - 1, i];

                    double el = 0.0;
                    double az = 0.0;

                    // In pass 1 a failed azimuth and elevation calculation aborts the whole solve,
                    // while pass 2 only drops that satellite.
                    status = false;
                    calcAzEl(sat_AZEL, Xr, ref az, ref el, ref status);
                    if (status == false)
                    {
                        add("Error in calcAzEl - check input data");
                        SV[prnno - 1] = false;
                        return false;
                    }

                    AZ[prnno - 1] = az;
                    EL[prnno - 1] = el;
                    add("Az, El : " + (prnno).ToString() + ", " +
                        (AZ[prnno - 1] * 180.0 / Math.PI).ToString("F5") + ", " + (EL[prnno - 1] * 180.0 / Math.PI).ToString("F5"));

                    // Satellite clock offset in seconds: clk[2] + clk[3]*(tr-clk[1]) +
                    // clk[4]*(tr-clk[1])^2 + dtsv - clk[0]. Columns follow the clk fill order tgd,
                    // toc, af0, af1, af2. Multiplied by c this becomes metres in the pseudorange
                    // correction.
                    dtr = clk[prnno - 1, 2] +
                             (clk[prnno - 1, 3] * (tr - clk[prnno - 1, 1])) +
                             (clk[prnno - 1, 4] * (tr - clk[prnno - 1, 1]) * (tr - clk[prnno - 1, 1])) +
                             dtsv - clk[prnno - 1, 0];

                    lat = Xlla[0];
                    lon = Xlla[1];

                    correc = ionocorr(ion, lat, lon, az, el, tr);

                    tropo = tropocorr(el);

                    add("Corr   : " + prnno.ToString() + ", " + (dtr * c).ToString("F5") +
                        ", " + (correc * c).ToString("F5") + ", " + tropo.ToString("F5"));

                    // dlg.method 0 subtracts the ionospheric delay in metres; any other value adds
                    // it.
                    tcorr = 0.0;
                    if ((int)dlg.method == 0)
                    {
                        tcorr = -(correc * c);
                    }
                    else
                    {
                        tcorr = (correc * c);
                    }
                    // The corrected range is the raw range plus the satellite clock term in
                    // metres, plus the signed ionospheric term, minus the tropospheric delay.
                    pr_corr = dtr * c + tcorr - tropo;
                    P0[prnno - 1] = Praw[prnno - 1] + pr_corr;
                }
            }

            /////////////////////////pass 1
            dclk = 0.0;
            // First least-squares pass from the approximate position in Xr. dclk starts at 0 and
            // comes back as the receiver clock term in metres, which pass 2 reuses.
            status = solve(Xs, SV, P0, Xr, ref dclk, false);
            if (status == false)
            {
                add("*********************************");
                for (i = 0; i < global_cor.satdim; i++)
                    if (SV[i] == true)
                        add("sat_xyz(" + i.ToString() + ") = (" + Xs[i, 0].ToString("F3") + "," + Xs[i, 1].ToString("F3") +
                            "," + Xs[i, 2].ToString("F3") + ") r = " + P0[i].ToString("F3") + " usr_xyz=( " + Xr[0].ToString("F3") +
                            "," + Xr[1].ToString("F3") + "," + Xr[2].ToString("F3") + ") dclk = " + dclk.ToString() +
                            " status= " + status.ToString());
                add("Error in solve 1 - check input data\n");
                add("***********************************");
                return false;
            }
            add("Pos XYZ: " + Xr[0].ToString("F5") + "," + Xr[1].ToString("F5") + "," + Xr[2].ToString("F5") +
            ", dclk: " + dclk.ToString("F5"));

            // After this call Xlla holds the pass 1 position in radians and metres, which pass 2
            // then uses as the latitude and longitude for its ionospheric correction.
            XYZ2LLA(Xr, Xlla);

            lat = Xlla[0] * 180.0 / Math.PI;
            lon = Xlla[1] * 180.0 / Math.PI;
            height = Xlla[2];

            add("======================================================");
            add("PASS1 Pos LLA: " + GISRecorder2.global.Display_DMS(lat, true) + ", " + GISRecorder2.global.Display_DMS(lon, false)
            + ", " + height.ToString("F4"));
            add("======================================================");

            add("PASS 2");

            for (int prnno = 1; prnno <= global_cor.satdim; prnno++)
            {
                // Pass 2 takes the travel time from the pass 1 range plus clock term. For example,
                // P0 = 21,000,000 m and dclk = 0 gives 21e6 / 299,792,458 ≈ 0.07005 s.
                s2d = (P0[prnno - 1] + dclk) / c;
                int foundit = -1;

                // Pass 2 handles PRNs in svnglo the same way as pass 1.
                if (global_cor.glonass_include == true && (foundit = svnglo.Has_PRN(prnno)) >= 0)
                {
                    gloephemeris ge = svnglo.get_gloephemeris(prnno);
                    if (ge != null && ge.healthy_and_within_limits(te.glonass_time_of_day / 1000.0))
                    {
                        SV[prnno - 1] = false;
                    }
                    else
                    {
                        SV[prnno - 1] = false;
                    }
                }
                else if (SV[prnno - 1] == true) //avoid No signals
                {
                    // Unlike pass 1, the transmit time here uses the per-satellite travel time
                    // computed above, so satellite positions and rotation angles are refined.
                    tr = Trc - s2d;
                    double[] e = new double[16];
                    for (i = 0; i < 16; i++)
                        e[i] = eph[prnno - 1, i];
                    double dtsv = 0.0;
                    satpos(e, tr, ref dtsv, xyz);

                    double omegae_dot_t = s2d * We;
                    Xs[prnno - 1, 0] = xyz[0] * Math.Cos(omegae_dot_t) + (xyz[1] * Math.Sin(omegae_dot_t));
                    Xs[prnno - 1, 1] = xyz[1] * Math.Cos(omegae_dot_t) - xyz[0] * Math.Sin(omegae_dot_t);
                    Xs[prnno - 1, 2] = xyz[2];

                    xyzVect = new double[3];
                    for (i = 0; i < 3; i++)
                        xyzVect[i] = Xs[prnno - 1, i];

                    double el = 0.0;
                    double az = 0.0;

                    status = false;
                    calcAzEl(xyzVect, Xr, ref az, ref el, ref status);
                    // A failed azimuth and elevation calculation here removes the satellite from
                    // SV, so the second solve ignores it.
                    if (status == false)
                    {
                        add("Error in calcAzEl - check input data");
                        SV[prnno - 1] = false;
                    }
                    else
                    {
                        sat_ob sat = new sat_ob();
                        sat.Prn = prnno;
                        sat.Az = az;
                        sat.El = el;
                        sat.Status = status;
                        // The elevation mask is applied only in pass 2, to el as calcAzEl returned
                        // it. Satellites below the mask are dropped from SV; the others are added
                        // to slist.
                        if (sat.El < dlg.elevation_mask)
                        {
                            SV[prnno - 1] = false;
                        }
                        else
                        {
                            slist.add(sat);

                            add("Az, El : " + (prnno).ToString() + "," +
                                (az * 180.0 / Math.PI).ToString("F5") + ", " + (el * 180.0 / Math.PI).ToString("F5"));

                            dtr = clk[prnno - 1, 2] +
                                     (clk[prnno - 1, 3] * (tr - clk[prnno - 1, 1])) +
                                     (clk[prnno - 1, 4] * (tr - clk[prnno - 1, 1]) * (tr - clk[prnno - 1, 1])) +
                                     dtsv - clk[prnno - 1, 0];

                            lat = Xlla[0];
                            lon = Xlla[1];

                            // Pass 2 uses the ionocorr overload that returns its result through
                            // correc.
                            correc = 0.0;
                            ionocorr(ion, lat, lon, az, el, tr, ref correc);

                            // Tropospheric delay in metres from elevation in radians. At el = π/2
                            // both sines are about 1, giving 2.312 + 0.084 ≈ 2.396. At el = 0.1745
                            // the terms are about 12.92 and 0.478, giving about 13.40.
                            tropo = 2.312 / Math.Sin(Math.Sqrt(el * el + 0.001904)) +
                            0.084 / Math.Sin(Math.Sqrt(el * el + 0.0006854));

                            add("Corr   : " + prnno.ToString() + ", " + (dtr * c).ToString("F5") +
                                ", " + (correc * c).ToString("F5") + ", " + tropo.ToString("F5"));

                            tcorr = 0.0;

                            if ((int)dlg.method == 0)
                            {
                                tcorr = -(correc * c);
                            }
                            else
                            {
                                tcorr = (correc * c);
                            }

                            // Unlike pass 1, dclk from pass 1 is added here. solve receives this
                            // range along with the same dclk reference.
                            P0[prnno - 1] = Praw[prnno - 1] + dtr * c + tcorr - tropo + dclk;
                        }
                    }
                }
            }

            // This solve uses the pass 2 satellite positions, ranges and masked SV, and again
            // updates Xr and dclk in place.
            status = solve(Xs, SV, P0, Xr, ref dclk, false);
            if (status == false)
            {
                add("Error in solve 2 - check input data");
                return false;
            }
            add("Pos XYZ: " + Xr[0].ToString("F5") + ", " + Xr[1].ToString("F5") + ", " + Xr[2].ToString("F5") +
            ", dclk: " + dclk.ToString("F5"));

            // Xlla now carries the final result that calculate_solution_sub reads back from its
            // xyz array.
            XYZ2LLA(Xr, Xlla);

            lat = Xlla[0] * 180.0 / Math.PI;
            lon = Xlla[1] * 180.0 / Math.PI;
            height = Xlla[2];

            add("++++++++++++++++++++++++++++++++++++++++++++++++++++++");
            add("PASS 2 Pos LLA: " + GISRecorder2.global.Display_DMS(lat, true) + "," + GISRecorder2.global.Display_DMS(lon, false)
            + ", " + height.ToString("F4"));
            add("++++++++++++++++++++++++++++++++++++++++++++++++++++++");

            // calc_error receives the final latitude and longitude in degrees and the height in
            // metres.
            calc_error(Xlla[0] * 180.0 / Math.PI, Xlla[1] * 180.0 / Math.PI, Xlla[2]);

            if (output_position == true)
            {
                global.WriteDiag(GISRecorder2.global.Display_DMS(lat, true) + ", " + GISRecorder2.global.Display_DMS(lon, false)
                + ", " + height.ToString("F4"));
            }

            return true;
        }

        /// <summary>
        /// Adds one fix to the running statistics and logs means and standard deviations. When
        /// geo_pos is set, it also logs the geo_pos statistics and the differences between the two.
        /// </summary>
        private void determine_mean_and_sd(double lat, double lon, double height)
        {

            // The first eight calls only decrement avoid_first. The ninth call takes it to -1 and
            // is the first sample recorded.
            avoid_first--;
            if (avoid_first < 0)
            {
                count++;
                mylat.add(lat);
                mylon.add(lon);
                myalt.add(height);
                mysats.add((double)satcount);

                // The latitude and longitude standard deviations in degrees are multiplied by
                // 111225 and 68875 respectively; the log labels these products as metres.
                double slat = mylat.SD * 111225.0;
                double slon = mylon.SD * 68875.0;
                add("Mean Lat (DMS): " + GISRecorder2.global.Display_DMS(mylat.Mean, true) + " SD Lat (DMS): " + GISRecorder2.global.Display_DMS(mylat.SD, true) + " SD Lat (m): " + slat.ToString());
                add("Mean Lon (DMS): " + GISRecorder2.global.Display_DMS(mylon.Mean, false) + " SD Lon (DMS): " + GISRecorder2.global.Display_DMS(mylon.SD, false) + " SD Lon (m): " + slon.ToString());
                add("Mean Alt: " + myalt.Mean.ToString("F3") + " SD Alt: " + myalt.SD.ToString("F3"));

                // geo_pos samples are added only on calls that also add an own sample, so both
                // sets of statistics have the same count.
                if (this.geo_pos != null)
                {
                    this.gmlat.add(this.geo_pos.ec.latdeg);
                    this.gmlon.add(this.geo_pos.ec.londeg);
                    this.gmalt.add(this.geo_pos.ec.altdeg);

                    // This is the horizontal gap for the current sample alone, using the same two
                    // scale factors. For example, 0.00001° of latitude and 0 of longitude gives
                    // about 1.1123.
                    double x = (this.geo_pos.ec.latdeg - lat) * 111225.0;
                    double y = (this.geo_pos.ec.londeg - lon) * 68875.0;
                    double diff = Math.Sqrt(x * x + y * y);
                    add("Our difference with GRS-2: " + diff.ToString("F4"));
                    add("Comparison with GRS-2 solution");
                    slat = gmlat.SD * 111225.0;
                    slon = gmlon.SD * 68875.0;
                    add("GRS-2 position: " + GISRecorder2.global.Display_DMS(this.geo_pos.ec.latdeg, true) + "," +
                        GISRecorder2.global.Display_DMS(this.geo_pos.ec.londeg, false) + "," + this.geo_pos.ec.altdeg.ToString("F3"));
                    add("GRS-2 Mean Lat (DMS): " + GISRecorder2.global.Display_DMS(gmlat.Mean, true) + " SD Lat (DMS): " + GISRecorder2.global.Display_DMS(gmlat.SD, true) +
                        " SD Lat (m): " + slat.ToString());
                    add("GRS-2 Mean Lon (DMS): " + GISRecorder2.global.Display_DMS(gmlon.Mean, false) + " SD Lon (DMS): " + GISRecorder2.global.Display_DMS(gmlon.SD, false) +
                        " SD Lon (m): " + slon.ToString());
                    add("GRS-2 Mean Alt: " + gmalt.Mean.ToString("F3") + " SD Alt: " + gmalt.SD.ToString("F3"));
                    // This compares the two running means rather than single samples, with the
                    // same degree-to-metre scaling and a root-sum-square of the two components.
                    double difflat = gmlat.Mean - mylat.Mean;
                    double difflon = gmlon.Mean - mylon.Mean;
                    slon = difflon * 68875.0;
                    slat = difflat * 111225.0;
                    double mediff = Math.Sqrt(slon * slon + slat * slat);
                    add("Our MEAN VALUE difference with GRS-2: " + mediff.ToString("F4") + " lat (m): " + slat.ToString() + " lon (m): " + slon.ToString());
                }

                add("");
                add("Mean Sats: " + mysats.Mean.ToString("F3") + "SD Sats: " + mysats.SD.ToString("F3"));
                add("Samples: " + count.ToString());
            }
        }
    }
}
