using System;

namespace Autodesk.ABus
{
    /// <summary>
    /// Use this exception when the service encounters a fatal issue which has been handled gracefully as oppose to an unhandled exception.
    /// </summary>
    public class ABusFatalServiceException : ABusServiceException
    {
        /// <summary>
        /// Derives from ABusServiceException, so handlers for that type also catch this one unless
        /// they test for it first.
        /// </summary>
        public ABusFatalServiceException(string message)
            : base(message)
        {
        }

        public ABusFatalServiceException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
