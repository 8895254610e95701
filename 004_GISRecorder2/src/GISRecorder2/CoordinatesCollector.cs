using WW.Cad.Drawing;
using WW.Cad.IO;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Math;
using WW.Math.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GISRecorder2
{
	class CoordinatesCollector : BaseWireframeGraphicsFactory
	{
		//
		//      The handlers that record the drawing actions.
		//      Each method overrides one defined by the graphics factory.
		//
		#region EventHandlers

		public override void CreateDot(DxfEntity entity, DrawContext.Wireframe drawContext, Color color, bool forText, Vector4D position)
		{
			Point3D p = (Point3D)position;
			Polyline4D polyline = new Polyline4D();
			polyline.Add(position);
			polyline.Add(position);
			IList<Polyline4D> polylines = new List<Polyline4D>();
			polylines.Add(polyline);
			WritePolylines(polylines, color, false);
		}

		public override void CreateLine(DxfEntity entity, DrawContext.Wireframe drawContext,
			Color color, bool forText, Vector4D start, Vector4D end)
		{
			Polyline4D polyline = new Polyline4D();
			polyline.Add(start);
			polyline.Add(end);
			IList<Polyline4D> polylines = new List<Polyline4D>();
			polylines.Add(polyline);
			WritePolylines(polylines, color, false);

		}

		public override void CreateShape(DxfEntity entity, DrawContext.Wireframe drawContext,
			Color color, bool forText, IShape4D shape)
		{
			WritePolylines(shape.ToPolylines4D(), color, true);
		}

		public override void CreatePath(DxfEntity entity, DrawContext.Wireframe drawContext, Color color,
			bool forText, IList<Polyline4D> polylines, bool fill)
		{
			WritePolylines(polylines, color, fill);
		}
		public override void CreatePathAsOne(DxfEntity entity, DrawContext.Wireframe drawContext, Color color,
			bool forText, IList<Polyline4D> polylines, bool fill)
		{
			WritePolylines(polylines, color, fill);
		}
		#endregion EventHandlers
		#region Methofs

		public binwriter bw = new binwriter();
		public String FType = "";
		public EarthCoordinate ecSW = new EarthCoordinate(0.0, 0.0, 0.0);
		public EarthCoordinate ecNW = new EarthCoordinate(0.0, 0.0, 0.0);
		public EarthCoordinate ecSE = new EarthCoordinate(0.0, 0.0, 0.0);
		public EarthCoordinate ecNE = new EarthCoordinate(0.0, 0.0, 0.0);
		public double maxlatspan = 0.0;  // maximum span of any of the polylines written
		public double maxlonspan = 0.0;
		public double scalelon = 0.0;   // let us suppose around 15d means in this tile lon range that 1 metre == 15.toUInt32
		public double scalelat = 0.0;   // similarly for lat
		public double minlon = 0.0;       // these lon lats are to determine the range of the points we can accept
		public double maxlon = 0.0;
		public double minlat = 0.0;
		public double maxlat = 0.0;

		public DXFConvert my_parent = null;

		public List<earthcoordinate_list_with_colour> elcs = new List<earthcoordinate_list_with_colour>();

		public int grantotaljoins = 0;

		void WritePolylines(IList<Polyline4D> polylines, Color Col, bool Close)
		{
			List<coord> coords = new List<coord>();
			// With any FType other than "XYZ", "LLA" or "LLI", nothing is written and the
			// polylines are dropped.
			if (FType == "XYZ")
			{
				foreach (Polyline4D polyline in polylines)
				{
					coords.Clear();
					foreach (Vector4D point in polyline)
					{
						Point3D p = (Point3D)point;
						coords.Add(new coord(p.X, p.Y, p.Z));
					}
					// A closed shape repeats its first point at the end; an empty polyline would
					// throw here because coords[0] does not exist.
					if (Close) coords.Add(coords[0]);
					bw.WriteCoordList(ref coords, Col);
				}
			}
			if (FType == "LLA")
			{
				WritePolylines_LLA(polylines, Col, Close);
			}
				if (FType == "LLI")
			{
				WritePolylines_LLI(polylines, Col, Close);
			}
		}

		void WritePolylines_LLA(IList<Polyline4D> polylines, Color Col, bool Close)
		{
			// in this case we write out an array of coordinates in earth form
			List<EarthCoordinate> ecs = new List<EarthCoordinate>();
			List<List<EarthCoordinate>> twoDecs = new List<List<EarthCoordinate>>();
			foreach (Polyline4D polyline in polylines)
			{
				ecs = new List<EarthCoordinate>();
				foreach (Vector4D point in polyline)
				{
					Point3D p = (Point3D)point;
					coord cd = (new coord(p.X, p.Y, p.Z));
					EarthCoordinate ec = new EarthCoordinate();
					if (global.Transform_to_earthcoord(ref ec, cd))
					{
						// now can do a round trip test by turning this ec back into a coord and comparing the result
						coord tryagain = new coord(); ;
						global.Transform_to_coord(ec, ref tryagain);
						double round_trip = global.distancexy(cd, tryagain);
						// no need for this test, it's ridiculously small
						EarthCoordinate further = new EarthCoordinate(ec.lat, ec.lon, ec.alt);
						ecs.Add(new EarthCoordinate(further));
					}
				}

				// Points that fail the earth transform are skipped, so ecs may be empty and this
				// closing step is then skipped too.
				if (Close && ecs.Count > 0) ecs.Add(ecs[0]);
				// Empty lists are left out so the join step only sees lists that hold at least one
				// point.
				if (ecs.Count > 0) twoDecs.Add(ecs);

			}
			int grandtotaljoins = 0;
			List<List<EarthCoordinate>> joined;
			// The join count is totalled across every call in grantotaljoins, while the local
			// counter starts again at zero each time.
			joined = geom.JoinUpListsWherePossible(twoDecs, ref grandtotaljoins);
			grantotaljoins += grandtotaljoins;
			foreach (List<EarthCoordinate> j in joined)
			{
				// because the joins may have created small segments, run it through an eliminate small operation

				List<EarthCoordinate> smoothedecs = geom.Eliminate_small_segments(j, 0.10);
				bw.WriteEarthCoordList_as_Single_format(smoothedecs, Col);

			}

			// Lets the form process pending messages during a long conversion, so any handler that
			// runs here can re-enter this code.
			Application.DoEvents();
		}

		void WritePolylines_LLI_deprecated(IList<Polyline4D> polylines, Color Col, bool Close)
		{
			List<offset_pair> opl = new List<offset_pair>();	 // the 32 bit pairs to be written
			List<List<offset_pair>> twoDopl = new List<List<offset_pair>>();
			
			foreach (Polyline4D polyline in polylines)
			{
				opl = new List<offset_pair>();
				foreach (Vector4D point in polyline)
				{
					Point3D p = (Point3D)point;
					coord cd = (new coord(p.X, p.Y, p.Z));
					EarthCoordinate ec = new EarthCoordinate();
					if (global.Transform_to_earthcoord(ref ec, cd))
					{
						// translate ec.lon, ec.lat with respect to the box origin and scale them to 32 bit words
						double lon_offset = (ec.lon - minlon);
						double lat_offset = (ec.lat - minlat);
						// The offset from minlon is scaled to a 32-bit word; with scalelon of 15,
						// an offset of 2 maps to 30.
						uint u_lon = global.get_nearest_scaled_value_32(lon_offset, this.scalelon); // this rounds up and returns an integer ok up to 1024 metres
						uint u_lat = global.get_nearest_scaled_value_32(lat_offset, this.scalelat);

						offset_pair op32 = new offset_pair(u_lat, u_lon);
						opl.Add(op32);
					}
				}
				if (Close) opl.Add(opl[0]);
				if (opl.Count > 0) twoDopl.Add(opl);

			}

			foreach (List<offset_pair> y in twoDopl)
			{
				bw.WriteOffsetPairList(y, Col);
			}
		}

		/// <summary>
		/// Accepts a polyline only if its larger bounding-box side falls in the band that
		/// my_parent.just_big selects: above small_tile_threshold when just_big is set, otherwise
		/// at or below it. Anything under ignore_small_objects_less_than is always dropped, as is
		/// an empty list.
		/// </summary>
		Boolean acceptable_polyline(List<coord> coords)
		{
			if (coords.Count == 0) return false;
			rboxrec bb = new rboxrec();
			for (int i = 0; i < coords.Count; i++)
			{
				bb.update(coords[i]);
			}
			// compute maximum dimension
			double w = (bb.right - bb.left); double h = (bb.top - bb.bottom);
			double maxdim = (w > h ? w : h);
			// reject the really small thng
			if (maxdim < global.ignore_small_objects_less_than) return false;
            if (maxdim > global.small_tile_threshold)
            {
                if (my_parent.just_big) return true;
                return false;

            }
            else
            {
                if (my_parent.just_big) return false;
                return true;
            }
		}

		/// <summary>
		/// Unlike the LLA path, this writes nothing at once: accepted polylines are gathered in
		/// elcs with their colour for later output.
		/// </summary>
		void WritePolylines_LLI(IList<Polyline4D> polylines, Color Col, bool Close)
		{
			List<coord> coords;


			foreach (Polyline4D polyline in polylines)
			{
				coords = new List<coord>();
				foreach (Vector4D point in polyline)
				{
					Point3D p = (Point3D)point;
					coord cd = (new coord(p.X, p.Y, p.Z));
					coords.Add(cd);
				}
				// The closing point is added before the size test, so an empty polyline throws
				// here rather than being rejected.
				if (Close) coords.Add(coords[0]);
				// now, if the coords have anything in them, we can reject this thing if it's all too small
				if (acceptable_polyline(coords))
				{
					earthcoordinate_list_with_colour elc = new earthcoordinate_list_with_colour();
					elc.add_colour(Col);
					foreach (coord cd in coords)
					{
						EarthCoordinate ec = new EarthCoordinate();
						// Points that fail the transform are dropped silently, so an accepted
						// entry can still end up with fewer points, or none.
						if (global.Transform_to_earthcoord(ref ec, cd))
						{
							elc.add(ec);
						}
					}
					elcs.Add(elc);
				}
			}
			Application.DoEvents();
		}



		#endregion Methods
	}

}
