/*
 * Creates Glue REST clients. Each call wires a fresh ClientFactory with new credential,
 * message-builder, error-handler and deserializer instances, and passes it the one
 * HttpClientManagerFactory owned by this instance. The static Create, CreateDebug and AddSession
 * helpers work through a single shared factory instance, so callers can build clients and attach
 * sessions without managing a factory themselves. After Dispose, both instance creation methods
 * throw ObjectDisposedException.
 */
using System;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation;
using Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation.MessageBuilders;
using Autodesk.Bim360.Glue.Rest.Client.Implementation;
using Autodesk.Bim360.Http;
using Session = Autodesk.Bim360.Glue.Rest.Client.Implementation.Session;

namespace Autodesk.Bim360.Glue.Rest.Client
{
    public class GlueClientFactory : IDisposable
    {
        /// <summary>
        /// Process-wide instance behind the static helpers; nothing in this class disposes it.
        /// </summary>
        private static readonly GlueClientFactory STATIC_CLIENT_FACTORY = new GlueClientFactory();
        /// <summary>
        /// Passed to every ClientFactory this instance builds, and released in Dispose.
        /// </summary>
        private readonly HttpClientManagerFactory httpClientManagerFactory = new HttpClientManagerFactory();
        private bool isDisposed;

        public GlueClientFactory()
        {
        }

        public static IGlueClient Create(GlueEnvironment glueEnvironment,
                                         GlueClientType clientType,
                                         string clientVersion = "1.0",
                                         string clientPageId = null)
        {
            return STATIC_CLIENT_FACTORY.CreateClient(glueEnvironment, clientType, clientVersion, clientPageId);
        }

        public static IGlueClient CreateDebug(GlueEnvironment glueEnvironment,
                                              GlueClientType clientType,
                                              string clientVersion = "1.0",
                                              string clientPageId = null)
        {
            return STATIC_CLIENT_FACTORY.CreateDebugClient(glueEnvironment, clientType, clientVersion, clientPageId);
        }

        /// <summary>
        /// Replaces any session already on the client with a new Session built from the arguments.
        /// Requests flagged UseSession need one, because GlueClient throws ClientException when
        /// CurrentSession is null. Response pretty-printing is on unless pretty is false.
        /// </summary>
        public static void AddSession(IGlueClient client,
                                      string authToken,
                                      Guid? accountId,
                                      string hostName,
                                      bool pretty = true,
                                      bool pelvotor2016Beta = false)
        {
            client.CurrentSession = new Session
            {
                AuthToken = authToken,
                AccountId = accountId,
                AccountHostName = hostName,
                PrettyResponse = pretty,
                Pelvotor2016Beta = pelvotor2016Beta
            };
        }

        public IGlueClient CreateClient(GlueEnvironment glueEnvironment,
                                        GlueClientType clientType,
                                        string clientVersion = "1.0",
                                        string clientPageId = null)
        {
            CheckDisposed();
            // The collaborators are rebuilt on every call, so httpClientManagerFactory is the only
            // object shared across clients from this factory.
            var clientFactory = new ClientFactory(new ClientCredentialFactory(),
                                                  new ClientMessageBuilderFactory(new RequestSignatureGenerator()),
                                                  new HttpResponseErrorHandler(),
                                                  new ResponseDeserializer(),
                                                  httpClientManagerFactory);
            return clientFactory.CreateClient(glueEnvironment, clientType, clientVersion, clientPageId);
        }

        public GlueDebugClient CreateDebugClient(GlueEnvironment glueEnvironment,
                                                 GlueClientType clientType,
                                                 string clientVersion = "1.0",
                                                 string clientPageId = null)
        {
            CheckDisposed();
            // Same wiring as CreateClient; only the final call differs, producing the debug
            // wrapper.
            var clientFactory = new ClientFactory(new ClientCredentialFactory(),
                                                  new ClientMessageBuilderFactory(new RequestSignatureGenerator()),
                                                  new HttpResponseErrorHandler(),
                                                  new ResponseDeserializer(),
                                                  httpClientManagerFactory);
            return clientFactory.CreateDebugClient(glueEnvironment, clientType, clientVersion, clientPageId);
        }

        /// <summary>
        /// Run first by both creation methods and by Dispose.
        /// </summary>
        private void CheckDisposed()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException("GlueClientFactory already disposed.");
            }
        }

        /// <summary>
        /// The guard runs first, so a second Dispose throws ObjectDisposedException instead of
        /// disposing the manager factory again; the flag is set only after that disposal returns.
        /// </summary>
        public void Dispose()
        {
            CheckDisposed();
            httpClientManagerFactory.Dispose();
            isDisposed = true;
        }
    }
}
