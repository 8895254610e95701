/*
 * Holds the whole total-station configuration as one flat record laid out for marshaling to
 * unmanaged memory: serial link settings, measurement and search behaviour, remote-control link,
 * foresight and backsight targets, atmospheric corrections and units. Field order and types fix
 * every byte offset, so the struct has to match its native counterpart field for field. It embeds
 * two TSTarget records by value, and each brings its own fixed-size name buffer.
 */
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using netDriverAPIClient;

/// <summary>
/// Pack = 1 removes all alignment padding, so each field starts right after the previous one and a
/// double after a one-byte bool lands at an odd offset. Inserting, removing, retyping or reordering
/// any field shifts the offset of every field after it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct TSSettings
{
    public BaudRate m_baud;
    public StopBits m_stop_bit;
    public Parities m_parity;
    public EdmModes m_edm_mode;
    /// <summary>
    /// Marshaled as a single byte instead of the default four-byte BOOL. Every bool in this struct
    /// carries the same attribute; a bool without it would add three bytes and move every later
    /// field.
    /// </summary>
    [MarshalAs(UnmanagedType.I1)] public bool m_allow_weak_signal;
    public double m_rl_min_distance;
    public double m_rl_max_distance;
    public DistanceReadings m_num_dist_readings_entry;
    public MiscSetting2 m_meas_min_dist;
    public MiscSetting2 m_ang_min_dist;
    public VerticalObservationType m_vert_obs_mode;
    [MarshalAs(UnmanagedType.I1)] public bool m_quick_shot_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_require_level_status;
    [MarshalAs(UnmanagedType.I1)] public bool m_display_stakeout_angle_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_zero_hz_to_target_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_diode_backsight;
    public double m_wait_time;
    public double m_standard_deviation;
    [MarshalAs(UnmanagedType.I1)] public bool m_auto_trigger;
    public JoystickSpeeds m_joystick_speed;
    public TrackSpeeds m_track_speed;
    public LowMedHigh m_track_sensitivity;
    public TrackLights m_tracklights;
    public LowMedHigh m_egl_intensity;
    public LowMedHigh m_reticle_illum;
    [MarshalAs(UnmanagedType.I1)] public bool m_turn_to_point_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_turn_to_vert_point_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_motorized;
    public SearchPatterns m_search_pattern;
    public SearchRangeList m_search_range;
    public SearchMethod m_fs_search_method;
    public SearchMethod m_bs_search_method;
    public MotorAutomation m_automation_mode;
    [MarshalAs(UnmanagedType.I1)] public bool m_directional_search;
    [MarshalAs(UnmanagedType.I1)] public bool m_power_search_mode_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_gps_search_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_search_for_lost_prism_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_search_on_read;
    [MarshalAs(UnmanagedType.I1)] public bool m_lock_on_read_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_work_area_ckbx;
    public double m_search_horizontal_range;
    public double m_search_vertical_range;
    public double m_search_min_range;
    public double m_search_max_range;
    public double m_search_cen_h;
    public double m_search_cen_v;
    public RemoteCommunication m_remote_communication;
    public RCType m_rc_type;
    public RemoteCommunication m_remote_communication_old;
    public RCType m_rc_type_old;
    public RC2Connect m_rc2_connection;
    [MarshalAs(UnmanagedType.I1)] public bool m_rc_auto_power;
    [MarshalAs(UnmanagedType.I1)] public bool m_connect_to_rc;
    [MarshalAs(UnmanagedType.I1)] public bool m_run_remotely_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_use_rc_unit_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_use_CRLF_ckbx;
    public double m_frequency;
    /// <summary>
    /// TSTarget is embedded by value, so each of these two fields adds its whole record to this
    /// struct's size, including the 64-byte name buffer. Each one's m_name must hold exactly 64
    /// elements when the struct is marshaled out, or marshaling throws.
    /// </summary>
    public TSTarget m_fs_target;
    public TSTarget m_bs_target;
    public ATRFieldOfView m_atr_field_of_view;
    public ATROptions m_atr_option;
    public CompensatorOptions m_compensator;
    public Calibrations m_has_calibration;
    public LowMedHigh m_laser_pointer;
    public LowMedHigh m_laser_plummet;
    [MarshalAs(UnmanagedType.I1)] public bool m_init_compensator;
    [MarshalAs(UnmanagedType.I1)] public bool m_fine_aim_ckbx;
    [MarshalAs(UnmanagedType.I1)] public bool m_use_atr_ckbx;
    public AutoPowerOptions m_auto_power_off;
    public AutoPowerOptions m_illum_power_off;
    public AtmosphericUnitOptions m_pressure_units;
    public TempUnitOptions m_temperature_units;
    public AtmosCorrect m_atmosphere_correct;
    public double m_pressure;
    public double m_temperature;
    public double m_humidity;
    public TSRadio m_ts_radios;
    [MarshalAs(UnmanagedType.I1)] public bool m_internal_radio;
    public DistUnits m_dist_units;
    public AngleUnits m_angle_units;
    public CurvRefrac m_curv_refrac;
    [MarshalAs(UnmanagedType.I1)] public bool m_decimal_seconds_in_rw5;
};
