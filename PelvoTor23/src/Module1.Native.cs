/*
 * Declares the native entry points that the rest of Module1 calls. They cover scene, node, group,
 * attribute, data, geometry, material, light, view, grid and sheet functions that work on opaque
 * handle pointers, plus helpers for string buffers, vector and matrix math, asset properties,
 * memory, C++ exceptions and process control. Every method is static extern with no managed body,
 * so each call crosses into native code. Across that boundary pointers pass unchanged, char*
 * carries UTF-16 text, sbyte* carries 8-bit text, and each bool marked U1 travels as a single
 * byte. A pointer returned by a Create function has the handle type that the matching Set, Add and
 * Destroy functions take, and the garbage collector never frees it, so every such pointer must be
 * released through a native call.
 */
using std;
using ModuleLoading;
using g;
using h;
using System;
using System.Configuration.Assemblies;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Visual;
using Autodesk.Revit.Exceptions;
using PelvoTor23;
using autodesk.platform.assets;
using autodesk.platform.core;
using autodesk.platform.core.@string;
using protein;
using System.Security;
using System.Threading;

internal partial class Module1
{

    /// <summary>
    /// Reverses EncodePointer within the same process and turns the encoded value back into a
    /// usable address. A value that was never encoded comes back as a pointer that must not be
    /// dereferenced. The ReliabilityContract allows calls inside a constrained execution region,
    /// where the runtime prepares the call in advance and the code must not be interrupted by
    /// runtime-caused failures.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* _Ptr);

    /// <summary>
    /// Combines an address with a per-process secret so that a stored pointer is not kept in plain
    /// form. The result is not an address and must go through DecodePointer before use. Encoding a
    /// value twice needs two decodes to recover it. Like DecodePointer, this binds to KERNEL32 by
    /// its own name and carries the same reliability promise, so both can be used in a constrained
    /// execution region.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern unsafe void* EncodePointer(void* _Ptr);

    /// <summary>
    /// Takes an attribute handle and returns one of the same type, which LiNwcAttributeDestroy
    /// accepts. SetLastError = true makes the marshaler save the thread's last Win32 error right
    /// after the call, so Marshal.GetLastWin32Error reads this call's value rather than one the
    /// runtime overwrote later. Cdecl means the caller pops the arguments. On 64-bit Windows there
    /// is only one convention, so it changes behavior only in a 32-bit process.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcAttribute__Handle* LiNwcAttributeCreateRef(LcNwcAttribute__Handle* p0);

    /// <summary>
    /// Raises a native C++ exception using the object at p0, as described by the throw information
    /// at p1, and does not return normally. If no native handler catches the exception, it reaches
    /// managed callers as an SEHException, so code after this call in the same method does not run.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// Both the input and the result are LcNwcData__Handle*, so each one is a separate value that
    /// can be passed to LiNwcDataDestroy. A caller that keeps the source and the copy has to
    /// release both of them, not just one.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcData__Handle* LiNwcDataCreateCopy(LcNwcData__Handle* p0);

    /// <summary>
    /// The option-set handle type is the same one returned by LiNwcOptionSetCreate and
    /// LiNwcLoaderGetOptions and taken by LiNwcOptionSetGetOption and LiNwcOptionSetDestroy. Any of
    /// those handles can therefore be passed here.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcOptionSet__Handle* LiNwcOptionSetCreateRef(LcNwcOptionSet__Handle* p0);

    /// <summary>
    /// Carries MethodImpl Unmanaged with PreserveSig and no DllImport. PreserveSig keeps the
    /// signature as written, with no HRESULT-to-exception translation. The ulong is a 64-bit byte
    /// size that travels with the pointer, so a 24-byte block is released with 24, the size it was
    /// allocated with.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe void delete(void* p0, ulong p1);

    /// <summary>
    /// Node handles from here are accepted by LiNwcNodeDestroy, LiNwcGroupAddNode,
    /// LiNwcSceneAddNode and each LiNwcNodeSet function. Group handles have a different pointer
    /// type, so C# requires an explicit cast before a group can be passed where a node is expected.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcNode__Handle* LiNwcNodeCreateRef(LcNwcNode__Handle* p0);

    /// <summary>
    /// Copies the message data of the exception record at p0 into the record at p1. The target
    /// record then holds its own data, which __std_exception_destroy must release once for each
    /// record filled this way.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

    /// <summary>
    /// Takes an 8-bit character pointer. ReleaseNarrowBuffer has exactly the same signature, so the
    /// compiler cannot catch a pointer sent to the wrong release function. Each string must go back
    /// through the release that matches how it was obtained.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseNarrowString(sbyte* p0);

    /// <summary>
    /// Returns untyped native memory for a 64-bit byte count. The block is invisible to the garbage
    /// collector and stays allocated until a release call such as ReleaseSizedBlock or ReleaseBlock
    /// takes it back. Like delete, it has no DllImport and keeps its signature as written through
    /// PreserveSig.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* AllocateMemory(ulong p0);

    /// <summary>
    /// Takes three wide strings (the expression, the function and the file), a line number in p3
    /// and a 64-bit value in p4. In the C runtime this call reports an invalid-parameter failure
    /// and ends the process, so nothing placed after it runs.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _invoke_watson(char* p0, char* p1, char* p2, uint p3, ulong p4);

    /// <summary>
    /// GUID handles from this function, from LiNwcGuidCreateFromGuidString and from
    /// LiNwcGuidCreateFromBase64 all share the type that LiNwcGuidDestroy, LiNwcNodeSetGuid and
    /// LiNwcSheetInfoSetGuid take.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcGuid__Handle* LiNwcGuidCreateCopy(LcNwcGuid__Handle* p0);

    /// <summary>
    /// Takes both the pointer and its byte count. The count must equal the size the block was
    /// obtained with: a block obtained for 16 bytes is released with 16. A wrong size gives the
    /// native allocator inconsistent bookkeeping.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ReleaseSizedBlock(void* p0, ulong p1);

    /// <summary>
    /// Releases the message data held by an exception record. Call it once for each record that
    /// __std_exception_copy filled.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

    /// <summary>
    /// Accepts only LcNwcAttribute__Handle*. Property, Nat64, URL and XRef attribute handles are
    /// separate pointer types in C#. Passing one of them here needs an explicit cast, except for
    /// XRef attributes, which have their own destroy function.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcAttributeDestroy(LcNwcAttribute__Handle* p0);

    /// <summary>
    /// Takes a geometry stream handle followed by three doubles for a point. Every
    /// LiNwcGeometryStream call needs the handle that LiNwcGeometryOpenStream returns, and
    /// LiNwcGeometryCloseStream takes that same handle together with its geometry.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGeometryStreamLineStripVertex(LcNwcGeomStream__Handle* p0, double p1, double p2, double p3);

    /// <summary>
    /// Returns LcUErrorLogStream by value instead of through a pointer, so the struct is copied to
    /// the caller on return. Its managed layout must match the native one for that copy to hold
    /// correct fields.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern LcUErrorLogStream CreateErrorLogStream();

