/// <summary>
/// Enumerations shared across the driver API client: a sequential list of command codes, instrument
/// kinds, and option and status values for GNSS corrections, receiver dynamics, distance
/// measurement, units, debug output, datums, elevations and compensators. Two styles are mixed
/// here, and a maintainer must keep them apart. In plain sequential codes, each value is one choice
/// and its position decides its number. In bitmask sets, each member is a distinct power of two, so
/// several can be ORed into one int and tested with AND. ElevationType is built by ORing a
/// reference bit from ElevationReference with an offset bit from ElevationOffset, which works
/// because their bits never overlap. None of these enums carries the Flags attribute, so ToString
/// on an ORed value that matches no member prints a number rather than member names.
/// </summary>
public enum CommandType
{
    /// <summary>
    /// Only this member has an explicit value; every later command takes the previous value plus
    /// one. Inserting, removing or reordering a member therefore renumbers everything after it and
    /// puts the inline value notes below out of step. For example, CMD_POWER_OFF is 1 and CMD_RESET
    /// is 2.
    /// </summary>
    CMD_POWER_ON = 0,
    CMD_POWER_OFF,
    CMD_RESET,
    CMD_IS_INITIALIZED,
    CMD_GET_COM_DEFAULTS,
    CMD_GET_COM_OPTIONS,
    CMD_GET_DATA_COLLECTOR_PORT_NAME,
    CMD_GET_RADIO_NAME,
    CMD_GET_TSRADIO_COM_SETTINGS,
    CMD_SET_TSRADIO_COM_SETTINGS,
    CMD_GET_COM_PORT_OPTIONS,
    CMD_CLOSE_COMMUNICATIONS,
    CMD_OPEN_COMMUNICATIONS,
    CMD_START_POSITION_STREAM,
    CMD_START_ANGLE_STREAM,
    CMD_START_STAKEOUT_STREAM,
    CMD_START_SHOT_TRIGGER_STREAM,
    CMD_ESTABLISH_LINK,
    CMD_GET_HEARTBEAT,
    CMD_GET_STREAM_STATE,
    CMD_INIT_TS_READ,
    CMD_REFRESH_DRIVER,
    CMD_HARD_RESET,
    CMD_RESET_FACTORY_DEFAULTS,
    CMD_GET_MODEL_NAME,
    CMD_GET_FIRMWARE_VERSION,
    CMD_GET_SERIAL_NUMBER,
    CMD_GET_INSTRUMENT_INFO,
    CMD_AUTHENTICATE_TS,
    CMD_GET_SESSION_ID,
    CMD_GET_RADIO_STATUS_INFO,
    CMD_GET_POSITION,
    CMD_SET_BEEP,
    CMD_RESET_RTK,
    CMD_UPDATE_CLOCK,
    CMD_UPLOAD_FILE_TO_SENSOR,
    CMD_UPLOAD_FIRMWARE,
    CMD_UPLOAD_APP,
    CMD_UPLOAD_LICENCE_KEY,
    CMD_FORMAT_RAM,
    CMD_FORMAT_APP_MEM,
    CMD_FORMAT_CF_CARD,
    CMD_UPLOAD_FILE_TO_DEVICE,
    CMD_DELETE_FILE_FROM_DEVICE,
    CMD_DOWNLOAD_FILE_FROM_TS,
    CMD_GET_FILE_LIST,
    CMD_GET_CONFIG_SET_FILE_LIST,
    CMD_CONFIG_TS_RADIO,
    CMD_SET_DATA_PORT,
    CMD_GET_INTERFACE_PORT,
    CMD_ACTIVATE_FILE,
    CMD_SEND_STATION_SETUP,
    CMD_GET_STATION_SETUP,
    CMD_SET_DEVICE_ON_PORT,
    CMD_SET_GPS_SETTINGS,
    CMD_GET_GPS_SETTINGS,      // (DriverCommandType_e) 55
    CMD_GET_GPS_BASE_OPTIONS,
    CMD_GET_GPS_ROVER_OPTIONS,
    CMD_QUERY_GPS_BASE_OPTIONS,
    CMD_QUERY_GPS_ROVER_OPTIONS,
    CMD_GET_GPS_BASE_DEFAULTS,
    CMD_GET_GPS_ROVER_DEFAULTS,
    CMD_GET_INTERNAL_ANTENNA,
    CMD_QUERY_INTERNAL_ANTENNA,
    CMD_GET_ANTENNA_LIST,
    CMD_GET_DEFAULT_BASE_ANTENNA,
    CMD_GET_DEFAULT_ROVER_ANTENNA,
    CMD_GET_GPS_ERROR_TYPE,
    CMD_START_SAT_INFO_STREAM,
    CMD_START_FORECAST_STREAM,
    CMD_PASS_THRU_DATA,
    CMD_IS_BASE,
    CMD_SET_AS_BASE,
    CMD_SET_AS_ROVER,
    CMD_SET_AS_MC_DRIVER,
    CMD_CONFIGURE_RTK_PORT,
    CMD_VALIDATE_BASE_ID,
    CMD_CHECK_BASE,
    CMD_CHECK_ROVER,
    CMD_GET_GPS_TIDES,
    CMD_SET_BASE_POSITION,
    CMD_DO_NOT_STORE_BASE_POSTION_FROM_ROVER,
    CMD_GET_BASE_POSITION_FROM_ROVER,
    CMD_GET_BASE_ROD_HEIGHT_FROM_ROVER,
    CMD_BASE_POSITION_IS_STATIC,
    CMD_SET_POWER_UP_DEFAULTS,
    CMD_SET_ROVER_POSITION,
    CMD_GET_INTERNAL_RADIO,
    CMD_GET_INTERNAL_RADIO_CHANNEL,
    CMD_SET_INTERNAL_RADIO_CHANNEL,
    CMD_SELECT_RADIO,
    CMD_GET_TS_RADIO,
    CMD_GET_GPSFIRMWARE_DEVICE,
    CMD_FORMAT_CARD,
    CMD_DOWNLOAD_LOG_FILE,
    CMD_DELETE_LOG_FILE,
    CMD_GET_LOG_STATUS,
    CMD_OPEN_LOG_FILE,
    CMD_OPEN_LOG_FILE_WITHOUT_PROMPTS,
    CMD_AUTOMATIC_LOG_FILE,
    CMD_SET_LOG_FILE_AUTO_START,
    CMD_SET_LOG_FILE_DIAGNOSTIC,
    CMD_SET_AND_CHECK_DATUM,
    CMD_CLOSE_LOG_FILE,
    CMD_SET_LOG_PATH,
    CMD_IS_GPS_LOGGING_TO_DATA_COLLECTOR,
    CMD_SET_PROJECTION_LOGGING,
    CMD_GET_LOG_FILES,
    CMD_EJECT_FILECARD,
    CMD_SEND_TRF_FILE,
    CMD_START_NMEA,
    CMD_LOG_NMEA_TO_DC_PORT,
    CMD_SEND_NMEA_TO_DC_PORT,
    CMD_UPDATE_NMEA_WRITER,
    CMD_SEND_RTK_TO_ROVER,
    CMD_GET_CACHED_GPSRAW,
    CMD_SHOW_LOG_FILE_SIZE,
    CMD_SHOW_LOG_FILE_CREATED,
    CMD_SHOW_LOG_FILE_MODIFIED,
    CMD_SET_BASE_POINT_ID,
    CMD_GET_DCI_DC_PORT,
    CMD_DISCOVER_PORTS,
    CMD_SET_LOG_ANTENNA,
    CMD_SET_GPS_ANTENNA,
    CMD_SET_LOG_DRIVE,
    CMD_GET_LOG_DRIVE,
    CMD_SET_LOG_TAG_NAME,
    CMD_SET_LOG_TAG_DESCRIPTION,
    CMD_SET_LOG_TAG_ROD,
    CMD_START_LOG_TAG,
    CMD_START_LOG_TAG_WITH_ATTRIB,
    CMD_START_LOG_TAG_WITHOUT_ATTRIB,
    CMD_END_LOG_TAG,
    CMD_END_LOG_TAG_WITH_ATTRIB,
    CMD_END_LOG_TAG_WITHOUT_ATTRIB,
    CMD_SET_LOG_INTERVAL,
    CMD_GET_SAT_ON_OFF,
    CMD_SET_SAT_ON_OFF,
    CMD_DISPLAY_SAT_CORRECTIONS,
    CMD_RUN_AUTO_CALIBRATION,
    CMD_GET_RTK_THREAD_STATUS,
    CMD_IS_INSTRUMENT_ONLINE,   // (DriverCommandType_e) 141
    CMD_PIVOT,
    CMD_MOVE_LEFT,
    CMD_MOVE_RIGHT,
    CMD_MOVE_UP,
    CMD_MOVE_DOWN,
    CMD_MOVE_FASTER,
    CMD_MOVE_SLOWER,
    CMD_SET_SPEED,
    CMD_MOVE_REVERSE,
    CMD_MOVE_TOGGLE_STOP,
    CMD_MOVE_DIRECTION,
    CMD_CHANGE_FACE,
    CMD_STEP_LEFT,
    CMD_STEP_RIGHT,
    CMD_SET_HEADING_LEFT,
    CMD_SET_HEADING_RIGHT,
    CMD_CHANGE_POSITION_EAST,
    CMD_CHANGE_POSITION_NORTH,
    CMD_UPDATE_POS,
    CMD_SET_SIMULATION_SETTINGS,
    CMD_GET_SIMULATION_SETTINGS,
    CMD_SET_POSITION,
    CMD_CONTROL_STATE,
    CMD_VEHICLE_STATE,
    CMD_SET_BAUD,
    CMD_SET_FAIL_CODE,
    CMD_MOVE_PAUSE,
    CMD_MOVE_RESUME,
    CMD_SET_HEADING,
    CMD_POSITION_USED,
    CMD_SET_HA,
    CMD_SET_HA_FINE_ADJUST,
    CMD_ZERO_HA,
    CMD_TURN_TO_ANGLE_ABS,
    CMD_TURN_ANGLE_REL,
    CMD_CHECK_TURN,
    CMD_STOP_TURN,
    CMD_LOCK_ON_TARGET,
    CMD_SNAP_TO_PRISM,
    CMD_TS_SET_FINE_ADJUST,
    CMD_QUERY_FINE_ADJUST,
    CMD_SET_EDM_MODE,
    CMD_QUERY_EDM_MODE,
    CMD_SET_LASER_POINTER,
    CMD_QUERY_LASER_POINTER,
    CMD_TOGGLE_LASER_PLUM,
    CMD_QUERY_LASER_PLUM,
    CMD_SET_TRACK_LIGHT,
    CMD_QUERY_TRACK_LIGHT,
    CMD_START_SEARCH,
    CMD_STOP_SEARCH,
    CMD_CHECK_SEARCH,
    CMD_SET_SEARCH_WINDOW,
    CMD_GET_SEARCH_WINDOW,
    CMD_IS_TARGET_IN_VIEW,
    CMD_GOTO_STANDBY,
    CMD_GOTO_OPTICAL_STANDBY,
    CMD_AIM,
    CMD_GET_STATION_AND_BS,
    CMD_GET_STATION,
    CMD_SET_STATION,
    CMD_GET_TS_OPTIONS,
    CMD_QUERY_TS_OPTIONS,    // (DriverCommandType_e) 204
    CMD_SET_TS_SETTINGS,
    CMD_GET_TS_DEFAULTS,
    CMD_GET_LEVEL_DEFAULTS,
    CMD_SEND_TS_SETTINGS,
    CMD_REFRESH_TS_SETTINGS,
    CMD_GET_TS_MEASUREMENT,
    CMD_GET_TS_ANGLE_READING,
    CMD_START_TRACKING,
    CMD_STOP_TRACKING,
    CMD_SET_HANDLE,
    CMD_HIDE_STATUS_BAR,
    CMD_ON_STARTUP,
    CMD_ON_SHUTDOWN,
    CMD_TS_MOTOR,
    CMD_TS_MOTOR_STOP,
    CMD_TS_GET_IS_LOCKED,
    CMD_TS_SET_TARGET_TYPE,
    CMD_TS_QUERY_TARGET_TYPE,
    CMD_TS_SET_PRISM_OFFSET,
    CMD_TS_QUERY_PRISM_OFFSET,
    CMD_TS_SET_TARGET,
    CMD_GET_LEVEL_OPTIONS,
    CMD_SET_LEVEL_SETTINGS,
    CMD_GET_RADIO_OPTIONS,
    CMD_GET_MODEM_OPTIONS,
    CMD_GET_MODEM_VARS,
    CMD_SET_MODEM_VARS,
    CMD_GET_MODEM_STATUS,
    CMD_CONNECT_IP,
    CMD_CONNECT_DIAL,
    CMD_DISCONNECT_IP,
    CMD_DISCONNECT_DIAL,
    CMD_SET_AUTOANSWER_IP,
    CMD_SET_AUTOANSWER_DIAL,
    CMD_GET_AUTO_CONNECT,
    CMD_SET_AUTO_CONNECT,
    CMD_CONNECT_BASE_TO_NTRIP,
    CMD_START_NTRIP_STREAM,
    CMD_START_SPIDER_STREAM,
    CMD_START_SFOIP_STREAM,
    CMD_STOP_SFOIP_STREAM,
    CMD_GET_FIGOFMERIT,
    CMD_SET_14_PARAM_DATUM_SHIFT,
    CMD_GET_SOURCETABLE,
    CMD_MODEM_RESET,
    CMD_SEND_SMS_MESSAGE,
    CMD_GET_INETCONNECT_OPTIONS,
    CMD_GET_INET_CONNECTION,
    CMD_SET_INET_CONNECTION,
    CMD_GET_BATTERY_STATUS,
    CMD_GET_RADIO_MODE,
    CMD_SET_RADIO_MODE,
    CMD_GET_RADIO_CONFIGURATION,
    CMD_SET_RADIO_CONFIGURATION,
    CMD_GET_RADIO_CHANNEL,
    CMD_SET_RADIO_CHANNEL,
    CMD_GET_RC_CHANNEL,
    CMD_SET_RC_CHANNEL,
    CMD_GET_RADIO_FREQUENCY,
    CMD_SET_RADIO_FREQUENCY,
    CMD_GET_CUSTOM_POWER,
    CMD_SET_CUSTOM_POWER,
    CMD_ADD_RADIO_FREQUENCY,
    CMD_SET_RADIO_FREQ_TABLE,
    CMD_GET_RADIO_SQUELCH,
    CMD_SET_RADIO_SQUELCH,
    CMD_GET_RADIO_SENSITIVITY,
    CMD_SET_RADIO_SENSITIVITY,
    CMD_GET_RADIO_AIR_BAUD,
    CMD_SET_RADIO_AIR_BAUD,
    CMD_GET_RADIO_POWER,
    CMD_SET_RADIO_POWER,
    CMD_GET_RADIO_BASE_SN,
    CMD_SET_RADIO_BASE_SN,
    CMD_GET_RADIO_STATIONADR,
    CMD_SET_RADIO_STATIONADR,
    CMD_GET_RADIO_REMOTEADR,
    CMD_SET_RADIO_REMOTEADR,
    CMD_GET_RADIO_PROTOCOL,
    CMD_SET_RADIO_PROTOCOL,
    CMD_GET_RADIO_LOCATION,
    CMD_SET_RADIO_LOCATION,
    CMD_GET_RADIO_MODULATION,
    CMD_SET_RADIO_MODULATION,
    CMD_GET_RADIO_POWER_MAN,
    CMD_SET_RADIO_POWER_MAN,
    CMD_GET_RADIO_POWER_STATUS,
    CMD_SET_RADIO_POWER_STATUS,
    CMD_GET_RADIO_IDLE_STATUS,
    CMD_SET_RADIO_IDLE_STATUS,
    CMD_GET_RADIO_NETWORK_ID,
    CMD_SET_RADIO_NETWORK_ID,
    CMD_GET_RADIO_NETWORK_ID_SPECTRA,
    CMD_SET_RADIO_NETWORK_ID_SPECTRA,
    CMD_GET_RADIO_FORWARD_ERROR_CORRECTION,
    CMD_SET_RADIO_FORWARD_ERROR_CORRECTION,
    CMD_GET_RADIO_FORWARD_ERROR_CORRECTION_SEL,
    CMD_SET_RADIO_FORWARD_ERROR_CORRECTION_SEL,
    CMD_GET_RADIO_SCRAMBLING,
    CMD_SET_RADIO_SCRAMBLING,
    CMD_GET_RADIO_CHANNEL_SPACING,
    CMD_SET_RADIO_CHANNEL_SPACING,
    CMD_GET_RADIO_REPEATERS,
    CMD_SET_RADIO_REPEATERS,
    CMD_GET_INSTALLED_RADIO_AND_MODEM_TYPES,
    CMD_GET_GPSFIRMWARE_DEVICETYPE,
    CMD_SET_GPSFIRMWARE_DEVICETYPE,
    CMD_GET_RADIO_EXT_RTK_ANTENNA,
    CMD_SET_RADIO_EXT_RTK_ANTENNA,
    CMD_GET_OTHERS_TO_DEFAULTS,
    CMD_SET_OTHERS_TO_DEFAULTS,
    CMD_GET_GNSS_NETWORK_STATUS,
    CMD_SCAN_WIFI_NETWORKS,
    CMD_KNOWN_NETWORK_LIST,
    CMD_SET_NETWORK,
    CMD_DELETE_WIFI_NETWORK,  // (DriverCommandType_e) 320
    CMD_GET_HZ_COLL_ERROR,
    CMD_GET_ANGLE_VINDEX,
    CMD_GET_INCLINE_CROSS,
    CMD_GET_INCLINE_INDEX,
    CMD_GET_ANGLE_AXIS_FAULT,
    CMD_DETERMINE_COLL_AXIS,
    CMD_GET_ANGLE2,
    CMD_SET_HZ_COLL,
    CMD_SET_V_INDEX,
    CMD_SET_INCLINE_INDEX,
    CMD_SET_TILT_AXIS,
    CMD_GET_ATMOS_PARAMS,
    CMD_SET_ATMOS_PARAMS,
    CMD_READ_TEMPERATURE_SENSOR,
    CMD_READ_PRESSURE_SENSOR,
    CMD_GET_LEVEL_STATUS,
    CMD_SET_COMPENSATOR,
    CMD_QUERY_COMPENSATOR,
    CMD_GET_STARFIRE_EBNO,
    CMD_GET_STARFIRE_STATUS,
    CMD_GET_STARFIRE_SATS,
    CMD_GET_OMNISTAR_STATUS_HEMI,
    CMD_GET_LBAND_INFO,
    CMD_GET_OMNISTAR_ALMANAC,
    CMD_GET_LBAND_SAT_LIST,
    CMD_GET_OMNISTAR_POS,
    CMD_SET_OMNISTAR_POS,
    CMD_SEED_POSITION,
    CMD_SET_OMNISTAR_FREQ,
    CMD_USE_OMNISTAR_STATIC_INIT,
    CMD_SET_LBAND_FREQ,
    CMD_SYNC_LBAND_WITH_RTK,
    CMD_INIT_EDIF,
    CMD_CAL_EDIF_CPOS,
    CMD_SET_EDIF_POS,
    CMD_QUICKSTART_SF_STATUS,
    CMD_QUICKSTART_SF_POS,
    CMD_SET_SF_ALT,
    CMD_GET_SF_ALT,
    CMD_USE_FW338_FEATURES,
    CMD_SET_OPTICAL_COMMUNICATION,  // (DriverCommandType_e) 361
    CMD_GET_OPTICAL_COMMUNICATION,  // (DriverCommandType_e) 362
    CMD_GET_TIME_TO_FIX,
    CMD_SELECT_LOG_STORAGE_LOCATION,
    CMD_ACCESS_INTERNAL_MEMORY,
    CMD_CHECK_USBMODE,
    CMD_STATIC_ON_FLY_INIT,
    CMD_KINATIC_BAR_INIT,
    CMD_LAUNCH_GPSTOOL,
    CMD_CHECK_LOGSTATUS,
    CMD_CHECK_BEEP_STATUS,
    CMD_SUPPORTS_SNL2,
    CMD_SUPPORTS_SNL5,
    CMD_SUPPORTS_METEOR_LOG,
    CMD_GET_METEOR_LOG,
    CMD_SET_METEOR_LOG,
    CMD_GET_INS_SETTINGS,
    CMD_SET_INS_SETTINGS,
    CMD_GET_STATUS_TEXT,
    CMD_SHOW_FAILURECODE,
    CMD_GET_CVKEY_STATUS,
    CMD_MANAGE_CVKEYS,
    CMD_GET_EXTRA_SAASM_INFO,
    CMD_GET_EXTRA_SAASM_SAT_INFO,
    CMD_PVT_INITIALIZATION,
    CMD_SET_GPS_READING,
    CMD_SET_SLOPE_FILTER,
    CMD_START_RTK_MESSAGE_STREAM,
    CMD_STOP_RTK_MESSAGE_STREAM,
    CMD_USE_OTHER_RADIO_FOR_RTK,
    CMD_GET_PRESET_CONFIG_DATA,   // (DriverCommandType_e) 391
    CMS_SUPPORTS_GNSS_TILT_SENSOR,
    CMD_GET_EMAIL_ALERT_RECIPIENT_LIST,
    CMD_GET_SMS_ALERT_RECIPIENT_LIST,
    CMD_SET_EMAIL_ALERT_RECIPIENT_LIST,
    CMD_SET_SMS_ALERT_RECIPIENT_LIST,
    CMD_SEND_TEST_EMAIL,
    CMD_SETUP_OUTGOING_EMAIL_PARAMS,
    CMD_GET_OUTGOING_EMAIL_PARAMS,
    CMD_ENABLE_THEFT_MODE,
    CMD_DISABLE_THEFT_MODE,
    CMD_QUERY_THEFT_STATUS,
    CMD_TEST_THEFT_MODE,       // (DriverCommandType_e) 403
    /// <summary>
    /// Sentinel after the last real command, equal to the number of commands before it: the final
    /// noted value is 403, so this one is 404. It stays equal to the command count only while it
    /// remains the last member.
    /// </summary>
    CMD_last_command
}

