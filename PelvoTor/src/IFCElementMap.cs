/*
 * Maps Revit elements to disposable values, keyed by the numeric ElementId.Value, so an Element
 * and its ElementId find the same entry. The id-based overloads accept a Document but do not use
 * it in the key. Disposing the map disposes every non-null stored value.
 */
using Autodesk.Revit.DB;
using PelvoTor;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace PelvoTor
{

  internal class IFCElementMap<T> : IElementMap<T> where T : IDisposable
  {
    public IFCElementMap()
    {
      this.m_map = new Dictionary<long, T>();
    }

    private void Destroy()
    {
      this.ReleaseNative();
    }

    private void ReleaseNative()
    {
      Dictionary<long, T>.ValueCollection.Enumerator enumerator = this.m_map.Values.GetEnumerator();
      if (enumerator.MoveNext())
      {
        do
        {
          T current = enumerator.Current;
          if (current != null)
          {
            current.Dispose();
          }
        }
        while (enumerator.MoveNext());
      }
      // Dictionary<long, T> does not implement IDisposable, so this cast gives null and the branch
      // is skipped.
      IDisposable disposable = this.m_map as IDisposable;
      if (disposable != null)
      {
        disposable.Dispose();
      }
      GC.KeepAlive(this);
    }



    public override string ToString()
    {
      // Example: a map holding three entries returns "size=3".
      string result = "size=" + this.m_map.Count;
      GC.KeepAlive(this);
      return result;
    }

    public virtual void Add(Element ele, T val)
    {
      // Adding the same element id twice, through either overload, throws ArgumentException from
      // Dictionary.Add.
      this.m_map.Add(ele.Id.Value, val);
      GC.KeepAlive(this);
    }

    public virtual void Add(ElementId eleId, Document document, T val)
    {
      this.m_map.Add(eleId.Value, val);
      GC.KeepAlive(this);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool TryGetValue(Element ele, ref T val)
    {
      // On a miss, val is set to default(T), which is null for reference types.
      bool result = this.m_map.TryGetValue(ele.Id.Value, out val);
      GC.KeepAlive(this);
      return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool TryGetValue(ElementId eleId, Document document, ref T val)
    {
      bool result = this.m_map.TryGetValue(eleId.Value, out val);
      GC.KeepAlive(this);
      return result;
    }

    /// <summary>
    /// Both branches call ReleaseNative, so explicit and finalizer-style disposal do the same work.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        this.ReleaseNative();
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

    private Dictionary<long, T> m_map;
  }
}
