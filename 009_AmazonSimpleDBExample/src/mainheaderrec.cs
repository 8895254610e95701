/*
 * Holds a shapefile main header plus a flag and code reporting whether reading it succeeded.
 */
namespace Shapes
{
    public struct mainheaderrec
    {
        public int filecode;

        public int[] unused1;
        public int filelength;
        public int version;

        public int shapetype;

        public GISRecorder2.rboxrec bound;

        public bool isok; // included for error detection
        public int errorcode;
    }
}
