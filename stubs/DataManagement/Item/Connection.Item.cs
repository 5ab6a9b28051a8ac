// Stand-in for the client library's server connection record (Autodesk.DataManagement.Client.Framework.Vault.
// Currency.Connections.Connection) that the item extension passes to the explorer's services.
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections
{
    public partial class Connection
    {
        public string Server { get; set; } = "localhost";
        public string Vault { get; set; } = "Vault";
        public string UserName { get; set; } = "Administrator";
    }
}
