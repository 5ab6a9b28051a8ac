using System.Collections.Generic;
using System.Net.Http.Headers;

namespace Autodesk.Bim360.Http
{
    /// <summary>
    ///     Header Collection
    /// </summary>
    public interface IHeaderCollection
    {
        /// <summary>
        ///     Gets the user agent.
        /// </summary>
        /// <value>The user agent.</value>
        ICollection<ProductInfoHeaderValue> UserAgent { get; }

        /// <summary>
        /// Sets a header sent with every request, replacing any earlier value of that name.
        /// </summary>
        void Add(string name, string value);
    }
}
