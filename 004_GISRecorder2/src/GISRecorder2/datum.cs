/*
 * Holds a geodetic datum's shift, ellipsoid and optional rotation parameters, read by name from a
 * DataTable whose first column holds the name. The first row whose name matches exactly is
 * decoded. Without a table or a match, the fields keep their defaults.
 */
using System;
using System.Data;

namespace GISRecorder2
{
    public class datum
    {
       public bool IsValid=false;
        public string datumname = "";
        public double dx = 0;
        public double dy = 0;
        public double dz = 0;
        public double a_axis = 0;
        public double e_squared = 0;
        public double a = 0;
        public double b = 0;
        public double e = 0;
        public double f = 0;

        public bool Is7pt = false;
        public double alpha=0;
        public double beta=0;
        public double gamma=0;
        public double M = 1.0;
        public int rottype = 1;

        private DataTable dt = null;
        private DataRow dr=null;

        public datum( DataTable dt, string datumname)
        {
            this.dt = dt;
            this.datumname = datumname;
            dr = Find_data_row();
            decode_row();
        }

        public datum(string datumname)
        {
            this.datumname = datumname;
        }

        public datum() { }
        private DataRow Find_data_row()
        {
            if (dt == null) return null;
            foreach (DataRow dr2 in dt.Rows)
            {
                string drname = (string)dr2[0];
                if (drname == datumname)
                {
                    return dr2;
                }
            }
            return null;
        }
        /// <summary>
        /// Columns 1 to 5 give the three shifts, the semi-major axis and e². From these, e = √e², f
        /// = 1 − √(1 − e²) and b = (1 − f)·a. Example: e² = 0.19 gives e ≈ 0.436, f = 0.1 and b =
        /// 0.9a.
        /// </summary>
        private bool decode_row()
        {
            if (dr == null) return false;
            dx = global_gps.getdouble((string)dr[1]);
            dy = global_gps.getdouble((string)dr[2]);
            dz = global_gps.getdouble((string)dr[3]);
            a_axis = global_gps.getdouble((string)dr[4]);
            e_squared = global_gps.getdouble((string)dr[5]);

            a = a_axis;
            e = Math.Sqrt(e_squared);
            f = 1 - Math.Sqrt(1 - e_squared);

            b = (1 - f) * a;
            // A value in column 6 marks a seven-parameter datum; columns 7 to 10 are optional and
            // keep their defaults when empty.
            if (dr[6].ToString().Length > 0)
            {
                alpha = global_gps.getdouble((string)dr[6]);
                Is7pt = true;
            }

            if (dr[7].ToString().Length > 0)
                beta = global_gps.getdouble((string)dr[7]);
            if (dr[8].ToString().Length > 0)
                gamma = global_gps.getdouble((string)dr[8]);
            if (dr[9].ToString().Length > 0)
                M = global_gps.getdouble((string)dr[9]);

            if (dr[10].ToString().Length > 0)
                rottype = global_gps.getint((string)dr[10]);

            // Rotation type 1 treats the angles as arc seconds, so 1 becomes 1/3600 degree. Type 0
            // first multiplies by 0.324, and any other type leaves the angles as degrees. All
            // three are then converted to radians.
            switch (rottype)
            {
                case 0:
                    alpha = 0.324*alpha / 3600;
                    beta = 0.324 * beta / 3600;
                    gamma = 0.324 * gamma / 3600;
                    break;

                case 1:
                    alpha = alpha / 3600;
                    beta = beta / 3600;
                    gamma = gamma / 3600;
                    break;
            }
            alpha = global_gps.DegreesToRadians(alpha);
            beta = global_gps.DegreesToRadians(beta);
            gamma = global_gps.DegreesToRadians(gamma);

            return true;
        }
    }
}
