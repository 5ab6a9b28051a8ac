/*
 * Wraps a GlueClient to time each request and expose the full response body. Send reads the whole
 * body into memory, raises RequestTimeMeasured with the elapsed time and OnPayloadReceived with
 * the bytes, then returns a DebugClientResponse holding that payload. The typed and list variants
 * call this Send and deserialize from the buffered payload. The session property passes straight
 * through to the wrapped client.
 */
using Autodesk.Bim360.Glue.Rest.Client.Framework;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Bim360.Glue.Rest.Client.Implementation
{
    public class GlueDebugClient : IGlueClient
    {
        private readonly GlueClient glueClient;
        private readonly IResponseDeserializer responseDeserializer;

        public GlueDebugClient(GlueClient glueClient, IResponseDeserializer responseDeserializer)
        {
            this.glueClient = glueClient;
            this.responseDeserializer = responseDeserializer;
        }

        /// <summary>
        /// Delegates to the wrapped client, so a session set here is the one GlueClient checks.
        /// </summary>
        public ICurrentSession CurrentSession
        {
            get { return this.glueClient.CurrentSession; }
            set { this.glueClient.CurrentSession = value; }
        }
        /// <summary>
        /// Raised from Send with the request and the full body bytes, and only when a handler is
        /// attached.
        /// </summary>
        public event Action<IClientRequest, byte[]> OnPayloadReceived;
        /// <summary>
        /// The elapsed time covers sending the request and copying the entire body, not just the
        /// wait for headers.
        /// </summary>
        public event Action<IClientRequest, TimeSpan> RequestTimeMeasured;

        /// <summary>
        /// Bypasses timing and events: the wrapped response is disposed, and the returned response
        /// has a null payload plus copies of its status and headers.
        /// </summary>
        public async Task<IClientResponse> SendNoResponse(IClientRequest glueRequest,
                                                          CancellationToken token = new CancellationToken())
        {
            using (var response = await glueClient.Send(glueRequest, token)
                                                  .ConfigureAwait(false))
            {
                return new DebugClientResponse(null, response.StatusCode, response.Headers, response.ContentHeaders);
            }
        }
        
        public async Task<IClientResponse> Send(IClientRequest glueRequest,
                                                CancellationToken token = new CancellationToken())
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();
            var response = await glueClient.Send(glueRequest, token)
                                           .ConfigureAwait(false);
            // The body stream is drained into memory and disposed, so the same bytes can be handed
            // to the event and to the returned response.
            var buffer = new MemoryStream();
            using (var stream = await response.GetStream().ConfigureAwait(false))
            {
                await stream.CopyToAsync(buffer).ConfigureAwait(false);
            }
            stopwatch.Stop();

            if (RequestTimeMeasured != null)
            {
                this.RequestTimeMeasured.Invoke(glueRequest, stopwatch.Elapsed);
            }
            var payload = buffer.ToArray();

            if (OnPayloadReceived != null)
            {
                this.OnPayloadReceived.Invoke(glueRequest, payload);
            }

            return new DebugClientResponse(payload,
                                           response.StatusCode,
                                           response.Headers,
                                           response.ContentHeaders);
        }

        public async Task<IClientResponse<TResponseObject>> Send<TResponseObject>(IClientRequest glueRequest,
                                                                                  CancellationToken token = new CancellationToken())
        {
            // The cast relies on Send returning a DebugClientResponse, which it does on every path
            // that returns.
            var response = (DebugClientResponse)await this.Send(glueRequest, token)
                                                          .ConfigureAwait(false);
            // Reads from a fresh stream over the buffered payload, so the bytes the events
            // received are the ones deserialized.
            var responseObject = responseDeserializer.Deserialize<TResponseObject>(new StreamReader(new MemoryStream(response.Payload)));
            return new ClientResponse<TResponseObject>(response.StatusCode, response.Headers, responseObject);
        }

        public async Task<IClientResponse<System.Collections.Generic.IEnumerable<TResponseObject>>> SendWithListResponse<TResponseObject>(IClientRequest glueRequest)
            where TResponseObject : class
        {
            // Same as the typed variant, but with the list deserializer and no cancellation token.
            var response = (DebugClientResponse)await this.Send(glueRequest)
                                                          .ConfigureAwait(false);
            var responseObject = responseDeserializer.DeserializeList<TResponseObject>(new MemoryStream(response.Payload));
            return new ClientResponse<System.Collections.Generic.IEnumerable<TResponseObject>>(response.StatusCode,
                                                                                               response.Headers,
                                                                                               responseObject);
        }
        
        public Uri BaseUrl { get { return glueClient.BaseUrl; } }
    }
}
