using System;
using System.Runtime.InteropServices;
using System.Text;
using netDriverAPIClient;

/// <summary>
/// This class provides wrapper/convenience functions for those driver API functions 
/// that need a bit of help calling. These wrappers handle just the conversions
/// for some kinds of parameters to make them easier for .Net applications to 
/// work with.
/// </summary>
public static partial class DRVAPI
{

  /// <summary>
  /// Sets the current GPS multipath value.
  /// </summary>
  /// <param name="current">The current.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetGPSMultipath(string current)
  {
    try
    {
      return DRVAPI_SetGPSMultipath(current);
    }
    catch (Exception ex)
    {
      // Any exception from the native call is logged through AddErrorString and converted to
      // ERR_S. Callers therefore see failures only as an ErrorID, never as a thrown exception. The
      // same pattern repeats in every wrapper below.
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }
  /// <summary>
  /// Gets the values for the GPS Dynamics setting.
  /// </summary>
  /// <param name="label">The label that describes this setting, for use on the form.</param>
  /// <param name="options">The formatted string containing all available option, separated from each other with the '|' character.</param>
  /// <param name="current">The currentl selected option.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID GetGPSDynamics(ref string label, ref string options, ref string current)
  {
    try
    {
      // Each buffer goes to the native side together with its Capacity as the size it may fill.
      // That is 64 for the label and the current value, and 512 for the '|'-separated option list.
      StringBuilder label_built = new StringBuilder(64);
      StringBuilder options_built = new StringBuilder(512);
      StringBuilder current_built = new StringBuilder(64);
      ErrorID err = DRVAPI_GetGPSDynamics(label_built, label_built.Capacity,
        options_built, options_built.Capacity,
        current_built, current_built.Capacity);
      // Outputs are copied only on ERR_OK. On any failure, label, options and current keep
      // whatever the caller passed in, which is why these are ref rather than out.
      if (err == ErrorID.ERR_OK)
      {
        label = label_built.ToString();
        options = options_built.ToString();
        current = current_built.ToString();
      }
      return err;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sets the value from the GPS Dynamics setting.
  /// </summary>
  /// <param name="current">The current value to set.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetGPSDynamics(string current)
  {
    try
    {
      return DRVAPI_SetGPSDynamics(current);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Gets the values for the GPS Position Qualities setting.
  /// </summary>
  /// <param name="label">The label that describes this setting, for use on the form.</param>
  /// <param name="options">The formatted string containing all available option, separated from each other with the '|' character.</param>
  /// <param name="current">The currentl selected option.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID GetGPSPositionQualities(ref string label, ref string options, ref string current)
  {

    try
    {
      // Same buffer sizes as GetGPSDynamics: 64 for label and current, 512 for the option list.
      StringBuilder label_built = new StringBuilder(64);
      StringBuilder options_built = new StringBuilder(512);
      StringBuilder current_built = new StringBuilder(64);
      ErrorID err = DRVAPI_GetGPSPositionQualities(label_built, label_built.Capacity,
        options_built, options_built.Capacity,
        current_built, current_built.Capacity);
      // On failure the caller's three strings are left untouched.
      if (err == ErrorID.ERR_OK)
      {
        label = label_built.ToString();
        options = options_built.ToString();
        current = current_built.ToString();
      }
      return err;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sets the value from the GPS Position Qualities setting.
  /// </summary>
  /// <param name="current">The current value to set.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetGPSPositionQualities(string current)
  {
    try
    {
      return DRVAPI_SetGPSPositionQualities(current);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Gets the bool values for the GPS based on the available options for Ports B & F and Ethernet.
  /// </summary>
  /// <param name="label">The label that describes this setting, for use on the form.</param>
  /// <param name="is_option">If this setting is available.</param>
  /// <param name="current">The currentl selected option.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID GetGPSEnablePortsBFAndEthernet(ref string label, ref bool is_option, ref bool current)
  {
    try
    {
      StringBuilder label_built = new StringBuilder(64);

      // ref arguments must be definitely assigned, hence the zero start values. The native side
      // reports both flags as ints.
      int is_option_int = 0;
      int current_int = 0;
      ErrorID err = DRVAPI_GetGPSEnablePortsBFAndEthernet(label_built, label_built.Capacity,
        ref is_option_int,
        ref current_int);
      if (err == ErrorID.ERR_OK)
      {
        label = label_built.ToString();
        // Any nonzero int counts as true, not just 1.
        is_option = (is_option_int != 0);
        current = (current_int != 0);
      }
      return err;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sets the value from the GPS based on the available options for Ports B & F and Ethernet.
  /// </summary>
  /// <param name="enable">The current value to set.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetGPSEnablePortsBFAndEthernet(bool enable)
  {
    try
    {
      // The native side takes the flag as an int, so true is sent as 1 and false as 0.
      return DRVAPI_SetGPSEnablePortsBFAndEthernet(enable ? 1 : 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Gets the boolean value for GPS Cooperative Tracking.
  /// </summary>
  /// <param name="label">The label that describes this setting, for use on the form.</param>
  /// <param name="is_option">If this setting is available.</param>
  /// <param name="current">The currentl selected option.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID GetGPSCooperativeTracking(ref string label, ref bool is_option, ref bool current)
  {
    try
    {
      StringBuilder label_built = new StringBuilder(64);
      int is_option_int = 0;
      int current_int = 0;
      ErrorID err = DRVAPI_GetGPSCooperativeTracking(label_built, label_built.Capacity,
        ref is_option_int,
        ref current_int);
      if (err == ErrorID.ERR_OK)
      {
        label = label_built.ToString();
        is_option = (is_option_int != 0);
        current = (current_int != 0);
      }
      return err;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sets the value from the GPS Cooperative Tracking setting.
  /// </summary>
  /// <param name="enable">The current value to set.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetGPSCooperativeTracking(bool enable)
  {
    try
    {
      // true is sent as 1, false as 0.
      return DRVAPI_SetGPSCooperativeTracking(enable ? 1 : 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Gets the boolean value for GPS UseSBASt.
  /// </summary>
  /// <param name="label">The label that describes this setting, for use on the form.</param>
  /// <param name="is_option">If this setting is available.</param>
  /// <param name="current">The currentl selected option.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID GetGPSUseSBAS(ref string label, ref bool is_option, ref bool current)
  {
    try
    {
      StringBuilder label_built = new StringBuilder(64);

      int is_option_int = 0;
      int current_int = 0;
      ErrorID err = DRVAPI_GetGPSUseSBAS(label_built, label_built.Capacity,
        ref is_option_int,
        ref current_int);
      // label and both flags are assigned together and only on ERR_OK. On failure all three keep
      // the caller's values.
      if (err == ErrorID.ERR_OK)
      {
        label = label_built.ToString();
        is_option = (is_option_int != 0);
        current = (current_int != 0);
      }
      return err;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sets the value from the GPS UseSBAS setting.
  /// </summary>
  /// <param name="use_sbas">The current value to set.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetGPSUseSBAS(bool use_sbas)
  {
    try
    {
      // true is sent as 1, false as 0.
      return DRVAPI_SetGPSUseSBAS(use_sbas ? 1 : 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Gets the boolean value for GPS UseGLONASS.
  /// </summary>
  /// <param name="label">The label that describes this setting, for use on the form.</param>
  /// <param name="is_option">If this setting is available.</param>
  /// <param name="current">The currentl selected option.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID GetGPSUseGLONASS(ref string label, ref bool is_option, ref bool current)
  {
    try
    {
      StringBuilder label_built = new StringBuilder(64);

      int is_option_int = 0;
      int current_int = 0;
      ErrorID err = DRVAPI_GetGPSUseGLONASS(label_built, label_built.Capacity,
        ref is_option_int,
        ref current_int);
      if (err == ErrorID.ERR_OK)
      {
        label = label_built.ToString();
        is_option = (is_option_int != 0);
        current = (current_int != 0);
      }
      return err;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sets the value for the GPS UseGLONASS setting.
  /// </summary>
  /// <param name="use_glonass">The current value to set.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetGPSUseGLONASS(bool use_glonass)
  {
    try
    {
      // true is sent as 1, false as 0.
      return DRVAPI_SetGPSUseGLONASS(use_glonass ? 1 : 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Gets the boolean value for GPS UseGalileo.
  /// </summary>
  /// <param name="label">The label that describes this setting, for use on the form.</param>
  /// <param name="is_option">If this setting is available.</param>
  /// <param name="current">The currentl selected option.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID GetGPSUseGalileo(ref string label, ref bool is_option, ref bool current)
  {
    try
    {
      StringBuilder label_built = new StringBuilder(64);

      int is_option_int = 0;
      int current_int = 0;
      ErrorID err = DRVAPI_GetGPSUseGalileo(label_built, label_built.Capacity,
        ref is_option_int,
        ref current_int);
      if (err == ErrorID.ERR_OK)
      {
        label = label_built.ToString();
        is_option = (is_option_int != 0);
        current = (current_int != 0);
      }
      return err;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sets the value for the GPS UseGalileo setting.
  /// </summary>
  /// <param name="use_galileo">The current value to set.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetGPSUseGalileo(bool use_galileo)
  {
    try
    {
      // true is sent as 1, false as 0.
      return DRVAPI_SetGPSUseGalileo(use_galileo ? 1 : 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Gets the current RTK Radio Port setting as a string.
  /// </summary>
  /// <param name="rtk_radio_port">out. The current RTK radio port setting.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID GetRTKRadioPortSetting_Str(ref string rtk_radio_port)
  {
    try
    {
      StringBuilder rtk_radio_port_str = new StringBuilder(64);
      // The native result is discarded here. rtk_radio_port is always overwritten with the
      // buffer's contents, and ERR_OK is returned unless the call throws. If the native side
      // writes nothing, the caller gets an empty string, not its old value.
      DRVAPI_GetRTKRadioPortSetting_Str(rtk_radio_port_str, rtk_radio_port_str.Capacity);
      rtk_radio_port = rtk_radio_port_str.ToString();
      return ErrorID.ERR_OK;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Gets the current RTKRadio Baud setting as a string.
  /// </summary>
  /// <param name="rtk_radio_baud">out.The current RTKRadio Baud sting.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID GetRTKRadioBaudSetting_Str(ref string rtk_radio_baud)
  {
    try
    {
      StringBuilder rtk_radio_baud_str = new StringBuilder(64);
      // As with the port setting, the native result is not inspected. rtk_radio_baud is always
      // overwritten, and ERR_OK is returned unless an exception occurs.
      DRVAPI_GetRTKRadioBaudSetting_Str(rtk_radio_baud_str, rtk_radio_baud_str.Capacity);
      rtk_radio_baud = rtk_radio_baud_str.ToString();
      return ErrorID.ERR_OK;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sets the Current Radio Baud and Port.
  /// </summary>
  /// <param name="baud">The baud.</param>
  /// <param name="port">The port.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetCurrentRadioBaudAndPort(string baud, string port)
  {
    try
    {
      return DRVAPI_SetCurrentRadioBaudAndPort(baud, port);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Gets the GPS Rover Non Network Base ID.
  /// </summary>
  /// <param name="base_id">The base ID, out.The value of the Base ID</param>
  /// <param name="use_any_base">out.True if the receiver is set to use any base channel.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID GetGPSRoverNonNetworkBaseID(ref string base_id, ref bool use_any_base)
  {
    try
    {
      StringBuilder base_id_str = new StringBuilder(64);
      int use_any_base_int = 0;
      // The native result is not inspected. base_id is always overwritten, and use_any_base
      // becomes false whenever the native side leaves the int at its starting 0.
      DRVAPI_GetGPSRoverNonNetworkBaseID(base_id_str, base_id_str.Capacity,
        ref use_any_base_int);
      base_id = base_id_str.ToString();
      use_any_base = (use_any_base_int != 0);
      return ErrorID.ERR_OK;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sets the GPS Rover Non-Network Base ID.
  /// </summary>
  /// <param name="base_id">The base id.</param>
  /// <param name="use_any_base">True if the receiver should be set to use any base channel.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetGPSRoverNonNetworkBaseID(string base_id, bool use_any_base)
  {
    try
    {
      // use_any_base is sent as 1 or 0 alongside the base ID string.
      return DRVAPI_SetGPSRoverNonNetworkBaseID(base_id, (use_any_base ? 1 : 0));
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Gets the GPS Base Broadcast ID value.
  /// </summary>
  /// <param name="base_broadcast_id">The base ID</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID GetGPSBaseBroadcastID(ref string base_broadcast_id)
  {
    try
    {
      StringBuilder base_broadcast_id_str = new StringBuilder(64);
      // The native result is not inspected. base_broadcast_id is always overwritten, and ERR_OK is
      // returned unless the call throws.
      DRVAPI_GetGPSBaseBroadcastID(base_broadcast_id_str, base_broadcast_id_str.Capacity);
      base_broadcast_id = base_broadcast_id_str.ToString();
      return ErrorID.ERR_OK;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sets the rover position.
  /// </summary>
  /// <param name="lat">The latitude, in degrees.</param>
  /// <param name="lon">The longitude, in degrees.</param>
  /// <param name="elv">The elevation, in meters.</param>
  /// <param name="status">A status callback, instance of STATUS_CALLBACK</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetRoverPosition(double lat, double lon, double elv, STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_SetRoverPosition(lat, lon, elv, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sets the GPS Base Broadcast ID.
  /// </summary>
  /// <param name="base_broadcast_id">The base broadcast id.</param>
  /// <returns>The ErrorID of the Function</returns>
  public static ErrorID SetGPSBaseBroadcastID(string base_broadcast_id)
  {
    try
    {
      return DRVAPI_SetGPSBaseBroadcastID(base_broadcast_id);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Sends the cached GPS settings.
  /// </summary>
  /// <param name="status">Instance of the STATUS_CALLBACK to send status messages.</param>
  /// <returns>ErrorID. Whether the function was successful.</returns>
  public static ErrorID SendCachedGPSSettings(STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_SendCachedGPSSettings(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <param name="manufacturers">String containing delimited manufacturers "|"</param>
  public static ErrorID GetPredefinedGPSAntennaManufacturers(ref string manufacturers)
  {
    try
    {
      // The manufacturer list gets a 2048 buffer and comes back '|'-delimited, as the parameter
      // note says. manufacturers changes only on ERR_OK.
      StringBuilder b = new StringBuilder(2048);
      ErrorID err = DRVAPI_GetPredefinedGPSAntennaManufacturers(b, b.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        manufacturers = b.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Looks up the models for one manufacturer. manufacturer is passed through as given. models uses
  /// a 1024 buffer, half the size given to the manufacturer list, and is set only on ERR_OK.
  /// </summary>
  public static ErrorID GetPredefinedGPSAntennaModels(string manufacturer, ref string models)
  {
    try
    {
      StringBuilder b = new StringBuilder(1024);
      ErrorID err = DRVAPI_GetPredefinedGPSAntennaModels(manufacturer, b, b.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        models = b.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }
  /// <summary>
  /// Returns the recommended antennas as two strings: manufacturers and models.
  /// </summary>
  public static ErrorID GetRecommendedGPSAntennas(ref string manufacturers, ref string models)
  {
    try
    {
      StringBuilder b = new StringBuilder(2048);
      StringBuilder b1 = new StringBuilder(2048);
      // Each output gets its own 2048 buffer. Both strings are assigned together and only on
      // ERR_OK, so the caller never sees one updated without the other.
      ErrorID err = DRVAPI_GetRecommendedGPSAntennas(b, b.Capacity, b1, b1.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        manufacturers = b.ToString();
        models = b1.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetFavoriteGPSAntennas(ref string manufacturers, ref string models)
  {
    try
    {
      StringBuilder b = new StringBuilder(2048);
      StringBuilder b1 = new StringBuilder(2048);
      // Same layout as the recommended list: two 2048 buffers, assigned together on ERR_OK only.
      ErrorID err = DRVAPI_GetFavoriteGPSAntennas(b, b.Capacity, b1, b1.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        manufacturers = b.ToString();
        models = b1.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetRecommendedAndFavoriteGPSAntennas(ref string manufacturers, ref string models)
  {
    try
    {
      // The combined call gets 4096 per buffer. That is twice the 2048 used by each of the
      // separate recommended and favorite calls.
      StringBuilder b = new StringBuilder(4096);
      StringBuilder b1 = new StringBuilder(4096);
      ErrorID err = DRVAPI_GetRecommendedAndFavoriteGPSAntennas(b, b.Capacity, b1, b1.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        manufacturers = b.ToString();
        models = b1.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetDefaultGPSAntenna(ref string manufacturer, ref string model)
  {
    try
    {
      StringBuilder b = new StringBuilder(1024);
      StringBuilder b1 = new StringBuilder(1024);
      // 1024 per buffer. manufacturer and model change only together and only on ERR_OK.
      ErrorID err = DRVAPI_GetDefaultGPSAntenna(b, b.Capacity, b1, b1.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        manufacturer = b.ToString();
        model = b1.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetGPSAntennaDetails(string manufacturer, string model,
  ref string description, ref double radius_in_meters, ref double SHMP_offset_in_meters,
  ref double L1_offset_in_meters, ref double L2_offset_in_meters)
  {
    try
    {
      StringBuilder b = new StringBuilder(128);
      // Only description waits for ERR_OK. The four doubles are passed straight through by ref, so
      // whatever the native side writes into them reaches the caller even when err is not ERR_OK.
      ErrorID err = DRVAPI_GetGPSAntennaDetails(manufacturer, model, b, b.Capacity,
        ref radius_in_meters, ref SHMP_offset_in_meters, ref L1_offset_in_meters, ref L2_offset_in_meters);
      if (err == ErrorID.ERR_OK)
      {
        description = b.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static bool IsPredefinedGPSAntenna(string manufacturer)
  {
    try
    {
      // A caught exception yields false, which the caller cannot tell apart from a zero native
      // result.
      return (DRVAPI_IsPredefinedGPSAntenna(manufacturer) != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  public static ErrorID GetUserDefinedAntennaManufacturer(ref string user_manufacturer)
  {
    try
    {
      StringBuilder b1 = new StringBuilder(64);
      // The native result is not inspected. user_manufacturer is always overwritten, and ERR_OK is
      // returned unless the call throws.
      DRVAPI_GetUserDefinedAntennaManufacturer(b1, b1.Capacity);
      user_manufacturer = b1.ToString();
      return ErrorID.ERR_OK;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Changes to the favorites are applied only through the native side. See
  /// SaveFavoriteGPSAntennaChanges and DiscardFavoriteGPSAntennaChanges.
  /// </summary>
  public static ErrorID AddFavoritePredefinedGPSAntenna(string manufacturer, string model)
  {
    try
    {
      return DRVAPI_AddFavoritePredefinedGPSAntenna(manufacturer, model);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /// <summary>
  /// Takes no manufacturer argument, unlike AddFavoritePredefinedGPSAntenna. The name returned by
  /// GetUserDefinedAntennaManufacturer pairs with model here.
  /// </summary>
  public static ErrorID AddEditFavoriteUserDefinedGPSAntenna(string model,
  string description, double radius_in_meters, double SHMP_offset_in_meters,
  double L1_offset_in_meters, double L2_offset_in_meters)
  {
    try
    {
      return DRVAPI_AddEditFavoriteUserDefinedGPSAntenna(model, description,
        radius_in_meters, SHMP_offset_in_meters, L1_offset_in_meters, L2_offset_in_meters);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID RemoveFavoriteGPSAntenna(string manufacturer, string model)
  {
    try
    {
      return DRVAPI_RemoveFavoriteGPSAntenna(manufacturer, model);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID SaveFavoriteGPSAntennaChanges()
  {
    try
    {
      return DRVAPI_SaveFavoriteGPSAntennaChanges();
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID DiscardFavoriteGPSAntennaChanges()
  {
    try
    {
      // Nothing is returned from the native call, so this wrapper reports ERR_OK whenever no
      // exception is thrown.
      DRVAPI_DiscardFavoriteGPSAntennaChanges();
      return ErrorID.ERR_OK;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID SetCachedGPSAntenna(string manufacturer, string model, double ground_to_ARP, bool slant)
  {
    try
    {
      // slant is sent as 1 or 0. Nothing is sent to the receiver here; SendGPSAntenna takes the
      // same values plus a status callback.
      return DRVAPI_SetCachedGPSAntenna(manufacturer, model, ground_to_ARP, slant ? 1 : 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID SendGPSAntenna(string manufacturer, string model, double ground_to_ARP,
  bool slant, STATUS_CALLBACK status)
  {
    try
    {
      // slant is sent as 1 or 0.
      return DRVAPI_SendGPSAntenna(manufacturer, model, ground_to_ARP, slant?1:0, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetCachedGPSAntenna(ref string manufacturer, ref string model)
  {
    try
    {
      StringBuilder b1 = new StringBuilder(128);
      StringBuilder b2 = new StringBuilder(128);
      // 128 per buffer. Both strings are assigned only on ERR_OK.
      ErrorID err = DRVAPI_GetCachedGPSAntenna(b1, b1.Capacity, b2, b2.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        manufacturer = b1.ToString();
        model = b2.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetARPToAPCOffset(string manufacturer, string model, ref double arp_to_apc_offset)
  {
    try
    {
      // arp_to_apc_offset is passed straight through by ref, so it is not gated on ERR_OK.
      return DRVAPI_GetARPToAPCOffset(manufacturer, model, ref arp_to_apc_offset);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID SetSimulationSettings(double lat, double lon, double alt,
      GPSSimulationSource Src, string Playback_File)
  {
    try
    {
      return DRVAPI_SetSimulationSettings(lat, lon, alt, Src, Playback_File);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetSupportedRTKPorts(ref string ports)
  {
    try
    {
      StringBuilder b = new StringBuilder(128);
      // 128-character buffer. ports changes only on ERR_OK.
      ErrorID err = DRVAPI_GetSupportedRTKPorts(b, b.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        ports = b.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetSupportedRTKBauds(ref string bauds)
  {
    try
    {
      StringBuilder b = new StringBuilder(128);
      // 128-character buffer. bauds changes only on ERR_OK.
      ErrorID err = DRVAPI_GetSupportedRTKBauds(b, b.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        bauds = b.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetSupportedRTKMessageTypes(ref string rtk_types)
  {
    try
    {
      StringBuilder b = new StringBuilder(128);
      // 128-character buffer. rtk_types changes only on ERR_OK.
      ErrorID err = DRVAPI_GetSupportedRTKMessageTypes(b, b.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        rtk_types = b.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetRTKMessageType(ref string current_rtk_type)
  {
    try
    {
      StringBuilder b = new StringBuilder(128);
      // The 128 buffer matches the supported-types list. current_rtk_type changes only on ERR_OK.
      ErrorID err = DRVAPI_GetRTKMessageType(b, b.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        current_rtk_type = b.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID SetRTKMessageType(string current)
  {
    try
    {
      return DRVAPI_SetRTKMessageType(current);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetTotalStationReadingDist(ref TotalStationReading reading, STATUS_CALLBACK status)
  {
    try
    {
      // reading is marshaled in and back out by ref, so the native side can fill the caller's
      // struct directly.
      return DRVAPI_GetTotalStationReadingDist(ref reading, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetTotalStationAngles(ref TotalStationReading reading, STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_GetTotalStationAngles(ref reading, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID SetHorzCircle(double circle, STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_SetHorzCircle(circle, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID CheckLevelBubble(ref double cross_incline_y_tile, ref double length_incline_x_tilt, STATUS_CALLBACK status)
  {
    try
    {
      // Both tilt values are passed straight through by ref and are not gated on ERR_OK.
      return DRVAPI_CheckLevelBubble(ref cross_incline_y_tile, ref length_incline_x_tilt, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID TurnToAngleAbsolute(double horizontal_angle_rads, double zenith_angle_rads, STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_TurnToAngleAbsolute(horizontal_angle_rads, zenith_angle_rads, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static bool SupportsTurnToAngleAbsolute()
  {
    try
    {
      // A caught exception yields false, the same answer as an unsupported device.
      return (DRVAPI_SupportsTurnToAngleAbsolute() != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  public static ErrorID TurnAngleRelative(double horizontal_angle_rads, double zenith_angle_rads, STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_TurnAngleRelative(horizontal_angle_rads, zenith_angle_rads, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static bool SupportsTurnAngleRelative()
  {
    try
    {
      // A caught exception yields false, the same answer as an unsupported device.
      return (DRVAPI_SupportsTurnAngleRelative() != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  public static ErrorID StartPositionStream(STATUS_CALLBACK status)
  {
    try
    {
      // The same delegate lifetime rule as StartPositionThread applies if the native side keeps
      // status for the duration of the stream.
      return DRVAPI_StartPositionStream(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID StopPositionStream(STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_StopPositionStream(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID StartSatInfoStream(STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_StartSatInfoStream(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID StopSatInfoStream(STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_StopSatInfoStream(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetGPSPosition(ref GPSReading gps, ref int secs, ref int msecs, STATUS_CALLBACK status)
  {
    try
    {
      // gps, secs and msecs are all passed straight through by ref, with no ERR_OK check in this
      // wrapper.
      return DRVAPI_GetGPSPosition(ref gps, ref secs, ref msecs, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetSatInfo([In, Out] VisibleSatStruct[] satinfo, int max_sats, STATUS_CALLBACK status)
  {
    try
    {
      // max_sats is passed as given and is never checked here against satinfo.Length. The array is
      // handed over by reference, and the native side fills it in place.
      return DRVAPI_GetSatInfo(satinfo, max_sats, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID StartNMEAOnCurrentPort(STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_StartNMEAOnCurrentPort(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID SetGPSBasePosition(double lat, double lon, double elv_APC, STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_SetGPSBasePosition(lat, lon, elv_APC, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static bool IsResetRTKSupported()
  {
    try
    {
      // A caught exception yields false, the same answer as an unsupported device.
      return (DRVAPI_IsResetRTKSupported() != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  public static ErrorID ResetRTK(STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_ResetRTK(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static bool IsResetReceiverSupported()
  {
    try
    {
      // A caught exception yields false, the same answer as an unsupported device.
      return (DRVAPI_IsResetReceiverSupported() != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  public static ErrorID ResetReceiver(STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_ResetReceiver(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static bool IsHardResetReceiverSupported()
  {
    try
    {
      // A caught exception yields false, the same answer as an unsupported device.
      return (DRVAPI_IsHardResetReceiverSupported() != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  public static ErrorID HardResetReceiver(STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_HardResetReceiver(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static bool IsResetFactoryDefaultsSupported()
  {
    // Unlike the other capability queries, this one has no try/catch. An exception from the native
    // call reaches the caller instead of being logged and turned into false.
    return (DRVAPI_IsResetFactoryDefaultsSupported() != 0);
  }

  public static ErrorID ResetFactoryDefaults(STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_ResetFactoryDefaults(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID StartPositionThread(ref IntPtr hNewLocationData, ref IntPtr hDeviceStateChange, STATUS_CALLBACK status)
  {
    try
    {
      // The two handles come back through ref. If the native side holds on to the status delegate
      // after this call returns, the caller must keep its own reference to it. Once the delegate
      // is collected, the function pointer given to native code is no longer valid.
      return DRVAPI_StartPositionThread(ref hNewLocationData, ref hDeviceStateChange, status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID StopPositionThread(STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_StopPositionThread(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  public static ErrorID GetCachedGPSReading(ref GPSReading gps_reading, ref int secs, ref int msecs)
  {
    try
    {
      // Same ref pass-through as GetGPSPosition, but with no status callback.
      return DRVAPI_GetCachedGPSReading(ref gps_reading, ref secs, ref msecs);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /*! \brief Gets a list of the supported radios and modems as a semicolon (;) 
   *         delimited string in the following format: 
   *         "Name1,CommandType1,AccessoryType1;Name2,CommandType2,AccessoryType2..."
   *         CommandType, AccessoryType are optional.
   *  \param[out] names_str Semicolon (;) delimited string of names, see above format.
   *  \retval ErrorID.ERR_OK if  successful.*/
  public static ErrorID GetSupportedRadiosAndModems(ref string names_str)
  {
    try
    {
      StringBuilder b = new StringBuilder(1024);
      // The 1024 buffer holds the whole ';'-delimited list described above. names_str changes only
      // on ERR_OK.
      ErrorID err = DRVAPI_GetSupportedRadiosAndModems(b, b.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        names_str = b.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /*! \brief Sets the current radio or modem.
   *  \param[in] Name of the current radio/modem (from GetSupportedRadiosAndModems).
   *  \retval ErrorID.ERR_OK if successful. ERR_** on any other failures. */
  public static ErrorID SetCurrentRadioOrModem(String name)
  {
    try
    {
      return DRVAPI_SetCurrentRadioOrModem(name);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /*! \brief Gets the name of the current radio or modm
  *  \param[out] name buffer to contain name of current modem
  *  \retval ErrorID.ERR_OK if successful. ERR_** on any other failures. */
  public static ErrorID GetCurrentRadioOrModem(ref string current)
  {
    try
    {
      StringBuilder b = new StringBuilder(64);
      // 64-character buffer. current changes only on ERR_OK.
      ErrorID err = DRVAPI_GetCurrentRadioOrModem(b, b.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        current = b.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /*! \brief Gets the name of the default radio or modem.
  *  \param[out] default_name buffer to contain name of default radio/modem
  *  \retval ErrorID.ERR_OK if successful. ERR_** on any other failures. */
  public static ErrorID GetDefaultRadioOrModem(ref string default_name)
  {
    try
    {
      StringBuilder b = new StringBuilder(64);
      // 64-character buffer. default_name changes only on ERR_OK.
      ErrorID err = DRVAPI_GetDefaultRadioOrModem(b, b.Capacity);
      if (err == ErrorID.ERR_OK)
      {
        default_name = b.ToString();
      }
      return err; ;
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }

  /* \brief Queries if the current device is DC_INTERNET type
   * \retval 1 if so, 0 if not, and <0 on error. */
  public static bool IsCurrentRadioOrModemDCInternet()
  {
    try
    {
      // Any nonzero native result, negative included, maps to true. False comes only from a zero
      // result or a caught exception.
      return (DRVAPI_IsCurrentRadioOrModemDCInternet() != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  /* \brief Queries if the device  is DC_INTERNET type
  * \retval 1 if so, 0 if not, and <0 on error. */
  public static bool IsRadioOrModemDCInternet(string name)
  {
    try
    {
      // Any nonzero native result, negative included, maps to true. A caught exception also yields
      // false.
      return (DRVAPI_IsRadioOrModemDCInternet(name) != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  /*! \brief Queries if the current radio or modem driver supports configuring 
   *  of the device. 
   *  \retval 1 if supports configuring of device, 0 otherwise. */
  public static bool CanConfigureCurrentRadioOrModem()
  {
    try
    {
      // A caught exception yields false, the same answer as a driver that cannot configure the
      // device.
      return (DRVAPI_CanConfigureCurrentRadioOrModem() != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  /*! \brief Queries if current device is a radio.
   *  \retval 1 if current device is radio, 
   *  0 if not (i.e. it is a modem), and <0 on error. */
  public static bool RadioOrModemIsRadio()
  {
    try
    {
      // Any nonzero native result, negative included, maps to true. Radio and modem are asked
      // separately, so both queries can return the same value.
      return (DRVAPI_RadioOrModemIsRadio() != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  /*! \brief Queries if current device is a modem
   *  \retval 1 if current device is modem, 
   *  0 if not (i.e. it is a radio), and <0 on error. */
  public static bool RadioOrModemIsModem()
  {
    try
    {
      // Any nonzero native result, negative included, maps to true.
      return (DRVAPI_RadioOrModemIsModem() != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  /*! \brief Checks if the radio or the modem driver accepts the passed 
   *         in command type. */
  public static bool RadioOrModemAcceptsCommand(CommandType command_type)
  {
    try
    {
      // A caught exception yields false, the same answer as a rejected command type.
      return (DRVAPI_RadioOrModemAcceptsCommand(command_type) != 0);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return false;
    }
  }

  /*! \brief Starts a session with the modem.
   *  Once session is active, the modem sleep timer is disarmed, so take care 
   *  to call RadioOrModemEndSession when done. */
  public static ErrorID RadioOrModemStartSession(STATUS_CALLBACK status)
  {
    try
    {
      return DRVAPI_RadioOrModemStartSession(status);
    }
    catch (Exception ex)
    {
      AddErrorString(ex.ToString());
      return ErrorID.ERR_S;
    }
  }
}
