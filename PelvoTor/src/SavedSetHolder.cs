/*
 * Owns a native saved-set handle together with its path name, and destroys the handle through the
 * global destroy call when disposed or finalized. Explicit Dispose suppresses the finalizer after
 * destroying the handle.
 */
using System;
using Autodesk.Revit.DB;

using Element = Autodesk.Revit.DB.Element;

namespace PelvoTor
{
    internal class SavedSetHolder : IDisposable
    {
        #region Class


        string m_set_pathname;

        #region Pelvotor
        unsafe LcNwcSavedSet__Handle* m_set_handle;
        #endregion

        public unsafe SavedSetHolder(LcNwcSavedSet__Handle* handle, string pathName)
        {
            m_set_pathname = pathName;
            m_set_handle = handle;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            Globals.LiNwcSavedSetDestroy(m_set_handle);
        }

        ~SavedSetHolder()
        {
            Dispose(false);
        }
        #endregion

        #region Accessors
        #region Pelvotor
        /// <summary>
        /// The holder keeps ownership: the handle is destroyed on Dispose, so callers must not use
        /// it after that.
        /// </summary>
        public unsafe LcNwcSavedSet__Handle* GetHandle()
        {
            return m_set_handle;
        }
        #endregion

        public string Name()
        {
            return m_set_pathname;
        }
        #endregion
    }

}
