/*
 * Wraps a Revit element as a small node tree: a head GroupTree that children attach to, and a
 * composite node that receives geometry. Without a transform, the composite is the head itself.
 * Geometry streams are created lazily, one per material, and cached in m_geoms until Close
 * disposes the cache. ClearChildren, SetContent and HasItems all treat a separate composite as a
 * possible entry in the head's child list, which they keep or discount. CleanUp closes the cache,
 * disposes a separate composite and then the head, so nothing should use the instance afterwards.
 */
using System;
using System.Collections.Generic;

namespace PelvoTor
{
  // This class corresponds to a tree with one root and one leaf node
  // The following terms are potentially confusing:-
  //
  //  GroupTreeInstance is this class
  //  GroupTreeInstance.m_instance is the head node in the tree
  //  GroupTreeInstance.m_composite is the node to receive geometry
  //
  partial class GroupTreeInstance
  {
    public GroupTreeInstance(
      Autodesk.Revit.DB.Element element,
      Autodesk.Revit.DB.Transform transform
    )
    {
      m_element = element;
      m_geoms = new GeometrySet();
      GroupTree head = new GroupTree(element, GroupTreeType.Instance);
      m_instance = head;

      if (transform != null)
      {
        // With a transform, SetTransform is left to set m_composite; without one, geometry goes
        // straight into the head.
        SetTransform(transform);
      }
      else
      {
        m_composite = head;
      }
    }

    public bool HasItems()
    {
      bool rtn = (m_composite.m_geoms.Count > 0);

      if (!rtn)
      {
        GroupTree instance = m_instance;
        if (m_composite != instance)
        {
          // A separate composite is taken to occupy one slot in the head's group list, so only a
          // count above one shows other children.
          rtn = (instance.m_groups.Count > 1);
        }
        else
        {
          rtn = (instance.m_groups.Count > 0);
        }
      }

      GC.KeepAlive(this);

      return rtn;
    }

    public string ElementName()
    {
      string rtn = m_instance.GetElementInfo().GetName();

      GC.KeepAlive(this);

      return rtn;
    }

    public GroupTree Group()
    {
      return m_instance;
    }

    public void AddChild(GroupTreeInstance node)
    {
      m_instance.m_groups.Add(node.m_instance);

      GC.KeepAlive(this);
    }

    public unsafe LcNwcGeomStream__Handle* AddGeometry(
      MaterialData material
    )
    {
      NwGeom g = null;

      // Each material gets one NwGeom: the first request creates and caches it, and later requests
      // for an equal material return the same stream.
      if (!m_geoms.TryGetValue(material, ref g))
      {
        g = AddGeometryInternal(material);
        m_geoms.Add(material, g);
      }

      LcNwcGeomStream__Handle* rtn = g.Stream();

      GC.KeepAlive(this);

      return rtn;
    }

    public void ClearChildren()
    {
      GroupTree instance = m_instance;
      GroupTree composite = m_composite;

      GroupTree leaf = null;

      if (instance != composite)
      {
        // Find the composite among the head's children so it survives the clear and keeps
        // receiving geometry.
        foreach (GroupTree c in instance.m_groups)
        {
          if (c == composite)
          {
            leaf = c;
            break;
          }
        }
      }

      foreach (GroupTree t in m_instance.m_groups)
      {
        if (t != leaf)
        {
          t.DestroyShallow();
        }
      }

      m_instance.m_groups.Clear();

      if (leaf != null)
      {
        m_instance.m_groups.Add(leaf);
      }

      GC.KeepAlive(this);
    }

    public void SetContent(GroupTreeInstance inst)
    {
      var contents = inst.m_instance.m_groups;

      m_instance.m_groups.Clear();
      m_instance.m_groups.InsertRange(0, contents);

      var list = m_instance.m_groups;
      // The first copied group becomes the geometry receiver, and an empty source list makes
      // list[0] throw ArgumentOutOfRangeException. The group nodes themselves are shared with
      // inst, not duplicated.
      m_composite = list[0];

      GC.KeepAlive(this);
    }

    public void Close()
    {
      (m_geoms as IDisposable)?.Dispose();
      m_geoms = null;
    }

    public void CleanUp()
    {
      Close();

      GroupTree composite = m_composite;

      if (composite != null)
      {
        GroupTree instance = m_instance;

        // A composite equal to the head is disposed only once, through the head below.
        if (composite != instance)
        {
          composite.Dispose();
          m_composite = null;
        }
      }

      GroupTree head = m_instance;

      if (head != null)
      {
        head.Dispose();
        m_instance = null;
      }
    }

    Autodesk.Revit.DB.Element m_element;
    GeometrySet m_geoms;
    GroupTree m_instance;
    GroupTree m_composite;
  }
}
