/*
 * Builds a V3 PUT by reusing the GET builder's URL and query string, switching the method and
 * sending the request's Payload as the body; PatchClientMessageBuilderV3 builds on this class.
 */
using System;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
    public class PutClientMessageBuilderV3 : GetClientMessageBuilderV3
    {
        public PutClientMessageBuilderV3(IClientCredentials glueClientCredentials,
            IRequestSignatureGenerator requestSignatureGenerator, Uri baseUri)
            : base(glueClientCredentials, requestSignatureGenerator, baseUri)
        {
        }

        protected override HttpRequestMessage BuildRequest(ICurrentSession session, IClientRequest clientRequest)
        {
            HttpRequestMessage requestMessage = base.BuildRequest(session, clientRequest);
            requestMessage.Method = HttpMethod.Put;
            requestMessage.Content = clientRequest.Payload;

            return requestMessage;
        }
    }
}
