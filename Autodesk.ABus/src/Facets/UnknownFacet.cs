using System.Collections.Generic;
using Autodesk.ABus;
using Autodesk.ABus.Facets;
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets
{
    /// <summary>
    /// Class that encapsulates an arbitrary JSON blob.
    /// </summary>
    /// <remarks>
    /// A Facet’s JSON is significant because it represents a piece of data of particular type before that data has been interpreted into a specific implementation (e.g. C# class). The schema is binding because most systems will want to use the object without parsing the JSON.
    /// </remarks>
    public class UnknownFacet : Facet
    {
        /// <summary>
        /// The dictionary is converted with JObject.FromObject, so its values must be convertible
        /// to JSON.
        /// </summary>
        public UnknownFacet(IDictionary<string, object> data) : base(JObject.FromObject(data))
        {
        }

        /// <summary>
        /// FacetFactory uses this for records whose facet name has no registered type. The data is
        /// kept as it is.
        /// </summary>
        public UnknownFacet(JObject data) : base(data)
        {
        }
    }
}
