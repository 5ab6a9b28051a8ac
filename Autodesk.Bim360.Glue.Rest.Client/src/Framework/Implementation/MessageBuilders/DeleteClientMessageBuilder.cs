/*
 * Builds a V3 DELETE by reusing the GET builder's URL and query string, then switching the method
 * and attaching the request's Payload as the body; with a null Payload no body is sent.
 */
using System;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
    public class DeleteClientMessageBuilder : GetClientMessageBuilderV3
    {
        public DeleteClientMessageBuilder(IClientCredentials glueClientCredentials,
            IRequestSignatureGenerator requestSignatureGenerator, Uri baseUri)
            : base(glueClientCredentials, requestSignatureGenerator, baseUri)
        {
        }

        protected override HttpRequestMessage BuildRequest(ICurrentSession session, IClientRequest clientRequest)
        {
            var requestMessage = base.BuildRequest(session, clientRequest);
            requestMessage.Method = HttpMethod.Delete;
            requestMessage.Content = clientRequest.Payload;
            return requestMessage;
        }
    }
}
