/*
 * Shared names: the header that carries the auth token, and an HttpMethod instance for PATCH
 * requests.
 */
using System.Net.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class ClientConstants
    {
        public const string AUTH_TOKEN_HEADER = "X-Glue-Auth-Token";
        public readonly static HttpMethod Patch = new HttpMethod("PATCH");
    }
}
