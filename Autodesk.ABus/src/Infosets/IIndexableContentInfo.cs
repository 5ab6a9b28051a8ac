namespace Autodesk.ABus.Infosets
{
    /// <summary>
    /// Content stored in the ABus meta data storage can be of many different types: 
    /// fully described ABus model data, as when a DWFx resource is stored as a set of
    /// small elements with designated part-numbers etc., as straight JSON 
    /// (as when a BIM360 model element is pushed to ABus), or as a fragment 
    /// of binary content <i>e.g.</i>, a PDF fragment, a thumbnail image, or - last but not
    /// least - a simple raw text content that requires an xml and sgml markup
    /// model (typically these are snapshots of simple text content like these
    /// may reside in the properties of an document, or as a reference to
    /// the actual text of a published article).
    /// 
    /// Indexable content is not necessarily treated in the same way by extractors.
    /// While some extractors may truly index actual binary content, they fail
    /// to do so unless they know enough about the file format.
    /// 
    /// The WASH extractor uses the
    /// <cref fqn="Autodesk.ABus.Infosets.IndexableContentInfo" /> to decide what a given
    /// resource's content is, and how to find it.
    /// </summary>
    /// <seealso cref="Autodesk.ABus.Facets.Core.IndexableContentInfo" />
    public interface IIndexableContentInfo
    {
        /// <summary>
        /// Gets the content handling <see cref="ContentHandling" />.
        /// </summary>
        /// <value>
        /// The content handling.
        /// </value>
        ContentHandling ContentHandling { get; }

        /// <summary>
        /// Gets the relative path.
        /// </summary>
        /// <value>
        /// The relative path.
        /// </value>
        string RelativePath { get; }
    }
}
