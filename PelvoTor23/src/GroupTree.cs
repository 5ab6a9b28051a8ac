using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using System.Linq;

namespace PelvoTor23
{
    /// <summary>
    /// A single node in the geometry tree. Same node can occur more than once using different 
    /// transforms (aka instances). A node may contain more than one piece of geometry.
    /// </summary>
    public partial class GroupTree : IDisposable
    {
        #region variables

        /// <summary>
        /// Nodes may contain child groups with different materials with the purpose of
        /// defining the colours of complex family types.
        /// </summary>
        public List<GroupTree> m_groups;

        /// <summary>
        /// Nodes may contain multiple geometries with differnt materials
        /// </summary>
        public List<NwcNodeHandle> m_geoms;

        /// <summary>
        /// If nodes are used to define a multi-solid geometry the parent node
        /// has no geometry or material and the colour of each child node
        /// is defined by the material of the grand-parent.
        /// </summary>
        public bool? m_childrenHaveMaterials;

        /// <summary>
        /// The material handles and the material property are replaced each time a GeometryElement
        /// is parsed; earlier handles are not disposed at that point.
        /// </summary>
        public PropertyAttribute m_material_prop;

        public NwcMaterialHandle m_material;

        public NwcAutodeskMaterialHandle m_adsk_material;

        /// <summary>
        /// m_node and the handles below are freed by DestroyShallow.
        /// </summary>
        protected NwcGroupHandle m_node;
        private ElementInfo m_info;
        private NwcTransformHandle m_transform;
        private PropertyAttribute m_properties;
        private PropertyAttribute m_ele_properties;
        private NwcUrlAttributeHandle m_hyperlink;
        private NwcGuidHandle m_guid;
        private bool m_add_to_level;
        private bool m_content_cleared;
        private bool m_single_item;
        private GroupTreeType m_type;
        /// <summary>
        /// Counts geometry items that produce no surface, such as points, and is compared with the
        /// item count to mark polyline-only nodes.
        /// </summary>
        private int m_num_primitives;
        private List<PropertyAttribute> m_sub_properties;
        private List<PropertyAttribute> m_sub_ele_properties;
        private List<TypeRoomAttribute> m_room_attributes;
        #endregion



        public GroupTree(Element element, GroupTreeType type)
        {
            m_material_prop = null;
            m_material = null;
            m_adsk_material = null;
            m_node = null;
            m_transform = null;
            m_hyperlink = null;
            m_guid = null;
            m_add_to_level = true;
            m_content_cleared = false;
            m_single_item = false;
            m_type = type;
            m_num_primitives = 0;

            m_element = element;
            m_info = new ElementInfo(element);
            m_groups = new List<GroupTree>();
            m_geoms = new List<NwcNodeHandle>();
        }

        private void DestroyContents()
        {
            ReleaseContents();
        }
        /// <summary>
        /// Child groups are copied and the list is nulled before they are disposed, so
        /// DestroyShallow, which runs afterwards, sees no groups to clear.
        /// </summary>
        private void ReleaseContents()
        {
            if (m_groups != null)
            {
                List<GroupTree> toDispose = m_groups.ToList();
                if (m_groups is IDisposable)
                    (m_groups as IDisposable).Dispose();
                m_groups = null;
                foreach (GroupTree x in toDispose)
                {
                    if (x != null)
                        x.Dispose();
                }
            }

            if (m_geoms != null)
            {
                foreach (NwcNodeHandle g in m_geoms)
                {
                    if (g != null)
                        g.Dispose();
                }

                if (m_geoms is IDisposable)
                    (m_geoms as IDisposable).Dispose();
                m_geoms = null;
            }

            // Frees this node's own handles after the children and geometries, so all child
            // resources are released before the parent node.
            this.DestroyShallow();
        }




