using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace GISRecorder2
{
    /// <summary>
    /// The files' side of global: the program's folders, the loaders that the file menu's Load
    /// offers, the remembered GIS values and the licence identity.
    /// </summary>
    public partial class @global
    {
        static LLI_tile_drawer lli_drawer = null;
        static readonly List<string> lli_files = new List<string>();
        static readonly List<string> llm_files = new List<string>();
        static readonly List<GISlastValuesRec> gis_last_values = new List<GISlastValuesRec>();

        #region folders and text files
        /// <summary>The path with only its extension lower-cased, so that extension tests need not allow for case.</summary>
        public static string lower_extension(string path)
        {
            string extension = Path.GetExtension(path);
            return path.Substring(0, path.Length - extension.Length) + extension.ToLower();
        }

        public static string SchemaDir()
        {
            return AppDir() + "\\Schemas";
        }

        public static string SoundsDir()
        {
            return AppDir() + "\\Sounds\\";
        }

        /// <summary>The schema names: the .xsd files in SchemaDir.</summary>
        public static List<string> populate_schemalist()
        {
            List<string> schemas = new List<string>();
            if (!Directory.Exists(SchemaDir())) return schemas;
            foreach (string file in Directory.GetFiles(SchemaDir(), "*.xsd"))
                schemas.Add(Path.GetFileNameWithoutExtension(file));
            schemas.Sort();
            return schemas;
        }

        /// <summary>The lines of a text file without their line ends; empty when it cannot be read.</summary>
        public static List<string> ReadTextListFromFile_NoCRadded(string filename)
        {
            try
            {
                return new List<string>(File.ReadAllLines(filename));
            }
            catch (Exception e)
            {
                diagnostic("Reading " + filename + ": " + e.Message);
                return new List<string>();
            }
        }

        /// <summary>Every coordinate of the loaded map, as CSV lines in AppDir\coordinates.txt.</summary>
        public static void save_coordinates_to_text_file()
        {
            if (kml != null) kml.KML_save_coordinates_to_text_file(AppDir() + "\\coordinates.txt", false);
        }
        #endregion

        #region GIS values
        /// <summary>
        /// Remembers the last value entered in a table's field; values of permanent fields are
        /// also written to SchemaDir\lastvalues.txt.
        /// </summary>
        public static void AddGISValueRec(bool perm, string table, string field, string value)
        {
            GISlastValuesRec rec = gis_last_values.Find(r => r.dbname == table && r.fname == field);
            if (rec == null)
            {
                rec = new GISlastValuesRec();
                rec.dbname = table;
                rec.fname = field;
                gis_last_values.Add(rec);
            }
            rec.LastValue = value;
            if (!perm) return;
            try
            {
                Directory.CreateDirectory(SchemaDir());
                using (StreamWriter sw = new StreamWriter(SchemaDir() + "\\lastvalues.txt"))
                    foreach (GISlastValuesRec r in gis_last_values) r.WriteRec(sw);
            }
            catch (Exception e)
            {
                diagnostic("Writing lastvalues.txt: " + e.Message);
            }
        }
        #endregion

        #region licence identity
        /// <summary>This machine's identity, twelve hex digits, that a licence key is issued for.</summary>
        public static string Get_Current_GUID
        {
            get
            {
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
                    return BitConverter.ToString(hash, 0, 6).Replace("-", "");
                }
            }
        }

        /// <summary>
        /// The licence that the stored key allows. No key can be checked in this build, so every
        /// key gives the freeware licence.
        /// </summary>
        public static licence_type Get_licence_possible
        {
            get { return licence_type.freeware; }
        }
        #endregion

        #region loaders
        /// <summary>A shapefile and its .dbf as placemarks, in the datum the user picks.</summary>
        public static bool Load_In_SHPfile(string filename)
        {
            string datum = shape_wgs;
            using (GISRecorderMobile.toolbox_selector selector = new GISRecorderMobile.toolbox_selector(gistype.unknown, selectortype.shape_datum))
            {
                if (selector.ShowDialog() != DialogResult.OK) return false;
                datum = selector.selected_string.StartsWith("Lat,Lon,Alt in: ") ? shape_local : selector.selected_string;
            }
            Shapes.shapes.ShapeList shapelist = new Shapes.shapes.ShapeList();
            bool ok = shapelist.Load_in_shapelist(filename, datum);
            centre_on_kml();
            return ok;
        }

        /// <summary>A .tiles map: its tiles become the map and its home the centre.</summary>
        public static bool Load_in_Tiles_file(string filename)
        {
            TileStore store = new TileStore();
            if (!store.read_tile_set(filename)) return false;
            // The map draws only tiles of the current image type; a made map (CartoTIFF writes
            // type 4) is drawn as that type.
            foreach (Tile tile in store.tlist) tile.tiletype = imagetype;
            tilestore = store;
            mainform.update_map();
            return true;
        }

        /// <summary>
        /// An .LLM drawing is drawn over the map with the tiles LLI_tile_maker wrote beside it:
        /// for name_0.LLM, name_1.LLI, name_2.LLI, … and the small objects' name_1.lls, ….
        /// </summary>
        public static bool Load_In_LLI_file(string filename)
        {
            string stem = filename.Substring(0, filename.LastIndexOf('_') + 1);
            List<string> found = new List<string>();
            foreach (string ext in new string[] { ".LLI", ".lls" })
                for (int n = 1; File.Exists(stem + n + ext); n++) found.Add(stem + n + ext);
            if (found.Count == 0)
            {
                MessageBox.Show("The drawing " + stem + "1.LLI is missing.");
                return false;
            }
            llm_files.Add(filename);
            lli_files.AddRange(found);
            lli_drawer = new LLI_tile_drawer(llm_files, lli_files);
            mainform.update_map_without_generation();
            return true;
        }

        /// <summary>
        /// Points as CSV lines "name,lat,lon[,alt]" or "lat,lon[,alt]" become point placemarks.
        /// </summary>
        public static bool Load_In_CSV_file(string filename)
        {
            make_kml();
            int added = 0;
            foreach (string line in ReadTextListFromFile_NoCRadded(filename))
            {
                string[] st = line.Split(',');
                int first = 0;
                double lat, lon, alt = 0;
                if (st.Length > 2 && !TryParse(st[0], out lat)) first = 1;
                if (st.Length < first + 2 || !TryParse(st[first], out lat) || !TryParse(st[first + 1], out lon)) continue;
                if (st.Length > first + 2) TryParse(st[first + 2], out alt);
                KML.KMLplacemark pm = kml.Create_new_placemark();
                if (pm == null) continue;
                if (first == 1) pm.populate_with_name(st[0].Trim());
                pm.populate_with_point(new EarthCoordinate(lat, lon, alt));
                added++;
            }
            centre_on_kml();
            return added > 0;
        }

        /// <summary>The XYZ lines a DXF conversion wrote (map coordinates) as line placemarks.</summary>
        public static bool Load_In_XYZ_file(string filename)
        {
            return load_binary_lines(filename, 4 * sizeof(double), true);
        }

        /// <summary>The LLA lines a DXF conversion wrote (latitude/longitude) as line placemarks.</summary>
        public static bool Load_In_LLA_file(string filename)
        {
            return load_binary_lines(filename, sizeof(short) + 8 * sizeof(double), false);
        }

        /// <summary>
        /// Reads the lists binwriter wrote after a header: a count, an ARGB colour and the points,
        /// as doubles in map coordinates (XYZ) or floats in latitude/longitude (LLA).
        /// </summary>
        static bool load_binary_lines(string filename, int header, bool mapcoords)
        {
            make_kml();
            int added = 0;
            using (BinaryReader br = new BinaryReader(File.OpenRead(filename)))
            {
                br.BaseStream.Position = header;
                while (br.BaseStream.Position + 8 <= br.BaseStream.Length)
                {
                    int count = br.ReadInt32();
                    if (count == 0) continue;
                    Color col = Color.FromArgb(br.ReadInt32());
                    List<EarthCoordinate> line = new List<EarthCoordinate>();
                    for (int i = 0; i < count; i++)
                    {
                        if (mapcoords)
                        {
                            coord c = new coord(br.ReadDouble(), br.ReadDouble(), br.ReadDouble());
                            EarthCoordinate ec = new EarthCoordinate();
                            if (Transform_to_earthcoord(ref ec, c)) line.Add(ec);
                        }
                        else
                            line.Add(new EarthCoordinate(br.ReadSingle(), br.ReadSingle(), br.ReadSingle()));
                    }
                    if (line.Count < 2) continue;
                    KML.KMLplacemark pm = kml.Create_new_placemark();
                    if (pm == null) continue;
                    pm.populate_with_linestyle(col, 1);
                    pm.populate_with_linearstring(line);
                    added++;
                }
            }
            centre_on_kml();
            return added > 0;
        }

        public static bool Load_In_MDLfile(string filename)
        {
            return not_read(filename);
        }

        public static bool Load_In_XDB_file(string filename)
        {
            return not_read(filename);
        }

        /// <summary>
        /// A fixed-point text (WelbeLor's control points: one point a line, "PRESET:name:" lines
        /// switching to easting/northing in that projection) as point placemarks; the map keeps
        /// its own projection.
        /// </summary>
        public static bool Load_In_FXD_file(string filename)
        {
            make_kml();
            int added = 0;
            bool using_preset = false;
            Transforms kept = transform;
            string kept_preset = presetused, kept_datum = datumused;
            foreach (string line in ReadTextListFromFile_NoCRadded(filename))
            {
                if (line.StartsWith("PRESET:"))
                {
                    transform_load(line.Split(':')[1].Trim());
                    using_preset = true;
                    continue;
                }
                string name = "";
                EarthCoordinate ec = using_preset ? convert_a_string_ENL_into_a_coordinate(ref name, line)
                                                  : convert_a_string_into_a_coordinate(ref name, line);
                if (ec == null) continue;
                KML.KMLplacemark pm = kml.Create_new_placemark();
                if (pm == null) continue;
                if (name.Length > 0) pm.populate_with_name(name);
                pm.populate_with_point(ec);
                added++;
            }
            transform = kept;
            presetused = kept_preset;
            datumused = kept_datum;
            centre_on_kml();
            return added > 0;
        }

        /// <summary>No file of the program describes this format, so it is not read.</summary>
        static bool not_read(string filename)
        {
            MessageBox.Show("Files of type " + Path.GetExtension(filename) + " cannot be read by this version.");
            return false;
        }

        /// <summary>Centres the map on the mean of the loaded positions, as a KML load does.</summary>
        static void centre_on_kml()
        {
            rboxrec rbox = new rboxrec();
            rbox.initialise();
            EarthCoordinate sum = new EarthCoordinate(0, 0, 0);
            int count = 0;
            kml.summed_mean(ref sum, ref count, ref rbox);
            if (count > 0)
            {
                mainform.ecentre = new EarthCoordinate(sum.lat / count, sum.lon / count, sum.alt / count);
                mainform.new_centre();
                mainform.tiles.Clear();
            }
            mainform.update_map();
        }

        static void make_kml()
        {
            if (kml != null) return;
            kml = new KML.KML();
            kml.New_kmlfile();
        }
        #endregion
    }
}
