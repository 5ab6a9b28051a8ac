// Stand-in for the viewer's native kernel: the state that the bridge's jobs read back (COM automation
// flag, the frame's control bars, a viewer's render progress). The rest is in Generated.cs.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public unsafe partial struct LcOaViewer
{
    /// <summary>Non-zero while the viewer renders.</summary>
    public int RenderState;
    public double Progress;
}

internal unsafe partial class Module1
{
    static bool s_comAutomationAction;
    static readonly Dictionary<int, IntPtr> s_controlBars = new Dictionary<int, IntPtr>();

    internal static bool nti() => s_comAutomationAction;

    internal static void nht(bool b) => s_comAutomationAction = b;

    /// <summary>The native frame creates its control bars; each remembers its id.</summary>
    internal static LcOmResizableControlBar* CreateControlBar(int id)
    {
        var bar = (int*)Marshal.AllocHGlobal(sizeof(int));
        *bar = id;
        s_controlBars[id] = (IntPtr)bar;
        return (LcOmResizableControlBar*)bar;
    }

    internal static LcOmResizableControlBar* ntl(int id) =>
        s_controlBars.TryGetValue(id, out var bar) ? (LcOmResizableControlBar*)bar : null;

    internal static int ntn(LcOmResizableControlBar* bar) => *(int*)bar;

    internal static int nir(LcOaViewer* viewer) => viewer->RenderState;

    internal static bool nip(int renderState) => renderState != 0;

    internal static double nkg(LcOaViewer* viewer) => viewer->Progress;
}
