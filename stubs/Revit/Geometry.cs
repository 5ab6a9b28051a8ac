// Stand-in for the building-model host's geometry API (namespace Autodesk.Revit.DB): points,
// transforms, planes, box solids whose faces triangulate, meshes, curves and instances.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public static readonly XYZ Zero = new XYZ(0, 0, 0), BasisX = new XYZ(1, 0, 0), BasisY = new XYZ(0, 1, 0), BasisZ = new XYZ(0, 0, 1);
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator *(XYZ a, double s) => new XYZ(a.X * s, a.Y * s, a.Z * s);
        public double DotProduct(XYZ o) => X * o.X + Y * o.Y + Z * o.Z;
        public XYZ CrossProduct(XYZ o) => new XYZ(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X);
        public double GetLength() => Math.Sqrt(DotProduct(this));
        public XYZ Normalize() => this * (1.0 / GetLength());
        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    public class Transform
    {
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ BasisX { get; set; } = XYZ.BasisX;
        public XYZ BasisY { get; set; } = XYZ.BasisY;
        public XYZ BasisZ { get; set; } = XYZ.BasisZ;
        public static Transform Identity => new Transform();
        /// <summary>
        /// Only the origin and the three diagonal entries are tested, so BasisX = (1, 1, 0) still
        /// counts as identity here; Revit compares the whole transform.
        /// </summary>
        public bool IsIdentity => Origin.GetLength() == 0 && BasisX.X == 1 && BasisY.Y == 1 && BasisZ.Z == 1;
        public bool HasReflection => BasisX.CrossProduct(BasisY).DotProduct(BasisZ) < 0;
        public double Scale => BasisX.GetLength();
        public static Transform CreateTranslation(XYZ v) => new Transform { Origin = v };
        /// <summary>
        /// The axis is ignored: the result always turns about the Z axis through the origin,
        /// whereas Revit rotates about the given axis.
        /// </summary>
        public static Transform CreateRotation(XYZ axis, double angle)
        {
            double c = Math.Cos(angle), s = Math.Sin(angle);
            return new Transform { BasisX = new XYZ(c, s, 0), BasisY = new XYZ(-s, c, 0), BasisZ = XYZ.BasisZ };
        }
        public XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;
        public XYZ OfPoint(XYZ p) => Origin + OfVector(p);
        public bool AlmostEqual(Transform o) =>
            o != null && (Origin - o.Origin).GetLength() < 1e-9 && (BasisX - o.BasisX).GetLength() < 1e-9
            && (BasisY - o.BasisY).GetLength() < 1e-9 && (BasisZ - o.BasisZ).GetLength() < 1e-9;
        public Transform Multiply(Transform right) => new Transform
        {
            Origin = OfPoint(right.Origin), BasisX = OfVector(right.BasisX), BasisY = OfVector(right.BasisY), BasisZ = OfVector(right.BasisZ)
        };
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
        public Transform Transform { get; set; } = Transform.Identity;
    }

    public class Plane
    {
        public XYZ Normal { get; private set; }
        public XYZ Origin { get; private set; }
        public static Plane CreateByThreePoints(XYZ a, XYZ b, XYZ c) =>
            new Plane { Origin = a, Normal = (b - a).CrossProduct(c - a).Normalize() };
    }

    public abstract class GeometryObject
    {
        public ElementId GraphicsStyleId { get; internal set; } = ElementId.InvalidElementId;
        public bool Visibility => true;
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        readonly List<GeometryObject> m_objects;
        internal GeometryElement(List<GeometryObject> objects, Material material) { m_objects = objects; MaterialElement = material; }
        public Material MaterialElement { get; }
        public IEnumerator<GeometryObject> GetEnumerator() => m_objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public GeometryElement GetTransformed(Transform t) => new GeometryElement(m_objects.Select(o => Geometry.Transformed(o, t)).ToList(), MaterialElement);
    }

    public class GeometryInstance : GeometryObject
    {
        readonly Element m_symbol;
        internal GeometryInstance(Element symbol, Transform transform) { m_symbol = symbol; Transform = transform; }
        public Transform Transform { get; }
        public GeometryElement GetSymbolGeometry() => m_symbol.Document.BuildGeometry(m_symbol);
        public GeometryElement GetInstanceGeometry() => GetSymbolGeometry().GetTransformed(Transform);
        public ElementId GetSymbolGeometryId() => m_symbol.Id;
    }

    public class Options
    {
        public View View { get; set; }
        public bool IncludeNonVisibleObjects { get; set; }
        public bool ComputeReferences { get; set; }
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Fine;
    }

    public class MeshTriangle
    {
        readonly XYZ[] m_vertices;
        internal MeshTriangle(XYZ a, XYZ b, XYZ c) { m_vertices = new[] { a, b, c }; }
        public XYZ get_Vertex(int i) => m_vertices[i];
    }

    public class Mesh : GeometryObject
    {
        readonly List<XYZ> m_points;
        readonly List<int[]> m_triangles;
        internal Mesh(List<XYZ> points, List<int[]> triangles, ElementId material) { m_points = points; m_triangles = triangles; MaterialElementId = material; }
        public ElementId MaterialElementId { get; }
        public int NumTriangles => m_triangles.Count;
        public IList<XYZ> Vertices => m_points;
        public MeshTriangle get_Triangle(int i) => new MeshTriangle(m_points[m_triangles[i][0]], m_points[m_triangles[i][1]], m_points[m_triangles[i][2]]);
        internal Mesh Transformed(Transform t) => new Mesh(m_points.Select(t.OfPoint).ToList(), m_triangles, MaterialElementId);
    }

    public class Face : GeometryObject
    {
        readonly Mesh m_mesh;
        internal Face(Mesh mesh) { m_mesh = mesh; }
        public ElementId MaterialElementId => m_mesh.MaterialElementId;
        public Mesh Triangulate() => m_mesh;
        /// <summary>
        /// Both overloads return the stored mesh and ignore the level of detail; Revit refines the
        /// tessellation as the value rises from 0 to 1.
        /// </summary>
        public Mesh Triangulate(double levelOfDetail) => m_mesh;
    }

    public class FaceArray : IEnumerable<Face>
    {
        readonly List<Face> m_faces;
        internal FaceArray(List<Face> faces) { m_faces = faces; }
        public int Size => m_faces.Count;
        public bool IsEmpty => m_faces.Count == 0;
        public IEnumerator<Face> GetEnumerator() => m_faces.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A closed box: six faces of two triangles each.</summary>
    public class Solid : GeometryObject
    {
        internal readonly List<Mesh> m_faces;
        internal Solid(List<Mesh> faces) { m_faces = faces; }
        public FaceArray Faces => new FaceArray(m_faces.Select(m => new Face(m)).ToList());
        public double Volume { get; internal set; }
        internal static Solid Box(XYZ min, XYZ max, ElementId material, Document doc)
        {
            var p = new List<XYZ>();
            for (int i = 0; i < 8; i++) p.Add(new XYZ((i & 1) == 0 ? min.X : max.X, (i & 2) == 0 ? min.Y : max.Y, (i & 4) == 0 ? min.Z : max.Z));
            int[][] quads = { new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 }, new[] { 2, 6, 7, 3 }, new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 } };
            var faces = quads.Select(q => new Mesh(p, new List<int[]> { new[] { q[0], q[1], q[2] }, new[] { q[0], q[2], q[3] } }, material)).ToList();
            var d = max - min;
            return new Solid(faces) { Volume = d.X * d.Y * d.Z };
        }
    }

    public abstract class Curve : GeometryObject
    {
        public abstract IList<XYZ> Tessellate();
        /// <summary>
        /// Any index other than 0 gives the last point here; Revit accepts only 0 and 1 and throws
        /// otherwise.
        /// </summary>
        public XYZ GetEndPoint(int i) => Tessellate()[i == 0 ? 0 : Tessellate().Count - 1];
    }

    public class Line : Curve
    {
        XYZ m_a, m_b;
        /// <summary>
        /// Equal or nearly equal end points still make a line here; Revit throws when the line
        /// would be shorter than its tolerance.
        /// </summary>
        public static Line CreateBound(XYZ a, XYZ b) => new Line { m_a = a, m_b = b };
        public override IList<XYZ> Tessellate() => new List<XYZ> { m_a, m_b };
    }

    public class PolyLine : GeometryObject
    {
        readonly IList<XYZ> m_points;
        public PolyLine(IList<XYZ> points) { m_points = points; }
        public int NumberOfCoordinates => m_points.Count;
        public IList<XYZ> GetCoordinates() => m_points;
    }

    public class Point : GeometryObject
    {
        public Point(XYZ coord) { Coord = coord; }
        public XYZ Coord { get; }
    }

    static class Geometry
    {
        /// <summary>
        /// Only solids and meshes are moved; curves, polylines, points and nested instances come
        /// back unchanged, whereas Revit's GetTransformed transforms every object.
        /// </summary>
        internal static GeometryObject Transformed(GeometryObject o, Transform t) =>
            o is Solid s ? new Solid(s.m_faces.Select(m => m.Transformed(t)).ToList()) { Volume = s.Volume } :
            o is Mesh m2 ? m2.Transformed(t) : o;
    }
}
