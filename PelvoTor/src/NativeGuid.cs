/*
 * Owns an independent native copy of a GUID. The constructor allocates a one-word block with
 * Module1.@new and stores the handle returned by LiNwcGuidCreateCopy. DestroyInternal destroys
 * that handle, frees the block and nulls m_data, so repeated Dispose calls do nothing.
 */
using System;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor
{
  class NativeGuid : IDisposable
  {
    public unsafe NativeGuid(LcNwcGuid *obj)
    {
      LcNwcGuid *ptr = (LcNwcGuid *) Module1.@new((ulong) sizeof(LcNwcGuid));

      // If allocation yields null, m_data stays null and no copy is made.
      if (ptr != null)
      {
        LcNwcGuid__Handle *hObj = ((LcNwcGuid__Handle *) *((long *) obj));
        *((long *) ptr) = Module1.LiNwcGuidCreateCopy(hObj);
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
      LcNwcGuid* ptr = m_data;
      if (ptr != null)
      {
        LcNwcGuid* _ = ptr;
        Module1.LiNwcGuidDestroy(*((long *) ptr));
        Module1.delete((void*) ptr, (ulong) sizeof(LcNwcGuid));
        m_data = null;
      }
    }

    public unsafe bool IsValid()
    {
      long *ptr = (long *) m_data;

      // Reads the stored handle, where zero means the native copy call returned no object.
      bool rtn = (*ptr != 0L);

      GC.KeepAlive(this);

      return rtn;
    }

    public unsafe LcNwcGuid *Instance()
    {
      // The pointer stays owned by this wrapper and must not be used after Dispose frees it.
      return m_data;
    }

    private unsafe LcNwcGuid* m_data;
  }
}
