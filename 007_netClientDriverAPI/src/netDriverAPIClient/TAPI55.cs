using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace netDriverAPIClient
{
     //////////////////////// defines for TS.Init lock_state/////////
     //////////  for API access this has to be unlocked
     /////////  for native app this could have no access at all
    public enum APIOptions
    {
       /// <summary>
       /// AO_LOCK_TERMINAL (3) includes the AO_LOCK_EXTERNAL bit (1), so a test for bit 1 matches
       /// both.
       /// </summary>
       AO_EVERYONE=0x00000000, AO_LOCK_EXTERNAL=0x00000001,  // default open for API
       AO_LOCK_TERMINAL=0x00000003  // if Win app has this open will hang trying to open again.
    }

    //////////////// MAX SIZE for gettime string messages /////////////
    public enum TS_MESSAGE_LIMIT
    {
       /// <summary>
       /// Limits on string length for messages; buffers shorter than these may truncate.
       /// </summary>
       MAX_MESS_TO_USER=384, MAX_MESS_FROM_USER=32, MAX_STAKEOUT_STRING=200, MAX_TIP_STRING=64
    }

    //////////////////// Datum to Settings ////////////////
    public enum SourceDatumType
    {
       /// <summary>
       /// Each datum is its own bit, so several can be combined as a mask.
       /// </summary>
       SOURCE_DATUM_TYPE_UNSPECIFIED=0x00000001, SOURCE_DATUM_TYPE_LOCAL_XYZ=0x00000002, SOURCE_DATUM_TYPE_WGS84=0x00000004, SOURCE_DATUM_TYPE_NAD83=0x00000008,
       SOURCE_DATUM_TYPE_ETRS89=0x00000010, SOURCE_DATUM_TYPE_GDA94=0x00000020, SOURCE_DATUM_TYPE_PZ90_02 = 0x00000040, SOURCE_DATUM_TYPE_BEIDOU = 0x00000080,
       SOURCE_DATUM_TYPE_ITRF_08 = 0x00000100
    }

    public enum SFDatumRequired
    {
       DATUM_NOTDEFAULT=0, DATUM_DEFAULT=1, DATUM_GDA94=2, DATUM_ETRS89=3
    }

    public enum AutomationMode
    {
       /// <summary>
       /// AUTO_OFF is a bit of its own rather than zero, so an empty mask is not the same as off.
       /// </summary>
       AUTO_OFF=0x00000001, AUTO_SEARCH_ONLY=0x00000002, AUTO_ATR=0x00000004, AUTO_MOTORIZED=0x00000008
    }

    public enum ContourResult
    {
       /// <summary>
       /// No explicit values, so these count 0 to 4 in declaration order; reordering changes the
       /// codes.
       /// </summary>
       ContourResult_NOTHING, ContourResult_NODATA, ContourResult_INTERVAL, ContourResult_DONE, ContourResult_ERROR
    }

    /////////////// For Quick Rec //////////////
    public enum GPSQualityTypes
    {
      /// <summary>
      /// Starts at 1 and counts on from there, so GPS_QUALITY_9_PRECISE is 9.
      /// </summary>
      GPS_QUALITY_1_AUTONOMOUS=1,  GPS_QUALITY_2_DIFFERENTIAL,           GPS_QUALITY_3_PRECISE,
      GPS_QUALITY_4_RTK_FIXED,    GPS_QUALITY_5_RTK_FLOAT,        GPS_QUALITY_6_ESTIMATED,
      GPS_QUALITY_7_MANUAL,        GPS_QUALITY_8_SIMULATION,        GPS_QUALITY_9_PRECISE
    }

    public enum THERMAL_OPTIONS
    {
       THERMAL_OPTIONS_NONE=0, THERMAL_OPTIONS_ALL_INSTRUMENTS=1, THERMAL_OPTIONS_RT_INSTRUMENTS=2
    }

    // must agree with constants in trimbleAPI su_options.h

    public enum DisplayUnits  // like javad
    {
       /// <summary>
       /// Starts at 1; zero is not a named unit.
       /// </summary>
       UNITS_ENGLISH=1, UNITS_METRIC=2, UNITS_INTL_FOOT=3, UNITS_US_FT_IN_EIGHTHS=4
    }
    public enum ClockParams
    {
       CLOCK_DATE=0x01, CLOCK_DATE_TIME=0x02, CLOCK_TIME=0x04
    }
    public enum AngleParams
    {
       /// <summary>
       /// Bit flags; a combined mask such as vertical plus horizontal is 0x03.
       /// </summary>
       ANGLE_VERTICAL=0x01, ANGLE_HORIZONTAL=0x02, ANGLE_REDUCED_ZEROS=0x04,
       ANGLE_NO_DEC=0x08, ANGLE_DMS_DECSEC=0x10
    }
    public enum CoordinateParams
    {
       COORD_REDUCED_ZEROS=0x00000001, COORD_NO_DEC=0x00000002, COORD_ZERO_COORD=0x00000004,
       COORD_INSTRUMENT_RAW=0x00000008,  COORD_ROOM4_XYZ=0x00000010, COORD_ROOM8_DWGS=0x00000020,
       COORD_ROOM8_XYZ=0x00000040, COORD_BLANK_ELEV=0x00000080, COORD_NEZ=0x00000100
    }
    /// <summary>
    /// Bit flags in their own space, separate from AngleParams although some names match.
    /// </summary>
    public enum RectANGLEParams  // inside PositionParams
    {
       RECT_ANGLE_REDUCED_ZEROS=0x00000001, RECT_ANGLE_NO_DEC=0x00000002,
       RECT_ANGLE_DMS_DECSEC=0x00000004, RECT_ANGLE_NE=0x00000008,
       RECT_ANGLE_DIST=0x00000010, RECT_ANGLE_CHAINAGE=0x00000020, RECT_ANGLE_TOO_LONG=0x00000040
    }

    public enum ReceiverType
    {
       RT_DEVICE_TYPE=1,  RT_APPLICATION_TYPE=2
    }

    /////////// API States reported in SSF //////////
    public enum API_State     // bit mask for states.
    {
       /// <summary>
       /// Bit mask; several states can hold at once and API_UNKNOWN is the empty mask.
       /// </summary>
       API_UNKNOWN=0x00000000, API_EXTERNAL=0x00000001, API_SEARCHING=0x00000002,
       API_TRACKING=0x00000004, API_RCBTNSCAN=0x00000008, API_RCBTNSEARCH=0x00000010,
       API_RCBTNTRACK=0x00000020, API_LOCKED=0x00000040, API_ATR_MODE=0x00000080,
       API_PINCUSHION=0x00000100
    }
    public enum VideoMode
    {
       /// <summary>
       /// Sequential codes, not flags: VIDEO_FLIP_FLOP is 7, not FLIP|FLOP.
       /// </summary>
       VIDEO_OFF=0, VIDEO_STD=1, VIDEO_1H1V=2, VIDEO_2H2V=3, VIDEO_3H3V=4, VIDEO_FLIP=5, VIDEO_FLOP=6,
       VIDEO_FLIP_FLOP=7, VIDEO_1H1V_FLIP=8, VIDEO_1H1V_FLOP=9, VIDEO_1H1V_FLIP_FLOP=10,
       VIDEO_2H2V_FLIP=11, VIDEO_2H2V_FLOP=12, VIDEO_2H2V_FLIP_FLOP=13, VIDEO_3H3V_FLIP=14,
       VIDEO_3H3V_FLOP=15, VIDEO_3H3V_FLIP_FLOP=16
    }

    ///////////// sent to SD=TSAPI_Set_Stakeout_Display ///////////
    public enum StakeoutOptions
    {
       STAKEOUT_STANDARD=0x00000001, STAKEOUT_BAR=0x00000002
    }

    public enum ExtendedTypes
    {
       /// <summary>
       /// Sequential codes; EXT_CL_MAX (28) is one past the last real entry and can act as a count.
       /// </summary>
       EXT_NONE=0, EXT_CC_CIRCLE=1, EXT_CC_DIAMOND=2, EXT_CC_X=3, EXT_CC_CROSS=4, EXT_CC_ARC=5, EXT_CC_ARROW=6,
       EXT_CL_CONSTRUCTIONLINE_RECT=7,  EXT_CL_CONSTRUCTIONLINE_ANGLE=8,  EXT_CV_ROAD_VECTOR=9,  EXT_CL_ROAD_ANGLE_PARALLEL=10,
       EXT_CV_INTERSECT=11, EXT_AP_ROAD_AP=12, EXT_CL_ALIGN_INTERSECT=13, EXT_CV_RAIL_VECTOR=14,
       EXT_CV_CONOPS=15,  EXT_CL_RECTANGLE=16,  EXT_CL_ANGLE=17,  EXT_CL_HDR_BEARING=18,  EXT_AP_PARALLEL=19,
       EXT_AP_INTERSECT=20, EXT_AP_RANGE_AND_BEARING=21, EXT_CL_DISTANCE_RATIO=22,
       EXT_CL_RECTANGULAR_COORDS=23, EXT_CL_POLAR_COORDS=24, EXT_CL_BASELINE=25, EXT_CL_NMEA=26,
       EXT_CV_INTERSECTION=27,
       EXT_CL_MAX=28
    }

    public enum AutoAcceptFlags
    {
        /// <summary>
        /// Implicit values 0 and 1.
        /// </summary>
        AUTO_ACCEPT_NORMAL, AUTO_ACCEPT_OFFSETS
    }

    // THIS STRUCT HAS TO EXACTLY MIRROR C++ TYPEDEF !!!
    // When you actually use this, do it like this:
    // TPnt l_pnt = new TPnt();
    // l_pnt = (TPnt)Marshal.PtrToStructure(l_intptr, typeof(TPnt));
    // where "l_intptr" is the pointer you get from SDK call to return points
    public struct TPnt
    {
       /// <summary>
       /// A fixed 32-byte name buffer; with default sequential layout the following Int16 and the
       /// doubles get alignment padding, which the native typedef has to match.
       /// </summary>
       [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
       public Byte[] pt_name;
       public Int16 pt_user_code;
       public Double pt_ptx;
       public Double pt_pty;
       public Double pt_ptz;
    }

    public struct OutStrings
    {
       /// <summary>
       /// Both strings marshal as pointers by default, so native code sees pointer fields here.
       /// </summary>
       public String m_slope_horz_text;
       public String m_slope_text;
   }

    /////////////// Used to reset default settings from a file so it works on multiple instruments //////////
    public struct DefaultSettings
    {
       public uint m_auto_accept_opts;
       public uint m_tracklights;     // for target light sensitivity
       public uint m_illumination;     // for 1200 LED light
       public uint  m_num_measurements_to_avg;
       public uint m_reflector_device_type;  // index
       public uint m_win_ce_auto_power_off;  /// in minutes
       public uint m_illumination_power_off; //in seconds
       public uint m_VW_surveying_scale;
       public uint m_display_duration; // milliseconds prism
       public uint m_display_duration_reflectorless;  // milliseconds reflectorless
       public uint m_angular_resolution;   // number of decimals 2, 1, 0
       /// <summary>
       /// Each boolean travels as a full uint, 0 or 1.
       /// </summary>
       public uint m_angular_zeros;  // true/false 0 means No REDUCED zeros
       public uint m_angular_seconds_to_dec; // true/false 1 means display as DMS.ddd
       public uint m_show_station_coords;  // true/false 1 means show station coords in message box string
       public uint m_aimpoint_gun_axis;  // true/false 1 means show operator to gun aimpoint map
       /// <summary>
       /// Carries AngleParams bits.
       /// </summary>
       public uint m_angle_params;  // combines vertical plus horiz bit masks plus all the above booleans
       /// <summary>
       /// Carries RectANGLEParams bits.
       /// </summary>
       public uint m_rect_angle_params;  // combines vertical plus horiz bit masks plus all the above booleans
       /// <summary>
       /// Carries CoordinateParams bits.
       /// </summary>
       public uint m_coordinate_params;  // combines vertical plus horiz bit masks plus all the above booleans
       public uint m_clock_params;

       //////////////////// Supporting multiple radios and autodetect /////////////////////
       public RemoteCommunication m_remote_communication;  // SATEL_2AS/3AS/CABLE_COMM
       public RadioType m_radio_type;  // Satel, DC_Internet

       /// <summary>
       /// Signed int while its neighbours are uint.
       /// </summary>
       public int am_auto_detect;  // 1 == autodetect work or unhandled UI option

       public uint m_cable_auto_detect;  // bis map for all relevant serial ports are auto detect - read only
       public uint m_cable_detect_this_time;  // used by automation only
       public int  m_bt_retries;
    }


    // This enum has to exactly agree with list of typedefs in native code header
    public enum QUICK_INIT_TYPES
    {
        /// <summary>
        /// Implicit values from 0; the order must stay the same as the native list.
        /// </summary>
        QUICK_SDK, QUICK_SOKKIA, QUICK_TRIMBLE, QUICK_APPLANIX, QUICK_TOPCON, QUICK_GEOSIGN,
        QUICK_NOVATEL, QUICK_JAVAD, QUICK_HEADSTART, QUICK_MAGNET, QUICK_SERVER, QUICK_VEXCEL
    }
}
