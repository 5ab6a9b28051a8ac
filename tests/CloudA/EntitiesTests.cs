/*
 * Tests the entity classes' JSON form with Newtonsoft.Json and their conversions between the Glue
 * V1, ABus V1 and Viewer V1 models. ToUrn and FromUrn map a pair of GUIDs to a resource name and
 * back, and are handed to the converters as the id mapping. RoundTrip serializes and deserializes
 * each converted value, so the assertions see only what survives JSON. Invalid objects are caught
 * by validation hooks, and Rejects unwraps their exception to check its type. The two aliases tell
 * apart the ABus and Glue classes that share the name ModelDesignGraph.
 */
using System;
using System.Linq;
using Autodesk.ABus;
using Autodesk.Bim360.Entities.Glue.V1;
using Autodesk.Bim360.Entities.Viewer;
using Autodesk.Bim360.Entities.Viewer.V1;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ABusGraph = Autodesk.Bim360.Entities.ABus.V1.ModelDesignGraph;
using GlueGraph = Autodesk.Bim360.Entities.Glue.V1.ModelDesignGraph;

namespace Tests.CloudA
{
    public class EntitiesTests
    {
        /// <summary>
        /// Example: ids (A, B) give urn:glue:fs.file:A?version=B, and FromUrn parses ResourceId and
        /// Version back into (A, B).
        /// </summary>
        static ResourceName ToUrn(Tuple<Guid, Guid> ids) => ResourceName.FromString("urn:glue:fs.file:" + ids.Item1 + "?version=" + ids.Item2);

        static Tuple<Guid, Guid> FromUrn(ResourceName urn) => Tuple.Create(Guid.Parse(urn.ResourceId), Guid.Parse(urn.Version));

        // The validation hooks are called through reflection, so their exceptions come wrapped.
        static void Rejects<E>(Action action) where E : Exception
        {
            // Both checks are exact: the outer exception must be TargetInvocationException and the
            // inner one exactly E, not a subclass.
            Assert.IsType<E>(Assert.Throws<System.Reflection.TargetInvocationException>(action).InnerException);
        }

