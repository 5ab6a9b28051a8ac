using System;
using System.Net;
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework
{
    /// <summary>
    /// Defines methods that a class wrapping a response object should implement.
    /// </summary>
    public interface IClientResponse : IDisposable
    {
        /// <summary>
        /// Gets the Http status code for the response.
        /// </summary>
        HttpStatusCode StatusCode { get; }

        /// <summary>
        /// The response's Http headers.
        /// </summary>
        System.Net.Http.Headers.HttpResponseHeaders Headers { get; }

        /// <summary>
        /// The response's Http content headers.
        /// </summary>
        System.Net.Http.Headers.HttpContentHeaders ContentHeaders { get; }

        /// <summary>
        /// Gives the raw response body. IClientResponse is IDisposable, so the stream should be
        /// read before the response is disposed.
        /// </summary>
        System.Threading.Tasks.Task<System.IO.Stream> GetStream();
    }


    /// <summary>
    /// Unlike IClientResponse, this interface is not IDisposable and has no ContentHeaders or
    /// GetStream. The body is exposed only as the deserialized Payload.
    /// </summary>
    public interface IClientResponse<TResponseObject>
    {
        /// <summary>
        /// Gets the Http status code for the response.
        /// </summary>
        HttpStatusCode StatusCode { get; }

        /// <summary>
        /// The response's Http headers.
        /// </summary>
        System.Net.Http.Headers.HttpResponseHeaders Headers { get; }

        /// <summary>
        /// The object contained in the response.
        /// </summary>
        TResponseObject Payload { get; }
    }
    
}
