/*
 * Keeps the program's shared state as static fields of global, so every form and helper reads and
 * writes the same values without passing them along. No logic runs here: each field starts at the
 * value shown, and that value is what the program sees until some code sets it. The form and
 * device fields start null, so they must be checked before use. A few objects are built as soon as
 * global is first used. The rest group the map view, GIS picks, GPS and post-processing, laser and
 * sensor, serial-port and DXF import settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;

namespace GISRecorder2
{
    /// <summary>
    /// The program-wide state of global: the forms and objects the program shares, the map view,
    /// the picks, the GPS, laser, sensor and modem settings, and the drawing settings.
    /// </summary>
    public partial class @global
    {
        #region forms and shared objects
        /// <summary>
        /// Null until the main form is made. The configuration form's OK checks it before redrawing
        /// the map.
        /// </summary>
        public static Mainform mainform = null;
        public static KML.KML kml = null;
        public static TileStore tilestore = null;
        public static Bitmap mapbox_bitmap = null;
        public static GISRecorderMobile.zoomsliderbar_ce zslider = null;
        public static GISRecorderMobile.gps_onoff gpsonoff = null;
        /// <summary>
        /// Built as soon as global is first used, like konstructs and construct_group, unlike the
        /// null object fields around them.
        /// </summary>
        public static Info about = new Info();
        public static pickobject pickob = null;
        public static GISRecorderMobile.walkdata wdata = null;
        public static constructs konstructs = new constructs();
        public static construct_group construct_group = new construct_group();
        public static KML.KML.nodeobject searchnode = null;
        public static laser_ace laser_ace = null;
        /// <summary>Made by gps_change_device, from prelude_loading on.</summary>
        public static gps_basic gps_used = null;
        public static GISRecorder2.GPSscript gpsscript = null;
        public static binwriter bw = null;
        public static GISRecorderMobile.keypad keypadform = null;
        /// <summary>
        /// The configuration form sets this to itself when its laser-declination button is pressed.
        /// It clears it on closing, and only if it still points at that form.
        /// </summary>
        public static GISRecorderMobile.configuration Configform = null;
        /// <summary>The form a long job runs over; set before and after it.</summary>
        public static System.Windows.Forms.Form wait_on = null;
        public static System.Windows.Forms.Form wait_off = null;
        #endregion

        #region map view
        /// <summary>
        /// Starts equal to zoomdefault (15). zoommax holds 18 beside it.
        /// </summary>
        public static int zoomlevel = 15;
        public static int zoommax = 18;
        public static int zoomdefault = 15;
        /// <summary>2 is the street map, 6 the satellite image.</summary>
        public static int imagetype = 2;
        public static bool MappingDisplay = true;
        public static bool Tiles_inhibit = false;
        public static Rectangle tilerect = new Rectangle(0, 0, 0, 0);
        public static Rectangle last_bounds = new Rectangle(0, 0, 0, 0);
        public static bool graphics_refresh = false;
        public static method_type methodtype = method_type.none;
        public static search_type searchtype = search_type.none;
        public static int searchradius = 20;
        public static DoubleTapType DoubleTapMeans = DoubleTapType.PlacePoint;
        public static bool NavigateTo = false;
        /// <summary>The screen points of the stroke being drawn on the map.</summary>
        public static Point[] curdrawing = new Point[500];
        /// <summary>
        /// Count of the points of curdrawing in use, from 0 up to the array's 500 slots.
        /// </summary>
        public static int numpts = 0;
        public static EarthCoordinate Distearth1 = null;
        public static EarthCoordinate Distearth2 = null;
        /// <summary>
        /// Starts as a zero coordinate rather than null, so it can be read before any position has
        /// been stored.
        /// </summary>
        public static EarthCoordinate lastearthcoord = new EarthCoordinate(0, 0, 0);
        public static map_grid_type map_grid_type = map_grid_type.wgs84;
        public static Color GridColour = Color.Gray;
        public static double GridSize = 1;
        public static float grid_font_size = 8;
        public static double MapLineThickness = 1;
        public static int DataLineThickness = 1;
        public static int DataPointSize = 1;
        public static int GPSCursorSize = 1;
        public static string FontName = "Tahoma";
        public static float font_scaling = 1f;
        public static int fill_spacing = 4;
        public static bool draw_icons_as_bitmaps = false;
        public static float MapBrightness = 0f;
        #endregion

        #region GIS and picks
        public static bool showtables = false;
        public static bool edittables = false;
        public static double gis_area = 0;
        public static double gis_perimeter = 0;
        /// <summary>
        /// Like gis_last_area_centre, this starts as a zero coordinate rather than null, so a
        /// reader needs no null check before the first pick.
        /// </summary>
        public static EarthCoordinate gis_last_pick = new EarthCoordinate(0, 0, 0);
        public static EarthCoordinate gis_last_area_centre = new EarthCoordinate(0, 0, 0);
        public static string gis_photo_path_name = "";
        public static string last_gis_selection = "";
        public static string last_schema = "";
        public static string google_earth_label = "";
        public static string default_google_earth_label = "name";
        public static string shape_wgs = "WGS84";
        public static string shape_local = "Local";
        public static int nodes_start_of_changes = 0;
        public static string measure_extension = ".csv";
        /// <summary>
        /// The measure list and the correction differences start empty, not null.
        /// </summary>
        public static Measure_List measurelist = new Measure_List();
        public static List<correction_difference> correction_differences = new List<correction_difference>();
        public static string AutoSaveFilePath = "";
        /// <summary>The longest side, in metres, that a walked outline is scaled to fit.</summary>
        public static double plot_maxlength = 100;
        public static string User_Key = "";
        #endregion

        #region GPS and post-processing
        public static bool gps_active = false;
        public static EarthCoordinate last_gps_coord = new EarthCoordinate(0, 0, 0);
        public static GPS_type gps_type = GPS_type.nmea;
        /// <summary>
        /// Names offered for the GPS device choice, with None first. laserdevices and sensordevices
        /// follow the same pattern.
        /// </summary>
        public static List<string> gpsdevices = new List<string> { "None", "NMEA", "Topcon GMS-2", "Topcon GMS-2 Pro", "Topcon GRS-1" };
        public static double gps_ant_ht = 0;
        public static int gps_min_sats = 4;
        public static int gps_elevation_mask = 10;
        public static bool gps_include_glonass = false;
        public static double gps_message_interval = 1.0;
        public static int gps_serial_timer_interval = 100;
        /// <summary>
        /// gps_wait_seconds_index chooses one entry of this array, so it must stay in 0..7. Index 0
        /// gives 1 second, index 4 gives 60 and index 7 gives 600.
        /// </summary>
        public static int[] gps_wait_seconds = { 1, 5, 10, 30, 60, 120, 300, 600 };
        public static int gps_wait_seconds_index = 0;
        public static bool gps_halt_screen_update = false;
        public static bool gps_record_point = false;
        /// <summary>
        /// Starts at -1 while gps_this_epoch starts at 0, so the two differ before any epoch has
        /// been read.
        /// </summary>
        public static int gps_last_epoch = -1;
        public static int gps_this_epoch = 0;
        public static double gps_last_pdop = 0;
        public static double gps_last_RMS = 0;
        /// <summary>
        /// A constellation object exists from the start, so it can be read before any satellite
        /// message has arrived.
        /// </summary>
        public static NMEA_GSV gps_constellation = new NMEA_GSV();
        public static int current_sats = 0;
        public static int LastQualfromNMEA = 0;
        public static int LastSatfromNMEA = 0;
        public static string gps_modemdialupfile = "modemscript.txt";
        public static bool gpsextantenna = false;
        public static bool double_differences = false;
        public static bool postproc_reference_logmode = false;
        public static bool postproc_rover_logmode = false;
        /// <summary>
        /// Both post-processing lists start empty. postproc_tow and postproc_wn start at 0.
        /// </summary>
        public static List<string> postproc_checksum_strings = new List<string>();
        public static List<bool> postproc_checksum_value = new List<bool>();
        public static string postproc_current_time = "";
        public static uint postproc_tow = 0;
        public static ushort postproc_wn = 0;
        /// <summary>
        /// Starts as a zero coordinate, and reference_position_validity starts false beside it.
        /// </summary>
        public static EarthCoordinate reference_position = new EarthCoordinate(0, 0, 0);
        public static bool reference_position_validity = false;
        public static double acceptable_limit_from_device_value = 0;
        #endregion

        #region laser and sensor
        public static LASER_type laser_type = LASER_type.None;
        public static List<string> laserdevices = new List<string> { "None", "Laser Ace", "Laser Tech" };
        public static bool laser_beam_on = false;
        public static bool laser_circles = false;
        /// <summary>
        /// In degrees. The configuration form can work it out from a laser shot at a target of
        /// known bearing, giving a value in -180..180. Its name is also the setting name that form
        /// looks up in the settings table.
        /// </summary>
        public static double magnetic_declination = 0;
        /// <summary>
        /// Starts at Position. The configuration form switches it to MagDecCalc for one declination
        /// shot. It goes back to Position after that reading is used or when the form closes.
        /// </summary>
        public static LASER_Data_Goes_To LaserDataGoesTo = LASER_Data_Goes_To.Position;
        public static SENSOR_type sensor_type = SENSOR_type.None;
        public static List<string> sensordevices = new List<string> { "None", "Depth sensor" };
        public static int sensor_item_counter = 0;
        #endregion

        #region serial ports
        /// <summary>
        /// Empty until a port is chosen. The GPS, laser and sensor each keep their own port name
        /// and line settings, all starting at 9600 baud, 8 data bits, no parity, one stop bit and
        /// no handshake.
        /// </summary>
        public static string gpscomport = "";
        public static int gpsbaudrate = 9600;
        public static Parity gpsparity = Parity.None;
        public static int gpsdatabits = 8;
        public static StopBits gpsstopbits = StopBits.One;
        public static Handshake gpshandshake = Handshake.None;
        public static string lasercomport = "";
        public static int laserbaudrate = 9600;
        public static Parity laserparity = Parity.None;
        public static int laserdatabits = 8;
        public static StopBits laserstopbits = StopBits.One;
        public static Handshake laserhandshake = Handshake.None;
        public static string sensorcomport = "";
        public static int sensorbaudrate = 9600;
        public static Parity sensorparity = Parity.None;
        public static int sensordatabits = 8;
        public static StopBits sensorstopbits = StopBits.One;
        public static Handshake sensorhandshake = Handshake.None;
        /// <summary>
        /// The modem, and the separate modem GPS line, default to 115200 baud with the same 8-N-1
        /// framing and no handshake. Neither keeps a port name here.
        /// </summary>
        public static int modembaudrate = 115200;
        public static Parity modemparity = Parity.None;
        public static int modemdatabits = 8;
        public static StopBits modemstopbits = StopBits.One;
        public static Handshake modemhandshake = Handshake.None;
        public static int modemgpsbaudrate = 115200;
        public static Parity modemgpsparity = Parity.None;
        public static int modemgpsdatabits = 8;
        public static StopBits modemgpsstopbits = StopBits.One;
        public static Handshake modemgpshandshake = Handshake.None;
        #endregion

        #region integer coordinates and DXF import
        /// <summary>The bits of the integer offsets that LLI files store.</summary>
        public static int integer_word_length = 32;
        public static double sensible_tile_width = 100;
        public static double small_tile_threshold = 5;
        public static double ignore_small_objects_less_than = 0;
        #endregion
    }
}
