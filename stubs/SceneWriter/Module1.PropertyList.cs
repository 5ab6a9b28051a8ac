// Stand-in for the native property list (a standard-library vector of 24 bytes) that PerTabProperties
// copies and frees; linked into each exporter part that builds PerTabProperties.
internal struct NativePropertyList { }

internal unsafe partial class Module1
{
    internal static NativePropertyList* CopyPropertyList(NativePropertyList* to, NativePropertyList* from) { memmove(to, from, 24); return to; }
    internal static void DestroyPropertyList(NativePropertyList* list) { }
}
