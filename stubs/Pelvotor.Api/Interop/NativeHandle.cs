// Stand-in for the viewer API's native-handle layer: the managed wrappers of native kernel objects
// keep the raw pointer, its ownership and their parent, and refuse use once disposed.
using System;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

[assembly: InternalsVisibleTo("Autodesk.Pelvotor.Api.Interop")]

namespace Autodesk.Pelvotor.Api
{
    public enum NativeHandleOwnership
    {
        OWN,
        Borrowed,
        WeakReference,
        ForceEmbedded
    }

    public abstract class NativeHandle : IDisposable
    {
        internal readonly IntPtr m_handle;
        internal readonly NativeHandleOwnership m_ownership;
        internal readonly NativeHandle m_parent;
        internal bool m_owned;
        private bool m_disposed;

        protected unsafe NativeHandle(ref NativeHandleInit init)
        {
            m_handle = (IntPtr)init.Handle;
            m_ownership = init.Ownership;
            m_parent = init.Parent;
        }

        public abstract bool IsReadOnly { get; }

        /// <summary>An embedded wrapper is disposed together with its parent.</summary>
        public bool IsDisposed
        {
            get { return m_disposed || (m_ownership == NativeHandleOwnership.ForceEmbedded && m_parent != null && m_parent.IsDisposed); }
        }

        public void Dispose()
        {
            m_disposed = true;
        }
    }
}

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    using Autodesk.Pelvotor.Api;

    public unsafe struct NativeHandleInit
    {
        public NativeHandleInit(void* handle, NativeHandleOwnership ownership, NativeHandle parent)
        {
            Handle = handle;
            Ownership = ownership;
            Parent = parent;
        }

        public void* Handle;
        public NativeHandleOwnership Ownership;
        public NativeHandle Parent;
    }

    public static class NativeHandleImpl
    {
        /// <summary>The wrapper owns its native object only when it was made with OWN.</summary>
        public static void GetOwnership(NativeHandle handle)
        {
            handle.m_owned = handle.m_ownership == NativeHandleOwnership.OWN;
        }

        public static IntPtr GetHandle(NativeHandle handle)
        {
            return handle.m_handle;
        }

        /// <summary>A disposed wrapper is refused; a read-only one is refused for anything but a read.</summary>
        public static void RuntimeChecks(NativeHandle handle, bool isRead)
        {
            if (handle.IsDisposed)
            {
                throw new ObjectDisposedException(handle.GetType().Name);
            }
            if (!isRead && handle.IsReadOnly)
            {
                throw new InvalidOperationException(handle.GetType().Name + " is read-only");
            }
        }
    }
}
