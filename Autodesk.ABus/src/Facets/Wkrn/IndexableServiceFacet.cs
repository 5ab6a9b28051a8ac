/*
 * Describes a service whose resources are indexable, under one fixed wildcard resource name. The
 * service name and a list of root resource names are stored as facet properties, and each root is
 * stored and read back in its string form.
 */
using Autodesk.ABus.Infosets;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ABus.Facets.Wkrn
{
    [Facet("acore.wkrn.indexable-service")]
    public class IndexableServiceFacet : Facet
    {
        /// <summary>
        /// Key under which the roots array is stored in the facet.
        /// </summary>
        const string ROOTS = "INDEXABLE_ROOTS";
        public IndexableServiceFacet(string from) : base("acore.wkrn.indexable-service", new ResourceName("jalranix.wkrn", "acore.services.indexable", "*"), from)
        {

        }

        public IndexableServiceFacet(JObject data) : base(data) { }

        public string Service
        {
            get { return GetProperty<string>("service"); }
            set { SetProperty("service", value); }
        }

        public List<ResourceName> Roots
        {
            // Builds a new list on each read, so changes to the returned list are not kept until
            // Roots is assigned; a missing key gives an empty list.
            get { return (GetProperty<JArray>(ROOTS) ?? new JArray()).Select(x => ResourceName.FromString(x.Value<string>())).ToList(); }
            set
            {
                JArray arr = new JArray();
                foreach (var name in value)
                {
                    arr.Add(name.ToString());
                }

                SetProperty(ROOTS, arr);
            }
        }
    }
}