    /// <summary>
    /// The three WriteTo functions take narrow text, wide text and an int respectively, so a
    /// message that mixes text and a number is written in pieces, for example the text first and
    /// then WriteIntToErrorLog(42).
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WriteNarrowToErrorLog(sbyte* p0);

    /// <summary>
    /// char* here is UTF-16. A managed string reaches this function by pinning it with fixed, which
    /// yields a pointer to its characters followed by a terminating null. The pointer is valid only
    /// inside that fixed block.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WriteWideToErrorLog(char* p0);

    /// <summary>
    /// Takes a plain int by value. It is the only error-log writer declared without unsafe, so
    /// callers do not need an unsafe context to use it.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void WriteIntToErrorLog(int p0);

    /// <summary>
    /// Takes a storage pointer and an int. __CxxRegisterExceptionObject works on the same kind of
    /// untyped storage and returns an int, so the two calls are matched through that storage and
    /// that value.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    /// <summary>
    /// Takes no arguments and returns an int byte count, which can size the storage handed to the
    /// register and unregister functions.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();

    /// <summary>
    /// Takes an untyped exception pointer and returns an int that callers test. A nonzero value is
    /// read as true in the usual C style.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    /// <summary>
    /// Takes two untyped pointers, an int and a third pointer, and returns an int. That returned
    /// value is what an exception filter uses to decide whether its handler runs.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    /// <summary>
    /// Has the same arguments as LiNwcGeometryStreamLineStripVertex. The two are separate entry
    /// points, so the caller chooses between them by which function it calls, not by any argument.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGeometryStreamLineVertex(LcNwcGeomStream__Handle* p0, double p1, double p2, double p3);

    /// <summary>
    /// Takes four doubles after the stream handle, one more than the three-value vertex and normal
    /// calls. All four values are passed unchanged as 64-bit floats.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGeometryStreamColor(LcNwcGeomStream__Handle* p0, double p1, double p2, double p3, double p4);

    /// <summary>
    /// Takes only the stream handle. It and LiNwcGeometryStreamBegin are the only stream calls that
    /// take no coordinates.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGeometryStreamEnd(LcNwcGeomStream__Handle* p0);

    /// <summary>
    /// Takes an int, the same type that LiNwcGeometryStreamIndexedVertex returns. An index returned
    /// there can be passed back here: three vertices that returned 0, 1 and 2 would be referenced
    /// with three calls taking 0, 1 and 2.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGeometryStreamTriangleIndex(LcNwcGeomStream__Handle* p0, int p1);

    /// <summary>
    /// Takes two doubles after the stream handle, unlike the three-value vertex and normal calls.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGeometryStreamTexCoord(LcNwcGeomStream__Handle* p0, double p1, double p2);

    /// <summary>
    /// Takes three doubles after the stream handle, the same shape as the vertex calls. Whether a
    /// call is read as a normal or a position depends only on the entry point used.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGeometryStreamNormal(LcNwcGeomStream__Handle* p0, double p1, double p2, double p3);

    /// <summary>
    /// The only vertex call that returns a value. The returned int is what
    /// LiNwcGeometryStreamTriangleIndex takes.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int LiNwcGeometryStreamIndexedVertex(LcNwcGeomStream__Handle* p0, double p1, double p2, double p3);

    /// <summary>
    /// The uint is passed unchanged as a 32-bit unsigned value, so values above int.MaxValue need
    /// no conversion.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGeometryStreamBegin(LcNwcGeomStream__Handle* p0, uint p1);

    /// <summary>
    /// The asset handle type here is shared with LiNwcAutodeskMaterialSetMaterialAsset and
    /// LiNwcCommonLightSetAutodeskLight, so the same kind of value can feed any of the three.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneAddAutodeskEnvironment(LcNwcScene__Handle* p0, LcNwcAutodeskAsset__Handle* p1);

    /// <summary>
    /// Takes the node handle type that LiNwcNodeCreateRef returns. A group handle needs an explicit
    /// cast before it can be passed here.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcNodeDestroy(LcNwcNode__Handle* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseNarrowBuffer(sbyte* p0);

    /// <summary>
    /// Takes no arguments. The handle it returns is filled through
    /// LiNwcPropertyAttributeAddProperty and counted through LiNwcPropertyAttributeSize.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcPropertyAttribute__Handle* LiNwcPropertyAttributeCreate();

    /// <summary>
    /// The group handle it returns is the type taken by every LiNwcGroup setter and by
    /// LiNwcGroupAddNode and LiNwcGroupGetNumChildren.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcGroup__Handle* LiNwcGroupCreate();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcNodeSetGuid(LcNwcNode__Handle* p0, LcNwcGuid__Handle* p1);

    /// <summary>
    /// Text goes in as a UTF-16 char*. A managed string must stay pinned with fixed for the length
    /// of the call.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcNodeSetName(LcNwcNode__Handle* p0, char* p1);

    /// <summary>
    /// MarshalAs U1 sends the bool as one byte, 1 for true and 0 for false. Without the attribute,
    /// the default bool marshaling is a four-byte Win32 BOOL, which would not match a one-byte
    /// native parameter.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcNat64AttributeSetStableId(LcNwcNat64Attribute__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcAttributeSetInternal(LcNwcAttribute__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// The value is a 64-bit unsigned integer and is passed unchanged, so ulong.MaxValue,
    /// 18446744073709551615, arrives intact. A long, by contrast, would need a cast that
    /// reinterprets negative values.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcNat64AttributeSetValue(LcNwcNat64Attribute__Handle* p0, ulong p1);

    /// <summary>
    /// The Nat64 attribute handle is a separate pointer type from LcNwcAttribute__Handle*, so
    /// passing it to LiNwcNodeAddAttribute or LiNwcAttributeDestroy needs an explicit cast.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcNat64Attribute__Handle* LiNwcNat64AttributeCreate();

    /// <summary>
    /// Takes one wide string and one narrow string, the same pair shape as
    /// LiNwcAttributeSetClassName, LiNwcDataSetName and LiNwcPropertyAttributeAddProperty. Only the
    /// char* can come from pinning a managed string. The sbyte* needs a separately built byte
    /// buffer that ends in a zero byte.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcNodeSetClassName(LcNwcNode__Handle* p0, char* p1, sbyte* p2);

    /// <summary>
    /// Each group flag setter takes a U1 bool, so each flag travels as one byte per call.
    /// LiNwcGroupSetComposite, LiNwcGroupSetLayer and LiNwcGroupSetCollection follow the same
    /// pattern.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGroupSetInsert(LcNwcGroup__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGroupSetComposite(LcNwcGroup__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Returns the count as an int, so a count beyond int.MaxValue cannot be reported through this
    /// call.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int LiNwcGroupGetNumChildren(LcNwcGroup__Handle* p0);

    /// <summary>
    /// Takes a node handle as the child. Adding a group as a child therefore means casting its
    /// LcNwcGroup__Handle* to LcNwcNode__Handle*, because C# does not convert unrelated pointer
    /// types implicitly.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGroupAddNode(LcNwcGroup__Handle* p0, LcNwcNode__Handle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcNodeSetEnableAutoMerge(LcNwcNode__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// A one-byte bool, like the other node setters. Passing false sends 0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcNodeSetHidden(LcNwcNode__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Has the same three-double shape as the line vertex calls. Choosing between triangle, line
    /// and line-strip vertices happens only through which entry point is called.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGeometryStreamTriangleVertex(LcNwcGeomStream__Handle* p0, double p1, double p2, double p3);

