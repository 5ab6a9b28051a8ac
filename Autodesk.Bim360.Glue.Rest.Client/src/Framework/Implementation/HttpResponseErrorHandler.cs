/*
 * Turns a failed HTTP response into a GlueRestException that carries the status code; every path
 * throws, so HandleError never returns normally.
 */
using Autodesk.Bim360.Glue.Rest.Client.Properties;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class HttpResponseErrorHandler : IHttpResponseErrorHandler
    {
        public async Task HandleError(HttpResponseMessage response)
        {
            // A 503 throws a fixed resource message at once, without reading the body.
            if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                throw new GlueRestException(Resources.ERROR_SERVER_UNAVAILABLE, HttpStatusCode.ServiceUnavailable);
            }

            string reason = null;
            try
            {
                reason = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
            catch
            {
                reason = response.ReasonPhrase;
            }

            // A blank body, or one that could not be read, falls back to the response's reason
            // phrase.
            if (string.IsNullOrWhiteSpace(reason))
            {
                reason = null;
            }

            throw new GlueRestException(reason ?? response.ReasonPhrase, response.StatusCode);
        }
    }
}
