using System.IO;
using Autodesk.Bim360.Logging;
using Autodesk.Bim360.Support.Extensions;
using Autodesk.Bim360.Support.FileSystem;

namespace Autodesk.Bim360.Support.Security
{
    /// <summary>
    ///     Provides an implementation of the <see cref="IDirectoryEncryption"/> interface using
    ///     <see cref="FileSystem.IFileSystem" /> and the standard library's <see cref="DirectoryInfo" /> class.
    /// </summary>
    /// <remarks>
    ///     This class is currently only supported by Windows with the NTFS filesystem.
    /// </remarks>
    public class DirectoryEncryption : IDirectoryEncryption
    {
        private readonly IFileSystem fileSystem;

        /// <summary>
        ///     Constructs an instance of a <see cref="DirectoryEncryption" /> object that
        ///     uses the specified <see cref="Bim360.Support.FileSystem.IFileSystem" /> to
        ///     determine the encryption status of files and directories.
        /// </summary>
        /// <param name="fileSystem">
        ///     An <see cref="FileSystem.IFileSystem" /> which will be used to determine the
        ///     encryption status of a directory.
        /// </param>
        public DirectoryEncryption(IFileSystem fileSystem)
        {
            this.fileSystem = fileSystem;
        }

        /// <summary>
        ///     Checks whether a directory is encrypted.
        /// </summary>
        /// <param name="directory">Directory to check encryption for.</param>
        /// <returns>True or false depending on encryption status, false if the directory does not exist</returns>
        /// <exception cref="System.Security.SecurityException">
        ///     If caller does not have sufficient rights to put a call
        /// </exception>
        public bool DirectoryEncrypted(string directory)
        {
            // A missing directory returns false rather than throwing, so the retry loop treats it
            // the same as an unencrypted one.
            if (!fileSystem.DirectoryExists(directory))
            {
                return false;
            }

            // This reads the directory's current attributes from disk through DirectoryInfo, not
            // through fileSystem. Only the existence check goes through the injected abstraction.
            FileAttributes fileAttributes = new DirectoryInfo(directory).Attributes;

            // Check if the encrypt attribute is set
            if (fileAttributes.HasFlag(FileAttributes.Encrypted))
            {
                return true;
            }

            return false;
        }
    }
}
