/*
 * Base of ABusFatalServiceException, so catching this type also catches fatal service failures.
 */
using System;

namespace Autodesk.ABus
{
    public class ABusServiceException : ABusException
    {
        public ABusServiceException(string message)
            : base(message)
        {
        }

        public ABusServiceException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
