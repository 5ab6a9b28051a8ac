/*
 * Exposes a native material manager, reached through the static Instance, as a managed object
 * whose methods forward to native material browser, material editor and texture editor calls. Each
 * instance method first runs NativeHandleImpl.RuntimeChecks, then takes the native pointer from
 * GetNativePtr and passes it with its arguments to a NativeMethods function. Window handles arrive
 * as IntPtr and are reinterpreted as native window pointers. An interop object from
 * GetMaterialIntop can be handed back to CreateMaterialBrowser or CreateMaterialEditor, which
 * reject it if it has been disposed and send a null pointer when it is null.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
#pragma warning disable 0108
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcReMaterialManager : NativeHandle
	{
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe LcReMaterialManager(ref NativeHandleInit init) : base(ref init)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcReMaterialManager lcReMaterialManager = new LcReMaterialManager(ref reserved);
			NativeHandleImpl.GetOwnership(lcReMaterialManager);
			return lcReMaterialManager;
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static LcReMaterialManager InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// A null native pointer yields null instead of a wrapper, so Instance and other
			// callers of this method can receive null.
			global::LcReMaterialManager* ptr = (global::LcReMaterialManager*)handleIn.ToPointer();
			if (ptr == null)
			{
				return null;
			}
			NativeHandleInit init = new NativeHandleInit((void*)ptr, ownership, parent);
			return (LcReMaterialManager)InternalFactory(ref init);
		}

		internal unsafe global::LcReMaterialManager* GetNativePtr()
		{
			void* handle = (void*)((IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this));
			GC.KeepAlive(this);
			return (global::LcReMaterialManager*)handle;
		}
		
		/// <summary>
		/// Wraps the native manager singleton with weak-reference ownership and no parent, and
		/// returns null when the native side returns a null pointer.
		/// </summary>
		public unsafe static LcReMaterialManager Instance()
		{
			return (LcReMaterialManager)LcReMaterialManager.InternalCreator((IntPtr)(void*)global::NativeMethods.MaterialManagerInstance(), NativeHandleOwnership.WeakReference, null);
		}

		/// <summary>
		/// The returned interop wrapper has this manager as its parent and weak-reference
		/// ownership, and a null native result becomes null.
		/// </summary>
		public unsafe LcReMaterialIntopInterface GetMaterialIntop()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			return LcReMaterialIntopInterface.InternalCreator((IntPtr)(void*)global::NativeMethods.MaterialManagerGetMaterialIntop(this.GetNativePtr()), NativeHandleOwnership.WeakReference, this);
		}

		public unsafe void CreateMaterialBrowser(IntPtr parent, LcReMaterialIntopInterface intop)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcReMaterialManager* nativePtr = this.GetNativePtr();
			// Only a non-null intop is checked, so a disposed one fails with ArgumentException
			// before anything reaches native code.
			if (!object.ReferenceEquals(intop, null))
			{
				if (intop.IsDisposed)
				{
					throw new ArgumentException("Argument '" + "intop" + "' has been Disposed", "intop");
				}
			}
			// A null intop is passed on as a null pointer rather than rejected.
			global::LcReMaterialIntopInterface* intop2 = (intop != null) ? intop.GetNativePtr() : ((global::LcReMaterialIntopInterface*)((void*)((IntPtr)0)));
			global::NativeMethods.MaterialManagerCreateMaterialBrowser(nativePtr, (HWND__*)((void*)parent), intop2);
			GC.KeepAlive(parent);
			GC.KeepAlive(intop);
			// Keeping this wrapper and intop reachable until after the native call stops the
			// collector from reclaiming them while their pointers are in use.
			GC.KeepAlive(this);
		}

		public unsafe void ResizeMaterialBrowserControl(int left, int top, int width, int height)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.MaterialManagerResizeMaterialBrowserControl(this.GetNativePtr(), left, top, width, height);
			GC.KeepAlive(left);
			GC.KeepAlive(top);
			GC.KeepAlive(width);
			GC.KeepAlive(height);
			GC.KeepAlive(this);
		}

		public unsafe void CreateMaterialEditor(IntPtr appParent, IntPtr infoParent, LcReMaterialIntopInterface intop)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcReMaterialManager* nativePtr = this.GetNativePtr();
			if (!object.ReferenceEquals(intop, null))
			{
				if (intop.IsDisposed)
				{
					throw new ArgumentException("Argument '" + "intop" + "' has been Disposed", "intop");
				}
			}
			// As in CreateMaterialBrowser, a null intop becomes a null pointer, and a disposed one
			// has already been rejected above.
			global::LcReMaterialIntopInterface* intop2 = (intop != null) ? intop.GetNativePtr() : ((global::LcReMaterialIntopInterface*)((void*)((IntPtr)0)));
			// appParent and infoParent are each reinterpreted as native window pointers, and
			// neither is checked for zero here.
			global::NativeMethods.MaterialManagerCreateMaterialEditor(nativePtr, (HWND__*)((void*)appParent), (HWND__*)((void*)infoParent), intop2);
			GC.KeepAlive(appParent);
			GC.KeepAlive(infoParent);
			GC.KeepAlive(intop);
			GC.KeepAlive(this);
		}

		public unsafe void ResizeMaterialEditor(int left, int top, int width, int height)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.MaterialManagerResizeMaterialEditor(this.GetNativePtr(), left, top, width, height);
			GC.KeepAlive(left);
			GC.KeepAlive(top);
			GC.KeepAlive(width);
			GC.KeepAlive(height);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The U1 attributes mark the bool argument and the result to be marshaled as a single
		/// byte.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ShowEditor([MarshalAs(UnmanagedType.U1)] bool visible)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			bool result = global::NativeMethods.MaterialManagerShowEditor(this.GetNativePtr(), visible);
			GC.KeepAlive(visible);
			GC.KeepAlive(this);
			return result;
		}

		public unsafe void SetFocusOnMaterialBrowser()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.MaterialManagerSetFocusOnMaterialBrowser(this.GetNativePtr());
			GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool CreateTextureEditor(IntPtr textureWND)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::LcReMaterialManager* nativePtr = this.GetNativePtr();
			bool result;
			result = global::NativeMethods.MaterialManagerCreateTextureEditor(nativePtr, (HWND__*)((void*)textureWND));
			GC.KeepAlive(textureWND);
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool DestroyTextureEditor()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			bool result = global::NativeMethods.MaterialManagerDestroyTextureEditor(this.GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool ResizeTextureEditor(int left, int top, int width, int height)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			bool result = global::NativeMethods.MaterialManagerResizeTextureEditor(this.GetNativePtr(), left, top, width, height);
			GC.KeepAlive(left);
			GC.KeepAlive(top);
			GC.KeepAlive(width);
			GC.KeepAlive(height);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// The parameterless overload passes false, so calling it disables the render GUI rather
		/// than enabling it.
		/// </summary>
		public unsafe void SetRenderGUIEnabled()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.MaterialManagerSetRenderGUIEnabled(this.GetNativePtr(), false);
			GC.KeepAlive(this);
		}

		public unsafe void SetRenderGUIEnabled([MarshalAs(UnmanagedType.U1)] bool enabled)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.MaterialManagerSetRenderGUIEnabled(this.GetNativePtr(), enabled);
			GC.KeepAlive(enabled);
			GC.KeepAlive(this);
		}

		public unsafe string GetDragFormat()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			// The native text is copied up to its terminator into a new managed string, so the
			// result does not refer to native memory afterwards.
			string result = new string(global::NativeMethods.MaterialManagerGetDragFormat(this.GetNativePtr()));
			GC.KeepAlive(this);
			return result;
		}
	}
}
