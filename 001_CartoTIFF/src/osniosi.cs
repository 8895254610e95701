/*
 * Holds coordinate adjustments for the OSI or OSNI case chosen at construction. IGtoETRS adds to
 * the input latitude and longitude the deltas from a 16-term bicubic polynomial in U and V, which
 * are scaled offsets from 53.5, -7.7. The polynomial coefficients come from polylatlon, which
 * loadpolynomialfile fills from a comma-separated text file. Separately, open attaches a binary
 * grid file from the reference directory. getzvalue loads the active grid's dimensions, finds the
 * 1000 m cell holding an easting and northing, and bilinearly interpolates the single-precision
 * values stored at that cell's four corners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace CartoTIFF
{
    public class osniosi
    {
        /// <summary>
        /// These are the origin of U and V in degrees. K0 scales the offset, so a latitude of 54.5
        /// gives U = 0.1 * 1.0 = 0.1.
        /// </summary>
        private double phim = 53.5;
        private double lambdam = -7.7;
        private double K0 = 0.1;
        private string filename = null;
        private FileStream fs = null;
        private BinaryReader br = null;
        private string polyfilename = "osipolynomial.txt";
        private int currentversion = 1000;
        private int readversion = -1;
        private long filelength = -1;
        private List<string> polylist = new List<string>();
        private List<EarthCoordinate> polylatlon = new List<EarthCoordinate>();
        public projectionadjustment projadj = projectionadjustment.OSI;
        /// <summary>
        /// OSI grid: eastpts by northpts records, whose origin lies eastoff and northoff cells,
        /// each cellwd metres, from easting and northing zero. maxeast and maxnorth bound the
        /// accepted input in metres.
        /// </summary>
        private double osimaxeast = 760000.0;
        private double osimaxnorth = 1001000.0;
        private int osieastpts = 351;
        private int osinorthpts = 501;
        private int osieastoff = 400;
        private int osinorthoff = 500;
        /// <summary>
        /// OSNI grid, laid out the same way as the OSI one. getzvalue copies one of the two sets
        /// into the working fields below.
        /// </summary>
        private double osnimaxeast = 800000.0;
        private double osnimaxnorth = 1001000.0;
        private int osnieastpts = 251;
        private int osninorthpts = 201;
        private int osnieastoff = 550;
        private int osninorthoff =800;
        /// <summary>
        /// Grid spacing in metres. reclen is the size in bytes of one stored float record.
        /// </summary>
        private double cellwd = 1000.0;
        private int reclen = 4;
        /// <summary>
        /// Working grid fields that getzvalue fills for the active projadj. Until then maxeast and
        /// maxnorth are 0, so getEindex and getNindex reject every input.
        /// </summary>
        private int eastpts = 0;
        private int northpts = 0;
        private int eastoff = 0;
        private int northoff = 0;
        private double maxeast =0.0;
        private double maxnorth = 0.0;

        public osniosi(projectionadjustment projadj)
        {
            this.projadj = projadj;
        }

        /// <summary>
        /// The name is taken as relative to the reference directory and joined to it with a
        /// backslash. Returns false if the file is missing, if opening throws, or if the stream
        /// cannot seek (in which case it is closed). On success fs and br stay open until close.
        /// </summary>
        public bool open(string fname)
        {
            string sdir = global.RefDir();
            fname = sdir + @"\" + fname;
            filename = fname;
            if (!File.Exists(filename))
            {
                return false;
            }
            try
            {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
                filelength = fs.Length;
                if (!fs.CanSeek)
                {
                    MessageBox.Show("The current read stream does not support the SEEK function. This means that data can not be retrieved from this file!");
                    close();
                    return false;
                }
            }
            catch
            {
                fs = null;
                br = null;
                return false;
            }
            return true;
        }

        /// <summary>
        /// The first line is dropped as a header, and each remaining line becomes one coefficient
        /// row.
        /// </summary>
        private bool loadpolynomialfile(string fname)
        {
            polylist.Clear();
            polylist = global.ReadTextListFromFile(fname);
            if (polylist.Count > 0) polylist.RemoveAt(0);
            return getcoeffs();
        }

        /// <summary>
        /// At least 16 rows are needed. A row with fewer than four comma-separated fields stops
        /// with false, but rows read before it stay in polylatlon. Columns 2 and 3 hold the a and b
        /// coefficients, stored in the lat and lon of an EarthCoordinate.
        /// </summary>
        private bool getcoeffs()
        {
            if (polylist.Count < 16) return false;
            foreach (var list in polylist)
            {
                var items = list.Split(new char[] { ',' });
                if (items.Length < 4) return false;
                EarthCoordinate ec = new EarthCoordinate();
                ec.lat = global.getdouble(items[2]);
                ec.lon = global.getdouble(items[3]);
                ec.alt = 0;
                polylatlon.Add(ec);
            }
            return true;
        }

        public double U(double lat)
        {
            return K0 * (lat - phim);
        }

        public double V(double lon)
        {
            return K0 * (lon - lambdam);
        }

        /// <summary>
        /// Reads row 4 * j + i, so i is the power of U and j the power of V; for example, a(2,1) is
        /// row 6, the U2V coefficient. A missing row gives 0, so with no rows loaded every delta is
        /// zero.
        /// </summary>
        public double a(int i, int j)
        {
            int index =  4 * j + i;
            if (index >= polylatlon.Count) return 0;
            EarthCoordinate ec = polylatlon[index];
            return ec.lat;  
        }

        /// <summary>
        /// Same indexing as a, but reads the lon column.
        /// </summary>
        public double b(int i, int j)
        {
            int index = 4 * j + i;
            if (index >= polylatlon.Count) return 0;
            EarthCoordinate ec = polylatlon[index];
            return ec.lon;
        }

        /// <summary>
        /// U and V are built from lat and lon in degrees, the same units as phim and lambdam.
        /// </summary>
        public bool deltachange(EarthCoordinate irish_grid,ref double dlat,ref double dlon)
        {
           // The powers are computed once and shared by both polynomials. Each delta is the sum of
           // coefficient(i,j) * U^i * V^j for i and j from 0 to 3, in seconds of arc. The method
           // returns true on every path.
           double U = this.U(irish_grid.lat);
           double V = this.V(irish_grid.lon);
		   double UV = U * V;
		   double U2 = U * U;
		   double V2 = V * V;
		   double U2V = U2 * V;
		   double UV2 = U * V2;
		   double U2V2 = U2 * V2;
		   double U3 = U2 * U;
		   double V3 = V2 * V;
		   double U3V = U3 * V;
		   double UV3 = U * V3;
		   double U3V2 = U3 * V2;
		   double U2V3 = U2 * V3;
		   double U3V3 = U3 * V3;

		   dlat = 	a(0,0) + 
					a(1,0) * U + 
					a(0,1) * V + 
					a(1, 1) * UV + 
					a(2,0) * U2 + 
					a(0, 2) * V2 + 
					a(2,1) * U2V + 
					a(1,2) * UV2 + 
					a(2,2) * U2V2 + 
					a(3,0) * U3 + 
					a(0,3) * V3 + 
					a(3,1) * U3V + 
					a(1,3) * UV3 + 
					a(3,2) * U3V2 + 
					a(2,3) * U2V3 + 
					a(3,3) * U3V3;

		   dlat = dlat / 3600.0;//convert from seconds of arc to decimal degrees

		   dlon = 	b(0,0) + 
					b(1,0) * U + 
					b(0,1) * V + 
					b(1, 1) * UV + 
					b(2,0) * U2 + 
					b(0, 2) * V2 + 
					b(2,1) * U2V + 
					b(1,2) * UV2 + 
					b(2,2) * U2V2 + 
					b(3,0) * U3 + 
					b(0,3) * V3 + 
					b(3,1) * U3V + 
					b(1,3) * UV3 + 
					b(3,2) * U3V2 + 
					b(2,3) * U2V3 + 
					b(3,3) * U3V3; 

		   dlon = dlon / 3600.0;//convert from seconds of arc to decimal degrees
		
           return true;
        }

        /// <summary>
        /// wgs is replaced by a new object, and altitude passes through unchanged.
        /// </summary>
        public bool IGtoETRS(ref EarthCoordinate wgs, EarthCoordinate irish_grid)
        {
            wgs = new EarthCoordinate();
            double dlat = 0;
            double dlon = 0;
            if (!deltachange(irish_grid, ref dlat, ref dlon)) return false;
            // The polynomial deltas, in decimal degrees, are added to the input coordinate.
            wgs.lat = irish_grid.lat + dlat;
            wgs.lon = irish_grid.lon + dlon;
            wgs.alt = irish_grid.alt;
            return true;
        }

        public bool ETRStoIG(EarthCoordinate wgs, ref EarthCoordinate irish_grid)
        {
            return true;
        }

        /// <summary>
        /// Closing the BinaryReader also closes the FileStream under it. Nulling both fields makes
        /// getdbaserecord return false until open is called again.
        /// </summary>
        public void close()
        {
            if (br != null) br.Close();
            fs = null;
            br = null;
        }



        /// <summary>
        /// This and the reader wrappers below call br directly, so they need a successful open
        /// first.
        /// </summary>
        public int ReadInteger()
        {
            return br.ReadInt32();
        }


        private bool ReadBoolean()
        {
            return br.ReadBoolean();
        }

        private byte ReadByte()
        {
            return br.ReadByte();
        }
        private char ReadChar()
        {
            return br.ReadChar();
        }

        private uint ReadDWORD()
        {
            return br.ReadUInt32();
        }

        private UInt16 ReadWord()
        {
            return br.ReadUInt16();
        }

        private double ReadDouble()
        {
            return br.ReadDouble();
        }

        private Int64 ReadInt64()
        {
            return br.ReadInt64();
        }

        private string ReadString()
        {
            return br.ReadString();
        }

        private float ReadFloat()
        {
            return br.ReadSingle();
        }

        /// <summary>
        /// Only releases the file, by delegating to close.
        /// </summary>
        public void errorread()
        {
            close();
        }

        /// <summary>
        /// Returns -1 outside the range 0 to maxeast. Otherwise it returns whole kilometres minus
        /// eastoff; for example, an OSI easting of 452300 gives 452 - 400 = 52. Eastings below
        /// eastoff kilometres give a negative index, which getzvalue rejects.
        /// </summary>
        private int getEindex(double easting)
        {
            if (easting < 0 || easting >= maxeast) return -1;
            easting = easting / cellwd;
            int eindex = (int)easting;
            eindex = eindex - eastoff;
            return eindex;
        }

        /// <summary>
        /// Same as getEindex for northing; for example, an OSI northing of 734900 gives 734 - 500 =
        /// 234.
        /// </summary>
        private int getNindex(double northing)
        {
            if (northing < 0 || northing >= maxnorth) return -1;
            northing = northing / cellwd;
            int nindex = (int)northing;
            nindex = nindex - northoff;
            return nindex;
        }

        /// <summary>
        /// Records are stored row-major with eastpts records per row, and the result is computed in
        /// 64 bits. For example, (52, 234) on the OSI grid gives 234 * 351 + 52 = 82186.
        /// </summary>
        private Int64 getOSrecord(int eindex, int nindex)
        {
            Int64 e = eindex;
            Int64 n = nindex;
            n = n * (int)eastpts;
            n = n + e;
            return n;
        }

        /// <summary>
        /// The byte offset is reclen times the record number, so record 82186 sits at byte 328744.
        /// The method fails with a message if that record would end past the file length. Otherwise
        /// it seeks there and widens the float read to a double.
        /// </summary>
        private bool getdbaserecord(int eindex, int nindex, ref double dz)
        {
            float fz = 0;
            dz = 0;
            if (fs == null) return false;
            Int64 dbaserecord = getOSrecord(eindex, nindex);
            Int64 offset = (Int64)(reclen * dbaserecord);
            if (offset + reclen > filelength)
            {
                MessageBox.Show("Transformation Look Up Error:-  Bad offset: " + offset.ToString() + " Filelength: " + filelength.ToString());
                return false;
            }
            fs.Seek(offset, SeekOrigin.Begin);
            fz = br.ReadSingle();
            dz = (double)fz;
            return true;
        }

        /// <summary>
        /// Only the OSI and OSNI cases load grid values; any other projadj keeps whatever the
        /// fields already hold. dw and dv are the point's fraction across its cell; for example,
        /// easting 452300 in cell 52 gives a base of 1000 * (52 + 400) = 452000 and dw = 0.3.
        /// </summary>
        private bool getzvalue(double x, double y, ref double dh)
        {
            switch (projadj)
            {
                case projectionadjustment.OSI:
                    eastpts = osieastpts;//351; 
                    northpts = osinorthpts;// 501;
                    eastoff = osieastoff; //400;
                    northoff = osinorthoff;// 500;
                    maxeast = osimaxeast;// 760000;
                    maxnorth = osimaxnorth; //1001000;
                break;
                case projectionadjustment.OSNI:
                    eastpts = osnieastpts; //251; 
                    northpts = osninorthpts; //201;
                    eastoff = osnieastoff; //550;
                    northoff = osninorthoff; //800;
                    maxeast = osnimaxeast; //800000;
                    maxnorth = osnimaxnorth; //1001000;
                break;
            }
            int eindex = getEindex(x);
            int nindex = getNindex(y);
            if (eindex < 0 || nindex < 0 || eindex > eastpts-1 || nindex > northpts-1)
            {
                MessageBox.Show("Transformation Index Error e: " + eindex.ToString() + " n: " + nindex.ToString() + " eastpts: "+eastpts.ToString() +" northpts: "+ northpts.ToString());
                return false;
            }
            double easting = cellwd * (eindex + eastoff);
            double northing = cellwd * (nindex + northoff);
            double dx = x - easting;
            double dy = y - northing;
            double dw = dx / cellwd;
            double dv = dy / cellwd;
            double dh00 = 0;
            double dh10 = 0;
            double dh11 = 0;
            double dh01 = 0;
            // The four reads are not checked individually, so a failed read leaves its corner at 0
            // in the weighted sum.
            getdbaserecord(eindex, nindex, ref dh00);//lower left value
            getdbaserecord(eindex + 1, nindex, ref dh10);//lower right
            getdbaserecord(eindex + 1, nindex + 1, ref dh11);//upper right
            getdbaserecord(eindex, nindex + 1, ref dh01);//upper left
            dh  = (1 - dw) * (1 - dv) * dh00 + 
                dw * (1 - dv) * dh10 +
                dw * dv * dh11 +
                (1 - dw) * dv *dh01;
            //(x-x0/x1-x0)(y-y0)/(y1-y0)   average weighted surface value * area of box
            //ax + by + cxy + d or bilinear interpolation

            return true;
        }

    }
}
