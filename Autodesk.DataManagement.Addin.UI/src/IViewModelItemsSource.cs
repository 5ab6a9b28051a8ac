/*
 * Lists what a view model reads: a folder factory, the file items, the requested files, and the
 * vault name and connection strings.
 */
using System.Collections.Generic;

namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    public interface IViewModelItemsSource
    {
        IFolderDataItemFactory FolderFactory { get; }
        IList<FileDataNode> ItemsSource { get; }
        List<FileDataNode> RequestedFiles { get; }
        string VaultName { get; }
        string ConnectionInfo { get; }
    }
}
