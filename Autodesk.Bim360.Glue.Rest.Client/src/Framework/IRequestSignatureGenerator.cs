namespace Autodesk.Bim360.Glue.Rest.Client.Framework
{
    /// <summary>
    /// Defines methods that a signature generator for BIM 360 BAX should implement.
    /// </summary>
    public interface IRequestSignatureGenerator
    {
        /// <summary>
        /// Creates a timestamp. 
        /// </summary>
        /// <returns>An instance of <see cref="string"/>.</returns>
        string CreateTimestamp();

        /// <summary>
        /// Creates a signature.
        /// </summary>
        /// <param name="credentials">The client credentials.</param>
        /// <param name="timestamp">A timestamp created by <see cref="CreateTimestamp"/>.</param>
        /// <returns>An instance of <see cref="string"/>.</returns>
        string CreateSignature(IClientCredentials credentials, string timestamp);
    }
}
