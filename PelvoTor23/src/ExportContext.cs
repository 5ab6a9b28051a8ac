/*
 * Receives Revit's export callbacks and builds a tree of GroupTreeInstance nodes that mirrors how
 * elements, instances and links nest, writing each face's triangles into a geometry stream for the
 * current material. Each Begin callback pushes one node onto m_nodeStack and one entry onto
 * m_collectedContext, and the matching End callback pops both, so the two stacks stay in step.
 * Finished outermost nodes go into the caller's group list, which Finish writes into the native
 * scene. Instances whose collector entry yields a key are cached by that key, so a later instance
 * with the same key reuses the earlier content instead of being traversed again.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;

namespace PelvoTor23
{
    /*! \brief Implementation of IModelExportContext
    */
    internal class ExportContext : IModelExportContext, IDisposable
    {
        /// <summary>
        /// Host document; element and material ids resolve against it except between OnLinkBegin
        /// and OnLinkEnd.
        /// </summary>
        private Document m_document;

        /// <summary>
        /// Optional selection: when null every element is exported, otherwise only contained
        /// elements (and anything inside a link).
        /// </summary>
        private ElementSet m_elemSet;

        /// <summary>
        /// Caller-owned output list; OnElementEnd appends each outermost non-empty tree and Finish
        /// writes them all to the scene.
        /// </summary>
        private List<GroupTree> m_pGroups;

        /// <summary>
        /// Pushed and popped at the same points as m_nodeStack, so PeekCurrent always describes the
        /// innermost open node.
        /// </summary>
        private ExportContextCollector m_collectedContext;

        private Boolean m_exportLinkedCAD;

        private Boolean m_exportElementIds;

        private Boolean m_disableInstancing;

        /// <summary>
        /// Id of the material last applied, used by OnMaterial to ignore repeats; InvalidElementId
        /// means no Revit material.
        /// </summary>
        private ElementId m_currentMaterialId;
        private MaterialData m_currentMaterial;

        /// <summary>
        /// Open element and instance nodes, innermost on top; OnPolymesh and OnLinkBegin act on the
        /// top node, so one must be open.
        /// </summary>
        private Stack<GroupTreeInstance> m_nodeStack;

        /// <summary>
        /// Set by each OnInstanceBegin and read by the next OnInstanceEnd, so a reused instance is
        /// not cached a second time.
        /// </summary>
        private Boolean m_usingExisting;

        /// <summary>
        /// Instance content already traversed, keyed by the collector's instance key; Finish cleans
        /// up and clears it.
        /// </summary>
        private Dictionary<int, GroupTreeInstance> m_instanceData;

        /// <summary>
        /// Non-null only between OnLinkBegin and OnLinkEnd.
        /// </summary>
        private Document m_linkDocument;

        /// <summary>
        /// Native scene the groups and environment are written into; this class only stores the
        /// pointer and never releases it.
        /// </summary>
        private unsafe LcNwcScene* m_scene;

        /// <summary>
        /// A false result here ends the export before any element is visited, so a missing
        /// document, scene or group list stops the export.
        /// </summary>
        public unsafe virtual bool Start()
        {
            return m_document != null && m_scene != null && m_pGroups != null;
        }

        /// <summary>
        /// The collected groups are written into the scene, then the cached instance content is
        /// released.
        /// </summary>
        public unsafe virtual void Finish()
        {
            foreach (var group in m_pGroups)
                group.AddToScene(m_scene);
            // Cached nodes are cleaned up only after every group has been written, since the
            // written trees may share their content.
            foreach (var cached in m_instanceData.Values)
                cached.CleanUp();
            m_instanceData.Clear();
        }

        /// <summary>
        /// The group list and scene pointer are stored as given, so the caller sees the groups that
        /// Finish adds.
        /// </summary>
        public unsafe ExportContext(Document document, ElementSet elemSet, List<GroupTree> groups, LcNwcScene* scene,
            bool exportLinkedCAD, bool exportElementIds)
        {
            m_document = document;
            m_elemSet = elemSet;
            m_pGroups = groups;
            m_scene = scene;
            m_exportLinkedCAD = exportLinkedCAD;
            m_exportElementIds = exportElementIds;
            m_collectedContext = new ExportContextCollector();
            m_nodeStack = new Stack<GroupTreeInstance>();
            m_instanceData = new Dictionary<int, GroupTreeInstance>();
            m_currentMaterialId = ElementId.InvalidElementId;
            Initialise();
        }

        /// <summary>
        /// A face's triangles go into the stream of the current material in the innermost open
        /// element or instance.
        /// </summary>
        public unsafe virtual void OnPolymesh(PolymeshTopology node)
        {
            var stream = m_nodeStack.Peek().AddGeometry(m_currentMaterial);
            var points = node.GetPoints();
            Module1.BeginGeometryStream(stream, 0u);
            foreach (var facet in node.GetFacets())
            {
                // Each facet contributes its three vertex indices in order, looked up in the
                // shared point list; a mesh of 4 facets writes 12 vertices.
                foreach (var v in new[] { facet.V1, facet.V2, facet.V3 })
                    Module1.LiNwcGeometryStreamTriangleVertex(*(long*)stream, points[v].X, points[v].Y, points[v].Z);
            }
            Module1.EndGeometryStream(stream);
        }

        public virtual bool IsCanceled()
        {
            // Revit polls this during export; the export is cancelled as soon as the shared
            // progress object no longer reports that it should keep going.
            return ExporterStates.GetProgress().GetKeepGoing() != true;
        }

        public virtual RenderNodeAction OnViewBegin(ViewNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public unsafe virtual void OnViewEnd(ElementId elementId)
        {
            // Only 3D views carry an environment; an environment asset, when the view has one, is
            // added to the scene after the view's content.
            View3D view3D = m_document.GetElement(elementId) as View3D;
            if (view3D != null)
            {
                LcOglProteinAsset* asset = Module1.LcOglGetProteinAssetFromView3d(view3D);
                if (asset != null)
                {
                    Module1.LiNwcSceneAddAutodeskEnvironment(*(LcNwcScene__Handle**)m_scene, (LcNwcAutodeskAsset__Handle*)asset);
                }
            }
        }

        public virtual RenderNodeAction OnElementBegin(ElementId elementId)
        {
            // Inside a link the element id belongs to the linked document, so it must be resolved
            // there.
            var document = m_linkDocument ?? m_document;
            var element = document.GetElement(elementId);

            // Both pushes happen before any early return, so every path leaves one node and one
            // collector entry for OnElementEnd to pop.
            m_nodeStack.Push(new GroupTreeInstance(element, null));

            // A false result from the collector skips the element; a missing element passes a null
            // unique id.
            var ret = m_collectedContext.PushCurrent(element?.UniqueId, document);
            if (!ret)
            {
                return RenderNodeAction.Skip;
            }

            // Resets the current material so the previous element's material does not carry over.
            ClearMaterials();

            // An element goes on if it exists and it lies inside a link, no selection was given,
            // or the selection contains it.
            if ((element != null) && (m_linkDocument != null || m_elemSet == null || m_elemSet.Contains(element)))
            {
                // With linked CAD off, an import instance is skipped when the extension of its
                // symbol name contains one of the listed formats.
                if (!m_exportLinkedCAD)
                {
                    if (element is ImportInstance)
                    {
                        const int BuiltInParameter_IMPORT_SYMBOL_NAME = -1007700;

                        Parameter param = element.get_Parameter((BuiltInParameter)BuiltInParameter_IMPORT_SYMBOL_NAME);
                        if (param != null)
                        {
                            // GetExtension keeps the leading dot, so an import named "site.dwg"
                            // yields ".dwg" and is skipped; the comparison is case-sensitive.
                            var extension = Path.GetExtension(param.AsString());

                            if (extension.Contains(".dwg") || extension.Contains(".dxf") ||
                              extension.Contains(".dgn") || extension.Contains(".sat") ||
                              extension.Contains(".skp"))
                            {
                                return RenderNodeAction.Skip;
                            }
                        }
                    }
                }

                return RenderNodeAction.Proceed;
            }

            return RenderNodeAction.Skip;
        }

        /// <summary>
        /// Pops in the reverse order of OnElementBegin's pushes.
        /// </summary>
        public virtual void OnElementEnd(ElementId elementId)
        {
            m_collectedContext.PopCurrent();

            var node = m_nodeStack.Pop();
            // A node with content becomes a new top-level group if nothing encloses it, otherwise
            // a child of the enclosing node; empty nodes are only cleaned up.
            if (node.HasItems())
            {
                if (m_nodeStack.Count == 0)
                {
                    m_pGroups.Add(node.Group());
                }
                else
                {
                    m_nodeStack.Peek().AddChild(node);
                }

                node.Close();
            }
            else
            {
                node.CleanUp();
            }
        }

        public virtual RenderNodeAction OnFaceBegin(FaceNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public virtual void OnFaceEnd(FaceNode node)
        {
        }

        public virtual RenderNodeAction OnInstanceBegin(InstanceNode node)
        {
            const Boolean TRUE = true;
            var transform = node.GetTransform();
            // The symbol geometry's unique id identifies this instance to the collector; the
            // symbol element itself becomes the node's source.
            String uniqueId = node.GetSymbolGeometryId().AsUniqueIdentifier();

            var symbol = GetElement(node.GetSymbolGeometryId().SymbolId);
            var holdOnSer = m_linkDocument;
            if (holdOnSer == null)
                holdOnSer = m_document;

            var newGroupTree = new GroupTreeInstance(symbol, transform);

            m_nodeStack.Push(newGroupTree);

            m_collectedContext.PushCurrent(uniqueId, holdOnSer);

            var currentInfo = m_collectedContext.PeekCurrent();

            int? dictionaryKey = null;
            // With instancing disabled or no collector entry there is no key, so the instance is
            // neither looked up nor cached.
            if (currentInfo != null && !m_disableInstancing) dictionaryKey = currentInfo.GetInstanceKey();

            GroupTreeInstance existing = null;
            // On a cache hit the new node takes the earlier content and Skip stops Revit from
            // sending the same geometry again.
            if (dictionaryKey.HasValue && m_instanceData.TryGetValue(dictionaryKey.Value, out existing) == TRUE)
            {
                newGroupTree.SetContent(existing);
                m_usingExisting = true;
                return RenderNodeAction.Skip;
            }

            ClearMaterials();

            m_usingExisting = false;
            return RenderNodeAction.Proceed;
        }

        public virtual void OnInstanceEnd(InstanceNode node)
        {
            // The collector entry is read before it is popped because its instance key is needed
            // after the pop.
            var pinfo = m_collectedContext.PeekCurrent();

            m_collectedContext.PopCurrent();

            var newNode = m_nodeStack.Pop();

            if (newNode.HasItems())
            {
                // Add the node to the tree
                var parent = m_nodeStack.Peek();
                parent.AddChild(newNode);
                newNode.Close();

                // Only content that was traversed here, with instancing on and no light reported
                // by the entry, is cached under its key.
                if (!m_usingExisting && !m_disableInstancing && ((pinfo != null) && !pinfo.HasLight()))
                {
                    int dictionaryKey;
                    var key = pinfo.GetInstanceKey();
                    if (key.HasValue)
                    {
                        dictionaryKey = key.Value;
                        m_instanceData.Add(dictionaryKey, newNode);
                    }
                }
            }
            else
            {
                newNode.CleanUp();
            }
        }

        public virtual RenderNodeAction OnLinkBegin(LinkNode node)
        {
            // obtain the linked document object for a linked file
            m_linkDocument = node.GetDocument();

            var transform = node.GetTransform();

            // The link's transform is applied to the node of the element that holds the link,
            // which is still on top of the stack.
            m_nodeStack.Peek().SetTransform(transform);

            return RenderNodeAction.Proceed;
        }

        public virtual void OnLinkEnd(LinkNode node)
        {
            // Later lookups return to the host document.
            m_linkDocument = null;
        }

        public virtual void OnLight(LightNode node)
        {
        }

        public virtual void OnRPC(RPCNode node)
        {
        }

        public virtual void OnMaterial(MaterialNode node)
        {
            var id = node.MaterialId;

            // Repeated material callbacks with the same id do nothing.
            if (id == m_currentMaterialId)
                return;

            Material material = null;

            if (id != ElementId.InvalidElementId)
            {
                material = GetMaterial(id);

                // An id that does not resolve to a Material is treated as no material, so it is
                // stored and compared as InvalidElementId.
                if (material == null)
                {
                    id = ElementId.InvalidElementId;
                }
            }

            m_currentMaterialId = id;

            var states = ExporterStates.GetStates();
            // An existing converted material is reused; a new one is created only when the shared
            // states return null.
            var lcMat = states.GetLcMaterial(material);
            m_currentMaterial = lcMat;

            if (lcMat == null)
            {
                Autodesk.Revit.DB.Visual.Asset asset = null;

                // The node's appearance override wins; otherwise the material's own appearance is
                // used only when it has an appearance asset, else no asset is passed.
                if (node.HasOverriddenAppearance)
                {
                    asset = node.GetAppearanceOverride();
                }
                else if (material != null)
                {
                    var invalidId = ElementId.InvalidElementId;
                    if (material.AppearanceAssetId != invalidId)
                    {
                        asset = node.GetAppearance();
                    }
                }
                m_currentMaterial = states.CreateLcMaterial(material, asset);
            }
        }

        public virtual RenderNodeAction OnCurve(CurveNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public virtual RenderNodeAction OnPolyline(PolylineNode node)
        {
            return RenderNodeAction.Proceed;
        }

        public virtual RenderNodeAction OnPoint(PointNode node)
        {
            return RenderNodeAction.Skip;
        }

        public virtual void OnText(TextNode node)
        {
        }

        /// <summary>
        /// Only affects instances reached after the call, so it should be called before the export
        /// starts.
        /// </summary>
        public void DisableInstancing()
        {
            m_disableInstancing = true;
        }

        private void Initialise()
        {
            m_linkDocument = null;
        }

        private void ClearMaterials()
        {
            m_currentMaterialId = ElementId.InvalidElementId;
            var states = ExporterStates.GetStates();
            // The converted material returned for a null Revit material serves as the default
            // until OnMaterial sets another.
            m_currentMaterial = states.GetLcMaterial(null);
        }

        private Material GetMaterial(ElementId id)
        {
            if (id == ElementId.InvalidElementId)
                return null;

            return GetElement(id) as Material;
        }

        private Element GetElement(ElementId id)
        {
            if (m_linkDocument != null)
            {
                return m_linkDocument.GetElement(id);
            }

            return m_document.GetElement(id);
        }

        /// <summary>
        /// Nothing is released here; the scene and group list stay with the caller.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
