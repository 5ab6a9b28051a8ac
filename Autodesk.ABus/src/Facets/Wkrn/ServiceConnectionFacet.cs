/*
 * Records a named connection of a service for a given resource. Free-form connection settings are
 * kept as one nested JSON object, which is converted to a dictionary on read and serialized from
 * one on write.
 */
using Autodesk.ABus.Infosets;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.ABus.Facets.Wkrn
{
    [Facet("acore.wkrn.service-connection")]
    public sealed class ServiceConnectionFacet : Facet
    {
        /// <summary>
        /// Stored key of the nested settings object, used by both the getter and the setter.
        /// </summary>
        const string CONNECTION_INFO = "conectionInfo";
        public ServiceConnectionFacet(ResourceName about, string from) : base("acore.wkrn.service-connection", about, from)
        {

        }

        public ServiceConnectionFacet(JObject data) : base(data) { }

        public string Service
        {
            get { return GetProperty<string>("service"); }
            set { SetProperty("service", value); }
        }

        public string Name
        {
            get { return GetProperty<string>("name"); }
            set { SetProperty("name", value); }
        }

        public IDictionary<string,object> ConnectionInfo
        {
            get
            {
                JObject props = GetProperty<JObject>(CONNECTION_INFO);
                // A missing key yields a new empty dictionary, so the getter never returns null.
                if (props != null)
                    return props.ToDictionary();

                return new Dictionary<string,object>();
            }
            set
            {
                // JObject.FromObject serializes the whole dictionary, so each assignment replaces
                // all earlier settings rather than merging with them.
                JObject jobj = JObject.FromObject(value);
                SetProperty(CONNECTION_INFO, jobj);
            }
        }
    }
}
