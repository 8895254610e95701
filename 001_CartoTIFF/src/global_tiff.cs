/*
 * Holds shared static state and helpers for converting a GeoTIFF into map tiles. get_geotiff_keys
 * checks for a .tfw world file beside the image and runs listgeo.exe on the image. If listgeo
 * prints anything, that text is parsed into gformat. map_data_into_Google_tiff_file then uses
 * gformat to fill a fresh TileStore over extralevels + 1 passes, doing bilinear mapping and then
 * tile distribution in each pass, and stores the tiles at the end. resolutions and xy_limits feed
 * rboxrec.get_level, and bilinit and bilinit_normalized are bilinear interpolation helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BitMiracle.LibTiff.Classic;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using GISRecorder2;

namespace CartoTIFF
{
    public class global_tiff
    {

        #region members

        public static string version = "1.00";
        public static int valid_corner_count = 0;
        public static Transforms transform = null;
        public static Bitmap bmp = null;
        public static geotiff_format gformat = null;
        /// <summary>
        /// Metres per pixel for zoom levels 0 to 18, each half the previous one. Entry 0 is the
        /// 40075016.69 m width of xy_limits spread over one 256-pixel tile.
        /// </summary>
        public static double[] resolutions = new double[] { 156543.0339, 78271.51695, 39135.758475, 
            19567.8792375, 9783.93961875, 4891.969809375,  2445.984904688, 1222.992452344, 611.496226172, 305.748113086, 
            152.874056543, 76.437028271, 38.218514136, 19.109257068, 9.554628534, 4.777314267, 2.388657133, 
            1.194328567, 0.597164283 };
        /// <summary>
        /// Tile edge in pixels. get_level multiplies this by the tile count at each level.
        /// </summary>
        public static int big_tile_size = 256;
        /// <summary>
        /// The mapping loop runs i from 0 to extralevels inclusive, so the default of 4 gives five
        /// passes.
        /// </summary>
        public static int extralevels = 4;
        public static int borderx = 0;
        public static int bordery = 0;
        public static int utmzone_selected = 1;
        /// <summary>
        /// Set as a side effect of valid_tfw_data rather than by callers.
        /// </summary>
        public static bool has_valid_tfw_data = false;
        public static hemisphere utmhemisphere_selected = hemisphere.north;
        /// <summary>
        /// A square extent in metres, symmetric about the origin. Its xspan is the width that
        /// get_level divides among tile pixels.
        /// </summary>
        public static rboxrec xy_limits = new rboxrec(-20037508.3427890, -20037508.3427890, 20037508.3427890, 20037508.3427890);

        #endregion

        #region Support Functions
        public static string AppDir()
        {
            string appfullpath = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName;
            string myDir = Path.GetDirectoryName(appfullpath);
            return myDir;
        }

        public static bool valid_tfw_data(string filename)
        {
            has_valid_tfw_data = false;
            var tfwlines = tfw_file_lines(filename);
            if (tfwlines.Count < 6) return false;
            if (!global.isvaliddouble(tfwlines[0])) return false;
            if (!global.isvaliddouble(tfwlines[3])) return false;
            if (!global.isvaliddouble(tfwlines[4])) return false;
            if (!global.isvaliddouble(tfwlines[5])) return false;
            has_valid_tfw_data = true;
            return true;
        }

        /// <summary>
        /// Finds the world file by swapping the image's extension for .tfw in the same folder. A
        /// missing file gives an empty list, which valid_tfw_data rejects.
        /// </summary>
        public static List<string> tfw_file_lines(string filename)
        {
            List<string> tfwlines = new List<string>();
            string tfwfile = Path.ChangeExtension(filename, ".tfw");
            if (File.Exists(tfwfile))
            {
                tfwlines = global.ReadTextListFromFile(tfwfile);
            }
            return tfwlines;
        }

        /// <summary>
        /// Returns listgeo's standard output, or an empty string when the process fails or prints
        /// nothing. gformat is nulled first so that callers can test it afterwards; it is only
        /// rebuilt when there is output to parse.
        /// </summary>
        public static string get_geotiff_keys(string filename)
        {
            gformat = null;
            string outputerr = "";
            string outputstdout = "";
            bool tfwValid = valid_tfw_data(filename);//allowed to be invalid
            try
            {
                // listgeo.exe is started with the application folder as its working directory. The
                // image path is wrapped in quotes so that spaces in it survive as a single
                // argument.
                ProcessStartInfo info = new ProcessStartInfo("listgeo.exe");
                info.CreateNoWindow = false;
                info.UseShellExecute = false;
                info.WindowStyle = ProcessWindowStyle.Hidden;
                info.WorkingDirectory = AppDir();
                info.Arguments = "\"" + filename + "\"";
                info.RedirectStandardOutput = true;
                info.RedirectStandardError = true;
                try
                {
                    using (Process process = Process.Start(info))
                    {
                        // stderr is read in the background while stdout is read to the end, so
                        // neither pipe can fill up and block the child.
                        using (StreamReader errreader = process.StandardError)
                        {
                            var errtask = errreader.ReadToEndAsync();
                            using (StreamReader reader = process.StandardOutput)
                            {
                                outputstdout = reader.ReadToEnd();
                            }
                            // Result blocks until the background stderr read finishes, which
                            // happens once the child closes the pipe.
                            outputerr = errtask.Result;
                        }
                        process.WaitForExit();
                    }
                }
                catch (InvalidOperationException ex)
                {
                    // After this message both output strings are still empty, so no parsing
                    // follows.
                    MessageBox.Show("Invalid Operation Exception: " + ex.Message + " inner exception: " + ex.InnerException);
                }

                // Text on stderr is only shown as a warning. Parsing still goes ahead if stdout
                // has content.
                if (outputerr.Length > 0)
                {
                    MessageBox.Show("Warning message when reading the geotiff keys : " + outputerr);
                }
                if (outputstdout.Length > 0)
                {
                    string shortname = Path.GetFileName(filename);
                    gformat = new geotiff_format(filename, outputstdout);
                }

            }
            catch (Exception)
            {
            }
            return outputstdout;
        }

        /// <summary>
        /// Returns false without doing anything if no keys were parsed. Each call replaces the
        /// TileStore, so tiles from an earlier run are dropped. In each level, bilinear_mapping
        /// runs before distribute_to_tiles2, and store_tiles runs once after all levels are done.
        /// </summary>
        public static bool map_data_into_Google_tiff_file(ProgressBar progress, PictureBox p_image,TextBox textbox_level)
        {
            if (global_tiff.gformat == null) return false;
            global_tiff.gformat.tilestore = new TileStore();
            for (int i = 0; i <= extralevels; i++)
            {
                gformat.bilinear_mapping(progress,p_image,textbox_level,i);

                gformat.distribute_to_tiles2(progress, p_image);
            }

            global_tiff.gformat.store_tiles();
            return true;
        }

        /// <summary>
        /// dw and dv are the fractional position of (x, y) across the cell, and the four weights
        /// always sum to 1. zab belongs to (xa, yb) and zba to (xb, ya). For example, with a cell
        /// from 0 to 10 on both axes and x = y = 5, dw = dv = 0.5 and the result is the mean of the
        /// four corners. If xa equals xb, dw is not finite.
        /// </summary>
        public static double bilinit(double xa, double xb, double ya, double yb, double zaa, double zab, double zba, double zbb, double x, double y)
        {
            double dw = (x - xa) / (xb - xa);
            double dv = (y - ya) / (yb - ya);
            double d00 = (1 - dw) * (1 - dv) * zaa;
            double dl10 = dw * (1 - dv) * zba;
            double dl11 = dw * dv * zbb;
            double dl01 = (1 - dw) * dv * zab;
            double dval = d00 + dl10 + dl11 + dl01;
            return dval;
        }

        /// <summary>
        /// Takes t and u already in the range 0 to 1. Note that the argument order puts z10 before
        /// z01; for example, t = 1 and u = 0 return z10.
        /// </summary>
        public static double bilinit_normalized(double z00, double z10, double z01, double z11, double t, double u)
        {
            double d00 = (1 - t) * (1 - u) * z00;
            double dl10 = t * (1 - u) * z10;
            double dl11 = t * u * z11;
            double dl01 = (1 - t) * u * z01;
            double dval = d00 + dl10 + dl11 + dl01;
            return dval;
        }
        #endregion
    }
}
