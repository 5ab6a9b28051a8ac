namespace Autodesk.ABus.Facets.Wkrn
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Represents a Well Known Resource Filesystem Facet.
    /// </summary>
    [FacetAttribute(FacetConstants.ACORE_FILESYSTEM)]
    public sealed class FileSystemFacet : Facet
    {
        /// <summary>
        /// Constructs a new File System Facet for a service.
        /// </summary>
        /// <param name="from">Service that generated the facet.</param>
        public FileSystemFacet(string from) : base(FacetConstants.ACORE_FILESYSTEM, new ResourceName(FacetConstants.WELL_KNOWN_RESOURCE_NAME_SERVICE, FacetConstants.ACORE_FILESYSTEMS, "*"), from)
        {
        }

        /// <summary>
        /// Constructs a new File System Service Facet instance from a raw json object
        /// </summary>
        /// <param name="data">filesystem facet data as a JObject</param>
        public FileSystemFacet(JObject data) : base(data)
        {
        }

        /// <summary>
        /// Gets/sets the name of the service for which File System details is being discovered.
        /// </summary>
        public string Name
        {
            // Stored under the shared "name" key from FacetConstants.
            get => GetProperty<string>(FacetConstants.NAME);
            set => SetProperty(FacetConstants.NAME, value);
        }

        /// <summary>
        /// Gets/sets a resource name providing context specific indexing root resource.
        /// </summary>
        public ResourceName Root
        {
            get
            {
                // Root is stored as a string and parsed again on every get. A missing key gives
                // null.
                var root = GetProperty<string>(ROOT);
                return root != null ? ResourceName.FromString(root) : null;
            }
            set => SetProperty(ROOT, value?.ToString());
        }
    }
}
