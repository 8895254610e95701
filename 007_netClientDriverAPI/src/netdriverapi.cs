/// <summary>
/// Enumerations used by the packed records, plus a few others. Most of them use single-bit values
/// (1, 2, 4, …), while TrackStat numbers its states one after another from 0.
/// </summary>
public enum TargetType
{
    PRISM = 0x01,
    TARGET_SHEET = 0x02,
    REFLECTORLESS = 0x04,
    LR_REFLECTORLESS = 0x08,
};

public enum TempUnitOptions
{
    TEMP_AUTO = 0x01,
    TEMP_C = 0x02,
    TEMP_F = 0x04,
};

public enum TrackLights
{
    TRACKLIGHTS_OFF = 0x01,
    TRACKLIGHTS_ON = 0x02,
    TRACKLIGHTS_AUTO = 0x04,
    TRACKLIGHTS_LOW = 0x08,
    TRACKLIGHTS_MEDIUM = 0x10,
    TRACKLIGHTS_HIGH = 0x20,
};

public enum TrackSpeeds
{
    TS_SURVEY = 0x01,
    TS_MACHINE = 0x02,
    TS_LOW = 0x04,
    TS_MIDDLE = 0x08,
    TS_HIGH = 0x10,
};

/// <summary>
/// Sequential codes rather than bits, so a value names exactly one state and cannot be combined;
/// 0x09 is the highest defined.
/// </summary>
public enum TrackStat
{
    TRKSTAT_STANDBY = 0x00,
    TRKSTAT_TRACKING = 0x01,
    TRKSTAT_SEARCHING = 0x02,
    TRKSTAT_WAITING = 0x03,
    TRKSTAT_ROTATING = 0x04,
    TRKSTAT_LOCKED = 0x05,
    TRKSTAT_NODIODE = 0x06,
    TRKSTAT_LOCKONREAD = 0x07,
    TRKSTAT_WAITINGFORREADING = 0x08,
    TRKSTAT_OUTOFLEVEL = 0x09
};

/// <summary>
/// Has no StructLayout attribute, so it uses default sequential layout with normal alignment
/// padding rather than Pack = 1.
/// </summary>
public struct TypedElevation
{
    public double m_elv;
    public ElevationType m_type;
};

public enum USBMode
{
    USBMODE_DEVICE = 0x00,
    USBMODE_HOST = 0x01,
};

public enum VeriposRegions
{
    VERIPOS_AOR_E = 0x01,
    VERIPOS_AOR_W = 0x02,
    VERIPOS_IOR = 0x04,
    VERIPOS_POR = 0x08,
    VERIPOS_25_EAST = 0x10,
    VERIPOS_109_EAST = 0x20,
    VERIPOS_98_WEST = 0x40
};

/// <summary>
/// Bit values without [Flags], so a combined value such as 0x03 prints as the number 3, not as
/// member names.
/// </summary>
public enum VerticalObservationType
{
    ANGLE_ZENITH = 0x01,
    ANGLE_HORIZ = 0x02,
    ANGLE_HORIZ_PLUS_90 = 0x04,
}
