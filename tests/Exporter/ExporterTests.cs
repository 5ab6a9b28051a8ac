/*
 * Runs the PelvoTor23 exporter on a sample document and checks the JSON scene it writes. The
 * checks cover top-level groups, geometry, shared instances, links, materials, properties, class
 * names, views, grids, timing output, module start-up state, cancellation and skipped elements.
 * Export loads the document, exports it to a temp file with a TestProgress and parses the file
 * back, and the SceneJson helpers query the result. The extern alias keeps this assembly's types
 * apart from the other exporter's. The shared "Exporter" collection keeps these tests from running
 * in parallel with PelvoTorExportTests.
 */
extern alias pelvotor23;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using Xunit;
using PelvoTor23 = pelvotor23::PelvoTor23;
using static Tests.Exporter.SceneJson;

namespace Tests.Exporter
{
    /// <summary>
    /// SetProgress stores the last value it is given, and GetKeepGoing returns KeepGoing. A test
    /// that starts with KeepGoing false therefore makes the exporter see a cancel.
    /// </summary>
    class TestProgress : PelvoTor23.RevitProgress
    {
        public bool KeepGoing = true;
        public double Progress;
        public override void SetProgressLabel(string str) { }
        public override void SetProgress(double val) => Progress = val;
        public override void SetKeepGoing(bool going) => KeepGoing = going;
        public override bool GetKeepGoing() => KeepGoing;
        /// <summary>
        /// Sub-operation begin and end are accepted and ignored, and the char* message is never
        /// read.
        /// </summary>
        public override unsafe void BeginSubOp(float percent, char* msg) { }
        public override void EndSubOp() { }
    }

    /// <summary>Exports the sample model through PelvoTor23's entry and reads the written scene.</summary>
    [Collection("Exporter")]
    public class PelvoTor23ExportTests
    {

        /// <summary>
        /// Each call writes to a new file from GetTempFileName and parses it whole. model defaults
        /// to SceneJson.Sample, and the warnings the export returns come back through the out
        /// parameter.
        /// </summary>
        static JObject Export(TestProgress progress, out IList<PelvoTor23.RevitWarning> warnings, bool disableInstancing = false, string model = null)
        {
            var output = Path.GetTempFileName();
            warnings = PelvoTor23.Exporter.Export(Document.Load(model ?? SceneJson.Sample), output, progress, disableInstancing);
            return JObject.Parse(File.ReadAllText(output));
        }

        static JObject Export() => Export(new TestProgress(), out _);


        [Fact]
        public void ExportWritesOneGroupPerElementOfTheView()
        {
            var names = Export()["children"].Select(c => (string)c["name"]).ToList();
            // The two doors share a type name, so that name appears twice, once per element group.
            Assert.Equal(new[] { "Generic - 200mm", "Generic 300mm", "0915 x 2134mm", "0915 x 2134mm", "linked.json", "Office 101" }, names);
        }

        [Fact]
        public void RoomVolumeIsParsedFromItsGeometryAndHidden()
        {
            var room = Top(Export(), "Office 101");
            // The room is exported but marked hidden, and its geometry still carries triangles.
            Assert.True((bool)room["hidden"]);
            Assert.Equal(12, Geometry(room).Sum(g => (int)g["triangles"]));
        }

