using System;
namespace Autodesk.ABus.Infosets
{
    /// <summary>
    /// Create info is a facet information that every ABus resource is required to have.
    /// Understanding creator and creation time of the resource is important.
    /// </summary>
    /// <seealso cref="Autodesk.ABus.Facets.Core.CoreInfoFacet" />
    public interface ICreationInfo
    {
        /// <summary>
        /// Gets or sets the name of the creator.This property is optional.If missing, then lookup the AuthorFacet.
        /// </summary>
        /// <value>
        /// The creator.
        /// </value>
        String Creator { get; }
        /// <summary>
        /// Gets or sets the created time.
        /// </summary>
        /// <value>
        /// The created time.
        /// </value>
        String CreatedTime { get; }
    }
}
