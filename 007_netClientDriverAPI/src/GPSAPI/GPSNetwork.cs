namespace GPSAPI
{
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;


    /// <summary>
    /// <p>Provides access to the network interface layer. You can access
    /// this layer without knowledge of a GPSMethod instance.</p>
    /// </summary>
    public class GPSNetwork
    {
        /// <summary>
        /// <p>Receives logging instruction from the device.</p>
        /// <p>In the DecaMate, this is received by the base device when 
        /// the QUICK KEY of the logging icon is pressed.</p>
        /// </summary>
        public event LoggingEventHandler LoggingEvent;
        
        /// <summary>
        /// <p>Obsolete - On a DecaMate, 
        /// the m_utm_srs item is obsolete.</p>
        /// <p>EXAMPLE C#:<br />
        /// m_utm_srs = new GPSUTM_SRS();</p>
        /// </summary>
        /// <returns>
        /// <p>Type: GPSUTM_SRS</p>
        /// </returns>
        [Obsolete("this UTM setting is obsolete on a DecaMate")]
        public GPSUTM_SRS m_utm_srs { get { return LocalSite.m_utm_srs; } }

        /// <summary>
        /// <p>Obsolete - On a DecaMate, 
        /// the m_utm_srs item is obsolete.</p>
        /// <p>EXAMPLE C#:<br />
        /// m_cart_srs = new GPSCART_SRS();</p>
        /// </summary>
        /// <returns>
        /// <p>Type: GPSCART_SRS</p>
        /// </returns>
        [Obsolete("this UTM setting is obsolete on a DecaMate")]
        public GPSCART_SRS m_cart_srs { get { return LocalSite.m_cart_srs; } }
    }
}