        /// <summary>
        /// Parse Revit geometry argument and pass it to the parser matching its
        /// geometry type
        /// </summary>
        /// <param name="doc">Revit document object geometry belongs to</param>
        /// <param name="pGeom">Object defining geometry of an element</param>
        ///<param name="isroomgeom"> this is a room's boundaries geometry</param>
        public unsafe void ParseGeometry(Document doc, GeometryObject pGeom, bool isroomgeom)
        {
            // A null geometry is skipped without any error, so callers may pass results straight
            // from Revit getters.
            if (pGeom == null)
            {
                GC.KeepAlive(this);
                return;
            }
            GeometryElement pElement = pGeom as GeometryElement;
            if (pElement != null)
            { //Element
                ParseGeometryElement(pElement, doc, isroomgeom);
                return;
            }
            Solid pSolid = pGeom as Solid;
            if (pSolid != null)
            { //Solid
                ParseSolid(pSolid, doc, isroomgeom);
                return;
            }
            Curve pCurve = pGeom as Curve;
            if (pCurve != null)
            { //Curve
                ParseCurve(pCurve, doc, isroomgeom);
                return;
            }
            Autodesk.Revit.DB.GeometryInstance pInstance = pGeom as Autodesk.Revit.DB.GeometryInstance;
            if (pInstance != null)
            { //Instance
                ParseGeometryInstance(pInstance, doc, isroomgeom);
                return;
            }
            Mesh pMesh = pGeom as Mesh;
            if (pMesh != null)
            { //Mesh
                ParseMesh(pMesh, doc, isroomgeom);
                return;
            }
            // Points add no geometry and only count as primitives.
            Point pPoint = pGeom as Point;
            if (pPoint != null)
            {
                ++m_num_primitives;
                return;
            }
            PolyLine pPolyline = pGeom as PolyLine;
            if (pPolyline != null)
            { //PolyLine
                ParsePolyLine(pPolyline, doc, isroomgeom);
                return;
            }
            // Any geometry kind not handled above stops the export with an exception and is not
            // silently dropped.
            string typeName = pGeom.GetType().Name;
            throw new System.Exception("Unrecognised geometry type: " + typeName);
        }

        /// <summary>
        /// Calling this again overwrites the earlier transform handle without disposing it.
        /// </summary>
        public unsafe void SetTransform(LcNwcTransform* from)
        {
            m_transform = new NwcTransformHandle(from);
        }



        public void SetType(GroupTreeType type)
        {
            m_type = type;
        }

        internal ElementInfo GetElementInfo()
        {
            return m_info;
        }

        /// <summary>
        /// Destroy everything in this node
        /// </summary>
        public void DestroyShallow()
        {
            // Only clears the list and does not dispose the child groups, so ReleaseContents
            // disposes them separately.
            if (m_groups != null) m_groups.Clear();

            if (m_node != null)
            {
                m_node.Dispose();
                m_node = null;
            }

            if (m_properties != null) { m_properties.Dispose(); m_properties = null; }
            if (m_ele_properties != null) { m_ele_properties.Dispose(); m_ele_properties = null; }
            if (m_hyperlink != null) { m_hyperlink.Dispose(); m_hyperlink = null; }
            if (m_guid != null) { m_guid.Dispose(); m_guid = null; }
            if (m_transform != null) { m_transform.Dispose(); m_transform = null; }
            if (m_material != null) { m_material.Dispose(); m_material = null; }
            if (m_material_prop != null) { m_material_prop.Dispose(); m_material_prop = null; }
            if (m_adsk_material != null) { m_adsk_material.Dispose(); m_adsk_material = null; }

            if (m_sub_properties != null)
            {
                foreach (PropertyAttribute x in m_sub_properties)
                {
                    if (x != null) x.Dispose();
                }
                (m_sub_properties as IDisposable)?.Dispose();
                m_sub_properties = null;
            }
            if (m_sub_ele_properties != null)
            {
                foreach (PropertyAttribute x in m_sub_ele_properties)
                {
                    if (x != null) x.Dispose();
                }
                (m_sub_ele_properties as IDisposable)?.Dispose();
                m_sub_ele_properties = null;
            }
            // Each room attribute's PropertyAttribute is disposed first; the entry itself is
            // disposed only if it implements IDisposable, which TypeRoomAttribute does not.
            if (m_room_attributes != null)
            {
                foreach (TypeRoomAttribute x in m_room_attributes)
                {
                    if (x.attribute != null) x.attribute.Dispose();
                    if (x is IDisposable) (x as IDisposable).Dispose();
                }
                (m_room_attributes as IDisposable)?.Dispose();
                m_room_attributes = null;
            }
        }

