/*
 * Sends Glue REST requests. Each call stamps the client type and version onto the request, builds
 * an HttpRequestMessage through a per-request message builder, attaches the current session when
 * the request asks for one, sends it through the HTTP client manager and wraps the reply. Status
 * codes of 400 and above go to the error handler instead of being wrapped. The typed and list
 * variants all run through the untyped Send and then deserialize its body stream, so session
 * checks, timeouts and error handling apply to each in the same way.
 */
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
using Autodesk.Bim360.Glue.Rest.Client.Properties;
using Autodesk.Bim360.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Bim360.Glue.Rest.Client.Implementation
{
    public class GlueClient : IGlueClient
    {
        private readonly IHttpClientManager httpClientManager;
        private readonly IClientCredentials glueClientCredentials;
        private readonly IClientMessageBuilderFactory glueClientMessageBuilderFactory;
        private readonly IHttpResponseErrorHandler httpResponseErrorHandler;
        private readonly IResponseDeserializer responseDeserializer;
        private readonly GlueClientType clientType;
        private readonly string clientVersion;
        private readonly string clientPageId;

        public GlueClient(IHttpClientManager httpClientManager,
                          IClientCredentials glueClientCredentials,
                          IClientMessageBuilderFactory glueClientMessageBuilderFactory,
                          IHttpResponseErrorHandler httpResponseErrorHandler,
                          IResponseDeserializer responseDeserializer,
                          GlueClientType clientType,
                          string clientVersion,
                          string clientPageId)
        {
            this.httpClientManager = httpClientManager;
            this.glueClientCredentials = glueClientCredentials;
            this.glueClientMessageBuilderFactory = glueClientMessageBuilderFactory;
            this.httpResponseErrorHandler = httpResponseErrorHandler;
            this.responseDeserializer = responseDeserializer;
            this.clientType = clientType;
            this.clientVersion = clientVersion;
            this.clientPageId = clientPageId;
        }
        
        /// <summary>
        /// Read by Send for each request flagged UseSession; assigning a new value changes the
        /// session for later requests.
        /// </summary>
        public ICurrentSession CurrentSession { get; set; }

        /// <summary>
        /// Throws before any message is built, so no request flagged UseSession goes out without a
        /// session.
        /// </summary>
        private void ValidateSession()
        {
            if (CurrentSession == null)
            {
                throw new ClientException(Resources.ERROR_INVALID_AUTH_TOKEN);
            }
        }

        /// <summary>
        /// Sends as usual, then marks the response as having no body before returning it.
        /// </summary>
        public async Task<IClientResponse> SendNoResponse(IClientRequest glueRequest,
                                                          CancellationToken token = new CancellationToken())
        {
            var response = await this.Send(glueRequest, token).ConfigureAwait(false);
            using (var clientResponse = response as ClientResponse)
            {
                clientResponse.HasBody = false;
                return response;
            }
        }

        public async Task<IClientResponse<TResponseObject>> Send<TResponseObject>(IClientRequest glueRequest,
                                                                                  CancellationToken token = new CancellationToken())
        {
            var response = await this.Send(glueRequest, token)
                .ConfigureAwait(false);
            using (var responseStream = await response.GetStream().ConfigureAwait(false))
            {
                // The stream is disposed after deserializing, so the returned response carries
                // only the object, the status and the headers.
                TResponseObject responseObject = responseDeserializer.Deserialize<TResponseObject>(responseStream);
                return new ClientResponse<TResponseObject>(response.StatusCode, response.Headers, responseObject);
            }
        }

        /// <summary>
        /// Takes no cancellation token; the underlying Send runs with the default one.
        /// </summary>
        public async Task<IClientResponse<IEnumerable<TResponseObject>>> SendWithListResponse<TResponseObject>(IClientRequest glueRequest)
            where TResponseObject : class
        {
            var response = await this.Send(glueRequest)
                                     .ConfigureAwait(false);
            var responseStream = await response.GetStream().ConfigureAwait(false);
            var responseObject = responseDeserializer.DeserializeList<TResponseObject>(responseStream);
            return new ClientResponse<IEnumerable<TResponseObject>>(response.StatusCode, response.Headers, responseObject);
        }

        public async Task<IClientResponse> Send(IClientRequest glueRequest,
                                                CancellationToken token = new CancellationToken())
        {
            // Changes the caller's request object before the message is built.
            this.SetupAgent(glueRequest);
            // A new builder for each call, built from the manager's base address, the credentials,
            // the HTTP method and the flags.
            var clientMessageBuilder = this.glueClientMessageBuilderFactory.Create(this.httpClientManager.BaseAddress,
                                                                                   this.glueClientCredentials,
                                                                                   glueRequest.Method,
                                                                                   glueRequest.Flags);
            HttpRequestMessage requestMessage;

            if (glueRequest.Flags.HasFlag(ClientRequestFlags.UseSession))
            {
                this.ValidateSession();
                requestMessage = clientMessageBuilder.Build(CurrentSession, glueRequest);
            }
            else
            {
                requestMessage = clientMessageBuilder.Build(null, glueRequest);
            }

            // Asks the server to close the connection after this response by sending a Connection:
            // close header.
            if (glueRequest.CloseConnection)
            {
                requestMessage.Headers.ConnectionClose = true;
            }

            HttpResponseMessage response;

            // A per-request timeout selects the SendAsync overload that takes it; otherwise the
            // overload without one is used.
            if (glueRequest.Timeout.HasValue)
            {
                response = await this.httpClientManager.SendAsync(requestMessage, glueRequest.Timeout.Value, token).ConfigureAwait(false);
            }
            else
            {
                response = await this.httpClientManager.SendAsync(requestMessage, token).ConfigureAwait(false);
            }

            // Error path, taken for example by 404 or 500: the response goes to the handler, and
            // if HandleError returns without throwing, the caller receives null.
            if (this.IsErrorCode(response.StatusCode))
            {
                await this.httpResponseErrorHandler.HandleError(response)
                          .ConfigureAwait(false);
                return null;
            }
            
            // When the connection is closing, the body is copied into a byte array and the
            // response is disposed, so the returned ClientResponse holds the bytes rather than a
            // live stream.
            if (glueRequest.CloseConnection)
            {
                using (response)
                {
                    var content = response.Content;

                    var stream = new MemoryStream();

                    await content.CopyToAsync(stream);

                    var bytes = stream.ToArray();

                    return new ClientResponse(response, response.Headers, content.Headers, bytes);
                }
            }
            else
            {
                // Otherwise the live HttpResponseMessage is wrapped, and its content is read
                // later, for example through GetStream in Send<T>.
                return new ClientResponse(response, response.Headers, response.Content.Headers, true);
            }
        }

        private void SetupAgent(IClientRequest clientRequest)
        {
            clientRequest.ClientType = this.clientType;
            clientRequest.ProductVersion = this.clientVersion;
        }

        /// <summary>
        /// Anything above 399 counts as an error: 400 and 404 do, while 399 and 302 do not, so
        /// redirects reach the success path.
        /// </summary>
        private bool IsErrorCode(HttpStatusCode code)
        {
            return ((int)code) > 399;
        }
        
        /// <summary>
        /// Comes from the credentials, not from the HTTP client manager's BaseAddress that is used
        /// when building messages.
        /// </summary>
        public Uri BaseUrl { get { return glueClientCredentials.Url; } }
    }
}
