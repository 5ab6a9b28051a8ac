/*
 * Models a tree of FileDataNode items as a Root, its Nodes and their parent-child Associations;
 * Add and Remove take an association and return a bool.
 */
using System.Collections.Generic;

namespace Autodesk.DataManagement.Addin.UI.ViewModel
{
    public interface IFileDataNodeTree
    {
        FileDataNode Root { get; }
        IEnumerable<FileDataNode> Nodes { get; }
        IEnumerable<IFileDataNodeAssociation> Associations { get; }

        bool Add(IFileDataNodeAssociation association);
        bool Remove(IFileDataNodeAssociation association);
    }
}
