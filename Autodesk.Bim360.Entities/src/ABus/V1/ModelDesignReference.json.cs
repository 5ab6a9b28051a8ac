/*
 * Holds one outgoing reference from a design object: the path text as written in the source and,
 * optionally, the id of the referenced design object. It also converts itself to the Glue V1
 * reference shape.
 */
using System;
using Autodesk.Bim360.Entities.Internals;
using Autodesk.Bim360.Entities;
using Newtonsoft.Json;
using Autodesk.ABus;
using TwoGuids = System.Tuple<System.Guid, System.Guid>;

namespace Autodesk.Bim360.Entities.ABus.V1
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ModelDesignReference : IVersionedEntity, IModelDesignReference<ResourceName>, IModelDesignReference
    {
        private const string ID = "id";
        private const string REF = "ref";
        private const string TYPE = "ABusModelDesignReference";

        [JsonProperty("Version", Required = Required.Default)]
        public int Version => 1;

        [JsonProperty("Type", Required = Required.Default)]
        public string Type => TYPE;

        [JsonProperty(REF, Required = Required.Always)]
        public string Ref { get; set;}

        /// <summary>
        /// Optional; ModelDesignGraph skips references without an Id when it collects and validates
        /// referenced ids.
        /// </summary>
        [JsonConverter(typeof(ResourceNameConverter))]
        [JsonProperty(ID, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public ResourceName Id { get; set; }

        public Glue.V1.ModelDesignReference ToGlueV1(Func<ResourceName, TwoGuids> urnConverter)
        {
            // Id is passed to the converter as it is, so the converter receives null for a
            // reference that was read without an id.
            TwoGuids idUrn = urnConverter(Id);

            return new Glue.V1.ModelDesignReference
            {
                FileId = idUrn.Item1,
                FileVersionId = idUrn.Item2,
                Ref = Ref
            };
        }

        // More sample data

        public static ModelDesignReference Example => new ModelDesignReference
        {
            Id = ResourceName.FromString("urn:jalranix.glue:fs.file:file-A-id"),
            Ref = @"d:\my designs\parts\file a.dwg"
        };
    }
}
