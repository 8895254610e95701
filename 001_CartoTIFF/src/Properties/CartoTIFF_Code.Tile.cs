// RTTint, Tile and TileList, moved here from CartoTIFF_Code.cs so GISRecorder2 builds them as its own
// GISRecorder2.Tile / TileList; CartoTIFF reaches them through its reference to GISRecorder2.
namespace GISRecorder2 {
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System;

    /// <summary>
    /// Draws bitmaps through a colour matrix whose fourth row is the translation row, which adds
    /// global.MapBrightness to red, green and blue while leaving alpha alone; for example, 0.2 adds
    /// about 51 of 255 to each channel, and results are clamped.
    /// </summary>
    public class RTTint {
        /// <summary>
        /// Draw Bright bitmap
        /// </summary>
        public static void DrawBrightBitmap(Bitmap OrigBMP, int X, int Y, Graphics G) {
            ImageAttributes imgAttributes = new ImageAttributes();
            ColorMatrix cm;
            // Change the brightness of the image
            float[][] H = { new float[]{1,0,0,0,0},
                                new float[]{0,1,0,0,0},
                                new float[]{0,0,1,0,0},
                                new float[]{@global.MapBrightness,@global.MapBrightness,@global.MapBrightness,1,0},
                                new float[]{0,0,0,0,1}};
            cm = new ColorMatrix(H);
            imgAttributes.SetColorMatrix(cm);
            Rectangle destRect = new Rectangle(X, Y, OrigBMP.Width, OrigBMP.Height);
            G.DrawImage(OrigBMP, destRect, 0, 0, OrigBMP.Width, OrigBMP.Height, GraphicsUnit.Pixel, imgAttributes);
        }

        /// <summary>
        /// Only the width and height of srcrect are used; the source region always starts at (0,0)
        /// and is scaled to fill magrectplus.
        /// </summary>
        public static void DrawBrightBitmap(Bitmap OrigBMP, System.Drawing.Rectangle magrectplus, System.Drawing.Rectangle srcrect, Graphics G) {
            ImageAttributes imgAttributes = new ImageAttributes();
            ColorMatrix cm;
            // Change the brightness of the image
            float[][] H = { new float[]{1,0,0,0,0},
                                new float[]{0,1,0,0,0},
                                new float[]{0,0,1,0,0},
                                new float[]{@global.MapBrightness,@global.MapBrightness,@global.MapBrightness,1,0},
                                new float[]{0,0,0,0,1}};
            cm = new ColorMatrix(H);
            imgAttributes.SetColorMatrix(cm);
            G.DrawImage(OrigBMP, magrectplus, 0, 0, srcrect.Width, srcrect.Height, GraphicsUnit.Pixel, imgAttributes);
        }
    }

    /// <summary>
    /// One map tile keyed by zoom, x, y and tiletype; its image is held either as encoded bytes
    /// (Buffer, of which only the first bufferlength bytes count) or as an in-memory Bitmap in bmp.
    /// </summary>
    public class Tile {
        public int zoom = 0;
        public int x=0;
        public int y=0;
        public int tiletype=0;
        public byte[] Buffer=null;
        public int bufferlength=0;
        public Bitmap bmp = null;
        public bool single_colour = false;

        /// <summary>
        /// Buffer is stored by reference, so the tile and the caller share the same array.
        /// </summary>
        public Tile(int zoom, int x, int y, int tiletype, byte[] Buffer, int bufferlength) {
            this.zoom = zoom;
            this.x = x;
            this.y = y;
            this.tiletype = tiletype;
            this.Buffer = Buffer;
            this.bufferlength = bufferlength;
        }

        public Tile(int zoom, int x, int y, int tiletype) {
            this.zoom = zoom;
            this.x = x;
            this.y = y;
            this.tiletype = tiletype;
            this.Buffer = null;
            this.bufferlength = 0;
        }

        public Tile() {
        }

