namespace GPSAPI
{
    // The types GPSNetwork names, in the least form that lets it compile: nothing in the program
    // uses GPSNetwork.

    /// <summary>Receives the device's logging instruction.</summary>
    public delegate void LoggingEventHandler(object sender, System.EventArgs e);

    /// <summary>The UTM spatial reference of the local site.</summary>
    public class GPSUTM_SRS
    {
    }

    /// <summary>The Cartesian spatial reference of the local site.</summary>
    public class GPSCART_SRS
    {
    }

    /// <summary>The local site whose spatial references GPSNetwork hands out.</summary>
    public static class LocalSite
    {
        public static GPSUTM_SRS m_utm_srs = new GPSUTM_SRS();
        public static GPSCART_SRS m_cart_srs = new GPSCART_SRS();
    }
}
