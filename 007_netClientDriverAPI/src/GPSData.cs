using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GPSAPI;
using netDriverAPIClient;


/// <summary>
/// <p>Contains information about the settings for the
/// GPS device.</p>
/// </summary>
public enum GPSSimulationSource
{
	/// <summary>
	/// Start locations entered in the GUI (default).
	/// </summary>
	GPSSIM_ENTERED_START = 0,
	/// <summary>
	/// Locations entered in the GUI with no changes.
	/// </summary>
	GPSSIM_ENTERED_UNCHANGED = 1,
	/// <summary>
	/// RINEX software is required to read the RW5 file.
	/// </summary>
	GPSSIM_FILE_RW5 = 2
}

/// <summary>
/// <p>Solution types for a GPS reading.</p>
/// </summary>
public enum GPSSolutionType
{
    /// <summary>
    /// Values are sequential, not bit flags, and rise with solution quality; comparisons such as
    /// "at least DGPS" depend on this order, so new types must not be inserted out of sequence.
    /// </summary>
    GPS_NO_SOLUTION = 0,
    GPS_AUTONOMOUS = 1,
    GPS_DGPS = 2,
    GPS_FLOAT = 3,
    GPS_FIXED = 4
}

/// <summary>
/// <p>Identifies what is IGS station by name</p>
/// </summary>
public enum IGSRecieverName
{
	/// <summary>
	/// Each name has its own bit, so several receivers can be held in one mask. The capability mask
	/// in GPSOptions.m_select_base_type is a uint that can combine these bits, while the settings
	/// fields hold a single value.
	/// </summary>
	IGS_AUTOMATIC = 1,
	IGS_ASHTECH = 2,
	IGS_NOV = 4,
	IGS_TRIMBLE = 8,
	IGS_SEPT = 16,
	IGS_TPS = 32,
	IGS_JPS = 64,
	IGS_SOK = 128,
	IGS_MAGELLAN = 256,
	IGS_LEICA = 512,
	IGS_OTHER = 1024,
	IGS_MANUAL = 2048,
	IGS_UNKNOWN = 4096
}

/// <summary>
/// <p>Contains the options that the GPS device supports.</p>
/// </summary>
public struct GPSOptions
{
    /// <summary>
    /// Every field here is marshalled in this exact order to match the native options structure.
    /// Adding, removing or reordering a field shifts every later offset and garbles the data read
    /// back from the driver.
    /// </summary>
    public uint m_radio_bauds;
    public uint m_radio_ports;
    public uint m_dc_to_rtk_device_ports;
    public uint m_dc_to_receiver_rtk_ports;
    /// <summary>
    /// The fixed length of 40 must equal the native array length. The marshaller always produces
    /// exactly 40 elements, and unused slots come back as zero, which is IRADIO_INTERNAL.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
    public InternalRadio[] m_internal_radios;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
    public InternalRadio[] m_internal_radios2;
    /// <summary>
    /// Native booleans here are one byte wide. Without U1 the default Win32 BOOL is four bytes and
    /// every later field would be misaligned.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_no_external_antenna_port;
    public uint m_log_intervals;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_dgps_regions;
    public uint m_data_port;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_verified_fix;
    public uint m_pos_rates;
    /// <summary>
    /// This holds 32 RtkType values as a fixed inline array, so its size is fixed by the native
    /// layout and not by how many types are actually supported.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public RtkType[] m_rtk_types;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_elev_mask;
    public uint m_dgps;
    public uint m_log_memory;
    public uint m_ambiguity_fixing;
    public uint m_select_base_type;
    public uint m_rtk_calculation;
    public uint m_qualities;
    public uint m_multipath;
    public uint m_dynamics;
    public uint m_mb_to_rover_ports;
    public uint m_rover_to_mb_ports;
    /// <summary>
    /// This is the only signed count in this structure; all other capability masks are uint, so it
    /// must stay int to keep the field size and meaning of the native member.
    /// </summary>
    public int m_max_antennas;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_has_ant_separation;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_internal_antenna;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_log_gps;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_send_user_defined_commands;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_coop_tracking;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_vectors;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_dgps_max_age;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_omnistar_kHz;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_glonass;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_sbas;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_galileo;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_qzss;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_beidou;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_gps_sats;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_enableportsbf;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_virtualantenna;
    public uint m_veripos;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_uses_firmware_rtk_devices;
    public uint m_network_solutions;
    public uint m_rcvr_nmea_msgs;
    public uint m_rcvr_nmea_rates;
    public uint m_rcvr_nmea_ports;
    public uint m_dc_nmea_ports;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_rcvr_datum_shift;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_rcvr_local_coords;
    public uint m_allowed_code_types;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_allow_manual_elv_hold;
    public uint m_gps_environment;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_log_projection;
    public uint m_rtk_output_rates;
    public uint m_rcvr_source_datums;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_xRTK;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_supports_send_command;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_supports_sfoip;
    public uint m_sfopt;
    public uint m_sfoip_bases;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_starfire_rapid_recovery;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_3rdpartyrtkglonass;
    public uint m_3rdpartyrtkglonass_types;
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_starfire_automatic;
};

