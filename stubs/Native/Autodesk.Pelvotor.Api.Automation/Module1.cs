// Stand-in for the native automation bridge that 008's PelvotorApplication calls as global
// Module1 functions (the viewer application itself is not rebuilt). The 8-byte Bridge holds this
// client's state: byte 0 attached, byte 1 this client started the application, byte 2 stay open.
// One application per process: starting it marks it running, attaching needs it running, and it
// ends when the client that started it is released without StayOpen. Non-zero results are the
// error codes the callers report.
using System;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
    internal const int NotRunning = 1;
    internal const int NotAttached = 2;

    private static bool s_running;
    private static int s_sessions;

    // Pairs with xj: counts the client sessions of this process.
    internal static void xh() { s_sessions++; }

    internal static void xj() { s_sessions--; }

    internal static void* @new(ulong size)
    {
        return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
    }

    internal static void delete(void* p, ulong size)
    {
        Marshal.FreeHGlobal((IntPtr)p);
    }

    // Constructs the bridge in place: nothing attached yet.
    internal static Bridge* xg(Bridge* p)
    {
        *(long*)p = 0;
        return p;
    }

    // Starts the application and attaches to it.
    internal static int xe(Bridge* b)
    {
        if (b == null) return NotAttached;
        s_running = true;
        ((byte*)b)[0] = 1;
        ((byte*)b)[1] = 1;
        return 0;
    }

    // Attaches to the running application.
    internal static int xf(Bridge* b)
    {
        if (b == null) return NotAttached;
        if (!s_running) return NotRunning;
        ((byte*)b)[0] = 1;
        return 0;
    }

    // Shows or hides the application's window.
    internal static int xd(Bridge* b, bool visible)
    {
        return ((byte*)b)[0] == 1 && s_running ? 0 : NotRunning;
    }

    // Keeps the application open after this client is released.
    internal static int xa(Bridge* b)
    {
        if (((byte*)b)[0] != 1 || !s_running) return NotRunning;
        ((byte*)b)[2] = 1;
        return 0;
    }

    // Destructs the bridge: an application this client started ends unless asked to stay open.
    internal static void xi(Bridge* b)
    {
        if (((byte*)b)[1] == 1 && ((byte*)b)[2] == 0) s_running = false;
        *(long*)b = 0;
    }

    // Destructs the bridge and frees it when flags bit 0 is set.
    internal static void* ra(Bridge* b, uint flags)
    {
        xi(b);
        if ((flags & 1) != 0) delete(b, 8);
        return b;
    }

    internal static void __ExceptionPtrDestroy(std.exception_ptr* ptr)
    {
        *ptr = default(std.exception_ptr);
    }
}
