/*
 * Shifts Irish grid positions with a cubic polynomial and interpolates a single value from a
 * binary grid file chosen by projadj. loadpolynomialfile reads a comma-separated text file and
 * drops its header line. getcoeffs then stores each row's third and fourth fields as the a and b
 * coefficients. deltachange evaluates those coefficients, and IGtoETRS adds the resulting shift to
 * the input. On the grid side, open keeps one seekable stream, and getzvalue copies the OSI or
 * OSNI grid layout into shared fields. The index and record helpers then locate four nodes for
 * bilinear interpolation.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
//

namespace GISRecorder2
{
    // *************************

    public class osniosi
    {
        /// <summary>
        /// U and V subtract this centre before scaling by K0, so the polynomial works on small
        /// values around the middle of the area.
        /// </summary>
        private double phim = 53.5;			//centre of projection
        private double lambdam = -7.7;		// W

        double K0 = 0.1;

        string filename = null;
        System.IO.FileStream fs = null;
        BinaryReader br = null;

        int currentversion = 1000; //file verison number
        int readversion = -1;
        long filelength = -1;

        string polyfilename = "osipolynomial.txt";

        /// <summary>
        /// polylist holds the raw text rows, and polylatlon holds one parsed row each. Each row's
        /// lat field serves as an a coefficient and its lon field as a b coefficient.
        /// </summary>
        List<string> polylist = new List<string>();
        List<EarthCoordinate> polylatlon = new List<EarthCoordinate>();

        public projectionadjustment projadj = projectionadjustment.OSI;


        public osniosi(projectionadjustment projadj)
        {
            this.projadj = projadj;
        }


        /// <summary>
        /// Returns false if the file is missing, if opening throws, or if the stream cannot seek.
        /// On success fs, br and filelength stay set until close.
        /// </summary>
        public bool open(string fname)
        {
            string dir = global.RefDir();
            fname = dir + "\\" + fname;  // may not want to use the RefDir for some filenames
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
                if (!(fs.CanSeek))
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
        /// The result is whatever getcoeffs reports for the rows left after the header.
        /// </summary>
        bool loadpolynomialfile(string fname)
        {
            polylist.Clear();
            polylist = global.ReadTextListFromFile(fname);
            if (polylist.Count > 0) polylist.RemoveAt(0); // remove header row
            return getcoeffs();
        }


        bool getcoeffs()
        {
            // Fewer than 16 rows cannot fill the 4 by 4 coefficient table. Parsing appends to
            // polylatlon without clearing it. A row with fewer than four fields returns false
            // after earlier rows have already been added.
            if (polylist.Count < 16) return false;
            string[] sa;
            EarthCoordinate ec;
            foreach (string s in polylist)
            {
                sa = s.Split(',');
                if (sa.Length < 4) return false;
                ec = new EarthCoordinate();
                ec.lat = global.getdouble(sa[2]);
                ec.lon = global.getdouble(sa[3]);
                ec.alt = 0.0;
                polylatlon.Add(ec);
            }
            return true;
        }


        public double U(double lat)  // lat and lon are from the .txt file, not the files being transformed.  Only use one of these since we expect fixed location for UK.
        {
            // Example: lat 54.5 gives 0.1 * (54.5 - 53.5) = 0.1.
            return K0 * (lat - phim);
        }

        public double V(double lon)
        {
            return K0 * (lon - lambdam);
        }

        public double a(int i, int j)
        {
            // Coefficients are stored with i varying fastest, so a(1, 2) reads entry 9, the tenth
            // row after the header. Indices past the end of the list give 0, so a short table
            // drops the higher terms.
            int ix = 4 * j + i;
            if (ix >= polylatlon.Count) return 0.0;
            EarthCoordinate ec = polylatlon[ix];
            return ec.lat;
        }


        public double b(int i, int j)
        {
            int ix = 4 * j + i;
            if (ix >= polylatlon.Count) return 0.0;
            EarthCoordinate ec = polylatlon[ix];
            return ec.lon;
        }


        public bool deltachange(EarthCoordinate igloc, ref double dlat, ref double dlon)  // convert IG grid location to WGS84 in degrees
        {
            double phi = U(igloc.lat); // arc length 
            double psi = V(igloc.lon);

            // Whatever the temporaries are called, each a(i, j) or b(i, j) multiplies phi to the
            // power i times psi to the power j, for i and j from 0 to 3. For example, psi3phi is
            // phi cubed and psi4 is psi cubed.
            double psiphi = phi * psi;
            double psi2 = phi * phi;
            double psi3 = psi * psi;
            double psi2psi = psi2 * psi;
            double psipsi2 = phi * psi3;
            double psi2psi2 = psi2 * psi3;
            double psi3phi = psi2 * phi;
            double psi4 = psi * psi3;
            double psi3psi = psi3phi * psi;
            double psi2psi3 = phi * psi4;
            double psi3psi2 = psi3phi * psi3;
            double psi4phi = psi2 * psi4;
            double psi3psi3 = psi3phi * psi4;
            //

            dlat = a(0, 0) + a(1, 0) * phi + a(0, 1) * psi + a(1, 1) * psiphi
            + a(2, 0) * psi2 + a(0, 2) * psi3 + a(2, 1) * psi2psi + a(1, 2) * psipsi2 + a(2, 2) * psi2psi2
            + a(3, 0) * psi3phi + a(0, 3) * psi4 + a(3, 1) * psi3psi + a(1, 3) * psi2psi3 + a(3, 2) * psi3psi2 + a(2, 3) * psi4phi + a(3, 3) * psi3psi3;
            dlat = dlat / 3600.0; // arcsecs to degrees

            dlon = b(0, 0) + b(1, 0) * phi + b(0, 1) * psi + b(1, 1) * psiphi
             + b(2, 0) * psi2 + b(0, 2) * psi3 + b(2, 1) * psi2psi + b(1, 2) * psipsi2 + b(2, 2) * psi2psi2
             + b(3, 0) * psi3phi + b(0, 3) * psi4 + b(3, 1) * psi3psi + b(1, 3) * psi2psi3 + b(3, 2) * psi3psi2 + b(2, 3) * psi4phi + b(3, 3) * psi3psi3;
            dlon = dlon / 3600.0; // arcsecs to degrees           
            // Always returns true, though IGtoETRS still checks the result.
            return true;
        }


        /// <summary>
        /// The output is a new coordinate, the input plus the polynomial shift, with the height copied
        /// unchanged from the input.
        /// </summary>
        public bool IGtoETRS(ref EarthCoordinate wgs, EarthCoordinate irish_grid)
        {
            wgs = new EarthCoordinate();
            double lat = 0.0;  // in degrees
            double lon = 0.0;
            // The shift comes back in degrees and is added straight onto the input latitude and
            // longitude.
            if (!(deltachange(irish_grid, ref lat, ref lon))) return false;
            wgs.lat = irish_grid.lat + lat;
            wgs.lon = irish_grid.lon + lon;
            wgs.alt = irish_grid.alt;
            return true;

        }


        public bool ETRStoIG(EarthCoordinate wgs, ref EarthCoordinate irish_grid)
        {
            return true;
        }




        public void close()
        {
            // Closing the BinaryReader also closes its FileStream. getdbaserecord tests fs for
            // null afterwards.
            if (br != null) br.Close();
            fs = null;
            br = null;
        }

        // ********************


        public int ReadInteger()
        {
            // These helpers wrap the shared reader, and each one advances the stream by the size
            // of its type. They need a successful open first.
            return br.ReadInt32();
        }

        bool ReadBoolean()
        {
            return br.ReadBoolean();
        }

        byte ReadByte()
        {
            return br.ReadByte();
        }



        char ReadChar()
        {
            return br.ReadChar();
        }

        UInt32 ReadDWORD()
        {
            return br.ReadUInt32();
        }

        UInt16 ReadWord()
        {
            return br.ReadUInt16();
        }


        double ReadDouble()
        {
            return br.ReadDouble();

        }

        Int64 ReadInt64()
        {
            return br.ReadInt64();

        }

        string ReadString()
        {
            return br.ReadString();
        }


        float ReadFloat()
        {
            return br.ReadSingle();
        }





        public void errorread()
        {
            close();
        }


        /// <summary>
        /// Indices count 1000 m cells from an origin shifted by the offset. For OSI, eastings from
        /// 400000 up to just under 401000 map to east index 0.
        /// </summary>
        double osimaxeast = 760000.0;  // easting metres
        double osimaxnorth = 1001000.0; // northing metres
        int osieastpts = 351;
        int osinorthpts = 501;
        int osieastoff = 400;
        int osinorthoff = 500;

        double osnimaxeast = 800000.0;
        double osnimaxnorth = 1001000.0;
        int osnieastpts = 251;
        int osninorthpts = 201;
        int osnieastoff = 550;
        int osninorthoff = 800;
        //
        int eastpts = 0;
        int northpts = 0;
        int eastoff = 0;
        int northoff = 0;
        double maxeast = 0;
        double maxnorth = 0;
        double cellwd = 1000.0; // metres
        int reclen = 4;  // Single



        private int getEindex(double easting)
        {
            // Example with OSI: easting 412345 is 412 cells, and subtracting offset 400 gives
            // index 12. Negative eastings and those at or above maxeast give -1.
            if ((easting < 0.0) || (easting >= maxeast)) return -1;
            easting = easting / cellwd;
            int eindex = (int)easting;
            eindex = eindex - eastoff;
            return eindex;
        }


        private int getNindex(double northing)
        {
            if ((northing < 0.0) || (northing >= maxnorth)) return -1;
            northing = northing / cellwd;
            int nindex = (int)northing;
            nindex = nindex - northoff;
            return nindex;
        }


        private long getOSrecord(int eindex, int nindex)
        {
            // Computes a row-major record number as a long. With OSI, east index 12 and north
            // index 3 give 3 * 351 + 12 = 1065, which starts at byte 4260 for 4-byte records.
            long eindex1 = eindex;
            long nindex1 = nindex;
            nindex1 = nindex1 * eastpts;
            nindex1 = nindex1 + eindex1;
            return nindex1;
        }


        private bool getdbaserecord(int eindex, int nindex, ref double dz)
        {
            float fz = 0;
            dz = 0.0;

            if (fs == null) return false;
            long iRecNum = getOSrecord(eindex, nindex);
            long iRecOffset = reclen * iRecNum;
            // A record beyond the end of the file is reported in a message box and returns false,
            // leaving dz at zero.
            if ((iRecOffset + reclen) > filelength)
            {
                MessageBox.Show("Transformation Look Up Error:-  Bad offset: " + iRecOffset.ToString() + " Filelength: " + filelength.ToString());
                return false;
            }
            // The seek is required because the reader is shared and its position is wherever the
            // previous read left it.
            fs.Seek(iRecOffset, SeekOrigin.Begin);
            fz = br.ReadSingle(); //Down
            dz = fz;
            return true;
        }


        private bool getzvalue(double x, double y, ref double dh)
        {
            int e = 0;     // integer easting index
            int n = 0;     // integer northing index
            double dz00 = 0.0;
            double dz10 = 0.0;
            double dz11 = 0.0;
            double dz01 = 0.0;

            // A projadj other than OSI or OSNI keeps the fields from the last call. Before any
            // call maxeast is 0, so every point falls outside.
            switch (projadj)
            {
                case projectionadjustment.OSI:
                    eastpts = osieastpts;
                    northpts = osinorthpts;
                    eastoff = osieastoff;
                    northoff = osinorthoff;
                    maxeast = osimaxeast;
                    maxnorth = osimaxnorth;
                    break;
                case projectionadjustment.OSNI:
                    eastpts = osnieastpts;
                    northpts = osninorthpts;
                    eastoff = osnieastoff;
                    northoff = osninorthoff;
                    maxeast = osnimaxeast;
                    maxnorth = osnimaxnorth;
                    break;
            }

            e = getEindex(x);
            n = getNindex(y);
            // An out-of-range point shows its indices in a message box and returns false without
            // setting dh.
            if ((e < 0) || (n < 0) || (e > (eastpts - 1)) || (n > (northpts - 1))) // outside the OS grid
            {
                MessageBox.Show("Transformation Index Error e: " + e.ToString() + " n: " + n.ToString() + " eastpts: " + eastpts.ToString() + " northpts: " + northpts.ToString());
                return false;
            }
            // The offsets are added back here because e and n count from the shifted origin.
            // Example: OSI x 412345 gives e 12, x1 412000, dr 345, dr1 0.345.
            double x1 = cellwd * (e + eastoff);  // convert easting index to start of metre grid index
            double y1 = cellwd * (n + northoff);  // convert northing index to start of metre grid index
            double dr = x - x1;      // difference between computed grid start and OSgrid coordinate
            double dp = y - y1;
            double dr1 = dr / cellwd; // 0 to 1 transformation factor
            double dp1 = dp / cellwd; // 0 to 1 transformation factor

            // Corner reads are not checked, so a failed read contributes zero to the sum.
            getdbaserecord(e, n, ref dz00);
            getdbaserecord(e + 1, n, ref dz10);
            getdbaserecord(e + 1, n + 1, ref dz11);
            getdbaserecord(e, n + 1, ref dz01);

            // The bilinear weights sum to 1 across the four nodes. When dr1 and dp1 are both 0,
            // only the south-west value is used.
            dh = ((1.0 - dr1) * (1.0 - dp1) * dz00) + (dr1 * (1.0 - dp1) * dz10) + (dr1 * dp1 * dz11) + ((1.0 - dr1) * dp1 * dz01);
            return true;
        }




    }
}
