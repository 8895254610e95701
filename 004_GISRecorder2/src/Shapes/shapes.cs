/*
 * Reads and writes ESRI-style shapefiles: the main .shp file and its .shx index. Shapes are held
 * as objects of a class family rooted at ShapeNull, and a loaded file with its .dbf table can be
 * turned into KML placemarks. ShapeList owns the shapes, the overall bound and the main header. To
 * read, it opens a ShapeReader, reads the 100-byte main header, then for each record reads the
 * record header, builds the subclass that matches the shape type and lets that subclass read its
 * own body through FillObject. To write, it goes the other way: a header, then for each shape a
 * record header and the SaveObject body, then seeks back to patch the lengths and collects offsets
 * for the index file. Every reader and writer method takes an order argument that picks the byte
 * order: header integers are big-endian and bodies are little-endian.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Collections;
using System.Drawing;
using GISRecorder2;




namespace Shapes
{
    /// <summary>
    /// Container for the nested reader, writer, shape and list types, and for the numeric
    /// shape-type codes they all switch on.
    /// </summary>
    public class shapes
    {
        const Int32 IOBuffSize = 60000;

        /// <summary>
        /// Shape-type codes as stored in the main header and in each record. The Z variants are the
        /// base code plus 10 and the M variants the base code plus 20. Load_in_shapelist relies on
        /// this with t % 10: for example 13 % 10 = 3 and 25 % 10 = 5.
        /// </summary>
        const Int32 tShapeNull = 0;      //empty
        const Int32 tShapePoint = 1;     //ArcView shape types
        const Int32 tShapeArc = 3;
        const Int32 tShapePOlygon = 5;
        const Int32 tShapeMultiPoint = 8;
        const Int32 tShapePointz = 11;
        const Int32 tShapePolylineZ = 13;
        const Int32 tShapePolygonZ = 15;
        const Int32 tShapeMultiPointZ = 18;
        const Int32 tShapePointM = 21;
        const Int32 tShapePolyLineM = 23;
        const Int32 tShapePolyGonM = 25;
        const Int32 tShapeMultiPointM = 28;
        const Int32 tShapeMultiPatch = 31;

        const Int32 ExtractPoint = 1;
        const Int32 ExtractLine = 2;

        const Int32 donothing = 0;      //writemode choice
        const Int32 docoords = 1;
        const Int32 dolines = 2;
        const Int32 dogroups = 3;

        /// <summary>
        /// These match the order argument of the ShapeReader and ShapeWriter methods. 0 keeps the
        /// bytes as BitConverter gives them, and 1 (any nonzero value) reverses them.
        /// </summary>
        const Int32 LittleEndian = 0;
        const Int32 BigEndian = 1;

        const int ShapeLabelOff = 1000000;
        const int AttribLabelOff = 50000;

        public shapes()
        { }

        /// <summary>
        /// Holds the shapes of one file in record order, together with the main header, the overall
        /// bound, and the index entries from the last write. Position in shapelist is also the row
        /// number used to match the .dbf table in Load_in_shapelist.
        /// </summary>
        public class ShapeList
        {
            /// <summary>
            /// Filled by ReadShapeFile and ReadShapeHeader. Both write methods overwrite its type,
            /// bound, codes and length before writing it out.
            /// </summary>
            public mainheaderrec mainheader;
            /// <summary>
            /// Both average properties are only meaningful after Load_in_shapelist, which resets,
            /// sums and divides them.
            /// </summary>
            public int average_position_count { get { return avepos_count; } }
            public EarthCoordinate average_position { get { return avepos; } }
            /// <summary>
            /// Set by every read or write attempt: true when that attempt's stream opened.
            /// </summary>
            public Boolean valid = false;

            public string filename = "";
            public string Shapename = "";
            public string pointname = "";
            public int pointindex = -1;
            private EarthCoordinate avepos = new EarthCoordinate(0,0,0);
            private int avepos_count = 0;

            /// <summary>
            /// Reader kept open between LoadAndReadShape calls, and null whenever no file is open.
            /// ReadShapeFile closes it and sets it back to null when done.
            /// </summary>
            ShapeReader sr = null;
            ShapeWriter sw = null;
            /// <summary>
            /// Overall extent. ReadShapeFile replaces it with the header's box, AddShape and the
            /// CreateShapeFrom methods feed new shapes into it, and RecalcBound rebuilds it from
            /// scratch.
            /// </summary>
            public rboxrec bound = new rboxrec();
            public ArrayList shapelist = new ArrayList(100);
            /// <summary>
            /// One offset/length pair per record written by WriteShapeFile or
            /// WriteShapeFileDirectly. The index writers read it, so an index must be written after
            /// the shapes in the same session.
            /// </summary>
            public List<ShapeIndexObject> Indices = new List<ShapeIndexObject>();
            
            /// <summary>
            /// Shapename is the bare file name, for example "roads" from a path ending in
            /// "roads.shp". The list starts empty with a fresh bound.
            /// </summary>
            public ShapeList(string filename)
            {

                initbound();
                this.filename = filename;
                this.Shapename = Path.GetFileNameWithoutExtension(filename);

            }
            public ShapeList()
            {

                initbound();
                this.filename = "";
                this.Shapename = "";

            }


            public bool isvalid
            {
                get
                {
                    return valid;
                }
            }
            
            /// <summary>
            /// Reads the next record header from sr and returns an empty shape of the matching
            /// subclass with that header copied in. The body is not read yet. sr must be open and
            /// positioned at a record start. An unknown type code returns null.
            /// </summary>
            public ShapeNull CreateShape()
            {
                recordheaderrec rhead = new recordheaderrec();
                ShapeNull shape = null;

                rhead = sr.ReadRecordHeader();

                switch (rhead.shapetype)
                {
                    case tShapeNull: //tShapeNull
                        shape = new ShapeNull();
                        break;
                    case tShapePoint: //tShapePoint
                        shape = new ShapePoint();
                        break;
                    case tShapeArc: //tShapeArc
                        shape = new ShapePolyline();
                        break;
                    case tShapePOlygon: //tShapePOlygon
                        shape = new ShapePolygon();
                        break;
                    case tShapeMultiPoint: //tShapeMultiPoint
                        shape = new ShapeMultipoint();
                        break;
                    case tShapePointz: //tShapePointz
                        shape = new ShapePointZ();
                        break;
                    case tShapePolylineZ: //tShapePolylineZ
                        shape = new ShapePolylineZ();
                        break;
                    case tShapePolygonZ: //tShapePolygonZ
                        shape = new ShapePolygonZ();
                        break;
                    case tShapeMultiPointZ: //tShapeMultiPointZ
                        shape = new ShapeMultipointZ();
                        break;
                    case tShapePointM: //tShapePointM
                        shape = new ShapePointM();
                        break;
                    case tShapePolyLineM: //tShapePolyLineM
                        shape = new ShapePolylineM();
                        break;
                    case tShapePolyGonM: //tShapePolyGonM
                        shape = new ShapePolygonM();
                        break;
                    case tShapeMultiPointM: //tShapeMultiPointM
                        shape = new ShapeMultipointM();
                        break;
                    case tShapeMultiPatch: //tShapeMultiPatch
                        shape = new ShapeMultiPatch();
                        break;
                    default:
                        break;

                }


                //fill in record header

                if (shape != null)
                {
                    // The copied label and length let the shape carry its record number and
                    // content length in words.
                    shape.rhead.lable = rhead.lable;
                    shape.rhead.length = rhead.length;
                    shape.rhead.shapetype = rhead.shapetype;

                }

                return shape;



            }

            /// <summary>
            /// pbox receives the box read from the record body, or the zero-size box around a point
            /// for point types.
            /// </summary>
            public ShapeNull GetNextShape(ref rboxrec pbox)
            {
                ShapeNull shape =null;


                shape = CreateShape();
                if (shape == null)
                    return null;

                
                //fill in Object
                if (!shape.FillObject(sr, ref pbox))
                {
                    // Null comes back both for an unknown type and for a body that fails to read,
                    // so ReadShapeFile stops either way.
                    return null;
                }

                return shape;

            }
            /// <summary>
            /// An index outside 0..Count-1 shows a message box and returns null rather than
            /// throwing.
            /// </summary>
            public ShapeNull GetShapeAtIndex(int index)
            {
                ShapeNull shape = null;
                if (index < 0 || index >= shapelist.Count)
                {
                    MessageBox.Show("Shape index out of bounds");
                    return shape;
                }
                shape = (ShapeNull)shapelist[index];
                return shape;
            }

            /// <summary>
            /// Builds one shape from the layout ToByteFormat produces: a little-endian shape-type
            /// integer followed directly by the SaveObject body, with no record header. It returns
            /// false only for an unknown type code.
            /// </summary>
            public bool CreateShapeFromByteArray(byte[] data)
            {
                ShapeReader reader = new ShapeReader(data);
                recordheaderrec rhead = new recordheaderrec();
                ShapeNull shape = null;

                // Order 0 reads the type as stored, matching the way ToByteFormat writes it.
                rhead.shapetype = reader.ReadInteger(0);


                switch (rhead.shapetype)
                {
                    case tShapeNull: //tShapeNull
                        shape = new ShapeNull();
                        break;
                    case tShapePoint: //tShapePoint
                        shape = new ShapePoint();
                        break;
                    case tShapeArc: //tShapeArc
                        shape = new ShapePolyline();
                        break;
                    case tShapePOlygon: //tShapePOlygon
                        shape = new ShapePolygon();
                        break;
                    case tShapeMultiPoint: //tShapeMultiPoint
                        shape = new ShapeMultipoint();
                        break;
                    case tShapePointz: //tShapePointz
                        shape = new ShapePointZ();
                        break;
                    case tShapePolylineZ: //tShapePolylineZ
                        shape = new ShapePolylineZ();
                        break;
                    case tShapePolygonZ: //tShapePolygonZ
                        shape = new ShapePolygonZ();
                        break;
                    case tShapeMultiPointZ: //tShapeMultiPointZ
                        shape = new ShapeMultipointZ();
                        break;
                    case tShapePointM: //tShapePointM
                        shape = new ShapePointM();
                        break;
                    case tShapePolyLineM: //tShapePolyLineM
                        shape = new ShapePolylineM();
                        break;
                    case tShapePolyGonM: //tShapePolyGonM
                        shape = new ShapePolygonM();
                        break;
                    case tShapeMultiPointM: //tShapeMultiPointM
                        shape = new ShapeMultipointM();
                        break;
                    case tShapeMultiPatch: //tShapeMultiPatch
                        shape = new ShapeMultiPatch();
                        break;
                    default:
                        break;

                }


                //fill in record header

                if (shape != null)
                {
                    // The provisional label is the shape's future list position, starting at 0.
                    // The write methods renumber every shape from 1 anyway, and the length stays 0
                    // until a write measures it.
                    shape.rhead.lable = shapelist.Count;
                    shape.rhead.length = 0;
                    shape.rhead.shapetype = rhead.shapetype;
                    rboxrec bx = new rboxrec();
                    // The FillObject result is not checked. bx ends up holding the box read from
                    // the body, and that is what gets passed to bound.update.
                    shape.FillObject(reader, ref bx);
                    bound.update(bx);
                }
                else
                    return false;

                shapelist.Add(shape);
                return true;
            }

            /// <summary>
            /// Builds one shape of shape_type from coordinate lists, one inner list per part.
            /// Points keep only the first coordinate of the first part, multipoints flatten all
            /// parts, and poly types keep one part per inner list. It returns false only for an
            /// unknown type code.
            /// </summary>
            public bool CreateShapeFromCoordList(List<List<coord>> coords,int shape_type)
            {
                recordheaderrec rhead = new recordheaderrec();
                ShapeNull shape = null;

                rhead.shapetype = shape_type;


                switch (rhead.shapetype)
                {
                    case tShapeNull: //tShapeNull
                        shape = new ShapeNull();
                        break;
                    case tShapePoint: //tShapePoint
                        shape = new ShapePoint();
                        break;
                    case tShapeArc: //tShapeArc
                        shape = new ShapePolyline();
                        break;
                    case tShapePOlygon: //tShapePOlygon
                        shape = new ShapePolygon();
                        break;
                    case tShapeMultiPoint: //tShapeMultiPoint
                        shape = new ShapeMultipoint();
                        break;
                    case tShapePointz: //tShapePointz
                        shape = new ShapePointZ();
                        break;
                    case tShapePolylineZ: //tShapePolylineZ
                        shape = new ShapePolylineZ();
                        break;
                    case tShapePolygonZ: //tShapePolygonZ
                        shape = new ShapePolygonZ();
                        break;
                    case tShapeMultiPointZ: //tShapeMultiPointZ
                        shape = new ShapeMultipointZ();
                        break;
                    case tShapePointM: //tShapePointM
                        shape = new ShapePointM();
                        break;
                    case tShapePolyLineM: //tShapePolyLineM
                        shape = new ShapePolylineM();
                        break;
                    case tShapePolyGonM: //tShapePolyGonM
                        shape = new ShapePolygonM();
                        break;
                    case tShapeMultiPointM: //tShapeMultiPointM
                        shape = new ShapeMultipointM();
                        break;
                    case tShapeMultiPatch: //tShapeMultiPatch
                        shape = new ShapeMultiPatch();
                        break;
                    default:
                        break;

                }


                //fill in record header

                if (shape != null)
                {
                    shape.rhead.lable = shapelist.Count;
                    shape.rhead.length = 0;
                    shape.rhead.shapetype = rhead.shapetype;
                    // For a null shape this fills in nothing, but the shape is still added below.
                    shape.FillObject(coords);
                    bound.update(shape.bound);
                }
                else
                    return false;

                shapelist.Add(shape);
                return true;
            }
            
            /// <summary>
            /// Loads a whole .shp into shapelist and then closes the file. sr is left null on every
            /// return path. If any record fails, it returns false with the records read so far left
            /// in the list.
            /// </summary>
            public bool ReadShapeFile(string filename)
            {
                this.filename = filename;

                sr = new ShapeReader(filename);
                // The file-name constructor catches open errors and shows a message, leaving r
                // null. That null r is what marks failure here.
                valid = (sr.r != null);
                if (!valid)
                {
                    sr = null;
                    return false;
                }

                // Cleared so that reading a second file replaces the shapes rather than appending
                // to them.
                shapelist.Clear();

                mainheader = sr.ReadMainHeader();
                // The overall bound comes from the header as read, not from the shapes.
                bound = new rboxrec(mainheader.bound);

                    rboxrec pbox = new rboxrec();


                    ShapeNull shape = null;
                    // PeekChar returns -1 at end of stream, so the loop ends once no bytes remain
                    // after the last record.
                    while (sr.r.PeekChar() >= 0)
                    {

                        // Each record gets a fresh box so one record's box is never reused for the
                        // next.
                        pbox = new rboxrec();
                        shape = GetNextShape(ref pbox);
                        if (shape == null)
                        {
                            sr.closestreams();
                            sr = null;
                            return false;
                        }

                        shapelist.Add(shape);


                    }

                    sr.closestreams();
                    sr = null;


                    return true;
           

                
            }
            /// <summary>
            /// Returns one entry per record: the list of parts from that shape's Exploded. Null
            /// shapes give null entries, and a failed read gives an empty outer list. Entry i
            /// belongs to record i and to .dbf row i.
            /// </summary>
            public List<List<List<coord>>> ReadShapeFile_exploded(string filename)
            {
                List<List<List<coord>>> parts = new List<List<List<coord>>>();
                if (!ReadShapeFile(filename))
                    return parts;

                List<List<coord>> exploded;
                foreach (ShapeNull shape in shapelist)
                {
                    exploded = shape.Exploded();
                    parts.Add(exploded);


                }
                return parts;



            }
            /// <summary>
            /// Shows a message box naming this.filename, whichever path was actually being written.
            /// </summary>
            public void ReportWriteError(string error)
            {
                MessageBox.Show("An error has been detected trying to write the file: " + filename + ". The exception report is:- " + error);


            }
            
            /// <summary>
            /// Writes shapelist as a .shp at this.filename and then writes the index next to it. It
            /// writes the header first with the length still unknown, then the records, and finally
            /// seeks back to rewrite the header with the length in 16-bit words.
            /// </summary>
            public Boolean WriteShapeFile(string pdnfile)
            {
                string directory = this.Shapename;
                string filename = this.filename;
                Indices.Clear();

                sw = new ShapeWriter(filename);
                valid = (sw.w != null);
                // The ShapeWriter constructor does not catch open errors, so a failed open throws
                // before this check is reached.
                if (!valid)
                {
                    sw = null;
                    return false;
                }

                // With no shapes this returns false after the file has already been created empty.
                if (shapelist.Count == 0)
                    return false;


                // The header type is taken from the first shape only, and the other shapes' types
                // are not compared against it.
                mainheader.shapetype = ((ShapeNull)shapelist[0]).rhead.shapetype;
                mainheader.bound = new rboxrec(bound.mincoord.x, bound.mincoord.y, bound.maxcoord.x, bound.maxcoord.y);
                // 9994 and version 1000 are the values the shapefile format fixes. ReadMainHeader
                // rejects any other file code.
                mainheader.filecode = 9994;
                mainheader.version = 1000;
                // The five integers after the file code are written as zeros.
                mainheader.unused1 = new int[5];
                mainheader.errorcode = 0;

                string error = sw.WriteMainHeader(mainheader);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                //write all records

                int pos = 50;
                int lable = 0;
                foreach (ShapeNull shape in shapelist)
                {



                    // Byte offset where this record's header starts, used to seek back to it and
                    // for the index entry.
                    int startpos = (int)sw.w.BaseStream.Position;

                    // Records are renumbered from 1 in list order, whatever labels the shapes held
                    // before.
                    shape.rhead.lable = ++lable;
                    // Placeholder length: the real length is only known once the body has been
                    // written.
                    shape.rhead.length = 0;
                    error = sw.WriteRecordHeader(shape.rhead);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;
                    }
                    error = shape.SaveObject(ref sw);
                      if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;
                    }

                    int stoppos = (int)sw.w.BaseStream.Position;
                    // The record header proper is 8 bytes, and the shape type written with it
                    // counts as content. For a point, 8 + 4 + 16 = 28 bytes are written, so the
                    // content length is 20 bytes.
                    int rewritelength = stoppos - startpos - 8; //the rhead record length is in bytes
                    // Bytes are halved to words, so 20 bytes gives 10.
                    shape.rhead.length = rewritelength >> 1;        //the rhead record length has to be in word format.

                    // Rewriting the same 12-byte header at the same place only changes the length
                    // field.
                    sw.w.Seek(startpos, SeekOrigin.Begin);      //seek to the beginning of the record and write record length
                    error = sw.WriteRecordHeader(shape.rhead);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;
                    }
                    // Returns to the end of this record so the next one is appended after it.
                    sw.w.Seek(stoppos, SeekOrigin.Begin);   //get ready for next record

                    // The index stores the offset in words, so a first record at byte 100 is
                    // entered as 50.
                    startpos = startpos >> 1;               //make it a word index
                    ShapeIndexObject index = new ShapeIndexObject(startpos, shape.rhead.length);
                    this.Indices.Add(index);
                    
                    
                
         
                    // Each record adds its content words plus 4 for the 8-byte header. For one
                    // point record, 50 + 10 + 4 = 64 words, which is 128 bytes.
                    pos += (shape.rhead.length + 4);

                }



                // The final word count goes into the header, which is rewritten at byte 0.
                mainheader.filelength = pos;
                sw.w.Seek(0, SeekOrigin.Begin);
                error = sw.WriteMainHeader(mainheader);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;
                }

                //save index file separately.
                sw.w.Close();
 

                // The .shp is closed before the index is written from the Indices just collected.
                WriteIndexFile(pdnfile);


                return true;

            }
            /// <summary>
            /// Same record-writing sequence as WriteShapeFile, but to the given path and without
            /// writing the index. A caller wanting the .shx calls WriteIndexFileDirectly
            /// afterwards, which reads the Indices filled here.
            /// </summary>
            public Boolean WriteShapeFileDirectly(string shpfile)
            {
                string filename = shpfile;
                Indices.Clear();
                
                sw = new ShapeWriter(filename);
                valid = (sw.w != null);
                if (!valid)
                {
                    sw = null;
                    return false;
                }

                if (shapelist.Count == 0)
                    return false;


                mainheader.shapetype = ((ShapeNull)shapelist[0]).rhead.shapetype;
                mainheader.bound = new rboxrec(bound.mincoord.x, bound.mincoord.y, bound.maxcoord.x, bound.maxcoord.y);
                mainheader.filecode = 9994;
                mainheader.version = 1000;
                mainheader.unused1 = new int[5];
                mainheader.errorcode = 0;

                string error = sw.WriteMainHeader(mainheader);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                //write all records

                int pos = 50;
                int lable = 0;
                foreach (ShapeNull shape in shapelist)
                {



                    int startpos = (int)sw.w.BaseStream.Position;

                    shape.rhead.lable = ++lable;
                    shape.rhead.length = 0;
                    error = sw.WriteRecordHeader(shape.rhead);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;
                    }
                    error = shape.SaveObject(ref sw);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;
                    }

                    int stoppos = (int)sw.w.BaseStream.Position;
                    int rewritelength = stoppos - startpos - 8; //the rhead record length is in bytes
                    shape.rhead.length = rewritelength >> 1;        //the rhead record length has to be in word format.

                    sw.w.Seek(startpos, SeekOrigin.Begin);      //seek to the beginning of the record and write record length
                    error = sw.WriteRecordHeader(shape.rhead);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;
                    }
                    sw.w.Seek(stoppos, SeekOrigin.Begin);   //get ready for next record

                    startpos = startpos >> 1;               //make it a word index
                    ShapeIndexObject index = new ShapeIndexObject(startpos, shape.rhead.length);
                    this.Indices.Add(index);



                    pos += (shape.rhead.length + 4);

                }



                mainheader.filelength = pos;
                sw.w.Seek(0, SeekOrigin.Begin);
                error = sw.WriteMainHeader(mainheader);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;
                }

                // ShapeWriter.Close flushes the file stream before closing it.
                sw.Close();


                return true;

            }

            /// <summary>
            /// Writes the .shx for this.filename, with its extension changed by the index-file
            /// ShapeWriter constructor. The layout is a 100-byte header shaped like the main
            /// header, then one 8-byte big-endian offset/length pair in words per entry in Indices.
            /// </summary>
            public Boolean WriteIndexFile(string pdnfile)
            {
                string directory = this.Shapename;
                string filename = this.filename;

                sw = new ShapeWriter(filename,true);
                valid = (sw.w != null);
                if (!valid)
                {
                    sw = null;
                    return false;
                }

                if (shapelist.Count == 0)
                    return false;

                // As in the .shp header, the type comes from the first shape.
                int type = ((ShapeNull)shapelist[0]).rhead.shapetype;

                int data_code = 9994;
                string error = sw.WriteInteger(data_code, 1);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                // File code followed by five zero integers, all big-endian, which is the same
                // 24-byte prefix as the main header.
                for (int i = 0; i <= 4; i++)
                {
                    error = sw.WriteInteger(0, 1);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;

                    }
                }

                // Length in words: 50 for the header plus 4 per 8-byte entry. Three records give
                // 62 words, which is 124 bytes, or 100 + 3 × 8.
                int filelength = 50 + 4 * Indices.Count;
                error = sw.WriteInteger(filelength, 1);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }


                error = sw.WriteInteger(1001, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteInteger(type, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                // The box is written from this.bound in the order min x, min y, max x, max y.
                error = sw.WriteDouble(bound.mincoord.x, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteDouble(bound.mincoord.y, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteDouble(bound.maxcoord.x, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteDouble(bound.maxcoord.y, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                // Both Z-range slots are written from bound.mincoord.z. Two zero doubles then fill
                // the M range, which completes the 100 bytes.
                error = sw.WriteDouble(bound.mincoord.z, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteDouble(bound.mincoord.z, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                for (int i = 0; i <= 1; i++)
                {
                    error = sw.WriteDouble(0, 0);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;

                    }
                }

                // Entries follow the order of the last write, so entry i points at record i + 1.
                foreach (ShapeIndexObject index in this.Indices)
                {
                    error = sw.WriteInteger(index.offset, 1);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;

                    }
                    error = sw.WriteInteger(index.length, 1);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;

                    }

                }


                sw.w.Close();

                return true;

            }
            /// <summary>
            /// Same .shx layout as WriteIndexFile, but at the given path. ShapeWriter still forces
            /// the .shx extension, version 1000 is written, and the stream is flushed before
            /// closing.
            /// </summary>
            public Boolean WriteIndexFileDirectly(string shxfile)
            {

                string directory = "";
                string filename = shxfile;

                sw = new ShapeWriter(filename, true);
                valid = (sw.w != null);
                if (!valid)
                {
                    sw = null;
                    return false;
                }

                if (shapelist.Count == 0)
                    return false;

                int type = ((ShapeNull)shapelist[0]).rhead.shapetype;

                int data_code = 9994;
                string error = sw.WriteInteger(data_code, 1);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                for (int i = 0; i <= 4; i++)
                {
                    error = sw.WriteInteger(0, 1);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;

                    }
                }

                int filelength = 50 + 4 * Indices.Count;
                error = sw.WriteInteger(filelength, 1);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }


                error = sw.WriteInteger(1000, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteInteger(type, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteDouble(bound.mincoord.x, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteDouble(bound.mincoord.y, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteDouble(bound.maxcoord.x, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteDouble(bound.maxcoord.y, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteDouble(bound.mincoord.z, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                error = sw.WriteDouble(bound.mincoord.z, 0);
                if (error.Length > 0)
                {
                    sw.w.Close();
                    ReportWriteError(error);
                    return false;

                }

                for (int i = 0; i <= 1; i++)
                {
                    error = sw.WriteDouble(0, 0);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;

                    }
                }

                foreach (ShapeIndexObject index in this.Indices)
                {
                    error = sw.WriteInteger(index.offset, 1);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;

                    }
                    error = sw.WriteInteger(index.length, 1);
                    if (error.Length > 0)
                    {
                        sw.w.Close();
                        ReportWriteError(error);
                        return false;

                    }

                }
                sw.w.Flush();
                sw.w.Close();

                return true;

            }

            /// <summary>
            /// Writes a one-line WKT projection for geographic WGS 84 coordinates in degrees. It
            /// returns true whatever WriteTextListToFile does.
            /// </summary>
            public bool WriteWGS84ProjectFile(string prjfile)
            {
                string prjstr = "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\",SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]]";
                List<string> lines = new List<string>();
                lines.Add(prjstr);
                @global.WriteTextListToFile(prjfile, lines);
                return true;

            }

            /// <summary>
            /// Copies the corners of mainheader.bound, so the result reflects the last header read
            /// or the last RecalcBound, not AddShape updates.
            /// </summary>
            public rboxrec getextents()
            {
                rboxrec ext = new rboxrec();
                ext.mincoord = this.mainheader.bound.mincoord;
                ext.maxcoord = this.mainheader.bound.maxcoord;
                return ext;

            }
            
            public mainheaderrec ReadShapeHeader()
            {
                // The stream is rewound before and after reading, so the next record read starts
                // again at the file's first byte.
                // With no file open, a reader is opened from filename for this read only.
                ShapeReader reader = sr ?? new ShapeReader(filename);
                // FS is null for a byte-array reader or a failed open, and in that case the header
                // from an earlier read is returned unchanged.
                if (reader.FS == null)
                    return mainheader;
                reader.FS.Seek(0, SeekOrigin.Begin);
                mainheader = reader.ReadMainHeader();
                reader.FS.Seek(0, SeekOrigin.Begin);
                if (reader != sr)
                    reader.closestreams();

                return mainheader;
            }

            /// <summary>
            /// Reads one record per call from a reader that stays open, so repeated calls walk the
            /// file in order. Point types are read whole here. Other types have their box read here
            /// and then their body filled with avoidgettingbounds set, so the box is not read
            /// twice.
            /// </summary>
            public ShapeNull LoadAndReadShape(rboxrec worldbox)
            {
                recordheaderrec rhead = new recordheaderrec();
                ShapeNull originalshape = null;

                rboxrec rbox = new rboxrec();

                // With no file open, the file is opened from filename and read on from its first
                // record; it stays open for the next call.
                if (sr == null)
                {
                    sr = new ShapeReader(filename);
                    // The header read only moves the stream to the first record, and its result is
                    // discarded.
                    sr.ReadMainHeader();
                }
                rhead = sr.ReadRecordHeader();
                int mode = rhead.shapetype;


                //point shapes carry no bounding box, so they are read directly.

                switch (mode)
                {
                    // A null record's content is only its type, so after returning null the stream
                    // already sits at the next record.
                    case 0: //tShapeNull
                        return null;
                    case 1: //tShapePoint
                        originalshape = new ShapePoint();
                        originalshape.FillObject(sr, ref rbox);
                        break;
                    case 11: //tShapePointZ
                        originalshape = new ShapePointZ();
                        originalshape.FillObject(sr, ref rbox);
                        break;
                    case 21: //tShapePointM
                        originalshape = new ShapePointM();
                        originalshape.FillObject(sr, ref rbox);
                        break;
                }

                if (originalshape != null)
                {
                    originalshape.rhead.lable = rhead.lable;
                    originalshape.rhead.length = rhead.length;
                    originalshape.rhead.shapetype = rhead.shapetype;
                    return originalshape;
                }


                // For every non-point code the box is consumed here, including codes that then
                // yield no shape.
                rbox = sr.ReadBox();

                switch (mode)
                {
                    case 3: //tShapeArc
                        originalshape = new ShapePolyline();
                        break;
                    // Codes 4, 14 and 24 are not shape types and give null, as the default does.
                    case 4:
                        originalshape = null;
                        break;
                    case 5: //tShapePOlygon
                        originalshape = new ShapePolygon();
                        break;
                    case 8: //tShapeMultiPoint
                        originalshape = new ShapeMultipoint();
                        break;
                    case 13: //tShapePolylineZ
                        originalshape = new ShapePolylineZ();
                        break;
                    case 14:
                        originalshape = null;
                        break;
                    case 15: //tShapePolygonZ
                        originalshape = new ShapePolygonZ();
                        break;
                    case 18: //tShapeMultiPointZ
                        originalshape = new ShapeMultipointZ();
                        break;
                    case 23: //tShapePolyLineM
                        originalshape = new ShapePolylineM();
                        break;
                    case 24:
                        originalshape = null;
                        break;
                    case 25: //tShapePolyGonM
                        originalshape = new ShapePolygonM();
                        break;
                    case 28: //tShapeMultiPointM
                        originalshape = new ShapeMultipointM();
                        break;
                    case 31: //tShapeMultiPatch
                        originalshape = new ShapeMultiPatch();
                        break;
                    default:
                        break;

                }


                if (originalshape == null)
                    return null;

                //fill in record header

                originalshape.rhead.lable = rhead.lable;
                originalshape.rhead.length = rhead.length;
                originalshape.rhead.shapetype = rhead.shapetype;
                    //fill in bound
                originalshape.bound = new rboxrec(rbox);
                    //fill all
                originalshape.avoidgettingbounds = true;
                    //fill in Object
                originalshape.FillObject(sr, ref rbox);
                originalshape.avoidgettingbounds = false;

                return originalshape;

            }
            
            /// <summary>
            /// Appends the shape, feeds its bound into the overall bound, and returns its index.
            /// </summary>
            public int AddShape(ShapeNull newshape)
            {

                shapelist.Add(newshape);
                bound.update(newshape.bound);
                return shapelist.Count - 1;
            }
            /// <summary>
            /// The overall bound is not shrunk; RecalcBound rebuilds it.
            /// </summary>
            public bool DeleteShape(int index)
            {
                if (index < 0 || index >= shapelist.Count)
                    return false;
                shapelist.RemoveAt(index);
                return true;

            }
            /// <summary>
            /// Keeps the list position, which is the .dbf row, and leaves the overall bound
            /// unchanged.
            /// </summary>
            public Boolean ReplaceShape(ShapeNull editedshape, int index)
            {

                if (index < 0 || index >= shapelist.Count)
                    return false;
                shapelist.RemoveAt(index);
                shapelist.Insert(index, editedshape);
                return true;
            }
            
            public void initbound()
            {
                bound = new rboxrec();
            }

            public void updateboundbyrect(rboxrec box)
            {
                updatebound(box.mincoord);
                updatebound(box.maxcoord);
            }
            /// <summary>
            /// Only widens the box in x and y and never narrows it; z is ignored.
            /// </summary>
            public void updatebound(coord c)
            {

                if (c.x < bound.mincoord.x)
                    bound.mincoord.x = c.x;
                if (c.y < bound.mincoord.y)
                    bound.mincoord.y = c.y;
                if (c.x > bound.maxcoord.x)
                    bound.maxcoord.x = c.x;
                if (c.y > bound.maxcoord.y)
                    bound.maxcoord.y = c.y;


            }

            /// <summary>
            /// Strict test: a box with zero width or height fails. A single point, or points that
            /// all share one x, give min x = max x, so the result is false.
            /// </summary>
            public Boolean IsBoundValid()
            {
                if (bound.mincoord.x >= bound.maxcoord.x)
                    return false;
                if (bound.mincoord.y >= bound.maxcoord.y)
                    return false;

                return true;
            }
            /// <summary>
            /// Rebuilds the bound from scratch, with each shape recalculating its own box first.
            /// Shapes whose box fails ShapeNull.IsBoundValid are skipped. The result also goes into
            /// mainheader.bound, so getextents reflects it. It returns false for an empty list or a
            /// zero-area result.
            /// </summary>
            public Boolean RecalcBound()
            {
                initbound();
                if (shapelist.Count == 0)
                    return false;


                foreach (ShapeNull thisshape in shapelist)
                {
                    thisshape.recalcbound();
                    if (thisshape.IsBoundValid())
                    {
                        updateboundbyrect(thisshape.bound);
                    }
                }

                mainheader.bound = bound;

                return IsBoundValid();


            }
            public EarthCoordinate get_wgs84(coord c, shape_datum_types datum_type)
            {
                EarthCoordinate w = new EarthCoordinate(0, 0, 0);

                switch (datum_type)
                {
                    case shape_datum_types.lla_in_wgs84:
                        return new EarthCoordinate(c.y, c.x, c.z);
                    case shape_datum_types.lla_in_local:
                        if (@global.transform != null)
                        {
                            @global.transform.from_local_to_wgs84_lla(ref w, new EarthCoordinate(c.y, c.x, c.z));
                        }
                        break;
                    case shape_datum_types.enl_in_local:
                        if (@global.transform != null)
                        {
                            @global.transform.from_enl_to_wgs84_lla(ref w, c);
                        }
                        break;
                }
                return w;
            }

            /// <summary>
            /// Creates the shared KML document on first use so that every generate_new_ method has
            /// one to add placemarks to.
            /// </summary>
            private void make_sure_kml_exists()
            {
                if (@global.kml == null)
                {
                    @global.kml = new KML.KML();
                    @global.kml.New_kmlfile();
                }

            }

            /// <summary>
            /// Returns the text of the chosen label column in row index, trimmed. With no column
            /// chosen, or when reading the column throws, it returns the 1-based row number: index
            /// 0 gives "1".
            /// </summary>
            private string get_google_earth_label(DataTable dt, int index)
            {
                if (@global.google_earth_label == "")
                    return (index + 1).ToString();
                DataRow dr = dt.Rows[index];
                
                try
                {
                    string s = dr[@global.google_earth_label].ToString();
                    return s.Trim();

                }
                catch
                {
                    return (index + 1).ToString();
                }
               
            }



            /// <summary>
            /// Builds a line placemark from at least 2 points and returns null for fewer. The name
            /// starts as the table name and is replaced by the row label when attributes are given.
            /// Styling is a yellow line of width 2 with a light blue fill.
            /// </summary>
            public KML.KMLplacemark generate_new_linear_string(List<EarthCoordinate> picks,DataTable dt,List<KML.KMLdata> attributes,int index)
            {
                if (picks.Count < 2)
                    return null;
                make_sure_kml_exists();

                KML.KMLplacemark p = @global.kml.Create_new_placemark();
                if (p == null)
                    return null;
                p.name = dt.TableName;
                p.populate_with_linestyle_and_polystyle(Color.Yellow, 2, Color.LightBlue, true, true);
                p.populate_with_linearstring(picks);
                if (attributes != null)
                {
                    p.populate_with_name(get_google_earth_label(dt,index));
                    p.populate_with_extendeddata(attributes);
                    
                }
                return p;

            }

            /// <summary>
            /// Polygon version: it needs at least 3 points and uses line width 2.5, otherwise the
            /// same as the line placemark.
            /// </summary>
            public KML.KMLplacemark generate_new_polygon(List<EarthCoordinate> picks,DataTable dt,List<KML.KMLdata> attributes,int index)
            {
                if (picks.Count < 3)
                    return null;
                make_sure_kml_exists();
                KML.KMLplacemark p = @global.kml.Create_new_placemark();
                if (p == null)
                    return null;
                p.name = dt.TableName;
                p.populate_with_linestyle_and_polystyle(Color.Yellow, 2.5, Color.LightBlue, true, true);
                p.populate_with_polygon(picks);
                if (attributes != null)
                {
                    p.populate_with_extendeddata(attributes);
                    p.populate_with_name(get_google_earth_label(dt, index));
                }
                return p;



            }

            /// <summary>
            /// Point version: it needs at least 1 point and returns null when populate_with_point
            /// rejects the list.
            /// </summary>
            public KML.KMLplacemark generate_new_point(List<EarthCoordinate> picks, DataTable dt, List<KML.KMLdata> attributes,int index)
            {
                if (picks.Count < 1)
                    return null;
                make_sure_kml_exists();
                KML.KMLplacemark p = @global.kml.Create_new_placemark();
                if (p == null)
                    return null;
                p.name = dt.TableName;
                if (!p.populate_with_point(picks))
                    return null;
                if (attributes != null)
                {
                    p.populate_with_name(get_google_earth_label(dt, index));
                    p.populate_with_extendeddata(attributes);

                }
                return p;

            }

            /// <summary>
            /// Derives the .dbf path by replacing everything after the last '.': "roads.shp"
            /// becomes "roads.dbf". With no dot, or a dot only at index 0, ".dbf" is appended
            /// instead. A dot in a folder name counts too, so "a.b\roads" becomes "a.dbf".
            /// </summary>
            public DataTable Load_in_dbffile(string shpfile)
            {
                string dbfextension = ".dbf";
                string dbffile = "";
                DataTable dt = null;

                int index = shpfile.LastIndexOf('.');
                if (index <= 0)
                    dbffile = shpfile + dbfextension;
                else
                {
                    dbffile = shpfile.Substring(0, index) + dbfextension;
                }

                

                DBFreader dbfreader = new DBFreader(dbffile);
                dt = dbfreader.ReadRawDBFfile();
                return dt;


            }

            /// <summary>
            /// One title per column in column order. A null table gives an empty list.
            /// </summary>
            private List<string> get_column_titles(DataTable dt)
            {
                List<string> titles = new List<string>();
                if (dt != null)
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        titles.Add(dt.Columns[i].ToString());

                    }
                }
                return titles;
            }

            /// <summary>
            /// The values of row index as strings in column order. The list is empty for a null
            /// table or an index outside the rows.
            /// </summary>
            private List<string> get_row_strings(DataTable dt,int index)
            {
                List<string> valuelist = new List<string>();
                if (dt != null)
                {
                    if (index >= 0 && index < dt.Rows.Count)
                    {
                        DataRow row = dt.Rows[index];
                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            valuelist.Add(row[i].ToString());
                        }
                    }
                }
                return valuelist;
            }

            /// <summary>
            /// Pairs names with values. It returns null when there are no names or the counts
            /// differ. IndexOf finds the first match, so names [a, b, a] with values [1, 2, 3] give
            /// a=1, b=2, a=1. Pairs whose KMLdata constructor throws are left out.
            /// </summary>
            public List<KML.KMLdata> get_KMLextendeddatalist(List<string> names, List<string> values)
            {
                if (names.Count == 0)
                    return null;

                if (names.Count != values.Count)
                    return null;

                List<KML.KMLdata> result = new List<KML.KMLdata>();
                foreach (string valname in names)
                {
                    int j = names.IndexOf(valname);
                    if (j < values.Count)
                    {
                        try
                        {
                            KML.KMLdata kml = new KML.KMLdata(names[j], values[j]);
                            result.Add(kml);

                        }
                        catch
                        {

                        }

                    }
                }
                return result;
            }

            /// <summary>
            /// Lets the user choose which column labels the placemarks. With no columns the label
            /// is cleared and the method succeeds. Cancelling returns false, which stops
            /// Load_in_shapelist. Choosing the default entry also clears the label, so rows are
            /// labelled by number.
            /// </summary>
            private Boolean select_google_earth_label(List<string> labels)
            {
                if (labels.Count == 0)
                {
                    @global.google_earth_label = "";
                    return true;
                }

                GISRecorderMobile.toolbox_selector selector = new GISRecorderMobile.toolbox_selector(GISRecorder2.selectortype.shape_prime_text, labels);
                if (!selector.valid)
                    return false;
                DialogResult res = selector.ShowDialog();
                if (res != DialogResult.OK)
                    return false;
                @global.google_earth_label = selector.selected_string;
                if (@global.google_earth_label == @global.default_google_earth_label)
                    @global.google_earth_label = "";
                return true;



            }

            /// <summary>
            /// Converts a shapefile and its .dbf into placemarks in the shared KML document. It
            /// fails when the table reader returns null or the label choice is cancelled. Each
            /// vertex is converted to WGS 84 according to datum_label, each part becomes one
            /// placemark carrying its record's row attributes, and the mean of all converted
            /// vertices is kept as the average position.
            /// </summary>
            public bool Load_in_shapelist(string shpfile,string datum_label)
            {
                
                avepos_count = 0;
                avepos = new EarthCoordinate(0, 0, 0);
                shape_datum_types shape_datum = shape_datum_types.lla_in_wgs84;
                // Anything other than the two known labels is taken as east/north/level in the
                // local frame.
                if (datum_label == @global.shape_wgs)
                {
                }
                else if (datum_label == @global.shape_local)
                    shape_datum = shape_datum_types.lla_in_local;
                else
                    shape_datum = shape_datum_types.enl_in_local;

                List<List<List<coord>>> shapeparts = ReadShapeFile_exploded(shpfile);
                int t = this.mainheader.shapetype;
                // Reduces Z and M codes to their base kind: 15 gives 5 (polygon), 23 gives 3
                // (line), 28 gives 8 (multipoint). Multipatch, 31, gives 1 and is handled as
                // points.
                t = t % 10;
                make_sure_kml_exists();

                DataTable dt = Load_in_dbffile(shpfile);               

                if (dt == null)
                    return false;

                List<string> columnnames = get_column_titles(dt);
                if (!select_google_earth_label(columnnames))
                    return false;


                foreach (List<List<coord>> parts in shapeparts)
                {
                    // A null shape has no parts and makes no placemark.
                    if (parts == null)
                        continue;
                    // The search compares references, and each part list is its own object, so
                    // which_one is this record's position, which is also its .dbf row.
                    int which_one = shapeparts.IndexOf(parts);
                    List<string> columnvalues = get_row_strings(dt, which_one);
                    List<KML.KMLdata> extended_data = get_KMLextendeddatalist(columnnames, columnvalues);



                    // A multi-part record produces one placemark per part, all with the same row
                    // attributes.
                    foreach (List<coord> part in parts)
                    {
                         List<EarthCoordinate> coordlist = new List<EarthCoordinate>(part.Count);
                        foreach (coord c in part)
                        {

                            EarthCoordinate ec = get_wgs84(c,shape_datum);
                            coordlist.Add(ec);
                            // Every vertex of every part weighs equally. For two vertices at
                            // latitude 10 and 12, the sum 22 is divided by 2, giving 11.
                            avepos.latdeg += ec.latdeg;
                            avepos.londeg += ec.londeg;
                            avepos.altdeg += ec.altdeg;
                            avepos_count++;

                        }


                        switch (t)
                        {
                            case tShapePoint:
                            case tShapeMultiPoint:
                                // For a multipoint the whole part, with all its points, goes to
                                // generate_new_point together.
                                generate_new_point(coordlist, dt, extended_data, which_one);
                                break;
                            case tShapeArc:
                                generate_new_linear_string(coordlist, dt, extended_data, which_one);
                                break;
                            case tShapePOlygon:

                                generate_new_polygon(coordlist, dt, extended_data, which_one);
                                break;
                            case tShapePolylineZ:

                                break;
                            case tShapePointz:
                                break;
                        }
                        
                    }


                }

                // Dividing only when vertices were counted keeps an empty file from dividing by
                // zero; the average then stays (0, 0, 0).
                if (avepos_count > 0)
                {
                    avepos.latdeg /= avepos_count;
                    avepos.londeg /= avepos_count;
                    avepos.altdeg /= avepos_count;
                }
                



                return true;
            }

            
        }

/// ----------------------------------------------- Readers ------------------  
        
        
        public class ShapeReader
        {
            /// <summary>
            /// Scratch buffers shared across calls, so one reader serves one sequence of reads at a
            /// time.
            /// </summary>
            private byte[] reversebytes2_b = new byte[2];
            private byte[] reversebytes4_b = new byte[4];
            private byte[] reversebytes8_b = new byte[8];

            private byte[] ReadInteger_buf = new byte[4];
            private byte[] ReadDWORD_buf = new byte[4];
            private byte[] ReadWord_buf = new byte[2];
            private byte[] ReadDouble_buf = new byte[8];

            /// <summary>
            /// A new coord is made on each call, so a value returned earlier is not changed by a
            /// later read.
            /// </summary>
            private coord ReadCoordXY_c = new coord(0, 0, 0);
            private coord ReadCoordXYZ_c = new coord(0, 0, 0);

            private rboxrec ReadBox_b = new rboxrec();

            string filename = null;
            FileStream fs = null;
            BinaryReader R = null;
            MemoryStream M = null;
            /// <summary>
            /// loadinterval is the time in milliseconds the whole-file constructor spent reading.
            /// barrel counts ReadBytes calls so a garbage collection can be forced every 1001
            /// reads.
            /// </summary>
            int loadinterval = 0;
            int barrel = 0;

            public string Name { get { return filename; } }
            public FileStream FS { get { return fs; } }
            public BinaryReader r { get { return R; } }

            long start = 0;
            long stop = 0;

            public int recordstart = 0;
            public int recordend = 0;



            /// <summary>
            /// Reads from an in-memory copy of data. FS stays null, so ReadShapeHeader treats this
            /// reader as having no file.
            /// </summary>
            public ShapeReader(byte[] data)
            {
                M = new MemoryStream(data);
                R = new BinaryReader(M);

            }
            /// <summary>
            /// On any open error a message is shown and r stays null, which callers test.
            /// </summary>
            public ShapeReader(string name)
            {
                try
                {
                    filename = name;
                    fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                    R = new BinaryReader(fs);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("File Load exception: " + ex.Message);
                }
            }

            /// <summary>
            /// Reads the whole file into memory in one Read call, closes the file, and then serves
            /// all reads from a MemoryStream. On failure it shows a message and leaves r null.
            /// </summary>
            public ShapeReader(string name, bool putinwholefile)
            {
                filename = name;
                byte[] data = null;
                long length = 0;
                try
                {
                    start = Environment.TickCount;
                    fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                    length = fs.Length;
                    data = new byte[length];
                    long i = fs.Read(data, 0, (int)length);
                    stop = Environment.TickCount;
                    loadinterval = (int)(stop - start);
                    fs.Close();
                    start = Environment.TickCount;



                }
                catch (Exception ex)
                {
                    MessageBox.Show("Loading up ShapeFile: " + name + " has resultedin the following exception: " + ex.Message);
                    return;
                }
                M = new MemoryStream(data, 0, (int)length);
                R = new BinaryReader(M);



            }

            /// <summary>
            /// Replaces bites with the array BinaryReader.ReadBytes returns. Near end of stream
            /// that array can be shorter than len, even empty. An exception triggers a collection
            /// and one retry; a second exception propagates.
            /// </summary>
            public void ReadBytes(ref byte[] bites, int len)
            {
                bool error = false;

                barrel++;
                if (barrel > 1000)
                {
                    GC.Collect();
                    barrel = 0;
                }


                try
                {
                    bites = r.ReadBytes(len);
                }
                catch
                {
                    GC.Collect();
                    error = true;
                }

                if (error)
                {
                    bites = r.ReadBytes(len);
                }
            }
            
            /// <summary>
            /// Reverses 2 bytes in place through the scratch buffer. The 4- and 8-byte versions
            /// below do the same for their widths.
            /// </summary>
            private void reversebytes2(ref byte[] bout)
            {
                for (int i = 0; i < 2; i++)
                    reversebytes2_b[2 - i - 1] = bout[i];

                for (int i = 0; i < 2; i++)
                    bout[i] = reversebytes2_b[i];

            }
            /// <summary>
            /// Example: 9994 stored big-endian is 00 00 27 0A. Reversed, it becomes 0A 27 00 00,
            /// which BitConverter on a little-endian host reads as 9994.
            /// </summary>
            private void reversebytes4(ref byte[] bout)
            {
                for (int i = 0; i < 4; i++)
                    reversebytes4_b[4 - i - 1] = bout[i];

                for (int i = 0; i < 4; i++)
                    bout[i] = reversebytes4_b[i];

            }
            private void reversebytes8(ref byte[] bout)
            {
                for (int i = 0; i < 8; i++)
                    reversebytes8_b[8 - i - 1] = bout[i];

                for (int i = 0; i < 8; i++)
                    bout[i] = reversebytes8_b[i];

            }

            /// <summary>
            /// Width-generic reversal; it allocates a new scratch array on each call.
            /// </summary>
            private void reversebytes(ref byte[] bout, int count)
            {
                byte[] rev = new byte[count];
                for (int i = 0; i < count; i++)
                    rev[count - i - 1] = bout[i];

                for (int i = 0; i < count; i++)
                    bout[i] = rev[i];

            }

            /// <summary>
            /// Reads 4 bytes and converts them with BitConverter. Order 0 keeps the stored byte
            /// order; nonzero reverses it first, which is how the big-endian header fields are
            /// read.
            /// </summary>
            public int ReadInteger(int order)
            {
                ReadBytes(ref ReadInteger_buf, 4);
                if (order != 0)
                    reversebytes4(ref ReadInteger_buf);

                int val = System.BitConverter.ToInt32(ReadInteger_buf, 0);

                return val;
            }
            public UInt32 ReadDWORD(int order)
            {
                ReadBytes(ref ReadDWORD_buf, 4);
                if (order != 0)
                    reversebytes4(ref ReadDWORD_buf);


                UInt32 val = System.BitConverter.ToUInt32(ReadDWORD_buf, 0);

                return val;
            }

            public ushort ReadWord(int order)
            {
                ReadBytes(ref ReadWord_buf, 2);
                if (order != 0)
                    reversebytes2(ref ReadWord_buf);


                UInt16 val = System.BitConverter.ToUInt16(ReadWord_buf, 0);

                return val;
            }

            public double ReadDouble(int order)
            {
                ReadBytes(ref ReadDouble_buf, 8);
                if (order != 0)
                    reversebytes8(ref ReadDouble_buf);


                double val = System.BitConverter.ToDouble(ReadDouble_buf, 0);

                return val;
            }


            /// <summary>
            /// Two little-endian doubles, x then y; z stays 0.
            /// </summary>
            public coord ReadCoordXY()
            {
                ReadCoordXY_c = new coord(0, 0, 0);
                ReadCoordXY_c.x = ReadDouble(0);
                ReadCoordXY_c.y = ReadDouble(0);

                return ReadCoordXY_c;
            }
            public coord ReadCoordXYZ()
            {
                ReadCoordXYZ_c = new coord(0, 0, 0);
                ReadCoordXYZ_c.x = ReadDouble(0);
                ReadCoordXYZ_c.y = ReadDouble(0);
                ReadCoordXYZ_c.z = ReadDouble(0);

                return ReadCoordXYZ_c;
            }

            /// <summary>
            /// Four little-endian doubles in the order min x (left), min y (bottom), max x (right),
            /// max y (top).
            /// </summary>
            public rboxrec ReadBox()
            {
                ReadBox_b = new rboxrec();
                ReadBox_b.left = ReadDouble(0);
                ReadBox_b.bottom = ReadDouble(0);
                ReadBox_b.right = ReadDouble(0);
                ReadBox_b.top = ReadDouble(0);

                return ReadBox_b;
            }

            /// <summary>
            /// Reads the 100-byte header: file code, five unused integers and file length
            /// big-endian (28 bytes), version and type little-endian (8), the x/y box (32), and
            /// four more doubles for the Z and M ranges (32), which are discarded. A wrong file
            /// code returns at once with errorcode 1 and isok false, with only 4 bytes consumed.
            /// </summary>
            public mainheaderrec ReadMainHeader()
            {
                double vald;

                mainheaderrec mr = new mainheaderrec();
                mr.bound = new rboxrec();
                mr.filelength = 0;
                mr.version = 1000;
                mr.shapetype = 0;

                mr.unused1 = new int[5];

                mr.isok = false;
                mr.errorcode = 0;

                mr.filecode = ReadInteger(1);
                if (mr.filecode != 9994)
                {
                    mr.errorcode = 1;
                    return mr;

                }


                for (int i = 0; i <= 4; i++)
                {

                    mr.unused1[i] = ReadInteger(1);
                }


                mr.filelength = ReadInteger(1);
                mr.version = ReadInteger(0);
                mr.shapetype = ReadInteger(0);
                mr.bound.left = ReadDouble(0);
                mr.bound.bottom = ReadDouble(0);
                mr.bound.right = ReadDouble(0);
                mr.bound.top = ReadDouble(0);
                double m1 = ReadDouble(0);
                double m2 = ReadDouble(0);
                vald = ReadDouble(0);
                vald = ReadDouble(0);


                mr.isok = true;
                return mr;
            }

            /// <summary>
            /// Reads a record header plus the shape type that begins the content. The length is
            /// converted from words to bytes and recordend is derived from it. Example: a length
            /// field of 10 gives 20 bytes, so recordend = recordstart + 28. The stream is left just
            /// after the type, where FillObject continues.
            /// </summary>
            public recordheaderrec ReadRecordHeader()
            {
                recordheaderrec rh = new recordheaderrec();


                rh.recordstart = r.BaseStream.Position;

                //header
                rh.lable = ReadInteger(1);
                rh.length = ReadInteger(1);
                rh.length = rh.length << 1;
                rh.recordend = rh.recordstart + rh.length + 8;
                rh.shapetype = 0;
                // A body shorter than 4 bytes leaves the shape type at 0, which is the null
                // shape.
                if (rh.length >= 4)
                    rh.shapetype = ReadInteger(0);

                            /*
                 * notice here that the code does not try to correct an incorrect
                 * length field. The only way to do this is to read the record in
                 * completely. But then the caller would have to resposition the read pointer
                 * back to the start of the record so this is not so good.
                 */

                return rh;

            }

            /// <summary>
            /// Jumps to the recordend computed by ReadRecordHeader. A failed seek shows a message
            /// and returns false.
            /// </summary>
            public bool SkipRestOfRecord(recordheaderrec rhead)
            {
                try
                {
                    r.BaseStream.Seek(rhead.recordend, SeekOrigin.Begin);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Seek error recordend: " + rhead.recordend.ToString() + " Length: " + rhead.length.ToString() + " Exception: " + ex.Message);
                    return false;
                }

                return true;

            }

            /// <summary>
            /// Reads a poly body into the caller's lists: box, part count, point count, the part
            /// start indices, then x/y points. Both lists are cleared first.
            /// </summary>
            public bool ReadPolyBaseRecord(ref rboxrec bound, ref ArrayList Partcol, ref ArrayList Pointcol)
            {


                bound = ReadBox();

                int numparts;
                int numpoints;
                int ia;
                coord ca = new coord(0, 0, 0);

                numparts = ReadInteger(0);
                numpoints = ReadInteger(0);


                Pointcol.Clear();
                Partcol.Clear();

                for (ia = 0; ia < numparts; ia++)
                {
                    int i1 = ReadInteger(0);

                    Partcol.Add(i1);

                }

                for (ia = 0; ia < numpoints; ia++)
                {
                    ca = ReadCoordXY();
                    Pointcol.Add(ca);
                }



                return true;


            }
            /// <summary>
            /// Closes whichever streams exist and nulls them. r is null afterwards, so the reader
            /// cannot be used again.
            /// </summary>
            public void closestreams()
            {
                if (R != null)
                    R.Close();
                if (M != null)
                    M.Close();
                if (fs != null)
                    fs.Close();


                M = null;
                R = null;
                fs = null;
            }

        }         //end ShapeReader
        
        
        
