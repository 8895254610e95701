using System;
using System.Collections.Generic;

namespace WelbeLor
{
    /// <summary>
    /// Double difference result cached per epoch so a repeated epoch returns the stored value.
    /// </summary>
    public class hatch_record {
        timeepoch te = null;
        double DDsmoothpseudorange = double.NaN;

        public hatch_record(timeepoch te, double DDsmooth) {
            this.te = te;
            this.DDsmoothpseudorange = DDsmooth;
        }

        public double DDSmooth {
            get {
                return DDsmoothpseudorange;
            }
        }

        public bool same_time(timeepoch te_try) {
            return te.same_timeepoch(te_try);
        }

        public int time_difference(timeepoch te_now)  {
            // Difference in tow units cast to int; the subtraction of two unsigned values wraps
            // when te is later than te_now.
            int diff = (int)(te_now.rec_time.tow - te.rec_time.tow);
            return diff;
        }
    }
    /// <summary>
    /// Running filter state for one satellite pair; rover and reference fields are shared by all
    /// the smoothing variants, so only one variant should drive a given side.
    /// </summary>
    public class hatch_data {
        private List<hatch_record> records = new List<hatch_record>();
        private double DDpchange = 0;
        private double DDcchange = 0;



        // holds the previously corrected roving pseudorange
        private double smooth_rov = 0;
        // holds the previous change in roving pseudorange
        private double dp_rov = 0;
        // the previous roving phase range change
        private double dc_rov = 0;
        // the previous change between phase and pseudorange
        private double dcp_rov = 0;
        private timeepoch te_rov_last = null;
        private timeepoch te_ref_last = null;

        private double PR_ref_delta = 0;
        private double CR_ref_delta = 0;

        //store the moving average number of epochs used
        private int N_ref = 0;
        // holds the previously corrected reference pseudorange
        private double smooth_ref = 0;
        // holds the previous change in reference pseudorange
        private double dp_ref = 0;
        // the previous reference phase range change
        private double dc_ref = 0;
        // the previous change between phase and pseudorange
        private double dcp_ref = 0;

        private List<timeepoch> rov_epochs = null;

        private List<timeepoch> ref_epochs = null;

        public hatch_data() { }

        // store the moving average number of epochs used
        private int N_rov = 0;
        // maximum number of epochs to average
        private int Nmax = 100;
        
        // double difference hi low hatch filter
        private double DDsmooth = 0;
        private double DDCsmooth = 0;
        private double ddP_last = 0;
        private double ddC_last = 0;

        private double PR_ref = 0;
        private double CR_ref = 0;
        private double PR_rov = 0;
        private double CR_rov = 0;
        private double PR_ref_hi = 0;
        private double CR_ref_hi = 0;
        private double PR_rov_hi = 0;
        private double CR_rov_hi = 0;

        int index = -1;

        int sat_prn = -1;
        int sat_prn_hi = -1;

        /// <summary>
        /// Clear the rover smoothing data. Called when desire to start smoothing from this epoch
        /// </summary>
        public void clear_rov() {
            N_rov = 0;
            smooth_rov = 0;
            PR_rov = 0;
            CR_rov = 0;
        }