    /// <summary>
    /// Material setters take the handle from LiNwcMaterialCreate followed by plain doubles.
    /// Diffuse, ambient and emissive colors each take three values, while transparency and
    /// shininess each take one.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcMaterialSetDiffuseColor(LcNwcMaterial__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcMaterialSetTransparency(LcNwcMaterial__Handle* p0, double p1);

    /// <summary>
    /// Takes no arguments. This material handle type differs from the one
    /// LiNwcAutodeskMaterialCreate returns, so the two kinds of material cannot be mixed without a
    /// cast.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcMaterial__Handle* LiNwcMaterialCreate();

    /// <summary>
    /// Returns a char* drawn from the buffer. new string(char*) copies characters up to the first
    /// null, and that copy should be made before the buffer is changed or released, since the
    /// runtime does not track this pointer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetWideStringBufferData(LcUWideStringBuffer* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseWideStringBuffer(LcUWideStringBuffer* p0);

    /// <summary>
    /// Takes a buffer pointer and returns a new one of the same type. Each result is its own value
    /// for ReleaseWideStringBuffer, so cloning once means releasing twice.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcUWideStringBuffer* CloneWideStringBuffer(LcUWideStringBuffer* p0);

    /// <summary>
    /// Takes a wide name, a narrow name and an int. LiNwcDataGetNameEnum reads back a char* and an
    /// int through out pointers, which mirrors this shape.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataSetNameEnum(LcNwcData__Handle* p0, char* p1, sbyte* p2, int p3);

    /// <summary>
    /// In Win32 this sends text to an attached debugger. With no debugger attached, the text is not
    /// shown anywhere.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void OutputDebugStringW(char* p0);

    /// <summary>
    /// Takes the attribute, a wide name, a narrow name and a data handle. The count from
    /// LiNwcPropertyAttributeSize reflects how many properties have been added, so each successful
    /// call is expected to raise it by one.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcPropertyAttributeAddProperty(LcNwcPropertyAttribute__Handle* p0, char* p1, sbyte* p2, LcNwcData__Handle* p3);

    /// <summary>
    /// Each LiNwcDataSet function takes the handle from LiNwcDataCreate. Float, LinearFloat,
    /// AreaFloat, VolumeFloat and AngularFloat all take a single double, so the kind of value
    /// recorded is chosen by the entry point called, never by the number itself.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataSetWideString(LcNwcData__Handle* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataSetBoolean(LcNwcData__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Takes a 32-bit int. LiNwcDataSetInt64 takes a long, so values outside ±2147483647 must go
    /// through that other function.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataSetInt32(LcNwcData__Handle* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataSetFloat(LcNwcData__Handle* p0, double p1);

    /// <summary>
    /// Takes no arguments. Its handle is also what LiNwcOptionSetGetOption fills as an out target
    /// and what LiNwcPropertyAttributeAddProperty takes as a value.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcData__Handle* LiNwcDataCreate();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcAttributeSetClassName(LcNwcAttribute__Handle* p0, char* p1, sbyte* p2);

    /// <summary>
    /// Narrow text goes in and a wide char* comes out. The returned pointer is not owned by the
    /// runtime, so copying it into a managed string is the safe way to keep the text.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* LiNwcApiFindName(sbyte* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGuidDestroy(LcNwcGuid__Handle* p0);

    /// <summary>
    /// Takes UTF-16 text and returns a GUID handle. That handle has the same type as those from the
    /// copy and Base64 creators, and LiNwcGuidDestroy releases it the same way.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcGuid__Handle* LiNwcGuidCreateFromGuidString(char* p0);

    /// <summary>
    /// The double* carries no length, so the caller must supply an array of whatever size the
    /// native side reads, typically a pinned double[] obtained through fixed. The U1 bool travels
    /// as one byte.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcTransform__Handle* LiNwcTransformCreateAffine(double* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Takes the base attribute handle type. Property, Nat64 and URL attribute handles need an
    /// explicit cast to LcNwcAttribute__Handle* before they can be attached.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcNodeAddAttribute(LcNwcNode__Handle* p0, LcNwcAttribute__Handle* p1);

    /// <summary>
    /// Returns an int count for a property attribute. After three LiNwcPropertyAttributeAddProperty
    /// calls on a fresh attribute, the count read here is the value that reflects them.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int LiNwcPropertyAttributeSize(LcNwcPropertyAttribute__Handle* p0);

    /// <summary>
    /// Follows the C memmove shape: destination, source and byte count, returning the destination.
    /// Overlapping ranges are allowed, and the count is in bytes, so moving 10 chars means passing
    /// 20.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* p0, void* p1, ulong p2);

    /// <summary>
    /// Releases a data handle. A handle from LiNwcDataCreateCopy is released here separately from
    /// the one it was copied from.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataDestroy(LcNwcData__Handle* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGroupSetLayer(LcNwcGroup__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Takes a node handle. A group has to be cast to LcNwcNode__Handle* before it can be added to
    /// the scene directly.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneAddNode(LcNwcScene__Handle* p0, LcNwcNode__Handle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGroupSetCollection(LcNwcGroup__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneAddGridSystem(LcNwcScene__Handle* p0, LcNwcGridSystem__Handle* p1);

    /// <summary>
    /// The grid line handle from LiNwcGridLineCreate is passed here, and LiNwcGridLineDestroy takes
    /// the same type.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGridSystemAddGridLine(LcNwcGridSystem__Handle* p0, LcNwcGridLine__Handle* p1);

    /// <summary>
    /// Takes two double pointers with no length. Pointers from GetPosition2fData, which returns
    /// double* for an LcLPos2f filled by SetPosition2f, match this shape directly.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGridLineAddLinearSegment(LcNwcGridLine__Handle* p0, double* p1, double* p2);

    /// <summary>
    /// Takes the same LcLPos2f* that SetPosition2f fills, which releases what that value holds once
    /// its data pointer is no longer needed.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleasePosition2f(LcLPos2f* p0);

    /// <summary>
    /// Takes the storage to fill and two doubles, and returns an LcLPos2f*, so setting a value and
    /// reading it through GetPosition2fData can be chained in one expression.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcLPos2f* SetPosition2f(LcLPos2f* p0, double p1, double p2);

    /// <summary>
    /// Returns a double* into the position. The pointer stays meaningful only while the LcLPos2f it
    /// came from has not been released.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double* GetPosition2fData(LcLPos2f* p0);

    /// <summary>
    /// Takes three double pointers, one more than LiNwcGridLineAddLinearSegment. Each can come from
    /// GetPosition2fData.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGridLineAddArcSegment(LcNwcGridLine__Handle* p0, double* p1, double* p2, double* p3);

