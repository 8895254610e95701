/*
 * Wraps a family of DRVAPI_ calls for an instrument driver so that no exception ever leaves these
 * methods; the calls cover startup, shutdown, paths, raw commands, debug logging, driver
 * selection, port setup, Bluetooth devices, and total station and GPS settings. Each wrapper
 * forwards its arguments and turns bools into 1 or 0 integer flags. For string outputs it
 * allocates fixed-capacity StringBuilder buffers, passes each buffer with its capacity, and copies
 * the text into the ref string only when the call returns ERR_OK. When a call throws, the
 * exception text goes to AddErrorString and the wrapper returns ERR_S, or false for the yes/no
 * queries.
 */
using System;
using System.Text;
using System.Windows.Forms;
using netDriverAPIClient;

/// <summary>
/// Pairs a Vertex value with a StringBuilder name. Both are public fields with no initializer, so
/// name is null until a caller assigns it.
/// </summary>
public class CircleVertex
{
    public Vertex v;
    public StringBuilder name;
}

public static partial class DRVAPI
{
    /// <summary>
    /// major and minor go to the call by reference and are written there directly. Unlike the
    /// string outputs further down, they are not held back until ERR_OK is returned.
    /// </summary>
    public static ErrorID GetVersion(ref int major, ref int minor)
    {
        // Any exception raised while making the call is caught here. Every ErrorID wrapper in this
        // class repeats the same shape, so callers only ever get a status value back and never a
        // thrown exception.
        try
        {
            return DRVAPI_GetVersion(ref major, ref minor);
        }
        catch (Exception ex)
        {
            // ex.ToString() carries the exception type, message and stack trace, so the recorded
            // entry holds more than the bare message.
            AddErrorString(ex.ToString());
            // ERR_S is the single status returned for every caught exception in this class. A
            // caller cannot tell it apart from an ERR_S that the call itself returned.
            return ErrorID.ERR_S;
        }
    }

