using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Autodesk.Bim360.Bax;
using Autodesk.Bim360.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework
{
    /// <summary>
    /// Defines methods that a class implementing error handling for the Glue Client should implement.
    /// </summary>
    public interface IHttpResponseErrorHandler
    {
        /// <summary>
        /// Handles the error returned by a BIM 360 web service implementing the BAX pattern.
        /// </summary>
        /// <param name="response">The response message handled.</param>
        /// <returns>A task.</returns>
        Task HandleError(HttpResponseMessage response);
    }
}
