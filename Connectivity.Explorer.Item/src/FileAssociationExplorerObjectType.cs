using System;
using Connectivity.Explorer.Framework;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// Represents the FileAssociationExplorerObject type.
    /// </summary>
    class FileAssociationExplorerObjectType : IExplorerObjectType
    {
        /// <summary>
        /// Gets the FileAssociationExplorerObject type
        /// </summary>
        public override Type Type
        {
            // Lets the framework map this type entry to FileAssociationExplorerObject.
            get { return typeof (FileAssociationExplorerObject); }
        }
    }
}