    /// <summary>
    /// Takes two doubles for the line's vertical extents, passed unchanged.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGridLineSetVerticalExtents(LcNwcGridLine__Handle* p0, double p1, double p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGridLineDestroy(LcNwcGridLine__Handle* p0);

    /// <summary>
    /// Creates a grid line from a UTF-16 name. Lines, levels and systems each have their own create
    /// and destroy pair.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcGridLine__Handle* LiNwcGridLineCreate(char* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGridSystemAddGridLevel(LcNwcGridSystem__Handle* p0, LcNwcGridLevel__Handle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGridLevelDestroy(LcNwcGridLevel__Handle* p0);

    /// <summary>
    /// Takes a UTF-16 name and a double. The handle it returns goes to LiNwcGridSystemAddGridLevel
    /// and finally to LiNwcGridLevelDestroy.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcGridLevel__Handle* LiNwcGridLevelCreate(char* p0, double p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGridSystemDestroy(LcNwcGridSystem__Handle* p0);

    /// <summary>
    /// Takes the same LcLPos3f* that SetPosition3f fills.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleasePosition3f(LcLPos3f* p0);

    /// <summary>
    /// Fills the storage with three doubles and returns a pointer of the same type, so
    /// GetPosition3fData can read it within the same expression.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcLPos3f* SetPosition3f(LcLPos3f* p0, double p1, double p2, double p3);

    /// <summary>
    /// Returns a double* into a three-value position. It is suitable for the double* parameters of
    /// LiNwcGridSystemCreate.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double* GetPosition3fData(LcLPos3f* p0);

    /// <summary>
    /// Returns a double* into a vector. GetVector3fComponent gives access to a single element
    /// through an int index instead.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double* GetVector3fData(LcLVec3f* p0);

    /// <summary>
    /// Takes a UTF-16 name and three double pointers with no lengths. Pointers from
    /// GetPosition3fData and GetVector3fData have the matching type.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcGridSystem__Handle* LiNwcGridSystemCreate(char* p0, double* p1, double* p2, double* p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataSetLinearFloat(LcNwcData__Handle* p0, double p1);

    /// <summary>
    /// Sets an attribute's name from UTF-16 text. Like every char* here, the text must stay pinned
    /// while the call runs.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcAttributeSetName(LcNwcAttribute__Handle* p0, char* p1);

    /// <summary>
    /// Attaches an attribute to the scene rather than to a node. It takes the same base handle type
    /// as LiNwcNodeAddAttribute.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneAddAttribute(LcNwcScene__Handle* p0, LcNwcAttribute__Handle* p1);

    /// <summary>
    /// Takes narrow text and a wide char* and returns a char*. Compared with LiNwcApiFindName, it
    /// adds one wide argument.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* LiNwcApiGetName(sbyte* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseColor3f(LcLColor3f* p0);

    /// <summary>
    /// Fills an LcLColor3f with three doubles and returns a pointer of the same type.
    /// GetColor3fData then reads the values back as a double*.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcLColor3f* SetColor3f(LcLColor3f* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double* GetColor3fData(LcLColor3f* p0);

    /// <summary>
    /// Takes two double pointers with no lengths. Values from GetColor3fData have the matching
    /// type.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneSetGraduatedBackground(LcNwcScene__Handle* p0, double* p1, double* p2);

    /// <summary>
    /// Takes two UTF-16 strings, both of which must stay pinned for the call.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneDescribeXRef(LcNwcScene__Handle* p0, char* p1, char* p2);

    /// <summary>
    /// Takes LcNwcXRefAttribute__Handle*, which is not the base attribute type. XRef attributes
    /// from LiNwcXRefAttributeCreate are released here rather than through LiNwcAttributeDestroy.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcXRefAttributeDestroy(LcNwcXRefAttribute__Handle* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcXRefAttribute__Handle* LiNwcXRefAttributeCreate(char* p0);

    /// <summary>
    /// Takes a 64-bit long, so any exit value in the long range passes without truncation on the
    /// managed side.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void SetExitCode(long p0);

    /// <summary>
    /// Takes a scene handle and UTF-16 text.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneSetStatistics(LcNwcScene__Handle* p0, char* p1);

    /// <summary>
    /// Returns a plain double computed from the vector. For a vector set to (3, 4, 0) through
    /// SetVector3f, the Euclidean length is 5.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double GetVector3fLength(LcLVec3f* p0);

    /// <summary>
    /// GetVector3fX and GetVector3fY return single components by value, while GetVector3fComponent
    /// takes an int index and returns a double* that can be read or written in place.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double GetVector3fX(LcLVec3f* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double GetVector3fY(LcLVec3f* p0);

    /// <summary>
    /// Takes three doubles directly instead of a vector pointer, so values read with GetVector3fX
    /// and GetVector3fY can be passed straight through.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneSetWorldFrontVector(LcNwcScene__Handle* p0, double p1, double p2, double p3);

    /// <summary>
    /// Fills the vector storage and returns a pointer of the same type, so the result can feed
    /// GetVector3fLength or TransformVector3f in the same expression.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcLVec3f* SetVector3f(LcLVec3f* p0, double p1, double p2, double p3);

    /// <summary>
    /// Takes an output vector, a rotation and an input vector, and returns a vector pointer. The
    /// rotation can come from ExtractRotation3f.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcLVec3f* TransformVector3f(LcLVec3f* p0, LcLRotation3f* p1, LcLVec3f* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseVector3f(LcLVec3f* p0);

    /// <summary>
    /// Takes the same LcLRotation3f* that ExtractRotation3f fills.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseRotation3f(LcLRotation3f* p0);

    /// <summary>
    /// Takes two matrix pointers and returns a matrix pointer. Matrix products depend on order, so
    /// A·B and B·A usually differ and the arguments must be given in the intended order.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcLMatrix4f* MultiplyMatrix4f(LcLMatrix4f* p0, LcLMatrix4f* p1);

    /// <summary>
    /// Takes a matrix and rotation storage and returns a rotation pointer, which TransformVector3f
    /// can then use.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcLRotation3f* ExtractRotation3f(LcLMatrix4f* p0, LcLRotation3f* p1);

    /// <summary>
    /// The transform handle comes from LiNwcTransformCreateAffine, which is the only function
    /// declared here that returns this type.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneApplyTransform(LcNwcScene__Handle* p0, LcNwcTransform__Handle* p1);

    /// <summary>
    /// Takes a matrix and an int row index and returns a double* into that row. The index range is
    /// not expressed in the signature.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double* GetMatrix4fRow(LcLMatrix4f* p0, int p1);

    /// <summary>
    /// Returns a determinant as a double. For the identity matrix it is 1, for a uniform scale of 2
    /// on three axes it is 8, a value of 0 means the matrix has no inverse, and a negative value
    /// means it mirrors.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double GetMatrix4fDeterminant(LcLMatrix4f* p0);

    /// <summary>
    /// Takes sixteen doubles, one for each entry of a 4×4 matrix, and returns a pointer of the same
    /// type. The entries are passed in parameter order from p1 to p16.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcLMatrix4f* SetMatrix4f(LcLMatrix4f* p0, double p1, double p2, double p3, double p4, double p5, double p6, double p7, double p8, double p9, double p10, double p11, double p12, double p13, double p14, double p15, double p16);

