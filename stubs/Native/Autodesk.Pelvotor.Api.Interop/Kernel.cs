// Stand-in for the viewer's native kernel as the render interop (012) and the cloud-document
// interop (018) call it: the global Module1 thunks, the NativeMethods exports and the native
// structs. An in-memory kernel: the environment values, lights, light tool, material windows,
// render control and last-loaded aggregate document live in native memory, so what is set reads
// back; changes are notified to the viewer API's state watchers. No renderer: the render control
// only keeps its state, and saving its image writes a blank picture.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

/// <summary>
/// Each kernel object (environment manager, light tool, cloud interface, aggregate document,
/// material manager, render control, drag format) is made on its first request as a zero-filled
/// block from Allocate, then kept in a static field and handed back on later calls, so its fields
/// start as false, zero or null and every getter returns what the matching setter last stored. The
/// selected light, the lights element and the render settings report their changes to the main
/// document's StateWatcher through Notify. The aggregate document is built from the main document's
/// model file names on the first call that finds models, so a call before any model is loaded
/// returns null.
/// </summary>
internal unsafe struct HWND__
{
}

internal unsafe struct LcLColor3f
{
    internal float R, G, B;
}

internal unsafe struct LcOpState
{
}

internal unsafe struct LcOpKernel
{
    internal int AppendedModels;
}

internal unsafe struct LcOpLightItem
{
    internal int Kind;
}

internal unsafe struct LcReSelectedLightChangedEvent
{
}

internal unsafe struct LcReRayTraceOnFailEvent
{
}

internal unsafe struct LcReMaterialIntopInterface
{
}

internal unsafe struct LcReLightTool
{
    internal bool GlyphEnabled;
    internal LcOpLightItem* Selected;
    internal LcOpState* State;
    internal LcReSelectedLightChangedEvent SelectedChanged;
}

internal unsafe struct LcReEnvironmentManager
{
    internal bool ProteinInitialized, ProteinShown, SkyIlluminationOn, DaylightSaving, UseAltitudeAndAzimuth;
    internal double Intensity, SkyIntensity, SkyHaze, SkyHorizonHeight, SkyHorizonBlur;
    internal double SunDiskScale, SunGlowIntensity, SunDiskIntensity;
    internal double Time, Azimuth, Altitude, Latitude, Longitude, TimeZoneOffset, NorthAngle;
    internal int Day, Month, Year;
    internal LcLColor3f FilterColor, SkyGroundColor, SkyNightColor;
}

internal unsafe struct LcReMaterialManager
{
    internal HWND__* Browser, EditorApp, EditorInfo, TextureEditor;
    internal bool EditorVisible, RenderGUIEnabled, BrowserFocused;
    internal LcReMaterialIntopInterface Intop;
}

internal unsafe struct LcReRapidRTRenderControl
{
    internal bool Started, Paused, Finished;
    internal LcOpRenderSettingRenderQuality Quality;
    internal LcReRayTraceOnFailEvent OnFail;
}

internal unsafe struct LcUNWFileVersion
{
    internal enum FileVersion
    {
    }
}

internal unsafe struct LcAccAggregateDocument
{
    internal int NumModels;
    internal char** ModelUrls;
    internal int AggregateVersion, NwfVersion;
    internal char* Url, Name, Description;
    internal bool IsPrivate;
    internal LcUNWFileVersion.FileVersion RequiredVersion;
}

internal unsafe struct LcAccInterface
{
}

internal static unsafe partial class Module1
{
    private static LcReEnvironmentManager* s_environment;
    private static LcReLightTool* s_lightTool;
    private static bool s_lightToolInitialised;
    private static LcAccAggregateDocument* s_aggregate;
    private static LcAccInterface* s_accInterface;

    internal static T* Allocate<T>() where T : unmanaged
    {
        byte* block = (byte*)Marshal.AllocHGlobal(sizeof(T));
        for (int i = 0; i < sizeof(T); i++)
        {
            block[i] = 0;
        }
        return (T*)block;
    }

