/*
 * Gives the view models their localized texts. Each property looks up its string by name through
 * one ResourceManager, which is built from this assembly's embedded resources the first time any
 * text is read.
 */
namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    /// <summary>
    /// The view models' texts, from Resource.resx.
    /// </summary>
    internal class Resource
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The manager is created on first access and then reused. The base name has to
                // match the full name of the embedded resource, namespace included, so that
                // lookups find it.
                return resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("Autodesk.DataManagement.Addin.UI.ViewModel.Resource", typeof(Resource).Assembly));
            }
        }

        /// <summary>{0} files selected, {1} MB</summary>
        internal static string FileCountMultiple => ResourceManager.GetString("FileCountMultiple");

        /// <summary>{0} file selected, {1} MB</summary>
        internal static string FileCountSingle => ResourceManager.GetString("FileCountSingle");

        /// <summary>Settings</summary>
        internal static string SettingsDialogTitle => ResourceManager.GetString("SettingsDialogTitle");
    }
}