        public bool AddToLevel()
        {
            return m_add_to_level;
        }

        public void AddToLevel(bool val)
        {
            m_add_to_level = val;
        }


        #region private_member_functions

        /// <summary>
        /// Builds a class name from the category and family name of an element
        /// </summary>
        /// <returns></returns>
        protected string BuildPublicClassname()
        {
            string family, type;
            type = m_info.GetTypeName();
            family = m_info.GetFamily();
            // Produces category:family:type, joining the family and type first and then adding the
            // category in front.
            string result = Module1.JoinWithColon(m_info.GetCategory(), Module1.JoinWithColon(family, type));
            GC.KeepAlive(this);
            return result;
        }


        /// <summary>
        /// The result is computed once and cached in m_childrenHaveMaterials; one child returning
        /// false makes the whole node false.
        /// </summary>
        bool ChildrenHaveMaterials()
        {
            if (m_childrenHaveMaterials.HasValue)
            {
                bool result_val = m_childrenHaveMaterials.Value;
                GC.KeepAlive(this);
                return result_val;
            }
            else
            {
                foreach (var group in m_groups)
                {
                    if (group.ChildrenHaveMaterials() == false)
                    {
                        m_childrenHaveMaterials = false;
                        GC.KeepAlive(this);
                        return false;
                    }
                }
                // A node with children that all return true is true; a leaf is true only if it
                // holds no geometry of its own.
                if (m_groups.Count > 0) m_childrenHaveMaterials = true;
                if (!m_childrenHaveMaterials.HasValue)
                    m_childrenHaveMaterials = m_geoms.Count == 0 ? true : false;
            }

            bool result = m_childrenHaveMaterials.Value;
            GC.KeepAlive(this);
            return result;
        }


        /// <summary>
        /// Parse GeometryElement. GeometryElements are key components of the Revit
        /// geometry hierarchy, however the Get-Geometry function of any element returns
        /// it as a GeometryObject, requiring the user to then cast the source type to
        /// GeometryElement.
        /// </summary>
        /// <param name="doc">Document element owning geometry belongs to</param>
        /// <param name="pElement">Geometry handle</param>
        ///<param name="isroomgeom"> this is a room's boundaries geometry</param>
        unsafe void ParseGeometryElement(GeometryElement pElement, Document doc, bool isroomgeom)
        {
            // The material is fetched on a best-effort basis; when Revit throws, material stays
            // null and GetLcMaterial receives null.
            Material material = null;
            try
            {
                material = pElement.MaterialElement;
            }
            catch (NullReferenceException)
            {
                // ignore
            }
            catch (InternalException)
            {
                // ignore
            }
            // Returns early on empty input, so an empty element keeps m_single_item false and
            // leaves the material handles unset.
            var objList = new List<GeometryObject>(pElement);
            if (objList.Count == 0)
                return;

            int count = objList.Count;
            m_single_item = count == 1 ? true : false;

            // The material is set on this node before the children are parsed, so nested parsing
            // can overwrite it.
            MaterialData data = ExporterStates.GetStates().GetLcMaterial(material);
            m_material = new NwcMaterialHandle(data.Material());
            m_adsk_material = new NwcAutodeskMaterialHandle(data.AdskMaterial());
            m_material_prop = new PropertyAttribute(data.Properties());
            foreach (var x in objList)
            {
                GraphicsStyle gs = doc.GetElement(x.GraphicsStyleId) as GraphicsStyle;
                // Geometry whose graphics style category is named "Light Source" is skipped and so
                // is not counted in m_num_primitives.
                if (gs != null && gs.GraphicsStyleCategory.Name == "Light Source")
                    continue;

                ParseGeometry(doc, x, isroomgeom);
            }

            // nwc_file exporter code sets the type if all geometries are are lines,
            // polylines or points. Code below is an accelerated path for types with
            // only PolyLines which I believe will be more common than lines or points.
            if (count == m_num_primitives)
                this.m_type = GroupTreeType.ePOLYLINE;
        }