    /// <summary>
    /// Takes the view handle from LiNwcViewCreate. Saved views use a different handle type and are
    /// added through LiNwcSceneAddSavedView.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneSetCurrentView(LcNwcScene__Handle* p0, LcNwcView__Handle* p1);

    /// <summary>
    /// Returns a bool marshaled from one byte, and the render style goes in as an enum value.
    /// Whether the style was applied shows only in this return value.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool LiNwcViewSetRenderStyle(LcNwcView__Handle* p0, LtNwcRenderStyle__tag p1);

    /// <summary>
    /// Has the same three-double shape as LiNwcSceneSetWorldUpVector, but acts on a view handle
    /// instead of a scene handle.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcViewSetWorldUpVector(LcNwcView__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcView__Handle* LiNwcViewCreate();

    /// <summary>
    /// Takes LcNwcSavedView__Handle*, which is not the plain view type. A view from LiNwcViewCreate
    /// cannot be passed here without a cast.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSavedViewDestroy(LcNwcSavedView__Handle* p0);

    /// <summary>
    /// Takes an enum by value, so the enum's underlying integer is what the native side receives.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneSetLinearUnits(LcNwcScene__Handle* p0, LtNwcLinearUnits__tag p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneSetWorldUpVector(LcNwcScene__Handle* p0, double p1, double p2, double p3);

    /// <summary>
    /// ReleaseRevitState and ResetRevitState take no arguments and return nothing, so any state
    /// they act on is held entirely on the native side.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ReleaseRevitState();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ResetRevitState();

    /// <summary>
    /// Takes no arguments. The material handle it returns is what
    /// LiNwcAutodeskMaterialSetMaterialAsset takes, along with an asset handle.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcAutodeskMaterial__Handle* LiNwcAutodeskMaterialCreate();

    /// <summary>
    /// Returns a char* that is not owned by the runtime. SetAssetName takes the same asset pointer
    /// type along with a wide string.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetAssetName(LcOglProteinAsset* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcAutodeskMaterialSetMaterialAsset(LcNwcAutodeskMaterial__Handle* p0, LcNwcAutodeskAsset__Handle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetAssetName(LcOglProteinAsset* p0, char* p1);

    /// <summary>
    /// LiNwcMaterialSetEmissiveColor, LiNwcMaterialSetAmbientColor and LiNwcMaterialSetDiffuseColor
    /// all take three doubles, so the component order must stay the same across all three.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcMaterialSetEmissiveColor(LcNwcMaterial__Handle* p0, double p1, double p2, double p3);

    /// <summary>
    /// Takes a single double, like LiNwcMaterialSetTransparency. Any range limits are applied on
    /// the native side.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcMaterialSetShininess(LcNwcMaterial__Handle* p0, double p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcMaterialSetAmbientColor(LcNwcMaterial__Handle* p0, double p1, double p2, double p3);

    /// <summary>
    /// Takes narrow text and an output wide buffer, and returns a one-byte bool. The buffer is
    /// meaningful only when the call returns true.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool TryGetNarrowString(sbyte* p0, LcUWideStringBuffer* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataSetName(LcNwcData__Handle* p0, char* p1, sbyte* p2);

    /// <summary>
    /// LiNwcDataSetVolumeFloat and LiNwcDataSetAreaFloat share the plain double shape of
    /// LiNwcDataSetFloat, so a wrong entry point records the value with the wrong kind without any
    /// type error.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataSetVolumeFloat(LcNwcData__Handle* p0, double p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataSetAreaFloat(LcNwcData__Handle* p0, double p1);

    /// <summary>
    /// Takes both the geometry and the stream opened on it. Passing a stream with a different
    /// geometry is not caught by the types, since any geometry handle fits.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGeometryCloseStream(LcNwcGeometry__Handle* p0, LcNwcGeomStream__Handle* p1);

    /// <summary>
    /// Takes an int threshold for the stream, passed unchanged.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcGeometryStreamSplitThreshold(LcNwcGeomStream__Handle* p0, int p1);

    /// <summary>
    /// Returns the stream handle that every LiNwcGeometryStream call takes, tied to the geometry
    /// passed in.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcGeomStream__Handle* LiNwcGeometryOpenStream(LcNwcGeometry__Handle* p0);

    /// <summary>
    /// Takes no arguments. Its handle is what LiNwcGeometryOpenStream and LiNwcGeometryCloseStream
    /// take.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcGeometry__Handle* LiNwcGeometryCreate();

    /// <summary>
    /// Searches 2-byte elements from p0 up to p1 for the value p2. It returns a pointer to the
    /// first match, or p1 when there is none. For the wide text "abc" and the value 'b', the result
    /// is p0 plus one element, which is two bytes further on.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* __std_find_trivial_2(void* p0, void* p1, ushort p2);

    /// <summary>
    /// Returns a char* read from the data. The data handle must stay alive until the text is copied
    /// out, for example with new string(char*).
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* LiNwcDataGetWideString(LcNwcData__Handle* p0);

    /// <summary>
    /// Takes a 64-bit long, covering values that LiNwcDataSetInt32 cannot hold, such as 5000000000.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataSetInt64(LcNwcData__Handle* p0, long p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDataSetAngularFloat(LcNwcData__Handle* p0, double p1);

    /// <summary>
    /// Takes two narrow strings, a one-byte bool and a mode enum, and returns a one-byte bool that
    /// signals whether the key was opened.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool TryOpenRegistryKey(sbyte* p0, sbyte* p1, [MarshalAs(UnmanagedType.U1)] bool p2, LcURegistry.Mode p3);

    /// <summary>
    /// Takes the asset and a GUID pointer. GUIDs of this type come from CloneGuid and are released
    /// through ReleaseGuid.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetAssetGuid(LcOglProteinAsset* p0, LcUGuid* p1);

    /// <summary>
    /// Returns a one-byte bool. Testing it before calling the GetProperty readers keeps the
    /// property checked before those reads.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsPropertyValid(LcOglProteinProperty* p0);

    /// <summary>
    /// Takes a ulong index or count and returns a double* that the runtime does not own.
    /// GetPropertyDoubleArray has the identical shape as a separate entry point.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double* GetPropertyDoubles(LcOglProteinProperty* p0, ulong p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double* GetPropertyDoubleArray(LcOglProteinProperty* p0, ulong p1);

    /// <summary>
    /// GetPropertyDouble and GetPropertyInt return scalars by value, so no pointer lifetime is
    /// involved, unlike the double* readers.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double GetPropertyDouble(LcOglProteinProperty* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetPropertyInt(LcOglProteinProperty* p0);

    /// <summary>
    /// Returns a pointer to a nested choice-list type declared inside LcOglProteinProperty.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcOglProteinProperty.LcOglProteinChoiceList* GetPropertyChoiceList(LcOglProteinProperty* p0);

    /// <summary>
    /// Takes three doubles. The spot light has its own direction setter,
    /// LiNwcSpotLightSetDirection, because the handle types differ.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcDistantLightSetDirection(LcNwcDistantLight__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcDistantLight__Handle* LiNwcDistantLightCreate();

