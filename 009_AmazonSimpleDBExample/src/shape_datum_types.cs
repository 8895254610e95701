namespace AmazonSimpleDBExample
{
    /// <summary>
    /// definition of some known useful datums that the shapefile (dbf type) database may contain positions.
    /// </summary>
    public enum shape_datum_types
    {
        /// <summary>
        /// enl_in_local is 0, so a default value means local coordinates.
        /// </summary>
        enl_in_local = 0, lla_in_local = 1, lla_in_wgs84 = 2
    }
}
