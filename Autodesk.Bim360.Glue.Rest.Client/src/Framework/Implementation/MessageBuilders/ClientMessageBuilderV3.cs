/*
 * Base for the V3 builders. Build rewrites the request path under /v3 and lets a subclass form the
 * message. It then adds signature and auth-token headers to session-bound calls, followed by the
 * Range header, a User-Agent and any custom headers.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders
{
    public abstract class ClientMessageBuilderV3 : IClientMessageBuilder
    {
        private const string TIMESTAMP_HEADER = "X-Glue-Timestamp";

        private const string SIG_HEADER = "X-Glue-Signature";

        private readonly IClientCredentials glueClientCredentials;

        private readonly IRequestSignatureGenerator requestSignatureGenerator;

        protected ClientMessageBuilderV3(IClientCredentials glueClientCredentials,
            IRequestSignatureGenerator requestSignatureGenerator)
        {
            this.glueClientCredentials = glueClientCredentials;
            this.requestSignatureGenerator = requestSignatureGenerator;
        }

        /// <summary>
        /// Example: path projects with UseSession and AccountId 42 becomes
        /// /v3/accounts/42/projects; path /health without UseSession becomes /v3/health.
        /// </summary>
        public HttpRequestMessage Build(ICurrentSession session, IClientRequest clientRequest)
        {
            // get basic end point
            var baseEndpoint = "/v3";
            // A session-bound request with no account id throws ClientException before any message
            // is built.
            if (clientRequest.Flags.HasFlag(ClientRequestFlags.UseSession))
            {
                if (!session.AccountId.HasValue)
                    throw new ClientException("No account id set when using endpoint that requires a session.");

                baseEndpoint += string.Concat("/accounts/", session.AccountId.ToString());
            }

            // ensure paths requested are always properly formed
            if (!clientRequest.Path.StartsWith("/"))
            {
                baseEndpoint += "/";
            }

            // The path is rewritten on the request object itself before BuildRequest runs, so
            // subclasses see the full path. For the same reason, each request object should go
            // through Build only once.
            clientRequest.Path = baseEndpoint + clientRequest.Path;
            var message = BuildRequest(session, clientRequest);

            // add timestamp and signature
            if (clientRequest.Flags.HasFlag(ClientRequestFlags.UseSession))
            {
                // One timestamp goes into both the timestamp header and the signature, so the two
                // match. Requests without UseSession get none of these three headers.
                var timestamp = requestSignatureGenerator.CreateTimestamp();

                message.Headers.Add(TIMESTAMP_HEADER, timestamp);
                message.Headers.Add(SIG_HEADER, requestSignatureGenerator.CreateSignature(glueClientCredentials, timestamp));
                message.Headers.Add("X-Glue-Auth-Token", session.AuthToken);
            }

            message.Headers.Range = clientRequest.ContentRange;
            var userAgent = new GlueUserAgentBuilder(clientRequest.ClientType, clientRequest.ProductVersion);
            message.Headers.UserAgent.ParseAdd(userAgent.BuildUserAgent());

            foreach (var header in clientRequest.Headers)
            {
                message.Headers.Add(header.Item1, header.Item2);
            }

            return message;
        }

        protected abstract HttpRequestMessage BuildRequest(ICurrentSession session, IClientRequest clientRequest);
    }
}
