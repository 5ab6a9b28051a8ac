/*
 * Holds service and root strings for a facet whose about resource is fixed to one wildcard name.
 * Both properties read and write facet keys directly.
 */
using Autodesk.ABus.Infosets;
using Newtonsoft.Json.Linq;
using System.Linq;

namespace Autodesk.ABus.Facets.Wkrn
{
    [Facet("acore.wkrn.MDM-service")]
    public sealed class MDMFacet : Facet
    {
        /// <summary>
        /// The about resource is fixed, so instances differ only by creator and properties.
        /// </summary>
        public MDMFacet(string from) : base("acore.wkrn.MDM-service", new ResourceName("jalranix.wkrn", "acore.services.mdm", "*"), from)
        {

        }

        public MDMFacet(JObject data) : base(data) { }

        public string Service
        {
            get { return GetProperty<string>("service"); }
            set { SetProperty("service", value); }
        }

        public string Root
        {
            get { return GetProperty<string>(ROOT); }
            set { SetProperty(ROOT, value); }
        }
    }
}