    /// <summary>
    /// Spot light setters take the handle from LiNwcSpotLightCreate. Position, direction and
    /// attenuation each take three doubles, while cut-off angle and drop-off rate each take one.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSpotLightSetDirection(LcNwcSpotLight__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSpotLightSetPosition(LcNwcSpotLight__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSpotLightSetAttenuation(LcNwcSpotLight__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSpotLightSetCutOffAngle(LcNwcSpotLight__Handle* p0, double p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSpotLightSetDropOffRate(LcNwcSpotLight__Handle* p0, double p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcSpotLight__Handle* LiNwcSpotLightCreate();

    /// <summary>
    /// Takes the common light type. Distant, spot and point light handles are distinct pointer
    /// types and must be cast to LcNwcCommonLight__Handle* before being added or passed to any
    /// LiNwcCommonLight setter.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneAddLight(LcNwcScene__Handle* p0, LcNwcCommonLight__Handle* p1);

    /// <summary>
    /// Takes the same asset handle type as LiNwcSceneAddAutodeskEnvironment and
    /// LiNwcAutodeskMaterialSetMaterialAsset.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcCommonLightSetAutodeskLight(LcNwcCommonLight__Handle* p0, LcNwcAutodeskAsset__Handle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcPointLightSetPosition(LcNwcPointLight__Handle* p0, double p1, double p2, double p3);

    /// <summary>
    /// LiNwcCommonLightSetEye and LiNwcCommonLightSetOn both send a one-byte bool, so true arrives
    /// as 1.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcCommonLightSetEye(LcNwcCommonLight__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// LiNwcCommonLightSetSpecularColor, LiNwcCommonLightSetAmbientColor and
    /// LiNwcCommonLightSetDiffuseColor each take three doubles on the common light type.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcCommonLightSetSpecularColor(LcNwcCommonLight__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcCommonLightSetAmbientColor(LcNwcCommonLight__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcCommonLightSetDiffuseColor(LcNwcCommonLight__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcCommonLightSetOn(LcNwcCommonLight__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Returns a point light handle. It needs a cast to the common type before LiNwcSceneAddLight
    /// or LiNwcCommonLightDestroy can take it.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcPointLight__Handle* LiNwcPointLightCreate();

    /// <summary>
    /// Destroys through the common type, so any specific light handle is cast before being released
    /// here.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcCommonLightDestroy(LcNwcCommonLight__Handle* p0);

    /// <summary>
    /// Compares a WideString with UTF-16 text and returns a one-byte bool. TryWideStringEquals
    /// compares two wide buffers instead.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool WideStringEquals(WideString* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetAssetValue(LcOglProteinAsset* p0);

    /// <summary>
    /// Returns a double* to one component, so a caller can read or write that element in place. The
    /// valid index range is not part of the signature.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double* GetVector3fComponent(LcLVec3f* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseAssetEncoder(LcOglProteinAssetEncoder* p0);

    /// <summary>
    /// Takes an asset library and a file resolver and returns an encoder that ReleaseAssetEncoder
    /// accepts. InitProteinAssetEncoder fills caller storage of a different encoder type instead.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcOglProteinAssetEncoder* CreateAssetEncoder(IAssetLibrary* p0, LcOglProteinAssetFileResolver* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyAsset(LcOglProteinProperty* p0, LcOglProteinAsset* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyName(LcOglProteinProperty* p0, char* p1);

    /// <summary>
    /// Takes a double* together with an explicit ulong count. Three values are passed as a pinned
    /// double[3] with a count of 3.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyDoubles(LcOglProteinProperty* p0, double* p1, ulong p2);

    /// <summary>
    /// Has the same pointer-plus-count shape as SetPropertyDoubles and SetPropertyValues, so only
    /// the entry point decides how the values are stored.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyDoubleArray(LcOglProteinProperty* p0, double* p1, ulong p2);

    /// <summary>
    /// Takes only a pointer, with no size, unlike ReleaseSizedBlock. Like delete, it has no
    /// DllImport and keeps its signature through PreserveSig.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe void ReleaseBlock(void* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyValues(LcOglProteinProperty* p0, double* p1, ulong p2);

    /// <summary>
    /// Returns untyped memory for a byte count, the same shape as AllocateMemory. It carries no
    /// DllImport.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* AllocateProperty(ulong p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyText(LcOglProteinProperty* p0, char* p1);

    /// <summary>
    /// Takes three wide strings, a ulong and an output buffer, and returns a one-byte bool. The
    /// buffer holds usable text only on true.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool TryFormatPropertyText(char* p0, char* p1, char* p2, ulong p3, LcUWideStringBuffer* p4);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyLabel(LcOglProteinProperty* p0, char* p1);

    /// <summary>
    /// SetPropertyIntValue and SetPropertyIntMin take plain ints, so a minimum and a value are set
    /// through separate calls on the same property.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyIntValue(LcOglProteinProperty* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyIntMin(LcOglProteinProperty* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyDoubleValue(LcOglProteinProperty* p0, double p1);

    /// <summary>
    /// Takes an int code. GetPropertyType reads back a typed enum rather than an int.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyTypeCode(LcOglProteinProperty* p0, int p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyFlag(LcOglProteinProperty* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Returns an enum nested in LcOglProteinProperty by value, so it needs no pointer handling.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcOglProteinProperty.Type GetPropertyType(LcOglProteinProperty* p0);

    /// <summary>
    /// Takes a buffer and an int and returns a char* into it. GetWideStringLength gives the int
    /// count that bounds that pointer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetWideStringChars(LcUWideStringBuffer* p0, int p1);

    /// <summary>
    /// Fills caller-provided buffer storage from UTF-16 text and returns a pointer of the same
    /// type, so the result can be passed straight to AppendWideText or another buffer call.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcUWideStringBuffer* InitWideStringBuffer(LcUWideStringBuffer* p0, char* p1);

    /// <summary>
    /// Returns a new WideString. It is released through ReleaseWideString separately from the
    /// original.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe WideString* CloneWideString(WideString* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyDescription(LcOglProteinProperty* p0, char* p1);

    /// <summary>
    /// Returns the buffer's length as an int. For a buffer holding "abc", a value of 3 is what
    /// bounds GetWideStringChars.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetWideStringLength(LcUWideStringBuffer* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetPropertyTempFile(LcOglProteinProperty* p0, LcUTempFile* p1);

    /// <summary>
    /// Fills caller storage for a temp file from UTF-16 text and returns a pointer of the same
    /// type, which SetPropertyTempFile takes.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcUTempFile* OpenTempFile(LcUTempFile* p0, char* p1);

    /// <summary>
    /// Takes a buffer, two wide strings and a one-byte bool, and returns a one-byte bool that
    /// reports whether the replacement happened.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool TryReplaceWideText(LcUWideStringBuffer* p0, char* p1, char* p2, [MarshalAs(UnmanagedType.U1)] bool p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetWideStringData(WideString* p0);

    /// <summary>
    /// Returns a buffer pointer, so several appends can be chained. Each piece of text must stay
    /// pinned while its own call runs.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcUWideStringBuffer* AppendWideText(LcUWideStringBuffer* p0, char* p1);

