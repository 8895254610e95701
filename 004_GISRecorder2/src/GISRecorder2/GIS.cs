using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace GISRecorder2
{
    /// <summary>
    /// The members of GIS that GISRecorder2 calls and x_GIS.cs does not hold: the schema, the
    /// program's settings table, and the export of each GIS table's placemarks as a shapefile or
    /// CSV file.
    /// </summary>
    public partial class GIS
    {
        /// <summary>The global settings that the settings table keeps between runs.</summary>
        public static readonly string[] config_settings = {
            "last_schema", "presetused", "gpscomport", "gpsbaudrate", "gps_type", "gpsextantenna",
            "lasercomport", "laserbaudrate", "laser_type", "sensorcomport", "sensorbaudrate", "sensor_type",
            "zoomlevel", "imagetype", "MappingDisplay", "DoubleTapMeans", "searchradius", "map_grid_type",
            "GridSize", "grid_font_size", "MapLineThickness", "DataLineThickness", "DataPointSize",
            "GPSCursorSize", "font_scaling", "laser_circles", "magnetic_declination", "gps_ant_ht",
            "gps_min_sats", "gps_elevation_mask", "gps_include_glonass", "gps_message_interval", "AutoSaveFilePath" };

        public static string config_file()
        {
            return global.RefDir() + "\\config.xml";
        }

        /// <summary>Writes the settings as Name/Value rows of the table config_table.</summary>
        public static bool save_config_table()
        {
            DataSet ds = new DataSet("config");
            DataTable dt = ds.Tables.Add("config_table");
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Value", typeof(string));
            foreach (string name in config_settings)
                add_config(dt, name, Convert.ToString(config_field(name).GetValue(null), global.format));
            try
            {
                ds.WriteXml(config_file());
                return true;
            }
            catch (Exception e)
            {
                global.diagnostic("Saving " + config_file() + ": " + e.Message);
                return false;
            }
        }

        /// <summary>Reads the settings back; a missing file or unknown name leaves the setting as it is.</summary>
        public static bool load_config_table()
        {
            if (!File.Exists(config_file())) return false;
            DataSet ds = new DataSet();
            ds.ReadXml(config_file());
            foreach (DataRow row in ds.Tables["config_table"].Rows)
            {
                string name = (string)row["Name"];
                if (Array.IndexOf(config_settings, name) >= 0) set_config(name, row["Value"] as string ?? "");
            }
            return true;
        }

        /// <summary>Sets the named setting of global from its text, as the settings table and form hold it.</summary>
        public static void set_config(string name, string value)
        {
            FieldInfo field = config_field(name);
            field.SetValue(null, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, value) : Convert.ChangeType(value, field.FieldType, global.format));
        }

        /// <summary>The setting's field: global's own or one global takes from global_gps (presetused).</summary>
        public static FieldInfo config_field(string name)
        {
            return typeof(global).GetField(name, BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        }

        /// <summary>Loads SchemaDir\name.xsd as the dataset of GIS tables.</summary>
        public static bool loadschema(string name, bool report)
        {
            string file = global.SchemaDir() + "\\" + name.Trim() + ".xsd";
            try
            {
                DataSet ds = new DataSet();
                ds.ReadXmlSchema(file);
                dataset = ds;
                return true;
            }
            catch (Exception e)
            {
                if (report) MessageBox.Show("The schema " + file + " cannot be read: " + e.Message);
                global.diagnostic("Schema " + file + ": " + e.Message);
                return false;
            }
        }

        /// <summary>The column indices of the table whose field type (as get_propertylist gives it) is the type.</summary>
        public static List<int> fields_having_this_type(string tablename, string type)
        {
            List<int> fields = new List<int>();
            DataTable dt = find_datatable_in_dataset(tablename);
            if (dt == null) return fields;
            DataTable properties = get_propertylist(dt);
            for (int i = 0; i < properties.Rows.Count; i++)
                if (string.Equals((string)properties.Rows[i][2], type, StringComparison.OrdinalIgnoreCase)) fields.Add(i);
            return fields;
        }

        public static Control get_control_for_data_type(DataTable dt, int row, Rectangle rr, Control maincontrol, string tablename)
        {
            return get_control_for_data_type(dt, row, rr, maincontrol);
        }

        /// <summary>The placemarks that hold a record of the named table (they carry its name).</summary>
        static List<KML.KMLplacemark> placemarks_of(string tablename)
        {
            List<KML.KMLplacemark> found = new List<KML.KMLplacemark>();
            if (global.kml != null && global.kml.rootnode != null) collect(global.kml.rootnode, tablename, found);
            return found;
        }

        static void collect(KML.KML.nodeobject node, string tablename, List<KML.KMLplacemark> found)
        {
            KML.KMLplacemark pm = node as KML.KMLplacemark;
            if (pm != null && pm.name == tablename && pm.extendeddata != null) found.Add(pm);
            foreach (KML.KML.nodeobject child in node.nodes) collect(child, tablename, found);
        }

        /// <summary>The schema's tables that placemarks of the map hold records of.</summary>
        public static List<datatable> gather_datatables_used()
        {
            List<datatable> used = new List<datatable>();
            if (dataset == null) return used;
            foreach (gistype gt in new gistype[] { gistype.point, gistype.linear, gistype.area })
                foreach (DataTable dt in Get_all_tables_with_the_same_type(dataset, gt))
                    if (placemarks_of(dt.TableName).Count > 0) used.Add(new datatable(dt.TableName, gt));
            return used;
        }

        /// <summary>The table's records as text columns, one row per placemark.</summary>
        static DataTable records_of(datatable table, List<KML.KMLplacemark> placemarks)
        {
            DataTable records = new DataTable(table.name);
            foreach (DataColumn dc in find_datatable_in_dataset(table.name).Columns)
            {
                DataColumn column = records.Columns.Add(dc.ColumnName, typeof(string));
                Shapes.DBFfieldattribs attribs = new Shapes.DBFfieldattribs();
                attribs.SetFromTable(records, column);
                attribs.fieldlength = 254;
                column.ExtendedProperties["fieldattribs"] = attribs.ToString();
            }
            foreach (KML.KMLplacemark pm in placemarks)
            {
                DataRow row = records.NewRow();
                foreach (KML.KMLdata data in pm.extendeddata.datalist)
                    if (records.Columns.Contains(data.name)) row[data.name] = data.value;
                records.Rows.Add(row);
            }
            return records;
        }

        /// <summary>A placemark's nodes; a polygon's are its ring alone, which its outline line repeats.</summary>
        static List<EarthCoordinate> nodes_of(KML.KMLplacemark pm)
        {
            return pm.polygon != null ? pm.polygon.get_nodes() : pm.get_nodes();
        }

        /// <summary>dir\table.shp, .shx, .prj and .dbf of the table's placemarks, in WGS84.</summary>
        public static bool create_shapefile_from_data_table(datatable table, string dir)
        {
            List<KML.KMLplacemark> placemarks = placemarks_of(table.name);
            string shpfile = Path.Combine(dir, table.name + ".shp");
            int shapetype = table.gt == gistype.point ? 1 : table.gt == gistype.linear ? 3 : 5;
            Shapes.shapes.ShapeList shapelist = new Shapes.shapes.ShapeList(shpfile);
            foreach (KML.KMLplacemark pm in placemarks)
            {
                List<coord> part = new List<coord>();
                foreach (EarthCoordinate ec in nodes_of(pm)) part.Add(new coord(ec.lon, ec.lat, ec.alt));
                shapelist.CreateShapeFromCoordList(new List<List<coord>> { part }, shapetype);
            }
            if (!shapelist.WriteShapeFile(shpfile)) return false;
            shapelist.WriteWGS84ProjectFile(Path.ChangeExtension(shpfile, ".prj"));
            Shapes.DBFwriter writer = new Shapes.DBFwriter(records_of(table, placemarks), Path.ChangeExtension(shpfile, ".dbf"));
            return writer.WriteDBFfile() == "";
        }

        /// <summary>dir\table.csv: the table's columns and the placemark's coordinates (lon,lat,alt tuples).</summary>
        public static bool create_csvfile_from_data_table(datatable table, string dir)
        {
            List<KML.KMLplacemark> placemarks = placemarks_of(table.name);
            DataTable records = records_of(table, placemarks);
            List<string> lines = new List<string>();
            StringBuilder header = new StringBuilder();
            foreach (DataColumn dc in records.Columns) header.Append(dc.ColumnName).Append(',');
            lines.Add(header.Append("coordinates").ToString());
            for (int i = 0; i < placemarks.Count; i++)
            {
                StringBuilder line = new StringBuilder();
                foreach (object value in records.Rows[i].ItemArray) line.Append(Convert.ToString(value).Replace(',', ';')).Append(',');
                lines.Add(line.Append(global.convert_coordinates_into_string(nodes_of(placemarks[i]))).ToString());
            }
            return global.WriteTextListToFile(Path.Combine(dir, table.name + ".csv"), lines);
        }
    }
}
