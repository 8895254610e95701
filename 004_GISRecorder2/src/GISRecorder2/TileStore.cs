namespace GISRecorder2
{

    using System;
    using System.Collections.Generic;
    public class TileStore
    {
        /// <summary>
        /// name of last file opened
        /// </summary>
        private string filename = null;

        /// <summary>
        /// Stream for reading and writing tile file
        /// </summary>
        public System.IO.FileStream fs = null;

        /// <summary>
        /// Memory stream for reading tile file into memory
        /// </summary>
        private System.IO.MemoryStream ms = null;

        /// <summary>
        /// Binary writer for writing tile file in binary
        /// </summary>
        private System.IO.BinaryWriter bw = null;

        /// <summary>
        /// Binary reader for reading tile file in binary
        /// </summary>
        private System.IO.BinaryReader br = null;

        /// <summary>
        /// Stream for reading and writing tile file in ascii
        /// </summary>
        private System.IO.StreamWriter sw = null;

        /// <summary>
        /// minzoom and maxzoom start at opposite extremes so that the first tile read sets both.
        /// They are changed by read_tile_set and derive_tiles; if no tiles are read or derived, they stay 1000 and -1000.
        /// </summary>
        private long readfilelength = 0;

        private int minzoom = 1000;

        private int maxzoom=-1000;

        /// <summary>
        /// the home coordinate for this set of tiles
        /// </summary>
        public EarthCoordinate homeearthcoord = global.homeearthcoord;

        /// <summary>
        /// the collection of tiles opened
        /// </summary>
        public GISRecorder2.TileList tlist = new GISRecorder2.TileList();
        /// <summary>
        /// Constructor for the class
        /// </summary>
        public TileStore()
        {
        }

        private TileStore(TileList tlist)
        {
            this.tlist = tlist;
        }

        private void AddRange(TileList tlist)
        {
            this.tlist.AddRange(tlist);
        }

        private void Add(GISRecorder2.Tile tile)
        {
            tlist.Add(tile);
        }

        /// <summary>
        /// Set or reset the home coordinates
        /// </summary>
        /// <param name="home">must be a 3-dimensional coordinate</param>
        private void home_coordinate(EarthCoordinate home)
        {
            homeearthcoord = home;
        }

        /// <summary>
        /// Clears the set of tiles
        /// </summary>
        private void clear()
        {
            tlist.Clear();
        }

        /// <summary>
        /// order the tiles - call this everytime you change the tile
        /// set.
        /// </summary>
        private void sort()
        {
            tlist = GISRecorder2.TileProgram.OrderTiles(tlist);
        }

        /// <summary>
        /// Calculate the tileset based upon the zoomlevels and length
        /// of preset size - i.e. ignores the corners of the image.
        /// 
        /// </summary>
        /// <param name="minzoom">the minimum zoom - must be [2..20];</param>
        /// <param name="maxzoom">the maximum zoom - must be [minzoom..20]</param>
        /// <param name="length">the length of the preset region in metres, i.e.
        /// the size of the image being min(Height of form, width of form - 100)</param>
        /// <returns></returns>
        public bool derive_tiles(int minzoom, int maxzoom, double length)
        {
            // Zoom limits are [2, global.zoommax]. On invalid limits this returns false before
            // clearing, so the existing tiles are kept.
            if (minzoom < 2 || minzoom > global.zoommax) return false;
            if (maxzoom < minzoom || maxzoom > global.zoommax) return false;
            // Steps half the length from home to the north, south, east and west, using Vincenty
            // destinations. A 2000 m length gives points 1000 m away on each side.
            EarthCoordinate nwlat = global_gps.destVincenty(global.homeearthcoord, 0, length / 2, true); //from originalcoord up by length/2
            EarthCoordinate selat = global_gps.destVincenty(global.homeearthcoord, 180, length / 2, true); //from originalcoord down by length/2
            EarthCoordinate nelon = global_gps.destVincenty(global.homeearthcoord, 90, length / 2, true);//from originalcoord right by length/2
            EarthCoordinate swlon = global_gps.destVincenty(global.homeearthcoord, 270, length / 2, true);//from originalcoord left by length/2
            // The box corners combine the north latitude with the west longitude, and the south
            // latitude with the east longitude.
            EarthCoordinate nwearthcord = new EarthCoordinate(nwlat.lat, swlon.lon,0);
            EarthCoordinate seearthcord=new EarthCoordinate(selat.lat, nelon.lon,0);
           
            List<EarthCoordinate> twocoords = new List<EarthCoordinate>();
            twocoords.Add(nwearthcord);
            twocoords.Add(seearthcord);
            tlist.Clear();

            // i takes only the values 2 and 6, so each zoom level is generated for two image
            // types. Zooms 10 to 12 give 6 calls.
            for (int i = 2; i <= 6; i += 4)
            {
                for (int z = minzoom; z <= maxzoom; z++)
                {
                    TileList newtlist = generate_tiles(twocoords, z, i);
                    tlist.AddRange(newtlist);
                }
            }
            this.minzoom = minzoom;
            this.maxzoom = maxzoom;
            return true;
        }

        /// <summary>
        /// Tiles generator.
        /// 
        /// derive the tiles at a given zoom level
        /// </summary>
        /// <param name="eclist">earth coordinate list of top left, bottom right coordinates</param>
        /// <param name="zoomlevel"></param>
        /// <param name="imagetype">image type of the tiles</param>
        /// <returns></returns>
        TileList generate_tiles(List<EarthCoordinate> eclist, int zoomlevel, int imagetype)
        {
            TileList tlist = new TileList();
            string[] tileargs = new string[6];
            tileargs[0] = zoomlevel.ToString();
            tileargs[1] = imagetype.ToString();
            tileargs[2] = eclist[0].lat.ToString();
            tileargs[3] = eclist[0].lon.ToString(); 
            tileargs[4] = eclist[1].lat.ToString();
            tileargs[5] = eclist[1].lon.ToString(); 
            // The inhibit flag is cleared before each generation.
            global.Tiles_inhibit = false;
            return GISRecorder2.TileProgram.TileMain(tileargs, tlist);
        }

        /// <summary>
        /// check that the home coordinate matches the given coordinate
        /// </summary>
        /// <param name="shouldbe"></param>
        /// <returns></returns>
        public bool home_coordinate_ok(EarthCoordinate shouldbe)
        {
            // Both latitude and longitude must match home to within 1e-10.
            double smallnumber = 0.0000000001;
            if (Math.Abs(shouldbe.lat - homeearthcoord.lat) > smallnumber || Math.Abs(shouldbe.lon - homeearthcoord.lon) > smallnumber) return false;
            return true;
        }

        private bool openwritefile(string filename)
        {
            this.filename = filename;

            try
            {
                // FileMode.Create overwrites any existing file of the same name.
                fs = new System.IO.FileStream(filename, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                bw = new System.IO.BinaryWriter(fs);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("Unable to create a new Tiles file called: " + filename + ". Exception: " + e.Message);
                fs = null;
                bw = null;
                return false;
            }
            return true;
        }
       

        /// <summary>
        /// close down the open writes
        /// </summary>
        private void close_write()
        {
            if (bw != null)
            {
                bw.Flush();
                bw.Close();
            }
            if (sw != null)
            {
                sw.Flush();
                sw.Close();
            }
            if (ms != null)
            {
                ms.Close();
            }
            ms = null;
            fs = null;
            bw = null;
            sw = null;
        }

        /// <summary>
        /// earth coordinates at tile origin only.
        /// </summary>
        /// <param name="e"></param>
        private void WriteEarthCoord(EarthCoordinate e)
        {
            bw.Write(e.lat);
            bw.Write(e.lon);
            bw.Write(e.alt);
            bw.Write(e.sep);
        }

        /// <summary>
        /// File layout: a header of four doubles (lat, lon, alt, sep), then an Int32 tile count,
        /// then each tile as written by Tile.write_tile. read_tile_set must read in the same order.
        /// </summary>
        public bool write_tile_set(string filename)
        {
            if (!openwritefile(filename)) return false;

            // write header
            WriteEarthCoord(homeearthcoord);
            bw.Write(tlist.Count);

            foreach (Tile tile in tlist)
            {
                tile.write_tile(bw);
            }
            close_write();
            return true;
        }

        private bool openreadfile(string filename)
        {        
            if (!System.IO.File.Exists(filename))
            {
                return false;
            }

            try
            {
                fs = new System.IO.FileStream(filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                br = new System.IO.BinaryReader(fs);
                readfilelength = fs.Length;
            }
            catch (Exception)
            {                
                fs = null;
                br = null;
                return false;
            }
            return true;
        }

        private void close_read()
        {
            if (br != null) br.Close();
            ms = null;
            fs = null;
            br = null;            
        }

        private bool ReadEarthCoord()
        {
            try
            {
                // Also replaces the global home coordinate and its DMS form, so loading a file
                // moves home for the whole program.
                homeearthcoord = new EarthCoordinate();

                homeearthcoord.lat = br.ReadDouble();
                homeearthcoord.lon = br.ReadDouble();
                homeearthcoord.alt = br.ReadDouble();
                homeearthcoord.sep = br.ReadDouble();
                global.homeearthcoord = homeearthcoord;
                global.gps_transform_homecoords_to_DMS();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("There appears to be an error reading a tile. Exception: " + e.Message + " file: " + filename);
                close_read();
                return false;
            }
            return true;
        }

        public bool read_tile_set(string filename)
        {            
            // The list and zoom limits are reset before opening, so any failure leaves an empty
            // set.
            tlist.Clear();
            minzoom = 1000;
            maxzoom=-1000;
            if (!openreadfile(filename)) return false;
            
            // read header              
            if (!ReadEarthCoord()) return false;
            
            try
            {
                int count = br.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    Tile tile = new Tile();

                    if (!tile.read_tile(br))
                    {
                        close_read();
                        return false;
                    }
                    tlist.Add(tile);
                    // Tracks the zoom range that is in the file, for clamping in
                    // get_drawing_tiles.
                    if (tile.zoom > maxzoom) maxzoom = tile.zoom;
                    if (tile.zoom < minzoom) minzoom = tile.zoom;
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("There appears to be an error reading tiles. Exception: " + e.Message + " file: " + filename);
                close_read();
                return false;
            }
            close_read();


            // Recentres the main map on the loaded home.
            if (global.mainform != null) global.mainform.ecentre = homeearthcoord;
            return true;
        }

        /// <summary>
        /// get all the tiles at a given zoom level
        /// </summary>
        /// <param name="zoomlevel">zoomlevel to procure</param>
        /// <param name="imagetype">image type to procure</param>
        /// <returns></returns>
        public GISRecorder2.TileList get_drawing_tiles(int zoomlevel, int imagetype)
        {
            GISRecorder2.TileList tlist = new GISRecorder2.TileList();
            // When inhibited, an empty list is returned.
            if (global.Tiles_inhibit) return tlist;

            int somezoomlevel; 
            
            foreach (Tile tile in this.tlist)
            {
                // A requested zoom is clamped into the range loaded from the file. With tiles at
                // 12..16, a request for 18 returns the zoom 16 tiles.
                somezoomlevel = zoomlevel > maxzoom ? maxzoom : zoomlevel;
                somezoomlevel = somezoomlevel < minzoom ? minzoom : somezoomlevel;
               
                if (tile.tiletype==imagetype && tile.zoom == somezoomlevel) tlist.Add(tile);               
            }
            global.Tiles_inhibit=false;
            return tlist;
        }
}
}
