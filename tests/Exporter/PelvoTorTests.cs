/*
 * Runs the PelvoTor exporter, which loads the model itself from a path, and checks the JSON scene
 * it writes. The checks cover level layers and views, IFC entity geometry and storeys, shared
 * symbol content, links, material and property tabs, class names, grids, selection sets, warnings
 * raised on opening, cancellation and timing. Export passes a path, a temp output file and an
 * optional progress handle to PelvoTor.Exporter.Export and parses the result. ExportIfc copies the
 * same sample to sample.ifc so that it is read as IFC entities. Several tests instead build
 * ElementInfo, GroupTree, ItemLookup, NwProperties or element objects directly to check one step
 * of the export.
 */
extern alias pelvotor;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using pelvotor::PelvoTor;
using PelvoTor = pelvotor::PelvoTor;
using Xunit;
using static Tests.Exporter.SceneJson;

namespace Tests.Exporter
{
    /// <summary>Exports the sample model through PelvoTor's loader, as a model and as IFC entities.</summary>
    [Collection("Exporter")]
    public class PelvoTorExportTests
    {
        /// <summary>
        /// progress defaults to no handle. Passing a handle from SceneWriter.Nwc.New lets a test
        /// request a cancel and read the label back.
        /// </summary>
        static JObject Export(string model, out IList<string> warnings, IntPtr progress = default)
        {
            var output = Path.GetTempFileName();
            warnings = PelvoTor.Exporter.Export(model, output, progress);
            return JObject.Parse(File.ReadAllText(output));
        }

        static JObject Export() => Export(Sample, out _);

        static JObject ExportIfc()
        {
            // This fixed name in the temp folder is overwritten on each call, and the shared
            // Exporter collection keeps two tests from writing it at once. Only the extension
            // differs from Export(), and that is what switches the loader to IFC entities.
            var ifc = Path.Combine(Path.GetTempPath(), "sample.ifc");
            File.Copy(Sample, ifc, true);
            return Export(ifc, out _);
        }

        static JToken Level1(JObject scene) => Top(scene, "Level 1");

        [Fact]
        public void ExportPlacesElementsOnTheLayersOfTheirLevelsInTheCreatedView()
        {
            var scene = Export();
            // Elements are grouped under their level's layer, with a "(no level)" group first.
            // Level 1 is flagged as a layer and holds one group per category, in the order Walls,
            // Floors, Doors.
            Assert.Equal(new[] { "(no level)", "Level 1" }, scene["children"].Select(c => (string)c["name"]));
            Assert.True((bool)Level1(scene)["layer"]);
            Assert.Equal(new[] { "Walls", "Floors", "Doors" }, Level1(scene)["children"].Select(c => (string)c["name"]));
            // Exactly two view attributes are written.
            Assert.Equal(2, scene["attributes"].Count(a => (string)a["kind"] == "view"));
        }

        [Fact]
        public void IfcEntityGeometryIsTriangulatedByMaterial()
        {
            var wall = Named(ExportIfc(), "Generic - 200mm");
            // The wall has a single geometry entry holding 12 triangles and the Concrete material.
            Assert.Equal(12, Geometry(wall).Sum(g => (int)g["triangles"]));
            Assert.Equal("Concrete", (string)Attribute(Geometry(wall).Single(), "material")["name"]);
        }

        [Fact]
        public void RepeatedSymbolsShareTheirExportedContent()
        {
            // The two door instances match on class, and their geometry shares one handle.
            var doors = Groups(Level1(Export())).Where(g => (string)g["class"] == "IfcDoor: 0915 x 2134mm").ToList();
            Assert.Equal(2, doors.Count);
            Assert.Single(doors.SelectMany(Geometry).Select(g => (long)g["handle"]).Distinct());
        }

        [Fact]
        public void LinkedModelsAreLeftOut()
        {
            // PelvoTor23 exports linked.json with Brick Wall inside it, but this loader leaves
            // linked models out.
            Assert.DoesNotContain(Groups(Export()), g => (string)g["name"] == "Brick Wall");
        }

        [Fact]
        public void MaterialsCarryTheirStructuralParameters()
        {
            var geometry = Geometry(Named(Export(), "Generic - 200mm")).Single();
            // The structural parameters sit on the geometry's properties, not on the element.
            var props = Attribute(geometry, "properties")["properties"];
            Assert.Equal("Concrete", (string)props["Structural Class"]);
            Assert.Equal(4000.0, (double)props["Compressive Strength"]);
        }

