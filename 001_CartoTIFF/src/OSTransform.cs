using System;
  using System.Windows.Forms; 
  using System.IO;

namespace CartoTIFF
{
    /// <summary>
    /// Reads a grid of east, north and height offsets from a binary file of fixed-length records
    /// and interpolates them bilinearly at any point inside the grid.
    /// </summary>
    public class OStransform
    {
        /// <summary>
        /// The binary file containing data from which adjustments and indecies for relevant
        /// positions within the file can be determined. We use an object which encapsulates
        /// the File class for this purpose as the file is fundamentally a flat file but we
        /// need to be able to read records and the TextReader and XmlTextReader perform buffering.
        /// </summary>


        string filename = null;
        FileStream fs = null;
        /// <summary>
        /// All seeks go through fs, and br then reads from that position.
        /// </summary>
        BinaryReader br = null;

        /// <summary>
        /// The current data version
        /// </summary>
        int currentversion = 1000;
        int readversion = -1;
        long filelength = -1;

        int maxeast = 700000;
        /// <summary>
        /// Covered area in metres; with 1000 m cells this is 700 cells east by 1250 north.
        /// </summary>
        int maxnorth = 1250000;

        // ------ basic offset grid ---------------
        int xyzeastpts = 701;
        /// <summary>
        /// One more point than cells on each axis, so a point in the last cell still has its east
        /// and north neighbours: easting below 700000 gives index at most 699, and 699 + 1 = 700 is
        /// the last point.
        /// </summary>
        int xyznorthpts = 1251;
        int xyzeastoff = 0;
        int xyznorthoff = 0;
        double xyzcellwd = 1000.0;				// basic spacing - 1000m
        /// <summary>
        /// Three 4-byte singles per record: east, north and height offsets.
        /// </summary>
        int xyzreclen = 12;            // 3 singles each 4 bytes

        // ------ storage of local data grid --------------
        int eastpts = 0;
        /// <summary>
        /// Working grid values; getxyzoffset copies the xyz values into them before every lookup.
        /// </summary>
        int northpts = 0;
        int eastoff = 0;
        int northoff = 0;
        double cellwd = 0.0;
        int reclen = 0;

        public OStransform()
        {
            // nothing to construct here
        }

