namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    public abstract class DependencyTreeSettingsViewModel : NotifyPropertyChanged
    {
        #region constructors

        /// <summary>
        /// Derived classes supply Uid and HelpKeyword. Title falls back to the shared settings
        /// title.
        /// </summary>
        protected DependencyTreeSettingsViewModel()
        {
            // Intentionally contained empty, already inherits from NotifyPropertyChanged.
        }
        #endregion constructors

        /// <summary>
        /// Gets the unique Uid
        /// </summary>
        public abstract string Uid { get; }

        /// <summary>
        /// Gets the context help Id
        /// </summary>
        public abstract string HelpKeyword { get; }

        /// <summary>
        /// Gets the dialog title. May be overriden by specific dialogs (e.g. file move, copy, rename)
        /// </summary>
        public virtual string Title
        {
            get { return Resource.SettingsDialogTitle; }
        }
    }
}
