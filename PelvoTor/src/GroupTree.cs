/*
 * A node in the exported hierarchy. It owns a list of child nodes, a list of geometry nodes and
 * native handles for its group, transform, properties, hyperlink, GUID and material. Explicit
 * disposal tears down the whole subtree, children and geometry first, then the node's own handles;
 * the finalizer releases only the node's own handles. ClearChildren empties a node's content once
 * and can downgrade a mixed node to invalid. ChildrenHaveMaterials computes a flag over the
 * subtree and caches it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Linq;
using Autodesk.Revit.DB;

namespace PelvoTor
{
    internal partial class GroupTree : IDisposable
    {
        public List<GroupTree> m_groups;
        public List<GeometryNode> m_geoms;
        /// <summary>
        /// Cache for ChildrenHaveMaterials; stays null until first computed.
        /// </summary>
        public bool? m_childrenHaveMaterials;
        public NativePropertyAttribute m_material_prop;
        public NativeMaterial m_material;

        #region Pelvotor
        protected NativeGroup m_node;
        #endregion

        private ElementInfo m_info = null;
        private NativeTransform m_transform = null;
        private NativePropertyAttribute m_properties = null;
        private NativePropertyAttribute m_ele_properties = null;
        private NativeUrlAttribute m_hyperlink = null;
        private NativeGuid m_guid = null;

        /// <summary>
        /// Defaults to true; read and changed through the two AddToLevel overloads.
        /// </summary>
        private bool m_add_to_level = true;
        /// <summary>
        /// Set by the first ClearChildren call, which makes every later call return at once.
        /// </summary>
        private bool m_content_cleared = false;
        private bool m_single_item = false;
        private GroupTreeType m_type;
        private int m_num_primitives;

        private List<NativePropertyAttribute> m_sub_properties = null;
        private List<NativePropertyAttribute> m_sub_ele_properties = null;

        #region Constructors & Destructor
        public GroupTree(Element element, GroupTreeType type)
        {
            m_type = type;
            m_num_primitives = 0;
            m_info = new ElementInfo(element);
            m_groups = new List<GroupTree>();
            m_geoms = new List<GeometryNode>();
        }

        /// <summary>
        /// Releases this node's own native handles and nulls each one, so a second call does
        /// nothing. The child list is only cleared, not disposed, so children held elsewhere keep
        /// their own handles.
        /// </summary>
        public void DestroyShallow()
        {
            if (m_groups != null)
                m_groups.Clear();
            if (m_node != null)
            {
                m_node.Dispose();
                m_node = null;
            }
            if (m_properties != null)
            {
                m_properties.Dispose();
                m_properties = null;
            }
            if (m_ele_properties != null)
            {
                m_ele_properties.Dispose();
                m_ele_properties = null;
            }
            if (m_hyperlink != null)
            {
                m_hyperlink.Dispose();
                m_hyperlink = null;
            }
            if (m_guid != null)
            {
                m_guid.Dispose();
                m_guid = null;
            }
            if (m_transform != null)
            {
                m_transform.Dispose();
                m_transform = null;
            }
            if (m_material != null)
            {
                m_material.Dispose();
                m_material = null;
            }
            if (m_material_prop != null)
            {
                m_material_prop.Dispose();
                m_material_prop = null;
            }
            if (m_sub_properties != null)
            {
                foreach (NativePropertyAttribute p in m_sub_properties)
                    p?.Dispose();
                m_sub_properties = null;
            }
            if (m_sub_ele_properties != null)
            {
                foreach (NativePropertyAttribute p in m_sub_ele_properties)
                    p?.Dispose();
                m_sub_ele_properties = null;
            }
        }

        /// <summary>
        /// Copies the child list and nulls the field before disposing the children. The
        /// DestroyShallow call at the end then finds no list to clear, and a repeated call skips
        /// both loops.
        /// </summary>
        private void DestroyDeep()
        {
            if (m_groups != null)
            {
                List<GroupTree> groups = m_groups.ToList();
                m_groups = null;
                foreach (GroupTree n in groups)
                    n?.Dispose();
            }
            if (m_geoms != null)
            {
                foreach (GeometryNode m in m_geoms)
                    m?.Dispose();
                m_geoms = null;
            }
            DestroyShallow();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The explicit path tears down the full subtree; the finalizer path releases only this
        /// node's own handles.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                DestroyDeep();
            else
                DestroyShallow();
        }

        ~GroupTree()
        {
            Dispose(false);
        }
        #endregion

        #region Accessors

        public unsafe void SetTransform(LcNwcTransform* from)
        {
            m_transform = new NativeTransform(from);
        }

        public void SetType(GroupTreeType type)
        {
            m_type = type;
        }

        public ElementInfo GetElementInfo()
        {
            return m_info;
        }
        #endregion

        # region Heirarchy

        /// <summary>
        /// Runs only once per node. Each child loses its own native handles through DestroyShallow
        /// and the child list is emptied. The node's own geometry is disposed only when andGeometry
        /// is true, and a MIXED node then becomes INVALID.
        /// </summary>
        public void ClearChildren([MarshalAs(UnmanagedType.U1)] bool andGeometry)
        {
            if (m_content_cleared)
                return;

            m_content_cleared = true;
            // Destroy all groups in child.
            if (m_groups != null)
            {
                foreach (GroupTree n in m_groups)
                    n.DestroyShallow();
                m_groups.Clear();
            }
            // Destroy any geometry directly attached.
            if (andGeometry)
            {
                if (m_geoms != null)
                {
                    foreach (GeometryNode m in m_geoms)
                        m?.Dispose();
                    m_geoms.Clear();
                }
            }
            if (m_type == GroupTreeType.MIXED)
                m_type = GroupTreeType.INVALID;
        }
        #endregion

        public bool AddToLevel()
        {
            return m_add_to_level;
        }
        public void AddToLevel([MarshalAs(UnmanagedType.U1)] bool val)
        {
            m_add_to_level = val;
        }

        #region Auxiliary
        /// <summary>
        /// Combines the element info's IFC class and type name through the shared helper.
        /// </summary>
        protected string BuildPublicClassname()
        {
            string IFCClass = m_info.GetIfcClass();
            string typeName = m_info.GetTypeName();
            return Globals.BuildPublicClassname(IFCClass, typeName);
        }

        /// <summary>
        /// A node with child groups is true only if every child is true, and any false child makes
        /// it false at once. A node with no child groups is true only when it also has no geometry:
        /// a leaf with two geometry nodes gives false, an empty leaf gives true. Each result is
        /// cached on the node.
        /// </summary>
        private bool ChildrenHaveMaterials()
        {
            if (m_childrenHaveMaterials != null)
                return (bool)m_childrenHaveMaterials;

            foreach (GroupTree n in m_groups)
            {
                if (!n.ChildrenHaveMaterials())
                {
                    m_childrenHaveMaterials = false;
                    return false;
                }
            }
            if (m_groups.Count > 0)
                m_childrenHaveMaterials = true;
            if (m_childrenHaveMaterials == null)
                m_childrenHaveMaterials = m_geoms.Count == 0;
            return (bool)m_childrenHaveMaterials;
        }
        #endregion
    }
}
