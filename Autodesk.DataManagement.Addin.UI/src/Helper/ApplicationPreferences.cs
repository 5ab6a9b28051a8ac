using Autodesk.DataManagement.Addin.UI.Currency;

namespace Autodesk.DataManagement.Addin.UI.ViewModel.Helper
{
    /// <summary>Where the view models keep their settings: the host sets the storage once.</summary>
    public class ApplicationPreferences
    {
        public static ApplicationPreferences Instance { get; } = new ApplicationPreferences();

        public IPersistentStorage PersistentStorage { get; set; }
    }
}