/// <summary>
/// <p>Contains information about the GPS reading.</p>
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct GPSReading
{
    /// <summary>
    /// Datum type.
    /// </summary>
    public DatumType datum;

    /// <summary>
    /// Latitude position.
    /// </summary>
    public double lat;
    /// <summary>
    /// Longitude position.
    /// </summary>
    public double lon;

    /// <summary>
    /// Elevation or height from the ellipsoid.
    /// </summary>
    public double elv;
    /// <summary>
    /// This field sits between elv and gsep in the native layout, so it must stay in this position
    /// even though nothing in the C# code reads it by name.
    /// </summary>
    public double elv_APC;

    /// <summary>
    /// Geoid separation.
    /// </summary>
    public double gsep;

    /// <summary>
    /// HDOP value.
    /// </summary>
    public double hdop;
    /// <summary>
    /// ZDOP (vertical) value.
    /// </summary>
    public double zdop;
    /// <summary>
    /// GDOP value.
    /// </summary>
    public double gdop;


    /// <summary>
    /// The latency is a double followed by two ints; removing or reordering either int would shift
    /// errh and every field after it.
    /// </summary>
    public double rtk_latency;
    public int rtk_nrecv;
    public int rtk_ncrpt;


    /// <summary>
    /// RMS value.
    /// </summary>
    public double errh;
    /// <summary>
    /// Vertical RMS value.
    /// </summary>
    public double errz;

    /// <summary>
    /// Number of satellites being received.
    /// </summary>
    public int nsat;

    /// <summary>
    /// Number of satellites being used.
    /// </summary>
    public int usat;

    /// <summary>
    /// Error type for the GPS Reading. See the Error type 
    /// PSEUDO enumeration for more information. 
    /// </summary>
    public GPSErrorType err_type;

    /// <summary>
    /// Solution type for the GPS Reading. See the Solution type 
    /// PSEUDO enumeration for more information.
    /// </summary>
    public GPSSolutionType solution_type; // e.g. GPS_AUTONOMOUS, GPS_DGPS, GPS_FIXED, GPS_FLOAT

    /// <summary>
    /// DGPS value for the GPS Reading. See the DGPS type
    /// PSEUDO enumeration for more information.
    /// </summary>
    public DGPSType dgps_type;

    /// <summary>
    /// The deltas, variances and covariances form a packed block of nine doubles whose order must
    /// match the native structure exactly.
    /// </summary>
    public double dx;
    public double dy;
    public double dz;
    public double variance_x;
    public double variance_y;
    public double variance_z;
    public double covariance_xy;
    public double covariance_xz;
    public double covariance_yz;
    /// <summary>
    /// Station ID bytes are in a fixed 32-byte buffer. Any text is not null-stripped by the
    /// marshaller, so callers have to find the end of the string themselves.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] base_id;
    /// <summary>
    /// This int falls between a byte array and a double, so native alignment padding may follow it;
    /// sequential layout reproduces that padding only if the field types stay the same.
    /// </summary>
    public int ber;

    /// <summary>
    /// The tilt values close the structure. New fields can only be appended after them if the
    /// native side is extended in the same order.
    /// </summary>
    public double ytilt;
    public double xtilt;
    public double ztilt;

};

/// <summary>
/// Represents the work options for GPS readings.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
public struct GPSSettings
{
    /// <summary>
    /// <p>Indicates if port is base or rover.</p>
    /// <p>True = Base</p>
    /// <p>False = Rover</p>
    /// <p>NOTE: When the device is in base mode (this value is set to True), momentarily set it to
    /// False before going the rover mode (False).</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_isbase;

    /// <summary>
    /// <p>Indicates if the device should output NMEA.</p>
    /// <p>NOTE: This value is set by the GPS receiver itself.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_output_nmea;

    /// <summary>
    /// <p>Indicates if the rover should accept corrections from any base.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_any_base;
    /// <summary>
    /// <p>Station ID name.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
    public byte[] m_station_id;

    /// <summary>
    /// Port category for the connected device. See the Port category
    /// PSEUDO enumeration for more information.
    /// </summary>
    public PortCategory m_rtk_port_category;

    /// <summary>
    /// Port settings for the RTK connection. See the PortSettings PSEUDO structure 
    /// for more information.
    /// </summary>
    public PortSettings m_rtk_port;

    /// <summary>
    /// <p>Port to receive RTCM input from the DecaMate.</p>
    /// <p>For the DecaMate, each unit has 3 ports which are assigned in the order shown below.</p>
    /// <p>Port A is serial port 1 (Series1) or port 6 (Series2)</p>
    /// <p>Port B is serial port 2 (Series1) or port 5 (Series2)</p>
    /// <p>Port C is serial port 4 (Series1) or port 3 (Series2)</p>
    /// </summary>
    public PortSettings m_dc_to_rtk_device_port;

    /// <summary>
    /// <p>Port to from which the receiver receives corrections.</p>
    /// <p>NOTE: The port category cannot be UNDEFINED</p>
    /// <p>For the DecaMate, each unit has 3 ports which are assigned in the order shown below.</p>
    /// <p>Port A is serial port 1 (Series1) or port 6 (Series2)</p>
    /// <p>Port B is serial port 2 (Series1) or port 5 (Series2)</p>
    /// <p>Port C is serial port 4 (Series1) or port 3 (Series2)</p>
    /// </summary>
    public PortSettings m_dc_to_receiver_rtk_port;

    /// <summary>
    /// Port settings for the MB connection. See the PortSettings PSEUDO structure
    /// for more information.
    /// </summary>
    public PortSettings m_mb_port;

    /// <summary>
    /// Network type for the RTK connection. See the Network type
    /// PSEUDO enumeration for more information.
    /// </summary>
    public NetworkType m_network_type;

    /// <summary>
    /// RMS limit value.
    /// </summary>
    public double m_errh_limit;
    /// <summary>
    /// Vertical RMS limit value.
    /// </summary>
    public double m_errz_limit;
    /// <summary>
    /// HDOP limit value.
    /// </summary>
    public double m_hdop_limit;
    /// <summary>
    /// ZDOP limit value.
    /// </summary>
    public double m_zdop_limit;

    /// <summary>
    /// <p>Radio radio channel.</p>
    /// <p>For base: the default is 3.</p>
    /// <p>For rover: the default is 1.</p>
    /// </summary>
    public int m_radio_channel;

    /// <summary>
    /// <p>NMEA Talker ID number.</p>
    /// </summary>
    public uint m_nmea_talkerIDNum;

    /// <summary>
    /// <p>Rate to get the position. The GPS receiver will set the
    /// receiver based on this value. See the PosRate
    /// enumeration topic for more information.</p>
    /// </summary>
    public PosRate m_pos_rate;

    /// <summary>
    /// Type of RTK to use. See theRTK type
    /// PSEUDO enumeration for more information..
    /// </summary>
    public RtkType m_rtk_type;

    /// <summary>
    /// Elevation mask (in degrees) that you will want to use to help ensure high quality data.
    /// </summary>
    public double m_elv_mask;

    /// <summary>
    /// <p>Options for the GPS. See the 
    /// DGPSOptions PSEUDO enumeration for 
    /// information.</p>
    /// </summary>
    public DGPSOptions m_dgps;  


    /// <summary>
    /// <p>Ambiguity fixing mode to use. See the 
    /// Ambiguity fixing PSEUDO enumeration 
    /// for more information.</p>
    /// </summary>
    public AmbiguityFixing m_ambiguity;


    /// <summary>
    /// <p>Name of the receiver selected as active base station. See the 
    /// IGS receiver name PSEUDO enumeration for 
    /// more information.</p>
    /// </summary>
    public IGSRecieverName m_select_base_type;


    /// <summary>
    /// <p>RTK calculation method to use. See the 
    /// RTK calculation PSEUDO enumeration for 
    /// more information.</p>
    /// </summary>
    public RTKCalculation m_rtk_calculation;

