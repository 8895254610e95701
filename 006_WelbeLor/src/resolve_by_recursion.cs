/*
 * Refines a rover position by iterative least squares on double-differenced carrier ranges taken
 * against a reference satellite, and can search integer ambiguity combinations around a starting
 * vector for the one with the smallest residual spread. A solution vector holds X, Y and Z in
 * elements 0–2, followed by one ambiguity per used non-reference satellite. refresh_sats writes
 * the current position into the shared satellite objects, and construct_design_matrix and Li read
 * from them. calculate_solution iterates over these and stores the residual standard deviation in
 * least_squares_error, which Integer_solution and Recursion read straight after the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelbeLor
{
    /// <summary>
    /// Pairs a candidate solution vector with the residual standard deviation it produced;
    /// IncreasingErrorClass sorts on that value.
    /// </summary>
    public class recursion_class
    {
        public double lsqerr = 0;
        public double[] solution = null;

        public recursion_class(double[] solution, double lsqerr)
        {
            this.solution = solution;
            this.lsqerr = lsqerr;
        }

    }

    public class resolve_by_recursion
    {
        /// <summary>
        /// This is the reference satellite. Every double difference is taken against it, and the
        /// per-satellite loops skip it by PRN.
        /// </summary>
        sat_ob sat_hi = null;
        sat_list slist = null;
        double[] init_solution = null;
        double[] solution = null;
        double[] approx_point = null;
        /// <summary>
        /// Written by calculate_solution and read immediately after it. It holds -1 until a
        /// solution has been computed.
        /// </summary>
        double least_squares_error = -1.0;
        List<recursion_class> errorlist = new List<recursion_class>();
        /// <summary>
        /// Half-width of the integer search for each ambiguity. With 0, each ambiguity is tried
        /// only at its start value.
        /// </summary>
        int span = 0;
        int maxdepth = 0;
        /// <summary>
        /// The first vector index the search varies, which skips the three coordinates.
        /// </summary>
        int startdepth = 3;
        int countup = 0;
        int reportinterval = 100;
        /// <summary>
        /// The most candidates errorlist keeps after each sort.
        /// </summary>
        int maxcount = 100;
        int counttotal = 0;
        double_diff_solution dds = null;
        List<double[]> fixedpts = null;
	    mivazo_corrections dlg=null;

        public resolve_by_recursion(double_diff_solution dds, mivazo_corrections dlg, sat_ob sat_hi, sat_list slist, double[] start_solution, List<double[]> fixedpts, double[] approx_point)
        {
            this.dds = dds;
		    this.sat_hi = sat_hi;
            this.slist = slist;
            // Both copies are taken after global_cor.integerize has been called on start_solution,
            // so they hold whatever that call left in the array.
            init_solution = new double[start_solution.Length];
            solution = new double[start_solution.Length];
            global_cor.integerize(start_solution);

            for (int i = 0; i < start_solution.Length; i++)
            {
                init_solution[i] = start_solution[i];
                solution[i] = start_solution[i];
            }

            // The search varies indices startdepth through maxdepth-1, which covers every
            // ambiguity element.
            this.maxdepth = init_solution.Length;
		    this.approx_point=approx_point;
		    this.fixedpts = fixedpts;
		    this.dlg = dlg;
            // Places the satellites at the start position so their range fields are set before any
            // other method reads them.
            refresh_sats(this.slist, init_solution);
        }

        /// <summary>
        /// Scores the current vector once, with no search. It copies the vector, refines the
        /// coordinates, and pairs the result with its residual spread. Any exception returns null.
        /// </summary>
        public recursion_class Integer_solution()
        {
            try
            {
                double[] integer_solution = new double[solution.Length];
                for (int i = 0; i < solution.Length; i++) integer_solution[i] = solution[i];

                refresh_sats(slist, integer_solution);
                integer_solution = calculate_solution(integer_solution);

                countup++;

                recursion_class rc = new recursion_class(integer_solution, least_squares_error);
                global_cor.kmlcount++;
                return rc;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public recursion_class Best_solution()
        {
            int depth = startdepth;
            countup = 0;
            counttotal = 1;
            // counttotal is the number of leaves Recursion will visit, (2*span+1) raised to the
            // number of ambiguities. For example, span 1 with maxdepth 5 gives 3^2 = 9.
            for (int i = 0; i < maxdepth - 3; i++)
            {
                counttotal *= 2 * span + 1;
            }

            errorlist = new List<recursion_class>();
            Recursion(solution, depth);
            global_cor.kmlcount++;
            // Recursion reaches at least one leaf even when there are no ambiguity elements, and
            // every leaf re-sorts the list. So errorlist is non-empty here and element 0 has the
            // lowest lsqerr.
            return errorlist[0];
        }

        public List<recursion_class> sort_into_ascending_error()
        {
            System.Collections.ArrayList Temp = new System.Collections.ArrayList();
            recursion_class gn;

            foreach (recursion_class rep in errorlist)
            {
                gn = rep;
                Temp.Add(gn);
            }

            System.Collections.IComparer Comp = new IncreasingErrorClass();
            Temp.Sort(Comp);

            List<recursion_class> sorted_errorlist = new List<recursion_class>();

            // Keeps at most maxcount of the lowest-error entries, so candidates beyond the first
            // 100 are dropped after every insertion.
            for (int i = 0; i < maxcount; i++)
            {
                if (i < Temp.Count)
                {
                    gn = (recursion_class)Temp[i];
                    sorted_errorlist.Add(gn);
                }
                else
                    break;
            }

            return sorted_errorlist;
        }

        public void Recursion(double[] solution, int depth)
        {
            // Depth-first enumeration. Each level adds i in -span..span to element depth of a
            // fresh copy, so sibling branches never share changes.
            if (depth < maxdepth)
            {
                for (int i = -span; i <= span; i++)
                {
                    double[] solution_n = new double[solution.Length];
                    for (int k = 0; k < solution.Length; k++) 
                        solution_n[k] = solution[k];

                    if (depth < solution_n.Length)
                        solution_n[depth] += i;

                    Recursion(solution_n, depth + 1);


                }
            }
            else
            {
                // Leaf: a complete integer combination. Its coordinates are refined, it is scored,
                // and it is inserted into the sorted list.
                double[] solution_n = new double[solution.Length];
                for (int k = 0; k < solution.Length; k++)
                    solution_n[k] = solution[k];

                refresh_sats(slist, solution_n);
                solution_n = calculate_solution(solution_n);

                countup++;

                recursion_class rc = new recursion_class(solution_n, least_squares_error);
                errorlist.Add(rc);
                errorlist = sort_into_ascending_error();
                dlg.update_progress(global_cor.kmltotal, global_cor.kmlcount, counttotal, countup, errorlist[0].lsqerr);
                // DoEvents lets the progress dialog repaint during the long search.
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Copies elements 0–2 into the reference satellite and into every used non-reference
        /// satellite, then recomputes their geometric ranges to the rover. Satellites with Use
        /// false keep their old values.
        /// </summary>
        private void refresh_sats(sat_list slist, double[] solution)
        {

            try
            {
                sat_hi.Xrov = new double[3] { solution[0], solution[1], solution[2] };
                sat_hi.Geometric_Range_To_Rover = global_cor.distance_between(sat_hi.Xsat, sat_hi.Xrov);

                foreach (sat_ob sat in slist.Sats)
                {
                    if (sat.Prn != sat_hi.Prn && sat.Use)
                    {
                        sat.Xrov = new double[3] { solution[0], solution[1], solution[2] };
                        sat.Geometric_Range_To_Rover = global_cor.distance_between(sat.Xsat, sat.Xrov);
                    }
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("An exception occured when extracting the base ambiguity values:- " + e.Message);
            }
        }

        /// <summary>
        /// Builds an n by n identity weight matrix, so every observation has equal weight and the
        /// matrix's inverse is itself.
        /// </summary>
        private double[,] construct_variance_matrix(int n)
        {
            double[,] W = new double[n, n];

            double sd = 1;

            for (int r = 0; r < n; r++)
            {
                for (int c = 0; c < n; c++)
                {
                    double val = (r == c) ? sd : 0;
                    W[r, c] = val;
                }
            }
            return W;
        }

        /*
         This function just returns the distance between the origin and the first three values of the solution vector passed into it.
         */
        double error_estimate(double[] solution)
        {
            double distance = 0;
            for (int i = 0; i < 3; i++)
            {
                distance += solution[i] * solution[i];
            }
            distance = (distance > 0) ? Math.Sqrt(distance) : 0;

            return distance;
        }

        public double[] Li(double[] solution)
        {
            // Sized for all satellites, but only j entries are filled, so slots left over for the
            // reference or unused satellites stay zero.
            double[] Li = new double[slist.Sats.Count];

            int j = 0;

            foreach (sat_ob sat in slist.Sats)
            {
                if (sat.Prn != sat_hi.Prn && sat.Use)
                {
                    // R is the geometric double difference: the rover-side satellite-minus-base
                    // range minus the reference-side one.
                    double Rj1 = sat.Geometric_Range_To_Rover - sat_hi.Geometric_Range_To_Rover;
                    double Rj2 = sat.Geometric_Range_To_Reference - sat_hi.Geometric_Range_To_Reference;
                    double R = Rj1 - Rj2;

                    double L2 = sat.Carrier_Range_To_Reference - sat_hi.Carrier_Range_To_Reference;
                    double L1 = sat.Carrier_Range_To_Rover - sat_hi.Carrier_Range_To_Rover;
                    double delL = L1 - L2;
                    // The ambiguity at index 3+j follows the order of used satellites in
                    // slist.Sats. For example, carrier DD 0.30, geometric DD 0.10 and ambiguity 2
                    // at wavelength 0.19 give 0.30 - 0.10 + 0.38 = 0.58.
                    double L = delL - R + solution[3 + j] * global_cor.L1_wavelength(sat.Prn); 

                    Li[j] = L;

                    j++;
                }
            }

            return Li;
        }

        private double[] update_solution(double[] old_solution, double[] delta_solution)
        {
            int n = old_solution.Length;
            double[] new_solution = new double[n];
            for (int i = 0; i < n; i++)
            {
                //all the integer solution elements are already integers and don't need to be changed
                double delta = (i < 3) ? delta_solution[i] : 0;
                // For example, X 100.0 with dX[0] 0.4 becomes 99.6.
                new_solution[i] = old_solution[i] - delta;
            }
            return new_solution;
        }

        /*
         From the document:-
         Using a script worksheet construct the following design matrix A;  It has Ns-1 rows the ijth elements is the difference between unit geometric vectors in the ith row and (j+1)th column for a row of A (that corresonds to satellite i) we have the geometric vector of i minus the unit geometric vector of reference station 1 / gr(i,0,k) minus the unit geometric vector of reference station 1
         */
        private double[,] construct_design_matrix(double[] solution)
        {
            // Allocates rows for every satellite but one. Only used non-reference satellites fill
            // a row, so satellites with Use false leave zero rows at the end.
            int n = slist.Sats.Count - 1;
            double[,] A = new double[n, 3];

            int row = 0;
            sat_hi.Xrov = new double[3] { solution[0], solution[1], solution[2] };
            sat_hi.Geometric_Range_To_Rover = global_cor.distance_between(sat_hi.Xsat, sat_hi.Xrov);
            foreach (sat_ob sat in slist.Sats)
            {
                if (sat.Prn != sat_hi.Prn && sat.Use)
                {
                    sat.Xrov = new double[3] { solution[0], solution[1], solution[2] };
                    sat.Geometric_Range_To_Rover = global_cor.distance_between(sat.Xsat, sat.Xrov);
                    for (int col = 0; col < 3; col++)
                    {
                        // Each entry is the satellite's rover-to-satellite unit vector component
                        // minus the reference satellite's. That is the negative of the derivative
                        // of the geometric double difference with respect to that coordinate,
                        // which is why update_solution subtracts the correction.
                        A[row, col] = ((sat.Xsat[col] - sat.Xrov[col]) / sat.Geometric_Range_To_Rover - (sat_hi.Xsat[col] - sat_hi.Xrov[col]) / sat_hi.Geometric_Range_To_Rover);
                    }
                    row++;
                }
            }

            return A;
        }

        public double[] calculate_solution(double[] solution)
        {
            double[,] DD = null;
            int maxiter = 20;
            int citer = 0;
            double convergence_threshold = 0.0001;
            bool no_convergence = false;
            int dim = 3;
            int satcount = slist.Sats.Count-1;
            double[] L = null;
            double[] ais; double[] vis;
            double resnorm = -1;

            double new_convergence_error = Double.NaN;
            double[] res;
            double[] dX = new double[dim];
            double[] old_solution = new double[solution.Length];
            // Seeding the previous correction with -10000 makes the first convergence measure
            // large, so the first pass cannot meet the threshold.
            for (int i = 0; i < old_solution.Length; i++) old_solution[i] = -10000;


            do
            {
                refresh_sats(slist, solution);

                //DO THE FIRST ADJUSTMENT
                DD = construct_design_matrix(solution);
                L = Li(solution);
                double[,] W = construct_variance_matrix(satcount);
                // Normal equations: dX = (AᵀW⁻¹A)⁻¹ AᵀW⁻¹ L, with D holding Aᵀ.
                double[,] D = matrix.Transpose(DD, satcount, dim);
                double[,] Wi = matrix.Copy(W, satcount, satcount);
                alglib.matinv.matinvreport rep = new alglib.matinv.matinvreport();
                rep.r1 = 0;
                rep.rinf = 0;
                int info = -1;
                alglib.matinv.rmatrixinverse(ref Wi, satcount, ref info, rep);
                // alglib reports success as info 1. Any other value ends the iteration without
                // applying a correction.
                bool NaN = info !=1;
                if(NaN)
                    no_convergence = true;

                if (!no_convergence)
                {
                    double[,] d1 = matrix.Multiply(D, Wi, dim, satcount, satcount);
                    double[,] t1 = matrix.Multiply(d1, DD, dim, satcount, dim);

                    double[,] t1i = matrix.Copy(t1, dim, dim);
                    double[,] t1dd = matrix.Copy(t1i, dim, dim);
                    double det = 0;
                    t1i = matrix.Inversion(t1dd, dim, ref det);

                    double[] d2 = matrix.Multiply(d1, L, dim, satcount);

                    // A near-zero determinant means the normal matrix is singular, so iteration
                    // stops and the last applied correction is kept.
                    if (Math.Abs(det) < 1e-30)
                    {
                        no_convergence = true;
                    }
                    else
                    {
                        dX = matrix.Multiply(t1i, d2, dim, dim);
                        // Convergence is judged by the spread of the change between successive
                        // corrections, not by the size of the correction itself.
                        res = matrix.Subtraction(old_solution, dX, dX.Length);

                        old_solution = dX;

                        new_convergence_error = matrix.standard_deviation(res, res.Length);
                        solution = update_solution(solution, dX);
                    }
                }

                // The loop stops after 20 passes, on a failed inversion, or once that spread is at
                // or below 0.0001. If the spread is still NaN, the comparison is false and the
                // loop also stops.
                citer++;
            } while (citer < maxiter && !no_convergence && new_convergence_error > convergence_threshold);


            refresh_sats(slist, solution);
            DD = construct_design_matrix(solution);
            L = Li(solution);
            // The residuals are L minus A times the last correction at the refreshed position.
            // Their standard deviation becomes least_squares_error, and dX stays zero if no
            // correction was ever applied.
            ais = matrix.Multiply(DD, dX, satcount, dim);
            vis = matrix.Subtraction(L, ais, satcount);
            resnorm = matrix.standard_deviation(vis, satcount);


            least_squares_error = resnorm;

            return solution;
        }
    }
}