/// ----------------------------------------------- Writers ------------------        
        
        public class ShapeWriter
        {
           /// <summary>
           /// R here is the BinaryWriter, and debug_bytes only acts when debug is true.
           /// </summary>
           string filename = null;
           FileStream fs = null;
           BinaryWriter R = null;
           MemoryStream M = null;
           bool debug = false;

           public string Name { get { return filename; } }
           public FileStream FS { get { return fs; } }
           public BinaryWriter w { get { return R; } }

            /// <summary>
            /// FileMode.Create truncates an existing file. Open errors are not caught here and
            /// propagate to the caller.
            /// </summary>
            public ShapeWriter(string name)
            {
                
                filename = name;
                fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                R = new BinaryWriter(fs);

            }
            /// <summary>
            /// With indexfile set, the extension is forced to .shx, so "roads.shp" gives
            /// "roads.shx".
            /// </summary>
            public ShapeWriter(string name,bool indexfile)
            {
                if (indexfile)
                {
                    filename = Path.ChangeExtension(name, ".shx");
                }
                else
                {
                    filename = name;
                }

                fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                R = new BinaryWriter(fs);

            }
            /// <summary>
            /// Writes into the caller's memory stream; ToByteFormat uses this to serialise a shape.
            /// </summary>
            public ShapeWriter(ref MemoryStream mem)
            {
                M = mem;
                R = new BinaryWriter(M);

            }


            /// <summary>
            /// Every write method returns an empty string on success and the exception message on
            /// failure. Callers stop at the first non-empty result.
            /// </summary>
            public string WriteBytes(byte[] bites)
            {
                try
                {
                    w.Write(bites);
                }
                catch(Exception ex)
                {
                    return ex.Message;
                }

                return "";
                
            }

            private void debug_bytes(byte[] bites)
            {
                    if (!debug)
                        return;
                    string st = @global.ByteArrayToHexString(bites);
                    @global.diagnostic(st);

                           
            }
            /// <summary>
            /// Order nonzero reverses the bytes. On a little-endian host that writes 9994 as 00 00
            /// 27 0A, the big-endian form the header fields need.
            /// </summary>
            public string WriteInteger(int val, int order)
            {
                byte[] bites = BitConverter.GetBytes(val);

                if (order != 0)
                    System.Array.Reverse(bites);

                return WriteBytes(bites);


            }

            public string WriteDWORD(UInt32 val, int order)
            {
                byte[] bites = BitConverter.GetBytes(val);

                if (order != 0)
                    System.Array.Reverse(bites);

                return WriteBytes(bites);
            }

            public string WriteWord(UInt16 val, int order)
            {
                byte[] bites = BitConverter.GetBytes(val);

                if (order != 0)
                    System.Array.Reverse(bites);

                return WriteBytes(bites);
            }

            public string WriteDouble(double val, int order)
            {
                byte[] bites = BitConverter.GetBytes(val);

                if (order != 0)
                    System.Array.Reverse(bites);

                return WriteBytes(bites);
            }

            public string WriteCoordXY(coord c)
            {
                string error = "";

                error = WriteDouble(c.x, 0);
                if (error.Length > 0)
                    return error;

                return WriteDouble(c.y, 0);


            }
            public string WriteCoordXYZ(coord c)
            {
                string error = "";

                error = WriteDouble(c.x, 0);
                if (error.Length > 0)
                    return error;

                error = WriteDouble(c.y, 0);
                if (error.Length > 0)
                    return error;

                return WriteDouble(c.z, 0);


            }


            /// <summary>
            /// Writes left, bottom, right, top as four little-endian doubles, the same order
            /// ReadBox reads.
            /// </summary>
            public string WriteBox(rboxrec r)
            {

                coord lb = new coord(r.left, r.bottom, 0);
                coord rt = new coord(r.right, r.top, 0);
                string error = "";

                error = WriteCoordXY(lb);
                if (error.Length > 0)
                    return error;

                return WriteCoordXY(rt);

            }

            /// <summary>
            /// Mirror of ReadMainHeader, with the file code forced to 9994 and the four trailing
            /// range doubles written as zero. header.unused1 must hold at least five entries.
            /// </summary>
            public string WriteMainHeader(mainheaderrec header)
            {

                string error = "";
                header.filecode = 9994;

                error = WriteInteger(header.filecode, 1);
                if (error.Length > 0)
                    return error;



                for (int i = 0; i <= 4; i++)
                {
                    error = WriteInteger(header.unused1[i], 1);
                    if (error.Length > 0)
                        return error;

                }

                double m1 = 0;
                double m2 = 0;
                error = WriteInteger(header.filelength, 1);
                if (error.Length > 0)
                    return error;

                error = WriteInteger(header.version, 0);
                if (error.Length > 0)
                    return error;

                error = WriteInteger(header.shapetype, 0);
                if (error.Length > 0)
                    return error;

                error = WriteDouble(header.bound.left, 0);
                if (error.Length > 0)
                    return error;

                error = WriteDouble(header.bound.bottom, 0);
                if (error.Length > 0)
                    return error;

                error = WriteDouble(header.bound.right, 0);
                if (error.Length > 0)
                    return error;

                error = WriteDouble(header.bound.top, 0);
                if (error.Length > 0)
                    return error;

                error = WriteDouble(m1, 0);
                if (error.Length > 0)
                    return error;

                error = WriteDouble(m2, 0);
                if (error.Length > 0)
                    return error;

                double label = 0;
                error = WriteDouble(label, 0);
                if (error.Length > 0)
                    return error;

                error = WriteDouble(label, 0);
                if (error.Length > 0)
                    return error;


                return error;
            }

            /// <summary>
            /// Writes 12 bytes: label and length big-endian, then the type little-endian. The type
            /// belongs to the content, which is why the shape writers subtract only 8 bytes when
            /// measuring a record.
            /// </summary>
            public string WriteRecordHeader(recordheaderrec rhead)
            {

                string error = "";
                error = WriteInteger(rhead.lable, 1);
                if (error.Length > 0)
                    return error;

                error = WriteInteger(rhead.length, 1);
                if (error.Length > 0)
                    return error;

                error = WriteInteger(rhead.shapetype, 0);
                if (error.Length > 0)
                    return error;

                return error;

            }

            /// <summary>
            /// Writes a poly body in the layout ReadPolyBaseRecord reads: box, counts, part starts,
            /// x/y points.
            /// </summary>
            public string WritePolyBaseRecord(rboxrec bound, ArrayList Partcol, ArrayList Pointcol)
            {
                
                string error = "";

                error = WriteBox(bound);

                int testpart = Partcol.Count;
                int testpoints = Pointcol.Count;

                error = WriteInteger(testpart, 0);
                if (error.Length > 0)
                    return error;

                error = WriteInteger(testpoints, 0);
                if (error.Length > 0)
                    return error;


                foreach (int trt in Partcol)
                {
                    error = WriteInteger(trt,0);
                    if (error.Length > 0)
                        return error;
                }

                foreach (coord c in Pointcol)
                {
                    error = WriteCoordXY(c);
                    if (error.Length > 0)
                        return error;
                }

                return error;

            }
            /// <summary>
            /// Flushes and closes the file stream, then closes the writer, swallowing exceptions
            /// from either. A memory-backed writer has no file stream, so only the writer is
            /// closed.
            /// </summary>
            public void Close()
            {
                if (debug)
                    @global.Closediag();

                if (fs != null)
                {
                    try
                    {
                        fs.Flush();
                        fs.Close();
                        fs = null;
                    }
                    catch (Exception ex)
                    {
                        int i = 0;
                    }

                }

                if (R != null)
                {
                    try
                    {
                        R.Close();
                    }
                    catch (Exception ex)
                    {
                        int i = 0;
                    }
                }



            }

        }

