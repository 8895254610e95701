// Stand-in for the ALGLIB 3.x numerical library (no registry here serves it): the members that
// WelbeLor (006) calls. trfac.rmatrixlu (LU with row pivoting), matinv.rmatrixinverse and
// matinv.rmatrixluinverse (info 1 = success, -3 = singular, the matrix then zero-filled; the report
// holds the reciprocal condition numbers in the 1- and infinity-norms), and the cubic spline of
// spline1dbuildcubic (both ends parabolically terminated, ALGLIB's default) with spline1dcalc.
using System;

public static partial class alglib
{
    public static class trfac
    {
        /// <summary>
        /// LU factorisation A = P*L*U of the m x n matrix a in place (L unit lower triangular below
        /// the diagonal, U on and above it); row j was swapped with row pivots[j] at step j.
        /// </summary>
        public static void rmatrixlu(ref double[,] a, int m, int n, ref int[] pivots)
        {
            int k = Math.Min(m, n);
            pivots = new int[k];
            for (int j = 0; j < k; j++)
            {
                int p = Pivot(a, j, m);
                pivots[j] = p;
                if (p != j)
                    Swap(a, p, j, n);
                if (a[j, j] == 0)
                    continue;
                for (int i = j + 1; i < m; i++)
                {
                    a[i, j] /= a[j, j];
                    for (int c = j + 1; c < n; c++)
                        a[i, c] -= a[i, j] * a[j, c];
                }
            }
        }
    }

    public static class matinv
    {
        public class matinvreport
        {
            public double r1;
            public double rinf;
        }

        /// <summary>Replaces the n x n matrix a by its inverse.</summary>
        public static void rmatrixinverse(ref double[,] a, int n, ref int info, matinvreport rep)
        {
            int[] pivots = null;
            trfac.rmatrixlu(ref a, n, n, ref pivots);
            rmatrixluinverse(ref a, pivots, n, ref info, rep);
        }

        /// <summary>Replaces the LU factors (from trfac.rmatrixlu) of an n x n matrix by its inverse.</summary>
        public static void rmatrixluinverse(ref double[,] a, int[] pivots, int n, ref int info, matinvreport rep)
        {
            double[,] inverse = new double[n, n];
            bool singular = false;
            for (int j = 0; j < n; j++)
                if (a[j, j] == 0)
                    singular = true;
            for (int col = 0; col < n && !singular; col++)
            {
                double[] b = new double[n];
                b[col] = 1;
                for (int j = 0; j < n; j++)
                {
                    double t = b[j];
                    b[j] = b[pivots[j]];
                    b[pivots[j]] = t;
                }
                for (int i = 0; i < n; i++)
                    for (int j = 0; j < i; j++)
                        b[i] -= a[i, j] * b[j];
                for (int i = n - 1; i >= 0; i--)
                {
                    for (int j = i + 1; j < n; j++)
                        b[i] -= a[i, j] * b[j];
                    b[i] /= a[i, i];
                }
                for (int i = 0; i < n; i++)
                    inverse[i, col] = b[i];
            }
            if (singular)
            {
                info = -3;
                rep.r1 = rep.rinf = 0;
                a = new double[n, n];
                return;
            }
            double[,] original = Unfactor(a, pivots, n);
            rep.r1 = 1 / (Norm(original, n, false) * Norm(inverse, n, false));
            rep.rinf = 1 / (Norm(original, n, true) * Norm(inverse, n, true));
            a = inverse;
            info = 1;
        }

        /// <summary>P*L*U from the factors.</summary>
        static double[,] Unfactor(double[,] lu, int[] pivots, int n)
        {
            double[,] r = new double[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                    for (int k = 0; k <= Math.Min(i, j); k++)
                        r[i, j] += (k == i ? 1 : lu[i, k]) * lu[k, j];
            for (int j = n - 1; j >= 0; j--)
                if (pivots[j] != j)
                    Swap(r, pivots[j], j, n);
            return r;
        }

        /// <summary>The 1-norm (largest column sum) or the infinity-norm (largest row sum).</summary>
        static double Norm(double[,] m, int n, bool rows)
        {
            double best = 0;
            for (int i = 0; i < n; i++)
            {
                double s = 0;
                for (int j = 0; j < n; j++)
                    s += Math.Abs(rows ? m[i, j] : m[j, i]);
                best = Math.Max(best, s);
            }
            return best;
        }
    }

