// Stand-in for the commercial CadLib (WW.*) library, which is not served. It reads the ENTITIES
// section of an ASCII DXF file (POINT, LINE, LWPOLYLINE, POLYLINE/VERTEX, 3DFACE, CIRCLE, ARC),
// gives the model's bounds and draws each entity as wire-frame polylines into a graphics
// factory, as DXFConvert and CoordinatesCollector call it. DWG files are not read.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using WW.Cad.Drawing;
using WW.Cad.Model;
using WW.Cad.Model.Entities;
using WW.Math;
using WW.Math.Geometry;

namespace WW.Math
{
    public struct Vector4D
    {
        public double X, Y, Z, W;
        public Vector4D(double x, double y, double z, double w) { X = x; Y = y; Z = z; W = w; }
    }

    public struct Point3D
    {
        public double X, Y, Z;
        public Point3D(double x, double y, double z) { X = x; Y = y; Z = z; }
        public static explicit operator Point3D(Vector4D v) { return new Point3D(v.X / v.W, v.Y / v.W, v.Z / v.W); }
    }

    public class Polyline4D : List<Vector4D> { }

    /// <summary>
    /// This stub's matrix holds no elements and nothing reads it, whereas CadLib's Matrix4D is a
    /// 4×4 matrix and Identity is the identity matrix.
    /// </summary>
    public class Matrix4D
    {
        public static readonly Matrix4D Identity = new Matrix4D();
    }

    public class Bounds3D
    {
        public Point3D Corner1, Corner2;
        public bool Initialized;

        public void Update(Point3D p)
        {
            if (!Initialized) { Corner1 = p; Corner2 = p; Initialized = true; return; }
            Corner1 = new Point3D(System.Math.Min(Corner1.X, p.X), System.Math.Min(Corner1.Y, p.Y), System.Math.Min(Corner1.Z, p.Z));
            Corner2 = new Point3D(System.Math.Max(Corner2.X, p.X), System.Math.Max(Corner2.Y, p.Y), System.Math.Max(Corner2.Z, p.Z));
        }
    }
}

namespace WW.Math.Geometry
{
    public interface IShape4D
    {
        IList<Polyline4D> ToPolylines4D();
    }
}

namespace WW.Cad.Model
{
    public class DxfModel
    {
        public List<DxfEntity> Entities = new List<DxfEntity>();

        // Feeds every entity to the drawing context's factory as model-space polylines.
        public void Draw(DrawContext context)
        {
            DrawContext.Wireframe wire = (DrawContext.Wireframe)context;
            foreach (DxfEntity e in Entities) e.Draw(wire);
        }
    }
}

namespace WW.Cad.Model.Entities
{
    public class DxfEntity
    {
        public string EntityType;
        public Color Color = Color.White;
        public List<Point3D> Vertices = new List<Point3D>();
        public bool Closed;

        public DxfEntity(string type) { EntityType = type; }

        internal static Vector4D V(Point3D p) { return new Vector4D(p.X, p.Y, p.Z, 1.0); }

        internal virtual void Draw(DrawContext.Wireframe dc)
        {
            if (Vertices.Count == 0) return;
            Polyline4D line = new Polyline4D();
            foreach (Point3D p in Vertices) line.Add(V(p));
            if (Closed) line.Add(V(Vertices[0]));
            dc.Factory.CreatePath(this, dc, Color, false, new List<Polyline4D> { line }, false);
        }
    }

    public class DxfPoint : DxfEntity
    {
        public DxfPoint() : base("POINT") { Vertices.Add(new Point3D()); }
        public Point3D Position { get { return Vertices[0]; } }

        internal override void Draw(DrawContext.Wireframe dc)
        {
            dc.Factory.CreateDot(this, dc, Color, false, V(Position));
        }
    }

    public class Dxf3DFace : DxfEntity
    {
        public Dxf3DFace() : base("3DFACE") { Closed = true; }
        public List<Point3D> Points { get { return Vertices; } }
    }

