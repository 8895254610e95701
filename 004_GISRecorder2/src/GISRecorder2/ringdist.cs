/*
 * Plain record of a distance with a source index and a target ring and index.
 */
namespace GISRecorder2
{
    public class ringdist
    {
        public int fromindex = -1;
        public int toindex = -1;
        public int toring = -1;
        public double dist = -1;

        /// <summary>
        /// Arguments come in the order distance, fromindex, toring, toindex, which differs from the
        /// field order.
        /// </summary>
        public ringdist(double d, int fromindex, int toring, int toindex)
        {
            this.dist = d;
            this.toindex = toindex;
            this.toring = toring;
            this.fromindex = fromindex;

        }
    }
}
