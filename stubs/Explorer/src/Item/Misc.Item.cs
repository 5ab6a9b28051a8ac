// Stand-in for pieces of the explorer program that only the item extension uses: the explorer object type
// base (Connectivity.Explorer.Framework.IExplorerObjectType), entity restrictions of the change dialogs
// (Connectivity.Explorer.Document.EntityRestrictionManager), an item's file association
// (Connectivity.Services.Item.FileAssociation), and namespaces the extension imports but takes nothing from.
using System;

namespace Connectivity.Explorer.Framework
{
    /// <summary>Describes one kind of explorer object; Type is the explorer object class.</summary>
    public abstract partial class IExplorerObjectType
    {
        public abstract Type Type { get; }
    }
}

namespace Connectivity.Explorer.Document
{
    public partial class EntityRestrictionManager
    {
        /// <summary>Why the server refuses a change of one entity; a suppressed one is let through.</summary>
        public partial class EntityRestriction
        {
            public bool Suppressed { get; set; }
            public string RestrictionMessage { get; set; }
        }
    }
}

namespace Connectivity.Services.Item
{
    /// <summary>A file linked to an item, and how.</summary>
    public partial class FileAssociation
    {
        public enum AssociationType { Composition, DesignDocument, Reference }
        public AssociationType Type { get; set; }
        public ItemFileLinkType FileLinkType { get; set; }
        public bool IsPinned { get; set; }
        public long FileIterationID { get; set; }
        public string FileName { get; set; }
        public long FileVersion { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as FileAssociation;
            return other != null && other.FileIterationID == FileIterationID && other.Type == Type && other.FileLinkType == FileLinkType;
        }
        public override int GetHashCode() { return FileIterationID.GetHashCode() ^ (int)Type; }
    }
}

namespace Connectivity.Request.Foundation.Services.Spec { internal static class ItemAnchor { } }
