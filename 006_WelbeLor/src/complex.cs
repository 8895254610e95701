/*
 * Complex number with public, mutable real and imaginary fields and the usual arithmetic
 * operators. Every binary operator returns a new object, and division multiplies by the divisor's
 * reciprocal.
 */
using System;

namespace WelbeLor
{
    public class Complex
    {

        public double r;
        public double i;

        public Complex(double r, double i)
        {
            this.r = r;
            this.i = i;
        }

        public Complex Reciprocal
        {
            get
            {
                // Only an exactly zero value throws. The reciprocal is the conjugate divided by
                // r²+i², so 3+4i gives 0.12-0.16i.
                if (r == 0.0d && i == 0.0d)
                    throw new DivideByZeroException();
                double vector = r * r + i * i;
                return new Complex(r / vector, -i / vector);
            }
        }

        /// <summary>
        /// Drops the imaginary part.
        /// </summary>
        public static explicit operator double(Complex a)
        {
            return a.r;
        }

        public static implicit operator Complex(double r)
        {
            return new Complex(r, 0.0d);
        }

        /// <summary>
        /// Returns the same instance, so changing the fields of the result also changes a.
        /// </summary>
        public static Complex operator +(Complex a)
        {
            return a;
        }

        public static Complex operator -(Complex a)
        {
            return new Complex(-a.r, -a.i);
        }

        public static Complex operator +(Complex a, Complex b)
        {
            return new Complex(a.r + b.r, a.i + b.i);
        }

        public static Complex operator -(Complex a, Complex b)
        {
            return new Complex(a.r - b.r, a.i - b.i);
        }

        public static Complex operator *(Complex a, Complex b)
        {
            return new Complex(a.r * b.r - a.i * b.i, a.r * b.i + a.i * b.r);
        }

        public static Complex operator /(Complex a, Complex b)
        {
            return a * b.Reciprocal;
        }

        /// <summary>
        /// This is the squared magnitude, for example 25 for 3+4i.
        /// </summary>
        public double Inner_Product
        {
            get
            {
                return r * r + i * i;
            }
        }

        public override string ToString()
        {
            // A negative imaginary part prints as "(1+-2i)".
            return string.Format("({0}+{1}i)", r, i);
        }

    }

}
