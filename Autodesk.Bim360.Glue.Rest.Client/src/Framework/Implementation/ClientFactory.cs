/*
 * Creates Glue clients for an environment from collaborators that are injected once and shared by
 * every client it builds. Credentials are resolved first, and their Url selects the HTTP client
 * manager. The manager, the credentials, the shared builder factory, error handler and
 * deserializer, and the client type, version and page id then go into a new GlueClient.
 * CreateDebugClient builds the same GlueClient and wraps it in a GlueDebugClient, which also
 * receives the deserializer.
 */
using Autodesk.Bim360.Glue.Rest.Client.Implementation;
using Autodesk.Bim360.Http;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class ClientFactory
    {
        private readonly IClientCredentialFactory glueClientCredentialFactory;
        private readonly IClientMessageBuilderFactory clientMessageBuilderFactory;
        private readonly IHttpResponseErrorHandler httpResponseErrorHandler;
        private readonly IResponseDeserializer responseDeserializer;
        private readonly HttpClientManagerFactory httpClientManagerFactory;

        public ClientFactory(IClientCredentialFactory glueClientCredentialFactory, 
            IClientMessageBuilderFactory clientMessageBuilderFactory , 
            IHttpResponseErrorHandler httpResponseErrorHandler , 
            IResponseDeserializer responseDeserializer,
            HttpClientManagerFactory httpClientManagerFactory)
        {
            this.glueClientCredentialFactory = glueClientCredentialFactory;
            this.clientMessageBuilderFactory = clientMessageBuilderFactory;
            this.httpResponseErrorHandler = httpResponseErrorHandler;
            this.responseDeserializer = responseDeserializer;
            this.httpClientManagerFactory = httpClientManagerFactory;
        }

        /// <summary>
        /// Whatever the credential factory throws for an environment propagates before any manager
        /// or client is created. clientVersion defaults to "1.0" and clientPageId to null, and both
        /// are passed on unchanged.
        /// </summary>
        public IGlueClient CreateClient(GlueEnvironment glueEnvironment, GlueClientType clientType , string clientVersion = "1.0", string clientPageId=null)
        {
            IClientCredentials credentials = glueClientCredentialFactory.CreateCredentials(glueEnvironment);
            // The manager is looked up by the credentials' base Url rather than by environment.
            return new GlueClient(httpClientManagerFactory.GetHttpClientManager(credentials.Url), credentials, clientMessageBuilderFactory,
                httpResponseErrorHandler, responseDeserializer, clientType, clientVersion, clientPageId);
        }

        public GlueDebugClient CreateDebugClient(GlueEnvironment glueEnvironment, GlueClientType clientType , string clientVersion = "1.0", string clientPageId=null)
        {
            IClientCredentials credentials = glueClientCredentialFactory.CreateCredentials(glueEnvironment);
            return new GlueDebugClient(new GlueClient(httpClientManagerFactory.GetHttpClientManager(credentials.Url), credentials, clientMessageBuilderFactory,
                httpResponseErrorHandler, responseDeserializer, clientType, clientVersion, clientPageId), responseDeserializer);
        }

       
    }
}