/// ----------------------------------------------- Different shapes ------------------                  
        
        public class ShapeNull
        {
            /// <summary>
            /// Base of all shapes and also the null shape itself. rhead.shapetype is set by each
            /// subclass constructor. bound is the shape's own box, and avoidgettingbounds makes
            /// FillObject skip the box when LoadAndReadShape has already read it.
            /// </summary>
            public recordheaderrec rhead;   //record header
            public rboxrec bound;
            public string filename = "";
            public int pointindex = -1;
            public Boolean avoidgettingbounds = false;
            public int rowindex = -1;


            public ShapeNull()
            {
                initbound();

            }

            /// <summary>
            /// A null shape has no coordinates, so there is nothing to recompute.
            /// </summary>
            public virtual void recalcbound()
            {
            }

            public virtual void initbound()
            {
                bound = new rboxrec();
            }

            /// <summary>
            /// Unlike ShapeList.IsBoundValid this test allows equal edges, so a zero-size box
            /// passes.
            /// </summary>
            public Boolean IsBoundValid()
            {
                if (bound.left > bound.right)
                    return false;
                if (bound.bottom > bound.top)
                    return false;

                return true;
            }
            /// <summary>
            /// Widens the box in x and y only.
            /// </summary>
            public virtual void updatebound(coord c)
            {


                if (c.x < bound.left)
                    bound.left = c.x;
                if (c.y < bound.bottom)
                    bound.bottom = c.y;
                if (c.x > bound.right)
                    bound.right = c.x;
                if (c.y > bound.top)
                    bound.top = c.y;

            }

            public void updateboundbyrect(rboxrec box)
            {
                updatebound(box.mincoord);
                updatebound(box.maxcoord);
            }
            
            public virtual void Addpoint(coord c)
            {
            }

            /// <summary>
            /// Reads the 32-byte box into pbox and makes it the shape's bound.
            /// </summary>
            public virtual Boolean FillInBox(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                //read in bound
                pbox = sr.ReadBox();

                bound = pbox;
                return true;

            }
            public virtual string SaveBox(ref shapes.ShapeWriter sw)
            {
                return sw.WriteBox(bound);
            }
            /// <summary>
            /// A null record's content ends after its type, so there is nothing left to read.
            /// </summary>
            public virtual bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                return true;
            }
            public virtual string SaveObject(ref shapes.ShapeWriter sw)
            {
                return "";
            }
            /// <summary>
            /// Null here is what makes ReadShapeFile_exploded store null entries, which
            /// Load_in_shapelist skips.
            /// </summary>
            public virtual List<List<coord>> Exploded()
            {
                return null;

            }
            public virtual Boolean FillObject(List<List<coord>> coordlists)
            {
                return false;

            }






            /// <summary>
            /// Type 0 and unknown codes fall back to the default object text.
            /// </summary>
            public override string ToString()
            {
                switch (rhead.shapetype)
                {
                    case	1: return "Shape: Point";
                    case	3: return "Shape: Arc";
	                case	5: return "Shape: Polygon";
                    case	8: return "Shape: MultiPoint";
	                case	11:return "Shape: Pointz";
	                case	13:return "Shape: PolylineZ";
                    case	15:return "Shape: PolygonZ";
	                case	18:return "Shape: MultiPointZ";
	                case	21:return "Shape: PointM";
                    case	23:return "Shape: PolyLineM";
	                case	25:return "Shape: PolygonM";
	                case	28:return "Shape: MultiPointM";
	                case	31:return "Shape: MultiPatch";
                }


                return base.ToString();
            }
            /// <summary>
            /// Produces the layout CreateShapeFromByteArray reads: a little-endian type integer,
            /// then the SaveObject body, with no record header. Write errors are not checked.
            /// </summary>
            public virtual byte[] ToByteFormat()
            {
                MemoryStream mem = new MemoryStream();
                ShapeWriter w = new ShapeWriter(ref mem);
                w.WriteInteger(this.rhead.shapetype, 0);
                this.SaveObject(ref w);
                byte[] data = mem.ToArray();
                mem.Close();
                return data;

            }


        }
        public class ShapePoint : ShapeNull
        {
            public coord koord = new coord(0, 0, 0);

            public ShapePoint()
            {
                rhead.shapetype = shapes.tShapePoint;   //record header
            }

            /// <summary>
            /// Sets both corners to c, giving a zero-size box.
            /// </summary>
            public void setBoxRoundCoord(ref rboxrec PR, coord c)
            {

                PR.mincoord = c;
                PR.maxcoord = c;

            }

            /// <summary>
            /// Resets the bound, then widens it with both corners of a box reaching 0.5 units each
            /// way around c. For (10, 20) the corners fed in are (9.5, 19.5) and (10.5, 20.5). A
            /// point read from a file keeps the zero-size box from FillObject until recalcbound
            /// runs.
            /// </summary>
            public override void updatebound(coord c)
            {
                double d = 0.5;

                rboxrec b = new rboxrec(c.x - d, c.y - d, c.x + d, c.y + d);

                base.initbound();
                base.updatebound(b.maxcoord);
                base.updatebound(b.mincoord);


            }

            public override void recalcbound()
            {
                initbound();
                updatebound(this.koord);
            }

            /// <summary>
            /// A point body is just x and y, 16 bytes, and the box is set to the point itself.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                koord = sr.ReadCoordXY();
                setBoxRoundCoord(ref pbox, koord);
                bound = pbox;

                return true;

            }
            public override string SaveObject(ref shapes.ShapeWriter sw)
            {

                return sw.WriteCoordXY(koord);


            }

            /// <summary>
            /// One part holding the single coordinate.
            /// </summary>
            public override List<List<coord>> Exploded()
            {
                List<coord> one = new List<coord>();
                List<List<coord>> whole = new List<List<coord>>();
                one.Add(koord);
                whole.Add(one);
                return whole;

            }
            /// <summary>
            /// Takes only the first coordinate of the first part, copied through the coord copy
            /// constructor. It fails on an empty outer or inner list.
            /// </summary>
            public override bool FillObject(List<List<coord>> coordlists)
            {
                if (coordlists.Count == 0)
                    return false;
                List<coord> one = coordlists[0];
                if (one.Count == 0)
                    return false;
                koord = new coord(one[0]);
                this.recalcbound();
                return true;
            }

        }

        public class ShapePointZ : ShapePoint
        {
            public ShapePointZ()
            {
                rhead.shapetype = tShapePointz;   //record header
            }
            /// <summary>
            /// Reads x, y, z, then reads the M value and discards it: 32 bytes of body.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                koord = sr.ReadCoordXYZ();

                double m = sr.ReadDouble(0);

                setBoxRoundCoord(ref pbox, koord);
                bound = pbox;

                return true;

            }
            /// <summary>
            /// M is always written as 0.
            /// </summary>
            public override string SaveObject(ref shapes.ShapeWriter sw)
            {
                string error = "";
                error = sw.WriteCoordXYZ(koord);
                if (error.Length > 0)
                    return error;

                double m = 0;
                return sw.WriteDouble(m, 0);

            }
        }

        public class ShapePointM : ShapePoint
        {
            public ShapePointM()
            {
                rhead.shapetype = tShapePointM;   //record header
            }
            /// <summary>
            /// Reads x, y and M with M discarded, so z stays 0.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                koord = sr.ReadCoordXY();

                double m = sr.ReadDouble(0);

                setBoxRoundCoord(ref pbox, koord);
                bound = pbox;

                return true;

            }

            public override string SaveObject(ref shapes.ShapeWriter sw)
            {
                string error = "";
                error = sw.WriteCoordXY(koord);
                if (error.Length > 0)
                    return error;

                double m = 0;
                return sw.WriteDouble(m, 0);

            }
        }

        /// <summary>
        /// Pointcol holds every vertex of every part in order, and Partcol holds the index in
        /// Pointcol where each part starts. numparts and numpoints keep the counts read from the
        /// file, which the Z and M subclasses use to know how many trailing values follow.
        /// </summary>
        public class ShapePolybase : ShapeNull
        {

            protected int numparts = 0;
            protected int numpoints = 0;

            protected ArrayList pointarray = new ArrayList();
            protected ArrayList partarray = new ArrayList();
            protected ArrayList Pointcol = new ArrayList(100);
            protected ArrayList Partcol = new ArrayList(10);

            public ShapePolybase()
            {



            }

            ~ShapePolybase()
            {

            }
            public override void recalcbound()
            {
                initbound();

                for (int i = 0; i < Pointcol.Count; i++)
                {
                    coord c = (coord)Pointcol[i];
                    updatebound(c);
                }
            }


            public void Addpart(int index)
            {
                Partcol.Add(index);

            }
            public override void Addpoint(coord c)
            {
                Pointcol.Add(c);
            }

            /// <summary>
            /// Sets the z of one vertex. Removing and reinserting puts the change back into the
            /// list even when coord is a value type and the cast makes a copy. It returns false for
            /// an index outside the list.
            /// </summary>
            public Boolean ModZ(double z, int index)
            {
               
                if (index < 0 || index >= Pointcol.Count)
                    return false;

                coord c = (coord)Pointcol[index];
                c.z = z;
                Pointcol.RemoveAt(index);
                Pointcol.Insert(index, c);
                return true;

            }

            /// <summary>
            /// Builds integer point lists from the vertices. Coordinates are truncated to int,
            /// consecutive points that truncate to the same value are dropped, and parts left with
            /// fewer than 2 points are removed. partarray receives the point count of each kept
            /// part, not a start index. It returns false only when there are no vertices.
            /// </summary>
            public Boolean createarrays(Boolean infullview, out int totalparts)
            {
                ArrayList myp, myc;
                int j, ii, kk, jpcount;
                coord thisPoint;
                int partstart;
                Point q = new Point(0, 0), previous = new Point(0, 0);
                Boolean answer = false;
                totalparts = 0;

                cleararrays();
                
                infullview = true;


                myp = Pointcol;
                myc = Partcol;


                if (infullview == true)
                {
                }
                else
                {
                    
                }

                if (myp.Count > 0)
                {
                    ArrayList lpointarray = pointarray;
                    ArrayList lpartarray = partarray;


                    for (ii = 0; ii < myc.Count; ii++)
                    {
                        partstart = (int)myc[ii];
                        j = partstart;

                        if (ii < myc.Count - 1)
                        {
                            partstart = (int)myc[ii + 1];
                            kk = partstart - 1;
                        }
                        else
                        {
                            kk = myp.Count - 1;
                        }

                        // The sentinel makes the first point of each part differ from previous, so
                        // it is always kept.
                        previous.X = -20000000;
                        previous.Y = -20000000;
                        jpcount = 0;
                        for (int i = j; i <= kk; i++)
                        {
                            thisPoint = (coord)myp[i];

                            q.X = (int)thisPoint.x;
                            q.Y = (int)thisPoint.y;


                            // Example: (0.2, 0.9), (0.7, 0.1), (3.5, 4.0) truncate to (0, 0), (0,
                            // 0), (3, 4). The second point is dropped and the part keeps 2 points.
                            if (previous.X != q.X || previous.Y != q.Y)
                            {
                                previous = q;
                                lpointarray.Add(q);
                                jpcount++;

                            }

                        }

                        if (jpcount < 2)
                        {
                            while(jpcount>0)
                            {
                                lpointarray.RemoveAt(lpointarray.Count - 1);
                                jpcount--;
                            }

                            
                        }
                        else
                        {
                            lpartarray.Add(jpcount);
                            totalparts = totalparts + 1;
                        }


                    }
                    answer = true;

                }

                return answer;

            }

            public void cleararrays()
            {
                pointarray.Clear();
                partarray.Clear();
            }

            /// <summary>
            /// Reads the body: box (unless already read), part and point counts, part start
            /// indices, then x/y pairs. Z and M subclasses call this first and then read their
            /// extra sections.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                //read in bound
                if (!avoidgettingbounds)
                {
                    if (!FillInBox(sr, ref pbox))
                        return false;
                }


                numparts = sr.ReadInteger(0);
                numpoints = sr.ReadInteger(0);

                Pointcol.Clear();
                Partcol.Clear();

                for (int i = 0; i < numparts; i++)
                {
                    int i1 = sr.ReadInteger(0);
                    Addpart(i1);

                }

                for (int i = 0; i < numpoints; i++)
                {
                    coord c = new coord(0, 0, 0);
                    c.x = sr.ReadDouble(0);
                    c.y = sr.ReadDouble(0);
                    Addpoint(c);
                }

                return true;

            }
            /// <summary>
            /// The bound is written as stored, not recomputed, while the counts come from the
            /// current lists.
            /// </summary>
            public override string SaveObject(ref shapes.ShapeWriter sw)
            {
                string error = "";
                error = sw.WriteBox(bound);

                numparts = Partcol.Count;
                numpoints = Pointcol.Count;

                error = sw.WriteInteger(numparts, 0);
                error = sw.WriteInteger(numpoints, 0);

                foreach (int trt in Partcol)
                {
                    error = sw.WriteInteger(trt, 0);
                    if (error.Length > 0)
                        return error;
                }

                foreach (coord c in Pointcol)
                {
                    error = sw.WriteCoordXY(c);
                    if (error.Length > 0)
                        return error;
                }

                return error;



            }

            /// <summary>
            /// Part i runs from Partcol[i] to one before Partcol[i + 1], and the last part runs to
            /// the end. With Partcol [0, 4] and 7 points, the parts are points 0–3 and 4–6.
            /// </summary>
            public override List<List<coord>> Exploded()
            {
                List<List<coord>> arcs = new List<List<coord>>();

                int sp, fp;

                for (int i = 0; i < Partcol.Count; i++)
                {
                    int k = (int)Partcol[i];
                    sp = k;
                    if (i < Partcol.Count - 1)
                    {
                        k = (int)Partcol[i + 1];
                        fp = k - 1;
                    }
                    else
                    {
                        fp = Pointcol.Count - 1;
                    }
                    List<coord> onearc = new List<coord>();
                    for (int j = sp; j <= fp; j++)
                    {
                        coord c = (coord)this.Pointcol[j];
                        onearc.Add(c);
                    }

                    arcs.Add(onearc);
                }
                return arcs;
            }
            /// <summary>
            /// Flattens the parts into Pointcol and records each part's start. Parts of 3 and 2
            /// points give 5 vertices and Partcol [0, 3]. An empty input still leaves Partcol [0]
            /// with no vertices.
            /// </summary>
            public override Boolean FillObject(List<List<coord>> coordlists)
            {
                //List all coordrecords into one list with partindices pointing to the first of each part
                int ind = 0;
                this.Partcol.Clear();
                this.Partcol.Add(ind);
                this.Pointcol.Clear();
                for (int i = 0; i < coordlists.Count; i++)
                {
                    List<coord> one = coordlists[i];
                    for (int j = 0; j < one.Count; j++)
                    {
                        this.Pointcol.Add(one[j]);
                        ind++;

                    }
                    if(i<coordlists.Count-1)
                        this.Partcol.Add(ind);
                }
                this.recalcbound();
                return true;

            }

        }         //end of ShapePolybase ----

        /// <summary>
        /// Same body as the base; only the type code differs.
        /// </summary>
        public class ShapePolyline : ShapePolybase
        {
            public ShapePolyline()
            {
                rhead.shapetype = tShapeArc;

            }
        }

        public class ShapePolylineZ : ShapePolyline
        {
            public ShapePolylineZ()
            {
                rhead.shapetype = tShapePolylineZ;
            }
            /// <summary>
            /// After the x/y body, reads the Z range into pbox, patches each vertex's z through
            /// ModZ, then reads past the M range and M array. ModZ fails only if fewer vertices
            /// were stored than numpoints.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                //read in bound

                base.FillObject(sr, ref pbox);
                pbox.mincoord.z = sr.ReadDouble(0);
                pbox.maxcoord.z = sr.ReadDouble(0);

                int i;
                double dz;
                for (i = 0; i < numpoints; i++)
                {
                    dz = sr.ReadDouble(0);

                    if (!ModZ(dz, i))   //patch it only if changed to obj
                        return false;
                }

                double m2 = sr.ReadDouble(0);   //skip the m value
                m2 = sr.ReadDouble(0);  //skip the m value
                for (i = 0; i < numpoints; i++)   //again skip the m array values
                {
                    m2 = sr.ReadDouble(0);
                }

                return true;
             
            }

            /// <summary>
            /// Writes the base x/y body, then the Z range from bound, one z per vertex, and zeros
            /// for the M range and every M value.
            /// </summary>
            public override string SaveObject(ref shapes.ShapeWriter sw)
            {
                string error = "";
                double m = 0d;

                error = base.SaveObject(ref sw);
                if (error.Length > 0)
                    return error;


                error = sw.WriteDouble(bound.mincoord.z, 0);
                if (error.Length > 0)
                    return error;

                error = sw.WriteDouble(bound.maxcoord.z, 0);
                if (error.Length > 0)
                    return error;

                foreach (coord c in Pointcol)
                {
                    error = sw.WriteDouble(c.z, 0);
                    if (error.Length > 0)
                        return error;
                }

                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;

                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;

                foreach (coord c in Pointcol)
                {
                    error = sw.WriteDouble(m, 0);
                    if (error.Length > 0)
                        return error;

                }

                return error;

            }
        }

        public class ShapePolylineM : ShapePolyline
        {
            public ShapePolylineM()
            {
                rhead.shapetype = tShapePolyLineM;
            }
            /// <summary>
            /// Reads past the M range and one M per vertex after the x/y body, and zeroes the z
            /// range of pbox.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                //read in bound

                base.FillObject(sr, ref pbox);
                pbox.mincoord.z = 0;
                pbox.maxcoord.z = 0;

                int i;
                double dz = sr.ReadDouble(0);   //skip the m min/max
                dz = sr.ReadDouble(0);
                for (i = 0; i < numpoints; i++)   //again skip the m array values
                {
                    dz = sr.ReadDouble(0);
                }

                return true;
             
            }
            /// <summary>
            /// Writes the x/y body followed by zeros for the M range and one zero M per vertex.
            /// </summary>
            public override string SaveObject(ref shapes.ShapeWriter sw)
            {
                string error = "";
                double m = 0d;

                error = base.SaveObject(ref sw);
                if (error.Length > 0)
                    return error;


                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;

                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;


                foreach (coord c in Pointcol)
                {
                    error = sw.WriteDouble(m, 0);
                    if (error.Length > 0)
                        return error;

                }

                return error;

            }
        }
        /// <summary>
        /// Fields keep the rings, their nesting depths and the island flag from CheckForIslands.
        /// They are kept only when islands were found.
        /// </summary>
        public class ShapePolygon : ShapePolyline
        {
            private Boolean islands = false;
            private List<List<coord>> parts = new List<List<coord>>();
            private List<int> depthlist = new List<int>();
            public ShapePolygon()
            {
                rhead.shapetype = tShapePOlygon;
            }

            /// <summary>
            /// Works out how the rings nest using the geometry helpers and keeps the rings and
            /// depths only when geometry.HasIslands reports islands. It returns that flag. The
            /// rings come from this class's Exploded, so they are already joined where possible.
            /// </summary>
            public bool CheckForIslands()
            {

                List<geometrylogicalobject> toplist = new List<geometrylogicalobject>();
                parts = Exploded();
                //last check if the rings are not islands
                toplist = geometry.DetermineTopologyPrefiltered(parts);
                depthlist = geometry.GetNestingDepth(toplist, parts);
                islands = geometry.HasIslands(depthlist);
                if (!islands)
                {
                    parts = null;
                    toplist = null;
                    depthlist = null;
                    return false;
                }
                else
                    return true;



            }

            /// <summary>
            /// Two or more parts are passed through geometry.JoinUpListsWherePossible, while a
            /// single part or none is returned as split.
            /// </summary>
            public override List<List<coord>> Exploded()
            {
                List<List<coord>> lparts = base.Exploded();
                if (lparts.Count < 2)
                    return lparts;

                List<List<coord>> joinedparts = geometry.JoinUpListsWherePossible(lparts);
                return joinedparts;
            }

            /// <summary>
            /// The flag is reset before reading, and the island check runs only after a successful
            /// read.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                //read in bound

                islands = false;
                Boolean res = base.FillObject(sr, ref pbox);

                if (res)
                    CheckForIslands();
                return res;

            }

            public override bool FillObject(List<List<coord>> coordlists)
            {
                islands = false;

                Boolean res = base.FillObject(coordlists);
                if (res)
                    CheckForIslands();
                return res;


            }
        }

        public class ShapePolygonZ : ShapePolygon
        {
            public ShapePolygonZ()
            {
                rhead.shapetype = tShapePolygonZ;
            }
            /// <summary>
            /// Same Z and M trailing sections as ShapePolylineZ, read after the polygon body and
            /// its island check.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                //read in bound

                if (!base.FillObject(sr, ref pbox)) return false;
                pbox.mincoord.z = sr.ReadDouble(0);
                pbox.maxcoord.z = sr.ReadDouble(0);

                int i;
                double dz;
                for (i = 0; i < numpoints; i++)
                {
                    dz = sr.ReadDouble(0);

                    if (!ModZ(dz, i))   //patch it only if changed to obj
                        return false;
                }

                double m2 = sr.ReadDouble(0);   //skip the m value
                m2 = sr.ReadDouble(0);  //skip the m value
                for (i = 0; i < numpoints; i++)   //again skip the m array values
                {
                    m2 = sr.ReadDouble(0);
                }

                return true;
             
            }

            /// <summary>
            /// Same output as ShapePolylineZ: x/y body, Z range from bound, per-vertex z, then
            /// zeros for the M range and M values.
            /// </summary>
            public override string SaveObject(ref shapes.ShapeWriter sw)
            {
                string error = "";
                double m = 0d;

                error = base.SaveObject(ref sw);
                if (error.Length > 0)
                    return error;


                error = sw.WriteDouble(bound.mincoord.z, 0);
                if (error.Length > 0)
                    return error;

                error = sw.WriteDouble(bound.maxcoord.z, 0);
                if (error.Length > 0)
                    return error;

                foreach (coord c in Pointcol)
                {
                    error = sw.WriteDouble(c.z, 0);
                    if (error.Length > 0)
                        return error;
                }

                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;

                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;

                foreach (coord c in Pointcol)
                {
                    error = sw.WriteDouble(m, 0);
                    if (error.Length > 0)
                        return error;

                }

                return error;

            }
        }
        public class ShapePolygonM : ShapePolygon
        {
            public ShapePolygonM()
            {
                rhead.shapetype = tShapePolyGonM;
            }
            /// <summary>
            /// Reads past the M section after the polygon body and zeroes the z range of pbox.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                //read in bound

                if (!base.FillObject(sr, ref pbox)) return false;
                pbox.mincoord.z = 0;
                pbox.maxcoord.z = 0;

                int i;
                double dz = sr.ReadDouble(0);   //skip the m min/max
                dz = sr.ReadDouble(0);
                for (i = 0; i < numpoints; i++)   //again skip the m array values
                {
                    dz = sr.ReadDouble(0);
                }

                return true;
             
            }
            public override string SaveObject(ref shapes.ShapeWriter sw)
            {
                string error = "";
                double m = 0d;

                error = base.SaveObject(ref sw);
                if (error.Length > 0)
                    return error;


                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;

                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;


                foreach (coord c in Pointcol)
                {
                    error = sw.WriteDouble(m, 0);
                    if (error.Length > 0)
                        return error;

                }

                return error;

            }
        }

        /// <summary>
        /// Multipoints store one point count and no part indices, so Partcol stays empty after a
        /// read.
        /// </summary>
        public class ShapeMultibase : ShapeNull
        {
            protected int numparts = 0;
            protected int numpoints = 0;
            protected ArrayList pointarray = new ArrayList();
            protected ArrayList partarray = new ArrayList();
            protected ArrayList Pointcol = new ArrayList();
            protected ArrayList Partcol = new ArrayList();

            public ShapeMultibase()
            {
            }

            public override void recalcbound()
            {
                initbound();

                for (int i = 0; i < Pointcol.Count; i++)
                {
                    coord c = (coord)Pointcol[i];
                    updatebound(c);
                }



            }
            public override void Addpoint(coord c)
            {
                Pointcol.Add(c);
            }
            /// <summary>
            /// Reads the box (unless already read), one point count, then x/y pairs.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                //read in bound
                if (!avoidgettingbounds)
                {
                    if (!FillInBox(sr, ref pbox))
                        return false;
                }


                numpoints = sr.ReadInteger(0);

                Pointcol.Clear();
                Partcol.Clear();

                for (int i = 0; i < numpoints; i++)
                {
                    coord c = new coord(0, 0, 0);
                    c.x = sr.ReadDouble(0);
                    c.y = sr.ReadDouble(0);
                    Addpoint(c);
                }

                return true;

            }
            /// <summary>
            /// Writes the stored bound, the point count, then x/y pairs.
            /// </summary>
            public override string SaveObject(ref shapes.ShapeWriter sw)
            {
                string error = "";

                error = SaveBox(ref sw);
                if (error.Length > 0)
                    return error;


                int i = Pointcol.Count;

                error = sw.WriteInteger(i, 0);
                if (error.Length > 0)
                    return error;

                foreach (coord c in Pointcol)
                {
                    error = sw.WriteCoordXY(c);
                    if (error.Length > 0)
                        return error;
                }

                return error;
            }

            /// <summary>
            /// Same copy-and-reinsert z update as ShapePolybase.ModZ.
            /// </summary>
            public Boolean ModZ(double z, int index)
            {

                if (index < 0 || index >= Pointcol.Count)
                    return false;

                coord c = (coord)Pointcol[index];
                c.z = z;
                Pointcol.RemoveAt(index);
                Pointcol.Insert(index, c);
                return true;

            }

            /// <summary>
            /// All points come back as one part.
            /// </summary>
            public override List<List<coord>> Exploded()
            {
                List<List<coord>> explodedrecord = new List<List<coord>>();
                List<coord> points = new List<coord>();
                for (int i = 0; i < this.Pointcol.Count; i++)
                {
                    coord c = (coord)this.Pointcol[i];
                    points.Add(c);
                }
                explodedrecord.Add(points);
                return explodedrecord;
            }
            /// <summary>
            /// All parts are flattened into one list: [[a, b], [c]] gives a, b, c. The bound is
            /// then rebuilt from the points.
            /// </summary>
            public override Boolean FillObject(List<List<coord>> coordlists)
            {
                //List all coordrecords into one list 
                this.Pointcol.Clear();
                for (int i = 0; i < coordlists.Count; i++)
                {
                    List<coord> one = coordlists[i];
                    for (int j = 0; j < one.Count; j++)
                    {
                        this.Pointcol.Add(one[j]);
                    }
                    
                }
                this.recalcbound();
                return true;

            }


        }         //end of ShapeMultibase ----

        public class ShapeMultipoint : ShapeMultibase
        {
            public ShapeMultipoint()
            {
                rhead.shapetype = tShapeMultiPoint;
            }
        }

        public class ShapeMultipointZ : ShapeMultibase
        {
            public ShapeMultipointZ()
            {
                rhead.shapetype = tShapeMultiPointZ;
            }
            /// <summary>
            /// After the x/y points, reads the Z range into pbox, each point's z through ModZ, then
            /// skips the M range and M values.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                //read in bound
                if (!base.FillObject(sr, ref pbox)) return false;
                pbox.mincoord.z = sr.ReadDouble(0);
                pbox.maxcoord.z = sr.ReadDouble(0);

                int i;
                double dz;
                for (i = 0; i < numpoints; i++)
                {
                    dz = sr.ReadDouble(0);

                    if (!ModZ(dz, i))   //patch it only if changed to obj
                        return false;
                }

                double m2 = sr.ReadDouble(0);   //skip the m value
                m2 = sr.ReadDouble(0);  //skip the m value
                for (i = 0; i < numpoints; i++)   //again skip the m array values
                {
                    m2 = sr.ReadDouble(0);
                }

                return true;
             
            }

            /// <summary>
            /// Writes the base body, then the Z range from bound, one z per point, and zeros for
            /// the M section.
            /// </summary>
            public override string SaveObject(ref shapes.ShapeWriter sw)
            {
                string error = "";
                double m = 0d;

                error = base.SaveObject(ref sw);
                if (error.Length > 0)
                    return error;


                error = sw.WriteDouble(bound.mincoord.z, 0);
                if (error.Length > 0)
                    return error;

                error = sw.WriteDouble(bound.maxcoord.z, 0);
                if (error.Length > 0)
                    return error;

                foreach (coord c in Pointcol)
                {
                    error = sw.WriteDouble(c.z, 0);
                    if (error.Length > 0)
                        return error;
                }

                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;

                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;

                foreach (coord c in Pointcol)
                {
                    error = sw.WriteDouble(m, 0);
                    if (error.Length > 0)
                        return error;

                }

                return error;

            }
        }
        public class ShapeMultipointM : ShapeMultibase
        {
            public ShapeMultipointM()
            {
                rhead.shapetype = tShapeMultiPointM;
            }
            /// <summary>
            /// Reads past the M range and M values after the points, and zeroes the z range of
            /// pbox.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                //read in bound
                if (!base.FillObject(sr, ref pbox)) return false;
                pbox.mincoord.z = 0;
                pbox.maxcoord.z = 0;

                int i;
                double dz = sr.ReadDouble(0);   //skip the m min/max
                dz = sr.ReadDouble(0);
                for (i = 0; i < numpoints; i++)   //again skip the m array values
                {
                    dz = sr.ReadDouble(0);
                }

                return true;
             
            }
            /// <summary>
            /// Writes the base body followed by zeros for the M range and one zero M per point.
            /// </summary>
            public override string SaveObject(ref shapes.ShapeWriter sw)
            {
                string error = "";
                double m = 0d;

                error = base.SaveObject(ref sw);
                if (error.Length > 0)
                    return error;


                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;

                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;


                foreach (coord c in Pointcol)
                {
                    error = sw.WriteDouble(m, 0);
                    if (error.Length > 0)
                        return error;

                }

                return error;

            }
        }

        public class ShapeMultiPatch : ShapePolybase
        {
            /// <summary>
            /// One part-type integer per part, in the same order as Partcol.
            /// </summary>
            ArrayList typecol = new ArrayList();
            public ShapeMultiPatch()
            {
                rhead.shapetype = tShapeMultiPatch;
            }
            public void Addtype(int ptype)
            {
                typecol.Add(ptype);
            }
            /// <summary>
            /// Reads a multipatch body: box, part and point counts, part starts, one type per part,
            /// x/y points, the Z range into pbox, per-point z through ModZ, then the M range and M
            /// values, which are skipped.
            /// </summary>
            public override bool FillObject(shapes.ShapeReader sr, ref rboxrec pbox)
            {
                //read in bound


                if (!avoidgettingbounds)
                {
                    if (!FillInBox(sr, ref pbox))
                        return false;
                }


                numparts = sr.ReadInteger(0);
                numpoints = sr.ReadInteger(0);

                Pointcol.Clear();
                Partcol.Clear();

                for (int i = 0; i < numparts; i++)
                {
                    int i1 = sr.ReadInteger(0);
                    Addpart(i1);

                }
                for (int i = 0; i < numparts; i++)
                {
                    int i1 = sr.ReadInteger(0);
                    Addtype(i1);

                }

                for (int i = 0; i < numpoints; i++)
                {
                    coord c = new coord(0, 0, 0);
                    c.x = sr.ReadDouble(0);
                    c.y = sr.ReadDouble(0);
                    Addpoint(c);
                }
                pbox.mincoord.z = sr.ReadDouble(0);
                pbox.maxcoord.z = sr.ReadDouble(0);
                for (int i = 0; i < numpoints; i++)
                {
                    double dz = sr.ReadDouble(0);
                    if (!ModZ(dz, i))   //patch it only if changed to obj
                        return false;
                }
                double m2 = sr.ReadDouble(0);   //skip the m value
                m2 = sr.ReadDouble(0);  //skip the m value
                for (int i = 0; i < numpoints; i++)   //again skip the m array values
                {
                    m2 = sr.ReadDouble(0);
                }

                return true;

            }


            /// <summary>
            /// Writes the same layout FillObject reads, with the Z range from bound, per-point z
            /// from Pointcol, and zeros for every M value.
            /// </summary>
            public override string SaveObject(ref shapes.ShapeWriter sw)
            {
                string error = "";
                error = sw.WriteBox(bound);

                int partcount = Partcol.Count;
                int pointcount = Pointcol.Count;

                error = sw.WriteInteger(partcount, 0);
                error = sw.WriteInteger(pointcount, 0);
                foreach (int i in Partcol)
                {
                    error = sw.WriteInteger(i, 0);
                    if (error.Length > 0)
                        return error;
                }
                foreach (int i in typecol)
                {
                    error = sw.WriteInteger(i, 0);
                    if (error.Length > 0)
                        return error;
                }

                foreach (coord c in Pointcol)
                {
                    error = sw.WriteCoordXY(c);
                    if (error.Length > 0)
                        return error;
                }

                error = sw.WriteDouble(bound.mincoord.z, 0);
                if (error.Length > 0)
                    return error;

                error = sw.WriteDouble(bound.maxcoord.z, 0);
                if (error.Length > 0)
                    return error;

                foreach (coord c in Pointcol)
                {
                    error = sw.WriteDouble(c.z, 0);
                    if (error.Length > 0)
                        return error;
                }

                double m = 0d;
                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;

                error = sw.WriteDouble(m, 0);
                if (error.Length > 0)
                    return error;

                foreach (coord c in Pointcol)
                {
                    error = sw.WriteDouble(m, 0);
                    if (error.Length > 0)
                        return error;
                }
                return error;


            }



        }         //end ShapeMultiPatch

    }
}
