/*
 * Attaches a project name to a caller-supplied resource, storing it under the facet's name key.
 */
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets.Wkrn
{
    [Facet("acore.wkrn.project")]
    public sealed class ProjectFacet : Facet
    {
        public ProjectFacet(ResourceName about, string from) : base("acore.wkrn.project", about, from) { }

        public ProjectFacet(JObject data) : base(data) { }

        public string Name
        {
            get => GetProperty<string>("name");
            set => SetProperty("name", value);
        }
    }
}