/// <summary>
/// Sequential codes starting at zero, so a default-initialised value of this type reads as
/// INST_TYPE_NONE; the rover, base and TS values are 1, 2 and 3.
/// </summary>
public enum DriverAPIInstrumentType
{
    INST_TYPE_NONE = 0,   // if the instrument type is unknown or not supported by the driver
    INST_TYPE_GPS_ROVER,  // supported by GPS driver only
    INST_TYPE_GPS_BASE,   // supported by GPS driver only
    INST_TYPE_TS          // supported by TS driver only
};

/// <summary>
/// Correction sources as bit flags, one power of two each from 0x0001 up to 0x10000, so a set of
/// sources fits in one int; for example, WAAS plus SBAS is 0x0002 | 0x0004 = 0x0006. These numbers
/// differ from those in DGPSType, so converting between the two enums needs a mapping rather than a
/// cast.
/// </summary>
public enum DGPSOptions
{
	DGPSO_BEACON      = 0x0001,
	DGPSO_WAAS        = 0x0002,
	DGPSO_SBAS        = 0x0004,

	DGPSO_OMNISTAR    = 0x0008,
	DGPSO_OMNISTAR_XP = 0x0010,
	DGPSO_OMNISTAR_HP = 0x0020,

	DGPSO_RTCM        = 0x0040,
	DGPSO_RACAL       = 0x0080,