    /// <summary>
    /// Returns a one-byte bool. Testing it first avoids reading characters from an empty buffer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsWideStringEmpty(LcUWideStringBuffer* p0);

    /// <summary>
    /// SetAssetDescription, SetAssetCategory, SetAssetTag, SetAssetKeyword and SetAssetAuthor each
    /// take the asset pointer and one UTF-16 string.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetAssetDescription(LcOglProteinAsset* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetAssetCategory(LcOglProteinAsset* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetAssetTag(LcOglProteinAsset* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetAssetKeyword(LcOglProteinAsset* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetAssetAuthor(LcOglProteinAsset* p0, char* p1);

    /// <summary>
    /// Takes an asset and a UTF-16 name and returns a property pointer that the SetProperty
    /// functions take.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcOglProteinProperty* AddAssetProperty(LcOglProteinAsset* p0, char* p1);

    /// <summary>
    /// Fills ProteinAssetEncoder storage supplied by the caller and returns a pointer of that type.
    /// ReleaseAssetEncoder takes LcOglProteinAssetEncoder*, a different type.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ProteinAssetEncoder* InitProteinAssetEncoder(ProteinAssetEncoder* p0, IAssetLibrary* p1, LcOglProteinAssetFileResolver* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetDefaultText();

    /// <summary>
    /// Takes the same WideString* that InitWideString fills and CloneWideString returns.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseWideString(WideString* p0);

    /// <summary>
    /// Fills WideString storage from UTF-16 text and returns a pointer of the same type.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe WideString* InitWideString(WideString* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ResetDefaultState();

    /// <summary>
    /// Returns a one-byte bool with no arguments, which lets callers check the native state before
    /// making other calls.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool IsNativeReady();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ReleaseNativeState();

    /// <summary>
    /// Returns an asset library manager pointer. CreateAssetEncoder and InitProteinAssetEncoder
    /// take an asset library pointer of a different type.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe IAssetLibraryManager* GetAssetLibraryManager();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseGuid(LcUGuid* p0);

    /// <summary>
    /// Returns a new GUID pointer for each call. ReleaseGuid takes it, so each clone is released on
    /// its own.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcUGuid* CloneGuid(LcUGuid* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneAddSavedView(LcNwcScene__Handle* p0, LcNwcSavedView__Handle* p1);

    /// <summary>
    /// Takes a folder view and a saved view. Folder views come from LiNwcFolderViewCreate and are
    /// released through LiNwcFolderViewDestroy.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcFolderViewAddSavedView(LcNwcFolderView__Handle* p0, LcNwcSavedView__Handle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcFolderView__Handle* LiNwcFolderViewCreate();

    /// <summary>
    /// LiNwcViewAlignUp, LiNwcViewAlignDirection and LiNwcViewSetPosition each take three doubles
    /// on a view handle.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcViewAlignUp(LcNwcView__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcViewAlignDirection(LcNwcView__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcViewSetPosition(LcNwcView__Handle* p0, double p1, double p2, double p3);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcViewSetHeightField(LcNwcView__Handle* p0, double p1);

    /// <summary>
    /// Takes an enum by value, like the render style and linear unit setters.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcViewSetProjection(LcNwcView__Handle* p0, LtNwcProjection__tag p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSavedViewSetName(LcNwcSavedView__Handle* p0, char* p1);

    /// <summary>
    /// Takes four doubles, one more than the three-value view setters.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcViewAddSectionPlane(LcNwcView__Handle* p0, double p1, double p2, double p3, double p4);

    /// <summary>
    /// Takes the handle from LiNwcURLAttributeCreate and two UTF-16 strings. Attaching the
    /// attribute to a node needs a cast to the base attribute type.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcURLAttributeAddURL(LcNwcURLAttribute__Handle* p0, char* p1, char* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcURLAttribute__Handle* LiNwcURLAttributeCreate();

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcFolderViewDestroy(LcNwcFolderView__Handle* p0);

    /// <summary>
    /// Takes a byte pointer with an int length. The length must describe exactly the pinned buffer,
    /// so a 256-byte array is passed with 256.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcLoaderSetLicenseData(LcNwcLoader__Handle* p0, byte* p1, int p2);

    /// <summary>
    /// Returns an option-set handle from the loader, of the type LiNwcOptionSetGetOption reads.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcOptionSet__Handle* LiNwcLoaderGetOptions(LcNwcLoader__Handle* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void ReleaseLoaderState();

    /// <summary>
    /// LiNwcProgressBeginSubOp takes a double and UTF-16 text, while LiNwcProgressEndSubOp takes a
    /// one-byte bool. Both work on the same progress handle type.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcProgressEndSubOp(LcNwcProgress__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcProgressBeginSubOp(LcNwcProgress__Handle* p0, double p1, char* p2);

    /// <summary>
    /// Returns an sbyte* into a narrow buffer, valid while that buffer is unreleased.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* GetNarrowStringData(LcUStringBuffer* p0);

    /// <summary>
    /// Reads a wide buffer and writes into a narrow one. Both buffers are supplied and owned by the
    /// caller.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ConvertToNarrowString(LcUWideStringBuffer* p0, LcUStringBuffer* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseNarrowStringBuffer(LcUStringBuffer* p0);

    /// <summary>
    /// Returns a new narrow buffer, which ReleaseNarrowStringBuffer takes separately from the
    /// original.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcUStringBuffer* CloneNarrowStringBuffer(LcUStringBuffer* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ay* AssignPathString(ay* p0, ax* p1);

    /// <summary>
    /// Follows the C runtime _wputenv_s shape: a variable name and a value as wide text, returning
    /// 0 on success and an error code otherwise.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _wputenv_s(char* p0, char* p1);

    /// <summary>
    /// Takes a UTF-16 name and an output buffer, and returns a one-byte bool. The buffer holds a
    /// value only on true.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool TryGetEnvironmentValue(char* p0, LcUWideStringBuffer* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleasePathModifier(LcUSysPathModifier* p0);

    /// <summary>
    /// Takes modifier storage, UTF-16 text and a mode enum nested in LcUSysPathModifier, and
    /// returns a pointer of the same type. ReleasePathModifier takes it afterwards.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcUSysPathModifier* ModifyPath(LcUSysPathModifier* p0, char* p1, LcUSysPathModifier.ModifyMode p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ax* AssignFromPath(ax* p0, ay* p1);

    /// <summary>
    /// Takes two wide buffers and a locale info enum nested in LcUResource.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void GetLocaleInfo(LcUWideStringBuffer* p0, LcUWideStringBuffer* p1, LcUResource.LocaleInfoType p2);

    /// <summary>
    /// Narrow text goes in and a char* comes out. The runtime does not own the result, so the text
    /// is copied before it is kept.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* ConvertNarrowToWide(sbyte* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ax* AssignFromWideText(ax* p0, char* p1);

    /// <summary>
    /// Takes two UTF-16 strings, an output buffer and a one-byte bool.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FormatWideString(char* p0, char* p1, LcUWideStringBuffer* p2, [MarshalAs(UnmanagedType.U1)] bool p3);

