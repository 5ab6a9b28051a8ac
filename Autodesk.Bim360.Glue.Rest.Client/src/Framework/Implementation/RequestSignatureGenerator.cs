/*
 * Produces the timestamp and signature used to sign requests. The signature is the MD5 hash of the
 * API key, secret and timestamp joined without separators, written as 32 lowercase hex characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Autodesk.Bim360.Glue.Rest.Client.Framework.Implementation
{
    public class RequestSignatureGenerator : IRequestSignatureGenerator
    {
        public string CreateTimestamp()
        {
            // Whole seconds since the Unix epoch in UTC, truncated by the int cast; e.g. 100.7
            // seconds gives 100.
            return ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
        }

        public string CreateSignature(IClientCredentials credentials, string timestamp)
        {
            var rawSignatureString = credentials.ApiKey + credentials.ApiSecret + timestamp;
            return ComputeMD5Hash(rawSignatureString);
        }

        private string ComputeMD5Hash(string aString)
        {
            MD5 md5 = MD5.Create();
            byte[] bytes = Encoding.UTF8.GetBytes(aString);
            byte[] hashBytes = md5.ComputeHash(bytes);

            var sb = new StringBuilder();
            for (int i = 0; i < hashBytes.Length; i++)
            {
                // x2 writes each byte as two lowercase hex digits, so the 16 hash bytes give 32
                // characters.
                sb.Append(hashBytes[i].ToString("x2"));
            }

            return sb.ToString();
        }
    }
}
