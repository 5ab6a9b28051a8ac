/*
 * Groups NwGeom objects by MaterialData key and turns them into a single native node for output.
 * Callers Add one geometry per material, can look one up with TryGetValue, and then call Build.
 * Build closes every open stream. It returns the lone geometry handle directly when there is
 * exactly one entry, or a native group holding every geometry when there are several. The group is
 * created once and cached in m_group, so later Build calls return that same handle. Dispose closes
 * streams, disposes each NwGeom and destroys the cached group, so the set owns both.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor
{

  internal class GeometrySet : IDisposable
  {
    /// <summary>
    /// m_group starts null and is created lazily by Build, and only when more than one geometry is
    /// present.
    /// </summary>
    public unsafe GeometrySet()
    {
      this.m_group = null;
      this.m_geoms = new Dictionary<MaterialData, NwGeom>();
    }

    private void Destroy()
    {
      this.ReleaseNative();
    }

    private unsafe void ReleaseNative()
    {
    checked
      {
        // Streams are closed first, so each NwGeom is disposed with no stream still open on it.
        this.Close();
        Dictionary<MaterialData, NwGeom>.Enumerator enumerator = this.m_geoms.GetEnumerator();
        if (enumerator.MoveNext())
        {
          do
          {
            KeyValuePair<MaterialData, NwGeom> current = enumerator.Current;
            NwGeom value = current.Value;
            if (value != null)
            {
              value.Dispose();
            }
          }
          while (enumerator.MoveNext());
        }
        this.m_geoms.Clear();
        // The group is destroyed only if Build created one; resetting the field to null makes a
        // second release skip it.
        LcNwcGroup__Handle* group = this.m_group;
        if (group != null)
        {
          Module1.LiNwcGroupDestroy(group);
          this.m_group = null;
        }
      }
    }

    public void Close()
    {
    checked
      {
        Dictionary<MaterialData, NwGeom>.Enumerator enumerator = this.m_geoms.GetEnumerator();
        if (enumerator.MoveNext())
        {
          do
          {
            KeyValuePair<MaterialData, NwGeom> current = enumerator.Current;
            // NwGeom.CloseStream does nothing when no stream is open, so Close can be called any
            // number of times.
            current.Value.CloseStream();
          }
          while (enumerator.MoveNext());
        }
        GC.KeepAlive(this);
      }
    }

    public int Count()
    {
      int count = this.m_geoms.Count;
      GC.KeepAlive(this);
      return count;
    }

    public void Add(MaterialData material, NwGeom geom)
    {
      // Dictionary.Add throws ArgumentException on a duplicate material key, so each material maps
      // to exactly one geometry.
      this.m_geoms.Add(material, geom);
      GC.KeepAlive(this);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public bool TryGetValue(MaterialData material, ref NwGeom geom)
    {
      // On a miss, the out parameter leaves geom null.
      bool result = this.m_geoms.TryGetValue(material, out geom);
      GC.KeepAlive(this);
      return result;
    }

    public unsafe LcNwcNode__Handle* Build()
    {
    checked
      {
        Dictionary<MaterialData, NwGeom>.ValueCollection.Enumerator enumerator = this.m_geoms.Values.GetEnumerator();
        if (enumerator.MoveNext())
        {
          do
          {
            enumerator.Current.CloseStream();
          }
          while (enumerator.MoveNext());
        }
        // Example: zero entries returns null; one entry returns that geometry's handle cast to a
        // node, with no group created; two or more entries go through the group branch.
        if (this.m_geoms.Count <= 1)
        {
          if (this.m_geoms.Count != 1)
          {
            return null;
          }
          LcNwcGeometry__Handle* result = this.m_geoms.Values.First<NwGeom>().Geometry();
          GC.KeepAlive(this);
          return (LcNwcNode__Handle*)result;
        }
        else
        {
          LcNwcGroup__Handle* group = this.m_group;
          // A cached group is returned as is, so geometries added after the first multi-entry
          // Build are not placed in it.
          if (group != null)
          {
            return (LcNwcNode__Handle*)group;
          }
          this.m_group = Module1.LiNwcGroupCreate();
          Dictionary<MaterialData, NwGeom>.ValueCollection.Enumerator enumerator2 = this.m_geoms.Values.GetEnumerator();
          if (enumerator2.MoveNext())
          {
            do
            {
              LcNwcGeometry__Handle* geometry = enumerator2.Current.Geometry();
              // Each geometry handle becomes a child node of the new group.
              Module1.LiNwcGroupAddNode(this.m_group, (LcNwcNode__Handle*)geometry);
            }
            while (enumerator2.MoveNext());
          }
          LcNwcNode__Handle* result3 = (LcNwcNode__Handle*)this.m_group;
          GC.KeepAlive(this);
          return result3;
        }
      }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        // Both branches end in ReleaseNative, because Destroy only forwards to it.
        this.Destroy();
        return;
      }
      this.ReleaseNative();
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// MaterialData overrides neither Equals nor GetHashCode, so keys match by object identity and
    /// not by name or id.
    /// </summary>
    private Dictionary<MaterialData, NwGeom> m_geoms;

    /// <summary>
    /// Native group handle owned by this set; it is non-null only after a Build over two or more
    /// geometries.
    /// </summary>
    private unsafe LcNwcGroup__Handle* m_group;
  }
}
