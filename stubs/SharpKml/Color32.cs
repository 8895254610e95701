// Stand-in for SharpKml (a KML library that no registry here serves): the members the program
// calls. Color32 is a KML colour, stored as KML writes it: alpha, blue, green, red.
namespace SharpKml.Base
{
    public struct Color32
    {
        public byte Alpha { get; }
        public byte Blue { get; }
        public byte Green { get; }
        public byte Red { get; }

        public Color32(byte alpha, byte blue, byte green, byte red)
        {
            Alpha = alpha;
            Blue = blue;
            Green = green;
            Red = red;
        }

        /// <summary>The colour as KML writes it: aabbggrr in hex.</summary>
        public override string ToString()
        {
            return Alpha.ToString("x2") + Blue.ToString("x2") + Green.ToString("x2") + Red.ToString("x2");
        }
    }
}
