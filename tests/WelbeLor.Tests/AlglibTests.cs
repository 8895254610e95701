/*
 * Checks the ALGLIB members WelbeLor uses against hand-worked answers: a cubic spline through a
 * parabola, a 3×3 inverse computed directly and through an LU factorisation, and a singular matrix
 * that must be reported.
 */
using Xunit;

namespace WelbeLor.Tests
{
    /// <summary>The ALGLIB 3.x members WelbeLor calls (stubs/alglib), against values known by hand.</summary>
    public class AlglibTests
    {
        [Fact]
        public void TheCubicSplineWithParabolicEndsFollowsAParabolaExactly()
        {
            // A parabolically terminated cubic spline reproduces any quadratic; a natural one would not.
            double[] x = { 3, 0, 1, 2, 5 }, y = { 9, 0, 1, 4, 25 };   // y = x², given out of order
            alglib.spline1dinterpolant s;
            alglib.spline1dbuildcubic(x, y, out s);
            Assert.Equal(0.25, alglib.spline1dcalc(s, 0.5), 12);
            Assert.Equal(6.25, alglib.spline1dcalc(s, 2.5), 12);
            Assert.Equal(16, alglib.spline1dcalc(s, 4), 12);
            Assert.Equal(36, alglib.spline1dcalc(s, 6), 12);   // past the last point, the end piece goes on
        }

        [Fact]
        public void TheInverseNeedsPivotingAndReportsSuccessWithOne()
        {
            // a[0,0] is zero, so elimination without a row exchange would divide by zero at its
            // first step; the determinant is -2, and the inverse row 0 times column 0 of a gives 0
            // + 7 - 6 = 1.
            double[,] a = { { 0, 1, 2 }, { 1, 0, 3 }, { 4, -3, 8 } };
            double[,] inverse = { { -4.5, 7, -1.5 }, { -2, 4, -1 }, { 1.5, -2, 0.5 } };
            int info = 0;
            alglib.matinv.rmatrixinverse(ref a, 3, ref info, new alglib.matinv.matinvreport());
            Assert.Equal(1, info);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    Assert.Equal(inverse[i, j], a[i, j], 12);

            double[,] b = { { 0, 1, 2 }, { 1, 0, 3 }, { 4, -3, 8 } };
            int[] pivots = null;
            // rmatrixlu overwrites b with its factors and fills pivots, which rmatrixluinverse
            // needs to undo the row exchanges.
            alglib.trfac.rmatrixlu(ref b, 3, 3, ref pivots);
            alglib.matinv.rmatrixluinverse(ref b, pivots, 3, ref info, new alglib.matinv.matinvreport());
            Assert.Equal(1, info);
            Assert.Equal(7, b[0, 1], 12);
            Assert.Equal(0.5, b[2, 2], 12);
        }

        [Fact]
        public void ASingularMatrixIsReportedAndNotInverted()
        {
            // The second row is twice the first, so the determinant is 0; info -3 reports it, and
            // r1, the reciprocal condition number, is 0.
            double[,] a = { { 1, 2 }, { 2, 4 } };
            int info = 0;
            alglib.matinv.matinvreport rep = new alglib.matinv.matinvreport();
            alglib.matinv.rmatrixinverse(ref a, 2, ref info, rep);
            Assert.Equal(-3, info);
            Assert.Equal(0, rep.r1);
        }
    }
}
