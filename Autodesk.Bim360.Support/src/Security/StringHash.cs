/*
 * Hashes a string's UTF-8 bytes with SHA-1 and can render the 20-byte digest as 40 uppercase hex
 * characters, two per byte.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Autodesk.Bim360.Support.Security
{
    public static class StringHash
    {
        public static byte[] GetHash(string inputString)
        {
            HashAlgorithm algorithm = SHA1.Create();
            return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }

        public static string GetHashString(string inputString)
        {
            StringBuilder sb = new StringBuilder();
            // X2 pads each byte to two digits, so 0x0A becomes "0A" and the length stays fixed.
            foreach (byte b in GetHash(inputString))
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }
    }
}