	DGPSO_EDIF        = 0x0100,

	DGPSO_STARFIRE    = 0x0200,

	/// <summary>
	/// DGPSO_ALL is its own bit, not the OR of the other members, so a mask holding every source
	/// individually does not equal it, and code must test this bit explicitly.
	/// </summary>
	DGPSO_ALL         = 0x0400,
	DGPSO_OMNISTAR_VBS = 0x0800,
	DGPSO_OMNISTAR_G2  = 0x1000,

	DGPSO_STARFIRE_OIP = 0x2000,

	/// <summary>
	/// DGPSO_NONE is likewise a set bit (0x4000), not zero, so an all-clear mask of 0 and a mask
	/// holding this bit are different values.
	/// </summary>
	DGPSO_NONE         = 0x4000,
	DGPSO_TERRASTAR_D  = 0x8000,

	/// <summary>
	/// This is the only member above 16 bits, so storing these masks in a 16-bit field would drop
	/// it.
	/// </summary>
	DGPSO_TERRASTAR_M  = 0x10000,
};

/// <summary>
/// Motion models as bit flags; the inline notes tag static as the base choice and automobile as the
/// rover choice.
/// </summary>
public enum Dynamics
{
    DYNAMICS_STATIC	    = 0x0001,	// base
    DYNAMICS_QUASI	    = 0x0002,
    DYNAMICS_WALKING	    = 0x0004,