        [Fact]
        public void PropertySetsGoOnTheirTabsAndTheTypeOnItsOwn()
        {
            var wall = Named(ExportIfc(), "Generic - 200mm");
            Assert.Equal("True", (string)Attribute(wall, "properties", "Pset_WallCommon")["properties"]["IsExternal"]);
            // In IFC mode the Pset property is only on its own tab, not also on the IFC tab under
            // a dotted name. The type's name is on the IFC Type tab.
            Assert.Null(Attribute(wall, "properties", "IFC")["properties"]["Pset_WallCommon.IsExternal"]);
            Assert.Equal("Generic - 200mm", (string)Attribute(wall, "properties", "IFC Type")["properties"]["IfcName"]);
        }

        [Fact]
        public void ClassNameIsTheIfcClassAndTheType()
        {
            // Under Level 1 the Walls group holds one Type group, whose single child carries the
            // IFC class and the type name.
            var wallType = Named(Level1(Export()), "Walls")["children"].Single();
            Assert.Equal("Type", (string)wallType["class"]);
            Assert.Equal("IfcWall: Generic - 200mm", (string)wallType["children"].Single()["class"]);
        }

        [Fact]
        public void ElementWhoseTypeHasNoCategoryTakesItsOwn()
        {
            // The type has no category, so the wall reports its own, Walls.
            var doc = Document.Load(Model(@"{""elements"": [
                {""id"": 1, ""kind"": ""ElementType"", ""name"": ""Plain""},
                {""id"": 2, ""kind"": ""Wall"", ""name"": ""W"", ""category"": ""Walls"", ""type"": 1}]}"));
            Assert.Equal("Walls", new ElementInfo(doc.GetElement(new ElementId(2))).GetCategory());
        }

        [Fact]
        public void ViewsAreConvertedAndARefusedOneIsAWarning()
        {
            var scene = Export(Sample, out var warnings);
            Assert.Contains("{3D}", scene["attributes"].Where(a => (string)a["kind"] == "view").Select(a => (string)a["name"]));
            // Warnings here are plain strings, and this message has no trailing newline, unlike
            // the PelvoTor23 warning.
            Assert.Contains("Failed to convert view #401 (View3D \"Site\")", warnings);
        }

        [Fact]
        public void LevelsAndGridsFormTheGridSystem()
        {
            var grids = Attribute(Export(), "gridSystem");
            // Only names are written, levels first and then grids A and 1.
            Assert.Equal(new[] { "Level 1", "Level 2", "A", "1" }, grids["children"].Select(g => (string)g["name"]));
        }

        [Fact]
        public void IfcEntitiesAreHeldByTheirStoreysInOrderOfElevation()
        {
            var building = Top(ExportIfc(), "sample");
            // Under the sample building the storeys come in order of elevation, followed by Office
            // 101. The wall sits in the first storey, Level 1.
            Assert.Equal(new[] { "Level 1", "Level 2", "Office 101" }, building["children"].Select(c => (string)c["name"]));
            Assert.Contains(Groups(building["children"][0]), g => (string)g["name"] == "Generic - 200mm");
        }

        [Fact]
        public void ElementsJoinTheSelectionSetsOfTheirContainerAndSystems()
        {
            var scene = Export();
            // The Level 1 container set lists each element by name, so the two doors appear twice.
            // Envelope holds only the 200mm wall.
            Assert.Equal(new[] { "Generic - 200mm", "Generic 300mm", "0915 x 2134mm", "0915 x 2134mm" },
                Attribute(scene, "selectionSet", "IFC/Containers/Level 1")["nodes"].Select(n => (string)n));
            Assert.Equal(new[] { "Generic - 200mm" }, Attribute(scene, "selectionSet", "IFC/Systems/Envelope")["nodes"].Select(n => (string)n));
            // The IFC folder from the IFC export has Containers and Systems children, in that
            // order.
            var folder = Attribute(ExportIfc(), "folder", "IFC");
            Assert.Equal(new[] { "Containers", "Systems" }, folder["children"].Select(c => (string)c["name"]));
        }

        [Fact]
        public unsafe void LastStoreyOfANameIsFound()
        {
            // Both levels carry IfcName Storey in the IFC parameter group, so a lookup by that
            // name has two candidates.
            var doc = Document.Load(Model(@"{""elements"": [
                {""id"": 1, ""kind"": ""Level"", ""name"": ""L1"", ""category"": ""Levels"", ""parameters"": [{""name"": ""IfcName"", ""value"": ""Storey"", ""group"": ""autodesk.parameter.group:ifc-1.0.0""}]},
                {""id"": 2, ""kind"": ""Level"", ""name"": ""L2"", ""category"": ""Levels"", ""parameters"": [{""name"": ""IfcName"", ""value"": ""Storey"", ""group"": ""autodesk.parameter.group:ifc-1.0.0""}]}]}"));
            var parameters = new LcIFCRCEParameters();
            using (var states = new StateDictionary())
            {
                // Begin sets up the states with a new progress handle and the parameters before
                // any GroupTree is built. The groups and the lookup are built inside the using
                // block, before the states are disposed.
                ExporterStates.Begin(states, new RevitLoadProgress((LcNwcProgress__Handle*)SceneWriter.Nwc.New("progress")), &parameters);
                var groups = new[] { 1, 2 }.Select(i => new GroupTree(doc.GetElement(new ElementId(i)), GroupTreeType.LayerTree)).ToList();
                // Assert.Same checks reference identity, so Find must return the second group
                // object itself: the last storey of a name wins.
                Assert.Same(groups[1], new ItemLookup(doc, groups).Find("Storey"));
            }
        }

