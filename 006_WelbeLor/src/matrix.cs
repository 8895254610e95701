using System;

namespace WelbeLor
{
   public class matrix
    {
	   /// <summary>
	   /// Computes C = A·B. The caller supplies the sizes, which are not checked against the
	   /// arrays, so a wrong m, p or n either throws IndexOutOfRangeException or silently uses only
	   /// part of an array.
	   /// </summary>
	   public static double[,] Multiply(double[,] A, double[,] B, int m, int p, int n)
	   {

		   // A = input matrix (m x p)

		   // B = input matrix (p x n)

		   // m = number of rowss in A

		   // p = number of columns in A = number of rows in B

		   // n = number of columns in B

		   double[,] C = new double[m, n];

		   for (int i = 0; i < m; ++i)

			   for (int j = 0; j < n; ++j)
			   {

				   // The array is already zero-filled by the allocation; this reset only makes the
				   // accumulator explicit.
				   C[i, j] = 0;

				   for (int k = 0; k < p; ++k)

					   C[i, j] = C[i, j] + A[i, k] * B[k, j];

			   }
		   return C;
	   }

	   /// <summary>
	   /// Matrix-vector product, giving an m-element vector. For example, A = [[1,2],[3,4]] and B =
	   /// [1,1] give C = [3,7].
	   /// </summary>
	   public static double[] Multiply(double[,] A, double[] B, int m, int p)
	   {

		   // A = input matrix (m x p)

		   // B = input vector (p)

		   // m = number of rowss in A

		   // p = number of columns in A = number of elements in B

		   double[] C = new double[m];

		   for (int i = 0; i < m; ++i)
		   {
			   C[i] = 0;
			   for (int k = 0; k < p; ++k)
				   C[i] += (A[i, k] * B[k]);

		   }
		   return C;
	   }

	   public static double[,] Addition(double[,] A, double[,] B, int m, int n)
	   {

		   // A = input matrix (m x n)

		   // B = input matrix (m x n)

		   double[,] C = new double[m, n];

		   for (int i = 0; i < m; ++i)
			   for (int j = 0; j < n; ++j)
				   C[i, j] = A[i, j] + B[i, j];
		   return C;
	   }

	   public static double[] Addition(double[] A, double[] B, int m)
	   {

		   // A = input vector (m)

		   // B = input vector (m)

		   double[] C = new double[m];

		   for (int i = 0; i < m; ++i)
			   C[i] = A[i] + B[i];
		   return C;
	   }

	   public static double[,] Subtraction(double[,] A, double[,] B, int m, int n)
	   {

		   // A = input matrix (m x n)

		   // B = input matrix (m x n)

		   double[,] C = new double[m, n];

		   for (int i = 0; i < m; ++i)
			   for (int j = 0; j < n; ++j)
				   C[i, j] = A[i, j] - B[i, j];
		   return C;
	   }

	   public static double[] Subtraction(double[] A, double[] B, int m)
	   {

		   // A = input vector (m)

		   // B = input vector (m)

		   double[] C = new double[m];

		   for (int i = 0; i < m; ++i)
			   C[i] = A[i]- B[i];
		   return C;
	   }

	   /// <summary>
	   /// Returns a new n x m array; A itself is not altered.
	   /// </summary>
	   public static double[,] Transpose(double[,] A, int m, int n)
	   {
		   double[,] R = new double[n, m];
		   for (int i = 0; i < m; ++i)
		   {
			   for (int j = 0; j < n; ++j)
				   R[j, i] = A[i, j];
		   }
		   return R;
	   }

	   /// <summary>
	   /// Turns a vector of length n into an n x 1 column matrix, which can then be passed to the
	   /// matrix-only overloads. The outer loop runs exactly once.
	   /// </summary>
	   public static double[,] Transpose(double[] V, int n)
	   {
		   double[,] R = new double[n, 1];
		   for (int i = 0; i < 1; ++i)
		   {
			   for (int j = 0; j < n; ++j)
			   {
				  
					   R[j, i] = V[j];
			   }
		   }
		   return R;
	   }

