using System;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using netDriverAPIClient;

public static partial class DRVAPI
{
	#region Rover Port Routing

	/// <summary>
	/// Retrieves all port drivers which adhere to the NMEA protocol. Callers can filter the output by requesting a specific
	/// port category via port_category_filter. 
	/// </summary>
	/// <param name="port_drivers">    [out] The names of all port drivers that adhere to the NMEA protocol.</param>
	/// <param name="port_category_filter">    [in] Optional port category to use when filtering output. 
	/// Value of zero means include any port. Other options include,
	/// SERIAL_PORT = 1,
	/// USB_PORT = 2,
	/// UDP_PORT = 4,
	/// TCP_PORT = 8,
	/// BLUETOOTH_PORT = 16,
	/// RAW_FILE_PORT = 32,
	/// XML_FILE_PORT = 64,
	/// ANYTECH_PORT = 128,
	/// INRANGE_PORT = 256,
	/// RIM_USB_PORT = 512,
	/// WLAN_PORT = 1024,
	/// SOCKETS_PORT = 2048.
	/// All values may be summed to include multiple allowable port types.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetDCRadioOrModemRTKOutputPortDrivers( ref string port_drivers, UInt32 port_category_filter )
	{
		// Any exception thrown while crossing into the native driver, such as a missing library or
		// entry point, is logged here and turned into ERR_S, so callers see only error codes and
		// never an exception.
		try
		{
			// The capacity is the most the native side may write, terminator included. A list
			// longer than 511 characters cannot come back whole, so enlarge this if the driver set
			// grows.
			StringBuilder port_drivers_sb = new StringBuilder( 512 );

			// Capacity is passed as the buffer length so the native writer knows where to stop. It
			// must stay paired with the same builder it describes.
			ErrorID err = DRVAPI_GetDCRadioOrModemRTKOutputPortDrivers(
				                port_drivers_sb, port_drivers_sb.Capacity, port_category_filter );

			// port_drivers is written only on success. On failure the caller's string keeps
			// whatever it held before the call.
			if ( ErrorID.SUCCESS == err )
				port_drivers = port_drivers_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			// The full exception text, including the stack trace, goes to the shared error log.
			// The caller receives only the generic code.
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves names and friendly names of all applicable ports which may be used to send RTCM corrections to a connected rover.
	/// </summary>
	/// <param name="port_driver">    [in] Name of the port driver.</param>
	/// <param name="names">          [out] Comma-separated names of the ports.</param>
	/// <param name="friendly_names"> [out] Comma-separated friendly names of the ports. </param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetDCRadioOrModemRTKOutputPorts( string port_driver, ref string names, ref string friendly_names )
	{
		try
		{
			StringBuilder names_sb = new StringBuilder( 512 );
			// Friendly names get twice the room of plain names, since each entry is usually longer
			// text for the same set of ports.
			StringBuilder friendly_names_sb = new StringBuilder( 1024 );

			// Both buffers are filled by one native call, so the two lists refer to the same set
			// of ports and stay in the same order.
			ErrorID err = DRVAPI_GetDCRadioOrModemRTKOutputPorts(
				                port_driver, 
				                names_sb, names_sb.Capacity,
				                friendly_names_sb, friendly_names_sb.Capacity );

			// Both outputs are assigned together, and only on success, so callers never receive
			// one updated list paired with one stale one.
			if ( ErrorID.SUCCESS == err )
			{
				names = names_sb.ToString();
				friendly_names = friendly_names_sb.ToString();
			}

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the port driver and name which is currently being used to send RTCM corrections to a connected rover. 
	/// </summary>
	/// <param name="port_driver">[out] The name of the current port driver.</param>
	/// <param name="port_name">  [out] The current port name. </param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentDCRadioOrModemRTKOutputPort( ref string port_driver, ref string port_name )
	{
		try
		{
			// 64 characters including the terminator bounds both the driver name and the port name
			// returned here.
			StringBuilder port_driver_sb = new StringBuilder( 64 );
			StringBuilder port_name_sb = new StringBuilder( 64 );

			ErrorID err = DRVAPI_GetCurrentDCRadioOrModemRTKOutputPort( port_driver_sb, port_driver_sb.Capacity,
				                port_name_sb, port_name_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
			{
				port_driver = port_driver_sb.ToString();
				port_name = port_name_sb.ToString();
			}

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the port driver and name to use when sending RTCM corrections to a connected rover.  
	/// </summary>
	/// <param name="port_driver">    [in] Name of the port driver to use when sending RTCM to a rover.</param>
	/// <param name="port_name">      [in] (Optional) Name of the port to use when sending RTCM to a rover.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetDCRadioOrModemRTKOutputPort( string port_driver, 
		string port_name )
	{
		try
		{
			// port_name is optional. A null string crosses to the native side as a null pointer,
			// and how that is handled is up to the driver.
			return DRVAPI_SetDCRadioOrModemRTKOutputPort( port_driver, port_name );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}
	#endregion






	#region Radio Configuration
	/// <summary>
	/// Retrieves the connected base radio's firmware version.
	/// </summary>
	/// <param name="firmware_version">   [out] The radio's firmware version.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioFirmwareVersion( ref string firmware_version )
	{
		try
		{
			StringBuilder firmware_version_sb = new StringBuilder( 128 );

			ErrorID err = DRVAPI_GetRadioFirmwareVersion( firmware_version_sb, firmware_version_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				firmware_version = firmware_version_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the connected base radio's power status. 
	/// </summary>
	/// <param name="power_status">   [out] The radio's power status.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioPowerStatus( ref string power_status )
	{
		try
		{
			StringBuilder power_status_sb = new StringBuilder( 32 );

			ErrorID err = DRVAPI_GetRadioPowerStatus( power_status_sb, power_status_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				power_status = power_status_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}


	/// <summary>
	/// Gets the base serial number of the currently connected physical radio. 
	/// </summary>
	/// <param name="base_sn">   [out] The base serial number.</param>
	/// <returns>   An ErrorID.</returns>
	public static ErrorID GetRadioBaseSN( ref Int32 base_sn )
	{
		try
		{
			// The serial number is written directly into the caller's variable through the ref
			// parameter. No success check is made at this layer.
			return DRVAPI_GetRadioBaseSN( ref base_sn );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}
	
	/// <summary>
	/// Sets the base serial number of the currently connected physical radio.
	/// </summary>
	/// <param name="base_sn">   [in] The base serial number.</param>
	/// <returns>   An ErrorID.</returns>
	public static ErrorID SetRadioBaseSN( Int32 base_sn )
	{
		try
		{
			return DRVAPI_SetRadioBaseSN( base_sn );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the names of all modes supported by the radio.
	/// </summary>
	/// <param name="radio_modes">   [out] Comma seperated radio modes.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioModes( ref string radio_modes )
	{
		try
		{
			StringBuilder radio_modes_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetRadioModes( radio_modes_sb, radio_modes_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				radio_modes = radio_modes_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the radio mode currently being used.
	/// </summary>
	/// <param name="radio_mode">   [out] The radio mode.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioMode( ref string radio_mode )
	{
		try
		{
			StringBuilder radio_mode_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioMode( radio_mode_sb, radio_mode_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				radio_mode = radio_mode_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio mode.
	/// </summary>
	/// <param name="radio_mode">    [in] radio_mode name, must match GetRadioMode.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioMode( string radio_mode )
	{
		try
		{
			// The name must be one of the values returned by GetRadioModes. Matching is done by
			// the driver, not here.
			return DRVAPI_SetRadioMode( radio_mode );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}
	
	/// <summary>
	/// Retrieves the names of all locations supported by the radio.
	/// </summary>
	/// <param name="locations">   [out] Comma seperated locations.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioLocations( ref string locations )
	{
		try
		{
			StringBuilder locations_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetRadioLocations( locations_sb, locations_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				locations = locations_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the location currently being used.
	/// </summary>
	/// <param name="location">   [out] The location.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioLocation( ref string location )
	{
		try
		{
			StringBuilder location_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioLocation( location_sb, location_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				location = location_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio location.
	/// </summary>
	/// <param name="location">    [in] location name, must match GetRadioLocation.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioLocation( string location )
	{
		try
		{
			return DRVAPI_SetRadioLocation( location );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the names of all protocols supported by the radio.
	/// </summary>
	/// <param name="protocols">   [out] Comma seperated protocols.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioProtocols( ref string protocols )
	{
		try
		{
			StringBuilder protocols_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetRadioProtocols( protocols_sb, protocols_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				protocols = protocols_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the protocol currently being used.
	/// </summary>
	/// <param name="protocol">   [out] The protocol.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioProtocol( ref string protocol )
	{
		try
		{
			StringBuilder protocol_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioProtocol( protocol_sb, protocol_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				protocol = protocol_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio protocol.
	/// </summary>
	/// <param name="protocol">    [in] protocol name, must match GetRadioProtocol.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioProtocol( string protocol )
	{
		try
		{
			return DRVAPI_SetRadioProtocol( protocol );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the names of all power options supported by the radio.
	/// </summary>
	/// <param name="power_options">   [out] Comma seperated power options.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioPowerOptions( ref string power_options )
	{
		try
		{
			StringBuilder power_options_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetRadioPowerOptions( power_options_sb, power_options_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				power_options = power_options_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the power currently being used.
	/// </summary>
	/// <param name="radio_power">   [out] The power.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioPower( ref string radio_power )
	{
		try
		{
			StringBuilder radio_power_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioPower( radio_power_sb, radio_power_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				radio_power = radio_power_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio power.
	/// </summary>
	/// <param name="radio_power">    [in] power name, must match GetRadioPower.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioPower( string radio_power )
	{
		try
		{
			return DRVAPI_SetRadioPower( radio_power );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the names of all power management options supported by the radio.
	/// </summary>
	/// <param name="power_management_options">   [out] Comma seperated power_management options.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioPowerManagementOptions( ref string power_management_options )
	{
		try
		{
			StringBuilder power_management_options_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetRadioPowerManagementOptions( power_management_options_sb, power_management_options_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				power_management_options = power_management_options_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the power management currently being used.
	/// </summary>
	/// <param name="power_management">   [out] The power management.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioPowerManagement( ref string power_management )
	{
		try
		{
			StringBuilder power_management_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioPowerManagement( power_management_sb, power_management_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				power_management = power_management_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio power management.
	/// </summary>
	/// <param name="power_management">    [in] power_management name, must match GetRadioPowerManagement.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioPowerManagement( string power_management )
	{
		try
		{
			return DRVAPI_SetRadioPowerManagement( power_management );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the names of all modulation options supported by the radio.
	/// </summary>
	/// <param name="modulation_options">   [out] Comma seperated modulation options.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioModulationOptions( ref string modulation_options )
	{
		try
		{
			StringBuilder modulation_options_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetRadioModulationOptions( modulation_options_sb, modulation_options_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				modulation_options = modulation_options_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the modulation currently being used.
	/// </summary>
	/// <param name="modulation">   [out] The modulation.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioModulation( ref string modulation )
	{
		try
		{
			StringBuilder modulation_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioModulation( modulation_sb, modulation_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				modulation = modulation_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio modulation.
	/// </summary>
	/// <param name="modulation">    [in] modulation name, must match GetRadioModulation.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioModulation( string modulation )
	{
		try
		{
			return DRVAPI_SetRadioModulation( modulation );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the names of all channel options supported by the radio.
	/// </summary>
	/// <param name="channels">   [out] Comma seperated channel options.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioChannels( ref string channels )
	{
		try
		{
			// Channel lists get 1024 characters, four times the usual size, because a radio may
			// report many channels.
			StringBuilder channels_sb = new StringBuilder( 1024 );

			ErrorID err = DRVAPI_GetRadioChannels( channels_sb, channels_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				channels = channels_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the channel currently being used.
	/// </summary>
	/// <param name="channel">   [out] The channel.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioChannel( ref string channel )
	{
		try
		{
			// A single channel name uses the standard 256-character buffer.
			StringBuilder channel_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioChannel( channel_sb, channel_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				channel = channel_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio channel.
	/// </summary>
	/// <param name="channel">    [in] channel name, must match GetRadioChannel.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioChannel( string channel )
	{
		try
		{
			return DRVAPI_SetRadioChannel( channel );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the frequency, in megahertz, currently being used. 
	/// It is possible for multiple channels to have the same integer frequency value even though the
	/// channel naming scheme may be different.
	/// </summary>
	/// <param name="frequency">   [out] The frequency.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioFrequency( ref double frequency )
	{
		try
		{
			// The frequency is written directly into the caller's variable. Unlike the string
			// getters, there is no SUCCESS guard here.
			return DRVAPI_GetCurrentRadioFrequency( ref frequency );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the frequency to use. Although this function will return ErrorID.SUCCESS, radio UI will revert to the 
	/// smallest valid integer channel if it does not exist in the initial setup variant configuration file. 
	/// It is possible for multiple channels to have the same integer frequency value.
	/// </summary>
	/// <param name="frequency">    [in] frequency to use.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioFrequency( double frequency )
	{
		try
		{
			// SUCCESS only means the driver accepted the value. Per the summary, the radio may
			// still fall back to another channel.
			return DRVAPI_SetRadioFrequency( frequency );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the names of all channel_spacing options supported by the radio.
	/// </summary>
	/// <param name="channel_spacings">   [out] Comma seperated channel_spacing options.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioChannelSpacings( ref string channel_spacings )
	{
		try
		{
			StringBuilder channel_spacings_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetRadioChannelSpacings( channel_spacings_sb, channel_spacings_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				channel_spacings = channel_spacings_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the channel_spacing currently being used.
	/// </summary>
	/// <param name="channel_spacing">   [out] The channel_spacing.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioChannelSpacing( ref string channel_spacing )
	{
		try
		{
			StringBuilder channel_spacing_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioChannelSpacing( channel_spacing_sb, channel_spacing_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				channel_spacing = channel_spacing_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio channel_spacing.
	/// </summary>
	/// <param name="channel_spacing">    [in] channel_spacing name, must match GetRadioChannelSpacing.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioChannelSpacing( string channel_spacing )
	{
		try
		{
			return DRVAPI_SetRadioChannelSpacing( channel_spacing );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the names of all squelch options supported by the radio.
	/// </summary>
	/// <param name="squelches">   [out] Comma seperated squelch options.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioSquelchOptions( ref string squelches )
	{
		try
		{
			StringBuilder squelches_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetRadioSquelchOptions( squelches_sb, squelches_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				squelches = squelches_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the squelch currently being used.
	/// </summary>
	/// <param name="squelch">   [out] The squelch.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioSquelch( ref string squelch )
	{
		try
		{
			StringBuilder squelch_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioSquelch( squelch_sb, squelch_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				squelch = squelch_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio squelch.
	/// </summary>
	/// <param name="squelch">    [in] squelch name, must match GetRadioSquelch.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioSquelch( string squelch )
	{
		try
		{
			return DRVAPI_SetRadioSquelch( squelch );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the names of all ota_baud options supported by the radio.
	/// </summary>
	/// <param name="ota_bauds">   [out] Comma seperated ota_baud options.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioOverTheAirBauds( ref string ota_bauds )
	{
		try
		{
			StringBuilder ota_bauds_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetRadioOverTheAirBauds( ota_bauds_sb, ota_bauds_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				ota_bauds = ota_bauds_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the ota_baud currently being used.
	/// </summary>
	/// <param name="ota_baud">   [out] The ota_baud.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioOverTheAirBaud( ref string ota_baud )
	{
		try
		{
			StringBuilder ota_baud_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioOverTheAirBaud( ota_baud_sb, ota_baud_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				ota_baud = ota_baud_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio ota_baud.
	/// </summary>
	/// <param name="over_the_air_baud_str">    [in] ota_baud name, must match GetRadioOverTheAirBaud.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioOverTheAirBaud( string over_the_air_baud_str )
	{
		try
		{
			return DRVAPI_SetRadioOverTheAirBaud( over_the_air_baud_str );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the names of all station_addresses options supported by the radio.
	/// </summary>
	/// <param name="station_addresses">   [out] Comma seperated station_addresses options.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioStationAddresses( ref string station_addresses )
	{
		try
		{
			StringBuilder station_addresses_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetRadioStationAddresses( station_addresses_sb, station_addresses_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				station_addresses = station_addresses_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the station_address currently being used.
	/// </summary>
	/// <param name="station_address">   [out] The station_address.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioStationAddress( ref string station_address )
	{
		try
		{
			StringBuilder station_address_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioStationAddress( station_address_sb, station_address_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				station_address = station_address_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio station_address.
	/// </summary>
	/// <param name="station_address">    [in] station_address name, must match GetRadioStationAddress.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioStationAddress( string station_address )
	{
		try
		{
			return DRVAPI_SetRadioStationAddress( station_address );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the names of all remote_addresses options supported by the radio.
	/// </summary>
	/// <param name="remote_addresses">   [out] Comma seperated remote_addresses options.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioRemoteAddresses( ref string remote_addresses )
	{
		try
		{
			StringBuilder remote_addresses_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetRadioRemoteAddresses( remote_addresses_sb, remote_addresses_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				remote_addresses = remote_addresses_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the remote_address currently being used.
	/// </summary>
	/// <param name="remote_address">   [out] The remote_address.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioRemoteAddress( ref string remote_address )
	{
		try
		{
			StringBuilder remote_address_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRadioRemoteAddress( remote_address_sb, remote_address_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				remote_address = remote_address_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the radio remote_address.
	/// </summary>
	/// <param name="remote_address">    [in] remote_address name, must match GetRadioRemoteAddress.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioRemoteAddress( string remote_address )
	{
		try
		{
			return DRVAPI_SetRadioRemoteAddress( remote_address );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the current state of the radio's forward error correction functionality. 
	/// </summary>
	/// <param name="on_off">   [out] True if radio is using forward error correction, otherwise false.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioForwardErrorCorrection( ref bool on_off )
	{
		try
		{
		    // Starts at zero so that on_off is never derived from an uninitialised value, although
		    // it is read only after SUCCESS.
		    Int32 val = 0;

			ErrorID err = DRVAPI_GetCurrentRadioForwardErrorCorrection( ref val );
			
			// Any nonzero value from the driver counts as on, not just 1.
			if ( ErrorID.SUCCESS == err )
				on_off = ( 0 == val ? false : true );

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Enables or disables the radio's forward error correction functionality.
	/// </summary>
	/// <param name="on_off">   [in] If true, the radio will use forward error correction, otherwise radio will not use 
	/// forward error correction.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioForwardErrorCorrection( bool on_off )
	{
		try
		{
			// true is sent as exactly 1 and false as 0. The getter, however, treats any nonzero
			// value as true.
			Int32 val = ( on_off ? 1 : 0 );

			return DRVAPI_SetRadioForwardErrorCorrection( val );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the current state of the radio's scrambling functionality. 
	/// </summary>
	/// <param name="on_off">   [out] True if radio is using scrambling, otherwise false.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioScrambling( ref bool on_off )
	{
		try
		{
			Int32 val = 0;

			ErrorID err = DRVAPI_GetCurrentRadioScrambling( ref val );

			if ( ErrorID.SUCCESS == err )
				on_off = ( 0 == val ? false : true );

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Enables or disables the radio's scrambling functionality.
	/// </summary>
	/// <param name="on_off">   [in] If true, the radio will use scrambling, otherwise radio will not use 
	/// scrambling.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioScrambling( bool on_off )
	{
		try
		{
			Int32 val = ( on_off ? 1 : 0 );

			return DRVAPI_SetRadioScrambling( val );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the current radio network id. 
	/// </summary>
	/// <param name="network_id">   [out] Network id </param> 
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRadioNetworkID( ref double network_id )
	{
		try
		{
			// The driver writes straight into the caller's variable. Whether it is touched on
			// failure depends on the native side.
			return DRVAPI_GetCurrentRadioNetworkID( ref network_id );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Attempts to set the radio network id to the given value.
	/// </summary>
	/// <param name="network_id">   Network id to use. </param> 
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetRadioNetworkID( double network_id )
	{
		try
		{
			return DRVAPI_SetRadioNetworkID( network_id );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}
	#endregion


	#region Modem Configuration
	/// <summary>
	/// Retrieves the IP and port of the connected modem.
	/// </summary>
	/// <param name="ip">       [out] The modem's IP address.</param>
	/// <param name="port">     [out] The modem's port.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemIPAndPort( ref string ip, ref string port )
	{
		try
		{
			// An IP text fits in 128 characters and a port in 32, terminators included. The two
			// values are returned as a pair.
			StringBuilder ip_sb = new StringBuilder( 128 );
			StringBuilder port_sb = new StringBuilder( 32 );

			// IP and port come from one native call and are committed together below, so they
			// always describe the same endpoint.
			ErrorID err = DRVAPI_GetModemIPAndPort( ip_sb, ip_sb.Capacity, port_sb, port_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
			{
				ip = ip_sb.ToString();
				port = port_sb.ToString();
			}

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>
	/// Retrieves the IP and port of the connected modem, combined in a comma separated string. 
	/// </summary>
	/// <param name="ip_and_port">       [out] The modem's IP address and port.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemIPAndPortCombined( ref string ip_and_port )
	{
		try
		{
			// Holds IP and port joined by a comma, in one buffer of 256 characters.
			StringBuilder ip_and_port_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetModemIPAndPortCombined( ip_and_port_sb, ip_and_port_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
			{
				ip_and_port = ip_and_port_sb.ToString();
			}

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>
	/// Retrieves the names of all bands supported by the modem.
	/// </summary>
	/// <param name="bands">   [out] Comma seperated bands.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemBands( ref string bands )
	{
		try
		{
			StringBuilder bands_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetModemBands( bands_sb, bands_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				bands = bands_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the band currently being used.
	/// </summary>
	/// <param name="band">   [out] The band.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentModemBand( ref string band )
	{
		try
		{
			StringBuilder band_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentModemBand( band_sb, band_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				band = band_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the modem band.
	/// </summary>
	/// <param name="band">    [in] band name, must match GetModemBand.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetModemBand( string band )
	{
		try
		{
			return DRVAPI_SetModemBand( band );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves all protocols supported by the modem.
	/// </summary>
	/// <param name="protocols">   [out] Comma seperated protocols.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemProtocols( ref string protocols )
	{
		try
		{
			StringBuilder protocols_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetModemProtocols( protocols_sb, protocols_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				protocols = protocols_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the protocol currently being used.
	/// </summary>
	/// <param name="protocol">   [out] The protocol.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentModemProtocol( ref string protocol )
	{
		try
		{
			StringBuilder protocol_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentModemProtocol( protocol_sb, protocol_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				protocol = protocol_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the modem protocol.
	/// </summary>
	/// <param name="protocol">    [in] protocol name, must match GetModemProtocol.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetModemProtocol( string protocol )
	{
		try
		{
			return DRVAPI_SetModemProtocol( protocol );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves CSD modes the modem supports.
	/// </summary>
	/// <param name="csd_modes">   [out] Comma seperated csd modes.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemCSDModes( ref string csd_modes )
	{
		try
		{
			StringBuilder csd_modes_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetModemCSDModes( csd_modes_sb, csd_modes_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				csd_modes = csd_modes_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the CSD mode currently being used.
	/// </summary>
	/// <param name="csd_mode">   [out] The csd mode.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentModemCSDMode( ref string csd_mode )
	{
		try
		{
			StringBuilder csd_mode_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentModemCSDMode( csd_mode_sb, csd_mode_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				csd_mode = csd_mode_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the modem csd mode.
	/// </summary>
	/// <param name="csd_mode">    [in] csd mode name, must match GetModemCSDMode.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetModemCSDMode( string csd_mode )
	{
		try
		{
			return DRVAPI_SetModemCSDMode( csd_mode );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the modem's domain name server.
	/// </summary>
	/// <param name="domain_name_server">   [out] The domain name server.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemDNS( ref string domain_name_server )
	{
		try
		{
			StringBuilder domain_name_server_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetModemDNS( domain_name_server_sb, domain_name_server_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				domain_name_server = domain_name_server_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the modem DNS.
	/// </summary>
	/// <param name="domain_name_server">    [in] domain name server to use with GPRS / UMTS / CDMA / EVDO / Wifi.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetModemDNS( string domain_name_server )
	{
		try
		{
			return DRVAPI_SetModemDNS( domain_name_server );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}


	/// <summary>
	/// Retrieves the modem's pin.
	/// </summary>
	/// <param name="pin">   [out] The pin.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemPin( ref string pin )
	{
		try
		{
			// The PIN is copied into a managed string, which stays in memory until garbage
			// collection.
			StringBuilder pin_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetModemPin( pin_sb, pin_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				pin = pin_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the modem pin.
	/// </summary>
	/// <param name="pin">    [in] Pin to use with GPRS / UMTS / CDMA / EVDO / Wifi.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetModemPin( string pin )
	{
		try
		{
			return DRVAPI_SetModemPin( pin );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Gets the current state of the modem's auto connect feature.
	/// </summary>
	/// <param name="auto_connect">   [out] true if auto connect is enabled, false if not.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemAutoConnect( ref bool auto_connect )
	{
		try
		{
			Int32 val = 0;

			ErrorID err = DRVAPI_GetModemAutoConnect( ref val );

			// Any nonzero value from the driver means auto connect is enabled.
			if ( ErrorID.SUCCESS == err )
				auto_connect = ( 0 == val ? false : true );

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the auto connect feature for the connected modem.
	/// </summary>
	/// <param name="auto_connect">    [in] If true, enables auto connect. If false, auto connect is disabled.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetModemAutoConnect( bool auto_connect )
	{
		try
		{
			// Auto connect is sent as exactly 1 or 0.
			Int32 val = ( auto_connect ? 1 : 0 );
		
			return DRVAPI_SetModemAutoConnect( val );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Gets the names of the APN providers offered by the GPRS / UMTS / CDMA / EVDO / Wifi modem.
	/// </summary>
	/// <param name="providers">   [out] comma separated APN provider names</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemAPNProviders( ref string providers )
	{
		try
		{
			StringBuilder providers_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetModemAPNProviders( providers_sb, providers_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				providers = providers_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Gets the currently active APN provider name.
	/// </summary>
	/// <param name="provider">   [out] currently active APN provider name</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentModemAPNProvider( ref string provider )
	{
		try
		{
			StringBuilder provider_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentModemAPNProvider( provider_sb, provider_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				provider = provider_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the APN provider name. Value must correspond to one of the names in GetModemAPNProviders.
	/// </summary>
	/// <param name="provider">    [in] APN provider name for GPRS / UMTS / CDMA / EVDO / Wifi.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetModemAPNProvider( string provider )
	{
		try
		{
			// The provider must be one of the names returned by GetModemAPNProviders. This wrapper
			// does not check it.
			return DRVAPI_SetModemAPNProvider( provider );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the APN server name.
	/// </summary>
	/// <param name="server">   [out] APN server name.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemAPNServer( ref string server )
	{
		try
		{
			StringBuilder server_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetModemAPNServer( server_sb, server_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				server = server_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the APN server for GPRS / UMTS / CDMA / EVDO / Wifi.
	/// </summary>
	/// <param name="server">    [in] APN server name.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetModemAPNServer( string server )
	{
		try
		{
			return DRVAPI_SetModemAPNServer( server );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the APN username.
	/// </summary>
	/// <param name="username">   [out] APN username.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemAPNUserName( ref string username )
	{
		try
		{
			StringBuilder username_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetModemAPNUserName( username_sb, username_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				username = username_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the APN username for GPRS / UMTS / CDMA / EVDO / Wifi.
	/// </summary>
	/// <param name="username">    [in] APN username.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetModemAPNUserName( string username )
	{
		try
		{
			return DRVAPI_SetModemAPNUserName( username );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the APN password.
	/// </summary>
	/// <param name="password">   [out] APN password.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemAPNPassword( ref string password )
	{
		try
		{
			// The password is copied into a managed string, which stays in memory until garbage
			// collection.
			StringBuilder password_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetModemAPNPassword( password_sb, password_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				password = password_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the APN password for GPRS / UMTS / CDMA / EVDO / Wifi.
	/// </summary>
	/// <param name="password">    [in] APN password.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetModemAPNPassword( string password )
	{
		try
		{
			return DRVAPI_SetModemAPNPassword( password );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the GPRS dial string.
	/// </summary>
	/// <param name="gprs_dial">   [out] GPRS dial string.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetModemGPRSDial( ref string gprs_dial )
	{
		try
		{
			StringBuilder gprs_dial_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetModemGPRSDial( gprs_dial_sb, gprs_dial_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				gprs_dial = gprs_dial_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets the GPRS dial string for the modem.
	/// </summary>
	/// <param name="gprs_dial">    [in] GPRS dial string.</param>
	/// <returns>   ErrorID. </returns>
	public static ErrorID SetModemGPRSDial( string gprs_dial )
	{
		try
		{
			return DRVAPI_SetModemGPRSDial( gprs_dial );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}
	#endregion

	#region NMEA Broadcast Annotation
	/// <summary>
	/// Retrieves setting of automatic mode 1 on/off option.
	/// </summary>
	/// <param name="on_off">   [out] True if the settings enable auto-1 messages, otherwise false.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioOrModemAutoGSTAR1OnOff( ref bool on_off )
	{
		try
		{
			Int32 val = 0;

			// Nonzero from the driver means auto-1 messages are enabled.
			ErrorID err = DRVAPI_GetRadioOrModemAutoGSTAR1OnOff( ref val );

			if ( ErrorID.SUCCESS == err )
				on_off = ( 0 == val ? false : true );

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets automatic mode 1 on/off option.
	/// </summary>
	/// <param name="on_off">   [in] True to enable auto-1 messages, otherwise false.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID SetRadioOrModemAutoGSTAR1OnOff( bool on_off )
	{
		try
		{
			// Sent as exactly 1 or 0.
			Int32 val = ( on_off ? 1 : 0 );

			return DRVAPI_SetRadioOrModemAutoGSTAR1OnOff( val );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves setting of automatic mode 2 on/off option.
	/// </summary>
	/// <param name="on_off">   [out] True if the settings enable auto-2 messages, otherwise false.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioOrModemAutoGSTAR2OnOff( ref bool on_off )
	{
		try
		{
			Int32 val = 0;

			// Nonzero means auto-2 messages are enabled.
			ErrorID err = DRVAPI_GetRadioOrModemAutoGSTAR2OnOff( ref val );

			if ( ErrorID.SUCCESS == err )
				on_off = ( 0 == val ? false : true );

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets automatic mode 2 on/off option.
	/// </summary>
	/// <param name="on_off">   [in] True to enable auto-2 messages, otherwise false.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID SetRadioOrModemAutoGSTAR2OnOff( bool on_off )
	{
		try
		{
			Int32 val = ( on_off ? 1 : 0 );

			return DRVAPI_SetRadioOrModemAutoGSTAR2OnOff( val );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves setting of automatic $GPZDA on/off option.
	/// </summary>
	/// <param name="on_off">   [out] True if the settings enable automatic zda messages, otherwise false.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetRadioOrModemAutoGPZDAOnOff( ref bool on_off )
	{
		try
		{
			Int32 val = 0;

			// Nonzero means automatic $GPZDA output is on.
			ErrorID err = DRVAPI_GetRadioOrModemAutoGPZDAOnOff( ref val );

			if ( ErrorID.SUCCESS == err )
				on_off = (0 == val ? false : true);

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Sets automatic $GPZDA on/off option.
	/// </summary>
	/// <param name="on_off">   [in] True to enable automatic zda messages, otherwise false.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID SetRadioOrModemAutoGPZDAOnOff( bool on_off )
	{
		try
		{
			Int32 val = ( on_off ? 1 : 0 );

			return DRVAPI_SetRadioOrModemAutoGPZDAOnOff( val );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}
	#endregion

	#region Session Control
	/// <summary>
	/// Ends the current radio or modem session.
	/// </summary>
	/// <param name="save_settings">    [in] True to save the settings, otherwise false.</param>
	/// <param name="status">           [in] Status callback.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID RadioOrModemEndSession( bool save_settings, STATUS_CALLBACK status )
	{
		try
		{
			// The flag is sent as exactly 1 to save the settings and 0 to discard them.
			Int32 val = ( save_settings ? 1 : 0 );

			// The callback is handed to native code, which may invoke it during the call. The
			// caller must keep the delegate referenced until the session has ended so it is not
			// collected first.
			return DRVAPI_RadioOrModemEndSession( val, status );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}
	#endregion

	
	#region Network Configuration
	
	/// <summary>
	/// Returns the names of all currently supported RTK network types.  
	/// </summary>
	/// <param name="networks">    [out] The RTK networks supported by the rover.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetSupportedRTKNetworkTypes( ref string networks )
	{
		try
		{
			// Network type names share one 256-character buffer, terminator included.
			StringBuilder networks_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetSupportedRTKNetworkTypes( networks_sb, networks_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
				networks = networks_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Retrieves the current RTK network type being used to receive RTCM.
	/// </summary>
	/// <param name="network_type">    [out] The current RTK network being used to receive RTCM.</param>
	/// <returns>   An ErrorID. </returns>
	public static ErrorID GetCurrentRTKNetworkType( ref string network_type )
	{
		try
		{
			StringBuilder network_type_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetCurrentRTKNetworkType( network_type_sb, network_type_sb.Capacity );

			// network_type is left unchanged on failure.
			if ( ErrorID.SUCCESS == err )
				network_type = network_type_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}

	}

	/// <summary>
	/// Returns true if we are not using any RTK network type, false if otherwise.
	/// </summary>
	/// <returns>True if no RTK, false if otherwise. </returns>
	public static bool IsCurrentRTKNetworkNone()
	{
		try
		{
			// A nonzero native result means no RTK network is in use.
			return ( 0 == DRVAPI_IsCurrentRTKNetworkNone()  ? false :true );
		}
		catch ( Exception e )
		{
			// If the native call throws, this returns false, which callers cannot tell apart from
			// "a network is in use". The exception is still logged.
			AddErrorString( e.ToString() );
			return false;
		}

	}

	/// <summary>Returns true if we are using NTRIP to receive RTCM, returns false otherwise.</summary>
	/// <returns>True if using NTRIP to receive RTCM, false if otherwise.</returns>
	public static bool IsCurrentRTKNetworkNTRIP()
	{
		try
		{
			// Nonzero means NTRIP. An exception here also returns false, the same as "not NTRIP".
			return ( 0 == DRVAPI_IsCurrentRTKNetworkNTRIP() ? false : true );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return false;
		}
	}
	#endregion
	#region RTK network bases and NTRIP casters

	/// <summary>Retrieves the bases (NTRIP mountpoints) of the current RTK network, comma separated.</summary>
	public static ErrorID GetRTKNetworkBases( ref string bases )
	{
		try
		{
			StringBuilder bases_sb = new StringBuilder( 1024 );

			ErrorID err = DRVAPI_GetRTKNetworkBases( bases_sb, bases_sb.Capacity );

			// bases is left unchanged on failure.
			if ( ErrorID.SUCCESS == err )
				bases = bases_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Retrieves the base of the current RTK network that the rover uses.</summary>
	public static ErrorID GetCurrentRTKNetworkBase( ref string base_name )
	{
		try
		{
			StringBuilder base_name_sb = new StringBuilder( 1024 );

			ErrorID err = DRVAPI_GetCurrentRTKNetworkBase( base_name_sb, base_name_sb.Capacity );

			// base_name is left unchanged on failure.
			if ( ErrorID.SUCCESS == err )
				base_name = base_name_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Retrieves the details the caster gives for one of its bases (mountpoints).</summary>
	public static ErrorID GetNTRIPBaseInformation( string mountpoint, ref string identifier, ref string shortID, ref string type, ref string format, ref string position, ref string misc, ref bool sendRover )
	{
		try
		{
			StringBuilder identifier_sb = new StringBuilder( 256 );
			StringBuilder shortID_sb = new StringBuilder( 256 );
			StringBuilder type_sb = new StringBuilder( 256 );
			StringBuilder format_sb = new StringBuilder( 256 );
			StringBuilder position_sb = new StringBuilder( 256 );
			StringBuilder misc_sb = new StringBuilder( 256 );
			Int32 send_rover = 0;

			ErrorID err = DRVAPI_GetNTRIPBaseInformation( mountpoint, identifier_sb, identifier_sb.Capacity, shortID_sb, shortID_sb.Capacity,
				type_sb, type_sb.Capacity, format_sb, format_sb.Capacity, position_sb, position_sb.Capacity, misc_sb, misc_sb.Capacity, ref send_rover );

			if ( ErrorID.SUCCESS == err )
			{
				identifier = identifier_sb.ToString();
				shortID = shortID_sb.ToString();
				type = type_sb.ToString();
				format = format_sb.ToString();
				position = position_sb.ToString();
				misc = misc_sb.ToString();
				sendRover = ( 0 != send_rover );
			}

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Sets the base of the current RTK network that the rover uses.</summary>
	public static ErrorID SetCurrentRTKNetworkBase( string base_name )
	{
		try
		{
			return DRVAPI_SetCurrentRTKNetworkBase( base_name );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Retrieves the names of the NTRIP casters (broadcasters) the driver knows, comma separated.</summary>
	public static ErrorID GetNTRIPCasters( ref string casters )
	{
		try
		{
			StringBuilder casters_sb = new StringBuilder( 1024 );

			ErrorID err = DRVAPI_GetNTRIPCasters( casters_sb, casters_sb.Capacity );

			// casters is left unchanged on failure.
			if ( ErrorID.SUCCESS == err )
				casters = casters_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Retrieves the name of the active NTRIP caster.</summary>
	public static ErrorID GetNTRIPCaster( ref string caster )
	{
		try
		{
			StringBuilder caster_sb = new StringBuilder( 1024 );

			ErrorID err = DRVAPI_GetNTRIPCaster( caster_sb, caster_sb.Capacity );

			// caster is left unchanged on failure.
			if ( ErrorID.SUCCESS == err )
				caster = caster_sb.ToString();

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Makes the named NTRIP caster the active one.</summary>
	public static ErrorID SetNTRIPCaster( string caster )
	{
		try
		{
			return DRVAPI_SetNTRIPCaster( caster );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Adds an NTRIP caster of this name.</summary>
	public static ErrorID AddNTRIPCaster( string name )
	{
		try
		{
			return DRVAPI_AddNTRIPCaster( name );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Renames the active NTRIP caster.</summary>
	public static ErrorID RenameNTRIPCaster( string new_name )
	{
		try
		{
			return DRVAPI_RenameNTRIPCaster( new_name );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Deletes the named NTRIP caster.</summary>
	public static ErrorID DeleteNTRIPCaster( string name )
	{
		try
		{
			return DRVAPI_DeleteNTRIPCaster( name );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Retrieves the host and port of the active NTRIP caster.</summary>
	public static ErrorID GetNTRIPCasterHostAndPort( ref string host, ref string port )
	{
		try
		{
			StringBuilder host_sb = new StringBuilder( 256 );
			StringBuilder port_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetNTRIPCasterHostAndPort( host_sb, host_sb.Capacity, port_sb, port_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
			{
				host = host_sb.ToString();
				port = port_sb.ToString();
			}

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Sets the host and port of the active NTRIP caster.</summary>
	public static ErrorID SetNTRIPCasterHostAndPort( string host, string port )
	{
		try
		{
			return DRVAPI_SetNTRIPCasterHostAndPort( host, port );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Retrieves the login of the active NTRIP caster.</summary>
	public static ErrorID GetNTRIPCasterUserNameAndPassword( ref string user_name, ref string password )
	{
		try
		{
			StringBuilder user_name_sb = new StringBuilder( 256 );
			StringBuilder password_sb = new StringBuilder( 256 );

			ErrorID err = DRVAPI_GetNTRIPCasterUserNameAndPassword( user_name_sb, user_name_sb.Capacity, password_sb, password_sb.Capacity );

			if ( ErrorID.SUCCESS == err )
			{
				user_name = user_name_sb.ToString();
				password = password_sb.ToString();
			}

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Sets the login of the active NTRIP caster.</summary>
	public static ErrorID SetNTRIPCasterUserNameAndPassword( string user_name, string password )
	{
		try
		{
			return DRVAPI_SetNTRIPCasterUserNameAndPassword( user_name, password );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Reloads the saved base list, dropping bases downloaded but not saved.</summary>
	public static ErrorID LoadRTKNetworkBasesFromFile(  )
	{
		try
		{
			return DRVAPI_LoadRTKNetworkBasesFromFile(  );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Downloads the base list (source table) of the active NTRIP caster.</summary>
	public static ErrorID DownloadBasesFromNTRIPCaster( STATUS_CALLBACK status )
	{
		try
		{
			return DRVAPI_DownloadBasesFromNTRIPCaster( status );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Sets the RTK network type used to receive RTCM.</summary>
	public static ErrorID SetCurrentRTKNetworkType( string network_type )
	{
		try
		{
			return DRVAPI_SetCurrentRTKNetworkType( network_type );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Connects the rover to its RTK source (radio, modem or network) with the cached settings.</summary>
	public static ErrorID ConnectRTK( STATUS_CALLBACK status )
	{
		try
		{
			return DRVAPI_ConnectRTK( status );
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>Retrieves what the current RTK network allows: whether it has bases, whether the user may pick the base, whether there is network access and whether the user may edit the network.</summary>
	public static ErrorID GetRTKNetworkOptions( ref bool networkHasBase, ref bool userMayEditBase, ref bool haveNetAccess, ref bool userMayEditNetwork )
	{
		try
		{
			Int32 has_base = 0, may_edit_base = 0, net_access = 0, may_edit_network = 0;

			ErrorID err = DRVAPI_GetRTKNetworkOptions( ref has_base, ref may_edit_base, ref net_access, ref may_edit_network );

			if ( ErrorID.SUCCESS == err )
			{
				networkHasBase = ( 0 != has_base );
				userMayEditBase = ( 0 != may_edit_base );
				haveNetAccess = ( 0 != net_access );
				userMayEditNetwork = ( 0 != may_edit_network );
			}

			return err;
		}
		catch ( Exception e )
		{
			AddErrorString( e.ToString() );
			return ErrorID.ERR_S;
		}
	}

	/// <summary>
	/// An event that StartPositionThread signals, as Win32 CreateEvent makes it; the handle is
	/// closed with CloseHandle.
	/// </summary>
	public static IntPtr CreateEvent( IntPtr attributes, bool manualReset, bool initialState, string name )
	{
		EventWaitHandle ev = new EventWaitHandle( initialState, manualReset ? EventResetMode.ManualReset : EventResetMode.AutoReset, name );
		IntPtr handle = ev.SafeWaitHandle.DangerousGetHandle();
		events[handle] = ev;
		return handle;
	}

	public static bool CloseHandle( IntPtr handle )
	{
		EventWaitHandle ev;
		if ( !events.TryGetValue( handle, out ev ) )
			return false;
		events.Remove( handle );
		ev.Close();
		return true;
	}

	static readonly Dictionary<IntPtr, EventWaitHandle> events = new Dictionary<IntPtr, EventWaitHandle>();
	#endregion
}
