/*
 * Owns one native node handle for a group, held in an 8-byte unmanaged block and released through
 * IDisposable. It is built either from an existing group, by storing the handle LiNwcNodeCreateRef
 * returns for the source's handle, or as a new group from LiNwcGroupCreate. Both paths end with
 * the same layout, so ReleaseHandle destroys the handle with LiNwcNodeDestroy and frees the block
 * whichever constructor ran. IsValid and Instance read the block and are meant for use before
 * Dispose.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.IO.Enumeration;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor23;

public class NwcGroupHandle : IDisposable
{
    private unsafe LcNwcGroup* m_data;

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

    public unsafe NwcGroupHandle(LcNwcGroup* obj)
    {
        // One pointer-sized slot receives the node handle.
        LcNwcGroup* ptr = (LcNwcGroup*)Module1.AllocateMemory(8UL);
        bool flag = false;
        LcNwcGroup* m_data;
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
            // If the ref call throws, the flag stays false and the block is freed here.
            if (!flag)
            {
                Module1.delete(ptr, 8UL);
            }
        }
        this.m_data = m_data;
    }

    public unsafe NwcGroupHandle()
    {
        LcNwcGroup* ptr = (LcNwcGroup*)Module1.AllocateMemory(8UL);
        bool flag = false;
        LcNwcGroup* m_data;
        try
        {
            if (ptr != null)
            {
                *(LcNwcNode__Handle**)ptr = (LcNwcNode__Handle*)Module1.LiNwcGroupCreate();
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
            // Frees the block if LiNwcGroupCreate threw.
            if (!flag)
            {
                Module1.delete(ptr, 8UL);
            }
        }
        this.m_data = m_data;
    }

    private unsafe void ReleaseHandle()
    {
        LcNwcGroup* ptr = this.m_data;
        if (ptr != null)
        {
            LcNwcGroup* ptr2 = ptr;
            Module1.LiNwcNodeDestroy(*(LcNwcNode__Handle**)ptr2);
            Module1.delete(ptr2, 8UL);
            // Clearing the field makes later Dispose calls no-ops.
            this.m_data = null;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsValid()
    {
        int result;
        // A zero stored handle reports invalid; the block pointer itself is not checked.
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
    /// The caller gets the block, still owned by this object.
    /// </summary>
    public unsafe LcNwcGroup* Instance()
    {
        return this.m_data;
    }
}
