namespace AmazonSimpleDBExample
{
    /// <summary>
    /// list of known running projection types to date.
    /// </summary>
    public enum projectiontype
    {
        /// <summary>
        /// Numbers are explicit and new types go at the end, so existing values never shift. The
        /// netflag notes pair four of these with another numbering: 0, 1, 2 and 3.
        /// </summary>
        unknown = 0

, TRANSVERSE_MERCATOR = 1 //ak zone netflag=0       Gauss_Kruger is the European name for Transverse_Mercator.

, OBLIQUE_MERCATOR_SWISS_VARIANT = 2

, UNIVERSAL_TRANSVERSE_MERCATOR = 3 //netflag=1

, LAMBERT_CONFORMAL_ONE_PARALLEL = 4

, LAMBERT_CONFORMAL_TWO_PARALLEL = 5 //netflag=2

, STEREOGRAPHIC = 6

, CYLINDRICAL_EQUAL_AREA = 7

, LOCAL_COORDINATE_SYSTEM = 8 //netflag=3 -- not defined in ARC.

, ALBERS_EQUAL_AREA = 9

, TOPOCENTRIC = 10  //Topocentric distance versus zenith angle.  sun

, OBLIQUE_MERCATOR_MALAYSIAN_VARIANT = 11

//EPSG 2943
, KROVAK_EPSG_9819 = 12
//based on scale factor 0.9999
//North_And_East_Oriented (NEO)
//( http://spatialreference.org/ref/epsg/2943/  )

    //the other options are defined on this linked page.
    // http://www.geocomp.com/support/kutil/msc_proj.htm

        , KROVAK_EPSG_1041=13  //KROVAK_EPSG_9818_YX
        , KROVAK_EPSG_1042=14  //KROVAK_EPSG_9819_XY 1042
        
        , KROVAK_EPSG_1043=15

    }
}
