using System.Runtime.InteropServices;

namespace netDriverAPIClient
{
    ///////////////////// Enums ////////////////////
    public enum SearchMethod
    {
       /// <summary>
       /// Bit flags so forward and backsight methods can be stored as masks.
       /// </summary>
       SEARCH_STANDARD=0x00000001, SEARCH_SUPER=0x00000002, SEARCH_NONE=0x00000004,
       SEARCH_SUPER_LEFT=0x00000008, SEARCH_SUPER_RIGHT=0x00000010, SEARCH_SUPER_ADV=0x00000020,
       SEARCH_RC=0x00000040, SEARCH_POWER=0x00000080, SEARCH_ATR=0x00000100
    }

    public enum TSRadio
    {
       /// <summary>
       /// Bit flags, with TSRADIO_NONE as bit 1 instead of zero.
       /// </summary>
       TSRADIO_NONE=0x00000001, TSRADIO_PC_PDL=0x00000002, TSRADIO_PC_RFM=0x00000004, TSRADIO_RXM500=0x00000008,
       TSRADIO_SATEL_2ASX=0x00000010, TSRADIO_SATEL_2ASXE=0x00000020, TSRADIO_IFR_300L=0x00000040,
       TSRADIO_INTERNAL_RADIO=0x00000080, TSRADIO_GFU23=0x00000100, TSRADIO_TCPS27=0x00000200,
       TSRADIO_RH1200=0x00000400, TSRADIO_CACHE=0x00000800
    }

    /// <summary>
    /// Booleans are marshalled as one byte (U1) among 4-byte uints, so the layout depends on
    /// sequential padding; any reorder breaks the native mirror.
    /// </summary>
    public struct TSOptions  // must exactly mirror native typedef one used for passing to and from native
    {
       public uint m_edm_modes;  // bit-masks from i_mem.m_opts + RL

       public uint m_target_type;  // MTT_PRISM=0, MTT_REFLECTORLESS     // Prism or reflectorless
       /// <summary>
       /// U1 means one byte; the default bool marshalling would make it four bytes and shift every
       /// later field.
       /// </summary>
       [MarshalAs(UnmanagedType.U1)]
       public bool m_allow_weak_signal;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_rl_min_max_distance_entry;
       public uint m_num_dist_readings_entry;
       public uint m_meas_min_dist;
       public uint m_ang_min_dist;

       [MarshalAs(UnmanagedType.U1)]
       public bool m_quick_shot_ckbx;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_level_status_not_included;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_display_stakeout_angle_ckbx;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_zero_hz_to_target_ckbx;

       [MarshalAs(UnmanagedType.U1)]
       public bool m_diode_backsight;  /// fine aim illumination
       [MarshalAs(UnmanagedType.U1)]
       public bool m_wait_time_entry;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_standard_deviation_entry;

       ////// ATR and motorized ////////////////
       [MarshalAs(UnmanagedType.U1)]
       public bool m_auto_trigger;  /// for lockit when survey opens automatically turn to the crosshair

       public uint m_joystick_speed;   /// 2 position slider
       public uint m_track_speed;  /// 2 position slider
       public uint m_track_sensitivity; /// 2 position slider
       public uint m_tracklights;  /// slider 0-9
       public uint m_illumination;  /// for P50 1200 target illumination
       public uint m_vert_obs_mode;  /// 0-90; 0-180 etc.
       public uint m_egl_intensity;   /// slider 1 - 3

       public uint m_reticle_illum;


       [MarshalAs(UnmanagedType.U1)]
       public bool m_turn_to_point_ckbx;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_turn_to_vert_point_ckbx;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_motorized;  //// under ATR
       public uint m_search_pattern;   /// scan spiral etc
       public uint m_search_range_list;  ///  NARROW;MIDDLE;WIDE;SIGHT;
       public uint m_fs_search_method;   // advanced?
       public uint m_bs_search_method;   // advanced?
       [MarshalAs(UnmanagedType.U1)]
       public bool m_directional_search;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_adv_search;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_power_search_mode_ckbx;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_gps_search_ckbx;  //// not really used or set correctly.

