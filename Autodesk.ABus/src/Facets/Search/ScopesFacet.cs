using Autodesk.ABus.Infosets;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ABus.Facets.Search
{
    /// <summary>
    /// Facet containing an array of scopes that indicate the domain(s) that the resource was assigned.
    /// Order is not important, typically only one value, only overridable by IScopeInfo operations, updating scope.
    /// </summary>
    [Facet("acore.search.scopes")]
    public sealed class ScopesFacet : Facet, IScopeInfo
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
        public ScopesFacet(ResourceName about, string from) : base("acore.search.scopes", about, from)
        {
            ValidateConstructionData();
        }

        public ScopesFacet(JObject jsonObject) : base(jsonObject) { }

        #endregion

        #region Properties

        /// <summary>
        /// Collection of scopes that indicate the domain(s) that the resource was assigned.
        /// </summary>
        public IEnumerable<Scope> Scopes
        {
            // Each element is a scope's JSON text; it is parsed lazily, and again on each
            // enumeration.
            get { return (GetProperty<JArray>("scopes") ?? new JArray()).Select(x => Scope.FromString(x.Value<string>())); }
            set
            {
                JArray arr = new JArray();
                // There is no deduplication, unlike the access-info setter, so repeated scopes are
                // all stored.
                foreach (var scope in value)
                {
                    arr.Add(scope.ToString());
                }

                SetProperty("scopes", arr);
            }
        }

        #endregion

    }
}
