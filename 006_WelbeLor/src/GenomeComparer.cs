/*
 * Orders Genome objects by ascending Fitness for non-generic sorts, returning 1, 0 or -1. Any
 * argument that is not a Genome, including null, raises ArgumentException.
 */
using System;

namespace WelbeLor
{
    using System.Collections;

    public sealed class GenomeComparer : IComparer
    {
        public GenomeComparer()
        {
        }

        public int Compare(object x, object y)
        {
            if (!(x is Genome) || !(y is Genome))
                throw new ArgumentException("Not of type Genome");

            if (((Genome)x).Fitness > ((Genome)y).Fitness)
                return 1;
            else if (((Genome)x).Fitness == ((Genome)y).Fitness)
                return 0;

            return -1;
        }
    }

}
