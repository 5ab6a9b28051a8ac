/*
 * Owns a native geometry handle and an optional output stream opened on it. Stream opens the
 * stream on the first call and returns the same one until CloseStream, which closes it against its
 * geometry. Disposing closes any open stream, then destroys the geometry.
 */
using Autodesk.Revit.DB;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor
{

  internal partial class NwGeom : IDisposable
  {

    private unsafe void Destroy()
    {
      // The stream is closed before its geometry is destroyed, since closing needs the geometry
      // handle.
      if (this.m_stream != null)
      {
        this.CloseStream();
      }
      Module1.LiNwcGeometryDestroy(this.m_geom);
      this.m_geom = null;
      this.m_stream = null;
    }



    public unsafe LcNwcGeometry__Handle* Geometry()
    {
      return this.m_geom;
    }

    public unsafe LcNwcGeomStream__Handle* Stream()
    {
      if (this.m_stream == null)
      {
        // Each newly opened stream gets its split threshold set to 0 before it is returned.
        LcNwcGeomStream__Handle* result = Module1.LiNwcGeometryOpenStream(this.m_geom);
        this.m_stream = result;
        Module1.LiNwcGeometryStreamSplitThreshold(result, 0);
      }
      GC.KeepAlive(this);
      return this.m_stream;
    }


    public unsafe void CloseStream()
    {
      LcNwcGeomStream__Handle* stream = this.m_stream;
      if (stream != null)
      {
        // Nulling the field lets a later Stream call open a fresh stream, and makes repeated
        // closes do nothing.
        Module1.LiNwcGeometryCloseStream(this.m_geom, stream);
        this.m_stream = null;
      }
    }


    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
      // Only explicit disposal releases native state; the false branch does nothing.
      if (disposing)
      {
        this.Destroy();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
      GC.KeepAlive(this);
    }

    private unsafe LcNwcGeometry__Handle* m_geom;

    private unsafe LcNwcGeomStream__Handle* m_stream;
  }
}
