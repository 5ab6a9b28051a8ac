/*
 * Base for the V2 builders. A subclass forms the message, then this class adds the Range header, a
 * User-Agent built from the client type and version, and any custom headers. It also supplies the
 * signed parameter set that V2 endpoints take, built afresh on each call so the timestamp is
 * current.
 */
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
    public abstract class ClientMessageBuilderV2 : IClientMessageBuilder
    {
        private readonly IClientCredentials glueClientCredentials;
        private readonly IRequestSignatureGenerator requestSignatureGenerator;

        protected ClientMessageBuilderV2(IClientCredentials glueClientCredentials, 
            IRequestSignatureGenerator requestSignatureGenerator)
        {
            this.glueClientCredentials = glueClientCredentials;
            this.requestSignatureGenerator = requestSignatureGenerator;
        }

        public HttpRequestMessage Build(ICurrentSession session, IClientRequest clientRequest)
        {
            var requestMessage = BuildRequest(session, clientRequest);
            requestMessage.Headers.Range = clientRequest.ContentRange;
            var userAgent = new GlueUserAgentBuilder(clientRequest.ClientType, clientRequest.ProductVersion);
            requestMessage.Headers.UserAgent.ParseAdd(userAgent.BuildUserAgent());

            foreach (var header in clientRequest.Headers)
            {
                requestMessage.Headers.Add(header.Item1, header.Item2);
            }

            return requestMessage;
        }

        protected abstract HttpRequestMessage BuildRequest(ICurrentSession session, IClientRequest clientRequest);

        /// <summary>
        /// Copies the request's parameters, leaving the request unchanged, then appends api_key,
        /// timestamp and sig. One timestamp feeds both the timestamp parameter and the signature,
        /// so the two match. A session adds company_id and pretty (1 or 0); with no session, both
        /// are left out.
        /// </summary>
        public List<Parameter> GetParameters(ICurrentSession session, IClientRequest clientRequest)
        {
            var parameters = clientRequest.Parameters.ToList();

            var timestamp = requestSignatureGenerator.CreateTimestamp();
            parameters.Add(new Parameter("api_key", glueClientCredentials.ApiKey));
            parameters.Add(new Parameter("timestamp", timestamp));
            parameters.Add(new Parameter("sig", requestSignatureGenerator.CreateSignature(glueClientCredentials, timestamp)));

            if (session!=null)
            {
                parameters.Add(new Parameter("company_id", session.AccountHostName));
                parameters.Add(new Parameter("pretty", session.PrettyResponse ? "1" : "0"));
            }

            return parameters;
        }
    }
}