    private static char* CopyString(char* old, char* value)
    {
        if (old != null)
        {
            Marshal.FreeHGlobal((IntPtr)old);
        }
        return value == null ? null : (char*)Marshal.StringToHGlobalUni(new string(value));
    }

    /// <summary>Tells the watchers of the main document that the source changes (before) or changed.</summary>
    internal static void Notify(object source, bool changing)
    {
        StateWatcher.Notify(Application.MainDocument, source, changing);
    }

    // The cloud interface and the last-loaded aggregate document, made from the main document's models.
    internal static LcAccInterface* akx()
    {
        return s_accInterface != null ? s_accInterface : (s_accInterface = Allocate<LcAccInterface>());
    }

    internal static LcAccAggregateDocument* alg()
    {
        if (s_aggregate == null && Application.MainDocument.Models.Count > 0)
        {
            LcAccAggregateDocument* doc = Allocate<LcAccAggregateDocument>();
            doc->NumModels = Application.MainDocument.Models.Count;
            doc->ModelUrls = (char**)Marshal.AllocHGlobal(doc->NumModels * sizeof(char*));
            int i = 0;
            foreach (Model model in Application.MainDocument.Models)
            {
                doc->ModelUrls[i++] = (char*)Marshal.StringToHGlobalUni(model.FileName);
            }
            s_aggregate = doc;
        }
        return s_aggregate;
    }

    internal static int ald(LcAccAggregateDocument* doc) { return doc->NumModels; }
    internal static char* alc(LcAccAggregateDocument* doc, int i) { return doc->ModelUrls[i]; }
    internal static int alb(LcAccAggregateDocument* doc) { return doc->AggregateVersion; }
    internal static void ala(LcAccAggregateDocument* doc, int version) { doc->AggregateVersion = version; }
    internal static void aky(LcAccAggregateDocument* doc, int version) { doc->NwfVersion = version; }
    internal static int ajv(LcAccAggregateDocument* doc) { return doc->NwfVersion; }
    internal static char* ajw(LcAccAggregateDocument* doc) { return doc->Url; }
    internal static void ajx(LcAccAggregateDocument* doc, char* url) { doc->Url = CopyString(doc->Url, url); }
    internal static char* ajy(LcAccAggregateDocument* doc) { return doc->Name; }
    internal static void ajz(LcAccAggregateDocument* doc, char* name) { doc->Name = CopyString(doc->Name, name); }
    internal static char* aka(LcAccAggregateDocument* doc) { return doc->Description; }
    internal static void akb(LcAccAggregateDocument* doc, char* description) { doc->Description = CopyString(doc->Description, description); }
    internal static bool akc(LcAccAggregateDocument* doc) { return doc->IsPrivate; }
    internal static void akd(LcAccAggregateDocument* doc, bool isPrivate) { doc->IsPrivate = isPrivate; }
    internal static LcUNWFileVersion.FileVersion ake(LcAccAggregateDocument* doc) { return doc->RequiredVersion; }
    internal static void akf(LcAccAggregateDocument* doc, LcUNWFileVersion.FileVersion version) { doc->RequiredVersion = version; }

    // Appends the aggregate's models to the kernel; nothing to append without a kernel, a document or models.
    internal static bool akv(LcAccInterface* accInterface, LcOpKernel* kernel, LcAccAggregateDocument* doc)
    {
        if (kernel == null || doc == null || doc->NumModels == 0)
        {
            return false;
        }
        kernel->AppendedModels += doc->NumModels;
        return true;
    }

    // The light tool.
    internal static void awk() { s_lightToolInitialised = true; }
    internal static void awj() { s_lightToolInitialised = false; }
    internal static bool awi() { return s_lightToolInitialised; }

    internal static void* awd()
    {
        return s_lightTool != null ? s_lightTool : (s_lightTool = Allocate<LcReLightTool>());
    }

