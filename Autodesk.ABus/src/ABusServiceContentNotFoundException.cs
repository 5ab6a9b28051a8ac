/*
 * Exception type in the ABusException hierarchy, so it inherits the generated ErrorId and the
 * bracketed-id prefix on Message.
 */
using System;

namespace Autodesk.ABus
{
    public class ABusServiceContentNotFoundException : ABusException
    {
        public ABusServiceContentNotFoundException(string message)
            : base(message)
        {
        }

        public ABusServiceContentNotFoundException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
