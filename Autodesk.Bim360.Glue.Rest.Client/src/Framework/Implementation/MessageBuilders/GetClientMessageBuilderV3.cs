/*
 * Builds a V3 GET from the path already prefixed by ClientMessageBuilderV3.Build and the request's
 * own parameters. No signature parameters are added, because the V3 base signs through headers.
 */
using Autodesk.Bim360.Support.Extensions;
using System;
using System.Net.Http;
using System.Text;
using System.Web;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
    public class GetClientMessageBuilderV3 : ClientMessageBuilderV3
    {
        private readonly Uri baseUri;

        public GetClientMessageBuilderV3(IClientCredentials glueClientCredentials,
                IRequestSignatureGenerator requestSignatureGenerator,
                Uri baseUri)
            : base(glueClientCredentials, requestSignatureGenerator)
        {
            this.baseUri = baseUri;
        }

        protected override HttpRequestMessage BuildRequest(ICurrentSession session, IClientRequest clientRequest)
        {
            // The request's list is read directly, not copied. An empty list gives a URL with no
            // question mark. Values are URL-encoded; names are not.
            var parameters = clientRequest.Parameters;
            var endpointUriBuilder = new StringBuilder();
            endpointUriBuilder.Append(clientRequest.Path);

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

                endpointUriBuilder.Append(parameter.Name).Append("=").Append(HttpUtility.UrlEncode(parameter.Value));
            }

            return new HttpRequestMessage
            {
                Method = HttpMethod.Get,
                RequestUri = this.baseUri.Append(endpointUriBuilder.ToString()),
            };
        }
    }
}
