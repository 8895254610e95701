/*
 * Declares the value types shared with the driverapi: a marshalable Bluetooth device record and
 * option enums. Most enums give each member its own single bit, so several choices can be ORed
 * into one int mask and tested with a bitwise AND. Two enums instead count upward: CRMMarkDesc is
 * a plain index ending in an end marker, and ChanStatus is a signed state. None carry the Flags
 * attribute, so calling ToString on a combined value prints a number rather than member names.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Fields are laid out in order with no padding: three inline byte blocks of 64, 64 and 32 bytes
/// (160 in all), then the 8-byte address at offset 160, for 168 bytes.
/// </summary>
public struct BluetoothDevice
{
	/// <summary>
	/// ByValArray embeds each array inside the struct, so allocate it at its SizeConst length
	/// before passing the struct to native code; a shorter array fails to marshal.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]public byte[] m_name;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=64)]public byte[] m_user_name;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]public byte[] m_pin;	// ascii
	public ulong m_address;		// readonly, set by driverapi
}

/// <summary>
/// Each member is a distinct bit, from 0x1 up to 0x40000, so a channel set fits in one int.
/// </summary>
public enum AlphaNumber : int
{
	USER_DEFINED_CHANNEL	    = 0x00000001,
	CHANNEL_0		  	        = 0x00000002,
	CHANNEL_1		  	        = 0x00000004,
	CHANNEL_2		  	        = 0x00000008,
	CHANNEL_3		  	        = 0x00000010,
	CHANNEL_4		  	        = 0x00000020,
	CHANNEL_5		  	        = 0x00000040,
	CHANNEL_6		  	        = 0x00000080,
	CHANNEL_7		  	        = 0x00000100,
	CHANNEL_8		  	        = 0x00000200,
	CHANNEL_9		  	        = 0x00000400,
	CHANNEL_A		  	        = 0x00000800,
	CHANNEL_B		  	        = 0x00001000,
	CHANNEL_C		  	        = 0x00002000,
	CHANNEL_D		  	        = 0x00004000,
	CHANNEL_E		  	        = 0x00008000,
	/// <summary>
	/// The bit sequence is unbroken here: CHANNEL_E is 1&lt;&lt;15 and CHANNEL_10 is 1&lt;&lt;16.
	/// </summary>
	CHANNEL_10		  	        = 0x00010000,
	CHANNEL_11		            = 0x00020000,
	CHANNEL_12		            = 0x00040000
}

/// <summary>
/// Combine these bits with | to request several modes in one value.
/// </summary>
public enum AmbiguityFixing : int
{
	AF_LOW				 	    = 0x00000001,
	AF_MEDIUM			        = 0x00000002,
	AF_HIGH				        = 0x00000004,
	AF_FLOAT			        = 0x00000008,
	AF_95PERC			        = 0x00000010,
	AF_99PERC			        = 0x00000020,
	AF_99_9PERC			        = 0x00000040
}

public enum AngleUnits : int
{
	ANGUNITS_DEG			    = 0x00000001,
	ANGUNITS_GONS			    = 0x00000002
}

public enum AtmosCorrect : int
{
	ATM_AUTO				    = 0x00000001,
	ATM_MANUAL			        = 0x00000002
}

public enum AtmosphericUnitOptions : int
{
	PRESSURE_AUTO			    = 0x00000001,
	PRESSURE_HPA			    = 0x00000002,
	PRESSURE_MMHG			    = 0x00000004,
	PRESSURE_INCHHG		        = 0x00000008
}

public enum AutoPowerOptions : int
{
	APO_DISABLED			    = 0x00000001,
	APO_3_MINUTES			    = 0x00000002,
	APO_5_MINUTES			    = 0x00000004,
	APO_10_MINUTES		        = 0x00000008,
	APO_20_MINUTES		        = 0x00000010,
	APO_30_MINUTES		        = 0x00000020
}

public enum ATRFieldOfView : int
{
	FIELD_OF_VIEW_REDUCED	    = 0x00000001,	// reduced field of view
	FIELD_OF_VIEW_NORMAL  	    = 0x00000002,	// normal field of view
	FIELD_OF_VIEW_OPTION_NOT_AVAILABLE = 0x00000004,
}

public enum ATROptions : int
{
	ATR_NORMAL			    = 0x00000001,	// normal ATR
	ATR_LOW_VIS_ON		    = 0x00000002,	// low visibility mode
	ATR_LOW_VIS_ALWAYS_ON	= 0x00000004,	// low visibility always mode
	ATR_HIGH_REFL_ON		= 0x00000008,	// high reflectivity mode
	ATR_HIGH_REFL_ALWAYS_ON = 0x00000010,	// high reflectivity alwayse mode
	ATR_OPTION_NOT_AVAILABLE = 0x00000020,	// ATR option is not available
}

/// <summary>
/// Bit position does not track speed, so never compare these values numerically to rank rates.
/// </summary>
public enum BaudRate : int
{
	BD_300			        = 0x00000001,
	BD_600		            = 0x00000002,
	BD_1200		            = 0x00000004,
	BD_2400		            = 0x00000008,
	BD_4800		            = 0x00000010,
	BD_7600		            = 0x00000020,
	BD_9600		            = 0x00000040,
	BD_19200		        = 0x00000080,
	BD_38400		        = 0x00000100,
	BD_57600		        = 0x00000200,
	BD_115200		        = 0x00000400,
	BD_230400		        = 0x00000800,
	/// <summary>
	/// BD_150 holds bit 12, above BD_230400 at bit 11, so a larger enum value can mean a slower
	/// rate.
	/// </summary>
	BD_150			        = 0x00001000,
	BD_8000		            = 0x00002000,
	BD_16000		        = 0x00004000,
	BD_460800		        = 0x00008000
}

public enum CDGPSZones : int
{
	CDGPS_EAST			    = 0x00000001,
	CDGPS_ECENTRAL		    = 0x00000002,
	CDGPS_WCENTRAL		    = 0x00000004,
	CDGPS_WEST			    = 0x00000008
}

/// <summary>
/// Sequential indexes rather than bits; CRMMARK_end is 36, the count of members before it, so it
/// can bound a loop or size a lookup array.
/// </summary>
public enum CRMMarkDesc : int
{
	CRMMARK_UNKNOWN		    = 0,
	CRMMARK_BKB           	= 1,
	CRMMARK_BKL           	= 2,
	CRMMARK_BL            	= 3,
	CRMMARK_PLT           	= 4,
	CRMMARK_GPS           	= 5,
	CRMMARK_PPBB          	= 6,
	CRMMARK_PPBL          	= 7,
	CRMMARK_PB            	= 8,
	CRMMARK_TLK           	= 9,
	CRMMARK_TKB           	= 10,
	CRMMARK_PGKB          	= 11,
	CRMMARK_PGKL          	= 12,
	CRMMARK_PKB           	= 13,
	CRMMARK_PKL           	= 14,
	CRMMARK_PL            	= 15,
	CRMMARK_TT            	= 16,
	CRMMARK_BB            	= 17,
	CRMMARK_TAB           	= 18,
	CRMMARK_PTU           	= 19,
	CRMMARK_PGKK          	= 20,
	CRMMARK_PTB           	= 21,
	CRMMARK_PTL           	= 22,
	CRMMARK_TTPB          	= 23,
	CRMMARK_TTPL          	= 24,
	CRMMARK_TSAA          	= 25,
	CRMMARK_TSAB          	= 26,
	CRMMARK_TSAC          	= 27,
	CRMMARK_TSAD          	= 28,
	CRMMARK_TSNA          	= 29,
	CRMMARK_TSNB          	= 30,
	CRMMARK_TS            	= 31,
	CRMMARK_TKU           	= 32,
	CRMMARK_TKS           	= 33,
	CRMMARK_TSA           	= 34,
	CRMMARK_TP            	= 35,
	CRMMARK_end				= 36
}

/// <summary>
/// Single-bit values, so a station may carry several types in one mask.
/// </summary>
public enum CRMStationType : int
{
	CRMSTA_CANCEL = 0x00000001,
	CRMSTA_UNKNOWN = 0x00000002,
	CRMSTA_PDUK = 0x00000004,
	CRMSTA_ASSUMED = 0x00000008,
	CRMSTA_SKL = 0x00000010,
	CRMSTA_TRAVERSE = 0x00000020,
	CRMSTA_ONLINE = 0x00000040,
	CRMSTA_GPS = 0x00000080,
	CRMSTA_DIFF_TEST = 0x00000100, /**<  GPS Only */
	CRMSTA_TOPO = 0x00000200, /**<  not used */
	CRMSTA_KNOWNPOINT = 0x00000400 /**< TS Only */
}

public enum CRMStatus : int
{
	CRMSTAT_PLANNINGNEWPT = 0x00000001,
	CRMSTAT_STATIC_GPS_OBSERVATION = 0x00000002,
	CRMSTAT_RTGA_NEW = 0x00000004,
	CRMSTAT_PVM_NEW = 0x00000008,
	CRMSTAT_PVM_UPDATE = 0x00000010,
	CRMSTAT_CANCEL = 0x00000020
}

/// <summary>
/// Signed states, not bits: test with == rather than a mask, since CHAN_SEARCH is 0 and would never
/// show up in an AND.
/// </summary>
public enum ChanStatus : int
{
	CHAN_ERROR			    = -1,
	CHAN_SEARCH			    = 0,
	CHAN_TRACK			    = 1
}

public enum Calibrations : int
{
	CAL_COMP					    = 0x00000001,
	CAL_ATR						    = 0x00000002,
	CAL_TILT					    = 0x00000004
}
