using System.Net.Http;
using System.Net.Http.Headers;
using Autodesk.Bim360.Bax;
using Autodesk.Bim360.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework
{
    /// <summary>
    /// Defines methods that a class that builds requests for a Glue client should implement.
    /// </summary>
    public interface IClientMessageBuilder
    {
        /// <summary>
        /// Builds an Http request message.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="clientRequest">The client request.</param>
        /// <returns>An instance of <see cref="HttpRequestMessage"/>.</returns>
        HttpRequestMessage Build(ICurrentSession session, IClientRequest clientRequest);
    }
}
