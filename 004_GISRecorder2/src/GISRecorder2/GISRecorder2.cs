/*
 * Declares the shared int-based enumerations the program uses to label projections, GPS record
 * kinds, port errors, pick and search modes, units, control and shape types, menus and measuring
 * methods, plus one value struct of rotation parameters. Several enums start at 0 with a named
 * member, so an unset field of that type reads as that member. Others put unknown at a non-zero
 * value.
 */
using System;

namespace GISRecorder2
{
    /// <summary>
    /// Orientation of Polar Co-Ordinate
    /// </summary>
    public enum polartype : int
    {
        /// <summary>
        /// POLAR_ALL equals POLAR_DISTANCE | POLAR_ANGLES (1 | 2 = 3), so the members also combine
        /// as bits.
        /// </summary>
        POLAR_NONE = 0,
        POLAR_DISTANCE = 1,
        POLAR_ANGLES = 2,
        POLAR_ALL = 3
    }
    /// <summary>
    /// Sets projection co-ordinates conversion type. 
    /// </summary>
    public enum projectiontype : int
    {
        unknown = 0,
        /// <summary>
        /// Values 1 to 11 are fixed explicitly, so stored or cast integers keep their meaning even
        /// if members are reordered.
        /// </summary>
        TRANSVERSE_MERCATOR = 1,					/* Transverse Mercator */
        OBLIQUE_MERCATOR_SWISS_VARIANT = 2,			/* Oblique Mercator - Switzerland */
        UNIVERSAL_TRANSVERSE_MERCATOR = 3,			/* Universal Transverse Mercator */
        LAMBERT_CONFORMAL_ONE_PARALLEL = 4,			/* Lambert - 1 Std Parallel */
        LAMBERT_CONFORMAL_TWO_PARALLEL = 5,			/* Lambert - 2 Std Parallels */
        STEREOGRAPHIC = 6,							/* Stereographic */
        CYLINDRICAL_EQUAL_AREA = 7,					/* Cylindrical Equal Area */
        LOCAL_COORDINATE_SYSTEM = 8,				/* User defined Local Grid */
        ALBERS_EQUAL_AREA = 9,
        TOPOCENTRIC = 10,
        OBLIQUE_MERCATOR_MALAYSIAN_VARIANT = 11
    }
    public enum projectionadjustment : int
    {
        NONE = 0,
        OSNI = 1,
        OSI = 2
    }
    /// <summary>
    /// A value type: assigning or passing a rotaterec copies all five doubles, so changes made to a
    /// copy do not reach the original.
    /// </summary>
    public struct rotaterec
    {
        public double snang;//The sine of angle as radian
        public double csang;
        public double hypt;//Hypotenuse
        public double orx;
        public double ory;
    }
    /// <summary>
    /// Error Code for a Communications Port Errors.
    /// </summary>
    public enum commerrorcode : int
    {
        no_error = 0,
        no_port = 1,
        baud = 2,
        parity = 3,
        databits = 4,
        stopbits = 5,
        handshake = 6,
        alreadyopen = 7,
        /// <summary>
        /// unknown is 99, which leaves a gap after alreadyopen (7); casting any integer from 8 to
        /// 98 gives an unnamed value.
        /// </summary>
        unknown = 99
    }
    public enum gpstype : int
    {
        unknown = 0,
        ionospheric = 1,
        ephemeris = 2,
        pseudorange = 3,
        pseudorange_smoothing = 4,
        pseudorange_delta = 5,
        pseudorange_delta_smoothing = 6,
        satellites = 7,
        nmea_satellites = 8,
        receiver_time = 9,
        geodetic_position = 10,
        azimuth = 11,
        elevation = 12,
        home_point = 13,
        epoch_time = 14,
        corrected_position = 15,
        carrier_phase_CA = 16,
        epoch_time_end = 17,
        geodetic_velocity = 18
    }
    /// <summary>
    /// Managed coordinate types
    /// </summary>
    public enum coordtype : int
    {
        /// <summary>
        /// unknown is 3 here, not 0, so default(coordtype) and any uninitialised field of this type
        /// is pickcoord.
        /// </summary>
        pickcoord = 0,
        entercoord = 1,
        gpscoord = 2,
        unknown = 3
    }
    /// <summary>
    /// Members 0 to 18 have the same names and values as gpstype, so a cast between the two keeps
    /// the same name in that range; 19 and 20 exist only here.
    /// </summary>
    public enum pptype : int
    {
        unknown = 0,
        ionospheric = 1,
        ephemeris = 2,
        pseudorange = 3,
        pseudorange_smoothing = 4,
        pseudorange_delta = 5,
        pseudorange_delta_smoothing = 6,
        satellites = 7,
        nmea_satellites = 8,
        receiver_time = 9,
        geodetic_position = 10,
        azimuth = 11,
        elevation = 12,
        home_point = 13,
        epoch_time = 14,
        corrected_position = 15,
        carrier_phase_CA = 16,
        epoch_time_end = 17,
        geodetic_velocity = 18,
        RMS_errors = 19,
        DOP_errors = 20
    }
    public enum gps_nmea_type : int
    {
        /// <summary>
        /// gga is 0, so it is the default value of a gps_nmea_type field; unknown is 3.
        /// </summary>
        gga = 0,
        gsv = 1,
        gsa = 2,
        unknown = 3
    }
    public enum pickmode : int
    {
        off = 0,
        point = 1,
        lineconnect = 2,
        boundary = 3,
        /// <summary>
        /// Each with_gis member is its plain counterpart plus 3: point goes from 1 to 4,
        /// lineconnect from 2 to 5, boundary from 3 to 6.
        /// </summary>
        point_with_gis = 4,
        lineconnect_with_gis = 5,
        boundary_with_gis = 6
    }
    /// <summary>
    /// Internet states of Connectiveness.
    /// </summary>
    public enum InternetConnectionState_e : int
    {
        /// <summary>
        /// Each member is a distinct single bit (1, 2, 4, 16, 32, 64), so states combine with
        /// bitwise OR; modem plus LAN gives 3. The value 8 has no member.
        /// </summary>
        INTERNET_CONNECTION_MODEM				= 1<<0,
        INTERNET_CONNECTION_LAN					= 1<<1,
        INTERNET_CONNECTION_PROXY				= 1<<2,
        INTERNET_RAS_INSTALLED					= 1<<4,
        INTERNET_CONNECTION_OFFLINE				= 1<<5,
        INTERNET_CONNECTION_CONFIGURED			= 1<<6
    }

