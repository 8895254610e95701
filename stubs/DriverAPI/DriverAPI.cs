// Stand-in for the native driver library DriverAPI_U.dll (a device driver for GPS receivers, total
// stations, radios, modems and NTRIP casters), whose DRVAPI_* entry points the DRVAPI wrappers
// call. The library cannot be had and its devices are not here: this plain stand-in keeps the
// state the program sets and reads back (selected instrument, port, receiver, radio, modem and RTK
// settings, NTRIP casters and bases, debug logging), keeps it in driver.ini and the instrument's
// ini file in the configuration folder as the library does, and answers with data of the shape
// the program reads: comma-separated lists, a simulated receiver position and satellite list.
// It calls the STATUS_CALLBACK where the library reports progress. Calls the program never makes
// answer ERR_NOT_SUPPORTED.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using netDriverAPIClient;

public static partial class DRVAPI
{
    static readonly Dictionary<string, string> state = new Dictionary<string, string>();
    static readonly List<string> errors = new List<string>();
    static string app_path = "", config_path = "", debug_log;
    static bool started, position_stream, satinfo_stream;
    static int reading_count;
    static IntPtr new_location_event;
    static Timer position_thread;
    static PortSettings port_settings;

    static readonly string[] InstrumentList =
    {
        "GPS_ROVER:Generic/NMEA GNSS receiver", "GPS_ROVER:Generic/RTK GNSS receiver",
        "GPS_BASE:Generic/RTK GNSS receiver", "TS:Generic/Total station"
    };
    const string PortDrivers = "Serial,Bluetooth";
    static readonly int[] Satellites = { 2, 5, 7, 9, 13, 15, 20, 28, 30 };

    /// <summary>The choices the simulated receiver, radio and modem offer, by setting.</summary>
    static readonly Dictionary<string, string> Options = new Dictionary<string, string>
    {
        { "GPSAmbiguity", "Normal,Fast,Conservative" }, { "GPSDGPSType", "None,SBAS,RTCM" }, { "GPSDynamics", "Static,Walking,Automobile" },
        { "GPSMultipath", "Off,Low,High" }, { "GPSPositionQualities", "Autonomous,DGPS,Float,Fixed" }, { "GPSPositionRate", "1 Hz,5 Hz,10 Hz" },
        { "GPSRTKCalculation", "Extrapolated,Synchronised" }, { "GPSVeriposRegion", "None,Europe,Americas,Asia" },
        { "RTKBaud", "9600,19200,38400,115200" }, { "RTKPort", "Port A,Port B,Internal" }, { "RTKMessageType", "RTCM 2.3,RTCM 3,CMR" },
        { "RTKNetworkType", "None,NTRIP,Direct IP" }, { "RadioOrModem", "None,Internal Radio,Internal Modem,Data collector internet" },
        { "RadioChannel", "1,2,3,4" }, { "RadioChannelSpacing", "12.5 kHz,25 kHz" }, { "RadioLocation", "Europe,North America,Asia" },
        { "RadioMode", "Transparent,Repeater" }, { "RadioModulation", "GMSK,4FSK" }, { "RadioOverTheAirBaud", "4800,9600,19200" },
        { "RadioPowerManagement", "Always on,Power save" }, { "RadioPower", "0.5 W,1 W,2 W" }, { "RadioProtocol", "Transparent,Satel,Trimtalk" },
        { "RadioRemoteAddress", "0,1,2" }, { "RadioSquelch", "Off,Low,High" }, { "RadioStationAddress", "0,1,2" },
        { "ModemAPNProvider", "Custom,Provider A,Provider B" }, { "ModemBand", "GSM 900/1800,GSM 850/1900" }, { "ModemCSDMode", "V.110,V.32" },
        { "ModemProtocol", "TCP,UDP" }, { "GPSBaseBroadcastID", "0" }, { "AntennaManufacturer", "Generic" }, { "AntennaModel", "Survey antenna,Helix antenna" }
    };

    /// <summary>
    /// This replaces the builder's whole text and ignores the length argument that every caller
    /// passes with it, so a value is never cut to fit, unlike a native call given that length,
    /// which writes no more than that many characters.
    /// </summary>
    static ErrorID Put(StringBuilder sb, string text)
    {
        sb.Length = 0;
        sb.Append(text);
        return ErrorID.ERR_OK;
    }

    static string Setting(string name)
    {
        string value;
        return state.TryGetValue(name, out value) ? value : "";
    }

    /// <summary>A setting as set, else the first of its choices.</summary>
    static string Current(string name)
    {
        string value;
        if (state.TryGetValue(name, out value)) return value;
        return Options.TryGetValue(name, out value) ? value.Split(',')[0] : "";
    }

    static ErrorID Store(string name, string value)
    {
        state[name] = value;
        return ErrorID.ERR_OK;
    }

    static IEnumerable<string> List(string name)
    {
        return Setting(name).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
    }

    static bool Listed(string name, string item)
    {
        return List(name).Contains(item);
    }

    static string Join(string list, string item)
    {
        return list == "" ? item : list + "," + item;
    }

    static string CasterKey(string field)
    {
        return "NTRIP." + Setting("NTRIP.Caster") + "." + field;
    }

    static string Invariant(double value)
    {
        return value.ToString("R", CultureInfo.InvariantCulture);
    }

    static double Double(string text, double otherwise)
    {
        double value;
        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : otherwise;
    }

    static ErrorID Choice(string name, StringBuilder label, StringBuilder options, StringBuilder current)
    {
        Put(label, name.Substring(3));
        Put(options, Options[name]);
        return Put(current, Current(name));
    }

    static ErrorID Toggle(string name, string label, StringBuilder label_built, ref int is_option, ref int current)
    {
        Put(label_built, label);
        is_option = 1;
        current = (int)Double(Setting(name), 1);
        return ErrorID.ERR_OK;
    }

    /// <summary>Reports the step to the caller's status dialog; a non-zero answer cancels it.</summary>
    static ErrorID Progress(STATUS_CALLBACK status, string step)
    {
        Log(step);
        if (status != null && status(100, step) != 0)
            return ErrorID.ERR_CANCELLED_BY_USER;
        return ErrorID.ERR_OK;
    }

    /// <summary>Talking to the instrument needs a started driver, a chosen instrument and its port.</summary>
    static ErrorID Connected(STATUS_CALLBACK status)
    {
        if (!started) return Fail(ErrorID.ERR_NO_DRIVER_SHUTTING_DOWN, "The driver is not started.");
        if (Setting("Instrument.Model") == "") return Fail(ErrorID.ERR_NO_DRIVERS, "No instrument is selected.");
        if (Setting("Port.Device") == "") return Fail(ErrorID.ERR_PORT_NOT_OPEN, "The instrument has no port.");
        return Progress(status, "Communicating with " + Setting("Instrument.Model") + " on " + Setting("Port.Device"));
    }

    /// <summary>Records why a call failed, for GetErrors, and returns the error.</summary>
    static ErrorID Fail(ErrorID error, string why)
    {
        errors.Add(why);
        return error;
    }

    static IEnumerable<string> Instruments(DriverAPIInstrumentType type)
    {
        string prefix = type.ToString().Substring("INST_TYPE_".Length) + ":";
        return InstrumentList.Where(i => i.StartsWith(prefix)).Select(i => i.Substring(prefix.Length));
    }

    static DriverAPIInstrumentType InstrumentType()
    {
        DriverAPIInstrumentType type;
        return Enum.TryParse(Setting("Instrument.Type"), out type) ? type : DriverAPIInstrumentType.INST_TYPE_NONE;
    }

    static string InstrumentIni()
    {
        return Setting("Instrument.Model").Replace(" ", "_") + ".ini";
    }

    /// <summary>Saves the settings whose names start with a prefix ("" for all; several split by '|') as name=value lines.</summary>
    static ErrorID SaveIni(string file, string prefix)
    {
        if (!started) return ErrorID.ERR_NO_DRIVER_SHUTTING_DOWN;
        File.WriteAllLines(Path.Combine(config_path, file), state.Where(s => prefix.Split('|').Any(s.Key.StartsWith)).Select(s => s.Key + "=" + s.Value));
        return ErrorID.ERR_OK;
    }

    static ErrorID LoadIni(string file, string prefix)
    {
        string path = Path.Combine(config_path, file);
        if (!File.Exists(path)) return ErrorID.ERR_NOT_FOUND;
        foreach (string line in File.ReadAllLines(path))
        {
            int eq = line.IndexOf('=');
            if (eq > 0 && prefix.Split('|').Any(line.StartsWith)) state[line.Substring(0, eq)] = line.Substring(eq + 1);
        }
        return ErrorID.ERR_OK;
    }

