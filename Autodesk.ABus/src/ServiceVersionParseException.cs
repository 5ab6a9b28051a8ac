/*
 * Exception type in the ABusException hierarchy, so it inherits the generated ErrorId and the
 * bracketed-id prefix on Message.
 */
using System;

namespace Autodesk.ABus
{
    public class ServiceVersionParseException : ABusException
    {
        public ServiceVersionParseException(string message)
            : base(message)
        {
        }

        public ServiceVersionParseException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
