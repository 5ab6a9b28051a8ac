/*
 * Receives Revit's model export callbacks and builds a tree of group nodes holding triangle
 * geometry. Each element and instance pushes a node when it begins and pops it when it ends. A
 * popped node with content joins the node below it, or the shared group list when the stack is
 * empty; an empty node is cleaned up. Polymesh triangles go to a stream on the top node, tagged
 * with the current material, which resets at every element and instance start. Instance content is
 * cached by symbol id for reuse, and geometry in bounding box or axis styles can be skipped.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

using Element = Autodesk.Revit.DB.Element;

namespace PelvoTor
{
    internal partial class ExportContext : IModelExportContext, IDisposable
    {
        Document m_document;
        /// <summary>
        /// Output list: every top-level element node with content is appended here in OnElementEnd.
        /// </summary>
        List<GroupTree> m_pGroups;

        /// <summary>
        /// Read once from the native export parameters in the constructor. When false, geometry in
        /// the matching graphics style category is skipped.
        /// </summary>
        bool m_exportBoundingBox;
        bool m_exportAxes;

        /// <summary>
        /// Id and data of the material applied to geometry written by OnPolymesh. ClearMaterials
        /// resets them to the invalid id and the default material.
        /// </summary>
        ElementId m_currentMaterialId;
        MaterialData m_currentMaterial;

        /// <summary>
        /// Open elements and instances, innermost on top. Every begin callback pushes a node and
        /// the matching end callback pops it.
        /// </summary>
        Stack<GroupTreeInstance> m_nodeStack;

        // Instance content already exported, keyed by symbol id, so that repeated instances reuse it.
        private Dictionary<ElementId, GroupTreeInstance> m_instanceData;

        // Set while the current instance reuses content already exported.
        private bool m_usingExisting;

        // Cache per graphics style: whether geometry of that style is skipped (bounding box and axis categories).
        private Dictionary<ElementId, bool> m_stylesToSkip;

        #region Constructors & Destructor
        public unsafe ExportContext(Autodesk.Revit.DB.Document document, List<GroupTree> groups)
        {
            this.m_document = document;
            this.m_pGroups = groups;
            this.m_nodeStack = new Stack<GroupTreeInstance>();
            this.m_instanceData = new Dictionary<ElementId, GroupTreeInstance>();
            this.m_stylesToSkip = new Dictionary<ElementId, bool>();

            LcIFCRCEParameters* parameters = ExporterStates.GetParameters();
            this.m_exportBoundingBox = parameters->bbox;
            this.m_exportAxes = parameters->axis;

            // Starts with the default material, so geometry that arrives before any material
            // callback still has one.
            ClearMaterials();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion

        #region Interfaces

        public virtual bool Start()
        {
            // We test for document and groups only, as the setup should be done well before we reach this point.
            if (m_document != null && m_pGroups != null)
                return true;
            return false;
        }

        /// <summary>
        /// Disposes every cached instance node once the export ends; null entries are skipped.
        /// </summary>
        public virtual void Finish()
        {
            foreach (KeyValuePair<ElementId, GroupTreeInstance> d in m_instanceData)
            {
                if (d.Value != null)
                    ((IDisposable)d.Value).Dispose();
            }
        }

        /// <summary>
        /// Reports cancellation exactly when the shared progress object's keep-going flag is false.
        /// </summary>
        public virtual bool IsCanceled()
        {
            const bool KEEP_GOING = true;
            bool retval = ExporterStates.GetProgress().GetKeepGoing() == KEEP_GOING ? false : true;
            return retval;
        }

        /// <summary>
        /// Converts the highest requested detail into Revit's level of detail. It starts from 8,
        /// adds one for each halving needed to bring the value below 2, or subtracts one for each
        /// doubling needed to lift it above 0.5, then clamps the result to 0..15. For example, 5
        /// halves to 2.5 then 1.25, giving 10; 0.2 doubles to 0.4 then 0.8, giving 6; 1 stays at 8.
        /// </summary>
        public virtual unsafe RenderNodeAction OnViewBegin(ViewNode node)
        {
            const int kMaxLoDValue = 15;
            const int kOptimalLoD = 8;

            LcIFCRCEParameters* parameters = ExporterStates.GetParameters();
            int LevelOfDetail = kOptimalLoD;
            double Scale = GetHighestLevelOfDetail(parameters);
            if (Scale >= 2)
            {
                while (Scale >= 2)
                {
                    Scale = Scale / 2;
                    LevelOfDetail += 1;
                }
            }
            if (Scale <= 0.5)
            {
                while (Scale <= 0.5)
                {
                    Scale = Scale * 2;
                    LevelOfDetail -= 1;
                }
            }
            if (LevelOfDetail < 0)
                LevelOfDetail = 0;
            else
            {
                if (LevelOfDetail > kMaxLoDValue)
                    LevelOfDetail = kMaxLoDValue;
            }

            node.LevelOfDetail = LevelOfDetail;
            return RenderNodeAction.Proceed;
        }

        public virtual void OnViewEnd(ElementId elementId)
        {

        }

        public virtual RenderNodeAction OnElementBegin(ElementId elementId)
        {
            Element element = m_document.GetElement(elementId);

            // The node is pushed before the null check, so the stack holds an entry for this
            // element whichever action is returned.
            GroupTreeInstance n = new GroupTreeInstance(element, null);
            m_nodeStack.Push(n);

            // Materials from a previous element must not carry over to this one.
            ClearMaterials();

            return element == null ? RenderNodeAction.Skip : RenderNodeAction.Proceed;
        }

        public virtual void OnElementEnd(ElementId elementId)
        {
            // Only nodes that gathered geometry or children are kept. When no node is left on the
            // stack the node becomes a new top-level group; otherwise it joins the enclosing node.
            // Empty nodes are cleaned up instead.
            GroupTreeInstance n = m_nodeStack.Pop();
            if (n.HasItems())
            {
                if (m_nodeStack.Count == 0)
                    m_pGroups.Add(n.Group());
                else
                    m_nodeStack.Peek().AddChild(n);
                n.Close();
            }
            else
                n.CleanUp();
            return;
        }

        public virtual RenderNodeAction OnFaceBegin(FaceNode node)
        {
            if (node != null)
            {
                // The style test is needed only when one of the two kinds is being left out; with
                // both enabled, every face proceeds.
                if (!m_exportBoundingBox || !m_exportAxes)
                {
                    Face face = node.GetFace();
                    if (face != null)
                    {
                        ElementId graphicsStyleId = face.GraphicsStyleId;
                        return TestGraphicsStyle(graphicsStyleId);
                    }
                }
            }
            return RenderNodeAction.Proceed;
        }

        public virtual void OnFaceEnd(FaceNode node)
        {
        }

        /// <summary>
        /// Pushes a node for the instance's symbol, carrying the instance transform. If content for
        /// the same symbol id was exported earlier, the node takes that content, the reuse flag is
        /// set and the walk skips the symbol's geometry. Otherwise materials reset and the geometry
        /// is walked.
        /// </summary>
        public virtual RenderNodeAction OnInstanceBegin(InstanceNode node)
        {
            const bool KEEP_GOING = true;

            GroupTreeInstance n = null;
            Transform transform = node.GetTransform();
            ElementId symbolId = node.GetSymbolGeometryId().SymbolId;
            Element symbol = m_document.GetElement(symbolId);

            if (symbol == null)
                // Without a symbol, clear the children of the parent of this instance.
                m_nodeStack.Peek().ClearChildren();

            n = new GroupTreeInstance(symbol, transform);
            m_nodeStack.Push(n);

            GroupTreeInstance cn2 = null;
            // m_instanceData gains entries only in OnInstanceEnd, so the first instance of a
            // symbol walks its geometry and later instances reuse it.
            if (m_instanceData.TryGetValue(symbolId, out cn2) == KEEP_GOING)
            {
                n.SetContent(cn2);
                m_usingExisting = true;
                return RenderNodeAction.Skip;
            }

            ClearMaterials();
            m_usingExisting = false;
            return RenderNodeAction.Proceed;
        }

        public virtual void OnInstanceEnd(InstanceNode node)
        {
            ElementId symbolId = node.GetSymbolGeometryId().SymbolId;
            Element symbol = m_document.GetElement(symbolId);
            GroupTreeInstance n = m_nodeStack.Pop();
            if (n.HasItems())
            {
                // Relies on an enclosing element or instance node being on the stack; instance
                // nodes never go straight to the top-level list.
                m_nodeStack.Peek().AddChild(n);
                n.Close();
                // The reuse flag stops content taken from the cache from being added under its
                // symbol id a second time, and a missing symbol is never cached.
                if (!m_usingExisting && symbol != null)
                    m_instanceData.Add(symbolId, n);
            }
            else
                n.CleanUp();
        }

        public virtual RenderNodeAction OnLinkBegin(LinkNode node)
        {
            // Linked models are not walked.
            return RenderNodeAction.Skip;
        }

        public virtual void OnLinkEnd(LinkNode node)
        {

        }

        public virtual void OnLight(LightNode node)
        {

        }

        public virtual void OnRPC(RPCNode node)
        {

        }

        /// <summary>
        /// Ignores a repeat of the current material id. An id that does not resolve to a Material
        /// is treated as invalid, so it maps to the same data as no material. The data is looked up
        /// in the shared state and created there when absent.
        /// </summary>
        public virtual void OnMaterial(MaterialNode node)
        {
            ElementId materialId = node.MaterialId;
            if (materialId == m_currentMaterialId) return;

            Autodesk.Revit.DB.Material material = null;
            if (materialId != ElementId.InvalidElementId)
            {
                material = GetMaterial(materialId);
                if (material == null)
                    materialId = ElementId.InvalidElementId;
            }
            m_currentMaterialId = materialId;

            MaterialData md = ExporterStates.GetStates().GetLcMaterial(material);
            m_currentMaterial = md;
            if (md == null)
                m_currentMaterial = ExporterStates.GetStates().CreateLcMaterial(material);

            return;
        }

        public virtual RenderNodeAction OnCurve(CurveNode node)
        {
            if (node != null)
            {
                // Curves are checked against the style filter only when axes are excluded; with
                // axes on, every curve proceeds.
                if (!m_exportAxes)
                {
                    Curve curve = node.GetCurve();
                    if (curve != null)
                    {
                        ElementId graphicsStyleId = curve.GraphicsStyleId;
                        return TestGraphicsStyle(graphicsStyleId);
                    }
                }
            }
            return RenderNodeAction.Proceed;
        }

        public virtual RenderNodeAction OnPolyline(PolylineNode node)
        {
            if (node != null)
            {
                // Same rule as OnCurve: only the axes setting decides whether a polyline may be
                // skipped.
                if (!m_exportAxes)
                {
                    PolyLine polyline = node.GetPolyline();
                    if (polyline != null)
                    {
                        ElementId graphicsStyleId = polyline.GraphicsStyleId;
                        return TestGraphicsStyle(graphicsStyleId);
                    }
                }
            }
            return RenderNodeAction.Proceed;
        }

        /// <summary>
        /// A face's triangles go into the stream of the current material in the innermost open
        /// element or instance.
        /// </summary>
        public virtual unsafe void OnPolymesh(PolymeshTopology node)
        {
            LcNwcGeometryStream slot;
            // CreateGeomStream writes the stream handle into the first eight bytes of slot, and it
            // is read back as a long for each native call.
            LcNwcGeometryStream* stream = CreateGeomStream(&slot);
            var points = node.GetPoints();
            Module1.LiNwcGeometryStreamBegin(*(long*)stream, 0u);
            // Each facet produces three vertex calls, in V1, V2, V3 order, indexing the shared
            // point list. Two facets therefore make six calls between begin and end.
            foreach (var facet in node.GetFacets())
            {
                foreach (var v in new[] { facet.V1, facet.V2, facet.V3 })
                    Module1.LiNwcGeometryStreamTriangleVertex(*(long*)stream, points[v].X, points[v].Y, points[v].Z);
            }
            Module1.LiNwcGeometryStreamEnd(*(long*)stream);
        }

        public virtual RenderNodeAction OnPoint(PointNode node)
        {
            // Points are not exported.
            return RenderNodeAction.Skip;
        }

        public virtual void OnText(TextNode node)
        {
        }
        #endregion

        #region Auxiliary

        /// <summary>
        /// Resets to the invalid id so the next material callback is never mistaken for a repeat,
        /// and installs the data the shared state returns for a null material.
        /// </summary>
        private void ClearMaterials()
        {
            m_currentMaterialId = ElementId.InvalidElementId;
            m_currentMaterial = ExporterStates.GetStates().GetLcMaterial(null);
        }

        private Autodesk.Revit.DB.Material GetMaterial(ElementId id)
        {
            if (id == ElementId.InvalidElementId) return null;

            Element e = m_document.GetElement(id);
            return e as Autodesk.Revit.DB.Material;
        }

        /// <summary>
        /// Resolves each graphics style id once and caches the decision. The style category name
        /// decides the outcome: "Box" is skipped when bounding boxes are off and "Axis" when axes
        /// are off. Any other name, or an id with no element, proceeds.
        /// </summary>
        private RenderNodeAction TestGraphicsStyle(ElementId graphicsStyleId)
        {
            bool skip = false;
            if (m_stylesToSkip.TryGetValue(graphicsStyleId, out skip) == false)
            {
                string name = null;
                GraphicsStyle graphicsStyle = (GraphicsStyle)m_document.GetElement(graphicsStyleId);
                if (graphicsStyle != null)
                    name = graphicsStyle.GraphicsStyleCategory.Name;
                if (name == "Box" && !m_exportBoundingBox)
                    skip = true;
                else if (name == "Axis" && !m_exportAxes)
                    skip = true;
                m_stylesToSkip.Add(graphicsStyleId, skip);
            }
            if (skip)
                return RenderNodeAction.Skip;
            return RenderNodeAction.Proceed;
        }

        private Element GetElement(ElementId id)
        {
            return m_document.GetElement(id);
        }

        #region Pelvotor
        unsafe LcNwcGeometryStream* CreateGeomStream(LcNwcGeometryStream* stream)
        {
            // Geometry always goes to the innermost open node, with whatever material is current
            // at this moment.
            var node = m_nodeStack.Peek();

            MaterialData m = m_currentMaterial;
            *(long*)stream = (long)node.AddGeometry(m);
            return stream;
        }
        #endregion
        #endregion
    }
}
