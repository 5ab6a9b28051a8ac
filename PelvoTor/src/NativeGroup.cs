using System;
using System.Runtime.InteropServices;

namespace PelvoTor
{
  // A helper class holding graph info for levels
  class LevelNode
  {
    // Compare to obtain a sorted list
    public static int OrderByElevation(LevelNode a, LevelNode b)
    {
      // Ascending elevation order; a level without a set elevation sorts first at double.MinValue.
      double diff = a.elevation - b.elevation;

      if (diff > 0.0)
        return 1;
      else if (diff < 0.0)
        return -1;
      else
        return 0;
    }

    public LevelNode(NativeGroup node)
    {
      this.node = node;
      this.elevation = double.MinValue;
    }

    public NativeGroup node;
    public double elevation; // elevation of the level
  }

  class NativeGroup : IDisposable
  {
    /// <summary>
    /// Allocates native storage and creates a new group; if allocation fails m_data stays null and
    /// IsValid must not be called.
    /// </summary>
    public unsafe NativeGroup()
    {
      LcNwcGroup* ptr =
        (LcNwcGroup*) Module1.@new((ulong) sizeof(LcNwcGroup));

      if (ptr != null)
      {
        *((long *) ptr) = Module1.LiNwcGroupCreate();
        m_data = ptr;
      }
    }

    /// <summary>
    /// Wraps a new reference to an existing node, so destroying this wrapper releases only that
    /// reference.
    /// </summary>
    public unsafe NativeGroup(LcNwcGroup *obj)
    {
      LcNwcGroup *ptr =
        (LcNwcGroup *) Module1.@new((ulong) sizeof(LcNwcGroup));

      if (ptr != null)
      {
        LcNwcNode__Handle *hObj = ((LcNwcNode__Handle *) *((long *) obj));
        *((long *) ptr) = Module1.LiNwcNodeCreateRef(hObj);
        m_data = ptr;
      }
    }

    public void Dispose()
    {
        Dispose(true);

        // Prevent finalization of code for this object that would be
        // performed by the destructor.
        //
        GC.SuppressFinalize(this);

        GC.KeepAlive(this);
    }

    /// <summary>
    /// Both paths destroy the native object, so the finalizer releases it too; DestroyInternal
    /// nulls m_data, making repeated calls harmless.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        DestroyInternal();
      }
      else
      {
        DestroyInternal();
      }
    }

    // An equivalent of the removed destructor, generally for clarity
    //
    void Destroy()
    {
      DestroyInternal();
    }

    // The actual destructor
    //
    unsafe void DestroyInternal()
    {
      LcNwcGroup* ptr = m_data;
      if (ptr != null)
      {
        LcNwcGroup* _ = ptr;
        Module1.LiNwcNodeDestroy(*((long *) ptr));
        Module1.delete((void*) ptr, (ulong) sizeof(LcNwcGroup));
        m_data = null;
      }
    }

    /// <summary>
    /// Dereferences m_data, so it must not be called after Dispose or after a failed allocation.
    /// </summary>
    public unsafe bool IsValid()
    {
      long *ptr = (long *) m_data;

      bool rtn = (*ptr != 0L);

      GC.KeepAlive(this);

      return rtn;
    }

    public unsafe LcNwcGroup *Instance()
    {
      return m_data;
    }

    private unsafe LcNwcGroup* m_data;
  }
}
