namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    /// <summary>
    /// Information about the connection state and vault
    /// </summary>
    public class ConnectionInfoViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the vault name
        /// </summary>
        public string VaultName { get; set; }
        
        /// <summary>
        /// Gets or sets the connection state tooltip describing the connection status (online or offline mode)
        /// </summary>
        public string Tooltip { get; set; }
    }
}