        /// <summary>
        /// Clear the reference smoothing data. Called when desire to start smoothing from this epoch
        /// </summary>
        public void clear_ref() {
            N_ref = 0;
            smooth_ref = 0;
            PR_ref = 0;
            CR_ref = 0;
        }
        /// <summary>
        /// updates and returns the smoothed pseudorange. For single point corrections... Pseudorange minus phase correction.
        /// This can be subtracted from roving pseudorange to get corrected value...
        /// </summary>
        /// <param name="Pnew_rov">rover pseudorange</param>
        /// <param name="Cnew_rov">rover carrier phase</param>
        /// <param name="sat_prn">sat vehicle prn used for diagnostics</param>
        /// <param name="debug_detail">flag for extra debug info</param>
        /// <returns></returns>
        public double smooth_rover_hatch(double Pnew_rov, double Cnew_rov,int sat_prn, bool debug_detail) {
            // The counter is raised before the cap and slip test, so on the first call N_rov is 1
            // and smoothing starts from the raw code.
            N_rov++;
            double PRate_rov = Cnew_rov - CR_rov;
            double PR_change = Pnew_rov - PR_rov;

            // Capped at Nmax, the filter becomes a fixed-length moving average with weight 1/Nmax
            // on new code.
            if (N_rov > Nmax) N_rov = Nmax;
            // reinitialise on a cycle slip
            if (N_rov > 1 && (Math.Abs(PR_change - PRate_rov) > global_cor.max_cycle_slip))
            {
                N_rov = 1;

            }

            if (N_rov == 1)
                smooth_rov = Pnew_rov;
            else
            {
                // Blends new code with the previous result carried forward by the carrier change;
                // N 2, code 100, previous 98, carrier change 1 gives 50 + 49.5 = 99.5.
                smooth_rov = Pnew_rov / N_rov + (smooth_rov + PRate_rov) * ((double)(N_rov - 1) / N_rov);
            }

            // These differences feed only the diagnostics and the stored previous values below.
            double CP_rov = Cnew_rov - smooth_rov;
            double dc_error = dc_rov - PRate_rov;
            double pseudo_diff = smooth_rov - PR_rov;
            double dp_error = dp_rov - PR_change;
            double dphase_error = dcp_rov - CP_rov;
            double slip_factor = PR_change - PRate_rov;

            dc_rov = PRate_rov;
            dp_rov = PR_change;
            dcp_rov = CP_rov;

            if (debug_detail)
            {
                GISRecorder2.global.diagnostic("rov prn: " + sat_prn.ToString() + " N: " + N_rov.ToString() +
                    " phase range change: " + PRate_rov.ToString("F3") + " pseudorange change: " + 
                    PR_change.ToString("F3") + " Pseudo smooth change: " + pseudo_diff.ToString("F4")+
                    " Slip factor: " + slip_factor.ToString("F4"));

                GISRecorder2.global.diagnostic(" phase range: " + Cnew_rov.ToString("F3") + " Pseudorange: " + 
                    Pnew_rov.ToString("F3") + " phase/pseudo diff: " + CP_rov.ToString("F3") + 
                    " Time Errors phase range: " + dc_error.ToString("F4") + " Pseudorange: " + 
                    dp_error.ToString("F4") + " phase/pseudo diff: " + dphase_error.ToString("F4"));
            }
            // Previous code and carrier are saved last because the next call's changes are
            // measured from them.
            this.PR_rov = Pnew_rov;
            this.CR_rov = Cnew_rov;
            return smooth_rov;
        }

        /// <summary>
        /// updates and returns the smoothed pseudorange. For single point corrections... Pseudorange minus phase correction.
        /// This can be subtracted from roving pseudorange to get corrected value...
        /// hatch filter should be applies when updating code and carrier...
        /// </summary>
        /// <param name="Pnew_ref">reference pseudorange</param>
        /// <param name="Cnew_ref">reference carrier phase</param>
        /// <param name="sat_prn">sat vehicle prn used for diagnostics</param>
        /// <param name="debug_detail">flag for extra debug info</param>
        /// <returns>Returns the new smoothed pseudorange, in other words pseudorange minus carrier phase, where errors may have been cancelled out</returns>
        public double smooth_reference_hatch(double Pnew_ref, double Cnew_ref, int sat_prn, bool debug_detail) {
            // NaN returns before any state change, so the gap is bridged by the next valid epoch's
            // change.
            if (double.IsNaN(Pnew_ref) || double.IsNaN(Cnew_ref)) return double.NaN; // used for no data...
            N_ref++;
            // These deltas are stored but not read by any code shown here.
            PR_ref_delta = Pnew_ref - PR_ref;
            CR_ref_delta = Cnew_ref - CR_ref;
            double PRate_ref = Cnew_ref - CR_ref;
            double PR_change = Pnew_ref - PR_ref;

            if (N_ref > Nmax) N_ref = Nmax;

            // reinitialise on a cycle slip
            if (N_ref > 1 && (Math.Abs(PR_change - PRate_ref) > global_cor.max_cycle_slip))
            {
                N_ref = 1;

            }

            if (N_ref == 1)
                smooth_ref = Pnew_ref;
            else
            {
                smooth_ref = Pnew_ref / N_ref + (smooth_ref + PRate_ref) * ((double)(N_ref - 1) / N_ref);
            }

            double CP_ref = Cnew_ref - smooth_ref;
            double dc_error = dc_ref - PRate_ref;
            double pseudo_diff = smooth_ref - PR_ref;
            double dp_error = dp_ref - PR_change;
            double dphase_error = dcp_ref - CP_ref;
            double slip_factor = PR_change - PRate_ref;
            
            dc_ref = PRate_ref;
            dp_ref = PR_change;
            dcp_ref = CP_ref;

            if (debug_detail) {
                GISRecorder2.global.diagnostic("ref prn: " + sat_prn.ToString() + " N: " + N_ref.ToString() +
                    " phase range change: " + PRate_ref.ToString("F3") + " pseudorange change: " +
                    PR_change.ToString("F3") + " Pseudo smooth change: " + pseudo_diff.ToString("F4") +
                    " Slip factor: " + slip_factor.ToString("F4"));

                GISRecorder2.global.diagnostic(" phase range: " + Cnew_ref.ToString("F3") + " Pseudorange: " +
                    Pnew_ref.ToString("F3") + " phase/pseudo diff: " + CP_ref.ToString("F3") +
                    " Time Errors phase range: " + dc_error.ToString("F4") + " Pseudorange: " +
                    dp_error.ToString("F4") + " phase/pseudo diff: " + dphase_error.ToString("F4"));
            }
            this.PR_ref = Pnew_ref;
            this.CR_ref = Cnew_ref;

            return smooth_ref;
        }

