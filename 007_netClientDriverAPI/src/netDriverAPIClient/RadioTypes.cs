/*
 * Radio status struct and radio enums. The status code is a plain int holding a RadioStatus value,
 * and the text is an inline byte buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace netDriverAPIClient
{
    public struct RadioStatusStructure
    {
       public int m_radio_status;  // RADIO_STATUS enum will be 0/1/2
       /// <summary>
       /// A 4096-byte inline buffer; its size must match the native layout.
       /// </summary>
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
       public Byte[]  m_radio_status_string;
    }

    public enum RadioStatus
    {
       RADIO_STATUS_RADIO_OFF=0x00, RADIO_STATUS_RADIO_NO_RESPONSE=0x01, RADIO_STATUS_RADIO_RESPONSE=0x02
    }

    /// <summary>
    /// Values are sequential indices, not bits, so unlike RemoteCommunication they cannot be
    /// combined.
    /// </summary>
    public enum RadioType
    {
       RT_INTERNAL=0,  RT_CABLE=1,  RT_PDL=2, RT_SATEL_3AS=3,  RT_AIRLINK=4,   RT_MAXSTREAM=5,  RT_DC_INTERNET=6,
    RT_DC_RADIO=7, RT_ARWEST=8,  RT_GSM=9, RT_TRL35=10, RT_SATEL_2AS=11, RT_ARWEST_AW435=12, RT_WAVECOM=13, RT_WAVECOM_OPENAT=14,
    RT_SATEL_SATELLINE=15, RT_JAVAD_HPT435=16, RT_SATEL_BLUETOOTH=17, RT_SATEL_35W=18, RT_MICROHARD_X920=19, RT_MICROHARD_L400=20, RT_PARANI_BT = 21,
    RT_ADL=22, RT_SATEL_M3R3=23, RT_end_UI=24, RT_TS_RADIO=25, RT_MC_RADIO=26, RT_GPSFIRMWARE_RADIO=27, RT_GPSFIRMWARE_MODEM=28, RT_DC_PHONE=29
    }
}
