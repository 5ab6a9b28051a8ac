using System;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor
{
  /// <summary>
  /// Owns a native URL attribute released through the attribute API.
  /// </summary>
  class NativeUrlAttribute : IDisposable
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
      // Release the attribute before freeing the storage that holds its handle.
      LcNwcURLAttribute* ptr = m_data;
      if (ptr != null)
      {
        LcNwcURLAttribute* _ = ptr;
        Module1.LiNwcAttributeDestroy(*((long *) ptr));
        Module1.delete((void*) ptr, (ulong) sizeof(LcNwcURLAttribute));
        m_data = null;
      }
    }

    /// <summary>
    /// Dereferences m_data, so it is unusable after Dispose.
    /// </summary>
    public unsafe bool IsValid()
    {
      long *ptr = (long *) m_data;

      bool rtn = (*ptr != 0L);

      GC.KeepAlive(this);

      return rtn;
    }

    public unsafe LcNwcURLAttribute *Instance()
    {
      return m_data;
    }

    private unsafe LcNwcURLAttribute* m_data;
  }
}