        /// <summary>
        /// Open an OSTN format binary file
        /// </summary>
        /// <param name="fname"></param>
        /// <returns>true if opened correctly, false if not</returns>
        public bool open(string fname)
        {
            // The file name is taken relative to global.RefDir().
            string refdir = global.RefDir();
            fname = refdir + "\\" + fname;
            filename = fname;

            if (File.Exists(filename) == false)
            {
                return false;
            }

            try
            {
                // open the original reader before we have done any modification
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);

                filelength = (long)fs.Length;

                // test the true or false variable
                if (fs.CanSeek == false)
                {
                    // Records are read by seeking, so a stream that cannot seek is refused.
                    MessageBox.Show("The current read stream does not support the SEEK function. This means that data can not be retrieved from this file!");
                    close();
                    return false;
                }
            }
            catch
            {
                // Any failure to open leaves both handles null, which doalloffsets reports as a
                // missing file.
                fs = null;
                br = null;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Close the OSTN binary file handles
        /// </summary>
        public void close()
        {
            // Closing the reader also closes the underlying FileStream.
            if (br != null) br.Close();
            fs = null;
            br = null;
        }

        public int ReadInteger()
        {
            return (br.ReadInt32());
        }

        #region OSTNtransforms

        /// <summary>
        /// Replacement for the BinaryReader.ReadBoolean function
        /// </summary>
        /// <returns></returns>
        private bool ReadBoolean()
        {
            return (br.ReadBoolean());
        }

        /// <summary>
        /// Replacement for the BinaryReader.ReadByte() function
        /// </summary>
        /// <returns>Value of next byte in the stream</returns>
        private byte ReadByte()
        {
            return (br.ReadByte());
        }
        /// <summary>
        /// Replacement for the BinaryReader.ReadChar() function
        /// </summary>
        /// <returns></returns>
        private char ReadChar()
        {
            return (br.ReadChar());
        }

        private uint ReadDWORD()
        {
            return (br.ReadUInt32());
        }

        private ushort ReadWord()
        {
            return (br.ReadUInt16());
        }

        private double ReadDouble()
        {
            return (br.ReadDouble());
        }

        private Int64 ReadInt64()
        {
            return (br.ReadInt64());
        }

        private string ReadString()
        {
            return (br.ReadString());
        }
        /// <summary>
        /// Replacement for the BinaryReader.ReadSingle() function
        /// </summary>
        /// <returns>Floating point single 32bit number</returns>
        private float ReadFloat()
        {
            return (br.ReadSingle());
        }

        public void errorread()
        {
            close();
        }
        #endregion

        // -----------------------------------------------------------------
        private int getEindex(double easting)
        {

            // -1 marks an out-of-range value; getxyzoffset rejects any negative index.
            if (easting < 0.0 || easting >= maxeast) return (-1);

            easting = easting / cellwd;

            // Truncation equals floor here because easting is non-negative: 29500 / 1000 = 29.5
            // gives index 29.
            int eindex = (int)easting;
            eindex -= eastoff;

            return (eindex);
        }

        // -----------------------------------------------------------------
        private int getNindex(double northing)
        {

            if (northing < 0.0 || northing >= maxnorth) return (-1);

            northing = northing / cellwd;

            int nindex = (int)northing;
            nindex -= northoff;

            return (nindex);
        }

        // -----------------------------------------------------------------
        private long getOSrecord(int eindex, int nindex)
        {
            long er = eindex;
            long nr = nindex;

            // Records are stored row by row: point (29, 10) is record 10 * 701 + 29 = 7039, at
            // byte 7039 * 12 = 84468.
            nr = nr * (long)eastpts;
            nr = nr + er;

            return (nr);
        }

        // -----------------------------------------------------------------
        private bool getdbaserecord(int eindex, int nindex, ref double dx, ref double dy, ref double dz)
        {
            float bx = 0.0F;
            float by = 0.0F;
            float bz = 0.0F;

            dx = 0;
            dy = 0;
            dz = 0;

            if (fs == null) return (false);

            long rc = (long)getOSrecord(eindex, nindex);
            long strec = (long)reclen * rc;

            // A record beyond the end of the file leaves all three offsets at zero and returns
            // false.
            if ((long)(strec + reclen) > filelength)
            {
                return (false);
            }

            fs.Seek(strec, SeekOrigin.Begin);
            // BinaryReader reads singles little-endian, in the order east, north, height.
            bx = br.ReadSingle();
            by = br.ReadSingle();
            bz = br.ReadSingle();

            dx = bx;
            dy = by;
            dz = bz;

            return (true);
        }

        // -----------------------------------------------------------------
        private bool getxyzoffset(double x, double y, ref double de, ref double dn, ref double dh)
        {
            int ee, en;

            double dex0 = 0.0;						// basic 4 offsets
            double dnx0 = 0.0;
            double dhx0 = 0.0;

            double dex1 = 0.0;
            double dnx1 = 0.0;
            double dhx1 = 0.0;

            double dex2 = 0.0;
            double dnx2 = 0.0;
            double dhx2 = 0.0;

            double dex3 = 0.0;
            double dnx3 = 0.0;
            double dhx3 = 0.0;

            double tm1 = 0.0;
            double tm2 = 0.0;
            double tm3 = 0.0;
            double tm4 = 0.0;

            // set up 
            eastpts = xyzeastpts;
            // Set before getEindex and getNindex, which divide by cellwd and subtract the offsets.
            northpts = xyznorthpts;
            eastoff = xyzeastoff;
            northoff = xyznorthoff;
            cellwd = xyzcellwd;
            reclen = xyzreclen;

            // set up initial offsets
            de = 0.0;
            dn = 0.0;

            // calculate the bottom left corner of most south west square
            // ee, en are the element indices

            ee = getEindex(x);
            en = getNindex(y);

            if (ee < 0 || en < 0 || ee > eastpts - 1 || en > northpts - 1)
            {
                return (false);
            }

            // calculate position in metres in the OS co-ord system
            double eo = cellwd * ee;						// bottom left of the target square region in OStrans (29*1000 = 29000
            // South-west corner of the cell: index 29 gives 29000 m.
            double no = cellwd * en;

            // calculate the residue in the above indexing
            double dw = (double)x - eo;						// if outside the maxeast and maxnorth values we will return earlier
            double du = (double)y - no;						// are we referring to metres?

            // calculate the dweast and dunorth for the 4 corners
            double dv = dw / cellwd;
            // dv and dt are fractions of the cell in [0, 1); x = 29500 gives dv = 0.5.
            double dwr = 1.0 - dv;
            double dz;
            double dt = du / cellwd;
            double wtm;
            double utm;

            // Corners in order south-west, south-east, north-east, north-west, matching weights
            // tm1 to tm4.
            getdbaserecord(ee, en, ref dex0, ref dnx0, ref dhx0);
            getdbaserecord(ee + 1, en, ref dex1, ref dnx1, ref dhx1);
            getdbaserecord(ee + 1, en + 1, ref dex2, ref dnx2, ref dhx2);
            getdbaserecord(ee, en + 1, ref dex3, ref dnx3, ref dhx3);

            // Bilinear weights that always sum to 1: dv = 0.5 and dt = 0.25 give 0.375, 0.375,
            // 0.125 and 0.125.
            dz = 1.0 - dt;
            tm1 = dz * dwr;
            tm2 = dv * dz;
            tm3 = dv * dt;
            tm4 = dt * dwr;

            wtm = tm1 * dex0 + tm2 * dex1 + tm3 * dex2 + tm4 * dex3;
            utm = tm1 * dnx0 + tm2 * dnx1 + tm3 * dnx2 + tm4 * dnx3;

            de = wtm;
            dn = utm;

            // Height uses the same four weights.
            dh = dwr * dz * dhx0 + dv * dz * dhx1 + dv * dt * dhx2 + dwr * dt * dhx3;

            return (true);
        }

        // -----------------------------------------------------------------
        private bool getinvxyzoffset(coord osgb36, ref coord etrs89)
        {
            // Convergence limit in coordinate units, applied to the step on each axis.
            const double tolerance = 0.000010f;
            const int maxiter = 20;

            // copy across the osgb36 data
            double xe = osgb36.x;					// OSGB36 entry co-ords
            double ya = osgb36.y;
            double ux, uy, uxn, uyn;
            double dh = 0.0;

            // store these into our solution for update later
            // solution setting
            etrs89 = new coord(0.0, 0.0, 0.0);

            // initial step take the OSGB36 naive
            double dwest = 0.0;
            double dnorth = 0.0;

            // The first estimate uses the offset taken at the input point itself.
            if (!getxyzoffset(xe, ya, ref dwest, ref dnorth, ref dh)) return (false);

            double wstart = xe - dwest;
            double nstart = ya - dnorth;

            // iterate adjusting the latitude and longitude to get the inverse correct
            int iter = 0;
            double epsu, epse;

            // Each pass re-reads the offset at the current estimate and takes a new one; it stops
            // when both steps fall within tolerance or after 20 passes.
            do
            {
                // calculate the offset at this position
                if (!getxyzoffset(wstart, nstart, ref dwest, ref dnorth, ref dh)) return (false);

                // calculate the delta
                ux = xe - dwest;				// predicted east co-ord
                uy = ya - dnorth;				// predicted north co-ord

                // now calculate error when we transform back forward and see how we fare
                uxn = ux - wstart;
                uyn = uy - nstart;

                epsu = Math.Abs(uxn);
                epse = Math.Abs(uyn);

                wstart = ux;						// update solution
                nstart = uy;

                iter++;

            } while (iter < maxiter && (epsu > tolerance || epse > tolerance));

            // The last estimate is stored even when the loop ran out of passes; the return value
            // then reports false.
            etrs89.x = wstart;
            etrs89.y = nstart;
            etrs89.z = osgb36.z + dh;

            if (epsu > tolerance || epse > tolerance) return (false);

            return (true);
        }

        /// <summary>
        /// Transforms between ETRS89 and OSGB36 co-ordinates using the OSTN offsets.
        /// The <i>invert</i> variable indicates whether to transform GPS ETRS89 co-ordinates
        /// to OSGB36 - false, or to transform from OSGB36 to ETRS89 - true.
        /// </summary>
        /// <param name="osgb36">Input/Output OSGB36 position</param>
        /// <param name="etrs89">Input/Output ETRS89 position</param>
        /// <param name="invert">True if we are transforming from OSGB36 to ETRS89 or false the other way around</param>
        public bool doalloffsets(ref coord osgb36, ref coord etrs89, bool invert)
        {
            // initial OSTN offsets
            double wstart;
            double nstart;
            double h;

            double dwest = 0.0;
            double dnorth = 0.0;

            // fs is null when open was never called or failed.
            if (fs == null)
            {
                if (filename != null)
                    MessageBox.Show("ERROR: Unable to find OSTN02 adjustment file: " + filename);
                if (filename == null)
                    MessageBox.Show("ERROR: No adjustment file is specified for OSTN02!");

                return false;
            }

            // If the flag is set to false transform ETRS89 into OSGB36
            if (!invert)
            {
                // Forward direction: planar offsets are added and the height offset is subtracted.
                wstart = etrs89.x;
                nstart = etrs89.y;
                h = etrs89.z;

                if (!getxyzoffset(wstart, nstart, ref dwest, ref dnorth, ref h)) return (false);

                osgb36.x = etrs89.x + dwest;
                osgb36.y = etrs89.y + dnorth;
                osgb36.z = etrs89.z - h;
            }
            else
            {
                // transform OSGB36 to ETRS89 - first set the basic initial estimate
                etrs89 = new coord(0.0, 0.0, 0.0);

                // etrs89 is replaced with a fresh coord, so its incoming values are not used in
                // this direction.
                if (!getinvxyzoffset(osgb36, ref etrs89)) return (false);
            }

            return (true);
        }
    }
}
