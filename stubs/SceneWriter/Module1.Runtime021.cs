// Stand-in for the native standard-library strings of the PelvoTor module: a NativeString holds a
// zero-terminated wide-character buffer; linked into 021 only.
namespace std
{
    internal unsafe struct NativeString { public char* data; }
    internal struct NativeValue { }
    internal struct UrlTable { }
    internal struct ViewList { }
    internal struct ViewFolderList { }
}

/// <summary>A native vector of property records, freed with its 24-byte block.</summary>
internal unsafe struct NativeBuffer
{
    public static void Destroy(NativeBuffer* buffer) { }
    public static void Deallocate(NativeBuffer* buffer, ulong size) => Module1.delete(buffer, size);
}

internal struct gl { }

internal unsafe partial class Module1
{
    /// <summary>Destructor of a native standard-library object: nothing is held here.</summary>
    internal static void aki(gl* native) { }
    internal static void* @new(ulong size) => AllocateMemory(size);
    internal static char* c_str(std.NativeString* s) => s == null ? null : s->data;
}
