/*
 * Checks the Transforms class on presets from the reference lists: a transverse Mercator grid
 * against known values, a UTM zone, the shift between WGS84 and a grid's own datum, and two
 * projection types with no reference preset. Preset loads a reference preset, and AddedPreset
 * loads a copy of the list with one extra preset written to the temp folder. Each test converts
 * latitude and longitude to grid coordinates and back, asserting grid values or the return to the
 * start.
 */
using System;
using Xunit;

namespace GISRecorder2.Tests
{
    public class TransformsTests
    {
        static Transforms Preset(string name)
        {
            var t = new Transforms(global.RefDir() + "\\projpres.xml", name, global.RefDir() + "\\datums.xml");
            Assert.True(t.is_transformation_valid());
            return t;
        }

        /// <summary>
        /// Degrees, minutes and seconds to decimal degrees, all of one sign: Deg(52, 39, 27.2531) =
        /// 52 + 0.65 + 0.0075703 = 52.6575703. A negative d with nonzero m or s would pull toward
        /// zero, so west longitudes here use whole degrees, as Deg(-3).
        /// </summary>
        static double Deg(double d, double m = 0, double s = 0)
        {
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
            // Precision 2 rounds both sides to two decimals, so E and N must match to the
            // centimetre.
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
            // Zone 30 has its central meridian at 3° W, which is why Deg(-3) below lands on the
            // false easting.
            Transforms utm = Preset("UTM WGS84 Zone 30 North");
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
            // Converting the same numbers as if they were already on the grid's datum skips the
            // shift, so the distance between the two grid points measures the shift alone.
            Assert.True(bng.from_local_lla_to_enl(wgs84, ref unshifted));
            // OSGB36 lies about a hundred metres from WGS84 in East Anglia
            double apart = Math.Sqrt(Math.Pow(shifted.x - unshifted.x, 2) + Math.Pow(shifted.y - unshifted.y, 2));
            Assert.InRange(apart, 80, 130);

            EarthCoordinate back = null;
            Assert.True(bng.from_enl_to_wgs84_lla(ref back, shifted));
            // 1e-7 degree, about a centimetre of latitude, is ten times the tolerance of the
            // projection-only round trips, as this one passes through the datum shift both ways.
            Assert.Equal(wgs84.lat, back.lat, 1e-7);
            Assert.Equal(wgs84.lon, back.lon, 1e-7);
        }

        /// <summary>The reference list with a preset added, made from UTM zone 30 North: its type and the tags given as name, value pairs.</summary>
        static Transforms AddedPreset(string name, string type, params string[] tags)
        {
            string list = System.IO.File.ReadAllText(global.RefDir() + "\\projpres.xml");
            // LastIndexOf, searching backward from the preset's name, finds the opening tag of the
            // record that holds that name.
            int from = list.LastIndexOf("<projpres>", list.IndexOf("UTM WGS84 Zone 30 North"));
            // The 11 is the length of "</projpres>", so the copy ends with its closing tag before
            // it is renamed and retyped.
            string added = list.Substring(from, list.IndexOf("</projpres>", from) - from + 11)
                .Replace("UTM WGS84 Zone 30 North", name).Replace("<TYPE>UTM</TYPE>", "<TYPE>" + type + "</TYPE>")
                .Replace("<ZONE>30</ZONE>", "<ZONE />").Replace("<SEGMENT>U</SEGMENT>", "<SEGMENT />");
            // tags holds name, value pairs, so i steps by two; a value goes in only where the
            // copied record has that element empty as "<NAME />", otherwise the replace finds
            // nothing.
            for (int i = 0; i < tags.Length; i += 2)
                added = added.Replace("<" + tags[i] + " />", "<" + tags[i] + ">" + tags[i + 1] + "</" + tags[i] + ">");
            // Named by type, so the AEA and TOPO tests write separate lists.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), type + "_projpres.xml");
            System.IO.File.WriteAllText(file, list.Replace("</DocumentElement>", added + "</DocumentElement>"));
            System.IO.File.Copy(global.RefDir() + "\\projpres.xsd", System.IO.Path.ChangeExtension(file, ".xsd"), true);
            var transform = new Transforms(file, name, global.RefDir() + "\\datums.xml");
            Assert.True(transform.is_transformation_valid());
            return transform;
        }

        /// <summary>The local position through the transform's grid coordinates and back.</summary>
        static EarthCoordinate RoundTrip(Transforms transform, EarthCoordinate local)
        {
            coord enl = null;
            Assert.True(transform.from_local_lla_to_enl(local, ref enl));
            EarthCoordinate back = null;
            Assert.True(transform.from_enl_to_local_lla(ref back, enl));
            return back;
        }

        [Fact]
        public void AlbersEqualAreaRoundTripsAMidLatitudePosition()
        {
            // standard parallels 29.5 and 45.5 N
            var aea = AddedPreset("Albers WGS84", "AEA", "CML", "96 0 0 W", "OL", "23 0 0 N", "SPN", "45 30 0 N", "SPS", "29 30 0 N");

            var local = new EarthCoordinate(45, -90, 0);
            EarthCoordinate back = RoundTrip(aea, local);
            Assert.Equal(local.lat, back.lat, 1e-8);
            Assert.Equal(local.lon, back.lon, 1e-8);
        }

        [Fact]
        public void TopocentricRoundTripsAPositionNearItsBase()
        {
            var topo = AddedPreset("Topocentric WGS84", "TOPO", "BASELAT", "52 0 0 N", "BASELON", "1 0 0 W", "BASEALT", "100", "BASEX", "1000", "BASEY", "2000", "BASEZ", "100");
            // 0.01° north and east of the base is about 1.1 km north and 0.7 km east, 20 m above
            // it.
            var local = new EarthCoordinate(52.01, -0.99, 120);
            EarthCoordinate back = RoundTrip(topo, local);
            Assert.Equal(local.lat, back.lat, 1e-8);
            Assert.Equal(local.lon, back.lon, 1e-8);
            Assert.Equal(local.alt, back.alt, 1e-3);
        }
    }
}
