/*
 * Abstracts the creation of a FolderDataNode from a name and a remote path.
 */
namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    public interface IFolderDataItemFactory
    {
        FolderDataNode CreateFolder(string name, string remotePath);
    }
}
