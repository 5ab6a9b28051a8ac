/*
 * Facet registered under "acore.health". It carries no fields beyond the common about, from and
 * facet name.
 */
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets
{
    [Facet(FacetConstants.ACORE_HEALTH)]
    public sealed class HealthFacet : Facet
    {
        public HealthFacet(ResourceName about, string from) : base(FacetConstants.ACORE_HEALTH, about, from)
        {
        }

        public HealthFacet(JObject data) : base(data)
        {
        }
    }
}
