/*
 * Holds a file's name and full path with start_wn/start_tow and end_wn/end_tow values and a
 * homepos coordinate, defaulting to empty or zero.
 */
using System;

using GISRecorder2;

namespace WelbeLor
{
    public class FilesTimesandPos
    {
        public string Filename = "";
        public string Fullpath = "";

        public Int32 start_wn = 0;
        public UInt32 start_tow = 0;

        public Int32 end_wn = 0;
        public UInt32 end_tow = 0;

        public EarthCoordinate homepos = new EarthCoordinate();

        public FilesTimesandPos() { }
    }
}
