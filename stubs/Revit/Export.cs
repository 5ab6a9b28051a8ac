// Stand-in for the building-model host's custom export (namespace Autodesk.Revit.DB): walks a 3D view
// and calls an IModelExportContext in the host's order: elements, links, instances, materials, faces
// with their triangle meshes, lights, then the view's end.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum RenderNodeAction { Proceed, Skip }

    public abstract class RenderNode { public string NodeName { get; internal set; } }

    public class FaceNode : RenderNode { internal FaceNode(Face f) { m_face = f; } readonly Face m_face; public Face GetFace() => m_face; }

    public class SymbolGeometryId
    {
        internal SymbolGeometryId(ElementId symbol, string uniqueId) { SymbolId = symbol; m_uniqueId = uniqueId; }
        readonly string m_uniqueId;
        public ElementId SymbolId { get; }
        public string AsUniqueIdentifier() => m_uniqueId;
    }

    public class InstanceNode : RenderNode
    {
        readonly Transform m_transform;
        readonly SymbolGeometryId m_symbol;
        internal InstanceNode(Element symbol, Transform t) { m_transform = t; m_symbol = new SymbolGeometryId(symbol.Id, symbol.UniqueId); NodeName = symbol.Name; }
        public Transform GetTransform() => m_transform;
        public SymbolGeometryId GetSymbolGeometryId() => m_symbol;
    }

    public class LinkNode : RenderNode
    {
        readonly Document m_document;
        readonly Transform m_transform;
        internal LinkNode(Document d, Transform t) { m_document = d; m_transform = t; NodeName = d.Title; }
        public Document GetDocument() => m_document;
        public Transform GetTransform() => m_transform;
    }

    public class MaterialNode : RenderNode
    {
        readonly Material m_material;
        internal MaterialNode(ElementId id, Material m) { MaterialId = id; m_material = m; }
        public ElementId MaterialId { get; }
        public Color Color => m_material?.Color ?? new Color(128, 128, 128);
        public double Transparency => (m_material?.Transparency ?? 0) / 100.0;
        public int Smoothness => m_material?.Smoothness ?? 50;
        /// <summary>
        /// Always false in this stub, and GetAppearanceOverride gives null, so a context only sees
        /// the material's own appearance; in Revit the flag is true when the appearance is
        /// overridden.
        /// </summary>
        public bool HasOverriddenAppearance => false;
        public Visual.Asset GetAppearance() => m_material?.Appearance();
        public Visual.Asset GetAppearanceOverride() => null;
    }

    /// <summary>
    /// Always the identity here; in Revit a light node gives the light's placement in the model.
    /// </summary>
    public class LightNode : RenderNode { public Transform GetTransform() => Transform.Identity; }
    public class RPCNode : RenderNode { }
    public class CurveNode : RenderNode { internal Curve m_curve; public Curve GetCurve() => m_curve; }
    public class PolylineNode : RenderNode { internal PolyLine m_polyline; public PolyLine GetPolyline() => m_polyline; }

    /// <summary>The view being exported; the context may set the level of detail of its faces.</summary>
    public class ViewNode : RenderNode
    {
        internal ViewNode(View3D view) { ViewId = view.Id; NodeName = view.Name; }
        public ElementId ViewId { get; }
        /// <summary>
        /// Setting this has no effect in this stub, because faces are passed on as
        /// Face.Triangulate() gives them, with no detail argument; in Revit the exporter
        /// tessellates faces at this level.
        /// </summary>
        public int LevelOfDetail { get; set; } = 8;
    }
    public class PointNode : RenderNode { }
    public class TextNode : RenderNode { }

    public class PolymeshFacet
    {
        internal PolymeshFacet(int a, int b, int c) { V1 = a; V2 = b; V3 = c; }
        public int V1 { get; }
        public int V2 { get; }
        public int V3 { get; }
    }

    /// <summary>A face's triangles in world coordinates of the current element.</summary>
    public class PolymeshTopology
    {
        readonly IList<XYZ> m_points;
        readonly IList<PolymeshFacet> m_facets;
        internal PolymeshTopology(Mesh mesh)
        {
            m_points = mesh.Vertices;
            m_facets = Enumerable.Range(0, mesh.NumTriangles).Select(i =>
            {
                var t = mesh.get_Triangle(i);
                return new PolymeshFacet(m_points.IndexOf(t.get_Vertex(0)), m_points.IndexOf(t.get_Vertex(1)), m_points.IndexOf(t.get_Vertex(2)));
            }).ToList();
        }
        public int NumberOfPoints => m_points.Count;
        public int NumberOfFacets => m_facets.Count;
        public IList<XYZ> GetPoints() => m_points;
        public IList<PolymeshFacet> GetFacets() => m_facets;
    }

    public interface IExportContext
    {
        bool Start();
        void Finish();
        bool IsCanceled();
        RenderNodeAction OnViewBegin(ViewNode node);
        void OnViewEnd(ElementId elementId);
        RenderNodeAction OnElementBegin(ElementId elementId);
        void OnElementEnd(ElementId elementId);
        RenderNodeAction OnInstanceBegin(InstanceNode node);
        void OnInstanceEnd(InstanceNode node);
        RenderNodeAction OnLinkBegin(LinkNode node);
        void OnLinkEnd(LinkNode node);
        RenderNodeAction OnFaceBegin(FaceNode node);
        void OnFaceEnd(FaceNode node);
        void OnRPC(RPCNode node);
        void OnLight(LightNode node);
        void OnMaterial(MaterialNode node);
        void OnPolymesh(PolymeshTopology node);
    }

    public interface IModelExportContext : IExportContext
    {
        RenderNodeAction OnCurve(CurveNode node);
        RenderNodeAction OnPolyline(PolylineNode node);
        RenderNodeAction OnPoint(PointNode node);
        void OnText(TextNode node);
    }

    /// <summary>
    /// Runs an export context over the model elements of a 3D view, in the host's order; room and
    /// space volumes are not drawn in 3D views.
    /// </summary>
    public class CustomExporter
    {
        readonly Document m_document;
        readonly IExportContext m_context;
        public CustomExporter(Document document, IExportContext context) { m_document = document; m_context = context; }
        /// <summary>
        /// Never read in this stub, so OnCurve, OnPolyline and OnPoint are never called even when
        /// this is true; in Revit it makes the export pass such objects to a model export context.
        /// </summary>
        public bool IncludeGeometricObjects { get; set; }
        /// <summary>
        /// Also never read: an exception from the context leaves Export at once, without Finish,
        /// whereas in Revit this setting decides whether an error stops the export.
        /// </summary>
        public bool ShouldStopOnError { get; set; } = true;

        public void Export(View3D view)
        {
            if (!m_context.Start()) return;
            if (m_context.OnViewBegin(new ViewNode(view)) == RenderNodeAction.Proceed && WalkDocument(m_document))
                m_context.OnViewEnd(view.Id);
            m_context.Finish();
        }

        /// <summary>False when the context asked to stop.</summary>
        bool WalkDocument(Document doc)
        {
            foreach (var element in doc.Elements.Where(e => !(e is ElementType) && !(e is SpatialElement) && (e.m_data["solids"] != null || e.m_data["meshes"] != null || e.m_data["light"] != null
                                                             || e is FamilyInstance || e is RevitLinkInstance)))
            {
                if (m_context.IsCanceled()) return false;
                if (m_context.OnElementBegin(element.Id) == RenderNodeAction.Proceed)
                {
                    // A link whose file is gone stays unloaded: it has no document and only its own (empty) geometry.
                    if (element is RevitLinkInstance link && link.GetLinkDocument() != null)
                    {
                        var node = new LinkNode(link.GetLinkDocument(), Document.TransformOf(element.m_data["transform"]));
                        if (m_context.OnLinkBegin(node) == RenderNodeAction.Proceed && !WalkDocument(node.GetDocument()))
                            return false;
                        m_context.OnLinkEnd(node);
                    }
                    else
                        WalkGeometry(doc, element.get_Geometry(new Options()));
                    if (element.m_data["light"] != null) m_context.OnLight(new LightNode { NodeName = element.Name });
                }
                m_context.OnElementEnd(element.Id);
            }
            return true;
        }

        void WalkGeometry(Document doc, GeometryElement geometry)
        {
            foreach (var o in geometry)
            {
                if (o is GeometryInstance gi)
                {
                    var node = new InstanceNode(doc.GetElement(gi.GetSymbolGeometryId()), gi.Transform);
                    if (m_context.OnInstanceBegin(node) == RenderNodeAction.Proceed)
                        WalkGeometry(doc, gi.GetSymbolGeometry());
                    m_context.OnInstanceEnd(node);
                }
                else if (o is Solid s)
                    foreach (var f in s.Faces) WalkMesh(doc, f.Triangulate(), new FaceNode(f));
                else if (o is Mesh m)
                    WalkMesh(doc, m, null);
            }
        }

        void WalkMesh(Document doc, Mesh mesh, FaceNode face)
        {
            m_context.OnMaterial(new MaterialNode(mesh.MaterialElementId, doc.GetElement(mesh.MaterialElementId) as Material));
            if (face != null && m_context.OnFaceBegin(face) != RenderNodeAction.Proceed) { m_context.OnFaceEnd(face); return; }
            m_context.OnPolymesh(new PolymeshTopology(mesh));
            if (face != null) m_context.OnFaceEnd(face);
        }
    }
}
