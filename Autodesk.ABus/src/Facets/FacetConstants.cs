/*
 * Holds the dotted names that identify facet types, plus a few JSON property keys, as compile-time
 * constants. Most names join a private prefix and a suffix, so ACORE_LINK_PARENT is
 * "acore.link.parent". These strings are compared against the "facet" property of facet JSON.
 * FacetAttribute declarations, facet constructors and FacetWriter's children check all use them,
 * so changing a value changes which JSON maps to which class.
 */
namespace Autodesk.ABus.Facets
{
    /// <summary>
    /// A class that contains constants for all valid facets.
    /// </summary>
    public class FacetConstants
    {
        /// <summary>
        /// Private prefixes like this one can only be used through the public names built from
        /// them.
        /// </summary>
        private const string FS = "fs";
        public const string FS_FILE = FS + ".file";
        public const string FS_FOLDER = FS + ".folder";

        // DC -  Digital Content.
        private const string DC = "dc";
        public const string DC_ROOT = DC + ".root";
        public const string DC_FOLDER = DC + ".folder";
        public const string DC_VIEW = DC + ".view";
        public const string DC_INDEXABLE = DC + ".index-content";

        private const string ACORE = "acore";
        public const string ACORE_INFO = ACORE + ".info";
        public const string ACORE_ERROR = ACORE + ".error";
        public const string ACORE_MEDIA = ACORE + ".media";
        public const string ACORE_THUMBNAIL = ACORE + ".thumbnail";
        public const string ACORE_USER = ACORE + ".user";
        public const string ACORE_AUTHOR = ACORE + ".author";
        public const string ACORE_VERSION = ACORE + ".version";

        /// <summary>
        /// Only the derived link names are public. ACORE_LINK_CHILDREN is the name FacetWriter
        /// matches when it splits large children facets into batches.
        /// </summary>
        private const string ACORE_LINK = ACORE + ".link";
        public const string ACORE_LINK_DC = ACORE_LINK + ".dc";
        public const string ACORE_LINK_DC_SOURCE = ACORE_LINK + ".dc-source";
        public const string ACORE_LINK_PARENT = ACORE_LINK + ".parent";
        public const string ACORE_LINK_CHILDREN = ACORE_LINK + ".children";
        public const string ACORE_LINK_REFERENCE = ACORE_LINK + ".reference";

        public const string ACORE_PROCESSING_STATUS = ACORE + ".processing-status";

        public const string ACORE_TAGS = ACORE + ".tags";

        public const string ACORE_CONNECTED_SERVICE = ACORE + ".connected-service";

        public const string ACORE_CONNECTED_FILESYSTEM = ACORE + ".connected-filesystem";

        public const string ACORE_CONNECTED_API = ACORE + ".connected-api";

        public const string ACORE_INDEXING_ROOT = ACORE + ".indexing-root";

        public const string ACORE_SERVICES = ACORE + ".services";

        public const string ACORE_FILESYSTEMS = ACORE + ".filesystems";

        /// <summary>
        /// Both names extend "acore.services", giving "acore.services.mdm" and
        /// "acore.services.indexable".
        /// </summary>
        public const string ACORE_MDM_SERVICES = ACORE + ".services.mdm";

        public const string ACORE_INDEXABLE_SERVICES = ACORE + ".services.indexable";

        //
        // User Service
        //
        private const string USERS = "users";
        public const string USERS_LIST = USERS + ".list";
        public const string USERS_INFO = USERS + ".info";

        /// <summary>
        /// The JSON string key used for name in service responses.
        /// </summary>
        public const string NAME = "name";

        /// <summary>
        /// The JSON string key used for service in service responses.
        /// </summary>
        public const string SERVICE = "service";

        /// <summary>
        /// FileSystemFacet's constructor uses this as the service part of the resource name it
        /// stores in "about", together with ACORE_FILESYSTEMS and "*".
        /// </summary>
        public const string WELL_KNOWN_RESOURCE_NAME_SERVICE = "jalranix.wkrn";

        public const string ACORE_WKRN = ACORE + ".wkrn";

        /// <summary>
        /// The well-known-resource names nest one level below ACORE_WKRN, for example
        /// "acore.wkrn.file-system", which FileSystemFacet registers under. Casing is kept exactly
        /// as written, as in "acore.wkrn.MDM-service", so comparisons must match it.
        /// </summary>
        public const string ACORE_FILESYSTEM = ACORE_WKRN + ".file-system";

        public const string ACORE_MDM_SERVICE = ACORE_WKRN + ".MDM-service";

        public const string ACORE_SERVICE_CONNECTION = ACORE_WKRN + ".service-connection";

        public const string ACORE_SERVICE = ACORE_WKRN + ".service";

        public const string ACORE_PROJECT = ACORE_WKRN + ".project";

        public const string ACORE_INDEXABLE_SERVICE = ACORE_WKRN + ".indexable-service";

        /// <summary>
        /// The trailing dot is part of this prefix, so the names below append with no dot of their
        /// own, giving for example "acore.search.scopes".
        /// </summary>
        public const string ACORE_SEARCH = ACORE + ".search.";

        public const string ACORE_INDEXABLE_TEXT = ACORE_SEARCH + "indexable-text";

        public const string ACORE_CUSTOM_METADATA = ACORE_SEARCH + "custom-metadata";

        public const string ACORE_SEARCH_SCOPES = ACORE_SEARCH + "scopes";

        public const string ACORE_SEARCH_ACLS = ACORE_SEARCH + "access-info";

        //
        // MDM Health Service
        //

        /// <summary>
        /// MetadataManager Health facet registered to acore as "acore.health"
        /// </summary>
        public const string ACORE_HEALTH = ACORE + ".health";
        /// <summary>
        /// This value has no "acore." prefix, unlike the other names in this group.
        /// </summary>
        public const string ACORE_HEALTH_ALL = "all";
    }
}
