using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;

namespace PelvoTor23
{
    internal partial class GroupTreeInstance : IDisposable
    {
        /// <summary>
        /// Wraps one element's group tree; when a transform is given the composite becomes a
        /// separate tree from the instance, otherwise both fields point at the same tree.
        /// </summary>
        public GroupTreeInstance(Element element, Transform transform)
        {
            m_element = element;
            // One geometry holder per material, so every call for the same material reuses the
            // same stream.
            m_geoms = new Dictionary<MaterialData, GeometryHolder>();
            GroupTree groupTree = new GroupTree(element, GroupTreeType.kGTT_INSTANCE);
            m_instance = groupTree;
            if (null != transform)
            {
                // SetTransform is expected to assign m_composite; only the null-transform path
                // sets it here.
                SetTransform(transform);
            }
            else { m_composite = groupTree; }
        }
        /// <summary>
        /// True when the composite already holds geometry, or the instance holds real children
        /// beyond the composite.
        /// </summary>
        public bool HasItems()
        {
            if (m_composite.m_geoms.Count > 0)
            {
                return true;
            }

            // When the composite is a child of the instance it is always one of the groups, so
            // more than one group is needed to count as content.
            if (m_composite != m_instance)
            {
                return m_instance.m_groups.Count > 1;
            }

            return m_instance.m_groups.Count > 0;
        }

        public string ElementName()
        {
            return this.m_instance.GetElementInfo().GetName();
        }
        public GroupTree Group() { return this.m_instance; }
        public void AddChild(GroupTreeInstance node)
        {
            this.m_instance.m_groups.Add(node.m_instance);
        }

        /// <summary>
        /// Returns the stream for this material, creating the holder on first use; later calls with
        /// an equal material key return the same stream.
        /// </summary>
        public unsafe LcNwcGeometryStream* AddGeometry(MaterialData material)
        {
            GeometryHolder holder = null;
            if (!m_geoms.TryGetValue(material, out holder))
            {
                holder = new GeometryHolder(AddGeometryInternal(material));
                m_geoms.Add(material, holder);
            }

            return holder.Stream();
        }

        // Removes all chlidren, except the composite
        public void ClearChildren()
        {
      
            GroupTree keep = null;
            // Find the composite among the instance's children so it survives the clear below;
            // when composite and instance are the same tree nothing is kept.
            if (m_instance != m_composite)
            {
                foreach (GroupTree gt in m_instance.m_groups)
                {
                    if (gt == m_composite)
                    {
                        keep = gt;
                        break;
                    }
                }
                
            }

            foreach (GroupTree gt in m_instance.m_groups)
            {
                // Remove any trees that aren't the composite
                if (gt != keep)
                {
                    // Shallow destroy so a child's own subtree is not freed through this call.
                    gt.DestroyShallow();
                }
            }

            // Remove everything that remains in the instance, this covers 
            // both the case where they direct composite = instance or where
            // we are only keeping the composites tree
            m_instance.m_groups.Clear();

            // Add the composite in so we put back the composite group
            if (null != keep)
            {
                m_instance.m_groups.Add(keep);
            }
        }

        /// <summary>
        /// Replaces this instance's children with those of another instance; an empty source leaves
        /// the current children, and the composite, untouched.
        /// </summary>
        public void SetContent(GroupTreeInstance inst)
        {
            List<GroupTree> groups = inst.m_instance.m_groups;
            // Ensure that if we have a composite it still gets put back in
            if (groups.Count == 0)
            {
                return;
            }

            m_instance.m_groups.Clear();
            m_instance.m_groups.InsertRange(0, groups);

            // By contruction this node must contain the composite
            // The first group is taken as the new composite, which assumes the source list begins
            // with its composite.
            m_composite = m_instance.m_groups[0];
        }

        /// <summary>
        /// Closes every geometry stream before disposing its holder, then empties the map so a
        /// second call does nothing.
        /// </summary>
        public void Close()
        {
            foreach (var holder in m_geoms)
            {
                holder.Value.Close();
                holder.Value.Dispose();
            }
            m_geoms.Clear();
        }

        /// <summary>
        /// Frees the composite separately only when it is a different tree from the instance; when
        /// they are the same tree, disposing the instance below frees it once.
        /// </summary>
        public void CleanUp()
        {
            Close();
            if (null != m_composite)
            {
                // composite field is a strong reference so may still own an instance,
                // which will delete it's own children, but we need to ensure that it's
                // freed rather than us - so w call destory here.
                if (m_composite != m_instance)
                {
                    m_composite.Dispose();
                    m_composite = null;
                }
            }

            if (null != m_instance)
            {
                m_instance.Dispose ();
                // Nulling the fields after disposal makes repeated CleanUp calls skip the frees.
                m_instance = null;
                m_composite = null;
            }

        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        private Element m_element;
        private Dictionary<MaterialData, GeometryHolder> m_geoms;
        private GroupTree m_instance; // The instance that can be written out as the nwc tree, this might include the composite one that we don't  want to store in our copy
        private GroupTree m_composite; // This is a back reference, the composite tree might already by held in the instance, in this case we don't want to delete it
    }
}
