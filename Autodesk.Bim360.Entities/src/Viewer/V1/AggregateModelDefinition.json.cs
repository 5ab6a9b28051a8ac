/*
 * Describes a set of model instances to be combined, adding an optional aggregate id and world
 * units to the world settings inherited from AggregateModelShared. When it is written to JSON, it
 * requires at least one model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Autodesk.Bim360.Entities.Internals;

namespace Autodesk.Bim360.Entities.Viewer.V1
{
    [JsonObject(MemberSerialization.OptIn)]
    public class AggregateModelDefinition : AggregateModelShared, IVersionedEntity
    {
        private const string AGGREGATEID = "AggregateId";
        private const string TYPE = "AggregateModelDefinition";

        [JsonProperty("Version", Required = Required.Always)]
        public int Version => 1;

        [JsonProperty("Type", Required = Required.Always)]
        public string Type => TYPE;

        [JsonProperty(AGGREGATEID, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Guid? AggregateId { get; set; }

        /// <summary>
        /// Both null and Meter are left out when writing, so a reader cannot tell an unset unit
        /// from an explicit Meter from the JSON alone.
        /// </summary>
        [DefaultValue(UnitType.Meter)]
        [JsonConverter(typeof(UnitTypeConverter))]
        [JsonProperty(WORLDUNITS, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public UnitType? WorldUnits { get; set; }

        /// <summary>
        /// Must be present in JSON; the constructor starts it empty, and the check below rejects an
        /// empty list only when writing, not when reading.
        /// </summary>
        [JsonProperty(MODELS, Required = Required.Always)]
        public List<ModelInstance> Models { get; set; }

        public AggregateModelDefinition()
        {
            Models = new List<ModelInstance>();
        }
        
        /// <summary>
        /// Runs after the JSON has been written, so serializing an aggregate with no models throws
        /// only once output exists.
        /// </summary>
        [OnSerialized]
        void ValidateAtleastOneModel(StreamingContext context)
        {
            if (!Models.Any())
            {
                throw new JsonSerializationException("Models collection is empty");
            }
        }

        /// <summary>
        /// AggregateId comes from Guid.NewGuid, so each read of Example yields a different id.
        /// </summary>
        public static AggregateModelDefinition Example => new AggregateModelDefinition
        {
            Models = new List<ModelInstance>()
            {
                new ModelInstance()
                {
                    Media = @"c:\my_media_path\my_media_file.ext"
                }
            },
            AggregateId = Guid.NewGuid(),
            WorldUnits = UnitType.Micrometer,
            WorldFrontDirection = new Direction3D()
            {
                X = 1,
                Y = 2,
                Z = 3
            },
            WorldUpDirection = new Direction3D()
            {
                X = 4,
                Y = 5,
                Z = 6
            },
            WorldNorthDirection = new Direction3D()
            {
                X = 7,
                Y = 8,
                Z = 9
            },
        };
    }
}