	   /// <summary>
	   /// Gauss-Jordan inversion with partial pivoting. The caller's A is reduced in place and
	   /// row-swapped, so pass a Copy if the original is still needed. Returns null once the
	   /// running product of pivots reaches exactly zero. A near-zero pivot is not rejected.
	   /// </summary>
	   public static double[,] Inversion(double[,] A, int n, ref double det)
	   {
		   // Find the inversion of matrix A (nxn) using the Gaussian elimination method.

		   int i, j, k, l;

		   double t, ar, hold;


		   double[,] X = new double[n, n];
		   double[,] B = new double[n, n];

		   // det accumulates the product of the pivots. Row swaps do not flip its sign, so only
		   // its magnitude, and whether it is zero, is meaningful.
		   det = 1;
		   hold = 0;



		   for (i = 0; i < n; i++)
		   {

			   for (j = 0; j < n; j++)
			   {

				   B[i, j] = 0;      // The array B is initially set to the Identity matrix.
				   X[i, j] = A[i, j];       // Array X stores the coefficients of A.

			   }
			   B[i, i] = 1;

		   }

		   // For each column k, the row below k with the largest magnitude in that column becomes
		   // the pivot, which limits round-off.
		   for (k = 0; k < n; k++)
		   {

			   l = k;
			   for (i = k; i < n; i++)
			   {

				   if (Math.Abs(A[i, k]) > Math.Abs(A[l, k])) l = i;

			   }

			   if (l != k)
			   {

				   for (j = 0; j < n; j++)
				   {

					   t = B[k, j]; B[k, j] = B[l, j]; B[l, j] = t;
					   // Columns to the left of k in A are already eliminated, so only j >= k
					   // needs swapping there. The full row of B must always be swapped.
					   if (j >= k)
					   {

						   t = A[k, j]; A[k, j] = A[l, j]; A[l, j] = t;
					   }
				   }
			   }



			   ar = A[k, k];

			   det *= ar;

			   if (det == 0)
			   {
				   return null;
			   }
			   for (j = 0; j < n; j++)
			   {
				   B[k, j] = B[k, j] / ar;
				   // After this division the pivot row of A has 1 on the diagonal, and B carries
				   // the same scaling.
				   if (j >= k) A[k, j] = A[k, j] / ar;
			   }

			   for (i = 0; i < n; i++)
			   {


				   // hold must be read before the inner loop. That loop zeroes A[i,k], and the
				   // factor would change partway through otherwise.
				   if (i != k) hold = A[i, k];
				   for (j = 0; j < n; j++)
				   {
					   if (i != k)
					   {
						   B[i, j] -= hold * B[k, j];
						   A[i, j] -= hold * A[k, j];
					   }
				   }


			   }
		   }
		   return B;

	   }

	   public static double[,] Copy(double[,] A, int m, int n)
	   {
		   double[,] R = new double[m, n];
		   for (int i = 0; i < m; ++i)
		   {
			   for (int j = 0; j < n; ++j)
				   R[i, j] = A[i, j];
		   }
		   return R;
	   }

	   /// <summary>
	   /// Quadratic form VᵀAV, for example a weighted sum of squared residuals. A must be n x n.
	   /// </summary>
	   public static double sumofsquares(double[] V, double[,] A, int n)
	   {
		   double[] R = Multiply(A, V, n, n);
		   double sum = 0;
		   for (int i = 0; i < n; i++)
		   {
			   sum += V[i] * R[i];
		   }
		   return sum;
	   }

	   /// <summary>
	   /// Plain dot product of U and V.
	   /// </summary>
	   public static double sumofsquares(double[] U, double[] V, int n)
	   {
		   
		   double sum = 0;
		   for (int i = 0; i < n; i++)
		   {
			   sum += V[i] * U[i];
		   }
		   return sum;
	   }

	   /// <summary>
	   /// Root mean square with n-1 in the denominator. n must be at least 2: n = 1 divides by
	   /// zero. For example, U = [3,4] and n = 2 give sqrt(25/1) = 5.
	   /// </summary>
	   public static double standard_deviation(double[] U, int n)
	   {
		   double sum = 0;
		   for (int i = 0; i < n; i++)
		   {
			   sum += U[i] * U[i];
		   }
		   sum = Math.Sqrt(sum / ((double)(n - 1)));
		   
		   return sum;
	   }

	   public static double[,] initialize(double value, int m, int n)
	   {
		   double[,] R = new double[m, n];
		   for (int i = 0; i < m; ++i)
		   {
			   for (int j = 0; j < n; ++j)
				   R[i, j] = value;
		   }
		   
		   return R;
	   }

	   public static double[] initialize(double value, int n)
	   {
		   double[] R = new double[n];
		 
			   for (int j = 0; j < n; ++j)
				   R[j] = value;
		
		   return R;
	   }

	   /// <summary>
	   /// Rows are separated by ';' and columns by ',', with 5 decimals each. For example,
	   /// [[1,2],[3,4]] becomes "1.00000,2.00000;3.00000,4.00000". The decimal mark follows the
	   /// current culture.
	   /// </summary>
	   public static string string_output(double[,] A, int m, int n)
	   {
		   string output = "";
		   for (int i = 0; i < m; ++i)
		   {
			   for (int j = 0; j < n; ++j)
			   {
				   output += A[i, j].ToString("F5");
				   if (j != n - 1) output += ",";
			   }
			   if(i!=m-1)output += ";";
		   }
		   return output;
	   }

	   public static string string_output(double[] A, int m)
	   {
		   string output = "";
		   
			   for (int i = 0; i < m; ++i)
			   {
				   output += A[i].ToString("F5");
				   if (i != m - 1) output += ",";
			   }
			 
		   
		   return output;
	   }
    }
}