    DYNAMICS_AUTOMOBILE	    = 0x0008,	// rover
    DYNAMICS_ADAPTIVE	    = 0x0010
}

/// <summary>
/// These are bit flags, not counts: casting to int gives the flag, so FIVE_DIST_READINGS is 8, not
/// 5. A loop count must be mapped from the member; for example, 0x0004 means three readings.
/// </summary>
public enum DistanceReadings
{
    ONE_DIST_READING        = 0x0001,
    TWO_DIST_READINGS       = 0x0002,
    THREE_DIST_READINGS     = 0x0004,
    FIVE_DIST_READINGS      = 0x0008
}

/// <summary>
/// Distance meter modes as single-bit flags from bit 0 through bit 20 (0x100000), so a mask can
/// hold any mix of modes. The vendor notes mark which instrument families a mode belongs to.
/// </summary>
public enum EdmModes
{
    EDM_COARSE		    = 0x0001,
    EDM_TRACKING	    = 0x0002,
    EDM_FINE		    = 0x0004,
    EDM_TRACKING_10MM	    = 0x0008,
    EDM_TRACKING_1MM	    = 0x0010,
    EDM_FINE_1MM	    = 0x0020,
    EDM_FINE_200UM	    = 0x0040,
    EDM_STANDARD	    = 0x0080,	// Topcon
    EDM_FAST		    = 0x0100,	// Topcon
    EDM_REFLECTORLESS       = 0x0200,	// Topcon
    EDM_USER_DEFINED        = 0x0400,	// Topcon
    EDM_LR_REFLECTORLESS    = 0x0800,
    EDM_RAPID               = 0x1000,   // Trimble M3
    EDM_SUPERFINE           = 0x2000,   // Trimble M3
    EDM_CONT_FAST           = 0x4000,
    EDM_AVERAGE             = 0x8000,
    EDM_RAPID_TRACKING      = 0x10000,
    EDM_RL_TRACKING         = 0x20000,
    EDM_IR_TAPE             = 0x40000, // For Trimble M3 - Laser
    EDM_RL_AVERAGE          = 0x80000, // For Trimble M3 - Reflectorless
    EDM_RL_AVERAGE_LONG     = 0x100000, // For Trimble M3 - Reflectorless

}

