using System;
using Xunit;

namespace GISRecorder2.Tests
{
    public class TransformsTests
    {
        static Transforms Preset(string name)
        {
            // The preset is looked up by name in the reference list. An unknown name fails the
            // validity check.
            var t = new Transforms(global.RefDir() + "\\projpres.xml", name, global.RefDir() + "\\datums.xml");
            Assert.True(t.is_transformation_valid());
            return t;
        }

        static double Deg(double d, double m = 0, double s = 0)
        {
            // Deg(52, 39, 27.2531) = 52 + 0.65 + 0.0075703 = 52.6575703.
            return d + m / 60 + s / 3600;
        }

        [Fact]
        public void TransverseMercatorGivesTheNationalGridAndBack()
        {
            // the Ordnance Survey's worked example on OSGB36 (Airy 1830)
            Transforms bng = Preset("British National Grid");
            var local = new EarthCoordinate(Deg(52, 39, 27.2531), Deg(1, 43, 4.5177), 0);
            coord enl = null;
            Assert.True(bng.from_local_lla_to_enl(local, ref enl));
            // Two decimals is centimetres.
            Assert.Equal(651409.903, enl.x, 2);
            Assert.Equal(313177.270, enl.y, 2);

            EarthCoordinate back = null;
            Assert.True(bng.from_enl_to_local_lla(ref back, enl));
            Assert.Equal(local.lat, back.lat, 1e-8);   // 1e-8 degree is about a millimetre
            Assert.Equal(local.lon, back.lon, 1e-8);
        }

        [Fact]
        public void UtmRoundTripsAWgs84Position()
        {
            Transforms utm = Preset("UTM WGS84 Zone 30 North");
            // Longitude -3 is the central meridian of zone 30, which spans 6 W to 0.
            var wgs84 = new EarthCoordinate(Deg(52), Deg(-3), 40);
            coord enl = null;
            Assert.True(utm.from_wgs84_lla_to_enl(wgs84, ref enl));
            // on the zone's central meridian: E is the false easting, N the scaled meridian arc
            Assert.Equal(500000.0, enl.x, 2);
            Assert.Equal(5761038.21, enl.y, 1);

            EarthCoordinate back = null;
            Assert.True(utm.from_enl_to_wgs84_lla(ref back, enl));
            Assert.Equal(wgs84.lat, back.lat, 1e-8);
            Assert.Equal(wgs84.lon, back.lon, 1e-8);
        }

        [Fact]
        public void ShiftsWgs84ToTheGridsDatumAndBack()
        {
            Transforms bng = Preset("British National Grid");
            var wgs84 = new EarthCoordinate(Deg(52, 39, 27.2531), Deg(1, 43, 4.5177), 60);
            coord shifted = null, unshifted = null;
            Assert.True(bng.from_wgs84_lla_to_enl(wgs84, ref shifted));
            // The same numbers read as local coordinates skip the datum shift, so the distance
            // between the two results is the shift itself.
            Assert.True(bng.from_local_lla_to_enl(wgs84, ref unshifted));
            // OSGB36 lies about a hundred metres from WGS84 in East Anglia
            double apart = Math.Sqrt(Math.Pow(shifted.x - unshifted.x, 2) + Math.Pow(shifted.y - unshifted.y, 2));
            Assert.InRange(apart, 80, 130);

            EarthCoordinate back = null;
            Assert.True(bng.from_enl_to_wgs84_lla(ref back, shifted));
            // 1e-7 degree is about a centimetre.
            Assert.Equal(wgs84.lat, back.lat, 1e-7);
            Assert.Equal(wgs84.lon, back.lon, 1e-7);
        }

        [Fact]
        public void AlbersEqualAreaRoundTripsAMidLatitudePosition()
        {
            // the reference list with an Albers preset added: standard parallels 29.5 and 45.5 N
            string list = System.IO.File.ReadAllText(global.RefDir() + "\\projpres.xml");
            // Searching backwards from the UTM preset's name finds the opening tag of that preset.
            int from = list.LastIndexOf("<projpres>", list.IndexOf("UTM WGS84 Zone 30 North"));
            // 11 is the length of "</projpres>", so the copy includes the closing tag.
            string albers = list.Substring(from, list.IndexOf("</projpres>", from) - from + 11)
                .Replace("UTM WGS84 Zone 30 North", "Albers WGS84").Replace("<TYPE>UTM</TYPE>", "<TYPE>AEA</TYPE>")
                .Replace("<CML />", "<CML>96 0 0 W</CML>").Replace("<OL />", "<OL>23 0 0 N</OL>")
                .Replace("<SPN />", "<SPN>45 30 0 N</SPN>").Replace("<SPS />", "<SPS>29 30 0 N</SPS>")
                .Replace("<ZONE>30</ZONE>", "<ZONE />").Replace("<SEGMENT>U</SEGMENT>", "<SEGMENT />");
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "albers_projpres.xml");
            // The new preset is appended just inside the root element.
            System.IO.File.WriteAllText(file, list.Replace("</DocumentElement>", albers + "</DocumentElement>"));
            // The schema goes beside the new list under the same base name, as the reference list
            // has it.
            System.IO.File.Copy(global.RefDir() + "\\projpres.xsd", System.IO.Path.ChangeExtension(file, ".xsd"), true);
            var aea = new Transforms(file, "Albers WGS84", global.RefDir() + "\\datums.xml");
            Assert.True(aea.is_transformation_valid());

            // 45 N, 90 W lies 6 degrees east of the central meridian, between the standard
            // parallels.
            var local = new EarthCoordinate(45, -90, 0);
            coord enl = null;
            Assert.True(aea.from_local_lla_to_enl(local, ref enl));
            EarthCoordinate back = null;
            Assert.True(aea.from_enl_to_local_lla(ref back, enl));
            Assert.Equal(local.lat, back.lat, 1e-8);
            Assert.Equal(local.lon, back.lon, 1e-8);
        }
    }
}
