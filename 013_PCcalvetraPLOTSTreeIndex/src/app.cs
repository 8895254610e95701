/*
 * Declares shared constants: an invariant-culture number format provider in glob, the keypadtype
 * choices, and two code enums with fixed integer values. MasterToSlaveCodes are numbered from 101
 * and SlaveToMasterCodes from 1, and each enum has None as 0.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace PC_calvetraPLOTSTreeIndex
{
	internal static class glob
    {
        public static IFormatProvider format = System.Globalization.NumberFormatInfo.InvariantInfo;
    }
    public enum keypadtype
    {
        integer,
        unsigned_integer,
        numeric,
        unsigned_numeric,
        dms
    }

    #region huge_windows_messages
    public enum MasterToSlaveCodes : int
    {
       None            = 0,
	    Display         = 101,
        Terminate       = 102,
        PassMeasure     = 103,
        SaveDataNow     = 104
    };

    public enum SlaveToMasterCodes : int
    {
        None            = 0,
	    OK              = 1,
	    Cancel          = 2,
        Hello           = 3,
        RequestMeasure  = 4,
        DataSaved       = 5
    };
    #endregion
}
