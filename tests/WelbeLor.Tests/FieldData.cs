using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Ionic.Zip;

namespace WelbeLor.Tests
{
    /// <summary>
    /// Writes the receiver logs WelbeLor reads, for a short span of a simulated GPS constellation
    /// (circular orbits, clocks without error) seen from a base and a rover 50 m apart: records
    /// of an int32 length, the 2-character id, 3 header bytes and the body, as binreader frames
    /// them and add_message reads them. The ranges are the geometric ones plus the troposphere
    /// that WelbeLor takes off; the rover's own fix (PG) is a few metres out.
    /// </summary>
    public static class FieldData
    {
        public const double BaseLat = 52.2, BaseLon = -0.12, BaseAlt = 50;
        public const double RoverLat = 52.20036, RoverLon = -0.11963, RoverAlt = 52;   // about 40 m N, 25 m E
        public const ushort Week = 2000;
        public const uint StartTow = 302400;   // seconds
        const double C = 299792458.0, Mu = 3.986005e14, Wedot = 7.2921151467e-5, We = 7.292115e-5;
        const double A = 26560000.0, Inc = 55.0 / 180.0;   // semicircles

        /// <summary>A reference file: its HP position, ionosphere, ephemerides and epochs from StartTow.</summary>
        public static void WriteRef(string path, int epochs)
        {
            Write(path, BaseLat, BaseLon, BaseAlt, BaseLat, BaseLon, BaseAlt, StartTow, epochs, 1, 0);
        }

        /// <summary>A rover file starting start seconds after the reference, its fixes a few metres out and wandering north 0.1 m an epoch up to the last; the last epochs a captured point (soltype 100).</summary>
        public static void WriteRov(string path, int start, int epochs)
        {
            Write(path, RoverLat, RoverLon, RoverAlt, RoverLat + 0.00003, RoverLon - 0.00004, RoverAlt + 3, StartTow + (uint)start, epochs, 100, Wander);
        }

        /// <summary>A KMZ holding the rover file and a small KML.</summary>
        public static void WriteKmz(string kmz, string rov)
        {
            if (File.Exists(kmz)) File.Delete(kmz);
            using (ZipFile zip = new ZipFile())
            {
                zip.AddFile(rov, "");
                zip.AddEntry("survey.kml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://earth.google.com/kml/2.2\"><Document><Placemark><name>P1</name><Point><coordinates>" +
                    RoverLon + "," + RoverLat + "," + RoverAlt + "</coordinates></Point></Placemark></Document></kml>");
                zip.Save(kmz);
            }
        }

        public const double Wander = 0.000001;   // degrees of latitude an epoch

        static void Write(string path, double lat, double lon, double alt, double fixlat, double fixlon, double fixalt, uint tow0, int epochs, byte lastsoltype, double wander)
        {
            double[] xr = Ecef(lat, lon, alt);
            List<int> sats = Visible(xr, lat, lon, tow0);
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                Record(w, "HP", b => { b.Write(lat); b.Write(lon); b.Write(alt); });
                Record(w, "IO", b =>
                {
                    b.Write(tow0); b.Write(Week);
                    foreach (float f in new[] { 4.66e-9f, 1.49e-8f, -5.96e-8f, -1.19e-7f, 81920f, 98304f, -65536f, -524288f }) b.Write(f);
                });
                foreach (int prn in sats) Record(w, "GE", b => Ephemeris(b, prn));
                for (int k = 0; k < epochs; k++)
                {
                    uint tow = tow0 + (uint)k;
                    uint tod = (tow % 86400) * 1000;
                    List<double> ranges = new List<double>();
                    foreach (int prn in sats) ranges.Add(Range(prn, xr, lat, lon, tow));
                    Record(w, "~~", b => b.Write(tod));
                    Record(w, "GT", b => { b.Write(tow * 1000); b.Write(Week); });
                    Record(w, "SI", b => { foreach (int prn in sats) b.Write((byte)prn); });
                    Record(w, "RC", b => { foreach (double r in ranges) b.Write(r / C); });
                    Record(w, "PC", b => { foreach (double r in ranges) b.Write(r / global_cor.L1_wavelength(1)); });
                    byte soltype = k >= epochs - 5 ? lastsoltype : (byte)1;
                    double wandered = fixlat - (epochs - 1 - k) * wander;
                    Record(w, "PG", b => { b.Write(wandered * Math.PI / 180); b.Write(fixlon * Math.PI / 180); b.Write(fixalt); b.Write(1.5f); b.Write(soltype); });
                    Record(w, "::", b => b.Write(tod));
                }
            }
        }

