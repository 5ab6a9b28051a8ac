/*
 * Wraps an HttpResponseMessage, keeping its status code and the headers passed in, and serves the
 * body as a stream from one of three sources. Disposing the response disposes the message.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.IO;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class ClientResponse : IClientResponse
    {
        private readonly HttpResponseMessage message;
        private readonly byte[] body;

        public ClientResponse(HttpResponseMessage message, HttpResponseHeaders headers, HttpContentHeaders contentHeaders, bool hasBody = true)
        {
            this.message = message;
            StatusCode = message.StatusCode;
            Headers = headers;
            ContentHeaders = contentHeaders;
            HasBody = hasBody;
        }

        /// <summary>
        /// A buffered body sets HasBody to true; if body is null, GetStream falls back to reading
        /// the message content.
        /// </summary>
        public ClientResponse(HttpResponseMessage message, HttpResponseHeaders headers, HttpContentHeaders contentHeaders, byte[] body)
        {
            this.message = message;
            StatusCode = message.StatusCode;
            Headers = headers;
            ContentHeaders = contentHeaders;
            this.HasBody = true;
            this.body = body;
        }

        public bool HasBody { get; internal set; }
        public HttpStatusCode StatusCode { get; private set; }
        public HttpResponseHeaders Headers { get; private set; }
        public HttpContentHeaders ContentHeaders { get; private set; }

        /// <summary>
        /// A buffered array takes precedence over the live content, and each call wraps it in a new
        /// MemoryStream, so it can be read more than once. A response built with hasBody false and
        /// no array gives a null stream.
        /// </summary>
        public Task<Stream> GetStream()
        {
            if (body != null)
            {
                return Task.FromResult<Stream>(new MemoryStream(body));
            }
            else if (HasBody)
            {
                return message.Content.ReadAsStreamAsync();
            }
            else
            {
                return Task.FromResult<Stream>(null);
            }
        }

        public void Dispose()
        {
           message.Dispose();
        }
    }
}