        /// <summary>
        /// updates and returns the smoothed pseudorange. For single point corrections... Pseudorange minus phase correction.
        /// This can be subtracted from roving pseudorange to get corrected value...
        /// </summary>
        /// <param name="Pnew">rover pseudorange</param>
        /// <param name="Cnew">rover carrier phase</param>
        /// <param name="sat_prn">sat vehicle prn used for diagnostics</param>
        /// <param name="te">time epoch of latest observation</param>
        public double smooth_rover_hatch_steps(double Pnew, double Cnew, int sat_prn, timeepoch te)
        {
            // The first call assumes a step of 1000 tow units; dt is unsigned, so an earlier tow
            // wraps to a huge value.
            uint dt = (te_rov_last == null ? 1000 : te.rec_time.tow - te_rov_last.rec_time.tow);
            te_rov_last = te;
            // Fewer than 1000 units is taken as a single step, so the step divisions below stay
            // finite.
            int csteps = Math.Max(1, (int)dt / 1000);

            // Spreads the change evenly so a multi-second gap is fed as one-second steps.
            double CPR_step = (Cnew - CR_rov) / csteps;
            double PR_step = (Pnew - PR_rov) / csteps;

            for (int i = 0; i < csteps; i++)
            {
                N_rov++;

                // Code is interpolated back from Pnew; at the last step i = csteps - 1 it equals
                // Pnew.
                double PR = Pnew - (csteps - i - 1) * PR_step;
                if (N_rov > Nmax) N_rov = Nmax;

                // reinitialise on a cycle slip
                if (N_rov > 1 && Math.Abs(PR - PR_rov - CPR_step) > global_cor.max_cycle_slip)
                {
                    N_rov = 1;
                }

                if (N_rov == 1)
                    smooth_rov = PR;
                else
                {
                    smooth_rov = PR / N_rov + (smooth_rov + CPR_step) * ((double)(N_rov - 1) / N_rov);
                }

                PR_rov = PR;
                // Carrier is set to the full new value inside the loop, while the carrier step
                // stays fixed.
                CR_rov = Cnew;
            }
            // Interpolated code is overwritten with the real measurement for the next call.
            PR_rov = Pnew;
            CR_rov = Cnew;
            return smooth_rov;
        }
        /// <summary>
        /// updates and returns the smoothed pseudorange. For single point corrections... Pseudorange minus phase correction.
        /// This can be subtracted from roving pseudorange to get corrected value...
        /// </summary>
        /// <param name="Pnew">reference pseudorange</param>
        /// <param name="Cnew">reference carrier phase</param>
        /// <param name="sat_prn">sat vehicle prn used for diagnostics</param>
        /// <param name="te">time epoch of latest observation</param>
        public double smooth_reference_hatch_steps(double Pnew, double Cnew, int sat_prn, timeepoch te)
        {
            // Same stepping as the rover version, with the same dt and csteps limits.
            uint dt = (te_ref_last == null ? 1000 : te.rec_time.tow - te_ref_last.rec_time.tow);
            te_ref_last = te;
            int csteps = Math.Max(1, (int)dt / 1000);

            double CPR_step = (Cnew - CR_ref) / csteps;
            double PR_step = (Pnew - PR_ref) / csteps;

            for (int i = 0; i < csteps; i++)
            {
                N_ref++;

                double PR = Pnew - (csteps - i - 1) * PR_step;

                if (N_ref > Nmax) N_ref = Nmax;

                // reinitialise on a cycle slip
                if (N_ref > 1 && Math.Abs(PR - PR_ref - CPR_step) > global_cor.max_cycle_slip)
                {
                    N_ref = 1;
                }

                if (N_ref == 1)
                    smooth_ref = PR;
                else
                {
                    smooth_ref = PR / N_ref + (smooth_ref + CPR_step) * ((double)(N_ref - 1) / N_ref);
                }

                PR_ref = PR;
                CR_ref = Cnew;
            }
            PR_ref = Pnew;
            CR_ref = Cnew;
            return smooth_ref;
        }