    /// <summary> 
    /// <p>Quality to set the GPS receiver to.</p>
    /// <p>DecaMate XC units: See the Position quality
    /// PSEUDO enumeration for more information.</p>
    /// <p>Decamate S90 units: See the FIXCLASS PSEUDO 
    /// enumration for information.</p>
    /// </summary>
    public PositionQuality m_best_quality;

    /// <summary>
    /// <p>Reduction of the GPS multipath. See the 
    /// MultipathReduction PSEUDO enumeration 
    /// for more information.</p>
    /// </summary>
    public MultipathReduction m_multipath;


    /// <summary>
    /// <p>Dynamic settings. See the 
    /// Dynamics PSEUDO enumeration for more 
    /// information.</p>
    /// </summary>
    public Dynamics m_dynamics;


    /// <summary>
    /// Port on the GPS receiver to use to transfer data from the base to the
    /// DecaMate. See the Port names PSEUDO 
    /// enumeration for more information.
    /// </summary>  
    public PortNames m_mb_to_rover_port;

    /// <summary>
    /// Port on the GPS receiver to use to transfer data from the DecaMate back
    /// to the base for Downhole Rover operation. See the 
    /// Port names PSEUDO enumeration for 
    /// more information
    /// </summary>
    public PortNames m_rover_to_mb_port;

    /// <summary>
    /// Total number of antennas connected to the DecaMate.
    /// </summary> 
    public int m_num_antennas;

    /// <summary>
    /// Distance between the user antenna and the dual-antenna unit (in m).
    /// </summary> 
    public double m_antenna_separation;
    
    /// <summary>
    /// <p>Indicates if the device uses an internal antenna.</p>
    /// <p>True = Internal antenna</p>
    /// <p>False = External antenna</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_internal_antenna;
    /// <summary>
    /// <p>Indicates if the GPS logging in the DecaMate is enabled.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_log_gps;

    /// <summary>
    /// <p>Indicates if user-defined commands should be sent from the DecaMate to the GPS
    /// module immediately after initialization.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_send_user_defined_commands;

    /// <summary>
    /// <p>Indicates if satellite tracking is made cooperatively on FC32 and FSX antennas.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_coop_tracking;
    
    /// <summary>
    /// <p>Indicates if vectors are supported.</p>
    /// <p>TRUE for vectors, FALSE means fall back on RTK</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_vectors;

    /// <summary>
    /// <p>Maximum age of DGPS (100 seconds only).</p>
    /// </summary>
    public int m_dgps_max_age;

    /// <summary>
    /// <p>Signal frequency (1556 kHzz only).</p>
    /// </summary>
    public int m_omnistar_kHz;

    /// <summary>
    /// <p>Statement that indicates if Glonass is allowed to be used.</p>
    /// <p>Note: Older applications use Glonass; newer applications use m_allowed_code_type.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_glonass;

    /// <summary>
    /// <p>Setting to enable or disable the SBAS receipt for autonomous positioning.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_sbas;

    /// <summary>
    /// <p>Setting to enable or disable the Galileo receipt for autonomous positioning.</p>
    /// <p>NOTE: Galileo is still in beta; it will eventually have own setting.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_galileo;

    /// <summary>
    /// <p>Setting to enable or disable the QZSS receipt for autonomous positioning.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_qzss;

    /// <summary>
    /// <p>Flag that indicates if Beidou signals should be decoded and recorded.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_beidou;

    /// <summary>
    /// <p>Flag that indicates if GPS signals should be decoded and recorded.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_gps_sats;

    /// <summary>
    /// <p>Indicates if virtual antenna feature is being used in receiver.</p>
    /// <p>0 = OFF</p>
    /// <p>1 = ON</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_virtualantenna;

    /// <summary>
    /// <p>Indicates if serial port should turn on or off.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_enableportsbf;

    /// <summary>
    /// <p>Region for Veripos. See the Veripos Regions
    /// PSEUDO enumeration for more information.</p>
    /// </summary>
    public VeriposRegions m_veripos;

    /// <summary>
    /// <p>Port for the NMEA output on the GPS receiver.</p>
    /// </summary> 
    public PortSettings m_rcvr_nmea_port;

    /// <summary>
    /// <p>Array of NMEA messages for the output on the 
    /// GPS receiver.</p>
    /// </summary> 
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public NMEAOutputRate[] m_rcvr_nmea_output;

    /// <summary>
    /// <p>Setting for the optional port that may be used for NMEA 
    /// output from the DecaMate.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.Struct)]
    public PortSettings m_dc_nmea_port;

    /// <summary>
    /// <p>File name path that the DecaMate should store NMEA.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
    public string m_dc_nmea_file;

    /// <summary>
    /// <p>Array of NMEA messages for the output on the 
    /// DecaMate.</p>
    /// </summary> 
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
    public NMEAOutputRate[] m_dc_nmea_output;

    /// <summary>
    /// <p>Enable datum shift in the receiver.</p>
    /// </summary> 
    [MarshalAs(UnmanagedType.U1)]
    public bool m_rcvr_datum_shift;

    /// <summary>
    /// <p>Enable local coordinates in the receiver.</p>
    /// </summary> 
    [MarshalAs(UnmanagedType.U1)]
    public bool m_rcvr_local_coords;

    /// <summary>
    /// <p>Available code type - US military restrictions.</p>
    /// </summary>    
    public SAASM_AllowedCodeType m_allowed_code_type;

    /// <summary>
    /// <p>Flag that indicates if Satellite elevation hold is manual.</p>
    /// <p>NOTE: Satellites below this elevation angle are ignored.</p>
    /// </summary> 
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_manual_elv_hold;
    
    /// <summary>
    /// <p>Satellite elevation value.</p>
    /// </summary>
    public double m_manual_elv_val;

    /// <summary>
    /// <p>Satellite settings for the environment type.</p>
    /// </summary> 
    public GPSEnvironment m_gps_environment;

    /// <summary>
    /// <p>Flag that indicates if projection should be used.</p>
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_log_projection;       

    /// <summary>
    /// <p>RTK output rate from the receiver.</p>
    /// <p>See the RTK Output Rate PSUEDO 
    /// enumeration for more information.</p>
    /// </summary>
    public RTKOutputRate m_rtk_output_rate;

    /// <summary>
    /// <p>Source datum type.</p>
    /// <p>See the Source Datum Type PSUEDO 
    /// enumeration for more information.</p>
    /// </summary> 
    public SourceDatumType m_rcvr_source_datum;

    /// <summary>
    /// This flag has no summary but its position is part of the native layout; it must stay between
    /// m_rcvr_source_datum and m_sfopt.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_xRTK;

