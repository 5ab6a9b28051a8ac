/*
 * Forwards load progress to a native progress object whose handle sits in the cell m_progress
 * points to. SetProgress turns a refusal from the native update into m_keep_going = false, and
 * GetKeepGoing reports that flag to the caller. BeginSubOp and EndSubOp bracket nested phases.
 * Disposing frees the cell.
 */
using System;
using System.Runtime.InteropServices;

namespace PelvoTor
{

  internal partial class RevitLoadProgress : RevitProgress, IDisposable
  {

    public override void SetProgressLabel(string str)
    {
    }

    public override unsafe void SetProgress(double val)
    {
      // A false result clears the flag; a true result leaves the flag alone, so later updates do
      // not undo a stop.
      if (!Module1.LiNwcProgressUpdate(*(long*)this.m_progress, val))
      {
        this.m_keep_going = false;
      }
    }

    public override void SetKeepGoing([MarshalAs(UnmanagedType.U1)] bool going)
    {
      // This is the only shown way to set the flag back to true.
      this.m_keep_going = going;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool GetKeepGoing()
    {
      return this.m_keep_going;
    }

    public override unsafe void BeginSubOp(float percent, char* msg)
    {
      // The percent and message are passed through to the native sub-operation unchanged.
      Module1.LiNwcProgressBeginSubOp(*(long*)this.m_progress, percent, msg);
      GC.KeepAlive(this);
    }

    public override unsafe void EndSubOp()
    {
      Module1.LiNwcProgressEndSubOp(*(long*)this.m_progress, true);
      GC.KeepAlive(this);
    }

    private unsafe void Destroy()
    {
      checked
      {
        // Only the 8-byte cell is freed here; the handle stored in it is not passed to any native
        // destroy call.
        Module1.delete((void*)this.m_progress, 8UL);
        GC.KeepAlive(this);
      }
    }

    private unsafe void ReleaseNative()
    {
      checked
      {
        Module1.delete((void*)this.m_progress, 8UL);
        GC.KeepAlive(this);
      }
    }

    protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      checked
      {
        // Both branches free the same cell.
        if (disposing)
        {
          Module1.delete((void*)this.m_progress, 8UL);
          GC.KeepAlive(this);
          return;
        }
        this.ReleaseNative();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }

    private bool m_keep_going;

    private unsafe LcNwcProgress* m_progress;
  }
}
