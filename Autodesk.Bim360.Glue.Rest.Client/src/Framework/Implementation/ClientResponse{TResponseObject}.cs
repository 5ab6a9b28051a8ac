/*
 * Carries a status code, response headers and a typed payload, each set only by the constructor;
 * it keeps no HttpResponseMessage and has no Dispose.
 */
using System.Net;
using System.Net.Http.Headers;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{

    public class ClientResponse<TResponseObject> : IClientResponse<TResponseObject>
    {

        public ClientResponse(HttpStatusCode statusCode, HttpResponseHeaders headers, TResponseObject payload)
        {
            StatusCode = statusCode;
            Headers = headers;
            Payload = payload;
        }

        public HttpStatusCode StatusCode { get; private set; }
        public HttpResponseHeaders Headers { get; private set; }
        public TResponseObject Payload { get; private set; }
    }
}