    /// <summary>
    /// <p>StarFire options.</p>
    /// <p>See the StarFireOptions PSUEDO enumeration for more information.</p>
    /// </summary>
    private StarFireOptions m_sfopt;

    /// <summary>
    /// <p>Bases to use for the StarFire Option.</p>
    /// <p>IMPORTANT: Only applicable for the Series1 units; it
    /// does not appear to be applicable for the
    /// series 2 units.</p>
    /// </summary>
    private StarFireOIPBases m_sfoip_bases;

    /// <summary>
    /// <p>Value to tell if rapid recovery is on.</p>
    /// </summary> 
    [MarshalAs(UnmanagedType.U1)]
    public bool m_starfire_rapid_recovery;

    /// <summary>
    /// <p>FOM value for StarFire.</p>
    /// </summary> 
    public double m_starfire_rapid_recovery_fom_val;

    /// <summary>
    /// <p>Value to tell if 3rd party glonass receivers are on or off.</p>
    /// </summary> 
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_3rdpartyrtkglonass; 

    /// <summary>
    /// <p>Enumeration that tells the source for the Globals.</p>
    /// <p>See the IGSRecieverName PSUEDO enumeration for more information.</p>
    /// </summary>
    public IGSRecieverName m_3rdpartyrtkglonass_type;

    /// <summary>
    /// <p>Glonass value for 3rd Party.</p>
    /// </summary> 
    public double m_manual3rdpartyrtkglonass_val;


    // Diagnostics only
    [MarshalAs(UnmanagedType.U1)]
    public bool m_use_starfire_automatic;
};

/// <summary>
/// <p>Task Force options for the Options dialog.</p>
/// </summary>
public struct INSSettings
{


    /// <summary>
    /// <p>X ofset from antenna 1 to CG (m).</p>
    /// </summary>
    public double m_ant1_x;

    /// <summary>
    /// <p>Y ofset from antenna 1 to CG (m).</p>
    /// </summary>
    public double m_ant1_y;

    /// <summary>
    /// <p>Z ofset from antenna 1 to CG (m).</p>
    /// </summary>
    public double m_ant1_z;

    /// <summary>
    /// <p>X ofset from antenna 2 (if dual antenna unit) to CG (m).</p>
    /// </summary>
    public double m_ant2_x;

    /// <summary>
    /// <p>Y ofset from antenna 2 (if dual antenna unit) to CG (m).</p>
    /// </summary>
    public double m_ant2_y;

    /// <summary>
    /// <p>Z ofset from antenna 2 (if dual antenna unit) to CG (m).</p>
    /// </summary>
    public double m_ant2_z;

    /// <summary>
    /// <p>Angle tolerance if a technician does a manual set of the INS alignment.</p>
    /// </summary>
    public double m_tolerance;

};

/// <summary>
/// <p>Indicates the name of the internal radios.</p>
/// </summary>
public enum InternalRadio
{
	/// <summary>
	/// Values from 0 to IRADIO_end are sequential ids, not bits. IRADIO_end marks the count and is
	/// not a real radio.
	/// </summary>
	IRADIO_INTERNAL = 0x0,
	IRADIO_UHF = 0x1,
	IRADIO_FH915_2400 = 0x2,
	IRADIO_SPREAD_SP = 0x3,
	IRADIO_SATEL = 0x4,
	IRADIO_ULINK = 0x5,
	IRADIO_MAGELLAN = 0x6,
	IRADIO_LICENSE_FREE_EU = 0x7,
	IRADIO_LICENSE_FREE_NA = 0x8,
	IRADIO_PDL = 0x9,
	IRADIO_GSM = 0x0000000A,
	IRADIO_LEICA_REMOTE_1100 = 0xB,
	IRADIO_LEICA_REMOTE_1200 = 0xC,
	IRADIO_BLUETOOTH_CELL = 0x0000000D,
	IRADIO_TOPCON_REMOTE = 0xE,
	IRADIO_GEODIMETER_GEORADIO = 0x0000000F,
	IRADIO_GFU23 = 0x10,
	IRADIO_SS900_INTERNAL = 0x11,
	IRADIO_FUTABA_INTERNAL = 0x12,
	IRADIO_NONE = 0x13,
	IRADIO_DIGITAL_UHF = 0x14,
	IRADIO_CDMA = 0x15,
	IRADIO_GSM_FH915 = 0x16,
	IRADIO_GSM_ARWEST = 0x17,
	IRADIO_CABLE = 0x18,
	IRADIO_GSM_DIAL = 0x19,
	IRADIO_GSM_SATEL = 0x1A,
	IRADIO_ADL_RXO = 0x1B,
	IRADIO_TOPCON_RC4 = 0x1C,
	IRADIO_ADL = 0x1D,
	IRADIO_INTERNET = 0x0000001E,
	IRADIO_ETHERNET = 0x0000001F,
	IRADIO_MICROHARD_N920 = 0x20,
	IRADIO_MICROHARD_NL400 = 0x21,
	IRADIO_LONGLINK = 0x22,
	IRADIO_PACIFICCREST_XDL = 0x23,
	IRADIO_CELLULAR = 0x24,
	IRADIO_DEVICE_WIFI = 0x25,
	IRADIO_VX5 = 0x26,
	IRADIO_end = 0x27,
	/// <summary>
	/// This high bit is combined with an id to form one value, for example IRADIO_DC_mask |
	/// IRADIO_UHF = 0x40000001. Ids must stay below 0x40000000 so they never collide with it.
	/// </summary>
	IRADIO_DC_mask = 0x40000000, // This flag is OR'ed with the device internal device id, so that we know what internal device to turn on/off
	/// <summary>
	/// int.MinValue is the sign bit 0x80000000, the only bit left above the DC mask; a value
	/// carrying this flag is negative when read as an int.
	/// </summary>
	IRADIO_EXT_mask = int.MinValue
}

/// <summary>
/// <p>Joystick directions.</p>
/// </summary>
public enum JoystickDirection
{
    /// <summary>
    /// These are single bits so that a diagonal can be expressed by combining two of them, for
    /// example LEFT | UP = 0x5.
    /// </summary>
    JS_DIR_LEFT = 0x1,
    JS_DIR_RIGHT = 0x2,
    JS_DIR_UP = 0x4,
    JS_DIR_DOWN = 0x8
};

