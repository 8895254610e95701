/*
 * Reads georeferencing for a TIFF image and turns it into ground positions and a UTM transform.
 * query_tiff_file takes the pixel scale, tie point and GeoAsciiParams from GeoTIFF tags.
 * query_tiff_with_tfw_file takes the scale and tie point from world-file lines, and only
 * GeoAsciiParams from the tags. Both read the image size less the borders in global_tiff.
 * has_valid_model_data must then run to set center, which decode_UTM_zone converts when
 * has_valid_UTM_zone or use_selected_UTM_zone_instead builds the transform stored in
 * global_tiff.transform.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BitMiracle.LibTiff;
using BitMiracle.LibTiff.Classic;
using GISRecorder2;

namespace CartoTIFF
{
    public class tfw
    {
        public string GeoAsciiParams = "";
        /// <summary>
        /// Elements 0 and 1 are the x and y ground size of one pixel. y is kept positive and
        /// subtracted to move south.
        /// </summary>
        public double[] ModelPixelScale = null;
        public double[] ModelTransformation = null;
        /// <summary>
        /// Only elements 3 and 4 are used, as the ground x and y of the top-left (NW) corner,
        /// following GeoTIFF's I,J,K,X,Y,Z tie-point layout.
        /// </summary>
        public double[] ModelTiepointTag = null;
        /// <summary>
        /// The value -1 means the size has not been read, and has_valid_model_data rejects it.
        /// </summary>
        public int imagewidth = -1;
        public int imageheight = -1;
        /// <summary>
        /// Stays null until has_valid_model_data sets it.
        /// </summary>
        public coord center = null;
        public hemisphere hemi = hemisphere.north;
        public int zone = 1;
        public tfw()
        {
        }
        public tfw(string fileName)
        {
            query_tiff_file(fileName);
        }

        /// <summary>
        /// Reads tags from each directory in turn, so a later directory overwrites an earlier one's
        /// values. Returns false only when the file cannot be opened; missing tags still give true,
        /// so callers rely on has_valid_model_data. ModelTiepointTag has no default here, so it
        /// keeps its previous value (null on a new object) when the tag is absent.
        /// </summary>
        public bool query_tiff_file(string fileName)
        {
            using (Tiff tif = Tiff.Open(fileName, "r"))
            {
                if (tif == null)
                {
                    MessageBox.Show("Could not open incoming image");
                    return false;
                }

                // One ground unit per pixel is kept when the file has no ModelPixelScaleTag.
                this.ModelPixelScale = new double[] { 1.0, 1.0, 0.0 };

                // Find the number of directories in the loaded file.
                short number_of_pages = tif.NumberOfDirectories();
                // Use this repeatedly to switch between different planes of the image
                for (short i = 0; i < number_of_pages; i++)
                {
                    tif.SetDirectory(i);
                    // Find out info about the tiff file.
                    foreach (int iFieldDefn in System.Enum.GetValues(typeof(tiff_tags)))
                    {
                        ushort tagnum = (ushort)iFieldDefn;
                        TiffTag tifftag = (TiffTag)tagnum;

                        FieldValue[] valFromTIFF = tif.GetField(tifftag);
                        if (valFromTIFF != null)
                        {
                            if (iFieldDefn == (int)tiff_tags.ImageHeight)
                            {
                                imageheight = valFromTIFF[0].ToInt();
                                // Borders on both sides are excluded: a height of 1000 with
                                // bordery 10 gives 980.
                                imageheight -= 2 * global_tiff.bordery;
                            }
                            if (iFieldDefn == (int)tiff_tags.ImageWidth)
                            {
                                imagewidth = valFromTIFF[0].ToInt();
                                imagewidth -= 2 * global_tiff.borderx;
                            }

                            // Array-valued tags are taken from element 1 of the returned values,
                            // so only results with more than one element are used.
                            if (valFromTIFF.Length > 1)
                            {
                                // The field's defined on the TIFF, so we do something with it.
                                if (iFieldDefn == (int)tiff_tags.GeoAsciiParamsTag)
                                {
                                    GeoAsciiParams = valFromTIFF[1].ToString();
                                }
                                if (iFieldDefn == (int)tiff_tags.ModelPixelScaleTag)
                                {
                                    ModelPixelScale = valFromTIFF[1].ToDoubleArray();
                                }
                                if (iFieldDefn == (int)tiff_tags.ModelTransformationTag)
                                {
                                    ModelTransformation = valFromTIFF[1].ToDoubleArray();
                                }
                                if (iFieldDefn == (int)tiff_tags.ModelTiepointTag)
                                {
                                    ModelTiepointTag = valFromTIFF[1].ToDoubleArray();
                                }

                            }

                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Needs at least six lines from global_tiff.tfw_file_lines, otherwise it returns false
        /// before opening the file. Lines that fail global.isvaliddouble keep the defaults of scale
        /// 1 and tie point 0. Only the size and GeoAsciiParams come from the TIFF.
        /// </summary>
        public bool query_tiff_with_tfw_file(string fileName)
        {
            List<string> lines = global_tiff.tfw_file_lines(fileName);
            if (lines.Count < 6) return false;
            // Opened outside a using block so that the null check can show a message. The finally
            // block disposes it on every path.
            Tiff tif = Tiff.Open(fileName, "r");

            try
            {
                if (tif == null)
                {
                    MessageBox.Show("Could not open incoming image");
                    return false;
                }

                this.ModelPixelScale = new double[] { 1.0, 1.0, 0.0 };
                this.ModelTiepointTag = new double[] { 0, 0, 0, 0, 0, 0 };

                if (global.isvaliddouble(lines[0])) ModelPixelScale[0] = global.getdouble(lines[0]); // globalx
                // Negated so that a y size such as -0.5 becomes the positive 0.5 that the corner
                // code subtracts.
                if (global.isvaliddouble(lines[3])) ModelPixelScale[1] = -global.getdouble(lines[3]); // globaly
                if (global.isvaliddouble(lines[4])) ModelTiepointTag[3] = global.getdouble(lines[4]); // globalx;
                if (global.isvaliddouble(lines[5])) ModelTiepointTag[4] = global.getdouble(lines[5]); // globaly

                // Find the number of directories in the loaded file.
                short number_of_pages = tif.NumberOfDirectories();
                // Use this repeatedly to switch between different planes of the image
                for (short i = 0; i < number_of_pages; i++)
                {
                    tif.SetDirectory(i);
                    // Find out info about the tiff file.
                    foreach (int iFieldDefn in System.Enum.GetValues(typeof(tiff_tags)))
                    {
                        ushort tagnum = (ushort)iFieldDefn;
                        TiffTag tifftag = (TiffTag)tagnum;

                        FieldValue[] valFromTIFF = tif.GetField(tifftag);
                        if (valFromTIFF != null)
                        {
                            if (iFieldDefn == (int)tiff_tags.ImageHeight)
                            {
                                imageheight = valFromTIFF[0].ToInt();
                                imageheight -= 2 * global_tiff.bordery;
                            }
                            if (iFieldDefn == (int)tiff_tags.ImageWidth)
                            {
                                imagewidth = valFromTIFF[0].ToInt();
                                imagewidth -= 2 * global_tiff.borderx;
                            }

                            if (valFromTIFF.Length > 1)
                            {
                                // The field's defined on the TIFF, so we do something with it.
                                if (iFieldDefn == (int)tiff_tags.GeoAsciiParamsTag)
                                {
                                    GeoAsciiParams = valFromTIFF[1].ToString();
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (tif != null) (tif).Dispose();
            }
            return true;
        }

        public bool UTM_coord_system_ok()
        {
            if (!has_valid_model_data()) return false;
            return true;
        }

        public bool has_valid_UTM_zone()
        {
            // Overwrites global_tiff.transform, even with null, so a failed decode clears an
            // earlier transform.
            global_tiff.transform = decode_UTM_zone(center);
            return (global_tiff.transform != null);
        }

        /// <summary>
        /// Example: tie point (500000, 4000000) and 1000 by 800 pixels at 0.5 give 500 by 400 on
        /// the ground and a center of (500250, 3999800).
        /// </summary>
        public bool has_valid_model_data()
        {
            if (ModelPixelScale == null || ModelTiepointTag == null) return false;
            if (imagewidth < 0 || imageheight < 0) return false;
            double imagelength_on_ground = imagewidth * ModelPixelScale[0];
            double imageheight_on_ground = imageheight * ModelPixelScale[1];
            center = new coord(ModelTiepointTag[3] + imagelength_on_ground / 2, ModelTiepointTag[4] - imageheight_on_ground / 2, 0);
            return true;
        }

        public bool is_used_utm_the_same_as_selected_utm()
        {
            return (zone == global_tiff.utmzone_selected && hemi == global_tiff.utmhemisphere_selected);
        }

        /// <summary>
        /// Writes GeoAsciiParams in the form that decode_UTM_zone parses: zone 7 south gives "WGS
        /// 84 / UTM zone 07S|WGS 84|". Decoding it then rebuilds global_tiff.transform around
        /// center.
        /// </summary>
        public bool use_selected_UTM_zone_instead()
        {
            zone = global_tiff.utmzone_selected;
            hemi = global_tiff.utmhemisphere_selected;
            string h = (hemi == hemisphere.north ? "N" : "S");
            string z = zone.ToString("D2");
            GeoAsciiParams = "WGS 84 / UTM zone " + z + h + "|WGS 84|";
            global_tiff.transform = decode_UTM_zone(center);
            return (global_tiff.transform != null);
        }




        /// <summary>
        /// Parses the text after "UTM zone " up to the next '|', and any 'S' in it selects south.
        /// It then builds a WGS84 UTM preset and a Transforms from it and converts center with
        /// from_enl_to_wgs84_lla. Finally, global_gps.GetUTMData updates the preset from the
        /// converted point before the preset is initialised again. Returns null when the marker or
        /// the zone digits are missing.
        /// </summary>
        public Transforms decode_UTM_zone(coord center)
        {
            string gap = GeoAsciiParams;
            if (gap.Length == 0) return null;

            int pos = gap.IndexOf("UTM zone ");
            if (pos < 0) return null;
            // Using 8 rather than 9 keeps the space after "zone", which Trim removes. "UTM zone
            // 30N|" yields the text "30N".
            int start = pos + 8;
            string z = gap.Substring(start);
            int pos2 = z.IndexOf('|');
            // Returns null if no '|' follows the zone text.
            if (pos2 < 0) return null;
            string zonetext = z.Substring(0, pos2).Trim();
            hemi = (zonetext.IndexOf('S') < 0 ? hemisphere.north : hemisphere.south);
            // The leading digits are read, so "30N" gives 30 and "7N" gives 7.
            int zonedigits = 0;
            while ((zonedigits < zonetext.Length) && char.IsDigit(zonetext[zonedigits]))
                zonedigits++;
            string strzone = zonetext.Substring(0, zonedigits);
            if (!global.isvalidint(strzone)) return null;
            zone = global.getint(strzone);
            // N is passed for north and M for south; these are the UTM latitude bands on either
            // side of the equator.
            int segmentindex = (hemi == hemisphere.north ? preset.GetSegmentIndex('N') : preset.GetSegmentIndex('M'));


            preset newpreset = new preset(gap);
            datum dm = global_gps.DefineWGS84Ellipsoid();
            newpreset.zone = zone;
            newpreset.segment = segmentindex;
            newpreset.ptype = projectiontype.UNIVERSAL_TRANSVERSE_MERCATOR;
            newpreset.initialise_preset();

            Transforms newtransform = new Transforms(newpreset, dm);

            EarthCoordinate ec = new EarthCoordinate();
            // The preset is initialised with the zone and band before center is converted, then
            // refreshed from the converted position.
            newtransform.from_enl_to_wgs84_lla(ref ec, center);
            global_gps.GetUTMData(ec, ref newpreset);
            newpreset.initialise_preset();
            return newtransform;

        }

        /// <summary>
        /// Each corner is offset from the tie point, which is the NW corner. x grows east by
        /// imagewidth times the x scale, and y falls south by imageheight times the y scale. Both
        /// arrays must be set.
        /// </summary>
        public coord SE
        {
            get
            {
                double imagelength_on_ground = imagewidth * ModelPixelScale[0];
                double imageheight_on_ground = imageheight * ModelPixelScale[1];
                return new coord(ModelTiepointTag[3] + imagelength_on_ground, ModelTiepointTag[4] - imageheight_on_ground, 0);
            }
        }
        public coord SW
        {
            get
            {
                double imagelength_on_ground = 0;
                double imageheight_on_ground = imageheight * ModelPixelScale[1];
                return new coord(ModelTiepointTag[3] + imagelength_on_ground, ModelTiepointTag[4] - imageheight_on_ground, 0);
            }
        }
        public coord NE
        {
            get
            {
                double imagelength_on_ground = imagewidth * ModelPixelScale[0];
                double imageheight_on_ground = 0;
                return new coord(ModelTiepointTag[3] + imagelength_on_ground, ModelTiepointTag[4] - imageheight_on_ground, 0);
            }
        }
        public coord NW
        {
            get
            {
                double imagelength_on_ground = 0;
                double imageheight_on_ground = 0;
                return new coord(ModelTiepointTag[3] + imagelength_on_ground, ModelTiepointTag[4] - imageheight_on_ground, 0);
            }
        }
    }
}