        /// <summary>One record: length, id, 3 header bytes, body and a checksum byte.</summary>
        static void Record(BinaryWriter w, string id, Action<BinaryWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter b = new BinaryWriter(ms);
            b.Write(Encoding.ASCII.GetBytes(id + "000"));
            body(b);
            b.Write((byte)0);
            w.Write((int)ms.Length);
            w.Write(ms.ToArray());
        }

        // 24 satellites, 4 in each of 6 planes
        static double Node(int prn) { return ((prn - 1) / 4) / 3.0; }                        // semicircles
        static double Anomaly(int prn) { return ((prn - 1) % 4) / 2.0 + ((prn - 1) / 4) / 12.0; }

        /// <summary>Every file carries the same orbits, referred to StartTow.</summary>
        static void Ephemeris(BinaryWriter b, int prn)
        {
            uint toe = StartTow;
            b.Write((byte)prn); b.Write(toe * 1000); b.Write((byte)0); b.Write((short)1); b.Write((int)toe); b.Write((sbyte)0); b.Write((byte)0); b.Write((short)Week);
            b.Write(0f); b.Write(0f); b.Write(0f); b.Write(1e-5f);   // tgd, af2, af1, af0
            b.Write((int)toe); b.Write((short)1);
            b.Write(Math.Sqrt(A)); b.Write(0.0); b.Write(Anomaly(prn)); b.Write(Node(prn)); b.Write(Inc); b.Write(0.0);
            for (int i = 0; i < 9; i++) b.Write(0f);   // deln, omegaDot, incDot, crc, crs, cuc, cus, cic, cis
        }

        /// <summary>The satellite's earth-fixed position at time t, as WelbeLor's satpos works it out from the ephemeris.</summary>
        static double[] SatPos(int prn, double t)
        {
            double toe = StartTow;
            double tk = t - toe;
            double u = Anomaly(prn) * Math.PI + Math.Sqrt(Mu / (A * A * A)) * tk;
            double node = Node(prn) * Math.PI - Wedot * tk - Wedot * toe, i = Inc * Math.PI;
            double x = A * Math.Cos(u), y = A * Math.Sin(u);
            return new[] { x * Math.Cos(node) - y * Math.Cos(i) * Math.Sin(node), x * Math.Sin(node) + y * Math.Cos(i) * Math.Cos(node), y * Math.Sin(i) };
        }

        /// <summary>The range the receiver at xr measures at time tow: the signal's travel (earth turning meanwhile) plus the troposphere.</summary>
        static double Range(int prn, double[] xr, double lat, double lon, double tow)
        {
            double dt = 0.07, rho = 0;
            double[] s = null;
            for (int n = 0; n < 6; n++)
            {
                double[] p = SatPos(prn, tow - dt);
                double th = We * dt;
                s = new[] { p[0] * Math.Cos(th) + p[1] * Math.Sin(th), p[1] * Math.Cos(th) - p[0] * Math.Sin(th), p[2] };
                rho = Dist(s, xr);
                dt = rho / C;
            }
            double el = Elevation(s, xr, lat, lon);
            return rho + 2.312 / Math.Sin(Math.Sqrt(el * el + 0.0019040)) + 0.084 / Math.Sin(Math.Sqrt(el * el + 0.0006854));
        }

        static List<int> Visible(double[] xr, double lat, double lon, uint tow)
        {
            List<int> sats = new List<int>();
            for (int prn = 1; prn <= 24; prn++)
                if (Elevation(SatPos(prn, tow), xr, lat, lon) > 20 * Math.PI / 180) sats.Add(prn);
            return sats;
        }

        static double Elevation(double[] s, double[] xr, double lat, double lon)
        {
            double la = lat * Math.PI / 180, lo = lon * Math.PI / 180;
            double[] d = { s[0] - xr[0], s[1] - xr[1], s[2] - xr[2] };
            double up = Math.Cos(la) * Math.Cos(lo) * d[0] + Math.Cos(la) * Math.Sin(lo) * d[1] + Math.Sin(la) * d[2];
            return Math.Asin(up / Dist(s, xr));
        }

        static double Dist(double[] a, double[] b)
        {
            return Math.Sqrt((a[0] - b[0]) * (a[0] - b[0]) + (a[1] - b[1]) * (a[1] - b[1]) + (a[2] - b[2]) * (a[2] - b[2]));
        }

        static double[] Ecef(double lat, double lon, double alt)
        {
            const double a = 6378137.0, e2 = 6.69437999014e-3;
            double la = lat * Math.PI / 180, lo = lon * Math.PI / 180;
            double n = a / Math.Sqrt(1 - e2 * Math.Sin(la) * Math.Sin(la));
            return new[] { (n + alt) * Math.Cos(la) * Math.Cos(lo), (n + alt) * Math.Cos(la) * Math.Sin(lo), (n * (1 - e2) + alt) * Math.Sin(la) };
        }
    }
}
