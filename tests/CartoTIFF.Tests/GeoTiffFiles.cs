using System;
using System.IO;
using BitMiracle.LibTiff.Classic;

namespace CartoTIFF.Tests
{
    /// <summary>
    /// Test images made in code: a 256 x 256 RGB picture of 10 m pixels whose top-left corner is
    /// E 500000 N 5700000 in UTM zone 30N (WGS 84), as a GeoTIFF with its tags or as a plain TIFF
    /// with a world file.
    /// </summary>
    public static class GeoTiffFiles
    {
        public const int Size = 256;
        public const double Pixel = 10, East = 500000, North = 5700000;

        /// <summary>Red left half, blue right half, a green band across the lower half.</summary>
        public static byte[] Pixels(int x, int y)
        {
            return y >= 128 && y < 192 ? new byte[] { 0, 200, 0 } : x < 128 ? new byte[] { 220, 0, 0 } : new byte[] { 0, 0, 220 };
        }

        public static string GeoTiff(string path, int zone = 30)
        {
            Tiff.TiffExtendProc parent = null;
            parent = Tiff.SetTagExtender(tif =>
            {
                TiffFieldInfo[] info =
                {
                    new TiffFieldInfo((TiffTag)33550, -1, -1, TiffType.DOUBLE, FieldBit.Custom, true, true, "ModelPixelScale"),
                    new TiffFieldInfo((TiffTag)33922, -1, -1, TiffType.DOUBLE, FieldBit.Custom, true, true, "ModelTiepoint"),
                    new TiffFieldInfo((TiffTag)34735, -1, -1, TiffType.SHORT, FieldBit.Custom, true, true, "GeoKeyDirectory"),
                    new TiffFieldInfo((TiffTag)34737, -1, -1, TiffType.ASCII, FieldBit.Custom, true, false, "GeoAsciiParams"),
                };
                tif.MergeFieldInfo(info, info.Length);
                if (parent != null) parent(tif);
            });
            try
            {
                Write(path, tif =>
                {
                    string ascii = "WGS 84 / UTM zone " + zone + "N|WGS 84|";
                    tif.SetField((TiffTag)33550, 3, new double[] { Pixel, Pixel, 0 });
                    tif.SetField((TiffTag)33922, 6, new double[] { 0, 0, 0, East, North, 0 });
                    tif.SetField((TiffTag)34735, 28, new short[] { 1, 1, 0, 6, 1024, 0, 1, 1, 1025, 0, 1, 1, 1026, unchecked((short)34737), 22, 0,
                                                                    2049, unchecked((short)34737), 7, 22, 3072, 0, 1, (short)(32600 + zone), 3076, 0, 1, 9001 });
                    tif.SetField((TiffTag)34737, ascii);
                });
            }
            finally { Tiff.SetTagExtender(parent); }
            return path;
        }

        /// <summary>The picture without geo tags, and beside it the world file (pixel centres, as the format has it).</summary>
        public static string TiffWithWorldFile(string path)
        {
            Write(path, tif => { });
            File.WriteAllLines(Path.ChangeExtension(path, ".tfw"), new[] { "10.0", "0.0", "0.0", "-10.0", "500005.0", "5699995.0" });
            return path;
        }

        static void Write(string path, Action<Tiff> tags)
        {
            using (Tiff tif = Tiff.Open(path, "w"))
            {
                tif.SetField(TiffTag.IMAGEWIDTH, Size);
                tif.SetField(TiffTag.IMAGELENGTH, Size);
                tif.SetField(TiffTag.SAMPLESPERPIXEL, 3);
                tif.SetField(TiffTag.BITSPERSAMPLE, 8);
                tif.SetField(TiffTag.PHOTOMETRIC, Photometric.RGB);
                tif.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                tif.SetField(TiffTag.ROWSPERSTRIP, Size);
                tags(tif);
                byte[] row = new byte[Size * 3];
                for (int y = 0; y < Size; y++)
                {
                    for (int x = 0; x < Size; x++) Array.Copy(Pixels(x, y), 0, row, x * 3, 3);
                    tif.WriteScanline(row, y);
                }
            }
        }
    }
}