    static void Log(string line)
    {
        if (debug_log != null) File.AppendAllText(Path.Combine(config_path, "DriverAPI_debug.log"), debug_log + line + Environment.NewLine);
    }

    /// <summary>
    /// The simulated receiver's fix: a point near the set base or rover position (or 0,0) that
    /// wanders a few centimetres between readings.
    /// </summary>
    static GPSReading Reading()
    {
        // The fix is computed from the stored rover position, else the base position, rather than
        // read from a receiver. When neither is set, the string ",," splits into three empty
        // parts, so the defaults 0.9, -0.05 and 50 are used. Each call then shifts lat and lon by
        // at most 1e-8 and the height by at most 0.01.
        string[] at = (Setting("Rover.Position") != "" ? Setting("Rover.Position") : Setting("Base.Position") + ",,").Split(',');
        int n = Interlocked.Increment(ref reading_count);
        GPSReading r = new GPSReading();
        r.lat = Double(at[0], 0.9) + 1e-8 * Math.Sin(n);
        r.lon = Double(at[1], -0.05) + 1e-8 * Math.Cos(n);
        r.elv = Double(at[2], 50.0) + 0.01 * Math.Sin(n / 3.0);
        r.elv_APC = r.elv;
        r.hdop = 0.9;
        r.zdop = 1.4;
        r.gdop = 1.8;
        r.nsat = Satellites.Length;
        r.usat = Satellites.Length - 2;
        r.errh = 0.02;
        r.errz = 0.03;
        r.solution_type = Current("RTKNetworkType") == "None" ? GPSSolutionType.GPS_AUTONOMOUS : GPSSolutionType.GPS_FIXED;
        r.base_id = new byte[8];
        return r;
    }

    static void StopStreams()
    {
        position_stream = false;
        satinfo_stream = false;
        if (position_thread != null) position_thread.Dispose();
        position_thread = null;
    }

    static int DRVAPI_AcceptsCommand(CommandType command_type)
    {
        return command_type == CommandType.CMD_SET_SIMULATION_SETTINGS ? 1 : 0;
    }

    static ErrorID DRVAPI_AddEditFavoriteUserDefinedGPSAntenna(string model, string description, double radius_in_meters, double SHMP_offset_in_meters, double L1_offset_in_meters, double L2_offset_in_meters)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static void DRVAPI_AddErrorString(string error_string)
    {
        errors.Add(error_string);
    }

