using GPSAPI;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// Negative means not supported. Values 0 to 3 go up through the stages of acquiring the signal, so
/// a status of at least LOCKED means data is being decoded.
/// </summary>
public enum LBandStatus
{
    LBANDSTATUS_NOT_SUPPORTED   =  -1,   // L-Band is not supported on this receiver
    LBANDSTATUS_IDLE            =  0,    // L1 Standby - signal is weak or inactive
    LBANDSTATUS_SEARCH          =  1,    // L2 Synch - searching for the narrowest component of 
                                         // the signal
    LBANDSTATUS_FRAMESEARCH     =  2,    // L3 Frame-wise synch - searching for the signal frame
    LBANDSTATUS_LOCKED          =  3     // L4 Frame-wise locked - signal is locked and data is
                                         // decoded
}

/// <summary>
/// This is a single sequential value, not bit flags, so two services cannot be combined.
/// </summary>
public enum LBandType
{
	LBAND_TYPE_NONE		 = 0x0,
	LBAND_TYPE_TERRASTAR = 0x1,
	LBAND_TYPE_OMNISTAR	 = 0x2,
    LBAND_TYPE_STARFIRE  = 0x3
}

/// <summary>
/// Sequential states; ACTIVE is the highest value, and GRACE_PERIOD comes just below it.
/// </summary>
public enum LBandSubscription
{
    LBANDSUB_UNAVAILABLE = 0,	//Unavablie (Unknown)	
    LBANDSUB_NOT_ACTIVE	= 1,	//Not active (Inactive)	
    LBANDSUB_UNKNOWN	= 2,	//Unknown	
    LBANDSUB_GRACE_PERIOD = 3,	//On grace (Grace Period)	
    LBANDSUB_ACTIVE	= 4	        //Active         
};

/// <summary>
/// The Ansi character set matters only for string fields; the serial number is a raw byte buffer.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct LBandInfo
{
    /// <summary>
    /// Field order must match the native structure.
    /// </summary>
    public LBandSubscription m_subscription;
    public DGPSOptions m_DGPS_type;

    /// <summary>
    /// A fixed 32-byte buffer that is not converted to text.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] m_serialnumber;
    public uint m_expiration;
    public uint m_frequency;
    public int m_CN0;    
    public LBandStatus m_status;
};
