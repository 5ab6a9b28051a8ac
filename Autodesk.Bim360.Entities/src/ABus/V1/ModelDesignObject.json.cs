/*
 * Describes one design file by its id, an optional source path, a content type and its outgoing
 * references, and derives a file-name alias from these values. MakeAlias builds the name and
 * throws when its extension disagrees with ContentType. It runs once after each deserialization to
 * reject bad input early. It runs again, lazily and cached, on the first read of Alias. ToGlueV1
 * converts the object and each of its references through the same caller-supplied id converter.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.IO;
using Autodesk.Bim360.Entities.Internals;
using Autodesk.ABus;
using TwoGuids = System.Tuple<System.Guid, System.Guid>;

namespace Autodesk.Bim360.Entities.ABus.V1
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ModelDesignObject : IVersionedEntity, IModelDesignObject<ResourceName>, IModelDesignObject
    {
        private const string ID = "id";
        private const string REFFROM = "refFrom";
        private const string CONTENTTYPE = "contentType";
        private const string REFERENCES = "references";
        private const string TYPE = "ABusModelDesignObject";

        [JsonProperty("Version", Required = Required.Default)]
        public int Version => 1;

        [JsonProperty("Type", Required = Required.Default)]
        public string Type => TYPE;

        [JsonConverter(typeof(ResourceNameConverter))]
        [JsonProperty(ID, Required = Required.Always)]
        public ResourceName Id { get; set; }

        [JsonProperty(REFFROM, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string RefFrom { get; set; }

        [JsonProperty(CONTENTTYPE, Required = Required.Always)]
        public string ContentType { get; set; }

        [JsonProperty(REFERENCES, Required = Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public List<ModelDesignReference> References { get; set; }

        /// <summary>
        /// Newtonsoft calls this by naming convention, so references is written only when the list
        /// is non-null and non-empty.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public bool ShouldSerializeReferences()
        {
            return (References != null) && (References.Any());
        }

        IEnumerable<IModelDesignReference> IModelDesignObject.References => References;

        /// <summary>
        /// Caches the first computed alias; once Alias has been read, later changes to RefFrom, Id
        /// or ContentType do not change it.
        /// </summary>
        readonly Lazy<string> lazyAlias;

        public ModelDesignObject()
        {
            References = new List<ModelDesignReference>();

            lazyAlias = new Lazy<string>(MakeAlias);
        }

        public string Alias => lazyAlias.Value;

        public Glue.V1.ModelDesignObject ToGlueV1(Func<ResourceName, TwoGuids> urnConverter)
        {
            TwoGuids idUrn = urnConverter(Id);

            // Create the glue V1 design object
            return new Glue.V1.ModelDesignObject
            {
                FileId = idUrn.Item1,
                FileVersionId = idUrn.Item2,
                RefFrom = RefFrom,
                ContentType = ContentType,
                References = new List<Glue.V1.ModelDesignReference>(References.Select(x => x.ToGlueV1(urnConverter)))
            };
        }

        private string MakeAlias()
        {
            string alias = RefFrom;

            if(String.IsNullOrEmpty(alias)) {
                // With no source path, the alias is a hash of the id string plus the content type;
                // for example, a hash string h and "dwg" give h.dwg.
                alias = Path.ChangeExtension(StringHash.GetHashString(Id.ToString()), ContentType);
            }
            else {
                // Keeps only the file name, so "d:\my designs\file a.dwg" becomes "file a.dwg"
                // where backslash is a path separator.
                alias = Path.GetFileName(alias);
                // An existing extension is kept as it is, so a mismatched one is not replaced and
                // is caught by the check below.
                if (!Path.HasExtension(alias))
                    alias = Path.ChangeExtension(alias, ContentType);
            }

            // The comparison ignores case: "file a.DWG" passes with ContentType dwg, while "file
            // a.dxf" throws.
            if (!alias.EndsWith("." + ContentType, StringComparison.OrdinalIgnoreCase))
            {
                throw new ApplicationException("RefFrom " + RefFrom + " for URN " + Id + " does not match ContentType " + ContentType);
            }

            return alias;
        }

        /// <summary>
        /// The result is discarded and the lazy cache is not filled, so the alias is computed again
        /// on the first read of Alias.
        /// </summary>
        [OnDeserialized]
        void CheckAlias(StreamingContext context)
        {
            // make an alias to check it throws
            MakeAlias();
        }

        public static ModelDesignObject Example => new ModelDesignObject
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
        };
    }
}
