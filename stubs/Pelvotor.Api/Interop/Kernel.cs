// Stand-in for the viewer API's wrappers of native kernel objects that the render and cloud
// interop build on: colour, state, kernel, light item, input handler, state events and watchers.
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
    /// <summary>An RGB colour held in native memory as three floats, as the kernel reads it.</summary>
    public unsafe class Color : NativeHandle
    {
        public Color(double r, double g, double b) : this(Allocate(r, g, b))
        {
        }

        private Color(NativeHandleInit init) : base(ref init)
        {
        }

        ~Color()
        {
            Marshal.FreeHGlobal(m_handle);
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public double R { get { return ((float*)m_handle)[0]; } }

        public double G { get { return ((float*)m_handle)[1]; } }

        public double B { get { return ((float*)m_handle)[2]; } }

        private static NativeHandleInit Allocate(double r, double g, double b)
        {
            float* rgb = (float*)Marshal.AllocHGlobal(3 * sizeof(float));
            rgb[0] = (float)r;
            rgb[1] = (float)g;
            rgb[2] = (float)b;
            return new NativeHandleInit(rgb, NativeHandleOwnership.OWN, null);
        }
    }
}

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpState : NativeHandle
    {
        protected LcOpState(ref NativeHandleInit init) : base(ref init)
        {
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }
    }

    public class LcOpKernel : NativeHandle
    {
        protected LcOpKernel(ref NativeHandleInit init) : base(ref init)
        {
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public static unsafe LcOpKernel InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
            {
                return null;
            }
            NativeHandleInit init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
            return new LcOpKernel(ref init);
        }
    }

    public class LcOpLightItem : NativeHandle
    {
        protected LcOpLightItem(ref NativeHandleInit init) : base(ref init)
        {
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public static unsafe LcOpLightItem InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            if (handleIn == IntPtr.Zero)
            {
                return null;
            }
            NativeHandleInit init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
            LcOpLightItem item = new LcOpLightItem(ref init);
            NativeHandleImpl.GetOwnership(item);
            return item;
        }
    }

    public abstract class LcOpInputHandler : NativeHandle
    {
        protected LcOpInputHandler(ref NativeHandleInit init) : base(ref init)
        {
        }
    }

    /// <summary>An event object of the kernel's state that watchers can be bound to.</summary>
    public abstract class LcOpStateEvent : NativeHandle
    {
        protected LcOpStateEvent(ref NativeHandleInit init) : base(ref init)
        {
        }
    }

    public class LcOpStateWatcher : NativeHandle
    {
        protected LcOpStateWatcher(ref NativeHandleInit init) : base(ref init)
        {
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcOpStateWatcher watcher = new LcOpStateWatcher(ref reserved);
            NativeHandleImpl.GetOwnership(watcher);
            return watcher;
        }
    }
}

namespace Autodesk.Pelvotor.Api.Interop
{
    public enum LcOpRenderSettingRenderQuality
    {
    }

    public enum LcUNWFileVersionFileVersion
    {
    }
}