        /// <summary>
        /// updates and returns the smoothed pseudorange. For single point corrections... Pseudorange minus phase correction.
        /// This can be subtracted from roving pseudorange to get corrected value...
        /// </summary>
        /// <param name="Pnew_rov">rover pseudorange</param>
        /// <param name="Cnew_rov">rover carrier phase</param>
        /// <param name="sat_prn">sat vehicle prn used for diagnostics</param>
        /// <param name="te_rov">time epoch of latest observation</param>
        /// <param name="debug_detail">flag for extra debug info</param>
        public double smooth_rover_hatch(double Pnew_rov, double Cnew_rov, int sat_prn, timeepoch te_rov, bool debug_detail)
        {
            // dt is only checked for zero; its size is not used for the step.
            uint dt = (te_rov_last == null ? 1000 : te_rov.rec_time.tow - te_rov_last.rec_time.tow);

            // A repeated time returns the last result without updating, and a second call at the
            // same time is ignored.
            if (dt == 0) // no point in processing
            {
                return smooth_rov;
            }
            // The time is saved only after the zero check so a repeat does not advance it.
            te_rov_last = te_rov;

            double PRate_rov = Cnew_rov - CR_rov;
            double PR_change = Pnew_rov - PR_rov;

            N_rov++;

            if (N_rov > Nmax) N_rov = Nmax;
            // reinitialise on a cycle slip
            if (N_rov > 1 && (Math.Abs(PR_change - PRate_rov) > global_cor.max_cycle_slip))
            {
                N_rov = 1;
                GISRecorder2.global.diagnostic("(hatch filtering) Rover cycle slip detected PRN: " + sat_prn.ToString());
            }

            if (N_rov == 1)
                smooth_rov = Pnew_rov;
            else
            {
                smooth_rov = Pnew_rov / N_rov + (smooth_rov + PRate_rov) * ((double)(N_rov - 1) / N_rov);
            }

            double CP_rov = Cnew_rov - smooth_rov;
            double dc_error = dc_rov - PRate_rov;
            double pseudo_diff = smooth_rov - Pnew_rov;
            double dp_error = dp_rov - PR_change;
            double dphase_error = dcp_rov - CP_rov;
            double slip_factor = PR_change - PRate_rov;

            dc_rov = PRate_rov;
            dp_rov = PR_change;
            dcp_rov = CP_rov;
            if (debug_detail)
            {
                // Slip factors are recorded for plotting only when debug output is on.
                global_cor.slips_rov.add((int)te_rov.rec_time.tow, sat_prn, slip_factor);

                GISRecorder2.global.diagnostic("rov prn: " + sat_prn.ToString() + " N: " + N_rov.ToString() +
                    " tow: " + te_rov.rec_time.sdiag()+
                    " phase range change: " + PRate_rov.ToString("F3") + " pseudorange change: " +
                    PR_change.ToString("F3") + " Pseudo smooth change: " + pseudo_diff.ToString("F4") +
                    " Slip factor: " + slip_factor.ToString("F4"));

                GISRecorder2.global.diagnostic(" phase range: " + Cnew_rov.ToString("F3") + " Pseudorange: " +
                    Pnew_rov.ToString("F3") + " phase/pseudo diff: " + CP_rov.ToString("F3") +
                    " Time Errors phase range: " + dc_error.ToString("F4") + " Pseudorange: " +
                    dp_error.ToString("F4") + " phase/pseudo diff: " + dphase_error.ToString("F4"));
            }
            this.PR_rov = Pnew_rov;
            this.CR_rov = Cnew_rov;
            return smooth_rov;
        }
        /// <summary>
        /// updates and returns the smoothed pseudorange. For single point corrections... Pseudorange minus phase correction.
        /// This can be subtracted from roving pseudorange to get corrected value...
        /// </summary>
        /// <param name="Pnew_ref">reference pseudorange</param>
        /// <param name="Cnew_ref">reference carrier phase</param>
        /// <param name="sat_prn">sat vehicle prn used for diagnostics</param>
        /// <param name="te_ref">time epoch of latest observation</param>
        /// <param name="debug_detail">flag for extra debug info</param>
        public double smooth_reference_hatch(double Pnew_ref, double Cnew_ref, int sat_prn, timeepoch te_ref, bool debug_detail)
        {
            // NaN check comes before the time update, so a gap epoch does not advance te_ref_last.
            if (double.IsNaN(Pnew_ref) || double.IsNaN(Cnew_ref)) return double.NaN; // used for no data...

            uint dt = (te_ref_last == null ? 1000 : te_ref.rec_time.tow - te_ref_last.rec_time.tow);

            if (dt == 0) // no point in processing
            {
                return smooth_ref;
            }
            te_ref_last = te_ref;

            double PRate_ref = Cnew_ref - CR_ref;
            double PR_change = Pnew_ref - PR_ref;

            N_ref++;
            PR_ref_delta = Pnew_ref - PR_ref;
            CR_ref_delta = Cnew_ref - CR_ref;

            if (N_ref > Nmax) N_ref = Nmax;

            // reinitialise on a cycle slip
            if (N_ref > 1 && (Math.Abs(PR_change - PRate_ref) > global_cor.max_cycle_slip))
            {
                N_ref = 1;
                GISRecorder2.global.diagnostic("(hatch filtering) Reference cycle slip detected PRN: " + sat_prn.ToString());
            }

            if (N_ref == 1)
                smooth_ref = Pnew_ref;
            else
            {
                smooth_ref = Pnew_ref / N_ref + (smooth_ref + PRate_ref) * ((double)(N_ref - 1) / N_ref);
            }

            double CP_ref = Cnew_ref - smooth_ref;
            double dc_error = dc_ref - PRate_ref;
            double pseudo_diff = smooth_ref - Pnew_ref;
            double dp_error = dp_ref - PR_change;
            double dphase_error = dcp_ref - CP_ref;
            double slip_factor = PR_change - PRate_ref;

            dc_ref = PRate_ref;
            dp_ref = PR_change;
            dcp_ref = CP_ref;
            if (debug_detail)
            {
                global_cor.slips_ref.add((int)te_ref.rec_time.tow, sat_prn, slip_factor);

                GISRecorder2.global.diagnostic("ref prn: " + sat_prn.ToString() + " N: " + N_ref.ToString() +
                    " tow: " + te_ref.rec_time.sdiag() +
                    " phase range change: " + PRate_ref.ToString("F3") + " pseudorange change: " +
                    PR_change.ToString("F3") + " Pseudo smooth change: " + pseudo_diff.ToString("F4") +
                    " Slip factor: " + slip_factor.ToString("F4"));

                GISRecorder2.global.diagnostic(" phase range: " + Cnew_ref.ToString("F3") + " Pseudorange: " +
                    Pnew_ref.ToString("F3") + " phase/pseudo diff: " + CP_ref.ToString("F3") +
                    " Time Errors phase range: " + dc_error.ToString("F4") + " Pseudorange: " +
                    dp_error.ToString("F4") + " phase/pseudo diff: " + dphase_error.ToString("F4"));
            }
            this.PR_ref = Pnew_ref;
            this.CR_ref = Cnew_ref;
            return smooth_ref;
        }

