/*
 * Builds a V2 HEAD by taking the full V2 GET message, with its .json path, signed query string and
 * auth header, and switching only the method; no body is attached.
 */
using System;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
    public class HeadClientMessageBuilderV2 : GetClientMessageBuilderV2
    {
        public HeadClientMessageBuilderV2(IClientCredentials glueClientCredentials, IRequestSignatureGenerator requestSignatureGenerator, Uri baseUri) : base(glueClientCredentials, requestSignatureGenerator, baseUri)
        {
        }

        protected override HttpRequestMessage BuildRequest(ICurrentSession session, IClientRequest clientRequest)
        {
            HttpRequestMessage requestMessage = base.BuildRequest(session, clientRequest);
            requestMessage.Method = HttpMethod.Head;
            return requestMessage;
        }
    }
}