    // A circle (start 0, end 360) or an arc, drawn as a polyline of 5-degree steps.
    public class DxfArc : DxfEntity
    {
        public Point3D Center;
        public double Radius, StartAngle = 0, EndAngle = 360;

        public DxfArc(string type) : base(type) { }

        internal override void Draw(DrawContext.Wireframe dc)
        {
            double end = EndAngle <= StartAngle ? EndAngle + 360 : EndAngle;
            int steps = System.Math.Max(2, (int)System.Math.Ceiling((end - StartAngle) / 5.0));
            Vertices.Clear();
            for (int i = 0; i <= steps; i++)
            {
                double a = (StartAngle + (end - StartAngle) * i / steps) * System.Math.PI / 180.0;
                Vertices.Add(new Point3D(Center.X + Radius * System.Math.Cos(a), Center.Y + Radius * System.Math.Sin(a), Center.Z));
            }
            base.Draw(dc);
        }
    }
}

namespace WW.Cad.IO
{
    public static class DxfReader
    {
        /// <summary>
        /// Colour numbers are mapped onto these eight colours modulo eight, so 9 gives Red again
        /// and 256 gives Black, while the DXF colour index and CadLib's colours have 256 entries.
        /// </summary>
        static readonly Color[] aci = { Color.Black, Color.Red, Color.Yellow, Color.Lime, Color.Cyan, Color.Blue, Color.Magenta, Color.White };

        public static DxfModel Read(string path)
        {
            string[] lines = File.ReadAllLines(path);
            if (lines.Length < 2 || lines[0].Trim() != "0") throw new InvalidDataException("Not an ASCII DXF file: " + path);
            DxfModel model = new DxfModel();
            DxfEntity current = null;
            DxfEntity polyline = null;   // an open POLYLINE collecting VERTEX entities
            bool inEntities = false, inVertex = false;
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code = int.Parse(lines[i].Trim(), CultureInfo.InvariantCulture);
                string value = lines[i + 1].Trim();
                if (code == 0)
                {
                    current = null;
                    inVertex = value == "VERTEX";
                    if (value == "SECTION" || value == "ENDSEC") { inEntities = false; continue; }
                    if (!inEntities) continue;
                    // Any other entity type, such as TEXT or INSERT, leaves current null, so its
                    // group codes are dropped unless a POLYLINE is still open, whereas CadLib
                    // models those entities too.
                    switch (value)
                    {
                        case "POINT": current = new DxfPoint(); break;
                        case "3DFACE": current = new Dxf3DFace(); break;
                        case "CIRCLE": case "ARC": current = new DxfArc(value); break;
                        case "LINE": case "LWPOLYLINE": current = new DxfEntity(value); break;
                        case "POLYLINE": current = polyline = new DxfEntity(value); break;
                        case "VERTEX": if (polyline != null) polyline.Vertices.Add(new Point3D()); continue;
                        case "SEQEND": polyline = null; continue;
                    }
                    if (current != null) model.Entities.Add(current);
                    continue;
                }
                if (code == 2 && value == "ENTITIES") { inEntities = true; continue; }
                DxfEntity target = current ?? polyline;
                if (target == null) continue;
                double d;
                double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                if (code == 62) { target.Color = aci[System.Math.Abs((int)d) % aci.Length]; continue; }
                if (code == 70 && !inVertex && (target == polyline || target.EntityType == "LWPOLYLINE")) { target.Closed = ((int)d & 1) == 1; continue; }
                DxfArc arc = target as DxfArc;
                if (arc != null)
                {
                    if (code == 10) arc.Center.X = d; else if (code == 20) arc.Center.Y = d; else if (code == 30) arc.Center.Z = d;
                    else if (code == 40) arc.Radius = d; else if (code == 50) arc.StartAngle = d; else if (code == 51) arc.EndAngle = d;
                    continue;
                }
                // 10/20/30 give a vertex, 11/21/31 the second, up to 13/23/33; an LWPOLYLINE repeats 10/20.
                if (code >= 10 && code <= 33 && code % 10 <= 3)
                {
                    int index = code % 10;
                    int axis = code / 10 - 1;
                    List<Point3D> v = target.Vertices;
                    if (target.EntityType == "LWPOLYLINE" || target == polyline) index = axis == 0 && target.EntityType == "LWPOLYLINE" ? v.Count : v.Count - 1;
                    if (index < 0) continue;
                    while (v.Count <= index) v.Add(new Point3D());
                    Point3D p = v[index];
                    if (axis == 0) p.X = d; else if (axis == 1) p.Y = d; else p.Z = d;
                    v[index] = p;
                }
            }
            // a 3DFACE whose fourth corner repeats the third is a triangle
            foreach (DxfEntity e in model.Entities)
                if (e is Dxf3DFace && e.Vertices.Count == 4 && e.Vertices[3].Equals(e.Vertices[2])) e.Vertices.RemoveAt(3);
            return model;
        }
    }
}

