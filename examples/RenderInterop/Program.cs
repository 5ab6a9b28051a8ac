/*
 * Writes a small model file to the temp folder, installs a fresh main document and subscribes to
 * four render-interop events so raised ones print in order. Each render-interop object is fetched
 * through a static accessor (Instance, Get or LastLoaded), set through its methods and properties,
 * then read back in a printed line. The render control is started once before the model is opened
 * and again after, then paused, resumed, stopped and asked to save an image. Last, a native buffer
 * is wrapped as a kernel and used to append the aggregate document.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

// Does the viewer's part for the render and cloud-document interop: opens a model in the main
// document, then drives the render interop classes and prints what reads back.
internal static class Program
{
    private static void Main()
    {
        string model = Path.Combine(Path.GetTempPath(), "RenderInterop.ifc");
        File.WriteAllText(model, "model");
        Application.MainDocument = new Document();

        // The handlers are attached before any calls, so events from later steps print between the
        // result lines.
        RenderInteropExtensions.LightsElementChanged += (s, e) => Console.WriteLine("event: LightsElementChanged");
        RenderInteropExtensions.LightItemSelectedChanged += (s, e) => Console.WriteLine("event: LightItemSelectedChanged");
        RenderInteropExtensions.RenderSettingElementChanged += (s, e) => Console.WriteLine("event: RenderSettingElementChanged");
        RenderInteropExtensions.RayTraceOnFail += (s, e) => Console.WriteLine("event: RayTraceOnFail");

        LcReEnvironmentManager environment = LcReEnvironmentManager.Instance();
        // Each value set here is read back by its getter below, so the printed line shows what the
        // environment kept.
        environment.SetSkyHaze(0.4);
        environment.SetSunDiskScale(2.5);
        environment.SetDay(21);
        environment.SetMonth(6);
        environment.SetYear(2024);
        environment.SetLatitude(51.5);
        environment.SetLongitude(-0.12);
        environment.SetSkyGroundColor(new Color(0.2, 0.3, 0.1));
        Console.WriteLine("environment: haze " + environment.GetSkyHaze() + ", sun disk " + environment.GetSunDiskScale()
            + ", date " + environment.GetYear() + "-" + environment.GetMonth() + "-" + environment.GetDay()
            + ", location " + environment.GetLatitude() + " " + environment.GetLongitude());

        LcReLightTool lightTool = LcReLightTool.Instance();
        lightTool.MakeSpotLight();
        Console.WriteLine("selected light: " + (lightTool.GetSelectedLightItem() != null));

        LcReMaterialManager materials = LcReMaterialManager.Instance();
        materials.CreateMaterialBrowser(new IntPtr(1), materials.GetMaterialIntop());
        materials.CreateMaterialEditor(new IntPtr(2), new IntPtr(3), null);
        Console.WriteLine("material editor shown: " + materials.ShowEditor(true) + ", texture editor: "
            + materials.CreateTextureEditor(new IntPtr(4)) + ", drag format " + materials.GetDragFormat());

        LcReRapidRTRenderControl render = LcReRapidRTRenderControl.Instance();
        // This first Start runs before any model is open; the second runs after OpenFile, so the
        // output covers both cases.
        render.Start();
        Application.MainDocument.OpenFile(model);
        // Quality is set before the second Start and printed back as an int while paused.
        render.SetRenderQuality((LcOpRenderSettingRenderQuality)2);
        render.Start();
        render.Pause();
        Console.WriteLine("render paused: " + render.IsPaused() + ", quality " + (int)render.GetRenderQuality());
        render.Resume();
        render.Stop();
        render.SaveImage();
        // The saved image is looked for as RapidRT.png in the temp folder.
        Console.WriteLine("render finished: " + render.IsFinished() + ", image " + File.Exists(Path.Combine(Path.GetTempPath(), "RapidRT.png")));

        LcAccAggregateDocument aggregate = LcAccAggregateDocument.LastLoaded();
        aggregate.Name = "Site aggregate";
        aggregate.Url = "urn:aggregate:1";
        aggregate.IsPrivate = true;
        Console.WriteLine("aggregate: " + aggregate.Name + ", " + aggregate.Url + ", private " + aggregate.IsPrivate
            + ", " + aggregate.GetNumModels() + " model(s): " + aggregate.GetModelUrl(0));
        // AllocHGlobal leaves memory uninitialised, so WriteInt64 zeroes the first eight bytes
        // before the pointer is wrapped.
        IntPtr nativeKernel = Marshal.AllocHGlobal(16);
        Marshal.WriteInt64(nativeKernel, 0);
        LcOpKernel kernel = LcOpKernel.InternalCreator(nativeKernel, NativeHandleOwnership.Borrowed, null);
        Console.WriteLine("appended: " + LcAccInterface.Get().TryAppendAnonymousAggregate(kernel, aggregate));
    }
}