        /// <summary>
        /// The finalizer disposes bmp.
        /// </summary>
        ~Tile() {
            if(bmp !=null) bmp.Dispose();
        }

        /// <summary>
        /// blank is another name for single_colour; TileList.AddBestRange reads it to decide
        /// whether a stored tile may be joined by a replacement.
        /// </summary>
        public bool blank {
            get {
                return this.single_colour;
            }
            set {
                this.single_colour = value;
            }
        }
        
        /// <summary>
        /// The returned tile shares this tile's Buffer array and does not carry bmp or
        /// single_colour over.
        /// </summary>
        public Tile GetTile() {
            Tile newtile = new Tile(this.zoom, this.x, this.y, this.tiletype, this.Buffer, this.bufferlength);
            return newtile;
        }

        /// <summary>
        /// Uses bmp when it is set and otherwise decodes Buffer; a decode failure is only logged,
        /// and true is returned in every case.
        /// </summary>
        public bool DrawTile(Image img, Point offset) {
            try {
                Graphics g = Graphics.FromImage((Image)img);
                if (this.bmp != null) {
                    RTTint.DrawBrightBitmap(this.bmp, offset.X, offset.Y, g);
                }
                else {
                    using (MemoryStream mem = new MemoryStream(this.Buffer))
                    using (Bitmap bmp = new Bitmap(mem)) {
                        RTTint.DrawBrightBitmap(bmp, offset.X, offset.Y, g);
                    }
                }
            }
            catch (Exception e) {
                global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// Always decodes Buffer and ignores bmp, so a tile held only as a bitmap draws nothing
        /// here.
        /// </summary>
        public bool DrawTile(Graphics g, Point offset) {
            try {
                using (MemoryStream mem = new MemoryStream(this.Buffer))
                using (Bitmap bmp = new Bitmap(mem)) {
                    RTTint.DrawBrightBitmap(bmp, offset.X, offset.Y, g);
                }
            }
            catch (Exception e) {
                global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
            }
            return true;
        }

        public TileList Divide_tile(int magnification) {
            TileList tiles = new TileList();
            return tiles;
        }
    
        // zooms the magnified tile by a factor of magnify
        public Bitmap magnify_bitmap(int magnify) {
            Bitmap newbmp = null;
            try {
                using (MemoryStream mem = new MemoryStream(this.Buffer))
                using (Bitmap bmp = new Bitmap(mem)) {
                    int w = magnify * bmp.Width;
                    int h = magnify * bmp.Height;
                    int difference=0;
                    // These are extra pixels for zoom levels past zoommax: zoomlevel 18 with
                    // zoommax 17 gives 1, and zoomlevel 20 with zoommax 17 gives 3, which is
                    // raised to 5; the image is then drawn 5 px larger than the w×h canvas, and
                    // the overhang is clipped.
                    difference = (global.zoomlevel > global.zoommax) ? global.zoomlevel - global.zoommax : 0;
                    if(difference>2) difference +=2;
                    System.Drawing.Rectangle magrect = new System.Drawing.Rectangle(0, 0, w, h);
                    System.Drawing.Rectangle magrectplus = new System.Drawing.Rectangle(0, 0, w+difference, h+difference);
                    System.Drawing.Rectangle srcrect = new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height);
                    newbmp = new System.Drawing.Bitmap(w, h);
                    using (Graphics g = Graphics.FromImage(newbmp)) {
                        RTTint.DrawBrightBitmap(bmp, magrectplus, srcrect, g);
                    }
                }
            }
            catch (Exception e) {
                global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
            }
            // Null is returned when Buffer cannot be decoded.
            return newbmp;
        }

        /// <summary>
        /// Cuts the source into magnify×magnify pieces, with xpart as the outer loop, so piece
        /// (xpart, ypart) sits at index ypart + magnify*xpart, the same index draw_bitmap_matrix
        /// reads; a 512 px source with magnify 2 gives four 256 px pieces. When magnify is 1 or
        /// less, the list holds the source itself.
        /// </summary>
        public List<Bitmap> split_bitmap(Bitmap source, int magnify) {
            List<Bitmap> bmps = new List<Bitmap>();
            if (magnify <= 1) {
                bmps.Add(source);
                return bmps;
            }
            int difference = (global.zoomlevel > global.zoommax) ? global.zoomlevel - global.zoommax : 0;
            // Integer division drops leftover pixels at the right and bottom edges when the size
            // is not a multiple of magnify.
            int w = (int)source.Width / (int)magnify;
            int h = (int)source.Height / (int)magnify;
            int startx = 0, starty = 0;
            for (int xpart = 0; xpart < magnify; xpart++) {
                startx = xpart * w;
                for (int ypart = 0; ypart < magnify; ypart++) {
                    starty = ypart * h;
                    Bitmap bmp = new Bitmap(w , h);
                    System.Drawing.Rectangle magrectplus = new System.Drawing.Rectangle(startx, starty, w, h);
                    System.Drawing.Rectangle destrect = new System.Drawing.Rectangle(0, 0, w , h);
                    System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
                    try {
                        g.DrawImage(source, destrect, magrectplus, System.Drawing.GraphicsUnit.Pixel);
                    }
                    finally {
                        if (g != null) ((IDisposable)g).Dispose();
                    }
                    bmps.Add(bmp);
                }
            }
            return bmps;
        }

        /// <summary>
        /// The top-left corner is the image centre minus magnify times the offset's distance from
        /// the centre: an 800×600 image with offset (300,200) and magnify 2 gives (200,100), and
        /// piece (1,0) is drawn at x = blocksize + 200. Pieces that do not overlap imgrect are
        /// skipped.
        /// </summary>
        public void draw_bitmap_matrix(Graphics g, List<Bitmap> bmps, int magnify, coord offset, System.Drawing.Rectangle imgrect) {
            coord centre = new coord(0.5 * imgrect.Width, 0.5 * imgrect.Height,0);
            double diffx = magnify * (centre.x - offset.x);
            double diffy = magnify * (centre.y - offset.y);
            coord point = new coord(centre.x - diffx,centre.y - diffy, 0);
            for (int xindex = 0; xindex < magnify; xindex++) {
                for (int yindex = 0; yindex < magnify; yindex++) {
                    int i = yindex + magnify * xindex;
                    Bitmap bmp = bmps[i];
                    int x = xindex * global.blocksize + global.nearest_int(point.x);
                    int y = yindex * global.blocksize + global.nearest_int(point.y);
                    System.Drawing.Rectangle newrect = new Rectangle(x,y,bmp.Width,bmp.Height);
                    if(!Rectangle.Intersect(newrect, imgrect).IsEmpty) {
                        g.DrawImage(bmp, x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same top-left calculation as draw_bitmap_matrix and tests whether a square of
        /// side magnify×blocksize at that corner overlaps imgrect.
        /// </summary>
        public bool Tile_visible(coord offset, System.Drawing.Rectangle imgrect, int magnify) {
            int size = magnify * global.blocksize;
            int btsz = magnify * global.blocksize;
            
            coord centre = new coord(0.5 * imgrect.Width, 0.5 * imgrect.Height, 0);

            double diffx = magnify * (centre.x - offset.x);
            double diffy = magnify * (centre.y - offset.y);

            coord point = new coord(centre.x - diffx, centre.y - diffy, 0);
            int x = global.nearest_int(point.x);
            int y = global.nearest_int(point.y);

            Rectangle newrect = new Rectangle(x,y,size,btsz);
            if (!Rectangle.Intersect(newrect, imgrect).IsEmpty) {
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Returns false only when the tile is off-screen. Otherwise it magnifies, splits and draws
        /// the tile, then disposes the pieces and the magnified bitmap; any exception on the way is
        /// logged and true is still returned.
        /// </summary>
        public bool DrawTile(Graphics g, coord offset, System.Drawing.Rectangle imgrect, int magnify) {
            if (!Tile_visible(offset, imgrect, magnify)) return false;
            try {
                Bitmap bmp = magnify_bitmap(magnify);
                List<Bitmap> bmps = split_bitmap(bmp,magnify);
                draw_bitmap_matrix(g, bmps, magnify, offset, imgrect);
                foreach (Bitmap mbt in bmps) {
                    mbt.Dispose();
                }
                bmps.Clear();
                bmp.Dispose();
            }
            catch (Exception e) {
                global.diagnostic("Exception Stacktrace: " + e.StackTrace + " Message: " + e.Message);
            }
            return true;
        }

        /// <summary>
        /// A tile without encoded bytes never matches, even if it has a bmp, until
        /// convert_bitmap_to_memorystream has run.
        /// </summary>
        public bool HasZoomAndTiletype(int zoom, int tiletype) {
            if (this.bufferlength == 0 || this.Buffer == null) return false;
            return (this.tiletype == tiletype && this.zoom == zoom);
        }

        public bool Exists(int zoom, int x, int y, int tiletype) {
            if (this.bufferlength == 0 || this.Buffer == null) return false;
            // The sum of absolute differences is zero only when all four keys are equal.
            int diff = Math.Abs(this.tiletype - tiletype)
                    + Math.Abs(this.zoom - zoom)
                    + Math.Abs(this.x - x)
                    + Math.Abs(this.y - y);
            return (diff == 0);
        }

        public bool Exists(Tile t) {
            if (this.bufferlength == 0 || this.Buffer == null) return false;
            int diff = Math.Abs(this.tiletype - t.tiletype) 
                    + Math.Abs(this.zoom - t.zoom)
                    + Math.Abs(this.x - t.x)
                    + Math.Abs(this.y - t.y);
            return (diff == 0);
        }

        /// <summary>
        /// Encodes bmp as JPEG into Buffer and releases the bitmap. GetBuffer returns the stream's
        /// whole internal array, which can be longer than the data, so bufferlength takes Length
        /// and readers must respect it. Returns false, leaving Buffer as it was, when there is no
        /// bmp.
        /// </summary>
        public bool convert_bitmap_to_memorystream() {
            if (this.bmp == null) return false;
            try {
                MemoryStream mem = new MemoryStream();
                this.bmp.Save(mem, ImageFormat.Jpeg);
                this.Buffer = mem.GetBuffer();
                this.bufferlength = (int)mem.Length;
                this.bmp.Dispose();
                this.bmp = null;
                mem.Close();
            }
            catch {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Writes a record of five Int32 values (zoom, x, y, tiletype, length) followed by the
        /// bytes; read_tile reads the same order, so the two must change together. Nothing is
        /// written when the tile has no data.
        /// </summary>
        public bool write_tile(BinaryWriter bw) {
            convert_bitmap_to_memorystream();
            if (this.bufferlength == 0) {
                return false;
            }
            try {
                bw.Write(this.zoom);
                bw.Write(this.x);
                bw.Write(this.y);
                bw.Write(this.tiletype);
                bw.Write(this.bufferlength);
                bw.Write(this.Buffer, 0, this.bufferlength);
                global.diagnostic(String.Format("zoom {0} x {1} y {2} tiletye {3} bufferlength {4}", this.zoom, this.x, this.y, this.tiletype, this.bufferlength));
            }
            catch (Exception e) {
                System.Windows.Forms.MessageBox.Show("There appears to be an error writing a tile. Exception: " + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// On failure, the fields already read keep their new values.
        /// </summary>
        public bool read_tile(BinaryReader br) {
            try {
                this.zoom = br.ReadInt32();
                this.x = br.ReadInt32();
                this.y = br.ReadInt32();
                this.tiletype = br.ReadInt32();
                this.bufferlength = br.ReadInt32();
                this.Buffer = br.ReadBytes(this.bufferlength);
            }
            catch (Exception e) {
                System.Windows.Forms.MessageBox.Show("There appears to be an error reading a tile. Exception: " + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Describes the tile passed in, not this tile.
        /// </summary>
        public string diagnostic(Tile t) {
            string s = "zoom: " + t.zoom.ToString()
                 + " x: " + t.x.ToString()
                 + " y: " + t.y.ToString()
                 + " type: " + t.tiletype.ToString()
                 + " blank: " + t.blank.ToString();
            return s;
        }

        public void diagnosecompare(Tile tcomp) {
            global.diagnostic("Testing this: " +  diagnostic(this) + " against: " + diagnostic(tcomp) + " result: " + this.Exists(tcomp).ToString());
        }

        /// <summary>
        /// Creates bmp on first need as a white blocksize×blocksize square; returns false and
        /// leaves bmp null if creation fails.
        /// </summary>
        private bool has_bitmap() {
            try {
                if (this.bmp == null) {
                    this.bmp = new Bitmap(global.blocksize, global.blocksize);
                    using (Graphics g = Graphics.FromImage((Image)this.bmp)) {
                        g.Clear(Color.White);
                    }
                }
                return true;
            }
            catch (Exception) {
                this.bmp = null;
                return false;
            }
        }

        /// <summary>
        /// Offsets must lie inside the bitmap, or Bitmap.SetPixel throws; nothing here catches
        /// that.
        /// </summary>
        public void SetPixel(int tile_x_offset, int tile_y_offset, Color col) {
            if (has_bitmap()) {
                this.bmp.SetPixel(tile_x_offset, tile_y_offset, col);
            }
        }
    }

    /// <summary>
    /// A list of tiles whose lookups are linear scans that compare the four keys through
    /// Tile.Exists.
    /// </summary>
    public class TileList : List<Tile> {
        /// <summary>
        /// Only the first tile is checked, so the answer holds for the list only if all its tiles
        /// share one zoom and type.
        /// </summary>
        public bool HasZoomAndTiletype(int zoom, int tiletype) {
            if (this.Count == 0) return false;
            return this[0].HasZoomAndTiletype(zoom, tiletype);
        }

        public bool Exists(int zoom, int x, int y, int tiletype) {
            foreach (Tile t in this) {
                if (t.Exists(zoom, x, y, tiletype)) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the first match, or -1 when there is none.
        /// </summary>
        public int Exists(Tile T) {
            foreach (Tile t in this) {
                if (t.Exists(T)) {
                    return this.IndexOf(t);
                }
            }
            return -1;
        }

        /// <summary>
        /// The check runs on the incoming tile, so a tile with no encoded bytes matches nothing and
        /// is always added.
        /// </summary>
        public bool Add_if_new(Tile t) {
            foreach (Tile T in this) {
                if (t.Exists(T)) {
                    return false;
                }
            }
            this.Add(t);
            return true;
        }

        public void AddBestRange(List<Tile> newrange) {
            int existpos;
            foreach (Tile t in newrange) {
                existpos = Exists(t);
                if (existpos < 0) Add(t);
                else {
                    // The blank tile is not removed, so both stay in the list and Exists still
                    // returns the index of the earlier, blank one.
                    if (this[existpos].blank) Add(t);
                }
            }
        }

        public void diagnostic(Tile T) {
            global.diagnostic("Looking for:-");
            global.diagnostic(T.diagnostic(T));
            global.diagnostic("in: ");
            foreach (Tile t in this) {
                global.diagnostic(t.diagnostic(t));
            }
        }

        /// <summary>
        /// Disposes any bitmaps before emptying the list; the Buffers are simply dropped.
        /// </summary>
        public void clear_tiles() {
            foreach (Tile t in this) {
                if (t.bmp != null)
                    t.bmp.Dispose();
            }
            this.Clear();
        }

        /// <summary>
        /// Tiles without a bmp are left unchanged.
        /// </summary>
        public void convert_bitmap_to_memorystream() {
            foreach (Tile t in this) {
                t.convert_bitmap_to_memorystream();
            }
        }

    }

}