namespace WW.Cad.Drawing
{
    public class GraphicsConfig
    {
        public static readonly GraphicsConfig BlackBackground = new GraphicsConfig();
    }

    public class BoundsCalculator
    {
        public Bounds3D Bounds = new Bounds3D();

        public void GetBounds(DxfModel model, Matrix4D transform)
        {
            Bounds = new Bounds3D();
            DrawContext.Wireframe dc = new DrawContext.Wireframe.ModelSpace(model, GraphicsConfig.BlackBackground, transform, new BoundsFactory(Bounds));
            model.Draw(dc);
        }

        class BoundsFactory : BaseWireframeGraphicsFactory
        {
            readonly Bounds3D bounds;
            public BoundsFactory(Bounds3D b) { bounds = b; }
            public override void CreateDot(DxfEntity entity, DrawContext.Wireframe drawContext, Color color, bool forText, Vector4D position) { bounds.Update((Point3D)position); }
            public override void CreatePath(DxfEntity entity, DrawContext.Wireframe drawContext, Color color, bool forText, IList<Polyline4D> polylines, bool fill)
            {
                foreach (Polyline4D l in polylines) foreach (Vector4D v in l) bounds.Update((Point3D)v);
            }
        }
    }

    public class DrawContext
    {
        public class Wireframe : DrawContext
        {
            public BaseWireframeGraphicsFactory Factory;

            public class ModelSpace : Wireframe
            {
                /// <summary>
                /// This stub keeps only the factory and ignores the model, config and transform, so
                /// BoundsCalculator.GetBounds gives untransformed model coordinates whatever
                /// transform it is passed, unlike CadLib's draw context, which applies its
                /// transform to what it draws.
                /// </summary>
                public ModelSpace(DxfModel model, GraphicsConfig config, Matrix4D transform, BaseWireframeGraphicsFactory factory) { Factory = factory; }
            }
        }
    }

    public class BaseWireframeGraphicsFactory
    {
        public virtual void CreateDot(DxfEntity entity, DrawContext.Wireframe drawContext, Color color, bool forText, Vector4D position) { }
        public virtual void CreateLine(DxfEntity entity, DrawContext.Wireframe drawContext, Color color, bool forText, Vector4D start, Vector4D end) { }
        public virtual void CreateShape(DxfEntity entity, DrawContext.Wireframe drawContext, Color color, bool forText, IShape4D shape) { }
        public virtual void CreatePath(DxfEntity entity, DrawContext.Wireframe drawContext, Color color, bool forText, IList<Polyline4D> polylines, bool fill) { }
        public virtual void CreatePathAsOne(DxfEntity entity, DrawContext.Wireframe drawContext, Color color, bool forText, IList<Polyline4D> polylines, bool fill) { }
    }
}
