namespace Autodesk.ABus
{
    /// <summary>
    /// Use this exception when the access token is invalid.
    /// </summary>
    public class InvalidAccessTokenException : ABusException
    {
        /// <summary>
        /// Only a message constructor exists, so no inner exception can be attached.
        /// </summary>
        public InvalidAccessTokenException(string message) : base(message)
        {
        }
    }
}
