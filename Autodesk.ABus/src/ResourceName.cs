using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Autodesk.ABus
{
    /// <summary>
    /// <para>
    /// An Uniform Resource Name (URN) tailored for ABus use cases.
    /// <list type="bullet">
    ///     <item><description>It provides all the necessary information to locate a <b>resource</b> within ABus.</description></item>
    ///     <item><description>Provides convenience methods for serializing and de-serializing.</description></item>
    /// </list>
    /// </para>
    /// <para>
    /// <b>Format</b>: urn:{service-name}:{resource-type}:{resource-identifier}
    /// <list type="bullet">
    ///     <item>
    ///         <description><b>{service-name}</b> - The logical name of the service that is become the source of information for the resource.</description>
    ///     </item>
    ///     <item>
    ///         <description><b>{resource-type}</b> - The type of the resource that the URN is identifying. <c>Eg. filesystem</c>.</description>
    ///     </item>
    ///     <item>
    ///         <description><b>{resource-identifier}</b> - An identifier that is unique within the <pararef name="service-name"/> and <pararef name="resource-type"/> only.</description> 
    ///         <list type="bullet">
    ///         <item><description><b>{resource-id}</b> - An identifier that is unique for the {service-name} and {resource-type} combination.</description></item>
    ///         <item><description><b>query.{key}={value}</b> - A set of query parameters and the associated values. Multiple query parameters are permitted 
    ///         which are separated by '&amp;' and each parameter's value(s) must be assigned to the same key. <c>Eg. <b>org=123&amp;org=456</b></c></description></item>
    ///         </list>
    ///     </item>
    /// </list>
    /// </para>
    /// </summary>
    public class ResourceName : IEquatable<ResourceName>
    {
        public static readonly string UNIFORM_RESOURCE_NAME = "urn";
        public static readonly string VERSION_PARAM = "version";

        /// <summary>
        /// Constructs a new <see cref="ResourceName"/> instance with the given parts, in the given order.
        /// </summary>
        /// <param name="service">See: <see cref="ServiceId"/></param>
        /// <param name="resourceType">See: <see cref="ResourceType"/></param>
        /// <param name="resourceId">See: <see cref="ResourceId"/></param>
        /// <param name="queryParams">See: <see cref="QueryParameters"/></param>
        public ResourceName(string service, string resourceType, string resourceId, IEnumerable<KeyValuePair<string, ISet<string>>> queryParams)
        {
            ServiceId = service;
            ResourceType = resourceType;
            ResourceId = resourceId;

            QueryParameters = new Dictionary<string, ISet<string>>();
            if (queryParams != null)
            {
                // Keys that are null or blank are dropped; keys are trimmed and lower-cased so "
                // Version" and "version" land on one entry, the later one winning.
                foreach (var query in queryParams.Where(q => !string.IsNullOrWhiteSpace(q.Key)))
                {
                    // The caller's set is stored by reference, not copied; the Version setter
                    // clears and refills it in place.
                    QueryParameters[query.Key.Trim().ToLowerInvariant()] = query.Value;
                }
            }
        }

        /// <summary>
        /// Constructs a new <see cref="ResourceName"/> instance with the given parts, in the given order.
        /// </summary>
        /// <param name="service">See: <see cref="ServiceId"/></param>
        /// <param name="resourceType">See: <see cref="ResourceType"/></param>
        /// <param name="resourceId">See: <see cref="ResourceId"/></param>
        /// <remarks>
        /// Triggers the alternative constructor which handles <see cref="ResourceName.QueryParameters"/> as null input.
        /// </remarks>
        public ResourceName(string service, string resourceType, string resourceId)
            : this(service, resourceType, resourceId, null)
        {}

        /// <summary>
        /// Parses the given URN and returns a new <see cref="ResourceName"/> instance.
        /// </summary>
        public static ResourceName FromString(string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                // Blank input gives null rather than an exception, so callers must check for null.
                return null;
            }

            string[] uriParts = ParseUrnParts(uri);

            // ParseUrnParts already rejects more than one '?', so this split yields one or two
            // pieces.
            var resourceIdParts = uriParts[2].Split('?');
            bool hasQueryParams = resourceIdParts.Length == 2;
            // Service and type come back trimmed and lower-cased, but the resource id keeps its
            // case and spacing.
            return new ResourceName(uriParts[0], uriParts[1], resourceIdParts[0], hasQueryParams ? ParseQueryParams(resourceIdParts[1]) : null);
        }

        /// <summary>
        /// Represents the service that produced the resource.
        /// </summary>
        public string ServiceId { get; protected set; }

        /// <summary>
        /// Identifies the type of resource.
        /// </summary>
        public string ResourceType { get; protected set; }

        /// <summary>
        /// Uniquely identifies the resource within the service namespace.
        /// </summary>
        public string ResourceId { get; protected set; }

        /// <summary>
        /// A set of named parameters that further qualify how the resource should be identified by the service.
        /// </summary>
        public IDictionary<string, ISet<string>> QueryParameters { get; protected set; }

        /// <summary>
        /// The version of the resource should the service support versions.
        /// </summary>
        public string Version
        {
            get
            {
                ISet<string> values;
                // A key present with a null set counts as no version.
                if (QueryParameters.TryGetValue(VERSION_PARAM, out values) && values != null)
                {
                    // With several version values the one returned depends on set order and is not
                    // fixed.
                    return values.FirstOrDefault();
                }
                return null;
            }
            set
            {
                if (QueryParameters.ContainsKey(VERSION_PARAM))
                {
                    // Modifies the existing set in place, which may be a set the caller passed to
                    // the constructor.
                    QueryParameters[VERSION_PARAM].Clear();
                    QueryParameters[VERSION_PARAM].Add(value);
                }
                else
                {
                    QueryParameters.Add(VERSION_PARAM, new HashSet<string> {value});
                }
            }
        }

        /// <summary>
        /// Returns a serialized representation of this <see cref="ResourceName"/> instance.
        /// </summary>
        public override string ToString()
        {
            // Ids are written raw; a ':' or '?' inside ResourceId produces a string that
            // FromString will not parse back to this name.
            var urn = "urn" + ":" + ServiceId + ":" + ResourceType + ":" + ResourceId;

            if (QueryParameters.Count == 0)
            {
                return urn;
            }

            var builder = new StringBuilder(urn);

            bool isFirstQueryParameter = true;
            foreach (var param in QueryParameters)
            {
                var paramName = param.Key;
                var paramValues = param.Value;
                // A null or empty value set is written as "key=" so the key survives; parsing it
                // back gives a set holding one empty string, not an empty one.
                if (paramValues != null && paramValues.Count > 0)
                {
                    foreach (var paramValue in paramValues)
                    {
                        // Values are not escaped, so '&' or '=' inside a value changes the parse
                        // on the way back.
                        builder.AppendFormat("{0}{1}={2}", isFirstQueryParameter ? "?" : "&", paramName, paramValue);
                        isFirstQueryParameter = false;
                    }
                }
                else
                {
                    builder.AppendFormat("{0}{1}=", isFirstQueryParameter ? "?" : "&", paramName);
                    isFirstQueryParameter = false;
                }
            }

            return builder.ToString();
        }

        public override bool Equals(object obj)
        {
            var other = obj as ResourceName;
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            var result = 3;

            // Hash combines with factor 29 in the same field order that Equals compares.
            result = 29 * result + (ServiceId != null ? ServiceId.GetHashCode() : 0);
            result = 29 * result + (ResourceType != null ? ResourceType.GetHashCode() : 0);
            result = 29 * result + (ResourceId != null ? ResourceId.GetHashCode() : 0);

            // Dictionary order varies between equal instances, so the key terms are added up and
            // the values of a set are combined with XOR: neither order changes the hash.
            var queryHash = 0;
            foreach (var param in QueryParameters)
            {
                var values = 0;

                if (param.Value != null)
                {
                    values = param.Value.Aggregate(0, (current, v) => current ^ (v != null ? v.GetHashCode() : 0));
                }

                // Because * binds tighter than ^, this is (29 * keyHash) ^ values.
                queryHash += 29 * param.Key.GetHashCode() ^ values;
            }

            result = 29 * result + queryHash;
            return result;
        }

        public bool Equals(ResourceName other)
        {
            if (ReferenceEquals(other, null)) return false;
            // Compared with ordinal, case-sensitive equality; only names built by FromString are
            // already lower-cased.
            if (ServiceId != other.ServiceId) return false;
            if (ResourceType != other.ResourceType) return false;
            if (ResourceId != other.ResourceId) return false;

            var paramsOther = other.QueryParameters;

            // Equal counts plus every key of this found in the other means the key sets match.
            if (QueryParameters.Count != paramsOther.Count) return false;

            foreach (var param in QueryParameters)
            {
                if (!paramsOther.ContainsKey(param.Key))
                {
                    return false;
                }

                var vals1 = param.Value;
                var vals2 = paramsOther[param.Key];

                // A null set equals only another null set; an empty set is not equal to null.
                if ( (vals1 == null && vals2 != null) || (vals1 != null && vals2 == null) )
                {
                    return false;
                }

                // Values are compared as sets, so the order of repeated values does not matter.
                if (vals1 != null && !vals1.SetEquals(vals2))
                {
                    return false;
                }
            }

            return true;
        }       

        private static string[] ParseUrnParts(string urn)
        {
            // Exactly four colon parts are required, so any ':' in the resource id or query values
            // is rejected.
            var parts = urn.Split(':');
            if (parts.Length != 4)
            {
                throw new MalformedURNException("Improper URN format. The expected format of a URN is: " +
                                 "'urn:{service-name}:{resource-type}:{resource-identifier}'. Typically the form of the " +
                                 "'{resource-identifier}' can be '{resource-id}[?{query.key}={query.value}&{query.key}={query.value}...]'.");
            }

            // The "urn" prefix is accepted in any case, but ToString always writes lower-case.
            if (!UNIFORM_RESOURCE_NAME.Equals(parts[0], StringComparison.OrdinalIgnoreCase))
            {
                throw new MalformedURNException("Expected URN to start with 'urn'");
            }

            if (string.IsNullOrWhiteSpace(parts[1]))
            {
                throw new MalformedURNException("URN '" + urn + "' is missing the service-name part.");
            }

            if (string.IsNullOrWhiteSpace(parts[2]))
            {
                throw new MalformedURNException("URN '" + urn + "' is missing the resource-type part.");
            }

            var resourceIdAndQueryParams = parts[3];
            if (string.IsNullOrWhiteSpace(resourceIdAndQueryParams))
            {
                throw new MalformedURNException("URN '" + urn + "' is missing the resource-identifier part.");
            }

            if (resourceIdAndQueryParams.Count(c => c.Equals('?')) > 1)
            {
                throw new MalformedURNException("Found more than one question marks ('?') in the resource-identifier.");
            }

            // The resource identifier is returned untrimmed, with its query string still attached.
            return new[] {parts[1].Trim().ToLowerInvariant(), parts[2].Trim().ToLowerInvariant(), parts[3]};
        }

        /// <summary>
        /// Assumes <paramref name="rawQueryString"/> is a parameter(=value) pairs deliminated by '&amp;'.
        /// </summary>
        private static IDictionary<string,ISet<string>> ParseQueryParams(string rawQueryString)
        {
            var result = new Dictionary<string, ISet<string>>();

            // Splits on the first '=' only, so "a=b=c" gives key "a" and value "b=c".
            foreach (var rawParam in rawQueryString.Split('&').Select(q => q.Split(new [] { '=' }, 2)))
            {
                if (!string.IsNullOrWhiteSpace(rawParam[0]))
                {
                    var param = rawParam[0].Trim().ToLowerInvariant();
                    // A bare "key" with no '=' is stored with an empty-string value.
                    var value = (rawParam.Length > 1) ? rawParam[1] : string.Empty;

                    if (result.ContainsKey(param))
                    {
                        // Repeated keys collect into one set, so "org=1&org=2" gives org -> {1,2}
                        // and duplicates merge.
                        result[param].Add(value);
                    }
                    else
                    {
                        result.Add(param, new HashSet<string>{ value });
                    }                    
                }
            }

            return result;
        }
    }
}
