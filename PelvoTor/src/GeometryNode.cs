/*
 * Owns one native node handle stored in an 8-byte heap block, so a node can be cached and handed
 * back by pointer. The constructor allocates the block and fills it from LiNwcNodeCreateRef on the
 * caller's handle. Dispose and the finalizer both end in ReleaseNode, which destroys the handle,
 * frees the block and nulls the pointer, so a second release returns at once.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using System.Buffers;
using System.Numerics;


namespace PelvoTor
{
    /// <summary>
    /// Encapuslates a NwcNode object, which represents an Instance in the Pelvotor model tree.  Used to save time by returning a reference to a Pelvotor instance when
    /// requested by componenent ID.
    /// </summary>
    class GeometryNode : IDisposable
    {
        unsafe private NwcNode* m_data;

        protected virtual void Dispose(bool disposing)
        {
            this.ReleaseNode();
        }

        ~GeometryNode()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        unsafe private void ReleaseNode()
        {
            NwcNode* ptr = this.m_data;
            if (ptr == null)
                return;
            // The handle is read out of the block, so it must be destroyed before the block is
            // freed.
            Module1.LiNwcNodeDestroy(*(LcNwcNode__Handle**) ptr);
            Module1.delete((void*) ptr, 8UL);
            this.m_data = null;
        }

        /// <summary>
        /// The returned pointer stays owned by this object and is invalid once the object is
        /// disposed or finalized.
        /// </summary>
        unsafe public NwcNode* Instance()
        {
            return this.m_data;
        }

        unsafe public GeometryNode(NwcNode* obj)
        {
            NwcNode* node = (NwcNode*) Module1.@new(8UL);
            bool constructed = false;
            NwcNode* nodePtr;
            try
            {
                if (node != null)
                {
                    LcNwcNode__Handle* handle = *(LcNwcNode__Handle**) obj;
                    *(LcNwcNode__Handle**) node = Module1.LiNwcNodeCreateRef(handle);
                    nodePtr = node;
                    constructed = true;
                }
                else
                {
                    nodePtr = null;
                    constructed = true;
                }
            }
            finally
            {
                // constructed is still false here only when LiNwcNodeCreateRef throws, so the new
                // block is freed before the exception leaves the constructor.
                if (!constructed)
                    Module1.delete((void*) node, 8UL);
            }
            this.m_data = nodePtr;
        }
    }
}