       ////////////// search on just reacquire yet ////
       [MarshalAs(UnmanagedType.U1)]
       public bool m_search_for_lost_prism_ckbx;    // not stand alone auto search opt - hidden with upper limit
       [MarshalAs(UnmanagedType.U1)]
       public bool m_search_on_read;    // for LW / LR under automation only
       [MarshalAs(UnmanagedType.U1)]
       public bool m_lock_on_read_ckbx;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_lock_on_the_fly;   // 1200 footprint target tracking

       [MarshalAs(UnmanagedType.U1)]
       public bool m_work_area_ckbx;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_work_area_button;

       [MarshalAs(UnmanagedType.U1)]
       public bool m_search_range_horiz_entry;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_search_range_vert_entry;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_search_range_min_entry;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_search_range_max_entry;

       ///////////////// RC and Automation settings //////////////////
       public uint m_automation_mode;  // AUTO_OFF;  ATR; SEARCH; Robotic
       /// <summary>
       /// Holds RemoteCommunication bits.
       /// </summary>
       public uint m_remote_communication;  // radio instrument / radio remote
       /// <summary>
       /// Holds RCType bits.
       /// </summary>
       public uint m_rc_type;  // RC2;RC3/RC4
       public uint m_remote_communication_old;  // radio instrument / radio remote
       public uint m_rc_type_old;
       /// <summary>
       /// Holds RC2Connect bits.
       /// </summary>
       public uint m_rc2_connection;  // rc2 connected - none, y-cable; bt
       [MarshalAs(UnmanagedType.U1)]
       public bool m_rc_auto_power;  // no controls
       [MarshalAs(UnmanagedType.U1)]
       public bool m_connect_to_rc;  // auot - checks for signal from remote over radio - not sure why we'd need this.
       [MarshalAs(UnmanagedType.U1)]
       public bool m_run_remotely_ckbx;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_use_rc_unit_ckbx;   // to set Remote Communication in API
       [MarshalAs(UnmanagedType.U1)]
       public bool m_comm_warning_msg;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_use_CRLF_ckbx;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_station_addr_entry;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_remote_addr_entry;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_frequency_entry;

       //////////// Instrument settings /////////////////
       public uint m_prism_index;
       public uint m_bs_prism_index;    // backsight prism selection
       public uint m_atr_field_of_view;    // not to be confused with search range

       public uint m_atr_options;  //"DiodeFineAim", "FullAtrSearch""Use ATR", "FINE_AIM_STATUS"
       public uint m_compensator;
       public uint m_has_calibration;
       public uint m_laser_pointer;
       public uint m_laser_plummet;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_init_compensator;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_fine_aim_ckbx;  // implied from atr options
       [MarshalAs(UnmanagedType.U1)]
       public bool m_use_atr_ckbx;
       public uint m_auto_power_off;  // in minutes
       public uint m_illum_power_off; // in seconds
       public uint m_pressure_units; // deprecated - only used by radios
       public uint m_temperature_units; // deprecated - only used by radios
       public uint m_atmosphere_correct;   /// non-temp and pres corrections
       [MarshalAs(UnmanagedType.U1)]
       public bool m_temperature_entry;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_pressure_entry;

       [MarshalAs(UnmanagedType.U1)]
       public bool m_humidity_entry;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_has_temp_sensor;
       [MarshalAs(UnmanagedType.U1)]
       public bool m_has_pressure_sensor;

       /// <summary>
       /// Holds TSRadio bits.
       /// </summary>
       public uint m_ts_radios;  // radio type
       [MarshalAs(UnmanagedType.U1)]
       public bool m_internal_radio;  // dependent on radio type
       [MarshalAs(UnmanagedType.U1)]
       public bool m_decimal_seconds_in_rw5;
    }

}
