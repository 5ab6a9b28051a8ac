/*
 * An IClientResponse held entirely in memory, built from a byte array, a status code and headers
 * rather than from a live HTTP message.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.IO;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{

    public class DebugClientResponse : IClientResponse
    {

        public DebugClientResponse(byte[] payload, HttpStatusCode statusCode, HttpResponseHeaders headers, HttpContentHeaders contentHeaders)
        {
            Payload = payload;
            StatusCode = statusCode;
            Headers = headers;
            ContentHeaders = contentHeaders;
        }

        public byte[] Payload { get; private set; }
        public HttpStatusCode StatusCode { get; private set; }
        public HttpResponseHeaders Headers { get; private set; }
        public HttpContentHeaders ContentHeaders { get; private set; }


        /// <summary>
        /// Each call returns a fresh MemoryStream over the same array, so the body can be read
        /// repeatedly; a null payload gives a null stream.
        /// </summary>
        public Task<Stream> GetStream()
        {
            if (Payload == null)
            {
                return Task.FromResult<Stream>(null);
            }
            else
            {
                return Task.FromResult<Stream>(new MemoryStream(Payload));
            }
        }

        /// <summary>
        /// Nothing is owned, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
