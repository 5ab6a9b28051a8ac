using System;

namespace Autodesk.ABus
{
    /// <summary>
    /// Indicates that the format of the URN doesn't match what the library was expecting.
    /// </summary>
    public class MalformedURNException : ABusException
    {
        /// <summary>
        /// ResourceName.FromString throws this for any URN that does not split into exactly four
        /// colon parts.
        /// </summary>
        public MalformedURNException(string message)
            : base(message)
        {
        }

        public MalformedURNException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
