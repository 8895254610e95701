/*
 * Reads, holds, edits and writes shapefile geometry. ShapeReader decodes the binary layout, with
 * big-endian header integers and little-endian type codes and doubles, and ShapeWriter encodes it.
 * A ShapeNull subclass for each shape type code fills itself from a reader or from coordinate
 * lists and saves itself back. ShapeList owns an ArrayList of these shapes and a running bounding
 * box; reading builds shapes record by record through CreateShape and FillObject. Writing takes
 * two passes: it writes placeholder lengths, then seeks back to patch each record header and the
 * main header, and records every record's offset and length in Indices, which the index-file
 * writers then emit. Load_in_shapelist pairs each exploded shape with the .dbf row at the same
 * position and averages every converted coordinate.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;

namespace AmazonSimpleDBExample
{
	/// <summary>
	/// Shape type codes and byte-order flags are private constants of this outer class, so the
	/// nested reader, writer and shape classes share them directly.
	/// </summary>
	public class shapes
	{
		const int IOBuffSize = 60000; //60k+

		/// <summary>
		/// The plain codes are the values stored in each header. Every Z variant is its base code
		/// plus 10 and every M variant its base code plus 20: PolygonZ is 5 + 10 = 15 and PolygonM
		/// is 5 + 20 = 25. MultiPatch is fixed at 31.
		/// </summary>
		const int tShapeNull = 0;
		const int tShapePoint = 1;
		const int tShapeArc = 3;
		const int tShapePOlygon = 5;
		const int tShapeMultiPoint = 8;

		const int tShapePointz = tShapePoint + 10;
		const int tShapePolylineZ = tShapeArc + 10;
		const int tShapePolygonZ = tShapePOlygon + 10;
		const int tShapeMultiPointZ = tShapeMultiPoint + 10;

		const int tShapePointM = tShapePoint + 20;
		const int tShapePolyLineM = tShapeArc + 20;
		const int tShapePolyGonM = tShapePOlygon + 20;
		const int tShapeMultiPointM = tShapeMultiPoint + 20;

		const int tShapeMultiPatch = 31;

		const int ExtractPoint = 1;
		const int ExtractLine = 2;

		const int docoords = 1;
		const int dolines = 2;
		const int dogroups = 3;
		const int donothing = 0;

		// datum types
		const int LittleEndian = 0;
		/// <summary>
		/// These are the order flags passed to the reader and writer. Only LittleEndian (0) leaves
		/// bytes as they are; any other value, BigEndian included, reverses them.
		/// </summary>
		const int BigEndian = 1;

		// some rendering stuff
		const int ShapeLabelOff = 1000000;
		const int AttribLabelOff = 50000;

		/// <summary>
		/// Holds the shapes of one file in shapelist, in file or insertion order. It also keeps
		/// their union box in bound and the average position from the last Load_in_shapelist pass.
		/// </summary>
		public class ShapeList
		{
			/// <summary>
			/// Set by each read or write method from whether its stream opened, so a later failed
			/// write sets it false even after a good read.
			/// </summary>
			public bool valid = false;
			/// <summary>
			/// Filled by the write methods with one entry per record. Each entry holds the record's
			/// start offset and its content length, both in 16-bit words, as the index file stores
			/// them.
			/// </summary>
			public List<ShapeIndexObject> Indices = new List<ShapeIndexObject>();
			public string filename = "";
			public string Shapename = "";
			public string pointname = "";
			public int pointindex = -1;

			public bool shape_output_in_utm = true;
			/// <summary>
			/// These are the datum labels Load_in_shapelist compares against; any label other than
			/// the first two selects the ENL case.
			/// </summary>
			public string shape_wgs = "Lat,Lon,Alt in WGS84";
			public string shape_local = "Lat,Lon,Alt";
			public string shape_enl = "ENL";

			/// <summary>
			/// Count of coordinates converted by Load_in_shapelist. avepos holds their running sum
			/// during the pass and their mean after it.
			/// </summary>
			private int avepos_count = 0;
			public int average_position_count { get { return avepos_count; } }
			private EarthCoordinate avepos = new EarthCoordinate(0.0, 0.0, 0.0);
			public EarthCoordinate average_position { get { return avepos; } }
			/// <summary>
			/// Union box of the list. ReadShapeFile replaces it with the file header's box, while
			/// AddShape and the create methods only grow it.
			/// </summary>
			public rboxrec bound = new rboxrec();
			public ArrayList shapelist = new ArrayList(100);
			/// <summary>
			/// Reader kept between calls. LoadAndReadShape opens it and leaves it open for
			/// streaming reads; ReadShapeFile closes and clears it when done.
			/// </summary>
			private ShapeReader sr = null;
			private ShapeWriter sw = null;
			/// <summary>
			/// Last header read or written. The write methods fill its fields before writing it,
			/// and getextents reads its box.
			/// </summary>
			public mainheaderrec mainheader;

			/// <summary>
			/// Shapename is the bare file name, so "data/roads.shp" gives "roads".
			/// </summary>
			public ShapeList(String filename)
			{
				initbound();
				this.filename = filename;
				Shapename = Path.GetFileNameWithoutExtension(filename);
			}

			public ShapeList()
			{
				initbound();
				filename = "";
				Shapename = "";
			}

			public bool isvalid
			{
				get { return valid; }
			}

			/// <summary>
			/// Reads the next record header from the open reader sr and returns an empty shape of
			/// the matching type, with the header's label, length and type copied in. The record
			/// content is left unread for FillObject. The copied length is in bytes, because
			/// ReadRecordHeader doubles the stored word count. An unknown type code gives null,
			/// with the stream left just past the type integer. sr must be open and positioned at a
			/// record start.
			/// </summary>
			public ShapeNull CreateShape()
			{
				recordheaderrec recordhead;
				ShapeNull sp = null;


				recordhead = sr.ReadRecordHeader();
				switch(recordhead.shapetype)
				{
					case tShapeNull:
						sp = new ShapeNull();
						break;

					case tShapePoint:
						sp = new ShapePoint();
						break;

					case tShapeArc:
						sp = new ShapePolyline();
						break;

					case tShapePOlygon:
						sp = new ShapePolygon();
						break;

					case tShapeMultiPoint:
						sp = new ShapeMultipoint();
						break;

					case tShapePointz:
						sp = new ShapePointZ();
						break;

					case tShapePolylineZ:
						sp = new ShapePolylineZ();
						break;

					case tShapePolygonZ:
						sp = new ShapePolygonZ();
						break;

					case tShapeMultiPointZ:
						sp = new ShapeMultipointZ();
						break;

					case tShapePointM:
						sp = new ShapePointM();
						break;

					case tShapePolyLineM:
						sp = new ShapePolylineM();
						break;

					case tShapePolyGonM:
						sp = new ShapePolygonM();
						break;

					case tShapeMultiPointM:
						sp = new ShapeMultipointM();
						break;

					case tShapeMultiPatch:
						sp = new ShapeMultiPatch();
						break;

					default:
						break;
				}
				if (sp != null)
				{
					sp.rhead.lable = recordhead.lable;
					sp.rhead.length = recordhead.length;
					sp.rhead.shapetype = recordhead.shapetype;
				}
				return sp;
			}

			/// <summary>
			/// Null means either an unknown type or a content read that failed; ReadShapeFile
			/// treats both as a bad file. pbox receives the record's box from FillObject.
			/// </summary>
			public ShapeNull GetNextShape(ref rboxrec pbox)
			{
				ShapeNull newShape = null;

				newShape = CreateShape();
				if (newShape == null) return null;

				if (!newShape.FillObject(sr, ref pbox)) return null;

				return newShape;
			}

			/// <summary>
			/// An out-of-range index shows a message box and returns null instead of throwing, so
			/// callers must check for null.
			/// </summary>
			public ShapeNull GetShapeAtIndex(int index)
			{
				ShapeNull newShape = null;

				if ((index < 0) || (index >= shapelist.Count))
				{
					MessageBox.Show("Shape index out of bounds");
					return newShape;
				}

				newShape = (ShapeNull)shapelist[index];

				return newShape;
			}

			/// <summary>
			/// Builds a shape from a buffer laid out as ToByteFormat writes it: a little-endian
			/// type integer followed directly by the content SaveObject writes, with no record
			/// header. The label is set to shapelist.Count, which is the index the shape gets when
			/// it is added. Length is zeroed because the writers recompute it. An unknown type
			/// returns false and adds nothing.
			/// </summary>
			public bool CreateShapeFromByteArray(byte[] data)
			{
				ShapeReader mem_sr = new ShapeReader(data);
				recordheaderrec recordhead = new recordheaderrec();
				ShapeNull sp = null;

				recordhead.shapetype = mem_sr.ReadInteger(LittleEndian);
				switch(recordhead.shapetype)
				{
					case tShapeNull:
						sp = new ShapeNull();
						break;

					case tShapePoint:
						sp = new ShapePoint();
						break;

					case tShapeArc:
						sp = new ShapePolyline();
						break;

					case tShapePOlygon:
						sp = new ShapePolygon();
						break;

					case tShapeMultiPoint:
						sp = new ShapeMultipoint();
						break;

					case tShapePointz:
						sp = new ShapePointZ();
						break;

					case tShapePolylineZ:
						sp = new ShapePolylineZ();
						break;

					case tShapePolygonZ:
						sp = new ShapePolygonZ();
						break;

					case tShapeMultiPointZ:
						sp = new ShapeMultipointZ();
						break;

					case tShapePointM:
						sp = new ShapePointM();
						break;

					case tShapePolyLineM:
						sp = new ShapePolylineM();
						break;

					case tShapePolyGonM:
						sp = new ShapePolygonM();
						break;

					case tShapeMultiPointM:
						sp = new ShapeMultipointM();
						break;

					case tShapeMultiPatch:
						sp = new ShapeMultiPatch();
						break;

					default:
						break;
				}
				if (sp != null)
				{
					sp.rhead.lable = shapelist.Count;
					sp.rhead.length = 0;
					sp.rhead.shapetype = recordhead.shapetype;
					// A fresh box is filled by FillObject and passed to bound.update, so the list
					// box takes in the new shape.
					rboxrec pbox = new rboxrec();
					sp.FillObject(mem_sr, ref pbox);
					bound.update(pbox);
				}
				else
					return false;

				shapelist.Add(sp);

				return true;
			}

			/// <summary>
			/// Uses the same dispatch as CreateShapeFromByteArray but fills the shape from
			/// coordinate lists. The shape is added whatever FillObject returns. For example, a
			/// ShapePoint given an empty list keeps its zero coordinate, and a base ShapeNull
			/// ignores the lists; both are still added and their bound merged.
			/// </summary>
			public bool CreateShapeFromCoordList(List<List<coord>> coords, int shape_type)
			{
				recordheaderrec recordhead = new recordheaderrec();
				ShapeNull sp = null;

				recordhead.shapetype = shape_type;
				switch(recordhead.shapetype)
				{
					case tShapeNull:
						sp = new ShapeNull();
						break;

					case tShapePoint:
						sp = new ShapePoint();
						break;

					case tShapeArc:
						sp = new ShapePolyline();
						break;

					case tShapePOlygon:
						sp = new ShapePolygon();
						break;

					case tShapeMultiPoint:
						sp = new ShapeMultipoint();
						break;

					case tShapePointz:
						sp = new ShapePointZ();
						break;

					case tShapePolylineZ:
						sp = new ShapePolylineZ();
						break;

					case tShapePolygonZ:
						sp = new ShapePolygonZ();
						break;

					case tShapeMultiPointZ:
						sp = new ShapeMultipointZ();
						break;

					case tShapePointM:
						sp = new ShapePointM();
						break;

					case tShapePolyLineM:
						sp = new ShapePolylineM();
						break;

					case tShapePolyGonM:
						sp = new ShapePolygonM();
						break;

					case tShapeMultiPointM:
						sp = new ShapeMultipointM();
						break;

					case tShapeMultiPatch:
						sp = new ShapeMultiPatch();
						break;

					default:
						break;
				}
				if (sp != null)
				{
					sp.rhead.lable = shapelist.Count;
					sp.rhead.length = 0;
					sp.rhead.shapetype = recordhead.shapetype;
					sp.FillObject(coords);
					bound.update(sp.bound);
				}
				else
					return false;

				shapelist.Add(sp);

				return true;
			}			

			/// <summary>
			/// Replaces the list with every record in the file, in file order, and sets bound from
			/// the header's box rather than from the shapes. If the file will not open, valid is
			/// false and the list is left as it was. A bad record stops the read with false,
			/// leaving the records read so far in shapelist. The reader is closed and cleared on
			/// every exit after opening, so a later LoadAndReadShape reopens it from filename.
			/// </summary>
			public bool ReadShapeFile(String filename)
			{
				this.filename = filename;
				sr = new ShapeReader(filename);
				valid = (sr.r != null);
				if (!valid)
				{
					sr = null;
					return false;
				}

				shapelist.Clear();
				mainheader = sr.ReadMainHeader();
				bound = new rboxrec(mainheader.bound);

				ShapeNull sp = null;
				// PeekChar returns -1 at the end of the stream, so the loop runs until all records
				// are consumed. Each GetNextShape call must therefore leave the stream exactly at
				// the next record start.
				while (sr.r.PeekChar() >= 0)
				{
					rboxrec pbox = new rboxrec();
					sp = GetNextShape(ref pbox);
					if (sp == null)
					{
						sr.closestreams();
						sr = null;
						return false;
					}
					shapelist.Add(sp);
				}

				sr.closestreams();
				sr = null;
				return true;
			}

			/// <summary>
			/// Returns one entry per shape in shapelist order; each entry is a list of parts and
			/// each part a list of coordinates. A file that fails to read gives an empty list, and
			/// ShapeNull records contribute a null entry.
			/// </summary>
			public List<List<List<coord>>> ReadShapeFile_exploded(String filename)
			{
				List<List<List<coord>>> parts = new List<List<List<coord>>>();

				if (!ReadShapeFile(filename)) return parts;

				List<List<coord>> coords;
				foreach (ShapeNull sp in shapelist)
				{
					coords = sp.Exploded();
					parts.Add(coords);
				}

				return parts;
			}

			public void ReportWriteError(string error)
			{
				MessageBox.Show("An error has been detected trying to write the file: " + filename +
								". The exception report is:- " + error);
			}

			/// <summary>
			/// Writes shapelist to filename, replacing any existing file, then writes the index
			/// file. The main header takes its type from the first shape and its box from bound.
			/// The main header and each record header first go out with placeholder lengths. After
			/// each record's content, the writer seeks back, rewrites that header with the measured
			/// length, then seeks forward again. Finally the main header is rewritten at offset 0
			/// with the total length. Any write error closes the stream, shows a message and
			/// returns false.
			/// </summary>
			public bool WriteShapeFile(string pdnfile)
			{
				string path = filename;
				// Indices is rebuilt here in step with the records, and WriteIndexFile reads it
				// afterwards.
				Indices.Clear();
				sw = new ShapeWriter(path);
				valid = (sw.w != null);
				if (!valid)
				{
					sw = null;
					return false;
				}

				// An empty list returns false here, after the output file has already been
				// created.
				if (shapelist.Count == 0)
					return false;

				mainheader.shapetype = ((ShapeNull)shapelist[0]).rhead.shapetype;
				mainheader.bound = new rboxrec(bound.mincoord.x, bound.mincoord.y, bound.maxcoord.x, bound.maxcoord.y);
				// 9994 and 1000 are the shapefile file code and version. ReadMainHeader rejects
				// any other file code.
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

				// File length is counted in 16-bit words and starts at 50 for the 100-byte main
				// header.
				int filesize = 50;
				int shapelable = 0;
				foreach (ShapeNull sp in shapelist)
				{
					// Byte offset where this record's header begins; the patch-up seek returns
					// here.
					int currpos = (int)sw.w.BaseStream.Position;
					sp.rhead.lable = ++shapelable;
					sp.rhead.length = 0;
					error = sw.WriteRecordHeader(sp.rhead);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}

					error = sp.SaveObject(ref sw);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}

					int after = (int)sw.w.BaseStream.Position;
					// The content length excludes the 8-byte label and length fields but includes
					// the 4-byte type written by WriteRecordHeader. A point record spans 8 + 4 +
					// 16 = 28 bytes, so reclen is 20 and the stored length is 10 words.
					int reclen = after - currpos - 8;
					sp.rhead.length = reclen >> 1;
					sw.w.Seek(currpos, SeekOrigin.Begin);

					error = sw.WriteRecordHeader(sp.rhead);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}

					sw.w.Seek(after, SeekOrigin.Begin);

					// Index offsets are in words too, so the first record, at byte 100, gets
					// offset 50.
					currpos = currpos >> 1;
					ShapeIndexObject newIndex = new ShapeIndexObject(currpos, sp.rhead.length);
					Indices.Add(newIndex);
					// Each record adds its content length plus 4 words of header. A file holding
					// one point record therefore has 50 + 10 + 4 = 64 words, which is 128 bytes.
					filesize += (sp.rhead.length + 4);
				}

				mainheader.filelength = filesize;

				sw.w.Seek(0, SeekOrigin.Begin);
				error = sw.WriteMainHeader(mainheader);
				if (error.Length > 0)
				{
					sw.w.Close();
					ReportWriteError(error);
					return false;
				}

				sw.w.Close();

				WriteIndexFile(pdnfile);

				return true;
			}

			/// <summary>
			/// Uses the same two-pass layout as WriteShapeFile but writes to the given path, closes
			/// through ShapeWriter.Close and does not write the index file. It appends one entry
			/// per record to Indices, so WriteIndexFileDirectly must be called afterwards to write
			/// those offsets.
			/// </summary>
			public bool WriteShapeFileDirectly(string shpfile)
			{
				string path = shpfile;
				sw = new ShapeWriter(path);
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

				int filesize = 50;
				int shapelable = 0;
				foreach (ShapeNull sp in shapelist)
				{
					int currpos = (int)sw.w.BaseStream.Position;
					sp.rhead.lable = ++shapelable;
					sp.rhead.length = 0;
					error = sw.WriteRecordHeader(sp.rhead);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}

					error = sp.SaveObject(ref sw);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}

					int after = (int)sw.w.BaseStream.Position;
					int reclen = after - currpos - 8;
					sp.rhead.length = reclen >> 1;
					sw.w.Seek(currpos, SeekOrigin.Begin);

					error = sw.WriteRecordHeader(sp.rhead);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}

					sw.w.Seek(after, SeekOrigin.Begin);

					currpos = currpos >> 1;
					ShapeIndexObject newIndex = new ShapeIndexObject(currpos, sp.rhead.length);
					Indices.Add(newIndex);
					filesize += (sp.rhead.length + 4);
				}

				mainheader.filelength = filesize;

				sw.w.Seek(0, SeekOrigin.Begin);
				error = sw.WriteMainHeader(mainheader);
				if (error.Length > 0)
				{
					sw.w.Close();
					ReportWriteError(error);
					return false;
				}

				sw.Close();

				return true;
			}						

			/// <summary>
			/// Writes the .shx file at filename with its extension changed, built from Indices, so
			/// it needs a preceding WriteShapeFile. The 100-byte header follows the main header's
			/// field order. It starts with the big-endian file code, five zero words and the
			/// length. Then come the little-endian version and type, the x/y box, two z doubles and
			/// two zero measure doubles.
			/// </summary>
			public bool WriteIndexFile(string pdnfile)
			{
				string path = filename;
				sw = new ShapeWriter(path, true);
				valid = (sw.w != null);
				if (!valid)
				{
					sw = null;
					return false;
				}

				if (shapelist.Count == 0)
					return false;

				int shapetype = ((ShapeNull)shapelist[0]).rhead.shapetype;

				int filecode = 9994;
				string error = sw.WriteInteger(filecode, 1);
				if (error.Length > 0)
				{
					sw.w.Close();
					ReportWriteError(error);
					return false;
				}

				int i = 0;
				for (; i <= 4; i++)
				{
					error = sw.WriteInteger(0, 1);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}
				}

				// The index length is in words: 50 for the header plus 4 per entry, because each
				// entry is two 4-byte integers. Three shapes give 50 + 12 = 62 words, which is 124
				// bytes.
				int indexlen = 50 + (4 * Indices.Count);
				error = sw.WriteInteger(indexlen, 1);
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

				error = sw.WriteInteger(shapetype, 0);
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


				for (i = 0; i <= 1; i++)
				{
					error = sw.WriteDouble(0.0, 0);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}
				}

				// Each entry is the record's word offset followed by its content length, both
				// big-endian, in shapelist order.
				foreach (ShapeIndexObject io in Indices)
				{
					error = sw.WriteInteger(io.offset, 1);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}

					error = sw.WriteInteger(io.length, 1);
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
			/// Uses the same field order as WriteIndexFile, but the path is the given one with its
			/// extension changed to .shx, and the stream is flushed before closing. It also reads
			/// Indices, so call it after WriteShapeFileDirectly.
			/// </summary>
			public bool WriteIndexFileDirectly(string shxfile)
			{
				string error = "";
				string path = shxfile;
				sw = new ShapeWriter(path, true);
				valid = (sw.w != null);
				if (!valid)
				{
					sw = null;
					return false;
				}

				if (shapelist.Count == 0)
					return false;

				int shapetype = ((ShapeNull)shapelist[0]).rhead.shapetype;

				int filecode = 9994;
				error = sw.WriteInteger(filecode, 1);
				if (error.Length > 0)
				{
					sw.w.Close();
					ReportWriteError(error);
					return false;
				}

				int i = 0;
				for (; i <= 4; i++)
				{
					error = sw.WriteInteger(0, 1);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}
				}

				int indexlen = 50 + (4 * Indices.Count);
				error = sw.WriteInteger(indexlen, 1);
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

				error = sw.WriteInteger(shapetype, 0);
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


				for (i = 0; i <= 1; i++)
				{
					error = sw.WriteDouble(0.0, 0);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}
				}

				foreach (ShapeIndexObject io in Indices)
				{
					error = sw.WriteInteger(io.offset, 1);
					if (error.Length > 0)
					{
						sw.w.Close();
						ReportWriteError(error);
						return false;
					}

					error = sw.WriteInteger(io.length, 1);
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

			public bool WriteWGS84ProjectFile(string prjfile)
			{
				return true;
			}

			/// <summary>
			/// Returns the header's box, not bound, so shapes added since the last read or
			/// RecalcBound are not reflected.
			/// </summary>
			public rboxrec getextents()
			{
				rboxrec box = new rboxrec();
				box.mincoord = mainheader.bound.mincoord;
				box.maxcoord = mainheader.bound.maxcoord;
				return box;
			}

			/// <summary>
			/// Rewinds an open file before and after, so the next read starts at the main header
			/// again. With no file open, a reader is opened from filename for this read only; the
			/// byte-array reader has no FS.
			/// </summary>
			public mainheaderrec ReadShapeHeader()
			{
				ShapeReader reader = sr ?? new ShapeReader(filename);
				reader.FS.Seek(0, SeekOrigin.Begin);
				mainheader = reader.ReadMainHeader();
				if (reader == sr) sr.FS.Seek(0, SeekOrigin.Begin);
				else reader.closestreams();
				return mainheader;
			}

			/// <summary>
			/// Streams one record per call from the kept reader. Point types are filled directly.
			/// For the other types the box is read here first, and avoidgettingbounds stops
			/// FillObject from reading it a second time. A null-type record returns null, and an
			/// unknown type also returns null after its box has been consumed.
			/// </summary>
			public ShapeNull LoadAndReadShape(rboxrec worldbox)
			{
				recordheaderrec rhead;
				ShapeNull newshape = null;
				rboxrec pbox = new rboxrec();

				// With no file open, the file is opened from filename and read on from its first
				// record; it stays open for the next call.
				if (sr == null)
				{
					sr = new ShapeReader(filename);
					sr.ReadMainHeader();
				}
				rhead = sr.ReadRecordHeader();
				switch(rhead.shapetype)
				{
					case tShapeNull:
						return null;

					case tShapePoint: {
							newshape = new ShapePoint();
							newshape.FillObject(sr, ref pbox);
							break;
						}

					case tShapePointz: {
							newshape = new ShapePointZ();
							newshape.FillObject(sr, ref pbox);
							break;
						}

					case tShapePointM:
						newshape = new ShapePointM();
						newshape.FillObject(sr, ref pbox);
						break;
				}

				if (newshape != null)
				{
					newshape.rhead.lable = rhead.lable;
					newshape.rhead.length = rhead.length;
					newshape.rhead.shapetype = rhead.shapetype;
					return newshape;
				}

				// The box is read once into pbox and copied into the shape's bound. The flag is
				// cleared after the fill so that later reads into the same object read their own
				// box.
				pbox = sr.ReadBox();
				switch(rhead.shapetype)
				{
					case tShapeArc:
						newshape = new ShapePolyline();
						break;

					case tShapePOlygon:
						newshape = new ShapePolygon();
						break;

					case tShapeMultiPoint:
						newshape = new ShapeMultipoint();
						break;

					case tShapePolylineZ:
						newshape = new ShapePolylineZ();
						break;

					case tShapePolygonZ:
						newshape = new ShapePolygonZ();
						break;

					case tShapeMultiPointZ:
						newshape = new ShapeMultipointZ();
						break;
					case tShapePolyLineM:
						newshape = new ShapePolylineM();
						break;

					case tShapePolyGonM: {
							newshape = new ShapePolygonM();
							break;
						}

					case tShapeMultiPointM:
						newshape = new ShapeMultipointM();
						break;

					case tShapeMultiPatch:
						newshape = new ShapeMultiPatch();
						break;
				}

				if (newshape == null)
				{
					return null;
				}

				newshape.rhead.lable = rhead.lable;
				newshape.rhead.length = rhead.length;
				newshape.rhead.shapetype = rhead.shapetype;
				newshape.bound = new rboxrec(pbox);
				newshape.avoidgettingbounds = true;

				newshape.FillObject(sr, ref pbox);
				newshape.avoidgettingbounds = false;
				return newshape;
			}

			/// <summary>
			/// Returns the new shape's index and grows bound by the shape's box; the shape's label
			/// is left as it is.
			/// </summary>
			public int AddShape(ShapeNull newshape)
			{
				shapelist.Add(newshape);
				bound.update(newshape.bound);
				return shapelist.Count - 1;
			}

			/// <summary>
			/// Removing a shape leaves bound unchanged; RecalcBound rebuilds it from the remaining
			/// shapes. Later labels are not renumbered here, but the writers reassign all labels
			/// anyway.
			/// </summary>
			public bool DeleteShape(int index)
			{
				if ((index < 0) || (index >= shapelist.Count))
				{
					return false;
				}
				shapelist.RemoveAt(index);
				return true;
			}

			/// <summary>
			/// The new shape takes the old one's position, but bound is not updated for it.
			/// </summary>
			public bool ReplaceShape(ShapeNull editedshape, int index)
			{
				if ((index < 0) || (index >= shapelist.Count))
				{
					return false;
				}
				shapelist.RemoveAt(index);
				shapelist.Insert(index, editedshape);
				return true;
			}

			//-------------------------------------------BOUNDING--------------------------

			public void initbound()
			{
				// Replaces the list box with a new default rboxrec; nothing else is reset.
				bound = new rboxrec();
			}

			/// <summary>
			/// Grows the list box by both corners of the given box.
			/// </summary>
			public void updateboundbyrect(rboxrec box)
			{
				updatebound(box.mincoord);
				updatebound(box.maxcoord);
			}

			/// <summary>
			/// Grows the box to include c in x and y only; z is ignored.
			/// </summary>
			public void updatebound(coord c)
			{
				if (c.x < bound.mincoord.x) bound.mincoord.x = c.x;
				if (c.y < bound.mincoord.y) bound.mincoord.y = c.y;
				if (c.x > bound.maxcoord.x) bound.maxcoord.x = c.x;
				if (c.y > bound.maxcoord.y) bound.maxcoord.y = c.y;
			}

			/// <summary>
			/// Requires a box of positive width and height, so a box whose min and max are the same
			/// point fails. ShapeNull.IsBoundValid accepts such a box.
			/// </summary>
			public bool IsBoundValid()
			{
				if (bound.mincoord.x >= bound.maxcoord.x) return false;
				if (bound.mincoord.y >= bound.maxcoord.y) return false;
				return true;
			}

			/// <summary>
			/// Rebuilds bound from scratch. It recomputes every shape's own box, merges those that
			/// pass ShapeNull.IsBoundValid, then copies the result into the header. An empty list
			/// leaves the reset box and returns false. ShapePoint.recalcbound builds its box from a
			/// square 0.5 either side of the point.
			/// </summary>
			public bool RecalcBound()
			{
				initbound();
				if (shapelist.Count == 0) return false;

				foreach (ShapeNull sp in shapelist)
				{
					sp.recalcbound();
					if (sp.IsBoundValid()) updateboundbyrect(sp.bound);
				}

				mainheader.bound = bound;
				return IsBoundValid();
			}

			/// <summary>
			/// Only lla_in_wgs84 is converted: c.y, c.x and c.z are passed to the EarthCoordinate
			/// constructor in that order, swapping x and y. Every other datum type returns an
			/// all-zero coordinate, and those zeros still enter the average in Load_in_shapelist.
			/// </summary>
			public EarthCoordinate get_wgs84(coord c, shape_datum_types datum_type)
			{
				EarthCoordinate ec = new EarthCoordinate(0.0, 0.0, 0.0);

				switch(datum_type)
				{
					case shape_datum_types.lla_in_wgs84:
						return new EarthCoordinate(c.y, c.x, c.z);

					default:
						break;
				}

				return ec;
			}

			public void generate_new_linear_string(List<EarthCoordinate> picks, DataTable dt, List<KMLdata> attributes, int index)
			{
			}

			public void generate_new_polygon(List<EarthCoordinate> picks, DataTable dt, List<KMLdata> attributes, int index)
			{
			}

			public void generate_new_point(List<EarthCoordinate> picks, DataTable dt, List<KMLdata> attributes, int index)
			{
			}

			/// <summary>
			/// Builds the attribute file name by replacing the text after the last dot with .dbf,
			/// so "roads.shp" gives "roads.dbf". With no dot, or a dot only at the start, ".dbf" is
			/// appended. The table is returned exactly as DBFreader.ReadRawDBFfile gives it.
			/// </summary>
			public DataTable Load_in_dbffile(string shpfile)
			{
				string dbfext = ".dbf";
				string dbfname = "";
				int ext;
				DataTable dbfrecs = null;
				DBFreader dbf;


				ext = shpfile.LastIndexOf('.');
				if (ext <= 0)
				{
					dbfname = shpfile + dbfext;
				}
				else
				{
					dbfname = shpfile.Substring(0, ext) + dbfext;
				}
				dbf = new DBFreader(dbfname);
				dbfrecs = dbf.ReadRawDBFfile();
				return dbfrecs;
			}

			/// <summary>
			/// One title per column, in column order; a null table gives an empty list.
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
			/// Returns the cells of the row as strings in column order. A null table or an
			/// out-of-range index gives an empty list, which makes get_KMLextendeddatalist return
			/// null when there are column titles.
			/// </summary>
			private List<string> get_row_strings(DataTable dt, int index)
			{
				List<string> row = new List<string>();

				if ((dt != null) && (index >= 0) && (index < dt.Rows.Count))
				{
					DataRow dr;
					dr = dt.Rows[index];
					for (int i = 0; i < dt.Columns.Count; i++)
					{
						row.Add(dr[i].ToString());
					}
				}
				return row;
			}

			/// <summary>
			/// Pairs names with values by position and returns null when there are no names or the
			/// counts differ. names.IndexOf finds the first match, so a repeated column name is
			/// paired again with the first such column's value. A KMLdata constructor that throws
			/// only skips that pair.
			/// </summary>
			public List<KMLdata> get_KMLextendeddatalist(List<string> names, List<string> values)
			{
				int i;
				KMLdata kd;

				if (names.Count == 0)
				{
					return null;
				}

				if (names.Count != values.Count)
				{
					return null;
				}

				List<KMLdata> kmllist = new List<KMLdata>();

				foreach (string name in names)
				{
					i = names.IndexOf(name);
					if (i < values.Count)
					{
						try
						{
							kd = new KMLdata(names[i], values[i]);
							kmllist.Add(kd);
						}
						catch
						{
							continue;
						}
					}
				}
				return kmllist;
			}

			/// <summary>
			/// Reads the shape file exploded and loads the matching .dbf. For each part of each
			/// shape, it converts every coordinate with get_wgs84, adds it to the running average
			/// and dispatches the part by base shape type. Shapes and rows are matched by position,
			/// so the .dbf must list rows in record order. A missing table returns false after the
			/// shapes have been read. A shape file that fails to read leaves nothing to loop over,
			/// and the call still returns true if the table loads.
			/// </summary>
			public bool Load_in_shapelist(string shpfile, string datum_label, List<String> ColNames, ref string DBtype)
			{
				avepos_count = 0;
				avepos = new EarthCoordinate(0.0, 0.0, 0.0);
				shape_datum_types datum_type = shape_datum_types.lla_in_wgs84;
				if (datum_label != shape_wgs)
				{
					if (datum_label == shape_local)
					{
						datum_type = shape_datum_types.lla_in_local;
					}
					else
					{
						datum_type = shape_datum_types.enl_in_local;
					}
				}
				List<List<List<coord>>> dat = ReadShapeFile_exploded(shpfile);
				int sp_type = mainheader.shapetype;

				// Taking the code modulo 10 maps Z and M codes onto their base type: PolylineZ 13
				// and PolylineM 23 both give 3. MultiPatch 31 gives 1 and so takes the point
				// branch.
				sp_type = sp_type % 10;

				DataTable dbfrecs = Load_in_dbffile(shpfile);
				if (dbfrecs == null)
				{
					return false;
				}
				List<string> column_titles = get_column_titles(dbfrecs);

				foreach (List<List<coord>> lolc in dat)
				{
					// IndexOf compares list references, so index is the shape's position in dat
					// and selects the .dbf row paired with it.
					int index = dat.IndexOf(lolc);
					List<string> row_strings = get_row_strings(dbfrecs, index);
					List<KMLdata> attributes = get_KMLextendeddatalist(column_titles, row_strings);
					foreach (List<coord> loc in lolc)
					{
						List<EarthCoordinate> picks = new List<EarthCoordinate>(loc.Count);
						foreach (coord c in loc)
						{
							EarthCoordinate ec = get_wgs84(c, datum_type);
							picks.Add(ec);
							avepos.latdeg += ec.latdeg;
							avepos.londeg += ec.londeg;
							avepos.altdeg += ec.altdeg;
							avepos_count++;
						}
						switch (sp_type)
						{
							case tShapePoint:
							case tShapeMultiPoint:
								generate_new_point(picks, dbfrecs, attributes, index);
								break;

							case tShapePOlygon:
								generate_new_polygon(picks, dbfrecs, attributes, index);
								break;

							case tShapeArc:
								generate_new_linear_string(picks, dbfrecs, attributes, index);
								break;

							default:
								break;
						}
					}
				}
				// The sums become means over every coordinate of every part; with no coordinates
				// the average stays zero.
				if (avepos_count > 0)
				{
					avepos.latdeg /= avepos_count;
					avepos.londeg /= avepos_count;
					avepos.altdeg /= avepos_count;
				}
				return true;
			}
		}

		//-------------------------------------ShapeReader-------------------------------------

		public class ShapeReader
		{
			private string filename;
			private FileStream fs = null;
			private BinaryReader R = null;
			private MemoryStream M = null;

			/// <summary>
			/// Milliseconds spent reading the whole file in the buffering constructor, taken from
			/// the difference of two TickCount readings.
			/// </summary>
			private int loadinterval = 0;

			/// <summary>
			/// Call counter for ReadBytes that triggers a forced garbage collection once it passes
			/// 1000.
			/// </summary>
			private int barrel;
			private long start, stop;
			public int recordstart, recordend;

			public string Name { get { return filename; } }
			public FileStream FS { get { return fs; } }
			public BinaryReader r { get { return R; } }
			/// <summary>
			/// Scratch buffers for the fixed-size reversals and reads. ReadBytes replaces the read
			/// buffers with the array BinaryReader returns, so they only ever hold the latest
			/// value.
			/// </summary>
			private byte[] reversebytes2_b = new byte[2];
			private byte[] reversebytes4_b = new byte[4];
			private byte[] reversebytes8_b = new byte[8];
			private byte[] ReadInteger_buf = new byte[4];
			private byte[] ReadDWORD_buf = new byte[4];
			private byte[] ReadWord_buf = new byte[2];
			private byte[] ReadDouble_buf = new byte[8];
			private coord ReadCoordXY_c = new coord(0.0, 0.0, 0.0);
			private coord ReadCoordXYZ_c = new coord(0.0, 0.0, 0.0);
			private rboxrec ReadBox_b = new rboxrec();

			/// <summary>
			/// Serves reads from the given buffer, as CreateShapeFromByteArray uses it; Name stays
			/// null.
			/// </summary>
			public ShapeReader(byte[] data)
			{
				M = new MemoryStream(data);
				R = new BinaryReader(M);
			}

			/// <summary>
			/// If opening fails, the exception is shown in a message box and r stays null, which is
			/// how ReadShapeFile detects the failure.
			/// </summary>
			public ShapeReader(String name)
			{
				try
				{
					filename = name;
					fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
					R = new BinaryReader(fs);
				}
				catch(Exception ex)
				{
					MessageBox.Show("File Load exception: " + ex.Message);
					return;
				}
			}

			/// <summary>
			/// Reads the whole file into memory once, times that read into loadinterval, closes the
			/// file and serves later reads from a memory stream. On failure r stays null, as with
			/// the other file constructor.
			/// </summary>
			public ShapeReader(String name, bool putinwholefile)
			{
				filename = name;
				byte[] FullFileBuf = null;
				long length = 0;

				try
				{
					start = System.Environment.TickCount;
					fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
					length = fs.Length;
					FullFileBuf = new byte[length];
					fs.Read(FullFileBuf, 0, (int) length);
					stop = System.Environment.TickCount;
					loadinterval = (int) (stop - start);
					fs.Close();
					start = System.Environment.TickCount;
				}
				catch(System.Exception error)
				{
					MessageBox.Show("Loading up ShapeFile: " + name + " has resultedin the following exception: " + error.Message); ;
					return;
				}
				M = new MemoryStream(FullFileBuf, 0, (int) length);
				R = new BinaryReader(M);
			}

			/// <summary>
			/// Every 1001st call forces a garbage collection and resets the counter. If the read
			/// throws, a collection is forced and the read retried once; a second failure
			/// propagates. At the end of the stream, BinaryReader.ReadBytes returns fewer bytes
			/// than asked, and the BitConverter call that follows throws on the short array.
			/// </summary>
			public void ReadBytes(ref byte[] bites, int len)
			{
				bool res = false;

				barrel++;
				if (barrel > 1000)
				{
					System.GC.Collect();
					barrel = 0;
				}

				try
				{
					bites = r.ReadBytes(len);
				}
				catch
				{
					System.GC.Collect();
					res = true;
				}

				if (res) bites = r.ReadBytes(len);
			}

			/// <summary>
			/// Reverses the bytes in place by copying them backwards into the scratch buffer and
			/// back, so {0x12, 0x34} becomes {0x34, 0x12}.
			/// </summary>
			private void reversebytes2(ref byte[] bout)
			{
				int i = 0;
				for (; i < 2; i++)
				{
					reversebytes2_b[2 - i - 1] = bout[i];
				}

				i = 0;
				for (; i < 2; i++)
				{
					bout[i] = reversebytes2_b[i];
				}
			}

			private void reversebytes4(ref byte[] bout)
			{
				int i = 0;
				for (; i < 4; i++)
				{
					reversebytes4_b[4 - i - 1] = bout[i];
				}

				i = 0;
				for (; i < 4; i++)
				{
					bout[i] = reversebytes4_b[i];
				}
			}

			private void reversebytes8(ref byte[] bout)
			{
				int i = 0;
				for (; i < 8; i++)
				{
					reversebytes8_b[8 - i - 1] = bout[i];
				}

				i = 0;
				for (; i < 8; i++)
				{
					bout[i] = reversebytes8_b[i];
				}
			}

			/// <summary>
			/// General form for any count. It allocates a fresh temporary on each call, whereas the
			/// fixed-size versions reuse their field buffers.
			/// </summary>
			private void reversebytes(ref byte[] bout, int count)
			{
				byte[] temps = new byte[count];
				int i = 0;
				for (; i < count; i++)
				{
					temps[count - i - 1] = bout[i];
				}

				i = 0;
				for (; i < count; i++)
				{
					bout[i] = temps[i];
				}
			}

			/// <summary>
			/// Reads four bytes and reverses them unless order is LittleEndian, so big-endian
			/// fields come out right on a little-endian machine. For example, bytes 00 00 27 0A
			/// read with BigEndian give 9994.
			/// </summary>
			public int ReadInteger(int order)
			{
				int i;

				ReadBytes(ref ReadInteger_buf, 4);
				if (order != LittleEndian) reversebytes4(ref ReadInteger_buf);
				i = BitConverter.ToInt32(ReadInteger_buf, 0);
				return i;
			}

			public uint ReadDWORD(int order)
			{
				ReadBytes(ref ReadDWORD_buf, 4);
				if (order != LittleEndian) reversebytes4(ref ReadDWORD_buf);
				uint i = BitConverter.ToUInt32(ReadDWORD_buf, 0);
				return i;
			}

			public ushort ReadWord(int order)
			{
				ReadBytes(ref ReadWord_buf, 2);
				if (order != LittleEndian) reversebytes2(ref ReadWord_buf);
				ushort i = BitConverter.ToUInt16(ReadWord_buf, 0);
				return i;
			}

			public double ReadDouble(int order)
			{
				double up;

				ReadBytes(ref ReadDouble_buf, 8);
				if (order != LittleEndian) reversebytes8(ref ReadDouble_buf);
				up = BitConverter.ToDouble(ReadDouble_buf, 0);
				return up;
			}

			/// <summary>
			/// Returns a new coord on each call with z left at 0, so successive results do not
			/// share one object.
			/// </summary>
			public coord ReadCoordXY()
			{
				ReadCoordXY_c = new coord(0.0, 0.0, 0.0);

				ReadCoordXY_c.x = ReadDouble(LittleEndian);
				ReadCoordXY_c.y = ReadDouble(LittleEndian);

				return ReadCoordXY_c;
			}

			public coord ReadCoordXYZ()
			{
				ReadCoordXYZ_c = new coord(0.0, 0.0, 0.0);

				ReadCoordXYZ_c.x = ReadDouble(LittleEndian);
				ReadCoordXYZ_c.y = ReadDouble(LittleEndian);
				ReadCoordXYZ_c.z = ReadDouble(LittleEndian);

				return ReadCoordXYZ_c;
			}

			/// <summary>
			/// Reads four doubles in the order left, bottom, right, top, matching
			/// ShapeWriter.WriteBox.
			/// </summary>
			public rboxrec ReadBox()
			{
				ReadBox_b = new rboxrec();

				ReadBox_b.left = ReadDouble(LittleEndian);
				ReadBox_b.bottom = ReadDouble(LittleEndian);
				ReadBox_b.right = ReadDouble(LittleEndian);
				ReadBox_b.top = ReadDouble(LittleEndian);

				return ReadBox_b;
			}



			/// <summary>
			/// Parses the 100-byte header. The file code, five unused words and length are
			/// big-endian; the version, type and x/y box are little-endian; four further doubles
			/// are read and discarded. A file code other than 9994 returns at once with errorcode 1
			/// and isok false, having consumed only 4 bytes.
			/// </summary>
			public mainheaderrec ReadMainHeader()
			{
				int i;
				mainheaderrec mainhead = new mainheaderrec();
				mainhead.bound = new rboxrec();
				mainhead.filelength = 0;
				mainhead.version = 1000;
				mainhead.shapetype = 0;
				mainhead.unused1 = new int[5];
				mainhead.isok = false;
				mainhead.errorcode = 0;

				mainhead.filecode = ReadInteger(BigEndian);
				if (mainhead.filecode != 9994)
				{
					mainhead.errorcode = 1;
					return mainhead;
				}

				for (i = 0; i <= 4; i++)
					mainhead.unused1[i] = ReadInteger(BigEndian);

				mainhead.filelength = ReadInteger(BigEndian);
				mainhead.version = ReadInteger(LittleEndian);
				mainhead.shapetype = ReadInteger(LittleEndian);
				mainhead.bound.left = ReadDouble(LittleEndian);
				mainhead.bound.bottom = ReadDouble(LittleEndian);
				mainhead.bound.right = ReadDouble(LittleEndian);
				mainhead.bound.top = ReadDouble(LittleEndian);
				ReadDouble(LittleEndian);
				ReadDouble(LittleEndian);
				ReadDouble(LittleEndian);
				ReadDouble(LittleEndian);
				mainhead.isok = true;

				return mainhead;
			}

			/// <summary>
			/// The length on disk is in 16-bit words; shifting left by one gives bytes. recordend
			/// is the byte after the record, including its 8-byte header. The type integer is read
			/// only when the content is at least 4 bytes; shorter records report type null.
			/// </summary>
			public recordheaderrec ReadRecordHeader()
			{
				recordheaderrec recordhead = new recordheaderrec();

				recordhead.recordstart = r.BaseStream.Position;
				recordhead.lable = ReadInteger(BigEndian);
				recordhead.length = ReadInteger(BigEndian);
				recordhead.length = recordhead.length << 1;
				recordhead.recordend = recordhead.recordstart + recordhead.length + 8;
				recordhead.shapetype = tShapeNull;

				if (recordhead.length >= 4)
				{
					recordhead.shapetype = ReadInteger(LittleEndian);
				}

				return recordhead;
			}

			/// <summary>
			/// Seeks to the byte after the record as ReadRecordHeader computed it; a seek error is
			/// shown and returns false.
			/// </summary>
			public bool SkipRestOfRecord(recordheaderrec rhead)
			{
				bool res = true;
				try
				{
					r.BaseStream.Seek(rhead.recordend, SeekOrigin.Begin);
				}
				catch (Exception ex)
				{
					string mess = "Seek error recordend: " + rhead.recordend.ToString() + " Length: " + rhead.length.ToString() + " Exception: " + ex.Message;
					MessageBox.Show(mess);
					res = false;
				}
				return res;
			}

			/// <summary>
			/// Reads a box, the part and point counts, the part start indices and then the x/y
			/// points into the given lists after clearing them. It returns true unless a read
			/// throws.
			/// </summary>
			public bool ReadPolyBaseRecord(ref rboxrec bound, ref ArrayList Partcol, ref ArrayList Pointcol)
			{
				bound = ReadBox();

				int parts = ReadInteger(LittleEndian);
				int points = ReadInteger(LittleEndian);
				Pointcol.Clear();
				Partcol.Clear();

				int i = 0;
				for (; i < parts; i++)
				{
					int part = ReadInteger(LittleEndian);
					Partcol.Add(part);
				}
				i = 0;
				for (; i < points; i++)
				{
					coord pt = ReadCoordXY();
					Pointcol.Add(pt);
				}

				return true;
			}

			/// <summary>
			/// Closes whichever streams exist and clears the fields, so r is null afterwards and
			/// this reader cannot be used again.
			/// </summary>
			public void closestreams()
			{
				if (R != null) R.Close();
				if (M != null) M.Close();
				if (fs != null) fs.Close();
				M = null;
				R = null;
				fs = null;
			}


		}//end class

		//-------------------------------------------ShapeWriter-------------------------------------

		public class ShapeWriter
		{
			private string filename;
			private FileStream fs = null;
			private BinaryWriter R = null;
			private MemoryStream M = null;
			private bool debug = false;

			public string Name { get { return filename; } }
			public FileStream FS { get { return fs; } }
			public BinaryWriter w { get { return R; } }

			/// <summary>
			/// FileMode.Create replaces an existing file; an open failure throws from this
			/// constructor.
			/// </summary>
			public ShapeWriter(String name)
			{
				filename = name;
				fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
				R = new BinaryWriter(fs);
			}

			/// <summary>
			/// With indexfile true the extension is swapped, so "roads.shp" becomes "roads.shx".
			/// </summary>
			public ShapeWriter(String name, bool indexfile)
			{
				if (indexfile) filename = Path.ChangeExtension(name, ".shx");
				else filename = name;
				fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
				R = new BinaryWriter(fs);
			}

			/// <summary>
			/// Writes into a caller-owned memory stream, as ToByteFormat uses it; fs stays null.
			/// </summary>
			public ShapeWriter(ref MemoryStream mem)
			{
				M = mem;
				R = new BinaryWriter(M);
			}

			/// <summary>
			/// Errors are returned as the exception message instead of being thrown. An empty
			/// string means success, and the other write methods in this class return the same way.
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
				if (debug)
				{
				}
			}

			/// <summary>
			/// BitConverter gives bytes in machine order, and any order other than LittleEndian
			/// reverses them. On a little-endian machine, 9994 with BigEndian goes out as 00 00 27
			/// 0A.
			/// </summary>
			public string WriteInteger(int val, int order)
			{
				byte[] bites = BitConverter.GetBytes(val);
				if (order != LittleEndian) Array.Reverse(bites);
				return WriteBytes(bites);
			}

			public string WriteDWORD(uint val, int order)
			{
				byte[] bites = BitConverter.GetBytes(val);
				if (order != LittleEndian) Array.Reverse(bites);
				return WriteBytes(bites);
			}

			public string WriteWord(ushort val, int order)
			{
				byte[] bites = BitConverter.GetBytes(val);
				if (order != LittleEndian) Array.Reverse(bites);
				return WriteBytes(bites);
			}

			public string WriteDouble(double val, int order)
			{
				byte[] bites = BitConverter.GetBytes(val);
				if (order != LittleEndian) Array.Reverse(bites);
				return WriteBytes(bites);
			}

			public string WriteCoordXY(coord c)
			{
				string res = "";
				res = WriteDouble(c.x, LittleEndian);
				if (res.Length > 0) return res;

				return WriteDouble(c.y, LittleEndian);
			}

			public string WriteCoordXYZ(coord c)
			{
				string res = "";
				res = WriteDouble(c.x, LittleEndian);
				if (res.Length > 0) return res;

				res = WriteDouble(c.y, LittleEndian);
				if (res.Length > 0) return res;

				return WriteDouble(c.z, LittleEndian);
			}

			/// <summary>
			/// Writes left, bottom, right, top as two x/y pairs, the order ReadBox expects.
			/// </summary>
			public string WriteBox(rboxrec r)
			{
				string res = "";
				coord c;

				c = new coord(r.left, r.bottom, 0.0);
				res = WriteCoordXY(c);
				if (res.Length > 0) return res;

				c = new coord(r.right, r.top, 0.0);
				return WriteCoordXY(c);
			}

			/// <summary>
			/// Writes the 100-byte header in the order ReadMainHeader reads it, forcing the file
			/// code to 9994 and writing the z range and measure range as zeros. header.unused1 must
			/// hold at least five entries.
			/// </summary>
			public string WriteMainHeader(mainheaderrec header)
			{
				string res = "";
				header.filecode = 9994;
				double zero = 0.0;
				int i;

				res = WriteInteger(header.filecode, BigEndian);
				if (res.Length > 0) return res;

				for (i = 0; i <= 4; i++)
				{
					res = WriteInteger(header.unused1[i], BigEndian);
					if (res.Length > 0) return res;
				}

				double minz = 0.0;
				double maxz = 0.0;

				res = WriteInteger(header.filelength, BigEndian);
				if (res.Length > 0) return res;

				res = WriteInteger(header.version, LittleEndian);
				if (res.Length > 0) return res;

				res = WriteInteger(header.shapetype, LittleEndian);
				if (res.Length > 0) return res;

				res = WriteDouble(header.bound.left, LittleEndian);
				if (res.Length > 0) return res;

				res = WriteDouble(header.bound.bottom, LittleEndian);
				if (res.Length > 0) return res;

				res = WriteDouble(header.bound.right, LittleEndian);
				if (res.Length > 0) return res;

				res = WriteDouble(header.bound.top, LittleEndian);
				if (res.Length > 0) return res;

				// added to make zero 0.0 as for Global Mapper
				res = WriteDouble(minz, LittleEndian);
				if (res.Length > 0) return res;

				res = WriteDouble(maxz, LittleEndian);
				if (res.Length > 0) return res;

				res = WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;

				res = WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;

				return res;
			}

			/// <summary>
			/// Writes 12 bytes: label and length big-endian, then the type little-endian. The type
			/// therefore falls within the content that the length counts.
			/// </summary>
			public string WriteRecordHeader(recordheaderrec rhead)
			{
				string res = "";

				res = WriteInteger(rhead.lable, BigEndian);
				if (res.Length > 0) return res;

				res = WriteInteger(rhead.length, BigEndian);
				if (res.Length > 0) return res;

				res = WriteInteger(rhead.shapetype, LittleEndian);
				if (res.Length > 0) return res;

				return res;
			}

			/// <summary>
			/// Writes the layout ReadPolyBaseRecord reads: box, counts, part starts and x/y points.
			/// </summary>
			public string WritePolyBaseRecord(rboxrec bound, ArrayList Partcol, ArrayList Pointcol)
			{
				string res = "";
				res = WriteBox(bound);

				int parts = Partcol.Count;
				int points = Pointcol.Count;

				res = WriteInteger(parts, LittleEndian);
				if (res.Length > 0) return res;

				res = WriteInteger(points, LittleEndian);
				if (res.Length > 0) return res;

				foreach (int part in Partcol)
				{
					res = WriteInteger(part, LittleEndian);
					if (res.Length > 0) return res;
				}

				foreach (coord c in Pointcol)
				{
					res = WriteCoordXY(c);
					if (res.Length > 0) return res;
				}

				return res;
			}

			/// <summary>
			/// Flushes and closes the file stream, then closes the writer, swallowing exceptions
			/// from either. A memory writer has no fs, so only the BinaryWriter is closed.
			/// </summary>
			public void Close()
			{
				if (fs != null)
				{
					try
					{
						fs.Flush();
						fs.Close();
						fs = null;
					}
					catch (Exception)
					{
					}
				}
				if (R != null)
				{
					try
					{
						R.Close();
					}
					catch
					{
					}
				}
			}

		}

		//-------------------------Shape Types---------------------------
		public class ShapeNull
		{
			public string filename = "";
			public int pointindex = -1;
			public int rowindex = -1;

			/// <summary>
			/// Header of the record this shape came from or will be written as. Each subclass
			/// constructor sets shapetype, and the writers overwrite label and length.
			/// </summary>
			public recordheaderrec rhead;
			public rboxrec bound;
			/// <summary>
			/// When true, FillObject skips reading the box because the caller has already consumed
			/// it, as LoadAndReadShape does.
			/// </summary>
			public bool avoidgettingbounds = false;

			public ShapeNull()
			{
				initbound();
			}

			public virtual void recalcbound()
			{
			}

			public virtual void initbound()
			{
				bound = new rboxrec();
			}

			/// <summary>
			/// Fails only when a side is reversed, so a box of zero width or height, such as a
			/// single point's, still counts as valid.
			/// </summary>
			public bool IsBoundValid()
			{
				if (bound.left > bound.right) return false;
				if (bound.bottom > bound.top) return false;
				return true;
			}

			public virtual void updatebound(coord c)
			{
				if (c.x < bound.left) bound.left = c.x;
				if (c.y < bound.bottom) bound.bottom = c.y;
				if (c.x > bound.right) bound.right = c.x;
				if (c.y > bound.top) bound.top = c.y;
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
			/// Reads the record's box and makes it both the caller's pbox and this shape's bound.
			/// </summary>
			public virtual bool FillInBox(ShapeReader sr, ref rboxrec pbox)
			{
				pbox = sr.ReadBox();
				bound = pbox;
				return true;
			}

			public virtual string SaveBox(ref ShapeWriter sw)
			{
				return sw.WriteBox(bound);
			}

			/// <summary>
			/// The base versions read, write and explode nothing. A null record has no content
			/// after its type, and its exploded form is null.
			/// </summary>
			public virtual bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				return true;
			}

			public virtual string SaveObject(ref ShapeWriter sw)
			{
				return "";
			}

			public virtual List<List<coord>> Exploded()
			{
				return null;
			}

			/// <summary>
			/// Returns false because a null shape takes no coordinates.
			/// </summary>
			public virtual bool FillObject(List<List<coord>> coordlists)
			{
				return false;
			}

			public override string ToString()
			{
				switch(rhead.shapetype)
				{
					case tShapePoint:
						return "Shape: Point";
					case tShapeArc:
						return "Shape: Arc";
					case tShapePOlygon:
						return "Shape: Polygon";
					case tShapeMultiPoint:
						return "Shape: MultiPoint";
					case tShapePointz:
						return "Shape: Pointz";
					case tShapePolylineZ:
						return "Shape: PolylineZ";
					case tShapePolygonZ:
						return "Shape: PolygonZ";
					case tShapeMultiPointZ:
						return "Shape: MultiPointZ";
					case tShapePointM:
						return "Shape: PointM";
					case tShapePolyLineM:
						return "Shape: PolyLineM";
					case tShapePolyGonM:
						return "Shape: PolygonM";
					case tShapeMultiPointM:
						return "Shape: MultiPointM";
					case tShapeMultiPatch:
						return "Shape: MultiPatch";
					default:
						return base.ToString();
				}
			}

			/// <summary>
			/// Serialises the shape as the little-endian type followed by SaveObject's content,
			/// without a record header; CreateShapeFromByteArray reads this form back.
			/// </summary>
			public virtual byte[] ToByteFormat()
			{
				MemoryStream M = new MemoryStream();
				ShapeWriter mem_sw = new ShapeWriter(ref M);

				mem_sw.WriteInteger(rhead.shapetype, shapes.LittleEndian);

				SaveObject(ref mem_sw);

				byte[] res = M.ToArray();
				M.Close();

				return res;
			}
		}

		//-------------------------ShapePoint---------------------------
		public class ShapePoint : ShapeNull
		{
			public coord koord = new coord(0.0, 0.0, 0.0);

			public ShapePoint()
			{
				rhead.shapetype = tShapePoint;
			}

			/// <summary>
			/// Sets both corners of the box to the point, giving a zero-size box.
			/// </summary>
			public void setBoxRoundCoord(ref rboxrec PR, coord c)
			{
				PR.mincoord = c;
				PR.maxcoord = c;
			}

			/// <summary>
			/// Unlike the base, it resets the box before growing it, so the result depends only on
			/// c. It grows the reset box by the corners of a square spanning c.x ± 0.5 and c.y ±
			/// 0.5; for (10, 20) those run from 9.5 to 10.5 and from 19.5 to 20.5.
			/// </summary>
			public override void updatebound(coord c)
			{
				double bufzone = 0.5;
				rboxrec roundbox = new rboxrec(c.x - bufzone, c.y - bufzone,
					c.x + bufzone, c.y + bufzone);
				initbound();
				base.updatebound(roundbox.maxcoord);
				base.updatebound(roundbox.mincoord);
			}

			public override void recalcbound()
			{
				initbound();
				updatebound(koord);
			}

			/// <summary>
			/// Reads x and y only. The shape's bound becomes the zero-size box at the point, while
			/// recalcbound later gives the padded box.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				koord = sr.ReadCoordXY();
				setBoxRoundCoord(ref pbox, koord);
				bound = pbox;

				return true;
			}

			public override string SaveObject(ref ShapeWriter sw)
			{
				return sw.WriteCoordXY(koord);
			}

			/// <summary>
			/// One part holding the single point.
			/// </summary>
			public override List<List<coord>> Exploded()
			{
				List<coord> Coords = new List<coord>();
				List<List<coord>> List = new List<List<coord>>();

				Coords.Add(koord);
				List.Add(Coords);
				return List;
			}

			/// <summary>
			/// Takes the first coordinate of the first list. An empty outer list or an empty first
			/// list returns false and leaves the point unchanged.
			/// </summary>
			public override bool FillObject(List<List<coord>> coordlists)
			{
				if (coordlists.Count == 0) return false;
				List<coord> clist = coordlists[0];
				if (clist.Count == 0) return false;
				koord = new coord(clist[0]);
				recalcbound();
				return true;
			}
		}

		//-------------------------ShapePointZ---------------------------
		public class ShapePointZ : ShapePoint
		{
			public ShapePointZ()
			{
				rhead.shapetype = tShapePointz;
			}

			/// <summary>
			/// Reads x, y and z into the point, then one more double that is discarded. SaveObject
			/// writes that double back as zero, so a round trip keeps z but not the fourth value.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				koord = sr.ReadCoordXYZ();
				double mz = sr.ReadDouble(LittleEndian);
				setBoxRoundCoord(ref pbox, koord);
				bound = pbox;

				return true;
			}

			public override string SaveObject(ref ShapeWriter sw)
			{
				string res = "";
				res = sw.WriteCoordXYZ(koord);
				if (res.Length > 0) return res;

				double mz = 0.0;
				return sw.WriteDouble(mz, LittleEndian);
			}
		}

		//-------------------------ShapePointM---------------------------
		public class ShapePointM : ShapePoint
		{
			public ShapePointM()
			{
				rhead.shapetype = tShapePointM;
			}

			/// <summary>
			/// Uses the same 32-byte layout as ShapePointZ: three doubles into the point and a
			/// fourth discarded, with zero written back.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				koord = sr.ReadCoordXYZ();
				double mz = sr.ReadDouble(LittleEndian);
				setBoxRoundCoord(ref pbox, koord);
				bound = pbox;

				return true;
			}

			public override string SaveObject(ref ShapeWriter sw)
			{
				string res = "";
				res = sw.WriteCoordXYZ(koord);
				if (res.Length > 0) return res;

				double mz = 0.0;
				return sw.WriteDouble(mz, LittleEndian);
			}
		}

		//-------------------------ShapePolybase---------------------------
		public class ShapePolybase : ShapeNull
		{
			/// <summary>
			/// Counts from the last read; the Z and M subclasses use numpoints to know how many
			/// values follow the points.
			/// </summary>
			protected int numparts;//int     iNumParts;
			protected int numpoints;//int     iNumPoints;
			/// <summary>
			/// Output of createarrays: integer points and per-part point counts.
			/// </summary>
			protected ArrayList pointarray = new ArrayList();
			protected ArrayList partarray = new ArrayList();

			/// <summary>
			/// Pointcol holds the coords of all parts end to end, and Partcol holds the index in
			/// Pointcol where each part starts.
			/// </summary>
			protected ArrayList Pointcol = new ArrayList(100);
			protected ArrayList Partcol = new ArrayList(10);

			public ShapePolybase()
			{
			}

			~ShapePolybase()
			{
			}

			/// <summary>
			/// Resets the box and grows it by every point in Pointcol.
			/// </summary>
			public override void recalcbound()
			{
				initbound();
				for (int i = 0; i < Pointcol.Count; i++)
				{
					coord c = (coord) Pointcol[i];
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
			/// Writes the element back with RemoveAt and Insert so the new z is kept even when
			/// coord is a value type boxed in the ArrayList. An index outside the list returns
			/// false.
			/// </summary>
			public bool ModZ(double z, int index)
			{
				if ((index < 0) || (index >= Pointcol.Count)) return false;
				coord c = (coord) Pointcol[index];
				c.z = z;
				Pointcol.RemoveAt(index);
				Pointcol.Insert(index, c);
				return true;
			}

			/// <summary>
			/// Rebuilds pointarray and partarray from the parts, truncating each coordinate to
			/// integers and dropping any point equal to the previously kept one. A part with fewer
			/// than two kept points is removed, and partarray stores each kept part's point count,
			/// not its start. For example, (1.2, 3.9), (1.7, 3.1) and (5, 5) truncate to (1, 3),
			/// (1, 3) and (5, 5), leaving two points and a count of 2. Returns true whenever there
			/// are points, with totalparts counting the kept parts.
			/// </summary>
			public bool createarrays(bool infullview, out int totalparts)
			{
				coord coo;
				Point lastday1 = new Point(0, 0);
				Point newday1 = new Point(0, 0);
				ArrayList Pcl;
				ArrayList Ptcol;
				int index;

				bool ret = false;
				totalparts = 0;
				cleararrays();
				infullview = true;

				Pcl = Pointcol;
				Ptcol = Partcol;

				if (Pcl.Count > 0)
				{
					ArrayList downpoint = pointarray;
					ArrayList downpart = partarray;
					int count;

					for (int i = 0; i < Ptcol.Count; i++)
					{
						index = (int) Ptcol[i];
						int start = index;
						int stop;
						if (i < (Ptcol.Count - 1))
						{
							index = (int) Ptcol[i + 1];
							stop = index - 1;
						}
						else
						{
							stop = Pcl.Count - 1;
						}
						// Sentinel start value, so the first point of each part is kept unless it
						// truncates to exactly this value.
						newday1.X = -20000000;
						newday1.Y = -20000000;
						count = 0;

						for (int k = start; k <= stop; k++)
						{
							coo = (coord) Pcl[k];
							lastday1.X = (int) coo.x;
							lastday1.Y = (int) coo.y;
							if ((newday1.X != lastday1.X) || (newday1.Y != lastday1.Y))
							{
								newday1 = lastday1;
								downpoint.Add(lastday1);
								count++;
							}
						}
						// The part's points were already appended, so they are removed from the
						// end to undo them.
						if (count < 2)
						{
							while (count > 0)
							{
								downpoint.RemoveAt(downpoint.Count - 1);
								count--;
							}
						}
						else
						{
							downpart.Add(count);
							totalparts++;
						}
					}
					ret = true;
				}
				return ret;
			}

			public void cleararrays()
			{
				pointarray.Clear();
				partarray.Clear();
			}

			/// <summary>
			/// Reads the box unless the caller already did, then the counts, the part starts and
			/// the x/y points, leaving z at 0 for subclasses to fill. The lists are cleared first,
			/// so an object can be refilled.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				if (!avoidgettingbounds) if (!FillInBox(sr, ref pbox)) return false;

				numparts = sr.ReadInteger(LittleEndian);
				numpoints = sr.ReadInteger(LittleEndian);
				Pointcol.Clear();
				Partcol.Clear();

				int i = 0;
				for (; i < numparts; i++)
				{
					int part = sr.ReadInteger(LittleEndian);
					Addpart(part);
				}
				i = 0;
				for (; i < numpoints; i++)
				{
					coord tempC = new coord(0.0, 0.0, 0.0);
					tempC.x = sr.ReadDouble(LittleEndian);
					tempC.y = sr.ReadDouble(LittleEndian);
					Addpoint(tempC);
				}

				return true;
			}

			/// <summary>
			/// Writes the box, counts, starts and x/y points, taking the counts from the lists
			/// rather than from numparts and numpoints.
			/// </summary>
			public override string SaveObject(ref ShapeWriter sw)
			{
				string res = "";

				res = sw.WriteBox(bound);

				numparts = Partcol.Count;
				numpoints = Pointcol.Count;

				res = sw.WriteInteger(numparts, LittleEndian);
				res = sw.WriteInteger(numpoints, LittleEndian);

				foreach (int part in Partcol)
				{
					res = sw.WriteInteger(part, LittleEndian);
					if (res.Length > 0) return res;
				}

				foreach (coord c in Pointcol)
				{
					res = sw.WriteCoordXY(c);
					if (res.Length > 0) return res;
				}

				return res;
			}

			/// <summary>
			/// Splits Pointcol at each start in Partcol. With starts [0, 3] and five points, part
			/// one is points 0 to 2 and part two is points 3 and 4. No parts gives an empty list.
			/// </summary>
			public override List<List<coord>> Exploded()
			{
				List<List<coord>> parts = new List<List<coord>>();

				int i, start, stop;
				int ind;

				for (i = 0; i < Partcol.Count; i++)
				{
					ind = (int) Partcol[i];
					start = ind;
					if (i < (Partcol.Count - 1))
					{
						ind = (int) Partcol[i + 1];
						stop = ind - 1;
					}
					else
					{
						stop = Pointcol.Count - 1;
					}

					List<coord> coords = new List<coord>();

					for (int k = start; k <= stop; k++)
					{
						coord coo = (coord) Pointcol[k];
						coords.Add(coo);
					}
					parts.Add(coords);
				}
				return parts;
			}

			/// <summary>
			/// Concatenates the lists into Pointcol, recording the running count before each list
			/// after the first. Lists of 3 and 2 points give starts [0, 3] and five points. An
			/// empty input still leaves a single start of 0, which Exploded turns into one empty
			/// part.
			/// </summary>
			public override bool FillObject(List<List<coord>> coordlists)
			{
				int count = 0;

				Partcol.Clear();
				Partcol.Add(count);
				Pointcol.Clear();

				for (int i = 0; i < coordlists.Count; i++)
				{
					List<coord> clist = coordlists[i];
					for (int j = 0; j < clist.Count; j++)
					{
						Pointcol.Add(clist[j]);
						count++;
					}
					if (i < (coordlists.Count - 1))
					{
						Partcol.Add(count);
					}
				}
				recalcbound();
				return true;
			}
		}

		//-------------------------ShapePolyline-------------------------------------

		public class ShapePolyline : ShapePolybase
		{
			public ShapePolyline()
			{
				rhead.shapetype = tShapeArc;
			}
		}

		//-------------------------ShapePolylineZ-------------------------------------

		public class ShapePolylineZ : ShapePolyline
		{
			public ShapePolylineZ()
			{
				rhead.shapetype = tShapePolylineZ;
			}

			/// <summary>
			/// After the x/y content, reads the z range into pbox and one z per point through ModZ.
			/// It then reads and discards a measure range and one measure per point.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				base.FillObject(sr, ref pbox);
				pbox.mincoord.z = sr.ReadDouble(LittleEndian);
				pbox.maxcoord.z = sr.ReadDouble(LittleEndian);
				int i = 0;
				for (; i < numpoints; i++)
				{
					double z = sr.ReadDouble(LittleEndian);
					if (!ModZ(z, i)) return false;
				}
				sr.ReadDouble(LittleEndian);
				sr.ReadDouble(LittleEndian);
				i = 0;
				for (; i < numpoints; i++)
				{
					sr.ReadDouble(LittleEndian);
				}
				return true;
			}

			/// <summary>
			/// After the base content, writes the z range from bound's corners and each point's z,
			/// followed by a zero measure range and zero measures.
			/// </summary>
			public override string SaveObject(ref ShapeWriter sw)
			{
				string res = "";
				double zero = 0.0;

				res = base.SaveObject(ref sw);
				if (res.Length > 0) return res;

				res = sw.WriteDouble(bound.mincoord.z, LittleEndian);
				if (res.Length > 0) return res;

				res = sw.WriteDouble(bound.maxcoord.z, LittleEndian);
				if (res.Length > 0) return res;

				foreach (coord c in Pointcol)
				{
					res = sw.WriteDouble(c.z, LittleEndian);
					if (res.Length > 0) return res;
				}

				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;

				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;

				foreach (coord c in Pointcol)
				{
					res = sw.WriteDouble(zero, LittleEndian);
					if (res.Length > 0) return res;
				}

				return res;
			}
		}

		//-------------------------ShapePolylineM-------------------------------------

		public class ShapePolylineM : ShapePolyline
		{
			/// <summary>
			/// This sets the type to the PolylineM code.
			/// </summary>
			public ShapePolylineM()
			{
				rhead.shapetype = tShapePolyLineM;
			}

			/// <summary>
			/// Reads and discards the measure range and one measure per point, leaving z at 0 and
			/// the pbox z range zeroed.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				base.FillObject(sr, ref pbox);
				pbox.mincoord.z = 0.0;
				pbox.maxcoord.z = 0.0;
				sr.ReadDouble(LittleEndian);
				sr.ReadDouble(LittleEndian);
				for (int i = 0; i < numpoints; i++)
				{
					sr.ReadDouble(LittleEndian);
				}
				return true;
			}

			/// <summary>
			/// Writes the measure section as all zeros, one per point after the two range values.
			/// </summary>
			public override string SaveObject(ref ShapeWriter sw)
			{
				string res = "";
				double zero = 0.0;

				res = base.SaveObject(ref sw);
				if (res.Length > 0) return res;

				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;

				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;

				foreach (coord c in Pointcol)
				{
					res = sw.WriteDouble(zero, LittleEndian);
					if (res.Length > 0) return res;
				}

				return res;
			}
		}

		//-------------------------ShapePolygon-------------------------------------
		public class ShapePolygon : ShapePolyline
		{
			/// <summary>
			/// Hold the results of the last CheckForIslands; when no islands are found, the cached
			/// lists are set to null.
			/// </summary>
			private bool islands;
			private List<List<coord>> parts = new List<List<coord>>();
			private List<int> depthlist = new List<int>();

			public ShapePolygon()
			{
				// 5 is the same value as tShapePOlygon.
				rhead.shapetype = 5;
			}

			/// <summary>
			/// Runs the geometry helpers over the exploded parts to compute topology and nesting
			/// depth, stores whether those depths show islands, and returns that result.
			/// </summary>
			public bool CheckForIslands()
			{
				List<geometrylogicalobject> topos = new List<geometrylogicalobject>();
				parts = Exploded();
				topos = geometry.DetermineTopologyPrefiltered(parts);
				depthlist = geometry.GetNestingDepth(topos, parts);
				islands = geometry.HasIslands(depthlist);
				if (!islands)
				{
					parts = null;
					topos = null;
					depthlist = null;
					return false;
				}
				return true;
			}

			/// <summary>
			/// With two or more parts, returns what geometry.JoinUpListsWherePossible makes of them
			/// instead of the raw parts. Callers of Exploded, including CheckForIslands and
			/// Load_in_shapelist, therefore see that output.
			/// </summary>
			public override List<List<coord>> Exploded()
			{
				List<List<coord>> coordlists = base.Exploded();
				if (coordlists.Count < 2) return coordlists;

				List<List<coord>> Newexploded = geometry.JoinUpListsWherePossible(coordlists);
				return Newexploded;
			}

			/// <summary>
			/// The island check runs right after the x/y content is read. For PolygonZ this happens
			/// before the z values are read.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				islands = false;
				bool res = base.FillObject(sr, ref pbox);
				if (res)
				{
					CheckForIslands();
				}
				return res;
			}

			public override bool FillObject(List<List<coord>> coordlists)
			{
				islands = false;
				bool res = base.FillObject(coordlists);
				if (res)
				{
					CheckForIslands();
				}
				return res;
			}
		}

		//-------------------------ShapePolygonZ-------------------------------------

		public class ShapePolygonZ : ShapePolygon
		{
			public ShapePolygonZ()
			{
				rhead.shapetype = tShapePolygonZ;
			}

			/// <summary>
			/// Handles z and measures as ShapePolylineZ does, but only after the polygon fill and
			/// island check succeed.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				if (!base.FillObject(sr, ref pbox)) return false;
				pbox.mincoord.z = sr.ReadDouble(LittleEndian);
				pbox.maxcoord.z = sr.ReadDouble(LittleEndian);
				int i = 0;
				for (; i < numpoints; i++)
				{
					double z = sr.ReadDouble(LittleEndian);
					if (!ModZ(z, i)) return false;
				}
				sr.ReadDouble(LittleEndian);
				sr.ReadDouble(LittleEndian);
				i = 0;
				for (; i < numpoints; i++)
				{
					sr.ReadDouble(LittleEndian);
				}
				return true;
			}

			/// <summary>
			/// Writes the same tail as ShapePolylineZ.SaveObject: real z values, then zero
			/// measures.
			/// </summary>
			public override string SaveObject(ref ShapeWriter sw)
			{
				string res = "";
				double zero = 0.0;

				res = base.SaveObject(ref sw);
				if (res.Length > 0) return res;

				res = sw.WriteDouble(bound.mincoord.z, LittleEndian);
				if (res.Length > 0) return res;
				res = sw.WriteDouble(bound.maxcoord.z, LittleEndian);
				if (res.Length > 0) return res;
				foreach (coord c in Pointcol)
				{
					res = sw.WriteDouble(c.z, LittleEndian);
					if (res.Length > 0) return res;
				}

				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;
				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;

				foreach (coord c in Pointcol)
				{
					res = sw.WriteDouble(zero, LittleEndian);
					if (res.Length > 0) return res;
				}

				return res;
			}
		}

		//-------------------------ShapePolygonM-------------------------------------

		public class ShapePolygonM : ShapePolygon
		{
			public ShapePolygonM()
			{
				rhead.shapetype = tShapePolyGonM;
			}

			/// <summary>
			/// Skips the measure section as ShapePolylineM does, after a successful polygon fill.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				if (!base.FillObject(sr, ref pbox)) return false;
				pbox.mincoord.z = 0.0;
				pbox.maxcoord.z = 0.0;
				sr.ReadDouble(LittleEndian);
				sr.ReadDouble(LittleEndian);
				for (int i = 0; i < numpoints; i++)
				{
					sr.ReadDouble(LittleEndian);
				}
				return true;
			}

			public override string SaveObject(ref ShapeWriter sw)
			{
				string res = "";
				double zero = 0.0;

				res = base.SaveObject(ref sw);
				if (res.Length > 0) return res;

				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;

				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;

				foreach (coord c in Pointcol)
				{
					res = sw.WriteDouble(zero, LittleEndian);
					if (res.Length > 0) return res;
				}

				return res;
			}
		}

		//-------------------------ShapeMultibase---------------------------
		public class ShapeMultibase : ShapeNull
		{
			protected int numparts;//int     iNumParts;
			protected int numpoints;//int     iNumPoints;
			protected ArrayList pointarray = new ArrayList();
			protected ArrayList partarray = new ArrayList();

			/// <summary>
			/// Points only; Partcol is cleared but never filled for these types.
			/// </summary>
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
					coord c = (coord) Pointcol[i];
					updatebound(c);
				}
			}

			public override void Addpoint(coord c)
			{
				Pointcol.Add(c);
			}

			/// <summary>
			/// Multipoint content has no parts: the box unless already read, the point count, then
			/// x/y points.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				if (!avoidgettingbounds) if (!FillInBox(sr, ref pbox)) return false;

				numpoints = sr.ReadInteger(LittleEndian);
				Pointcol.Clear();
				Partcol.Clear();
				for (int i = 0; i < numpoints; i++)
				{
					coord tempC = new coord(0.0, 0.0, 0.0);
					tempC.x = sr.ReadDouble(LittleEndian);
					tempC.y = sr.ReadDouble(LittleEndian);
					Addpoint(tempC);
				}
				return true;
			}

			/// <summary>
			/// Writes the box through the virtual SaveBox, then the point count and the x/y points.
			/// </summary>
			public override string SaveObject(ref ShapeWriter sw)
			{
				string res = "";

				res = SaveBox(ref sw);
				if (res.Length > 0) return res;

				// Global mapper only accepts shapefile records of the type: bound box, point count and then list of points
				int points = Pointcol.Count;

				res = sw.WriteInteger(points, LittleEndian);
				if (res.Length > 0) return res;

				foreach (coord c in Pointcol)
				{
					res = sw.WriteCoordXY(c);
					if (res.Length > 0) return res;
				}

				return res;
			}

			public bool ModZ(double z, int index)
			{
				if ((index < 0) || (index >= Pointcol.Count)) return false;
				coord c = (coord) Pointcol[index];
				c.z = z;
				Pointcol.RemoveAt(index);
				Pointcol.Insert(index, c);
				return true;
			}

			/// <summary>
			/// Returns all points as a single list; an empty shape gives one empty list.
			/// </summary>
			public override List<List<coord>> Exploded()
			{
				List<List<coord>> coordlists = new List<List<coord>>();
				List<coord> clist = new List<coord>();

				for (int k = 0; k < Pointcol.Count; k++)
				{
					coord coo = (coord) Pointcol[k];
					clist.Add(coo);
				}
				coordlists.Add(clist);
				return coordlists;
			}

			/// <summary>
			/// Flattens every list into one point list, losing part boundaries.
			/// </summary>
			public override bool FillObject(List<List<coord>> coordlists)
			{
				Pointcol.Clear();

				for (int i = 0; i < coordlists.Count; i++)
				{
					List<coord> clist = coordlists[i];
					for (int j = 0; j < clist.Count; j++)
					{
						Pointcol.Add(clist[j]);
					}
				}
				recalcbound();
				return true;
			}

		}

		//-------------------------ShapeMultipoint---------------------------

		public class ShapeMultipoint : ShapeMultibase
		{
			public ShapeMultipoint()
			{
				rhead.shapetype = tShapeMultiPoint;
			}
		}

		//-------------------------ShapeMultipointZ---------------------------

		public class ShapeMultipointZ : ShapeMultibase
		{
			public ShapeMultipointZ()
			{
				rhead.shapetype = tShapeMultiPointZ;
			}

			/// <summary>
			/// After the points, reads the z range into pbox and one z per point through ModZ, then
			/// discards the measure range and measures.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				if (!base.FillObject(sr, ref pbox)) return false;
				pbox.mincoord.z = sr.ReadDouble(LittleEndian);
				pbox.maxcoord.z = sr.ReadDouble(LittleEndian);
				int i = 0;
				for (; i < numpoints; i++)
				{
					double z = sr.ReadDouble(LittleEndian);
					if (!ModZ(z, i)) return false;
				}
				sr.ReadDouble(LittleEndian);
				sr.ReadDouble(LittleEndian);
				i = 0;
				for (; i < numpoints; i++)
				{
					sr.ReadDouble(LittleEndian);
				}
				return true;
			}

			/// <summary>
			/// Writes the same tail as ShapePolylineZ.SaveObject, with real z values and zero
			/// measures.
			/// </summary>
			public override string SaveObject(ref ShapeWriter sw)
			{
				string res = "";
				double zero = 0.0;

				res = base.SaveObject(ref sw);
				if (res.Length > 0) return res;

				res = sw.WriteDouble(bound.mincoord.z, LittleEndian);
				if (res.Length > 0) return res;
				res = sw.WriteDouble(bound.maxcoord.z, LittleEndian);
				if (res.Length > 0) return res;
				foreach (coord c in Pointcol)
				{
					res = sw.WriteDouble(c.z, LittleEndian);
					if (res.Length > 0) return res;
				}
				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;
				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;
				foreach (coord c in Pointcol)
				{
					res = sw.WriteDouble(zero, LittleEndian);
					if (res.Length > 0) return res;
				}
				return res;
			}
		}

		//-------------------------ShapeMultipointM---------------------------

		public class ShapeMultipointM : ShapeMultibase
		{
			public ShapeMultipointM()
			{
				rhead.shapetype = tShapeMultiPointM;
			}

			/// <summary>
			/// Reads and discards the measure range and per-point measures, leaving z at 0.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				if (!base.FillObject(sr, ref pbox)) return false;
				pbox.mincoord.z = 0.0;
				pbox.maxcoord.z = 0.0;
				sr.ReadDouble(LittleEndian);
				sr.ReadDouble(LittleEndian);
				for (int i = 0; i < numpoints; i++)
				{
					sr.ReadDouble(LittleEndian);
				}
				return true;
			}

			public override string SaveObject(ref ShapeWriter sw)
			{
				string res = "";
				double zero = 0.0;

				res = base.SaveObject(ref sw);
				if (res.Length > 0) return res;

				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;

				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;

				foreach (coord c in Pointcol)
				{
					res = sw.WriteDouble(zero, LittleEndian);
					if (res.Length > 0) return res;
				}

				return res;
			}
		}

		//-------------------------ShapeMultiPatch-------------------------------------

		public class ShapeMultiPatch : ShapePolybase
		{
			/// <summary>
			/// One part-type integer per part, read after the part starts and written back in the
			/// same position by SaveObject.
			/// </summary>
			private ArrayList typecol = new ArrayList();

			public ShapeMultiPatch()
			{
				rhead.shapetype = tShapeMultiPatch;
			}

			public void Addtype(int ptype)
			{
				typecol.Add(ptype);
			}

			/// <summary>
			/// The layout is box, part and point counts, part starts, one type per part and x/y
			/// points. Then come the z range and per-point z values, and finally a measure range
			/// and per-point measures, which are discarded. Unlike the Z line types, z is read
			/// within this method rather than after a base fill.
			/// </summary>
			public override bool FillObject(ShapeReader sr, ref rboxrec pbox)
			{
				if (!avoidgettingbounds) if (!FillInBox(sr, ref pbox)) return false;
				numparts = sr.ReadInteger(LittleEndian);
				numpoints = sr.ReadInteger(LittleEndian);
				Pointcol.Clear();
				Partcol.Clear();
				int i = 0;
				for (; i < numparts; i++)
				{
					int p = sr.ReadInteger(LittleEndian);
					Addpart(p);
				}
				i = 0;
				for (; i < numparts; i++)
				{
					int tp = sr.ReadInteger(LittleEndian);
					Addtype(tp);
				}
				i = 0;
				for (; i < numpoints; i++)
				{
					coord p = new coord(0.0, 0.0, 0.0);
					p.x = sr.ReadDouble(LittleEndian);
					p.y = sr.ReadDouble(LittleEndian);
					Addpoint(p);
				}
				pbox.mincoord.z = sr.ReadDouble(LittleEndian);
				pbox.maxcoord.z = sr.ReadDouble(LittleEndian);
				i = 0;
				for (; i < numpoints; i++)
				{
					double z = sr.ReadDouble(LittleEndian);
					if (!ModZ(z, i)) return false;
				}
				sr.ReadDouble(LittleEndian);
				sr.ReadDouble(LittleEndian);
				i = 0;
				for (; i < numpoints; i++)
				{
					sr.ReadDouble(LittleEndian);
				}
				return true;
			}

			/// <summary>
			/// Writes box, counts, starts, types and points, then the z section and the measure
			/// section, with measures all written as zero.
			/// </summary>
			public override string SaveObject(ref ShapeWriter sw)
			{
				string res = "";

				res = sw.WriteBox(bound);
				int parts = Partcol.Count;
				int points = Pointcol.Count;
				res = sw.WriteInteger(parts, LittleEndian);
				res = sw.WriteInteger(points, LittleEndian);
				foreach (int part in Partcol)
				{
					res = sw.WriteInteger(part, LittleEndian);
					if (res.Length > 0) return res;
				}
				foreach (int t in typecol)
				{
					res = sw.WriteInteger(t, LittleEndian);
					if (res.Length > 0) return res;
				}
				foreach (coord c in Pointcol)
				{
					res = sw.WriteCoordXY(c);
					if (res.Length > 0) return res;
				}
				double zero = 0.0;
				res = sw.WriteDouble(bound.mincoord.z, LittleEndian);
				if (res.Length > 0) return res;
				res = sw.WriteDouble(bound.maxcoord.z, LittleEndian);
				if (res.Length > 0) return res;
				foreach (coord c in Pointcol)
				{
					res = sw.WriteDouble(c.z, LittleEndian);
					if (res.Length > 0) return res;
				}
				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;
				res = sw.WriteDouble(zero, LittleEndian);
				if (res.Length > 0) return res;
				foreach (coord c in Pointcol)
				{
					res = sw.WriteDouble(zero, LittleEndian);
					if (res.Length > 0) return res;
				}
				return res;
			}
		}
	}
}
