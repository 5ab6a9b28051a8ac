namespace Autodesk.Bim360.Support.LocalMachine
{
    /// <summary>
    /// Implements <see cref="IHostInfo"/> interface
    /// </summary>
    public class HostInfo : IHostInfo
    {
        public string GetHostName()
        {
            // Returns the local machine's host name through the .NET DNS API.
            return System.Net.Dns.GetHostName();
        }
    }
}
