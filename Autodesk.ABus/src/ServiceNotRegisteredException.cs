/*
 * Exception type in the ABusException hierarchy, so it inherits the generated ErrorId and the
 * bracketed-id prefix on Message.
 */
using System;

namespace Autodesk.ABus
{
    public class ServiceNotRegisteredException : ABusException
    {
        public ServiceNotRegisteredException(string message)
            : base(message)
        {
        }

        public ServiceNotRegisteredException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
