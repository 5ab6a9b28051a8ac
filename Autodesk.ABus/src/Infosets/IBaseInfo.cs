using System;
namespace Autodesk.ABus.Infosets
{
    /// <summary>
    /// A BaseInfo facet is information that every ABus resource is required to have.Is the resource assumed to be indexable or not?
    /// What is the name of the resource, and what is its ID.
    /// </summary>
    /// <seealso cref="Autodesk.ABus.Facets.Core.CoreInfoFacet" />
    public interface IBaseInfo
    {
        /// <summary>
        /// Name - usually the primary name of the ABus resource, unless your extractor or content handling system overrides it.
        /// Note that some clients use the contents of the Name field as the displayed label;  in other words, you need to be careful with non-printing characters!
        /// [*A52] S
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        /// <remarks>
        /// Name - usually the primary name of the ABus resource, unless your extractor or content handling system overrides it.
        ///     Note that some clients use the contents of the Name field as the displayed label; in other words, you need to be careful with non-printing characters!
        /// [*A52] S
        /// </remarks>
        String Name { get; }

        /// <summary>
        /// indexable - a boolean value indicating if a given resource should or should not be indexed (st=disabled;ut=T)
        /// Some clients depend on this boolean to include/exclude entries from the index; in certain cases this is not desirable.
        /// </summary>
        /// <value>
        /// The storage value for the boolean.
        /// </value>
        /// <remarks>
        ///indexable - a boolean value indicating if a given resource should or should not be indexed (st=disabled;ut=T)
        /// Some clients depend on this boolean to include/exclude entries from the index; in certain cases this is not desirable.
        /// </remarks>
        Boolean Indexable { get; }

        /// <summary>
        /// Resource hash - any hash value that is useful to determine if the resource 
        /// (and thus the CoreInformationFacet) are different from the version found 
        /// different locations (usually resource replicas).
        /// This value must be consistent between all replicas of the same resource in order
        /// to identify replicas as the same resource.A GUID can be used, but is a bad idea because
        /// it makes life harder for CoreInformationFacet storage.
        /// </summary>
        /// <value>
        /// The resource hash.
        /// </value>
        String ResourceHash { get; }

    }
}
