/*
 * Declares flag enums for instrument search, RTK and StarFire settings, and a struct that mirrors
 * a native StarFire status record for marshaling. Most enum values are single bits, so they can be
 * combined as masks. StarFireStatus relies on the default sequential layout, so field order and
 * array sizes decide its native shape.
 */
using System;
using System.Runtime.InteropServices;

namespace netDriverAPIClient
{
    // This settings structure holds everything user has selected in advanced search options
    // that can be set by the instrument.

    public enum SearchPatterns
    {
       /// <summary>
       /// Bits can be combined, e.g. SP_SCAN | SP_SPIRAL gives 0x5.
       /// </summary>
       SP_SCAN=0x00000001, SP_REV_SPIRAL=0x00000002, SP_SPIRAL=0x00000004, SP_NORMAL=0x00000008, SP_HIGH=0x00000010
    }
    public enum SearchRangeList
    {
       NARROW=0x00000001, MIDDLE=0x00000002, WIDE=0x00000004, SIGHT=0x00000008,
       HVWIDE=0x00000010,  VWIDE=0x00000020,  HWIDE=0x00000040
    }

    public enum RTKCalculation
    {
       RTK_DELAY=0x00000001, RTK_EXTRAPOLATE=0x00000002
    }

    public enum StarFireOptions
    {
       SFO_STARFIRE=0x00000001, SFO_STARFIRE_OIP=0x00000002
    }

    public enum StarFireOIPBases
    {
       SFOIP_BASE_SFGNSSCOMPACT_1=0x00000001, SFOIP_BASE_SFGNSS_1=0x00000002, SFOIP_BASE_SFGNSS_15=0x00000004, SFOIP_BASE_SFGNSS_60=0x00000008
    }

    public enum StarFireSatelliteChoice
    {
       /// <summary>
       /// SFOIP_SAT_DEFAULT is zero, so a bit test cannot detect it; it only equals a mask that has
       /// no region bits set.
       /// </summary>
       SFOIP_SAT_DEFAULT=0x00000000, SFOIP_SAT_EUROPE=0x00000001, SFOIP_SAT_SOUTH_AMERICA=0x00000002, SFOIP_SAT_NORTH_AMERICA=0x00000004,
       SFOIP_SAT_ASIA_PACIFIC=0x00000008
    }

    public enum RacalRegions
    {
       RACAL_EAST_NA=0x00000001, RACAL_WEST_NA=0x00000002, RACAL_NA_MOUNTAINS=0x00000004
    }

    public enum RTKOutputRate
    {
       RTKOUT_1SEC=0x00000001,  RTKOUT_2SEC=0x00000002
    }

    /// <summary>
    /// Field order and every SizeConst must match the native record, since the fields are read back
    /// in this order.
    /// </summary>
    public struct StarFireStatus
    {
       public Int32 m_subscriptionstatus, m_subscriptiontype, m_precise;
       public Int32 m_type, m_type_time;
       public Int32 m_type_active;

       /// <summary>
       /// Each ByValArray is an inline fixed buffer, so these constants add 32 bytes each to the
       /// struct size.
       /// </summary>
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
       public Byte[] m_issuedate;
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
       public Byte[] m_startdate;
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
       public Byte[] m_enddate;
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
       public Byte[] m_region;
       //////////////////////// New Appended for Tech Bulletin 16 ////////
       public Int32 m_cancelrec;
       /// <summary>
       /// Fields from here on follow the region buffer, so inserting a field above them shifts
       /// their native offsets.
       /// </summary>
       public Int32 m_canceltype;

       public Int32 m_activesatnumber;
       public double m_ebno;
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
       public Byte[] m_canceldate;
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
       public Byte[] m_modelname;
    };
}