    /// <summary>
    /// Has the same signature as ReleaseWideStringBuffer, so the types cannot tell the two apart.
    /// The right release depends on how the buffer was obtained.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseWideBuffer(LcUWideStringBuffer* p0);

    /// <summary>
    /// Follows the Win32 LoadLibraryW shape. It returns a module handle or null when loading fails,
    /// and SetLastError = true keeps the error code readable. Each successful load raises a
    /// reference count that FreeLibrary lowers.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__* LoadLibraryW(char* p0);

    /// <summary>
    /// Follows the Win32 shape: code page, flags, source bytes, source length (-1 for
    /// null-terminated), destination and destination size in chars. Passing 0 as the size returns
    /// the number of chars needed, and 0 returned means failure.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

    /// <summary>
    /// Counts bytes up to a zero byte without reading past the limit. "abc" with a limit of 10
    /// gives 3, with a limit of 2 gives 2, and with no terminator the result is the limit.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong strnlen(sbyte* p0, ulong p1);

    /// <summary>
    /// Follows the Win32 FreeLibrary shape and returns nonzero on success. A module loaded twice
    /// stays loaded until it has been freed twice.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FreeLibrary(HINSTANCE__* p0);

    /// <summary>
    /// Takes a scene handle and a one-byte bool.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneSetIsPlot(LcNwcScene__Handle* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

    /// <summary>
    /// Takes UTF-16 text and two wide buffers.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ExpandWideString(char* p0, LcUWideStringBuffer* p1, LcUWideStringBuffer* p2);

    /// <summary>
    /// Takes three wide strings and an output buffer, and returns a one-byte bool.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool TryCompareWideStrings(char* p0, char* p1, char* p2, LcUWideStringBuffer* p3);

    /// <summary>
    /// Takes two UTF-16 strings and returns a GUID handle of the same type as the string and copy
    /// creators, which LiNwcGuidDestroy releases.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcGuid__Handle* LiNwcGuidCreateFromBase64(char* p0, char* p1);

    /// <summary>
    /// Takes file info and sheet info handles. Sheet info comes from LiNwcSheetInfoCreate and has
    /// setters for type, id, user name and GUID.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcFileInfoAddSheetInfo(LcNwcFileInfo_Handle* p0, LcNwcSheetInfo_Handle* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcFileInfoSetCurrentSheetId(LcNwcFileInfo_Handle* p0, char* p1);

    /// <summary>
    /// Takes an enum by value for the sheet type.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSheetInfoSetType(LcNwcSheetInfo_Handle* p0, LtNwcSheetType__tag p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSheetInfoSetId(LcNwcSheetInfo_Handle* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSheetInfoSetUserName(LcNwcSheetInfo_Handle* p0, char* p1);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSheetInfoSetGuid(LcNwcSheetInfo_Handle* p0, LcNwcGuid__Handle* p1);

    /// <summary>
    /// Releases sheet info from LiNwcSheetInfoCreate. Its handle type uses a single underscore,
    /// unlike the scene handles.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSheetInfoDestroy(LcNwcSheetInfo_Handle* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcSheetInfo_Handle* LiNwcSheetInfoCreate();

    /// <summary>
    /// Releases the scene handle taken by every LiNwcScene call. The handle is unusable for any of
    /// them afterwards.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcSceneDestroy(LcNwcScene__Handle* p0);

    /// <summary>
    /// Takes UTF-16 text and a destination buffer supplied by the caller.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void CopyWideString(char* p0, LcUWideStringBuffer* p1);

    /// <summary>
    /// Takes a progress handle, an int code, UTF-16 text and a one-byte bool, and returns a
    /// one-byte bool.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool LiNwcProgressError(LcNwcProgress__Handle* p0, int p1, char* p2, [MarshalAs(UnmanagedType.U1)] bool p3);

    /// <summary>
    /// Returns a char* with no arguments. The runtime does not own it, so the text is copied before
    /// it is kept.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* GetCurrentLocaleName();

    /// <summary>
    /// Compares two wide buffers and returns a one-byte bool. WideStringEquals compares a
    /// WideString with raw text instead.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool TryWideStringEquals(LcUWideStringBuffer* p0, LcUWideStringBuffer* p1);

    /// <summary>
    /// Takes a wide buffer to reset. IsWideStringEmpty is the call that reads that state back.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ResetWideString(LcUWideStringBuffer* p0);

    /// <summary>
    /// Takes two wide buffers and a tag-format enum nested in LcUSysLocale, and returns a one-byte
    /// bool. The output buffer holds a result only on true.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool TryConvertLanguageTag(LcUWideStringBuffer* p0, LcUWideStringBuffer* p1, LcUSysLocale.LanguageTagFormat p2);

    /// <summary>
    /// Takes a double and returns a one-byte bool. A caller that ignores the result loses whatever
    /// the native side reports through it.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool LiNwcProgressUpdate(LcNwcProgress__Handle* p0, double p1);

    /// <summary>
    /// LiNwcDataGetFloat and LiNwcDataGetBoolean read scalars by value, unlike
    /// LiNwcDataGetWideString, which returns a pointer tied to the data.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double LiNwcDataGetFloat(LcNwcData__Handle* p0);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool LiNwcDataGetBoolean(LcNwcData__Handle* p0);

    /// <summary>
    /// Takes the data, narrow text and two out pointers: a char** that receives a wide string
    /// pointer and an int* that receives a value. Both targets must be addresses of locals the
    /// caller supplies, and their contents are valid only on true.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool LiNwcDataGetNameEnum(LcNwcData__Handle* p0, sbyte* p1, char** p2, int* p3);

    /// <summary>
    /// Takes an option set, narrow text and a data handle from LiNwcDataCreate as the output
    /// target, and returns a one-byte bool that shows whether the data was filled.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool LiNwcOptionSetGetOption(LcNwcOptionSet__Handle* p0, sbyte* p1, LcNwcData__Handle* p2);

    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void LiNwcOptionSetDestroy(LcNwcOptionSet__Handle* p0);

    /// <summary>
    /// Returns a fresh option set that LiNwcOptionSetDestroy releases.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe LcNwcOptionSet__Handle* LiNwcOptionSetCreate();

    /// <summary>
    /// Takes exception pointers and returns an int disposition that an unwind filter uses.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Takes no arguments and returns an untyped pointer. It has no DllImport and keeps its
    /// signature through PreserveSig.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern unsafe void* _getFiberPtrId();

    /// <summary>
    /// In the C runtime, this runs the runtime's termination handlers without ending the process.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();

    /// <summary>
    /// Follows the Win32 Sleep shape and suspends the calling thread for the given milliseconds.
    /// Sleep(0) gives up the rest of the time slice.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);

    /// <summary>
    /// In the C runtime, this ends the process abnormally without running normal cleanup, so
    /// nothing after it runs.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();

    /// <summary>
    /// Takes no arguments and has no DllImport. In the C runtime, this sets the stack security
    /// cookie, which must happen before any function that checks it runs.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    internal static extern void __security_init_cookie();
}
