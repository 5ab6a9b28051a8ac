using System;
using System.IO;

namespace Autodesk.Bim360.Support.FileSystem
{
    /// <summary>
    /// Provides utility functions for path operations
    /// </summary>
    public static class PathUtils
    {
        /// <summary>
        /// Given two paths, produces a relative path in .NET 4.5
        /// </summary>
        /// <param name="fromPath">Source path</param>
        /// <param name="toPath">Destination path</param>
        /// <returns>Relative path</returns>
        public static string MakeRelativePath(string fromPath, string toPath)
        {
            // An empty path is rejected with ArgumentNullException, not ArgumentException.
            if (string.IsNullOrEmpty(fromPath)) 
                throw new ArgumentNullException("fromPath");
            if (string.IsNullOrEmpty(toPath))
                throw new ArgumentNullException("toPath");
            try
            {
                Uri fromUri = new Uri(fromPath);
                Uri toUri = new Uri(toPath);
                // Both paths must be absolute for Uri to parse them. For fromPath to be treated as
                // a folder it needs a trailing separator; otherwise its last segment is dropped
                // when the relative path is built.
                return Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString()).Replace('/', Path.DirectorySeparatorChar);
            }
            catch (UriFormatException e)
            {
                throw new ArgumentException(string.Format("XRef has a path that is not absolute: {0} or {1}",fromPath,toPath),e);
            }
        }
    }
}