/// <summary>
/// <p>Joystick speeds.</p>
/// </summary>
public enum JoystickSpeeds
{
    /// <summary>
    /// Each speed is a separate bit, so a supported-speeds mask can list several speeds at once.
    /// </summary>
    JS_ONE = 0x1,
    JS_TWO = 0x2,
    JS_THREE = 0x4,
    JS_FOUR = 0x8,
    JS_FIVE = 0x10,
    JS_SIX = 0x20,
    JS_LOW = 0x40,
    JS_MEDIUM = 0x80,
    JS_HIGH = 0x100
};

/// <summary>
/// <p>Keyboard layouts.</p>
/// </summary>
public enum KeyboardType
{
    /// <summary>
    /// Single-bit values allow a mask that lists more than one supported layout.
    /// </summary>
    ONE_ROW = 0x1,
    TWO_ROW = 0x2
};

/// <summary>
/// <p>NMEA Message format types.</p>
/// </summary>
public enum NMEAMsgs
{
    /// <summary>
    /// Each message type has its own bit so that a set of messages fits in one mask, for example
    /// GGA | RMC = 0x41. The capability masks in GPSOptions are uint and use these bits.
    /// </summary>
    NMEA_GGA = 0x1,
    NMEA_GLL = 0x0000002,
    NMEA_GNS = 0x4,
    NMEA_GGK = 0x8,
    NMEA_GGQ = 0x10,
    NMEA_GGK_PT = 0x20,
    NMEA_RMC = 0x40,
    NMEA_VTG = 0x80,
    NMEA_GSV = 0x100,
    NMEA_GSA = 0x200,
    NMEA_ZDA = 0x400,
    NMEA_GST = 0x800,
    NMEA_LLQ = 0x1000,
    NMEA_APA = 0x2000,
    NMEA_APB = 0x4000,
    NMEA_BWC = 0x8000,
    NMEA_DTM = 0x10000,
    NMEA_RMA = 0x20000,
    NMEA_RMB = 0x40000,
    NMEA_RTE = 0x80000,
    NMEA_STN = 0x100000,
    NMEA_WCV = 0x200000,
    NMEA_WNC = 0x400000,
    NMEA_WPL = 0x800000,
    NMEA_XTE = 0x1000000,
    NMEA_ZTG = 0x2000000
};

/// <summary>
/// <p>NMEA Output rate.</p>
/// </summary>
public enum NMEAOutputRate
{
    /// <summary>
    /// NONE is zero and the other rates are single bits. Each entry of the 12-element output arrays
    /// in GPSSettings holds one rate, and a zero entry switches that message off.
    /// </summary>
    NMEAOUT_NONE = 0x0,
    NMEAOUT_20HZ = 0x1,
    NMEAOUT_10HZ = 0x2,
    NMEAOUT_5HZ = 0x4,
    NMEAOUT_2HZ = 0x8,
    NMEAOUT_1HZ = 0x10,
    NMEAOUT_2SEC = 0x20,
    NMEAOUT_3SEC = 0x40,
    NMEAOUT_4SEC = 0x80,
    NMEAOUT_5SEC = 0x100,
    NMEAOUT_6SEC = 0x200,
    NMEAOUT_7SEC = 0x400,
    NMEAOUT_8SEC = 0x800,
    NMEAOUT_9SEC = 0x1000,
    NMEAOUT_10SEC = 0x2000,
    NMEAOUT_20SEC = 0x4000,
    NMEAOUT_30SEC = 0x8000,
    NMEAOUT_40SEC = 0x10000,
    NMEAOUT_50SEC = 0x20000,
    NMEAOUT_1MIN = 0x40000
};

/// <summary>
/// <p>Logging rates.</p>
/// <p>NOTE: Use these enums with the SetLogRate method to set logging
/// rates for the DecaMate.</p>
/// </summary>
public enum LogRate
{
    /// <summary>
    /// Each rate is a separate bit, so a capability mask such as m_log_intervals can list all the
    /// rates a device supports.
    /// </summary>
    LOG_50HZ = 0x1,
    LOG_25HZ = 0x2,
    LOG_20HZ = 0x4,
    LOG_10HZ = 0x8,
    LOG_5HZ = 0x10,
    LOG_2HZ = 0x20,
    LOG_1HZ = 0x40,
    LOG_2SEC = 0x80,
    LOG_3SEC = 0x100,
    LOG_4SEC = 0x200,
    LOG_5SEC = 0x400,
    LOG_6SEC = 0x800,
    LOG_10SEC = 0x1000,
    LOG_12SEC = 0x2000,
    LOG_15SEC = 0x4000,
    LOG_20SEC = 0x8000,
    LOG_30SEC = 0x10000,
    LOG_60SEC = 0x20000,
    LOG_CUSTOM = 0x40000
};

/// <summary>
/// <p>Logging status values.</p>
/// </summary>
public enum LogStatus
{
    /// <summary>
    /// Negative values mean there is no usable connection or the data is wrong. The value -3 is
    /// unused, so code that treats the range -4 to -1 as contiguous will meet an undefined value.
    /// </summary>
    LOG_STAT_NOTCONNECTED = -4,
    LOG_STAT_NODATACONNECTED = -2,
    LOG_STAT_WRONGINFO = -1,
    LOG_STAT_ERRORFILESTATUS = 0,
    LOG_STAT_LOGGING = 1,
    LOG_STAT_PAUSED = 2,
    LOG_STAT_UNKNOWERROR = 3,
    LOG_STAT_BUSY = 4,
    LOG_STAT_NOTLOGGING = 5
};


/// <summary>
/// <p>Storage locations for the receiver.</p>
/// </summary>
public enum LogStorageLocations
{
    /// <summary>
    /// LSL_CURRENT is a bit like the others, so it can be combined with a location in one mask.
    /// </summary>
    LSL_INTERNALMEM = 0x1,
    LSL_SDCARD = 0x2,
    LSL_USBDRIVE = 0x4,
    LSL_CURRENT = 0x8
};

/// <summary>
/// <p>Off, low, medium and high settings.</p>
/// </summary>
public enum LowMedHigh
{
    /// <summary>
    /// The names and values are the same as in Dynamics, which is a separate type, so a value
    /// moving from one to the other needs an explicit cast.
    /// </summary>
    SET_OFF          = 0x1,
    LOW              = 0x2,
    MEDIUM           = 0x4,
    HIGH             = 0x8,
    SET_ON           = 0x10,
    SET_AUTO         = 0x20,
    SET_USER_DEFINED = 0x40
};

/// <summary>
/// <p>Measurement types.</p>
/// </summary>
public enum MeasurementType
{
    /// <summary>
    /// Single bits allow a mask that contains both kinds of measurement.
    /// </summary>
    MEASTYPE_FORESIGHT = 0x1,
    MEASTYPE_BACKSIGHT = 0x2
};

