/// <summary>
/// Defines four GPS environment constants, each a distinct single bit from 0x01 to 0x08.
/// </summary>
public enum GPSEnvironment
{
    GPSENV_OPEN = 0x01,
    GPSENV_FOREST = 0x02,
    GPSENV_HARD = 0x04,
    GPSENV_NORMAL = 0x08
}