        static T RoundTrip<T>(T value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

        [Fact]
        public void MergedModel_RoundTripsAndConvertsToABusAndViewerModels()
        {
            var merged = RestMergedModel.Example;
            var json = JsonConvert.SerializeObject(merged);
            // Serialize, read and serialize again must give the identical string, so no field is
            // lost or written differently.
            Assert.Equal(json, JsonConvert.SerializeObject(JsonConvert.DeserializeObject<RestMergedModel>(json)));
            Assert.Equal("Millimeter", JObject.Parse(json)["WorldUnits"]);

            // The second argument gives each model's file type, here always dwg.
            var abus = RoundTrip(merged.ToABusV1(ToUrn, ids => "dwg"));
            var model = merged.Models[0];
            Assert.Equal(ToUrn(Tuple.Create(merged.MergedModelId.Value, merged.MergedVersionId.Value)), abus.MergedUrn);
            Assert.Equal(ToUrn(Tuple.Create(model.ModelId.Value, model.VersionId.Value)), abus.Models[0].ModelDesignGraph.RootId);
            // The first model's hint units come through the conversion as Centimeter.
            Assert.Equal(UnitType.Centimeter, abus.Models[0].HintUnits);

            // The media function sees the id pair; only Item1, the model id, is used here.
            var viewer = RoundTrip(merged.ToViewerV1(t => "media/" + t.Item1));
            Assert.Equal(merged.MergedVersionId, viewer.AggregateId);
            Assert.Equal("media/" + model.ModelId, viewer.Models.Single().Media);
            Assert.Equal(model.InstanceId, viewer.Models.Single().InstanceId);

            merged.Models.Add(RestModelInstance.Example);
            // A second model sharing the first one's InstanceId is invalid, so serializing fails
            // inside the validation hook.
            merged.Models[1].InstanceId = merged.Models[0].InstanceId;
            Rejects<JsonSerializationException>(() => JsonConvert.SerializeObject(merged));
        }

        [Fact]
        public void DesignGraph_ConvertsToABusAndBack_AndRejectsGraphsWithMissingObjects()
        {
            var glue = GlueGraph.Example;
            var abus = RoundTrip(glue.ToABusV1(ToUrn));
            Assert.Equal(2, abus.XRefDesignObjects.Count());
            // The root alias is a backslash-separated path, and only its last part is compared.
            Assert.Equal("file a.dwg", abus.RootDesignObject.Alias.Split('\\').Last());

            // Converting back must restore the root id, the design object ids and the root's
            // reference order.
            var back = RoundTrip(abus.ToGlueV1(FromUrn));
            Assert.Equal(glue.RootId, back.RootId);
            Assert.Equal(glue.DesignObjects.Select(o => o.Id), back.DesignObjects.Select(o => o.Id));
            Assert.Equal(glue.RootDesignObject.References.Select(r => r.Ref), back.RootDesignObject.References.Select(r => r.Ref));

            var missingReference = JObject.FromObject(ABusGraph.Example);
            ((JArray)missingReference["designObjects"]).RemoveAt(2);
            Rejects<JsonSerializationException>(() => missingReference.ToObject<ABusGraph>());

            var missingRoot = JObject.FromObject(GlueGraph.Example);
            // A fresh GUID as root id names a root that is not among the design objects.
            missingRoot["RootFileId"] = Guid.NewGuid();
            Rejects<JsonSerializationException>(() => missingRoot.ToObject<GlueGraph>());
        }

        [Fact]
        public void CommonCamera_RoundTrips_AndReadingChecksOptionalSetsAndDirections()
        {
            var json = JsonConvert.SerializeObject(CommonCamera.Example);
            var camera = JsonConvert.DeserializeObject<CommonCamera>(json);
            Assert.Equal(json, JsonConvert.SerializeObject(camera));
            // The enum is written by name.
            Assert.Equal("Constrained", JObject.Parse(json)["NearDistanceType"]);

            var halfSet = JObject.Parse(json);
            // FarDistance is removed while the rest stays, so a half-given optional set is refused
            // on reading.
            halfSet.Remove("FarDistance");
            Rejects<ApplicationException>(() => halfSet.ToObject<CommonCamera>());

            var zeroDirection = JObject.Parse(json);
            // A zero-length view direction is refused as well.
            zeroDirection["ViewDirection"] = JToken.FromObject(new Direction3D(0, 0, 0));
            Rejects<ApplicationException>(() => zeroDirection.ToObject<CommonCamera>());
        }

        [Fact]
        public void AggregateModelDefinition_LeavesOutDefaultUnits_AndReadsUnitsByNameOrNumber()
        {
            var definition = AggregateModelDefinition.Example;
            Assert.Equal("Micrometer", JObject.FromObject(definition)["WorldUnits"]);
            definition.WorldUnits = UnitType.Meter;
            // Meter is left out of the JSON entirely, while Micrometer is written by name.
            Assert.Null(JObject.FromObject(definition)["WorldUnits"]);

            // Units are read from a lower-case name here and from the integer value on the next
            // line.
            var instance = JsonConvert.DeserializeObject<ModelInstance>("{\"Version\":1,\"Type\":\"ModelInstance\",\"Media\":\"m\",\"Units\":\"centimeter\"}");
            Assert.Equal(UnitType.Centimeter, instance.Units);
            Assert.Equal(UnitType.Meter, JsonConvert.DeserializeObject<ModelInstance>("{\"Version\":1,\"Type\":\"ModelInstance\",\"Media\":\"m\",\"Units\":" + (int)UnitType.Meter + "}").Units);

            // A definition without models is refused when serialized.
            definition.Models.Clear();
            Rejects<JsonSerializationException>(() => JsonConvert.SerializeObject(definition));
        }
    }
}
