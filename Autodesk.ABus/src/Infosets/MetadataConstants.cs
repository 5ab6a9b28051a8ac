/*
 * JSON key names under which IndexingInfo and other metadata read and write their values, so the
 * text of each constant is part of the stored format.
 */
namespace Autodesk.ABus.Infosets
{
    public class MetadataConstants
    {
        public const string NAME = "name";
        public const string INDEXABLE = "indexable";
        public const string HASH = "hash";
        public const string CREATOR = "creator";
        public const string CREATED_TIME = "createdTime";
        public const string MODIFIER = "modifiedBy";
        public const string MODIFIED_TIME = "modifiedTime";
        /// <summary>
        /// IndexingInfo reads access infos and scopes through the literals "accessInfo" and
        /// "scopes" but writes them through these constants, so their values must stay the same.
        /// </summary>
        public const string ACCESSINFO = "accessInfo";
        /// <summary>
        /// Stored as a JSON boolean by IsPublic.
        /// </summary>
        public const string SECURITYTYPE = "security-type";
        public const string AUTHSYSTEM = "authorization-system";
        public const string SCOPES = "scopes";

        public const string MIME_TYPE = "mimeType";
        public const string RELATIVE_PATH = "relativePath";
        public const string SIZE_IN_BYTES = "sizeInBytes";
        public const string EXTENSION = "ext";

        public const string HEIGHT = "height";
        public const string WIDTH = "width";

        /// <summary>
        /// Each of these keys holds an array of JSON strings, one per added indexable property.
        /// </summary>
        public const string STRING_LITERALS = "stringLiterals";
        public const string STRING_LOCALIZABLE = "stringLocalizable";
        public const string LONGS = "longs";
        public const string DOUBLES = "doubles";
        public const string DATE_TIMES = "dateTimes";
        public const string GEO_LOCATIONS = "geoLocations";
        public const string POSITIONS = "positions";
        public const string BOOLEANS = "booleans";
        
        public const string VERSION = "version";
        public const string PREVIOUS = "previous";
        public const string NEXT = "next";
        public const string INDEXING_INFO = "indexingInfo";
        public const string TARGET = "target";
        public const string PARENT = "parent";

        /// <summary>
        /// Stored as the ContentHandling member name.
        /// </summary>
        public const string IDX_CONTENT_HANDLING = "indexableContentHandling";
        public const string IDX_TEXT_CONTENT = "indexableTextContent";
    }
}
