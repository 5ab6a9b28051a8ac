/*
 * Builds a V2 form POST. The request's parameters and the signing fields go into an
 * application/x-www-form-urlencoded body, sent to the path with .json appended. The base V2 Build
 * then adds the Range, User-Agent and custom headers.
 */
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Support.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
    public class PostFormClientMessageBuilderV2 : ClientMessageBuilderV2
    {
        private readonly Uri baseUri;
        /// <summary>
        /// Kept here as well because the base class holds its own copies privately and
        /// GetPostParameters needs them.
        /// </summary>
        private readonly IClientCredentials glueClientCredentials;
        private readonly IRequestSignatureGenerator requestSignatureGenerator;

        public PostFormClientMessageBuilderV2(IClientCredentials glueClientCredentials, IRequestSignatureGenerator requestSignatureGenerator, Uri baseUri)
            : base(glueClientCredentials, requestSignatureGenerator)
        {
            this.baseUri = baseUri;
            this.glueClientCredentials = glueClientCredentials;
            this.requestSignatureGenerator = requestSignatureGenerator;
        }

        protected override HttpRequestMessage BuildRequest(ICurrentSession session, IClientRequest clientRequest)
        {
            // only used in V2
            if (!clientRequest.Flags.HasFlag(ClientRequestFlags.IsV2))
            {
                // A request without IsV2 fails here, before any body is built.
                throw new InvalidOperationException();
            }

            var content = new FormUrlEncodedContent(GetPostParameters(session, clientRequest).Select(x =>
                new KeyValuePair<string, string>(x.Name, x.Value)));

            return new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                RequestUri = this.baseUri.Append(clientRequest.Path + ".json"),
                Content = content,
            };
        }

        // Version 2
        public List<Parameter> GetPostParameters(ICurrentSession session, IClientRequest clientRequest)
        {
            // Same fields as ClientMessageBuilderV2.GetParameters plus auth_token, because this
            // POST carries the token in the body rather than in a header. One timestamp feeds both
            // timestamp and sig.
            var parameters = clientRequest.Parameters.ToList();

            var timestamp = requestSignatureGenerator.CreateTimestamp();
            parameters.Add(new Parameter("api_key", glueClientCredentials.ApiKey));
            parameters.Add(new Parameter("timestamp", timestamp));
            parameters.Add(new Parameter("sig", requestSignatureGenerator.CreateSignature(glueClientCredentials, timestamp)));

            if (session != null)
            {
                parameters.Add(new Parameter("company_id", session.AccountHostName));
                parameters.Add(new Parameter("auth_token", session.AuthToken));
                parameters.Add(new Parameter("pretty", session.PrettyResponse ? "1" : "0"));
            }

            return parameters;
        }
    }
}
