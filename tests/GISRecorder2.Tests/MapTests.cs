/*
 * Checks two things the map window depends on: pixel-to-earth and earth-to-pixel conversion over a
 * tile rectangle centred on a coordinate, and the round trip of GPS and device settings through
 * the config table.
 */
using System.Drawing;
using Xunit;

namespace GISRecorder2.Tests
{
    /// <summary>The rules the map window rests on: screen and earth positions, and the settings kept between runs.</summary>
    public class MapTests
    {
        [Fact]
        public void AScreenPixelAndItsEarthPositionMapBackOntoEachOther()
        {
            global.zoomlevel = 16;
            EarthCoordinate centre = new EarthCoordinate(54.86, -4.25, 0);
            // The bounds are built for a 640 by 480 screen at zoom 16 around the centre, so the
            // centre must map to the half-way pixel (320, 240).
            global.tilerect = TileProgram.GetStandardDefaultBounds(new Rectangle(0, 0, 640, 480), 16, centre);
            Assert.Equal(new Point(320, 240), TileProgram.ScreenPixelPos(centre));
            EarthCoordinate corner = TileProgram.EarthPos(new Point(0, 0));
            Assert.True(corner.lat > centre.lat && corner.lon < centre.lon);   // north-west of the centre
            // Mapping the corner back to exactly (0, 0) shows the two conversions invert each
            // other to the pixel.
            Assert.Equal(new Point(0, 0), TileProgram.ScreenPixelPos(corner));
        }

        [Fact]
        public void TheSettingsTableKeepsTheSettingsBetweenRuns()
        {
            global.gpscomport = "COM4";
            global.gps_type = GPS_type.topcon_GRS1;
            global.magnetic_declination = -1.75;
            global.gpsextantenna = true;
            Assert.True(GIS.save_config_table());
            // Each setting is changed to a different value so that only a successful load can
            // restore the saved ones.
            global.gpscomport = "";
            global.gps_type = GPS_type.nmea;
            global.magnetic_declination = 0;
            global.gpsextantenna = false;
            Assert.True(GIS.load_config_table());
            Assert.Equal("COM4", global.gpscomport);
            Assert.Equal(GPS_type.topcon_GRS1, global.gps_type);
            Assert.Equal(-1.75, global.magnetic_declination);
            Assert.True(global.gpsextantenna);
            // The config file is removed so later tests do not start with these settings.
            System.IO.File.Delete(GIS.config_file());
        }
    }
}
