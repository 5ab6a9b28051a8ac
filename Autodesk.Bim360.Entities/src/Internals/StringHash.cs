/*
 * Hashes the UTF-8 bytes of a string with SHA-1. GetHashString renders the 20-byte digest as 40
 * uppercase hex characters, two for each byte.
 */
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Autodesk.Bim360.Entities.Internals
{
	internal static class StringHash
	{
		public static byte[] GetHash(string inputString)
		{
			HashAlgorithm algo = SHA1.Create();
			return algo.ComputeHash(Encoding.UTF8.GetBytes(inputString));
		}

		public static string GetHashString(string inputString)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte curByte in GetHash(inputString))
				sb.Append(curByte.ToString("X2"));
			return sb.ToString();
		}
	}
}
