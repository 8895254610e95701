/*
 * Converts coordinates between datums by reading offset grids from binary files and interpolating
 * them. OStransform reads a grid of three-float records (east, north and height offsets on a
 * 1000-unit cell) and bilinearly interpolates the four corners around a point. It applies the
 * result directly for the forward direction and by fixed-point iteration for the inverse;
 * doalloffsets is its public entry point and needs a successful open first. osniosi reads a
 * one-float height grid whose geometry depends on the OSI or OSNI setting, and separately
 * evaluates a 4x4 polynomial from text-file coefficients to shift latitude and longitude. Both
 * classes keep one FileStream and BinaryReader open, seek to the record at row times row width
 * plus column, and release them in close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AmazonSimpleDBExample
    {
    /// <summary>
    /// Holds one open grid file plus the geometry used to turn an easting/northing into a record
    /// position.
    /// </summary>
    public class OStransform
        {

        #region Fields

        /// <summary>
        /// Set by open before the existence check, so it is non-null after any open attempt;
        /// doalloffsets relies on this to choose between its two error messages.
        /// </summary>
        private System.String filename;
        private System.IO.FileStream fs;
        private System.IO.BinaryReader br;

        /// <summary>
        /// Not assigned in this class, so they stay 0 and the first grid column and row sit at
        /// easting and northing 0.
        /// </summary>
        private System.Int32 xyzeastoff;
        private System.Int32 xyznorthoff;

        /// <summary>
        /// Working geometry read by getEindex, getNindex and getOSrecord; getxyzoffset copies the
        /// xyz* settings into them on every call, so lookups must go through it.
        /// </summary>
        private System.Int32 eastpts;
        private System.Int32 northpts;
        private System.Int32 eastoff;
        private System.Int32 northoff;
        private System.Double cellwd;

        /// <summary>
        /// Bytes per record, 0 until getxyzoffset copies xyzreclen into it; getdbaserecord uses it
        /// for both the seek position and the bounds check.
        /// </summary>
        private System.Int32 reclen;

        #endregion

        #region FileHandling
        /// <summary>
        /// Stays -1 until open succeeds, so any bounds check in getdbaserecord fails before a file
        /// is opened.
        /// </summary>
        private System.Int64 filelength = -1;
        public OStransform()
            {

            }


        /// <summary>
        /// Returns false if the file is missing, cannot be opened, or is not seekable; on success
        /// fs and br stay open until close.
        /// </summary>
        public System.Boolean open(System.String fname)
            {

            // The given name is taken relative to global.RefDir(), so callers pass a bare file
            // name.
            fname = global.RefDir() + "\\" + fname;

            filename = fname;
            if (System.IO.File.Exists(filename) == false) {
                return false;
                }

            try
                {
                fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                br = new System.IO.BinaryReader(fs as System.IO.Stream);
                filelength = fs.Length;

                // Records are read by absolute Seek, so a non-seekable stream cannot serve lookups
                // and is closed at once.
                if (fs.CanSeek == false) {
                    MessageBox.Show("The current read stream does not support the SEEK function. This means that data can not be retrieved from this file!");
                    this.close();
                    return false;
                    }

                }
            catch
                {
                // Any open failure leaves fs null, which doalloffsets and getdbaserecord treat as
                // no file.
                fs = null;
                br = null;
                return false;
                }

            return true;

            }




        /// <summary>
        /// Closing the BinaryReader also closes the FileStream under it; nulling both makes later
        /// lookups return false rather than read a closed stream.
        /// </summary>
        public void close()
            {

            if (br != null)
                br.Close();

            fs = null;
            br = null;

            }


        #endregion

        #region FileUtils


        public System.Int32 ReadInteger()
            {
            return br.ReadInt32();
            }


        private System.Boolean ReadBoolean()
            {
            return br.ReadBoolean();
            }

        private System.Byte ReadByte()
            {
            return br.ReadByte();
            }

        private System.Char ReadChar()
            {
            return br.ReadChar();
            }

        private System.UInt32 ReadDWORD()
            {
            return br.ReadUInt32();
            }

        private System.UInt16 ReadWord()
            {
            return br.ReadUInt16();
            }


        private System.Double ReadDouble()
            {
            return br.ReadDouble();
            }

        private System.Int64 ReadInt64()
            {
            return br.ReadInt64();
            }

        private System.String ReadString()
            {
            return br.ReadString();
            }

        private System.Single ReadFloat()
            {
            return br.ReadSingle();
            }

        public void errorread()
            {
            this.close();
            }
        #endregion
        #region DataProcessing
        /// <summary>
        /// Twelve bytes matches the three 4-byte ReadSingle calls per record in getdbaserecord.
        /// </summary>
        private System.Int32 xyzcellwd = 1000;
        private System.Int32 xyzreclen = 12;

        /// <summary>
        /// Truncates to a whole cell, then removes the column offset; e.g. easting 651234.5 with
        /// cellwd 1000 and eastoff 0 gives 651.2345, cast to 651. Negative or too-large eastings
        /// give -1, which getxyzoffset rejects.
        /// </summary>
        private System.Int32 getEindex(System.Double easting)
            {
            if ((easting < 0.0)||(easting>=this.maxeast) )return -1;
            easting = easting / cellwd;
            System.Int32 index = (System.Int32)easting;

            index = index - eastoff;

            return index;
            }

        private System.Int32 getNindex(System.Double northing)
            {
            if ((northing < 0.0) || (northing >= this.maxnorth)) return -1;

            northing = northing / cellwd;
            System.Int32 index = (System.Int32)northing;
            index = index - northoff;

            return index;
            }

        /// <summary>
        /// Row-major record number computed in Int64; e.g. eindex 651, nindex 313, eastpts 701
        /// gives 313*701+651 = 220064, so with 12-byte records the seek is to byte 2640768.
        /// </summary>
        private System.Int64 getOSrecord(System.Int32 eindex, System.Int32 nindex)
            {
            System.Int64 erec = eindex;
            System.Int64 nrec = nindex;

            nrec *= eastpts;
            nrec += erec;

            return nrec;
            }

        /// <summary>
        /// 700000/1000 limits eindex to 0..699, and 701 points leave room for the eindex+1 column
        /// used in interpolation; northings likewise give 0..1249 with 1251 rows.
        /// </summary>
        private System.Double maxeast = 700000.0;
        private System.Double maxnorth = 1250000.0;
        private System.Int32 xyzeastpts = 701;
        private System.Int32 xyznorthpts = 1251;


        /// <summary>
        /// Outputs are zeroed first, so a failed read contributes 0 to the interpolation in
        /// getxyzoffset, whose calls ignore the return value.
        /// </summary>
        private System.Boolean getdbaserecord(System.Int32 eindex, System.Int32 nindex, ref System.Double dx, ref System.Double dy, ref System.Double dz)
            {
            System.Single edif = 0;
            System.Single ndif = 0;
            System.Single hdif = 0;
            dx = 0;dy = 0;dz = 0;

            if (fs == null){
                return false;
                }

            System.Int64 rec = this.getOSrecord(eindex, nindex);
            System.Int64 recpos = reclen * rec;


            // Rejects a record that would end past the file, covering out-of-range corners and the
            // -1 filelength before open.
            if ((recpos + reclen) > filelength)
            {
                return false;
            }


            fs.Seek(recpos, System.IO.SeekOrigin.Begin);
            edif = br.ReadSingle();
            ndif = br.ReadSingle();
            hdif = br.ReadSingle();

            dx = (System.Double)edif;
            dy = (System.Double)ndif;
            dz = (System.Double)hdif;

            return true;
            }


        /// <summary>
        /// Returns the east, north and height offsets at (x, y), interpolated from the four grid
        /// records surrounding the point.
        /// </summary>
        private System.Boolean getxyzoffset(System.Double x, System.Double y, 
                                     ref System.Double de, ref System.Double dn, ref System.Double dh)
            {


            // Must run before any index or record call, since those methods read these working
            // fields and reclen is 0 until set here.
            this.eastpts = this.xyzeastpts;
            this.northpts = this.xyznorthpts;
            this.eastoff = this.xyzeastoff;
            this.northoff = this.xyznorthoff;
            this.cellwd = (System.Double)this.xyzcellwd;
            this.reclen = this.xyzreclen;



            de = 0;
            dn = 0;

            System.Int32 eindex, nindex;
            eindex = getEindex(x);
            nindex = getNindex(y);
            // Both index helpers return -1 outside the grid, so this single test covers every
            // out-of-range input.
            if ((eindex < 0) || (nindex < 0) || (eindex > (this.eastpts-1)) || (nindex > (this.northpts-1))) 
                {
                return false;
                }

            System.Double esw = cellwd * eindex;
            System.Double nse = cellwd * nindex;

            System.Double chpteastn = x - esw;
            System.Double chpnorthn = y - nse;

            // Fractions of the way across the cell, in [0,1); e.g. x 651234.5 in cell 651 gives
            // esw 651000 and fxn 0.2345.
            System.Double fxn = chpteastn / cellwd;
            System.Double fyn = chpnorthn / cellwd;

	        //coordinate value (metres) of cell containing the specified point
            System.Double d00x01=0,d00y01=0,d00z01=0;
            System.Double d01x01=0,d01y01=0,d01z01=0;
            System.Double d11x01=0,d11y01=0,d11z01=0;
            System.Double d10x01=0,d10y01=0,d10z01=0;


	        //bilinear interpolation to current grid cell to specified accuracy
            this.getdbaserecord(eindex, nindex, ref d00x01, ref d00y01, ref d00z01);

            this.getdbaserecord(eindex+1, nindex, ref d10x01, ref d10y01, ref d10z01);


            this.getdbaserecord(eindex+1, nindex+1, ref d11x01, ref d11y01, ref d11z01);

            this.getdbaserecord(eindex, nindex+1, ref d01x01, ref d01y01, ref d01z01);


            // Bilinear weights always sum to 1; e.g. fxn 0.25, fyn 0.5 weights d00, d10, d11, d01
            // by 0.375, 0.125, 0.125 and 0.375.
            de = (1 - fxn) * (1 - fyn) * d00x01 + fxn * (1 - fyn) * d10x01 + fxn * fyn * d11x01 + (1 - fxn) * fyn * d01x01;
            dn = (1 - fxn) * (1 - fyn) * d00y01 + fxn * (1 - fyn) * d10y01 + fxn * fyn * d11y01 + (1 - fxn) * fyn * d01y01;
            dh = (1 - fxn) * (1 - fyn) * d00z01 + fxn * (1 - fyn) * d10z01 + fxn * fyn * d11z01 + (1 - fxn) * fyn * d01z01;

            return true;

            }

        /// <summary>
        /// Inverts the forward shift by iteration: it finds a point p where p plus the grid offset
        /// at p equals the given osgb36 point.
        /// </summary>
        private System.Boolean getinvxyzoffset(coord osgb36,
                                               ref coord etrs89)
            {
	        //Now use iterative solution. i.e dont calc the value explictly.
            System.Double eastn = 0, northn = 0;
            System.Double eastnm1 = 0, northnm1 = 0;
            System.Double deast, dnorth;
            System.Double de, dn, dh;
            de = 0; dn = 0; dh = 0;
            int cnt = 0;
            int maxcnt = 20;

            // Convergence tolerance on successive estimates; the float literal is widened to
            // double, so it is only close to 1e-5.
            System.Double distem = 1e-5f;
            eastn = osgb36.x;
            northn = osgb36.y;


            etrs89 = new coord(0, 0, 0);
            // First estimate subtracts the offset taken at the target point itself, which is near
            // the answer when offsets change slowly across cells.
            if (this.getxyzoffset(eastn, northn, ref de, ref dn, ref dh) == false)
                return false;

            eastn = eastn - de;
            northn = northn - dn;


            // Each pass re-evaluates the offset at the current estimate and sets the next estimate
            // to target minus that offset; it stops once both axes move by at most the tolerance,
            // or after 20 passes.
            do
            {
                if (this.getxyzoffset(eastn, northn, ref de, ref dn, ref dh) == false)
                    return false;



                eastnm1 = osgb36.x - de;
                northnm1 = osgb36.y - dn;

                deast = System.Math.Abs(eastnm1 - eastn);
                dnorth = System.Math.Abs(northnm1 - northn);

                eastn = eastnm1;
                northn = northnm1;

                cnt++;
            }
            while ((cnt < maxcnt) && ((deast > distem) || (dnorth > distem)));

            // The estimate is written out even when the loop hit its pass limit, so etrs89 holds
            // the last value on a false return too.
            etrs89.x = (System.Double)eastn;
            etrs89.y = (System.Double)northn;
            etrs89.z = osgb36.z + dh;

            // After 20 passes without settling, the result is reported as a failure.
            if ((deast > distem) || (dnorth > distem))
            {
                return false;
            }

            return true;
            }


        /// <summary>
        /// Forward (invert false) reads etrs89 and fills osgb36; inverse reads osgb36 and replaces
        /// etrs89. Both need open to have succeeded.
        /// </summary>
        public Boolean doalloffsets(ref coord osgb36,ref coord etrs89, Boolean invert)
            {
            // A non-null filename means open was tried and failed, while null means it was never
            // called.
            if (fs == null)
                {
                if (filename != null)
                    {
                    MessageBox.Show("ERROR: Unable to find OSTN02 adjustment file: " + filename);
                    }

                if (filename == null)
                    {
                    MessageBox.Show("ERROR: No adjustment file is specified for OSTN02!");
                    }

                return false;
                }

            System.Double eastn=0, northn=0;


            if(invert == false)
                {
                eastn = etrs89.x;
                northn = etrs89.y;
 
                System.Double de = 0, dn = 0, dh = 0;
                if (getxyzoffset(eastn, northn, ref de, ref dn, ref dh) == false)
                return false;


                //Value to be added to go from etrs89 to osgb36
                osgb36.x = etrs89.x + de;
                osgb36.y = etrs89.y + dn;
                // Height uses the opposite sign to the plane offsets, and getinvxyzoffset adds dh
                // back to undo this.
                osgb36.z = etrs89.z - dh;

                }
            else
                {


                // etrs89 is replaced with a fresh zero coord before solving, so the caller's
                // earlier value is never kept.
                etrs89 = new coord(0, 0, 0);

                if (this.getinvxyzoffset(osgb36, ref etrs89) == false)
                    return false;
                }

            return true;
             }
        }

        #endregion

    /// <summary>
    /// Holds a one-float height grid and a set of polynomial coefficients; projadj chooses which
    /// grid geometry getzvalue applies.
    /// </summary>
    public class osniosi
        {
        #region Fields

        private System.String filename;
        private System.IO.FileStream fs;
        private System.IO.BinaryReader br;

        private System.Int32 eastpts;
        private System.Int32 northpts;
        private System.Int32 eastoff;
        private System.Int32 northoff;
        private System.Double maxeast;
        private System.Double maxnorth;

        /// <summary>
        /// Origin and scale for U and V, which turn latitude and longitude into the small values
        /// the polynomial is built on.
        /// </summary>
        System.Double phim = 53.5;
        System.Double lambdam = -7.7;
        System.Double K0 = 0.1;


        #endregion

        #region FileHandling
        private System.Int64 filelength = -1;
        /// <summary>
        /// polylist holds raw text lines; getcoeffs appends one entry per line to polylatlon, whose
        /// lat and lon fields serve as the a and b coefficients.
        /// </summary>
        private List<string> polylist = new List<string>();
        private List<EarthCoordinate> polylatlon = new List<EarthCoordinate>();

        /// <summary>
        /// Read only by getzvalue's switch to pick the OSI or OSNI grid layout.
        /// </summary>
        public projectionadjustment projadj = projectionadjustment.OSI;

        public osniosi(projectionadjustment projadj)
            {
            this.projadj = projadj;

            }


        public System.Boolean open(System.String fname)
            {

            fname = global.RefDir() + "\\" + fname;

            filename = fname;
            if (System.IO.File.Exists(filename) == false)
                {
                return false;
                }

            try
                {
                fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                br = new System.IO.BinaryReader(fs as System.IO.Stream);
                filelength = fs.Length;

                if (fs.CanSeek == false)
                    {
                    MessageBox.Show("The current read stream does not support the SEEK function. This means that data can not be retrieved from this file!");
                    this.close();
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
        /// The first text line is dropped before parsing; the result is getcoeffs' success.
        /// </summary>
        private System.Boolean loadpolynomialfile(System.String fname)
            {
            polylist.Clear();

            polylist = global.ReadTextListFromFile(fname);
            if (polylist.Count > 0) polylist.RemoveAt(0);
            return getcoeffs();

            }
        /// <summary>
        /// Needs at least 16 lines, each with at least four comma-separated tokens; tokens 2 and 3
        /// become a and b. On a short line it returns false after earlier lines were already
        /// appended.
        /// </summary>
        private System.Boolean getcoeffs()
            {
            if (polylist.Count < 16) return false;

            foreach(System.String s in polylist)
                {
                System.String[] tk = s.Split(',');
                if (tk.Length < 4) return false;

                EarthCoordinate ec = new EarthCoordinate();
                ec.lat = global.getdouble(tk[2]);
                ec.lon = global.getdouble(tk[3]);
                ec.alt = 0.0;

                polylatlon.Add(ec);
                }

            return true;
            }

        /// <summary>
        /// E.g. latitude 54.5 gives 0.1*(54.5-53.5) = 0.1; V with longitude -6.7 gives
        /// 0.1*(-6.7+7.7) = 0.1.
        /// </summary>
        public System.Double U(System.Double lat)
            {
            return (K0 * (lat - this.phim));
            }

        public System.Double V(System.Double lon)
            {
            return (K0 * (lon - this.lambdam));
            }


        /// <summary>
        /// Coefficient for psi^i times lamda^j, stored at j*4+i; e.g. a(1,0) is entry 1 and a(0,1)
        /// is entry 4. Missing entries yield 0, so those terms drop out.
        /// </summary>
        public System.Double a(System.Int32 i,System.Int32 j)
            {
            System.Int32 n = (j * 4) + i;
            if (n >= polylatlon.Count) return 0.0;
            EarthCoordinate ec = polylatlon[n];

            return ec.lat;
            }

        public System.Double b(System.Int32 i, System.Int32 j)
            {
            System.Int32 n = (j * 4) + i;
            if (n >= polylatlon.Count) return 0.0;
            EarthCoordinate ec = polylatlon[n];

            return ec.lon;
            }

        /// <summary>
        /// Evaluates the full bicubic sum over i, j in 0..3 of a(i,j)·psi^i·lamda^j for dlat and
        /// the same with b for dlon; the precomputed products are those powers.
        /// </summary>
        public System.Boolean deltachange(EarthCoordinate plat, ref System.Double dlat,ref System.Double dlon)
            {
            System.Double psi = U(plat.lat);
            System.Double lamda = V(plat.lon);
            System.Double dlamdapsi = psi * lamda,dpsi2= psi * psi,dlamda2 = lamda * lamda;
            System.Double dpsi2lamda = dpsi2 * lamda,dpsilamda2 = psi * dlamda2;
            System.Double dpsi2lamda2 = dpsi2 * dlamda2,dpsi3 = psi * dpsi2,dpsilamda3 = psi * lamda * dlamda2;
            System.Double dpsi2lamda3 = dpsi2 * lamda * dlamda2;
            System.Double dpsi3lamda = dpsi3 * lamda,dpsi3lamda2 = dpsi3 * dlamda2;
            System.Double dpsi3lamda3 = dpsi3 * lamda * dlamda2;

            dlat = a(0, 0) + a(1, 0) * psi + a(0, 1) * lamda + a(1, 1) * dlamdapsi +
                            a(2, 0) * dpsi2 + a(0, 2) * dlamda2 + a(2, 1) * dpsi2lamda + a(1, 2) * dpsilamda2  +
                            a(2, 2) * dpsi2lamda2 + a(3, 0) * dpsi3 + a(0, 3) * dlamda2 * lamda + a(3, 1) * dpsi3lamda +
                            a(1, 3) * dpsilamda3 + a(3, 2) * dpsi3lamda2 + a(2, 3) * dpsi2lamda3 +  a(3, 3) * dpsi3lamda3;

            // The sum is scaled by 1/3600 before being returned and added to latitude in IGtoETRS;
            // dlon is scaled the same way.
            dlat = dlat / 3600.0;


            dlon = b(0, 0) + b(1, 0) * psi + b(0, 1) * lamda + b(1, 1) * dlamdapsi +
                            b(2, 0) * dpsi2 + b(0, 2) * dlamda2 + b(2, 1) * dpsi2lamda + b(1, 2) * dpsilamda2 +
                            b(2, 2) * dpsi2lamda2 + b(3, 0) * dpsi3 + b(0, 3) * dlamda2 * lamda + b(3, 1) * dpsi3lamda +
                            b(1, 3) * dpsilamda3 + b(3, 2) * dpsi3lamda2 + b(2, 3) * dpsi2lamda3 + b(3, 3) * dpsi3lamda3;

            dlon = dlon / 3600.0;

            return true;
            }

        /// <summary>
        /// Adds the latitude and longitude shifts from deltachange and copies altitude unchanged;
        /// de and dn here hold dlat and dlon.
        /// </summary>
        public System.Boolean IGtoETRS(ref EarthCoordinate wgs,EarthCoordinate irish_grid)
            {
            wgs = new EarthCoordinate();

            System.Double de = 0, dn = 0;
            if (this.deltachange(irish_grid, ref de, ref dn) == false) return false;

            wgs.lat = irish_grid.lat + de;
            wgs.lon = irish_grid.lon + dn;
            wgs.alt = irish_grid.alt;

            return true;
            }

        public System.Boolean ETRStoIG(EarthCoordinate wgs, ref EarthCoordinate irish_grid)
            {
            return true;
            }


        public void close()
            {

            if (br != null)
                br.Close();

            fs = null;
            br = null;

            }


        #endregion
        #region FileUtils


        public System.Int32 ReadInteger()
            {
            return br.ReadInt32();
            }


        private System.Boolean ReadBoolean()
            {
            return br.ReadBoolean();
            }

        private System.Byte ReadByte()
            {
            return br.ReadByte();
            }

        private System.Char ReadChar()
            {
            return br.ReadChar();
            }

        private System.UInt32 ReadDWORD()
            {
            return br.ReadUInt32();
            }

        private System.UInt16 ReadWord()
            {
            return br.ReadUInt16();
            }


        private System.Double ReadDouble()
            {
            return br.ReadDouble();
            }

        private System.Int64 ReadInt64()
            {
            return br.ReadInt64();
            }

        private System.String ReadString()
            {
            return br.ReadString();
            }

        private System.Single ReadFloat()
            {
            return br.ReadSingle();
            }

        public void errorread()
            {
            this.close();
            }

        #endregion

        #region DataProcessing
        /// <summary>
        /// OSI geometry: eindex 0..350 needs easting/1000 in 400..750, and nindex 0..500 needs
        /// northing/1000 in 500..1000.
        /// </summary>
        private System.Double cellwd = 1000;
        private System.Double osimaxeast = 760000.0;
        private System.Double osimaxnorth = 1001000.0;
        private System.Int32 osieastpts = 351;
        private System.Int32 osinorthpts = 501;
        private System.Int32 osieastoff = 400;
        private System.Int32 osinorthoff = 500;


        /// <summary>
        /// OSNI geometry, applied instead of the OSI values when projadj is OSNI.
        /// </summary>
        private System.Double osnimaxeast = 800000.0;
        private System.Double osnimaxnorth = 1001000.0;
        private System.Int32 osnieastpts = 251;
        private System.Int32 osninorthpts = 201;
        private System.Int32 osnieastoff = 550;
        private System.Int32 osninorthoff = 800;

       


        /// <summary>
        /// One 4-byte float per record, matching the single ReadSingle in getdbaserecord.
        /// </summary>
        private System.Int32 reclen = 4;

        private System.Int32 getEindex(System.Double easting)
            {
            if ((easting < 0.0) || (easting >= this.maxeast)) return -1;
            easting = easting / cellwd;
            System.Int32 index = (System.Int32)easting;

            index = index - eastoff;

            return index;
            }

        private System.Int32 getNindex(System.Double northing)
            {
            if ((northing < 0.0) || (northing >= this.maxnorth)) return -1;

            northing = northing / cellwd;
            System.Int32 index = (System.Int32)northing;
            index = index - northoff;

            return index;
            }

        private System.Int64 getOSrecord(System.Int32 eindex, System.Int32 nindex)
            {
            System.Int64 erec = eindex;
            System.Int64 nrec = nindex;

            nrec *= eastpts;
            nrec += erec;

            return nrec;
            }

        

        /// <summary>
        /// Like OStransform's lookup but reads only a height and shows a message when the record
        /// lies past the end of the file.
        /// </summary>
        private System.Boolean getdbaserecord(System.Int32 eindex, System.Int32 nindex, ref System.Double dz)
            {
            System.Single edif = 0;
             dz = 0;
            if (fs == null)
                {
                return false;
                }

            System.Int64 rec = this.getOSrecord(eindex, nindex);
            System.Int64 recpos = reclen * rec;


            if ((recpos + reclen) > filelength)
                {
                MessageBox.Show("Transformation Look Up Error:-  Bad offset: " + recpos.ToString() + " Filelength: " + filelength.ToString());
                return false;
                }


            fs.Seek(recpos, System.IO.SeekOrigin.Begin);
            edif = br.ReadSingle();

            dz = (System.Double)edif;

            return true;
            }


        /// <summary>
        /// Interpolates the grid height at (x, y), first loading the geometry for the current
        /// projadj.
        /// </summary>
        private System.Boolean getzvalue(System.Double x, System.Double y, 
											         ref System.Double dh)
            {

            // For any other projadj value the working fields keep earlier values, or their 0
            // defaults, and with maxeast 0 getEindex returns -1 for every input.
            switch (projadj)
                {
                case projectionadjustment.OSI:
                    this.eastpts = osieastpts;
                    this.northpts = osinorthpts;
                    this.eastoff = osieastoff;
                    this.northoff = osinorthoff;
                    this.maxeast = osimaxeast;
                    this.maxnorth = osimaxnorth;
                    break;

                case projectionadjustment.OSNI:
                    this.eastpts = osnieastpts;
                    this.northpts = osninorthpts;
                    this.eastoff = osnieastoff;
                    this.northoff = osninorthoff;
                    this.maxeast = osnimaxeast;
                    this.maxnorth = osnimaxnorth;
                    break;
               }


            System.Int32 eindex, nindex;
            eindex = getEindex(x);
            nindex = getNindex(y);
            if ((eindex < 0) || (nindex < 0) || (eindex > (this.eastpts - 1)) || (nindex > (this.northpts - 1)))
                {
                System.Windows.Forms.MessageBox.Show("Transformation Index Error e: " + eindex.ToString() + " n: " + nindex.ToString() + " eastpts: " + eastpts.ToString() + " northpts: " + northpts.ToString());
                return false;
                }

            // The offset is added back to get the cell's real corner; e.g. OSI x 512345 gives
            // eindex 112, esw 1000*(112+400) = 512000 and fxn 0.345.
            System.Double esw = cellwd * (eindex + eastoff);
            System.Double nse = cellwd * (nindex + northoff);

            System.Double chpteastn = x - esw;
            System.Double chpnorthn = y - nse;

            System.Double fxn = chpteastn / cellwd;
            System.Double fyn = chpnorthn / cellwd;

            //coordinate value (metres) of cell containing the specified point
            System.Double d00z01 = 0;
            System.Double d01z01 = 0;
            System.Double d11z01 = 0;
            System.Double d10z01 = 0;


            //bilinear interpolation to current grid cell to specified accuracy
            this.getdbaserecord(eindex, nindex, ref d00z01);

            this.getdbaserecord(eindex + 1, nindex, ref d10z01);


            this.getdbaserecord(eindex + 1, nindex + 1, ref d11z01);

            this.getdbaserecord(eindex, nindex + 1, ref d01z01);

            // Same bilinear weighting as OStransform; corners that fail to read contribute 0.
            dh = (1 - fxn) * (1 - fyn) * d00z01 + fxn * (1 - fyn) * d10z01 + fxn * fyn * d11z01 + (1 - fxn) * fyn * d01z01;

            return true;

            }


        

             #endregion

        }

    }
