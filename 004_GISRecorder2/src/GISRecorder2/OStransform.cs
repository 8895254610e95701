/*
 * Reads a binary grid file of offset records and uses it to move coordinates between two frames.
 * open finds the file under global.RefDir() and keeps one seekable stream and reader. doalloffsets
 * is the entry point. Going forward, it adds east and north offsets and subtracts a height offset;
 * getxyzoffset bilinearly interpolates these from the four grid nodes around the point. Going
 * backward, getinvxyzoffset repeats that lookup until the estimate settles. getxyzoffset copies
 * the xyz grid settings into shared fields that the index and record helpers read, so those
 * helpers depend on it running first.
 */
using System;
using System.IO;
using System.Windows.Forms;
//

namespace GISRecorder2
{
    // *************************

    public class OStransform
    {
        string filename = null;
        System.IO.FileStream fs = null;
        BinaryReader br = null;

        int currentversion = 1000; //file verison number
        int readversion = -1;
        long filelength = -1;
        double maxeast = 700000.0;  // easting metres 
        double maxnorth = 1250000.0; // northing metres
        int xyzeastpts = 701;
        int xyznorthpts = 1251;
        int xyzeastoff = 0;
        int xyznorthoff = 0;
        double xyzcellwd = 1000.0; // metres
        int xyzreclen = 12;   //3 floats
        /// <summary>
        /// These are working grid settings that stay at zero until getxyzoffset copies the xyz
        /// values in. getEindex, getNindex, getOSrecord and getdbaserecord read only these fields.
        /// </summary>
        int eastpts = 0;
        int northpts = 0;
        int eastoff = 0;
        int northoff = 0;
        double cellwd = 0.0;
        int reclen = 0;


        public OStransform()
        {

        }

        /// <summary>
        /// Returns false if the file is missing, if opening throws, or if the stream cannot seek.
        /// On success fs, br and filelength stay set until close.
        /// </summary>
        public bool open(string fname)
        {
            string dir = global.RefDir();
            fname = dir + "\\" + fname;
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
                if(!(fs.CanSeek))
                {
                    MessageBox.Show("The current read stream does not support the SEEK function. This means that data can not be retrieved from this file!");
                    close();
                    return false;
                }
             }
            catch
            {
                // Both handles are cleared so that doalloffsets sees fs as null and reports the
                // file as unavailable.
                fs = null;
                br = null;
                return false;
            }
           return true;                     
        }

        /// <summary>
        /// Closing the BinaryReader also closes its FileStream. Later calls test fs for null to
        /// treat the transform as closed.
        /// </summary>
        public void close()
        {
            if (br != null) br.Close();
            fs = null;
            br = null;
        }

        // ********************