        [Fact]
        public void FailuresOnOpeningBecomeWarningsAndErrorsDoNotStopTheLoad()
        {
            Export(Sample, out var warnings);
            // The sample's first warning comes from opening the file.
            Assert.Equal("Wall is slightly off axis", warnings[0]);
            // An error-severity failure comes back as a warning and the load goes on, so the wall
            // W is still in the scene.
            var scene = Export(Model(@"{""failures"": [{""severity"": ""error"", ""message"": ""Elements cannot be joined""}],
                ""elements"": [{""id"": 1, ""kind"": ""ViewFamilyType"", ""name"": ""3D"", ""family"": ""3D""},
                {""id"": 2, ""kind"": ""Wall"", ""name"": ""W"", ""category"": ""Walls"", ""solids"": [{""min"": [0, 0, 0], ""max"": [1, 1, 1]}]}]}"), out warnings);
            Assert.Equal(new[] { "Elements cannot be joined" }, warnings);
            Assert.Contains(Groups(scene), g => (string)g["name"] == "W");
        }

        [Fact]
        public void CancelFromTheProgressBarStopsTheExport()
        {
            var progress = SceneWriter.Nwc.New("progress");
            // Setting cancel before the export makes it write no children. The label the export
            // set can still be read from the handle afterwards.
            SceneWriter.Nwc.Set(progress, "cancel", true);
            var scene = Export(Sample, out _, progress);
            Assert.Null(scene["children"]);
            Assert.Equal("Exporting sample", (string)SceneWriter.Nwc.Get(progress).Values["label"]);
        }

        [Fact]
        public void LoadIsTimed()
        {
            // The load is timed under the model file name, sample.json.
            Assert.StartsWith("TIMING: Load sample.json - ", Printed(() => Export()));
        }

        [Fact]
        public void BracketedPropertySetNamesGoOnTheirTabs()
        {
            var scene = Export(Model(@"{""elements"": [
                {""id"": 1, ""kind"": ""ViewFamilyType"", ""name"": ""3D"", ""family"": ""3D""},
                {""id"": 2, ""kind"": ""Wall"", ""name"": ""W"", ""category"": ""Walls"", ""solids"": [{""min"": [0, 0, 0], ""max"": [1, 1, 1]}],
                 ""parameters"": [{""name"": ""FireRating[Pset_WallCommon]"", ""value"": ""EI60"", ""group"": ""autodesk.parameter.group:ifc-1.0.0""}]}]}"), out _);
            var wall = Named(scene, "W");
            Assert.Equal("EI60", (string)Attribute(wall, "properties", "Pset_WallCommon")["properties"]["FireRating"]);
            Assert.Null(Attribute(wall, "properties", "Element Properties"));
        }

        [Fact]
        public unsafe void ClonedPropertyKeepsItsOwnValue()
        {
            var props = new NwProperties(false);
            props.AddProperty("IfcName", "Wall", GroupTypeId.Ifc);
            var clone = props.GetValue("IfcName").Clone();
            // The clone's m_data is read as a pointer to an 8-byte handle, and the value under
            // that handle is overwritten. The original still reads Wall, so changing the clone
            // does not reach it.
            SceneWriter.Nwc.Set((IntPtr)(*(long*)clone.m_data), "value", "Changed");
            Assert.Equal("Wall", props.GetStringValue("IfcName"));
        }

        [Fact]
        public void InstanceOfATypeHoldingInstancesKeepsOneRepresentation()
        {
            var doc = Document.Load(Sample);
            // The geometry of sample element 200 becomes the type's geometry.
            var nested = doc.GetElement(new ElementId(200)).get_Geometry(new Options()).ToList();
            var type = new TypeElement(40, "t", "IfcDoorType", 1);
            type.SetGeometry(nested);
            var door = new ConsumerElement(200, "d", "IfcDoor", 1, false, eHiddenObjectOption.Default);
            door.SetGeometry(type, Transform.Identity);
            // Placing the door with the identity transform yields exactly one visual.
            Assert.Single(door.GetVisuals());
        }
    }
}
