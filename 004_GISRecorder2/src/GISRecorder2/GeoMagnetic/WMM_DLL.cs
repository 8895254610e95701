/*
 * Looks up the magnetic declination at a coordinate for today's date by filling the native WMM
 * input structures and calling geomag_main in geomag.dll through a thin instance wrapper. The
 * coefficient file WMM.COF is taken from the directory returned by global.AppDir() and passed as a
 * null-terminated byte path.
 */
using System;
using System.Runtime.InteropServices;

namespace GISRecorder2.GeoMagnetic
{
    public class magdec
    {
        public static double declination(EarthCoordinate ecoord)
        {
            double mf = 0;
            geomag_DLL geo = new geomag_DLL();

            DateTime dt = DateTime.Today;
            int year = dt.Year;
            int day = dt.DayOfYear;
            // Date as a decimal year, so day 73 of 2024 gives 2024 + 73/365 ≈ 2024.2.
            double fractional_year = year + ((double)day) / 365.0;


            string wmmpath = "WMM.COF";
            string filename = global.AppDir() + "\\" + wmmpath;
            // Null-terminated byte path for the native call; each char is cast to a byte, which
            // keeps only its low eight bits.
            byte[] fname = new byte[filename.Length + 1];
            int i = 0;
            for (; i < filename.Length; i++)
            {
                char c = filename[i];
                byte b = (byte)c;
                fname[i] = b;
            }
            fname[filename.Length] = 0;

            WMMtype_GeoMagneticElements geomag = new WMMtype_GeoMagneticElements();
            WMMtype_CoordGeodetic wmmcoord = new WMMtype_CoordGeodetic();
            WMMtype_Date date=new WMMtype_Date();

            wmmcoord.phi = ecoord.latdeg;
            wmmcoord.lambda = ecoord.londeg;
            wmmcoord.HeightAboveEllipsoid = ecoord.altdeg / 1000.0;
            wmmcoord.UseGeoid = 0;            // 1 for above the msl 0 for above WGS84 ellipsoid here   

            date.DecimalYear = fractional_year;
            int returnval = geo.Geomag_main(wmmcoord, date, ref geomag, fname);

            mf = geomag.Decl;
            // Any return value other than 1 gives a declination of 0.
            if (returnval != 1) mf = 0;
            return mf;
        }
    }



    public class geomag_DLL
    {
        // Declaring the C-wrapper and GeoMag methods
        [DllImport("geomag.dll", EntryPoint = "geomag_main", CharSet = CharSet.Auto)]
        public static extern int geomag_main(WMMtype_CoordGeodetic cg, WMMtype_Date date, ref WMMtype_GeoMagneticElements gme, byte [] filename);    

        public int Geomag_main(WMMtype_CoordGeodetic cg, WMMtype_Date date, ref WMMtype_GeoMagneticElements gme, byte[] filename)
        {
            return (geomag_main(cg, date, ref gme, filename));
        }
    }
}