    internal static void awh(LcReLightTool* tool, LcOpState* state) { tool->State = state; }

    internal static void awg(LcReLightTool* tool, LcOpState* state)
    {
        if (tool->State == state)
        {
            tool->State = null;
        }
    }

    internal static void awf(LcReLightTool* tool, LcOpLightItem* item)
    {
        tool->Selected = item;
        Notify((IntPtr)(&tool->SelectedChanged), false);
    }

    internal static void* awe(LcReLightTool* tool) { return tool->Selected; }
    internal static void awc(LcReLightTool* tool, bool enable) { tool->GlyphEnabled = enable; }
    internal static bool awb(LcReLightTool* tool) { return tool->GlyphEnabled; }
    internal static void* avo(LcReLightTool* tool) { return &tool->SelectedChanged; }

    // A new light goes into the lights element and becomes the selected light.
    private static void MakeLight(LcReLightTool* tool, int kind)
    {
        Notify(LcOpLightsElement.GetClass(), true);
        LcOpLightItem* item = Allocate<LcOpLightItem>();
        item->Kind = kind;
        Notify(LcOpLightsElement.GetClass(), false);
        awf(tool, item);
    }

    internal static void awa(LcReLightTool* tool) { MakeLight(tool, 1); }
    internal static void avz(LcReLightTool* tool) { MakeLight(tool, 2); }
    internal static void avy(LcReLightTool* tool) { MakeLight(tool, 3); }
    internal static void avx(LcReLightTool* tool) { MakeLight(tool, 4); }

    // The environment manager.
    internal static void* ayl()
    {
        return s_environment != null ? s_environment : (s_environment = Allocate<LcReEnvironmentManager>());
    }

