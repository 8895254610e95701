using System;

/////////////// tieback API struct defs //////////
namespace netDriverAPIClient    // same as native in our case - yet more or more Instruments all in same namespace
{
    using uint8  = System.Byte;
    using sint8  = System.SByte;
    using uint16 = System.UInt16;
    using sint16 = System.Int16;
    using uint32 = System.UInt32;
    using sint32 = System.Int32;

    /// <summary>
    /// Eight Int16 fields in the same order as a Win32 SYSTEMTIME, 16 bytes.
    /// </summary>
    public struct SystemTime
    {
       internal Int16 year;
       internal Int16 month;
       internal Int16 dayOfWeek;
       internal Int16 day;
       internal Int16 hour;
       internal Int16 minute;
       internal Int16 second;
       internal Int16 millisecond;

    }

}
