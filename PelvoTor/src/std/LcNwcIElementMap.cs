/*
 * Declares fixed-size opaque value types that reserve raw memory for native objects. Each struct's
 * Size attribute sets its byte size, while its single field gives alignment. Managed code can hold
 * these structs by value or by pointer without seeing their contents. NativeBuffer64 also offers
 * DestroyNative, which passes the buffer to Module1.aki.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Size reserves 169 bytes even though only one 8-byte field is declared; each struct below follows
/// the same rule with its own size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 169)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBuffer169
{
  private long data;
}

namespace std
{
  [StructLayout(LayoutKind.Sequential, Size = 64)]
  [NativeCppClass]
  [UnsafeValueType]
  internal struct NativeBuffer64
  {
    private long data;

    [SpecialName]
    public static unsafe void DestroyNative(NativeBuffer64* native)
    {
      // The buffer pointer is reinterpreted as gl* for the call; no managed state is touched.
      Module1.aki((gl*)native);
    }
  }
}

[StructLayout(LayoutKind.Sequential, Size = 205)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBuffer205
{
  private long data;
}

/// <summary>
/// Reserves 36 bytes with 8-byte field alignment.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBuffer36
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBuffer40
{
  private long data;
}

/// <summary>
/// Reserves 42 bytes; like 169 and 205, this is not a multiple of the 8-byte field size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 42)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBuffer42
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 47)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBuffer47
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 49)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBuffer49
{
  private long data;
}

/// <summary>
/// Reserves 51 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 51)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBuffer51
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 53)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBuffer53
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBuffer56
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 67)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBuffer67
{
  private long data;
}

/// <summary>
/// Reserves 68 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 68)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBuffer68
{
  private long data;
}

[StructLayout(LayoutKind.Sequential, Size = 74)]
[NativeCppClass]
[UnsafeValueType]
internal struct NativeBuffer74
{
  private long data;
}

/// <summary>
/// Reserves 78 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 78)]
[UnsafeValueType]
[NativeCppClass]
internal struct NativeBuffer78
{
  private long data;
}

/// <summary>
/// Unlike the others, its single field is an int, so alignment is 4 bytes; 20 bytes are reserved.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct NativeBuffer20
{
  private int data;
}
