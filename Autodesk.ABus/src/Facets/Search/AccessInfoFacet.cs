using Autodesk.ABus.Infosets;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ABus.Facets.Search
{
    /// <summary>
    /// Facet containing information about the Access Control List (ACL) of the original resource, which the access-info facet points to.
    /// </summary>
    [Facet("acore.search.access-info")]
    public sealed class AccessInfoFacet : Facet, IAccessInfo
    {
        #region Constructors

        /// <summary>
        /// Constructor using named parameters
        /// </summary>
        /// <param name="about">
        /// Resource name this facet describes
        /// </param>
        /// <param name="from">
        /// Optional. Service that created this facet.
        ///</param>
        public AccessInfoFacet(ResourceName about, string from) : base("acore.search.access-info", about, from)
        {
            // Runs after the base constructor has stored the facet name, resource name and source.
            ValidateConstructionData();
        }

        public AccessInfoFacet(JObject jsonObject) : base(jsonObject)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the list of AccessDefs contained within this Facet.
        /// </summary>
        public IEnumerable<AccessDef> AccessInfos
        {
            get
            {
                // Each stored element is itself a JSON string that is parsed again on every
                // enumeration; an empty string element becomes a null entry.
                return (GetProperty<JArray>("accessInfo") ?? new JArray()).Select(x => AccessDef.FromJson(x.Value<string>()));
            }

            set
            {
                JArray acl = new JArray();
                // The hash set removes duplicate ACL entries, using AccessDef's JSON-text
                // equality; order after deduplication is not guaranteed.
                foreach (var v in new HashSet<AccessDef>(value))
                {
                    acl.Add(v.ToJson());
                }

                SetProperty("accessInfo", acl);
            }
        }

        /// <summary>
        /// True for public resources, false otherwise
        /// </summary>
        public bool IsPublic
        {
            // A missing key reads as false, so resources are non-public unless the flag was set.
            get { return GetProperty<bool>("security-type"); }
            set { SetProperty("security-type", value); }
        }

        /// <summary>
        /// Returns the authorization system type for the resource.
        /// All matching AccessDefs would have been based on this authorization system type.
        /// The same authorization system type is used when computing the ACE key of any other Access Def for the same resource.
        /// </summary>
        public string AuthorizationSystemType
        {
            get { return GetProperty<string>("authorization-system"); }
            set { SetProperty("authorization-system", value); }
        }

        #endregion
    }
}
