/*
 * Wraps a native ray-trace failure event as a managed handle deriving from LcOpStateEvent.
 * Instances come from the render control's GetReRayTraceOnFailEvent through InternalCreator, which
 * returns null for a null pointer and otherwise builds the wrapper through InternalFactory.
 */
using System;
using Autodesk.Pelvotor.Api;
#pragma warning disable 0108
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace Autodesk.Pelvotor.Api.Interop
{
	public class LcReRayTraceOnFailEvent : LcOpStateEvent
	{
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
		protected unsafe LcReRayTraceOnFailEvent(ref NativeHandleInit init) : base(ref init)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"), EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static NativeHandle InternalFactory(ref NativeHandleInit reserved)
		{
			LcReRayTraceOnFailEvent lcReRayTraceOnFailEvent = new LcReRayTraceOnFailEvent(ref reserved);
			NativeHandleImpl.GetOwnership(lcReRayTraceOnFailEvent);
			return lcReRayTraceOnFailEvent;
		}

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public unsafe static LcReRayTraceOnFailEvent InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
		{
			global::LcReRayTraceOnFailEvent* ptr = (global::LcReRayTraceOnFailEvent*)handleIn.ToPointer();
			if (ptr == null)
			{
				return null;
			}
			NativeHandleInit init = new NativeHandleInit((void*)ptr, ownership, parent);
			return (LcReRayTraceOnFailEvent)InternalFactory(ref init);
		}

		internal unsafe global::LcReRayTraceOnFailEvent* GetNativePtr()
		{
			// GC.KeepAlive keeps this wrapper reachable until its handle has been read, and the
			// untyped handle is then cast to the native event pointer type.
			void* handle = (void*)((IntPtr)NativeHandleImpl.GetHandle((NativeHandle)this));
			GC.KeepAlive(this);
			return (global::LcReRayTraceOnFailEvent*)handle;
		}
	}
}
