/*
 * Holds the method, path, query parameters, headers, body and flags of one REST call, and builds
 * such requests from paging, search, sort and filter hints. The Create overloads start from an
 * empty request, add the hint parameters first and the caller's parameters after them, and copy
 * the headers. They can then attach a body, given directly or serialized from an object as UTF-8
 * JSON. The message builders later read these properties to form the HTTP message.
 */
using Autodesk.Bim360.Glue.Rest.Client.Hints;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class ClientRequest : IClientRequest
    {
        /// <summary>
        /// Starts with empty parameter and header lists, so Create can append to them directly.
        /// </summary>
        public ClientRequest()
        {
            this.Parameters = new List<Parameter>();
            this.Headers = new List<Tuple<string, string>>();
        }

        /// <summary>
        /// Adopts the caller's list as Parameters, so later additions change that same list;
        /// Headers is left unassigned here.
        /// </summary>
        public ClientRequest(List<Parameter> parameters)
        {
            this.Parameters = parameters;
        }

        public bool CloseConnection { get; set; }

        public HttpMethod Method { get; set; }

        public string Path { get; set; }

        public List<Parameter> Parameters { get; private set; }

        public HttpContent Payload { get; set; }

        public ClientRequestFlags Flags { get; set; }

        public RangeHeaderValue ContentRange { get; set; }

        public List<Tuple<string, string>> Headers { get; private set; }

        public GlueClientType ClientType { get; set; }
        public string ProductVersion { get; set; }

        public TimeSpan? Timeout { get; set; }

        public static IClientRequest Create(HttpMethod method, string path, HttpContent content, ClientRequestFlags flags,
            RequestHints hints, IEnumerable<Parameter> parameters, IEnumerable<Tuple<string, string>> headers = null)
        {
            var request = Create(method, path, flags, hints, parameters, headers);
            request.Payload = content;

            return request;
        }

        /// <summary>
        /// Serializes requestObject with Json.NET default settings into a UTF-8 application/json
        /// body. No headers are passed on, so Headers ends up empty.
        /// </summary>
        public static IClientRequest Create<TRequestObject>(HttpMethod method, string path,
            TRequestObject requestObject, ClientRequestFlags flags, RequestHints hints, IEnumerable<Parameter> parameters)
        {
            var request = Create(method, path, flags, hints, parameters);
            request.Payload = new StringContent(JsonConvert.SerializeObject(requestObject), Encoding.UTF8, "application/json");

            return request;
        }

        public static IClientRequest Create(HttpMethod method, string path, ClientRequestFlags flags, RequestHints hints,
            IEnumerable<Parameter> parameters, IEnumerable<Tuple<string, string>> headers = null)
        {
            // Null hints, parameters or headers are treated as empty, so a caller may pass null
            // for any of them.
            hints = hints ?? new RequestHints();
            parameters = parameters ?? Enumerable.Empty<Parameter>();
            headers = headers ?? Enumerable.Empty<Tuple<string, string>>();

            var request = new ClientRequest
            {
                Method = method,
                Path = path,
                Flags = flags,
            };

            // Hint parameters go before the caller's. A name given in both appears twice, in that
            // order, because nothing is deduplicated.
            request.Parameters.AddRange(GetHintParameters(hints));
            request.Parameters.AddRange(parameters);
            // Headers is replaced by a copy, so later changes to the caller's sequence do not
            // reach the request.
            request.Headers = headers.ToList();

           return request;
        }

        /// <summary>
        /// Turns hints into query parameters in the fixed order limit, offset, fields, q, sort,
        /// filter, and skips any hint left unset or empty. For example, Limit 10 with Offset 20
        /// gives limit=10 then offset=20, and projected fields id and name give fields=id,name.
        /// </summary>
        protected static IList<Parameter> GetHintParameters(RequestHints hints)
        {
            var parameters = new List<Parameter>();

            if (hints.Limit.HasValue)
            {
                parameters.Add(new Parameter("limit", hints.Limit.Value.ToString()));
            }

            if (hints.Offset.HasValue)
            {
                parameters.Add(new Parameter("offset", hints.Offset.Value.ToString()));
            }

            if (hints.ProjectedFields.Any())
            {
                parameters.Add(new Parameter("fields", string.Join(",", hints.ProjectedFields)));
            }

            if (!string.IsNullOrEmpty(hints.SearchTerm))
            {
                parameters.Add(new Parameter("q", hints.SearchTerm));
            }

            if (hints.Sorts.Any())
            {
                parameters.Add(new Parameter("sort", string.Join(",", hints.Sorts.Select(GetSortString))));
            }

            if (hints.Filters.Any())
            {
                parameters.Add(new Parameter("filter", GetFilterString(hints.Filters)));
            }

            return parameters;
        }

        /// <summary>
        /// Joins the filters with ' and ', writing each as property, operator and single-quoted
        /// value. For example, (name Contains abc) and (status Equals open) give name contains
        /// 'abc' and status eq 'open'. An empty sequence gives an empty string. Any condition other
        /// than Contains, Equals or NotEquals throws NotImplementedException.
        /// </summary>
        protected static string GetFilterString(IEnumerable<Filter> filters)
        {
            var filter = new StringBuilder();

            var firstFilter = true;
            foreach (var f in filters)
            {
                if (firstFilter)
                {
                    firstFilter = false;
                }
                else
                {
                    filter.Append(" and ");
                }

                filter.Append(f.Property);

                switch (f.Condition)
                {
                    case FilterCondition.Contains:
                        filter.Append(" contains ");
                        break;
                    case FilterCondition.Equals:
                        filter.Append(" eq ");
                        break;
                    case FilterCondition.NotEquals:
                        filter.Append(" ne ");
                        break;
                    default:
                        throw new NotImplementedException();
                }

                filter.Append('\'').Append(f.Value).Append('\'');
            }

            return filter.ToString();
        }

        /// <summary>
        /// A descending sort gets a leading minus, e.g. -name; an ascending one is the bare
        /// property name.
        /// </summary>
        private static string GetSortString(Sort x)
        {
            return (x.Direction == SortDirection.Descending ? "-" : "") + x.Property;
        }
    }
}
