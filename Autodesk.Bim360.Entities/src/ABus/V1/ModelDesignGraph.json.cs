/*
 * Holds a design graph: a list of design objects, one of which is the root named by RootId, and
 * each object may list references to others by id. After every JSON write and read,
 * ValidateDesignObjectRelationships checks two things: each non-null reference id must name an
 * object in the list, and the root must be among the objects. If either check fails it throws
 * JsonSerializationException. XRefs gathers the referenced ids and is used to split DesignObjects
 * into referenced and unreferenced sets. ToGlueV1 maps the graph to the Glue V1 shape, passing the
 * root and every object through one caller-supplied converter from ResourceName to a pair of
 * Guids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Autodesk.Bim360.Entities.Internals;
using Newtonsoft.Json;
using Autodesk.ABus;
using TwoGuids = System.Tuple<System.Guid, System.Guid>;

namespace Autodesk.Bim360.Entities.ABus.V1
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ModelDesignGraph : IVersionedEntity, IModelDesignGraph<ResourceName>, IModelDesignGraph
    {
        private const string ROOTID = "rootId";
        private const string ROOTSHEET = "rootSheet";
        private const string DESIGNOBJECTS = "designObjects";
        private const string TYPE = "ABusModelDesignGraph";

        public ModelDesignGraph()
        {
            // Starts empty, so a freshly built graph has a non-null list; JSON input must still
            // supply designObjects because it is marked Required.Always.
            DesignObjects = new List<ModelDesignObject>();
        }

        [JsonProperty("Version", Required = Required.Default)]
        public int Version => 1;

        [JsonProperty("Type", Required = Required.Default)]
        public string Type => TYPE;

        [JsonProperty(ROOTSHEET, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string RootSheet { get; set; }

        [JsonProperty(DESIGNOBJECTS, Required = Required.Always)]
        public List<ModelDesignObject> DesignObjects { get; set; }

        IEnumerable<IModelDesignObject> IModelDesignGraph.DesignObjects => DesignObjects;

        /// <summary>
        /// First throws InvalidOperationException when no object has the root's id; a deserialized
        /// graph has already passed that check.
        /// </summary>
        public ModelDesignObject RootDesignObject => DesignObjects.First(x => x.Id.Equals(RootId));

        //
        // Helper function to convert to the older Glue V1 format
        //
        public Glue.V1.ModelDesignGraph ToGlueV1(Func<ResourceName, TwoGuids> urnConverter)
        {
            // Item1 becomes the file id and Item2 the file version id, the same order used for
            // every object and reference converted below.
            TwoGuids rootUrn = urnConverter(RootId);
            // Create the Glue V1 design graph
            return new Glue.V1.ModelDesignGraph
            {
                RootFileId = rootUrn.Item1,
                RootFileVersionId = rootUrn.Item2,
                RootSheet = RootSheet,
                DesignObjects = new List<Glue.V1.ModelDesignObject>(DesignObjects.Select(x => x.ToGlueV1(urnConverter)))
            };
        }

        [JsonConverter(typeof(ResourceNameConverter))]
        [JsonProperty(ROOTID, Required = Required.Always)]
        public ResourceName RootId { get; set;}

        /// <summary>
        /// In the Example, A references B and C, so this yields B and C, while NonXRefDesignObjects
        /// yields only A.
        /// </summary>
        public IEnumerable<ModelDesignObject> XRefDesignObjects => DesignObjects.Where(x => XRefs.Contains(x.Id));

        public IEnumerable<ModelDesignObject> NonXRefDesignObjects => DesignObjects.Where(x => !XRefs.Contains(x.Id));

        /// <summary>
        /// Re-evaluated on every use: it flattens all references, drops those without an Id and
        /// removes duplicates by ResourceName equality, so two objects that both reference B give
        /// one entry.
        /// </summary>
        private IEnumerable<ResourceName> XRefs => DesignObjects.SelectMany(x => x.References).Where(x => x.Id != null).Select(x => x.Id).Distinct();

        /// <summary>
        /// Runs after the object has been written, so an invalid graph throws only once its JSON
        /// has been produced.
        /// </summary>
        [OnSerialized]
        void VerifyOutputData(StreamingContext context)
        {
            ValidateDesignObjectRelationships();
        }

        [OnDeserialized]
        void VerifyInputData(StreamingContext context)
        {
            ValidateDesignObjectRelationships();
        }

        private void ValidateDesignObjectRelationships()
        {
            if (DesignObjects != null)
            {
                // Any referenced id left after removing the ids of the listed objects points
                // outside the graph; for example, a reference to D with only A, B and C listed
                // leaves D and fails.
                if (XRefs.Except(DesignObjects.Where(x => x.Id != null).Select(x => x.Id)).Count() != 0)
                {
                    throw new JsonSerializationException("Not all references are contained within design object graph");
                }
                // The root must be a listed object itself; appearing only as a reference target
                // does not count.
                if (DesignObjects.FirstOrDefault(x => x.Id.Equals(RootId)) == null)
                {
                    throw new JsonSerializationException("Root Id not found in design object graph as first class design object (i.e. not a reference)");
                }
            }
        }

        /// <summary>
        /// Satisfies both validation rules: root A is listed, and its references B and C are listed
        /// as objects too.
        /// </summary>
        public static ModelDesignGraph Example => new ModelDesignGraph
        {
            RootId = ResourceName.FromString("urn:jalranix.glue:fs.file:file-A-id"),
            RootSheet = "Sheet2",
            DesignObjects = new List<ModelDesignObject>
            {
                new ModelDesignObject
                {
                    Id = ResourceName.FromString("urn:jalranix.glue:fs.file:file-A-id"),
                    RefFrom = @"d:\my designs\file a.dwg",
                    ContentType = "dwg",
                    References = new List<ModelDesignReference> {
                        new ModelDesignReference {
                            Id = ResourceName.FromString("urn:jalranix.glue:fs.file:file-B-id"),
                            Ref = @"d:\my designs\parts\file b.dwg"
                        },
                        new ModelDesignReference {
                            Id = ResourceName.FromString("urn:jalranix.glue:fs.file:file-C-id"),
                            Ref = @"..\standards\file c.dwg"
                        }
                    }
                },
                new ModelDesignObject
                {
                    Id = ResourceName.FromString("urn:jalranix.glue:fs.file:file-B-id"),
                    ContentType = "dwg"
                },
                new ModelDesignObject
                {
                    Id = ResourceName.FromString("urn:jalranix.glue:fs.file:file-C-id"),
                    ContentType = "dwg"
                }
            } 
        };
    }
}
