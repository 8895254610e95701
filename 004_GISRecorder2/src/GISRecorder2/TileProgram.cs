using System;
using System.Collections;
using System.Drawing;
using System.Globalization;

namespace GISRecorder2
{
    /// <summary>
    /// Web Mercator tile positions for the map: screen pixel to earth position and back, the
    /// rectangle that a set of tiles covers, and the tiles that cover an area. Pixel positions
    /// are whole-world pixels at a zoom (TileCoordinate times blocksize); a screen position is
    /// that less the top left of global.tilerect.
    /// </summary>
    public static class TileProgram
    {
        public static TileCoordinate locationCoord(double lat, double lon, int zoom)
        {
            return new TileCoordinate(new EarthCoordinate(lat, lon, 0), zoom);
        }

        static PointF world_pixel(EarthCoordinate ec, int zoom)
        {
            TileCoordinate tc = new TileCoordinate(ec, zoom);
            return new PointF((float)(tc.column * global.blocksize), (float)(tc.row * global.blocksize));
        }

        public static Point ScreenPixelPos(Rectangle tilerect, EarthCoordinate ec, int zoom)
        {
            PointF p = world_pixel(ec, zoom);
            return new Point((int)Math.Round(p.X) - tilerect.X, (int)Math.Round(p.Y) - tilerect.Y);
        }

        public static Point ScreenPixelPos(EarthCoordinate ec)
        {
            return ScreenPixelPos(global.tilerect, ec, global.zoomlevel);
        }

        public static EarthCoordinate EarthPos(Rectangle tilerect, Point p, int zoom)
        {
            TileCoordinate tc = new TileCoordinate((p.X + tilerect.X) / (double)global.blocksize, (p.Y + tilerect.Y) / (double)global.blocksize, zoom);
            return tc.EarthCoord();
        }

        public static EarthCoordinate EarthPos(Point p)
        {
            return EarthPos(global.tilerect, p, global.zoomlevel);
        }

        public static EarthCoordinate EarthPos(int x, int y)
        {
            return EarthPos(new Point(x, y));
        }

        /// <summary>
        /// Where the tile lies on the map at the map's zoom: a tile of another zoom (the nearest
        /// that a tile file holds) is scaled to it.
        /// </summary>
        public static Rectangle GetTileRect(Tile tile)
        {
            double size = global.blocksize * Math.Pow(2, global.zoomlevel - tile.zoom);
            return new Rectangle((int)Math.Round(tile.x * size) - global.tilerect.X, (int)Math.Round(tile.y * size) - global.tilerect.Y, (int)Math.Ceiling(size), (int)Math.Ceiling(size));
        }

        /// <summary>The whole-world pixels of a view of the client's size centred on centre.</summary>
        public static Rectangle GetStandardDefaultBounds(Rectangle client, int zoom, EarthCoordinate centre)
        {
            PointF c = world_pixel(centre, zoom);
            return new Rectangle((int)Math.Round(c.X) - client.Width / 2, (int)Math.Round(c.Y) - client.Height / 2, client.Width, client.Height);
        }

        /// <summary>The degrees of longitude that a number of pixels spans at the zoom.</summary>
        public static double longitude_difference(Rectangle tilerect, double pixels, int zoom)
        {
            Point middle = new Point(tilerect.Width / 2, tilerect.Height / 2);
            return Math.Abs(EarthPos(tilerect, new Point(middle.X + (int)pixels, middle.Y), zoom).lon - EarthPos(tilerect, middle, zoom).lon);
        }

        /// <summary>The degrees of latitude that a number of pixels spans at the middle of the rectangle.</summary>
        public static double latitude_difference(Rectangle tilerect, double pixels, int zoom)
        {
            Point middle = new Point(tilerect.Width / 2, tilerect.Height / 2);
            return Math.Abs(EarthPos(tilerect, new Point(middle.X, middle.Y + (int)pixels), zoom).lat - EarthPos(tilerect, middle, zoom).lat);
        }

        /// <summary>The tiles sorted by type, zoom, x and y.</summary>
        public static TileList OrderTiles(TileList tiles)
        {
            ArrayList ordered = new ArrayList();
            for (int i = 0; i < tiles.Count; i++) ordered.Add(new OrderedTileClass(tiles[i], i));
            ordered.Sort(new IncreasingOrderTileClass());
            TileList result = new TileList();
            foreach (OrderedTileClass ot in ordered) result.Add(tiles[ot.index]);
            return result;
        }

        /// <summary>
        /// The tiles {zoom, imagetype, lat1, lon1, lat2, lon2} asks for: those covering the box
        /// between the two corners, added to tlist where new. No map server is reached, so a tile
        /// not already held is blank.
        /// </summary>
        public static TileList TileMain(string[] args, TileList tlist)
        {
            int zoom = int.Parse(args[0], CultureInfo.InvariantCulture);
            int imagetype = int.Parse(args[1], CultureInfo.InvariantCulture);
            TileCoordinate a = locationCoord(double.Parse(args[2]), double.Parse(args[3]), zoom);
            TileCoordinate b = locationCoord(double.Parse(args[4]), double.Parse(args[5]), zoom);
            for (int x = (int)Math.Min(a.column, b.column); x <= (int)Math.Max(a.column, b.column); x++)
                for (int y = (int)Math.Min(a.row, b.row); y <= (int)Math.Max(a.row, b.row); y++)
                {
                    if (tlist.Exists(zoom, x, y, imagetype)) continue;
                    Tile tile = new Tile(zoom, x, y, imagetype);
                    tile.blank = true;
                    tlist.Add(tile);
                }
            return tlist;
        }
    }
}
