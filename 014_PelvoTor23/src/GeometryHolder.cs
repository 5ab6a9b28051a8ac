using System;
using System.Runtime.ExceptionServices;

namespace PelvoTor23
{
    internal class GeometryHolder : IDisposable
    {
        private unsafe NwGeom* m_geom;

        public unsafe GeometryHolder(NwGeom* geom)
        {
            m_geom = geom;
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
        {
            ReleaseCurrentGeom();
        }

        // doesn't belong here
        unsafe void ReleaseCurrentGeom()
        {
            var g = m_geom;
            if (g != null)
            {
                var pv = g;
                NativeMethods.DestroyGeometry(pv);
                // Marshal doesn't like freeing non aligned to 8 bytes allocated by the marshaler
                NativeMethods.Delete((void*)pv, 16);
                m_geom = (NwGeom*)0;
            }
        }

        #region IGeometryHolder implementation

        public unsafe LcNwcGeometryStream* Stream()
        {
            var retVal = NativeMethods.GetGeometryStream(m_geom);
            GC.KeepAlive(this);
            return retVal;
        }

        public unsafe void Close()
        {
            NativeMethods.CloseGeometry(m_geom);
            GC.KeepAlive(this);
        }

        #endregion

        #region Overrides to IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}
