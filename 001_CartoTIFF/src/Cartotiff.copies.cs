/*
 * Declares the enumerations and one plain struct that describe projection kinds, units, licences,
 * menus, search and entry modes, grid types, laser and sensor devices, connection states and
 * keypad input kinds. No methods are declared. Every enumeration without explicit values numbers
 * its members from zero upward in the order written, so inserting a member in the middle changes
 * the numbers of the ones after it.
 */
using System.Windows.Forms;
using System.Security.Cryptography;
using BitMiracle.LibTiff.Classic;

// Copies of GISRecorder2 enums and rotaterec (004 GISRecorder2.cs), moved out of Cartotiff.cs;
// left out of the build: built beside them they would shadow GISRecorder2.projectiontype and rotaterec.
namespace CartoTIFF
{
    /// <summary>
    /// The underlying type is int, and unknown is 0, so a projectiontype field that is never
    /// assigned reads as unknown.
    /// </summary>
    public enum projectiontype : int 
    {
        unknown = 0,
        TRANSVERSE_MERCATOR,
        OBLIQUE_MERCATOR_SWISS_VARIANT,
        UNIVERSAL_TRANSVERSE_MERCATOR,
        LAMBERT_CONFORMAL_ONE_PARALLEL,
        LAMBERT_CONFORMAL_TWO_PARALLEL,
        STEREOGRAPHIC,
        CYLINDRICAL_EQUAL_AREA,
        LOCAL_COORDINATE_SYSTEM,
        ALBERS_EQUAL_AREA,
        TOPOCENTRIC,
        OBLIQUE_MERCATOR_MALAYSIAN_VARIANT
    }

    public enum projectionadjustment
    {
        NONE = 0,
        OSNI,
        OSI
    }

    public enum unittype
    {
        us_feet = 0,
        imperial_feet,
        metres
    }

    public enum licence_type
    {
        freeware = 0,
        professional,
        postprocessing
    }

    public enum shape_datum_types
    {
        enl_in_local = 0,
        lla_in_local,
        lla_in_wgs84
    }

    public enum menu_type
    {
        file = 0,
        edit,
        method,
        graphic,
        utils
    }

    public enum search_type
    {
        none = 0,
        delete,
        identify,
        homepoint,
        walkpoint,
        magdecpoint,
        distpoint1,
        distpoint2
    }

    public enum method_type
    {
        none = 0,
        snap,
        tap,
        gps,
        COGO,
        enter
    }

    public enum map_grid_type
    {
        wgs84 = 0,
        local_map
    }

    public enum LASER_type
    {
        None=0,
        laser_ace,
        laser_tech
    }

    public enum LASER_Data_Goes_To
    {
        Position=0,
        Keypad,
        MagDecCalc
    }

    public enum SENSOR_type
    {
        None=0,
        depth_sensor
    }

    public enum InternetConnectionState_e
    {
        /// <summary>
        /// Each value is a separate bit, so states can be OR'd together and tested with a mask, for
        /// example LAN | PROXY gives 0x6.
        /// </summary>
        INTERNET_CONNECTION_MODEM = 0x1,
        INTERNET_CONNECTION_LAN = 0x2,
        INTERNET_CONNECTION_PROXY = 0x4,
        INTERNET_RAS_INSTALLED = 0x10,
        INTERNET_CONNECTION_OFFLINE = 0x20,
        INTERNET_CONNECTION_CONFIGURED = 0x40
    }

    /// <summary>
    /// Five doubles with public fields and no methods; a default rotaterec has all five set to 0.0.
    /// </summary>
    public struct rotaterec
    {
        public double snang;
        public double csang;
        public double hypt;
        public double orx;
        public double ory;
    }

    public enum keypadtype
    {
        integer = 0,
        unsigned_integer,
        numeric,
        unsigned_numeric,
        dms
    }

}
