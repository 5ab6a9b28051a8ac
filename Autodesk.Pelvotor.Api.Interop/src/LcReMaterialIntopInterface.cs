/*
 * Wraps a native material interop object in a managed handle so that other wrappers can pass it to
 * native calls. InternalCreator turns a raw pointer into an instance by building a
 * NativeHandleInit and going through InternalFactory, and returns null for a null pointer.
 * GetNativePtr reads the pointer back from the handle when the material manager creates its
 * browser or editor.
 */
using System;
using Autodesk.Pelvotor.Api;
#pragma warning disable 0108
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcReMaterialIntopInterface : NativeHandle
	{
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe LcReMaterialIntopInterface(ref NativeHandleInit init) : base(ref init)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcReMaterialIntopInterface lcReMaterialIntopInterface = new LcReMaterialIntopInterface(ref reserved);
			NativeHandleImpl.GetOwnership(lcReMaterialIntopInterface);
			return lcReMaterialIntopInterface;
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static LcReMaterialIntopInterface InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// A zero handle gives null here rather than a wrapper around an empty pointer, so
			// callers must check the result.
			global::LcReMaterialIntopInterface* ptr = (global::LcReMaterialIntopInterface*)handleIn.ToPointer();
			if (ptr == null)
			{
				return null;
			}
			NativeHandleInit init = new NativeHandleInit((void*)ptr, ownership, parent);
			return (LcReMaterialIntopInterface)InternalFactory(ref init);
		}

		internal unsafe global::LcReMaterialIntopInterface* GetNativePtr()
		{
			void* handle = (void*)((IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this));
			GC.KeepAlive(this);
			return (global::LcReMaterialIntopInterface*)handle;
		}
	}
}
