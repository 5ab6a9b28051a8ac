/*
 * Owns one HttpClient for a base address, built on a handler with gzip decompression, no
 * pipelining and no automatic redirects, and sends requests through it. The client's own timeout
 * is set to infinite, so each send enforces its timeout by cancelling a token linked to the
 * caller's. When no timeout is given, the client's original default is used. Sends complete once
 * response headers are read. Default headers and the server-certificate callback are exposed so
 * callers can configure them before sending.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Bim360.Http
{
    public sealed class HttpClientManager : IHttpClientManager
    {
        #region Constructors

        private readonly HttpClient httpClient;

        static HttpClientManager()
        {
            // Runs once for the type and changes process-wide ServicePointManager settings, so
            // every connection in the process skips the 100-continue handshake and uses TLS 1.2.
            ServicePointManager.Expect100Continue = false;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        public HttpClientManager(Uri baseAddress)
        {
            LOG.WarnFormat("Creating client for {0}", baseAddress);
            MessageHandler = new WebRequestHandler
            {
                AutomaticDecompression = DecompressionMethods.GZip,
                AllowPipelining = false,

                //this one is important to false so that HTTP Client doesn't loose your initial Authorization Header
                AllowAutoRedirect = false
            };

            httpClient = new HttpClient(MessageHandler);
            // The built-in timeout is captured before being replaced, so the overload without a
            // timeout still has a limit.
            defaultTimeout = httpClient.Timeout;
            httpClient.Timeout = Timeout.InfiniteTimeSpan;
            httpClient.BaseAddress = baseAddress;
            DefaultRequestHeaders = new HeaderCollection(httpClient.DefaultRequestHeaders);
            
        }

        public RemoteCertificateValidationCallback ServerCertificateValidationCallback
        {
            get => MessageHandler.ServerCertificateValidationCallback;
            set => MessageHandler.ServerCertificateValidationCallback = value;
        }

        /// <summary>
        /// Accepts a server certificate only when the policy check reports no errors. It matches
        /// the delegate type that ServerCertificateValidationCallback takes.
        /// </summary>
        public static bool Validator(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors policyErrors)
        {
            return policyErrors == SslPolicyErrors.None;
        }

        #endregion

        #region IHttpsClientManager interface implementation

        public Uri BaseAddress => httpClient.BaseAddress;


        /// <summary>
        ///     Gets the default request headers.
        /// </summary>
        /// <value>The default request headers.</value>
        public IHeaderCollection DefaultRequestHeaders { get; private set; }

        /// <summary>
        ///     Gets the message handler.
        /// </summary>
        /// <value>The message handler.</value>
        public WebRequestHandler MessageHandler { get; private set; }

        // ReSharper disable once UnusedMember.Global
        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, CancellationToken token = new CancellationToken())
        {
            return SendAsync(message, defaultTimeout, token);
        }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, TimeSpan timeout, CancellationToken token = new CancellationToken())
        {
            // Linking lets either the caller's token or the timer end the send. For example, with
            // a 30 second timeout the request is cancelled after 30 seconds even if the caller
            // never cancels.
            var aggregatedSource = CancellationTokenSource.CreateLinkedTokenSource(token);
            aggregatedSource.CancelAfter(timeout);
            return httpClient.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, aggregatedSource.Token);
        }

        #endregion

        #region IDisposable Support

        private static readonly Logging.ILog LOG = Logging.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Disposes the client, which by default also disposes the handler passed to its
        /// constructor.
        /// </summary>
        public void Dispose()
        {
            httpClient.Dispose();
        }

        private TimeSpan defaultTimeout;

        #endregion
    }
}
