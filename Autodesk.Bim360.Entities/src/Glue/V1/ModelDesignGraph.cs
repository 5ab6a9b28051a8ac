/*
 * Describes one model as a graph of versioned design files: a root file named by a (FileId,
 * FileVersionId) pair, the design objects in the graph, and the cross-references between them.
 * XRefs gathers the distinct pairs that objects' References point at. The xref views and the
 * validation both read it. Json.NET callbacks run the same validation after writing and after
 * reading, so a graph whose root is absent or whose references point outside DesignObjects throws.
 * ToABusV1 maps the graph to the ABus shape, turning each id pair into a ResourceName through a
 * caller-supplied converter.
 */
using Autodesk.ABus;
using Autodesk.Bim360.Entities.Viewer.V1;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using ABusModelDesignGraph = Autodesk.Bim360.Entities.ABus.V1.ModelDesignGraph;

namespace Autodesk.Bim360.Entities.Glue.V1
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ModelDesignGraph : IVersionedEntity, IModelDesignGraph<Tuple<Guid, Guid>>
    {
        private const string ROOTFILEID = "RootFileId", ROOTFILEVERSIONID = "RootFileVersionId",
            ROOTSHEET = "RootSheet", DESIGNOBJECTS = "DesignObjects", TYPE = "GlueModelDesignGraph";

        public ModelDesignGraph()
        {
            // Starts with an empty list so a freshly built graph has a non-null DesignObjects
            // before any objects are added.
            DesignObjects = new List<ModelDesignObject>();
        }
        /// <summary>
        /// Define entity version
        /// </summary>
        [JsonProperty("Version", Required = Required.Always)]
        public int Version => 1;

        /// <summary>
        /// Defines object type
        /// </summary>
        [JsonProperty("Type", Required = Required.Always)]
        public string Type => TYPE;

        /// <summary>
        /// The drawing id, when combined with the drawing's versionId, provide a unique URI for the drawing's latest version.
        /// </summary>
        [JsonProperty(ROOTFILEID, Required = Required.Always)]
        public Guid? RootFileId { get; set; }

        /// <summary>
        /// Id of a specific version of the file
        /// </summary>
        [JsonProperty(ROOTFILEVERSIONID, Required = Required.Always)]
        public Guid? RootFileVersionId { get; set; }

        /// <summary>
        /// Unique identifier, constructed in part by the RootFileId and RootFileVersionId
        /// </summary>
        public Tuple<Guid, Guid> RootId => Tuple.Create(RootFileId.Value, RootFileVersionId.Value);


        /// <summary>
        /// The particular layout id within the design file that represents this object's (model instance's) particular configuration
        /// </summary>
        [JsonProperty(ROOTSHEET, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string RootSheet { get; set; }

        /// <summary>
        /// A collection of design objects (e.g. DWG, etc.) that comprise this ModelInstance
        /// </summary>
        [JsonProperty(DESIGNOBJECTS, Required = Required.Always)]
        public List<ModelDesignObject> DesignObjects { get; set; }
        IEnumerable<IModelDesignObject> IModelDesignGraph.DesignObjects => DesignObjects;

        /// <summary>
        /// The design object that matches the root file and its version
        /// </summary>
        public ModelDesignObject RootDesignObject => DesignObjects.First(x => x.FileId.HasValue && x.FileId.Equals(RootFileId) && x.FileVersionId.HasValue && x.FileVersionId.Equals(RootFileVersionId));

        /// <summary>
        /// An object counts as an xref when its (FileId, FileVersionId) pair appears in XRefs, and
        /// Tuple equality compares the GUIDs by value. Both ids must be set on every object, since
        /// .Value on an empty Guid? throws InvalidOperationException.
        /// </summary>
        public IEnumerable<ModelDesignObject> XRefDesignObjects => DesignObjects.Where(x => XRefs.Contains(Tuple.Create(x.FileId.Value, x.FileVersionId.Value)));

        /// <summary>
        /// In the Example graph this yields only the root object, because the root references both
        /// the parent and the peer.
        /// </summary>
        public IEnumerable<ModelDesignObject> NonXRefDesignObjects => DesignObjects.Where(x => !XRefs.Contains(Tuple.Create(x.FileId.Value, x.FileVersionId.Value)));

        /// <summary>
        /// Throws InvalidOperationException if either root id is null. The same urnConverter is
        /// passed to each design object, which also uses it for its references.
        /// </summary>
        public ABusModelDesignGraph ToABusV1(Func<Tuple<Guid, Guid>, ResourceName> urnConverter)
        {
            return new ABusModelDesignGraph
            {
                RootId = urnConverter(Tuple.Create(RootFileId.Value, RootFileVersionId.Value)),
                RootSheet = RootSheet,
                DesignObjects = new List<ABus.V1.ModelDesignObject>(DesignObjects.Select(x => x.ToABusV1(urnConverter)))
            };
        }

        #region Validation
        /// <summary>
        /// Recomputed on every access from all objects' References. References missing either id
        /// are skipped, and Distinct collapses a file version referenced from several objects into
        /// one pair.
        /// </summary>
        private IEnumerable<Tuple<Guid, Guid>> XRefs => DesignObjects.SelectMany(x => x.References).Where(x => x.FileId.HasValue && x.FileVersionId.HasValue).Select(x => Tuple.Create(x.FileId.Value, x.FileVersionId.Value)).Distinct();

        /// <summary>
        /// Runs after Json.NET has written the object, so a failure throws only after the output is
        /// produced.
        /// </summary>
        [OnSerialized]
        private void VerifyOutputData(StreamingContext context)
        {
            ValidateDesignObjectRelationships();
        }

        [OnDeserialized]
        private void VerifyInputData(StreamingContext context)
        {
            ValidateDesignObjectRelationships();
        }

        private void ValidateDesignObjectRelationships()
        {
            // A missing id skips this check, and identical GUIDs are rejected before the graph is
            // walked.
            if ((RootFileId.HasValue && RootFileVersionId.HasValue) && (RootFileId.Value == RootFileVersionId.Value))
            {
                throw new JsonSerializationException("Persistent file ID and versioned file ID should be different GUIDs");
            }

            // A null DesignObjects skips both graph checks, which would otherwise throw while
            // enumerating it.
            if (DesignObjects != null)
            {
                // Every referenced pair must also be a design object. For example, if the root
                // references (P, PV) but no object has FileId P and FileVersionId PV, Except
                // yields that one pair, Count is 1, and this throws. Objects lacking an id are
                // left out of the comparison set.
                if (XRefs.Except(DesignObjects.Where(x => x.FileId.HasValue && x.FileVersionId.HasValue).Select(x => Tuple.Create(x.FileId.Value, x.FileVersionId.Value))).Count() > 0)
                {
                    throw new JsonSerializationException("Not all references are contained within design object graph");
                }
                // This is the same match as RootDesignObject, but FirstOrDefault turns an absent
                // root into a serialization error instead of the InvalidOperationException that
                // First throws. If either root id is null, no object can match.
                if (DesignObjects.FirstOrDefault(x => x.FileId.HasValue && x.FileId.Equals(RootFileId) && x.FileVersionId.HasValue && x.FileVersionId.Equals(RootFileVersionId)) == null)
                {
                    throw new JsonSerializationException("Root Id not found in design object graph as first class design object (i.e. not a reference)");
                }
            }
        }
        #endregion

        #region Examples

        /// <summary>
        /// Builds a new graph with fresh GUIDs on every get. The root references the parent and
        /// peer, and both appear as design objects, so Except is empty and the first object matches
        /// the root pair.
        /// </summary>
        public static ModelDesignGraph Example
        {
            get
            {
                var rootFileId = Guid.NewGuid();
                var rootVersionId = Guid.NewGuid();

                var parentId = Guid.NewGuid();
                var parentVersionId = Guid.NewGuid();

                var peerId = Guid.NewGuid();
                var peerVersionId = Guid.NewGuid();

                return new ModelDesignGraph
                {
                    RootFileId = rootFileId,
                    RootFileVersionId = rootVersionId,
                    RootSheet = "Sheet2",
                    DesignObjects = new List<ModelDesignObject>
                    {
                    new ModelDesignObject
                    {
                        FileId = rootFileId,
                        FileVersionId = rootVersionId,
                        RefFrom = @"d:\my designs\file a.dwg",
                        ContentType = "dwg",
                        References = new List<ModelDesignReference>
                        {
                            new ModelDesignReference
                            {
                                FileId = parentId,
                                FileVersionId = parentVersionId,
                                Ref = @"d:\my designs\parts\file b.dwg"
                            },
                            new ModelDesignReference
                            {
                                FileId = peerId,
                                FileVersionId = peerVersionId,
                                Ref = @"..\standards\file c.dwg"
                            }
                        }
                    },
                    new ModelDesignObject
                    {
                        FileId = parentId,
                        FileVersionId = parentVersionId,
                        ContentType = "dwg"
                    },
                    new ModelDesignObject
                    {
                        FileId = peerId,
                        FileVersionId = peerVersionId,
                        ContentType = "dwg"
                    }
                    }
                };
            }
        }
        #endregion
    }
}