/// <summary>
/// Starts at 1, so CR_OFF is 2 and the default value 0 matches no member; a value never assigned
/// fails an equality test against either member.
/// </summary>
public enum CurvRefrac
{
    CR_ON = 1,
    CR_OFF
}

/// <summary>
/// Unit choices as bit flags, so a set of units can be ORed; for example, meters with US feet is
/// 0x0001 | 0x0004 = 0x0005.
/// </summary>
public enum DistUnits
{
    DISTUNITS_METERS           = 0x0001,
    DISTUNITS_INTL_FEET        = 0x0002,
    DISTUNITS_US_FEET          = 0x0004
}

/// <summary>
/// Debug categories as bits of an int mask; a category is selected when ANDing the mask with it
/// gives a nonzero result.
/// </summary>
public enum DebugFilter
{
    /// <summary>
    /// This value is zero, so ORing it into a mask changes nothing, and a mask equal to it selects
    /// no category.
    /// </summary>
    DBG_OFF                          = 0x00000000,
    DBG_NOT_SPECIFIED                = 0x00000001,
    DBG_DRIVER_THREAD                = 0x00000002,
    DBG_PROTOCOL                     = 0x00000004,
    DBG_DRIVER                       = 0x00000008,
    DBG_DIALOG                       = 0x00000010,
    DBG_DCI_PORT                     = 0x00000020,
    DBG_DCI_SOCKET                   = 0x00000040,
    DBG_INSTRUMENT_PORT              = 0x00000080,
    DBG_PORT_CONNECTOR1              = 0x00000100,
    DBG_PORT_CONNECTOR2              = 0x00000200,
    DBG_RADIO                        = 0x00000400,
    DBG_ERRORS                       = 0x00000800,
    DBG_RAW_PORT                     = 0x00001000,
    DBG_CLOUD                        = 0x00002000,