        /// <summary>
        /// Parse Point. A Point contains no geometry so in the context of exporting
        /// Pelvotor geometry it can be ignored. This function counts
        /// primitives.
        /// </summary>
        void ParsePoint(Point pElement, Document doc, bool isroomgeom)
        {
            ++m_num_primitives;
        }



        /// <summary>
        /// Refactored common code to produce NWD format triangle vertices 
        /// </summary> 
        unsafe void ParseMeshCommom(Mesh pInstance, LcNwcGeometryStream* stream)
        {
            // Every triangle is written between Begin and End, with three vertices per triangle,
            // so 2 triangles emit 6 vertex calls.
            Module1.LiNwcGeometryStreamBegin(*(long*)stream, 0u);
            int numTriangles = pInstance.NumTriangles;
            if (0 != numTriangles)
            {
                for (int i = 0; i < numTriangles; i++)
                {
                    var triangle = pInstance.get_Triangle(i);
                    for (int j = 0; j < 3; ++j)
                    {
                        var vertex = triangle.get_Vertex(j);
                        double X = vertex.X; //X coord of vertex of active triangle
                        double Y = vertex.Y;
                        double Z = vertex.Z;
                        // The stream's native address is read again for each vertex, taken from
                        // the first pointer-sized field of the stream.
                        long address = *(long*)stream;
                        Module1.LiNwcGeometryStreamTriangleVertex(address, X, Y, Z);
                    }
                }
            }
            Module1.LiNwcGeometryStreamEnd(*(long*)stream);
            GC.KeepAlive(this);
        }

        #endregion



        #region IDisposable_implementation
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DestroyContents();
            else
            {
                ReleaseContents();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        #endregion
    }

    /// <summary>
    /// Owns one native NwGeom; disposing destroys it and deletes its 16-byte allocation, after
    /// which Stream and Close must not be called.
    /// </summary>
    internal unsafe class GeometryHolder : IDisposable
    {
        public GeometryHolder(NwGeom* geom)
        { m_geom = geom; }
        private void DestroyGeometry()
        {
            ReleaseGeometry();
        }
        private void ReleaseGeometry()
        {
            NwGeom* geom = m_geom;
            // The pointer is nulled once freed, so a second Dispose does nothing.
            if (geom != null)
            {
                Module1.DestroyGeometry(Module1.GetGeometry(geom));
                Module1.delete(geom, 16ul);
                m_geom = null;
            }
        }
        public LcNwcGeometryStream* Stream()
        {
            LcNwcGeometryStream* result = (LcNwcGeometryStream*)&m_geom->stream;
            GC.KeepAlive(this);
            return result;
        }
        public void Close()
        {
            Module1.LiNwcGeometryCloseStream(m_geom->geometry, m_geom->stream);
            GC.KeepAlive(this);
        }
        NwGeom* m_geom;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DestroyGeometry();
            else
            {
                ReleaseGeometry();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }



    #region supporting_code
    /// <summary>
    /// A plain data holder with no disposal of its own; GroupTree.DestroyShallow disposes its
    /// attribute.
    /// </summary>
    internal class TypeRoomAttribute
    {
        public string name;
        public RoomRelation type;
        public PropertyAttribute attribute;
    }
    #endregion
}