    /// <summary>A piecewise cubic: on [x[i], x[i+1]] the value is c0 + c1 t + c2 t² + c3 t³, t = x - x[i].</summary>
    public class spline1dinterpolant
    {
        public double[] x;
        public double[,] c;
    }

    /// <summary>
    /// The cubic spline through the points (x[i], y[i]), sorted by x, with the first and last
    /// pieces parabolas (the second derivative constant there).
    /// </summary>
    public static void spline1dbuildcubic(double[] x, double[] y, out spline1dinterpolant c)
    {
        int n = x.Length;
        if (n < 2 || y.Length < n)
            throw new ArgumentException("spline1dbuildcubic: fewer than 2 points");
        double[] xs = (double[])x.Clone();
        double[] ys = new double[n];
        Array.Copy(y, ys, n);
        Array.Sort(xs, ys);
        for (int i = 1; i < n; i++)
            if (xs[i] == xs[i - 1])
                throw new ArgumentException("spline1dbuildcubic: points with the same x");

        // The first derivatives d[i] solve a tridiagonal system: continuity of the second
        // derivative inside, and the parabolic end conditions.
        double[] a1 = new double[n], b1 = new double[n], c1 = new double[n], r = new double[n];
        b1[0] = 1;
        c1[0] = 1;
        r[0] = 2 * (ys[1] - ys[0]) / (xs[1] - xs[0]);
        for (int i = 1; i < n - 1; i++)
        {
            double hl = xs[i] - xs[i - 1], hr = xs[i + 1] - xs[i];
            a1[i] = 1 / hl;
            b1[i] = 2 / hl + 2 / hr;
            c1[i] = 1 / hr;
            r[i] = 3 * (ys[i] - ys[i - 1]) / (hl * hl) + 3 * (ys[i + 1] - ys[i]) / (hr * hr);
        }
        a1[n - 1] = 1;
        b1[n - 1] = 1;
        r[n - 1] = 2 * (ys[n - 1] - ys[n - 2]) / (xs[n - 1] - xs[n - 2]);
        for (int i = 1; i < n; i++)
        {
            double f = a1[i] / b1[i - 1];
            b1[i] -= f * c1[i - 1];
            r[i] -= f * r[i - 1];
        }
        double[] d = new double[n];
        d[n - 1] = r[n - 1] / b1[n - 1];
        for (int i = n - 2; i >= 0; i--)
            d[i] = (r[i] - c1[i] * d[i + 1]) / b1[i];

        c = new spline1dinterpolant();
        c.x = xs;
        c.c = new double[n - 1, 4];
        for (int i = 0; i < n - 1; i++)
        {
            double h = xs[i + 1] - xs[i], dy = ys[i + 1] - ys[i];
            c.c[i, 0] = ys[i];
            c.c[i, 1] = d[i];
            c.c[i, 2] = (3 * dy - 2 * d[i] * h - d[i + 1] * h) / (h * h);
            c.c[i, 3] = (-2 * dy + d[i] * h + d[i + 1] * h) / (h * h * h);
        }
    }

    /// <summary>The spline's value at t (outside the points, the end piece continued).</summary>
    public static double spline1dcalc(spline1dinterpolant c, double t)
    {
        int lo = 0, hi = c.x.Length - 2;
        while (lo < hi)
        {
            int mid = (lo + hi + 1) / 2;
            if (c.x[mid] <= t)
                lo = mid;
            else
                hi = mid - 1;
        }
        double u = t - c.x[lo];
        return c.c[lo, 0] + u * (c.c[lo, 1] + u * (c.c[lo, 2] + u * c.c[lo, 3]));
    }
}