    /// <summary>
    /// The test bits sit at the top of the int, far from the regular categories that end at 0x2000,
    /// so new categories can be added in between without colliding with them.
    /// </summary>
    DBG_TMP_TEST1                    = 0x20000000,
    DBG_TMP_TEST2                    = 0x40000000,
    /// <summary>
    /// 0x80000000 is larger than int.MaxValue, so the literal needs an unchecked cast to fit the
    /// enum's int type. The result is int.MinValue, -2147483648, which reads as negative when
    /// treated as a number.
    /// </summary>
    DBG_TMP_TEST3                    = unchecked((int)0x80000000)
}

/// <summary>
/// Plain codes with explicit numbers 0 to 33, one value per solution or correction type. They are
/// not bits, so they must not be ORed. The same name carries a different number than in
/// DGPSOptions; for example, _DGPS_WAAS is 3 while DGPSO_WAAS is 0x0002.
/// </summary>
public enum DGPSType
{
	_DGPS_GENERIC		    = 0,
	_DGPS_RTCM		    = 1,
	_DGPS_BEACON		    = 2,
	_DGPS_WAAS  		    = 3,
	_DGPS_SBAS		    = 4,
	_DGPS_OMNISTAR		    = 5,
	_DGPS_OMNISTAR_XP	    = 6,
	_DGPS_OMNISTAR_HP	    = 7,
	_DGPS_EDIF		    = 8,
	_DGPS_RTG  		    = 9,
	_DGPS_WCT		    = 10,
	_DGPS_STARFIRE_SINGLE	    = 11,
	_DGPS_STARFIRE_DUAL 	    = 12,
	_DGPS_CDGPS		    = 13,
	_DGPS_RTK_EXTEND	    = 14,
	_DGPS_EGNOS		    = 15,
	_DGPS_MSAS		    = 16,
	_DGPS_GAGAN		    = 17,
	_DGPS_PPP_FLOAT		    = 18,
	_DGPS_PPP_FIXED		    = 19,
	_DGPS_INS		    = 20,
	_DGPS_UNVERIFIED	    = 21,
	_DGPS_UNVERIFIED_INS	    = 22,
	_DGPS_STARFIRE_GNSS	    = 23,
	_DGPS_STARFIRE_DUAL_GNSS    = 24,
	_DGPS_STARFIRE_DEGRADE	    = 25,
	_DGPS_L1_FIXED		    = 26,
	_DGPS_WL_FIXED		    = 27,
	_DGPS_L1_FLOAT              = 28,
	_DGPS_FIXED_DUAL            = 29,
	_DGPS_RTG_2D                = 30,
	_DGPS_SDGPS                 = 31,
	_DGPS_TOL_EXCEEDED          = 32,
	_DGPS_TERRASTAR_D           = 33,
};

