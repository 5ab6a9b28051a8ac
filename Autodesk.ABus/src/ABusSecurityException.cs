using System;

namespace Autodesk.ABus
{
    /// <summary>
    /// Use this exception when permissions fail.
    /// </summary>
    public class ABusSecurityException : ABusException
    {
        /// <summary>
        /// Raised on permission failures; inherits the tracking id prefix on Message.
        /// </summary>
        public ABusSecurityException(string message)
            : base(message)
        {
        }

        public ABusSecurityException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
