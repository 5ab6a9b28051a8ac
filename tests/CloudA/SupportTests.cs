/*
 * Tests the support helpers: StringHash, PathUtils.MakeRelativePath, EncryptionChecker with
 * DirectoryEncryption, the ConsoleTaskService and PausableConsoleTaskService lifecycles, and
 * CertificateCryptography. Small nested classes replace the real dependencies: FlakyEncryption
 * reports a folder as encrypted only from a chosen call on, and the two service subclasses record
 * their callbacks while their task waits on the cancellation token. The certificate test loads an
 * embedded PKCS#12 file, derives a certificate without the private key from it, encrypts with one
 * and decrypts with the other.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Bim360.Support.FileSystem;
using Autodesk.Bim360.Support.Security;
using Autodesk.Bim360.Support.Services;
using Xunit;

namespace Tests.CloudA
{
    public class SupportTests
    {
        [Fact]
        public void StringHash_GivesUpperCaseSha1Hex()
        {
            // The expected digest uses upper-case hex letters, so the case is part of what is
            // checked.
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", StringHash.GetHashString("abc"));
        }

        [Fact]
        public void MakeRelativePath_GoesFromFolderToFile_AndRejectsRelativeInput()
        {
            // Trimming and then adding one separator makes root end in exactly one separator,
            // whatever GetTempPath returns.
            var root = Path.GetTempPath().TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // The trailing separator marks from as a folder, so the path climbs one level:
            // <root>/my designs/ to <root>/standards/file c.dwg gives ../standards/file c.dwg.
            var from = Path.Combine(root, "my designs") + Path.DirectorySeparatorChar;
            var to = Path.Combine(root, "standards", "file c.dwg");
            Assert.Equal(Path.Combine("..", "standards", "file c.dwg"), PathUtils.MakeRelativePath(from, to));
            // A relative starting path is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => PathUtils.MakeRelativePath("parts", to));
        }

        class FlakyEncryption : IDirectoryEncryption
        {
            public int EncryptedFromCall;
            public int Calls;

            /// <summary>
            /// Calls counts every check, and the answer turns true on the call numbered
            /// EncryptedFromCall: with 3 the answers are false, false, true.
            /// </summary>
            public bool DirectoryEncrypted(string directory) => ++Calls >= EncryptedFromCall;
        }

        [Fact]
        public void EncryptionChecker_RetriesUntilEncrypted_AndGivesFalseWhenRetriesRunOut()
        {
            var late = new FlakyEncryption { EncryptedFromCall = 3 };
            // Two retries allow three calls in all, the first try plus two retries, and the third
            // call answers true.
            Assert.True(new EncryptionChecker(late).CheckDirectoryEncrypted("d", 2, TimeSpan.FromMilliseconds(1)));
            Assert.Equal(3, late.Calls);

            var never = new FlakyEncryption { EncryptedFromCall = int.MaxValue };
            // The answer never turns true, so the checker stops after the same three calls and
            // gives false.
            Assert.False(new EncryptionChecker(never).CheckDirectoryEncrypted("d", 2, TimeSpan.FromMilliseconds(1)));
            Assert.Equal(3, never.Calls);

            // a real folder without the encrypted attribute, and a missing one
            var encryption = new DirectoryEncryption(new LocalFileSystem());
            Assert.False(encryption.DirectoryEncrypted(Path.GetTempPath()));
            // A folder that does not exist gives false rather than an exception.
            Assert.False(encryption.DirectoryEncrypted(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
        }

        class WaitingService : ConsoleTaskService
        {
            public CancellationToken Token;
            public int Cleanups;

            protected override Task StartTask(CancellationToken ct)
            {
                Token = ct;
                // The task only ends when its token is cancelled, so End is what finishes it.
                return Task.Delay(Timeout.Infinite, ct);
            }

            protected override void OnStartup() { }

            protected override void OnCleanup() => Cleanups++;

            protected override void OnHandleException(Exception e) => throw e;
        }

        [Fact]
        public void ConsoleTaskService_BeginEndBegin_StartsTheSecondTaskUncancelled()
        {
            var service = new WaitingService();
            service.Begin();
            var first = service.Token;
            Assert.False(first.IsCancellationRequested);
            // End cancels the first token and runs the cleanup once.
            service.End();
            Assert.True(first.IsCancellationRequested);
            Assert.Equal(1, service.Cleanups);

            service.Begin();
            // The second Begin must get an uncancelled token, so the cancelled one from the first
            // run is not reused.
            Assert.False(service.Token.IsCancellationRequested);
            service.End();
            Assert.Equal(2, service.Cleanups);
        }

        class PausableService : PausableConsoleTaskService
        {
            public int Pauses, Continues;

            protected override Task StartTask(CancellationToken ct) => Task.Delay(Timeout.Infinite, ct);

            protected override void PauseTask() => Pauses++;

            protected override void ContinueTask() => Continues++;

            protected override void OnStartup() { }

            protected override void OnCleanup() { }

            protected override void OnHandleException(Exception e) => throw e;
        }

        [Fact]
        public void PausableConsoleTaskService_PausesAndContinuesOnlyOnAChangeOfState()
        {
            var service = new PausableService();
            service.Begin();
            // Trace: Continue while already running and the second Pause change nothing, so there
            // is one pause; of the next two Continue calls only the first counts.
            service.Continue();
            service.Pause();
            service.Pause();
            Assert.Equal(1, service.Pauses);
            service.Continue();
            service.Continue();
            Assert.Equal(1, service.Continues);
            service.End();
        }

        static SecureString Secure(string text)
        {
            var s = new SecureString();
            // The SecureString is built one character at a time.
            foreach (var c in text) s.AppendChar(c);
            return s;
        }

        // A self-signed RSA certificate with its private key (PKCS#12, password "test"), made with openssl.
        const string Pfx = "MIIGAQIBAzCCBccGCSqGSIb3DQEHAaCCBbgEggW0MIIFsDCCAq8GCSqGSIb3DQEHBqCCAqAwggKcAgEAMIIClQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQIEqa8N2KyywcCAggAgIICaBh4ChGi4aXnf/MBn5/QCxoc6kleg4EjlbDSaAmOPBDcdpHI4RTFCREmkEmfkYZFHpWOnaASQU07lSazH64AgDi9b1KMfrKqK9MDAz0lWaT2tgxCsgxIL7MLeWH5NdoU9mWb5ZXXbAQC/prJFYMNQ6R+udfuqOAHvZOtF3Jv8Xg3OZM6xvdK7DY8Dr/PgrQa9uS5PXEZmpkR9kUnWT+jBwGF8VpCF6eQ6knGMz/DPhDlgSkKNKiYyxqul+tqsMLjQ6DeatzerC9hXnqZ1NUcbI3h3pJzmQCxl8NJQFmRkIyq1zWhGDdJQ4mQgyzpqT11B3aXBMrnsVomEqqQAl05RZZD8+h6tLZ3d/7Wx9TVbVU05qQNQeiYn2zWs11uxzZbQouCTTd5uD6CMMZEIJFVVpF0VIVW9MuzKEK1wIhQ9XHosQs80KtwHbO5ixRiQUR9L5UNTBl4Eg2RFSjCrSOXwu14DbUAevMRYZDlKjr8ZTMGf3Uhl0U9qUornghNAvgPHyUaYdHQlU7s7Yhd+y0VSyqbOmyp0EguTYfuHOEOFmdEaBJU229QKKY+jWKMM4B1wKQ3fOys6+K6itaIeaImHoLQL0phcjCebDcKrBGOFO7AX8BaC/+8ueAdov9mE/pi5jh1YPfKNCtwKdbJqiloCcYa5tqGvVz3uVfjejCTgiFH4gg2z/dVa4L4ZC94T34JGazEDYLDCVaGbsZsziqpwi7fBvtvu09E74kVdOaDqYsqyjXxqEPg3QRawsVLfPfyl3lJreZ18mgiSefLAGusukFlTAySolsf20eGFx8za5C6ChfJRsXqEokwggL5BgkqhkiG9w0BBwGgggLqBIIC5jCCAuIwggLeBgsqhkiG9w0BDAoBAqCCAqYwggKiMBwGCiqGSIb3DQEMAQMwDgQIfYS26DqE5qkCAggABIICgFKX0LJdmdrhUIOBwQ/jpwx4SekWEQihrs49mwtkphbmvs2W99dW+FMtVfaRZY8CD+V2mn9/ah+9IrthfqC9U4AnZdQA1hsK1OwYlE+bdBl04p+Ydr8QHf44u5PDJaUJEfu4hEqtkcZhxOaNqGKg4JkVycEdQypCm1j2BWX2zQ7uKeXYr71DmAgukU9EokNGrXLb+MHpbkBKitX6VQUaYJ72qopVDVhZOQKbNWDjlNCJQvVPP+t4XnlJPbLGNDqkKuWcMgU+VKNyzFslcUyhRiCku4LIYLpqPfB5bzTb7xvd9IAq8iEFnM5TC6dXzXFwv/ScX1o0Y0YE+rhHibeG8GnQE+hSP9ykgOV1+hlFztO8HlUxwcVDQkmxNYtdwoqSA3p8XgreZQiwWmLDKtBodfeqkdC8Fe+5PeWBIVcg37X9dJuOBhgqXJscV6Gu5qSPdJ3tNkXMjulV1NvePiXKyVCHAiqtMPQaRbyMIgvIlvcKQ+bH9GhtJJMRFnQ2hhaLOj78AbcoHpTt0e0g4TpnUlrJK2AuHZyCf3jfoqXER1Fy5fB5kuVQaRe+GGXOQDFxC99FFa/HtVDS1cBzRoa315uZDwL4SWFfcnUN6HnEIRIFg4a0+w4WtLXBghfgmbdJkeoRp22qZHKqkOfw1Xz5rAR8YJeMS5r28kQPpcpfbx6uAe8R+y26ptJoPD3DayBBWHPtt5NUtGdhV9dxqpF8Xr2FadcY1r1wjGW+sTBneOdvi471pc3p8rH3Qrbx9o18QypRPMgKNCIbSGOB0iF0VVFPrek4URCQfjUK56vMFrstmbFHRCOdTFPYI2jwsZVQ0T+EQUGJ7MQJOhDKef2UgOIxJTAjBgkqhkiG9w0BCRUxFgQUDvde9Cj0+kBN7GcrLsUO8/jBwCAwMTAhMAkGBSsOAwIaBQAEFPM00K8NT5Ic/bJBD4+M3wbacmUmBAioj2b+JjIfvQICCAA=";

        [Fact]
        public void CertificateCryptography_EncryptsWithThePublicKey_AndDecryptsWithThePrivateKey()
        {
            // The password opens the PKCS#12 data, and Exportable keeps the private key usable.
            var withKey = new X509Certificate2(Convert.FromBase64String(Pfx), "test", X509KeyStorageFlags.Exportable);
            // RawData holds only the certificate itself, so this copy has no private key.
            var publicOnly = new X509Certificate2(withKey.RawData);

            // The second argument asks for the private key: false to encrypt with the public-only
            // copy, true to decrypt with the full certificate.
            var cipher = CertificateCryptography.Encrypt(CertificateCryptography.GetRsaProvider(publicOnly, false), Secure("pin 1234"));
            var plain = CertificateCryptography.Decrypt(CertificateCryptography.GetRsaProvider(withKey, true), cipher);
            // NetworkCredential turns the SecureString back into a string for comparison.
            Assert.Equal("pin 1234", new System.Net.NetworkCredential("", plain).Password);

            // Asking for the private key of a certificate that has none throws
            // NotSupportedException.
            Assert.Throws<NotSupportedException>(() => CertificateCryptography.GetRsaProvider(publicOnly, true));
            // A name matching no certificate in the store gives null rather than an exception.
            Assert.Null(CertificateCryptography.GetCertificateFromStore(StoreLocation.CurrentUser, "no such " + Guid.NewGuid()));
        }
    }
}