/// <summary>
/// Sequential from zero with no explicit values, so DATUM_TYPE_UNSPECIFIED is the default 0 and
/// DATUM_TYPE_ITRF_08 is 8. Appending a member keeps existing numbers; inserting one shifts every
/// member after it.
/// </summary>
public enum DatumType
{
    DATUM_TYPE_UNSPECIFIED,
    DATUM_TYPE_LOCAL_XYZ,
    DATUM_TYPE_WGS84,
    DATUM_TYPE_NAD83,
    DATUM_TYPE_ETRS89,
    DATUM_TYPE_GDA94,
    DATUM_TYPE_PZ90_02,
    DATUM_TYPE_BEIDOU,
    DATUM_TYPE_ITRF_08,     // ETRF 2008, GDA 2020, and ATRF 2008 all use the same ITRF 2008 reference frame,  aliases are ETRF_2008, GDA2020, and ATRF_2008
};

/// <summary>
/// Offset kinds occupy bits 16 to 18, clear of ElevationReference's low bits, so one of each can
/// share an int in ElevationType.
/// </summary>
public enum ElevationOffset
{
    ELVO_GND = 0x10000,
    ELVO_ARP = 0x20000,
    ELVO_APC = 0x40000
};

/// <summary>
/// Reference surfaces occupy bits 0 and 1; ANDing an ElevationType with either value shows whether
/// that reference is set.
/// </summary>
public enum ElevationReference
{
    ELVR_ELLIPSIOD = 0x0001,
    ELVR_ORTHO     = 0x0002
};

