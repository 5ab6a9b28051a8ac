using System;

namespace Autodesk.Bim360.Glue.Entities.Clash
{

    /// <summary>
    /// Versioned clash settings. previous_version_id is null where no earlier version is recorded,
    /// and tolerance is a double that reads as zero when not set.
    /// </summary>
    public class clash_settings
    {
        
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public System.Guid id { get; set; }        
        
        /// <summary>
        /// Gets or sets the version_id.
        /// </summary>
        public System.Guid version_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the previous_version_id.
        /// </summary>
        public Nullable<System.Guid> previous_version_id { get; set; }        
        
        /// <summary>
        /// Gets or sets the tolerance.
        /// </summary>
        public double tolerance { get; set; }        
        
        /// <summary>
        /// Gets or sets the last_modified.
        /// </summary>
        public System.DateTime last_modified { get; set; }        
    }
}
