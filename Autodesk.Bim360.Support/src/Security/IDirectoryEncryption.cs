namespace Autodesk.Bim360.Support.Security
{
    public interface IDirectoryEncryption
    {
        /// <summary>
        /// True when the directory exists and carries the encrypted attribute.
        /// </summary>
        bool DirectoryEncrypted(string directory);
    }
}
