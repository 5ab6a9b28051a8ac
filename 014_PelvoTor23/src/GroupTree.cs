using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;

namespace PelvoTor23
{   // Type of node
    class TypeRoomAttribute
    {
        // The name in Navis, it is cannonicalized...
        public string name;
        // Room relationship to current Element. (see Revit API)
        public RoomRelation type;
        // The lcnodex list of attributes for the current type, each node contains a pointer to itself
        // it could be transformed to an aggregate class in the future ...
        public NwAttribute attribute;
    }

    public partial class GroupTree : IDisposable
    {
        //Transform for this node
        private NwTransform m_transform;

        // Link to GroupGeometry list
        public List<GroupTree> m_groups;

        // Link to GeometryData list
        public List<GeometryData> m_geoms;

        // LLinks to properties of the element
        private NwAttribute m_properties;

        // Links to properties of the element's type
        private NwAttribute m_ele_properties;

        // Link to hyperlink of element
        private NwHyperlink m_hyperlink;

        // link to guid of element
        private NwGuid m_guid;

        // Bool to indicating this nod shoule be added to the level tree
        private bool m_add_to_level;

        // Type of node in the exported tree
        private GroupTreeType m_type;

        // Number of primitives contained in a in geometry
        private int m_num_primitives;

        // all props of sub-nodes that have sub-primitives.
        private List<NwAttribute> m_sub_properties;

        // all props of sub-nodes that have sub-primitives that belong to element's type
        private List<NwAttribute> m_sub_ele_properties;

        // Do the children have materials?
        public bool? m_childrenHaveMaterials;

        // the material data of this element 
        public NwAttribute m_material_prop;
        public NwMaterial m_material;
        public NwAdskMaterial m_adsk_material;

        // flag to avoid clean iternet content twice
        private bool m_content_cleared;

        // list of attributes required for this element
        private List<TypeRoomAttribute> m_room_attributes;

        // node pointer for this level
        protected NwNode m_node;

        // Element extra information
        private ElementInfo m_info;

        // If this node has a primitive as its children put this to true
        private bool m_single_item;

        // Constructor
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

            m_info = new ElementInfo(element);

            m_groups = new List<GroupTree>();
            m_geoms = new List<GeometryData>();
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            if (m_groups != null)
            {
                var groups = m_groups.ToList();
                if (this.m_groups is IDisposable)
                    ((IDisposable)this.m_groups).Dispose();
                this.m_groups = null;

                foreach (var val in groups)
                    if (val != null)
                        ((System.IDisposable)val).Dispose();
            }

            if (m_geoms != null)
            {
                foreach (var val in m_geoms)
                    if (val != null)
                        ((System.IDisposable)val).Dispose();

                if (m_geoms is IDisposable)
                    ((System.IDisposable)m_geoms).Dispose();
                m_geoms = null;
            }

            DestroyShallow();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        // get element info
        public ElementInfo GetElementInfo()
        {
            return m_info;
        }

        // Cleanup the resources used in this scene
        public void DestroyShallow()
        {
            if (m_groups != null)
                m_groups.Clear();

            if (m_node != null)
            {
                ((IDisposable)m_node).Dispose();
                m_node = null;
            }

            if (m_properties != null)
            {
                ((IDisposable)m_properties).Dispose();
                m_properties = null;
            }

            if (m_ele_properties != null)
            {
                ((IDisposable)m_ele_properties).Dispose();
                m_ele_properties = null;
            }

            if (m_hyperlink != null)
            {
                ((IDisposable)m_hyperlink).Dispose();
                m_hyperlink = null;
            }

            if (m_guid != null)
            {
                ((IDisposable)m_guid).Dispose();
                m_guid = null;
            }

            if (m_transform != null)
            {
                ((IDisposable)m_transform).Dispose();
                m_transform = null;
            }
            
            if (m_material != null)
            {
                ((IDisposable)m_material).Dispose();
                m_material = null;
            }

            if (m_material_prop != null)
            {
                ((IDisposable)m_material_prop).Dispose();
                m_material_prop = null;
            }

            if (m_adsk_material != null)
            {
                ((IDisposable)m_adsk_material).Dispose();
                m_adsk_material = null;
            }

            if (m_sub_properties != null)
            {
                foreach (var val in m_sub_properties)
                    if (val != null)
                        ((IDisposable)val).Dispose();

                if (m_sub_properties is IDisposable)
                    ((IDisposable)m_sub_properties).Dispose();
                m_sub_properties = null;
            }

            if (m_sub_ele_properties != null)
            {
                foreach (var val in m_sub_ele_properties)
                    if (val != null)
                        ((IDisposable)val).Dispose();

                if (m_sub_ele_properties is IDisposable)
                    ((IDisposable)m_sub_ele_properties).Dispose();
                m_sub_ele_properties = null;
            }

            if (m_room_attributes != null)
            {
                foreach (var typeRel in m_room_attributes)
                {
                    if (typeRel.attribute != null)
                        ((IDisposable)typeRel.attribute).Dispose();

                    if(typeRel is IDisposable)
                        ((IDisposable)typeRel).Dispose();
                }

                if (m_room_attributes is IDisposable)
                    ((IDisposable)m_room_attributes).Dispose();
                m_room_attributes = null;
            }
        }

        // get if this node should be added to the level's tree or node
        public bool AddToLevel()
        {
            return m_add_to_level;
        }

        // set if this node should be added to the level's tree or node
        public void AddToLevel([MarshalAs(UnmanagedType.U1)] bool val)
        {
            m_add_to_level = val;
        }

