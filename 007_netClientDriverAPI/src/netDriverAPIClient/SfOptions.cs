/*
 * A constellation on/off struct plus flag enums for staff mode, zero bench line, GNSS systems and
 * position rate. SatOnOffStatus pairs each constellation's satellite count with a one-byte use
 * flag and, for all but GPS, an offset.
 */
using System;
using System.Runtime.InteropServices;

namespace netDriverAPIClient
{
    public struct SatOnOffStatus
    {
       public uint m_gps_sats;
       /// <summary>
       /// U1 marshals the bool as one byte instead of the default four-byte BOOL, which changes the
       /// struct layout.
       /// </summary>
       [MarshalAs(UnmanagedType.U1)]
       public bool m_use_gps;

       public uint m_glonass_sats;
       public Int32 m_glonass_offset;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_use_glonass;

       public uint m_galileo_sats;
       public Int32 m_galileo_offset;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_use_galileo;

       public uint m_sbas_sats;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_use_sbas;
       /// <summary>
       /// From SBAS on, the flag comes before the offset, unlike GLONASS and Galileo; this order
       /// must stay as is to match the native layout.
       /// </summary>
       public Int32 m_sbas_offset;

       public uint m_beidou_sats;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_use_beidou;
       public Int32 m_beidou_offset;

       public uint m_qzss_sats;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_use_qzss;
       public Int32 m_qzss_offset;
    }

    public enum StaffModeOptions
    {
       SM_NORMAL=0x00000001, SM_INVERTED=0x00000002
    }

    public enum AdjustZbl
    {
       ADJUST_HZ_DN40=0x00000001, ADJUST_VT_350=0x00000002, ADJUST_VT_650=0x00000004, ADJUST_OFFSET=0x00000008
    }

    public enum GNSSSatellites
    {
       SV_GPS=0x00000001, SV_GLONASS=0x00000002,  SV_GALILEO=0x00000004, SV_QZSS=0x00000008,
       SV_SBAS=0x00000010, SV_BEIDOU=0x00000020
    }
    public enum ZeroBenchLine
    {
       /// <summary>
       /// ALL adds four distinct bits, 1+2+4+8 = 0x0F, which is the same as OR-ing them.
       /// </summary>
       NOT_CALIBRATED=0, HZ_DN40=0x01, VT_350=0x02, VT_650=0x04, OFFSET=0x08, ALL=(HZ_DN40+VT_350+VT_650+OFFSET)
    }

    public enum PosRate
    {
       /// <summary>
       /// Values are bits, not hertz; RATE_20HZ is 32, above RATE_25HZ's 16, so numeric order is
       /// not rate order.
       /// </summary>
       RATE_1HZ=1, RATE_2HZ=2, RATE_5HZ=4, RATE_10HZ=8, RATE_25HZ=16, RATE_20HZ=32
    }
}
