using System.Windows;
using Autodesk.DataManagement.Addin.UI.ViewModel;

namespace Autodesk.DataManagement.Addin.UI.View
{
    /// <summary>The dialog that edits a dependency tree's settings; OK confirms them.</summary>
    public partial class DependencyTreeSettingsDialogView : Window
    {
        public DependencyTreeSettingsDialogView(DependencyTreeSettingsViewModel settings)
        {
            InitializeComponent();
            DataContext = settings;
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
