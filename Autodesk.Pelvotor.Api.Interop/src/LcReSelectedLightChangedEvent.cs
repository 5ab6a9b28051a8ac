/*
 * Wraps a native event object for managed code along the same creation path as the tool class.
 * InternalCreator turns a raw pointer into a wrapper, and InternalFactory constructs it and
 * registers its ownership. GetNativePtr reads the pointer back for native calls.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public partial class LcReSelectedLightChangedEvent : LcOpStateEvent
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected unsafe LcReSelectedLightChangedEvent(
            ref NativeHandleInit init)
            : base(ref init)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var h = new LcReSelectedLightChangedEvent(ref reserved);

            NativeHandleImpl.GetOwnership(h);
            return h;
        }

        public override unsafe bool IsReadOnly => false;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public unsafe static LcReSelectedLightChangedEvent InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcReSelectedLightChangedEvent* ptr = (global::LcReSelectedLightChangedEvent*)handleIn.ToPointer();
            // Returns null for a null pointer, which the tool's GetSelectedLightChangedEvent
            // passes on to its caller.
            if (ptr == null)
            {
                return null;
            }
            NativeHandleInit init = new NativeHandleInit((void*)ptr, ownership, parent);
            return (LcReSelectedLightChangedEvent)InternalFactory(ref init);
        }

        internal unsafe global::LcReSelectedLightChangedEvent* GetNativePtr()
        {
            void* data = NativeHandleImpl.GetHandle(this).ToPointer();
            // KeepAlive runs after the handle is read, so the wrapper cannot be collected before
            // the pointer has been taken out.
            GC.KeepAlive(this);
            return (global::LcReSelectedLightChangedEvent*)data;
        }
    }

}