        /// <summary>
        /// updates and returns the smoothed pseudorange. For single point corrections... Pseudorange minus phase correction.
        /// This can be subtracted from roving pseudorange to get corrected value...
        /// </summary>
        /// <param name="Pnew_rov">rover pseudorange</param>
        /// <param name="Cnew_rov">rover carrier phase</param>
        /// <param name="sat_prn">sat vehicle prn used for diagnostics</param>
        /// <param name="debug_detail">flag for extra debug info</param>
        /// <returns>Returns the new smoothed pseudorange, in other words pseudorange minus carrier phase, where errors may have been cancelled out</returns>
        public double smooth_rover_weighted(double Pnew_rov, double Cnew_rov, int sat_prn, bool debug_detail) {
            if (double.IsNaN(Pnew_rov) || double.IsNaN(Cnew_rov)) return double.NaN; // used for no data...
            double PRate_rov = Cnew_rov - CR_rov;
            double PR_change = Pnew_rov - PR_rov;

            N_rov++;

            if (N_rov > Nmax) N_rov = Nmax;

            // reinitialise on a cycle slip
            if (N_rov > 1 && (Math.Abs(PR_change - PRate_rov) > global_cor.max_cycle_slip))
            {
                N_rov = 1;
                GISRecorder2.global.diagnostic("(weighted filtering) Rover cycle slip detected PRN: " + sat_prn.ToString());
            }

            double W;
            if (N_rov == 1) 
                smooth_rov = Pnew_rov;
            else
            {
                // Weight falls linearly from near 1 at N 2 to 0 at Nmax; with Nmax 100, N 2 gives
                // 98/99 and N 100 gives 0, so new code is then ignored.
                W = ((double)(Nmax - N_rov))/(Nmax - 1);
                // At the cap this is carrier-only propagation of the previous value.
                smooth_rov = W * Pnew_rov + (1 - W) * (smooth_rov +  PRate_rov);
            }

            this.PR_rov = Pnew_rov;
            this.CR_rov = Cnew_rov;
            return smooth_rov;
        }