    internal static void ayk(LcReEnvironmentManager* env, bool show, bool record) { env->ProteinShown = show; }
    internal static bool ayj(LcReEnvironmentManager* env) { return env->ProteinShown; }
    internal static void ayi(LcReEnvironmentManager* env) { env->ProteinInitialized = true; }
    internal static void ayh(LcReEnvironmentManager* env) { }
    internal static void ayg(LcReEnvironmentManager* env, double value, bool record) { env->Intensity = value; }
    internal static double ayf(LcReEnvironmentManager* env) { return env->Intensity; }
    internal static void aye(LcReEnvironmentManager* env, LcLColor3f* color, bool record) { env->FilterColor = *color; }
    internal static void ayc(LcReEnvironmentManager* env, bool on, bool record) { env->SkyIlluminationOn = on; }
    internal static bool ayb(LcReEnvironmentManager* env) { return env->SkyIlluminationOn; }
    internal static void aya(LcReEnvironmentManager* env, double value, bool record) { env->SkyIntensity = value; }
    internal static double axz(LcReEnvironmentManager* env) { return env->SkyIntensity; }
    internal static void axy(LcReEnvironmentManager* env, double value, bool record) { env->SkyHaze = value; }
    internal static double axx(LcReEnvironmentManager* env) { return env->SkyHaze; }
    internal static void axw(LcReEnvironmentManager* env, double value, bool record) { env->SkyHorizonHeight = value; }
    internal static double axv(LcReEnvironmentManager* env) { return env->SkyHorizonHeight; }
    internal static void axu(LcReEnvironmentManager* env, double value, bool record) { env->SkyHorizonBlur = value; }
    internal static double axt(LcReEnvironmentManager* env) { return env->SkyHorizonBlur; }
    internal static void axs(LcReEnvironmentManager* env, LcLColor3f* color, bool record) { env->SkyGroundColor = *color; }
    internal static void axq(LcReEnvironmentManager* env, LcLColor3f* color, bool record) { env->SkyNightColor = *color; }
    internal static void axo(LcReEnvironmentManager* env, double value, bool record) { env->SunDiskScale = value; }
    internal static double axn(LcReEnvironmentManager* env) { return env->SunDiskScale; }
    internal static void axm(LcReEnvironmentManager* env, double value, bool record) { env->SunGlowIntensity = value; }
    internal static double axl(LcReEnvironmentManager* env) { return env->SunGlowIntensity; }
    internal static void axk(LcReEnvironmentManager* env, double value, bool record) { env->SunDiskIntensity = value; }
    internal static double axj(LcReEnvironmentManager* env) { return env->SunDiskIntensity; }
    internal static void axi(LcReEnvironmentManager* env, int value, bool record) { env->Day = value; }
    internal static int axh(LcReEnvironmentManager* env) { return env->Day; }
    internal static void axg(LcReEnvironmentManager* env, int value, bool record) { env->Month = value; }
    internal static int axf(LcReEnvironmentManager* env) { return env->Month; }
    internal static void axe(LcReEnvironmentManager* env, int value, bool record) { env->Year = value; }
    internal static int axd(LcReEnvironmentManager* env) { return env->Year; }
    internal static void axc(LcReEnvironmentManager* env, double value, bool record) { env->Time = value; }
    internal static double axb(LcReEnvironmentManager* env) { return env->Time; }
    internal static void axa(LcReEnvironmentManager* env, bool value, bool record) { env->DaylightSaving = value; }
    internal static bool awz(LcReEnvironmentManager* env) { return env->DaylightSaving; }
    internal static void awy(LcReEnvironmentManager* env, bool value, bool record) { env->UseAltitudeAndAzimuth = value; }
    internal static bool awx(LcReEnvironmentManager* env) { return env->UseAltitudeAndAzimuth; }
    internal static void aww(LcReEnvironmentManager* env, double value, bool record) { env->Azimuth = value; }
    internal static double awv(LcReEnvironmentManager* env) { return env->Azimuth; }
    internal static void awu(LcReEnvironmentManager* env, double value, bool record) { env->Altitude = value; }
    internal static double awt(LcReEnvironmentManager* env) { return env->Altitude; }
    internal static void aws(LcReEnvironmentManager* env, double value, bool record) { env->Latitude = value; }
    internal static double awr(LcReEnvironmentManager* env) { return env->Latitude; }
    internal static void awq(LcReEnvironmentManager* env, double value, bool record) { env->Longitude = value; }
    internal static double awp(LcReEnvironmentManager* env) { return env->Longitude; }
    internal static void awo(LcReEnvironmentManager* env, double value, bool record) { env->TimeZoneOffset = value; }
    internal static double awn(LcReEnvironmentManager* env) { return env->TimeZoneOffset; }
    internal static void awm(LcReEnvironmentManager* env, double value, bool record) { env->NorthAngle = value; }
    internal static double awl(LcReEnvironmentManager* env) { return env->NorthAngle; }
}

internal static unsafe partial class NativeMethods
{
    private static LcReMaterialManager* s_materialManager;
    private static LcReRapidRTRenderControl* s_renderControl;
    private static char* s_dragFormat;

    // The material manager: the windows it opens are the parents' handles handed in.
    internal static LcReMaterialManager* MaterialManagerInstance()
    {
        return s_materialManager != null ? s_materialManager : (s_materialManager = Module1.Allocate<LcReMaterialManager>());
    }

    internal static LcReMaterialIntopInterface* MaterialManagerGetMaterialIntop(LcReMaterialManager* manager) { return &manager->Intop; }
    internal static void MaterialManagerCreateMaterialBrowser(LcReMaterialManager* manager, HWND__* parent, LcReMaterialIntopInterface* intop) { manager->Browser = parent; }

    internal static void MaterialManagerCreateMaterialEditor(LcReMaterialManager* manager, HWND__* appParent, HWND__* infoParent, LcReMaterialIntopInterface* intop)
    {
        manager->EditorApp = appParent;
        manager->EditorInfo = infoParent;
    }

