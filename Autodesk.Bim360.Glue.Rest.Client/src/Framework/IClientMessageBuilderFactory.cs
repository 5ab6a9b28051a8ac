using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Autodesk.Bim360.Bax;
using Autodesk.Bim360.Glue.Rest.Client.Implementation;
using Autodesk.Bim360.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework
{
    /// <summary>
    /// Defines methods that a request builder factory should implement.
    /// </summary>
    public interface IClientMessageBuilderFactory
    {
        /// <summary>
        /// Create an instance of <see cref="IClientMessageBuilder"/>.
        /// </summary>
        /// <param name="baseUri">The base Uri of the client.</param>
        /// <param name="glueClientCredentials">The client credentials.</param>
        /// <param name="httpMethod">The HTTP method of the request to build.</param>
        /// <param name="flags">The request flags.</param>
        /// <returns>An instance of <see cref="IClientMessageBuilder"/>.</returns>
        IClientMessageBuilder Create(Uri baseUri, IClientCredentials glueClientCredentials, HttpMethod httpMethod, ClientRequestFlags flags);
    }

    /// <summary>
    /// Defines methods that a client factory should implement.
    /// </summary>
    public interface IClientCredentialFactory
    {
        /// <summary>
        /// Creates an instance of the credential for the <see cref="GlueEnvironment"/> specified.
        /// </summary>
        /// <param name="glueEnvironment">The <see cref="GlueEnvironment"/>.</param>
        /// <returns>An instance implementing <see cref="IClientCredentials"/>.</returns>
        IClientCredentials CreateCredentials(GlueEnvironment glueEnvironment);
    }
}
