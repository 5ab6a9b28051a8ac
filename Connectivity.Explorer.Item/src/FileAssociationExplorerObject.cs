using System;
using Connectivity.Explorer.Document;
using Connectivity.Services.Item;

namespace Connectivity.Explorer.Item
{
    /// <summary>
    /// Represents a file association explorer object
    /// </summary>
    public class FileAssociationExplorerObject : FileVersionExplorerObject
    {
        /// <summary>
        /// Create a FileAssociationExplorerObject instance from a FileAssociation instance
        /// </summary>
        /// <param name="fileAssoc">FileAssociation instance</param>
        /// <param name="fileVersion">Explorer object of the associated file version</param>
        public FileAssociationExplorerObject(FileAssociation fileAssoc, FileVersionExplorerObject fileVersion) : 
            base(fileVersion.FileVersion)
        {
            // FileAssociation is set only here, since the setter is private.
            FileAssociation = fileAssoc;
        }

        /// <summary>
        /// Gets the file association
        /// </summary>
        public FileAssociation FileAssociation
        {
            get;
            private set;
        }

        /// <summary>
        /// Determines if this file association object equals to the object passed into the method.
        /// </summary>
        /// <param name="obj">The object to be compared against.</param>
        /// <returns>True, if the object equals to the one pass in as parameter; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Two objects are equal only when both the base file-version identity and the
            // association match, so one file linked two ways gives two distinct rows.
            FileAssociationExplorerObject fileAssocEO = obj as FileAssociationExplorerObject;
            if (fileAssocEO == null)
                return false;

            if (!base.Equals(obj))
                return false;

            // The three checks below cover every null case, so the final Equals call always runs
            // on a non-null value.
            if ((FileAssociation == null) && (fileAssocEO.FileAssociation == null))
                return true;
            if ((FileAssociation != null) && (fileAssocEO.FileAssociation == null))
                return false;
            if ((FileAssociation == null) && (fileAssocEO.FileAssociation != null))
                return false;

            bool result = FileAssociation.Equals(fileAssocEO.FileAssociation);
            return result;
        }

        /// <summary>
        /// Gets the hash code that identifies this file association object.
        /// </summary>
        /// <returns>The hash code that identifies this file association object.</returns>
        public override int GetHashCode()
        {
            if (FileAssociation == null)
                return base.GetHashCode();

            // The association hash is combined by XOR so it stays consistent with Equals. A null
            // association falls back to the base hash.
            return base.GetHashCode() ^ FileAssociation.GetHashCode();
        }
    }
}
