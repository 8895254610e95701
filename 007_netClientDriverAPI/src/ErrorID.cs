/// <summary>
/// Members take implicit values counting up from zero in declaration order, so ERR_OK is 0 and
/// every later code is its position in this list. Inserting, removing or reordering a member
/// renumbers everything after it and breaks any code, driver or stored value that uses the numbers.
/// Add new codes only just before ERR_MAX_ERRORS.
/// </summary>
public enum ErrorID
{
    /** Operation completed without error **/
    ERR_OK,
    /** Unknown error **/
	ERR_UNKNOWN_ERROR,
	/// <summary>
	/// A suffix like _d, _s or _S marks a code whose message takes formatted arguments, as the "%s"
	/// and "%d" comments on other members show. _d is one number and _S_S is two strings. The
	/// caller must supply matching arguments in that order.
	/// </summary>
	ERR_UNKNOWN_ERROR_d,
    /** Bad checksum when receiving data **/
	ERR_BAD_CHECKSUM,
    /** Operation timed out **/
	ERR_TIMEOUT,
    /** Error returned while reading driver file **/
	ERR_ERROR,
    /** Port not open **/
	ERR_PORT_NOT_OPEN,
    /** Error occured reading port **/
	ERR_READING_PORT,
    /** Error occured writing port **/
	ERR_WRITING_PORT,
    /** Port unavailable **/
	ERR_PORT_NOT_AVAIL,
    /** Unable to set new baud rate **/
	ERR_SETTING_BAUD,
	/// <summary>
	/// Members without a comment still take a slot in the numbering, so leave them in place even if
	/// they look unused.
	/// </summary>
	ERR_QUEUE,
    /** Unable to get port timeout values **/
	ERR_GET_PORT_TO,
    /** Unable to set port timeout values **/
	ERR_SET_PORT_TO,
	/// <summary>
	/// This is an ordinary code in the middle of the list and does not give the number of codes.
	/// ERR_MAX_ERRORS is the count.
	/// </summary>
	ERR_COUNT,
	ERR_ERRCLR,
    /** Error occurred clearing transmit buffer **/
	ERR_CLEARING_TX,
    /** Error occurred clearing receive buffer **/
	ERR_CLEARING_RX,
    /** Error occurred flushing port **/
	ERR_FLUSHING_PORT,
	/// <summary>
	/// Port-level failures are grouped here, but grouping does not form a numeric range the code
	/// can test against. Compare individual members instead.
	/// </summary>
	ERR_SENDING_BREAK,
    /** Unexpected null pointer **/
	ERR_NULL_POINTER,
    /** Null pointer for string **/
	ERR_NULL_POINTER_FOR_S,
    /** Could not link instrument **/
	ERR_NOLINK,
    /** Error reading from file **/
	ERR_READING_FILE,
    /** Error occurred writing to file **/
	ERR_WRITING_FILE,
    /** Unable to open "%s" **/
	ERR_UNABLE_TO_OPEN_S,
    /** Number of bytes desired when read operation was performed **/
    ERR_RECEIVED_M_OF_N_BYTES,
    /** Unable to create the "%d" object **/
	ERR_UNABLE_TO_CREATE_OBJECT_N,
    /** Function not found in "%s" **/
	ERR_PROCEDURE_NOT_FOUND_IN_S,
    /** Driver does not support option **/
	ERR_NOT_SUPPORTED,
    /** Error occurred receiving illuminator packet **/
	ERR_S,
    /** Illuminator module with wrong ACK **/
	ERR_WRONG_ACK,
    /** Illegal value attempted **/
	ERR_ILLEGAL_VALUE,
    /** ID is not valid **/
	ERR_INVALID_ID,
	ERR_DATA_NOT_AVAIL,
    /** Operation is not valid at this time **/
	ERR_INVALID_OPERATION,
    /** Serial port not available for remote names **/
	ERR_PORT_NOT_AVAIL_FOR_REMOTE,
	ERR_NO_SPACE,
    /** Unable to create "%s" **/
	ERR_UNABLE_TO_CREATE_S,
	ERR_INVALID_MSG,
    /** Invalid Format **/
	ERR_INVALID_FORMAT,
	ERR_NO_RESPONSE,
    /** Response is not an acknowledgement **/
	ERR_NOT_AN_ACK,
	ERR_INVALID_POSITION,
    /** No satellite data available **/
	ERR_NO_SAT_DATA,
    /** API not supported in this driver */
	ERR_NOT_SUPPORTED_S,
	ERR_NOT_DONE,
	ERR_NO_PROTOCOL,
    /** Instrument was not found **/
	ERR_NOT_FOUND,
    /** Instrument returned unknown ack/nak **/
	ERR_UNKNOWN_ACK,
    /** Entire message didn't match **/
	ERR_NO_MATCH,
    /** Unable to log with datacollector memory full **/
	ERR_LOG_DNE,
    /** Path variables not defined in this driver file **/
	ERR_DRIVER_NOT_FOUND_IN_S,
    /** Port support not defined in driver file **/
	ERR_PORT_TYPE_NOT_FOUND_IN_S,
    /** Connection support not defined in driver file **/
	ERR_CONNECTION_TYPE_NOT_FOUND_IN_S,
    /** %s returned by instrument **/
	ERR_S_RETURNED_BY_INSTRUMENT,
    /** End marker not defined in driver file **/
	ERR_END_NOT_FOUND,
    /** Start marker not defined in driver file **/
	ERR_START_NOT_FOUND,
    /** Subpath variable not defined in this driver file **/
	ERR_SUBDIR_NOT_FOUND_S,
	ERR_INVALID_CFG_FILE,
    /** Entry not defined in driver file **/
	ERR_ENTRY_NOT_FOUND_S,
    /** The "%s" entry is not type "%s" in driver file **/
	ERR_WRONG_TYPE_S_S,
    /** Alias is already defined **/
	ERR_ENTRY_ALREADY_EXISTS,
    /** Unable to establish a link with Navek SP unit **/
	ERR_UNABLE_TO_ESTABLISH_LINK,
	/// <summary>
	/// The members from here to ERR_FILE_SEL_CNCL have no message comment, yet their positions
	/// still fix the values of every command-failure code below.
	/// </summary>
	ERR_STOP_POS,
	ERR_RANGE,
	ERR_CHANGE_BAUD,
	ERR_PARSE_FORECAST,
	ERR_NOT_ALMANAC_DATA,
	ERR_INVALID_ALMANAC,
	ERR_UNABLE_TO_ADD_ENTRY,
    /** "%s" is either not there or an invalid configuration file **/
	ERR_LOAD_CONFIG_FILE,
	ERR_UNABLE_TO_UPDATE,
	ERR_UNABLE_TO_CREATE_ROOT,
	ERR_INVALID_ROOT_NAME,
	ERR_SAT_INFO,
	ERR_SAT_TRACK,
	ERR_UNABLE_TO_CONFIG_RADIO,
	ERR_UNABLE_TO_RTK,
	ERR_UNABLE_TO_SET_ANT_HGT,
	ERR_UNABLE_TO_SET_CUTOFF,
	ERR_UNABLE_TO_SET_PUR,
	ERR_RCV_MATCHING,
	ERR_SEND,
	ERR_RECV,
	ERR_INVALID_LOCALIZATION_POINT,
	ERR_NO_LOCALIZATION_FOUND,
	ERR_SAVE_LOCALIZATION_FAIL,
	ERR_INVALID_ALIGNMENT,
	ERR_SET_FILE_S,
	ERR_NO_FILE_NAME,
	ERR_FILE_SEL_CNCL,
    /** Cannot open with read/write access */
    ERR_CANNOT_OPEN_FILE_s,
    /** AF Command failed **/
    ERR_AF_FAIL,
    /** AHR Command failed **/
	ERR_AHR_FAIL,
    /** Data Download failed **/
	ERR_ASK_DL_FAILED,
    /** Search failed **/
	ERR_ASK_SEARCH_FAILED,
    /** BAR Command failed **/
	ERR_BAR_FAIL,
    /** BWF Command failed **/
	ERR_BWF_FAIL,
    /** BWM Command failed **/
	ERR_BWM_FAIL,
    /** CBOX Command failed **/
	ERR_CBOX_FAIL,
    /** CBOX Command failed **/
	ERR_CBOX_FAIL_SHORT,
    /** CD Command failed **/
	ERR_CD_FAIL,
    /** CECL Command failed **/
	ERR_CECL_FAIL,
    /** CEE Command failed **/
	ERR_CEE_FAIL,
    /** CELR Command failed **/
	ERR_CELR_FAIL,
    /** CER Command failed **/
	ERR_CER_FAIL,
    /** CETF Command failed **/
	ERR_CETF_FAIL,
    /** CF Command failed **/
	ERR_CF_FAIL,
    /** CFGT Command failed **/
	ERR_CFGT_FAIL,
    /** CFS Command failed **/
	ERR_CFS_FAIL,
    /** CK Command failed **/
	ERR_CK_FAIL,
    /** There was a communication error with the instrument and it could not be reconnected **/
	ERR_COMS_ERROR,
    /** CONFIG Command failed **/
	ERR_CONFIG_FAIL,
    /** CPO Command failed **/
	ERR_CPO_FAIL,
    /** DATE Command failed **/
	ERR_DATE_FAIL,
    /** DCMR Command failed **/
	ERR_DCMR_FAIL,
    /** DCR Command failed **/
	ERR_DCR_FAIL,
    /** DF Command failed **/
	ERR_DF_FAIL,
    /** DFRO Command failed **/
	ERR_DFRO_FAIL,
    /** DMR Command failed **/
	ERR_DMR_FAIL,
    /** EC Command failed **/
	ERR_EC_FAIL,
    /** EGRID Command failed **/
	ERR_EGRID_FAIL,
    /** Error - Backup is currently occupied **/
	ERR_ERROR_BKPT_IS_OCCPT,
    /** Error - Laser Point is offset Point **/
	ERR_ERROR_LASER_PT_IS_OFF_PT,
    /** ET Command failed **/
	ERR_ET_FAIL,
    /** FEF Command failed **/
	ERR_FEF_FAIL,
    /** FMT Command failed **/
	ERR_FMT_FAIL,
    /** GCD Command failed **/
	ERR_GCD_FAIL,
    /** GEOID Command failed **/
	ERR_GEOID_FAIL,
    /** GNF Command failed **/
	ERR_GNF_FAIL,
    /** GPS C-Monitor has failed to communicate, this may be due to GPS not supporting the active comport option. **/
	ERR_GPS_NOCOM,
    /** HCSE Command failed **/
	ERR_HCSE_FAIL,
    /** HCSG Command failed **/
	ERR_HCSG_FAIL,
    /** HWP Command failed **/
	ERR_HWP_FAIL,
    /** IDS Command failed **/
	ERR_IDS_FAIL,
    /** IGF Command failed **/
	ERR_IGF_FAIL,
    /** ILP Command failed **/
	ERR_ILP_FAIL,
    /** IMT Command failed **/
	ERR_IMT_FAIL,
    /** IO Command failed **/
	ERR_IO_FAIL,
    /** IP Command failed **/
	ERR_IP_FAIL,
    /** LM1KC Command failed **/
	ERR_LM1KC_FAIL,
    /** LOCK Command failed **/
	ERR_LOCK_FAIL,
    /** MF Command failed **/
	ERR_MF_FAIL,
    /** NC Command failed **/
	ERR_NC_FAIL,
    /** NDCL Command failed **/
	ERR_NDCL_FAIL,
    /** NDFG Command failed **/
	ERR_NDFG_FAIL,
    /** NDFT Command failed **/
	ERR_NDFT_FAIL,
    /** NDP Command failed **/
	ERR_NDP_FAIL,
    /** NDS Command failed **/
	ERR_NDS_FAIL,
    /** NLF Command failed **/
	ERR_NLF_FAIL,
    /** NPD Command failed **/
	ERR_NPD_FAIL,
    /** NPF Command failed **/
	ERR_NPF_FAIL,
    /** NRR Command failed **/
	ERR_NRR_FAIL,
    /** NSS Command failed **/
	ERR_NSS_FAIL,
    /** OCF Command failed **/
	ERR_OCF_FAIL,
    /** OCL Command failed **/
	ERR_OCL_FAIL,
    /** OF Command failed **/
	ERR_OF_FAIL,
    /** ONF Command failed **/
	ERR_ONF_FAIL,
    /** OP Command failed **/
	ERR_OP_FAIL,
    /** ORW Command failed **/
	ERR_ORW_FAIL,
    /** Out of Memory **/
	ERR_OUT_OF_MEMORY,
    /** PAE Command failed **/
	ERR_PAE_FAIL,
    /** PCEQ Command failed **/
	ERR_PCEQ_FAIL,
    /** PCLB Command failed **/
	ERR_PCLB_FAIL,
    /** PCNL Command failed **/
	ERR_PCNL_FAIL,
    /** PCOR Command failed **/
	ERR_PCOR_FAIL,
    /** PCRB Command failed **/
	ERR_PCRB_FAIL,
    /** PND Command failed **/
	ERR_PND_FAIL,
    /** PNF Command failed **/
	ERR_PNF_FAIL,
    /** Post Occupation Check failed **/
	ERR_POS_ERROR,
    /** PRISM CONST Command failed **/
	ERR_PRISM_CONST_READ_FAIL,
    /** HEIGHT ERROR **/
	ERR_PRISM_HGT_ERROR,
    /** PRTQ Command failed **/
	ERR_PRTQ_FAIL,
    /** PSR Command failed **/
	ERR_PSR_FAIL,
    /** The response received from the TPS1200 did not match any expected replies. **/
	ERR_QUERY_FAIL,
    /** RDS Command failed **/
	ERR_RDS_FAIL,
    /** REG Command failed **/
	ERR_REG_FAIL,
    /** RF Command failed **/
	ERR_RF_FAIL,
    /** RP Command failed **/
	ERR_RP_FAIL,
    /** RTKQ Command failed **/
	ERR_RTKQ_FAIL,
    /** SBC Command failed **/
	ERR_SBC_FAIL,
    /** SD Command failed **/
	ERR_SD_FAIL,
    /** Read failed after multiple retries **/
	ERR_SEARCH_FAILED,
    /** SEL CBOX Command failed **/
	ERR_SEL_CBOX_FAIL,
    /** SNSR Command failed **/
	ERR_SNSR_COM_FAIL,
    /** SNSR Command failed **/
	ERR_SNSR_FAIL,
    /** SF Read Command failed **/
	ERR_SF_FAIL,
    /** SFC Command failed **/
	ERR_SFC_FAIL,
    /** SN Command failed **/
	ERR_SN_FAIL,
    /** SPR Command failed **/
	ERR_SPR_FAIL,
    /** SRR Command failed **/
	ERR_SRR_FAIL,
    /** SWAP Command failed **/
	ERR_SWAP_FAIL,
    /** TILT Command failed **/
	ERR_TILT_FAIL,
    /** Tilt data not availble zero coords provided **/
	ERR_TILT_NOT_AVAIL,
    /** TPSA Command failed **/
	ERR_TPSA_FAIL,
    /** TPSCA Command failed **/
	ERR_TPSCA_FAIL,
    /** TPSCOM Command failed **/
	ERR_TPSCOM_FAIL,
    /** TPSNSP Command failed **/
	ERR_TPSNSP_FAIL,
    /** TPSNWA Command failed **/
	ERR_TPSNWA_FAIL,
    /** TPSO Command failed **/
    ERR_TPSO_FAIL,
    /** TPSR Command failed **/
	ERR_TPSR_FAIL,
    /** TPSS Command failed **/
	ERR_TPSS_FAIL,
    /** TPSSTO Command failed **/
	ERR_TPSSTO_FAIL,
    /** TPSTNF Command failed **/
	ERR_TPSTNF_FAIL,
    /** TPSU Command failed **/
	ERR_TPSU_FAIL,
    /** UCF Command failed **/
	ERR_UCF_FAIL,
    /** UWF Command failed **/
	ERR_UWF_FAIL,
    /** VID Command failed **/
	ERR_VID_FAIL,
    /** VOL Command failed **/
	ERR_VOL_FAIL,
    /** WAKE Command failed **/
	ERR_WAKE_FAIL,
    /** Language Command failed **/
	ERR_LANG_FAIL,
    /** Open com passthrough failed **/
	ERR_OPEN_COM_FAIL,
    /** Open port passthrough failed **/
	ERR_OPEN_PORT_FAIL,
    /** PNF Sanity Check Fail **/
	ERR_PNF_ERROR,
    /** Resection Sanity Check Fail **/
	ERR_RESECT_ERROR,
    /** Invalid Zone for instrument type **/
	ERR_INVALID_ZONE,
    /**@name Warnings The following errors are warnings and may be returned by API calls
    * @{ */
    /** Tolerance Warning **/
    WRN_TOL_WARNING,
    /** LOCK acquisition in progress **/
	WRN_LOCK_WARN,
    /** Prism found, highest signal level. **/
	WRN_PRISM_WARN,
    /** Weak target signal. **/
	WRN_RCS_WARN,
    /** Residual Warning **/
	WRN_RESIDUAL_WARNING,
    /** Weak Edm Signal **/
	WRN_EDM_WARN,
    /** EGL Timeout while powered into the 1200 **/
	WRN_EGL_WARN,
    /** Disk Space low **/
	WRN_DISK_LOW,
    /** Bad read on file */
    ERR_BAD_READ,
    /** Bad resection */
    ERR_BAD_RESECTION,
	/// <summary>
	/// Warnings end just above, and plain errors resume here. Values above the first WRN_ member
	/// therefore include errors, so a value range cannot tell warnings apart. Test the WRN_ prefix
	/// or the specific members.
	/// </summary>
	ERR_BAD_SHOT,
    ERR_TPS_NOT_TRACKING,
    ERR_TS_LOST_PRISM,
    ERR_TS_NO_POSITION,
    ERR_TS_NOT_LEVEL,
    ERR_DRIVER_NOT_LOADED,
    ERR_NO_DRIVER_SHUTTING_DOWN,
	ERR_CANCELLED_BY_USER,
	ERR_BUFFER_TOO_SMALL,
    ERR_INVALID_CAN_BIT_RATE,
    ERR_CAN_OPEN,
    ERR_CAN_NOT_INITIALIZED,
    ERR_CAN_INVALID_ID,
    ERR_INVALID_SP,
    ERR_BAD_RADIO_PORT,
    ERR_BAD_SCRIPT,
    ERR_CAN_DEVICE_NOT_READY,
    ERR_MAP_CAN_DEVICES,
	/// <summary>
	/// Suffix case is not uniform: _S, _s and _d all appear. Keep the existing spelling, because
	/// renaming a member breaks callers even though its value stays the same.
	/// </summary>
	ERR_MUST_ENTER_S,
	ERR_BAD_MB_PORT_s,
	ERR_HEADING_NOT_SUPPORTED,
	ERR_USB_NOT_CONNECTED,
	ERR_REATTACH_USB,
	ERR_MOUNT_NOT_SUPPORTED_d,
	ERR_OS,
	ERR_SET_MEASUREMENT_MODE,
	ERR_SET_ENCODING,
    ERR_SET_RANGE,
    ERR_EXTCONTROL,
    ERR_GROUP_CLEAR,
    ERR_SLEEP,
    ERR_POSAVE_OFF,
    ERR_SET_DYNAMICS,
    ERR_INIT_WINSOCK,
    /// <summary>
    /// Socket codes ending in _d carry a numeric detail, for example the value returned by the
    /// failing socket call, formatted into the message.
    /// </summary>
    ERR_SOCKET_SEND_ERR_d,
    ERR_SOCKET_RECV_ERR_d,
    ERR_SOCKET_INVALID,
    ERR_UNKNOWN_HOST,
    ERR_UNABLE_TO_CONNECT_d,
    ERR_UNABLE_TO_BIND_d,
    ERR_UNABLE_TO_LISTEN_d,
    ERR_SOCKET_CLOSE_d,
    ERR_SOCKET_ACCEPT_d,
    ERR_NO_DRIVERS,
    ERR_UPDATE_RATE_d_d,
    ERR_ACK_s,
    ERR_START_POS,
    ERR_START_DOP,
    ERR_STOP_DOP,
    ERR_ZONE_CONFLICT,
    ERR_NAD83_TO_NAD27,
    ERR_POSITION_NOT_CLOSE,
    ERR_STARFIRE_LICENSE,
    ERR_SOCKET_CLOSED,
    ERR_UNABLE_TO_SET_NAV_CTRL,
    ERR_CONNECTION_NOT_AVAIL,
    ERR_UNABLE_TO_OPEN_SOCKET,
    ERR_UNABLE_TO_OPEN_SG_PORT,
    ERR_SG_CONNECTION_NOT_AVAIL,
    ERR_START_COMPENSATOR,
    ERR_BAD_COMMAND,
    ERR_CHANNEL_BUSY,
    ERR_BATTERY_LOW,
    ERR_NO_CARRIER,
    ERR_BUSY,
    ERR_INVALID_CHANNEL,
    ERR_DEVICE_NOT_READY,
    ERR_NAK,
    ERR_INTERNAL_RADIO,
    ERR_RADIO_CHANNEL,
    ERR_FORMATTING_CARD,
    ERR_DELETING_FILE,
    ERR_WRONG_PORT,
    ERR_CARD,
    ERR_STATION_NAME,
    ERR_UWF,
    ERR_MISSING_FEATURE,
    ERR_MISSING_EVENT,
    ERR_MISSING_TIME,
    ERR_RCVR_NOT_READY,
    ERR_POS_QUAL,
    ERR_RTK_CORRECTIONS,
    /// <summary>
    /// Two numeric details can follow from codes like ERR_UPDATE_RATE_d_d. The number of d's gives
    /// how many values the caller must pass.
    /// </summary>
    ERR_RTK_OLD_d,
    ERR_RTK_SATS_d,
    ERR_RTK_OPTION,
    ERR_NOT_BASE,
    ERR_BASE_POS,
    ERR_INVALID_TRANSFRM,
    ERR_NOT_RTK,
    ERR_NO_RESPONSE_d,
    ERR_SATS_d,
    ERR_ANT_OFFSETS_d,
    ERR_STOP_RTK,
    ERR_START_SAT_INFO,
    ERR_STOP_SAT_INFO,
    ERR_START_RTK_STAT,
    ERR_STOP_RTK_STAT,
    ERR_START_RTK_LATENCY,
    ERR_STOP_RTK_LATENCY,
    ERR_COPY_DIR,
    ERR_INVALID_ANT_FILE,
    ERR_MANUFACTURER,
    ERR_MODEL,
    ERR_BASE_TRY_AGAIN,
	ERR_ROVER_MODE_OFF,
	ERR_BASE_MODE_OFF,
    ERR_SET_POS_MODE,
    ERR_SET_BASE_POS,
    ERR_GET_POS_OPTION,
    ERR_GET_TERM_PORT,
    ERR_SET_BYTES,
    ERR_SET_PARITY,
    ERR_SET_STOP_BITS,
    ERR_SET_FLOW_CONTROL,
    ERR_GET_FIRMWARE,
    /** Failed to get port mode option **/
    ERR_GET_OPTION_s,
    /** cfgAdd, cfgApply asynch serial port settings failed **/
    ERR_CFG_PORT_s,
    /** Start daisy chain command failed **/
    ERR_START_DAISY_CHAIN,
	ERR_ROVER_MODE_ON,
    ERR_CFG_MB,
    ERR_SET_ANT_EXT,
    ERR_SET_EMASK,
    /** message mask could not be set **/
    ERR_SET_ECHO_SEQ,
    ERR_SET_ECHO_ON,
    ERR_SET_ECHO_OFF,
    ERR_GET_SN,
    /** could not get value **/
    ERR_GET_VALUE,
    ERR_NOT_MB,
    ERR_MB_COMMS,
	ERR_NOT_ROVER,
	ERR_ROVER_COMMS,
    ERR_CFG_s,
    ERR_SAVE_SETTINGS,
    ERR_GET_OPTIONS,
	ERR_NOT_GG24,
    /* the module was not reset properly **/
    ERR_RESET,
    ERR_BASE_NOT_SUPPORTED,
    ERR_ROVER_NOT_SUPPORTED,
    /** list is empty **/
    ERR_LIST_EMPTY,
    ERR_NO_HOLE,
    ERR_NO_HOLE_NAME,
    ERR_NO_BROADCASTER_DATA,
    ERR_UNABLE_START_BASE,
    ERR_DLL_LOAD_FAILED,
    ERR_DLL_FUNCTION_FAILED,
    ERR_DLL_UNLOAD_FAILED,
    /** Error returned by beacon controller */
    ERR_INSTRUMENT_FAILURE,
    ERR_INSTRUMENT_SETUP,
    ERR_RADIO_POWER,
    ERR_RADIO_DEFAULTS,
    ERR_CANCEL,
    ERR_RADIO_RESET,
    /** Returned from code that handles a request for unknown base id (0) */
    ERR_BASE_UNKNOWN,
    /** Beacon Controller is disconnected*/
    ERR_DISCONNECTED,
    ERR_TEMP_TOO_LOW,
    ERR_TEMP_TOO_HIGH,
    ERR_ZERO_NOT_REACHED,
    /** Returned when an instruments set up voltage is out of acceptable range */
    ERR_VOLTAGE_OUT_OF_RANGE,
    /** Returned by instrument when operating butn above maximum */
    ERR_VOLTAGE_TOO_HIGH,
    ERR_OUT_OF_LEVEL,
    /** Data can not be acquired from sensor */
    ERR_UNABLE_TO_MEASURE,
    /** Radio cannot make connection to a site */
    ERR_CONNECTION_NOT_FOUND,
    ERR_ISP_NAME_INVALID,
    /** Returned when attempting to connect while already connected */
    ERR_ALREADY_CONNECTED,
    ERR_SIM_CARD_INVALID,
    ERR_UNABLE_TO_LOAD_XRC_S,
    ERR_RADIO_NOT_FOUND,
    ERR_ROTATE_FAILED,
    /** Returned when tecmachine stop command fails */
    ERR_STOP_FAILED,
    ERR_STANDBY_FAILED,
    ERR_LOCK_PRISM_FAILED,
    ERR_SEND_SETTINGS,
    ERR_INIT_INST,
    ERR_SRCH_SETTINGS,
    ERR_START_ANGLES,
    ERR_SET_ANGLE,
    ERR_SET_TARGET,
    ERR_SET_GUIDELIGHTS,
    ERR_SET_INST_PARAMS,
    ERR_SET_MEAS_MODE,
    ERR_START_TRACKING,
    ERR_STOP_TRACKING,
    ERR_UNABLE_TO_LOAD_SOURCE_TABLE,
    ERR_GEOCOM_ERROR_d,
    ERR_LEICA_RPC_ERROR_d,
    ERR_ATR_NOT_AVAIL,
    ERR_NOT_AVAIL,
    ERR_ATR_NOT_ENABLED,
    ERR_MOTOR_ERROR,
    ERR_TARGETING,
    /** Bad environmental conditions */
    ERR_BAD_ENVIRONMENT,
    ERR_NO_SEARCH_AREA,
    ERR_MOTOR_NOT_STARTED,
    ERR_FATAL,
    ERR_MULTIPLE_TARGETS,
    /** Deviation from expected values */
    ERR_DEVIATION,
    /** Mach mode setting failed */
    ERR_MACH_MODE_FAILED,
    ERR_UPLOAD_TRANSFORMATION,
    ERR_UPLOAD_APPLICATION,
    ERR_UPLOAD_LICENSE,
    ERR_FORMAT_SYSTEM_RAM,
    ERR_FORMAT_APP_MEMORY,
    ERR_UPLOADING_FILE,
    ERR_BATTERY_NOT_AVAILABLE,
    ERR_NO_ANSWER,
    ERR_MAINT_DATE_EXPIRED,
    ERR_CHECK_INST_SETTINGS,
    ERR_TERMINATOR_SHOULD_BE_s,
    ERR_GSI_WARNING_OR_ERROR_s,
    ERR_INIT_ERROR,
    ERR_TEMP_OUT_OF_RANGE,
    ERR_PARITY_ERROR,
    ERR_RS232_OVERFLOW,
    ERR_EDM_ERROR,
    ERR_V_OR_H_CALIB_ERROR,
    ERR_ANGLE_ERROR,
    ERR_COMPENSATOR_ERROR,
    ERR_WEAK_EDM_INTENSITY,
    ERR_EDM_SYSTEM_ERROR,
    ERR_CORRECTION_PROBLEM,
    ERR_GENERAL_HW_ERROR,
    ERR_DATA_ERROR,
    ERR_UNKOWN_UNITS,
    ERR_OPC_PROXY_CONNECTION,
    ERR_LIGHTBAR_CONNECTION,
    ERR_REVERSE_CONNECTION,
    ERR_FAILED_TO_PROCESS_CMD,
    ERR_UNEXPECTED_REQUEST,
    ERR_COMMAND_NOT_ALLOWED,
    ERR_COMMAND_ABORTED,
    ERR_INVALID_JOYSTICK_SPEED,
    ERR_INVALID_WINDOW_REQUEST,
    ERR_INVALID_RESPONSE,
    ERR_CHECKSUM_VERIFY_FAILED,
    ERR_GUIDELIGHT_INTENSITY,
    ERR_SET_ATR,
    ERR_SET_LASER_POINTER,
    ERR_SET_LASER_PLUMMET,
    ERR_LASER_PLUMMET_INTENSITY,
    ERR_UNABLE_TO_SET_CMD_INPUT,
    ERR_NO_AUTHENTICATION,
    /// <summary>
    /// This code takes two string arguments in order, the required base id first and then what it
    /// applies to.
    /// </summary>
    ERR_BASE_ID_MUST_BE_s_FOR_s,
    /** Not supported by this firmware */
    ERR_NEWER_FIRMWARE_REQUIRED,
    ERR_CONNECT_BT_SDP,
    ERR_BT_GET_SCN,
    ERR_BT_MAKE_SSP,
    ERR_BT_MAKE_ATTR,
    ERR_BT_SSA_ld,
    ERR_BT_INIT_FAIL,
    ERR_INIT_MODEM_FAIL,
    ERR_CONFIG_NTRIP_FAIL,
    ERR_SET_MOUNT_POINT_FAIL,
    ERR_MODEM_NOT_ONLINE,
    ERR_MODEM_SETTINGS_FAIL,
    ERR_SKIP_POINT,
    ERR_UNEXPECTED_END_OF_FILE,
    ERR_PARSING_ANTENNA_S_S,
    ERR_S_NOT_FOUND,
    ERR_RADIO_BAUD_CONFLICT,
    ERR_AUTO_CALIBRATION_START,
    ERR_AUTO_CALIBRATION,
    ERR_CHECK_IP,
    ERR_CHECK_INTERNET,
    ERR_DAILY_GRIDS_NO_GRID,
    ERR_WWAN_CONNECT_d,
    /** Error returned by terramodel when there is an invalid use of an object and specific wkt sub type. */
    ERR_INVALID_WKT,
    /** Reflectorless measurements were acquired but the target was not the Leica RL prism. */
    ERR_LEICA_NO_TARGET_FOUND,
    ERR_UNABLE_TO_CREATE_DRIVER,
    ERR_SET_TIME_d,
    ERR_NOT_LOGGING_DATA,
    ERR_USERNAME,
    ERR_EMAIL_ADDRESS,
    ERR_INVALID_VECTOR,
    ERR_ENABLE_WIFI,
    /// <summary>
    /// This is the count sentinel, one greater than the last real code. It is not an error itself
    /// and must stay last. It suits array sizes or bounds checks, for example a message table
    /// needing ERR_MAX_ERRORS entries.
    /// </summary>
    ERR_MAX_ERRORS,
    /// <summary>
    /// Another name for ERR_OK (0), which DRVAPI.RadiosModemsNetworks.cs and some forms use; it takes no number of
    /// its own.
    /// </summary>
    SUCCESS = ERR_OK
}
