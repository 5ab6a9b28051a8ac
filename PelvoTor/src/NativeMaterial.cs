/*
 * Holds its own reference to a native material attribute. The constructor reads the handle from
 * the first word of the given material and stores a new reference from LiNwcAttributeCreateRef in
 * a block allocated with Module1.@new. DestroyInternal releases that reference, frees the block
 * and nulls m_data, so Dispose is harmless when repeated.
 */
using System;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor
{
  class NativeMaterial : IDisposable
  {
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
      LcNwcMaterial* ptr = m_data;
      if (ptr != null)
      {
        LcNwcMaterial* _ = ptr;
        // Materials are released through the general attribute destroy call, matching how the
        // reference was created.
        Module1.LiNwcAttributeDestroy(*((long *) ptr));
        Module1.delete((void*) ptr, (ulong) sizeof(LcNwcMaterial));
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

    public unsafe LcNwcMaterial *Instance()
    {
      // The returned block is freed by Dispose, so callers must not keep it longer than the
      // wrapper.
      return m_data;
    }

    public unsafe NativeMaterial(LcNwcMaterial *obj)
    {
      LcNwcMaterial *ptr = (LcNwcMaterial *) Module1.@new((ulong) sizeof(LcNwcMaterial));

      // If allocation yields null, m_data stays null and no reference is taken.
      if (ptr != null)
      {
        LcNwcAttribute__Handle *hObj = ((LcNwcAttribute__Handle *) *((long *) obj));
        *((long *) ptr) = Module1.LiNwcAttributeCreateRef(hObj);
        m_data = ptr;
      }
    }

    private unsafe LcNwcMaterial* m_data;
  }
}
