using System;

namespace Autodesk.Bim360.Support.Security
{
    public interface IEncryptionChecker
    {
        /// <summary>
        /// Checks up to 1 + retries times, waiting a growing delay between checks, and gives false
        /// when the directory never shows as encrypted.
        /// </summary>
        bool CheckDirectoryEncrypted(string directory, int retries, TimeSpan delay);
    }
}
