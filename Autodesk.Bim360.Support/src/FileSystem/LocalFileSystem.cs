using System.IO;

namespace Autodesk.Bim360.Support.FileSystem
{
    /// <summary>
    /// Implements <see cref="IFileSystem"/> with the machine's own file system.
    /// </summary>
    public class LocalFileSystem : IFileSystem
    {
        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }
    }
}
