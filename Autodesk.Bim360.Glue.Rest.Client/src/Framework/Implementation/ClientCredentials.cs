/*
 * Settable holder for an API key, secret, base Url and environment; ClientCredentialFactory fills
 * in the first three.
 */
using System;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class ClientCredentials : IClientCredentials
    {
        public string ApiKey { get; set; }
        public string ApiSecret { get; set; }
        public Uri Url { get; set; }
        public GlueEnvironment Environment { get; set; }
    }
}
