/*
 * Describes a registered service under one fixed wildcard resource name, storing its name,
 * service, version and a list of connection resource names as facet properties. The connections
 * are stored as strings and parsed back into ResourceName values on each read.
 */
using Autodesk.ABus.Infosets;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ABus.Facets.Wkrn
{
    [Facet("acore.wkrn.service")]
    public sealed class ServiceFacet : Facet
    {
        const string CONNECTIONS = "connections";
        /// <summary>
        /// All instances share the same about resource, so they differ only by creator and
        /// properties.
        /// </summary>
        public ServiceFacet(string from) : base("acore.wkrn.service", new ResourceName("jalranix.wkrn", "acore.services", "*"), from)
        {

        }

        public ServiceFacet(JObject data) : base(data) { }

        public string Name
        {
            get { return GetProperty<string>("name"); }
            set { SetProperty("name", value); }
        }

        public List<ResourceName> Connections
        {
            // Returns a fresh list on each read, so changes to it are lost until Connections is
            // assigned again; an absent key yields an empty list.
            get { return (GetProperty<JArray>(CONNECTIONS) ?? new JArray()).Select(x => ResourceName.FromString(x.Value<string>())).ToList(); }
            set
            {
                JArray arr = new JArray();
                foreach (var name in value)
                {
                    // Each name is stored in its string form, which is the form the getter passes
                    // to ResourceName.FromString.
                    arr.Add(name.ToString());
                }

                SetProperty(CONNECTIONS, arr);
            }
        }

        public string Service
        {
            get { return GetProperty<string>("service"); }
            set { SetProperty("service", value); }
        }

        public string Version
        {
            get { return GetProperty<string>("version"); }
            set { SetProperty("version", value); }
        }
    }
}