/// <summary>
/// <p>Coarse, standard and fine settings.</p>
/// </summary>
public enum MiscSetting2
{
    /// <summary>
    /// Single bits allow a mask of the settings a device supports.
    /// </summary>
    SETTING_COARSE = 0x1,
    SETTING_STANDARD = 0x2,
    SETTING_FINE = 0x4
};

/// <summary>
/// <p>Modem status values.</p>
/// </summary>
public enum ModemStatus
{
    /// <summary>
    /// Values are sequential states, not flags, so they cannot be combined.
    /// </summary>
    MODEM_OFF = 0,
    MODEM_ON = 1,
    MODEM_NONE = 2,
    MODEM_DIALING = 3,
    MODEM_ONLINE = 4,
    MODEM_INIT = 5
};

/// <summary>
/// <p>Motor automation modes.</p>
/// </summary>
public enum MotorAutomation
{
    /// <summary>
    /// Single bits allow a mask of supported modes.
    /// </summary>
    AUTOMATION_POINT = 0x1,
    AUTOMATION_TRACK = 0x2
};

/// <summary>
/// <p>Negeri regions.</p>
/// </summary>
public enum NegeriRegions
{          	
    /// <summary>
    /// One bit per region allows a mask of the regions that are available.
    /// </summary>
    NEGERI_JOHOR = 0x1,	            //Johor's Datum
    NEGERI_SANDM = 0x2,	            //Sabah & Sarawak's Datum
    NEGERI_KANDP = 0x4,	            //Kuala Lumpur & Putrajaya Datum
    NEGERI_KELANTAN = 0x8,           //Kelantan Datum
    NEGERI_TERRENGANU = 0x10,	    //Trengganu Datum
    NEGERI_SELANGOR = 0x20,	        //Selangor Datum
    NEGERI_PINANG = 0x40,	        //Pulau Pinang Datum
    NEGERI_PERAK = 0x80,	        //Perak Datum
    NEGERI_PAHANG = 0x100	        //Pahang Datum
};

/// <summary>
/// <p>Parity Types</p>
/// </summary>
public enum Parities
{
    /// <summary>
    /// One bit per parity type allows a mask of the parities a port supports.
    /// </summary>
    PAR_NONE	    = 0x1,
    PAR_EVEN	    = 0x2,
    PAR_ODD 	    = 0x4,
    PAR_MARK	    = 0x8,
    PAR_SPACE	    = 0x10
};

/// <summary>
/// <p>Settings for the multipath reduction.</p>
/// </summary>
public enum MultipathReduction
{
    /// <summary>
    /// The first five values are strengths and the rest name environments, but all are single bits
    /// in one space. A capability mask like m_multipath can therefore mix both groups.
    /// </summary>
    MULTIPATH_NONE	           = 0x1,
    MULTIPATH_LOW	           = 0x2,
    MULTIPATH_MEDIUM           = 0x4,
    MULTIPATH_HIGH	           = 0x8,
    MULTIPATH_SEVERE           = 0x10,
    MULTIPATH_OPENSKY	       = 0x20,	
    MULTIPATH_SURVEYENVIRON    = 0x40,
    MULTIPATH_HIGHMULTIPATH	   = 0x80,
    MULTIPATH_URBANCANYON      = 0x100
};

/// <summary>
/// <p>Titan Ntrip version types.</p>
/// </summary>
public enum NTRIPVer
{
    /// <summary>
    /// Values start at zero and are sequential, unlike most enums here, so they are indexes or
    /// plain codes and not flags.
    /// </summary>
    NTRIPVER_1 = 0x0,
    NTRIPVER_2 = 0x1,
    NTRIPVER_3 = 0x2
};

/// <summary>
/// <p>Ntrip authorization types.</p>
/// </summary>
public enum NTripAuthentication
{
    /// <summary>
    /// The values are ASCII character codes, 'N' = 78, 'B' = 66 and 'D' = 68, and must be passed
    /// unchanged as those characters.
    /// </summary>
    AU_NONE = 'N',        //not needed
    AU_BASIC = 'B',       //username and password combined with :, encoded as base64 and send Authorization: Basic encoded username:password
    AU_DIGEST = 'D'       //Digest message containing encoded username and password
};

/// <summary>
/// <p>Addtional internal Modem options.</p>
/// </summary>
public enum NetworkProvider
{
    /// <summary>
    /// APN_end marks the end of the list and is not a provider; new providers belong below it.
    /// </summary>
    APN_USER = 0x1,
    APN_CINGULAR = 0x2,
    APN_TMOBILE = 0x4,
    APN_MOVISTAR = 0x8,
    APN_TELSTRA_AUS = 0x10,
    APN_ROGERS = 0x20,
    APN_I2GOLD = 0x40,
    APN_ATT = 0x80,
    APN_VERIZON = 0x100,
    APN_end = 0x200
};

/// <summary>
/// <p>Leica Viva radio types.</p>
/// </summary>
public enum LeicaVivaRadio
{
    /// <summary>
    /// One bit per radio allows a mask of supported radios.
    /// </summary>
    LEICAVIVAR_INTERNAL = 0x1,
    LEICAVIVAR_INTUICOM = 0x2,
    LEICAVIVAR_PACCRESTADL = 0x4,
    LEICAVIVAR_PACCRESTPDL = 0x8,
    LEICAVIVAR_PACCRESTRFM = 0x10,
    LEICAVIVAR_SATEL2ASX = 0x20,
    LEICAVIVAR_SATEL2ASXE = 0x40,
    LEICAVIVAR_SATEL3AS = 0x80,
    LEICAVIVAR_SATELM3TR1 = 0x100,
    LEICAVIVAR_SATELTA10 = 0x200,
    LEICAVIVAR_TFR300L = 0x400,
    LEICAVIVAR_ZRT100 = 0x800,
    LEICAVIVAR_SATELOEM20 = 0x1000,
    LEICAVIVAR_MICROHARDL400 = 0x2000,
    LEICAVIVAR_SATELOEM22 = 0x4000
};

