/*
 * Keeps a separate reference to a native property attribute for as long as the wrapper lives. The
 * constructor takes the handle from the first word of obj and stores the result of
 * LiNwcAttributeCreateRef in a one-word block from Module1.@new. DestroyInternal releases the
 * reference before freeing the block and then nulls m_data, so later Dispose calls find nothing to
 * free.
 */
using System;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor
{
  class NativePropertyAttribute : IDisposable
  {
    public unsafe NativePropertyAttribute(LcNwcPropertyAttribute *obj)
    {
      LcNwcPropertyAttribute *ptr =
        (LcNwcPropertyAttribute *) Module1.@new((ulong) sizeof(LcNwcPropertyAttribute));

      // If allocation yields null, m_data stays null and the source attribute is left untouched.
      if (ptr != null)
      {
        LcNwcAttribute__Handle *hObj = ((LcNwcAttribute__Handle *) *((long *) obj));
        *((long *) ptr) = Module1.LiNwcAttributeCreateRef(hObj);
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
      LcNwcPropertyAttribute* ptr = m_data;
      if (ptr != null)
      {
        LcNwcPropertyAttribute* _ = ptr;
        // The handle must be destroyed before the block holding it is freed, since the block is
        // its only copy here.
        Module1.LiNwcAttributeDestroy(*((long *) ptr));
        Module1.delete((void*) ptr, (ulong) sizeof(LcNwcPropertyAttribute));
        m_data = null;
      }
    }

    public unsafe bool IsValid()
    {
      long *ptr = (long *) m_data;
      // A zero handle means the native reference call produced no attribute.
      bool rtn = (*ptr != 0L);

      GC.KeepAlive(this);

      return rtn;
    }

    public unsafe LcNwcPropertyAttribute* Instance()
    {
      // The block remains owned by this wrapper and becomes invalid once Dispose runs.
      return m_data;
    }

    private unsafe LcNwcPropertyAttribute* m_data;
  }
}
