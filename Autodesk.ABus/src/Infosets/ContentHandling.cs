namespace Autodesk.ABus.Infosets
{
    /// <summary>
    /// Content stored in the ABus meta data storage can be of many different types: fully described ABus model data (naked instance of elements.json),
    /// or as a fragment of binary content (a PDF fragment, or a snapshot image), or simple raw text content.
    /// Indexable content is not necessarily treated in the same way by extractors.  While some extractors may truly index actual binary content, 
    /// many extractors are unable to process arbitrary file formats.
    /// </summary>
    public enum ContentHandling
    {
        /// <summary>
        /// No indexable content
        /// </summary>
        None,
        /// <summary>
        /// Binary content that will be extracted "as-is".  It is not decompressed further nor can be translated to a nested data format
        /// </summary>
        PLAINTEXT,
        /// <summary>
        /// A JSON file containing instance data.
        /// </summary>
        ELEMENTS_JSON,
        /// <summary>
        /// Content requires further translation to be indexed.
        /// </summary>
        REQUIRES_TRANSLATION,
        /// <summary>
        /// No value is assigned, so this member takes the next number, 4. Inserting a member above
        /// it renumbers it.
        /// </summary>
        PROPERTY_DB
    }
}
