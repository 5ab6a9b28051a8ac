/*
 * Exposes a native render control, reached through the static Instance, as a managed object whose
 * methods forward to NativeMethods render-control calls. Its methods either send a command, read
 * back a native flag, or pass an LcOpRenderSettingRenderQuality value through in either direction.
 * Each call runs NativeHandleImpl.RuntimeChecks, takes the pointer from GetNativePtr, and keeps
 * the wrapper reachable until the native call returns. GetReRayTraceOnFailEvent hands out the
 * ray-trace failure event as a wrapper parented to this control.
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
	public class LcReRapidRTRenderControl : NativeHandle
	{
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe LcReRapidRTRenderControl(ref NativeHandleInit init) : base(ref init)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcReRapidRTRenderControl lcReRapidRTRenderControl = new LcReRapidRTRenderControl(ref reserved);
			NativeHandleImpl.GetOwnership(lcReRapidRTRenderControl);
			return lcReRapidRTRenderControl;
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static LcReRapidRTRenderControl InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			// A null native pointer yields null, so Instance returns null whenever the native
			// instance call returns a null pointer.
			global::LcReRapidRTRenderControl* ptr = (global::LcReRapidRTRenderControl*)handleIn.ToPointer();
			if (ptr == null)
			{
				return null;
			}
			NativeHandleInit init = new NativeHandleInit((void*)ptr, ownership, parent);
			return (LcReRapidRTRenderControl)InternalFactory(ref init);
		}

		internal unsafe global::LcReRapidRTRenderControl* GetNativePtr()
		{
			void* handle = (void*)((IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this));
			GC.KeepAlive(this);
			return (global::LcReRapidRTRenderControl*)handle;
		}

		/// <summary>
		/// Like the other commands below, this does nothing on the managed side beyond the checks
		/// and the forwarded call. No render state is tracked here, so IsPaused and IsFinished ask
		/// the native control each time.
		/// </summary>
		public unsafe void Start()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.RenderControlStart(this.GetNativePtr());
			GC.KeepAlive(this);
		}

		public unsafe void Pause()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.RenderControlPause(this.GetNativePtr());
			GC.KeepAlive(this);
		}

		public unsafe void Resume()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.RenderControlResume(this.GetNativePtr());
			GC.KeepAlive(this);
		}

		public unsafe void Stop()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.RenderControlStop(this.GetNativePtr());
			GC.KeepAlive(this);
		}

		public unsafe void SaveImage()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.RenderControlSaveImage(this.GetNativePtr());
			GC.KeepAlive(this);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsPaused()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			bool result = global::NativeMethods.RenderControlIsPaused(this.GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool IsFinished()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			bool result = global::NativeMethods.RenderControlIsFinished(this.GetNativePtr());
			GC.KeepAlive(this);
			return result;
		}

		public unsafe void SetRenderQuality(LcOpRenderSettingRenderQuality quality)
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			global::NativeMethods.RenderControlSetRenderQuality(this.GetNativePtr(), quality);
			GC.KeepAlive(quality);
			GC.KeepAlive(this);
		}

		public unsafe LcOpRenderSettingRenderQuality GetRenderQuality()
		{
			NativeHandleImpl.RuntimeChecks(this, false);
			LcOpRenderSettingRenderQuality renderQuality = global::NativeMethods.RenderControlGetRenderQuality(this.GetNativePtr());
			GC.KeepAlive(this);
			return renderQuality;
		}

		/// <summary>
		/// Wraps the native control singleton with weak-reference ownership and no parent.
		/// </summary>
		public unsafe static LcReRapidRTRenderControl Instance()
		{
			return (LcReRapidRTRenderControl)LcReRapidRTRenderControl.InternalCreator((IntPtr)(void*)global::NativeMethods.RenderControlInstance(), NativeHandleOwnership.WeakReference, null);
		}

		public unsafe LcReRayTraceOnFailEvent GetReRayTraceOnFailEvent()
		{
			// Unlike the other methods, this one passes true to RuntimeChecks. The event wrapper
			// it returns is parented to this control and is null if the native event pointer is
			// null.
			NativeHandleImpl.RuntimeChecks(this, true);
			return LcReRayTraceOnFailEvent.InternalCreator((IntPtr)(void*)global::NativeMethods.RenderControlGetReRayTraceOnFailEvent(this.GetNativePtr()), NativeHandleOwnership.WeakReference, this);
		}
	}
}