    /// <summary>
    /// refresh_cache is narrowed to 1 or 0 because the call takes an integer flag. exe_path,
    /// cfg_path and the status callback are passed on unchanged, with no null or empty check here.
    /// </summary>
    public static ErrorID Startup(string exe_path, string cfg_path, bool refresh_cache, STATUS_CALLBACK status)
    {
        try
        {
            return DRVAPI_Startup(exe_path, cfg_path, refresh_cache ? 1 : 0, status);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetConfigurationPath(ref string path_str)
    {
        try
        {
            // The buffer has 1024 characters of room. Its Capacity is passed next to it so the
            // callee knows how many characters it may write.
            StringBuilder pathBuffer = new StringBuilder(1024);
            ErrorID result = DRVAPI_GetConfigurationPath(pathBuffer, pathBuffer.Capacity);
            // path_str is assigned only on ERR_OK. On any other status, or on an exception, the
            // caller's variable keeps whatever it held before, so it should be initialized before
            // the call.
            if (result == ErrorID.ERR_OK)
                path_str = pathBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetApplicationPath(ref string path_str)
    {
        try
        {
            // Uses the same 1024-character buffer and ERR_OK gate as GetConfigurationPath, but for
            // the application path.
            StringBuilder pathBuffer = new StringBuilder(1024);
            ErrorID result = DRVAPI_GetApplicationPath(pathBuffer, pathBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
                path_str = pathBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID Shutdown()
    {
        try
        {
            // Takes no arguments; the call's status is returned unchanged.
            return DRVAPI_Shutdown();
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SendCommand(string cmd, ref string result_str, int timeout, bool flush_errors, STATUS_CALLBACK status)
    {
        try
        {
            // The reply buffer holds only 128 characters, far smaller than the 1024 used for
            // paths. The reply's size is therefore bounded by this capacity, which is passed
            // alongside the buffer.
            StringBuilder resultBuffer = new StringBuilder(128);
            // timeout is passed through unchanged. flush_errors is converted to 1 or 0, in the
            // same position the call expects it.
            ErrorID result = DRVAPI_SendCommand(cmd, resultBuffer, resultBuffer.Capacity, timeout, flush_errors ? 1 : 0, status);
            if (result == ErrorID.ERR_OK)
                result_str = resultBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID TurnDebugLoggingOn(string output, bool delete_old_file, bool close_every_write, bool allow_cached_writes, bool use_adaptive_flush, bool log_comments_only, uint filter)
    {
        try
        {
            // The five bools are each mapped to 1 or 0 and passed in a fixed order after output,
            // followed by filter unchanged. Reordering these arguments would silently switch one
            // option for another.
            return DRVAPI_TurnDebugLoggingOn(output,
                delete_old_file ? 1 : 0,
                close_every_write ? 1 : 0,
                allow_cached_writes ? 1 : 0,
                use_adaptive_flush ? 1 : 0,
                log_comments_only ? 1 : 0,
                filter);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID TurnDebugLoggingOff()
    {
        try
        {
            return DRVAPI_TurnDebugLoggingOff();
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID WriteDebugComment(DebugFilter filter, string comment)
    {
        try
        {
            // The filter here is a DebugFilter value, while TurnDebugLoggingOn takes a plain uint
            // filter. Each is passed as-is without conversion.
            return DRVAPI_WriteDebugComment(filter, comment);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    /// <summary>
    /// This is the only wrapper that returns nothing. It reads the collected error text into a
    /// 1024-character buffer.
    /// </summary>
    public static void GetErrors(ref string errors)
    {
        try
        {
            StringBuilder errorBuffer = new StringBuilder(1024);
            DRVAPI_GetErrors(errorBuffer, errorBuffer.Capacity);
            // errors is assigned whatever the buffer holds after the call, with no status check,
            // because the call's result is not captured.
            errors = errorBuffer.ToString();
        }
        catch (Exception ex)
        {
            // When reading errors throws, the exception text itself becomes the output instead of
            // being passed to AddErrorString. The failure is reported straight to the caller.
            errors = ex.ToString();
        }
    }

    /// <summary>
    /// Every catch block in this class calls this method. Its own empty catch keeps an exception
    /// raised while recording an error from escaping through those catch blocks to the caller.
    /// </summary>
    public static void AddErrorString(string error_string)
    {
        try
        {
            DRVAPI_AddErrorString(error_string);
        }
        catch
        {
        }
    }

    public static ErrorID SaveInstrumentSettingsToINI()
    {
        try
        {
            // Save and load of instrument settings take no arguments here; whatever they read or
            // write is chosen by the call.
            return DRVAPI_SaveInstrumentSettingsToINI();
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID LoadInstrumentSettingsFromINI()
    {
        try
        {
            return DRVAPI_LoadInstrumentSettingsFromINI();
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetSavedInstrumentDriver(ref DriverAPIInstrumentType type, ref string manufacturer_str, ref string model_str)
    {
        try
        {
            // Two 128-character buffers receive manufacturer and model. type is passed by
            // reference and is written by the call regardless of the status, while the two strings
            // are copied only on ERR_OK.
            StringBuilder manufacturerBuffer = new StringBuilder(128);
            StringBuilder modelBuffer = new StringBuilder(128);
            ErrorID result = DRVAPI_GetSavedInstrumentDriver(ref type, manufacturerBuffer, manufacturerBuffer.Capacity, modelBuffer, modelBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                manufacturer_str = manufacturerBuffer.ToString();
                model_str = modelBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetSavedInstrumentDriverByType(DriverAPIInstrumentType type, ref string manufacturer_str, ref string model_str)
    {
        try
        {
            StringBuilder manufacturerBuffer = new StringBuilder(128);
            StringBuilder modelBuffer = new StringBuilder(128);
            // Here type is an input that picks which saved driver to look up. Only the
            // manufacturer and model strings come back, each gated on ERR_OK.
            ErrorID result = DRVAPI_GetSavedInstrumentDriverByType(type, manufacturerBuffer, manufacturerBuffer.Capacity, modelBuffer, modelBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                manufacturer_str = manufacturerBuffer.ToString();
                model_str = modelBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID LoadSettingsFromINI()
    {
        try
        {
            // Like the instrument variants above, this forwards with no arguments and returns the
            // call's status unchanged.
            return DRVAPI_LoadSettingsFromINI();
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SaveSettingsToINI()
    {
        try
        {
            return DRVAPI_SaveSettingsToINI();
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetInstrumentManufacturers(DriverAPIInstrumentType type, ref string manufacturers)
    {
        try
        {
            // The whole manufacturer list comes back as one string in a 1024-character buffer. Any
            // separator between entries is set by the callee, and this wrapper does not split it.
            StringBuilder manufacturersBuffer = new StringBuilder(1024);
            ErrorID result = DRVAPI_GetInstrumentManufacturers(type, manufacturersBuffer, manufacturersBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
                manufacturers = manufacturersBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetInstrumentModels(DriverAPIInstrumentType type, string manufacturer, ref string models)
    {
        try
        {
            StringBuilder modelsBuffer = new StringBuilder(1024);
            // manufacturer is forwarded as given with type, and the models come back as a single
            // string of at most the 1024-character capacity.
            ErrorID result = DRVAPI_GetInstrumentModels(type, manufacturer, modelsBuffer, modelsBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
                models = modelsBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SelectInstrumentDriver(DriverAPIInstrumentType inst_type, string manufacturer, string model)
    {
        try
        {
            // The three selection values are passed unchanged. Whether the combination is valid is
            // decided by the call, which reports it through the returned status.
            return DRVAPI_SelectInstrumentDriver(inst_type, manufacturer, model);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetCurrentSelectedDriver(ref DriverAPIInstrumentType type, ref string manufacturer, ref string model)
    {
        try
        {
            // Follows the same pattern as GetSavedInstrumentDriver: type is written by reference
            // directly, while manufacturer and model are copied only when the call returns ERR_OK.
            StringBuilder manufacturerBuffer = new StringBuilder(128);
            StringBuilder modelBuffer = new StringBuilder(128);
            ErrorID result = DRVAPI_GetCurrentSelectedDriver(ref type, manufacturerBuffer, manufacturerBuffer.Capacity, modelBuffer, modelBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                manufacturer = manufacturerBuffer.ToString();
                model = modelBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetInstrumentPortOptions(ref PortOptions options)
    {
        try
        {
            // options is filled by the call through the reference, with no ERR_OK gate.
            return DRVAPI_GetInstrumentPortOptions(ref options);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetInstrumentPortOptions_Str(ref string port_categories_str, ref string bauds_str, ref string parities_str, ref string data_bits_str, ref string stop_bits_str, ref string flow_controls_str)
    {
        try
        {
            // Port categories get a 128-character buffer; the other five option lists get 64
            // characters each.
            StringBuilder categoriesBuffer = new StringBuilder(128);
            StringBuilder baudsBuffer = new StringBuilder(64);
            StringBuilder paritiesBuffer = new StringBuilder(64);
            StringBuilder dataBitsBuffer = new StringBuilder(64);
            StringBuilder stopBitsBuffer = new StringBuilder(64);
            StringBuilder flowControlsBuffer = new StringBuilder(64);
            // Each buffer is followed by its own capacity, in the order categories, bauds,
            // parities, data bits, stop bits, flow controls. The pairs must stay aligned with the
            // call's parameters.
            ErrorID result = DRVAPI_GetInstrumentPortOptions_Str(
                categoriesBuffer, categoriesBuffer.Capacity,
                baudsBuffer, baudsBuffer.Capacity,
                paritiesBuffer, paritiesBuffer.Capacity,
                dataBitsBuffer, dataBitsBuffer.Capacity,
                stopBitsBuffer, stopBitsBuffer.Capacity,
                flowControlsBuffer, flowControlsBuffer.Capacity);
            // All six outputs are assigned together only on ERR_OK, so a failing call leaves every
            // one of them untouched rather than partly updated.
            if (result == ErrorID.ERR_OK)
            {
                port_categories_str = categoriesBuffer.ToString();
                bauds_str = baudsBuffer.ToString();
                parities_str = paritiesBuffer.ToString();
                data_bits_str = dataBitsBuffer.ToString();
                stop_bits_str = stopBitsBuffer.ToString();
                flow_controls_str = flowControlsBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetInstrumentPortDefaults(ref PortSettings settings)
    {
        try
        {
            // settings is written by reference by the call. As with GetInstrumentPortOptions,
            // there is no status gate.
            return DRVAPI_GetInstrumentPortDefaults(ref settings);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetInstrumentPortDefaults_Str(ref string port_category_str, ref string baud_str, ref string parity_str, ref string data_bits_str, ref string stop_bits_str, ref string flow_control_str)
    {
        try
        {
            // Uses the same buffer sizes as GetInstrumentPortOptions_Str: 128 for the category and
            // 64 for each single setting.
            StringBuilder categoryBuffer = new StringBuilder(128);
            StringBuilder baudBuffer = new StringBuilder(64);
            StringBuilder parityBuffer = new StringBuilder(64);
            StringBuilder dataBitsBuffer = new StringBuilder(64);
            StringBuilder stopBitsBuffer = new StringBuilder(64);
            StringBuilder flowControlBuffer = new StringBuilder(64);
            ErrorID result = DRVAPI_GetInstrumentPortDefaults_Str(
                categoryBuffer, categoryBuffer.Capacity,
                baudBuffer, baudBuffer.Capacity,
                parityBuffer, parityBuffer.Capacity,
                dataBitsBuffer, dataBitsBuffer.Capacity,
                stopBitsBuffer, stopBitsBuffer.Capacity,
                flowControlBuffer, flowControlBuffer.Capacity);
            // The six default strings are copied only on ERR_OK, all at once, in the same order
            // the buffers were passed.
            if (result == ErrorID.ERR_OK)
            {
                port_category_str = categoryBuffer.ToString();
                baud_str = baudBuffer.ToString();
                parity_str = parityBuffer.ToString();
                data_bits_str = dataBitsBuffer.ToString();
                stop_bits_str = stopBitsBuffer.ToString();
                flow_control_str = flowControlBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    /// <summary>
    /// The native status of this call is passed through. port_driver and port_or_device are
    /// assigned only on ERR_OK; settings is written by the native call.
    /// </summary>
    public static ErrorID GetInstrumentPortSettings(ref string port_driver, ref string port_or_device, ref PortSettings settings)
    {
        try
        {
            // The port driver and the port or device name each get a 128-character buffer, while
            // settings goes straight to the call by reference.
            StringBuilder driverBuffer = new StringBuilder(128);
            StringBuilder deviceBuffer = new StringBuilder(128);
            ErrorID result = DRVAPI_GetInstrumentPortSettings(driverBuffer, driverBuffer.Capacity, deviceBuffer, deviceBuffer.Capacity, ref settings);
            if (result == ErrorID.ERR_OK)
            {
                port_driver = driverBuffer.ToString();
                port_or_device = deviceBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    /// <summary>
    /// As in GetInstrumentPortSettings, the native status is passed through. All eight outputs are
    /// assigned together and only on ERR_OK.
    /// </summary>
    public static ErrorID GetInstrumentPortSettings_Str(ref string port_driver, ref string port_or_device, ref string port_category, ref string baud, ref string parity, ref string data_bits, ref string stop_bits, ref string flow_control)
    {
        try
        {
            // Eight buffers: 128 characters for driver, device and category, and 64 for each of
            // the five serial settings.
            StringBuilder driverBuffer = new StringBuilder(128);
            StringBuilder deviceBuffer = new StringBuilder(128);
            StringBuilder categoryBuffer = new StringBuilder(128);
            StringBuilder baudBuffer = new StringBuilder(64);
            StringBuilder parityBuffer = new StringBuilder(64);
            StringBuilder dataBitsBuffer = new StringBuilder(64);
            StringBuilder stopBitsBuffer = new StringBuilder(64);
            StringBuilder flowControlBuffer = new StringBuilder(64);
            // Buffer and capacity pairs follow the order of the ref parameters. Swapping two pairs
            // would write one setting's text into another's output.
            ErrorID result = DRVAPI_GetInstrumentPortSettings_Str(
                driverBuffer, driverBuffer.Capacity,
                deviceBuffer, deviceBuffer.Capacity,
                categoryBuffer, categoryBuffer.Capacity,
                baudBuffer, baudBuffer.Capacity,
                parityBuffer, parityBuffer.Capacity,
                dataBitsBuffer, dataBitsBuffer.Capacity,
                stopBitsBuffer, stopBitsBuffer.Capacity,
                flowControlBuffer, flowControlBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                port_driver = driverBuffer.ToString();
                port_or_device = deviceBuffer.ToString();
                port_category = categoryBuffer.ToString();
                baud = baudBuffer.ToString();
                parity = parityBuffer.ToString();
                data_bits = dataBitsBuffer.ToString();
                stop_bits = stopBitsBuffer.ToString();
                flow_control = flowControlBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID AssignInstrumentPort(string port_driver, string port_or_device, PortSettings settings)
    {
        try
        {
            // settings is taken by value and then handed to the call by reference. Anything the
            // call writes lands in the parameter, never in the caller's own variable, which is not
            // reassigned.
            return DRVAPI_AssignInstrumentPort(port_driver, port_or_device, ref settings);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID AssignInstrumentPort_Str(string port_driver, string port_or_device, string port_category, string baud, string parity, string data_bits, string stop_bits, string flow_control)
    {
        try
        {
            // All eight port values are passed as text, so any parsing or validation of values
            // such as baud or parity happens in the call.
            return DRVAPI_AssignInstrumentPort_Str(port_driver, port_or_device, port_category, baud, parity, data_bits, stop_bits, flow_control);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GuaranteeInstrumentCommunication(STATUS_CALLBACK status)
    {
        try
        {
            // The status callback is forwarded. The call's result alone says whether communication
            // was established.
            return DRVAPI_GuaranteeInstrumentCommunication(status);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID PingInstrument(STATUS_CALLBACK status)
    {
        try
        {
            // Same as GuaranteeInstrumentCommunication: only the status callback is passed in.
            return DRVAPI_PingInstrument(status);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetPortDrivers(ref string ports, uint port_category_filter)
    {
        try
        {
            // The driver list fits a 512-character buffer. port_category_filter is a uint passed
            // unchanged to narrow which drivers are listed.
            StringBuilder portsBuffer = new StringBuilder(512);
            ErrorID result = DRVAPI_GetPortDrivers(portsBuffer, portsBuffer.Capacity, port_category_filter);
            if (result == ErrorID.ERR_OK)
                ports = portsBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetPortDrivers_Str(ref string ports_str, string port_category_filter_str)
    {
        try
        {
            StringBuilder portsBuffer = new StringBuilder(512);
            // This is the string form of GetPortDrivers: the filter is given as text instead of a
            // uint, with the same 512-character buffer and ERR_OK gate.
            ErrorID result = DRVAPI_GetPortDrivers_Str(portsBuffer, portsBuffer.Capacity, port_category_filter_str);
            if (result == ErrorID.ERR_OK)
                ports_str = portsBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetPortDriverCategory(string port_driver, ref PortCategory category)
    {
        try
        {
            // category is written by reference directly by the call, with no ERR_OK gate.
            return DRVAPI_GetPortDriverCategory(port_driver, ref category);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetPortCategoryOfPortDriver_Str(string port_driver_str, ref string category_str)
    {
        try
        {
            // Although it returns a single category, this uses a 512-character buffer, and
            // category_str changes only on ERR_OK.
            StringBuilder categoryBuffer = new StringBuilder(512);
            ErrorID result = DRVAPI_GetPortCategoryOfPortDriver_Str(port_driver_str, categoryBuffer, categoryBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
                category_str = categoryBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetOSPortsOrDevices(string port_driver, ref string names_str, ref string friendly_names_str)
    {
        try
        {
            // Names get 512 characters and friendly names 1024. The two lists come back as
            // separate strings and are assigned together only on ERR_OK.
            StringBuilder namesBuffer = new StringBuilder(512);
            StringBuilder friendlyNamesBuffer = new StringBuilder(1024);
            ErrorID result = DRVAPI_GetOSPortsOrDevices(port_driver, namesBuffer, namesBuffer.Capacity, friendlyNamesBuffer, friendlyNamesBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                names_str = namesBuffer.ToString();
                friendly_names_str = friendlyNamesBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SearchForBluetoothDevices(string port_driver, ref string device_names, STATUS_CALLBACK status)
    {
        try
        {
            // The search results come back as one string in a 1024-character buffer. The status
            // callback is forwarded, and device_names is left alone unless the call returns
            // ERR_OK.
            StringBuilder namesBuffer = new StringBuilder(1024);
            ErrorID result = DRVAPI_SearchForBluetoothDevices(port_driver, namesBuffer, namesBuffer.Capacity, status);
            if (result == ErrorID.ERR_OK)
                device_names = namesBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID AddSearchedBluetoothDevice(string device_name)
    {
        try
        {
            // device_name is forwarded unchanged; adding and removing devices both return the
            // call's status directly.
            return DRVAPI_AddSearchedBluetoothDevice(device_name);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID RemoveBluetoothDevice(string device_name)
    {
        try
        {
            return DRVAPI_RemoveBluetoothDevice(device_name);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetBluetoothDeviceDetails(string device_name, ref string friendly_name, ref string pin, ref string address)
    {
        try
        {
            // friendly_name gets 128 characters, while pin and address get 64 each. All three are
            // copied only on ERR_OK.
            StringBuilder friendlyNameBuffer = new StringBuilder(128);
            StringBuilder pinBuffer = new StringBuilder(64);
            StringBuilder addressBuffer = new StringBuilder(64);
            ErrorID result = DRVAPI_GetBluetoothDeviceDetails(device_name, friendlyNameBuffer, friendlyNameBuffer.Capacity, pinBuffer, pinBuffer.Capacity, addressBuffer, addressBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                friendly_name = friendlyNameBuffer.ToString();
                pin = pinBuffer.ToString();
                address = addressBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SetBluetoothDeviceFriendlyName(string device_name, string friendly_name)
    {
        try
        {
            // Forwards the device name and the new friendly name; the call decides whether the
            // change is accepted.
            return DRVAPI_SetBluetoothDeviceFriendlyName(device_name, friendly_name);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SetBluetoothDevicePin(string device_name, string pin)
    {
        try
        {
            // Forwards the device name and the PIN text unchanged, with no formatting or length
            // check here.
            return DRVAPI_SetBluetoothDevicePin(device_name, pin);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SaveBluetoothChanges()
    {
        try
        {
            // SaveBluetoothChanges and DiscardBluetoothChanges differ in how they report: this one
            // returns the call's status.
            return DRVAPI_SaveBluetoothChanges();
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID DiscardBluetoothChanges()
    {
        try
        {
            // This call's result, if any, is not read.
            DRVAPI_DiscardBluetoothChanges();
            // ERR_OK is reported whenever the call returns without throwing.
            return ErrorID.ERR_OK;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID TestBluetoothConnection(string port_driver, string device_name, STATUS_CALLBACK status)
    {
        try
        {
            // Both the port driver and the device name are forwarded with the callback, so a
            // connection can be tested against a chosen driver.
            return DRVAPI_TestBluetoothConnection(port_driver, device_name, status);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static bool AcceptsCommand(CommandType command_type)
    {
        try
        {
            // A nonzero result from the call maps to true and zero maps to false.
            return DRVAPI_AcceptsCommand(command_type) != 0;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            // An exception also yields false, which a caller cannot tell apart from the command
            // simply not being accepted. The exception text is still recorded through
            // AddErrorString.
            return false;
        }
    }

    public static ErrorID ProcessCommand(CommandType command_type, STATUS_CALLBACK status)
    {
        try
        {
            return DRVAPI_ProcessCommand(command_type, status);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static bool IsTotalStation()
    {
        try
        {
            // The yes/no queries share one rule: nonzero means true, and both zero and an
            // exception mean false.
            return DRVAPI_IsTotalStation() != 0;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return false;
        }
    }

    public static bool IsGPS()
    {
        try
        {
            // Same nonzero-to-true mapping as IsTotalStation, for the GPS query.
            return DRVAPI_IsGPS() != 0;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return false;
        }
    }

    public static bool IsGPSRover()
    {
        try
        {
            // This public name differs from the call it makes: IsGPSRover calls DRVAPI_IsRover.
            return DRVAPI_IsRover() != 0;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return false;
        }
    }

    public static bool IsGPSBase()
    {
        try
        {
            // Likewise, IsGPSBase calls DRVAPI_IsBase.
            return DRVAPI_IsBase() != 0;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return false;
        }
    }

    public static ErrorID GetBatteryStatus(ref int battery_a, ref int battery_b, ref int battery_ext, STATUS_CALLBACK status)
    {
        try
        {
            // The three battery values are passed by reference and written directly by the call,
            // so they are not gated on ERR_OK the way the string outputs are.
            return DRVAPI_GetBatteryStatus(ref battery_a, ref battery_b, ref battery_ext, status);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetTotalStationOptions(ref TSOptions options)
    {
        try
        {
            // options is filled in by the call through the reference.
            return DRVAPI_GetTotalStationOptions(ref options);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetDefaultTotalStationSettings(ref TSSettings settings)
    {
        try
        {
            // The defaults are written into settings by reference, with the call's status passed
            // through.
            return DRVAPI_GetDefaultTotalStationSettings(ref settings);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SendTotalStationSettings(ref TSSettings settings, STATUS_CALLBACK status)
    {
        try
        {
            // settings is passed by reference, so any value the call writes back into it becomes
            // visible in the caller's variable.
            return DRVAPI_SendTotalStationSettings(ref settings, status);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetCurrentTotalStationsSettings(ref TSSettings settings)
    {
        try
        {
            // The current settings are read into the caller's settings through the reference, with
            // no status gate.
            return DRVAPI_GetCurrentTotalStationsSettings(ref settings);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetGPSOptions(ref GPSOptions options)
    {
        try
        {
            // GPS options are filled in by reference, following the same pattern as
            // GetTotalStationOptions.
            return DRVAPI_GetGPSOptions(ref options);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetDefaultGPSSettings(ref GPSSettings settings)
    {
        try
        {
            // The GPS defaults are written into settings by reference.
            return DRVAPI_GetDefaultGPSSettings(ref settings);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SetRTKPortSettings(PortSettings rtk_port)
    {
        try
        {
            // rtk_port is a by-value parameter handed to the call by reference, so the caller's
            // variable is never reassigned by this method.
            return DRVAPI_SetRTKPortSettings(ref rtk_port);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SendGPSSettings(ref GPSSettings settings, STATUS_CALLBACK status)
    {
        try
        {
            // As with SendTotalStationSettings, the caller's settings variable is exposed by
            // reference to the call, along with the status callback.
            return DRVAPI_SendGPSSettings(ref settings, status);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetCurrentGPSSettings(ref GPSSettings settings)
    {
        try
        {
            // Reads the current GPS settings into the caller's variable by reference.
            return DRVAPI_GetCurrentGPSSettings(ref settings);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetGPSPositionRate(ref string label, ref string options, ref string current)
    {
        try
        {
            // The label and current value get 64 characters each, and the option list gets 512.
            // All three are copied only on ERR_OK.
            StringBuilder labelBuffer = new StringBuilder(64);
            StringBuilder optionsBuffer = new StringBuilder(512);
            StringBuilder currentBuffer = new StringBuilder(64);
            ErrorID result = DRVAPI_GetGPSPositionRate(labelBuffer, labelBuffer.Capacity, optionsBuffer, optionsBuffer.Capacity, currentBuffer, currentBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                label = labelBuffer.ToString();
                options = optionsBuffer.ToString();
                current = currentBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SetGPSPositionRate(string current)
    {
        try
        {
            // current is passed as text, so the caller supplies one of the option strings in the
            // form the call accepts.
            return DRVAPI_SetGPSPositionRate(current);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetGPSElevationMask(ref string label, ref double current_radians)
    {
        try
        {
            // Only the label is buffered here. current_radians is passed by reference and is
            // written by the call even when the label is not copied.
            StringBuilder labelBuffer = new StringBuilder(64);
            ErrorID result = DRVAPI_GetGPSElevationMask(labelBuffer, labelBuffer.Capacity, ref current_radians);
            if (result == ErrorID.ERR_OK)
                label = labelBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SetGPSElevationMask(double current_radians)
    {
        try
        {
            // The mask is passed as a double in radians, without any conversion in this wrapper.
            return DRVAPI_SetGPSElevationMask(current_radians);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetGPSDGPSType(ref string label, ref string options, ref string current)
    {
        try
        {
            // Same label, options and current layout as GetGPSPositionRate, with buffers of 64,
            // 512 and 64 characters.
            StringBuilder labelBuffer = new StringBuilder(64);
            StringBuilder optionsBuffer = new StringBuilder(512);
            StringBuilder currentBuffer = new StringBuilder(64);
            ErrorID result = DRVAPI_GetGPSDGPSType(labelBuffer, labelBuffer.Capacity, optionsBuffer, optionsBuffer.Capacity, currentBuffer, currentBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                label = labelBuffer.ToString();
                options = optionsBuffer.ToString();
                current = currentBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SetGPSDGPSType(string current)
    {
        try
        {
            // The DGPS type is set by its text value; the call's status is returned unchanged.
            return DRVAPI_SetGPSDGPSType(current);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetGPSDGPSAgeLimit(ref string label, ref int dgps_age_seconds)
    {
        try
        {
            // The label is copied only on ERR_OK, while dgps_age_seconds is written by reference
            // directly by the call.
            StringBuilder labelBuffer = new StringBuilder(64);
            ErrorID result = DRVAPI_GetGPSDGPSAgeLimit(labelBuffer, labelBuffer.Capacity, ref dgps_age_seconds);
            if (result == ErrorID.ERR_OK)
                label = labelBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SetGPSDGPSAgeLimit(int dgps_age_seconds)
    {
        try
        {
            // The age limit is passed as an int number of seconds, unchanged.
            return DRVAPI_SetGPSDGPSAgeLimit(dgps_age_seconds);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetGPSVeriposRegion(ref string label, ref string options, ref string current)
    {
        try
        {
            // Same label, options and current pattern as the other GPS option getters, with the
            // same 64, 512 and 64 buffer sizes.
            StringBuilder labelBuffer = new StringBuilder(64);
            StringBuilder optionsBuffer = new StringBuilder(512);
            StringBuilder currentBuffer = new StringBuilder(64);
            ErrorID result = DRVAPI_GetGPSVeriposRegion(labelBuffer, labelBuffer.Capacity, optionsBuffer, optionsBuffer.Capacity, currentBuffer, currentBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                label = labelBuffer.ToString();
                options = optionsBuffer.ToString();
                current = currentBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SetGPSVeriposRegion(string current)
    {
        try
        {
            // The region is chosen by its text value, forwarded unchanged.
            return DRVAPI_SetGPSVeriposRegion(current);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetGPSAntennaSeparation(ref string label, ref double antenna_separation)
    {
        try
        {
            // The label is gated on ERR_OK, but antenna_separation is written by reference by the
            // call regardless of the status.
            StringBuilder labelBuffer = new StringBuilder(64);
            ErrorID result = DRVAPI_GetGPSAntennaSeparation(labelBuffer, labelBuffer.Capacity, ref antenna_separation);
            if (result == ErrorID.ERR_OK)
                label = labelBuffer.ToString();
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SetGPSAntennaSeparation(double antenna_separation)
    {
        try
        {
            // The separation is passed as a double with no range check here.
            return DRVAPI_SetGPSAntennaSeparation(antenna_separation);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetGPSAmbiguity(ref string label, ref string options, ref string current)
    {
        try
        {
            // Uses the same three-buffer layout: label 64, options 512 and current 64 characters,
            // all copied together on ERR_OK.
            StringBuilder labelBuffer = new StringBuilder(64);
            StringBuilder optionsBuffer = new StringBuilder(512);
            StringBuilder currentBuffer = new StringBuilder(64);
            ErrorID result = DRVAPI_GetGPSAmbiguity(labelBuffer, labelBuffer.Capacity, optionsBuffer, optionsBuffer.Capacity, currentBuffer, currentBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                label = labelBuffer.ToString();
                options = optionsBuffer.ToString();
                current = currentBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SetGPSAmbiguity(string current)
    {
        try
        {
            // Sets the ambiguity option by its text value.
            return DRVAPI_SetGPSAmbiguity(current);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetGPSRTKCalculation(ref string label, ref string options, ref string current)
    {
        try
        {
            // Uses the same label, options and current triple as the other GPS getters; nothing is
            // assigned unless the call returns ERR_OK.
            StringBuilder labelBuffer = new StringBuilder(64);
            StringBuilder optionsBuffer = new StringBuilder(512);
            StringBuilder currentBuffer = new StringBuilder(64);
            ErrorID result = DRVAPI_GetGPSRTKCalculation(labelBuffer, labelBuffer.Capacity, optionsBuffer, optionsBuffer.Capacity, currentBuffer, currentBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                label = labelBuffer.ToString();
                options = optionsBuffer.ToString();
                current = currentBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID SetGPSRTKCalculation(string current)
    {
        try
        {
            // Sets the RTK calculation option by its text value; the call's status is returned.
            return DRVAPI_SetGPSRTKCalculation(current);
        }
        catch (Exception ex)
        {
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }

    public static ErrorID GetGPSMultipath(ref string label, ref string options, ref string current)
    {
        try
        {
            // The multipath getter follows the shared pattern: 64, 512 and 64 character buffers,
            // with all three outputs written only on ERR_OK.
            StringBuilder labelBuffer = new StringBuilder(64);
            StringBuilder optionsBuffer = new StringBuilder(512);
            StringBuilder currentBuffer = new StringBuilder(64);
            ErrorID result = DRVAPI_GetGPSMultipath(labelBuffer, labelBuffer.Capacity, optionsBuffer, optionsBuffer.Capacity, currentBuffer, currentBuffer.Capacity);
            if (result == ErrorID.ERR_OK)
            {
                label = labelBuffer.ToString();
                options = optionsBuffer.ToString();
                current = currentBuffer.ToString();
            }
            return result;
        }
        catch (Exception ex)
        {
            // As in every wrapper above, the exception text is recorded before ERR_S is returned,
            // so the failure can still be read back later through GetErrors.
            AddErrorString(ex.ToString());
            return ErrorID.ERR_S;
        }
    }
}