        [Fact]
        public void LinkWhoseFileIsGoneIsLeftUnloadedAndTheRestIsExported()
        {
            // The link names a fresh Guid file, so no such file exists. The wall is still
            // exported, and the link adds no group.
            var scene = Export(new TestProgress(), out _, model: Model(@"{""elements"": [
                {""id"": 1, ""kind"": ""RevitLinkInstance"", ""name"": ""gone"", ""category"": ""RVT Links"", ""link"": """ + Guid.NewGuid() + @".json""},
                {""id"": 2, ""kind"": ""Wall"", ""name"": ""W"", ""category"": ""Walls"", ""solids"": [{""min"": [0, 0, 0], ""max"": [1, 1, 1]}]},
                {""id"": 3, ""kind"": ""View3D"", ""name"": ""{3D}""}]}"));
            Assert.Equal(new[] { "W" }, scene["children"].Select(c => (string)c["name"]));
        }

        [Fact]
        public void SharedSymbolGeometryIsWrittenOnce()
        {
            var geometry = Export()["children"].Where(c => (string)c["name"] == "0915 x 2134mm").SelectMany(Geometry).ToList();
            // Two door groups give two geometry entries, but both carry the same handle, so the
            // shared symbol's mesh is written once.
            Assert.Equal(2, geometry.Count);
            Assert.Single(geometry.Select(g => (long)g["handle"]).Distinct());
            Assert.Equal(12, (int)geometry[0]["triangles"]);
        }

        [Fact]
        public void DisableInstancingWalksEveryInstanceOnItsOwn()
        {
            IEnumerable<long> DoorGeometry(JObject scene) =>
                scene["children"].Where(c => (string)c["name"] == "0915 x 2134mm").SelectMany(Geometry).Select(g => (long)g["handle"]);
            Assert.Single(DoorGeometry(Export()).Distinct());
            // With disableInstancing the same two doors give two distinct handles.
            Assert.Equal(2, DoorGeometry(Export(new TestProgress(), out _, disableInstancing: true)).Distinct().Count());
        }

        [Fact]
        public void LinkedModelIsExportedAndLinkedCadIsLeftOut()
        {
            var scene = Export();
            // Brick Wall is found inside the linked.json group, while no group named site.dwg
            // appears anywhere in the scene.
            Assert.Contains(Groups(Top(scene, "linked.json")), g => (string)g["name"] == "Brick Wall");
            Assert.DoesNotContain(Groups(scene), g => (string)g["name"] == "site.dwg");
        }

        [Fact]
        public void GeometryCarriesTheMaterialOfItsFaces()
        {
            var scene = Export();
            var wallMaterial = Attribute(Geometry(Top(scene, "Generic - 200mm")).First(), "material");
            Assert.Equal("Concrete", (string)wallMaterial["name"]);
            // Diffuse red is 128 on a 0 to 255 scale, stored as a fraction of about 0.501961. The
            // last argument compares to 6 decimal places.
            Assert.Equal(128 / 255.0, (double)wallMaterial["diffuse"][0], 6);
            var door = scene["children"].First(c => (string)c["name"] == "0915 x 2134mm");
            Assert.Equal("Oak", (string)Attribute(Geometry(door).First(), "material")["name"]);
        }

        [Fact]
        public void ElementPropertiesUrlGuidAndRoomAreAttached()
        {
            var scene = Export();
            var wall = Top(scene, "Generic - 200mm");
            // Attribute(token, kind, name) picks a properties tab by its name. Comments sits on
            // Element Properties, and Name sits on Element.
            Assert.Equal("North wall", (string)Attribute(wall, "properties", "Element Properties")["properties"]["Comments"]);
            Assert.Equal("Generic - 200mm", (string)Attribute(wall, "properties", "Element")["properties"]["Name"]);
            Assert.Equal("https://example.com/walls/north", (string)Attribute(wall, "urls")["URL"]);
            Assert.Equal("sample-00000064", (string)Attribute(wall, "guid")["value"]);
            var door = scene["children"].First(c => (string)c["name"] == "0915 x 2134mm");
            // The door gets a Room tab that names the room it is in.
            Assert.Equal("Office 101", (string)Attribute(door, "properties", "Room")["properties"]["Name"]);
        }

        [Fact]
        public void BoundParametersAndIfcParametersGoOnTheirOwnTabs()
        {
            var wall = Top(Export(), "Generic - 200mm");
            Assert.Equal("1 hr", (string)Attribute(wall, "properties", "Custom Parameters")["properties"]["Fire Rating"]);
            Assert.Equal("True", (string)Attribute(wall, "properties", "Pset_WallCommon")["properties"]["IsExternal"]);
            // Fire Rating is only on the Custom Parameters tab; it is not repeated on Element
            // Properties.
            Assert.Null(Attribute(wall, "properties", "Element Properties")["properties"]["Fire Rating"]);
        }

        [Fact]
        public void ClassNameJoinsCategoryFamilyAndType()
        {
            Assert.Equal("Walls: Basic Wall: Generic - 200mm", (string)Top(Export(), "Generic - 200mm")["class"]);
        }

        [Fact]
        public void SavedViewHasSixSectionPlanesAndARefusedViewIsAWarning()
        {
            var scene = Export(new TestProgress(), out var warnings);
            var view = Attribute(scene, "view", "{3D}");
            // The {3D} view carries six section planes. The Site view is refused, leaves no view
            // attribute, and produces the only warning, whose message ends in a newline.
            Assert.Equal(6, view["sectionPlanes"].Count());
            Assert.Null(Attribute(scene, "view", "Site"));
            Assert.Equal("Failed to convert view #401 (View3D \"Site\")\n", warnings.Single().GetMessage());
        }

        [Fact]
        public void LevelsAndGridsBecomeTheGridSystem()
        {
            var grids = Attribute(Export(), "gridSystem");
            // Each child is listed as kind plus name, levels first and then grids. The third
            // child, grid A, spans 0 to 10.
            Assert.Equal(new[] { "gridLevel Level 1", "gridLevel Level 2", "gridLine A", "gridLine 1" },
                grids["children"].Select(g => $"{g["kind"]} {g["name"]}"));
            Assert.Equal(new[] { 0.0, 10.0 }, grids["children"][2]["extents"].Select(v => (double)v));
        }

        [Fact]
        public void ExportIsTimed()
        {
            // Printed captures what the export prints, and the line starts with the timing tag and
            // the document name.
            Assert.StartsWith("TIMING: Export sample - ", Printed(() => Export()));
        }

        [Fact]
        public void ModuleStartUpCountsTheLoadAndArmsTheUnloadHandler()
        {
            Export();
            // Export runs first so the module has started. Its non-public static fields are then
            // read by reflection and must be 1, true and 1.
            var module = typeof(PelvoTor23.Exporter).Assembly.GetType("Module1");
            object Field(string name) => module.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
            Assert.Equal(1, Field("adx"));
            Assert.Equal(true, Field("isInitialised"));
            Assert.Equal(1, Field("unloadHandlerState"));
        }

        [Fact]
        public void CancelStopsTheExport()
        {
            // With KeepGoing false the exporter writes no children, yet progress is still driven
            // to 1.0.
            var progress = new TestProgress { KeepGoing = false };
            var scene = Export(progress, out _);
            Assert.Null(scene["children"]);
            Assert.Equal(1.0, progress.Progress);
        }

        [Fact]
        public unsafe void ElementTheHostCannotFindIsSkipped()
        {
            // The context is built directly on the sample document with an empty group list, and
            // 9999 names no element in it.
            var context = new PelvoTor23.ExportContext(Document.Load(Sample), null, new List<PelvoTor23.GroupTree>(), null, false, false);
            Assert.Equal(RenderNodeAction.Skip, context.OnElementBegin(new ElementId(9999)));
            // OnElementEnd is still called for the skipped id, pairing it with the begin.
            context.OnElementEnd(new ElementId(9999));
        }

        [Fact]
        public void DocumentWithoutA3DViewIsAWarningAndTheRestIsWritten()
        {
            // The document holds only a Level, so there is no 3D view. A warning is returned, and
            // the grid system is still written with Ground.
            var scene = Export(new TestProgress(), out var warnings, model: Model(@"{""elements"": [
                {""id"": 1, ""kind"": ""Level"", ""name"": ""Ground"", ""category"": ""Levels""}]}"));
            Assert.Equal("No 3D view to export", warnings.Single().GetMessage());
            Assert.Equal("Ground", (string)Attribute(scene, "gridSystem")["children"].Single()["name"]);
        }
    }
}
