/*
 * Converts between facets, parsed JSON and plain .NET collections. ToJson packs the JSON of a
 * sequence of facets into one compact JSON array string. ToDictionary and ToList walk a JObject or
 * JArray recursively, calling each other for nested objects and arrays. They map each JSON value
 * to a string, long, bool, DateTime, dictionary, list or null.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets
{
    public static class FacetExtensions
    {
        public static string ToJson(this IEnumerable<Facet> facets)
        {
            var facetsArray = new JArray();
            // Each facet's JsonObject goes into the array directly instead of being reparsed from
            // its ToJson text. An empty sequence gives "[]".
            foreach (var facetJObject in facets.Select(x => x.JsonObject))
            {
                facetsArray.Add(facetJObject);
            }

            return facetsArray.ToString(Formatting.None);
        }

        public static IDictionary<string, object> ToDictionary(this JObject jObject)
        {
            var parsedMetadata = new Dictionary<string, object>();
            foreach (var result in jObject)
            {
                // Only the listed token types are mapped. Any other type, such as Float, throws
                // InvalidOperationException, so one value like 1.5 anywhere in the tree fails the
                // whole call.
                switch (result.Value.Type)
                {
                    case JTokenType.String:
                        parsedMetadata.Add(result.Key, result.Value.Value<string>());
                        break;
                    // Every integer is returned as a long, so a JSON 3 comes back boxed as long,
                    // not int.
                    case JTokenType.Integer:
                        parsedMetadata.Add(result.Key, result.Value.Value<long>());
                        break;
                    case JTokenType.Object:
                        parsedMetadata.Add(result.Key, ((JObject)result.Value).ToDictionary());
                        break;
                    case JTokenType.Array:
                        parsedMetadata.Add(result.Key, ((JArray)result.Value).ToList());
                        break;
                    case JTokenType.Boolean:
                        parsedMetadata.Add(result.Key, result.Value.Value<bool>());
                        break;
                    // Null and missing values keep their key with a null entry, which differs from
                    // ToList below.
                    case JTokenType.None:
                    case JTokenType.Null:
                        parsedMetadata.Add(result.Key, null);
                        break;
                    case JTokenType.Date:
                        parsedMetadata.Add(result.Key, result.Value.Value<System.DateTime>());
                        break;
                    default:
                        throw new System.InvalidOperationException($"Unprocessed JTokenType {result.Value.Type}");
                }
            }

            return parsedMetadata;
        }

        /// <summary>
        /// Array items are mapped with the same rules as object values, and nested objects and
        /// arrays recurse.
        /// </summary>
        public static IList<object> ToList(this JArray jObject)
        {
            var parsedMetadata = new List<object>();
            foreach (var result in jObject)
            {
                switch (result.Type)
                {
                    case JTokenType.String:
                        parsedMetadata.Add(result.Value<string>());
                        break;
                    case JTokenType.Integer:
                        parsedMetadata.Add(result.Value<long>());
                        break;
                    case JTokenType.Object:
                        parsedMetadata.Add(((JObject)result).ToDictionary());
                        break;
                    case JTokenType.Array:
                        parsedMetadata.Add(((JArray)result).ToList());
                        break;
                    case JTokenType.Boolean:
                        parsedMetadata.Add(result.Value<bool>());
                        break;
                    case JTokenType.None:
                    // Null entries are skipped without adding anything. So [1, null, 2] becomes a
                    // two-item list of 1 and 2, and later items shift to lower indexes.
                    case JTokenType.Null:

                        break;
                    default:
                        throw new System.InvalidOperationException($"Unprocessed JTokenType {result.Type}");
                }
            }

            return parsedMetadata;
        }
    }
}
