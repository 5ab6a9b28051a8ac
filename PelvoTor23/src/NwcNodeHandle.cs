/*
 * Wraps a native scene node handle in an 8-byte unmanaged block with IDisposable cleanup. The
 * constructor stores the handle that LiNwcNodeCreateRef returns for the source node's handle;
 * ReleaseHandle destroys it with LiNwcNodeDestroy and frees the block. IsValid and Instance read
 * the block and are meant for use before Dispose.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.IO.Enumeration;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor23;

public class NwcNodeHandle : IDisposable
{
    private unsafe LcNwcNode* m_data;

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        this.ReleaseHandle();
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    public unsafe NwcNodeHandle(LcNwcNode* obj)
    {
        // The block stores one node handle pointer.
        LcNwcNode* ptr = (LcNwcNode*)Module1.AllocateMemory(8UL);
        bool flag = false;
        LcNwcNode* m_data;
        try
        {
            if (ptr != null)
            {
                LcNwcNode__Handle* value = *(LcNwcNode__Handle**)obj;
                *(LcNwcNode__Handle**)ptr = Module1.LiNwcNodeCreateRef(value);
                m_data = ptr;
                flag = true;
            }
            else
            {
                m_data = null;
                flag = true;
            }
        }
        finally
        {
            // Frees the block when LiNwcNodeCreateRef threw before the flag was set.
            if (!flag)
            {
                Module1.delete(ptr, 8UL);
            }
        }
        this.m_data = m_data;
    }

    private unsafe void ReleaseHandle()
    {
        LcNwcNode* ptr = this.m_data;
        if (ptr != null)
        {
            LcNwcNode* ptr2 = ptr;
            Module1.LiNwcNodeDestroy(*(LcNwcNode__Handle**)ptr2);
            Module1.delete(ptr2, 8UL);
            // Cleared so a repeated Dispose has nothing left to release.
            this.m_data = null;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsValid()
    {
        int result;
        // A zero stored handle means the node is not valid.
        if (*(long*)this.m_data == 0L)
        {
            result = 0;
        }
        else
        {
            result = 1;
        }
        GC.KeepAlive(this);
        return (byte)result != 0;
    }

    /// <summary>
    /// The block remains owned by this object.
    /// </summary>
    public unsafe LcNwcNode* Instance()
    {
        return this.m_data;
    }
}
