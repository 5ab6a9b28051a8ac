/*
 * Exposes a native object to managed code through a class whose methods forward to Module1 entry
 * points. Wrappers are made only through InternalCreator, which turns a raw pointer into a wrapper
 * via InternalFactory; Instance and the getters call it with ForceEmbedded ownership. Each
 * instance method first runs RuntimeChecks, reads the native pointer with GetNativePtr and makes
 * one Module1 call. It then calls GC.KeepAlive so the wrapper and any argument stay reachable
 * until that native call has returned.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public partial class LcReLightTool : LcOpInputHandler
    {
        /// <summary>
        /// Protected so that construction goes through InternalFactory; the init block carries the
        /// native pointer, ownership mode and parent built in InternalCreator.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected unsafe LcReLightTool(
            ref NativeHandleInit init)
            : base(ref init)
        {
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static unsafe NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var h = new LcReLightTool(ref reserved);

            // Every wrapper passes through this ownership call before any caller sees it.
            NativeHandleImpl.GetOwnership(h);
            return h;
        }

        public override unsafe bool IsReadOnly => false;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public unsafe static LcReLightTool InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcReLightTool* ptr = (global::LcReLightTool*)handleIn.ToPointer();
            // A null native pointer gives null rather than a wrapper, so Instance,
            // GetSelectedLightItem and the event getter can all return null.
            if (ptr == null)
            {
                return null;
            }
            // A new wrapper is built on each call, so two calls with the same pointer give two
            // distinct managed objects.
            NativeHandleInit init = new NativeHandleInit((void*)ptr, ownership, parent);
            return (LcReLightTool)InternalFactory(ref init);
        }

        internal unsafe global::LcReLightTool* GetNativePtr()
        {
            void* data = NativeHandleImpl.GetHandle(this).ToPointer();
            // Keeps this wrapper reachable until its handle has been read, so it cannot be
            // collected while the pointer is being taken out.
            GC.KeepAlive(this);
            return (global::LcReLightTool*)data;
        }

        public static void Initialise()
        {
            global::Module1.awk();
        }

        public static void Terminate()
        {
            global::Module1.awj();
        }

        public static bool IsInitialised()
        {
            return global::Module1.awi();
        }

        public unsafe void AttachState(LcOpState state)
        {

            // The getters in this class pass true here, and every other instance method passes
            // false.
            NativeHandleImpl.RuntimeChecks(this, false);

            global::LcReLightTool* s = this.GetNativePtr();
            if (state != null)
            {
                // A disposed state is rejected before any native call. A null state is allowed and
                // reaches awh as a null pointer.
                if (state.IsDisposed)
                    throw new ArgumentException("Argument 'state' has been Disposed", "state");
            }

            global::LcOpState* h = null;

            if (state != null)
            {
                h = (global::LcOpState*)(void*)NativeHandleImpl.GetHandle(state);
            }

            global::Module1.awh(s, h);
            // Both objects are kept alive past awh so their native handles stay valid for the
            // whole call.
            GC.KeepAlive(state);

            GC.KeepAlive(this);


        }

        public unsafe void DetachState(LcOpState state)
        {

            NativeHandleImpl.RuntimeChecks(this, false);

            global::LcReLightTool* s = this.GetNativePtr();
            // Same argument handling as AttachState, with awg as the native entry point.
            if (state != null)
            {
                if (state.IsDisposed)
                    throw new ArgumentException("Argument 'state' has been Disposed", "state");
            }

            global::LcOpState* h = null;

            if (state != null)
            {
                h = (global::LcOpState*)(void*)NativeHandleImpl.GetHandle(state);
            }

            global::Module1.awg(s, h);
            GC.KeepAlive(state);

            GC.KeepAlive(this);


        }

        public unsafe void SelectedLightChanged(LcOpLightItem light_item)
        {

            NativeHandleImpl.RuntimeChecks(this, false);

            global::LcReLightTool* s = this.GetNativePtr();
            // A null light item is allowed and is forwarded to awf as a null pointer, while a
            // disposed one throws.
            if (light_item != null)
            {
                if (light_item.IsDisposed)
                    throw new ArgumentException("Argument 'light_item' has been Disposed", "light_item");
            }

            global::LcOpLightItem* h = null;

            if (light_item != null)
            {
                h = (global::LcOpLightItem*)(void*)NativeHandleImpl.GetHandle(light_item);
            }

            global::Module1.awf(s, h);
            GC.KeepAlive(light_item);

            GC.KeepAlive(this);


        }

        public unsafe LcOpLightItem GetSelectedLightItem()
        {

            NativeHandleImpl.RuntimeChecks(this, true);


            // The item is wrapped with ForceEmbedded ownership and this tool as its parent. A null
            // pointer from awe gives null.
            return LcOpLightItem.InternalCreator((new IntPtr(global::Module1.awe(this.GetNativePtr()))), NativeHandleOwnership.ForceEmbedded, this);

        }

        public static unsafe LcReLightTool Instance()
        {


            // No parent is given, and each call returns a new wrapper around the pointer from awd,
            // or null if that pointer is null.
            return InternalCreator((new IntPtr(global::Module1.awd())), NativeHandleOwnership.ForceEmbedded, null);

        }

        public unsafe void EnableLightGlyph(bool enable)
        {

            NativeHandleImpl.RuntimeChecks(this, false);

            global::Module1.awc(this.GetNativePtr(), enable);
            GC.KeepAlive(enable);

            GC.KeepAlive(this);


        }

        public unsafe bool IsLightGlyphEnabled()
        {

            NativeHandleImpl.RuntimeChecks(this, true);


            // The result is read into a local first so the KeepAlive below runs after the native
            // call.
            bool returnRaw = global::Module1.awb(this.GetNativePtr());

            GC.KeepAlive(this);

            return returnRaw;

        }

        public unsafe LcReSelectedLightChangedEvent GetSelectedLightChangedEvent()
        {

            NativeHandleImpl.RuntimeChecks(this, true);


            // Wrapped like GetSelectedLightItem: ForceEmbedded ownership with this tool as parent,
            // and null when avo returns a null pointer.
            return LcReSelectedLightChangedEvent.InternalCreator((new IntPtr(global::Module1.avo(this.GetNativePtr()))), NativeHandleOwnership.ForceEmbedded, this);

        }

        /// <summary>
        /// The four Make methods share one shape: the checks, a single native call taking only this
        /// pointer, then KeepAlive.
        /// </summary>
        public unsafe void MakePointLight()
        {

            NativeHandleImpl.RuntimeChecks(this, false);

            global::Module1.awa(this.GetNativePtr());

            GC.KeepAlive(this);


        }

        public unsafe void MakeSpotLight()
        {

            NativeHandleImpl.RuntimeChecks(this, false);

            global::Module1.avz(this.GetNativePtr());

            GC.KeepAlive(this);


        }

        public unsafe void MakeDistantLight()
        {

            NativeHandleImpl.RuntimeChecks(this, false);

            global::Module1.avy(this.GetNativePtr());

            GC.KeepAlive(this);


        }

        public unsafe void MakeWebLight()
        {

            NativeHandleImpl.RuntimeChecks(this, false);

            global::Module1.avx(this.GetNativePtr());

            GC.KeepAlive(this);


        }

    } // class LcReLightTool

} // ns
