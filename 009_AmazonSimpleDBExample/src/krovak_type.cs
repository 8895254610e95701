namespace GISRecorder2
{
    /// <summary>
    /// forms of the Krovak cartography projection base upon scale factor 
    /// and if Northing and Easting were reversed to be Westing and Southing 
    /// respectively
    /// </summary>
    public enum krovak_type
    { 
        /// <summary>
        /// unknown is 0, so a default value means no Krovak form was chosen.
        /// </summary>
        unknown=0,
        southing_and_westing=1,
        northing_and_easting=2,
        modified_southing_and_westing=3,
        modified_northing_and_easting=4
    }
}
