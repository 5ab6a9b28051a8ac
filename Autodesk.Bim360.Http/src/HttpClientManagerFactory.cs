/*
 * Hands out one HttpClientManager per base address, creating it on the first request and returning
 * the cached instance for later requests with an equal Uri. One lock on the cache guards lookup,
 * creation and disposal.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Bim360.Http
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public sealed class HttpClientManagerFactory : IHttpClientManagerFactory
    {
        #region Factory Methods

        public IHttpClientManager GetHttpClientManager(Uri baseAddress)
        {
            lock (cachedClients)
            {
                HttpClientManager httpClientManager;
                if (!cachedClients.TryGetValue(baseAddress, out httpClientManager))
                {
                    httpClientManager = new HttpClientManager(baseAddress);
                    // Lookup and insert share the lock, so two threads cannot both create a
                    // manager for one address.
                    cachedClients.Add(baseAddress, httpClientManager);
                }
                return httpClientManager;
            }
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            lock (cachedClients)
            {
                foreach (var httpsClientManager in cachedClients.Values)
                    httpsClientManager.Dispose();
                // Clearing the cache means a later request builds a fresh manager instead of
                // getting back a disposed one.
                cachedClients.Clear();
            }
        }

        private readonly Dictionary<Uri, HttpClientManager> cachedClients = new Dictionary<Uri, HttpClientManager>();

        #endregion
    }
}
