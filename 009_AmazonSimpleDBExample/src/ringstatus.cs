namespace Shapes
{
       /// <summary>
        /// the ring 1 outer, ring 2 != ring 1 as status and all permutations
        /// ring2 kissing ring1 is not currently supported.
        /// </summary>
        public enum ringstatus
        {
            /// <summary>
            /// undefined is 0, so a default value means the rings have not been compared.
            /// </summary>
            undefined=0,
            ring1outer=1, ring2outer=2, ringsoverlap=3, ringsdisjoint=4
        }
}
