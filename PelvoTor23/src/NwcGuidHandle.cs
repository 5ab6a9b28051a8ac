/*
 * Holds a native GUID in an 8-byte unmanaged block and frees it through IDisposable. Unlike the
 * attribute and node wrappers, the constructor stores the result of LiNwcGuidCreateCopy on the
 * source's handle, and ReleaseHandle destroys it with LiNwcGuidDestroy before freeing the block.
 * IsValid and Instance read the block and are meant for use before Dispose.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.IO.Enumeration;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor23;

public class NwcGuidHandle : IDisposable
{
    private unsafe LcNwcGuid* m_data;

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

    public unsafe NwcGuidHandle(LcNwcGuid* obj)
    {
        // Space for one GUID handle pointer.
        LcNwcGuid* ptr = (LcNwcGuid*)Module1.AllocateMemory(8UL);
        bool flag = false;
        LcNwcGuid* m_data;
        try
        {
            if (ptr != null)
            {
                LcNwcGuid__Handle* value = *(LcNwcGuid__Handle**)obj;
                *(LcNwcGuid__Handle**)ptr = Module1.LiNwcGuidCreateCopy(value);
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
            // Runs only when LiNwcGuidCreateCopy threw, so the block does not leak.
            if (!flag)
            {
                Module1.delete(ptr, 8UL);
            }
        }
        this.m_data = m_data;
    }

    private unsafe void ReleaseHandle()
    {
        LcNwcGuid* ptr = this.m_data;
        if (ptr != null)
        {
            LcNwcGuid* ptr2 = ptr;
            Module1.LiNwcGuidDestroy(*(LcNwcGuid__Handle**)ptr2);
            Module1.delete(ptr2, 8UL);
            // Nulling the field makes repeated Dispose calls safe no-ops.
            this.m_data = null;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsValid()
    {
        int result;
        // Tests the stored GUID handle; zero means no GUID.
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
    /// The returned block stays owned by this object.
    /// </summary>
    public unsafe LcNwcGuid* Instance()
    {
        return this.m_data;
    }
}
