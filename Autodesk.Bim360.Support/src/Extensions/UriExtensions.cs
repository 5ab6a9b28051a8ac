using System;

namespace Autodesk.Bim360.Support.Extensions
{
    public static class UriExtensions
    {
        /// <summary>
        /// Joins a relative path (with its query) onto the base address with a single '/', so a
        /// base with a path such as "http://host/api" keeps it: "http://host/api/v3/projects".
        /// </summary>
        public static Uri Append(this Uri baseUri, string relativePath)
        {
            return new Uri(baseUri.AbsoluteUri.TrimEnd('/') + "/" + relativePath.TrimStart('/'));
        }
    }
}
