// GPSData's own Dynamics and DatumType. NetAPIClass.cs declares both names too (the ones the
// DriverAPI library uses); only one of each can be built, so these stay out of the build.
using System;

/// <summary>
/// <p>Dynamics options.</p>
/// </summary>
[Flags]
public enum Dynamics
{
    /// <summary>
    /// Marked with [Flags], so ToString shows combined values as a list of names.
    /// GPSSettings.m_dynamics still holds one selected level.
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
/// <p>Listing of datum types.</p>
/// </summary>
public enum DatumType
{
    /// <summary>
    /// <p>UTM or cartesian grids - only the UTM is supported.</p>
    /// </summary>
    DATUM_UTM = 0,
    /// <summary>
    /// <p>World Geodetic Datum 84.</p>
    /// </summary>
    DATUM_WGS84 = 1,
    /// <summary>
    /// <p>East Hemisphere Datum 1984 (for DecaMate300 only).</p>
    /// </summary>
    DATUM_EHEMIS = 2,
    /// <summary>
    /// <p>Work Geodetic Datum 1984 (for DecaMate300 only).</p>
    /// </summary>
    DATUM_WGDH1984 = 3,
    /// <summary>
    /// <p>Global Data Acquisition System 89 (for DecaMate300 only).</p>
    /// </summary>
    DATUM_GDAS89 = 4,
    /// <summary>
    /// <p>Kuub Coordinates (example of local datum - for DecaMate300 only).</p>
    /// </summary>
    DATUM_KUUB_GRID = 4,
    /// <summary>
    /// <p>Geographical Lon-Lon.</p>
    /// </summary>
    DATUM_LONLON = 5,
    /// <summary>
    /// <p>Geographical Lat-Lon.</p>
    /// </summary>
    DATUM_LATLON = 6,
    /// <summary>
    /// <p>Used for arrays.</p>
    /// </summary>
    DATUM_UNKNOWN = 7,
    /// <summary>
    /// <p>New Zealand Map Grid.</p>
    /// </summary>
    DATUM_NZMG = 8,
    /// <summary>
    /// <p>All of North America Constant Datum 1983 (for DecaMate300 only).</p>
    /// </summary>
    DATUM_NAD83 = 9,
    /// <summary>
    /// <p>MGA datum used in Australia.</p>
    /// </summary>
    DATUM_MGA94 = 10,
    /// <summary>
    /// <p>Gaus-Kruger coordinate system.</p>
    /// </summary>
    DATUM_GK = 11,
    /// <summary>
    /// <p>Gaus-Kruger coordinate system but with German parameters.</p>
    /// </summary>
    DATUM_GK_GERMANY = 12,
    /// <summary>
    /// <p>Irish Grid (Ireland only).</p>
    /// </summary>
    DATUM_IRISH_GRID = 13,
    /// <summary>
    /// <p>Switzerland map grid (Switzerland only).</p>
    /// </summary>
    DATUM_SWISS_GRID = 14,
    /// <summary>
    /// <p>European Terrestrial Reference System 89 (for DecaMate300 only).</p>
    /// </summary>
    DATUM_ETRS89 = 15,
    /// <summary>
    /// <p>International Terrestrial Reference Frame 93.</p>
    /// </summary>
    DATUM_ITRF93 = 16,
    /// <summary>
    /// <p>Conus - not used by Magellan receivers and is preserved for back
    /// compatibility.</p>
    /// </summary>
        DATUM_RTCM = 17,
    /// <summary>
    /// <p>Used for error conditions.</p>
    /// </summary>
    DATUM_END = 18
}
