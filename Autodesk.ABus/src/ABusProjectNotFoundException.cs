using System;

namespace Autodesk.ABus
{
    /// <summary>
    /// Use this exception when the project cannot be identified using the information provided in the request.
    /// </summary>
    public class ABusProjectNotFoundException : ABusException
    {
        /// <summary>
        /// Message should say which request data failed to identify the project, since the id alone
        /// does not.
        /// </summary>
        public ABusProjectNotFoundException(string message)
            : base(message)
        {
        }

        public ABusProjectNotFoundException(string message, Exception exception)
            : base(message, exception)
        {
        }
    }
}