/// <summary>
/// <p>Leica Viva modem types.</p>
/// </summary>
public enum LeicaVivaModem
{
    /// <summary>
    /// One bit per modem allows a mask. 0x10000000 is bit 28, so few bits remain before the sign
    /// bit of int.
    /// </summary>
    LEICAVIVAM_AIRLINKCDMA = 0x1,
    LEICAVIVAM_CDMA = 0x2,
    LEICAVIVAM_CDMAPHONE = 0x4,
    LEICAVIVAM_CINTERIONMC75I = 0x8,
    LEICAVIVAM_GSM = 0x10,
    LEICAVIVAM_HITACHICDMA = 0x20,
    LEICAVIVAM_HITACHISLCCDMA = 0x40,
    LEICAVIVAM_MODEM = 0x80,
    LEICAVIVAM_MOTOROLAPHONE = 0x100,
    LEICAVIVAM_MULTITECHALLTEL = 0x200,
    LEICAVIVAM_MULTITECHBELL = 0x400,
    LEICAVIVAM_MULTITECHVERIZON = 0x0800,
    LEICAVIVAM_NOKIAPHONE = 0x1000,
    LEICAVIVAM_SIEMENSM20 = 0x2000,
    LEICAVIVAM_SIEMENSMC45 = 0x4000,
    LEICAVIVAM_SIEMENSMC75 = 0x8000,
    LEICAVIVAM_SIEMENSPHONE = 0x00010000,
    LEICAVIVAM_SIEMENSS25S35I = 0x20000,
    LEICAVIVAM_SIEMENSTC35 = 0x40000,
    LEICAVIVAM_SONYERICSSON = 0x80000,
    LEICAVIVAM_TDMA = 0x100000,
    LEICAVIVAM_TELITCDMA = 0x200000,
    LEICAVIVAM_TELITGSM = 0x400000,
    LEICAVIVAM_USROBOTICS56K = 0x800000,
    LEICAVIVAM_WAVECOMM1200 = 0x1000000,
    LEICAVIVAM_CINTERIONBGS2 = 0x2000000,
    LEICAVIVAM_CSSMARTWORX = 0x4000000,
    LEICAVIVAM_CINTERIONPXS8 = 0x8000000,
    LEICAVIVAM_CINTERIONPHS8 = 0x10000000
};

/// <summary>
/// <p>Network types avialable.</p>
/// </summary>
public enum NetworkType
{
    /// <summary>
    /// NET_end marks the end of the list. The plain TCP and UDP values are kept so that stored
    /// settings that use them still decode.
    /// </summary>
    NET_NONE = 0x1,
    NET_TCP = 0x2,        // original TCP option (obsolete)
    NET_UDP = 0x4,        // original UDP option (obsolete)
    NET_NTRIP = 0x8,
    NET_SPIDER = 0x10,
    NET_DIAL = 0x20,	 // for dial in case, will not actually try to dial!
    NET_TCP_NETWORK = 0x40,    // new network options, no more IP vs Network confusion
    NET_UDP_NETWORK = 0x80,    // new network options, no more IP vs Network confusion
    NET_TCP_SERVER = 0x100,
    NET_PHONE_SERVER = 0x200,
    NET_end = 0x400
};

/// <summary>
/// <p>Frequencies for OmniStar. Values should be used with SetOmniStarFrequency.</p>
/// </summary>
public enum OmniFreq
{
    /// <summary>
    /// The values are not unique: AMERICAS and ASIA share 15351375. Converting such a value back to
    /// its name gives only one of the two names, so the region has to be tracked separately.
    /// </summary>
    OMNIFREQ_EAST = 15578450,
    OMNIFREQ_CENTRAL = 15578350,
    OMNIFREQ_WEST = 15578550,
    OMNIFREQ_AMERICAS = 15351375,
    OMNIFREQ_ASIA = 15351375,
    OMNIFREQ_AFRICA = 15351400,
    OMNIFREQ_MIDDLEEAST = 15351525,
    OMNIFREQ_AUSTRALIA = 15585100
}

/// <summary>
/// <p>Subscription and status information for OmniStar.</p>
/// </summary>
public struct OmniStarStatus
{
    /// <summary>
    /// One-byte boolean, then fixed 32-byte text buffers in native order; every buffer length must
    /// match the native declaration.
    /// </summary>
    [MarshalAs(UnmanagedType.U1)]
    public bool m_subscriptionstatus;
    /// <summary>
    /// Dates and names come back as raw fixed-size bytes and are not converted to string, so
    /// decoding and trimming is up to the caller.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] m_curdate;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] m_rtcmsource;
    /// <summary>
    /// These ints sit between byte buffers; their order sets the native offsets.
    /// </summary>
    public int m_accrreduction;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] m_startdate;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] m_enddate;
    public int m_secmeteredtime;
    public int m_secexttime;
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
    public byte[] m_softwareversion;
    /// <summary>
    /// This buffer is only 6 bytes, shorter than the others, and must stay that size.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
    public byte[] m_type;
};

/// <summary>
/// <p>Regions for OmniStar service</p>
/// </summary>
public enum OmnistarRegions
{
    /// <summary>
    /// The commas are placed oddly, but every member still gets one bit, from 0x1 up to 0x100 for
    /// CUSTOM.
    /// </summary>
    OMNI_EAST = 0x1		//AORE
    , OMNI_CENTRAL = 0x2,   //AORI
    OMNI_WEST = 0x4		//AORW
    , OMNI_AMERICAS = 0x8
    , OMNI_ASIA = 0x10
    , OMNI_AFRICA = 0x20
    , OMNI_MIDDLEEAST = 0x40
    , OMNI_AUSTRALIA = 0x80
    , OMNI_CUSTOM = 0x100
};


/// <summary>
/// <p>Satellite modes for the elevation hold</p>
/// </summary>
[Flags]
public enum SatelliteMode
{
    /// <summary>
    /// The bits start at 0x4000, which leaves the lower bits free, presumably for other data such
    /// as an elevation carried in the same value. Each mode is one bit.
    /// </summary>
    SATMODE_COOPERATIVETRACK2 = 0x4000,  // dark green  // USE THIS FOR L1L2 on FSX_A5M
    SATMODE_COOPERATIVETRACK  = 0x8000,  // light green
    SATMODE_NORMAL            = 0x10000, // yellow - the regular settings as with L1L2
    SATMODE_STOPPED           = 0x20000, // gray - Stop tracking
    SATMODE_EXCLUDED          = 0x40000  // red - Always left out from solutions
};

