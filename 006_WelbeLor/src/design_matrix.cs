/*
 * Holds one observation equation per row and stacks the rows into a dense 2-D array and a
 * right-hand-side vector for a least-squares solver. Each design_matrix_row keeps a carrier
 * coefficient list (geometry terms followed by ambiguity terms) and a pseudorange list (the same
 * geometry terms with zeros in the ambiguity columns), plus one right-hand value for each.
 * design_matrix either interleaves carrier and pseudorange rows, scaling the carrier row and its
 * value by global_cor.wt_carrier, or uses the carrier rows alone. The matrix and vector builders
 * of one mode must be used together so that entries line up with their rows.
 */
using System.Collections.Generic;

namespace WelbeLor
{
    public class design_matrix_row
    {
        private List<double> a_carrier = new List<double>();
        private List<double> a_pseudo = new List<double>();
        private double L = double.NaN;
		private double P = double.NaN;

		/// <summary>
		/// The pseudorange list gets one zero for each ambiguity so that both lists have the same
		/// length; for example, 3 geometry terms and 2 ambiguities give 5 entries in each list.
		/// </summary>
		public design_matrix_row(double[] X, List<double>Ambiguities,double RHS_carrier,double RHS_pseudorange)
        {
            for (int i = 0; i < X.Length; i++)
            {
                a_carrier.Add(X[i]);
                a_pseudo.Add(X[i]);
            }

            a_carrier.AddRange(Ambiguities);

            for (int i = 0; i < Ambiguities.Count; i++)
            {
                double zero = 0;
                a_pseudo.Add(zero);
            }
            L = RHS_carrier;
            P = RHS_pseudorange;
        }

        /// <summary>
        /// carrier phase only, no pseudoranging
        /// </summary>
        public design_matrix_row(double[] X, double RHS_carrier)
        {
            // Only the carrier list is filled, so the pseudorange list stays empty and P stays
            // NaN; these rows match the carrier-only builders.
            for (int i = 0; i < X.Length; i++)
            {
                a_carrier.Add(X[i]);
            }

            L = RHS_carrier;
        }

        public List<double> get_row_carrier{get { return a_carrier; }}

        public List<double>get_row_pseudo { get { return a_pseudo; }}

        public double RHS_Carrier { get { return L;} set { L =value;} }

        public double RHS_Pseudorange { get { return P; } set { P = value; } }

        /// <summary>
        /// Writes the carrier coefficients and both right-hand values, to four decimals, to the
        /// diagnostic log and also returns that text; the pseudorange coefficients are not
        /// included.
        /// </summary>
        public string sdiag(int i)
        {
            string s = "design matrix row:" + i.ToString();
            foreach (double d in a_carrier)
            {
                s += " " + d.ToString("F4");
            }
            s += " C: " + L.ToString("F4") + " P: " + P.ToString("F4");
            GISRecorder2.global.diagnostic(s);
            return s;
        }
    }
    /// <summary>
    /// design matrix with rows for each measurement:everything is extracted as a matrix
    /// </summary>
    public class design_matrix
    {
        private List<design_matrix_row> rows = new List<design_matrix_row>();

        public void add(design_matrix_row row)
        {
            rows.Add(row);
        }

	    public void clear()
        {
            rows.Clear();
        }

		/// <summary>
		/// For N measurements this returns 2N rows: row 2k holds measurement k's carrier
		/// coefficients multiplied by global_cor.wt_carrier, and row 2k+1 holds its unweighted
		/// pseudorange coefficients. The column count comes from the first row's carrier list, so
		/// no row's list may be longer. When there are no rows it returns null and leaves nrows and
		/// ncols unchanged.
		/// </summary>
		public double[,] matrix_from_carrier_pseudo_combined(ref int nrows, ref int ncols)
        {
            if (rows.Count == 0) return null;   // no good
            int rws = rows.Count * 2;
            nrows = rws;
            int cols = rows[0].get_row_carrier.Count;
            ncols = cols;
            double[,] output = new double[rws, cols];
            int rrow = 0;
            foreach (design_matrix_row d in rows)
            {
                List<double> a_carrier = d.get_row_carrier;
                // carrier row
                for (int i = 0; i < a_carrier.Count; i++)
                {
                    // carrier phase measurement
                    output[rrow,i] = global_cor.wt_carrier * a_carrier[i];
                }
                rrow++;
                // pseudorange row
                List<double> a_pseudo = d.get_row_pseudo;
                for (int i = 0; i < a_pseudo.Count; i++)
                {
                    output[rrow, i] = a_pseudo[i];

                }
                rrow++;
            }
            return output;
        }

	    /// <summary>
	    /// Builds one unweighted carrier row per measurement, with the same null-on-empty result
	    /// and the same first-row column count rule.
	    /// </summary>
	    public double[,] matrix_from_carrier_only(ref int nrows, ref int ncols)
        {
            if (rows.Count == 0) return null;   // no good
            int rws = rows.Count ;
            nrows = rws;
            int cols = rows[0].get_row_carrier.Count;
            ncols = cols;
            double[,] output = new double[rws, cols];
            int rrow = 0;
            foreach (design_matrix_row d in rows)
            {
                List<double> a_carrier = d.get_row_carrier;
                // carrier row
                for (int i = 0; i < a_carrier.Count; i++)
                {
                    // carrier phase measurement
                    output[rrow, i] = a_carrier[i];
                }
                rrow++;
                
            }
            return output;
        }

        /// <summary>
        /// Uses the same interleaved order and the same carrier weight as
        /// matrix_from_carrier_pseudo_combined, so entry 2k is the weighted carrier value and entry
        /// 2k+1 the pseudorange value of measurement k.
        /// </summary>
        public double[] RHS_vector_carrier_pseudo_combined()
        {
            if (rows.Count == 0) return null;   // no good
            int rws = rows.Count * 2;
            double[] R = new double[rws]; 
            
            int rrow = 0;
            foreach (design_matrix_row d in rows)
            {
                R[rrow] = global_cor.wt_carrier*d.RHS_Carrier;rrow++;
                R[rrow] = d.RHS_Pseudorange;rrow++;
                
            }
            return R;
        }

	    /// <summary>
	    /// Holds the unweighted carrier values in row order, matching matrix_from_carrier_only.
	    /// </summary>
	    public double[] RHS_vector_carrier_only()
        {
            if (rows.Count == 0) return null;   // no good
            int rws = rows.Count;
            double[] R = new double[rws]; 
            
            int rrow = 0;
            foreach (design_matrix_row d in rows)
            {
                R[rrow] = d.RHS_Carrier;rrow++;
                
            }
            return R;
        }

	    /// <summary>
	    /// Logs every row through design_matrix_row.sdiag, passing each row's index as its label.
	    /// </summary>
	    public void sdiag()
        {
            for (int i = 0; i < rows.Count; i++)
            {
                design_matrix_row d = rows[i];
                d.sdiag(i);
                
            }
            return;
        }
    }
}
