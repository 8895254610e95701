/*
 * Reads geoid heights from a binary grid file and interpolates between grid nodes. geoiddata
 * describes the grid, and its defaults are a global 0.5-degree grid that starts at latitude 90 and
 * runs south. On the first query geoid opens the file and keeps the stream open; every later node
 * read seeks into that stream. A query is converted into a grid offset and then interpolated,
 * biquadratically first with bilinear as the fallback. Points outside the grid, or outside the
 * interpolation window, get heightoutside.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace GISRecorder2
{
    public class geoiddata
    {
        public string name = "EGM96";
        public string binaryfile = "wwgrid05.geo";
        public double latstart = 90;
        /// <summary>
        /// A negative band means rows run southward from latstart; GetGeoidHt then measures
        /// latitude as latstart minus lat.
        /// </summary>
        public double latband = -180;
        public double lonstart = 0;
        public double lonband = 360;
        public double increment = 0.5;
        public geoidstoragetype storetype = geoidstoragetype.constantlatitude;
        public unittype units = unittype.metres;
        public geoidcalctype caltype = geoidcalctype.bilinear;
        public double heightoutside = 0;
        /// <summary>
        /// GetHtonGrid reads a 4-byte float when this is 4 and an 8-byte double for any other
        /// value.
        /// </summary>
        public int dataprecision = 4; //4 bytes (single precision)
    }
    public class geoid
    {
        private geoiddata g = new geoiddata();
        private FileStream fs = null;
        private long filelength = -1L;
        /// <summary>
        /// valid turns true only after SetUpData succeeds, so a failed setup is tried again on the
        /// next query.
        /// </summary>
        private bool valid = false;
        /// <summary>
        /// nlat and nlon count grid nodes including both ends, for example 180 / 0.5 + 1 = 361 rows
        /// and 360 / 0.5 + 1 = 721 columns.
        /// </summary>
        private int nlat = 0;
        private int nlon = 0;
        public geoid(string name, string binaryname,double latstart, double latband, double lonstart, double lonband,
            double increment, geoidstoragetype storetype, unittype units, geoidcalctype caltype, double heightoutside, int dataprecision)
        {            
            g.name = name;
            g.binaryfile = binaryname;
            g.latstart = latstart;
            g.latband = latband;
            g.lonstart = lonstart;
            g.lonband = lonband;
            g.increment = increment;
            g.storetype = storetype;
            g.units = units;
            g.caltype = caltype;
            g.heightoutside = heightoutside;
            g.dataprecision = dataprecision;
        }

        /// <summary>
        /// Uses the geoiddata defaults unchanged.
        /// </summary>
        public geoid()
        {
        }
        private bool SetUpData()
        {
            // A zero increment is rejected here because the node counts and every later offset
            // divide by it.
            double eps=0.0000000001;
            if (Math.Abs(g.increment) < eps)
            {
                MessageBox.Show("increment zero");
                return false;
            }
            nlat = 1 + (int)Math.Round(Math.Abs(g.latband) / g.increment);
            nlon = 1 + (int)Math.Round(Math.Abs(g.lonband) / g.increment);
            return openbinary();
        }
        private bool openbinary()
        {
            string fullpath = "";
            // The grid file is looked up by name inside the reference directory.
            string d = global.RefDir();
            fullpath = d + "\\" + g.binaryfile;
            if (!File.Exists(fullpath))
            {
                MessageBox.Show("Geoid file: "+fullpath+" does not exist");
                return false;
            }
            try
            {
                // The stream stays open for the life of the object, because every node lookup
                // seeks within it.
                fs = new FileStream(fullpath, FileMode.Open, FileAccess.Read);
                filelength = fs.Length;                
            }
            catch (Exception e)
            {
                MessageBox.Show("Exception: " + e.Message + " reading file: "+ fullpath);
                fs = null;
                return false;
            }
            return true;
        }
        private void GetControlPoint(double lat, double lon, ref int jlat, ref int jlon)
        {
            // Bilinear floors to the node at or below the point, which gives offsets from 0 to 1.
            // Biquadratic rounds to the nearest node instead: with increment 0.5 and lat 10.3,
            // jlat is 20 and the remainder 0.3 is above 0.25, so jlat becomes 21. The offset is
            // then 20.6 - 21 = -0.4, within -0.5 to 0.5.
            jlat = (int)Math.Floor(lat / g.increment);
            jlon = (int)Math.Floor(lon / g.increment);
            if (g.caltype == geoidcalctype.biquadratic)
            {
                if (lat - jlat * g.increment > 0.5*g.increment) jlat = jlat + 1;
                if (lon - jlon * g.increment > 0.5*g.increment) jlon = jlon + 1;
            }
        }
        private void Getlatlonoffset(double lat, double lon, ref double dlat, ref double dlon)
        {            
            int jlat = 0;
            int jlon = 0;
            GetControlPoint(lat, lon, ref jlat, ref jlon);
            dlat = lat / g.increment - jlat;
            dlon = lon / g.increment - jlon;
        }
        private bool GetHtonGrid(ref double ht, int ilat, int ilon)
        {
            float htf = 0;
            byte[] htfb = new byte[8];
            long seekpos = -1L;
            if (fs == null) return false;
            // Constant-latitude files store whole rows of nlon values, and the other layout stores
            // whole columns of nlat values. With nlon 721, node (2, 3) is value 2*721 + 3 = 1445,
            // which is byte 5780 at 4-byte precision.
            seekpos = g.storetype == geoidstoragetype.constantlatitude ? ilon + nlon * ilat : ilat + nlat * ilon;
            seekpos *= g.dataprecision;
            long endfile = seekpos + g.dataprecision - 1;
            // A read that would run past the end of the file fails, and the caller treats that as
            // outside the grid.
            if (endfile >= filelength) return false;   
            fs.Seek(seekpos, SeekOrigin.Begin);
            fs.Read(htfb, 0, g.dataprecision);
            if (g.dataprecision == 4)
            {
                htf = BitConverter.ToSingle(htfb, 0);
                ht = htf;
            }
            else
            {
                ht = BitConverter.ToDouble(htfb, 0);
            }
            return true;
        }
        /// <summary>
        /// Uses corners A (jlat, jlon), B (jlat, jlon+1), D (jlat+1, jlon) and C (jlat+1, jlon+1).
        /// The formula returns each corner exactly at offsets of 0 or 1. At the cell centre (0.5,
        /// 0.5) it returns the mean of the four corners.
        /// </summary>
        private bool bilinearInterpolation(double lat, double lon, ref double ht)
        {
            double hA = 0;
            double hB = 0;
            double hC = 0;
            double hD = 0;

            double h, a, b, c;
            int jlat = 0;
            int jlon = 0;
            GetControlPoint(lat, lon,ref jlat,ref jlon);
            double dlat = lat / g.increment - jlat;
            double dlon = lon / g.increment - jlon;
            if (jlat + 1 > nlat || jlon + 1 > nlon) return false; //outside ranges
            if (!GetHtonGrid(ref hA, jlat, jlon)) return false;
            if (!GetHtonGrid(ref hD, jlat + 1, jlon)) return false;
            if (!GetHtonGrid(ref hB, jlat, jlon + 1)) return false;
            if (!GetHtonGrid(ref hC, jlat + 1, jlon + 1)) return false;                        
            h = hA;
            a = hB - hA;
            b = hD - hA;
            c = hA + hC - hB - hD;
            ht = h + a * dlon + b * dlat + c * dlat * dlon;
            return true;
        }
        /// <summary>
        /// Fits a biquadratic surface through the 3x3 block of nodes centred on the nearest node,
        /// with u as the longitude offset and v as the latitude offset. The surface reproduces the
        /// sampled values: hA at the centre, hC at u=1, v=0, hB at u=-1, and hF at u=-1, v=1.
        /// </summary>
        private bool biquadraticInterpolation(double lat, double lon, ref double ht)
        {
            double hA = 0;
            double hB = 0;
            double hC = 0;
            double hD = 0;
            double hE = 0;
            double hF = 0;
            double hH = 0;
            double hI = 0;
            double hJ = 0;
            double hKH = 0;
            double hL = 0;
            double hN = 0;
            double hO = 0;
            double hP = 0;
            double hQ = 0;
            double hR = 0;
            double hS = 0;
            double hT = 0;
            int jlat = 0;
            int jlon = 0;
            double u = 0;
            double v = 0;
            double dlat = 0;
            double dlon = 0;
            GetControlPoint(lat, lon, ref jlat, ref jlon);
            dlat = lat / g.increment - jlat;
            dlon = lon / g.increment - jlon;
            // The nearest node needs a neighbour on every side, so the first and last rows and
            // columns fail here and the caller falls back to bilinear.
            if (jlat + 1 >= nlat || jlon + 1 >= nlon) return false; //outside ranges
            if (jlat - 1 < 0 || jlon - 1 < 0) return false;
            if (!GetHtonGrid(ref hA, jlat, jlon)) return false;
            if (!GetHtonGrid(ref hB, jlat, jlon - 1)) return false;
            if (!GetHtonGrid(ref hC, jlat, jlon + 1)) return false;
            if (!GetHtonGrid(ref hD, jlat + 1, jlon)) return false;
            if (!GetHtonGrid(ref hE, jlat - 1, jlon)) return false;
            if (!GetHtonGrid(ref hF, jlat + 1, jlon - 1)) return false;
            if (!GetHtonGrid(ref hH, jlat + 1, jlon + 1)) return false;
            if (!GetHtonGrid(ref hI, jlat - 1, jlon + 1)) return false;
            if (!GetHtonGrid(ref hJ, jlat - 1, jlon - 1)) return false;
            //coefficients for quadratics.          
            hKH = hA;
            hL = (hC - hB) / 2;
            hN = (hD - hE) / 2;
            hO = -(hF - hH + hI - hJ) / 4;
            hP = (hC + hB) / 2 - hA;
            hQ = (hD + hE) / 2 - hA;
            hR = -(hC - hB) / 2 - (hF - hH - hI + hJ) / 4;
            hS = (hE - hD) / 2 + (hH + hF - hJ - hI) / 4;
            hT = hA - (hC + hD + hB + hE) / 2 + (hH + hF + hJ + hI) / 4;
            v = dlat;
            u = dlon;
            ht = hKH + hL * u + hN * v + hO * u * v + hP * u * u + hQ * v * v + hR * u * v * v + hS * u * u * v + hT * u * u * v * v;
            return true;
        }

        /// <summary>
        /// Get geoid height relative to normal ellipsoid height
        /// </summary>
        /// <param name="lat">WGS lat latitude in degrees</param>
        /// <param name="lon">WGS lon longitude in degrees</param>
        /// <param name="ht">geoid height (to be added to normal ellipsoid height geoid relative sea level) (output)</param>
        /// <param name="unitsinRads">True if lat,lon in radians</param>
        /// <returns>True of no errors, false otherwise</returns>
        public bool GetGeoidHt(double lat,double lon, ref double ht, bool unitsinRads)
        {
            // The file is opened lazily, on the first height request.
            if (!valid)
            {
                if (!SetUpData()) return false;
                valid = true;
            }
            if (unitsinRads) { lat = global.RadiansToDegrees(lat); lon = global.RadiansToDegrees(lon); }
            if (lon > 180.0 || lon < -180.0 || lat > 90 || lat < -90) 
            { //error
                return false;
            }

            // With the defaults (latstart 90, latband -180), latitude 10 becomes 80 degrees from
            // the first row, which is 160 grid steps.
            if (g.latband > 0)
            {
                lat = lat - g.latstart;
            }
            else
            {
                lat = g.latstart - lat;
            }
            lon = lon - g.lonstart;
            // Longitudes west of lonstart wrap forward, so with lonstart 0 a longitude of -30
            // becomes 330.
            if (lon < 0) lon = lon + 360;                
            // A point outside the grid still counts as success and gets the fixed outside height.
            if (lat < 0 || lat > Math.Abs(g.latband) || lon > Math.Abs(g.lonband)) 
            {
                ht = g.heightoutside; // different datum
                return true;
            }

            if (g.caltype == geoidcalctype.bilinear)
            {
                if (!bilinearInterpolation(lat, lon, ref ht)) ht = g.heightoutside;
            }
            else
            {
                // If the 3x3 window is unavailable, bilinear is tried next, and heightoutside is
                // used only if that fails too.
                if (!biquadraticInterpolation(lat, lon, ref ht)) 
                {
                    if (!bilinearInterpolation(lat, lon, ref ht)) ht = g.heightoutside;
                }
            }
            
            return true;
        }
        /// <summary>
        /// Returns 0 on failure, so a failure cannot be told apart from a true zero height.
        /// </summary>
        public double GetGeoidHt(double lat, double lon, bool unitsinRads)
        {
            double buff = 0;
            if (GetGeoidHt(lat, lon, ref buff, unitsinRads)) return buff;
            return 0;
        }
    }
}