/// <summary>
/// <p>SBAS systems such as Starfire</p>
/// </summary>
[Flags]
public enum SBASs
{
    /// <summary>
    /// The bit order defines what a combined mask means. SBAS_operational is a status bit and not a
    /// correction source.
    /// </summary>
    SBAS_AUTOMATIC = 0x1, 
    SBAS_EGNOS = 0x2,
    SBAS_WAAS = 0x4, 		// includes WAAS and OmniStar's HP/XP,StarFire's nav, AAFB and 1020 measurements
    SBAS_SDCM = 0x8,
    SBAS_GAGAN = 0x10,
    SBAS_MSAS = 0x20,
    SBAS_OMNISTAR = 0x40,	// includes StarFire's nav, AAFB and 1020 measurements
    SBAS_STARFIRE = 0x80,	// includes StarFire's nav, AAFB and 1020 measurements
    SBAS_RTK = 0x100,		// ExtraData CMR, RTCM, CMR+
    SBAS_3RDPARTYRTK = 0x200, // external source for RTK corrections, such as Satel receivers
    SBAS_RTK2 = 0x400,		// secondary source for RTK corrections, like RTCM
    SBAS_3RDPARTYRTK2 = 0x800, // secondary external source for RTK corrections, is simulated as RTK2 (1005/1006/1011/1012/1230)
    SBAS_RTK_REMOTE = 0x1000,	// new for Leica's Remote Network option which has own LocalDataPort for exchanging messages between stations
    SBAS_operational = 0x2000,
};


/// <summary>
/// <p>StarFire options. Should be used with the Options class methods.</p>
/// </summary>
[Flags]
public enum StarFireOptions
{
    /// <summary>
    /// The ON and OFF commands have separate bits, so one mask could request both for the same
    /// feature. The STOARFIRE spelling is part of the public names and must stay as it is.
    /// </summary>
    STARFIRE_STARFIRE_START = 0x1,// OIP Beta/Lbn ON  (for ExtraData use）
    STARFIRE_STARFIRE_RTK_100 = 0x2,//  StarFire/RTK 100％(for ExtraData use）
    STARFIRE_STARFIRE_SAVE_125 = 0x4,//  StarFire Save 125％（for ExtraData use）
    STARFIRE_LBN1 = 0x8,//  PLBN-1            (L6) (for ExtraData use）
    STARFIRE_LBN2 = 0x10,//  PLBN-2 IND LEOPALD(L6) (for ExtraData use）
    STARFIRE_LBN3 = 0x20,//  PLBN-3 SAC2      (L6)  (for ExtraData use）
    STARFIRE_LBN4 = 0x40,//  PLBN-4 ESDS      (L6)  (for ExtraData use）
    STARFIRE_DIAGNOSTIC_ON = 0x80,// Diagnostic message ON  (for ExtraData use）
    STOARFIRE_STARFIRE_STOP = 0x100,// OIP Beta/Lbn OFF (for ExtraData use）
    STOARFIRE_STARFIRE_0 = 0x200,//  StarFire／ RTK）/ 0% (for ExtraData use）
    STOARFIRE_STARFIRE_100 = 0x400,//  StarFire／ RTK) 100% (for ExtraData use）
    STOARFIRE_LBN1_OFF = 0x800,//   PLBN-1           (L6)IND1.　(for ExtraData use）
    STOARFIRE_LBN2_OFF = 0x1000,// PLBN-2 IND LEOPALD(L6) (for ExtraData use）
    STOARFIRE_LBN3_OFF = 0x2000,// PLBN-3 SAC2     (L6)  (for ExtraData use）
    STOARFIRE_LBN4_OFF = 0x4000,// PLBN-4 ESDS     (L6)  (for ExtraData use）
    STOARFIRE_DIAGNOSTIC_OFF = 0x8000 // Diagnostic message OFF  (for ExtraData use）
}

/// <summary>
/// <p>StarFire WAAS bases to use. Should be uses with the Options class methods.</p>
/// <p>NOTE: Only applicable to the Series 1 units.</p>
/// </summary>
[Flags]
public enum StarFireOIPBases
{
    /// <summary>
    /// The bits start at 0x08, which leaves the three lowest bits unused in this enum.
    /// </summary>
    STARFIRE_BASE_WAASAUTOSELECT	= 0x08,   // PLBN-1.
    STARFIRE_BASE_AAFB				= 0x10,   // PLBN-2. Same as IND LEOPALD now.
    STARFIRE_BASE_JPL				= 0x20,   // PLBN-3.
    STARFIRE_BASE_TORRANCE			= 0x40,   // PLBN-4.
    STARFIRE_BASE_BROOMFIELD		= 0x80    // PLBN-5.
}


/// <summary>
/// <p>Possible port categories</p>
/// </summary>
public enum PortCategory 
{
    /// <summary>
    /// <p>Serial port</p>
    /// </summary>
    PC_RS232 = 0x1,
    /// <summary>
    /// <p>Connection to a bluetooth device</p>
    /// </summary>
    PC_BLUETOOTH = 0x2,
    /// <summary>
    /// <p>USB connection</p>
    /// </summary>
    PC_USB = 0x4,
    /// <summary>
    /// <p>Net connection</p>
    /// </summary>
    PC_SOCKET = 0x8,
    /// <summary>
    /// <p>File connection</p>
    /// </summary>
    PC_FILE = 0x10,
    /// <summary>
    /// <p>CANbus connected device</p>
    /// </summary>
    PC_CAN = 0x20,
    /// <summary>
    /// <p>Digital connection</p>
    /// </summary>
    PC_DIO = 0x40,
    /// <summary>
    /// <p>Connection to an internal device, e.g. internal GPS receiver</p>
    /// </summary>
    PC_INTERNAL = 0x80
}

/// <summary>
/// <p>Network solution types, usually used with VRS networks.</p>
/// </summary>
public enum NetworkSolutionType
{
    /// <summary>
    /// <p>Default setting.</p>
    /// </summary>
    NETWORKSOLTYPE_NONE = 0x1,
    /// <summary>
    /// <p>Virtual Reference Station.</p>
    /// </summary>
    NETWORKSOLTYPE_VRS = 0x2,
    /// <summary>
    /// <p>Flächen Korrektur-Parameter (Germany).</p>
    /// </summary>
    NETWORKSOLTYPE_FKP = 0x4,
    /// <summary>
    /// <p>Master Reference Station.</p>
    /// </summary>
    NETWORKSOLTYPE_RESERVED = 0x8,
    /// <summary>
    /// <p>Solution between (virtual) reference stations.</p>
    /// </summary>
    NETWORKSOLTYPE_NEAREST = 0x10,
    /// <summary>
    /// <p>One-way multiple master corrections.</p>
    /// </summary>
    NETWORKSOLTYPE_IMAX = 0x20,
    /// <summary>
    /// <p>Interactive virtual reference corrections.</p>
    /// </summary>
    NETWORKSOLTYPE_MAX = 0x40
};
