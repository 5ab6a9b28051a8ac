/*
 * Describes one parent-to-child link between two FileDataNode instances, both read-only.
 */
namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    public interface IFileDataNodeAssociation
    {
        FileDataNode Parent { get; }
        FileDataNode Child { get; }
    }
}