    internal static void MaterialManagerResizeMaterialBrowserControl(LcReMaterialManager* manager, int left, int top, int width, int height) { }
    internal static void MaterialManagerResizeMaterialEditor(LcReMaterialManager* manager, int left, int top, int width, int height) { }

    // Showing needs an editor; the result tells whether there is one.
    internal static bool MaterialManagerShowEditor(LcReMaterialManager* manager, bool visible)
    {
        manager->EditorVisible = visible && manager->EditorApp != null;
        return manager->EditorApp != null;
    }

    internal static void MaterialManagerSetFocusOnMaterialBrowser(LcReMaterialManager* manager) { manager->BrowserFocused = manager->Browser != null; }

    internal static bool MaterialManagerCreateTextureEditor(LcReMaterialManager* manager, HWND__* window)
    {
        manager->TextureEditor = window;
        return window != null;
    }

    internal static bool MaterialManagerDestroyTextureEditor(LcReMaterialManager* manager)
    {
        bool existed = manager->TextureEditor != null;
        manager->TextureEditor = null;
        return existed;
    }

    internal static bool MaterialManagerResizeTextureEditor(LcReMaterialManager* manager, int left, int top, int width, int height) { return manager->TextureEditor != null; }
    internal static void MaterialManagerSetRenderGUIEnabled(LcReMaterialManager* manager, bool enabled) { manager->RenderGUIEnabled = enabled; }

    internal static char* MaterialManagerGetDragFormat(LcReMaterialManager* manager)
    {
        return s_dragFormat != null ? s_dragFormat : (s_dragFormat = (char*)Marshal.StringToHGlobalUni("LcReMaterial"));
    }

    // The render control: a render of an empty main document fails at once.
    internal static LcReRapidRTRenderControl* RenderControlInstance()
    {
        return s_renderControl != null ? s_renderControl : (s_renderControl = Module1.Allocate<LcReRapidRTRenderControl>());
    }

    internal static LcReRayTraceOnFailEvent* RenderControlGetReRayTraceOnFailEvent(LcReRapidRTRenderControl* control) { return &control->OnFail; }

    internal static void RenderControlStart(LcReRapidRTRenderControl* control)
    {
        control->Paused = false;
        control->Finished = false;
        control->Started = Application.MainDocument.Models.Count > 0;
        if (!control->Started)
        {
            Module1.Notify((IntPtr)(&control->OnFail), false);
        }
    }

    internal static void RenderControlPause(LcReRapidRTRenderControl* control) { control->Paused = control->Started; }
    internal static void RenderControlResume(LcReRapidRTRenderControl* control) { control->Paused = false; }

    internal static void RenderControlStop(LcReRapidRTRenderControl* control)
    {
        control->Finished = control->Started;
        control->Started = false;
        control->Paused = false;
    }

    internal static bool RenderControlIsPaused(LcReRapidRTRenderControl* control) { return control->Paused; }
    internal static bool RenderControlIsFinished(LcReRapidRTRenderControl* control) { return control->Finished; }

    internal static void RenderControlSetRenderQuality(LcReRapidRTRenderControl* control, LcOpRenderSettingRenderQuality quality)
    {
        Module1.Notify(LcOpRenderSettingElement.GetClass(), true);
        control->Quality = quality;
        Module1.Notify(LcOpRenderSettingElement.GetClass(), false);
    }

    internal static LcOpRenderSettingRenderQuality RenderControlGetRenderQuality(LcReRapidRTRenderControl* control) { return control->Quality; }

    /// <summary>Saves the (blank) rendered image as RapidRT.png in the temporary folder.</summary>
    internal static void RenderControlSaveImage(LcReRapidRTRenderControl* control)
    {
        using (Bitmap image = new Bitmap(320, 240))
        {
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(System.Drawing.Color.White);
            }
            image.Save(Path.Combine(Path.GetTempPath(), "RapidRT.png"), ImageFormat.Png);
        }
    }
}
