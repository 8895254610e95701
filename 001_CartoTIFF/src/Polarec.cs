/*
 * Holds a polar position made of a horizontal angle, a vertical value and a distance. Each part
 * has its own valid flag and reads back as NaN until it is set.
 */
namespace CartoTIFF
{
    public class polarec
    {
        double hor = 0.0; // 0-360
        double ver = 0.0;
        double dist = 0.0;
        bool validhor = false;
        bool validver = false;
        bool validdist = false;
        public polarec() { }
        public polarec(double h, double v, double d)
        {
            this.h = h;
            this.v = v;
            this.d = d;

            // The property setters mark every part valid, so these lines turn NaN arguments back
            // to invalid.
            validhor = !double.IsNaN(h);
            validver = !double.IsNaN(v);
            validdist = !double.IsNaN(d);
        }
        public double h
        {
            // Wraps the angle into the range 0 up to but not including 360, for example -30
            // becomes 330 and 725 becomes 5.
            set
            {
                while (value < 0.0) value += 360.0;
                while (value >= 360.0) value -= 360.0;
                hor = value;
                validhor = true;
            }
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
        }
        public double v
        {
            set { ver = value; validver = true; }
            get { if (validver) { return ver; } else { return double.NaN; } }
        }
        public double d
        {
            set { dist = value; validdist = true; }
            get { if (validdist) { return dist; } else { return double.NaN; } }
        }

    }
}