/// <summary>
/// Each named value is one reference bit ORed with one offset bit, and both parts can be read back
/// by ANDing with the members of the two source enums. Combinations not listed here, such as two
/// references or a reference without an offset, have no name.
/// </summary>
public enum ElevationType
{
    /// <summary>
    /// Zero holds neither a reference bit nor an offset bit, so every AND test fails for it.
    /// </summary>
    ELVT_UNKNOWN       = 0x00000,
	
    ELVT_ELLIPSIOD_APC = (int)ElevationReference.ELVR_ELLIPSIOD | (int)ElevationOffset.ELVO_APC,
    ELVT_ELLIPSIOD_ARP = (int)ElevationReference.ELVR_ELLIPSIOD | (int)ElevationOffset.ELVO_ARP,
    ELVT_ELLIPSIOD_GND = (int)ElevationReference.ELVR_ELLIPSIOD | (int)ElevationOffset.ELVO_GND,

    /// <summary>
    /// Worked value: ELVT_ORTHO_APC is 0x0002 | 0x40000 = 0x40002, and ANDing it with ELVO_APC
    /// gives 0x40000, which is nonzero.
    /// </summary>
    ELVT_ORTHO_APC = (int)ElevationReference.ELVR_ORTHO | (int)ElevationOffset.ELVO_APC,
    ELVT_ORTHO_ARP = (int)ElevationReference.ELVR_ORTHO | (int)ElevationOffset.ELVO_ARP,
    ELVT_ORTHO_GND = (int)ElevationReference.ELVR_ORTHO | (int)ElevationOffset.ELVO_GND
};

/// <summary>
/// Starts at 1, so DATA_8 is 2 and the default 0 is neither member.
/// </summary>
public enum DataBits
{
	DATA_7 = 1,
	DATA_8
};

/// <summary>
/// Compensator choices as bit flags, so a mask can list several modes. COMPENSATOR_OFF is a set bit
/// (0x0001), not zero, so an empty mask of 0 is not the same as off.
/// </summary>
public enum CompensatorOptions
{
    COMPENSATOR_OFF	    = 0x0001,
    COMPENSATOR_ONE	    = 0x0002,
    COMPENSATOR_TWO	    = 0x0004,
    COMPENSATOR_THREE	    = 0x0008,
    COMPENSATOR_ON	    = 0x0010
};