    static ErrorID DRVAPI_AddFavoritePredefinedGPSAntenna(string manufacturer, string model)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_AddSearchedBluetoothDevice(string device_name)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_AssignInstrumentPort(string port_driver, string port_or_device, ref PortSettings settings)
    {
        port_settings = settings; state["Port.Driver"] = port_driver; state["Port.Device"] = port_or_device; return port_or_device == "" ? Fail(ErrorID.ERR_PORT_NOT_OPEN, "No port chosen.") : ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_AssignInstrumentPort_Str(string port_driver, string port_or_device, string port_category, string baud, string parity, string data_bits, string stop_bits, string flow_control)
    {
        state["Port.Driver"] = port_driver; state["Port.Device"] = port_or_device; state["Port.Category"] = port_category; state["Port.Baud"] = baud;
        state["Port.Parity"] = parity; state["Port.DataBits"] = data_bits; state["Port.StopBits"] = stop_bits; state["Port.FlowControl"] = flow_control;
        return port_or_device == "" ? Fail(ErrorID.ERR_PORT_NOT_OPEN, "No port chosen.") : ErrorID.ERR_OK;
    }

    static int DRVAPI_CanConfigureCurrentRadioOrModem()
    {
        return DRVAPI_RadioOrModemIsModem() | DRVAPI_RadioOrModemIsRadio() | DRVAPI_IsCurrentRadioOrModemDCInternet();
    }

    static ErrorID DRVAPI_CheckLevelBubble(ref double cross_incline_y_tile, ref double length_incline_x_tilt, STATUS_CALLBACK status)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_DiscardBluetoothChanges()
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_DiscardFavoriteGPSAntennaChanges()
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetARPToAPCOffset(string manufacturer, string model, ref double arp_to_apc_offset)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetApplicationPath(StringBuilder pathBuffer, int pathBuffer_len)
    {
        return Put(pathBuffer, app_path);
    }

    static ErrorID DRVAPI_GetBatteryStatus(ref int battery_a, ref int battery_b, ref int battery_ext, STATUS_CALLBACK status)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetBluetoothDeviceDetails(string device_name, StringBuilder friendlyNameBuffer, int friendlyNameBuffer_len, StringBuilder pinBuffer, int pinBuffer_len, StringBuilder addressBuffer, int addressBuffer_len)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetCachedGPSAntenna(StringBuilder b1, int b1_len, StringBuilder b2, int b2_len)
    {
        Put(b1, Current("AntennaManufacturer")); return Put(b2, Current("AntennaModel"));
    }

    static ErrorID DRVAPI_GetCachedGPSReading(ref GPSReading gps_reading, ref int secs, ref int msecs)
    {
        if (!position_stream) return ErrorID.ERR_NOT_LOGGING_DATA; gps_reading = Reading(); secs = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); msecs = DateTime.UtcNow.Millisecond; return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetConfigurationPath(StringBuilder pathBuffer, int pathBuffer_len)
    {
        return Put(pathBuffer, config_path);
    }

    static ErrorID DRVAPI_GetCurrentDCRadioOrModemRTKOutputPort(StringBuilder port_driver_sb, int port_driver_sb_len, StringBuilder port_name_sb, int port_name_sb_len)
    {
        Put(port_driver_sb, Setting("DCOutput.Driver")); return Put(port_name_sb, Setting("DCOutput.Port"));
    }

    static ErrorID DRVAPI_GetCurrentGPSSettings(ref GPSSettings settings)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetCurrentModemAPNProvider(StringBuilder provider_sb, int provider_sb_len)
    {
        return Put(provider_sb, Current("ModemAPNProvider"));
    }

    static ErrorID DRVAPI_GetCurrentModemBand(StringBuilder band_sb, int band_sb_len)
    {
        return Put(band_sb, Current("ModemBand"));
    }

    static ErrorID DRVAPI_GetCurrentModemCSDMode(StringBuilder csd_mode_sb, int csd_mode_sb_len)
    {
        return Put(csd_mode_sb, Current("ModemCSDMode"));
    }

    static ErrorID DRVAPI_GetCurrentModemProtocol(StringBuilder protocol_sb, int protocol_sb_len)
    {
        return Put(protocol_sb, Current("ModemProtocol"));
    }

    static ErrorID DRVAPI_GetCurrentRTKNetworkType(StringBuilder network_type_sb, int network_type_sb_len)
    {
        return Put(network_type_sb, Current("RTKNetworkType"));
    }

    static ErrorID DRVAPI_GetCurrentRadioChannel(StringBuilder channel_sb, int channel_sb_len)
    {
        return Put(channel_sb, Current("RadioChannel"));
    }

    static ErrorID DRVAPI_GetCurrentRadioChannelSpacing(StringBuilder channel_spacing_sb, int channel_spacing_sb_len)
    {
        return Put(channel_spacing_sb, Current("RadioChannelSpacing"));
    }

    static ErrorID DRVAPI_GetCurrentRadioForwardErrorCorrection(ref Int32 val)
    {
        val = (int)Double(Setting("RadioForwardErrorCorrection"), 0); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetCurrentRadioFrequency(ref double frequency)
    {
        frequency = Double(Setting("RadioFrequency"), 0); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetCurrentRadioLocation(StringBuilder location_sb, int location_sb_len)
    {
        return Put(location_sb, Current("RadioLocation"));
    }

    static ErrorID DRVAPI_GetCurrentRadioMode(StringBuilder radio_mode_sb, int radio_mode_sb_len)
    {
        return Put(radio_mode_sb, Current("RadioMode"));
    }

    static ErrorID DRVAPI_GetCurrentRadioModulation(StringBuilder modulation_sb, int modulation_sb_len)
    {
        return Put(modulation_sb, Current("RadioModulation"));
    }

    static ErrorID DRVAPI_GetCurrentRadioNetworkID(ref double network_id)
    {
        network_id = Double(Setting("RadioNetworkID"), 0); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetCurrentRadioOrModem(StringBuilder b, int b_len)
    {
        return Put(b, Current("RadioOrModem"));
    }

    static ErrorID DRVAPI_GetCurrentRadioOverTheAirBaud(StringBuilder ota_baud_sb, int ota_baud_sb_len)
    {
        return Put(ota_baud_sb, Current("RadioOverTheAirBaud"));
    }

    static ErrorID DRVAPI_GetCurrentRadioPower(StringBuilder radio_power_sb, int radio_power_sb_len)
    {
        return Put(radio_power_sb, Current("RadioPower"));
    }

    static ErrorID DRVAPI_GetCurrentRadioPowerManagement(StringBuilder power_management_sb, int power_management_sb_len)
    {
        return Put(power_management_sb, Current("RadioPowerManagement"));
    }

    static ErrorID DRVAPI_GetCurrentRadioProtocol(StringBuilder protocol_sb, int protocol_sb_len)
    {
        return Put(protocol_sb, Current("RadioProtocol"));
    }

    static ErrorID DRVAPI_GetCurrentRadioRemoteAddress(StringBuilder remote_address_sb, int remote_address_sb_len)
    {
        return Put(remote_address_sb, Current("RadioRemoteAddress"));
    }

    static ErrorID DRVAPI_GetCurrentRadioScrambling(ref Int32 val)
    {
        val = (int)Double(Setting("RadioScrambling"), 0); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetCurrentRadioSquelch(StringBuilder squelch_sb, int squelch_sb_len)
    {
        return Put(squelch_sb, Current("RadioSquelch"));
    }

    static ErrorID DRVAPI_GetCurrentRadioStationAddress(StringBuilder station_address_sb, int station_address_sb_len)
    {
        return Put(station_address_sb, Current("RadioStationAddress"));
    }

    static ErrorID DRVAPI_GetCurrentSelectedDriver(ref DriverAPIInstrumentType type, StringBuilder manufacturerBuffer, int manufacturerBuffer_len, StringBuilder modelBuffer, int modelBuffer_len)
    {
        if (Setting("Instrument.Model") == "") return ErrorID.ERR_NO_DRIVERS;
        type = InstrumentType(); Put(manufacturerBuffer, Setting("Instrument.Manufacturer")); return Put(modelBuffer, Setting("Instrument.Model"));
    }

    static ErrorID DRVAPI_GetCurrentTotalStationsSettings(ref TSSettings settings)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetDCRadioOrModemRTKOutputPortDrivers(StringBuilder port_drivers_sb, int port_drivers_sb_len, UInt32 port_category_filter)
    {
        return Put(port_drivers_sb, PortDrivers);
    }

    static ErrorID DRVAPI_GetDCRadioOrModemRTKOutputPorts(string port_driver, StringBuilder names_sb, int names_sb_len, StringBuilder friendly_names_sb, int friendly_names_sb_len)
    {
        Put(friendly_names_sb, "COM1 (Serial),COM2 (Serial)"); return Put(names_sb, "COM1,COM2");
    }

    static ErrorID DRVAPI_GetDefaultGPSAntenna(StringBuilder b, int b_len, StringBuilder b1, int b1_len)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetDefaultGPSSettings(ref GPSSettings settings)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetDefaultRadioOrModem(StringBuilder b, int b_len)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetDefaultTotalStationSettings(ref TSSettings settings)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static void DRVAPI_GetErrors(StringBuilder errorBuffer, int errorBuffer_len)
    {
        Put(errorBuffer, string.Join("\n", errors)); errors.Clear();
    }

    static ErrorID DRVAPI_GetFavoriteGPSAntennas(StringBuilder b, int b_len, StringBuilder b1, int b1_len)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetGPSAmbiguity(StringBuilder labelBuffer, int labelBuffer_len, StringBuilder optionsBuffer, int optionsBuffer_len, StringBuilder currentBuffer, int currentBuffer_len)
    {
        return Choice("GPSAmbiguity", labelBuffer, optionsBuffer, currentBuffer);
    }

    static ErrorID DRVAPI_GetGPSAntennaDetails(string manufacturer, string model, StringBuilder b, int b_len, ref double radius_in_meters, ref double SHMP_offset_in_meters, ref double L1_offset_in_meters, ref double L2_offset_in_meters)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetGPSAntennaSeparation(StringBuilder labelBuffer, int labelBuffer_len, ref double antenna_separation)
    {
        Put(labelBuffer, "Antenna separation"); antenna_separation = Double(Setting("GPSAntennaSeparation"), 0); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetGPSBaseBroadcastID(StringBuilder base_broadcast_id_str, int base_broadcast_id_str_len)
    {
        return Put(base_broadcast_id_str, Current("GPSBaseBroadcastID"));
    }

    static ErrorID DRVAPI_GetGPSCooperativeTracking(StringBuilder label_built, int label_built_len, ref int is_option_int, ref int current_int)
    {
        return Toggle("GPSCooperativeTracking", "Co-op tracking", label_built, ref is_option_int, ref current_int);
    }

    static ErrorID DRVAPI_GetGPSDGPSAgeLimit(StringBuilder labelBuffer, int labelBuffer_len, ref int dgps_age_seconds)
    {
        Put(labelBuffer, "DGPS age limit"); dgps_age_seconds = (int)Double(Setting("GPSDGPSAgeLimit"), 60); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetGPSDGPSType(StringBuilder labelBuffer, int labelBuffer_len, StringBuilder optionsBuffer, int optionsBuffer_len, StringBuilder currentBuffer, int currentBuffer_len)
    {
        return Choice("GPSDGPSType", labelBuffer, optionsBuffer, currentBuffer);
    }

    static ErrorID DRVAPI_GetGPSDynamics(StringBuilder label_built, int label_built_len, StringBuilder options_built, int options_built_len, StringBuilder current_built, int current_built_len)
    {
        return Choice("GPSDynamics", label_built, options_built, current_built);
    }

    static ErrorID DRVAPI_GetGPSElevationMask(StringBuilder labelBuffer, int labelBuffer_len, ref double current_radians)
    {
        Put(labelBuffer, "Elevation mask"); current_radians = Double(Setting("GPSElevationMask"), 10.0 * Math.PI / 180.0); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetGPSEnablePortsBFAndEthernet(StringBuilder label_built, int label_built_len, ref int is_option_int, ref int current_int)
    {
        return Toggle("GPSEnablePortsBFAndEthernet", "Ports B, F and Ethernet", label_built, ref is_option_int, ref current_int);
    }

    static ErrorID DRVAPI_GetGPSMultipath(StringBuilder labelBuffer, int labelBuffer_len, StringBuilder optionsBuffer, int optionsBuffer_len, StringBuilder currentBuffer, int currentBuffer_len)
    {
        return Choice("GPSMultipath", labelBuffer, optionsBuffer, currentBuffer);
    }

    static ErrorID DRVAPI_GetGPSOptions(ref GPSOptions options)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetGPSPosition(ref GPSReading gps, ref int secs, ref int msecs, STATUS_CALLBACK status)
    {
        ErrorID err = Connected(status);
        if (err != ErrorID.ERR_OK) return err;
        gps = Reading(); secs = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); msecs = DateTime.UtcNow.Millisecond;
        return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetGPSPositionQualities(StringBuilder label_built, int label_built_len, StringBuilder options_built, int options_built_len, StringBuilder current_built, int current_built_len)
    {
        return Choice("GPSPositionQualities", label_built, options_built, current_built);
    }

    static ErrorID DRVAPI_GetGPSPositionRate(StringBuilder labelBuffer, int labelBuffer_len, StringBuilder optionsBuffer, int optionsBuffer_len, StringBuilder currentBuffer, int currentBuffer_len)
    {
        return Choice("GPSPositionRate", labelBuffer, optionsBuffer, currentBuffer);
    }

    static ErrorID DRVAPI_GetGPSRTKCalculation(StringBuilder labelBuffer, int labelBuffer_len, StringBuilder optionsBuffer, int optionsBuffer_len, StringBuilder currentBuffer, int currentBuffer_len)
    {
        return Choice("GPSRTKCalculation", labelBuffer, optionsBuffer, currentBuffer);
    }

    static ErrorID DRVAPI_GetGPSRoverNonNetworkBaseID(StringBuilder base_id_str, int base_id_str_len, ref int use_any_base_int)
    {
        Put(base_id_str, Setting("GPSRoverNonNetworkBaseID")); use_any_base_int = (int)Double(Setting("GPSRoverUseAnyBase"), 1); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetGPSUseGLONASS(StringBuilder label_built, int label_built_len, ref int is_option_int, ref int current_int)
    {
        return Toggle("GPSUseGLONASS", "Use GLONASS", label_built, ref is_option_int, ref current_int);
    }

    static ErrorID DRVAPI_GetGPSUseGalileo(StringBuilder label_built, int label_built_len, ref int is_option_int, ref int current_int)
    {
        return Toggle("GPSUseGalileo", "Use Galileo", label_built, ref is_option_int, ref current_int);
    }

    static ErrorID DRVAPI_GetGPSUseSBAS(StringBuilder label_built, int label_built_len, ref int is_option_int, ref int current_int)
    {
        return Toggle("GPSUseSBAS", "Use SBAS", label_built, ref is_option_int, ref current_int);
    }

    static ErrorID DRVAPI_GetGPSVeriposRegion(StringBuilder labelBuffer, int labelBuffer_len, StringBuilder optionsBuffer, int optionsBuffer_len, StringBuilder currentBuffer, int currentBuffer_len)
    {
        return Choice("GPSVeriposRegion", labelBuffer, optionsBuffer, currentBuffer);
    }

    static ErrorID DRVAPI_GetInstrumentManufacturers(DriverAPIInstrumentType type, StringBuilder manufacturersBuffer, int manufacturersBuffer_len)
    {
        return Put(manufacturersBuffer, string.Join(",", Instruments(type).Select(i => i.Split('/')[0]).Distinct()));
    }

    static ErrorID DRVAPI_GetInstrumentModels(DriverAPIInstrumentType type, string manufacturer, StringBuilder modelsBuffer, int modelsBuffer_len)
    {
        return Put(modelsBuffer, string.Join(",", Instruments(type).Where(i => i.StartsWith(manufacturer + "/")).Select(i => i.Split('/')[1])));
    }

    static ErrorID DRVAPI_GetInstrumentPortDefaults(ref PortSettings settings)
    {
        settings = new PortSettings(); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetInstrumentPortDefaults_Str(StringBuilder categoryBuffer, int categoryBuffer_len, StringBuilder baudBuffer, int baudBuffer_len, StringBuilder parityBuffer, int parityBuffer_len, StringBuilder dataBitsBuffer, int dataBitsBuffer_len, StringBuilder stopBitsBuffer, int stopBitsBuffer_len, StringBuilder flowControlBuffer, int flowControlBuffer_len)
    {
        Put(categoryBuffer, "Serial"); Put(baudBuffer, "38400"); Put(parityBuffer, "None"); Put(dataBitsBuffer, "8"); Put(stopBitsBuffer, "1");
        return Put(flowControlBuffer, "None");
    }

    static ErrorID DRVAPI_GetInstrumentPortOptions(ref PortOptions options)
    {
        options = new PortOptions(); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetInstrumentPortOptions_Str(StringBuilder categoriesBuffer, int categoriesBuffer_len, StringBuilder baudsBuffer, int baudsBuffer_len, StringBuilder paritiesBuffer, int paritiesBuffer_len, StringBuilder dataBitsBuffer, int dataBitsBuffer_len, StringBuilder stopBitsBuffer, int stopBitsBuffer_len, StringBuilder flowControlsBuffer, int flowControlsBuffer_len)
    {
        Put(categoriesBuffer, "Serial,Bluetooth"); Put(baudsBuffer, "4800,9600,19200,38400,57600,115200"); Put(paritiesBuffer, "None,Odd,Even");
        Put(dataBitsBuffer, "7,8"); Put(stopBitsBuffer, "1,2"); return Put(flowControlsBuffer, "None,RTS/CTS");
    }

    static ErrorID DRVAPI_GetInstrumentPortSettings(StringBuilder driverBuffer, int driverBuffer_len, StringBuilder deviceBuffer, int deviceBuffer_len, ref PortSettings settings)
    {
        Put(driverBuffer, Setting("Port.Driver")); Put(deviceBuffer, Setting("Port.Device")); settings = port_settings; return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetInstrumentPortSettings_Str(StringBuilder driverBuffer, int driverBuffer_len, StringBuilder deviceBuffer, int deviceBuffer_len, StringBuilder categoryBuffer, int categoryBuffer_len, StringBuilder baudBuffer, int baudBuffer_len, StringBuilder parityBuffer, int parityBuffer_len, StringBuilder dataBitsBuffer, int dataBitsBuffer_len, StringBuilder stopBitsBuffer, int stopBitsBuffer_len, StringBuilder flowControlBuffer, int flowControlBuffer_len)
    {
        Put(driverBuffer, Setting("Port.Driver")); Put(deviceBuffer, Setting("Port.Device")); Put(categoryBuffer, Setting("Port.Category")); Put(baudBuffer, Setting("Port.Baud"));
        Put(parityBuffer, Setting("Port.Parity")); Put(dataBitsBuffer, Setting("Port.DataBits")); Put(stopBitsBuffer, Setting("Port.StopBits"));
        return Put(flowControlBuffer, Setting("Port.FlowControl"));
    }

    static ErrorID DRVAPI_GetModemAPNPassword(StringBuilder password_sb, int password_sb_len)
    {
        return Put(password_sb, Setting("ModemAPNPassword"));
    }

    static ErrorID DRVAPI_GetModemAPNProviders(StringBuilder providers_sb, int providers_sb_len)
    {
        return Put(providers_sb, Options["ModemAPNProvider"]);
    }

    static ErrorID DRVAPI_GetModemAPNServer(StringBuilder server_sb, int server_sb_len)
    {
        return Put(server_sb, Setting("ModemAPNServer"));
    }

    static ErrorID DRVAPI_GetModemAPNUserName(StringBuilder username_sb, int username_sb_len)
    {
        return Put(username_sb, Setting("ModemAPNUserName"));
    }

    static ErrorID DRVAPI_GetModemAutoConnect(ref Int32 val)
    {
        val = (int)Double(Setting("ModemAutoConnect"), 0); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetModemBands(StringBuilder bands_sb, int bands_sb_len)
    {
        return Put(bands_sb, Options["ModemBand"]);
    }

    static ErrorID DRVAPI_GetModemCSDModes(StringBuilder csd_modes_sb, int csd_modes_sb_len)
    {
        return Put(csd_modes_sb, Options["ModemCSDMode"]);
    }

    static ErrorID DRVAPI_GetModemDNS(StringBuilder domain_name_server_sb, int domain_name_server_sb_len)
    {
        return Put(domain_name_server_sb, Setting("ModemDNS"));
    }

    static ErrorID DRVAPI_GetModemGPRSDial(StringBuilder gprs_dial_sb, int gprs_dial_sb_len)
    {
        return Put(gprs_dial_sb, Setting("ModemGPRSDial"));
    }

    static ErrorID DRVAPI_GetModemIPAndPort(StringBuilder ip_sb, int ip_sb_len, StringBuilder port_sb, int port_sb_len)
    {
        var parts = (Setting("ModemIPAndPort") + ":").Split(':'); Put(ip_sb, parts[0]); return Put(port_sb, parts[1]);
    }

    static ErrorID DRVAPI_GetModemIPAndPortCombined(StringBuilder ip_and_port_sb, int ip_and_port_sb_len)
    {
        return Put(ip_and_port_sb, Setting("ModemIPAndPortCombined"));
    }

    static ErrorID DRVAPI_GetModemPin(StringBuilder pin_sb, int pin_sb_len)
    {
        return Put(pin_sb, Setting("ModemPin"));
    }

    static ErrorID DRVAPI_GetModemProtocols(StringBuilder protocols_sb, int protocols_sb_len)
    {
        return Put(protocols_sb, Options["ModemProtocol"]);
    }

    static ErrorID DRVAPI_GetOSPortsOrDevices(string port_driver, StringBuilder namesBuffer, int namesBuffer_len, StringBuilder friendlyNamesBuffer, int friendlyNamesBuffer_len)
    {
        if (port_driver == "Bluetooth") { Put(friendlyNamesBuffer, Setting("Bluetooth.Devices")); return Put(namesBuffer, Setting("Bluetooth.Devices")); }
        Put(friendlyNamesBuffer, "COM1 (Serial),COM2 (Serial),COM3 (USB)"); return Put(namesBuffer, "COM1,COM2,COM3");
    }

    static ErrorID DRVAPI_GetPortCategoryOfPortDriver_Str(string port_driver_str, StringBuilder categoryBuffer, int categoryBuffer_len)
    {
        return Put(categoryBuffer, port_driver_str == "Bluetooth" ? "Bluetooth" : "Serial");
    }

    static ErrorID DRVAPI_GetPortDriverCategory(string port_driver, ref PortCategory category)
    {
        category = port_driver == "Bluetooth" ? PortCategory.PC_BLUETOOTH : PortCategory.PC_RS232; return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetPortDrivers(StringBuilder portsBuffer, int portsBuffer_len, uint port_category_filter)
    {
        return Put(portsBuffer, PortDrivers);
    }

    static ErrorID DRVAPI_GetPortDrivers_Str(StringBuilder portsBuffer, int portsBuffer_len, string port_category_filter_str)
    {
        return Put(portsBuffer, PortDrivers);
    }

    static ErrorID DRVAPI_GetPredefinedGPSAntennaManufacturers(StringBuilder b, int b_len)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetPredefinedGPSAntennaModels(string manufacturer, StringBuilder b, int b_len)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetRTKMessageType(StringBuilder b, int b_len)
    {
        return Put(b, Current("RTKMessageType"));
    }

    static ErrorID DRVAPI_GetRTKRadioBaudSetting_Str(StringBuilder rtk_radio_baud_str, int rtk_radio_baud_str_len)
    {
        return Put(rtk_radio_baud_str, Current("RTKBaud"));
    }

    static ErrorID DRVAPI_GetRTKRadioPortSetting_Str(StringBuilder rtk_radio_port_str, int rtk_radio_port_str_len)
    {
        return Put(rtk_radio_port_str, Current("RTKPort"));
    }

    static ErrorID DRVAPI_GetRadioBaseSN(ref Int32 base_sn)
    {
        base_sn = (int)Double(Setting("RadioBaseSN"), 0); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetRadioChannelSpacings(StringBuilder channel_spacings_sb, int channel_spacings_sb_len)
    {
        return Put(channel_spacings_sb, Options["RadioChannelSpacing"]);
    }

    static ErrorID DRVAPI_GetRadioChannels(StringBuilder channels_sb, int channels_sb_len)
    {
        return Put(channels_sb, Options["RadioChannel"]);
    }

    static ErrorID DRVAPI_GetRadioFirmwareVersion(StringBuilder firmware_version_sb, int firmware_version_sb_len)
    {
        return Put(firmware_version_sb, "1.0");
    }

    static ErrorID DRVAPI_GetRadioLocations(StringBuilder locations_sb, int locations_sb_len)
    {
        return Put(locations_sb, Options["RadioLocation"]);
    }

    static ErrorID DRVAPI_GetRadioModes(StringBuilder radio_modes_sb, int radio_modes_sb_len)
    {
        return Put(radio_modes_sb, Options["RadioMode"]);
    }

    static ErrorID DRVAPI_GetRadioModulationOptions(StringBuilder modulation_options_sb, int modulation_options_sb_len)
    {
        return Put(modulation_options_sb, Options["RadioModulation"]);
    }

    static ErrorID DRVAPI_GetRadioOrModemAutoGPZDAOnOff(ref Int32 val)
    {
        val = (int)Double(Setting("RadioOrModemAutoGPZDAOnOff"), 0); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetRadioOrModemAutoGSTAR1OnOff(ref Int32 val)
    {
        val = (int)Double(Setting("RadioOrModemAutoGSTAR1OnOff"), 0); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetRadioOrModemAutoGSTAR2OnOff(ref Int32 val)
    {
        val = (int)Double(Setting("RadioOrModemAutoGSTAR2OnOff"), 0); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetRadioOverTheAirBauds(StringBuilder ota_bauds_sb, int ota_bauds_sb_len)
    {
        return Put(ota_bauds_sb, Options["RadioOverTheAirBaud"]);
    }

    static ErrorID DRVAPI_GetRadioPowerManagementOptions(StringBuilder power_management_options_sb, int power_management_options_sb_len)
    {
        return Put(power_management_options_sb, Options["RadioPowerManagement"]);
    }

    static ErrorID DRVAPI_GetRadioPowerOptions(StringBuilder power_options_sb, int power_options_sb_len)
    {
        return Put(power_options_sb, Options["RadioPower"]);
    }

    static ErrorID DRVAPI_GetRadioPowerStatus(StringBuilder power_status_sb, int power_status_sb_len)
    {
        return Put(power_status_sb, "On");
    }

    static ErrorID DRVAPI_GetRadioProtocols(StringBuilder protocols_sb, int protocols_sb_len)
    {
        return Put(protocols_sb, Options["RadioProtocol"]);
    }

    static ErrorID DRVAPI_GetRadioRemoteAddresses(StringBuilder remote_addresses_sb, int remote_addresses_sb_len)
    {
        return Put(remote_addresses_sb, Options["RadioRemoteAddress"]);
    }

    static ErrorID DRVAPI_GetRadioSquelchOptions(StringBuilder squelches_sb, int squelches_sb_len)
    {
        return Put(squelches_sb, Options["RadioSquelch"]);
    }

    static ErrorID DRVAPI_GetRadioStationAddresses(StringBuilder station_addresses_sb, int station_addresses_sb_len)
    {
        return Put(station_addresses_sb, Options["RadioStationAddress"]);
    }

    static ErrorID DRVAPI_GetRecommendedAndFavoriteGPSAntennas(StringBuilder b, int b_len, StringBuilder b1, int b1_len)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetRecommendedGPSAntennas(StringBuilder b, int b_len, StringBuilder b1, int b1_len)
    {
        Put(b, Options["AntennaManufacturer"]); return Put(b1, Options["AntennaModel"]);
    }

    /// <summary>
    /// The list comes from the fixed Satellites table rather than from a receiver. Slots past its
    /// nine entries are left zeroed, and the azimuths move only as Reading advances reading_count.
    /// </summary>
    static ErrorID DRVAPI_GetSatInfo( [In, Out] VisibleSatStruct[] satinfo, int max_sats, STATUS_CALLBACK status)
    {
        if (!satinfo_stream) return ErrorID.ERR_NOT_LOGGING_DATA;
        for (int i = 0; i < max_sats && i < satinfo.Length; i++)
        {
            satinfo[i] = new VisibleSatStruct();
            if (i >= Satellites.Length) continue;
            // a constellation slowly turning over the receiver
            satinfo[i].prn = Satellites[i];
            satinfo[i].azi = (i * 47.0 + reading_count) % 360.0 * Math.PI / 180.0;
            satinfo[i].elv = (10.0 + (i * 23.0) % 75.0) * Math.PI / 180.0;
            satinfo[i].rising = i % 2 == 0 ? RisingStatus.RS_RISING : RisingStatus.RS_SETTING;
            satinfo[i].l1_sn = 35 + i % 15;
            satinfo[i].l2_sn = 30 + i % 12;
            satinfo[i].use = satinfo[i].elv > Double(Setting("GPSElevationMask"), 0.0) ? SatStatus.SAT_USED : SatStatus.SAT_NOT_USED;
        }
        return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetSavedInstrumentDriver(ref DriverAPIInstrumentType type, StringBuilder manufacturerBuffer, int manufacturerBuffer_len, StringBuilder modelBuffer, int modelBuffer_len)
    {
        return DRVAPI_GetCurrentSelectedDriver(ref type, manufacturerBuffer, manufacturerBuffer_len, modelBuffer, modelBuffer_len);
    }

    static ErrorID DRVAPI_GetSavedInstrumentDriverByType(DriverAPIInstrumentType type, StringBuilder manufacturerBuffer, int manufacturerBuffer_len, StringBuilder modelBuffer, int modelBuffer_len)
    {
        if (InstrumentType() != type) return ErrorID.ERR_NO_DRIVERS;
        Put(manufacturerBuffer, Setting("Instrument.Manufacturer")); return Put(modelBuffer, Setting("Instrument.Model"));
    }

    static ErrorID DRVAPI_GetSupportedRTKBauds(StringBuilder b, int b_len)
    {
        return Put(b, Options["RTKBaud"]);
    }

    static ErrorID DRVAPI_GetSupportedRTKMessageTypes(StringBuilder b, int b_len)
    {
        return Put(b, Options["RTKMessageType"]);
    }

    static ErrorID DRVAPI_GetSupportedRTKNetworkTypes(StringBuilder networks_sb, int networks_sb_len)
    {
        return Put(networks_sb, Options["RTKNetworkType"]);
    }

    static ErrorID DRVAPI_GetSupportedRTKPorts(StringBuilder b, int b_len)
    {
        return Put(b, Options["RTKPort"]);
    }

    static ErrorID DRVAPI_GetSupportedRadiosAndModems(StringBuilder b, int b_len)
    {
        return Put(b, Options["RadioOrModem"]);
    }

    static ErrorID DRVAPI_GetTotalStationAngles(ref TotalStationReading reading, STATUS_CALLBACK status)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetTotalStationOptions(ref TSOptions options)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetTotalStationReadingDist(ref TotalStationReading reading, STATUS_CALLBACK status)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetUserDefinedAntennaManufacturer(StringBuilder b1, int b1_len)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_GetVersion(ref int major, ref int minor)
    {
        major = 1; minor = 0; return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GuaranteeInstrumentCommunication(STATUS_CALLBACK status)
    {
        return Connected(status);
    }

    static ErrorID DRVAPI_HardResetReceiver(STATUS_CALLBACK status)
    {
        return Connected(status);
    }

    static int DRVAPI_IsBase()
    {
        return InstrumentType() == DriverAPIInstrumentType.INST_TYPE_GPS_BASE ? 1 : 0;
    }

    static int DRVAPI_IsCurrentRTKNetworkNTRIP()
    {
        return Current("RTKNetworkType") == "NTRIP" ? 1 : 0;
    }

    static int DRVAPI_IsCurrentRTKNetworkNone()
    {
        return Current("RTKNetworkType") == "None" ? 1 : 0;
    }

    static int DRVAPI_IsCurrentRadioOrModemDCInternet()
    {
        return Current("RadioOrModem") == "Data collector internet" ? 1 : 0;
    }

    static int DRVAPI_IsGPS()
    {
        return InstrumentType() == DriverAPIInstrumentType.INST_TYPE_GPS_ROVER || InstrumentType() == DriverAPIInstrumentType.INST_TYPE_GPS_BASE ? 1 : 0;
    }

    static int DRVAPI_IsHardResetReceiverSupported()
    {
        return 1;
    }

    static int DRVAPI_IsPredefinedGPSAntenna(string manufacturer)
    {
        // not simulated: the receiver answers that it does not support this
        return 0;
    }

    static int DRVAPI_IsRadioOrModemDCInternet(string name)
    {
        return name == "Data collector internet" ? 1 : 0;
    }

    static int DRVAPI_IsResetFactoryDefaultsSupported()
    {
        return 1;
    }

    static int DRVAPI_IsResetRTKSupported()
    {
        return 1;
    }

    static int DRVAPI_IsResetReceiverSupported()
    {
        return 1;
    }

    static int DRVAPI_IsRover()
    {
        return InstrumentType() == DriverAPIInstrumentType.INST_TYPE_GPS_ROVER ? 1 : 0;
    }

    static int DRVAPI_IsTotalStation()
    {
        return InstrumentType() == DriverAPIInstrumentType.INST_TYPE_TS ? 1 : 0;
    }

    static ErrorID DRVAPI_LoadInstrumentSettingsFromINI()
    {
        return LoadIni(InstrumentIni(), "Instrument.|Port.");
    }

    static ErrorID DRVAPI_LoadSettingsFromINI()
    {
        return LoadIni("driver.ini", "");
    }

    static ErrorID DRVAPI_PingInstrument(STATUS_CALLBACK status)
    {
        return Connected(status);
    }

    static ErrorID DRVAPI_ProcessCommand(CommandType command_type, STATUS_CALLBACK status)
    {
        return DRVAPI_AcceptsCommand(command_type) == 1 ? Connected(status) : ErrorID.ERR_NOT_SUPPORTED;
    }

    static int DRVAPI_RadioOrModemAcceptsCommand(CommandType command_type)
    {
        return 0;
    }

    static ErrorID DRVAPI_RadioOrModemEndSession(Int32 val, STATUS_CALLBACK status)
    {
        return Progress(status, val != 0 ? "Saving radio settings" : "Ending radio session");
    }

    static int DRVAPI_RadioOrModemIsModem()
    {
        return Current("RadioOrModem").Contains("Modem") ? 1 : 0;
    }

    static int DRVAPI_RadioOrModemIsRadio()
    {
        return Current("RadioOrModem").Contains("Radio") ? 1 : 0;
    }

    static ErrorID DRVAPI_RadioOrModemStartSession(STATUS_CALLBACK status)
    {
        return Connected(status);
    }

    static ErrorID DRVAPI_RemoveBluetoothDevice(string device_name)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_RemoveFavoriteGPSAntenna(string manufacturer, string model)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_ResetFactoryDefaults(STATUS_CALLBACK status)
    {
        return Connected(status);
    }

    static ErrorID DRVAPI_ResetRTK(STATUS_CALLBACK status)
    {
        return Connected(status);
    }

    static ErrorID DRVAPI_ResetReceiver(STATUS_CALLBACK status)
    {
        return Connected(status);
    }

    static ErrorID DRVAPI_SaveBluetoothChanges()
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_SaveFavoriteGPSAntennaChanges()
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_SaveInstrumentSettingsToINI()
    {
        return SaveIni(InstrumentIni(), "Instrument.|Port.");
    }

    static ErrorID DRVAPI_SaveSettingsToINI()
    {
        return SaveIni("driver.ini", "");
    }

    static ErrorID DRVAPI_SearchForBluetoothDevices(string port_driver, StringBuilder namesBuffer, int namesBuffer_len, STATUS_CALLBACK status)
    {
        ErrorID err = Progress(status, "Searching for Bluetooth devices");
        if (err != ErrorID.ERR_OK) return err;
        state["Bluetooth.Devices"] = "GNSS-" + Setting("Instrument.Model").Replace(" ", "") + "-0001";
        return Put(namesBuffer, Setting("Bluetooth.Devices"));
    }

    static ErrorID DRVAPI_SelectInstrumentDriver(DriverAPIInstrumentType inst_type, string manufacturer, string model)
    {
        if (!Instruments(inst_type).Contains(manufacturer + "/" + model)) return ErrorID.ERR_NOT_FOUND;
        state["Instrument.Type"] = inst_type.ToString(); state["Instrument.Manufacturer"] = manufacturer; state["Instrument.Model"] = model;
        return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_SendCachedGPSSettings(STATUS_CALLBACK status)
    {
        return Connected(status);
    }

    /// <summary>
    /// The reply is "$ACK," followed by the command itself, so "GETPOS" gets "$ACK,GETPOS", rather
    /// than anything an instrument sends back. The timeout and flush_errors arguments are ignored.
    /// </summary>
    static ErrorID DRVAPI_SendCommand(string cmd, StringBuilder resultBuffer, int resultBuffer_len, int timeout, int flush_errors, STATUS_CALLBACK status)
    {
        ErrorID err = Connected(status);
        if (err != ErrorID.ERR_OK) return err;
        // the receiver acknowledges a command; a read with no command finds nothing more to read
        if (cmd == "") return ErrorID.ERR_TIMEOUT;
        return Put(resultBuffer, "$ACK," + cmd);
    }

    static ErrorID DRVAPI_SendGPSAntenna(string manufacturer, string model, double ground_to_ARP, int slant, STATUS_CALLBACK status)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_SendGPSSettings(ref GPSSettings settings, STATUS_CALLBACK status)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_SendTotalStationSettings(ref TSSettings settings, STATUS_CALLBACK status)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_SetBluetoothDeviceFriendlyName(string device_name, string friendly_name)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_SetBluetoothDevicePin(string device_name, string pin)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_SetCachedGPSAntenna(string manufacturer, string model, double ground_to_ARP, int slant)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_SetCurrentRadioBaudAndPort(string baud, string port)
    {
        state["RTKBaud"] = baud; return Store("RTKPort", port);
    }

    static ErrorID DRVAPI_SetCurrentRadioOrModem(String name)
    {
        return Store("RadioOrModem", name);
    }

    static ErrorID DRVAPI_SetDCRadioOrModemRTKOutputPort(string port_driver, string port_name)
    {
        state["DCOutput.Driver"] = port_driver; return Store("DCOutput.Port", port_name);
    }

    static ErrorID DRVAPI_SetGPSAmbiguity(string current)
    {
        return Store("GPSAmbiguity", current);
    }

    static ErrorID DRVAPI_SetGPSAntennaSeparation(double antenna_separation)
    {
        return Store("GPSAntennaSeparation", Invariant(antenna_separation));
    }

    static ErrorID DRVAPI_SetGPSBaseBroadcastID(string base_broadcast_id)
    {
        int id;
        if (!int.TryParse(base_broadcast_id, out id) || id < 0 || id > 4095)
            return Fail(ErrorID.ERR_INVALID_ID, "A base broadcast ID is a number from 0 to 4095, not '" + base_broadcast_id + "'.");
        return Store("GPSBaseBroadcastID", id.ToString());
    }

    static ErrorID DRVAPI_SetGPSBasePosition(double lat, double lon, double elv_APC, STATUS_CALLBACK status)
    {
        state["Base.Position"] = Invariant(lat) + "," + Invariant(lon) + "," + Invariant(elv_APC); return Connected(status);
    }

    static ErrorID DRVAPI_SetGPSCooperativeTracking(int enable)
    {
        return Store("GPSCooperativeTracking", enable.ToString());
    }

    static ErrorID DRVAPI_SetGPSDGPSAgeLimit(int dgps_age_seconds)
    {
        return Store("GPSDGPSAgeLimit", dgps_age_seconds.ToString());
    }

    static ErrorID DRVAPI_SetGPSDGPSType(string current)
    {
        return Store("GPSDGPSType", current);
    }

    static ErrorID DRVAPI_SetGPSDynamics(string current)
    {
        return Store("GPSDynamics", current);
    }

    static ErrorID DRVAPI_SetGPSElevationMask(double current_radians)
    {
        return Store("GPSElevationMask", Invariant(current_radians));
    }

    static ErrorID DRVAPI_SetGPSEnablePortsBFAndEthernet(int enable)
    {
        return Store("GPSEnablePortsBFAndEthernet", enable.ToString());
    }

    static ErrorID DRVAPI_SetGPSMultipath(string current)
    {
        return Store("GPSMultipath", current);
    }

    static ErrorID DRVAPI_SetGPSPositionQualities(string current)
    {
        return Store("GPSPositionQualities", current);
    }

    static ErrorID DRVAPI_SetGPSPositionRate(string current)
    {
        return Store("GPSPositionRate", current);
    }

    static ErrorID DRVAPI_SetGPSRTKCalculation(string current)
    {
        return Store("GPSRTKCalculation", current);
    }

    static ErrorID DRVAPI_SetGPSRoverNonNetworkBaseID(string base_id, int use_any_base)
    {
        state["GPSRoverUseAnyBase"] = use_any_base.ToString(); return Store("GPSRoverNonNetworkBaseID", base_id);
    }

    static ErrorID DRVAPI_SetGPSUseGLONASS(int use_glonass)
    {
        return Store("GPSUseGLONASS", use_glonass.ToString());
    }

    static ErrorID DRVAPI_SetGPSUseGalileo(int use_galileo)
    {
        return Store("GPSUseGalileo", use_galileo.ToString());
    }

    static ErrorID DRVAPI_SetGPSUseSBAS(int use_sbas)
    {
        return Store("GPSUseSBAS", use_sbas.ToString());
    }

    static ErrorID DRVAPI_SetGPSVeriposRegion(string current)
    {
        return Store("GPSVeriposRegion", current);
    }

    static ErrorID DRVAPI_SetHorzCircle(double circle, STATUS_CALLBACK status)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_SetModemAPNPassword(string password)
    {
        return Store("ModemAPNPassword", password);
    }

    static ErrorID DRVAPI_SetModemAPNProvider(string provider)
    {
        return Store("ModemAPNProvider", provider);
    }

    static ErrorID DRVAPI_SetModemAPNServer(string server)
    {
        return Store("ModemAPNServer", server);
    }

    static ErrorID DRVAPI_SetModemAPNUserName(string username)
    {
        return Store("ModemAPNUserName", username);
    }

    static ErrorID DRVAPI_SetModemAutoConnect(Int32 val)
    {
        return Store("ModemAutoConnect", val.ToString());
    }

    static ErrorID DRVAPI_SetModemBand(string band)
    {
        return Store("ModemBand", band);
    }

    static ErrorID DRVAPI_SetModemCSDMode(string csd_mode)
    {
        return Store("ModemCSDMode", csd_mode);
    }

    static ErrorID DRVAPI_SetModemDNS(string domain_name_server)
    {
        return Store("ModemDNS", domain_name_server);
    }

    static ErrorID DRVAPI_SetModemGPRSDial(string gprs_dial)
    {
        return Store("ModemGPRSDial", gprs_dial);
    }

    static ErrorID DRVAPI_SetModemPin(string pin)
    {
        return Store("ModemPin", pin);
    }

    static ErrorID DRVAPI_SetModemProtocol(string protocol)
    {
        return Store("ModemProtocol", protocol);
    }

    static ErrorID DRVAPI_SetRTKMessageType(string current)
    {
        return Store("RTKMessageType", current);
    }

    static ErrorID DRVAPI_SetRTKPortSettings(ref PortSettings rtk_port)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_SetRadioBaseSN(Int32 base_sn)
    {
        return Store("RadioBaseSN", base_sn.ToString());
    }

    static ErrorID DRVAPI_SetRadioChannel(string channel)
    {
        return Store("RadioChannel", channel);
    }

    static ErrorID DRVAPI_SetRadioChannelSpacing(string channel_spacing)
    {
        return Store("RadioChannelSpacing", channel_spacing);
    }

    static ErrorID DRVAPI_SetRadioForwardErrorCorrection(Int32 val)
    {
        return Store("RadioForwardErrorCorrection", val.ToString());
    }

    static ErrorID DRVAPI_SetRadioFrequency(double frequency)
    {
        return Store("RadioFrequency", Invariant(frequency));
    }

    static ErrorID DRVAPI_SetRadioLocation(string location)
    {
        return Store("RadioLocation", location);
    }

    static ErrorID DRVAPI_SetRadioMode(string radio_mode)
    {
        return Store("RadioMode", radio_mode);
    }

    static ErrorID DRVAPI_SetRadioModulation(string modulation)
    {
        return Store("RadioModulation", modulation);
    }

    static ErrorID DRVAPI_SetRadioNetworkID(double network_id)
    {
        return Store("RadioNetworkID", Invariant(network_id));
    }

    static ErrorID DRVAPI_SetRadioOrModemAutoGPZDAOnOff(Int32 val)
    {
        return Store("RadioOrModemAutoGPZDAOnOff", val.ToString());
    }

    static ErrorID DRVAPI_SetRadioOrModemAutoGSTAR1OnOff(Int32 val)
    {
        return Store("RadioOrModemAutoGSTAR1OnOff", val.ToString());
    }

    static ErrorID DRVAPI_SetRadioOrModemAutoGSTAR2OnOff(Int32 val)
    {
        return Store("RadioOrModemAutoGSTAR2OnOff", val.ToString());
    }

    static ErrorID DRVAPI_SetRadioOverTheAirBaud(string over_the_air_baud_str)
    {
        return Store("RadioOverTheAirBaud", over_the_air_baud_str);
    }

    static ErrorID DRVAPI_SetRadioPower(string radio_power)
    {
        return Store("RadioPower", radio_power);
    }

    static ErrorID DRVAPI_SetRadioPowerManagement(string power_management)
    {
        return Store("RadioPowerManagement", power_management);
    }

    static ErrorID DRVAPI_SetRadioProtocol(string protocol)
    {
        return Store("RadioProtocol", protocol);
    }

    static ErrorID DRVAPI_SetRadioRemoteAddress(string remote_address)
    {
        return Store("RadioRemoteAddress", remote_address);
    }

    static ErrorID DRVAPI_SetRadioScrambling(Int32 val)
    {
        return Store("RadioScrambling", val.ToString());
    }

    static ErrorID DRVAPI_SetRadioSquelch(string squelch)
    {
        return Store("RadioSquelch", squelch);
    }

    static ErrorID DRVAPI_SetRadioStationAddress(string station_address)
    {
        return Store("RadioStationAddress", station_address);
    }

    static ErrorID DRVAPI_SetRoverPosition(double lat, double lon, double elv, STATUS_CALLBACK status)
    {
        state["Rover.Position"] = Invariant(lat) + "," + Invariant(lon) + "," + Invariant(elv); return Connected(status);
    }

    static ErrorID DRVAPI_SetSimulationSettings(double lat, double lon, double alt, GPSSimulationSource Src, string Playback_File)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_Shutdown()
    {
        StopStreams(); started = false; return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_StartNMEAOnCurrentPort(STATUS_CALLBACK status)
    {
        return Connected(status);
    }

    static ErrorID DRVAPI_StartPositionStream(STATUS_CALLBACK status)
    {
        position_stream = true; return Connected(status);
    }

    static ErrorID DRVAPI_StartPositionThread(ref IntPtr hNewLocationData, ref IntPtr hDeviceStateChange, STATUS_CALLBACK status)
    {
        ErrorID err = Connected(status);
        if (err != ErrorID.ERR_OK) return err;
        position_stream = true; new_location_event = hNewLocationData;
        // the thread signals each new position on the caller's event
        position_thread = new Timer(o => { EventWaitHandle ev; if (events.TryGetValue(new_location_event, out ev)) ev.Set(); }, null, 0, 1000);
        return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_StartSatInfoStream(STATUS_CALLBACK status)
    {
        satinfo_stream = true; return Connected(status);
    }

    static ErrorID DRVAPI_Startup(string exe_path, string cfg_path, int refresh_cache, STATUS_CALLBACK status)
    {
        app_path = exe_path; config_path = cfg_path; started = true; return Progress(status, "Starting driver");
    }

    static ErrorID DRVAPI_StopPositionStream(STATUS_CALLBACK status)
    {
        position_stream = false; return Progress(status, "Stopping position stream");
    }

    static ErrorID DRVAPI_StopPositionThread(STATUS_CALLBACK status)
    {
        StopStreams(); return Progress(status, "Stopping position thread");
    }

    static ErrorID DRVAPI_StopSatInfoStream(STATUS_CALLBACK status)
    {
        satinfo_stream = false; return Progress(status, "Stopping satellite stream");
    }

    static int DRVAPI_SupportsTurnAngleRelative()
    {
        // not simulated: the receiver answers that it does not support this
        return 0;
    }

    static int DRVAPI_SupportsTurnToAngleAbsolute()
    {
        // not simulated: the receiver answers that it does not support this
        return 0;
    }

    static ErrorID DRVAPI_TestBluetoothConnection(string port_driver, string device_name, STATUS_CALLBACK status)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_TurnAngleRelative(double horizontal_angle_rads, double zenith_angle_rads, STATUS_CALLBACK status)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_TurnDebugLoggingOff()
    {
        Log("debug logging off"); debug_log = null; return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_TurnDebugLoggingOn(string output, int delete_old_file, int close_every_write, int allow_cached_writes, int use_adaptive_flush, int log_comments_only, uint filter)
    {
        debug_log = output; Log("debug logging on, filter " + filter.ToString("X")); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_TurnToAngleAbsolute(double horizontal_angle_rads, double zenith_angle_rads, STATUS_CALLBACK status)
    {
        // not simulated: the receiver answers that it does not support this
        return ErrorID.ERR_NOT_SUPPORTED;
    }

    static ErrorID DRVAPI_WriteDebugComment(DebugFilter filter, string comment)
    {
        Log(filter + ": " + comment); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetRTKNetworkBases(StringBuilder bases_sb, int bases_sb_len)
    {
        return Put(bases_sb, DRVAPI_IsCurrentRTKNetworkNTRIP() == 1 ? Setting("NTRIP.Bases") : "");
    }

    static ErrorID DRVAPI_GetCurrentRTKNetworkBase(StringBuilder base_name_sb, int base_name_sb_len)
    {
        return Put(base_name_sb, Setting("NTRIP.Base"));
    }

    static ErrorID DRVAPI_GetNTRIPBaseInformation(string mountpoint, StringBuilder identifier, int identifier_len, StringBuilder shortID, int shortID_len, StringBuilder type, int type_len, StringBuilder format, int format_len, StringBuilder position, int position_len, StringBuilder misc, int misc_len, ref Int32 send_rover)
    {
        if (!Listed("NTRIP.Bases", mountpoint)) return ErrorID.ERR_NOT_FOUND;
        Put(identifier, Setting("NTRIP.Caster") + " " + mountpoint); Put(shortID, mountpoint.Substring(Math.Max(0, mountpoint.Length - 4)));
        Put(type, "RTCM 3"); Put(format, "RTCM3.2"); GPSReading at = Reading(); Put(position, Invariant(at.lat * 180 / Math.PI) + "," + Invariant(at.lon * 180 / Math.PI));
        Put(misc, Setting(CasterKey("Host"))); send_rover = 1; return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_SetCurrentRTKNetworkBase(string base_name)
    {
        if (!Listed("NTRIP.Bases", base_name)) return ErrorID.ERR_NOT_FOUND; return Store("NTRIP.Base", base_name);
    }

    static ErrorID DRVAPI_GetNTRIPCasters(StringBuilder casters_sb, int casters_sb_len)
    {
        return Put(casters_sb, Setting("NTRIP.Casters"));
    }

    static ErrorID DRVAPI_GetNTRIPCaster(StringBuilder caster_sb, int caster_sb_len)
    {
        return Put(caster_sb, Setting("NTRIP.Caster"));
    }

    static ErrorID DRVAPI_SetNTRIPCaster(string caster)
    {
        if (!Listed("NTRIP.Casters", caster)) return ErrorID.ERR_NOT_FOUND; return Store("NTRIP.Caster", caster);
    }

    static ErrorID DRVAPI_AddNTRIPCaster(string name)
    {
        if (name == "" || Listed("NTRIP.Casters", name)) return ErrorID.ERR_ERROR; state["NTRIP.Casters"] = Join(Setting("NTRIP.Casters"), name); return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_RenameNTRIPCaster(string new_name)
    {
        string old_name = Setting("NTRIP.Caster");
        if (new_name == "" || !Listed("NTRIP.Casters", old_name) || Listed("NTRIP.Casters", new_name)) return ErrorID.ERR_ERROR;
        state["NTRIP.Casters"] = string.Join(",", List("NTRIP.Casters").Select(c => c == old_name ? new_name : c));
        foreach (string key in state.Keys.Where(k => k.StartsWith("NTRIP." + old_name + ".")).ToList())
        {
            state["NTRIP." + new_name + key.Substring(6 + old_name.Length)] = state[key];
            state.Remove(key);
        }
        return Store("NTRIP.Caster", new_name);
    }

    static ErrorID DRVAPI_DeleteNTRIPCaster(string name)
    {
        if (!Listed("NTRIP.Casters", name)) return ErrorID.ERR_NOT_FOUND;
        state["NTRIP.Casters"] = string.Join(",", List("NTRIP.Casters").Where(c => c != name));
        if (Setting("NTRIP.Caster") == name) state["NTRIP.Caster"] = List("NTRIP.Casters").FirstOrDefault() ?? "";
        return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_GetNTRIPCasterHostAndPort(StringBuilder host_sb, int host_sb_len, StringBuilder port_sb, int port_sb_len)
    {
        Put(host_sb, Setting(CasterKey("Host"))); return Put(port_sb, Setting(CasterKey("Port")));
    }

    static ErrorID DRVAPI_SetNTRIPCasterHostAndPort(string host, string port)
    {
        state[CasterKey("Host")] = host; return Store(CasterKey("Port"), port);
    }

    static ErrorID DRVAPI_GetNTRIPCasterUserNameAndPassword(StringBuilder user_name_sb, int user_name_sb_len, StringBuilder password_sb, int password_sb_len)
    {
        Put(user_name_sb, Setting(CasterKey("User"))); return Put(password_sb, Setting(CasterKey("Password")));
    }

    static ErrorID DRVAPI_SetNTRIPCasterUserNameAndPassword(string user_name, string password)
    {
        state[CasterKey("User")] = user_name; return Store(CasterKey("Password"), password);
    }

    static ErrorID DRVAPI_LoadRTKNetworkBasesFromFile()
    {
        return LoadIni("driver.ini", "NTRIP.Bases");
    }

    /// <summary>
    /// No connection is made to the host, unlike an NTRIP source-table download. The caster's name,
    /// upper-cased with its spaces removed, is given the suffixes 01 to 03, so caster "My Net"
    /// gives MYNET01,MYNET02,MYNET03, and this list replaces any bases stored before.
    /// </summary>
    static ErrorID DRVAPI_DownloadBasesFromNTRIPCaster(STATUS_CALLBACK status)
    {
        if (Setting(CasterKey("Host")) == "") return ErrorID.ERR_NOT_FOUND;
        ErrorID err = Progress(status, "Downloading bases from " + Setting(CasterKey("Host")));
        if (err != ErrorID.ERR_OK) return err;
        // the caster's source table: one mountpoint per base of its network
        string prefix = Setting("NTRIP.Caster").ToUpperInvariant().Replace(" ", "");
        state["NTRIP.Bases"] = string.Join(",", Enumerable.Range(1, 3).Select(i => prefix + i.ToString("00")));
        return ErrorID.ERR_OK;
    }

    static ErrorID DRVAPI_SetCurrentRTKNetworkType(string network_type)
    {
        return Store("RTKNetworkType", network_type);
    }

    static ErrorID DRVAPI_ConnectRTK(STATUS_CALLBACK status)
    {
        if (DRVAPI_IsCurrentRTKNetworkNTRIP() == 1 && Setting("NTRIP.Base") == "") return ErrorID.ERR_NOT_FOUND;
        return Connected(status);
    }

    static ErrorID DRVAPI_GetRTKNetworkOptions(ref Int32 has_base, ref Int32 may_edit_base, ref Int32 net_access, ref Int32 may_edit_network)
    {
        bool ntrip = DRVAPI_IsCurrentRTKNetworkNTRIP() == 1;
        has_base = ntrip ? 1 : 0; may_edit_base = ntrip ? 1 : 0; net_access = DRVAPI_RadioOrModemIsModem(); may_edit_network = 1; return ErrorID.ERR_OK;
    }
}
