/*
 * Builds a V2 GET that puts every parameter in the query string, including the api_key, timestamp
 * and signature from GetParameters. The auth token is sent as a header.
 */
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Support.Extensions;
using System;
using System.Net.Http;
using System.Text;
using System.Web;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
    public class GetClientMessageBuilderV2 : ClientMessageBuilderV2
    {
        private readonly Uri baseUri;

        public GetClientMessageBuilderV2(IClientCredentials glueClientCredentials, 
            IRequestSignatureGenerator requestSignatureGenerator,
            Uri baseUri)
            : base(glueClientCredentials, requestSignatureGenerator)
        {
            this.baseUri = baseUri;
        }

        protected override HttpRequestMessage BuildRequest(ICurrentSession session, IClientRequest clientRequest)
        {
            var parameters = GetParameters(session, clientRequest);
            var endpointUriBuilder = new StringBuilder();
            endpointUriBuilder.Append(clientRequest.Path);

            // The .json suffix is added unless NoJson is set, e.g. /projects becomes
            // /projects.json.
            if (!clientRequest.Flags.HasFlag(ClientRequestFlags.NoJson))
            {
                endpointUriBuilder.Append(".json");
            }

            var first = true;
            foreach (var parameter in parameters)
            {
                if (first)
                {
                    endpointUriBuilder.Append('?');

                    first = false;
                }
                else
                {
                    endpointUriBuilder.Append('&');
                }

                // Only values are URL-encoded; names are written as given. Example: parameters a=1
                // and q=x y give ?a=1&q=x+y, and an empty list would add no question mark.
                endpointUriBuilder.Append(parameter.Name).Append("=").Append(HttpUtility.UrlEncode(parameter.Value));
            }

            var requestMessage = new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = this.baseUri.Append(endpointUriBuilder.ToString()),
            };

            // Requests sent without a session (system health) carry no auth token.
            if (session != null)
            {
                requestMessage.Headers.Add("X-Glue-Auth-Token", session.AuthToken);
            }

            return requestMessage;
        }
    }
}
