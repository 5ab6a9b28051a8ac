using Autodesk.ABus;
using Newtonsoft.Json;
using System;
using System.Runtime.Serialization;

namespace Autodesk.Bim360.Entities.Glue.V1
{
    /// <summary>
    /// A pointer from one design object to another file version, with Ref holding the path as
    /// written in the source file.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ModelDesignReference : IVersionedEntity, IModelDesignReference<Tuple<Guid, Guid>>
    {
        /// <summary>
        /// REF is the JSON key of Ref; the file id constants duplicate literals used directly on
        /// the attributes.
        /// </summary>
        private const string FILEID = "FileId", FILEVERSIONID = "FileVersionId", REF = "Ref", TYPE = "GlueModelDesignReference";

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
        /// The persistent FileId for this file. The FileId is persistent for all versions of a FileId, and so it can 
        /// be used to track the versions of this single file.
        /// </summary>
        [JsonProperty("FileId", Required = Required.Always)]
        public Guid? FileId { get; set; }

        /// <summary>
        /// Id of a specific version of the file
        /// </summary>
        [JsonProperty("FileVersionId", Required = Required.Always)]
        public Guid? FileVersionId { get; set; }

        /// <summary>
        /// Unique identifier, constructed from the FileId and FileVersionId
        /// </summary>
        public Tuple<Guid, Guid> Id => Tuple.Create(FileId.Value, FileVersionId.Value);

        /// <summary>
        /// Source of where this file is referenced from
        /// </summary>
        [JsonProperty(REF, Required = Required.Always)]
        public string Ref { get; set; }

        /// <summary>
        /// Both ids must be set; .Value throws on null.
        /// </summary>
        public ABus.V1.ModelDesignReference ToABusV1(Func<Tuple<Guid, Guid>, ResourceName> urnConverter)
        {
            return new ABus.V1.ModelDesignReference
            {
                Id = urnConverter(Tuple.Create(FileId.Value, FileVersionId.Value)),
                Ref = Ref
            };
        }

        /// <summary>
        /// Validation on both write and read keeps the ids distinct in either direction.
        /// </summary>
        [OnSerialized]
        private void VerifyOutputData(StreamingContext context)
        {
            ValidateFileGuidsDontMatch();
        }

        [OnDeserialized]
        private void VerifyInputData(StreamingContext context)
        {
            ValidateFileGuidsDontMatch();
        }

        /// <summary>
        /// Skipped when either id is missing; rejects only equal GUIDs.
        /// </summary>
        private void ValidateFileGuidsDontMatch()
        {
            if ((FileId.HasValue && FileVersionId.HasValue) && (FileId.Value == FileVersionId.Value))
            {
                throw new JsonSerializationException("Persistent file ID and versioned file ID should be different GUIDs");
            }
        }

        #region Examples
        /// <summary>
        /// Every get produces fresh random ids.
        /// </summary>
        public static ModelDesignReference Example
        {
            get
            {
                return new ModelDesignReference
                {
                    FileId = Guid.NewGuid(),
                    FileVersionId = Guid.NewGuid(),
                    Ref = @"d:\my designs\parts\file b.dwg"
                };
            }
        }
        #endregion
    }
}
