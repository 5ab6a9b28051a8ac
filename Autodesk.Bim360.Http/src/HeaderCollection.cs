/*
 * Wraps an HttpClient's default request headers so callers can read the user-agent list and set a
 * named header, where setting a name replaces its earlier values instead of appending to them.
 */
using System.Collections.Generic;
using System.Net.Http.Headers;

namespace Autodesk.Bim360.Http
{
    /// <summary>
    ///     Header collection
    /// </summary>
    public class HeaderCollection : IHeaderCollection
    {
        public HeaderCollection(HttpRequestHeaders defaultRequestHeaders)
        {
            this.defaultRequestHeaders = defaultRequestHeaders;
        }

        /// <summary>
        ///     Gets the user agent.
        /// </summary>
        /// <value>The user agent.</value>
        public ICollection<ProductInfoHeaderValue> UserAgent => defaultRequestHeaders.UserAgent;

        public void Add(string name, string value)
        {
            // HttpRequestHeaders.Add appends to any existing values, so removing the name first
            // makes this a replace: adding X twice leaves only the second value.
            if (defaultRequestHeaders.Contains(name))
                defaultRequestHeaders.Remove(name);
            defaultRequestHeaders.Add(name, value);
        }

        #region Variables

        private readonly HttpRequestHeaders defaultRequestHeaders;

        #endregion
    }
}
