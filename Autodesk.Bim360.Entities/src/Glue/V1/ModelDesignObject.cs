using Autodesk.ABus;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Autodesk.Bim360.Entities.Glue.V1
{
	/// <summary>
	/// One design file version plus the file versions it references, keyed by the FileId and
	/// FileVersionId pair.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ModelDesignObject : IVersionedEntity, IModelDesignObject<Tuple<Guid, Guid>>
	{
		/// <summary>
		/// These names match the JSON keys; REFFROM, CONTENTTYPE and REFERENCES are used as
		/// property names.
		/// </summary>
		private const string FILEID = "FileId", FILEVERSIONID = "FileVersionId", REFFROM = "RefFrom", CONTENTTYPE = "ContentType", REFERENCES = "References", TYPE = "GlueModelDesignObject";

		/// <summary>
		/// References starts empty, so conversion and the XRef scans do not meet a null list unless
		/// one is assigned.
		/// </summary>
		public ModelDesignObject()
		{
			References = new List<ModelDesignReference>();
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
		/// Not to be used as a key, which is why it is not a a GUID.
		/// Windows allows "path names" longer than 256 characters, which violates two of the GUID key rules and can casue problems for SQL keys
		/// </summary>
		[JsonProperty(REFFROM, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
		public string RefFrom { get; set; }

        /// <summary>
        /// The content type of this design object (e.g. DWG, DGN, IFC, RVT, NWC, NWD).
        /// </summary>
        [JsonProperty(CONTENTTYPE, Required = Required.Always)]
        public string ContentType { get; set; }

        /// <summary>
        /// An optional collection of references (XREFs) to other design objects.
        /// </summary>
        [JsonProperty(REFERENCES, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public List<ModelDesignReference> References { get; set; }
        /// <summary>
        /// Explicit interface member returning the typed list as the interface's enumerable.
        /// </summary>
        IEnumerable<IModelDesignReference> IModelDesignObject.References => References;

        /// <summary>
        /// A null References throws here, because Select is called on it unguarded.
        /// </summary>
        public ABus.V1.ModelDesignObject ToABusV1(Func<Tuple<Guid, Guid>, ResourceName> urnConverter)
        {
            return new ABus.V1.ModelDesignObject
            {
                Id = urnConverter(Tuple.Create(FileId.Value, FileVersionId.Value)),
                RefFrom = RefFrom,
                ContentType = ContentType,
                References = new List<ABus.V1.ModelDesignReference>(References.Select(x => x.ToABusV1(urnConverter)))
            };
        }

        /// <summary>
        /// Newtonsoft calls ShouldSerializeReferences by naming convention, so an empty list is
        /// left out of the output.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
		public bool ShouldSerializeReferences()
		{
			// Both null and empty leave out the References key.
			return References != null && References.Any();
		}

        /// <summary>
        /// The check runs after writing, so bad ids throw after output has been produced.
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
        /// Equal GUIDs would make the persistent id and the version id indistinguishable; a missing
        /// id skips the check.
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
        /// Referenced ids are random and listed nowhere, so this object on its own would fail a
        /// graph's containment check.
        /// </summary>
        public static ModelDesignObject Example
		{
			get
			{
				return new ModelDesignObject
				{
					FileId = Guid.NewGuid(),
					FileVersionId = Guid.NewGuid(),
					RefFrom = @"d:\my designs\file a.dwg",
					ContentType = "dwg",
					References = new List<ModelDesignReference>
					{
						new ModelDesignReference
						{
							FileId = Guid.NewGuid(),
							FileVersionId = Guid.NewGuid(),
							Ref = @"d:\my designs\parts\file b.dwg"
						},
						new ModelDesignReference
						{
							FileId = Guid.NewGuid(),
							FileVersionId = Guid.NewGuid(),
							Ref = @"..\standards\file c.dwg"
						}
					}
				};
			}
		}

        #endregion
    }
}
