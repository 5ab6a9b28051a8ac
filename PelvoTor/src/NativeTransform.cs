/*
 * Keeps a native transform attribute alive through its own reference. The constructor reads the
 * handle from the first word of obj, takes a new reference with LiNwcAttributeCreateRef, and
 * stores it in a one-word block from Module1.@new. DestroyInternal releases the reference, frees
 * the block and nulls m_data, so a second Dispose does nothing.
 */
using System;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor
{
  class NativeTransform : IDisposable
  {
    public unsafe NativeTransform(LcNwcTransform *obj)
    {
      LcNwcTransform *ptr =
        (LcNwcTransform *) Module1.@new((ulong) sizeof(LcNwcTransform));

      // If allocation yields null, m_data stays null and no reference is taken.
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
      LcNwcTransform* ptr = m_data;
      if (ptr != null)
      {
        LcNwcTransform* _ = ptr;
        // The handle is released before its block is freed, because the block is where the handle
        // is read from.
        Module1.LiNwcAttributeDestroy(*((long *) ptr));
        Module1.delete((void*) ptr, (ulong) sizeof(LcNwcTransform));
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

    public unsafe LcNwcTransform *Instance()
    {
      // The block is owned by this wrapper and is freed by Dispose.
      return m_data;
    }

    private unsafe LcNwcTransform* m_data;
  }
}
