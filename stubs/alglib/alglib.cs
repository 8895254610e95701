// Stand-in for the ALGLIB numerical library (no registry here serves it): the routines the
// program calls, on 0-based square matrices, by Gaussian elimination with partial pivoting.
using System;

public static partial class alglib
{
    public static class det
    {
        /// <summary>The determinant of the n x n matrix a (a is not changed).</summary>
        public static double rmatrixdet(double[,] a, int n)
        {
            double[,] m = (double[,])a.Clone();
            double d = 1;
            for (int col = 0; col < n; col++)
            {
                int pivot = Pivot(m, col, n);
                if (m[pivot, col] == 0)
                    return 0;
                if (pivot != col)
                {
                    Swap(m, pivot, col, n);
                    d = -d;
                }
                d *= m[col, col];
                for (int row = col + 1; row < n; row++)
                {
                    double f = m[row, col] / m[col, col];
                    for (int k = col; k < n; k++)
                        m[row, k] -= f * m[col, k];
                }
            }
            return d;
        }
    }

    public static class inv
    {
        /// <summary>Replaces the n x n matrix a by its inverse; false (a unchanged) when singular.</summary>
        public static bool rmatrixinverse(ref double[,] a, int n)
        {
            double[,] m = (double[,])a.Clone();
            double[,] r = new double[n, n];
            for (int i = 0; i < n; i++)
                r[i, i] = 1;
            for (int col = 0; col < n; col++)
            {
                int pivot = Pivot(m, col, n);
                // Only an exactly zero pivot counts as singular in this stub, whereas ALGLIB also
                // reports failure for a matrix it judges nearly singular from its condition
                // estimate.
                if (m[pivot, col] == 0)
                    return false;
                Swap(m, pivot, col, n);
                Swap(r, pivot, col, n);
                double p = m[col, col];
                for (int k = 0; k < n; k++)
                {
                    m[col, k] /= p;
                    r[col, k] /= p;
                }
                for (int row = 0; row < n; row++)
                {
                    if (row == col)
                        continue;
                    double f = m[row, col];
                    for (int k = 0; k < n; k++)
                    {
                        m[row, k] -= f * m[col, k];
                        r[row, k] -= f * r[col, k];
                    }
                }
            }
            for (int i = 0; i < n; i++)
                for (int k = 0; k < n; k++)
                    a[i, k] = r[i, k];
            return true;
        }
    }

    static int Pivot(double[,] m, int col, int n)
    {
        int best = col;
        for (int row = col + 1; row < n; row++)
            if (Math.Abs(m[row, col]) > Math.Abs(m[best, col]))
                best = row;
        return best;
    }

    static void Swap(double[,] m, int r1, int r2, int n)
    {
        for (int k = 0; k < n; k++)
        {
            double t = m[r1, k];
            m[r1, k] = m[r2, k];
            m[r2, k] = t;
        }
    }
}
