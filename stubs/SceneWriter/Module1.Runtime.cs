// Stand-in for the native C++ runtime types of the PelvoTor23 module (standard-library containers,
// C++/CLI start-up records, the hive reader and timing tracker): opaque blocks that the module's
// managed helpers only pass by pointer. Linked into 019 only.
#pragma warning disable 1591
internal struct ax { } internal struct ay { } internal struct ba { } internal struct bb { }
internal struct bc { public struct _Bxty { } } internal struct bd { } internal struct be { public struct _Bxty { } } internal struct bg { }
internal struct cq { } internal struct cs { } internal struct cv { } internal struct cy { } internal struct ee { }
internal struct fo { } internal struct fq { } internal struct fu { } internal struct fv { } internal struct fw { } internal struct fx { }
internal struct hc { } internal struct he { } internal struct hf { } internal struct hm { } internal struct hn { } internal struct ho { } internal struct hw { }
internal struct _Ref_count_base { } internal struct type_info { } internal struct __clr_placement_new_t { }
internal struct LanguageSupport { public System.IntPtr handle; }
internal struct Progress { }
internal struct TimingTracker { }
internal struct LcIRevitParameters { }
internal struct NativeBuffer { }
internal struct NativeViewList { }
namespace std
{
    internal struct NativeUrlMap { } internal struct NativeViewList { } internal struct NativeViewFolderList { }
    namespace filesystem { internal struct path { } }
}
namespace AdskHiveSDK { internal struct CWrapper { } }
namespace ModuleLoading { }
namespace g { }
namespace protein { }
namespace autodesk.platform.assets { }
namespace autodesk.platform.core.@string { }
internal struct fy { } internal struct gb { } internal struct gc { } internal struct cw { }
internal struct HINSTANCE__ { } internal struct sAdskHiveSDKDynamicWrapperTable { }
internal struct RevitLoadParameters { }
internal enum __scrt_native_startup_state { uninitialized, initializing, initialized }

/// <summary>The module's native runtime: start-up flags, exit lists, containers, the hive reader.</summary>
internal unsafe partial class Module1
{
    internal static bool adu, adw, adz, aec, xq;
    internal static int adx;
    internal static delegate*<void>* aeo, aes;
    internal static ulong aep;
    internal static __scrt_native_startup_state __scrt_current_native_startup_state;
    internal static uint __scrt_native_dllmain_reason = 2;
    static object s_managedObject;
    static long s_exitCode;

    /// <summary>
    /// Returns the pointer unchanged; the Windows EncodePointer scrambles it with a per-process
    /// value, which DecodePointer reverses.
    /// </summary>
    internal static void* EncodePointer(void* p) => p;
    internal static void* DecodePointer(void* p) => p;
    /// <summary>
    /// Reports success without unloading anything, whereas the Windows call lowers the module's
    /// reference count and may unload it.
    /// </summary>
    internal static int FreeLibrary(HINSTANCE__* module) => 1;
    internal static void SetExitCode(long code) => s_exitCode = code;
    internal static void WriteIntToErrorLog(int value) => System.Console.Error.Write(value);
    internal static void WriteNarrowToErrorLog(sbyte* text) => System.Console.Error.Write(new string(text));
    internal static void WriteWideToErrorLog(char* text) => System.Console.Error.Write(new string(text));
    /// <summary>
    /// Does nothing; the C runtime's _cexit runs the registered exit handlers and flushes streams
    /// before returning.
    /// </summary>
    internal static void _cexit() { }
    internal static void _app_exit_callback() { }
    internal static void _exit_callback() { }
    internal static int wmemcmp(char* a, char* b, ulong count)
    {
        for (ulong i = 0; i < count; i++) if (a[i] != b[i]) return a[i] < b[i] ? -1 : 1;
        return 0;
    }
    // Standard-library containers kept opaque: their copies and frees do nothing here.
    internal static void afa() => throw new System.OverflowException("vector too long");
    internal static sbyte* afi(be* s) => null;
    internal static void afj(ax* s) { }
    internal static void afk(ax* to, ax* from) { }
    internal static void afp(void* p, ulong size) => delete(p, size);
    internal static void* afr(ulong size) => AllocateMemory(size);
    internal static void afx(ay* to, ay* from) { }
    internal static void aga(ay* s) { }
    internal static void agb(ay* s) { }
    internal static void ahj(cw* s, cy* a) { }
    internal static long ahw(cy* a) => 0;
    internal static void aiw(NativePropertyList* s) { }
    internal static void aiw(ulong block) { }
    internal static void ang(fy* s, gb* a) { }
    internal static void ani(fw* s, gc* a) { }
    internal static long aok(gb* a) => 0;
    internal static long aol(gc* a) => 0;
    // The hive reader is not here: each step reports success.
    internal static long aqb(AdskHiveSDK.CWrapper* w) => 0;
    internal static long aqm(AdskHiveSDK.CWrapper* w, sAdskHiveSDKDynamicWrapperTable* t) => 0;
    internal static long aqn(AdskHiveSDK.CWrapper* w, sAdskHiveSDKDynamicWrapperTable* t, sbyte* file) => 0;
    internal static void aql(AdskHiveSDK.CWrapper* w, long code, long result) { }
    internal static void asg(hc* s) { }
    internal static void asi(he* s) { }
    internal static void asi(ulong s) { }
    internal static void asj(hf* s) { }
    internal static void asj(ulong s) { }
    internal static RevitLoadParameters* auj(RevitLoadParameters* p, LcNwcOptionSet__Handle* options) => p;
    // C++/CLI start-up: the module's managed object and its domain state.
    internal static bool avq() => false;
    internal static bool avr() => false;
    internal static void avu() { }
    /// <summary>The module's start-up stages: the default domain, then the unload registration.</summary>
    internal static void awi(LanguageSupport* s)
    {
        InitializeDefaultAppDomain(s);
        InitializeUninitializer(s);
        unloadHandlerState = 1;
        isInitialised = true;
    }
    internal static void awl() { }
    internal static void awx(object value) => s_managedObject = value;
    internal static object awy() => s_managedObject;
    internal static void awz() => s_managedObject = null;
    /// <summary>An appearance for the scene writer, named after its schema.</summary>
    internal static LcOglProteinAsset* amh(Autodesk.Revit.DB.Visual.Asset asset, string schema)
    {
        var handle = SceneWriter.Nwc.New("environment");
        SceneWriter.Nwc.Get(handle).Name = schema;
        return (LcOglProteinAsset*)handle;
    }
    /// <summary>Views carry no environment asset in the stand-in host.</summary>
    internal static LcOglProteinAsset* LcOglGetProteinAssetFromView3d(Autodesk.Revit.DB.View3D view) => null;
}
internal class ThisModule { }
