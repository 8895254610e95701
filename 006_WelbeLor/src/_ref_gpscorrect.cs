/*
 * Declares the shared delegate and the enumerations used by the GPS processing code. Decoded
 * messages set gtype to a gpstype value, and timeepoch.add switches on that value to decide which
 * slot a message fills. The other enumerations name correction outcomes and methods, filter
 * choices, home-position sources, plot kinds and marker shapes.
 */
namespace WelbeLor
{
    /// <summary>
    /// Takes an array of parameter values and returns a single double for them.
    /// </summary>
    public delegate double GAFunction(double[] values);

    public enum correction_failure
    {
        /// <summary>
        /// Because unknown is zero, a correction_failure that is never assigned reads as unknown
        /// rather than no_failure, so success has to be set explicitly.
        /// </summary>
        unknown = 0,
        no_failure = 1,
        too_few_satellites = 2,
        matrix_determinant_too_small = 3,
        no_matching_epoch_for_reference_and_rover = 4,
        reference_and_rover_not_both_of_calculation_type = 5,
        approximating_position_is_null = 6,
        unable_to_update_filter = 7,
        solution_could_not_converge = 8
    }

    public enum correction_method
    {
        single_diff_pseudoranges = 0,
        single_diff_carrier_ranges = 1,
        double_differences = 2
    }

    public enum filter_method
    {
        none = 0,
        singlediff = 1,
        weighted = 2,
        doublediff = 3,
        meandiff = 4
    }

    public enum gpstype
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
        DOP_errors = 20,
        doppler = 21,
        glonass_ephemeris = 22,
        glonass_time = 23
    }

    public enum home_position_style
    {
        rooftop = 0,
        drain = 1,
        from_file = 2
    }

    public enum plot_type
    {
        observations = 0,
        calculation = 1,
        difference = 2
    }

    public enum shape
    {
        cross = 0,
        circle = 1,
        bigcircle = 2,
        box = 3,
        greencross = 4,
        greencircle = 5,
        yellowcross = 6,
        yellowcircle = 7,
        yellowdot = 8,
        redcircle = 9,
        actualpoint = 10
    }
}
