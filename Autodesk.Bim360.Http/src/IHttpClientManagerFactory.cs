using System;

namespace Autodesk.Bim360.Http
{
    /// <summary>
    ///     Http factory
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public interface IHttpClientManagerFactory : IDisposable
    {
        /// <summary>
        /// Repeated calls with an equal address return the same shared instance.
        /// </summary>
        IHttpClientManager GetHttpClientManager(Uri baseAddress);
    }
}
