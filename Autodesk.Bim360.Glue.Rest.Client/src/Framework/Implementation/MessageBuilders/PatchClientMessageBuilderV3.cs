/*
 * Builds a V3 PATCH on top of the PUT builder, which already supplies the GET URL and attaches
 * Payload. This class switches the method to ClientConstants.Patch and sets the same Payload again
 * as the body.
 */
using System;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
    public class PatchClientMessageBuilderV3 : PutClientMessageBuilderV3
    {
        public PatchClientMessageBuilderV3(IClientCredentials glueClientCredentials, 
            IRequestSignatureGenerator requestSignatureGenerator, 
            Uri baseUri)
            : base(glueClientCredentials, requestSignatureGenerator, baseUri)
        {
        }

        protected override HttpRequestMessage BuildRequest(ICurrentSession session, IClientRequest clientRequest)
        {
            HttpRequestMessage requestMessage = base.BuildRequest(session, clientRequest);
            requestMessage.Method = ClientConstants.Patch;
            requestMessage.Content = clientRequest.Payload;

            return requestMessage;
        }
    }
}
