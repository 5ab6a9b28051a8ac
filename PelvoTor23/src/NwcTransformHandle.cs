/*
 * Holds a native transform attribute handle in an 8-byte unmanaged block and releases it through
 * IDisposable. The constructor stores the handle that LiNwcAttributeCreateRef returns for the
 * given transform's handle; ReleaseHandle gives it to LiNwcAttributeDestroy and frees the block.
 * IsValid and Instance read the block, so they are meant for use before Dispose.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.IO.Enumeration;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace PelvoTor23;

public class NwcTransformHandle : IDisposable
{
    private unsafe LcNwcTransform* m_data;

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

    public unsafe NwcTransformHandle(LcNwcTransform* obj)
    {
        // One pointer-sized slot for the attribute handle.
        LcNwcTransform* ptr = (LcNwcTransform*)Module1.AllocateMemory(8UL);
        bool flag = false;
        LcNwcTransform* m_data;
        try
        {
            if (ptr != null)
            {
                LcNwcAttribute__Handle* value = *(LcNwcAttribute__Handle**)obj;
                *(LcNwcAttribute__Handle**)ptr = Module1.LiNwcAttributeCreateRef(value);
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
            // Still false only if the ref call threw, so the block is returned here.
            if (!flag)
            {
                Module1.delete(ptr, 8UL);
            }
        }
        this.m_data = m_data;
    }

    private unsafe void ReleaseHandle()
    {
        LcNwcTransform* ptr = this.m_data;
        if (ptr != null)
        {
            LcNwcTransform* ptr2 = ptr;
            Module1.LiNwcAttributeDestroy(*(LcNwcAttribute__Handle**)ptr2);
            Module1.delete(ptr2, 8UL);
            // Makes a second Dispose a no-op.
            this.m_data = null;
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe bool IsValid()
    {
        int result;
        // Validity is judged by the stored handle, zero meaning none.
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
    /// Returns the owned block, which becomes invalid after Dispose.
    /// </summary>
    public unsafe LcNwcTransform* Instance()
    {
        return this.m_data;
    }
}
