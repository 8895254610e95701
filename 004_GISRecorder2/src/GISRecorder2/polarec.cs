/*
 * Stores a polar reading made of a horizontal angle, a vertical value and a distance. Each
 * component reads back as NaN until it has been set.
 */
using System.Windows.Forms;

namespace GISRecorder2
{
    public class polarec
    {
        double hor = 0;
        double ver = 0;
        double dist = 0;

        /// <summary>
        /// Each component has its own flag, so NaN can stand for a value that has not been set,
        /// even when the stored number is 0.
        /// </summary>
        bool validhor = false;
        public double h
        {
            get
            {
                if (validhor)
                {
                    return hor;
                }
                else
                {
                    return double.NaN;
                }
            }
            // Wraps the angle into the range [0, 360). For example, -30 becomes 330 and 725
            // becomes 5.
            set
            {
                while (value < 0) value += 360;
                while (value >= 360) value -= 360;
                hor = value;
                validhor = true;
            }
        }

        bool validver = false;
        public double v
        {
            get
            {
                if (validver)
                {
                    return ver;
                }
                else
                {
                    return double.NaN;
                }
            }
            set
            {
                ver = value;
                validver = true;
            }
        }

        bool validdist = false;

        public double d
        {
            get
            {
                if (validdist)
                {
                    return dist;
                }
                else
                {
                    return double.NaN;
                }
            }
            set
            {
                dist = value;
                validdist = true;
            }
        }
        public polarec()
        {

        }

        /// <summary>
        /// Each argument goes through its property setter, so the angle is wrapped here as well.
        /// </summary>
        public polarec(double h, double v, double d)
        {
            this.h = h;
            this.v = v;
            this.d = d;

            // The setters mark every component valid, even when given NaN. These lines reset the
            // flags so that a NaN argument reads back as unset.
            validhor = !double.IsNaN(h);
            validver = !double.IsNaN(v);
            validdist = !double.IsNaN(d);

        }
    }
}
