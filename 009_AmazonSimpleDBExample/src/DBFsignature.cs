/*
 * Names the values of a dBASE-family table's leading byte, identifying its format and whether a
 * memo file goes with it.
 */
namespace GISRecorder2
{
    /// <summary>
    /// definition of the first byte
    /// </summary>
    public enum DBFsignature
    {
        /// <summary>
        /// Values are the byte in decimal; 48 is 0x30, 245 is 0xF5.
        /// </summary>
        unknown = 0,
        foxbase = 2,
        filewithoutDBT = 3,
        dBASEIVwithoutmemofile = 4,
        dBASEVwithoutmemofile = 5,
        VisualFoxPro = 48,   //not with autoincrement field though
        VisualFoxProwithAutoIncrementfield = 49,
        dbvmemovarsize = 50,
        dBASEIVwithmemo = 123,
        dBASEIIIpluswithmemofile = 131,
        dBASEIVwithmemo2 = 139,
        dBASEIVwithSQLtable = 142,
        dbvanddbtmemofiles = 179,
        ClipperSIXdriverwithSMTmemofile = 229,
        FoxProwithmemofile = 245,
        FoxxPro = 251

    }
}
