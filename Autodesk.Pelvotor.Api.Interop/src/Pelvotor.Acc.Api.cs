/*
 * Wraps two native objects, an aggregate document and an interface object, as managed NativeHandle
 * subclasses whose members forward to functions on Module1 through the raw pointer each wrapper
 * holds. Instances come from the static entry points LastLoaded and Get, which pass a native
 * pointer to InternalCreator; it turns a zero pointer into null and otherwise builds a
 * NativeHandleInit and calls InternalFactory, where ownership is claimed. Each instance member
 * that calls native code first runs NativeHandleImpl.RuntimeChecks, with true for reads and false
 * for writes, then gets the pointer from GetNativePtr. It ends with GC.KeepAlive so the wrapper
 * and its arguments stay reachable until the native call has returned.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
using System;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;




public partial class  LcAccAggregateDocument
    : Autodesk.Pelvotor.Api.NativeHandle
{
    /// <summary>
    /// Protected, so outside code gets instances through InternalFactory, which pairs construction
    /// with the ownership claim; init goes by ref straight to the base constructor.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAccAggregateDocument  ( ref  NativeHandleInit  init ) : base ( ref  init)
    {
    }
    /// <summary>
    /// Builds the wrapper, then calls NativeHandleImpl.GetOwnership on it before handing it out,
    /// typed as the base NativeHandle.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    public static Autodesk.Pelvotor.Api.NativeHandle
        InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
        var i = new LcAccAggregateDocument(ref reserved);
        NativeHandleImpl.GetOwnership(i);
        return i;
    }
    /// <summary>
    /// Always false, so both the setters and the getters are exposed; U1 marshals the bool as a
    /// single byte.
    /// </summary>
    public override bool IsReadOnly
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { return  false; }
    }
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcAccAggregateDocument InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership,
        Autodesk.Pelvotor.Api.NativeHandle parent)
    {
        // Reinterprets the IntPtr as a typed native pointer; a zero pointer yields null instead of
        // a wrapper around nothing, so callers of LastLoaded must handle null.
        global::LcAccAggregateDocument* native = (global::LcAccAggregateDocument*)
        handleIn.ToPointer();
        if (native == (global::LcAccAggregateDocument*)(0L))
        {
            return (LcAccAggregateDocument)null;
        }

        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit((void*)native,
            ownership, parent);
        Autodesk.Pelvotor.Api.NativeHandle h = LcAccAggregateDocument.InternalFactory(ref init);
        return (LcAccAggregateDocument)h;
    }
    /// <summary>
    /// Reads the pointer stored in the wrapper; it is only usable while the wrapper is alive, which
    /// is why every caller also keeps this alive after its native call.
    /// </summary>
    internal unsafe global::LcAccAggregateDocument* GetNativePtr()
    {
        global::LcAccAggregateDocument* retval =
            (global::LcAccAggregateDocument*) NativeHandleImpl.GetHandle(this).ToPointer();
        System.GC.KeepAlive(this);
        return retval;
    }
    /// <summary>
    /// Marks the result as owning the native object (OWN) and gives it no parent; returns null when
    /// the native call yields a zero pointer.
    /// </summary>
    public static unsafe LcAccAggregateDocument LastLoaded()
    {
        return
            LcAccAggregateDocument.InternalCreator((System.IntPtr)global::Module1.alg(),
            NativeHandleOwnership.OWN, null);
    }
    public unsafe int GetNumModels()
    {
        NativeHandleImpl.RuntimeChecks(this, true);

        int retval = (int)global::Module1.ald(GetNativePtr());
        System.GC.KeepAlive(this);
        return retval;
    }
    /// <summary>
    /// The index i is not range-checked here before it is passed to native code.
    /// </summary>
    public unsafe string GetModelUrl(int i)
    {
        NativeHandleImpl.RuntimeChecks(this, true);

        char* retval = global::Module1.alc(GetNativePtr(), i);
        System.GC.KeepAlive(i);
        // Copies characters up to the first null char into a new managed string, so the result
        // does not depend on the native buffer after this call.
        string ret = new System.String(retval);
        System.GC.KeepAlive(this);
        return ret;
    }
    private unsafe int GetAggregateVersion()
    {
        NativeHandleImpl.RuntimeChecks(this, true);

        int retval = (int)global::Module1.alb(GetNativePtr());
        System.GC.KeepAlive(this);
        return retval;
    }
    /// <summary>
    /// Uses false in RuntimeChecks, the write form used by every setter in this file.
    /// </summary>
    private unsafe void SetAggregateVersion(int version)
    {
        NativeHandleImpl.RuntimeChecks(this, false);

        global::Module1.ala(GetNativePtr(), version);
        System.GC.KeepAlive(version);
        System.GC.KeepAlive(this);
    }
    /// <summary>
    /// Each get or set crosses into native code through the private pair; nothing is cached on the
    /// managed side.
    /// </summary>
    public int AggregateVersion
    {
        get
        {
            return GetAggregateVersion();
        }
        set
        {
            SetAggregateVersion(value);
        }
    }
    /// <summary>
    /// Takes a single int and is separate from NwfVersion, which has no setter.
    /// </summary>
    public unsafe void SetNwfInformation(int version)
    {
        NativeHandleImpl.RuntimeChecks(this, false);

        global::Module1.aky(GetNativePtr(), version);
        System.GC.KeepAlive(version);
        System.GC.KeepAlive(this);
    }
    private unsafe int GetNwfVersion()
    {
        NativeHandleImpl.RuntimeChecks(this, true);

        int retval = (int)global::Module1.ajv(GetNativePtr());
        System.GC.KeepAlive(this);
        return retval;
    }
    public int NwfVersion
    {
        get
        {
            return GetNwfVersion();
        }
    }
    private unsafe string GetUrl()
    {
        NativeHandleImpl.RuntimeChecks(this, true);

        char* retval = global::Module1.ajw(GetNativePtr());
        string ret = new System.String(retval);
        System.GC.KeepAlive(this);
        return ret;
    }
    private unsafe void SetUrl(string url)
    {
        NativeHandleImpl.RuntimeChecks(this, false);

        // fixed pins the string and yields a pointer to its first char that is valid only inside
        // the block; a null url passes a null pointer.
        fixed (char* value = url)
        {
            global::Module1.ajx(GetNativePtr(), value);
        }
        System.GC.KeepAlive(url);
        System.GC.KeepAlive(this);
    }
    public string Url
    {
        get
        {
            return GetUrl();
        }
        set
        {
            SetUrl(value);
        }
    }
    private unsafe string GetName()
    {
        NativeHandleImpl.RuntimeChecks(this, true);

        char* retval = global::Module1.ajy(GetNativePtr());
        string ret = new System.String(retval);
        System.GC.KeepAlive(this);
        return ret;
    }
    private unsafe void SetName(string name)
    {
        NativeHandleImpl.RuntimeChecks(this, false);

        // Same pinning pattern as SetUrl: the pointer to name lives only for the native call.
        fixed (char* value = name)
        {
            global::Module1.ajz(GetNativePtr(), value);
        }
        System.GC.KeepAlive(name);
        System.GC.KeepAlive(this);
    }
    public string Name
    {
        get
        {
            return GetName();
        }
        set
        {
            SetName(value);
        }
    }
    private unsafe string GetDescription()
    {
        NativeHandleImpl.RuntimeChecks(this, true);

        char* retval = global::Module1.aka(GetNativePtr());
        string ret = new System.String(retval);
        System.GC.KeepAlive(this);
        return ret;
    }
    private unsafe void SetDescription(string description)
    {
        NativeHandleImpl.RuntimeChecks(this, false);

        // Same pinning pattern as SetUrl, applied to description.
        fixed (char* value = description)
        {
            global::Module1.akb(GetNativePtr(), value);
        }
        System.GC.KeepAlive(description);
        System.GC.KeepAlive(this);
    }
    public string Description
    {
        get
        {
            return GetDescription();
        }
        set
        {
            SetDescription(value);
        }
    }
    /// <summary>
    /// U1 matches the one-byte bool marshalling used by the IsPrivate property.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetIsPrivate()
    {
        NativeHandleImpl.RuntimeChecks(this, true);

        bool retval = global::Module1.akc(GetNativePtr());
        System.GC.KeepAlive(this);
        return retval;
    }
    private unsafe void SetIsPrivate([MarshalAs(UnmanagedType.U1)] bool is_private)
    {
        NativeHandleImpl.RuntimeChecks(this, false);

        global::Module1.akd(GetNativePtr(), is_private);
        System.GC.KeepAlive(is_private);
        System.GC.KeepAlive(this);
    }
    public bool IsPrivate
    {
        [return:  MarshalAs(UnmanagedType.U1)]
        get
        {
            return GetIsPrivate();
        }
        [param:  MarshalAs(UnmanagedType.U1)]
        set
        {
            SetIsPrivate(value);
        }
    }
    /// <summary>
    /// Converts the native enum to the managed one by underlying numeric value. The two enum
    /// definitions must keep matching values, or the result names the wrong member.
    /// </summary>
    private unsafe LcUNWFileVersionFileVersion GetRequiredNwfFormatVersion()
    {
        NativeHandleImpl.RuntimeChecks(this, true);

        global::LcUNWFileVersion.FileVersion retval =
            global::Module1.ake(GetNativePtr());
        System.GC.KeepAlive(this);
        return (LcUNWFileVersionFileVersion)retval;
    }
    private unsafe void SetRequiredNwfFormatVersion(LcUNWFileVersionFileVersion required_version)
    {
        NativeHandleImpl.RuntimeChecks(this, false);

        // The reverse cast also goes by numeric value, so a managed value with no native
        // counterpart is passed through unchanged.
        global::Module1.akf(GetNativePtr(), (global::LcUNWFileVersion.FileVersion)required_version);
        System.GC.KeepAlive(required_version);
        System.GC.KeepAlive(this);
    }
    public LcUNWFileVersionFileVersion RequiredNwfFormatVersion
    {
        get
        {
            return (Autodesk.Pelvotor.Api.Interop.LcUNWFileVersionFileVersion)GetRequiredNwfFormatVersion();
        }
        set
        {
            SetRequiredNwfFormatVersion(value);
        }
    }
}


/// <summary>
/// Follows the same construction, ownership and pointer-access pattern as LcAccAggregateDocument,
/// for the interface object.
/// </summary>
public  class  LcAccInterface
    : Autodesk.Pelvotor.Api.NativeHandle
{
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcAccInterface  ( ref  NativeHandleInit  init ) : base ( ref  init)
    {
    }
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    public static Autodesk.Pelvotor.Api.NativeHandle
        InternalFactory(ref Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit reserved)
    {
        var i = new LcAccInterface(ref reserved);
        NativeHandleImpl.GetOwnership(i);
        return i;
    }
    public override bool IsReadOnly
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get { return  false; }
    }
    [System.ComponentModel.EditorBrowsable(
        System.ComponentModel.EditorBrowsableState.Never)]
    public static unsafe LcAccInterface InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership,
        Autodesk.Pelvotor.Api.NativeHandle parent)
    {
        global::LcAccInterface* native = (global::LcAccInterface*)
        handleIn.ToPointer();
        if (native == (global::LcAccInterface*)(0L))
        {
            return (LcAccInterface)null;
        }

        Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit init = new Autodesk.Pelvotor.Internal.ApiImplementation.NativeHandleInit((void*)native,
            ownership, parent);
        Autodesk.Pelvotor.Api.NativeHandle h = LcAccInterface.InternalFactory(ref init);
        return (LcAccInterface)h;
    }
    internal unsafe global::LcAccInterface* GetNativePtr()
    {
        global::LcAccInterface* retval =
            (global::LcAccInterface*) NativeHandleImpl.GetHandle(this).ToPointer();
        System.GC.KeepAlive(this);
        return retval;
    }
    /// <summary>
    /// Like LastLoaded, wraps the native pointer with OWN ownership and no parent, returning null
    /// for a zero pointer.
    /// </summary>
    public static unsafe LcAccInterface Get()
    {
        return
            LcAccInterface.InternalCreator((System.IntPtr)global::Module1.akx(),
            NativeHandleOwnership.OWN, null);
    }
    /// <summary>
    /// Null kernel or doc is allowed and becomes a zero pointer; a disposed one throws
    /// ArgumentException before any native call. The result is the native bool.
    /// </summary>
    [return:  MarshalAs(UnmanagedType.U1)]
    public unsafe bool TryAppendAnonymousAggregate(LcOpKernel kernel, LcAccAggregateDocument doc)
    {
        NativeHandleImpl.RuntimeChecks(this, false);

        // The wrapper's own pointer is read before the arguments are validated; a throw afterwards
        // leaves no native state changed by this method.
        global::LcAccInterface* p_native_this = GetNativePtr();
        // Null is skipped here and handled below; only a live-but-disposed wrapper is rejected.
        if (kernel != null && kernel.IsDisposed)
        {
            throw new System.ArgumentException("Argument 'kernel' has been Disposed", "kernel");
        }
        if (doc != null && doc.IsDisposed)
        {
            throw new System.ArgumentException("Argument 'doc' has been Disposed", "doc");
        }
        global::LcOpKernel* native_kernel;
        if (kernel != (Autodesk.Pelvotor.Api.Interop.LcOpKernel)null)
        {
            native_kernel = (global::LcOpKernel*) NativeHandleImpl.GetHandle(kernel).ToPointer();
        }
        else
        {
            native_kernel = (global::LcOpKernel*)(0L);
        }
        global::LcAccAggregateDocument* native_doc;
        if (doc != (Autodesk.Pelvotor.Api.Interop.LcAccAggregateDocument)null)
        {
            native_doc = (global::LcAccAggregateDocument*) NativeHandleImpl.GetHandle(doc).ToPointer();
        }
        else
        {
            native_doc = (global::LcAccAggregateDocument*)(0L);
        }
        // Only raw pointers reach native code, so the KeepAlive calls after it keep kernel, doc
        // and this from being collected while the call runs.
        bool retval = global::Module1.akv(p_native_this, native_kernel, native_doc);
        System.GC.KeepAlive(kernel);
        System.GC.KeepAlive(doc);
        System.GC.KeepAlive(this);
        return retval;
    }
}


}
