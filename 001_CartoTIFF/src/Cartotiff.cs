/*
 * Defines numeric TIFF tag codes, including the GeoTIFF georeferencing tags, and a two-value
 * hemisphere selector.
 */
using System.Windows.Forms;
using System.Security.Cryptography;
using BitMiracle.LibTiff.Classic;

namespace CartoTIFF
{
    public enum tiff_tags
    {
        ImageWidth = 256,
        ImageHeight = 257,
        /// <summary>
        /// Tags numbered 33550 and above belong to the GeoTIFF extension rather than baseline TIFF.
        /// </summary>
        ModelPixelScaleTag = 33550,
        ModelTransformationTag = 34264,
        ModelTiepointTag = 33922,
        GeoKeyDirectoryTag = 34735,
        GeoDoubleParamsTag = 34736,
        GeoAsciiParamsTag = 34737,
    }

    public enum hemisphere
    {
        north = 0,
        /// <summary>
        /// Implicitly takes the value 1, following north at 0.
        /// </summary>
        south
    }
}