        public int ReadInteger()
        {
            // These read helpers wrap the shared reader, and each one advances the stream by the
            // size of its type. They need a successful open first.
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


        private int getEindex(double easting)
        {
            // Example: easting 12345.6 with a 1000 m cell gives 12.3456, which truncates to 12;
            // minus offset 0, the index is 12. The limit here comes from maxeast, so the caller
            // still checks the index against the node count.
            if((easting<0.0)||(easting>=maxeast)) return -1;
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
            // Records run row by row as nindex * eastpts + eindex, computed in long. Example:
            // eindex 3, nindex 2, eastpts 701 gives record 1405.
            long eindex1 = eindex;
            long nindex1 = nindex;
            nindex1 = nindex1 * eastpts;
            nindex1 = nindex1 + eindex1;
            return nindex1;
        }


        private bool getdbaserecord(int eindex, int nindex, ref double dx, ref double dy, ref double dz)
        {
            float fx=0;
            float fy=0;
            float fz=0;
            dx = 0.0;
            dy = 0.0;
            dz = 0.0;

            if (fs == null) return false;
            // A record past the end of the file returns false with all three outputs at zero.
            // Example: record 1405 at 12 bytes starts at byte 16860, so the file must reach byte
            // 16872.
            long iRecNum = getOSrecord(eindex, nindex);
            long iRecOffset = reclen * iRecNum;
            if ((iRecOffset+reclen)>filelength)
            {
                return false;
            }
            // The seek is required because the reader is shared and its position is wherever the
            // previous lookup left it.
            fs.Seek(iRecOffset, SeekOrigin.Begin);
            fx = br.ReadSingle(); //East
            fy = br.ReadSingle(); //North
            fz = br.ReadSingle(); //Down
            dx = fx;
            dy = fy;
            dz = fz;
            return true;
        }


        private bool getxyzoffset(double x, double y, ref double de, ref double dn, ref double dh)
        {
            int e = 0;     // integer easting index
            int n = 0;     // integer northing index
            double dx1 = 0.0;
            double dy1 = 0.0;
            double dx2 = 0.0;
            double dy2 = 0.0;
            double dx3 = 0.0;
            double dy3 = 0.0;
            double dx0 = 0.0;
            double dy0 = 0.0;
            double dz00 = 0.0;
            double dz10 = 0.0;
            double dz11 = 0.0;
            double dz01 = 0.0;
            //

            eastpts = xyzeastpts;
            northpts = xyznorthpts;
            eastoff = xyzeastoff;
            northoff = xyznorthoff;
            cellwd = xyzcellwd;
            reclen = xyzreclen;

            de = 0;
            dn = 0;
            e = getEindex(x);
            n = getNindex(y);
            if ((e < 0) || (n < 0) || (e > (eastpts-1)) || (n > (northpts-1))) // outside the OS grid so no transformation required
            {
                return false;
            }
            // x1 and y1 give the south-west corner of the cell in metres, and dr1 and dp1 give the
            // fraction across it. Example: x 12345.6 gives e 12, x1 12000, dr 345.6, dr1 0.3456.
            double x1 = cellwd * e;  // convert easting index to start of metre grid index
            double y1 = cellwd * n;  // convert northing index to start of metre grid index
            double dr = x - x1;      // difference between computed grid start and OSgrid coordinate
            double dp = y - y1;
            double dr1 = dr / cellwd; // 0 to 1 transformation factor
            double dp1 = dp / cellwd; // 0 to 1 transformation factor
            
            // Corners are read anticlockwise from the south-west node. The results are not
            // checked, so a failed read leaves that corner at zero.
            getdbaserecord(e, n, ref dx0, ref dy0, ref dz00);
            getdbaserecord(e + 1, n, ref dx1, ref dy1, ref dz10);
            getdbaserecord(e + 1, n + 1, ref dx2, ref dy2, ref dz11);
            getdbaserecord(e, n + 1, ref dx3, ref dy3, ref dz01);

            // The bilinear weights sum to 1. With dr1 0.3456 and dp1 0, the south-west node gets
            // 0.6544 and the south-east node 0.3456.
            de = ((1.0 - dr1) * (1.0 - dp1) * dx0) + (dr1 * (1.0 - dp1) * dx1) + (dr1 * dp1 * dx2) + ((1.0 - dr1) * dp1 * dx3);
            dn = ((1.0 - dr1) * (1.0 - dp1) * dy0) + (dr1 * (1.0 - dp1) * dy1) + (dr1 * dp1 * dy2) + ((1.0 - dr1) * dp1 * dy3);
            dh = ((1.0 - dr1) * (1.0 - dp1) * dz00) + (dr1 * (1.0 - dp1) * dz10) + (dr1 * dp1 * dz11) + ((1.0 - dr1) * dp1 * dz01);
            return true;
        }


        /// <summary>
        /// Inverts grid = input + offset(input) by fixed-point iteration. Each pass sets the
        /// estimate to grid minus the offset looked up at the previous estimate. It stops once both
        /// coordinates move by no more than dEerr, or after ndmax passes. etrs89 keeps the last
        /// estimate even when the method returns false.
        /// </summary>
        private bool getinvxyzoffset(coord osgb36, ref coord etrs89)
        {
            double dec = 0.0;  // meters, ETRS89 coords estimate
            double den = 0.0;   //ETRS89 coords
            double deE = 0.0;
            double deN = 0.0;
            double deH = 0.0;
            int nd = 0;    // iteration count
            int ndmax = 20;
            double dEerr = 0.00001f;  //  1/100000th of a metre, i.e. 0.1mm
           //
            double xgrid = osgb36.x;  //  OSGB36 (ie.Airy zone 30) coords
            double ygrid = osgb36.y;  //
            etrs89 = new coord(0.0, 0.0, 0.0);
            if(!(getxyzoffset(xgrid, ygrid, ref deE, ref deN, ref deH))) return false;
            double dxi1 = xgrid - deE; //  first iteration
            double dyi1 = ygrid - deN;
            // now iterate to converge
            double evst, nvst;
            do
            {
                if (!(getxyzoffset(dxi1, dyi1, ref deE, ref deN, ref deH))) return false;
                dec = xgrid - deE;
                den = ygrid - deN;
                evst = Math.Abs(dec - dxi1);
                nvst = Math.Abs(den - dyi1);
                dxi1 = dec;
                dyi1 = den;
                nd++;
            } while ((nd < ndmax) && ((evst > dEerr) || (nvst > dEerr)));
            etrs89.x = dxi1;
            etrs89.y = dyi1;
            // The forward step subtracts deH, so the inverse adds back the offset found at the
            // final estimate.
            etrs89.z = osgb36.z + deH;
            if ((evst > dEerr) || (nvst > dEerr)) return false; // no convergence
            return true;
        }


        /// <summary>
        /// Requires a successful open; otherwise it shows a message and returns false. With invert
        /// false it reads etrs89 and writes osgb36; with invert true it reads osgb36 and replaces
        /// etrs89.
        /// </summary>
        public bool doalloffsets(ref coord osgb36, ref coord etrs89, bool invert)
        {
            double deE = 0.0;
            double deN = 0.0;
            double deH = 0.0;
            double easting = 0.0;
            double northing = 0.0;
            double height = 0.0;
            //
            if (fs == null) 
            {
                if(filename!=null) MessageBox.Show("ERROR: Unable to find OSTN02 adjustment file: " + filename);
                if (filename == null) MessageBox.Show("ERROR: No adjustment file is specified for OSTN02!");
                return false;
            }
            if (invert == false) //  forward
            {
                easting = etrs89.x;
                northing = etrs89.y;
                height = etrs89.z;
                //
                if (!(getxyzoffset(easting, northing, ref deE, ref deN, ref deH))) return false;
                                                                                             // deH is the height offset, not the ellipsoidal height which we are not doing    
                osgb36.x = etrs89.x + (double)deE;
                osgb36.y = etrs89.y + (double)deN;
                osgb36.z = etrs89.z - (double)deH;
            }
            else  // inverse
            {
                etrs89 = new coord(0.0, 0.0, 0.0);
                if (!(getinvxyzoffset(osgb36, ref etrs89))) return false;
                                                                                             // deH is the height offset, not the ellipsoidal height which we are not doing                 
            }
            return true;
        }



	}
}
