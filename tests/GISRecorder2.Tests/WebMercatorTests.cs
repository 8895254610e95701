using Xunit;

namespace GISRecorder2.Tests
{
    /// <summary>Web Mercator metres (EPSG:3857), the map grid CartoTIFF builds its tiles in.</summary>
    public class WebMercatorTests
    {
        [Fact]
        public void LatLonToWebMercatorMetresAndBack()
        {
            coord g = global_gps.convert_from_LLA_to_ENL_google(new EarthCoordinate(51.45118221, -3.0, 0));
            Assert.Equal(-333958.472, g.x, 3);   // R * lon, R = 6378137
            Assert.Equal(6701494.045, g.y, 3);   // R * ln tan(pi/4 + lat/2)
            Assert.Equal(20037508.343, global_gps.convert_from_LLA_to_ENL_google(new EarthCoordinate(0, 180, 0)).x, 3);

            EarthCoordinate back = global_gps.convert_from_ENL_to_LLA_google(g);
            Assert.Equal(51.45118221, back.lat, 9);
            Assert.Equal(-3.0, back.lon, 9);
        }
    }
}