        /// <summary>
        /// updates and returns the smoothed pseudorange. For single point corrections... Pseudorange minus phase correction.
        /// This can be subtracted from roving pseudorange to get corrected value...
        /// hatch filter should be applies when updating code and carrier...
        /// </summary>
        /// <param name="Pnew_ref">reference pseudorange</param>
        /// <param name="Cnew_ref">reference carrier phase</param>
        /// <param name="sat_prn">sat vehicle prn used for diagnostics</param>
        /// <param name="debug_detail">flag for extra debug info</param>
        /// <returns>Returns the new smoothed pseudorange, in other words pseudorange minus carrier phase, where errors may have been cancelled out</returns>
        public double smooth_reference_weighted(double Pnew_ref, double Cnew_ref, int sat_prn, bool debug_detail) {
            if (double.IsNaN(Pnew_ref) || double.IsNaN(Cnew_ref)) return double.NaN; // used for no data...
            double PRate_ref = Cnew_ref - CR_ref;
            double PR_change = Pnew_ref - PR_ref;

            N_ref++;

            if (N_ref > Nmax) N_ref = Nmax;

            // reinitialise on a cycle slip
            if (N_ref > 1 && (Math.Abs(PR_change - PRate_ref) > global_cor.max_cycle_slip))
            {
                N_ref = 1;
                GISRecorder2.global.diagnostic("(weighted filtering) Reference cycle slip detected PRN: " + sat_prn.ToString());
            }

            double W;
            if (N_ref == 1)
                smooth_ref = Pnew_ref;
            else
            {
                // Same linear weight as the rover version.
                W = ((double)(Nmax - N_ref)) / (Nmax - 1);
                smooth_ref = W * Pnew_ref + (1 - W) * (smooth_ref + PRate_ref);
            }

            this.PR_ref = Pnew_ref;
            this.CR_ref = Cnew_ref;

            return smooth_ref;
        }


