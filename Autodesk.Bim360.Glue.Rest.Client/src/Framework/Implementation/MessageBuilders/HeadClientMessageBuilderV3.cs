/*
 * Builds a V3 HEAD by taking the V3 GET message, URL and query string included, and switching only
 * the method, so no body is sent; the base Build still adds the signing headers.
 */
using System;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
    public class HeadClientMessageBuilderV3 : GetClientMessageBuilderV3
    {
        public HeadClientMessageBuilderV3(IClientCredentials glueClientCredentials, IRequestSignatureGenerator requestSignatureGenerator, Uri baseUri) : base(glueClientCredentials, requestSignatureGenerator, baseUri)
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
