using System;
using Autodesk.ABus.Facets.Base;
using Autodesk.ABus.Infosets;
using Newtonsoft.Json.Linq;

namespace Autodesk.ABus.Facets.Search
{
    /// <summary>
    /// Derives from BaseFileFacet, so the path and MIME type are handled by the base class.
    /// </summary>
    [Facet("acore.search.indexable-text")]
    public sealed class IndexableTextFacet : BaseFileFacet, IIndexableContentInfo
    {
        #region Constructors

        /// <summary>
        /// Constructor using named parameters
        /// </summary>
        /// <param name="about">
        /// Resource name this facet describes
        /// </param>
        /// <param name="from">
        /// Optional. Service that created this facet.
        ///</param>
        /// <param name="relativePath">
        /// Relative path from any file system root.
        /// </param>
        /// <param name="mimeType">
        /// The mime type of the file at the supplied path.
        /// </param>
        /// <param name="handling">
        /// File handling type
        /// </param>
        public IndexableTextFacet ( ResourceName about, string from, string relativePath,
                                string mimeType, ContentHandling handling) :
                   base("acore.search.indexable-text", about, from, relativePath, mimeType)
        {
            // Validation runs before ContentHandling is set, so it only checks the base
            // construction data.
            ValidateConstructionData();
            ContentHandling = handling;
        }

        public IndexableTextFacet(JObject data) : base(data) { }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the indexable content handling of the resource the facet points to.
        /// </summary>
        public ContentHandling ContentHandling
        {
            get
            {
                ContentHandling result;
                // A missing or unrecognised value falls back to ContentHandling.None rather than
                // throwing.
                if (Enum.TryParse<ContentHandling>(GetProperty<string>("indexableContentHandling"), out result))
                {
                    return result;
                }
                return ContentHandling.None;
            }
            // Stored as the enum name, not its number, so renaming an enum member breaks reading
            // stored data.
            set { SetProperty("indexableContentHandling", value.ToString()); }
        }
        #endregion

    }
}
