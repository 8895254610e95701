/*
 * Computes a corrected rover position from double-differenced carrier and pseudorange
 * observations, using iterative least squares over one epoch or several consecutive epochs. The
 * constructor stores the reference and rover epochs and, when used_fixed is set, converts the
 * dialog's fixed points to Cartesian coordinates. With at least four satellites it runs
 * calculate_solution and keeps the result in final_solution. calculate_solution builds satellite
 * lists and updates the Hatch filter, then calls iterate_through_sequential_observations, which
 * calls VTV_summation2 repeatedly to sum normal equations over the span and subtract each
 * correction through update_solution. For KML or following points the result is checked against
 * the approximate position, and running error statistics in global_cor are updated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace WelbeLor
{
    public class double_diff_sequential_solution : double_diff_solution
    {
        public double_diff_sequential_solution(mivazo_corrections dlg, ref gpshome_position hp, SVN svn,
            SVN_glo svnglo, List<timeepoch> ref_epochs, List<timeepoch> rov_epochs, int span, int start_index,
            hatch_list hatchlist)
        {
            this.dlg = dlg;
            this.hatchlist = hatchlist;
            this.hp = hp;
            this.svn = svn;
            this.svnglo = svnglo;
            this.ref_epochs = ref_epochs;
            this.rov_epochs = rov_epochs;
            this.start_index = start_index;
            // The requested span applies only when the rover epoch at start_index is a KML point;
            // any other epoch is solved alone with span 1.
            this.span  = rov_epochs[start_index].pos.ec.KMLpoint ? span : 1;

            if (used_fixed == true)
            {
                List<GISRecorder2.EarthCoordinate> fpts_list = new List<GISRecorder2.EarthCoordinate>();

                fpts_list = dlg.fixed_points;



                // Each fixed point is converted from geodetic to Cartesian XYZ and appended to
                // fixed_pts in the dialog's order.
                foreach (GISRecorder2.EarthCoordinate fc in fpts_list)
                {
                    double[] fixed_pos = LLA2XYZ(fc);
                    fixed_pts.Add(fixed_pos);
                }
            }

            restart_procedure();

            int numsat = get_sat_number();

            // Fewer than four satellites records a failure on the dialog, and final_solution is
            // not assigned here.
            if (numsat < 4)
            {
                dlg.correction_fail = correction_failure.too_few_satellites;
            }
            else
            {
                best_solution_class best = calculate_solution();
               
                // A null best (invalid data, span longer than the satellite lists, filter failure,
                // too short a solution or an exception) leaves final_solution null.
                final_solution = best == null ? null : best.solution;
            }
        }
        /// <summary>
        /// Subtracts the correction entry by entry; entries beyond the correction's length are
        /// copied unchanged. Example: old [10,20,30,5] and delta [1,2,3] give [9,18,27,5].
        /// </summary>
        public override double[] update_solution(double[] old_solution, double[] delta_solution)
        {
            int num = old_solution.Length;

            double[] new_solution = new double[num];

            for (int i = 0; i < num; i++)
            {
                double factor = 1.0;
                if (i < delta_solution.Length)
                    new_solution[i] = old_solution[i] - factor * delta_solution[i];
                else
                    new_solution[i] = old_solution[i];
            }
            return new_solution;
        }

        /// <summary>
        /// Performs one least-squares step for the single epoch time_index. It replaces
        /// delta_solution with the correction, updates solution through update_solution and returns
        /// the residual sum of squares.
        /// </summary>
        public double VTV_summation(ref double[] delta_solution, ref double[] solution,
            int time_index)
        {
            double sum = 0;

            int rows = 0;
            int columns = 0;

            double[] sol_partial = null;
            double[,] sol_partial_RHS = null;
            if(global_cor.glonass_include)
               update_sat_lists_and_glonass(solution);
           else

            update_sat_lists(solution);

            construct_design_matrix(time_index);

            // The call fills rows and columns, which size every later matrix operation in this
            // step.
            double[,] A = A_design.matrix_from_carrier_pseudo_combined(ref rows, ref columns);

            double[] Y = A_design.RHS_vector_carrier_pseudo_combined();

            // Forms the normal equations: N = AᵀA is columns × columns and b = AᵀY has length
            // columns.
            double[,] Attranspose = matrix.Transpose(A, rows, columns);

            double[] Atransposepartial = matrix.Multiply(Attranspose, Y, columns, rows);

            double[,] Atransposepartial2 = matrix.Multiply(Attranspose, A, columns, rows, columns);

          
            sum += matrix.sumofsquares(Y, Y, Y.Length);

            sol_partial_RHS = Atransposepartial2;

            sol_partial = Atransposepartial;

            // N is copied so the inversion overwrites the copy and not sol_partial_RHS.
            double[,] inversepartial = matrix.Copy(sol_partial_RHS, columns, columns);

            alglib.matinv.matinvreport invreport = new alglib.matinv.matinvreport();

            invreport.r1 = invreport.rinf = 0;

            int report_info = -1;

            alglib.matinv.rmatrixinverse(ref inversepartial, columns, ref report_info, invreport);

            bool inversion_ok = (report_info == 1);

            // The correction is N⁻¹b. update_solution subtracts it, so the sign convention of Y
            // sets the direction of the step.
            delta_solution = matrix.Multiply(inversepartial, sol_partial, columns, columns);

            solution = update_solution(solution, delta_solution);

              // Uses matrix.sumofsquares on Y with itself and on b with the correction, giving VᵀV
              // = YᵀY − bᵀΔ without forming the residual vector.
              double vtv = sum - matrix.sumofsquares(sol_partial, delta_solution, columns);
              return vtv;
        }

        /// <summary>
        /// Like VTV_summation, but sums AᵀA, AᵀY and YᵀY over epochs 0 to span−1 before one solve.
        /// This lets several epochs share a single position estimate. Returns -1 when no
        /// accumulator was created.
        /// </summary>
        public double VTV_summation2(ref double[] delta_solution, ref double[] solution, int span)
        {
            string ss = "";

            double sum = 0;

            int rows = 0;
            int columns = 0;
           
            double[] sol_partial = null;
            double[,] sol_partial_RHS = null;
            if (global_cor.glonass_include)
                update_sat_lists_and_glonass(solution);
            else

                update_sat_lists(solution);

            // Satellite lists are refreshed once from the current solution, and every epoch then
            // builds its design matrix against them.
            for (int i = 0; i < span; i++)
            {
                int addany  = span == 1 ? 0 : 0;

                construct_design_matrix(i);

                // rows and columns are reset so each epoch's design-matrix call reports its own
                // size.
                rows = 0;
                columns = 0;

                double[,] A = A_design.matrix_from_carrier_pseudo_combined(ref rows, ref columns);

                double[] Y = A_design.RHS_vector_carrier_pseudo_combined();

                if (A != null && Y != null)
                {
                    // The zeroed accumulators are created only on epoch 0, and only when that
                    // epoch produced A and Y.
                    if (i == 0)
                    {
                        sol_partial_RHS = matrix.initialize(0, columns, columns);
                        sol_partial = matrix.initialize(0, columns);
                    }

                    double[,] Attranspose = matrix.Transpose(A, rows, columns);

                    double[] Atransposepartial = matrix.Multiply(Attranspose, Y, columns, rows);

                    double[,] Atransposepartial2 = matrix.Multiply(Attranspose, A, columns, rows, columns);

                    sum += matrix.sumofsquares(Y, Y, Y.Length);

                    // The sums are added at each epoch's own column count, and the last epoch's
                    // count sizes the solve, so every epoch must give the same number of columns.
                    sol_partial_RHS = matrix.Addition(sol_partial_RHS, Atransposepartial2, columns, columns);

                    sol_partial = matrix.Addition(sol_partial, Atransposepartial, columns);

                    if (sol_partial != null && Double.IsNaN(sol_partial[0]))
                    {
                    }
                }
            }
            // The -1 return tells iterate_through_sequential_observations to stop iterating.
            if (sol_partial_RHS == null || sol_partial == null) //Sometimes it can't initialize
                return -1;
            else
            {
                int[] P_indices = null;

                // rmatrixlu overwrites sol_partial_RHS with its LU factors and fills P_indices
                // with the pivots. The copy is then inverted from those factors by
                // rmatrixluinverse.
                alglib.trfac.rmatrixlu(ref sol_partial_RHS, columns, columns, ref P_indices);

                alglib.matinv.matinvreport invreport = new alglib.matinv.matinvreport();

                invreport.r1 = invreport.rinf = 0;

                int report_info = -1;

                double[,] inversepartial = matrix.Copy(sol_partial_RHS, columns, columns);

                alglib.matinv.rmatrixluinverse(ref inversepartial, P_indices, columns, ref report_info, invreport);

                 bool inversion_ok = (report_info == 1);

                delta_solution = matrix.Multiply(inversepartial, sol_partial, columns, columns);

               solution = update_solution(solution, delta_solution);

               if ((number_of_valid_glonass > 1) &&  global_cor.glonass_include)
                   ss = "";

                double vtv = sum - matrix.sumofsquares(sol_partial, delta_solution, columns);
                return vtv;
                }
        }

        /// <summary>
        /// Iterates single-epoch least squares from approx_point until the corrections settle.
        /// Returns the full solution vector, or null if it has not settled after 20 passes.
        /// </summary>
        public double[] iterate_solution(double[] approx_point, int time_index)
        {
            

            double[] solution = prime_with_initial_values(approx_point);

            double[] oldsolution = null;

            double[] sol = null;

            int maxtrytimes = 20;
            int trycount = 0;

            double leasterror = 1e-03;

            double least_error_VTV = 0;

            double standdev = Double.NaN;

            // Every entry of oldsolution starts at -10000, so the first pass has a baseline to
            // compare the first correction against.
            oldsolution = new double[solution.Length];
            for (int i = 0; i < oldsolution.Length; i++)
            {
                oldsolution[i] = -10000.0;
            }
            do
            {
                double vtv= VTV_summation(ref sol, ref solution, time_index);

                // Convergence is judged by the standard deviation of the change between this
                // pass's correction and the previous one. The loop stops once it is at most 1e-3
                // or after 20 passes.
                double [] diffs = matrix.Subtraction(oldsolution, sol, sol.Length);

                oldsolution = sol;

                standdev = matrix.standard_deviation(diffs, diffs.Length);

                least_error_VTV = error_estimate(sol);
                trycount++;
            }
            while ((trycount < maxtrytimes) && (standdev > leasterror));

            if (standdev > leasterror) //if it never achieved the desired accuracy
                return null;
            
            else
                return solution;
        }

        /// <summary>
        /// Solves each epoch in the span separately from the same starting point and averages the
        /// first three entries over the epochs that converged. Example: two converged epochs with X
        /// of 100 and 102 give 101. Returns null if none converged.
        /// </summary>
        public double[] iterate_through_span(double [] approx_point, int span)
        {
            double[] result = { 0, 0, 0 };
            double[] sol = null;
            double summed_sol;
            int times = 0;

            for (int i = 0; i < span; ++i)
            {
                double[] epoch_sol = iterate_solution(approx_point, i);

                if (epoch_sol != null)
                {
                    sol = epoch_sol;
                    times++;
                    for (int j = 0; j < 3; ++j)
                    {
                        summed_sol = result[j];
                        summed_sol += sol[j];
                        result[j] = summed_sol;
                    }
                }
            }

            if (times == 0)
                return null;

            for (int j = 0; j < 3; ++j)
            {
                summed_sol = result[j];
                // The averages are written into the last converged epoch's array, so entries after
                // the third keep that epoch's values.
                sol[j] = summed_sol / (double)times;
            }

            return sol;
        }

        /// <summary>
        /// Iterates the multi-epoch solve of VTV_summation2 with the same stopping rule as
        /// iterate_solution. It also stops when the accumulation returns a negative value.
        /// </summary>
        public double[] iterate_through_sequential_observations(double[] approx_point, int span)
        {
            double[] solution = prime_with_initial_values(approx_point);

            double[] oldsolution = null;

            double[] sol = null;

            int maxtrytimes = 20;
            int trycount = 0;

            double leasterror = 1e-03;

            double least_error_VTV = 0;

            double standdev = Double.NaN;

            oldsolution = new double[solution.Length];
            for (int i = 0; i < oldsolution.Length; i++)
            {
                oldsolution[i] = -10000.0;
            }

            double vtv = -1;

            do
            {

                vtv = VTV_summation2(ref sol, ref solution, span);

                // The convergence measure is updated only after a successful accumulation;
                // otherwise standdev keeps its previous value.
                if (vtv >= 0) // this value is set if there has been an error making the partial matrices
                {

                    double[] diffs = matrix.Subtraction(oldsolution, sol, sol.Length);

                    oldsolution = sol;


                    standdev = matrix.standard_deviation(diffs, diffs.Length);

                    least_error_VTV = error_estimate(sol);
                }

                trycount++;
            }
            while ((trycount < maxtrytimes) && (standdev > leasterror) && (vtv>= 0));

            if ((Double.IsNaN(solution[0])) || (Double.IsNaN(solution[1])) || (Double.IsNaN(solution[2])))
            {
            } 

            // standdev is still NaN if the first pass failed. Either way the failure is recorded
            // on the dialog and the current solution is still returned to the caller.
            if (standdev > leasterror || Double.IsNaN(standdev))
            {//  cannot converge
                dlg.correction_fail = correction_failure.solution_could_not_converge;
                return solution;
            }
            else
                return solution;
        }

        /// <summary>
        /// Runs the whole correction for this set of epochs and returns the best solution, or null
        /// at any failure point.
        /// </summary>
        public override best_solution_class calculate_solution()
        {
            best_solution_class best = null;

            least_squares_error = -999;

            if (Valid == false) return null;

            if (global_cor.glonass_include)
                get_sat_lists_for_all_valid_epochs_and_glonass();
            else

            get_sat_lists_for_all_valid_epochs();

            // The first valid rover epoch's recorded position, converted to XYZ, is both the
            // starting point for iteration and the fallback result.
            GISRecorder2.EarthCoordinate rovpos = rov_valid_epochs[0].pos.ec;

            rover = rov_valid_epochs[0].pos.ec;
  
            double[] approx = LLA2XYZ(rovpos);
       

            double[] solution = null;

            // More epochs are requested than there are satellite lists, so the span cannot be
            // filled.
            if (span > satlists.Count)
                return null;

            sat_ob highest = get_highest_prn();

            // The first epoch's satellite list is used only in the diagnostic output below.
            sat_list used_list = satlists[0];

            // The Hatch filter must be updated before the solve; if that fails, the failure is
            // recorded and null returned.
            if (update_hatch_filter() == false)
            {
                dlg.correction_fail = correction_failure.unable_to_update_filter;
                return null;
            }

            solution = iterate_through_sequential_observations(approx, span);

            if (solution.Length < 3)
            {   //may not have been able to converge
                return null;
            }

            // Xlla first receives the Cartesian values. XYZ2LLA below fills it again, and it is
            // then read as latitude, longitude and altitude.
            for (int i = 0; i < 3; i++)
            {
                Xlla[i] = solution[i];
            }
            

            try
            {


                // A copy of the raw solution is kept, because solution may later be replaced by
                // the approximate position.
                double[] old_solution = new double[solution.Length];

                for (int iterout = 0; iterout < solution.Length; iterout++)
                {
                    old_solution[iterout] = solution[iterout];
                }

               XYZ2LLA(solution, Xlla);

                corrected = new GISRecorder2.EarthCoordinate();
                Corrected.latrad = Xlla[0];
                Corrected.lonrad = Xlla[1];
                Corrected.altrad = Xlla[2];

                Corrected.tow = rov_valid_epochs[0].ET.tod;

                // Ordinary points skip the checks against fixed positions and the running
                // statistics.
                if ((rov_valid_epochs[0].pos.ec.KMLpoint == false) && (global_cor.following_points == 0))
                {
                    best = new best_solution_class(Xlla, 0);
                }

                else
                {

                    string outstring = "";

                    // error_from_fixed measures the unreplaced solution, while error_of_approx
                    // below measures the final point after any fallback.
                    double error_from_fixed = report_error_from_fixed("Double diff corrected point(m) to nearest fixed position: ",
                        old_solution);

                    double error_of_approx_individual = report_error_from_fixed("Distance of original coordinate to nearest fixed position ", approx);


                    outstring += ("Double diff point calculated: " + Corrected.CSVoutputDMS + " Ambiguities: ");

                    double distancesequential = global_cor.distancexy_between(approx, solution);

                    // When the horizontal distance between the starting point and the solution is
                    // over global_cor.acceptance_distance, the starting point is kept instead.
                    if (distancesequential > global_cor.acceptance_distance)
                        solution = approx;

                    XYZ2LLA(solution, Xlla);

                    double error_of_approx = report_error_from_fixed("Finally corrected point(m) to nearest fixed position: ",
                        solution);

                    global_cor.sum_error += error_of_approx;

                    global_cor.sum_square_error += (error_of_approx * error_of_approx);

                    global_cor.sum_approx_error += error_of_approx_individual;

                    global_cor.kml_points++;

                    // Computes a running mean error and standard deviation as √(E[x²] − E[x]²).
                    // Example: errors 1 and 3 give sum 4, sum of squares 10 and n 2, so the mean
                    // is 2 and the SD is √(5 − 4) = 1.
                    double top = global_cor.sum_error / (double)global_cor.kml_points;
                    double denom = global_cor.sum_square_error / (double)global_cor.kml_points;
                    double bottom = Math.Sqrt(denom - (top * top));

                    double error2 = global_cor.sum_approx_error / (double)global_cor.kml_points;

                    GISRecorder2.@global.diagnostic("Initial point mean error from fixed: " + error2.ToString("F3") +
                        " Mean error per calculated point: " + top.ToString("F3") +
                        " SD per calculated point: " + bottom.ToString("F3"));

                    GISRecorder2.@global.diagnostic("Sats: " + used_list.output);
                    GISRecorder2.@global.diagnostic("Iterations: " + count.ToString());
                    GISRecorder2.@global.diagnostic("Identifying Topcon position: " + rovpos.CSVoutputDMS);

                    GISRecorder2.@global.diagnostic("----------End of point----------");

                    // Corrected is rebuilt because Xlla may now hold the fallback position rather
                    // than the first result.
                    corrected = new GISRecorder2.EarthCoordinate();

                    Corrected.latrad = Xlla[0];
                    Corrected.lonrad = Xlla[1];
                    Corrected.altrad = Xlla[2];

                    Corrected.tow = rov_valid_epochs[0].ET.tod;

                    string graphstring = "";

                    best = new best_solution_class(Xlla, 0);
                    // Each graph row is CSV: the epoch index or the point count, then the starting
                    // point's error and the unreplaced solution's error.
                    if (dlg.graph_by_timeline == true)
                    {
                        graphstring = global_cor.current_epoch.ToString() + "," + error_of_approx_individual.ToString("F5") +
                            "," + error_from_fixed.ToString("F5");

                    }
                    else
                    {
                        graphstring = global_cor.kml_points.ToString() + "," + error_of_approx_individual.ToString("F5") +
                            "," + error_from_fixed.ToString("F5");


                    }


                    global_cor.diaglist.Add(graphstring);


                }
            }
            catch (Exception e)
            {
                // Any exception in the reporting stage is logged and null is returned, discarding
                // any best already built.
                GISRecorder2.@global.diagnostic("Exception at the end of the solution part: " + e.Message);
                return null;
            }
            return best;
        }
        }
}
