/*
 * A plain name/value pair that KMLextendeddata collects from each Data element.
 */
using System.Windows.Forms;
using GISRecorder2;

namespace KML
{
    public class KMLdata
    {
        public string name = "", value = "";

        public KMLdata(string name, string value)
        {
            this.name = name;
            this.value = value;
        }
    }
}
