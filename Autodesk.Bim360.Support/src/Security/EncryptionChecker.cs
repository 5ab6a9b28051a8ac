/*
 * Keeps checking through IDirectoryEncryption until the directory reports encrypted. Each negative
 * answer becomes a SecurityException, so the Retry policy configured below retries it up to the
 * given count, with delays handled by LinearDelayCalculationHandler.
 */
using System;
using System.IO;
using System.Security;
using Autodesk.Bim360.Logging;
using Autodesk.Bim360.Support.Extensions;
using Autodesk.Bim360.Support.Retries;

namespace Autodesk.Bim360.Support.Security
{
    public class EncryptionChecker : IEncryptionChecker
    {
        private static readonly ILog LOG = LogManager.GetCurrentClassLogger();
        private readonly IDirectoryEncryption directoryEncryption;

        public EncryptionChecker(IDirectoryEncryption directoryEncryption)
        {
            this.directoryEncryption = directoryEncryption;
        }

        public bool CheckDirectoryEncrypted(string directory, int retries, TimeSpan delay)
        {
            LOG.Debug("Check directory is encrypted " + directory);
            // Both lambdas share this counter. It rises only when the check answers false, so a
            // SecurityException thrown by DirectoryEncrypted itself is retried without raising the
            // logged count.
            int retryCount = 0;

            Retry retry = new Retry
            {
                Retries = retries,
                InitialDelay = delay,
                OnCalculateRetryDelay = Retry.LinearDelayCalculationHandler,
                ThrowAfterRetryFailure = false
            };

            retry.AddExceptionHandler<SecurityException>(
                (ex, context) =>
                {
                    LOG.WarnFormat("Check directory is encrypted fail, retries: {0}, directory: {1}", retryCount, directory);
                    
                    return RetryAction.Retry;
                });

            return retry.Call(() =>
            {
                // Throwing here instead of returning false sends a negative answer into the
                // SecurityException handler above, so it is retried like an access failure.
                if (!directoryEncryption.DirectoryEncrypted(directory))
                {
                    retryCount++;
                    throw new SecurityException("Directory is not encrypted " + directory);
                }

                return true;
            });
        }
    }
}
