using System;
using System.Net.Http;
using System.Net.Security;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Bim360.Http
{
    /// <summary>
    /// One manager per base address; disposing it disposes the client underneath.
    /// </summary>
    public interface IHttpClientManager : IDisposable
    {
        #region Properties

        /// <summary>
        ///     Gets BaseAddress: The base address of Uniform Resource Identifier (URI) of the Internet resource used when
        ///     sending requests.
        /// </summary>
        Uri BaseAddress { get; }

        /// <summary>
        ///     Gets the default request headers.
        /// </summary>
        /// <value>The default request headers.</value>
        IHeaderCollection DefaultRequestHeaders { get; }

        #endregion

        #region IPUbliCMethods

        // ReSharper disable once UnusedMember.Global
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, CancellationToken token = new CancellationToken());


        /// <summary>
        /// Sends the asynchronous.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="timeout">The timeout.</param>
        /// <param name="token">The token.</param>
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage message, TimeSpan timeout, CancellationToken token = new CancellationToken());
        #endregion

        #region properties
        /// <summary>
        /// Called for each server certificate during the TLS handshake; returning false rejects the
        /// connection.
        /// </summary>
        RemoteCertificateValidationCallback ServerCertificateValidationCallback { get; set; }

        
        #endregion


    }
}
