using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Autodesk.Bim360.Logging;

namespace Autodesk.Bim360.Support.Security
{
    /// <summary>
    ///     Utility operations when using certificates
    /// </summary>
    public static class CertificateCryptography
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(CertificateCryptography));

        /// <summary>
        ///     Retrieves a certificate from the certificate store by friendly name
        /// </summary>
        /// <returns>
        ///     The matching certificate if it exists, otherwise null
        /// </returns>
        public static X509Certificate2 GetCertificateFromStore(StoreLocation storeLocation, string friendlyName)
        {
            // Only the first certificate with an exactly matching friendly name, compared
            // case-sensitively, is returned. If none matches, the result is null.
            X509Certificate2 matchingCertificate = null;
            X509Store store = new X509Store(storeLocation);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                foreach (X509Certificate2 certificate in store.Certificates)
                {
                    if (certificate.FriendlyName == friendlyName)
                    {
                        matchingCertificate = certificate;
                        break;
                    }
                }
            }
            finally
            {
                store.Close();
            }

            return matchingCertificate;
        }

        /// <summary>
        ///     Extracts a provider from a certificate that allows encryption and decryption
        /// </summary>
        /// <param name="certificate">Certificate</param>
        /// <param name="getPrivateKey">True if the private key is required (for decryption)</param>
        /// <returns>RSACryptoServiceProvider instance</returns>
        public static RSACryptoServiceProvider GetRsaProvider(X509Certificate2 certificate, bool getPrivateKey)
        {
            if (getPrivateKey)
            {
                if (!certificate.HasPrivateKey)
                {
                    var ex = new NotSupportedException("Private key was requested, but is unavailable.");
                    LOG.Error(ex);
                    throw ex;
                }
                // A key that is not an RSACryptoServiceProvider comes back as null, not as an
                // exception.
                return certificate.PrivateKey as RSACryptoServiceProvider;
            }
            return certificate.PublicKey.Key as RSACryptoServiceProvider;
        }

        /// <summary>
        ///     Encrypts a secure string into an encrypted byte array
        /// </summary>
        /// <remarks>
        ///     The byte array uses UTF16 encoding - which is used internally in most WIN32 applications
        /// </remarks>
        /// <param name="provider">RSA Provider</param>
        /// <param name="plainText">Plain text to encrypt</param>
        /// <returns>Cipher text byte array</returns>
        public static byte[] Encrypt(RSACryptoServiceProvider provider, SecureString plainText)
        {
            // The second argument, true, selects OAEP padding. Decrypt must use the same padding.
            return SecureStringOperations.ProcessBytes(plainText, bytes => provider.Encrypt(bytes, true));
        }

        /// <summary>
        ///     Decrypts an encrypted byte array into a secure string
        /// </summary>
        /// <remarks>
        ///     The byte array uses UTF16 encoding - which is used internally in most WIN32 applications
        /// </remarks>
        /// <param name="provider">RSA Provider, often with the private key</param>
        /// <param name="cipherText">Cipher text to decrypt</param>
        /// <returns>Secure string plain text</returns>
        public static SecureString Decrypt(RSACryptoServiceProvider provider, byte[] cipherText)
        {
            // The decrypted buffer is zeroed by FromUtf16Bytes once it has been copied into the
            // secure string.
            return SecureStringOperations.FromUtf16Bytes(provider.Decrypt(cipherText, true));
        }


        /// <summary>
        ///     Extracts the encoded SPKI blob from an X509 certificate as a byte array
        /// </summary>
        public static byte[] ExtractSpkiBlob(this X509Certificate2 certificate)
        {
            // This reads the unmanaged certificate context directly, so the certificate must stay
            // alive and undisposed while this runs.
            SafeNativeMethods.CERT_CONTEXT certificateContext = (SafeNativeMethods.CERT_CONTEXT)
                Marshal.PtrToStructure(certificate.Handle, typeof(SafeNativeMethods.CERT_CONTEXT));

            SafeNativeMethods.CERT_INFO certificateInfo = (SafeNativeMethods.CERT_INFO)
                Marshal.PtrToStructure(certificateContext.pCertInfo, typeof(SafeNativeMethods.CERT_INFO));

            var subjectPublicKeyInfo = certificateInfo.SubjectPublicKeyInfo;

            uint sizeBlob = 0;
            IntPtr szOID_RSA_RSA = new IntPtr(8);
            // The first call passes a null buffer to ask for the required size, and the second
            // call fills a buffer of that size.
            if (!SafeNativeMethods.CryptEncodeObject(1, szOID_RSA_RSA, ref subjectPublicKeyInfo, null, ref sizeBlob))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            var blob = new byte[sizeBlob];
            if (!SafeNativeMethods.CryptEncodeObject(1, szOID_RSA_RSA, ref subjectPublicKeyInfo, blob, ref sizeBlob))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            return blob;
        }
    }
}
