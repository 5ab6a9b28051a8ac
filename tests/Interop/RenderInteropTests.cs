/*
 * Tests of the render and cloud-document interop. The constructor runs for each test, writes a
 * placeholder model to a unique temporary path and installs a fresh Document as
 * Application.MainDocument. The collection attribute groups these tests with others that share the
 * main document, so xUnit does not run them in parallel with each other. Singletons reached
 * through Instance() carry state across calls within a test. Handlers on the static
 * RenderInteropExtensions events are removed before the test ends so they do not stay attached.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using Xunit;

namespace Tests.Interop
{
    // Jobs H and I: the render and cloud-document interop over the viewer's main document.
    [Collection("Application.MainDocument")]
    public class RenderInteropTests
    {
        /// <summary>
        /// A GUID in the name keeps test instances from sharing a file; the file is never deleted
        /// here.
        /// </summary>
        readonly string m_model = Path.Combine(Path.GetTempPath(), "interop-" + Guid.NewGuid().ToString("N") + ".ifc");

        public RenderInteropTests()
        {
            File.WriteAllText(m_model, "model");
            Application.MainDocument = new Document();
        }

        [Fact]
        public void ElementEventsAreRaisedThroughOneWatcherUntilTheLastHandlerLeaves()
        {
            int changing = 0, first = 0, second = 0;
            EventHandler<EventArgs> onChanging = (s, e) => changing++;
            EventHandler<SavedItemChangedEventArgs> onFirst = (s, e) => first++;
            EventHandler<SavedItemChangedEventArgs> onSecond = (s, e) => second++;
            RenderInteropExtensions.LightsElementChanging += onChanging;
            RenderInteropExtensions.LightsElementChanged += onFirst;
            RenderInteropExtensions.LightsElementChanged += onSecond;
            // While both LightsElementChanged handlers are attached, one light creation has to
            // reach each of them once.
            LcReLightTool.Instance().MakePointLight();
            RenderInteropExtensions.LightsElementChanged -= onFirst;
            LcReLightTool.Instance().MakeDistantLight();
            RenderInteropExtensions.LightsElementChanging -= onChanging;
            RenderInteropExtensions.LightsElementChanged -= onSecond;
            LcReLightTool.Instance().MakeWebLight();
            // changing saw the point and distant lights (2); first saw only the point light (1);
            // second saw the point and distant lights (2). The web light, made after every handler
            // left, is counted by none.
            Assert.Equal(new[] { 2, 1, 2 }, new[] { changing, first, second });
        }

        [Fact]
        public void EnvironmentValuesReadBack()
        {
            LcReEnvironmentManager environment = LcReEnvironmentManager.Instance();
            environment.SetSkyHaze(0.4);
            environment.SetSunDiskIntensity(3.5, false);
            environment.SetDay(21);
            environment.SetMonth(6);
            environment.SetYear(2024);
            environment.SetTime(13.5);
            environment.SetLatitude(51.5);
            environment.SetLongitude(-0.12);
            environment.SetSkyIlluminationOn(true);
            environment.SetSkyGroundColor(new Color(0.2, 0.3, 0.1));
            // Values are compared exactly, so each setter must store the number unchanged.
            Assert.Equal(new[] { 0.4, 3.5, 13.5, 51.5, -0.12 }, new[] { environment.GetSkyHaze(), environment.GetSunDiskIntensity(), environment.GetTime(), environment.GetLatitude(), environment.GetLongitude() });
            Assert.Equal(new[] { 21, 6, 2024 }, new[] { environment.GetDay(), environment.GetMonth(), environment.GetYear() });
            Assert.True(environment.GetSkyIlluminationOn());
            // A null colour is refused with ArgumentNullException rather than stored.
            Assert.Throws<ArgumentNullException>(() => environment.SetSkyNightColor(null));
        }

        [Fact]
        public void ANewLightBecomesTheSelectedOne()
        {
            int selected = 0;
            EventHandler<EventArgs> handler = (s, e) => selected++;
            RenderInteropExtensions.LightItemSelectedChanged += handler;
            LcReLightTool tool = LcReLightTool.Instance();
            tool.MakeSpotLight();
            Assert.NotNull(tool.GetSelectedLightItem());
            // Clearing the selection with null raises the event again: one count for the new spot
            // light becoming selected and one for this, giving 2.
            tool.SelectedLightChanged(null);
            RenderInteropExtensions.LightItemSelectedChanged -= handler;
            Assert.Null(tool.GetSelectedLightItem());
            Assert.Equal(2, selected);
        }

        [Fact]
        public void MaterialWindowsOpenOnTheHandlesGiven()
        {
            LcReMaterialManager materials = LcReMaterialManager.Instance();
            // The handles are plain nonzero numbers, not real windows.
            materials.CreateMaterialEditor(new IntPtr(2), new IntPtr(3), materials.GetMaterialIntop());
            Assert.True(materials.ShowEditor(true));
            Assert.True(materials.CreateTextureEditor(new IntPtr(4)));
            Assert.True(materials.DestroyTextureEditor());
            // Once the texture editor has been destroyed, a resize reports false.
            Assert.False(materials.ResizeTextureEditor(0, 0, 10, 10));
            Assert.Equal("LcReMaterial", materials.GetDragFormat());
            LcReMaterialIntopInterface disposed = materials.GetMaterialIntop();
            disposed.Dispose();
            // Passing an interop object after Dispose throws ArgumentException.
            Assert.Throws<ArgumentException>(() => materials.CreateMaterialBrowser(new IntPtr(1), disposed));
        }

        [Fact]
        public void RenderControlRunsPausesStopsAndSavesAnImage()
        {
            int failed = 0;
            EventHandler<EventArgs> handler = (s, e) => failed++;
            RenderInteropExtensions.RayTraceOnFail += handler;
            LcReRapidRTRenderControl render = LcReRapidRTRenderControl.Instance();
            // With no model open, Start raises RayTraceOnFail once. After OpenFile the second
            // Start raises nothing, so the count is still 1 at the end even though the handler
            // stays attached until after it.
            render.Start();
            Assert.Equal(1, failed);
            Application.MainDocument.OpenFile(m_model);
            render.Start();
            RenderInteropExtensions.RayTraceOnFail -= handler;
            render.Pause();
            Assert.True(render.IsPaused());
            render.Stop();
            Assert.True(render.IsFinished());
            render.SetRenderQuality((LcOpRenderSettingRenderQuality)2);
            Assert.Equal((LcOpRenderSettingRenderQuality)2, render.GetRenderQuality());
            // SaveImage writes to this fixed name in the temp folder; deleting it first makes the
            // length check prove this call wrote it.
            string image = Path.Combine(Path.GetTempPath(), "RapidRT.png");
            File.Delete(image);
            render.SaveImage();
            Assert.True(new FileInfo(image).Length > 0);
            Assert.Equal(1, failed);
        }

        [Fact]
        public void LastLoadedAggregateKeepsItsPropertiesAndAppends()
        {
            Application.MainDocument.OpenFile(m_model);
            LcAccAggregateDocument aggregate = LcAccAggregateDocument.LastLoaded();
            aggregate.Name = "Site";
            aggregate.Url = "urn:aggregate:1";
            aggregate.Description = "All models";
            aggregate.IsPrivate = true;
            aggregate.AggregateVersion = 3;
            aggregate.RequiredNwfFormatVersion = (LcUNWFileVersionFileVersion)7;
            // A second LastLoaded returns every value set above, so they are kept beyond the first
            // returned object.
            LcAccAggregateDocument again = LcAccAggregateDocument.LastLoaded();
            Assert.Equal(new[] { "Site", "urn:aggregate:1", "All models" }, new[] { again.Name, again.Url, again.Description });
            Assert.True(again.IsPrivate);
            Assert.Equal(3, again.AggregateVersion);
            Assert.Equal((LcUNWFileVersionFileVersion)7, again.RequiredNwfFormatVersion);
            Assert.True(again.GetNumModels() > 0);

            // Sixteen bytes of native memory with the first eight zeroed are wrapped as a borrowed
            // kernel; the block is not freed here.
            IntPtr native = Marshal.AllocHGlobal(16);
            Marshal.WriteInt64(native, 0);
            LcOpKernel kernel = LcOpKernel.InternalCreator(native, NativeHandleOwnership.Borrowed, null);
            Assert.True(LcAccInterface.Get().TryAppendAnonymousAggregate(kernel, again));
            Assert.False(LcAccInterface.Get().TryAppendAnonymousAggregate(null, again));
            kernel.Dispose();
            // After the kernel is disposed, passing it throws ArgumentException, while a null
            // kernel above only returns false.
            Assert.Throws<ArgumentException>(() => LcAccInterface.Get().TryAppendAnonymousAggregate(kernel, again));
        }
    }
}
