using System;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework
{
    /// <summary>
    /// Defines methods that a class containing credentials for a client implementation should implement.
    /// </summary>
    public interface IClientCredentials
    {
        /// <summary>
        /// Gets the API key for the client.
        /// </summary>
        string ApiKey { get; }

        /// <summary>
        /// Gets the API secret for the client.
        /// </summary>
        string ApiSecret { get; }

        /// <summary>
        /// The base URL for all requests.
        /// </summary>
        Uri Url { get; }

        /// <summary>
        /// Gets the BIM 360 environment the client will target.
        /// </summary>
        GlueEnvironment Environment { get; }
    }
}
