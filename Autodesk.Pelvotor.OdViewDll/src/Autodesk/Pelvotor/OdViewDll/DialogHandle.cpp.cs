/*
 * Wraps native resizable control bars in managed DialogHandle objects and caches them in a static
 * dictionary, so repeated GetById calls for a bar already registered return the same object. The
 * private constructor does the caching itself. Destroy passes the bar back to two native calls in
 * a fixed order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Autodesk.Pelvotor.OdViewDll
{
    public unsafe class DialogHandle
    {
        public static DialogHandle GetById(ToolbarEnum id)
        {
            LcOmResizableControlBar* bar;
            // A cache hit returns at once. On a miss, the bar comes from Module1.ntl, and a null
            // pointer returns null without caching anything.
            if (!DialogHandlesById.TryGetValue((int)id, out DialogHandle dh))
            {
                bar = Module1.ntl((int)id);

                if (bar == (LcOmResizableControlBar*)0L)
                    return null;

                // No insert is needed here, because the constructor adds the new handle to the
                // dictionary.
                dh = new DialogHandle(bar);
            }

            return dh;
        }

        public void Destroy()
        {
            Module1.nte((NativeWindow*)m_bar);
            Module1.ntd((NativeWindow*)m_bar, m_old_hwnd);
            // Keeps this object reachable until both native calls on m_bar have returned.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The cache key comes from Module1.ntn for the bar, not from the toolbar id given to
        /// GetById. Dictionary.Add throws if that key is already present.
        /// </summary>
        private DialogHandle(LcOmResizableControlBar* bar)
        {
            m_bar = bar;
            m_old_hwnd = (NativeWindowHandle*)0L;
            int x = Module1.ntn(m_bar);
            DialogHandlesById.Add(x, this);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        private bool IsChildOf(NativeWindowHandle* wnd, NativeWindowHandle* from)
        {
            // The walk starts at wnd itself, so wnd equal to from gives true. A null wnd, or
            // reaching a null parent without a match, gives false.
            if (wnd != (NativeWindowHandle*)0L)
            {
                do
                {
                    if (wnd == from)
                        return true;

                    wnd = Module1.GetParent(wnd);
                }
                while (wnd != (NativeWindowHandle*)0L);
            }
            GC.KeepAlive(this);
            return false;
        }

        /// <summary>
        /// Static, so it is shared by every handle. Entries are added only in the constructor.
        /// </summary>
        private static readonly Dictionary<int, DialogHandle> DialogHandlesById = new Dictionary<int, DialogHandle>();

        private LcOmResizableControlBar* m_bar;

        private NativeWindowHandle* m_old_hwnd;
    }
}
