using System;
using System.Runtime.InteropServices;

namespace netDriverAPIClient
{
    public enum SatStatus
    {
       /// <summary>
       /// Sequential codes, not flags, although written in hex.
       /// </summary>
       SAT_NOT_USED=0x00000000, SAT_USED= 0x00000001, SAT_UNHEALTHY = 0x00000002,
       SAT_USER_IGNORED=0x00000003, SAT_BELOW_MASK=0x00000004, SAT_WRONG_CONSTELLATION=0x00000005,
       SAT_NOT_AT_BASE=0x00000006
    }

    public enum SatType
    {
       /// <summary>
       /// Sequential type codes from 0, not a bit mask; compare GNSSSatellites, which uses bits.
       /// </summary>
       SAT_TYPE_GPS=0x00000000, SAT_TYPE_GLONASS=0x00000001, SAT_TYPE_SBAS=0x00000002,
       SAT_TYPE_GALILEO=0x00000003, SAT_TYPE_QZSS=0x00000004, SAT_TYPE_SF=0x00000005,
       SAT_TYPE_BEIDOU=0x00000006
    }

    public enum RisingStatus
    {
       /// <summary>
       /// RS_UNKNOWN is -1, so the enum holds signed values.
       /// </summary>
       RS_UNKNOWN=-1, RS_SETTING=0x00000000, RS_RISING=0x00000001
    }

    public enum SatCorrectionState
    {
       SATCOR_NOT_TRACKED=0x00000000, SATCOR_NOT_CORRECTED=0x00000001, SATCOR_SBAS=0x00000002,
       SATCOR_DGPS=0x00000003, SATCOR_L1RTK=0x00000004, SATCOR_L1L2RTK=0x00000005
    }

    public enum SAASM_CVKeyManageAction
    {
       /// <summary>
       /// Sequential command codes; the native side reads them by value.
       /// </summary>
       CVKEY_LOAD=0x00000000,                    // Load CV Key to receiver
       CVKEY_ZEROIZE_KEYSONLY=0x00000001,         // Zeroize the yesterday's and today's key only to receiver
       CVKEY_ZEROIZE_KEYSANDDATA=0x00000002,      // Zeroize the yesterday's/today's key and hot start data to receiver
       CVKEY_ZEROIZE_DATAONLY=0x00000003,         // Zeroize the current hot start data only to receiver
       CVKEY_QUERY_ONCE=0x00000004,               // snapshot of instant status of CVKey request
       CVKEY_QUERY_LOOP=0x00000005,               // looping status of CVKey until it stops
       CVKEY_HOTSTART_SEND=0x00000006,            // send the hot start data of the receiver
       CVKEY_HOTSTART_RECEIVE=0x00000007,         // receive the hot start data to the receiver
       CVKEY_QUERY_LAST_STATUS=0x00000008,        // snapshot of instant status of CVKey request without sending query command
       CVKEY_SYTEM_TEST_BRIEF=0x00000009,         // brief receiver internal status and grab some SV data from receiver
       CVKEY_SYTEM_TEST_FULL=0x0000000A,          // brief receiver internal status and grab full SV data from receiver
       CVKEY_SWITCH_TO_DGRX=0x0000000B,
       CVKEY_SWITCH_TO_EGR=0x0000000C
    };

    public enum SAASM_CVKeyStatus
    {
       /// <summary>
       /// -1 marks a status that has not been set yet, so the value is signed.
       /// </summary>
       CVKEY_UNKNOWN=-1,                    // Status is not yet defined
       CVKEY_UNAUTHORIZED=0x00000000,         // no key& CVVie=NO
       CVKEY_NOKEYTODAY=0x00000001,           // no key today but have yesterday's key& CVVie does not work without key
       CVKEY_CONTAINSTODAYSKEY=0x00000002,    // contains today's key& CVVie=YES
       CVKEY_TODAYSKEYINCORRECT=0x00000003,   // contains incorrect key
       CVKEY_WAITINGFORSVDATA=0x00000004,     // contains some keys& waiting for satellites data
       CVKEY_ZEROIZESUCCESSFUL=0x00000005,    // zeroize has been successfully executed& CVVie is back to default.
       CVKEY_ZEROIZEFAILED=0x00000006,        // zeroize has been failed to execute.
       CVKEY_KEYLOADEDAGEL2S=0x00000007       // invalid key on payload+ valid Access payload keys only
    };

    public enum SAASM_SatCodeTypeUsed
    {
       /// <summary>
       /// -1 means unknown; the values from 0 are codes, not flags.
       /// </summary>
       SAT_CODE_UNKNOWN=-1,
       SAT_CODE_PCODE=0x00000000,
       SAT_CODE_CACODE=0x00000001,
       SAT_CODE_YCODE=0x00000002,
       SAT_CODE_NOTUSED=0x00000003
    }

    public enum SAASM_AllowedCodeType
    {
       /// <summary>
       /// Bit values 1 and 2.
       /// </summary>
       YCODE_ONLY=0x00000001, MIXED_GPS=0x00000002
    }

    public enum CodeUsed
    {
      /// <summary>
      /// -1 means unknown.
      /// </summary>
      CODE_UNKNOWN=-1, CODE_PCODE=0x00000000, CODE_CACODE=0x00000001, CODE_YCODE=0x00000002, CODE_X=0x00000003
    }

    public enum DualFrequency
    {
      /// <summary>
      /// DUAL_FREQ_L1_ONLY (0) and DUAL_FREQ_L1 (2) are separate codes.
      /// </summary>
      DUAL_FREQ_UNKNOWN=-1, DUAL_FREQ_L1_ONLY=0x00000000, DUAL_FREQ_L1_L2=0x00000001, DUAL_FREQ_L1=0x00000002, DUAL_FREQ_L2=0x00000003
    }

    ////////////////////////// Used to trigger status callback ////
    [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public delegate int STATUS_CALLBACK(Int32 percent, [MarshalAs( UnmanagedType.LPWStr )] string status);
}
