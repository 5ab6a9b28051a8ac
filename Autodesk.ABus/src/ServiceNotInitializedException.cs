/*
 * Exception type in the ABusException hierarchy, so it inherits the generated ErrorId and the
 * bracketed-id prefix on Message.
 */
using System;

namespace Autodesk.ABus
{
    public class ServiceNotInitializedException : ABusException
    {
        public ServiceNotInitializedException(string message)
            : base(message)
        {
        }

        public ServiceNotInitializedException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