        /// <summary>
        /// updates and returns the smoothed double difference pseudorange. For single point corrections. The smooth value can be subtracted from roving pseudorange to get corrected value...
        /// </summary>
        /// <param name="Pnew_rov">New rover pseudorange</param>
        /// <param name="Cnew_rov">New rover carrier phase range</param>
        /// <param name="Pnew_rov_hi">New rover hi band pseudorange</param>
        /// <param name="Cnew_rov_hi">New rover hi band carrier phase range</param>
        /// <param name="Pnew_ref">New reference pseudorange</param>
        /// <param name="Cnew_ref">New reference carrier phase range</param>
        /// <param name="Pnew_ref_hi">New reference hi band pseudorange</param>
        /// <param name="Cnew_ref_hi">New reference hi band carrier phase range</param>
        /// <param name="sat_prn">Sat vehicle prn</param>
        /// <param name="sat_prn_hi">Sat vehicle prn for hi band</param>
        /// <param name="te_rov">Time epoch of the observation</param>
        /// <param name="debug_detail">flag for extra debug info</param>
        /// <returns></returns>
        public double smooth_double_difference_hatch(double Pnew_rov, double Cnew_rov,
            double Pnew_rov_hi, double Cnew_rov_hi,
            double Pnew_ref, double Cnew_ref,
            double Pnew_ref_hi, double Cnew_ref_hi,
            int sat_prn, int sat_prn_hi, timeepoch te_rov,
           bool debug_detail) {


            // An epoch at or before the last processed time returns its cached result; with no
            // match it is processed again.
            if (te_rov_last == null) te_rov_last = te_rov;
            else {
                if (te_rov.after_timeepoch(te_rov_last)) {
                }
                else {
                    foreach (hatch_record hr in records) {
                        if (hr.same_time(te_rov)) {
                            return hr.DDSmooth;
                        }
                    }
                }
            }

            // One counter, N_rov, covers the whole double difference, so a slip on either receiver
            // or band restarts it.
            N_rov++;

            if (N_rov > Nmax) N_rov = Nmax;

            // reinitialise on a cycle slip
            if ((N_rov > 1 && (Math.Abs((Pnew_rov - PR_rov) - (Cnew_rov - CR_rov)) > global_cor.max_cycle_slip))
            ||
               (Math.Abs((Pnew_rov_hi - PR_rov_hi) - (Cnew_rov_hi - CR_rov_hi)) > global_cor.max_cycle_slip))
            {
                N_rov = 1;
                GISRecorder2.global.diagnostic("Cycle slip on Rover: prn: " + sat_prn.ToString() + " prn_hi: " + sat_prn_hi.ToString());
            }
            if ((N_rov > 1 && (Math.Abs((Pnew_ref - PR_ref) - (Cnew_ref - CR_ref)) > global_cor.max_cycle_slip))
            ||
                 (Math.Abs((Pnew_ref_hi - PR_ref_hi) - (Cnew_ref_hi - CR_ref_hi)) > global_cor.max_cycle_slip))
            {
                N_rov = 1;
                GISRecorder2.global.diagnostic("Cycle slip on Reference: prn: " + sat_prn.ToString() + " prn_hi: " + sat_prn_hi.ToString());
            }
            // A change of the reference satellite restarts smoothing because the double difference
            // then refers to another satellite.
            if (sat_prn_hi != this.sat_prn_hi)
            {
                N_rov = 1;
                GISRecorder2.global.diagnostic("Reference satellite altered from " + this.sat_prn_hi.ToString() + " to " + sat_prn_hi.ToString());
            }
            // Rover minus reference of the between-satellite differences cancels clock terms of
            // both receivers and satellites.
            double DDP = (Pnew_rov - Pnew_rov_hi) - (Pnew_ref - Pnew_ref_hi);
            double DDC = (Cnew_rov - Cnew_rov_hi) - (Cnew_ref - Cnew_ref_hi);
            
            if (this.N_rov == 1) {
                DDsmooth = DDP;
                this.sat_prn_hi = sat_prn_hi;
            }
            else {
                // The previous result is carried forward by the change in the carrier double
                // difference since the last epoch; N 2, DDP 4, previous 3, carrier change 1 gives
                // 2 + 2 = 4.
                DDsmooth = DDP / N_rov + (DDsmooth + DDC - ddC_last) * ((double)(N_rov - 1) / N_rov);
            }
            DDCsmooth = DDC - ddC_last;
            // Saved after use because the next call needs this epoch's carrier double difference.
            ddC_last = DDC;
            ddP_last = DDP;


            // All eight previous values are saved together because the next slip test compares
            // against them.
            PR_rov = Pnew_rov;
            CR_rov = Cnew_rov;
            PR_rov_hi = Pnew_rov_hi;
            CR_rov_hi = Cnew_rov_hi;
            PR_ref = Pnew_ref;
            CR_ref = Cnew_ref;
            PR_ref_hi = Pnew_ref_hi;
            CR_ref_hi = Cnew_ref_hi;

            te_rov_last = te_rov;
            // Every processed epoch is appended and never removed, so the cache grows over the
            // run.
            hatch_record hr1 = new hatch_record(te_rov, this.DDsmooth);
            records.Add(hr1);

            return DDsmooth;
        }

        /// <summary>
        /// These values stay 0 because nothing shown assigns them.
        /// </summary>
        public double DDPChange { get { return DDpchange; } }
        public double DDCChange { get { return DDcchange; } }
    }
}
