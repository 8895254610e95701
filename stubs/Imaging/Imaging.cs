// Stand-in for the two handheld imaging API types that ColorPicker names and its files do not
// declare. The handheld imaging COM server does not exist on a desktop, so Picker's constructor
// still fails there (nothing in the program creates a Picker).
namespace ColorPicker
{
    public enum PixelFormatID
    {
        PixelFormatDontCare = 0
    }

    public interface IImagingFactory
    {
        uint CreateImageFromFile(string filename, out IImage image);
    }
}