    public enum DoubleTapType : int
    {
        None = 0,
        PlacePoint = 1,
        ZoomIn = 2,
        NavigateTo = 3
    }

    public enum licence_type : int
    {
        freeware = 0,
        professional = 1,
        postprocessing = 2
    }

    public enum search_type : int
    {
        none = 0,
        delete = 1,
        identify = 2,
        homepoint = 3,
        walkpoint = 4,
        magdecpoint = 5,
        distpoint1 = 6,
        distpoint2 = 7
    }
    public enum unittype : int
    {
        /// <summary>
        /// us_feet is 0 and is therefore the unit of an unset unittype field.
        /// </summary>
        us_feet = 0,
        imperial_feet = 1,
        metres = 2
    }

    public enum giscontroltype : int
    {
        unknown = 0,
        checkbox = 1,
        combobox = 2,
        datetimepicker = 3,
        listbox = 4,
        numericupdown = 5,
        picturebox = 6,
        radiobutton = 7,
        textbox = 8
    }
    public enum gistype : int
    {
        unknown = 0,
        point = 1,
        linear = 2,
        area = 3
    }

    public enum keypadtype : int
    {
        integer = 0,
        unsigned_integer = 1,
        numeric = 2,
        unsigned_numeric = 3,
        dms = 4
    }

    public enum map_grid_type : int
    {
        wgs84 = 0,
        /// <summary>
        /// local_map takes the implicit value 1.
        /// </summary>
        local_map
    }
    public enum nodetypes : int
    {
        unknown = 0,
        tappoint = 1,
        gpspoint = 2
    }
    public enum GPS_type : int
    {
        None = 0,
        nmea = 1,
        topcon_GMS2 = 2,
        topcon_GMS2Pro = 3,
        topcon_GRS1 = 4,
    }
    public enum SENSOR_type : int
    {
        None = 0,
        depth_sensor,
    }
    public enum LASER_type : int
    {
        None = 0,
        /// <summary>
        /// Implicit numbering gives laser_ace 1 and laser_tech 2.
        /// </summary>
        laser_ace,
        laser_tech,
    }
    public enum LASER_Data_Goes_To : int
    {
        /// <summary>
        /// There are no explicit values: Position is 0, Keypad 1 and MagDecCalc 2, so reordering
        /// these names changes the stored numbers.
        /// </summary>
        Position, Keypad, MagDecCalc
    }
    public enum GPS_standalone_status : int
    {
        /// <summary>
        /// Implicit values are good 0, medium 1 and bad 2; an unset field reads as good.
        /// </summary>
        good,medium,bad,
    }

    public enum LLI_mapping : int
    {
        quad_approximation = 0,
        bilinear_approximation = 1,
    }
    /// <summary>
    /// select control types.
    /// </summary>
    public enum selectortype : int
    {
        unknown = 0,
        gis = 1,
        schemas = 2,
        datums = 3,
        ports = 4,
        shape_datum = 5,
        shape_prime_text = 6
    }
    public enum geoidcalctype : int
    {
        bilinear = 0,
        biquadratic = 1
    }
    public enum geoidstoragetype : int
    {
        constantlongitude = 0,
        constantlatitude = 1
    }


    public enum shape_datum_types : int
    {
        enl_in_local = 0,
        lla_in_local = 1,
        lla_in_wgs84 = 2
    }

    public enum pointshapetype : int
    {
        unknown = 0,
        pinhole = 1
    }

    /// <summary>
    /// Menu classifier.
    /// </summary>
    public enum menu_type : int
    {
        file = 0,
        edit = 1,
        method = 2,
        graphic = 3,
        utils = 4
    }

    /// <summary>
    /// Measuring Type semaphore
    /// </summary>
    public enum method_type : int
    {
        /// <summary>
        /// none is 0, so an unset method_type reads as none.
        /// </summary>
        none = 0,
        snap = 1,
        tap = 2,
        gps = 3,
        COGO = 4,
        enter = 5
    }
}