        protected string BuildPublicClassname()
        {
            var name = m_info.GetTypeName();
            string fam;
            fam   = m_info.GetFamily();
            var data = fam.canonicalize(name);
            var retVal = m_info.GetCategory()
                               .canonicalize(data);
            GC.KeepAlive(this);
            return retVal;
        }

        public unsafe void SetTransform(LcNwcTransform* from)
        {
            this.m_transform = new NwTransform(from);
        }

        public void SetType(GroupTreeType type)
        {
            m_type = type;
        }

        // get if all my subelements (primitives) are one material only
        [return: MarshalAs(UnmanagedType.U1)]
        bool ChildrenHaveMaterials()
        {
            bool retVal;
            var f = false;
            if (m_childrenHaveMaterials.HasValue)
            {
                retVal = m_childrenHaveMaterials.Value;
                GC.KeepAlive(this);
                return retVal;
            }

            using (var enumerator = m_groups.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.ChildrenHaveMaterials() == f)
                    {
                        m_childrenHaveMaterials = new System.Nullable<bool>(false);
                        GC.KeepAlive(this);
                        return false;
                    }
                }
            }

            if (m_groups.Count > 0)
                m_childrenHaveMaterials = true;

            if (!m_childrenHaveMaterials.HasValue)
                m_childrenHaveMaterials = new System.Nullable<bool>(m_geoms.Count == 0);

            retVal = m_childrenHaveMaterials.Value;
            GC.KeepAlive(this);
            return retVal;
        }

        // Collect work info from this Revit element and build the scene tree
        public void ParseGeometry(Document doc, GeometryObject pGeom, [MarshalAs(UnmanagedType.U1)] bool isroomgeom)
        {
            if (pGeom == null)
            {
                GC.KeepAlive(this);
            }
            else
            {
                var pInstance = pGeom as GeometryElement;
                if (pInstance != null)
                {
                    ParseGeometryElement(pInstance, doc, isroomgeom);
                }
                else
                {
                    var pInstance2 = pGeom as Solid;
                    if (pInstance2 != null)
                    {
                        ParseSolid(pInstance2, doc, isroomgeom);
                    }
                    else
                    {
                        var pInstance3 = pGeom as Curve;
                        if (pInstance3 != null)
                        {
                            ParseCurve(pInstance3, doc, isroomgeom);
                        }
                        else
                        {
                            var pInstance4 = pGeom as GeometryInstance;
                            if (pInstance4 != null)
                            {
                                ParseGeometryInstance(pInstance4, doc, isroomgeom);
                            }
                            else
                            {
                                var pInstance5 = pGeom as Mesh;
                                if (pInstance5 != null)
                                {
                                    ParseMesh(pInstance5, doc, isroomgeom);
                                }
                                else if (pGeom is Point)
                                {
                                    // in RFA there are some geometric points for the host
                                    ++m_num_primitives;
                                }
                                else
                                {
                                    var pInstance6 = pGeom as PolyLine;
                                    if (pInstance6 != null)
                                    {
                                        ParsePolyLine(pInstance6, doc, isroomgeom);
                                    }
                                    else
                                    {
                                        throw new Exception(
                                            $"Unrecognised geometry type: {pGeom.GetType().Name}");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        void ParseGeometryElement(GeometryElement pElement, Document doc, [MarshalAs(UnmanagedType.U1)] bool isroomgeom)
        {
            Autodesk.Revit.DB.Material revitMaterial = null;

            // during room computation this might fail for some reason.
            // However it does not apear to affect the quality or results. So swallow...
            try{
                revitMaterial = pElement.MaterialElement;
            }   
            catch(NullReferenceException nre)
            {}
            catch(InternalException int_exp)
            {}

            var list = new List<GeometryObject>(pElement);
            if (list.Count != 0)
            {
                var count = list.Count;
                // remember whether this element holds a single geometry object
                var single_item = count == 1 ? true : false;
                m_single_item = single_item;

                var mat_data = ExporterStates.GetStates().GetLcMaterial(revitMaterial);
                m_material = new NwMaterial(mat_data.Material());
                m_adsk_material = new NwAdskMaterial(mat_data.AdskMaterial());
                m_material_prop = new NwAttribute(mat_data.Properties());

                foreach (var pGeometryObject in list)
                {
                    // ignore light sources
                    var style = (GraphicsStyle)doc.GetElement(pGeometryObject.GraphicsStyleId);

                    // If the graphics style is marked as a light source
                    if (style != null && style.GraphicsStyleCategory.Name ==
                        "Light Source")
                       continue;
                    
                    ParseGeometry(doc, pGeometryObject, isroomgeom);
                }

                if (count == m_num_primitives)
                {
                    m_type = GroupTreeType.Geometry;
                }
            }
        }

        void ParsePoint(Point pElement, Document doc, [MarshalAs(UnmanagedType.U1)] bool isroomgeom)
        {
            ++m_num_primitives;
        }

        #region NW Module
        unsafe void ParseMeshCommom(Mesh pInstance, LcNwcGeometryStream* stream)
        {
            NativeMethods.LiNwcGeometryStreamBegin(*(long*)stream, 0U);
            var num = pInstance.NumTriangles;
            var v2 = 0;
            if (0 != num)
            {
                do
                {
                    var triangle = pInstance.get_Triangle(v2);
                    var v3 = 0;
                    do
                    {
                        var xyz = triangle.get_Vertex(v3);
                        var x = xyz.Z;
                        var y = xyz.Y;
                        var z = xyz.X;
                        NativeMethods.LiNwcGeometryStreamTriangleVertex(*(long*)stream, z, y, x);
                        ++v3;
                    }
                    while (v3 != 3);
                    ++v2;
                }
                while (v2 != num);
            }

            NativeMethods.LiNwcGeometryStreamEnd(*(long*)stream);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
